// Stand-in for the HID device API over the Windows HID stack, which is not here: it lists the
// attached HID instruments of the attached-instruments file (key Hid = manufacturer string, see
// stubs/Attached/README.md). Nothing answers their reports until an instrument stand-in does.
using System;
using System.Collections.Generic;
using System.Linq;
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
        }

        public List<HidReport> ReadInputReports()
        {
            return new List<HidReport>();
        }

        public void ClearInputReports()
        {
        }
    }
}
