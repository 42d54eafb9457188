/*
 * Writes application log entries through NLog, either as one dated file per level under a per-user
 * company/product folder or as rows in a SQLite database. An Initialize overload must run first:
 * it builds the NLog configuration, stores the logger, enable flag, output type and log folder in
 * static fields, and may clear out old logs. The Trace, Debug, Info, Warn, Exception and Fatal
 * wrappers then write through that logger under one lock, and do nothing until set-up has
 * succeeded. ClearExpireDays and CutMassLogFile prune old or oversized logs afterwards, based on
 * the stored output type and folder.
 */
using System;
using System.Linq;
using System.Text;
using NLog;
using NLog.Config;
using NLog.Targets;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using System.Data;

namespace BrareLia
{
    public class LogWrapper
    {
        private static bool _DiagnosticsMode = false;
        public static bool DiagnosticsMode
        {
            get { return LogWrapper._DiagnosticsMode; }
            set { LogWrapper._DiagnosticsMode = value; }
        }

        public enum OutputType
        {
            None,
            File,
            Database
        }

        /// <summary>
        /// Shared by all the write methods; null until an Initialize overload succeeds, and reset
        /// to null at the start of the private overload.
        /// </summary>
        private static Logger logger = null;
        /// <summary>
        /// Every write method checks this together with the logger, so clearing it through Enable
        /// silences logging without discarding the configuration.
        /// </summary>
        private static bool enable = false;
        /// <summary>
        /// The write methods share this object, so concurrent calls reach the logger one at a time.
        /// </summary>
        private static object lockobj = new object();

        #region 获取ini文件内容数据
        /// <summary>
        /// ClearExpireDays reads this to decide between deleting files and deleting database rows;
        /// it stays None until an Initialize overload sets it.
        /// </summary>
        private static OutputType _OutputType = OutputType.None;
        // The Logs folder the last Initialize writes to; CutMassLogFile trims it.
        private static string _LogPath = null;

        /// <summary>
        /// Reads one key from an INI-style file; the private Initialize overload uses it to look up
        /// the Disable key in the NLog section of NLog.cfg in the current directory.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        #endregion


        #region 日志设置
        /// <summary>
        /// Each file entry begins with a line of asterisks and then lists time, level, Windows
        /// identity, process, thread, stack trace, call site and message on separate lines.
        /// </summary>
        private const string LOG_LAYOUT = "****************************************${newline}LogTime:${longdate}${newline}LogType:${level}${newline}ComputerInfo:${windows-identity}${newline}ProcessInfo:${processid} | ${processname}${newline}ThreadInfo:${threadid} | ${threadname}${newline}StackTrace:${stacktrace}${newline}CallSite:${callsite:className=True:fileName=True:includeSourcePath=False:methodName=True}${newline}Content:${message}";

        public static bool Enable
        {
            get { return LogWrapper.enable; }
            set { LogWrapper.enable = value; }
        }



        /// <summary>
        /// File output under the roaming ApplicationData folder; autoclear and days are passed on
        /// to control cleanup.
        /// </summary>
        public static void Initialize(
            string company, string product,
            LogLevel level, bool autoclear, int days)
        {
            Initialize(
                LogWrapper.OutputType.File, autoclear, days,
                company, product,
                level, true);
        }

        /// <summary>
        /// Same as the overload above, except that a false isApplicationDataLogs puts the Logs
        /// folder under LocalApplicationData.
        /// </summary>
        public static void Initialize(
            string company, string product,
            LogLevel level, bool autoclear, int days,
            bool isApplicationDataLogs)
        {
            Initialize(
                LogWrapper.OutputType.File, autoclear, days,
                company, product,
                level, isApplicationDataLogs);
        }

        /// <summary>
        /// Builds file targets under a caller-chosen logDir with optional archiving, and skips the
        /// NLog.cfg Disable check that the private overload makes. The logger name here comes from
        /// the executing assembly's full name.
        /// </summary>
        public static void Initialize(
            string company, string product, string logDir,
            LogLevel level,
            int maxArchiveFiles,
            int archiveAboveSize,
            FileArchivePeriod archivePeriod)
        {
            // Set before the configuration is built, so a failure part way through leaves logging
            // enabled while the logger is still null, and the write methods stay silent.
            enable = true;

            LogLevel[] levels = new LogLevel[]{
                LogLevel.Trace,
                LogLevel.Debug,
                LogLevel.Info,
                LogLevel.Warn,
                LogLevel.Error,
                LogLevel.Fatal
            };

            LoggingConfiguration config = new LoggingConfiguration();
            for (int j = 0; j < levels.Length; j++)
            {
                // A level gets its own target when it is at or above the requested minimum; with
                // Warn, only Warn, Error and Fatal files are created.
                if (level.CompareTo(levels[j]) <= 0)
                {
                    FileTarget target = new FileTarget();
                    target.Name = levels[j].Name;

                    // Each archive setting is applied only when given a positive value or a period
                    // other than None; otherwise the FileTarget default stays.
                    if (maxArchiveFiles > 0) target.MaxArchiveFiles = maxArchiveFiles;
                    if (archiveAboveSize > 0) target.ArchiveAboveSize = archiveAboveSize;
                    if (archivePeriod != FileArchivePeriod.None) target.ArchiveEvery = archivePeriod;

                    // The date is taken once at set-up, so every entry goes to
                    // Level_yyyy-MM-dd.log for the day Initialize ran, until it is called again.
                    target.FileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" +
                        company + "\\" + product + "\\" + logDir + "\\" +
                        levels[j].Name + "_" +
                        DateTime.Now.ToString("yyyy-MM-dd") + ".log";
                    target.Layout = LOG_LAYOUT;
                    config.AddTarget(levels[j].Name + "Log", target);
                    LoggingRule rule = new LoggingRule("*", target);
                    // The rule is enabled for this single level, so each event reaches only the
                    // file for its own level.
                    rule.EnableLoggingForLevel(levels[j]);
                    config.LoggingRules.Add(rule);
                }
            }
            // Events below the minimum are dropped globally as well, before any rule is consulted.
            LogManager.GlobalThreshold = level;
            LogManager.Configuration = config;
            logger = LogManager.GetLogger(Assembly.GetExecutingAssembly().FullName);



            string logPath;
            logPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" +
                company + "\\" + product + "\\" + logDir;
            // Cleanup uses a fixed 15 days on the logDir folder that the targets above write to.
            _OutputType = OutputType.File;
            _LogPath = logPath;
            ClearExpireDays(logPath, 15);
        }


        /// <summary>
        /// Cleanup runs only when autoclear is set; days sets the cleanup age.
        /// </summary>
        private static void Initialize(
            OutputType type, bool autoclear, int days,
            string company, string product,
            LogLevel level,
            bool isApplicationDataLogs)
        {
            // Any exception during set-up is caught below and leaves logging disabled.
            try
            {
                // Cleared first so that an early return or a failure leaves no logger from an
                // earlier call in use.
                logger = null;
                enable = false;

                _OutputType = type;
                // None means logging stays off; the output type is still stored, so
                // ClearExpireDays does nothing afterwards.
                if (_OutputType == OutputType.None)
                {
                    return;
                }

                StringBuilder outputBuilder = new StringBuilder(255);
                // Missing file or key yields the empty default; only the exact value 1 turns
                // logging off.
                int result = GetPrivateProfileString("NLog", "Disable", "", outputBuilder, 255, "./NLog.cfg");
                string Disable = outputBuilder.ToString();
                if (Disable.Equals("1"))
                {
                    enable = false;
                    return;
                }


                LoggingConfiguration config = new LoggingConfiguration();

                // Database output uses a single target and rule. The rule is opened at Trace, but
                // GlobalThreshold still drops events below the requested level.
                if (type == OutputType.Database)
                {
                    // Checked relative to the current directory; when the file is missing it is
                    // created from the embedded template.
                    if (!System.IO.File.Exists("Data/Logs.dat"))
                    {
                        //不存在Log数据库
                        CreateLogDB();
                    }

                    #region 增加数据库层次的日志输出功能
                    DatabaseTarget target = new DatabaseTarget();
                    target.DBProvider = "SQLITE";
                    target.Name = "Database";
                    target.ConnectionString = string.Format("data source={0}\\Data\\Logs.dat", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                    target.CommandText = "insert into applog(timestamp,loglevel,message,content) values(@timestamp,@loglevel,@message,@content)";
                    target.Parameters.Add(new DatabaseParameterInfo("@timestamp", "${longdate}"));
                    target.Parameters.Add(new DatabaseParameterInfo("@loglevel", "${level}"));
                    target.Parameters.Add(new DatabaseParameterInfo("@message", "${message}"));
                    // The content column holds the full diagnostic text plus exception type,
                    // method, message and stack trace; on an event with no exception those parts
                    // render empty.
                    target.Parameters.Add(new DatabaseParameterInfo("@content", "LogTime:${longdate}${newline}LogLevel:${level}${newline}ComputerInfo:${windows-identity}${newline}Process Info:${processid} | ${processname}${newline}Thread Info:${threadid} | ${threadname}${newline}CallStack:${stacktrace}${newline}CallSite:${callsite:className=True:fileName=True:includeSourcePath=False:methodName=True}${newline}Message:${message}${newline}=========${newline}ExceptionType:${exception:format=Type}${newline}Exception Method:${exception:format=Method}${newline}ExceptionMessage:${exception:format=Message}${newline}ExceptionStackTrace:${exception:format=StackTrace}"));
                    config.AddTarget("database", target);
                    LoggingRule rule = new LoggingRule("*", LogLevel.Trace, target);
                    config.LoggingRules.Add(rule);
                    #endregion
                }
                else
                {
                    #region 文件日志输出

                    //由于日志框架错误输出为trace级别的日志，配置的日志级别为warn，沒有添加对应的日志层次对象，
                    //所以此次再补一次层次的增加，
                    #region 设置日志输出层次
                    LogLevel[] levels = new LogLevel[]{
                LogLevel.Trace,
                LogLevel.Debug,
                LogLevel.Info,
                LogLevel.Warn,
                LogLevel.Error,
                LogLevel.Fatal
            };
                    for (int j = 0; j < levels.Length; j++)
                    {
                        if (level.CompareTo(levels[j]) <= 0)
                        {
                            FileTarget target = new FileTarget();
                            target.Name = levels[j].Name;
                            // This flag selects the roaming or local application-data root; the
                            // same choice sets logPath below, so cleanup targets the same folder
                            // the files go to.
                            if (isApplicationDataLogs)
                            {
                                target.FileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" +
                                                  company + "\\" + product + "\\Logs\\" +
                                                  levels[j].Name + "_" +
                                                  DateTime.Now.ToString("yyyy-MM-dd") + ".log";
                            }
                            else
                            {
                                target.FileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" +
                                                  company + "\\" + product + "\\Logs\\" +
                                                  levels[j].Name + "_" +
                                                  DateTime.Now.ToString("yyyy-MM-dd") + ".log";
                            }
                            target.Layout = LOG_LAYOUT;
                            config.AddTarget(levels[j].Name + "Log", target);
                            LoggingRule rule = new LoggingRule("*", target);
                            rule.EnableLoggingForLevel(levels[j]);
                            config.LoggingRules.Add(rule);
                        }
                    }
                    #endregion
                    #endregion
                }


                // As in the public overload, events below the minimum level are filtered globally.
                LogManager.GlobalThreshold = level;
                LogManager.Configuration = config;
                logger = LogManager.GetLogger("SELVENOLogger");
                // The flag is set only after the configuration is in place, so write methods stay
                // silent when set-up returns early.
                enable = true;

                // Database output still computes and stores this folder; ClearExpireDays ignores
                // it there because _OutputType is Database.
                string logPath = "";
                if (isApplicationDataLogs)
                {
                    logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                     company, product, "Logs");
                }
                else
                {
                    logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                                     company, product, "Logs");
                }
                _LogPath = logPath;
                // With autoclear false, old logs stay until ClearExpireDays is called directly.
                if (autoclear)
                    ClearExpireDays(logPath, days);

            }
            catch (Exception ex)
            {
                // Errors thrown before enable is set are written nowhere; later ones, such as a
                // failure in cleanup, still reach the logger before logging is turned off.
                LogWrapper.Exception(ex);
                enable = false;
            }
        }

        /// <summary>
        /// Each write method skips silently when set-up has not succeeded, and it locks so calls
        /// from several threads reach the logger one at a time.
        /// </summary>
        public static void Trace(string msg)
        {
            if (enable && logger != null)
            {
                lock (lockobj)
                {
                    logger.Trace(msg);
                }
            }
        }

        public static void Debug(string msg)
        {
            if (enable && logger != null)
            {
                lock (lockobj)
                {
                    logger.Debug(msg);
                }
            }
        }

        public static void Info(string msg)
        {
            if (enable && logger != null)
            {
                lock (lockobj)
                {
                    logger.Info(msg);
                }
            }
        }

        public static void Warn(string msg)
        {
            if (enable && logger != null)
            {
                lock (lockobj)
                {
                    logger.Warn(msg);
                }
            }
        }

        /// <summary>
        /// Walks the InnerException chain and writes one Error entry per exception; an outer
        /// exception wrapping one inner exception gives two entries.
        /// </summary>
        public static void Exception(Exception ex)
        {
            if (enable && logger != null)
            {
                lock (lockobj)
                {
                    Exception e = ex;
                    do
                    {
                        // The message joins the exception's Message, its StackTrace and the inner
                        // exception's ToString text; a null part adds nothing.
                        logger.Error(e, e.Message + e.StackTrace + e.InnerException, new object[0]);
                        e = e.InnerException;
                    } while (e != null);
                }
            }
        }

        /// <summary>
        /// Takes any object and passes it to NLog, which renders it as the Fatal message.
        /// </summary>
        public static void Fatal(object obj)
        {
            if (enable && logger != null)
            {
                lock (lockobj)
                {
                    logger.Fatal(obj);
                }
            }
        }

        #endregion


        #region 清除过期日志
        /// <summary>
        /// 清除超出天数的日志文件
        /// </summary>
        /// <param name="logDir"></param>
        /// <param name="days"></param>
        public static void ClearExpireDays(string logDir, int days)
        {
            // For file output this deletes *.log files whose name gives a date older than the
            // cut-off. For database output it deletes applog rows. Other output types do nothing.
            if (_OutputType == OutputType.File)
            {
                // The folder is created when it is missing, so a first run finds no files and
                // returns early.
                if (!Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);

                DirectoryInfo dir = new DirectoryInfo(logDir);
                FileInfo[] files = dir.GetFiles("*.log");
                if (files.Length == 0)
                    return;

                foreach (FileInfo file in files)
                {
                    string fileName = Path.GetFileNameWithoutExtension(file.FullName);
                    // Each level prefix is stripped so the remaining date can be parsed.
                    string day = fileName.Replace("Debug_", "");
                    day = day.Replace("Info_", "");
                    day = day.Replace("Error_", "");
                    day = day.Replace("Trace_", "");
                    day = day.Replace("Warn_", "");
                    day = day.Replace("Fatal_", "");
                    DateTime rqrq = DateTime.Now;
                    // File names that do not parse as a date after stripping are kept.
                    if (DateTime.TryParse(day, out rqrq))
                    {
                        // The date parses to midnight of that day. With days = 7, a file dated
                        // seven days ago is 7.4 days old at 10:00 today, which is more than 7, so
                        // it is deleted.
                        if ((DateTime.Now - rqrq).TotalDays > days)
                        {
                            try
                            {
                                // A file that cannot be deleted is logged and skipped; the loop
                                // goes on with the rest.
                                file.Delete();
                            }
                            catch (Exception ex)
                            {
                                LogWrapper.Exception(ex);
                            }
                        }
                    }
                }
            }
            else if (_OutputType == OutputType.Database)
            {
                try
                {
                    // The SQLite provider is loaded by file name from the current directory, so
                    // this code needs no compile-time reference to it.
                    Assembly assembly = Assembly.LoadFrom("System.Data.SQLite.dll");
                    Type connType = assembly.GetType("System.Data.SQLite.SQLiteConnection", true);
                    using (IDbConnection conn = (IDbConnection)Activator.CreateInstance(connType))
                    {
                        conn.ConnectionString = string.Format("data source={0}\\Data\\Logs.dat", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                        conn.Open();

                        IDbCommand sqlCmd = conn.CreateCommand();
                        sqlCmd.CommandText = "delete from applog where timestamp<@date";
                        IDbDataParameter param = sqlCmd.CreateParameter();
                        param.ParameterName = "@date";
                        param.DbType = DbType.DateTime;
                        // The cut-off is midnight today minus days - 1. With days = 7 it is
                        // midnight six days ago, and rows with an earlier timestamp are deleted.
                        param.Value = DateTime.Now.Date.AddDays((-days) + 1);

                        sqlCmd.Parameters.Add(param);
                        int del = sqlCmd.ExecuteNonQuery();
                    }


                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }
        #endregion

        #region 裁剪超出指定大小的日志文件
        /// <summary>
        /// 裁剪一半日志内容
        /// </summary>
        public static void CutMassLogFile(int sizeMB)
        {
            // This trims the Logs folder that the last Initialize writes to; before that, or when
            // the folder is gone, there is nothing to trim.
            if (_LogPath == null || !Directory.Exists(_LogPath))
                return;
            DirectoryInfo dir = new DirectoryInfo(_LogPath);
            FileInfo[] files = dir.GetFiles("*.log");

            if (files.Length == 0)
                return;

            foreach (FileInfo file in files)
            {
                // Whole megabytes are compared after integer division, so a 1.9 MB file counts as
                // 1 and is skipped when sizeMB is 2.
                if ((file.Length / 1024 / 1024) < sizeMB)
                {
                    continue;
                }

                string fileName = Path.GetFileNameWithoutExtension(file.FullName);
                // Each level prefix that Initialize writes is stripped so the remaining date can be
                // parsed; any other name fails the parse and is left alone.
                string day = fileName.Replace("Debug_", "");
                day = day.Replace("Info_", "");
                day = day.Replace("Error_", "");
                day = day.Replace("Trace_", "");
                day = day.Replace("Warn_", "");
                day = day.Replace("Fatal_", "");
                DateTime rqrq = DateTime.Now;
                if (DateTime.TryParse(day, out rqrq))
                {
                    // The kept half is first written to a new GUID-named file in the same folder,
                    // which then replaces the original.
                    string path = dir.FullName + "\\" + Guid.NewGuid().ToString() + ".log";

                    try
                    {
                        using (FileStream fs = new FileStream(file.FullName, FileMode.Open))
                        {
                            // Copying starts at the midpoint, so a 10 MB file keeps its last 5 MB.
                            // The kept part may start partway through an entry.
                            fs.Seek(fs.Length / 2, SeekOrigin.Begin);
                            using (FileStream newFS = new FileStream(path, FileMode.Create))
                            {
                                // The copy runs in 512 KB chunks until Read returns 0.
                                byte[] buffer = new byte[1024 * 512];
                                int len = fs.Read(buffer, 0, 1024 * 512);
                                while (len > 0)
                                {
                                    newFS.Write(buffer, 0, len);
                                    newFS.Flush();
                                    len = fs.Read(buffer, 0, 1024 * 512);
                                }
                            }
                        }
                        // The original is deleted only after both streams are closed. If this
                        // fails, the error is logged and the temporary copy stays in the folder.
                        file.Delete();
                        File.Move(path, file.FullName);
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
            }
        }
        #endregion



        #region 数据库支持
        /// <summary>
        /// Copies the database template embedded as a manifest resource to Data/Logs.dat under the
        /// current directory, overwriting any existing file. It returns false on any exception,
        /// including a missing resource.
        /// </summary>
        private static bool CreateLogDB()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();

                string name = "NLog.Logs.dat";
                Stream stream = assembly.GetManifestResourceStream(name);

                // The resource is read into one buffer sized from the stream length, so its size
                // must fit in an int.
                int length = (int)stream.Length;
                byte[] bytes = new byte[length];
                stream.Read(bytes, 0, length);

                if (!Directory.Exists("Data"))
                {
                    Directory.CreateDirectory("Data");
                }

                using (FileStream fs = new FileStream("Data/Logs.dat", FileMode.Create))
                {
                    fs.Write(bytes, 0, bytes.Length);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Reads OutputType from the NLog section of NLog.cfg without regard to case. File and
        /// database map to their members, and anything else, including a missing key, gives None.
        /// </summary>
        private static OutputType ReadOutputType()
        {
            StringBuilder outputBuilder = new StringBuilder(255);
            int result = GetPrivateProfileString("NLog", "OutputType", "", outputBuilder, 255, "./NLog.cfg");

            string OutputType = outputBuilder.ToString().ToLower();
            if (OutputType.Equals("file")) return LogWrapper.OutputType.File;
            else if (OutputType.Equals("database")) return LogWrapper.OutputType.Database;
            else return LogWrapper.OutputType.None;

        }
    }
}
