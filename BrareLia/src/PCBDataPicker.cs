/*
 * Polls a PCB meter on a background thread, converts its temperature reading to the display unit,
 * and feeds the result to the meter control's UI and logging. Start launches ReadChannelData as
 * the collector thread, which starts its own reader thread. The two threads hand over the latest
 * channel list, unit and data through local variables guarded by handOverLock and the isReadNow
 * and iSGiveValue flags. The collector tracks online and offline state from consecutive failed
 * reads, applies unit and baud-rate changes, adopts a different meter that answers after an
 * outage, and throttles UI refreshes by elapsed time. AsyncWrite and SyncReadBuffer form a
 * separate row buffer shared under BufferLockObject, and Log creates the record and channel
 * entries for a logging session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using Selbera.Comm.Devices.PCB.Data;
using BrareLia.Model;
using BrareLia.BizLogic;
using Selbera.Comm.Core;
using Selbera.Comm.Core.Data;
using System.Data;
using System.Management;
using CaculationEngine;
using BrareLia.IOComm;
using System.Windows;
using BrareLia.Configuration;
using BrareLia.Module;

namespace BrareLia
{
    public class PCBDataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// Signature matching AsyncWrite, so that method can be handed out through WriteDelegate.
        /// </summary>
        public delegate void AsyncWriteDelegate(BufferPressureData pRow);
        /// <summary>
        /// Rows added by AsyncWrite and drained by SyncReadBuffer; both touch it only while holding
        /// BufferLockObject.
        /// </summary>
        List<BufferPressureData> bufferPressureRows = new List<BufferPressureData>();
        Thread CollectDataThread;
        /// <summary>
        /// Created on first access to WriteDelegate and reused after that.
        /// </summary>
        AsyncWriteDelegate writeDelegate;

        public string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }

        public DateTime StartLogDateTime
        {
            get;
            set;
        }
        public int BaudRate
        {
            get { return _BaudRate; }
            set
            {
                // Only a real change raises baudrateChanged; the collector loop applies it on its
                // next pass through ModifyBaudRate, so setting the same rate again causes no
                // serial work.
                if (_BaudRate == value) return;
                _BaudRate = value;
                this.baudrateChanged = true;
            }
        }

        public ChartStyle ChartStyle
        {
            get { return _ChartStyle; }
            set
            {
                _ChartStyle = value;
            }
        }


        public bool IsRecordName
        {
            get { return _IsReocrdName; }
            set
            {
                _IsReocrdName = value;
            }
        }

        /// <summary>
        /// ReadChannelData sets this to true on entry; its loops and their sleep slices check it so
        /// that a false value ends collection quickly.
        /// </summary>
        public bool Running { get; set; }

        /// <summary>
        /// Set by the collector when the automatic unit switched or the fixed unit no longer
        /// matches the profile, and cleared once the control has re-collected.
        /// </summary>
        public bool unitChanged { get; set; } = false;

        /// <summary>
        /// Raised by the BaudRate setter and cleared by ModifyBaudRate.
        /// </summary>
        private bool baudrateChanged = false;
        
        public PCBMeter MeterControl
        {
            get;
            set;
        }

        private string _RecordName = string.Empty;
        private int _BaudRate = 9600;
        private ChartStyle _ChartStyle = ChartStyle.AutoScale;
        private bool _IsReocrdName = false;

        /// <summary>
        /// 开始时间。
        /// </summary>
        public DateTime StartDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Reset to 0 by Log and after every unit change.
        /// </summary>
        public int Count = 0;

        public CollectionSetting CollectSetting { get; set; }

        public MachineBase machine { get; set; }

        /// <summary>
        /// Copied into a local on every collector pass; Log resets it through MeasureID.
        /// </summary>
        int measureID=0;
        public int MeasureID
        {
            get
            {
                return measureID;
            }
            set
            {
                measureID = value;
            }
        }
        object BufferLockObject = new object();
        /// <summary>
        /// Appends under the buffer lock, so it may be called from any thread; unlike
        /// SyncReadBuffer it waits for the lock as long as needed.
        /// </summary>
        public void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                bufferPressureRows.Add(data);
            }
        }

        public AsyncWriteDelegate WriteDelegate
        {
            get
            {
                // The delegate is created once and the same instance is returned on later calls.
                if (writeDelegate == null)
                {
                    writeDelegate = new AsyncWriteDelegate(AsyncWrite);
                }

                return writeDelegate;
            }
        }

        string _RecordID = "";
        public string RecordID
        {
            get
            {
                return this._RecordID;
            }
            set
            {
                this._RecordID = value;
            }
        }

        public bool IsStop
        {
            get;
            set;
        }
        public DateTime LastLogDateTime
        {
            get;
            set;
        }

        public PCBDataPicker(PCBMeter meter)
        {
            // The picker starts idle, with Running false and IsStop true; Start fetches the
            // machine again because the collector disposes and clears it when it ends.
            this.MeterControl = meter;
            this.Running = false;
            this.IsStop = true;
            this.machine = meter.MeterInfo.MachineInstance;
        }
       
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            // Maps a connection-check result to the meter status. Only a ":R:MRMD:" command with
            // both command text and reply present is checked in detail; every other case takes the
            // status straight from args.ConnectionState.
            if (!String.IsNullOrEmpty(args.CommandText) && !String.IsNullOrEmpty(args.ReturnValue))
            {
                if (args.CommandText.Contains(":R:MRMD:"))
                {
                    string value = this.machine.ResolveMessage(args.ReturnValue, @":MRMD:", 0, 2);
                    // The resolved reply needs two non-empty fields: "A:B" gives Online, while
                    // "A:" splits into "A" and "" and marks the meter Offline and disposes the
                    // machine.
                    var arr = value.Split(new char[] { ':' });
                    if (arr.Length < 2 || arr[0].Length == 0 || arr[1].Length == 0)
                    {
                        //无此型号
                        this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        this.machine.Dispose();
                    }
                    else
                    {
                        this.MeterControl.MeterInfo.Status = MeterStatus.Online;//正常连接上
                    }
                }
                else
                {
                    this.MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
                }
            }
            else
            {
                this.MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
            }
            if (!args.ConnectionState)
            {
            }
        }
        public  void Start()
        {
            // No second collector starts while the thread is alive or Running is still set.
            if (this.CollectDataThread != null && this.CollectDataThread.IsAlive)
            {
                return;
            }

            if (Running)
            {
                return;
            }
            // The machine is re-read from MeterInfo because the previous collector run set this
            // field to null after disposing it.
            this.machine = this.MeterControl.MeterInfo.MachineInstance;
            // AbortIOComm is cleared so the machine's serial IO works again for the new run.
            this.machine.AbortIOComm = false;
            this.CollectDataThread = new Thread(this.ReadChannelData);
            this.CollectDataThread.Name = "DataPicker" + this.MeterControl.MeterInfo.SN;
            // A background thread does not keep the process alive when the UI closes.
            this.CollectDataThread.IsBackground = true;
            this.CollectDataThread.Start();
            // timelong in the collector is measured from this time.
            this.StartDateTime = DateTime.Now;
        }

        public List<BufferPressureData> SyncReadBuffer()
        {
            // Waits at most 100 ms for the lock; if the lock is not obtained, the method returns
            // null and rows stay buffered for a later call.
            if (System.Threading.Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> rows = null;
                try
                {
                    // An empty buffer also yields null, so callers must treat null as "nothing to
                    // read" rather than expect an empty list.
                    if (bufferPressureRows.Count == 0)
                    {
                        return rows;
                    }
                    rows = new List<BufferPressureData>();
                    // The rows are copied into a new list before clearing, so the caller's list is
                    // not affected by later AsyncWrite calls.
                    rows.AddRange(bufferPressureRows.ToArray());
                    bufferPressureRows.Clear();
                }
                finally
                {
                    System.Threading.Monitor.Exit(BufferLockObject);
                }

                return rows;

            }
            return null;
        }


        public void ReadChannelData()
        {
            // The collector loop below runs until the control is disposed or Running turns false,
            // and then it stops the reader thread and releases the machine.
            Running = true;
            int noValueTimes = 0;
            bool meterOffline = false;
            Stopwatch watch = Stopwatch.StartNew();

            int readTimes = 0;

            // The random generator only jitters the sleep lengths between polls.
            Random rand = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            // Later steps read SN, DeviceProfile and TargetUnit through this cast of MeterInfo.
            var meterInfo = MeterControl.MeterInfo as GaugeWithMultiModule;
            DateTime lastCheckRate = DateTime.Now;
            DateTime lastCheckChannel = DateTime.Now;
            DateTime lastNoOnline = DateTime.Now;
            DateTime lastDealTime = DateTime.Now;
            bool bNoValue = false;
            List<PCBChannelItme> newChannelList = new List<PCBChannelItme>();
            AllElectricityData allData = new AllElectricityData();
            string ThisUnit = "°C";
            //第一条数据读取前先读取一个可用的实际值
            bool IsokRead = false;
            List<PCBChannelItme> newChannelListRead = new List<PCBChannelItme>();
            AllElectricityData allDataRead = new AllElectricityData();
            string ThisUnitRead = "°C";
            bool isReadNow = false;
            bool hasSerialErr = false;
            bool iSGiveValue = false;
            // Shared by the collector and the reader thread: the reader fills the *Read variables
            // inside this lock, and the collector copies them out while holding it.
            object handOverLock = new object();
            bool collectorDone = false;
            // IsokRead is true when either query fails, and it ends up in bNoValue; a synchronous
            // first read gives the collector data before the reader thread delivers any.
            IsokRead = !MeterControl.IsCanGetValidChannelInfo(out newChannelListRead, out ThisUnitRead)
                || !MeterControl.IsCanGetAllChnnelsData(out allDataRead);
            // Both flags are still false at this point, so the first read is always copied and its
            // temperature converted to the reported unit.
            if (!isReadNow && !hasSerialErr)
            {
                bNoValue = IsokRead;
                newChannelList = newChannelListRead;
                allData = convertCtoUnit(allDataRead, ThisUnitRead, newChannelListRead);
                ThisUnit = ThisUnitRead;
            }
            ////此处开启一个线程，专门读取数据
            Thread tRead = new Thread(new ThreadStart(() =>
                {
                    while (!collectorDone)
                    {
                        Thread.Sleep(10);
                        // Pacing: when offline the wait is 10 slices of 40–49 ms (about 0.4–0.5
                        // s); when not logging it is 4 slices of 25–49 ms; when logging with an
                        // interval of at least 1 s it is 4 slices of 20–29 ms; logging with a
                        // shorter interval adds no wait.
                        if (meterOffline)
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                if (!Running)
                                {
                                    break;
                                }
                                Thread.Sleep(rand.Next(40, 50));
                            }
                        }
                        else if (!MeterControl.LogFlag)
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                if (!Running)
                                {
                                    break;
                                }
                                Thread.Sleep(rand.Next(25, 50));
                            }
                        }
                        else if (MeterControl.LogFlag && this.CollectSetting.TotalIntervalSeconds >= 1)
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                if (!Running)
                                {
                                    break;
                                }
                                Thread.Sleep(rand.Next(20, 30));
                            }
                        }
                        bool isOK = false;
                        while (!isOK)
                        {
                            if (!iSGiveValue)
                            {
                                lock (handOverLock)
                                {
                                // isReadNow tells the collector not to copy the *Read values while
                                // they are being overwritten.
                                isReadNow = true;
                                IsokRead = !MeterControl.IsCanGetValidChannelInfo(out newChannelListRead, out ThisUnitRead)
                                  || !MeterControl.IsCanGetAllChnnelsData(out allDataRead);
                                isOK = true;
                                isReadNow = false;
                                }
                            }
                            System.Threading.Thread.Sleep(10);
                        }
                        
                    }
                }));
            tRead.IsBackground = true;
            tRead.Start();
            while (true)
            {
                Thread.Sleep(10);//不要将时间设置得过小，避免UI界面不刷新

                // The collector copies only when no read is in progress and the lock is free right
                // away; otherwise it keeps the previous pass's values and does not block the
                // polling cadence.
                if (!isReadNow && !hasSerialErr && Monitor.TryEnter(handOverLock))
                {
                    // iSGiveValue makes the reader skip its read while this copy runs.
                    iSGiveValue = true;
                    bNoValue = IsokRead;
                    newChannelList = newChannelListRead;
                    ThisUnit = ThisUnitRead;
                    allData = convertCtoUnit(allDataRead, ThisUnitRead, newChannelListRead);
                    iSGiveValue = false;
                    Monitor.Exit(handOverLock);
                }
                DateTime now = DateTime.Now;
                try
                {
                    // A disposed control or a cleared Running flag ends the loop and leads to the
                    // cleanup after it.
                    if (this.MeterControl.IsDisposed)
                    {
                        break;
                    }
                   
                    if (!(Running))
                    {
                        break;
                    }
                    // Same pacing rules as the reader thread, so both threads slow down together
                    // when the meter is offline.
                    if (meterOffline)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rand.Next(40, 50));
                        }
                    }
                    else if (!MeterControl.LogFlag)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rand.Next(25, 50));
                        }
                    }
                    else if (MeterControl.LogFlag && this.CollectSetting.TotalIntervalSeconds >= 1)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(rand.Next(20, 30));
                        }
                    }
                    // When exactly one device is online, the channel refresh intervals below are
                    // halved.
                    int count = MeterControl.MainForm.GetOnlineDeviceCounts();
                    if (this.baudrateChanged)
                    {
                        this.ModifyBaudRate();
                    }
                    watch = Stopwatch.StartNew();
                    // While the control is waiting, the whole pass is skipped with a 50 ms pause.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        continue;
                    }
                    // Each failed read adds to noValueTimes and skips the rest of the pass. The
                    // fourth failure in a row (noValueTimes = 4 > 3) marks the meter Offline and
                    // switches the pacing to the slow offline rate.
                    if (bNoValue)
                    {
                        noValueTimes++;
                        this.MeterControl.SetNoValueShow();
                        LogWrapper.Debug(this.MeterControl.MeterInfo.SN + "_NoValueTimes670:" + noValueTimes.ToString());
                        if (noValueTimes > 3)
                        {
                            this.MeterControl.MeterInfo.Status = MeterStatus.Offline;
                            if (!meterOffline || (DateTime.Now - lastNoOnline).TotalSeconds > 0.3)
                            {
                                lastNoOnline = DateTime.Now;
                            }
                            meterOffline = true;
                            this.MeterControl.SetOnOfflineShow(false);
                            LogWrapper.Debug(" meterOffline = true,603");
                        }

                        continue;
                    }
                    // A successful read resets the failure count and shows the meter as online.
                    noValueTimes = 0;
                    this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                    this.MeterControl.SetOnOfflineShow(true);
                    if (noValueTimes != 0)
                    {
                        continue;
                    }
                    // The first good read after an outage asks for the serial number. An empty
                    // answer retries on the next pass; a different number means another meter is
                    // now connected, so it is adopted through ReplaceMeter. Either way normal
                    // processing resumes on the next pass.
                    if (meterOffline)
                    {
                        var sn = this.machine.ReadPressureCode();
                        if (string.IsNullOrEmpty(sn))
                        {
                            continue;
                        }
                        if (!sn.Equals(meterInfo.SN))
                        {
                            ReplaceMeter(sn);
                        }
                      
                        else
                        {
                            LogWrapper.Debug("  MeterControl.ReCollect,638");                         
                        }

                        meterOffline = false;
                        this.MeterControl.SetOnOfflineShow(false);
                        LogWrapper.Debug(" meterOffline = false,643");
                        continue;
                    }
                    noValueTimes = 0;
                    this.MeterControl.MeterInfo.Status = MeterStatus.Online;
                    this.MeterControl.SetOnOfflineShow(true);
                    //if Automatic
                    if (meterInfo.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
                    {
                        if (meterInfo.DeviceProfile.SwitchedUnit)
                        {
                            meterInfo.DeviceProfile.SwitchedUnit = false;
                            unitChanged = true;
                            LogWrapper.Debug(" unitChanged = true,716");
                        }

                    }
                    else
                    {
                        //Fixed
                        if (!meterInfo.TargetUnit.ToUpper().Equals(meterInfo.DeviceProfile.TargetPressureUnit.Name.ToUpper()))
                        {
                            unitChanged = true;
                            LogWrapper.Debug(" unitChanged = true,724");
                        }
                    }
                    // A unit change re-reads the pressure into RealPressure, refreshes and
                    // re-collects the control, resets Count and asks for an alarm refresh, then
                    // skips this pass's UI update.
                    if (unitChanged)
                    {
                        // For gauge types containing these substrings the reply is split on ':'
                        // and its second field is indexed, so a reply without ':' throws and ends
                        // up in the loop's catch.
                        if (MeterControl.MeterInfo.GaugeType.Contains("760") || MeterControl.MeterInfo.GaugeType.Contains("160")
                             || MeterControl.MeterInfo.GaugeType.Contains("CDP") || MeterControl.MeterInfo.GaugeType.Contains("161"))
                        {
                            string NM = machine.ReadPressure();
                            string[] nm_two = NM.Split(':');
                            string avg = "0：" + nm_two[1];
                            meterInfo.RealPressure = avg;
                            meterInfo.RealPressure = machine.ReadPressure();
                        }
                        else
                        {
                            meterInfo.RealPressure = machine.ReadPressure();
                        }

                        MeterControl.Update();

                        MeterControl.ReCollect();
                        LogWrapper.Debug("  MeterControl.ReCollect,697");

                        Count = 0;
                        unitChanged = false;
                        MeterControl.IsNeedRefreshAlarm = true;
                        continue;
                    }

                    bool updateUIMeterProperty = false;
                    bool updateUIIterm = false;
                    bool updateUIChannel = false;
                    bool logFlag = false;
                    // Seconds since Start, passed to the UI with each update.
                    double timelong = (DateTime.Now - StartDateTime).TotalSeconds;
                    int measureid = this.measureID;
                    readTimes++;
                    // A log row is due when the time since the last one exceeds
                    // TotalIntervalSeconds times MainForm.LoggingIntervalFactor; for example, with
                    // 5 s and a factor of 1 the first pass more than 5 s after the last log sets
                    // logFlag.
                    if (MeterControl.LogFlag)
                    {
                        if ((System.DateTime.Now - LastLogDateTime).TotalSeconds > (double)this.CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor)
                        {
                            this.LastLogDateTime = this.MeterControl.CurrentLogTime = System.DateTime.Now;
                            logFlag = true;
                            // With a set test time, logging stops once TotalSeconds have passed
                            // since StartLogDateTime; in a one-device setup the main form's
                            // stop-log handling also runs.
                            if (!this.CollectSetting.NoSetTestTime)
                            {
                                double diff = (DateTime.Now - this.StartLogDateTime).TotalSeconds;
                                if (diff >= this.CollectSetting.TotalSeconds)
                                {
                                    this.MeterControl.LogFlag = false;
                                    if (MainForm.SupportMaxDeviceCounts == 1)
                                    {
                                        this.MeterControl.MainForm.OnStopLog();
                                    }
                                }
                            }
                        }
                        else
                        {
                            logFlag = false;
                        }
                    }
                    System.Threading.Thread.Sleep(rand.Next(10, 20));
                   
                    // Three independent throttles: meter properties refresh after more than 0.3 s,
                    // channel items after more than 1 s (0.5 s with one device online), and
                    // channel data after more than 2 s (1 s with one device online).
                    if ((System.DateTime.Now - lastCheckRate).TotalSeconds > 0.3)
                    {
                        updateUIMeterProperty = true;
                        lastCheckRate = DateTime.Now;
                    }
                    if ((System.DateTime.Now - lastCheckChannel).TotalSeconds > 1 || (count == 1 && (System.DateTime.Now - lastCheckChannel).TotalSeconds > 0.5f))
                    {
                        updateUIIterm = true;
                        lastCheckChannel = DateTime.Now;
                    }
                    if ((System.DateTime.Now - lastDealTime).TotalSeconds > 2 || (count == 1 && (System.DateTime.Now - lastDealTime).TotalSeconds > 1f))
                    {
                        updateUIChannel = true;
                        lastDealTime = DateTime.Now;
                    }

                    // The UI is called only when a throttle fired or a log row is due; the same
                    // call carries the logFlag so the row is recorded with the displayed values.
                    if (updateUIMeterProperty || updateUIIterm || updateUIChannel || logFlag)
                    {
                        this.MeterControl.MeterInfo.RangeUnit = ThisUnit;
                        this.MeterControl.UpdateChannelItemListUI(ThisUnit, allData, timelong, newChannelList, updateUIMeterProperty, updateUIChannel, updateUIIterm, logFlag);
                    }
                }
                catch (Exception e)
                {
                    // An exception is logged and the loop goes on, unless the control has been
                    // disposed meanwhile.
                    LogWrapper.Exception(e);
                    if(this.MeterControl != null && this.MeterControl.IsDisposed)
                    {
                        break;
                    }
                }

            }
            // collectorDone ends the reader thread's loop; the machine is then disposed and
            // cleared, which is why Start must fetch it again.
            collectorDone = true;
            try
            {
                if (this.machine != null)
                {
                    this.machine.Dispose();
                }
                this.machine = null;
            }
            catch { }
            this.IsStop = true;
        }
        public static AllElectricityData convertCtoUnit(AllElectricityData ori, string unit, List<PCBChannelItme> items)
        {
            // A JSON round trip deep-copies ori so the caller's data is not modified; only
            // ADTemperature is converted. An unrecognised unit returns ori itself rather than the
            // copy.
            AllElectricityData res = new AllElectricityData();
            res = Newtonsoft.Json.JsonConvert.DeserializeObject<AllElectricityData>(Newtonsoft.Json.JsonConvert.SerializeObject(ori));
            PCBChannelItme ch1 = items.Find(t => t.ChannelType == T01ChannelType.CH1);
            PCBChannelItme ch2 = items.Find(t => t.ChannelType == T01ChannelType.CH2);

            switch (unit)
            {
                case "°C":
                    break;
                case "°F":
                    res.ADTemperature = C2F(res.ADTemperature);
                    break;
                case "K":
                    res.ADTemperature = C2K(res.ADTemperature);
                    break;
                default:
                    res = ori;
                    break;
            }
            return res;
        }
        public static double C2F(double ori)
        {
            // Celsius to Fahrenheit: 100 gives 100 * 9 / 5 + 32 = 212.
            return ori * 9 / 5 + 32;
        }
        public static double C2K(double ori)
        {
            // Celsius to kelvin: 0 gives 273.15.
            return ori + 273.15;
        }

        /// <summary>
        /// 尝试替换原“meterOffline”的表
        /// </summary>
        private bool ReplaceMeter(string serialNumber)
        {
            try
            {
                // Logging is stopped and any existing entry for the new serial is removed before
                // the control's gauge takes over that serial and the machine's reported type.
                this.MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);
                this.MeterControl.MeterInfo.SN = serialNumber;
                this.MeterControl.MeterInfo.GaugeType = this.machine.GetSELVENOMachineType();

                int u_NRead = 0;
                // The range reads run until Range is filled, and at most four times: after the
                // passes with u_NRead = 0 to 3, the check at the top sees 4 and leaves the loop.
                do
                {
                    if (u_NRead > 3)
                    {
                        break;
                    }
                    Gauge now = this.MeterControl.MeterInfo;
                    this.machine.ReadPressureRange(ref now);//初始化
                    this.machine.ReadElectricityRange(ref now);
                    this.machine.SetGuageType(ref now);
                    System.Threading.Thread.Sleep(20);
                    u_NRead += 1;

                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));
                // Even if Range is still empty after the retries, the meter is marked Online,
                // re-collected and selected.
                this.MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Online;
                MeterControl.ReCollect();
                LogWrapper.Debug("  MeterControl.ReCollect,882");
                this.MeterControl.SelectMe();
                return true;
            }
            catch (Exception e)
            {
                // Any failure while adopting the meter leaves it Offline and returns false.
                this.MeterControl.MeterInfo.Status = BrareLia.BizLogic.MeterStatus.Offline;
                LogWrapper.Exception(e);
                return false;
            }
        }
        /// <summary>
        /// 修改波特率。
        /// </summary>
        private void ModifyBaudRate()
        {
            // The connection-check handler is detached while the rate changes, so checks raised
            // during the change do not update the status. It is attached again afterwards, and
            // baudrateChanged is cleared in between.
            this.machine.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            this.machine.ModifyBaudRate(this.BaudRate);
            this.baudrateChanged = false;
            this.machine.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }
        public override void Log()
        {
            // Starts a logging session: counters are reset, and the start and last-log times share
            // one timestamp so the first interval is measured from here.
            Count = 0;
            MeasureID = 0;
            this.LastLogDateTime = StartLogDateTime = DateTime.Now;
            // RecordID is the serial number, an underscore and a 17-digit timestamp running from
            // year to milliseconds, which keeps sessions of one meter apart.
            RecordID = this.MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");
            // The interval is stored as total seconds; for example, 1 h 2 min 3 s gives 3600 + 120
            // + 3 = "3723".
            string timespan = ((decimal)(this.CollectSetting.IntervalHours * 3600 + this.CollectSetting.IntervalMinutes * 60) + this.CollectSetting.IntervalSeconds).ToString();
            bool flagLog = DataAccess.LogIIRecord.Instance.Add(RecordID,this.RecordName, StartLogDateTime, timespan, this.MeterControl.MeterInfo,"3","", "", "");
            var tempChannalItems = MeterControl.GetChannelItemWithIDIDic();
            bool flagChannalItems = true;
            foreach (var tu in tempChannalItems)
            {
                // Because of the && short-circuit, once one channel insert fails the remaining
                // channels are no longer added.
                flagChannalItems = flagChannalItems && DataAccess.ADT760ChannelInfo.Instance.Add(tu.Item1.ChannelType.ToString(),
                    RecordID, tu.Item3, tu.Item2, tu.Item4, tu.Item5, tu.Item6);
            }
            if (flagLog && flagChannalItems)
            {
              
            }
            else
            {
                
                // If the record or any channel entry failed, the control is told to turn logging
                // off.
                MeterControl.OnLogFlagChanging(false);
               
            }
        }
    }
}
