/*
 * Polls one pressure gauge on a background thread, keeps the bound meter control's online status
 * and display current, and, while logging is on, turns readings into timestamped samples at the
 * configured interval. Start launches ReadPressure on a new thread. That method opens the machine,
 * retries until the first reply of the form "value:unit", then loops through delay, read,
 * validation, offline or reconnect handling, unit-change handling, the logging decision and
 * throttled UI refreshes. Stop clears Running, sets AbortIOComm and waits briefly for ReadPressure
 * to set IsStop. Logged samples reach bufferPressureRows through AsyncWrite under
 * BufferLockObject, and SyncReadBuffer drains them. The connection-event handlers change the
 * status from outside the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selbera.Domain.DataProcessing;
using Selbera.Domain.Thermology;
using BrareLia.BizLogic;
using BrareLia.Model;
using BrareLia.Base;
using System.Diagnostics;
using BrareLia.IOComm;
using BrareLia.DataAccess;
using Selbera.Comm.Core;
using Selbera.Comm.Devices;
using BrareLia.Leak;
using BrareLia.Module;


namespace BrareLia
{
    /// <summary>
    /// 数据采集模块,为整个程序的核心功能,执行采集和记录、报警等
    /// </summary>
    public class DPGDataPicker : SingleDataPickerBase
    {
        #region ** properties

        /// <summary>
        /// 最近一次记录数据
        /// </summary>
        public override BufferPressureData LastLogData { get; set; }

        /// <summary>
        /// 最近一次采集数据
        /// </summary>
        public override BufferPressureData LastPickData { get; set; }

        /// <summary>
        /// 同步的锁成员
        /// </summary>
        public override object BufferLockObject { get; set; } = new Object();

        /// <summary>
        /// 缓冲区
        /// </summary>
        public override List<BufferPressureData> BufferPressureRows { get; set; } = new List<BufferPressureData>();
        
        /// <summary>
        /// 缓存区，用于存放采集的数据，批量写入数据库
        /// </summary>
        public List<BufferPressureData> bufferPressureRows { get; set; } = new List<BufferPressureData>();

        /// <summary>
        /// 绑定此数据采集器的表针控件
        /// </summary>
        public UcMeterDPG MeterControl { get; set; }

        /// <summary>
        /// 宿主窗口句柄
        /// </summary>
        public BrareLia.Module.UcMeterBase Body {get;set;}
        
        /// <summary>
        /// 所要采集的压力计
        /// </summary>
        public Gauge pressureGauge { get; set; }

        /// <summary>
        /// 采集所用的设备实例
        /// </summary>
        public MachineBase MachineInstance { get; set; }

        #endregion

        /// <summary>
        /// Leaves MeterControl and MachineInstance unset, and Start and ReadPressure dereference
        /// MeterControl, so both must be assigned before collection starts.
        /// </summary>
        public DPGDataPicker(){ 
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="meter"></param>
        public DPGDataPicker(UcMeterDPG meter) 
        {
            // Body and MeterControl refer to the same meter object; Body exposes it through the
            // base control type.
            Body = meter;
            MeterControl = meter;
            // Running false with IsStop true is the idle state, so a Stop call before any Start
            // finishes its wait loop at once.
            this.Running = false;
            this.IsStop = true;
            // Start reads this instance again from the meter info, because ReadPressure sets
            // MachineInstance to null when its thread ends.
            MachineInstance = meter.MeterInfo.MachineInstance;
            // The handler attached here is detached in ReadPressure's cleanup block after the
            // collection loop ends.
            MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            // Loads the IsStopLogOffline flag from the profile file once, at construction.
            ReadIsStopLogOffline();
        }

        /// <summary>
        /// 重写HPC USB插入或者拔出事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void usb_OnDeviceChanged(object sender, EventArgs e)
        {
            // The casts assume an HPC USB machine; any other machine type throws, and the catch
            // block logs the error without changing the status.
            try
            {
                // Without a comm instance there is no USB client to query, so the status is left
                // as it is.
                if (((BaseDevice)((HPCMachine)MachineInstance).DeviceInstance).CommInstance == null)
                {
                    return;
                }
               
                // An attached client marks the meter online; a detached one marks it offline and
                // closes the client.
                if (((iUsbClient)((BaseDevice)((HPCMachine)MachineInstance).DeviceInstance).CommInstance).Client.IsAttached)
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                }
                else
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    ((IClient)((BaseDevice)((HPCMachine)MachineInstance).DeviceInstance).CommInstance).Close();
                }
            }
            catch (Exception ex1)
            {

                LogWrapper.Exception(ex1);
            }
        }
        /// <summary>
        /// 串口连接检测事件,更新仪表在线状态
        /// </summary>
        public override void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args)
        {
            // Both the command text and the reply must be non-empty for the mode-reply parsing;
            // otherwise the status follows args.ConnectionState alone.
            if (!string.IsNullOrEmpty(args.CommandText) && !string.IsNullOrEmpty(args.ReturnValue))
            {
                // Only replies to the ":R:MRMD:" command are checked by content; every other
                // command relies on the reported connection state.
                if (args.CommandText.Contains(":R:MRMD:"))
                {
                    // The reply is run through ResolveMessage with the ":MRMD:" tag and the
                    // arguments 0 and 2, and the result is split on colons.
                    string resolveMessage = MachineInstance.ResolveMessage(args.ReturnValue, ":MRMD:", 0, 2);
                    string[] array = resolveMessage.Split(new char[]
					{
						':'
					});
                    // Online needs at least two colon-separated parts, with the first two
                    // non-empty: "A:B" counts as online, while "A:" splits into "A" and "" and
                    // marks the meter offline.
                    if (array.Length >= 2 && array[0].Length != 0 && array[1].Length != 0)
                    {
                      
                        MeterControl.MeterInfo.Status = MeterStatus.Online;

                    }
                    else
                    {
                        
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                        // On a malformed mode reply the machine is disposed as well as marked
                        // offline.
                        MachineInstance.Dispose();

                    }
                }
                else
                {
                    
                    // For any command other than the mode query, the connection state reported
                    // with the event decides the status.
                    MeterControl.MeterInfo.Status = (args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline);
                }

            }
            else
            {
                MeterControl.MeterInfo.Status = (args.ConnectionState ? MeterStatus.Online : MeterStatus.Offline);
            }
        }




        /// <summary>
        /// 网口设备状态变化时,读取压力以确认仪表在线状态
        /// </summary>

        public override void machine_OnNetDeviceStateChangedEvent(object sender, EventArgs e)
        {
            try
            {
                // A live pressure read serves as the connectivity test for network devices.
                string netDevicePressure = ((BrareLia.IOComm.MachineBase)MachineInstance).ReadPressure();

                // An empty or null reply marks the meter offline and disposes the machine; any
                // non-empty reply counts as online. Exceptions are only logged.
                if (string.IsNullOrEmpty(netDevicePressure))
                {

                    MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    MachineInstance.Dispose();
                }

                else
                {
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                }

            }
            catch (Exception ex1)
            {

                LogWrapper.Exception(ex1);

            }
        }

        /// <summary>
        /// 初始化记录参数
        /// </summary>
        public override void SetInitPickPara()
        {
            // Clearing LastLogData makes the next logging pass in ReadPressure take the
            // first-sample branch, which writes at once with MeasureID 1.
            MeasureID = 0;
            LastLogData = null;
            LastPickData = null;
        }
        /// <summary>
        /// 修改波特率
        /// </summary>
        public override  void ModifyBaudRate()
        {
            // The connection-check handler is detached for the length of the ModifyBaudRate call,
            // so connection-check events raised during the change are not handled here.
            MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
            MachineInstance.ModifyBaudRate(BaudRate);
            // ReadPressure calls this method whenever baudrateChanged is set, so clearing the flag
            // keeps it from running again on every pass.
            baudrateChanged = false;
            MachineInstance.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
        }

        /// <summary>
        /// 开始采集
        /// </summary>
        public override void Start()
        {
            LogWrapper.Info("Start collecting data......");
            // A thread that is still alive, or a Running flag left set, blocks a second collection
            // thread from starting.
            if (CollectDataThread != null && CollectDataThread.IsAlive)
            {
                return;
            }
            if (Running)
            {
                return;
            }
            // The machine is fetched again from the meter info because ReadPressure's cleanup sets
            // MachineInstance to null on exit.
            this.MachineInstance = this.MeterControl.MeterInfo.MachineInstance;
            // Clears the abort request that Stop leaves set; otherwise the new thread's I/O would
            // be interrupted.
            MachineInstance.AbortIOComm = false;          
                CollectDataThread = new Thread(ReadPressure);

                CollectDataThread.Name = "DataPicker" + MeterControl.MeterInfo.SN;
            // As a background thread, the collector does not keep the process alive on shutdown.
            CollectDataThread.IsBackground = true;
                CollectDataThread.Start();
            
            // StartDateTime is the reference point for the elapsed seconds that ReadPressure
            // passes to UpdateUI.
            this.StartDateTime = DateTime.Now;
           

        }

        /// <summary>
        /// 停止采集
        /// </summary>
        public override bool Stop()
        {
            try
            {
                LogWrapper.Info("Stop collecting data......");
                if (MachineInstance != null)
                {
                    // AbortIOComm interrupts I/O that is blocking in the collector thread, so that
                    // thread can notice Running is false.
                    MachineInstance.AbortIOComm = true;
                }

                bool abortSuccess = true;
                // Clearing Running ends both the startup retry loop and the main loop in
                // ReadPressure.
                this.Running = false;
                DateTime abortStart = DateTime.Now;
                // Polls every 5 ms for IsStop, which ReadPressure sets last. After more than 100
                // ms it gives up, and the method returns false.
                while (!IsStop)
                {
                    Thread.Sleep(5);
                    if ((DateTime.Now - abortStart).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        abortSuccess = false;                        
                        break;
                    }
                }
                if (MachineInstance != null)
                {
                    // The machine is disposed whether or not the thread reported that it stopped
                    // in time.
                    MachineInstance.Dispose();
                }
                return abortSuccess;

            }
            catch (Exception e )
            {
                LogWrapper.Exception(e);
                return false;
            }
        }


        /// <summary>
        /// 创建记录
        /// </summary>
        public override void Log()
        {
            // The record ID has the form SN_yyyyMMddHHmmssfff, using the log start time down to
            // milliseconds.
            StartLogDateTime = DateTime.Now;

            // Resetting MeasureID makes the first logged sample of this record number 1.
            Count = 0;
            MeasureID = 0;
            

            RecordID = MeterControl.MeterInfo.SN + "_" + this.StartLogDateTime.ToString("yyyyMMddHHmmssfff");
            // The interval is stored in seconds as a string. For example, 1 h 2 min 3 s gives 3600
            // + 120 + 3 = 3723.
            string logInterval = ((CollectSetting.IntervalHours * 3600 + CollectSetting.IntervalMinutes * 60) + CollectSetting.IntervalSeconds).ToString();

            string commentInfo = string.Empty;
            string createTime = string.Empty;
           
            // A leak test creates a LeakModel record with child rows sharing its ID; otherwise a
            // plain log record and, optionally, an alarm row are created.
            if (this.MeterControl.IsLeakTest)
            {
                LeakModel leakModel = new LeakModel();
                leakModel.ID = RecordID;

                LeakProgressData progressData = new LeakProgressData();
                progressData.ID = System.Guid.NewGuid().ToString("N");
                progressData.LeakModel_ID = leakModel.ID;
                progressData.LogStartTime = StartLogDateTime;
                // Start and end times are both set to the log start, and the start and end values
                // are empty, so the progress row begins as a placeholder.
                progressData.LogEndTime = StartLogDateTime;

                progressData.LeakStartTime = StartLogDateTime;
                progressData.LeakEndTime = StartLogDateTime;

                progressData.StartValue = "";
                progressData.EndValue = "";
                progressData.WaitTimeS =0;
                leakModel.ProgressData = progressData;

                LeakResultData resultData = new LeakResultData();
                resultData.ID = System.Guid.NewGuid().ToString("N");
                resultData.LeakModel_ID = leakModel.ID;
                resultData.Leakage = null;
                resultData.LeakRate = null;

                leakModel.ResultData = resultData;

                // The UUT info and leak setting come from the meter control; each gets a fresh ID
                // and a link to this record before being attached to the model.
                LeakUUTInfo uutInfo = MeterControl.LeakUUTInfo;
                uutInfo.ID = System.Guid.NewGuid().ToString("N");
                uutInfo.LeakModel_ID = leakModel.ID;

                leakModel.UUTInfo = uutInfo;

                LeakSetting setting = MeterControl.LeakSetting;
                setting.ID = System.Guid.NewGuid().ToString("N");
                setting.LeakModel_ID = leakModel.ID;

                leakModel.Setting = setting;

                LeakDBHelper.CreateRecord(leakModel);
            }
            else
            {
                // A non-leak record is created first, so an alarm-setting failure below does not
                // undo it.
                DataAccess.LogIIRecord.Instance.Add(this.RecordID, this.RecordName, StartLogDateTime, logInterval, MeterControl.MeterInfo, null, "", commentInfo, createTime);
                try
                {
                    bool IsShowAlarmInDataShow = true;

                    // The per-SN INI value is compared case-insensitively: "FALSE" turns the alarm
                    // row off, and "TRUE" or any other text leaves it on.
                    string IsShowAlarmInDataShowStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterControl.MeterInfo.SN, "IsShowAlarmInDataShow");
                    if (IsShowAlarmInDataShowStr.ToUpper().Equals("TRUE"))
                    {
                        IsShowAlarmInDataShow = true;
                    }
                    else if (IsShowAlarmInDataShowStr.ToUpper().Equals("FALSE"))
                    {
                        IsShowAlarmInDataShow = false;
                    }
                    else
                    {
                        IsShowAlarmInDataShow = true;
                    }

                    if (IsShowAlarmInDataShow)
                    {
                        // A missing upper or lower limit is stored as 0, with its enabled flag set
                        // to false.
                        bool Activated = BrareLia.DataAccess.NewDSet.Alarm.Instance.Insert(
                            this.MeterControl.AlarmUp == null ? 0 : this.MeterControl.AlarmUp,
                            this.MeterControl.AlarmDown == null ? 0 : this.MeterControl.AlarmDown,
                            this.MeterControl.MeterInfo.TargetUnit, this.RecordID,
                            this.MeterControl.AlarmUp ==null? false:true,
                            this.MeterControl.AlarmDown == null ? false : true);

                    }
                }
                catch (Exception e)
                {
                    // Failures while reading or storing the alarm settings are only logged.
                    LogWrapper.Exception(e);
                }
            }
          
        }
        /// <summary>
        /// 读取当前设备的自定义单位系数
        /// </summary>
        /// <returns>返回0,则报表中不入此值.</returns>
        public override decimal GetCustomUnitFactor()
        {
            // Only the SELVENO211273 machine type supplies a factor.
            if (MachineInstance is SELVENO211273Machine)
            {
                return (MachineInstance as SELVENO211273Machine).GetCustomUnitFactor();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 读取压力
        /// </summary>
        public override void ReadPressure()
        {

            LogWrapper.Info("ReadPressure:START");
            // ErrorCount counts consecutive bad replies and is reset after a reply passes
            // validation.
            int ErrorCount = 0;
            Running = true;
            IsStop = false;
            // meterOffline lengthens the delay in DelayTime and makes the next good reply trigger
            // a serial-number check.
            bool meterOffline = false;
            string reading = "";
            Temperature temperature = Temperature.Empty;

            int onlyReadNoTempSensorMeterValueON = 0;
            Count = 0;
            // The seed comes from the square of the current millisecond; this generator supplies
            // the jittered sleep lengths.
            Random rand = new Random(DateTime.Now.Millisecond * DateTime.Now.Millisecond);

            // BeginInvoke queues AsyncWrite asynchronously, so buffering a sample does not hold up
            // the read loop.
            AsyncWriteDelegate asyncWriteDelegate = new AsyncWriteDelegate(AsyncWrite);

            pressureGauge = MeterControl.MeterInfo;

            Stopwatch sw = Stopwatch.StartNew();

            DateTime pressureRefresh = DateTime.Now;
            DateTime deviceCountRefresh = DateTime.Now;
            DateTime temperatureRefresh = DateTime.Now;
            DateTime meterRefresh = DateTime.Now;

            // Opens the connection on the meter's port before any reads.
            MachineInstance.Open(MeterControl.MeterInfo.PortName);

            do
            {
                try
                {
                    // Startup retries until the first valid reply or until Stop clears Running.
                    // AbortIOComm set by Stop interrupts the I/O during this phase.
                    Thread.Sleep(20);
                    // A reply is valid only if it is non-empty, contains ':' and is at least two
                    // characters long; the main loop uses the same test.
                    reading = MachineInstance.ReadPressure();
                    if (IsRecordTemperature())
                    {
                        temperature = MachineInstance.GetTemperature();
                    }


                }
                catch (Exception ex)
                {

                    LogWrapper.Exception(ex);


                }
            } while (Running && (string.IsNullOrEmpty(reading) || !reading.Contains(":") || reading.Length < 2));

            LogWrapper.Info("ReadPressure:END");

            // The loop ends only when the control is disposed, when Running is cleared, or when an
            // exception occurs while the control is disposed.
            while (true)
            {
                pressureGauge = MeterControl.MeterInfo;
                try
                {



                    if (MeterControl.IsDisposed)
                    {
                        break;
                    }
                     


                    // Waits first, for a length set by the offline and logging state; see
                    // DelayTime.
                    DelayTime(meterOffline, ref rand);

                    if (!Running)
                    {
                        break;
                    }
                    // When exactly one device is online, the temperature and device-count refresh
                    // intervals are halved.
                    int deviceCounts = MeterControl.MainForm.GetOnlineDeviceCounts();

                    if (baudrateChanged)
                    {
                        ModifyBaudRate();// 修改波特率 
                    }


                    sw = Stopwatch.StartNew();
                    reading = MachineInstance.ReadPressure();
                     
                    if (IsRecordTemperature())
                    {
                        temperature = MachineInstance.GetTemperature();
                    }
                  
                    // While the control is waiting, the reading is taken but thrown away, and the
                    // loop pauses 50 ms.
                    if (MeterControl.Waitting)
                    {
                        Thread.Sleep(50);
                        LogWrapper.Info("Waitting Status...");
                        continue;
                    }



                    #region   1.条件为读取压力返回值为null 或者不包含":" 小于2  状态为离线
                    // The first three consecutive bad replies only blank the display. The fourth
                    // clears the stored value and temperature and marks the meter offline.
                    if (string.IsNullOrEmpty(reading) || !reading.Contains(":") || reading.Length < 2)//异常对待
                    {
                        ErrorCount++;
                        MeterControl.SetNoValueShow();
                        LogWrapper.Debug( MeterControl.MeterInfo.SN+"_NoValueTimes634:" + ErrorCount);
                        if (ErrorCount > 3)
                        {
                            pressureGauge.RealPressure = "";
                            pressureGauge.RealTemperature = Temperature.Empty;
                            MeterControl.MeterInfo.Status = MeterStatus.Offline;
                            // meterRefresh holds the time offline was declared and is renewed at
                            // most every 0.3 s while the meter stays offline.
                            if (!meterOffline || (DateTime.Now - meterRefresh).TotalSeconds > 0.3d)
                            {
                                meterRefresh = DateTime.Now;
                            }
                            meterOffline = true;
                            LogWrapper.Debug(" meterOffline = true,573");

                        }


                        // Skipping the rest of the pass means no logging and no UI update for a
                        // bad reply.
                        continue;

                    }
                    #endregion
                    #region  2.条件为拆分值返回为null 或者不符合正则表达式状态为离线
                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                    ErrorCount = 0;
                    // A reply such as "101.3:kPa" splits into the value "101.3" and the unit
                    // "kPa"; the earlier ':' check guarantees at least two parts.
                    string[] array = reading.Split(new char[]
							{
								':'
							});
                    double newValue = double.NaN;
                    // The value part must parse with StringToChinaDouble, and both parts must be
                    // non-empty.
                    if (array[0].Length == 0 || array[1].Length == 0 || !DataConverter.StringToChinaDouble(array[0], ref newValue))//高位用第一个值否异常
                    {
                        ErrorCount++;
                        MeterControl.SetNoValueShow();
                        LogWrapper.Debug(MeterControl.MeterInfo.SN + "_NoValueTimes670:" + ErrorCount);
                        if (ErrorCount > 3)
                        {
                            pressureGauge.RealPressure = reading;
                            pressureGauge.RealTemperature = temperature;
                            MeterControl.MeterInfo.Status = MeterStatus.Offline;
                            if (!meterOffline || (DateTime.Now - meterRefresh).TotalSeconds > 0.3d)
                            {
                                meterRefresh = DateTime.Now;
                            }
                            meterOffline = true;
                            LogWrapper.Debug(" meterOffline = true,603");

                        }
                        continue;
                    }

                    MeterControl.MeterInfo.Status = MeterStatus.Online;
                    ErrorCount = 0;
                    #endregion


                    if (ErrorCount != 0)
                    {
                        continue;
                    }
                    #region 2 读数据成功 如果之前记录到offline状态
                    // On the first good reply after going offline, the serial code is read to
                    // detect a swapped gauge. An empty code retries on the next pass. The pass
                    // then ends, so the recovered reading is not logged.
                    if (meterOffline)
                    {
                        string singleCode = MachineInstance.ReadPressureCode();
                        if (string.IsNullOrEmpty(singleCode))
                        {
                            continue;
                        }
                        if (!singleCode.Equals(pressureGauge.SN))//设备号已更变
                        {
                            // A different serial number means a different gauge was connected, so
                            // the meter is rebound to it.
                            ReplaceMeter(singleCode, reading);
                        }
                        else
                        {
                            pressureGauge.RealPressure = reading;
                            pressureGauge.RealTemperature = temperature;

                            LogWrapper.Debug("  MeterControl.ReCollect,638");
                        }
                        meterOffline = false;
                        LogWrapper.Debug(" meterOffline = false,643");
                        continue;
                    }
                    #endregion
                    #region 2 不是重新打开仪表

                    #region 2.1 如果仪表切换自动状态 则判断单位是否变化,没有物理插拔
                    // In automatic unit mode, a change is detected from the SwitchedUnit flag or
                    // from the reply's unit alias, converted to a name, differing
                    // case-insensitively from RealUnit.
                    if (pressureGauge.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
                    {

                        if (pressureGauge.DeviceProfile.SwitchedUnit || (!pressureGauge.RealUnit.ToUpper()
                            .Equals(PressureConversion.ConvertUnitAliasToName(array[1].ToString()).ToString().ToUpper())))
                        {
                            pressureGauge.DeviceProfile.SwitchedUnit = false;
                            unitChanged = true;
                            LogWrapper.Debug(" unitChanged = true,716");
                        }

                    }
                    else//2.2 如果仪表切换手动状态,则判断目标单位是否变化
                    {
                        // In manual mode, a change means the gauge's TargetUnit no longer matches
                        // the profile's target unit name.
                        if (!pressureGauge.TargetUnit.ToUpper().Equals(pressureGauge.DeviceProfile.TargetPressureUnit.Name.ToUpper()))
                        {
                            unitChanged = true;
                            LogWrapper.Debug(" unitChanged = true,724");
                        }

                    }
                    #endregion



                    #region ** 如果单位变化了，就刷新界面
                    // After a unit change the gauge is read again, the display and statistics
                    // restart, Count resets, alarms are flagged for refresh, and this sample is
                    // skipped.
                    if (unitChanged)
                    {
                        // Gauge types whose name contains any of these four substrings get an
                        // extra read before the final one.
                        if (MeterControl.MeterInfo.GaugeType.Contains("760") ||
                            MeterControl.MeterInfo.GaugeType.Contains("160") ||
                            MeterControl.MeterInfo.GaugeType.Contains("CDP") ||
                            MeterControl.MeterInfo.GaugeType.Contains("161")
                            )// for some special dpg
                        {
                            string s = MachineInstance.ReadPressure();
                            string[] single = s.Split(':');

                            // A value of 0, joined to the unit part by a full-width colon, is
                            // assigned first; the next line replaces it with a fresh reading.
                            string value = "0" + "：" + single[1];
                            pressureGauge.RealPressure = value ;
                            //确保单位变化之后总是读取正确的值
                            pressureGauge.RealPressure = MachineInstance.ReadPressure();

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
                    #endregion
                    // Normal path: the validated reply and temperature become the gauge's current
                    // values.
                    pressureGauge.RealPressure = reading;
                    pressureGauge.RealTemperature = temperature;

                    bool refreshTemperatureKind = false;
                    bool refreshDeviceCount = false;
                    bool refreshRealAll = false;
                    // Seconds since Start, passed to UpdateUI together with Count.
                    double timespanSecond = (DateTime.Now - StartDateTime).TotalSeconds;
                    int onLyReadID = MeasureID;
                    onlyReadNoTempSensorMeterValueON++;


                    #endregion


                    // Log times lie on a grid of TotalIntervalSeconds × LoggingIntervalFactor
                    // after the previous log entry.
                    if (MeterControl.LogFlag)
                    {
                        DateTime current = DateTime.Now;
                        // The first sample after Log or SetInitPickPara is written immediately,
                        // stamped with the current time.
                        if (this.LastLogData == null)
                        {
                            this.MeasureID++;
                            BufferPressureData data = GetData(current);
                            LastPickData = data;
                            asyncWriteDelegate.BeginInvoke(data, null, null);
                            LastLogData = data;

                        }
                        else
                        {
                            if (this.LastLogData != null || this.LastPickData != null)
                            {
                                DateTime nextLogTime = this.LastLogData.Date.AddSeconds((double)this.CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);

                                if (current > nextLogTime)
                                {
                                    // If more than two intervals have passed since the last log,
                                    // the sample is stamped with the current time and the grid
                                    // restarts from there. With a 10 s interval and the last log
                                    // at 0 s, a pass at 25 s logs at 25 s.
                                    if (current > nextLogTime.AddSeconds((double)this.CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                                    {
                                        nextLogTime = current;
                                        this.MeasureID++;
                                        BufferPressureData data = GetData(nextLogTime);

                                        asyncWriteDelegate.BeginInvoke(data, null, null);
                                        LastLogData = data;
                                    }
                                    else
                                    {
                                        // Otherwise the reading closer to the due time is used,
                                        // stamped with the due time. With the due time at 10 s,
                                        // the previous pick at 9.8 s and now at 10.3 s, 0.2 < 0.3,
                                        // so the previous pick is cloned and stamped 10 s.
                                        TimeSpan diffPrevious = nextLogTime - LastPickData.Date;
                                        TimeSpan diffCurrent = current - nextLogTime;
                                        if (diffPrevious > diffCurrent)
                                        {
                                            this.MeasureID++;
                                            BufferPressureData data = GetData(nextLogTime);
                                            LastLogData = data;
                                            asyncWriteDelegate.BeginInvoke(data, null, null);
                                            LastLogData = data;
                                        }
                                        else
                                        {
                                            this.MeasureID++;
                                            BufferPressureData data = BufferPressureDataExtend.Clone(LastPickData);
                                            data.Date = nextLogTime;
                                            data.MeasureID = MeasureID;

                                            asyncWriteDelegate.BeginInvoke(data, null, null);
                                            LastLogData = data;
                                        }


                                    }
                                }


                                // The current reading becomes the previous pick for the next
                                // pass's comparison, whether or not a sample was logged.
                                LastPickData = GetData(current);
                            }
                        }
                        // With a test duration set, logging stops once TotalSeconds have elapsed
                        // since the log began; the main form's stop is triggered only when at most
                        // one device is supported.
                        if (!CollectSetting.NoSetTestTime)
                        {
                            double logtimeSecond = (DateTime.Now - StartLogDateTime).TotalSeconds;
                            if (logtimeSecond >= CollectSetting.TotalSeconds)
                            {
                                MeterControl.LogFlag = false;

                                #region   条件为当最大设备数量为1台时
                                if (MainForm.SupportMaxDeviceCounts == 1)
                                {
                                    MeterControl.MainForm.OnStopLog();
                                }
                                #endregion 


                            }
                        }
                    }

                    // Random.Next excludes its upper bound, so this pause lasts 10 to 19 ms.
                    System.Threading.Thread.Sleep(rand.Next(10, 20));

                    #region 4.1 刷新各项标记

                    // The live value refreshes every 0.3 s, the temperature every 1 s (0.5 s with
                    // one device), and the device count every 2 s (1 s with one device).
                    if ((DateTime.Now - pressureRefresh).TotalSeconds >  0.3f)
                    {
                        refreshRealAll = true;
                        pressureRefresh = DateTime.Now;
                    }
                    if ((DateTime.Now - temperatureRefresh).TotalSeconds > 1d || deviceCounts==1 && (DateTime.Now - temperatureRefresh).TotalSeconds>0.5f)
                    {

                        refreshTemperatureKind = true;
                        temperatureRefresh = DateTime.Now;
                    }
                    if ((DateTime.Now - deviceCountRefresh).TotalSeconds > 2d || deviceCounts==1 && (DateTime.Now - deviceCountRefresh).TotalSeconds>1d )
                    {
                        refreshDeviceCount = true;
                        deviceCountRefresh = DateTime.Now;
                    }
                    #endregion

                    #region 4.2 刷新界面显示
                    // The UI is redrawn only when a timer has elapsed. A pending recollect
                    // restarts Count, which rises by one per redraw.
                    if (refreshRealAll || refreshTemperatureKind || refreshDeviceCount)
                    {
                        if (MeterControl.IsRecollect)
                        {
                            Count = 0;
                            MeterControl.IsRecollect = false;
                        }
                        MeterControl.UpdateUI(refreshRealAll, refreshTemperatureKind, refreshDeviceCount, Count, timespanSecond, pressureGauge);
                        Count++;
                    }
                    #endregion

                }

                catch (Exception e)
                {
                    // Any exception marks the meter offline; the loop keeps running unless the
                    // control has been disposed.
                    if (MeterControl != null)
                    {
                        MeterControl.MeterInfo.Status = MeterStatus.Offline;
                    }
                    LogWrapper.Exception(e);

                    if (MeterControl != null && MeterControl.IsDisposed)
                    {
                        break;
                    }
                }


            }
            // Cleanup detaches the handlers, disposes the machine and sets MachineInstance to
            // null, which is why Start reloads it from the meter info.
            try
            {
                if (MachineInstance != null)
                {
                    MachineInstance.CheckSerialPortConnectionEvent -= new CheckSerialPortConnectionHandler(machine_CheckSerialPortConnectionEvent);
                    if (MachineInstance is HPCMachine)
                    {
                        ((iUsbClient)((BaseDevice)((HPCMachine)MachineInstance).DeviceInstance).CommInstance).Client.OnDeviceChanged -= new EventHandler<EventArgs>(usb_OnDeviceChanged);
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
            // IsStop is set last, so Stop's wait ends only after cleanup is done.
            IsStop = true;


        }

        /// <summary>
        /// 同步读取缓冲数据
        /// </summary>
        /// <returns></returns>
        public override List<BufferPressureData> SyncReadBuffer()
        {
            // Waits up to 100 ms for the lock. Null is returned both when the lock is busy and
            // when the buffer is empty, so callers receive either null or a non-empty list.
            if (Monitor.TryEnter(BufferLockObject, 100))
            {
                List<BufferPressureData> list = null;
                try
                {
                    if (bufferPressureRows.Count == 0) return list;

                    list = new List<BufferPressureData>();
                    // Copying and clearing within one lock hold keeps a sample that AsyncWrite
                    // adds concurrently from being dropped.
                    list.AddRange(bufferPressureRows.ToArray());
                    bufferPressureRows.Clear();
                }
                finally
                {
                    Monitor.Exit(BufferLockObject);
                }
                return list;
            }
            else
                return null;
        }
       
        /// <summary>
        /// 读取当前插表断开与采集器采集之前是否记录
        /// 离线警示框
        /// </summary>
        public override void ReadIsStopLogOffline()
        {
            // Only "true", in any letter case, enables the flag; any other value disables it.
            string getParameter = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "OfflineSetting", "IsStopLogOffline");
            if (getParameter.ToLower().Equals("true"))
            {
                IsStopLogOffline = true;
            }
            else
            {
                IsStopLogOffline = false;
            }
        }
        /// <summary>
        /// 异步写入记录
        /// </summary>
        /// <param name="data"></param>
        public override void AsyncWrite(BufferPressureData data)
        {
            // Shares BufferLockObject with SyncReadBuffer, so appends and drains never overlap.
            lock (this.BufferLockObject)
            {
                this.bufferPressureRows.Add(data);
            }
        }

        /// <summary>
        /// 读取待写入的数据
        /// </summary>
        /// <returns></returns>
        public override BufferPressureData GetData(DateTime current)
        {
            string s_max = "";
            string s_min = "";
            string s_avg = "";
            // The max, min and average come from the gauge's running statistics, formatted in the
            // target unit.
            s_max = pressureGauge.FormatPressureString((double)pressureGauge.MaxValue, pressureGauge.TargetUnit);
            s_min = pressureGauge.FormatPressureString((double)pressureGauge.MinValue, pressureGauge.TargetUnit);
            s_avg = pressureGauge.FormatPressureString((double)pressureGauge.AvgValue, pressureGauge.TargetUnit);

            
                string pressure =  pressureGauge.RealValueString;
            
            string temperature =  pressureGauge.RealTemperature.Value.ToString();
            
                // The sample carries the current RecordID and MeasureID, so callers increment
                // MeasureID before calling this method.
                BufferPressureData data = new BufferPressureData(RecordID, MeasureID,
                      pressure, pressureGauge.TargetUnit,temperature, current,
                      s_max, s_min, s_avg);
                if (this.MeterControl.IsLeakTest)
                {
                    data.IsLeakData = true;
                }
            return data;
        }

        /// <summary>
        /// 替换机头 
        /// </summary>
        /// <param name="serialNumber">SN</param>
        /// <param name="pressure">压力值</param>
        /// <returns></returns>
        public override bool ReplaceMeter(string serialNumber, string pressure)
        {
            try
            {
                // Logging is turned off before the meter is rebound to the new serial number.
                MeterControl.LogFlag = false;
                //解绑
                MeterControl.RemoveDevice(serialNumber);                

                MeterControl.MeterInfo.SN = serialNumber;
                // 1.1 data refresh
                MeterControl.MeterInfo.RealPressure = pressure;

                // Reads range and type information up to four times, 20 ms apart, stopping early
                // once Range is non-empty.
                int refreshRangeCount = 0;
                do
                {
                    if (refreshRangeCount > 3)
                    {
                        break;
                    }
                    Gauge gauge = MeterControl.MeterInfo;
                    MachineInstance.ReadPressureRange(ref gauge);// 2.1 read gauge info
                    MachineInstance.SetGuageType(ref gauge);// 1.3 read other info 
                    Thread.Sleep(20);
                    refreshRangeCount++;
                } while (string.IsNullOrEmpty(MeterControl.MeterInfo.Range));
                // The meter is marked online and its collection restarted, whether or not a range
                // was read.
                MeterControl.MeterInfo.Status = MeterStatus.Online;
                MeterControl.ReCollect();
                LogWrapper.Debug("  MeterControl.ReCollect,882");
                MeterControl.SelectMe();
                return true;
            }
            catch (Exception e)
            {
                // Any failure during the swap leaves the meter offline and returns false.
                MeterControl.MeterInfo.Status = MeterStatus.Offline;
                LogWrapper.Exception(e);
                return false;
            }
        }


        /// <summary>
        /// 延时
        /// </summary>
        public override void DelayTime(bool meterOffline, ref Random rand)
        {
            // Offline: ten sleeps of 40–49 ms. Not logging: four sleeps of 25–49 ms. Logging with
            // an interval of at least 1 s: four sleeps of 20–29 ms. Logging with a shorter
            // interval: no delay. Each step checks Running, so Stop cuts the wait short.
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
            else
                if (!MeterControl.LogFlag)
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
                else
                    if (MeterControl.LogFlag && (double)this.CollectSetting.TotalIntervalSeconds >= 1.0)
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
