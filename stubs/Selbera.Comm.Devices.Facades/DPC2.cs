// Stand-in for the instrument drivers that are not here: the DPC2 and DDT drivers (answering as an instrument that
// is not attached) and the DPC2 data types the program reads and stores.
using System;
using System.Collections.Generic;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.DPC2;
using Selbera.Comm.Devices.DPC2.PB;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.IO.USB;

namespace Selbera.Comm.Devices.DPC2
{
    public enum DataManagerType { USER, DataLogger, LeakTest, DATAMANAGERTYPE_ALL }

    public enum FileType { Normal, Plain, Log, LOG }

    public enum DDTMeasureItem { None, SensorPressureA, SensorPressureB, DifferencePressure, AtmosphereValue, AtmosphereTemperature, AtmosphereHumidityA, AtmosphereHumidityB, TempSensorA, TempSensorB, TCSensorA, TCSensorB, DifferenceTemperature, TC1, TC2, TCR1, TCR2, A1, A2, A4, A5, ALM }

    public enum FeatureDDTEnum { ReOpenandClose }

    public class MeasureChannelType { }

    /// <summary>One reading of every DDT measuring channel.</summary>
    public class MeasureStruct
    {
        public Pressure AtmosphereValue { get; set; } = Pressure.Empty;
        public Pressure PressureValueA { get; set; } = Pressure.Empty;
        public Pressure PressureValueB { get; set; } = Pressure.Empty;
        public Pressure DifferencePressure { get; set; } = Pressure.Empty;
        public Temperature AtmTemperature { get; set; } = Temperature.Empty;
        public Temperature DifferenceTemperature { get; set; } = Temperature.Empty;
        public PhysicalQuantity HumidityA { get; set; } = new PhysicalQuantity(double.NaN, Unit.unknown);
        public PhysicalQuantity HumidityB { get; set; } = new PhysicalQuantity(double.NaN, Unit.unknown);
        public RTDMeasureValue RTDMeasureValueA { get; set; } = new RTDMeasureValue();
        public RTDMeasureValue RTDMeasureValueB { get; set; } = new RTDMeasureValue();
        public TCMeasureValue TCMeasureValueA { get; set; } = new TCMeasureValue();
        public TCMeasureValue TCMeasureValueB { get; set; } = new TCMeasureValue();
    }

    public class RTDMeasureValue
    {
        public Temperature TempValueAndUnit { get; set; } = Temperature.Empty;
        public ValueAndUnit OhmValueAndUnit { get; set; } = ValueAndUnit.Empty;
    }

    public class TCMeasureValue
    {
        public Temperature ValueAndUnit { get; set; } = Temperature.Empty;
        public Temperature CJCValueAndUnit { get; set; } = Temperature.Empty;
        public ValueAndUnit MvValueAndUnit { get; set; } = Selbera.Comm.Data.Common.ValueAndUnit.Empty;
    }

    public class MeasureRange
    {
        public ATMConfig ATMConfig { get; set; } = new ATMConfig();
    }

    public class ATMConfig
    {
        public PressureRange ATMPConfig { get; set; } = PressureRange.Empty;
    }

    /// <summary>The logger file header as the instrument keeps it (JSON); all values are text.</summary>
    public class JsonLoggerInfo
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public string StartTime { get; set; }
        public string IntervalMilliSeconds { get; set; }
        public string Samples { get; set; }
        public string ActualCount { get; set; }
        public string Operator { get; set; }
        public string DecimalSymbolIndex { get; set; }
    }

    public class ChannelMinMax
    {
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public string ChannelUnit { get; set; }
    }

    public class DataLoggerFileInfo
    {
        public JsonLoggerInfo JsonLoggerInfo { get; set; } = new JsonLoggerInfo();
        public List<string> Channels { get; set; } = new List<string>();
        public List<ChannelMinMax> ChannelMinMaxs { get; set; } = new List<ChannelMinMax>();
    }

    public class DataLoggerHeader
    {
        public string HeaderText { get; set; }
        public string HeaderRange { get; set; }
        public string HeaderUnit { get; set; }
    }

    public class DataLoggerFileData
    {
        public string ChannelTime { get; set; }
        public List<double> ChnnelDatas { get; set; } = new List<double>();
    }

    public class DataLoggerStruct
    {
        public DataLoggerFileInfo DataLoggerFileInfo { get; set; }
        public List<DataLoggerHeader> DataLoggerHeader { get; set; } = new List<DataLoggerHeader>();
        public List<DataLoggerFileData> DataLoggerFileData { get; set; } = new List<DataLoggerFileData>();
    }

    public class LeakTestFileInfo
    {
        public string Guid { get; set; }
    }

    public class LeakTestStruct
    {
        public byte[] LeakTestImage { get; set; }
    }

    /// <summary>One live reading of every DPC2 channel.</summary>
    public class LiveData
    {
        public LDChannel ACM_Ch { get; set; }
        public LDChannel ElectricM { get; set; }
        public LDChannel PressureExternalA { get; set; }
        public LDChannel PressureExternalB { get; set; }
        public LDChannel Pressure_Diff { get; set; }
        public LDChannel TC_Temperature { get; set; }
        public LDChannel RTD_Temperature { get; set; }
        public LDValue Atmosphere { get; set; }
    }
}

namespace Selbera.Comm.Devices.DPC2.PB
{
    public enum SwitchStatus { Close, Open }

    public class LDValue
    {
        public double Value { get; set; }
        public int Value_Decimal { get; set; }
        public int UnitId { get; set; }
    }

    public class LDChannel
    {
        public LDBaseChannel Data { get; set; }
    }

    public class LDBaseChannel { }

    public class LDSwitch_Channel : LDBaseChannel
    {
        public SwitchStatus Current_Status { get; set; }
    }

    public class LDPressure_Channel : LDBaseChannel
    {
        public LDValue PV { get; set; }
    }

    public class LDEle_Channel : LDBaseChannel
    {
        public LDValue PV { get; set; }
    }

    public class LDSensor_Channel : LDEle_Channel { }

    public class LDTC_Channel : LDSensor_Channel { }

    public class LDHart_Channel : LDSensor_Channel { }
}

namespace Selbera.Comm.Devices
{
    public class DPC2Base : StandInDevice
    {
        public DPC2Base(ICommClient commClient) : base(commClient) { }
        public DPC2Base(ushort vid, ushort pid, string location) : base(vid, pid, location) { }

        public iResponse<string> GetDiagnosticModel() { return NoAnswer<string>(); }
        public iResponse<OnOFFLineState> GetBMPOnlineState() { return NoAnswer<OnOFFLineState>(); }
        public iResponse<Pressure> GetDiagnosticBarosensor() { return NoAnswer<Pressure>(); }
        public iResponse<PressureRange> GetDiagnosticBarosensorRange() { return NoAnswer<PressureRange>(); }
        public iResponse<Temperature> GetDiagnosticBarosensorTemperature() { return NoAnswer<Temperature>(); }
        public iResponse<OpenCloseState> GetLockState() { return NoAnswer<OpenCloseState>(); }
        public iResponse SetKeyboardState(OpenCloseState state) { return NoAnswer(); }
        public iResponse SetCalibratorMode(bool value) { return NoAnswer(); }

        /// <summary>Null: no live data came.</summary>
        public LiveData GetLiveData() { return null; }

        public iResponse<MeasureStruct> GetMeasureValue() { return NoAnswer<MeasureStruct>(); }
        public iResponse<MeasureRange> GetMeasureRange(DDTMeasureItem item) { return NoAnswer<MeasureRange>(); }
        public iResponse<List<DDTMeasureItem>> GetMeasureFunction() { return NoAnswer<List<DDTMeasureItem>>(); }
        public iResponse<OpenCloseState> GetDDTDiagnosticProfile(FeatureDDTEnum feature) { return NoAnswer<OpenCloseState>(); }

        public iResponse<int> GetFileCount(DataManagerType type) { return NoAnswer<int>(); }
        public iResponse<int> GetFileDataLength(DataManagerType type, FileType fileType, string guid) { return NoAnswer<int>(); }
        public iResponse<string> GetFileData(DataManagerType type, FileType fileType, string guid, int start, int length) { return NoAnswer<string>(); }
        public iResponse DeleteFile(DataManagerType type, string guid) { return NoAnswer(); }
        public iResponse DeleteAllFile(DataManagerType type) { return NoAnswer(); }
        public iResponse<List<DataLoggerFileInfo>> GetDataLoggerInfos(int start, int count) { return NoAnswer<List<DataLoggerFileInfo>>(); }
        public iResponse<List<LeakTestFileInfo>> GetLeakTestInfos(int start, int count) { return NoAnswer<List<LeakTestFileInfo>>(); }
        public DataLoggerStruct GetDataLoggerDatas(DataLoggerFileInfo fileInfo) { return new DataLoggerStruct { DataLoggerFileInfo = fileInfo }; }
        public LeakTestStruct GetLeakTestDatas(LeakTestFileInfo fileInfo) { return new LeakTestStruct(); }

        /// <summary>Null: no image came.</summary>
        public byte[] GetDataManagerImage(DataManagerType type, string guid) { return null; }
    }

    /// <summary>USB ids: vendor 0x2E19, product 0x0D02.</summary>
    public class DPC2Device : DPC2Base
    {
        public static int VID = 0x2E19;
        public static int PID = 0x0D02;

        public DPC2Device(ICommClient commClient) : base(commClient) { }
        public DPC2Device(ushort vid, ushort pid, string location) : base(vid, pid, location) { }

        public static List<DeviceProperties> GetAllOnlineUSBDevices() { return FindUsb(VID, PID); }
    }

    /// <summary>USB ids: vendor 0x2E19, product 0x0DD7.</summary>
    public class DDTDevice : DPC2Base
    {
        public static int VID = 0x2E19;
        public static int PID = 0x0DD7;

        public DDTDevice(ICommClient commClient) : base(commClient) { }
        public DDTDevice(ushort vid, ushort pid, string location) : base(vid, pid, location) { }

        public static List<DeviceProperties> GetAllOnlineUSBDevices() { return FindUsb(VID, PID); }
    }
}
