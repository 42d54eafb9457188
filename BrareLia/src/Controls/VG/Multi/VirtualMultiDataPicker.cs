  /*
   * Feeds a virtual multi-channel meter. Instead of reading a device, each cycle copies the
   * RealValue and RealUnit of the meter's child gauges into the meter's pressure, temperature and
   * humidity dictionaries. CycleReadMeasure loops through PauseOrDelay, UpdateMeasureValue,
   * AdjustLogic and OfflineToOnline, then saves and displays the sample. The loop runs until
   * Running is false or the meter control is disposed. Log has to run before samples can be tied
   * to a record. In the non-leak case it writes a LogIIRecord and one channel-info row per
   * selected channel, kept in ChannelInfos so that ConvertToChannelData can link each value to its
   * channel.
   */
  using System;
using System.Collections.Generic;
using System.Linq;
using BrareLia.BizLogic;
using BrareLia.IOComm;

using BrareLia.Model;
using System.Data;
namespace BrareLia.Controls.VG.Multi
{
    public class VirtualMultiDataPicker : MultiDataPickerBase
    {
        #region 其他参数

        /// <summary>
        /// The constructor points WriteDelegate at AsyncWrite, so callers can take a buffered row
        /// through the delegate.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        public AsyncWriteDelegate WriteDelegate { get; set; }
        #endregion
        #region 属性

        /// <summary>
        /// Each picker has its own lock object, created with the instance.
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();

        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();

        public override BufferPressureData LastLogData { get; set; }

        public override BufferPressureData LastPickData { get; set; }

        /// <summary>
        /// Stays null until Log runs its non-leak branch. Until then the lookups in
        /// ConvertToChannelData throw inside its try, so it returns an empty list.
        /// </summary>
        public Dictionary<LogIIChannelType, BrareLia.Base.ChannelInfoStruct> ChannelInfos { get; set; }

        public VirtualMultiUcMeter MeterControl { get; set; }

        private object locker = new object();



        #endregion

        #region 构造函数

        /// <summary>
        /// Keeps the meter control whose MeterInfo, gauges and channel selection every other method
        /// reads and writes.
        /// </summary>
        public VirtualMultiDataPicker(VirtualMultiUcMeter meter)
        {
            this.MeterControl = meter;
            this.WriteDelegate = AsyncWrite;
        }
        #endregion

        #region 事件处理

        /// <summary>
        /// Every connection check marks the meter online, whatever the event arguments hold.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            MeterControl.MeterInfo.Status = MeterStatus.Online;
        }

        #endregion

        #region 中间事务处理

        /// <summary>
        /// (中间事务) Log
        /// </summary>
        public override void Log()
        {
            try
            {
                // 记录开始采集的实际
                this.StartLogDateTime = DateTime.Now;
                // Count and MeasureID restart at zero so that a new record numbers its samples
                // from the start.
                this.Count = 0;
                this.MeasureID = 0;
                Gauge gauge = this.MeterControl.MeterInfo;
                // The SN, an underscore, then the start time to the millisecond. For example, SN
                // "A1" gives "A1_" followed by 17 digits.
                this.RecordID = this.MeterControl.MeterInfo.SN + "_" + this.StartLogDateTime.ToString("yyyyMMddHHmmssfff");
                // The interval is stored as total seconds as text: 1 h 2 min 3 s gives 3600 + 120
                // + 3 = "3723".
                string collectInterval = (CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60 + CollectSetting.IntervalSeconds).ToString();
                string pressureColor = string.Empty;
                string temperatureColor = string.Empty;
                // A leak test writes a LeakModel with progress, result, UUT info and settings
                // instead of a LogIIRecord. ChannelInfos is then left as it was.
                if (MeterControl.IsLeakTest)
                {
                    Leak.LeakModel leakModel = new Leak.LeakModel();
                    leakModel.ID = RecordID;

                    // Every time field starts at the log start and both values start empty, so the
                    // record exists before any leak phase is measured.
                    Leak.LeakProgressData progress = new Leak.LeakProgressData()
                    {
                        ID = Guid.NewGuid().ToString("N"),
                        LeakModel_ID = leakModel.ID,
                        LogStartTime = StartLogDateTime,
                        LogEndTime = StartLogDateTime,
                        LeakStartTime = StartLogDateTime,
                        LeakEndTime = StartLogDateTime,
                        StartValue = ""

                        ,
                        EndValue = ""

                        ,
                        WaitTimeS = 0
                    };

                    leakModel.ProgressData = progress;

                    Leak.LeakResultData result = new Leak.LeakResultData()
                    {
                        ID = Guid.NewGuid().ToString("N"),
                        LeakModel_ID = leakModel.ID,
                        Leakage = null,
                        LeakRate = null
                    };
                    leakModel.ResultData = result;

                    var uutInfo = MeterControl.LeakUUTInfo;
                    // The UUT info and the settings each get a fresh GUID and are linked to this
                    // record through LeakModel_ID.
                    uutInfo.ID = Guid.NewGuid().ToString("N");
                    uutInfo.LeakModel_ID = leakModel.ID;
                    leakModel.UUTInfo = uutInfo;

                    var setting = MeterControl.LeakSetting;
                    setting.ID = Guid.NewGuid().ToString("N");
                    setting.LeakModel_ID = leakModel.ID;
                    leakModel.Setting = setting;

                    // The whole leak model, with its four parts, is handed to CreateRecord in one
                    // call.
                    Leak.LeakDBHelper.CreateRecord(leakModel);
                }
                else
                {
                    // A name given beforehand is kept. Otherwise the name is the gauge type plus
                    // the current time, such as "<type>_" followed by yyyy-MM-dd_HH-mm-ss.
                    if (string.IsNullOrEmpty(RecordName))
                    {
                        RecordName = gauge.GaugeType + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                    }
                    // StartDateTime is the collection start set by Start, while RecordID uses this
                    // call's StartLogDateTime. Min, average and max all begin at the current real
                    // value, and the range bounds are turned into doubles by parsing their text.
                    LogIIRecord record = new LogIIRecord()
                    {
                        RecordID = RecordID,
                        RecordName = RecordName,
                        StartDateTime = StartDateTime,
                        CollectInterval = collectInterval,
                        PressureColor = pressureColor,
                        TemperatureColor = temperatureColor,
                        SerialNumber = MeterControl.MeterInfo.SN,
                        Model = GaugeType.VirtualMulti.ToString(),
                        IsUpload = "0",
                        RangeUp = double.Parse(MeterControl.MeterInfo.RangeHigh.ToString()),
                        RangeDown = double.Parse(MeterControl.MeterInfo.RangeLow.ToString()),
                        RangeUnit = MeterControl.MeterInfo.RangeUnit,
                        Range = MeterControl.MeterInfo.Range.ToString(),
                        MinValue = MeterControl.MeterInfo.RealValue.ToString(),
                        AvgValue = MeterControl.MeterInfo.RealValue.ToString(),
                        MaxValue = MeterControl.MeterInfo.RealValue.ToString(),
                        RealUnit = MeterControl.MeterInfo.TargetUnit

                    };
                    bool successfulRecord = BrareLia.DataAccess.LogIIRecord.Instance.Add(record);
                    //产生新通道信息
                    ChannelInfos = ConvertToChannelInfo(gauge, record);
                    // Starts true and is ANDed with each insert. Because && short-circuits, after
                    // the first failed Add the later channels are not inserted.
                    bool successfulCannel = true;
                    foreach (KeyValuePair<LogIIChannelType, Base.ChannelInfoStruct> dr in ChannelInfos)
                    {
                        BizLogic.ADT760ChannelInfo dt = new BizLogic.ADT760ChannelInfo()
                        {
                            ChannelName = dr.Value.ChannelName,
                            RecordID = RecordID,
                            Unit = dr.Value.Unit,
                            ID = dr.Value.ID,
                            Down = dr.Value.Down,
                            SN = dr.Value.SN,
                            Up = dr.Value.Up
                        };
                        successfulCannel = successfulCannel && BrareLia.DataAccess.ADT760ChannelInfo.Instance.Add(dt);
                    }
                    // If the record or any channel row failed to save, the meter control is told
                    // the log flag is now false.
                    if (!(successfulRecord && successfulCannel))
                    {
                        MeterControl.OnLogFlagChanging(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller gets no return value or exception, so a
                // failed Log shows only through the flag change above.
                LogWrapper.Exception(ex);
            }
        }

        #endregion

        #region 多通道采集数据的中间函数

        /// <summary>
        /// 多通道采集数据准备工作1，开启1秒的采集线程
        /// </summary>
        public override void Start()
        {
            LogWrapper.Info("Start collecting data......");
            // A live collection thread or a set Running flag means collection is already going, so
            // nothing new is started.
            if (this.CollectDataThread != null)
            {
                if (CollectDataThread.IsAlive)
                {
                    return;
                }
            }
            if (this.Running)
            {
                return;
            }
            this.StartReadingValue();
            // StartDateTime is set after reading starts. DisplayMeasureChar measures elapsed
            // seconds from it, and Log copies it into the record.
            this.StartDateTime = DateTime.Now;
        }

        /// <summary>
        /// 停止采集数据
        /// </summary>
        public override bool Stop()
        {
            try
            {
                LogWrapper.Info("Stop collecting data......");

                // Only logs and reports success. Running is not cleared here, and the loop ends
                // only when Running is false or the meter control is disposed.
                bool success = true;
                return success;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        #endregion

        #region 多通道采集数据的低级函数

        /// <summary>
        /// (低级函数) 读取各通道测量值，把读数结果存储到数据字典 PressureDict,TemperatureDict 之中
        /// </summary>
        public override void ReadMeasure()
        {
            try
            {
                LogWrapper.Info("ReadMeasure:START...");
                // Running must be true before the loop starts, or its first check returns at once.
                // IsStop stays false while the loop runs and turns true once it has returned.
                this.Running = true;
                this.IsStop = false;
                this.CycleReadMeasure();
                DeviceChange();
                this.IsStop = true;
                LogWrapper.Info("ReadMeasure:END...");
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        public override void ModifyBaudRate()
        {
            // The virtual meter has no serial link, so a baud-rate change only clears the flag,
            // and the loop does not call this again.
            baudrateChanged = false;

        }

        #region 数据采集所需函数
        public override void Dispose()
        {
            base.Dispose();

        }
        public override void CycleReadMeasure()
        {
            while (true)
            {
                try
                {
                    // Checked first, so a closed meter ends the thread before any delay or value
                    // access.
                    if (MeterControl.IsDisposed)
                    {
                        return;
                    }
                    // The delay comes before the Running check, so a stop requested during the
                    // delay is seen in the same pass.
                    PauseOrDelay();

                    if (!this.Running)
                    {
                        return;
                    }

                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }

                    bool isExist = UpdateMeasureValue(true);

                    ////1.判断是否已经暂停（MeterControl是否更改量程显示）
                    if (MeterControl.Waitting)
                    {
                        System.Threading.Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }

                    // 2. 数据处理
                    if (!AdjustLogic())
                        continue;
                    if (!OfflineToOnline())
                        continue;

                    // 3. 存储当前的数据
                    SaveMeasureValue();
                    DisplayMeasureChar();

                }
                catch (Exception ex)
                {
                    // Any error marks the meter offline and is logged. The loop then goes on to
                    // the next pass unless the control has been disposed.
                    if (MeterControl != null)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }
                    LogWrapper.Exception(ex);
                    if (MeterControl != null)
                    {
                        if (MeterControl.IsDisposed)
                        {
                            return;
                        }
                    }

                }
            }

        }


        public override bool UpdateMeasureValue(bool isExist)
        {
            if (!isExist)
                return false;
            try
            {
                System.Collections.Generic.Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit> UnitDict = new System.Collections.Generic.Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit>();
                List<KeyValuePair<string, Gauge>> gauges = MeterControl.Gauges.ToList<KeyValuePair<string, Gauge>>();
                for (int i = 0; i < gauges.Count; i++)
                {
                    // Gauges map to channels by position: the first gauge in enumeration order
                    // becomes VG1, the second VG2. A name missing from LogIIChannelType is
                    // skipped.
                    if (Enum.TryParse($"VG{i + 1}", out LogIIChannelType channelType))
                    {
                        UnitDict.Add(channelType, new Selbera.Comm.Data.Common.ValueAndUnit(gauges[i].Value.RealValue, gauges[i].Value.RealUnit));
                    }
                }

                // All three dictionaries are cleared first, so a channel unchecked since the last
                // pass or without a gauge value disappears from MeterInfo.
                MeterControl.MeterInfo.Pressures.Clear();
                MeterControl.MeterInfo.Temperatures.Clear();
                MeterControl.MeterInfo.Humiditys.Clear();
                var vacuumPressure = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var pressure in vacuumPressure)
                {
                    if (UnitDict.ContainsKey(pressure.ChannelType))
                    {
                        // Each checked pressure channel gets the gauge value with its unit text
                        // parsed. A parse error lands in the catch, leaving the dictionaries only
                        // partly filled.
                        MeterControl.MeterInfo.Pressures[pressure.ChannelType] = new Selbera.Domain.Mechanics.Pressure(UnitDict[pressure.ChannelType].Value, Selbera.Domain.Unit.Parse(UnitDict[pressure.ChannelType].Unit));
                    }
                }
                var vacuumTemperature = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var temperature in vacuumTemperature)
                {
                    if (UnitDict.ContainsKey(temperature.ChannelType))
                    {
                        MeterControl.MeterInfo.Temperatures[temperature.ChannelType] = new Selbera.Domain.PhysicalQuantity(UnitDict[temperature.ChannelType].Value, Selbera.Domain.Unit.Parse(UnitDict[temperature.ChannelType].Unit));
                    }
                }
                var vacuumHumidity = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.H);
                foreach (var Humidity in vacuumHumidity)
                {
                    if (UnitDict.ContainsKey(Humidity.ChannelType))
                    {
                        MeterControl.MeterInfo.Humiditys[Humidity.ChannelType] = new Selbera.Domain.Thermology.Humidity(UnitDict[Humidity.ChannelType].Value, Selbera.Domain.Unit.Parse(UnitDict[Humidity.ChannelType].Unit));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Returns false after logging; the loop ignores the result and lets AdjustLogic
                // judge the dictionaries.
                LogWrapper.Exception(ex);
                return false;
            }
        }

        public override void PauseOrDelay()
        {
            // The seed is the current millisecond squared, in 0..998001, and only varies the sleep
            // lengths below.
            Random r = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            if (MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                // Offline: ten sleeps of 40 to 49 ms, 400 to 490 ms in all, each skipped once
                // Running is false.
                for (int i = 0; i < 10; i++)
                {
                    if (!this.Running)//当暂停的时候这样子暂停超过0.5秒也会提结束
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(r.Next(40, 50));
                }
            }
            else if (!MeterControl.LogFlag)
            {
                // Online but not logging: four sleeps of 25 to 49 ms, 100 to 196 ms in all.
                for (int i = 0; i < 4; i++)
                {
                    if (!this.Running)//当暂停的时候这样子暂停超过0.5秒也会提结束
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(r.Next(25, 50));
                }
            }
            else if (MeterControl.LogFlag && (double)CollectSetting.TotalIntervalSeconds >= 1)
            {
                // Logging with an interval of at least 1 s: four sleeps of 20 to 29 ms, 80 to 116
                // ms. With a shorter interval this method adds no delay.
                for (int i = 0; i < 4; i++)
                {
                    if (!this.Running)//当暂停的时候这样子暂停超过0.5秒也会提结束
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(r.Next(20, 30));
                }
            }
        }


        public override bool AdjustLogic()
        {
            // With no pressure, temperature or humidity at all, NoValueTimes rises by two per
            // pass, the no-value display is shown and the meter goes offline.
            if ((MeterControl.MeterInfo.Pressures.Count == 0) && (MeterControl.MeterInfo.Temperatures.Count == 0) && (MeterControl.MeterInfo.Humiditys.Count == 0))//没有压力和温度
            {
                MeterControl.MeterInfo.NoValueTimes++;
                MeterControl.SetNoValueShow();
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                MeterControl.MeterInfo.NoValueTimes++;
                return false;
            }
            else
            {
                this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                // Any value brings the meter back online and resets the no-value counter.
                this.MeterControl.MeterInfo.NoValueTimes = 0;
                return true;
            }
        }


        public override bool OfflineToOnline()
        {
            // An offline meter is switched online and the caller skips that pass; the next pass
            // goes through.
            if (this.MeterControl.MeterInfo.Status == MeterStatus.Offline)
            {
                this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                return false;
            }
            return true;
        }

        public override bool ReCollectData()
        {

            // Always reports success and does nothing else.
            return true;

        }

        public override void SaveMeasureValue()
        {
            // Hands the base save routine the current MeterInfo and LogFlag, with false as the
            // last argument.
            this.SaveMultiMeasureValue(MeterControl.MeterInfo, MeterControl.LogFlag, false);
        }
        public override void DisplayMeasureChar()
        {
            Random r = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            // Adds a 10 to 19 ms pause on every pass, on top of PauseOrDelay.
            System.Threading.Thread.Sleep(r.Next(10, 20));
            if (this.MeterControl.IsRecollect)
            {
                // A pending recollect restarts the sample count at zero and clears the request, so
                // it takes effect once.
                this.Count = 0;
                this.MeterControl.IsRecollect = false;
            }
            double totalSeconds = (DateTime.Now - this.StartDateTime).TotalSeconds;
            this.MeterControl.UpdateUI(true, false, false, this.Count, totalSeconds, this.MeterControl.MeterInfo);
            // The UI gets the count before the increment, so the first display after a start or
            // recollect shows 0.
            this.Count++;
        }
        public override bool ReplaceMeter(string serialNumber)
        {
            try
            {
                // Logging is switched off before the device is swapped, so no sample is written
                // under the old serial number.
                MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.GaugeType = DeviceTypeEnum.VirtualMulti.ToString();
                int retry = 0;
                // Sleeps at least once and checks Range after each 20 ms sleep. The retry counter
                // allows at most four sleeps, about 80 ms, before going on with Range still empty.
                do
                {
                    if (retry > 3)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(20);
                    retry++;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));

                // The meter is set online and recollected whether or not Range was filled by then.
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.ReCollect();
                MeterControl.SelectMe();
                return true;
            }
            catch (Exception ex)
            {
                // On error the meter is left offline and false is returned after logging.
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                LogWrapper.Exception(ex);
                return false;
            }
        }
        public override void DeviceChange()
        {

        }
        public override BufferPressureData GetData(DateTime current)
        {
            // Gauge type, record name and unit are fixed placeholders. Only the record ID, measure
            // ID, target unit and time are real.
            string gaugeType = "---";
            string recordName = "---";
            string unit = "---";
            var row = new BufferPressureData(RecordID, MeasureID, gaugeType, MeterControl.MeterInfo.TargetUnit, recordName, current,  gaugeType, recordName, unit);
            // Marks rows taken during a leak test so they can be told apart from ordinary log
            // rows.
            if (this.MeterControl.IsLeakTest)
                row.IsLeakData = true;
            return row;
        }
        /// <summary>
        /// 产生记录的通道记录
        /// </summary>
        /// <param name="gauge"></param>
        /// <param name="record"></param>
        /// <returns></returns>
        public override Dictionary<LogIIChannelType, Base.ChannelInfoStruct> ConvertToChannelInfo(Gauge gauge, LogIIRecord record)
        {
            Dictionary<LogIIChannelType, Base.ChannelInfoStruct> dicChannel = new Dictionary<LogIIChannelType, Base.ChannelInfoStruct>();
            try
            {
                
                var vacuumPressure = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var pressure in vacuumPressure)
                {
                    // A channel needs three things: it is checked, it has chart points, and the
                    // gauge has a value for it. Its unit symbol comes from that value.
                    if (MeterControl.DicChartPoints.ContainsKey(pressure.ChannelType) && gauge.Pressures.ContainsKey(pressure.ChannelType))
                    {
                        var channelInfo = new Base.ChannelInfoStruct()
                        {
                            ID = UpdateID(),
                            SN = (int)pressure.ChannelType,
                            RecordID = record.RecordID,
                            ChannelName = pressure.Text??"",
                            Down = gauge.RangeLow,
                            Up = gauge.RangeHigh,
                            Unit = gauge.Pressures[pressure.ChannelType].Unit.Symbol
                        };
                        // A channel type selected twice makes Add throw. The catch logs it and the
                        // method returns the entries built so far.
                        dicChannel.Add(pressure.ChannelType, channelInfo);
                    }
                }
                var vacuumTemperature = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var temperature in vacuumTemperature)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(temperature.ChannelType)&&gauge.Temperatures.ContainsKey(temperature.ChannelType))
                    {
                        var channelInfo = new Base.ChannelInfoStruct()
                        {
                            ID = UpdateID(),
                            SN = (int)temperature.ChannelType,
                            RecordID = record.RecordID,
                            ChannelName = string.Format("{0}", temperature.ChannelType),
                            Down = gauge.RangeLow,
                            Up = gauge.RangeHigh,
                            Unit = gauge.Temperatures[temperature.ChannelType].Unit.Symbol
                        };
                        dicChannel.Add(temperature.ChannelType, channelInfo);
                    }
                }
                var vacuumHumidity = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.H);
                foreach (var humidity in vacuumHumidity)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(humidity.ChannelType)&&gauge.Humiditys.ContainsKey(humidity.ChannelType))
                    {
                        var channelInfo = new Base.ChannelInfoStruct()
                        {
                            ID = UpdateID(),
                            SN = (int)humidity.ChannelType,
                            RecordID = record.RecordID,
                            ChannelName = string.Format("{0}", humidity.ChannelType),
                            Down = gauge.RangeLow,
                            Up = gauge.RangeHigh,
                            Unit = gauge.Humiditys[humidity.ChannelType].Unit.Symbol
                        };
                        dicChannel.Add(humidity.ChannelType, channelInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return dicChannel;
        }
        public override List<Base.ChannelDataStruct> ConvertToChannelData(Gauge gauge, DateTime dateTime)
        {
            List<Base.ChannelDataStruct> deivces = new List<Base.ChannelDataStruct>();
            // The cast and the picker lookup run before the try, so a gauge whose meter control is
            // not a VirtualMultiUcMeter fails in the caller rather than being logged here.
            VirtualMultiUcMeter multi = gauge.MeterControl as VirtualMultiUcMeter;
            VirtualMultiDataPicker dataPicker = (VirtualMultiDataPicker)multi.DataPickerInstance;
            try
            {
                var vacuumPressure = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var pressure in vacuumPressure)
                {
                    // The channel selection comes from this picker's meter, but the channel IDs
                    // come from the gauge's own picker. A channel without an entry from Log is
                    // skipped.
                    if (MeterControl.DicChartPoints.ContainsKey(pressure.ChannelType) && gauge.Pressures.ContainsKey(pressure.ChannelType) && dataPicker.ChannelInfos.ContainsKey(pressure.ChannelType))
                    {
                        // Each value gets a new ID, points at its channel-info row and carries the
                        // shared collection time passed in.
                        var channelData = new BrareLia.Base.ChannelDataStruct()
                        {
                            ID = UpdateID(),
                            ChannelInfoID = dataPicker.ChannelInfos[pressure.ChannelType].ID,
                            ChannelValue = gauge.Pressures[pressure.ChannelType].Value,
                            CollectTime = dateTime
                        };
                        deivces.Add(channelData);
                    }
                }
                var vacuumTemperature = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var temperature in vacuumTemperature)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(temperature.ChannelType) && gauge.Temperatures.ContainsKey(temperature.ChannelType) && dataPicker.ChannelInfos.ContainsKey(temperature.ChannelType))
                    {
                        var channelData = new BrareLia.Base.ChannelDataStruct()
                        {
                            ID = UpdateID(),
                            ChannelInfoID = dataPicker.ChannelInfos[temperature.ChannelType].ID,
                            ChannelValue = gauge.Temperatures[temperature.ChannelType].Value,
                            CollectTime = dateTime
                        };
                        deivces.Add(channelData);
                    }
                }
                var vacuumHumidity = MeterControl.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.H);
                foreach (var humidity in vacuumHumidity)
                {
                    if (MeterControl.DicChartPoints.ContainsKey(humidity.ChannelType)&&gauge.Humiditys.ContainsKey(humidity.ChannelType) && dataPicker.ChannelInfos.ContainsKey(humidity.ChannelType))
                    {
                        var channelData = new BrareLia.Base.ChannelDataStruct()
                        {
                            ID = UpdateID(),
                            ChannelInfoID = dataPicker.ChannelInfos[humidity.ChannelType].ID,
                            ChannelValue = gauge.Humiditys[humidity.ChannelType].Value,
                            CollectTime = dateTime
                        };
                        deivces.Add(channelData);
                    }
                }
                
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            // Returns the rows built so far; after an error that may be fewer than the selected
            // channels, or none.
            return deivces;

        }

        #endregion

        #endregion

    }
}
