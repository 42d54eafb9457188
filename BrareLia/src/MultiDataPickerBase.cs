/*
 * Gathers readings from multi-channel gauges, paces the worker threads that do it, and stores the
 * readings in SQLite. Thread loops poll shared boolean flags through the PauseOrDelay helpers,
 * which sleep while a flag is raised and spin while it is lowered. SaveMultiMeasureValue decides
 * when a sample is due and hands its rows to WriteMultiDelegate. That delegate queues them into
 * ChannelDataStructs, which SyncReadChannelBuffer drains into a list of the shape
 * StorageChannelData writes. The StorageChannelData methods insert channel rows and record
 * summaries under two nested transactions on the shared database connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using BrareLia.DataAccess;
using BrareLia.Base;
using BrareLia.BizLogic;
using System.Collections.Concurrent;
using BrareLia.Model;
using System.Data.SQLite;
using BrareLia.Module;

namespace BrareLia
{
    /// <summary>
    /// Subclasses supply the device reads by overriding the empty virtuals here, such as
    /// ReadingValues, UpdateUI and the two-argument ConvertToChannelData.
    /// </summary>
    public class MultiDataPickerBase : DataPickerBase
    {
        public List<LogIIChannelType> ChannelTypes { get; set; }
        /// <summary>
        /// Filled by the list overload of AsyncWrite and emptied by SyncReadChannelBuffer, with no
        /// lock beyond the queue's own.
        /// </summary>
        public ConcurrentQueue<ChannelDataStruct> ChannelDataStructs { get; set; } = new ConcurrentQueue<ChannelDataStruct>();
        /// <summary>
        /// Holds the last set written to the log. The CollectTime of its last element plus the
        /// logging interval gives the next due time in SaveMultiMeasureValue.
        /// </summary>
        public ConcurrentQueue<ChannelDataStruct> LastLogChannelDatas { get; set; } = new ConcurrentQueue<ChannelDataStruct>();
        /// <summary>
        /// Holds the last values read from the gauge. It is refreshed only on fresh reads, and its
        /// values are copied into filler rows when a fresh read is skipped.
        /// </summary>
        public ConcurrentQueue<ChannelDataStruct> LastPickChannelDatas { get; set; } = new ConcurrentQueue<ChannelDataStruct>();
        /// <summary>
        /// Polled by PauseOrDelayReadingValueThread. Pause lowers it and StartReadingValue raises
        /// it.
        /// </summary>
        public bool CanReadingValueThreadGo { get; set; }
        /// <summary>
        /// Polled by PauseOrDelayCheckChannelAndStartedStateThread. It starts false, so a thread
        /// using that helper is parked until some caller raises it.
        /// </summary>
        public bool CanCheckChannelAndStartedStateThreadGo { get; set; } = false;
        public bool CanUpdateUIThreadGo { get; set; } = false;
        public bool StratFlag { get; set; } = false;
        /// <summary>
        /// Published by PauseOrDelayCheckChannelAndStartedStateThread: false while that thread is
        /// parked, true while it runs or sleeps.
        /// </summary>
        public bool CheckChannelInfoAndUpdateControlRunning { get; set; } = true;
        public delegate void AsyncWriteMultiDelegate(List<ChannelDataStruct> structs);
        public AsyncWriteMultiDelegate WriteMultiDelegate { get; set; }
        public MultiDataPickerBase()
        {
            // The delegate's signature binds it to the List<ChannelDataStruct> overload of
            // AsyncWrite, not the BufferPressureData one.
            WriteMultiDelegate = new AsyncWriteMultiDelegate(AsyncWrite);
        }
        public virtual void ReadingValues()
        {
        }
        public virtual void StartReadingValue()
        {
            StratFlag = true;
            // Lowering this parks any thread that waits through
            // PauseOrDelayCheckChannelAndStartedStateThread while reading starts.
            CanCheckChannelAndStartedStateThreadGo = false;
            // A new thread is created only when there is none or the old one has stopped. A thread
            // that is still alive is reused and resumed by the flag below.
            if (ReadingValueThread == null ||
                (ReadingValueThread != null && ReadingValueThread.ThreadState == ThreadState.Stopped))
            {
                ReadingValueThread = new Thread(ReadMeasure);
                ReadingValueThread.Name = "ReadMeasure";
                ReadingValueThread.Start();
            }
            // Raised after the thread check, so a reused thread parked in
            // PauseOrDelayReadingValueThread leaves its wait loop here.
            CanReadingValueThreadGo = true;
        }
        public virtual void StopReadingValue(bool IsNeedSendStopCmd = true)
        {
        }
        public virtual void CheckChannelAndStartedState()
        {
        }
        public virtual void CheckChannelInfoAndUpdateControl()
        {
        }
        public virtual void CheckChannelInfoAndUpdateControlNotUnderControl()
        {
        }
        public virtual void UpdateUI()
        {
        }
        public virtual void Pause()
        {

            // Only the reading flag is lowered. The UI and check-state flags keep their values.
            CanReadingValueThreadGo = false;
        }

        /// <summary>
        /// Returns true after a normal delay and false after a paused wait, so a caller can tell
        /// which happened.
        /// </summary>
        public virtual bool PauseOrDelay(bool CanExcute, int delayMS)
        {
            if (CanExcute)
            {
                Thread.Sleep(delayMS);
                return true;
            }
            else
            {
                // CanExcute is a by-value parameter, so once false this loop never sees it change;
                // it waits about delayMS and returns false. The member-flag variants below are the ones that can resume.
                int waitedMS = 0;
                while (true)
                {
                    if (CanExcute || waitedMS >= delayMS)
                    {
                        break;
                    }
                    Thread.Sleep(10);
                    waitedMS += 10;
                }
                return false;
            }
        }
        /// <summary>
        /// With the flag raised it sleeps delayMS and returns true. Otherwise it polls every 10 ms
        /// with no timeout until the flag is raised, then returns false without the delay.
        /// </summary>
        public virtual bool PauseOrDelayReadingValueThread(int delayMS)
        {
            if (CanReadingValueThreadGo)
            {
                Thread.Sleep(delayMS);
                return true;
            }
            else
            {
                // The only way out of this loop is another thread raising CanReadingValueThreadGo.
                while (true)
                {
                    if (CanReadingValueThreadGo)
                    {
                        break;
                    }
                    Thread.Sleep(10);
                }
                return false;
            }
        }

        /// <summary>
        /// Same pattern as PauseOrDelayReadingValueThread, keyed on CanUpdateUIThreadGo, which
        /// starts false.
        /// </summary>
        public virtual bool PauseOrDelayUpdateUIThread(int delayMS)
        {
            if (CanUpdateUIThreadGo)
            {
                Thread.Sleep(delayMS);
                return true;
            }
            else
            {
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
        }

        /// <summary>
        /// Same pause pattern, but it also keeps CheckChannelInfoAndUpdateControlRunning in step,
        /// so other code can see whether the check thread is parked.
        /// </summary>
        public virtual bool PauseOrDelayCheckChannelAndStartedStateThread(int delayMS)
        {
            if (CanCheckChannelAndStartedStateThreadGo)
            {
                CheckChannelInfoAndUpdateControlRunning = true;
                Thread.Sleep(delayMS);
                return true;
            }
            else
            {
                while (true)
                {
                    if (CanCheckChannelAndStartedStateThreadGo)
                    {
                        break;
                    }
                    // Cleared on every 10 ms poll while parked, then set back to true once the
                    // flag is raised.
                    CheckChannelInfoAndUpdateControlRunning = false;
                    Thread.Sleep(10);
                }
                CheckChannelInfoAndUpdateControlRunning = true;
                return false;
            }
        }
        /// <summary>
        /// Waits at most 100 ms for BufferLockObject. It returns null when the lock stays busy or
        /// the buffer is empty, so null means nothing to store this time.
        /// </summary>
        public override List<BufferPressureData> SyncReadBuffer()
        {
            List<BufferPressureData> data = null;
            if (!System.Threading.Monitor.TryEnter(BufferLockObject, 100))
                return null;
            try
            {
                if (BufferPressureRows.Count == 0)
                    return data;
                data = new List<BufferPressureData>();
                // The rows are copied and the buffer cleared under the same lock. Rows that
                // AsyncWrite adds later go to the next batch.
                data.AddRange(BufferPressureRows.ToArray());
                BufferPressureRows.Clear();
            }
            finally
            {
                System.Threading.Monitor.Exit(BufferLockObject);
            }
            return data;
        }
        /// <summary>
        /// Returns null when the queue is empty at the start. Otherwise it dequeues until empty, so
        /// rows enqueued during the drain may join this batch.
        /// </summary>
        public virtual List<ChannelDataStruct> SyncReadChannelBuffer()
        {
            List<ChannelDataStruct> data = null;
            if (ChannelDataStructs.Count == 0)
                return data;
            data = new List<ChannelDataStruct>();
            while (true)
            {
                ChannelDataStruct value;
                if (!ChannelDataStructs.TryDequeue(out value))
                    break;
                data.Add(value);
            }
            return data;
        }
        /// <summary>
        /// errorCount is passed by ref so the caller's counter lasts across calls. Only the first
        /// 10 exceptions counted by it are logged.
        /// </summary>
        public virtual void StorageChannelData(Gauge gauge, List<ChannelDataStruct> buffer, ref int errorCount, int count, string unit,string recordID)
        {
            LogIIRecordTableAdapter recordAdapter = new LogIIRecordTableAdapter();
            recordAdapter.Connection = SQLiteDatabase.Instance.Connection;
            // Both adapters share the singleton connection, on which the data transaction nests in
            // the record transaction: the channel rows are stored only when the record transaction
            // commits, and rolling back either one ends both.
            SQLiteTransaction transaction1 = recordAdapter.Connection.BeginTransaction();
            ADT760ChannelDataTableAdapter adapter = new ADT760ChannelDataTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
            SQLiteTransaction transaction = adapter.Connection.BeginTransaction();
            try
            {
                BrareLiaDataSet.ADT760ChannelDataDataTable table = new BrareLiaDataSet.ADT760ChannelDataDataTable();
                foreach (ChannelDataStruct c in buffer)
                {
                    BrareLiaDataSet.ADT760ChannelDataRow row = table.NewADT760ChannelDataRow();
                    row.ChannelInfoID = c.ChannelInfoID;
                    row.ChannelValue = c.ChannelValue;
                    row.CollectTime = c.CollectTime;
                    table.Rows.Add(row);
                }

                // Inserts every row added to the table. An empty buffer gives a result of 0, which
                // goes to the rollback branch.
                int resultCount = adapter.Update(table);

                if (resultCount > 0)
                {
                    transaction.Commit();

                    // The record summary uses the last buffered row's time and buffer.Count/count
                    // as its row count, for example 40 rows over 4 channels gives 10. A count of 0
                    // throws, and the catch then rolls back the record transaction and the rows
                    // with it. An empty buffer makes Last() throw as well.
                    int result = recordAdapter.UpdateQuery(buffer.Last().CollectTime,buffer.Count/count,"---","---", unit,"---", recordID);
                    if (result > 0)
                    {
                        transaction1.Commit();
                    }
                    else
                    {
                        transaction1.Rollback();
                    }
                }
                else
                {
                    // Rolling back the outer record transaction also discards the inner rows.
                    LogWrapper.Info("Rollback");
                    transaction1.Rollback();
                }
            }
            catch (Exception e1)
            {
                // Exceptions past the tenth are not logged, but the rollback below still runs.
                if (errorCount < 10)
                {
                    LogWrapper.Exception(e1);
                    errorCount++;
                }

                if (transaction1 != null) transaction1.Rollback();
            }
        }

        public virtual void AsyncWrite(BufferPressureData data)
        {
            lock (BufferLockObject)
            {
                // This shares the lock with SyncReadBuffer, so a write that holds it can make that
                // reader give up after 100 ms.
                BufferPressureRows.Add(data);
            }
        }

        public virtual void AsyncWrite(List<ChannelDataStruct> data)
        {
            // Rows are enqueued in list order. ConcurrentQueue needs no extra lock against the
            // draining reader.
            foreach(var s in data)
            {
                ChannelDataStructs.Enqueue(s);
            }
        }
        public virtual void ReadIsStopLogOffline()
        {
            string str = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "OfflineSetting", "IsStopLogOffline");
            // Only the text true, in any letter case, sets the flag. Any other value clears it.
            if (str.ToLower().Equals("true"))
            {
                IsStopLogOffline = true;
            }
            else
            {
                IsStopLogOffline = false;
            }
        }
        public virtual string UpdateID()
        {
            // The "N" format gives 32 hex digits with no hyphens. SaveMultiMeasureValue uses it to
            // give filler rows their IDs.
            return Guid.NewGuid().ToString("N");
        }
        public virtual bool ReplaceMeter(string serialNumber,string pressure)
        {
            // The base version does nothing and reports success.
            return true;
        }
        /// <summary>
        /// Unlike the list overload, the channel rows come from the gauge's current values through
        /// ConvertToChannelData(gauge). The buffer only feeds the record summaries.
        /// </summary>
        public override void StorageChannelData(Gauge gauge, List<BufferPressureData> buffer, ref int errorCount)
        {
            LogIIRecordTableAdapter recordAdapter = new LogIIRecordTableAdapter();
            recordAdapter.Connection = SQLiteDatabase.Instance.Connection;
            SQLiteTransaction transaction1 = recordAdapter.Connection.BeginTransaction();

            ADT760ChannelDataTableAdapter adapter = new ADT760ChannelDataTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
            SQLiteTransaction transaction = adapter.Connection.BeginTransaction();
            try
            {
                BrareLiaDataSet.ADT760ChannelDataDataTable table = new BrareLiaDataSet.ADT760ChannelDataDataTable();
                // A device type with no branch there yields an empty list, so Update returns 0 and
                // the record transaction is rolled back.
                List<ChannelDataStruct> cs = ConvertToChannelData(gauge);
                foreach (ChannelDataStruct c in cs)
                {
                    BrareLiaDataSet.ADT760ChannelDataRow row = table.NewADT760ChannelDataRow();
                    row.ChannelInfoID = c.ChannelInfoID;
                    row.ChannelValue = c.ChannelValue;
                    row.CollectTime = c.CollectTime;
                    table.Rows.Add(row);
                }
                // Holds the dictionary entry for the current buffer row, whether it was just
                // created or found.
                RecordUpdateData recordUpdateData = null;
                Dictionary<string, RecordUpdateData> dataDic = new Dictionary<string, RecordUpdateData>();
                // The data is grouped by RecordID, and each group reaches UpdateQuery below.
                // Count is raised only when a RecordID is first seen, so it stays at 1 per
                // record. The max, min, average, unit and time are taken from the last entry of
                // each record, not aggregated.
                foreach (BufferPressureData b in buffer)
                {
                    if (!dataDic.ContainsKey(b.RecordID))
                    {
                        recordUpdateData = new RecordUpdateData();
                        dataDic.Add(b.RecordID, recordUpdateData);
                        recordUpdateData.Count += 1;
                    }
                    else
                    {
                        recordUpdateData = dataDic[b.RecordID];
                    }
                    recordUpdateData.MaxValue = b.MaxValue;
                    recordUpdateData.MinValue = b.MinValue;
                    recordUpdateData.AvgValue = b.AvgValue;
                    //结束记录时间
                    recordUpdateData.LastestUpdateTime = b.Date;
                    recordUpdateData.Unit = b.Unit;
                    recordUpdateData.RecordID = b.RecordID;
                }

                // Runs after the summaries are built, so an exception while grouping leaves both
                // transactions uncommitted.
                int resultCount = adapter.Update(table);

                if (resultCount > 0)
                {
                    transaction.Commit();
                    // Each record in dataDic gets its own summary update. An empty buffer leaves
                    // dataDic empty, so no update runs and the record transaction is rolled back.
                    int result = 0;
                    foreach (RecordUpdateData r in dataDic.Values)
                    {
                        result += recordAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue, r.Unit, r.AvgValue, r.RecordID);
                    }
                    // Commits when at least one record summary row was updated. The sum of all
                    // updates is tested, not each one.
                    if (result > 0)
                    {
                        transaction1.Commit();
                    }
                    else
                    {
                        // This rollback also discards the channel rows committed above, since
                        // their transaction is nested inside this one.
                        transaction1.Rollback();
                    }
                }
                else
                {
                    LogWrapper.Info("Rollback");
                    transaction1.Rollback();
                }
            }
            catch (Exception e)
            {
                if (errorCount < 10)
                {
                    LogWrapper.Exception(e);
                    errorCount++;
                }

                if (transaction1 != null) transaction1.Rollback();
            }
        }

        /// <summary>
        /// Picks the picker that belongs to the gauge's meter control by DeviceType. If
        /// MeterControl has another type, `as` yields null and the member access throws, and the
        /// explicit picker casts throw on a mismatch.
        /// </summary>
        public virtual List<ChannelDataStruct> ConvertToChannelData(Gauge gauge)
        {
            if (gauge.DeviceType ==  DeviceTypeEnum.DDT)
            {
                UcMeterDDT u = gauge.MeterControl as UcMeterDDT;
                // Calls through the picker's declared type, unlike the DPCEX, virtual-multi and
                // PPI branches, which cast to the concrete picker first.
                return u.DataPickerInstance.ConvertToChannelData(gauge);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPC2)
            {
                UcMeterDPC2 u = gauge.MeterControl as UcMeterDPC2;
                return u.DataPickerInstance.ConvertToChannelData(gauge);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPCEX_PTR)
            {
                UcMeterDPCEX_PTR u = gauge.MeterControl as UcMeterDPCEX_PTR;
                DataPickerDPCEX_PTR dp = (DataPickerDPCEX_PTR)u.DataPickerInstance;
                return dp.ConvertToChannelData(gauge);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPCEX_PGC)
            {
                UcMeterDPCEX_PGC u = gauge.MeterControl as UcMeterDPCEX_PGC;
                DataPickerDPCEX_PGC dp = (DataPickerDPCEX_PGC)u.DataPickerInstance;
                return dp.ConvertToChannelData(gauge);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPCEX_DPC)
            {
                UcMeterDPCEX_DPC u = gauge.MeterControl as UcMeterDPCEX_DPC;
                DataPickerDPCEX_DPC dp = (DataPickerDPCEX_DPC)u.DataPickerInstance;
                return dp.ConvertToChannelData(gauge);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPG2)
            {
                UcMeterDPG2 u = gauge.MeterControl as UcMeterDPG2;
                return u.DataPickerInstance.ConvertToChannelData(gauge);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.PGC2)
            {
                UcMeterPGC2 u = gauge.MeterControl as UcMeterPGC2;
                return u.DataPickerInstance.ConvertToChannelData(gauge);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.PGC2_S)
            {
                // PGC2_S gauges use the same meter control type and picker path as PGC2.
                UcMeterPGC2 u = gauge.MeterControl as UcMeterPGC2;
                return u.DataPickerInstance.ConvertToChannelData(gauge);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.VirtualMulti)
            {
                BrareLia.Controls.VG.Multi.VirtualMultiUcMeter u = gauge.MeterControl as BrareLia.Controls.VG.Multi.VirtualMultiUcMeter;
                BrareLia.Controls.VG.Multi.VirtualMultiDataPicker dp = (BrareLia.Controls.VG.Multi.VirtualMultiDataPicker)u.DataPickerInstance;
                return dp.ConvertToChannelData(gauge);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.PPI)
            {
                UcMeterPPI u = gauge.MeterControl as UcMeterPPI;
                PPIDataPicker dp = (PPIDataPicker)u.DataPickerInstance;
                return dp.ConvertToChannelData(gauge);
            }
            // Unlisted device types get an empty list rather than an exception.
            return new List<ChannelDataStruct>();
        }

        public virtual Dictionary<LogIIChannelType, ChannelInfoStruct> ConvertToChannelInfo(Gauge gauge,BizLogic.LogIIRecord record)
        {
            // The base version returns an empty map; subclasses that know their channels fill it.
            return new Dictionary<LogIIChannelType, ChannelInfoStruct>();
        }
        /// <summary>
        /// Empties the given queue, then enqueues datas in order, so the same queue object stays
        /// shared while its contents are replaced.
        /// </summary>
        public virtual void UpdateChannelData(ConcurrentQueue<ChannelDataStruct> channelDataStructs ,List<ChannelDataStruct> datas)
        {
            ChannelDataStruct d;
            while(channelDataStructs.TryDequeue(out d))
            {

            }
            datas.ForEach(channelDataStructs.Enqueue);
        }

        /// <summary>
        /// When logFlag is false nothing is read, written or checked. With no earlier data in
        /// either queue, the sample is taken at once and stamped with the current time.
        /// </summary>
        public virtual void SaveMultiMeasureValue(Gauge gauge, bool logFlag,bool isBLEConnect)
        {
            if (logFlag)
            {
                DateTime now = DateTime.Now;
                
                if (LastLogChannelDatas.Count() > 0 || LastPickChannelDatas.Count() > 0)
                {
                    // The due time is the last logged time plus TotalIntervalSeconds ×
                    // LoggingIntervalFactor. For example, an interval of 10 s and a last log at
                    // t=0 give t=10.
                    DateTime dateTime = LastLogChannelDatas.Last().CollectTime.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor);
                    if (isBLEConnect)
                    {
                        //如果未到数据插入时间
                        while (now <= dateTime)
                        {
                            //计算时间差记录还有多久可以储存
                            TimeSpan differenceIntervalTime = dateTime - now;
                            if (differenceIntervalTime.TotalSeconds < 2)
                                Thread.Sleep(20);
                            else break;
                            now = DateTime.Now;
                        }
                    }
                    // Whatever the BLE loop did, this loop waits in 10 ms steps until the current
                    // time passes the due time.
                    while (now <= dateTime)
                    {
                        Thread.Sleep(10);
                        now = DateTime.Now;
                    }
                    // More than a full interval past due, for example past t=20 with due at t=10,
                    // starts a fresh read stamped with the current time instead of the due time.
                    if (now > dateTime.AddSeconds((double)CollectSetting.TotalIntervalSeconds * MainForm.LoggingIntervalFactor))
                    {
                        dateTime = now;
                        MeasureID++;
                        List<ChannelDataStruct> channelDataStructs = ConvertToChannelData(gauge, dateTime);
                        UpdateChannelData(LastPickChannelDatas, channelDataStructs);
                        WriteMultiDelegate.BeginInvoke(channelDataStructs, null, null);
                        UpdateChannelData(LastLogChannelDatas, channelDataStructs);
                    }
                    else
                    {
                        // fill is the time from the last fresh read to the due time, and the
                        // difference is how late this sample is. With due at t=10, now t=14 and
                        // the last pick at t=7, fill 3 s is not above 4 s late, so the last values
                        // are repeated.
                        TimeSpan fillIntervalTime = dateTime - LastPickChannelDatas.Last().CollectTime;
                        TimeSpan differenceIntervalTime = now - dateTime;
                        if (fillIntervalTime > differenceIntervalTime)//当前间隔大于设置间隔并且小于两倍间隔
                        {
                            MeasureID++;
                            // The fresh read is stamped with the due time, not the current time,
                            // so logged times stay on the interval grid.
                            List<ChannelDataStruct> channelDataStructs = ConvertToChannelData(gauge, dateTime);
                            UpdateChannelData(LastPickChannelDatas, channelDataStructs);
                            WriteMultiDelegate.BeginInvoke(channelDataStructs, null, null);
                            UpdateChannelData(LastLogChannelDatas, channelDataStructs);
                        }
                        else//当前间隔小于设置间隔
                        {
                            MeasureID++;
                            List<ChannelDataStruct> channelDataStructs = new List<ChannelDataStruct>();
                            // The repeated rows get new IDs and the due time, but
                            // LastPickChannelDatas is left unchanged, so later fill times are
                            // still measured from the last real read.
                            foreach (var item in LastPickChannelDatas)
                            {
                                channelDataStructs.Add(new ChannelDataStruct
                                {
                                    ChannelInfoID = item.ChannelInfoID,
                                    ID = UpdateID(),
                                    ChannelValue = item.ChannelValue,
                                    CollectTime = dateTime
                                });
                            }
                            // BeginInvoke hands the rows to AsyncWrite without waiting for it.
                            WriteMultiDelegate.BeginInvoke(channelDataStructs, null, null);
                            UpdateChannelData(LastLogChannelDatas, channelDataStructs);
                        }

                    }

                }
                else
                {
                    MeasureID++;
                    List<ChannelDataStruct> channelDataStructs = ConvertToChannelData(gauge, now);
                    UpdateChannelData(LastPickChannelDatas, channelDataStructs);
                    WriteMultiDelegate.BeginInvoke(channelDataStructs, null, null);
                    UpdateChannelData(LastLogChannelDatas, channelDataStructs);
                }
                // With a test time set, logging ends once the time since StartLogDateTime reaches
                // TotalSeconds. The main form's stop routine runs only when a single device is
                // supported.
                if (!CollectSetting.NoSetTestTime)
                {
                    double differenceSeconds = (DateTime.Now - StartLogDateTime).TotalSeconds;
                    if (differenceSeconds >= CollectSetting.TotalSeconds)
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
        /// <summary>
        /// The base version returns no rows, so both last-value queues end up empty and the next
        /// call takes the fresh-start branch.
        /// </summary>
        public virtual List<ChannelDataStruct> ConvertToChannelData(Gauge gauge, DateTime dateTime)
        {
            return new List<ChannelDataStruct>();
        }


    }



    /// <summary>
    /// Holds one record's summary while StorageChannelData groups the buffer by RecordID, before it
    /// is passed to UpdateQuery.
    /// </summary>
    public class RecordUpdateData
    {
        public ClientType ClientType { get; set; }
        public DateTime LastestUpdateTime { get; set; }
        public int Count { get; set; }
        public string MaxValue { get; set; }
        public string MinValue { get; set; }
        public string Unit { get; set; }
        public string AvgValue { get; set; }
        public string RecordID { get; set; }
    }
}
