/*
 * Runs one background acquisition thread per meter control. Start launches ReadPressure on a
 * background thread: it opens the port, waits in AdvanceReadMeasure for the first reply shaped
 * like value:unit, then loops in CycleReadMeasure until Running is cleared or the control is
 * disposed, and finally DeviceChange detaches handlers and disposes the machine before IsStop is
 * set. Each cycle delays, reads, validates (AdjustLogic), recovers from offline (OfflineToOnline),
 * handles unit changes (ReCollectData), and only then saves a row and refreshes the UI; any step
 * returning false skips the rest of that cycle. Saved rows pass through WriteDelegate into
 * BufferPressureRows under BufferLockObject, and SyncReadBuffer drains them. Log must run before
 * logging starts so RecordID and StartLogDateTime are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.IOComm;
using BrareLia.Model;
using Selbera.Comm.Core;
using Selbera.Domain.Thermology;
using BrareLia.Module;

namespace BrareLia
{
    public class SingleDataPickerBase : DataPickerBase
    {
        /// <summary>
        /// Set by AdjustLogic once more than three bad readings in a row arrive, cleared by
        /// OfflineToOnline; while true, DelayTime uses its longest wait.
        /// </summary>
        public bool meterOffline = false;
        /// <summary>
        /// Count of invalid readings; AdjustLogic resets it to 0 as soon as a reply has the
        /// value:unit shape.
        /// </summary>
        public int NoValueTimes = 0;
        /// <summary>
        /// Incremented once per DisplayMeasureChar call.
        /// </summary>
        public int readSeconds = 0;
        /// <summary>
        /// Read by DisplayMeasureChar; when it equals 1 the full and thumbnail chart refresh
        /// intervals are halved.
        /// </summary>
        public int onlineCounts = 0;
        /// <summary>
        /// Raw gauge reply, expected as value:unit; AdjustLogic rejects it when empty, without a
        /// colon or shorter than two characters.
        /// </summary>
        public string pressure;
        /// <summary>
        /// Built by UpdateMeasureValue as a value rounded to two decimals, a colon and the unit
        /// symbol.
        /// </summary>
        public string temperature;
        public string atmosphere;
        public string electricity;
        /// <summary>
        /// AdjustLogic splits pressure on ':' into this list; index 0 is the value text and index 1
        /// the unit alias read by ReCollectData.
        /// </summary>
        public List<string> pressureData = new List<string>();

        /// <summary>
        /// Seeded with the square of the current millisecond (0 to 998001); supplies the jittered
        /// sleeps in DelayTime and DisplayMeasureChar.
        /// </summary>
        public System.Random rand = new System.Random(System.DateTime.Now.Millisecond * System.DateTime.Now.Millisecond);
        /// <summary>
        /// Guards BufferPressureRows between the WriteDelegate writers and SyncReadBuffer.
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();
        /// <summary>
        /// Rows waiting to be collected; appended by WriteDelegate and emptied by SyncReadBuffer.
        /// </summary>
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();
        public SingleDataPickerBase() { }
        /// <summary>
        /// Last row handed to WriteDelegate; SaveMeasureValue schedules the next write from its
        /// Date, and SetInitPickPara clears it.
        /// </summary>
        public override BufferPressureData LastLogData { get ; set ; }
        /// <summary>
        /// Newest sample taken while logging, written or not; SaveMeasureValue may clone it into a
        /// row stamped at the scheduled time.
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }
        /// <summary>
        /// Holds the same meter object as MeterControl when built through the UcMeterDPG
        /// constructor.
        /// </summary>
        public BrareLia.Module.UcMeterBase Body { get; set; }
        public BrareLia.IOComm.MachineBase MachineInstance
        {
            get;set;
        }
        public BrareLia.Module.UcMeterDPG MeterControl { get; set; }
        /// <summary>
        /// Assigned in ReadPressure and called with BeginInvoke from SaveMeasureValue, so rows are
        /// added to the buffer off the acquisition thread.
        /// </summary>
        public virtual AsyncWriteDelegate WriteDelegate
        {
            get; set;
        }
        public System.DateTime lastUpdateTextDateTime = System.DateTime.Now;     //最後一次刷新文字值
        public System.DateTime lastUpdateAllChartDateTime = System.DateTime.Now; //最後一次刷新全部圖表
        public System.DateTime lastUpdateAbbrChartDateTime = System.DateTime.Now; //最後一次刷新略圖
        /// <summary>
        /// Updated when AdjustLogic first marks the meter offline, or again if more than 0.3 s have
        /// passed since the last update.
        /// </summary>
        public System.DateTime lastUpdateExceptionTextDateTime = System.DateTime.Now;
        #region Delegate

        public delegate void AsyncWriteDelegate(BufferPressureData pRow);

        #endregion

        /// <summary>
        /// Starts in the stopped state (Running false, IsStop true) so Stop returns at once before
        /// Start, takes the machine from the meter's info, subscribes to its connection-check event
        /// and loads the offline-logging option.
        /// </summary>
        public SingleDataPickerBase(UcMeterDPG meter)
        {
            this.Body = meter;
            this.MeterControl = meter;
            this.Running = false;
            this.IsStop = true;

            this.MachineInstance = meter.MeterInfo.MachineInstance;
            MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);

            this.GaugeInstance = meter.MeterInfo;
            this.ReadIsStopLogOffline();
        }

        #region IsStopLogOffline
        /// <summary>
        /// Any INI value other than "true", in any letter case, leaves IsStopLogOffline false.
        /// </summary>
        public virtual void ReadIsStopLogOffline()
        {
            string isStop = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "OfflineSetting", "IsStopLogOffline");
            if (isStop.ToLower().Equals("true"))
            {
                this.IsStopLogOffline = true;
            }
            else
            {
                this.IsStopLogOffline = false;
            }
        }
        #endregion

        #region >>>Replace Gauge and reset
        /// <summary>
        /// Re-binds the control to a different gauge on the same connection: stops logging, removes
        /// the device entry for serialNumber, updates SN, pressure and gauge type, reads the range,
        /// then marks it online, re-collects and selects it. Returns true on success; on any
        /// exception marks the meter offline, logs and returns false.
        /// </summary>
        public virtual bool ReplaceMeter(string serialNumber, string pressure)
        {
            try
            {
                //停止記錄函數
                MeterControl.LogFlag = false;
                //刪除數據庫中SN的設置
                MeterControl.RemoveDevice(serialNumber);
                //更新畫面上的顯示
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.RealPressure = pressure;
                MeterControl.MeterInfo.GaugeType = this.MachineInstance.GetSELVENOMachineType();

                //短時間多次設置量程可能會失敗
                int count = 0;
                while (true)
                {
                    // The check comes before the read, so the body runs at most four times (count
                    // 0 to 3, about 80 ms of sleeps), stopping earlier as soon as Range is filled.
                    if (count > 3)
                    {
                        break;
                    }
                    // g refers to the control's MeterInfo and is passed by ref to both the range
                    // read and the gauge-type set.
                    var g = MeterControl.MeterInfo;
                    MachineInstance.ReadPressureRange(ref g);
                    MachineInstance.SetGuageType(ref g);
                    System.Threading.Thread.Sleep(20);
                    count++;
                    if (!string.IsNullOrEmpty(MeterControl.MeterInfo.Range)) break;
                }
                //重新採集
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.ReCollect();
                LogWrapper.Debug("  MeterControl.ReCollect,882");
                //重新選取
                MeterControl.SelectMe();
                return true;
            }
            catch (System.Exception ex)
            {
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                LogWrapper.Exception(ex);
                return false;
            }
        }
        #endregion

        #region Start(), Stop(), Log()
        /// <summary>
        /// Does nothing if the acquisition thread is alive or Running is set; Running is only set
        /// inside ReadPressure, so the IsAlive test covers the gap right after a thread starts.
        /// </summary>
        public override void Start()
        {
            LogWrapper.Info("Start collecting data......");
            if (this.CollectDataThread != null && this.CollectDataThread.IsAlive)
            {
                return;
            }
            if (Running) { return; }
            // Re-read from the meter info because Stop disposes the machine and DeviceChange sets
            // this property to null.
            this.MachineInstance = MeterControl.MeterInfo.MachineInstance;
            this.MachineInstance.AbortIOComm = false;
            this.CollectDataThread = new System.Threading.Thread(ReadPressure);
            this.CollectDataThread.Name = "DataPicker" + MeterControl.MeterInfo.SN;
            // A background thread does not keep the process alive at exit.
            this.CollectDataThread.IsBackground = true;
            this.CollectDataThread.Start();
            StartDateTime = System.DateTime.Now;
        }

        /// <summary>
        /// Signals the thread and waits briefly for it. Returns true if IsStop became set within
        /// about 100 ms, false on timeout or exception; the machine is disposed in either of the
        /// first two cases.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                LogWrapper.Info("Stop collecting data......");

                if (this.MachineInstance != null)
                {
                    // Set before clearing Running so communication in progress can give up instead
                    // of the loop waiting for a reply.
                    this.MachineInstance.AbortIOComm = true;
                }
                bool IsSureStop = true;
                this.Running = false;

                System.DateTime start = System.DateTime.Now;
                // Polls every 5 ms; the thread sets IsStop only after its loop ends and
                // DeviceChange has run.
                while (!this.IsStop)
                {
                    Thread.Sleep(5);
                    if ((System.DateTime.Now - start).TotalMilliseconds > 100)
                    {
                        //一旦超出100毫秒, 就强制停止. 
                        LogWrapper.Debug("stop>100");
                        IsSureStop = false;
                        break;
                    }
                }

                if (this.MachineInstance != null)
                {
                    this.MachineInstance.Dispose();
                }
                return IsSureStop;
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Opens a new record for the logging run: resets Count, builds RecordID from SN, an
        /// underscore and the start time to milliseconds, then writes either a leak-test record or
        /// a normal record with optional alarm limits.
        /// </summary>
        public override void Log()
        {
            StartLogDateTime = System.DateTime.Now;
            this.Count = 0;
            RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");

            // Logging interval as whole seconds, e.g. 1 h 2 min 3 s gives "3723".
            string interval = (this.CollectSetting.IntervalHours * 3600 + this.CollectSetting.IntervalMinutes * 60 + this.CollectSetting.IntervalSeconds).ToString();
            string strP = string.Empty;
            string strT = string.Empty;
            if (this.MeterControl.IsLeakTest)//若是LeakTest
            {
                // The progress, result, UUT info and setting parts each get a new GUID in "N" form
                // (32 hex digits, no hyphens) and point back to the model through LeakModel_ID.
                BrareLia.Leak.LeakModel leakModel = new BrareLia.Leak.LeakModel();
                leakModel.ID = this.RecordID;
                BrareLia.Leak.LeakProgressData leakProgress = new BrareLia.Leak.LeakProgressData();
                leakProgress.ID = System.Guid.NewGuid().ToString("N");
                leakProgress.LeakModel_ID = leakModel.ID;
                leakProgress.LogStartTime = StartLogDateTime;
                // All four times start equal to the log start, with empty start and end values and
                // no leakage or rate yet.
                leakProgress.LogEndTime = StartLogDateTime;
                leakProgress.LeakStartTime = StartLogDateTime;
                leakProgress.LeakEndTime = StartLogDateTime;
                leakProgress.StartValue = "";
                leakProgress.EndValue = "";
                leakProgress.WaitTimeS = 0;
                leakModel.ProgressData = leakProgress;
                BrareLia.Leak.LeakResultData result = new BrareLia.Leak.LeakResultData();
                result.ID = System.Guid.NewGuid().ToString("N");
                result.LeakModel_ID = leakModel.ID;
                result.Leakage = null;
                result.LeakRate = null;
                leakModel.ResultData = result;
                BrareLia.Leak.LeakUUTInfo uutInfo = MeterControl.LeakUUTInfo;
                uutInfo.ID = System.Guid.NewGuid().ToString("N");
                uutInfo.LeakModel_ID = leakModel.ID;
                leakModel.UUTInfo = uutInfo;
                BrareLia.Leak.LeakSetting setting = MeterControl.LeakSetting;
                setting.ID = System.Guid.NewGuid().ToString("N");
                setting.LeakModel_ID = leakModel.ID;
                leakModel.Setting = setting;

                BrareLia.Leak.LeakDBHelper.CreateRecord(leakModel);
            }

            else //正常Recording
            {
                // strP and strT are passed as empty strings here.
                BrareLia.DataAccess.LogIIRecord.Instance.Add(RecordID, this.RecordName, StartLogDateTime, interval, this.MeterControl.MeterInfo, null, string.Empty, strP, strT);
                try
                {
                    bool IsAlarm = true;
                    // Per-serial-number alarm option; only "FALSE" in any case turns alarm saving
                    // off, and a missing or other value keeps it on.
                    string IsShowAlarmResult = BrareLia.Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.AlarmFilePath, MeterControl.MeterInfo.SN, "IsShowAlarmInDataShow");
                    if (IsShowAlarmResult.ToUpper().Equals("TRUE"))
                    {
                        IsAlarm = true;
                    }
                    else if (IsShowAlarmResult.ToUpper().Equals("FALSE"))
                    {
                        IsAlarm = false;
                    }
                    else
                    {
                        IsAlarm = true;
                    }

                    if (IsAlarm)
                    {
                        // An unset limit is stored as 0, and IsUp or IsDown records whether that
                        // limit really exists.
                        double AlarmUpper = (!MeterControl.AlarmUp.HasValue) ? 0 : MeterControl.AlarmUp.Value;
                        double AlarmLow = (!MeterControl.AlarmDown.HasValue) ? 0 : MeterControl.AlarmDown.Value;
                        string StrUnit = MeterControl.MeterInfo.TargetUnit;
                        bool IsUp = MeterControl.AlarmUp.HasValue ? true : false;
                        bool IsDown = MeterControl.AlarmDown.HasValue ? true : false;
                        bool IsAlarmInsert = BrareLia.DataAccess.NewDSet.Alarm.Instance.Insert(AlarmUpper, AlarmLow, StrUnit, RecordID, IsUp, IsDown);
                    }
                }
                catch (System.Exception AlarmEx)
                {
                    LogWrapper.Exception(AlarmEx);
                }
            }
        }
        #endregion

        #region ReadPressure()

        /// <summary>
        /// Body of the acquisition thread. The order matters: open the port, wait for a first valid
        /// reading, run the cycle loop, tear down in DeviceChange, and only then set IsStop, which
        /// Stop waits for.
        /// </summary>
        public override void ReadPressure()
        {
            LogWrapper.Info("ReadPressure:START");
            this.Running = true;
            this.IsStop = false;
            // Each call appends one row under the buffer lock, matching the lock SyncReadBuffer
            // takes.
            WriteDelegate = (BufferPressureData data) =>
            {

                lock (BufferLockObject)
                {
                    this.BufferPressureRows.Add(data);
                }
            };
            this.MachineInstance.Open(MeterControl.MeterInfo.PortName);
            this.AdvanceReadMeasure();
            this.CycleReadMeasure();
            this.DeviceChange();
            this.IsStop = true;
            LogWrapper.Info("ReadPressure:END");
        }

        /// <summary>
        /// Waits until a reading has the form value:unit. It stops once Running is cleared, and
        /// otherwise keeps polling for as long as the gauge sends no valid reply.
        /// </summary>
        public override void AdvanceReadMeasure()
        {
            do
            {
                // Checked before each poll so Stop can end the wait even when the gauge never
                // answers.
                if (!Running) { break; }
                try
                {
                    // A 20 ms pause between polls; exceptions are logged and polling continues.
                    System.Threading.Thread.Sleep(20);
                    pressure = MeterControl.MeterInfo.RealPressure = this.MachineInstance.ReadPressure();
                }
                catch (System.Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            } while (!string.IsNullOrEmpty(pressure) && pressure.Contains(":") && pressure.Length >= 2 ? false : true);
        }

        /// <summary>
        /// Runs until Running is cleared after the delay or the control is disposed. An exception
        /// marks the meter offline and the loop goes on unless the control has been disposed.
        /// </summary>
        public override void CycleReadMeasure()
        {
            while (true)
            {
                // Re-read on every pass so the loop follows the control's current MeterInfo.
                GaugeInstance = MeterControl.MeterInfo;
                try
                {
                    if (this.MeterControl.IsDisposed)
                    {
                        return;
                    }
                    // The delay length depends on the offline state and logging settings; see
                    // DelayTime.
                    DelayTime(meterOffline, ref rand);

                    if (!Running) { return; }
                    int onlineCounts = MeterControl.MainForm.GetOnlineDeviceCounts();
                    // A pending baud-rate change is applied on this thread before the next read;
                    // ModifyBaudRate clears the flag.
                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }
                    // Called with true, so the reply is always read here.
                    bool isExist = this.UpdateMeasureValue(true);
                    // While the control waits, readings are taken but not validated, saved or
                    // displayed, with a 50 ms pause per pass.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }
                    bool isContinue = this.AdjustLogic();
                    if (!isContinue)
                    {
                        continue;
                    }
                    isContinue = this.OfflineToOnline();
                    if (!isContinue)
                    {
                        continue;
                    }
                    isContinue = this.ReCollectData();
                    if (!isContinue)
                    {
                        continue;
                    }
                    // Reached only when the reading is valid, the meter was already online and the
                    // unit did not change.
                    this.SaveMeasureValue();
                    this.DisplayMeasureChar();
                }
                catch (System.Exception ex)
                {
                    if (MeterControl != null)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }
                    LogWrapper.Exception(ex);
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without reading when isExist is false; otherwise stores the pressure reply
        /// and, if temperature is recorded, the temperature converted to the unit named in the
        /// "TemperatureUnit" system setting, e.g. 23.456 becomes "23.46:" plus the unit symbol.
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {

            if (!isExist)
            {
                return false;
            }
            this.pressure = this.MachineInstance.ReadPressure();
            if (IsRecordTemperature())
            {
                var temp = this.MachineInstance.GetTemperature();
                temp = Selbera.Domain.Thermology.Temperature.ConvertTo(temp, TemperatureUnit.Parse(BrareLia.DataAccess.SystemSet.Instance["TemperatureUnit"]));
                // Math.Round uses banker's rounding, so 1.125 rounds to 1.12.
                temp.Value = Math.Round(temp.Value, 2);
                this.temperature = Selbera.Domain.DataProcessing.DataConverter.DoubleToICString(temp.Value) + ":" + temp.Unit.Symbol;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when pressure holds a non-empty value and unit with a value that
        /// StringToChinaDouble parses, e.g. "12.5:psi". A reply without a colon counts as a miss;
        /// on the fourth consecutive miss the display is cleared, the meter marked offline and
        /// meterOffline set.
        /// </summary>
        public override bool AdjustLogic()
        {
            if (string.IsNullOrEmpty(pressure) || !pressure.Contains(":") || pressure.Length < 2)
            {
                this.NoValueTimes++;
                MeterControl.SetNoValueShow();
                LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes634:" + this.NoValueTimes);
                if (this.NoValueTimes > 3)
                {
                    //更新畫面上的顯示
                    GaugeInstance.RealPressure = "";
                    GaugeInstance.RealTemperature = Temperature.Empty;
                    MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    // Only the timestamp is refreshed: on the first transition to offline, or when
                    // more than 0.3 s have passed since the last refresh.
                    if (!meterOffline || (System.DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds > 0.3)
                    {
                        lastUpdateExceptionTextDateTime = System.DateTime.Now;
                    }
                    meterOffline = true;
                    LogWrapper.Debug(" meterOffline = true,573");
                }
                return false;
            }
            MeterControl.MeterInfo.Status = MeterStatus.Online;
            NoValueTimes = 0;
            // The reply contains a colon, so the split has at least two elements and index 1 is
            // present.
            pressureData = pressure.Split(':').ToList();
            double tryvalue = double.NaN;
            // Fails for ":psi" (empty value), "12.5:" (empty unit) or a value the converter cannot
            // parse.
            if (!(((pressureData[0].Length != 0 && pressureData[1].Length != 0) && Selbera.Domain.DataProcessing.DataConverter.StringToChinaDouble(pressureData[0], ref tryvalue))))
            {
                NoValueTimes++;
                MeterControl.SetNoValueShow();
                LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes670:" + this.NoValueTimes);
                if (this.NoValueTimes > 3)
                {
                    //更新畫面上的顯示
                    GaugeInstance.RealPressure = pressure;
                    GaugeInstance.RealTemperatureStr = temperature;
                    MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    if (!meterOffline || (System.DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds > 0.3)
                    {
                        lastUpdateExceptionTextDateTime = System.DateTime.Now;
                    }
                    meterOffline = true;
                    LogWrapper.Debug(" meterOffline = true,603");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only acts while meterOffline is set. Reads the gauge's serial number: empty keeps the
        /// meter offline; a different number triggers ReplaceMeter; the same number restores the
        /// last readings. Once the number is read, meterOffline is cleared, and this cycle still
        /// returns false so saving and display resume on the next one.
        /// </summary>
        public override bool OfflineToOnline()
        {
            if (meterOffline)
            {
                string sn = this.MachineInstance.ReadPressureCode();
                if (string.IsNullOrEmpty(sn))
                {
                    return false;
                }
                if (!sn.Equals(GaugeInstance.SN))
                {
                    this.ReplaceMeter(sn, pressure);
                }
                else
                {
                    GaugeInstance.RealPressure = pressure;
                    GaugeInstance.RealTemperatureStr = temperature;
                    LogWrapper.Debug("  MeterControl.ReCollect,638");
                }
                meterOffline = false;
                LogWrapper.Debug(" meterOffline = false,643");
                return false;
            }
            return true;
        }

        public override bool ReCollectData()
        {
            // Automatic mode compares the unit in the reply, mapped from alias to name, with
            // RealUnit ignoring case, or honours a pending SwitchedUnit flag; otherwise TargetUnit
            // is compared with the profile's target unit name.
            if (GaugeInstance.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
            {
                if (GaugeInstance.DeviceProfile.SwitchedUnit || !GaugeInstance.RealUnit.ToUpper().Equals(BrareLia.BizLogic.PressureConversion.ConvertUnitAliasToName(pressureData[1]).ToUpper()))
                {
                    GaugeInstance.DeviceProfile.SwitchedUnit = false;
                    unitChanged = true;
                }
            }
            else
            {
                if (!GaugeInstance.TargetUnit.ToUpper().Equals(GaugeInstance.DeviceProfile.TargetPressureUnit.Name.ToUpper()))
                {

                    unitChanged = true;
                }
            }
            // A unit change refreshes the reading, updates only the text, re-collects, restarts
            // Count and flags the alarm display for refresh; returning false skips saving this
            // cycle. unitChanged is cleared afterwards.
            if (unitChanged)
            {
                // For these gauge types the pressure is read twice, and RealPressure ends with the
                // value from the second read.
                if (MeterControl.MeterInfo.GaugeType.Contains("760") || MeterControl.MeterInfo.GaugeType.Contains("160") || MeterControl.MeterInfo.GaugeType.Contains("CDP") || MeterControl.MeterInfo.GaugeType.Contains("161"))
                {
                    string readPressure = this.MachineInstance.ReadPressure();
                    string[] pressureMeasure = readPressure.Split(':');
                    string pressure = "0：" + pressureMeasure[1];
                    GaugeInstance.RealPressure = pressure;
                    GaugeInstance.RealPressure = this.MachineInstance.ReadPressure();
                }
                else
                {
                    GaugeInstance.RealPressure = this.MachineInstance.ReadPressure();
                }
                MeterControl.UpdateUI(true, false, false, 0, 0, GaugeInstance);
                MeterControl.ReCollect();
                this.Count = 0;
                unitChanged = false;
                MeterControl.IsNeedRefreshAlarm = true;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Active only while LogFlag is set. Rows are scheduled every TotalIntervalSeconds
        /// multiplied by LoggingIntervalFactor after the last logged row. With a 10 s interval and
        /// factor 0.9 the step is 9 s: readings before the 9 s mark only refresh LastPickData,
        /// readings between 9 and 18 s write a row stamped at the 9 s mark, and readings after 18 s
        /// write a row stamped now. After TotalSeconds of a timed test, logging stops.
        /// </summary>
        public override void SaveMeasureValue()
        {
            if (MeterControl.LogFlag)
            {
                System.DateTime now = System.DateTime.Now;
                // The first sample of a run is written at once and becomes both the last logged
                // and last picked row.
                if (this.LastLogData == null)
                {
                    MeasureID++;
                    var data = this.GetData(now);
                    this.LastPickData = data;
                    this.WriteDelegate.BeginInvoke(data, null, null);
                    this.LastLogData = data;
                }
                else
                {
                    if (this.LastLogData != null || this.LastPickData != null)
                    {

                        //解決LOGGING小於拾取間隔，導致的曲線在次連成一条直线; 
                        System.DateTime nextTime = this.LastLogData.Date.AddSeconds((double)this.CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);
                        //当前时间是否大于nextTime才会去存储数据. 否则一直是刷新 this.LastPickData.
                        if (now > nextTime)
                        {
                            // More than two steps since the last row: the schedule restarts from
                            // now instead of back-filling the gap.
                            if (now > nextTime.AddSeconds((double)this.CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                            {
                                nextTime = now;
                                MeasureID++;
                                var lastvalue = this.GetData(nextTime);
                                this.WriteDelegate.BeginInvoke(lastvalue, null, null);
                                this.LastLogData = lastvalue;
                            }
                            else
                            {
                                // Whichever sample lies closer to the slot supplies it. Example:
                                // slot at 9 s, previous pick at 8.5 s and now 9.3 s give 0.5 >
                                // 0.3, so the current reading is stamped 9 s; at 9.8 s, 0.5 < 0.8,
                                // so the 8.5 s pick is cloned and restamped 9 s.
                                var lastlogpassSpan = nextTime - this.LastPickData.Date;
                                var currentlogpassSpan = now - nextTime;
                                if (lastlogpassSpan > currentlogpassSpan)
                                {
                                    MeasureID++;
                                    var value = this.GetData(nextTime);

                                    this.LastLogData = value;
                                    this.WriteDelegate.BeginInvoke(value, null, null);
                                    this.LastLogData = value;
                                }
                                else
                                {


                                    MeasureID++;
                                    var value = BufferPressureDataExtend.Clone(this.LastPickData);
                                    value.Date = nextTime;
                                    value.MeasureID = this.MeasureID;
                                    this.WriteDelegate.BeginInvoke(value, null, null);
                                    this.LastLogData = value;
                                }
                            }

                        }
                        // Runs on every logging pass, whether a row was written or not.
                        this.LastPickData = this.GetData(now);


                    }

                }
                if (!CollectSetting.NoSetTestTime)
                {
                    double TimeSpanSeconds = (System.DateTime.Now - StartLogDateTime).TotalSeconds;
                    if (TimeSpanSeconds >= CollectSetting.TotalSeconds)
                    {
                        MeterControl.LogFlag = false;
                        // With a single-device limit, reaching the test duration also stops
                        // logging in the main form.
                        if (MainForm.SupportMaxDeviceCounts == 1)
                        {
                            MeterControl.MainForm.OnStopLog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the latest strings into the gauge info, sleeps 10 to 19 ms, and calls UpdateUI
        /// only when a refresh is due: text after more than 0.3 s, the full chart after more than 1
        /// s (0.5 s when onlineCounts is 1) and the thumbnail after more than 2 s (1 s when
        /// onlineCounts is 1). Count, reset when the control requests a re-collect, counts these UI
        /// updates.
        /// </summary>
        public override void DisplayMeasureChar()
        {
            GaugeInstance.RealPressure = pressure;
            GaugeInstance.RealTemperatureStr = temperature;
            bool isRefreshAbbrChart = false;
            bool isRefreshAllChart = false;
            bool isRefreshText = false;
            // Seconds since Start, passed to UpdateUI as the elapsed time.
            double timespan = (System.DateTime.Now - this.StartDateTime).TotalSeconds;
            int id = MeasureID;
            readSeconds++;
            System.Threading.Thread.Sleep(rand.Next(10, 20));
            if ((System.DateTime.Now - lastUpdateTextDateTime).TotalSeconds > .3)
            {
                isRefreshText = true;
                lastUpdateTextDateTime = System.DateTime.Now;
            }
            if ((System.DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 1 || ((onlineCounts == 1) && (System.DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 0.5))
            {
                isRefreshAllChart = true;
                lastUpdateAllChartDateTime = System.DateTime.Now;
            }
            if ((System.DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 2 || ((onlineCounts == 1) && (System.DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 1))
            {
                isRefreshAbbrChart = true;
                lastUpdateAbbrChartDateTime = System.DateTime.Now;
            }
            if (isRefreshText || isRefreshAllChart || isRefreshAbbrChart)
            {
                if (MeterControl.IsRecollect)
                {
                    this.Count = 0;
                    MeterControl.IsRecollect = false;
                }
                MeterControl.UpdateUI(isRefreshText, isRefreshAllChart, isRefreshAbbrChart, this.Count, timespan, GaugeInstance);
                this.Count++;
            }
        }

        /// <summary>
        /// Teardown run at the end of the acquisition thread: detaches the connection-check, USB
        /// device-change and network-state handlers, disposes the machine and sets MachineInstance
        /// to null, which Start later restores from the meter info. Exceptions are logged only.
        /// </summary>
        public override void DeviceChange()
        {
            try
            {
                if (this.MachineInstance != null)
                {
                    // Removing a new delegate instance works because delegates compare equal when
                    // target and method match.
                    this.MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);

                    if (this.MachineInstance is HPCMachine)
                    {
                        (((HPCMachine)this.MachineInstance).DeviceInstance.CommInstance as iUsbClient).Client.OnDeviceChanged -= new System.EventHandler<System.EventArgs>(this.usb_OnDeviceChanged);
                    }
                        try
                        {
                            this.MachineInstance.OnNetDeviceStateChangedEvent -= new System.EventHandler<System.EventArgs>(this.machine_OnNetDeviceStateChangedEvent);
                        }
                        catch (System.Exception ex)
                        {
                            LogWrapper.Exception(ex);
                        }

                    this.MachineInstance.Dispose();
                }
                this.MachineInstance = null;
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        #endregion
        #region >>>Get Special Calculate Decimal
        /// <summary>
        /// Only a SELVENO211273Machine supplies a factor; any other machine gives zero.
        /// </summary>
        public override decimal GetCustomUnitFactor()
        {
            if (this.MachineInstance is SELVENO211273Machine)
            {
                return ((SELVENO211273Machine)MachineInstance).GetCustomUnitFactor();
            }
            else { return decimal.Zero; }
        }
        #endregion

        /// <summary>
        /// Builds one buffered row from the gauge's current value, target unit, temperature number,
        /// and max, min and average formatted in the target unit, under the current RecordID and
        /// MeasureID, stamped with current, which may be a scheduled slot rather than the read
        /// time.
        /// </summary>
        public override BufferPressureData GetData(System.DateTime current)
        {
            string max = "", min = "", avg = "";

            max = GaugeInstance.FormatPressureString(GaugeInstance.MaxValue, GaugeInstance.TargetUnit);
            min = GaugeInstance.FormatPressureString(GaugeInstance.MinValue, GaugeInstance.TargetUnit);
            avg = GaugeInstance.FormatPressureString(GaugeInstance.AvgValue, GaugeInstance.TargetUnit);

            var temperature = GaugeInstance.RealTemperature.Value.ToString();
            BufferPressureData result = new BufferPressureData(this.RecordID, this.MeasureID, GaugeInstance.RealValueString, GaugeInstance.TargetUnit, temperature, current, max, min, avg);

            if (MeterControl.IsLeakTest)
            {
                result.IsLeakData = true;
            }
            return result;
        }

        /// <summary>
        /// After this, the next SaveMeasureValue writes immediately and the first row gets
        /// MeasureID 1.
        /// </summary>
        public override void SetInitPickPara()
        {
            MeasureID = 0;
            LastLogData = null;
            LastPickData = null;
        }
        /// <summary>
        /// The connection-check handler is detached while the rate changes and reattached
        /// afterwards; baudrateChanged is cleared so CycleReadMeasure calls this once per request.
        /// </summary>
        public override void ModifyBaudRate()
        {
            this.MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            this.MachineInstance.ModifyBaudRate(BaudRate);
            baudrateChanged = false;
            this.MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }

        /// <summary>
        /// Returns null when the lock is not obtained within 100 ms or the buffer is empty;
        /// otherwise returns all buffered rows in order and empties the buffer, so each row is
        /// handed out once.
        /// </summary>
        public override List<BufferPressureData> SyncReadBuffer()
        {
            if (Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> result = null;
                try
                {
                    if (BufferPressureRows.Count == 0)
                    {
                        return result;
                    }
                    result = new List<BufferPressureData>();
                    result.AddRange(BufferPressureRows.ToArray());
                    BufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(BufferLockObject);
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Offline: ten sleeps of 40 to 49 ms (about 0.4 to 0.5 s). Not logging: four of 25 to 49
        /// ms. Logging with an interval of at least 1 s: four of 20 to 29 ms. Logging with a
        /// shorter interval: no delay. Running is checked before each slice, so Stop is noticed
        /// within one slice.
        /// </summary>
        public override void DelayTime(bool meterOffline, ref System.Random rand)
        {
            if (meterOffline)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (!Running) { break; }
                    Thread.Sleep(rand.Next(40, 50));
                }
            }
            else if (!MeterControl.LogFlag)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!Running) { break; }
                    Thread.Sleep(rand.Next(25, 50));
                }
            }
            else if (MeterControl.LogFlag && (double)this.CollectSetting.TotalIntervalSeconds >= 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!Running) { break; }
                    Thread.Sleep(rand.Next(20, 30));
                }
            }
        }

        /// <summary>
        /// Mirrors USB attach state into the meter status and closes the communication client on
        /// detach. If the machine is not an HPCMachine the as-cast yields null, and the resulting
        /// exception is caught and logged.
        /// </summary>
        public override void usb_OnDeviceChanged(object sender, System.EventArgs e)
        {
            try
            {
                if ((this.MachineInstance as HPCMachine).DeviceInstance.CommInstance != null)
                {
                    if (((this.MachineInstance as HPCMachine).DeviceInstance.CommInstance as iUsbClient).Client.IsAttached)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        ((this.MachineInstance as HPCMachine).DeviceInstance.CommInstance as IClient).Close();
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// For a ":R:MRMD:" command with a reply, the extracted part must have the form a:b with
        /// both sides non-empty, or the meter goes offline and the machine is disposed; for other
        /// commands the status follows ConnectionState.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            if (!string.IsNullOrEmpty(args.CommandText) && !string.IsNullOrEmpty(args.ReturnValue) && args.CommandText.Contains(":R:MRMD:"))
            {
                string returnValue = MachineInstance.ResolveMessage(args.ReturnValue, ":MRMD:", 0, 2);
                string[] valueArray = returnValue.Split(':');
                if (!(valueArray.Length >= 2 && valueArray[0].Length != 0 && valueArray[1].Length != 0))
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    this.MachineInstance.Dispose();
                }
                else
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                }
            }
            else
            {
                MeterControl.MeterInfo.Status = (args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline);
            }
        }
        /// <summary>
        /// A pressure read checks the link after a network state change; an empty reply marks the
        /// meter offline and disposes the machine, and an exception is only logged.
        /// </summary>
        public override void machine_OnNetDeviceStateChangedEvent(object sender, System.EventArgs e)
        {
            try
            {
                string SN = this.MachineInstance.ReadPressure();
                //当sn是空的时候说明掉线了
                if (string.IsNullOrEmpty(SN))
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    this.MachineInstance.Dispose();
                }
                else
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                }
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
    }
}
