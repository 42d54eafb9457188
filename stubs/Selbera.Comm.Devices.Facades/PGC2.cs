// Stand-in for the instrument drivers that are not here: the PGC2 driver (answering as an instrument that is not
// attached) and the PGC2 data types the program reads and stores.
using System;
using System.Collections.Generic;
using System.Net;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.PGC2;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.IO.USB;

namespace Selbera.Comm.Devices.PGC2
{
    public enum DataManagerType { USER, DataLogger, LeakTest, DATAMANAGERTYPE_ALL }

    public enum FileType { Normal, Plain, Log, LOG }

    public enum FeatureItem { BypassStatus }

    public enum VersionType { FirmwareVersion }

    /// <summary>One reading of every channel; a channel that gave nothing holds NaN.</summary>
    public class PressureStruct
    {
        public Pressure Pressure { get; set; } = Pressure.Empty;
        public Pressure AtmPressure { get; set; } = Pressure.Empty;
        public Temperature Temperature { get; set; } = Temperature.Empty;
        public PhysicalQuantity Electricity { get; set; } = new PhysicalQuantity(double.NaN, Unit.unknown);
    }

    /// <summary>A logger file header as the instrument keeps it; all values are text.</summary>
    public class DataLoggerFileInfo
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public string StartTime { get; set; }
        public string IntervalMilliSeconds { get; set; }
        public string TotalSeconds { get; set; }
        public string ActualCount { get; set; }
        public string TriggerMode { get; set; }
        public string Operator { get; set; }
        public string DecimalSymbolIndex { get; set; }
    }

    public class DataLoggerHeader
    {
        public string DataDate { get; set; }
        public string PressureRange { get; set; }
        public string Temperature { get; set; }
        public string ElectricRange { get; set; }
    }

    public class DataLoggerData
    {
        public List<string> DataDate { get; set; } = new List<string>();
        public List<double> PressureValue { get; set; } = new List<double>();
        public List<double> TempratureValue { get; set; } = new List<double>();
        public List<double> ElectricValue { get; set; } = new List<double>();
        public List<double> Atmosphere { get; set; } = new List<double>();
    }

    public class DataLoggerStruct
    {
        public DataLoggerFileInfo DataLoggerFileInfo { get; set; }
        public DataLoggerHeader DataLoggerHeader { get; set; } = new DataLoggerHeader();
        public DataLoggerData DataLoggerData { get; set; } = new DataLoggerData();
        public byte[] DataLoggerImage { get; set; }
    }

    public class LeakTestFileInfo
    {
        public string Guid { get; set; }
    }

    public class LeakTestStruct
    {
        public byte[] LeakTestImage { get; set; }
    }
}

namespace Selbera.Comm.Devices
{
    /// <summary>USB ids: vendor 0x2E19, product 0x0C02.</summary>
    public class PGC2Base : StandInDevice
    {
        public static int VID = 0x2E19;
        public static int PID = 0x0C02;

        public PGC2Base(ICommClient commClient) : base(commClient) { }
        public PGC2Base(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public PGC2Base(string portName) : base(portName) { }
        public PGC2Base(IPAddress address, int port) : base(address, port) { }

        public static List<DeviceProperties> GetAllOnlineUSBDevices() { return FindUsb(VID, PID); }

        public iResponse<string> GetDevType() { return NoAnswer<string>(); }
        public iResponse<iVersion> GetiVersion(VersionType type) { return NoAnswer<iVersion>(); }
        public iResponse<OpenCloseState> GetDiagnosticFeatures(FeatureItem item) { return NoAnswer<OpenCloseState>(); }
        public iResponse<Pressure> GetPressure() { return NoAnswer<Pressure>(); }
        public iResponse<PressureRange> GetPressureRange() { return NoAnswer<PressureRange>(); }
        public iResponse<PressureRange> GetPressureRangeOld(bool diagnostic) { return NoAnswer<PressureRange>(); }
        public iResponse<PressureStruct> GetPressureStruct() { return NoAnswer<PressureStruct>(); }
        public iResponse<ValueAndUnit> GetMeasureValue() { return NoAnswer<ValueAndUnit>(); }
        public iResponse<Temperature> GetDiagnosticBarosensorTemperature() { return NoAnswer<Temperature>(); }
        public iResponse<DateTime> GetSystemDate() { return NoAnswer<DateTime>(); }
        public iResponse<DateTime> GetSystemTime() { return NoAnswer<DateTime>(); }
        public iResponse SetSystemDate(DateTime value) { return NoAnswer(); }
        public iResponse SetSystemTime(DateTime value) { return NoAnswer(); }
        public iResponse<int> GetFileCount(DataManagerType type) { return NoAnswer<int>(); }
        public iResponse<int> GetFileDataLength(DataManagerType type, FileType fileType, string guid) { return NoAnswer<int>(); }
        public iResponse<string> GetFileData(DataManagerType type, FileType fileType, string guid, int start, int length) { return NoAnswer<string>(); }
        public iResponse DeleteFile(DataManagerType type, string guid) { return NoAnswer(); }
        public iResponse<List<T>> GetDataLoggerInfos<T>(DataManagerType type, int start, int count) { return NoAnswer<List<T>>(); }
        public iResponse<List<LeakTestFileInfo>> GetLeakTestInfos(int start, int count) { return NoAnswer<List<LeakTestFileInfo>>(); }
        public DataLoggerStruct GetDataLoggerDatas(string guid, int start, int length) { return new DataLoggerStruct(); }
        public LeakTestStruct GetLeakTestDatas(string guid, int start, int length) { return new LeakTestStruct(); }
        public byte[] GetDataManagerImage(DataManagerType type, string guid) { return null; }
    }

    public class PGC2Device : PGC2Base
    {
        public PGC2Device(ICommClient commClient) : base(commClient) { }
        public PGC2Device(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public PGC2Device(string portName) : base(portName) { }
        public PGC2Device(IPAddress address, int port) : base(address, port) { }
    }
}
