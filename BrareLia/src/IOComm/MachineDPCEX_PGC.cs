/*
 * Adapts a DPCEX calibrator to the MachineBase contract, turning DPCEXCalibratorDevice responses
 * into the strings, Gauge fields, booleans and channel dictionaries the base type exposes. One
 * constructor builds a MySerialPort from saved settings and applies the global timing policy; the
 * other wraps an existing ICommClient with fixed timeouts and never creates a serial port. Reading
 * and writing calls on the device are serialized through one lock, while Open, Close, the
 * baud-rate methods and Dispose run without it. When a response is not correct, its content is
 * logged through LogWrapper instead of being thrown.
 */
using System;
using System.Collections.Generic;

using Selbera.Comm.Core;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.DPCEX;
using Selbera.Comm.Data.Common;
using BrareLia.BizLogic;
using Selbera.Domain;
using BrareLia.Configuration;
using BrareLia.DataAccess;
using BrareLia.Base;
using BrareLia.Model;

namespace BrareLia.IOComm
{
    public class MachineDPCEX_PGC : MachineBase
    {
        /// <summary>
        /// Shared by every device exchange below so that only one request/response runs at a time
        /// on this instance.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// Passes straight through to SerialPort: reads false and ignores writes when no port
        /// exists, as happens with the ICommClient constructor.
        /// </summary>
        public override bool AbortIOComm
        {
            get
            {
                if (SerialPort == null)
                    return false;
                return SerialPort.AbortIOComm;
            }
            set
            {
                if (SerialPort != null)
                    SerialPort.AbortIOComm = value;
            }
        }

        public override SerialPortSetting PortSetting
        {
            get;
            set;
        }

        public override MySerialPort SerialPort
        {
            get;
            set;
        }

        public DPCEXCalibratorDevice DeviceInstance
        {
            get;
            set;
        }

        /// <summary>
        /// Initialize must run first because it creates SerialPort; the given name and baud then
        /// replace the values it loaded from settings. Any exception is logged and swallowed, so
        /// DeviceInstance can stay null if construction fails early.
        /// </summary>
        public MachineDPCEX_PGC(string portName, int baudrate)
        {
            try
            {
                Initialize();
                SerialPort.PortName = portName;
                SerialPort.BaudRate = baudrate;
                PortName = portName;
                DeviceInstance = new DPCEXCalibratorDevice(SerialPort.PortName);

                if (PortSetting != null)
                {
                    LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}",
                        portName, baudrate, PortSetting.Parity.ToString(), PortSetting.DataBits, PortSetting.StopBits.ToString()));
                }
                // Timeouts and retry count come from the shared GlobalParameters, so every
                // serial-built instance uses the same policy.
                DeviceInstance.Policy.RequestTimeOut = GlobalParameters.RequestDelauMs;
                DeviceInstance.Policy.ReceiveIdleTimeOut = GlobalParameters.ReceiveDelayMs;
                DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Initialize is not called here, so SerialPort and PortSetting stay unset. Fixed values of
        /// 1000 and 500 replace the global request and receive-idle timeouts; only the retry count
        /// is global.
        /// </summary>
        public MachineDPCEX_PGC(ICommClient commInstance)
        {
            try
            {
                DeviceInstance = new DPCEXCalibratorDevice(commInstance);
                DeviceInstance.Policy.RequestTimeOut = 1000;
                DeviceInstance.Policy.ReceiveIdleTimeOut = 500;
                DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Any exception from the device check, including a null DeviceInstance, is reported as
        /// false.
        /// </summary>
        public override bool IsExist()
        {
            lock (locker)
            {
                try
                {
                    return DeviceInstance.IsExist();
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Port parameters come from MainForm.PortSetting, and the baud rate from the "IOBaudRate"
        /// system setting.
        /// </summary>
        public override void Initialize()
        {
            PortSetting = MainForm.PortSetting;


            int baud;
            // A missing or non-numeric setting, for example "abc", falls back to 9600.
            if (!int.TryParse(SystemSet.Instance["IOBaudRate"], out baud))
            {
                baud = 9600;
            }

            SerialPort = new MySerialPort(PortSetting.PortNumber, baud, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits)
            {
                WriteTimeout = 1000,
            };

            SerialPort.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(CheckSerialPortConnection);
            PortName = PortSetting.PortNumber;
        }

        /// <summary>
        /// On success, returns the internal module's reading as value, colon, unit symbol; for
        /// example, 101.3 with symbol kPa gives "101.3:kPa".
        /// </summary>
        internal override string ReadPressure()
        {
            lock (locker)
            {
                // When the response is not correct the content is logged and an empty string is
                // returned.
                iResponse<Pressure> val = DeviceInstance.GetPressure(PressureModelType.Internal);
                if (!val.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(val.GetContent()));
                    return string.Empty;
                }
                return val.Result.Value + ":" + val.Result.Unit.Symbol;
            }
        }

        /// <summary>
        /// Reads the differential module. Unlike ReadPressure, an incorrect response is only
        /// logged, and its Result is still returned.
        /// </summary>
        public override Pressure GetPressure()
        {
            lock (locker)
            {
                iResponse<Pressure> val = DeviceInstance.GetPressure(PressureModelType.Diff);
                if (!val.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(val.GetContent()));
                }
                return val.Result;
            }
        }

        /// <summary>
        /// Reads the diagnostic atmospheric temperature in the same "value:symbol" form as
        /// ReadPressure, or returns an empty string on an incorrect response.
        /// </summary>
        internal override string ReadTemperature()
        {
            lock (locker)
            {
                iResponse<Temperature> val = DeviceInstance.GetDiagnosticATMTemperature();
                if (!val.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(val.GetContent()));
                    return string.Empty;
                }
                return val.Result.Value + ":" + val.Result.Unit.Symbol;
            }
        }

        /// <summary>
        /// Copies the internal module's rated range into the caller's gauge. An incorrect response
        /// is logged, yet its Result is still used. If any step throws, the exception is logged and
        /// fields already written stay set.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            lock (locker)
            {
                try
                {
                    iResponse<Selbera.Domain.Mechanics.PressureRange> val = DeviceInstance.GetPressureRange(PressureModelType.Internal, RangeType.Rated);
                    if (!val.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(val.GetContent()));
                    }
                    gauge.RangeHigh = val.Result.UpperValue;
                    gauge.RangeLow = val.Result.LowerValue;
                    gauge.RangeUnit = val.Result.Unit.Display;
                    // PressureRange is rebuilt from the gauge fields, so the unit is round-tripped
                    // through its Display text and must be accepted by Unit.Parse.
                    PressureRange = new Selbera.Domain.Mechanics.PressureRange(gauge.RangeLow, gauge.RangeHigh, Unit.Parse(gauge.RangeUnit));
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }

        /// <summary>
        /// The device serial number is cached in SerialNumber and returned. After an exception the
        /// cache is cleared to an empty string.
        /// </summary>
        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                try
                {
                    iResponse<string> response = DeviceInstance.GetSerialNumber();

                    if (!response.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(response.GetContent()));
                    }

                    SerialNumber = response.Result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    SerialNumber = string.Empty;
                }
                return SerialNumber;
            }
        }

        /// <summary>
        /// Does nothing when construction left DeviceInstance null.
        /// </summary>
        internal override void Open()
        {
            if (DeviceInstance != null)
            {
                DeviceInstance.Open();
            }
        }
        /// <summary>
        /// The device is opened again unless it is on a BLE connection that is already open; any
        /// other transport is opened each time. The new name only reaches SerialPort, which is set
        /// after the device has been opened.
        /// </summary>
        internal override void Open(string portName)
        {
            if (DeviceInstance != null && (!(DeviceInstance.CommInstance.Settings is BLECommSettings) || !DeviceInstance.CommInstance.IsOpen))
            {
                DeviceInstance.Open();
            }
            if (SerialPort != null)
                SerialPort.PortName = portName;

        }

        /// <summary>
        /// Both closes share one try block, so an exception from SerialPort.Close skips closing the
        /// device.
        /// </summary>
        internal override void Close()
        {
            try
            {
                if (SerialPort != null)
                {
                    SerialPort.Close();
                }
                if (DeviceInstance != null)
                {
                    DeviceInstance.Close();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

        }

        /// <summary>
        /// The port is closed, given the new rate and reopened. A failure at any step is logged and
        /// can leave the port closed.
        /// </summary>
        internal override void ModifyBaudRate(int BaudRate)
        {
            try
            {
                SerialPort.Close();
                SerialPort.BaudRate = BaudRate;
                SerialPort.Open();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Only sets the property. Unlike ModifyBaudRate, it does not close or reopen the port.
        /// </summary>
        internal override void SetBaudRate(int baudrate)
        {
            SerialPort.BaudRate = baudrate;
        }

        /// <summary>
        /// Tags the gauge so callers know it belongs to this device type.
        /// </summary>
        public override void SetGuageType(ref BrareLia.Model.Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.DPCEX_PGC;
        }

        /// <summary>
        /// Returns the device model string; an incorrect response is logged but its Result is still
        /// returned.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                iResponse<string> val = DeviceInstance.GetModel();
                if (!val.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(val.GetContent()));
                }
                return val.Result;
            }
        }

        /// <summary>
        /// A keyboard state of Close counts as locked. An Open state and a failed response both
        /// give false, so callers cannot tell a failure from unlocked.
        /// </summary>
        public override bool ReadZeroLockState()
        {
            lock (locker)
            {
                iResponse<OpenCloseState> val = DeviceInstance.GetKeyboardState();
                if (val.IsCorrect)
                {
                    if (val.Result == OpenCloseState.Close)
                        return true;
                    else
                        return false;
                }
                return false;
            }
        }

        /// <summary>
        /// true maps to Close and false to Open. The result is whether the device accepted the
        /// request.
        /// </summary>
        public override bool SetZeroLockState(bool isLock)
        {
            lock (locker)
            {
                OpenCloseState state = isLock ? OpenCloseState.Close : OpenCloseState.Open;
                iResponse response = DeviceInstance.SetKeyboardState(state);
                return response.IsCorrect;
            }
        }

        /// <summary>
        /// Zeroes the External module, then locks. The nested call to SetZeroLockState takes the
        /// same lock again, which C# allows on the owning thread. The result is true only when both
        /// steps succeed.
        /// </summary>
        public override bool SetZero()
        {
            lock (locker)
            {
                PressureModelType pressureModelType = PressureModelType.External;
                iResponse response = DeviceInstance.PressureZero(pressureModelType);

                if (response.IsCorrect)
                {
                    return SetZeroLockState(true);
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Unlike Close, the serial port is closed only while Online; the device is closed whenever
        /// it exists.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (SerialPort != null && SerialPort.Online)
                {
                    SerialPort.Close();
                }
                if (DeviceInstance != null)
                {
                    DeviceInstance.Close();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// No channel ranges are reported for this device; callers get an empty dictionary.
        /// </summary>
        public override Dictionary<LogIIChannelType, LogIIChannelRange> ReadChannelRange()
        {
            return new Dictionary<LogIIChannelType, LogIIChannelRange>();
        }

        /// <summary>
        /// Channel selection is left to MachineBase.
        /// </summary>
        public override bool SetChannelList(List<LogIIChannelType> channelTypes)
        {
            return base.SetChannelList(channelTypes);
        }

        /// <summary>
        /// One GetLiveData call supplies all module channels. Each one is added only when its
        /// module is present, has baseInfo and reports online. Any exception discards channels
        /// already collected and returns an empty dictionary.
        /// </summary>
        public override Dictionary<LogIIChannelType, ValueAndUnit> ReadChannelValue()
        {
            lock (locker)
            {
                try
                {
                    Dictionary<LogIIChannelType, ValueAndUnit> dic = new Dictionary<LogIIChannelType, ValueAndUnit>();

                    LiveDataCalibrator data = DeviceInstance.GetLiveData();

                    // Each value is rounded to its own Decimals by formatting and parsing back:
                    // 1.23456 with Decimals 2 becomes "F2" → "1.23" → 1.23.
                    if (data.Atmosphere != null && data.Atmosphere.baseInfo != null && data.Atmosphere.baseInfo.mbIsOnline)
                        dic.Add(LogIIChannelType.ATM, new ValueAndUnit(double.Parse(string.Format("{0:F"+data.Atmosphere.baseInfo.mcsPv.Decimals.ToString()+"}", data.Atmosphere.baseInfo.mcsPv.Value)), data.Atmosphere.baseInfo.mcsPv.UnitName));
                    if (data.PressureInternal != null && data.PressureInternal.baseInfo != null && data.PressureInternal.baseInfo.mbIsOnline)
                        dic.Add(LogIIChannelType.IPM, new ValueAndUnit(double.Parse(string.Format("{0:F" + data.PressureInternal.baseInfo.mcsPv.Decimals.ToString() + "}", data.PressureInternal.baseInfo.mcsPv.Value)), data.PressureInternal.baseInfo.mcsPv.UnitName));

                    if (data.PressureExternalA != null && data.PressureExternalA.baseInfo != null && data.PressureExternalA.baseInfo.mbIsOnline)
                        dic.Add(LogIIChannelType.EPMA, new ValueAndUnit(double.Parse(string.Format("{0:F" + data.PressureExternalA.baseInfo.mcsPv.Decimals.ToString() + "}", data.PressureExternalA.baseInfo.mcsPv.Value)), data.PressureExternalA.baseInfo.mcsPv.UnitName));
                    if (data.PressureExternalB != null && data.PressureExternalB.baseInfo != null && data.PressureExternalB.baseInfo.mbIsOnline)
                        dic.Add(LogIIChannelType.EPMB, new ValueAndUnit(double.Parse(string.Format("{0:F" + data.PressureExternalB.baseInfo.mcsPv.Decimals.ToString() + "}", data.PressureExternalB.baseInfo.mcsPv.Value)), data.PressureExternalB.baseInfo.mcsPv.UnitName));

                    if (data.PressureDiff != null && data.PressureDiff.baseInfo != null && data.PressureDiff.baseInfo.mbIsOnline)
                        dic.Add(LogIIChannelType.DPM, new ValueAndUnit(double.Parse(string.Format("{0:F" + data.PressureDiff.baseInfo.mcsPv.Decimals.ToString() + "}", data.PressureDiff.baseInfo.mcsPv.Value)), data.PressureDiff.baseInfo.mcsPv.UnitName));

                    if (data.Electric != null && data.Electric.baseInfo != null && data.Electric.baseInfo.mbIsOnline)
                        dic.Add(LogIIChannelType.EM_ELEC, new ValueAndUnit(double.Parse(string.Format("{0:F" + data.Electric.baseInfo.mcsPv.Decimals.ToString() + "}", data.Electric.baseInfo.mcsPv.Value)), data.Electric.baseInfo.mcsPv.UnitName));

                    // Temperature uses a separate request, is added unrounded in ℃, and is left
                    // out when the response is not correct.
                    iResponse<double> temperatureResponse = DeviceInstance.GetTemperatureValue();
                    if (temperatureResponse.IsCorrect)
                    {
                        dic.Add(LogIIChannelType.TEMP, new ValueAndUnit(temperatureResponse.Result, "℃"));
                    }

                    return dic;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return new Dictionary<LogIIChannelType, ValueAndUnit>();
                }
            }
        }
    }
}
