/*
 * Samples a multi-channel meter on background threads and turns each reading into status, unit,
 * logging and UI updates on its RTCMeter. Start launches ReadChannelData on a background thread.
 * That method starts a second reader thread, which repeatedly fetches channel info and all-channel
 * data into shared locals. The main loop copies those locals under a lock whenever the reader is
 * idle. Each pass of the main loop then tracks offline and recovery, applies baud-rate and unit
 * changes, decides when a log sample is due and throttles UI refreshes. Log opens a new log record
 * and should run before logging begins, because it sets the start and last-log times that the loop
 * compares against. Readings can also be queued through AsyncWrite and drained in batches by
 * SyncReadBuffer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Selbera.Comm.Devices.ATCU;
using Selbera.Comm.Devices.ATCU.Data;
using Selbera.Comm.Devices.DPCEX;
using Selbera.Comm.Devices.TAU;
using Selbera.Domain;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.IOComm;
using BrareLia.Model;
using BrareLia;
using Newtonsoft.Json;
using BrareLia.Module;

namespace BrareLia
{
    public class RTCDataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// Same signature as AsyncWrite; the WriteDelegate property hands out an instance that
        /// targets it.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);

        /// <summary>
        /// Worker running ReadChannelData; Start checks IsAlive so a second worker is not launched
        /// while this one runs.
        /// </summary>
        private Thread CollectDataThread;

        private string _RecordName = string.Empty;

        /// <summary>
        /// Takes the machine from the meter's info at construction; Start fetches it again, because
        /// the instance behind MeterInfo can change between runs.
        /// </summary>
        public RTCDataPicker(RTCMeter meter)
        {
            MeterControl = meter;
            this.Running = false;

            this.IsStop = true;
            machine = meter.MeterInfo.MachineInstance;
        }
        /// <summary>
        /// Raised by the BaudRate setter and cleared by ModifyBaudRate, which the collection loop
        /// calls on its own thread between reads.
        /// </summary>
        private bool baudrateChanged = false;
        private int _BaudRate = 9600;

        public String RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }

        public DateTime StartLogDateTime { get; set; }

        /// <summary>
        /// Set by the loop when the gauge reports a different pressure unit, and settable from
        /// outside; while true the next pass re-reads pressure, calls ReCollect and then clears it.
        /// </summary>
        public bool unitChanged { get; set; } = false;

        /// <summary>
        /// Assigning the current value does nothing. For example, setting 9600 at the default
        /// leaves baudrateChanged false, while setting 19200 flags a port change for the next loop
        /// pass.
        /// </summary>
        public int BaudRate
        {
            get { return this._BaudRate; }
            set
            {
                if (_BaudRate == value)
                    return;
                this._BaudRate = value;
                this.baudrateChanged = true;
            }
        }

        private ChartStyle _ChartStyle = ChartStyle.AutoScale;

        public ChartStyle ChartStyle
        {
            get { return this._ChartStyle; }
            set
            {
                this._ChartStyle = value;
            }
        }

        public bool IsRecordName
        {
            get { return this._IsReocrdName; }
            set { this._IsReocrdName = value; }
        }

        private bool _IsReocrdName = false;

        public bool Running { get; set; }

        public RTCMeter MeterControl { get; set; }

        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// Reset to 0 by Log and after a unit change.
        /// </summary>
        public int Count = 0;

        public CollectionSetting CollectSetting { get; set; }

        public MachineBase machine { get; set; }


        /// <summary>
        /// For a reply to an MRMD read, the resolved text must split on ':' into at least two
        /// non-empty parts; otherwise the meter is marked offline and the machine is disposed. For
        /// example, "a:b" gives Online and "a:" gives Offline. Any other command, or an empty
        /// command or reply, takes its status straight from ConnectionState.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            if (!string.IsNullOrEmpty(args.CommandText) && !string.IsNullOrEmpty(args.ReturnValue))
            {
                if (args.CommandText.Contains(":R:MRMD:"))
                {
                    string value = this.machine.ResolveMessage(args.ReturnValue, ":MRMD:", 0, 2);
                    string[] tmpIndex = value.Split(new Char[] { ':' });
                    if (tmpIndex.Length < 2 || string.IsNullOrEmpty(tmpIndex[0]) || string.IsNullOrEmpty(tmpIndex[1]))
                    {
                        this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        machine.Dispose();
                    }
                    else
                    {
                        this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }

                }
                else
                    this.MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
            }
            else
                this.MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
        }

        /// <summary>
        /// Returns without action while a worker thread is alive or Running is set. AbortIOComm is
        /// cleared so I/O on the refreshed machine is not refused, and the thread is a background
        /// thread, so it does not keep the process alive.
        /// </summary>
        public void Start()
        {
            if (CollectDataThread != null && CollectDataThread.IsAlive)
                return;
            if (this.Running == true)
                return;

            machine = this.MeterControl.MeterInfo.MachineInstance;
            machine.AbortIOComm = false;
            this.CollectDataThread = new Thread(new ThreadStart(this.ReadChannelData));
            this.CollectDataThread.Name = "DataPicker" + this.MeterControl.MeterInfo.SN;
            this.CollectDataThread.IsBackground = true;
            this.CollectDataThread.Start();
            this.StartDateTime = DateTime.Now;

        }
        /// <summary>
        /// Appends under BufferLockObject so that it cannot interleave with the copy-and-clear in
        /// SyncReadBuffer.
        /// </summary>
        public void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                bufferPressureRows.Add(data);
            }
        }

        /// <summary>
        /// Created on first access, then the same delegate instance is returned every time.
        /// </summary>
        public AsyncWriteDelegate WriteDelegate
        {
            get
            {
                if (writeDelegate == null)
                {
                    writeDelegate = new AsyncWriteDelegate(AsyncWrite);
                }
                return writeDelegate;
            }
        }

        private AsyncWriteDelegate writeDelegate;

        public DateTime LastLogDateTime { get; set; }

        private List<BufferPressureData> bufferPressureRows =
          new List<BufferPressureData>();

        private object BufferLockObject = new object();

        /// <summary>
        /// Waits at most 100 ms for the buffer lock. Null means either the lock was busy or nothing
        /// was queued, so callers must treat null as "no rows this time". Otherwise the queued rows
        /// are moved into a new list and the buffer is emptied while the lock is held, so each row
        /// is returned once.
        /// </summary>
        public List<BufferPressureData> SyncReadBuffer()
        {
            if (!Monitor.TryEnter(BufferLockObject, 100))
                return null;
            List<BufferPressureData> rows = null;
            try
            {
                //if there is no buffer to read, do not create the list
                if (this.bufferPressureRows.Count == 0)
                    return rows;
                rows = new List<BufferPressureData>();
                rows.AddRange(this.bufferPressureRows.ToArray());
                bufferPressureRows.Clear();
            }
            finally
            {
                Monitor.Exit(BufferLockObject);
            }
            return rows;
        }

        private int _measureID = 0;

        public int MeasureID
        {
            get { return _measureID; }
            set { _measureID = value; }
        }

        /// <summary>
        /// Runs until Running is cleared or the meter control is disposed. Readings flow from the
        /// reader thread into newChannelListRead, ThisUnitRead, allDataRead and IsokRead; the main
        /// loop copies them into ChannelList, Unit, AllCHGotValue and IsNoValue. isReadNow and
        /// iSGiveValue are plain flags that tell each side the other is busy, and handOverLock
        /// guards the copy itself.
        /// </summary>
        public void ReadChannelData()
        {
            Running = true;
            int NoVavlueTimes = 0;
            bool meterOffline = false;
            Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            int count = 0;
            var rand = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            GaugeWithMultiModule gaugeTmpNow = (this.MeterControl.MeterInfo as GaugeWithMultiModule);
            DateTime pressureDateTime = DateTime.Now, temperatureDateTime = DateTime.Now;
            DateTime chartUpdateTime = DateTime.Now, PressureUIFreshTimeNow= DateTime.Now;
            bool IsNoValue = false;
            List<RTCChannelItme> ChannelList = new List<RTCChannelItme>();
            AllElectricityData AllCHGotValue = new AllElectricityData();
            string Unit = "°C";
            bool IsokRead = false;
            List<RTCChannelItme> newChannelListRead = new List<RTCChannelItme>();
            AllElectricityData allDataRead = new AllElectricityData();
            string ThisUnitRead = "°C";
            bool isReadNow = false;
            bool first_time = false;
            bool iSGiveValue = false;
            object handOverLock = new object();
            // True when either read fails, so despite its name it means "no valid data"; it
            // becomes IsNoValue.
            IsokRead = (!MeterControl.IsCanGetValidChannelInfo(out newChannelListRead, out ThisUnitRead) || !MeterControl.IsCanGetAllChnnelsData(out allDataRead));
            // Both flags are still false here, so this seed always runs and gives the main loop
            // values before the reader thread exists.
            if (!isReadNow&&!first_time)
            {
                IsNoValue = IsokRead;
                ChannelList = newChannelListRead;

                // Only ADTemperature is converted; see convertCtoUnit.
                AllCHGotValue = convertCtoUnit(allDataRead, ThisUnitRead, newChannelListRead);
                Unit = ThisUnitRead;
            }

            // Before each read, the reader pauses according to state: about 0.4 to 0.5 s while
            // offline (10 sleeps of 40 to 49 ms), 4 sleeps of 25 to 49 ms when not logging, and 4
            // sleeps of 20 to 29 ms when logging with an interval of at least 1 s. Logging with a
            // shorter interval adds no pause beyond the 10 ms. A cleared Running cuts the sleeps
            // short.
            Thread ReadValueThread = new Thread(() => {
                while (this.Running && !MeterControl.IsDisposed)
                {
                    Thread.Sleep(10);
                    if (meterOffline)
                    {
                        for (int k = 0; k < 10; k++)
                        {
                            if (!this.Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(rand.Next(40, 50));
                        }
                    }
                    else
                    if (!MeterControl.LogFlag)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            if (!this.Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(rand.Next(25, 50));
                        }
                    }
                    else if (MeterControl.LogFlag && (double)CollectSetting.TotalIntervalSeconds >= 1)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            if (!this.Running)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(rand.Next(20, 30));
                        }
                    }
                    // Spins in 10 ms steps until the main loop is not copying (iSGiveValue false),
                    // then performs one read while holding handOverLock.
                    bool isAllOver = false;
                    while (!isAllOver)
                    {
                        if (!iSGiveValue)
                        {
                            lock (handOverLock)
                            {
                            isReadNow = true;
                            // The out arguments write straight into the locals captured from
                            // ReadChannelData, which is why the read happens under the lock the
                            // main loop uses for copying.
                            IsokRead = (!MeterControl.IsCanGetValidChannelInfo(out newChannelListRead, out ThisUnitRead) || !MeterControl.IsCanGetAllChnnelsData(out allDataRead));
                            isAllOver = true;
                            isReadNow = false;
                            }
                        }
                        Thread.Sleep(10);
                    }
                }
            });
            ReadValueThread.IsBackground = true;
            ReadValueThread.Start();
            {
                while (true)
                {
                    Thread.Sleep(10);
                    // TryEnter does not block. If the reader holds the lock, this pass keeps the
                    // previous values and picks up new ones on a later pass.
                    if (!isReadNow && !first_time && Monitor.TryEnter(handOverLock))
                    {
                        
                        iSGiveValue = true;
                        IsNoValue = IsokRead;
                        ChannelList = newChannelListRead;
                        Unit = ThisUnitRead;
                        AllCHGotValue = convertCtoUnit(allDataRead, ThisUnitRead, newChannelListRead);
                        iSGiveValue = false;
                        Monitor.Exit(handOverLock);
                    }

                    DateTime now = DateTime.Now;

                    try
                    {
                        // Both exits lead to disposing the machine and setting IsStop below.
                        if (MeterControl.IsDisposed)
                        {
                            break;
                        }

                        if (!Running)
                        {
                            break;
                        }
                        if (meterOffline)
                        {
                            for (int k = 0; k < 10; k++)
                            {
                                if (!this.Running)
                                {
                                    break;
                                }
                                System.Threading.Thread.Sleep(rand.Next(40, 50));
                            }
                        }
                        else
                        if (!MeterControl.LogFlag)
                        {
                            for (int k = 0; k < 4; k++)
                            {
                                if (!this.Running)
                                {
                                    break;
                                }
                                System.Threading.Thread.Sleep(rand.Next(25, 50));
                            }
                        }
                        else if (MeterControl.LogFlag && (double)CollectSetting.TotalIntervalSeconds >= 1)
                        {
                            for (int k = 0; k < 4; k++)
                            {
                                if (!this.Running)
                                {
                                    break;
                                }
                                System.Threading.Thread.Sleep(rand.Next(20, 30));
                            }
                        }
                        // When exactly one device is online, the temperature and chart refresh
                        // intervals further down are halved.
                        int NumOpenDevice = MeterControl.MainForm.GetOnlineDeviceCounts();

                        // The port change runs here, on the collecting thread, so it does not
                        // overlap one of this loop's own reads.
                        if (baudrateChanged)
                        {
                            this.ModifyBaudRate();
                        }

                        sw = System.Diagnostics.Stopwatch.StartNew();
                        // While the meter control is waiting, the pass is skipped after 50 ms, so
                        // no status or UI changes happen.
                        if (MeterControl.Waitting)
                        {
                            System.Threading.Thread.Sleep(50);
                            continue;
                        }
                        // Each pass without valid data increments the counter, and the 4th
                        // consecutive one marks the meter offline and switches the UI to offline.
                        // Passes without data always skip the rest of the loop. The first pass
                        // with data resets the counter and shows the meter online.
                        if (IsNoValue)
                        {
                            NoVavlueTimes++;
                            MeterControl.SetNoValueShow();
                            LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes670:" + NoVavlueTimes);
                            if (NoVavlueTimes > 3)
                            {
                                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                                if (!meterOffline|| (DateTime.Now - PressureUIFreshTimeNow).TotalSeconds > 0.3)
                                {
                                    PressureUIFreshTimeNow = DateTime.Now;
                                }
                                meterOffline = true;
                                MeterControl.SetOnOfflineShow(false);
                                LogWrapper.Debug(" meterOffline = true,603");

                            }
                            continue;
                        }
                        else
                        {
                            NoVavlueTimes = 0;
                            MeterControl.MeterInfo.Status = MeterStatus.Online;
                            MeterControl.SetOnOfflineShow(true);
                        }
                        if (NoVavlueTimes != 0)
                        {
                            continue;
                        }
                        // First pass with data after being offline: an empty pressure code leaves
                        // the meter offline and retries. A code that differs from the gauge's SN
                        // triggers ReplaceMeter, because a different device is now attached.
                        // Either way the pass ends once the offline flag is cleared.
                        if (meterOffline)
                        {
                            string NewConnectKey = this.machine.ReadPressureCode();
                            if (string.IsNullOrEmpty(NewConnectKey))
                            {
                                continue;
                            }

                            if (!NewConnectKey.Equals(gaugeTmpNow.SN))
                            {
                                this.ReplaceMeter(NewConnectKey);
                            }
                            else
                            {
                                LogWrapper.Debug("  MeterControl.ReCollect,638");
                            }

                            meterOffline = false;
                            MeterControl.SetOnOfflineShow(false);
                            LogWrapper.Debug(" meterOffline = false,643");
                            continue;
                        }
                        else
                        {
                            NoVavlueTimes = 0;
                            MeterControl.MeterInfo.Status = MeterStatus.Online;
                            MeterControl.SetOnOfflineShow(true);
                        }

                        // In Automatic mode the gauge's SwitchedUnit flag is consumed and cleared.
                        // In other modes a change is detected by comparing TargetUnit with the
                        // profile's target unit name, ignoring case.
                        if (gaugeTmpNow.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
                        {
                            if (gaugeTmpNow.DeviceProfile.SwitchedUnit)
                            {
                                gaugeTmpNow.DeviceProfile.SwitchedUnit = false;
                                unitChanged = true;
                                LogWrapper.Debug(" unitChanged = true,716");
                            }
                        }
                        else
                        {
                            if (!gaugeTmpNow.TargetUnit.ToUpper().Equals(gaugeTmpNow.DeviceProfile.TargetPressureUnit.Name.ToUpper()))
                            {
                                unitChanged = true;
                                LogWrapper.Debug(" unitChanged = true,724");
                            }
                        }
                        if (unitChanged)
                        {
                            string gaugeType = MeterControl.MeterInfo.GaugeType;
                            // For these gauge types the first reply is split on ':' and indexed at
                            // [1]; a reply without a colon throws, and the catch below logs it and
                            // the loop carries on.
                            if (gaugeType.Contains("760") || gaugeType.Contains("160") || gaugeType.Contains("CDP") || gaugeType.Contains("161"))
                            {
                                string tmp = machine.ReadPressure();
                                string[] tmpSplit = tmp.Split(new Char[] { ':' });
                                string ReturnStr =  "0：" + tmpSplit[1];
                                gaugeTmpNow.RealPressure = ReturnStr;
                                gaugeTmpNow.RealPressure = machine.ReadPressure();
                            }
                            else
                            {
                                gaugeTmpNow.RealPressure = machine.ReadPressure();
                            }

                            // After a unit change the meter is refreshed and recollected, Count
                            // restarts at 0 and alarms are flagged for refresh before the next
                            // pass.
                            MeterControl.Update();
                            MeterControl.ReCollect();
                            LogWrapper.Debug("  MeterControl.ReCollect,697");
                            Count = 0;
                            unitChanged = false;
                            MeterControl.IsNeedRefreshAlarm = true;
                            continue;
                        }

                        bool isBufferChanged = false;
                        bool isPressureChanged = false;
                        bool isTemperatureChanged = false;
                        bool IsLogged = false;
                        // Seconds since Start; passed to the UI as the time coordinate.
                        double elapsedSeconds = (DateTime.Now - StartDateTime).TotalSeconds;
                        int measureID = this._measureID;
                        count++;
                        {
                            if (MeterControl.LogFlag)
                            {
                                // A sample is due once more than TotalIntervalSeconds ×
                                // LoggingIntervalFactor has passed since the last one. With a 5 s
                                // interval and factor 1, that is the first pass after 5 s. With a
                                // set test time, the sample that reaches TotalSeconds since
                                // StartLogDateTime also clears LogFlag. Only when
                                // SupportMaxDeviceCounts is 1 is the main form told to stop
                                // logging.
                                if ((DateTime.Now - LastLogDateTime).TotalSeconds > (double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor)
                                {
                                    this.LastLogDateTime = this.MeterControl.CurrentLogTime = DateTime.Now;
                                    IsLogged = true;
                                    if (!CollectSetting.NoSetTestTime)
                                    {
                                        double seconds = (DateTime.Now - this.StartLogDateTime).TotalSeconds;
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
                                else
                                {
                                    IsLogged = false;
                                }
                            }

                            System.Threading.Thread.Sleep(rand.Next(10, 20));
                            // Separate clocks throttle the refreshes: pressure after 0.3 s;
                            // temperature after 1 s, or 0.5 s with one device; chart buffer after
                            // 2 s, or 1 s with one device. The UI is called only if one of these
                            // is due or a log sample was taken.
                            if ((DateTime.Now - pressureDateTime).TotalSeconds > 0.3)
                            {
                                isPressureChanged = true;
                                pressureDateTime = DateTime.Now;
                            }
                            if ((DateTime.Now - temperatureDateTime).TotalSeconds > 1 || (NumOpenDevice == 1 && (DateTime.Now - temperatureDateTime).TotalSeconds > 0.5))
                            {
                                isTemperatureChanged = true;
                                temperatureDateTime = DateTime.Now;
                            }
                            if ((DateTime.Now - chartUpdateTime).TotalSeconds > 2 || (NumOpenDevice == 1 && (DateTime.Now - chartUpdateTime).TotalSeconds > 1))
                            {
                                isBufferChanged = true;
                                chartUpdateTime = DateTime.Now;
                            }

                            if (isPressureChanged || isTemperatureChanged || isBufferChanged || IsLogged)
                            {
                                MeterControl.MeterInfo.RangeUnit = Unit;
                                MeterControl.UpdateChannelItemListUI(Unit, AllCHGotValue, elapsedSeconds,
                                    ChannelList, isPressureChanged,
                                    isBufferChanged, isTemperatureChanged, IsLogged);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are logged and the loop goes on, unless the meter control has
                        // been disposed.
                        LogWrapper.Exception(ex);
                        if (MeterControl != null && MeterControl.IsDisposed)
                        {
                            break;
                        }
                    }
                    
                }
            }
            // Any error while disposing the machine is swallowed so that IsStop is still set.
            try
            {
                if (machine != null)
                {
                    machine.Dispose();
                }
                machine = null;
            }
            catch
            {
            }
            IsStop = true;
        }

        /// <summary>
        /// The JSON round trip yields a separate copy, so ori is left unchanged for °C, °F and K.
        /// Any other unit returns ori itself instead of a copy. Only ADTemperature changes; other
        /// fields keep their Celsius-side values.
        /// </summary>
        public static AllElectricityData convertCtoUnit(AllElectricityData ori, string unit, List<RTCChannelItme> items)
        {
            AllElectricityData ans = new AllElectricityData();
            ans = JsonConvert.DeserializeObject<AllElectricityData>(JsonConvert.SerializeObject(ori));
            var channelCNow = items.Find((t) => t.ChannelType == T01ChannelType.CH1);
            var channelTNow = items.Find((t) => t.ChannelType == T01ChannelType.CH2);
            switch (unit)
            {
                case "°C":
                    break;
                case "°F":
                    ans.ADTemperature = C2F(ans.ADTemperature);
                    break;
                case "K":
                    ans.ADTemperature = C2K(ans.ADTemperature);
                    break;
                default:
                    ans = ori;
                    break;
            }
            return ans;
        }
        /// <summary>
        /// Celsius to Fahrenheit; for example, 25 gives 25 × 9 / 5 + 32 = 77.
        /// </summary>
        public static double C2F(double ori)
        {
            return ori * 9 / 5 + 32;
        }
        /// <summary>
        /// Celsius to kelvin; for example, 25 gives 298.15.
        /// </summary>
        public static double C2K(double ori)
        {
            return ori  + 273.15;
        }

        /// <summary>
        /// Stops logging and calls RemoveDevice with the new serial, then adopts that serial and
        /// reads the machine type. Ranges are read up to 4 times (times 0 to 3), 20 ms apart, until
        /// Range is non-empty; if it stays empty after 4 tries the code carries on anyway. Any
        /// exception marks the meter offline and returns false.
        /// </summary>
        private bool ReplaceMeter(string serialNumber)
        {
            try
            {
                MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);

                this.MeterControl.MeterInfo.SN = serialNumber;
                this.MeterControl.MeterInfo.GaugeType = machine.GetSELVENOMachineType();
                int times = 0;
                for (; times <= 3; times++)
                {
                    Gauge gauge = this.MeterControl.MeterInfo;
                    machine.ReadPressureRange(ref gauge);
                    machine.ReadElectricityRange(ref gauge);
                    machine.SetGuageType(ref gauge);
                    Thread.Sleep(20);
                    if (!string.IsNullOrEmpty(MeterControl.MeterInfo.Range))
                        break;
                }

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
        /// The connection-check handler is detached while the port is reconfigured and attached
        /// again afterwards.
        /// </summary>
        private void ModifyBaudRate()
        {
            this.machine.CheckSerialPortConnectionEvent -= new BrareLia.IOComm.CheckSerialPortConnectionHandler(this.machine_CheckSerialPortConnectionEvent);
            this.machine.ModifyBaudRate(this.BaudRate);
             baudrateChanged = false;
            this.machine.CheckSerialPortConnectionEvent += new BrareLia.IOComm.CheckSerialPortConnectionHandler(this.machine_CheckSerialPortConnectionEvent);
        }

        /// <summary>
        /// Resets both log clocks, Count and MeasureID. RecordID is the SN, "_" and a 17-digit
        /// timestamp down to milliseconds. sampleRate is the interval in seconds as text; for
        /// example, 0 h 1 min 5 s gives "65". Because &amp;&amp; short-circuits, channel adds stop
        /// after the first failure, and any failure calls OnLogFlagChanging(false).
        /// </summary>
        public override void Log()
        {
            LastLogDateTime = StartLogDateTime = DateTime.Now;
            Count = 0;
            MeasureID = 0;
            RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
            string sampleRate = "" + ((decimal)(CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60) + CollectSetting.IntervalSeconds);

            var logRecord = DataAccess.LogIIRecord.Instance.Add(RecordID, RecordName,
                StartLogDateTime, sampleRate, MeterControl.MeterInfo, "3", "", "", "");//channel argument not used

            var infos = MeterControl.GetChannelItemWithIDIDic();//only send channel
            bool addchannelsSuccess = true;
            foreach (var item in infos)
            {
                addchannelsSuccess = addchannelsSuccess && DataAccess.ADT760ChannelInfo.Instance.Add(item.Item1.ChannelType.ToString(), RecordID, item.Item3, item.Item2, item.Item4, item.Item5, item.Item6);
            }
            if (!(logRecord && addchannelsSuccess))
            {
                MeterControl.OnLogFlagChanging(false);
            }
        }



        private int _numberOfLogRecords;
        public int NumberOfLogRecords
        {
            get { return _numberOfLogRecords; }
            set { _numberOfLogRecords = value; }
        }

        public string RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }
        private string _RecordID = "";

        /// <summary>
        /// Set true at construction and again when ReadChannelData finishes.
        /// </summary>
        public bool IsStop { get; set; }
    }
}
