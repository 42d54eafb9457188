// Stand-in for the instrument drivers that are not here: the DPG2, DPG3 and DPG4 drivers (answering as an
// instrument that is not attached) and the DPG2 data types the program reads and stores.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Selbera.Comm.Core;
using Selbera.Comm.Devices.DPG2;

namespace Selbera.Comm.Devices.DPG2
{
    public enum DataLoggerType { None, RTC, PGU, AtmPG, Basic, Full, NoAtmPressure, AtmPressureOnly, Pressure_Duration, P_RAT_Dur, Mv_Time_Speed, MVt_Speed }

    public enum PressureStructType { All }

    public enum PasswordType { All }

    public class PressureStruct { }
    public class DataloggerFileInfo { }
    public class DataloggerFileData { }
    public class DataLoggerStruct { }
}

namespace Selbera.Comm.Devices.DPG2.Data.Enums
{
    public enum DPG4PressureStructType { SampleAndGaugeFilter }
}

namespace Selbera.Comm.Devices
{
    public class DPG2SCPIBase : StandInDevice
    {
        public DPG2SCPIBase(ICommClient commClient) : base(commClient) { }
        public DPG2SCPIBase(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity) : base(portName, baudRate, dataBits, stopBits, parity) { }
    }

    public class DPG2SCPI : DPG2SCPIBase
    {
        public DPG2SCPI(ICommClient commClient) : base(commClient) { }
        public DPG2SCPI(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity) : base(portName, baudRate, dataBits, stopBits, parity) { }
    }

    public class DPG3SCPI : DPG2SCPIBase
    {
        public DPG3SCPI(ICommClient commClient) : base(commClient) { }
        public DPG3SCPI(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity) : base(portName, baudRate, dataBits, stopBits, parity) { }
    }

    public class DPG4SCPI : DPG2SCPIBase
    {
        public DPG4SCPI(ICommClient commClient) : base(commClient) { }
    }
}
