using System;
using System.Net.Sockets;

namespace Selbera.Comm.Core
{
    /// <summary>
    /// A TCP client (SocketCommSettings).
    /// </summary>
    public class SocketCommClient : CommClientBase
    {
        private Socket _socket;

        public SocketCommClient(SocketCommSettings settings)
        {
            SetCommSettings(settings);
        }

        private SocketCommSettings SocketSettings { get { return (SocketCommSettings)Settings; } }

        protected override bool AutoConnect { get { return SocketSettings.AutoConnect; } }

        public override bool IsOpen
        {
            // Connected reflects the last socket operation; a dropped peer shows up only through
            // the Poll below or a failed send.
            get { return _socket != null && _socket.Connected; }
        }

        public override bool Connect()
        {
            Close();
            var socket = new Socket(SocketSettings.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                IAsyncResult ar = socket.BeginConnect(SocketSettings.Address, SocketSettings.Port, null, null);
                // The wait handle is signalled on failure too, so Connected is checked as well.
                // Closing the socket ends a connect still pending after the timeout.
                if (!ar.AsyncWaitHandle.WaitOne(SocketSettings.SocketConnectTimeout) || !socket.Connected)
                {
                    socket.Close();
                    return false;
                }
                // EndConnect raises a connect error as a SocketException, which is caught below.
                socket.EndConnect(ar);
                // These apply to blocking Send and Receive. Receive here asks only for bytes
                // already available.
                socket.SendTimeout = Settings.WriteTimeout;
                socket.ReceiveTimeout = Settings.ReadTimeout;
                _socket = socket;
                return true;
            }
            catch (SocketException)
            {
                socket.Close();
                return false;
            }
        }

        public override void Close()
        {
            if (_socket == null) return;
            // Shutdown throws on a socket that is not connected; the socket is closed regardless.
            try { _socket.Shutdown(SocketShutdown.Both); }
            catch (SocketException) { }
            _socket.Close();
            _socket = null;
        }

        protected override void WriteBytes(byte[] data)
        {
            if (!IsOpen) return;
            try { _socket.Send(data); }
            catch (SocketException) { Close(); }
        }

        protected override byte[] ReadAvailableBytes()
        {
            try
            {
                int n = _socket.Available;
                if (n == 0)
                {
                    // Readable with nothing to read: the peer closed the connection.
                    if (_socket.Poll(0, SelectMode.SelectRead)) Close();
                    return new byte[0];
                }
                var data = new byte[n];
                int read = _socket.Receive(data, 0, n, SocketFlags.None);
                // Receive may return fewer bytes than Available, so the array is cut to the count
                // read.
                Array.Resize(ref data, read);
                return data;
            }
            catch (SocketException)
            {
                Close();
                return new byte[0];
            }
        }
    }
}
