/*
 * Polls one DDT gauge on a background thread and keeps the meter control's pressure, temperature,
 * humidity and electrical readings current. While logging is on, it turns those readings into
 * buffered rows that sit on a fixed interval grid. ReadMeasure opens the port, does a pre-read for
 * 603 gauges, then runs CycleReadMeasure until Running is false or the control is disposed, and
 * finally calls DeviceChange to detach and dispose the machine. Each pass runs PauseOrDelay,
 * UpdateMeasureValue, AdjustLogic, OfflineToOnline, ReCollectData on 603 gauges, then
 * SaveMeasureValue and DisplayMeasureChar, all sharing MeterControl.MeterInfo. Log opens a record,
 * and ConvertToChannelData links later channel rows to that record through ChannelInfos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Selbera.Comm.Core;
using Selbera.Comm.Devices;
using Selbera.Domain.Mechanics;
using Selbera.Comm.Data;
using Selbera.Comm.Data.Common;

using BrareLia.BizLogic;
using BrareLia;
using System.Windows.Media.Media3D;
using Selbera.Domain;

using Selbera.Comm.Devices.DPC2;
using static BrareLia.Model.Gauge;
using BrareLia.Leak;
using BrareLia.Module;

namespace BrareLia
{
    /// <summary>
    /// Holds no readings of its own. Every value it reads or writes lives on
    /// MeterControl.MeterInfo, and the per-run counters Count and MeasureID come from the base
    /// class.
    /// </summary>
    public class DDTDataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// The last row handed to WriteDelegate. It is null until the first logging pass, and after
        /// that its Date is the base from which SaveMeasureValue places the next interval slot.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }
        /// <summary>
        /// The reading taken on the most recent logging pass, whether or not it was written.
        /// SaveMeasureValue compares it with the current reading to decide which one lands on a
        /// slot.
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }
        /// <summary>
        /// Filled by Log on the non-leak path only. ConvertToChannelData reaches it through
        /// gauge.MeterControl.DataPickerInstance and uses each entry's ID as ChannelInfoID. While
        /// it is null, that lookup throws, and ConvertToChannelData then returns an empty list from
        /// its catch.
        /// </summary>
        public Dictionary<LogIIChannelType, Base.ChannelInfoStruct> ChannelInfos { get; set; }
        /// <summary>
        /// Taken from the meter at construction and again in Start, and set to null by
        /// DeviceChange. Code that runs after the read loop has ended can therefore see null here.
        /// </summary>
        public IOComm.DDTMachine MachineInstance { get; set; }
       
        /// <summary>
        /// The UI meter this picker serves. Its MeterInfo is the shared state read and written by
        /// every step of the loop.
        /// </summary>
        public UcMeterDDT MeterControl { get; set; }
        /// <summary>
        /// Lock object paired with BufferPressureRows, so that code adding or draining rows on
        /// different threads can serialize on one object.
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();
        /// <summary>
        /// Shared row buffer for this picker. Rows are added under BufferLockObject.
        /// </summary>
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();
        public Dictionary<string, MeasureChannelType> DicIdAndValue { get; set; } = new Dictionary<string, MeasureChannelType>();
        public List<MeasureStruct> ChannelInfoListCurrent { get; set; } = new List<MeasureStruct>();
        /// <summary>
        /// The constructor binds WriteDelegate to AsyncWrite, so every row that SaveMeasureValue
        /// produces goes through that method. The as cast leaves MachineInstance null if the
        /// meter's machine is not a DDTMachine.
        /// </summary>
        public DDTDataPicker(UcMeterDDT meter)
        {
            this.MeterControl = meter;
            this.WriteDelegate = AsyncWrite;
            this.MachineInstance = this.MeterControl.MeterInfo.MachineInstance as IOComm.DDTMachine;
        }  
        /// <summary>
        /// Signature for handing one finished row to the writer. SaveMeasureValue invokes it
        /// asynchronously.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        /// <summary>
        /// Settable, so the write target can be swapped. SaveMeasureValue calls BeginInvoke on it,
        /// so it must not be null while logging.
        /// </summary>
        public AsyncWriteDelegate WriteDelegate { get; set; }
        /// <summary>
        /// A detach marks the meter Offline and closes the client. The loop then waits in the
        /// Offline state until OfflineToOnline succeeds.
        /// </summary>
        public override void usb_OnDeviceChanged(object sender, EventArgs e)
        {
            try
            {
                // A null CommInstance means there is no link to inspect, and the status is left as
                // it was.
                if (MachineInstance.DeviceInstance.CommInstance != null)
                {
                    // The as cast gives null for a comm object that is not an iUsbClient. The
                    // resulting exception is caught and logged below, and the status is left
                    // unchanged.
                    if ((MachineInstance.DeviceInstance.CommInstance as iUsbClient).Client.IsAttached)
                    {
                        // A reattach sets Online directly. OfflineToOnline only runs while
                        // Offline, so the next pass does not compare the gauge code with the
                        // stored SN.
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        // Offline makes PauseOrDelay switch to its slow pacing, and the loop then
                        // sends later passes through OfflineToOnline.
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        ((IClient)MachineInstance.DeviceInstance.CommInstance).Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the device-change event are logged and swallowed, so the USB event
                // source never sees them.
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Opens a new record. Count and MeasureID restart at 0, so the first saved row gets
        /// MeasureID 1.
        /// </summary>
        public override void Log()
        {
            try
            {

                // StartLogDateTime is used in the RecordID and as the base of the test-time limit
                // in SaveMeasureValue. StartDateTime, set in Start, is a different clock.
                this.StartLogDateTime = DateTime.Now;
                // Count is the display sample index. Resetting it here makes the chart restart at
                // index 0 for the new record.
                this.Count = 0;
                this.MeasureID = 0;
                // Local alias for MeterInfo. ConvertToChannelInfo reads its current dictionaries,
                // so the set of channels depends on the most recent pass.
                Model.Gauge gauge = MeterControl.MeterInfo;
                // RecordID is the serial number, an underscore, then the start time down to
                // milliseconds (17 digits). It links the main record, channel rows and leak parts.
                this.RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
                // Interval in seconds, for example 1 h 2 min 5 s gives 3600 + 120 + 5 = 3725.
                decimal total = CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60 + CollectSetting.IntervalSeconds;
                // The interval is stored as text, for example "3725", not as a number.
                string interval = total.ToString();
                // Both colors are stored as empty strings on every new record.
                string pressueColor = String.Empty;
                string temperatureColor = String.Empty;

                // Leak tests build their own model with new GUIDs for every part. Progress times
                // all start at the log start, and results start empty. ChannelInfos is not rebuilt
                // on this path.
                if (MeterControl.IsLeakTest)
                {
                    // The leak model's ID is the RecordID, so the leak record and any logged rows
                    // share one key.
                    LeakModel model = new LeakModel();
                    model.ID = this.RecordID;

                    //进度参数
                    LeakProgressData progress = new LeakProgressData();
                    // ToString("N") gives 32 hex digits with no hyphens.
                    progress.ID = Guid.NewGuid().ToString("N");
                    progress.LeakModel_ID = model.ID;
                    progress.LogStartTime = StartLogDateTime;
                    // End times equal the start time until a later step updates them.
                    progress.LogEndTime = StartLogDateTime;
                    progress.LeakStartTime = StartLogDateTime;
                    progress.LeakEndTime = StartLogDateTime;
                    // Start and end values begin as empty strings and the wait time as zero.
                    progress.StartValue = "";
                    progress.EndValue = "";
                    progress.WaitTimeS = 0;
                    model.ProgressData = progress;

                    //结果数据
                    LeakResultData result = new LeakResultData();
                    result.ID = Guid.NewGuid().ToString("N");
                    result.LeakModel_ID = model.ID;
                    // Leakage and LeakRate stay null until a result is computed.
                    result.Leakage = null;
                    result.LeakRate = null;
                    model.ResultData = result;

                    //被测试件信息
                    LeakUUTInfo info = MeterControl.LeakUUTInfo;
                    info.ID = Guid.NewGuid().ToString("N");
                    info.LeakModel_ID = model.ID;
                    model.UUTInfo = info;

                    //测试设置
                    LeakSetting setting = MeterControl.LeakSetting;
                    setting.ID = Guid.NewGuid().ToString("N");
                    setting.LeakModel_ID = model.ID;
                    model.Setting = setting;

                    // This path does not check the result of CreateRecord and never calls
                    // OnLogFlagChanging. Only an exception, logged below, stops it.
                    LeakDBHelper.CreateRecord(model);
                }
                else
                {
                    LogIIRecord data = new LogIIRecord();
                    data.RecordID = this.RecordID;
                    // A user-set RecordName is kept. Otherwise the gauge type plus the local time
                    // is used.
                    if (string.IsNullOrEmpty(this.RecordName))
                    {
                        this.RecordName = gauge.GaugeType + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                    }
                    data.RecordName = this.RecordName;
                    // StartDateTime comes from Start, so the stored start is when collecting
                    // began, not when this log began.
                    data.StartDateTime = this.StartDateTime;
                    // Copies the seconds text computed above, for example "3725".
                    data.CollectInterval = interval;
                    data.PressureColor = pressueColor;
                    data.TemperatureColor = temperatureColor;
                    data.SerialNumber = MeterControl.MeterInfo.SN;
                    // RecordNumber uses second precision and a different format from RecordID, so
                    // it may repeat where RecordID does not.
                    data.RecordNumber = MeterControl.MeterInfo.GaugeType + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    data.Model = "DDT";
                    // IsUpload is stored as the string "0".
                    data.IsUpload = "0";

                    // The range bounds are converted to double. A conversion that throws lands in
                    // the catch below before any row is inserted.
                    data.RangeUp = Convert.ToDouble(MeterControl.MeterInfo.RangeHigh);
                    data.RangeDown = Convert.ToDouble(MeterControl.MeterInfo.RangeLow);
                    data.RangeUnit = MeterControl.MeterInfo.RangeUnit;
                    data.Range = MeterControl.MeterInfo.Range.ToString(); ;
                    // Min, avg and max all start from the same current reading, as text.
                    data.MinValue = data.AvgValue = data.MaxValue = MeterControl.MeterInfo.RealValue.ToString();
                    data.RealUnit = MeterControl.MeterInfo.TargetUnit;

                    // The result is kept, not acted on yet, so the channel rows are still
                    // attempted even if the main insert failed.
                    bool collectMainRecord = BrareLia.DataAccess.LogIIRecord.Instance.Add(data);

                    // Channel rows are built from the current readings. A channel with no value at
                    // this moment gets no info row, so it is also left out of ConvertToChannelData
                    // for the whole record.
                    this.ChannelInfos = ConvertToChannelInfo(gauge, data);
                    bool collectSubRecord = true;
                    foreach (var kvp in ChannelInfos)
                    {
                        // Each info struct is copied into a DataAccess row and carries the same
                        // ID, so data rows keyed by ChannelInfoID find it.
                        BizLogic.ADT760ChannelInfo dr = new BizLogic.ADT760ChannelInfo();
                        dr.ChannelName = kvp.Value.ChannelName;
                        dr.RecordID = this.RecordID;
                        dr.Unit = kvp.Value.Unit;
                        dr.ID = kvp.Value.ID;
                        dr.Down = kvp.Value.Down;
                        dr.SN = kvp.Value.SN;
                        dr.Up = kvp.Value.Up;
                        // Once an insert fails, && skips the remaining inserts, and the failure
                        // then turns logging off.
                        collectSubRecord = collectSubRecord && BrareLia.DataAccess.ADT760ChannelInfo.Instance.Add(dr);
                    }

                    // Either insert failing turns logging off through the control, so no data rows
                    // are written against a partial record.
                    if (!collectMainRecord || !collectSubRecord)
                    {
                        // Couldn't insert into CollectRecord...
                        MeterControl.OnLogFlagChanging(false);
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception leaves whatever was inserted so far in place and is only logged.
                // LogFlag is not changed on this path.
                LogWrapper.Exception(ex);
            }

        }
        /// <summary>
        /// Does nothing if a collect thread is alive or a run is active. MachineInstance is fetched
        /// again because DeviceChange sets it to null.
        /// </summary>
        public override void Start()
        {
            // Logged before the guards, so it also appears when Start returns early.
            LogWrapper.Info("Start collecting data......");
            if (this.CollectDataThread != null && this.CollectDataThread.IsAlive)
            {
                return;
            }

            if (this.Running)
            {
                return;
            }

            // Refetched on every Start because DeviceChange nulls it at the end of each run. The
            // same as cast yields null for a machine that is not a DDTMachine.
            MachineInstance = MeterControl.MeterInfo.MachineInstance as IOComm.DDTMachine;
            // Clears the abort that Stop set, otherwise I/O would abort right after restarting.
            this.MachineInstance.AbortIOComm = false;
            // Comes before StartDateTime is set, so the elapsed time shown by DisplayMeasureChar
            // starts slightly after reading begins.
            this.StartReadingValue();

            // DisplayMeasureChar counts elapsed seconds from this time.
            this.StartDateTime = DateTime.Now;


        }
        /// <summary>
        /// AbortIOComm is set before Dispose so any pending I/O sees the abort first. Returns false
        /// only if disposing throws.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                LogWrapper.Info("Stop collecting data......");
                // Running false makes PauseOrDelay cut its sleeps short and CycleReadMeasure
                // return at its next check.
                Running = false;
                if (MachineInstance != null)
                {
                    MachineInstance.AbortIOComm = true;
                }
                // ret is never changed, so a Stop that does not throw always reports true.
                bool ret = true;
                if (MachineInstance != null)
                {
                    // Disposing here while the read thread may still be inside a call means that
                    // thread can get an exception. CycleReadMeasure's catch then logs it and the
                    // Running check ends the loop.
                    MachineInstance.Dispose();
                }
                return ret;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        
        /// <summary>
        /// Runs on the collect thread. The order matters: open the port, the 603 pre-read, the loop
        /// until stopped, then handler removal and dispose. IsStop becomes true only after a normal
        /// exit.
        /// </summary>
        public override void ReadMeasure()
        {
            try
            {
                LogWrapper.Info($"ReadMeasure:START...");
                // Running is set here on the collect thread, not in Start. Start's Running guard
                // only holds once this line has run.
                this.Running = true;
                this.IsStop = false;
                AsyncWriteDelegate asyncWrite = new AsyncWriteDelegate(pRow =>
                {
                    lock (this.BufferLockObject)
                    {
                        this.BufferPressureRows.Add(pRow);
                    }
                });
               
                // Opens the port named in MeterInfo. An exception here skips the loop and
                // DeviceChange, and IsStop stays false.
                MachineInstance.Open(MeterControl.MeterInfo.PortName);
                // The 603 pre-read has no catch of its own. If it throws, the loop never runs and
                // the catch below only logs.
                if (MachineInstance.Is_603) this.AdvanceReadMeasure();
                // Blocks until Stop clears Running or the meter control is disposed.
                this.CycleReadMeasure();
                // Runs on both exits from the loop, so handlers are removed and the machine
                // disposed before IsStop is set.
                this.DeviceChange();
                // Other code can poll IsStop to learn that the thread finished cleanly. After an
                // exception it stays false.
                this.IsStop = true;
                LogWrapper.Info($"ReadMeasure:END...");

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Disposes the machine first, then lets the base class release its own resources.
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
        /// Used only for 603 gauges. It polls every 20 ms while the pressure is NaN and its unit is
        /// known, and mirrors each attempt into RealPressure as "value:symbol". A reading with an
        /// unknown unit ends the loop right away.
        /// </summary>
        public override void AdvanceReadMeasure()
        {
            // The initial value is overwritten on the first pass, because a do-while always reads
            // once.
            Pressure advancePressure = new Pressure();
            do
            {
                // The sleep comes before the read, so even the first attempt waits 20 ms.
                Thread.Sleep(20);
                // GetPressure is called on each attempt. There is no attempt limit, so a gauge
                // that keeps reporting NaN with a known unit keeps this loop running.
                advancePressure = MachineInstance.GetPressure();

                // For example, a NaN reading gives "NaN:" followed by the unit symbol, so the UI
                // shows that no value has arrived yet.
                MeterControl.MeterInfo.RealPressure = $"{advancePressure.Value}:{advancePressure.Unit.Symbol}";
            }
            while (Double.IsNaN(advancePressure.Value) && advancePressure.Unit != Unit.unknown);
        }
        /// <summary>
        /// Steps of the main loop, in order: pace, read, wait state, validity check, offline
        /// recovery, 603 unit check, save, display. Saving comes after the checks, so a pass that
        /// fails any of them stores nothing.
        /// </summary>
        public override void CycleReadMeasure()
        {
            // The only exits are the disposed check, which breaks, and the Running check, which
            // returns. Both lead back to ReadMeasure and DeviceChange.
            while (true)
            {
                try
                {                    
                    // A disposed meter control ends the loop. Any exception marks the meter
                    // Offline, and the next pass then goes through OfflineToOnline.
                    if (MeterControl.IsDisposed)
                    {
                        break;
                    }

                    // Pacing comes first, so a freshly started loop waits before its first read.
                    this.PauseOrDelay();
                    if (!this.Running)
                    {
                        // return and break have the same effect here, since nothing follows the
                        // loop.
                        return;
                    }

                    // baudrateChanged and ModifyBaudRate come from the base class. The change is
                    // applied before this pass's read.
                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }

                    // The read happens before the Waitting check, so the shown values keep
                    // updating while waiting even though nothing is saved.
                    bool isExist = this.UpdateMeasureValue(true);

                    // While the control is waiting, each pass sleeps an extra 50 ms and skips
                    // saving and display.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Info($"Waitting Status...");
                        continue;
                    }
                    // 判断压力计是否有效
                    if (!this.AdjustLogic())
                    {
                        // An empty pass stops here, before OfflineToOnline. Recovery starts on the
                        // first later pass that has a value, because AdjustLogic leaves an Offline
                        // status unchanged when values return.
                        continue;
                    }

                    // While still Offline with no readable gauge code, the pass ends here, so
                    // nothing is saved.
                    if (!this.OfflineToOnline())
                    {
                        continue;
                    }

                    //Firmware: 0603
                    if (MachineInstance.Is_603)
                        if (!this.ReCollectData())
                            continue;

                    // 保存测量值
                    this.SaveMeasureValue();

                    // 显示测量值
                    this.DisplayMeasureChar();
                }
                catch (Exception ex)
                {
                    // The null check guards the catch itself, so a failure during teardown does
                    // not throw again from here.
                    if (MeterControl != null)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }

                    // After logging, the loop goes around again. The Offline status set above
                    // gives the next pass the slow pacing and a code check.
                    LogWrapper.Exception(ex);
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// The dictionaries are cleared before the null check, so a failed read leaves them empty.
        /// AdjustLogic then treats that as no value and marks the gauge Offline.
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
            // CycleReadMeasure always passes true, so this branch only matters to other callers.
            if (!isExist)
            {
                LogWrapper.Info($"UpdateMeasureValue No Value......");
                return false;
            }


            // Any exception, including one from a channel's parsing, returns false with the
            // dictionaries only partly filled.
            try
            {
                // Pressure, temperature and humidity channels whose unit equals the unknown
                // symbol, ignoring case, are left out. Electrical channels are added without that
                // check.
                Dictionary<LogIIChannelType, ValueAndUnit> dic = MachineInstance.ReadChannelValue();

                // Electricitys is not cleared here, so an electrical entry keeps its last value
                // until a later read overwrites it.
                MeterControl.MeterInfo.Pressures.Clear();
                MeterControl.MeterInfo.Temperatures.Clear();
                MeterControl.MeterInfo.Humiditys.Clear();

                // A null result leaves all three dictionaries empty, so AdjustLogic counts it as a
                // pass with no value.
                if (dic == null)
                {
                    return false;
                }

                // The unknown check compares upper-cased strings, so "unknown" and "UNKNOWN" both
                // match the unknown symbol.
                if (dic.ContainsKey(LogIIChannelType.ATM) && !dic[LogIIChannelType.ATM].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    // A Pressure is rebuilt from the raw value and the parsed unit on every pass,
                    // replacing the entry cleared above.
                    MeterControl.MeterInfo.Pressures[LogIIChannelType.ATM] = new Pressure(dic[LogIIChannelType.ATM].Value, Unit.Parse(dic[LogIIChannelType.ATM].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.EPMA) && !dic[LogIIChannelType.EPMA].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Pressures[LogIIChannelType.EPMA] = new Pressure(dic[LogIIChannelType.EPMA].Value, Unit.Parse(dic[LogIIChannelType.EPMA].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.EPMB) && !dic[LogIIChannelType.EPMB].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Pressures[LogIIChannelType.EPMB] = new Pressure(dic[LogIIChannelType.EPMB].Value, Unit.Parse(dic[LogIIChannelType.EPMB].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.DPM) && !dic[LogIIChannelType.DPM].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Pressures[LogIIChannelType.DPM] = new Pressure(dic[LogIIChannelType.DPM].Value, Unit.Parse(dic[LogIIChannelType.DPM].Unit));
                }

                // Temperatures are stored as PhysicalQuantity, not a dedicated type, unlike
                // humidity.
                if (dic.ContainsKey(LogIIChannelType.TEMP) && !dic[LogIIChannelType.TEMP].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.TEMP] = new PhysicalQuantity(dic[LogIIChannelType.TEMP].Value, Unit.Parse(dic[LogIIChannelType.TEMP].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.RTDA) && !dic[LogIIChannelType.RTDA].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.RTDA] = new PhysicalQuantity(dic[LogIIChannelType.RTDA].Value, Unit.Parse(dic[LogIIChannelType.RTDA].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.RTDB) && !dic[LogIIChannelType.RTDB].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.RTDB] = new PhysicalQuantity(dic[LogIIChannelType.RTDB].Value, Unit.Parse(dic[LogIIChannelType.RTDB].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.TCA) && !dic[LogIIChannelType.TCA].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.TCA] = new PhysicalQuantity(dic[LogIIChannelType.TCA].Value, Unit.Parse(dic[LogIIChannelType.TCA].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.TCB) && !dic[LogIIChannelType.TCB].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.TCB] = new PhysicalQuantity(dic[LogIIChannelType.TCB].Value, Unit.Parse(dic[LogIIChannelType.TCB].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.DTM) && !dic[LogIIChannelType.DTM].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.DTM] = new PhysicalQuantity(dic[LogIIChannelType.DTM].Value, Unit.Parse(dic[LogIIChannelType.DTM].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.TCA_CJC) && !dic[LogIIChannelType.TCA_CJC].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.TCA_CJC] = new PhysicalQuantity(dic[LogIIChannelType.TCA_CJC].Value, Unit.Parse(dic[LogIIChannelType.TCA_CJC].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.TCB_CJC) && !dic[LogIIChannelType.TCB_CJC].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Temperatures[LogIIChannelType.TCB_CJC] = new PhysicalQuantity(dic[LogIIChannelType.TCB_CJC].Value, Unit.Parse(dic[LogIIChannelType.TCB_CJC].Unit));
                }

                // Humidity channels use the Humidity type, and the same unknown-unit check
                // applies.
                if (dic.ContainsKey(LogIIChannelType.EMHA) && !dic[LogIIChannelType.EMHA].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Humiditys[LogIIChannelType.EMHA] = new Selbera.Domain.Thermology.Humidity(dic[LogIIChannelType.EMHA].Value, Unit.Parse(dic[LogIIChannelType.EMHA].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.EMHB) && !dic[LogIIChannelType.EMHB].Unit.ToUpper().Equals(Unit.unknown.Symbol.ToUpper()))
                {
                    MeterControl.MeterInfo.Humiditys[LogIIChannelType.EMHB] = new Selbera.Domain.Thermology.Humidity(dic[LogIIChannelType.EMHB].Value, Unit.Parse(dic[LogIIChannelType.EMHB].Unit));
                }

                // From here on there is no unknown-unit check. Whatever unit text arrives goes
                // straight to Unit.Parse, which can throw into the catch below.
                if (dic.ContainsKey(LogIIChannelType.TCA_MV))
                {
                    MeterControl.MeterInfo.Electricitys[LogIIChannelType.TCA_MV] = new PhysicalQuantity(dic[LogIIChannelType.TCA_MV].Value, Unit.Parse(dic[LogIIChannelType.TCA_MV].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.TCB_MV))
                {
                    MeterControl.MeterInfo.Electricitys[LogIIChannelType.TCB_MV] = new PhysicalQuantity(dic[LogIIChannelType.TCB_MV].Value, Unit.Parse(dic[LogIIChannelType.TCB_MV].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.RTDA_OHM))
                {
                    MeterControl.MeterInfo.Electricitys[LogIIChannelType.RTDA_OHM] = new PhysicalQuantity(dic[LogIIChannelType.RTDA_OHM].Value, Unit.Parse(dic[LogIIChannelType.RTDA_OHM].Unit));
                }

                if (dic.ContainsKey(LogIIChannelType.RTDB_OHM))
                {
                    MeterControl.MeterInfo.Electricitys[LogIIChannelType.RTDB_OHM] = new PhysicalQuantity(dic[LogIIChannelType.RTDB_OHM].Value, Unit.Parse(dic[LogIIChannelType.RTDB_OHM].Unit));
                }
                // true is returned even when no channel passed the checks. AdjustLogic decides
                // whether the pass is usable.
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Sets the pace of the loop. Offline: 10 sleeps of 40 to 49 ms, about 0.4 to 0.5 s per
        /// pass. Not logging: 4 sleeps of 25 to 49 ms. Logging with an interval of 1 s or more: 4
        /// sleeps of 20 to 29 ms. Logging with an interval under 1 s: no delay at all here.
        /// </summary>
        public override void PauseOrDelay()
        {
            // The seed is the millisecond squared, from 0 to 998001.
            Random rd = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);

            // Offline is checked first, so an offline gauge gets the slow pace even while logging.
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                for (int i = 0; i < 10; i++)
                {
                    // Checks Running before each short sleep, so Stop takes effect within one
                    // sleep instead of after the whole wait.
                    if (!this.Running)
                    {
                        break;
                    }

                    // Random.Next excludes its upper bound, so each sleep is 40 to 49 ms.
                    Thread.Sleep(rd.Next(40, 50));
                }
            }
            else if (!MeterControl.LogFlag)
            {
                // Four short sleeps instead of one long one, so Stop ends the wait within one
                // sleep.
                for (int i = 0; i < 4; i++)
                {
                    if (!this.Running)
                    {
                        break;
                    }

                    Thread.Sleep(rd.Next(25, 50));
                }
            }
            else if (MeterControl.LogFlag && (double)CollectSetting.TotalIntervalSeconds >= 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!this.Running)
                    {
                        break;
                    }
                    // Each sleep is 20 to 29 ms, so about 80 to 116 ms per pass.
                    Thread.Sleep(rd.Next(20, 30));
                }
            }
        }
        /// <summary>
        /// A pass counts as valid when at least one pressure, temperature or humidity value is
        /// present. Electrical values alone do not count. Any value resets NoValueTimes to 0 and
        /// marks the gauge Online, unless it is Offline, which OfflineToOnline then handles.
        /// </summary>
        public override bool AdjustLogic()
        {
            // Electrical readings are not in this test, so a gauge reporting only mV or ohm values
            // counts as empty.
            if (MeterControl.MeterInfo.Pressures.Count == 0 && MeterControl.MeterInfo.Temperatures.Count == 0 && MeterControl.MeterInfo.Humiditys.Count == 0)
            {
                MeterControl.MeterInfo.NoValueTimes++;
                // SetNoValueShow runs on every empty pass, so the display shows the no-value state
                // while this lasts.
                MeterControl.SetNoValueShow();
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                MeterControl.MeterInfo.NoValueTimes++;
                return false;
            }
            else
            {
                // An Offline status is left for OfflineToOnline, which checks the gauge code
                // before setting Online.
                if (MeterControl.MeterInfo.Status != MeterStatus.Offline)
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                // NoValueTimes counts consecutive empty passes, so one good pass clears it.
                MeterControl.MeterInfo.NoValueTimes = 0;
                return true;
            }
        }
        /// <summary>
        /// Runs only while Offline. It reads the gauge code and compares it to the stored SN. A
        /// different code means a different gauge was plugged in, so the meter is swapped before
        /// going Online. An empty code keeps the pass from going further.
        /// </summary>
        public override bool OfflineToOnline()
        {
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                // ReadPressureCode is read only while Offline, so the code check costs nothing on
                // normal passes.
                var data = MachineInstance.ReadPressureCode();
                if (string.IsNullOrEmpty(data))
                {
                    return false;
                }
                else
                {
                    // The compare is case-sensitive, so a code differing from the SN only in
                    // letter case still counts as a new gauge.
                    if (!data.Equals(MeterControl.MeterInfo.SN))
                    {
                        this.ReplaceMeter(data);
                    }
                    // Online is set after the swap, so the next pass goes straight to the save
                    // steps.
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                }
            }
            return true;
        }
        /// <summary>
        /// A 603 gauge whose ATM unit differs from the target unit, ignoring case, forces a
        /// recollect. Returning false makes the loop skip the save and display for that pass.
        /// </summary>
        public override bool ReCollectData()  //0603 FIRMWARE
        {
            bool isNeedReCollect = false;
            // Starts as the unknown symbol and is replaced only on a 603 gauge that has an ATM
            // reading.
            var unit = Selbera.Domain.Unit.unknown.Symbol;

            Dictionary<LogIIChannelType, Pressure> pressures = MeterControl.MeterInfo.Pressures;
            // On a 603 gauge with no ATM reading, this returns false, so that pass is neither
            // saved nor shown.
            if (MachineInstance.Is_603)
                if (pressures.ContainsKey(LogIIChannelType.ATM))
                    unit = pressures[LogIIChannelType.ATM].Unit.Display.ToUpper();
                else
                    return false;

            // A unit still reported as "UNKNOWN" never triggers a recollect.
            if (!unit.Equals(MeterControl.MeterInfo.TargetUnit.ToUpper()) && !unit.Equals("UNKNOWN"))
            {
                // A mismatch, for example an ATM reading in kPa while the target unit is psi,
                // triggers the recollect below.
                isNeedReCollect = true;
            }

            if (isNeedReCollect)
            {
                // RealPressure gets a fresh read so the UI shows the gauge's own value and unit
                // during the change.
                MeterControl.MeterInfo.RealPressure = MachineInstance.ReadPressure();
                // UpdateUI gets index 0 and 0 seconds, so the chart shows the refreshed value at
                // its start.
                MeterControl.UpdateUI(true, false, false, 0, 0, MeterControl.MeterInfo);
                // ReCollect on the control starts over for the new unit, and the alarm refresh
                // flag makes alarm limits get reapplied.
                MeterControl.ReCollect();
                MeterControl.IsNeedRefreshAlarm = true;
                // Resetting Count restarts the display sample index after the unit change.
                Count = 0;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Runs only after all checks pass. It decides per pass whether a row is due and stamps it
        /// on the interval grid.
        /// </summary>
        public override void SaveMeasureValue()
        {
            // With logging off, nothing here runs, including the test-time check.
            if (MeterControl.LogFlag)
            {
                // The first pass of a logging run has no LastLogData. It writes one row right
                // away, and that row anchors the interval grid.
                DateTime current = DateTime.Now;
                if (this.LastLogData == null)
                {
                    // MeasureID is raised before GetData, which stamps it into the row, so IDs run
                    // 1, 2, 3 within a record.
                    this.MeasureID++;
                    var data = this.GetData(current);
                    // LastPickData is set here because the refresh at the end of the else branch
                    // does not run on this first pass.
                    this.LastPickData = data;
                    // Rows are handed to WriteDelegate with BeginInvoke, so the read loop does not
                    // wait for the buffer write.
                    this.WriteDelegate.BeginInvoke(data, null, null);
                    this.LastLogData = data;
                }
                else if (this.LastLogData != null || this.LastPickData != null)
                {
                    // Worked example of the slot rule, with an effective interval of 10 s: last
                    // logged at 100 s, so target is 110 s. A pass at 112 s is inside the window
                    // (110 to 120 s) and logs one row stamped 110 s. A pass at 125 s is past the
                    // window, so a row is logged at 125 s and the grid restarts from there.
                    DateTime target = this.LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);
                    // A pass at or before the slot writes nothing and only refreshes LastPickData
                    // below.
                    if (current > target)
                    {
                        // Past twice the interval, for example a pass at 125 s with the last row
                        // at 100 s and slots 10 s apart, the grid is reset to now instead of
                        // backfilling missed slots.
                        if (current > target.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                        {
                            target = current;
                            this.MeasureID++;
                            BufferPressureData data = this.GetData(target);
                            this.WriteDelegate.BeginInvoke(data, null, null);
                            this.LastLogData = data;
                        }
                        else
                        {
                            // span1 is how far the previous pass was from the slot, and span2 is
                            // how far this pass is from it. Whichever reading is closer to the
                            // slot is stored, stamped with the slot time, so logged rows stay on
                            // the interval grid.
                            TimeSpan span1 = target - this.LastPickData.Date;
                            TimeSpan span2 = current - target;
                            // The current reading wins only when it is strictly closer. With a
                            // slot at 110 s, a previous pass at 108 s and this pass at 112 s, the
                            // spans tie at 2 s and the previous reading is stored.
                            if (span1 > span2)
                            {
                                this.MeasureID++;
                                // The row holds the current reading but carries the slot time as
                                // its date.
                                BufferPressureData data = this.GetData(target);
                                this.LastLogData = data;
                                this.WriteDelegate.BeginInvoke(data, null, null);
                                this.LastLogData = data;
                            }
                            else
                            {
                                // The previous reading was closer to the slot. Its clone gets the
                                // slot time and a fresh MeasureID, so the stored copy of
                                // LastPickData keeps its own date and ID.
                                this.MeasureID++;
                                // Clone is used because LastPickData is still needed as a
                                // reference and must keep its own date and ID.
                                BufferPressureData data = this.LastPickData.Clone();
                                data.Date = target;
                                // GetData stamped LastPickData with the MeasureID of its time, so
                                // the clone must take the newly raised ID.
                                data.MeasureID = this.MeasureID;
                                this.WriteDelegate.BeginInvoke(data, null, null);
                                this.LastLogData = data;
                            }
                        }
                    }
                    // LastPickData is refreshed on every pass, logged or not, so the next slot
                    // decision compares against the most recent reading.
                    this.LastPickData = this.GetData(current);
                }

                // NoSetTestTime false means a test length applies. With TotalSeconds of 3600, for
                // example, logging stops on the first pass at least 3600 s after StartLogDateTime.
                if (!CollectSetting.NoSetTestTime)
                {
                    double totalLogSeconds2 = (DateTime.Now - this.StartLogDateTime).TotalSeconds;
                    if (totalLogSeconds2 >= CollectSetting.TotalSeconds)
                    {
                        // Turning LogFlag off stops new rows on the next pass. The row written on
                        // this pass has already been queued.
                        MeterControl.LogFlag = false;
                        if (MainForm.SupportMaxDeviceCounts == 1)
                        {
                            // OnStopLog runs only when the app supports a single device. Otherwise
                            // only this meter's LogFlag changes.
                            MeterControl.MainForm.OnStopLog();//Changed Status
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The 10 to 19 ms sleep adds to the pacing from PauseOrDelay.
        /// </summary>
        public override void DisplayMeasureChar()
        {
            // Seeded from the current millisecond squared, like PauseOrDelay, and used only to
            // jitter the sleep.
            Random rd = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            Thread.Sleep(rd.Next(10, 20));

            // IsRecollect is set elsewhere. Consuming it here resets the index once and clears the
            // flag so later passes count on.
            if (MeterControl.IsRecollect)
            {
                this.Count = 0;
                MeterControl.IsRecollect = false;
            }

            // Elapsed time is counted from Start, not from the start of logging.
            double currentSeconds = (DateTime.Now - StartDateTime).TotalSeconds;

            // Count serves as the sample index, so the first point after a reset or a recollect is
            // drawn at index 0.
            MeterControl.UpdateUI(true, false, false, Count, currentSeconds, MeterControl.MeterInfo);

            // Count grows once per displayed pass, including passes where logging is off.
            this.Count++;
        }
        /// <summary>
        /// Logging is turned off first, so no rows for the old serial number are written after the
        /// swap.
        /// </summary>
        public override bool ReplaceMeter(string serialNumber)
        {
            try
            {
                MeterControl.LogFlag = false;
                // RemoveDevice is called with the new code before SN is updated.
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;
                // The gauge type is read from the machine, so a swapped-in gauge of a different
                // kind gets its own type.
                MeterControl.MeterInfo.GaugeType = MachineInstance.GetSELVENOMachineType();

                // Reads the range at most 4 times, 20 ms apart, stopping as soon as Range is
                // non-empty. If it is still empty after that, the swap goes ahead without it.
                int i = 0;
                do
                {
                    // i runs from 0 to 3 before this break, which gives four attempts.
                    if (i > 3) break;
                    Model.Gauge g = MeterControl.MeterInfo;
                    // Range and gauge type are read into MeterInfo through the alias g, and the
                    // loop condition tests MeterInfo.Range.
                    MachineInstance.ReadPressureRange(ref g);
                    MachineInstance.SetGuageType(ref g);
                    Thread.Sleep(20);
                    i++;
                }
                while (String.IsNullOrEmpty(MeterControl.MeterInfo.Range));

                
                // Online is set before ReCollect, so the restarted collection sees the gauge as
                // connected.
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.ReCollect();
                // SelectMe makes the swapped meter the selected one.
                MeterControl.SelectMe();
                return true;
            }
            catch (Exception ex)
            {
                // A failed swap is marked Offline and returns false. OfflineToOnline does not
                // check that result.
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Runs after the read loop ends. The handlers are removed with new delegate instances,
        /// which works because delegates compare by target and method. MachineInstance is null
        /// afterwards, so Start must fetch it again.
        /// </summary>
        public override void DeviceChange()
        {
            try
            {
                // A null MachineInstance, for example after an earlier DeviceChange, skips
                // straight to the null assignment, so calling this twice does no harm.
                if (MachineInstance != null)
                {
                    // The cast to iUsbClient assumes a USB link. Any other comm type throws here,
                    // and that is caught and logged below.
                    MachineInstance.CheckSerialPortConnectionEvent -= new IOComm.CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
                    (MachineInstance.DeviceInstance.CommInstance as iUsbClient).Client.OnDeviceChanged -= new EventHandler<EventArgs>(this.usb_OnDeviceChanged);
                    // This removal has its own try, so a failure here is logged and Dispose still
                    // runs.
                    try { MachineInstance.OnNetDeviceStateChangedEvent -= new EventHandler<EventArgs>(machine_OnNetDeviceStateChangedEvent); }
                    catch (Exception ex) { LogWrapper.Exception(ex); }
                    MachineInstance.Dispose();
                }
                // Nulling it here is why Start must fetch the machine again before the next run.
                MachineInstance = null;
            }
            catch(Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Only 603 gauges produce real values. Other gauges get a row with the ID and time but
        /// empty value fields. The 603 path reads the ATM pressure and TEMP temperature by key, so
        /// both must be present.
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            // On any gauge other than 603, this branch is skipped and only placeholder rows are
            // produced.
            if (MachineInstance.Is_603)
            {
                // MaxValue, MinValue and AvgValue are formatted in the target unit before storing.
                string maxText = MeterControl.MeterInfo.FormatPressureString(MeterControl.MeterInfo.MaxValue, MeterControl.MeterInfo.TargetUnit);
                string minText = MeterControl.MeterInfo.FormatPressureString(MeterControl.MeterInfo.MinValue, MeterControl.MeterInfo.TargetUnit);
                string avgText = MeterControl.MeterInfo.FormatPressureString(MeterControl.MeterInfo.AvgValue, MeterControl.MeterInfo.TargetUnit);

                // A NaN statistic is stored as "---".
                maxText = maxText.Equals("NaN") ? "---" : maxText;
                minText = minText.Equals("NaN") ? "---" : minText;
                avgText = avgText.Equals("NaN") ? "---" : avgText;

                // A missing ATM or TEMP key throws KeyNotFoundException out of here. In the read
                // loop, that reaches CycleReadMeasure's catch and marks the meter Offline.
                BufferPressureData pRow = new BufferPressureData(this.RecordID, this.MeasureID,
                        MeterControl.MeterInfo.Pressures[LogIIChannelType.ATM].Value.ToString(),
                        MeterControl.MeterInfo.TargetUnit,
                        MeterControl.MeterInfo.Temperatures[LogIIChannelType.TEMP].Value.ToString(),
                        current,
                        maxText, minText, avgText);

                // The row is marked as leak data when the control is in leak test mode, so the
                // buffer can tell leak rows apart.
                if (MeterControl.IsLeakTest)
                {
                    pRow.IsLeakData = true;
                }

                return pRow;
            }
            else
            {
                // The placeholder row keeps the record ID, the MeasureID and the date, so the time
                // grid stays whole even without values.
                BufferPressureData pRow = new BufferPressureData(this.RecordID, this.MeasureID, "", "", "", current, "", "", "");
                return pRow;
            }
        }
        /// <summary>
        /// A channel gets an info row only if it has a current reading and is in ChannelList. Every
        /// channel takes the gauge's range as its Down and Up. The name prefix gives the kind: P
        /// pressure, H humidity, T temperature, E for the CJC and electrical channels.
        /// </summary>
        public override Dictionary<LogIIChannelType, Base.ChannelInfoStruct> ConvertToChannelInfo(Model.Gauge gauge, LogIIRecord record)
        {
            // Created before the try, so the catch can still return every channel added before an
            // error.
            Dictionary<LogIIChannelType, Base.ChannelInfoStruct> dicChannelInfo = new Dictionary<LogIIChannelType, Base.ChannelInfoStruct>();
            try
            {
                if (gauge.Pressures.ContainsKey(LogIIChannelType.ATM) && MeterControl.ChannelList.Contains(LogIIChannelType.ATM))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    // Each info row gets its own ID from UpdateID. ConvertToChannelData later
                    // copies it into ChannelInfoID.
                    channelInfo.ID = UpdateID();
                    // SN stores the channel type's integer value, not the gauge serial number.
                    channelInfo.SN = (int)LogIIChannelType.ATM;
                    channelInfo.RecordID = record.RecordID;

                    // For ATM the name is "InnerP_ATM".
                    channelInfo.ChannelName = $"InnerP_{LogIIChannelType.ATM}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Pressures[LogIIChannelType.ATM].Unit;
                    // The unit symbol is taken from the live reading at Log time, so a later unit
                    // change is not reflected in the stored info row.
                    channelInfo.Unit = unit.Symbol;

                    dicChannelInfo.Add(LogIIChannelType.ATM, channelInfo);
                }

                if (gauge.Pressures.ContainsKey(LogIIChannelType.EPMA) && MeterControl.ChannelList.Contains(LogIIChannelType.EPMA))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.EPMA;
                    channelInfo.RecordID = record.RecordID;

                    channelInfo.ChannelName = $"InnerP_{LogIIChannelType.EPMA}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Pressures[LogIIChannelType.EPMA].Unit;
                    channelInfo.Unit = unit.Symbol;
                    dicChannelInfo.Add(LogIIChannelType.EPMA, channelInfo);
                }

                if (gauge.Pressures.ContainsKey(LogIIChannelType.EPMB) && MeterControl.ChannelList.Contains(LogIIChannelType.EPMB))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.EPMB;
                    channelInfo.RecordID = record.RecordID;

                    channelInfo.ChannelName = $"InnerP_{LogIIChannelType.EPMB}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Pressures[LogIIChannelType.EPMB].Unit;
                    channelInfo.Unit = unit.Symbol;
                    dicChannelInfo.Add(LogIIChannelType.EPMB, channelInfo);
                }

                if (gauge.Pressures.ContainsKey(LogIIChannelType.DPM) && MeterControl.ChannelList.Contains(LogIIChannelType.DPM))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.DPM;
                    channelInfo.RecordID = record.RecordID;

                    channelInfo.ChannelName = $"InnerP_{LogIIChannelType.DPM}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Pressures[LogIIChannelType.DPM].Unit;
                    channelInfo.Unit = unit.Symbol;
                    dicChannelInfo.Add(LogIIChannelType.DPM, channelInfo);
                }

                if (gauge.Humiditys.ContainsKey(LogIIChannelType.EMHA) && MeterControl.ChannelList.Contains(LogIIChannelType.EMHA))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.EMHA;
                    channelInfo.RecordID = record.RecordID;

                    // For EMHA the name is "InnerH_EMHA", with H for humidity.
                    channelInfo.ChannelName = $"InnerH_{LogIIChannelType.EMHA}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Humiditys[LogIIChannelType.EMHA].Unit;
                    channelInfo.Unit = unit.Symbol;
                    dicChannelInfo.Add(LogIIChannelType.EMHA, channelInfo);
                }

                if (gauge.Humiditys.ContainsKey(LogIIChannelType.EMHB) && MeterControl.ChannelList.Contains(LogIIChannelType.EMHB))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.EMHB;
                    channelInfo.RecordID = record.RecordID;

                    channelInfo.ChannelName = $"InnerH_{LogIIChannelType.EMHB}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Humiditys[LogIIChannelType.EMHB].Unit;
                    channelInfo.Unit = unit.Symbol;
                    dicChannelInfo.Add(LogIIChannelType.EMHB, channelInfo);
                }

                if (gauge.Temperatures.ContainsKey(LogIIChannelType.TEMP) && MeterControl.ChannelList.Contains(LogIIChannelType.TEMP))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.TEMP;
                    channelInfo.RecordID = record.RecordID;

                    // For TEMP the name is "InnerT_TEMP", with T for temperature.
                    channelInfo.ChannelName = $"InnerT_{LogIIChannelType.TEMP}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Temperatures[LogIIChannelType.TEMP].Unit;
                    channelInfo.Unit = unit.Symbol;
                    dicChannelInfo.Add(LogIIChannelType.TEMP, channelInfo);
                }

                if (gauge.Temperatures.ContainsKey(LogIIChannelType.TCA) && MeterControl.ChannelList.Contains(LogIIChannelType.TCA))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.TCA;
                    channelInfo.RecordID = record.RecordID;

                    channelInfo.ChannelName = $"InnerT_{LogIIChannelType.TCA}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Temperatures[LogIIChannelType.TCA].Unit;
                    channelInfo.Unit = unit.Symbol;
                    dicChannelInfo.Add(LogIIChannelType.TCA, channelInfo);
                }

                if (gauge.Temperatures.ContainsKey(LogIIChannelType.TCB) && MeterControl.ChannelList.Contains(LogIIChannelType.TCB))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.TCB;
                    channelInfo.RecordID = record.RecordID;

                    channelInfo.ChannelName = $"InnerT_{LogIIChannelType.TCB}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Temperatures[LogIIChannelType.TCB].Unit;
                    channelInfo.Unit = unit.Symbol;
                    dicChannelInfo.Add(LogIIChannelType.TCB, channelInfo);
                }

                if (gauge.Temperatures.ContainsKey(LogIIChannelType.RTDA) && MeterControl.ChannelList.Contains(LogIIChannelType.RTDA))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.RTDA;
                    channelInfo.RecordID = record.RecordID;

                    channelInfo.ChannelName = $"InnerT_{LogIIChannelType.RTDA}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Temperatures[LogIIChannelType.RTDA].Unit;
                    channelInfo.Unit = unit.Symbol;
                    dicChannelInfo.Add(LogIIChannelType.RTDA, channelInfo);
                }

                if (gauge.Temperatures.ContainsKey(LogIIChannelType.RTDB) && MeterControl.ChannelList.Contains(LogIIChannelType.RTDB))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.RTDB;
                    channelInfo.RecordID = record.RecordID;

                    channelInfo.ChannelName = $"InnerT_{LogIIChannelType.RTDB}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Temperatures[LogIIChannelType.RTDB].Unit;
                    channelInfo.Unit = unit.Symbol;

                    dicChannelInfo.Add(LogIIChannelType.RTDB, channelInfo);
                }

                if (gauge.Temperatures.ContainsKey(LogIIChannelType.DTM) && MeterControl.ChannelList.Contains(LogIIChannelType.DTM))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)LogIIChannelType.DTM;
                    channelInfo.RecordID = record.RecordID;

                    channelInfo.ChannelName = $"InnerT_{LogIIChannelType.DTM}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = gauge.Temperatures[LogIIChannelType.DTM].Unit;
                    channelInfo.Unit = unit.Symbol;

                    dicChannelInfo.Add(LogIIChannelType.DTM, channelInfo);
                }
                // The CJC and electrical channels are gated by DicChartPoints instead of
                // ChannelList.
                AddChannelInfoOnConvert(gauge, record, dicChannelInfo, gauge.Temperatures, LogIIChannelType.TCA_CJC);
                AddChannelInfoOnConvert(gauge, record, dicChannelInfo, gauge.Temperatures, LogIIChannelType.TCB_CJC);
                AddChannelInfoOnConvert(gauge, record, dicChannelInfo, gauge.Electricitys, LogIIChannelType.TCA_MV);
                AddChannelInfoOnConvert(gauge, record, dicChannelInfo, gauge.Electricitys, LogIIChannelType.TCB_MV);
                AddChannelInfoOnConvert(gauge, record, dicChannelInfo, gauge.Electricitys, LogIIChannelType.RTDA_OHM);
                AddChannelInfoOnConvert(gauge, record, dicChannelInfo, gauge.Electricitys, LogIIChannelType.RTDB_OHM);

            }
            catch (Exception ex)
            {
                // A failure leaves the dictionary partly built. Log then inserts info rows only
                // for what it holds.
                LogWrapper.Exception(ex);
            }
            return dicChannelInfo;
        }

        /// <summary>
        /// Shared helper for the CJC and electrical channels. It takes the dictionary to look in,
        /// since CJC values sit in Temperatures and the others in Electricitys.
        /// </summary>
        private void AddChannelInfoOnConvert(Model.Gauge gauge,
            LogIIRecord record,
            Dictionary<LogIIChannelType, Base.ChannelInfoStruct> channelInfos,
            Dictionary<LogIIChannelType, PhysicalQuantity> dic,
            LogIIChannelType type)
        {
            if (MeterControl.DicChartPoints.ContainsKey(type))
            {
                // Both tests must hold: the channel is charted on the meter and has a reading
                // right now.
                if (dic.ContainsKey(type))
                {
                    Base.ChannelInfoStruct channelInfo = new Base.ChannelInfoStruct();

                    channelInfo.ID = UpdateID();
                    channelInfo.SN = (int)type;
                    channelInfo.RecordID = record.RecordID;

                    // For example, TCA_CJC gives "InnerE_TCA_CJC", even though its value comes
                    // from Temperatures.
                    channelInfo.ChannelName = $"InnerE_{type}";
                    channelInfo.Down = gauge.RangeLow;
                    channelInfo.Up = gauge.RangeHigh;
                    var unit = dic[type].Unit;
                    channelInfo.Unit = unit.Symbol;
                    // Add throws on a duplicate key. The caller's catch then returns the channels
                    // collected so far.
                    channelInfos.Add(type, channelInfo);
                }
            }
        }

        /// <summary>
        /// Builds one data row per channel that is selected, has an info row from Log and has a
        /// value. All rows share one timestamp. ChannelInfoID ties each row to its info row.
        /// </summary>
        public override List<Base.ChannelDataStruct> ConvertToChannelData(Model.Gauge gauge)
        {
            // Rows are collected here and returned even if a later channel throws.
            List<Base.ChannelDataStruct> channelDatas = new List<Base.ChannelDataStruct>();
            // Taken once, so every row from one call has the same CollectTime.
            DateTime dateTime = DateTime.Now;
            // The as cast gives null for a control that is not a UcMeterDDT. The first ChannelList
            // access then throws, and an empty list is returned.
            UcMeterDDT meter = gauge.MeterControl as UcMeterDDT;
            try
            {
                // ChannelInfos is read from the gauge's own control, not from this instance, so
                // the gauge passed in determines which record the rows join.
                if (meter.ChannelList.Contains(LogIIChannelType.ATM)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.ATM))
                {
                    if (gauge.Pressures.ContainsKey(LogIIChannelType.ATM))
                    {
                        var unit = gauge.Pressures[LogIIChannelType.ATM].Unit;

                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        // Each call gives every data row a new ID, separate from ChannelInfoID.
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.ATM].ID;
                        // Only the numeric value is stored. The unit stays on the info row written
                        // by Log.
                        channelData.ChannelValue = gauge.Pressures[LogIIChannelType.ATM].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }


                if (meter.ChannelList.Contains(LogIIChannelType.EPMA)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.EPMA))
                {
                    if (gauge.Pressures.ContainsKey(LogIIChannelType.EPMA))
                    {
                        var unit = gauge.Pressures[LogIIChannelType.EPMA].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.EPMA].ID;
                        channelData.ChannelValue = gauge.Pressures[LogIIChannelType.EPMA].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.EPMB)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.EPMB))
                {
                    if (gauge.Pressures.ContainsKey(LogIIChannelType.EPMB))
                    {
                        var unit = gauge.Pressures[LogIIChannelType.EPMB].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.EPMB].ID;
                        channelData.ChannelValue = gauge.Pressures[LogIIChannelType.EPMB].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.DPM)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.DPM))
                {
                    if (gauge.Pressures.ContainsKey(LogIIChannelType.DPM))
                    {
                        var unit = gauge.Pressures[LogIIChannelType.DPM].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.DPM].ID;
                        channelData.ChannelValue = gauge.Pressures[LogIIChannelType.DPM].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.EMHA)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.EMHA))
                {
                    // Humidity rows follow the same three checks as pressure: selected, has an
                    // info row, has a value.
                    if (gauge.Humiditys.ContainsKey(LogIIChannelType.EMHA))
                    {
                        var unit = gauge.Humiditys[LogIIChannelType.EMHA].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.EMHA].ID;
                        channelData.ChannelValue = gauge.Humiditys[LogIIChannelType.EMHA].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.EMHB)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.EMHB))
                {
                    if (gauge.Humiditys.ContainsKey(LogIIChannelType.EMHB))
                    {
                        var unit = gauge.Humiditys[LogIIChannelType.EMHB].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.EMHB].ID;
                        channelData.ChannelValue = gauge.Humiditys[LogIIChannelType.EMHB].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.TEMP)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.TEMP))
                {
                    // TEMP is gated like the rest. A channel left out at Log time never gets rows
                    // here, even if it reports later.
                    if (gauge.Temperatures.ContainsKey(LogIIChannelType.TEMP))
                    {
                        var unit = gauge.Temperatures[LogIIChannelType.TEMP].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.TEMP].ID;
                        channelData.ChannelValue = gauge.Temperatures[LogIIChannelType.TEMP].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.TCA)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.TCA))
                {
                    if (gauge.Temperatures.ContainsKey(LogIIChannelType.TCA))
                    {
                        var unit = gauge.Temperatures[LogIIChannelType.TCA].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.TCA].ID;
                        channelData.ChannelValue = gauge.Temperatures[LogIIChannelType.TCA].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.TCB)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.TCB))
                {
                    if (gauge.Temperatures.ContainsKey(LogIIChannelType.TCB))
                    {
                        var unit = gauge.Temperatures[LogIIChannelType.TCB].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.TCB].ID;
                        channelData.ChannelValue = gauge.Temperatures[LogIIChannelType.TCB].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.RTDA)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.RTDA))
                {
                    if (gauge.Temperatures.ContainsKey(LogIIChannelType.RTDA))
                    {
                        var unit = gauge.Temperatures[LogIIChannelType.RTDA].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.RTDA].ID;
                        channelData.ChannelValue = gauge.Temperatures[LogIIChannelType.RTDA].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.RTDB)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.RTDB))
                {
                    if (gauge.Temperatures.ContainsKey(LogIIChannelType.RTDB))
                    {
                        var unit = gauge.Temperatures[LogIIChannelType.RTDB].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.RTDB].ID;
                        channelData.ChannelValue = gauge.Temperatures[LogIIChannelType.RTDB].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }

                if (meter.ChannelList.Contains(LogIIChannelType.DTM)
                    && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(LogIIChannelType.DTM))
                {
                    if (gauge.Temperatures.ContainsKey(LogIIChannelType.DTM))
                    {
                        var unit = gauge.Temperatures[LogIIChannelType.DTM].Unit;
                        Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[LogIIChannelType.DTM].ID;
                        channelData.ChannelValue = gauge.Temperatures[LogIIChannelType.DTM].Value;
                        channelData.CollectTime = dateTime;
                        channelDatas.Add(channelData);
                    }
                }




                // 对于 TC_MV CJC 值作为图表集中显示，须先将其加入到db中.


                AddChannelData(gauge,
                channelDatas,
                dateTime,
                meter,
                LogIIChannelType.TCA_CJC,
                gauge.Temperatures);

                AddChannelData(gauge,
                    channelDatas,
                    dateTime,
                    meter,
                    LogIIChannelType.TCB_CJC,
                    gauge.Temperatures);

                AddChannelData(gauge,
                channelDatas,
                dateTime,
                meter,
                LogIIChannelType.TCA_MV,
                gauge.Electricitys);

                AddChannelData(gauge,
                channelDatas,
                dateTime,
                meter,
                LogIIChannelType.TCB_MV,
                gauge.Electricitys);

                AddChannelData(gauge,
                channelDatas,
                dateTime,
                meter,
                LogIIChannelType.RTDA_OHM,
                gauge.Electricitys);

                AddChannelData(gauge,
                channelDatas,
                dateTime,
                meter,
                LogIIChannelType.RTDB_OHM,
                gauge.Electricitys);

            }
            catch (Exception ex)
            {
                // On error, the rows built so far are still returned, so a caller may get fewer
                // rows than selected channels.
                LogWrapper.Exception(ex);
            }

            // The list may be empty, for example when ChannelInfos was never built because Log
            // took the leak path.
            return channelDatas;
        }

        /// <summary>
        /// Same rule as the inline blocks above, for CJC and electrical channels.
        /// </summary>
        private void AddChannelData(Model.Gauge gauge,
           List<Base.ChannelDataStruct> channelDatas,
           DateTime dateTime,
           UcMeterDDT meter,
           LogIIChannelType type,
           Dictionary<LogIIChannelType, PhysicalQuantity> dic)
        {
            // Gated by ChannelList here, while AddChannelInfoOnConvert uses DicChartPoints. A CJC
            // or electrical channel must be charted at Log time and selected now to get rows.
            if (meter.ChannelList.Contains(type)
               && (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos.ContainsKey(type))
            {
                // The value check comes last, so a selected channel with no reading this pass is
                // skipped without error.
                if (dic.ContainsKey(type))
                {
                    var unit = dic[type].Unit;
                    Base.ChannelDataStruct channelData = new Base.ChannelDataStruct();

                    channelData.ID = UpdateID();
                    // ChannelInfos keys come from Log, so this lookup succeeds whenever the
                    // ContainsKey check above passed.
                    channelData.ChannelInfoID = (gauge.MeterControl as UcMeterDDT).DataPickerInstance.ChannelInfos[type].ID;
                    channelData.ChannelValue = dic[type].Value;
                    channelData.CollectTime = dateTime;

                    // Appended in call order, so CJC rows come before electrical rows in the
                    // returned list.
                    channelDatas.Add(channelData);
                }
            }
        }
    }

}
