/*
 * Keeps application settings as name/value rows in the SystemSet table. A SubClass column
 * separates plain string values from Base64 text of binary-serialized objects. The single instance
 * loads every ValueType row once into an in-memory table. The string indexer and typed properties
 * read and edit that table, and changes reach the database only when Save runs. Objects bypass
 * this cache: GetObject and SaveObject query and update the database by name on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using Selbera.Comm.Devices.DPC2;
using BrareLia.Base;
using System.Data.SQLite;
using Selbera.Comm.Devices.DPG2;
using System.IO;
using Selbera.Domain;
using Selbera.Domain.DataProcessing;

namespace BrareLia.DataAccess
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class SystemSet
    {
        /// <summary>
        /// Cache of the ValueType rows. It stays null if loading failed, in which case reads return
        /// empty strings, writes are logged and dropped, and Count is 0.
        /// </summary>
        private BrareLiaDataSet.SystemSetDataTable systemSetDataTable = null;
        private SystemSetTableAdapter adapter = null;
        private SystemSet()
        {
            try
            {
                adapter = new SystemSetTableAdapter();
                adapter.Connection = SQLiteDatabase.Instance.Connection;
                // Only ValueType rows are loaded. SubClass is matched as the enum member's name
                // text.
                systemSetDataTable =
                    adapter.GetDataBySubClass(SubClassType.ValueType.ToString());
            }
            catch (Exception ex)
            {
                systemSetDataTable = null;
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Stored in the SubClass column through ToString(), so the column holds Object or
        /// ValueType rather than 0 or 1.
        /// </summary>
        public enum SubClassType
        {
            Object = 0,
            ValueType = 1
        }

        static SystemSet _Instance = null;
        #region 常规属性

        /// <summary>
        /// 实例
        /// </summary>
        public static SystemSet Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new SystemSet();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// 获取或设置-是否询问同步仪器记录
        /// 默认没有选中
        /// </summary>
        public bool IsAskSyncDeviceRec
        {
            get
            {
                // A missing key reads as an empty string, so an unset setting is false. Comparing
                // upper-cased text accepts True, true or TRUE.
                return this["IsAskSyncDeviceRec"].ToUpper().Equals("TRUE");
            }
            set
            {
                this["IsAskSyncDeviceRec"] = value ? bool.TrueString : bool.FalseString;
            }
        }
        /// <summary>
        /// 获取或设置-同步仪器记录
        /// </summary>
        public bool IsSyncDeviceRec
        {
            get
            {
                // Stored under the key SyncDeviceRec, which differs from the property name.
                return this["SyncDeviceRec"].ToUpper().Equals("TRUE");
            }
            set
            {
                this["SyncDeviceRec"] = value ? bool.TrueString : bool.FalseString;
            }
        }
        /// <summary>
        /// 记录仪样式类型
        /// </summary>
        public DataLoggerType LoggerType
        {
            get
            {
                // The indexer never returns null, so a missing key is treated like any value other
                // than the one tested. For example, a temperature flag of true with an atmosphere
                // flag of false gives AtmPressureOnly. A temperature flag of true with no
                // atmosphere key gives Basic. No temperature key with an atmosphere flag of False
                // gives Full.
                if (this["IsTemperatureHidden"] != null && this["IsTemperatureHidden"].ToUpper() == "TRUE")
                {
                    if (this["IsAtmHidden"] != null && this["IsAtmHidden"].ToUpper() == "FALSE")
                        return DataLoggerType.AtmPressureOnly;
                    else
                        return DataLoggerType.Basic;
                }
                else
                {
                    // Only an explicit FALSE shows atmospheric pressure. A missing or other
                    // IsAtmHidden value falls through to NoAtmPressure.
                    if (this["IsAtmHidden"] != null && this["IsAtmHidden"].ToUpper() == "FALSE")
                        return DataLoggerType.Full;
                    else
                        return DataLoggerType.NoAtmPressure;
                }
            }
        }
        /// <summary>
        /// Counts only the cached ValueType rows. It is 0 when the load failed.
        /// </summary>
        public int Count
        {
            get
            {
                if (systemSetDataTable != null)
                {
                    return systemSetDataTable.Count;
                }
                return 0;
            }
        }
        /// <summary>
        /// 以键获取或设置对象
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string this[string key]
        {
            get
            {
                try
                {
                    // SingleOrDefault throws when two rows share a name, and so does a null cache.
                    // The catch logs the error and the getter returns an empty string, as for a
                    // missing key.
                    BrareLiaDataSet.SystemSetRow row =
                        systemSetDataTable.SingleOrDefault(p => p.Name == key);
                    if (row != null && !row.IsValueNull())
                    {
                        return row.Value;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                return string.Empty;
            }
            // Edits the cached row, or adds a new ValueType row for an unknown key. Nothing is
            // persisted until Save.
            set
            {
                try
                {
                    BrareLiaDataSet.SystemSetRow row =
                        systemSetDataTable.SingleOrDefault(p => p.Name == key);
                    if (row != null)
                    {
                        row.Value = value;
                    }
                    else
                    {
                        row = systemSetDataTable.NewSystemSetRow();
                        row.Name = key;
                        row.Value = value;
                        row.SubClass = SubClassType.ValueType.ToString();

                        systemSetDataTable.AddSystemSetRow(row);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }

        #endregion

        #region 对象的序列化及反序列化
        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object GetObject(string key, Type type)
        {
            // Reads from the database on every call rather than from the cache. It returns null
            // when no Object row exists. Base64 or deserialization errors are not caught here and
            // reach the caller.
            BrareLiaDataSet.SystemSetDataTable table = adapter.GetDataByName(key, SubClassType.Object.ToString());
            if (table != null && table.Rows.Count > 0)
            {
                string filePath = DataConverter.ObjectToString(table.Rows[0]["Value"]);
                byte[] buffer = Convert.FromBase64String(filePath);
                MemoryStream stream = new MemoryStream(buffer);
                return SerializerFactory.BinaryDeserialize(type, stream);
            }
            return null;
        }

        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="key"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool SaveObject(string key, object obj)
        {
            try
            {
                SystemSetTableAdapter a = new SystemSetTableAdapter();
                // Uses a fresh adapter on the shared main connection, so it does not touch the
                // cached value table.
                a.Connection = SQLiteDatabase.Instance.Connection;
                MemoryStream stream = SerializerFactory.BinarySerialize(obj);
                if (stream == null)
                {
                    return false;
                }
                //序列化对象的流
                Byte[] buffer = stream.GetBuffer();
                string cvString = Convert.ToBase64String(buffer);


                // The row for this key is updated in place if it exists. Otherwise a new Object
                // row is added, and Update writes whichever change was made.
                BrareLiaDataSet.SystemSetDataTable tbl = a.GetDataByName(key, SubClassType.Object.ToString());

                List<BrareLiaDataSet.SystemSetRow> q =
                    tbl.Select(p => (p.Name == key) ? p : null).ToList();
                if (q != null && q.Count > 0)
                {
                    q[0].Value = cvString;
                }
                else
                {
                    tbl.AddSystemSetRow(key, cvString, SubClassType.Object.ToString());
                }

                a.Update(tbl);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }


        /// <summary>
        /// Writes all pending inserts and edits of the cached table in one transaction on the
        /// shared connection. Because it returns true only when Update affects at least one row, a
        /// save with no pending changes reports false.
        /// </summary>
        public bool Save()
        {
            bool ret = false;
            adapter.Connection = SQLiteDatabase.Instance.Connection;
            // The transaction is begun before Update so that every row change commits or rolls
            // back together. A failed rollback is logged on its own.
            SQLiteTransaction tranction = adapter.Connection.BeginTransaction();
            try
            {
                ret = adapter.Update(systemSetDataTable) > 0;
                tranction.Commit();
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
                try
                {
                    tranction.Rollback();
                }
                catch (System.Exception exIn)
                {
                    LogWrapper.Exception(exIn);
                }
            }
            return ret;
        }
        #endregion
    }
}
