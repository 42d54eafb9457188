// Stand-in for the instrument drivers that are not here: the DPC2 and DDT drivers (answering as an instrument that
// is not attached) and the DPC2 data types the program reads and stores.
using System;
using System.Collections.Generic;
using System.Net;
using Selbera.Comm.Core;
using Selbera.Comm.Devices.DPC2;

namespace Selbera.Comm.Devices.DPC2
{
    public enum DataManagerType { USER, DataLogger, LeakTest, DATAMANAGERTYPE_ALL }

    public enum FileType { Normal, Plain, Log, LOG }

    public enum DDTMeasureItem { None, SensorPressureA, SensorPressureB, DifferencePressure, AtmosphereValue, AtmosphereTemperature, AtmosphereHumidityA, AtmosphereHumidityB, TempSensorA, TempSensorB, TCSensorA, TCSensorB, DifferenceTemperature, TC1, TC2, TCR1, TCR2, A1, A2, A4, A5, ALM }

    public enum FeatureDDTEnum { ReOpenandClose }

    public class MeasureChannelType { }
    public class MeasureStruct { }
    public class DataLoggerFileInfo { }
    public class DataLoggerHeader { }
    public class DataLoggerFileData { }
    public class DataLoggerStruct { }
    public class LeakTestFileInfo { }
    public class LeakTestStruct { }
}

namespace Selbera.Comm.Devices
{
    public class DPC2Base : StandInDevice
    {
        public DPC2Base(ICommClient commClient) : base(commClient) { }
        public DPC2Base(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
    }

    public class DPC2Device : DPC2Base
    {
        public DPC2Device(ICommClient commClient) : base(commClient) { }
        public DPC2Device(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
    }

    public class DDTDevice : DPC2Base
    {
        public DDTDevice(ICommClient commClient) : base(commClient) { }
        public DDTDevice(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
    }
}
