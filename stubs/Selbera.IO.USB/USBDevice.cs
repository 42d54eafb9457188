// Stand-in for USB device enumeration through the Windows device stack (SetupAPI), which is not
// here: it reports the USB instruments listed in the attached-instruments file
// (stubs/Attached/README.md), and none without it.
using System.Collections.Generic;
using StandIns;

namespace Selbera.IO.USB
{
    /// <summary>
    /// One attached USB device.
    /// </summary>
    public class DeviceProperties
    {
        public int VID { get; set; }
        public int PID { get; set; }
        /// <summary>
        /// Where the device is plugged in; unique per device.
        /// </summary>
        public string DeviceLocation { get; set; }
        /// <summary>
        /// Name as the system shows it; a serial device ends with its port, e.g. "BGM210 (COM13)".
        /// </summary>
        public string FriendlyName { get; set; }
    }

    public static class USBDevice
    {
        /// <summary>
        /// Adds every attached USB device (located, as Windows names it, on the hub port of its place in the file) with this vendor and product id to devices; true when
        /// any was found. BLE instruments (key Ble) are not on the USB bus.
        /// </summary>
        public static bool Find(int vid, int pid, ref List<DeviceProperties> devices)
        {
            bool found = false;
            var attached = AttachedInstruments.Read();
            foreach (var item in attached)
            {
                if (item.ContainsKey("Ble") || AttachedInstruments.Hex(item, "Vid") != vid || AttachedInstruments.Hex(item, "Pid") != pid) continue;
                item.TryGetValue("Family", out string family);
                item.TryGetValue("Port", out string port);
                devices.Add(new DeviceProperties
                {
                    VID = vid,
                    PID = pid,
                    DeviceLocation = string.Format("Port_#{0:D4}.Hub_#0001", attached.IndexOf(item) + 1),
                    FriendlyName = string.IsNullOrEmpty(port) ? family : family + " (" + port + ")",
                });
                found = true;
            }
            return found;
        }
    }
}
