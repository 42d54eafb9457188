// Stand-in for a DPG 211 digital pressure gauge with a data logger on a serial port (the instrument is not here).
// It opens a pseudo-terminal, links its slave under a name the program's serial scan lists (e.g. /dev/ttyUSB9),
// and answers what LogII sends that family (IOComm/SELVENO211273Machine over MySerialPort, MeterScanner.GetTypeFun):
// telegrams "255:<R|W>:<CMD>[:<parameter>…]" closed by NUL, answered "255:F:<CMD>:<fields>" closed by NUL
// ("255:E:<CMD>" for a refused write; a command it does not know gets no answer):
// - OVER / OTYPE (type text), OCODE (serial number), ORAN (low:high:unit), MRMD (value:unit, drifting slowly
//   around the middle of the range), OTEMP (°C), OBEEP, OLOCK (zero lock), OZERO (refused while locked);
// - the logger: OFEN (present and enabled), OFSTA (running:interval:memory %:readings), OFRUN, OFTIM, ORTC
//   (yyMMddHHmmss), OFDEL; while it runs it takes a reading every interval;
// - the upload: OFSAP:0 (allowed), OFSPA (bytes:packages:readings), OFSAP:1 (the echo, then every package),
//   OFSSP:<n> (the echo "255:F:OFSSP:<n>", then package n). The logged memory holds, per logging run, a header
//   EB A5 A5 A7 + interval h, m, s + BCD yy MM dd HH mm ss, then one 6-byte reading per interval (float kPa, short
//   tenths of °C), cut into 82-byte packages: ushort package number (from 1) + 80 bytes, the last one padded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace InstrumentServer
{
    public class DpgServer
    {
        private const int Capacity = 10000 * 6;
        private static readonly Dictionary<string, double> KPaPerUnit = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
        {
            ["kPa"] = 1, ["MPa"] = 1000, ["Pa"] = 0.001, ["bar"] = 100, ["mbar"] = 0.1, ["psi"] = 6.894757
        };
        private readonly DateTime _start = DateTime.Now;
        private readonly List<byte> _memory = new List<byte>();
        private readonly object _lock = new object();
        private int _master = -1, _slave = -1;
        private volatile bool _running;
        private bool _logging, _locked;
        private int _interval = 1, _readings;
        private double _zero;
        private TimeSpan _clockOffset;
        private DateTime _nextReading;

        public string SN { get; set; } = "D0001";
        public string Type { get; set; } = "DPG211";
        public double RangeLow { get; set; } = 0;
        public double RangeHigh { get; set; } = 700;
        public string Unit { get; set; } = "kPa";
        /// <summary>Name the pseudo-terminal is linked under (none: only SlavePath).</summary>
        public string PortName { get; set; }
        /// <summary>The pseudo-terminal's own device (/dev/pts/N).</summary>
        public string SlavePath { get; private set; }
        /// <summary>Where each command and its answer are written.</summary>
        public TextWriter Trace { get; set; } = TextWriter.Null;

        /// <summary>Opens the pseudo-terminal and links it; returns the port name the program opens.</summary>
        public string Start()
        {
            _master = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY
            var name = new StringBuilder(128);
            if (_master < 0 || grantpt(_master) != 0 || unlockpt(_master) != 0 || ptsname_r(_master, name, (ulong)name.Capacity) != 0)
                throw new IOException("no pseudo-terminal: errno " + Marshal.GetLastWin32Error());
            SlavePath = name.ToString();
            // Held open so that the master reads no hang-up while the program has the port closed.
            _slave = open(SlavePath, 2 | 0x100);
            if (PortName != null)
            {
                unlink(PortName);
                if (symlink(SlavePath, PortName) != 0) throw new IOException("cannot link " + PortName + ": errno " + Marshal.GetLastWin32Error());
            }
            _running = true;
            new Thread(Serve) { IsBackground = true }.Start();
            return PortName ?? SlavePath;
        }

        public void Stop()
        {
            _running = false;
            if (PortName != null) unlink(PortName);
        }

        private void Serve()
        {
            var text = new List<byte>();
            var buffer = new byte[1024];
            var poll = new PollFd { fd = _master, events = 1 }; // POLLIN
            while (_running)
            {
                TakeReading();
                if (Poll(ref poll, 1, 100) <= 0) continue;
                long n = read(_master, buffer, (ulong)buffer.Length);
                for (int i = 0; i < n; i++)
                {
                    if (buffer[i] != 0) { text.Add(buffer[i]); continue; }
                    string telegram = Encoding.ASCII.GetString(text.ToArray());
                    text.Clear();
                    byte[] answer = Answer(telegram);
                    Trace.WriteLine("{0} => {1}", telegram, answer == null ? "(none)" : Encoding.ASCII.GetString(answer).Split('\0')[0]);
                    if (answer != null) write(_master, answer, (ulong)answer.Length);
                }
            }
            close(_slave);
            close(_master);
        }

        protected virtual byte[] Answer(string telegram)
        {
            string[] fields = telegram.Split(':');
            if (fields.Length < 3) return null;
            string command = fields[2], parameter = fields.Length > 3 ? fields[3] : "";
            lock (_lock)
            {
                if (command == "OFSAP" && parameter == "1") return Bytes("255:F:OFSAP:1\0").Concat(Packages()).ToArray();
                if (command == "OFSSP") return Bytes("255:F:OFSSP:" + parameter).Concat(Packages().Skip((int.Parse(parameter) - 1) * 82).Take(82)).ToArray();
                string reply = fields[1] == "R" ? Read(command) : Write(command, parameter);
                return reply == null ? null : Bytes(reply == "E" ? "255:E:" + command + "\0" : "255:F:" + command + ":" + reply + "\0");
            }
        }

        private string Read(string command)
        {
            switch (command)
            {
                case "OVER":
                case "OTYPE": return Type;
                case "OCODE": return SN;
                case "ORAN": return MpcServer.Number(RangeLow) + ":" + MpcServer.Number(RangeHigh) + ":" + Unit;
                case "MRMD": return MpcServer.Number(Pressure()) + ":" + Unit;
                case "OTEMP": return MpcServer.Number(Temperature());
                case "OLOCK": return _locked ? "1" : "0";
                case "OFEN": return "1:1";
                case "OFSTA": return string.Format("{0}:{1}:{2}%:{3}", _logging ? 1 : 0, _interval, _memory.Count * 100 / Capacity, _readings);
                case "ORTC": return Clock().ToString("yyMMddHHmmss");
                case "OFSPA": return string.Format("{0}:{1}:{2}", _memory.Count, Packages().Length / 82, _readings);
                default: return null;
            }
        }

        private string Write(string command, string parameter)
        {
            switch (command)
            {
                case "OBEEP": return "OK";
                case "OLOCK": _locked = parameter == "1"; return "OK";
                case "OZERO":
                    if (_locked) return "E";
                    _zero += Pressure();
                    return "OK";
                case "OFRUN":
                    if (parameter == "1" && !_logging) StartRun();
                    _logging = parameter == "1";
                    return "OK";
                case "OFTIM":
                    if (!int.TryParse(parameter, out int interval) || interval < 1) return "E";
                    _interval = interval;
                    if (_logging) StartRun();
                    return "OK";
                case "ORTC":
                    DateTime clock;
                    if (!DateTime.TryParseExact(parameter, "yyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out clock)) return "E";
                    _clockOffset = clock - DateTime.Now;
                    return "OK";
                case "OFDEL":
                    _memory.Clear();
                    _readings = 0;
                    if (_logging) StartRun();
                    return "OK";
                case "OFSAP": return parameter == "0" ? "OK" : null;
                default: return null;
            }
        }

        /// <summary>A logging run begins with its header; its first reading follows one interval later.</summary>
        private void StartRun()
        {
            DateTime now = Clock();
            _memory.AddRange(new byte[] { 0xEB, 0xA5, 0xA5, 0xA7, (byte)(_interval / 3600), (byte)(_interval / 60 % 60), (byte)(_interval % 60) });
            foreach (int part in new[] { now.Year % 100, now.Month, now.Day, now.Hour, now.Minute, now.Second })
                _memory.Add((byte)(part / 10 << 4 | part % 10));
            _nextReading = DateTime.Now.AddSeconds(_interval);
        }

        private void TakeReading()
        {
            lock (_lock)
            {
                if (!_logging || DateTime.Now < _nextReading || _memory.Count + 6 > Capacity) return;
                _nextReading = _nextReading.AddSeconds(_interval);
                _memory.AddRange(BitConverter.GetBytes((float)(Pressure() * KPaPerUnit[Unit])));
                _memory.AddRange(BitConverter.GetBytes((short)Math.Round(Temperature() * 10)));
                _readings++;
            }
        }

        /// <summary>The memory cut into 82-byte packages.</summary>
        private byte[] Packages()
        {
            var packages = new List<byte>();
            for (int i = 0; i * 80 < _memory.Count; i++)
            {
                packages.AddRange(BitConverter.GetBytes((ushort)(i + 1)));
                packages.AddRange(_memory.Skip(i * 80).Take(80).Concat(new byte[80]).Take(80));
            }
            return packages.ToArray();
        }

        /// <summary>Middle of the range, drifting ±5 % of the span over a two-minute cycle, less the zero offset.</summary>
        private double Pressure()
        {
            return Math.Round(StandIns.AttachedInstruments.Drift(RangeLow, RangeHigh, _start) - _zero, 3);
        }

        private double Temperature()
        {
            return Math.Round(23 + 0.5 * Math.Sin((DateTime.Now - _start).TotalSeconds * Math.PI / 300), 1);
        }

        private DateTime Clock()
        {
            return DateTime.Now + _clockOffset;
        }

        private static byte[] Bytes(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd { public int fd; public short events, revents; }

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc")] private static extern int grantpt(int fd);
        [DllImport("libc")] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern int ptsname_r(int fd, StringBuilder name, ulong length);
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc")] private static extern long read(int fd, byte[] buffer, ulong count);
        [DllImport("libc")] private static extern long write(int fd, byte[] buffer, ulong count);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc", EntryPoint = "poll")] private static extern int Poll(ref PollFd fd, ulong count, int timeout);
        [DllImport("libc", SetLastError = true)] private static extern int symlink(string target, string path);
        [DllImport("libc")] private static extern int unlink(string path);
    }
}
