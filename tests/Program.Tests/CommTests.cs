using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;
using Selbera.Comm.Data.APC;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Data.MPC;
using Selbera.Comm.Devices;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Drivers talking through the TCP client to a peer on 127.0.0.1 that reads one request per
    /// answer and sends the answer (null: stays silent).
    /// </summary>
    public class CommTests
    {
        private sealed class Peer : IDisposable
        {
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<string> Requests = new List<string>();

            public Peer(params byte[][] answers)
            {
                _listener.Start();
                new Thread(() => Serve(answers)) { IsBackground = true }.Start();
            }

            public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

            private void Serve(byte[][] answers)
            {
                try
                {
                    using (TcpClient client = _listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        var buffer = new byte[256];
                        foreach (byte[] answer in answers)
                        {
                            int n = stream.Read(buffer, 0, buffer.Length);
                            lock (Requests) Requests.Add(Encoding.ASCII.GetString(buffer, 0, n));
                            if (answer != null) stream.Write(answer, 0, answer.Length);
                        }
                        while (stream.Read(buffer, 0, buffer.Length) > 0) { }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException) { }
            }

            public void Dispose()
            {
                _listener.Stop();
            }
        }

        private static byte[] Text(string s)
        {
            return Encoding.ASCII.GetBytes(s);
        }

        [Fact]
        public void MpcReadsThePaProcessValueOverTcp()
        {
            using (var peer = new Peer(Text("12.5,kPa\r\n")))
            {
                var mpc = new MPCBase(IPAddress.Loopback, peer.Port);
                iResponse<ValueAndUnit> response = mpc.GetPADeviceProcessInfo(PAProcessItem.PV);
                mpc.Close();

                Assert.Equal("APP:PROFIBUS:ONLDEVice:PROCess? PV\r\n", peer.Requests[0]);
                Assert.True(response.IsCorrect);
                Assert.Equal(12.5, response.Result.Value);
                Assert.Equal("kPa", response.Result.Unit);
            }
        }

        [Fact]
        public void Dpc2FileList_FromAnInstrumentThatStopsAnswering_EndsWithTheEntriesRead()
        {
            // The DPC2 driver stand-in answers no request, as an instrument that stopped answering after its file count.
            var dpc2 = new BrareLia.IOComm.DPC2Machine(0x2E19, 0x0D02, "USB\\VID_2E19&PID_0D02\\1");
            var list = System.Threading.Tasks.Task.Run(() => dpc2.GetDataLoggerFileInfos(3));
            Assert.True(list.Wait(10000));
            Assert.Empty(list.Result);
        }

        [Fact]
        public void DpcexLoggerDeleteAll_OnAnInstrumentThatDoesNotAnswer_ReportsFailure()
        {
            // The DPCEX data logger stand-in answers no request, so nothing is deleted. The machine
            // reads its port settings from the program's settings, kept in the tests' database.
            Host.UseDatabase();
            var logger = new BrareLia.IOComm.MachineDPCEX_PRT("/dev/ttyUSB7", 9600);
            Assert.NotNull(logger.DeviceInstance);
            Assert.False(logger.DeleteAllFiles(Selbera.Comm.Devices.DPCEX.DataManagerType.USER));
        }

        [Fact]
        public void SilentInstrumentTimesOut()
        {
            using (var peer = new Peer((byte[])null))
            {
                var mpc = new MPCBase(IPAddress.Loopback, peer.Port) { RetryCount = 0 };
                mpc.Policy = new iPolicy(300, 50, 1, mpc.Policy.Eof);
                iResponse<string> response = mpc.GetVersion();
                mpc.Close();

                Assert.False(response.IsCorrect);
                Assert.Equal(iErrorCode.Fault2001.Code, response.ErrorCode.Code);
            }
        }

        [Fact]
        public void ConstAnswerFromAnotherAddressIsAWrongAnswer()
        {
            using (var peer = new Peer(Text("2:W:ODELTASK:OK\r\n")))
            {
                var apc = new APCBase(CommBuilder.CreateCommClient(new SocketCommSettings(IPAddress.Loopback, peer.Port, true)), 1) { RetryCount = 0 };
                iResponse response = apc.DeleteTask(TaskType.Test, 3);
                apc.Close();

                Assert.Equal("1:W:ODELTASK:0:3\r\n", peer.Requests[0]);
                Assert.Equal(iErrorCode.Fault2002.Code, response.ErrorCode.Code);
            }
        }

        /// <summary>
        /// A task telegram: header, address, control, function code, data length 1, the (empty) task,
        /// the sum CRC and the trailer. The task struct has no fields, so the CRC starts at byte 10
        /// or 11 depending on the runtime; crc at byte 11 makes it nonzero in either case.
        /// </summary>
        private static byte[] TaskTelegram(byte crc)
        {
            return new byte[] { 0x68, 0, 0, 0x68, 1, 0, 0, 0, 1, 0, 0, crc, 0, 0x16, 0, 0, 0 };
        }

        [Fact]
        public void ConstTelegramWithAWrongCrcIsRejected()
        {
            using (var peer = new Peer(TaskTelegram(0), TaskTelegram(5)))
            {
                var apc = new APCBase(CommBuilder.CreateCommClient(new SocketCommSettings(IPAddress.Loopback, peer.Port, true)), 1) { RetryCount = 0 };
                iResponse good = apc.GetTask(TaskType.Test, 0);
                iResponse bad = apc.GetTask(TaskType.Test, 0);
                apc.Close();

                Assert.True(good.IsCorrect);
                Assert.False(bad.IsCorrect);
            }
        }
    }
}
