/*
 * Stores pressure and temperature samples for a record in the LogIIPressure table. Reads use a
 * shared adapter and return null after logging errors. Both Add overloads insert one sample
 * through the adapter's Insert command under the SQLite write lock and try at most twice, logging
 * only the second failure. AddT02Data builds a one-row table and writes it with Update in a single
 * attempt. Delete removes all samples of a record in its own transaction and, unlike the other
 * methods, lets exceptions reach the caller.
 */
using System;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using System.Data.SQLite;
using System.Diagnostics;

namespace BrareLia.DataAccess
{
    public class LogIIPressure
    {
        private static LogIIPressure _Instance;
        public static LogIIPressure Instance { get { if (_Instance == null) _Instance = new LogIIPressure(); return LogIIPressure._Instance; } }
        private LogIIPressureTableAdapter adapter = null;

        private LogIIPressure()
        {
            adapter = new LogIIPressureTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
        }


        /// <summary>
        /// Returns every sample for the record. On any exception it logs and returns null.
        /// </summary>
        public BrareLiaDataSet.LogIIPressureDataTable GetDataByRecordID(string recordID)
        {
            try
            {
                return adapter.GetDataByRecordID(recordID);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            return null;
        }

        public bool Add(BizLogic.LogIIPressure pressure)
        {
            int i = 0;
            // Makes at most two attempts. The first runs with i = 0; if it throws, i becomes 1 and
            // a second attempt follows. A second failure is logged, the loop ends and the method
            // returns false. A successful insert returns from inside the loop.
            while (i < 2)
            {
                try
                {
                    using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                    {
                        // Times the insert; the elapsed milliseconds and the measure ID go to
                        // debug output only.
                        Stopwatch sw = Stopwatch.StartNew();
                        int val = adapter.Insert(pressure.RecordID, pressure.MeasureID, pressure.Pressure, pressure.Unit, pressure.CollectTime, pressure.Temperature);
                        Debug.WriteLine("measureID=" + pressure.MeasureID + "  " + sw.ElapsedMilliseconds);
                        // Returning from inside the using still disposes the write lock. The
                        // method reports success only when Insert affected at least one row.
                        return val > 0;
                    }

                }
                catch (Exception ex)
                {
                    if (i == 1) LogWrapper.Exception(ex);
                }
                i++;
            }
            return false;
        }

        /// <summary>
        /// Applies the same two-attempt insert to raw values. collectTime may be null and is passed
        /// to Insert unchanged.
        /// </summary>
        public bool Add(string recordID, int measureID, string pressure, string unit, DateTime? collectTime, string temperature)
        {

            int i = 0;
            while (i < 2)
            {
                try
                {
                    using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                    {
                        Stopwatch sw = Stopwatch.StartNew();
                        int val = adapter.Insert(recordID, measureID, pressure, unit, collectTime, temperature);
                        Debug.WriteLine("measureID=" + measureID + "  " + sw.ElapsedMilliseconds);
                        return val > 0;
                    }
                }
                catch (Exception ex)
                {
                    if (i == 1) LogWrapper.Exception(ex);
                }
                i++;
            }
            return false;

        }

        /// <summary>
        /// Removes every sample of the record inside a transaction on a dedicated connection. This
        /// method takes no write lock and has no outer catch, so after a rollback the exception
        /// reaches the caller instead of becoming false.
        /// </summary>
        public bool Delete(string recordID)
        {
            using (System.Data.SQLite.SQLiteConnection connection = new SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
            {
                connection.Open();
                System.Data.SQLite.SQLiteTransaction transaction = connection.BeginTransaction();
                try
                {
                    // A fresh adapter is attached to the new connection so that its delete runs
                    // within the transaction.
                    LogIIPressureTableAdapter tableAdapter = new LogIIPressureTableAdapter();
                    tableAdapter.Connection = connection;
                    tableAdapter.DeleteQuery(recordID);
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Inserts one T02 sample as an Added row through adapter.Update in a single attempt. It
        /// returns true whenever nothing throws, even if Update writes no row.
        /// </summary>
        internal bool AddT02Data(string RecordID, int MeasureID, string Pressure, string Unit, DateTime dateTime, string T)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    BrareLiaDataSet.LogIIPressureDataTable table = new BrareLiaDataSet.LogIIPressureDataTable();
                    BrareLiaDataSet.LogIIPressureRow row = table.NewLogIIPressureRow();
                    row.RecordID = RecordID;
                    row.MeasureID = MeasureID;
                    row.Pressure = Pressure;
                    row.Unit = Unit;
                    row.CollectTime = dateTime;
                    row.Temperature = T;
                    table.Rows.Add(row);
                    int val = adapter.Update(table);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
    }
}
