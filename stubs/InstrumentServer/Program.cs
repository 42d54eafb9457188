// Stand-in for instruments that are not here: InstrumentServer.exe [<port>] runs until stopped.
// - With a port, an MPC pressure controller on the network listens on 127.0.0.1:<port>. SN and range come from
//   the first [section] of the attached-instruments file with Family=MPC (keys SN, Range = "lower,upper,unit";
//   see stubs/Attached/README.md), else defaults.
// - Each [section] with Family=DPG is a DPG 211 gauge on a serial port: a pseudo-terminal linked as its Port
//   (default /dev/ttyUSB9), with its SN and Range; each with Family=WMD is the older wireless master on its Port.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using StandIns;

namespace InstrumentServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 0;
            var dpgs = AttachedInstruments.Read().Where(t => t.TryGetValue("Family", out string family) && (family == "DPG" || family == "WMD")).ToList();
            if (args.Length > 0 ? !int.TryParse(args[0], out port) : dpgs.Count == 0)
            {
                Console.Error.WriteLine("usage: InstrumentServer.exe <port> (and a Family=DPG or WMD section of the attached-instruments file for each DPG or serial wireless master)");
                return 1;
            }
            if (args.Length > 0)
            {
                var server = new MpcServer(port) { Trace = Console.Out };
                var item = AttachedInstruments.Read().FirstOrDefault(t => t.TryGetValue("Family", out string family) && family == "MPC");
                if (item != null)
                {
                    if (item.TryGetValue("SN", out string sn)) server.SN = sn;
                    ReadRange(item, (low, high, unit) => { server.RangeLow = low; server.RangeHigh = high; server.Unit = unit; });
                }
                Console.WriteLine("MPC stand-in, SN {0}, listening on 127.0.0.1:{1}", server.SN, server.Start());
            }
            foreach (var item in dpgs)
            {
                var gauge = item["Family"] == "WMD" ? new WmdServer() : new DpgServer();
                gauge.Trace = Console.Out;
                gauge.PortName = item.TryGetValue("Port", out string name) ? name : "/dev/ttyUSB9";
                if (item.TryGetValue("SN", out string sn)) gauge.SN = sn;
                ReadRange(item, (low, high, unit) => { gauge.RangeLow = low; gauge.RangeHigh = high; gauge.Unit = unit; });
                Console.WriteLine("{0} stand-in{1}, on {2}", item["Family"], gauge is WmdServer ? "" : ", SN " + gauge.SN, gauge.Start());
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Key Range = "lower,upper,unit".</summary>
        private static void ReadRange(Dictionary<string, string> item, Action<double, double, string> set)
        {
            string[] range = item.TryGetValue("Range", out string text) ? text.Split(',') : new string[0];
            if (range.Length == 3) set(double.Parse(range[0], CultureInfo.InvariantCulture), double.Parse(range[1], CultureInfo.InvariantCulture), range[2].Trim());
        }
    }
}
