/*
 * Adapts a pressure gauge to the shared machine interface. It covers readings of pressure,
 * temperature, range and serial number, zeroing and key locking, the device clock, units and the
 * on-device data logger. The serial constructor builds the port through Initialize and then a
 * command object over that port's settings, while the client constructor wraps an existing comm
 * client and creates no serial port. Each device request returns a response whose IsCorrect flag
 * decides the outcome: most methods turn a failure into an empty string, a default value, false or
 * a log entry, and GetTime throws. Device queries and commands are serialized on the shared locker
 * object.
 */
namespace BrareLia.IOComm
{
    using Selbera.Comm.Data.Common;
    using Selbera.Comm.Devices;
    using Selbera.Comm.Devices.DPG2;
    using Selbera.Domain;
    using Selbera.Domain.Mechanics;
    using Selbera.Domain.Thermology;
    using BrareLia;
    using BrareLia.Base;
    using BrareLia.BizLogic;
    using BrareLia.Configuration;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class DPG2Machine : MachineBase
    {
        /// <summary>
        /// Forwards to the serial port's abort flag. With no serial port, as after the client
        /// constructor, reads give false and writes are dropped.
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
                if (SerialPort != null) SerialPort.AbortIOComm = value;
            }
        }
        /// <summary>
        /// 延时等待锁
        /// </summary>
        public object locker = new object();
        /// <summary>
        /// 数据记录器类型
        /// </summary>
        public DataLoggerType DataLoggerType
        {
            get;
            set;
        }

        /// <summary>
        /// 标记当前DPG是否现在功能扩展状态（测试输出）输出一个对比压力信号
        /// </summary>
        public static bool TestState
        {
            get;
            set;
        }
        /// <summary>
        /// DPG2通讯对象
        /// </summary>
        public DPG2SCPIBase DeviceInstance
        {
            get;
            set;
        }
        /// <summary>
        /// 设置串口配置
        /// </summary>
        public override SerialPortSetting PortSetting
        {
            get;
            set;
        }
        /// <summary>
        /// 串口通讯对象
        /// </summary>
        public override MySerialPort SerialPort
        {
            get;
            set;
        }
        /// <summary>
        /// 建立一个新的串口连接
        /// DPG2 Construct Function
        /// </summary>
        /// <param name="portName">Serial port connected this meter's port name</param>
        /// <param name="baudrate">Baud rate of the serial port connected to this meter</param>
        public DPG2Machine(string portName, int baudrate)
        {
            // Initialize builds SerialPort from the global port settings and configured baud rate.
            // The caller's port name and baud rate then override those values.
            this.Initialize();
            this.SerialPort.PortName = portName;
            this.SerialPort.BaudRate = baudrate;
            this.PortName = portName;
            // The command object is built from the serial port's values after the overrides above,
            // so it opens the caller's port at the caller's baud rate. It is created only when no
            // instance is set yet.
            if (DeviceInstance == null)
            {
                DeviceInstance = new DPG2SCPI(SerialPort.PortName, SerialPort.BaudRate, SerialPort.DataBits, SerialPort.StopBits, SerialPort.Parity);
            }
            // Request timeout, receive idle timeout and retry count come from global parameters on
            // this path, unlike the fixed values used by the client constructor.
            DeviceInstance.Policy.RequestTimeOut = GlobalParameters.RequestDelauMs;
            DeviceInstance.Policy.ReceiveIdleTimeOut = GlobalParameters.ReceiveDelayMs;
            DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;

            // Logs the requested port name and baud rate with the parity, data bits and stop bits
            // from PortSetting, which Initialize has just assigned.
            if (this.PortSetting != null)
            {
                LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", portName, baudrate, this.PortSetting.Parity.ToString(), this.PortSetting.DataBits, this.PortSetting.StopBits.ToString()));
            }
        }

        /// <summary>
        /// Leaves SerialPort and DeviceInstance unset, so the port and device methods need one of
        /// them assigned before use.
        /// </summary>
        public DPG2Machine() { }

        /// <summary>
        /// Uses an existing comm client, and SerialPort stays null. Open(portName) therefore falls
        /// through to DeviceInstance.Open, and AbortIOComm reads false.
        /// </summary>
        public DPG2Machine(Selbera.Comm.Core.ICommClient commInstance)
        {
            try
            {
                // Any exception while building or configuring the command object is only logged.
                // DeviceInstance may then be null or keep its default timeouts.
                DeviceInstance = new DPG2SCPI(commInstance);
                // Fixed timeouts of 1000 and 500 replace the global request and receive values
                // used by the serial constructor; the retry count is still global.
                DeviceInstance.Policy.RequestTimeOut = 1000;
                DeviceInstance.Policy.ReceiveIdleTimeOut = 500;
                DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        internal override void Open()
        {
            // Opens only when closed, so a repeated call is harmless. SerialPort must already
            // exist, as it does after Initialize.
            if (!this.SerialPort.IsOpen)
            {
                this.SerialPort.Open();
            }
        }
        internal override void Open(string portName)
        {
            // With a serial port, an open port is closed first so the new name takes effect on
            // reopen. Without one, the command object opens its own link and portName is ignored.
            if (SerialPort != null)
            {
                if (this.SerialPort.IsOpen)
                {
                    this.Close();
                }
                this.SerialPort.PortName = portName;
                this.Open();
            }
            else if (DeviceInstance != null)
            {
                DeviceInstance.Open();
            }
        }
        internal override void Close()
        {
            try
            {
                // IsBLEConnect comes from the base class and picks which link to close: the
                // command object's own connection or the serial port. Errors are logged, not
                // thrown.
                if (IsBLEConnect)
                    DeviceInstance.Close();
                else
                    this.SerialPort.Close();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        internal override void ModifyBaudRate(int BaudRate)
        {
            try
            {
                // Close, change, reopen: the new rate applies to a live link. If reopening throws,
                // the error is logged and the port stays closed.
                this.SerialPort.Close();

                this.SerialPort.BaudRate = BaudRate;

                this.SerialPort.Open();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        internal override void SetBaudRate(int baudrate)
        {
            // Only stores the rate; an already open port is not reopened, so the change shows
            // after the next Open.
            this.SerialPort.BaudRate = baudrate;
        }
        /// <summary>
        /// Set gauge type
        /// </summary>
        /// <param name="gauge">Gauge</param>
        public override void SetGuageType(ref Model.Gauge gauge)
        {
            // Only tags the gauge's device type; no request is sent to the device.
            gauge.DeviceType = DeviceTypeEnum.DPG2;
            return;
        }
        /// <summary>
        /// 获取计量器类型
        /// </summary>
        /// <returns></returns>
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                string machineType = string.Empty;
                // The serial number and device type are read first, to record the gauge's type in
                // the profile file. The version read below is independent and supplies the return
                // value.
                string pressureCode = DeviceInstance.GetSN();
                //获取设备型号
                iResponse<string> sen = DeviceInstance.GetDevType();
                if (!string.IsNullOrEmpty(pressureCode)
                    && sen.IsCorrect)
                {
                    string type = sen.Result;
                    //做个临时添加，如果是ADT机器始终是685的设备类型
                    if (Base.Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, @"SoftwareAppType", "Type") == "ADT" || type.Equals("?"))
                    {
                        type = "Telveria685";
                    }
                    // The type is written under GaugeName keyed by serial number only when no
                    // entry exists yet. The first recorded type is kept for that serial number.
                    if (string.IsNullOrEmpty(Base.Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", pressureCode)))
                    {
                        Base.Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeName", pressureCode, type);
                    }
                }
                // The returned text is the version string, not the type above. It is empty when
                // the version request fails, whatever happened to the serial number and type
                // requests.
                iResponse<string> iRes = DeviceInstance.GetVersion();
                if (iRes.IsCorrect)
                {
                    machineType = iRes.Result;
                    //再来请求一次设备类型
                    if (machineType.Contains("DPG"))
                    {
                        DataLoggerType = DeviceInstance.GetDataLoggerType().Result;
                    }
                }
                return machineType;
            }

        }
        /// <summary>
        /// Read Pressure
        /// </summary>
        /// <returns>Value:Unit</returns>    
        internal override string ReadPressure()
        {
            lock (locker)
            {
                string pressure = string.Empty;
                try
                {
                    iResponse<Pressure> p = DeviceInstance.GetPressure();
                    if (p.IsCorrect)
                    {
                        // The result joins value and unit display with a colon; for example, a
                        // value of 12.5 with display "kPa" gives "12.5:kPa". A failed response or
                        // an exception gives an empty string.
                        pressure = p.Result.Value.ToString() + ":" + p.Result.Unit.Display;
                        return pressure;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                return pressure;
            }
        }

        /// <summary>
        /// Read Temperature
        /// </summary>
        /// <returns>Value</returns>    
        internal override string ReadTemperature()
        {
            lock (locker)
            {
                string temperature = string.Empty;
                try
                {
                    iResponse<Temperature> t = DeviceInstance.GetTemperature();
                    if (t.IsCorrect)
                    {
                        // Only the number is returned, with no unit. Failures and exceptions both
                        // give an empty string.
                        temperature = t.Result.Value.ToString();
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                return temperature;
            }
        }
        /// <summary>
        /// 获取当前的温度值
        /// </summary>
        /// <returns></returns>
        public override Temperature GetTemperature()
        {
            lock (locker)
            {
                // Starts as Temperature.Empty, which is returned when the response fails or the
                // request throws.
                Temperature value = Temperature.Empty;
                try
                {
                    iResponse<Temperature> t = DeviceInstance.GetTemperature();
                    if (t.IsCorrect)
                    {
                        value = t.Result;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                return value;
            }
        }
        /// <summary>
        /// Read Range
        /// </summary>
        internal override void ReadPressureRange(ref Model.Gauge gauge)
        {
            lock (locker)
            {
                // On failure the gauge keeps its previous range values, so callers cannot tell a
                // failed read from unchanged data.
                iResponse<PressureRange> pr = DeviceInstance.GetPressureRange();
                if (pr.IsCorrect)
                {
                    string pressure = pr.Result.LowerValue.ToString() + ":" + pr.Result.UpperValue.ToString() + ":" + pr.Result.Unit.Display;
                    // The gauge receives the upper and lower limits and the unit's display text
                    // from the response.
                    gauge.RangeHigh = pr.Result.UpperValue;
                    gauge.RangeLow = pr.Result.LowerValue;
                    gauge.RangeUnit = pr.Result.Unit.Display;
                }
            }
        }

        /// <summary>
        /// Read Code
        /// </summary>
        /// <returns>Code</returns>    
        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                // A successful serial number read wins. Otherwise the value comes from section
                // Model, key DPG2 of Data\DeviceConfig.ini under the application's startup folder.
                iResponse<string> sn = DeviceInstance.GetSerialNumber();
                if (sn.IsCorrect)
                {
                    return sn.Result;
                }
                return Base.Utilities.ReadINIValue(System.Windows.Forms.Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "DPG2");
            }

        }

        /// <summary>
        /// Read zero Lock state.
        /// </summary>
        /// <returns>True if locked.</returns>    
        public override bool ReadZeroLockState()
        {
            lock (locker)
            {
                iResponse<OpenCloseState> ocs =
                  DeviceInstance.GetKeyboardState();

                if (ocs.IsCorrect)
                {
                    // A closed keyboard state counts as locked. A failed read reports unlocked.
                    return ocs.Result == OpenCloseState.CLOSE;
                }
                return false;
            }
        }

        /// <summary>
        /// Set Zero Lock state
        /// </summary>
        /// <param name="isLock">Zero Lock</param>
        /// <returns>Action Result</returns>        
        public override bool SetZeroLockState(bool isLock)
        {
            lock (locker)
            {
                // Locking maps to CLOSE, the state that ReadZeroLockState reports as locked.
                OpenCloseState o = isLock ? OpenCloseState.CLOSE : OpenCloseState.OPEN;
                iResponse iRes = DeviceInstance.SetKeyboardState(o);
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// Set Pressure to Zero
        /// </summary>
        /// <returns>Action Result</returns> 
        public override bool SetZero()
        {
            lock (locker)
            {
                // Zeroing is followed by locking the keys. The result is false if zeroing failed;
                // otherwise it is the result of the lock command.
                iResponse iRes = DeviceInstance.PressureZero();
                if (iRes.IsCorrect)
                {
                    return this.SetZeroLockState(true);
                }
                return false;
            }
        }
        /// <summary>
        /// 销毁串口与通讯对象，释放内存
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // The serial port is closed only when it reports Online. The command object is
                // then closed as well; any exception from either is logged and swallowed.
                if (this.SerialPort != null && this.SerialPort.Online)
                {
                    this.SerialPort.Close();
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
        /// 初始化串口
        /// </summary>
        public override void Initialize()
        {
            // Reads the global port settings, which must be non-null here; their port number,
            // parity, data bits and stop bits shape the new port.
            PortSetting = MainForm.PortSetting;
            int baudrate;
            // The configured IOBaudRate is used when it parses as an integer. A missing or
            // non-numeric value falls back to 9600.
            if (!int.TryParse(DataAccess.SystemSet.Instance["IOBaudRate"], out baudrate))
            {
                baudrate = 9600;
            }
            SerialPort = new MySerialPort(PortSetting.PortNumber, baudrate, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits);
            SerialPort.WriteTimeout = 1000;
            // Attaches the base class's connection check to the new port, so each Initialize call
            // hooks a freshly created port.
            SerialPort.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(CheckSerialPortConnection);
            this.PortName = PortSetting.PortNumber;
        }
        /// <summary>
        /// 获取压力结构信息
        /// </summary>
        /// <returns></returns>
        public virtual Selbera.Comm.Devices.DPG2.PressureStruct ReadPressureStruct()
        {
            lock (locker)
            {
                try
                {
                    // Asks for every field of the structure. A failed response or an exception
                    // returns a default-constructed structure, and exceptions are logged only at
                    // debug level.
                    iResponse<PressureStruct> iRes = DeviceInstance.GetPressureStruct(PressureStructType.All);
                    if (iRes.IsCorrect)
                    {
                        return iRes.Result;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
                return new PressureStruct() { };
            }
        }
        public override bool IsDPGM()
        {
            return true;
        }
        /// <summary>
        /// 开始日志记录
        /// </summary>
        /// <param name="isStart"></param>
        /// <returns></returns>
        public override bool StartLogging(bool isStart)
        {
            lock (locker)
            {
                // Starting maps to OPEN. This is the reverse of SetZeroLockState, where true maps
                // to CLOSE.
                OpenCloseState o = isStart ? OpenCloseState.OPEN : OpenCloseState.CLOSE;

                iResponse iRes = DeviceInstance.SetDataloggerState(o);
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// 获取记录时间间隔
        /// </summary>
        /// <returns></returns>
        public double GetDataloggerInterval()
        {
            lock (locker)
            {
                iResponse<double> iRes = DeviceInstance.GetDataloggerInterval();
                if (iRes.IsCorrect)
                {
                    // Rounded to one decimal place; for example, 2.46 becomes 2.5. A failed read
                    // returns 0.
                    return Math.Round(iRes.Result, 1);
                }
            }
            return 0;
        }
        public override bool SetLoggingInterval(decimal interval)
        {
            lock (locker)
            {
                // The decimal interval is converted to double before sending.
                iResponse iRes = DeviceInstance.SetDataloggerInterval((double)interval);
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// Set current unit.
        /// </summary>
        /// <param name="unit">desired unit type name.</param>
        /// <returns>True Or False.</returns>
        public bool SetCurrentUnit(string unit)
        {
            lock (locker)
            {
                // The unit name is parsed, and the string form of the parsed unit's Value is what
                // the device receives. Failed responses are logged with their content and reported
                // as false.
                iResponse iRes = DeviceInstance.SetPressureUnit(Unit.Parse(unit).Value.ToString());
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// Set the temperature unit.
        /// </summary>
        /// <param name="temperature">"C" or "F".</param>
        /// <returns></returns>
        public bool SetTemperatureUnit(string temperature)
        {
            lock (locker)
            {
                // The text is sent as given, with no parsing or validation here.
                iResponse iRes = DeviceInstance.SetTemperatureUnit(temperature);
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// Set Datalogger Type.
        /// </summary>
        /// <param name="loggerType">Type.</param>
        /// <returns></returns>
        public virtual bool SetDataloggerType(DataLoggerType loggerType)
        {
            lock (locker)
            {
                // Same device call as SetDataLoggerType below, but this overridable variant logs
                // failed responses.
                iResponse iRes = DeviceInstance.SetDataLoggerType(loggerType);
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// Set Data Logger Show.
        /// </summary>
        /// <returns></returns>
        public bool SetDataLoggerShow()
        {
            lock (locker)
            {
                iResponse iRes = DeviceInstance.SetDataLoggerShow();
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// Set DataLogging Overrride State.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool SetDataLoggingOverrideState(bool state)
        {
            lock (locker)
            {
                // True maps to OPEN and false to CLOSE.
                OpenCloseState _state = state ? OpenCloseState.OPEN : OpenCloseState.CLOSE;
                iResponse iRes = DeviceInstance.SetDataLoggingOverrideState(_state);
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// Set Log state.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool SetLogging(OpenCloseState state)
        {
            lock (locker)
            {
                // Takes the state directly and logs failures, unlike StartLogging, which maps a
                // bool and does not log.
                iResponse iRes = DeviceInstance.SetDataloggerState(state);
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                return iRes.IsCorrect;
            }
        }
        public bool SetRTCDate(string rtcTime)
        {
            lock (locker)
            {
                // Convert.ToDateTime parses with the current culture. Unparsable text throws a
                // FormatException, which is not caught here. Only the date part is set by this
                // command.
                DateTime d = Convert.ToDateTime(rtcTime);
                iResponse iRes = DeviceInstance.SetSystemDate(d);
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                return iRes.IsCorrect;
            }
        }
        public override bool SetRTCTime(string rtcTime)
        {
            lock (locker)
            {
                // Same parsing as SetRTCDate; this command sets only the time of day.
                DateTime d = Convert.ToDateTime(rtcTime);
                iResponse iRes = DeviceInstance.SetSystemTime(d);
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                return iRes.IsCorrect;
            }
        }

        public override List<object> GetLoggingStatue()
        {
            lock (locker)
            {
                /*
                <Instrument State>
                * @(1 Digit : 0=Off, 1=On), 
                * @(2 Byte), 
                * @(3 Digit), 
                * @(4 Integer)
                */
                string[] array = new string[4];
                // The four entries are, in order: logging state as "1" or "0", the interval, the
                // space formatted by the data converter, and the data count. If the info request
                // fails, the list still has four entries, all null.
                iResponse<DataloggerFileInfo> iRes = DeviceInstance.GetDataloggerInfo();
                if (iRes.IsCorrect)
                {
                    // GetDataloggerState takes the same lock again, which the owning thread can do
                    // without blocking.
                    array[0] = this.GetDataloggerState() == OpenCloseState.OPEN ? "1" : "0";
                    array[1] = iRes.Result.LoggerInterval.ToString();
                    array[2] = Selbera.Domain.DataProcessing.DataConverter.DoubleToICString(iRes.Result.LoggerSpace);
                    array[3] = iRes.Result.DataCounts.ToString();
                }
                List<object> list = new List<object>();
                foreach (string str in array)
                {
                    list.Add(str);
                }
                return list;
            }
        }
       
        /// <summary>
        /// 获取系统中的日期+时间.
        /// </summary>
        /// <returns>yyyy-M-d H:m:s.</returns>
        public override string GetRTCTime()
        {
            lock (locker)
            {
                // Date and time come from two separate requests. The result is built only when
                // both succeed, and is an empty string otherwise.
                iResponse<DateTime> ird = DeviceInstance.GetSystemDate();

                iResponse<DateTime> irt = DeviceInstance.GetSystemTime();

                if (ird.IsCorrect && irt.IsCorrect)
                {
                    int year = ird.Result.Year;
                    int month = ird.Result.Month;
                    int day = ird.Result.Day;

                    int hour = irt.Result.Hour;
                    int minute = irt.Result.Minute;
                    int second = irt.Result.Second;
                    // Fields are not zero-padded, so single-digit months, days, hours, minutes and
                    // seconds appear as one digit.
                    return string.Format("{0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, minute, second);
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Delete the datalogging file.
        /// </summary>
        /// <returns></returns>
        public override bool DeleteLoggingFile()
        {
            lock (locker)
            {
                // Clears with PasswordType.All, the same as calling
                // ClearDataLogger(PasswordType.All).
                iResponse iRes = DeviceInstance.ClearDataLogger(PasswordType.All);
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// Get Data Logger Type.
        /// </summary>
        /// <returns></returns>
        public DataLoggerType GetDataLoggerType()
        {
            lock (locker)
            {
                iResponse<DataLoggerType> iRes = DeviceInstance.GetDataLoggerType();
                // The response's Result is returned without checking IsCorrect.
                return iRes.Result;
            }
        }

        /// <summary>
        /// Set datalogger type.
        /// </summary>
        /// <param name="loggerType">logging type.</param>
        /// <returns></returns>
        public bool SetDataLoggerType(DataLoggerType loggerType)
        {
            lock (locker)
            {
                // Non-virtual variant that reports the outcome without logging.
                iResponse iRes = DeviceInstance.SetDataLoggerType(loggerType);
                return iRes.IsCorrect;
            }
        }

        /// <summary>
        /// Get datalogger space.
        /// </summary>
        /// <returns></returns>
        public double GetDataLoggerSpace()
        {
            lock (locker)
            {
                iResponse<double> iRes = DeviceInstance.GetDataLoggerSpace();
                if (iRes.IsCorrect)
                {
                    return iRes.Result;
                }
                // NaN marks a failed read. Callers must test it with double.IsNaN, because NaN
                // never compares equal to itself.
                return double.NaN;
            }
        }

        /// <summary>
        /// Clear datalogger.
        /// </summary>
        /// <param name="passwordType">delete type.</param>
        /// <returns></returns>
        public bool ClearDataLogger(PasswordType passwordType)
        {
            lock (locker)
            {
                iResponse iRes = DeviceInstance.ClearDataLogger(passwordType);
                return iRes.IsCorrect;
            }
        }
        /// <summary>
        /// Get count of datalogger.
        /// </summary>
        /// <returns></returns> 
        public int GetFileCount()
        {
            lock (locker)
            {
                iResponse<DataloggerFileInfo> iRes = DeviceInstance.GetDataloggerInfo();
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                // The logger's end index is what this method returns as the count. A failed
                // response is logged before the result is read.
                return iRes.Result.LoggerEndIndex;
            }
        }
        public DataloggerFileInfo GetDataloggerInfo()
        {
            lock (locker)
            {
                iResponse<DataloggerFileInfo> iRes = DeviceInstance.GetDataloggerInfo();
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                // A failed response is logged, and its Result is still returned to the caller.
                return iRes.Result;
            }
        }
        /// <summary>
        /// Get datalogger state.
        /// </summary>
        /// <returns></returns> 
        public OpenCloseState GetDataloggerState()
        {
            lock (locker)
            {
                iResponse<OpenCloseState> iRes = DeviceInstance.GetDataloggerState();
                if (iRes.IsCorrect)
                {
                    return iRes.Result;
                }
                // A failed read is reported as CLOSE, so an unreachable device looks like one that
                // is not logging.
                return OpenCloseState.CLOSE;
            }
        }
        public List<Unit> GetPressureSupportUnit()
        {
            lock (locker)
            {
                // The result is copied into a new list, so callers get a non-null list, empty when
                // the response carries none.
                List<Unit> units = new List<Unit>();
                iResponse<List<Unit>> iRes = DeviceInstance.GetPressureSupportUnit();
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                if (iRes.Result != null)
                {
                    units.AddRange(iRes.Result);
                }
                return units;
            }
        }
        /// <summary>
        /// Get pressure Unit
        /// </summary>
        /// <returns>string</returns>
        public string GetPressureUnit()
        {
            lock (locker)
            {
                iResponse<Unit> iRes = DeviceInstance.GetPressureUnit();
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                Unit unit = iRes.Result;
                // Returns the unit's Symbol. A failed response is logged first, and its Result is
                // still used.
                return unit.Symbol;
            }
        }



        /// <summary>
        /// Data Logging Overrride State.
        /// </summary>
        /// <returns>Override state.</returns>
        public OpenCloseState GetDataLoggingOverrideState()
        {
            lock (locker)
            {
                iResponse<OpenCloseState> iRes = DeviceInstance.GetDataLoggingOverrideState();
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                // A failed response is logged, and its Result is still returned.
                return iRes.Result;
            }
        }
        /// <summary>
        /// Get Temperature Unit
        /// </summary>
        /// <returns>string</returns>
        public string GetTemperatureUnit()
        {
            lock (locker)
            {

                iResponse<Unit> iRes = DeviceInstance.GetTemperatureUnit();
                if (!iRes.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                }
                Unit unit = iRes.Result;
                // Returns the unit's Symbol, the same way as GetPressureUnit.
                return unit.Symbol;
            }
        }
        /// <summary>
        /// Get date and time
        /// </summary>        
        /// <returns>DateTime</returns>        
        public DateTime GetTime()
        {
            lock (locker)
            {
                DateTime curTime = DateTime.UtcNow;
                iResponse<DateTime> iResDateTime = DeviceInstance.GetSystemDate();
                if (!iResDateTime.IsCorrect)
                {
                    // Unlike the other getters, a failed date or time response throws, with the
                    // response content as the message.
                    throw new Exception(iResDateTime.GetContent(true, true));
                }
                iResponse<DateTime> iResTime = DeviceInstance.GetSystemTime();
                if (!iResTime.IsCorrect)
                {
                    throw new Exception(iResTime.GetContent(true, true));
                }
                if (iResDateTime.IsCorrect && iResTime.IsCorrect)
                {
                    // Combines the date from the first response and the time from the second, at
                    // whole-second precision, with the DateTime kind left unspecified.
                    curTime = new DateTime(iResDateTime.Result.Year, iResDateTime.Result.Month, iResDateTime.Result.Day,
                        iResTime.Result.Hour, iResTime.Result.Minute, iResTime.Result.Second);
                }
                return curTime;
            }
        }
        public DataloggerFileInfo GetDataloggerFileInfo(int index)
        {
            lock (locker)
            {
                try
                {
                    // Exceptions from this call are logged, and a default-constructed info object
                    // is returned instead.
                    DataloggerFileInfo fileInfo = DeviceInstance.GetDataLoggerFileInfo(index);
                    return fileInfo;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                return new DataloggerFileInfo() { };
            }
        }
        public bool GetDataLoggingEnableState()
        {
            lock (locker)
            {
                lock (locker)
                {
                    iResponse<OpenCloseState> iRes = DeviceInstance.GetDataLoggingEnableState();
                    if (!iRes.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                    }
                    // Only OPEN counts as enabled. A failed response is logged, and its Result
                    // still decides the answer.
                    return iRes.Result == OpenCloseState.OPEN;
                }
            }
        }
        public int GetDataLoggerFileSize(int index)
        {
            lock (locker)
            {
                lock (locker)
                {
                    iResponse<int> iRes = DeviceInstance.GetDataLoggerFileSize(index);
                    if (!iRes.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(iRes.GetContent(true, true)));
                    }
                    // A failed response is logged, and its Result is still returned as the size.
                    return iRes.Result;
                }
            }
        }
        public DataloggerFileData DataloggerFileData(DataloggerFileInfo fileInfo)
        {
            lock (locker)
            {
                try
                {
                    // The global read setting is scaled by 1024 and passed as the read size; for
                    // example, a setting of 4 gives 4096.
                    int readByte = GlobalParameters.GetReadByte() * 1024;
                    // The file index, content type and file size all come from the given info
                    // object, as returned by GetDataloggerFileInfo.
                    DataloggerFileData fileData = DeviceInstance.GetDataLoggerFileData(fileInfo.FileIndex, fileInfo.ContentType, fileInfo.FileSize, readByte);
                    return fileData;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                // An exception during the transfer is logged, and an empty data object is
                // returned.
                return new DataloggerFileData() { };
            }
        }
    }
}
