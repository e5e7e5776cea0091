/*
 * Replacement for the maker's registry library: reads and writes DWORD values and subkeys of a
 * hive, gives the subkey paths of the maker's products, and watches one value for changes through
 * WMI's RegistryValueChangeEvent.
 */
using System;
using System.Management;
using Microsoft.Win32;

namespace Gigabyte.WinRegistry
{
    /// <summary>
    /// Subkeys and DWORD values under a hive of the local machine.
    /// </summary>
    public class RegistryKeyHandle
    {
        public bool IsSubkeyExist(RegistryHive hive, string subkey)
        {
            using (RegistryKey key = OpenSubKey(hive, subkey))
            {
                return key != null;
            }
        }

        public void CreateSubKey(RegistryHive hive, string subkey)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (baseKey.CreateSubKey(subkey))
            {
            }
        }

        public bool IsValueNameExist(RegistryHive hive, string subkey, string valueName)
        {
            using (RegistryKey key = OpenSubKey(hive, subkey))
            {
                return key != null && key.GetValue(valueName) != null;
            }
        }

        /// <summary>
        /// Reads a DWORD value; a missing key or value, or one of another kind, gives 0.
        /// </summary>
        public void ReadDwordValue(RegistryHive hive, string subkey, string valueName, out uint value)
        {
            using (RegistryKey key = OpenSubKey(hive, subkey))
            {
                object data = key == null ? null : key.GetValue(valueName);
                value = data is int ? unchecked((uint)(int)data) : 0;
            }
        }

        /// <summary>
        /// Writes a DWORD value, creating the subkey when it is missing.
        /// </summary>
        public void WriteDwordValue(RegistryHive hive, string subkey, string valueName, uint value)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.CreateSubKey(subkey))
            {
                key.SetValue(valueName, unchecked((int)value), RegistryValueKind.DWord);
            }
        }

        private static RegistryKey OpenSubKey(RegistryHive hive, string subkey)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            {
                return baseKey.OpenSubKey(subkey);
            }
        }
    }

    /// <summary>
    /// The subkey paths of the maker's products.
    /// </summary>
    public static class RegistryGigabyteKeyPath
    {
        const string SOFTWARE_FOLDER = "SOFTWARE";
        const string MAKER_FOLDER = "Gigabyte";

        /// <summary>
        /// rootFolder is the maker's subkey and subFolder the product's beneath it, both under
        /// SOFTWARE when underSoftware is true.
        /// </summary>
        public static void Get(string productName, bool underSoftware, out string rootFolder, out string subFolder)
        {
            rootFolder = underSoftware ? SOFTWARE_FOLDER + "\\" + MAKER_FOLDER : MAKER_FOLDER;
            subFolder = rootFolder + "\\" + productName;
        }
    }

    /// <summary>
    /// The hive, key path and value name that a RegistryValueChangeEvent reports.
    /// </summary>
    public class RegistryValueChangeData
    {
        public string Hive { get; set; }
        public string KeyPath { get; set; }
        public string ValueName { get; set; }
    }

    public class RegistryValueChangedEventArgs : EventArgs
    {
        public RegistryValueChangedEventArgs(RegistryValueChangeData data)
        {
            this.RegistryValueChangeData = data;
        }

        public RegistryValueChangeData RegistryValueChangeData { get; private set; }
    }

    /// <summary>
    /// Watches one value of a key of the local machine and raises RegistryValueChanged, on a
    /// thread of its own, each time it is written.
    /// </summary>
    public class RegistryValueChange
    {
        private readonly ManagementEventWatcher m_watcher;

        public event EventHandler<RegistryValueChangedEventArgs> RegistryValueChanged;

        /// <summary>
        /// keyPath goes into the WQL query as given, so its backslashes are doubled already.
        /// </summary>
        public RegistryValueChange(RegistryKey hive, string keyPath, string valueName)
        {
            var query = new WqlEventQuery(string.Format(
                "SELECT * FROM RegistryValueChangeEvent WHERE Hive='{0}' AND KeyPath='{1}' AND ValueName='{2}'",
                hive.Name, keyPath, valueName));
            m_watcher = new ManagementEventWatcher(query);
            m_watcher.EventArrived += this.Watcher_EventArrived;
        }

        public void Start()
        {
            m_watcher.Start();
        }

        public void Stop()
        {
            m_watcher.Stop();
        }

        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            var data = new RegistryValueChangeData
            {
                Hive = (string)e.NewEvent["Hive"],
                KeyPath = (string)e.NewEvent["KeyPath"],
                ValueName = (string)e.NewEvent["ValueName"]
            };
            EventHandler<RegistryValueChangedEventArgs> handler = this.RegistryValueChanged;
            if (handler != null)
            {
                handler(this, new RegistryValueChangedEventArgs(data));
            }
        }
    }
}
