/*
 * Stores network device entries in SQLite through an adapter from the DataSet typed dataset on the
 * shared connection. Each entry holds an IP, a first port, an optional end port and an enabled
 * flag. The reads, Insert and UpdateTable log exceptions and return null or false. Delete parses
 * the string ID to a long and removes that row in its own transaction under the write lock.
 * UpdateByID passes straight through: its exceptions reach the caller, and its result is the
 * affected-row count.
 */
using System;

namespace BrareLia.DataAccess
{
    public class NetDeviceConfig
    {
        private static NetDeviceConfig _Instance;
        /// <summary>
        /// Shared by every method except Delete, which builds its own adapter on a dedicated
        /// connection.
        /// </summary>
        private DataSetTableAdapters.NetDeviceConfigTableAdapter adapter = null;

        public static NetDeviceConfig Instance
        {
            get
            {
                // Created on the first read of Instance and reused afterwards.
                if (NetDeviceConfig._Instance == null)
                    NetDeviceConfig._Instance = new NetDeviceConfig();
                return NetDeviceConfig._Instance;
            }
        }

        private NetDeviceConfig()
        {
            this.adapter = new DataSetTableAdapters.NetDeviceConfigTableAdapter();
            this.adapter.Connection = SQLiteDatabase.Instance.Connection;
        }

        /// <summary>
        /// Looks up entries by numeric ID. On any exception it logs and returns null.
        /// </summary>
        public BrareLia.DataAccess.DataSet.NetDeviceConfigDataTable GetDataByID(long ID)
        {
            try
            {
                return this.adapter.GetDataByID(ID);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// The ID arrives as a string and is parsed inside the transaction's try. Non-numeric text
        /// such as "abc" therefore throws, the transaction is rolled back, the error is logged and
        /// the method returns false.
        /// </summary>
        public bool Delete(string ID)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    using (System.Data.SQLite.SQLiteConnection sqLiteConnection = new System.Data.SQLite.SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
                    {
                        sqLiteConnection.Open();
                        System.Data.SQLite.SQLiteTransaction sqLiteTransaction = sqLiteConnection.BeginTransaction();
                        try
                        {
                            // A fresh adapter is attached to the dedicated connection so that the
                            // delete runs within the transaction.
                            DataSetTableAdapters.NetDeviceConfigTableAdapter deviceConfigTableAdapter = new DataSetTableAdapters.NetDeviceConfigTableAdapter();
                            deviceConfigTableAdapter.Connection = sqLiteConnection;
                            deviceConfigTableAdapter.DeleteByID(long.Parse(ID));
                            sqLiteTransaction.Commit();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            sqLiteTransaction.Rollback();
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
        /// Returns every entry, or null after logging an error.
        /// </summary>
        public BrareLia.DataAccess.DataSet.NetDeviceConfigDataTable GetTable()
        {
            try
            {
                return this.adapter.GetAllData();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when the insert reports exactly one affected row. A null EndPort is
        /// passed to the adapter unchanged.
        /// </summary>
        public bool Insert(string IP, int firstPort, int? EndPort, bool Enabled)
        {
            try
            {
                return this.adapter.Insert(IP, firstPort, EndPort, Enabled) == 1;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes every pending change in the given table in one call: added, modified and deleted
        /// rows. The row count is ignored, so true only means that nothing threw.
        /// </summary>
        public bool UpdateTable(BrareLia.DataAccess.DataSet.NetDeviceConfigDataTable newtable)
        {
            try
            {
                this.adapter.Update(newtable);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Has no try/catch, so adapter errors propagate to the caller. The ports are passed as
        /// strings, and the return value is the number of rows updated.
        /// </summary>
        public int UpdateByID(string iP, string firstPort, string endPort, bool enabled, long netID)
        {
            return this.adapter.UpdateByID(iP, firstPort, endPort, enabled, netID);
        }
    }
}
