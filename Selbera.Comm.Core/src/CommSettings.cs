using System;
using System.IO.Ports;
using System.Net;
using System.Text;

namespace Selbera.Comm.Core
{
    /// <summary>
    /// Settings common to every transport.
    /// </summary>
    public abstract class CommSettings
    {
        /// <summary>
        /// This decodes answers when looking for the end characters. ASCII turns bytes above 0x7F
        /// into '?'.
        /// </summary>
        public Encoding Encoding { get; set; } = Encoding.ASCII;
        /// <summary>
        /// This sizes the DataBuffer, which drops its oldest bytes past this count, and the serial
        /// driver's buffers.
        /// </summary>
        public int ReadBufferSize { get; set; } = 4096;
        public int WriteBufferSize { get; set; } = 4096;
        /// <summary>
        /// These are in ms and go to the port or socket. The wait for an answer is governed by
        /// iPolicy instead.
        /// </summary>
        public int ReadTimeout { get; set; } = 1000;
        public int WriteTimeout { get; set; } = 1000;
    }

    /// <summary>
    /// A TCP connection to address:port.
    /// </summary>
    public class SocketCommSettings : CommSettings
    {
        public SocketCommSettings(IPAddress address, int port, bool autoConnect)
        {
            Address = address;
            Port = port;
            // Fixed at construction; another behaviour needs new settings.
            AutoConnect = autoConnect;
        }

        public IPAddress Address { get; private set; }
        public int Port { get; private set; }
        /// <summary>
        /// Connect on the first command when the connection is not open.
        /// </summary>
        public bool AutoConnect { get; private set; }
        /// <summary>
        /// How long Connect waits for the TCP handshake before it returns false.
        /// </summary>
        public TimeSpan SocketConnectTimeout { get; set; } = TimeSpan.FromSeconds(3);
    }

    /// <summary>
    /// A serial port.
    /// </summary>
    public class SerialCommSettings : CommSettings
    {
        public SerialCommSettings(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity)
        {
            PortName = portName;
            BaudRate = baudRate;
            DataBits = dataBits;
            StopBits = stopBits;
            Parity = parity;
        }

        /// <summary>
        /// Port parameters are fixed; they take effect only when Connect builds a new SerialPort.
        /// </summary>
        public string PortName { get; private set; }
        public int BaudRate { get; private set; }
        public int DataBits { get; private set; }
        public StopBits StopBits { get; private set; }
        public Parity Parity { get; private set; }
    }

    /// <summary>
    /// A BLE link: the GATT service, the notify characteristic and the write characteristic.
    /// </summary>
    public class BLECommSettings : CommSettings
    {
        public BLECommSettings(string serviceUuid, string characteristicUuid, string writeCharacteristicUuid)
        {
            ServiceUuid = serviceUuid;
            CharacteristicUuid = characteristicUuid;
            WriteCharacteristicUuid = writeCharacteristicUuid;
        }

        /// <summary>
        /// Only this overload sets Address and AdvVersion; the other leaves both 0.
        /// </summary>
        public BLECommSettings(ulong address, string serviceUuid, string characteristicUuid, string writeCharacteristicUuid, int advVersion)
            : this(serviceUuid, characteristicUuid, writeCharacteristicUuid)
        {
            Address = address;
            AdvVersion = advVersion;
        }

        public ulong Address { get; set; }
        public string ServiceUuid { get; set; }
        public string CharacteristicUuid { get; set; }
        public string WriteCharacteristicUuid { get; set; }
        public int AdvVersion { get; set; }
    }
}
