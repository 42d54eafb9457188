// Stand-in for the instrument drivers that are not here: the ATC (T01), RTC, UTC and PCB temperature controller
// drivers (answering as an instrument that is not attached) and their data types (ATC.Data, ATCU.Data, PCB.Data).
using System;
using System.Collections.Generic;
using System.Net;
using Selbera.Comm.Core;
using Selbera.Domain;
using Selbera.Domain.Thermology;
using Selbera.IO.USB;

namespace Selbera.Comm.Devices.ATC.Data
{
    public enum T01ChannelType { CH1, CH2, CH3, CH4, INT, EXT, Mix }

    public enum ElectricityItemType { NONE = 0, None = 0, Empty = 0, MA, V, Votage, TempPT100, TempType, OGD, ODP, FRO }

    /// <summary>The values of one channel: process value, set value and the set value's unit.</summary>
    public class ChannelData
    {
        public double? PV { get; set; }
        public double? SV { get; set; }
        public Unit SVUnit { get; set; } = Unit.unknown;
    }

    public class AllElectricityData
    {
        public ChannelData CH1 { get; set; } = new ChannelData();
        public ChannelData CH2 { get; set; } = new ChannelData();
        public ChannelData CH3 { get; set; } = new ChannelData();
        public ChannelData CH4 { get; set; } = new ChannelData();
        public ChannelData EXT { get; set; } = new ChannelData();
        public ChannelData StandardSensorData { get; set; } = new ChannelData();
        public double ADTemperature { get; set; } = double.NaN;
    }

    /// <summary>Decimals, unit and item of every channel.</summary>
    public class LogIIT01ChannelInfoData
    {
        public string TUnit { get; set; }
        public int INIDecimal { get; set; }
        public int EXTDecimal { get; set; }
        public int CH1CH2Decimal { get; set; }
        public int ELECtricDecimal { get; set; }
        public bool IsContactedEXT { get; set; }
        public ElectricityItemType CH1Item { get; set; }
        public ElectricityItemType CH2Item { get; set; }
        public ElectricityItemType CH3Item { get; set; }
        public ElectricityItemType CH4Item { get; set; }
    }

    public class TemperatureSensorInfoData { }

    public class ExternalSensorState
    {
        public bool Enable { get; set; }
    }
}

namespace Selbera.Json
{
    /// <summary>A file stored on the instrument, as Base64 text (the instrument's JSON payload).</summary>
    public class Sensor
    {
        public string SensorBase64 { get; set; }
    }
}

namespace Selbera.Comm.Devices.ATCU.Data
{
    public enum T01ChannelType { CH1, CH2, CH3, CH4, INT, EXT, Mix }

    public enum ElectricityItemType { default_ = 0, None = 0, Nothing = 0, mA, V, Current, Voltage, CurrentReduced, Power, PT100, CheckSensor, CheckSensorCurrent, Offset, Electricity, ElectircityAndPulse, Pulse, TemperaturePV, PressurePV, InternalHeaterOutput }

    public class AllElectricityData : ATC.Data.AllElectricityData { }

    public class LogIIT01ChannelInfoData
    {
        public string TUnit { get; set; }
        public int INIDecimal { get; set; }
        public int EXTDecimal { get; set; }
        public int CH1CH2Decimal { get; set; }
        public int ELECtricDecimal { get; set; }
        public bool IsContactedEXT { get; set; }
        public ElectricityItemType CH1Item { get; set; }
        public ElectricityItemType CH2Item { get; set; }
        public ElectricityItemType CH3Item { get; set; }
        public ElectricityItemType CH4Item { get; set; }
    }

    public class TemperatureSensorInfoData { }

    public class ExternalSensorState : ATC.Data.ExternalSensorState { }
}

namespace Selbera.Comm.Devices.PCB.Data
{
    public enum T01ChannelType { CH1, CH2, CH3, CH4, INT, EXT, Mix }

    public enum ElectricityItemType { NONE = 0, NoneItem = 0, PV, PV_PERCENT, SWITCH, V_0_25, V_0_5, REAL_PUMP_CURRENT, HIT_CURRENT, CO2_CURRENT }

    public class AllElectricityData : ATC.Data.AllElectricityData { }

    public class LogIIT01ChannelInfoData
    {
        public string TUnit { get; set; }
        public int INIDecimal { get; set; }
        public int EXTDecimal { get; set; }
        public int CH1CH2Decimal { get; set; }
        public int ELECtricDecimal { get; set; }
        public bool IsContactedEXT { get; set; }
        public ElectricityItemType CH1Item { get; set; }
        public ElectricityItemType CH2Item { get; set; }
        public ElectricityItemType CH3Item { get; set; }
        public ElectricityItemType CH4Item { get; set; }
    }

    public class TemperatureSensorInfoData { }
}

namespace Selbera.Comm.Devices
{
    /// <summary>
    /// What the temperature controllers have in common, over their own data types.
    /// </summary>
    public abstract class TemperatureControllerStandIn<TAllData, TChannelInfo, TSensorInfo, TSensorState> : StandInDevice
    {
        protected TemperatureControllerStandIn(ICommClient commClient) : base(commClient) { }
        protected TemperatureControllerStandIn(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        protected TemperatureControllerStandIn(IPAddress address, int port) : base(address, port) { }

        public iResponse<TAllData> GetAllChannelData() { return NoAnswer<TAllData>(); }
        public iResponse<TChannelInfo> GetChannelInfoDecimalAndUnit(int temperatureUnitCode = 0) { return NoAnswer<TChannelInfo>(); }
        public iResponse<TSensorState> GetfExternalReferenceSensorAvailableState() { return NoAnswer<TSensorState>(); }
        public iResponse<TSensorInfo> GetExternalReferenceSensorInfo() { return NoAnswer<TSensorInfo>(); }
        public iResponse<int> GetExternalTemperatureDecimalNumber() { return NoAnswer<int>(); }
        public iResponse<Unit> GetTemperatureUnit() { return NoAnswer<Unit>(); }
        public iResponse<TemperatureRange> GetRatedControlRange() { return NoAnswer<TemperatureRange>(); }
        public iResponse<int> GetApplicationDataCount(string application) { return NoAnswer<int>(); }
        public iResponse<string> GetApplicationData(string application, int index) { return NoAnswer<string>(); }
        public iResponse<int> GetApplicationDataLength(string path) { return NoAnswer<int>(); }
    }

    /// <summary>ATC (T01); USB ids: vendor 0x2E19, product 875.</summary>
    public class ATCBase : TemperatureControllerStandIn<ATC.Data.AllElectricityData, ATC.Data.LogIIT01ChannelInfoData, ATC.Data.TemperatureSensorInfoData, ATC.Data.ExternalSensorState>
    {
        public ATCBase(ICommClient commClient) : base(commClient) { }
        public ATCBase(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public ATCBase(IPAddress address, int port) : base(address, port) { }

        public static List<DeviceProperties> GetAllOnlineUSBDevices() { return FindUsb(0x2E19, 875); }

        public iResponse<int> GetExternalTemperatureDisplayDecimals() { return NoAnswer<int>(); }
        public iResponse<Selbera.Json.Sensor> GetApplicationDatas(string path, int start, int length) { return NoAnswer<Selbera.Json.Sensor>(); }
    }

    /// <summary>USB ids: vendor 0x2E19, product 878.</summary>
    public class RTC : TemperatureControllerStandIn<ATCU.Data.AllElectricityData, ATCU.Data.LogIIT01ChannelInfoData, ATCU.Data.TemperatureSensorInfoData, ATCU.Data.ExternalSensorState>
    {
        public RTC(ICommClient commClient) : base(commClient) { }
        public RTC(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public RTC(IPAddress address, int port) : base(address, port) { }

        public static List<DeviceProperties> GetAllOnlineUSBDevices() { return FindUsb(0x2E19, 878); }

        public iResponse<Selbera.Json.Sensor> GetApplicationDatas(string path, int start, int length) { return NoAnswer<Selbera.Json.Sensor>(); }
    }

    /// <summary>USB ids: vendor 0x2E19, product 20875.</summary>
    public class UTC : TemperatureControllerStandIn<ATCU.Data.AllElectricityData, ATCU.Data.LogIIT01ChannelInfoData, ATCU.Data.TemperatureSensorInfoData, ATCU.Data.ExternalSensorState>
    {
        public UTC(ICommClient commClient) : base(commClient) { }
        public UTC(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public UTC(IPAddress address, int port) : base(address, port) { }

        public static List<DeviceProperties> GetAllOnlineUSBDevices() { return FindUsb(0x2E19, 20875); }

        public iResponse<Selbera.Json.Sensor> GetApplicationDatas(string path, int start, int length) { return NoAnswer<Selbera.Json.Sensor>(); }
    }
}

namespace Selbera.Comm.Devices.PCB
{
    /// <summary>USB ids: vendor 0x2E19, product 835.</summary>
    public class PCB : TemperatureControllerStandIn<Data.AllElectricityData, Data.LogIIT01ChannelInfoData, Data.TemperatureSensorInfoData, ATC.Data.ExternalSensorState>
    {
        public PCB(ICommClient commClient) : base(commClient) { }
        public PCB(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public PCB(IPAddress address, int port) : base(address, port) { }

        public static List<DeviceProperties> GetAllOnlineUSBDevices() { return FindUsb(0x2E19, 835); }
    }
}
