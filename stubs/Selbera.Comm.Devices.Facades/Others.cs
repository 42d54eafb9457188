// Stand-in for the instrument drivers that are not here: the HPC, DPG, PGC, PPI, MPC2 and APC2 drivers (answering
// as an instrument that is not attached) and their data types.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.APC2.Data;
using Selbera.Comm.Devices.DataLogger;
using Selbera.Comm.Devices.HPCPB;
using Selbera.Comm.Devices.Moduel;
using Selbera.Comm.Devices.PPI;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;

namespace Selbera.Comm.Devices.DataLogger
{
    /// <summary>The statistics the HPC keeps for one logger file.</summary>
    public class StatisticsDataToSave { }
}

namespace Selbera.Comm.Devices.MPC2
{
    public class PressureModuleRange
    {
        public PressureRange Range { get; set; }
    }

    public class PressureModuleInfo
    {
        public string SerialNumber { get; set; }
        public List<PressureModuleRange> Range { get; set; }
    }
}

namespace Selbera.Comm.Devices.PPI
{
    public enum DeviceChannel { Channel1 = 1, Channel2, Channel3, Channel4, Channel5 }

    public class ChannelMainValue
    {
        public DeviceChannel Channel { get; set; }
        public Selbera.Domain.PhysicalQuantity MainValue { get; set; }
    }

    public class ChannelModuleInfo
    {
        public List<PressureRange> Ranges { get; set; } = new List<PressureRange>();
    }

    public class PPIBase : StandInDevice
    {
        public PPIBase(ICommClient commClient) : base(commClient) { }
        public PPIBase(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity) : base(portName, baudRate, dataBits, stopBits, parity) { }
        public PPIBase(IPAddress address, int port) : base(address, port) { }

        public iResponse<string> GetDeviceType() { return NoAnswer<string>(); }
        public iResponse<string> GetApplicationVersion() { return NoAnswer<string>(); }
        public iResponse<List<ChannelMainValue>> GetAllChannelMainValue() { return NoAnswer<List<ChannelMainValue>>(); }
        public iResponse<ChannelModuleInfo> GetChannelModuleInfo(DeviceChannel channel) { return NoAnswer<ChannelModuleInfo>(); }
        public iResponse<bool> GetScreenState() { return NoAnswer<bool>(); }
        public iResponse SetScreenState(bool isLock) { return NoAnswer(); }
    }
}

namespace Selbera.Comm.Devices
{
    public class MemoryModuInfo
    {
        public bool IsMemoryModuExist { get; set; }
        public bool IsMemoryModuOpen { get; set; }
    }

    public class MemoryState
    {
        public bool LogIsOpen { get; set; }
        public int TimeSpan { get; set; }
        public double StorgePercentage { get; set; }
        public int ItemCount { get; set; }
    }

    public class MemoryDataInfo
    {
        public int ByteCount { get; set; }
        public int PackageCount { get; set; }
        public int ItemCount { get; set; }
    }

    public class HPC : StandInDevice
    {
        public HPC(ICommClient commClient) : base(commClient) { }
        public HPC(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public HPC(IPAddress address, int port) : base(address, port) { }

        public iResponse<string> IDN() { return NoAnswer<string>(); }
        public iResponse<string> GetDevType() { return NoAnswer<string>(); }
        public iResponse<Pressure> GetPressure_IPM() { return NoAnswer<Pressure>(); }
        public iResponse<Pressure> GetPressure_EPM_A() { return NoAnswer<Pressure>(); }
        public iResponse<Pressure> GetPressure_EPM_B() { return NoAnswer<Pressure>(); }
        public iResponse<PressureRange> GetPressureRange_IPM() { return NoAnswer<PressureRange>(); }
        public iResponse<PressureRange> GetPressureRange_EMP_A() { return NoAnswer<PressureRange>(); }
        public iResponse<PressureRange> GetPressureRange_EMP_B() { return NoAnswer<PressureRange>(); }
        public iResponse<List<ModuleDetails>> GetAllModulesInfo() { return NoAnswer<List<ModuleDetails>>(); }
        public iResponse<List<string>> GetAllModulesValue() { return NoAnswer<List<string>>(); }

        /// <summary>No live data came: every channel is empty.</summary>
        public LiveData GetLiveData() { return new LiveData { PressureInner = new LivedataChannel(), Electric = new LivedataChannel(), PressureExternalA = new LivedataChannel(), PressureExternalB = new LivedataChannel() }; }

        public iResponse<int> GetDataLoggerCount() { return NoAnswer<int>(); }
        public iResponse<List<LoggerSqliteBriefInfo>> GetDataLoggerBriefInfo(int start, uint count) { return NoAnswer<List<LoggerSqliteBriefInfo>>(); }
        public iResponse<int> GetQueryLoggerCount(LoggerQueryConditions conditions) { return NoAnswer<int>(); }
        public iResponse<List<LoggerSqliteBriefInfo>> GetQueryLoggerBrieInfo(LoggerQueryConditions conditions, int start, int count) { return NoAnswer<List<LoggerSqliteBriefInfo>>(); }
        public iResponse<LoggerInfo> GetDataLoggerInfo(Guid guid) { return NoAnswer<LoggerInfo>(); }
        public iResponse<StatisticsDataToSave> GetSTATistical(Guid guid) { return NoAnswer<StatisticsDataToSave>(); }
        public iResponse DeleteDataLogger(Guid guid) { return NoAnswer(); }
        public iResponse DeleteAllDataLoggers() { return NoAnswer(); }
    }

    /// <summary>The DPG gauges (211, 681, 672) on a serial port or the network.</summary>
    public class DPG : StandInDevice
    {
        public DPG(string portName) : base(portName) { }
        public DPG(IPAddress address, int port) : base(address, port) { }

        public iResponse<string> GetDevType() { return NoAnswer<string>(); }
        public iResponse<Pressure> GetPressure() { return NoAnswer<Pressure>(); }
        public iResponse<PressureRange> GetPressureRange() { return NoAnswer<PressureRange>(); }
        public iResponse<Temperature> GetTemperature() { return NoAnswer<Temperature>(); }
        public iResponse PressureZero() { return NoAnswer(); }
        public iResponse<OpenCloseState> ReadZeroLockState() { return NoAnswer<OpenCloseState>(); }
        public iResponse SetZeroLockState(OpenCloseState state) { return NoAnswer(); }
        public iResponse<DateTime> GetRTCTime() { return NoAnswer<DateTime>(); }
        public iResponse SetRTCTime(DateTime value) { return NoAnswer(); }
        public iResponse<MemoryModuInfo> GetMemoryModuInfo() { return NoAnswer<MemoryModuInfo>(); }
        public iResponse<MemoryState> GetMemoryState() { return NoAnswer<MemoryState>(); }
        public iResponse<MemoryDataInfo> GetMemoryDataInfo() { return NoAnswer<MemoryDataInfo>(); }
        public iResponse<List<byte>> GetMemoryDataByte(string command, int receiveDelayMs) { return NoAnswer<List<byte>>(); }
        public iResponse SetMemoryRun(bool run) { return NoAnswer(); }
        public iResponse SetMemoryTimeSpan(int seconds) { return NoAnswer(); }
        public iResponse SetStopUpload() { return NoAnswer(); }
        public iResponse ClearMemory() { return NoAnswer(); }
    }

    /// <summary>The PGC gauges (273) on a serial port or the network.</summary>
    public class PGC : StandInDevice
    {
        public PGC(string portName) : base(portName) { }
        public PGC(IPAddress address, int port) : base(address, port) { }

        public iResponse<string> GetDevType() { return NoAnswer<string>(); }
        public iResponse<Pressure> GetPressure() { return NoAnswer<Pressure>(); }
        public iResponse<PressureRange> GetPressureRange() { return NoAnswer<PressureRange>(); }
        public iResponse<Temperature> GetTemperature() { return NoAnswer<Temperature>(); }
        public iResponse PressureZero() { return NoAnswer(); }
        public iResponse<OpenCloseState> ReadZeroLockState() { return NoAnswer<OpenCloseState>(); }
        public iResponse SetZeroLockState(OpenCloseState state) { return NoAnswer(); }
        public iResponse<DateTime> GetSystemDate() { return NoAnswer<DateTime>(); }
        public iResponse<DateTime> GetSystemTime() { return NoAnswer<DateTime>(); }
        public iResponse SetSystemDate(DateTime value) { return NoAnswer(); }
        public iResponse SetSystemTime(DateTime value) { return NoAnswer(); }
        public iResponse<MemoryState> GetMemoryState() { return NoAnswer<MemoryState>(); }
        public iResponse SetMemoryRun(bool run) { return NoAnswer(); }
        public iResponse SetMemoryTimeSpan(int seconds) { return NoAnswer(); }
        public iResponse<string> GetLoggingStr(int fileIndex, int receiveDelayMs) { return NoAnswer<string>(); }
        public iResponse DeleteLoggingFile() { return NoAnswer(); }
        public iResponse CloseBuzzer() { return NoAnswer(); }
    }

    public class MPC2Base : StandInDevice
    {
        public MPC2Base(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity) : base(portName, baudRate, dataBits, stopBits, parity) { }
        public MPC2Base(IPAddress address, int port) : base(address, port) { }

        public iResponse<DeviceModel> GetDeviceModel() { return NoAnswer<DeviceModel>(); }
        public iResponse<Pressure> GetOutputPressure() { return NoAnswer<Pressure>(); }
        public iResponse<OnOFFLineState> GetPressureModuleOnlineState(PressureModule module) { return NoAnswer<OnOFFLineState>(); }
        public iResponse<MPC2.PressureModuleInfo> GetPressureModuleInfo(PressureModule module) { return NoAnswer<MPC2.PressureModuleInfo>(); }
        public iResponse<List<PressureRange>> GetPressureModuleRange(PressureModule module) { return NoAnswer<List<PressureRange>>(); }
        public iResponse<Pressure> GetPressureModuleMeasure(PressureModule module) { return NoAnswer<Pressure>(); }
    }

    public class APC2Device : StandInDevice
    {
        public APC2Device(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public APC2Device(IPAddress address, int port) : base(address, port) { }

        public iResponse<RoundedPressure> GetPressure(PressureModel model) { return NoAnswer<RoundedPressure>(); }
        public iResponse<OnOFFLineState> GetPressureModelOnlineState(OnLinePressureModelType model) { return NoAnswer<OnOFFLineState>(); }
        public iResponse<PressureRange> GetControlPressureModelRange(PressureModel model) { return NoAnswer<PressureRange>(); }
        public iResponse<string> GetMoudelTemp() { return NoAnswer<string>(); }
    }
}
