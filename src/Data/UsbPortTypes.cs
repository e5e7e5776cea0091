/*
 * The values that describe a USB port on the window: the charging mode a port control shows, and
 * which port of the board a control stands for.
 */
namespace QCharge.Data
{
    /// <summary>
    /// The charging mode chosen on a port control; Unknown stands for no valid mode.
    /// </summary>
    public enum UsbPortMode
    {
        Normal,
        DCP,
        ApplePlus,
        Unknown
    }

    /// <summary>
    /// The board's ports that a port control can stand for.
    /// </summary>
    public enum USBPortLocations
    {
        FrontUSB30_1
    }
}
