/*
 * Replacement for the maker's skin colour library: the accent colour, light or dark theme and
 * board type that the maker's programs share, read from the SkinColor subkey of the local
 * machine, with events raised when the accent colour or the theme there changes.
 */
using System;
using Microsoft.Win32;
using Gigabyte.WinRegistry;

namespace Gigabyte.SkinColor
{
    public enum GuiAccentColors
    {
        Blue,
        Green,
        Yellow,
        Red
    }

    public enum AppThemeTypes
    {
        Light,
        Dark
    }

    public enum MotherboardProductTypes
    {
        Default
    }

    public delegate void AppAccentColorChangedEventHandler(GuiAccentColors accentColor);
    public delegate void AppThemeChangedEventHandler(AppThemeTypes appTheme);

    public class GuiAccentColorChangedEventArgs : EventArgs
    {
        public GuiAccentColorChangedEventArgs(GuiAccentColors accentColor)
        {
            this.AccentColor = accentColor;
        }

        public GuiAccentColors AccentColor { get; private set; }
    }

    public class GuiAppThemeChangedEventArgs : EventArgs
    {
        public GuiAppThemeChangedEventArgs(AppThemeTypes appTheme)
        {
            this.AppTheme = appTheme;
        }

        public AppThemeTypes AppTheme { get; private set; }
    }

    /// <summary>
    /// The shared skin settings. A missing value gives the first of its kind: Blue, Light and
    /// Default. The subkey is created when missing, since a watcher cannot start on a missing key.
    /// </summary>
    public class GuiSkinInfo : IDisposable
    {
        const string REG_SUBKEY_SKIN_COLOR = "SkinColor";
        const string REG_ACCENT_COLOR = "AccentColor";
        const string REG_APP_THEME = "AppTheme";
        const string REG_MOTHERBOARD_TYPE = "MotherboardType";

        private readonly RegistryKeyHandle m_registryKeyHandle = new RegistryKeyHandle();
        private readonly string m_subkey;
        private readonly RegistryValueChange m_accentColorWatcher;
        private readonly RegistryValueChange m_appThemeWatcher;

        public event EventHandler<GuiAccentColorChangedEventArgs> GuiAccentColorChanged;
        public event EventHandler<GuiAppThemeChangedEventArgs> GuiAppThemeChanged;

        public GuiSkinInfo()
        {
            string rootFolder;
            RegistryGigabyteKeyPath.Get(REG_SUBKEY_SKIN_COLOR, true, out rootFolder, out m_subkey);
            if (!m_registryKeyHandle.IsSubkeyExist(RegistryHive.LocalMachine, m_subkey))
            {
                m_registryKeyHandle.CreateSubKey(RegistryHive.LocalMachine, m_subkey);
            }

            m_accentColorWatcher = this.StartWatcher(REG_ACCENT_COLOR, value =>
                this.GuiAccentColorChanged?.Invoke(this, new GuiAccentColorChangedEventArgs((GuiAccentColors)value)));
            m_appThemeWatcher = this.StartWatcher(REG_APP_THEME, value =>
                this.GuiAppThemeChanged?.Invoke(this, new GuiAppThemeChangedEventArgs((AppThemeTypes)value)));
        }

        public void GetColor(out GuiAccentColors accentColor)
        {
            accentColor = (GuiAccentColors)this.ReadValue(REG_ACCENT_COLOR);
        }

        public void GetAppTheme(out AppThemeTypes appTheme)
        {
            appTheme = (AppThemeTypes)this.ReadValue(REG_APP_THEME);
        }

        public void GetMotherboardType(out MotherboardProductTypes motherboardType)
        {
            motherboardType = (MotherboardProductTypes)this.ReadValue(REG_MOTHERBOARD_TYPE);
        }

        public void Dispose()
        {
            m_accentColorWatcher.Stop();
            m_appThemeWatcher.Stop();
        }

        private uint ReadValue(string valueName)
        {
            uint value;
            m_registryKeyHandle.ReadDwordValue(RegistryHive.LocalMachine, m_subkey, valueName, out value);
            return value;
        }

        /// <summary>
        /// Watches one value and hands its new content to raise each time it is written.
        /// </summary>
        private RegistryValueChange StartWatcher(string valueName, Action<uint> raise)
        {
            var watcher = new RegistryValueChange(Registry.LocalMachine, m_subkey.Replace("\\", "\\\\"), valueName);
            watcher.RegistryValueChanged += (sender, e) => raise(this.ReadValue(valueName));
            watcher.Start();
            return watcher;
        }
    }
}
