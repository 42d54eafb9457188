using System.Collections.Generic;
using System.Text;
using BGLib.Wand;
using Selbera.Comm.Core.Data;

namespace Selbera.IO.BLECommon
{
    /// <summary>
    /// Kind of advertising packet a scan report carries (legacy packet types).
    /// </summary>
    public enum DiscoveryType : byte
    {
        ConnectableAdvertisement = 0,
        NonConnectableAdvertisement = 2,
        ScanResponse = 4,
        DiscoverableAdvertisement = 6,
    }

    /// <summary>
    /// One scan report: who advertised, how strongly, and its advertising data split into AD
    /// structures (type -> data).
    /// </summary>
    public class DiscoveryEventArgs
    {
        public DiscoveryEventArgs(DiscoveryType discoveryType, MAC mac, MacType macType, byte[] data, sbyte rssi)
        {
            DiscoveryType = discoveryType;
            MAC = mac;
            MacType = (BLEMacType)(byte)macType;
            RSSI = rssi;
            var advertisements = new Dictionary<byte, byte[]>();
            // Each AD structure is [length][type][length - 1 bytes]; a zero length ends the data.
            for (int i = 0; i + 1 < data.Length && data[i] > 0 && i + 1 + data[i] <= data.Length; i += 1 + data[i])
            {
                byte[] value = new byte[data[i] - 1];
                System.Array.Copy(data, i + 2, value, 0, value.Length);
                advertisements[data[i + 1]] = value;
            }
            Advertisements = advertisements;
        }

        public DiscoveryType DiscoveryType { get; }
        public MAC MAC { get; }
        public BLEMacType MacType { get; }
        public sbyte RSSI { get; }
        public IDictionary<byte, byte[]> Advertisements { get; }

        /// <summary>
        /// Complete local name (AD 0x09), else the shortened one (0x08), else empty.
        /// </summary>
        public string Name
        {
            get
            {
                if (Advertisements.TryGetValue(0x09, out byte[] name) || Advertisements.TryGetValue(0x08, out name))
                {
                    return Encoding.UTF8.GetString(name);
                }
                return string.Empty;
            }
        }
    }
}
