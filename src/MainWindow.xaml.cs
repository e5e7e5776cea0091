/*
 * Lets the user pick a charging mode for each of two USB ports, saves the choice under a
 * local-machine registry subkey and pushes it to the board through USBQuickChargeGAS1. The
 * constructor sets up theme and language, exits when the platform is unsupported, reads each
 * port's device paths, loads saved modes and starts a watcher on the MainWindowStatus value.
 * Device attach and remove notifications come in through the WndProc hook, move to the dispatcher
 * and rescan devices in CheckUsbPortStatus. That rescan refreshes the Apple-device flags that
 * SetUsbPortMode and the port status calls depend on. MainWindowStatus also works as a show
 * signal: closing the window only hides it and writes 1, and any later write of 0 makes the
 * watcher bring the window back. Power events pause device handling while the machine sleeps, and
 * after resume they defer one attach pass and arm a power cycle for the next one.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Win32;
using USBClassLibrary;
using Gigabyte.Diagnostics;
using Gigabyte.Utilities;
using Gigabyte.TaskScheduler;
using Gigabyte.SkinColor;
using Gigabyte.Resources.EasyTune;
using Gigabyte.MultiLanguage;
using Gigabyte.MetroControls;
using Gigabyte.WinRegistry;
using Gigabyte.WmiAcpi.USB;
using QCharge.Data;
using QCharge.CustomUserControls;
using QCharge.Themes;

namespace QCharge
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        // Using a DependencyProperty as the backing store for MotherboardProductType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MotherboardProductTypeProperty =
            DependencyProperty.Register("MotherboardProductType", typeof(MotherboardProductTypes), typeof(MainWindow), new UIPropertyMetadata(MotherboardProductTypes.Default));

        /// <summary>
        /// Created once by InitLanguageResource and disposed in Dispatcher_ShutdownStarted.
        /// </summary>
        private MultiLanguagePath m_cultureManager;
        /// <summary>
        /// Created by InitAccentColorChangedEventHandler, which also subscribes to its accent and
        /// theme change events; disposed at dispatcher shutdown.
        /// </summary>
        private GuiSkinInfo m_themeManager;
        /// <summary>
        /// Raises the attach and remove events, but only after OnSourceInitialized registers the
        /// window handle and WndProc forwards window messages to it.
        /// </summary>
        private USBClass USBPort;
        /// <summary>
        /// Reused by every CheckUsbPortStatus call, which clears it and refills it from
        /// USBClass.GetAllDevice.
        /// </summary>
        private List<USBClass.DeviceProperties> ListOfUSBDeviceProperties;
        private List<USBClass.DeviceProperties> ListOfUSBDeviceProperties1;
        /// <summary>
        /// After the constructor this holds the second colon-separated field of GetPortInfo(0), or
        /// the whole string if it has fewer than two fields. Device paths are compared against it.
        /// </summary>
        private string Port0Info = string.Empty;
        private string Port1Info = string.Empty;
        /// <summary>
        /// Holds the third colon-separated field when GetPortInfo returns one; otherwise it stays
        /// empty. It is the fallback match when a device path differs from the plain port path.
        /// </summary>
        private string Port0InfoUsb3 = string.Empty;
        private string Port1InfoUsb3 = string.Empty;
        private const uint iPhoneVID = 0x05AC;
        private const uint iPhonePID = 0x12A8;
        private const uint iPadVID = 0x05AC;
        private const uint iPadPID = 0x12AB;

        private string ERR_NOT_SUPPORT = "The utility does not support this platform.";

        /// <summary>
        /// Hardware interface for the two ports; nothing else in the class may use it before the
        /// constructor checks IsSupported.
        /// </summary>
        private USBQuickChargeGAS1 m_usbQuickChargeManager;
        /// <summary>
        /// Loaded from the registry in InitConfigVariables and replaced by the user-control Changed
        /// handlers; every hardware write and device rescan reads it.
        /// </summary>
        private USBPortQCMode m_port0Mode;
        private USBPortQCMode m_port1Mode;
        /// <summary>
        /// Reset to false and recomputed on each CheckUsbPortStatus; true when a device on that
        /// port reports Flag 1.
        /// </summary>
        private Boolean ApplePlusDeviceOnPort0;
        private Boolean ApplePlusDeviceOnPort1;
        /// <summary>
        /// Both lock objects are created on first use by the attach and remove handlers.
        /// </summary>
        private Object m_USBDeviceAttachedLocker;
        private Object m_USBDeviceRemovedLocker;
        /// <summary>
        /// Values written to MainWindowStatus: 1 when the window hides, 0 when it should be shown;
        /// the registry watcher only acts on 0.
        /// </summary>
        private const uint VAL_STATUS_STOP = 1;
        private const uint VAL_STATUS_RUNNING = 0;

        /// <summary>
        /// Passed to RegistryGigabyteKeyPath.Get to derive the root and sub key paths.
        /// </summary>
        const string REG_SUBKEY_DEFAULT_ROOT_FOLDER = "QCharge";

        /// <summary>
        /// Value names kept under Subkey in the local-machine hive.
        /// </summary>
        const string REG_MAIN_WINDOW_STATUS = "MainWindowStatus";
        const string REG_PORT0_MODE = "Port0Mode";
        const string REG_PORT1_MODE = "Port1Mode";
        const string REG_AUTO_EXECUTE = "AutoExecute";
        
        /// <summary>
        /// Every registry read and write in this class goes through this handle, always against
        /// RegistryHive.LocalMachine.
        /// </summary>
        RegistryKeyHandle m_registryKeyManager;
        /// <summary>
        /// Watches MainWindowStatus; InitWatcher creates it at most once.
        /// </summary>
        RegistryValueChange m_registryValueChange;
        /// <summary>
        /// Set to 1 on Suspend and back to 0 on Resume; while it is 1, attach and remove events are
        /// dropped.
        /// </summary>
        private uint mFlag_S3 = 0;
        /// <summary>
        /// Set on Resume and consumed by the next attach pass, which waits and then returns early.
        /// </summary>
        private uint mFlag_Resume = 0;
        private uint mResumeCount = 0;

        /// <summary>
        /// These three are filled by InitObjects(string) during construction.
        /// </summary>
        public string ProductName { get; protected set; }
        public RegistryHive BaseKey { get; protected set; }
        public string Subkey { get; protected set; }

        /// <summary>
        /// Name of the scheduled task that the launch-on-login check box enables or disables.
        /// </summary>
        const string STR_APP_NAME = "TurboCharger";
        /// <summary>
        /// Device presence from the previous scan, used to spot a port going from empty to
        /// occupied.
        /// </summary>
        Boolean m_blPort0DeviceExist;
        Boolean m_blPort1DeviceExist;
        /// <summary>
        /// Set to 1 by the deferred post-resume attach pass; the next attach pass power-cycles
        /// Apple-mode ports and clears it.
        /// </summary>
        UInt32 mFlag_OffOn = 0;
        
        /// <summary>
        /// The order is fixed: GUI and theme first, then the support check, USB event wiring and
        /// port path parsing, and finally registry setup, config loading and the watcher, because
        /// each later step reads state the earlier ones set.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            List<string> strList = new List<string>();

            //Init Object Variables
            this.HasLoaded = false;

            // These presets are compared by ChangeSkin and ChangeAppTheme, which return early when
            // the requested value already matches, so a stored Blue accent or Dark theme skips
            // those calls during InitGuiResource.
            this.AccentColor = GuiAccentColors.Blue;
            this.AppTheme = AppThemeTypes.Dark;

            this.RightWindowCommandsOverlayBehavior = MahApps.Metro.Controls.WindowCommandsOverlayBehavior.Never;
            this.WindowButtonCommandsOverlayBehavior = MahApps.Metro.Controls.WindowCommandsOverlayBehavior.Never;

            // The parameterless overload only returns true; the registry setup happens in the
            // string overload near the end of the constructor.
            this.InitObjects();

            //Init add event handles
            this.InitEventHandles();

            //Init GUI-related resource
            this.InitGuiResource();

            // When the board interface reports no support, the grid is disabled, a message box
            // appears and the process exits with code 153, so nothing after this point runs.
            m_usbQuickChargeManager = new USBQuickChargeGAS1();
            if (false == m_usbQuickChargeManager.IsSupported)
            {
                mainGrid.IsEnabled = false;
                MetroMessageBox.Show(ERR_NOT_SUPPORT, "Error");
                System.Environment.Exit(153);
            }
            
            // Handlers are attached here, but no device notifications arrive until
            // OnSourceInitialized registers a window handle, which does not exist yet during
            // construction.
            USBPort = new USBClass();
            ListOfUSBDeviceProperties = new List<USBClass.DeviceProperties>();
            ListOfUSBDeviceProperties1 = new List<USBClass.DeviceProperties>();
            
            USBPort.USBDeviceAttached += new USBClass.USBDeviceEventHandler(USBPort_USBDeviceAttached);
            USBPort.USBDeviceRemoved += new USBClass.USBDeviceEventHandler(USBPort_USBDeviceRemoved);
            // Suspend and Resume drive the mFlag_S3 and mFlag_Resume flags checked by the device
            // handlers.
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

            // Example: if GetPortInfo returns "a:b:c", Port0Info becomes "b" and Port0InfoUsb3
            // becomes "c"; with "a:b", Port0InfoUsb3 stays empty.
            m_usbQuickChargeManager.GetPortInfo(0, out Port0Info);
            StringToken.Split(Port0Info, ":", ref strList);
            if (2 <= strList.Count)
            {
                Port0Info = strList[1];
                if (3 <= strList.Count)
                {
                    Port0InfoUsb3 = strList[2];
                }
            }

            m_usbQuickChargeManager.GetPortInfo(1, out Port1Info);
            // strList still holds port 0's tokens, so it is cleared before port 1's string is
            // split.
            strList.Clear();
            StringToken.Split(Port1Info, ":", ref strList);
            if (2 <= strList.Count)
            {
                Port1Info = strList[1];
                if (3 <= strList.Count)
                {
                    Port1InfoUsb3 = strList[2];
                }
            }

            // This must run before InitConfigVariables, which returns early on an empty Subkey,
            // and before InitWatcher, which calls Replace on Subkey.
            this.InitObjects(REG_SUBKEY_DEFAULT_ROOT_FOLDER);
            // The running status is written here, while the watcher does not exist yet, so this
            // startup write cannot trigger the show logic.
            this.InitConfigVariables();
            this.InitWatcher();
        }

        /// <summary>
        /// Other power modes, such as status changes, leave both flags untouched.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    mFlag_S3 = 1;
                    break;
                case PowerModes.Resume:
                    mFlag_S3 = 0;
                    mFlag_Resume = 1;
                    break;
            }
        }

        /// <summary>
        /// This is the first point where the window has an HWND, so the message hook and
        /// device-change registration must happen here rather than in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(WndProc);
            USBPort.RegisterForDeviceChange(true, source.Handle);

            // Applies the modes loaded from the registry to the hardware once at startup.
            USBTryMyDeviceConnection();
        }

        public bool HasLoaded { get; protected set; }
        public GuiAccentColors AccentColor { get; set; }
        public AppThemeTypes AppTheme { get; set; }
        public MotherboardProductTypes MotherboardProductType
        {
            get { return (MotherboardProductTypes)GetValue(MotherboardProductTypeProperty); }
            set { SetValue(MotherboardProductTypeProperty, value); }
        }

        /// <summary>
        /// HasLoaded makes the setup run only on the first Loaded event. Unless the command-line
        /// option asks to show the window, it writes the stopped status and hides, so the app
        /// starts in the background and waits for a registry or device signal.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.HasLoaded)
            {
                return;
            }
            this.HasLoaded = true;
            if (!CommandLineOptions.IsShowTurboCharge())
            {
                m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_MAIN_WINDOW_STATUS, VAL_STATUS_STOP);
                this.Hide();
            }
            // InitUserController is queued on the dispatcher rather than called inline, so it runs
            // after the Loaded handling finishes.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                //Init the User-Controllers ...
                this.InitUserController();
            }));
        }

        /// <summary>
        /// Closing is always cancelled: the window hides and records the stopped status, and a
        /// later write of 0 to MainWindowStatus shows it again.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_MAIN_WINDOW_STATUS, VAL_STATUS_STOP);
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// Releases both managers, which InitLanguageResource and
        /// InitAccentColorChangedEventHandler may have left unset.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            // Release unmanaged resource handler
            if (m_cultureManager != null)
            {
                m_cultureManager.Dispose();
            }
            if (m_themeManager != null)
            {
                m_themeManager.Dispose();
            }
        }

        private bool InitObjects()
        {
            return true;
        }

        /// <summary>
        /// Loaded, Closing and ShutdownStarted are wired in code here, not in XAML.
        /// </summary>
        private void InitEventHandles()
        {
            this.Loaded += MainWindow_Loaded;
            this.Closing += MainWindow_Closing;
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }
        
        /// <summary>
        /// Reads the stored accent, theme and board type, then applies the icon, skin, theme, glow
        /// brush and language in that order.
        /// </summary>
        private void InitGuiResource()
        {
            //Init accent color
            GuiAccentColors pInitialAccentColor = GuiAccentColors.Blue;
            AppThemeTypes pInitialAppTheme = AppThemeTypes.Light;
            MotherboardProductTypes pInitialMotherboardProductType = MotherboardProductTypes.Default;
            // Replaces the local defaults with the theme manager's stored values, or with the
            // fallback values if reading them fails.
            InitAccentColorChangedEventHandler(out pInitialAccentColor, out pInitialAppTheme, out pInitialMotherboardProductType);

            //Init window icon
            this.ChangeWindowIcon(pInitialAccentColor);

            // Init skin
            this.ChangeSkin(pInitialAccentColor);
            // ChangeSkin returns early for Blue because AccentColor is preset to Blue, so the Blue
            // image resources are applied directly here.
            if (pInitialAccentColor == GuiAccentColors.Blue)
            {
                this.ChangeImageResource(pInitialAccentColor);
            }

            // Init app theme
            this.ChangeAppTheme(pInitialAppTheme);
            // The dependency property is set first so bindings see the board type; the glow brush
            // only changes for the Default type.
            this.MotherboardProductType = pInitialMotherboardProductType;
            this.ChangeAppGlowBrush(pInitialMotherboardProductType);

            // Init language
            this.InitLanguageResource();
        }

        void InitUserController()
        {

        }

        /// <summary>
        /// Creates the theme manager and subscribes to its events once. On any exception it returns
        /// Blue, Dark and Default, which differs from the Light theme set before the try block.
        /// </summary>
        private void InitAccentColorChangedEventHandler(out GuiAccentColors pAccentColor, out AppThemeTypes pAppTheme, out MotherboardProductTypes pMotherboardProductType)
        {
            pAccentColor = GuiAccentColors.Blue;
            pAppTheme = AppThemeTypes.Light;
            pMotherboardProductType = MotherboardProductTypes.Default;

            try
            {
                if (m_themeManager == null)
                {
                    m_themeManager = new GuiSkinInfo();
                    m_themeManager.GuiAccentColorChanged += this.HandleAccentColorChanged;
                    m_themeManager.GuiAppThemeChanged += this.HandleGuiAppThemeChanged;
                }

                // If a later read fails, the catch resets all three outputs, including any value
                // already read here.
                m_themeManager.GetColor(out pAccentColor);
                m_themeManager.GetAppTheme(out pAppTheme);
                m_themeManager.GetMotherboardType(out pMotherboardProductType);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                pAccentColor = GuiAccentColors.Blue;
                pAppTheme = AppThemeTypes.Dark;
                pMotherboardProductType = MotherboardProductTypes.Default;
            }
        }

        /// <summary>
        /// Maps an accent to a resource subfolder: Yellow uses "Orange", and any unlisted value
        /// falls back to "Blue".
        /// </summary>
        private void ChangeImageResource(GuiAccentColors newAccentColor)
        {
            string sSubfolderName;

            switch (newAccentColor)
            {
                case GuiAccentColors.Green:
                    sSubfolderName = "Green";
                    break;

                case GuiAccentColors.Yellow:
                    sSubfolderName = "Orange";
                    break;

                case GuiAccentColors.Red:
                    sSubfolderName = "Red";
                    break;

                case GuiAccentColors.Blue:
                default:
                    sSubfolderName = "Blue";
                    break;
            }

            ResourcesManager.ApplyResource(Application.Current, sSubfolderName);
        }

        private void ChangeSkin()
        {
            this.ChangeSkin(GuiAccentColors.Blue);
            this.ChangeWindowIcon(GuiAccentColors.Blue);
        }

        /// <summary>
        /// Switches the MahApps accent to match newAccentColor and records it in AccentColor.
        /// Yellow maps to the "Orange" accent, and unlisted values map to Blue.
        /// </summary>
        private void ChangeSkin(GuiAccentColors newAccentColor)
        {
            string sThemeName;
            GuiAccentColors pForceStoreAccentColor = GuiAccentColors.Blue;

            // Returns early when the accent is unchanged, so repeated change events cost nothing.
            if (this.AccentColor == newAccentColor)
            {
                return;
            }

            pForceStoreAccentColor = newAccentColor;
            switch (newAccentColor)
            {
                case GuiAccentColors.Green:
                    sThemeName = "Green";
                    break;

                case GuiAccentColors.Yellow:
                    sThemeName = "Orange";
                    break;

                case GuiAccentColors.Red:
                    sThemeName = "Red";
                    break;

                case GuiAccentColors.Blue:
                default:
                    sThemeName = "Blue";
                    pForceStoreAccentColor = GuiAccentColors.Blue;
                    break;
            }

            try
            {
                MahApps.Metro.Accent pAccent = null;
                // Finds the registered accent by case-insensitive name; when none matches, pAccent
                // stays null and the catch block ends the call.
                foreach (MahApps.Metro.Accent p in MahApps.Metro.ThemeManager.Accents)
                {
                    if (String.Compare(p.Name, sThemeName, true, CultureInfo.InvariantCulture) == 0)
                    {
                        pAccent = p;
                        break;
                    }
                }

                // A second guard compares the enum name with the accent name: Blue against "Blue"
                // returns, while Yellow against "Orange" goes on to the change.
                string sCurrentColorName = this.AccentColor.ToString();
                string sAssignAccentColor = pAccent.Name;
                if (String.Compare(sCurrentColorName, sAssignAccentColor, true, CultureInfo.InvariantCulture) == 0)
                {
                    return;
                }

                // Keeps the current app theme (Item1) and swaps only the accent.
                var accent = MahApps.Metro.ThemeManager.DetectAppStyle(Application.Current);
                var pNewAccent = MahApps.Metro.ThemeManager.GetAccent(sThemeName);
                MahApps.Metro.ThemeManager.ChangeAppStyle(Application.Current, pNewAccent, accent.Item1);

                // AccentColor is updated only after the style change succeeds, and the same name
                // selects the matching image resources.
                this.AccentColor = pForceStoreAccentColor;
                ResourcesManager.ApplyResource(Application.Current, sThemeName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Uses the enum name as the image folder, so Yellow loads Images/Yellow/app.ico while
        /// ChangeImageResource uses the Orange folder; any other value uses the Blue icon.
        /// </summary>
        private void ChangeWindowIcon(GuiAccentColors newAccentColor)
        {
            Uri iconUri;

            switch (newAccentColor)
            {
                case GuiAccentColors.Blue:
                case GuiAccentColors.Green:
                case GuiAccentColors.Yellow:
                case GuiAccentColors.Red:
                    iconUri = new Uri(string.Format("pack://application:,,,/Images/{0}/app.ico", newAccentColor.ToString()), UriKind.RelativeOrAbsolute);
                    break;

                default:
                    iconUri = new Uri("pack://application:,,,/Images/Blue/app.ico", UriKind.RelativeOrAbsolute);
                    break;
            }

            this.Icon = BitmapFrame.Create(iconUri);
        }

        /// <summary>
        /// Does nothing when the theme is unchanged or its name is empty. Otherwise it keeps the
        /// current accent (Item2) and swaps only the base theme.
        /// </summary>
        private void ChangeAppTheme(AppThemeTypes newAppTheme)
        {
            if (this.AppTheme == newAppTheme)
            {
                return;
            }

            try
            {
                string sThemeName = newAppTheme.ToString();
                if (string.IsNullOrEmpty(sThemeName))
                {
                    return;
                }

                this.AppTheme = newAppTheme;
                Tuple<MahApps.Metro.AppTheme, MahApps.Metro.Accent> accent = MahApps.Metro.ThemeManager.DetectAppStyle(Application.Current);
                MahApps.Metro.AppTheme pTheme = MahApps.Metro.ThemeManager.GetAppTheme(sThemeName);
                MahApps.Metro.ThemeManager.ChangeAppStyle(Application.Current, accent.Item2, pTheme);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// The new color is copied before posting to the dispatcher, and the equality check runs on
        /// the UI thread against the current AccentColor. From inside that dispatcher callback, the
        /// Invoke calls run synchronously, skin first and then icon.
        /// </summary>
        private void HandleAccentColorChanged(object sender, GuiAccentColorChangedEventArgs e)
        {
            GuiAccentColors newAccentColor = GuiAccentColors.Blue;

            newAccentColor = e.AccentColor;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    if (this.AccentColor == newAccentColor)
                    {
                        return;
                    }

                    this.Dispatcher.Invoke(new AppAccentColorChangedEventHandler(this.ChangeSkin), newAccentColor);
                    this.Dispatcher.Invoke(new AppAccentColorChangedEventHandler(this.ChangeWindowIcon), newAccentColor);
                }
                catch (Exception ex)
                {
                    DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                }
            }));
        }

        /// <summary>
        /// Same dispatch pattern as the accent handler, but it only reapplies the app theme.
        /// </summary>
        private void HandleGuiAppThemeChanged(object sender, GuiAppThemeChangedEventArgs e)
        {
            AppThemeTypes newAppTheme = AppThemeTypes.Dark;

            newAppTheme = e.AppTheme;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    if (this.AppTheme == newAppTheme)
                    {
                        return;
                    }

                    this.Dispatcher.Invoke(new AppThemeChangedEventHandler(this.ChangeAppTheme), newAppTheme);
                }
                catch (Exception ex)
                {
                    DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                }
            }));
        }

        /// <summary>
        /// Only the Default board type sets a glow brush; for any other type the existing active
        /// and inactive brushes stay in place.
        /// </summary>
        private void ChangeAppGlowBrush(MotherboardProductTypes newMotherboardProductType)
        {
            Brush pGlowBrush = null;
            if (newMotherboardProductType == MotherboardProductTypes.Default)
            {
                pGlowBrush = AppColorThemeFinder.FindWindowGlowBrush(this, newMotherboardProductType, true);
                this.GlowBrush = pGlowBrush;
                this.NonActiveGlowBrush = pGlowBrush;
            }
        }

        /// <summary>
        /// Runs once, because a second call finds m_cultureManager set. A culture of "eng" (any
        /// case) skips loading, but later language change events still load resources.
        /// </summary>
        private void InitLanguageResource()
        {
            if (m_cultureManager != null)
            {
                return;
            }

            m_cultureManager = new MultiLanguagePath();
            m_cultureManager.MultiLanguageChanged += this.HandleMultiLanguageChanged;

            string newCulture;
            m_cultureManager.GetLanguage(out newCulture);
            if (string.Compare(newCulture, "eng", true, CultureInfo.InvariantCulture) == 0)
            {
                return;
            }

            this.LoadLanguageResource();
        }

        /// <summary>
        /// Each call builds a new MultiLanguageResource bound to this window's
        /// languageXmlDataProvider and reloads it for the currently stored language.
        /// </summary>
        private void LoadLanguageResource()
        {
            var resourceHolder = new MultiLanguageResource(this, "languageXmlDataProvider", "USBPowerDelivery.xml");

            string newCulture;
            m_cultureManager.GetLanguage(out newCulture);
            resourceHolder.LoadResource(newCulture, true);
        }

        private void HandleMultiLanguageChanged(object sender, MultiLanguageChangedEventArgs e)
        {
            try
            {
                // The try block only covers queuing the work; exceptions thrown by
                // LoadLanguageResource on the dispatcher are not caught here.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    this.LoadLanguageResource();
                }));
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Returns an empty string for a null, empty or whitespace node name and when the lookup
        /// throws; otherwise it returns whatever GetString produced.
        /// </summary>
        private void RetrieveText4MultiLanguage(MessageType messageType, string textNodeName, out string pDisplayText)
        {
            if (string.IsNullOrEmpty(textNodeName) || string.IsNullOrWhiteSpace(textNodeName))
            {
                pDisplayText = string.Empty;
                return;
            }

            pDisplayText = string.Empty;
            try
            {
                var multiLanguageResource = new MultiLanguageResource(this, "languageXmlDataProvider", "USBPowerDelivery.xml");
                multiLanguageResource.GetString(messageType, textNodeName, out pDisplayText);
            }
            catch
            {
                pDisplayText = string.Empty;
            }
        }

        /// <summary>
        /// Scans first so the Apple-device flags are current, because SetUsbPortMode uses them to
        /// choose status 1 or 0 in Apple mode. Ports in Apple mode that have an Apple device are
        /// then power-cycled. It always returns true.
        /// </summary>
        private Boolean USBTryMyDeviceConnection()
        {
            CheckUsbPortStatus();
            SetUsbPortMode(0, m_port0Mode);
            SetUsbPortMode(1, m_port1Mode);

            if ((USBPortQCMode.ApplePlusMode == m_port0Mode) && (ApplePlusDeviceOnPort0))
            {
                m_usbQuickChargeManager.SetPortOffOn(0);
            }
            if ((USBPortQCMode.ApplePlusMode == m_port1Mode) && (ApplePlusDeviceOnPort1))
            {
                m_usbQuickChargeManager.SetPortOffOn(1);
            }

            return true;
        }

        /// <summary>
        /// Events arriving during suspend are dropped; others are posted so that all device
        /// handling runs on the UI thread.
        /// </summary>
        private void USBPort_USBDeviceAttached(object sender, USBClass.USBDeviceEventArgs e)
        {
            if (mFlag_S3 == 0)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    USBDeviceAttached();
                }));
            }
        }

        /// <summary>
        /// Rescans the ports. On the first attach after a resume, it waits, arms mFlag_OffOn and
        /// returns. On a later attach, each Apple-mode port with an Apple device gets status 1 and,
        /// if armed, a power cycle.
        /// </summary>
        private void USBDeviceAttached()
        {
            if (m_USBDeviceAttachedLocker == null)
            {
                m_USBDeviceAttachedLocker = new object();
            }

            lock (m_USBDeviceAttachedLocker)
            {
                CheckUsbPortStatus();

                if (mFlag_Resume == 1)
                {
                    // This sleep runs on the dispatcher thread, so the window does not respond for
                    // the five seconds.
                    Thread.Sleep(5000);
                    mFlag_Resume = 0;
                    mFlag_OffOn = 1;
                    return;
                }

                // The flag is copied first because the port 0 branch clears mFlag_OffOn. With the
                // local copy, port 1 still sees the armed value: with offOn 1 and Apple devices on
                // both ports, both ports get SetPortOffOn.
                UInt32 offOn = mFlag_OffOn;
                if ((USBPortQCMode.ApplePlusMode == m_port0Mode) && (ApplePlusDeviceOnPort0))
                {
                    m_usbQuickChargeManager.SetPortStatus(0, 1);
                    if (offOn == 1)
                    {
                        mFlag_OffOn = 0;
                        m_usbQuickChargeManager.SetPortOffOn(0);
                    }
                }
                if ((USBPortQCMode.ApplePlusMode == m_port1Mode) && (ApplePlusDeviceOnPort1))
                {
                    m_usbQuickChargeManager.SetPortStatus(1, 1);
                    if (offOn == 1)
                    {
                        mFlag_OffOn = 0;
                        m_usbQuickChargeManager.SetPortOffOn(1);
                    }
                }
                // Cleared whatever the outcome, so an armed power cycle applies to just one attach
                // pass.
                mFlag_OffOn = 0;
            }
        }

        /// <summary>
        /// Rescans the ports, and for each Apple-mode port with no remaining Apple device, sets
        /// status 0; the stored mode stays unchanged.
        /// </summary>
        private void USBDeviceRemoved()
        {
            if (m_USBDeviceRemovedLocker == null)
            {
                m_USBDeviceRemovedLocker = new object();
            }

            lock (m_USBDeviceRemovedLocker)
            {
                CheckUsbPortStatus();

                if ((USBPortQCMode.ApplePlusMode == m_port0Mode) && (false == ApplePlusDeviceOnPort0))
                {
                    m_usbQuickChargeManager.SetPortStatus(0, 0);
                }
                if ((USBPortQCMode.ApplePlusMode == m_port1Mode) && (false == ApplePlusDeviceOnPort1))
                {
                    m_usbQuickChargeManager.SetPortStatus(1, 0);
                }
            }
        }

        /// <summary>
        /// Mirrors the attach handler: dropped during suspend, otherwise posted to the dispatcher.
        /// </summary>
        private void USBPort_USBDeviceRemoved(object sender, USBClass.USBDeviceEventArgs e)
        {
            if (mFlag_S3 == 0)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    USBDeviceRemoved();
                }));
            }
        }

        /// <summary>
        /// Every message goes to USBPort, which may set handled; the hook itself always returns
        /// zero.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            USBPort.ProcessWindowsMessage(msg, wParam, lParam, ref handled);
            return IntPtr.Zero;
        }

        private void Connect()
        {
            MessageBox.Show("Connected!");
        }

        private void Disconnect()
        {
            MessageBox.Show("Disconnected!");
        }

        /// <summary>
        /// Rebuilds presence and Apple flags for both ports from a fresh device list, updates both
        /// port controls and signals the watcher when a port gains a device. Any exception is
        /// swallowed, which also leaves the previous-presence fields unchanged.
        /// </summary>
        private void CheckUsbPortStatus()
        {
            int i = 0;
            ApplePlusDeviceOnPort0 = false;
            ApplePlusDeviceOnPort1 = false;

            Boolean port0Exist = false;
            Boolean port1Exist = false;

            // When GetAllDevice returns false, the list stays empty and both ports count as
            // absent.
            ListOfUSBDeviceProperties.Clear();
            try
            {
                if (USBClass.GetAllDevice(ref ListOfUSBDeviceProperties))
                {
                    for (i = 0; i < ListOfUSBDeviceProperties.Count; i++)
                    {
                        // The USB3 path is tried only when the plain path does not match; a match
                        // on either counts as present, and Flag 1 marks an Apple device.
                        if (0 == String.Compare(Port0Info, ListOfUSBDeviceProperties[i].DevicePath))
                        {
                            port0Exist = true;
                            if (1 == ListOfUSBDeviceProperties[i].Flag)
                            {
                                ApplePlusDeviceOnPort0 = true;
                            }
                        }
                        else
                        {
                            if (0 == String.Compare(Port0InfoUsb3, ListOfUSBDeviceProperties[i].DevicePath))
                            {
                                port0Exist = true;
                                if (1 == ListOfUSBDeviceProperties[i].Flag)
                                {
                                    ApplePlusDeviceOnPort0 = true;
                                }
                            }
                        }

                        if (0 == String.Compare(Port1Info, ListOfUSBDeviceProperties[i].DevicePath))
                        {
                            port1Exist = true;
                            if (1 == ListOfUSBDeviceProperties[i].Flag)
                            {
                                ApplePlusDeviceOnPort1 = true;
                            }
                        }
                        else
                        {
                            if (0 == String.Compare(Port1InfoUsb3, ListOfUSBDeviceProperties[i].DevicePath))
                            {
                                port1Exist = true;
                                if (1 == ListOfUSBDeviceProperties[i].Flag)
                                {
                                    ApplePlusDeviceOnPort1 = true;
                                }
                            }
                        }
                    }
                }

                // DCP mode then forces the control to show a device whatever the scan found.
                if (port0Exist)
                {
                    firstUsbPortUserControl.IsDeviceExist = true;
                }
                else
                {
                    firstUsbPortUserControl.IsDeviceExist = false;
                }
                if (port1Exist)
                {
                    secondUsbPortUserControl.IsDeviceExist = true;
                }
                else
                {
                    secondUsbPortUserControl.IsDeviceExist = false;
                }
                if (USBPortQCMode.DcpMode == m_port0Mode)
                {
                    firstUsbPortUserControl.IsDeviceExist = true;
                }
                if (USBPortQCMode.DcpMode == m_port1Mode)
                {
                    secondUsbPortUserControl.IsDeviceExist = true;
                }

                // Each half is true only when the port was empty in the last scan and is occupied
                // now. For example, previous false and now true writes 0, which makes the watcher
                // show the window; true to true, and a port being emptied, write nothing.
                if ((!m_blPort0DeviceExist && (m_blPort0DeviceExist != port0Exist))
                    ||
                    (!m_blPort1DeviceExist && (m_blPort1DeviceExist != port1Exist)))
                {
                    m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_MAIN_WINDOW_STATUS, VAL_STATUS_RUNNING);
                }
                // Stored for the next scan's transition check.
                m_blPort0DeviceExist = port0Exist;
                m_blPort1DeviceExist = port1Exist;
            }
            catch
            { }
        }

        /// <summary>
        /// Writes mode and status codes: Normal gives 0 and 0, DCP gives 2 and 2, and Apple mode
        /// gives mode 1 with status 1 only when that port's Apple flag is set, else 0. A mode value
        /// outside these cases writes nothing.
        /// </summary>
        private void SetUsbPortMode(UInt32 PortNum, USBPortQCMode Mode)
        {
            switch (Mode)
            {
                case USBPortQCMode.NormalMode:
                    m_usbQuickChargeManager.SetPortMode(PortNum, 0);
                    m_usbQuickChargeManager.SetPortStatus(PortNum, 0);
                    break;
                case USBPortQCMode.DcpMode:
                    m_usbQuickChargeManager.SetPortMode(PortNum, 2);
                    m_usbQuickChargeManager.SetPortStatus(PortNum, 2);
                    break;
                case USBPortQCMode.ApplePlusMode:
                    // A port number other than 0 or 1 never matches here, so it gets mode 1 with
                    // status 0.
                    if (((PortNum == 0) && ApplePlusDeviceOnPort0) ||
                        ((PortNum == 1) && ApplePlusDeviceOnPort1))
                    {
                        m_usbQuickChargeManager.SetPortMode(PortNum, 1);
                        m_usbQuickChargeManager.SetPortStatus(PortNum, 1);
                    }
                    else
                    {
                        m_usbQuickChargeManager.SetPortMode(PortNum, 1);
                        m_usbQuickChargeManager.SetPortStatus(PortNum, 0);
                    }
                    break;
            }
        }

        /// <summary>
        /// Stores and persists the selected mode, then applies it to port 0. DCP marks the control
        /// as occupied right away. A selection outside the three cases keeps the old mode but still
        /// reapplies it.
        /// </summary>
        private void firstUsbPortUserControl_Changed(object sender, EventArgs e)
        {
            switch (firstUsbPortUserControl.SelectionMode)
            {
                case UsbPortMode.Normal:
                    m_port0Mode = USBPortQCMode.NormalMode;
                    m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT0_MODE, (uint)USBPortQCMode.NormalMode);
                    break;
                case UsbPortMode.DCP:
                    m_port0Mode = USBPortQCMode.DcpMode;
                    firstUsbPortUserControl.IsDeviceExist = true;
                    m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT0_MODE, (uint)USBPortQCMode.DcpMode);
                    break;
                case UsbPortMode.ApplePlus:
                    m_port0Mode = USBPortQCMode.ApplePlusMode;
                    m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT0_MODE, (uint)USBPortQCMode.ApplePlusMode);
                    break;
            }
            // In Apple mode, the status written here uses the Apple flag from the last scan; the
            // rescan that follows refreshes the flags and the control.
            SetUsbPortMode(0, m_port0Mode);
            if (USBPortQCMode.DcpMode != m_port0Mode)
            {
                CheckUsbPortStatus();
            }
        }

        /// <summary>
        /// Same flow as the port 0 handler, applied to port 1 and the Port1Mode value.
        /// </summary>
        private void secondUsbPortUserControl_Changed(object sender, EventArgs e)
        {
            switch (secondUsbPortUserControl.SelectionMode)
            {
                case UsbPortMode.Normal:
                    m_port1Mode = USBPortQCMode.NormalMode;
                    m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT1_MODE, (uint)USBPortQCMode.NormalMode);
                    break;
                case UsbPortMode.DCP:
                    m_port1Mode = USBPortQCMode.DcpMode;
                    secondUsbPortUserControl.IsDeviceExist = true;
                    m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT1_MODE, (uint)USBPortQCMode.DcpMode);
                    break;
                case UsbPortMode.ApplePlus:
                    m_port1Mode = USBPortQCMode.ApplePlusMode;
                    m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT1_MODE, (uint)USBPortQCMode.ApplePlusMode);
                    break;
            }
            SetUsbPortMode(1, m_port1Mode);
            if (USBPortQCMode.DcpMode != m_port1Mode)
            {
                CheckUsbPortStatus();
            }
        }

        /// <summary>
        /// Sets BaseKey to the local-machine hive and ProductName, derives Subkey from the product
        /// name, and creates the root and sub keys if they are missing.
        /// </summary>
        private void InitObjects(string productName)
        {
            try
            {
                if (m_registryKeyManager == null)
                {
                    m_registryKeyManager = new RegistryKeyHandle();
                }
                this.BaseKey = RegistryHive.LocalMachine;
                this.ProductName = productName;

                string rootFolder;
                string subFolder;
                RegistryGigabyteKeyPath.Get(productName, true, out rootFolder, out subFolder);
                this.Subkey = subFolder;

                if (!m_registryKeyManager.IsSubkeyExist(this.BaseKey, rootFolder))
                {
                    m_registryKeyManager.CreateSubKey(this.BaseKey, rootFolder);
                }
                if (!m_registryKeyManager.IsSubkeyExist(this.BaseKey, subFolder))
                {
                    m_registryKeyManager.CreateSubKey(this.BaseKey, subFolder);
                }
            }
            catch
            {
                // Exceptions are rethrown, so a registry failure here propagates out of the
                // constructor.
                throw;
            }
        }

        /// <summary>
        /// Writes the running status, then restores both port modes and the auto-execute setting
        /// into the controls. Missing values are created with defaults: Normal for each port, and 1
        /// (checked) for auto-execute.
        /// </summary>
        private void InitConfigVariables()
        {
            uint uiValue = 0;

            // With no Subkey, both modes keep their field defaults and no control is set.
            if (string.IsNullOrEmpty(this.Subkey))
            {
                return;
            }

            if (m_registryKeyManager == null)
            {
                m_registryKeyManager = new RegistryKeyHandle();
            }

            if (!m_registryKeyManager.IsSubkeyExist(RegistryHive.LocalMachine, this.Subkey))
            {
                m_registryKeyManager.CreateSubKey(RegistryHive.LocalMachine, this.Subkey);
            }

            //Set Main Window status
            m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_MAIN_WINDOW_STATUS, VAL_STATUS_RUNNING);

            // A stored number matching none of the three modes is still cast and kept in
            // m_port0Mode, but no radio button is checked.
            if (m_registryKeyManager.IsValueNameExist(RegistryHive.LocalMachine, Subkey, REG_PORT0_MODE))
            {
                m_registryKeyManager.ReadDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT0_MODE, out uiValue);
                m_port0Mode=(USBPortQCMode)uiValue;
                switch (m_port0Mode)
                {
                    case USBPortQCMode.NormalMode:
                        firstUsbPortUserControl.normalRadioButton.IsChecked = true;
                        break;
                    case USBPortQCMode.DcpMode:
                        firstUsbPortUserControl.dcpRadioButton.IsChecked = true;
                        break;
                    case USBPortQCMode.ApplePlusMode:
                        firstUsbPortUserControl.applePlusRadioButton.IsChecked = true;
                        break;
                }
            }
            else
            {
                // A missing value is written as Normal so later reads find it.
                m_port0Mode = USBPortQCMode.NormalMode;
                m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT0_MODE, (uint)USBPortQCMode.NormalMode);
                firstUsbPortUserControl.normalRadioButton.IsChecked = true;
            }

            uiValue = 0;
            if (m_registryKeyManager.IsValueNameExist(RegistryHive.LocalMachine, Subkey, REG_PORT1_MODE))
            {
                m_registryKeyManager.ReadDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT1_MODE, out uiValue);
                m_port1Mode=(USBPortQCMode)uiValue;
                switch (m_port1Mode)
                {
                    case USBPortQCMode.NormalMode:
                        secondUsbPortUserControl.normalRadioButton.IsChecked = true;
                        break;
                    case USBPortQCMode.DcpMode:
                        secondUsbPortUserControl.dcpRadioButton.IsChecked = true;
                        break;
                    case USBPortQCMode.ApplePlusMode:
                        secondUsbPortUserControl.applePlusRadioButton.IsChecked = true;
                        break;
                }
            }
            else
            {
                m_port1Mode = USBPortQCMode.NormalMode;
                m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_PORT1_MODE, (uint)USBPortQCMode.NormalMode);
                secondUsbPortUserControl.normalRadioButton.IsChecked = true;
            }

            uiValue = 0;
            // Any nonzero stored value checks the box; only 0 clears it.
            if (m_registryKeyManager.IsValueNameExist(RegistryHive.LocalMachine, Subkey, REG_AUTO_EXECUTE))
            {
                m_registryKeyManager.ReadDwordValue(RegistryHive.LocalMachine, Subkey, REG_AUTO_EXECUTE, out uiValue);
                if (uiValue == 0)
                {
                    launchAppOnLoginCheckBox.IsChecked = false;
                }
                else
                {
                    launchAppOnLoginCheckBox.IsChecked = true;
                }
            }
            else
            {
                // A missing value defaults to 1 and checks the box.
                m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_AUTO_EXECUTE, 1);
                launchAppOnLoginCheckBox.IsChecked = true;
            }
        }

        /// <summary>
        /// Creates the watcher at most once, and only when BaseKey is the local-machine hive; any
        /// other hive leaves it unset.
        /// </summary>
        private void InitWatcher()
        {
            RegistryKey registryKey = Registry.LocalMachine;
            bool blIsExportKeyExist = false;

            if (this.m_registryValueChange != null)
            {
                return;
            }

            switch (BaseKey)
            {
                case RegistryHive.LocalMachine:
                    registryKey = Registry.LocalMachine;
                    blIsExportKeyExist = true;
                    break;

                default:
                    blIsExportKeyExist = false;
                    break;
            }

            if (!blIsExportKeyExist)
            {
                return;
            }

            // Each backslash in the subkey is doubled before it reaches RegistryValueChange; for
            // example, A\B becomes A\\B.
            var subkey = this.Subkey.Replace("\\", "\\\\");
            m_registryValueChange = new RegistryValueChange(registryKey, subkey, REG_MAIN_WINDOW_STATUS);
            m_registryValueChange.RegistryValueChanged += new EventHandler<RegistryValueChangedEventArgs>(RegistryValueChange_RegistryValueChanged);
            m_registryValueChange.Start();
        }

        /// <summary>
        /// Ignores notifications with a blank value name. Otherwise it reads MainWindowStatus back
        /// from the registry rather than trusting the event data, and shows the window only when
        /// the value is 0.
        /// </summary>
        void RegistryValueChange_RegistryValueChanged(object sender, RegistryValueChangedEventArgs e)
        {
            uint uiValue = 0;

            if (string.IsNullOrEmpty(e.RegistryValueChangeData.ValueName))
            {
                return;
            }
            // The null or empty case is already handled above, so only all-whitespace names reach
            // this check.
            if (string.IsNullOrWhiteSpace(e.RegistryValueChangeData.ValueName))
            {
                return;
            }

            m_registryKeyManager.ReadDwordValue(RegistryHive.LocalMachine, Subkey, REG_MAIN_WINDOW_STATUS, out uiValue);
            if (uiValue == VAL_STATUS_RUNNING)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // Topmost is set and then cleared around Show, which brings the window in
                    // front without keeping it on top.
                    this.Topmost = true;
                    this.Show();
                    this.Topmost = false;
                }));
            }
        }

        private void HandleCloseStatusChangeEvent(RegistryValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// If the scheduled task named STR_APP_NAME does not exist, it returns without changing the
        /// registry; otherwise it enables the task and records 1 for AutoExecute.
        /// </summary>
        private void launchAppOnLoginCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            TaskSchedulerManagement hTask = null;
            hTask = new TaskSchedulerManagement();
            if (!hTask.IsExist(STR_APP_NAME))
            {
                return ;
            }
            hTask.Enable(STR_APP_NAME, true);
            m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_AUTO_EXECUTE, 1);
        }

        /// <summary>
        /// Mirrors the Checked handler: when the task exists, it disables the task and records 0.
        /// </summary>
        private void launchAppOnLoginCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            TaskSchedulerManagement hTask = null;
            hTask = new TaskSchedulerManagement();
            if (!hTask.IsExist(STR_APP_NAME))
            {
                return;
            }
            hTask.Enable(STR_APP_NAME, false);
            m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_AUTO_EXECUTE, 0);
        }
    }
}
