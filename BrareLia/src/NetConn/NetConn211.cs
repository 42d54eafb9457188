/*
 * Wraps a DPG network gauge for the gauge framework. The constructor builds the device client from
 * an IP string and port, applies connect, request, idle and retry settings from NetDeviceHelper,
 * and records PortName, IP and Port. Each read method sends one device query, times it with Watch,
 * logs when the NetDeviceHelper flags are set, and turns a failed reply into an empty string or an
 * unchanged gauge. The logging methods drive the device's memory module. GetLoggingFile stops
 * recording, reads memory as 82-byte packets, re-requests missing packets one by one, joins their
 * 80-byte payloads in packet order and unpacks the result into DataItem records.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Selbera.Comm.Core;
using Selbera.Comm.Devices;
using Selbera.Domain.Mechanics;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.IOComm;
using BrareLia.Model;
using Package = BrareLia.Base.Package;
using DataItem = BrareLia.Base.DataItem;

namespace BrareLia.NetConn
{
    public class NetConn211 : MachineBase, INetDevice
    {
        /// <summary>
        /// Device client that every device command in this class goes through; it is created in the
        /// constructor and closed by Dispose.
        /// </summary>
        public DPG Instance211
        {
            get;
            set;
        }
        public string IP
        {
            get;
            set;
        }
        public Int32 Port
        {
            get;
            set;
        }
        public event DataReceivingHandler DataReceiveEvent;
        /// <summary>
        /// Byte count from the device's memory-data info, written by GetLoggingFile each time that
        /// query succeeds.
        /// </summary>
        private int byteCount = 0;
        #region constructor
        /// <summary>
        /// Configures the client before any command is sent, so every later request uses these
        /// timeouts and this retry count.
        /// </summary>
        public NetConn211(string newAddress, int port)
            : base()
        {
            // IPAddress.Parse accepts only a literal IP address and throws FormatException for
            // anything else, including host names.
            Instance211 = new DPG(IPAddress.Parse(newAddress), port);
            //<!连接超时时间
            ((Instance211.CommInstance.Settings as SocketCommSettings) as SocketCommSettings).SocketConnectTimeout = new TimeSpan(0, 0, 0, 0, NetDeviceHelper.ResponseDelayMs);
            // These timeouts and the retry count come from NetDeviceHelper and apply to every
            // request on this client.
            Instance211.Policy.RequestTimeOut = NetDeviceHelper.RequestDelauMs;
            Instance211.Policy.ReceiveIdleTimeOut = NetDeviceHelper.ReceiveDelayMs;
            Instance211.Policy.TryCount = NetDeviceHelper.TryCount;
            // PortName is the address and the port joined by a colon, and it is the key that the
            // delay logs print.
            PortName = newAddress + ":" + port.ToString();
            IP = newAddress;
            Port = port;


        }
        #endregion
        /// <summary>
        /// This class always reports the DPG device type; it does not query the device.
        /// </summary>
        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.DPG;
        }

        /// <summary>
        /// Returns the device's type string, the localized "unknown" text, or "" when the query
        /// fails or returns nothing.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            string res = string.Empty;
            Watch.Start();
            iResponse<string> rst = Instance211.GetDevType();
            Watch.Stop();
            if (NetDeviceHelper.IsTestDelayCommand)
            {
                LogWrapper.Debug("*IsTestDelayCommand*211GetSELVENOMachineType:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
            }
            if (rst.IsCorrect == true)
            {
                res = rst.Result;
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211GetSELVENOMachineType:Successful\r\n" + Watch.ElapsedMilliseconds.ToString()+":"+PortName+":"+res);
                }
            }
            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211GetSELVENOMachineType:Failed\r\n" + Watch.ElapsedMilliseconds.ToString()+":"+PortName);
                }
            }
            string res1 = res;
            // A failed or empty type reply ends the method here, before any INI file is read.
            if (string.IsNullOrEmpty(res1))
                return "";

            // The ADT branch runs only when the update profile's SoftwareAppType/Type value is
            // exactly "ADT".
            if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath,
                  "SoftwareAppType", "Type") == "ADT")
            {
                string ADTName = "";
                // The prefix test works on a lowercased copy, so "CONST211…" and "const211…" both
                // match.
                if (res1.ToLower().StartsWith("const211"))
                {
                    ADTName = Utilities.ReadINIValue(Application.StartupPath
                                + "\\Data\\DeviceConfig.ini", "Model", "M211");
                }
                else if (res1.ToLower().StartsWith("const273"))
                {
                    ADTName = Utilities.ReadINIValue(Application.StartupPath
                               + "\\Data\\DeviceConfig.ini", "Model", "M273");
                }
                // A reply with neither prefix, or with an empty M211/M273 entry in
                // DeviceConfig.ini, returns the localized "unknown" text.
                if (ADTName.Equals(""))
                {
                    return LangService.Resources["unknown"];
                }
                ADTName = Utilities.ReadINIValue(Application.StartupPath
                                + "\\Data\\DeviceConfig.ini", "Model", res1);

            }

            if (NetDeviceHelper.isTest)
            {
                LogWrapper.Debug("*NetConn211*GetSELVENOMachineType:" + res1);
            }
            // Past the ADT check, the device's own type string is returned.
            return res1;
        }

        /// <summary>
        /// Returns the reading as value and unit display joined by a colon, or "" when the query
        /// fails.
        /// </summary>
        internal override string ReadPressure()
        {
            string res = string.Empty;
            Watch.Start();
            iResponse<Pressure> rst = Instance211.GetPressure();
            Watch.Stop();
            if (rst.IsCorrect == true)
            {
                // For example, a value of 12.5 with unit display "kPa" gives "12.5:kPa", and the
                // number is formatted with the current culture.
                res = rst.Result.Value.ToString() + ":" + rst.Result.Unit.Display;
                if (NetDeviceHelper.isTest)
                {
                    LogWrapper.Debug("*NetConn211*ReadPressure:" + res);
                }
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211ReadPressure:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return res;
            }
            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211ReadPressure:Failed\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return "";
            }

        }

        /// <summary>
        /// Returns only the numeric temperature, with no unit; the unit appears only in the test
        /// log.
        /// </summary>
        internal override string ReadTemperature()
        {
            Watch.Start();
            iResponse<Selbera.Domain.Thermology.Temperature> rst = Instance211.GetTemperature();
            Watch.Stop();
            if (rst.IsCorrect == true)
            {
                if (NetDeviceHelper.isTest)
                {
                    LogWrapper.Debug("*NetConn211*ReadTemperature:" + rst.Result.Value.ToString() + ":" + rst.Result.Unit.Display);
                }
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211ReadTemperature:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                // The value is converted with the current culture, so the decimal separator
                // depends on the machine's settings.
                return rst.Result.Value.ToString();
            }
            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211ReadTemperature:Failed\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return "";
            }

        }

        /// <summary>
        /// Fills the gauge's range high, low and unit from the device; on failure the gauge is left
        /// unchanged.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            Watch.Start();
            iResponse<PressureRange> rst = Instance211.GetPressureRange();
            Watch.Stop();
            string echo = "";
            if (rst.IsCorrect == true)
            {
                echo = rst.Result.LowerValue.ToString() + ":" + rst.Result.UpperValue.ToString() + ":" + rst.Result.Unit.Display;
                if (NetDeviceHelper.isTest)
                {
                    LogWrapper.Debug("*NetConn211*ReadPressureRange:" + echo);
                }
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211ReadPressureRange:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                // The bounds are cast to float, so precision beyond a float's range of digits is
                // lost.
                gauge.RangeHigh = (float)rst.Result.UpperValue;
                gauge.RangeLow = (float)rst.Result.LowerValue;
                gauge.RangeUnit = rst.Result.Unit.Display;

            }
            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211ReadPressureRange:Failed\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the device's serial number as the pressure code, or "" when the query fails.
        /// </summary>
        internal override string ReadPressureCode()
        {
            Watch.Start();
            iResponse<string> rst = Instance211.GetSerialNumber();
            Watch.Stop();
            if (rst.IsCorrect == true)
            {
                if (NetDeviceHelper.isTest)
                {
                    LogWrapper.Debug("*NetConn211*ReadPressureCode:" + rst.Result);
                }
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211ReadPressureCode:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return rst.Result;
            }
            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*211ReadPressureCode:Failed\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return "";
            }

        }
        /// <summary>
        /// Always returns false without contacting the device.
        /// </summary>
        public override Boolean ReadZeroLockState()
        {
            return false;
        }
        /// <summary>
        /// Always returns false without contacting the device, whatever isLock is.
        /// </summary>
        public override Boolean SetZeroLockState(Boolean isLock)
        {
            return false;
        }
        /// <summary>
        /// The result is true only when the device accepts the zero command.
        /// </summary>
        public override Boolean SetZero()
        {
            iResponse rst = Instance211.PressureZero();
            return rst.IsCorrect;
        }
        #region Command method
        /// <summary>
        /// Closes the device client when there is one; later commands go to a closed client.
        /// </summary>
        public override void Dispose()
        {
            if (Instance211 != null)
            {
                Instance211.Close();
            }
        }
        /// <summary>
        /// True only when the device reports a memory module that both exists and is open. A failed
        /// query gives false.
        /// </summary>
        public override Boolean IsDPGM()
        {
            MemoryModuInfo dpgm = new MemoryModuInfo();
            iResponse<MemoryModuInfo> rst = Instance211.GetMemoryModuInfo();
            if (rst.IsCorrect == true)
            {
                dpgm = rst.Result;
                return dpgm.IsMemoryModuExist && dpgm.IsMemoryModuOpen;
            }
            else
                return false;

        }
        /// <summary>
        /// isStart true starts memory recording and false stops it; GetLoggingFile also stops it
        /// before reading.
        /// </summary>
        public override Boolean StartLogging(Boolean isStart)
        {
            iResponse rst = Instance211.SetMemoryRun(isStart);
            return rst.IsCorrect;
        }
        public override Boolean SetLoggingInterval(decimal interval)
        {
            // Intervals below 1 are raised to 1, and the int cast drops any fraction, so 0.4
            // becomes 1 and 2.7 becomes 2.
            if (interval < 1)
            {
                interval = 1;
            }

            iResponse rst = Instance211.SetMemoryTimeSpan((int)interval);
            return rst.IsCorrect;
        }

        public override List<Object> GetLoggingStatue()
        {
            // The four slots are, in order: log open flag, time span, storage percentage and item
            // count. Each slot stays "---" when the query fails.
            List<Object> res = new List<object>() { "---", "---", "---", "---" };

            iResponse<MemoryState> rst = Instance211.GetMemoryState();
            if (rst.IsCorrect == true)
            {
                res[0] = rst.Result.LogIsOpen;
                res[1] = rst.Result.TimeSpan;
                res[2] = rst.Result.StorgePercentage;
                res[3] = rst.Result.ItemCount;
            }
            return res;
        }

        public override string GetRTCTime()
        {
            iResponse<DateTime> rst = Instance211.GetRTCTime();
            if (rst.IsCorrect)
            {
                // The parts are not zero-padded, so a single-digit month, hour or minute is
                // written with one digit.
                string timeString = String.Format("{0}-{1}-{2} {3}:{4}:{5}",
                                        rst.Result.Year, rst.Result.Month, rst.Result.Day,
                                        rst.Result.Hour, rst.Result.Minute, rst.Result.Second);
                return timeString;
            }
            return "";
        }

        public override Boolean SetRTCTime(string rtcTime)
        {
            // The input must be exactly 14 digits in yyyyMMddHHmmss form; any other text makes
            // ParseExact throw FormatException, and this method does not catch it.
            DateTime dateTime = DateTime.ParseExact(rtcTime, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
            iResponse rst = Instance211.SetRTCTime(dateTime);
            if (rst.IsCorrect)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the device's memory log; the result is true only when the device accepts the
        /// command.
        /// </summary>
        public override Boolean DeleteLoggingFile()
        {
            iResponse rst = Instance211.ClearMemory();
            return rst.IsCorrect;
        }

        /// <summary>
        /// Returns the decoded records, an empty list when upload and recording cannot be stopped,
        /// or null when the memory read, header check or packet recovery fails.
        /// </summary>
        public override List<DataItem> GetLoggingFile()
        {
            // Upload and recording are stopped first so the memory does not change while it is
            // read; the || operator skips the second command when the first one fails.
            if (!Instance211.SetStopUpload().IsCorrect || !Instance211.SetMemoryRun(false).IsCorrect)
            {
                MessageBox.Show("Error!");
                return new List<DataItem>();
            }

            int packetCount = 0, itemCount = 0;

            // If this query fails, all three counts stay 0. The packet loops then do nothing, and
            // the final trim removes every record.
            iResponse<MemoryDataInfo> rstInfo = Instance211.GetMemoryDataInfo();
            if (rstInfo.IsCorrect)
            {
                byteCount = rstInfo.Result.ByteCount;
                packetCount = rstInfo.Result.PackageCount;
                itemCount = rstInfo.Result.ItemCount;
            }

            string res = string.Empty;
            string cmd = string.Format("255:W:OFSAP:1");

            #region Send Command: W:OFSAP:1 ! 使用原来的字符串读取方式

            List<byte> echos = new List<byte>();

            // Bulk read of the whole memory; the receive wait is NetDeviceHelper.ReceiveDelayMs.
            iResponse<List<byte>> rst_ofsap = Instance211.GetMemoryDataByte("OFSAP:1", NetDeviceHelper.ReceiveDelayMs);
            if (rst_ofsap.IsCorrect)
            {
                echos = rst_ofsap.Result;
            }

            // ISO-8859-1 maps each byte to one character and back, so the binary payload survives
            // the trip through a string unchanged.
            res = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(echos.ToArray());

            #endregion
            string staMsg = string.Format(":F:OFSAP:1\0");
            // The reply must contain the ":F:OFSAP:1" header, including its terminating NUL
            // character; otherwise the raw reply is logged and null is returned.
            if (!res.Contains(staMsg) || res.Length < staMsg.Length)
            {
                LogWrapper.Debug("Result from \"W:OFSPA:1\" : " + res);
                return null;
            }
            // The data is taken to start three characters before the header plus the header
            // itself. For a reply starting with "255:F:OFSAP:1\0", that skips 3 + 11 = 14
            // characters.
            string dataMsg = res.Substring(staMsg.Length + 3, res.Length - staMsg.Length - 3);
            byte[] dataMsgBytes = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(dataMsg);
            Dictionary<int, Package> packages = new Dictionary<int, Package>();
            Type packageType = typeof(Package);
            int packageSize = Marshal.SizeOf(packageType);
            // Splits the data into 82-byte packets; a trailing piece shorter than 82 bytes is
            // dropped.
            for (int k = 0; k < dataMsgBytes.Length; )
            {
                if (k + 82 > dataMsgBytes.Length)
                {
                    break;
                }

                byte[] packageBytes = new byte[82];
                Array.Copy(dataMsgBytes, k, packageBytes, 0, packageBytes.Length);
                // A packet that fails to marshal is skipped silently here and is then counted as
                // missing below.
                try
                {
                    IntPtr packageIntPtr = Marshal.AllocHGlobal(packageSize);
                    try
                    {
                        Marshal.Copy(packageBytes, 0, packageIntPtr, packageBytes.Length);
                        Package package = (Package)Marshal.PtrToStructure(packageIntPtr, packageType);
                        // Packets are keyed by their own PackageNum, not by position, and the
                        // first copy of a number is kept.
                        if (!packages.ContainsKey((int)package.PackageNum))
                            packages.Add((int)package.PackageNum, package);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(packageIntPtr);
                    }
                }
                catch
                {
                }
                k += 82;
            }

            bool ok = true;
            List<int> noRecvPackageIndexes = new List<int>();
            // Packet numbers run from 1 to packetCount; every number absent from the dictionary is
            // queued for a single-packet re-request.
            for (int packageIndex = 1; packageIndex <= packetCount; packageIndex++)
            {
                if (packages.ContainsKey(packageIndex))
                {
                    continue;
                }
                noRecvPackageIndexes.Add(packageIndex);
            }

            if (noRecvPackageIndexes.Count > 0)
            {
                // The limit on missing packets is the larger of 20 and 1% of packetCount. For 5000
                // packets the limit is 50; for 1000 packets 1% is 10, so the limit stays 20.
                int minCount = 20;
                if (packetCount * 0.01 > minCount)
                {
                    minCount = (int)(packetCount * 0.01);
                }
                // Too many gaps fail the whole download without any re-request.
                if (noRecvPackageIndexes.Count > minCount)
                {
                    LogWrapper.Debug("NoDataPackages.Count > (minCount = 20) → OK is false !");
                    ok = false;
                }
                else
                {
                    for (int k = 0; k < noRecvPackageIndexes.Count; k++)
                    {
                        // Once one packet cannot be recovered, the remaining gaps are not tried.
                        if (!ok)
                        {
                            break;
                        }

                        int i = 0;
                        // Each missing packet gets five attempts, i = 0 through 4; reaching i == 5
                        // fails the download.
                        while (i <= 5)
                        {
                            if (i == 5)
                            {
                                LogWrapper.Debug("Try Count = 5 → OK is false !");
                                ok = false;
                                break;
                            }

                            #region Send command : R:OFSSP

                             cmd = string.Format("255:R:OFSSP:{0}", noRecvPackageIndexes[k]);
                            

                            #region 使用原来的读取字符串方式

                            List<byte> echos1 = new List<byte>();
                            // Single-packet read with a fixed 1000 ms receive wait instead of the
                            // configured delay.
                            iResponse<List<byte>> rst_ofssp = Instance211.GetMemoryDataByte("OFSSP:" + noRecvPackageIndexes[k].ToString(), 1000);
                            if (rst_ofssp.IsCorrect)
                            {
                                echos1 = rst_ofssp.Result;
                            }

                            res = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(echos1.ToArray());

                            #endregion

                            // The reply header is removed wherever it occurs, and what remains
                            // must be exactly one 82-byte packet.
                            staMsg = string.Format("255:F:OFSSP:{0}", noRecvPackageIndexes[k]);
                            dataMsg = res.Replace(staMsg, string.Empty);
                            dataMsgBytes = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(dataMsg);
                            // A reply of the wrong length counts as one failed attempt.
                            if (dataMsgBytes.Length != 82)
                            {
                                i++;
                                continue;
                            }

                            byte[] packageBytes = dataMsgBytes;
                            try
                            {
                                IntPtr packageIntPtr = Marshal.AllocHGlobal(packageSize);
                                try
                                {
                                    Marshal.Copy(packageBytes, 0, packageIntPtr, packageBytes.Length);
                                    Package package = (Package)Marshal.PtrToStructure(packageIntPtr, packageType);
                                    // A reply holding a packet number that is already stored
                                    // counts as a failed attempt, not as a success.
                                    if (packages.ContainsKey((int)package.PackageNum))
                                    {
                                        i++;
                                        continue;
                                    }

                                    packages.Add((int)package.PackageNum, package);
                                    // Success for this gap; the loop moves on to the next missing
                                    // packet.
                                    break;
                                }
                                finally
                                {
                                    Marshal.FreeHGlobal(packageIntPtr);
                                }
                            }
                            catch
                            {
                                // Unlike the bulk pass, a marshal failure here fails the whole
                                // download.
                                LogWrapper.Debug("Try Catch → OK is false");
                                ok = false;
                                break;
                            }
                            #endregion
                        }
                    }
                }
            }

            // Any unrecovered gap or retry failure returns null, not a partial list.
            if (!ok)
            {
                return null;
            }

            // Payloads are joined in packet-number order 1..packetCount; numbers outside that
            // range are ignored, and a missing one fails the download.
            byte[] dataBytes = new byte[80 * packetCount];
            int index = 1;
            while (!(index > packetCount))
            {
                if (!packages.ContainsKey(index))
                {
                    return null;
                }
                Package package = packages[index];
                // Payloads are placed by packet number at (index - 1) * 80, so packet 3 lands at
                // byte offset 160.
                Array.Copy(package.Data, 0, dataBytes, (index - 1) * 80, package.Data.Length);
                index++;
            }

            #region read data

            List<DataItem> items = new List<DataItem>();
            // Holds the most recent 9-byte shared header; it applies to every record after it
            // until the next marker.
            byte[] dataSameBytes = null;
            packageType = typeof(DataItem);
            packageSize = Marshal.SizeOf(packageType);
            // Each step consumes either a 13-byte header block (4-byte marker plus 9 bytes) or one
            // 6-byte record.
            for (int k = 0; k < dataBytes.Length && k + 6 <= dataBytes.Length; )
            {
                // The four bytes EB A5 A5 A7 mark a new shared header rather than a record.
                if (dataBytes[k] == 0xEB && dataBytes[k + 1] == 0xA5 && dataBytes[k + 2] == 0xA5 && dataBytes[k + 3] == 0xA7)
                {
                    dataSameBytes = new byte[9];//Samedata模型byte个数
                    Array.Copy(dataBytes, k + 4, dataSameBytes, 0, dataSameBytes.Length);
                    // Header bytes 3 to 8 are packed BCD and are turned into plain numbers: 0x59
                    // gives 5 * 10 + 9 = 59. Bytes 0 to 2 are kept as they are.
                    for (int n = 3; n < dataSameBytes.Length; n++)
                    {
                        int bcd = dataSameBytes[n];
                        int tens = bcd >> 4;
                        int units = bcd & 0x0f;

                        int number = tens * 10 + units;
                        dataSameBytes[n] = (byte)number;
                    }
                    k = k + 4 + 9;
                }
                else
                {
                    byte[] dataItemBytes = new byte[6];
                    Array.Copy(dataBytes, k, dataItemBytes, 0, dataItemBytes.Length);

                    IntPtr dataItemIntPtr = Marshal.AllocHGlobal(packageSize);
                    try
                    {
                        try
                        {
                            // Builds the 20-byte DataItem layout: header at offsets 0 to 8, three
                            // zero bytes at 9 to 11, the record at 12 to 17, and zeros at 18 to
                            // 19.
                            byte[] newDataBytes = new byte[20];
                            // A record that comes before any header marker has a null header; the
                            // copy then throws, and the exception is logged and that record
                            // skipped.
                            Array.Copy(dataSameBytes, newDataBytes, dataSameBytes.Length);
                            Array.Copy(dataItemBytes, 0, newDataBytes, dataSameBytes.Length + 3, 6);
                            Marshal.Copy(newDataBytes, 0, dataItemIntPtr, newDataBytes.Length);
                            DataItem dataItem = (DataItem)Marshal.PtrToStructure(dataItemIntPtr, packageType);
                            items.Add(dataItem);
                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Debug(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                            Console.WriteLine(ex.Message);
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(dataItemIntPtr);
                    }
                    k = k + 6;
                }
            }
            while (items.Count > itemCount && items.Count > 0) items.RemoveAt(items.Count - 1);
            // Records past the device's item count were trimmed just above, which drops
            // zero-padded slots from the last packet's payload.
            return items;
            #endregion
        }
        #endregion
    }
}
