/*
 * Pairs a 16-bit vendor ID with a 16-bit product ID.
 */
namespace Selbera.Drivers.DriverInstaller
{
    public struct VID_PID
    {
        public ushort VendorID;
        public ushort ProductID;
    }
}
