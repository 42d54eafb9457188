/*
 * Polls a virtual gauge on a background thread, refreshes its display and, while logging is on,
 * buffers log rows for it and for each of its source gauges. Start launches ReadPressure, which
 * pauses each pass, skips the pass when any source is offline, has the virtual gauge compute a new
 * value, and on each logging interval queues rows through AsyncWrite into a locked list that
 * SyncReadBuffer hands out in batches. Log must run before logging begins: it resets the row
 * numbering, builds RecordID and saves the record, source and alarm entries that later rows refer
 * to. Stop clears Running and waits briefly for the loop to set IsStop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrareLia.Base;
using BrareLia.Configuration;
using BrareLia.BizLogic;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.DataAccess;
using BrareLia.DataAccess.VG;
using System.Drawing;
using System.Diagnostics;

namespace BrareLia
{
    public class VGDataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// Worker thread that runs ReadPressure; Start will not create a second one while this one
        /// is alive.
        /// </summary>
        private Thread CollectDataThread;
        public string Marker { get; set; }
        public CollectionSetting CollectSetting { get; set; }

        private int _BaudRate = 9600;
        public int BaudRate
        {
            get { return _BaudRate; }
            set
            {
                if (_BaudRate == value) return;
                _BaudRate = value;
            }
        }
        private ChartStyle _ChartStyle = ChartStyle.AutoScale;
        public ChartStyle ChartStyle
        {
            get { return _ChartStyle; }
            set
            {
                _ChartStyle = value;
            }
        }
        public bool IsRecordName
        {
            get { return _IsReocrdName; }
            set { _IsReocrdName = value; }
        }

        private bool _IsReocrdName = false;


        /// <summary>
        /// Rows waiting to be read, guarded by BufferLockObject: AsyncWrite appends and
        /// SyncReadBuffer takes all rows and empties the list.
        /// </summary>
        List<BufferPressureData> bufferPressureRows = new List<BufferPressureData>();
        object BufferLockObject = new object();

        /// <summary>
        /// Row number within the current record: Log sets it to 0 and ReadPressure increments it
        /// before building rows, so the first logged row is 1. While it is 0 the logging interval
        /// check is bypassed.
        /// </summary>
        private int measureID = 0;
        public int MeasureID
        {
            get { return measureID; }
            set { measureID = value; }
        }

        /// <summary>
        /// Lets the polling loop hand rows to AsyncWrite with BeginInvoke, so waiting on the buffer
        /// lock happens on pool threads rather than in the loop; because of this, rows from one
        /// pass may reach the buffer in any order.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        private string _RecordID = "";
        public string RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }
        private string _RecordName = string.Empty;
        public string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }
        public int Count { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime StartLogDateTime { get; set; }
        /// <summary>
        /// Time of the last logged row; the next row is due once the configured interval has passed
        /// since this value.
        /// </summary>
        public DateTime LastLogDateTime { get; set; }

        public VGUcMeter MeterControl { get; set; }
        /// <summary>
        /// Set by the loop when it starts; clearing it makes the loop leave at its next check, so
        /// it serves as the stop request.
        /// </summary>
        public bool Running { get; set; }
        /// <summary>
        /// 停止日志
        /// </summary>
        public bool IsStop { get; set; }
        public MainForm MF { get; set; }
        /// <summary>
        /// IsStop starts true, so Stop returns at once for a picker whose loop never ran.
        /// </summary>
        public VGDataPicker(VGUcMeter meter, MainForm mf)
        {
            this.MF = mf;
            this.Body = meter;
            this.MeterControl = meter;
            this.Running = false;
            this.IsStop = true;
            // Only the exact setting text "True" enables record names; any other value leaves the
            // flag false.
            this.IsRecordName = BrareLia.DataAccess.SystemSet.Instance["IsRecordName"].Equals("True");
        }
        public UcMeterBase Body { get; set; }

        /// <summary>
        /// Both guards are needed: Running is set only once the new thread runs, so the IsAlive
        /// check covers the gap between starting the thread and that assignment.
        /// </summary>
        public void Start()
        {
            if (CollectDataThread != null && CollectDataThread.IsAlive) return;
            if (Running) return;
            CollectDataThread = new Thread(ReadPressure);
            CollectDataThread.Name = "DataPicker" + this.MeterControl.MeterInfo.SN;
            CollectDataThread.IsBackground = true;
            CollectDataThread.Start();
            StartDateTime = DateTime.Now;
        }

        /// <summary>
        /// Clears Running, then checks IsStop every 5 ms; if the loop has not ended within about
        /// 100 ms it returns false, and the thread may still end later on its own.
        /// </summary>
        public bool Stop()
        {
            try
            {
                bool result = true;
                Running = false;
                DateTime dt = DateTime.Now;
                while (!IsStop)
                {
                    Thread.Sleep(5);
                    if ((DateTime.Now - dt).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        result = false;
                        break;
                    }
                }
                return result;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on pool threads via the delegate; the lock keeps concurrent adds from corrupting
        /// the list.
        /// </summary>
        public void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                bufferPressureRows.Add(data);
            }
        }

        /// <summary>
        /// Waits up to 100 ms for the lock. It returns null both when the lock is not obtained and
        /// when nothing is buffered, so a caller treats null as nothing to read. Otherwise it
        /// returns a new list with every buffered row and clears the buffer, so each row is handed
        /// out once.
        /// </summary>
        public List<BufferPressureData> SyncReadBuffer()
        {
            if (Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> result = null;
                try
                {
                    // Returning here still runs the finally block, so the lock is released.
                    if (bufferPressureRows.Count == 0) return result;
                    result = new List<BufferPressureData>();
                    result.AddRange(bufferPressureRows.ToArray());
                    bufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(BufferLockObject);
                }
                return result;
            }
            else
                return null;
        }
        public bool unitChanged = false;
        /// <summary>
        /// Loop body per pass: pause, offline check, compute, optional logging, throttled UI
        /// refresh. It exits when Running is cleared or the control is disposed, and always sets
        /// IsStop on the way out so Stop can see it.
        /// </summary>
        public void ReadPressure()
        {
            LogWrapper.Debug("ReadPressure:START");
            this.Running = true;
            this.IsStop = false;
            bool isError = false;
            List<double> lastPSt = new List<double>();
            List<double> lastTSt = new List<double>();
            int logCount = 0;
            this.Count = 0;
            // Seeded from the squared millisecond so the pause jitter differs between pickers
            // started together.
            Random rand = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            AsyncWriteDelegate asy = new AsyncWriteDelegate(AsyncWrite);
            Gauge gauge1 = MeterControl.MeterInfo;
            #region
            Stopwatch sw = Stopwatch.StartNew();
            DateTime t1 = DateTime.Now;
            DateTime t2 = DateTime.Now;
            DateTime t3 = DateTime.Now;
            DateTime t4 = DateTime.Now;
            #region
            while (true)
            {
                Thread.Sleep(10);
                gauge1 = MeterControl.MeterInfo;
                try
                {
                    if (MeterControl.IsDisposed)
                    {
                        break;
                    }
                    if (isError)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rand.Next(40, 50));
                        }
                    }
                    else if (!MeterControl.LogFlag)
                    {
                        // Not logging: up to four pauses of 25 to 49 ms (Next excludes the upper
                        // bound), roughly 100 to 200 ms, with a Running check before each so Stop
                        // is not delayed.
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rand.Next(25, 50));
                        }
                    }
                    else if (MeterControl.LogFlag && this.CollectSetting.TotalIntervalSeconds >= 1)
                    {
                        // Logging with an interval of at least one second: four shorter pauses of
                        // 20 to 29 ms; with a shorter interval there is no extra pause, so rows
                        // can keep up.
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rand.Next(20, 30));
                        }
                    }

                    if (!Running) break;
                    // Used below to refresh the charts twice as often when only one device is
                    // online.
                    int onlineDevCounts = this.MeterControl.MainForm.GetOnlineDeviceCounts();

                    sw = Stopwatch.StartNew();
                    DateTime ts4 = DateTime.Now;
                    // If any source gauge is offline, the display is blanked and the virtual gauge
                    // is marked offline, and the pass ends without computing or logging; once
                    // every source is back, the status is set to Online again.
                    if (this.MeterControl.PGAUGE.OriGauges.Count(x => x.PressureGaugeInfo.Status == MeterStatus.Offline) > 0)
                    {
                        this.MeterControl.SetNoValueShow();
                        this.MeterControl.PGAUGE.PressureGauge.Status = MeterStatus.Offline;
                        continue;
                    }
                    else if (this.MeterControl.PGAUGE.PressureGauge.Status == MeterStatus.Offline)
                    {
                        this.MeterControl.PGAUGE.PressureGauge.Status = MeterStatus.Online;
                    }
                    bool isOk = true;

                    // isOk is false when the computation could not produce a usable value; the
                    // pass then skips logging and the UI refresh.
                    MeterControl.PGAUGE.AddGaugeData(ts4, out isOk);
                    if (!isOk)
                    {
                        continue;
                    }
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Debug("Waitting Status...");
                        continue;
                    }
                    bool isUpdateChart = false;
                    bool isUpdateAllChart = false;
                    bool isUpdateText = false;
                    double currentSeconds = (DateTime.Now - StartDateTime).TotalSeconds;
                    // Snapshot taken before logging increments the field; a value of 0 means no
                    // row has been written since Log.
                    int currentMeasureID = this.measureID;
                    logCount++;
                    if (MeterControl.LogFlag)
                    {
                        // A row is due when the time since the last row exceeds interval ×
                        // LoggingIntervalFactor × 1000 ms, or when no row exists yet; with an
                        // interval of 5 and a factor of 1, rows come after more than 5000 ms.
                        if ((((DateTime.Now - LastLogDateTime).TotalMilliseconds > (double)this.CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor * 1000)) ||
                            currentMeasureID == 0)
                        {
                            LastLogDateTime = DateTime.Now;
                            logCount = 0;
                            this.measureID++;
                            string realMaxValue = "";
                            string realMinValue = "";
                            string realAvgValue = "";
                            realMaxValue = gauge1.FormatPressureString(gauge1.MaxValue, gauge1.TargetUnit);
                            realMinValue = gauge1.FormatPressureString(gauge1.MinValue, gauge1.TargetUnit);
                            realAvgValue = gauge1.FormatPressureString(gauge1.AvgValue, gauge1.TargetUnit);
                            // Row for the combined value, keyed by RecordID. Its unit is the
                            // target unit when all sources are pressure, the configured
                            // temperature unit when all are temperature, and empty when the types
                            // are mixed.
                            BufferPressureData pRow = new BufferPressureData(this.RecordID, this.measureID, gauge1.RealValueString,
                                MeterControl.PGAUGE.IsHasUnit ?
                                (MeterControl.PGAUGE.OriGauges[0].DataType == VGDataType.Pressure ? gauge1.TargetUnit : BrareLia.DataAccess.SystemSet.Instance["TemperatureUnit"])
                                : "", gauge1.RealTemperatureStr, this.LastLogDateTime,
                            realMaxValue, realMinValue, realAvgValue);
                            asy.BeginInvoke(pRow, null, null);

                            // One row per source keyed by its GuidStr, sharing the same measureID
                            // and time so it lines up with the combined row.
                            foreach (VGSingGaugeInfo info in MeterControl.PGAUGE.OriGauges)
                            {
                                realMaxValue = gauge1.FormatPressureString(info.PressureGaugeInfo.MaxValue, info.PressureGaugeInfo.TargetUnit);
                                realMinValue = gauge1.FormatPressureString(info.PressureGaugeInfo.MinValue, info.PressureGaugeInfo.TargetUnit);
                                realAvgValue = gauge1.FormatPressureString(info.PressureGaugeInfo.AvgValue, info.PressureGaugeInfo.TargetUnit);
                                BufferPressureData pRow1 = new BufferPressureData(info.GuidStr, this.measureID, info.PressureGaugeInfo.RealValueString,
                                    info.PressureGaugeInfo.TargetUnit, info.PressureGaugeInfo.RealTemperature.Value.ToString(), this.LastLogDateTime,
                                realMaxValue, realMinValue, realAvgValue);
                                asy.BeginInvoke(pRow1, null, null);
                            }


                            // Timed test: once the time since StartLogDateTime reaches
                            // TotalSeconds, logging is switched off. The form's stop handler is
                            // called only when the application supports a single device.
                            if (!CollectSetting.NoSetTestTime)
                            {
                                double t = (DateTime.Now - StartLogDateTime).TotalSeconds;
                                if (t >= CollectSetting.TotalSeconds)
                                {
                                    MeterControl.LogFlag = false;
                                    //表示只有一台设备。
                                    if (MainForm.SupportMaxDeviceCounts == 1)
                                    {
                                        MeterControl.MainForm.OnStopLog();
                                    }
                                }
                            }
                        }
                    }
                    Thread.Sleep(rand.Next(10, 20));
                    // Text refresh is due about every 0.3 s; the timers below set the chart flags.
                    if ((DateTime.Now - t1).TotalSeconds > 0.3)
                    {
                        isUpdateText = true;
                        t1 = DateTime.Now;
                    }
                    // UI refresh flags: isUpdateText about every 0.3 s, isUpdateAllChart every 1 s and isUpdateChart every 2
                    // s. With one device online, isUpdateAllChart and isUpdateChart run at 0.5 s and 1 s.
                    if ((DateTime.Now - t2).TotalSeconds > 1 || (onlineDevCounts == 1 && (DateTime.Now - t2).TotalSeconds > 0.5))
                    {
                        isUpdateAllChart = true;
                        t2 = DateTime.Now;
                    }
                    if ((DateTime.Now - t3).TotalSeconds > 2 || (onlineDevCounts == 1 && (DateTime.Now - t3).TotalSeconds > 1))
                    {
                        isUpdateChart = true;
                        t3 = DateTime.Now;
                    }

                    if ((isUpdateText || isUpdateAllChart || isUpdateChart))
                    {
                        // A recollect request restarts the sample index passed to UpdateUI at 0.
                        if (MeterControl.IsRecollect)
                        {
                            this.Count = 0;
                            MeterControl.IsRecollect = false;
                        }

                        MeterControl.UpdateUI(isUpdateText, isUpdateAllChart, isUpdateChart, this.Count, currentSeconds, MeterControl.PGAUGE);
                    }
                    // Counts every pass that reached this point, not only those that refreshed the
                    // UI.
                    this.Count++;
                }
                catch (Exception e1)
                {
                    // Errors are logged and the loop continues; it ends only if the control has
                    // been disposed.
                    LogWrapper.Exception(e1);
                    if (MeterControl != null)
                        if (MeterControl.IsDisposed)
                        {
                            break;
                        }
                }
            }
            #endregion
            #endregion
            // Set only after the loop has exited, which is what Stop waits for.
            this.IsStop = true;
            LogWrapper.Debug("ReadPressure:END");
        }

        public override void Log()
        {
            // Both times get the same instant, so the first interval and the test duration start
            // together.
            LastLogDateTime = StartLogDateTime = DateTime.Now;
            Count = 0;
            this.MeasureID = 0;
            // The serial number, an underscore and a local timestamp from year to milliseconds, so
            // starting again later gives a new RecordID.
            this.RecordID = MeterControl.MeterInfo.SN+"_"+ StartLogDateTime.ToString("yyyyMMddHHmmssfff");
            // Total interval in whole seconds, as text; for example 0 h, 1 min and 30 s give "90".
            string logTime = (this.CollectSetting.IntervalHours * 3600 + this.CollectSetting.IntervalMinutes * 60 + this.CollectSetting.IntervalSeconds).ToString();
            string color = "#FF0000";
            //主表
            DataAccess.LogIIRecord.Instance.AddVG(this.RecordID,RecordName, this.StartLogDateTime, logTime, MeterControl.MeterInfo, null, "", MeterControl.PGAUGE.VirtualGaugeType.VirtualGaugeTypeID,
                color,"",MeterControl.PGAUGE.ResultName);
            // One entry per source, linked to the record by RecordID; each uses the GuidStr that
            // later appears as the key of that source's log rows.
            foreach (VGSingGaugeInfo info in MeterControl.PGAUGE.OriGauges)
            {
                VGSingleGaugeInfo.Instance.Add(info.GuidStr, info.PressureGaugeInfo.SN, info.PressureGaugeInfo.RangeHigh,
                    info.PressureGaugeInfo.RangeLow, info.PressureGaugeInfo.RangeUnit, info.CalcuName,this.RecordID, ColorTranslator.ToHtml(info.PressureColor), ColorTranslator.ToHtml(info.TemperatureColor),
                (int)info.DataType);
            }

            #region 保存报警信息
            try
            {
                bool isShowALarmFlag = true;
                string alarmShowFlag = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterControl.MeterInfo.SN, "IsShowAlarmInDataShow");
                // Compared without case. Only "FALSE" turns alarm saving off; an empty or any
                // other value keeps it on.
                if (alarmShowFlag.ToUpper().Equals("TRUE"))
                {
                    isShowALarmFlag = true;
                }
                else if (alarmShowFlag.ToUpper().Equals("FALSE"))
                {
                    isShowALarmFlag = false;
                }
                else { isShowALarmFlag = true; }
                if (isShowALarmFlag)
                {
                    // A missing limit is stored as 0, with its effect flag false so it does not
                    // count as set.
                    double up = MeterControl.AlarmUp == null ? 0 : MeterControl.AlarmUp.Value;
                    double down = MeterControl.AlarmDown == null ? 0 : MeterControl.AlarmDown.Value;
                    string unit = MeterControl.MeterInfo.TargetUnit;
                    bool isUpEffect = MeterControl.AlarmUp == null ? false : true;
                    bool isDownEffect = MeterControl.AlarmDown == null ? false : true;
                    bool isSuccess = BrareLia.DataAccess.NewDSet.Alarm.Instance.Insert(up, down, unit, RecordID, isUpEffect, isDownEffect);
                }
            }
            catch
            {

            }
            #endregion


        }
    }
}
