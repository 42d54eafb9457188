/*
 * Upgrades a SQLite database from SQL script files in which each line is one statement.
 * ScriptUpgrade first calls IsNeedUpgrade, which makes sure the T_DBVersions table exists, reads
 * the stored version and compares it with the version in the last script's name. StartUpgrade then
 * runs every script newer than the database, each in its own transaction, and writes that script's
 * version into T_DBVersions before committing. ScriptUpgradeLogIIW is a separate path: it runs one
 * given script when the LogIIRecord table lacks an IsUpload column. A version is the text after
 * the first underscore of a file name, and versions are compared as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Data.SQLite;

namespace BrareLia.DBUpgrade
{
    public class DBUpgradeService
    {
        #region SQLite 数据库强制性升级函数

        /// <summary>
        /// 记录表已有IsUpload字段时不升级，否则执行指定脚本
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="dbName"></param>
        /// <param name="targetPath">LogIIUpgrade.sql</param>
        /// <returns></returns>
        public static bool ScriptUpgradeLogIIW(IDbConnection conn, string dbName, string targetPath)
        {
            // The column check is case sensitive. It also opens the connection, which
            // ExecuteSpecifiedScript then uses without opening it again.
            if (IsExistField(conn, "LogIIRecord", "IsUpload", true))
            {
                return true;
            }
            return ExecuteSpecifiedScript(conn, dbName, targetPath);
        }

        /// <summary>
        /// 按脚本目录中的脚本升级数据库
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="dbName"></param>
        /// <param name="targetPath">脚本路径</param>
        /// <returns></returns>
        public static bool ScriptUpgrade(IDbConnection conn, string dbName, string targetPath)
        {
            // A false result covers both "up to date" and "cannot check" (missing folder, null
            // connection, version table failure, no scripts), and every one of these reports
            // success.
            if (!IsNeedUpgrade(conn, dbName, targetPath))
            {
                return true;
            }

            return StartUpgrade(conn, dbName, targetPath);
        }

        /// <summary>
        /// 判断数据库是否需要升级
        /// </summary>
        /// <param name="conn">数据库连接</param>
        /// <param name="dbName">数据库名称</param>
        /// <param name="targetPath">脚本所在路径</param>
        /// <returns></returns>
        private static bool IsNeedUpgrade(IDbConnection conn, string dbName, string targetPath)
        {
            DirectoryInfo ScriptInfo = new DirectoryInfo(targetPath);
            if (!ScriptInfo.Exists)
            {
                return false;
            }

            if (conn == null)
            {
                return false;
            }

            if (!CheckDBVersionTable(conn))
            {
                return false;
            }

            string dbVersion = GetDBVersion(conn);

            // Only .sql files in the folder itself whose names start with dbName are considered.
            string searchPattern = string.Format("{0}*.sql", dbName);
            FileInfo[] scriptFiles = ScriptInfo.GetFiles(searchPattern, SearchOption.TopDirectoryOnly);
            if (scriptFiles==null || scriptFiles.Length==0)
            {
                return false;
            }
            scriptFiles = FileSort(scriptFiles);

            // After sorting by name, the last file is taken as the newest script.
            string newScriptVersion = Path.GetFileNameWithoutExtension(scriptFiles[scriptFiles.Length - 1].FullName).ToLower();

            // Takes the text after the first underscore of the lowercased name, so "LogII_1.0.2"
            // gives "1.0.2". With no underscore, or one at the end, version stays "". Any
            // non-empty database version compares greater than "", so no upgrade is signalled.
            int index = newScriptVersion.IndexOf("_");
            string version = "";
            if (index > 0 && index < newScriptVersion.Length - 1)
                version = newScriptVersion.Substring(index + 1);

            // An empty stored version means the database was never versioned, and it always needs
            // upgrading. The comparison is on strings, so "1.10.0" sorts before "1.9.0".
            if (dbVersion == "" || dbVersion.CompareTo(version) < 0)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 公共函数

        /// <summary>
        /// 通过读取表结构来判断某一列是否存在
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private static bool IsExistField(IDbConnection conn, string tableName, string fieldName, bool isCaseSensitive)
        {
            if (conn == null)
            {
                return false;
            }

            if (!OpenConnection(conn))
            {
                return false;
            }

            String str = "Pragma Table_Info(" + tableName + ")";

            SQLiteCommand cmd = new SQLiteCommand(str, (SQLiteConnection)conn);
            using (SQLiteDataReader dr = cmd.ExecuteReader(CommandBehavior.KeyInfo))
            {
                while (dr.Read())
                {
                    string readFieldName = isCaseSensitive ? dr["Name"].ToString() : dr["Name"].ToString().ToUpper();
                    // In the case-insensitive mode, both names are uppercased before the exact
                    // comparison.
                    fieldName = isCaseSensitive ? fieldName : fieldName.ToUpper();
                    if (fieldName.Equals(readFieldName))
                    {
                        return true;
                    }
                }
                return false;
            }

        }

        /// <summary>
        /// 开始进行升级操作
        /// </summary>
        /// <param name="conn">数据库连接</param>
        /// <param name="dbName">数据库名称</param>
        /// <param name="targetPath">脚本所在目录</param>
        /// <returns>升级成功，返回true，否则返回false</returns>
        private static bool StartUpgrade(IDbConnection conn, string dbName, string targetPath)
        {
            string searchPattern = string.Format("{0}*.sql", dbName);
            DirectoryInfo ScriptInfo = new DirectoryInfo(targetPath);
            FileInfo[] scriptFiles = ScriptInfo.GetFiles(searchPattern, SearchOption.TopDirectoryOnly);
            if (scriptFiles == null || scriptFiles.Length == 0)
            {
                return true;
            }
            FileInfo[] fileInfoName = FileSort(scriptFiles);

            // OpenConnection closes and reopens the connection, so it has to run here, before any
            // transaction begins.
            if (!OpenConnection(conn))
            {
                return false;
            }

            // Lowercased to match the lowercased script versions and the lowercase value that
            // UpdateDBVersion stores.
            string dbVersion = GetDBVersion(conn).ToLower();//1.0.0
            int dbVersionIndex = -1;
            //遍历查找当前数据库版本比哪个数据脚本版本新
            for (int i = 0; i < fileInfoName.Length; i++)
            {
                string newScriptVersion = Path.GetFileNameWithoutExtension(fileInfoName[i].FullName).ToLower();//LogII_1.0.0.sql;

                int index = newScriptVersion.IndexOf("_");
                string version = "";
                if (index > 0 && index < newScriptVersion.Length - 1)
                    version = newScriptVersion.Substring(index + 1);

                // Scripts are in name order, so the first one newer than the database marks where
                // the run starts. Example: a database at 1.0.1 with scripts 1.0.0, 1.0.1, 1.0.2
                // and 1.1.0 starts at index 2 and runs 1.0.2, then 1.1.0.
                if (dbVersion == "" || dbVersion.CompareTo(version) < 0)
                {
                    dbVersionIndex = i;//这里会找到第一个小于脚本版本的数据库版本
                    break;
                }
            }
            //数据库版本超过脚本文件，不需要更新
            if (dbVersionIndex < 0)
            {
                return true;
            }

            IDbTransaction trans = null;
            string errorSql = "";
            string scriptName = "";
            try
            {
                //可能从某个数据库版本开始一直到最新需要升级几次，那么该循环可以达到依次升级到最新版本
                for (int i = dbVersionIndex; i < fileInfoName.Length; i++)
                {
                    scriptName = fileInfoName[i].FullName;
                    string file = Path.GetFileNameWithoutExtension(scriptName);
                    int fileIndex = file.IndexOf("_");
                    string version = "";
                    if (fileIndex > 0 && fileIndex < file.Length - 1)
                        version = file.Substring(fileIndex + 1);//得到最新的版本号

                    // Each script gets its own transaction, so a failure rolls back only the
                    // script in progress; scripts committed earlier stay applied.
                    trans = conn.BeginTransaction();
                    using (StreamReader sr = new StreamReader(fileInfoName[i].FullName, Encoding.GetEncoding("GBK")))//GBK
                    {
                        errorSql = sr.ReadLine();
                        // An empty first line skips the file without committing; its transaction
                        // is rolled back before the next iteration begins a new one.
                        if (string.IsNullOrEmpty(errorSql))
                        {
                            trans.Rollback();
                            continue;
                        }
                        // Statements run one per line until the first empty line or the end of the
                        // file, so lines after a blank line are not executed.
                        while (!string.IsNullOrEmpty(errorSql))
                        {
                            ExecuteSql(trans, errorSql);
                            errorSql = sr.ReadLine();
                        }
                    }
                    // The commit follows only a successful write of the version row, so a script's
                    // changes and its new version number are committed together.
                    if (UpdateDBVersion(conn, version))
                    {
                        trans.Commit();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    // The inner catch absorbs a failing rollback, for instance when
                    // BeginTransaction itself threw on the first script and trans is still null.
                    trans.Rollback();
                }
                catch { }
                LogWrapper.Exception(ex);
                // errorSql holds the last line read, which is the failing statement when
                // ExecuteSql threw; it is logged together with the script's file name.
                LogWrapper.Exception(new Exception(Path.GetFileName(scriptName) + "\r\n" + errorSql));
                return false;
            }
        }

        /// <summary>
        /// 执行特定的脚本
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="dbName"></param>
        /// <param name="scriptFileName"></param>
        /// <returns></returns>
        private static bool ExecuteSpecifiedScript(IDbConnection conn, string dbName, string scriptFileName)
        {
            IDbTransaction trans = null;
            try
            {
                // Relies on conn already being open; on the ScriptUpgradeLogIIW path, IsExistField
                // opened it.
                trans = conn.BeginTransaction();
                using (StreamReader sr = new StreamReader(scriptFileName, Encoding.GetEncoding("GBK")))
                {
                    string errorSql = sr.ReadLine();
                    // An empty first line counts as a failed script: nothing runs and false is
                    // returned.
                    if (string.IsNullOrEmpty(errorSql))
                    {
                        trans.Rollback();
                        return false;
                    }
                    while (!string.IsNullOrEmpty(errorSql))
                    {
                        ExecuteSql(trans, errorSql);
                        errorSql = sr.ReadLine();
                    }
                }
                trans.Commit();
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                trans.Rollback();
                return false;
            }
        }

        /// <summary>
        /// 执行单条语句
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="sql"></param>
        private static void ExecuteSql(IDbTransaction trans, string sql)
        {
            IDbCommand cmd = trans.Connection.CreateCommand();
            // Assigning the transaction makes the statement run as part of the script's
            // transaction.
            cmd.Transaction = trans;
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// 验证版本信息是否存在，不存在则创建
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        private static bool CheckDBVersionTable(IDbConnection conn)
        {
            try
            {
                if (!OpenConnection(conn))
                {
                    return false;
                }

                IDbCommand cmd = conn.CreateCommand();
                // sqlite_master lists the schema objects of the main database, so the count is 0
                // or 1 for the version table's name.
                cmd.CommandText = string.Format("Select count(*) From MAIN.[sqlite_master] m where m.type='table' and tbl_name='{0}'", DBVersionTableName);//查看数据库版本是否存在此表
                object objResult = cmd.ExecuteScalar();
                if (objResult != null)
                {
                    int count = 0;
                    if (int.TryParse(objResult.ToString(), out count) && count > 0)
                    {
                        return true;
                    }
                    // A missing table is created with two text columns. GetDBVersion then finds no
                    // row and returns "", which makes every script run.
                    string sql = string.Format("CREATE TABLE {0} (Name text,Value text)", DBVersionTableName);
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();//不存在，因此首先创建数据库版本表
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 文件排序
        /// </summary>
        /// <param name="scriptFileInfo"></param>
        /// <returns></returns>
        private static FileInfo[] FileSort(FileInfo[] scriptFileInfo)
        {
            try
            {
                List<FileInfo> fileInfoName = new List<FileInfo>();
                fileInfoName.AddRange(scriptFileInfo);
                // FileComparer orders by file name as strings, so "LogII_1.0.10.sql" comes before
                // "LogII_1.0.9.sql". The last element is the highest name, not necessarily the
                // highest version number.
                fileInfoName.Sort(new FileComparer());
                return fileInfoName.ToArray();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                // If sorting throws, the exception is logged and the unsorted input is returned.
                return scriptFileInfo;
            }

        }

        /// <summary>
        /// 打开数据库连接
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        private static bool OpenConnection(IDbConnection conn)
        {
            try
            {
                // Closing first lets callers use this whether or not the connection is already
                // open. Closing also discards any pending transaction, which is why callers open
                // before BeginTransaction.
                conn.Close();
                conn.Open();
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 获取当前数据库版本号
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        private static string GetDBVersion(IDbConnection conn)
        {
            string sqlStr = string.Format("SELECT Value FROM {0} WHERE Name='Version'", DBVersionTableName);//1.0.0
            try
            {
                IDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = sqlStr;
                // ExecuteScalar gives null when no Version row exists, and a NULL value comes back
                // as DBNull, whose ToString is "". Both cases therefore read as an unversioned
                // database.
                object currentDBVersion = cmd.ExecuteScalar();
                if (currentDBVersion != null)
                    return currentDBVersion.ToString();
                return "";
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return "";
            }
        }

        /// <summary>
        /// 更改数据库版本
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        private static bool UpdateDBVersion(IDbConnection conn, string version)
        {
            version = version.ToLower();
            bool isInsert = true;//true代表sql 做添加操作
            string sql = "";
            IDbCommand cmd = conn.CreateCommand();

            sql = string.Format("SELECT COUNT(*) FROM {0} WHERE Name='Version'", DBVersionTableName);
            cmd.CommandText = sql;

            // This query runs outside the try, so its exceptions reach the caller; a count that
            // fails to parse leaves isInsert true.
            object objResult = cmd.ExecuteScalar();
            try
            {
                if (objResult != null)
                {
                    int count = int.Parse(objResult.ToString());
                    if (count > 0)
                        isInsert = false;//false代表sql 做更新操作
                }
            }
            catch { }

            // An existing Version row is updated and a missing one inserted, so repeated upgrades
            // do not add rows.
            if (!isInsert)
                sql = string.Format("UPDATE {0} SET Value=@Version where Name='Version'", DBVersionTableName);
            else
                sql = string.Format("INSERT INTO {0} (Name,Value) VALUES('Version',@Version)", DBVersionTableName);

            // The version is passed as the @Version parameter, and the same command object then
            // runs the new statement text.
            IDbDataParameter versionParam = cmd.CreateParameter();
            versionParam.ParameterName = "@Version";
            versionParam.Value = version;
            cmd.Parameters.Add(versionParam);
           
            int result = 0;
            try
            {
                cmd.CommandText = sql;
                result = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Rethrowing sends the failure on to StartUpgrade's catch, which rolls back the
                // current script's transaction.
                throw ex;
            }
            // True when at least one row changed; StartUpgrade commits only in that case.
            return result > 0;
        }
        #region 变量成员

        /// <summary>
        /// Names the table that holds the Name='Version' row; every version query above uses it.
        /// </summary>
        private static string DBVersionTableName = "T_DBVersions";

        #endregion

        #endregion
    }

    public class FileComparer : IComparer<FileInfo>
    {
        public int Compare(FileInfo x, FileInfo y)
        {
            // string.CompareTo is culture-sensitive and compares the whole name, extension
            // included.
            return x.Name.CompareTo(y.Name);
        }
    }
}
