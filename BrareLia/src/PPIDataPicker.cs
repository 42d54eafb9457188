/*
 * Reads pressure, temperature and humidity channels from a PPI machine into the meter control's
 * gauge, and writes logging records to the database. Start reloads the machine from the gauge,
 * clears its abort flag and calls StartReadingValue; ReadMeasure opens the port and runs
 * CycleReadMeasure until Running is cleared or the control is disposed. Each pass of that loop
 * waits, reads values, checks online status, saves and refreshes the UI. Log creates either a
 * leak-test record or a common record with channel-info rows, and keeps those infos in
 * ChannelInfos for ConvertToChannelData. DeviceChange disposes and nulls MachineInstance, so a new
 * run needs Start again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selbera.Comm.Data.Common;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.NPOI;
using BrareLia.BizLogic;
using BrareLia.Model;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.IOComm;
using BrareLia.Leak;

namespace BrareLia
{
    /// <summary>
    /// Overrides the read, save and record-creation hooks of MultiDataPickerBase for the PPI meter
    /// control, sharing the control's MeterInfo gauge as its working state.
    /// </summary>
    public class PPIDataPicker : MultiDataPickerBase
    {
        #region Global Variables
        /// <summary>
        /// Bound to AsyncWrite in the constructor; takes one buffered row per call.
        /// </summary>
        public PPIDataPicker.AsyncWriteDelegate WriteDelegate { get; set; }

        /// <summary>
        /// Both buffer members are set at construction, so they are not null unless reassigned.
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();
        private object locker = new object();

        /// <summary>
        /// Last measure data。It be used to record data of current selected one if Waitting is false. It be used to save current selected one only if Waitting is true.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }

        /// <summary>
        /// Last selected data。
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }

        /// <summary>
        /// Channel Infos of Gauge
        /// </summary>
        public Dictionary<LogIIChannelType, ChannelInfoStruct> ChannelInfos { get; set; } = null;

        /// <summary>
        /// Machine Control
        /// </summary>
        public PPIMachine MachineInstance { get; set; }

        /// <summary>
        /// Set by the constructor and read by almost every method, so it must not be null once the
        /// picker is in use.
        /// </summary>
        public UcMeterPPI MeterControl { get; set; } = null;

        #endregion Global Variables

        #region Construct
        /// <summary>
        /// The meter must not be null, because its MeterInfo is read at once.
        /// </summary>
        public PPIDataPicker(UcMeterPPI meter)
        {
            #region Initialize Parameters

            this.MeterControl = meter;
            this.WriteDelegate = new PPIDataPicker.AsyncWriteDelegate(AsyncWrite);
            // The "as" cast leaves MachineInstance null if the gauge's machine is not a
            // PPIMachine; Start reads it again before a run.
            this.MachineInstance = meter.MeterInfo.MachineInstance as PPIMachine;

            #endregion Initialize Parameters
        }

        /// <summary>
        /// It indicated that the comm was Online/Offline.
        /// </summary>
        /// <param name="args">CheckSerialPortConnectionEventArgs</param>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            // When a comm object exists, its IsOpen decides the status and the event argument is
            // ignored.
            if (MachineInstance.DeviceInstance.CommInstance != null)
            {
                if (MachineInstance.DeviceInstance.CommInstance.IsOpen)
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                }
                else
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Offline;

                    // On the offline branch Close is called on the comm object.
                    MachineInstance.DeviceInstance.CommInstance.Close();
                }
            }
            else
            {
                // With no comm object, the event's ConnectionState alone decides Online or
                // Offline.
                MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
            }
        }

        #endregion Construct

        /// <summary>
        /// Create a record for current measuring when user click START button.
        /// </summary>
        public override void Log()
        {
            // Any exception is logged and swallowed, so the caller gets no failure signal from
            // this method except the log-flag reset below.
            try
            {
                // Record start time of current measure.
                this.StartLogDateTime = DateTime.Now;

                // Reset count of data.
                this.Count = 0;
                // MeasureID restarts at 0 for each new record, and GetData uses it for buffered
                // rows.
                this.MeasureID = 0;

                // Get current gauge.
                Gauge gg = this.MeterControl.MeterInfo;

                // Generate the id of current record.
                this.RecordID = $"{this.MeterControl.MeterInfo.SN}_{this.StartLogDateTime.ToString("yyyyMMddHHmmssfff")}";

                // Get Collect Interval
                string ci = ((this.CollectSetting.IntervalHours * 3600 + this.CollectSetting.IntervalMinutes * 60) + this.CollectSetting.IntervalSeconds).ToString();

                // Get Current Pressure Color
                string pc = string.Empty;

                // Get Current Temperature Color
                string tc = string.Empty;

                // The ci string above is the total interval in seconds, for example 1 h, 2 min, 5
                // s gives "3725"; pc and tc stay empty. The leak-test branch creates no channel
                // infos and does not set ChannelInfos.
                if (this.MeterControl.IsLeakTest)
                {
                    #region Leak Test

                    // The LeakModel reuses RecordID, which is the serial number, an underscore and
                    // the start time to the millisecond, and each child object links to it through
                    // LeakModel_ID.
                    LeakModel leakModel = new LeakModel();

                    leakModel.ID = this.RecordID;

                    LeakProgressData leakProgress = new LeakProgressData();
                    // "N" format gives 32 hex digits with no hyphens, and each child gets its own
                    // GUID.
                    leakProgress.ID = Guid.NewGuid().ToString("N");
                    leakProgress.LeakModel_ID = leakModel.ID;
                    leakProgress.LogStartTime = this.StartLogDateTime;
                    // All four progress times begin equal to the start time, with empty start and
                    // end values and a zero wait.
                    leakProgress.LogEndTime = this.StartLogDateTime;
                    leakProgress.LeakStartTime = this.StartLogDateTime;
                    leakProgress.LeakEndTime = this.StartLogDateTime;
                    leakProgress.StartValue = "";
                    leakProgress.EndValue = "";
                    leakProgress.WaitTimeS = 0;
                    leakModel.ProgressData = leakProgress;

                    LeakResultData leakData = new LeakResultData();
                    leakData.ID = Guid.NewGuid().ToString("N");
                    leakData.LeakModel_ID = leakModel.ID;
                    // Leakage and leak rate are null in the record as created.
                    leakData.Leakage = null;
                    leakData.LeakRate = null;
                    leakModel.ResultData = leakData;

                    // The UUT info and settings come from the meter control, and each Log call
                    // gives them a new ID tied to this record.
                    LeakUUTInfo uutInfo = this.MeterControl.LeakUUTInfo;
                    uutInfo.ID = Guid.NewGuid().ToString("N");
                    uutInfo.LeakModel_ID = leakModel.ID;
                    leakModel.UUTInfo = uutInfo;

                    LeakSetting setting = this.MeterControl.LeakSetting;
                    setting.ID = Guid.NewGuid().ToString("N");
                    setting.LeakModel_ID = leakModel.ID;
                    leakModel.Setting = setting;

                    // The return of CreateRecord is not checked, so this branch never turns the
                    // log flag off.
                    LeakDBHelper.CreateRecord(leakModel);

                    #endregion Leak Test
                }
                else
                {
                    #region Create Common Record

                    // A name is made only when none is set, so a name given or made earlier is
                    // kept for later records. It uses a fresh DateTime.Now, so it can differ
                    // slightly from the time in RecordID.
                    if (string.IsNullOrEmpty(this.RecordName))
                    {
                        this.RecordName = $"{gg.GaugeType}_{DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")}";
                    }

                    // Create record and save into database.
                    BizLogic.LogIIRecord record = new BizLogic.LogIIRecord
                    {
                        RecordID = this.RecordID,
                        RecordName = this.RecordName,
                        StartDateTime = this.StartDateTime,
                        CollectInterval = ci,
                        PressureColor = pc,
                        TemperatureColor = tc,
                        SerialNumber = this.MeterControl.MeterInfo.SN,
                        Model = "PPI",
                        IsUpload = "0",
                        RangeUp = double.Parse(this.MeterControl.MeterInfo.RangeHigh.ToString()),
                        RangeDown = double.Parse(this.MeterControl.MeterInfo.RangeLow.ToString()),
                        RangeUnit = this.MeterControl.MeterInfo.RangeUnit,
                        Range = this.MeterControl.MeterInfo.Range.ToString(),
                        MinValue = this.MeterControl.MeterInfo.RealValue.ToString(),
                        AvgValue = this.MeterControl.MeterInfo.RealValue.ToString(),
                        MaxValue = this.MeterControl.MeterInfo.RealValue.ToString(),
                        RealUnit = this.MeterControl.MeterInfo.TargetUnit
                    };

                    // The record above uses StartDateTime, which Start sets, not StartLogDateTime.
                    // Its range limits go through ToString and double.Parse, and min, average and
                    // max all begin at the current real value. The record is inserted before any
                    // channel rows.
                    bool recordAdded = DataAccess.LogIIRecord.Instance.Add(record);

                    // Channel infos are kept on the picker because ConvertToChannelData later
                    // looks up each channel's info ID here; a channel missing from this map is
                    // skipped there.
                    this.ChannelInfos = this.ConvertToChannelInfo(gg, record);

                    // Starting at true means an empty channel set still counts as success.
                    bool channelsAdded = true;

                    // Iterates over a snapshot array of the dictionary entries.
                    foreach (var item in this.ChannelInfos.ToArray())
                    {
                        // Each channel info is copied into a database row, with RecordID taken
                        // from the record just added.
                        BizLogic.ADT760ChannelInfo info = new BizLogic.ADT760ChannelInfo()
                        {
                            ChannelName = item.Value.ChannelName,
                            RecordID = record.RecordID,
                            Unit = item.Value.Unit,
                            ID = item.Value.ID,
                            Down = item.Value.Down,
                            SN = item.Value.SN,
                            Up = item.Value.Up
                        };

                        // The && stops any further adds once one channel insert fails, and channelsAdded
                        // stays false.
                        channelsAdded = channelsAdded && DataAccess.ADT760ChannelInfo.Instance.Add(info);
                    }

                    // If failed to save record, initialize status to false.
                    if (!(recordAdded && channelsAdded))
                    {
                        // A failed record or channel insert turns logging off through the control.
                        // An exception does not, because it goes to the catch instead.
                        this.MeterControl.OnLogFlagChanging(false);
                    }
                    
                    #endregion Create Common Record
                }
            }
            catch (Exception ex)
            {
                // Exceptions from record creation end up here and are not rethrown.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Returns early if a collect thread is alive or Running is set, so a second Start during a
        /// run does nothing.
        /// </summary>
        public override void Start()
        {
            // Opened the port of comm automatically to prepare for collecting.
            LogWrapper.Info("Start collecting data......");

            if (this.CollectDataThread != null && this.CollectDataThread.IsAlive)
            {
                return;
            }
            else if (this.Running)
            {
                return;
            }
            else
            {
                // MachineInstance is loaded again from the gauge because DeviceChange sets it to
                // null at the end of each run.
                this.MachineInstance = this.MeterControl.MeterInfo.MachineInstance as PPIMachine;
                // Clears the abort flag that Stop sets, before reading starts.
                this.MachineInstance.AbortIOComm = false;

                // StartDateTime is reset after this call, and DisplayMeasureChar measures elapsed
                // seconds from it.
                this.StartReadingValue();

                // Reset start date time.
                this.StartDateTime = DateTime.Now;
            }
            
        }

        /// <summary>
        /// Asks the machine to abort I/O and clears Running, which CycleReadMeasure and
        /// PauseOrDelay check to stop. It returns true unless an exception is thrown.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                LogWrapper.Info("Stop collecting data......");
                if (this.MachineInstance != null)
                {
                    this.MachineInstance.AbortIOComm = true;
                }

                this.Running = false;

                bool result = true;
                // The machine is disposed here but the field keeps its reference, unlike
                // DeviceChange, which sets it to null.
                if (this.MachineInstance != null) this.MachineInstance.Dispose();

                return result;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);

                return false;
            }
        }

        /// <summary>
        /// Open the device and read measure values in a loop.
        /// </summary>
        public override void ReadMeasure()
        {
            // Without a BLE connection, waits one second before opening the port.
            if (!this.MachineInstance.IsBLEConnect) System.Threading.Thread.Sleep(1000);
            // Start to read measure value
            try
            {
                LogWrapper.Info("ReadMeasure:START...");
                // Running must be true before the loop starts, since CycleReadMeasure returns as
                // soon as it sees it false.
                this.Running = true;
                this.IsStop = false;

                // The port name comes from the gauge, and a failed Open goes straight to the
                // catch.
                this.MachineInstance.Open(this.MeterControl.MeterInfo.PortName);

                this.CycleReadMeasure();

                // DeviceChange runs when the loop ends normally; if Open or the loop throws,
                // the catch runs it and clears Running.
                this.DeviceChange();

                // IsStop is set to true only when the loop ends normally. After an exception it
                // stays false.
                this.IsStop = true;

                LogWrapper.Info("ReadMeasure:END...");
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                this.Running = false;
                this.DeviceChange();
            }
        }

        /// <summary>
        /// Called from CycleReadMeasure when baudrateChanged is set. Because -= is a no-op when the
        /// handler is absent, the handler is left subscribed at least once when this returns.
        /// </summary>
        public override void ModifyBaudRate()
        {
            // Remove Machine Event
            this.MachineInstance.CheckSerialPortConnectionEvent -= this.machine_CheckSerialPortConnectionEvent;

            // Clearing baudrateChanged right after makes the loop apply each change once.
            this.MachineInstance.ModifyBaudRate(this.BaudRate);

            // Reset baud rate changed status to False.
            this.baudrateChanged = false;

            // Set Machine Event
            this.MachineInstance.CheckSerialPortConnectionEvent += this.machine_CheckSerialPortConnectionEvent;
        }

        /// <summary>
        /// Disposes the machine before the base class, without setting the field to null.
        /// </summary>
        public override void Dispose()
        {
            if (this.MachineInstance != null)
            {
                this.MachineInstance.Dispose();
            }

            base.Dispose();
        }

        /// <summary>
        /// Only a return leaves this loop: a disposed control, Running cleared, or an exception
        /// while the control is disposed. Each pass runs delay, Running check, baud-rate change,
        /// read, wait check, AdjustLogic, OfflineToOnline, save and display, in that order.
        /// </summary>
        public override void CycleReadMeasure()
        {
            while (true)
            {
                try
                {
                    // Checked first on each pass, so a disposed control stops the loop before any
                    // device access.
                    if (this.MeterControl.IsDisposed) return;
                    // Delay for a moment
                    if (!this.MachineInstance.IsBLEConnect) this.PauseOrDelay();
                    // Have a peek Operation just only after the timer Stop
                    if (!this.Running) return;
                    // A pending baud-rate change is applied before the read, so the read uses the
                    // new rate.
                    if (this.baudrateChanged) this.ModifyBaudRate();
                    // The read refreshes MeterInfo even when the control is waiting, but saving
                    // and display are skipped below.
                    bool select = this.UpdateMeasureValue(true);
                    // While Waitting is set, each pass reads, sleeps 50 ms and logs, then starts
                    // over without saving.
                    if (this.MeterControl.Waitting)
                    {
                        System.Threading.Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }
                    // Adjust the data according to business logic.
                    if (!this.AdjustLogic()) continue;
                    // Returns false on the pass that brings the meter back online, so that pass is
                    // neither saved nor shown.
                    if (!this.OfflineToOnline()) continue;
                    // Save values into db.
                    this.SaveMeasureValue();

                    // Display values to current selected meter control.
                    this.DisplayMeasureChar();
                }
                catch (Exception ex)
                {
                    // Any failure marks the meter Offline. The loop goes on unless the control is
                    // disposed, and the next PauseOrDelay then uses the longer offline delay.
                    if (this.MeterControl != null) this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    LogWrapper.Exception(ex);
                    if (this.MeterControl != null && this.MeterControl.IsDisposed) return;
                }
            }
        }

        /// <summary>
        /// Returns false at once when isExist is false, without touching MeterInfo.
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
            if (!isExist) return false;
            try
            {
                // The machine returns a map from channel type to value and unit string.
                Dictionary<LogIIChannelType, ValueAndUnit> channels = this.MachineInstance.ReadChannelValue();

                // The three collections are cleared before they are refilled, so a channel that is
                // missing from this read disappears from MeterInfo instead of keeping its old
                // value. An exception in the method leaves them empty.
                this.MeterControl.MeterInfo.Pressures.Clear();
                this.MeterControl.MeterInfo.Temperatures.Clear();
                this.MeterControl.MeterInfo.Humiditys.Clear();

                // Only channels checked as pressure on the control are copied. A checked channel
                // missing from the read gets no entry, and the unit string is parsed into a Unit.
                IEnumerable<SelectChannelType> ps = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (SelectChannelType p in ps)
                {
                    if (channels.ContainsKey(p.ChannelType))
                        this.MeterControl.MeterInfo.Pressures[p.ChannelType] = new Pressure(channels[p.ChannelType].Value, Unit.Parse(channels[p.ChannelType].Unit));
                }

                // Temperatures follow the same rule as pressures, for channels checked as
                // temperature.
                IEnumerable<SelectChannelType> ts = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (SelectChannelType t in ts)
                {
                    if (channels.ContainsKey(t.ChannelType))
                        this.MeterControl.MeterInfo.Temperatures[t.ChannelType] = new PhysicalQuantity(channels[t.ChannelType].Value, Unit.Parse(channels[t.ChannelType].Unit));
                }

                // Humidity follows the same rule, for channels checked as humidity.
                IEnumerable<SelectChannelType> hs = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.H);
                foreach (SelectChannelType h in hs)
                {
                    if (channels.ContainsKey(h.ChannelType))
                        this.MeterControl.MeterInfo.Humiditys[h.ChannelType] = new Humidity(channels[h.ChannelType].Value, Unit.Parse(channels[h.ChannelType].Unit));
                }

                return true;
            }
            catch (Exception ex)
            {
                // On failure all three collections are cleared, so AdjustLogic sees no values and
                // marks the meter Offline.
                LogWrapper.Exception(ex);
                this.MeterControl.MeterInfo.Pressures.Clear();
                this.MeterControl.MeterInfo.Temperatures.Clear();
                this.MeterControl.MeterInfo.Humiditys.Clear();
                return false;
            }
        }

        public override void PauseOrDelay()
        {
            // The seed is the current millisecond squared, 0 to 998001. Random.Next excludes its
            // upper bound, so the ranges below top out one lower.
            Random random = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);

            // Offline: up to 10 sleeps of 40 to 49 ms, about 400 to 490 ms. Each loop breaks early
            // once Running is cleared.
            if (this.MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (!this.Running)
                    {
                        break;
                    }
                    Thread.Sleep(random.Next(40, 50));
                }
            }
            else if (!this.MeterControl.LogFlag)
            {
                // Online but not logging: up to 4 sleeps of 25 to 49 ms, that is 100 to 196 ms.
                for (int i = 0; i < 4; i++)
                {
                    if (!this.Running)
                    {
                        break;
                    }
                    Thread.Sleep(random.Next(25, 50));
                }
            }
            else if (this.MeterControl.LogFlag && (double)this.CollectSetting.TotalIntervalSeconds >= 1.0)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!this.Running)
                    {
                        break;
                    }
                    Thread.Sleep(random.Next(20, 30));
                }
            }
        }

        public override bool AdjustLogic()
        {
            // No value in any collection means the read brought nothing back, so the meter is
            // shown with no value, set Offline and the pass is skipped.
            if (this.MeterControl.MeterInfo.Pressures.Count == 0 && this.MeterControl.MeterInfo.Temperatures.Count == 0 && this.MeterControl.MeterInfo.Humiditys.Count == 0)
            {
                this.MeterControl.MeterInfo.NoValueTimes++;
                this.MeterControl.SetNoValueShow();
                this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                this.MeterControl.MeterInfo.NoValueTimes++;
                return false;
            }

            // Only a status other than Offline is promoted to Online here, because OfflineToOnline
            // handles the Offline case.
            if (this.MeterControl.MeterInfo.Status != MeterStatus.Offline)
                this.MeterControl.MeterInfo.Status = MeterStatus.Online;
            // Any value resets the no-value counter to 0.
            this.MeterControl.MeterInfo.NoValueTimes = 0;
            return true;
        }

        public override bool OfflineToOnline()
        {
            // AdjustLogic runs earlier in the same cycle and leaves an Offline status as it is when
            // values arrive, so this branch runs on the first values after an offline spell.
            if (this.MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                // An empty pressure code means the device has not answered, so the meter stays
                // Offline and the pass is skipped.
                string pressureCode = this.MachineInstance.ReadPressureCode();
                if (string.IsNullOrEmpty(pressureCode))
                {
                    return false;
                }
                else
                {
                    // Replace the control to replace of offline meter.
                    if (!pressureCode.Equals(this.MeterControl.MeterInfo.SN))
                    {
                        this.ReplaceMeter(pressureCode);
                    }

                    // The meter is set back Online, but this pass still returns false. The next
                    // pass, no longer Offline, returns true and saves.
                    this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public override bool ReCollectData()
        {
            return true;
        }

        public override void SaveMeasureValue()
        {
            // Passes the gauge, the log flag and the BLE state to the base class's multi-channel
            // save.
            this.SaveMultiMeasureValue(this.MeterControl.MeterInfo, this.MeterControl.LogFlag, this.MachineInstance.IsBLEConnect);
        }

        public override void DisplayMeasureChar()
        {
            // Sleeps 10 to 19 ms before each UI update.
            Random r = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            Thread.Sleep(r.Next(10, 20));
            // A pending recollect restarts the point counter at 0 and clears the flag, so it takes
            // effect once.
            if (this.MeterControl.IsRecollect)
            {
                this.Count = 0;
                this.MeterControl.IsRecollect = false;
            }
            // Elapsed seconds are counted from StartDateTime, which Start sets.
            double currentIntervalSecond = (DateTime.Now - this.StartDateTime).TotalSeconds;

            // The post-increment sends the current count and then adds one: with Count at 0 the UI
            // gets 0 and Count becomes 1.
            this.MeterControl.UpdateUI(true, false, false, this.Count++, currentIntervalSecond, this.MeterControl.MeterInfo);
        }

        public override bool ReplaceMeter(string serialNumber)
        {
            try
            {
                // Logging is switched off before the gauge identity changes, so no more points are
                // logged against the old meter.
                this.MeterControl.LogFlag = false;
                this.MeterControl.RemoveDevice(serialNumber);

                this.MeterControl.MeterInfo.SN = serialNumber;

                // The type is read from the machine before the range read loop.
                this.MeterControl.MeterInfo.GaugeType = this.MachineInstance.GetSELVENOMachineType();
                int count = 0;
                // The do-while runs at least once and breaks when count passes 3, so it makes at
                // most four range reads (count 0 to 3), about 20 ms apart. It stops sooner once
                // Range is not empty.
                do
                {
                    if (count > 3) break;
                    Gauge gg = this.MeterControl.MeterInfo;
                    this.MachineInstance.ReadPressureRange(ref gg);
                    this.MachineInstance.SetGuageType(ref gg);
                    Thread.Sleep(20);
                    count++;
                } while (string.IsNullOrEmpty(this.MeterControl.MeterInfo.Range));

                // After the switch the meter is set Online, data collection restarts and the
                // control selects itself.
                this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                this.MeterControl.ReCollect();
                this.MeterControl.SelectMe();
                return true;
            }
            catch (Exception ex)
            {
                // A failure leaves the meter Offline and returns false. The log flag stays off.
                this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Detaches the status handler, disposes the machine and sets the field to null, so Start
        /// must reload it before another read.
        /// </summary>
        public override void DeviceChange()
        {
            try
            {
                if (this.MachineInstance != null)
                {
                    this.MachineInstance.CheckSerialPortConnectionEvent -= this.machine_CheckSerialPortConnectionEvent;
                    this.MachineInstance.Dispose();
                }
                this.MachineInstance = null;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return;
            }
        }

        /// <summary>
        /// Makes one buffer row for the current record and measure ID with the target unit, "---"
        /// in its text fields and the given time. It is flagged as leak data in leak-test mode.
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            string maxValue = "---";
            string minValue = "---";
            string avgValue = "---";

            BufferPressureData bufferPressureData = new BufferPressureData(this.RecordID, this.MeasureID, "---", this.MeterControl.MeterInfo.TargetUnit, "---", current, maxValue, minValue, avgValue);

            if (this.MeterControl.IsLeakTest)
            {
                bufferPressureData.IsLeakData = true;
            }

            return bufferPressureData;
        }

        /// <summary>
        /// For each checked channel of each kind, an info is made only when the chart has points
        /// for it and the gauge has a current value. Every info gets a new ID from UpdateID, the
        /// channel enum as an integer SN and its name, and the unit symbol of the current value.
        /// </summary>
        public override Dictionary<LogIIChannelType, ChannelInfoStruct> ConvertToChannelInfo(Gauge gauge, BizLogic.LogIIRecord record)
        {
            Dictionary<LogIIChannelType, ChannelInfoStruct> infos = new Dictionary<LogIIChannelType, ChannelInfoStruct>();

            try
            {
                IEnumerable<SelectChannelType> ps = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (SelectChannelType p in ps)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(p.ChannelType) && gauge.Pressures.ContainsKey(p.ChannelType))
                    {
                        ChannelInfoStruct info = new ChannelInfoStruct();
                        info.ID = this.UpdateID();
                        info.SN = (int)p.ChannelType;
                        info.RecordID = record.RecordID;
                        info.ChannelName = string.Format("{0}", p.ChannelType);
                        // Down and Up use the gauge's range for every kind, including temperature
                        // and humidity channels.
                        info.Down = gauge.RangeLow;
                        info.Up = gauge.RangeHigh;
                        info.Unit = gauge.Pressures[p.ChannelType].Unit.Symbol;

                        // Add throws on a duplicate channel type. The catch then logs it and
                        // returns the infos built so far.
                        infos.Add(p.ChannelType, info);
                    }
                }

                IEnumerable<SelectChannelType> ts = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (SelectChannelType t in ts)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(t.ChannelType) && gauge.Temperatures.ContainsKey(t.ChannelType))
                    {
                        ChannelInfoStruct info = new ChannelInfoStruct();
                        info.ID = this.UpdateID();
                        info.SN = (int)t.ChannelType;
                        info.RecordID = record.RecordID;
                        info.ChannelName = string.Format("{0}", t.ChannelType);
                        info.Down = gauge.RangeLow;
                        info.Up = gauge.RangeHigh;
                        info.Unit = gauge.Temperatures[t.ChannelType].Unit.Symbol;

                        infos.Add(t.ChannelType, info);
                    }
                }

                IEnumerable<SelectChannelType> hs = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.H);
                foreach (SelectChannelType h in hs)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(h.ChannelType) && gauge.Humiditys.ContainsKey(h.ChannelType))
                    {
                        ChannelInfoStruct info = new ChannelInfoStruct();
                        info.ID = this.UpdateID();
                        info.SN = (int)h.ChannelType;
                        info.RecordID = record.RecordID;
                        info.ChannelName = string.Format("{0}", h.ChannelType);
                        info.Down = gauge.RangeLow;
                        info.Up = gauge.RangeHigh;
                        info.Unit = gauge.Humiditys[h.ChannelType].Unit.Symbol;

                        infos.Add(h.ChannelType, info);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, and the partly filled dictionary is still returned.
                LogWrapper.Exception(ex);
            }

            return infos;
        }

        /// <summary>
        /// Channel selection and chart entries come from this picker's control, but info IDs come
        /// from the picker of the gauge's own control.
        /// </summary>
        public override List<ChannelDataStruct> ConvertToChannelData(Gauge gauge, DateTime dateTime)
        {
            List<ChannelDataStruct> channels = new List<ChannelDataStruct>();
            UcMeterPPI meter = gauge.MeterControl as UcMeterPPI;
            // This cast sits outside the try, so a gauge whose control is not a UcMeterPPI with a
            // PPIDataPicker throws to the caller.
            PPIDataPicker adt760 = (PPIDataPicker)meter.DataPickerInstance;

            try
            {
                IEnumerable<SelectChannelType> ps = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (SelectChannelType p in ps)
                {
                    // A row needs a ChannelInfos entry made by Log. If ChannelInfos was never set,
                    // as after a leak-test Log, ContainsKey throws, the catch logs it and an empty
                    // or partial list is returned.
                    if (this.MeterControl.DicChartPoints.ContainsKey(p.ChannelType) && gauge.Pressures.ContainsKey(p.ChannelType) && adt760.ChannelInfos.ContainsKey(p.ChannelType))
                    {
                        ChannelDataStruct channel = new ChannelDataStruct();
                        channel.ID = this.UpdateID();
                        // Each data row points to its channel through that channel's info ID
                        // stored in the database.
                        channel.ChannelInfoID = adt760.ChannelInfos[p.ChannelType].ID;
                        channel.ChannelValue = gauge.Pressures[p.ChannelType].Value;
                        channel.CollectTime = dateTime;

                        channels.Add(channel);
                    }
                }

                IEnumerable<SelectChannelType> ts = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (SelectChannelType t in ts)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(t.ChannelType) && gauge.Temperatures.ContainsKey(t.ChannelType) && adt760.ChannelInfos.ContainsKey(t.ChannelType))
                    {
                        ChannelDataStruct channel = new ChannelDataStruct();
                        channel.ID = this.UpdateID();
                        channel.ChannelInfoID = adt760.ChannelInfos[t.ChannelType].ID;
                        channel.ChannelValue = gauge.Temperatures[t.ChannelType].Value;
                        channel.CollectTime = dateTime;

                        channels.Add(channel);
                    }
                }

                IEnumerable<SelectChannelType> hs = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.H);
                foreach (SelectChannelType h in hs)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(h.ChannelType) && gauge.Humiditys.ContainsKey(h.ChannelType) && adt760.ChannelInfos.ContainsKey(h.ChannelType))
                    {
                        ChannelDataStruct channel = new ChannelDataStruct();
                        channel.ID = this.UpdateID();
                        channel.ChannelInfoID = adt760.ChannelInfos[h.ChannelType].ID;
                        channel.ChannelValue = gauge.Humiditys[h.ChannelType].Value;
                        channel.CollectTime = dateTime;

                        channels.Add(channel);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            // Every row shares the given collect time and has its own ID from UpdateID.
            return channels;
        }

        #region Delegates

        /// <summary>
        /// Signature of WriteDelegate: one buffered row per call.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);

        #endregion Delegates
    }
}
