// Stand-in for an MPC pressure controller reached over TCP (the instrument is not here). It listens on
// 127.0.0.1:<port> and answers what LogII sends that family (NetConn/GetNetDeviceHelper, IOComm/MPCMachine
// over MPCBase / SCPIBaseDevice):
// - the network probe, a ConST telegram closed by NUL ("255:OVER\0"): the type text, closed by NUL;
// - SCPI lines closed by CR LF, several commands joined by ";:" and answered "a;b": *IDN?
//   ("maker,model,serial,version"; the program takes an MPC by an answer starting "MPC"), DIAGnostic:MODel?
//   (model number), SENSe:PRESsure:RANGe? ("lower,upper,unit"), MEASure:PRESsure? ("value,unit").
// A command it does not know gets no answer. The pressure drifts slowly around the middle of the range.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace InstrumentServer
{
    public class MpcServer
    {
        private readonly TcpListener _listener;
        private readonly DateTime _start = DateTime.Now;

        public string SN { get; set; } = "A0001";
        /// <summary>Model number of the DIAGnostic:MODel? answer (8: MPC822, display) and its name.</summary>
        private const int Model = 8;
        private const string ModelName = "822";
        public double RangeLow { get; set; } = 0;
        public double RangeHigh { get; set; } = 1000;
        public string Unit { get; set; } = "kPa";
        /// <summary>Where each command and its answer are written.</summary>
        public TextWriter Trace { get; set; } = TextWriter.Null;

        public MpcServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>Starts listening; the port listened on (port 0 picks a free one).</summary>
        public int Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            return ((IPEndPoint)_listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stop() ends the listener.
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                // Or Stop() came between two accepts.
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var text = new StringBuilder();
                var buffer = new byte[1024];
                try
                {
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        text.Append(Encoding.ASCII.GetString(buffer, 0, n));
                        int end;
                        while ((end = text.ToString().IndexOfAny(new[] { '\0', '\n' })) >= 0)
                        {
                            char eof = text[end];
                            string line = text.ToString(0, end).TrimEnd('\r');
                            text.Remove(0, end + 1);
                            string answer = eof == '\0' ? AnswerConST(line) : AnswerScpi(line);
                            Trace.WriteLine("{0} => {1}", line, answer == null ? "(none)" : answer.TrimEnd('\0', '\r', '\n'));
                            if (answer != null)
                            {
                                byte[] bytes = Encoding.ASCII.GetBytes(answer);
                                stream.Write(bytes, 0, bytes.Length);
                            }
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException)
                {
                    // The program closed the connection.
                }
            }
        }

        /// <summary>"address[:mark]:kind[:parameter…]"; only the type query OVER is answered.</summary>
        private string AnswerConST(string telegram)
        {
            string[] fields = telegram.Split(':');
            return fields.Length >= 2 && fields.Contains("OVER") ? "MPC" + ModelName + "\0" : null;
        }

        private string AnswerScpi(string line)
        {
            var answers = new List<string>();
            foreach (string command in line.Split(';').Select(t => t.Trim().TrimStart(':')))
            {
                if (!command.Contains("?")) continue;
                string answer = Query(command.ToUpperInvariant());
                if (answer == null) return null;
                answers.Add(answer);
            }
            return answers.Count == 0 ? null : string.Join(";", answers) + "\r\n";
        }

        private string Query(string command)
        {
            switch (command)
            {
                case "*IDN?": return string.Format("MPC{0},MPC{0},{1},1.00", ModelName, SN);
                case "DIAGNOSTIC:MODEL?": return Model.ToString(CultureInfo.InvariantCulture);
                case "SENSE:PRESSURE:RANGE?": return Number(RangeLow) + "," + Number(RangeHigh) + "," + Unit;
                case "MEASURE:PRESSURE?": return Number(Pressure()) + "," + Unit;
                default: return null;
            }
        }

        /// <summary>Middle of the range, drifting ±5 % of the span over a two-minute cycle.</summary>
        private double Pressure()
        {
            return StandIns.AttachedInstruments.Drift(RangeLow, RangeHigh, _start);
        }

        internal static string Number(double value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
