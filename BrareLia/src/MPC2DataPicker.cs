/*
 * Polls a multi-module pressure gauge on a background thread, logs samples into an in-memory
 * buffer and refreshes the meter display at throttled rates. Start launches ReadModuleData, which
 * refreshes module values through the machine on each pass, spots a gauge that stopped working or
 * was swapped, decides when a sample is due and hands it to AsyncWrite. SyncReadBuffer drains that
 * buffer under the same lock. Stop clears Running, aborts pending IO and waits briefly for the
 * loop to set IsStop. NewLog resets the counters and writes the record, channel and alarm rows
 * whose RecordID the logged samples carry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BrareLia.Base;
using BrareLia.BizLogic;
using CaculationEngine;
using DMSkin;
using BrareLia.Configuration;
using BrareLia.IOComm;
using BrareLia.Model;
using BrareLia.DataAccess.NewDSet;
using BrareLia.Module;


namespace BrareLia
{
    /// <summary>
    /// One instance drives one meter control; the running loop, Stop and the buffer reader work on
    /// the same instance from different threads.
    /// </summary>
    public class MPC2DataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// Device IO object for every command here. It is taken from MeterInfo.MachineInstance in
        /// the constructor and in Start, and set to null when the polling loop ends.
        /// </summary>
        public BrareLia.IOComm.MachineBase machine { get; set; }

        private CollectionSetting _CollectSetting;
        public override BrareLia.Configuration.CollectionSetting CollectSetting
        {
            get
            {
                return _CollectSetting;
            }
            set
            {
                _CollectSetting = value;
            }
        }

        /// <summary>
        /// Default 9600. The setter ignores a repeated value, and a new value reaches the device
        /// only when ModifyBaudRate is called.
        /// </summary>
        private int _BaudRate = 9600;
        public override int BaudRate
        {
            get
            {
                return _BaudRate;
            }
            set
            {
                if (_BaudRate == value) return;
                _BaudRate = value;
            }
        }

        private bool _IsReocrdName = false;
        public override bool IsRecordName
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
        /// Counts logged samples in the current log. Zero means nothing is logged yet, which makes
        /// the loop log its first sample at once. NewLog resets it.
        /// </summary>
        private int measureID = 0;
        public override int MeasureID
        {
            get
            {
                return measureID;
            }
            set
            {
                measureID = value;
            }
        }
        /// <summary>
        /// Set by NewLog to the serial number, an underscore and the log start time in
        /// yyyyMMddHHmmss form. It keys the record, channel, alarm and sample rows.
        /// </summary>
        private string _RecordID = "";

        public override string RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        private string _RecordName = string.Empty;
        public override string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }

        public override int Count
        {
            get;
            set;
        }
        public override DateTime StartDateTime
        {
            get;
            set;
        }
        /// <summary>
        /// Start of the current log. The loop compares it with CollectSetting.TotalSeconds to end a
        /// timed log.
        /// </summary>
        public override DateTime StartLogDateTime
        {
            get;
            set;
        }
        /// <summary>
        /// Time of the last logged sample. The loop uses it to decide when the next sample is due.
        /// </summary>
        public override DateTime LastLogDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Counts polling passes while LogFlag is on and drops back to 0 when it is off. During
        /// logging it is copied into each module's CollectCount before a UI refresh.
        /// </summary>
        public int LogCount = 0;
        public Dictionary<ModuleType, int> BeforeTypeAndCount = new Dictionary<ModuleType, int>();
        public bool ControlModuleChange = false;
        public List<ModuleType> ChangeUnitModules = new List<ModuleType>();

        /// <summary>
        /// Filled by AsyncWrite on a thread-pool thread and drained by SyncReadBuffer. Both guard
        /// it with BufferLockObject.
        /// </summary>
        private List<BufferPressureData> bufferPressureRows = new List<BufferPressureData>();

        /// <summary>
        /// 表盘对象
        /// </summary>
        public UcMeterMPC2 MeterControl { get; set; }

        /// <summary>
        /// 是否正在进行采集
        /// </summary>
        public override bool Running
        {
            // The loop sets it true when it begins, and Stop clears it. The loop exits on false,
            // and Start returns early while it is true.
            get;
            set;
        }

        public override bool IsStop
        {
            // False while the loop runs. It becomes true only as the loop's last step, after the
            // machine cleanup, so Stop can wait on it.
            get ;
            set ;
        }

        //表盘是否第一次读取数据
        public  bool IsFirstTime = true;
        public  bool IsFirstTime2 = true; 

        /// <summary>
        /// Starts in the stopped state so the first Start goes ahead. It takes the machine from the
        /// meter's info object.
        /// </summary>
        public MPC2DataPicker(UcMeterMPC2 meter)
        {
            MeterControl = meter;
            Running = false;
            IsStop = true;
            machine = meter.MeterInfo.MachineInstance;
        }

        /// <summary>
        /// 串口状态值状态改变事件
        /// </summary>
        /// <param name="args"></param>
        public override void machine_CheckSerialPortConnectionEvent(IOComm.CheckSerialPortConnectionEventArgs args)
        {
            // The reply is parsed only when both the command and the reply are non-empty and the
            // command is a MRMD read. Every other case uses the event's ConnectionState flag
            // directly.
            if (!string.IsNullOrEmpty(args.CommandText) && !string.IsNullOrEmpty(args.ReturnValue))
            {

                if (args.CommandText.Contains(":R:MRMD:"))
                {
                    // The resolved text is split on ':' and needs two non-empty fields. For
                    // example "a:b" gives online, while "a:" splits into "a" and "" and gives
                    // offline.
                    string[] str = machine.ResolveMessage(args.ReturnValue, ":MRMD:", 0, 2).Split(':');

                    if (str.Length >= 2 && !string.IsNullOrEmpty(str[0]) && !string.IsNullOrEmpty(str[1]))
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        // A malformed MRMD reply marks the meter offline and also disposes the
                        // machine object.
                        machine.Dispose();
                    }
                }
                else
                {
                    MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
                }
            }
            else
            {
                MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
            }
        }

        public override void ModifyBaudRate()
        {
            // While the handler is detached, connection events raised during the baud change do
            // not alter the meter status. The handler is attached again afterwards.
            machine.CheckSerialPortConnectionEvent -= new IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            machine.ModifyBaudRate(BaudRate);
            machine.CheckSerialPortConnectionEvent += new IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);    
        }

        /// <summary>
        /// 启动
        /// </summary>
        public override void Start()
        {

            // Either a live thread or a true Running flag ends the call, so a second Start does
            // not create a second polling loop.
            if (CollectDataThread != null && CollectDataThread.IsAlive)
                return;

            if (Running)
                return;
            // The machine is fetched again because Stop and the end of the loop dispose it or null
            // it. AbortIOComm is cleared because Stop sets it.
            machine = MeterControl.MeterInfo.MachineInstance;
            machine.AbortIOComm = false;
            CollectDataThread = new Thread(ReadModuleData);
            CollectDataThread.Name="DataPicker" + MeterControl.MeterInfo.SN;
            // As a background thread it does not keep the process alive on exit.
            CollectDataThread.IsBackground = true;
            CollectDataThread.Start();

            // Elapsed time from this moment becomes dSeconds, which the loop passes to UpdateUI.
            StartDateTime = DateTime.Now;

        }

        /// <summary>
        /// IO is aborted first so a blocking command returns, and then Running is cleared. The wait
        /// checks IsStop every 5 ms for about 100 ms and returns false if the loop has not
        /// finished. The machine is disposed either way, and any exception gives false.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                if (machine != null)
                {
                    //暂时阻断正在执行的通讯命令
                    machine.AbortIOComm = true;
                }
                bool IsSuccess = true;
                Running = false;
                DateTime _s1 = DateTime.Now;
                while (!IsStop)
                {
                    System.Threading.Thread.Sleep(5);
                    if ((DateTime.Now - _s1).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        IsSuccess = false;
                        break;
                    }
                }
                if (machine != null)
                {
                    machine.Dispose();
                }
                return IsSuccess;
            }
            catch {

                return false;
            }

        }
        #region 使用异步执行数据写入缓存中
        /// <summary>
        /// Runs through the delegate's BeginInvoke from the polling loop, so a sample enters the
        /// buffer a little after it is taken.
        /// </summary>
        public override void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                bufferPressureRows.Add(data);
            }
        }

        /// <summary>
        /// Waits up to 100 ms for the lock and returns null if it is not granted or the buffer is
        /// empty. Otherwise it returns all queued rows and empties the buffer: three queued rows
        /// come back as a list of three and leave none behind.
        /// </summary>
        public override List<BufferPressureData> SyncReadBuffer()
        {

            if (Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> RowsList = null;
                try
                {
                    // Returning inside the try still runs the finally block, so the lock is always
                    // released.
                    if (bufferPressureRows.Count == 0)
                        return RowsList;
                    RowsList = new List<BufferPressureData>();
                    RowsList.AddRange(bufferPressureRows.ToArray());
                    bufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(BufferLockObject);
                }
                return RowsList;
            }
            else
                return null;
        }
        #endregion

        #region 更换表头
        /// <summary>
        /// Runs when the loop reads a serial number that differs from the current gauge. It stops
        /// logging, removes the old device entry, adopts the new serial number and gauge type, then
        /// retries the range read. Any exception marks the meter offline, is logged and gives
        /// false.
        /// </summary>
        private bool ReplaceMeter(string serialNumber, Dictionary<SingleModuleInformation, string> pressure)
        {
            try
            {
		        MeterControl.LogFlag = false;//频繁切换表头时，正在记录的时候需要停止记录
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;



                MeterControl.MeterInfo.GaugeType = machine.GetSELVENOMachineType();

                int index = 0;
                while (true)
                {
                    // The index is checked before it is increased, so the loop makes at most four
                    // attempts (index 0 to 3), each followed by a 20 ms pause. It stops early once
                    // Range is non-empty.
                    if (index > 3)
                        break;
                    Gauge gauge = MeterControl.MeterInfo;
                    machine.ReadPressureRange(ref gauge);
                    machine.SetGuageType(ref gauge);
                    Thread.Sleep(20);

                    index++;
                    if (!string.IsNullOrEmpty(MeterControl.MeterInfo.Range))
                        break;
                }
                // Reached even if all four attempts leave Range empty. The meter is then shown
                // online, recollected and selected.
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.ReCollect();
                MeterControl.SelectMe();
                return true;
            }
            catch (Exception err)
            {
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                LogWrapper.Exception(err);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Both log timestamps share one DateTime.Now, and the counters return to zero, so the
        /// loop's measureID of 0 forces an immediate first sample.
        /// </summary>
        internal void NewLog()
        {
            LastLogDateTime = StartLogDateTime = DateTime.Now;
            Count = 0;
            MeasureID = 0;
            RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmss");
            // The interval in whole seconds as text. For example 0 h, 1 min and 30 s gives 90,
            // stored as "90".
            string logFreq = ((decimal)(CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60 + CollectSetting.IntervalSeconds)).ToString();
            BrareLia.DataAccess.LogIIRecord.Instance.Add(RecordID, RecordName, StartLogDateTime, logFreq,
                MeterControl.MeterInfo, "3", "", "", "");

            // Only modules that are both working and selected get a channel row and an alarm row.
            foreach (SingleModuleInformation smInfo in (MeterControl.MeterInfo as BrareLia.BizLogic.GaugeWithMultiModule).DeviceModules)
            {
                if (!smInfo.IsWorking || !smInfo.IsSelected)
                    continue;

                // Range bounds are rounded to four decimal places before they are stored.
                double lowRange = Math.Round(smInfo.Down, 4);
                double upRange = Math.Round(smInfo.Up, 4);
                string fUnit = smInfo.UnitShow;
                BrareLia.DataAccess.ADT760ChannelInfo.Instance.Add(smInfo.Type.ToString(), RecordID, fUnit,
                                                                  RecordID + smInfo.Type.ToString(), lowRange, 0, upRange);

                try
                {
                    // The INI flag is compared without case. "TRUE" or "FALSE" decide the result,
                    // and any other text shows the alarm. If the read or the lookup throws, the
                    // empty catch skips only this module's alarm row.
                    bool isshowalarm = true;
                    string isshowalarmstr = BrareLia.Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.AlarmFilePath, MeterControl.MeterInfo.SN + smInfo.Type.ToString(), "IsShowAlarmInDataShow");
                    if (isshowalarmstr.ToUpper().Equals("TRUE"))
                    {
                        isshowalarm = true;
                    }
                    else if (isshowalarmstr.ToUpper().Equals("FALSE"))
                    {
                        isshowalarm = false;
                    }
                    else
                    {
                        isshowalarm = true;
                    }
                    if (isshowalarm)
                    {
                        double? up = MeterControl.GetSingleModuleUserControlByModuleType(smInfo.Type).AlarmUp;
                        double? down = MeterControl.GetSingleModuleUserControlByModuleType(smInfo.Type).AlarmDown;
                        string fUnit2 = smInfo.UnitShow;

                        // Each bound is flagged active only when its alarm value is set.
                        bool isupstatus = (up != null) ? true : false;
                        bool isdownstatus = (down != null) ? true : false;
                        BrareLia.DataAccess.NewDSet.MultiChannelAlarm.Instance.Insert(smInfo.Type.ToString(), up, down, fUnit2, RecordID, isupstatus, isdownstatus);
                    }
                }
                catch
                {
                }
            }
        }
        
        #region 读取 模块数据
        /// <summary>
        /// 读取简略的模块数据函数
        /// </summary>
        public void ReadModuleData()
        {
            // These two flags are what Stop clears and waits on.
            Running = true;
            IsStop = false;
            bool isReplaceMeter = false;

            Dictionary<SingleModuleInformation, string> replaceMeterPressure = new Dictionary<SingleModuleInformation, string>();

            Dictionary<ModuleType, string> resultStringList = new Dictionary<ModuleType, string>();  //新规格显示

            int collectCount = 0;
            // The random source only adds jitter to sleep lengths.
            Random rd = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            // Through BeginInvoke, the buffer write runs off this thread, so a busy lock does not
            // stall polling.
            AsyncWriteDelegate asyncWrite = AsyncWrite;

            BrareLia.BizLogic.GaugeWithMultiModule gaugeMulti = MeterControl.MeterInfo as BrareLia.BizLogic.GaugeWithMultiModule;

            // The three flush times below throttle chart, partial and full UI refreshes
            // separately.
            Stopwatch timerCounter = Stopwatch.StartNew();
#region 更新界面显示方式
            DateTime lastFlushDateTime = DateTime.Now;
            DateTime lastFlushDateTime2 = DateTime.Now;
            DateTime lastFlushDateTime1 = DateTime.Now;
#endregion
            // Limits offline redraws while the gauge stays down.
            DateTime lastFlushDateTime3 = DateTime.Now;
            while (true)
            {
                Thread.Sleep(10);
                // Read again on every pass so the loop always works on the meter's current info
                // object.
                gaugeMulti = MeterControl.MeterInfo as BrareLia.BizLogic.GaugeWithMultiModule;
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

                    // Extra pacing depends on state. A pending replacement check waits 10 × 40–49
                    // ms, idle polling waits 4 × 25–49 ms and logging at an interval of 1 s or
                    // more waits 4 × 20–29 ms. Logging below 1 s adds no wait. Each step checks
                    // Running, so Stop is seen within one sleep.
                    if (isReplaceMeter)
                    {
                        for (int k = 0; k < 10; k++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rd.Next(40, 50));
                        }
                    }
                    else if (!MeterControl.LogFlag)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rd.Next(25, 50));
                        }
                    }
                    else if (MeterControl.LogFlag && CollectSetting.TotalIntervalSeconds >= 1)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rd.Next(20, 30));
                        }
                    }
                    // While the control is waiting, the whole pass is skipped after a 50 ms pause.
                    if (MeterControl.Waitting)
                    {
                        System.Threading.Thread.Sleep(50);
                        continue;
                    }

                    // With exactly one device online, the partial and full refresh intervals are
                    // halved below.
                    int onlineCount = MeterControl.MainForm.GetOnlineDeviceCounts();//获取当前界面上在线设备的数量

                    timerCounter = Stopwatch.StartNew();
                    if (MeterControl.LogFlag)
                    {
                        LogCount++;
                    }
                    else
                    {
                        LogCount = 0;
                    }
                    // A failed refresh is swallowed, and the pass goes on with whatever values the
                    // modules already hold.
                    try
                    {
                        (machine as IOComm.MPC2Machine).RefreshDeviceModulesValue(gaugeMulti.DeviceModules);
                    }
                    catch
                    {
                    }
                    // A gauge that is not working is drawn offline once, then at most every 0.5 s
                    // while isReplaceMeter stays set. The port is left open, logging stops, and
                    // the next working pass checks the serial number.
                    if (!gaugeMulti.IsWorking)
                    {
                        if (!isReplaceMeter || (DateTime.Now - lastFlushDateTime3).TotalSeconds > 0.5)
                            {
                                MeterControl.UpdateUI(true, false, false, 0, gaugeMulti);
                                lastFlushDateTime3 = DateTime.Now;
                                SetlineShow(false, false);
                            }
                        isReplaceMeter = true;
                        if (MeterControl.LogFlag) MeterControl.Log(false);
                        continue;
                    }

                    // First working pass after an outage. An empty serial number keeps
                    // isReplaceMeter set and retries. A different one triggers ReplaceMeter. The
                    // same one recollects and puts the meter back online.
                    if (isReplaceMeter)
                    {
                        string pressureSN = machine.ReadPressureCode();
                        if (String.IsNullOrEmpty(pressureSN))
                        {
                            continue;
                        }
                        if (!pressureSN.Equals(gaugeMulti.SN))
                        {
                            ReplaceMeter(pressureSN,replaceMeterPressure); 
                        }
                        else
                        {
                            MeterControl.ReCollect();
                            MeterControl.JustAlive = true;//重置量程
                            SetlineShow(true, true);
                        }
                        isReplaceMeter = false;
                        continue;
                    }

                    // JustAlive is cleared only when the chart refresh succeeds, so a failed
                    // refresh is retried on the next pass.
                    if (MeterControl.JustAlive)
                    {
                        try
                        {
                            MeterControl.RefreshMainFormChart(ModuleType.Inner_Pressure);
                            MeterControl.JustAlive = false;
                        }
                        catch
                        {
                        }
                    }

                    bool refreshalf = false;
                    bool refreshall = false;
                    bool refreshchart = false;
                    double dSeconds = (DateTime.Now - StartDateTime).TotalSeconds;
                    // Captured before the increment below, so zero still means no sample yet.
                    int ls_measureID = measureID;

                    collectCount++;
                    if (MeterControl.LogFlag)
                    {
                        (MeterControl.MeterInfo as BrareLia.BizLogic.GaugeWithMultiModule).IsLogging = true;
                    }
                    else
                    {
                        (MeterControl.MeterInfo as BrareLia.BizLogic.GaugeWithMultiModule).IsLogging = false;
                    }
                    // A sample is due while logging when the time since the last sample exceeds
                    // interval × LoggingIntervalFactor. It is also due when the interval is under
                    // 1 s and collectCount reaches interval × 10, or when no sample exists yet.
                    // For example a 0.5 s interval logs every 5 passes, and a 0 interval logs
                    // every pass.
                    if (MeterControl.LogFlag
                        && ((DateTime.Now - LastLogDateTime).TotalSeconds > (double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor
                        || (CollectSetting.TotalIntervalSeconds < 1 && collectCount >= CollectSetting.TotalIntervalSeconds * 10) || ls_measureID == 0))
                    {
                        LastLogDateTime = DateTime.Now;
                        collectCount = 0;

                        measureID++;

                        #region 记录数据传给logshow回放数据
                        string pressureValue_2 = "";//记录两路压力数据
                        string temperature = "";
                        #region 记录数据，增加记录多个模组数据
                        // Selected modules get their value and unit, or blank strings when not
                        // working or invalid. Unselected modules are left out.
                        Dictionary<ModuleType, string> resultStringList_2 = new Dictionary<ModuleType, string>();
                        Dictionary<ModuleType, string> unit_resultStringList_2 = new Dictionary<ModuleType, string>();
                        foreach (var item in gaugeMulti.DeviceModules)
                        {
                            if (item.IsSelected)
                            {
                                if (item.IsWorking && item.IsValid)
                                {

                                    resultStringList_2.Add(item.Type, item.ValueStringShow);
                                    unit_resultStringList_2.Add(item.Type, item.UnitShow);

                                }
                                else
                                {
                                    resultStringList_2.Add(item.Type, "");
                                    unit_resultStringList_2.Add(item.Type, "");
                                }
                            }
                           
                        }
                        #endregion

                        // The two pressure strings and the temperature string are passed as empty
                        // text.
                        BufferPressureData add = new BufferPressureData(RecordID, measureID,
                            gaugeMulti.RealValueString,
                            gaugeMulti.TargetUnit, gaugeMulti.RealTemperatureStr,
                            DateTime.Now, pressureValue_2, pressureValue_2, temperature, resultStringList_2, 
                            unit_resultStringList_2);
                        asyncWrite.BeginInvoke(add, null, null);

                        // For a timed test, logging stops once the time since StartLogDateTime
                        // reaches TotalSeconds. If only one device is supported, the main form's
                        // stop handler runs too.
                        if (!CollectSetting.NoSetTestTime)
                        {
                            double _TotalSeconds = (DateTime.Now - StartLogDateTime).TotalSeconds;

                            if (_TotalSeconds >= CollectSetting.TotalSeconds)
                            {
                                MeterControl.LogFlag = false;
                                if (MainForm.SupportMaxDeviceCounts == 1)
                                {
                                    MeterControl.MainForm.OnStopLog();
                                }
                            }
                        }

                    }
                    Thread.Sleep(rd.Next(10, 20));

                    #endregion
                    // Chart refresh comes after more than 0.5 s. Partial refresh comes after more
                    // than 1 s, and full refresh after more than 2 s. With one device online those
                    // two drop to 0.5 s and 1 s.
                    if ((DateTime.Now - lastFlushDateTime).TotalSeconds > 0.5)
                    {
                        refreshchart = true;
                        lastFlushDateTime = DateTime.Now;
                    }
                    if ((DateTime.Now - lastFlushDateTime2).TotalSeconds > 1 || onlineCount == 1 && (DateTime.Now - lastFlushDateTime2).TotalSeconds > 0.5)
                    {
                        refreshalf = true;
                        lastFlushDateTime2 = DateTime.Now;
                    }
                    if ((DateTime.Now - lastFlushDateTime1).TotalSeconds > 2 || onlineCount == 1 && (DateTime.Now - lastFlushDateTime1).TotalSeconds > 1)
                    {
                        refreshall = true;
                        lastFlushDateTime1 = DateTime.Now;
                    }

                    // While logging, each module gets the current LogCount before the UI update.
                    if (refreshchart || refreshalf || refreshall)
                    {
                        if (MeterControl.LogFlag)
                        {
                            foreach (SingleModuleInformation item in gaugeMulti.DeviceModules)
                            {
                                item.CollectCount = LogCount;
                            }
                        }
                        MeterControl.UpdateUI(refreshchart, refreshalf, refreshall, dSeconds, gaugeMulti);
                    }
                }
                catch (Exception err)
                {
                    // Errors are logged and the loop continues, unless the meter control has been
                    // disposed.
                    LogWrapper.Exception(err);    
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        break;
                    }

                }
            }

            // Cleanup detaches the status handler, disposes the machine and nulls it, and ignores
            // any errors. IsStop is set last, so Stop's wait ends only after this.
            try
            {
                if (machine != null)
                {
                    machine.CheckSerialPortConnectionEvent -= new IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
                    machine.Dispose();
                }
                machine = null;
            }
            catch
            {
            }
            IsStop = true;
        }
        #endregion

        #region 设置当前   表盘状态
        /// <summary>
        /// Online sets the status and label and enables the control. Offline can also close the
        /// comm port (the default), shows offline values, disables the control and stops any
        /// logging.
        /// </summary>
        public void SetlineShow(bool IsOnline,bool IsClose=true)
        {
            if (IsOnline)
            {
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.RefreshDeviceStateLable(LangService.Resources[MeterStatus.Online.ToString()]);
                MeterControl.SetThisEnableFales(true);
            }
            else
            {
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                if (IsClose)
                {
                    try
                    {
                        (machine as MPC2Machine).DeviceInstance.CommInstance.Close();
                    }
                    catch { }
                }
                MeterControl.RefreshDeviceStateLable(LangService.Resources[MeterStatus.Offline.ToString()]);
                MeterControl.SetOfflinValueShow();
                MeterControl.SetThisEnableFales(false);
                if (MeterControl.LogFlag) MeterControl.Log(false);
            }
        }
        #endregion

        /// <summary>
        /// Matches AsyncWrite so the loop can queue buffer writes with BeginInvoke.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
    }
}
