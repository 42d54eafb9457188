/*
 * Drives a PGC gauge through the MachineBase interface. Initialize builds SerialPort from
 * MainForm.PortSetting and the IOBaudRate setting, and the (portName, baudrate) constructor then
 * replaces the port and rate and creates the PGC DeviceInstance. Each device operation takes
 * locker and sends a command, then uses the response's IsCorrect flag to choose between the result
 * and a fallback. The clock is read and set through separate date and time commands. Memory
 * support is reported without querying the device, and logged data is removed through
 * DeleteLoggingFile.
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
    public class PGCMachine : MachineBase
    {
        public PGCMachine()
        {
            // Initialize has to come first, because it creates SerialPort and sets PortSetting,
            // which the logging reads.
            Initialize();
            if (PortSetting != null)
            {
                LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", PortSetting.PortNumber, PortSetting.BaudRate, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits));
            }
        }
        public PGCMachine(string portName,int baudrate)
        {
            // The settings-based configuration from Initialize is overwritten by the arguments on
            // the next lines, so portName and baudrate take precedence.
            Initialize();
            SerialPort.PortName = portName;
            SerialPort.BaudRate = baudrate;
            PortName = portName;
            // A new PGC is opened on SerialPort.PortName, which equals portName at this point; an
            // existing instance is kept.
            if (DeviceInstance == null)
            {
                DeviceInstance = new PGC(SerialPort.PortName);
            }
            if (PortSetting != null)
            {
                LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", portName, baudrate, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits));
            }
        }
        public override bool AbortIOComm
        {
            // Forwards straight to SerialPort, so it is valid only after Initialize has run.
            get { return SerialPort.AbortIOComm; }
            set { SerialPort.AbortIOComm = value; }
        }

        /// <summary>
        /// Static, so the value is shared across all PGCMachine instances; this class never touches
        /// it.
        /// </summary>
        public static bool TestState { get; set; }

        public override SerialPortSetting PortSetting { get; set; }

        public override MySerialPort SerialPort { get; set; }


        internal override void Open()
        {
            // Calling this on an open port does nothing, so it never reopens the port.
            if (!SerialPort.IsOpen)
            {
                SerialPort.Open();
            }
        }

        internal override void Open(string portName)
        {
            // Open() ignores a port that is already open, so the port must be closed before
            // renaming, or it would stay on the old name.
            if (SerialPort.IsOpen)
            {
                Close();
            }
            SerialPort.PortName = portName;
            Open();
        }

        internal override void Close()
        {
            // Errors are logged rather than thrown, so the port's state after a failure is unknown
            // to the caller.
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
                // The port is cycled so the new rate reaches the open connection. A failure is
                // logged, and the port may then be left closed.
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
            // Changes the property only, with no close and reopen.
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

                // Gives an empty string when the device reports failure; a thrown exception
                // propagates.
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
                        // The result has the form value, colon, unit display, e.g. "3.2:U". The
                        // number is formatted with the current culture.
                        pressure = response.Result.Value.ToString() + ":" + response.Result.Unit.Display;
                        return pressure;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }

                // Empty when the response failed or an exception was logged.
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
                        // Holds only the numeric part of the reading.
                        temperature = response.Result.Value.ToString();

                    }

                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }



                // An empty string signals a failed read or a logged exception.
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
                    // Written only on success, so a failed read leaves the gauge's earlier range
                    // in place; the values are cast to float.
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
                // If the serial-number query fails, the value is read from the Model section, key
                // DPG2, of Data\DeviceConfig.ini in the startup folder.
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
                    // Close means locked; any failed response also yields false.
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
                // Maps true to Close and false to Open, matching ReadZeroLockState.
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
                    // Re-enters locker on the same thread, which C# allows. The method returns
                    // true only if both zeroing and locking succeed.
                    return SetZeroLockState(true);
                }
                return false;
            }
        }

        public override void Dispose()
        {
            try
            {
                // Closes the port only while Online, then closes the device object. Exceptions are
                // logged and not rethrown.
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
        /// Every device operation locks on this object, so commands through one PGCMachine never
        /// overlap.
        /// </summary>
        private readonly object locker = new object();//线程同步对象
        /// <summary>
        /// All device commands use this instance; the (portName, baudrate) constructor creates it.
        /// </summary>
        public Selbera.Comm.Devices.PGC DeviceInstance { get; set; }


        #region Private Function

        private void Initialize()
        {
            // The port parameters come from the static MainForm.PortSetting.
            PortSetting = MainForm.PortSetting;
            int baudrate;
            // A non-integer IOBaudRate value falls back to 9600: "38400" gives 38400, "x" gives
            // 9600.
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
            // Answers without a device round-trip and without taking the lock.
            return true;
        }
        public override bool StartLogging(bool isStart)
        {
            lock (locker)
            {
                // The result is only the device's acknowledgement of the run or stop request.
                var response = DeviceInstance.SetMemoryRun(isStart);
                return response.IsCorrect;
            }
        }
        public override bool SetLoggingInterval(decimal interval)
        {
            lock (locker)
            {
                // Raises values below 1 to 1, then truncates, so 1.9 is sent as 1 and 0 as 1;
                // values beyond the int range throw OverflowException.
                if (interval < 1) interval = 1m;
                var response = DeviceInstance.SetMemoryTimeSpan((int)interval);
                return response.IsCorrect;
            }
        }
        public override System.Collections.Generic.List<object> GetLoggingStatue()
        {
            lock (locker)
            {
                // Always returns four entries (log open, time span, storage percentage, item
                // count). All four stay null unless the response succeeds with at least one item.
                var arrStr = new string[4];
                var response = DeviceInstance.GetMemoryState();
                if (response.IsCorrect && response.Result.ItemCount>0)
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
                // The date and time are read with two separate commands under one lock, and both
                // must succeed for a result.
                var rtcDate = DeviceInstance.GetSystemDate();
                var rtcTime = DeviceInstance.GetSystemTime();
                if (rtcDate.IsCorrect && rtcTime.IsCorrect)
                {
                    var year = rtcDate.Result.Year;
                    var month = rtcDate.Result.Month;
                    var day = rtcDate.Result.Day;

                    var hour = rtcTime.Result.Hour;
                    var minute = rtcTime.Result.Minute;
                    var second = rtcTime.Result.Second;
                    // Formats without zero padding, e.g. hour 9 and minute 5 show as "9:5". The
                    // return after the lock yields an empty string on failure.
                    return string.Format(@"{0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, minute, second);
                }
            }
            return string.Empty;
        }
        public override bool SetRTCTime(string rtcTime)
        {
            lock (locker)
            {
                // The input must be exactly yyyyMMddHHmmss. Anything else throws a FormatException
                // that leaves this method, and locker is released on the way out.
                var dtime = DateTime.ParseExact(rtcTime, "yyyyMMddHHmmss", CultureInfo.CurrentCulture);

                var flag = DeviceInstance.SetSystemDate(dtime).IsCorrect;
                // The &= operator does not short-circuit, so the time is still sent when setting
                // the date failed; flag is true only if both succeed.
                flag &= DeviceInstance.SetSystemTime(dtime).IsCorrect;
                return flag;
            }
        }
        public override bool DeleteLoggingFile()
        {
            lock (locker)
            {
                // Returns whether the device acknowledged the delete command.
                var response = DeviceInstance.DeleteLoggingFile();
                return response.IsCorrect;
            }
        }
        #endregion
    }
}
