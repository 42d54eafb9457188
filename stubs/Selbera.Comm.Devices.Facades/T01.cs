// Stand-in for the instrument drivers that are not here: the ATC (T01), RTC and UTC temperature calibrator
// drivers (answering as an instrument that is not attached) and their data types (ATC.Data, ATCU.Data).
using System;
using System.Collections.Generic;
using System.Net;
using Selbera.Comm.Core;

namespace Selbera.Comm.Devices.ATC.Data
{
    public enum T01ChannelType { CH1, CH2, CH3, CH4, INT, EXT, Mix }

    public enum ElectricityItemType { NONE = 0, None = 0, Empty = 0, MA, V, Votage, TempPT100, TempType, OGD, ODP, FRO }

    public class AllElectricityData { }
    public class TemperatureSensorInfoData { }
}

namespace Selbera.Comm.Devices.ATCU.Data
{
    public enum T01ChannelType { CH1, CH2, CH3, CH4, INT, EXT, Mix }

    public enum ElectricityItemType { default_ = 0, None = 0, Nothing = 0, mA, V, Current, Voltage, CurrentReduced, Power, PT100, CheckSensor, CheckSensorCurrent, Offset, Electricity, ElectircityAndPulse, Pulse, TemperaturePV, PressurePV, InternalHeaterOutput }

    public class AllElectricityData { }
    public class TemperatureSensorInfoData { }
    public class ExternalSensorState { }
}

namespace Selbera.Comm.Devices
{
    public class ATCBase : StandInDevice
    {
        public ATCBase(ICommClient commClient) : base(commClient) { }
        public ATCBase(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public ATCBase(IPAddress address, int port) : base(address, port) { }
    }

    public class RTC : StandInDevice
    {
        public RTC(ICommClient commClient) : base(commClient) { }
        public RTC(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public RTC(IPAddress address, int port) : base(address, port) { }
    }

    public class UTC : StandInDevice
    {
        public UTC(ICommClient commClient) : base(commClient) { }
        public UTC(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public UTC(IPAddress address, int port) : base(address, port) { }
    }
}
