/*
 * Reads one meter's channels on background threads and feeds the converted values to its meter
 * control for display and logging. Start launches ReadChannelData on a background thread. That
 * method starts a second reader thread which repeatedly queries channel info and all-channel data
 * into shared locals. The outer loop copies those results under handOverLock, converts the
 * temperature to the display unit, tracks offline state and decides on timers which UI parts to
 * refresh. Log stamps the record start, stores record and channel rows, and asks the control to
 * clear logging if any store fails. Rows queued by AsyncWrite are drained by SyncReadBuffer under
 * one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbera.Comm.Devices.ATC;
using Selbera.Comm.Devices.ATC.Data;
using System.Diagnostics;
using BrareLia.DataAccess;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using BrareLia.Module;

namespace BrareLia
{
    public class T01DataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// Outer collection thread. Start checks that it is alive so a second collector is not
        /// launched while one runs.
        /// </summary>
        private Thread CollectDataThread;
        /// <summary>
        /// Created on first read of WriteDelegate and cached, so every caller gets the same
        /// delegate bound to AsyncWrite.
        /// </summary>
        private AsyncWriteDelegate writeDelegate;

        public string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }

        public DateTime StartLogDateTime { get; set; }/// 开始记录的时间

        public Model.ChartStyle ChartStyle
        {
            get { return _ChartStyle; }
            set { _ChartStyle = value; }
        }

        public bool IsRecordName
        {
            get { return _IsReocrdName; }
            set { _IsReocrdName = value; }
        }

        /// <summary>
        /// Set true inside ReadChannelData, not in Start. Both the reader loop and the outer loop
        /// end once it is false.
        /// </summary>
        public bool Running { get; set; }

        public T01Meter MeterControl { get; set; }

        public DateTime StartDateTime { get; set; }

        public Configuration.CollectionSetting CollectSetting { get; set; }

        public IOComm.MachineBase machine { get; set; }
        private string _RecordName = string.Empty;
        private Model.ChartStyle _ChartStyle = Model.ChartStyle.AutoScale;
        private bool _IsReocrdName = false;

        /// <summary>
        /// Reset to 0 by Log.
        /// </summary>
        public int Count = 0;

        #region  异步写入数据
        private int measureID = 0;
        public int MeasureID
        {
            get { return measureID; }
            set { measureID = value; }
        }

        /// <summary>
        /// Pending rows for the database, shared between AsyncWrite producers and SyncReadBuffer.
        /// Every access holds BufferLockObject.
        /// </summary>
        private List<BufferPressureData> bufferPressureRows = new List<BufferPressureData>();
        private object BufferLockObject = new object();
        /// <summary>
        /// 添加需要写入数据库的数据
        /// </summary>
        /// <param name="data"></param>
        public void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                bufferPressureRows.Add(data);
            }
        }
        public AsyncWriteDelegate WriteDelegate
        {
            get
            {
                if (writeDelegate == null)
                {
                    writeDelegate = new AsyncWriteDelegate(AsyncWrite);
                }
                return writeDelegate;
            }
        }
        private string _RecordID = "";
        public string RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        /// <summary>
        /// 异步写入数据
        /// </summary>
        /// <param name="pRow"></param>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);

        public bool IsStop { get; set; }

        public DateTime LastLogDateTime { get; set; }
#endregion

        /// <summary>
        /// IsStop starts true. The machine connection is taken from the meter info here and taken
        /// again in Start, because a finished run disposes it and sets it to null.
        /// </summary>
        public T01DataPicker(T01Meter meter)
        {
            MeterControl = meter;
            Running = false;
            IsStop = true;
            machine = meter.MeterInfo.MachineInstance;
        }

        public void Start()
        {
            // Returns without effect while a collector thread is alive or Running is still true.
            if ((CollectDataThread != null) && CollectDataThread.IsAlive)
                return;

            if (Running)
                return;

            this.machine = MeterControl.MeterInfo.MachineInstance;
            // Clears the abort flag on the connection before reading begins.
            machine.AbortIOComm = false;
            CollectDataThread = new Thread(ReadChannelData);
            CollectDataThread.Name = "DataPicker" + MeterControl.MeterInfo.SN;
            // A background thread does not keep the process alive on exit.
            CollectDataThread.IsBackground = true;
            CollectDataThread.Start();
            // StartDateTime is the base for the runningSecond value sent to the UI on each pass.
            StartDateTime = DateTime.Now;
        }

        /// <summary>
        /// Waits at most 100 ms for the buffer lock. Returns null on timeout or when nothing is
        /// queued; otherwise returns a new list of all queued rows and empties the buffer, so each
        /// row is handed out once.
        /// </summary>
        public List<BufferPressureData> SyncReadBuffer()
        {
            if (Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> result = null;

                try
                {
                    if (bufferPressureRows.Count == 0)
                        return result;

                    result = new List<BufferPressureData>();
                    result.AddRange(bufferPressureRows.ToArray());
                    bufferPressureRows.Clear();

                    return result;
                }
                finally
                {
                    // Exit runs in finally so the lock is released even when the method returns
                    // early with an empty buffer.
                    Monitor.Exit(BufferLockObject);
                }
            }
            else
                return null;
        }
        //连续读取通道数值
        public void ReadChannelData()
        {
            Running = true;
            // Counts consecutive failed reads. The meter is marked offline only from the second
            // failure in a row.
            int retCount = 0;
            bool meterOffline = false;

            Stopwatch sw = new Stopwatch();
            sw.Start();

            int loopIndex = 0;

            // Used only to pick jittered sleep lengths in both loops.
            var rand = new System.Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);

            var devInfo = MeterControl.MeterInfo as BizLogic.GaugeWithMultiModule;

            DateTime lastTemperatureShow = DateTime.Now;
            DateTime lastBarChartUpdate = DateTime.Now;
            DateTime lastPlot2Update = DateTime.Now;
            DateTime lastOfflineTime = DateTime.Now;
            bool isReadError = false;
            List<T01ChannelItme> channelList = new List<T01ChannelItme>();
            AllElectricityData allData = new AllElectricityData();
            string displayUnit = "°C";
            bool IsokRead = false;
            List<T01ChannelItme> newChannelListRead = new List<T01ChannelItme>();
            AllElectricityData allDataRead = new AllElectricityData();
            string displayUnitReadNow = "°C";
            bool isReadNow = false;
            bool readPaused = false;
            bool isGivingValue = false;
            // Guards the handoff: the reader thread writes the *Read locals inside it, and the
            // outer loop copies them inside it.
            object handOverLock = new object();

            // Initial synchronous read so the first pass has data. IsokRead becomes true when
            // either call returns false, so it marks a failed read.
            IsokRead = !MeterControl.IsCanGetValidChannelInfo(out newChannelListRead, out displayUnitReadNow)
                || !MeterControl.IsCanGetAllChnnelsData(out allDataRead);
            // Both flags are still false here, so the first results are always copied in.
            if (!isReadNow && !readPaused)
            {
                isReadError = IsokRead;
                channelList = newChannelListRead;
                allData = convertCtoUnit(allDataRead, displayUnitReadNow, newChannelListRead);
                displayUnit = displayUnitReadNow;
            }

            var readThread = new Thread(() =>
            {
                // This reader loop ends once Running goes false or the meter control is disposed.
                while (Running && !MeterControl.IsDisposed)
                {
                    System.Threading.Thread.Sleep(10);
                    // Pacing per pass (Next's upper bound is exclusive): offline, 10 sleeps of
                    // 40–49 ms (about 0.4–0.5 s); not logging, 4 sleeps of 25–49 ms; logging with
                    // an interval of at least 1 s, 4 sleeps of 20–29 ms; logging faster than 1 s,
                    // no extra delay.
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
                    else if (MeterControl.LogFlag == true && ((double)CollectSetting.TotalIntervalSeconds) >= 1)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(rand.Next(20,30));
                        }

                    }


                    bool isOk;
                    isOk = false;
                    // Retries every 10 ms until one read pass completes. Reads are skipped while
                    // the outer loop is copying, which it marks with isGivingValue.
                    while (!isOk && Running)
                    {
                        if (!isGivingValue)
                        {
                            lock (handOverLock)
                            {
                            #region  读取方法内容
                            // While isReadNow is true, the outer loop does not copy half-written
                            // results.
                            isReadNow = true;
                            try
                            {
                            IsokRead = !MeterControl.IsCanGetValidChannelInfo(out newChannelListRead, out displayUnitReadNow)
                        || !MeterControl.IsCanGetAllChnnelsData(out allDataRead);
                            }
                            catch (Exception ex)
                            {
                                LogWrapper.Exception(ex);
                                // An exception from either query counts as a failed read.
                                IsokRead = true;
                            }

                            isOk = true;
                            isReadNow = false;
                            #endregion
                            }
                        }
                        System.Threading.Thread.Sleep(10);
                    }
                }
            });
            readThread.IsBackground = true;
            readThread.Start();
            while (true)
            {
                System.Threading.Thread.Sleep(10);
                // TryEnter does not block. If the reader holds the lock, this pass keeps the
                // previously copied values.
                if (!isReadNow && !readPaused && Monitor.TryEnter(handOverLock))
                {
                    try
                    {
                    isGivingValue = true;
                    isReadError = IsokRead;
                    channelList = newChannelListRead;
                    displayUnit = displayUnitReadNow;
                    // The conversion works on a copy, so the reader's allDataRead is never
                    // altered.
                    allData = convertCtoUnit(allDataRead, displayUnitReadNow, newChannelListRead);
                    isGivingValue = false;
                    }
                    finally
                    {
                        Monitor.Exit(handOverLock);
                    }
                }
                try
                {
                    if (MeterControl.IsDisposed)
                    {
                        break;
                    }
                    if (!Running)
                    {
                        break;
                    }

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
                    else if (MeterControl.LogFlag == true && ((double)CollectSetting.TotalIntervalSeconds) >= 1)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(rand.Next(20,30));
                        }
                    }
                    // While the control is waiting, each pass sleeps 50 ms and skips reading the
                    // shared results and updating the UI.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        continue;
                    }
                    // A count of 1 shortens the bar-chart and plot refresh periods below.
                    int onlineDev = MeterControl.MainForm.GetOnlineDeviceCounts();
                    sw.Restart();
                    #region Acquire data
                    // The first failure only blanks the display. Example: fail, fail → retCount 2
                    // → status Offline and offline indicator shown. The continue skips the UI
                    // update.
                    if (isReadError)
                    {
                        retCount++;
                        MeterControl.SetNoValueShow();
                        if (retCount > 1)
                        {
                            MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                            if (!meterOffline || (DateTime.Now - lastOfflineTime).TotalSeconds > 0.3)
                            {
                                lastOfflineTime = DateTime.Now;
                            }
                            meterOffline = true;
                            MeterControl.SetOnOfflineShow(false);
                        }

                        continue;
                    }
                    else
                    {
                        // Any successful copy resets the failure streak.
                        retCount = 0;
                    }

                    #endregion

                    MeterControl.SetOnOfflineShow(true);

                    // The first good pass after being offline only clears the flag. The UI updates
                    // on the following pass.
                    if (meterOffline)
                    {
                        meterOffline = false;
                        continue;
                    }

                    bool isMeterTemperatureShow = false;
                    bool isUpdateCBarChart = false;
                    bool isPlot2Cycle = false;
                    bool isReplotPressure = false;
                    double runningSecond = (DateTime.Now - StartDateTime).TotalSeconds;

                    int currentMeasureID = measureID;

                    loopIndex++;
                    if (MeterControl.LogFlag == true)
                    {
                        #region
                        // A log point is due when the time since the last one exceeds
                        // TotalIntervalSeconds × LoggingIntervalFactor. Example: if that product
                        // is 5, a pass at 5.2 s sets isReplotPressure and restarts the clock.
                        if ((System.DateTime.Now - LastLogDateTime).TotalSeconds > ((double)CollectSetting.TotalIntervalSeconds) * MainForm.LoggingIntervalFactor)
                        {
                            MeterControl.CurrentLogTime =LastLogDateTime =  DateTime.Now;

                            isReplotPressure = true;

                            // With a fixed test time, logging ends once the time since
                            // StartLogDateTime reaches TotalSeconds.
                            if (!CollectSetting.NoSetTestTime)
                            {
                                var ts = (DateTime.Now - StartLogDateTime).TotalSeconds;
                                if (ts >= CollectSetting.TotalSeconds)
                                {
                                    MeterControl.LogFlag = false;
                                    if (MainForm.SupportMaxDeviceCounts == 1)
                                    {
                                        //有多个TAU001联机时，不允许记录标志位自动更换。
                                        MeterControl.MainForm.OnStopLog();
                                    }
                                }
                            }
                        }
                        else
                        {
                            isReplotPressure = false;
                        }
                        #endregion
                    }

                    // Jitter of 10–19 ms before evaluating the refresh timers.
                    System.Threading.Thread.Sleep(rand.Next(10, 20));

                    //每隔0.3s刷新一次，可以快些
                    if ((System.DateTime.Now - lastTemperatureShow).TotalSeconds > 0.3)
                    {
                        isMeterTemperatureShow = true;
                        lastTemperatureShow = System.DateTime.Now;
                    }

                    //每间隔1秒刷新一次，只联一个设备时0.5秒
                    if ((System.DateTime.Now - lastBarChartUpdate).TotalSeconds > 1 ||
                        onlineDev == 1 && (System.DateTime.Now - lastBarChartUpdate).TotalSeconds > 0.5)
                    {
                        isUpdateCBarChart = true;
                        lastBarChartUpdate = DateTime.Now;
                    }

                    //每间隔两秒钟刷新一次，只联一个设备时1秒
                    if ((System.DateTime.Now - lastPlot2Update).TotalSeconds > 2 ||
                        onlineDev == 1 && (System.DateTime.Now - lastPlot2Update).TotalSeconds > 1)
                    {
                        isPlot2Cycle = true;
                        lastPlot2Update = DateTime.Now;
                    }

                    // The UI call is made only when at least one refresh is due, and it receives
                    // all four flags so it can update just those parts.
                    if (isMeterTemperatureShow || isPlot2Cycle || isReplotPressure || isUpdateCBarChart)
                    {

                        MeterControl.MeterInfo.RangeUnit = displayUnit;
                       
                        MeterControl.UpdateChannelItemListUI(displayUnit, allData, runningSecond,
                                                    channelList,
                                                    isMeterTemperatureShow, isPlot2Cycle, isUpdateCBarChart, isReplotPressure);
                    }
                }
                catch (Exception ex)
                {

                    // Exceptions are logged and the loop continues, unless the control has been
                    // disposed.
                    LogWrapper.Exception(ex);

                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        break;
                    }
                }
            }
            // The device connection is released only after the loop ends and the reader thread has
            // finished.
            readThread.Join();
            try
            {
                // Disposal errors are only written to the debug log, so IsStop is still set
                // afterwards.
                if (this.machine != null)
                {
                    machine.Dispose();
                }
                machine = null;
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }

            IsStop = true;
        }

        /// <summary>
        /// Deep-copies ori through a JSON round trip and converts only ADTemperature. "°C" returns
        /// the unchanged copy. An unknown unit returns ori itself, not a copy.
        /// </summary>
        public static AllElectricityData convertCtoUnit(AllElectricityData ori
            , string unit
            , List<T01ChannelItme> items
            )
        {
            AllElectricityData ata = new AllElectricityData();
            ata = Newtonsoft.Json.JsonConvert.DeserializeObject<AllElectricityData>(Newtonsoft.Json.JsonConvert.SerializeObject(ori));
            T01ChannelItme it = items.Find(t => t.ChannelType == T01ChannelType.CH1);
            T01ChannelItme ch = items.Find(t => t.ChannelType == T01ChannelType.CH2);

            switch (unit)
            {
                case "°C":
                    break;

                case "°F":
                    ata.ADTemperature = C2F(ata.ADTemperature);
                    break;

                case "K":
                    ata.ADTemperature = C2K(ata.ADTemperature);
                    break;

                default:
                    ata = ori;

                    break;
            }
            return ata;
        }

        /// <summary>
        /// Example: 25 → 25 × 9 / 5 + 32 = 77.
        /// </summary>
        public static double C2F(double ori)
        {
            return ori * 9 / 5 + 32;
        }

        /// <summary>
        /// Example: 25 → 298.15.
        /// </summary>
        public static double C2K(double ori)
        {
            return ori + 273.15;
        }

        /// <summary>
        /// Starts a new log record. It resets the counters, builds RecordID as the serial number,
        /// an underscore and the start time to milliseconds, then stores the record and one row per
        /// channel.
        /// </summary>
        public override void Log()
        {
            LastLogDateTime = StartLogDateTime = DateTime.Now;
            Count = 0;
            MeasureID = 0;
            RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
            // Total interval in seconds as text. Example: 0 h, 1 min, 30 s → 3600·0 + 60·1 + 30 =
            // 90.
            string interval = ((decimal)(CollectSetting.IntervalHours * 3600 +
                 CollectSetting.IntervalMinutes * 60) + CollectSetting.IntervalSeconds).ToString();
            var isOk = LogIIRecord.Instance.Add(RecordID, RecordName, StartLogDateTime, interval, MeterControl.MeterInfo, "3", "", "", "");


            var array = MeterControl.GetChannelItemWithIDIDic();
            var isOk2 = true;
            foreach (var item in array)
            {
                // The && short-circuits, so after the first failed Add the remaining channels are
                // not stored.
                isOk2 = isOk2 && ADT760ChannelInfo.Instance.Add(item.Item1.ChannelType.ToString(), RecordID, item.Item3, item.Item2, item.Item4, item.Item5, item.Item6);
            }
            // If the record or any channel row fails to store, the control is asked to turn
            // logging off.
            if (!(isOk && isOk2))
            {
                MeterControl.OnLogFlagChanging(false);
            }
        }
    }
}
