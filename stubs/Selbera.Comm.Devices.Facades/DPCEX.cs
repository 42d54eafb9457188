// Stand-in for the instrument drivers that are not here: the DPCEX drivers (calibrator, documentor, data logger;
// answering as an instrument that is not attached) and the DPCEX data types the program reads and stores.
using System;
using System.Collections.Generic;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.DPCEX;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;

namespace Selbera.Comm.Devices.DPCEX
{
    public enum DataManagerType { USER, DataLogger, LeakTest, DATAMANAGERTYPE_ALL }

    public enum ChannelType { ATM, IPM, EPMA, EPMB, DPM, RTDA, RTDB, TCA, TCB, EM_V, EM_MV, EM_MA, EM_HZ, EM_PULSE, EM_SW, EM_HART, P1, P2, V1, V2, PC, PM, TA1, TA2, EA, EB, CTM, L1, DP }

    public enum PressureModelType { Pressure, Internal, External, ExternalA, Diff, PressureValue1, PressureValue4, PRESSUREMODEL_EXTERNAL_VACUUM_A, PRESSUREMODEL_EXTERNAL_VACUUM_B, PRESSUREMODEL_LIVEDATA_EXTERNAL_VACCUM }

    public enum RangeType { Rated, Sensor, DiagnosticRange, PRESSURERANGE_LIVEDATA_FULL }

    /// <summary>The reading of one module: its value, decimals and unit name.</summary>
    public class LiveDataValue
    {
        public double Value { get; set; }
        public int Decimals { get; set; }
        public string UnitName { get; set; }
    }

    public class LiveDataBaseInfo
    {
        public bool mbIsOnline { get; set; }
        public LiveDataValue mcsPv { get; set; }
    }

    public class LiveDataModule
    {
        public LiveDataBaseInfo baseInfo { get; set; }
    }

    /// <summary>One live reading of every module; a module that is not fitted stays null.</summary>
    public class LiveData
    {
        public LiveDataModule Atmosphere { get; set; }
        public LiveDataModule PressureInternal { get; set; }
        public LiveDataModule PressureExternalA { get; set; }
        public LiveDataModule PressureExternalB { get; set; }
        public LiveDataModule PressureDiff { get; set; }
        public LiveDataModule Electric { get; set; }
        public LiveDataModule ElectricS { get; set; }
        public LiveDataModule RTDTemperature { get; set; }
        public LiveDataModule RTD1Temperature { get; set; }
        public LiveDataModule RTD2Temperature { get; set; }
        public LiveDataModule TCTemperature { get; set; }
    }

    public class LiveDataCalibrator : LiveData { }

    public class LiveDataDataLogger : LiveData { }

    /// <summary>One reading of every measuring channel of the data logger.</summary>
    public class MeasureValue
    {
        public Pressure AtmosphereValue { get; set; }
        public Pressure PressureValueA { get; set; }
        public Pressure PressureValueB { get; set; }
        public Pressure PressureValueI { get; set; }
        public Temperature AtmTemperature { get; set; }
        public Temperature TemperatureRTD1 { get; set; }
        public Temperature TemperatureRTD2 { get; set; }
        public Temperature DifferenceTemperature { get; set; }
        public Pressure Electricity { get; set; }
    }

    public class UserConfig
    {
        public string Guid { get; set; }
        public string RecordFileName { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string OperatorName { get; set; }
    }

    public class RecordConfig
    {
        public string DataRecordInterval { get; set; }
        public string TotalRecordNum { get; set; }
    }

    public class ChannelRange
    {
        public string Lrv { get; set; }
        public string Urv { get; set; }
        public string UnitId { get; set; }
        public string Decimals { get; set; }
    }

    public class ChannelConfigItem
    {
        public string ChannelName { get; set; }
        public ChannelRange Range { get; set; } = new ChannelRange();
    }

    public class ChannelConfig
    {
        public List<ChannelConfigItem> ConfigItems { get; set; } = new List<ChannelConfigItem>();
    }

    public class DataLoggerFileInfo
    {
        public UserConfig UserConfig { get; set; } = new UserConfig();
        public RecordConfig RecordConfig { get; set; } = new RecordConfig();
        public ChannelConfig ChannelConfig { get; set; } = new ChannelConfig();
    }

    public class DataLoggerStruct
    {
        public DataLoggerFileInfo DataLoggerFileInfo { get; set; }
        public List<DPC2.DataLoggerFileData> DataLoggerFileData { get; set; } = new List<DPC2.DataLoggerFileData>();
    }

    public class LeakTestFileInfo
    {
        public string Guid { get; set; }
    }

    public class LeakTestStruct { }
}

namespace Selbera.Comm.Devices
{
    public class DPCEXBase : StandInDevice
    {
        public DPCEXBase(ICommClient commClient) : base(commClient) { }
        public DPCEXBase(string portName) : base(portName) { }

        public iResponse<string> GetModel() { return NoAnswer<string>(); }
        public iResponse<Pressure> GetPressure(PressureModelType model) { return NoAnswer<Pressure>(); }
        public iResponse<PressureRange> GetPressureRange(PressureModelType model, RangeType rangeType) { return NoAnswer<PressureRange>(); }
        public iResponse<Temperature> GetDiagnosticATMTemperature() { return NoAnswer<Temperature>(); }
        public iResponse<double> GetTemperatureValue() { return NoAnswer<double>(); }
        public iResponse<OpenCloseState> GetKeyboardState() { return NoAnswer<OpenCloseState>(); }
        public iResponse SetKeyboardState(OpenCloseState state) { return NoAnswer(); }
        public iResponse PressureZero(PressureModelType model) { return NoAnswer(); }
    }

    public class DPCEXCalibratorDevice : DPCEXBase
    {
        public DPCEXCalibratorDevice(ICommClient commClient) : base(commClient) { }
        public DPCEXCalibratorDevice(string portName) : base(portName) { }

        /// <summary>No module answered: every module stays null.</summary>
        public LiveDataCalibrator GetLiveData() { return new LiveDataCalibrator(); }
    }

    public class DPCEXDocumentorDevice : DPCEXBase
    {
        public DPCEXDocumentorDevice(ICommClient commClient) : base(commClient) { }
        public DPCEXDocumentorDevice(string portName) : base(portName) { }

        public LiveData GetLiveData() { return new LiveData(); }
    }

    public class DPCEXDataLoggerDevice : DPCEXBase
    {
        public DPCEXDataLoggerDevice(ICommClient commClient) : base(commClient) { }
        public DPCEXDataLoggerDevice(string portName) : base(portName) { }

        public LiveDataDataLogger GetLiveData() { return new LiveDataDataLogger(); }
        public iResponse<MeasureValue> GetMeasureValue() { return NoAnswer<MeasureValue>(); }
        public iResponse<List<ChannelType>> GetChannelList() { return NoAnswer<List<ChannelType>>(); }
        public iResponse SetChannelList(List<ChannelType> channels) { return NoAnswer(); }
        public iResponse<int> GetFileCount(DataManagerType type) { return NoAnswer<int>(); }
        public iResponse<int> GetFileDataLength(DataManagerType type, string fileName) { return NoAnswer<int>(); }
        public iResponse DeleteFile(DataManagerType type, string fileName) { return NoAnswer(); }
        public iResponse DeleteAllFile(DataManagerType type) { return NoAnswer(); }
        public iResponse<List<DataLoggerFileInfo>> GetDataLoggerFileInfos(int start, int count) { return NoAnswer<List<DataLoggerFileInfo>>(); }
        public iResponse<List<LeakTestFileInfo>> GetLeakTestFileInfos(int start, int count) { return NoAnswer<List<LeakTestFileInfo>>(); }
        public DataLoggerStruct GetDataLoggerDatas(DataLoggerFileInfo fileInfo) { return new DataLoggerStruct { DataLoggerFileInfo = fileInfo }; }
        public LeakTestStruct GetLeakTestDatas(LeakTestFileInfo fileInfo) { return new LeakTestStruct(); }
    }
}
