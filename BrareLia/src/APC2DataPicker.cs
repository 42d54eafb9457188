/*
 * Reads one APC2 pressure gauge on a background thread and feeds its readings to the meter
 * control's display and log buffer. Start launches ReadPressure, which opens the port, waits in
 * AdvanceReadMeasure for a first usable "value:unit" reply, and loops in CycleReadMeasure until
 * Running is cleared or the control is disposed; DeviceChange then releases the machine and IsStop
 * is raised for Stop. Each cycle delays, reads, validates the text in AdjustLogic, rechecks the
 * gauge's identity after an outage, restarts collection on unit changes, then logs and draws.
 * Logged rows pass through WriteDelegate into BufferPressureRows under BufferLockObject, and
 * SyncReadBuffer drains them from another thread. Log opens the record whose RecordID and
 * StartLogDateTime later rows use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrareLia
{
    /// <summary>
    /// Binds the reader to one UcMeterAPC2 control; the base class's Running and IsStop flags are
    /// how the reader thread and Stop coordinate.
    /// </summary>
    public class APC2DataPicker : SingleDataPickerBase
    {
        /// <summary>
        /// Last row handed to WriteDelegate; its Date is the base for the next logging deadline,
        /// and while it is null the next logged cycle writes at once.
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }

        /// <summary>
        /// Guards BufferPressureRows between the asynchronous writes from WriteDelegate and the
        /// drain in SyncReadBuffer.
        /// </summary>
        public override object BufferLockObject { get; set; } = new object();

        /// <summary>
        /// Rows waiting to be collected by SyncReadBuffer, which empties the list each time it
        /// returns rows.
        /// </summary>
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();

        /// <summary>
        /// Newest sample taken while logging, written or not; SaveMeasureValue compares it with a
        /// fresh reading to pick the one nearest the deadline.
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }

        /// <summary>
        /// Fetched again from MeterInfo in Start and set to null by DeviceChange when the reader
        /// thread ends.
        /// </summary>
        public IOComm.APC2Machine MachineInstance { get; set; }

        public UcMeterAPC2 MeterControl { get; set; }

        public APC2DataPicker()
        {
        }

        /// <summary>
        /// Starts in the stopped state (Running false, IsStop true) so the first Start launches a
        /// thread and an early Stop returns at once.
        /// </summary>
        public APC2DataPicker(UcMeterAPC2 meter)
        {
            MeterControl = meter;
            Running = false;
            IsStop = true;
            // The "as" cast leaves MachineInstance null if the meter's machine is not an
            // APC2Machine.
            MachineInstance = meter.MeterInfo.MachineInstance as IOComm.APC2Machine;
            GaugeInstance = meter.MeterInfo;
            ReadIsStopLogOffline();
        }

        /// <summary>
        /// USB attach/detach handler: an attached client marks the meter online, a detached one
        /// marks it offline and closes the channel. Nothing changes when no channel exists, and any
        /// failure, including a channel that is not a USB client, is only logged.
        /// </summary>
        public override void usb_OnDeviceChanged(object sender, EventArgs e)
        {
            try
            {
                if (MachineInstance.DeviceInstance.CommInstance != null)
                {
                    if (
                      (MachineInstance.DeviceInstance.CommInstance as Selbera.Comm.Core.iUsbClient).Client.IsAttached
                      )
                    {
                        MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                        MachineInstance.DeviceInstance.CommInstance.Close();
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Serial check: an existing channel's IsOpen decides the status; without a channel the
        /// event's ConnectionState decides it.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(
            IOComm.CheckSerialPortConnectionEventArgs args)
        {
            try
            {
                if (MachineInstance.DeviceInstance.CommInstance != null)
                {
                    if ((MachineInstance.DeviceInstance.CommInstance).IsOpen)
                    {
                        MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                        MachineInstance.DeviceInstance.CommInstance.Close();
                    }
                }
                else
                {
                    MeterControl.MeterInfo.Status = (args.ConnectionState) ? BizLogic.MeterStatus.Online : BizLogic.MeterStatus.Offline;
                }
            }
            catch (System.Exception ex)
            {

                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Network state handler: probes the gauge with a pressure read; an empty reply marks the
        /// meter offline and disposes the machine.
        /// </summary>
        public override void machine_OnNetDeviceStateChangedEvent(object sender, EventArgs e)
        {
            try
            {
                var readMsg = MachineInstance.ReadPressure();
                if (string.IsNullOrEmpty(readMsg))
                {
                    MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                    MachineInstance.Dispose();
                }
                else
                {
                    MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Online;
                }

            }
            catch (System.Exception e1)
            {
                LogWrapper.Exception(e1);
            }


        }

        /// <summary>
        /// Returns without effect while the reader thread is alive or Running is set, so repeated
        /// calls never start a second reader.
        /// </summary>
        public override void Start()
        {
            if (CollectDataThread != null && CollectDataThread.IsAlive)
            {
                return;
            }
            if (Running)
            {
                return;
            }
            MachineInstance = MeterControl.MeterInfo.MachineInstance as IOComm.APC2Machine;
            // Clears the abort flag a previous Stop may have set, otherwise the new thread's I/O
            // would be cut short.
            MachineInstance.AbortIOComm = false;
            CollectDataThread = new System.Threading.Thread(new System.Threading.ThreadStart(ReadPressure));
            CollectDataThread.Name = "DataPicker" + MeterControl.MeterInfo.SN;
            // A background thread does not keep the process alive on exit.
            CollectDataThread.IsBackground = true;
            CollectDataThread.Start();
            StartDateTime = System.DateTime.Now;
        }

        /// <summary>
        /// Sets AbortIOComm to break any blocking I/O, clears Running so every loop exits, then
        /// polls IsStop every 5 ms for about 100 ms. Returns false on timeout or exception; the
        /// machine is disposed whether or not the reader finished.
        /// </summary>
        public override bool Stop()
        {
            try
            {

                if (MachineInstance != null)
                {
                    MachineInstance.AbortIOComm = true;
                }
                var stopResult = true;
                Running = false;
                var shutdownDateTime = DateTime.Now;
                while (!IsStop)
                {
                    System.Threading.Thread.Sleep(5);
                    // The cap keeps callers from blocking; after a false result the reader may
                    // still be running.
                    if ((DateTime.Now - shutdownDateTime).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        stopResult = false;
                        break;
                    }
                }
                if (MachineInstance != null)
                {
                    MachineInstance.Dispose();
                }
                return stopResult;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Created by ReadPressure on the reader thread; SaveMeasureValue calls it through
        /// BeginInvoke so buffer writes do not hold up the read loop.
        /// </summary>
        public override AsyncWriteDelegate WriteDelegate { get; set; }

        /// <summary>
        /// Recall the pressure
        /// </summary>
        public override void ReadPressure()
        {
            LogWrapper.Info("ReadPressure:START");
            // Running must be true before the loops start, and IsStop false so Stop waits for this
            // thread.
            Running = true;
            IsStop = false;
            // Every appended row is added under BufferLockObject, matching the lock SyncReadBuffer
            // takes.
            WriteDelegate = new AsyncWriteDelegate(data => { lock (BufferLockObject) BufferPressureRows.Add(data); });
            MachineInstance.Open(MeterControl.MeterInfo.PortName);
            // Order: wait for a first valid reading, read until stopped, release the machine;
            // IsStop is raised only after all three, which is what Stop polls for.
            AdvanceReadMeasure();
            CycleReadMeasure();
            DeviceChange();
            IsStop = true;
            LogWrapper.Info("ReadPressure:END");
        }

        /// <summary>
        /// Advanced reading
        /// </summary>
        public override void AdvanceReadMeasure()
        {
            // Blocks until the gauge is online and returns a "value:unit" string, or until Running
            // is cleared by Stop.
            do
            {
                // Checked each pass so Stop can end the wait before the gauge ever answers.
                if (!Running)
                {
                    return;
                }
                try
                {
                    System.Threading.Thread.Sleep(20);
                    // The reply goes both into the field used by the loop condition and into
                    // MeterInfo.RealPressure; a failed read is logged and retried after the next
                    // 20 ms sleep.
                    pressure = MeterControl.MeterInfo.RealPressure = MachineInstance.ReadPressure();
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            } while (!(GaugeInstance.Status == BizLogic.MeterStatus.Online && !string.IsNullOrEmpty(pressure) &&
                     pressure.Contains(":")) || pressure.Length < 2);
        }

        /// <summary>
        /// Each pass: delay, read, then the gates AdjustLogic, OfflineToOnline and ReCollectData; a
        /// gate returning false skips saving and drawing for that pass only. The loop ends when the
        /// control is disposed or Running is cleared.
        /// </summary>
        public override void CycleReadMeasure()
        {
            while (true)
            {
                System.Threading.Thread.Sleep(10);
                // Refreshed every pass so changes to MeterInfo, such as a new serial from
                // ReplaceMeter, are seen.
                GaugeInstance = MeterControl.MeterInfo;
                try
                {
                    if (MeterControl.IsDisposed)
                    {
                        return;
                    }
                    // Sleeps longer while meterOffline is set; Running is checked between sleeps,
                    // so Stop cuts the delay short.
                    DelayTime(meterOffline, ref rand);
                    if (!Running)
                    {
                        return;
                    }
                    var onlineCounts533 = MeterControl.MainForm.GetOnlineDeviceCounts();

                    UpdateMeasureValue(true);
                    // While the control is waiting, readings are taken but not validated, logged
                    // or drawn.
                    if (MeterControl.Waitting)
                    {
                        System.Threading.Thread.Sleep(50);
                        LogWrapper.Debug("Waitting Status...");
                        continue;
                    }

                    // Order matters: AdjustLogic fills pressureData, which ReCollectData reads,
                    // and the identity check after an outage must come before any unit comparison.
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
                catch (System.Exception ex)
                {
                    LogWrapper.Exception(ex);
                    // An exception ends the loop only when the control has been disposed;
                    // otherwise the next pass retries.
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Get the pressure measurements
        /// </summary>
        public override bool UpdateMeasureValue(bool isExist)
        {
            // With false nothing is read. Temperature is refreshed as "value:symbol" only when
            // IsRecordTemperature allows; otherwise the previous temperature text stays.
            if (!isExist) return false;
            pressure = MachineInstance.ReadPressure();
            if (IsRecordTemperature())
            {
                var tempUnit = MachineInstance.GetTemperature();
                temperature = $"{tempUnit.Value}:{tempUnit.Unit.Symbol}";
            }
            return true;
        }

        /// <summary>
        /// Delayed reading of pressure to reduce the processor load
        /// </summary>
        public override void PauseOrDelay()
        {
            // Reseeded on each call from the current millisecond squared, at most 999 × 999 =
            // 998001, which fits an int.
            rand = new System.Random((System.DateTime.Now.Millisecond * System.DateTime.Now.Millisecond));
            // Offline: up to 10 sleeps of 40–49 ms (Random.Next excludes the upper bound), about
            // 0.4–0.5 s in all. Online, not logging: 4 × 25–49 ms. Logging with an interval of at
            // least 1 s: 4 × 20–29 ms. Logging faster than 1 s: no delay.
            if (MeterControl.MeterInfo.Status == BizLogic.MeterStatus.Offline)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (!Running)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(rand.Next(40, 50));
                }
            }
            else
            {
                if (!MeterControl.LogFlag)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (!Running)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(rand.Next(25, 50));
                    }
                }
                else if (MeterControl.LogFlag && CollectSetting.TotalIntervalSeconds >= 1)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (!Running)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(rand.Next(20, 30));
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only text with a colon, at least 2 characters and a numeric part before the
        /// colon. Consecutive rejects are counted in NoValueTimes; the first three only show "no
        /// value", and the fourth marks the meter offline and sets meterOffline so OfflineToOnline
        /// rechecks the gauge's identity.
        /// </summary>
        public override bool AdjustLogic()
        {
            if (string.IsNullOrEmpty(pressure) || !pressure.Contains(":") || pressure.Length < 2)
            {
                NoValueTimes++;
                MeterControl.SetNoValueShow();
                LogWrapper.Debug(GaugeInstance.SN + "_NoValueTimes634:" + NoValueTimes);
                if (NoValueTimes > 3)
                {
                    // Empty or colon-less text clears the displayed pressure and temperature; the
                    // parse-failure branch below keeps the raw text instead.
                    GaugeInstance.RealPressure = "";
                    GaugeInstance.RealTemperature = Selbera.Domain.Thermology.Temperature.Empty;
                    MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                    // The timestamp is refreshed on the first change to offline, or when more than
                    // 0.3 s have passed since the last refresh.
                    if (!meterOffline || (System.DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds > 0.3)
                    {
                        lastUpdateExceptionTextDateTime = System.DateTime.Now;
                    }
                    meterOffline = true;
                    LogWrapper.Debug(" meterOffline = true,573");
                }
                return false;
            }
            NoValueTimes = 0;
            // For example "1.013:bar" gives ["1.013", "bar"]; only index 0 (value) and index 1
            // (unit) are read later, and further segments are ignored.
            pressureData = pressure.Split(':').ToList();
            double pValue = Double.NaN;
            // The parsed number decides only acceptance; the text itself is what the rest of the
            // cycle uses.
            if (pressureData[0].Length == 0 || pressureData[1].Length == 0 ||
                !Selbera.Domain.DataProcessing.DataConverter.StringToChinaDouble(pressureData[0], ref pValue))
            {
                NoValueTimes++;
                MeterControl.SetNoValueShow();
                if (NoValueTimes > 3)
                {
                    GaugeInstance.RealPressure = pressure;
                    GaugeInstance.RealTemperatureStr = this.temperature;
                    MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                    if (!meterOffline || (System.DateTime.Now - lastUpdateExceptionTextDateTime).TotalSeconds > 0.3)
                    {
                        lastUpdateExceptionTextDateTime = System.DateTime.Now;
                    }

                    meterOffline = true;
                    LogWrapper.Debug(" meterOffline = true,603");
                }
                return false;
            }
            // Any accepted reading resets the count, so only unbroken runs of bad replies reach
            // the limit.
            NoValueTimes = 0;

            return true;
        }

        /// <summary>
        /// When the equipment from offline to online
        /// </summary>
        public override bool OfflineToOnline()
        {
            // After an outage the gauge's serial is read back. No reply keeps the meter offline. A
            // different serial hands over to ReplaceMeter; the same serial restores the readings.
            // Either way the pass returns false, so nothing from the reconnecting pass is logged.
            if (meterOffline)
            {
                string machineCODE = MachineInstance.ReadPressureCode();
                if (string.IsNullOrEmpty(machineCODE))
                {
                    return false;
                }
                else
                {
                    if (!machineCODE.Equals(GaugeInstance.SN))
                    {
                        ReplaceMeter(machineCODE, pressure);
                    }
                    else
                    {
                        GaugeInstance.RealPressure = pressure;
                        GaugeInstance.RealTemperatureStr = this.temperature;
                        LogWrapper.Debug("  MeterControl.ReCollect,638");
                    }
                    meterOffline = false;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// In Automatic mode a restart is needed when SwitchedUnit is set or the unit the gauge
        /// reports (mapped from its alias) differs from RealUnit, ignoring case. Otherwise it is
        /// needed when TargetUnit differs from the profile's target unit. A restart pushes the text
        /// to the UI, calls ReCollect, resets Count, asks for an alarm refresh and skips this pass.
        /// </summary>
        public override bool ReCollectData()
        {
            if (GaugeInstance.DeviceProfile.PressureUnitType == Model.PressureUnitType.Automatic)
            {
                if (GaugeInstance.DeviceProfile.SwitchedUnit ||
                        !GaugeInstance.RealUnit.ToUpper().Equals(BizLogic.PressureConversion.ConvertUnitAliasToName(pressureData[1]).ToUpper()))
                {
                    GaugeInstance.DeviceProfile.SwitchedUnit = false;
                    unitChanged = true;
                    LogWrapper.Debug(" unitChanged = true,716");

                }
            }
            else
            {
                if (!GaugeInstance.TargetUnit.ToUpper().Equals(GaugeInstance.DeviceProfile.TargetPressureUnit.Name.ToUpper()))
                {
                    unitChanged = true;
                    LogWrapper.Debug(" unitChanged = true,724");
                }
            }
            if (unitChanged)
            {
                GaugeInstance.RealPressure = pressure;
                MeterControl.UpdateUI(true, false, false, 0, 0, GaugeInstance);
                MeterControl.ReCollect();
                Count = 0;
                unitChanged = false;
                MeterControl.IsNeedRefreshAlarm = true;
                return false;
            }

            return true;
        }
        public override void SaveMeasureValue()
        {
            // Runs only while logging. The first row is written at once with the current time;
            // later rows fall on a grid of LastLogData.Date plus TotalIntervalSeconds ×
            // LoggingIntervalFactor.
            if (MeterControl.LogFlag)
            {
                var current = System.DateTime.Now;
                if (LastLogData == null)
                {
                    MeasureID++;
                    var data = GetData(current);
                    LastPickData = data;
                    WriteDelegate.BeginInvoke(data, null, null);
                    LastLogData = data;
                }
                else if (LastLogData != null || LastPickData != null)
                {
                    // For example, an interval of 1 s with factor 1 and a last row at 10.000 s
                    // puts the deadline at 11.000 s.
                    var NeedLogTime = LastLogData.Date.AddSeconds(((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor));
                    if (current > NeedLogTime)
                    {
                        // More than a whole interval past the deadline (after 12.000 s in the
                        // example), the grid is dropped and a fresh row is stamped with the
                        // current time.
                        if (current > NeedLogTime.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                        {
                            NeedLogTime = current;
                            MeasureID++;
                            var data = GetData(NeedLogTime);
                            WriteDelegate.BeginInvoke(data, null, null);
                            LastLogData = data;
                        }
                        else
                        {
                            // Within one interval the sample nearer the deadline wins. With the
                            // previous pick at 10.950 and now at 11.020, 0.050 > 0.020, so the
                            // fresh reading is stamped 11.000; at 11.100 the previous pick is
                            // nearer and its copy is written.
                            var BeforeDistance = NeedLogTime - LastPickData.Date;
                            var AfterDistance = current - NeedLogTime;
                            if (BeforeDistance > AfterDistance)
                            {
                                MeasureID++;
                                var data = GetData(NeedLogTime);
                                LastLogData = data;
                                WriteDelegate.BeginInvoke(data, null, null);
                                LastLogData = data;
                            }
                            else
                            {
                                MeasureID++;
                                // The clone, not LastPickData, gets the deadline as its Date and
                                // the new MeasureID.
                                BufferPressureData copy = LastPickData.Clone();
                                copy.Date = NeedLogTime;
                                copy.MeasureID = MeasureID;
                                WriteDelegate.BeginInvoke(copy, null, null);
                                LastLogData = copy;
                            }
                        }
                    }

                    // Refreshed on every logging pass so the next deadline can compare against it.
                    LastPickData = GetData(current);
                }
                // With a test time set, logging ends TotalSeconds after StartLogDateTime (set by
                // Log); in single-device mode the main form's logging is stopped too.
                if (!CollectSetting.NoSetTestTime)
                {
                    var dateDiff = (System.DateTime.Now - StartLogDateTime).TotalSeconds;
                    if (dateDiff >= CollectSetting.TotalSeconds)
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
            // Every accepted reading updates the gauge's text fields, but the UI is refreshed only
            // when one of the throttles below has expired.
            GaugeInstance.RealPressure = pressure;
            GaugeInstance.RealTemperatureStr = this.temperature;
            bool isUpdateChart = false;
            bool isUpdateAllChart = false;
            bool isUpdateText = false;
            double measureSeconds = (System.DateTime.Now - StartDateTime).TotalSeconds;
            readSeconds++;
            // Adds a random 10–19 ms pause to each displayed pass.
            System.Threading.Thread.Sleep(rand.Next(10, 20));


            // Text refreshes at most about every 0.3 s.
            if ((System.DateTime.Now - lastUpdateTextDateTime).TotalSeconds > 0.3)
            {
                isUpdateText = true;
                lastUpdateTextDateTime = System.DateTime.Now;
            }

            // The full chart refreshes after 1 s, or after 0.5 s when onlineCounts is 1.
            if ((System.DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 1 || (onlineCounts == 1 && (System.DateTime.Now - lastUpdateAllChartDateTime).TotalSeconds > 0.5))
            {
                isUpdateAllChart = true;
                lastUpdateAllChartDateTime = System.DateTime.Now;
            }

            // The short chart refreshes after 2 s, or after 1 s when onlineCounts is 1.
            if ((System.DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 2
                || (onlineCounts == 1 && (System.DateTime.Now - lastUpdateAbbrChartDateTime).TotalSeconds > 1))
            {
                isUpdateChart = true;
                lastUpdateAbbrChartDateTime = System.DateTime.Now;
            }

            if (isUpdateText || isUpdateAllChart || isUpdateChart)
            {
                // Count is the point index passed to UpdateUI; it restarts at 0 after a recollect
                // and grows by one per refresh.
                if (MeterControl.IsRecollect)
                {
                    Count = 0;
                    MeterControl.IsRecollect = false;
                }
                MeterControl.UpdateUI(isUpdateText, isUpdateAllChart, isUpdateChart, Count, measureSeconds, GaugeInstance);
                Count++;
            }

        }

        /// <summary>
        /// Runs as the reader ends: disposes and forgets the machine, so Start must fetch it again
        /// from MeterInfo.
        /// </summary>
        public override void DeviceChange()
        {
            try
            {

                if (MachineInstance != null)
                {
                    MachineInstance.Dispose();
                }
                MachineInstance = null;
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Handles a different gauge answering on the same port: stops logging, adopts the new
        /// serial and pressure, reads the gauge type, then retries reading range and type until
        /// Range is non-empty. Success marks the meter online, restarts collection and selects the
        /// control; any exception marks it offline and returns false.
        /// </summary>
        public override bool ReplaceMeter(string serialNumber, string pressure)
        {
            try
            {
                MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.RealPressure = pressure;
                MeterControl.MeterInfo.GaugeType = MachineInstance.GetSELVENOMachineType();
                int readPressureTimes = 0;
                do
                {
                    // The check runs before each attempt, so at most 4 attempts (counts 0 to 3)
                    // with 20 ms between them.
                    if (readPressureTimes > 3)
                    {
                        break;
                    }
                    var tempInfo = MeterControl.MeterInfo;
                    MachineInstance.ReadPressureRange(ref tempInfo);
                    MachineInstance.SetGuageType(ref tempInfo);
                    System.Threading.Thread.Sleep(20);
                    readPressureTimes++;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));
                MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Online;
                MeterControl.ReCollect();
                LogWrapper.Debug("  MeterControl.ReCollect,882");
                MeterControl.SelectMe();

                return true;
            }
            catch (Exception e1)
            {
                MeterControl.MeterInfo.Status = BizLogic.MeterStatus.Offline;
                LogWrapper.Exception(e1);
                return false;
            }
        }

        public override void Log()
        {
            // StartLogDateTime, Count and MeasureID are reset here; SaveMeasureValue and GetData
            // number and time rows from them.
            StartLogDateTime = System.DateTime.Now;
            Count = 0;
            MeasureID = 0;
            // RecordID is the serial, an underscore, and the start time to the millisecond as 17
            // digits.
            RecordID = this.MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
            // The interval in seconds as text; for example 0 h, 1 min and 30 s gives "90".
            string timeSpan = ((decimal)(CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60) + (decimal)(CollectSetting.IntervalSeconds)).ToString();
            string operationId = string.Empty;//备注
            string orderID = string.Empty;//订单号
           
            // Leak test: a leak record is created whose progress times all equal the start time,
            // with empty start/end values and no leakage or rate yet.
            if (MeterControl.IsLeakTest)
            {///检漏
                Leak.LeakModel leakModel = new Leak.LeakModel();
                leakModel.ID = RecordID;
                Leak.LeakProgressData lpgData = new Leak.LeakProgressData() { };
                lpgData.ID = Guid.NewGuid().ToString("N");
                lpgData.LeakModel_ID = leakModel.ID;
                lpgData.LogStartTime = StartLogDateTime;
                lpgData.LogEndTime = StartLogDateTime;
                lpgData.LeakStartTime = StartLogDateTime;
                lpgData.LeakEndTime = StartLogDateTime;
                lpgData.StartValue = "";
                lpgData.EndValue = "";
                lpgData.WaitTimeS = 0;
                leakModel.ProgressData = lpgData;
                Leak.LeakResultData lrd = new Leak.LeakResultData() { };
                lrd.ID = Guid.NewGuid().ToString("N");
                lrd.LeakModel_ID = leakModel.ID;
                lrd.Leakage = null;
                lrd.LeakRate = null;
                leakModel.ResultData = lrd;
                // The control's UUT info and leak settings each get a new ID linked to this record
                // before being stored.
                Leak.LeakUUTInfo uutInfo = MeterControl.LeakUUTInfo;

                uutInfo.ID = Guid.NewGuid().ToString("N");
                uutInfo.LeakModel_ID = leakModel.ID;
                leakModel.UUTInfo = uutInfo;
                Leak.LeakSetting settingInfo = MeterControl.LeakSetting;
                settingInfo.ID = Guid.NewGuid().ToString("N");
                settingInfo.LeakModel_ID = leakModel.ID;
                leakModel.Setting = settingInfo;
                Leak.LeakDBHelper.CreateRecord(leakModel);
            }
            else
            {
                //record
                DataAccess.LogIIRecord.Instance.Add(RecordID, RecordName, StartLogDateTime, timeSpan,
                    MeterControl.MeterInfo, null, "", operationId, orderID
                    );

                try
                {
                    bool isRecordAlarm = true;
                    //验证记录状态
                    var shouldRecrdAlarm = Base.Utilities.ReadINIValue(Base.GlobalParameters.AlarmFilePath, MeterControl.MeterInfo.SN, "IsShowAlarmInDataShow");
                    // "TRUE" or "FALSE" in any case decides; any other text records alarms.
                    if (shouldRecrdAlarm.ToUpper().Equals("TRUE"))
                    {
                        isRecordAlarm = true;
                    }
                    else if (shouldRecrdAlarm.ToUpper().Equals("FALSE"))
                    {
                        isRecordAlarm = false;
                    }
                    else
                    {
                        isRecordAlarm = true;
                    }
                    if (isRecordAlarm)
                    {
                        //alarm 
                        double? AlarmUpValue = (MeterControl.AlarmUp == null) ? 0
                            : MeterControl.AlarmUp;
                        double? AlarmDownValue = (MeterControl.AlarmDown == null) ? 0
                            : MeterControl.AlarmDown;
                        string alarmUnit = MeterControl.MeterInfo.TargetUnit;
                        var have_alarm_up = MeterControl.AlarmUp != null;
                        var have_alarm_down = MeterControl.AlarmDown != null;
                        bool isSucc = DataAccess.NewDSet.Alarm.Instance.Insert(
                           AlarmUpValue,
                           AlarmDownValue,
                           alarmUnit,
                        RecordID,
                        have_alarm_up,
                           have_alarm_down
                            );
                    }
                }
                catch
                {
                }
            }

        }

        public override List<BufferPressureData> SyncReadBuffer()
        {
            // Waits at most 100 ms for the lock so a busy writer cannot stall the caller; null
            // means either no lock or no rows.
            if (System.Threading.Monitor.TryEnter(BufferLockObject, 100))
            {
                try
                {
                    if (BufferPressureRows.Count == 0)
                    {
                        return null;
                    }
                    else
                    {
                        // Returns a new list and clears the buffer under the same lock, so each
                        // row is handed out once.
                        var returnResult = new List<BufferPressureData>();
                        returnResult.AddRange(BufferPressureRows.ToArray());
                        BufferPressureRows.Clear();
                        return returnResult;
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(BufferLockObject);
                }
            }
            return null;
        }
        /// <summary>
        /// Builds a row from the gauge's current state: max, min and average formatted in
        /// TargetUnit, the real value, the temperature value, the given time, and the current
        /// RecordID and MeasureID; rows made during a leak test are flagged.
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            string MaxValue = "";
            string MinValue = "";
            string AvgValue = "";
            MaxValue = GaugeInstance.FormatPressureString(GaugeInstance.MaxValue, GaugeInstance.TargetUnit);
            MinValue = GaugeInstance.FormatPressureString(GaugeInstance.MinValue, GaugeInstance.TargetUnit);
            AvgValue = GaugeInstance.FormatPressureString(GaugeInstance.AvgValue, GaugeInstance.TargetUnit);


            string RealTemperatureValue = GaugeInstance.RealTemperature.Value.ToString();

            BufferPressureData data;

            data = new BufferPressureData(
              RecordID,
              MeasureID,
              GaugeInstance.RealValueString,
              GaugeInstance.TargetUnit,
              RealTemperatureValue,
              current, MaxValue, MinValue, AvgValue);
            if (MeterControl.IsLeakTest)
            {
                data.IsLeakData = true;
            }
            return data;
        }
        /// <summary>
        /// Same delays as PauseOrDelay, but the offline case follows the meterOffline argument, and
        /// the caller's Random is used as given.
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
                    System.Threading.Thread.Sleep(rand.Next(40, 50));
                }
            }
            else
            {
                if (!MeterControl.LogFlag)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (!Running)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(rand.Next(25, 50));
                    }
                }
                else if (MeterControl.LogFlag && CollectSetting.TotalIntervalSeconds >= 1)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (!Running)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(rand.Next(20, 30));
                    }
                }
            }
        }
    }
}
