/*
 * Holds the SQLite connection strings and three long-lived connections as one process-wide
 * instance. Connection and Connection3 open the main database file, and Connection2 opens the
 * second file. Initilize must run before any connection getter, because ConnectionString and
 * ConnectionString2 stay null until then. Each getter reuses its static connection, or creates or
 * reopens it when it is missing, closed or broken, and all three getters share one semaphore. The
 * data-access classes above read through Connection and open their own write connections from
 * ConnectionString.
 */
using System;
using System.Data.SQLite;
using System.Threading;
using Selbera.Comm.Devices.DPG2;
using Selbera.Comm.Devices.DPC2;
using BrareLia.Base;
using Selbera.Domain;
using System.Data;

namespace BrareLia.DataAccess
{
    /// <summary>
    /// SQLite数据库操作类
    /// </summary>
    public class SQLiteDatabase
    {
        /// <summary>
        /// Read when the instance is constructed. Changing it later through DBFileName only affects
        /// ConnectionString after Initilize runs again.
        /// </summary>
        string DB_SQLITE_FILE = GlobalParameters.DatabaseFilePath;
        string DB_SQLITE_FILE2 = GlobalParameters.DatabaseFilePath2;
        static SQLiteDatabase _Instance = null;

        /// <summary>
        /// These are static and live for the process. Every getter hands out the same object, so
        /// callers share it rather than owning it.
        /// </summary>
        static SQLiteConnection _Connection = null;
        static SQLiteConnection _Connection2 = null;
        static SQLiteConnection _Connection3 = null;
        /// <summary>
        /// A single one-slot semaphore guards creation and reopening for all three connections.
        /// </summary>
        System.Threading.Semaphore loop = new System.Threading.Semaphore(1, 1);
        private SQLiteDatabase()
        {
        }

        /// <summary>
        /// VACUUM rebuilds the main database file to reclaim free pages. SQLite refuses it while a
        /// transaction is open on this connection.
        /// </summary>
        public void CompressDatabase()
        {
            using (SQLiteCommand cmd = Connection.CreateCommand())
            {
                cmd.CommandText = "VACUUM";
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds both connection strings from the file paths. It has to be called before the first
        /// connection getter, or the connections are created from null strings.
        /// </summary>
        public void Initilize()
        {
            ConnectionString = string.Format("data source={0}", DB_SQLITE_FILE);
            ConnectionString2 = string.Format("data source={0}", DB_SQLITE_FILE2);
        }
        public string ConnectionString { get; set; }
        public string ConnectionString2 { get; set; }
        /// <summary>
        /// Setting this does not rebuild ConnectionString. Call Initilize afterwards for the new
        /// file to take effect.
        /// </summary>
        public string DBFileName { get { return DB_SQLITE_FILE; } set { DB_SQLITE_FILE = value; } }
        public static SQLiteDatabase Instance
        {
            get
            {
                if (_Instance == null) _Instance = new SQLiteDatabase();
                return _Instance;
            }
        }

        /// <summary>
        /// 创建一个新的连接, 
        /// SQLiteConnection不是线程安全，在多线程的情况下谨用
        /// </summary>
        public SQLiteConnection Connection
        {
            get
            {
                // The state is checked first without the semaphore so that an already open
                // connection is returned without waiting.
                if (_Connection == null || _Connection.State == System.Data.ConnectionState.Broken
                    || _Connection.State == System.Data.ConnectionState.Closed)
                {
                    try
                    {
                        loop.WaitOne();
                        // A null connection is created and opened here. The second check below
                        // then finds it Open and skips.
                        if (_Connection == null)
                        {
                            _Connection = new SQLiteConnection(ConnectionString);
                            _Connection.Open();
                        }
                        // A closed or broken connection is closed to reset it and then reopened.
                        // For a closed one the Close is harmless.
                        if (_Connection.State == System.Data.ConnectionState.Broken || _Connection.State == System.Data.ConnectionState.Closed)
                        {
                            _Connection.Close();
                            _Connection.Open();
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                        // Logged here and rethrown so the caller still sees the failure. The
                        // finally block still releases the semaphore.
                        throw ex;
                    }
                    finally
                    {
                        loop.Release();
                    }
                }
                return _Connection;
            }
        }

        public SQLiteConnection Connection2
        {
            get
            {
                // Same double-checked reopen as Connection, but built from ConnectionString2, the
                // second database file.
                if (_Connection2 == null || _Connection2.State == System.Data.ConnectionState.Broken
                    || _Connection2.State == System.Data.ConnectionState.Closed)
                {
                    try
                    {
                        loop.WaitOne();
                        if (_Connection2 == null)
                        {
                            _Connection2 = new SQLiteConnection(ConnectionString2);
                            _Connection2.Open();
                        }
                        if (_Connection2.State == System.Data.ConnectionState.Broken || _Connection2.State == System.Data.ConnectionState.Closed)
                        {
                            _Connection2.Close();
                            _Connection2.Open();
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                        throw ex;
                    }
                    finally
                    {
                        loop.Release();
                    }
                }
                return _Connection2;
            }
        }

        public  SQLiteConnection Connection3
        {
            get
            {
                if (_Connection3 == null || _Connection3.State == System.Data.ConnectionState.Broken
                    || _Connection3.State == System.Data.ConnectionState.Closed)
                {
                    try
                    {
                        loop.WaitOne();
                        if (_Connection3 == null)
                        {
                            // A second connection with the same ConnectionString as
                            // Connection, so both open the main database file.
                            _Connection3 = new SQLiteConnection(ConnectionString);
                            _Connection3.Open();
                        }
                        if (_Connection3.State == System.Data.ConnectionState.Broken || _Connection3.State == System.Data.ConnectionState.Closed)
                        {
                            _Connection3.Close();
                            _Connection3.Open();
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                        throw ex;
                    }
                    finally
                    {
                        loop.Release();
                    }
                }
                return _Connection3;
            }
        }

        /// <summary>
        /// Loading the SystemSet instance on first use reads the settings through Connection. A
        /// failed load leaves Count at 0, so this returns false when the main database cannot be
        /// read or has no value settings.
        /// </summary>
        public bool Test()
        {
            return SystemSet.Instance.Count > 0;
        }

        
    }
}
