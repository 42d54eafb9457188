/*
 * Copies every file under an update folder onto the matching path under an application folder,
 * backing up each file it overwrites as a ".temp" copy and appending a report to
 * update\Report.txt. On an unexpected error it deletes the newly copied files and restores the
 * backups. SetUpdateFile checks both folders, gathers the file list through GetUpdateFiles and
 * GetFiles, which share the static list mList, and passes it to Update. GlobalParameters is a
 * lazily created singleton plus static members supplying per-user paths, display switches, chart
 * axes and network timing values read from Profile.ini.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BrareLia.Base
{
    public class FileCover
    {
        /// <summary>
        /// Accumulator shared by GetFiles and GetUpdateFiles. GetFiles only appends to it, so
        /// entries left by a direct GetFiles call are included in the next GetUpdateFiles result.
        /// Being static, one list serves all callers.
        /// </summary>
        private static ArrayList mList = new ArrayList();
        /// <summary>
        /// Report folder name wrapped in backslashes so it can be appended directly to a folder
        /// path.
        /// </summary>
        private const string UPDATE = "\\update\\";
        

        public FileCover()
        {

        }

        internal static bool SetUpdateFile(string gSourceDir, string gTargetDir)
        {
            string sourceDir = gSourceDir + "\\";
            string targetDir = gTargetDir + "\\";
            if (!Directory.Exists(sourceDir) || !Directory.Exists(targetDir))
            {
                return false;
            }

            //获得更新的文件列表
            string[] files = GetUpdateFiles(sourceDir);
            bool updateResult = Update(files, sourceDir, targetDir);
            return updateResult;
        }

        /// <summary>
        /// Fills mList from the folder tree, copies it to an array and clears the list so the next
        /// call starts empty. An empty tree gives an empty array, which Update treats as failure.
        /// </summary>
        public static string[] GetUpdateFiles(string gUpdatePath)
        {
            GetFiles(gUpdatePath);

            mList.TrimToSize();
            string[] files = new string[mList.Count];
            mList.CopyTo(files, 0);
            mList.Clear();

            return files;
        }

        /// <summary>
        /// Depth-first: files of the deepest subfolders are appended before those of their parents,
        /// and the files directly in gPath come last. A missing gPath throws, as
        /// Directory.GetDirectories does.
        /// </summary>
        public static void GetFiles(string gPath)
        {
            string[] dirs = Directory.GetDirectories(gPath);
            foreach (string dir in dirs)
            {
                GetFiles(dir);
            }

            mList.AddRange(Directory.GetFiles(gPath));
        }

        /// <summary>
        /// Clears only the read-only flag and keeps the other attributes; a missing file is
        /// ignored. Update calls this before backing up and overwriting a target, because File.Copy
        /// cannot overwrite a read-only destination.
        /// </summary>
        public static void RemoveReadonly(string gFile)
        {
            FileInfo fileInfo = new FileInfo(gFile);
            if (fileInfo.Exists)
            {
                fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
            }
            fileInfo = null;
        }

        /// <summary>
        /// 升级覆盖
        /// </summary>
        /// <param name="gFiles">要覆盖升级的文件</param>
        /// <param name="gSourcePath">升级文件的路径</param>
        /// <param name="gTargetPath">源程序的路径</param>
        /// <returns></returns>
        private static bool Update(string[] gFiles, string gSourcePath, string gTargetPath)
        {
            // Returns false when there is nothing to copy, before the report folder or log is
            // touched. Otherwise it returns true once the loop ends, even if some files failed
            // with an access error. Only a different exception inside the loop, or a failure
            // opening the report, leads to rollback and false.
            if (gFiles.Length == 0)
            {
                return false;
            }

            // The report file lives in this folder, so it must exist before the StreamWriter opens
            // it.
            if (!Directory.Exists(gTargetPath + UPDATE))
            {
                Directory.CreateDirectory(gTargetPath + UPDATE);
            }

            string filePath = string.Empty;
            StreamWriter sw = null;

            //升级失败，需要回退到原来的文件
            string[] CopyedFiles = new string[gFiles.Length];
            // Both arrays are sized to the file count and filled from index 0 by their own
            // counters, so unused slots stay null and the cleanup loops skip them. CopyedFiles
            // holds targets written so far, ReplacedFiles the ".temp" backups made so far.
            string[] ReplacedFiles = new string[gFiles.Length];

            

            try
            {
                // Opened in append mode, so each run adds a new section to the same Report.txt
                // instead of replacing earlier runs.
                sw = new StreamWriter(gTargetPath + "\\update\\Report.txt", true, System.Text.Encoding.UTF8);
                sw.WriteLine("====================================\n");
                sw.WriteLine("============Upgrade Start============\n");
                sw.WriteLine("====================================\n");
                sw.WriteLine(string.Format("==Time:{0}\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                sw.WriteLine("==Upgrade Log:\n\n");

                int copyedCount = 0;
                int replacedCount = 0;

                foreach (string file in gFiles)
                {
                    try
                    {
                        // Maps the source path into the target tree by replacing the source folder
                        // prefix. filePath is declared outside the loop so the access-error
                        // message can name the file being processed.
                        filePath = file.Replace(gSourcePath, gTargetPath);
                         
                        //如果文件存在，添加后缀名“.temp”
                        if (File.Exists(filePath))
                        {
                            // An existing target is made writable and copied to "<name>.temp",
                            // overwriting any older backup, so it can be restored if a later step
                            // throws. The backup is recorded before the new file is copied.
                            RemoveReadonly(filePath);
                            File.Copy(filePath, filePath + ".temp", true);
                            ReplacedFiles[replacedCount] = filePath + ".temp";
                            replacedCount++;
                        }

                        //如果目录不存在，就创建目录
                        if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                        {
                            // Creates any missing folders between the target root and the file,
                            // since File.Copy does not create them.
                            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                        }

                        //复制更新文件
                        File.Copy(file, filePath, true);
                        // Recorded only after File.Copy succeeds, so rollback deletes only files
                        // this run actually wrote.
                        CopyedFiles[copyedCount] = filePath;
                        copyedCount++;

                        sw.WriteLine(string.Format("=={0}\t\tUpgrade success.\n\n", filePath));
                    }
                    catch (UnauthorizedAccessException uae)
                    {
                        // An access error on one file is logged and the loop moves on to the next
                        // file without rollback. A backup already made for this file stays in
                        // ReplacedFiles and is deleted with the others after the loop.
                        sw.WriteLine(string.Format("=={0}\t\tUpgrade fail.\n{1}\n",filePath,uae.Message));
                    }
                }

                //如果成功，删除替换过的文件
                foreach (string replacedFile in ReplacedFiles)
                    if (replacedFile != null)
                        File.Delete(replacedFile);
                sw.WriteLine("====================================\n");
                sw.WriteLine("============Upgrade End===============\n");
                sw.WriteLine("====================================\n\n\n");

                sw.Flush();
                sw.Close();
                sw = null;
                return true;
            }
            catch (Exception exc)
            {
                // The writer is null when opening the report itself failed, hence the
                // null-conditional calls in this block; in that case both arrays are still empty
                // and nothing is rolled back.
                sw?.WriteLine(exc.Message + "\n");

                //失败，删除已经复制的文件
                foreach (string CopyFile in CopyedFiles)
                    if (CopyFile != null)
                        File.Delete(CopyFile);

                //失败，恢复回去已经替换的文件
                foreach (string replacedFile in ReplacedFiles)
                    if (replacedFile != null)
                    {
                        try
                        {
                            // Copied files are deleted first, so each original name is free when
                            // its backup is moved back. The original name is the backup path cut
                            // at its last dot: "a.dll.temp" becomes "a.dll". If the move throws,
                            // the backup is deleted instead.
                            File.Move(replacedFile, replacedFile.Substring(0, replacedFile.LastIndexOf(".")));
                        }
                        catch
                        {
                            File.Delete(replacedFile);
                        }
                        
                    }

                sw?.WriteLine("====================================\n");
                sw?.WriteLine("============Upgrade End===============\n");
                sw?.WriteLine("====================================\n\n\n");
                sw?.Flush();
                sw?.Close();
                sw = null;
                return false;
            }            
        }
    }


    /// <summary>
    /// 程序中全局变量
    /// </summary>
    public class GlobalParameters
    {
        private string _ClientDataBasePath;
        /// <summary>
        /// Created on first access and reused afterwards. Only the customization names,
        /// IsDisableUpdate, the two folder names and ClientDataBasePath belong to the instance;
        /// every other member is static.
        /// </summary>
        public static GlobalParameters Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new GlobalParameters();
                }
                return _Instance;
            }
        }
        private static GlobalParameters _Instance = null;

        public string CustomizeSoftwareFullName
        {
            get;
            set;
        }
        public string CustomizeCompanyFullName
        {
            get;
            set;
        }
        public bool IsDisableUpdate
        {
            get;
            set;
        }

        public static  bool IsNeedFhowAllDate = false;
        public static string TrailDemoDaysLeft = "";
        public static int TrailDemoDefaultDays = 30;
        /// <summary>
        /// These tool paths are computed once, from the application's startup folder, when the
        /// class is first used.
        /// </summary>
        public static string ExcelToPDFToolexePath = Application.StartupPath + "\\Tool\\ExcelToPDF\\ExcelToPDF.exe";
        public static string PDFcomponentPath = Application.StartupPath + "\\Tool\\Component\\SaveAsPDFandXPS.exe";
        public static string T02TipsPath = Application.StartupPath + "\\Tool\\T02\\T02_Tips.exe";
        public static bool AutoStartT02Tip = false;

        public string ClientProductDirName
        {
            get
            {
                return "Telveria LogII";
            }
        }
        public string CompanyDirName
        {
            get
            {
                return "Telveria";
            }
        }
        /// <summary>
        /// 数据库存储位置，有些程序可能要改存放位置
        /// </summary>
        public string ClientDataBasePath
        {
            get
            {
                // Built lazily from the local, non-roaming application data folder plus the
                // company and product folder names. Assigning null or an empty string makes the
                // next read rebuild this default. Unlike the roaming-folder getters, this one does
                // not create the folder.
                if (string.IsNullOrEmpty(_ClientDataBasePath))
                {
                    string path = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    _ClientDataBasePath = string.Format("{0}\\{1}\\{2}", path, CompanyDirName, ClientProductDirName);
                }
                return _ClientDataBasePath;
            }
            set
            {
                _ClientDataBasePath = value;
            }
        }

        /// <summary>
        /// 获取标题信息
        /// </summary>
        public static string AssemblyTitle
        {
            get
            {
                // Uses the executing assembly's title attribute when it is present and non-empty,
                // otherwise the assembly file name without extension, taken from its CodeBase.
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    System.Reflection.AssemblyTitleAttribute titleAttribute = (System.Reflection.AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// 获取版本信息
        /// </summary>
        public static Version AssemblyVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            }
        }
        public static string SoftwareAppDataRoamingDirectoryPath
        {
            get
            {
                // Creates the roaming folder on every read when it is missing, so the file paths
                // built on it below can be written without a separate folder check. Path.Combine
                // nests the product folder inside the company folder.
                string appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Telveria", "Telveria LogII"); //这样写可以保证是公司目录
                if (!Directory.Exists(appDataPath))
                {
                    Directory.CreateDirectory(appDataPath);
                }
                return appDataPath;
            }
        }

        public static string SoftwareAppDataRoamingDirectoryPathLogIIW
        {
            get
            {
                // Same pattern as SoftwareAppDataRoamingDirectoryPath but for a separate sibling
                // product folder; DatabaseFilePathLogIIW builds on it.
                string appDataPath = string.Format("{0}\\Telveria\\Telveria LogII Wireless", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)); //这样写可以保证是公司目录
                if (!Directory.Exists(appDataPath))
                {
                    Directory.CreateDirectory(appDataPath);
                }
                return appDataPath;
            }
        }
        /// <summary>
        /// 放在AppData\Roaming下，以便防止程序复制到win7下时出现权限不够问题。
        /// </summary>
        public static string ProfileFilePath
        {
            get
            {
                return string.Format("{0}\\Profile.ini", SoftwareAppDataRoamingDirectoryPath);
            }
        }

        public static string AlarmFilePath
        {
            get
            {
                return string.Format("{0}\\AlarmInfo.ini", SoftwareAppDataRoamingDirectoryPath);
            }
        }

        public static string BLEFilePath
        {
            get
            {
                return string.Format("{0}\\Bluetooth.Json", SoftwareAppDataRoamingDirectoryPath);
            }
        }
 
        public static bool IsShowTimeSpan
        {
            get
            {
                // True only when the system setting IsDateTimeStyle and the DateTimeStyle/TimeSpan
                // entry of the alarm INI file both read "true", ignoring case. IsShowRealTime uses
                // the same setting with the INI test negated, so when IsDateTimeStyle is true
                // exactly one of the two is true, and otherwise both are false.
                if (DataAccess.SystemSet.Instance["IsDateTimeStyle"].ToUpper().Equals("TRUE") && Utilities.ReadINIValue(AlarmFilePath, "DateTimeStyle", "TimeSpan").ToUpper().Equals("TRUE"))
                {
                    return true;
                }
                return false;
            }
        }
        public static bool IsShowRealTime
        {
            get
            {
                return DataAccess.SystemSet.Instance["IsDateTimeStyle"].ToUpper().Equals("TRUE") && !Utilities.ReadINIValue(AlarmFilePath, "DateTimeStyle", "TimeSpan").ToUpper().Equals("TRUE");
            }
        }
        public static Microsoft.Research.DynamicDataDisplay.Charts.NumericAxis GetDateTimeNumericAxis()
        {
            // Each call returns a new axis, so every chart gets its own instance. This method and
            // GetTimeSpanNumericAxis differ only in the label provider they attach.
            var horAxis = new Microsoft.Research.DynamicDataDisplay.Charts.NumericAxis();
            horAxis.Name = "horAxis";
            horAxis.LabelProvider = new BrareLia.Forms.TickToDateLabelProvider();
            return horAxis;
        }
        public static Microsoft.Research.DynamicDataDisplay.Charts.NumericAxis GetTimeSpanNumericAxis()
        {
            var horAxis = new Microsoft.Research.DynamicDataDisplay.Charts.NumericAxis();
            horAxis.Name = "horAxis";
            horAxis.LabelProvider = new BrareLia.Forms.TickToTimeSpanLabelProvider();
            return horAxis;
        }

        public static string PermissionTimeFilePath1
        {
            get
            {
                return Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Microsoft\\MicroTools\\mscore.dll";
            }
        }
        public static string PermissionTimeFilePath2
        {
            get
            {
                return Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Telveria\\Telveria LogII\\Work.mdf";
            }
        }
        public static string PermissionDaysNum
        {
            get
            {
                return string.Format("{0}\\Selbera.Comm.Devices.BBQ.dll", Application.StartupPath);
            }
        }

        /// <summary>
        /// DataV2数据库路径
        /// </summary>
        public static string DatabaseFilePath
        {
            get
            {
                return string.Format("{0}\\DataV2.db3", SoftwareAppDataRoamingDirectoryPath);
            }
        }
        public static string DatabaseFilePathLogIIW
        {
            get
            {
                return string.Format("{0}\\DataV2.db3", SoftwareAppDataRoamingDirectoryPathLogIIW);
            }
        }
      
        public static string DatabaseFilePath2
        {
            get
            {
                return string.Format("{0}\\VGModel.db3", SoftwareAppDataRoamingDirectoryPath);
            }
        }

        /// <summary>
        /// Excel导出的临时目录文件夹中的临时文件夹目录
        /// </summary>
        public static string ExportTempFolderDir
        {
            get
            {
                return string.Format("{0}\\ExportTempFolder", SoftwareAppDataRoamingDirectoryPath);
            }
        }
        /// <summary>
        /// 导出图表为图片保存的临时目录
        /// </summary>
        public static string ExportImageTempFolderDir
        {
            get
            { 
                return Path.Combine(SoftwareAppDataRoamingDirectoryPath, "ExportImageTempFolder");
            }
        }

        /// <summary>
        /// Excel导出的临时目录文件
        /// </summary>
        public static string ExportTempTemplatePath
        {
            get
            {
                return string.Format("{0}\\ExportTempTemplate.xls", SoftwareAppDataRoamingDirectoryPath);
            }
        }

        /// <summary>
        /// 复制数据库过程中，使用的临时数据库路径
        /// </summary>
        public static string RecoveryDatabaseFilePath
        {
            get
            {
                return string.Format("{0}\\LogIIRecoveringDBFile.db3", SoftwareAppDataRoamingDirectoryPath);
            }
        }

        /// <summary>
        /// 保存Excel,Pdf,CRT在文档下Documents目录下
        /// </summary>
        public static string SoftwareMyDocumentsDirectoryPath
        {
            get
            {
                // Kept under the user's Documents folder rather than roaming data, and created on
                // read if missing, like CustomCertificateTemplateDirectoryPath below.
                string appDataPath = string.Format("{0}\\Telveria\\Telveria LogII\\Documents",
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal)); //这样写可以保证是公司目录
                if (!Directory.Exists(appDataPath))
                {
                    Directory.CreateDirectory(appDataPath);
                }
                return appDataPath;
            }
        }

        /// <summary>
        /// 程序目录下的Profile配置文件路径
        /// </summary>
        public static string SoftwareUpdateProfileFilePath
        {
            get
            {

                // Unlike ProfileFilePath, this points at Profile.ini in the application's startup
                // folder, not in the roaming folder.
                string _SoftwareUpdateProfileFilePath = string.Format("{0}\\Profile.ini", Application.StartupPath);
                return _SoftwareUpdateProfileFilePath;
            }
        }


        /// <summary>
        /// 保存用户自定义证书模版目录
        /// </summary>
        public static string CustomCertificateTemplateDirectoryPath
        {
            get
            {
                string certificateTemplatePath = string.Format("{0}\\Telveria\\Telveria LogII\\CertificateTemplate",
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal)); //这样写可以保证是公司目录
                if (!Directory.Exists(certificateTemplatePath))
                {
                    Directory.CreateDirectory(certificateTemplatePath);
                }
                return certificateTemplatePath;
            }
        }

 
       
        /// <summary>
        /// 报警蜂鸣器是否开启
        /// </summary>
        public static bool IsOpenBuzzer
        {
            get
            {
                // Matches by substring, ignoring case, so any value that contains "true" turns the
                // buzzer on.
                string Isopen = Utilities.ReadINIValue(AlarmFilePath, "Buzzer", "IsOpen");
                if (Isopen.ToUpper().Contains("TRUE"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
       
        /// <summary>
        /// 保存T02导出的过程文件Files目录
        /// </summary>
        public static string T02TempFolderDir
        {
            get
            {
                return string.Format("{0}\\T02TempFolderDir", SoftwareAppDataRoamingDirectoryPath);
            }
        }
        /// <summary>
        /// Mutable static defaults. They are separate from the Get methods below, which read
        /// Profile.ini on each call and fall back to their own constants.
        /// </summary>
        public static int ReceiveDelayMs { get; set; } = 1000;
        public static int RequestDelauMs { get; set; } = 2500;
        public static int ResponseDelayMs { get; set; } = 100;
        public static int ThreadDelayMs { get; set; } = 100;
        public static int MaxThreadCount { get; set; } = 100;
        public static int TryCount { get; set; } = 2;
        public static int ReadByte { get; set; } = 1;


        public static int GetReceiveDelayMs()
        {
            // Each Get method below follows this pattern: start from a built-in fallback, read a
            // key from the NetTiemout section of the roaming Profile.ini and parse it as an
            // integer. An empty value keeps the fallback silently. A value such as "abc", or one
            // too large for int, makes int.Parse throw, which is logged and also keeps the
            // fallback, so 500 is returned here.
            int receiveDelayMs = 500;
            string temp = iProfile.GetValue("NetTiemout", "NetReceiveTiemout", ProfileFilePath);
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    receiveDelayMs = int.Parse(temp);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            return receiveDelayMs;
        }

        public static int GetResponseDelayMs()
        {
            int responseDelayMs = 3000;
            string temp = iProfile.GetValue("NetTiemout", "NetResponseTiemout", ProfileFilePath);
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    responseDelayMs = int.Parse(temp);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            return responseDelayMs;
        }

        public static int GetPortReadTimeOutMs()
        {
            int portReadTimeOutMs = 100;
            string temp = iProfile.GetValue("NetTiemout", "PortReadTimeOut", ProfileFilePath);
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    portReadTimeOutMs = int.Parse(temp);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            return portReadTimeOutMs;
        }

        public static int GetPortTryCount()
        {
            // Reads the key PortTryCount with fallback 3; GetTryCount below reads the separate key
            // NetTryCount with fallback 1.
            int tryCount = 3;
            string temp = iProfile.GetValue("NetTiemout", "PortTryCount", ProfileFilePath);
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    tryCount = int.Parse(temp);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            return tryCount;
        }

        public static int GetRequestDelauMs()
        {
            int requestDelauMs = 2500;
            string temp = iProfile.GetValue("NetTiemout", "NetRequestTiemout", ProfileFilePath);
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    requestDelauMs = int.Parse(temp);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            return requestDelauMs;
        }

        public static int GetTryCount()
        {
            int tryCount = 1;
            string temp = iProfile.GetValue("NetTiemout", "NetTryCount", ProfileFilePath);
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    tryCount = int.Parse(temp);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            return tryCount;
        }

        public static int GetReadByte()
        {
            int readByte = 1;
            string temp = iProfile.GetValue("NetTiemout", "ReadByte", ProfileFilePath);
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    readByte = int.Parse(temp);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            return readByte;
        }

        public static string GetPortFilePath(string fileName)
        {
            // Only joins the name onto the roaming folder, which that property creates if missing;
            // fileName is appended as given, without any check.
            return string.Format("{0}\\{1}", SoftwareAppDataRoamingDirectoryPath, fileName);
        }

    }
}
