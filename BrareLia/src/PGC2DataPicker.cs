/*
 * Runs a background loop that polls one pressure-gauge device, turns its pressure, atmospheric,
 * temperature and electricity readings into "value:unit" strings, and pushes them to a gauge model
 * and its meter control. Start launches ReadPressure on its own thread. ReadPressure opens the
 * port, waits in AdvanceReadMeasure for a first usable reading, then runs CycleReadMeasure until
 * Running is cleared or the control is disposed. Each pass goes through a chain of gate methods
 * (AdjustLogic, OfflineToOnline, ReCollectData); any gate returning false skips saving and display
 * for that pass. While logging is on, timed rows go into a locked buffer that SyncReadBuffer
 * drains. Log creates the record rows for a session, and the Convert methods map the gauge onto
 * channel structures.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Threading;
using Selbera.Comm.Core;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.PGC2;
using System.IO.Ports;
using Selbera.Domain.DataProcessing;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.IOComm;
using BrareLia.Model;
using Selbera.Domain.Thermology;
using BrareLia.Base;
using BrareLia.Leak;

namespace BrareLia
{
    public class PGC2DataPicker : MultiDataPickerBase
    {
        #region Members

        /// <summary>
        /// Latest readings as "number:unit" strings, written by AdvanceReadMeasure and
        /// UpdateMeasureValue. AdjustLogic splits pressure on ':' into pressureData, so
        /// pressureData[0] is the number and pressureData[1] the unit text.
        /// </summary>
        public string pressure;
        public string temperature;
        public string atmosphere;
        public string electricity;
        /// <summary>
        /// Refreshed from MeterControl.MeterInfo at the start of ReadPressure and on every loop
        /// pass. All Real* display strings are written through it.
        /// </summary>
        public BrareLia.Model.Gauge pressureGauge { get; set; }

        /// <summary>
        /// Guards BufferPressureRows between two writers and a reader: WriteDelegate appends rows
        /// on thread-pool threads, and SyncReadBuffer copies and clears the list.
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();
        /// <summary>
        /// LastLogData is the last row queued for logging and LastPickData the most recent sample.
        /// SaveMeasureValue compares both against the next interval boundary, and SetInitPickPara
        /// nulls both.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }
        public override BufferPressureData LastPickData { get; set; }       
        public PGC2Machine MachineInstance { get; set; }
        public UcMeterPGC2 MeterControl { get; set; }
        /// <summary>
        /// Raised from outside; the collection loop checks it each pass and calls ModifyBaudRate,
        /// which clears it.
        /// </summary>
        public bool BaudrateChanged { get; set; } = false;
        /// <summary>
        /// Set by AdjustLogic once misses exceed the try count, and cleared by OfflineToOnline.
        /// While it is set, PauseOrDelay uses its longest wait.
        /// </summary>
        public bool meterOffline = false;
        /// <summary>
        /// Counts unusable readings against GlobalParameters.GetTryCount(). It goes back to 0
        /// whenever the pressure string has a value part and a unit part.
        /// </summary>
        public int NoValueTimes = 0;
        public int readSeconds = 0;
        /// <summary>
        /// When this equals 1, DisplayMeasureChar refreshes both charts at twice the normal rate.
        /// </summary>
        public int onlineCounts = 0;
        public List<string> pressureData = new List<string>();
        /// <summary>
        /// Supplies the random sleep lengths used by DelayTime and DisplayMeasureChar.
        /// </summary>
        public Random rand = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
        /// <summary>
        /// These timestamps throttle DisplayMeasureChar: text refreshes after 0.3 s, the full chart
        /// after 1 s and the abbreviated chart after 2 s.
        /// </summary>
        public DateTime lastUpdateTextDateTime = DateTime.Now;
        public DateTime lastUpdateAllChartDateTime = DateTime.Now;
        public DateTime lastUpdateAbbrChartDateTime = DateTime.Now;
        public DateTime lastUpdateExceptionTextDateTime = DateTime.Now;

        #endregion

        #region ADT760 Measure
        #region Constructor

        /// <summary>
        /// The meter's MachineInstance must be a PGC2Machine; otherwise the "as" cast yields null
        /// and the event subscription throws. The picker starts out not running and reports itself
        /// stopped, so Stop returns at once before Start has been called.
        /// </summary>
        public PGC2DataPicker(UcMeterPGC2 meter)
        {
            this.IsRecordName = true;
            this.Running = false;
            this.IsStop = true;
            this.MachineInstance = meter.MeterInfo.MachineInstance as PGC2Machine;
            this.MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            this.MeterControl = meter;
            // For the S variant the gauge type string is overwritten. Later code also skips
            // electricity readings for this variant.
            if (this.MachineInstance.IsPGC2_S)
            {
                this.MeterControl.MeterInfo.GaugeType = GaugeType.PGC2_S.ToString(); 
            }
        }

        #endregion

        /// <summary>
        /// The delegate is called through BeginInvoke, so adding a row to the buffer runs on a
        /// thread-pool thread and never waits on the collection thread.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        public AsyncWriteDelegate WriteDelegate { get; set; }

        /// <summary>
        /// Maps the port's open state onto the meter status. A port found closed is also closed
        /// through the comm object, and any exception is only logged, so a failed check leaves the
        /// status as it was.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            try
            {
                if (this.MachineInstance.DeviceInstance.CommInstance != null)
                {
                    if (this.MachineInstance.DeviceInstance.CommInstance.IsOpen)
                    {
                        this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        this.MachineInstance.DeviceInstance.CommInstance.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// USB counterpart of the serial check. CommInstance is cast to iUsbClient, and if it is
        /// another type the null cast makes the member access throw, which the catch logs.
        /// </summary>
        public override void usb_OnDeviceChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.MachineInstance.DeviceInstance.CommInstance != null)
                {
                    if ((this.MachineInstance.DeviceInstance.CommInstance as Selbera.Comm.Core.iUsbClient).Client.IsAttached)
                    {
                        this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        this.MachineInstance.DeviceInstance.CommInstance.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        #region Read
        /// <summary>
        /// With both last rows null, the next SaveMeasureValue takes its first-row branch, and
        /// MeasureID numbering restarts at 1.
        /// </summary>
        public override void SetInitPickPara()
        {
            this.MeasureID = 0;
            this.LastLogData = null;
            this.LastPickData = null;
        }

        /// <summary>
        /// Entry point of the collection thread. WriteDelegate is created before the port opens, so
        /// it exists before any save can run. IsStop is set back to true only when the loop ends
        /// normally. If an exception escapes, IsStop stays false and Stop gives up after its 100 ms
        /// wait and returns false.
        /// </summary>
        public override void ReadPressure()
        {
            try
            {
                LogWrapper.Info("ReadMeasure:START...");

                this.Running = true;
                this.IsStop = false;
                this.Count = 0;
                this.pressureGauge = this.MeterControl.MeterInfo; 
                this.WriteDelegate = new AsyncWriteDelegate((pRow) =>
                {
                    lock (this.BufferLockObject)
                    {
                        this.BufferPressureRows.Add(pRow);
                    }
                });

                this.MachineInstance.Open(this.MeterControl.MeterInfo.PortName);

                this.AdvanceReadMeasure();

                this.CycleReadMeasure();

                this.DeviceChange();

                this.IsStop = true;
                LogWrapper.Info("ReadMeasure:END...");
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Warm-up loop that polls about every 20 ms until the gauge is Online and pressure holds a
        /// string containing ':'. It also ends as soon as Running is cleared. A NaN reading leaves
        /// the previous string in place here, and exceptions are logged and the loop retries.
        /// </summary>
        public override void AdvanceReadMeasure()
        {
            do
            {
                try
                {
                    Thread.Sleep(20);
                    PressureStruct pressureVaules = this.MachineInstance.ReadPressureStruct();

                    // Temperature is converted to the unit named in the TemperatureUnit system
                    // setting, then rounded to two decimals, e.g. 23.456 becomes 23.46.
                    pressureVaules.Temperature = Temperature.ConvertTo(pressureVaules.Temperature, TemperatureUnit.Parse(SystemSet.Instance["TemperatureUnit"]));
                    pressureVaules.Temperature.Value = Math.Round(pressureVaules.Temperature.Value, 2);

                    // Pressure is stored only when the value is a number and the unit has a
                    // symbol, so pressure is never set to a bare number without ':'.
                    if (!pressureVaules.Pressure.Value.Equals(double.NaN) && !string.IsNullOrEmpty(pressureVaules.Pressure.Unit.Symbol))
                    {
                        this.pressure = DataConverter.DoubleToICString(pressureVaules.Pressure.Value) + ":" + pressureVaules.Pressure.Unit.Display;
                    }
                    if (!pressureVaules.AtmPressure.Value.Equals(double.NaN))
                    {
                        this.atmosphere = DataConverter.DoubleToICString(pressureVaules.AtmPressure.Value) + ":" + pressureVaules.AtmPressure.Unit.Display;
                    }
                    if (!pressureVaules.Temperature.Value.Equals(double.NaN))
                    {
                        this.temperature = DataConverter.DoubleToICString(pressureVaules.Temperature.Value) + ":" + pressureVaules.Temperature.Unit.Display;
                    }
                    // The S variant skips electricity, so the field keeps its previous value,
                    // which is null if it was never read.
                    if (!this.MachineInstance.IsPGC2_S)
                    {
                        if (!pressureVaules.Electricity.Value.Equals(double.NaN))
                        {
                            this.electricity = DataConverter.DoubleToICString(pressureVaules.Electricity.Value) + ":" + pressureVaules.Electricity.Unit.Display;
                        }
                    }                    
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            } while (this.Running && (this.pressureGauge.Status != MeterStatus.Online || string.IsNullOrEmpty(this.pressure) || !this.pressure.Contains(":") || this.pressure.Length < 2));
        }

        /// <summary>
        /// Main loop. Each pass sleeps 10 ms, re-fetches the gauge, waits in PauseOrDelay and reads
        /// the device. A gate that returns false skips the rest of the pass. The order matters:
        /// AdjustLogic fills pressureData, which ReCollectData reads. OfflineToOnline comes before
        /// SaveMeasureValue, so the pass that brings a meter back is never logged.
        /// </summary>
        public override void CycleReadMeasure()
        {
            while (true)
            {
                Thread.Sleep(10);

                //retrieve gauge
                this.pressureGauge = this.MeterControl.MeterInfo;
                try
                {
                    // Disposal is checked before and after the delay, because the control can be
                    // closed while the thread sleeps.
                    if (this.MeterControl.IsDisposed)
                    {
                        return;
                    }

                    PauseOrDelay();

                    if (!this.Running)
                    {
                        return;
                    }

                    int onlineStauts = this.MeterControl.MainForm.GetOnlineDeviceCounts();

                    if (this.BaudrateChanged)
                    {
                        ModifyBaudRate();
                    }

                    // Called with true, so the device is read on every pass. On an invalid reading
                    // all four strings are blanked before AdjustLogic runs.
                    bool isExist = UpdateMeasureValue(true);

                    // While the control is waiting, readings still refresh the fields but are not
                    // validated, saved or displayed.
                    if (this.MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }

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
                    // Any failure in a pass marks the meter Offline. The loop exits only if the
                    // control was disposed; otherwise the exception is logged and polling
                    // continues.
                    if (this.MeterControl != null)
                    {
                        this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }
                    if (this.MeterControl != null && this.MeterControl.IsDisposed)
                    {
                        return;
                    }
                    LogWrapper.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Waits in three tiers, and Random.Next's upper bound is exclusive. Offline: 10 sleeps of
        /// 40–49 ms, about 400–490 ms. Not logging: 4 × 25–49 ms, about 100–196 ms. Logging with an
        /// interval of at least 1 s: 4 × 20–29 ms, about 80–116 ms. Logging with a shorter interval
        /// adds no wait.
        /// </summary>
        public override void PauseOrDelay()
        {
            if (this.meterOffline)
            {
                DelayTime(this.rand, 10, 40, 50);
            }
            else if (!this.MeterControl.LogFlag)
            {
                DelayTime(this.rand, 4, 25, 50);
            }
            else if (this.MeterControl.LogFlag && CollectSetting.TotalIntervalSeconds >= 1)
            {
                DelayTime(this.rand, 4, 20, 30);
            }
        }

        /// <summary>
        /// With false it returns at once without reading. Otherwise it always returns true. An
        /// exception from ReadPressureStruct propagates to CycleReadMeasure's catch, which marks
        /// the meter Offline.
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
            if (!isExist)
            {
                return false;
            }

            PressureStruct pressureVaules = this.MachineInstance.ReadPressureStruct();

            pressureVaules.Temperature = Temperature.ConvertTo(pressureVaules.Temperature, TemperatureUnit.Parse(SystemSet.Instance["TemperatureUnit"]));
            pressureVaules.Temperature.Value = Math.Round(pressureVaules.Temperature.Value, 2);

            // The other readings are refreshed only together with a valid pressure, so all four
            // strings describe the same sample.
            if (!pressureVaules.Pressure.Value.Equals(double.NaN) && !string.IsNullOrEmpty(pressureVaules.Pressure.Unit.Symbol))
            {
                this.pressure = DataConverter.DoubleToICString(pressureVaules.Pressure.Value) + ":" + pressureVaules.Pressure.Unit.Display;
                if (!pressureVaules.AtmPressure.Value.Equals(double.NaN))
                {
                    this.atmosphere = DataConverter.DoubleToICString(pressureVaules.AtmPressure.Value) + ":" + pressureVaules.AtmPressure.Unit.Display;
                }
                if (!pressureVaules.Temperature.Value.Equals(double.NaN))
                {
                    this.temperature = DataConverter.DoubleToICString(pressureVaules.Temperature.Value) + ":" + pressureVaules.Temperature.Unit.Display;
                }
                if(!this.MachineInstance.IsPGC2_S)
                {
                    if (!pressureVaules.Electricity.Value.Equals(double.NaN))
                    {
                        this.electricity = DataConverter.DoubleToICString(pressureVaules.Electricity.Value) + ":" + pressureVaules.Electricity.Unit.Display;
                    }
                }                
            }
            else
            {

                // Clearing every string makes the next AdjustLogic count a miss and report no
                // value.
                this.electricity = this.temperature = this.atmosphere = this.pressure = string.Empty;
            }

            return true;
        }

        /// <summary>
        /// Validates pressure in two steps: first its shape (text on both sides of ':'), then
        /// whether the number part parses. Each failure increments NoValueTimes, shows "no value"
        /// and returns false. Once the count exceeds GetTryCount(), the meter goes Offline and
        /// meterOffline is set. For example, with a try count of 3 the fourth consecutive shape
        /// failure switches it offline.
        /// </summary>
        public override bool AdjustLogic()
        {
            if (string.IsNullOrEmpty(this.pressure) || !this.pressure.Contains(":") || this.pressure.Split(':').Length < 2)
            {
                NoValueTimes++;
                this.MeterControl.SetNoValueShow();
                LogWrapper.Debug(this.MeterControl.MeterInfo.SN + "_" + NoValueTimes);
                if (NoValueTimes > GlobalParameters.GetTryCount())
                {
                    // After too many shape failures the display strings are blanked, while the
                    // number-parse branch below writes the raw strings through instead.
                    this.pressureGauge.RealPressure = "";
                    this.pressureGauge.RealAtm = "";
                    this.pressureGauge.RealTemperatureStr = "";
                    this.pressureGauge.RealElectricity = "";
                    this.MeterControl.MeterInfo.Status = MeterStatus.Offline;

                    if (!this.meterOffline || (DateTime.Now - this.lastUpdateExceptionTextDateTime).TotalSeconds > 0.3)
                    {
                        this.lastUpdateExceptionTextDateTime = DateTime.Now;
                    }
                    this.meterOffline = true;
                }

                return false;
            }

            this.MeterControl.MeterInfo.Status = MeterStatus.Online;
            NoValueTimes = 0;
            // Kept in a field because ReCollectData later compares the unit part, pressureData[1],
            // with the gauge's unit.
            this.pressureData = this.pressure.Split(':').ToList<string>();
            double value = double.NaN;
            // An empty number or unit part is rejected before parsing. StringToChinaDouble only
            // decides whether the number part is accepted.
            if (pressureData[0].Length == 0 || pressureData[1].Length == 0 || !DataConverter.StringToChinaDouble(pressureData[0], ref value))
            {
                NoValueTimes++;
                this.MeterControl.SetNoValueShow();
                LogWrapper.Debug(this.MeterControl.MeterInfo.SN + "_" + NoValueTimes);
                if (NoValueTimes > GlobalParameters.GetTryCount())
                {
                    this.pressureGauge.RealPressure = this.pressure;
                    this.pressureGauge.RealAtm = this.atmosphere;
                    this.pressureGauge.RealTemperatureStr = this.temperature;
                    if (this.electricity != null)
                        this.pressureGauge.RealElectricity = this.electricity;
                    this.MeterControl.MeterInfo.Status = MeterStatus.Offline;

                    if (!this.meterOffline || (DateTime.Now - this.lastUpdateExceptionTextDateTime).TotalSeconds > 0.3)
                    {
                        this.lastUpdateExceptionTextDateTime = DateTime.Now;
                    }
                    this.meterOffline = true;
                }

                return false;
            }

            this.MeterControl.MeterInfo.Status = MeterStatus.Online;
            NoValueTimes = 0;

            if (NoValueTimes != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only acts when the meter was marked offline. It reads the device's serial code; an empty
        /// answer keeps the meter offline and skips the pass. A different serial hands over to
        /// ReplaceMeter, and the same serial just pushes the current strings. Either way it clears
        /// meterOffline and returns false, so saving and display resume on the next pass.
        /// </summary>
        public override bool OfflineToOnline()
        {
            if (this.meterOffline)
            {
                string serialNumber = this.MachineInstance.ReadPressureCode();
                if (string.IsNullOrEmpty(serialNumber))
                {
                    return false;
                }

                if (!serialNumber.Equals(this.pressureGauge.SN))
                {
                    ReplaceMeter(serialNumber, this.pressure);
                }
                else
                {
                    this.pressureGauge.RealPressure = this.pressure;
                    this.pressureGauge.RealTemperatureStr = this.temperature;
                    this.pressureGauge.RealElectricity = this.electricity;
                }
                this.meterOffline = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Detects a unit change. In Automatic mode, a change is either the profile's SwitchedUnit
        /// flag or the gauge's RealUnit differing, case-insensitively, from the name mapped from
        /// the reported unit text. In other modes it is TargetUnit differing from the profile's
        /// target unit name. On a change it takes a fresh reading, updates only the text display,
        /// restarts collection on the control and returns false, so that pass is not saved.
        /// </summary>
        public override bool ReCollectData()
        {       
            if (this.pressureGauge.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
            {
                if (this.pressureGauge.DeviceProfile.SwitchedUnit || !this.pressureGauge.RealUnit.ToUpper().Equals(PressureConversion.ConvertUnitAliasToName(this.pressureData[1]).ToUpper()))
                {
                    // The SwitchedUnit flag is consumed here, so one switch triggers one
                    // recollect.
                    this.pressureGauge.DeviceProfile.SwitchedUnit = false;
                    unitChanged = true;
                }
            }
            else
            {
                if (!this.pressureGauge.TargetUnit.ToUpper().Equals(this.pressureGauge.DeviceProfile.TargetPressureUnit.Name.ToUpper()))
                {
                    unitChanged = true;
                }
            }

            if (this.unitChanged)
            {
                PressureStruct pressureVaules = this.MachineInstance.ReadPressureStruct();

                this.pressureGauge.RealPressure = DataConverter.DoubleToICString(pressureVaules.Pressure.Value) + ":" + pressureVaules.Pressure.Unit.Display;
                this.MeterControl.UpdateUI(true, false, false, 0, 0, this.pressureGauge);
                this.MeterControl.ReCollect();

                // Count is passed to UpdateUI, so resetting it restarts the display series after
                // the unit change.
                this.Count = 0;
                this.unitChanged = false;
                this.MeterControl.IsNeedRefreshAlarm = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs only while LogFlag is set. The first row is taken at the current time. After that,
        /// the target time is the last logged time plus TotalIntervalSeconds ×
        /// LoggingIntervalFactor, and nothing is logged until the current time passes it. Past the
        /// target by more than one further interval, the current reading is logged at the current
        /// time. Otherwise, of the previous sample and the current one, the one nearer the target
        /// is logged, stamped with the target time.
        /// </summary>
        public override void SaveMeasureValue()
        {
            if (this.MeterControl.LogFlag)
            {
                DateTime current = DateTime.Now;

                if (this.LastLogData == null)
                {
                    // MeasureID is incremented before every row is built, so IDs within a session
                    // run 1, 2, 3, and so on.
                    this.MeasureID++;
                    BufferPressureData row = this.GetData(current);
                    this.LastPickData = row;
                    this.WriteDelegate.BeginInvoke(row, null, null);
                    this.LastLogData = row;
                }
                else if (this.LastLogData != null || this.LastPickData != null)
                {
                    DateTime day = this.LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);
                    if (current > day)
                    {
                        // Example with a 1 s interval and factor 1: last log at 10.0 s gives a
                        // target of 11.0 s. At 12.5 s it is more than one interval late, so the
                        // current reading is logged at 12.5 s.
                        if (current > day.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                        {
                            day = current;
                            this.MeasureID++;
                            BufferPressureData row2 = this.GetData(day);
                            this.WriteDelegate.BeginInvoke(row2, null, null);
                            this.LastLogData = row2;
                        }
                        else
                        {
                            // Same example at 11.15 s with the previous sample at 10.9 s: the gaps
                            // are 0.1 s and 0.15 s. Since 0.1 is not greater than 0.15, the
                            // previous sample is cloned and stamped 11.0 s. With a previous sample
                            // at 10.8 s (0.2 > 0.15), the current reading is used.
                            var lastLogtimeSpan = day - this.LastPickData.Date;//上次获取时间与目标时间的差值
                            var lastPicktimeSpan = current - day;//目标时间与本次获取时间的差值
                            if (lastLogtimeSpan > lastPicktimeSpan)
                            {
                                this.MeasureID++;
                                BufferPressureData dr = this.GetData(day);
                                this.LastLogData = dr;
                                this.WriteDelegate.BeginInvoke(dr, null, null);
                                this.LastLogData = dr;
                            }
                            else
                            {
                                this.MeasureID++;
                                BufferPressureData dr = this.LastPickData.Clone();
                                dr.Date = day;
                                dr.MeasureID = this.MeasureID;
                                this.WriteDelegate.BeginInvoke(dr, null, null);
                                this.LastLogData = dr;
                            }
                        }
                    }
                    // Updated on every pass after the first, so it always holds the preceding
                    // pass's sample when the next boundary is checked.
                    this.LastPickData = this.GetData(current);
                }
                
                // When a test time is set, logging turns itself off TotalSeconds after
                // StartLogDateTime. The main form's stop is called only when the application
                // supports a single device.
                if (!CollectSetting.NoSetTestTime)
                {
                    double diff = (DateTime.Now - this.StartLogDateTime).TotalSeconds;

                    if (diff >= CollectSetting.TotalSeconds)
                    {
                        this.MeterControl.LogFlag = false;
                        if (MainForm.SupportMaxDeviceCounts == 1)
                        {
                            this.MeterControl.MainForm.OnStopLog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the latest strings to the gauge on every pass, but calls UpdateUI only when at
        /// least one throttle has expired. Count numbers those UI updates, and it restarts at 0
        /// when the control has requested a recollect. timeInterval is the number of seconds since
        /// Start.
        /// </summary>
        public override void DisplayMeasureChar()
        {
            this.pressureGauge.RealPressure = this.pressure;
            this.pressureGauge.RealAtm = this.atmosphere;
            this.pressureGauge.RealTemperatureStr = this.temperature;
            if (this.electricity != null)
                this.pressureGauge.RealElectricity = this.electricity;
            bool updateAbbrChart = false;
            bool updateAllChart = false;
            bool updateText = false;
            double timeInterval = (DateTime.Now - this.StartDateTime).TotalSeconds;
            int measureID = this.MeasureID;
            this.readSeconds++;
            // A random 10–19 ms pause is added to every display pass, on top of PauseOrDelay.
            Thread.Sleep(this.rand.Next(10, 20));
            if ((DateTime.Now - this.lastUpdateTextDateTime).TotalSeconds > 0.3)
            {
                updateText = true;
                this.lastUpdateTextDateTime = DateTime.Now;
            }
            // Full chart: after more than 1 s, or more than 0.5 s when onlineCounts is 1. The
            // abbreviated chart below uses 2 s and 1 s the same way.
            if ((DateTime.Now - this.lastUpdateAllChartDateTime).TotalSeconds > 1.0 || (this.onlineCounts == 1 && (DateTime.Now - this.lastUpdateAllChartDateTime).TotalSeconds > 0.5))
            {
                updateAllChart = true;
                this.lastUpdateAllChartDateTime = DateTime.Now;
            }
            if ((DateTime.Now - this.lastUpdateAbbrChartDateTime).TotalSeconds > 2.0 || (this.onlineCounts == 1 && (DateTime.Now - this.lastUpdateAbbrChartDateTime).TotalSeconds > 1.0))
            {
                updateAbbrChart = true;
                this.lastUpdateAbbrChartDateTime = DateTime.Now;
            }
            if (updateText || updateAllChart || updateAbbrChart)
            {
                if (this.MeterControl.IsRecollect)
                {
                    Count = 0;
                    this.MeterControl.IsRecollect = false;
                }
                this.MeterControl.UpdateUI(updateText, updateAllChart, updateAbbrChart, Count, timeInterval, this.pressureGauge);
                Count++;
            }
        }
        #endregion
        #region Utilities

        /// <summary>
        /// Runs the action on a thread-pool thread and waits up to timeoutMilliseconds. If it
        /// finishes in time, EndInvoke rethrows any exception the action raised on the caller's
        /// thread.
        /// </summary>
        public override void CallWithTimeout(Action action, int timeoutMilliseconds)
        {
            Thread threadToKill = null;
            object gate = new object();
            bool timedOut = false;
            Action wrappedAction = () =>
            {
                // Under the gate, either the worker records its thread before the timeout branch
                // takes the lock, so it can be aborted, or it sees timedOut and never runs the
                // action.
                lock (gate)
                {
                    if (timedOut) { return; }
                    threadToKill = Thread.CurrentThread;
                }
                action();
            };

            IAsyncResult result = wrappedAction.BeginInvoke(null, null);
            if (result.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
            {
                wrappedAction.EndInvoke(result);
            }
            else
            {
                // If the action does not finish in time, the thread running it is aborted, or the
                // action is skipped if it has not started. Its completion is not awaited.
                lock (gate)
                {
                    timedOut = true;
                    if (threadToKill != null) { threadToKill.Abort(); }
                }
            }
        }

        /// <summary>
        /// The handler is detached while the baud rate changes, so connection checks raised
        /// meanwhile do not set the meter Offline or close the port. Clearing BaudrateChanged
        /// before reattaching ensures the change runs once per request.
        /// </summary>
        public override void ModifyBaudRate()
        {
            this.MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);

            this.MachineInstance.ModifyBaudRate(this.BaudRate);

            this.BaudrateChanged = false;
            this.MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }
        #endregion
        #region Gauge method

        /// <summary>
        /// Starts only if no live collection thread exists and Running is false, so repeated calls
        /// do nothing. MachineInstance is fetched again because Stop disposes the previous one, and
        /// AbortIOComm is cleared so device I/O is allowed. The thread is a background thread named
        /// after the serial number.
        /// </summary>
        public override void Start()
        {
            if (!(this.CollectDataThread != null && this.CollectDataThread.IsAlive))
            {
                if (!Running)
                {
                    this.MachineInstance = this.MeterControl.MeterInfo.MachineInstance as PGC2Machine;
                    this.MachineInstance.AbortIOComm = false;
                    this.CollectDataThread = new Thread(new ThreadStart(this.ReadPressure));
                    this.CollectDataThread.Name = "DataPicker" + this.MeterControl.MeterInfo.SN;
                    this.CollectDataThread.IsBackground = true;
                    this.CollectDataThread.Start();
                    // StartDateTime is the origin of the timeInterval that DisplayMeasureChar
                    // passes to the UI.
                    this.StartDateTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Sets AbortIOComm so device I/O is told to stop, clears Running so the loops exit, then
        /// polls IsStop every 5 ms. It returns true if the thread reported stopped within about 100
        /// ms, and false on timeout or exception. The machine is disposed even after a timeout.
        /// </summary>
        public override bool Stop()
        {
            try
            {
                if (this.MachineInstance != null)
                {
                    this.MachineInstance.AbortIOComm = true;
                }
                bool isRight = true;
                this.Running = false;
                DateTime beginDateTime = DateTime.Now;
                while (!this.IsStop)
                {
                    Thread.Sleep(5);
                    if ((DateTime.Now - beginDateTime).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        isRight = false;
                        break;
                    }
                }
                if (this.MachineInstance != null)
                {
                    this.MachineInstance.Dispose();
                }

                return isRight;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Waits at most 100 ms for the buffer lock. It returns null when the lock is not obtained
        /// or the buffer is empty; otherwise it returns a new list with every buffered row and
        /// empties the buffer, so each row is handed out once. Callers must handle null.
        /// </summary>
        public override List<BufferPressureData> SyncReadBuffer()
        {
            if (Monitor.TryEnter(this.BufferLockObject, 100))
            {
                List<BufferPressureData> rows = null;
                try
                {
                    if (this.BufferPressureRows.Count == 0)
                    {
                        return rows;
                    }
                    rows = new List<BufferPressureData>();
                    rows.AddRange(this.BufferPressureRows.ToArray());
                    this.BufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(this.BufferLockObject);
                }
                return rows;
            }
            return null;
        }

        #endregion
        #endregion
        #region For Every Computer

        #region DatabaseHelper

        #region Sqlite


        /// <summary>
        /// Builds a log row from the gauge's current display value, target unit, temperature
        /// string, and max, min and average formatted in the target unit. It is tagged with the
        /// session RecordID and the current MeasureID, which callers increment beforehand.
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            string max = "";
            string min = "";
            string avg = "";
            max = this.pressureGauge.FormatPressureString(this.pressureGauge.MaxValue, this.pressureGauge.TargetUnit);
            min = this.pressureGauge.FormatPressureString(this.pressureGauge.MinValue, this.pressureGauge.TargetUnit);
            avg = this.pressureGauge.FormatPressureString(this.pressureGauge.AvgValue, this.pressureGauge.TargetUnit);
            BufferPressureData bufferData = new BufferPressureData(this.RecordID, this.MeasureID, this.pressureGauge.RealValueString, this.pressureGauge.TargetUnit, this.pressureGauge.RealTemperatureStr, current, max, min, avg);
            if (this.MeterControl.IsLeakTest)
            {
                bufferData.IsLeakData = true; 
            }
            return bufferData;
        }

        /// <summary>
        /// Called when a different serial answers after an outage. It turns logging off, removes
        /// the device entry for the new serial from the control, adopts the new serial and
        /// pressure, and re-reads the ranges and gauge type. The reread loop runs at tryCount 0 to
        /// 3, so at most four attempts 20 ms apart, stopping early once Range is filled. Any
        /// exception marks the meter Offline and returns false.
        /// </summary>
        public override bool ReplaceMeter(string serialNumber, string pressure)
        {
            try
            {
                this.MeterControl.LogFlag = false;
                this.MeterControl.RemoveDevice(serialNumber);
               
                //重新采集的生成序列有问题
                this.MeterControl.MeterInfo.SN = serialNumber;
                this.MeterControl.MeterInfo.RealPressure = pressure;
                int tryCount = 0;
                do //防止线程来不及写入，导致读出来的值为空
                {
                    if (tryCount > 3)
                    {
                        break;
                    }
                    BrareLia.Model.Gauge gauge = this.MeterControl.MeterInfo;
                    this.MachineInstance.ReadPressureRange(ref gauge);
                    this.MachineInstance.ReadElectricityRange(ref gauge);
                    this.MachineInstance.SetGuageType(ref gauge);
                    Thread.Sleep(20);
                    tryCount++;
                } while (string.IsNullOrEmpty(this.MeterControl.MeterInfo.Range));
                this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                this.MeterControl.ReCollect();
                LogWrapper.Debug("  MeterControl.ReCollect,882");
                this.MeterControl.SelectMe();
               
                return true;
            }
            catch (Exception ex)
            {
                this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Starts a logging session. It stamps the start time, resets Count and MeasureID, and
        /// builds RecordID from the serial number and the start time to the millisecond. interval
        /// is the total in seconds; for example, 1 h 0 min 5 s gives "3605".
        /// </summary>
        public override void Log()
        {
            this.StartLogDateTime = DateTime.Now;
            this.Count = 0;
            this.MeasureID = 0;
            this.RecordID = this.MeterControl.MeterInfo.SN + "_" + this.StartLogDateTime.ToString("yyyyMMddHHmmssfff");  
            string interval = (CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60) + CollectSetting.IntervalSeconds + "";
            string channelJsonString = string.Empty;

            string projectName = string.Empty;
            

            // A leak test stores one leak record instead of a regular log record. The progress
            // data starts with all times equal to the start time and empty values. The result data
            // starts with no leakage or rate. The control's UUT info and setting objects get fresh
            // IDs and are linked by the shared RecordID.
            if (this.MeterControl.IsLeakTest)
            {
                // 构造Leak的数据
                LeakModel leakModel = new LeakModel();
                leakModel.ID = this.RecordID;//记录编号一样 

                //创建时，LogProgress数据视为start=stop=now
                LeakProgressData leakProgressData = new LeakProgressData();
                leakProgressData.ID = System.Guid.NewGuid().ToString("N");
                leakProgressData.LeakModel_ID = leakModel.ID;
                leakProgressData.LogStartTime = this.StartLogDateTime;
                leakProgressData.LogEndTime = this.StartLogDateTime;
                leakProgressData.LeakStartTime = this.StartLogDateTime;
                leakProgressData.LeakEndTime = this.StartLogDateTime;
                leakProgressData.StartValue = "";
                leakProgressData.EndValue = "";
                leakProgressData.WaitTimeS = 0;
                leakModel.ProgressData = leakProgressData;

                LeakResultData leakResultData = new LeakResultData();
                leakResultData.ID = System.Guid.NewGuid().ToString("N");
                leakResultData.LeakModel_ID = leakModel.ID;
                leakResultData.Leakage = null;
                leakResultData.LeakRate = null;
                leakModel.ResultData = leakResultData;
                

                LeakUUTInfo leakUUTInfo = this.MeterControl.LeakUUTInfo;//放在类里面的原因，在RUN 的过程中可以修改，在LOG的过程中记录
                leakUUTInfo.ID = System.Guid.NewGuid().ToString("N");
                leakUUTInfo.LeakModel_ID = leakModel.ID;
                leakModel.UUTInfo = leakUUTInfo;

                LeakSetting leakSetting = this.MeterControl.LeakSetting;//放在类里面的原因，在RUN 的过程中可以修改，在LOG的过程中记录
                leakSetting.ID = System.Guid.NewGuid().ToString("N");
                leakSetting.LeakModel_ID = leakModel.ID;
                leakModel.Setting = leakSetting;

                LeakDBHelper.CreateRecord(leakModel);
            }
            else
            {
                // The regular path adds the record row, then one row per channel from the control.
                // If the record or any channel insert fails, logging is switched off.
                bool result = BrareLia.DataAccess.LogIIRecord.Instance.Add(this.RecordID, this.RecordName, this.StartLogDateTime, interval, this.MeterControl.MeterInfo, null, "", channelJsonString, projectName);
                //for child channel
                List<ChannelInfoStruct> channels = this.MeterControl.ConvertToChannelInfo();
                bool channelResult = true;
                foreach (var channel in channels)
                {
                    // Because of &&, once one channel insert fails, the Add calls for the
                    // remaining channels are skipped.
                    channelResult = channelResult && DataAccess.ADT760ChannelInfo.Instance.Add(channel.ChannelName, this.RecordID, channel.Unit, channel.ID, channel.Down, channel.SN, channel.Up);
                    try
                    {
                        Boolean  showAlarm = true; //实际采集的时候，是否显示，参考F8F11  
                        // Accepts TRUE or FALSE in any case; any other value, including empty,
                        // leaves alarms shown.
                        string IsShowAlarmInDataShow = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.MeterControl.MeterInfo.SN, "IsShowAlarmInDataShow");
                        if (IsShowAlarmInDataShow.ToUpper().Equals("TRUE"))
                        {
                            showAlarm = Boolean.Parse(IsShowAlarmInDataShow);
                        }
                        else if (IsShowAlarmInDataShow.ToUpper().Equals("FALSE"))
                        {
                            showAlarm = Boolean.Parse(IsShowAlarmInDataShow);
                        }
                        else
                        {
                            showAlarm = true;
                        }

                        if (showAlarm)
                        {
                            // A missing alarm limit is stored as 0 with its have flag false, so
                            // stored rows can tell "no limit" from a limit of 0.
                            double alarmUp = this.MeterControl.AlarmUp == null ? 0 : (double)this.MeterControl.AlarmUp;
                            double alarmDown = this.MeterControl.AlarmDown == null ? 0 : (double)this.MeterControl.AlarmDown;
                            var target = this.MeterControl.MeterInfo.TargetUnit;

                            var haveUp = this.MeterControl.AlarmUp == null ? false : true;
                            var haveDown = this.MeterControl.AlarmDown == null ? false : true;
                            var alarmResult = DataAccess.NewDSet.MultiChannelAlarm.Instance.Insert(channel.ChannelName, alarmUp, alarmDown, target, this.RecordID, haveUp, haveDown);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing alarm insert is only logged; it does not change the session's
                        // success result.
                        LogWrapper.Exception(ex);
                    }
                }

                if (!result || !channelResult)
                {
                    this.MeterControl.OnLogFlagChanging(false);
                }
            }

        }

        #endregion

        /// <summary>
        /// Makes Counts sleeps, each between minvalue and maxValue−1 ms. Running is checked before
        /// each sleep, so Stop takes effect within one sleep.
        /// </summary>
        public override void DelayTime(Random rand, int Counts, int minvalue, int maxValue)
        {
            for (int randCount = 0; randCount < Counts; randCount++)
            {
                if (!this.Running)
                {
                    return;
                }
                Thread.Sleep(rand.Next(minvalue, maxValue));
            }
        }

        #endregion

        #endregion

        #region ConvertModel

        /// <summary>
        /// Builds channel definitions keyed by channel type. Pressure is always included;
        /// atmosphere, temperature and electricity depend on the record flags, and electricity also
        /// requires DeviceType PGC2. Each key is added at most once, and each channel gets a fresh
        /// UpdateID value.
        /// </summary>
        public override Dictionary<LogIIChannelType, ChannelInfoStruct> ConvertToChannelInfo(BrareLia.Model.Gauge gauge, BrareLia.BizLogic.LogIIRecord record)
        {
            Dictionary<LogIIChannelType, ChannelInfoStruct> objs = new Dictionary<LogIIChannelType, ChannelInfoStruct>();
            int intSN = 0;
            try
            {
                // A serial that does not parse as an integer is logged and stored as 0.
                intSN = Convert.ToInt32(gauge.SN.ToString());
            }
            catch(Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
           
            //Pressure
            ChannelInfoStruct pressure = new ChannelInfoStruct();
            pressure.ID = UpdateID();
            pressure.SN = intSN;
            pressure.RecordID = "";
            pressure.ChannelName = "Inner_Pressure";
            pressure.Down = gauge.RangeLow;
            pressure.Up = gauge.RangeHigh;
            pressure.Unit = gauge.RealUnit;

            objs.Add(LogIIChannelType.IPM, pressure);

            //Atm
            if (this.IsRecordAtm())
            {
                ChannelInfoStruct atm = new ChannelInfoStruct();
                atm.ID = UpdateID();
                atm.SN = intSN;
                atm.RecordID = "";
                atm.ChannelName = "Inner_Atm";
                // The atmosphere channel takes its bounds and unit from the gauge's pressure range
                // and RealUnit.
                atm.Down = gauge.RangeLow;
                atm.Up = gauge.RangeHigh;
                atm.Unit = gauge.RealUnit;

                objs.Add(LogIIChannelType.ATM, atm);
            }
            //Temperature
            if (this.IsRecordTemperature())
            {
                ChannelInfoStruct temperature = new ChannelInfoStruct();
                temperature.ID = UpdateID();
                temperature.SN = intSN;
                temperature.RecordID = "";
                temperature.ChannelName = "Inner_Temperature";
                temperature.Down = gauge.RangeLow;
                temperature.Up = gauge.RangeHigh;
                //实时值写入的位置区别
                temperature.Unit = gauge.SoftwareTemperatureUnit.Symbol;
                objs.Add(LogIIChannelType.TEMP, temperature);
            }

            //Electricity
            if (gauge.DeviceType == BrareLia.BizLogic.DeviceTypeEnum.PGC2)
            {
                if (this.IsRecordElectricity())
                {
                    ChannelInfoStruct electricity = new ChannelInfoStruct();
                    electricity.ID = UpdateID();
                    electricity.SN = intSN;
                    electricity.RecordID = "";
                    electricity.ChannelName = "Inner_Electricity";
                    electricity.Down = gauge.RangeElectricityLow;
                    electricity.Up = gauge.RangeElectricityHigh;
                    electricity.Unit = gauge.RealElectricityUnit;//PGC是实时值

                    objs.Add(LogIIChannelType.EM_ELEC, electricity);
                }
            }
            return objs;
        }

        /// <summary>
        /// Produces one data point per enabled channel, all stamped with the same time. Each point
        /// links to the control's ChannelPID, ChannelAID, ChannelTID or ChannelEID.
        /// gauge.MeterControl must be a UcMeterPGC2 and MachineInstance a PGC2Machine. Electricity
        /// is left out here when IsPGC2_S is set.
        /// </summary>
        public override List<ChannelDataStruct> ConvertToChannelData(BrareLia.Model.Gauge gauge)
        {
            List<ChannelDataStruct> channels = new List<ChannelDataStruct>();
            DateTime now = DateTime.Now;
            UcMeterPGC2 meter = gauge.MeterControl as UcMeterPGC2;
            //Pressure
            ChannelDataStruct pressure = new ChannelDataStruct();
            pressure.ID = UpdateID();
            pressure.ChannelInfoID = meter.ChannelPID;
            pressure.ChannelValue = gauge.RealValue;
            pressure.CollectTime = now;

            channels.Add(pressure);
            //Atm
            //PGC1000 1#
            PGC2Machine machine = gauge.MachineInstance as PGC2Machine;
            if (this.IsRecordAtm())
            {
                ChannelDataStruct atm = new ChannelDataStruct();
                atm.ID = UpdateID();
                atm.ChannelInfoID = meter.ChannelAID;
                atm.ChannelValue = gauge.RealAtmValue;
                atm.CollectTime = now;
                channels.Add(atm);
            }
            //Temperature
            if (this.IsRecordTemperature())
            {
                ChannelDataStruct temerature = new ChannelDataStruct();
                temerature.ID = UpdateID();
                temerature.ChannelInfoID = meter.ChannelTID;
                // Temperature uses the numeric Value of RealTemperature, while the other channels
                // take the gauge's plain numeric properties.
                temerature.ChannelValue = gauge.RealTemperature.Value;
                temerature.CollectTime = now;
                channels.Add(temerature);
            }
            //Electricity
            //PGC1000 1#
            if (!machine.IsPGC2_S)
            {
                if (this.IsRecordElectricity())
                {
                    ChannelDataStruct electricity = new ChannelDataStruct();
                    electricity.ID = UpdateID();
                    electricity.ChannelInfoID = meter.ChannelEID;
                    electricity.ChannelValue = gauge.RealElectricityValue;
                    electricity.CollectTime = now;
                    channels.Add(electricity);
                }
            }
            return channels;
        }
        #endregion
    }
}
