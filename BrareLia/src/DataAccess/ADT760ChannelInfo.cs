/*
 * Stores ADT760 channel definitions in SQLite, keyed to a record ID. Each definition holds a name,
 * unit, ID, serial number and lower and upper limits. The lookup and both Add overloads use one
 * adapter bound to the shared SQLiteDatabase connection. Reads return null after logging errors.
 * Adds build a one-row table and write it with adapter.Update under the SQLite write lock,
 * reporting success as a bool. Delete removes all channels of a record in its own transaction and
 * connection; a failure is rolled back, logged and returned as false.
 */
using System;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using System.Data.SQLite;

namespace BrareLia.DataAccess
{
    public class ADT760ChannelInfo
    {
        private static ADT760ChannelInfo _Instance;
        /// <summary>
        /// Created on the first read of Instance and reused on later reads.
        /// </summary>
        public static ADT760ChannelInfo Instance { get { if (_Instance == null) _Instance = new ADT760ChannelInfo(); return ADT760ChannelInfo._Instance; } }
        private ADT760ChannelInfoTableAdapter adapter = null;

        /// <summary>
        /// Public, unlike the constructors of the sibling data classes, so callers can also create
        /// separate instances, each with its own adapter on the shared connection.
        /// </summary>
        public ADT760ChannelInfo()
        {
            adapter = new ADT760ChannelInfoTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
        }

        /// <summary>
        /// Returns the channel rows that belong to one record. On any exception it logs and returns
        /// null, so an empty table and a failure look different to the caller.
        /// </summary>
        public BrareLiaDataSet.ADT760ChannelInfoDataTable GetDataByRecordID(string recordID)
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

        /// <summary>
        /// Maps all seven fields of the BizLogic channel onto a new Added row, which adapter.Update
        /// then inserts. It returns true whenever nothing throws, regardless of the row count
        /// Update reports.
        /// </summary>
        public bool Add(BizLogic.ADT760ChannelInfo channelInfo)
        {
            try
            {
                // The write lock covers the whole build-and-update, so this insert is serialized
                // with other writers that take the lock on the same connection string.
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    BrareLiaDataSet.ADT760ChannelInfoDataTable table = new BrareLiaDataSet.ADT760ChannelInfoDataTable();
                    BrareLiaDataSet.ADT760ChannelInfoRow row = table.NewADT760ChannelInfoRow();
                    row.ChannelName = channelInfo.ChannelName;
                    row.RecordID = channelInfo.RecordID;
                    row.Unit = channelInfo.Unit;
                    row.ID = channelInfo.ID;
                    row.Down = channelInfo.Down;
                    row.SN = channelInfo.SN;
                    row.Up = channelInfo.Up;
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

        /// <summary>
        /// Inserts one channel from raw values in the same way as the overload above. Down and Up
        /// are stored as doubles and sn as an int. A bad value for a typed column surfaces as an
        /// exception, which is logged and reported as false.
        /// </summary>
        public bool Add(string channelname, string recordid, string unit, string id, double down, int sn, double up)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    BrareLiaDataSet.ADT760ChannelInfoDataTable table = new BrareLiaDataSet.ADT760ChannelInfoDataTable();
                    BrareLiaDataSet.ADT760ChannelInfoRow row = table.NewADT760ChannelInfoRow();

                    row.ChannelName = channelname;
                    row.RecordID = recordid;
                    row.Unit = unit;
                    row.ID = id;
                    row.Down = down;
                    row.SN = sn;
                    row.Up = up;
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

        /// <summary>
        /// Removes every channel row tied to the given record ID in a single transaction, so a
        /// partial delete is never committed.
        /// </summary>
        public bool Delete(string RecordID)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    // A dedicated connection keeps the transaction separate from the shared
                    // connection that the other methods use; the using closes it on exit.
                    using (System.Data.SQLite.SQLiteConnection connection = new SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
                    {
                        connection.Open();
                        System.Data.SQLite.SQLiteTransaction transaction = connection.BeginTransaction();
                        try
                        {
                            // The delete runs through a fresh adapter attached to this connection
                            // so that it takes part in the transaction.
                            ADT760ChannelInfoTableAdapter tableAdapter = new ADT760ChannelInfoTableAdapter();
                            tableAdapter.Connection = connection;

                            tableAdapter.DeleteByRecordID(RecordID);

                            transaction.Commit();

                            return true;
                        }
                        catch (Exception ex)
                        {
                            // Rolls back and rethrows, so the outer catch logs the error and the
                            // caller receives false.
                            transaction.Rollback();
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
