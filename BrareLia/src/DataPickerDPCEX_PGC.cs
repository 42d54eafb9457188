/*
 * Collects readings from a DPCEX/PGC gauge on a background loop and turns them into logged
 * records. Start marks the picker running, and ReadMeasure then opens the port, waits for a first
 * valid pressure and runs CycleReadMeasure until Running is cleared or the meter control is
 * disposed. Each pass refreshes the per-channel values in MeterInfo, decides online/offline state,
 * writes interval-aligned rows through WriteDelegate into BufferPressureRows under
 * BufferLockObject, and updates the UI. Log must run before logging starts, because it sets
 * RecordID, resets MeasureID and builds the ChannelInfos that ConvertToChannelData looks up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareLia;
using System.Threading;
using Selbera.Domain.Mechanics;
using Selbera.Domain;
using Selbera.Comm.Data.Common;
using BrareLia.IOComm;
using BrareLia.BizLogic;
using BrareLia.Model;
using BrareLia.DataAccess;
using BrareLia.Base;
using BrareLia.Leak;
using Selbera.Comm.Devices.DPG2;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.DPC2;
using BrareLia.Module;

namespace BrareLia
{
    /// <summary>
    /// DPCEX/PGC采集数据类
    /// </summary>
    public class DataPickerDPCEX_PGC : MultiDataPickerBase
    {
        #region DPCEX Coll Data
        /// <summary>
        /// The last row handed to WriteDelegate; SaveMeasureValue builds the next interval boundary
        /// from its Date, and null means no row has been written yet.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }
        /// <summary>
        /// The most recent sample taken on a save pass, whether written or not; SaveMeasureValue
        /// compares it with the current time to choose which sample sits nearer the boundary.
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }
        /// <summary>
        /// Built by Log from the checked channels that had a reading at that moment;
        /// ConvertToChannelData writes only the channels found here.
        /// </summary>
        public Dictionary<LogIIChannelType, ChannelInfoStruct> ChannelInfos { get; set; }
        /// <summary>
        /// Taken from the meter's MachineInstance with an "as" cast, so it is null when that
        /// machine is of another type; DeviceChange also sets it to null and Start reads it back
        /// from MeterInfo.
        /// </summary>
        public MachineDPCEX_PGC MachineInstance { get; set; }

        /// <summary>
        /// Guards BufferPressureRows, which is filled from delegate invocations while other code
        /// reads the buffer.
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();

        /// <summary>
        /// 数据缓存区
        /// </summary>
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();
        /// <summary>
        /// The meter control that supplies MeterInfo, the selected channels and the UI updates this
        /// picker drives.
        /// </summary>
        public UcMeterDPCEX_PGC MeterControl { get; set; }
        /// <summary>
        /// Starts in the stopped state (Running false, IsStop true) with AsyncWrite as the writer;
        /// ReadMeasure later replaces the writer with a lambda that appends to the buffer.
        /// </summary>
        public DataPickerDPCEX_PGC(UcMeterDPCEX_PGC meter)
        {
            MeterControl = meter;
            Running = false;
            IsStop = true;
            WriteDelegate = AsyncWrite;
            MachineInstance = meter.MeterInfo.MachineInstance as MachineDPCEX_PGC;
            ReadIsStopLogOffline();
        }
        /// <summary>
        /// Signature for the row writer; SaveMeasureValue calls it through BeginInvoke so the write
        /// runs off the reading thread.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        public AsyncWriteDelegate WriteDelegate { get; set; }
        /// <summary>
        /// When a comm object exists its IsOpen decides Online or Offline, and a port that is not
        /// open is also closed; without one, the state carried in the event args decides.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            if (MachineInstance.DeviceInstance.CommInstance != null)
            {
                if (MachineInstance.DeviceInstance.CommInstance.IsOpen)
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                }
                else
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    MachineInstance.DeviceInstance.CommInstance.Close();
                }
            }
            else
            {
                MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
            }
        }
        /// <summary>
        /// 记录实测数组
        /// </summary>
        private object locker = new object();
        /// <summary>
        /// Prepares a new logging run: resets Count and MeasureID, builds RecordID as the serial
        /// number plus a 17-digit timestamp down to milliseconds, and writes either a leak-test
        /// record or a LogII record with its channel rows.
        /// </summary>
        public override void Log()
        {
            try
            {
                StartLogDateTime = DateTime.Now;
                Count = 0;
                MeasureID = 0;
                Gauge gaugeInfo = MeterControl.MeterInfo;
                RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
                // Interval in whole seconds as a string, for example 0 h, 1 min, 5 s gives 0 + 60
                // + 5 = "65".
                string intervalSeconds = (CollectSetting.IntervalHours *3600 + CollectSetting.IntervalMinutes *60 + CollectSetting.IntervalSeconds).ToString();
                string pressureColor = string.Empty;
                string temperatureColor = string.Empty;
                // A leak test stores one LeakModel whose progress times all start at
                // StartLogDateTime with empty values and no leakage, so later code fills them in.
                if (MeterControl.IsLeakTest)
                {
                    LeakModel leakModel = new LeakModel();
                    leakModel.ID = RecordID;
                    LeakProgressData progressData = new LeakProgressData();
                    progressData.ID = Guid.NewGuid().ToString("N");
                    progressData.LeakModel_ID = leakModel.ID;
                    progressData.LogStartTime = StartLogDateTime;
                    progressData.LogEndTime = StartLogDateTime;
                    progressData.LeakStartTime = StartLogDateTime;
                    progressData.LeakEndTime = StartLogDateTime;
                    progressData.StartValue = "";
                    progressData.EndValue = "";
                    progressData.WaitTimeS = 0;
                    leakModel.ProgressData = progressData;
                    LeakResultData resultData = new LeakResultData();
                    resultData.ID = Guid.NewGuid().ToString("N");
                    resultData.LeakModel_ID = leakModel.ID;
                    resultData.Leakage = null;
                    resultData.LeakRate = null;
                    leakModel.ResultData = resultData;
                    // The UUT info and the setting are the meter control's own objects; each gets
                    // a fresh ID and is tied to this model's ID.
                    LeakUUTInfo uutInfo = MeterControl.LeakUUTInfo;
                    uutInfo.ID = Guid.NewGuid().ToString("N");
                    uutInfo.LeakModel_ID = leakModel.ID;
                    leakModel.UUTInfo = uutInfo;
                    LeakSetting setting = MeterControl.LeakSetting;
                    setting.ID = Guid.NewGuid().ToString("N");
                    setting.LeakModel_ID = leakModel.ID;
                    leakModel.Setting = setting;
                    LeakDBHelper.CreateRecord(leakModel);
                }
                else
                {
                    BrareLia.BizLogic.LogIIRecord record = new BrareLia.BizLogic.LogIIRecord
                    {
                        RecordID = RecordID,
                    };
                    // A user-supplied RecordName is kept; only an empty one gets the gauge type
                    // plus a timestamp.
                    if (string.IsNullOrEmpty(RecordName))
                    {
                        RecordName = gaugeInfo.GaugeType + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                    }
                    record.RecordName = RecordName;
                    record.StartDateTime = StartDateTime;
                    record.CollectInterval = intervalSeconds;
                    record.PressureColor = pressureColor;
                    record.TemperatureColor = temperatureColor;
                    record.SerialNumber = MeterControl.MeterInfo.SN;
                    record.RecordNumber = MeterControl.MeterInfo.GaugeType + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    record.Model = "DPCEX";
                    record.IsUpload = "0";
                    // Range bounds go through ToString and then double.Parse, so a bound whose
                    // text does not parse as a double throws and is logged by the catch below.
                    record.RangeUp = double.Parse(MeterControl.MeterInfo.RangeHigh.ToString());
                    record.RangeDown = double.Parse(MeterControl.MeterInfo.RangeLow.ToString());
                    record.RangeUnit = MeterControl.MeterInfo.RangeUnit;
                    record.Range = MeterControl.MeterInfo.Range.ToString();
                    // Min, average and max all start as the current real value.
                    record.MinValue = record.AvgValue = record.MaxValue = MeterControl.MeterInfo.RealValue.ToString();
                    record.RealUnit = MeterControl.MeterInfo.TargetUnit;
                    bool addRecord = BrareLia.DataAccess.LogIIRecord.Instance.Add(record);
                    // ChannelInfos is replaced here, so ConvertToChannelData only matches channels
                    // known at the start of this run.
                    ChannelInfos = ConvertToChannelInfo(gaugeInfo, record);
                    //inser into
                    bool addChannelInfo = true;
                    foreach (var pair in ChannelInfos)
                    {
                        BrareLia.BizLogic.ADT760ChannelInfo channelInfo = new BrareLia.BizLogic.ADT760ChannelInfo
                        {
                            ChannelName = pair.Value.ChannelName,
                            RecordID = RecordID,
                            Unit = pair.Value.Unit,
                            ID = pair.Value.ID,
                            Down = pair.Value.Down,
                            SN = pair.Value.SN,
                            Up = pair.Value.Up
                        };
                        // Because of the short-circuit &&, once one channel insert fails, the
                        // remaining channels are not inserted.
                        addChannelInfo = addChannelInfo && BrareLia.DataAccess.ADT760ChannelInfo.Instance.Add(channelInfo);
                    }
                    // A failed record or channel insert tells the meter control to clear its
                    // logging flag.
                    if (!(addRecord && addChannelInfo))
                    {
                        //启动失败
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
        /// Returns early when the collection thread is still alive or Running is already set, so
        /// repeated Start calls do not start a second reader.
        /// </summary>
        public override void Start()
        {
            LogWrapper.Info("Start collecting data......");
            if (CollectDataThread != null && CollectDataThread.IsAlive)
            { return; }
            if (Running) return;

            // Re-read from MeterInfo because DeviceChange may have set MachineInstance to null at
            // the end of the previous run.
            MachineInstance = (MeterControl.MeterInfo.MachineInstance as MachineDPCEX_PGC);
            MachineInstance.AbortIOComm = false;
            // Set before the thread starts, so a Stop that comes first is not undone by it.
            Running = true;
            IsStop = false;
            StartReadingValue();
            StartDateTime = DateTime.Now;
        }

        /// <summary>
        /// Clears Running first so that CycleReadMeasure and PauseOrDelay leave at their next
        /// check, then asks the machine to abort I/O and disposes it; returns false only when an
        /// exception was logged.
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
                bool result = true;
                if (MachineInstance != null)
                {
                    MachineInstance.Dispose();
                }
                return result;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Body of the collection thread: installs the buffer writer, opens the port, waits for a
        /// first pressure, loops until stopped, then detaches the device and sets IsStop. An
        /// exception skips DeviceChange and leaves IsStop unchanged.
        /// </summary>
        public override void ReadMeasure()
        {
            if (!MachineInstance.IsBLEConnect) { Thread.Sleep(1000); }
            try
            {
                LogWrapper.Info("ReadMeasure:START...");
                // From here on, rows are appended to BufferPressureRows under BufferLockObject
                // instead of going to the constructor's writer.
                WriteDelegate = (data) =>
                {
                    lock (BufferLockObject)
                    {
                        BufferPressureRows.Add(data);
                    }
                };
                //开始读取数据
                MachineInstance.Open(MeterControl.MeterInfo.PortName);
                //先读取压力/大气压/单位等信息
                AdvanceReadMeasure();
                //循环读数  
                CycleReadMeasure();
                //解除绑定
                DeviceChange();
                IsStop = true;
                LogWrapper.Info("ReadMeasure:END...");
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
        }

        /// <summary>
        /// Detaches the connection handler while the baud rate changes and reattaches it
        /// afterwards; clearing baudrateChanged stops CycleReadMeasure from calling this again on
        /// the next pass.
        /// </summary>
        public override void ModifyBaudRate()
        {
            //更改波特率,通常在通讯失败的情况下,更改波特率重新尝试
            MachineInstance.CheckSerialPortConnectionEvent -= machine_CheckSerialPortConnectionEvent;
            MachineInstance.ModifyBaudRate(BaudRate);
            //重置不再进行更改波特率
            baudrateChanged = false;
            MachineInstance.CheckSerialPortConnectionEvent += machine_CheckSerialPortConnectionEvent;
        }

        /// <summary>
        /// Disposes the machine before the base cleanup; MachineInstance may already be null after
        /// DeviceChange.
        /// </summary>
        public override void Dispose()
        {
            if (MachineInstance != null)
                MachineInstance.Dispose();
            base.Dispose();
        }
        /// <summary>
        /// Polls every 100 ms and shows each reading as "value:symbol"; the loop ends once the
        /// value is a number, or when the unit is unknown even if the value is NaN.
        /// </summary>
        public override void AdvanceReadMeasure()
        {
            //读取压力，温度，单位等关键仪表信息
            Selbera.Domain.Mechanics.Pressure realPressure = new Selbera.Domain.Mechanics.Pressure();
            do
            {
                Thread.Sleep(100);
                realPressure = MachineInstance.GetPressure();
                MeterControl.MeterInfo.RealPressure = string.Format("{0}:{1}", realPressure.Value, realPressure.Unit.Symbol);
            } while (Double.IsNaN(realPressure.Value)
                    && realPressure.Unit != Selbera.Domain.Unit.unknown);
        }
        /// <summary>
        /// One pass order: leave when the control is disposed, pause unless on BLE, leave when not
        /// Running, apply a pending baud change, read, and only then validate, reconnect, save and
        /// display. Waiting, no values and an offline-to-online pass each skip saving for that
        /// pass.
        /// </summary>
        public override void CycleReadMeasure()
        {
            //一直更新测量数值
            while (true)
            {
                //线程阻塞延时
                try
                {
                    if (MeterControl.IsDisposed)
                    { return; }
                    if (!MachineInstance.IsBLEConnect) PauseOrDelay();
                    if (!Running)
                        return;
                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }
                    bool status = UpdateMeasureValue(true);
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }
                    if (!AdjustLogic())
                        continue;
                    if (!OfflineToOnline())
                        continue;
                    SaveMeasureValue();
                    DisplayMeasureChar();
                }
                catch (Exception e)
                {
                    if ( MeterControl!=null)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }
                    LogWrapper.Exception(e);
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// With isExist false nothing is read. Otherwise the three value maps are cleared first, so
        /// a channel missing from this read disappears from MeterInfo instead of keeping an old
        /// value.
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
             
            if (!isExist)
                return false;
            try
            {
                //读取当前通道数值，更新MeterInfo
                Dictionary<LogIIChannelType, ValueAndUnit> valueAndUnits = MachineInstance.ReadChannelValue();
               
                MeterControl.MeterInfo.Pressures.Clear();
                MeterControl.MeterInfo.Temperatures.Clear();
                MeterControl.MeterInfo.Electricitys.Clear();
                // Only checked channels of the pressure kind are copied, and only when the device
                // returned them; the unit text is parsed into a domain unit.
                var pressureTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var pt in pressureTypes)
                {
                    if (valueAndUnits.ContainsKey(pt.ChannelType))
                    {
                        MeterControl.MeterInfo.Pressures[pt.ChannelType] = new Pressure(valueAndUnits[pt.ChannelType].Value,
                            Selbera.Domain.Unit.Parse(valueAndUnits[pt.ChannelType].Unit));
                    }
                }
                var temperTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var tt in temperTypes)
                {   
                    if (valueAndUnits.ContainsKey(tt.ChannelType))
                    {   
                        MeterControl.MeterInfo.Temperatures[tt.ChannelType] = new PhysicalQuantity(valueAndUnits[tt.ChannelType].Value,
                             Selbera.Domain.Unit.Parse(valueAndUnits[tt.ChannelType].Unit));
                    }
                }
                var electricityTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.E);
                foreach (var tt in electricityTypes)
                {
                    if (valueAndUnits.ContainsKey(tt.ChannelType))
                    {
                        MeterControl.MeterInfo.Electricitys[tt.ChannelType] = new PhysicalQuantity(valueAndUnits[tt.ChannelType].Value,
                             Selbera.Domain.Unit.Parse(valueAndUnits[tt.ChannelType].Unit));
                    }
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
        /// Pause length depends on state. Offline: 10 sleeps of 40–49 ms, about 0.4–0.5 s. Not
        /// logging: 4 sleeps of 25–49 ms. Logging with an interval of at least 1 s: 4 sleeps of
        /// 20–29 ms. Logging with a shorter interval: no pause. Running is checked before each
        /// sleep so Stop ends the pause early.
        /// </summary>
        public override void PauseOrDelay()
        {
            //线程阻塞延时
            Random ra = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (!Running)
                        break;
                    Thread.Sleep(ra.Next(40, 50));
                }
            }
            else if (!MeterControl.LogFlag)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!Running)
                        break;
                    Thread.Sleep(ra.Next(25, 50));
                }
            }
            else if (MeterControl.LogFlag && CollectSetting.TotalIntervalSeconds >= 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!Running)
                        break;
                    Thread.Sleep(ra.Next(20, 30));
                }
            }
        }

        /// <summary>
        /// With no pressure, temperature or electricity value the meter is shown as having no
        /// value, set Offline, and the pass is skipped.
        /// </summary>
        public override bool AdjustLogic()
        {
            #region 对实测值做出判定
            if (MeterControl.MeterInfo.Pressures.Count == 0 && MeterControl.MeterInfo.Temperatures.Count == 0 && MeterControl.MeterInfo.Electricitys.Count == 0)
            {
                MeterControl.MeterInfo.NoValueTimes++;
                MeterControl.SetNoValueShow();
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                //无读数一次
                MeterControl.MeterInfo.NoValueTimes++;
                return false;
            }
            else
            {
                //置在线状态
                if (MeterControl.MeterInfo.Status != MeterStatus.Offline)
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                //清空有效读数历史记录
                MeterControl.MeterInfo.NoValueTimes = 0;
            }
            return true;
            #endregion
        }

        /// <summary>
        /// While Offline, reads the serial number; an empty answer keeps it Offline. A serial that
        /// differs from MeterInfo.SN runs ReplaceMeter first. The pass that goes back Online still
        /// returns false, so its reading is not saved.
        /// </summary>
        public override bool OfflineToOnline()
        {
            #region 仪表断连自动连接
            //掉线->在线:
            //1.判断仪表id跟序列号一致
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
               
                string serialNumber = MachineInstance.ReadPressureCode();
                if (String.IsNullOrEmpty(serialNumber))
                {
                    return false;
                }
                else
                {
                    if (!serialNumber.Equals(MeterControl.MeterInfo.SN))
                    {
                        ReplaceMeter(serialNumber);
                    }
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                    return false;
                }
            }
            return true;
            #endregion
        }

        /// <summary>
        /// Compares the ATM pressure's display unit with the target unit, ignoring case. The ATM
        /// entry must be present in Pressures. A unit of "UNKNOWN" never starts a recollect. On a
        /// change it re-reads the pressure, refreshes the UI, recollects, raises the alarm refresh
        /// flag, zeroes Count and returns false.
        /// </summary>
        public override bool ReCollectData()
        {
            #region 数据采集的处理
            //判定是否需要新的采集或者重置计数器
            bool isReCollect = false;
            string currentUnit = MeterControl.MeterInfo.Pressures[LogIIChannelType.ATM].Unit.Display.ToUpper();
            if (!currentUnit.Equals(MeterControl.MeterInfo.TargetUnit.ToUpper())
                && !currentUnit.Equals("UNKNOWN"))
            {
                //仪表单位变化，重新采集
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
            #endregion
        }

        /// <summary>
        /// Writes at most about one row per logging interval, where the interval is
        /// TotalIntervalSeconds times LoggingIntervalFactor, and stops logging once the set test
        /// time has passed.
        /// </summary>
        public override void SaveMeasureValue()
        {
            if (MeterControl.LogFlag)
            {
                #region 插值
                //将数据存入数据表LogIIBuffer,建议使用线程,独立完成
                DateTime dt = DateTime.Now;

                // The first row of a run is written at once and becomes both the last logged row
                // and the last sample.
                if (LastLogData == null)
                {
                    MeasureID++;
                    BufferPressureData curent = GetData(dt);
                    LastPickData = curent;
                    {
                        WriteDelegate.BeginInvoke(curent, null, null);

                        LastLogData = curent;
                    }
                }
                //临时方案，应该全部采用最后一次数据缓存
                else if (LastLogData != null || LastPickData != null)
                {
                    //回溯周期点
                    DateTime backDate = LastLogData.Date.AddSeconds(((double)CollectSetting.TotalIntervalSeconds* MainForm.LoggingIntervalFactor));
                    //BLE环境下，此处容易造成一直等不到数据。
                    if (MachineInstance.IsBLEConnect) {
                        // On BLE, when the boundary is less than 2 s away, waits in 20 ms steps
                        // until it has passed, so the row lands just after the boundary instead of
                        // on a later pass.
                        while (dt <= backDate && backDate - dt < new TimeSpan(0, 0, 2/*2s 内启动,防止耗费资源*/))
                        {
                            Thread.Sleep(20);
                            dt = DateTime.Now;
                        }
                    }
                    if (dt > backDate)
                    {
                        //is a point which is in the range of CollectSetting.TotalIntervalSeconds
                        if (dt > backDate.AddSeconds(((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor)))
                        {
                            backDate = dt;
                            MeasureID++;
                            BufferPressureData next = GetData(backDate);
                            WriteDelegate.BeginInvoke(next, null, null);
                            LastLogData = next;
                        }
                        else
                        {
                            // Otherwise the sample nearer the boundary wins. With boundary t0+10
                            // and now t0+12, a last sample at t0+7 (3 s before, 2 s after) gives a
                            // fresh reading; a last sample at t0+9 (1 s before) gives a copy of
                            // that sample. Either row is stamped with the boundary time.
                            TimeSpan backBefore = backDate - LastPickData.Date;
                            TimeSpan backAfter = dt - backDate;
                            if (backBefore > backAfter)
                            {
                                MeasureID++;
                                BufferPressureData next = GetData(backDate);
                                LastLogData = next;
                                WriteDelegate.BeginInvoke(next, null, null);
                                LastLogData = next;
                            }
                            else
                            {
                                MeasureID++;
                                BufferPressureData before = LastPickData.Clone();
                                before.Date = backDate;
                                before.MeasureID = MeasureID;
                                WriteDelegate.BeginInvoke(before, null, null);
                                LastLogData = before;
                            }
                        }
                    }
                    
                    // Every save pass records the current sample so the next boundary can be
                    // compared against it.
                    LastPickData = GetData(dt);
                }

                #endregion
                //判断是否到终止时间
                //有记录时间
                if (!CollectSetting.NoSetTestTime)
                {
                    double totalseconds = (DateTime.Now - StartLogDateTime).TotalSeconds;
                    if (totalseconds >= CollectSetting.TotalSeconds)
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
        /// Sleeps 10–19 ms, then shows Count and the elapsed time since Start. TotalMinues holds
        /// seconds, and Count counts displayed passes, going back to 0 after a unit-change
        /// recollect.
        /// </summary>
        public override void DisplayMeasureChar()
        {
            Random ra = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            Thread.Sleep(ra.Next(10, 20));

            if (MeterControl.IsRecollect)
            {
                //case 1:单位变化，则不计算时间，计数清零；
                Count = 0;
                MeterControl.IsRecollect = false;
            }
            double TotalMinues = 0;
            TotalMinues = (DateTime.Now - StartDateTime).TotalSeconds;
            MeterControl.UpdateUI(true, false, false, Count, TotalMinues, MeterControl.MeterInfo);
            Count++;
        }

        /// <summary>
        /// Switches this control to another physical gauge: stops logging, removes the entry for
        /// the new serial, takes on its serial and type, then reads range and gauge type until
        /// Range is non-empty.
        /// </summary>
        public override bool ReplaceMeter(string serialNumber)
        {
            //没有注意到设置的单位跟自动识别的单位之间的矛盾
            try
            {
                MeterControl.LogFlag = false;
                //这里做的有点乱:
                //更改序列号，并调节设备的状态为在线
                //调节在线的时候移除了数据采集
                //可以变换执行顺序，先移除掉再更改属性
                //最后换表，重新采集这儿需要再优化
                int times = 0;
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.GaugeType = MachineInstance.GetSELVENOMachineType();
                do
                {
                    //测试断连，仪表的状况处理
                    if (times > 3)
                        break;
                    //当读取不到压力量程时需要重新读取
                    Gauge gauge = MeterControl.MeterInfo;
                    MachineInstance.ReadPressureRange(ref gauge);
                    //最好的方法是，在进入换表逻辑前将单位信息写入仪表
                    MachineInstance.SetGuageType(ref gauge);
                    Thread.Sleep(20);
                    times++;
                } while (String.IsNullOrEmpty(MeterControl.MeterInfo.Range));
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                // After the swap the meter goes Online and recollects; an exception instead leaves
                // it Offline and returns false.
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
        /// Called when ReadMeasure finishes: detaches the connection handler, disposes the machine
        /// and sets MachineInstance to null, so Start has to fetch it again from MeterInfo.
        /// </summary>
        public override void DeviceChange()
        {
            try
            {
                if (MachineInstance != null)
                {
                    MachineInstance.CheckSerialPortConnectionEvent -= machine_CheckSerialPortConnectionEvent;
                    MachineInstance.Dispose();
                }
                MachineInstance = null;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

        }

        #endregion

        #region DPCEX驱动下更新方法
        /// <summary>
        /// Builds one buffer row at the given time with max, min and average formatted in the
        /// target unit. A formatted "NaN" becomes "---", and the other two value columns are always
        /// "---".
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            string dpcMaxP = MeterControl.MeterInfo.FormatPressureString(
                    MeterControl.MeterInfo.MaxValue, MeterControl.MeterInfo.TargetUnit);

            string dpcMinP = MeterControl.MeterInfo.FormatPressureString(
                     MeterControl.MeterInfo.MinValue, MeterControl.MeterInfo.TargetUnit);

            string dpcAvgP = MeterControl.MeterInfo.FormatPressureString(
                    MeterControl.MeterInfo.AvgValue, MeterControl.MeterInfo.TargetUnit);

            dpcMaxP = dpcMaxP.Equals("NaN") ? "---" : dpcMaxP;
            dpcMinP = dpcMinP.Equals("NaN") ? "---" : dpcMinP;
            dpcAvgP = dpcAvgP.Equals("NaN") ? "---" : dpcAvgP;
            var bufferpress = new BufferPressureData(RecordID, MeasureID, "---", MeterControl.MeterInfo.TargetUnit, "---", current, dpcMaxP, dpcMinP, dpcAvgP);
            // Rows of a leak test are marked so they can be told apart from LogII rows.
            if (MeterControl.IsLeakTest)
            {
                bufferpress.IsLeakData = true;
            }
            return bufferpress;
        }
        /// <summary>
        /// Makes one channel row per checked channel that has chart points and a current value in
        /// the gauge. Each gets a new ID and the channel type number as SN. Down and Up come from
        /// the gauge range for every channel kind, temperature and electricity included.
        /// </summary>
        public override Dictionary<LogIIChannelType, ChannelInfoStruct> ConvertToChannelInfo(Gauge gauge, BrareLia.BizLogic.LogIIRecord record)
        {
            Dictionary<LogIIChannelType, ChannelInfoStruct> dic = new Dictionary<LogIIChannelType, ChannelInfoStruct>();
            try
            {
                var pressureTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var pt in pressureTypes)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(pt.ChannelType) && gauge.Pressures.ContainsKey(pt.ChannelType))
                    {
                        ChannelInfoStruct info = new ChannelInfoStruct();
                        info.ID = UpdateID();
                        info.SN = (int)pt.ChannelType;
                        info.RecordID = record.RecordID;
                        info.ChannelName = string.Format("{0}", pt.ChannelType);
                        info.Down = gauge.RangeLow;
                        info.Up = gauge.RangeHigh;
                        info.Unit = gauge.Pressures[pt.ChannelType].Unit.Symbol;
                        // A channel type listed twice among the selections makes Add throw; the
                        // catch logs it and returns the entries built so far.
                        dic.Add(pt.ChannelType, info);
                    }
                }
                var temperTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var tt in temperTypes)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(tt.ChannelType) && gauge.Temperatures.ContainsKey(tt.ChannelType))
                    {
                        ChannelInfoStruct info = new ChannelInfoStruct();
                        info.ID = UpdateID();
                        info.SN = (int)tt.ChannelType;
                        info.RecordID = record.RecordID;
                        info.ChannelName = string.Format("{0}", tt.ChannelType);
                        info.Down = gauge.RangeLow;
                        info.Up = gauge.RangeHigh;
                        info.Unit = gauge.Temperatures[tt.ChannelType].Unit.Symbol;
                        dic.Add(tt.ChannelType, info);
                    }
                }

                var electricityTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.E);
                foreach (var et in electricityTypes)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(et.ChannelType) && gauge.Electricitys.ContainsKey(et.ChannelType))
                    {
                        ChannelInfoStruct info = new ChannelInfoStruct();
                        info.ID = UpdateID();
                        info.SN = (int)et.ChannelType;
                        info.RecordID = record.RecordID;
                        info.ChannelName = string.Format("{0}", et.ChannelType);
                        info.Down = gauge.RangeLow;
                        info.Up = gauge.RangeHigh;
                        info.Unit = gauge.Electricitys[et.ChannelType].Unit.Symbol;
                        dic.Add(et.ChannelType, info);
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
        /// Makes one data row per checked channel that has chart points, a current value and an
        /// entry in ChannelInfos, with all rows stamped with the same time.
        /// </summary>
        public override List<ChannelDataStruct> ConvertToChannelData(Gauge gauge)
        {
            List<ChannelDataStruct> list = new List<ChannelDataStruct>();
            DateTime dt = DateTime.Now;
            // The picker is taken from the gauge's own meter control, so its ChannelInfos supply
            // the IDs, and the gauge must belong to a DPCEX/PGC meter for the cast to succeed.
            UcMeterDPCEX_PGC meter = gauge.MeterControl as UcMeterDPCEX_PGC;
            DataPickerDPCEX_PGC picker = (DataPickerDPCEX_PGC)meter.DataPickerInstance;
            try
            {
                var pressureTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var pt in pressureTypes)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(pt.ChannelType) && gauge.Pressures.ContainsKey(pt.ChannelType) && picker.ChannelInfos.ContainsKey(pt.ChannelType))
                    {
                        ChannelDataStruct info = new ChannelDataStruct();
                        info.ID = UpdateID();
                        // Only channels that Log put into ChannelInfos are written; a channel
                        // that gained a reading after Log is skipped.
                        info.ChannelInfoID = picker.ChannelInfos[pt.ChannelType].ID;
                        // Each row stores only the raw value; the unit was stored once with the
                        // channel info.
                        info.ChannelValue = gauge.Pressures[pt.ChannelType].Value;
                        info.CollectTime = dt;
                        list.Add(info);
                    }
                }
                var temperTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var pt in temperTypes)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(pt.ChannelType) && gauge.Temperatures.ContainsKey(pt.ChannelType) && picker.ChannelInfos.ContainsKey(pt.ChannelType))
                    {
                        ChannelDataStruct info = new ChannelDataStruct();
                        info.ID = UpdateID();
                        info.ChannelInfoID = picker.ChannelInfos[pt.ChannelType].ID;
                        info.ChannelValue = gauge.Temperatures[pt.ChannelType].Value;
                        info.CollectTime = dt;
                        list.Add(info);
                    }
                }
                var electricityTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.E);
                foreach (var pt in electricityTypes)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(pt.ChannelType) && gauge.Electricitys.ContainsKey(pt.ChannelType) && picker.ChannelInfos.ContainsKey(pt.ChannelType))
                    {
                        ChannelDataStruct info = new ChannelDataStruct();
                        info.ID = UpdateID();
                        info.ChannelInfoID = picker.ChannelInfos[pt.ChannelType].ID;
                        info.ChannelValue = gauge.Electricitys[pt.ChannelType].Value;
                        info.CollectTime = dt;
                        list.Add(info);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return list;
        }
        #endregion   
    }
}
