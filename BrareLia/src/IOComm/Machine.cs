/*
 * Drives a measuring device over a serial port with colon-separated text commands: reads use
 * ":R:NAME:", writes use ":W:NAME:value", and replies are cut into fields mostly by
 * ResolveMessage. Initialize builds the MySerialPort from MainForm.PortSetting and the
 * "IOBaudRate" system setting. Send locks on the instance and opens the port when it is needed.
 * The static TestState makes several reads return canned values and raise the connection event
 * without touching the port. GetLoggingFile downloads the datalog in steps: it stops transfer and
 * logging, reads counts, pulls 82-byte packages through SendTelegram, re-requests missing ones,
 * then decodes the joined payload into DataItem structures.
 */
#region Using Directives

using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NLog;

using BrareLia.Configuration;
using BrareLia.Model;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.Registeration;

#endregion

namespace BrareLia.IOComm
{
    /// <summary>
    /// This class handles all data from and to the machine
    /// </summary>
    public class Machine : IDisposable
    {
        #region 串口通知

        /// <summary>
        /// Raised with the serial port's own connection notifications through
        /// CheckSerialPortConnection; in test mode the read methods raise it directly with canned
        /// arguments.
        /// </summary>
        public event CheckSerialPortConnectionHandler CheckSerialPortConnectionEvent;
        #endregion

        #region 属性 10-14

        /// <summary>
        /// Current simulated pressure, which ReadPressure moves on each call while TestState is
        /// set.
        /// </summary>
        public double TestData { get => data; set => data = value; }

        /// <summary>
        /// Static, so switching test mode affects every Machine instance at once.
        /// </summary>
        public static bool TestState { get => _TestState; set => _TestState = value; }

        /// <summary>
        /// Passes straight through to the serial port, so Initialize must have run first, as both
        /// constructors ensure.
        /// </summary>
        public bool AbortIOComm { get => _serialPort.AbortIOComm; set => _serialPort.AbortIOComm = value; }
        public string PortNumber { get => portNumber; set => portNumber = value; }

        /// <summary>
        /// Reports only whether the port is open, not whether the device answers.
        /// </summary>
        internal bool Online
        {
            get
            {
                return this._serialPort.IsOpen;
            }
        }

        #endregion

        #region 字段15-17

        private SerialPortSetting portSetting;
        private MySerialPort _serialPort;
        private string portNumber;

        /// <summary>
        /// data is the simulated value and data1 its lower bound; ReadPressure keeps data between
        /// data1 and data1 + 1.
        /// </summary>
        double data = 1.5;
        double data1 = 1.5;

        /// <summary>
        /// Direction of the simulated ramp: true counts up, false counts down.
        /// </summary>
        bool addflag = true;

        static bool _TestState = false;
        #endregion

        #region 构造18-19

        /// <summary>
        /// Builds the port from the shared settings without opening it, then logs those settings at
        /// debug level.
        /// </summary>
        public Machine()
        {
            Initialize();

            if (portSetting != null)
                LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\n" +
                    "DataBits:{3}\r\nStopBits:{4}",
                    portSetting.PortNumber, portSetting.BaudRate, portSetting.Parity.ToString(), portSetting.DataBits,
                    portSetting.StopBits.ToString()));
        }


        /// <summary>
        /// Keeps the parity, data bits and stop bits from the shared settings and overrides only
        /// the port name and baud rate; the port is not opened here.
        /// </summary>
        public Machine(string portName, int baudrate)
        {
            Initialize();
            this._serialPort.PortName = portName;
            this._serialPort.BaudRate = baudrate;
        }

        #endregion

        #region  Methods

        #region 组件行为 20-21

        /// <summary>
        /// The baud rate comes from the "IOBaudRate" system setting; a missing or non-numeric value
        /// falls back to 9600. Each call creates a new MySerialPort and subscribes this instance to
        /// its connection event.
        /// </summary>
        public void Initialize()
        {
            portSetting = MainForm.PortSetting;
            int baudrate;
            if (!int.TryParse(DataAccess.SystemSet.Instance["IOBaudRate"], out baudrate))
            {
                baudrate = 9600;
            }

            _serialPort = new MySerialPort(portSetting.PortNumber, baudrate,
                portSetting.Parity, portSetting.DataBits, portSetting.StopBits);
            _serialPort.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(CheckSerialPortConnection);
        }




        /// <summary>
        /// Every command method goes through here. The lock is taken on the instance, which
        /// ReadPressure and ReadTemperature also lock; Monitor locks are reentrant, so the nested
        /// lock on the same thread does not block. If the port cannot be opened, the result is an
        /// empty string, which ResolveMessage turns into an empty result.
        /// </summary>
        public string Send(CommandInfo cmd)
        {
            lock (this)
            {
                Open();
                if (!this._serialPort.IsOpen)
                    return string.Empty;
                // The command text is sent with a NUL terminator, using the command's own delay
                // time and cycle count.
                return Convert.ToString(this._serialPort.SendCmd(cmd.ToString(), "\0", cmd.DelayTime, cmd.SendCycTime));
            }
        }

        #endregion

        #region 基础发送22-30

        /// <summary>
        /// In test mode it returns "ConST211" and raises the event with an empty reply. Otherwise
        /// it sends ":R:OTYPE:" with a 600 ms delay and 3 cycles and returns the first field after
        /// ":OTYPE:".
        /// </summary>
        public virtual string GetMachineType()
        {
            if (TestState)
            {

                var args = new CheckSerialPortConnectionEventArgs();
                args.ConnectionState = true;
                args.CommandText = ":OTYPE:";
                args.ReturnValue = "";
                CheckSerialPortConnection(args);
                return "ConST211";
            }

            var cmdType = ":OTYPE:";
            int delayTime = 600;
            int sendCyc = 3;
            var value = this.Send(new CommandInfo(portSetting.Address, ":R:OTYPE:", delayTime, sendCyc, ""));
            LogWrapper.Debug("Machine::GetMachineType::" + value);
            return this.ResolveMessage(value, cmdType, 0, 1);
        }


        /// <summary>
        /// Returns the text after the last occurrence of cmd in value. For example, cmd ":OTYPE:"
        /// and value "1:F:OTYPE:ConST211" give "ConST211". The result is empty when either input is
        /// empty, when cmd does not occur, or when value contains cmd followed by ":E:".
        /// </summary>
        public string ReplaceCommand(string cmd, string value)
        {
            string ret = "";

            if (string.IsNullOrEmpty(cmd) || string.IsNullOrEmpty(value) || value.Contains(cmd + ":E:"))
            {
                return ret;
            }

            if (value.Contains(cmd))
            {
                int index = value.LastIndexOf(cmd);
                // The length argument is everything that remains after the command text, so the
                // result runs to the end of the reply.
                ret = value.Substring(index + cmd.Length, value.Length - index - cmd.Length);
            }
            return ret;
        }

        /// <summary>
        /// Returns the reply fields from startIndex up to but not including count, joined by ':';
        /// count is an exclusive end index, not a number of fields. For example, value
        /// "1:F:ORAN:0:60:BAR" with cmd ":ORAN:", startIndex 0 and count 3 gives payload
        /// "0:60:BAR", split into "0", "60" and "BAR", so the result is "0:60:BAR".
        /// </summary>
        public string ResolveMessage(string value, string cmd, int startIndex, int count)
        {
            string ret = string.Empty;

            // An empty range, where startIndex is at or past count, returns an empty string, just
            // as an empty reply does.
            if (string.IsNullOrEmpty(value) || startIndex < 0 || startIndex > count - 1)
            {
                return ret;
            }


            // Any ":E:" anywhere in the reply is treated as a device error.
            if (value.Contains(":E:"))
            {
                return ret;
            }

            string pureValue = ReplaceCommand(cmd, value);
            // Removes the NUL terminators so they do not end up inside the last field.
            if (pureValue.LastIndexOf("\0") >= 0)
                pureValue = pureValue.Replace("\0", "");

            string[] elements = pureValue.Split(':');
            // Missing fields still add a ':' so later fields keep their positions. For example, a
            // payload of just "0" with count 3 builds "0::", which becomes "0:" after the trailing
            // colon is removed.
            while (startIndex < count)
            {
                if (elements.Length <= startIndex)
                {
                    ret += ":";
                }
                else
                {
                    ret = ret + elements[startIndex] + ":";
                }
                startIndex++;
            }
            // Removes only the single colon added after the last field.
            if (ret.Contains(":") && ret.LastIndexOf(":") == ret.Length - 1)
            {
                ret = ret.Remove(ret.Length - 1, 1);
            }
            return ret;
        }



        /// <summary>
        /// Closes the port if it is open, because the port name is changed before reopening.
        /// </summary>
        internal void Open(string portName)
        {
            if (this._serialPort.IsOpen)
                this.Close();
            this._serialPort.PortName = portName;
            Open();
        }

        /// <summary>
        /// Does nothing if the port is already open, so Send can call it before every command.
        /// </summary>
        internal void Open()
        {
            if (this._serialPort.IsOpen == false)
            {
                this._serialPort.Open();
            }
        }

        /// <summary>
        /// Any exception from closing is swallowed.
        /// </summary>
        internal void Close()
        {
            try
            {
                this._serialPort.Close();
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Passes the arguments on only when someone has subscribed.
        /// </summary>
        private void CheckSerialPortConnection(CheckSerialPortConnectionEventArgs args)
        {
            if (null != CheckSerialPortConnectionEvent)
            {
                CheckSerialPortConnectionEvent(args);
            }
        }

        #region Command


        /// <summary>
        /// Unless the software's company name equals "const" (ignoring case), the device type is
        /// mapped through the [Model] section of Data\DeviceConfig.ini. Types starting with
        /// "const211" use the key M211 and those starting with "const273" use M273; any other type
        /// is used as the key itself. An empty INI value gives the localized "unknown" text, and an
        /// empty device type gives "".
        /// </summary>
        public string GetSELVENO2XXMachineType()
        {
            string value = this.GetMachineType();
            if (string.IsNullOrEmpty(value))
                return "";

            if (!SoftwareService.CompanyName.ToLower().Equals("const"))
            {
                string valueINI = "";
                if (value.ToLower().StartsWith("const211"))
                {
                    valueINI = Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "M211");
                }
                else if (value.ToLower().StartsWith("const273"))
                {
                    valueINI = Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "M273");
                }
                else
                {
                    valueINI = Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", value);
                }
                if (valueINI.Equals(""))
                {
                    return LangService.Resources["unknown"];
                }
                value = valueINI;
            }

            return value;
        }

        /// <summary>
        /// In test mode it waits twice for 20 to 29 ms, raises the event with a canned "14.50:KPA"
        /// reply, and returns the ramped value with the unit BAR. Otherwise it returns two fields,
        /// value and unit, from the ":MRMD:" reply.
        /// </summary>
        internal string ReadPressure()
        {
            if (TestState)
            {
                // The seed is the whole day number of the OLE date multiplied by the current
                // millisecond.
                var rm = new Random((int)DateTime.Now.ToOADate() * DateTime.Now.Millisecond);

                System.Threading.Thread.Sleep(rm.Next(20, 30));

                var args = new CheckSerialPortConnectionEventArgs();
                args.ConnectionState = true;
                args.CommandText = ":MRMD:";
                args.ReturnValue = "14.50:KPA";

                System.Threading.Thread.Sleep(rm.Next(20, 30));
                CheckSerialPortConnection(args);

                // The direction flips above data1 + 1 and below data1. Starting from data = data1
                // = 1.5, the first call counts up and returns "1.501:BAR", and the value climbs to
                // about 2.5 before it turns.
                if ((data) > data1 + 1)
                    addflag = false;
                else if (data < data1)
                    addflag = true;

                if (addflag)
                    data = data + 0.001;
                else
                    data = data - 0.001;

                return string.Format("{0}:{1}", data, "BAR");
            }
            else
            {
                lock (this)
                {
                    var cmdType = ":MRMD:";
                    var value = this.Send(new CommandInfo(portSetting.Address, ":R:MRMD:", 400, 3, ""));
                    LogWrapper.Debug("Machine::ReadPressure::" + value);
                    return this.ResolveMessage(value, cmdType, 0, 2);
                }
            }
        }

        /// <summary>
        /// Parses the reply itself instead of using ResolveMessage. The reply must contain
        /// ":F:OTEMP:"; spaces and NULs are removed before it is split on ':'. Field 2 equal to "E"
        /// means an error, and field 3 is converted by DataFormatter.ICStringToDouble; for example,
        /// "1:F:OTEMP:24.5" yields field 3 = "24.5". Any failure returns an empty string.
        /// </summary>
        internal string ReadTemperature()
        {
            if (TestState)
            {
                return "24.5";
            }

            lock (this)
            {
                var cmdType = ":OTEMP:";
                var value = this.Send(new CommandInfo(portSetting.Address, ":R:OTEMP:", 400, 3, ""));
                LogWrapper.Debug("Machine::ReadTemperature::" + value);
                double temp = 0.0;

                if (!value.Contains(":F:OTEMP:"))
                    return string.Empty;

                var arrTemps = value.Replace(" ", "").Replace("\0", "").Split(':');
                if (arrTemps.Length < 4 || arrTemps[2] == "E")
                    return string.Empty;

                if (!DataFormatter.ICStringToDouble(arrTemps[3], out temp))
                    return string.Empty;

                // The value is formatted with double.ToString, so it uses the current culture.
                return temp.ToString();
            }
        }




        /// <summary>
        /// Returns three fields, minimum, maximum and unit, such as "0:60:BAR".
        /// </summary>
        internal string ReadPressureRange()
        {
            if (TestState)
            {
                var args = new CheckSerialPortConnectionEventArgs();
                args.ConnectionState = true;
                args.CommandText = ":ORAN:";
                args.ReturnValue = "0:60:BAR";
                CheckSerialPortConnection(args);
                return "0:60:BAR";
            }

            var cmdType = ":ORAN:";
            var value = this.Send(new CommandInfo(portSetting.Address, ":R:ORAN:", 600, 3, ""));
            LogWrapper.Debug("Machine::ReadPressureRange::" + value);
            return this.ResolveMessage(value, cmdType, 0, 3);
        }

        internal string ReadPressureCode()
        {
            if (TestState)
            {

                var args = new CheckSerialPortConnectionEventArgs();
                args.ConnectionState = true;
                args.CommandText = ":OCODE:";
                args.ReturnValue = "";
                CheckSerialPortConnection(args);
                // The test code is "211" followed by the time as HHmmss and the current
                // millisecond, so it changes with each call.
                return "211" + DateTime.Now.ToString("HHmmss") + DateTime.Now.Millisecond;
            }

            var cmdType = ":OCODE:";
            var value = this.Send(new CommandInfo(portSetting.Address, ":R:OCODE:", 600, 3, ""));
            LogWrapper.Debug("Machine::ReadPressureCode::" + value);
            return this.ResolveMessage(value, cmdType, 0, 1);
        }


        /// <summary>
        /// Any error or empty reply gives false, because the resolved field is then empty.
        /// </summary>
        public bool ReadZeroLockState()
        {
            var cmdType = ":OLOCK:";
            var value = this.Send(new CommandInfo(portSetting.Address, ":R:OLOCK:", 600, 3, ""));
            bool isLock = this.ResolveMessage(value, cmdType, 0, 1).Contains("1");
            return isLock;
        }

        /// <summary>
        /// Writes 1 to lock and 0 to unlock; success means the resolved reply field contains "OK".
        /// </summary>
        public bool SetZeroLockState(bool isLock)
        {
            var cmdType = ":OLOCK:";
            var value = this.Send(new CommandInfo(portSetting.Address, string.Format(":W:OLOCK:{0}", isLock ? "1" : "0"), 600, 3, ""));
            bool isLockSeted = this.ResolveMessage(value, cmdType, 0, 1).Contains("OK");
            return isLockSeted;
        }


        /// <summary>
        /// The lock is set only after zeroing succeeds, and the lock result becomes the return
        /// value; if zeroing fails, no lock is sent.
        /// </summary>
        public bool SetZero()
        {
            var cmdType = ":OZERO:";
            var value = this.Send(new CommandInfo(portSetting.Address, ":W:OZERO:", 600, 3, ""));
            bool isZeroed = this.ResolveMessage(value, cmdType, 0, 1).Contains("OK");
            if (isZeroed)
            {
                return this.SetZeroLockState(true);
            }
            else
            {
                return false;
            }


        }

        #endregion

        #region Datalog

        /// <summary>
        /// The command has no trailing colon. The result is true only when the reply, with spaces
        /// removed, contains "F:OFEN:1:1".
        /// </summary>
        public bool IsDPGM()
        {
            string s = this.Send(new CommandInfo(portSetting.Address, ":R:OFEN", 600, 3, ""));
            if (s.Replace(" ","").Contains("F:OFEN:1:1"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends 1 to start and 0 to stop; success means "OK" appears anywhere in the raw reply.
        /// </summary>
        public bool StartLogging(bool isStart)
        {
            int mode = isStart ? 1 : 0;
            string s = this.Send(new CommandInfo(portSetting.Address, string.Format(":W:OFRUN:{0}", mode), 600, 3, ""));
            if (s.Contains("OK"))
                return true;
            return false;
        }

        /// <summary>
        /// The interval is written verbatim, in whatever unit the device uses.
        /// </summary>
        public bool SetLoggingInterval(int interval)
        {
            string s = this.Send(new CommandInfo(portSetting.Address, string.Format(":W:OFTIM:{0}", interval), 600, 3, ""));
            if (s.Contains("OK"))
                return true;
            return false;
        }

        /// <summary>
        /// Fields 3 to 6 of the raw reply, split on ':', become the four entries. A reply with
        /// fewer than seven fields leaves all four entries null.
        /// </summary>
        public string[] GetLoggingStatue()
        {
            string[] ss = new string[4];
            string s = this.Send(new CommandInfo(portSetting.Address, string.Format(":R:OFSTA"), 600, 3, ""));
            string[] x = s.Split(':');
            if (x != null && x.Length >= 7) {
                ss[0] = x[3];
                ss[1] = x[4];
                ss[2] = x[5];
                ss[3] = x[6];
            }
            return ss;
        }

        /// <summary>
        /// Field 3 is taken as yyMMddHHmmss digits; "20" is prepended and the text is reformatted
        /// as yyyy-MM-dd HH:mm:ss. The field must hold at least twelve characters for the Substring
        /// calls. A reply with fewer than four fields returns an empty string.
        /// </summary>
        public string GetRTCTime()
        {
            string s1 = string.Empty;
            string s = this.Send(new CommandInfo(portSetting.Address, string.Format(":R:ORTC"), 600, 3, ""));
            string[] ss = s.Split(':');
            if (ss != null && ss.Length >= 4) {
                s1 = string.Format("20{0}", ss[3]);
                string year = s1.Substring(0, 4);
                string month = s1.Substring(4, 2);
                string day = s1.Substring(6, 2);
                string hour = s1.Substring(8, 2);
                string minute = s1.Substring(10, 2);
                string second = s1.Substring(12, 2);
                s1 = $"{year}-{month}-{day} {hour}:{minute}:{second}";
            }
            return s1;
        }

        /// <summary>
        /// rtcTime is sent verbatim, so the caller must supply it in the device's format.
        /// </summary>
        public bool SetRTCTime(string rtcTime)
        {
            string s = this.Send(new CommandInfo(portSetting.Address, string.Format(":W:ORTC:{0}", rtcTime), 600, 3, ""));
            if (s.Contains("OK"))
                return true;
            return false;
        }

        public bool DeleteLoggingFile()
        {
            string s = this.Send(new CommandInfo(portSetting.Address, string.Format(":W:OFDEL:211"), 600, 3, ""));
            if (s.Contains("OK"))
                return true;
            return false;
        }

        /// <summary>
        /// Receives the download progress as a percentage while SendTelegram runs a bulk
        /// ":W:OFSAP:1" transfer.
        /// </summary>
        public event DataReceivingHandler DataReceiveEvent;

        /// <summary>
        /// Exchanges raw bytes and bypasses Send: it does not open the port and returns null if the
        /// port is closed. Stale input is discarded, the command is written with a NUL terminator,
        /// and the port is then polled every 50 ms. Each poll drains all available bytes and resets
        /// the idle counter. The method stops after emptyOutCount empty polls in a row, so 20 means
        /// about one second of silence.
        /// </summary>
        public byte[] SendTelegram(string command, int emptyOutCount) {
            List<byte> lsData = new List<byte>();
            lock (this) {
                if (!this._serialPort.IsOpen)
                    return null;
                this._serialPort.DiscardInBuffer();
                this._serialPort.Write(string.Format("{0}\0", command));
                int nCount = 0;
                while (true) {
                    if (command.Contains(":W:OFSAP:1")) //传输的数据才进度条
                    {
                        if (DataReceiveEvent!=null) {
                            // Progress is bytes received times 100 divided by byteCount, the total
                            // set by GetLoggingFile; for example, 4100 of 8200 bytes gives 50.
                            DataReceiveEvent(lsData.Count*100/byteCount);
                        }
                    }
                    Thread.Sleep(50);
                    if (this._serialPort.BytesToRead > 0) {
                        while (this._serialPort.BytesToRead > 0) {
                            lsData.Add((byte)this._serialPort.ReadByte());
                        }
                        nCount = 0;
                    } else {
                        if (++nCount >= emptyOutCount)
                            break;
                    }
                }
                return lsData.ToArray();
            }
        }

        /// <summary>
        /// Total byte count of the log, written by GetLoggingFile and read by SendTelegram for its
        /// progress reports.
        /// </summary>
        int byteCount = 0;
        /// <summary>
        /// Returns null whenever a command is not acknowledged, a reply cannot be parsed, or
        /// packages are still missing after the retries.
        /// </summary>
        public List<DataItem> GetLoggingFile() {

            #region 发送终止传输指令
            var result = this.Send(new CommandInfo(portSetting.Address, string.Format(":W:OFSAP:0"), 600, 3, ""));
            if (!result.Contains("OK"))
            {
                LogWrapper.Debug("Result from \"W:OFRUN:0\" : " + result);
                return null;
            }
            result = this.Send(new CommandInfo(portSetting.Address, string.Format(":W:OFRUN:0"), 600, 3, ""));
            if (!result.Contains("OK"))
            {
                LogWrapper.Debug("Result from \"W:OFRUN:0\" : " + result);
                return null;
            }
            #endregion


            #region 发送指令获取总列表数目（package）和总数目（data）

            // Fields 3, 4 and 5 of the reply are the total byte count, the package count and the
            // number of saved records; at least six fields must be present.
            string ss = this.Send(new CommandInfo(portSetting.Address, string.Format(":R:OFSPA:"), 600, 3, ""));
            string[] replyFields = ss.Split(':');
            if (replyFields.Length < 6) {
                LogWrapper.Debug("Result from \"R:OFSPA:\" : " + ss);
                return null;
            }
            int allCount = 0;
            int saveDataCount = 0;
            if (!int.TryParse(replyFields[3], out byteCount) || !int.TryParse(replyFields[4], out allCount)  || !int.TryParse(replyFields[5], out saveDataCount)) {
                LogWrapper.Debug("Result from \"R:OFSPA:\" : 3-" + replyFields[3] + " 4-" + replyFields[4] + " 5-" + replyFields[5]);
                return null;
            }

            #endregion

            #region 发送指令获取所有列表，依次添加到字典，移除重复的，并检查是否存在不存在的列表

            string ss1 = string.Empty;
            string s1 = string.Format("255:W:OFSAP:1");

            // ISO-8859-1 maps each byte to one character and back unchanged, so the binary payload
            // survives the round trip through a string.
            ss1 = Encoding.GetEncoding("iso-8859-1").GetString(this.SendTelegram(s1,20));
            string AvailableCommand = string.Format(":F:OFSAP:1\0");
            if (ss1.Contains(AvailableCommand) && ss1.Length >= AvailableCommand.Length)
            {
            }
            else
            {
                LogWrapper.Debug("Result from \"W:OFSPA:1\" : " + ss1);
                return null;
            }
            // Skips the 11-character acknowledgement plus three more characters, 14 in all. This
            // assumes the acknowledgement follows a three-character prefix at the very start of
            // the reply.
            string finstring = ss1.Substring(AvailableCommand.Length + 3 , ss1.Length - AvailableCommand.Length - 3);
            Dictionary<int, Package> pgDictionary = new Dictionary<int, Package>();
            byte[] buffer = Encoding.GetEncoding("iso-8859-1").GetBytes(finstring);
            
            Type TypesPackageStructureType = typeof(Package);
            int sizeReceivePackageStruct = Marshal.SizeOf(TypesPackageStructureType);
            // Cuts the payload into 82-byte packages and drops a trailing partial chunk. For
            // duplicate package numbers, the first copy is kept; a chunk that fails to marshal is
            // skipped.
            for (int i=0;i< buffer.Length; i+=82)
            {
                if (i+82 > buffer.Length)
                {
                    break;
                }
                byte[] barray = new byte[82];
                Array.Copy(buffer, i, barray, 0, barray.Length);
                try
                {
                    IntPtr pEmbedded = Marshal.AllocHGlobal(sizeReceivePackageStruct);
                    try
                    {
                        Marshal.Copy(barray, 0, pEmbedded, barray.Length);
                        Package pg = (Package)Marshal.PtrToStructure(pEmbedded, TypesPackageStructureType);
                        if (pgDictionary.ContainsKey((int)pg.PackageNum))
                        {
                            continue;
                        }
                        pgDictionary.Add((int)pg.PackageNum, pg);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(pEmbedded);
                    }
                }
                catch { }

            }

            
            string readCommand =string.Empty;
            bool ok = true;
            List<int> NoDataPackages = new List<int>();
            // Packages are numbered from 1 to allCount; every number not yet received is queued
            // for a retry.
            for (int i = 1; i <=allCount; i++)
            {
                if (pgDictionary.ContainsKey(i))
                {
                    continue;
                }
                NoDataPackages.Add(i);
            }
            if (NoDataPackages.Count > 0)
            {
                // The tolerance is the larger of 20 and 1% of allCount. For example, 5000 packages
                // allow 50 missing, while 1000 packages allow 20. More missing packages than that
                // fail the download without any retry.
                int minCount = 20;
                if (allCount * 0.01 > minCount)
                    minCount = (int)(allCount * 0.01);
                if (NoDataPackages.Count > minCount)
                {
                    LogWrapper.Debug("NoDataPackages.Count > (minCount = 20) → OK is false !");
                    ok = false
                        ;
                }
                else 
                {
                    // Each missing package is requested on its own with "255:R:OFSSP:n". Running
                    // out of attempts or hitting a marshalling exception sets ok to false, which
                    // stops the remaining retries.
                    for (int i = 0; i < NoDataPackages.Count; i++)
                    {
                        if (!ok)
                        {
                            break;
                        }
                        int j = 0;
                        // j is incremented before each request, so requests are made with j from 1
                        // to 5, and the check for j == 5 ends the loop after the fifth failure.
                        while (j <= 5)
                        {
                            if (j == 5)
                            {
                                LogWrapper.Debug("Try Count = 5 → OK is false !");
                                ok = false;
                                break;
                            }
                            j++;
                            readCommand = string.Format("255:R:OFSSP:{0}", NoDataPackages[i]);
                            ss1 = Encoding.GetEncoding("iso-8859-1").GetString(this.SendTelegram(readCommand, 10));
                            AvailableCommand = string.Format("255:F:OFSSP:{0}", NoDataPackages[i]);
                            // Every occurrence of the header text is removed, not only a leading
                            // one, and the rest must be exactly 82 bytes.
                            finstring = ss1.Replace(AvailableCommand, string.Empty);
                            buffer = Encoding.GetEncoding("iso-8859-1").GetBytes(finstring);
                            if (buffer.Length != 82)
                            {
                                continue;
                            }
                            byte[] barray = buffer;
                            try
                            {
                                IntPtr pEmbedded = Marshal.AllocHGlobal(sizeReceivePackageStruct);
                                try
                                {
                                    Marshal.Copy(barray, 0, pEmbedded, barray.Length);
                                    Package pg = (Package)Marshal.PtrToStructure(pEmbedded, TypesPackageStructureType);
                                    if (pgDictionary.ContainsKey((int)pg.PackageNum))
                                    {
                                        // A package whose number is already stored does not count
                                        // as received, so the loop moves on to the next attempt;
                                        // the finally block still frees the buffer.
                                        continue;
                                    }
                                    pgDictionary.Add((int)pg.PackageNum, pg);
                                    break;
                                }
                                finally
                                {
                                    Marshal.FreeHGlobal(pEmbedded);
                                }
                            
                            }
                            catch
                            {
                                LogWrapper.Debug("Try Catch → OK is false");
                                ok = false;
                                break;
                            }
                        }
                    }
                }
            }

            if (!ok)
                return null;


            #endregion

            #region 依次将data添加到列表组成数据列表

            byte[] buffers = new byte[80 * allCount];
            // Packages are joined in order 1..allCount by key; numbers outside that range are
            // ignored, and a missing one fails the download.
            for (int i = 1; i <= allCount; i++)
            {
                if (!pgDictionary.ContainsKey(i))
                    return null;
                Package pg = pgDictionary[i];
                Array.Copy(pg.Data, 0, buffers, (i - 1) * 80, pg.Data.Length);
            }
            List<DataItem> LoggingItems = new List<DataItem>();
            byte[] commHex = null;

            TypesPackageStructureType = typeof(DataItem);
            sizeReceivePackageStruct = Marshal.SizeOf(TypesPackageStructureType);
            // The marker bytes EB A5 A5 A7 start a 13-byte header: the 9 bytes after the marker
            // become commHex. Every other position starts a 6-byte record that is combined with
            // the most recent header.
            for (int i = 0; (i < buffers.Length&&i+6<=buffers.Length); )
            {
                if (buffers[i] == 0xEB && buffers[i + 1] == 0xA5 && buffers[i + 2] == 0xA5 && buffers[i + 3] == 0xA7)
                {
                    commHex = new byte[9];
                    Array.Copy(buffers, i + 4, commHex, 0, commHex.Length);
                    for (int j = 3; j < commHex.Length; j++)
                    {
                        int bcd = (int)commHex[j];
                        // Header bytes 3 to 8 are converted from BCD to binary; for example, 0x59
                        // becomes 5 * 10 + 9 = 59.
                        int number = (bcd >> 4 & 0x0F) * 10 + (bcd & 0x0F);
                       
                        commHex[j] = (byte)number;
                    }
                    i += 13;
                }
                else
                {
                    byte[] barray = new byte[6];
                    Array.Copy(buffers, i, barray, 0, barray.Length);
                    IntPtr pEmbedded = Marshal.AllocHGlobal(sizeReceivePackageStruct);
                    try
                    {
                        // The 20-byte image has the 9 header bytes at offsets 0 to 8, three zero
                        // bytes, the 6 record bytes at offsets 12 to 17 and two zero bytes at the
                        // end. A record found before any header leaves commHex null, so Array.Copy
                        // throws; the catch logs it and the record is skipped.
                        byte[] c = new byte[20];
                        Array.Copy(commHex, c, commHex.Length);
                        Array.Copy(barray, 0, c, commHex.Length + 3, 6);
                        Marshal.Copy(c, 0, pEmbedded, c.Length);
                        DataItem li = (DataItem)Marshal.PtrToStructure(pEmbedded, TypesPackageStructureType);
                        LoggingItems.Add(li);
                    }
                    catch( Exception ex) {
                        LogWrapper.Debug(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                        Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(pEmbedded);
                    }
                    i += 6;
                }
            }
            // Drops items from the end until the count matches the saved-record count reported by
            // the device.
            while (LoggingItems.Count > saveDataCount&&LoggingItems.Count>0)
                LoggingItems.RemoveAt(LoggingItems.Count-1);
            return LoggingItems;
        }

        #endregion

        #endregion

        #endregion

        #region others


        /// <summary>
        /// Reopens the port at the new rate and reads the pressure once, discarding the result.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        internal void ModifyBaudRate(int BaudRate)
        {
            try
            {
                this._serialPort.Close();
                this._serialPort.BaudRate = BaudRate;
                this._serialPort.Open();
                string a = this.ReadPressure();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Only sets the property; an open port is not closed and reopened here.
        /// </summary>
        internal void SetBaudRate(int baudrate)
        {
            this._serialPort.BaudRate = baudrate;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes the port only when MySerialPort reports it as online, and swallows any exception.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (null != this._serialPort && this._serialPort.Online)
                {
                    this._serialPort.Close();
                }

            }
            catch { }
        }

        #endregion



    }
}
