/*
 * Drives a pressure gauge over a serial port with colon-delimited text commands, ":R:" for reads
 * and ":W:" for writes, each addressed with PortSetting.Address. Initialize builds the port from
 * the main form's port settings and a stored baud rate. Every exchange goes through Send, which
 * opens the port on demand and takes lock(this); readers that already hold lock(this) re-enter the
 * same monitor because Monitor locks are reentrant. Replies are either passed to ResolveMessage or
 * split on ':' and turned into pressure, temperature, range or plain text. The cached Version
 * string decides the machine type, high-speed gears and PWM range. While MachineBase.TestState is
 * set, some queries raise the connection-check handler and return canned values without sending
 * anything.
 */
namespace BrareLia.IOComm
{
    using System;
    using System.IO.Ports;
    using System.Windows;
    using Selbera.Comm.Core;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.DataAccess;
using BrareLia.Model;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using BrareLia.Base;
using BrareLia.NetConn;
using Selbera.Domain.DataProcessing;
using Selbera.Domain.Thermology;
using Selbera.Domain.Mechanics;
using System.Linq;
using Selbera.Domain;




    public class DPSEXMachine : MachineBase
    {
        /// <summary>
        /// Guards only the lazy build of UnitCodeDictionary; command traffic is serialised with
        /// lock(this) instead.
        /// </summary>
        private object _lock = new object();
        public DPSEXMachine()
        {
            
            // The port name and baud rate come entirely from Initialize in this constructor.
            Initialize();
            if (PortSetting != null)
            {
                // The logged baud rate is PortSetting.BaudRate, while Initialize built the port
                // with the IOBaudRate system setting, so the two values can differ.
                LogWrapper.Debug(String.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", PortSetting.PortNumber, PortSetting.BaudRate, PortSetting.Parity.ToString(), PortSetting.DataBits, PortSetting.StopBits.ToString()));
            }
        }

        //IOComm 各类仪表通讯类
        public DPSEXMachine(string portName, int baudrate)
        {
            Initialize();
            // These assignments override the port name and baud rate chosen by Initialize, and
            // PortName is kept in step with the port.
            SerialPort.PortName = portName;
            SerialPort.BaudRate = baudrate;
            PortName = portName;
            if (PortSetting != null)
            {
                LogWrapper.Debug(String.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", portName, baudrate, PortSetting.Parity.ToString(), PortSetting.DataBits, PortSetting.StopBits.ToString()));
            }
        }

        public override void Initialize()
        {
            this.PortSetting = MainForm.PortSetting;
            int iBaud;
            // A missing or non-numeric IOBaudRate setting falls back to 4800.
            if (!int.TryParse(DataAccess.SystemSet.Instance["IOBaudRate"], out iBaud))
                iBaud = 4800;
            // PortSetting must be non-null here, because its fields are read directly.
            this.SerialPort = new MySerialPort(PortSetting.PortNumber, iBaud, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits);
            this.SerialPort.WriteTimeout = 1000;
            // Each call to Initialize creates a new port object and subscribes the
            // connection-check handler to that new object.
            this.SerialPort.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(CheckSerialPortConnection);
            this.PortName = PortSetting.PortNumber;
        }
        
        internal override void Open(string portName)
        {
            // The port is closed before its name changes, so the name is only assigned while the
            // port is closed.
            if (SerialPort.IsOpen)
                Close();
            SerialPort.PortName = portName;
            Open();
        }


        internal override void Open()
        {
            if (!SerialPort.IsOpen)
            {
                SerialPort.Open();
            }
        }




        internal override void Close()
        {
            try
            {
                // Errors from closing are swallowed, so Close can be called on a port that is
                // already closed or gone.
                SerialPort.Close();
            }
            catch { }
        }

        /// <summary>
        /// 修改通讯速率
        /// </summary>
        /// <param name="BaudRate"></param>
        internal override void ModifyBaudRate(int BaudRate)
        {
            try
            {
                // The rate is changed between a close and a reopen, and ReadPressure then performs
                // a first exchange at the new rate with its reply discarded. Any failure is only
                // logged and may leave the port closed.
                SerialPort.Close();
                SerialPort.BaudRate = BaudRate;
                SerialPort.Open();
                ReadPressure();

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        internal override void SetBaudRate(int baudrate)
        {
            // This only changes the local port rate; unlike ModifyBaudRate it does not reopen the
            // port, and unlike SwitchBaudRate it sends nothing to the device.
            SerialPort.BaudRate = baudrate;
        }

        public override void Dispose()
        {
            try
            {
                // The port is closed only when it reports Online, and errors from closing are
                // ignored.
                if (SerialPort != null && SerialPort.Online)
                {
                    SerialPort.Close();
                }
            }
            catch { }
        }

        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.DPS_EX;
        }

        public override string GetSELVENOMachineType()
        {
            // An empty machine type returns "" at once, so the ADT mapping below is never reached
            // for a device that gave no answer.
            string value = GetMachineType();
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            // In ADT mode the display model is chosen from Version: a prefix of "DPS" or any "DS"
            // gives one model, and everything else gives the other.
            if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT")
            {
                string version = SendType();
                if (Version.StartsWith("DPS") || Version.Contains("DS"))
                    version = "Telveria161";//ADT设备显示型号
                else
                    version = "Telveria160A";//ADT设备显示型号
                value = version;
            }
            if (NetDeviceHelper.isTest)
            {
                LogWrapper.Debug("*NetDevice*GetSELVENOMachineType:" + value);
            }
            return value;
        }

        public override Pressure GetPressure()
        {
            // Sends one retry when the first reply carries ":E:"; the second reply is used whether
            // or not it also failed.
            lock (this)
            {
                string message = ":MRMD:";
                string receivedData = Send(new CommandInfo(PortSetting.Address, ":R:MRMD:", 400, 3));
                if (receivedData.Contains(":E:"))
                {
                    LogWrapper.Info("Machine::ReadPressure:ERROR:" + receivedData);
                    receivedData = Send(new CommandInfo(PortSetting.Address, ":R:MRMD:", 400, 3));
                }

                string data = ResolveMessage(receivedData, message, 0, 2);
                LogWrapper.Debug("*NetDevice*ReadPressure:" + data);
                // The resolved text is split on ':': the first field is the number and the second
                // the unit.
                var pressures = data.Split(':');
                // pressures[1] requires the resolved text to contain at least one ':'.
                var unit = pressures[0];
                return new Pressure(DataConverter.ICStringToDouble(unit.ToString()), Unit.Parse(pressures[1]));

            }
        }
        /// <summary>
        /// 读压力
        /// </summary>
        /// <returns></returns>
        internal override string ReadPressure()
        {
            // Performs the same exchange as GetPressure but returns the resolved text without
            // parsing it.
            lock (this)
            {
                string message = ":MRMD:";
                string receivedData = Send(new CommandInfo(PortSetting.Address, ":R:MRMD:", 400, 3));
                if (receivedData.Contains(":E:"))
                {
                    LogWrapper.Info("Machine::ReadPressure:ERROR:" + receivedData);
                    receivedData = Send(new CommandInfo(PortSetting.Address, ":R:MRMD:", 400, 3));
                }
                string data = ResolveMessage(receivedData, message, 0, 2);
                LogWrapper.Debug("*NetDevice*ReadPressure:" + data);
                return data;
            }
        }

        #region Upload 模式

        /// <summary>
        /// 收取压力值
        /// </summary>
        /// <returns></returns>
        public string ReadUploadPressure()
        {
            // Sends no command and only collects bytes already buffered by continuous upload. An
            // empty read is retried at most 3 times, 500 ms apart, so the wait is about 1.5 s at
            // most, and the result can still be empty.
            var comm = SerialPort.ReadBytesToRead();
            var count = 0;
            while (comm.Length < 1 && count < 3)
            {
                Thread.Sleep(500);
                comm = SerialPort.ReadBytesToRead();
                count++;
            }
            return comm;
        }

        #endregion

        /// <summary>
        /// 读温度
        /// </summary>
        /// <returns></returns>
        public override Selbera.Domain.Thermology.Temperature GetTemperature()
        {
            lock (this)
            {
                // The temperature query is retried once when the reply carries ":E:", in the same
                // way as the pressure reads.
                string receivedData = Send(new CommandInfo(PortSetting.Address, ":R:OTEMP:", 400, 3));
                if (receivedData.Contains(":E:"))
                {
                    LogWrapper.Info("Machine::ReadTemperature:ERROR:" + receivedData);
                    receivedData = Send(new CommandInfo(PortSetting.Address, ":R:OTEMP:", 400, 3));
                }
                double value = 0;
                // A reply without the ":F:OTEMP:" marker yields Temperature.Empty rather than an
                // exception.
                if (!receivedData.Contains(":F:OTEMP:"))
                {
                    return Selbera.Domain.Thermology.Temperature.Empty;
                    
                }
                // Spaces and NUL characters are removed before splitting. The value is the fourth
                // field, after the third colon, and an "E" in the third field is treated as an
                // error reply.
                string[] result = receivedData.Replace(" ", "").Replace("\0", "").Split(':');
                if (result.Length < 4 || result[2] == "E")
                {
                    return Selbera.Domain.Thermology.Temperature.Empty;
                }

                if (result.Length >= 4)
                {
                    // Keeps only digits, dots, minus signs and line-break characters, so unit text
                    // is dropped before parsing.
                    result[3] = System.Text.RegularExpressions.Regex.Replace(result[3], @"[^(\r\n)\d\.\-]*", "");
                }

                // The text is parsed once to validate it and again to build the result; the unit
                // is always Celsius.
                if (!DataConverter.ICStringToDouble(result[3], out value))
                {
                    return Selbera.Domain.Thermology.Temperature.Empty;
                }
                LogWrapper.Debug("*NetDevice*ReadTemperature:" + value.ToString());
                return new Temperature(DataConverter.ICStringToDouble(result[3]),TemperatureUnit.C);
            }
        }

        /// <summary>
        /// 读温度
        /// </summary>
        /// <returns></returns>
        internal override string ReadTemperature()
        {
            lock (this)
            {
                // Uses the same query, retry and checks as GetTemperature, but returns text
                // instead of a Temperature.
                string receivedData = Send(new CommandInfo(PortSetting.Address, ":R:OTEMP:", 400, 3));
                if (receivedData.Contains(":E:"))
                {
                    LogWrapper.Info("Machine::ReadTemperature:ERROR:" + receivedData);
                    receivedData = Send(new CommandInfo(PortSetting.Address, ":R:OTEMP:", 400, 3));
                }
                double value = 0;
                if (!receivedData.Contains(":F:OTEMP:"))
                {
                    return string.Empty;
                }
                string[] result = receivedData.Replace(" ", "").Replace("\0", "").Split(':');
                if (result.Length < 4 || result[2] == "E")
                {
                    return string.Empty;
                }

                if (result.Length >= 4)
                {
                    // The last two characters of the field are dropped and the rest is trimmed, so
                    // "25.3xy" becomes "25.3". A field shorter than two characters makes Remove
                    // throw ArgumentOutOfRangeException.
                    result[3] = result[3].Remove((result[3].Length - 2)).Trim();
                }

                if (!DataConverter.ICStringToDouble(result[3], out value))
                {
                    return string.Empty;
                }
                LogWrapper.Debug("*NetDevice*ReadTemperature:" + value.ToString());
                // Returns the trimmed text rather than the parsed number, so callers receive the
                // device's own formatting.
                return result[3];
            }
        }

        /// <summary>
        /// 压力量程
        /// </summary>
        /// <returns></returns>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            string data = "";
            string message = ":ORAN:";
            // Range reads use a longer 600 ms delay than the 400 ms used for pressure and
            // temperature.
            string receivedData = Send(new CommandInfo(PortSetting.Address, ":R:ORAN:", 600, 3));
            LogWrapper.Debug("Machine::ReadPressureRange::" + receivedData);
            data = ResolveMessage(receivedData, message, 0, 3);
            if (NetDeviceHelper.isTest)
            {
                LogWrapper.Debug("*NetDevice*ReadPressureRange:" + data);
            }
            // The same text is parsed three times, once for each gauge field. When parsing fails,
            // the gauge gets 0, 0 and the display text of the unknown unit.
            gauge.RangeHigh = ReadPressureRange(data).UpperValue;
            gauge.RangeLow = ReadPressureRange(data).LowerValue;
            gauge.RangeUnit = ReadPressureRange(data).Unit.Display;
        }

        /// <summary>
        /// Splits text of the form high:low and checks that both halves carry the same pressure
        /// unit. For example, "100kPa:-100kPa" gives high = "100", low = "-100" and unit "kPa", so
        /// the range is built; "100kPa:-1bar" is rejected because the units differ.
        /// </summary>
        internal Selbera.Domain.Mechanics.PressureRange ReadPressureRange(string value)
        {
            bool b=true;
                string[] temp = value.Split(':');
                if (temp.Length >= 2)
                {
                    temp[0] = temp[0].Trim();
                    temp[1] = temp[1].Trim();
                }
                string lastunit = string.Empty;
                string lowNumber= string.Empty;  
                string highNumber=string.Empty;  
                // Scans to the first character that is not a digit, space, dot or minus sign. The
                // text before it is the number and the rest is the unit. If no such character
                // exists, highNumber and lastunit stay empty.
                for (int i = 0; i < temp[0].Length; i++)
                {
                    if ((temp[0][i] < '0' || temp[0][i] > '9') && temp[0][i] != ' ' && temp[0][i] != '.'&&temp[0][i]!='-')
                    {
                            highNumber = temp[0].Substring(0, i);
                            lastunit = temp[0].Substring(i, temp[0].Length - i);
                            break;
                }
                }
                for (int i = 0; i < temp[1].Length; i++)
                {
                    if ((temp[1][i] < '0' || temp[1][i] > '9') && temp[1][i] != ' ' && temp[1][i] != '.'&&temp[1][i]!='-')
                    {
                        lowNumber = temp[1].Substring(0, i);
                        // Only the low half's number is kept from this loop; its unit is compared
                        // with the high half's and is not stored.
                        if (!lastunit.Equals(temp[1].Substring(i, temp[1].Length - i))) b = false;
                        break;
                    }
                }
                double highnumber = double.NaN;
                double lownumber = double.NaN;
                // A failure to parse either number, or an unknown unit, marks the whole range
                // invalid instead of returning a partial range.
                if (!Selbera.Comm.Data.Common.iAnalyzer.ICStringToDouble(highNumber, out highnumber)|| !Selbera.Comm.Data.Common.iAnalyzer.ICStringToDouble(lowNumber, out lownumber)) b = false;
                Selbera.Domain.Unit addUnit=Selbera.Domain.Mechanics.PressureUnit.Parse(lastunit);
                if (addUnit == Selbera.Domain.Mechanics.PressureUnit.unknown) b = false;
                // The constructor receives the upper value first, then the lower value.
                if (b)return new Selbera.Domain.Mechanics.PressureRange(highnumber,lownumber ,addUnit);
                else  return new Selbera.Domain.Mechanics.PressureRange() { LowerValue = 0, UpperValue = 0, Unit = Selbera.Domain.Unit.unknown };
        }
        

        /// <summary>
        /// 读传感器代码
        /// </summary>
        /// <returns></returns>
        internal override string ReadPressureCode()
        {
            if (MachineBase.TestState)
            {
                CheckSerialPortConnectionEventArgs e = new CheckSerialPortConnectionEventArgs();
                e.ConnectionState = true;
                e.CommandText = ":OTYPE:";
                e.ReturnValue = "";
                CheckSerialPortConnection(e);
                // The fake sensor code embeds the current time and milliseconds, so it differs
                // between calls.
                return "DPSE" + DateTime.Now.ToString("HHmmss") + DateTime.Now.Millisecond.ToString();

            }

            string message = ":OTYPE:";
            string receivedData = Send(new CommandInfo(PortSetting.Address, ":R:OTYPE:", 600, 3));
            LogWrapper.Debug("Machine::ReadPressureCode::" + receivedData);
            string data = ResolveMessage(receivedData, message, 0, 1);
            
            if (NetDeviceHelper.isTest)
            {
                LogWrapper.Debug("*NetDevice*ReadPressureCode:" + data);
            }
            return data;
        }

        public string GetVersion()
        {
            if (MachineBase.TestState)
            {
                CheckSerialPortConnectionEventArgs e = new CheckSerialPortConnectionEventArgs();
                e.ConnectionState = true;
                e.CommandText = ":OVER:";
                e.ReturnValue = "";
                CheckSerialPortConnection(e);
                return "DPSE"+DateTime.Now.ToString("HHmmss")+DateTime.Now.Millisecond.ToString();
                
            }

            // Outside test state this sends the version query once with a 600 ms delay; Version
            // caches the non-empty result.
            string message = ":OVER:";
            string receivedData = Send(new CommandInfo(PortSetting.Address, ":R:OVER:", 600, 3));
            string data = ResolveMessage(receivedData, message, 0, 1);
            return data;
        }

        public override bool SetZero()
        {
            string message = ":OZERO:";
            string receivedData = Send(new CommandInfo(PortSetting.Address, ":W:OZERO:", 600, 3));
            // Zeroing counts as successful only when the resolved reply contains "OK".
            return ResolveMessage(receivedData, message, 0, 1).Contains("OK");
        }

        public string Send(CommandInfo cmd)
        {
            lock (this)
            {
                // The port is opened on demand, and an empty string is returned if it still is not
                // open, so callers see an empty reply instead of an exception.
                Open();
                // Encoding.Default depends on the runtime and the system code page, and it sets
                // how command and reply text are converted to bytes.
                SerialPort.Encoding = Encoding.Default;
                if (!SerialPort.IsOpen)
                {
                    return string.Empty;
                }
                // "\0" is passed to SendCmd along with the command's delay time and send-cycle
                // count.
                return Convert.ToString(SerialPort.SendCmd(cmd.ToString(), "\0", cmd.DelayTime, cmd.SendCycTime));
            }
        }

        #region 嵌入式API

        public string GetMachineType()
        {
            if (MachineBase.TestState)
            {
                CheckSerialPortConnectionEventArgs e = new CheckSerialPortConnectionEventArgs();
                e.ConnectionState = true;
                e.CommandText = ":OTYPE:";
                e.ReturnValue = "";
                CheckSerialPortConnection(e);
                return "CDP";

            }

            // Any Version starting with DPS, CDP or DS, or an empty type reply, is reported as
            // "CDP". Reading Version may trigger a version query the first time.
            string version = SendType();
            if (Version.StartsWith("DPS")
                || Version.StartsWith("CDP") || Version.StartsWith("DS") || version.Equals(string.Empty))
                version = "CDP";//ADT设备显示型号
            return version;
        }

        private string SendType()
        {
            const string message = ":OTYPE:";
            int delayTime = 600;
            int tryCount = 3;
            // Sends the ":R:OTYPE:" type query with a 600 ms delay and a cycle count of 3, and
            // resolves the reply against ":OTYPE:".
            string receivedData = Send(new CommandInfo(PortSetting.Address, ":R:OTYPE:", delayTime, tryCount));
            string data = ResolveMessage(receivedData, message, 0, 1);
            return data;
        }

        public bool SwitchBaudRate(int baudRate)
        {
            string receivedData = string.Empty;
            int tryCount = 3;
            // Stops as soon as a reply contains "OK", so at most 3 commands are sent.
            while (tryCount > 0 && !receivedData.Contains("OK"))
            {
                receivedData = Send(new CommandInfo(PortSetting.Address, string.Format(":W:OBAUQ:{0}", baudRate), 400, 3));

                tryCount--;

            }

            return receivedData.Contains("OK");
        }

        public bool SetContinuousUploadState(bool isOpen)
        {
            int openValue = isOpen ? 1 : 0;
            string receivedData = string.Empty;
            int tryCount = 3;
            // Enabling upload is sent once, while disabling is always sent three times, with no
            // early exit. The result reflects only the last reply.
            if (isOpen)
                tryCount = 1;
            while (tryCount > 0)
            {
                receivedData = Send(new CommandInfo(PortSetting.Address, string.Format(":W:OCONT:{0}", openValue), 400, 3));
                tryCount--;
            }

            return receivedData.Contains("OK");
        }


        public bool SetUnit(LogIIPressureUnit unit)
        {
            // Non-system units are accepted without contacting the device.
            if (unit.IsSystemUnit)
            {
                int result;
                // A unit name that is not in the dictionary leaves result at 0, so ":W:OUNIT:0" is
                // sent.
                UnitCodeDictionary.TryGetValue(unit.Name, out result);
                string receivedData = string.Empty;
                int tryCount = 3;
                while (tryCount > 0)
                {
                    receivedData = Send(new CommandInfo(PortSetting.Address, string.Format(":W:OUNIT:{0}", result), 400, 3));
                    if (receivedData.Contains("OK"))
                    {
                        break;
                    }
                    tryCount--;
                }

                return receivedData.Contains("OK");
            }

            return true;
        }

        public bool SetUploadCount(double count)
        {
            // Sends the count as the last field of a ":W:MTYPE:" write, using a single send with
            // no outer retry.
            string receivedData = Send(new CommandInfo(PortSetting.Address, string.Format(":W:MTYPE:0:1:{0}", count), 400, 3));
            return receivedData.Contains("OK");
        }

        #endregion

        #region 版本信息

        /// <summary>
        /// 是否支持Pwm里程程能划分
        /// </summary>       
        public bool GetIsPwmUploadRate()
        {
            // The answer depends only on the cached Version prefix, so the first call may query
            // the device.
            if (Version.StartsWith("CDPV03") || Version.StartsWith("CDPV08") || Version.StartsWith("DPS-EX")
                || Version.StartsWith("DS"))
                return true;
            return false;
        }

        /// <summary>
        /// 是否支持高速挡
        /// </summary>
        public bool GetIsHignSpeedCollect()
        {
            // Only versions starting with CDPV01 report no high-speed support.
            if (Version.StartsWith("CDPV01"))
                return false;
            return true;
        }

        /// <summary>
        /// 是否支持高速挡版本
        /// </summary>
        public bool GetIsSupportHignSpeedCollectVersion()
        {
            try
            {
                // Only DPS-EX versions are checked by number; every other version falls through to
                // true.
                if (Version.StartsWith("DPS-EX"))
                {
                    string[] versionParts = Version.Split('.');
                    if (versionParts.Count() > 1)
                    {
                        // The last two dot-separated parts are compared. "DPS-EXV1.0.22" gives
                        // true because 22 > 21, while "DPS-EXV1.0.21" gives false because 21 ≤ 21
                        // and 0 ≤ 0. A part that is not a number throws, and the exception is
                        // logged with false returned.
                        if (int.Parse(versionParts[versionParts.Count() - 1]) > 21 || int.Parse(versionParts[versionParts.Count() - 2]) > 0)
                            return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
            return true;
        }


        /// <summary>
        /// 高速档挡位
        /// </summary>
        public List<double> GetHignSpeedGear()
        {
            List<double> result = new List<double>();
            // The gear list is chosen by Version prefix, and unknown versions get an empty list.
            if (Version.StartsWith("PMK2005"))
            {
                result = new List<double>() { 7, 15, 30, 60, 240 };
            }
            else if (Version.StartsWith("DPSV"))
            {
                result = new List<double>() { 250, 125, 62.5, 50, 39.2, 33.3, 19.6, 16.7, 12.5 };
            }
            else if (Version.StartsWith("DPSHPV"))
            {
                result = new List<double>() { 250, 125, 62.5, 50, 39.2, 33.3, 19.6, 16.7, 12.5 };
            }
            else if (Version.StartsWith("CDPV02") || Version.StartsWith("CDPV05") || Version.StartsWith("CDPV07"))
            {
                result = new List<double>() { 60 };
            }
            else if (Version.StartsWith("CDPV04") || Version.StartsWith("CDPV06"))
            {
                result = new List<double>() { 50 };
            }

            return result;
        }

        public PhysicalQuantityRange GetPwmHignSpeedRange()
        {
            // The PWM range always starts at 10 with an unknown unit; only its upper bound depends
            // on the version prefix.
            if (Version.StartsWith("CDPV03") || Version.StartsWith("CDPV08"))
            {
                return new PhysicalQuantityRange(10, 100, Unit.unknown);
            }
            else if (Version.StartsWith("DS"))
            {
                return new PhysicalQuantityRange(10, 150, Unit.unknown);
            }
            else
                return new PhysicalQuantityRange(10, 480, Unit.unknown);
        }
        #endregion

        #region 串口参数...
        public override BrareLia.Configuration.SerialPortSetting PortSetting { get; set; }
        public override  MySerialPort SerialPort { get; set; }

        public override bool AbortIOComm
        {
            get
            {
                // Abort requests are forwarded to the current serial port object, so they follow
                // any port built later by Initialize.
                return SerialPort.AbortIOComm;
            }
            set
            {
                SerialPort.AbortIOComm=value;
            }
        }
        
        #endregion

        #region 工具类

        private string _Version;
        private Dictionary<string, int> _UnitCodeDictionary;

        public string Version
        {
            get
            {
                // An INI test entry, when present, takes priority over the device. An empty answer
                // is not kept, so the next access asks again.
                if (_Version == null || _Version.Equals(string.Empty))
                {
                    string sVer = T02_Tips.IniHelper.IniReadValue(GlobalParameters.ProfileFilePath, "Test", "TestCDPSN");
                    if (!string.IsNullOrEmpty(sVer))
                        _Version = sVer;
                    else
                        _Version = GetVersion();

                }
                return _Version;
            }
        }



        public Dictionary<string, int> UnitCodeDictionary
        {
            get
            {
                // The codes are built on first use and sent in ":W:OUNIT:" commands by SetUnit.
                // Each build creates a fresh dictionary, so Add never meets a duplicate key.
                if (_UnitCodeDictionary == null)
                    lock (_lock)
                    {
                        _UnitCodeDictionary = new Dictionary<string, int>();
                        _UnitCodeDictionary.Add("Pa", 1);
                        _UnitCodeDictionary.Add("kPa", 2);
                        _UnitCodeDictionary.Add("MPa", 3);
                        _UnitCodeDictionary.Add("mbar", 4);
                        _UnitCodeDictionary.Add("bar", 5);
                        _UnitCodeDictionary.Add("psi", 6);
                        _UnitCodeDictionary.Add("mmH2O", 7);
                        _UnitCodeDictionary.Add("mmHg", 8);
                        _UnitCodeDictionary.Add("kgf/cm2", 10);
                        _UnitCodeDictionary.Add("inH2O", 11);
                        _UnitCodeDictionary.Add("inHg", 12);
                    }
                return _UnitCodeDictionary;
            }
        }

        #endregion
    }
}
