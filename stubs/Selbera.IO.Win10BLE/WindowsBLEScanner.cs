// Stand-in for the scanner of the Windows 10 BLE library, which works through the Windows
// Bluetooth stack. That stack is not here, so a scan hears no station.
using System.Collections.Generic;
using Selbera.Comm.Core.Data;

namespace Selbera.IO.Win10BLE
{
    public class WindowsBLEScanner
    {
        /// <summary>
        /// The stations heard whose advertised ids are in pids and vids: none without a radio.
        /// </summary>
        public List<BLEStation> FindStionList(List<string> pids, List<string> vids)
        {
            return new List<BLEStation>();
        }
    }
}
