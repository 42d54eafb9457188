using System.Collections.Generic;

namespace Selbera.Comm.Core.Data
{
    /// <summary>
    /// Address type of a BLE station, numbered as the BLE stack numbers it.
    /// </summary>
    public enum BLEMacType
    {
        Public = 0,
        Random = 1,
    }

    /// <summary>
    /// A BLE station found by a scan.
    /// </summary>
    public class BLEStation
    {
        public string Mac { get; set; }
        public BLEMacType MacType { get; set; }
        public string Name { get; set; }
        public short RSSI { get; set; }
        public Dictionary<byte, byte[]> Advertisement { get; set; }
        public string Pid { get; set; }
        public string Vid { get; set; }
        public ulong Address { get; set; }
        public int AdvVersion { get; set; }
    }
}
