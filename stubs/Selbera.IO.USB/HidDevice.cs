// Stand-in for the HID device API over the Windows HID stack, which is not here: it lists the
// attached HID instruments of the attached-instruments file (key Hid = manufacturer string, see
// stubs/Attached/README.md). The wireless master (Family=DPGW) answers each command written to it
// (WirelessMaster.cs) with input reports of up to 64 bytes; other HID instruments do not answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using StandIns;

namespace Selbera.Comm.Core.Hid
{
    public class HidDeviceAttributes
    {
        public int Vid { get; set; }
        public int Pid { get; set; }
        public string Manufacturer { get; set; }
        internal string Section { get; set; }
    }

    public class HidReport
    {
        public byte[] Data { get; set; }
    }

    public class HidDevice
    {
        private readonly HidDeviceAttributes _attributes;
        private readonly Queue<HidReport> _reports = new Queue<HidReport>();

        public HidDevice(HidDeviceAttributes attributes)
        {
            _attributes = attributes;
        }

        public static List<HidDeviceAttributes> Enumerate()
        {
            return AttachedInstruments.Read().Where(t => t.ContainsKey("Hid")).Select(t => new HidDeviceAttributes
            {
                Vid = AttachedInstruments.Hex(t, "Vid"),
                Pid = AttachedInstruments.Hex(t, "Pid"),
                Manufacturer = t["Hid"],
                Section = t["Section"],
            }).ToList();
        }

        /// <summary>
        /// Still listed in the attached-instruments file.
        /// </summary>
        public bool IsAttached
        {
            get { return _attributes != null && Enumerate().Any(t => t.Section == _attributes.Section); }
        }

        public bool IsOpen { get; private set; }

        public void Open(int vid, int pid)
        {
            if (!IsAttached || _attributes.Vid != vid || _attributes.Pid != pid)
            {
                throw new InvalidOperationException("HID device not attached.");
            }
            IsOpen = true;
        }

        public void Close()
        {
            IsOpen = false;
        }

        public void Write(byte[] data)
        {
            if (!IsOpen) throw new InvalidOperationException("HID device not open.");
            var item = AttachedInstruments.Read().FirstOrDefault(t => t["Section"] == _attributes.Section);
            if (item == null || !item.TryGetValue("Family", out string family) || family != "DPGW") return;
            string command = Encoding.ASCII.GetString(data);
            string reply = WirelessMaster.Get(_attributes.Section).Answer(command.Split('\0')[0]);
            if (reply == null) return;
            byte[] bytes = Encoding.GetEncoding("iso-8859-1").GetBytes(reply + "\0");
            lock (_reports)
            {
                for (int i = 0; i < bytes.Length; i += 64)
                {
                    _reports.Enqueue(new HidReport { Data = bytes.Skip(i).Take(64).ToArray() });
                }
            }
        }

        public List<HidReport> ReadInputReports()
        {
            lock (_reports)
            {
                var reports = _reports.ToList();
                _reports.Clear();
                return reports;
            }
        }

        public void ClearInputReports()
        {
            lock (_reports) _reports.Clear();
        }
    }
}
