/*
 * Reads, deletes and inserts alarm rows keyed by a record ID through a generated table adapter,
 * using one lazily created instance. Reads reuse a single adapter bound to the shared
 * SQLiteDatabase.Connection. Each write takes an SQLiteWriteLock on the main connection string,
 * opens its own connection and runs one statement inside its own transaction. Failures are logged
 * and returned as a null table or false, so callers must check the result.
 */
using System;
using System.Data.SQLite;
using Selbera.Comm.Devices.DPG2;
using Selbera.Comm.Devices.DPC2;
using BrareLia.Base;
using Selbera.Domain;
using BrareLia.DataAccess.NewDSet.NewDataSetTableAdapters;

namespace BrareLia.DataAccess.NewDSet
{
    public class Alarm
    {
        private static Alarm _Instance;
        /// <summary>
        /// Created on first access. The constructor is private, so this is the only way to obtain
        /// an Alarm.
        /// </summary>
        public static Alarm Instance { get {if (_Instance == null)_Instance = new Alarm(); return _Instance; } }

        /// <summary>
        /// Used only by the read method. It is bound once to the shared main connection in the
        /// constructor.
        /// </summary>
        private AlarmTableAdapter adapter = null;
        private Alarm()
        {
            adapter = new AlarmTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
        }
        /// <summary>
        /// Passes RecordID to the adapter's record-ID query. Returns null, not an empty table, when
        /// the query throws.
        /// </summary>
        public NewDataSet.AlarmDataTable GetDataByChannelInfoID(string RecordID)
        {
            try
            {
               return adapter.GetDataByRecordID(RecordID);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// Returns true once the delete commits. Any failure is rolled back, logged and reported as
        /// false.
        /// </summary>
        public bool Delete(string RecordID)
        {
            try
            {
                // The lock covers the whole open, execute and commit sequence. It is released when
                // the using block ends, even on an exception.
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    using (SQLiteConnection conn = new SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
                    {
                        conn.Open();
                        SQLiteTransaction tran = conn.BeginTransaction();
                        try
                        {
                            // This local adapter hides the field, so the delete runs on conn
                            // inside tran rather than on the shared read connection.
                            AlarmTableAdapter adapter = new AlarmTableAdapter();
                            adapter.Connection = conn;
                            adapter.DeleteQuery(RecordID);
                            tran.Commit();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            // Rethrown after rollback so that the outer handler logs the error and
                            // returns false.
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }


        /// <summary>
        /// A null limit is stored as 0, so the stored number alone cannot tell a missing limit from
        /// a limit of 0. The two flags are written beside the limits as bool.ToString() text, True
        /// or False.
        /// </summary>
        public bool Insert(double? up, double? down, string unit, string RecordID,bool upValid,bool downValid)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    using (SQLiteConnection conn = new SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
                    {
                        conn.Open();
                        SQLiteTransaction tran = conn.BeginTransaction();
                        try
                        {
                            AlarmTableAdapter adapter = new AlarmTableAdapter();
                            adapter.Connection = conn;

                            if (up == null)
                            {
                                up = 0;
                            }
                            if (down == null)
                            {
                                down = 0;
                            }
                            // The double-to-decimal cast throws OverflowException for NaN or
                            // out-of-range values. The transaction is then rolled back and the
                            // method returns false.
                            adapter.InsertQuery((decimal)up, (decimal)down,
                                unit, RecordID, upValid.ToString(), downValid.ToString());
                            tran.Commit();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
    }
}
