/*
 * Runs a background collection loop for one pressure meter of the DPS-EX kind. It reads
 * "value:unit" text from a serial machine object, validates it, marks the meter online or offline,
 * and queues timestamped rows into a locked buffer that SyncReadBuffer drains. Start launches a
 * thread running ReadPressure, which opens the port, repeats AdvanceReadMeasure until a first
 * valid reading, runs CycleReadMeasure until Running is cleared, then sets IsStop; Stop and
 * SwitchCollectMode wait on that flag. Each cycle reads a value, then chains AdjustLogic,
 * OfflineToOnline and ReCollectData, where a false result skips saving and display for that pass.
 * Fields such as pressure, pressureData, meterOffline and NoValueTimes carry state between these
 * steps.
 */
namespace BrareLia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Selbera.Domain.DataProcessing;
    using Selbera.Domain.Thermology;
    using BrareLia.BizLogic;
    using BrareLia.Leak;
    using BrareLia.IOComm;
    using BrareLia.Model;
    using BrareLia.DataAccess;
    using BrareLia.Base;
    using Selbera.Comm.Devices;
    using SPACommon;
    using BrareLia.Module;

    public class DPS_EXDataPicker : SingleDataPickerBase
    {
        /// <summary>
        /// Set true by AdjustLogic after more than three bad readings in a row. It makes DelayTime
        /// use the longer offline pause and makes OfflineToOnline check the device code before
        /// normal saving resumes.
        /// </summary>
        public bool meterOffline = false;
        /// <summary>
        /// Latest raw reading as "value:unit" text, shared by the read, validation, recovery and
        /// display steps.
        /// </summary>
        public string pressure;
        public string temperature;
        public string atmosphere;
        public string electricity;

        /// <summary>
        /// Consecutive invalid readings; AdjustLogic resets it to zero on the first valid one.
        /// </summary>
        public int NoValueTimes = 0;
        public int readSeconds = 0;
        /// <summary>
        /// When this equals 1, DisplayMeasureChar halves its chart refresh intervals.
        /// </summary>
        public int onlineCounts = 0;
        /// <summary>
        /// The current reading split on ':' by AdjustLogic; element 1 is the unit alias that
        /// ReCollectData compares against the gauge unit.
        /// </summary>
        public List<string> pressureData = new List<string>();

        /// <summary>
        /// Source of the jittered sleeps in DelayTime and DisplayMeasureChar.
        /// </summary>
        public Random rand = new Random(System.DateTime.Now.Millisecond * System.DateTime.Now.Millisecond);
        /// <summary>
        /// These timestamps throttle UI refreshes in DisplayMeasureChar and the offline text checks
        /// in AdjustLogic.
        /// </summary>
        public DateTime lastUpdateTextDateTime = System.DateTime.Now;
        public DateTime lastUpdateAllChartDateTime = System.DateTime.Now;
        public DateTime lastUpdateAbbrChartDateTime = System.DateTime.Now;
        public DateTime lastUpdateExceptionTextDateTime = System.DateTime.Now;

        /// <summary>
        /// Time given to the newest high-speed sample; later samples are spaced from it by
        /// Interval.
        /// </summary>
        public DateTime lastUpdatePushTime = System.DateTime.Now;
        /// <summary>
        /// Text after the last NUL separator of the previous high-speed read, prepended to the next
        /// read so a frame split across reads is joined again.
        /// </summary>
        public string PressurePushBuffer { get; set; }
        /// <summary>
        /// Spacing between high-speed samples as a difference of DateTime.ToBinary values, treated
        /// as 100-ns ticks (1E7 per second).
        /// </summary>
        public long Interval { get; set; }

        public Thread SwitchCollectModeThread { get; set; }
        /// <summary>
        /// Set true once AdvanceReadMeasure has finished its first-reading loop; SwitchCollectMode
        /// waits on it before turning continuous upload back on.
        /// </summary>
        public bool IsVerifyFinish { get; set; }
        public UcMeterDPSEX Body { get; set; }
        public DPSEXMachine MachineInstance { get; set; }
        public UcMeterDPSEX MeterControl { get; set; }
        /// <summary>
        /// Built in ReadPressure; appends one row to BufferPressureRows under BufferLockObject.
        /// Callers use BeginInvoke, so each add runs asynchronously.
        /// </summary>
        public AsyncWriteDelegate WriteDelegate { get; set; }

        /// <summary>
        /// Guards BufferPressureRows between the asynchronous writers and SyncReadBuffer.
        /// </summary>
        public override object BufferLockObject { get; set; } = new Object();
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();
        /// <summary>
        /// Last row queued for writing; SaveMeasureValue schedules the next logging slot from its
        /// Date.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }
        /// <summary>
        /// Latest sampled row, used by SaveMeasureValue to fill a logging slot that falls between
        /// two readings.
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }

        /// <summary>
        /// Body and MeterControl both hold the same control. The picker starts stopped (Running
        /// false, IsStop true) so that Start can launch the thread.
        /// </summary>
        public DPS_EXDataPicker(UcMeterDPSEX meter) 
        {
            
            this.Body = meter;
            this.MeterControl = meter;
            Running = false;
            IsStop = true;
            // Precondition: the meter's machine must be a DPSEXMachine; any other type gives null
            // here and the subscription below throws.
            this.MachineInstance = meter.MeterInfo.MachineInstance as DPSEXMachine;

            this.MachineInstance.CheckSerialPortConnectionEvent += new BrareLia.IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            this.GaugeInstance = meter.MeterInfo;

            this.ReadIsStopLogOffline();
        }

        /// <summary>
        /// Sets meter status from serial connection checks. For an ":R:MRMD:" command, the reply is
        /// decoded and must give at least two non-empty colon-separated fields: decoded "A:B" means
        /// Online, while "A:" or "A" means Offline and the machine is disposed. Other commands, or
        /// an empty command or reply, take the status straight from ConnectionState.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            if (!string.IsNullOrEmpty(args.CommandText) && !string.IsNullOrEmpty(args.ReturnValue))
            {
                if (args.CommandText.Contains(":R:MRMD:"))
                {
                    string strDecode = MachineInstance.ResolveMessage(args.ReturnValue, ":MRMD:", 0, 2);
                    string[] valueArray = strDecode.Split(new char[1] { ':' });
                    if (valueArray.Length >= 2 && valueArray[0].Length > 0 && valueArray[1].Length > 0)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        MachineInstance.Dispose();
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


        /// <summary>
        /// The INI value is compared case-insensitively with "true"; any other text sets
        /// IsStopLogOffline to false.
        /// </summary>
        public virtual void ReadIsStopLogOffline()
        {
            string strIsStopLogOffline = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "OfflineSetting", "IsStopLogOffline");
            if (strIsStopLogOffline.ToLower().Equals("true"))
            {
                IsStopLogOffline = true;
            }
            else
            {
                IsStopLogOffline = false;
            }

        }
        /// <summary>
        /// Called by OfflineToOnline when the device reports a serial code different from the
        /// current gauge's. Logging is switched off, the old device entry is removed and the gauge
        /// is given the new SN, pressure and machine type. Range and type are then read again until
        /// Range is filled, and collection restarts. Returns false after any exception and marks
        /// the meter offline.
        /// </summary>
        public virtual bool ReplaceMeter(string serialNumber, string pressure)
        {
            try
            {
                this.MeterControl.LogFlag = false;
                this.MeterControl.RemoveDevice(serialNumber);
                this.MeterControl.MeterInfo.SN = serialNumber;
                this.MeterControl.MeterInfo.RealPressure = pressure;
                this.MeterControl.MeterInfo.GaugeType = MachineInstance.GetSELVENOMachineType();

                int count = 0;
                do
                {
                    // With count starting at 0 and rising after each pass, the fifth entry breaks,
                    // so there are at most four read attempts, 20 ms apart.
                    if (count > 3) break;

                    // Both machine calls receive the gauge by ref and fill its fields, including
                    // Range, which the loop condition checks.
                    Gauge g = this.MeterControl.MeterInfo;
                    this.MachineInstance.ReadPressureRange(ref g);
                    this.MachineInstance.SetGuageType(ref g);
                    Thread.Sleep(20);
                    count++;
                } while (string.IsNullOrEmpty(this.MeterControl.MeterInfo.Range));
                this.MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Online;
                this.MeterControl.ReCollect();
                LogWrapper.Debug("  MeterControl.ReCollect,882");
                this.MeterControl.SelectMe();

                return true;
            }
            catch (Exception exc)
            {
                this.MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Offline;
                LogWrapper.Exception(exc);
                return false;
            }
        }

        /// <summary>
        /// Probes a network device state change by reading pressure: an empty reply marks the meter
        /// offline and disposes the machine. Exceptions are only logged and leave the status
        /// unchanged.
        /// </summary>
        public override void machine_OnNetDeviceStateChangedEvent(object sender, EventArgs e)
        {
            try
            {
                string pressure = MachineInstance.ReadPressure();
                if (string.IsNullOrEmpty(pressure))
                {
                    MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Offline;
                    MachineInstance.Dispose();
                }
                else
                {
                    MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Online;
                }
            }
            catch (Exception exc)
            {
                LogWrapper.Exception(exc);
            }
        }
        /// <summary>
        /// Returns without doing anything if a collection thread is still alive or Running is
        /// already set, so only one loop runs per picker.
        /// </summary>
        public override void Start()
        {
            LogWrapper.Info("Start collecting data......");
            if (CollectDataThread != null && CollectDataThread.IsAlive) return;
            if (Running) return;

            // The machine is fetched again from the meter info because ReplaceMeter or other code
            // may have changed the gauge since construction.
            MachineInstance = MeterControl.MeterInfo.MachineInstance as DPSEXMachine;
            MachineInstance.AbortIOComm = false; //开始抓数时设置为false
            // Cleared so SwitchCollectMode waits for this run's own first valid reading.
            IsVerifyFinish = false;
            CollectDataThread = new Thread(new ThreadStart(this.ReadPressure));
            CollectDataThread.Name = "DataPicker" + this.MeterControl.MeterInfo.SN;
            // Background, so this thread does not keep the process alive on exit.
            CollectDataThread.IsBackground = true;
            // Set before the thread starts, so a Stop that comes first is not undone by it.
            Running = true;
            IsStop = false;
            CollectDataThread.Start();
            // DisplayMeasureChar measures test seconds from this time.
            StartDateTime = System.DateTime.Now;
        }
        /// <summary>
        /// Before stopping, turns off continuous upload, drops the port to 4800 baud and sets
        /// AbortIOComm so blocking reads return. It then clears Running and polls IsStop every 5 ms
        /// for about 100 ms. If the loop has not finished by then it returns false, but it still
        /// disposes the machine.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                LogWrapper.Info("Stop collecting data......");

                if (MachineInstance != null)
                {
                    MachineInstance.SetContinuousUploadState(false);
                    MachineInstance.SwitchBaudRate(4800);
                    MachineInstance.AbortIOComm = true;
                }

                bool result = true;
                Running = false;
                DateTime dtStart = System.DateTime.Now;
                while (!IsStop)
                {
                    Thread.Sleep(5);
                    if ((System.DateTime.Now - dtStart).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        result = false;
                        break;
                    }
                }

                if (MachineInstance != null) MachineInstance.Dispose();

                return result;
            }
            catch (Exception exc)
            {
                LogWrapper.Exception(exc);
                return false;
            }
        }
        /// <summary>
        /// Opens a log record. RecordID is the SN, an underscore and a 17-digit timestamp to the
        /// millisecond, and Count restarts at zero. Leak tests write a LeakModel record; other runs
        /// add a general log record and, when enabled, alarm limits for it.
        /// </summary>
        public override void Log()
        {
            this.StartLogDateTime = System.DateTime.Now;
            Count = 0;
            RecordID = this.MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");

            string logInterval = string.Empty;
            // High-speed mode stores the rate, for example 50 becomes "50Hz". Otherwise the
            // interval is stored in seconds: 0 h, 1 min, 30 s gives "90".
            if (this.CollectSetting.IsHignSpeedMode) logInterval = string.Format("{0}Hz", this.CollectSetting.HignSpeedInterval);
            else logInterval = (this.CollectSetting.IntervalHours * 3600 + this.CollectSetting.IntervalMinutes * 60 + this.CollectSetting.IntervalSeconds).ToString();
            string description = string.Empty;
            string keyword = string.Empty;
            // Every part of the leak record is tied to RecordID through LeakModel_ID. All start
            // and end times begin at StartLogDateTime, and values and results begin empty. The UUT
            // info and setting objects taken from the control receive fresh IDs before they are
            // attached.
            if (this.MeterControl.IsLeakTest)
            {
                var model = new LeakModel();
                model.ID = RecordID;
                var progressData = new LeakProgressData();
                progressData.ID = Guid.NewGuid().ToString("N");
                progressData.LeakModel_ID = model.ID;
                progressData.LogStartTime = StartLogDateTime;
                progressData.LogEndTime = StartLogDateTime;
                progressData.LeakStartTime = StartLogDateTime;
                progressData.LeakEndTime = StartLogDateTime;
                progressData.StartValue = "";
                progressData.EndValue = "";
                progressData.WaitTimeS = 0;
                model.ProgressData = progressData;
                var resultData = new LeakResultData();
                resultData.ID = Guid.NewGuid().ToString("N");
                resultData.LeakModel_ID = model.ID;
                resultData.Leakage = null;
                resultData.LeakRate = null;
                model.ResultData = resultData;
                var uutInfo = this.MeterControl.LeakUUTInfo;
                uutInfo.ID = Guid.NewGuid().ToString("N");
                uutInfo.LeakModel_ID = model.ID;
                model.UUTInfo = uutInfo;
                var setting = this.MeterControl.LeakSetting;
                setting.ID = Guid.NewGuid().ToString("N");
                setting.LeakModel_ID = model.ID;
                model.Setting = setting;

                LeakDBHelper.CreateRecord(model);
            }
            else
            {
                DataAccess.LogIIRecord.Instance.Add(RecordID, RecordName, StartLogDateTime, logInterval, this.MeterControl.MeterInfo, null, "", description, keyword);

                //自动添加报警界限查询
                try
                {
                    bool IsShowAlarm = true;
                    string strSN = this.MeterControl.MeterInfo.SN;
                    // The INI section is the meter SN. "TRUE" or "FALSE" are compared
                    // case-insensitively, and any other value counts as showing alarms.
                    string TextAlarm = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, /*Section*/strSN, "IsShowAlarmInDataShow");
                    if (TextAlarm.ToUpper().Equals("TRUE")) { IsShowAlarm = true; }
                    else if (TextAlarm.ToUpper().Equals("FALSE")) { IsShowAlarm = false; }
                    else { IsShowAlarm = true; /*ini中没有找到对应的串号即是表没有报警记录，需要报警，也就返回true；*/ }

                    if (IsShowAlarm)
                    {
                        // A missing limit is stored as 0 with its on-flag false, so the flag and
                        // not the value decides whether the limit applies.
                        double? AlarmHighValue = this.MeterControl.AlarmUp.HasValue ? this.MeterControl.AlarmUp : 0;
                        double? AlarmUnderValue = this.MeterControl.AlarmDown.HasValue ? this.MeterControl.AlarmDown : 0;
                        string altUnit = this.MeterControl.MeterInfo.TargetUnit;
                        bool isUpLimitOn = this.MeterControl.AlarmUp.HasValue ? true : false;
                        bool isLowLimitOn = this.MeterControl.AlarmDown.HasValue ? true : false;
                        bool isUseAlarm = BrareLia.DataAccess.NewDSet.Alarm.Instance.Insert(AlarmHighValue, AlarmUnderValue, altUnit, RecordID, isUpLimitOn, isLowLimitOn);
                    }
                }
                catch (Exception exc)
                {
                    // A failure while storing alarm limits is logged and does not undo the record
                    // already created.
                    LogWrapper.Exception(exc);
                }
            }
        }

        /// <summary>
        /// Body of the collection thread. Its three phases run in order on the opened port. IsStop
        /// is set only after all of them return, and Stop and SwitchCollectMode wait on that flag.
        /// </summary>
        public override void ReadPressure()
        {
            LogWrapper.Info("ReadPressure:START");
            
            

            WriteDelegate = new AsyncWriteDelegate(delegate(BufferPressureData pRow)
            {
                lock (BufferLockObject)
                {
                    BufferPressureRows.Add(pRow);
                }
            });

            MachineInstance.Open(MeterControl.MeterInfo.PortName);
            // Blocks until a first valid reading arrives or Running is cleared.
            AdvanceReadMeasure();
            CycleReadMeasure();
            DeviceChange();

            IsStop = true;
            LogWrapper.Info("ReadPressure:END");

        }
        /// <summary>
        /// Repeats every 20 ms until the reading contains ':' and has at least two characters, or
        /// until Running is cleared. For example "12.5:kPa" ends the loop, while "" or "12.5" keeps
        /// it going. In high-speed mode continuous upload is paused and the upload stream is read
        /// before each polled read, and then turned on again. IsVerifyFinish is set even when the
        /// loop ends because of Running.
        /// </summary>
        public override void AdvanceReadMeasure()//此方法只是同步第一个压力
        {
            if (baudrateChanged) ModifyBaudRate();

            do
            {
                try
                {
                    System.Threading.Thread.Sleep(20);

                    if (MeterControl.DataPicker.CollectSetting.IsHignSpeedMode)
                    {
                        MachineInstance.SetContinuousUploadState(false);
                        MachineInstance.ReadUploadPressure();
                    }
                    pressure = MeterControl.MeterInfo.RealPressure = MachineInstance.ReadPressure();
                    if (MeterControl.DataPicker.CollectSetting.IsHignSpeedMode) MachineInstance.SetContinuousUploadState(true);
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                }

            }
            while (Running && (!(!string.IsNullOrEmpty(pressure) && pressure.Contains(":")) || pressure.Length < 2));

            this.IsVerifyFinish = true;
        }
        /// <summary>
        /// Per-pass loop. It returns when the control is disposed or Running is cleared after the
        /// delay. Exceptions mark the meter offline and end the loop only if the control has been
        /// disposed; otherwise the next pass retries.
        /// </summary>
        public override void CycleReadMeasure()
        {
            while (true)
            {
                // Refreshed on every pass because ReplaceMeter and unit changes update MeterInfo.
                this.GaugeInstance = MeterControl.MeterInfo;
                try
                {
                    if (MeterControl.IsDisposed) return;
                    DelayTime(meterOffline, ref rand);
                    
                    if (!this.Running) return;

                    int deviceCounts = MeterControl.MainForm.GetOnlineDeviceCounts();
                    if (baudrateChanged) ModifyBaudRate();

                    if (MeterControl.DataPicker.CollectSetting.IsHignSpeedMode)
                    {
                        // Empty upload text counts as a lost device: the meter is marked offline,
                        // the pressure is cleared and upload is requested again. The continue
                        // still reaches DelayTime at the top of the loop.
                        string uploadPressure = MachineInstance.ReadUploadPressure();
                        if (uploadPressure.Length < 1 && MeterControl != null)
                        {
                            MeterControl.MeterInfo.Status = MeterStatus.Offline;
                            pressure = null;
                            MachineInstance.SetContinuousUploadState(true);
                            continue;
                        }
                        string pushText = PressurePushBuffer + uploadPressure;
                        bool hasPushBuffer = !string.IsNullOrEmpty(PressurePushBuffer);
                        DateTime lastPushTime = lastUpdatePushTime;
                        string realUnit = string.Empty;
                        // The stream abbreviates some unit names, for example MMHG appears as HG
                        // and KGF/CM2 as KGF. Other units are matched by their upper-case name.
                        switch (MeterControl.MeterInfo.RealUnit.ToUpper())
                        {
                            case "MMHG":
                                realUnit = "HG";
                                break;
                            case "MMH2O":
                                realUnit = "H2O";
                                break;
                            case "KGF/CM2":
                                realUnit = "KGF";
                                break;
                            default:
                                realUnit = MeterControl.MeterInfo.RealUnit.ToUpper();
                                break;
                        }
                        // Frames are separated by NUL, and only pieces containing "*P" and the
                        // unit token count as samples.
                        IEnumerable<string> pushPressures = pushText.Split(new char[] { '\0' }).Where(t => t.Contains("*P") && t.Contains(realUnit));
                        // The last piece becomes the carried buffer: empty if the text ended with
                        // NUL, otherwise a partial frame to be completed by the next read.
                        PressurePushBuffer = pushText.Split(new char[] { '\0' }).LastOrDefault();

                        if (pushPressures.Count() > 0)
                        {
                            // Nominal spacing in ticks: 1E7 divided by the rate, so 50 Hz gives
                            // 200000 ticks, which is 20 ms.
                            long interval = (long)(1E7 / MeterControl.DataPicker.CollectSetting.HignSpeedInterval);
                            // When a fragment was carried over, the stream is treated as
                            // continuous and the clock moves on by one nominal interval per frame.
                            // Otherwise spacing is estimated from the elapsed time divided by the
                            // frame count. For example 3 frames after 90 ms at 50 Hz gives 30 ms,
                            // which is capped to 20 ms, and a negative result becomes half the
                            // nominal value.
                            if (hasPushBuffer)
                            {
                                this.Interval = interval;
                                this.lastUpdatePushTime = DateTime.FromBinary(lastUpdatePushTime.ToBinary() + this.Interval * pushPressures.Count());
                            }
                            else
                            {
                                this.Interval = (System.DateTime.Now.ToBinary() - lastPushTime.ToBinary()) / pushPressures.Count();
                                if (this.Interval > interval) this.Interval = interval;
                                else if (this.Interval < 0L) this.Interval = (long)(interval * 0.5);
                                this.lastUpdatePushTime = System.DateTime.Now;
                            }
                        }

                        // A frame such as "*P12.34KPA" becomes "12.34:KPA". The last frame feeds
                        // validation and display later in the pass.
                        if (pushPressures.LastOrDefault() != null) pressure = pushPressures.LastOrDefault().Replace("*P", "").Replace(realUnit, ":" + realUnit).Trim();

                        // pushIndex is raised before use, so the first logged frame is stamped
                        // lastPushTime plus two intervals, the next plus three, and so on.
                        int pushIndex = 1;
                        foreach (string curPressure in pushPressures)
                        {
                            // The gauge value is updated for every frame even when not logging, so
                            // it always holds the newest sample.
                            GaugeInstance.RealPressure = curPressure.Replace("*P", "").Replace(realUnit, ":" + realUnit).Trim();
                            if (MeterControl.LogFlag)
                            {
                                MeasureID++;
                                pushIndex++;
                                long pushTime = lastPushTime.ToBinary() + pushIndex * this.Interval;
                                BufferPressureData tempData = GetPushData(DateTime.FromBinary(pushTime), GaugeInstance.RealValueString);
                                // The push clock only moves forward to the newest stamped sample.
                                if (this.lastUpdatePushTime.ToBinary() < pushTime) this.lastUpdatePushTime = DateTime.FromBinary(pushTime);
                                LastPickData = tempData;
                                this.WriteDelegate.BeginInvoke(tempData, null, null);
                                LastLogData = tempData;
                            }
                        }
                    }
                    else
                    {
                        UpdateMeasureValue(true);
                    }

                    // While the control is waiting, the pass sleeps 50 ms and skips validation,
                    // saving and display.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }
                    // Each check returns false to skip saving and display for this pass.
                    if (!AdjustLogic()) continue;
                    if (!OfflineToOnline()) continue;
                    if (!ReCollectData()) continue;
                    SaveMeasureValue();
                    DisplayMeasureChar();
                }
                catch (Exception exc)
                {
                    if (MeterControl != null)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }
                    LogWrapper.Exception(exc);
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns false without reading when isExist is false. Otherwise it reads pressure and,
        /// when temperature is recorded, stores it as "value:symbol".
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
            if (!isExist) return false;

            pressure = MachineInstance.ReadPressure();
            if (IsRecordTemperature())
            {
                //温度数据
                Temperature temp = MachineInstance.GetTemperature();
                temperature = DataConverter.DoubleToICString(temp.Value) + ":" + temp.Unit.Symbol;
            }
            return true;
        }
        /// <summary>
        /// Validates pressure in two steps: first the "value:unit" form, then that the value part
        /// is non-empty and parses as a number. Each failure raises NoValueTimes and shows no
        /// value. The fourth failure in a row marks the meter offline and sets meterOffline. The
        /// first check clears the displayed pressure, while the second keeps the raw text. On
        /// success the meter is marked online, the counter is reset and pressureData is left for
        /// ReCollectData.
        /// </summary>
        public override bool AdjustLogic()
        {
            if (!(!string.IsNullOrEmpty(pressure) && pressure.Contains(":")) || pressure.Length < 2)
            {
                this.NoValueTimes++;

                MeterControl.SetNoValueShow();
                LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes634:" + NoValueTimes.ToString());
                if (this.NoValueTimes > 3)
                {
                    this.GaugeInstance.RealPressure = "";
                    this.GaugeInstance.RealTemperature = Selbera.Domain.Thermology.Temperature.Empty;
                    this.MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Offline;
                    
                    if (!meterOffline || (System.DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds > 0.4)
                    {
                            
                        lastUpdateExceptionTextDateTime = System.DateTime.Now;
                    }
                    meterOffline = true;
                    LogWrapper.Debug(" meterOffline = true,573");
                    
                }
                
                return false;
            }

            this.MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Online;
            this.NoValueTimes = 0;

            // The reading contains ':', so Split always yields at least two parts and indexes 0
            // and 1 exist below.
            this.pressureData = pressure.Split(new char[] { ':' }).ToList();
            double rp = double.NaN;
            if (!(pressureData[0].Length != 0 && pressureData[1].Length != 0) || !DataConverter.StringToChinaDouble(pressureData[0], ref rp))
            {
                this.NoValueTimes++;
                MeterControl.SetNoValueShow();
                LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes670:" + NoValueTimes.ToString());
                if (this.NoValueTimes > 3)
                {
                    this.GaugeInstance.RealPressure = pressure;
                    this.GaugeInstance.RealTemperatureStr = temperature;
                    this.MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Offline;
                    if (!meterOffline || (System.DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds > 0.4)
                    {
                        
                        lastUpdateExceptionTextDateTime = System.DateTime.Now;
                    }
                    meterOffline = true;
                    LogWrapper.Debug(" meterOffline = true,603");
                }
                
                return false;
            }

            this.MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Online;
            NoValueTimes = 0;
            if (this.NoValueTimes != 0) return false;
            return true;
        }
       
        
        /// <summary>
        /// Runs only after the meter went offline. An empty device code keeps the meter offline and
        /// skips the pass. A different code means a different meter is attached and ReplaceMeter
        /// takes over; the same code restores the last values. Once meterOffline is cleared it
        /// returns false, so the recovery pass is not saved and the next pass runs normally.
        /// </summary>
        public override bool OfflineToOnline()
        {
            if (!meterOffline) return true;

            string PressureCode = this.MachineInstance.ReadPressureCode();
            if (string.IsNullOrEmpty(PressureCode))
            {
                return false;
            }
            
            if (!PressureCode.Equals(GaugeInstance.SN))
            {
                //替换表
                ReplaceMeter(PressureCode, pressure);
            }
            else
            {
                this.GaugeInstance.RealPressure = this.pressure;
                this.GaugeInstance.RealTemperatureStr = temperature;
                LogWrapper.Debug("  MeterControl.ReCollect,638");
            }
            this.meterOffline = false;
            LogWrapper.Debug(" meterOffline = false,643");
            return false;
            
            
        }
        /// <summary>
        /// Detects a unit change. In automatic mode a change is flagged when the profile marks a
        /// switch or when the unit alias from the device, converted to a name, differs from
        /// RealUnit, ignoring case. In manual mode a change is flagged when TargetUnit differs from
        /// the profile target. A change, including one already flagged in unitChanged, refreshes
        /// the UI and restarts collection, and the pass returns false so the value is not saved.
        /// </summary>
        public override bool ReCollectData()
        {
            if (this.GaugeInstance.DeviceProfile.PressureUnitType == BrareLia.Model.PressureUnitType.Automatic)
            {
                if (this.GaugeInstance.DeviceProfile.SwitchedUnit || !GaugeInstance.RealUnit.ToUpper().Equals(PressureConversion.ConvertUnitAliasToName(pressureData[1]).ToUpper()))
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

            if (unitChanged)
            {
                if (this.MeterControl.MeterInfo.GaugeType.Contains("160") || this.MeterControl.MeterInfo.GaugeType.Contains("CDP") || this.MeterControl.MeterInfo.GaugeType.Contains("161"))
                {
                    if (!MeterControl.DataPicker.CollectSetting.IsHignSpeedMode)
                    //DPS0319芯片换单位返回的数值偶尔为旧值，故切换单位是重新读一次压力。发单位命令不设置高速模式
                    {
                        this.GaugeInstance.RealPressure = MachineInstance.ReadPressure();
                    }
                    else
                    {
                        // In high-speed mode a new read is not requested; the carried stream
                        // fragment is dropped instead.
                        PressurePushBuffer = string.Empty;

                    }

                }
                // Only the text is refreshed, and Count restarts so charts begin again after the
                // unit switch.
                MeterControl.UpdateUI(true, false, false, 0, 0.0, GaugeInstance);
                MeterControl.ReCollect();

                Count = 0;
                this.unitChanged = false;
                MeterControl.IsNeedRefreshAlarm = true;
                return false;
            }

            return true;
        }
        /// <summary>
        /// In normal mode while logging, places rows on slots one step apart, where a step is
        /// TotalIntervalSeconds times LoggingIntervalFactor. The first row is written at once. If
        /// the current time is more than two steps past the last row, the slot is missed and a row
        /// is written at the current time. Otherwise, for example with a 1 s step, last row at
        /// 10.0, slot 11.0 and current 11.05: a pick at 10.9 (0.1 &gt; 0.05) logs the fresh reading
        /// stamped at 11.0. A pick at 10.95 (0.05, not greater) logs a copy of that pick stamped at
        /// 11.0.
        /// </summary>
        public override void SaveMeasureValue()//此方法只是保存每秒一个值
        {
            if (MeterControl.LogFlag && !MeterControl.DataPicker.CollectSetting.IsHignSpeedMode)//高速模式时在CycleReadMeasure保存数据
            {
                DateTime current = System.DateTime.Now;
                if (LastLogData == null)
                {
                    MeasureID++;
                    BufferPressureData tempData = GetData(current);
                    {
                        LastPickData = tempData;
                        this.WriteDelegate.BeginInvoke(tempData, null, null);
                        LastLogData = tempData;
                    }

                }
                else
                {
                    if (LastLogData != null || LastPickData != null)
                    {
                        DateTime lastLogCanAddDateTime = LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);
                        if (current > lastLogCanAddDateTime)
                        {
                            if (current > lastLogCanAddDateTime.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                            {
                                lastLogCanAddDateTime = current;
                                MeasureID++;
                                BufferPressureData tempData = GetData(lastLogCanAddDateTime);
                                this.WriteDelegate.BeginInvoke(tempData, null, null);
                                LastLogData = tempData;

                            }
                            else
                            {

                                TimeSpan a = lastLogCanAddDateTime - LastPickData.Date;
                                TimeSpan b = current - lastLogCanAddDateTime;
                                if (a > b)
                                {
                                    MeasureID++;
                                    BufferPressureData tempData = GetData(lastLogCanAddDateTime);
                                    this.LastLogData = tempData;
                                    this.WriteDelegate.BeginInvoke(tempData, null, null);
                                    LastLogData = tempData;
                                }
                                else
                                {
                                    MeasureID++;
                                    BufferPressureData tempData = BufferPressureDataExtend.Clone(LastPickData);
                                    tempData.Date = lastLogCanAddDateTime;
                                    tempData.MeasureID = MeasureID;
                                    this.WriteDelegate.BeginInvoke(tempData, null, null);
                                    LastLogData = tempData;
                                }
                            }
                        }
                        // The current reading becomes the candidate for the next slot on every
                        // pass, whether or not a row was written.
                        LastPickData = GetData(current);
                    }

                }
            }
            // Applies in both modes. Once the elapsed log time reaches TotalSeconds logging stops,
            // and on a single-device setup the main form's stop handling runs too.
            if (this.MeterControl.LogFlag && !this.CollectSetting.NoSetTestTime)
            {
                double totalTestSeconds = (System.DateTime.Now - this.StartLogDateTime).TotalSeconds;
                if (totalTestSeconds >= this.CollectSetting.TotalSeconds)
                {
                    this.MeterControl.LogFlag = false;
                    if (MainForm.SupportMaxDeviceCounts == 1)
                    {
                        this.MeterControl.MainForm.OnStopLog();
                    }
                }
            }
        }
        /// <summary>
        /// Pushes pressure and temperature into the gauge and refreshes the UI on separate timers.
        /// Text refreshes after more than 0.4 s, the full chart after more than 1 s and the
        /// abbreviated chart after more than 2 s. The two chart times halve when onlineCounts is 1.
        /// Count is passed to UpdateUI, rises once per refresh and restarts after a recollect.
        /// </summary>
        public override void DisplayMeasureChar()
        {
            this.GaugeInstance.RealPressure = pressure;
            this.GaugeInstance.RealTemperatureStr = temperature;
            bool isUpdateAbbrChart = false;
            bool isUpdateAllChart = false;
            bool isUpdateText = false;
            double testSeconds = (System.DateTime.Now - this.StartDateTime).TotalSeconds;
            int readCounts = this.MeasureID;
            readSeconds += 1;

            // Random.Next excludes its upper bound, so this sleeps 10 to 19 ms.
            Thread.Sleep(rand.Next(10, 20));

            //刷新文本
            if ((System.DateTime.Now - lastUpdateTextDateTime).TotalSeconds > 0.4)
            {
                isUpdateText = true;
                lastUpdateTextDateTime = System.DateTime.Now;
            }

            //全部
            if ((System.DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 1.0
                || onlineCounts == 1 && (System.DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 0.5)
            {
                isUpdateAllChart = true;
                lastUpdateAllChartDateTime = System.DateTime.Now;
            }

            //简略显示
            if ((System.DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 2.0
                || onlineCounts == 1 && (System.DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 1.0)
            {
                isUpdateAbbrChart = true;
                lastUpdateAbbrChartDateTime = System.DateTime.Now;
            }

            if (isUpdateText || isUpdateAllChart || isUpdateAbbrChart)
            {
                if (MeterControl.IsRecollect)
                {
                    Count = 0;
                    this.MeterControl.IsRecollect = false;
                }
                if (this.Running)
                {
                    MeterControl.UpdateUI(isUpdateText, isUpdateAllChart, isUpdateAbbrChart, Count, testSeconds, this.GaugeInstance);
                    Count++;
                }
            }
           
        }
        /// <summary>
        /// Builds one log row from the gauge's current displayed value plus max, min and average
        /// formatted in the target unit. The row carries RecordID and the current MeasureID and is
        /// flagged as leak data during leak tests.
        /// </summary>
        public override BufferPressureData GetData(System.DateTime current)
        {
            string strMax = "";
            string strMin = "";
            string strAvg = "";
            strMax = GaugeInstance.FormatPressureString(this.GaugeInstance.MaxValue, this.GaugeInstance.TargetUnit);
            strMin = GaugeInstance.FormatPressureString(this.GaugeInstance.MinValue, this.GaugeInstance.TargetUnit);
            strAvg = GaugeInstance.FormatPressureString(this.GaugeInstance.AvgValue, this.GaugeInstance.TargetUnit);
            string strTemp = GaugeInstance.RealTemperature.Value.ToString();
            BufferPressureData recordData = new BufferPressureData(RecordID, MeasureID, GaugeInstance.RealValueString, GaugeInstance.TargetUnit, strTemp, current, strMax, strMin, strAvg);
            if (this.MeterControl.IsLeakTest)
            {
                recordData.IsLeakData = true;
            }
            return recordData;
        }
        /// <summary>
        /// Same row as GetData, except the pressure text is passed in, so each high-speed frame is
        /// stored with its own value rather than the gauge's latest one.
        /// </summary>
        public BufferPressureData GetPushData(System.DateTime current, string pressure)
        {
            string strMax = "";
            string strMin = "";
            string strAvg = "";
            strMax = GaugeInstance.FormatPressureString(this.GaugeInstance.MaxValue, this.GaugeInstance.TargetUnit);
            strMin = GaugeInstance.FormatPressureString(this.GaugeInstance.MinValue, this.GaugeInstance.TargetUnit);
            strAvg = GaugeInstance.FormatPressureString(this.GaugeInstance.AvgValue, this.GaugeInstance.TargetUnit);
            string strTemp = GaugeInstance.RealTemperature.Value.ToString();
            BufferPressureData recordData = new BufferPressureData(RecordID, MeasureID, pressure, GaugeInstance.TargetUnit, strTemp, current, strMax, strMin, strAvg);
            if (this.MeterControl.IsLeakTest)
            {
                recordData.IsLeakData = true;
            }
            return recordData;
        }

        /// <summary>
        /// After this, the next SaveMeasureValue writes its first row at once and MeasureID
        /// restarts at 1, because it is raised before each use.
        /// </summary>
        public override void SetInitPickPara()
        {
            MeasureID = 0;
            LastLogData = null;
            LastPickData = null;
        }
        /// <summary>
        /// The connection handler is detached while the baud rate changes and attached again
        /// afterwards; removal works with a new delegate because delegates compare by target and
        /// method. Clearing baudrateChanged lets SwitchCollectMode's wait end.
        /// </summary>
        public override void ModifyBaudRate()
        {
            MachineInstance.CheckSerialPortConnectionEvent -= new BrareLia.IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            MachineInstance.ModifyBaudRate(this.BaudRate);
            baudrateChanged = false;
            MachineInstance.CheckSerialPortConnectionEvent += new BrareLia.IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }
        /// <summary>
        /// Waits up to 100 ms for the lock. It returns null when the lock is busy or the buffer is
        /// empty; otherwise it returns all rows sorted by Date and empties the buffer. Sorting is
        /// needed because rows added through BeginInvoke can arrive in any order.
        /// </summary>
        public override List<BufferPressureData> SyncReadBuffer()
        {
            if (System.Threading.Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> bufferList = null;
                try
                {
                    if (BufferPressureRows.Count == 0)
                    {
                        return bufferList;
                    }
                    bufferList = new List<BufferPressureData>();
                    bufferList.AddRange(BufferPressureRows.OrderBy(t => t.Date).ToArray());
                    BufferPressureRows.Clear();
                }
                finally
                {
                    System.Threading.Monitor.Exit(BufferLockObject);
                }
                return bufferList;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Pause at the start of each pass. Offline: 10 sleeps of 40–49 ms. Not logging: 4 sleeps
        /// of 25–49 ms. Logging with an interval of at least 1 s: 4 sleeps of 20–29 ms. Logging
        /// with a sub-second interval: no pause. Running is checked before each sleep, so a stop
        /// waits at most one sleep.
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
                return;
            }
            if (!this.MeterControl.LogFlag) //not logging
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!Running)
                    {
                        break;
                    }
                    Thread.Sleep(rand.Next(25, 50));
                }
                return;
            }
            if (this.MeterControl.LogFlag)
            {
                if (CollectSetting.TotalIntervalSeconds >= 1) //log
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (!Running)
                        {
                            break;
                        }
                        Thread.Sleep(rand.Next(20, 30));
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Stops the loop and, on a background thread, waits for IsStop, sets the new baud rate and
        /// restarts collection. It then waits until baudrateChanged is false and AdvanceReadMeasure
        /// has finished before turning continuous upload on for high-speed mode. High speed uses
        /// 256000 baud for versions starting with "DPS-EX" and 38400 otherwise; normal mode uses
        /// 4800.
        /// </summary>
        public void SwitchCollectMode(bool isSwitchHignSpeedMode, double count)
        {
            MachineInstance.SetContinuousUploadState(false);
            if (Running) Running = false;

            SwitchCollectModeThread = new Thread(() =>
            {
                while (!IsStop) { Thread.Sleep(10); }//wait for thread stop

                if (isSwitchHignSpeedMode)
                {
                    int baudRate = !MachineInstance.Version.StartsWith("DPS-EX") ? 38400 : 256000;
                    MachineInstance.SetUploadCount(count);
                    MachineInstance.SwitchBaudRate(baudRate);

                    this.BaudRate = baudRate;
                }
                else
                {
                    MachineInstance.SetContinuousUploadState(false);
                    MachineInstance.SwitchBaudRate(4800);

                    this.BaudRate = 4800;
                }

                IsVerifyFinish = false;
                // Join waits until the old thread has fully returned; otherwise Start's alive
                // check could return early and no new loop would run.
                if (CollectDataThread != null) CollectDataThread.Join();
                Start();
                while (baudrateChanged || !IsVerifyFinish) //wait read over
                {
                    Thread.Sleep(10);
                }
                if (isSwitchHignSpeedMode)
                {
                    MachineInstance.SetContinuousUploadState(true);
                    // The push clock restarts here, so the first interval estimate measures from
                    // the moment upload resumes.
                    this.lastUpdatePushTime = System.DateTime.Now;
                }
                IsVerifyFinish = false;

            });
            SwitchCollectModeThread.IsBackground = true;
            SwitchCollectModeThread.Start();
        }
        /// <summary>
        /// Signature of the row appender that WriteDelegate runs asynchronously.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
    }

}
