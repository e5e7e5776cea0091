/*
 * Plain stand-in for the board's ACPI quick-charge device, which is not here: it reports itself
 * supported, gives fixed location paths for the two ports of the stand-in board, and writes to
 * the console what the program sends each port.
 */
using System;

namespace Gigabyte.WmiAcpi.USB
{
    /// <summary>
    /// The charging modes that the program stores for a port.
    /// </summary>
    public enum USBPortQCMode
    {
        NormalMode = 0,
        DcpMode = 1,
        ApplePlusMode = 2
    }

    public class USBQuickChargeGAS1
    {
        private static readonly string[] s_usb2LocationPaths = { "PCIROOT(0)#PCI(1400)#USBROOT(0)#USB(1)", "PCIROOT(0)#PCI(1400)#USBROOT(0)#USB(2)" };
        private static readonly string[] s_usb3LocationPaths = { "PCIROOT(0)#PCI(1400)#USBROOT(0)#USB(13)", "PCIROOT(0)#PCI(1400)#USBROOT(0)#USB(14)" };

        public bool IsSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Gives "port:USB 2 location path:USB 3 location path" for ports 0 and 1; false and an
        /// empty string for any other.
        /// </summary>
        public bool GetPortInfo(uint port, out string info)
        {
            if (port >= s_usb2LocationPaths.Length)
            {
                info = string.Empty;
                return false;
            }
            info = string.Format("{0}:{1}:{2}", port, s_usb2LocationPaths[port], s_usb3LocationPaths[port]);
            return true;
        }

        public void SetPortMode(uint port, uint mode)
        {
            Console.WriteLine("USB quick charge: port {0} mode {1}", port, mode);
        }

        public void SetPortStatus(uint port, uint status)
        {
            Console.WriteLine("USB quick charge: port {0} status {1}", port, status);
        }

        /// <summary>
        /// Turns the port's power off and on again, so that a device plugged in asks anew.
        /// </summary>
        public void SetPortOffOn(uint port)
        {
            Console.WriteLine("USB quick charge: port {0} off and on", port);
        }
    }
}
