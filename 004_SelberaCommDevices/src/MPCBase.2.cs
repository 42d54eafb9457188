namespace Selbera.Comm.Devices
{
    using System.IO.Ports;
    using System.Net;
    using Selbera.Comm.Core;

    public partial class MPCBase
    {
        public MPCBase(ICommClient commClient) : base(commClient)
        {
        }

        public MPCBase(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity)
            : this(CommBuilder.CreateCommClient(new SerialCommSettings(portName, baudRate, dataBits, stopBits, parity)))
        {
        }

        public MPCBase(IPAddress address, int port)
            : this(CommBuilder.CreateCommClient(new SocketCommSettings(address, port, true)))
        {
        }
    }
}
