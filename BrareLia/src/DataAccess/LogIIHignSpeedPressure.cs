/*
 * Stores and reads high-speed pressure samples for a record in an SQLite table through a typed
 * table adapter. A single lazily created shared instance owns an adapter bound to a shared
 * database connection, and that adapter serves lookups and inserts. Inserts run under a write lock
 * on the connection string and are tried twice before the method gives up. Delete instead opens
 * its own connection and removes a record's rows inside a transaction.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;

using System.Data.SQLite;

using BrareLia.DataAccess.BrareLiaNewDataSetTableAdapters;

namespace BrareLia.DataAccess
{
    public class LogIIHignSpeedPressure
    {
        private static LogIIHignSpeedPressure _Instance;
        /// <summary>
        /// Created on first access with no locking. After that, every caller shares the one adapter
        /// and its connection.
        /// </summary>
        public static LogIIHignSpeedPressure Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new LogIIHignSpeedPressure();
                return _Instance;
            }
        }

        private LogIIHignSpeedPressureTableAdapter adapter = null;
        private LogIIHignSpeedPressure()
        {
            adapter = new LogIIHignSpeedPressureTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection3;
        }
        
        public BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable GetDataByRecordID(string recordID)
        {
            try
            {
                return adapter.GetDataByRecordID(recordID);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            // A failed query returns null rather than an empty table, and the exception is logged.
            return null;
        }

        public bool Add(BrareLia.BizLogic.Structs.LogIIHignSpeedPressure pressure)
        {
            int attemptNumber = 0;

            // Two attempts: a failure on the first (attemptNumber 0) is swallowed and retried,
            // while a failure on the second is logged and leads to false.
            while (attemptNumber < 2)
            {
                try
                {
                    // 写操作全部加锁 2021-9-30
                    using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                    {
                        Stopwatch sw = Stopwatch.StartNew();

                        // Succeeds only if the insert reports at least one affected row. Returning
                        // inside the using block releases the write lock on the way out.
                        int rowEffected = adapter.InsertRecord(pressure.RecordID, pressure.MeasureID, pressure.Count, pressure.value, pressure.CollectTime);

                        // Writes the insert's elapsed milliseconds to debug output only.
                        Debug.WriteLine("measureID=" + pressure.MeasureID.ToString() + "  " + sw.ElapsedMilliseconds.ToString());

                        return (rowEffected > 0);
                    }
                }
                catch (Exception ex)
                {
                    if (attemptNumber == 1)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
                attemptNumber++;
            }
            return false;
            
        }

        /// <summary>
        /// The same two-attempt, locked insert as the overload above, but it takes the fields
        /// directly instead of from a struct.
        /// </summary>
        public bool Add(string recordID, int measureID, int count, string value, DateTime? collectTime)
        {
            int attemptNumber = 0;

            while (attemptNumber < 2)
            {
                try
                {
                    // 写操作全部加锁 2021-9-30
                    using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                    {
                        Stopwatch sw = Stopwatch.StartNew();

                        int rowEffected = adapter.InsertRecord(recordID, measureID, count, value, collectTime);

                        Debug.WriteLine("measureID=" + measureID.ToString() + "  " + sw.ElapsedMilliseconds.ToString());

                        return (rowEffected > 0);
                    }
                }
                catch (Exception ex)
                {
                    if (attemptNumber == 1)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
                attemptNumber++;
            }
            return false;
        }

        public bool Delete(string recordID)
        {           
            // Uses a fresh connection and adapter rather than the shared ones, so the transaction
            // wraps only this delete.
            using (SQLiteConnection conn = new SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
            {
                conn.Open();
                SQLiteTransaction trans = conn.BeginTransaction();
                try
                {
                    BrareLiaNewDataSetTableAdapters.LogIIHignSpeedPressureTableAdapter adapter = new BrareLia.DataAccess.BrareLiaNewDataSetTableAdapters.LogIIHignSpeedPressureTableAdapter();
                    adapter.Connection = conn;
                    adapter.DeleteQuery(recordID);

                    trans.Commit();

                    return true;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    // After the rollback the exception reaches the caller, unlike Add, which
                    // reports failure by returning false.
                    throw ex;
                }
            }
        }
    }
}
