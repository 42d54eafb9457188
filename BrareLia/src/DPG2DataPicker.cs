/*
 * Reads pressure, temperature and atmospheric pressure from a DPG2 serial meter on a background
 * thread, logs the readings and pushes them to the meter's UI control. Start launches ReadPressure
 * on that thread. ReadPressure opens the port, blocks in AdvanceReadMeasure until a first usable
 * reading arrives, then loops in CycleReadMeasure until Running is cleared or the control is
 * disposed. Each cycle reads, validates, reconnects, handles unit changes, saves and displays, and
 * the stages share the "value:unit" strings held in fields. Logged rows go into BufferPressureRows
 * under BufferLockObject and are drained by SyncReadBuffer. Stop clears Running and waits for
 * ReadPressure to set IsStop.
 */
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrareLia.Model;
using Selbera.Comm.Core;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.DPG2;
using Selbera.Domain.Thermology;
using Selbera.Domain.DataProcessing;
using BrareLia.IOComm;
using BrareLia.Leak;
using System.Collections.Concurrent;
using BrareLia.Module;

namespace BrareLia
{
    /// <summary>
    /// 从串口中读取数据的类,
    /// 因为有异步读取方法，考虑了线程安全
    /// </summary>
    public class DPG2DataPicker:MultiDataPickerBase
    {
        #region constructor

        /// <summary>
        /// 从指定串口中读取数据，异步读写串口
        /// </summary>
        /// <param name="meter">设备表</param>
        public DPG2DataPicker(UcMeterDPG2 meter)
        {
            this.IsRecordName = true;

            // Running false and IsStop true mark the picker idle: Start only launches a thread
            // while Running is false, and Stop waits for IsStop to become true.
            this.Running = false;

            this.IsStop = true;

            // The meter's MachineInstance must be a DPG2Machine; the as-cast otherwise yields null
            // and the event binding on the next line throws.
            this.MachineInstance = meter.MeterInfo.MachineInstance as DPG2Machine;

            //绑定串口检查连接事件
            this.MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);

            this.MeterControl = meter;
        }
        #endregion

        #region AsyncWite
        /// <summary>
        /// WriteDelegate is assigned in ReadPressure and started with BeginInvoke in
        /// SaveMeasureValue, so each logged row is added to the buffer off the reading loop.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        public AsyncWriteDelegate WriteDelegate { get; set; }
        #endregion


        //串口检查连接事件
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            // When there is no comm instance the handler leaves the meter status unchanged;
            // otherwise the status follows the port's IsOpen state.
            if (this.MachineInstance.DeviceInstance.CommInstance != null)
            {
                //检查成功
                if (this.MachineInstance.DeviceInstance.CommInstance.IsOpen)
                {
                    this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                }
                else //检查失败，设备掉线，关闭
                {
                    this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    // On the offline branch the port is also closed, so it has to be opened again
                    // before reads can succeed.
                    this.MachineInstance.DeviceInstance.CommInstance.Close();
                }
            }
        }

        /// <summary>
        /// 开始读取
        /// </summary>
        public override void ReadPressure()
        {
            // Runs on CollectDataThread and blocks for the picker's whole life: it opens the port,
            // waits for a first valid value, runs the cycle loop until stopped, then calls
            // DeviceChange.
            LogWrapper.Debug("ReadPressure:START");
            this.Running = true;
            this.IsStop = false;
            // Count is the sample index passed to UpdateUI for the charts, so a new run starts its
            // charts from zero.
            this.Count = 0;
            // AdvanceReadMeasure's exit condition reads pressureGauge.Status, so the gauge must be
            // captured before that loop starts.
            this.pressureGauge = this.MeterControl.MeterInfo;


            // Does the same work as AsyncWrite. Taking BufferLockObject keeps SyncReadBuffer from
            // copying and clearing the list while a row is being added.
            this.WriteDelegate = (BufferPressureData data) =>
            {
                lock (this.BufferLockObject)
                {
                    BufferPressureRows.Add(data);
                }
            };

            this.MachineInstance.Open(MeterControl.MeterInfo.PortName);
            this.AdvanceReadMeasure();
            this.CycleReadMeasure();
            this.DeviceChange();
            // IsStop becomes true only after the cycle loop and DeviceChange have returned; Stop
            // polls this flag to know the thread has finished.
            this.IsStop = true;
            LogWrapper.Debug("ReadPressure:END");
        }

        #region DPG2独有属性
        /// <summary>
        /// Set by AdjustLogic once invalid readings exceed the retry count and cleared by
        /// OfflineToOnline; while true, PauseOrDelay uses its slower delay branch.
        /// </summary>
        public bool meterOffline = false;
        /// <summary>
        /// Counts invalid readings in AdjustLogic and is reset to zero when a reading passes the
        /// checks; it is compared with GlobalParameters.GetTryCount().
        /// </summary>
        public int NoValueTimes = 0;
        /// <summary>
        /// Incremented once per DisplayMeasureChar call, so it counts display passes rather than
        /// elapsed seconds.
        /// </summary>
        public int readSeconds = 0;
        /// <summary>
        /// Refreshed every cycle from the main form; when exactly one device is online,
        /// DisplayMeasureChar halves the chart refresh intervals.
        /// </summary>
        public int onlineCounts = 0;
        /// <summary>
        /// Holds the latest reading as number text and display unit joined by a colon, for example
        /// "12.5:kPa"; AdjustLogic splits it on ':' and temperature and atmosphere use the same
        /// format.
        /// </summary>
        public string pressure;
        public string temperature;
        public string atmosphere;
        public string electricity;
        public bool BaudrateChanged { get; set; } = false;
        /// <summary>
        /// Split of pressure filled by AdjustLogic: index 0 is the number text and index 1 the unit
        /// text. ReCollectData reads index 1, so it depends on AdjustLogic having run earlier in
        /// the same cycle.
        /// </summary>
        public List<string> pressureData = new List<string>();
        /// <summary>
        /// The seed is the current millisecond squared, between 0 and 998001; the generator
        /// supplies the jittered delays in PauseOrDelay and DisplayMeasureChar.
        /// </summary>
        public Random rand = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
        /// <summary>
        /// These four timestamps throttle the UI: DisplayMeasureChar compares each with
        /// DateTime.Now to decide which parts of the display to refresh.
        /// </summary>
        public DateTime lastUpdateTextDateTime = DateTime.Now;
        public DateTime lastUpdateAllChartDateTime = DateTime.Now;
        public DateTime lastUpdateAbbrChartDateTime = DateTime.Now;
        public DateTime lastUpdateExceptionTextDateTime = DateTime.Now;
        #endregion

        #region DPG2特有Property
        /// <summary>
        /// Reassigned from MeterControl.MeterInfo at the start of every cycle, so a gauge replaced
        /// on the control is picked up on the next pass.
        /// </summary>
        public Gauge pressureGauge { get; set; }
        public DPG2Machine MachineInstance { get; set; }
        public UcMeterDPG2 MeterControl { get; set; }
        #endregion

        public override bool IsRecordAtm()
        {
            return this.MeterControl.IsRecordAtm();
        }

        /// <summary>
        /// 超前读取液晶屏数据
        /// </summary>
        public override void AdvanceReadMeasure()
        {
            // Each pass waits 20 ms and reads the device. The loop ends only when the gauge status
            // is Online and pressure holds a colon-separated value of at least two characters, or
            // when Running is cleared or the control is disposed. This method never sets Status
            // itself; in the shown code it becomes Online through the connection-check handler,
            // AdjustLogic or ReplaceMeter.
            do
            {
                if (this.Running == false || this.MeterControl.IsDisposed)
                    return;
                try
                {
                    Thread.Sleep(20);
                    PressureStruct dataResult = this.MachineInstance.ReadPressureStruct();
                    // The temperature is converted to the unit named by the "TemperatureUnit"
                    // system setting and then rounded to two decimals, so 23.456 becomes 23.46.
                    dataResult.Temperature = Temperature.ConvertTo(dataResult.Temperature, TemperatureUnit.Parse(SystemSet.Instance["TemperatureUnit"]));
                    dataResult.Temperature.Value = Math.Round(dataResult.Temperature.Value,2);
                    // The three strings are replaced only when the pressure is a number and
                    // carries a unit symbol; otherwise the previous strings are kept and the loop
                    // condition decides whether to read again.
                    if (!double.IsNaN(dataResult.Pressure.Value) && !string.IsNullOrEmpty(dataResult.Pressure.Unit.Symbol))
                    {
                        this.pressure = DataConverter.DoubleToICString(dataResult.Pressure.Value) + ":"+ dataResult.Pressure.Unit.Display;
                        this.atmosphere = DataConverter.DoubleToICString(dataResult.AtmPressure.Value)+":"+ dataResult.AtmPressure.Unit.Display;
                        this.temperature = DataConverter.DoubleToICString(dataResult.Temperature.Value) +":"+ dataResult.Temperature.Unit.Display;
                    }
                }
                catch (Exception ex)
                {
                    // Read failures are logged and the loop tries again, so a device that keeps
                    // throwing keeps this method waiting until Running is cleared.
                    LogWrapper.Exception(ex);
                }
            }
            while (!(pressureGauge.Status == MeterStatus.Online && !string.IsNullOrEmpty(this.pressure) && this.pressure.Contains(":")) || this.pressure.Length < 2);
        }

        /// <summary>
        /// 验机过程中读取液晶屏数据
        /// </summary>
        public override void CycleReadMeasure()
        {
            // The loop ends only when the control is disposed or Running is false. Each stage that
            // returns false restarts the loop, which skips saving and displaying for that cycle,
            // and the stages run in a fixed order: read, wait check, validate, reconnect, unit
            // check, save, display.
            while (true)
            {
                Thread.Sleep(10);
                this.pressureGauge = this.MeterControl.MeterInfo;
                try
                {
                    //如果设备表已删除，关闭该读数线程
                    if (this.MeterControl.IsDisposed)
                        return;
                    // The delay comes before the Running check, so a Stop issued during the delay
                    // ends the loop right after it.
                    this.PauseOrDelay();

                    if (this.Running == false)
                        return;

                    onlineCounts = MeterControl.MainForm.GetOnlineDeviceCounts();

                    //// 更改波特率
                    if (this.BaudrateChanged)
                    {
                        this.ModifyBaudRate();
                    }

                    // The device is read every cycle, including while the control is in its
                    // waiting state.
                    bool exist = this.UpdateMeasureValue(true);
                    // While the control is waiting, the fresh reading is kept in the fields but
                    // not validated, saved or shown, and an extra 50 ms sleep slows the loop.
                    if (this.MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }

                    // AdjustLogic returns false for a malformed or non-numeric reading; by then it
                    // has already updated the no-value display and possibly marked the meter
                    // offline.
                    if (!this.AdjustLogic())
                    { 
                        continue;
                    }

                    // 离线重连
                    if (!this.OfflineToOnline())
                    { 
                        continue;
                    }

                    // 重新采集
                    if (!this.ReCollectData())
                    {
                        continue;
                    }

                    // 保存测量值
                    this.SaveMeasureValue();

                    // 采集数据
                    this.DisplayMeasureChar();
                }
                catch (Exception ex)
                {
                    //禁用该设备
                    if (MeterControl != null) MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    // Any exception in a cycle marks the meter offline first; the thread then
                    // exits only if the control has been disposed, otherwise it logs the error and
                    // keeps looping.
                    if (this.MeterControl != null && this.MeterControl.IsDisposed)
                        return;
                    LogWrapper.Exception(ex);
                }
            }
        }

        /// <summary>
        /// 读取间隔时间
        /// </summary>
        public override void PauseOrDelay()
        {
            // Exactly one branch applies; while logging with a total interval below one second,
            // none applies and this method adds no delay.
            if (meterOffline)
            {
                DelayTime(rand, 10, 40, 50);//离线检测设备是否恢复或者重新上线将会降低读取频率
            }
            else if (!this.MeterControl.LogFlag)
            {
                DelayTime(rand, 4, 25, 50);//未记录仍然默认需要较高频率以刷新界面数据
            }
            else if (this.MeterControl.LogFlag && (double)CollectSetting.TotalIntervalSeconds >= 1)
            {
                DelayTime(rand, 4, 20, 30);//记录过程中时读取不需要高频率读取数据
            }
        }

        /// <summary>
        /// Unlike AdvanceReadMeasure, a read failure here is not caught locally and falls through
        /// to the catch in CycleReadMeasure, which marks the meter offline.
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
            // With isExist false the device is not read and the stored strings are left as they
            // were.
            if (!isExist)
            {
                return false;
            }
            PressureStruct dataResult = this.MachineInstance.ReadPressureStruct();
            dataResult.Temperature = Temperature.ConvertTo(dataResult.Temperature, TemperatureUnit.Parse(SystemSet.Instance["TemperatureUnit"]));
            dataResult.Temperature.Value = Math.Round(dataResult.Temperature.Value, 2);

            // A NaN pressure leaves all three strings unchanged, so the previous reading is
            // validated and shown again this cycle.
            if (!double.IsNaN(dataResult.Pressure.Value))
            {
                if (!double.IsNaN(dataResult.Pressure.Value) && !string.IsNullOrEmpty(dataResult.Pressure.Unit.Symbol))
                {
                    this.pressure = DataConverter.DoubleToICString(dataResult.Pressure.Value) + ":" + dataResult.Pressure.Unit.Display;
                    this.atmosphere = DataConverter.DoubleToICString(dataResult.AtmPressure.Value) + ":" + dataResult.AtmPressure.Unit.Display;
                    this.temperature = DataConverter.DoubleToICString(dataResult.Temperature.Value) + ":" + dataResult.Temperature.Unit.Display;
                }
                else
                {
                    // A numeric pressure without a unit symbol clears all three strings, which
                    // AdjustLogic then counts as a no-value reading.
                    this.temperature = this.atmosphere = this.pressure = string.Empty;
                }
            }
            return true;
        }

        public override bool AdjustLogic()
        {
            // Format check: the text must be non-empty and split on ':' into at least two parts.
            // For example, with GetTryCount() returning 3, the fourth consecutive failure here
            // blanks the gauge's live values, sets the meter Offline and raises meterOffline;
            // every failure returns false so the cycle skips saving and displaying.
            if (string.IsNullOrEmpty(this.pressure) || !this.pressure.Contains(":") || this.pressure.Split(':').Length < 2)
            {
                this.NoValueTimes++;
                this.MeterControl.SetNoValueShow();
                LogWrapper.Debug(MeterControl.MeterInfo.SN + "_" + this.NoValueTimes.ToString());
                if (this.NoValueTimes > GlobalParameters.GetTryCount())
                {
                    this.pressureGauge.RealPressure = "";
                    this.pressureGauge.RealTemperatureStr = "";
                    this.pressureGauge.RealAtm = "";
                    this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    if (this.meterOffline == false || (DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds > 0.3)
                    {
                        lastUpdateExceptionTextDateTime = DateTime.Now;
                    }
                    this.meterOffline = true;
                }
                return false;
            }
            // Reaching this point means the text has a colon-separated shape, so the meter is
            // marked Online and the counter reset before the numeric check.
            this.MeterControl.MeterInfo.Status = MeterStatus.Online;
            this.NoValueTimes = 0;
            // pressureData is filled here, before the numeric check, so it holds the split text
            // even when that check then fails.
            this.pressureData = this.pressure.Split(':').ToList<string>();
            double val = double.NaN;
            //数值或小数点位置检查
            if (pressureData[0].Length == 0 || pressureData[1].Length == 0 || !DataConverter.StringToChinaDouble(pressureData[0], ref val))
            {
                this.NoValueTimes++;
                this.MeterControl.SetNoValueShow();
                LogWrapper.Debug(MeterControl.MeterInfo.SN + "_" + this.NoValueTimes.ToString());
                if (this.NoValueTimes > GlobalParameters.GetTryCount())
                {
                    this.pressureGauge.RealPressure = this.pressure;
                    this.pressureGauge.RealTemperatureStr = this.temperature;
                    this.pressureGauge.RealAtm = this.atmosphere;
                    this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    if (this.meterOffline == false || (DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds > 0.3)
                    {
                        lastUpdateExceptionTextDateTime = DateTime.Now;
                    }
                    this.meterOffline = true;
                }
                return false;
            }
            this.MeterControl.MeterInfo.Status = MeterStatus.Online;
            this.NoValueTimes = 0;

            if (this.NoValueTimes != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 离线重连，仪器编号变化时替换仪器
        /// </summary>
        public override bool OfflineToOnline()
        {
            // Only acts while meterOffline is set. It reads the device's serial number and returns
            // false in every offline case, so the first cycle after reconnecting never saves or
            // displays.
            if (this.meterOffline)
            {
                string serialNumber = this.MachineInstance.ReadPressureCode();
                if (string.IsNullOrEmpty(serialNumber))
                {
                    // An empty serial number means the device still does not answer; meterOffline
                    // stays set and the next cycle tries again.
                    return false;
                }
                // A different serial number means another instrument is now on this port, so the
                // control is switched to it; the same number only restores the last strings on the
                // gauge.
                if (!serialNumber.Equals(this.pressureGauge.SN))
                {
                    this.ReplaceMeter(serialNumber, this.pressure);
                }
                else
                {
                    this.pressureGauge.RealPressure = this.pressure;
                    this.pressureGauge.RealTemperatureStr = this.temperature;
                    this.pressureGauge.RealAtm = this.atmosphere;
                }
                // meterOffline is cleared whichever branch ran, including when ReplaceMeter
                // returns false.
                this.meterOffline = false;
                return false;
            }
            return true;
        }

        public override bool ReCollectData()
        {
            //// 重新采集                
            if (this.pressureGauge.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
            {
                // In automatic unit mode a re-collect is triggered when the profile's SwitchedUnit
                // flag is set or when the gauge's RealUnit differs from the unit named by the
                // device's alias in pressureData[1]. The comparison ignores case, so "KPA" and
                // "kPa" count as equal.
                if (this.pressureGauge.DeviceProfile.SwitchedUnit || !this.pressureGauge.RealUnit.ToUpper().Equals(PressureConversion.ConvertUnitAliasToName(this.pressureData[1]).ToUpper()))
                {
                    this.pressureGauge.DeviceProfile.SwitchedUnit = false;
                    this.unitChanged = true;
                }
            }
            else
            {
                // In a fixed unit mode a re-collect is triggered when the gauge's TargetUnit no
                // longer matches the profile's target unit name, compared without regard to case.
                if (!this.pressureGauge.TargetUnit.ToUpper().Equals(this.pressureGauge.DeviceProfile.TargetPressureUnit.Name.ToUpper()))
                {
                    unitChanged = true;
                }
            }
            if (this.unitChanged)
            {
                // The device is read again so the gauge shows a value in the new unit before
                // ReCollect runs.
                var res = MachineInstance.ReadPressureStruct();
                pressureGauge.RealPressure = DataConverter.DoubleToICString(res.Pressure.Value) + ":" + res.Pressure.Unit.Display;
                // Only the port-info part of the UI is refreshed here, with a sample index and
                // elapsed time of zero.
                this.MeterControl.UpdateUI(true, false, false, 0, 0, this.pressureGauge);
                this.MeterControl.ReCollect();
                // The chart sample index restarts from zero and alarms are flagged for refresh;
                // returning false skips saving a row that could still carry the old unit.
                this.Count = 0;
                this.unitChanged = false;
                this.MeterControl.IsNeedRefreshAlarm = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存测量值
        /// </summary>
        public override void SaveMeasureValue()
        {
            // Rows are written only while logging. With period P = TotalIntervalSeconds ×
            // LoggingIntervalFactor, rows are kept on a grid spaced P apart from the last logged
            // row, except after a gap longer than one extra period.
            if (this.MeterControl.LogFlag)
            {
                DateTime dateTimeNow = DateTime.Now;
                // No previous logged row, after SetInitPickPara, means a new series: the first row
                // is written at once with the current time.
                if (LastLogData == null)
                {
                    this.MeasureID++;
                    BufferPressureData data = GetData(dateTimeNow);
                    this.LastPickData = data;
                    this.WriteDelegate.BeginInvoke(data, null, null);
                    this.LastLogData = data;
                }
                else
                {
                    if (this.LastLogData != null || this.LastPickData != null)
                    {
                        // dtCal is the time the next row is due, one period after the last logged
                        // row; nothing is written while now is at or before it.
                        DateTime dtCal = this.LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);
                        //当前需要离楼记录还有多久
                        if (dateTimeNow > dtCal)//需要写数据了
                        {
                            // More than two periods have passed since the last logged row, so the
                            // grid is restarted at the current time instead of back-filling missed
                            // slots.
                            if (dateTimeNow > dtCal.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                            {
                                dtCal = dateTimeNow;
                                this.MeasureID++;
                                BufferPressureData data = GetData(dtCal);
                                this.WriteDelegate.BeginInvoke(data, null, null);
                                this.LastLogData = data;
                            }
                            else
                            {
                                // Picks whichever reading lies closer to the due time. For
                                // example, with P = 1 s and the last row at 10.000 s, dtCal is
                                // 11.000 s; if the previous pick was at 10.990 s and now is 11.020
                                // s, the gaps are 0.010 s and 0.020 s, so the previous pick is
                                // cloned and stamped 11.000 s.
                                TimeSpan ts_dtCal_last = dtCal - this.LastPickData.Date;
                                TimeSpan ts_cDate_dtCal = dateTimeNow - dtCal;
                                // When the previous pick lies farther from the due time than now,
                                // a fresh row is built from the current gauge values but stamped
                                // with dtCal, keeping the grid exact.
                                if (ts_dtCal_last > ts_cDate_dtCal)
                                {
                                    this.MeasureID++;
                                    BufferPressureData data = GetData(dtCal);
                                    this.LastLogData = data;
                                    this.WriteDelegate.BeginInvoke(data, null, null);
                                    this.LastLogData = data;
                                }
                                else
                                {
                                    this.MeasureID++;
                                    // The previous pick is cloned rather than changed in place,
                                    // because it may be compared or cloned again; only its date
                                    // and MeasureID are overwritten.
                                    BufferPressureData data = BufferPressureDataExtend.Clone(this.LastPickData);
                                    data.Date = dtCal;
                                    data.MeasureID = this.MeasureID;
                                    this.WriteDelegate.BeginInvoke(data, null, null);
                                    this.LastLogData = data;
                                }
                            }
                        }
                        // Every cycle after the first row records the current reading as the next
                        // cycle's candidate, whether or not a row was written.
                        this.LastPickData = GetData(dateTimeNow);
                    }
                }

                if (!CollectSetting.NoSetTestTime)
                {
                    //validate record time 
                    double totalSeconds = (DateTime.Now - this.StartLogDateTime).TotalSeconds;
                    // With a set test time, logging ends once the time since StartLogDateTime
                    // reaches CollectSetting.TotalSeconds, and LogFlag is cleared so later cycles
                    // write no rows.
                    if (totalSeconds >= CollectSetting.TotalSeconds)
                    {
                        this.MeterControl.LogFlag = false;

                        //只有在1表插多机的情况下才执行此处
                        if (MainForm.SupportMaxDeviceCounts == 1)
                        {
                            this.MeterControl.MainForm.OnStopLog();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 显示测量值
        /// </summary>
        public override void DisplayMeasureChar()
        {
            // The latest strings are copied to the gauge every cycle, but the UI is redrawn only
            // when one of the throttles below has expired.
            pressureGauge.RealPressure = pressure;
            this.pressureGauge.RealTemperatureStr = temperature;
            pressureGauge.RealAtm = atmosphere;
            bool shouldUpdateCharUI = false, shouldUpdateMonitorChar = false, shouldUpdatePortInfo = false;
            double l_TotalSeconds = (DateTime.Now - StartDateTime).TotalSeconds;
            long measureId = MeasureID;
            ++readSeconds;
            //spread out all update to a wide range especially when there is only one meter.
            Thread.Sleep(rand.Next(10, 20));
            //decrease the frequence when one meter 
            if ((DateTime.Now - lastUpdateTextDateTime).TotalSeconds > 0.3)
            {
                shouldUpdatePortInfo = true;
                lastUpdateTextDateTime = DateTime.Now;
            }
            if ((DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 1 || (onlineCounts == 1 && (DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 0.5))
            {
                shouldUpdateCharUI = true;
                lastUpdateAllChartDateTime = DateTime.Now;
            }
            if ((DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 2 || (onlineCounts == 1 && (DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 1))
            {
                shouldUpdateMonitorChar = true;
                lastUpdateAbbrChartDateTime = DateTime.Now;
            }
            if (shouldUpdatePortInfo || shouldUpdateCharUI || shouldUpdateMonitorChar)
            {
                // After a re-collect on the control, the chart index restarts at zero before the
                // next point is sent.
                if (MeterControl.IsRecollect)
                {
                    Count = 0;
                    MeterControl.IsRecollect = false;
                }
                // Count is sent and then incremented, so the charts receive consecutive indexes 0,
                // 1, 2 and so on.
                this.MeterControl.UpdateUI(shouldUpdatePortInfo, shouldUpdateCharUI, shouldUpdateMonitorChar, Count++, l_TotalSeconds, pressureGauge);
            }
        }

        /// <summary>
        /// 记录
        /// </summary>
        public override void Log()
        {
            // Starts a logging session. StartLogDateTime anchors the test-time check in
            // SaveMeasureValue, and MeasureID restarts so rows in this record are numbered from 1.
            StartLogDateTime = DateTime.Now;
            Count = 0;
            this.MeasureID = 0;
            // The record ID joins the serial number and the start time to the millisecond with an
            // underscore, giving 17 time digits after it.
            this.RecordID = string.Concat(this.MeterControl.MeterInfo.SN, "_", StartLogDateTime.ToString("yyyyMMddHHmmssfff"));
            //write start log info into the report file and write into database file

            string l_IntervalNum = (CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60 + CollectSetting.IntervalSeconds).ToString();

            string languageString = "", startAtm = "", startTemp = "";
            // A leak test writes one LeakModel whose progress, result, UUT info and setting all
            // carry the record ID as LeakModel_ID. UUT info and setting are the control's own
            // objects and receive new IDs in place.
            if (this.MeterControl.IsLeakTest)
            {
                LeakModel leakModel = new LeakModel();
                leakModel.ID = this.RecordID;
                LeakProgressData progressData = new LeakProgressData()
                {
                    ID = Guid.NewGuid().ToString("N"),
                    LeakModel_ID = leakModel.ID,
                    LogStartTime = this.StartLogDateTime,
                    LogEndTime = this.StartLogDateTime,
                    LeakStartTime = this.StartLogDateTime,
                    LeakEndTime = this.StartLogDateTime,
                    StartValue = "",
                    EndValue = "",
                    WaitTimeS = 0
                };
                leakModel.ProgressData = progressData;

                LeakResultData resultData = new LeakResultData()
                {
                    ID = Guid.NewGuid().ToString("N"),
                    LeakModel_ID = leakModel.ID,
                    Leakage = null,
                    LeakRate = null
                };
                leakModel.ResultData = resultData;

                LeakUUTInfo UUTInfo = this.MeterControl.LeakUUTInfo;
                UUTInfo.ID = Guid.NewGuid().ToString("N");
                UUTInfo.LeakModel_ID = leakModel.ID;
                leakModel.UUTInfo = UUTInfo;

                LeakSetting setting = this.MeterControl.LeakSetting;
                setting.ID = Guid.NewGuid().ToString("N");
                setting.LeakModel_ID = leakModel.ID;
                leakModel.Setting = setting;

                LeakDBHelper.CreateRecord(leakModel);
            }
            else
            {
                // A normal log writes the record header, then one channel-info row per channel and
                // that channel's alarm limits.
                bool logIIRecorded = DataAccess.LogIIRecord.Instance.Add(this.RecordID, this.RecordName, this.StartLogDateTime, l_IntervalNum, this.MeterControl.MeterInfo,
             (string)null, "", startAtm, startTemp);

                List<ChannelInfoStruct> channelInfos = this.MeterControl.ConvertToChannelInfo();

                bool channelInfoRecorded = true;

                foreach (var item in channelInfos)
                {
                    // On a DPG4 machine the Inner_Atm channel is not stored. Once one Add returns
                    // false, the && stops the remaining channel-info inserts.
                    if (!this.MeterControl.IsDPG4Machine || item.ChannelName != "Inner_Atm")
                        channelInfoRecorded = channelInfoRecorded && DataAccess.ADT760ChannelInfo.Instance.Add(item.ChannelName, this.RecordID, item.Unit, item.ID, item.Down, item.SN, item.Up);


                    try
                    {
                        var requireAlarm = true;
                        // The INI value is matched without regard to case: "FALSE" turns off the
                        // alarm insert, while "TRUE" or any other text keeps it on. Errors here
                        // are logged and do not affect channelInfoRecorded.
                        string logIIRecordString = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.MeterControl.MeterInfo.SN, "IsShowAlarmInDataShow");
                        if (logIIRecordString.ToUpper().Equals("TRUE"))
                        {
                            requireAlarm = true;
                        }
                        else if (logIIRecordString.ToUpper().Equals("FALSE"))
                        {
                            requireAlarm = false;
                        }
                        else
                        {
                            requireAlarm = true;
                        }

                        if (requireAlarm)
                        {
                            // A missing alarm limit is stored as 0 with its up or down flag set to
                            // false, so the flag rather than the value says whether the limit
                            // applies.
                            double AlarmMaxVal = this.MeterControl.AlarmUp == null ? 0 : (double)this.MeterControl.AlarmUp;
                            double AlarmMinVal = this.MeterControl.AlarmDown == null ? 0 : (double)this.MeterControl.AlarmDown;
                            string targetUnit = this.MeterControl.MeterInfo.TargetUnit;
                            bool up = this.MeterControl.AlarmUp == null ? false : true;
                            bool down = this.MeterControl.AlarmDown == null ? false : true;
                            bool result = DataAccess.NewDSet.MultiChannelAlarm.Instance.Insert(item.ChannelName, AlarmMaxVal, AlarmMinVal, targetUnit, this.RecordID, up, down);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                }

                // If the record header or any channel-info insert failed, the control is told to
                // turn logging off.
                if (!(logIIRecorded & channelInfoRecorded))
                {
                    this.MeterControl.OnLogFlagChanging(false);
                }
            }
        }

        /// <summary>
        /// Clearing LastLogData makes the next SaveMeasureValue call start a new series with an
        /// immediate first row.
        /// </summary>
        public override void SetInitPickPara()
        {
            this.MeasureID = 0;
            this.LastLogData = null;
            this.LastPickData = null;
        }

        /// <summary>
        /// This single lock guards BufferPressureRows for AsyncWrite, WriteDelegate and
        /// SyncReadBuffer.
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();

        public override void ModifyBaudRate()
        {
            // The connection-check handler is detached while the baud rate changes and attached
            // again afterwards, so checks raised in between cannot set the meter offline or close
            // the port. Removal with a new delegate works because delegates with the same target
            // and method compare equal.
            this.MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            this.MachineInstance.ModifyBaudRate(this.BaudRate);
            this.BaudrateChanged = false;
            this.MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }

        public override void Start()
        {
            // A live collection thread means nothing is started, so repeated calls do not create a
            // second reader on the same port.
            if (this.CollectDataThread != null && this.CollectDataThread.IsAlive)
            {
                //存在通讯线程
            }
            else
            {
                if (this.Running == false)
                {
                    // The machine is fetched again from MeterInfo because the gauge may have been
                    // given a new machine since construction, and AbortIOComm from an earlier Stop
                    // is cleared.
                    this.MachineInstance = this.MeterControl.MeterInfo.MachineInstance as DPG2Machine;
                    this.MachineInstance.AbortIOComm = false;
                    this.CollectDataThread = new Thread(new ThreadStart(ReadPressure));
                    this.CollectDataThread.Name = "DataPicker" + this.MeterControl.MeterInfo.SN;
                    // As a background thread it does not keep the process alive on exit; the name
                    // carries the serial number to tell meters apart.
                    this.CollectDataThread.IsBackground = true;
                    this.CollectDataThread.Start();
                    this.StartDateTime = System.DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Asks the reader to abort I/O and stop, then polls IsStop every 5 ms for up to 100 ms, or
        /// 3000 ms over a BLE connection. It returns false on timeout or on any exception, and the
        /// machine is disposed either way.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                if (this.MachineInstance != null)
                {
                    this.MachineInstance.AbortIOComm = true;
                }

                bool mark = true;
                this.Running = false;
                DateTime now = DateTime.Now;
                while (!this.IsStop)
                {
                    Thread.Sleep(5);
                    if ((DateTime.Now - now).TotalMilliseconds > (this.MachineInstance.IsBLEConnect ? 3000 : 100))
                    {
                        LogWrapper.Debug("stop>100");
                        mark = false;
                        break;
                    }
                }
                if (this.MachineInstance != null)
                {
                    this.MachineInstance.Dispose();
                }
                return mark;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same lock as WriteDelegate, so rows added from either path never interleave with a
        /// buffer drain.
        /// </summary>
        public override void AsyncWrite(BufferPressureData data)
        {
            lock (this.BufferLockObject)
            {
                BufferPressureRows.Add(data);
            }
        }

        /// <summary>
        /// Waits at most 100 ms for the lock. It returns null both when the lock is busy and when
        /// the buffer is empty; otherwise it returns every buffered row in insertion order and
        /// empties the buffer in the same locked step, so no row is returned twice.
        /// </summary>
        public override List<BufferPressureData> SyncReadBuffer()
        {
            if (Monitor.TryEnter(BufferLockObject, 100))
            {//when locking the buffer, compress log's speed 
                List<BufferPressureData> returnRows = null;
                try
                {
                    if (this.BufferPressureRows.Count == 0)
                        return returnRows;
                    returnRows = new List<BufferPressureData>();
                    returnRows.AddRange(this.BufferPressureRows.ToArray());
                    this.BufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(BufferLockObject);
                }
                return returnRows;
            }
            return null;
        }

        /// <summary>
        /// 从单表中读取数据
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            // Builds one log row from the gauge's current values, tagged with the current RecordID
            // and MeasureID, so callers increment MeasureID before calling.
            string max,min,avg;
            max = min = avg = "";
            // When max, min and average are all NaN, all three columns take the formatted live
            // value; if formatting that value throws, the formatted form of NaN is used instead.
            if (double.IsNaN(pressureGauge.MaxValue) && double.IsNaN(pressureGauge.MinValue) && double.IsNaN(pressureGauge.AvgValue))
            {
                try
                {
                    var realVal = pressureGauge.FormatPressureString(pressureGauge.RealValue, pressureGauge.TargetUnit);
                    avg = min = max = realVal;
                }
                catch
                {
                    var realVal = pressureGauge.FormatPressureString(double.NaN, pressureGauge.TargetUnit);
                    avg = min = max = realVal;
                }
            }
            else
            {
                max = pressureGauge.FormatPressureString(pressureGauge.MaxValue, pressureGauge.TargetUnit);//statisticColumns.Max
                min = pressureGauge.FormatPressureString(pressureGauge.MinValue, pressureGauge.TargetUnit);//statisticColumns.Min
                avg = pressureGauge.FormatPressureString(pressureGauge.AvgValue, pressureGauge.TargetUnit);//statisticColumns.Sum
            }
            
            BufferPressureData data = new BufferPressureData(this.RecordID, this.MeasureID,
                pressureGauge.RealValueString, pressureGauge.TargetUnit, pressureGauge.RealTemperatureStr, current, max, min, avg);
            // Leak-test rows are flagged so they can be told apart from normal log rows.
            if (this.MeterControl.IsLeakTest)
            {
                data.IsLeakData = true;
            }
            return data;
        }
        /// <summary>
        /// 替换一个新的仪器
        /// </summary>
        public override bool ReplaceMeter(string serialNumber, string pressure)
        {
            try
            {
                // Logging stops before the switch so no rows from the new instrument land in the
                // old record.
                this.MeterControl.LogFlag = false;
                this.MeterControl.RemoveDevice(serialNumber);
                this.MeterControl.MeterInfo.SN = serialNumber;
                this.MeterControl.MeterInfo.RealPressure = pressure;
                Int32 count = 0;
                // Reads range, electrical range and sensor type until Range is filled, at most
                // four attempts 20 ms apart. The meter is then marked Online even if Range stayed
                // empty.
                do
                {
                    if (count > 3)
                    {
                        break;
                    }
                    var gauge = MeterControl.MeterInfo;
                    MachineInstance.ReadPressureRange(ref gauge);//重新获取量程范围  
                    MachineInstance.ReadElectricityRange(ref gauge);//获取电参量程
                    MachineInstance.SetGuageType(ref gauge);//获取传感器类型
                    Thread.Sleep(20);
                    count++;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));
                
                this.MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Online;
                this.MeterControl.ReCollect();
                LogWrapper.Debug("  MeterControl.ReCollect,882");
                this.MeterControl.SelectMe();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure during replacement leaves the meter Offline and returns false.
                this.MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                LogWrapper.Exception(ex);
                return false;

            }
        }

        public override Dictionary<LogIIChannelType, ChannelInfoStruct> ConvertToChannelInfo(Gauge gauge, BizLogic.LogIIRecord record)
        {
            Dictionary<LogIIChannelType, ChannelInfoStruct> channelInfos = new Dictionary<LogIIChannelType, ChannelInfoStruct>();
            Int32 sN = 0;
            try
            {
                // A serial number that is not an integer is logged and leaves SN at 0 in every
                // channel.
                sN = Convert.ToInt32(gauge.SN.ToString());
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
            // The pressure channel is always present; temperature and atmosphere channels are
            // added only when those readings are recorded. Each channel gets a new ID from
            // UpdateID and an empty RecordID.
            ChannelInfoStruct pressureChannelInfo = new ChannelInfoStruct();
            pressureChannelInfo.ID = this.UpdateID();
            pressureChannelInfo.SN = sN;
            pressureChannelInfo.RecordID = "";
            pressureChannelInfo.ChannelName = "Inner_Pressure";
            pressureChannelInfo.Down = gauge.RangeLow;
            pressureChannelInfo.Up = gauge.RangeHigh;
            pressureChannelInfo.Unit = gauge.RealUnit;

            channelInfos.Add(LogIIChannelType.IPM, pressureChannelInfo);

            if (IsRecordTemperature())
            {
                //温度通道
                ChannelInfoStruct temperatureChannelInfo = new ChannelInfoStruct();
                temperatureChannelInfo.ID = this.UpdateID();
                temperatureChannelInfo.SN = sN;
                temperatureChannelInfo.RecordID = "";
                temperatureChannelInfo.ChannelName = "Inner_Temperature";
                temperatureChannelInfo.Down = gauge.RangeLow;
                temperatureChannelInfo.Up = gauge.RangeHigh;
                temperatureChannelInfo.Unit = gauge.SoftwareTemperatureUnit.Symbol;

                channelInfos.Add(LogIIChannelType.TEMP, temperatureChannelInfo);
            }

            if (IsRecordAtm())
            {
                //大气压通道
                ChannelInfoStruct atmosphereChannelInfo = new ChannelInfoStruct();
                atmosphereChannelInfo.ID = this.UpdateID();
                atmosphereChannelInfo.SN = sN;
                atmosphereChannelInfo.RecordID = "";
                atmosphereChannelInfo.ChannelName = "Inner_Atm";
                atmosphereChannelInfo.Down = gauge.RangeAtmLow;
                atmosphereChannelInfo.Up = gauge.RangeAtmHigh;
                atmosphereChannelInfo.Unit = gauge.RealAtmUnit;
                channelInfos.Add(LogIIChannelType.ATM, atmosphereChannelInfo);
            }
            return channelInfos;
        }

        public override List<ChannelDataStruct> ConvertToChannelData(Gauge gauge)
        {
            List<ChannelDataStruct> channelDatas = new List<ChannelDataStruct>();
            DateTime now = DateTime.Now;
            // The channel IDs come from the gauge's control; if that control is not a UcMeterDPG2,
            // meter is null, the exception is logged and an empty list is returned.
            UcMeterDPG2 meter = gauge.MeterControl as UcMeterDPG2;
            try
            {
                ChannelDataStruct pressureData = new ChannelDataStruct();
                pressureData.ID = this.UpdateID();
                pressureData.ChannelInfoID = meter.ChannelPID;
                pressureData.ChannelValue = gauge.RealValue;
                // All channels of one sample share the same CollectTime, so their values can be
                // matched by time.
                pressureData.CollectTime = now;
                channelDatas.Add(pressureData);
                if(IsRecordTemperature())
                {
                    //压力温度通道数据
                    ChannelDataStruct temperatureData = new ChannelDataStruct();
                    temperatureData.ID = this.UpdateID();
                    temperatureData.ChannelInfoID = meter.ChannelTID;
                    temperatureData.ChannelValue = gauge.RealTemperature.Value;
                    temperatureData.CollectTime = now;
                    channelDatas.Add(temperatureData);
                }
                if (IsRecordAtm())
                {
                    //大气压通道数据
                    ChannelDataStruct atmosphereData = new ChannelDataStruct();
                    atmosphereData.ID = this.UpdateID();
                    atmosphereData.ChannelInfoID = meter.ChannelAID;
                    atmosphereData.ChannelValue = gauge.RealAtmValue;
                    atmosphereData.CollectTime = now;
                    channelDatas.Add(atmosphereData);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return channelDatas;
        }
        /// <summary>
        /// LastLogData is the last row written and the base of the next due time; null starts a new
        /// series. LastPickData is the previous cycle's reading, which SaveMeasureValue may clone
        /// onto a due time.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }
        public override BufferPressureData LastPickData { get; set; }
    }
}
