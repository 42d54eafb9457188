/*
 * Wraps a PGC network gauge. Setup mirrors the 211 class, and in addition the constructor turns
 * the buzzer off when GlobalParameters.IsOpenBuzzer is false. Pressure, temperature, range and
 * serial reads each send one timed query and map a failed reply to "" or an unchanged gauge. In
 * ADT mode the device type string is replaced by a model name from DeviceConfig.ini. The
 * 273-suffixed logging members mostly return fixed values; only DeleteLoggingFile273 and
 * GetLoggingFile(int) contact the device, and the latter parses a line-based text log into a
 * PGCFile.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Selbera.Comm.Core;
using Selbera.Comm.Devices;
using Selbera.Domain.Mechanics;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.IOComm;
using BrareLia.Model;

namespace BrareLia.NetConn
{
    public class NetConn273 : MachineBase, INetDevice
    {
        #region property
        /// <summary>
        /// Device client that every command in this class goes through; it is created in the
        /// constructor and closed by Dispose.
        /// </summary>
        public PGC Instance273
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
        #endregion
        #region constructor
        /// <summary>
        /// The client is configured before the buzzer command, so that command already uses these
        /// timeouts and this retry count.
        /// </summary>
        public NetConn273(string newAddress, int port)
            : base()
        {
            Instance273 = new PGC(IPAddress.Parse(newAddress), port);
            //<!连接超时时间
            ((Instance273.CommInstance.Settings as SocketCommSettings) as SocketCommSettings).SocketConnectTimeout = new TimeSpan(0, 0, 0, 0, NetDeviceHelper.ResponseDelayMs);

            Instance273.Policy.RequestTimeOut = NetDeviceHelper.RequestDelauMs;
            Instance273.Policy.ReceiveIdleTimeOut = NetDeviceHelper.ReceiveDelayMs;
            Instance273.Policy.TryCount = NetDeviceHelper.TryCount;
            PortName = newAddress + ":" + port.ToString();
            IP = newAddress;
            Port = port;
            // When the buzzer is disabled globally, it is switched off at construction. Its reply
            // is not checked, and an exception is logged instead of being thrown.
            if (GlobalParameters.IsOpenBuzzer == false)
            {
                try
                {
                    iResponse rst = Instance273.CloseBuzzer();
                    Boolean IsCorrect = rst.IsCorrect;
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
        }
        #endregion
        /// <summary>
        /// Returns the device type, the configured model name in ADT mode, the localized "unknown"
        /// text, or "" when the query fails.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            string res = string.Empty;
            Watch.Start();
            iResponse<string> rst = Instance273.GetDevType();
            Watch.Stop();
            if (rst.IsCorrect == true)
            {
                res = rst.Result;
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug(PortName + "*IsTestDelayCommand*273GetSELVENOMachineType:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
            }
            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug(PortName + "*IsTestDelayCommand*273GetSELVENOMachineType:Failed\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
            }
            string res1 = res;
            if (string.IsNullOrEmpty(res1))
                return "";

            // The ADT mapping applies only when the update profile's SoftwareAppType/Type value is
            // exactly "ADT".
            if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath,
                "SoftwareAppType", "Type") == "ADT")
            {
                string ADTName = "";
                // Known prefixes map to the M211 or M273 key; any other type string is used
                // directly as the key under [Model].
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
                else
                {
                    ADTName = Utilities.ReadINIValue(Application.StartupPath
                                + "\\Data\\DeviceConfig.ini", "Model", res1);
                }
                // An empty model entry gives the localized "unknown" text rather than the raw type
                // string.
                if (ADTName.Equals(""))
                {
                    return LangService.Resources["unknown"];
                }
                // In ADT mode the caller receives the configured model name, not the device's own
                // type string.
                res1 = ADTName;

            }

            if (NetDeviceHelper.isTest)
            {
                LogWrapper.Debug("*NetConn211*GetSELVENOMachineType:" + res1);
            }
            return res1;
        }

        /// <summary>
        /// Returns value and unit display joined by a colon, or "" when the query fails.
        /// </summary>
        internal override string ReadPressure()
        {
            string res = string.Empty;
            Watch.Start();
            iResponse<Pressure> rst = Instance273.GetPressure();
            Watch.Stop();
            if (rst.IsCorrect == true)
            {

                res = rst.Result.Value.ToString() + ":" + rst.Result.Unit.Display;
                if (NetDeviceHelper.isTest)
                {
                    LogWrapper.Debug("*NetConn211*ReadPressure:" + res);
                }
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*273ReadPressure:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return res;
            }

            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*273ReadPressure:Failed\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return "";
            }


        }

        /// <summary>
        /// Returns only the numeric temperature; the unit appears only in the test log.
        /// </summary>
        internal override string ReadTemperature()
        {
            Watch.Start();
            iResponse<Selbera.Domain.Thermology.Temperature> rst = Instance273.GetTemperature();
            Watch.Stop();
            if (rst.IsCorrect == true)
            {
                if (NetDeviceHelper.isTest)
                {
                    LogWrapper.Debug("*NetConn211*ReadTemperature:" + rst.Result.Value.ToString() + ":" + rst.Result.Unit.Display);
                }
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*273ReadTemperature:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return rst.Result.Value.ToString();
            }
            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*273ReadTemperature:Failed\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return "";
            }

        }

        /// <summary>
        /// Copies the device's range into the gauge; on failure the gauge keeps its previous range.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            Watch.Start();
            iResponse<PressureRange> rst = Instance273.GetPressureRange();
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
                    LogWrapper.Debug("*IsTestDelayCommand*273ReadPressureRange:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                // The bounds are cast to float before they are stored on the gauge.
                gauge.RangeHigh = (float)rst.Result.UpperValue;
                gauge.RangeLow = (float)rst.Result.LowerValue;
                gauge.RangeUnit = rst.Result.Unit.Display;

            }
            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*273ReadPressureRange:Failed\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
            }


        }

        /// <summary>
        /// Returns the serial number as the pressure code, or "" when the query fails.
        /// </summary>
        internal override string ReadPressureCode()
        {
            Watch.Start();
            iResponse<string> rst = Instance273.GetSerialNumber();
            Watch.Stop();
            if (rst.IsCorrect == true)
            {
                if (NetDeviceHelper.isTest)
                {
                    LogWrapper.Debug("*NetConn211*ReadPressureCode:" + rst.Result);
                }
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*273ReadPressureCode:Successful\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return rst.Result;
            }
            else
            {
                if (NetDeviceHelper.IsTestDelayCommand)
                {
                    LogWrapper.Debug("*IsTestDelayCommand*273ReadPressureCode:Failed\r\n" + Watch.ElapsedMilliseconds.ToString());
                }
                return "";
            }
        }
        /// <summary>
        /// This class also always reports the DPG device type, without querying the device.
        /// </summary>
        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.DPG;
        }

        #region Command method
        /// <summary>
        /// Closes the client when there is one; later commands go to a closed client.
        /// </summary>
        public override void Dispose()
        {
            if (Instance273 != null)
            {
                Instance273.Close();
            }


        }

        //<! 273 (default no logging mode)
        public override Boolean StartLogging273(Boolean isStart)
        {
            return false;
        }

        //<! 273 (default no logging mode)
        public override Boolean SetLoggingInterval273(int interval)
        {
            return false;
        }

        //<!273 (default no logging mode)
        public override String[] GetLoggingStatue273()
        {
            // Returns five null entries and does not contact the device.
            String[] res = new String[5];
            return res;
        }

        public override String GetRTCTime273()
        {
            // Returns "" without contacting the device.
            string res = string.Empty;
            return res;
        }

        public override Boolean SetRTCTime273(String rtcTime)
        {
            // Always returns false; rtcTime is not read.
            return false;
        }

        public override Boolean DeleteLoggingFile273()
        {
            // Unlike the other 273 logging members, this one sends a real command to the device.
            iResponse rst = Instance273.DeleteLoggingFile();
            return rst.IsCorrect;
        }

        /// <summary>
        /// Reads one logging file by index. A failed or short reply gives an empty PGCFile instead
        /// of null.
        /// </summary>
        public override PGCFile GetLoggingFile(Int32 fileIndex)
        {
            PGCFile pgcFile = new PGCFile();
            String response = String.Empty;
            // If the request fails, the response stays "". It then splits into fewer than 4 lines
            // and returns the empty file.
            iResponse<string> rst = Instance273.GetLoggingStr(fileIndex, NetDeviceHelper.ReceiveDelayMs);
            if (rst.IsCorrect == true)
            {
                response = rst.Result;
            }

            // Every "-" is removed before splitting except a minus sign, one followed by a digit or
            // a point, so a reading of "-12.5KPA" stays negative.
            response = System.Text.RegularExpressions.Regex.Replace(response, @"-(?![0-9.])", String.Empty)
                .TrimStart('\r', '\n')
                .TrimEnd('\r', '\n');

            // Lines are split on '\n' only, so a '\r' before each break stays on the values; only
            // the count line is trimmed.
            String[] responseS = response.Split('\n');
            if (responseS.Length < 4)
            {
                return pgcFile;
            }

            // Each of the first four lines keeps only the text between its first and second colon,
            // so "Name:abc:def" gives "abc".
            String[] name = responseS[0].Split(new Char[] { ':' });
            if (name != null && name.Length > 1)
            {
                pgcFile.Name = name[1].Replace(";", "");
            }

            String[] number = responseS[1].Split(new Char[] { ':' });
            if (number != null && number.Length > 1)
            {
                pgcFile.Number = number[1];
            }

            String[] scale = responseS[2].Split(new Char[] { ':' });
            if (scale != null && scale.Length > 1)
            {
                pgcFile.Scale = scale[1];
            }

            String[] itemCount = responseS[3].Split(new Char[] { ':' });
            if (itemCount != null && itemCount.Length > 1)
            {
                // An unparsable count leaves Count at 0 because TryParse writes 0 on failure.
                Int32.TryParse(itemCount[1].Trim(), out pgcFile.Count);
            }

            // Each item uses three lines after the four header lines. With 11 lines, (11 - 4) / 3
            // gives 2 items, and the last line is ignored.
            Int32 dataCount = (responseS.Length - 4) / 3;
            if (dataCount > 0)
            {
                for (Int32 i = 0; i < dataCount; ++i)
                {
                    // An item that CreateInstance returns as null is left out; Count is not
                    // changed to match.
                    iPGCData data = iPGCData.CreateInstance(responseS[4 + 3 * i], responseS[4 + 3 * i + 1], responseS[4 + 3 * i + 2]);
                    if (data != null)
                    {
                        pgcFile.Items.Add(data);
                    }
                }
            }

            return pgcFile;
        }

        /// <summary>
        /// Always returns false without contacting the device.
        /// </summary>
        public override Boolean CloseSpeaker273()
        {
            return false;
        }


        #endregion
    }
}
