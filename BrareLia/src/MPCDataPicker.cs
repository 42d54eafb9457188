/*
 * Runs the collection loop for one meter on a background thread through an MPCMachine. Start
 * launches ReadPressure, which waits for a first usable reading and then polls in a loop. The loop
 * checks each reply of the form value:unit, tracks offline and reconnect states, and detects unit
 * changes. It also queues log rows at the configured interval through an asynchronously invoked
 * AsyncWrite into a locked buffer, which SyncReadBuffer drains, and throttles UI refreshes. Stop
 * clears Running, flags the machine to abort I/O and briefly waits for the loop to set IsStop,
 * while connection events set the meter's Online or Offline status and Log opens a new record with
 * its alarm limits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.Base;
using BrareLia.IOComm;
using Selbera.Comm.Devices;

namespace BrareLia
{
    /// <summary>
    /// 测量
    /// </summary>
    public class MPCDataPicker: SingleDataPickerBase
    {
        /// <summary>
        /// Set to the same control as MeterControl by the UI constructor, but typed as UcMeterBase.
        /// </summary>
        public UcMeterBase Body { get; set; }

        /// <summary>
        /// Rows appended by AsyncWrite and drained by SyncReadBuffer; every access takes
        /// BufferLockObject.
        /// </summary>
        private List<BufferPressureData> bufferPressureRows = new List<BufferPressureData>();

        private object BufferLockObject = new object();

        /// <summary>
        /// Refreshed from MeterControl.MeterInfo on each loop pass, so GetData and the unit checks
        /// see the meter's current gauge.
        /// </summary>
        public Gauge pressureGauge { set; get; }

        public string Marker { get; set; }

        /// <summary>
        /// IO通讯对象
        /// </summary>
        public MachineBase machine { set; get; }

        /// <summary>
        /// Read without a null check by Log and by ReadPressure whenever LogFlag is set, so it must
        /// be assigned before logging starts.
        /// </summary>
        public CollectionSetting CollectSetting
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by the BaudRate setter on a real change. ReadPressure checks it each pass and
        /// ModifyBaudRate clears it, so a new rate takes effect between reads on the collection
        /// thread.
        /// </summary>
        private bool baudrateChanged = false;
        private int _BaudRate = 9600;
        public int BaudRate
        {
            get
            {
                return this._BaudRate;
            }
            set
            {
                if (this._BaudRate == value)
                    return;
                this._BaudRate = value;
                this.baudrateChanged = true;
            }
        }

        ChartStyle _ChartStyle = ChartStyle.AutoScale;
        public ChartStyle ChartStyle
        {
            get
            {
                return _ChartStyle;
            }
            set
            {
                this._ChartStyle = value;
            }
        }

        bool _IsReocrdName = false;
        public bool IsRecordName
        {
            get
            {
                return this._IsReocrdName;
            }
            set
            {
                this._IsReocrdName = value;
            }
        }

        /// <summary>
        /// Backing field that ReadPressure increments directly for each logged row, so MeasureID
        /// reads the last ID used. Log and SetInitPickPara reset it to zero.
        /// </summary>
        int measureID = 0;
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

        /// <summary>
        /// Empty until Log builds the ID from the serial number and the start time.
        /// </summary>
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

        string _RecordName = string.Empty;
        public string RecordName
        {
            get
            {
                return this._RecordName;
            }
            set
            {
                this._RecordName = value;
            }
        }


        /// <summary>
        /// Passes since the last reset, sent to UpdateUI. It is zeroed by ReadPressure at loop
        /// start, on a unit change and on a recollect request, and also by Log.
        /// </summary>
        public int Count { get; set; }

        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// 开始记录的时间
        /// </summary>
        public DateTime StartLogDateTime { get; set; }

        /// <summary>
        /// 上次采集时间
        /// </summary>
        public DateTime LastPickDateTime { get; set; }

        /// <summary>
        /// Keep-going flag for the loop: ReadPressure sets it on entry and Stop clears it.
        /// </summary>
        public bool Running { get; set; }

        /// <summary>
        /// Set false when ReadPressure begins and true only after its cleanup finishes; Stop polls
        /// it.
        /// </summary>
        public bool IsStop { get; set; }

        /// <summary>
        /// When LastLogData is null, the next logging pass writes an initial row at once.
        /// </summary>
        private BufferPressureData LastLogData = null;
        private BufferPressureData LastPickData = null;

        /// <summary>
        /// 数据采集线程
        /// </summary>
        private Thread CollectDataThread;

        public override AsyncWriteDelegate WriteDelegate { get; set; }

        /// <summary>
        /// Set by ReadPressure when the reported or target unit differs. It is consumed on the same
        /// pass, which re-reads the value, recollects and clears it.
        /// </summary>
        public bool unitChanged = false;

        /// <summary>
        /// 启动方法实例为UI界面
        /// </summary>
        public UcMeterMPC MeterControl { get; set; }

        /// <summary>
        /// Leaves MeterControl and machine null, so both must be assigned before Start or any event
        /// handler runs.
        /// </summary>
        public MPCDataPicker()
        {

        }

        /// <summary>
        /// 启动方法实例为UI界面
        /// </summary>
        /// <param name="meter"></param>
        public MPCDataPicker(UcMeterMPC meter)
        {
            Body = meter;
            MeterControl = meter;
            Running = false;
            IsStop = true;
            // Only the serial-port check event is subscribed here. ModifyBaudRate unhooks and
            // rehooks it around a rate change, and ReadPressure's cleanup removes it.
            machine = meter.MeterInfo.MachineInstance;
            machine.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            
        }
        
        /// <summary>
        /// Mirrors the USB client's attach state into the meter status and closes the connection on
        /// detach. Any exception, including a null from a failed cast, is only logged.
        /// </summary>
        public override void usb_OnDeviceChanged(object sender, EventArgs e)
        {
            try
            {
                if ((machine as MPCMachine).DeviceInstance.CommInstance != null)
                {
                    if (((machine as MPCMachine).DeviceInstance.CommInstance as Selbera.Comm.Core.iUsbClient).Client.IsAttached)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        (machine as MPCMachine).DeviceInstance.CommInstance.Close();
                    }

                }

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }


        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            // A reply to a command containing the :R:MRMD: marker counts as online only if the
            // resolved text splits on ':' into at least two non-empty leading parts; otherwise the
            // meter goes offline and the machine is disposed. For example, a:b is online, while a:
            // or a single part is offline. Any other command, or an empty command or reply, takes
            // the status straight from args.ConnectionState.
            if (!string.IsNullOrEmpty(args.CommandText) && !string.IsNullOrEmpty(args.ReturnValue))
            {
                if (args.CommandText.Contains(":R:MRMD:"))
                {
                    string Model = machine.ResolveMessage(args.ReturnValue, ":MRMD:", 0, 2);
                    string[] Models = Model.Split(':');
                    if (Models.Length >= 2 && Models[0].Length > 0 && Models[1].Length > 0)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        machine.Dispose();
                    }
                }
                else
                    MeterControl.MeterInfo.Status = args.ConnectionState == true ? MeterStatus.Online : MeterStatus.Offline;
            }
            else
                MeterControl.MeterInfo.Status = args.ConnectionState == true ? MeterStatus.Online : MeterStatus.Offline;
        }

        /// <summary>
        /// 网络变化事件
        /// </summary>
        public override void machine_OnNetDeviceStateChangedEvent(object sender, EventArgs e)
        {
            try
            {
                // Probes the meter with a pressure read: an empty reply marks it offline and
                // disposes the machine. An exception thrown by the read is swallowed and leaves
                // the status as it was.
                string pressureString = machine.ReadPressure();
                if (string.IsNullOrEmpty(pressureString))
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    machine.Dispose();
                }
                else
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// 保留测点信息
        /// </summary>
        public override void SetInitPickPara()
        {
            // After this reset, the next logging pass in ReadPressure writes an initial row at
            // once with measure ID 1.
            MeasureID = 0;
            LastLogData = null;
            LastPickData = null;
        }

        public override void ModifyBaudRate()
        {
            // The handler is detached while the rate changes, so connection checks raised during
            // the change do not reach it, and is attached again afterwards. Clearing
            // baudrateChanged stops ReadPressure from repeating the change on its next pass.
            machine.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            machine.ModifyBaudRate(BaudRate);
            baudrateChanged = false;
            machine.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }

        /// <summary>
        /// 启动数据采集线程
        /// </summary>
        public override void Start()
        {
            // A live thread or a set Running flag means collection is already on, so a second
            // Start returns. Running is only set once ReadPressure runs, so the IsAlive check
            // covers a quick second call.
            if (CollectDataThread != null && CollectDataThread.IsAlive)
                return;
            if (Running)
                return;
            // The machine is fetched again because ReadPressure's cleanup sets it to null.
            // Clearing AbortIOComm undoes the flag that Stop sets.
            machine = MeterControl.MeterInfo.MachineInstance;
            machine.AbortIOComm = false;
            // A background thread, so it does not keep the process alive; its name carries the
            // meter serial number.
            CollectDataThread = new Thread(ReadPressure)
            {
                Name = "DataPicker" + MeterControl.MeterInfo.SN,
                IsBackground = true
            };
            CollectDataThread.Start();
            // Base for the elapsed seconds that ReadPressure passes to UpdateUI.
            StartDateTime = DateTime.Now;
        }

        /// <summary>
        /// 停止测量
        /// </summary>
        /// <returns></returns>
        public override bool Stop()
        {
            try
            {
                // Flags the machine to abort I/O and clears Running, then polls IsStop every 5 ms.
                // If more than 100 ms pass first, it logs this and returns false, but it still
                // disposes the machine either way. Any exception also returns false.
                if (machine != null)
                {
                    machine.AbortIOComm = true;
                }
                bool bRet = true;
                Running = false;
                DateTime dtnow = DateTime.Now;
                while (!IsStop)
                {
                    Thread.Sleep(5);
                    if ((DateTime.Now - dtnow).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        bRet = false;
                        break;
                    }
                }
                if (machine != null)
                {
                    machine.Dispose();
                }

                return bRet;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Called through an AsyncWriteDelegate BeginInvoke from ReadPressure, so calls run on pool
        /// threads and can overlap; the lock serialises them.
        /// </summary>
        public override void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                bufferPressureRows.Add(data);
            }
        }

        public override List<BufferPressureData> SyncReadBuffer()
        {
            // Waits at most 100 ms for the lock and returns null if it cannot get it; an empty
            // buffer also yields null, so callers must treat null as no new rows. Otherwise the
            // rows are copied to a new list and the buffer is cleared inside the lock, so each row
            // is handed out once.
            if (Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> bufferRows = null;
                try
                {
                    if (bufferPressureRows.Count == 0)
                        return bufferRows;
                    bufferRows = new List<BufferPressureData>();
                    bufferRows.AddRange(bufferPressureRows.ToArray());
                    bufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(BufferLockObject);
                }
                return bufferRows;
            }
            else
                return null;
        }


        /// <summary>
        /// Builds a row from the gauge's current real, max, min and average values in the target
        /// unit. A gauge without a temperature reading gives NaN.
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
            string maxValue = "";
            string minValue = "";
            string avgVlue = "";

            // Max, min and average are formatted in the gauge's target unit, while the real value
            // string is used as it is.
            maxValue = pressureGauge.FormatPressureString(pressureGauge.MaxValue, pressureGauge.TargetUnit);
            minValue = pressureGauge.FormatPressureString(pressureGauge.MinValue, pressureGauge.TargetUnit);
            avgVlue = pressureGauge.FormatPressureString(pressureGauge.AvgValue, pressureGauge.TargetUnit);
            var t = pressureGauge.RealTemperature.Value.ToString();
            // The row takes the current RecordID and MeasureID, so ReadPressure increments
            // measureID before each call that logs a row.
            return new BufferPressureData(RecordID, MeasureID,
                                         pressureGauge.RealValueString, pressureGauge.TargetUnit, t, current, maxValue, minValue, avgVlue);
        }

        public override void ReadPressure()
        {

            LogWrapper.Debug("ReadPressure:START");
            // Counts consecutive bad replies. More than three in a row marks the meter offline,
            // and any valid reply resets the count.
            int NoValueTimes = 0;  //无数据计次

            Running = true;
            IsStop = false;
            bool meterOffline = false;
            string strPressure = "";

            int collectNum = 0;
            Count = 0;
            // The seed is the clock's millisecond squared, anywhere from 0 to 998001; the
            // generator only picks sleep lengths.
            Random ra = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);
            // Rows are written by invoking AsyncWrite asynchronously through this delegate, so the
            // loop never blocks on the buffer lock.
            AsyncWriteDelegate dw = new AsyncWriteDelegate(AsyncWrite);

            pressureGauge = MeterControl.MeterInfo;


            Stopwatch timeWatcher = Stopwatch.StartNew();


            // Timestamps for the three UI refresh tiers and the offline marker; all start at now.
            DateTime lastUpdateUITime = DateTime.Now;

            DateTime lastUpdateAllUi = DateTime.Now;

            DateTime lastUpdateCtrlValueTime = DateTime.Now;

            DateTime lastMeterOfflineUITime = DateTime.Now;



            // Opens the port named in the meter info, then polls every 20 ms. It stops once the
            // meter is Online and returns a reply containing ':' of at least two characters, or
            // when Running drops or the control is disposed. Read exceptions are logged and the
            // wait goes on.
            machine.Open(MeterControl.MeterInfo.PortName);
            do
            {
                try
                {
                    Thread.Sleep(20);
                    strPressure = machine.ReadPressure();
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            } while (Running && !MeterControl.IsDisposed && (!(pressureGauge.Status == MeterStatus.Online && !string.IsNullOrEmpty(strPressure)
                && strPressure.Contains(":")) || strPressure.Length < 2));


            while (true)
            {

                // Each pass begins with a 10 ms sleep, then a delay that depends on the meter
                // state and ends early when Running turns false.
                Thread.Sleep(10);

                pressureGauge = MeterControl.MeterInfo;
                try
                {

                    if (MeterControl.IsDisposed)
                    {
                        break;
                    }



                    // Offline: up to 10 sleeps of 40 to 49 ms. Online and not logging: up to 4
                    // sleeps of 25 to 49 ms. Logging at an interval of one second or more: up to 4
                    // sleeps of 20 to 29 ms. Logging faster than that adds no delay.
                    if (meterOffline)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            if (!Running)
                            {
                                break;
                            }
                            Thread.Sleep(ra.Next(40, 50));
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
                            Thread.Sleep(ra.Next(25, 50));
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
                            Thread.Sleep(ra.Next(20, 30));
                        }
                    }
                    // A stop request is honoured here, after the delay, by leaving the loop for
                    // cleanup.
                    if (!Running)
                    {
                        break;
                    }

                    // With exactly one online device, the UI refresh thresholds further down are
                    // halved.
                    int onlineCounts = MeterControl.MainForm.GetOnlineDeviceCounts();

                    // A rate set through BaudRate is applied here on the collection thread,
                    // between reads.
                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }

                    timeWatcher = Stopwatch.StartNew();

                    strPressure = machine.ReadPressure();


                    // While the control is waiting, the reading is discarded and the pass retried
                    // after 50 ms, leaving NoValueTimes unchanged.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Debug("Waitting Status...");
                        continue;
                    }
                    // A reply without ':' or shorter than two characters counts as no value. The
                    // fourth such reply in a row clears the real pressure and temperature strings,
                    // sets Offline and sets meterOffline.
                    if (!(!string.IsNullOrEmpty(strPressure) && strPressure.Contains(":")) || strPressure.Length < 2)
                    {
                        NoValueTimes++;
                        MeterControl.SetNoValueShow();
                        if (NoValueTimes > 3)
                        {
                            //2012-5-16 当计量器断线时，以前不改变实际值，现在改变实际值为"",避免写入数据库
                            pressureGauge.RealPressure = "";
                            pressureGauge.RealTemperatureStr = "";
                            MeterControl.MeterInfo.Status = MeterStatus.Offline;
                            if (meterOffline == false || (DateTime.Now - lastMeterOfflineUITime).TotalSeconds > 0.3)
                            {
                                lastMeterOfflineUITime = DateTime.Now;
                            }
                            meterOffline = true;
                            LogWrapper.Debug(" meterOffline = true,573");
                        }
                        continue;
                    }
                    else
                    {
                        NoValueTimes = 0;
                    }
                    //2012-5-23 在仪器数据测试位乱时，会有奇怪的数据
                    string[] parms = strPressure.Split(':');
                    double parm1 = Double.NaN;
                    if (parms[0].Length == 0 || parms[1].Length == 0 ||
                        !Selbera.Domain.DataProcessing.DataConverter.StringToChinaDouble(parms[0], ref parm1))
                    {
                        NoValueTimes++;
                        MeterControl.SetNoValueShow();
                        LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes670:" + NoValueTimes);
                        if (NoValueTimes > 3)
                        {
                            pressureGauge.RealPressure = strPressure;
                            MeterControl.MeterInfo.Status = MeterStatus.Offline;
                            if (meterOffline == false || (DateTime.Now - lastMeterOfflineUITime).TotalSeconds > 0.3)
                            {
                                lastMeterOfflineUITime = DateTime.Now;
                            }
                            meterOffline = true;
                            LogWrapper.Debug(" meterOffline = true,603");
                        }
                        continue;
                    }
                    else
                    {
                        NoValueTimes = 0;
                    }

                    // A valid reply always marks the meter Online.
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                    if (NoValueTimes != 0)
                        continue;

                    //2012-6-1 解决计量器再次接入与设备后，测量和采集系统不可编辑的情况-2012-7-12
                    if (meterOffline)
                    {
                        // After an offline spell, this pass only reads the serial code. An empty
                        // code retries on the next pass while still offline, a different code
                        // swaps in the new meter through ReplaceMeter, and the same code just
                        // stores the reply. In every case no row is logged on this pass.
                        string sn = machine.ReadPressureCode();
                        if (string.IsNullOrEmpty(sn))
                        {
                            continue;
                        }
                        if (!sn.Equals(pressureGauge.SN))
                        {
                            ReplaceMeter(sn, strPressure);
                        }
                        else
                        {
                            pressureGauge.RealPressure = strPressure;
                            LogWrapper.Debug("  MeterControl.ReCollect,638");
                        }
                        meterOffline = false;
                        LogWrapper.Debug(" meterOffline = false,643");
                        continue;
                    }


                    // In automatic unit mode, a change is detected from the profile's SwitchedUnit
                    // flag or from the reply's unit alias differing, ignoring case, from RealUnit.
                    // Otherwise it is detected from TargetUnit differing from the profile's target
                    // unit name.
                    if (pressureGauge.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
                    {
                        if (pressureGauge.DeviceProfile.SwitchedUnit || (!string.IsNullOrEmpty(pressureGauge.RealUnit) && !pressureGauge.RealUnit.ToUpper().Equals(PressureConversion.ConvertUnitAliasToName(parms[1]).ToUpper())))
                        {
                            pressureGauge.DeviceProfile.SwitchedUnit = false;
                            unitChanged = true;
                            LogWrapper.Debug(" unitChanged = true,716");
                        }
                    }
                    else
                    {
                        if (!pressureGauge.TargetUnit.ToUpper().Equals(pressureGauge.DeviceProfile.TargetPressureUnit.Name.ToUpper()))
                        {
                            unitChanged = true;
                            LogWrapper.Debug(" unitChanged = true,724");
                        }
                    }

                    if (unitChanged)
                    {
                        if (MeterControl.MeterInfo.GaugeType.Contains("760") || MeterControl.MeterInfo.GaugeType.Contains("160")
                        || MeterControl.MeterInfo.GaugeType.Contains("CDP") || MeterControl.MeterInfo.GaugeType.Contains("161"))
                        {
                            string strPressure1 = machine.ReadPressure();
                            string[] fields1 = strPressure1.Split(':');
                            string AtmDirect1 = "0：" + fields1[1].ToString();
                            pressureGauge.RealPressure = AtmDirect1.ToString();
                            pressureGauge.RealPressure = machine.ReadPressure();
                        }
                        else
                        {
                            pressureGauge.RealPressure = machine.ReadPressure();
                        }
                        // After a unit change, the UI refreshes only the control value with zero
                        // counts, recollection starts, Count resets and the alarm refresh is
                        // requested. The pass then ends without logging.
                        MeterControl.UpdateUI(true, false, false, 0, 0, pressureGauge);
                        MeterControl.ReCollect();
                        LogWrapper.Debug("  MeterControl.ReCollect,697");
                        Count = 0;
                        unitChanged = false;
                        MeterControl.IsNeedRefreshAlarm = true;
                        continue;
                    }


                    // Normal pass: the reply is stored, then logging and the throttled UI updates
                    // follow.
                    pressureGauge.RealPressure = strPressure;
                    bool updateCtrlValue = false;//2012-6-1 是否刷新实时控件的值
                    bool updateAll = false;//2012-9-24 是否刷新日志数据
                    bool updateUI = false;

                    // Seconds since Start, passed to UpdateUI.
                    double timeSpanStart = (DateTime.Now - StartDateTime).TotalSeconds;
                    int localMeasureID = this.measureID;
                    collectNum++;

                    #region 记录过程
                    if (MeterControl.LogFlag)
                    {
                        DateTime now = System.DateTime.Now;


                        //2012-5-14-从start-->stop-->start,无法正确输出，只输出start-->stop
                        if (LastLogData == null)
                        {
                            // First logging pass after Log or SetInitPickPara: a row is written at
                            // once with the next ID and becomes both the last picked and the last
                            // logged row.
                            measureID++;
                            BufferPressureData item = GetData(now);
                            LastPickData = item;
                            dw.BeginInvoke(item, null, null);
                            LastLogData = item;
                        }

                        if ((LastLogData != null) || (LastPickData != null))
                        {
                            DateTime logDateTime;
                            // The due time is the last logged time plus the configured interval
                            // scaled by MainForm.LoggingIntervalFactor. Example: interval 5 s,
                            // factor 1 and last row at t = 100 s give a due time of 105 s.
                            logDateTime = LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);

                            // Nothing is written until now passes the due time.
                            if (now > logDateTime)
                            {
                                //2012-5-10 解决记录停止后还会记录次数的不足
                                if (now > (logDateTime.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor)))
                                {
                                    // When now is more than a whole interval past the due time,
                                    // the row is stamped with now, so the schedule restarts from
                                    // the present instead of writing catch-up rows. Example: due
                                    // 105, now 111 > 110, so the row is stamped 111 and the next
                                    // due time is 116.
                                    logDateTime = now;
                                    measureID++;
                                    var item = GetData(logDateTime);
                                    dw.BeginInvoke(item, null, null);
                                    LastLogData = item;
                                }
                                else
                                {
                                    // Within one interval of the due time, the row is stamped with
                                    // the due time. ts1 is how long before the due time the last
                                    // pick was taken, and ts2 is how late now is. If now is
                                    // closer, a fresh reading is used; otherwise the previous pick
                                    // is cloned. Example: due 105, last pick 104.9, now 105.2
                                    // gives ts1 0.1, not greater than ts2 0.2, so the previous
                                    // pick is reused.
                                    TimeSpan ts1 = logDateTime - LastPickData.Date;
                                    TimeSpan ts2 = now - logDateTime;
                                    //日志对时
                                    if (ts1 > ts2)
                                    {
                                        measureID++;
                                        var item = GetData(logDateTime);
                                        LastLogData = item;
                                        dw.BeginInvoke(item, null, null);
                                        LastLogData = item;
                                    }
                                    else
                                    {
                                        measureID++;
                                        var item = LastPickData.Clone();
                                        item.Date = logDateTime;
                                        // The cloned row gets the ID just taken and the due time
                                        // as its date.
                                        item.MeasureID = measureID;
                                        dw.BeginInvoke(item, null, null);
                                        LastLogData = item;
                                    }
                                }
                            }
                            // Every logging pass takes a fresh pick stamped now, which is the
                            // reference for the next alignment choice.
                            LastPickData = GetData(now);
                        }

                        //2012-5-14 记录停止项
                        if (CollectSetting.NoSetTestTime == false)
                        {
                            // With a fixed test time, this channel's LogFlag is cleared once
                            // CollectSetting.TotalSeconds have passed since StartLogDateTime.
                            double now_ts = (DateTime.Now - StartLogDateTime).TotalSeconds;
                            if (now_ts >= CollectSetting.TotalSeconds)
                            {
                                MeterControl.LogFlag = false;
                                //2012-5-16 如果只有一个通道停止整个记录过程
                                if (MainForm.SupportMaxDeviceCounts == 1)
                                {
                                    MeterControl.MainForm.OnStopLog();
                                }
                            }
                        }
                    }
                    #endregion

                    // A short random pause of 10 to 19 ms before the UI checks.
                    Thread.Sleep(ra.Next(10, 20));


                    // Three refresh tiers apply. The control value refreshes after 0.3 s, the UI
                    // after 1 s (0.5 s with one online device), and all values after 2 s (1 s with
                    // one online device). UpdateUI runs once with whichever flags are due.
                    if ((DateTime.Now - lastUpdateUITime).TotalSeconds > 0.3)
                    {
                        updateCtrlValue = true;
                        lastUpdateUITime = System.DateTime.Now;
                    }

                    if ((DateTime.Now - lastUpdateAllUi).TotalSeconds > 1
                        || (onlineCounts == 1 && (DateTime.Now - lastUpdateAllUi).TotalSeconds > 0.5))
                    {
                        updateUI = true;

                        lastUpdateAllUi = System.DateTime.Now;
                    }


                    if (((DateTime.Now - lastUpdateCtrlValueTime).TotalSeconds > 2
                        || (onlineCounts == 1 && (DateTime.Now - lastUpdateCtrlValueTime).TotalSeconds > 1)))
                    {
                        updateAll = true;
                        //需重刷新所有控件值
                        lastUpdateCtrlValueTime = DateTime.Now;
                    }

                    if (updateCtrlValue || updateUI || updateAll)
                    {
                        // A pending recollect request resets Count before the update, so the UI
                        // receives zero.
                        if (MeterControl.IsRecollect)
                        {
                            Count = 0;
                            MeterControl.IsRecollect = false;
                        }

                        MeterControl.UpdateUI(updateCtrlValue, updateUI, updateAll, Count, timeSpanStart, pressureGauge);
                    }
                    // Count rises once per pass that reaches the end of the normal path.
                    Count++;
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop continues, unless the control has been
                    // disposed.
                    LogWrapper.Exception(ex);
                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        break;
                    }
                }

            }

            try
            {
                // Cleanup unhooks the handlers, disposes the machine and sets it to null, which is
                // why Start fetches the machine again.
                if (machine != null)
                {
                    machine.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
                    ((machine as MPCMachine).DeviceInstance.CommInstance as Selbera.Comm.Core.iUsbClient).Client.OnDeviceChanged -= new EventHandler<EventArgs>(usb_OnDeviceChanged);
                    try
                    {
                        machine.OnNetDeviceStateChangedEvent -= new EventHandler<EventArgs>(machine_OnNetDeviceStateChangedEvent);
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Debug(ex.ToString());
                    }
                    machine.Dispose();
                }
                machine = null;

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            // Set only after cleanup, so a Stop that sees IsStop true knows the loop and its
            // cleanup are done.
            IsStop = true;
            LogWrapper.Debug("ReadPressure:END");
        }

        /// <summary>
        /// 更新机器序列号
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="pressure"></param>
        /// <returns></returns>
        public override bool ReplaceMeter(string serialNumber, string pressure)
        {
            try
            {
                // Stops logging on this channel and calls RemoveDevice with the new serial number.
                // The meter then takes that serial number, the given reply and the machine type
                // read from the device.
                MeterControl.LogFlag = false;
                MeterControl.RemoveDevice(serialNumber);
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.RealPressure = pressure;
                MeterControl.MeterInfo.GaugeType = machine.GetSELVENOMachineType();
                // Reads range and gauge type up to four times, 20 ms apart, stopping early once
                // Range is non-empty. A range that stays empty gets reads at counts 0 to 3, and
                // then the check at 4 breaks out.
                int range_times = 0;
                do
                {
                    if (range_times > 3)
                    {
                        break;
                    }
                    Gauge newGauge = MeterControl.MeterInfo;
                    machine.ReadPressureRange(ref newGauge);
                    machine.SetGuageType(ref newGauge);
                    Thread.Sleep(20);
                    range_times++;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));

                // Success sets Online, recollects and selects this meter in the UI. Any exception
                // sets Offline and returns false.
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.ReCollect();
                LogWrapper.Debug("  MeterControl.ReCollect,882");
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
        /// 数据记录
        /// </summary>
        public override void Log()
        {
            // Starts a new record by resetting the count and ID. The record ID is the serial
            // number, an underscore, then the start time as yyyyMMddHHmmssfff.
            StartLogDateTime = DateTime.Now; //记录开始时间
            Count = 0;//记录总数
            MeasureID = 0;
            //测量开始任意指定
            RecordID = MeterControl.MeterInfo.SN + "_" + StartLogDateTime.ToString("yyyyMMddHHmmssfff");

            // Total interval in seconds. Example: 0 h, 1 min, 30 s gives 90.
            string intervalSeconds = ((decimal)CollectSetting.IntervalHours * 3600 + (decimal)CollectSetting.IntervalMinutes * 60 + CollectSetting.IntervalSeconds).ToString();

            string strCondenserTemperature = string.Empty;
            string strCondenserHumidity = string.Empty;

            // The record is stored with empty condenser temperature and humidity strings.
            DataAccess.LogIIRecord.Instance.Add(RecordID, RecordName, StartLogDateTime, intervalSeconds, MeterControl.MeterInfo, null
                , "", strCondenserTemperature, strCondenserHumidity);
            try
            {


                bool bIsShowAlarm = true;
                // The per-meter INI setting turns alarm storage off only when it reads FALSE in
                // any letter case; TRUE or anything else keeps it on.
                string xIsShowAlarm = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterControl.MeterInfo.SN, "IsShowAlarmInDataShow");
                if (xIsShowAlarm.ToUpper().Equals("TRUE"))
                {
                    bIsShowAlarm = true;
                }
                else if (xIsShowAlarm.ToUpper().Equals("FALSE"))
                {
                    bIsShowAlarm = false;
                }
                else
                {
                    bIsShowAlarm = true;
                }

                if (bIsShowAlarm)
                {
                    // A missing upper or lower limit is stored as 0 with its enabled flag false,
                    // so the flags tell an unset limit from a real 0.
                    double AlarmUp = MeterControl.AlarmUp == null ? 0 : MeterControl.AlarmUp.Value;
                    double AlarmDown = MeterControl.AlarmDown == null ? 0 : MeterControl.AlarmDown.Value;

                    string Unit = MeterControl.MeterInfo.TargetUnit;
                    bool IsAlarmUp = MeterControl.AlarmUp == null ? false : true;
                    bool IsAlarmDown = MeterControl.AlarmDown == null ? false : true;

                    // Any exception while reading or inserting the alarm limits is swallowed, so
                    // alarm errors do not propagate from Log.
                    bool bRet = Alarm.Instance.Insert(AlarmUp, AlarmDown, Unit, RecordID, IsAlarmUp, IsAlarmDown);
                }
            }
            catch
            {

            }
        }
    }
}
