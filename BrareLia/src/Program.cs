/*
 * Runs the desktop application's startup in a fixed order on the UI thread. The steps are global
 * exception logging and log files, a single-instance check through a named mutex, and moving
 * database and profile files into the per-user location. Then come language selection, restore of
 * a pending database copy, date and test settings for the main form, and database schema upgrades.
 * Last, licensing checks open the main window. Most steps catch and log their own errors and
 * return a flag that Main ignores. The mutex taken in ConfirmSignIn stays held while
 * Application.Run blocks inside CertificateSoftware and is released in that method's finally
 * block, which a restart through RebootSystem depends on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NLog;
using BrareLia.DBUpgrade;
using System.Threading;
using System.Reflection;
using BrareLia.Registeration;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.Base;
using BrareLia.Forms;
using BrareLia.Dpi;
using BrareLia.NetConn;
using BrareLia.IOComm;
using System.Linq;
using System.Data.SQLite;
using SystemEx.ICEZipLib;
using System.IO;

namespace BrareLia
{
    /// <summary>
    /// Startup sequence. Main ignores the results of the other steps. Only ConfirmSignIn,
    /// UpdateDatabase and CertificateSoftware can stop the start.
    /// </summary>
    static class Program
    {
        #region 委托、字段定义
        /// <summary>
        /// 更新状态栏信息。
        /// </summary>
        /// <param name="content">更新的信息。</param>
        public delegate void ShowStatusInfoDelegate(string content);
        #endregion

        #region 事件调试与扩展辅助
        //记录UI线程里的异常。
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Exceptions handled here are only logged, and the message loop keeps running.
            if (e.Exception != null)
            {
                LogWrapper.Exception(e.Exception);
            }
        }

        //用于记录除UI线程外的异常错误。
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject != null)
            {
                // ExceptionObject can be an object that is not an Exception; such objects are
                // skipped rather than logged.
                Exception err = e.ExceptionObject as Exception;
                if (err != null)
                {
                    LogWrapper.Exception(err);
                }
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 程序入口。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Runs first so that the rendering defaults are set before any window exists and
            // exceptions in every later step are logged.
            StartSoftware();
            InitializeLog();
            // A second running copy ends here, after showing a localized prompt.
            if (!ConfirmSignIn())
                return;
            // Seeds the profile file that InitializeLanguage, InitializeMainform and the later
            // checks read, so it has to come before them.
            MigrateDBAndConfig();
            InitializeLanguage();
            // Runs before UpdateDatabase opens the database, so the restored copy is the one that
            // gets initialized and upgraded.
            RecoverDatabase();

            InitializeMainform();

            // Only the exception handler and log setup run before the single-instance check, so a
            // second copy stops before touching any data.
            SetFilesNormalAttribute();
            // Its message boxes use the resources that InitializeLanguage localized earlier.
            if (!UpdateDatabase())
                return;
            // Does not return until the main window closes, because StartSystem calls
            // Application.Run inside it.
            if (!CertificateSoftware())
                return;
        }

        /// <summary>
        /// Acquired in ConfirmSignIn and released in the finally block of CertificateSoftware.
        /// </summary>
        public static Mutex mutex;

        /// <summary>
        /// 启动软件初始化.并设置出现未处理异常的方法。
        /// </summary>
        /// <returns></returns>
        static Boolean StartSoftware()
        {
            try
            {
                LogWrapper.Info("Start Run Telveria LogII......");
                // Both rendering settings must come before the first window is created;
                // SetCompatibleTextRenderingDefault throws otherwise.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Thread.CurrentThread.Name = "BrareLia";
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 初始化Log。
        /// </summary>
        /// <returns></returns>
        static Boolean InitializeLog()
        {
            try
            {
                LogWrapper.Info("Initialize Log......");
                LogLevel logLevel = LogLevel.Info;
                // Logs go under a directory built from the company and product directory names
                // plus Logs; messages below Info level are not written, and files are archived
                // daily.
                LogWrapper.Initialize(GlobalParameters.Instance.CompanyDirName, GlobalParameters.Instance.ClientProductDirName,
                    "Logs", logLevel, 10, 2 * 1024 * 1024, NLog.Targets.FileArchivePeriod.Day);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 有线和无线软件数据库包括相关文件合并处理
        /// </summary>
        /// <returns></returns>
        static Boolean MigrateDBAndConfig()
        {
            try
            {
                LogWrapper.Info("Deal with DataV2 DB file......");
                // Three cases for the main database. If it is absent here but present in the
                // wireless location, that file is copied and the wireless folder is archived and
                // renamed. If it is absent in both, the bundled DataV2.db3 is copied. If it is
                // present in both, both files are upgraded and merged.
                if (!File.Exists(GlobalParameters.DatabaseFilePath))
                {
                    if (File.Exists(GlobalParameters.DatabaseFilePathLogIIW))
                    {
                        LogWrapper.Info("Copy DataV2 database file from wireless database directory......");
                        File.Copy(GlobalParameters.DatabaseFilePathLogIIW, GlobalParameters.DatabaseFilePath, true);
                        ZipHelper zipHelper = new ZipHelper();
                        // The wireless roaming folder is zipped into LogIIW.Zip under the Telveria
                        // folder in AppData and then renamed with an _Ori suffix; Directory.Move
                        // throws if that _Ori folder already exists, which ends in the catch
                        // below.
                        zipHelper.Compress(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Telveria\LogIIW.Zip", "", GlobalParameters.SoftwareAppDataRoamingDirectoryPathLogIIW);
                        if (Directory.Exists(GlobalParameters.SoftwareAppDataRoamingDirectoryPathLogIIW))
                        {
                            Directory.Move(GlobalParameters.SoftwareAppDataRoamingDirectoryPathLogIIW, GlobalParameters.SoftwareAppDataRoamingDirectoryPathLogIIW + "_Ori");
                        }
                    }
                    else
                    {
                        LogWrapper.Info("Copy the DataV2 database file from the program startup directory......");
                        string databaseFilePathOriginal = string.Format(@"{0}\Data\DataV2.db3", Application.StartupPath);
                        File.Copy(databaseFilePathOriginal, GlobalParameters.DatabaseFilePath, true);
                    }
                }
                else if (File.Exists(GlobalParameters.DatabaseFilePathLogIIW))
                {
                    LogWrapper.Info("Migrate data from wireless table database to standard database file......");
                    SQLiteConnection connLogIIW = new SQLiteConnection(string.Format("data source={0}", GlobalParameters.DatabaseFilePathLogIIW));
                    // Both files are brought to the same schema before the merge; UpdateDB's
                    // result is not checked, so answering No to its prompt still leads on to the
                    // merge.
                    UpdateDB(connLogIIW);

                    SQLiteConnection connDataV2 = new SQLiteConnection(string.Format("data source={0}", GlobalParameters.DatabaseFilePath));
                    UpdateDB(connDataV2);

                    SqliteDataMerge sqliteDataMerge = new SqliteDataMerge(GlobalParameters.DatabaseFilePathLogIIW, GlobalParameters.DatabaseFilePath);
                    sqliteDataMerge.DataMerge();
                    try
                    {
                        // Close errors are ignored so that the archiving below still runs.
                        connLogIIW.Close();
                        connDataV2.Close();
                    }
                    catch
                    {

                    }

                    ZipHelper zipHelper = new ZipHelper();
                    zipHelper.Compress(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Telveria\LogIIW.Zip", "", GlobalParameters.SoftwareAppDataRoamingDirectoryPathLogIIW);
                    if (Directory.Exists(GlobalParameters.SoftwareAppDataRoamingDirectoryPathLogIIW))
                    {
                        Directory.Move(GlobalParameters.SoftwareAppDataRoamingDirectoryPathLogIIW, GlobalParameters.SoftwareAppDataRoamingDirectoryPathLogIIW + "_Ori");
                    }
                }

                LogWrapper.Info("Deal with VGModel database files......");
                // VGModel.db3 is copied from the installation only when missing; an existing file
                // is never replaced.
                if (!File.Exists(GlobalParameters.DatabaseFilePath2))
                {
                    string databaseFilePath = string.Format(@"{0}\Data\VGModel.db3", Application.StartupPath);
                    File.Copy(databaseFilePath, GlobalParameters.DatabaseFilePath2, true);
                }

                LogWrapper.Info("Deal with user profile......");
                // Runs only while the profile file does not exist. Each group copies one section
                // and key from an installation INI file into the same section and key of the
                // profile.
                if (!File.Exists(GlobalParameters.ProfileFilePath))
                {
                    // All three language keys come from the same Config\Langs\Lang.ini file.
                    string oldLanguageFilePath = string.Format(@"{0}\Config\Langs\Lang.ini", Application.StartupPath);
                    string defaultLanguage = Utilities.ReadINIValue(oldLanguageFilePath, "Langs", "Culture");

                    string oldLanguageSupportNameFilePath = string.Format(@"{0}\Config\Langs\Lang.ini", Application.StartupPath);
                    string SupportLanguageName = Utilities.ReadINIValue(oldLanguageSupportNameFilePath, "Langs", "SUPPORT_LANGUAGES_NAME");

                    string oldLanguageSupportTextFilePath = string.Format(@"{0}\Config\Langs\Lang.ini", Application.StartupPath);
                    string SupportLanguageText = Utilities.ReadINIValue(oldLanguageSupportTextFilePath, "Langs", "SUPPORT_LANGUAGES_TEXT");

                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "Langs", "Culture", defaultLanguage);
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "Langs", "SUPPORT_LANGUAGES_NAME", SupportLanguageName);
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "Langs", "SUPPORT_LANGUAGES_TEXT", SupportLanguageText);

                    string oldDefaultForceCheckRegisterFilePath = string.Format(@"{0}\Data\DeviceConfig.ini", Application.StartupPath);
                    string defaultForceCheckRegister = Utilities.ReadINIValue(oldDefaultForceCheckRegisterFilePath, "Test", "Enable");
                    // This Test/Enable value is what InitializeMainform later turns into
                    // MachineBase.TestState.
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "Test", "Enable", defaultForceCheckRegister);

                    string showAgainNoticeFilePath = string.Format(@"{0}\Common.ini", Application.StartupPath);
                    string showAgainNotice = Utilities.ReadINIValue(showAgainNoticeFilePath, "Welcome", "NoShowDialog");
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "Welcome", "NoShowDialog", showAgainNotice);

                    string gaugeMultipFilePath = Application.StartupPath + @"\common.ini";
                    string conversionFactor = Utilities.ReadINIValue(gaugeMultipFilePath, "GaugeProfile", "ConversionFactorMultiplying");
                    string minReadingFactor = Utilities.ReadINIValue(gaugeMultipFilePath, "GaugeProfile", "MinReadingMultiplyingFactor");
                    string maxReadingFactor = Utilities.ReadINIValue(gaugeMultipFilePath, "GaugeProfile", "MaxReadingMultiplyingFactor");
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeProfile", "ConversionFactorMultiplying", conversionFactor);
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeProfile", "MinReadingMultiplyingFactor", minReadingFactor);
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeProfile", "MaxReadingMultiplyingFactor", maxReadingFactor);

                    string dataPickerIntervalFilePath = Application.StartupPath + @"\Data\DeviceConfig.ini";
                    string dataPickerInterval = Utilities.ReadINIValue(dataPickerIntervalFilePath, "DataPicker", "LoggingIntervalFactor");
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DataPicker", "LoggingIntervalFactor", dataPickerInterval);

                    string zeroFunctionFilePath = Application.StartupPath + @"\ZeroConfig.ini";
                    string zeroFunction = Utilities.ReadINIValue(zeroFunctionFilePath, "ZeroFunction", "Zero");
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "ZeroFunction", "Zero", zeroFunction);

                    string templateStyleFilePath = string.Format(@"{0}\Data\TemplateStyle.ini", Application.StartupPath);
                    string templateStyle = Utilities.ReadINIValue(templateStyleFilePath, "TemplateStyle", "TemplateStyle");
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle", templateStyle);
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
        /// 初始化语言信息
        /// </summary>
        /// <returns></returns>
        static Boolean InitializeLanguage()
        {
            try
            {
                LogWrapper.Info("Initialize language resources......");
                // SetLang logs and swallows its own exceptions, so this step reports true in
                // practice.
                LangService.SetLang();
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 恢复数据库
        /// </summary>
        /// <returns></returns>
        static Boolean RecoverDatabase()
        {
            try
            {
                LogWrapper.Info("Check if the user recovery database file exists......");
                // A pending restore file is applied once at startup and then removed.
                if (File.Exists(frmDataManager.RecoveringDBFile))
                {
                    try
                    {
                        LogWrapper.Info("Restore database files......");
                        // Clearing attributes such as read-only lets the File.Delete in the
                        // finally block remove the file.
                        File.SetAttributes(frmDataManager.RecoveringDBFile, FileAttributes.Normal);
                        File.Copy(frmDataManager.RecoveringDBFile, SQLiteDatabase.Instance.DBFileName, true);
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                    finally
                    {
                        try
                        {
                            // Deleted even when the copy failed, so a failed restore is not
                            // attempted again on the next start.
                            File.Delete(frmDataManager.RecoveringDBFile);
                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Exception(ex);
                        }
                    }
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
        /// 准备初始化主窗体
        /// </summary>
        /// <returns></returns>
        static Boolean InitializeMainform()
        {
            try
            {
                LogWrapper.Info("Initialize the main page......");
                // Takes the short-date patterns of the current UI culture minus the first one that
                // spells the month by name; a list holding M/d/yyyy and dd-MMM-yy keeps only
                // M/d/yyyy.
                var shortDateFormatArray = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.GetAllDateTimePatterns('d').ToList();
                var monthSome = shortDateFormatArray.FirstOrDefault(x => x.Contains("MMM"));
                if (monthSome != null)
                {
                    // List.Remove drops only the first match, so a second pattern containing MMM
                    // would remain.
                    shortDateFormatArray.Remove(monthSome);
                }
                MainForm.SystemShortDateFormats = shortDateFormatArray.ToArray();
                MainForm.ShortDateFormat = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;

                // Reset first so that any failure below leaves test mode off.
                MachineBase.TestState = false;
                string value = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "Test", "Enable");
                // Only the exact string 1 enables test mode; values such as true or 01 do not.
                if (value.Equals("1"))
                {
                    MachineBase.TestState = true;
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
        /// 判定是否重复启动
        /// </summary>
        /// <returns></returns>
        static Boolean ConfirmSignIn()
        {
            try
            {
                LogWrapper.Info("Verify single sign-on......");
                // The name is the assembly's full name, which includes its version, so copies of
                // different versions do not block one another.
                mutex = new Mutex(false, Assembly.GetExecutingAssembly().FullName);
                // Waiting up to 500 ms lets a copy that is just shutting down, as after
                // RebootSystem, release the mutex before this one gives up.
                if (!mutex.WaitOne(500))
                {
                    // Language is initialized here because Main does it only after this check, and
                    // the prompt needs localized text.
                    InitializeLanguage();
                    MessageBox.Show(LangService.Resources["Program_MultiOpenPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                return true;
            }
            catch(Exception ex)
            {
                // Any failure, including AbandonedMutexException when a previous owner exited
                // without releasing the mutex, also stops the start.
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 设置文件普通属性
        /// </summary>
        /// <returns></returns>
        static Boolean SetFilesNormalAttribute()
        {
            try
            {
                LogWrapper.Info("Set document common properties......");
                if (File.Exists(GlobalParameters.DatabaseFilePath))
                {
                    // FileAttributes.Normal clears every other attribute, such as read-only or
                    // hidden, before UpdateDatabase opens the database.
                    File.SetAttributes(GlobalParameters.DatabaseFilePath, FileAttributes.Normal);
                }
                return true;
            }
            catch(Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <returns></returns>
        static Boolean UpdateDatabase()
        {
            // Nothing here is wrapped in try/catch, so an exception leaves Main and is logged only
            // by the AppDomain handler.
            LogWrapper.Info("Database initialization......");
            SQLiteDatabase.Instance.Initilize();
            if (!SQLiteDatabase.Instance.Test())
            {
                //任何可能的数据库尝试修复措施都已否定，只好结束程序运行！
                MessageBox.Show(LangService.Resources["Program_DBErrorPrompt."], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Error);

                //强制结束软件
                return false;
            }

            //检查SQL脚本更新
            LogWrapper.Info("Update database......");
            // A failed script upgrade leaves the choice to the user: Yes continues with the
            // current schema, No ends the start.
            if (!DBUpgradeService.ScriptUpgrade(SQLiteDatabase.Instance.Connection, "DataV2", Application.StartupPath + @"\Config\SQLScripts"))
            {
                if (MessageBox.Show(LangService.Resources["Program_DBUpdateFailed "], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                {
                    return false;
                }
            }

            LogWrapper.Info("Determine whether the upgrade field of LogII Wireless exists, add it if it does not exist (execute script 0)......");
            // A failure of this script stops the start without any message.
            if (!DBUpgradeService.ScriptUpgradeLogIIW(SQLiteDatabase.Instance.Connection, "DataV2", Application.StartupPath + @"\Config\SQLScripts\DataV2_001.00.000.sql"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 校验软件
        /// </summary>
        /// <returns></returns>
        static Boolean CertificateSoftware()
        {
            try
            {
                // Reset before any branch runs, and cleared again whenever validation succeeds.
                GlobalParameters.TrailDemoDaysLeft = "";

                DeployVersionEnum deployVersion = SoftwareService.GetDeployVersion();
                LogWrapper.Info("Database initialization......");
                NetDeviceHelper.LoadProfile();
                LogWrapper.Info("Check whether it is mandatory to check for updates......Verify that the software is legal......");

                // Demo always opens the main form after a notice. TrialDemo opens it as Release
                // when Validate succeeds, and otherwise as a trial only while IsAllowed is true.
                // Release needs both the profile flag and Validate, and InValid stops with an
                // error. A path that skips StartSystem still returns true, so Main simply ends.
                switch (deployVersion)
                {
                    case DeployVersionEnum.Demo:
                        LogWrapper.Info("Start the software with the Demo version......");
                        MessageBox.Show(LangService.Resources["Program_SalesDemo"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        StartSystem(deployVersion);
                        break;
                    case DeployVersionEnum.TrialDemo:
                        LogWrapper.Info("Start the software with the TrialDemo version......");
                        if (!TrialDemoService.IsAllowed())
                        {
                            // With the trial over, only a successful validation starts the
                            // software; otherwise no window opens.
                            if (SoftwareService.Validate())
                            {
                                // Writes the same flag that IsForceCheckRegester reads on Release
                                // starts.
                                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "IsForceCheckRegester", "Enable", "1");
                                GlobalParameters.TrailDemoDaysLeft = string.Empty;
                                StartSystem(DeployVersionEnum.Release);
                            }
                        }
                        else if (SoftwareService.Validate())
                        {
                            Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "IsForceCheckRegester", "Enable", "1");
                            GlobalParameters.TrailDemoDaysLeft = string.Empty;
                            StartSystem(DeployVersionEnum.Release);
                        }
                        else
                        {
                            StartSystem(deployVersion);
                        }
                        break;
                    case DeployVersionEnum.Release:
                        LogWrapper.Info("Start the software with the official version......");
                        // The && short-circuits: Validate runs only when the profile flag is 1,
                        // and if either check fails no window opens.
                        if (IsForceCheckRegester() && SoftwareService.Validate())
                        {
                            GlobalParameters.TrailDemoDaysLeft = string.Empty;
                            StartSystem(deployVersion);
                        }
                        break;
                    case DeployVersionEnum.InValid:
                        LogWrapper.Info("Start the software with the InValid version......");
                        MessageBox.Show(LangService.Resources["Program_DeployVersionError"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
            finally
            {
                LogWrapper.Info("Stop Telveria LogII......");
                // Runs after Application.Run in StartSystem has returned, so the mutex is held for
                // the whole session, and a restarted copy can acquire it only from this point.
                mutex.ReleaseMutex();
            }
        }

        static Boolean IsForceCheckRegester()
        {
            // Same exact-match rule as the Test flag: only the string 1 counts as enabled.
            string value = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "IsForceCheckRegester", "Enable");
            if (value.Equals("1"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Applies the same two upgrade steps as UpdateDatabase to a caller's connection;
        /// MigrateDBAndConfig uses it on both files before merging, with the same DataV2 label and
        /// script folder for each.
        /// </summary>
        static Boolean UpdateDB(SQLiteConnection conn)
        {
            //检查SQL脚本更新
            if (!DBUpgradeService.ScriptUpgrade(conn, "DataV2", Application.StartupPath + @"\Config\SQLScripts"))
            {
                if (MessageBox.Show(LangService.Resources["Program_DBUpdateFailed "], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                {
                    return false;
                }
            }

            if (!DBUpgradeService.ScriptUpgradeLogIIW(conn, "DataV2", Application.StartupPath + @"\Config\SQLScripts\DataV2_001.00.000.sql"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 起动系统。
        /// </summary>
        /// <param name="deployVersion"></param>
        static Boolean StartSystem(DeployVersionEnum deployVersion)
        {
            try
            {
                //程序启动时，检测DPI并修复
                LogWrapper.Info("Start the system......");
                // The DPI check is skipped when the profile's IsShowDPI/NoShowDPI value is exactly
                // 1.
                if (!Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "IsShowDPI", "NoShowDPI").Equals("1"))
                {
                    // True means a restart was requested, so the main window is not opened in this
                    // process.
                    if (CheckDPI())
                    {
                        return false;
                    }
                }
                MainForm form = new MainForm(deployVersion);
                form.RebootSystem += new MainForm.RebootSystemDelegate(mainForm_RebootSystem);
                // Blocks until the main form closes; only then do StartSystem and
                // CertificateSoftware return.
                Application.Run(form);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        static bool CheckDPI()
        {
            //检查软件运行时的DPI和当前系统时的DPI是否匹配
            LogWrapper.Info("Detect and repair DPI......");
            try
            {
                // Showing and closing a throwaway form creates a real window handle before the DPI
                // settings are read.
                Form tempForm = new Form();
                tempForm.Visible = false;
                tempForm.Show();
                tempForm.Close();

                BrareLia.Dpi.DpiHelper dpiHelper = BrareLia.Dpi.DpiHelper.GetCurrentDpiSettings();
                
                //创建DPI调节窗体
                if(dpiHelper.Dpi.Max() != 100)
                {
                    frmDPICheck frmDpi = new frmDPICheck(dpiHelper);
                    if (frmDpi.ShowDialog() == DialogResult.Yes)
                    {
                        // Application.Restart starts a new instance and shuts this one down;
                        // returning true keeps StartSystem from opening the main form.
                        Application.Restart();
                        return true;
                    }
                }
                
                
            }
            catch (Exception ex)
            {
                // Errors are logged and treated as no restart, so startup continues.
                LogWrapper.Exception(ex);
            }
            
            return false;
        }

        static void mainForm_RebootSystem(Form mainForm)
        {
            try
            {
                // Closing the main form ends Application.Run, which lets CertificateSoftware
                // release the mutex.
                mainForm.Close();
                // The new process's ConfirmSignIn waits up to 500 ms for that release; if it takes
                // longer, the new copy shows the multiple-instance prompt and exits.
                System.Diagnostics.Process.Start(System.IO.Path.Combine(Application.StartupPath, "LogII.exe"));
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion
    }
}
