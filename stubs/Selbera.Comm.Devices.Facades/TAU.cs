// Stand-in for the instrument drivers that are not here: the TAU (T02) data acquisition driver (answering as an
// instrument that is not attached) and the TAU data types the program reads and stores.
using System;
using System.Collections.Generic;
using System.Net;
using Selbera.Comm.Core;

namespace Selbera.Comm.Devices.TAU
{
    public enum DAQScanState { Stop, Started }
}

namespace Selbera.Comm.Data.TAU
{
    public enum UIFunctionType { HomePage, DAQ }

    public class DIFunctionChannelConfig { }
    public class DIFunctionTemperatureChannelConfig : DIFunctionChannelConfig { }
    public class DIReading { }
    public class DITemperatureReading : DIReading { }
    public class DITCReading : DITemperatureReading { }
    public class DISwitchRTDReading : DIReading { }
    public class DISwitchTCReading : DIReading { }
    public class DITransmitterReading : DIReading { }
    public class DIScanInfo { }
    public class DIModuleInfo { }
}

namespace Selbera.Comm.Devices
{
    public class TAUBase : StandInDevice
    {
        public TAUBase(ICommClient commClient) : base(commClient) { }
        public TAUBase(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public TAUBase(IPAddress address, int port, bool autoConnect) : base(address, port) { }
    }
}
