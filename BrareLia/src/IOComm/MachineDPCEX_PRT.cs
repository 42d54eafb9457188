/*
 * Connects a DPCEX data logger to the MachineBase interface through a serial port. The constructor
 * calls Initialize, which builds SerialPort from MainForm.PortSetting and a stored baud rate, then
 * creates DeviceInstance on the port name and copies the retry and timeout policy from
 * GlobalParameters. Pressure, temperature, range, serial number, keyboard lock, zeroing, channel
 * and file methods each make one or more DeviceInstance requests while holding locker. Each reply
 * is checked with IsCorrect and, on failure, logged through LogWrapper. Some methods then return
 * empty, false or 0, while others still return the reply's Result.
 */
using System;
using System.Collections.Generic;
using Selbera.Comm.Devices;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using Selbera.Comm.Data;
using Selbera.Comm.Devices.DPCEX;

namespace BrareLia.IOComm
{
    public class MachineDPCEX_PRT : MachineBase
    {
        /// <summary>
        /// Reads and writes go straight to SerialPort, so using this before Initialize has set
        /// SerialPort throws a NullReferenceException.
        /// </summary>
        public override bool AbortIOComm
        {
            get
            {
                return this.SerialPort.AbortIOComm;
            }
            set
            {
                this.SerialPort.AbortIOComm = value;
            }
        }

        public override BrareLia.Configuration.SerialPortSetting PortSetting
        {
            get;
            set;
        }

        public override MySerialPort SerialPort
        {
            get;
            set;
        }

        /// <summary>
        /// Guards device traffic: each method that exchanges requests with DeviceInstance holds
        /// this lock, so those request and reply pairs from different threads never interleave on
        /// the port.
        /// </summary>
        private readonly object locker = new object();
        /// <summary>
        /// Replaced by Open(string) with a new instance on the new port. The constructor and
        /// Open(string) set the same three Policy values, so any other code that creates a device
        /// must also set them.
        /// </summary>
        public DPCEXDataLoggerDevice DeviceInstance
        {
            get;
            set;
        }

        /// <summary>
        /// Construction is forgiving: any exception is logged and swallowed. If
        /// MainForm.PortSetting is null, Initialize throws at its first use of PortSetting, and the
        /// object is left without a SerialPort or DeviceInstance.
        /// </summary>
        public MachineDPCEX_PRT(string portName, int baudrate)
        {
            try
            {
                // Must run first because it creates SerialPort, which the next two lines modify.
                this.Initialize();
                // Overrides the port and baud rate that Initialize took from PortSetting and the
                // stored setting, so the constructor arguments win. For example, a stored value of
                // 19200 is replaced by a baudrate argument of 9600.
                this.SerialPort.PortName = portName;
                this.SerialPort.BaudRate = baudrate;
                this.PortName = portName;
                // The device is built from SerialPort.PortName, which now holds the portName
                // argument.
                this.DeviceInstance = new DPCEXDataLoggerDevice(this.SerialPort.PortName);
                // PortSetting was already dereferenced inside Initialize, so at this point it is
                // not null. If it were null, the exception would have skipped this line. The check
                // only protects the debug log.
                if (this.PortSetting != null)
                {
                    LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", new object[]
					{
						portName,
						baudrate,
                        this.PortSetting.Parity.ToString(),
                        this.PortSetting.DataBits,
                        this.PortSetting.StopBits.ToString()
					}));
                }
                // RequestDelauMs, ReceiveDelayMs and TryCount are read once here, so later changes
                // to GlobalParameters reach only devices created afterwards by Open(string).
                this.DeviceInstance.Policy.RequestTimeOut = BrareLia.Base.GlobalParameters.RequestDelauMs;
                this.DeviceInstance.Policy.ReceiveIdleTimeOut = BrareLia.Base.GlobalParameters.ReceiveDelayMs;
                this.DeviceInstance.Policy.TryCount = BrareLia.Base.GlobalParameters.TryCount;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Returns false both when the device answers that it is absent and when the query throws,
        /// so callers cannot tell the two cases apart.
        /// </summary>
        public override bool IsExist()
        {
            lock (this.locker)
            {
                try
                {
                    return this.DeviceInstance.IsExist();
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Sets PortSetting, SerialPort and PortName together, and registers
        /// CheckSerialPortConnection on the new port. Calling it again creates a new SerialPort and
        /// registers the handler on that one.
        /// </summary>
        public override void Initialize()
        {
            this.PortSetting = MainForm.PortSetting;
            int baudRate;
            // The stored "IOBaudRate" text is parsed as an integer. If parsing fails, 9600 is
            // used: "abc" or an empty value gives 9600, and "19200" gives 19200.
            if (!int.TryParse(BrareLia.DataAccess.SystemSet.Instance["IOBaudRate"], out baudRate))
            {
                baudRate = 9600;
            }

            // Port number, parity, data bits and stop bits come from PortSetting, and the baud
            // rate comes from the parsed setting. The write timeout is fixed at 1000.
            this.SerialPort = new MySerialPort(this.PortSetting.PortNumber, baudRate, this.PortSetting.Parity, this.PortSetting.DataBits, this.PortSetting.StopBits)
            {
                WriteTimeout = 1000
            };
            // Registered on the port object created just above, so the handler is bound to this
            // SerialPort instance only.
            this.SerialPort.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(this.CheckSerialPortConnection);
            this.PortName = this.PortSetting.PortNumber;
        }

        /// <summary>
        /// Reads the PressureValue4 pressure and formats it as value, colon, unit symbol. For
        /// example, a Value of 101.3 with Symbol "kPa" gives "101.3:kPa". Value.ToString uses the
        /// current culture.
        /// </summary>
        internal override string ReadPressure()
        {
            lock (locker)
            {
                var value = DeviceInstance.GetPressure(PressureModelType.PressureValue4);
                // A failed reply is logged and gives an empty string.
                if (!value.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(value.GetContent()));
                    return string.Empty;
                }
                return value.Result.Value.ToString() + ":" + value.Result.Unit.Symbol;
            }
        }

        /// <summary>
        /// Asks for the same PressureValue4 reading as ReadPressure but returns the Pressure
        /// object. When the reply is not correct, the failure is logged and Result is still
        /// returned as the device result holds it.
        /// </summary>
        public override Pressure GetPressure()
        {
            lock (locker)
            {
                var value = DeviceInstance.GetPressure(PressureModelType.PressureValue4);
                if (!value.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(value.GetContent()));
                }

                return value.Result;
            }
        }
        /// <summary>
        /// Reads the diagnostic atmospheric temperature and formats it the same way as
        /// ReadPressure, for example 23.5 and "°C" gives "23.5:°C".
        /// </summary>
        internal override string ReadTemperature()
        {
            lock (locker)
            {
                var value = DeviceInstance.GetDiagnosticATMTemperature();
                if (!value.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(value.GetContent()));
                    return string.Empty;
                }
                return value.Result.Value.ToString() + ":" + value.Result.Unit.Symbol;
            }
        }

        /// <summary>
        /// Fills the gauge's high, low and unit fields from the device's diagnostic range for
        /// PressureValue1. It then rebuilds the inherited PressureRange from those gauge fields.
        /// </summary>
        internal override void ReadPressureRange(ref BrareLia.Model.Gauge gauge)
        {
            lock (locker)
            {
                try
                {
                    // The range is read for PressureValue1, while ReadPressure and GetPressure
                    // read PressureValue4.
                    var value = this.DeviceInstance.GetPressureRange(PressureModelType.PressureValue1, RangeType.DiagnosticRange);
                    if (!value.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                    }
                    // Assignments happen one by one. If reading Result throws partway, the catch
                    // logs it and the gauge keeps whichever fields were already updated.
                    gauge.RangeHigh = value.Result.UpperValue;
                    gauge.RangeLow = value.Result.LowerValue;
                    gauge.RangeUnit = value.Result.Unit.Display;

                    // The unit makes a round trip through its Display text and Unit.Parse. If
                    // Parse throws, the gauge fields stay set but PressureRange keeps its old
                    // value.
                    PressureRange = new PressureRange(gauge.RangeLow, gauge.RangeHigh, Unit.Parse(gauge.RangeUnit));
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Stores the device serial number in the inherited SerialNumber and returns it. A
        /// non-correct reply is logged, but its Result is still stored.
        /// </summary>
        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                try
                {
                    var value = DeviceInstance.GetSerialNumber();
                    if (!value.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                    }
                    this.SerialNumber = value.Result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    // On an exception the stored SerialNumber is cleared, so a failed read does
                    // not leave an older number behind.
                    this.SerialNumber = string.Empty;
                }
                return this.SerialNumber;
            }
        }

        /// <summary>
        /// Opens only the device. Without a DeviceInstance, for example after a failed constructor,
        /// the call does nothing.
        /// </summary>
        internal override void Open()
        {
            if (this.DeviceInstance != null)
            {
                this.DeviceInstance.Open();
            }
        }

        internal override void Open(string portName)
        {
            // The name is set before the device is opened, and the device is rebuilt on it, so
            // the device opens the requested port.
            this.SerialPort.PortName = portName;
            if (this.DeviceInstance != null)
            {
                this.DeviceInstance.Close();
                this.DeviceInstance = new DPCEXDataLoggerDevice(portName);
                // The new instance starts with its own policy, so the timeouts and retry count are
                // set again before Open.
                this.DeviceInstance.Policy.RequestTimeOut = BrareLia.Base.GlobalParameters.RequestDelauMs;
                this.DeviceInstance.Policy.ReceiveIdleTimeOut = BrareLia.Base.GlobalParameters.ReceiveDelayMs;
                this.DeviceInstance.Policy.TryCount = BrareLia.Base.GlobalParameters.TryCount;
                this.DeviceInstance.Open();
            }
        }

        /// <summary>
        /// Closes the serial port first and then the device. If closing the port throws, the device
        /// close is skipped and the exception is logged.
        /// </summary>
        internal override void Close()
        {
            try
            {
                if (this.SerialPort != null)
                {
                    this.SerialPort.Close();
                }
                if (this.DeviceInstance != null)
                {
                    this.DeviceInstance.Close();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Closes the port, changes the rate, then reopens it so the port comes back open at the
        /// new rate. If any step throws, the error is logged and the port may stay closed.
        /// </summary>
        internal override void ModifyBaudRate(int BaudRate)
        {
            try
            {
                this.SerialPort.Close();
                this.SerialPort.BaudRate = BaudRate;
                this.SerialPort.Open();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Only stores the rate. An already open port is not closed and reopened here, unlike
        /// ModifyBaudRate.
        /// </summary>
        internal override void SetBaudRate(int baudrate)
        {
            this.SerialPort.BaudRate = baudrate;
        }

        /// <summary>
        /// Marks the gauge with the DPCEX_PTR device type, whatever the connected device reports.
        /// </summary>
        public override void SetGuageType(ref BrareLia.Model.Gauge gauge)
        {
            gauge.DeviceType = BrareLia.BizLogic.DeviceTypeEnum.DPCEX_PTR;
        }

        /// <summary>
        /// Returns the model string the device reports. A failed reply is logged and its Result is
        /// still returned.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                var res = this.DeviceInstance.GetModel();
                if (!res.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(res.GetContent()));
                }
                return res.Result;
            }
        }

        /// <summary>
        /// Reports whether the device keyboard is locked. A failed reply reads as unlocked (false),
        /// the same as a real Open state.
        /// </summary>
        public override bool ReadZeroLockState()
        {
            lock (locker)
            {
                var value = this.DeviceInstance.GetKeyboardState();
                if (value.IsCorrect)
                {
                    // The keyboard state Close means locked and returns true. Open means unlocked
                    // and returns false.
                    return value.Result == Selbera.Comm.Data.Common.OpenCloseState.Close ? true : false;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Maps isLock true to Close and false to Open, and returns only whether the device
        /// accepted the write. A failed write is not logged.
        /// </summary>
        public override bool SetZeroLockState(bool isLock)
        {
            lock (locker)
            {
                Selbera.Comm.Data.Common.OpenCloseState state = isLock ? Selbera.Comm.Data.Common.OpenCloseState.Close : Selbera.Comm.Data.Common.OpenCloseState.Open;
                var res = this.DeviceInstance.SetKeyboardState(state);
                return res.IsCorrect;
            }
        }

        /// <summary>
        /// Zeroes PressureValue1, and only after a successful zero locks the keyboard. Returns
        /// false if either step fails.
        /// </summary>
        public override bool SetZero()
        {
            lock (locker)
            {

                PressureModelType pressureModelType = PressureModelType.PressureValue1;
                var res = this.DeviceInstance.PressureZero(pressureModelType);
                if (res.IsCorrect)
                {
                    // SetZeroLockState takes locker again on the same thread. C# lock is
                    // re-entrant, so this nests without blocking.
                    return SetZeroLockState(true);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Unlike Close, the serial port is closed only while SerialPort.Online is true. The device
        /// is then closed whatever the port state.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.SerialPort != null && this.SerialPort.Online)
                {
                    this.SerialPort.Close();
                }
                if (this.DeviceInstance != null)
                {
                    this.DeviceInstance.Close();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Returns an empty dictionary on each call. No device request is made.
        /// </summary>
        public override Dictionary<LogIIChannelType, LogIIChannelRange> ReadChannelRange()
        {
            return new Dictionary<LogIIChannelType, LogIIChannelRange>();
        }
        /// <summary>
        /// Builds the list of channels the device reports, always putting EM_ELEC first. Device
        /// channel types are mapped to LogIIChannelType, and unmapped types are skipped.
        /// </summary>
        public override List<LogIIChannelType> ReadChannelList()
        {
            try
            {
                List<LogIIChannelType> channelTypes = new List<LogIIChannelType>();
                // Added before the device is queried, so every successful result starts with
                // EM_ELEC.
                channelTypes.Add(LogIIChannelType.EM_ELEC);
                lock (locker)
                {
                    // The device connection is closed and reopened before the channel query,
                    // inside the lock.
                    this.DeviceInstance.Close();
                    this.DeviceInstance.Open();
                    var value = DeviceInstance.GetChannelList();
                    if (!value.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                    }
                    // If the reply failed and Result is null, the foreach throws. The catch then
                    // returns an empty list, which means EM_ELEC is missing too.
                    foreach (var item in value.Result)
                    {
                        switch (item)
                        {
                            case ChannelType.EM_V:
                                channelTypes.Add(LogIIChannelType.EM_V);
                                break;
                            case ChannelType.EM_MV:
                                channelTypes.Add(LogIIChannelType.EM_MV);
                                break;
                            case ChannelType.EM_MA:
                                channelTypes.Add(LogIIChannelType.EM_MA);
                                break;
                            case ChannelType.EM_HZ:
                                channelTypes.Add(LogIIChannelType.EM_HZ);
                                break;
                            case ChannelType.EM_PULSE:
                                channelTypes.Add(LogIIChannelType.EM_PULSE);
                                break;
                            case ChannelType.EM_SW:
                                channelTypes.Add(LogIIChannelType.EM_SW);
                                break;
                            case ChannelType.EM_HART:
                                channelTypes.Add(LogIIChannelType.EM_HART);
                                break;
                            case ChannelType.TCA:
                                channelTypes.Add(LogIIChannelType.TCA);
                                break;
                            case ChannelType.TCB:
                                channelTypes.Add(LogIIChannelType.TCB);
                                break;
                            case ChannelType.EPMA:
                                channelTypes.Add(LogIIChannelType.EPMA);
                                break;
                            case ChannelType.EPMB:
                                channelTypes.Add(LogIIChannelType.EPMB);
                                break;
                            case ChannelType.DPM:
                                channelTypes.Add(LogIIChannelType.DPM);
                                break;
                            case ChannelType.IPM:
                                channelTypes.Add(LogIIChannelType.IPM);
                                break;
                            // One device channel gives two entries. For example, a device list of
                            // [ATM, TCA] gives [EM_ELEC, ATM, TEMP, TCA].
                            case ChannelType.ATM:
                                channelTypes.Add(LogIIChannelType.ATM);
                                channelTypes.Add(LogIIChannelType.TEMP);
                                break;
                            case ChannelType.RTDA:
                                channelTypes.Add(LogIIChannelType.RTDA);
                                break;
                            case ChannelType.RTDB:
                                channelTypes.Add(LogIIChannelType.RTDB);
                                break;
                            default:
                                break;
                        }
                    }
                    return channelTypes;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return new List<LogIIChannelType>();
            }
        }

        /// <summary>
        /// Maps the requested channels to device types and writes them. Returns true only if the
        /// device accepted the list, and false after any exception.
        /// </summary>
        public override bool SetChannelList(List<LogIIChannelType> channelTypes)
        {
            try
            {
                // Unknown, DTM, EMHA, EMHB, TEMP and EM_ELEC have no device type and are dropped.
                // For example, [EM_ELEC, ATM, TEMP, EM_V] is sent as [ATM, EM_V]. This matches
                // ReadChannelList, where device ATM expands to ATM and TEMP.
                List<ChannelType> channelTypess = new List<ChannelType>();
                foreach (var item in channelTypes)
                {
                    switch (item)
                    {
                        case LogIIChannelType.Unknown:
                            break;
                        case LogIIChannelType.TCA:
                            channelTypess.Add(ChannelType.TCA);
                            break;
                        case LogIIChannelType.TCB:
                            channelTypess.Add(ChannelType.TCB);
                            break;
                        case LogIIChannelType.RTDA:
                            channelTypess.Add(ChannelType.RTDA);
                            break;
                        case LogIIChannelType.RTDB:
                            channelTypess.Add(ChannelType.RTDB);
                            break;
                        case LogIIChannelType.DTM:
                            break;
                        case LogIIChannelType.EMHA:
                            break;
                        case LogIIChannelType.EMHB:
                            break;
                        case LogIIChannelType.EPMA:
                            channelTypess.Add(ChannelType.EPMA);
                            break;
                        case LogIIChannelType.EPMB:
                            channelTypess.Add(ChannelType.EPMB);
                            break;
                        case LogIIChannelType.DPM:
                            channelTypess.Add(ChannelType.DPM);
                            break;
                        case LogIIChannelType.IPM:
                            channelTypess.Add(ChannelType.IPM);
                            break;
                        case LogIIChannelType.ATM:
                            channelTypess.Add(ChannelType.ATM);
                            break;
                        case LogIIChannelType.TEMP:
                            break;
                        case LogIIChannelType.EM_V:
                            channelTypess.Add(ChannelType.EM_V);
                            break;
                        case LogIIChannelType.EM_MV:
                            channelTypess.Add(ChannelType.EM_MV);
                            break;
                        case LogIIChannelType.EM_MA:
                            channelTypess.Add(ChannelType.EM_MA);
                            break;
                        case LogIIChannelType.EM_SW:
                            channelTypess.Add(ChannelType.EM_SW);
                            break;
                        case LogIIChannelType.EM_PULSE:
                            channelTypess.Add(ChannelType.EM_PULSE);
                            break;
                        case LogIIChannelType.EM_HZ:
                            channelTypess.Add(ChannelType.EM_HZ);
                            break;
                        case LogIIChannelType.EM_HART:
                            channelTypess.Add(ChannelType.EM_HART);
                            break;
                        default:
                            break;
                    }
                }

                // The mapping above only builds a local list, so the lock is taken just for the
                // device write.
                lock (locker)
                {
                    var value = DeviceInstance.SetChannelList(channelTypess);
                    if (!value.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                    }
                    return value.IsCorrect;
                }

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Makes one measurement request and returns a fixed set of 17 channel keys filled from it,
        /// whatever channels are enabled.
        /// </summary>
        public override Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit> ReadChannelValue()
        {
            lock (locker)
            {
                try
                {
                    Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit> valueUnits = new Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit>();

                    // A failed reply is logged, and its Result is still read. If that throws, the
                    // catch returns an empty dictionary.
                    var value = DeviceInstance.GetMeasureValue();
                    if (!value.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                    }
                    var dc = value.Result;
                    // A null unit symbol is replaced with Unit.unknown.Symbol, so each entry
                    // carries some symbol text.
                    valueUnits.Add(LogIIChannelType.RTDA, new Selbera.Comm.Data.Common.ValueAndUnit(dc.TemperatureRTD1.Value, dc.TemperatureRTD1.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.RTDB, new Selbera.Comm.Data.Common.ValueAndUnit(dc.TemperatureRTD2.Value, dc.TemperatureRTD2.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.DTM, new Selbera.Comm.Data.Common.ValueAndUnit(dc.DifferenceTemperature.Value, dc.DifferenceTemperature.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.EPMA, new Selbera.Comm.Data.Common.ValueAndUnit(dc.PressureValueA.Value, dc.PressureValueA.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.EPMB, new Selbera.Comm.Data.Common.ValueAndUnit(dc.PressureValueB.Value, dc.PressureValueB.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.DPM, new Selbera.Comm.Data.Common.ValueAndUnit(dc.DifferenceTemperature.Value, dc.DifferenceTemperature.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.IPM, new Selbera.Comm.Data.Common.ValueAndUnit(dc.PressureValueI.Value, dc.PressureValueI.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.ATM, new Selbera.Comm.Data.Common.ValueAndUnit(dc.AtmosphereValue.Value, dc.AtmosphereValue.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.TEMP, new Selbera.Comm.Data.Common.ValueAndUnit(dc.AtmTemperature.Value, dc.AtmTemperature.Unit.Symbol ?? Unit.unknown.Symbol));
                    // All seven EM_ channel keys below, plus EM_ELEC, get the same Electricity
                    // value and unit.
                    valueUnits.Add(LogIIChannelType.EM_V, new Selbera.Comm.Data.Common.ValueAndUnit(dc.Electricity.Value, dc.Electricity.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.EM_MV, new Selbera.Comm.Data.Common.ValueAndUnit(dc.Electricity.Value, dc.Electricity.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.EM_MA, new Selbera.Comm.Data.Common.ValueAndUnit(dc.Electricity.Value, dc.Electricity.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.EM_SW, new Selbera.Comm.Data.Common.ValueAndUnit(dc.Electricity.Value, dc.Electricity.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.EM_PULSE, new Selbera.Comm.Data.Common.ValueAndUnit(dc.Electricity.Value, dc.Electricity.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.EM_HZ, new Selbera.Comm.Data.Common.ValueAndUnit(dc.Electricity.Value, dc.Electricity.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.EM_HART, new Selbera.Comm.Data.Common.ValueAndUnit(dc.Electricity.Value, dc.Electricity.Unit.Symbol ?? Unit.unknown.Symbol));
                    valueUnits.Add(LogIIChannelType.EM_ELEC, new Selbera.Comm.Data.Common.ValueAndUnit(dc.Electricity.Value, dc.Electricity.Unit.Symbol ?? Unit.unknown.Symbol));

                    return valueUnits;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return new Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit>();
                }
            }
        }

        #region 花费底气的方法
        /// <summary>
        /// Returns the number of files of the given manager type, DataLogger by default. A failed
        /// reply and an exception both give 0, the same as an empty store.
        /// </summary>
        public int GetFileCount(DataManagerType managerType = DataManagerType.DataLogger)
        {
            lock (locker)
            {
                try
                {
                    var value = DeviceInstance.GetFileCount(managerType);
                    if (value.IsCorrect)
                    {
                        return value.Result;
                    }
                    else
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                        return 0;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return 0;
                }
            }
        }
        /// <summary>
        /// Returns the data length of a named file. A failed reply is logged and its Result is
        /// still returned, and an exception gives 0.
        /// </summary>
        public int GetDataLength(DataManagerType managerType, string fileName)
        {
            lock (locker)
            {
                try
                {
                    var value = DeviceInstance.GetFileDataLength(managerType, fileName);
                    if (!value.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                    }
                    return value.Result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return 0;
                }
            }
        }
        /// <summary>
        /// Deletes one file by name and returns whether the device accepted the request.
        /// </summary>
        public bool DeleteFileByName(DataManagerType managerType, string fileName)
        {
            lock (locker)
            {
                try
                {
                    var value = DeviceInstance.DeleteFile(managerType, fileName);
                    if (!value.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                    }
                    return value.IsCorrect;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return false;
                }
            }
        }
        public bool DeleteAllFiles(DataManagerType managerType)
        {
            lock (locker)
            {
                try
                {
                    var value = DeviceInstance.DeleteAllFile(managerType);
                    if (!value.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                    }
                    // True only when the device accepted the delete, as in DeleteFileByName.
                    return value.IsCorrect;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns file entries from the device, or an empty list after an exception. A failed
        /// reply is logged and its Result is still returned.
        /// </summary>
        public List<DataLoggerFileInfo> GetDataLoggerFileInfos(int readCount, int readStart = 0)
        {
            lock (locker)
            {
                try
                {
                    // Arguments are passed start first and count second, which is the reverse of
                    // this method's parameter order. GetDataLoggerFileInfos(10) requests 10
                    // entries starting at 0.
                    var value = DeviceInstance.GetDataLoggerFileInfos(readStart, readCount);
                    if (!value.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(value.GetContent()));
                    }
                    return value.Result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return new List<DataLoggerFileInfo>();
                }
            }
        }
        /// <summary>
        /// Returns the device's data for one file with no IsCorrect check. An exception gives the
        /// default value of DataLoggerStruct.
        /// </summary>
        public DataLoggerStruct GetDataLoggerStruct(DataLoggerFileInfo fileInfo)
        {
            lock (locker)
            {
                try
                {
                    return DeviceInstance.GetDataLoggerDatas(fileInfo);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return default(DataLoggerStruct);
                }
            }
        }
        /// <summary>
        /// Works like GetDataLoggerFileInfos but for leak test files. Start and count are again
        /// passed start first.
        /// </summary>
        public List<LeakTestFileInfo> GetLeakTestFileInfos(int readCount, int readStart = 0)
        {
            lock (locker)
            {
                try
                {
                    var values = DeviceInstance.GetLeakTestFileInfos(readStart, readCount);
                    if (!values.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(values.GetContent()));
                    }
                    return values.Result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return new List<LeakTestFileInfo>();
                }
            }
        }
        /// <summary>
        /// Returns the leak test data for one file directly. An exception gives the default value
        /// of LeakTestStruct.
        /// </summary>
        public LeakTestStruct GetLeakTestDatas(LeakTestFileInfo fileInfo)
        {
            lock (locker)
            {
                try
                {
                    return DeviceInstance.GetLeakTestDatas(fileInfo);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return default(LeakTestStruct);
                }
            }
        }
        #endregion
    }
}
