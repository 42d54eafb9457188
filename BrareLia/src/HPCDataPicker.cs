/*
 * Runs a background polling loop for one multi-module pressure gauge, keeps its meter control's
 * online/offline display in step with the device, and produces timed log rows. Start launches
 * ReadModuleData on a thread, and Stop ends it by clearing Running and waiting on IsStop. While
 * LogFlag is set, each logged row goes into a locked buffer through AsyncWrite, and SyncReadBuffer
 * takes the buffered rows out. When the gauge stops working, the loop switches to reading the
 * pressure code, then either swaps in a newly attached meter or resumes the old one. NewLog must
 * run before logging begins, because it sets RecordID, the start time and the channel and alarm
 * records.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using BrareLia.Module;

namespace BrareLia
{
    public class HPCDataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// Counts loop passes made while the meter control is logging and drops back to 0
        /// otherwise; on UI refreshes during logging it is copied into every module's CollectCount.
        /// </summary>
        public int LogCount = 0;
        public Dictionary<BizLogic.ModuleType, int> BeforeTypeAndCount = new Dictionary<BizLogic.ModuleType, int>();
        public bool ControlModuleChange = false;
        public List<BrareLia.BizLogic.ModuleType> ChangeUnitModules = new List<BizLogic.ModuleType>();

        private System.Threading.Thread CollectDataThread;
        public bool unitChanged = false;
        public bool IsFirstTime = true;
        public bool IsFirstTime2 = true;

        #region AsyncWrite

        /// <summary>
        /// Logged rows waiting to be collected; every access goes through BufferLockObject.
        /// </summary>
        private List<BrareLia.BufferPressureData> bufferPressureRows = new List<BrareLia.BufferPressureData>();
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        private Object BufferLockObject = new object();
        #endregion

        #region conrtol property
        public IOComm.MachineBase machine { get; set; }
        public Configuration.CollectionSetting CollectSetting { get; set; }
        private int _BaudRate = 9600;
        /// <summary>
        /// Only stores the rate; ModifyBaudRate is what passes it to the machine.
        /// </summary>
        public int BaudRate
        {
            get { return _BaudRate; }
            set
            {
                if (_BaudRate == value)
                    return;

                _BaudRate = value;
            }
        }
        private Model.ChartStyle _ChartStyle = Model.ChartStyle.AutoScale;
        public Model.ChartStyle ChartStyle
        {
            get { return _ChartStyle; }
            set { _ChartStyle = value; }
        }

        private bool _IsReocrdName = false;
        public bool IsRecordName
        {
            get { return _IsReocrdName; }
            set { _IsReocrdName = value; }
        }
        private int measureID = 0;
        public int MeasureID
        {
            get { return measureID; }
            set { measureID = value; }
        }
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

        public DateTime LastLogDateTime { get; set; }


        public UcMeterHPC MeterControl { get; set; }


        /// <summary>
        /// Set by the polling thread when it starts; Stop clears it, and the loop and its pause
        /// steps check it to exit early.
        /// </summary>
        public Boolean Running { get; set; }

        /// <summary>
        /// True whenever no polling loop is active; Stop polls it to learn that ReadModuleData has
        /// finished its cleanup.
        /// </summary>
        public Boolean IsStop { get; set; }

        #endregion

        /// <summary>
        /// IsStop starts true, so a Stop before any Start returns true without waiting.
        /// </summary>
        public HPCDataPicker(UcMeterHPC meter)
        {
            MeterControl = meter;
            Running = false;
            IsStop = true;
            machine = meter.MeterInfo.MachineInstance;
        }

        #region communication method
        /// <summary>
        /// Mirrors the USB client's attached state; a detach goes through SetlineShow with closing
        /// enabled, so the client is closed as well as shown offline. Failures are logged, not
        /// thrown.
        /// </summary>
        public override void usb_OnDeviceChanged(object sender, EventArgs e)
        {
            try
            {
                if (((machine as BrareLia.IOComm.HPCMachine).DeviceInstance).CommInstance != null)
                {
                    SetlineShow((((machine as BrareLia.IOComm.HPCMachine).DeviceInstance).CommInstance as Selbera.Comm.Core.iUsbClient).Client.IsAttached, true);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Sets the meter status from a connection check; only a reply to the ":R:MRMD:" command
        /// gets its content inspected, while other commands and empty texts rely on
        /// ConnectionState.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(BrareLia.IOComm.CheckSerialPortConnectionEventArgs args)
        {
            if (!string.IsNullOrEmpty(args.CommandText) && !string.IsNullOrEmpty(args.ReturnValue))
            {
                if (args.CommandText.Contains(":R:MRMD:"))
                {
                    // The resolved reply must split on ':' into at least two non-empty parts, for
                    // example "A:B", to count as online; otherwise the meter is marked offline and
                    // the machine is disposed.
                    var str = machine.ResolveMessage(args.ReturnValue, ":MRMD:", 0, 2);
                    string[] tt=str.Split(':');
                    if (tt.Length>=2&&tt[0].Length!=0&&tt[1].Length!=0)
                    {
                        this.MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Online;
                    }
                    else
                    {
                        this.MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                        machine.Dispose();
                    }
                }else
                    this.MeterControl.MeterInfo.Status = args.ConnectionState ? BizLogic.MeterStatus.Online : BizLogic.MeterStatus.Offline;
            }
            else
                this.MeterControl.MeterInfo.Status = args.ConnectionState ? BizLogic.MeterStatus.Online : BizLogic.MeterStatus.Offline;
        }

        /// <summary>
        /// The handler is detached while the machine changes rate and attached again afterwards, so
        /// events raised during the change do not reach it, and a single subscription remains.
        /// </summary>
        public override void ModifyBaudRate()
        {
            machine.CheckSerialPortConnectionEvent -= new BrareLia.IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            machine.ModifyBaudRate(this.BaudRate);
            machine.CheckSerialPortConnectionEvent += new BrareLia.IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }
        #endregion

        /// <summary>
        /// Skips the call if the thread is alive or Running is set, then takes the current machine
        /// from the meter info and clears AbortIOComm so its I/O is allowed again.
        /// </summary>
        public override void Start()
        {
            //start thread to read the module data
            if (CollectDataThread != null && CollectDataThread.IsAlive) return;
            if (Running) return;
            machine = MeterControl.MeterInfo.MachineInstance;
            machine.AbortIOComm = false;
            CollectDataThread = new Thread(new ThreadStart(ReadModuleData));
            CollectDataThread.Name = "DataPicker" + MeterControl.MeterInfo.SN;
            // As a background thread, the loop does not keep the process alive on exit.
            CollectDataThread.IsBackground = true;
            CollectDataThread.Start();
            StartDateTime = DateTime.Now;
        }

        /// <summary>
        /// Sets AbortIOComm so pending I/O can end, then waits up to about 100 ms for the loop to
        /// set IsStop; on timeout it returns false. The machine is disposed either way, and any
        /// exception also returns false.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                if (machine != null)
                {
                    machine.AbortIOComm = true;
                }
                bool result = true;
                Running = false;
                DateTime dtnow = System.DateTime.Now;
                while (IsStop == false)
                {
                    System.Threading.Thread.Sleep(5);
                    if ((System.DateTime.Now - dtnow).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        result = false;
                        break;
                    }
                }
                if (machine != null)
                {
                    machine.Dispose();
                }
                return result;
            }
            catch
            {
                return false;
            }
        }

        public override void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                bufferPressureRows.Add(data);
            }
        }

        /// <summary>
        /// Waits at most 100 ms for the lock and returns null if it is not obtained or if nothing
        /// is buffered; otherwise it returns a snapshot of the rows and empties the buffer, so each
        /// row is handed out once.
        /// </summary>
        public override List<BufferPressureData> SyncReadBuffer()
        {
            if (System.Threading.Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> rows = null;
                try
                {
                    if (bufferPressureRows.Count == 0) return rows;
                    rows = new List<BufferPressureData>();
                    rows.AddRange(this.bufferPressureRows.ToArray());
                    bufferPressureRows.Clear();
                }
                finally
                {
                    System.Threading.Monitor.Exit(BufferLockObject);
                }
                return rows;
            }
            else
                return null;
        }

        /// <summary>
        /// Takes on a different device serial number: stops logging, removes the old device entry,
        /// stores the new SN and gauge type, then reads range and gauge type until Range is set.
        /// </summary>
        private bool ReplaceMeter(string serialNumber, Dictionary<BizLogic.SingleModuleInformation, string> pressure)
        {
            try
            {
                this.MeterControl.LogFlag = false;

                MeterControl.RemoveDevice(serialNumber);

                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.GaugeType = machine.GetSELVENOMachineType();
                int t = 0;
                while (true)
                {

                    // t runs 0..3 before this break, so range and type are read at most four
                    // times, with 20 ms between attempts.
                    if (t > 3) break;
                    var g = this.MeterControl.MeterInfo;
                    machine.ReadPressureRange(ref g);
                    machine.SetGuageType(ref g);
                    System.Threading.Thread.Sleep(20);
                    t++;
                    if (!string.IsNullOrEmpty(this.MeterControl.MeterInfo.Range))
                        break;

                }
                // Online is set even when Range is still empty after the retries; only an
                // exception marks the meter offline and returns false.
                MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Online;
                MeterControl.ReCollect();
                MeterControl.SelectMe();
                return true;

            }
            catch (Exception ex)
            {
                MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Starts a new recording: resets Count and MeasureID, builds RecordID from the serial
        /// number and the start time to the millisecond, and writes the record, channel rows and
        /// alarm limits.
        /// </summary>
        internal void NewLog()
        {
            this.LastLogDateTime = this.StartLogDateTime = System.DateTime.Now;
            //以资产序列号+时间（SerialNumber+yyyyMMddHHmmssfff）作为此次记录编号。
            this.Count = 0;
            this.MeasureID = 0;
            this.RecordID = this.MeterControl.MeterInfo.SN + "_" + this.StartLogDateTime.ToString("yyyyMMddHHmmssfff");
            // The interval is turned into seconds, e.g. 1 h, 2 min and 3 s give 3600 + 120 + 3 =
            // "3723".
            string totalSeconds = ((decimal)(this.CollectSetting.IntervalHours * 3600 + this.CollectSetting.IntervalMinutes * 60) + this.CollectSetting.IntervalSeconds).ToString();
            DataAccess.LogIIRecord.Instance.Add(this.RecordID, this.RecordName, this.StartLogDateTime, totalSeconds, this.MeterControl.MeterInfo, "3", "", "", "");
            // Only modules that are both working and selected get a channel row and alarm entry.
            foreach (var m in (this.MeterControl.MeterInfo as BizLogic.GaugeWithMultiModule).DeviceModules)
            {
                if (!m.IsWorking || !m.IsSelected)
                    continue;
                double dRow = Math.Round((double)m.Down, 4);
                double uRow = Math.Round((double)m.Up, 4);
                string unit = m.UnitShow;

                DataAccess.ADT760ChannelInfo.Instance.Add(m.Type.ToString(), this.RecordID, unit, this.RecordID + m.Type.ToString(), dRow, 0, uRow);
                
                try
                {
                    bool IsShowAlarmInDataShow = true;

                    // The INI flag is compared without regard to case; "FALSE" is the only value
                    // that suppresses the alarm entry, so a missing or other value leaves it
                    // shown.
                    string isShowStr = Base.Utilities.ReadINIValue(Base.GlobalParameters.AlarmFilePath, this.MeterControl.MeterInfo.SN + m.Type.ToString(), "IsShowAlarmInDataShow");
                    if (isShowStr.ToUpper().Equals("TRUE"))
                    {
                        IsShowAlarmInDataShow = true;
                    }
                    else if (isShowStr.ToUpper().Equals("FALSE"))
                    {
                        IsShowAlarmInDataShow = false;
                    }
                    else
                    {
                        IsShowAlarmInDataShow = true;
                    }

                    if (IsShowAlarmInDataShow)
                    {
                        double? aup =this.MeterControl.GetSingleModuleUserControlByModuleType(m.Type).AlarmUp;
                        double? adown = this.MeterControl.GetSingleModuleUserControlByModuleType(m.Type).AlarmDown;
                        string alarmUnit = m.UnitShow;

                        // Each alarm side counts as on exactly when the module control has a limit
                        // for it.
                        bool upIsOn = aup.HasValue? true :false;
                        bool downIsOn = adown.HasValue? true : false;
                        DataAccess.NewDSet.MultiChannelAlarm.Instance.Insert(m.Type.ToString(), aup, adown, alarmUnit, RecordID, upIsOn, downIsOn);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Thread body: each pass pauses, refreshes module values, handles offline and reconnect
        /// states, logs a row when due, and raises UI refreshes at set rates until Running is
        /// cleared or the control is disposed.
        /// </summary>
        public void ReadModuleData()
        {
            this.Running = true;
            this.IsStop = false;
            bool forceToReadPressure = false;
            Dictionary<BrareLia.BizLogic.SingleModuleInformation, string> aPressure = new Dictionary<BrareLia.BizLogic.SingleModuleInformation, string>();
            Dictionary<BrareLia.BizLogic.ModuleType, string> aUnit = new Dictionary<BrareLia.BizLogic.ModuleType, string>();
            int elapsedSeconds = 0;
            // The seed is the square of the current millisecond and only shapes the random pause
            // lengths.
            Random _rnd = new Random(System.DateTime.Now.Millisecond * System.DateTime.Now.Millisecond);

            var write = new AsyncWriteDelegate(AsyncWrite);
            var realMeter = this.MeterControl.MeterInfo as BizLogic.GaugeWithMultiModule;


            System.Diagnostics.Stopwatch stopwatch = System.Diagnostics.Stopwatch.StartNew();
            DateTime lastUpdateMti = System.DateTime.Now;
            DateTime lastSecondUpdate = System.DateTime.Now;
            DateTime lastPressSecondUpdate = System.DateTime.Now;
            DateTime lastOffLineUpdate = System.DateTime.Now;
            while (true)
            {
                System.Threading.Thread.Sleep(10);
                realMeter = this.MeterControl.MeterInfo as BizLogic.GaugeWithMultiModule;
                try
                {
                    if (this.MeterControl.IsDisposed)
                    {
                        break;
                    }
                    if (!Running)
                    {
                        break;
                    }


                    // Pause length depends on state: after the device went offline, 10 sleeps of
                    // 40–49 ms; while not logging, 4 sleeps of 25–49 ms; while logging with an
                    // interval of at least 1 s, 4 sleeps of 20–29 ms; logging with a shorter
                    // interval gets no extra pause. Each sleep checks Running first.
                    if (forceToReadPressure)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(_rnd.Next(40, 50));
                        }
                    }
                    else if (!this.MeterControl.LogFlag)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(_rnd.Next(25, 50));
                        }
                    }
                    else if (this.MeterControl.LogFlag && this.CollectSetting.TotalIntervalSeconds >= 1)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(_rnd.Next(20, 30));
                        }
                    }

                    // While the meter control is waiting, the pass does no device I/O at all.
                    if (this.MeterControl.Waitting)
                    {
                        System.Threading.Thread.Sleep(50);
                        continue;
                    }
                    int onLineCount = MeterControl.MainForm.GetOnlineDeviceCounts();
                    stopwatch = System.Diagnostics.Stopwatch.StartNew();
                    if (this.MeterControl.LogFlag)
                    {
                        LogCount++;
                    }
                    else
                    {
                        LogCount = 0;
                    }
                    // A failed value refresh is ignored; the IsWorking check below decides what
                    // happens next.
                    try
                    {
                        (machine as BrareLia.IOComm.HPCMachine).RefreshDeviceModulesValue(realMeter.DeviceModules);
                    }
                    catch { }

                    // Offline pass: the offline UI update runs on the first such pass and
                    // afterwards at most every 0.5 s; logging is stopped and the next working pass
                    // must identify the device again.
                    if (!realMeter.IsWorking)
                    {
                        if (!forceToReadPressure || (DateTime.Now - lastOffLineUpdate).TotalSeconds > 0.5)
                        {
                            this.MeterControl.UpdateUI(true, false, false, 0, realMeter);
                            lastOffLineUpdate = DateTime.Now;
                            this.SetlineShow(false, false);
                        }
                        forceToReadPressure = true;
                        if (this.MeterControl.LogFlag)
                            this.MeterControl.Log(false);
                        continue;
                    }


                    // Reconnect pass: an empty pressure code means no answer, so the pass is
                    // retried; a different code is handled as a replaced meter, while the same
                    // code resumes the current one and marks it just alive.
                    if (forceToReadPressure)
                    {
                        string strPressureCode = machine.ReadPressureCode();
                        if (string.IsNullOrEmpty(strPressureCode))
                        {


                            continue;
                        }
                        if (!strPressureCode.Equals(realMeter.SN))
                        {
                            ReplaceMeter(strPressureCode, aPressure);
                        }
                        else
                        {
                            this.MeterControl.ReCollect();
                            MeterControl.JustAlive = true;
                            SetlineShow(true);
                        }
                        forceToReadPressure = false;
                        continue;
                    }
                    // After a reconnect, the inner pressure chart is redrawn once; JustAlive stays
                    // set, so the redraw is retried on later passes until it succeeds.
                    if (this.MeterControl.JustAlive)
                    {
                        try
                        {
                            this.MeterControl.RefreshMainFormChart(BizLogic.ModuleType.Inner_Pressure);
                            this.MeterControl.JustAlive = false;
                        }
                        catch { }
                    }
                    bool softRefresh = false, smallRefresh = false, largeRefresh = false;
                    double dt2 = (System.DateTime.Now - this.StartDateTime).TotalSeconds;
                    // The id is captured before the increment, so the first row of a recording
                    // carries measure id 0.
                    int localMeasureId = this.measureID;
                    elapsedSeconds++;
                    if (this.MeterControl.LogFlag)
                    {
                        (this.MeterControl.MeterInfo as BrareLia.BizLogic.GaugeWithMultiModule).IsLogging = true;
                    }
                    else
                    {
                        (this.MeterControl.MeterInfo as BrareLia.BizLogic.GaugeWithMultiModule).IsLogging = false;
                    }
                    if (this.MeterControl.LogFlag)
                    {
                        //wait until the interval since the last log has passed
                        while (((System.DateTime.Now - this.LastLogDateTime).TotalSeconds) < (double)this.CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor && localMeasureId != 0)
                        {
                            System.Threading.Thread.Sleep(10);
                        }

                        // The mark advances by a fixed step rather than to the current time, so
                        // lateness from a slow pass does not accumulate in the schedule.
                        LastLogDateTime = LastLogDateTime.AddSeconds((double)this.CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);
                        elapsedSeconds = 0;
                        this.measureID++;
                        string usbRow = "";
                        string tempRow = "";
                        string uRow = "";
                        Dictionary<BizLogic.ModuleType, string> pr = new Dictionary<BizLogic.ModuleType, string>();
                        Dictionary<BizLogic.ModuleType, string> ur = new Dictionary<BizLogic.ModuleType, string>();
                        // Each selected module yields one value and one unit entry, left empty
                        // when it is not working or not valid; the types must be unique, since
                        // Dictionary.Add throws on a repeated key and the outer catch then logs
                        // it.
                        foreach (BizLogic.SingleModuleInformation m in (realMeter as BizLogic.GaugeWithMultiModule).DeviceModules)
                        {
                            if (m.IsSelected)
                            {
                                if (m.IsWorking && m.IsValid)
                                {
                                    pr.Add(m.Type, m.ValueStringShow);//add string is not real value
                                    ur.Add(m.Type, m.UnitShow);
                                }
                                else
                                {
                                    pr.Add(m.Type, "");
                                    ur.Add(m.Type, "");
                                }
                            }
                        }

                        var logMessage = new BufferPressureData(this.RecordID, localMeasureId,
                                               realMeter.RealValueString,
                                               realMeter.TargetUnit,
                                               realMeter.RealTemperatureStr, DateTime.Now, usbRow, tempRow, uRow, pr, ur);

                        // The row goes into the buffer through AsyncWrite on another thread, so
                        // this loop does not wait on BufferLockObject.
                        write.BeginInvoke(logMessage, null, null);

                        // When a test time is set, logging ends once the time since the start
                        // reaches TotalSeconds; the main form is told to stop only when it
                        // supports a single device.
                        if (!this.CollectSetting.NoSetTestTime)
                        {
                            double avg = (DateTime.Now - this.StartLogDateTime).TotalSeconds;
                            if (avg >= this.CollectSetting.TotalSeconds)
                            {
                                this.MeterControl.LogFlag = false;
                                if (MainForm.SupportMaxDeviceCounts == 1)
                                    this.MeterControl.MainForm.OnStopLog();
                            }
                        }
                    }
                    System.Threading.Thread.Sleep(_rnd.Next(10, 20));
                    // Three refresh tiers: small after more than 0.5 s, soft after more than 1 s,
                    // large after more than 2 s; with only one device online the soft and large
                    // tiers refresh twice as often.
                    if ((System.DateTime.Now - lastUpdateMti).TotalSeconds > 0.5)
                    {
                        smallRefresh = true;
                        lastUpdateMti = System.DateTime.Now;
                    }
                    if ((System.DateTime.Now - lastPressSecondUpdate).TotalSeconds > 1 || (onLineCount == 1 && (System.DateTime.Now - lastPressSecondUpdate).TotalSeconds > 0.5))
                    {
                        softRefresh = true;
                        lastPressSecondUpdate = System.DateTime.Now;
                    }
                    if ((System.DateTime.Now - lastSecondUpdate).TotalSeconds > 2 || (onLineCount == 1 && (System.DateTime.Now - lastSecondUpdate).TotalSeconds > 1))
                    {
                        largeRefresh = true;
                        lastSecondUpdate = System.DateTime.Now;
                    }
                    if (smallRefresh || softRefresh || largeRefresh)
                    {
                        if (this.MeterControl.LogFlag)
                        {
                            foreach (var m in realMeter.DeviceModules)
                            {
                                m.CollectCount = LogCount;
                            }
                        }
                        this.MeterControl.UpdateUI(smallRefresh, softRefresh, largeRefresh, dt2, realMeter);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    // An exception ends the loop only if the control is disposed; otherwise the
                    // next pass continues normally.
                    if (this.MeterControl != null && this.MeterControl.IsDisposed)
                    {
                        break;
                    }
                }
            }
            // Cleanup after the loop: both event handlers are detached, the machine is disposed
            // and the reference cleared; IsStop is set last so that Stop returns only after this
            // has run.
            try
            {
                if (machine != null)
                {
                    this.machine.CheckSerialPortConnectionEvent -= new BrareLia.IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
                    ((machine as BrareLia.IOComm.HPCMachine).DeviceInstance.CommInstance as Selbera.Comm.Core.iUsbClient).Client.OnDeviceChanged -= new System.EventHandler<System.EventArgs>(this.usb_OnDeviceChanged);
                    this.machine.Dispose();
                }
                machine = null;
            }
            catch { }
            IsStop = true;
        }

        /// <summary>
        /// Online sets the status, label and enabled state; offline also closes the client when
        /// IsClose is true, shows offline values, disables the control and ends any active logging.
        /// </summary>
        public void SetlineShow(bool IsOnline, bool IsClose = true)
        {
            if (IsOnline)
            {
                this.MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Online;
                MeterControl.RefreshDeviceStateLable(LangService.Resources[BizLogic.MeterStatus.Online.ToString()]);
                MeterControl.SetThisEnableFales(true);
            }
            else
            {
                this.MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                if (IsClose)
                {
                    try
                    {
                        ((machine as BrareLia.IOComm.HPCMachine).DeviceInstance.CommInstance as Selbera.Comm.Core.IClient).Close();
                    }
                    catch
                    {
                    }
                }
                MeterControl.RefreshDeviceStateLable(LangService.Resources[BizLogic.MeterStatus.Offline.ToString()]);
                MeterControl.SetOfflinValueShow();
                MeterControl.SetThisEnableFales(false);
                if (this.MeterControl.LogFlag)
                    this.MeterControl.Log(false);
            }
        }
    }
}
