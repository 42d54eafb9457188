/*
 * Wraps a PGC2 pressure gauge behind the MachineBase and INetDevice contracts so the rest of the
 * program can read pressure, electrical measurement, temperature, ranges, clock and stored logger
 * files. One of four constructors builds the PGC2Device from a USB location, a serial port, an IP
 * endpoint or a ready comm client, and sets its timeout and retry policy. Most device reads take
 * the shared locker, so their request/response exchanges do not interleave on one connection.
 * Reads that fail return an empty string, an empty struct, or leave the gauge untouched. The list
 * and struct readers catch exceptions, log them and return a fresh empty value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Selbera.Comm.Devices;
using Selbera.Comm.Core;
using Selbera.Comm.Data;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using BrareLia.NetConn;
using BrareLia.IOComm;
using BrareLia.Model;
using BrareLia.Configuration;
using Selbera.Comm.Data.Common;
using PGC2 = Selbera.Comm.Devices.PGC2;
using System.Runtime.Serialization.Json;

namespace BrareLia.IOComm
{
    public class PGC2Machine : MachineBase,INetDevice
    {
        #region PGC2 其他属性 +DeviceInstance +Dispose() +ReadPressure() +ReadElectricity() +ReadTemperature() +PGC2Machine()

        /// <summary>
        /// Set by GetSELVENOMachineType from the bypass status: false when bypass reads Open, true
        /// for any other state; stays false until that method has run on a "PGC" version.
        /// </summary>
        public bool IsPGC2_S { get; set; }
        /// <summary>
        /// Shared lock held by most device-command methods so two threads cannot interleave
        /// request/response exchanges on the same DeviceInstance.
        /// </summary>
        private readonly object locker = new object();

        public string IP { get; set; }

        public int Port { get; set; }

        public override SerialPortSetting PortSetting { get; set; }
        public override MySerialPort SerialPort { get; set; }
        /// <summary>
        /// PGC2实例
        /// </summary>
        public PGC2Device DeviceInstance { get; set; }

        /// <summary>
        /// USB constructor. The device is created before the try block, so it exists even if the
        /// later setup fails.
        /// </summary>
        public PGC2Machine(int vid, int pid, string location)
        {
            this.moduleType = BrareLia.BizLogic.ModuleType.Inner_Pressure;
            this.DeviceInstance = new PGC2Device((ushort)vid, (ushort)pid, location);
            try
            {
                // Takes the two characters at index 8 and 9 of the location as the port suffix;
                // for a location of "ABCDEFGH12..." PortName becomes "UPort12". A location shorter
                // than 10 characters throws here, and the exception is logged, leaving Location
                // and the policy values unset.
                string loc = location.Substring(8, 2);
                this.PortName = "UPort" + loc;
                this.Location = location;
                this.DeviceInstance.Policy.RequestTimeOut = Base.GlobalParameters.RequestDelauMs;
                this.DeviceInstance.Policy.ReceiveIdleTimeOut = Base.GlobalParameters.ReceiveDelayMs;
                this.DeviceInstance.Policy.TryCount = Base.GlobalParameters.TryCount;
            }
            catch (System.Exception e)
            {
                LogWrapper.Exception(e);
            }
        }

        /// <summary>
        /// Serial constructor: the device is opened by port name and uses the same global timeout
        /// and retry values as the USB path.
        /// </summary>
        public PGC2Machine(MySerialPort serialPort)
        {
            this.SerialPort = serialPort;
            this.DeviceInstance = new PGC2Device(serialPort.PortName);
            this.PortName = serialPort.PortName;

            if (serialPort != null)
            {
                LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}",
                    serialPort.PortName, serialPort.BaudRate, serialPort.Parity, serialPort.DataBits, serialPort.StopBits));
            }

            this.DeviceInstance.Policy.RequestTimeOut = Base.GlobalParameters.RequestDelauMs;
            this.DeviceInstance.Policy.ReceiveIdleTimeOut = Base.GlobalParameters.ReceiveDelayMs;
            this.DeviceInstance.Policy.TryCount = Base.GlobalParameters.TryCount;
        }
        /// <summary>
        /// Network constructor. PortName becomes "address:port", and IPAddress.Parse throws a
        /// FormatException for a string that is not an IP address.
        /// </summary>
        public PGC2Machine(string newAddress, int port)
        {
            this.PortName = newAddress + ":" + port;
            this.IP = newAddress;
            this.Port = port;
            this.DeviceInstance = new PGC2Device(System.Net.IPAddress.Parse(newAddress),port);
            (this.DeviceInstance.CommInstance.Settings as SocketCommSettings).SocketConnectTimeout = new TimeSpan(0, 0, 0, 0, NetDeviceHelper.ResponseDelayMs);
            this.DeviceInstance.Policy.RequestTimeOut = NetDeviceHelper.RequestDelauMs;
            this.DeviceInstance.Policy.ReceiveIdleTimeOut = NetDeviceHelper.ReceiveDelayMs;
            this.DeviceInstance.Policy.TryCount = NetDeviceHelper.TryCount;
        }
        /// <summary>
        /// Constructor for an existing comm client. It uses fixed timeouts of 1000 ms per request
        /// and 500 ms receive idle.
        /// </summary>
        public PGC2Machine(ICommClient commInstance)
        {
            try
            {
                DeviceInstance = new PGC2Device(commInstance);
                DeviceInstance.Policy.RequestTimeOut = 1000;
                DeviceInstance.Policy.ReceiveIdleTimeOut = 500;
                DeviceInstance.Policy.TryCount = Base.GlobalParameters.TryCount;
                // A BLE link gets longer limits of 2500 ms and 1500 ms. These overwrite the values
                // set just above, so the check must stay after them.
                if (DeviceInstance.CommInstance.Settings is Selbera.Comm.Core.BLECommSettings)
                {
                    DeviceInstance.Policy.RequestTimeOut = 2500;
                    DeviceInstance.Policy.ReceiveIdleTimeOut = 1500;
                }
            }
            catch (System.Exception e)
            {
                LogWrapper.Exception(e);
            }
        }
        #endregion

        public override bool IsDPGM()
        {
            return false;
        }

        #region IDisposable 成员

        /// <summary>
        /// Closes the device first and then the serial port. Any exception is logged rather than
        /// rethrown, so disposal does not fail the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (DeviceInstance != null)
                {
                    DeviceInstance.Close();
                }
                if (SerialPort != null)
                {
                    SerialPort.Close();
                }
            }
            catch (System.Exception e)
            {
                LogWrapper.Exception(e);
            }
        }
        #endregion

        public override void SetGuageType(ref Model.Gauge gauge)
        {
            gauge.DeviceType = BizLogic.DeviceTypeEnum.PGC2;
        }


        /// <summary>
        /// Returns the firmware version string, or empty if the version request fails. It also
        /// records a mapped device-type name for the serial number and updates IsPGC2_S as side
        /// effects.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                string result = string.Empty;

                string serialNumber = this.DeviceInstance.GetSN();
                var resp = this.DeviceInstance.GetDevType();
                // The name mapping runs only when both the serial number and the device type were
                // read.
                if (!string.IsNullOrEmpty(serialNumber) && resp.IsCorrect)
                {
                    string dt = resp.Result;
                    // Under the "ADT" software type, or when the device reports "?", names are
                    // mapped to the Telveria set, and "?" is treated as 673. Otherwise the Brand
                    // set is used. Checks run in order, so a later match overrides an earlier one.
                    if (Base.Utilities.ReadINIValue(Base.GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT" || dt.Equals("?"))
                    {
                        if (dt.Contains("228")) dt = "Telveria686";
                        if (dt.Contains("283") || dt.Equals("?")) dt = "Telveria673";
                    }
                    else
                    {
                        if (dt.Contains("673")) dt = "Brand283";
                        if (dt.Contains("686")) dt = "Brand228";
                    }
                    // The name is written only when the profile has no GaugeName entry for this
                    // serial number yet. A name stored earlier is kept even if the mapping would
                    // now give a different one.
                    if (string.IsNullOrEmpty(Base.Utilities.ReadINIValue(Base.GlobalParameters.ProfileFilePath, "GaugeName", serialNumber)))
                    {
                        Base.Utilities.WriteINIValue(Base.GlobalParameters.ProfileFilePath, "GaugeName", serialNumber, dt);
                    }
                }

                var respVer = this.DeviceInstance.GetVersion();
                if (respVer.IsCorrect)
                {
                    result = respVer.Result;
                    if (result.Contains("PGC"))
                    {
                        // Reads the bypass status without checking IsCorrect. Open clears
                        // IsPGC2_S, and any other state sets it.
                        var bs = DeviceInstance.GetDiagnosticFeatures(PGC2.FeatureItem.BypassStatus).Result;
                        IsPGC2_S = (bs == OpenCloseState.Open)?false:true;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Formats the reading as "value:unit display". A value of 12.5 with display "kPa" gives
        /// "12.5:kPa", and the number uses the current culture's formatting.
        /// </summary>
        internal override string ReadPressure()
        {
            lock (locker)
            {
                string result = string.Empty;

                var resp = DeviceInstance.GetPressure();
                if (resp.IsCorrect)
                {
                    result = resp.Result.Value.ToString() + ":" + resp.Result.Unit.Display;
                    return result;
                }
                return result;
            }
        }

        /// <summary>
        /// Same "value:unit" form as ReadPressure, but the unit is appended as is, not through a
        /// Display property.
        /// </summary>
        internal override string ReadElectricity()
        {
            lock (locker)
            {
                string result = string.Empty;

                var resp = DeviceInstance.GetMeasureValue();
                if (resp.IsCorrect)
                {
                    result = resp.Result.Value.ToString() + ":" + resp.Result.Unit;
                    return result;
                }
                return result;
            }
        }

        /// <summary>
        /// Sets the electrical range from the unit of a live measurement. Both "mA" and "V" give
        /// -30 to 30, while "SW" and any other unit give 0 to 1. If the request fails, the gauge is
        /// left unchanged.
        /// </summary>
        internal override void ReadElectricityRange(ref Model.Gauge gauge)
        {
            lock (locker)
            {
                var resp = DeviceInstance.GetMeasureValue();
                if (resp.IsCorrect)
                {
                    if (resp.Result.Unit == "mA")
                    {
                        gauge.RangeElectricityHigh = 30.0;
                        gauge.RangeElectricityLow = -30.0;
                        gauge.RealElectricityUnit = resp.Result.Unit;
                    }
                    else if (resp.Result.Unit == "V")
                    {
                        gauge.RangeElectricityHigh = 30.0;
                        gauge.RangeElectricityLow = -30.0;
                        gauge.RealElectricityUnit = resp.Result.Unit;
                    }
                    else if (resp.Result.Unit == "SW")
                    {
                        gauge.RangeElectricityHigh = 1.0;
                        gauge.RangeElectricityLow = 0.0;
                        gauge.RealElectricityUnit = resp.Result.Unit;
                    }
                    else
                    {
                        gauge.RangeElectricityHigh = 1.0;
                        gauge.RangeElectricityLow = 0.0;
                        gauge.RealElectricityUnit = resp.Result.Unit;
                    }
                }
            }
        }

        /// <summary>
        /// Returns only the unit of a fresh measurement, or an empty string when the request fails.
        /// </summary>
        internal string ReadElectricityUnit()
        {
            lock (locker)
            {
                var resp = DeviceInstance.GetMeasureValue();
                if (resp.IsCorrect)
                {
                    var result = resp.Result;
                    return result.Unit;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the barometric sensor temperature and returns its value as text, or an empty
        /// string on failure.
        /// </summary>
        internal override string ReadTemperature()
        {
            lock (locker)
            {
                var resp = DeviceInstance.GetDiagnosticBarosensorTemperature();
                if (resp.IsCorrect)
                {
                    var result = resp.Result;
                    return result.Value.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike ReadTemperature, a failed response is logged and its Result is still returned,
        /// whatever that holds.
        /// </summary>
        public override Temperature GetTemperature()
        {
            lock (locker)
            {
                var resp = DeviceInstance.GetDiagnosticBarosensorTemperature();
                if (!resp.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(resp.GetContent(true, true)));
                }
                return resp.Result;
            }
        }
        internal string ReadTemperatureUnit()
        {
            lock (locker)
            {
                var resp = DeviceInstance.GetDiagnosticBarosensorTemperature();
                if (resp.IsCorrect)
                {
                    var result = resp.Result;
                    return result.Unit.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Chooses between the current and the older pressure-range command based on the firmware
        /// version.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            lock (locker)
            {
                iVersion version = DeviceInstance.GetiVersion(PGC2.VersionType.FirmwareVersion).Result;
                iVersion vbase = new iVersion("PGC-HOST", 0, 0, 4, 10);
                LogWrapper.Info("已找到283设备版本:" + version.ToString());
                var resp = new iResponse<PressureRange>();
                // With no version prefix, the current command is tried first and the older one is
                // used only if it fails.
                if (string.IsNullOrEmpty(version.Prefix))
                {
                    resp = DeviceInstance.GetPressureRange();
                    if (!resp.IsCorrect)
                    {
                        resp = DeviceInstance.GetPressureRangeOld(true);
                    }
                }
                else
                {
                    if (version <= vbase)
                    {
                        resp = DeviceInstance.GetPressureRangeOld(true);
                    }
                    else
                    {
                        resp = DeviceInstance.GetPressureRange();
                    }
                }
                // The gauge range fields are set only from a successful response. Otherwise the
                // earlier values stay.
                if (resp.IsCorrect)
                {
                    string content = resp.Result.LowerValue.ToString() + ":" + resp.Result.UpperValue.ToString() + ":" + resp.Result.Unit.Display;
                    gauge.RangeHigh = resp.Result.UpperValue;
                    gauge.RangeLow = resp.Result.LowerValue;
                    gauge.RangeUnit = resp.Result.Unit.Display;
                }
            }
        }

        /// <summary>
        /// Returns the device serial number. If that read fails, it falls back to the "PGC2" key of
        /// the "Model" section in Data\DeviceConfig.ini under the startup path.
        /// </summary>
        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                var resp = DeviceInstance.GetSerialNumber();
                if (resp.IsCorrect)
                {
                    return resp.Result;
                }

                return Base.Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "PGC2");
            }
        }

        #region RTCTime
        /// <summary>
        /// Date and time come from two separate requests, and both must succeed. Fields are not
        /// zero-padded, so month 3, day 7 at 09:05:03 gives "...-3-7 9:5:3".
        /// </summary>
        public override string GetRTCTime()
        {
            lock (locker)
            {
                var respDate = DeviceInstance.GetSystemDate();
                var respTime = DeviceInstance.GetSystemTime();
                if (respDate.IsCorrect && respTime.IsCorrect)
                {
                    int year = respDate.Result.Year;
                    int month = respDate.Result.Month;
                    int day = respDate.Result.Day;
                    int hour = respTime.Result.Hour;
                    int minute = respTime.Result.Minute;
                    int second = respTime.Result.Second;
                    return string.Format("{0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, minute, second);
                }
                return string.Empty;
            }
        }



        public override bool SetRTCTime(string rtcTime)
        {
            lock (locker)
            {
                // The caller must pass exactly 14 digits as yyyyMMddHHmmss. "HH" is the 24-hour
                // field, so hours 00 to 23 parse. Date and time are set as two
                // separate commands, and the method returns true only if both succeed.
                DateTime t = DateTime.ParseExact(rtcTime, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
                bool result = this.DeviceInstance.SetSystemDate(t).IsCorrect;
                // The time command is still sent when the date command failed, and the result then
                // stays false.
                result &= this.DeviceInstance.SetSystemTime(t).IsCorrect;
                return result;
                
            }
        }


        #endregion



        #region PGC2 FileManager
        /// <summary>
        /// Returns the response's Result without checking IsCorrect, so a failed request yields
        /// whatever value the response carries.
        /// </summary>
        public int GetFileCount(PGC2.DataManagerType managerType)
        {
            lock (locker)
            {
                var resp = this.DeviceInstance.GetFileCount(managerType);
                return resp.Result;
            }
        }
        /// <summary>
        /// Like GetFileCount, returns Result without checking IsCorrect. It defaults to a normal
        /// data-logger file.
        /// </summary>
        public int GetFileDataLength(string fileGuid, PGC2.DataManagerType dataType = PGC2.DataManagerType.DataLogger, PGC2.FileType fileType = PGC2.FileType.Normal)
        {
            lock (locker)
            {
                var resp = this.DeviceInstance.GetFileDataLength(dataType, fileType, fileGuid);
                return resp.Result;
            }
        }
        /// <summary>
        /// Returns whether the device accepted the delete for the given GUID.
        /// </summary>
        public bool DeleteFileByGuid(string fileGuid, PGC2.DataManagerType dataType = PGC2.DataManagerType.DataLogger)
        {
            lock (locker)
            {
                return this.DeviceInstance.DeleteFile(dataType, fileGuid).IsCorrect;
            }
        }

        /// <summary>
        /// Reads readCount logger file entries starting at startIndex, without taking the locker. A
        /// failed response is logged and its Result is still returned. Only a thrown exception
        /// gives the empty list.
        /// </summary>
        public List<PGC2.DataLoggerFileInfo> GetDataLoggerInfos(int startIndex, int readCount)
        {
            var lDataLoggerInfo = new List<PGC2.DataLoggerFileInfo>();
            try
            {
                var resp = this.DeviceInstance.GetDataLoggerInfos<PGC2.DataLoggerFileInfo>(PGC2.DataManagerType.DataLogger, startIndex, readCount);
                if (!resp.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(resp.GetContent(true, true)));
                }
                return resp.Result;
            }
            catch (Exception error)
            {
                LogWrapper.Exception(error);
                return lDataLoggerInfo;
            }
        }
        /// <summary>
        /// Same pattern as GetDataLoggerInfos for leak-test entries: a failed response is logged
        /// and returned, and an exception yields an empty list.
        /// </summary>
        public List<PGC2.LeakTestFileInfo> GetLeakTestInfos(int startIndex, int readCount)
        {
            var lLeakTestInfo = new List<PGC2.LeakTestFileInfo>();
            try
            {
                var resp = this.DeviceInstance.GetLeakTestInfos(startIndex, readCount);
                if (!resp.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(resp.GetContent(true, true)));
                }
                return resp.Result;
            }
            catch (Exception error)
            {
                LogWrapper.Exception(error);
                return lLeakTestInfo;
            }
        }

        /// <summary>
        /// Reads up to readLength samples (720 by default) from startIndex, then attaches the
        /// file's image. If the image request throws, the empty struct created first is returned,
        /// not the data already read.
        /// </summary>
        public PGC2.DataLoggerStruct GetDataLoggerStruct(string fileGuid, int startIndex = 0, int readLength = 720)
        {
            var resultStruct = new PGC2.DataLoggerStruct();
            try
            {
                resultStruct = this.DeviceInstance.GetDataLoggerDatas(fileGuid, startIndex, readLength);
                resultStruct.DataLoggerImage = this.DeviceInstance.GetDataManagerImage(PGC2.DataManagerType.DataLogger, fileGuid);
                return resultStruct;
            }
            catch (Exception error)
            {
                LogWrapper.Exception(error);
                return resultStruct;
            }
        }
        /// <summary>
        /// Leak-test counterpart of GetDataLoggerStruct, with the same 720-sample default and the
        /// same rule that an exception returns the empty struct.
        /// </summary>
        public PGC2.LeakTestStruct GetLeakTestStruct(string fileGuid, int startIndex = 0, int readLength = 720)
        {
            var resultStruct = new PGC2.LeakTestStruct();
            try
            {
                resultStruct = this.DeviceInstance.GetLeakTestDatas(fileGuid, startIndex, readLength);
                resultStruct.LeakTestImage = this.DeviceInstance.GetDataManagerImage(PGC2.DataManagerType.LeakTest, fileGuid);
                return resultStruct;
            }
            catch (Exception error)
            {
                LogWrapper.Exception(error);
                return resultStruct;
            }
        }
        #endregion



        /// <summary>
        /// Asks the device whether it is present, under the lock so the check does not overlap
        /// another command.
        /// </summary>
        public bool IsExist()
        {
            lock (locker)
            {
                return this.DeviceInstance.IsExist();
            }
        }

        /// <summary>
        /// On a failed read, closes the device instance and sends the request once more. If the
        /// second attempt fails or an exception is thrown, a new default PressureStruct is
        /// returned.
        /// </summary>
        public PGC2.PressureStruct ReadPressureStruct()
        {
            lock (locker)
            {
                try
                {
                    var resp = DeviceInstance.GetPressureStruct();
                    if (resp.IsCorrect)
                    {
                        return resp.Result;
                    }
                    else
                    {
                        this.DeviceInstance.Close();
                        resp = DeviceInstance.GetPressureStruct();
                        if (resp.IsCorrect)
                            return resp.Result;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
                PGC2.PressureStruct result = new PGC2.PressureStruct();
                return result;
            }
        }

        private PGC2.DataLoggerFileInfo GetFileInfo(int index, int count = 1, PGC2.DataManagerType managerType = PGC2.DataManagerType.DataLogger)
        {
            lock (locker)
            {
                return default(PGC2.DataLoggerFileInfo);
            }
        }

        private PGC2.DataLoggerStruct GetFileDataByName(string fileGuid, int startIndex = 0, int readLength = 720)
        {
            lock (locker)
            {
                return new PGC2.DataLoggerStruct();
            }
        }

        /// <summary>
        /// Rewrites every "yyyy-MM-dd HH:mm:ss" timestamp in the text into the \/Date(...)\/ form
        /// that DataContractJsonSerializer reads, then deserializes the UTF-8 bytes of the result.
        /// </summary>
        private static T JsonDeserialize<T>(string jsonString)
        {
            string timeFrameRegex = "\\d{4}-\\d{2}-\\d{2}\\s\\d{2}:\\d{2}:\\d{2}";
            System.Text.RegularExpressions.MatchEvaluator timeEvaluator = new System.Text.RegularExpressions.MatchEvaluator(ConvertDateStringToJsonDate);
            System.Text.RegularExpressions.Regex timeRegex = new System.Text.RegularExpressions.Regex(timeFrameRegex);
            jsonString = timeRegex.Replace(jsonString, timeEvaluator);
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PGC2.DataLoggerFileInfo));
            System.IO.MemoryStream mStream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            T result = (T)serializer.ReadObject(mStream);
            return result;
        }

        /// <summary>
        /// Parses the matched timestamp as local time and converts it to UTC. It takes the
        /// milliseconds since the 1970-01-01 epoch and emits them as \/Date(ms+0800)\/, so a time
        /// one second after the epoch in UTC gives \/Date(1000+0800)\/.
        /// </summary>
        private static string ConvertDateStringToJsonDate(System.Text.RegularExpressions.Match match)
        {
            DateTime dt = DateTime.Parse(match.Groups[0].Value);
            dt = dt.ToUniversalTime();
            TimeSpan ts = dt - DateTime.Parse("1970-01-01");
            return string.Format(@"\/Date({0}+0800)\/", ts.TotalMilliseconds);
        }
    }
}
