/*
 * Reads channel values from a DPC2Machine for one UcMeterDPC2 meter, keeps the meter's online
 * state and display current, and emits timed BufferPressureData rows while logging is on. Start
 * sets the run flags and calls StartReadingValue. ReadMeasure opens the port and stays in
 * CycleReadMeasure, whose every pass fills the meter's value dictionaries, checks that something
 * was read, recovers or swaps the meter after it was offline, then saves and redraws. Log begins a
 * logging session by setting RecordID, StartLogDateTime and the counters that SaveMeasureValue and
 * GetData use, and it writes either a leak-test record or a main record with channel-info rows.
 * Stop clears Running, which the cycle and the waits in PauseOrDelay check. When the cycle ends,
 * DeviceChange disposes the machine and nulls MachineInstance, and Start fetches it again.
 */
using System;
using System.Collections.Generic;
using BrareLia.IOComm;
using BrareLia;
using BrareLia.Base;
using Selbera.Comm.Core;
using Selbera.Comm.Devices.DPC2;
using BrareLia.BizLogic;
using System.Threading;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using BrareLia.Model;
using Selbera.Comm.Devices;
using BrareLia.Module;

namespace BrareLia
{
    /// <summary>
    /// Running, Count, MeasureID, RecordID, RecordName, StartLogDateTime, StartDateTime and
    /// CollectSetting are not declared in this class. They are inherited state shared by Start,
    /// Log, the steps of the reading loop and the meter control.
    /// </summary>
    public class DPC2DataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// Signature of the row writer. WriteDelegate holds an instance that wraps AsyncWrite and
        /// is called with BeginInvoke, so saving a row does not block the reading loop.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        /// <summary>
        /// Last row handed to the writer. Its Date is the anchor from which SaveMeasureValue
        /// computes the next due time, and while it is null the next save writes a row at once.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }

        /// <summary>
        /// Newest sample taken while logging. It is replaced at the end of every save pass, and the
        /// catch-up branch of SaveMeasureValue either compares its time with the due time or clones
        /// it.
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }

        public override object BufferLockObject { get; set; } = new object();
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();

        /// <summary>
        /// Filled by Log through ConvertToChannelInfo in the non-leak path. ConvertToChannelData
        /// reads channel IDs through the meter's DataPickerInstance.ChannelInfos, so data rows are
        /// built only for channels that have an entry here.
        /// </summary>
        public Dictionary<LogIIChannelType, ChannelInfoStruct> ChannelInfos { get; set; }
        /// <summary>
        /// Taken from MeterInfo in the constructor and again in Start. DeviceChange sets it to null
        /// after the read loop ends.
        /// </summary>
        public DPC2Machine MachineInstance { get; set; }
        public UcMeterDPC2 MeterControl { get; set; }
        public AsyncWriteDelegate WriteDelegate { get; set; }
        public Dictionary<string, MeasureChannelType> DicIdAndValue { get; set; } = new Dictionary<string, MeasureChannelType>();
        public List<MeasureStruct> ChannelInfoListCurrent { get; set; } = new List<MeasureStruct>();

        /// <summary>
        /// The "as" cast leaves MachineInstance null when the meter's MachineInstance is not a
        /// DPC2Machine. Every later call through it would then throw.
        /// </summary>
        public DPC2DataPicker(UcMeterDPC2 meter)
        {
            MeterControl = meter;
            WriteDelegate = new AsyncWriteDelegate(AsyncWrite);
            MachineInstance = MeterControl.MeterInfo.MachineInstance as DPC2Machine;
        }

        /// <summary>
        /// Maps USB attach state to the meter status. A detach also closes the comm instance, so
        /// the next read does not use a closed link.
        /// </summary>
        public override void usb_OnDeviceChanged(object sender, EventArgs e)
        {
            try
            {
                if (MachineInstance.DeviceInstance.CommInstance != null)
                {
                    // CommInstance is treated as an iUsbClient. Any exception raised here or below
                    // is logged and does not leave the handler.
                    if ((MachineInstance.DeviceInstance.CommInstance as iUsbClient).Client.IsAttached)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        MachineInstance.DeviceInstance.CommInstance.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Starts a logging session: it resets the counters, builds RecordID and writes the
        /// database header for either leak-test or normal mode. If the normal-mode writes fail, it
        /// tells the meter to turn logging back off.
        /// </summary>
        public override void Log()
        {
            try
            {
                // MeasureID starts at 0 because SaveMeasureValue increments it before each GetData
                // call, so the first row of the session gets MeasureID 1.
                StartLogDateTime = DateTime.Now;
                Count = 0;
                MeasureID = 0;

                Gauge gauge = (Gauge)MeterControl.MeterInfo;

                // RecordID is the meter serial, an underscore, then the start time to the
                // millisecond as 17 digits. It keys the main record, the channel infos, the leak
                // model and every BufferPressureData row.
                RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
                // The interval is stored as total seconds: 0 hours, 1 minute and 30 seconds gives
                // 0 + 60 + 30 = 90.
                string collInterval = (CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60 + (decimal)CollectSetting.IntervalSeconds).ToString();
                string pressureColor = string.Empty;
                string temperatureColor = string.Empty;
                //开启Leak测试
                if (MeterControl.IsLeakTest)
                {
                    // Leak mode creates one LeakModel whose ID is RecordID. Its progress, result,
                    // UUT and setting parts each get a new 32-hex-digit GUID and point back
                    // through LeakModel_ID. Every progress time starts equal to StartLogDateTime,
                    // and the start/end values are empty and the leakage/rate null until filled
                    // later.
                    BrareLia.Leak.LeakModel model = new BrareLia.Leak.LeakModel();
                    model.ID = RecordID;
                    BrareLia.Leak.LeakProgressData progressData = new BrareLia.Leak.LeakProgressData();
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
                    BrareLia.Leak.LeakResultData leakResult = new BrareLia.Leak.LeakResultData();
                    leakResult.ID = Guid.NewGuid().ToString("N");
                    leakResult.LeakModel_ID = model.ID;
                    leakResult.Leakage = null;
                    leakResult.LeakRate = null;
                    model.ResultData = leakResult;
                    // UUTInfo and Setting come from the meter control, and each session overwrites
                    // their ID and LeakModel_ID before attaching them.
                    BrareLia.Leak.LeakUUTInfo uutInfo = this.MeterControl.LeakUUTInfo;
                    uutInfo.ID = Guid.NewGuid().ToString("N");
                    uutInfo.LeakModel_ID = model.ID;
                    model.UUTInfo = uutInfo;
                    BrareLia.Leak.LeakSetting setting = this.MeterControl.LeakSetting;
                    setting.ID = Guid.NewGuid().ToString("N");
                    setting.LeakModel_ID = model.ID;
                    model.Setting = setting;

                    // The leak path writes no LogIIRecord or channel info, so ChannelInfos is not
                    // rebuilt here.
                    BrareLia.Leak.LeakDBHelper.CreateRecord(model);
                }
                else
                {
                    // A name the user already set is kept. Only an empty name gets the default of
                    // gauge type plus the local time.
                    if (string.IsNullOrEmpty(RecordName))
                    {
                        RecordName = gauge.GaugeType + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                    }
                    // Min, max and average all start as the current RealValue, and both color
                    // fields stay empty.
                    LogIIRecord record = new LogIIRecord()
                    {
                        RecordID = RecordID,//记录ID
                        RecordName = RecordName,
                        StartDateTime = StartDateTime,//采集日期
                        CollectInterval = collInterval,//采集间隔
                        PressureColor = pressureColor, //压力颜色
                        TemperatureColor = temperatureColor,//温度颜色
                        SerialNumber = MeterControl.MeterInfo.SN,//仪表序列号
                        RecordNumber = MeterControl.MeterInfo.GaugeType + "_" + DateTime.Now.ToString("yyyyMMddHHmmss"),//记录编号
                        Model = "DPC2",//仪表类型
                        IsUpload = "0",//上传状态
                        RangeUp = double.Parse(MeterControl.MeterInfo.RangeHigh.ToString()),//量程上限
                        RangeDown = double.Parse(MeterControl.MeterInfo.RangeLow.ToString()),//量程下限
                        RangeUnit = MeterControl.MeterInfo.RangeUnit,//量程单位
                        Range = MeterControl.MeterInfo.Range.ToString(),//量程
                        MinValue = MeterControl.MeterInfo.RealValue.ToString(),//采集最小值
                        MaxValue = MeterControl.MeterInfo.RealValue.ToString(),//采集最大值
                        AvgValue = MeterControl.MeterInfo.RealValue.ToString(),
                        RealUnit = MeterControl.MeterInfo.TargetUnit,//采集单位

                    };
                    bool b_record = DataAccess.LogIIRecord.Instance.Add(record);//记录主表
                    // Only channels that are charted and have a current reading get a channel info
                    // (see ConvertToChannelInfo). The record is passed so each info carries its
                    // RecordID.
                    ChannelInfos = ConvertToChannelInfo(gauge, record);
                    bool b_info = true;
                    foreach (var item in ChannelInfos)
                    {
                        ADT760ChannelInfo channel = new ADT760ChannelInfo()
                        {
                            ChannelName = item.Value.ChannelName,
                            RecordID = RecordID,
                            Unit = item.Value.Unit,
                            ID = item.Value.ID,
                            Down = item.Value.Down,
                            SN = item.Value.SN,
                            Up = item.Value.Up
                        };
                        // The && short-circuits, so after the first failed Add the remaining
                        // channel infos are not attempted, and b_info stays false.
                        b_info = b_info && DataAccess.ADT760ChannelInfo.Instance.Add(channel);
                    }
                    // Either a failed main record or a failed channel info switches the meter's
                    // logging flag off through OnLogFlagChanging.
                    if (!b_record || !b_info)
                    {
                        this.MeterControl.OnLogFlagChanging(false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Begins a collection run. It does nothing while the collection thread is alive or Running
        /// is already set, so a repeated call does not start a second loop.
        /// </summary>
        public override void Start()
        {
            LogWrapper.Info("Start collecting data......");
            if (CollectDataThread != null && CollectDataThread.IsAlive)
            {
            }
            else
            {
                if (Running)
                    return;

                // Re-read from MeterInfo because DeviceChange nulls MachineInstance when the
                // previous run's loop ends.
                MachineInstance = MeterControl.MeterInfo.MachineInstance as DPC2Machine;
                // Clears the abort that Stop set, so the machine's I/O is allowed again.
                MachineInstance.AbortIOComm = false;
                // Set before the thread starts, so a Stop that comes first is not undone by it.
                Running = true;
                IsStop = false;
                StartReadingValue();
                // StartDateTime is the origin for the elapsed seconds that DisplayMeasureChar
                // passes to the UI, and it is stored as the record's StartDateTime.
                StartDateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Ends collection. It returns true unless clearing the flags or disposing the machine
        /// throws, in which case the exception is logged and it returns false.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                LogWrapper.Info("Stop collecting data......");
                // Cleared first so CycleReadMeasure and PauseOrDelay leave at their next check of
                // Running.
                Running = false;
                if (MachineInstance != null)
                {
                    // Asks the machine to abort I/O in progress before it is disposed.
                    MachineInstance.AbortIOComm = true;
                }
                bool stopDeviceSuccess = true;

                if (MachineInstance != null)
                {
                    MachineInstance.Dispose();
                }
                return stopDeviceSuccess;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs one collection session from port open to teardown. It blocks in CycleReadMeasure
        /// until that loop returns.
        /// </summary>
        public override void ReadMeasure()
        {
            try
            {
                LogWrapper.Info("ReadMeasure:START...");
                AsyncWriteDelegate d = (data) => { lock (BufferLockObject) BufferPressureRows.Add(data); };
                // The port name comes from MeterInfo. If Open or SetCalibratorMode throws, control
                // goes straight to the catch, so neither DeviceChange nor IsStop = true runs.
                MachineInstance.Open(MeterControl.MeterInfo.PortName);
                MachineInstance.SetCalibratorMode(true);
                CycleReadMeasure();
                // Unhooks the machine's events, disposes it and nulls MachineInstance once the
                // loop has ended.
                DeviceChange();
                // Marks that the reading session has finished, after teardown.
                IsStop = true;
                LogWrapper.Info("ReadMeasure:END...");
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Disposes the machine before the base class, since the base class cannot reach
        /// MachineInstance.
        /// </summary>
        public override void Dispose()
        {
            if (MachineInstance != null)
            {
                MachineInstance.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// Main reading loop. It returns only when the meter control is disposed or Running is
        /// false. Each pass reads, validates, recovers, saves and displays, and a failed check
        /// skips the rest of that pass.
        /// </summary>
        public override void CycleReadMeasure()
        {
            while (true)
            {
                try
                {
                    if (MeterControl.IsDisposed)
                    {
                        return;
                    }
                    // The pause applies only when the machine reports no BLE connection. With BLE
                    // the pace comes from the BLE wait in SaveMeasureValue and the short sleep in
                    // DisplayMeasureChar.
                    if (!MachineInstance.IsBLEConnect) PauseOrDelay();

                    // Checked after the pause, so a Stop issued during the sleep ends the loop
                    // without one more device read.
                    if (Running == false)
                    {
                        return;
                    }
                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }
                    // Always called with true, so the early "no value" return in
                    // UpdateMeasureValue is not taken from here.
                    bool isExist = UpdateMeasureValue(true);

                    // While the meter control is waiting, values are still read every pass, but
                    // nothing is validated, saved or drawn. The loop sleeps 50 ms and starts over.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);

                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }
                    // Skips the pass when no pressure, temperature or electricity value was read.
                    if (!AdjustLogic())
                    {
                        continue;
                    }
                    // Skips the pass while an offline meter cannot report its serial.
                    if (!OfflineToOnline())
                    {
                        continue;
                    }
                    SaveMeasureValue();
                    DisplayMeasureChar();
                }
                catch (Exception ex)
                {
                    // Any exception marks the meter offline. The loop keeps going unless the
                    // control is disposed, so a transient device error is retried on the next
                    // pass.
                    if (MeterControl != null)
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    LogWrapper.Exception(ex);
                    if (MeterControl != null)
                    {
                        if (MeterControl.IsDisposed)
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the meter's four value dictionaries with the latest channel read. It returns
        /// false when the read is null or throws, and true otherwise, even if no channel passed the
        /// filters.
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
            if (!isExist)
            {
                LogWrapper.Info("UpdateMeasureValue No Value......");
                return false;
            }
            try
            {
                var resultValues = MachineInstance.ReadChannelValue();
                // The dictionaries are cleared before the null check, so a failed read leaves them
                // empty, and AdjustLogic then treats the pass as "no value".
                MeterControl.MeterInfo.Pressures.Clear();
                MeterControl.MeterInfo.Temperatures.Clear();
                MeterControl.MeterInfo.Electricitys.Clear();
                MeterControl.MeterInfo.ACDC.Clear();
                if (resultValues == null)
                {
                    return false;
                }
                // A channel is taken only when present with a known unit. Pressure channels become
                // Pressure objects, and the rest become PhysicalQuantity.
                if (resultValues.ContainsKey(LogIIChannelType.ATM) && resultValues[LogIIChannelType.ATM].Unit != Unit.unknown)
                {
                    MeterControl.MeterInfo.Pressures[LogIIChannelType.ATM] = new Pressure(resultValues[LogIIChannelType.ATM].Value, resultValues[LogIIChannelType.ATM].Unit);
                }
                if (resultValues.ContainsKey(LogIIChannelType.EPMA) && resultValues[LogIIChannelType.EPMA].Unit != Unit.unknown)
                {
                    MeterControl.MeterInfo.Pressures[LogIIChannelType.EPMA] = new Pressure(resultValues[LogIIChannelType.EPMA].Value, resultValues[LogIIChannelType.EPMA].Unit);
                }
                if (resultValues.ContainsKey(LogIIChannelType.EPMB) && resultValues[LogIIChannelType.EPMB].Unit != Unit.unknown)
                {
                    MeterControl.MeterInfo.Pressures[LogIIChannelType.EPMB] = new Pressure(resultValues[LogIIChannelType.EPMB].Value, resultValues[LogIIChannelType.EPMB].Unit);
                }
                if (resultValues.ContainsKey(LogIIChannelType.DPM) && resultValues[LogIIChannelType.DPM].Unit != Unit.unknown)
                {
                    MeterControl.MeterInfo.Pressures[LogIIChannelType.DPM] = new Pressure(resultValues[LogIIChannelType.DPM].Value, resultValues[LogIIChannelType.DPM].Unit);
                }

                if (resultValues.ContainsKey(LogIIChannelType.TEMP) && resultValues[LogIIChannelType.TEMP].Unit != Unit.unknown)
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.TEMP] = new PhysicalQuantity(resultValues[LogIIChannelType.TEMP].Value, resultValues[LogIIChannelType.TEMP].Unit);
                }
                if (resultValues.ContainsKey(LogIIChannelType.RTDA) && resultValues[LogIIChannelType.RTDA].Unit != Unit.unknown)
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.RTDA] = new PhysicalQuantity(resultValues[LogIIChannelType.RTDA].Value, resultValues[LogIIChannelType.RTDA].Unit);
                }
                if (resultValues.ContainsKey(LogIIChannelType.TCA) && resultValues[LogIIChannelType.TCA].Unit != Unit.unknown)
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.TCA] = new PhysicalQuantity(resultValues[LogIIChannelType.TCA].Value, resultValues[LogIIChannelType.TCA].Unit);
                }
                // EM_ELEC is the only channel copied without the Unit.unknown check.
                if (resultValues.ContainsKey(LogIIChannelType.EM_ELEC))
                {
                    MeterControl.MeterInfo.Electricitys[LogIIChannelType.EM_ELEC] = new PhysicalQuantity(resultValues[LogIIChannelType.EM_ELEC].Value, resultValues[LogIIChannelType.EM_ELEC].Unit);
                }
                // ACM goes to ACDC, which AdjustLogic does not consider when deciding whether
                // anything was read.
                if (resultValues.ContainsKey(LogIIChannelType.ACM) && resultValues[LogIIChannelType.ACM].Unit != Unit.unknown)
                {
                    MeterControl.MeterInfo.ACDC[LogIIChannelType.ACM] = new PhysicalQuantity(resultValues[LogIIChannelType.ACM].Value, resultValues[LogIIChannelType.ACM].Unit);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Sleeps in short random steps chosen by meter state, checking Running before each step so
        /// Stop cuts the wait short.
        /// </summary>
        public override void PauseOrDelay()
        {
            // The seed is the current millisecond squared, in the range 0 to 998001.
            Random rd = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                // Offline: ten steps of 40 to 49 ms (Next excludes the upper bound), about 400 to
                // 490 ms before the next retry.
                for (int i = 0; i < 10; i++)
                {
                    if (Running == false)
                    {
                        break;
                    }
                    Thread.Sleep(rd.Next(40, 50));
                }
            }
            else if (MeterControl.LogFlag == false)
            {
                // Online and not logging: four steps of 25 to 49 ms, about 100 to 196 ms.
                for (int i = 0; i < 4; i++)
                {
                    if (Running == false)
                    {
                        break;
                    }
                    Thread.Sleep(rd.Next(25, 50));
                }
            }
            else if (MeterControl.LogFlag == true && CollectSetting.TotalIntervalSeconds >= 1)
            {
                // Logging with an interval of at least one second: four steps of 20 to 29 ms,
                // about 80 to 116 ms. Logging with a shorter interval gets no pause at all.
                for (int i = 0; i < 4; i++)
                {
                    if (Running == false)
                    {
                        break;
                    }
                    Thread.Sleep(rd.Next(20, 30));
                }
            }
        }

        /// <summary>
        /// Decides whether this pass produced data. An empty read counts toward NoValueTimes, shows
        /// the no-value state and forces Offline. Any value resets NoValueTimes.
        /// </summary>
        public override bool AdjustLogic()
        {
            if (MeterControl.MeterInfo.Pressures.Count == 0 && MeterControl.MeterInfo.Temperatures.Count == 0 && MeterControl.MeterInfo.Electricitys.Count == 0)
            {
                MeterControl.MeterInfo.NoValueTimes++;
                MeterControl.SetNoValueShow();
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                MeterControl.MeterInfo.NoValueTimes++;
                return false;
            }
            else
            {
                // An Offline meter stays Offline here. Only OfflineToOnline moves it back, after
                // reading a serial from the device.
                if (MeterControl.MeterInfo.Status != MeterStatus.Offline)
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.MeterInfo.NoValueTimes = 0;
                return true;
            }
        }

        /// <summary>
        /// For an offline meter, reads the serial from the device. An empty serial keeps it offline
        /// and returns false. A different serial is treated as a newly attached meter. An online
        /// meter returns true without any device I/O.
        /// </summary>
        public override bool OfflineToOnline()
        {
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                string sn = MachineInstance.ReadPressureCode();
                if (string.IsNullOrEmpty(sn))
                {
                    return false;
                }
                else
                {
                    if (!sn.Equals(MeterControl.MeterInfo.SN))
                    {
                        // The new serial replaces the meter identity, which also stops logging
                        // (see ReplaceMeter).
                        ReplaceMeter(sn);
                    }
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the ATM unit with the target unit, both upper-cased. It returns true only when
        /// they match. It returns false when there is no ATM value, and also after starting a
        /// re-collection because the units differ.
        /// </summary>
        public override bool ReCollectData()
        {
            bool recollect = false;
            string unit = Unit.unknown.Symbol;
            var pressures = MeterControl.MeterInfo.Pressures;
            if (pressures.ContainsKey(LogIIChannelType.ATM))
            {
                // The unit keeps the Unit.unknown symbol only when there is no ATM entry, and that
                // case has already returned false.
                unit = (pressures[LogIIChannelType.ATM].Unit.Display).ToUpper();
            }
            else
            {
                return false;
            }

            // A displayed unit of "UNKNOWN" never triggers re-collection. Any other mismatch with
            // TargetUnit does.
            if (!unit.Equals(MeterControl.MeterInfo.TargetUnit.ToUpper()) && !unit.Equals("UNKNOWN"))
                recollect = true;
            if (recollect)
            {
                // Re-reads the pressure and redraws with count 0 and elapsed 0 before ReCollect.
                // Count is reset so the next point starts a new series.
                MeterControl.MeterInfo.RealPressure = MachineInstance.ReadPressure();
                MeterControl.UpdateUI(true, false, false, 0, 0.00, MeterControl.MeterInfo);
                MeterControl.ReCollect();
                MeterControl.IsNeedRefreshAlarm = true;
                Count = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// While logging, turns the stream of samples into rows spaced by the interval:
        /// CollectSetting.TotalIntervalSeconds times MainForm.LoggingIntervalFactor. It also ends
        /// logging once the configured test time has passed.
        /// </summary>
        public override void SaveMeasureValue()
        {
            if (MeterControl.LogFlag)
            {
                DateTime current = DateTime.Now;
                // The first row of a session is written at once, with the current time.
                if (LastLogData == null)
                {
                    MeasureID++;
                    BufferPressureData data = GetData(current);
                    LastPickData = data;
                    WriteDelegate.BeginInvoke(data, null, null);
                    LastLogData = data;
                }
                else if (LastLogData != null || LastPickData != null)
                {
                    // Due time of the next row. Example: with a 5 s interval and the last row at
                    // 12:00:00, nextLog is 12:00:05.
                    DateTime nextLog = LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);

                    // With BLE, when the due time is less than 2 s away, the code waits in 20 ms
                    // steps until it has passed, so the row lands just after it. With a 5 s
                    // interval and current at 12:00:04, it waits until just past 12:00:05.
                    if (MachineInstance.IsBLEConnect)
                    {
                        while (current <= nextLog && nextLog - current < new TimeSpan(0, 0, 2))
                        {
                            Thread.Sleep(20);
                            current = DateTime.Now;
                        }
                    }

                    if (current > nextLog)
                    {
                        // More than one full interval late (for example current 12:00:11 with
                        // nextLog 12:00:05 and a 5 s interval): the schedule restarts at the
                        // current time, and the row carries current values and the current
                        // timestamp.
                        if (current > nextLog.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                        {
                            nextLog = current;
                            MeasureID++;
                            BufferPressureData temp = GetData(nextLog);
                            WriteDelegate.BeginInvoke(temp, null, null);
                            LastLogData = temp;
                        }
                        else if (nextLog.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor) >= current)
                        {
                            // Within one interval late, the row is stamped exactly at nextLog.
                            // This branch chooses whether it holds the fresh values or a copy of
                            // the previous sample, whichever was taken nearer to nextLog.
                            TimeSpan before = nextLog - LastPickData.Date;
                            TimeSpan after = current - nextLog;
                            // Example: LastPickData at 12:00:04.0, nextLog 12:00:05, current
                            // 12:00:05.3. Then before = 1.0 s and after = 0.3 s, so the fresh
                            // reading is used, stamped 12:00:05.
                            if (before > after)//与历史数据差值大于与当前数据的差值
                            {
                                MeasureID++;
                                BufferPressureData tmp = GetData(nextLog);
                                LastLogData = tmp;
                                WriteDelegate.BeginInvoke(tmp, null, null);
                                LastLogData = tmp;
                            }
                            else
                            {
                                MeasureID++;
                                // Otherwise the earlier sample is closer. It is cloned, re-stamped
                                // at nextLog and given the new MeasureID, so LastPickData itself
                                // is not altered.
                                BufferPressureData tmp = BufferPressureDataExtend.Clone(LastPickData);

                                tmp.Date = nextLog;
                                tmp.MeasureID = MeasureID;
                                WriteDelegate.BeginInvoke(tmp, null, null);
                                LastLogData = tmp;
                            }
                        }
                    }

                    // Refreshed on every logging pass, whether or not a row was written, so the
                    // next catch-up comparison uses the newest sample.
                    LastPickData = GetData(current);
                }
                // With NoSetTestTime, logging runs until stopped from outside.
                if (CollectSetting.NoSetTestTime) { }
                else
                {
                    // Elapsed time counts from StartLogDateTime set in Log. For example, with
                    // TotalSeconds 3600, logging ends on the first pass at or after one hour.
                    double t = (DateTime.Now - StartLogDateTime).TotalSeconds;
                    if (t >= CollectSetting.TotalSeconds)
                    {
                        MeterControl.LogFlag = false;
                        // Only in single-device mode does the end of the test time also stop
                        // logging through the main form. Otherwise only this meter's flag is
                        // cleared.
                        if (MainForm.SupportMaxDeviceCounts == 1)
                        {
                            MeterControl.MainForm.OnStopLog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sleeps 10 to 19 ms, then pushes the current MeterInfo to the UI with the point counter
        /// and the seconds since StartDateTime, then advances the counter.
        /// </summary>
        public override void DisplayMeasureChar()
        {
            Random rd = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            Thread.Sleep(rd.Next(10, 20));

            // After a re-collection the counter restarts at 0 and the flag is consumed, so the
            // reset happens once.
            if (MeterControl.IsRecollect)
            {
                Count = 0;
                MeterControl.IsRecollect = false;
            }

            double ts = (DateTime.Now - StartDateTime).TotalSeconds;
            MeterControl.UpdateUI(true, false, false, Count, ts, MeterControl.MeterInfo);

            Count++;
        }

        /// <summary>
        /// Switches this meter to a newly detected serial. It stops logging, drops the old device
        /// entry, reloads type and range from the machine, then marks the meter online and selects
        /// it. On an exception it marks the meter offline and returns false.
        /// </summary>
        public override bool ReplaceMeter(string serialNumber)
        {
            try
            {
                // Logging stops first because the running record belongs to the previous serial.
                MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.GaugeType = MachineInstance.GetSELVENOMachineType();
                int nowTimes = 0;
                // Range is retried until it is non-empty, for at most four attempts (nowTimes 0 to
                // 3) with 20 ms between them. The meter goes online even if Range is still empty.
                do
                {
                    if (nowTimes > 3)
                    {
                        break;
                    }
                    Gauge meter = MeterControl.MeterInfo;
                    MachineInstance.ReadPressureRange(ref meter);
                    MachineInstance.SetGuageType(ref meter);
                    Thread.Sleep(20);
                    nowTimes++;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));

                MeterControl.MeterInfo.Status = MeterStatus.Online;
                // ReCollect restarts collection for the new identity, and SelectMe makes this
                // meter the selected one.
                MeterControl.ReCollect();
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
        /// Unhooks the machine's serial-port, USB and network events, disposes the machine and
        /// drops the reference, so no handler runs against a disposed machine.
        /// </summary>
        public override void DeviceChange()
        {
            try
            {
                if (MachineInstance != null)
                {
                    MachineInstance.CheckSerialPortConnectionEvent -= machine_CheckSerialPortConnectionEvent;
                    (MachineInstance.DeviceInstance.CommInstance as iUsbClient).Client.OnDeviceChanged -= usb_OnDeviceChanged;
                    // The network unhook has its own try, so a failure there is logged and Dispose
                    // still runs.
                    try
                    {
                        MachineInstance.OnNetDeviceStateChangedEvent -= machine_OnNetDeviceStateChangedEvent;
                    }
                    catch (Exception eX)
                    {
                        LogWrapper.Exception(eX);
                    }
                    MachineInstance.Dispose();
                }
                // After this, Start must fetch the machine again from MeterInfo, which it does.
                MachineInstance = null;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Builds one row stamped with the given time. It always formats the meter's current max,
        /// min and average in TargetUnit, so the time argument changes only the timestamp, not the
        /// values.
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            string maxPressure = MeterControl.MeterInfo.FormatPressureString(MeterControl.MeterInfo.MaxValue, MeterControl.MeterInfo.TargetUnit);
            string minPressure = MeterControl.MeterInfo.FormatPressureString(MeterControl.MeterInfo.MinValue, MeterControl.MeterInfo.TargetUnit);
            string avgPressure = MeterControl.MeterInfo.FormatPressureString(MeterControl.MeterInfo.AvgValue, MeterControl.MeterInfo.TargetUnit);
            // "NaN" from formatting, as when no value has been gathered, is stored as "---". The
            // other text fields of the row are always "---".
            maxPressure = maxPressure.Equals("NaN") ? "---" : maxPressure;
            minPressure = minPressure.Equals("NaN") ? "---" : minPressure;
            avgPressure = avgPressure.Equals("NaN") ? "---" : avgPressure;
            BufferPressureData pRow = new BufferPressureData(RecordID, MeasureID, "---", MeterControl.MeterInfo.TargetUnit, "---", current, maxPressure, minPressure, avgPressure);
            if (MeterControl.IsLeakTest)
            {
                // Leak-test rows are flagged so they can be told apart from normal log rows.
                pRow.IsLeakData = true;
            }
            return pRow;

        }

        #region 唯一功能点
        /// <summary>
        /// 将芯片获得的数据转化为数据库需求的数据
        /// </summary>
        /// <param name="gauge"></param>
        /// <returns></returns>
        public override Dictionary<LogIIChannelType, ChannelInfoStruct> ConvertToChannelInfo(Gauge gauge, LogIIRecord record)
        {
            // Builds the channel-info entries for a new record. Nine channel types are checked in
            // turn, and each is included only when the meter charts it and the gauge holds a
            // current reading for it. If an exception occurs, the channels added so far are
            // returned.
            Dictionary<LogIIChannelType, ChannelInfoStruct> dic = new Dictionary<LogIIChannelType, ChannelInfoStruct>();
            try
            {
                // Both conditions are needed. A charted channel with no reading, or a reading that
                // is not charted, gets no entry.
                if (MeterControl.DicChartPoints.ContainsKey(LogIIChannelType.ATM))
                {
                    if (gauge.Pressures.ContainsKey(LogIIChannelType.ATM))
                    {
                        ChannelInfoStruct c_info = new ChannelInfoStruct();
                        // Every entry gets a fresh ID from UpdateID. ConvertToChannelData later
                        // stores that ID as ChannelInfoID to link data rows to it.
                        c_info.ID = UpdateID();
                        // SN is a fixed code per channel type (ATM uses 12). Each branch sets its
                        // own value, and they are stored as they stand.
                        c_info.SN = 12;
                        c_info.RecordID = record.RecordID;
                        // Names are a prefix for the quantity plus the enum name, for example
                        // "InnerP_ATM". Pressure uses InnerP, electricity InnerE, ACDC InnerA and
                        // temperature InnerT.
                        c_info.ChannelName = string.Format("InnerP_{0}", LogIIChannelType.ATM);
                        // Every channel, whatever its quantity, gets the gauge's single
                        // RangeLow/RangeHigh.
                        c_info.Down = gauge.RangeLow;
                        c_info.Up = gauge.RangeHigh;
                        // The unit comes from the current reading, so it is fixed at the moment
                        // Log runs.
                        c_info.Unit = gauge.Pressures[LogIIChannelType.ATM].Unit.Symbol;
                        dic.Add(LogIIChannelType.ATM, c_info);
                    }
                }
                if (MeterControl.DicChartPoints.ContainsKey(LogIIChannelType.EPMA))
                {
                    if (gauge.Pressures.ContainsKey(LogIIChannelType.EPMA))
                    {
                        ChannelInfoStruct c_info = new ChannelInfoStruct();
                        c_info.ID = UpdateID();
                        c_info.SN = 8;
                        c_info.RecordID = record.RecordID;
                        c_info.ChannelName = string.Format("InnerP_{0}", LogIIChannelType.EPMA);
                        c_info.Down = gauge.RangeLow;
                        c_info.Up = gauge.RangeHigh;
                        c_info.Unit = gauge.Pressures[LogIIChannelType.EPMA].Unit.Symbol;
                        dic.Add(LogIIChannelType.EPMA, c_info);
                    }
                }
                if (MeterControl.DicChartPoints.ContainsKey(LogIIChannelType.EPMB))
                {
                    if (gauge.Pressures.ContainsKey(LogIIChannelType.EPMB))
                    {
                        ChannelInfoStruct c_info = new ChannelInfoStruct();
                        c_info.ID = UpdateID();
                        c_info.SN = 9;
                        c_info.RecordID = record.RecordID;
                        c_info.ChannelName = string.Format("InnerP_{0}", LogIIChannelType.EPMB);
                        c_info.Down = gauge.RangeLow;
                        c_info.Up = gauge.RangeHigh;
                        c_info.Unit = gauge.Pressures[LogIIChannelType.EPMB].Unit.Symbol;
                        dic.Add(LogIIChannelType.EPMB, c_info);
                    }
                }
                if (MeterControl.DicChartPoints.ContainsKey(LogIIChannelType.DPM))
                {
                    if (gauge.Pressures.ContainsKey(LogIIChannelType.DPM))
                    {
                        ChannelInfoStruct c_info = new ChannelInfoStruct();
                        c_info.ID = UpdateID();
                        c_info.SN = 10;
                        c_info.RecordID = record.RecordID;
                        c_info.ChannelName = string.Format("InnerP_{0}", LogIIChannelType.DPM);
                        c_info.Down = gauge.RangeLow;
                        c_info.Up = gauge.RangeHigh;
                        c_info.Unit = gauge.Pressures[LogIIChannelType.DPM].Unit.Symbol;
                        dic.Add(LogIIChannelType.DPM, c_info);
                    }
                }
                if (MeterControl.DicChartPoints.ContainsKey(LogIIChannelType.EM_ELEC))
                {
                    if (gauge.Electricitys.ContainsKey(LogIIChannelType.EM_ELEC))
                    {
                        ChannelInfoStruct c_info = new ChannelInfoStruct();
                        c_info.ID = UpdateID();
                        c_info.SN = 14;
                        c_info.RecordID = record.RecordID;
                        c_info.ChannelName = string.Format("InnerE_{0}", LogIIChannelType.EM_ELEC);
                        c_info.Down = gauge.RangeLow;
                        c_info.Up = gauge.RangeHigh;
                        c_info.Unit = gauge.Electricitys[LogIIChannelType.EM_ELEC].Unit.Symbol;
                        dic.Add(LogIIChannelType.EM_ELEC, c_info);
                    }
                }
                if (MeterControl.DicChartPoints.ContainsKey(LogIIChannelType.ACM))
                {
                    if (gauge.ACDC.ContainsKey(LogIIChannelType.ACM))
                    {
                        ChannelInfoStruct c_info = new ChannelInfoStruct();
                        c_info.ID = UpdateID();
                        c_info.SN = 22;
                        c_info.RecordID = record.RecordID;
                        c_info.ChannelName = string.Format("InnerA_{0}", LogIIChannelType.ACM);
                        c_info.Down = gauge.RangeLow;
                        c_info.Up = gauge.RangeHigh;
                        c_info.Unit = gauge.ACDC[LogIIChannelType.ACM].Unit.Symbol;
                        dic.Add(LogIIChannelType.ACM, c_info);
                    }
                }
                if (MeterControl.DicChartPoints.ContainsKey(LogIIChannelType.TEMP))
                {
                    if (gauge.Temperatures.ContainsKey(LogIIChannelType.TEMP))
                    {
                        ChannelInfoStruct c_info = new ChannelInfoStruct();
                        c_info.ID = UpdateID();
                        c_info.SN = 13;
                        c_info.RecordID = record.RecordID;
                        c_info.ChannelName = string.Format("InnerT_{0}", LogIIChannelType.TEMP);
                        c_info.Down = gauge.RangeLow;
                        c_info.Up = gauge.RangeHigh;
                        c_info.Unit = gauge.Temperatures[LogIIChannelType.TEMP].Unit.Symbol;
                        dic.Add(LogIIChannelType.TEMP, c_info);
                    }
                }
                if (MeterControl.DicChartPoints.ContainsKey(LogIIChannelType.TCA))
                {
                    if (gauge.Temperatures.ContainsKey(LogIIChannelType.TCA))
                    {
                        ChannelInfoStruct c_info = new ChannelInfoStruct();
                        c_info.ID = UpdateID();
                        c_info.SN = 1;
                        c_info.RecordID = record.RecordID;
                        c_info.ChannelName = string.Format("InnerT_{0}", LogIIChannelType.TCA);
                        c_info.Down = gauge.RangeLow;
                        c_info.Up = gauge.RangeHigh;
                        c_info.Unit = gauge.Temperatures[LogIIChannelType.TCA].Unit.Symbol;
                        dic.Add(LogIIChannelType.TCA, c_info);
                    }
                }
                if (MeterControl.DicChartPoints.ContainsKey(LogIIChannelType.RTDA))
                {
                    if (gauge.Temperatures.ContainsKey(LogIIChannelType.RTDA))
                    {
                        ChannelInfoStruct c_info = new ChannelInfoStruct();
                        c_info.ID = UpdateID();
                        c_info.SN = 3;
                        c_info.RecordID = record.RecordID;
                        c_info.ChannelName = string.Format("InnerT_{0}", LogIIChannelType.RTDA);
                        c_info.Down = gauge.RangeLow;
                        c_info.Up = gauge.RangeHigh;
                        c_info.Unit = gauge.Temperatures[LogIIChannelType.RTDA].Unit.Symbol;
                        dic.Add(LogIIChannelType.RTDA, c_info);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return dic;
        }

        /// <summary>
        /// 将采集到的数据转化为芯片数据
        /// </summary>
        /// <param name="gauge"></param>
        /// <returns></returns>
        public override List<ChannelDataStruct> ConvertToChannelData(Gauge gauge)
        {
            // Builds one data row per channel that is charted and has a channel info in the
            // meter's picker. All rows share one timestamp taken before the first branch.
            List<ChannelDataStruct> list = new List<ChannelDataStruct>();
            DateTime datetime = DateTime.Now;
            // Goes through gauge.MeterControl rather than this instance. The meter and channel
            // infos used are the gauge's own, and a gauge whose control is not a UcMeterDPC2 makes
            // the first lookup throw.
            UcMeterDPC2 meter = gauge.MeterControl as UcMeterDPC2;
            try
            {
                if (meter.DicChartPoints.ContainsKey(LogIIChannelType.ATM))
                {
                    // The channel-info check stands in for a reading check. A channel that has an
                    // info but no value in the current read throws when its value is indexed.
                    if ((gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.ATM))
                    {
                        ChannelDataStruct data = new ChannelDataStruct();
                        data.ID = UpdateID();
                        data.ChannelInfoID = (gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos[LogIIChannelType.ATM].ID;
                        // The value is taken raw from the gauge dictionary, in the unit that was
                        // read, without conversion to TargetUnit.
                        data.ChannelValue = gauge.Pressures[LogIIChannelType.ATM].Value;
                        data.CollectTime = datetime;
                        list.Add(data);
                    }
                }
                if (meter.DicChartPoints.ContainsKey(LogIIChannelType.EPMA))
                {
                    if ((gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.EPMA))
                    {
                        ChannelDataStruct data = new ChannelDataStruct();
                        data.ID = UpdateID();
                        data.ChannelInfoID = (gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos[LogIIChannelType.EPMA].ID;
                        data.ChannelValue = gauge.Pressures[LogIIChannelType.EPMA].Value;
                        data.CollectTime = datetime;
                        list.Add(data);
                    }
                }
                if (meter.DicChartPoints.ContainsKey(LogIIChannelType.EPMB))
                {
                    if ((gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.EPMB))
                    {
                        ChannelDataStruct data = new ChannelDataStruct();
                        data.ID = UpdateID();
                        data.ChannelInfoID = (gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos[LogIIChannelType.EPMB].ID;
                        data.ChannelValue = gauge.Pressures[LogIIChannelType.EPMB].Value;
                        data.CollectTime = datetime;
                        list.Add(data);
                    }
                }
                if (meter.DicChartPoints.ContainsKey(LogIIChannelType.DPM))
                {
                    if ((gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.DPM))
                    {
                        ChannelDataStruct data = new ChannelDataStruct();
                        data.ID = UpdateID();
                        data.ChannelInfoID = (gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos[LogIIChannelType.DPM].ID;
                        data.ChannelValue = gauge.Pressures[LogIIChannelType.DPM].Value;
                        data.CollectTime = datetime;
                        list.Add(data);
                    }
                }
                if (meter.DicChartPoints.ContainsKey(LogIIChannelType.EM_ELEC))
                {
                    if ((gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.EM_ELEC))
                    {
                        ChannelDataStruct data = new ChannelDataStruct();
                        data.ID = UpdateID();
                        data.ChannelInfoID = (gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos[LogIIChannelType.EM_ELEC].ID;
                        data.ChannelValue = gauge.Electricitys[LogIIChannelType.EM_ELEC].Value;
                        data.CollectTime = datetime;
                        list.Add(data);
                    }
                }
                if (meter.DicChartPoints.ContainsKey(LogIIChannelType.ACM))
                {
                    if ((gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.ACM))
                    {
                        ChannelDataStruct data = new ChannelDataStruct();
                        data.ID = UpdateID();
                        data.ChannelInfoID = (gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos[LogIIChannelType.ACM].ID;
                        data.ChannelValue = gauge.ACDC[LogIIChannelType.ACM].Value;
                        data.CollectTime = datetime;
                        list.Add(data);
                    }
                }
                if (meter.DicChartPoints.ContainsKey(LogIIChannelType.TEMP))
                {
                    if ((gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.TEMP))
                    {
                        ChannelDataStruct data = new ChannelDataStruct();
                        data.ID = UpdateID();
                        data.ChannelInfoID = (gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos[LogIIChannelType.TEMP].ID;
                        data.ChannelValue = gauge.Temperatures[LogIIChannelType.TEMP].Value;
                        data.CollectTime = datetime;
                        list.Add(data);
                    }
                }
                if (meter.DicChartPoints.ContainsKey(LogIIChannelType.TCA))
                {
                    if ((gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.TCA))
                    {
                        ChannelDataStruct data = new ChannelDataStruct();
                        data.ID = UpdateID();
                        data.ChannelInfoID = (gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos[LogIIChannelType.TCA].ID;
                        data.ChannelValue = gauge.Temperatures[LogIIChannelType.TCA].Value;
                        data.CollectTime = datetime;
                        list.Add(data);
                    }
                }
                if (meter.DicChartPoints.ContainsKey(LogIIChannelType.RTDA))
                {
                    if ((gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.RTDA))
                    {
                        ChannelDataStruct data = new ChannelDataStruct();
                        data.ID = UpdateID();
                        data.ChannelInfoID = (gauge.MeterControl as UcMeterDPC2).DataPickerInstance.ChannelInfos[LogIIChannelType.RTDA].ID;
                        data.ChannelValue = gauge.Temperatures[LogIIChannelType.RTDA].Value;
                        data.CollectTime = datetime;
                        list.Add(data);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends building, and the rows made so far are still returned.
                LogWrapper.Exception(ex);
            }
            return list;
        }

        #endregion
    }
}
