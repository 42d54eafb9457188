// Stand-in for the instrument drivers that are not here: the DPG2, DPG3 and DPG4 drivers and the DPG2 data types the
// program reads and stores. A BLE gauge that the attached-instruments file lists (a section with Ble, keys SN, Range and
// Mac; see stubs/Attached/README.md) answers on the dongle's link to it: its version, serial number, range and a
// pressure that drifts slowly; any other one answers as an instrument that is not attached.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using BGLib.Wand;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.DPG2;
using Selbera.Comm.Devices.DPG2.Data.Enums;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using StandIns;

namespace Selbera.Comm.Devices.DPG2
{
    public enum DataLoggerType { None, RTC, PGU, AtmPG, Basic, Full, NoAtmPressure, AtmPressureOnly, Pressure_Duration, P_RAT_Dur, Mv_Time_Speed, MVt_Speed }

    public enum PressureStructType { All }

    public enum PasswordType { All }

    /// <summary>One reading of every channel; a channel that gave nothing holds NaN.</summary>
    public class PressureStruct
    {
        public Pressure Pressure { get; set; } = Pressure.Empty;
        public Pressure AtmPressure { get; set; } = Pressure.Empty;
        public Temperature Temperature { get; set; } = Temperature.Empty;
        public PhysicalQuantity Electricity { get; set; } = new PhysicalQuantity(double.NaN, Unit.unknown);
    }

    public class DataloggerFileInfo
    {
        public int FileIndex { get; set; }
        public string ContentType { get; set; }
        public int FileSize { get; set; }
        public double LoggerInterval { get; set; }
        public double LoggerSpace { get; set; }
        public int DataCounts { get; set; }
        public int LoggerEndIndex { get; set; }
    }

    public class DataloggerFileData
    {
        public byte[] Data { get; set; }
    }

    public class DataLoggerFileInfo
    {
        public string Guid { get; set; }
    }

    public class DataLoggerStruct
    {
        public DataLoggerFileInfo DataLoggerFileInfo { get; set; }
    }
}

namespace Selbera.Comm.Devices.DPG2.Data.Enums
{
    public enum DPG4PressureStructType { SampleAndGaugeFilter }
}

namespace Selbera.Comm.Devices
{
    public class DPG2SCPIBase : StandInDevice
    {
        private readonly DateTime _start = DateTime.Now;

        /// <summary>The dongle's link (its client's DeviceHandle) names the gauge it reached by its address (key Mac, by
        /// default C0:FF:EE:00:00:n for section n, as the dongle stand-in reads it).</summary>
        public DPG2SCPIBase(ICommClient commClient) : base(commClient)
        {
            MAC mac = (commClient?.GetType().GetProperty("DeviceHandle")?.GetValue(commClient) as Peripheral)?.MAC;
            _attached = AttachedInstruments.Read().Where((item, index) => item.ContainsKey("Ble")
                && new MAC(item.TryGetValue("Mac", out string text) ? text : "C0:FF:EE:00:00:" + (index + 1).ToString("X2")) == mac).FirstOrDefault();
        }

        public DPG2SCPIBase(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity) : base(portName, baudRate, dataBits, stopBits, parity) { }

        /// <summary>Key Range = "lower,upper,unit" (default 0,700,kPa).</summary>
        private PressureRange Range
        {
            get
            {
                string[] range = (_attached.TryGetValue("Range", out string text) ? text : "0,700,kPa").Split(',');
                return new PressureRange(double.Parse(range[0], CultureInfo.InvariantCulture), double.Parse(range[1], CultureInfo.InvariantCulture), PressureUnit.Parse(range[2].Trim()));
            }
        }

        public override iResponse<string> GetVersion() { return Answer(() => "DPG2,1.00"); }
        public override iResponse<string> GetSerialNumber() { return Answer(() => _attached.TryGetValue("SN", out string sn) ? sn : "G0001"); }
        public iResponse<string> GetDevType() { return NoAnswer<string>(); }
        public iResponse<Pressure> GetPressure() { return Answer(() => { PressureRange range = Range; return new Pressure(AttachedInstruments.Drift(range.LowerValue, range.UpperValue, _start), range.Unit); }); }
        public iResponse<PressureRange> GetPressureRange() { return Answer(() => Range); }

        /// <summary>The pressure, at 101.325 kPa of air and 23 °C.</summary>
        public iResponse<PressureStruct> GetPressureStruct(PressureStructType type)
        {
            return Answer(() => new PressureStruct { Pressure = GetPressure().Result, AtmPressure = new Pressure(101.325, PressureUnit.kPa), Temperature = new Temperature(23, TemperatureUnit.C) });
        }

        public iResponse<Temperature> GetTemperature() { return NoAnswer<Temperature>(); }
        public iResponse<Unit> GetPressureUnit() { return NoAnswer<Unit>(); }
        public iResponse<List<Unit>> GetPressureSupportUnit() { return NoAnswer<List<Unit>>(); }
        public iResponse SetPressureUnit(string unit) { return NoAnswer(); }
        public iResponse<Unit> GetTemperatureUnit() { return NoAnswer<Unit>(); }
        public iResponse SetTemperatureUnit(string unit) { return NoAnswer(); }
        public iResponse<OpenCloseState> GetATM() { return NoAnswer<OpenCloseState>(); }
        public iResponse<OpenCloseState> GetKeyboardState() { return NoAnswer<OpenCloseState>(); }
        public iResponse SetKeyboardState(OpenCloseState state) { return NoAnswer(); }
        public iResponse PressureZero() { return NoAnswer(); }
        public iResponse<DateTime> GetSystemDate() { return NoAnswer<DateTime>(); }
        public iResponse<DateTime> GetSystemTime() { return NoAnswer<DateTime>(); }
        public iResponse SetSystemDate(DateTime value) { return NoAnswer(); }
        public iResponse SetSystemTime(DateTime value) { return NoAnswer(); }
        public iResponse<DataLoggerType> GetDataLoggerType() { return NoAnswer<DataLoggerType>(); }
        public iResponse SetDataLoggerType(DataLoggerType type) { return NoAnswer(); }
        public iResponse SetDataLoggerShow() { return NoAnswer(); }
        public iResponse<OpenCloseState> GetDataloggerState() { return NoAnswer<OpenCloseState>(); }
        public iResponse SetDataloggerState(OpenCloseState state) { return NoAnswer(); }
        public iResponse<double> GetDataloggerInterval() { return NoAnswer<double>(); }
        public iResponse SetDataloggerInterval(double seconds) { return NoAnswer(); }
        public iResponse<OpenCloseState> GetDataLoggingOverrideState() { return NoAnswer<OpenCloseState>(); }
        public iResponse SetDataLoggingOverrideState(OpenCloseState state) { return NoAnswer(); }
        public iResponse<OpenCloseState> GetDataLoggingEnableState() { return NoAnswer<OpenCloseState>(); }
        public iResponse<double> GetDataLoggerSpace() { return NoAnswer<double>(); }
        public iResponse<DataloggerFileInfo> GetDataloggerInfo() { return NoAnswer<DataloggerFileInfo>(); }
        public iResponse<int> GetDataLoggerFileSize(int index) { return NoAnswer<int>(); }
        public iResponse ClearDataLogger(PasswordType type) { return NoAnswer(); }

        /// <summary>The instrument did not answer: an empty file description.</summary>
        public DataloggerFileInfo GetDataLoggerFileInfo(int index) { return new DataloggerFileInfo { FileIndex = index }; }

        public DataloggerFileData GetDataLoggerFileData(int fileIndex, string contentType, int fileSize, int readByte) { return new DataloggerFileData(); }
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
        public DPG4SCPI(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity) : base(portName, baudRate, dataBits, stopBits, parity) { }

        public iResponse<PressureStruct> GetPressureStruct(DPG4PressureStructType type) { return NoAnswer<PressureStruct>(); }
    }
}
