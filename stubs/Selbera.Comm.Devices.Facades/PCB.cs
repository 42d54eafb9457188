// Stand-in for the instrument drivers that are not here: the PCB multi-channel board driver (answering as an
// instrument that is not attached) and its data types (PCB.Data).
using System;
using System.Collections.Generic;
using System.Net;
using Selbera.Comm.Core;

namespace Selbera.Comm.Devices.PCB.Data
{
    public enum T01ChannelType { CH1, CH2, CH3, CH4, INT, EXT, Mix }

    public enum ElectricityItemType { NONE = 0, NoneItem = 0, PV, PV_PERCENT, SWITCH, V_0_25, V_0_5, REAL_PUMP_CURRENT, HIT_CURRENT, CO2_CURRENT }

    public class AllElectricityData { }
    public class TemperatureSensorInfoData { }
}

namespace Selbera.Comm.Devices.PCB
{
    public class PCB : StandInDevice
    {
        public PCB(ICommClient commClient) : base(commClient) { }
        public PCB(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public PCB(IPAddress address, int port) : base(address, port) { }
    }
}
