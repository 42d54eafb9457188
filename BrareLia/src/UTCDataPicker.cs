/*
 * Runs continuous data acquisition for one UTC meter and feeds its readings to the UI and the
 * logging pipeline. Start launches ReadChannelData on a background thread, and that method starts
 * a second reader thread. The reader thread fetches channel info and all-channel data into shared
 * locals. The main loop copies them under a handover lock, converts the temperature to the
 * reported unit, and tracks offline, recovery, unit-change and baud-rate state. It then pushes
 * snapshots to the UI at throttled intervals and marks logging ticks. Log opens a new record, and
 * AsyncWrite and SyncReadBuffer pass buffered rows between threads under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Diagnostics;
using System.Threading;
using BrareLia.Model;
using BrareLia.DataAccess;
using BrareLia.Configuration;
using BrareLia.IOComm;
using Selbera.Comm.Devices.ATCU.Data;
using BrareLia.BizLogic;
using Newtonsoft.Json;
using Selbera.Comm.Devices.ATCU;
using System.Windows.Forms;
using BrareLia.Module;

namespace BrareLia
{
    /// <summary>
    /// Acquisition driver for a single UTCMeter; it overrides Log from MultiDataPickerBase, and
    /// everything else runs on threads started by Start.
    /// </summary>
    public class UTCDataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// 用于获取采集数据的线程
        /// </summary>
        Thread CollectDataThread = null;

        #region 参数
        private string _RecordName = string.Empty;
        public string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }
        /// <summary>
        /// Set by the acquisition loop when the device reports a unit switch or the target unit no
        /// longer matches. It is cleared after the pressure re-read and ReCollect, and setting it
        /// from outside forces that path on the next pass.
        /// </summary>
        public bool unitChanged { get; set; } = false;
        public DateTime StartLogDateTime { get; set; }
        /// <summary>
        /// Raised only by the BaudRate setter when the value actually differs. The acquisition loop
        /// checks it each pass, and ModifyBaudRate clears it.
        /// </summary>
        private bool baudrateChanged = false;
        /// <summary>
        /// 通讯波特率
        /// </summary>
        private int _BaudRate = 9600;
        public int BaudRate
        {
            get { return _BaudRate; }
            set
            {
                // Assigning the same rate again is ignored, so the serial port is not reconfigured
                // without need.
                if (_BaudRate == value)
                    return;
                _BaudRate = value;
                baudrateChanged = true;
            }
        }
        /// <summary>
        /// Chart Style
        /// </summary>
        private ChartStyle _ChartStyle = ChartStyle.AutoScale;
        public ChartStyle ChartStyle
        {
            get { return _ChartStyle; }
            set { _ChartStyle = value; }
        }
        private bool _IsReocrdName = false;
        public bool IsRecordName
        {
            get
            {
                return _IsReocrdName;
            }
            set
            {
                _IsReocrdName = value;
            }
        }
        /// <summary>
        /// Set true by ReadChannelData itself, not by Start. Both the main loop and the reader
        /// thread exit once it becomes false.
        /// </summary>
        public bool Running { get; set; }
        /// <summary>
        /// Reset to 0 by Log and after a unit change.
        /// </summary>
        public int Count = 0;/*导出数据行数计数*/

        #region 压力数据写入EXCEL线程
        private int measureID = 0;
        public int MeasureID
        {
            get { return measureID; }
            set { measureID = value; }
        }
        /// <summary>
        /// Created lazily by WriteDelegate, so every caller gets the same delegate instance bound
        /// to AsyncWrite.
        /// </summary>
        private UTCDataPicker.AsyncWriteDelegate writeDelegate;
        /// <summary>
        /// Guarded by BufferLockObject: AsyncWrite appends rows and SyncReadBuffer drains them.
        /// </summary>
        List<BufferPressureData> bufferPressureRows = new List<BufferPressureData>();
        object BufferLockObject = new object();
        private string _RecordID = "";
        public string RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }
        #endregion
        #endregion


        #region 压力数据写入EXCEL线程
        /// <summary>
        /// Waits for the lock without a timeout, unlike SyncReadBuffer, which gives up after 100
        /// ms.
        /// </summary>
        public void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                bufferPressureRows.Add(data);
            }
        }
        public UTCMeter MeterControl { get; set; }


        public UTCDataPicker.AsyncWriteDelegate WriteDelegate
        {
            get
            {
                if (writeDelegate == null)
                {
                    writeDelegate = new UTCDataPicker.AsyncWriteDelegate(AsyncWrite);
                }
                return writeDelegate;
            }
        }
        #endregion

        #region 定义事件
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        #endregion

        /// <summary>
        /// Set true by the constructor and again when ReadChannelData finishes and has disposed the
        /// machine.
        /// </summary>
        public bool IsStop { get; set; }
        public DateTime LastLogDateTime { get; set; }

        public DateTime StartDateTime { get; set; }

        public CollectionSetting CollectSetting { get; set; }

        public MachineBase machine { get; set; }
        /// <summary>
        /// Takes the machine from the meter's info here. Start fetches it again, because the end of
        /// ReadChannelData disposes it and sets it to null.
        /// </summary>
        public UTCDataPicker(UTCMeter meter)
        {

            MeterControl = meter;
            Running = false;
            IsStop = true;
            machine = meter.MeterInfo.MachineInstance;
        }

        public void Start()
        {
            // Prevents a second acquisition thread while one is alive or a loop still reports
            // Running.
            if (CollectDataThread != null && CollectDataThread.IsAlive) return;
            if (Running) return;
            // Fetches the machine again, since a previous run may have disposed it and set it to
            // null.
            machine = MeterControl.MeterInfo.MachineInstance;
            // Clears the machine's AbortIOComm flag before the new thread starts issuing commands.
            machine.AbortIOComm = false;
            //改为线程读电量
            CollectDataThread = new Thread(ReadChannelData);
            CollectDataThread.Name = "DataPicker" + MeterControl.MeterInfo.SN;
            CollectDataThread.IsBackground = true;
            CollectDataThread.Start();



            // Elapsed time reported to the UI is measured from this moment.
            StartDateTime = DateTime.Now;
        }


        /// <summary>
        /// Takes and clears the buffered data rows
        /// </summary>
        /// <returns></returns>
        public List<BufferPressureData> SyncReadBuffer()
        {
            // A null result means nothing was taken this time: either the buffer was empty or the
            // lock stayed busy for 100 ms. A non-null list always holds at least one row.
            List<BufferPressureData> rows = null;
            if (Monitor.TryEnter(BufferLockObject, 100))
            {
                try
                {
                    if (bufferPressureRows.Count == 0)
                        return rows;
                    rows = new List<BufferPressureData>();
                    // The copy and the clear both happen under the lock, so rows that AsyncWrite
                    // adds afterwards wait for the next call.
                    rows.AddRange(bufferPressureRows.ToArray());
                    bufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(BufferLockObject); 
                }
                return rows; 
            }
            return null;


        }
        /// <summary>
        /// Read Channel Data
        /// </summary>
        public void ReadChannelData()
        {
            // Set here, on the acquisition thread, so the reader thread's while condition holds
            // when it starts.
            Running = true;
            int tryCounts = 0;
            bool meterOffline = false;
            Stopwatch zoonWatch = Stopwatch.StartNew();
            int loopIndex = 0;
            DateTime tmpUtc = DateTime.Now;
            // The seed only varies the randomized sleeps used to pace both threads.
            Random rand = new Random(tmpUtc.Millisecond * DateTime.Now.Millisecond);
            // Used for the serial number, the unit profile and RealPressure on the recovery and
            // unit-change paths.
            var iUtcMeter = MeterControl.MeterInfo as BizLogic.GaugeWithMultiModule;
            // These three timestamps throttle UI refreshes: pressure every 0.3 s, temperature
            // every 1 s and power every 2 s. The temperature and power intervals halve when only
            // one device is online.
            DateTime lastCollectPressure = DateTime.Now;
            DateTime lastCollectElectricyPressure = DateTime.Now;
            DateTime lastCollectedPower = DateTime.Now;
            DateTime lastOffline = DateTime.Now;
            bool lastError = false;
                // Set true when either read fails, despite its name. The handover copies it into
                // lastError, which drives the offline logic.
                bool IsokRead = false;
                List<UTCChannelItme> newChannelListRead = new List<UTCChannelItme>();
                AllElectricityData allDataRead = new AllElectricityData();
                string ThisUnitRead = "°C";
                    // The reader sets isReadNow while it fills the shared locals, and the main
                    // loop then skips the handover. The main loop sets iSGiveValue while copying,
                    // and the reader then waits. handOverLock serializes both sides.
                    bool isReadNow = false;//线程1正常进行才有用
                    bool iSGiveValue = false;//读线程是否正在给值
                    object handOverLock = new object();

                    // An initial synchronous read gives the main loop a usable snapshot before the
                    // reader thread has produced anything.
                    if (!this.MeterControl.IsCanGetValidChannelInfo(out newChannelListRead, out ThisUnitRead)
                            || !this.MeterControl.IsCanGetAllChnnelsData(out allDataRead))

                    {
                        IsokRead = true;
                    }
                    lastError = IsokRead;
                    List<UTCChannelItme> lastchannelItems = newChannelListRead;
                    AllElectricityData lastallData = convertCtoUnit(allDataRead, ThisUnitRead, newChannelListRead);
                    string lastjanUnit = ThisUnitRead;
                    // The reader thread paces itself with the same delays as the main loop, then
                    // performs one read per cycle. Its out arguments write straight into the
                    // captured locals that the main loop copies.
                    Thread ReadThread = new Thread(() =>
                    {
                        while (Running && !MeterControl.IsDisposed)
                        {
                            System.Threading.Thread.Sleep(10);
                            // Extra pacing per cycle. When offline, 10 sleeps of 40–49 ms add
                            // about 0.4–0.5 s. When not logging, 4 sleeps of 25–49 ms add about
                            // 0.1–0.2 s. When logging with an interval of at least 1 s, 4 sleeps
                            // of 20–29 ms apply. Logging with a shorter interval adds no extra
                            // sleep.
                            if (meterOffline)
                            {
                                for (int i = 0; i < 10; i++)
                                {
                                    if (!Running)
                                    {
                                        break;
                                    }
                                    System.Threading.Thread.Sleep(rand.Next(40, 50));
                                }
                            }
                            else if (MeterControl.LogFlag == false)
                            {
                                for (int i = 0; i < 4; i++)
                                {
                                    if (!Running)
                                    {
                                        break;
                                    }
                                    System.Threading.Thread.Sleep(rand.Next(25, 50));
                                }
                            }
                            else
                            {
                                if (MeterControl.LogFlag == true && CollectSetting.TotalIntervalSeconds >= 1)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        if (!Running)
                                        {
                                            break;
                                        }
                                        System.Threading.Thread.Sleep(rand.Next(20, 30));
                                    }

                                }
                            }
                            bool isRead = false;
                            // Retries every 10 ms until a read happens, skipping any attempt while
                            // the main loop is copying the previous result.
                            while (isRead == false)
                            {
                                if (iSGiveValue == false)
                                {
                                    lock (handOverLock)
                                    {
                                    isReadNow = true;
                                    // Cleared before the read, so a stale failure flag does not
                                    // survive a successful read.
                                    IsokRead = false;

                                    if (!this.MeterControl.IsCanGetValidChannelInfo(out newChannelListRead, out ThisUnitRead)
                                            || !this.MeterControl.IsCanGetAllChnnelsData(out allDataRead))
                                    {

                                        IsokRead = true;
                                     }

                                    isRead = true;
                                    isReadNow = false;
                                    }
                                }
                                System.Threading.Thread.Sleep(10);
                            }
                        }
                    });
                    ReadThread.IsBackground = true;
                    ReadThread.Start();

            // Main loop. It runs until the meter is disposed or Running turns false; each pass
            // either skips via continue or ends with a possible UI push.
            while (true)
            {
                System.Threading.Thread.Sleep(10);
                // This handover does not block. If the reader is mid-read or holds the lock, this
                // pass keeps the previous snapshot. If the reader has not read again, the same
                // values are copied once more.
                if (isReadNow == false && Monitor.TryEnter(handOverLock))
                {
                    iSGiveValue = true;
                    lastError = IsokRead;
                    lastchannelItems = newChannelListRead;
                    lastjanUnit = ThisUnitRead;
                    // The conversion runs on this thread, on a JSON copy, so the reader's next
                    // fill does not change data already handed to the UI.
                    lastallData = convertCtoUnit(allDataRead, ThisUnitRead, newChannelListRead);
                    iSGiveValue = false;
                    Monitor.Exit(handOverLock);
                }
                DateTime AfterFactTek = DateTime.Now;
                try
                {
                    
                    if (MeterControl.IsDisposed)
                    {
                        break;
                    }
                    if (Running == false)
                    {
                        break;
                    }

                    // Uses the same pacing tiers as the reader thread, so both threads slow down
                    // together when offline or not logging.
                    if (meterOffline)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(rand.Next(40, 50));
                        }
                    }
                    else if (MeterControl.LogFlag == false)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(rand.Next(25, 50));
                        }
                    }
                    else
                    {
                        if (MeterControl.LogFlag == true && CollectSetting.TotalIntervalSeconds >= 1)
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                if (!Running)
                                {
                                    break;
                                }
                                System.Threading.Thread.Sleep(rand.Next(20, 30));
                            }
                           
                        }
                    }

                    // When only one device is online, the shorter temperature and power intervals
                    // apply further down.
                    int onlineCount = MeterControl.MainForm.GetOnlineDeviceCounts();
                    // The baud change is applied here, between reads, on the thread that owns the
                    // serial communication.
                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }
                    zoonWatch = Stopwatch.StartNew();
                    // While the meter control is waiting, the loop idles in 50 ms steps; continue
                    // returns to the handover at the top.
                    if (MeterControl.Waitting)
                    {
                        System.Threading.Thread.Sleep(50);
                        continue;
                    }

                    // Counts passes whose current snapshot carries a read failure. Since lastError
                    // keeps its value until the next handover, one failed read can be counted on
                    // several passes. For example, the fourth consecutive count makes tryCounts 4,
                    // which exceeds 3, so the meter is marked offline.
                    if (lastError)
                    {
                        tryCounts++;
                        MeterControl.SetNoValueShow();
                        LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes670:" + tryCounts.ToString());
                        if (tryCounts > 3)
                        {

                            MeterControl.MeterInfo.Status = MeterStatus.Offline;

                            if (!meterOffline || (DateTime.Now - lastOffline).TotalSeconds > 0.3)
                            {
                                lastOffline = DateTime.Now;
                            }
                            meterOffline = true;
                            MeterControl.SetOnOfflineShow(false);
                            LogWrapper.Debug(" meterOffline = true,603");
                        }
                        continue;
                    }
                    // A good snapshot resets the failure count and shows the meter online again.
                    tryCounts = 0;
                    MeterControl.MeterInfo.Status = MeterStatus.Online;

                    MeterControl.SetOnOfflineShow(true);
                    if (tryCounts != 0)
                    {


                        continue;
                    }

                    //#region "Search Device"
                    if (meterOffline)
                    {
                        // First good snapshot after being offline. An empty serial means the pass
                        // is retried. A different serial means a different device now answers, so
                        // the meter is rebuilt through ReplaceMeter. In either case the offline
                        // state is cleared and the rest of this pass is skipped.
                        string serialCode = machine.ReadPressureCode();
                        if (string.IsNullOrEmpty(serialCode))
                        {
                            continue;
                        }
                        if (!serialCode.Equals(iUtcMeter.SN))
                        {
                            ReplaceMeter(serialCode);
                        }
                        else
                        {
                            LogWrapper.Debug("  MeterControl.ReCollect,638");

                        }
                        meterOffline = false;//恢复

                        // The display stays in the offline state until the next pass reaches the
                        // online path below.
                        MeterControl.SetOnOfflineShow(false);
                        LogWrapper.Debug(" meterOffline = false,643");

                        continue;
                    }

                    tryCounts = 0;
                    MeterControl.MeterInfo.Status = MeterStatus.Online;

                    MeterControl.SetOnOfflineShow(true);
                    //#endregion "Search Device"

                    //#region "Check Unit"

                    if (iUtcMeter.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
                    {
                        // In automatic mode the device's SwitchedUnit flag is consumed here: it is
                        // reset and turned into unitChanged.
                        if (iUtcMeter.DeviceProfile.SwitchedUnit)
                        {
                            iUtcMeter.DeviceProfile.SwitchedUnit = false;
                            unitChanged = true;
                            LogWrapper.Debug(" unitChanged = true,716");
                        }
                    }
                    else
                    {
                        // In fixed-unit mode, any case-insensitive mismatch between the meter's
                        // target unit and the profile's unit triggers the unit-change path.
                        if (!iUtcMeter.TargetUnit.ToUpper()
                            .Equals(iUtcMeter.DeviceProfile.TargetPressureUnit.Name.ToUpper()))
                        {
                            unitChanged = true;
                            LogWrapper.Debug(" unitChanged = true,724");
                        }
                    }

                    // A unit change re-reads the pressure, refreshes and recollects the meter,
                    // resets the row counter, and requests an alarm refresh. The UI push for this
                    // pass is skipped.
                    if (unitChanged)
                    {
                        // For gauge types containing these substrings, the reply is split on ':'.
                        // A reply without ':' throws at strarry[1]; the outer catch logs that and
                        // the next pass tries again.
                        if (MeterControl.MeterInfo.GaugeType.Contains("760")
                            || MeterControl.MeterInfo.GaugeType.Contains("160")
                            || MeterControl.MeterInfo.GaugeType.Contains("CDP")
                            || MeterControl.MeterInfo.GaugeType.Contains("161"))
                        {
                            string str1 = machine.ReadPressure();    //读取压力值
                            string[] strarry = str1.Split(':');
                            string str = "0：" + strarry[1];
                            iUtcMeter.RealPressure = str;

                            iUtcMeter.RealPressure = machine.ReadPressure();    //读取压力值
                        }
                        else
                        {
                            iUtcMeter.RealPressure = machine.ReadPressure();    //读取压力值
                        }
                        MeterControl.Update();
                        MeterControl.ReCollect();
                        LogWrapper.Debug("  MeterControl.ReCollect,697");

                        Count = 0;
                        unitChanged = false;
                        MeterControl.IsNeedRefreshAlarm = true;
                        continue;
                    }


                    //#endregion "Check Unit"
                    //#region "Check Show Data"
                    bool isPress = false;
                    bool isTempera = false;
                    bool isElect = false;
                    bool islogNow = false;
                    // Seconds since Start, passed to the UI as the elapsed time for this snapshot.
                    double TotalSeconds = (DateTime.Now - StartDateTime).TotalSeconds;
                    int thisMeasureID = measureID;

                    loopIndex++;
                    double TimeDifference;
                    // A log tick fires once the time since the last tick exceeds
                    // TotalIntervalSeconds × LoggingIntervalFactor. For example, with a 5 s
                    // interval and a factor of 1, a tick comes on the first pass more than 5 s
                    // after the previous one. The actual spacing therefore includes the loop
                    // delay.
                    if (MeterControl.LogFlag)
                    {
                        TimeDifference = (DateTime.Now - LastLogDateTime).TotalSeconds;
                        if (TimeDifference > (double)CollectSetting.TotalIntervalSeconds*MainForm.LoggingIntervalFactor)
                        {
                            MeterControl.CurrentLogTime = LastLogDateTime = tmpUtc = DateTime.Now;
                            islogNow = true;
                            // With a fixed test time, logging stops once the elapsed time since
                            // StartLogDateTime reaches TotalSeconds. The current pass still counts
                            // as a log tick, so its row is pushed. Only the single-device
                            // configuration also calls OnStopLog.
                            if (CollectSetting.NoSetTestTime == false)
                            {
                                double TotalSeconds1 = (DateTime.Now - StartLogDateTime).TotalSeconds;
                                
                                if (TotalSeconds1 >= CollectSetting.TotalSeconds)
                                {
                                    MeterControl.LogFlag = false;
                                    if (MainForm.SupportMaxDeviceCounts == 1)
                                    {
                                        MeterControl.MainForm.OnStopLog();
                                    }
                                }
                            }
                        }
                        else
                        {
                            islogNow = false;
                        }
                    }

                    // Random jitter of 10–19 ms before the throttle checks.
                    System.Threading.Thread.Sleep(rand.Next(10, 20));
                    // Each flag fires when its interval has passed and then restarts its timer.
                    // For example, with two devices online, power is refreshed after more than 2
                    // s; with one device, after more than 1 s.
                    if ((DateTime.Now - lastCollectPressure).TotalSeconds > 0.3)
                    {
                        isPress = true;
                        lastCollectPressure = DateTime.Now;
                    }
                    if ((DateTime.Now - lastCollectElectricyPressure).TotalSeconds > 1 || (onlineCount == 1 && (DateTime.Now - lastCollectElectricyPressure).TotalSeconds > 0.5))
                    {
                        isTempera = true;
                        lastCollectElectricyPressure = DateTime.Now;
                    }
                    if ((DateTime.Now - lastCollectedPower).TotalSeconds > 2 || (onlineCount == 1 && (DateTime.Now - lastCollectedPower).TotalSeconds > 1))
                    {
                        isElect = true;
                        lastCollectedPower = DateTime.Now;
                    }


                    //#endregion "Check Show Data"
                    //#region "Data Acquisition"
                    if (isPress | isTempera | isElect | islogNow)
                    {
                        // The last handed-over snapshot is pushed to the UI. The flags tell it
                        // which parts to refresh and whether to write a log row.
                        MeterControl.MeterInfo.RangeUnit = lastjanUnit;
                        MeterControl.UpdateChannelItemListUI(lastjanUnit, lastallData, TotalSeconds, lastchannelItems, isPress, isElect, isTempera, islogNow);
                    }


                    //#endregion "Data Acquisition"
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop continues with the next pass, unless the
                    // meter has been disposed.
                    LogWrapper.Exception(ex);
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {

                        break;
                    }
                }
            }

            try
            {
                // After the loop ends, the machine is disposed and set to null, and any dispose
                // error is swallowed. Start fetches a fresh instance from the meter info.
                if (machine != null)
                {
                    machine.Dispose();
                }
                machine = null;
            }
            catch
            { }
            IsStop = true;
        }

        // Converts the temperature reading (in °C) to the selected unit.
        public static AllElectricityData convertCtoUnit(AllElectricityData ori, string unit, List<UTCChannelItme> items)
        {

            // The JSON round trip makes a deep copy, so converting the temperature never alters
            // ori. ori is the object the reader thread fills.
            AllElectricityData data = new AllElectricityData();
            data = JsonConvert.DeserializeObject<AllElectricityData>(JsonConvert.SerializeObject(ori));


            UTCChannelItme item_ch1 = items.Find(delegate (UTCChannelItme t) { return t.ChannelType == T01ChannelType.CH1; });
            UTCChannelItme item_ch2 = items.Find(delegate (UTCChannelItme t) { return t.ChannelType == T01ChannelType.CH2; });
            // Only ADTemperature is converted; °C returns an unchanged copy. For example, 25 °C
            // becomes 77 °F or 298.15 K. Any other unit string returns ori itself rather than a
            // copy.
            switch (unit)
            {
                case "°C":

                    break;
                case "°F":
                    data.ADTemperature = C2F(data.ADTemperature);

                    break;
                case "K":
                    data.ADTemperature = C2K(data.ADTemperature);

                    break;
                default:
                    data = ori;
                    break;

            }
            return data;
        }

        // Converts from °C to °F
        public static double C2F(double ori)
        {
            // Example: 100 °C gives 100 × 9 / 5 + 32 = 212 °F.
            return ori * 9.0 / 5.0 + 32.0;
        }
        /// <summary>Converts from °C to K</summary>
        public static double C2K(double ori)
        {
            // Example: 0 °C gives 273.15 K.
            return ori + 273.15;
        }

        /// <summary>
        /// Handles the machine's connection-check event; it is attached only by ModifyBaudRate. A
        /// reply to a command containing ":R:MRMD:" counts as online only if the resolved text has
        /// at least two non-empty ':'-separated fields. Otherwise the meter goes offline and the
        /// machine is disposed. For any other command, or an empty command or reply, the event's
        /// ConnectionState decides.
        /// </summary>
        void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            if (!string.IsNullOrEmpty(args.CommandText) && !string.IsNullOrEmpty(args.ReturnValue))
            {
                if (args.CommandText.Contains(":R:MRMD:"))
                {
                    string type = machine.ResolveMessage(args.ReturnValue, ":MRMD:",0,2);
                    string[] strarry = type.Split(':');
                    if (strarry.Length >= 2 && strarry[0].Length > 0 && strarry[1].Length > 0)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        machine.Dispose();
                    }
                }
                else

                    MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
            }
            else
                MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
        }



        /// <summary>
        /// Rebuilds the meter for a newly detected serial number. It stops logging, records the new
        /// serial and type, and retries the range reads until Range is non-empty. The guard breaks
        /// at tryTimes 4, so there are at most 4 attempts. It then recollects and selects the
        /// meter. Any exception marks the meter offline and returns false.
        /// </summary>
        private bool ReplaceMeter(string serialNumber)
        {
            try
            {
                MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.GaugeType = machine.GetSELVENOMachineType();
                int tryTimes = 0;
                // Each attempt reads the pressure and electricity ranges and sets the gauge type,
                // then pauses 20 ms before Range is checked again.
                do
                {
                    if (tryTimes > 3)
                    {
                        break;
                    }
                    var meter =MeterControl.MeterInfo;
                    machine.ReadPressureRange(ref meter);
                    machine.ReadElectricityRange(ref meter);
                    machine.SetGuageType(ref meter);
                    System.Threading.Thread.Sleep(20);
                    tryTimes++;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.ReCollect();
                LogWrapper.Debug("  MeterControl.ReCollect,882");

                MeterControl.SelectMe();
                return true;
            }
            catch (Exception ex)
            {
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// The handler is detached while the rate changes, so connection events raised during the
        /// switch are not handled. Removing it before adding it also keeps exactly one subscription
        /// across repeated changes.
        /// </summary>
        private void ModifyBaudRate()
        {
            machine.CheckSerialPortConnectionEvent -= machine_CheckSerialPortConnectionEvent;
            machine.ModifyBaudRate(BaudRate);
            baudrateChanged = false;
            machine.CheckSerialPortConnectionEvent += machine_CheckSerialPortConnectionEvent;
        }


        /// <summary>
        /// Starts a new log record. The start times and counters are reset, and RecordID is built
        /// from the serial number plus a timestamp to the millisecond. For example, 1 h 2 min 3 s
        /// gives an interval of 3723 seconds. If the record or any channel row fails to save,
        /// logging is turned off through OnLogFlagChanging(false).
        /// </summary>
        public override void Log()
        {
            LastLogDateTime = StartLogDateTime = DateTime.Now;
            Count = 0;
            MeasureID = 0;
            RecordID = MeterControl.MeterInfo.SN +"_"+ StartLogDateTime.ToString("yyyyMMddHHmmssfff");

            string interval = (CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60 + CollectSetting.IntervalSeconds).ToString();
            var result = DataAccess.LogIIRecord.Instance.Add( RecordID, RecordName, StartLogDateTime, interval, MeterControl.MeterInfo,"3","","","");

            var list = MeterControl.GetChannelItemWithIDIDic();
            bool AddOk = true;
            foreach (var item in list)
            {
                // Because && short-circuits, once one channel row fails to save, the rows after it
                // are not attempted.
                AddOk = AddOk && DataAccess.ADT760ChannelInfo.Instance.Add(item.Item1.ChannelType.ToString(), RecordID, item.Item3, item.Item2, item.Item4, item.Item5, item.Item6);
            }

            if (!result || !AddOk)
            {
                MeterControl.OnLogFlagChanging(false);
            }

        }
    }
}
