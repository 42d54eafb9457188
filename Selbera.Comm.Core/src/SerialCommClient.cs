using System;
using System.IO;
using System.IO.Ports;

namespace Selbera.Comm.Core
{
    /// <summary>
    /// A serial-port client (SerialCommSettings).
    /// </summary>
    public class SerialCommClient : CommClientBase
    {
        private SerialPort _port;

        public SerialCommClient(SerialCommSettings settings)
        {
            SetCommSettings(settings);
        }

        public override bool IsOpen
        {
            get { return _port != null && _port.IsOpen; }
        }

        public override bool Connect()
        {
            // Any open port is released first, since a serial port can be opened by only one
            // handle.
            Close();
            var s = (SerialCommSettings)Settings;
            var port = new SerialPort(s.PortName, s.BaudRate, s.Parity, s.DataBits, s.StopBits)
            {
                ReadTimeout = s.ReadTimeout,
                WriteTimeout = s.WriteTimeout,
                ReadBufferSize = s.ReadBufferSize,
                WriteBufferSize = s.WriteBufferSize,
                Encoding = s.Encoding,
            };
            try
            {
                port.Open();
                _port = port;
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is InvalidOperationException)
            {
                port.Dispose();
                return false;
            }
        }

        public override void Close()
        {
            if (_port == null) return;
            try { _port.Close(); }
            catch (IOException) { }
            _port = null;
        }

        protected override void WriteBytes(byte[] data)
        {
            if (!IsOpen) return;
            try { _port.Write(data, 0, data.Length); }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException || ex is InvalidOperationException) { Close(); }
        }

        /// <summary>
        /// This is reached only through Pump, which first checks IsOpen.
        /// </summary>
        protected override byte[] ReadAvailableBytes()
        {
            try
            {
                int n = _port.BytesToRead;
                var data = new byte[n];
                if (n > 0) n = _port.Read(data, 0, n);
                // Read may return fewer bytes than BytesToRead reported, so the array is cut to
                // the count read.
                Array.Resize(ref data, n);
                return data;
            }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException || ex is InvalidOperationException)
            {
                Close();
                return new byte[0];
            }
        }
    }
}
