/*
 * Stores alarm limits per module or channel for a record ID. It mirrors the single-channel alarm
 * store but adds a module name to inserts and a channel name to lookups. One lazily created
 * instance reads through an adapter bound to the shared main connection. Each write locks on the
 * main connection string, opens a private connection and wraps its one statement in a transaction.
 * Errors are logged and turned into a null table or a false result.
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
    public class MultiChannelAlarm
    {
        private static MultiChannelAlarm _Instance;
        /// <summary>
        /// Created on first access. The private constructor makes this the only instance.
        /// </summary>
        public static MultiChannelAlarm Instance { get { if (_Instance == null)_Instance = new MultiChannelAlarm(); return _Instance; } }

        /// <summary>
        /// Serves reads only. It is bound to SQLiteDatabase.Connection in the constructor.
        /// </summary>
        private MultiChannelAlarmTableAdapter adapter = null;
        private MultiChannelAlarm()
        {
            adapter = new MultiChannelAlarmTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
        }
        /// <summary>
        /// Filters by both RecordID and channelName through GetDataBy1. Returns null when the query
        /// throws.
        /// </summary>
        public NewDataSet.MultiChannelAlarmDataTable GetDataByChannelInfoID(string RecordID, string channelName)
        {
            try
            {
                return adapter.GetDataBy1(RecordID, channelName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// Removes the rows for RecordID in a single transaction. It returns false after logging if
        /// opening, deleting or committing fails.
        /// </summary>
        public bool Delete(string RecordID)
        {
            try
            {
                // All writes in this class hold this lock from opening the connection to
                // committing. The using block releases it on every exit path.
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    using (SQLiteConnection conn = new SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
                    {
                        conn.Open();
                        SQLiteTransaction tran = conn.BeginTransaction();
                        try
                        {
                            // This local adapter hides the read-only field so the statement runs
                            // on the private connection that owns tran.
                            MultiChannelAlarmTableAdapter adapter = new MultiChannelAlarmTableAdapter();
                            adapter.Connection = conn;
                            adapter.DeleteQuery(RecordID);
                            tran.Commit();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            // Rethrown after rollback so that the outer catch can log the error
                            // and return false.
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
        /// Adds one limit row for moduleName. Missing limits become 0, and upValid and downValid
        /// are stored as True or False text next to them.
        /// </summary>
        public bool Insert(string moduleName, double? up, double? down, string unit, string RecordID, bool upValid, bool downValid)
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
                            MultiChannelAlarmTableAdapter adapter = new MultiChannelAlarmTableAdapter();
                            adapter.Connection = conn;

                            if (up == null)
                            {
                                up = 0;
                            }
                            if (down == null)
                            {
                                down = 0;
                            }
                            // Casting NaN or an out-of-range double to decimal throws. The catch
                            // then rolls back and the method reports false.
                            adapter.InsertQuery(moduleName, (decimal)up, (decimal)down,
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
