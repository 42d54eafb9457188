/*
 * Runs the acquisition loop for one DPCEX meter. Start marks the picker as running, and
 * ReadMeasure opens the device port and blocks in CycleReadMeasure. Each pass of that loop paces
 * itself, reads the channels, checks for values and reconnection, logs and refreshes the UI, until
 * Running is cleared or the control is disposed. Log opens a logging session by saving either a
 * leak record or a LogIIRecord with per-channel rows, and its RecordID stamps every row logged
 * afterwards. SaveMeasureValue aligns samples to the collect interval and passes rows to
 * WriteDelegate, which ReadMeasure points at BufferPressureRows under BufferLockObject. After the
 * loop ends, DeviceChange releases MachineInstance and sets it to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using BrareLia.BizLogic;
using BrareLia.IOComm;
using BrareLia.Model;
using BrareLia.Base;
using BrareLia.Module;

namespace BrareLia
{
    public class DataPickerDPCEX_DPC : MultiDataPickerBase
    {
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);

        /// <summary>
        /// Last row handed to WriteDelegate while logging; its Date plus the scaled collect
        /// interval is the next due time in SaveMeasureValue.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }

        /// <summary>
        /// Most recent sample taken on a logging pass, whether or not it was written;
        /// SaveMeasureValue clones it when it lies nearer the due time than the current reading.
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }

        /// <summary>
        /// The write delegate installed by ReadMeasure takes this lock around each add to
        /// BufferPressureRows, so any code that reads or drains the list must take the same object.
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();

        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();

        /// <summary>
        /// Channel rows keyed by channel type. Log fills them only on the non-leak path, and
        /// ConvertToChannelData reads them to link values to their saved channel rows.
        /// </summary>
        public Dictionary<LogIIChannelType, ChannelInfoStruct> ChannelInfos { get; set; }

        /// <summary>
        /// DPGControl实例
        /// </summary>
        public MachineDPCEX_DPC MachineInstance { get; set; }

        public UcMeterDPCEX_DPC MeterControl { get; set; }

        object locker = new object();

        /// <summary>
        /// Starts as AsyncWrite; ReadMeasure swaps in a lambda that appends to BufferPressureRows,
        /// so rows logged during a read session go to the buffer.
        /// </summary>
        public AsyncWriteDelegate WriteDelegate { get; set; }

        /// <summary>
        /// MachineInstance comes from the meter's info through an as-cast, so it is null if that
        /// instance is another machine type. Running false and IsStop true mark the picker idle
        /// until Start.
        /// </summary>
        public DataPickerDPCEX_DPC(UcMeterDPCEX_DPC meter)
        {
            this.MeterControl = meter;
            Running = false;
            IsStop = true;

            this.WriteDelegate = new AsyncWriteDelegate(this.AsyncWrite);

            this.MachineInstance = meter.MeterInfo.MachineInstance as MachineDPCEX_DPC;

            ReadIsStopLogOffline();
        }

        /// <summary>
        /// Sets the meter status from the port. When a comm object exists, an open port means
        /// Online, and a closed one means Offline and gets Close called on it. When there is no
        /// comm object, the event's ConnectionState decides.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(
            CheckSerialPortConnectionEventArgs args)
        {
            if (this.MachineInstance.DeviceInstance.CommInstance != null)
            {
                if (this.MachineInstance.DeviceInstance.CommInstance.IsOpen)
                {
                    this.MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Online;
                }
                else
                {
                    this.MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                    this.MachineInstance.DeviceInstance.CommInstance.Close();
                }
            }
            else
            {
                this.MeterControl.MeterInfo.Status = (args.ConnectionState ? BizLogic.MeterStatus.Online : BizLogic.MeterStatus.Offline);
            }
        }

        /// <summary>
        /// Opens a logging session: it resets Count and MeasureID, builds RecordID, and saves
        /// either a leak record or a LogIIRecord with its channel rows. Any exception is logged and
        /// swallowed, so the caller gets no signal of a failure.
        /// </summary>
        public override void Log()
        {
            try
            {
                this.StartLogDateTime = DateTime.Now;
                this.Count = 0;
                this.MeasureID = 0;
                Gauge gauge = this.MeterControl.MeterInfo;
                // For example, the serial number plus "_" plus 17 time digits; this ID ties every
                // later row and channel to this session.
                this.RecordID = this.MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
                // Collect interval as a count of seconds; e.g. 0 h 2 min 5 s gives "125".
                string intervalCollect = (CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60 + CollectSetting.IntervalSeconds).ToString();
                //获取通道颜色
                string pressColor = string.Empty;
                string tempColor = string.Empty;
                // A leak test saves one LeakModel and leaves ChannelInfos as it was.
                if (this.MeterControl.IsLeakTest)
                {
                    Leak.LeakModel leakModel = new Leak.LeakModel();
                    leakModel.ID = this.RecordID;

                    Leak.LeakProgressData progressData = new Leak.LeakProgressData();
                    progressData.ID = Guid.NewGuid().ToString("N");
                    progressData.LeakModel_ID = leakModel.ID;
                    progressData.LogStartTime = this.StartLogDateTime;
                    progressData.LogEndTime = this.StartLogDateTime;
                    progressData.LeakStartTime = this.StartLogDateTime;
                    progressData.LeakEndTime = this.StartLogDateTime;
                    progressData.StartValue = "";
                    progressData.EndValue = "";
                    progressData.WaitTimeS = 0;

                    leakModel.ProgressData = progressData;

                    Leak.LeakResultData resultData = new Leak.LeakResultData();
                    resultData.ID = Guid.NewGuid().ToString("N");
                    resultData.LeakModel_ID = leakModel.ID;
                    resultData.Leakage = null;
                    resultData.LeakRate = null;

                    leakModel.ResultData = resultData;

                    // The control's own UUT info and settings objects get fresh IDs and this
                    // record's ID on every Log, then are attached to the model.
                    Leak.LeakUUTInfo uutInfo = this.MeterControl.LeakUUTInfo;
                    uutInfo.ID = Guid.NewGuid().ToString("N");
                    uutInfo.LeakModel_ID = leakModel.ID;

                    leakModel.UUTInfo = uutInfo;

                    Leak.LeakSetting setting = this.MeterControl.LeakSetting;
                    setting.ID = Guid.NewGuid().ToString("N");
                    setting.LeakModel_ID = leakModel.ID;

                    leakModel.Setting = setting;

                    Leak.LeakDBHelper.CreateRecord(leakModel);
                }
                else
                {
                    // A name set beforehand is kept; otherwise the gauge type plus the current
                    // time is used.
                    if (string.IsNullOrEmpty(this.RecordName))
                    {
                        this.RecordName = gauge.GaugeType + "_" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                    }
                    // Min, average and max all start at the current reading.
                    LogIIRecord record = new LogIIRecord()
                    {
                        RecordID = this.RecordID,
                        RecordName = this.RecordName,
                        StartDateTime = this.StartDateTime,
                        CollectInterval = intervalCollect,
                        PressureColor = pressColor,
                        TemperatureColor = tempColor,
                        SerialNumber = this.MeterControl.MeterInfo.SN,
                        RecordNumber = this.MeterControl.MeterInfo.GaugeType + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                        Model = "DPCEX",
                        IsUpload = "0",
                        RangeUp = double.Parse(MeterControl.MeterInfo.RangeHigh.ToString()),
                        RangeDown = double.Parse(MeterControl.MeterInfo.RangeLow.ToString()),
                        RangeUnit = MeterControl.MeterInfo.RangeUnit,
                        Range = MeterControl.MeterInfo.Range.ToString(),
                        MinValue = MeterControl.MeterInfo.RealValue.ToString(),
                        AvgValue = MeterControl.MeterInfo.RealValue.ToString(),
                        MaxValue = MeterControl.MeterInfo.RealValue.ToString(),
                        RealUnit = MeterControl.MeterInfo.TargetUnit,
                    };
                    bool recordFlag = DataAccess.LogIIRecord.Instance.Add(record);
                    this.ChannelInfos = this.ConvertToChannelInfo(gauge, record);
                    bool channelInfoFlag = true;
                    // Because && short-circuits, once one Add fails the later channels are not
                    // added and the flag stays false.
                    foreach (var item in this.ChannelInfos)
                    {
                        ADT760ChannelInfo adtChannelInfo = new ADT760ChannelInfo()
                        {
                            ChannelName = item.Value.ChannelName,
                            RecordID = RecordID,
                            Unit = item.Value.Unit,
                            ID = item.Value.ID,
                            Down = item.Value.Down,
                            SN = item.Value.SN,
                            Up = item.Value.Up
                        };
                        channelInfoFlag = channelInfoFlag && DataAccess.ADT760ChannelInfo.Instance.Add(adtChannelInfo);
                    }
                    // If the record or any channel row failed to insert, logging is turned off
                    // through the control.
                    if (!(recordFlag && channelInfoFlag))
                    {
                        MeterControl.OnLogFlagChanging(false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Does nothing while CollectDataThread is alive or Running is already true, so a repeated
        /// call does not start a second reader.
        /// </summary>
        public override void Start()
        {
            LogWrapper.Info("Start collecting data......");


            if (CollectDataThread != null && CollectDataThread.IsAlive)
            {
            }
            else
            {
                if (this.Running)
                {
                    return;
                }

                //设备对象实例化
                MachineInstance = MeterControl.MeterInfo.MachineInstance as MachineDPCEX_DPC;
                // MachineInstance is fetched again because DeviceChange sets it to null when a
                // read session ends. AbortIOComm is cleared so an earlier Stop does not block the
                // new I/O.
                MachineInstance.AbortIOComm = false;

                // Set before the thread starts, so a Stop that comes first is not undone by it.
                this.Running = true;
                this.IsStop = false;
                StartReadingValue();
                // StartDateTime is the origin of the elapsed seconds shown by DisplayMeasureChar.
                this.StartDateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Clearing Running ends CycleReadMeasure at its next check and cuts PauseOrDelay short.
        /// Stop then aborts I/O and disposes the device but leaves MachineInstance set. It returns
        /// false only if one of these steps throws.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                LogWrapper.Info("Stop collecting data......");
                Running = false;
                if (MachineInstance != null)
                {
                    MachineInstance.AbortIOComm = true;
                }
                if (MachineInstance != null)
                {
                    MachineInstance.Dispose();
                }
                return true;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Runs one read session. Unless connected over BLE, it waits one second first. It then
        /// redirects writes to the buffer, opens the port and blocks in CycleReadMeasure;
        /// afterwards it releases the device and sets IsStop.
        /// </summary>
        public override void ReadMeasure()
        {
            if(!MachineInstance.IsBLEConnect) System.Threading.Thread.Sleep(1000);
            try
            {
                LogWrapper.Info("ReadMeasure:START...");

                // The add is locked because SaveMeasureValue calls the delegate through
                // BeginInvoke, off the loop's thread.
                this.WriteDelegate = new AsyncWriteDelegate(data =>
                {
                    lock (BufferLockObject)
                    {
                        this.BufferPressureRows.Add(data);
                    }
                });

                this.MachineInstance.Open(MeterControl.MeterInfo.PortName);

                CycleReadMeasure();

                // Detaches the port handler, disposes the device and sets MachineInstance to null,
                // so the next Start has to fetch it again.
                DeviceChange();

                this.IsStop = true;
                LogWrapper.Info("ReadMeasure:END...");
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// The connection-check handler is detached while the baud rate changes and reattached
        /// afterwards. Clearing baudrateChanged keeps CycleReadMeasure from applying the change
        /// again.
        /// </summary>
        public override void ModifyBaudRate()
        {
            this.MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(this.machine_CheckSerialPortConnectionEvent);
            this.MachineInstance.ModifyBaudRate(BaudRate);
            baudrateChanged = false;
            this.MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(this.machine_CheckSerialPortConnectionEvent);
        }

        public override void Dispose()
        {
            if (this.MachineInstance != null)
            {
                this.MachineInstance.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// Polls every 100 ms and shows each reading as value:unit. It stops once a numeric value
        /// arrives or the unit comes back unknown; e.g. a NaN reading with an unknown unit ends the
        /// loop after one read.
        /// </summary>
        public override void AdvanceReadMeasure()
        {
            //开始读取测量值
            Pressure pressure = default(Pressure);
            do
            {
                System.Threading.Thread.Sleep(100);
                pressure = this.MachineInstance.GetPressure();
                MeterControl.MeterInfo.RealPressure = string.Format("{0}:{1}", pressure.Value, pressure.Unit.Symbol);
            } while (double.IsNaN(pressure.Value) && pressure.Unit != Unit.unknown);
        }

        /// <summary>
        /// Each pass exits if the control is disposed or Running is off, applies a pending baud
        /// change and reads the channels. The pass ends early while the control is waiting, when no
        /// channel returned a value, or while the device is offline. Only a pass that gets through
        /// all of these checks saves and draws.
        /// </summary>
        public override void CycleReadMeasure()
        {
            while (true)
            {
                try
                {
                    if (this.MeterControl.IsDisposed)
                    {
                        return;
                    }
                    // Pacing is skipped over BLE, where SaveMeasureValue waits for the due time
                    // itself.
                    if (!MachineInstance.IsBLEConnect) PauseOrDelay();
                    if (!this.Running)
                    {
                        return;
                    }

                    //波特率
                    if (this.baudrateChanged)
                    {
                        this.ModifyBaudRate();
                    }

                    // The return value is not checked; AdjustLogic judges the read from the
                    // refilled dictionaries instead.
                    this.UpdateMeasureValue(true);
                    if (MeterControl.Waitting)
                    {
                        // While waiting, values are still read into MeterInfo but nothing is saved
                        // or drawn; the 50 ms sleep keeps the loop from spinning.
                        System.Threading.Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }
                    if (!this.AdjustLogic())
                    {
                        continue;
                    }
                    if (!this.OfflineToOnline())
                    {
                        continue;
                    }
                    this.SaveMeasureValue();
                    this.DisplayMeasureChar();
                }
                catch (Exception ex)
                {
                    // An error marks the meter offline, and the loop keeps running unless the
                    // control has been disposed.
                    if (MeterControl != null)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }
                    LogWrapper.Exception(ex);
                    if (this.MeterControl != null && this.MeterControl.IsDisposed)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// With isExist false, nothing is read and false is returned. Otherwise the three value
        /// dictionaries are cleared and refilled, by kind P, T or E, only for checked channels the
        /// device returned, so a channel the device did not return drops out. On an exception the
        /// dictionaries may be left empty or partly filled, and false is returned.
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
            bool isUpdated;
            if (!isExist)
            {
                isUpdated = false;
            }
            else
            {
                try
                {
                    //读取量值
                    Dictionary<LogIIChannelType, ValueAndUnit> dictionary = MachineInstance.ReadChannelValue();
                    MeterControl.MeterInfo.Pressures.Clear();
                    MeterControl.MeterInfo.Temperatures.Clear();
                    MeterControl.MeterInfo.Electricitys.Clear();
                    IEnumerable<SelectChannelType> ns = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                    foreach (var n in ns)
                    {
                        if (dictionary.ContainsKey(n.ChannelType))
                            MeterControl.MeterInfo.Pressures[n.ChannelType] = new Pressure(dictionary[n.ChannelType].Value, Unit.Parse(dictionary[n.ChannelType].Unit));
                    }
                    IEnumerable<SelectChannelType> ns1 = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                    foreach (var n in ns1)
                    {
                        if (dictionary.ContainsKey(n.ChannelType))
                            MeterControl.MeterInfo.Temperatures[n.ChannelType] = new PhysicalQuantity(dictionary[n.ChannelType].Value, Unit.Parse(dictionary[n.ChannelType].Unit));
                    }
                    IEnumerable<SelectChannelType> ns2 = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.E);
                    foreach (var n in ns2)
                    {
                        if (dictionary.ContainsKey(n.ChannelType))
                            MeterControl.MeterInfo.Electricitys[n.ChannelType] = new PhysicalQuantity(dictionary[n.ChannelType].Value, Unit.Parse(dictionary[n.ChannelType].Unit));
                    }
                    isUpdated = true;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    isUpdated = false;
                }
            }
            return isUpdated;
        }

        /// <summary>
        /// Sleep length depends on state, and every loop ends early once Running is cleared.
        /// Offline: ten sleeps of 40–49 ms, about 0.4–0.5 s. Not logging: four sleeps of 25–49 ms.
        /// Logging with an interval of at least 1 s: four sleeps of 20–29 ms. Logging faster than
        /// that: no delay.
        /// </summary>
        public override void PauseOrDelay()
        {
            // The seed is the current millisecond squared, from 0 to 998001.
            Random random = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (!Running) break;
                    System.Threading.Thread.Sleep(random.Next(40, 50));
                }
            }
            else if (!MeterControl.LogFlag)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!Running) break;
                    System.Threading.Thread.Sleep(random.Next(25, 50));
                }
            }
            else if (MeterControl.LogFlag && (double)(double)CollectSetting.TotalIntervalSeconds >= 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!Running) break;
                    System.Threading.Thread.Sleep(random.Next(20, 30));
                }
            }
        }

        /// <summary>
        /// When no pressure, temperature or electricity channel was read, it shows the no-value
        /// state, marks the meter offline and returns false, so the pass is skipped. Otherwise it
        /// resets NoValueTimes and returns true.
        /// </summary>
        public override bool AdjustLogic()
        {
            if ((((MeterControl.MeterInfo.Pressures.Count == 0) &&
                (MeterControl.MeterInfo.Temperatures.Count == 0)) &&
                (MeterControl.MeterInfo.Electricitys.Count == 0)))
            {
                MeterControl.MeterInfo.NoValueTimes++;
                MeterControl.SetNoValueShow();
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                MeterControl.MeterInfo.NoValueTimes += 1;
                return false;
            }
            else
            {
                // An Offline status is left as it is here; only OfflineToOnline brings the meter
                // back online, after checking its serial number.
                if (MeterControl.MeterInfo.Status != MeterStatus.Offline)
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.MeterInfo.NoValueTimes = 0;
                return true;
            }
        }

        /// <summary>
        /// Returns true only when the meter is not offline. An offline meter is asked for its
        /// serial number: no number keeps it offline, and a different number replaces the meter.
        /// Any number found sets Online but still returns false, so saving starts on the next pass.
        /// </summary>
        public override bool OfflineToOnline()
        {
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                string serialNumb = MachineInstance.ReadPressureCode();
                if (string.IsNullOrEmpty(serialNumb))
                {
                    return false;
                }
                if (!serialNumb.Equals(MeterControl.MeterInfo.SN))
                {
                    this.ReplaceMeter(serialNumb);
                }
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                return false;
            }
            else return true;
        }

        /// <summary>
        /// 重新采集
        /// </summary>
        /// <returns></returns>
        public override bool ReCollectData()
        {
            //单位发生变化，重新测量数据
            bool isReCollect = false;
            // Needs an ATM pressure entry, or the indexer throws. The comparison ignores case, so
            // kPa matches KPA. A differing known unit triggers a fresh read, resets Count and
            // returns false.
            string mu = MeterControl.MeterInfo.Pressures[LogIIChannelType.ATM].Unit.Display.ToUpper();
            if (!mu.Equals(MeterControl.MeterInfo.TargetUnit.ToUpper()) &&
                !mu.Equals("UNKNOWN"))
            {
                isReCollect = true;
            }
            if (isReCollect)
            {
                MeterControl.MeterInfo.RealPressure = MachineInstance.ReadPressure();
                MeterControl.UpdateUI(true, false, false, 0, 0, MeterControl.MeterInfo);
                MeterControl.ReCollect();
                MeterControl.IsNeedRefreshAlarm = true;
                Count = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does nothing unless logging is on. The first row is written at once. Each later row is
        /// due at the last logged Date plus TotalIntervalSeconds × LoggingIntervalFactor, and the
        /// time limit is checked on every call.
        /// </summary>
        public override void SaveMeasureValue()
        {
            if (MeterControl.LogFlag)
            {
                DateTime current = DateTime.Now;
                BufferPressureData pData;
                // The first row after logging starts becomes both the last pick and the last
                // logged row.
                if (LastLogData == null)
                {
                    MeasureID++;
                    pData = this.GetData(current);
                    this.LastPickData = pData;
                    this.WriteDelegate.BeginInvoke(pData, null, null);
                    this.LastLogData = pData;
                }
                else
                {
                    if (LastLogData != null || LastPickData != null)
                    {
                        DateTime ldt = LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);
                        // Over BLE there is no pacing, so this waits in 20 ms steps for the due
                        // time, but only while it is less than 2 s away.
                        if (MachineInstance.IsBLEConnect)
                        {
                            //意外情况，比标准log时间还长，取接口采集到的时间为标准log时间
                            while (current <= ldt && ldt - current < new TimeSpan(0, 0, 2))
                            {
                                System.Threading.Thread.Sleep(20);
                                current = DateTime.Now;
                            }
                        }
                        if (current > ldt)
                        {
                            // More than one extra interval late, so logging resyncs to now. E.g.
                            // interval 1 s, due at 11.0 s, now 12.5 s > 12.0 s: the row is stamped
                            // 12.5 s and the next one is due at 13.5 s.
                            if (current > ldt.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                            {
                                ldt = current;
                                MeasureID++;
                                pData = GetData(ldt);
                                this.WriteDelegate.BeginInvoke(pData, null, null);
                                this.LastLogData = pData;
                            }
                            else
                            {
                                // Whichever of the previous pick and the current reading is closer
                                // to the due time is logged, stamped with that time. E.g. due 11.0
                                // s, pick 10.9 s, now 11.05 s: d1 0.1 > d2 0.05, so fresh data is
                                // used; with the pick at 10.98 s, the pick is cloned.
                                TimeSpan d1 = ldt - LastPickData.Date;
                                TimeSpan d2 = current - ldt;
                                if (d1 > d2)
                                {
                                    MeasureID++;
                                    pData = this.GetData(ldt);
                                    this.LastLogData = pData;
                                    this.WriteDelegate.BeginInvoke(pData, null, null);
                                    this.LastLogData = pData;
                                }
                                else
                                {
                                    MeasureID++;
                                    pData = BufferPressureDataExtend.Clone(LastPickData);
                                    pData.Date = ldt;
                                    // The clone takes the new MeasureID, so IDs keep rising by one
                                    // per logged row.
                                    pData.MeasureID = MeasureID;
                                    this.WriteDelegate.BeginInvoke(pData, null, null);
                                    this.LastLogData = pData;
                                }
                            }
                        }
                        // Every call after the first stores the current sample, so the next
                        // due-time decision can compare against it.
                        LastPickData = this.GetData(current);
                    }
                }
                // With a test time set, logging stops once TotalSeconds have passed since Log
                // started. Only a single-device setup also stops logging through the main form.
                if (!CollectSetting.NoSetTestTime)
                {
                    double second = (DateTime.Now - StartLogDateTime).TotalSeconds;
                    if (second >= CollectSetting.TotalSeconds)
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
        /// Waits 10–19 ms and restarts the point count after a recollect. It then refreshes the UI
        /// with the point index and the seconds since Start, and advances Count.
        /// </summary>
        public override void DisplayMeasureChar()
        {
            Random random = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            System.Threading.Thread.Sleep(random.Next(10, 20));
            if (MeterControl.IsRecollect)
            {
                Count = 0;
                MeterControl.IsRecollect = false;
            }
            double interval = (DateTime.Now - StartDateTime).TotalSeconds;
            MeterControl.UpdateUI(true, false, false, Count, interval, MeterControl.MeterInfo);
            Count++;
        }

        /// <summary>
        /// Switches the control to a newly detected meter. Logging is turned off, and the serial
        /// number and gauge type are taken from the device. Range reading is then retried until
        /// Range is set. If any step throws, the meter is marked offline and false is returned.
        /// </summary>
        public override bool ReplaceMeter(string serialNumber)
        {
            try
            {
                MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.GaugeType = MachineInstance.GetSELVENOMachineType();
                int index = 0;
                do
                {
                    // index runs from 0 to 3, so there are at most four reads, 20 ms apart; at 4
                    // the loop breaks.
                    if ((index > 3))
                    {
                        break;
                    }
                    Gauge gauge = MeterControl.MeterInfo;
                    MachineInstance.ReadPressureRange(ref gauge);
                    MachineInstance.SetGuageType(ref gauge);
                    System.Threading.Thread.Sleep(20);
                    index += 1;
                }
                while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.ReCollect();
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

        /// <summary>
        /// If detaching the handler or disposing throws, the error is only logged and
        /// MachineInstance keeps its value.
        /// </summary>
        public override void DeviceChange()
        {
            try
            {
                if (MachineInstance != null)
                {
                    MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(this.machine_CheckSerialPortConnectionEvent);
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
        /// Builds one log row from the gauge's max, min and average in the target unit; a value
        /// that formats as NaN is stored as ---, like the two other text fields. The row carries
        /// the current RecordID and MeasureID, so callers increment MeasureID first.
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            string max = MeterControl.MeterInfo.FormatPressureString(MeterControl.MeterInfo.MaxValue, MeterControl.MeterInfo.TargetUnit);
            string min = MeterControl.MeterInfo.FormatPressureString(MeterControl.MeterInfo.MinValue, MeterControl.MeterInfo.TargetUnit);
            string avg = MeterControl.MeterInfo.FormatPressureString(MeterControl.MeterInfo.AvgValue, MeterControl.MeterInfo.TargetUnit);
            max = max.Equals("NaN") ? "---" : max;
            min = min.Equals("NaN") ? "---" : min;
            avg = avg.Equals("NaN") ? "---" : avg;
            BufferPressureData model = new BufferPressureData(RecordID, MeasureID, "---", MeterControl.MeterInfo.TargetUnit, "---", current, max, min, avg);
            if (MeterControl.IsLeakTest)
            {
                model.IsLeakData = true;
            }
            return model;
        }

        /// <summary>
        /// Creates one channel row per checked channel that has chart points and a current value,
        /// keyed by channel type, named after it and with its enum value as SN. Every kind gets the
        /// gauge's RangeLow and RangeHigh and the unit of its current reading. A duplicate type
        /// makes Add throw; the error is logged and the rows built so far are returned.
        /// </summary>
        public override Dictionary<LogIIChannelType, ChannelInfoStruct> ConvertToChannelInfo(Gauge gauge, LogIIRecord record)
        {
            Dictionary<LogIIChannelType, ChannelInfoStruct> channelInfos = new Dictionary<LogIIChannelType, ChannelInfoStruct>();
            try
            {
                IEnumerable<SelectChannelType> ns = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var n in ns)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(n.ChannelType) &&
                        gauge.Pressures.ContainsKey(n.ChannelType))
                    {
                        ChannelInfoStruct channelInfo = new ChannelInfoStruct();
                        channelInfo.ID = UpdateID();
                        channelInfo.SN = (int)n.ChannelType;
                        channelInfo.RecordID = record.RecordID;
                        channelInfo.ChannelName = string.Format("{0}", n.ChannelType);
                        channelInfo.Down = gauge.RangeLow;
                        channelInfo.Up = gauge.RangeHigh;
                        channelInfo.Unit = gauge.Pressures[n.ChannelType].Unit.Symbol;
                        channelInfos.Add(n.ChannelType, channelInfo);
                    }
                }
                IEnumerable<SelectChannelType> ns1 = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var n in ns1)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(n.ChannelType) &&
                        gauge.Temperatures.ContainsKey(n.ChannelType))
                    {
                        ChannelInfoStruct channelInfo = new ChannelInfoStruct();
                        channelInfo.ID = UpdateID();
                        channelInfo.SN = (int)n.ChannelType;
                        channelInfo.RecordID = record.RecordID;
                        channelInfo.ChannelName = string.Format("{0}", n.ChannelType);
                        channelInfo.Down = gauge.RangeLow;
                        channelInfo.Up = gauge.RangeHigh;
                        channelInfo.Unit = gauge.Temperatures[n.ChannelType].Unit.Symbol;
                        channelInfos.Add(n.ChannelType, channelInfo);
                    }
                }
                IEnumerable<SelectChannelType> ns2 = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.E);
                foreach (var n in ns2)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(n.ChannelType) &&
                        gauge.Electricitys.ContainsKey(n.ChannelType))
                    {
                        ChannelInfoStruct channelInfo = new ChannelInfoStruct();
                        channelInfo.ID = UpdateID();
                        channelInfo.SN = (int)n.ChannelType;
                        channelInfo.RecordID = record.RecordID;
                        channelInfo.ChannelName = string.Format("{0}", n.ChannelType);
                        channelInfo.Down = gauge.RangeLow;
                        channelInfo.Up = gauge.RangeHigh;
                        channelInfo.Unit = gauge.Electricitys[n.ChannelType].Unit.Symbol;
                        channelInfos.Add(n.ChannelType, channelInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return channelInfos;
        }

        /// <summary>
        /// Channel ids come from ChannelInfos on the control's picker, so Log must have run. A
        /// channel missing there is skipped. All rows share one timestamp.
        /// </summary>
        public override List<ChannelDataStruct> ConvertToChannelData(Gauge gauge)
        {
            List<ChannelDataStruct> channelDatas = new List<ChannelDataStruct>();
            DateTime collectTime = DateTime.Now;
            UcMeterDPCEX_DPC meter = gauge.MeterControl as UcMeterDPCEX_DPC;
            // ChannelInfos is read from the picker of the gauge's own control, which need not be
            // this instance.
            DataPickerDPCEX_DPC dataLog = (DataPickerDPCEX_DPC)(meter.DataPickerInstance);
            try
            {
                IEnumerable<SelectChannelType> ns = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var n in ns)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(n.ChannelType) &&
                        gauge.Pressures.ContainsKey(n.ChannelType) && dataLog.ChannelInfos.ContainsKey(n.ChannelType))
                    {
                        // The value is the gauge's current reading. Each row gets a new ID and
                        // points at its saved channel row through ChannelInfoID.
                        ChannelDataStruct channelData = new ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = dataLog.ChannelInfos[n.ChannelType].ID;
                        channelData.ChannelValue = gauge.Pressures[n.ChannelType].Value;
                        channelData.CollectTime = collectTime;
                        channelDatas.Add(channelData);
                    }
                }
                IEnumerable<SelectChannelType> ns1 = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var n in ns1)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(n.ChannelType) && gauge.Temperatures.ContainsKey(n.ChannelType) && dataLog.ChannelInfos.ContainsKey(n.ChannelType))
                    {
                        ChannelDataStruct channelData = new ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = dataLog.ChannelInfos[n.ChannelType].ID;
                        channelData.ChannelValue = gauge.Temperatures[n.ChannelType].Value;
                        channelData.CollectTime = collectTime;
                        channelDatas.Add(channelData);
                    }
                }
                IEnumerable<SelectChannelType> ns2 = this.MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.E);
                foreach (var n in ns2)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(n.ChannelType) &&
                        gauge.Electricitys.ContainsKey(n.ChannelType) && dataLog.ChannelInfos.ContainsKey(n.ChannelType))
                    {
                        ChannelDataStruct channelData = new ChannelDataStruct();
                        channelData.ID = UpdateID();
                        channelData.ChannelInfoID = dataLog.ChannelInfos[n.ChannelType].ID;
                        channelData.ChannelValue = gauge.Electricitys[n.ChannelType].Value;
                        channelData.CollectTime = collectTime;
                        channelDatas.Add(channelData);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and the rows built so far are returned.
                LogWrapper.Exception(ex);
            }
            return channelDatas;
        }
    }
}
