/*
 * Polls one DPGW gauge on a background thread. It takes the gauge's buffered pressure and
 * temperature strings, decides whether the meter is online, offline or has switched units, logs
 * samples at the configured interval and throttles UI refreshes. Start runs ReadPressure on a new
 * thread, which opens the machine on the meter's port and loops in CycleReadMeasure until Running
 * is cleared or the control is disposed, then disposes the machine and sets IsStop. Each cycle
 * passes through AdjustLogic, OfflineToOnline and ReCollectData as gates, and any false result
 * skips saving and display for that cycle. Logged samples are appended to BufferPressureRows under
 * BufferLockObject, and SyncReadBuffer drains them.
 */
namespace BrareLia
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;
    using BrareLia.BizLogic;
    using Leak;
    using Selbera.Domain.DataProcessing;
    using System.Linq;
    using Base;
    using DataAccess;
    using DataAccess.NewDSet;
    using Model;
    using BrareLia.Module;

    /// <summary>
    /// Pressure text is expected in the form value:unit, for example "12.5:kPa". This class never
    /// reads the port itself; it copies GaugeInstance.BufferPressure and BufferTemperature on each
    /// cycle.
    /// </summary>
    public class DPGWDataPicker : SingleDataPickerBase
    {
        /// <summary>
        /// IsStop starts true, so Stop called before any Start returns at once. MachineInstance is
        /// null when the meter's machine is not a DPGWMachine; ReadPressure tries the cast again.
        /// </summary>
        public DPGWDataPicker(UcMeterDPGW meter)
        {
            MeterControl = meter;
            Running = false;
            IsStop = true;
            MachineInstance = (meter.MeterInfo.MachineInstance) as DPGWMachine;
            GaugeInstance = meter.MeterInfo;
            // The offline-logging mode is read once here. A later change in the profile takes
            // effect only when ReadIsStopLogOffline is called again.
            ReadIsStopLogOffline();
        }

        #region 进程读取数据的方法
        public DPGWMachine MachineInstance { get; set; }
        public UcMeterDPGW MeterControl { get; set; }
        #endregion

        #region implement abstract mehods

        public override AsyncWriteDelegate WriteDelegate { get; set; }
        /// <summary>
        /// The two guards keep a second collection thread from starting. Running is set to true by
        /// the thread itself in ReadPressure, not here. The thread is a background thread, so it
        /// does not keep the process alive.
        /// </summary>
        public override void Start()
        {
            if (CollectDataThread != null && CollectDataThread.IsAlive) //如果线程已经开启返回
                return;
            if (Running) return;
            CollectDataThread = new Thread(ReadPressure)
                                                        {
                                                            Name =
                                                                "DataPicker" +
                                                                MeterControl.MeterInfo.
                                                                    SN,
                                                            IsBackground =
                                                                true
                                                        };
            CollectDataThread.Start();

            StartDateTime = DateTime.Now;
        }
        /// <summary>
        /// Clearing Running makes CycleReadMeasure and DelayTime leave their loops. This method
        /// then polls IsStop every 5 ms. It returns false if the thread has not finished within
        /// about 100 ms; the thread is not aborted and still winds down on its own.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                bool result = true;
                Running = false;
                var currentTime = DateTime.Now;
                while (!IsStop)
                {
                    Thread.Sleep(5);
                    if ((DateTime.Now - currentTime).TotalMilliseconds > 100)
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
                // Any exception while waiting is reported as a failed stop instead of being
                // thrown.
                return false;
            }
        }

        /// <summary>
        /// Body of the collection thread. The order matters: open the machine, prime the readings,
        /// loop, and dispose. IsStop is set only after DeviceChange, so a successful Stop means the
        /// machine has already been disposed.
        /// </summary>
        public override void ReadPressure()
        {
            LogWrapper.Debug("ReadPressure:START");
            Running = true;
            IsStop = false;
            // Replaced on every run. It does the same locked append as AsyncWrite, and
            // SaveMeasureValue invokes it asynchronously for each logged sample.
            WriteDelegate = (data) =>
                            {
                                lock (BufferLockObject)
                                {
                                    BufferPressureRows.Add(data);
                                }
                            };

            // DeviceChange sets MachineInstance to null at the end of every run, so a restart must
            // get the machine from the meter again.
            if (MachineInstance == null)
            {
                MachineInstance = (MeterControl.MeterInfo.MachineInstance) as DPGWMachine;
            }
            MachineInstance.Open(MeterControl.MeterInfo.PortName);
            AdvanceReadMeasure();
            CycleReadMeasure();

            DeviceChange();

            IsStop = true;
            LogWrapper.Debug("ReadPressure:END");
        }
        /// <summary>
        /// Primes pressure and temperature before the first cycle, so the gates never see values
        /// left from before the run.
        /// </summary>
        public override void AdvanceReadMeasure()
        {
            pressure = GaugeInstance.BufferPressure;
            temperature = GaugeInstance.BufferTemperature;
        }
        /// <summary>
        /// Only three things end the loop: a disposed control, Running being cleared, or an
        /// exception while the control is disposed. Every other outcome goes on to the next cycle
        /// after the 10 ms sleep.
        /// </summary>
        public override void CycleReadMeasure()
        {
            while (true)
            {
                Thread.Sleep(10);
                try
                {
                    if (MeterControl.IsDisposed)
                    {
                        return;
                    }

                    // The pause depends on the offline and logging state; see DelayTime. Running
                    // is checked after the pause, so a Stop issued during the delay ends the loop
                    // before any more work is done.
                    DelayTime(meterOffline, ref rand);
                    if (!Running)
                    {
                        return;
                    }

                    int onlineDeviceCounts = MeterControl.MainForm.
                        GetOnlineDeviceCounts();
                    // Readings keep being copied while the control is waiting, so the first cycle
                    // after the wait uses current values.
                    UpdateMeasureValue(true);
                    //是否到了调整设备功能
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Debug("Waitting Status...");
                        continue;
                    }

                    // Gates in order: validity and online state, the offline-to-online hook, then
                    // a unit change. A false result means that cycle's state change has already
                    // been handled and nothing should be saved or drawn.
                    if (!AdjustLogic())
                    {
                        continue;
                    }

                    if (!OfflineToOnline())
                    {
                        continue;
                    }

                    if (!ReCollectData())
                    {
                        continue;
                    }

                    SaveMeasureValue();

                    DisplayMeasureChar();
                }
                catch (Exception ex)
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
        /// With false the cached readings are left as they are and false is returned.
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
            if (!isExist)
            {
                return false;
            }
            pressure = GaugeInstance.BufferPressure;
            temperature = GaugeInstance.BufferTemperature;
            return true;
        }
        /// <summary>
        /// Returns true only for a valid reading while the meter is already online. A reading is
        /// valid when it is non-empty, contains ':', has non-empty text on both sides, and its
        /// first part parses with StringToChinaDouble. So "12.5:kPa" passes, while "", ":kPa",
        /// "12.5:" and an unparsable value fail. When IsStopLogOffline is true, going offline stops
        /// logging. Otherwise logging goes on, and offline is shown through OfflineMainShow.
        /// </summary>
        public override bool AdjustLogic()
        {
            if (IsStopLogOffline)
            {
                if (string.IsNullOrEmpty(pressure) || (!pressure.Contains(":") || pressure.Length < 2))
                {
                    #region
                    // A missing reading is acted on only once TotalIntervalSeconds have passed
                    // since the last exception update. The timestamp is refreshed only on the
                    // online-to-offline change, so after that every later missing reading passes
                    // this check.
                    if ((DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds < (double)CollectSetting.TotalIntervalSeconds)
                    {
                        return false;
                    }

                    GaugeInstance.RealPressure = "";
                    GaugeInstance.RealTemperatureStr = "";
                    // The UI is pushed only on the change to offline; later offline cycles just
                    // clear the values and stop logging again if needed.
                    if (!meterOffline)
                    {
                        MeterControl.UpdateUI(true, false, false, 0, 0.0, GaugeInstance);
                        lastUpdateExceptionTextDateTime = DateTime.Now;
                    }

                    meterOffline = true;
                    LogWrapper.Debug(GaugeInstance.SN + "::Status::Offline::" + GaugeInstance.RealPressure);
                    GaugeInstance.Status = MeterStatus.Offline;
                    if (MeterControl.LogFlag)
                    {
                        MeterControl.Log(false);
                    }
                    return false;
                    #endregion
                }

                pressureData = pressure.Split(':').ToList();
                var pressureDouble = double.NaN;
                // Malformed but present reading. The raw text is shown, and the UI refreshes on
                // the change to offline or when more than 0.3 s has passed since the last
                // exception update, which is at most about three times a second.
                if (pressureData[0].Length == 0 || pressureData[1].Length == 0 ||
                    DataConverter.StringToChinaDouble(pressureData[0], ref pressureDouble) == false)
                {
                    #region
                    GaugeInstance.RealPressure = pressure;
                    GaugeInstance.RealTemperatureStr = temperature;
                    if (!meterOffline ||
                        (DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds > 0.3)
                    {
                        MeterControl.UpdateUI(true, false, false, 0, 0.0, GaugeInstance);
                        lastUpdateExceptionTextDateTime = DateTime.Now;
                    }

                    meterOffline = true;
                    LogWrapper.Debug(GaugeInstance.SN + "::Status::Offline::" + GaugeInstance.RealPressure);
                    if (MeterControl.LogFlag)
                    {
                        MeterControl.Log(false);
                    }

                    return false;
                    #endregion
                }
                // Recovery in stop-on-offline mode. Logging restarts if the gauge was logging, the
                // collection counters are reset and the meter is marked Online. It returns false,
                // so saving and display resume from the next cycle.
                if (meterOffline)
                {
                    #region
                    if (GaugeInstance.LoggingStatus)
                    {
                        MeterControl.LogFlag = true;
                        MeterControl.Log(true);
                    }

                    GaugeInstance.RealPressure = pressure;
                    GaugeInstance.RealTemperatureStr = temperature;
                    MeterControl.ReCollect();
                    Count = 0;
                    MeterControl.UpdateUI(true, false, false, 0, 0.0, GaugeInstance);
                    meterOffline = false;
                    GaugeInstance.Status = MeterStatus.Online;
                    return false;
                    #endregion
                }
            }
            else
            {
                // In this mode an offline meter keeps its logging flag. Each offline case reports
                // the run's elapsed seconds to ProgressRunOffline and still checks whether the
                // configured test time has run out.
                if (string.IsNullOrEmpty(pressure) ||
                    (!pressure.Contains(":") || pressure.Length < 2))
                {
                    #region
                    if ((DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds <
                       (double)CollectSetting.TotalIntervalSeconds)
                    {
                        return false;
                    }

                    GaugeInstance.RealPressure = "";
                    GaugeInstance.RealTemperatureStr = "";
                    meterOffline = true;
                    LogWrapper.Debug(GaugeInstance.SN + "::Status::Offline::" + GaugeInstance.RealPressure);
                    GaugeInstance.Status = MeterStatus.Offline;
                    var totalSeconds = (DateTime.Now - StartDateTime).TotalSeconds;
                    MeterControl.ProgressRunOffline(totalSeconds);

                    // NoSetTestTime false means a fixed test length. For example, with
                    // TotalSeconds 600, logging is switched off on the first check at least 600 s
                    // after StartLogDateTime. With single-device support the main form's log is
                    // stopped as well.
                    if (!CollectSetting.NoSetTestTime)
                    {
                        var seconds = (DateTime.Now - StartLogDateTime).TotalSeconds;
                        if (seconds >= CollectSetting.TotalSeconds)
                        {
                            MeterControl.LogFlag = false;
                            if (MainForm.SupportMaxDeviceCounts == 1)
                            {
                                MeterControl.MainForm.OnStopLog();
                            }
                        }
                    }

                    MeterControl.OfflineMainShow(GaugeInstance);
                    return false;
                    #endregion
                }

                // Same validity rule as in the other mode. Only the first two parts of the split
                // are checked.
                var split = pressure.Split(':');
                var pressureDouble = double.NaN;
                if (split[0].Length == 0 || split[1].Length == 0 ||
                    DataConverter.StringToChinaDouble(split[0], ref pressureDouble) == false)
                {
                    #region
                    GaugeInstance.RealPressure = pressure;
                    GaugeInstance.RealTemperatureStr = temperature;
                    meterOffline = true;
                    LogWrapper.Debug(GaugeInstance.SN + "::Status::Offline::" + GaugeInstance.RealPressure);

                    var totalSeconds = (DateTime.Now - StartDateTime).TotalSeconds;
                    MeterControl.ProgressRunOffline(totalSeconds);
                    if (!CollectSetting.NoSetTestTime)
                    {
                        var seconds = (DateTime.Now - StartLogDateTime).TotalSeconds;
                        if (seconds >= CollectSetting.TotalSeconds)
                        {
                            MeterControl.LogFlag = false;
                            if (MainForm.SupportMaxDeviceCounts == 1)
                            {
                                MeterControl.MainForm.OnStopLog();
                            }
                        }
                    }

                    MeterControl.OfflineMainShow(GaugeInstance);
                    return false;
                    #endregion
                }
                // Recovery in this mode only restores the readings and the Online status, with no
                // UI push and no recollect. It still returns false for this cycle.
                if (meterOffline)
                {
                    #region
                    GaugeInstance.RealPressure = pressure;
                    GaugeInstance.RealTemperatureStr = temperature;
                    meterOffline = false;
                    GaugeInstance.Status = MeterStatus.Online;
                    return false;
                    #endregion
                }
            }
            return true;
        }
        /// <summary>
        /// Always passes; the offline-to-online change is handled entirely in AdjustLogic.
        /// </summary>
        public override bool OfflineToOnline()
        {
            return true;
        }
        /// <summary>
        /// Detects a unit change. In Automatic mode, the alias after ':' is converted to a unit
        /// name and compared with RealUnit ignoring case; a pending SwitchedUnit flag also counts
        /// and is cleared here. In fixed mode, TargetUnit is compared with the profile's target
        /// unit name. On a change the reading is pushed to the UI, collection is restarted, Count
        /// is reset and the alarm refresh is flagged. It returns false so no sample in the old unit
        /// is saved.
        /// </summary>
        public override bool ReCollectData()
        {
            // AdjustLogic has already passed this reading, so index 1 exists and is non-empty.
            pressureData = pressure.Split(':').ToList();
            bool unitChanged = false;
            if (GaugeInstance.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
            {
                if (GaugeInstance.DeviceProfile.SwitchedUnit ||
                    GaugeInstance.RealUnit.ToUpper().Equals(PressureConversion.ConvertUnitAliasToName(pressureData[1]).ToUpper()) == false)
                {
                    GaugeInstance.DeviceProfile.SwitchedUnit = false;
                    unitChanged = true;
                }
            }
            else
            {
                if (GaugeInstance.TargetUnit.ToUpper().Equals(GaugeInstance.DeviceProfile.TargetPressureUnit.Name.ToUpper()) == false)
                {
                    unitChanged = true;
                }
            }

            if (unitChanged)
            {
                GaugeInstance.RealPressure = pressure;
                GaugeInstance.RealTemperatureStr = temperature;
                MeterControl.UpdateUI(true, false, false, 0, 0.0, GaugeInstance);
                MeterControl.ReCollect();
                Count = 0;
                MeterControl.IsNeedRefreshAlarm = true;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Logs at most one sample per interval I = TotalIntervalSeconds × LoggingIntervalFactor,
        /// stamped on the interval grid where possible. The first sample is written straight away.
        /// After that the due time is LastLogData.Date + I. Nothing is written before the due time.
        /// If the loop is more than one whole interval late, a fresh sample stamped now is written.
        /// Otherwise a sample stamped exactly at the due time is written from whichever reading
        /// lies closer to it.
        /// </summary>
        public override void SaveMeasureValue()
        {
            if (MeterControl.LogFlag)
            {
                var currentDateTime = DateTime.Now;
                BufferPressureData logData;
                if (LastLogData == null)
                {
                    // MeasureID is raised before each sample, so after Log or SetInitPickPara
                    // reset it to 0, the first sample gets ID 1.
                    MeasureID++;
                    logData = GetData(currentDateTime);
                    LastPickData = logData;
                    // Invoked asynchronously, so the polling thread does not wait for the buffer
                    // lock.
                    WriteDelegate.BeginInvoke(logData, null, null);
                    LastLogData = logData;
                }
                else if (LastLogData != null || LastPickData != null)
                {
                    var logTime = LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds *
                                                              MainForm.LoggingIntervalFactor);
                    if (currentDateTime > logTime)
                    {
                        if (currentDateTime >
                            logTime.AddSeconds((double)CollectSetting.TotalIntervalSeconds *
                                               MainForm.LoggingIntervalFactor))
                        {
                            logTime = currentDateTime;
                            MeasureID++;
                            var newLogData = GetData(logTime);
                            WriteDelegate.BeginInvoke(newLogData, null, null);
                            LastLogData = newLogData;
                        }
                        else
                        {
                            // With I = 1 s, LastLogData at 00.000 and LastPickData at 00.950: if
                            // now is 01.020, the gap before is 0.05 s and the gap after is 0.02 s,
                            // so the current reading is logged and stamped 01.000. If now is
                            // 01.100, the gap after is 0.1 s, so the previous pick is cloned and
                            // stamped 01.000. If now is past 02.000, the branch above logs at now.
                            var timeGapPre = (logTime - LastPickData.Date);
                            var timeGapPost = (currentDateTime - logTime);
                            if (timeGapPre > timeGapPost)
                            {
                                MeasureID++;
                                var postValue = GetData(logTime);
                                LastLogData = postValue;
                                WriteDelegate.BeginInvoke(postValue, null, null);
                                LastLogData = postValue;
                            }
                            else
                            {
                                MeasureID++;
                                // The clone gets the due time and the new MeasureID so it fits
                                // into the sequence as a regular sample.
                                var preFakeValue = LastPickData.Clone();
                                preFakeValue.Date = logTime;
                                preFakeValue.MeasureID = MeasureID;
                                WriteDelegate.BeginInvoke(preFakeValue, null, null);
                                LastLogData = preFakeValue;
                            }
                        }
                    }
                    // Refreshed on every logging cycle. It is the "previous reading" used for the
                    // nearest-sample choice in the next interval.
                    LastPickData = GetData(currentDateTime);
                }

                if (!CollectSetting.NoSetTestTime)
                {
                    var seconds = (DateTime.Now - StartLogDateTime).TotalSeconds;
                    if (seconds >= CollectSetting.TotalSeconds)
                    {
                        MeterControl.LogFlag = false;
                        if (MainForm.SupportMaxDeviceCounts == 1)
                        {
                            MeterControl.MainForm.OnStopLog();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Throttles UI refreshes in three tiers: the extra chart after more than 0.3 s, the full
        /// chart after more than 1 s, and the grid after more than 2 s. With onlineCounts equal to
        /// 1, the last two drop to 0.5 s and 1 s. When any tier is due, all three flags go to one
        /// UpdateUI call together with Count and the seconds since Start.
        /// </summary>
        public override void DisplayMeasureChar()
        {
            GaugeInstance.RealPressure = pressure;
            GaugeInstance.RealTemperatureStr = temperature;
            bool selectValueALLGridData = false;
            bool selectValueALLChartData = false;
            bool selectValueExtraChartData = false;
            var seconds = (DateTime.Now - StartDateTime).TotalSeconds;

            int measureID = MeasureID;
            readSeconds++;
            // Random.Next excludes its upper bound, so this adds a further 10–19 ms pause on every
            // displayed cycle.
            Thread.Sleep(rand.Next(10, 20));
            if ((DateTime.Now - lastUpdateTextDateTime).TotalSeconds > 0.3)
            {
                selectValueExtraChartData = true;
                lastUpdateTextDateTime = DateTime.Now;
            }
            if ((DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 1 ||
                (onlineCounts == 1 && (DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 0.5))
            {
                selectValueALLChartData = true;
                lastUpdateAllChartDateTime = DateTime.Now;
            }
            if ((DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 2 ||
                (onlineCounts == 1 && (DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 1))
            {
                selectValueALLGridData = true;
                lastUpdateAbbrChartDateTime = DateTime.Now;
            }

            if (selectValueExtraChartData || selectValueALLChartData 
                || selectValueALLGridData)
            {
                // A recollect requested by the control restarts Count, so the next refresh is
                // passed Count 0.
                if (MeterControl.IsRecollect)
                {
                    Count = 0;
                    MeterControl.IsRecollect = false;
                }
                MeterControl.UpdateUI(selectValueExtraChartData, selectValueALLChartData,
                    selectValueALLGridData, Count, seconds, GaugeInstance);

                // Count counts UI refreshes, not samples, since the last reset.
                Count++;
            }
        }
        /// <summary>
        /// Runs at the end of every ReadPressure. Dispose errors are only logged, so the thread
        /// still reaches IsStop = true.
        /// </summary>
        public override void DeviceChange()
        {
            try
            {
                if (MachineInstance != null)
                {
                    MachineInstance.Dispose();
                }
                MachineInstance = null;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Starts a new record. It resets the clocks, Count and MeasureID, and builds RecordID from
        /// the meter SN and the start time to the millisecond (17 digits). The interval is stored
        /// as total seconds; for example, 0 h 1 min 5 s gives "65". A leak test creates a LeakModel
        /// whose progress, result, UUT info and setting each get a new 32-digit GUID and are linked
        /// by LeakModel_ID. Any other run creates a log record and may insert alarm limits.
        /// </summary>
        public override void Log()
        {
            LastLogDateTime = StartLogDateTime = DateTime.Now;
            Count = 0;
            MeasureID = 0;
            RecordID = MeterControl.MeterInfo.SN +
                                      "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
            var recordTag = string.Empty;
            var recordDescription = string.Empty;
            var intervalSeconds = (CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60 + CollectSetting.
                IntervalSeconds).ToString();
            if (MeterControl.IsLeakTest)
            {
                var leakModel = new LeakModel();
                leakModel.ID = RecordID;

                var progressData = new LeakProgressData();
                progressData.ID = Guid.NewGuid().ToString("N");
                progressData.LeakModel_ID = leakModel.ID;
                // All four progress times start at the log start, and the values start empty,
                // until the test fills them in.
                progressData.LogStartTime = StartLogDateTime;
                progressData.LogEndTime = StartLogDateTime;
                progressData.LeakStartTime = StartLogDateTime;
                progressData.LeakEndTime = StartLogDateTime;
                progressData.StartValue = "";
                progressData.EndValue = "";
                progressData.WaitTimeS = 0;

                leakModel.ProgressData = progressData;

                var resultData = new LeakResultData();
                resultData.ID = Guid.NewGuid().ToString("N");
                resultData.LeakModel_ID = leakModel.ID;
                resultData.Leakage = null;
                resultData.LeakRate = null;

                leakModel.ResultData = resultData;
                var uutInfo = MeterControl.LeakUUTInfo;
                uutInfo.ID = Guid.NewGuid().ToString("N");
                uutInfo.LeakModel_ID = leakModel.ID;

                leakModel.UUTInfo = uutInfo;
                var setting = MeterControl.LeakSetting;
                setting.ID = Guid.NewGuid().ToString("N");
                setting.LeakModel_ID = leakModel.ID;

                leakModel.Setting = setting;

                LeakDBHelper.CreateRecord(leakModel);
            }
            else
            {
                DataAccess.LogIIRecord.Instance.Add(RecordID, RecordName,
                                       StartLogDateTime, intervalSeconds,
                                       MeterControl.MeterInfo, null, "",
                                       recordTag, recordDescription);

                try
                {
                    bool isShowAlarm = true;
                    // Only a value of "FALSE", in any case, turns off the alarm insert. "TRUE", an
                    // empty value or any other text leaves it on.
                    string isShowAlarmStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath,
                        MeterControl.MeterInfo.SN, "IsShowAlarmInDataShow");
                    if (isShowAlarmStr.ToUpper().Equals("TRUE")) isShowAlarm = true;
                    else if (isShowAlarmStr.ToUpper().Equals("FALSE")) isShowAlarm = false;
                    else isShowAlarm = true;
                    if (isShowAlarm)
                    {
                        // A missing limit is stored as 0.0 with its enabled flag set to false.
                        Alarm.Instance.Insert(
                                         MeterControl.AlarmUp == null ? 0.0 : MeterControl.AlarmUp.Value,
                                         MeterControl.AlarmDown == null ? 0.0 : MeterControl.AlarmDown.Value,
                                         MeterControl.MeterInfo.TargetUnit, RecordID, MeterControl.AlarmUp != null ? true : false,
                                        MeterControl.AlarmDown != null ? true : false);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }
        /// <summary>
        /// The same locked append that ReadPressure installs as WriteDelegate.
        /// </summary>
        public override void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                BufferPressureRows.Add(data);
            }
        }
        /// <summary>
        /// Drains the buffer so that each row is returned once. It waits at most 100 ms for the
        /// lock and returns null when the lock is not taken or the buffer is empty; otherwise it
        /// returns a snapshot list and clears the buffer. The lock is released in finally, even on
        /// the early return.
        /// </summary>
        public override List<BufferPressureData> SyncReadBuffer()
        {
            if (Monitor.TryEnter(BufferLockObject, 100))  //修复采集数据的锁等待死循环,此处采用了try-finaly原语,更优
            {
                List<BufferPressureData> nowDate = null;
                try
                {
                    if (BufferPressureRows.Count == 0)
                    {
                        return nowDate;
                    }
                    nowDate = new List<BufferPressureData>();
                    nowDate.AddRange(BufferPressureRows.ToArray());
                    BufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(BufferLockObject);
                }
                return nowDate;
            }
            return null;
        }
        /// <summary>
        /// Builds one sample from the gauge's current state: the real value string, the target
        /// unit, the temperature, and max/min/avg formatted in the target unit. It is tagged with
        /// RecordID and the current MeasureID. The timestamp comes from the caller, which may be a
        /// grid-aligned due time and not the actual read time.
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            string maxPressure = "";
            string minPressure = "";
            string avgPressure = "";
            maxPressure = GaugeInstance.FormatPressureString(GaugeInstance.MaxValue, GaugeInstance.TargetUnit);
            minPressure = GaugeInstance.FormatPressureString(GaugeInstance.MinValue, GaugeInstance.TargetUnit);
            avgPressure = GaugeInstance.FormatPressureString(GaugeInstance.AvgValue, GaugeInstance.TargetUnit);
            string temp = GaugeInstance.RealTemperature.Value.ToString();
            var logData = new BufferPressureData(RecordID,
                                                 MeasureID, GaugeInstance.RealValueString,
                                                 GaugeInstance.TargetUnit,
                                                 temp, current,
                                                 maxPressure,
                                                 minPressure, avgPressure);
            if (MeterControl.IsLeakTest)
            {
                logData.IsLeakData = true;
            }
            return logData;
        }
        /// <summary>
        /// After this, the next SaveMeasureValue takes the first-sample path and IDs restart at 1.
        /// </summary>
        public override void SetInitPickPara()
        {
            MeasureID = 0;
            LastLogData = null;
            LastPickData = null;
        }
        /// <summary>
        /// Only the text "true", in any case, turns on stop-logging-when-offline; any other value
        /// turns it off.
        /// </summary>
        public override void ReadIsStopLogOffline()
        {
            var isStopLogOffline = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "OfflineSetting",
                                                          "IsStopLogOffline");
            if (isStopLogOffline.ToLower().Equals("true"))
            {
                IsStopLogOffline = true;
            }
            else
            {
                IsStopLogOffline = false;
            }
        }
        /// <summary>
        /// Paces the polling loop; the parameter hides the field of the same name. Offline: 10
        /// sleeps of 40–49 ms, about 0.4–0.5 s. Online and not logging: 4 sleeps of 25–49 ms.
        /// Logging with an interval of at least 1 s: 4 sleeps of 20–29 ms. Logging with a shorter
        /// interval: no extra pause beyond the loop's own 10 ms. Running is checked before each
        /// sleep, so Stop cuts the pause short.
        /// </summary>
        public override void DelayTime(bool meterOffline, ref Random rand)
        {
            if (meterOffline)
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
            else
            {
                if (!MeterControl.LogFlag)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (!Running)
                        {
                            break;
                        }
                        Thread.Sleep(rand.Next(25, 50));
                    }
                }
                else
                {
                    if (MeterControl.LogFlag && CollectSetting.TotalIntervalSeconds >= 1)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rand.Next(20, 30));
                        }
                    }
                }
            }
        }

        #endregion
    }
}
