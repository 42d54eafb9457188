using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace BrareLia.DataAccess
{
    /// <summary>
    /// Copies into the target database the records, readings, channels, alarms, leak tests, units
    /// and device profiles of the source database that the target does not hold yet. Both files
    /// must have been upgraded with the same scripts. Integer row ids are given anew by the target.
    /// </summary>
    public class SqliteDataMerge
    {
        /// <summary>
        /// Table and the column that ties its rows to a record; a row is copied when its value in
        /// that column is not yet in the target table.
        /// </summary>
        private static readonly string[,] MergedTables =
        {
            { "LogIIRecord", "RecordID" }, { "LogIIPressure", "RecordID" }, { "LogIIHignSpeedPressure", "RecordID" },
            { "ADT760ChannelInfo", "RecordID" }, { "ADT760ChannelData", "ChannelInfoID" }, { "Alarm", "RecordID" },
            { "MultiChannelAlarm", "RecordID" }, { "LeakModel", "ID" }, { "LeakSetting", "LeakModel_ID" },
            { "LeakUUTInfo", "LeakModel_ID" }, { "LeakProgressData", "LeakModel_ID" }, { "LeakResultData", "LeakModel_ID" },
            { "LeakData", "LeakModel_ID" }, { "EngineeringUnit", "Name" }, { "DeviceProfile", "DeviceSN" }
        };

        private readonly string sourceFile;
        private readonly string targetFile;

        public SqliteDataMerge(string sourceFile, string targetFile)
        {
            this.sourceFile = sourceFile;
            this.targetFile = targetFile;
        }

        /// <summary>
        /// Runs in one transaction on the target; returns the number of rows copied.
        /// </summary>
        public int DataMerge()
        {
            int copied = 0;
            using (new SQLiteWriteLock(string.Format("data source={0}", targetFile)))
            using (SQLiteConnection conn = new SQLiteConnection(string.Format("data source={0}", targetFile)))
            {
                conn.Open();
                using (SQLiteCommand attach = new SQLiteCommand("ATTACH DATABASE @file AS src", conn))
                {
                    // SQLite opens the attached file by the name given, so the separators are the system's.
                    attach.Parameters.AddWithValue("@file", sourceFile.Replace('\\', Path.DirectorySeparatorChar));
                    attach.ExecuteNonQuery();
                }
                using (SQLiteTransaction tran = conn.BeginTransaction())
                {
                    for (int i = 0; i < MergedTables.GetLength(0); i++)
                    {
                        string table = MergedTables[i, 0], key = MergedTables[i, 1];
                        List<string> columns = CopiedColumns(conn, table);
                        if (columns.Count == 0) continue;
                        string list = "[" + string.Join("], [", columns) + "]";
                        string sql = string.Format("INSERT INTO main.[{0}] ({1}) SELECT {1} FROM src.[{0}] WHERE [{2}] NOT IN (SELECT [{2}] FROM main.[{0}] WHERE [{2}] IS NOT NULL)", table, list, key);
                        using (SQLiteCommand cmd = new SQLiteCommand(sql, conn, tran))
                        {
                            copied += cmd.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                }
                using (SQLiteCommand detach = new SQLiteCommand("DETACH DATABASE src", conn))
                {
                    detach.ExecuteNonQuery();
                }
            }
            return copied;
        }

        /// <summary>
        /// The target's columns that the source table also has, without an integer primary key;
        /// empty when either side lacks the table.
        /// </summary>
        private static List<string> CopiedColumns(SQLiteConnection conn, string table)
        {
            List<string> source = new List<string>();
            List<string> columns = new List<string>();
            using (SQLiteCommand cmd = new SQLiteCommand(string.Format("PRAGMA src.table_info([{0}])", table), conn))
            using (SQLiteDataReader dr = cmd.ExecuteReader())
            {
                while (dr.Read()) source.Add(dr["name"].ToString());
            }
            using (SQLiteCommand cmd = new SQLiteCommand(string.Format("PRAGMA main.table_info([{0}])", table), conn))
            using (SQLiteDataReader dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    bool integerKey = dr["pk"].ToString() != "0" && dr["type"].ToString().ToUpper() == "INTEGER";
                    if (!integerKey && source.Contains(dr["name"].ToString())) columns.Add(dr["name"].ToString());
                }
            }
            return columns;
        }
    }
}
