/*
 * Adapts a TAUBase device, reached over USB by vendor and product id or over a socket, to the
 * MachineBase gauge interface and to INetDevice data-acquisition control. Both constructors apply
 * the same request, receive-idle and retry policy from NetDeviceHelper. The scan methods start,
 * pause and stop DAQ scanning and read the scan state, scan period and readings; they share
 * balanceLock, so those device exchanges do not overlap. Stored DAQ files are listed with
 * GetAllDAQItems, then downloaded chunk by chunk through SaveDAQFile and AppendDAQFile, which
 * decode Base64 replies and append them to a local file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selbera.Domain.Mechanics;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.TAU;
using Selbera.Domain.DataProcessing;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using System.Net;
using System.IO;
using Selbera.Comm.Data.TAU;
using Selbera.Comm.Data.Common;
using Selbera.Domain;
using Selbera.Comm.Core;
using BrareLia.NetConn;
using Selbera.Comm.Commander;

namespace BrareLia.IOComm
{
    public class TAUMachine : MachineBase, INetDevice
    {
        public string IP { get; set; }
        public int Port { get; set; }
        public TAUBase DeviceInstance { get; set; }
        /// <summary>
        /// Shared by the scan, state, reading, channel-list, function-switch and record-delete
        /// methods, so their device requests run one at a time.
        /// </summary>
        readonly object balanceLock = new object();
        public TAUMachine(int vid, int pid, string location)
        {
            this.DeviceInstance = new TAUBase((ushort)vid, (ushort)pid, location);
            this.DeviceInstance.Policy.RequestTimeOut = NetDeviceHelper.RequestDelauMs;
            this.DeviceInstance.Policy.ReceiveIdleTimeOut = NetDeviceHelper.ReceiveDelayMs;
            this.DeviceInstance.Policy.TryCount = NetDeviceHelper.TryCount;
            // Takes the characters at index 8 and 9 of location as the port suffix, so location
            // must be at least 10 characters long or Substring throws. For example, "03" there
            // gives PortName "UPort03".
            string uport = location.Substring(8, 2);
            this.PortName = "UPort" + uport;
            this.Location = location;
        }

        public TAUMachine(string IPx, int Portx)
        {
            this.DeviceInstance = new TAUBase(IPAddress.Parse(IPx), Portx, false);
            this.PortName = IPx + ":" + Portx;
            IP = IPx;
            Port = Portx;
            (this.DeviceInstance.CommInstance.Settings as SocketCommSettings).SocketConnectTimeout = new TimeSpan(0, 0, 0, 0, NetDeviceHelper.ResponseDelayMs);
            this.DeviceInstance.Policy.RequestTimeOut = NetDeviceHelper.RequestDelauMs;
            this.DeviceInstance.Policy.ReceiveIdleTimeOut = NetDeviceHelper.ReceiveDelayMs;
            this.DeviceInstance.Policy.TryCount = NetDeviceHelper.TryCount;
        }
        /// <summary>
        /// Closes the communication object before the device; any exception is swallowed, so
        /// disposal does not throw.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                this.DeviceInstance.CommInstance.Close();
                this.DeviceInstance.Close();
            }
            catch { }
        }

        public override string GetSELVENOMachineType()
        {
            iResponse<string> response = this.DeviceInstance.GetVersion();//取装置型号
            // Only a version string containing TAU is accepted. The display name comes from the
            // Model/TAU INI entry, with "Telveria286" when that entry is empty.
            if (response.IsCorrect && response.Result.Contains("TAU"))
            {
                string machineName = BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "TAU");
                if (string.IsNullOrEmpty(machineName))
                    return "Telveria286";
                return machineName;
            }
            else
            {
                return "";
            }
        }
        internal override string ReadPressureCode()
        {
            iResponse<string> response = this.DeviceInstance.GetSerialNumber();
            string reading = string.Empty;
            if (response.IsCorrect)
            {
                // Requests the serial number a second time and removes every single quote from
                // that second result.
                reading = this.DeviceInstance.GetSerialNumber().Result.Replace("'", null);
                return reading;
            }
            else
            {
                return "";
            }
        }

        internal override void ReadPressureRange(ref Model.Gauge gauge)
        {
            // No range is read from the device; the gauge always gets 0 to 100 with the unit text
            // "unknown".
            gauge.RangeHigh = 100;
            gauge.RangeLow = 0;
            gauge.RangeUnit = "unknown";
        }

        public override void SetGuageType(ref Model.Gauge gauge)
        {
            gauge.DeviceType = BrareLia.BizLogic.DeviceTypeEnum.TAU;
        }
        public void StartScan()
        {
            lock (balanceLock)
            {
                var rsp = this.DeviceInstance.StartDAQScan();
                if (!rsp.IsCorrect)
                {
                    LogWrapper.Info("TAU_ErrorStartDQAScan:" + rsp.ErrorCode + ":" + rsp.ErrorCode);
                }
            }
        }
        public void PauseScan()
        {
            lock (balanceLock)
            {
                var rsp = this.DeviceInstance.PauseDAQScan();
                if (!rsp.IsCorrect)
                {
                    LogWrapper.Info("TAU_ErrorPauseDQAScan:" + rsp.ErrorCode + ":" + rsp.ErrorCode);
                }
            }
        }
        public void StopScan()
        {
            lock (balanceLock)
            {
                var rsp = this.DeviceInstance.StopDAQScan();
                if (!rsp.IsCorrect)
                {
                    LogWrapper.Info("TAU_ErrorStopDQAScan:" + rsp.ErrorCode + ":" + rsp.ErrorCode);
                }
            }
        }
        /// <summary>
        /// Fetches both lists inside balanceLock. The result keeps the order of GetAllChannelList
        /// and drops any channel whose Name is not among the scan names, so an empty name list
        /// gives an empty result.
        /// </summary>
        public List<DIFunctionChannelConfig> GetAllScanChannelList()
        {
            lock (balanceLock)
            {
                List<DIFunctionChannelConfig> scanList = new List<DIFunctionChannelConfig>();
                List<string> scanChannelName = GetScanChannelNameList();
                List<DIFunctionChannelConfig> allChannelList = GetAllChannelList();
                for (int i = 0; i < allChannelList.Count; i++)
                {
                    if (scanChannelName.Contains(allChannelList[i].Name))
                    {
                        scanList.Add(allChannelList[i]);
                    }
                }
                return scanList;
            }
        }
        public bool GetScanFrequency(out int ms)
        {
            lock (balanceLock)
            {
                // Stays 3000 when the device reports no scan channels or the request fails.
                ms = 3000;
                var rsp = this.DeviceInstance.GetAllScanChannel();
                if (rsp.IsCorrect)
                {
                    List<DIScanInfo> scanInfos = rsp.Result;
                    if (scanInfos != null && scanInfos.Count > 0)
                    {
                        // The period is the channel count times a per-channel cost chosen by the
                        // first channel's NPLC. For example, 3 channels give 360 for Fast100,
                        // 12060 for Medium4000 and 3060 for any other setting.
                        switch (scanInfos[0].NPLC)
                        {
                            case NPLCType.Fast100:
                                ms = scanInfos.Count * 120;
                                break;
                            case NPLCType.Medium4000:
                                ms = scanInfos.Count * 4020;
                                break;
                            default:
                                ms = scanInfos.Count * 1020;
                                break;
                        }
                    }
                    // True means the device answered, even if the list was empty and the 3000
                    // default stayed.
                    return true;
                }
                LogWrapper.Info("TAU_ErrorGetScanFrequency:" + rsp.ErrorCode + ":" + rsp.ErrorCode);
                return false;
            }
        }
        /// <summary>
        /// Asks for readings after LastDataTime and returns true only when at least one reading
        /// comes back. dateTime then becomes the first tick time of the first reading, or stays
        /// LastDataTime when that reading has no ticks.
        /// </summary>
        public bool GetChannelsData(DateTime LastDataTime, out DateTime dateTime, out List<DIReading> readings)
        {
            lock (balanceLock)
            {
                readings = new List<DIReading>();
                dateTime = LastDataTime;
                var rsp = this.DeviceInstance.GetAllMeasureValuePBData(LastDataTime);
                if (rsp.IsCorrect)
                {
                    List<DIReading> datas = rsp.Result;
                    if (datas != null && datas.Count > 0)
                    {
                        if (datas[0].DateTimeTicks != null && datas[0].DateTimeTicks.Count > 0)
                        {
                            dateTime = datas[0].DateTimeTicks.FirstOrDefault().TickTime;
                        }
                        readings = datas;
                        return true;
                    }

                }
                else
                {
                    LogWrapper.Info("TAU_ErrorGetChannelsData:" + rsp.ErrorCode + ":" + rsp.ErrorCode);
                }
                return false;
            }
        }
        public bool GetDAQScanState(out DAQScanState state)
        {

            lock (balanceLock)
            {
                // Stop is reported together with false when the request fails.
                state = DAQScanState.Stop;

                var rsp = this.DeviceInstance.GetDAQScanState();
                if (rsp.IsCorrect)
                {
                    state = rsp.Result;
                    return true;
                }
                LogWrapper.Info("TAU_ErrorGetDAQScanState:" + rsp.ErrorCode + ":" + rsp.ErrorCode);
                return false;
            }
        }
        /// <summary>
        /// Switches the device UI function to DAQ and returns whether the device accepted it.
        /// </summary>
        public bool ChangeFuncToDAQ()
        {
            lock (balanceLock)
            {
                var rsp = this.DeviceInstance.SetUIFunction(UIFunctionType.DAQ);
                if (rsp.IsCorrect)
                {
                    return true;
                }
                LogWrapper.Info("TAU_ErrorGetDAQScanState:" + rsp.ErrorCode + ":" + rsp.ErrorCode);
                return false;
            }
        }
        /// <summary>
        /// Does not take balanceLock itself; GetAllScanChannelList calls it while holding the lock.
        /// A failed request yields an empty list.
        /// </summary>
        public List<string> GetScanChannelNameList()
        {

            List<string> names = new List<string>();
            var rsp = this.DeviceInstance.GetDAQScanChanels();
            if (rsp.IsCorrect)
            {
                names = rsp.Result;
            }
            else
            {
                LogWrapper.Info("TAU_ErrorGetScanChannelNameList:" + rsp.ErrorCode + ":" + rsp.ErrorCode);
            }
            return names;
        }
        /// <summary>
        /// Reads the module list, then each module's channel configuration by its Index. A module
        /// whose response fails or throws is skipped, with exceptions logged, and the rest still
        /// load. There is a 10 ms pause after every module request.
        /// </summary>
        public List<DIFunctionChannelConfig> GetAllChannelList()
        {
            List<DIFunctionChannelConfig> all = new List<DIFunctionChannelConfig>();
            var rsp = this.DeviceInstance.GetModuleInfo();
            if (rsp.IsCorrect)
            {
                List<DIModuleInfo> infos = rsp.Result;
                for (int i = 0; i < infos.Count; i++)
                {
                    try
                    {
                        var rspInfo = this.DeviceInstance.GetChannelConfig(infos[i].Index);
                        if (rspInfo.IsCorrect)
                        {
                            List<DIFunctionChannelConfig> info = rspInfo.Result;
                            all.AddRange(info);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                    Thread.Sleep(10);
                }
            }
            else
            {
                LogWrapper.Info("TAU_ErrorGetAllChannelList:" + rsp.ErrorCode + ":" + rsp.ErrorCode);
            }
            return all;
        }
        public string GetVersion()
        {
            var rsp = this.DeviceInstance.GetVersion();
            if (rsp.IsCorrect)
            {
                return rsp.Result;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Asks for the file count, then requests file info with start 0 and that count. If either
        /// step fails, the result is an empty list.
        /// </summary>
        public List<FileResultItem> GetAllDAQItems()
        {
            List<FileResultItem> itemResults = new List<FileResultItem>();
            var rspCount = this.DeviceInstance.GetDAQFilesCount();

            if (rspCount.IsCorrect)
            {
                int itemCount = rspCount.Result;
                var rspInfo = this.DeviceInstance.GetDAQFilesInfo(0, itemCount);
                if (rspInfo.IsCorrect)
                {
                    itemResults = rspInfo.Result;
                }
            }
            return itemResults;
        }
        public bool SaveDAQFile(FileResultItem tag, string fileName)
        {
            // Locks on the instance rather than balanceLock, so it does not wait for the scan
            // methods.
            lock (this)
            {
                iResponse rsp = null;
                int startPos = 0;
                int PageSize = 2048;
                int len = (int)tag.Length;
                // Full 2048-byte pages are requested while they fit within Length, then the
                // remainder is requested. For example, Length 5000 gives 2048 bytes at 0, 2048
                // bytes at 2048, and 904 bytes at 4096. A failed chunk does not stop later chunks;
                // rsp keeps the last failure.
                while (len >= startPos + PageSize)
                {
                    // The command carries the quoted file name, the start offset and the byte
                    // count.
                    string cmd = string.Format("PATTern:DAQ:DATA?  {0},{1},{2}", "\"" + tag.FileFullName +"\"", startPos, PageSize);
                    iResponse response1 = AppendDAQFile(cmd, fileName, PageSize);
                    if (response1.IsCorrect == false)
                    {
                        rsp = response1;
                    }
                    startPos += PageSize;
                }
                if (len < startPos + PageSize)
                {
                    string cmd = string.Format("PATTern:DAQ:DATA?  {0},{1},{2}", "\"" + tag.FileFullName + "\"", startPos, len - startPos);
                    iResponse response1 = AppendDAQFile(cmd, fileName, PageSize);
                    if (response1.IsCorrect == false)
                    {
                        rsp = response1;
                    }
                }
                // If no chunk failed, rsp is still null, so a success response is built; a failure
                // is logged and returned as false.
                rsp = rsp ?? new iResponse(null, true, new iErrorCode());
                if (!rsp.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(rsp.GetContent(true, true)));
                }
                return rsp.IsCorrect;
            }
        }
        public bool DeleteDQARecord(List<string> items)
        {
            lock (balanceLock)
            {
                var rsp = this.DeviceInstance.DeleteDQARecord(items);
                if (!rsp.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(rsp.GetContent(true, true)));
                }
                return rsp.IsCorrect;
            }
        }
        /// <summary>
        /// The handler reads only the first returned line and needs exactly two comma-separated
        /// fields, the first being Base64 data; anything else fails the response.
        /// </summary>
        public iResponse AppendDAQFile(string cmd, string saveFilePath, int count, bool isVerify = false)
        {
            AnalyseReturnValueHandler<iResponse> arq = delegate(string[] returnValue, out iResponse result)
            {
                if (returnValue.Length > 0)
                {
                    string respons = returnValue[0];
                    string[] strs = respons.Split(',');
                    if (strs.Length == 2)
                    {
                        byte[] buffer = Convert.FromBase64String(strs[0]);
                        // With isVerify set, a decoded size different from count fails without
                        // writing; SaveDAQFile leaves isVerify false.
                        if (isVerify && buffer.Length != count)
                        {
                            result = null;
                            return false;
                        }
                        // FileMode.Append creates the file if it is absent and adds each chunk
                        // after the existing content, so the chunks must arrive in order, and
                        // bytes from an earlier save are kept.
                        Stream fs = new FileStream(saveFilePath, FileMode.Append);
                        fs.Write(buffer, 0, buffer.Length);
                        fs.Close();
                        result = new iResponse();
                        return true;
                    }
                }
                result = null;
                return false;
            };
            // Runs the single command on the device and passes the reply through the handler
            // above.
            return this.DeviceInstance.OnExecute<iResponse>(arq, new string[] { cmd });
        }
    }
}
