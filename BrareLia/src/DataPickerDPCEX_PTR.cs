/*
 * Reads pressure, temperature and electrical channels from a DPCEX device on a polling loop, shows
 * each reading on a meter control and, while logging is on, queues timed rows through a write
 * delegate. Start sets the run flags; ReadMeasure opens the port and runs CycleReadMeasure until
 * Running is cleared or the control is disposed, then DeviceChange drops the device. Each pass
 * runs UpdateMeasureValue, AdjustLogic, OfflineToOnline, SaveMeasureValue and DisplayMeasureChar
 * in that order, and a pass stops early when one of the checks fails. Log runs when logging begins
 * and creates the database record and the per-channel info rows that ConvertToChannelData later
 * looks up. MachineInstance, LastLogData, LastPickData, MeasureID and Count are shared by these
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using Selbera.Comm.Devices.DPCEX;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.IOComm;
using BrareLia.Leak;
using BrareLia.Model;
using BrareLia.Module;

namespace BrareLia
{
    /// <summary>
    /// Per-meter collector for a DPCEX device. It holds one device instance and one meter control,
    /// and it overrides the steps of the MultiDataPickerBase collection cycle.
    /// </summary>
    public class DataPickerDPCEX_PTR : MultiDataPickerBase
    {
        #region Delegate

        /// <summary>
        /// Signature of the write step: it takes one buffered row. SaveMeasureValue calls it
        /// asynchronously with BeginInvoke, so the write does not hold up the polling loop.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);

        #endregion
        #region Cache Control
        /// <summary>
        /// The last row handed to WriteDelegate. SaveMeasureValue measures its next expected time
        /// from this row's Date, and null means no row has been written yet in this session.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }

        /// <summary>
        /// 最后一条写入数据库的数据点
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }

        private object locker = new object();

        /// <summary>
        /// Logging buffer object
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();

        /// <summary>
        /// 数据存储缓冲区
        /// </summary>
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();
        #endregion

        #region Logging  

        /// <summary>
        /// Logger information
        /// </summary>
        public Dictionary<LogIIChannelType, ChannelInfoStruct> ChannelInfos { get; set; }
      
        /// <summary>
        /// Instance of machine
        /// </summary>
        public MachineDPCEX_PTR MachineInstance { get; set; }

        /// <summary>
        /// Instance of pressure item control
        /// </summary>
        public UcMeterDPCEX_PTR MeterControl { get; set; }

        #endregion

        /// <summary>
        /// Takes the device instance from the meter's info. The cast yields null if that instance
        /// is not a MachineDPCEX_PTR, so Start reads it again before use.
        /// </summary>
        public DataPickerDPCEX_PTR(UcMeterDPCEX_PTR meter)
        {
            MeterControl = meter;
            // Write calls go to AsyncWrite unless a caller replaces this delegate.
            WriteDelegate = AsyncWrite;
            MachineInstance = meter.MeterInfo.MachineInstance as MachineDPCEX_PTR;
        }

      

        public AsyncWriteDelegate WriteDelegate { get; set; }

        /// <summary>
        /// 在DPC2中没有意义
        /// 当外置压力控制器的时候有用
        /// </summary>
        /// <param name="args"></param>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            // When a comm object exists, the status follows its IsOpen flag, and a port found
            // closed is also closed on this side. Without a comm object, the connection state
            // carried by the event decides the status.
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

        public override void Log()
        {
            try
            {
                // Each Log call starts a new session: the timestamps and counters reset, and a new
                // RecordID is built from the serial number and the start time to the millisecond,
                // e.g. "SN_20240101120000123" for a meter whose serial is SN.
                StartLogDateTime = DateTime.Now;
                Count = 0;
                MeasureID = 0;
                var meterInfo = MeterControl.MeterInfo;
                RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
                // Total interval in seconds, turned into text. For example, 1 h, 2 min and 3 s
                // gives 3600 + 120 + 3 = 3723, stored as "3723".
                var interval = ((CollectSetting.IntervalHours * 3600) + (CollectSetting.IntervalMinutes * 60)) + CollectSetting.IntervalSeconds + "";
                string pressureColor = string.Empty;
                string temperatureColor = string.Empty;
                // A leak test stores a LeakModel graph. Any other session stores a LogII record
                // plus one channel-info row per channel.
                if (MeterControl.IsLeakTest)
                {
                    LeakModel leakModel = new LeakModel();
                    leakModel.ID = RecordID;

                    // The progress entry starts with all four times set to the session start,
                    // empty start and end values and no wait. Each child object gets its own
                    // 32-digit hex GUID and points back to the leak model through LeakModel_ID.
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

                    // The UUT info and the setting come from the meter control, and they are given
                    // fresh IDs that link them to this leak record.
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
                    BizLogic.LogIIRecord record = new BizLogic.LogIIRecord();
                    record.RecordID = RecordID;
                    // A name is generated only when none was set, in the form
                    // GaugeType_yyyy-MM-dd_HH-mm-ss. Once set, the name is kept for later
                    // sessions.
                    if (string.IsNullOrEmpty(RecordName))
                    {
                        RecordName = meterInfo.GaugeType + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                    }
                    record.RecordName = RecordName;
                    record.StartDateTime = StartDateTime;
                    record.CollectInterval = interval;
                    record.PressureColor = pressureColor;
                    record.TemperatureColor = temperatureColor;
                    record.SerialNumber = MeterControl.MeterInfo.SN;
                    record.RecordNumber = MeterControl.MeterInfo.GaugeType + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    record.Model = "DPCEX";
                    record.IsUpload = "0";
                    // The range limits are turned into text and parsed back into doubles. The
                    // minimum, average and maximum all start at the current real value.
                    record.RangeUp = double.Parse(MeterControl.MeterInfo.RangeHigh.ToString());
                    record.RangeDown = double.Parse(MeterControl.MeterInfo.RangeLow.ToString());
                    record.RangeUnit = MeterControl.MeterInfo.RangeUnit;
                    record.Range = MeterControl.MeterInfo.Range.ToString();
                    record.MinValue = record.AvgValue = record.MaxValue = MeterControl.MeterInfo.RealValue.ToString();
                    record.RealUnit = MeterControl.MeterInfo.TargetUnit;

                    bool isSuccess1 = DataAccess.LogIIRecord.Instance.Add(record);
                    // The channel map is kept in ChannelInfos, because ConvertToChannelData uses
                    // it to find each channel's info ID. Only channels that had a reading at this
                    // moment get an entry.
                    ChannelInfos = this.ConvertToChannelInfo(meterInfo, record);
                    bool isSuccess2 = true;
                    foreach (var item in ChannelInfos)
                    {
                        BizLogic.ADT760ChannelInfo channelInfo = new BizLogic.ADT760ChannelInfo();
                        channelInfo.ChannelName = item.Value.ChannelName;
                        channelInfo.RecordID = RecordID;
                        channelInfo.Unit = item.Value.Unit;
                        channelInfo.ID = item.Value.ID;
                        channelInfo.Down = item.Value.Down;
                        channelInfo.SN = item.Value.SN;
                        channelInfo.Up = item.Value.Up;
                        // The && short-circuits, so after the first failed insert the rest of the
                        // channel rows are not added.
                        isSuccess2 = isSuccess2 && DataAccess.ADT760ChannelInfo.Instance.Add(channelInfo);
                    }

                    // If the record insert or any channel insert fails, the control is told to
                    // turn logging off. An exception thrown in this method is only logged and
                    // leaves the flag unchanged.
                    if (!(isSuccess1 && isSuccess2))
                    {
                        MeterControl.OnLogFlagChanging(false);
                    }
                }
            }
            catch (Exception exception)
            {
                LogWrapper.Exception(exception);
            }
        }


        public override void Start()
        {
            LogWrapper.Info("Start collecting data......");
            // Start does nothing when the collect thread is still alive or Running is already set,
            // so a second call cannot start a second loop.
            if (CollectDataThread != null && CollectDataThread.IsAlive)
            {
                return;
            }
            if (Running)
            {
                return;
            }
            // The device is read again from the meter info, because DeviceChange sets
            // MachineInstance to null at the end of each run.
            MachineInstance = MeterControl.MeterInfo.MachineInstance as MachineDPCEX_PTR;
            MachineInstance.AbortIOComm = false;
            // Set before the thread starts, so a Stop that comes first is not undone by it.
            Running = true;
            IsStop = false;
            // StartDateTime is set after the reading starts. DisplayMeasureChar measures its
            // elapsed time from this value.
            StartReadingValue();
            StartDateTime = DateTime.Now;
        }

        public override bool Stop()
        {
            try
            {
                LogWrapper.Info("Stop collecting data......");
                // Clearing Running makes CycleReadMeasure and PauseOrDelay exit at their next
                // check, and AbortIOComm is set for the device's own I/O.
                Running = false;

                if (MachineInstance != null)
                {
                    MachineInstance.AbortIOComm = true;
                }
                // The method returns true unless the abort or the dispose throws. In that case the
                // exception is logged and false is returned.
                bool isSucess = true;
                if (MachineInstance != null)
                    MachineInstance.Dispose();
                return isSucess;
            }
            catch (Exception exception)
            {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        public override void ReadMeasure()
        {
            // Without a BLE connection, the method waits one second before opening the port.
            if (!MachineInstance.IsBLEConnect) Thread.Sleep(1000);
            try
            {
                LogWrapper.Info("ReadMeasure:START...");
               
                AsyncWriteDelegate dele = pRow =>
                {
                    lock (BufferLockObject)
                    {
                        BufferPressureRows.Add(pRow);
                    }
                };

                // The loop runs only after Open succeeds. If Open throws, the catch logs the
                // error, and DeviceChange and IsStop = true are both skipped.
                MachineInstance.Open(MeterControl.MeterInfo.PortName);
                CycleReadMeasure();
                // After the loop returns, the device is unhooked and disposed, and IsStop then
                // signals that reading has ended.
                DeviceChange();
                IsStop = true;
                LogWrapper.Info("ReadMeasure:END...");
            }
            catch (Exception exception)
            {
                LogWrapper.Exception(exception);
            }
        }

        public override void ModifyBaudRate()
        {
            // The connection-check handler is detached while the rate changes and attached again
            // afterwards. Clearing baudrateChanged stops the loop from changing the rate again on
            // the next pass.
            MachineInstance.CheckSerialPortConnectionEvent -= machine_CheckSerialPortConnectionEvent;
            MachineInstance.ModifyBaudRate(BaudRate);
            baudrateChanged = false;
            MachineInstance.CheckSerialPortConnectionEvent += machine_CheckSerialPortConnectionEvent;
        }

        public override void Dispose()
        {
            if (MachineInstance != null)
                MachineInstance.Dispose();
            base.Dispose();
        }



        /// <summary>
        /// 读取量测数据
        /// </summary>
        public override void CycleReadMeasure()
        {
            // Endless polling loop. It returns only when the meter control is disposed, or when
            // Running is false after the pause.
            while (true)
            {
                try
                {
                    if (MeterControl.IsDisposed)
                    {
                        return;
                    }
                    // With BLE connected there is no pause, so the pacing comes from the device
                    // read and from the waits in SaveMeasureValue.
                    if(!MachineInstance.IsBLEConnect) PauseOrDelay();
                    if (!Running)
                    {
                        return;
                    }
                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }

                    // The result is not checked. A failed read leaves the value maps empty, and
                    // AdjustLogic then takes that case.
                    UpdateMeasureValue(true);

                    // While the control is waiting, the loop polls every 50 ms and does not save
                    // or display.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }
                    // AdjustLogic returns false when no channel has a value, and OfflineToOnline
                    // returns false on any offline pass. Either one skips saving and display for
                    // this pass.
                    if (!AdjustLogic())
                    {
                        continue;
                    }
                    //如果离线变为在线后处理重新设置采集状态
                    if (!OfflineToOnline())
                    {
                        continue;
                    }
                    SaveMeasureValue();
                    DisplayMeasureChar();
                }
                catch (Exception exception)
                {
                    // Any error in a pass marks the meter offline and the loop carries on. It ends
                    // only if the control has been disposed.
                    if (MeterControl != null) //测量单台，设备拔掉没检查到会导致报错
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }
                    LogWrapper.Exception(exception);
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        return;
                    }
                }
            }
        }

        public override bool UpdateMeasureValue(bool isExist)
        {
            {
                // Returns false without reading when the caller passes false.
                if (!isExist)
                {
                    return false;
                }
                try
                {
                    var readValue = MachineInstance.ReadChannelValue();
                    // All three maps are cleared before filling. A channel that is missing from
                    // this read therefore disappears, and does not keep its old value.
                    MeterControl.MeterInfo.Pressures.Clear();
                    MeterControl.MeterInfo.Temperatures.Clear();
                    MeterControl.MeterInfo.Electricitys.Clear();

                    // Only checked channels of each kind (P pressure, T temperature, E electrical)
                    // are copied. Each unit is parsed from the text the device returned.
                    var channelTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                    foreach (var item in channelTypes)
                    {
                        if (readValue.ContainsKey(item.ChannelType))
                        {
                            MeterControl.MeterInfo.Pressures[item.ChannelType] = new Pressure(readValue[item.ChannelType].Value, Unit.Parse(readValue[item.ChannelType].Unit));
                        }
                    }
                    var temChannelTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                    foreach (var item in temChannelTypes)
                    {
                        if (readValue.ContainsKey(item.ChannelType))
                        {
                            MeterControl.MeterInfo.Temperatures[item.ChannelType] = new PhysicalQuantity(readValue[item.ChannelType].Value, Unit.Parse(readValue[item.ChannelType].Unit));
                        }
                    }
                    var eleChannelTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.E);
                    foreach (var item in eleChannelTypes)
                    {
                        if (readValue.ContainsKey(item.ChannelType))
                        {
                            MeterControl.MeterInfo.Electricitys[item.ChannelType] = new PhysicalQuantity(readValue[item.ChannelType].Value, Unit.Parse(readValue[item.ChannelType].Unit));
                        }
                    }
                    return true;
                }
                catch (Exception exception)
                {
                    // If an exception occurs partway through, the maps can be left cleared or
                    // partly filled, and false is returned.
                    LogWrapper.Exception(exception);
                    return false;
                }
            }
        }

        public override void PauseOrDelay()
        {
            // 延时采集
            Random random = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            // Pacing for the polling loop, and each sleep step checks Running first. Random.Next
            // excludes its upper bound. Offline means up to 10 sleeps of 40–49 ms, about 0.4–0.5 s
            // in all. Not logging means 4 sleeps of 25–49 ms. When logging with an interval of 1 s
            // or more, it is 4 sleeps of 20–29 ms. When logging with a shorter interval, there is
            // no pause.
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (!Running) break;
                    Thread.Sleep(random.Next(40, 50));
                }
            }
            else if (!MeterControl.LogFlag)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!Running) break;
                    Thread.Sleep(random.Next(25, 50));
                }
            }
            else if (MeterControl.LogFlag && ((CollectSetting.TotalIntervalSeconds >= 1)))
            {
                //修正RECORDING快的问题
                for (int i = 0; i < 4; i++)
                {
                    if (!Running) break;
                    Thread.Sleep(random.Next(20, 30));
                }
            }
        }

        /// <summary>
        /// 处理控件状态转变
        /// </summary>
        /// <returns></returns>
        public override bool AdjustLogic()
        {
            // No value on any channel counts as a miss. The control shows its no-value state, the
            // meter goes offline, and the pass is skipped.
            if (MeterControl.MeterInfo.Pressures.Count == 0 && MeterControl.MeterInfo.Temperatures.Count == 0 && MeterControl.MeterInfo.Electricitys.Count == 0)
            {
                MeterControl.MeterInfo.NoValueTimes++;
                //控件无值显示
                MeterControl.SetNoValueShow();
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                MeterControl.MeterInfo.NoValueTimes++;
                return false;
            }
            else
            {
                // A meter that is already offline stays offline here, because only OfflineToOnline
                // brings it back. That way a reconnected device is checked for a serial change
                // before logging resumes.
                if (MeterControl.MeterInfo.Status != MeterStatus.Offline)
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.MeterInfo.NoValueTimes = 0;
                return true;
            }
        }

        /// <summary>
        /// 离线状态检测到序列号变化了 重置串口重新设定参数
        /// </summary>
        /// <returns></returns>
        public override bool OfflineToOnline()
        {
            // While offline, the serial code is read. An empty result keeps the meter offline. A
            // different serial causes the meter to be replaced, then the status is set online.
            // False is still returned, so saving starts on the next pass.
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                var serialNumber = MachineInstance.ReadPressureCode();
                if (string.IsNullOrEmpty(serialNumber)) return false;
                if (!serialNumber.Equals(MeterControl.MeterInfo.SN))
                {
                    ReplaceMeter(serialNumber);
                }
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                return false;
            }
            return true;
        }



        /// <summary>
        /// Always reports success without doing anything.
        /// </summary>
        public override bool ReCollectData()
        {
            return true;
        }

        /// <summary>
        /// 保存数据
        /// 指示灯亮 保存数据
        /// </summary>
        public override void SaveMeasureValue()
        {
            if (MeterControl.LogFlag)
            {
                // 记录当前时间
                DateTime currentDateTime = DateTime.Now;
                {
                    // First row of a session: it is stamped with the current time and becomes both
                    // the last written row and the last picked row.
                    if (LastLogData == null)
                    {
                        MeasureID++;
                        BufferPressureData result = GetData(currentDateTime);
                        LastPickData = result;
                        WriteDelegate.BeginInvoke(result, null, null);
                        LastLogData = result;
                    }
                    else
                    {
                        // 获得最后一个点的理论时间
                        if (LastLogData != null || LastPickData != null)
                        {
                            // 最新预期的理论的时间
                            DateTime expectedTime = LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);

                            // On BLE, if the expected time is less than 2 s ahead, the loop sleeps
                            // in 20 ms steps until just past it. For example, with 10:00:04 now
                            // and 10:00:05 expected, it waits about 1 s. With 10:00:02 now, it
                            // does not wait.
                            if (MachineInstance.IsBLEConnect)
                                while (currentDateTime <= expectedTime && expectedTime - currentDateTime < new TimeSpan(0, 0, 2))
                                {
                                    Thread.Sleep(20);
                                    currentDateTime = DateTime.Now;
                                }


                            // Example with an interval of 5 s and a factor of 1. The last row is
                            // at 10:00:00, so the expected time is 10:00:05. If now is 10:00:12,
                            // which is past 10:00:10, a row is written at 10:00:12 and the
                            // schedule restarts from there. If now is 10:00:06, the code picks a
                            // row for the 10:00:05 slot.
                            if (currentDateTime > expectedTime)
                            {
                                if (currentDateTime > expectedTime.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                                {
                                    expectedTime = currentDateTime;
                                    MeasureID++;
                                    BufferPressureData result = GetData(expectedTime);
                                    WriteDelegate.BeginInvoke(result, null, null);
                                    LastLogData = result;
                                }
                                else
                                {
                                    // tsdistance1 is how far the previous pick lies before the
                                    // slot, and tsdistance2 is how far this pass lies after it. If
                                    // the pick was at 10:00:04.5 and now is 10:00:06, then 0.5 s
                                    // is not greater than 1 s. The earlier pick is then cloned and
                                    // stamped 10:00:05. Otherwise, a new row is built at the slot
                                    // time.
                                    TimeSpan tsdistance1 = expectedTime - LastPickData.Date;
                                    TimeSpan tsdistance2 = currentDateTime - expectedTime;

                                    if (tsdistance1 > tsdistance2)
                                    {
                                        MeasureID++;
                                        BufferPressureData result = GetData(expectedTime);
                                        LastLogData = result;
                                        WriteDelegate.BeginInvoke(result, null, null);
                                        LastLogData = result;
                                    }
                                    else
                                    {
                                        MeasureID++;
                                        BufferPressureData result = LastPickData.Clone();
                                        result.Date = expectedTime;
                                        result.MeasureID = MeasureID;
                                        WriteDelegate.BeginInvoke(result, null, null);
                                        LastLogData = result;
                                        //备选数据直接保存
                                    }
                                }
                            }
                            // Each pass, including passes that write nothing, refreshes the pick
                            // at the current time. That pick is the candidate for the next slot.
                            LastPickData = GetData(currentDateTime);
                        }
                    }
                }

                // When a test length is set, logging turns off once TotalSeconds have passed since
                // Log started. With a single-device setup, the main form's stop-log step is also
                // called.
                if (!CollectSetting.NoSetTestTime)
                {
                    double seconds = (DateTime.Now - StartLogDateTime).TotalSeconds;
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

        public override void DisplayMeasureChar()
        {
            // The seed is the millisecond squared (0 to 998001), and it is used for a 10–19 ms
            // pause before each display update.
            Random random = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            Thread.Sleep(random.Next(10, 20));

            // A re-collect request restarts the point count from zero.
            if (MeterControl.IsRecollect)
            {
                Count = 0;
                MeterControl.IsRecollect = false;
            }

            // The elapsed time is measured from StartDateTime, which is set in Start, and not from
            // the start of the log. Count is passed to UpdateUI, then incremented for the next
            // point.
            double timeSpan = (DateTime.Now - StartDateTime).TotalSeconds;

            MeterControl.UpdateUI(true, false, false, Count, timeSpan, MeterControl.MeterInfo);
            Count++;
        }

        public override bool ReplaceMeter(string serialNumber)
        {
            try
            {
                // Logging stops before the meter takes on the new serial and machine type read
                // from the device.
                MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);

                MeterControl.MeterInfo.SN = serialNumber;

                MeterControl.MeterInfo.GaugeType = MachineInstance.GetSELVENOMachineType();

                // Reads the range and gauge type until Range is non-empty, 20 ms apart. The break
                // at i > 3 caps this at four reads (i = 0 to 3).
                var i = 0;
                do
                {
                    if (i > 3)
                    {
                        break;
                    }
                    var gauge = MeterControl.MeterInfo;
                    MachineInstance.ReadPressureRange(ref gauge);
                    MachineInstance.SetGuageType(ref gauge);
                    Thread.Sleep(20);
                    ++i;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                // The meter is marked online, collection restarts, and the control is selected.
                // Any exception marks the meter offline and returns false.
                MeterControl.ReCollect();
                MeterControl.SelectMe();
                return true;
            }
            catch (Exception exception)
            {
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                LogWrapper.Exception(exception);
                return false;
            }
        }

        public override void DeviceChange()
        {
            try
            {
                // The handler is detached before the dispose, so the old device no longer calls
                // this picker. Setting the reference to null means Start must read the device from
                // the meter info again.
                if (MachineInstance != null)
                {
                    MachineInstance.CheckSerialPortConnectionEvent -= machine_CheckSerialPortConnectionEvent;
                    MachineInstance.Dispose();
                }
                MachineInstance = null;
            }
            catch (Exception exception)
            {
                LogWrapper.Exception(exception);
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        /// <param name="current"></param>
        public override BufferPressureData GetData(DateTime current)
        {
            // Every text value field of the row is set to "---". The row carries the session's
            // RecordID, the current MeasureID, the target unit and the given time, and it is
            // flagged as leak data during a leak test.
            var v = "---";
            var t = "---";
            var e = "---";
            BufferPressureData data = new BufferPressureData(RecordID, MeasureID, "---",
                MeterControl.MeterInfo.TargetUnit, "---", current, v, t, e);
            if (MeterControl.IsLeakTest)
            {
                data.IsLeakData = true;
            }
            return data;
        }

        /// <summary>
        /// 转换为Channel Info关联数据
        /// </summary>
        /// <param name="gauge"></param>
        /// <param name="record"></param>
        /// <returns></returns>
        public override Dictionary<LogIIChannelType, ChannelInfoStruct> ConvertToChannelInfo(Model.Gauge gauge, BizLogic.LogIIRecord record)
        {
            // Builds one entry for each checked channel that has chart points and a current
            // reading. SN is the channel enum's integer value and the name is its text. Every kind
            // uses the gauge's range limits, and the unit comes from the current reading.
            Dictionary<LogIIChannelType, ChannelInfoStruct> ent = new Dictionary<LogIIChannelType, ChannelInfoStruct>();
            try
            {
                var channelTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var channelType in channelTypes)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(channelType.ChannelType) && gauge.Pressures.ContainsKey(channelType.ChannelType))
                    {
                        ChannelInfoStruct ch = new ChannelInfoStruct();
                        ch.ID = UpdateID();
                        ch.SN = (int)channelType.ChannelType;
                        ch.RecordID = record.RecordID;
                        ch.ChannelName = $"{channelType.ChannelType}";
                        ch.Down = gauge.RangeLow;
                        ch.Up = gauge.RangeHigh;
                        ch.Unit = gauge.Pressures[channelType.ChannelType].Unit.Symbol;
                        // Dictionary.Add throws if the same channel type appears twice. The catch
                        // then logs the error and returns the entries built so far.
                        ent.Add(channelType.ChannelType, ch);
                    }
                }
                var channelTypesT = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var channelType in channelTypesT)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(channelType.ChannelType) && gauge.Temperatures.ContainsKey(channelType.ChannelType))
                    {
                        ChannelInfoStruct ch = new ChannelInfoStruct();
                        ch.ID = UpdateID();
                        ch.SN = (int)channelType.ChannelType;
                        ch.RecordID = record.RecordID;
                        ch.ChannelName = $"{channelType.ChannelType}";
                        ch.Down = gauge.RangeLow;
                        ch.Up = gauge.RangeHigh;
                        ch.Unit = gauge.Temperatures[channelType.ChannelType].Unit.Symbol;
                        ent.Add(channelType.ChannelType, ch);
                    }
                }
                var channelTypesE = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.E);
                foreach (var channelType in channelTypesE)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(channelType.ChannelType) && gauge.Electricitys.ContainsKey(channelType.ChannelType))
                    {
                        ChannelInfoStruct ch = new ChannelInfoStruct();
                        ch.ID = UpdateID();
                        ch.SN = (int)channelType.ChannelType;
                        ch.RecordID = record.RecordID;
                        ch.ChannelName = $"{channelType.ChannelType}";
                        ch.Down = gauge.RangeLow;
                        ch.Up = gauge.RangeHigh;
                        ch.Unit = gauge.Electricitys[channelType.ChannelType].Unit.Symbol;
                        ent.Add(channelType.ChannelType, ch);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return ent;
        }

        /// <summary>
        /// 转换为Channel Data关联数据
        /// </summary>
        /// <param name="gauge"></param>
        /// <returns></returns>
        public override List<ChannelDataStruct> ConvertToChannelData(Model.Gauge gauge)
        {
            List<ChannelDataStruct> ent = new List<ChannelDataStruct>();
            // All rows built in this call share one collect time, taken once at the start.
            DateTime dateTime = DateTime.Now;
            // The info IDs come from the picker that belongs to the gauge's own meter control.
            // That picker's ChannelInfos is the map filled by Log.
            var meter = gauge.MeterControl as UcMeterDPCEX_PTR;
            var dataPicker = (DataPickerDPCEX_PTR) meter.DataPickerInstance;
            try
            {
                var channelTypes = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var channelType in channelTypes)
                {
                    if  (this.MeterControl.DicChartPoints.ContainsKey(channelType.ChannelType) && gauge.Pressures.ContainsKey(channelType.ChannelType) && dataPicker.ChannelInfos.ContainsKey(channelType.ChannelType))
                    {
                        ChannelDataStruct ch = new ChannelDataStruct();
                        ch.ID = UpdateID();
                        // Only channels that Log() put into ChannelInfos are written; a channel
                        // with no info row is skipped and the other channels are still handled.
                        ch.ChannelInfoID = dataPicker.ChannelInfos[channelType.ChannelType].ID;
                        ch.ChannelValue = gauge.Pressures[channelType.ChannelType].Value;
                        ch.CollectTime = dateTime;
                        ent.Add(ch);
                    }
                }
                // Temperature and electrical channels follow the same three-way check as pressure
                // and read from their own maps.
                var channelTypesT = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var channelType in channelTypesT)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(channelType.ChannelType) && gauge.Temperatures.ContainsKey(channelType.ChannelType) && dataPicker.ChannelInfos.ContainsKey(channelType.ChannelType))
                    {
                        ChannelDataStruct ch = new ChannelDataStruct();
                        ch.ID = UpdateID();
                        ch.ChannelInfoID = dataPicker.ChannelInfos[channelType.ChannelType].ID;
                        ch.ChannelValue = gauge.Temperatures[channelType.ChannelType].Value;
                        ch.CollectTime = dateTime;
                        ent.Add(ch);
                    }
                }
                var channelTypesE = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.E);
                foreach (var channelType in channelTypesE)
                {
                    if (this.MeterControl.DicChartPoints.ContainsKey(channelType.ChannelType) && gauge.Electricitys.ContainsKey(channelType.ChannelType) && dataPicker.ChannelInfos.ContainsKey(channelType.ChannelType))
                    {
                        ChannelDataStruct ch = new ChannelDataStruct();
                        ch.ID = UpdateID();
                        ch.ChannelInfoID = dataPicker.ChannelInfos[channelType.ChannelType].ID;
                        ch.ChannelValue = gauge.Electricitys[channelType.ChannelType].Value;
                        ch.CollectTime = dateTime;
                        ent.Add(ch);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            // On an exception, the rows built so far are returned and the error is logged.
            return ent;
        }
    }
}
