// Stand-in for the instrument drivers that are not here: the DPCEX drivers (calibrator, documentor, data logger;
// answering as an instrument that is not attached) and the DPCEX data types the program reads and stores.
using System;
using System.Collections.Generic;
using Selbera.Comm.Core;
using Selbera.Comm.Devices.DPCEX;

namespace Selbera.Comm.Devices.DPCEX
{
    public enum DataManagerType { USER, DataLogger, LeakTest, DATAMANAGERTYPE_ALL }

    public enum ChannelType { ATM, IPM, EPMA, EPMB, DPM, RTDA, RTDB, TCA, TCB, EM_V, EM_MV, EM_MA, EM_HZ, EM_PULSE, EM_SW, EM_HART, P1, P2, V1, V2, PC, PM, TA1, TA2, EA, EB, CTM, L1, DP }

    public enum PressureModelType { Pressure, Internal, External, ExternalA, Diff, PressureValue1, PressureValue4, PRESSUREMODEL_EXTERNAL_VACUUM_A, PRESSUREMODEL_EXTERNAL_VACUUM_B, PRESSUREMODEL_LIVEDATA_EXTERNAL_VACCUM }

    public enum RangeType { Rated, Sensor, DiagnosticRange, PRESSURERANGE_LIVEDATA_FULL }

    public class DataLoggerFileInfo { }
    public class DataLoggerStruct { }
    public class LeakTestFileInfo { }
    public class LeakTestStruct { }
    public class LiveDataCalibrator { }
    public class LiveDataDataLogger { }
}

namespace Selbera.Comm.Devices
{
    public class DPCEXBase : StandInDevice
    {
        public DPCEXBase(ICommClient commClient) : base(commClient) { }
        public DPCEXBase(string portName) : base(portName) { }
    }

    public class DPCEXCalibratorDevice : DPCEXBase
    {
        public DPCEXCalibratorDevice(ICommClient commClient) : base(commClient) { }
        public DPCEXCalibratorDevice(string portName) : base(portName) { }
    }

    public class DPCEXDocumentorDevice : DPCEXBase
    {
        public DPCEXDocumentorDevice(ICommClient commClient) : base(commClient) { }
        public DPCEXDocumentorDevice(string portName) : base(portName) { }
    }

    public class DPCEXDataLoggerDevice : DPCEXBase
    {
        public DPCEXDataLoggerDevice(ICommClient commClient) : base(commClient) { }
        public DPCEXDataLoggerDevice(string portName) : base(portName) { }
    }
}
