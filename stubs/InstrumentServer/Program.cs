// Stand-in for an MPC pressure controller on the network (not here): InstrumentServer.exe <port> listens on
// 127.0.0.1:<port> until stopped. SN and range come from the first [section] of the attached-instruments file
// with Family=MPC (keys SN, Range = "lower,upper,unit"; see stubs/Attached/README.md), else defaults.
using System;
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
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: InstrumentServer.exe <port>");
                return 1;
            }
            var server = new MpcServer(port) { Trace = Console.Out };
            var item = AttachedInstruments.Read().FirstOrDefault(t => t.TryGetValue("Family", out string family) && family == "MPC");
            if (item != null)
            {
                if (item.TryGetValue("SN", out string sn)) server.SN = sn;
                string[] range = item.TryGetValue("Range", out string text) ? text.Split(',') : new string[0];
                if (range.Length == 3)
                {
                    server.RangeLow = double.Parse(range[0], CultureInfo.InvariantCulture);
                    server.RangeHigh = double.Parse(range[1], CultureInfo.InvariantCulture);
                    server.Unit = range[2].Trim();
                }
            }
            Console.WriteLine("MPC stand-in, SN {0}, listening on 127.0.0.1:{1}", server.SN, server.Start());
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
