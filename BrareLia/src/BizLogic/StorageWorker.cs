/*
 * Moves buffered instrument readings from the on-screen device controls into the local SQLite
 * database, using a single background thread. Start launches RealtimeSave. On each pass it asks
 * the main form for its online controls, routes each control by its concrete type to one storage
 * routine, and then pauses for about 150 ms. Most routines build pressure or channel rows plus one
 * summary per RecordID and write both through adapters on the shared connection, usually inside
 * one transaction. The others pass the readings to the control's picker, some after saving leak
 * items. Running and Stopped are the handshake between Stop on the caller's thread and the loop,
 * and one error counter, passed by reference into every routine, limits how many exceptions in a
 * row are logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrareLia.BizLogic.Structs;
using BrareLia.DataAccess;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using BrareLia.Module;
using System.Data.SQLite;
using System.Data;
#pragma warning disable 0612


namespace BrareLia.BizLogic
{
	/// <summary>
	/// Polls every online instrument control on one background thread and saves whatever each
	/// control has buffered since the last pass. Leak-test items go to the leak store one at a
	/// time. Other items are written to the local database, together with an update of each
	/// recording's summary row.
	/// </summary>
	public class StorageWorker : IDisposable
	{
        /// <summary>
        /// 存储线程
        /// </summary>
        public Thread StorageThread { get; private set; }

        /// <summary>
        /// 主窗体
        /// </summary>
        public MainForm MainForm { get; set; }

        /// <summary>
        /// 是否在运行
        /// </summary>
        public bool Running { get; private set; } = false;

        /// <summary>
        /// 可以停止线程
        /// </summary>
        public bool Stopped { get; private set; } = true;

		/// <summary>
		/// 数据记录线程的构造函数
		/// </summary>
		/// <param name="parentForm">主窗体</param>
		public StorageWorker( MainForm parentForm )
		{
            // 赋值主窗体
			this.MainForm = parentForm;
		}

        /// <summary>
        /// 开始记录
        /// </summary>
		public void Start()
		{
            // A second call while the worker is alive does nothing, so there is never more than
            // one storage thread from this instance.
            if( StorageThread != null && StorageThread.IsAlive ) { return; }

            // 建立并启动新线程
            this.StorageThread = new Thread( RealtimeSave );
			// The thread name identifies this worker in a debugger's thread list.
			this.StorageThread.Name = "StorageWorkerThread";
			// As a background thread it does not keep the process alive when the main form closes.
			this.StorageThread.IsBackground = true;
			// RealtimeSave sets Running and Stopped itself once the new thread runs, so right
			// after Start returns both flags may still hold their earlier values.
			this.StorageThread.Start();
		}

		/// <summary>
		/// 停止记录
		/// </summary>
		public bool Stop()
		{
			// The try also covers disposing the connection, so a failure there is logged and
			// reported as false, the same as a timeout.
			try
			{
				// Clearing Running is the only stop signal. The pass loop, the per-device loop and
				// DelayTime each read it and leave at their next check.
				Running = false;
				// bTimeout holds the result. It stays true unless the wait window runs out before
				// the worker sets Stopped.
				bool bTimeout = true;
				// Start of the wait window, compared against DateTime.Now on each step.
				DateTime timeout = DateTime.Now;
				// Polls every 10 ms for about 100 ms at most. Returns true if the worker loop
				// reported Stopped within that window, and false if it did not or if an exception
				// was thrown.
				while( !Stopped )
				{
					// Each step sleeps 10 ms, so the elapsed check below runs about ten times
					// before the limit is passed.
					Thread.Sleep( 10 );
					// Elapsed time is measured from the start of the wait, so late wakeups count
					// toward the limit. For example, if each sleep takes 12 ms, the ninth step
					// sees 108 ms and ends the wait.
					if( ( DateTime.Now - timeout ).TotalMilliseconds > 100 )
					{
						// Reports that the worker did not confirm its stop in time. The worker
						// thread is not interrupted and can still be inside a storage routine.
						bTimeout = false;
						break;
					}
				}
                // The shared connection is disposed whether or not the worker finished within the
                // wait.
                SQLiteDatabase.Instance.Connection.Dispose();
				return bTimeout;
			}
			catch( Exception err )
			{
				// The exception is logged and not rethrown, so callers such as Dispose never see
				// an exception from this method.
				LogWrapper.Exception( err );
				// The caller cannot tell this false apart from a timeout.
				return false;
			}
		}

		/// <summary>
		/// 线程的实际工作函数
		/// </summary>
		public void RealtimeSave()
		{
			// Stopped stays false until the loop exits, and Stop waits on that flag.
			Running = true;
			// This thread writes both flags only at the start and end of the loop. Stop writes
			// Running from the calling thread.
			Stopped = false;
            // Waits one second before the first pass, so the first pass does not start at the same
            // moment as the thread.
            Thread.Sleep( 1000 );
            // One counter is shared by every meter in every pass. It caps exception logging at 10
            // in a row and goes back to 0 after any successful commit.
            int errorCount = 0;
            // Each pass reads the device list, stores each device in turn and then waits. The loop
            // ends only through the Running check below.
            while( true )
            {
                // A Stop that arrives during DelayTime ends the loop here without starting another
                // pass.
                if( !Running ) { break; }

                // 获得所有显示波形的窗体
                List<System.Windows.Forms.UserControl> UcList = MainForm.GetOnlineDevices();
                // Devices are stored one after another on this thread, so a slow database write
                // for one device delays every device after it in the same pass.
                for( int i = 0; i < UcList.Count; i++ )
                {
                    // Also checked inside the device loop, so Stop does not have to wait for every
                    // remaining device in a long list.
                    if( !Running ) { break; }

                    // Dispatch is by control type, and the first matching branch wins. A control
                    // that is a subclass of an earlier type in this chain takes that earlier
                    // branch. Controls of any unlisted type are skipped.
                    if (UcList[i] is UcMeterDPG)
                    {
                        // DPG controls split off leak items and write the rest as pressure rows
                        // plus record summaries in one transaction.
                        StorageUcMeter(UcList[i] as UcMeterDPG, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterDPSEX)
                    {
                        // DPSEX controls write either pressure rows or one packed high-speed
                        // record, depending on the picker's collect setting.
                        StorageDPSEX(UcList[i] as UcMeterDPSEX, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterMPC)
                    {
                        // MPC controls have no leak split, so leak-flagged items are stored as
                        // ordinary pressure rows.
                        StorgageMPC(UcList[i] as UcMeterMPC, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterMPC2)
                    {
                        // MPC2 controls write module values as channel rows, or plain pressure
                        // rows when no item in the batch carries module values.
                        StorgageMPC2(UcList[i] as UcMeterMPC2, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterDPGW)
                    {
                        // DPGW controls store leak temperatures converted to the configured
                        // temperature unit.
                        StorgageDPGW(UcList[i] as UcMeterDPGW, ref errorCount);
                    }
                    else if (UcList[i] is VGUcMeter)
                    {
                        // VG controls require only a pressure value, and skip the summary update
                        // for records found in the VG single-gauge table.
                        StorageVG(UcList[i] as VGUcMeter, ref errorCount);
                    }
                    else if (UcList[i] is T01Meter)
                    {
                        // T01 controls store every item as a channel row keyed by the item's
                        // Temperature text.
                        StorageT01(UcList[i] as T01Meter, ref errorCount);
                    }
                    else if (UcList[i] is RTCMeter)
                    {
                        // RTC controls use the same channel-row layout as T01.
                        StorageRTC(UcList[i] as RTCMeter, ref errorCount);
                    }
                    else if (UcList[i] is PCBMeter)
                    {
                        // PCB controls use the same channel-row layout as T01.
                        StoragePCB(UcList[i] as PCBMeter, ref errorCount);
                    }
                    else if (UcList[i] is UTCMeter)
                    {
                        // UTC controls use the same channel-row layout as T01.
                        StorageUTC(UcList[i] as UTCMeter, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterAPC2)
                    {
                        // APC2 controls split off leak items and store pressure rows that need
                        // only pressure and unit.
                        StorageAPC2(UcList[i] as UcMeterAPC2, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterPGC2)
                    {
                        // PGC2 controls save leak items here and leave the other readings to their
                        // picker's StorageChannelData.
                        StoragePGC2(UcList[i] as UcMeterPGC2, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterDPG2)
                    {
                        // DPG2 controls follow the PGC2 path.
                        StorageDPG2(UcList[i] as UcMeterDPG2, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterDPCEX_PTR)
                    {
                        // The five multi-channel branches pass the control as MultiUcMeterBase.
                        // StorageMulti picks the routine from the gauge's DeviceType and casts the
                        // control back, so nothing is stored unless that DeviceType names the same
                        // kind of control.
                        StorageMulti(UcList[i] as UcMeterDPCEX_PTR, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterDPCEX_PGC)
                    {
                        // A DPCEX_PGC control is stored only when its gauge reports
                        // DeviceTypeEnum.DPCEX_PGC.
                        StorageMulti(UcList[i] as UcMeterDPCEX_PGC, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterDPCEX_DPC)
                    {
                        // A DPCEX_DPC control is stored only when its gauge reports
                        // DeviceTypeEnum.DPCEX_DPC.
                        StorageMulti(UcList[i] as UcMeterDPCEX_DPC, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterPPI)
                    {
                        // A PPI control is stored only when its gauge reports DeviceTypeEnum.PPI.
                        StorageMulti(UcList[i] as UcMeterPPI, ref errorCount);
                    }
                    else if (UcList[i] is BrareLia.Controls.VG.Multi.VirtualMultiUcMeter)
                    {
                        // A virtual multi control is stored only when its gauge reports
                        // DeviceTypeEnum.VirtualMulti.
                        StorageMulti(UcList[i] as BrareLia.Controls.VG.Multi.VirtualMultiUcMeter, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterDDT)
                    {
                        // DDT controls follow the picker-storage path, and the routine logs any
                        // exception itself.
                        StorageDDT(UcList[i] as UcMeterDDT, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterDPC2)
                    {
                        // DPC2 controls follow the same picker-storage path as DDT.
                        StorageDPC2(UcList[i] as UcMeterDPC2, ref errorCount);
                    }
                    else if (UcList[i] is UcMeterHPC)
                    {
                        // HPC controls split the batch into channel rows or pressure rows, as MPC2
                        // does.
                        StorageHPC(UcList[i] as UcMeterHPC, ref errorCount);
                    }
                }

                // Waits 3 × 50 = 150 ms between passes. The wait checks Running every 50 ms, so
                // Stop cuts it short.
                DelayTime(3);
            }
            // Reached only after the Running check breaks the loop. Once it is set, Stop's wait
            // ends and Stop returns true.
            Stopped = true;
		}

        #region IDisposable Members

        /// <summary>
        /// Disposing stops the worker and disposes the shared database connection.
        /// </summary>
        public void Dispose()
        {
            // Stop's result is discarded, so a caller of Dispose cannot tell whether the worker
            // stopped within the wait.
            Stop();
        }

        #endregion

        /// <summary>
        /// Reads the control's buffer once, saves leak items, then writes ordinary items and record
        /// summaries in one transaction. An offline, disposed or empty control is skipped without
        /// touching the database.
        /// </summary>
        private void StorageSingle( SingleUcMeterBase meterControl, ref int errorCount )
        {
            // IsDisposed and MeterInfo are read only after meterControl is known to be non-null.
            if( meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null )
            {
                return;
            }
            // Gauges that are not online are skipped before their buffer is read, so this pass
            // takes nothing from them.
            if( meterControl.MeterInfo.Status != MeterStatus.Online ) { return; }
            // Without a picker there is no buffer to read.
            if( meterControl.DataPicker == null ) { return; }

            // The read returns what was buffered since the last pass. Items that are skipped or
            // rolled back later in this method are not re-read on the next pass.
            List<BufferPressureData> bufferData = meterControl.DataPicker.SyncReadBuffer();
            // Nothing was buffered since the last read, so this device gets no leak save and no
            // transaction in this pass.
            if( bufferData == null || bufferData.Count == 0 ) { return; }

            // Leak items are split off first. From here on, bufferData holds only ordinary
            // readings.
            var leakData = bufferData.Where(t => t.IsLeakData).ToList();
            // The filtered list replaces bufferData. A batch made only of leak items leaves it
            // empty, and the database part below is skipped.
            bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
            // ToList never returns null, so only the count decides whether leak saving runs.
            if (leakData != null && leakData.Count > 0)
            {
                foreach (var item in leakData)
                {
                    // One leak record per item, saved in buffer order.
                    Leak.LeakData leak = new Leak.LeakData();
                    // The "N" format gives 32 hexadecimal digits with no hyphens, and each item
                    // gets a new key.
                    leak.ID = Guid.NewGuid().ToString("N");
                    // The item's RecordID is written into the leak record's LeakModel_ID.
                    leak.LeakModel_ID = item.RecordID;
                    // The item's own timestamp is kept, not the time of this pass.
                    leak.DateTime = item.Date;
                    // The pressure text is copied unchanged. The temperature below is reduced to
                    // digits, commas and periods, so "24.5°C" is kept as "24.5".
                    leak.Value = item.Pressure;
                    //去掉求中括号中的内容
                    var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                    // The temperature is filled in only when the IsTemperatureHidden setting is
                    // "false" in any letter case. Otherwise leak.Temperature keeps its default.
                    if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                        leak.Temperature = temp != null ? temp : string.Empty;
                    // Each leak item is saved on its own, outside the transaction below, so a
                    // later rollback does not undo it.
                    Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                }
            }

            // Items left after the leak split reach the database only through the transaction
            // below.
            if( bufferData != null && bufferData.Count > 0 )
            {
                DateTime time = DateTime.Now;

                // 生成保存数据表
                Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
                // The typed table holds new rows in memory. Nothing is written until the adapter's
                // Update runs.
                BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
                // Each item produces at most one pressure row and adds one to its record's count.
                foreach( BufferPressureData data in bufferData )
                {
                    // Items missing pressure, unit or temperature are neither stored nor counted
                    // in the record summary.
                    if( string.IsNullOrEmpty( data.Pressure ) || string.IsNullOrEmpty( data.Unit )
                        || string.IsNullOrEmpty( data.Temperature ) )
                    {
                        continue;
                    }
                    // NewLogIIPressureRow only creates a row with this table's columns. The row
                    // joins the table through Rows.Add at the end of the loop.
                    BrareLiaDataSet.LogIIPressureRow r = pressureDataTable.NewLogIIPressureRow();
                    r.RecordID = data.RecordID;
                    r.MeasureID = data.MeasureID;
                    r.Pressure = data.Pressure;
                    r.Unit = data.Unit;
                    r.Temperature = data.Temperature;
                    // CollectTime is the reading's own time, not the time of this pass.
                    r.CollectTime = data.Date;

                    RecordUpdateData recordUpdateData = null;
                    // One summary per RecordID. Count is the number of rows for that record in
                    // this batch. Max, min, average, unit and time are taken from the last row
                    // seen. For example, three rows for record A give Count 3 and the values of
                    // the third row.
                    if (!recordUpdateDatas.ContainsKey(data.RecordID))
					{
                        // A summary is created the first time a RecordID appears in this batch.
                        recordUpdateData = new RecordUpdateData();
                        recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                        // The count starts from 0 here and is raised to 1 just below for this
                        // first row.
                        recordUpdateData.Count = 0;
					}
					else
					{
                        // Later rows of the same record reuse the summary, so their values
                        // overwrite the earlier ones.
                        recordUpdateData = recordUpdateDatas[data.RecordID];
					}
                    recordUpdateData.Count += 1;
                    // MaxValue, MinValue and AvgValue are taken as the buffer supplied them. They
                    // are not computed from the pressures in this batch.
                    recordUpdateData.MaxValue = data.MaxValue;
                    recordUpdateData.MinValue = data.MinValue;
                    recordUpdateData.AvgValue = data.AvgValue;
                    recordUpdateData.LastestUpdateTime = data.Date;
                    recordUpdateData.Unit = data.Unit;
                    recordUpdateData.RecordID = data.RecordID;

                    // Rows added this way are in the Added state, so the adapter's Update inserts
                    // them.
                    pressureDataTable.Rows.Add( r );
                }

                // 执行存储: 数据存储和记录表更新应该是同一事务
                SQLiteTransaction tran = null;
                // Both adapters receive the same shared connection, which lets one transaction
                // cover the pressure inserts and the summary updates.
                LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
                numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                // The record adapter writes only summaries and does not touch the pressure rows.
                LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
                numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                try
                {
                    // If BeginTransaction throws, tran stays null and the catch block skips the
                    // rollback.
                    tran = numTableAdapter.Connection.BeginTransaction();
                    // Each adapter is given the transaction explicitly, so a rollback undoes both
                    // the inserted rows and any summary already updated.
                    numTableAdapter.Transaction = tran;
                    numRecordTableAdapter.Transaction = tran;
                    // Update returns the number of rows written. When every item was skipped it
                    // returns 0, and the transaction is rolled back.
                    int sqliteResult = numTableAdapter.Update(pressureDataTable);

                    Model.Gauge gauge = meterControl.MeterInfo;
                    // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                    if ( sqliteResult > 0 )
                    {
                        int recordSqliteResult = 0;
                        // The loop stops at the first 0, so any record whose update matches no row
                        // leads to a rollback. For example, with records A and B, A returning 1
                        // and B returning 0 rolls back A's update and every inserted row.
                        foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
						{
                            RecordUpdateData r = item.Value;
                            // The arguments go in the order time, count, max, min, unit, average,
                            // record id, which has to match the adapter's UpdateQuery.
                            recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                                    , r.Unit, r.AvgValue, r.RecordID);
                            // Stops at the first summary update that matches no row. Only the last
                            // executed update's result decides commit or rollback. With no
                            // summaries at all, the result stays 0 and the transaction rolls back.
                            if (recordSqliteResult == 0) break;
						}
                        // Commit happens only when the insert wrote rows and the last executed
                        // summary update matched a row.
                        if (recordSqliteResult > 0)
                        {
                            // After the commit, the inserted rows and updated summaries become
                            // visible together.
                            tran.Commit();
                            // The error counter is reset only after a successful commit.
                            errorCount = 0;
                        }
                        else
                        {
                            // The Info entry records only that a rollback happened, not which
                            // record caused it.
                            LogWrapper.Info("Rollback");
                            tran.Rollback();
                        }
                    }
                    else
                    {
                        // Reached when Update wrote no rows, for example when every item lacked
                        // pressure, unit or temperature.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                catch( Exception err )
                {
                    // After 10 logged exceptions in a row, later exceptions are still rolled back
                    // but no longer logged, until a commit resets the counter.
                    if( errorCount < 10 )
                    {
                        LogWrapper.Exception( err );
                        // The counter is shared through ref with every device in the pass, so
                        // errors on one device also use up logging for the others.
                        errorCount++;
                    }
                    // A failing rollback is only logged, so the worker loop keeps running.
                    try
                    {
                        // tran is null when the failure came before or inside BeginTransaction.
                        if( tran != null )
                        {
                            // Undoes whatever part of the inserts and summary updates had already
                            // run.
                            tran.Rollback();
                        }
                    }
                    catch( Exception exx )
                    {
                        LogWrapper.Exception( exx );
                        // 处理 回滚 的问题
                    }
                }
            }
        }

        /// <summary>
        /// Picks the storage routine by the gauge's DeviceType, not by the control's type. Device
        /// types with no routine here store nothing for that pass.
        /// </summary>
        private void StorageMulti(MultiUcMeterBase meterControl, ref int errorCount)
        {
            // The gauge's DeviceType, not the control class, decides which routine runs.
            Model.Gauge gauge = meterControl.MeterInfo;
            // Five cases call a routine: DPCEX_PTR, DPCEX_PGC, DPCEX_DPC, VirtualMulti and PPI.
            switch ( gauge.DeviceType)
            {
                // The empty cases behave the same as default: nothing is read from the control in
                // this pass.
                case DeviceTypeEnum.UNKNOWN:
                    break;
                case DeviceTypeEnum.ALL:
                    break;
                case DeviceTypeEnum.VG:
                    break;
                case DeviceTypeEnum.HPC:
                    break;
                case DeviceTypeEnum.DPG:
                    break;
                case DeviceTypeEnum.DPGW:
                    break;
                case DeviceTypeEnum.DPG2:
                    break;
                case DeviceTypeEnum.ATC:
                    break;
                case DeviceTypeEnum.UTC:
                    break;
                case DeviceTypeEnum.RTC:
                    break;
                case DeviceTypeEnum.TAU:
                    break;
                case DeviceTypeEnum.MPC:
                    break;
                case DeviceTypeEnum.APC2:
                    break;
                case DeviceTypeEnum.PGC:
                    break;
                case DeviceTypeEnum.PGC2:
                    break;
                case DeviceTypeEnum.PGC2_S:
                    break;
                case DeviceTypeEnum.DPCEX_PTR:
                    // The as-cast yields null when the control is of another class, and the called
                    // routine then stores nothing.
                    StorageDPCEX_PTR(meterControl as UcMeterDPCEX_PTR, ref errorCount);
                    break;
                case DeviceTypeEnum.DPCEX_PGC:
                    // The same cast rule applies to the PGC variant.
                    StorageDPCEX_PGC(meterControl as UcMeterDPCEX_PGC, ref errorCount);
                    break;
                case DeviceTypeEnum.DPCEX_DPC:
                    // The same cast rule applies to the DPC variant.
                    StorageDPCEX_DPC(meterControl as UcMeterDPCEX_DPC, ref errorCount);
                    break;
                case DeviceTypeEnum.VirtualMulti:
                    // The virtual multi control reads the channel buffer instead of the pressure
                    // buffer.
                    StorageVirtualMulti(meterControl as BrareLia.Controls.VG.Multi.VirtualMultiUcMeter, ref errorCount);
                    break;
                case DeviceTypeEnum.PPI:
                    // PPI uses the same channel-buffer path as the virtual multi control.
                    StoragePPI(meterControl as UcMeterPPI, ref errorCount);
                    break;
                case DeviceTypeEnum.DPC2:
                    // RealtimeSave has its own branch for DPC2 controls, which does not go through
                    // this switch.
                    break;
                case DeviceTypeEnum.DDT:
                    break;
                // Any value not listed is ignored as well.
                default:
                    break;
            }
        }

        /// <summary>
        /// Channel data is read from the multi-channel picker and stored by the picker itself. Any
        /// exception is logged and the pass continues with the next device.
        /// </summary>
        private void StorageVirtualMulti(BrareLia.Controls.VG.Multi.VirtualMultiUcMeter meterControl, ref int errorCount)
        {
            // The whole body is inside the try, so any failure for this device is logged and the
            // loop moves on to the next device.
            try
            {
                Model.Gauge gauge = meterControl.MeterInfo;
                if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
                {
                    return;
                }
                // An offline gauge leaves its channel buffer unread for this pass.
                if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
                // This routine tests DataPickerInstance, whereas the DPG routine tests DataPicker.
                if (meterControl.DataPickerInstance == null) { return; }

                // If the picker is not a MultiDataPickerBase, nothing is read or stored.
                var instance = meterControl.DataPickerInstance as MultiDataPickerBase;
                // Only a MultiDataPickerBase offers the channel read and channel storage used
                // below.
                if (instance != null)
                {
                    // The channel buffer is read once per pass and handed on as a whole.
                    List<BrareLia.Base.ChannelDataStruct> channelData = instance.SyncReadChannelBuffer();
                    // An empty channel read ends the routine without calling the picker's storage.
                    if (channelData == null || channelData.Count == 0)
                    {
                        return;
                    }
                    // After the early return above, this test always passes.
                    if (channelData != null && channelData.Count > 0)
                    {
                        // The number of currently checked channels is passed, along with the
                        // gauge's target unit and the picker's RecordID.
                        instance.StorageChannelData(
                            gauge,
                            channelData, ref errorCount,
                            meterControl.selectChannelTypes.Where(t => t.Checked).Count(),
                            meterControl.MeterInfo.TargetUnit,
                            instance.RecordID
                            );
                    }
                }
            }
            catch (Exception err)
            {
                // This catch does not change errorCount, so logging here is not limited by the cap
                // of 10.
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Same flow as StorageVirtualMulti, for the PPI control.
        /// </summary>
        private void StoragePPI(UcMeterPPI meterControl, ref int errorCount)
        {
            // Failures for this device are logged and do not stop the pass.
            try
            {
                Model.Gauge gauge = meterControl.MeterInfo;
                if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
                {
                    return;
                }
                // Offline PPI gauges are skipped without reading any buffer.
                if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
                if (meterControl.DataPickerInstance == null) { return; }

                // A picker of another type leaves the method with nothing read.
                var instance = meterControl.DataPickerInstance as MultiDataPickerBase;
                if (instance != null)
                {
                    // Channel data is read once per pass from the multi picker.
                    List<BrareLia.Base.ChannelDataStruct> channelData = instance.SyncReadChannelBuffer();
                    if (channelData == null || channelData.Count == 0)
                    {
                        return;
                    }
                    // This test always passes after the early return above.
                    if (channelData != null && channelData.Count > 0)
                    {
                        // The checked-channel count is taken at the moment of the call, so
                        // channels the user checks or clears take effect for the next batch.
                        instance.StorageChannelData(
                            gauge,
                            channelData, ref errorCount,
                            meterControl.selectChannelTypes.Where(t => t.Checked).Count(),
                            meterControl.MeterInfo.TargetUnit,
                            instance.RecordID
                            );
                    }
                }
            }
            catch (Exception err)
            {
                // This catch leaves errorCount unchanged.
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Same flow as StorageSingle, for the DPG control.
        /// </summary>
        private void StorageUcMeter(UcMeterDPG meterControl, ref int errorCount)
        {
            // A disposed control, or one without gauge info, is skipped before any buffer is read.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            // Only online gauges are read.
            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            // Here DataPicker, not DataPickerInstance, is both tested and read.
            if (meterControl.DataPicker == null) { return; }

            // The batch is read once, and every later step works on this list.
            List<BufferPressureData> bufferData = meterControl.DataPicker.SyncReadBuffer();
            // An empty read ends the routine with no leak save and no transaction.
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }
            // Leak items are selected by IsLeakData before the list is narrowed.
            var leakData = bufferData.Where(t => t.IsLeakData).ToList();
            // From here on, bufferData holds only ordinary readings.
            bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
            // Leak saving runs only when at least one leak item is present.
            if (leakData != null && leakData.Count > 0)
            {
                foreach (var item in leakData)
                {
                    // Each leak item becomes its own leak record.
                    Leak.LeakData leak = new Leak.LeakData();
                    // Each record gets a fresh 32-digit hexadecimal key.
                    leak.ID = Guid.NewGuid().ToString("N");
                    leak.LeakModel_ID = item.RecordID;
                    // The leak record keeps the reading's own time.
                    leak.DateTime = item.Date;
                    // The pressure text is copied as it is, so "0.125" stays "0.125".
                    leak.Value = item.Pressure;
                    //去掉求中括号中的内容
                    var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                    // The temperature is stored only when the IsTemperatureHidden setting is
                    // "false", in any letter case.
                    if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                        leak.Temperature = temp != null ? temp : string.Empty;
                    // The leak helper saves the record on its own, before the pressure transaction
                    // is opened.
                    Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                }
            }

            // Only ordinary readings from the split above reach this block.
            if (bufferData != null && bufferData.Count > 0)
            {
                DateTime time = DateTime.Now;

                // 生成保存数据表
                Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
                // Pressure rows are collected in memory first and then written in one Update.
                BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
                // Each kept item yields one pressure row and one increment of its record's count.
                foreach (BufferPressureData data in bufferData)
                {
                    // Items missing pressure, unit or temperature are neither stored nor counted.
                    if (string.IsNullOrEmpty(data.Pressure) || string.IsNullOrEmpty(data.Unit)
                        || string.IsNullOrEmpty(data.Temperature))
                    {
                        // A skipped item leaves no row and no count in this batch.
                        continue;
                    }
                    // The row takes the columns of the typed pressure table.
                    BrareLiaDataSet.LogIIPressureRow r = pressureDataTable.NewLogIIPressureRow();
                    r.RecordID = data.RecordID;
                    r.MeasureID = data.MeasureID;
                    r.Pressure = data.Pressure;
                    r.Unit = data.Unit;
                    r.Temperature = data.Temperature;
                    // The stored time is the reading's own time.
                    r.CollectTime = data.Date;

                    // The summary for this record, created the first time the record is seen.
                    RecordUpdateData recordUpdateData = null;
                    // Summary per RecordID. Count is the row total in this batch, and the other
                    // fields come from the last row.
                    if (!recordUpdateDatas.ContainsKey(data.RecordID))
                    {
                        // For example, a batch with records R1, R1, R2 ends with two entries: R1
                        // with Count 2 and R2 with Count 1.
                        recordUpdateData = new RecordUpdateData();
                        recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                        // Count begins at 0, so the increment below gives 1 for the first row.
                        recordUpdateData.Count = 0;
                    }
                    else
                    {
                        // The existing summary is reused, so this row's values replace the earlier
                        // row's.
                        recordUpdateData = recordUpdateDatas[data.RecordID];
                    }
                    // Counts rows per record in this batch only, not a running total.
                    recordUpdateData.Count += 1;
                    recordUpdateData.MaxValue = data.MaxValue;
                    recordUpdateData.MinValue = data.MinValue;
                    recordUpdateData.AvgValue = data.AvgValue;
                    recordUpdateData.LastestUpdateTime = data.Date;
                    recordUpdateData.Unit = data.Unit;
                    recordUpdateData.RecordID = data.RecordID;

                    // Added rows are inserted by the Update below.
                    pressureDataTable.Rows.Add(r);
                }

                // 执行存储: 数据存储和记录表更新应该是同一事务
                SQLiteTransaction tran = null;
                // Pressure adapter on the shared connection.
                LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
                numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                // The summary adapter uses the same connection, so both adapters can join one
                // transaction.
                LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
                numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                try
                {
                    // Both adapters get the transaction before any command runs.
                    tran = numTableAdapter.Connection.BeginTransaction();
                    numTableAdapter.Transaction = tran;
                    numRecordTableAdapter.Transaction = tran;
                    // Update returns the number of inserted rows, or 0 when no row passed the
                    // field checks.
                    int sqliteResult = numTableAdapter.Update(pressureDataTable);

                    Model.Gauge gauge = meterControl.MeterInfo;
                    // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                    if (sqliteResult > 0)
                    {
                        // Starts at 0, so a batch with no summary updates rolls back.
                        int recordSqliteResult = 0;
                        foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                        {
                            RecordUpdateData r = item.Value;
                            // Argument order: time, count, max, min, unit, average, record id.
                            recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                                    , r.Unit, r.AvgValue, r.RecordID);
                            // Only the last executed summary update decides commit or rollback. An
                            // empty summary set leaves 0, which rolls back.
                            if (recordSqliteResult == 0) break;
                        }
                        // Commits only when both the inserts and the last executed summary update
                        // succeeded.
                        if (recordSqliteResult > 0)
                        {
                            tran.Commit();
                            // A commit resets the shared logging counter for all devices.
                            errorCount = 0;
                        }
                        else
                        {
                            // The rollback discards this batch's rows and summaries.
                            LogWrapper.Info("Rollback");
                            tran.Rollback();
                        }
                    }
                    else
                    {
                        // Reached when the insert wrote no rows.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                catch (Exception err)
                {
                    // At most 10 exceptions in a row are logged. A commit resets the counter.
                    if (errorCount < 10)
                    {
                        LogWrapper.Exception(err);
                        // Each logged exception raises the shared counter by one.
                        errorCount++;
                    }
                    try
                    {
                        // Null when the failure happened before a transaction existed.
                        if (tran != null)
                        {
                            // Undoes the partial work of the batch.
                            tran.Rollback();
                        }
                    }
                    catch (Exception exx)
                    {
                        // A failing rollback is logged and the routine returns normally.
                        LogWrapper.Exception(exx);
                        // 处理 回滚 的问题
                    }
                }
            }

        }

        /// <summary>
        /// Like StorageSingle, but in high-speed mode the pressures are packed into a single
        /// high-speed record instead of one row each.
        /// </summary>
        private void StorageDPSEX(UcMeterDPSEX meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            // Offline gauges are not read.
            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            if (meterControl.DataPicker == null) { return; }

            // One read per pass from DataPicker.
            List<BufferPressureData> bufferData = meterControl.DataPicker.SyncReadBuffer();
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }
            // Leak items are taken out before the mode-dependent storage below.
            var leakData = bufferData.Where(t => t.IsLeakData).ToList();
            bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
            if (leakData != null && leakData.Count > 0)
            {
                foreach (var item in leakData)
                {
                    Leak.LeakData leak = new Leak.LeakData();
                    leak.ID = Guid.NewGuid().ToString("N");
                    leak.LeakModel_ID = item.RecordID;
                    leak.DateTime = item.Date;
                    leak.Value = item.Pressure;
                    //去掉求中括号中的内容
                    var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                    // temp was stripped above to digits, commas and periods, so "23,7 C" becomes
                    // "23,7". It is stored only when the IsTemperatureHidden setting reads "false"
                    // in any letter case.
                    if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                        leak.Temperature = temp != null ? temp : string.Empty;
                    // Leak records are saved one by one, outside the database transaction that may
                    // follow.
                    Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                }
            }

            // Only non-leak readings go on to row or high-speed storage.
            if (bufferData != null && bufferData.Count > 0)
            {
                DateTime time = DateTime.Now;

                // 生成保存数据表
                Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
                // Used only in row mode. In high-speed mode it stays empty.
                BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
                // One high-speed record for the whole batch, filled only in high-speed mode.
                Structs.LogIIHignSpeedPressure record = new BizLogic.Structs.LogIIHignSpeedPressure();
                // Holds the packed pressures, with their unit and time range, before
                // serialization.
                Structs.LogIIHignSpeedPressureItems detail = new LogIIHignSpeedPressureItems();
                // The list must exist before the loop adds pressures to it.
                detail.HignSpeedPressures = new List<string>();
                int hignSpeedPressureCount = 0;
                // The record's CollectTime is the time of this pass. The first and last readings'
                // times go into the detail below.
                record.CollectTime = DateTime.Now;
                // The mode is read once per pass, so building, writing and committing all take
                // the same storage even when the user switches the mode during the pass.
                bool isHignSpeedMode = meterControl.DataPicker.CollectSetting.IsHignSpeedMode;
                // Each kept item either becomes a row or adds its pressure to the packed list.
                foreach (BufferPressureData data in bufferData)
                {
                    if (string.IsNullOrEmpty(data.Pressure) || string.IsNullOrEmpty(data.Unit)
                        || string.IsNullOrEmpty(data.Temperature))
                    {
                        // Skipped items enter neither the rows, the packed list nor the summaries.
                        continue;
                    }

                    // Row mode stores each reading as its own LogIIPressure row.
                    if (!isHignSpeedMode)
                    {
                        // Same row layout as the single-gauge routines.
                        BrareLiaDataSet.LogIIPressureRow r = pressureDataTable.NewLogIIPressureRow();
                        r.RecordID = data.RecordID;
                        r.MeasureID = data.MeasureID;
                        r.Pressure = data.Pressure;
                        r.Unit = data.Unit;
                        r.Temperature = data.Temperature;
                        r.CollectTime = data.Date;
                        // Rows are inserted by the Update inside the transaction below.
                        pressureDataTable.Rows.Add(r);
                    }
                    else
                    {
                        // In high-speed mode only the pressure string is kept. Unit and times are
                        // taken from the first and last buffered items below.
                        detail.HignSpeedPressures.Add(data.Pressure);
                        hignSpeedPressureCount = hignSpeedPressureCount + 1;
                    }

                    // Summaries are built in both modes.
                    RecordUpdateData recordUpdateData = null;
                    // One summary per RecordID, in either mode.
                    if (!recordUpdateDatas.ContainsKey(data.RecordID))
                    {
                        recordUpdateData = new RecordUpdateData();
                        recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                        recordUpdateData.Count = 0;
                    }
                    else
                    {
                        recordUpdateData = recordUpdateDatas[data.RecordID];
                    }
                    // For example, 200 kept readings of one record in high-speed mode give a
                    // summary Count of 200 and a packed list of 200 pressures.
                    recordUpdateData.Count += 1;
                    recordUpdateData.MaxValue = data.MaxValue;
                    recordUpdateData.MinValue = data.MinValue;
                    recordUpdateData.AvgValue = data.AvgValue;
                    recordUpdateData.LastestUpdateTime = data.Date;
                    recordUpdateData.Unit = data.Unit;
                    // The summary carries the record id used by the update query.
                    recordUpdateData.RecordID = data.RecordID;
                }

                // 执行存储: 数据存储和记录表更新应该是同一事务
                SQLiteTransaction tran = null;
                // Both adapters are created in either mode. In high-speed mode only the record
                // adapter is used.
                LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
                numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
                numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                try
                {
                    // In row mode this stays 0 if Update wrote nothing, which leads to rollback.
                    int sqliteResult = 0;
                    // Row mode opens the transaction and inserts the rows.
                    if (!isHignSpeedMode)
                    {
                        // The transaction exists only in row mode. In high-speed mode tran stays
                        // null, and the summary updates below run outside any transaction.
                        tran = numTableAdapter.Connection.BeginTransaction();
                        // The pressure adapter joins the transaction.
                        numTableAdapter.Transaction = tran;
                        numRecordTableAdapter.Transaction = tran;
                        // Returns the number of rows inserted.
                        sqliteResult = numTableAdapter.Update(pressureDataTable);
                    }
                    else
                    {
                        // The record takes RecordID and MeasureID from the last ordinary item.
                        // Unit and start time come from the first item, and end time from the
                        // last.
                        record.RecordID = bufferData.LastOrDefault().RecordID;
                        // MeasureID also comes from the last reading of the batch.
                        record.MeasureID = bufferData.LastOrDefault().MeasureID;
                        // If every item was skipped, the list is empty and the record is still
                        // written with Count 0.
                        record.Count = detail.HignSpeedPressures.Count;

                        // bufferData is non-empty in this block, so FirstOrDefault returns the
                        // first reading.
                        detail.Unit = bufferData.FirstOrDefault().Unit;
                        // detail.Count mirrors the number of packed pressures.
                        detail.Count = detail.HignSpeedPressures.Count;
                        // Start and end times span the whole batch in buffer order.
                        detail.StartCollectTime = bufferData.FirstOrDefault().Date;
                        detail.EndCollectTime = bufferData.LastOrDefault().Date;
                        // The item list is binary-serialized and stored as Base64 text in
                        // record.value. If serialization returns null, value is left unset.
                        var ms = Base.SerializerFactory.BinarySerialize(detail);
                        // A null stream leaves record.value unset, and the record is still added.
                        if (ms != null)
                        {
                            byte[] bt = ms.GetBuffer();
                            // The high-speed table stores this Base64 text in place of individual
                            // rows.
                            record.value = Convert.ToBase64String(bt);
                        }

                        // The high-speed record is written directly. The write is treated as one
                        // success, so the summary updates always run after it.
                        DataAccess.LogIIHignSpeedPressure.Instance.Add(record);
                        // Setting 1 lets the summary updates run after the direct write.
                        sqliteResult = 1;
                    }

                    Model.Gauge gauge = meterControl.MeterInfo;
                    // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                    if (sqliteResult > 0)
                    {
                        int recordSqliteResult = 0;
                        // In high-speed mode each summary update is applied as it runs, and stays
                        // applied even if a later one returns 0.
                        foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                        {
                            RecordUpdateData r = item.Value;
                            recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                                    , r.Unit, r.AvgValue, r.RecordID);
                            // Stops at the first record whose update matches nothing.
                            if (recordSqliteResult == 0) break;
                        }
                        // A positive result commits only in row mode.
                        if (recordSqliteResult > 0)
                        {
                            // Commit and rollback apply only in row mode. In high-speed mode the
                            // error counter is not reset here.
                            if (!isHignSpeedMode)
                            {
                                tran.Commit();
                                errorCount = 0;
                            }
                        }
                        else
                        {
                            // In high-speed mode a 0 result is neither logged nor undone, and the
                            // high-speed record already added remains.
                            if (!isHignSpeedMode)
                            {
                                LogWrapper.Info("Rollback");
                                tran.Rollback();
                            }
                        }
                    }
                    else
                    {
                        // In high-speed mode sqliteResult is always 1, so this branch is reached
                        // only in row mode.
                        if (!isHignSpeedMode)
                        {
                            LogWrapper.Info("Rollback");
                            // Discards the rows this batch inserted.
                            tran.Rollback();
                        }
                        
                    }
                }
                catch (Exception err)
                {
                    // At most 10 exceptions in a row are logged. The rollback runs only when a
                    // transaction was opened.
                    if (errorCount < 10)
                    {
                        // Logs up to 10 exceptions in a row across all devices.
                        LogWrapper.Exception(err);
                        errorCount++;
                    }
                    try
                    {
                        // In high-speed mode tran is always null, so an exception there undoes
                        // nothing already written.
                        if (tran != null)
                        {
                            tran.Rollback();
                        }
                    }
                    catch (Exception exx)
                    {
                        LogWrapper.Exception(exx);
                        // 处理 回滚 的问题
                    }
                }
            }
        }

        /// <summary>
        /// Same transaction flow as StorageSingle, without leak handling. Temperature is not
        /// required for a row to be stored.
        /// </summary>
        private void StorgageMPC(UcMeterMPC meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            // Offline gauges are skipped before any read.
            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            // Only the presence of DataPicker is tested.
            if (meterControl.DataPicker == null) { return; }

            // The buffer is read from DataPickerInstance after the null check on DataPicker.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            // Nothing buffered means no transaction for this device.
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }

            DateTime time = DateTime.Now;

            // 生成保存数据表
            Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
            // All readings, leak-flagged or not, go into this table.
            BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
            // There is no IsLeakData split here, so leak-flagged readings are stored as ordinary
            // rows.
            foreach (BufferPressureData data in bufferData)
            {
                // Only pressure and unit are required here, so rows with an empty temperature are
                // still stored.
                if (string.IsNullOrEmpty(data.Pressure) || string.IsNullOrEmpty(data.Unit))
                {
                    continue;
                }
                // One row per reading that has a pressure and a unit.
                BrareLiaDataSet.LogIIPressureRow r = pressureDataTable.NewLogIIPressureRow();
                r.RecordID = data.RecordID;
                r.MeasureID = data.MeasureID;
                r.Pressure = data.Pressure;
                r.Unit = data.Unit;
                r.Temperature = data.Temperature;
                // The row keeps the reading's own time.
                r.CollectTime = data.Date;

                RecordUpdateData recordUpdateData = null;
                // The first reading of a record creates its summary.
                if (!recordUpdateDatas.ContainsKey(data.RecordID))
                {
                    recordUpdateData = new RecordUpdateData();
                    recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                    recordUpdateData.Count = 0;
                }
                else
                {
                    recordUpdateData = recordUpdateDatas[data.RecordID];
                }
                // Count per record in this batch. For example, 3 readings of record R give Count
                // 3.
                recordUpdateData.Count += 1;
                recordUpdateData.MaxValue = data.MaxValue;
                recordUpdateData.MinValue = data.MinValue;
                recordUpdateData.AvgValue = data.AvgValue;
                recordUpdateData.LastestUpdateTime = data.Date;
                recordUpdateData.Unit = data.Unit;
                recordUpdateData.RecordID = data.RecordID;

                // Queued for insertion by the Update below.
                pressureDataTable.Rows.Add(r);
            }

            // 执行存储: 数据存储和记录表更新应该是同一事务
            SQLiteTransaction tran = null;
            // Both adapters share the same connection object.
            LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
            numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
            numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                // The transaction covers the insert and every summary update.
                tran = numTableAdapter.Connection.BeginTransaction();
                numTableAdapter.Transaction = tran;
                numRecordTableAdapter.Transaction = tran;
                // Returns 0 when no reading had both a pressure and a unit.
                int sqliteResult = numTableAdapter.Update(pressureDataTable);

                Model.Gauge gauge = meterControl.MeterInfo;
                // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                if (sqliteResult > 0)
                {
                    // Only the last executed summary update decides commit. No summaries means
                    // rollback.
                    int recordSqliteResult = 0;
                    foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                    {
                        RecordUpdateData r = item.Value;
                        // Same argument order as the other routines: time, count, max, min, unit,
                        // average, record id.
                        recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                                , r.Unit, r.AvgValue, r.RecordID);
                        // Leaves the loop at the first update that matched no record.
                        if (recordSqliteResult == 0) break;
                    }
                    if (recordSqliteResult > 0)
                    {
                        // Commits the rows and summaries together.
                        tran.Commit();
                        // Resets the shared logging cap.
                        errorCount = 0;
                    }
                    else
                    {
                        // A summary update that matched nothing undoes the whole batch.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                else
                {
                    // No rows inserted, so no summary update is attempted.
                    LogWrapper.Info("Rollback");
                    tran.Rollback();
                }
            }
            catch (Exception err)
            {
                // At most 10 exceptions in a row are logged.
                if (errorCount < 10)
                {
                    LogWrapper.Exception(err);
                    errorCount++;
                }
                try
                {
                    // Skipped when the transaction was never opened.
                    if (tran != null) tran.Rollback();
                }
                catch (Exception exx)
                {
                    // A failing rollback is logged and the routine returns.
                    LogWrapper.Exception(exx);
                }
            }
        }

        /// <summary>
        /// Items that carry module values become per-module channel rows. Items without them become
        /// ordinary pressure rows. Both kinds feed the record summaries.
        /// </summary>
        private void StorgageMPC2(UcMeterMPC2 meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            // Only online gauges are read.
            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            // Here DataPickerInstance is both tested and read.
            if (meterControl.DataPickerInstance == null) { return; }

            // No leak split follows, so every reading is stored as channel or pressure data.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            // An empty read does nothing.
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }

            DateTime time = DateTime.Now;

            // 生成保存数据表
            Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
            // Pressure rows for readings without module values.
            BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
            // Channel rows for readings that carry module values.
            BrareLiaDataSet.ADT760ChannelDataDataTable channelsDataTable = new BrareLiaDataSet.ADT760ChannelDataDataTable();
            // Becomes true as soon as one reading has module values, and then decides which table
            // is written.
            bool hasMultiModule = false;
            // Each reading goes to exactly one of the two in-memory tables.
            foreach (BufferPressureData data in bufferData)
            {
                // Once any item in the batch has module values, only the channel table is written
                // in this pass.
                if (data.MyModulesValue != null)
                {
                    hasMultiModule = true;
                    // One channel row per module key. A reading with modules P1 and P2 gives two
                    // rows but raises its record's count by only one.
                    foreach (ModuleType key in data.MyModulesValue.Keys)
                    {
                        // A row of the typed channel table.
                        BrareLiaDataSet.ADT760ChannelDataRow r = channelsDataTable.NewADT760ChannelDataRow();
                        // The channel id is the RecordID followed directly by the module name. For
                        // example, record "R1" with module "P1" gives "R1P1".
                        r.ChannelInfoID = data.RecordID + key.ToString();
                        // The try keeps one bad value from ending the whole batch.
                        try
                        {
                            // The key comes from the same dictionary's keys, so the lookup finds
                            // it.
                            string pressureValue = data.MyModulesValue[key];
                            // Empty or null text takes the NaN branch without parsing.
                            if (!string.IsNullOrEmpty(pressureValue))
                            {
                                // An empty value gives NaN with no CollectTime. A value that fails
                                // to parse is logged and also stored as NaN.
                                r.ChannelValue = Convert.ToDouble(data.MyModulesValue[key]);
                                r.CollectTime = data.Date;
                            }
                            else
                            {
                                // NaN marks a missing value, and CollectTime stays unset for this
                                // row.
                                r.ChannelValue = Double.NaN;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Parse failures are logged once per value.
                            LogWrapper.Exception(ex);
                            // The row is kept with NaN instead of being dropped.
                            r.ChannelValue = Double.NaN;
                        }
                        // The row is added whatever its value, so every module key yields one row.
                        channelsDataTable.Rows.Add(r);
                    }

                    // The summary is built from the reading's own max, min, average and unit, not
                    // from the module values.
                    RecordUpdateData recordUpdateData = null;
                    if (!recordUpdateDatas.ContainsKey(data.RecordID))
                    {
                        recordUpdateData = new RecordUpdateData();
                        recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                        recordUpdateData.Count = 0;
                    }
                    else
                    {
                        recordUpdateData = recordUpdateDatas[data.RecordID];
                    }
                    // Count rises once per reading, not once per module.
                    recordUpdateData.Count += 1;
                    recordUpdateData.MaxValue = data.MaxValue;
                    recordUpdateData.MinValue = data.MinValue;
                    recordUpdateData.AvgValue = data.AvgValue;
                    recordUpdateData.LastestUpdateTime = data.Date;
                    recordUpdateData.Unit = data.Unit;
                    recordUpdateData.RecordID = data.RecordID;
                }
                else
                {
                    // No field checks apply here, so readings with an empty pressure or unit are
                    // queued too.
                    BrareLiaDataSet.LogIIPressureRow r = pressureDataTable.NewLogIIPressureRow();
                    r.RecordID = data.RecordID;
                    r.MeasureID = data.MeasureID;
                    r.Pressure = data.Pressure;
                    r.Unit = data.Unit;
                    r.Temperature = data.Temperature;
                    // The row keeps the reading's own time.
                    r.CollectTime = data.Date;

                    RecordUpdateData recordUpdateData = null;
                    if (!recordUpdateDatas.ContainsKey(data.RecordID))
                    {
                        recordUpdateData = new RecordUpdateData();
                        recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                        recordUpdateData.Count = 0;
                    }
                    else
                    {
                        recordUpdateData = recordUpdateDatas[data.RecordID];
                    }
                    // Count rises by one for each plain reading.
                    recordUpdateData.Count += 1;
                    recordUpdateData.MaxValue = data.MaxValue;
                    recordUpdateData.MinValue = data.MinValue;
                    recordUpdateData.AvgValue = data.AvgValue;
                    recordUpdateData.LastestUpdateTime = data.Date;
                    recordUpdateData.Unit = data.Unit;
                    recordUpdateData.RecordID = data.RecordID;
                    // Queued for the pressure table, which is written only when the batch has no
                    // module readings.
                    pressureDataTable.Rows.Add(r);
                }
            }

            // 执行存储: 数据存储和记录表更新应该是同一事务
            SQLiteTransaction tran = null;
            // Pressure adapter on the shared connection.
            LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
            numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
            numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            //增加多模块通道值的存储
            ADT760ChannelDataTableAdapter channelsTableAdapter = new ADT760ChannelDataTableAdapter();
            // The channel adapter uses the same shared connection.
            channelsTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                // Opened on the shared connection and given to the pressure and record adapters.
                tran = numTableAdapter.Connection.BeginTransaction();
                numTableAdapter.Transaction = tran;
                numRecordTableAdapter.Transaction = tran;
                                
                // Stays 0 unless the chosen table's write reports rows.
                int sqliteResult = 0;
                // Exactly one of the two tables is written, chosen by hasMultiModule.
                if (hasMultiModule)
                {
                    // Writes all channel rows, one per module key of every module reading.
                    int sqliteResult1 = channelsTableAdapter.Update(channelsDataTable);
                    // A channel write of 0 rows leaves sqliteResult at 0, which rolls back.
                    if (sqliteResult1 > 0)
                    {
                        // Copies the channel row count, so the summary step runs.
                        sqliteResult = sqliteResult1;
                    }
                }
                else
                {
                    // This branch runs only when no reading in the batch had module values.
                    sqliteResult = numTableAdapter.Update(pressureDataTable);
                }
                GaugeWithMultiModule gauge = meterControl.MeterInfo as GaugeWithMultiModule;
                // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                if (sqliteResult > 0)
                {
                    // Starts at 0, so an empty summary set rolls back.
                    int recordSqliteResult = 0;
                    foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                    {
                        RecordUpdateData r = item.Value;
                        // Same argument order as elsewhere: time, count, max, min, unit, average,
                        // record id.
                        recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                                , r.Unit, r.AvgValue, r.RecordID);
                        // Stops at the first record the update does not match.
                        if (recordSqliteResult == 0) break;
                    }
                    if (recordSqliteResult > 0)
                    {
                        // Commits the transaction.
                        tran.Commit();
                        errorCount = 0;
                    }
                    else
                    {
                        // Rolls back after a summary update that matched nothing.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                else
                {
                    // Reached when the chosen table's write reported no rows.
                    LogWrapper.Info("Rollback");
                    tran.Rollback();
                }
            }
            catch (Exception err)
            {
                // Logging is capped at 10 exceptions in a row.
                if (errorCount < 10)
                {
                    LogWrapper.Exception(err);
                    errorCount++;
                }
                try
                {
                    // Null when BeginTransaction did not complete.
                    if (tran != null)
                    {
                        tran.Rollback();
                    }
                }
                catch (Exception exx)
                {
                    // A failing rollback is logged and the routine returns.
                    LogWrapper.Exception(exx);
                }
            }
        }

        /// <summary>
        /// Same flow as StorageSingle. The leak temperature is converted to the configured
        /// temperature unit before saving.
        /// </summary>
        private void StorgageDPGW(UcMeterDPGW meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            // DataPickerInstance is the picker used here.
            if (meterControl.DataPickerInstance == null) { return; }

            // One read per pass.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }
            // Leak readings are selected first.
            var leakData = bufferData.Where(t => t.IsLeakData).ToList();
            bufferData = bufferData.Where(t => !t.IsLeakData).ToList();

            // Leak records are saved before any pressure storage.
            if (leakData != null && leakData.Count > 0)
            {
                foreach (var item in leakData)
                {
                    // A new leak record for each leak reading.
                    Leak.LeakData leak = new Leak.LeakData();
                    leak.ID = Guid.NewGuid().ToString("N");
                    leak.LeakModel_ID = item.RecordID;
                    leak.DateTime = item.Date;
                    // The pressure text is copied unchanged.
                    leak.Value = item.Pressure;
                    //去掉求中括号中的内容
                    var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                    // When the setting is anything other than "false", leak.Temperature is not
                    // assigned at all.
                    if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                    {
                        // Conversion errors are swallowed, so the leak record is saved anyway.
                        try
                        {
                            // Reads the stripped text as degrees Celsius, converts it to the unit
                            // named by the TemperatureUnit setting, and rounds to 2 decimals. For
                            // example, "25" with Fahrenheit gives "77". If parsing or conversion
                            // throws, the stripped text is kept unchanged.
                            temp = Math.Round(Selbera.Domain.Thermology.Temperature.ConvertTo(new Selbera.Domain.Thermology.Temperature(double.Parse(temp), Selbera.Domain.Thermology.TemperatureUnit.C), Selbera.Domain.Thermology.TemperatureUnit.Parse(DataAccess.SystemSet.Instance["TemperatureUnit"])).Value, 2).ToString();
                        }
                        catch
                        {

                        }
                        // Either the converted, rounded value or, after a failure, the stripped
                        // text is stored.
                        leak.Temperature = temp != null ? temp : string.Empty;
                    }
                        
                    // Each leak item is saved before and outside the transaction below.
                    Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                }
            }

            // Only non-leak readings reach the pressure transaction.
            if (bufferData != null && bufferData.Count > 0)
            {
                // 生成保存数据表
                Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
                // In-memory pressure rows, written in one Update.
                BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
                // Each reading with a pressure, unit and temperature yields one row.
                foreach (BufferPressureData data in bufferData)
                {
                    // Items missing pressure, unit or temperature are neither stored nor counted.
                    if (string.IsNullOrEmpty(data.Pressure) || string.IsNullOrEmpty(data.Unit)
                        || string.IsNullOrEmpty(data.Temperature))
                    {
                        // Skipped readings do not count in any summary.
                        continue;
                    }
                    // Pressure rows keep the raw temperature text. Only leak records get the
                    // converted value.
                    BrareLiaDataSet.LogIIPressureRow r = pressureDataTable.NewLogIIPressureRow();
                    r.RecordID = data.RecordID;
                    r.MeasureID = data.MeasureID;
                    r.Pressure = data.Pressure;
                    r.Unit = data.Unit;
                    r.Temperature = data.Temperature;
                    // The row keeps the reading's own time.
                    r.CollectTime = data.Date;

                    RecordUpdateData recordUpdateData = null;
                    // The first reading of a record creates its summary.
                    if (!recordUpdateDatas.ContainsKey(data.RecordID))
                    {
                        recordUpdateData = new RecordUpdateData();
                        recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                        recordUpdateData.Count = 0;
                    }
                    else
                    {
                        recordUpdateData = recordUpdateDatas[data.RecordID];
                    }
                    // Count per record in this batch.
                    recordUpdateData.Count += 1;
                    recordUpdateData.MaxValue = data.MaxValue;
                    recordUpdateData.MinValue = data.MinValue;
                    recordUpdateData.AvgValue = data.AvgValue;
                    recordUpdateData.LastestUpdateTime = data.Date;
                    recordUpdateData.Unit = data.Unit;
                    recordUpdateData.RecordID = data.RecordID;

                    // Queued for insertion.
                    pressureDataTable.Rows.Add(r);
                }

                // 执行存储: 数据存储和记录表更新应该是同一事务
                SQLiteTransaction tran = null;
                // Both adapters use the shared connection.
                LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
                numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
                numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                try
                {
                    // One transaction covers the insert and the summary updates.
                    tran = numTableAdapter.Connection.BeginTransaction();
                    numTableAdapter.Transaction = tran;
                    numRecordTableAdapter.Transaction = tran;
                    // Number of inserted rows. A result of 0 leads to rollback.
                    int sqliteResult = numTableAdapter.Update(pressureDataTable);

                    Model.Gauge gauge = meterControl.MeterInfo;
                    // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                    if (sqliteResult > 0)
                    {
                        int recordSqliteResult = 0;
                        foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                        {
                            RecordUpdateData r = item.Value;
                            // Argument order: time, count, max, min, unit, average, record id.
                            recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                                    , r.Unit, r.AvgValue, r.RecordID);
                            // Only the last executed summary update decides commit. No summaries
                            // means rollback.
                            if (recordSqliteResult == 0) break;
                        }
                        if (recordSqliteResult > 0)
                        {
                            // Commits the rows and summaries together.
                            tran.Commit();
                            errorCount = 0;
                        }
                        else
                        {
                            // Undoes the batch after an update that matched nothing.
                            LogWrapper.Info("Rollback");
                            tran.Rollback();
                        }
                    }
                    else
                    {
                        // No rows were inserted, so there is nothing to keep.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                catch (Exception err)
                {
                    // Up to 10 exceptions in a row are logged.
                    if (errorCount < 10)
                    {
                        LogWrapper.Exception(err);
                        errorCount++;
                    }
                    try
                    {
                        // Skipped when no transaction was opened.
                        if (tran != null) tran.Rollback();
                    }
                    catch (Exception exx)
                    {
                        // A rollback failure is logged.
                        LogWrapper.Exception(exx);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as StorageSingle, but rows need only pressure and unit.
        /// </summary>
        private void StorageAPC2(UcMeterAPC2 meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            // Offline gauges are skipped.
            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            if (meterControl.DataPicker == null) { return; }

            // The buffer is read from DataPickerInstance after the null check on DataPicker.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            // An empty read does nothing.
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }
            // Leak readings are set aside first.
            var leakData = bufferData.Where(t => t.IsLeakData).ToList();
            bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
            // Leak records are saved only when there is at least one leak reading.
            if (leakData != null && leakData.Count > 0)
            {
                foreach (var item in leakData)
                {
                    // One leak record per leak reading.
                    Leak.LeakData leak = new Leak.LeakData();
                    leak.ID = Guid.NewGuid().ToString("N");
                    leak.LeakModel_ID = item.RecordID;
                    leak.DateTime = item.Date;
                    // The pressure text is kept as read.
                    leak.Value = item.Pressure;
                    //去掉求中括号中的内容
                    var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                    // The stripped temperature is stored only when the setting reads "false". For
                    // example, "19.8°C" is stored as "19.8".
                    if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                        leak.Temperature = temp != null ? temp : string.Empty;
                    // Each leak record is saved right away, before the transaction.
                    Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                }
            }

            // Ordinary readings continue to the transaction.
            if (bufferData != null && bufferData.Count > 0)
            {
                DateTime time = DateTime.Now;

                // 生成保存数据表
                Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
                // Rows for this batch.
                BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
                // Each reading with a pressure and a unit yields a row.
                foreach (BufferPressureData data in bufferData)
                {
                    // Temperature is not required, so rows without it are still stored.
                    if (string.IsNullOrEmpty(data.Pressure) || string.IsNullOrEmpty(data.Unit))
                    {
                        continue;
                    }
                    // A row with the typed table's columns.
                    BrareLiaDataSet.LogIIPressureRow r = pressureDataTable.NewLogIIPressureRow();
                    r.RecordID = data.RecordID;
                    r.MeasureID = data.MeasureID;
                    r.Pressure = data.Pressure;
                    r.Unit = data.Unit;
                    r.Temperature = data.Temperature;
                    // The row keeps the reading's own time.
                    r.CollectTime = data.Date;

                    RecordUpdateData recordUpdateData = null;
                    if (!recordUpdateDatas.ContainsKey(data.RecordID))
                    {
                        recordUpdateData = new RecordUpdateData();
                        recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                        recordUpdateData.Count = 0;
                    }
                    else
                    {
                        recordUpdateData = recordUpdateDatas[data.RecordID];
                    }
                    // For example, readings of records X, Y, X give X a Count of 2 and Y a Count
                    // of 1.
                    recordUpdateData.Count += 1;
                    recordUpdateData.MaxValue = data.MaxValue;
                    recordUpdateData.MinValue = data.MinValue;
                    recordUpdateData.AvgValue = data.AvgValue;
                    recordUpdateData.LastestUpdateTime = data.Date;
                    recordUpdateData.Unit = data.Unit;
                    recordUpdateData.RecordID = data.RecordID;

                    // Queued for insertion.
                    pressureDataTable.Rows.Add(r);
                }

                // 执行存储: 数据存储和记录表更新应该是同一事务
                SQLiteTransaction tran = null;
                // Both adapters are on the shared connection.
                LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
                numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
                numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
                try
                {
                    // The transaction spans the insert and the summary updates.
                    tran = numTableAdapter.Connection.BeginTransaction();
                    numTableAdapter.Transaction = tran;
                    numRecordTableAdapter.Transaction = tran;
                    // Number of rows written. A result of 0 rolls back.
                    int sqliteResult = numTableAdapter.Update(pressureDataTable);

                    Model.Gauge gauge = meterControl.MeterInfo;
                    // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                    if (sqliteResult > 0)
                    {
                        int recordSqliteResult = 0;
                        foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                        {
                            RecordUpdateData r = item.Value;
                            // Same argument order as the other routines.
                            recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                                    , r.Unit, r.AvgValue, r.RecordID);
                            // Only the last executed summary update decides commit. No summaries
                            // means rollback.
                            if (recordSqliteResult == 0) break;
                        }
                        if (recordSqliteResult > 0)
                        {
                            // Commits the batch.
                            tran.Commit();
                            // Resets the shared logging cap.
                            errorCount = 0;
                        }
                        else
                        {
                            // Undoes the batch when an update matched nothing.
                            LogWrapper.Info("Rollback");
                            tran.Rollback();
                        }
                    }
                    else
                    {
                        // Nothing was inserted, so the batch is discarded.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                catch (Exception err)
                {
                    // Logging of exceptions in a row is capped at 10.
                    if (errorCount < 10)
                    {
                        LogWrapper.Exception(err);
                        errorCount++;
                    }
                    // A failed rollback here is swallowed without logging.
                    try
                    {
                        if (tran != null) tran.Rollback();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Same transaction flow as StorageSingle, with no leak handling. Records that have a VG
        /// single-gauge info entry do not get a summary update.
        /// </summary>
        private void StorageVG(VGUcMeter meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            // DataPickerInstance is the picker used here.
            if (meterControl.DataPickerInstance == null) { return; }

            // No leak split follows, so leak-flagged readings are stored as ordinary rows.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }

            DateTime time = DateTime.Now;

            // 生成保存数据表
            Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
            // Rows for this batch.
            BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
            // Every reading with a pressure yields a row.
            foreach (BufferPressureData data in bufferData)
            {
                // Only pressure is required. Unit and temperature may be empty.
                if (string.IsNullOrEmpty(data.Pressure))
                {
                    continue;
                }
                // A row of the typed pressure table.
                BrareLiaDataSet.LogIIPressureRow r = pressureDataTable.NewLogIIPressureRow();
                r.RecordID = data.RecordID;
                r.MeasureID = data.MeasureID;
                r.Pressure = data.Pressure;
                // Unit and temperature are copied as given, even when empty.
                r.Unit = data.Unit;
                r.Temperature = data.Temperature;
                r.CollectTime = data.Date;

                RecordUpdateData recordUpdateData = null;
                if (!recordUpdateDatas.ContainsKey(data.RecordID))
                {
                    recordUpdateData = new RecordUpdateData();
                    recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                    recordUpdateData.Count = 0;
                }
                else
                {
                    recordUpdateData = recordUpdateDatas[data.RecordID];
                }
                // Count per record in this batch.
                recordUpdateData.Count += 1;
                recordUpdateData.MaxValue = data.MaxValue;
                recordUpdateData.MinValue = data.MinValue;
                recordUpdateData.AvgValue = data.AvgValue;
                recordUpdateData.LastestUpdateTime = data.Date;
                recordUpdateData.Unit = data.Unit;
                recordUpdateData.RecordID = data.RecordID;

                // Queued for insertion.
                pressureDataTable.Rows.Add(r);
            }

            // 执行存储: 数据存储和记录表更新应该是同一事务
            SQLiteTransaction tran = null;
            // Both adapters are on the shared connection.
            LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
            numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
            numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                // The transaction covers the insert and the summary updates.
                tran = numTableAdapter.Connection.BeginTransaction();
                numTableAdapter.Transaction = tran;
                numRecordTableAdapter.Transaction = tran;
                // Returns 0 when no reading had a pressure.
                int sqliteResult = numTableAdapter.Update(pressureDataTable);

                Model.Gauge gauge = meterControl.MeterInfo;
                // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                if (sqliteResult > 0)
                {
                    int recordSqliteResult = 1;
                    // One summary per distinct RecordID in the batch.
                    foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                    {
                        RecordUpdateData r = item.Value;
                        // cid is the key passed to the update query.
                        string cid = r.RecordID;
                        // One lookup per distinct record on every pass.
                        BrareLia.DataAccess.VG.VGDataSet.VGSingleGaugeInfosDataTable vgs =
                            BrareLia.DataAccess.VG.VGSingleGaugeInfo.Instance.GetDataByPKID(r.RecordID);
                        // A source gauge's rows have no record of their own to update, so skipping
                        // one leaves the result unchanged; a batch of only such rows is committed.
                        if (vgs != null && vgs.Count > 0)
                        {
                            continue;
                        }
                        // Runs only for records that are not VG single-gauge entries.
                        recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                                , r.Unit, r.AvgValue, cid);
                        // Stops at the first record the update does not match.
                        if (recordSqliteResult == 0) break;
                    }
                    // A mix of skipped and updated records commits when the last executed update
                    // matched a row.
                    if (recordSqliteResult > 0)
                    {
                        // Commits the rows and summaries.
                        tran.Commit();
                        errorCount = 0;
                    }
                    else
                    {
                        // Undoes the batch.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                else
                {
                    // No rows were inserted.
                    LogWrapper.Info("Rollback");
                    tran.Rollback();
                }
            }
            catch (Exception err)
            {
                // Logging is capped at 10 exceptions in a row.
                if (errorCount < 10)
                {
                    LogWrapper.Exception(err);
                    errorCount++;
                }
                try
                {
                    // Skipped when no transaction exists.
                    if (tran != null) tran.Rollback();
                }
                catch (Exception exx)
                {
                    // A rollback failure is logged.
                    LogWrapper.Exception(exx);
                }
            }
        }

        /// <summary>
        /// Each item is stored as a channel row, with Temperature used as the channel id and
        /// Pressure as the value. The summary carries only count and time.
        /// </summary>
        private void StorageRTC(RTCMeter meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            // DataPickerInstance is the picker used here.
            if (meterControl.DataPickerInstance == null) { return; }

            // One read per pass, with no leak split.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            // An empty read does nothing.
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }

            DateTime time = DateTime.Now;

            // 生成保存数据表
            Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
            BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
            // Channel rows for this batch.
            BrareLiaDataSet.ADT760ChannelDataDataTable channelsDataTable = new BrareLiaDataSet.ADT760ChannelDataDataTable();
            // There are no field checks, so every reading becomes a channel row.
            foreach (BufferPressureData data in bufferData)
            {
                // A row of the typed channel table.
                BrareLiaDataSet.ADT760ChannelDataRow r = channelsDataTable.NewADT760ChannelDataRow();
                // The Temperature field holds the channel id for this device.
                r.ChannelInfoID = data.Temperature;
                // The try keeps one unparseable value from ending the batch.
                try
                {
                    // A value that fails to convert is stored as NaN with no CollectTime.
                    r.ChannelValue = Convert.ToDouble(data.Pressure);
                    // The reading's time is set only when the value converted.
                    r.CollectTime = data.Date;
                }
                catch
                {
                    // Unlike the MPC2 routine, this failure is not logged.
                    r.ChannelValue = Double.NaN;
                }
                // The row is kept whatever its value.
                channelsDataTable.Rows.Add(r);
                // One summary per RecordID.
                RecordUpdateData recordUpdateData = null;
                if (!recordUpdateDatas.ContainsKey(data.RecordID))
                {
                    recordUpdateData = new RecordUpdateData();
                    recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                    recordUpdateData.Count = 0;
                }
                else
                {
                    recordUpdateData = recordUpdateDatas[data.RecordID];
                }
                // Only Count and the latest time are set. Max, min, average and unit keep their
                // defaults when passed to the update.
                recordUpdateData.Count += 1;
                recordUpdateData.LastestUpdateTime = data.Date;
                // RecordID is kept for the update query.
                recordUpdateData.RecordID = data.RecordID;
            }

            // 执行存储: 数据存储和记录表更新应该是同一事务
            SQLiteTransaction tran = null;
            LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
            numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
            numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            //增加多模块通道值的存储
            ADT760ChannelDataTableAdapter channelsTableAdapter = new ADT760ChannelDataTableAdapter();
            // The channel adapter uses the shared connection.
            channelsTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                // Transaction opened on the shared connection.
                tran = numTableAdapter.Connection.BeginTransaction();
                numTableAdapter.Transaction = tran;
                numRecordTableAdapter.Transaction = tran;
                // Stays 0 when no channel row is written.
                int sqliteResult = 0;
                // Only the channel table is written. A result of 0 rows leads to rollback.
                int sqliteResult1 = channelsTableAdapter.Update(channelsDataTable);
                // A positive count moves on to the summaries.
                if (sqliteResult1 > 0)
                {
                    sqliteResult = sqliteResult1;
                }
                GaugeWithMultiModule gauge = meterControl.MeterInfo as GaugeWithMultiModule;
                // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                if (sqliteResult > 0)
                {
                    int recordSqliteResult = 0;
                    // Starts at 0 above, so an empty summary set rolls back.
                    foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                    {
                        RecordUpdateData r = item.Value;
                        // Argument order: time, count, max, min, unit, average, record id.
                        recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                            , r.Unit, r.AvgValue, r.RecordID);
                        // Only the last executed summary update decides commit.
                        if (recordSqliteResult == 0) break;
                    }
                    // Commits when the last executed update matched a record.
                    if (recordSqliteResult > 0)
                    {
                        // Commits the channel rows and summaries.
                        tran.Commit();
                        errorCount = 0;
                    }
                    else
                    {
                        // Undoes the transaction.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                else
                {
                    // No channel rows were written.
                    LogWrapper.Info("Rollback");
                    tran.Rollback();
                }
            }
            catch (Exception err)
            {
                // Logging is capped at 10 exceptions in a row.
                if (errorCount < 10)
                {
                    LogWrapper.Exception(err);
                    errorCount++;
                }
                try
                {
                    // A failed rollback is swallowed without logging.
                    if (tran != null) tran.Rollback();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same flow as StorageRTC: Temperature holds the channel id, Pressure the value, and the
        /// summary has count and time only.
        /// </summary>
        private void StoragePCB(PCBMeter meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            // DataPickerInstance is the picker used here.
            if (meterControl.DataPickerInstance == null) { return; }

            // One read per pass, with no leak split.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }

            DateTime time = DateTime.Now;

            // 生成保存数据表
            Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
            BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
            // Channel rows for this batch.
            BrareLiaDataSet.ADT760ChannelDataDataTable channelsDataTable = new BrareLiaDataSet.ADT760ChannelDataDataTable();
            // Each reading becomes a channel row, with no field checks.
            foreach (BufferPressureData data in bufferData)
            {
                BrareLiaDataSet.ADT760ChannelDataRow r = channelsDataTable.NewADT760ChannelDataRow();
                // The Temperature text is the channel id.
                r.ChannelInfoID = data.Temperature;
                try
                {
                    // A value that fails to convert is stored as NaN with no CollectTime.
                    r.ChannelValue = Convert.ToDouble(data.Pressure);
                    r.CollectTime = data.Date;
                }
                catch
                {
                    // A parse failure is stored as NaN, without logging.
                    r.ChannelValue = Double.NaN;
                }
                // The row is kept whatever its value.
                channelsDataTable.Rows.Add(r);
                RecordUpdateData recordUpdateData = null;
                if (!recordUpdateDatas.ContainsKey(data.RecordID))
                {
                    recordUpdateData = new RecordUpdateData();
                    recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                    recordUpdateData.Count = 0;
                }
                else
                {
                    recordUpdateData = recordUpdateDatas[data.RecordID];
                }
                // For example, five readings of one record give Count 5 and the fifth reading's
                // time.
                recordUpdateData.Count += 1;
                recordUpdateData.LastestUpdateTime = data.Date;
                recordUpdateData.RecordID = data.RecordID;
            }

            // 执行存储: 数据存储和记录表更新应该是同一事务
            SQLiteTransaction tran = null;
            LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
            numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
            numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            //增加多模块通道值的存储
            ADT760ChannelDataTableAdapter channelsTableAdapter = new ADT760ChannelDataTableAdapter();
            // The channel adapter uses the shared connection.
            channelsTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                // Transaction opened on the shared connection.
                tran = numTableAdapter.Connection.BeginTransaction();
                numTableAdapter.Transaction = tran;
                numRecordTableAdapter.Transaction = tran;
                // Stays 0 unless channel rows were written.
                int sqliteResult = 0;
                // Only the channel table is written. A result of 0 rows leads to rollback.
                int sqliteResult1 = channelsTableAdapter.Update(channelsDataTable);
                // Writes all channel rows of this batch.
                if (sqliteResult1 > 0)
                {
                    sqliteResult = sqliteResult1;
                }
                GaugeWithMultiModule gauge = meterControl.MeterInfo as GaugeWithMultiModule;
                // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                if (sqliteResult > 0)
                {
                    // Starts at 0, so an empty summary set rolls back.
                    int recordSqliteResult = 0;
                    foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                    {
                        RecordUpdateData r = item.Value;
                        // Same argument order as the other routines.
                        recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                            , r.Unit, r.AvgValue, r.RecordID);
                        // Stops at the first record the update does not match.
                        if (recordSqliteResult == 0) break;
                    }
                    if (recordSqliteResult > 0)
                    {
                        // Commits the batch.
                        tran.Commit();
                        errorCount = 0;
                    }
                    else
                    {
                        // Undoes the transaction.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                else
                {
                    // No rows were written.
                    LogWrapper.Info("Rollback");
                    tran.Rollback();
                }
            }
            catch (Exception err)
            {
                // Logging is capped at 10 exceptions in a row.
                if (errorCount < 10)
                {
                    LogWrapper.Exception(err);
                    errorCount++;
                }
                try
                {
                    // A failed rollback is swallowed.
                    if (tran != null) tran.Rollback();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same flow as StorageRTC: Temperature holds the channel id, Pressure the value, and the
        /// summary has count and time only.
        /// </summary>
        private void StorageT01(T01Meter meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            if (meterControl.DataPickerInstance == null) { return; }

            // One read per pass, with no leak split.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }

            DateTime time = DateTime.Now;

            // 生成保存数据表
            Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
            BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
            // Channel rows for this batch.
            BrareLiaDataSet.ADT760ChannelDataDataTable channelsDataTable = new BrareLiaDataSet.ADT760ChannelDataDataTable();
            // Each reading becomes a channel row.
            foreach (BufferPressureData data in bufferData)
            {
                BrareLiaDataSet.ADT760ChannelDataRow r = channelsDataTable.NewADT760ChannelDataRow();
                // The Temperature text is the channel id.
                r.ChannelInfoID = data.Temperature;
                try
                {
                    // A value that fails to convert is stored as NaN with no CollectTime.
                    r.ChannelValue = Convert.ToDouble(data.Pressure);
                    r.CollectTime = data.Date;
                }
                catch
                {
                    // A parse failure is stored as NaN, without logging.
                    r.ChannelValue = Double.NaN;
                }
                // The row is kept whatever its value.
                channelsDataTable.Rows.Add(r);
                RecordUpdateData recordUpdateData = null;
                if (!recordUpdateDatas.ContainsKey(data.RecordID))
                {
                    recordUpdateData = new RecordUpdateData();
                    recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                    recordUpdateData.Count = 0;
                }
                else
                {
                    recordUpdateData = recordUpdateDatas[data.RecordID];
                }
                // Count per record, with the time of the record's last reading.
                recordUpdateData.Count += 1;
                recordUpdateData.LastestUpdateTime = data.Date;
                recordUpdateData.RecordID = data.RecordID;
            }

            // 执行存储: 数据存储和记录表更新应该是同一事务
            SQLiteTransaction tran = null;
            LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
            numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
            numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            //增加多模块通道值的存储
            ADT760ChannelDataTableAdapter channelsTableAdapter = new ADT760ChannelDataTableAdapter();
            // The channel adapter uses the shared connection.
            channelsTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                // Transaction opened on the shared connection.
                tran = numTableAdapter.Connection.BeginTransaction();
                numTableAdapter.Transaction = tran;
                numRecordTableAdapter.Transaction = tran;
                // Stays 0 unless channel rows were written.
                int sqliteResult = 0;
                // Only the channel table is written. A result of 0 rows leads to rollback.
                int sqliteResult1 = channelsTableAdapter.Update(channelsDataTable);
                // A positive count moves on to the summaries.
                if (sqliteResult1 > 0)
                {
                    sqliteResult = sqliteResult1;
                }
                GaugeWithMultiModule gauge = meterControl.MeterInfo as GaugeWithMultiModule;
                // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                if (sqliteResult > 0)
                {
                    // Starts at 0, so an empty summary set rolls back.
                    int recordSqliteResult = 0;
                    foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                    {
                        RecordUpdateData r = item.Value;
                        // Same argument order as the other routines.
                        recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                            , r.Unit, r.AvgValue, r.RecordID);
                        if (recordSqliteResult == 0) break;
                    }
                    if (recordSqliteResult > 0)
                    {
                        // Commits the batch.
                        tran.Commit();
                        errorCount = 0;
                    }
                    else
                    {
                        // Undoes the transaction.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                else
                {
                    LogWrapper.Info("Rollback");
                    tran.Rollback();
                }
            }
            catch (Exception err)
            {
                // Logging is capped at 10 exceptions in a row.
                if (errorCount < 10)
                {
                    LogWrapper.Exception(err);
                    errorCount++;
                }
                try
                {
                    // A failed rollback is swallowed.
                    if (tran != null) tran.Rollback();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same flow as StorageRTC: Temperature holds the channel id, Pressure the value, and the
        /// summary has count and time only.
        /// </summary>
        private void StorageUTC(UTCMeter meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            if (meterControl.DataPickerInstance == null) { return; }

            // One read per pass, with no leak split.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }

            DateTime time = DateTime.Now;

            // 生成保存数据表
            Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
            BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
            // Channel rows for this batch.
            BrareLiaDataSet.ADT760ChannelDataDataTable channelsDataTable = new BrareLiaDataSet.ADT760ChannelDataDataTable();
            // Each reading becomes a channel row.
            foreach (BufferPressureData data in bufferData)
            {
                BrareLiaDataSet.ADT760ChannelDataRow r = channelsDataTable.NewADT760ChannelDataRow();
                // The Temperature text is the channel id.
                r.ChannelInfoID = data.Temperature;
                try
                {
                    // A value that fails to convert is stored as NaN with no CollectTime.
                    r.ChannelValue = Convert.ToDouble(data.Pressure);
                    r.CollectTime = data.Date;
                }
                catch
                {
                    // A parse failure is stored as NaN, without logging.
                    r.ChannelValue = Double.NaN;
                }
                // The row is kept whatever its value.
                channelsDataTable.Rows.Add(r);
                RecordUpdateData recordUpdateData = null;
                if (!recordUpdateDatas.ContainsKey(data.RecordID))
                {
                    recordUpdateData = new RecordUpdateData();
                    recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                    recordUpdateData.Count = 0;
                }
                else
                {
                    recordUpdateData = recordUpdateDatas[data.RecordID];
                }
                // Count per record, with the time of the record's last reading.
                recordUpdateData.Count += 1;
                recordUpdateData.LastestUpdateTime = data.Date;
                recordUpdateData.RecordID = data.RecordID;
            }

            // 执行存储: 数据存储和记录表更新应该是同一事务
            SQLiteTransaction tran = null;
            LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
            numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
            numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            //增加多模块通道值的存储
            ADT760ChannelDataTableAdapter channelsTableAdapter = new ADT760ChannelDataTableAdapter();
            // The channel adapter uses the shared connection.
            channelsTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                // Transaction opened on the shared connection.
                tran = numTableAdapter.Connection.BeginTransaction();
                numTableAdapter.Transaction = tran;
                numRecordTableAdapter.Transaction = tran;
                // Stays 0 unless channel rows were written.
                int sqliteResult = 0;
                // Only the channel table is written. A result of 0 rows leads to rollback.
                int sqliteResult1 = channelsTableAdapter.Update(channelsDataTable);
                // A positive count moves on to the summaries.
                if (sqliteResult1 > 0)
                {
                    sqliteResult = sqliteResult1;
                }
                GaugeWithMultiModule gauge = meterControl.MeterInfo as GaugeWithMultiModule;
                // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                if (sqliteResult > 0)
                {
                    // Starts at 0, so an empty summary set rolls back.
                    int recordSqliteResult = 0;
                    foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                    {
                        RecordUpdateData r = item.Value;
                        // Same argument order as the other routines.
                        recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                            , r.Unit, r.AvgValue, r.RecordID);
                        if (recordSqliteResult == 0) break;
                    }
                    if (recordSqliteResult > 0)
                    {
                        // Commits the batch.
                        tran.Commit();
                        errorCount = 0;
                    }
                    else
                    {
                        // Undoes the transaction.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                else
                {
                    LogWrapper.Info("Rollback");
                    tran.Rollback();
                }
            }
            catch (Exception err)
            {
                // Logging is capped at 10 exceptions in a row.
                if (errorCount < 10)
                {
                    LogWrapper.Exception(err);
                    errorCount++;
                }
                try
                {
                    // A failed rollback is swallowed.
                    if (tran != null) tran.Rollback();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same split as StorgageMPC2: items with module values become channel rows, and the rest
        /// become pressure rows.
        /// </summary>
        private void StorageHPC(UcMeterHPC meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed || meterControl.MeterInfo == null)
            {
                return;
            }

            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            // DataPickerInstance is the picker used here.
            if (meterControl.DataPickerInstance == null) { return; }

            // One read per pass, with no leak split.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }

            DateTime time = DateTime.Now;

            // 生成保存数据表
            Dictionary<string, RecordUpdateData> recordUpdateDatas = new Dictionary<string, RecordUpdateData>();
            BrareLiaDataSet.LogIIPressureDataTable pressureDataTable = new BrareLiaDataSet.LogIIPressureDataTable();
            // Channel rows for readings that carry module values.
            BrareLiaDataSet.ADT760ChannelDataDataTable channelsDataTable = new BrareLiaDataSet.ADT760ChannelDataDataTable();
            // Becomes true once any reading has module values, and then decides which table is
            // written.
            bool hasMultiModule = false;
            foreach (BufferPressureData data in bufferData)
            {
                // Readings with module values take this branch.
                if (data.MyModulesValue != null)
                {
                    hasMultiModule = true;
                    // One row per module key, while the record's count rises once per reading.
                    foreach (ModuleType key in data.MyModulesValue.Keys)
                    {
                        // A row of the typed channel table.
                        BrareLiaDataSet.ADT760ChannelDataRow r = channelsDataTable.NewADT760ChannelDataRow();
                        // The channel id is the RecordID followed directly by the module name.
                        r.ChannelInfoID = data.RecordID + key.ToString();
                        // The try keeps one bad value from ending the batch.
                        try
                        {
                            // Filled by TryGetValue below.
                            string pressureValue;
                            // A missing or empty value leaves ChannelValue and CollectTime unset.
                            // Only a value that fails to parse becomes NaN.
                            if (data.MyModulesValue.TryGetValue(key, out pressureValue)
                                && !string.IsNullOrEmpty(pressureValue))
                            {
                                r.ChannelValue = Convert.ToDouble(pressureValue);
                                // The time is set only when the value parsed.
                                r.CollectTime = data.Date;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The parse failure is logged.
                            LogWrapper.Exception(ex);
                            // The row is kept with NaN.
                            r.ChannelValue = Double.NaN;
                        }
                        // The row is added even when no value was set.
                        channelsDataTable.Rows.Add(r);
                    }

                    // The summary comes from the reading's own values, not from the module values.
                    RecordUpdateData recordUpdateData = null;
                    if (!recordUpdateDatas.ContainsKey(data.RecordID))
                    {
                        recordUpdateData = new RecordUpdateData();
                        recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                        recordUpdateData.Count = 0;
                    }
                    else
                    {
                        recordUpdateData = recordUpdateDatas[data.RecordID];
                    }
                    // Count rises once per reading.
                    recordUpdateData.Count += 1;
                    recordUpdateData.MaxValue = data.MaxValue;
                    recordUpdateData.MinValue = data.MinValue;
                    recordUpdateData.AvgValue = data.AvgValue;
                    recordUpdateData.LastestUpdateTime = data.Date;
                    recordUpdateData.Unit = data.Unit;
                    recordUpdateData.RecordID = data.RecordID;
                }
                else
                {
                    // Plain readings become pressure rows, with no field checks.
                    BrareLiaDataSet.LogIIPressureRow r = pressureDataTable.NewLogIIPressureRow();
                    r.RecordID = data.RecordID;
                    r.MeasureID = data.MeasureID;
                    r.Pressure = data.Pressure;
                    r.Unit = data.Unit;
                    r.Temperature = data.Temperature;
                    // The row keeps the reading's own time.
                    r.CollectTime = data.Date;

                    RecordUpdateData recordUpdateData = null;
                    if (!recordUpdateDatas.ContainsKey(data.RecordID))
                    {
                        recordUpdateData = new RecordUpdateData();
                        recordUpdateDatas.Add(data.RecordID, recordUpdateData);
                        recordUpdateData.Count = 0;
                    }
                    else
                    {
                        recordUpdateData = recordUpdateDatas[data.RecordID];
                    }
                    // Count per record in this batch.
                    recordUpdateData.Count += 1;
                    recordUpdateData.MaxValue = data.MaxValue;
                    recordUpdateData.MinValue = data.MinValue;
                    recordUpdateData.AvgValue = data.AvgValue;
                    recordUpdateData.LastestUpdateTime = data.Date;
                    recordUpdateData.Unit = data.Unit;
                    recordUpdateData.RecordID = data.RecordID;
                    // Queued for the pressure table, which is written only when the batch has no
                    // module readings.
                    pressureDataTable.Rows.Add(r);
                }
            }

            // 执行存储: 数据存储和记录表更新应该是同一事务
            SQLiteTransaction tran = null;
            LogIIPressureTableAdapter numTableAdapter = new LogIIPressureTableAdapter();
            numTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            LogIIRecordTableAdapter numRecordTableAdapter = new LogIIRecordTableAdapter();
            numRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            //增加多模块通道值的存储
            ADT760ChannelDataTableAdapter channelsTableAdapter = new ADT760ChannelDataTableAdapter();
            // The channel adapter uses the shared connection.
            channelsTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                // Transaction opened for the pressure and record adapters.
                tran = numTableAdapter.Connection.BeginTransaction();
                numTableAdapter.Transaction = tran;
                numRecordTableAdapter.Transaction = tran;

                // Stays 0 unless the chosen write reports rows.
                int sqliteResult = 0;
                // Exactly one table is written, chosen by whether any item carried module values.
                if (hasMultiModule)
                {
                    // Writes all channel rows of this batch.
                    int sqliteResult1 = channelsTableAdapter.Update(channelsDataTable);
                    if (sqliteResult1 > 0)
                    {
                        // Copies the count, so the summaries are updated.
                        sqliteResult = sqliteResult1;
                    }
                }
                else
                {
                    // This branch runs only when no reading carried module values.
                    sqliteResult = numTableAdapter.Update(pressureDataTable);
                }
                GaugeWithMultiModule gauge = meterControl.MeterInfo as GaugeWithMultiModule;
                // 执行结果中只要有一个值小于0就认为 出错 ，rollback
                if (sqliteResult > 0)
                {
                    // Starts at 0, so an empty summary set rolls back.
                    int recordSqliteResult = 0;
                    foreach (KeyValuePair<string, RecordUpdateData> item in recordUpdateDatas)
                    {
                        RecordUpdateData r = item.Value;
                        // Same argument order as the other routines.
                        recordSqliteResult = numRecordTableAdapter.UpdateQuery(r.LastestUpdateTime, r.Count, r.MaxValue, r.MinValue
                                , r.Unit, r.AvgValue, r.RecordID);
                        if (recordSqliteResult == 0) break;
                    }
                    // Commits when the last executed update matched a record.
                    if (recordSqliteResult > 0)
                    {
                        // Commits the batch.
                        tran.Commit();
                        errorCount = 0;
                    }
                    else
                    {
                        // Undoes the transaction.
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }
                else
                {
                    // Nothing was written, so the batch is discarded.
                    LogWrapper.Info("Rollback");
                    tran.Rollback();
                }
            }
            catch (Exception err)
            {
                // Logging is capped at 10 exceptions in a row.
                if (errorCount < 10)
                {
                    LogWrapper.Exception(err);
                    errorCount++;
                }
                try
                {
                    // Null when no transaction was opened.
                    if (tran != null)
                    {
                        tran.Rollback();
                    }
                }
                catch (Exception exx)
                {
                    // A rollback failure is logged.
                    LogWrapper.Exception(exx);
                }
            }
        }

        /// <summary>
        /// Leak items are saved here. Ordinary items are handed to the picker's own channel
        /// storage, which receives the shared error counter.
        /// </summary>
        private void StoragePGC2(UcMeterPGC2 meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if( meterControl == null || meterControl.IsDisposed
                || meterControl.MeterInfo == null )
            {
                return;
            }

            // Offline gauges are skipped.
            if( meterControl.MeterInfo.Status != MeterStatus.Online ) { return; }
            // DataPickerInstance is used both for the read and for the storage below.
            if( meterControl.DataPickerInstance == null ) { return; }

            // One read per pass.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            // An empty read does nothing.
            if( bufferData == null || bufferData.Count == 0 )
            {
                return;
            }
            // Leak readings are selected first.
            var leakData = bufferData.Where(t => t.IsLeakData).ToList();
            // The remaining readings are kept for the picker.
            bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
            // Leak records are saved only when there is at least one leak reading.
            if (leakData != null && leakData.Count > 0)
            {
                foreach (var item in leakData)
                {
                    // One leak record per leak reading.
                    Leak.LeakData leak = new Leak.LeakData();
                    // Each record gets a new 32-digit hexadecimal key.
                    leak.ID = Guid.NewGuid().ToString("N");
                    leak.LeakModel_ID = item.RecordID;
                    leak.DateTime = item.Date;
                    // The pressure text is copied unchanged.
                    leak.Value = item.Pressure;
                    //去掉求中括号中的内容
                    var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                    // The stripped temperature is stored only when the setting reads "false". For
                    // example, "21.0 ℃" becomes "21.0".
                    if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                        leak.Temperature = temp != null ? temp : string.Empty;
                    // Each leak record is saved before the ordinary readings are handed on.
                    Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                }
            }

            // The gauge info is passed to the picker together with the readings.
            var gauge = meterControl.MeterInfo;
            // The picker is called only when ordinary readings remain.
            if ( bufferData != null && bufferData.Count > 0)
            {
                // Only the non-leak items are passed on.
                meterControl.DataPickerInstance.StorageChannelData(gauge, bufferData, ref errorCount);
            }
        }

        /// <summary>
        /// Same flow as StoragePGC2, for the DPG2 control.
        /// </summary>
        private void StorageDPG2(UcMeterDPG2 meterControl, ref int errorCount)
        {
            // Disposed controls and controls without gauge info are skipped.
            if (meterControl == null || meterControl.IsDisposed
                || meterControl.MeterInfo == null)
            {
                return;
            }

            // Offline gauges are skipped.
            if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
            // DataPickerInstance is the picker used here.
            if (meterControl.DataPickerInstance == null) { return; }

            // One read per pass.
            List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
            if (bufferData == null || bufferData.Count == 0)
            {
                return;
            }
            // Leak readings are separated from ordinary ones.
            var leakData = bufferData.Where(t => t.IsLeakData).ToList();
            bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
            // Leak records are saved only when there is at least one leak reading.
            if (leakData != null && leakData.Count > 0)
            {
                foreach (var item in leakData)
                {
                    // A new leak record with its own key.
                    Leak.LeakData leak = new Leak.LeakData();
                    leak.ID = Guid.NewGuid().ToString("N");
                    leak.LeakModel_ID = item.RecordID;
                    leak.DateTime = item.Date;
                    leak.Value = item.Pressure;
                    //去掉求中括号中的内容
                    var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                    // The stripped temperature is stored only when the setting reads "false". For
                    // example, "(18.2)" becomes "18.2".
                    if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                        leak.Temperature = temp != null ? temp : string.Empty;
                    // Each leak record is saved immediately.
                    Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                }
            }
            // The gauge info is passed to the picker.
            var gauge = meterControl.MeterInfo;
            // Only ordinary readings are handed on.
            if (bufferData != null && bufferData.Count > 0)
            {
                // errorCount goes to the picker by reference, so any change it makes is seen by
                // the next device in the pass.
                meterControl.DataPickerInstance.StorageChannelData(gauge, bufferData, ref errorCount);
            }

        }

        /// <summary>
        /// Same flow as StoragePGC2, wrapped so that any exception is logged and the pass goes on.
        /// </summary>
        private void StorageDPCEX_PTR(UcMeterDPCEX_PTR meterControl, ref int errorCount)
        {
            // The whole body is inside the try. An exception is logged and the pass continues with
            // the next device.
            try
            {
                var gauge = meterControl.MeterInfo;
                if (meterControl == null || meterControl.IsDisposed
                    || meterControl.MeterInfo == null)
                {
                    return;
                }

                // Offline gauges are skipped.
                if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
                // DataPickerInstance is the picker used here.
                if (meterControl.DataPickerInstance == null) { return; }

                // One read per pass.
                List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
                if (bufferData == null || bufferData.Count == 0)
                {
                    return;
                }
                // Leak readings are separated first.
                var leakData = bufferData.Where(t => t.IsLeakData).ToList();
                bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
                if (leakData != null && leakData.Count > 0)
                {
                    foreach (var item in leakData)
                    {
                        // One leak record per leak reading.
                        Leak.LeakData leak = new Leak.LeakData();
                        leak.ID = Guid.NewGuid().ToString("N");
                        leak.LeakModel_ID = item.RecordID;
                        leak.DateTime = item.Date;
                        leak.Value = item.Pressure;
                        //去掉求中括号中的内容
                        var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                        // The stripped temperature is stored only when the setting reads "false".
                        // For example, "[22.4]" becomes "22.4".
                        if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                            leak.Temperature = temp != null ? temp : string.Empty;
                        // If a save throws, the remaining leak items and this batch's ordinary
                        // readings are not stored, because the catch ends the routine.
                        Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                    }
                }

                // Only ordinary readings reach the picker.
                if (bufferData != null && bufferData.Count > 0)
                {
                    // The picker stores the readings and receives the shared error counter by
                    // reference.
                    meterControl.DataPickerInstance.StorageChannelData(gauge, bufferData, ref errorCount);
                }
            }
            catch (Exception err)
            {
                // This catch leaves errorCount unchanged.
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Same flow as StorageDPCEX_PTR, for the PGC variant.
        /// </summary>
        private void StorageDPCEX_PGC(UcMeterDPCEX_PGC meterControl, ref int errorCount)
        {
            // Any exception is logged and the pass moves on.
            try
            {
                var gauge = meterControl.MeterInfo;
                if (meterControl == null || meterControl.IsDisposed
                    || meterControl.MeterInfo == null)
                {
                    return;
                }

                if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
                if (meterControl.DataPickerInstance == null) { return; }

                // One read per pass from DataPickerInstance.
                List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
                if (bufferData == null || bufferData.Count == 0)
                {
                    return;
                }
                // The ordinary readings remain for the picker.
                var leakData = bufferData.Where(t => t.IsLeakData).ToList();
                bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
                if (leakData != null && leakData.Count > 0)
                {
                    foreach (var item in leakData)
                    {
                        Leak.LeakData leak = new Leak.LeakData();
                        leak.ID = Guid.NewGuid().ToString("N");
                        leak.LeakModel_ID = item.RecordID;
                        leak.DateTime = item.Date;
                        leak.Value = item.Pressure;
                        //去掉求中括号中的内容
                        var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                        if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                            leak.Temperature = temp != null ? temp : string.Empty;
                        // Leak records are saved one at a time, before the picker call.
                        Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                    }
                }

                if (bufferData != null && bufferData.Count > 0)
                {
                    // The picker stores the ordinary readings.
                    meterControl.DataPickerInstance.StorageChannelData(gauge, bufferData, ref errorCount);
                }
            }
            catch (Exception err)
            {
                // This catch leaves errorCount unchanged.
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Same flow as StorageDPCEX_PTR, for the DPC variant.
        /// </summary>
        private void StorageDPCEX_DPC(UcMeterDPCEX_DPC meterControl, ref int errorCount)
        {
            // Any exception is logged and the pass moves on.
            try
            {
                var gauge = meterControl.MeterInfo;
                if (meterControl == null || meterControl.IsDisposed
                    || meterControl.MeterInfo == null)
                {
                    return;
                }

                if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
                if (meterControl.DataPickerInstance == null) { return; }

                // One read per pass from DataPickerInstance.
                List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
                if (bufferData == null || bufferData.Count == 0)
                {
                    return;
                }
                var leakData = bufferData.Where(t => t.IsLeakData).ToList();
                bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
                if (leakData != null && leakData.Count > 0)
                {
                    foreach (var item in leakData)
                    {
                        Leak.LeakData leak = new Leak.LeakData();
                        leak.ID = Guid.NewGuid().ToString("N");
                        leak.LeakModel_ID = item.RecordID;
                        leak.DateTime = item.Date;
                        leak.Value = item.Pressure;
                        //去掉求中括号中的内容
                        var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                        // The stripped temperature is stored only when the setting reads "false".
                        if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                            leak.Temperature = temp != null ? temp : string.Empty;
                        Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                    }
                }

                if (bufferData != null && bufferData.Count > 0)
                {
                    // The picker stores the ordinary readings.
                    meterControl.DataPickerInstance.StorageChannelData(gauge, bufferData, ref errorCount);
                }
            }
            catch (Exception err)
            {
                // This catch leaves errorCount unchanged.
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Same flow as StorageDPCEX_PTR, for the DPC2 control.
        /// </summary>
        private void StorageDPC2(UcMeterDPC2 meterControl, ref int errorCount)
        {
            // Any exception is logged and the pass moves on.
            try
            {
                var gauge = meterControl.MeterInfo;
                if (meterControl == null || meterControl.IsDisposed
                    || meterControl.MeterInfo == null)
                {
                    return;
                }

                if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
                if (meterControl.DataPickerInstance == null) { return; }

                // One read per pass from DataPickerInstance.
                List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
                if (bufferData == null || bufferData.Count == 0)
                {
                    return;
                }
                var leakData = bufferData.Where(t => t.IsLeakData).ToList();
                bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
                if (leakData != null && leakData.Count > 0)
                {
                    foreach (var item in leakData)
                    {
                        Leak.LeakData leak = new Leak.LeakData();
                        leak.ID = Guid.NewGuid().ToString("N");
                        leak.LeakModel_ID = item.RecordID;
                        leak.DateTime = item.Date;
                        leak.Value = item.Pressure;
                        //去掉求中括号中的内容
                        var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                        if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                            leak.Temperature = temp != null ? temp : string.Empty;
                        // Leak records are saved one at a time, before the picker call.
                        Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                    }
                }

                if (bufferData != null && bufferData.Count > 0)
                {
                    // The picker stores the ordinary readings.
                    meterControl.DataPickerInstance.StorageChannelData(gauge, bufferData, ref errorCount);
                }
            }
            catch (Exception err)
            {
                // This catch leaves errorCount unchanged.
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Same flow as StorageDPCEX_PTR, for the DDT control.
        /// </summary>
        private void StorageDDT(UcMeterDDT meterControl, ref int errorCount)
        {
            // Any exception is logged and the pass moves on.
            try
            {
                var gauge = meterControl.MeterInfo;
                if (meterControl == null || meterControl.IsDisposed
                    || meterControl.MeterInfo == null)
                {
                    return;
                }

                if (meterControl.MeterInfo.Status != MeterStatus.Online) { return; }
                if (meterControl.DataPickerInstance == null) { return; }

                // One read per pass from DataPickerInstance.
                List<BufferPressureData> bufferData = meterControl.DataPickerInstance.SyncReadBuffer();
                if (bufferData == null || bufferData.Count == 0)
                {
                    return;
                }
                var leakData = bufferData.Where(t => t.IsLeakData).ToList();
                bufferData = bufferData.Where(t => !t.IsLeakData).ToList();
                if (leakData != null && leakData.Count > 0)
                {
                    foreach (var item in leakData)
                    {
                        Leak.LeakData leak = new Leak.LeakData();
                        leak.ID = Guid.NewGuid().ToString("N");
                        leak.LeakModel_ID = item.RecordID;
                        leak.DateTime = item.Date;
                        leak.Value = item.Pressure;
                        //去掉求中括号中的内容
                        var temp = System.Text.RegularExpressions.Regex.Replace(item.Temperature, @"[^\d,.\d]", "");
                        // The stripped temperature is stored only when the setting reads "false".
                        if (DataAccess.SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("FALSE"))
                            leak.Temperature = temp != null ? temp : string.Empty;
                        Leak.LeakDBHelper.AddDataAndUpdateResult(leak);
                    }
                }

                if (bufferData != null && bufferData.Count > 0)
                {
                    // The picker stores the ordinary readings.
                    meterControl.DataPickerInstance.StorageChannelData(gauge, bufferData, ref errorCount);
                }
            }
            catch (Exception err)
            {
                // This catch leaves errorCount unchanged.
                LogWrapper.Exception(err);
            }
        }

        // 延时 delayNum*delayMS 毫秒
        private void DelayTime(int delayNum, int delayMS = 50)
        {
            // Returns early as soon as Running is false. The total wait is at most delayNum ×
            // delayMS. For example, 3 × 50 gives 150 ms.
            for (int i = 0; i < delayNum; i++)
            {
                // Each step sleeps before it checks, so it waits the full delayMS even if Running
                // is already false. With the default of 50 ms, a stop request is noticed within
                // about 50 ms.
                Thread.Sleep(delayMS);
                // Returns without running the remaining steps.
                if (!Running) return;
            }
        }
	}
}
