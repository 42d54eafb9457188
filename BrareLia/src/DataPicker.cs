/*
 * Polls one pressure gauge on a background thread through a Machine on a serial port, refreshes
 * the meter control, and, while logging is on, queues readings for storage. Start creates the
 * thread and raises the Running flag. Stop clears Running, tells the machine to abort I/O, and
 * waits briefly for the thread to set IsStop. ReadPressure is the thread body. It reads pressure
 * and temperature, treats bad replies as a possibly swapped gauge, rebuilds the display when the
 * unit changes, hands log rows to AsyncWrite and throttles UI updates. Other threads drain those
 * rows with SyncReadBuffer. Connection events from the machine set the meter status, and the loop
 * checks that status on each pass.
 */
namespace BrareLia
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using BrareLia.IOComm;
    using System.Diagnostics;

    public class DataPicker
    {
        /// <summary>
        /// Rows waiting to be stored. AsyncWrite fills this list and SyncReadBuffer drains it, and
        /// both touch it only while holding BufferLockObject.
        /// </summary>
        private List<BufferPressureData> bufferPressureRows = new List<BufferPressureData>();
        private Thread CollectDataThread;
        private object BufferLockObject = new object();       
        /// <summary>
        /// Set by the BaudRate setter and cleared by ModifyBaudRate, which the polling loop calls
        /// before its next read, so the port changes on the polling thread between reads.
        /// </summary>
        private bool baudrateChanged = false;
        public int BaudRate 
        {
            get { return _BaudRate; }
            set
            {
                // Assigning the current rate again does not raise the flag, so the port is not
                // reconfigured for nothing.
                if (_BaudRate == value) return;
                _BaudRate = value;
                baudrateChanged = true;
            }
        }

        private int _BaudRate = 9600;
        public Machine machine { get; set; }
        public BrareLia.Configuration.CollectionSetting CollectSetting { get; set; }        
        public BrareLia.Model.ChartStyle ChartStyle 
        {
            get { return _ChartStyle; }
            set
            {
                _ChartStyle = value;
            }
        }
        private BrareLia.Model.ChartStyle _ChartStyle = BrareLia.Model.ChartStyle.FullScreen;
        public DateTime StartDateTime { get; set; }
        public DateTime StartLogDateTime { get; set; }
        public DateTime LastLogDateTime { get; set; }



        private bool _IsReocrdName = false;
        public bool IsRecordName
        {
            get { return _IsReocrdName; }
            set { _IsReocrdName = value; }
        }

        /// <summary>
        /// Incremented once per buffered log row, so the first row gets ID 1. While it is 0 the
        /// next valid reading is logged at once, whatever the interval.
        /// </summary>
        private int measureID = 0;
        public int MeasureID
        {
            get { return measureID; }
            set { measureID = value; }
        }

        /// <summary>
        /// Set by NewLog to the serial number followed by the log start time. Every buffered row
        /// carries it to tie the row to its record.
        /// </summary>
        private string _RecordID = "";
        public string RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        private string _RecordName = string.Empty;
        public string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }

        public UcMeter MeterControl { get; set; }
        /// <summary>
        /// Cleared by Stop to ask the polling thread to leave its loop. The loop checks it between
        /// each short sleep.
        /// </summary>
        public bool Running { get; set; }
        /// <summary>
        /// Set to true by the polling thread only as its last step. Stop polls this flag to learn
        /// whether the thread has ended.
        /// </summary>
        public bool IsStop { get; set; }
        
        /// <summary>
        /// Lets ReadPressure call AsyncWrite through BeginInvoke, so the append runs on a
        /// thread-pool thread and the polling loop does not block on the buffer lock.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);

        public DataPicker(UcMeter meter)
        {
            MeterControl = meter;
            Running = false;
            IsStop = true;
            machine = new Machine();
            // The meter's Online/Offline status comes only from this handler. ReadPressure treats
            // any status other than Online as a failed reading.
            machine.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }

        /// <summary>
        /// Sets the meter status from a connection check. For a reply to an ":R:MRMD:" command, the
        /// gauge counts as Online only if the resolved text splits on ':' into at least two
        /// non-empty parts. For example "x:y" gives Online, while "x:" or text without a colon
        /// gives Offline. For any other command, or when the command or reply is empty, the event's
        /// ConnectionState decides.
        /// </summary>
        private void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            if (!string.IsNullOrEmpty(args.CommandText)
                && !string.IsNullOrEmpty(args.ReturnValue))
            {
                if (args.CommandText.Contains(":R:MRMD:")) 
                {
                    string sn = machine.ResolveMessage(args.ReturnValue,":MRMD:",0,2);
                    string[] s = sn.Split(':');
                    if (s.Length < 2
                        || s[0].Length == 0
                        || s[1].Length == 0)
                    {
                        MeterControl.MeterInfo.Status = BrareLia.Model.DigitalPressureGauge.MeterStatus.Offline;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = BrareLia.Model.DigitalPressureGauge.MeterStatus.Online;
                    }
                }
                else
                    MeterControl.MeterInfo.Status = args.ConnectionState ? Model.DigitalPressureGauge.MeterStatus.Online : Model.DigitalPressureGauge.MeterStatus.Offline;
            }
            else
                MeterControl.MeterInfo.Status = args.ConnectionState ? Model.DigitalPressureGauge.MeterStatus.Online : Model.DigitalPressureGauge.MeterStatus.Offline;
        }

        /// <summary>
        /// Detaches the status handler while the rate changes, so any connection event raised
        /// during the change does not reach the meter status. If machine.ModifyBaudRate throws, the
        /// flag stays set and the loop tries again on its next pass.
        /// </summary>
        private void ModifyBaudRate()
        {
            machine.CheckSerialPortConnectionEvent -= machine_CheckSerialPortConnectionEvent;
            machine.ModifyBaudRate(BaudRate);
            baudrateChanged = false;
            machine.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }        

        public void Start()
        {
            // Returns at once if a polling thread is still alive or Running is still set, so two
            // threads never poll the same meter.
            if (CollectDataThread != null && CollectDataThread.IsAlive || Running) return;

            // ReadPressure disposes the machine and sets it to null when it ends, so a restart
            // needs a new Machine with the handler attached again.
            if (machine == null)
            {
                machine = new Machine();
                machine.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            }
            
            // Stop leaves AbortIOComm set to true, so it must be reset here or the new thread's
            // first I/O would be aborted.
            machine.AbortIOComm = false;

            CollectDataThread = new Thread(ReadPressure);
            CollectDataThread.Name = "DataPicker" + MeterControl.MeterInfo.SN;
            // A background thread does not keep the process alive if the application closes
            // without calling Stop.
            CollectDataThread.IsBackground = true;
            
            // The flags are set before the thread starts, so a Stop that comes before the thread
            // body runs still sees a running thread and ends it.
            Running = true;
            IsStop = false;
            CollectDataThread.Start();
            // The polling loop measures the minutes passed to UpdateUI from this time.
            StartDateTime = DateTime.Now;
        }

        /// <summary>
        /// Returns true if the polling thread set IsStop within about 100 ms, checked every 5 ms,
        /// and false otherwise or on any exception. The machine is disposed in both cases, and the
        /// return value tells the caller which case it was.
        /// </summary>
        public bool Stop()
        {
            try
            {
                if (machine != null)
                {
                    // Raising AbortIOComm lets the polling loop leave through its
                    // AbortIOCommException branch.
                    machine.AbortIOComm = true;  
                }               

                bool flag = true;
                Running = false;
                DateTime start = DateTime.Now;
                while (!IsStop)
                {
                    Thread.Sleep(5);
                    if ((DateTime.Now - start).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        flag = false;
                        break;
								    }                    
                }
                // This can already be null if the polling thread finished and released the machine
                // during the wait.
                if (machine != null)
                {
                    machine.Dispose();
                }

                return flag;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Monitor.Enter with the lockTaken flag means the finally block releases the lock only if
        /// it was really acquired. The call waits for as long as SyncReadBuffer holds the lock.
        /// </summary>
        public void AsyncWrite(BufferPressureData data)
        {
            bool isLockTaken = false;
            try
            {
               Monitor.Enter(BufferLockObject,ref isLockTaken);
                 bufferPressureRows.Add(data);
            }
            finally
            {
                if (isLockTaken)
                    Monitor.Exit(BufferLockObject);
            }
        }

        /// <summary>
        /// Waits up to 100 ms for the lock and returns null if it is not acquired or if no rows are
        /// waiting. Otherwise it returns a copy of the rows and clears the list, so each row is
        /// handed out exactly once.
        /// </summary>
        public List<BufferPressureData> SyncReadBuffer() 
        {
            if (Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> result = null;
                try
                {
                    if (bufferPressureRows.Count == 0)
                        return result;
                    result = new List<BufferPressureData>();
                    result.AddRange(bufferPressureRows.ToArray());
                    bufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(BufferLockObject);
                }
                return result;
            }
            else
                return null;
        }       

        /// <summary>
        /// This is the thread body. Start sets Running and IsStop before the thread starts, and
        /// IsStop is only set back to true after the machine is released.
        /// </summary>
        public void ReadPressure()
        {
            LogWrapper.Debug("ReadPressure:START");

            // True after a failed or unreadable reading. On the next good reading the loop reads
            // the serial number again to find out whether a different gauge is now connected.
            bool replaceMeter = false;
            string pres = "";
            string temp = "";
            // Counts valid readings since the last log row. It is used only when the log interval
            // is under one second.
            int needCollectCount = 0;
            // Supplies random lengths for each sleep below, so the pauses vary from pass to pass.
            Random ra = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            AsyncWriteDelegate WriteToBuffer = new AsyncWriteDelegate(AsyncWrite);

            BrareLia.Model.DigitalPressureGauge curMeter = MeterControl.MeterInfo;
            Stopwatch sw = Stopwatch.StartNew();
            // These three timestamps throttle the partial redraw, the data update and the full
            // redraw separately. lastReplace throttles the redraw shown while readings keep
            // failing.
            DateTime lastUpdateTime = DateTime.Now;
            DateTime lastUpdateRtimeTime = DateTime.Now;
            DateTime lastUpdateUtilityTime = DateTime.Now;
            DateTime lastReplace = DateTime.Now;

            try
            {
                // An error while opening or during the first wait is only logged, and the polling
                // loop then starts anyway.
                machine.Open(MeterControl.MeterInfo.PortName);            

                // Ignore the invalid message send to the device by previous AlarmTest / EventTickTest.
                // A Stop ends this wait, and an error here is left to the polling loop below.
                do
                {
                    Thread.Sleep(20);
                    pres = machine.ReadPressure();
                    temp = machine.ReadTemperature();
                } while (Running && (curMeter.Status != Model.DigitalPressureGauge.MeterStatus.Online
                         || string.IsNullOrEmpty(pres) || !pres.Contains(":") || pres.Length < 2));
            }
            catch (Exception error)
            {
                LogWrapper.Exception(error);
            }

            while (true)
            {
                try
                {
                    // Exit Read Thread.
                    if (MeterControl.IsDisposed) 
                    {
                        break;
                    }
                    if (replaceMeter)
                    {
                        // Random.Next excludes its upper bound, so this pause is 10 × 40–49 ms,
                        // about 400–490 ms in total. The pause is split into slices, and Running
                        // is checked between them, so a Stop waits at most one slice of about 50
                        // ms. That fits inside Stop's 100 ms wait.
                        for (int i = 0; i < 10; i++)
                        {
                            if (!Running) break;
                            Thread.Sleep(ra.Next(40, 50));
                        }
                    }
                    else if (!MeterControl.LogFlag)
                    {
                        // When not logging, the pause is 4 × 25–49 ms, about 100–196 ms.
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running) break;
                            Thread.Sleep(ra.Next(25, 50));
                        }
                    }
                    else if (MeterControl.LogFlag && CollectSetting.TotalIntervalSeconds >= 1)
                    {
                        // When logging at an interval of one second or more, the pause is 4 ×
                        // 20–29 ms. With an interval under one second no pause is taken here, and
                        // only the 10–19 ms sleep further down slows the loop.
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running) break;
                            Thread.Sleep(ra.Next(20, 30));
                        }
                    }

                    // Exit Read Thread.
                    if (!Running) 
                    {
                        break;
                    }

                    // When only one device is online, the data and full-redraw timers further down
                    // fire twice as often.
                    int deviceCounts = MeterControl.AboutForm.GetOnlineDeviceCounts();

                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }
                    sw = Stopwatch.StartNew(); 
                    pres = machine.ReadPressure();
                    temp = machine.ReadTemperature();
                    
                    // While the control is waiting, readings are thrown away and the loop pauses
                    // 50 ms before trying again.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Debug("Waitting Status...");
                        continue;
                    }

                    // A reading is unusable if the meter is not Online or the reply is empty,
                    // shorter than two characters or has no ':'. The displayed values are cleared,
                    // and logging is turned off if it was on. The first failure redraws at once,
                    // and later failures in a row redraw at most every 0.3 s.
                    if (curMeter.Status != Model.DigitalPressureGauge.MeterStatus.Online 
                        || string.IsNullOrEmpty(pres) || !pres.Contains(":") || pres.Length < 2)
                    {
                        curMeter.RealPressure = "";
                        curMeter.RealTemperature = "";
                        if (!replaceMeter || (DateTime.Now - lastReplace).TotalSeconds > 0.3)
                        {
                            MeterControl.UpdateUI(true, false, false, 0, curMeter);
                            lastReplace = DateTime.Now;
                        }
                        replaceMeter = true;
                        if (MeterControl.LogFlag)
                            MeterControl.Log(false);
                        continue;
                    }

                    // The reply has the form value:unit. The ':' check above guarantees at least
                    // two parts, so index 1 is always present.
                    string[] pressure = pres.Split(':');
					double dblPressure = double.NaN;

                    // If either part is empty, or the value part does not parse as a number, the
                    // raw text stays on display and the pass is treated like a failed reading.
                    if (pressure[0].Length == 0 || pressure[1].Length == 0 || !BrareLia.Base.DataFormatter.StringToChinaDouble(pressure[0], out dblPressure)) 
                    {
                        curMeter.RealPressure = pres;
                        curMeter.RealTemperature = temp;
                        if (!replaceMeter || (DateTime.Now - lastReplace).TotalSeconds > 0.3)
                        {
                            MeterControl.UpdateUI(true, false, false, 0, curMeter);
                            lastReplace = DateTime.Now;
                        }
                        replaceMeter = true;
                        if (MeterControl.LogFlag)
                            MeterControl.Log(false);
                        continue;
                    }

                    // This is the first good reading after failures. An empty serial number keeps
                    // replace mode on, and the next pass tries again. A serial number that differs
                    // from the current one switches the control to the new gauge, while the same
                    // number only restarts collection. In every case this reading is used only to
                    // redraw.
                    if (replaceMeter) 
                    {
                        string serialNumber = machine.ReadPressureCode();
                        if (string.IsNullOrEmpty(serialNumber))
                        {
                            continue;
                        }
                        if (!serialNumber.Equals(curMeter.SN)) 
                        {
                            ReplaceMeter(serialNumber, pres);
                        }
                        else 
                        {
                            curMeter.RealPressure = pres;
                            curMeter.RealTemperature = temp;
                            MeterControl.ReCollect();
                        }
                        MeterControl.UpdateUI(true, false, false, 0, curMeter);
                        replaceMeter = false;
                        continue;
                    }

                    bool rebuildUI = false;
                    
                    // In Automatic mode, a rebuild is needed when SwitchedUnit is set or when the
                    // unit the device reports, mapped from alias to name, differs from RealUnit,
                    // ignoring case. SwitchedUnit is cleared so that one switch causes one
                    // rebuild. In the other modes, a rebuild is needed when TargetUnit differs
                    // from the profile's target unit name.
                    if (curMeter.DeviceProfile.PressureUnitType == BrareLia.Model.PressureUnitType.Automatic) 
                    {
                        if (curMeter.DeviceProfile.SwitchedUnit 
                            || (curMeter.RealUnit.ToUpper() != BizLogic.PressureConversion.ConvertUnitAliasToName(pressure[1]).ToUpper())) 
                        {
                            curMeter.DeviceProfile.SwitchedUnit = false;
                            rebuildUI = true;
                        }
                    }
                    else 
                    {
                        if (curMeter.TargetUnit.ToUpper() != curMeter.DeviceProfile.TargetPressureUnit.Name.ToUpper()) 
                        {  
                            rebuildUI = true;
                        }
                    }

                    // After a rebuild the reading is shown and collection restarts, but the
                    // reading is not logged.
                    if (rebuildUI) 
                    {
                        curMeter.RealPressure = pres;
                        MeterControl.UpdateUI(true, false, false, 0, curMeter);
                        MeterControl.ReCollect();
                        continue;
                    }


                    curMeter.RealPressure = pres;
                    curMeter.RealTemperature = temp;

                    bool updateData = false;
                    bool fullRedraw = false;
                    bool partlyRedraw = false;
                    double timeSpan = (DateTime.Now - StartDateTime).TotalMinutes;
                    // A copy taken before logging, so the check below sees the count as it was at
                    // the start of this pass.
                    int mID = measureID;
                    needCollectCount++;

                    if (MeterControl.LogFlag)
                    {
                        // A row is logged when more than the interval times LoggingIntervalFactor
                        // has passed since the last row, or when no row has been logged yet. For
                        // intervals under one second, a row is also logged once the valid-reading
                        // count reaches the interval × 10. For example, 0.5 s logs on every fifth
                        // valid reading, and 0 logs on every reading.
                        if ((DateTime.Now - LastLogDateTime).TotalSeconds > (double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor
                            || (CollectSetting.TotalIntervalSeconds < 1 && needCollectCount >= CollectSetting.TotalIntervalSeconds * 10) || mID == 0)
                        {
                            LastLogDateTime = DateTime.Now;
                            needCollectCount = 0;

                            measureID++;

                            string newMax = "";
                            string newMin = "";
                            string newAvg = "";

                            newMax = curMeter.FormatPressureString(curMeter.MaxValue, curMeter.TargetUnit);
                            newMin = curMeter.FormatPressureString(curMeter.MinValue, curMeter.TargetUnit);
                            newAvg = curMeter.FormatPressureString(curMeter.AvgValue, curMeter.TargetUnit);

                            BufferPressureData bData = new BufferPressureData(RecordID, measureID, curMeter.RealValueString, curMeter.TargetUnit, curMeter.RealTemperature, DateTime.Now, newMax, newMin, newAvg);
                            // The row is appended on a pool thread, and its measureID fixes its
                            // place in the sequence.
                            WriteToBuffer.BeginInvoke(bData, null, null);
                            if (!CollectSetting.NoSetTestTime)
                            {
                                // The test-time limit is checked only when a row is logged. Once
                                // TotalSeconds have passed since StartLogDateTime, logging is
                                // switched off for this meter.
                                double logTotalSeconds = (DateTime.Now - StartLogDateTime).TotalSeconds;
                                if (logTotalSeconds >= CollectSetting.TotalSeconds)
                                {                                    
                                     //Stop collecting then clean the all UIs associated with collecting of this meter.                            
                                    MeterControl.LogFlag = false;
                                    //Change about-form's status
                                    if (MainForm.SupportMaxDeviceCounts == 1)
                                    {
                                        MeterControl.AboutForm.OnStopLog();
                                    }                                 
                                }
                            }
                        }
                    }
                    Thread.Sleep(ra.Next(10, 20));
                    // The partial redraw fires after more than 0.3 s. The data update fires after
                    // more than 1 s, or 0.5 s with one device online. The full redraw fires after
                    // more than 2 s, or 1 s with one device online.
                    if ((DateTime.Now - lastUpdateTime).TotalSeconds > 0.3)
                    {
                        partlyRedraw = true;
                        lastUpdateTime = DateTime.Now;
                    }

                    if ((DateTime.Now - lastUpdateRtimeTime).TotalSeconds > 1 
                        || (deviceCounts == 1 
                        && (DateTime.Now - lastUpdateRtimeTime).TotalSeconds > 0.5))
                    {
                        updateData = true;
                        lastUpdateRtimeTime = DateTime.Now;
                    }

                    if ((DateTime.Now - lastUpdateUtilityTime).TotalSeconds > 2
                        || (deviceCounts == 1
                        && (DateTime.Now - lastUpdateUtilityTime).TotalSeconds > 1))
                    {
                        fullRedraw = true;
                        lastUpdateUtilityTime = DateTime.Now;
                    }

                    if (partlyRedraw || updateData || fullRedraw)
                    {
                        MeterControl.UpdateUI(partlyRedraw, updateData, fullRedraw, timeSpan, curMeter);
                    }
                }
                catch (AbortIOCommException)
                {
                    LogWrapper.Debug("AbortIOCommException");
                    break;
                }
                catch (ThreadAbortException)
                {
                    LogWrapper.Debug("ThreadAbortException");
                    break;
                }
                catch (Exception error)
                {
                    LogWrapper.Exception(error);
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {                        
                        break;
                    }
                }
            }

            try
            {
                // The handler is detached and the machine is disposed and set to null, which makes
                // the next Start create a fresh Machine.
                if (machine != null)
                {
                    machine.CheckSerialPortConnectionEvent -= machine_CheckSerialPortConnectionEvent;
                    machine.Dispose();
                }
                machine = null;
            }
            catch { }

            IsStop = true;

            LogWrapper.Debug("ReadPressure:END");
        }

        /// <summary>
        /// Points the control at a gauge with a different serial number. It turns logging off,
        /// passes the new serial number to RemoveDevice, stores the serial number, pressure text
        /// and gauge type, then reads the range. The range read runs at most four times, with a 20
        /// ms pause after each, and stops early once a non-empty range arrives. Any exception marks
        /// the meter Offline and returns false. ReadPressure ignores the return value.
        /// </summary>
        private bool ReplaceMeter(string serialNumber, string pressure)
        {
            try
            {
                MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.RealPressure = pressure;
                MeterControl.MeterInfo.GaugeType = machine.GetSELVENO2XXMachineType();
                
                int count = 0;
                do 
                {
                    if (count > 3) break;
                    MeterControl.MeterInfo.Range = machine.ReadPressureRange();
                    Thread.Sleep(20);
                    count++;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));
                

                MeterControl.MeterInfo.Status = Model.DigitalPressureGauge.MeterStatus.Online;
                MeterControl.ReCollect();
                MeterControl.SelectMe();
                return true;
            }
            catch (Exception error)
            {
                MeterControl.MeterInfo.Status = Model.DigitalPressureGauge.MeterStatus.Offline;
                LogWrapper.Exception(error);
                return false;
            }
        }

        internal void NewLog()
        {
            // Both timestamps start at now, so the logging interval and the test-time limit are
            // both counted from this moment.
            LastLogDateTime = StartLogDateTime=  DateTime.Now;           
            // The record ID is the serial number, an underscore and the 14-digit local start time.
            RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmss");

            // The interval is stored as hours and minutes with two digits and seconds with one
            // decimal. For example, 1 h, 5 min and 2.5 s give "01:05:02.5".
            BrareLia.DataAccess.LogIIRecord.Instance.Add(RecordID,
            RecordName,
            StartLogDateTime,
            string.Format("{0:D2}:{1:D2}:{2:00.0}",
              CollectSetting.IntervalHours, CollectSetting.IntervalMinutes, CollectSetting.IntervalSeconds), MeterControl.MeterInfo);
        }        
    }
}
