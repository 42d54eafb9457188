// Stand-in for the instrument drivers that are not here: the PGC2 driver (answering as an instrument that is not
// attached) and the PGC2 data types the program reads and stores.
using System;
using System.Collections.Generic;
using System.Net;
using Selbera.Comm.Core;
using Selbera.Comm.Devices.PGC2;

namespace Selbera.Comm.Devices.PGC2
{
    public enum DataManagerType { USER, DataLogger, LeakTest, DATAMANAGERTYPE_ALL }

    public enum FileType { Normal, Plain, Log, LOG }

    public class PressureStruct { }
    public class DataLoggerFileInfo { }
    public class DataLoggerStruct { }
    public class LeakTestFileInfo { }
    public class LeakTestStruct { }
}

namespace Selbera.Comm.Devices
{
    public class PGC2Base : StandInDevice
    {
        public PGC2Base(ICommClient commClient) : base(commClient) { }
        public PGC2Base(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public PGC2Base(string portName) : base(portName) { }
        public PGC2Base(IPAddress address, int port) : base(address, port) { }
    }

    public class PGC2Device : PGC2Base
    {
        public PGC2Device(ICommClient commClient) : base(commClient) { }
        public PGC2Device(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public PGC2Device(string portName) : base(portName) { }
        public PGC2Device(IPAddress address, int port) : base(address, port) { }
    }
}
