// Stand-in for the instrument drivers that are not here: the HPC, DPG, PGC, PPI, MPC2 and APC2 drivers (answering
// as an instrument that is not attached) and their data types.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using Selbera.Comm.Core;

namespace Selbera.Comm.Devices.PPI
{
    public class DeviceChannel { }

    public class PPIBase : StandInDevice
    {
        public PPIBase(ICommClient commClient) : base(commClient) { }
    }
}

namespace Selbera.Comm.Devices
{
    public class MemoryModuInfo { }
    public class MemoryState { }
    public class MemoryDataInfo { }

    public class HPC : StandInDevice
    {
        public HPC(ICommClient commClient) : base(commClient) { }
        public HPC(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public HPC(IPAddress address, int port) : base(address, port) { }
    }

    public class DPG : StandInDevice
    {
        public DPG(string portName) : base(portName) { }
        public DPG(IPAddress address, int port) : base(address, port) { }
    }

    public class PGC : StandInDevice
    {
        public PGC(string portName) : base(portName) { }
        public PGC(IPAddress address, int port) : base(address, port) { }
    }

    public class MPC2Base : StandInDevice
    {
        public MPC2Base(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity) : base(portName, baudRate, dataBits, stopBits, parity) { }
        public MPC2Base(IPAddress address, int port) : base(address, port) { }
    }

    public class APC2Device : StandInDevice
    {
        public APC2Device(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public APC2Device(IPAddress address, int port) : base(address, port) { }
    }
}
