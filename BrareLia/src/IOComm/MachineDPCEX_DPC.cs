/*
 * Adapts a DPCEX device to the MachineBase contract by forwarding each read, write and control
 * call to a DPCEXDocumentorDevice. One constructor builds a serial port from the shared port
 * settings through Initialize and then creates the device on that port name, with timeouts from
 * GlobalParameters. The other constructor wraps an existing comm client with fixed timeouts and
 * leaves SerialPort unset. The device request methods run under one lock object. Each reply is
 * checked with IsCorrect and then turned into an empty or false result or passed through as it is,
 * and most failures are logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using BrareLia.DataAccess;
using BrareLia.Base;

using Selbera.Comm.Core;
using Selbera.Comm.Devices;
using Selbera.Comm.Data.Common;

using Selbera.Domain;
using Selbera.Domain.Mechanics;

using BrareLia.Configuration;

using DPCEX = Selbera.Comm.Devices.DPCEX;



namespace BrareLia.IOComm
{
    public class MachineDPCEX_DPC : MachineBase
    {
        /// <summary>
        /// With no serial port, as after the comm-client constructor, this reads false and writes
        /// are dropped.
        /// </summary>
        public override bool AbortIOComm
        {
            get
            {
                if (SerialPort == null) return false;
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
        public Selbera.Comm.Devices.DPCEXDocumentorDevice DeviceInstance
        {
            get;
            set;
        }

        /// <summary>
        /// Serializes device requests so calls from different threads don't interleave on the link;
        /// Open, Close, Dispose and the baud-rate methods don't take it.
        /// </summary>
        readonly object locker = new object();

        /// <summary>
        /// Initialize must run first because it creates SerialPort; the portName and baudrate
        /// passed here then override what Initialize took from the settings. If any step throws,
        /// the exception is only logged and the object is left partly built, so DeviceInstance may
        /// stay null.
        /// </summary>
        public MachineDPCEX_DPC(String portName, int baudrate)
        {
            try
            {
                this.Initialize();

                this.SerialPort.PortName = portName;
                this.SerialPort.BaudRate = baudrate;
                this.PortName = portName;

                DeviceInstance = new DPCEXDocumentorDevice(this.SerialPort.PortName);
                if (this.PortSetting != null)
                {
                    LogWrapper.Debug(String.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}",
                                                    portName,
                                                    baudrate,
                                                    this.PortSetting.Parity.ToString(),
                                                    this.PortSetting.DataBits,
                                                    this.PortSetting.StopBits.ToString()));
                }
                // Request, idle-receive and retry settings all come from GlobalParameters, unlike
                // the fixed values used by the other constructor.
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
        /// Wraps a comm client that is already built; the request and idle timeouts are fixed at
        /// 1000 ms and 500 ms. SerialPort and PortSetting are not set, so members that check
        /// SerialPort for null skip it.
        /// </summary>
        public MachineDPCEX_DPC(Selbera.Comm.Core.ICommClient commInstance)
        {
            try
            {
                DeviceInstance = new DPCEXDocumentorDevice(commInstance);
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
        /// Any exception, including one from a null DeviceInstance, is logged and reported as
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
        /// The baud rate falls back to 9600 when the "IOBaudRate" setting is missing or not an
        /// integer; for example "abc" gives 9600. Port number, parity, data bits and stop bits come
        /// from MainForm.PortSetting. Each call creates a new MySerialPort and subscribes
        /// CheckSerialPortConnection on that new instance.
        /// </summary>
        public override void Initialize()
        {
            this.PortSetting = MainForm.PortSetting;
            int baudrate;
            if (!int.TryParse(SystemSet.Instance["IOBaudRate"], out baudrate))
            {
                baudrate = 9600;
            }

            SerialPort = new MySerialPort(this.PortSetting.PortNumber, baudrate, this.PortSetting.Parity, this.PortSetting.DataBits, this.PortSetting.StopBits);
            SerialPort.WriteTimeout = 1000;
            SerialPort.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(CheckSerialPortConnection);
            this.PortName = this.PortSetting.PortNumber;
        }


        /// <summary>
        /// Formats the reading as "value:symbol"; for example a value of 101.3 with symbol kPa
        /// gives "101.3:kPa". The number uses the current culture's ToString.
        /// </summary>
        internal override string ReadPressure()
        {
            lock (locker)
            {
                //read P value
                var vio = DeviceInstance.GetPressure(DPCEX.PressureModelType.Pressure);
                // A failed request is logged and an empty string is returned.
                if (!vio.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(vio.GetContent(include_detail: true, typeName: true)));
                    return string.Empty;
                }
                return vio.Result.Value.ToString() + ":" + vio.Result.Unit.Symbol;
            }
        }
        /// <summary>
        /// Unlike ReadPressure, this returns vio.Result even when the reply is not correct, after
        /// logging, so callers get whatever Result holds for a failed request.
        /// </summary>
        public override Pressure GetPressure()
        {
            lock (locker)
            {
                //read P value
                var vio = DeviceInstance.GetPressure(DPCEX.PressureModelType.Pressure);
                if (!vio.IsCorrect)
                    LogWrapper.Exception(new Exception(vio.GetContent(include_detail: true, typeName: true)));
                return vio.Result;
            }
        }
        /// <summary>
        /// Reads the diagnostic atmospheric temperature and returns it in the same "value:symbol"
        /// form, or an empty string on a failed reply.
        /// </summary>
        internal override string ReadTemperature()
        {
            lock (locker)
            {
                //read T value
                var vio = DeviceInstance.GetDiagnosticATMTemperature();
                if (!vio.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(vio.GetContent(include_detail: true, typeName: true)));
                    return string.Empty;
                }
                return vio.Result.Value.ToString() + ":" + vio.Result.Unit.Symbol;
            }
        }

        /// <summary>
        /// Reads the sensor range of the pressure channel into the gauge and rebuilds PressureRange
        /// from it. A failed reply is logged but Result is still read. Any exception there, or from
        /// Unit.Parse, is caught and logged, which can leave the gauge partly updated and
        /// PressureRange unchanged.
        /// </summary>
        internal override void ReadPressureRange(ref Model.Gauge gauge)
        {
            lock (locker)
            {
                try
                {
                    //read range P
                    var vio = DeviceInstance.GetPressureRange(DPCEX.PressureModelType.Pressure, DPCEX.RangeType.Sensor);
                    if (!vio.IsCorrect)
                        LogWrapper.Exception(new Exception(vio.GetContent(include_detail: true, typeName: true)));
                    gauge.RangeHigh = vio.Result.UpperValue;
                    gauge.RangeLow = vio.Result.LowerValue;
                    gauge.RangeUnit = vio.Result.Unit.Display;

                    // Parses the gauge's display text back into a Unit, so PressureRange is built
                    // from exactly the values just stored on the gauge.
                    this.PressureRange = new PressureRange(gauge.RangeLow, gauge.RangeHigh, Unit.Parse(gauge.RangeUnit));
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }
        /// <summary>
        /// Stores the serial number in SerialNumber and returns it; after an exception both become
        /// an empty string.
        /// </summary>
        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                try
                {
                    //read SNR
                    var vio = DeviceInstance.GetSerialNumber();
                    if (!vio.IsCorrect)
                        LogWrapper.Exception(new Exception(vio.GetContent(include_detail: true, typeName: true)));
                    this.SerialNumber = vio.Result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    this.SerialNumber = string.Empty;
                }

                return this.SerialNumber;
            }
        }

        internal override void Open()
        {
            if (DeviceInstance != null)
            {
                DeviceInstance.Open();
            }
        }
        internal override void Open(String portName)
        {
            // Connections with BLE settings are opened only when not already open; every other
            // connection kind calls Open unconditionally.
            if (DeviceInstance != null && (!(DeviceInstance.CommInstance.Settings is Selbera.Comm.Core.BLECommSettings) || DeviceInstance.CommInstance.IsOpen == false))
            {
                DeviceInstance.Open();
            }

            // The port name is written to SerialPort only after the device has been opened.
            if (this.SerialPort != null) this.SerialPort.PortName = portName;
        }
        /// <summary>
        /// The serial port is closed before the device; both are in one try, so an exception from
        /// SerialPort.Close skips DeviceInstance.Close.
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
        /// The port is closed, changed and reopened in that order so the new rate takes effect on
        /// the open link. A failure at any step is only logged and can leave the port closed.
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
        /// Only sets the property, without the close and reopen that ModifyBaudRate does.
        /// </summary>
        internal override void SetBaudRate(int baudrate)
        {
            SerialPort.BaudRate = baudrate;
        }

        public override void SetGuageType(ref Model.Gauge gauge)
        {
            gauge.DeviceType = BizLogic.DeviceTypeEnum.DPCEX_DPC;
        }

        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                //read model
                var vio = DeviceInstance.GetModel();
                if (!vio.IsCorrect)
                    LogWrapper.Exception(new Exception(vio.GetContent(include_detail: true, typeName: true)));
                return vio.Result;
            }
        }

        /// <summary>
        /// A keyboard state of Close means locked and gives true. Open and a failed read both give
        /// false, so the two can't be told apart here.
        /// </summary>
        public override bool ReadZeroLockState()
        {
            lock (locker)
            {
                //read keyboard state
                var vio = DeviceInstance.GetKeyboardState();
                if (vio.IsCorrect)
                {
                    return (vio.Result == OpenCloseState.Close) ? true : false;
                }
                return false;
            }
        }

        /// <summary>
        /// true maps to Close and false to Open; a failed write returns false without logging.
        /// </summary>
        public override bool SetZeroLockState(bool isLock)
        {
            lock (locker)
            {
                var vio = isLock ? OpenCloseState.Close : OpenCloseState.Open;
                var result = DeviceInstance.SetKeyboardState(vio);
                return result.IsCorrect;
            }
        }

        /// <summary>
        /// Zeros the ExternalA pressure model and, on success, locks the keyboard. The result is
        /// that of the lock, so a successful zero followed by a failed lock returns false.
        /// </summary>
        public override bool SetZero()
        {
            lock (locker)
            {
                var model = DPCEX.PressureModelType.ExternalA;
                var value = DeviceInstance.PressureZero(model);
                if (value.IsCorrect)
                {
                    // SetZeroLockState takes the same lock again on this thread, which the C# lock
                    // allows because Monitor is reentrant.
                    return SetZeroLockState(true);
                }
                return false;
            }
        }

        /// <summary>
        /// 对象销毁
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Unlike Close, the serial port is closed only when it reports Online.
                if (this.SerialPort != null && SerialPort.Online)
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
        /// No channel ranges are read from this device; callers always get an empty dictionary.
        /// </summary>
        public override Dictionary<LogIIChannelType, LogIIChannelRange> ReadChannelRange()
        {
            return new Dictionary<LogIIChannelType, LogIIChannelRange>();
        }

        public override bool SetChannelList(List<LogIIChannelType> channelTypes)
        {
            return base.SetChannelList(channelTypes);
        }

        /// <summary>
        /// Takes one live-data snapshot and adds each channel only when its block and baseInfo
        /// exist and mbIsOnline is set. Each value is rounded to the device's Decimals by
        /// formatting and parsing it again. Any exception discards the partial results and returns
        /// an empty dictionary.
        /// </summary>
        public override Dictionary<LogIIChannelType, ValueAndUnit> ReadChannelValue()
        {
            lock (locker)
            {
                try
                {
                    Dictionary<LogIIChannelType, ValueAndUnit> result = new Dictionary<LogIIChannelType, ValueAndUnit>();
                    var liveData = this.DeviceInstance.GetLiveData();
                    // Rounding example: Value 12.3456 with Decimals 2 formats with "{0:F2}" as
                    // "12.35", which parses back to 12.35. Formatting and parsing both use the
                    // current culture.
                    if (liveData.Atmosphere != null && liveData.Atmosphere.baseInfo != null && liveData.Atmosphere.baseInfo.mbIsOnline)
                        result.Add(LogIIChannelType.ATM, new ValueAndUnit(double.Parse(String.Format("{0:F" + liveData.Atmosphere.baseInfo.mcsPv.Decimals.ToString() + "}", liveData.Atmosphere.baseInfo.mcsPv.Value)), liveData.Atmosphere.baseInfo.mcsPv.UnitName));
                    if (liveData.PressureExternalA != null && liveData.PressureExternalA.baseInfo != null && liveData.PressureExternalA.baseInfo.mbIsOnline)
                        result.Add(LogIIChannelType.EPMA, new ValueAndUnit(double.Parse(String.Format("{0:F" + liveData.PressureExternalA.baseInfo.mcsPv.Decimals.ToString() + "}", liveData.PressureExternalA.baseInfo.mcsPv.Value)), liveData.PressureExternalA.baseInfo.mcsPv.UnitName));
                    if (liveData.PressureExternalB != null && liveData.PressureExternalB.baseInfo != null && liveData.PressureExternalB.baseInfo.mbIsOnline)
                        result.Add(LogIIChannelType.EPMB, new ValueAndUnit(double.Parse(String.Format("{0:F" + liveData.PressureExternalB.baseInfo.mcsPv.Decimals.ToString() + "}", liveData.PressureExternalB.baseInfo.mcsPv.Value)), liveData.PressureExternalB.baseInfo.mcsPv.UnitName));
                    if (liveData.PressureDiff != null && liveData.PressureDiff.baseInfo != null && liveData.PressureDiff.baseInfo.mbIsOnline)
                        result.Add(LogIIChannelType.DPM, new ValueAndUnit(double.Parse(String.Format("{0:F" + liveData.PressureDiff.baseInfo.mcsPv.Decimals.ToString() + "}", liveData.PressureDiff.baseInfo.mcsPv.Value)), liveData.PressureDiff.baseInfo.mcsPv.UnitName));
                    if (liveData.Electric != null && liveData.Electric.baseInfo != null && liveData.Electric.baseInfo.mbIsOnline)
                        result.Add(LogIIChannelType.EM_ELEC, new ValueAndUnit(double.Parse(String.Format("{0:F" + liveData.Electric.baseInfo.mcsPv.Decimals.ToString() + "}", liveData.Electric.baseInfo.mcsPv.Value)), liveData.Electric.baseInfo.mcsPv.UnitName));
                    if (liveData.ElectricS != null && liveData.ElectricS.baseInfo != null && liveData.ElectricS.baseInfo.mbIsOnline)
                        result.Add(LogIIChannelType.EM_ELES, new ValueAndUnit(double.Parse(String.Format("{0:F" + liveData.ElectricS.baseInfo.mcsPv.Decimals.ToString() + "}", liveData.ElectricS.baseInfo.mcsPv.Value)), liveData.ElectricS.baseInfo.mcsPv.UnitName));
                    if (liveData.RTDTemperature != null && liveData.RTDTemperature.baseInfo != null && liveData.RTDTemperature.baseInfo.mbIsOnline)
                        result.Add(LogIIChannelType.RTDA, new ValueAndUnit(double.Parse(String.Format("{0:F" + liveData.RTDTemperature.baseInfo.mcsPv.Decimals.ToString() + "}", liveData.RTDTemperature.baseInfo.mcsPv.Value)), liveData.RTDTemperature.baseInfo.mcsPv.UnitName));
                    if (liveData.TCTemperature != null && liveData.TCTemperature.baseInfo != null && liveData.TCTemperature.baseInfo.mbIsOnline)
                        result.Add(LogIIChannelType.TCA, new ValueAndUnit(double.Parse(String.Format("{0:F" + liveData.TCTemperature.baseInfo.mcsPv.Decimals.ToString() + "}", liveData.TCTemperature.baseInfo.mcsPv.Value)), liveData.TCTemperature.baseInfo.mcsPv.UnitName));
                    //read T value
                    var vio = DeviceInstance.GetTemperatureValue();
                    // TEMP comes from a separate request and is added only when that reply is
                    // correct, always with the unit "℃".
                    if (vio.IsCorrect)
                    {
                        result.Add(LogIIChannelType.TEMP, new ValueAndUnit(vio.Result, "℃"));
                    }
                    return result;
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
