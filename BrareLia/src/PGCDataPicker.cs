/*
 * Reads one pressure gauge continuously on a background thread and turns the readings into display
 * updates and timed log rows. Start launches ReadPressure, which first waits for a reply shaped
 * like "value:unit". It then loops, tracking offline state, meter swaps and unit changes,
 * refreshing the UI on throttled timers and, while MeterControl.LogFlag is set, queuing one row
 * per logging interval through AsyncWrite. Those rows collect in bufferPressureRows under
 * BufferLockObject until SyncReadBuffer drains them. Log must run before logging so RecordID and
 * MeasureID are set. Stop clears Running and waits briefly for the loop to set IsStop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Selbera.Domain.Thermology;
using BrareLia.BizLogic;
using BrareLia.Base;
using BrareLia.Model;
using BrareLia.IOComm;
using Selbera.Comm.Core;
using Selbera.Comm.Devices;
using System.Runtime.Remoting.Messaging;
using Selbera.Domain.DataProcessing;
using BrareLia.Module;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using System.Timers;
using BrareLia.Leak;

namespace BrareLia
{
	public class PGCDataPicker : SingleDataPickerBase
	{
        public UcMeterDPG MeterControl { get; set; }
        public override BufferPressureData LastLogData { get; set; }
        public override BufferPressureData LastPickData { get; set; }
		/// <summary>
		/// Guards bufferPressureRows; AsyncWrite, run from the acquisition loop via BeginInvoke,
		/// and SyncReadBuffer both take it.
		/// </summary>
		public override object BufferLockObject { get; set; } = new object();
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();
		/// <summary>
		/// AsyncWrite and SyncReadBuffer work on this lowercase list, not on the BufferPressureRows
		/// override above.
		/// </summary>
		public List<BufferPressureData> bufferPressureRows { get; set; } = new List<BufferPressureData>();
        public BrareLia.Module.UcMeterBase Body { get; set; }

		/// <summary>
		/// Re-read from MeterControl.MeterInfo on every loop pass; GetData builds log rows from its
		/// current values.
		/// </summary>
		public BrareLia.Model.Gauge pressureGauge { get; set; }
		
		public IOComm.MachineBase MachineInstance { get; set; }

		public PGCDataPicker()
		{
		}

		/// <summary>
		/// Starts with Running false and IsStop true, so Stop returns at once if no thread was ever
		/// started. The connection-check handler attached here is removed when ReadPressure exits.
		/// </summary>
		public PGCDataPicker(UcMeterDPG meter)
		{
            Body = meter;
			this.MeterControl = meter;
			this.Running = false;
			this.IsStop = true;
            this.MachineInstance = meter.MeterInfo.MachineInstance;
            this.MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            ReadIsStopLogOffline();

        }
        /// <summary>
        /// Only works when the machine is an HPCMachine whose comm object is an iUsbClient;
        /// otherwise the as-casts yield null and the resulting exception is logged. A detached
        /// device is marked Offline and its comm closed.
        /// </summary>
        public override void usb_OnDeviceChanged(object sender, EventArgs e)
        {
            try
            {
                if ((this.MachineInstance as HPCMachine).DeviceInstance.CommInstance != null)
                {
                    if (((this.MachineInstance as HPCMachine).DeviceInstance.CommInstance as iUsbClient).Client.IsAttached)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        (this.MachineInstance as HPCMachine).DeviceInstance.CommInstance.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// For ":R:MRMD:" commands the text ResolveMessage returns for ":MRMD:" must split on ':'
        /// into at least two non-empty fields to count as Online. For example "A:B" passes, while
        /// "A:" fails, marks the meter Offline and disposes the machine. Every other case takes
        /// args.ConnectionState as given.
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            if (!string.IsNullOrEmpty(args.CommandText) && !string.IsNullOrEmpty(args.ReturnValue))
            {

                if (args.CommandText.Contains(":R:MRMD:"))
                {
                    string readStr = this.MachineInstance.ResolveMessage(args.ReturnValue, ":MRMD:", 0, 2);
                    string[] strArray = readStr.Split(new char[] { ':' });
                    if (strArray.Length >= 2 && strArray[0].Length > 0 && strArray[1].Length > 0)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        this.MachineInstance.Dispose();

                    }
                }
                else
                {
                    MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;

                }
            }
            else
            {
                MeterControl.MeterInfo.Status = args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline;
            }
        }

        /// <summary>
        /// Probes the device with a pressure read; an empty reply marks it Offline and disposes the
        /// machine.
        /// </summary>
        public override void machine_OnNetDeviceStateChangedEvent(object sender, EventArgs e)
        {
            try
            {
                string readStr = this.MachineInstance.ReadPressure();
                if (string.IsNullOrEmpty(readStr))
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    this.MachineInstance.Dispose();
                }
                else
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Clearing LastLogData makes the next logged sample take the first-sample branch in
        /// ReadPressure.
        /// </summary>
        public override void SetInitPickPara()
        {
			MeasureID = 0;
			LastLogData = null;
			LastPickData = null;
		}
        /// <summary>
        /// Called from the acquisition loop when baudrateChanged is set. The handler is detached
        /// during the change so connection checks raised inside ModifyBaudRate do not reach
        /// machine_CheckSerialPortConnectionEvent. Clearing the flag stops the loop from repeating
        /// the change.
        /// </summary>
        public override void ModifyBaudRate()
        {
            this.MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            this.MachineInstance.ModifyBaudRate(this.BaudRate);
            this.baudrateChanged = false;
            this.MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }


        /// <summary>
        /// 开始采集数据
        /// </summary>
        public override void Start()
        {
			LogWrapper.Info("Start collecting data......");

			// Both checks keep a second acquisition thread from starting while one is alive or
			// still flagged as running.
			if (this.CollectDataThread != null && this.CollectDataThread.IsAlive)
            {
				return;
            }
            if (Running)
            {
                return;
            }

            // Fetched again because ReadPressure sets MachineInstance to null on exit. AbortIOComm
            // is cleared because Stop sets it.
            MachineInstance = MeterControl.MeterInfo.MachineInstance;
            MachineInstance.AbortIOComm = false;
            CollectDataThread = new Thread(new ThreadStart(ReadPressure));
            CollectDataThread.Name = "DataPicker" + MeterControl.MeterInfo.SN;
            CollectDataThread.IsBackground = true;
            CollectDataThread.Start();
            // The loop's curSeconds, passed to UpdateUI, is measured from this time.
            StartDateTime = DateTime.Now;
		}
        /// <summary>
        /// 停止采集数据
        /// </summary>
        public override bool Stop()
        {
            try
            {
				LogWrapper.Info("Stop collecting data......");
				if (MachineInstance != null)
                {
                    MachineInstance.AbortIOComm = true;
                }

                bool result = true;
                Running = false;
                DateTime nowTime = DateTime.Now;
                while (!IsStop)
                {
                    Thread.Sleep(5);
                    TimeSpan span = (DateTime.Now - nowTime);
                    if (span.TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        result = false;
                        break;
                    }
                }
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
		/// Begin创建数据记录
		/// </summary>
		
		public override void Log()
		{
            StartLogDateTime = DateTime.Now;

            // Zeroing MeasureID means the first row ReadPressure logs gets MeasureID 1.
            Count = 0;
			MeasureID = 0;
			// RecordID is the serial number, "_" and a 17-digit yyyyMMddHHmmssfff timestamp, so
			// two runs of one meter differ down to the millisecond.
			RecordID = MeterControl.MeterInfo.SN + "_" + this.StartLogDateTime.ToString("yyyyMMddHHmmssfff");

            // For example, 0 hours, 1 minute and 30 seconds give "90".
            string totalCollectSeconds = ((CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60) + CollectSetting.IntervalSeconds).ToString();
            string Mode = string.Empty;
            string Range = string.Empty;
            if (MeterControl.IsLeakTest)
            {
                LeakModel model = new LeakModel();
                model.ID = RecordID;

                LeakProgressData progress = new LeakProgressData
                {
                    ID = Guid.NewGuid().ToString("N"),
                    LeakModel_ID = model.ID,
                    LogStartTime = StartLogDateTime,
                    LogEndTime = StartLogDateTime,
                    LeakStartTime = StartLogDateTime,
                    LeakEndTime= StartLogDateTime,
                    StartValue = "",
                    EndValue = "",
                    WaitTimeS = 0,
                };
                model.ProgressData = progress;

                LeakResultData resultData = new LeakResultData
                {
                    ID = Guid.NewGuid().ToString("N"),
                    LeakModel_ID = model.ID,
                    Leakage = null,
                    LeakRate =null
                };
                model.ResultData=resultData;

                // The UUT info and setting objects come from MeterControl; each gets a fresh ID on
                // every run and is linked to this model.
                BrareLia.Leak.LeakUUTInfo uutInfo = MeterControl.LeakUUTInfo;
                uutInfo.ID = Guid.NewGuid().ToString("N");
                uutInfo.LeakModel_ID = model.ID;
                model.UUTInfo = uutInfo;

                BrareLia.Leak.LeakSetting setting = MeterControl.LeakSetting;
                setting.ID = Guid.NewGuid().ToString("N");
                setting.LeakModel_ID = model.ID;
                model.Setting = setting;
                LeakDBHelper.CreateRecord(model);
            }
            else
            {
                DataAccess.LogIIRecord.Instance.Add(RecordID, RecordName, StartLogDateTime,
                totalCollectSeconds, MeterControl.MeterInfo, null, "", Mode, Range);

                try
                {
                    bool isShowAlarmInDataShow = true;
                    // The value is compared case-insensitively. Only "FALSE" turns alarms off;
                    // "TRUE", an empty string or anything else leaves them on.
                    string isShowAlarmInDataShowString = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterControl.MeterInfo.SN, "IsShowAlarmInDataShow".ToString());
                    if (isShowAlarmInDataShowString.ToUpper().Equals("TRUE"))
                    {
                        isShowAlarmInDataShow = true;
                    }
                    else if (isShowAlarmInDataShowString.ToUpper().Equals("FALSE"))
                    {
                        isShowAlarmInDataShow = false;
                    }
                    else
                    {
                        isShowAlarmInDataShow = true;
                    }
                    if (isShowAlarmInDataShow)
                    {
                        // A missing limit is sent as 0.0, and the two HasValue flags tell Alarm
                        // which limits exist.
                        bool result = Alarm.Instance.Insert(MeterControl.AlarmUp ?? 0.0, MeterControl.AlarmDown ?? 0.0, MeterControl.MeterInfo.TargetUnit, RecordID, MeterControl.AlarmUp.HasValue ? true : false, MeterControl.AlarmDown.HasValue ? true : false);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
            
        }

        /// <summary>
        /// 获取自定义单位转换
        /// </summary>
        public override decimal GetCustomUnitFactor()
        {
            // Only SELVENO211273Machine supplies a custom factor; any other machine yields 0.
            if (this.MachineInstance is SELVENO211273Machine)
            {
                return (this.MachineInstance as SELVENO211273Machine).GetCustomUnitFactor();
            }
            return 0;
        }
        /// <summary>
        /// 工作线程方法,实现数据采集的主循环
        /// </summary>
		
        public override void ReadPressure()
		{
			
			LogWrapper.Info("ReadPressure:START");
			int noValueTimes = 0;
			Running = true;
			IsStop = false;
			bool meterOffline = false;

			string readStr = "";
            Temperature tempture = Temperature.Empty;
			int logTimes = 0;
			Count = 0;
			
			// The millisecond-squared seed gives each picker a different jitter sequence for the
			// sleeps below.
			Random rand = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);

			// BeginInvoke runs AsyncWrite on a pool thread, so the loop does not wait for
			// BufferLockObject.
			AsyncWriteDelegate asyncWriteDelegate = AsyncWrite;

            pressureGauge = MeterControl.MeterInfo;
            Stopwatch sw = Stopwatch.StartNew();
			DateTime dtMeterOffline = DateTime.Now;
			DateTime dtLastOffLineTip = DateTime.Now;
            DateTime dtCheckAttend = DateTime.Now;
            DateTime dtUpdeteDpg4Vreg = DateTime.Now;

			MachineInstance.Open(this.MeterControl.MeterInfo.PortName);

			//必须得先采到有效的数据
			do
			{
				try
				{
                    Thread.Sleep(20);
                    readStr = MachineInstance.ReadPressure();
                    if (IsRecordTemperature())
                    {
                        tempture = MachineInstance.GetTemperature();

                        // A reading with no value keeps the gauge's previous temperature rather
                        // than blanking it.
                        if (TrySetTemperature(tempture, pressureGauge)== false)
                        {
                            tempture = pressureGauge.RealTemperature;
                        }
                    }


				}
				catch (Exception ex)
				{
					LogWrapper.Exception(ex);
				}

			} while (Running && !MeterControl.IsDisposed && (string.IsNullOrEmpty(readStr) || !readStr.Contains(":") || readStr.Length < 2));
			LogWrapper.Info("ReadPressure:END");
			while (true)
			{
                // Re-fetched each pass so a gauge replaced on MeterControl is picked up.
                pressureGauge = MeterControl.MeterInfo;
                try
				{
					if (MeterControl.IsDisposed)
					{
						break;
					}

                    // Pacing depends on offline and logging state and happens before the Running
                    // check, so Stop is seen right after the delay.
                    DelayTime(meterOffline, ref rand);

                    if (!Running)
                    {
                        break;
                    }
                    // With a single online device the UI and target-unit refresh timers below run
                    // twice as often.
                    int OnlineDeviceCounts = MeterControl.MainForm.GetOnlineDeviceCounts();

                    if (baudrateChanged)
                    {
                        ModifyBaudRate();
                    }
					sw = Stopwatch.StartNew();
                    
                    readStr = MachineInstance.ReadPressure();
                    if (IsRecordTemperature())
                    {
                        tempture = MachineInstance.GetTemperature();

                        if (TrySetTemperature(tempture, pressureGauge)== false)
                        {
                            tempture = pressureGauge.RealTemperature;
                        }

                    }
                    // The reading just taken is discarded while the control is waiting; the loop
                    // sleeps 50 ms and starts over.
                    if (MeterControl.Waitting)
					{
						Thread.Sleep(50);
						LogWrapper.Info("Waitting Status...");
						continue;
					}
					// A reply counts as missing by the same test the first loop uses. After four
					// misses in a row (noValueTimes > 3) the gauge is cleared and marked Offline,
					// and meterOffline is set. dtMeterOffline is restamped on the first miss over
					// the limit, or when more than 0.3 s have passed since the last stamp.
					if (string.IsNullOrEmpty(readStr) || !readStr.Contains(":") || readStr.Length < 2)
					{
                        
                        noValueTimes++;
						MeterControl.SetNoValueShow();

						LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes634:" + noValueTimes);
						if (noValueTimes > 3)
						{

							pressureGauge.RealPressure = "";
							pressureGauge.RealTemperature = Temperature.Empty;
							MeterControl.MeterInfo.Status = MeterStatus.Offline;
							if (!meterOffline || (DateTime.Now - dtMeterOffline).TotalSeconds > 0.3)
							{
								dtMeterOffline = DateTime.Now;
							}
							meterOffline = true;
							LogWrapper.Debug(" meterOffline = true,573");
						}
						continue;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                        noValueTimes = 0;
                    }
                    // "12.5:X" splits into value text "12.5" and unit alias "X". A reply that
                    // fails to parse as a number counts as a miss, like an empty one. After four
                    // in a row the raw reply is kept in RealPressure instead of being cleared.
                    string[] strArray = readStr.Split(new char[] { ':' });
                    double Pressure = Double.NaN;
                    if ((strArray[0].Length==0||strArray[1].Length==0||!DataConverter.StringToChinaDouble(strArray[0], ref Pressure)))
					{
                        
						noValueTimes++;
						MeterControl.SetNoValueShow();
						LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes670:" + noValueTimes);
						if (noValueTimes > 3)
						{
							pressureGauge.RealPressure = readStr;
                            if (IsRecordTemperature())
                            {
                                pressureGauge.RealTemperature = tempture;
                            }

                            MeterControl.MeterInfo.Status = MeterStatus.Offline;
							if (!meterOffline || (DateTime.Now - dtMeterOffline).TotalSeconds > 0.3)
							{
								dtMeterOffline = DateTime.Now;
							}
							meterOffline = true;
							LogWrapper.Debug(" meterOffline = true,603");
						}
						continue;
                    }
                    else
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Online;
                        noValueTimes = 0;
                    }
					if (noValueTimes != 0)
					{
						continue;
					}
					// First good reading after an offline spell: the serial number decides between
					// a swapped meter (ReplaceMeter) and the same meter coming back (restore
					// readings and ReCollect). An empty serial leaves meterOffline set and retries
					// next pass. Nothing is logged on this pass.
					if (meterOffline)
					{
						string serialNumber = MachineInstance.ReadPressureCode();
						if (string.IsNullOrEmpty(serialNumber))
						{
							continue;
						}
						if (!serialNumber.Equals(pressureGauge.SN))
						{
							ReplaceMeter(serialNumber, readStr);
						}
						else
						{
							pressureGauge.RealPressure = readStr;
                            
                            pressureGauge.RealTemperature = tempture;

                            MeterControl.ReCollect();

                            LogWrapper.Debug("  MeterControl.ReCollect,638");
                        }
                        meterOffline = false;
						LogWrapper.Debug(" meterOffline = false,643");
						continue;
					}
                    
                    // In Automatic mode a change is either flagged by SwitchedUnit or seen when
                    // the reply's unit alias names a unit other than RealUnit. Otherwise
                    // TargetUnit is compared with the profile's target unit.
                    if (pressureGauge.DeviceProfile.PressureUnitType==PressureUnitType.Automatic)
                    {
                        if (pressureGauge.DeviceProfile.SwitchedUnit||!pressureGauge.RealUnit.ToUpper().Equals(PressureConversion.ConvertUnitAliasToName(strArray[1]).ToUpper()))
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
					
					// On a unit change the pass refreshes the reading, redraws, restarts
					// collection and resets Count, then skips logging. For gauge types containing
					// "760", "160", "CDP" or "161" an extra read comes first, but in both branches
					// RealPressure ends as the last read.
					if (unitChanged)
                    {
                        
                        if (MeterControl.MeterInfo.GaugeType.Contains("760") || MeterControl.MeterInfo.GaugeType.Contains("160")
                            || MeterControl.MeterInfo.GaugeType.Contains("CDP") || MeterControl.MeterInfo.GaugeType.Contains("161"))
                        {
                            string str = MachineInstance.ReadPressure();
                            string[] tamp = str.Split(':');
                            string nt = "0："+ tamp[1];
                            pressureGauge.RealPressure = nt;
                            pressureGauge.RealPressure  = MachineInstance.ReadPressure();
                        }
                        else
                        {
                            pressureGauge.RealPressure = MachineInstance.ReadPressure();
                        }

						MeterControl.UpdateUI(true, false, false, 0, 0, pressureGauge);
						MeterControl.ReCollect();
                        LogWrapper.Debug("  MeterControl.ReCollect,697");

                        Count = 0;
						unitChanged = false;
						MeterControl.IsNeedRefreshAlarm = true;
						continue;
					}

                    pressureGauge.RealPressure = readStr;

                    if (IsRecordTemperature())
                    {
                        pressureGauge.RealTemperature = tempture;
                    }

                    bool yield = false;
					bool isUpdateUI = false;
					bool isUpdateTargetUnit = false;


					// Seconds since Start, passed to UpdateUI as the elapsed time.
					double curSeconds = (DateTime.Now - StartDateTime).TotalSeconds;

					int curMeasureID = MeasureID;
					logTimes++;

					#region Log

					DateTime now = DateTime.Now;
					// Logged timestamps stay on a grid of I = TotalIntervalSeconds ×
					// LoggingIntervalFactor after the first row. For each grid point, whichever
					// sample lies closer in time is written. A gap of more than two intervals
					// restarts the grid at now.
					if (MeterControl.LogFlag == true)
					{
						
						now = DateTime.Now;
						if (LastLogData == null)//FIRST
						{
							MeasureID++;
							var data = GetData(now);
							LastPickData = data;
							asyncWriteDelegate.BeginInvoke(data, null, null);
							LastLogData = data;
                            
                        }
						else
						{
                            if (LastLogData != null || LastPickData != null)
                            {
                                // The next grid point is one interval after the last logged row's
                                // date; until now passes it, only LastPickData is updated.
                                DateTime theoryLastLogTime = LastLogData.Date.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);

                                if (now > theoryLastLogTime)
                                {
                                    if (now > theoryLastLogTime.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                                    {
                                        //如果间隔大于2个时间间隔的长度，直接采集该点
                                        theoryLastLogTime = now;
                                        MeasureID++;
                                        var data = GetData(theoryLastLogTime);
                                        asyncWriteDelegate.BeginInvoke(data, null, null);
                                        LastLogData = data;
                                    }
                                    else
                                    {
                                        // Example with I = 1 s, last row at 10.00 and grid point
                                        // 11.00: with the previous pick at 10.95 and now 11.02,
                                        // gap1 0.05 > gap2 0.02, so a fresh GetData row is stamped
                                        // 11.00. With the pick at 10.98 and now 11.03, gap1 0.02 ≤
                                        // 0.03, so the older pick is used.
                                        TimeSpan spanGap1 = theoryLastLogTime - LastPickData.Date; //理论记录时间和上次采集数据的间隔
                                        TimeSpan spanGap2 = now - theoryLastLogTime;              //理论记录时间和本次采集数据的间隔

                                        if (spanGap1 > spanGap2)
                                        {
                                            MeasureID++;
                                            var data = GetData(theoryLastLogTime);
                                            LastLogData = data;

                                            asyncWriteDelegate.BeginInvoke(data, null, null);
                                            LastLogData = data;
                                        }
                                        else
                                        {
                                            // The clone keeps the previous pick's values but takes
                                            // the grid time and the new MeasureID.
                                            MeasureID++;
                                            var data = LastPickData.Clone();
                                            data.Date = theoryLastLogTime;
                                            data.MeasureID = MeasureID;

                                            asyncWriteDelegate.BeginInvoke(data, null, null);
                                            LastLogData = data;
                                        }
                                    }
                                }
                                // Every logging pass records this sample as the candidate for the
                                // next grid point.
                                LastPickData = GetData(now);
                            }
						}
                        //CHECK TIME IS UP
                        if (!CollectSetting.NoSetTestTime)
                        {
                            double span = (DateTime.Now - StartLogDateTime).TotalSeconds;
                            if (span >= CollectSetting.TotalSeconds)
                            {
                                MeterControl.LogFlag = false;
                                if (MainForm.SupportMaxDeviceCounts == 1)
								{
                                    MeterControl.MainForm.OnStopLog();
                                }
                            }
                    }
				}
					#endregion
					Thread.Sleep(rand.Next(10, 20));

					
					// Three throttles: target-unit refresh after more than 2 s (1 s with one
					// online device), UI refresh after 1 s (0.5 s), and the yield flag after 0.3
					// s. UpdateUI is called only when at least one flag is set.
					if ((DateTime.Now - dtUpdeteDpg4Vreg).TotalSeconds > 2 || (OnlineDeviceCounts == 1 && (DateTime.Now - dtUpdeteDpg4Vreg).TotalSeconds > 1))
					{
						isUpdateTargetUnit = true;
						dtUpdeteDpg4Vreg = DateTime.Now;
					}

					if ((DateTime.Now - dtCheckAttend).TotalSeconds > 1 || (OnlineDeviceCounts == 1 && (DateTime.Now - dtCheckAttend).TotalSeconds > 0.5))
					{
                        isUpdateUI = true;
                        dtCheckAttend = DateTime.Now;
                        
                    }

					if ((DateTime.Now - dtLastOffLineTip).TotalSeconds > 0.3)
					{
						yield = true;
						dtLastOffLineTip = DateTime.Now;
					}


                    if (yield || isUpdateUI || isUpdateTargetUnit)
					{
						// Count counts UpdateUI calls since the last recollect or unit change; a
						// pending recollect restarts it at 0 before this call.
						if (MeterControl.IsRecollect)
						{
							Count = 0;
							MeterControl.IsRecollect = false;
						}
						MeterControl.UpdateUI(yield, isUpdateUI, isUpdateTargetUnit, Count, curSeconds, pressureGauge);
						Count++;
                    }

                }
				catch (Exception ex)
				{

                    // Errors mark the meter Offline but end the loop only if the control has been
                    // disposed; otherwise the next pass retries.
                    if (MeterControl != null)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }

                    LogWrapper.Exception(ex);
					if (MeterControl != null && MeterControl.IsDisposed)
					{
						break;
					}
				}
			}
            try
            {


                // Detaches the handlers and disposes the machine. MachineInstance is then nulled,
                // which is why Start fetches it again.
                if (MachineInstance != null)
                {
                    MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
                    if (MachineInstance is HPCMachine)
                    {
                        ((MachineInstance as HPCMachine).DeviceInstance.CommInstance as iUsbClient).Client.OnDeviceChanged -= new EventHandler<EventArgs>(usb_OnDeviceChanged);
                    }

                    try
                    {
                        MachineInstance.OnNetDeviceStateChangedEvent -= new EventHandler<EventArgs>(machine_OnNetDeviceStateChangedEvent);
                }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                    MachineInstance.Dispose();
                }
                MachineInstance = null;
            }

            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
			IsStop = true;
        }

        /// <summary>
        /// Waits up to 100 ms for the lock and returns null on timeout or when nothing is buffered.
        /// Otherwise it copies and clears the list under the same lock, so each row is handed out
        /// once.
        /// </summary>
        public override List<BufferPressureData> SyncReadBuffer()
		{
			if (Monitor.TryEnter(BufferLockObject, 100))
			{
				List<BufferPressureData> dataList = null;
				try
				{
					if (bufferPressureRows.Count == 0)
						return dataList;

					dataList = new List<BufferPressureData>();
					dataList.AddRange(bufferPressureRows.ToArray());
					bufferPressureRows.Clear();
				}
				finally
				{
					Monitor.Exit(BufferLockObject);
				}
				return dataList;
			}
			return null;
		}

        /// <summary>
        /// Shows a temperature reading on the gauge; false, leaving the gauge as it was, when the
        /// reading has no value.
        /// </summary>
        private bool TrySetTemperature(Temperature temperature, BrareLia.Model.Gauge gauge)
        {
            if (temperature == null || double.IsNaN(temperature.Value))
                return false;
            gauge.RealTemperature = temperature;
            return true;
        }

        public override void ReadIsStopLogOffline()
        {
            // Only "true", in any letter case, turns IsStopLogOffline on; an empty or other value
            // leaves it off.
            string isStopLogOfflineStr = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "OfflineSetting", "IsStopLogOffline");
            if (isStopLogOfflineStr.ToLower().Equals("true"))
            {
                this.IsStopLogOffline = true;
            }
            else
            {
                this.IsStopLogOffline = false;
            }

        }

        public override void AsyncWrite(BufferPressureData data)
        {
			// Pairs with SyncReadBuffer's lock, since this runs on pool threads while the reader
			// drains the same list.
			lock (BufferLockObject)
			{
				bufferPressureRows.Add(data);
			}
        }
        /// <summary>
        /// 获取最大值,最小值,平均值
        /// </summary>
        public override BufferPressureData GetData(DateTime current)
        {
			string max = "";
			string min = "";
			string avg = "";


			max = pressureGauge.FormatPressureString(pressureGauge.MaxValue, pressureGauge.TargetUnit);
            min = pressureGauge.FormatPressureString(pressureGauge.MinValue, pressureGauge.TargetUnit);
            
            avg = pressureGauge.FormatPressureString(pressureGauge.AvgValue, pressureGauge.TargetUnit);
            string tempture = pressureGauge.RealTemperature.Value.ToString();
            
            var data = new BufferPressureData(RecordID, MeasureID, 
                pressureGauge.RealValueString, pressureGauge.TargetUnit, tempture, current, max, min, avg);
            if (MeterControl.IsLeakTest)
            {
                data.IsLeakData = true;
            }
            return data;

        }


        /// <summary>
        /// Repoints this picker at a different meter found on the same port. Logging is stopped and
        /// the serial number and pressure are swapped in. Range and gauge type are then read up to
        /// four times, 20 ms apart, until Range is non-empty. Any exception marks the meter Offline
        /// and returns false.
        /// </summary>
        public override bool ReplaceMeter(string serialNumber, string pressure)
        {
            try
            {
                MeterControl.LogFlag = false;

                //////展示界面移除仪表信息(不移除该表的配置信息)
                MeterControl.RemoveDevice(serialNumber);
                ////更新实体信息
                MeterControl.MeterInfo.SN = serialNumber;
                MeterControl.MeterInfo.RealPressure = pressure;

                //读取其他信息


                int tryCount = 0;
                do
                {
                    if (tryCount > 3)
                    {
                        break;
                    }
                    Gauge tmp = MeterControl.MeterInfo;
                    MachineInstance.ReadPressureRange(ref tmp);
                    MachineInstance.SetGuageType(ref tmp);
                    Thread.Sleep(20);
                    tryCount++;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));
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
        /// Offline: 10 sleeps of 40–49 ms, about 0.4–0.5 s. Not logging: 4 sleeps of 25–49 ms.
        /// Logging with an interval of 1 s or more: 4 sleeps of 20–29 ms. Sub-second logging adds
        /// no delay. Running is checked before every sleep, so Stop waits at most one sleep here.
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
                    Thread.Sleep(rand.Next(40, 50));
                }
            }
            else if (MeterControl.LogFlag == false)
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
            else if (MeterControl.LogFlag == true && (double)CollectSetting.TotalIntervalSeconds >= 1.0)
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
        }
    }
}
