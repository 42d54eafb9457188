/*
 * Wraps a DPG pressure gauge behind the MachineBase interface. Initialize builds SerialPort from
 * MainForm.PortSetting and the IOBaudRate setting, and the (portName, baudrate) constructor then
 * replaces the port and rate and creates DeviceInstance on that port. Each device operation takes
 * locker and sends one command through DeviceInstance. It then uses the response's IsCorrect flag
 * to choose between the returned result and a fallback such as an empty string, false or
 * Temperature.Empty. Open, Close and the baud-rate methods act on SerialPort directly, and Dispose
 * closes both the port and DeviceInstance.
 */
using System;
using System.Globalization;
using BrareLia;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.DataAccess;
using BrareLia.Model;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;

namespace BrareLia.IOComm
{
    public class DPGMachine : MachineBase
    {

        /// <summary>
        /// Static, so one value is shared by every DPGMachine instance; nothing in this class reads
        /// or writes it.
        /// </summary>
        public static bool TestState { get; set; }

        /// <summary>
        /// 控制IO通讯中断
        /// </summary>
        public override bool AbortIOComm
        {
            // There is no backing field: reads and writes go straight to the current SerialPort,
            // so Initialize must have created it first.
            get { return SerialPort.AbortIOComm; }
            set { SerialPort.AbortIOComm = value; }
        }

        /// <summary>
        /// Assigned in the (portName, baudrate) constructor on SerialPort's port name; every device
        /// command below goes through it.
        /// </summary>
        public Selbera.Comm.Devices.DPG DeviceInstance { get; set; }

        public override SerialPortSetting PortSetting { get; set; }

        public override MySerialPort SerialPort { get; set; }

        /// <summary>
        /// Serialises all DeviceInstance calls made through this object, so commands from different
        /// threads run one at a time. C# locks are re-entrant on the same thread, which SetZero
        /// relies on.
        /// </summary>
        private readonly object locker = new object();//线程同步对象

        public DPGMachine()
        {
            // Initialize must run first, because it creates SerialPort and fills PortSetting,
            // which the logging below reads.
            Initialize();
            if (PortSetting != null)
            {
                LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", PortSetting.PortNumber, PortSetting.BaudRate, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits));
            }
        }
        public DPGMachine(string portName,int baudrate)
        {
            // Initialize first configures SerialPort from the stored settings, and the next lines
            // overwrite its port name and baud rate. The arguments therefore take precedence over
            // PortSetting.PortNumber and IOBaudRate.
            Initialize();
            SerialPort.PortName = portName;
            SerialPort.BaudRate = baudrate;
            PortName = portName;
            // Keeps an existing instance; a new one is bound to SerialPort.PortName, which now
            // equals portName.
            if (DeviceInstance == null)
            {
                DeviceInstance = new DPG(SerialPort.PortName);
            }
            if (PortSetting != null)
            {
                // Logs the argument port and rate together with PortSetting's parity, data bits
                // and stop bits.
                LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", portName, baudrate, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits));
            }
        }

        #region Public Function

        internal override void Open()
        {
            // An already open port is left as it is, so a second call does not reopen it.
            if (!SerialPort.IsOpen)
            {
                SerialPort.Open();
            }
        }

        internal override void Open(string portName)
        {
            // Closing first is needed because Open() skips a port that is already open, so without
            // it the port would keep running under its old name.
            if (SerialPort.IsOpen)
            {
                Close();
            }
            SerialPort.PortName = portName;
            Open();
        }

        internal override void Close()
        {
            // Failures are only logged, so the caller cannot tell whether the port really closed.
            try
            {
                SerialPort.Close();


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
                // The port is closed, changed and reopened so the new rate applies to the live
                // connection. An exception at any step is logged and swallowed, which can leave
                // the port closed.
                SerialPort.Close();
                SerialPort.BaudRate = BaudRate;
                SerialPort.Open();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
          
        }

        internal override void SetBaudRate(int baudrate)
        {
            // Only sets the property; unlike ModifyBaudRate it does not close and reopen the port.
            SerialPort.BaudRate = baudrate;
        }

        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.DPG2;
        }

        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                string str = string.Empty;

                // On a failed response the result is an empty string. Exceptions from the device
                // call are not caught here.
                var response = DeviceInstance.GetVersion();
                if (response.IsCorrect)
                {
                    str = response.Result;
                }
                return str;
            }
        }

        internal override string ReadPressure()
        {
            lock (locker)
            {
                string pressure = string.Empty;
                try
                {
                    var response = DeviceInstance.GetPressure();
                    if (response.IsCorrect)
                    {
                        // Joins the value and the unit with a colon: 12.5 with a unit whose
                        // Display is U gives "12.5:U". Value.ToString uses the current culture, so
                        // the decimal separator can be a comma.
                        pressure = response.Result.Value.ToString() + ":" + response.Result.Unit.Display;
                        return pressure;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }

                // Reached after a failed response or a logged exception, and returns an empty
                // string.
                return pressure;
            }
        }

        internal override string ReadTemperature()
        {

            lock (locker)
            {
                string temperature = string.Empty;
                try
                {
                    var response = DeviceInstance.GetTemperature();
                    if (response.IsCorrect)
                    {
                        // Only the number is returned, with no unit, unlike ReadPressure. It stays
                        // empty when the response fails or the call throws.
                        temperature = response.Result.Value.ToString();

                    }

                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }



                return temperature;
            }

        }

        public override Temperature GetTemperature()
        {

            lock (locker)
            {
                // Temperature.Empty is returned when the device fails or throws, so callers
                // compare against it to detect a missing reading.
                Temperature temperature = Temperature.Empty;
                try
                {
                    var response = DeviceInstance.GetTemperature();
                    if (response.IsCorrect)
                    {
                        temperature = response.Result;

                    }

                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }



                return temperature;
            }
        }

        internal override void ReadPressureRange(ref Gauge gauge)
        {
            lock (locker)
            {
                var response = DeviceInstance.GetPressureRange();
                if (response.IsCorrect)
                {
                    var rangeStr = response.Result.LowerValue.ToString() + ":" + response.Result.UpperValue.ToString() + ":" + response.Result.Unit.Display;
                    // The gauge is written only on a successful response; otherwise it keeps its
                    // previous range. The upper and lower values are narrowed to float.
                    gauge.RangeHigh = (float)response.Result.UpperValue;
                    gauge.RangeLow = (float)response.Result.LowerValue;
                    gauge.RangeUnit = response.Result.Unit.Display;
                }
            }
        }

        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                // On a failed response this falls back to the DPG2 key of the Model section in
                // Data\DeviceConfig.ini under the application's startup folder. Device exceptions
                // are not caught here.
                var response = DeviceInstance.GetSerialNumber();
                if (response.IsCorrect)
                {
                    return response.Result;
                }
                else
                    return Base.Utilities.ReadINIValue(System.Windows.Forms.Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "DPG2");
            }
        }

        public override bool ReadZeroLockState()
        {
            lock (locker)
            {
                var response = DeviceInstance.ReadZeroLockState();
                if (response.IsCorrect)
                {
                    // The Close state means locked (true). A failed read also gives false, so
                    // false does not distinguish an unlocked gauge from a missing answer.
                    return (response.Result == OpenCloseState.Close) ? true : false;
                }
                else
                {
                    return false;
                }
            }
        }

        public override bool SetZeroLockState(bool isLock)
        {
            lock (locker)
            {
                // Applies the reverse of the ReadZeroLockState mapping: true becomes Close and
                // false becomes Open.
                var value = isLock ? OpenCloseState.Close : OpenCloseState.Open;
                var response = DeviceInstance.SetZeroLockState(value);
                return response.IsCorrect;
            }
        }

        public override bool SetZero()
        {
            lock (locker)
            {
                var response = DeviceInstance.PressureZero();
                if (response.IsCorrect)
                {
                    // The zero-lock step runs only after a successful zero, and it takes locker
                    // again on the same thread. The result is false if either step fails.
                    return SetZeroLockState(true);
                }
                return false;
            }
        }

        public override void Dispose()
        {
            try
            {
                // The port is closed only while Online, but DeviceInstance is closed whatever the
                // port's state. Any exception is logged, so these calls never throw out of
                // Dispose.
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


       
        #endregion
        #region Private Function

        private void Initialize()
        {
            // Taken from the static MainForm.PortSetting; its port number, parity, data bits and
            // stop bits configure the new port.
            PortSetting = MainForm.PortSetting;
            int baudrate;
            // Uses 9600 when the setting is not an integer string: "19200" gives 19200, "abc"
            // gives 9600.
            if (!int.TryParse(SystemSet.Instance["IOBaudRate"], out baudrate))
            {
                baudrate = 9600;
            }
            SerialPort = new MySerialPort(PortSetting.PortNumber, baudrate, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits);
            SerialPort.WriteTimeout = 1000;
            SerialPort.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(CheckSerialPortConnection);
            PortName = PortSetting.PortNumber;


        }
        #endregion

        #region DPG With Memory 特殊功能
        public override bool IsDPGM()
        {
            lock (locker)
            {
                var response = DeviceInstance.GetMemoryModuInfo();
                if (response.IsCorrect)
                {
                    // Reports true only when the memory module both exists and is open; a failed
                    // response gives false.
                    return response.Result.IsMemoryModuExist && response.Result.IsMemoryModuOpen;
                }
                return false;
            }
        }
        public override bool StartLogging(bool isStart)
        {
            lock (locker)
            {
                // Returns only whether the device acknowledged the run or stop command.
                var response = DeviceInstance.SetMemoryRun(isStart);
                return response.IsCorrect;
            }
        }
        public override bool SetLoggingInterval(decimal interval)
        {
            lock (locker)
            {
                // Intervals below 1 are raised to 1, and the cast truncates: 0.5 becomes 1, 2.7
                // becomes 2. A value beyond the int range makes the cast throw OverflowException.
                if (interval < 1) interval = 1m;
                var response = DeviceInstance.SetMemoryTimeSpan((int)interval);
                return response.IsCorrect;
            }
        }
        public override System.Collections.Generic.List<object> GetLoggingStatue()
        {
            lock (locker)
            {
                // The list always has four entries, in this order: log open, time span, storage
                // percentage, item count. They stay null when the response fails or the item count
                // is 0.
                var arrStr = new string[4];
                var response = DeviceInstance.GetMemoryState();
                if (response.IsCorrect && response.Result.ItemCount > 0)
                {
                    arrStr[0] = response.Result.LogIsOpen.ToString();
                    arrStr[1] = response.Result.TimeSpan.ToString();
                    arrStr[2] = response.Result.StorgePercentage.ToString();
                    arrStr[3] = response.Result.ItemCount.ToString();
                }

                var list = new System.Collections.Generic.List<object>();
                foreach (string item in arrStr)
                {
                    list.Add(item);
                }

                return list;
            }
        }
        public override string GetRTCTime()
        {
            lock (locker)
            {
                var rtc = DeviceInstance.GetRTCTime();
                if (rtc.IsCorrect)
                {
                    var year = rtc.Result.Year;
                    var month = rtc.Result.Month;
                    var day = rtc.Result.Day;

                    var hour = rtc.Result.Hour;
                    var minute = rtc.Result.Minute;
                    var second = rtc.Result.Second;
                    // The fields are not zero-padded, so a single-digit month or minute appears as
                    // one digit. The return after the lock gives an empty string when the response
                    // fails.
                    return string.Format(@"{0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, minute, second);
                }
            }
            return string.Empty;
        }
        public override bool SetRTCTime(string rtcTime)
        {
            lock (locker)
            {
                // Expects exactly 14 digits in yyyyMMddHHmmss form. Any other input makes
                // ParseExact throw a FormatException, which is not caught here; the lock statement
                // still releases locker.
                var dtime = DateTime.ParseExact(rtcTime, "yyyyMMddHHmmss", CultureInfo.CurrentCulture);

                var flag = DeviceInstance.SetRTCTime(dtime).IsCorrect;

                return flag;
            }
        }
        public override bool DeleteLoggingFile()
        {
            lock (locker)
            {
                // Returns only whether the device acknowledged the ClearMemory command.
                var response = DeviceInstance.ClearMemory();
                return response.IsCorrect;
            }
        }
        #endregion
    }
}
