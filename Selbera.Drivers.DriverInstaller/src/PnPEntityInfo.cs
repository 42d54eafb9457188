/*
 * Plain value holder for one Plug and Play device record: text fields, 16-bit vendor and product
 * IDs, and a class GUID.
 */
using System;

namespace Selbera.Drivers.DriverInstaller
{
    public struct PnPEntityInfo
    {
        public string PNPDeviceID;
        public string Name;
        public string Description;
        public string Service;
        public string Status;
        public ushort VendorID;
        public ushort ProductID;
        public Guid ClassGuid;
    }
}
