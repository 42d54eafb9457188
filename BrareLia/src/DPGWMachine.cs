/*
 * Drives a wireless master unit attached over USB HID and, through it, remote gauges. Most methods
 * turn a request into an ASCII text command, exchange it through SendCmd and SendTelegrams, and
 * parse the colon-separated reply into a number, a level or a domain object. All exchanges share
 * one static lock and a sending flag. The single instance from GetInstance scans for the device
 * when it is created, and that scan already sends a version query. Gauge replies are checked for
 * the gauge MAC and an ":F:<command>:" marker before their fields are read by position. A status
 * field of "E" is rejected. The logging-file download stops the gauge's logging, fetches packets
 * in bulk, asks again for missing ones, reassembles 80-byte blocks and decodes 7-byte records,
 * then restores the logging state it found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selbera.Domain.Mechanics;
using Selbera.Comm.Core.Hid;
using System.Windows.Forms;
using Selbera.Comm.Data;
using System.Runtime.InteropServices;
using Selbera.Comm.Data.Common;
using BrareLia.BizLogic;
using BrareLia.Base;
using Selbera.Domain.Thermology;
using Selbera.Domain;
using Selbera.Domain.DataProcessing;

namespace BrareLia
{
    /// <summary>
    /// The constructor is private, so GetInstance is the only way to obtain an object of this type.
    /// </summary>
    public class DPGWMachine : IOComm.MachineBase
    {
        /// <summary>
        /// Set false when a scan finds no match and by Dispose, set true after a successful scan,
        /// and overwritten by FindHID from the network-status reply.
        /// </summary>
        private bool _Online = false;
        /// <summary>
        /// Stays null until a scan finds a matching device. A later scan that finds nothing leaves
        /// an earlier device in place.
        /// </summary>
        private HidDevice _Device = null;
        /// <summary>
        /// The public setter lets callers overwrite whatever state the last scan or FindHID left.
        /// </summary>
        public bool Online
        {
            get { return _Online; }
            set { _Online = value; }
        }
        /// <summary>
        /// Reading this property retries the scan while no device is held, so the getter can touch
        /// the USB bus and, on success, exchange a version command with the master.
        /// </summary>
        public HidDevice Device
        {
            get
            {
                if (_Device == null)
                {
                    ScanHIDDevice();
                }
                return _Device;
            }
        }
        private static DPGWMachine uniqueInstance = null;
        /// <summary>
        /// Creates the instance on the first call. Because the constructor scans, that first call
        /// can block while the master answers the version query.
        /// </summary>
        public static DPGWMachine GetInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new DPGWMachine();
            }
            return uniqueInstance;
        }

        /// <summary>
        /// Terminator that Write appends to every command, so the master always receives a NUL
        /// after the text.
        /// </summary>
        private string commandAppendix = "\0";
        /// <summary>
        /// Pause in milliseconds that Read waits before each poll of input reports.
        /// </summary>
        private int readingTimeout = 50;
        private DPGWMachine()
        {
            ScanHIDDevice();
        }

        /// <summary>
        /// Holds the result of IsNeedUpdateFirmware and is refreshed only when ScanHIDDevice finds
        /// a device.
        /// </summary>
        private bool _IsNeedUpdate = false;
        public bool IsNeedUpdate
        {
            get
            {
                return _IsNeedUpdate;
            }

            private set
            {
                _IsNeedUpdate = value;
            }
        }
        /// <summary>
        /// Tags the gauge model with the DPGW device type.
        /// </summary>
        public override void SetGuageType(ref Model.Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.DPGW;
        }
        /// <summary>
        /// Scan a HID1000,and showing the status.
        /// </summary>
        public void ScanHIDDevice()
        {
            // Enumerates every attached HID device and keeps only those with the fixed vendor and
            // product id pair and a manufacturer string that matches the expected name, compared
            // case-insensitively after trimming.
            List<HidDeviceAttributes> _devices = HidDevice.Enumerate();
            var devices = _devices.Where(x => x.Vid == 8137 && x.Pid == 36867 && x.Manufacturer.Trim().Equals("Telveria",StringComparison.InvariantCultureIgnoreCase));
            if (devices.Count() == 0)
            {
                _Online = false;
            }
            else
            {
                // Takes the first match in enumeration order. The device is opened and the
                // firmware version is queried before Online turns true.
                _Device = new HidDevice(devices.FirstOrDefault());
                Open();
                _IsNeedUpdate = IsNeedUpdateFirmware();
                _Online = true;
            }
        }

        /// <summary>
        /// Returns true if the device is already open or opens now. Returns false when no device is
        /// held or when the open call throws; the exception is swallowed.
        /// </summary>
        public bool Open()
        {
            if (_Device == null)
            {
                return false;
            }
            if (_Device.IsOpen)
            {
                return true;
            }
            else
            {
                try
                {
                    _Device.Open(8137, 36867);
                    return true;
                   
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Any exception from closing is swallowed, including the one raised when no device is
        /// held.
        /// </summary>
        internal void Close()
        {
            try
            {
                _Device.Close();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Marks the unit offline first, then closes an open device, logging any error instead of
        /// throwing it.
        /// </summary>
        public void Dispose()
        {
            _Online = false;
            try
            {
                if (_Device != null && _Device.IsOpen)
                {
                    _Device.Close();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);

            }
        }

        /// <summary>
        /// Waits at least the given time while keeping the UI responsive: it sleeps in 20 ms steps
        /// and pumps pending Windows messages between them. For 50 ms that means three steps, about
        /// 60 ms. Because DoEvents runs queued event handlers, other code can run on this thread
        /// during the wait, including code that issues commands.
        /// </summary>
        public static void Sleep(int milliSeconds)
        {
            DateTime start = DateTime.Now;
            while (true)
            {
                System.Threading.Thread.Sleep(20);
                Application.DoEvents();
                if ((DateTime.Now - start).TotalMilliseconds >= milliSeconds)
                {
                    break;
                }
            }
        }

        #region Maste命令实现
        /// <summary>
        /// Reading Wireless Master Network Status RFD:010
        /// </summary>
        /// <returns></returns>
        public bool FindHID()
        {
            // Forces a fresh connection. An open device is closed, the bus is rescanned, and the
            // network-status command is sent, and sent once more if the first reply is empty.
            try
            {
                if (_Device != null && _Device.IsOpen)
                {
                    _Device.Close();
                }
                ScanHIDDevice();
                string value = SendCmd(string.Format("RFD:010"), 1000, 20);
                if (string.IsNullOrEmpty(value))
                    value = SendCmd(string.Format("RFD:010"), 1000, 20);
                // Online now means the master answered with a network state, not merely that a
                // device was found.
                _Online = value.Contains("NETWORK_STATE");

                LogWrapper.Debug("Reading Wireless Master Network Status (RFD:010) : " + value);
            }
            catch (Exception ex)
            {
                // Any exception is only logged, and the method then returns whatever Online
                // already held.
                LogWrapper.Debug(ex.ToString());
            }

            return _Online;
        }
        /// <summary>
        /// Setting Wireless Master Start Network RFD:001:CH:S
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public bool SetChannel(int channel)
        {
            // The channel is written as two digits, so channel 5 becomes RFD:001:05:1.
            string value = SendCmd(string.Format("RFD:001:{0:00}:1", channel), 1000, 20);
            LogWrapper.Debug("Start Network (RFD:001:XX:X) : " + value);
            if (value.Contains(":OK"))
            {
                // 检测电表是否加入网络
                DateTime start = DateTime.Now;
                // After the master accepts, this polls the network status until the reply contains
                // JOINED and gives up after 8 seconds. Each poll is itself bounded by the 1000 ms
                // read timeout.
                while (true)
                {
                    value = SendCmd(string.Format("RFD:010", channel), 1000, 20);
                    if (value.Contains("JOINED"))
                        return true;
                    if ((DateTime.Now - start).TotalSeconds > 8)
                        return false;
                }
            }
            else
            {
                // When the start is rejected, this waits half a second and resends the same start
                // command up to three times. Here success is the :OK reply alone, without the
                // JOINED poll.
                System.Threading.Thread.Sleep(500);
                int count = 0;
                while (count++ < 3)
                {// 有信道冲突情况
                    value = SendCmd(string.Format("RFD:001:{0:00}:1", channel), 1000, 20);
                    if (value.Contains(":OK"))
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Reading Channel and Device RFD:008
        /// </summary>
        /// <returns></returns>
        public int ReadChannel()
        {
            // Stays -1 when the reply has fewer than five fields or field 4 is not an integer.
            int channel = -1;
            string value = SendCmd(string.Format("RFD:008"), 1000, 20);
            // Line breaks and NULs are removed before splitting, so the trailing terminator does
            // not end up inside field 4.
            string[] values = value.Replace("\r\n", string.Empty).Replace("\0", "").Split(':');
            LogWrapper.Debug("Reading Channel and Device number (RFD:008) : " + value);

            if (values.Length >= 5)
                int.TryParse(values[4], out channel);
            return channel;
        }
        /// <summary>
        /// Reading Wireless Master Network Status RFD:010
        /// </summary>
        /// <returns></returns>
        public bool ReadNetJoined()
        {
            // Sends the same status command as FindHID but only tests for JOINED, and does not
            // change Online.
            string value = SendCmd(string.Format("RFD:010"), 1000, 20);
            LogWrapper.Debug("Reading Wireless Master Network Status (RFD:010) : " + value);
            return value.Contains("JOINED");
        }
        /// <summary>
        /// Reading Wireless Master Network Status RFD:010
        /// </summary>
        /// <returns></returns>
        public bool IsChannelConflict()
        {
            string value = SendCmd(string.Format("RFD:010"), 1000, 20);
            LogWrapper.Debug("Reading Wireless Master Network Status (RFD:010) : " + value);
            // True only when the status text contains the token PANID_CONFLICK exactly as spelled.
            return value.Contains("PANID_CONFLICK");
        }
        /// <summary>
        /// Setting Wireless Master start ShortAddress RFD:006:1
        /// </summary>
        /// <returns></returns>
        public bool SetShortAddress()
        {
            // Any reply containing OK counts as success.
            string value = SendCmd(string.Format("RFD:006:1"), 1000, 20);
            LogWrapper.Debug("Setting Wireless Master start ShortAddress (RFD:006:1) : " + value);
            return value.Contains("OK");
        }
        public string[] GetMeters()
        {
            // Waits 100 ms after writing before reading, instead of the 50 ms the three-argument
            // SendCmd uses.
            string value = SendCmd(string.Format("RFD:004"), 100, 1000, 20);
            LogWrapper.Debug("Print Devices List (RFD:004) : " + value);
            // Spaces and NULs are dropped and each line break becomes '|', giving one entry per
            // line. Empty entries are kept, for example the one after a final line break.
            value = value.Replace(" ", "").Replace("\0", "").Replace("\r\n", "|").Replace("\n", "|");
            string[] meters = value.Split('|');
            return meters;
        }
        #endregion

        #region Gauge命令实现
        public string GetMasterVersion()
        {
            // Returns the raw reply text, terminator included. IsNeedUpdateFirmware extracts the
            // version number from it.
            string value = string.Format("RFD:900");
            return SendCmd(value, 1000, 20);

        }

        public bool IsNeedUpdateFirmware()
        {
            // Reads the LatestVersion key of the Version section in the driver's configuration
            // file. An empty value means no update is reported.
            string Latestversion = BrareLia.Base.Utilities.ReadINIValue(WirelessMasterDriver.configPath,
                                                     "Version", "LatestVersion");
           if (Latestversion.Equals(""))
            {
                return false;
            }
            // The text after the last V, upper or lower case, is read as the number. For example,
            // LatestVersion V4.2 gives 4.2, and a master reply whose text after V parses as 4.1
            // gives 4.1. Since 4.2 > 4.1 the result is true, while an equal or higher master
            // version gives false.
            int i = Latestversion.ToUpper().LastIndexOf("V");
            if (i < 0)
                return false;
            string x = Latestversion.Substring(i+1);
            double nLatestversion = 4.1;
            // A parse failure on either side returns false, so an unreadable version never reports
            // an update.
            if (!double.TryParse(x, out  nLatestversion))
            {
                return false;
            }

            // This sends a command, so it needs the device open; ScanHIDDevice calls it right
            // after Open.
            string Reversion = GetMasterVersion();

            i = Reversion.ToUpper().LastIndexOf("V");
            if (i < 0)
                return false;
            x = Reversion.Substring(i + 1);
            double n;
            if (!double.TryParse(x, out n))
            {
                return false;
            }
            if (nLatestversion <=n)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the update command and reports success whenever the reply contains OK.
        /// </summary>
        public bool UpdateMaster()
        {
            string value = SendCmd(string.Format("RFD:999"), 1000, 20);
            LogWrapper.Debug("Update Wireless Master (RFD:999) : " + value);
            return value.Contains("OK");
        }
        public string GetMachineType(string gaugeMAC, int gaugeAddress)
        {
            // Gauge commands take the form MAC:address:R:NAME:, with the address padded to three
            // digits, so address 7 becomes 007.
            string value = SendCmd(string.Format("{0}:{1:000}:R:OTYPE:", gaugeMAC, gaugeAddress), 5100, 100);
            // Field 4 holds the value. Unlike the other readers, this one keeps spaces and does
            // not check the status letter.
            string[] values = value.Replace("\0", "").Split(':');
            if (values.Length >= 5)
            {
                return values[4];
            }
            return string.Empty;
        }
        /// <summary>
        /// Reading Gauge Pressure R:MRMD
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <param name="overTimeMillisecond"></param>
        /// <param name="receiveTryCount"></param>
        /// <param name="sendTryCount"></param>
        /// <returns></returns>
        public Pressure ReadPressure(string gaugeMAC, int gaugeAddress, int overTimeMillisecond, int receiveTryCount, int sendTryCount)
        {
            // This untouched Pressure is what every rejected reply returns.
            Pressure result = new Pressure();
            string command = string.Format("{0}:{1:000}:R:MRMD:", gaugeMAC, gaugeAddress);
            // The 50 ms delay, the caller's timeout and both retry counts go to SendTelegrams.
            // NULs are stripped at once, so the length checks below count only text.
            string value = SendCmd(command, 50, overTimeMillisecond, receiveTryCount, sendTryCount).Replace("\0", "");
            LogWrapper.Debug("Reading Gauge Pressure (R:MRMD) : " + value);
            Console.WriteLine(command + "----" + value + "----" + DateTime.Now.ToString());
            // A reply is rejected if it lacks this gauge's MAC or the pressure marker, carries the
            // marker more than once, or is longer than 50 characters.
            if (!value.Contains(gaugeMAC) || !value.Contains(":F:MRMD:"))
            {
                // 返回错误信息
                return result;
            }
            else if (!(value.IndexOf(":F:MRMD:") == value.LastIndexOf(":F:MRMD:")))
            {
                LogWrapper.Debug(value);

                return result;
            }
            else if (value.Length > 50)
            {
                LogWrapper.Debug(value);
                return result;
            }
            // After spaces are removed, fields are read by position: index 2 is the status letter,
            // 4 the value and 5 the unit. A status of E is rejected.
            string[] values = value.Replace(" ", "").Replace("\0", "").Split(':');
            if (values.Length < 6 || values[2] == "E")
            {
                // 返回错误信息
                return result;
            }

            result.Value = DataConverter.ICStringToDouble(values[4].Replace(" ", string.Empty));
            string unitString = string.Empty;
            // An empty unit field leaves unitString empty before it reaches Unit.Parse.
            if (!string.IsNullOrEmpty(values[5]))
            {
                unitString = values[5];
            }
            result.Unit = Unit.Parse(unitString);

            return result;
        }
        /// <summary>
        /// Reading Gauge Pressure R:MRMD（使用默认参数发送读压力命令）
        /// （原方法名：ReadValue()）
        /// </summary>
        /// <returns></returns>
        public Pressure ReadPressure(string gaugeMAC, int gaugeAddress)
        {
            // Defaults: 5100 ms timeout, 100 empty polls and up to 3 sends.
            return ReadPressure(gaugeMAC, gaugeAddress, 5100, 100, 3);
        }
        /// <summary>
        /// 通讯读取 温度
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <returns></returns>
        public Temperature ReadTemperature(string gaugeMAC, int gaugeAddress) {
             // Uses the same defaults as ReadPressure: 5100 ms, 100 empty polls, 3 sends.
             return ReadTemperature(gaugeMAC, gaugeAddress, 5100, 100, 3);
        }
        /// <summary>
        /// Reading Gauge (Sensor)Temperature R:OTEMP:0
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <returns></returns>
        public Temperature ReadTemperature(string gaugeMAC, int gaugeAddress, int overTimeMillisecond, int receiveTryCount, int sendTryCount)
        {
            double t = 0;
            string value = SendCmd(string.Format("{0}:{1:000}:R:OTEMP:0", gaugeMAC, gaugeAddress), 50, overTimeMillisecond, receiveTryCount, sendTryCount).Replace("\0", "");
            LogWrapper.Debug("Reading Gauge (Sensor)Temperature (R:OTEMP:0) : " + value);
            // Rejects replies missing the MAC or the OTEMP marker and any reply over 30
            // characters. The reply then needs six fields, a status other than E and a numeric
            // field 4. Every failure returns Temperature.Empty, and a value that passes is always
            // taken as Celsius.
            if (!(value.Contains(gaugeMAC) && value.Contains(":F:OTEMP:")) || value.Length > 30)
            {
                // 返回错误信息
                return Temperature.Empty;
            }
            string[] values = value.Replace(" ", "").Replace("\0", "").Split(':');
            if ((values.Length < 6) || (values[2] == "E"))
            {
                // 返回错误信息
                return Temperature.Empty;
            }
            if (!DataConverter.ICStringToDouble(values[4], out t))
            {
                // 返回错误信息
                return Temperature.Empty;
            }
            return new Temperature(t, TemperatureUnit.C);
        }

        #region 信号与电量
        /// <summary>
        /// 信号等级
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <param name="overTimeMillisecond"></param>
        /// <param name="receiveTryCount"></param>
        /// <param name="sendTryCount"></param>
        /// <returns></returns>
        public int ReadWirelessSignalStrength(string gaugeMAC, int gaugeAddress, int overTimeMillisecond, int receiveTryCount, int sendTryCount)
        {
            int WirelessSignalStrengthLevel = 0;//设备信号等级 ;
            //1级显示-85dBm～-81dBm；2级显示-80dBm～-74dBm;3级显示-73dBm～-60dBm；4级显示-60dBm～0dBm
            int WirelessSignalStrength = 0;//设备信号强度  
            string command = string.Format("{0}:{1:000}:R:MRFDB:", gaugeMAC, gaugeAddress);
            string value = SendCmd(command, 50, overTimeMillisecond, receiveTryCount, sendTryCount).Replace("\0", "");
            LogWrapper.Debug("Reading Gauge WirelessSignalStrength (R:MRFDB) : " + value);
            Console.WriteLine(command + "----" + value);
            // A rejected reply or an unparsable integer returns 0, the same level an out-of-range
            // reading gets.
            if (!(value.Contains(gaugeMAC) && value.Contains(":F:MRFDB:")) || value.Length > 30)
                return 0;
            string[] values = value.Replace(" ", "").Replace("\0", "").Split(':');
            if ((values.Length < 5) || (values[2] == "E"))
                return 0;
            if (!int.TryParse(values[4], out WirelessSignalStrength))
                return 0;
            // Maps the dBm reading to a level: -85 to -81 is 1, -80 to -74 is 2, -73 to -60 is 3,
            // -59 to -1 is 4, and anything else is 0. For example, -78 gives 2 and -90 gives 0.
            if (WirelessSignalStrength > -86 && WirelessSignalStrength <= -81)
            {
                WirelessSignalStrengthLevel = 1;
            }
            else if (WirelessSignalStrength > -81 && WirelessSignalStrength <= -74)
            {
                WirelessSignalStrengthLevel = 2;
            }
            else if (WirelessSignalStrength > -74 && WirelessSignalStrength <= -60)
            {
                WirelessSignalStrengthLevel = 3;
            }
            else if (WirelessSignalStrength > -60 && WirelessSignalStrength < 0)
            {
                WirelessSignalStrengthLevel = 4;
            }
            else
            {
                WirelessSignalStrengthLevel = 0;
            }
            return WirelessSignalStrengthLevel;
        }
        public int ReadWirelessSignalStrength(string gaugeMAC, int gaugeAddress)
        {
            return ReadWirelessSignalStrength(gaugeMAC, gaugeAddress, 5100, 100, 3);
        }
        /// <summary>
        ///电量等级
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <param name="overTimeMillisecond"></param>
        /// <param name="receiveTryCount"></param>
        /// <param name="sendTryCount"></param>
        /// <returns></returns>
        public int ReadBatteryEnergy(string gaugeMAC, int gaugeAddress, int overTimeMillisecond, int receiveTryCount, int sendTryCount)
        {
            int BatteryEnergyLevel = 0;//设备电量等级  1:1级1.0～1.2  2:2级1.2～1.4  3:3级 1.4以上
            string command = string.Format("{0}:{1:000}:R:OBATV:", gaugeMAC, gaugeAddress);
            string value = SendCmd(command, 50, overTimeMillisecond, receiveTryCount, sendTryCount).Replace("\0", "");
            LogWrapper.Debug("Reading Gauge BatteryEnergy (R:OBATV) : " + value);
            Console.WriteLine(command + "----" + value);
            // Reply and parse failures return -1, so -1 marks a failed read while 0 marks a low
            // reading.
            if (!(value.Contains(gaugeMAC) && value.Contains(":F:OBATV:")) || value.Length > 30)
                return -1;
            string[] values = value.Replace(" ", "").Replace("\0", "").Split(':');
            if ((values.Length < 5) || (values[2] == "E"))
                return -1;

            double BatteryEnergy = 0.00;
            if (!DataConverter.ICStringToDouble(values[4], out BatteryEnergy))
                return -1;

            // The reading is halved before comparing. For example, 2.2 gives 1.1 (level 1), 2.6
            // gives 1.3 (level 2) and 3.0 gives 1.5 (level 3), while 2.0 or less stays 0.
            if (BatteryEnergy / 2 > 1.0 && BatteryEnergy / 2 < 1.2)
            {
                BatteryEnergyLevel = 1;
            }
            else if (BatteryEnergy / 2 >= 1.2 && BatteryEnergy / 2 < 1.4)
            {
                BatteryEnergyLevel = 2;
            }
            else if (BatteryEnergy / 2 >= 1.4)
            {
                BatteryEnergyLevel = 3;
            }
            return BatteryEnergyLevel;
        }
        public int ReadBatteryEnergy(string gaugeMAC, int gaugeAddress)
        {
            return ReadBatteryEnergy(gaugeMAC, gaugeAddress, 5100, 100, 3);
        }
        #endregion
        /// <summary>
        /// Reading Gauge Range R:ORAN
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <returns></returns>
        public PressureRange ReadPressureRange(string gaugeMAC, int gaugeAddress)
        {
            PressureRange result = new PressureRange();

            string command = string.Format("{0}:{1:000}:R:ORAN:", gaugeMAC, gaugeAddress);
            string value = SendCmd(command, 5100, 100);
            LogWrapper.Debug("Reading Gauge Range (R:ORAN) : " + value);
            if (!value.Contains(gaugeMAC) || !value.Contains(":F:ORAN:"))
            {
                return result;
            }
            string[] values = value.Replace(" ", "").Replace("\0", "").Split(':');
            // Accepts seven to nine fields: lower bound in field 4, upper bound in 5 and unit in
            // 6. Any other count returns the empty range.
            if (values.Length < 7 || values.Length >= 10)
            {
                return result;
            }

            double lowerValue = 0, upperValue = 0;
            // Both bounds must parse and the unit must be present; otherwise the default
            // PressureRange comes back unchanged.
            if (
                !DataConverter.ICStringToDouble(values[4], out lowerValue) ||
                !DataConverter.ICStringToDouble(values[5], out upperValue) ||
                string.IsNullOrEmpty(values[6])
               )
            {
                return result;
            }
            result.LowerValue = lowerValue;
            result.UpperValue = upperValue;
            result.Unit = Unit.Parse(values[6]);
            return result;
        }
        /// <summary>
        /// Reading Gauge S/N R:OCODE
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <returns></returns>

        public string ReadCode(string gaugeMAC, int gaugeAddress)
        {
            // The serial number is field 4. A missing marker, or a reply with fewer than five or
            // ten or more fields, gives an empty string.
            string command = string.Format("{0}:{1:000}:R:OCODE:", gaugeMAC, gaugeAddress);
            string value = SendCmd(command, 5100, 100);
            LogWrapper.Debug("Reading Gauge S/N (R:OCODE) : " + value);
            if (!value.Contains(gaugeMAC) || !value.Contains(":F:OCODE:"))
            {
                return string.Empty;
            }
            string[] values = value.Replace(" ", "").Replace("\0", "").Split(':');
            if (values.Length < 5 || values.Length >= 10)
            {
                return string.Empty;
            }
            return values[4];
        }
        /// <summary>
        /// Reading Gauge Version R:OVER
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <returns></returns>
        public GaugeVersion ReadVersion(string gaugeMAC, int gaugeAddress)
        {
            string command = string.Format("{0}:{1:000}:R:OVER:", gaugeMAC, gaugeAddress);
            string value = SendCmd(command, 5100, 100);
            string[] values = value.Replace(" ", "").Replace("\0", "").Split(':');
            // The marker test runs on the upper-cased reply and requires the exact text
            // F:OVER:DPG1. A reply without it, without the MAC or with fewer than five fields
            // returns null.
            if ((!value.ToUpper().Contains("F:OVER:DPG1")) || !value.ToUpper().Contains(gaugeMAC) || values.Length < 5)
            {
                return null;
            }
            // Field 4, the version text, is handed to GaugeVersion to parse.
            GaugeVersion g = new GaugeVersion(values[4]);
            return g;
        }
        /// <summary>
        /// Reading Gauge Type R:OTYPE
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <returns></returns>
        public string ReadType(string gaugeMAC, int gaugeAddress)
        {
            string type = "";
            string command = string.Format("{0}:{1:000}:R:OTYPE:", gaugeMAC, gaugeAddress);
            string value = SendCmd(command, 5100, 100);
            LogWrapper.Debug("Reading Gauge Type (R:OTYPE) : " + value);
            // Replies without the MAC or the OTYPE marker return an empty string.
            if (!value.Contains(gaugeMAC) || !value.Contains(":F:OTYPE:"))
            {
                return string.Empty;
            }
            string[] values = value.Replace(" ", "").Replace("\0", "").Split(':');
            if (values.Length < 5 || values.Length >= 10)
            {
                type = string.Empty;
            }
            else
            {
                type = values[4];
            }
            if (!string.IsNullOrEmpty(type))
            {
                type = Utilities.ReadINIValue(Application.StartupPath + "\\Data\\" + "DeviceConfig.ini", "Model", "M218");
            }
            return type;
        }
        #region Log实现(DPG)
        /// <summary>
        /// Detects DPG910/911 Logging file information data.
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        internal LogIILoggerInfo GetLogInfo(BrareLia.Model.Gauge module)
        {
            // This method and the logging commands that follow address the gauge as 255 instead of
            // its own address.
            LogIILoggerInfo loggerInfo = new LogIILoggerInfo();
            string command = string.Format("{0}:255:R:OFSTA\0", module.MAC);
            string value = SendCmd(command, 5100, 100);
            string[] valueSg = value.Replace("\0", string.Empty).Split(':');
            // Field 4 holds the run flag (any 1 means Open), 5 the interval, 6 the used capacity
            // with its percent sign removed, and 7 the record count. A shorter reply leaves the
            // new object at its defaults.
            if (valueSg != null && valueSg.Length >= 7)
            {
                loggerInfo.Capacity = DataConverter.ICStringToDouble(valueSg[6].Replace("%", ""));
                loggerInfo.State = (valueSg[4].Contains("1")) ? OpenCloseState.Open : OpenCloseState.Close;
                loggerInfo.Interval = DataConverter.ICStringToDouble(valueSg[5]);
                loggerInfo.DataCount = DataConverter.ICStringToInt32(valueSg[7]);
            }
            return loggerInfo;
        }
        /// <summary>
        /// Stop DPG910/911 upload file data of log.
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        internal bool StopLogUpload(BrareLia.Model.Gauge module)
        {
            // Writes 0 to OFSAP and succeeds only when the reply contains the exact text
            // F:OFSAP:OK.
            string command = string.Format("{0}:255:W:OFSAP:0:", module.MAC);
            string msg = SendCmd(command, 5100, 100);
            if (msg.Contains("F:OFSAP:OK"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Detects DPG910/911  Logging file packet count and Logging count.
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        internal LogIILoggerInfo GetLogDataCount(BrareLia.Model.Gauge module)
        {
            LogIILoggerInfo loggerInfo = new LogIILoggerInfo();
            // Fields 4, 5 and 6 give total bytes, total packets and record count. GetLoggingFile
            // refuses to download if any of them is zero.
            string command = string.Format("{0}:255:R:OFSPA:", module.MAC);
            string msg = SendCmd(command, 5100, 100);
            string[] valueSg = msg.Replace("\0", "").Split(':');
            if (valueSg != null && valueSg.Length >= 7)
            {
                loggerInfo.TotalByte = DataConverter.ICStringToInt32(valueSg[4]);
                loggerInfo.TotalPacket = DataConverter.ICStringToInt32(valueSg[5]);
                loggerInfo.DataCount = DataConverter.ICStringToInt32(valueSg[6]);
            }
            return loggerInfo;
        }
        /// <summary>
        /// Start or stop DPG910/911 logging.
        /// </summary>
        /// <param name="status">1:start;0:stop.</param>
        /// <returns></returns>
        internal bool SetLogStatus(BrareLia.Model.Gauge module, int status)
        {
            // Status 1 starts logging and 0 stops it. The command carries its own NUL, and Write
            // appends another.
            string command = string.Format("{0}:255:W:OFRUN:{1}\0", module.MAC, status);
            string msg = SendCmd(command, 5100, 100);
            if (msg.Contains("F:OFRUN:OK"))
            {
                return true;
            }
            else
            {
                return false;

            }
        }
        /// <summary>
        /// 开始或停止DPG910/911机器的日志采集。
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <param name="isStart"></param>
        /// <returns></returns>
        public bool StartLogging(string gaugeMAC, int gaugeAddress, bool isStart)
        {
            // Unlike SetLogStatus, this uses the gauge's own padded address and accepts any reply
            // containing OK.
            int intStart = isStart ? 1 : 0;
            string command = string.Format("{0}:{1:000}:W:OFRUN:{2}", gaugeMAC, gaugeAddress, intStart);
            string value = SendCmd(command, 5100, 100);
            if (value.Contains("OK"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置电表采集密度
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public bool SetLoggingInterval(string gaugeMAC, int gaugeAddress, int interval)
        {
            // The interval is sent as given; no range is checked here.
            string command = string.Format("{0}:{1:000}:W:OFTIM:{2}", gaugeMAC, gaugeAddress, interval);
            string value = SendCmd(command, 5100, 100);
            if (value.Contains("OK"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reading device status of DPG910/911 logging status
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <returns></returns>
        public string[] GetLoggingStatue(string gaugeMAC, int gaugeAddress)
        {
            // Returns four strings taken from reply fields 4 to 7, left null when the reply has
            // fewer than seven fields. NULs are not removed, so the last field can carry the
            // terminator.
            string command = string.Format("{0}:{1:000}:R:OFSTA", gaugeMAC, gaugeAddress);
            string value = SendCmd(command, 5100, 100);
            string[] flags = value.Split(':');
            string[] states = new string[4];
            if (flags != null && flags.Length >= 7)
            {
                states[0] = flags[4];
                states[1] = flags[5];
                states[2] = flags[6];
                states[3] = flags[7];
            }
            return states;
        }
        /// <summary>
        /// Reading RTC time.
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <returns></returns>
        public string GetRTCTime(string gaugeMAC, int gaugeAddress)
        {
            // Field 4 is read as a yyMMddHHmmss timestamp. Prefixing 20 gives a 14-digit string,
            // which is cut into year, month, day, hour, minute and second and rejoined as
            // yyyy-MM-dd HH:mm:ss. A field shorter than 12 digits makes Substring throw, and a
            // reply with under five fields returns an empty string.
            string time = string.Empty;
            string command = string.Format("{0}:{1:000}:R:ORTC", gaugeMAC, gaugeAddress);
            string value = SendCmd(command, 5100, 100);
            string[] flags = value.Split(':');
            if (flags != null && flags.Length >= 5)
            {
                time = string.Format("20{0}", flags[4]);
                string year = time.Substring(0, 4);
                string mouth = time.Substring(4, 2);
                string day = time.Substring(6, 2);
                string hour = time.Substring(8, 2);
                string minit = time.Substring(10, 2);
                string second = time.Substring(12, 2);
                time = string.Format("{0}-{1}-{2} {3}:{4}:{5}", year, mouth, day, hour, minit, second);
            }
            return time;
        }
        /// <summary>
        /// Setting RTC time.
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <param name="rtcTime"></param>
        /// <returns></returns>
        public bool SetRTCTime(string gaugeMAC, int gaugeAddress, string rtcTime)
        {
            // rtcTime is sent unchanged, so it must already be in the form the gauge expects. Any
            // reply containing OK counts as success.
            string command = string.Format("{0}:{1:000}:W:ORTC:{2}", gaugeMAC, gaugeAddress, rtcTime);
            string value = SendCmd(command, 5100, 100);
            if (value.Contains("OK"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Delete logging file of current gauge.
        /// </summary>
        /// <param name="gaugeMAC"></param>
        /// <param name="gaugeAddress"></param>
        /// <returns></returns>
        public bool DeleteLoggingFile(string gaugeMAC, int gaugeAddress)
        {
            // The value 218 is always sent with the delete command. Any reply containing OK counts
            // as success.
            string command = string.Format("{0}:{1:000}:W:OFDEL:218", gaugeMAC, gaugeAddress);
            string value = SendCmd(command, 5100, 100);
            if (value.Contains("OK"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raised by SendTelegram after each batch of reports, with a running progress count and
        /// the total package count.
        /// </summary>
        public event Model.DataReceivingHandlerW DataReceiveEvent = null;
        /// <summary>
        /// Streams a long reply. After one write it collects reports every 10 ms until
        /// emptyOutCount polls in a row return nothing, so a value of 100 ends it after at least a
        /// second of silence. It takes the same lock as SendTelegrams and returns empty while an
        /// exchange is marked as sending.
        /// </summary>
        public byte[] SendTelegram(string command, int emptyOutCount, int currentPackageCount, int totalPackageCount)
        {
            lock (locker)
            {
                if (sending)
                {
                    return new byte[0];
                }
                Open();

                Write(command);
                List<byte> receivedBuff = new List<byte>();
                int currentCount = 0;
                int emptyCount = 0;
                while (true)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(10);
                        var reports = _Device.ReadInputReports();

                        if (reports.Count > 0)
                        {
                            foreach (var r in reports)
                            {
                                receivedBuff.AddRange(r.Data);
                            }
                            currentCount += reports.Count;
                            if (DataReceiveEvent != null)
                            {
                                // Progress is half the number of reports read so far plus the
                                // offset passed in. For example, after 10 reports with an offset
                                // of 40, the handler gets 45.
                                DataReceiveEvent((currentCount / 2) + currentPackageCount, totalPackageCount);
                            }
                            emptyCount = 0;
                        }
                        else
                        {
                            if (++emptyCount >= emptyOutCount)
                            {
                                break;
                            }
                        }
                    }
                    catch
                    {
                        // A read failure ends the stream and returns whatever had arrived.
                        return receivedBuff.ToArray();
                    }
                }
                return receivedBuff.ToArray();
            }
        }
        /// <summary>
        /// ISO-8859-1 maps every byte to one character and back, so the binary packets survive as a
        /// string and GetLoggingFile can turn them back into the same bytes.
        /// </summary>
        public string GetLogData(BrareLia.Model.Gauge module, int totalPackageCount)
        {
            string command = string.Format("{0}:255:W:OFSAP:1", module.MAC);
            string data = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(SendTelegram(command, 100, 0, totalPackageCount));
            return data;
        }
        public string GetLogDataByPackageNumber(BrareLia.Model.Gauge module, string packageNumberString, int currentPackageCount, int totalPackageCount)
        {
            // packageNumberString goes straight after OFSSP. Callers pass the numbers
            // colon-prefixed, for example :3:17.
            string command = string.Format("{0}:255:R:OFSSP{1}", module.MAC, packageNumberString);
            string data = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(SendTelegram(command, 100, currentPackageCount, totalPackageCount));
            return data;
        }
        /// <summary>
        /// Downloads and analyzes data of logging file of DPG910/911 gauge.
        /// </summary>
        /// <param name="MeterInfo">The gauge to read.</param>
        /// <returns></returns>
        public List<DataItemW> GetLoggingFile(Model.Gauge MeterInfo)
        {
            // Returns null instead of throwing when the device is missing or detached, a command
            // fails, a count is zero, too many packets are missing or retries run out. Every null
            // exit from the count check onward first restarts logging if it was running on entry.
            if (_Device == null || !_Device.IsAttached)
            {
                return null;
            }
            bool isOriginalState = false;
            // The run state is captured first so it can be restored later, and it is written to
            // the exception log as a trace.
            LogIILoggerInfo loggerInfo = GetLogInfo(MeterInfo);
            isOriginalState = (loggerInfo.State == OpenCloseState.Open) ? true : false;
            LogWrapper.Exception(new Exception(string.Format("{0}\r\nGet the original logging state : {1}", System.DateTime.Now, isOriginalState)));
            // Upload is stopped and logging halted before the counts are read. If either step
            // fails, the method returns null at once without restoring anything.
            if (!StopLogUpload(MeterInfo))
            {
                LogWrapper.Debug("Result from \"W:OFSAP:0\" : False");
                return null;
            }
            if (!SetLogStatus(MeterInfo, 0))
            {
                LogWrapper.Debug("Result from \"W:OFRUN:0\" : False");
                return null;
            }
            LogIILoggerInfo logDataCount = GetLogDataCount(MeterInfo);
            if (logDataCount == null)
            {
                if (isOriginalState) SetLogStatus(MeterInfo, 1);
                return null;
            }
            if (logDataCount.TotalByte == 0 || logDataCount.TotalPacket == 0 || logDataCount.DataCount == 0)
            {
                if (isOriginalState) SetLogStatus(MeterInfo, 1);
                return null;
            }
            // The bulk reply must start with the echo MAC:address:F:OFSAP:1 followed by a NUL,
            // with the address padded to three digits; anything else means the download failed.
            string value = GetLogData(MeterInfo, logDataCount.TotalPacket);
            string valuePrefix = string.Format("{0}:{1:000}:F:OFSAP:1" + "\0", MeterInfo.MAC, MeterInfo.Address);
            if (!value.StartsWith(valuePrefix) || value.Length < valuePrefix.Length)
            {
                LogWrapper.Debug("Result from \"W:OFSPA:1\" : " + value);
                if (isOriginalState) SetLogStatus(MeterInfo, 1);
                return null;
            }
            // After the echo, each packet begins with the gauge MAC and a colon. That text is
            // swapped for a marker character and the stream is split on it, leaving one piece per
            // packet.
            string str = value.Substring(valuePrefix.Length, value.Length - valuePrefix.Length).Replace(MeterInfo.MAC + ":", "┋");
            string[] packageStringArray = str.Split('┋');
            Dictionary<int, Base.Package> packageDictionary = new Dictionary<int, Base.Package>();
            System.Type t = typeof(Package);
            // Marshalled size of Package, reused for every packet buffer.
            int size = Marshal.SizeOf(t);
            for (int idx = 0; idx < packageStringArray.Length; idx++)
            {
                byte[] packageByteArray = Encoding.GetEncoding("iso-8859-1").
                                                GetBytes(packageStringArray[idx]);
                // Whole packets are 123 bytes. A piece of another length is skipped unless it is
                // the last piece, which is kept and padded or cut to fit.
                if (packageByteArray.Length != 123 && idx != packageStringArray.Length - 1)
                    continue;
                // Only the first 82 bytes are laid onto the Package structure. A shorter last
                // piece leaves the rest of the 82 bytes as zeros.
                byte[] dataValidPart = new byte[82];
                if (packageByteArray.Length > 82)
                {
                    Array.Copy(packageByteArray, dataValidPart, dataValidPart.Length);
                }
                else
                {
                    Array.Copy(packageByteArray, dataValidPart, packageByteArray.Length);
                }
                try
                {
                    IntPtr buff = Marshal.AllocHGlobal(size);
                    try
                    {
                        /* 
                            * 将非结构体的内存数据拷贝到结构体的内存数据中
                        */
                        Marshal.Copy(dataValidPart, 0, buff, dataValidPart.Length);
                        /*
                            * 将结构体的内存数据转换为真正的结构体数据
                        */
                        Package cell = (Package)Marshal.PtrToStructure(buff, t);
                        // A packet number already held is skipped, so the first copy wins. An
                        // error while unpacking a piece drops only that piece.
                        if (packageDictionary.ContainsKey((int)cell.PackageNum))
                            continue;
                        packageDictionary.Add((int)cell.PackageNum, cell);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(buff);
                    }
                }
                catch
                {
                }

            }
            //判断是new还是old版本
            bool isNew = true;

            // Lists every expected number from 1 to TotalPacket that did not arrive. For example,
            // with TotalPacket 5 and packets 1, 2 and 4 in hand, the list is 3 and 5.
            List<int> noDataPackages = new List<int>();
            for (int i = 1; i <= logDataCount.TotalPacket; i++)
            {
                if (packageDictionary.ContainsKey(i))
                    continue;

                noDataPackages.Add(i);
            }
            if (noDataPackages.Count > 0)
            {
                // More than 1000 gaps end the download with null instead of retrying.
                if (noDataPackages.Count > 1000)
                {
                    LogWrapper.Debug("NoDataPackages.Count > (minCount = 1000) → OK is false !");
                    if (isOriginalState) SetLogStatus(MeterInfo, 1);
                    return null;
                }
                else
                {
                    // 重发缺失包命令
                    if (MeterInfo.VersionInfo.Major > 1 || (MeterInfo.VersionInfo.Major == 1 && MeterInfo.VersionInfo.Minor >= 8))
                    {
                        // This branch, taken for version 1.8 and later, asks for the missing
                        // packets in batches; the branch below asks for them one at a time.
                        List<int> tempPackageIDs = noDataPackages.ToList();

                        // Each pass requests every packet still missing. Passes repeat until all
                        // packets are held or the counter reaches five, and reaching five ends the
                        // download with null.
                        int count = -1;
                        do
                        {
                            count++;
                            StringBuilder sb = new StringBuilder();
                            List<string> packageStringList = new List<string>();
                            for (int i = 0; i < tempPackageIDs.Count; i++)
                            {
                                // Each request's number list is kept within 47 characters and is
                                // sent when the next :id would exceed that. With three-digit ids
                                // each entry takes four characters, so eleven fit (44) and the
                                // twelfth, which would make 48, starts a new request.
                                if (sb.Length + 1 + tempPackageIDs[i].ToString().Length > 47)
                                {
                                    // The progress offset is the number of packets already held
                                    // plus the pieces queued in this pass.
                                    string value1 = GetLogDataByPackageNumber(MeterInfo, sb.ToString(), packageDictionary.Count + packageStringList.Count, logDataCount.TotalPacket);
                                    string str1 = value1.Replace(MeterInfo.MAC + ":", "┋");
                                    packageStringList.AddRange(str1.Split('┋').ToList());
                                    for (int z = 0; z < packageStringList.Count; z++)
                                    {
                                        // Empty pieces, such as the one before the first marker,
                                        // are removed from the queue.
                                        if (string.IsNullOrEmpty(packageStringList[z]))
                                        {
                                            packageStringList.RemoveAt(z);
                                        }
                                    }
                                    sb.Clear();
                                }
                                sb.Append(":" + tempPackageIDs[i]);

                                // The last id always triggers a request for whatever is left in
                                // the list.
                                if (i == tempPackageIDs.Count - 1)
                                {
                                    string value1 = GetLogDataByPackageNumber(MeterInfo, sb.ToString(), packageDictionary.Count + packageStringList.Count, logDataCount.TotalPacket);
                                    string str1 = value1.Replace(MeterInfo.MAC + ":", "┋");
                                    packageStringList.AddRange(str1.Split('┋').ToList());
                                }
                            }

                            for (int j = 0; j < packageStringList.Count; j++)
                            {
                                byte[] packageByteArray = Encoding.GetEncoding("iso-8859-1").GetBytes(packageStringList[j]);
                                // Here only full 123-byte pieces are unpacked. Any other length is
                                // dropped, and that packet is requested again in the next pass.
                                if (packageByteArray.Length != 123)
                                    continue;
                                byte[] dataValidPart = new byte[82];
                                if (packageByteArray.Length > 82)
                                {
                                    Array.Copy(packageByteArray, dataValidPart, dataValidPart.Length);
                                }
                                else
                                {
                                    Array.Copy(packageByteArray, dataValidPart, packageByteArray.Length);
                                }
                                try
                                {
                                    IntPtr buff = Marshal.AllocHGlobal(size);
                                    try
                                    {
                                        /* 
                                            * 将非结构体的内存数据拷贝到结构体的内存数据中
                                        */
                                        Marshal.Copy(dataValidPart, 0, buff, dataValidPart.Length);
                                        /*
                                            * 将结构体的内存数据转换为真正的结构体数据
                                        */
                                        Package cell = (Package)Marshal.PtrToStructure(buff, t);
                                        if (packageDictionary.ContainsKey((int)cell.PackageNum))
                                            continue;
                                        packageDictionary.Add((int)cell.PackageNum, cell);
                                    }
                                    finally
                                    {
                                        Marshal.FreeHGlobal(buff);
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // Rebuilds the list from the original gaps, so the next pass requests
                            // only packets that are still absent.
                            tempPackageIDs = new List<int>();
                            for (int i = 0; i < noDataPackages.Count; i++)
                            {
                                if (packageDictionary.ContainsKey(noDataPackages[i]))
                                    continue;
                                tempPackageIDs.Add(noDataPackages[i]);
                            }
                            if (packageDictionary.Count == logDataCount.TotalPacket)
                                break;
                        } while (count < 5);
                        if (count >= 5)
                        {
                            LogWrapper.Exception(new Exception("Fail to upload extra log data, lost 5 ! "));
                            if (isOriginalState) SetLogStatus(MeterInfo, 1);
                            return null;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < noDataPackages.Count; i++)
                        {
                            //package retry count max 5.
                            if (!isNew)
                                break;
                            // Each missing packet is requested up to five times. If none of those
                            // replies adds it, the whole download ends with null.
                            int j = -1;
                            while (j <= 5)
                            {
                                j++;
                                if (j == 5)
                                {
                                    LogWrapper.Exception(new Exception("Fail to upload extra log data, lost 5 ! "));
                                    if (isOriginalState) SetLogStatus(MeterInfo, 1);
                                    return null;
                                }
                                value = GetLogDataByPackageNumber(MeterInfo, string.Format(":{0}", noDataPackages[i]), packageDictionary.Count, logDataCount.TotalPacket);
                                // The echo prefix here uses the unpadded address and the packet
                                // number. It and every MAC: are stripped, leaving the packet bytes
                                // that must total 123.
                                valuePrefix = string.Format("{0}:{1}:F:OFSSP:{2}" + "", MeterInfo.MAC, MeterInfo.Address, noDataPackages[i]);
                                str = value.Replace(valuePrefix, string.Empty).Replace(MeterInfo.MAC + ":", string.Empty);
                                byte[] newPackageByteArray = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(str);
                                if (newPackageByteArray.Length != 123)
                                    continue;
                                byte[] dataValidPart1 = new byte[82];
                                Array.Copy(newPackageByteArray, dataValidPart1, dataValidPart1.Length);
                                try
                                {
                                    IntPtr buff = Marshal.AllocHGlobal(size);
                                    try
                                    {
                                        /* 
                                            * 将非结构体的内存数据拷贝到结构体的内存数据中
                                        */
                                        Marshal.Copy(dataValidPart1, 0, buff, dataValidPart1.Length);
                                        /*
                                            * 将结构体的内存数据转换为真正的结构体数据
                                        */
                                        Package cell = (Package)Marshal.PtrToStructure(buff, t);
                                        // A duplicate number loops back for another request; a new
                                        // number is stored and ends the retries for this packet.
                                        if (packageDictionary.ContainsKey((int)cell.PackageNum))
                                        {
                                            continue;
                                        }
                                        packageDictionary.Add((int)cell.PackageNum, cell);
                                        break;
                                    }
                                    finally
                                    {
                                        Marshal.FreeHGlobal(buff);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Unlike the bulk passes, an unpacking error here aborts the
                                    // whole download.
                                    LogWrapper.Exception(ex);
                                    if (isOriginalState) SetLogStatus(MeterInfo, 1);
                                    return null;
                                }
                            }
                        }
                    }

                }
            }


            // Each package carries 80 data bytes, copied in package-number order from 1 up to
            // TotalPacket. Keys outside that range are ignored, and a missing one fails the download.
            byte[] data = new byte[80 * logDataCount.TotalPacket];
            /*
            * 将包体数据赋值给Data数据
            */
            for (int i = 1; i <= logDataCount.TotalPacket; i++)
            {
                if (!packageDictionary.ContainsKey(i))
                {
                    if (isOriginalState) SetLogStatus(MeterInfo, 1);
                    return null;
                }
                Package cell = packageDictionary[i];
                // Package i lands at offset (i-1)*80, so package 3 fills bytes 160 to 239.
                Array.Copy(cell.Data, 0, data, (i - 1) * 80, cell.Data.Length);
            }
            // Logging is restarted here, before decoding, if it was running on entry. A failed
            // restart is only logged.
            if (isOriginalState)
            {
                if (!SetLogStatus(MeterInfo, 1))
                {
                    LogWrapper.Debug("Fail to restart logging : " + System.DateTime.Now.ToString());
                }
            }
            List<DataItemW> ItemList = new List<DataItemW>();
            byte[] dataInfo = null;
            t = typeof(DataItemW);
            size = Marshal.SizeOf(t);
            // Each record is 7 bytes, so the loop stops once fewer than 7 bytes remain. Any
            // trailing record shorter than that is dropped.
            for (int i = 0; i < data.Length && i + 7 <= data.Length; )
            {
                // The four bytes EB A5 A5 A7 mark a header, and the 8 bytes after them become the
                // current header. Bytes 2 to 7 are converted from packed BCD to binary, so 0x59
                // becomes 5*10+9 = 59. Marker and header take 12 bytes, and the records that
                // follow use this header until the next one.
                if (data[i] == 0xEB && data[i + 1] == 0xA5 && data[i + 2] == 0xA5 && data[i + 3] == 0xa7)
                {
                    dataInfo = new byte[8];
                    Array.Copy(data, i + 4, dataInfo, 0, dataInfo.Length);
                    for (int j = 2; j < dataInfo.Length; j++)
                    {
                        int temp = dataInfo[j];
                        int d1 = ((temp >> 4) * 10) + (temp & 0x0000000F);
                        dataInfo[j] = (byte)d1;
                    }
                    i += 12;
                    continue;
                }
                IntPtr buff = Marshal.AllocHGlobal(size);
                try
                {
                    try
                    {
                        // Each record is built as 15 bytes, the 8-byte current header followed by
                        // the 7 record bytes, and marshalled into DataItemW. A record met before
                        // any header leaves dataInfo null, so the copy throws and the method
                        // returns null.
                        byte[] dataPart = new byte[15];
                        Array.Copy(dataInfo, dataPart, dataInfo.Length);
                        Array.Copy(data, i, dataPart, dataInfo.Length, 7);
                        /* 
                            * 将非结构体的内存数据拷贝到结构体的内存数据中
                        */
                        Marshal.Copy(dataPart, 0, buff, dataPart.Length);

                        /*
                            * 将结构体的内存数据转换为真正的结构体数据
                        */
                        DataItemW cell = (DataItemW)Marshal.PtrToStructure(buff, t);

                        ItemList.Add(cell);
                    }
                    catch (Exception iDoNotNeedIt)
                    {
                        LogWrapper.Exception(iDoNotNeedIt);
                        return null;
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(buff);
                }
                i += 7;
            }

            // Trims records from the end until no more than the gauge's reported DataCount remain.
            while (ItemList.Count > logDataCount.DataCount && ItemList.Count > 0)
                ItemList.RemoveAt(ItemList.Count - 1);
            LogWrapper.Debug("End exporting data form ADT680 : " + System.DateTime.Now.ToString());
            return ItemList;
        }
        #endregion
        #endregion
        #region 发送指令
        /// <summary>
        /// Does nothing without an open device or with an empty command. Input reports are cleared
        /// just before writing, so Read sees only what arrives after this command.
        /// </summary>
        private void Write(string command)
        {
            if (_Device == null || !_Device.IsOpen)
            {
                return;
            }
            if (!string.IsNullOrEmpty(command))
            {
                byte[] commandByteArray = System.Text.Encoding.ASCII.GetBytes(string.Format("{0}{1}", command, commandAppendix));
                _Device.ClearInputReports();
                _Device.Write(commandByteArray);
            }
        }
        /// <summary>
        /// Polls input reports after each readingTimeout pause and appends their data. It stops
        /// when a NUL, LF or CR byte has arrived, when overTimeMillisecond has passed, or when more
        /// than tryCount polls in a row return nothing. With the common 1000 ms and 20, a silent
        /// wait is ended by the time limit first, since 21 empty polls take over a second.
        /// </summary>
        private List<byte> Read(int overTimeMillisecond, int tryCount)
        {
            List<byte> recivedCommand = new List<byte>();
            if (_Device == null)
            {
                return recivedCommand;
            }
            DateTime startTime = DateTime.Now;
            int dataReceiveIntervalCount = 0;
            do
            {
                Sleep(readingTimeout);

                List<HidReport> readingResult = _Device.ReadInputReports();

                if (readingResult.Count > 0)
                {
                    foreach (var resultItem in readingResult)
                    {
                        recivedCommand.AddRange(resultItem.Data);
                    }
                    // The test covers everything received so far, and bytes after the terminator
                    // in the same reports stay in the result.
                    if (recivedCommand.Contains(0) || recivedCommand.Contains(10) || recivedCommand.Contains(13))
                    {
                        break;
                    }
                    dataReceiveIntervalCount = 0;
                }
                else
                {
                    dataReceiveIntervalCount++;
                }

                if ((DateTime.Now - startTime).TotalMilliseconds > overTimeMillisecond)
                {
                    break;
                }
                

            }
            while (dataReceiveIntervalCount <= tryCount);
            return recivedCommand;
        }
        /// <summary>
        /// SendCmd
        /// 发送默认命令
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="overTimeMillisecond"></param>
        /// <param name="tryCount"></param>
        /// <returns></returns>
        public string SendCmd(string cmd, int overTimeMillisecond, int tryCount)
        {
            // Uses a 50 ms delay after writing and up to 3 sends. Bytes are decoded as ASCII, so
            // the string keeps the terminator and any bytes after it.
            byte[] result = SendTelegrams(cmd, 50, overTimeMillisecond, tryCount, 3);

            string Temp = System.Text.Encoding.ASCII.GetString(result);

            return Temp;
        }
        /// <summary>
        /// SendCmd
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="delayTimeMillisecond"></param>
        /// <param name="overTimeMillisecond"></param>
        /// <param name="tryCount"></param>
        /// <returns></returns>
        public string SendCmd(string cmd, int delayTimeMillisecond, int overTimeMillisecond, int tryCount)
        {
            // Same as the three-argument form, but with a caller-chosen delay.
            byte[] result = SendTelegrams(cmd, delayTimeMillisecond, overTimeMillisecond, tryCount, 3);

            string Temp = System.Text.Encoding.ASCII.GetString(result);

            return Temp;
        }
        /// <summary>
        /// SendCmd
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="delayTimeMillisecond"></param>
        /// <param name="overTimeMillisecond"></param>
        /// <param name="receiveTryCount"></param>
        /// <param name="sendTryCount"></param>
        /// <returns></returns>
        public string SendCmd(string cmd, int delayTimeMillisecond, int overTimeMillisecond, int receiveTryCount, int sendTryCount)
        {
            // Passes both retry counts through unchanged.
            byte[] result = SendTelegrams(cmd, delayTimeMillisecond, overTimeMillisecond, receiveTryCount, sendTryCount);
            string Temp = System.Text.Encoding.ASCII.GetString(result);
            return Temp;
        }
        /// <summary>
        /// Guards every exchange with the master, and is shared by SendTelegram and SendTelegrams.
        /// </summary>
        private static readonly object locker = new object();
        /// <summary>
        /// True while SendTelegrams is inside an exchange. The lock alone cannot stop re-entry on
        /// the same thread, because Monitor locks are reentrant and Sleep pumps messages that can
        /// start another command. This flag turns such a nested call into an empty reply.
        /// </summary>
        private static bool sending = false;
        /// <summary>
        /// Every exchange with the master unit goes through this lock, so one command and its reply
        /// are never interleaved with another. A call made from inside a running exchange gets an
        /// empty reply. The command is written again until some bytes come
        /// back, up to sendTryCount times in all. A value of 1 or less sends it once.
        /// </summary>
        public byte[] SendTelegrams(string cmd, int delayTimeMillisecond, int overTimeMillisecond, int receiveTryCount, int sendTryCount)
        {
            lock (locker)
            {
                if (sending)
                {
                    return new byte[0];
                }
                sending = true;
                try
                {
                    // Opens the device if needed before every exchange.
                    Open();
                    int count = 0;
                    List<byte> hexPackage = new List<byte>();
                    do
                    {
                        Write(cmd);
                        // Waits the given delay after writing and before reading starts, pumping
                        // messages meanwhile.
                        Sleep(delayTimeMillisecond);
                        hexPackage = Read(overTimeMillisecond, receiveTryCount);
                        if (++count >= sendTryCount)
                        {
                            break;
                        }

                    } while (hexPackage.Count == 0);

                    return hexPackage.ToArray();
                }
                finally
                {
                    // Cleared in finally, so an exception during the exchange cannot leave later
                    // commands refused.
                    sending = false;
                }
            }
        }

        #endregion
    }
}
