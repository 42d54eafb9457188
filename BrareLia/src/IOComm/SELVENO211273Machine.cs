/*
 * Drives a gauge over a serial port with colon-delimited text commands. Each operation builds a
 * CommandInfo from the configured address, a command, a delay and a repeat count, and passes it to
 * Send, which opens the port if needed and waits for a NUL-terminated reply. Fields are then
 * picked out of the reply by splitting on colons. The 273 methods use their own command set in the
 * same way. Logging-file download is the one bulk path: SendTelegram streams raw bytes, and
 * GetLoggingFile cuts them into fixed-size packages, re-requests missing ones, reassembles them in
 * order and unpacks records, sharing byteCount with SendTelegram for progress.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using BrareLia.Configuration;
using BrareLia.Base;

using Selbera.Comm.Devices;
using Selbera.Domain.Mechanics;
using Selbera.Domain;
using Selbera.Domain.Thermology;
using Selbera.Domain.DataProcessing;
using BrareLia.DataAccess;
using BrareLia.Model;
using System.Text;
using System.Globalization;
using BrareLia.NetConn;
using BrareLia.BizLogic;
using System.Windows.Forms;

namespace BrareLia.IOComm
{
    /// <summary>
    /// Every constructor calls Initialize first, so PortSetting and SerialPort exist before any
    /// property forwards to them or any command is sent.
    /// </summary>
    public class SELVENO211273Machine : MachineBase
    {
        /// <summary>
        /// Assigned from MainForm.PortSetting in Initialize; its Address is placed in every
        /// CommandInfo this class sends.
        /// </summary>
        public override SerialPortSetting PortSetting { get; set; }

        public override MySerialPort SerialPort { get; set; }

        /// <summary>
        /// Reads and writes the flag on SerialPort, so it can only be used once Initialize has
        /// created the port.
        /// </summary>
        public override bool AbortIOComm
        {
            get { return SerialPort.AbortIOComm; }
            set { SerialPort.AbortIOComm = value; }
        }

        /// <summary>
        /// Total byte count from the :R:OFSPA: reply. GetLoggingFile sets it before the bulk read,
        /// and SendTelegram divides by it for progress. While it is zero, no progress is raised.
        /// </summary>
        private int byteCount = 0;

        /// <summary>
        /// Only initializes and logs the settings it took over; unlike the other constructor it
        /// sends nothing to the device.
        /// </summary>
        public SELVENO211273Machine()
        {
            Initialize();

            if (PortSetting != null)
            {
                LogWrapper.Debug(string.Format(
                    "PortName:{0}" + System.Environment.NewLine +
                    "Baudrate:{1}" + System.Environment.NewLine +
                    "Parity:{2}" + System.Environment.NewLine +
                    "DataBits:{3}" + System.Environment.NewLine +
                    "StopBits:{4}",
                    PortSetting.PortNumber,
                    PortSetting.BaudRate,
                    PortSetting.Parity.ToString(),
                    PortSetting.DataBits,
                    PortSetting.StopBits.ToString()));
            }
        }

        /// <summary>
        /// Settings from Initialize are used except for the port name and baud rate, which come
        /// from the arguments. If the buzzer is configured off, :W:OBEEP:0 is sent; Send opens the
        /// port for it. Failures are logged, and construction still completes.
        /// </summary>
        public SELVENO211273Machine(string portName, int baudrate)
        {
            Initialize();

            // These assignments replace the name and rate that Initialize took from PortSetting
            // and the IOBaudRate setting.
            SerialPort.PortName = portName;
            SerialPort.BaudRate = baudrate;

            this.PortName = portName;

            try
            {
                if (!GlobalParameters.IsOpenBuzzer)
                {
                    // This is the same command that CloseBuzzerOrNot(true) sends. The reply is not
                    // checked.
                    string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":W:OBEEP:0", 600, 3));
                }
            }
            catch (Exception ec)
            {
                LogWrapper.Exception(ec); ;
            }

            // Logs the port name and rate passed in, which may differ from those stored in
            // PortSetting.
            if (PortSetting != null)
            {
                LogWrapper.Debug(string.Format(
                    "PortName:{0}" + System.Environment.NewLine +
                    "Baudrate:{1}" + System.Environment.NewLine +
                    "Parity:{2}" + System.Environment.NewLine +
                    "DataBits:{3}" + System.Environment.NewLine +
                    "StopBits:{4}",
                    portName,
                    baudrate,
                    PortSetting.Parity.ToString(),
                    PortSetting.DataBits,
                    PortSetting.StopBits.ToString()));
            }
        }

        #region inherit & override

        /// <summary>
        /// The baud rate comes from the IOBaudRate system setting and falls back to 9600 when that
        /// value is missing or not an integer, e.g. "abc" gives 9600. The other line parameters
        /// come from the shared PortSetting.
        /// </summary>
        public override void Initialize()
        {
            this.PortSetting = MainForm.PortSetting;

            int baudrate;

            if (!int.TryParse(SystemSet.Instance["IOBaudRate"], out baudrate))
            {
                baudrate = 9600;
            }

            this.SerialPort = new MySerialPort(
                this.PortSetting.PortNumber,
                baudrate,
                this.PortSetting.Parity,
                this.PortSetting.DataBits,
                this.PortSetting.StopBits)
            {
                WriteTimeout = 1000
            };
            // Test-state branches in ReadPressureCode and GetMachineType call the same handler
            // directly with a faked successful check.
            this.SerialPort.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(this.CheckSerialPortConnection);
            this.PortName = PortSetting.PortNumber;
        }

        /// <summary>
        /// An open port is closed first, so the name is only changed while the port is closed.
        /// Open() then reopens it under the new name.
        /// </summary>
        internal override void Open(string portName)
        {
            if (this.SerialPort.IsOpen)
                this.Close();

            this.SerialPort.PortName = portName;
            this.Open();
        }

        internal override void Open()
        {
            if (!this.SerialPort.IsOpen)
            {
                this.SerialPort.Open();
            }
        }

        /// <summary>
        /// Any exception from closing is swallowed, so callers such as Open(string) continue even
        /// when the close fails.
        /// </summary>
        internal override void Close()
        {
            try
            {
                this.SerialPort.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes, changes the rate and reopens, then issues one pressure read over the new rate.
        /// The reading is not returned, and exceptions are logged rather than thrown, so the caller
        /// is not told whether the device answered.
        /// </summary>
        internal override void ModifyBaudRate(int BaudRate)
        {
            try
            {
                this.SerialPort.Close();
                this.SerialPort.BaudRate = BaudRate;
                this.SerialPort.Open();
                string contents = ReadPressure();
            }
            catch (Exception ec)
            {
                LogWrapper.Exception(ec);
            }
        }

        /// <summary>
        /// Only sets the property; the port is not reopened, unlike in ModifyBaudRate.
        /// </summary>
        internal override void SetBaudRate(int baudrate)
        {
            this.SerialPort.BaudRate = baudrate;
        }

        /// <summary>
        /// Closes only when SerialPort exists and reports Online. Errors are swallowed so disposal
        /// never throws from here.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.SerialPort != null && this.SerialPort.Online)
                {
                    this.SerialPort.Close();
                }
            }
            catch
            {
            }
        }

        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.DPG;
        }

        /// <summary>
        /// Returns "" when the device gives no type. Under the ADT app type, the type is mapped
        /// through the Model section of DeviceConfig.ini by a case-insensitive prefix, e.g.
        /// "ConST211" looks up key M211. An empty entry yields the localized "unknown". Otherwise
        /// the raw type is returned.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            string machineType = GetMachineType();
            if (string.IsNullOrEmpty(machineType))
            {
                return "";
            }

            if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT")
            {
                string temp = "";

                if (machineType.ToLower().StartsWith("const211"))
                {
                    temp = Utilities.ReadINIValue(Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "M211");
                }
                else if (machineType.ToLower().StartsWith("const221"))
                {
                    temp = Utilities.ReadINIValue(Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "DPG2");
                }
                else if (machineType.ToLower().StartsWith("const273"))
                {
                    temp = Utilities.ReadINIValue(Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "M273");
                }
                else
                {
                    // A type with none of the three prefixes is looked up under its own full name.
                    temp = Utilities.ReadINIValue(Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", machineType);
                }

                if (temp.Equals(""))
                {
                    return LangService.Resources["unknown"];
                }

                machineType = temp;
            }

            if (NetDeviceHelper.isTest)
            {
                LogWrapper.Debug("*NetDevice*GetSELVENOMachineType:" + machineType);
            }

            return machineType;
        }

        /// <summary>
        /// Holds the instance lock across the request and its possible resend, so no other locked
        /// caller can slip a command in between.
        /// </summary>
        public override Pressure GetPressure()
        {
            lock (this)
            {
                string unitAliasName = ":MRMD:";
                string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:MRMD:", 400, 3));
                // A reply containing :E: gets exactly one resend, and the second reply is used
                // whatever it contains.
                if (sendStr.Contains(":E:"))
                {
                    LogWrapper.Info("Machine::ReadPressure:ERROR:" + sendStr);
                    sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:MRMD:", 400, 3));
                }
                string ret = this.ResolveMessage(sendStr, unitAliasName, 0, 2);

                LogWrapper.Debug("*NetDevice*ReadPressure:" + ret);

                string[] strMsgs = ret.Split(new char[] { ':' });
                // The first field of the resolved reply becomes the value and the second becomes
                // the unit, so this depends on the shape that ResolveMessage returns.
                string value = strMsgs[0];
                // The value is parsed with ICStringToDouble. If the resolved text contains no
                // colon, strMsgs has one element and strMsgs[1] throws IndexOutOfRangeException.
                return new Pressure(DataConverter.ICStringToDouble(value), Unit.Parse(strMsgs[1]));
            }
        }

        //返回的是原始的值
        internal override string ReadPressure()
        {
            // Same exchange and single resend as GetPressure, but the resolved text is returned
            // unparsed. ModifyBaudRate calls this as its probe after changing the rate.
            lock (this)
            {
                string unitAliasName = ":MRMD:";
                string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:MRMD:", 400, 3));
                if (sendStr.Contains(":E:"))
                {
                    LogWrapper.Info("Machine::ReadPressure:ERROR:" + sendStr);
                    sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:MRMD:", 400, 3));
                }
                string ret = this.ResolveMessage(sendStr, unitAliasName, 0, 2);

                LogWrapper.Debug("*NetDevice*ReadPressure:" + ret);

                return ret;
            }
        }

        /// <summary>
        /// Returns Temperature.Empty, not an exception, whenever the reply lacks :F:OTEMP:, has an
        /// E in field 2, has fewer than four fields, or has a non-numeric field 3. The unit is
        /// always Celsius.
        /// </summary>
        public override Temperature GetTemperature()
        {
            lock (this)
            {
                string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OTEMP:", 400, 3));
                if (sendStr.Contains(":E:"))
                {
                    LogWrapper.Info("Machine::ReadTemperature:ERROR:" + sendStr);
                    sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OTEMP:", 400, 3));
                }
                double test = 0;
                if (!sendStr.Contains(":F:OTEMP:"))
                {
                    return Temperature.Empty;
                }
                // Spaces and NULs are stripped before splitting. For example, ":F:OTEMP:23.5"
                // splits into "", "F", "OTEMP", "23.5", so field 3 holds the value.
                string[] strs = sendStr.Replace(" ", "").Replace("\0", "").Split(new char[] { ':' });
                if (strs.Length < 4 || strs[2] == "E")
                {
                    return Temperature.Empty;
                }
                // The first parse only validates the text and supplies the logged number; the
                // value is parsed again to build the result.
                if (DataConverter.ICStringToDouble(strs[3], out test))
                {
                    LogWrapper.Debug("*NetDevice*ReadTemperature:" + test.ToString());
                    return new Temperature(DataConverter.ICStringToDouble(strs[3]), TemperatureUnit.C);
                }
                return Temperature.Empty;
            }
        }

        /// <summary>
        /// Same checks as GetTemperature, but returns field 3 as text, or string.Empty wherever
        /// GetTemperature returns Temperature.Empty.
        /// </summary>
        internal override string ReadTemperature()
        {
            lock (this)
            {
                string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OTEMP:", 400, 3));
                if (sendStr.Contains(":E:"))
                {
                    LogWrapper.Info("Machine::ReadTemperature:ERROR:" + sendStr);
                    sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OTEMP:", 400, 3));
                }
                double test = 0;
                if (!sendStr.Contains(":F:OTEMP:"))
                {
                    return string.Empty;
                }
                string[] strs = sendStr.Replace(" ", "").Replace("\0", "").Split(new char[] { ':' });
                if (strs.Length < 4 || strs[2] == "E")
                {
                    return string.Empty;
                }
                if (DataConverter.ICStringToDouble(strs[3], out test))
                {
                    LogWrapper.Debug("*NetDevice*ReadTemperature:" + test.ToString());
                    return strs[3];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the pressure and temperature reads, this takes no lock of its own, although Send
        /// locks each single exchange. The resolved text is expected as low:high:unitAlias and is
        /// handed to the three parsers below.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            string strRang = "";

            string unitAliasName = ":ORAN:";
            string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:ORAN:", 600, 3));
            LogWrapper.Debug("Machine::ReadPressureRange::" + sendStr);
            // For example, resolved text "0,0:2,5:x" gives low 0.0, high 2.5 and unit alias x once
            // the commas become points.
            strRang = this.ResolveMessage(sendStr, unitAliasName, 0, 3);

            if (NetDeviceHelper.isTest)
            {
                LogWrapper.Debug("*NetDevice*ReadPressureRange:" + strRang);
            }

            gauge.RangeHigh = this.ReadPressureRangeHigh(strRang);
            gauge.RangeLow = this.ReadPressureRangeLow(strRang);
            gauge.RangeUnit = this.ReadPressureRangeUnit(strRang);
        }

        /// <summary>
        /// Takes field 1 of the range text. It returns 0 when the text has fewer than three colon
        /// fields or when StringToChinaDouble rejects the field.
        /// </summary>
        internal float ReadPressureRangeHigh(string value)
        {
            string[] ts = value.Split(new char[] { ':' });
            float result = 0;

            if (ts.Length >= 3 && value.Length > 2)
            {
                double result2 = 0;
                // Decimal commas are turned into points before parsing, so "2,5" is parsed as
                // "2.5".
                if (ts[0].Contains(','))
                    ts[0] = ts[0].Replace(",", ".");
                if (ts[1].Contains(','))
                    ts[1] = ts[1].Replace(",", ".");

                if (DataConverter.StringToChinaDouble(ts[1], ref result2))
                {
                    result = (float)result2;
                }
            }

            return result;
        }

        /// <summary>
        /// Mirror of ReadPressureRangeHigh that reads field 0, with the same zero result on short
        /// or unparsable input.
        /// </summary>
        internal float ReadPressureRangeLow(string value)
        {
            string[] ts = value.Split(new char[] { ':' });
            float result = 0;

            if (ts.Length >= 3 && value.Length > 2)
            {
                double result2 = 0;
                if (ts[0].Contains(','))
                    ts[0] = ts[0].Replace(",", ".");
                if (ts[1].Contains(','))
                    ts[1] = ts[1].Replace(",", ".");

                if (DataConverter.StringToChinaDouble(ts[0], ref result2))
                {
                    result = (float)result2;
                }
            }

            return result;
        }

        /// <summary>
        /// Field 2 is the device's unit alias, translated by
        /// PressureConversion.ConvertUnitAliasToName. It returns "" when the text has fewer than
        /// three fields.
        /// </summary>
        internal string ReadPressureRangeUnit(string value)
        {
            string[] ts = value.Split(new char[] { ':' });
            string result = "";

            if (ts.Length >= 3 && value.Length > 2)
            {
                if (ts[0].Contains(','))
                    ts[0] = ts[0].Replace(",", ".");
                if (ts[1].Contains(','))
                    ts[1] = ts[1].Replace(",", ".");

                result = BrareLia.BizLogic.PressureConversion.ConvertUnitAliasToName(ts[2]);
            }

            return result;
        }

        /// <summary>
        /// In test state, the connection check is reported as successful and a synthetic code is
        /// built without touching the port.
        /// </summary>
        internal override string ReadPressureCode()
        {
            if (TestState)
            {
                CheckSerialPortConnectionEventArgs temp = new CheckSerialPortConnectionEventArgs();
                temp.ConnectionState = true;
                temp.CommandText = ":OCODE:";
                temp.ReturnValue = "";
                CheckSerialPortConnection(temp);
                // The millisecond part is not zero-padded. At 12:30:45.007 this gives "211" +
                // "123045" + "7" = "2111230457", so the code length varies between 10 and 12
                // characters.
                return "211" + DateTime.Now.ToString("HHmmss") + DateTime.Now.Millisecond.ToString();
            }

            string unitAliasName = ":OCODE:";
            string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OCODE:", 600, 3));
            LogWrapper.Debug("Machine::ReadPressureCode::" + sendStr);
            string ret = this.ResolveMessage(sendStr, unitAliasName, 0, 1);

            if (NetDeviceHelper.isTest)
            {
                LogWrapper.Debug("*NetDevice*ReadPressureCode:" + ret);
            }

            return ret;
        }

        public override bool ReadZeroLockState()
        {
            string unitAliasName = ":OLOCK:";
            string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OLOCK:", 600, 3));
            // True if the resolved text contains the character 1 anywhere; any other reply,
            // including an empty one, means unlocked.
            bool ret = this.ResolveMessage(sendStr, unitAliasName, 0, 1).Contains("1");
            return ret;
        }

        public override bool SetZeroLockState(bool isLock)
        {
            string unitAliasName = ":OLOCK:";
            // Sends 1 to lock and 0 to unlock. Success is judged only by OK appearing in the
            // resolved reply.
            string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, string.Format(":W:OLOCK:{0}", isLock ? "1" : "0"), 600, 3));
            bool ret = this.ResolveMessage(sendStr, unitAliasName, 0, 1).Contains("OK");
            return ret;
        }

        /// <summary>
        /// Returns true only when both the zero command and the following lock succeed. A failed
        /// zero returns false without sending the lock command.
        /// </summary>
        public override bool SetZero()
        {
            string unitAliasName = ":OZERO:";
            string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":W:OZERO:", 600, 3));
            bool ret = this.ResolveMessage(sendStr, unitAliasName, 0, 1).Contains("OK");
            if (ret)
            {
                return this.SetZeroLockState(true);//调完零后，将锁零锁住
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The factor is field 3 of a reply containing F:UNCOE, parsed with the invariant culture.
        /// It stays 1 when that marker is absent or there are fewer than four fields. If field 3 is
        /// not a number, decimal.TryParse sets ret to 0.
        /// </summary>
        internal decimal GetCustomUnitFactor()
        {
            lock (this)
            {
                decimal ret = 1;
                string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:UNCOE:", 400, 3));
                if (sendStr.Contains("F:UNCOE"))
                {
                    string[] tempStrs = sendStr.Replace("\0", "").Split(new char[] { ':' });
                    if (tempStrs != null && tempStrs.Length > 3)
                    {
                        decimal.TryParse(tempStrs[3], NumberStyles.Any, CultureInfo.InvariantCulture, out ret);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Units that have no device code in UnitStringDictionary return true without sending
        /// anything. Otherwise the device's code is written, and the result reflects whether OK
        /// came back.
        /// </summary>
        public bool SetCurrentUnit(string unit)
        {
            lock (this)
            {
                Unit unit2 = Unit.Parse(unit);
                if (UnitIDConverter.UnitStringDictionary.ContainsKey(unit2))
                {
                    string value = UnitIDConverter.UnitStringDictionary[unit2];
                    string unitAliasName = ":OUNIT:";
                    string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":W:OUNIT:" + value, 600, 3));
                    return this.ResolveMessage(sendStr, unitAliasName, 0, 1).Contains("OK");
                }
                return true;
            }
        }

        /// <summary>
        /// Every text command goes through here. The lock makes each send-and-wait exchange
        /// exclusive, and an unopenable port yields string.Empty instead of an exception from
        /// Open's check.
        /// </summary>
        public string Send(CommandInfo cmd)
        {
            lock (this)
            {
                this.Open();
                if (!this.SerialPort.IsOpen)
                {
                    return string.Empty;
                }

                // The reply is read up to a NUL terminator, using the command's delay and repeat
                // count.
                return Convert.ToString(this.SerialPort.SendCmd(cmd.ToString(), "\0", cmd.DelayTime, cmd.SendCycTime));
            }
        }

        /// <summary>
        /// Reads the raw type with :R:OTYPE:, using a 600 delay and 3 repeats;
        /// GetSELVENOMachineType maps this raw value.
        /// </summary>
        public string GetMachineType()
        {
            if (TestState)
            {
                CheckSerialPortConnectionEventArgs temp = new CheckSerialPortConnectionEventArgs();
                temp.ConnectionState = true;
                temp.CommandText = ":OTYPE:";
                temp.ReturnValue = "";
                CheckSerialPortConnection(temp);
                // This fixed value starts with "const211" once lowercased, so in test state
                // GetSELVENOMachineType takes its M211 branch.
                return "ConST211";
            }

            string unitAliasName = ":OTYPE:";
            int delayTime = 600;
            int sendCycTime = 3;
            string sendStr = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OTYPE:", delayTime, sendCycTime));
            string ret = this.ResolveMessage(sendStr, unitAliasName, 0, 1);
            return ret;
        }

        /// <summary>
        /// True sends OBEEP:0 and false sends OBEEP:1. Replies are ignored and exceptions
        /// swallowed, so the caller gets no result either way.
        /// </summary>
        public void CloseBuzzerOrNot(bool TrueCloseFalseClose)
        {
            try
            {
                if (TrueCloseFalseClose)
                {
                    string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":W:OBEEP:0", 600, 3));
                }
                else
                {
                    string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":W:OBEEP:1", 600, 3));
                }
            }
            catch
            {

            }
        }

        public override bool IsDPGM()
        {
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OFEN", 600, 3));

            // Spaces are removed before matching, so "F:OFEN: 1 : 1" also counts as true.
            if (reviceString.Replace(" ", "").Contains("F:OFEN:1:1"))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Sends OFRUN with 1 to start and 0 to stop; success means the reply contains OK.
        /// </summary>
        public override bool StartLogging(bool isStart)
        {
            int frun = isStart ? 1 : 0;
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, string.Format(":W:OFRUN:{0}", frun), 600, 3));
            if (reviceString.Contains("OK")) return true;
            else return false;
        }

        public override bool SetLoggingInterval(decimal interval)
        {
            // Intervals below 1 are raised to 1, and the cast truncates the fraction, e.g. 0.5
            // becomes 1 and 2.9 becomes 2.
            if (interval < 1) interval = 1;
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, string.Format(":W:OFTIM:{0}", (int)interval), 600, 3));
            if (reviceString.Contains("OK")) return true;
            else return false;
        }

        /// <summary>
        /// Always returns four entries: fields 3 to 6 of the :R:OFSTA reply when it has at least
        /// seven fields, otherwise four nulls.
        /// </summary>
        public override List<object> GetLoggingStatue()
        {
            string[] tempResult = new string[4];
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OFSTA", 600, 3));
            string[] tempStrs = reviceString.Split(new char[] { ':' });
            if (tempStrs != null && tempStrs.Length >= 7)
            {
                tempResult[0] = tempStrs[3];
                tempResult[1] = tempStrs[4];
                tempResult[2] = tempStrs[5];
                tempResult[3] = tempStrs[6];
            }
            List<object> result = new List<object>();
            foreach (string item in tempResult)
            {
                result.Add(item);
            }
            return result;
        }

        public override string GetRTCTime()
        {
            string result = string.Empty;

            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":R:ORTC", 600, 3));
            string[] tempStrs = reviceString.Split(new char[] { ':' });
            // Field 3 is expected to hold twelve digits. With "20" prefixed they become yyyy-MM-dd
            // HH:mm:ss. A shorter field makes Substring throw ArgumentOutOfRangeException.
            if (tempStrs != null && tempStrs.Length >= 4)
            {
                //yymmddhhmmss
                result = string.Format("20{0}", tempStrs[3]);
                string year = result.Substring(0, 4);
                string month = result.Substring(4, 2);
                string day = result.Substring(6, 2);
                string hour = result.Substring(8, 2);
                string minute = result.Substring(10, 2);
                string second = result.Substring(12, 2);
                result = string.Format("{0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, minute, second);
            }

            return result;
        }

        /// <summary>
        /// The caller's string is sent unchanged; success means the reply contains OK.
        /// </summary>
        public override bool SetRTCTime(string rtcTime)
        {
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, string.Format(":W:ORTC:{0}", rtcTime), 600, 3));
            if (reviceString.Contains("OK")) return true;
            else return false;
        }

        public override bool DeleteLoggingFile()
        {
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":W:OFDEL:211", 600, 3));
            if (reviceString.Contains("OK")) return true;
            else return false;
        }

        /// <summary>
        /// Raised by SendTelegram with an integer percentage during the bulk logging-file read.
        /// </summary>
        public event DataReceivingHandler DataReceiveEvent;

        /// <summary>
        /// Unlike Send, this does not open the port (it returns null when closed) and does not stop
        /// at a terminator. It discards pending input, writes the command with a NUL, then polls
        /// every 50 ms. It stops after emptyOutCount consecutive polls with nothing to read, e.g.
        /// 20 polls is about one second of silence. The raw bytes are returned.
        /// </summary>
        public byte[] SendTelegram(string command, int emptyOutCount)
        {
            lock (this)
            {
                List<byte> contents = new List<byte>();
                if (!this.SerialPort.IsOpen) return null;
                this.SerialPort.DiscardInBuffer();
                this.SerialPort.Write(string.Format("{0}\0", command));
                int errorCount = 0;
                while (true)
                {
                    // Progress is reported only during the bulk OFSAP:1 read, as the percentage of
                    // byteCount received so far. byteCount must be set first (GetLoggingFile does
                    // this), otherwise no progress is reported.
                    if (command.Contains(":W:OFSAP:1"))
                    {
                        if (DataReceiveEvent != null && byteCount > 0)
                        {
                            // Integer percentage: for example, 4100 bytes received of byteCount
                            // 8200 reports 50.
                            DataReceiveEvent(contents.Count * 100 / byteCount);
                        }
                    }

                    Thread.Sleep(50);

                    if (this.SerialPort.BytesToRead > 0)
                    {
                        // Each non-empty poll drains every available byte and resets the
                        // empty-poll counter, so a steady stream never ends the loop.
                        while (this.SerialPort.BytesToRead > 0)
                        {
                            contents.Add((byte)this.SerialPort.ReadByte());
                        }
                        errorCount = 0;
                    }
                    else
                    {
                        errorCount++;
                        if (errorCount >= emptyOutCount) break;
                    }
                }
                return contents.ToArray();
            }
        }

        /// <summary>
        /// The order matters: OFSAP:0 and OFRUN:0 must both answer OK, which stops logging before
        /// the read. Then :R:OFSPA: supplies byteCount, the package count and the record count in
        /// fields 3, 4 and 5. Only after that is the bulk read issued. Any failed step returns
        /// null.
        /// </summary>
        public override List<DataItem> GetLoggingFile()
        {
            //先发送命令判断是否可以读取文件，是否允许使用ISP-aps
            string apsResult = this.Send(new CommandInfo(this.PortSetting.Address, ":W:OFSAP:0", 600, 3));
            if (!apsResult.Contains("OK"))
            {
                LogWrapper.Debug("Result from \"W:OFRUN:0\" : " + apsResult);
                return null;
            }

            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":W:OFRUN:0", 600, 3));
            if (!reviceString.Contains("OK"))
            {
                LogWrapper.Debug("Result from \"W:OFRUN:0\" : " + reviceString);
                return null;
            }

            //发送查询命令，得到数据包的数目和具体数据格式
            string tempResult = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OFSPA:", 600, 3));
            string[] tempStrs = tempResult.Split(new char[] { ':' });
            if (tempStrs.Length < 6)
            {
                LogWrapper.Debug("Result from \"R:OFSPA:\" : " + tempResult);
                return null;
            }
            int totalCount = 0;
            int readCount = 0;
            if (!int.TryParse(tempStrs[3], out byteCount) || !int.TryParse(tempStrs[4], out totalCount) || !int.TryParse(tempStrs[5], out readCount))
            {
                LogWrapper.Debug("Result from \"R:OFSPA:\" : " + "4-" + tempStrs[3] + " " + "5-" + tempStrs[4] + " " + "6-" + tempStrs[5]);
                return null;
            }

            //发送数据整体一次性读取命令
            string tempResult2 = string.Empty;
            // Written directly with SendTelegram rather than through Send, so the reply is read as
            // raw bytes until 20 empty polls in a row.
            string tempCmd = string.Format("255:W:OFSAP:1");
            // ISO-8859-1 maps each byte to exactly one character and back, so binary package data
            // survives the string round trip below.
            tempResult2 = Encoding.GetEncoding("iso-8859-1").GetString(this.SendTelegram(tempCmd, 20));
            string verify = string.Format(":F:OFSAP:1\0");
            if (!tempResult2.Contains(verify) || tempResult2.Length < verify.Length)
            {
                LogWrapper.Debug("Result from \"W:OFSPA:1\" : " + tempResult2);
                return null;
            }
            //解析出实际包数据
            string tempResult3 = tempResult2.Substring(verify.Length + 3, tempResult2.Length - (verify.Length + 3));

            byte[] bytes = Encoding.GetEncoding("iso-8859-1").GetBytes(tempResult3);
            Dictionary<int, Package> allPackages = new Dictionary<int, Package>();//所有数据包及其包号
            Type packageType = typeof(Package);
            int size = Marshal.SizeOf(packageType);
            // Data is cut into 82-byte chunks and a trailing partial chunk is dropped. When a
            // package number repeats, the first copy is kept, and chunks that fail to marshal are
            // skipped silently.
            for (int i = 0; i < bytes.Length; i += 82)
            {
                if (i + 82 > bytes.Length) break;
                byte[] tmpBytes = new byte[82];
                Array.Copy(bytes, i, tmpBytes, 0, tmpBytes.Length);
                try
                {
                    IntPtr buffer = Marshal.AllocHGlobal(size);
                    try
                    {
                        Marshal.Copy(tmpBytes, 0, buffer, tmpBytes.Length);
                        Package package = (Package)Marshal.PtrToStructure(buffer, packageType);
                        // The continue still runs the finally block, so the unmanaged buffer is
                        // freed for duplicates too.
                        if (allPackages.ContainsKey(package.PackageNum)) continue;
                        allPackages.Add(package.PackageNum, package);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(buffer);
                    }
                }
                catch
                {
                }
            }
            //检查包数量对不对
            bool result4 = true;
            List<int> noDataPackages = new List<int>();//未读取到的数据包编号
            for (int i = 1; i <= totalCount; i++)
            {
                if (!allPackages.ContainsKey(i)) noDataPackages.Add(i);
            }

            if (noDataPackages.Count > 0)
            {
                //丢包率控制
                int minCount = 20;
                // Tolerance is the larger of 20 and 1% of totalCount. For example, 5000 packages
                // allow 50 missing, while 1500 allow 20 because 15 is smaller. More missing
                // packages than that fail the download without any re-requests.
                if (totalCount * 0.01 > minCount)
                {
                    minCount = (int)(totalCount * 0.01);
                }
                if (noDataPackages.Count > minCount)
                {
                    LogWrapper.Debug("NoDataPackages.Count > (minCount = 20) → OK is false !");
                    result4 = false;
                }
                else
                {
                    for (int i = 0; i < noDataPackages.Count; i++)
                    {
                        if (!result4) break;
                        // Each missing package gets up to five :R:OFSSP: requests with a 10-poll
                        // timeout. After the echo is removed, a reply counts only if exactly 82
                        // bytes remain. The sixth pass (j == 5) fails the whole download.
                        for (int j = 0; j <= 5; j++)
                        {
                            if (j == 5)
                            {
                                LogWrapper.Debug("Try Count = 5 → OK is false !");
                                result4 = false;
                                break;
                            }
                            tempCmd = string.Format("255:R:OFSSP:{0}", noDataPackages[i]);
                            tempResult2 = Encoding.GetEncoding("iso-8859-1").GetString(this.SendTelegram(tempCmd, 10));
                            verify = string.Format("255:F:OFSSP:{0}", noDataPackages[i]);
                            tempResult3 = tempResult2.Replace(verify, string.Empty);

                            bytes = Encoding.GetEncoding("iso-8859-1").GetBytes(tempResult3);

                            if (bytes.Length != 82)
                            {
                                continue;
                            }
                            byte[] tmpBytes = bytes;
                            try
                            {
                                IntPtr buffer = Marshal.AllocHGlobal(size);
                                try
                                {
                                    Marshal.Copy(tmpBytes, 0, buffer, tmpBytes.Length);
                                    Package package = (Package)Marshal.PtrToStructure(buffer, packageType);
                                    // A package number that is already present, such as a wrong
                                    // package sent back, is treated as a failed attempt and
                                    // triggers another request.
                                    if (allPackages.ContainsKey(package.PackageNum)) continue;
                                    allPackages.Add(package.PackageNum, package);
                                    break;
                                }
                                finally
                                {
                                    Marshal.FreeHGlobal(buffer);
                                }
                            }
                            catch
                            {
                                LogWrapper.Debug("Try Catch → OK is false");
                                // A marshalling exception here fails the whole download at once
                                // instead of trying again.
                                result4 = false;
                                break;
                            }
                        }
                    }
                }
            }
            // Logging was already stopped by OFRUN:0 above, and a null return does not restart it.
            if (!result4) return null;

            //拼凑出总的数据
            // Packages 1..totalCount are joined in order; numbers outside that range are ignored,
            // and a missing one fails the download.
            byte[] allBytes = new byte[80 * totalCount];
            for (int n = 1; n <= totalCount; n++)
            {
                if (!allPackages.ContainsKey(n)) return null;
                Package pack = allPackages[n];
                // Package n's data goes to offset (n - 1) * 80, so package 3 starts at byte 160.
                Array.Copy(pack.Data, 0, allBytes, (n - 1) * 80, pack.Data.Length);
            }
            List<DataItem> result = new List<DataItem>();
            //统一头信息，方便解析
            byte[] dateArray = null;
            packageType = typeof(DataItem);
            size = Marshal.SizeOf(packageType);
            // The loop stops when fewer than 6 bytes remain. A four-byte marker starts a 13-byte
            // header whose 9 bytes after the marker become the current date array. Any other
            // position is read as a 6-byte record and combined with the last header seen.
            for (int i = 0; i < allBytes.Length; )
            {
                if (i + 6 > allBytes.Length) break;
                if (allBytes[i] == 0xEB && allBytes[i + 1] == 0xA5 && allBytes[i + 2] == 0xA5 && allBytes[i + 3] == 0xA7)
                {
                    dateArray = new byte[9];
                    Array.Copy(allBytes, i + 4, dateArray, 0, dateArray.Length);
                    for (int j = 3; j < dateArray.Length; j++)
                    {
                        int bcd = dateArray[j];
                        // Bytes 3 to 8 of the header are BCD. For example, 0x59 becomes 5 * 10 + 9
                        // = 59, while bytes 0 to 2 are kept as they are.
                        int number = (bcd >> 4) * 10 + (bcd & 15);
                        dateArray[j] = (byte)number;
                    }
                    i += 13;
                }
                else
                {
                    byte[] timeArray = new byte[6];
                    Array.Copy(allBytes, i, timeArray, 0, timeArray.Length);

                    IntPtr allocIntPtr = Marshal.AllocHGlobal(size);
                    try
                    {
                        byte[] fullBytes = new byte[20];
                        // Layout of the 20-byte buffer: date array at 0 to 8, zeros at 9 to 11,
                        // the 6 record bytes at 12 to 17, and zeros at 18 and 19. A record before
                        // any header has a null dateArray, so Array.Copy throws and the catch logs
                        // and skips it.
                        Array.Copy(dateArray, fullBytes, dateArray.Length);
                        Array.Copy(timeArray, 0, fullBytes, dateArray.Length + 3, timeArray.Length);

                        Marshal.Copy(fullBytes, 0, allocIntPtr, fullBytes.Length);
                        DataItem dataItem = (DataItem)Marshal.PtrToStructure(allocIntPtr, packageType);
                        result.Add(dataItem);
                    }
                    catch (Exception ec)
                    {
                        LogWrapper.Debug(ec.Message + "\r\n" + ec.StackTrace);
                        Console.WriteLine(ec.Message);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(allocIntPtr);
                    }
                    i += 6;
                }
            }
            while (result.Count > readCount && result.Count > 0) result.RemoveAt(result.Count - 1);//处理之前的多余包
            // Items beyond readCount have been dropped from the end, e.g. 250 decoded with
            // readCount 240 keeps the first 240. This removes records decoded from leftover
            // package bytes.
            return result;
        }

        #endregion

        /// <summary>
        /// Start sends FSTART:01 and stop sends FSTOP; success means the reply contains OK.
        /// </summary>
        public override bool StartLogging273(bool isStart)
        {
            string strCmd = isStart ? "FSTART:01" : "FSTOP";
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, string.Format(":W:{0}", strCmd), 600, 3));
            if (reviceString.Contains("OK")) return true;
            else return false;
        }

        /// <summary>
        /// Seconds are split into hh:mm:ss, e.g. 3725 gives hour 1, minute 62 - 60 = 2 and second
        /// 3725 - 120 - 3600 = 5, so "01:02:05". Hours above 99 print three digits. Only an exact
        /// F:FTIME:OK counts as success.
        /// </summary>
        public override bool SetLoggingInterval273(int interval)
        {
            int hour = interval / 60 / 60;
            int minute = (interval / 60) - (hour * 60);
            int second = interval - (minute * 60) - (hour * 60 * 60);
            string time = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);

            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, string.Format(":W:FTIME:{0}", time), 600, 3));
            if (reviceString.Contains("F:FTIME:OK")) return true;
            return false;
        }

        /// <summary>
        /// Always returns five entries, all null unless the :R:OMODE reply has at least ten fields.
        /// </summary>
        public override string[] GetLoggingStatue273()
        {
            string[] result = new string[5];
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OMODE", 600, 3));
            string[] tempStrs = reviceString.Split(new char[] { ':' });
            if (tempStrs != null && tempStrs.Length >= 10)
            {
                result[0] = tempStrs[3];
                result[1] = tempStrs[4];
                // Fields 5 to 7 are joined back with colons because the split on colons broke this
                // value apart.
                result[2] = string.Format("{0}:{1}:{2}", tempStrs[5], tempStrs[6], tempStrs[7]);
                result[3] = tempStrs[8];
                result[4] = tempStrs[9];
            }

            return result;
        }

        /// <summary>
        /// Date and time come from two separate commands, each read from fields 3 to 5. The result
        /// is empty unless both replies have at least six fields, and the century is fixed to 20.
        /// </summary>
        public override string GetRTCTime273()
        {
            string result = string.Empty;

            //yy:mm:dd
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":R:ODATE", 600, 3));
            string[] dayStrs = reviceString.Split(new char[] { ':' });
            //hh:mm:ss
            string timeString = this.Send(new CommandInfo(this.PortSetting.Address, ":R:OTIME", 600, 3));
            string[] timeStrs = timeString.Split(new char[] { ':' });
            if (dayStrs != null && dayStrs.Length >= 6 && timeStrs != null && timeStrs.Length >= 6)
            {
                string year = "20" + dayStrs[3];
                string month = dayStrs[4];
                string day = dayStrs[5];
                string hour = timeStrs[3];
                string minute = timeStrs[4];
                string second = timeStrs[5];
                result = string.Format("{0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, minute, second);
            }

            return result;
        }

        /// <summary>
        /// Expects at least twelve characters in yyMMddHHmmss order; a shorter string makes
        /// Substring throw before anything is sent. The date is written before the time, so a
        /// failed time write can leave only the date changed, and the method returns true only when
        /// both replies end in OK.
        /// </summary>
        public override bool SetRTCTime273(string rtcTime)
        {
            string year = rtcTime.Substring(0, 2);
            string month = rtcTime.Substring(2, 2);
            string day = rtcTime.Substring(4, 2);
            string hour = rtcTime.Substring(6, 2);
            string minute = rtcTime.Substring(8, 2);
            string second = rtcTime.Substring(10, 2);

            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, string.Format(":W:ODATE:{0}:{1}:{2}", year, month, day), 600, 3));
            string reviceString2 = this.Send(new CommandInfo(this.PortSetting.Address, string.Format(":W:OTIME:{0}:{1}:{2}", hour, minute, second), 600, 3));
            if (reviceString.Contains("F:ODATE:OK") && reviceString2.Contains("F:OTIME:OK")) return true;
            return false;
        }

        /// <summary>
        /// Unlike DeleteLoggingFile, success requires the specific F:FDELA:OK acknowledgement.
        /// </summary>
        public override bool DeleteLoggingFile273()
        {
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":W:FDELA", 600, 3));
            if (reviceString.Contains("F:FDELA:OK")) return true;
            return false;
        }

        /// <summary>
        /// fileIndex is zero-based while the device numbering starts at 1, so index 0 requests
        /// :R:FRDO:1. With fewer than four lines, an empty PGCFile is returned rather than null.
        /// </summary>
        public override PGCFile GetLoggingFile(int fileIndex)
        {
            PGCFile result = new PGCFile();
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, string.Format(":R:FRDO:{0}", fileIndex + 1), 600, 3));
            // Dashes, except a minus sign (one followed by a digit or a point), and outer line
            // breaks are removed. Four header lines (name, number, scale, count) are followed by
            // groups of three lines, one group per data page; lines left over that do not fill a
            // group are ignored.
            reviceString = System.Text.RegularExpressions.Regex.Replace(reviceString, @"-(?![0-9.])", string.Empty).TrimStart(new char[] { '\r', '\n' }).TrimEnd(new char[] { '\r', '\n' });
            string[] tempStrings = reviceString.Split(new char[] { '\n' });
            if (tempStrings.Length >= 4)
            {
                string[] tempStrs = tempStrings[0].Split(new char[] { ':' });
                //Name
                if (tempStrs != null && tempStrs.Length > 1)
                {
                    // Semicolons are stripped from the name field.
                    result.Name = tempStrs[1].Replace(";", "");
                }
                //Number
                tempStrs = tempStrings[1].Split(new char[] { ':' });
                if (tempStrs != null && tempStrs.Length > 1)
                {
                    result.Number = tempStrs[1];
                }
                //Scale
                tempStrs = tempStrings[2].Split(new char[] { ':' });
                if (tempStrs != null && tempStrs.Length > 1)
                {
                    result.Scale = tempStrs[1];
                }
                //Count
                tempStrs = tempStrings[3].Split(new char[] { ':' });
                if (tempStrs != null && tempStrs.Length > 1)
                {
                    // A count that is not a number leaves result.Count at 0, since TryParse writes
                    // 0 on failure.
                    int.TryParse(tempStrs[1].Trim(), out result.Count);
                }
                //Edit
                int PageCount = (tempStrings.Length - 4) / 3;
                if (PageCount > 0)
                {
                    for (int i = 0; i < PageCount; i++)
                    {
                        iPGCData iPGC = iPGCData.CreateInstance(tempStrings[4 + (3 * i)], tempStrings[4 + (3 * i) + 1], tempStrings[4 + (3 * i) + 2]);
                        // Pages that iPGCData.CreateInstance cannot build come back null and are
                        // skipped, so Items can hold fewer than PageCount entries.
                        if (iPGC != null)
                        {
                            result.Items.Add(iPGC);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sends the same OBEEP:0 as CloseBuzzerOrNot(true), but here success is reported and
        /// requires F:OBEEP:OK.
        /// </summary>
        public override bool CloseSpeaker273()
        {
            string reviceString = this.Send(new CommandInfo(this.PortSetting.Address, ":W:OBEEP:0", 600, 3));
            if (reviceString.Contains("F:OBEEP:OK")) return true;
            else return false;
        }
    }
}
