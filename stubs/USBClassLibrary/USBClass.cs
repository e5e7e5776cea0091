/*
 * Plain stand-in for the USB device library. The attached devices are read from usb-devices.txt in
 * the working directory, a line a device: its location path, then its flag, 1 for an Apple device
 * and 0 else. While registered, a device added to the file or taken from it raises
 * USBDeviceAttached or USBDeviceRemoved, as does Windows' WM_DEVICECHANGE message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace USBClassLibrary
{
    public class USBClass
    {
        const string DEVICES_FILE_NAME = "usb-devices.txt";
        const int WM_DEVICECHANGE = 0x0219;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        private FileSystemWatcher m_devicesFileWatcher;
        private List<DeviceProperties> m_knownDevices = new List<DeviceProperties>();

        /// <summary>
        /// An attached device: its location path, and its flag, 1 for an Apple device.
        /// </summary>
        public class DeviceProperties
        {
            public string DevicePath { get; set; }
            public int Flag { get; set; }
        }

        public class USBDeviceEventArgs : EventArgs
        {
        }

        public delegate void USBDeviceEventHandler(object sender, USBDeviceEventArgs e);

        public event USBDeviceEventHandler USBDeviceAttached;
        public event USBDeviceEventHandler USBDeviceRemoved;

        /// <summary>
        /// Appends the attached devices to devices; false when there is no devices file.
        /// </summary>
        public static bool GetAllDevice(ref List<DeviceProperties> devices)
        {
            if (!File.Exists(DEVICES_FILE_NAME))
            {
                return false;
            }
            foreach (string line in File.ReadAllLines(DEVICES_FILE_NAME))
            {
                string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length > 0)
                {
                    devices.Add(new DeviceProperties { DevicePath = fields[0], Flag = fields.Length > 1 && fields[1] == "1" ? 1 : 0 });
                }
            }
            return true;
        }

        /// <summary>
        /// Starts watching the devices file when register is true, and stops when it is false.
        /// The window's handle is not needed by the stand-in.
        /// </summary>
        public bool RegisterForDeviceChange(bool register, IntPtr windowHandle)
        {
            if (m_devicesFileWatcher != null)
            {
                m_devicesFileWatcher.Dispose();
                m_devicesFileWatcher = null;
            }
            if (register)
            {
                GetAllDevice(ref m_knownDevices);
                m_devicesFileWatcher = new FileSystemWatcher(Directory.GetCurrentDirectory(), DEVICES_FILE_NAME);
                m_devicesFileWatcher.Changed += this.DevicesFile_Changed;
                m_devicesFileWatcher.Created += this.DevicesFile_Changed;
                m_devicesFileWatcher.Deleted += this.DevicesFile_Changed;
                m_devicesFileWatcher.EnableRaisingEvents = true;
            }
            return true;
        }

        /// <summary>
        /// Raises USBDeviceAttached or USBDeviceRemoved for a device arrival or removal message.
        /// </summary>
        public void ProcessWindowsMessage(int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != WM_DEVICECHANGE)
            {
                return;
            }
            switch (wParam.ToInt32())
            {
                case DBT_DEVICEARRIVAL:
                    this.USBDeviceAttached?.Invoke(this, new USBDeviceEventArgs());
                    break;
                case DBT_DEVICEREMOVECOMPLETE:
                    this.USBDeviceRemoved?.Invoke(this, new USBDeviceEventArgs());
                    break;
            }
        }

        /// <summary>
        /// Compares the file's devices with the ones known before, by location path.
        /// </summary>
        private void DevicesFile_Changed(object sender, FileSystemEventArgs e)
        {
            var devices = new List<DeviceProperties>();
            try
            {
                GetAllDevice(ref devices);
            }
            catch (IOException)
            {
                // The file is still being written; its next change event reads it again.
                return;
            }

            bool attached = devices.Any(device => !m_knownDevices.Any(known => known.DevicePath == device.DevicePath));
            bool removed = m_knownDevices.Any(known => !devices.Any(device => device.DevicePath == known.DevicePath));
            m_knownDevices = devices;
            if (attached)
            {
                this.USBDeviceAttached?.Invoke(this, new USBDeviceEventArgs());
            }
            if (removed)
            {
                this.USBDeviceRemoved?.Invoke(this, new USBDeviceEventArgs());
            }
        }
    }
}
