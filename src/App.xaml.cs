/*
 * Runs once when the application starts, before the window named in StartupUri opens. It switches
 * to the executable's folder and makes sure the two subkeys from RegistryGigabyteKeyPath.Get exist
 * under the local machine hive. It then writes a status value into the second subkey and calls the
 * single-instance helper.
 */
using System.Windows;

using Gigabyte.WinRegistry;
using Norrano.SystemManagement;
using Microsoft.Win32;

namespace QCharge
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Created in OnStartup; it is null until then.
        /// </summary>
        RegistryKeyHandle m_registryKeyManager;

        const string REG_SUBKEY_DEFAULT_ROOT_FOLDER = "QCharge";

        public string ProductName { get; protected set; }
        public RegistryHive BaseKey { get; protected set; }
        public string Subkey { get; protected set; }
        const string REG_MAIN_WINDOW_STATUS = "MainWindowStatus";
        /// <summary>
        /// Written as the MainWindowStatus DWORD, so zero means running.
        /// </summary>
        const uint VAL_STATUS_RUNNING = 0;

        protected override void OnStartup(StartupEventArgs e)
        {
            /// Change the directory so that related files can be found.
            WorkingDirectory wd = new WorkingDirectory();
            wd.Change2ExeDirectory();

            BaseKey = RegistryHive.LocalMachine;
            ProductName = REG_SUBKEY_DEFAULT_ROOT_FOLDER;
            m_registryKeyManager = new RegistryKeyHandle();

            string root, usr;
            RegistryGigabyteKeyPath.Get(REG_SUBKEY_DEFAULT_ROOT_FOLDER, true, out root, out usr);

            // Subkey keeps the second path so later writes go to it.
            Subkey = usr;

            if (!m_registryKeyManager.IsSubkeyExist(BaseKey, root))
            {
                m_registryKeyManager.CreateSubKey(BaseKey, root);
            }

            if (!m_registryKeyManager.IsSubkeyExist(BaseKey, usr))
            {
                m_registryKeyManager.CreateSubKey(BaseKey, usr);
            }

            if (!m_registryKeyManager.IsSubkeyExist(RegistryHive.LocalMachine, Subkey))
            {
                m_registryKeyManager.CreateSubKey(RegistryHive.LocalMachine, Subkey);
            }

            // This runs before the single-instance call, so every launch writes this value.
            m_registryKeyManager.WriteDwordValue(RegistryHive.LocalMachine, Subkey, REG_MAIN_WINDOW_STATUS, VAL_STATUS_RUNNING);

            Norrano.Shell.WpfSingleInstance.Make();

            // This is called last, so the Startup event is raised only after the registry setup.
            base.OnStartup(e);
        }
    }
}
