/*
 * Lets a user pick one of three modes for a single USB port and keeps the SelectionMode dependency
 * property, the three radio buttons and their highlight borders in step. A user click runs a
 * Checked handler that sets SelectionMode and raises Changed. Any change to SelectionMode, whether
 * from a click, from code or from a binding, runs OnSelectionModeChanged, which checks the
 * matching radio button and swaps the borders. OriginalSelectionMode holds the baseline that
 * IsChanged compares against.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QCharge.Data;

namespace QCharge.CustomUserControls {
    /// <summary>
    /// USB port option
    /// </summary>
    public partial class UsbPortUserControl : UserControl {
        
        /// <summary>
        /// Identifies which port this control stands for. It defaults to FrontUSB30_1, and nothing
        /// here reacts when it changes.
        /// </summary>
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(USBPortLocations), typeof(UsbPortUserControl), new UIPropertyMetadata(USBPortLocations.FrontUSB30_1));

        /// <summary>
        /// The callback runs only when the stored value actually changes, so setting the mode the
        /// control already has leaves the radio buttons and borders untouched.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register("SelectionMode", typeof(UsbPortMode), typeof(UsbPortUserControl), new UIPropertyMetadata(UsbPortMode.Normal, new PropertyChangedCallback(OnSelectionModeChanged)));
        /// <summary>
        /// No callback is registered, so changing the baseline never alters the display; only
        /// IsChanged reads it.
        /// </summary>
        public static readonly DependencyProperty OriginalSelectionModeProperty = DependencyProperty.Register("OriginalSelectionMode", typeof(UsbPortMode), typeof(UsbPortUserControl), new UIPropertyMetadata(UsbPortMode.Normal));
        public static readonly DependencyProperty IsDeviceExistProperty = DependencyProperty.Register("IsDeviceExist", typeof(bool), typeof(UsbPortUserControl), new UIPropertyMetadata(false));

        /// <summary>
        /// An event raised when user changes the value
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// ctor
        /// </summary>
        public UsbPortUserControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Wehter the controler has been loaded
        /// </summary>
        public bool HasLoaded {
            get;
            protected set;
        }

        /// <summary>
        /// Location
        /// </summary>
        public USBPortLocations Location {
            get {
                return (USBPortLocations)GetValue(LocationProperty);
            }
            set {
                SetValue(LocationProperty, value);
            }
        }

        /// <summary>
        /// Selection mode of the USB port
        /// </summary>
        public UsbPortMode SelectionMode {
            get {
                return (UsbPortMode)GetValue(SelectionModeProperty);
            }
            set {
                SetValue(SelectionModeProperty, value);
            }
        }

        /// <summary>
        /// Original selection mode of the USB port
        /// </summary>
        public UsbPortMode OriginalSelectionMode {
            get {
                return (UsbPortMode)GetValue(OriginalSelectionModeProperty);
            }
            set {
                SetValue(OriginalSelectionModeProperty, value);
            }
        }

        /// <summary>
        /// Whether the selection mode differs from the original one
        /// </summary>
        /// <returns></returns>
        public bool IsChanged() {
            // With OriginalSelectionMode Normal, picking DCP gives true and picking Normal again
            // gives false; any changes in between are not counted.
            return SelectionMode != OriginalSelectionMode;
        }

        public bool IsDeviceExist {
            get {
                return (bool)GetValue(IsDeviceExistProperty);
            }
            set {
                SetValue(IsDeviceExistProperty, value);
            }
        }

        #region Events

        protected void OnChanged() {
            // The null check stops a raise with no subscribers from throwing.
            if(Changed != null) {
                Changed(this, EventArgs.Empty);
            }
        }

        private void applePlusRadioButton_Checked(object sender, RoutedEventArgs e) {
            // Setting the property runs OnSelectionModeChanged, which re-checks this
            // already-checked button without a new Checked event and shows its selected border.
            // Changed is raised only after that display update.
            SelectionMode = UsbPortMode.ApplePlus;
            OnChanged();
        }

        private void dcpRadioButton_Checked(object sender, RoutedEventArgs e) {
            SelectionMode = UsbPortMode.DCP;
            OnChanged();
        }

        private void normalRadioButton_Checked(object sender, RoutedEventArgs e) {
            SelectionMode = UsbPortMode.Normal;
            OnChanged();
        }

        /// <summary>
        /// Checking one button unchecks the others, because radio buttons sharing a parent form one
        /// group by default. If the button was not yet checked, its Checked handler runs, so a mode
        /// set from code or a binding also raises Changed.
        /// </summary>
        private void ChangeSelectionMode(UsbPortMode newUsbPortMode) {
            switch(newUsbPortMode) {
                case UsbPortMode.DCP:
                    dcpRadioButton.IsChecked = true;
                    break;
                case UsbPortMode.ApplePlus:
                    applePlusRadioButton.IsChecked = true;
                    break;
                case UsbPortMode.Normal:
                default:
                    normalRadioButton.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Each option sits in a Grid with two overlapping borders, a blue selected one and a gray
        /// normal one, and every case leaves exactly one of each pair visible. Hidden, unlike
        /// Collapsed, keeps both borders in layout, so a button's size stays fixed when the
        /// highlight moves.
        /// </summary>
        private void ChangeImageBorder(UsbPortMode newUsbPortMode) {
            switch(newUsbPortMode) {
                case UsbPortMode.DCP:
                    // normalImage
                    normalSelectedBorder.Visibility = Visibility.Hidden;
                    normalNormalBorder.Visibility = Visibility.Visible;

                    // dcpImage
                    dcpSelectedBorder.Visibility = Visibility.Visible;
                    dcpNormalBorder.Visibility = Visibility.Hidden;

                    // applePlusImage
                    applePlusSelectedBorder.Visibility = Visibility.Hidden;
                    applePlusNormalBorder.Visibility = Visibility.Visible;
                    break;
                case UsbPortMode.ApplePlus:
                    // normalImage
                    normalSelectedBorder.Visibility = Visibility.Hidden;
                    normalNormalBorder.Visibility = Visibility.Visible;

                    // dcpImage
                    dcpSelectedBorder.Visibility = Visibility.Hidden;
                    dcpNormalBorder.Visibility = Visibility.Visible;

                    // applePlusImage
                    applePlusSelectedBorder.Visibility = Visibility.Visible;
                    applePlusNormalBorder.Visibility = Visibility.Hidden;
                    break;
                case UsbPortMode.Normal:
                // Unknown and any other value highlight Normal, matching the fallback in
                // ChangeSelectionMode.
                default:
                    // normalImage
                    normalSelectedBorder.Visibility = Visibility.Visible;
                    normalNormalBorder.Visibility = Visibility.Hidden;

                    // dcpImage
                    dcpSelectedBorder.Visibility = Visibility.Hidden;
                    dcpNormalBorder.Visibility = Visibility.Visible;

                    // applePlusImage
                    applePlusSelectedBorder.Visibility = Visibility.Hidden;
                    applePlusNormalBorder.Visibility = Visibility.Visible;
                    break;
            }
        }

        private static void OnSelectionModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            var userControl = obj as UsbPortUserControl;
            if(userControl == null) {
                return;
            }

            // Unknown is only a placeholder; the cast replaces it before either update runs.
            var newUsbPortMode = UsbPortMode.Unknown;
            try {
                newUsbPortMode = (UsbPortMode)args.NewValue;
                // The radio button is checked before the borders change, so a Changed raised from
                // its Checked handler arrives while the old border is still shown.
                userControl.ChangeSelectionMode(newUsbPortMode);
                userControl.ChangeImageBorder(newUsbPortMode);
            }
            catch(Exception ex) {
                // An exception from either update is written to the console and not rethrown, so
                // SelectionMode keeps its new value even if the display is left partly updated.
                Console.WriteLine(ex);                
            }
        }

        #endregion
    }
}
