/*
 * Adapts an HPC device object to the machine interface the application uses. The constructors
 * build the HPC from a vendor/product location, an IP endpoint or an existing comm client, and set
 * its request timeout, idle timeout and retry count. Every read goes through an HPC request method
 * and uses its result only when the response reports IsCorrect; otherwise the method falls back to
 * an empty string, zero, a fixed default or unfilled lists. Pressure and range reads pick the
 * inner, external A or external B channel from moduleType, and range text is passed as one
 * colon-joined string to the three ReadPressureRange helpers. Module lists are built in a fixed
 * five-slot order and refreshed either from live data or from a module value query, depending on
 * the cached _productKey.
 */
using System;
using System.Net;
using System.Linq;
using System.Collections.Generic;
using Selbera.Comm;
using Selbera.Comm.Core;
using Selbera.Comm.Commander;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.PCB;
using Selbera.Comm.Devices.DataLogger;
using Selbera.Domain;
using Selbera.Domain.DataProcessing;
using Selbera.Domain.Mechanics;
using BrareLia.BizLogic;
using BrareLia.Module;
using System.Windows.Forms;
using Selbera.Comm.Devices.DPC2;
using BrareLia.Base;
using Selbera.Comm.Devices.HPCPB;
using Selbera.Comm.Devices.Moduel;

namespace BrareLia.IOComm
{
    /// <summary>
    /// All device traffic passes through DeviceInstance, so an instance must come from one of the
    /// constructors below before any read or Dispose call.
    /// </summary>
    public class HPCMachine : MachineBase, IMulti760, IMultiModule, NetConn.INetDevice
    {
        public static int HPCVID = 0x2E19;
        public static int HPCPID = 760;
        /// <summary>
        /// Caches the product class taken from the IDN reply ("P27" or "P06"), so
        /// RefreshDeviceModulesValue queries IDN only until one request succeeds; empty means not
        /// yet known.
        /// </summary>
        private string _productKey = string.Empty;

        public HPC DeviceInstance
        {
            get;
            set;
        }
        /// <summary>
        /// Set only by the IP/port constructor; instances built from a location or a comm client
        /// leave IP null and Port 0.
        /// </summary>
        public string IP
        {
            get;
            set;
        }
        public int Port
        {
            get;
            set;
        }

        public List<SingleModuleInformation> DeviceModules { get; set; }

        /// <summary>
        /// Builds the device from vendor id, product id and location; both ids are cast to ushort
        /// before being handed to HPC.
        /// </summary>
        public HPCMachine(int vid, int pid, string location)
        {
            this.moduleType = ModuleType.Inner_Pressure;
            this.DeviceInstance = new HPC((ushort)vid, (ushort)pid, location);
            // Timeouts and retry count come from the shared NetDeviceHelper settings, the same
            // values the network constructor uses.
            this.DeviceInstance.Policy.RequestTimeOut = NetConn.NetDeviceHelper.RequestDelauMs;
            this.DeviceInstance.Policy.ReceiveIdleTimeOut = NetConn.NetDeviceHelper.ReceiveDelayMs;
            this.DeviceInstance.Policy.TryCount = NetConn.NetDeviceHelper.TryCount;
            // Takes the two characters at indexes 8 and 9 of location, so location must have at
            // least 10 characters or Substring throws; for example "03" there gives PortName
            // "UPort03".
            string preffixStr = location.Substring(8, 2);
            PortName = "UPort" + preffixStr;
            this.Location = location;
        }

        #region 网口
        /// <summary>
        /// Builds the device over TCP/IP; IPAddress.Parse throws FormatException on malformed text
        /// before any field is set.
        /// </summary>
        public HPCMachine(string IPx, int Portx)
        {
            this.moduleType = ModuleType.Inner_Pressure;
            this.DeviceInstance = new HPC(IPAddress.Parse(IPx), Portx);
            // The connect timeout can be set only when the comm instance is an IClient whose
            // Settings is a SocketCommSettings; a failed cast or null settings throws, the
            // exception is logged at debug level, and construction continues without that timeout.
            // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, so the
            // helper value is read as milliseconds.
            try
            {
                (((IClient)DeviceInstance.CommInstance).Settings as SocketCommSettings).SocketConnectTimeout = new TimeSpan(0,0,0,0,NetConn.NetDeviceHelper.ResponseDelayMs);
            }
            catch(Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }

            this.DeviceInstance.Policy.RequestTimeOut = NetConn.NetDeviceHelper.RequestDelauMs;
            this.DeviceInstance.Policy.ReceiveIdleTimeOut = NetConn.NetDeviceHelper.ReceiveDelayMs;
            this.DeviceInstance.Policy.TryCount = NetConn.NetDeviceHelper.TryCount;
            // PortName shows the endpoint as the host text, a colon and the port number.
            PortName = IPx + ":" + Portx.ToString();
            this.IP = IPx;
            this.Port = Portx;
        }
        /// <summary>
        /// Wraps a comm client that already exists, using a fixed 1000 ms request timeout, a 500 ms
        /// idle timeout and the global try count. moduleType, PortName and Location are not
        /// assigned here. An exception during construction is only logged, so DeviceInstance stays
        /// null if the HPC constructor itself throws.
        /// </summary>
        public HPCMachine(ICommClient commInstance)
        {
            try
            {
                this.DeviceInstance = new HPC(commInstance);
                this.DeviceInstance.Policy.RequestTimeOut = 1000;
                this.DeviceInstance.Policy.ReceiveIdleTimeOut = 500;
                this.DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion



        /// <summary>
        /// Writes only DeviceType and leaves the other gauge fields as they are.
        /// </summary>
        public override void SetGuageType(ref Model.Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.HPC;
        }

        /// <summary>
        /// Returns "value:unit" for the channel that moduleType selects, using the unit's display
        /// text. Any other module type, or a failed response, gives an empty string. Value.ToString
        /// follows the current culture, so the decimal mark can be a comma; the range helpers below
        /// handle that case for range text.
        /// </summary>
        internal override string ReadPressure()
        {
            if (this.moduleType == ModuleType.Inner_Pressure)
            {
                iResponse<Pressure> response = this.DeviceInstance.GetPressure_IPM();
                if (response.IsCorrect)
                {
                    Pressure pressure = response.Result;
                    string valueStr = pressure.Value.ToString();
                    string unitStr = pressure.Unit.Display.ToString();
                    return valueStr + ":" + unitStr;
                }
            }
            else if (this.moduleType == ModuleType.ExternalA)
            {
                iResponse<Pressure> response = this.DeviceInstance.GetPressure_EPM_A();
                if (response.IsCorrect)
                {
                    Pressure pressure = response.Result;
                    string valueStr = pressure.Value.ToString();
                    string unitStr = pressure.Unit.Display.ToString();
                    return valueStr + ":" + unitStr;
                }
            }
            else if (this.moduleType == ModuleType.ExternalB)
            {
                iResponse<Pressure> response = this.DeviceInstance.GetPressure_EPM_B();
                if (response.IsCorrect)
                {
                    Pressure pressure = response.Result;
                    string valueStr = pressure.Value.ToString();
                    string unitStr = pressure.Unit.Display.ToString();
                    return valueStr + ":" + unitStr;
                }
            }

            return "";
        }

        /// <summary>
        /// Builds the same colon format as ReadPressure but with three fields, lower:upper:unit,
        /// then lets the three helpers split it. For example, lower 0 and upper 70 give "0:70:"
        /// followed by the unit. When the module type does not match or the response fails, value
        /// stays empty, so RangeHigh and RangeLow become 0 and RangeUnit becomes empty.
        /// </summary>
        internal override void ReadPressureRange(ref Model.Gauge gauge)
        {
            string value = "";
            if (this.moduleType == ModuleType.Inner_Pressure)
            {
                iResponse<PressureRange> response = this.DeviceInstance.GetPressureRange_IPM();
                if (response.IsCorrect)
                {
                    PressureRange pr = response.Result;
                    string upper = pr.UpperValue.ToString();
                    string lower = pr.LowerValue.ToString();
                    string unit = pr.Unit.Display.ToString();
                    value = lower + ":" + upper + ":" + unit;
                }
            }
            else if (this.moduleType == ModuleType.ExternalA)
            {
                iResponse<PressureRange> response = this.DeviceInstance.GetPressureRange_EMP_A();
                if (response.IsCorrect)
                {
                    PressureRange pr = response.Result;
                    string upper = pr.UpperValue.ToString();
                    string lower = pr.LowerValue.ToString();
                    string unit = pr.Unit.Display.ToString();
                    value = lower + ":" + upper + ":" + unit;
                }
            }
            else if (this.moduleType == ModuleType.ExternalB)
            {
                iResponse<PressureRange> response = this.DeviceInstance.GetPressureRange_EMP_B();
                if (response.IsCorrect)
                {
                    PressureRange pr = response.Result;
                    string upper = pr.UpperValue.ToString();
                    string lower = pr.LowerValue.ToString();
                    string unit = pr.Unit.Display.ToString();
                    value = lower + ":" + upper + ":" + unit;
                }
            }
            gauge.RangeHigh = ReadPressureRangeHigh(value);
            gauge.RangeLow = ReadPressureRangeLow(value);
            gauge.RangeUnit = ReadPressureRangeUnit(value);
        }

        /// <summary>
        /// Returns the constant "0" without contacting the device.
        /// </summary>
        internal override string ReadTemperature()
        {
            return "0";
        }

        /// <summary>
        /// Returns a model string only when the version reply contains "HPC", and an empty string
        /// otherwise. An INI flag selects one of two families. When the reported device type
        /// already matches the flag (it contains "760" and the flag is set, or it contains "810"
        /// and the flag is not set), that type is returned unchanged. Otherwise a fixed name is
        /// chosen from the flag and the IDN reply.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            iResponse<string> irdeviceName = this.DeviceInstance.GetVersion();
            if(irdeviceName.IsCorrect && irdeviceName.Result.Contains("HPC"))
            {
                // A null Result becomes an empty string, which contains neither "760" nor "810"
                // and so leads to the fallback branch.
                string DevType = DeviceInstance.GetDevType().Result ?? string.Empty;
                // The flag is true only when the SoftwareAppType/Type entry of the update profile
                // equals "ADT" exactly; any other returned value counts as false.
                bool ADTB = Base.Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT";
                if (((DevType.Contains("760") && ADTB) || (DevType.Contains("810") && !ADTB)))
                {
                    return DevType;
                }
                else
                {
                    string IDN = DeviceInstance.IDN().Result ?? string.Empty;
                    if (IDN.Contains("P27"))
                    {
                        // The "P27b" test must come before the plain "P27" result, because every
                        // reply containing "P27b" also contains "P27". An IDN reply without "P27"
                        // gets the base name for the family.
                        if (IDN.Contains("P27b"))
                        {
                            return ADTB ? "Telveria760S" : "ConST810A-E";
                        }
                        else
                        {
                            return ADTB ? "Telveria760A" : "ConST810A";
                        }
                    }
                    return ADTB ? "Telveria760" : "ConST810";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads the serial number. An empty reply or "?" is replaced by a fixed default,
        /// apostrophes are removed from any other reply, and a failed request yields an empty
        /// string.
        /// </summary>
        internal override string ReadPressureCode()
        {
            iResponse<string> result = this.DeviceInstance.GetSerialNumber();
            string productCode = string.Empty;
            if (result.IsCorrect)
            {
                if (string.IsNullOrEmpty(result.Result) || result.Result.Equals("?"))
                {
                    return "760000001";
                }
                return this.DeviceInstance.GetSerialNumber().Result.Replace("'", null);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns a three-element list in fixed order: the logger count as int, the list of brief
        /// infos and the list of logger infos, so callers must cast the elements by position.
        /// Records are read one at a time by index, and the Guid from each brief entry is used to
        /// fetch that record's full info.
        /// </summary>
        public override List<object> GetLoggingStatue()
        {
            int loggingCount = 0;
            iResponse<int> loggerCount = this.DeviceInstance.GetDataLoggerCount();
            List<LoggerSqliteBriefInfo> briefInfos = new List<LoggerSqliteBriefInfo>();
            List<LoggerInfo> info = new List<LoggerInfo>();
            // When the count request fails, the result still has three elements: 0 and two empty
            // lists.
            if (loggerCount.IsCorrect)
            {
                loggingCount = loggerCount.Result;
                for (int i = 0; i < loggingCount; i++)
                {
                    //获取记录信息
                    int dataLength = 0;
                    int channelNum = 1;
                    Guid guid = new Guid();
                    // Requests one brief entry starting at index i and uses only the first element
                    // of the reply; an empty reply list would make value[0] throw.
                    iResponse<List<LoggerSqliteBriefInfo>> briefInfo = this.DeviceInstance.GetDataLoggerBriefInfo(i, 1);
                    if (briefInfo.IsCorrect)
                    {
                        List<LoggerSqliteBriefInfo> value = briefInfo.Result;
                        briefInfos.Add(value[0]);
                        guid = new Guid(value[0].Guid);
                        dataLength = value[0].DataLength;
                    }
                    // Info is requested whether or not the brief request succeeded, and either
                    // list skips the entries whose request failed, so briefInfos and info can
                    // differ in length and need not line up by index.
                    iResponse<LoggerInfo> loggerInfo = this.DeviceInstance.GetDataLoggerInfo(guid);
                    if (loggerInfo.IsCorrect)
                    {
                        LoggerInfo value = loggerInfo.Result;
                        info.Add(value);
                        channelNum = value.ChannelNum;
                    }

                }
            }
            List<object> result = new List<object>();
            result.Add(loggingCount);
            result.Add(briefInfos);
            result.Add(info);
            return result;
        }

        /// <summary>
        /// Closes the comm channel before the device. Any exception is swallowed so Dispose does
        /// not throw, but if the first Close throws, the device Close is skipped.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                this.DeviceInstance.CommInstance.Close();
                this.DeviceInstance.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Empty body; opening the connection is not done here.
        /// </summary>
        internal override void Open()
        {
        }

        /// <summary>
        /// Parses the upper limit from the second field of "lower:upper:unit". Commas in the number
        /// fields become points first, so "0:1,5:bar" yields 1.5 when StringToChinaDouble accepts
        /// the text. Fewer than three fields, input of two characters or less, or a parse failure
        /// all return 0.
        /// </summary>
        internal double ReadPressureRangeHigh(string value)
        {
            string[] Values = value.Split(':');
            double rangeHigh = 0;
            if ((Values.Length >= 3) && (value.Length > 2))
            {
                double result = 0;
                if (Values[0].Contains(','))
                {
                    Values[0] = Values[0].Replace(",", ".");
                }
                if (Values[1].Contains(','))
                {
                    Values[1] = Values[1].Replace(",", ".");
                }
                if (DataConverter.StringToChinaDouble(Values[1], ref result))
                {
                    rangeHigh = result;
                }
            }
            return rangeHigh;
        }
        /// <summary>
        /// Works like ReadPressureRangeHigh but parses the first field, so "0,5:10:bar" gives 0.5
        /// and an empty input gives 0.
        /// </summary>
        internal double ReadPressureRangeLow(string value)
        {
            string[] Values = value.Split(':');
            double rangeLow = 0;
            if ((Values.Length >= 3) && (value.Length > 2))
            {
                double result = 0;
                if (Values[0].Contains(','))
                {
                    Values[0] = Values[0].Replace(",", ".");
                }
                if (Values[1].Contains(','))
                {
                    Values[1] = Values[1].Replace(",", ".");
                }
                if (DataConverter.StringToChinaDouble(Values[0], ref result))
                {
                    rangeLow = result;
                }
            }
            return rangeLow;
        }
        /// <summary>
        /// Returns the third field after PressureConversion maps it from a unit alias to a unit
        /// name; input with fewer than three fields, or of two characters or less, gives an empty
        /// string.
        /// </summary>
        internal string ReadPressureRangeUnit(string value)
        {
            string[] Values = value.Split(':');
            string rangeUnit = "";
            if ((Values.Length >= 3) && (value.Length > 2))
            {
                if (Values[0].Contains(','))
                {
                    Values[0] = Values[0].Replace(",", ".");
                }
                if (Values[1].Contains(','))
                {
                    Values[1] = Values[1].Replace(",", ".");
                }

                //将unit：symbol转换为unit：name
                rangeUnit = PressureConversion.ConvertUnitAliasToName(Values[2]);
            }
            return rangeUnit;
        }

        /// <summary>
        /// Collects brief info for all logger records, or only for the records that match a filter.
        /// When every text filter is empty and IsTimeWorked is false, the unfiltered count and
        /// brief queries are used. Otherwise a LoggerQueryConditions object drives both the count
        /// and the paged queries. A failed count or a count of zero returns an empty list.
        /// </summary>
        public List<ADT760DataLoggerRecord> GetAllLogRecord(string name, string man, string note, bool IsTimeWorked, DateTime startTime, DateTime stopTime)
        {
            int recordCount = 0;
            List<ADT760DataLoggerRecord> data = new List<ADT760DataLoggerRecord>();
            if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(man) && string.IsNullOrEmpty(note) && !IsTimeWorked)
            {
                iResponse<int> count = this.DeviceInstance.GetDataLoggerCount();
                if (!count.IsCorrect) return data;
                recordCount = count.Result;
                if (recordCount == 0)
                {
                    return data;
                }
                // The count is split into full pages of five plus a remainder. For example, 12
                // records give humberNum 2 and remainNum 2, so the requests are (0,5), (5,5) and
                // (10,2). A failed page is skipped without retry, so the list can hold fewer
                // records than the count.
                int loopNum = 5;
                int remainNum = 0;
                int humberNum = 0;
                humberNum = recordCount / loopNum;
                remainNum = recordCount - humberNum * loopNum;
                if (humberNum > 0)
                {
                    for (int i = 0; i < humberNum; i++)
                    {
                        iResponse<List<LoggerSqliteBriefInfo>> briefInfos = this.DeviceInstance.GetDataLoggerBriefInfo(i * 5, 5);
                        if (briefInfos.IsCorrect)
                        {
                            foreach (var item in briefInfos.Result)
                            {
                                ADT760DataLoggerRecord record = new ADT760DataLoggerRecord();
                                record.LoggerBriefInfo = item;
                                data.Add(record);
                            }
                        }
                    }
                }
                if (remainNum > 0)
                {
                    // The last partial page starts right after the full pages; remainNum is
                    // between 1 and 4 here.
                    iResponse<List<LoggerSqliteBriefInfo>> briefInfos = this.DeviceInstance.GetDataLoggerBriefInfo(humberNum * 5, (uint)remainNum);
                    if (briefInfos.IsCorrect)
                    {
                        foreach (var item in briefInfos.Result)
                        {
                            ADT760DataLoggerRecord record = new ADT760DataLoggerRecord();
                            record.LoggerBriefInfo = item;
                            data.Add(record);
                        }
                    }
                }
            }
            else
            {
                LoggerQueryConditions conditions = null;
                // Without a time filter only name, note and operator are set; with one, the
                // constructor also receives the start and stop times. Empty strings are passed
                // through unchanged, so a query filtered only by time carries empty text fields.
                if (!IsTimeWorked)
                {
                    conditions = new LoggerQueryConditions();
                    conditions.Name = name;
                    conditions.Note = note;
                    conditions.Operator = man;
                }
                else
                {
                    conditions = new LoggerQueryConditions(name, man, note, startTime, stopTime);
                }
                // The count must come from the same conditions as the page queries, so the page
                // offsets match the filtered result set.
                iResponse<int> count = this.DeviceInstance.GetQueryLoggerCount(conditions);
                if (!count.IsCorrect) return data;
                recordCount = count.Result;
                if (recordCount == 0)
                {
                    return data;
                }
                int loopNum = 5;
                int remainNum = 0;
                int humberNum = 0;
                humberNum = recordCount / loopNum;
                remainNum = recordCount - humberNum * loopNum;
                if (humberNum > 0)
                {
                    for (int i = 0; i < humberNum; i++)
                    {
                        iResponse<List<LoggerSqliteBriefInfo>> briefInfos = this.DeviceInstance.GetQueryLoggerBrieInfo(conditions, i * 5, 5);
                        if (briefInfos.IsCorrect)
                        {
                            foreach (var item in briefInfos.Result)
                            {
                                ADT760DataLoggerRecord record = new ADT760DataLoggerRecord();
                                record.LoggerBriefInfo = item;
                                data.Add(record);
                            }
                        }
                    }
                }
                if (remainNum > 0)
                {
                    iResponse<List<LoggerSqliteBriefInfo>> briefInfos = this.DeviceInstance.GetQueryLoggerBrieInfo(conditions, humberNum * 5, remainNum);
                    if (briefInfos.IsCorrect)
                    {
                        foreach (var item in briefInfos.Result)
                        {
                            ADT760DataLoggerRecord record = new ADT760DataLoggerRecord();
                            record.LoggerBriefInfo = item;
                            data.Add(record);
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Fills each record's LoggerInfo by parsing the Guid in its brief info and asking the
        /// device. Records are changed in place, and the list object passed in is the one returned.
        /// A failed request leaves that record's LoggerInfo as it was. A Guid string that is not
        /// valid makes Guid.Parse throw, which ends the loop.
        /// </summary>
        public List<ADT760DataLoggerRecord> GetAllChannelRecord(List<ADT760DataLoggerRecord> dataInfo)
        {
            List<ADT760DataLoggerRecord> data = new List<ADT760DataLoggerRecord>();
            foreach (var p in dataInfo)
            {
                iResponse<LoggerInfo> loggerInfo = DeviceInstance.GetDataLoggerInfo(Guid.Parse(p.LoggerBriefInfo.Guid));
                if (loggerInfo.IsCorrect)
                {
                    p.LoggerInfo = loggerInfo.Result;
                }
                data.Add(p);
            }
            return dataInfo;
        }

        /// <summary>
        /// 返回设备的型号名字 如‘Telveria760A’
        /// </summary>
        /// <returns></returns>
        public string GetDeviceName()
        {
            // Reads the HPC key of the Model section in Data\DeviceConfig.ini under the
            // application start folder; only an exactly empty result falls back to the fixed
            // default name.
            string deviceName = Base.Utilities.ReadINIValue(System.Windows.Forms.Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "HPC");
            if (deviceName == "")
                return "ADT760";
            return deviceName;
        }

        /// <summary>
        /// 返回设备小模块数组列表 ［压力模块或压力控制器模块］（电流模块，温度模块）（压力模块）（压力模块）
        /// </summary>
        /// <returns></returns>
        public List<SingleModuleInformation> GetDeviceModules()
        {
            // Builds five entries in a fixed order: inner pressure, inner current, inner
            // temperature, external A, external B. RefreshDeviceModulesValue matches entries by
            // their Type, so a new slot needs a matching branch there.
            List<SingleModuleInformation> modulesInfo = new List<SingleModuleInformation>();
            iResponse<List<ModuleDetails>> ModulesDetails = DeviceInstance.GetAllModulesInfo();
            if (ModulesDetails.IsCorrect)
            {
                List<ModuleDetails> moduleDetails = ModulesDetails.Result;
                // On success the details list must hold at least four entries. Slot 0 feeds inner
                // pressure and slots 2 and 3 feed the external modules, while current and
                // temperature are always constructed with false; slot 1 is not read here.
                modulesInfo.Add(new SingleModuleInformation(moduleDetails[0], ModuleType.Inner_Pressure));
                modulesInfo.Add(new SingleModuleInformation(false, ModuleType.Inner_Current));
                modulesInfo.Add(new SingleModuleInformation(false, ModuleType.Inner_Temperature));
                modulesInfo.Add(new SingleModuleInformation(moduleDetails[2], ModuleType.ExternalA));
                modulesInfo.Add(new SingleModuleInformation(moduleDetails[3], ModuleType.ExternalB));
            }
            else
            {
                List<ModuleDetails> moduleDetails = ModulesDetails.Result;
                // When the details request fails, every entry is constructed with false and is
                // still refreshed below.
                modulesInfo.Add(new SingleModuleInformation(false, ModuleType.Inner_Pressure));
                modulesInfo.Add(new SingleModuleInformation(false, ModuleType.Inner_Current));
                modulesInfo.Add(new SingleModuleInformation(false, ModuleType.Inner_Temperature));
                modulesInfo.Add(new SingleModuleInformation(false, ModuleType.ExternalA));
                modulesInfo.Add(new SingleModuleInformation(false, ModuleType.ExternalB));
            }
            // The values, units and state are filled in before returning, so the caller receives a
            // list that has already been read once.
            RefreshDeviceModulesValue(modulesInfo);
            return modulesInfo;
        }

        /// <summary>
        /// 刷新模块值
        /// </summary>
        /// <param name="Modules"></param>
        /// <returns></returns>
        public bool RefreshDeviceModulesValue(List<SingleModuleInformation> Modules)
        {
            iResponse<List<string>> moduleResponse;


            #region P27用新的接口
            // IDN is queried until one reply succeeds, and after that the key stays fixed for this
            // instance. While the key is empty it does not equal "P27", so the GetAllModulesValue
            // path is used.
            if (string.IsNullOrEmpty(_productKey))
            {
                var responseErn = this.DeviceInstance.IDN();
                if (responseErn.IsCorrect)
                {
                    
                    var value = responseErn.Result;
                    // Any successful IDN reply that does not contain "P27" is treated as "P06".
                    _productKey = value.Contains("P27") ? "P27" : "P06";
                }
            }

            if (_productKey == "P27")
            {
                // A channel's reading is used only when every step of the Data?.EPBaseData?.PV
                // chain is present; otherwise that slot becomes "--,--".
                var liveData = this.DeviceInstance.GetLiveData();
                var internalPressure = liveData.PressureInner.Data?.EPBaseData?.PV;
                var electric = liveData.Electric.Data?.EPBaseData?.PV;
                var externalAPressure = liveData.PressureExternalA.Data?.EPBaseData?.PV;
                var externalBPressure = liveData.PressureExternalB.Data?.EPBaseData?.PV;

                // Slots are built in the order inner pressure, electric, external A, external B,
                // matching the indexes read below. Each present reading becomes its value rounded
                // to its own Value_Decimals, a comma, then the unit symbol. For example, Value
                // 1.23456 with Value_Decimals 2 and a bar unit gives "1.23,bar".
                moduleResponse = new iResponse<List<string>>(new List<iResult>(),new List<string>{
                    internalPressure == null
                            ? "--,--"
                            : $"{Math.Round(internalPressure.Value, internalPressure.Value_Decimals)},{Unit.Parse(internalPressure.UnitId).Symbol}",
                    electric == null
                            ? "--,--"
                            : $"{Math.Round(electric.Value, electric.Value_Decimals)},{Unit.Parse(electric.UnitId).Symbol}",
                    externalAPressure == null
                            ? "--,--"
                            : $"{Math.Round(externalAPressure.Value, externalAPressure.Value_Decimals)},{Unit.Parse(externalAPressure.UnitId).Symbol}",
                    externalBPressure == null
                            ? "--,--"
                            : $"{Math.Round(externalBPressure.Value, externalBPressure.Value_Decimals)},{Unit.Parse(externalBPressure.UnitId).Symbol}", });
            }
            else
            {
                moduleResponse = DeviceInstance.GetAllModulesValue();
            }
            #endregion



            // Index 0 feeds inner pressure and indexes 2 and 3 feed the external modules, so the
            // list needs at least four entries. Current and temperature always receive an empty
            // string, and index 1 is not read in this pass.
            if (moduleResponse.IsCorrect)
            {
                List<string> valueList = moduleResponse.Result;
                foreach (SingleModuleInformation singleModule in Modules)
                {
                    if (singleModule.Type == ModuleType.Inner_Pressure)
                    {
                        singleModule.RefreshValueUnitAndState(valueList[0]);
                    }
                    if (singleModule.Type == ModuleType.Inner_Temperature)
                    {
                        singleModule.RefreshValueUnitAndState("");
                    }
                    if (singleModule.Type == ModuleType.Inner_Current)
                    {
                        singleModule.RefreshValueUnitAndState("");
                    }
                    if (singleModule.Type == ModuleType.ExternalA)
                    {
                        singleModule.RefreshValueUnitAndState(valueList[2]);
                    }
                    if (singleModule.Type == ModuleType.ExternalB)
                    {
                        singleModule.RefreshValueUnitAndState(valueList[3]);
                    }
                }

                // Ranges of modules that are not working after this refresh are cleared; any
                // exception in this pass is swallowed so the refresh continues.
                try
                {
                    foreach (SingleModuleInformation singleModule in Modules)
                    {
                        if (!singleModule.IsWorking) singleModule.Range = null;
                    }
                }
                catch { }

                // The module info request is made at most once per refresh, and only when at least
                // one working module still has empty module info.
                bool RangeInfoNeedToFresh = false;
                foreach (SingleModuleInformation singleModule in Modules)
                {
                    if (singleModule.IsWorking && singleModule.IsEmptyModuleInfo())
                    {
                        RangeInfoNeedToFresh = true;
                        break;
                    }
                }
                if (RangeInfoNeedToFresh)
                {
                    // Unlike the value mapping, index 1 of this reply fills inner current.
                    // Temperature is not updated from this reply, and modules that already hold
                    // info are left alone.
                    iResponse<List<ModuleDetails>> rangeResponse = DeviceInstance.GetAllModulesInfo();
                    if (rangeResponse.IsCorrect)
                    {
                        List<ModuleDetails> rangeList = rangeResponse.Result;
                        foreach (SingleModuleInformation singleModule in Modules)
                        {
                            if (singleModule.IsWorking && singleModule.IsEmptyModuleInfo())
                            {
                                if (singleModule.Type == ModuleType.Inner_Pressure)
                                {
                                    singleModule.UpdateModuleInfo(rangeList[0]);
                                }
                                if (singleModule.Type == ModuleType.Inner_Current)
                                {
                                    singleModule.UpdateModuleInfo(rangeList[1]);
                                }
                                if (singleModule.Type == ModuleType.ExternalA)
                                {
                                    singleModule.UpdateModuleInfo(rangeList[2]);
                                }
                                if (singleModule.Type == ModuleType.ExternalB)
                                {
                                    singleModule.UpdateModuleInfo(rangeList[3]);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // When the value query fails, every module, working or not, receives "---,---",
                // and ranges and module info are left as they were.
                foreach (SingleModuleInformation singleModule in Modules)
                {
                    singleModule.RefreshValueUnitAndState("---,---");
                }
            }
            // The return value reflects only the value query; a failed module info request above
            // does not change it.
            return moduleResponse.IsCorrect;
        }
    }
}
