/*
 * Stores ADT760 channel readings in SQLite through one table adapter that is bound to the shared
 * SQLiteDatabase connection. The lookup passes straight through that adapter; on any exception it
 * logs and returns null. Both Add overloads build a one-row table and write it with adapter.Update
 * while holding an SQLiteWriteLock keyed by the connection string. Delete opens its own connection
 * and transaction for a bulk delete by channel info ID. On failure it rolls back, logs the error
 * and returns false.
 */
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using BrareLia.BizLogic;
using System;
using System.Data.SQLite;

namespace BrareLia.DataAccess
{
    public class ADT760ChannelData
    {
        private static ADT760ChannelData _Instance;
        /// <summary>
        /// Created on first access and reused afterwards, so every caller goes through the one
        /// adapter held below.
        /// </summary>
        public static ADT760ChannelData Instance { get { if (_Instance == null) _Instance = new ADT760ChannelData(); return ADT760ChannelData._Instance; } }
        /// <summary>
        /// Bound once in the constructor and used by the lookup and both Add overloads; Delete
        /// builds its own adapter instead.
        /// </summary>
        private ADT760ChannelDataTableAdapter adapter = null;

        /// <summary>
        /// Private, so the class can only be obtained through Instance.
        /// </summary>
        private ADT760ChannelData()
        {
            adapter = new ADT760ChannelDataTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
        }


        /// <summary>
        /// Returns every row whose ChannelInfoID matches. On any exception it logs and returns
        /// null, so callers must handle null as well as an empty table.
        /// </summary>
        public BrareLiaDataSet.ADT760ChannelDataDataTable GetDataByChannelInfoID(string channelInfoID)
        {
            try
            {
                return adapter.GetDataByChannelInfoID(channelInfoID);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// Copies the three business fields into a new row of a fresh, detached table. Because the
        /// row is in Added state, adapter.Update inserts it. The method returns true as soon as
        /// Update finishes without throwing, whatever row count it reports.
        /// </summary>
        public bool Add(BizLogic.ADT760ChannelData channelData)
        {
            try
            {
                // The lock spans building the row and writing it, so this insert does not overlap
                // other writers that take the same lock on this connection string.
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    BrareLiaDataSet.ADT760ChannelDataDataTable table = new BrareLiaDataSet.ADT760ChannelDataDataTable();
                    BrareLiaDataSet.ADT760ChannelDataRow row = table.NewADT760ChannelDataRow();
                    row.ChannelInfoID = channelData.ChannelInfoID;
                    row.ChannelValue = channelData.ChannelValue;
                    row.CollectTime = channelData.CollectTime;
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
        /// Performs the same single-row insert as the overload above, taking the values directly
        /// instead of from a BizLogic object.
        /// </summary>
        public bool Add(string channelInfoID, double value, DateTime dateTime)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    BrareLiaDataSet.ADT760ChannelDataDataTable table = new BrareLiaDataSet.ADT760ChannelDataDataTable();
                    BrareLiaDataSet.ADT760ChannelDataRow row = table.NewADT760ChannelDataRow();
                    row.ChannelInfoID = channelInfoID;
                    row.ChannelValue = value;
                    row.CollectTime = dateTime;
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
        /// Removes every data row for the given channel info ID inside a transaction on a dedicated
        /// connection, not on the shared adapter's connection.
        /// </summary>
        public bool Delete(string ChannelInfoID)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    // This connection limits the transaction to this one delete. The using closes
                    // it once the method leaves the block, whether by return or by exception.
                    using (System.Data.SQLite.SQLiteConnection connection = new SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
                    {
                        connection.Open();
                        System.Data.SQLite.SQLiteTransaction transaction = connection.BeginTransaction();
                        try
                        {
                            // A short-lived adapter is pointed at the new connection so that its
                            // delete command runs inside the transaction opened above.
                            ADT760ChannelDataTableAdapter tableAdapter = new ADT760ChannelDataTableAdapter();
                            tableAdapter.Connection = connection;

                            tableAdapter.DeleteByChannelInfoID(ChannelInfoID);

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
