// Stand-in for the wireless master (HID, Family=DPGW in the attached-instruments file) and the DPGW gauges
// of its network (the other Family=DPGW sections: keys Address, SN, Range; see stubs/Attached/README.md),
// which are not here. It answers the text commands LogII's DPGWMachine writes, one reply per command, ended
// by NUL: master commands RFD:nnn (network state, channel, device list, version, update), gauge commands
// <MAC>:<address>:R|W:<code>:... with the reply <MAC>:<address>:F:<code>:<values> ('E' for a code it does
// not know). A gauge's MAC is its 16-bit network address in hex, 1000 + Address. Each gauge reads in the
// middle of its range, drifting ±5 % of the span over two minutes, and keeps a logger memory: blocks of
// 7-byte readings after a 12-byte header (marker EB A5 A5 A7, interval, BCD date and time), sent on
// W:OFSAP:1 as numbered 80-byte packages. Its logger runs from five minutes before the first command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using StandIns;

namespace Selbera.Comm.Core.Hid
{
    internal class WirelessMaster
    {
        private static readonly Dictionary<string, WirelessMaster> Masters = new Dictionary<string, WirelessMaster>();
        private static readonly DateTime Start = DateTime.Now;
        private static readonly string[] Units = { "Pa", "kPa", "MPa", "psi", "bar", "mbar", "inHg", "mmHg", "inH2O", "mmH2O", "kgf/cm2" };
        private readonly Dictionary<string, GaugeLogger> loggers = new Dictionary<string, GaugeLogger>();
        private int channel = 1;
        private bool joined = true;

        /// <summary>The state of the master of this section, kept while the program runs.</summary>
        public static WirelessMaster Get(string section)
        {
            lock (Masters)
            {
                if (!Masters.ContainsKey(section)) Masters[section] = new WirelessMaster();
                return Masters[section];
            }
        }

        /// <summary>The reply to one command, or null when nobody answers it.</summary>
        public string Answer(string command)
        {
            lock (this)
            {
                string[] parts = command.Split(':');
                if (parts[0] == "RFD") return AnswerMaster(parts);
                var gauge = Gauges().FirstOrDefault(g => string.Equals(Mac(g), parts[0], StringComparison.OrdinalIgnoreCase));
                return gauge == null || parts.Length < 4 ? null : AnswerGauge(gauge, parts);
            }
        }

        private string AnswerMaster(string[] parts)
        {
            string code = parts.Length > 1 ? parts[1] : "";
            switch (code)
            {
                case "010": return "RFD:010:NETWORK_STATE:" + (joined ? "JOINED" : "IDLE");
                case "008": return string.Format("RFD:008:DEVICE:{0}:{1:00}", Gauges().Count, channel);
                case "001":
                    channel = int.Parse(parts[2]);
                    joined = parts[3] == "1";
                    return string.Format("RFD:001:{0:00}:{1}:OK", channel, parts[3]);
                case "006": return "RFD:006:" + parts[2] + ":OK";
                case "004": return string.Join("\r\n", Gauges().Select(g => string.Format("DEVICE:{0}:0x{1}:0x0000:01:{2}:00124B0000{1}", Address(g), Mac(g), -60 - Address(g))));
                case "900": return "WMD V4.2";
                case "999": return "RFD:999:OK";
                default: return "RFD:" + code + ":ERROR";
            }
        }

        private string AnswerGauge(Dictionary<string, string> gauge, string[] parts)
        {
            string sn = gauge.TryGetValue("SN", out string text) ? text : gauge["Section"];
            if (!loggers.ContainsKey(sn)) loggers[sn] = new GaugeLogger(Start.AddMinutes(-5));
            GaugeLogger logger = loggers[sn];
            string[] range = (gauge.TryGetValue("Range", out text) ? text : "0,1000,kPa").Split(',');
            double low = double.Parse(range[0], CultureInfo.InvariantCulture), high = double.Parse(range[1], CultureInfo.InvariantCulture);
            Func<DateTime, double> pressure = t => AttachedInstruments.Drift(low, high, Start.AddSeconds(-20 * Address(gauge)), t);
            string reply = string.Format("{0}:{1:000}:F:{2}:", Mac(gauge), Address(gauge), parts[3]);
            string arg = parts.Length > 4 ? parts[4] : "";
            switch (parts[2] + ":" + parts[3])
            {
                case "R:MRMD": return reply + Number(pressure(DateTime.Now)) + ":" + range[2];
                case "R:OTEMP": return reply + Number(Temperature(DateTime.Now)) + ":C";
                case "R:MRFDB": return reply + (-60 - Address(gauge));
                case "R:OBATV": return reply + "2.9";
                case "R:ORAN": return reply + range[0] + ":" + range[1] + ":" + range[2];
                case "R:OCODE": return reply + sn;
                case "R:OVER": return reply + "DPG1V1.10";
                case "R:OTYPE": return reply + "218";
                case "R:ORTC": return reply + (DateTime.Now + logger.ClockOffset).ToString("yyMMddHHmmss");
                case "W:ORTC":
                    logger.ClockOffset = DateTime.ParseExact(arg, "yyMMddHHmmss", CultureInfo.InvariantCulture) - DateTime.Now;
                    return reply + "OK";
                case "R:OFSTA":
                    int bytes = logger.Memory(pressure, Array.IndexOf(Units, range[2])).Length;
                    return reply + string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2:0.0}%:{3}", logger.Running ? 1 : 0, logger.Interval, bytes * 100.0 / GaugeLogger.Capacity, logger.Count());
                case "R:OFSPA":
                    bytes = logger.Memory(pressure, Array.IndexOf(Units, range[2])).Length;
                    return reply + string.Format("{0}:{1}:{2}", bytes, (bytes + 79) / 80, logger.Count());
                case "W:OFRUN":
                    logger.Run(arg == "1");
                    return reply + "OK";
                case "W:OFTIM":
                    logger.Interval = int.Parse(arg);
                    logger.Run(logger.Running);
                    return reply + "OK";
                case "W:OFDEL":
                    logger.Clear();
                    return reply + "OK";
                case "W:OFSAP":
                    if (arg != "1") return reply + "OK";
                    return reply + "1\0" + Packages(Mac(gauge), logger.Memory(pressure, Array.IndexOf(Units, range[2])));
                default: return string.Format("{0}:{1:000}:E:{2}:", Mac(gauge), Address(gauge), parts[3]);
            }
        }

        /// <summary>The memory as numbered packages: MAC and ':', the package number, 80 bytes, 41 bytes of padding.</summary>
        private static string Packages(string mac, byte[] memory)
        {
            var text = new StringBuilder();
            Encoding latin1 = Encoding.GetEncoding("iso-8859-1");
            for (int n = 0; n * 80 < memory.Length; n++)
            {
                byte[] package = new byte[123];
                BitConverter.GetBytes((ushort)(n + 1)).CopyTo(package, 0);
                Array.Copy(memory, n * 80, package, 2, Math.Min(80, memory.Length - n * 80));
                text.Append(mac).Append(':').Append(latin1.GetString(package));
            }
            return text.ToString();
        }

        private static double Temperature(DateTime t)
        {
            return Math.Round(23 + 0.5 * Math.Sin((t - Start).TotalSeconds * Math.PI / 300), 1);
        }

        private static string Number(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static List<Dictionary<string, string>> Gauges()
        {
            return AttachedInstruments.Read().Where(t => t.TryGetValue("Family", out string family) && family == "DPGW" && !t.ContainsKey("Hid")).ToList();
        }

        private static int Address(Dictionary<string, string> gauge)
        {
            return gauge.TryGetValue("Address", out string text) ? int.Parse(text) : 1;
        }

        private static string Mac(Dictionary<string, string> gauge)
        {
            return (0x1000 + Address(gauge)).ToString("X4");
        }

        /// <summary>A gauge's logger: its blocks of readings, its interval and its clock.</summary>
        private class GaugeLogger
        {
            public const int Capacity = 65536;
            private readonly List<DateTime[]> blocks = new List<DateTime[]>();
            private readonly List<int> intervals = new List<int>();
            public TimeSpan ClockOffset;
            public int Interval = 10;

            public GaugeLogger(DateTime start)
            {
                blocks.Add(new[] { start, DateTime.MaxValue });
                intervals.Add(Interval);
            }

            public bool Running { get { return blocks.Count > 0 && blocks[blocks.Count - 1][1] == DateTime.MaxValue; } }

            /// <summary>Stops the running block; on start a new block begins now.</summary>
            public void Run(bool start)
            {
                if (Running) blocks[blocks.Count - 1][1] = DateTime.Now;
                if (!start) return;
                blocks.Add(new[] { DateTime.Now, DateTime.MaxValue });
                intervals.Add(Interval);
            }

            public void Clear()
            {
                bool running = Running;
                blocks.Clear();
                intervals.Clear();
                Run(running);
            }

            private int Count(int block)
            {
                DateTime end = blocks[block][1] == DateTime.MaxValue ? DateTime.Now : blocks[block][1];
                return (int)((end - blocks[block][0]).TotalSeconds / intervals[block]) + 1;
            }

            public int Count()
            {
                return Enumerable.Range(0, blocks.Count).Sum(Count);
            }

            public byte[] Memory(Func<DateTime, double> pressure, int unit)
            {
                var memory = new List<byte>();
                for (int b = 0; b < blocks.Count; b++)
                {
                    DateTime start = blocks[b][0] + ClockOffset;
                    memory.AddRange(new byte[] { 0xEB, 0xA5, 0xA5, 0xA7 });
                    memory.AddRange(BitConverter.GetBytes((ushort)intervals[b]));
                    memory.AddRange(new[] { start.Year % 100, start.Month, start.Day, start.Hour, start.Minute, start.Second }.Select(v => (byte)(v / 10 * 16 + v % 10)));
                    for (int i = 0; i < Count(b); i++)
                    {
                        DateTime t = blocks[b][0].AddSeconds(i * intervals[b]);
                        memory.AddRange(BitConverter.GetBytes((float)pressure(t)));
                        memory.AddRange(BitConverter.GetBytes((short)Math.Round(Temperature(t) * 10)));
                        memory.Add((byte)unit);
                    }
                }
                return memory.ToArray();
            }
        }
    }
}
