/*
 * Drives data acquisition from one TAU machine on three background threads that coordinate only
 * through boolean flags. A checker thread, started by Start, polls the device's scan-channel list
 * and scan state roughly once a second and keeps the meter's channel controls in step with it.
 * StartReadingValue parks the checker and runs a reader thread. The reader starts the scan, opens
 * a log record when logging is on, and polls channel data once per scan interval into DataBags. A
 * UI thread drains DataBags into the meter's channel display and chart. StopReadingValue and Pause
 * clear flags so the worker threads block in their PauseOrDelay methods until they are resumed.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrareLia.IOComm;
using BrareLia.Configuration;
using Selbera.Comm.Data.TAU;
using System.Collections.Concurrent;
using Selbera.Comm.Devices.TAU;
using BrareLia.BizLogic;
using BrareLia.Module;
#endregion

namespace BrareLia
{
    public class T02DataPicker : MultiDataPickerBase
    {
        /// <summary>
        /// Gate for the reader thread. While it is false, PauseOrDelayReadingValueThread blocks
        /// until it turns true again and then returns false, and that false makes ReadingValues
        /// redo its whole run setup.
        /// </summary>
        public bool CanReadingValueThreadGo { get; set; }
        /// <summary>
        /// Gate for the checker thread. It starts false, Start and StopReadingValue set it true,
        /// and StartReadingValue sets it false.
        /// </summary>
        public bool CanCheckChannelAndStartedStateThreadGo { get; set; } = false;
        /// <summary>
        /// Gate for the UI thread. ReadingValues sets it true once a fresh DataBags collection is
        /// in place, and StopReadingValue sets it false.
        /// </summary>
        public bool CanUpdateUIThreadGo { get; set; } = false;

        public TAUMachine MachineInstance { get; set; }
        public T02Meter MeterInstance { get; set; }

        /// <summary>
        /// Scan interval in milliseconds. GetScanFrequency overwrites the 3000 default before each
        /// reading run, and the value paces every poll in GetChannelsData.
        /// </summary>
        private int readingInternal = 3000;
        public CollectionSetting CollectSetting { get; set; }
        /// <summary>
        /// StartReadingValue sets this so that the first DataBag UpdateUI takes afterwards is
        /// passed to ChangeChannelInfoUI with true; UpdateUI then clears it.
        /// </summary>
        public bool StratFlag { get; set; } = false;
        /// <summary>
        /// Handshake flag. The checker sets it false while parked and true while running.
        /// CheckChannelInfoAndUpdateControlNotUnderControl spins until it reads false, so the two
        /// channel diffs never work on ChannelInfoListCurrent at once. Because it starts true, that
        /// wait holds until the checker reaches its parked loop.
        /// </summary>
        public bool CheckChannelInfoAndUpdateControlRunning { get; set; } = true;

        /// <summary>
        /// Built in ReadingValues from the meter serial number and the run's start time as
        /// yyyyMMddHHmmss. It keys the record and channel info written through T02DataRecordHelper.
        /// </summary>
        public string RecordID = "";

        /// <summary>
        /// Time the current reading run began. Every DataBag of the run is stamped with it, not
        /// with the sample's own time.
        /// </summary>
        public DateTime dateTimeStart = DateTime.MinValue;
        /// <summary>
        /// Since-time passed to MachineInstance.GetChannelsData. It moves to each new sample's
        /// timestamp, or to the current time when the device repeats the last timestamp.
        /// </summary>
        public DateTime LastDataTime = DateTime.MinValue;
        public Random Random = new Random();

        object locker = new object();
        /// <summary>
        /// Hand-off between threads: GetChannelsData adds one DataBag per new sample, and UpdateUI
        /// takes at most one per pass. ReadingValues replaces the collection at the start of each
        /// run, dropping any bags still untaken.
        /// </summary>
        public ConcurrentBag<DataBag> DataBags { get; set; } = new ConcurrentBag<DataBag>();

        /// <summary>
        /// Channel list from the last diff. It is compared by Name against the device's newest list
        /// and then replaced by that list.
        /// </summary>
        public List<DIFunctionChannelConfig> ChannelInfoListCurrent = new List<DIFunctionChannelConfig>();
        /// <summary>
        /// Colors per channel name, handed to ChangeChannelInfoUI. The UI-thread callback queued
        /// when channels are added replaces the whole dictionary.
        /// </summary>
        public Dictionary<string, List<int>> NameAndColors { get; set; } = new Dictionary<string, List<int>>();
        /// <summary>
        /// Filled from T02DataRecordHelper.WriteChannelInfo, and only when the meter's LogFlag is
        /// set.
        /// </summary>
        public Dictionary<string, string> NameAndID { get; set; } = new Dictionary<string, string>();

        private Thread ReadingValueThread;
        private Thread UpdateUIThread;
        private Thread CheckChannelAndStartedStateThread;

        /// <summary>
        /// The as-cast leaves MachineInstance null when the meter's machine is not a TAUMachine.
        /// </summary>
        public T02DataPicker(T02Meter meterx)
        {
            MachineInstance = meterx.MeterInfo.MachineInstance as TAUMachine;
            MeterInstance = meterx;
        }

        public override void Start ()
        {
            //接通设备和采集软件 连接上以后开始
            CheckChannelAndStartedStateThread = new Thread (CheckChannelAndStartedState);
            CheckChannelAndStartedStateThread.Name = "CheckChannelAndStartedState";
            // The flag is set before the thread starts, so the checker's first pause sleeps
            // instead of parking.
            CanCheckChannelAndStartedStateThreadGo = true;
            CheckChannelAndStartedStateThread.Start ();
        }
        #region Control
        /// <summary>
        /// Clearing the checker's gate first makes it park at its next pause and release the
        /// handshake that ReadingValues waits on. A thread is recreated only when it is absent or
        /// Stopped, so calling this again while the threads run starts no duplicates.
        /// </summary>
        public override void StartReadingValue()
        {
            StratFlag = true;
            CanCheckChannelAndStartedStateThreadGo = false;
            if (ReadingValueThread == null || (ReadingValueThread != null && ReadingValueThread.ThreadState == ThreadState.Stopped))
            {
                ReadingValueThread = new Thread(ReadingValues);
                ReadingValueThread.Name = "ReadingValues";
                ReadingValueThread.Start();
            }
            if (UpdateUIThread == null || (UpdateUIThread != null && UpdateUIThread.ThreadState == ThreadState.Stopped))
            {
                UpdateUIThread = new Thread(UpdateUI);
                UpdateUIThread.Name = "UpdateUI";
                UpdateUIThread.Start();
            }
            // Set after the threads start. If ReadingValues reaches its first pause before this
            // line, it waits there until the flag turns true.
            CanReadingValueThreadGo = true;
        }
        /// <summary>
        /// Parks the reader and UI threads at their next pause rather than ending them; the reader
        /// redoes its whole setup when reading resumes. Passing false skips the device stop
        /// command. The checker is released to resume polling.
        /// </summary>
        public override void StopReadingValue(bool IsNeedSendStopCmd=true)
        {
            CanReadingValueThreadGo = false;
            CanUpdateUIThreadGo = false;
            if(IsNeedSendStopCmd) MachineInstance.StopScan();
            CanCheckChannelAndStartedStateThreadGo = true;
            MeterInstance.MainForm.SetlblChartXTitleValue("StopReadingValue");
        }
        /// <summary>
        /// Each thread is shut down by clearing a gate, waiting 100 ms and calling Thread.Abort.
        /// Each step has its own catch, so a thread never created (null reference) or a failed
        /// abort is only logged, and the remaining threads are still handled.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                CanReadingValueThreadGo = false;
                Thread.Sleep(100);
                ReadingValueThread.Abort();
            }
            catch (Exception ex) { LogWrapper.Debug(ex.ToString()); }

            try
            {
                CanCheckChannelAndStartedStateThreadGo = false;
                Thread.Sleep (100);
                CheckChannelAndStartedStateThread.Abort ();
            }
            catch (Exception ex) { LogWrapper.Debug(ex.ToString()); }

            try
            {
                CanReadingValueThreadGo = false;
                Thread.Sleep(100);
                UpdateUIThread.Abort();
            }
            catch (Exception ex) { LogWrapper.Debug(ex.ToString()); }
        }
        #endregion
        #region CheckChannelAndStartedState
        /// <summary>
        /// Runs forever on the checker thread. It first sets the device UI to its home page and
        /// sets the device clock to local time. Each cycle then diffs the channel list, asks
        /// whether a scan is running, and calls MeterInstance.Log(true) if it is. Both 500 ms
        /// pauses park the loop while reading is active.
        /// </summary>
        public override void CheckChannelAndStartedState()
        {
            MachineInstance.DeviceInstance.SetUIFunction(Selbera.Comm.Data.TAU.UIFunctionType.HomePage);
            MachineInstance.DeviceInstance.SetSystemTime(DateTime.Now);
            Thread.Sleep(50);
            while (true)
            {
                CheckChannelInfoAndUpdateControl();
                PauseOrDelayCheckChannelAndStartedStateThread(500);

                // scanState stays 0 when the query fails, and the Started branch is skipped.
                DAQScanState scanState = 0;
                if (MachineInstance.GetDAQScanState(out scanState))
                {
                    if (scanState == DAQScanState.Started)
                    {
                        MeterInstance.Log(true);
                    }
                }
                PauseOrDelayCheckChannelAndStartedStateThread(500);
            }
        }

        /// <summary>
        /// Runs forever on the UI thread, taking at most one DataBag per pass of about 100 ms. It
        /// refreshes the channel display with the bag's readings, then appends them to the chart at
        /// the bag's timestamp.
        /// </summary>
        public override void UpdateUI()
        {
            while (true)
            {
                if (DataBags.IsEmpty == false)
                {
                    DataBag data;
                    if (DataBags.TryTake(out data))
                    {
                        if (StratFlag)
                        {
                            MeterInstance.ChangeChannelInfoUI(data.Data, NameAndColors, true);
                            StratFlag = false;
                        }
                        else
                        {
                            MeterInstance.ChangeChannelInfoUI(data.Data, NameAndColors, false);
                        }
                        Thread.Sleep(10);
                        MeterInstance.AddLineData(data.Data, data.DateTime);
                    }
                }
                // Blocks here while CanUpdateUIThreadGo is false, so nothing is taken from
                // DataBags after StopReadingValue until the next run reopens the gate.
                PauseOrDelayUpdateUIThread(100);
            }
        }
        #endregion
        #region 读取数据
        /// <summary>
        /// Runs forever on the reader thread, and each pass of the outer loop is one reading run. A
        /// run starts the device scan if needed and reads the scan interval. It resyncs channels
        /// once the checker has parked, opens a record when logging, and swaps in a fresh DataBags
        /// before releasing the UI thread. It then polls until GetChannelsData returns false or the
        /// gate closes.
        /// </summary>
        public override void ReadingValues()
        {
            MachineInstance.DeviceInstance.SetUIFunction(Selbera.Comm.Data.TAU.UIFunctionType.HomePage);
            Thread.Sleep(50);
            while (true)
            {
                MeterInstance.MainForm.SetlblChartXTitleValue("StartingDAQ");
                DAQScanState state = 0;
                if (MachineInstance.GetDAQScanState(out state))
                {
                    PauseOrDelayReadingValueThread(10);
                    if (state != DAQScanState.Started)
                    {
                        MachineInstance.StartScan();
                        PauseOrDelayReadingValueThread(10);
                    }
                }
                // Retries every 200 ms. The counter is checked before it is incremented, so the
                // seventh consecutive failure is the first to stop reading and show the error
                // through the main form.
                int timeOutCount = 0;
                while (!MachineInstance.GetScanFrequency(out readingInternal))
                {
                    PauseOrDelayReadingValueThread(200);
                    if (timeOutCount > 5)
                    {
                        this.StopReadingValue();
                        MeterInstance.MainForm.Invoke(new Action(() =>
                        {
                            System.Windows.Forms.MessageBox.Show(LangService.Resources.GetResourcesString("Communication_Error"));
                            this.StopReadingValue();
                        }));
                    }
                    timeOutCount++;
                }
                timeOutCount = 0;

                PauseOrDelayReadingValueThread(10);
                MeterInstance.HostList.Clear();

                List<DIReading> readings = null;
                MeterInstance.MainForm.SetlblChartXTitleValue("CheckingChannelInfo");
                // Waits until the checker thread has parked, then brings ChannelInfoListCurrent in
                // line with the device before channel info is written to the record.
                this.CheckChannelInfoAndUpdateControlNotUnderControl();

                PauseOrDelayReadingValueThread(10);
                // LastDataTime starts at the run start, so the first data request asks for data
                // since that moment.
                LastDataTime = dateTimeStart = DateTime.Now;
                // TotalCount is reset only when logging. The record stores the interval as text,
                // so 1000 is written as "1000ms".
                if (MeterInstance.LogFlag)
                {
                    MeterInstance.TotalCount = 0;
                    RecordID = MeterInstance.MeterInfo.SN + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    T02DataRecordHelper.WriteRecordInfo(RecordID, MeterInstance.DataPicker.RecordName,
                        MeterInstance.MeterInfo.SN, MeterInstance.MeterInfo.GaugeType, dateTimeStart, string.Format("{0}ms", readingInternal),
                        false);
                }
                if (MeterInstance.LogFlag)
                {
                    NameAndID.Clear();
                    Dictionary<string, string> nameAndIDx;
                    T02DataRecordHelper.WriteChannelInfo(RecordID, ChannelInfoListCurrent, out nameAndIDx);
                    NameAndID = nameAndIDx;
                }
                // The fresh collection drops bags left from the previous run before the next line
                // releases the UI thread.
                DataBags = new ConcurrentBag<DataBag>();
                CanUpdateUIThreadGo = true;
                MeterInstance.MainForm.SetlblChartXTitleValue("GettingData");
                // lastDataBag starts at the run start time, so the first sample with any other
                // timestamp counts as new.
                DateTime lastDataBag = DateTime.Now;
                while (CanReadingValueThreadGo)
                {
                    readings = new List<DIReading>();
                    DateTime startTime = LastDataTime = DateTime.Now;
                    DateTime dateTime;
                    // A false result means a pause blocked on the closed gate and returned only
                    // after it reopened. Breaking here sends the reader straight back through the
                    // outer loop's full setup.
                    if (!GetChannelsData(ref timeOutCount, state, startTime, ref lastDataBag, out dateTime, out readings))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Performs one poll. It fetches data newer than LastDataTime and queues it as a DataBag
        /// when its timestamp differs from the last one. It then checks the scan state and sleeps
        /// out the rest of the interval measured from startTime. It returns false only when a pause
        /// had to wait for the reader gate; a failed fetch returns true after counting toward the
        /// timeout.
        /// </summary>
        private bool GetChannelsData(ref int timeOutCount, DAQScanState scanState, DateTime startTime, ref DateTime lastDataBag, out DateTime dateTime, out List<DIReading> x8)
        {
            if (MachineInstance.GetChannelsData(LastDataTime, out dateTime, out x8))
            {
                if (x8 != null)
                {
                    // A timestamp equal to the previous bag's means no new sample. The else branch
                    // moves LastDataTime to now and queries again at once by recursion, repeating
                    // until the timestamp changes, the fetch fails or the readings come back null.
                    if (dateTime != lastDataBag)
                    {
                        lastDataBag = dateTime;
                        timeOutCount = 0;
                        System.Diagnostics.Debug.WriteLine("Here:" + LastDataTime.ToString("yyyyMMddHH-mm-ss-ffff"));
                        LastDataTime = dateTime;
                        System.Diagnostics.Debug.WriteLine("There:" + LastDataTime.ToString("yyyyMMddHH-mm-ss-ffff"));
                        DataBag ttx = new DataBag
                        {
                            Data = x8,
                            DateTime = dateTimeStart
                        };
                        DataBags.Add(ttx);
                    }
                    else
                    {
                        LastDataTime = DateTime.Now;
                        return GetChannelsData(ref timeOutCount, scanState, startTime, ref lastDataBag, out dateTime, out x8);
                    }
                }

                // Whenever the device reports that the scan is no longer Started, LogManual(false)
                // is called, on every poll until the state changes.
                if (MachineInstance.GetDAQScanState(out scanState))
                {
                    if (!PauseOrDelayReadingValueThread(10)) return false;
                    if (scanState != DAQScanState.Started)
                    {
                        MeterInstance.LogManual(false);
                    }
                }

                if (!PauseOrDelayReadingValueThread(10)) return false;
                // Waits out the rest of the interval. With readingInternal 1000 and 350 ms already
                // spent since startTime, it sleeps about 650 ms. Once more than the interval has
                // passed the value is negative, and the pause returns true without sleeping.
                if (!PauseOrDelayReadingValueThread((int)(startTime.AddMilliseconds(readingInternal) - DateTime.Now).TotalMilliseconds))
                    return false;
            }
            else
            {
                // Failures accumulate in the caller's timeOutCount, and a new sample resets it.
                // From the seventh failure on, reading is stopped and the error is shown on the
                // main form's thread. Invoke waits until the message box is dismissed. Stopping
                // closes the gate, so the reader's inner loop ends after this call returns true.
                if (timeOutCount > 5)
                {
                    this.StopReadingValue();
                    MeterInstance.MainForm.Invoke(new Action(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(LangService.Resources.GetResourcesString("Communication_Error"));
                        this.StopReadingValue();
                    }));
                }
                timeOutCount++;
            }
            return true;
        }
        #endregion
        #region CheckChannelInfoAndUpdateControl
        /// <summary>
        /// Diffs the device's scan channels against ChannelInfoListCurrent by Name. New names are
        /// added through a queued UI callback, and vanished names are removed with a direct call
        /// from this thread. Same-named channels whose Equal check fails are updated through a
        /// synchronous Invoke. Example: current A, B and newest B', C adds C, removes A, and
        /// updates B only if B' differs. Each 1 ms pause parks this thread mid-diff if reading has
        /// started.
        /// </summary>
        public override void CheckChannelInfoAndUpdateControl()
        {
            List<DIFunctionChannelConfig> ChannelInfoListNeedToAdd = new List<DIFunctionChannelConfig>();
            List<DIFunctionChannelConfig> ChannelInfoListNeedToUpdate = new List<DIFunctionChannelConfig>();
            List<DIFunctionChannelConfig> ChannelInfoListNeedToRemove = new List<DIFunctionChannelConfig>();

            List<DIFunctionChannelConfig> ChannelInfoListNewest = MachineInstance.GetAllScanChannelList();
            PauseOrDelayCheckChannelAndStartedStateThread(1);
            // A deferred query over the newest list, enumerated again for each current channel in
            // the remove step.
            var nameList2 = from t in ChannelInfoListNewest
                            select t.Name;
            List<string> channelNamesCurrent = (from t in ChannelInfoListCurrent
                                                select t.Name).ToList();
            ChannelInfoListNeedToAdd = (from t in ChannelInfoListNewest
                                        where !channelNamesCurrent.Contains(t.Name)
                                        select t).ToList();
            if (ChannelInfoListNeedToAdd.Count>0)
            {
                // New channels are added on the meter's UI thread, which owns the channel list's WPF
                // control, through an asynchronous BeginInvoke (the program has no WPF Application).
                // NameAndColors is replaced only when that callback runs, which may be after this
                // method returns.
                ThreadPool.QueueUserWorkItem(delegate(object a)
                {
                    MeterInstance.BeginInvoke(new Action(delegate
                    {
                        Dictionary<string, List<int>> colors = new Dictionary<string, List<int>>();
                        MeterInstance.AddChannelHorControl(ChannelInfoListNeedToAdd, ref colors);
                        NameAndColors = colors;
                    }));
                });
            }


            PauseOrDelayCheckChannelAndStartedStateThread(1);
            ChannelInfoListNeedToRemove = (from t in ChannelInfoListCurrent
                                           where !nameList2.Contains<string>(t.Name)
                                           select t).ToList();
            if (ChannelInfoListNeedToRemove.Count>0)
            {
                MeterInstance.RemoveChannelHorControl(ChannelInfoListNeedToRemove);
            }

            // The update step walks the old list and considers only channels still present in the
            // newest list; new channels are left to the add step.
            using (List<DIFunctionChannelConfig>.Enumerator enumerator = ChannelInfoListCurrent.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    DIFunctionChannelConfig item = enumerator.Current;
                    DIFunctionChannelConfig channelInfoNewest = ChannelInfoListNewest.FirstOrDefault((DIFunctionChannelConfig t) => t.Name.Equals(item.Name));
                    if (channelInfoNewest != null)
                    {
                        if (!item.Equal(channelInfoNewest))
                        {
                            ChannelInfoListNeedToUpdate.Add(channelInfoNewest);
                        }
                    }
                }
            }
            if (ChannelInfoListNeedToUpdate.Count > 0)
            {
                MeterInstance.Invoke(new Action(() =>
                {
                    MeterInstance.UpdateChannelHorControl(ChannelInfoListNeedToUpdate);
                }));
            }
            ChannelInfoListCurrent = ChannelInfoListNewest;
            PauseOrDelayCheckChannelAndStartedStateThread(1);
        }
        /// <summary>
        /// Runs the same diff as CheckChannelInfoAndUpdateControl on the reader thread, without the
        /// pauses. It first spins in 10 ms steps until the checker has parked, so both never diff
        /// the same list together. If the flag stays true, for example when Start was never called,
        /// it keeps waiting.
        /// </summary>
        public override void CheckChannelInfoAndUpdateControlNotUnderControl()
        {
            while (CheckChannelInfoAndUpdateControlRunning)
            {
                Thread.Sleep(10);
            }
            List<DIFunctionChannelConfig> ChannelInfoListNeedToAdd = new List<DIFunctionChannelConfig>();
            List<DIFunctionChannelConfig> ChannelInfoListNeedToUpdate = new List<DIFunctionChannelConfig>();
            List<DIFunctionChannelConfig> ChannelInfoListNeedToRemove = new List<DIFunctionChannelConfig>();
            List<DIFunctionChannelConfig> ChannelInfoListNewest = MachineInstance.GetAllScanChannelList();
            var nameList2 = from t in ChannelInfoListNewest
                            select t.Name;
            List<string> channelNamesCurrent = (from t in ChannelInfoListCurrent
                                                select t.Name).ToList();
            ChannelInfoListNeedToAdd = (from t in ChannelInfoListNewest
                                        where !channelNamesCurrent.Contains(t.Name)
                                        select t).ToList();
            if (ChannelInfoListNeedToAdd.Count > 0)
            {
                ThreadPool.QueueUserWorkItem(delegate (object a)
                {
                    MeterInstance.BeginInvoke(new Action(delegate
                    {
                        Dictionary<string, List<int>> colors = new Dictionary<string, List<int>>();
                        MeterInstance.AddChannelHorControl(ChannelInfoListNeedToAdd, ref colors);
                        NameAndColors = colors;
                    }));
                });
            }

            ChannelInfoListNeedToRemove = (from t in ChannelInfoListCurrent
                                           where !nameList2.Contains<string>(t.Name)
                                           select t).ToList();
            if (ChannelInfoListNeedToRemove.Count > 0)
            {
                MeterInstance.RemoveChannelHorControl(ChannelInfoListNeedToRemove);
            }

            using (List<DIFunctionChannelConfig>.Enumerator enumerator = ChannelInfoListCurrent.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    DIFunctionChannelConfig item = enumerator.Current;
                    DIFunctionChannelConfig channelInfoNewest = ChannelInfoListNewest.FirstOrDefault((DIFunctionChannelConfig t) => t.Name.Equals(item.Name));
                    if (channelInfoNewest != null)
                    {
                        if (!item.Equal(channelInfoNewest))
                        {
                            ChannelInfoListNeedToUpdate.Add(channelInfoNewest);
                        }
                    }
                }
            }
            if (ChannelInfoListNeedToUpdate.Count > 0)
            {
                MeterInstance.Invoke(new Action(() =>
                {
                    MeterInstance.UpdateChannelHorControl(ChannelInfoListNeedToUpdate);
                }));
            }
            ChannelInfoListCurrent = ChannelInfoListNewest;
        }

        #endregion
        #region 暂停
        /// <summary>
        /// Closes only the reader gate; the UI and checker gates keep their state, and the reader
        /// parks at its next pause.
        /// </summary>
        public override void Pause ()
        {
            CanReadingValueThreadGo = false;
        }

        /// <summary>
        /// With CanExcute true it sleeps delayMS and returns true. With false, the loop condition
        /// is already false, so it returns false at once without waiting.
        /// </summary>
        public override bool PauseOrDelay (bool CanExcute, int delayMS)
        {
            if (CanExcute)
            {
                Thread.Sleep(delayMS);
                return true;
            }
            while (CanExcute)
            {
                if (CanExcute)
                {
                    break;
                }
                Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>
        /// A negative delay, which comes from a poll overrunning its interval, returns true at
        /// once. With the gate open it sleeps delayMS and returns true. With the gate closed it
        /// blocks in 10 ms steps until the gate reopens, then returns false to tell the caller it
        /// was paused.
        /// </summary>
        public override bool PauseOrDelayReadingValueThread (int delayMS)
        {
            if (delayMS < 0) return true;
            if (CanReadingValueThreadGo)
            {
                Thread.Sleep (delayMS);
                return true;
            }
            while (true)
            {
                if (CanReadingValueThreadGo)
                {
                    break;
                }
                Thread.Sleep (10);
            }
            return false;
        }
        /// <summary>
        /// Same open and closed behaviour as the reader version, without the negative-delay check.
        /// </summary>
        public override bool PauseOrDelayUpdateUIThread(int delayMS)
        {
            if (CanUpdateUIThreadGo)
            {
                Thread.Sleep(delayMS);
                return true;
            }
            while (true)
            {
                if (CanUpdateUIThreadGo)
                {
                    break;
                }
                Thread.Sleep(10);
            }
            return false;
        }
        /// <summary>
        /// Also drives the handshake flag: each 10 ms wait while parked sets it false, and both
        /// exits set it back to true. CheckChannelInfoAndUpdateControlNotUnderControl watches this
        /// flag.
        /// </summary>
        public override bool PauseOrDelayCheckChannelAndStartedStateThread (int delayMS)
        {
            if (CanCheckChannelAndStartedStateThreadGo)
            {
                CheckChannelInfoAndUpdateControlRunning = true;
                Thread.Sleep (delayMS);
                return true;
            }

            while (true)
            {
                if (CanCheckChannelAndStartedStateThreadGo)
                {
                    break;
                }
                CheckChannelInfoAndUpdateControlRunning = false;
                Thread.Sleep (10);
            }
            CheckChannelInfoAndUpdateControlRunning = true;
            return false;
        }

        #endregion
    }
}
