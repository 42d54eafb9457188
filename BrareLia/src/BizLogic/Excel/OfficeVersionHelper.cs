/*
 * Looks up registered Office applications in the Windows registry. GetOfficeVerson turns the app
 * type into a ProgID, opens HKEY_CLASSES_ROOT\<ProgID>\CurVer and maps the number after the last
 * dot of its default value onto OfficeVersion. The overload with appPath runs that lookup first,
 * then follows <ProgID>\CLSID to the CLSID's LocalServer32 key to find the server executable.
 * Every key is opened through the private OpenSubKey walker, which turns errors into null, and the
 * public lookups log exceptions and answer Unknown instead of throwing.
 */
using System;
using Microsoft.Win32;
using System.IO;


namespace BrareLia.BizLogic.Excel
{
    /// <summary>
    /// Office版本信息
    /// </summary>
    public enum OfficeVersion
    {
        /// <summary>
        /// Values equal the Office major version; 13 does not exist, so the numbers are not
        /// continuous.
        /// </summary>
        Unknown = -1,
        Office95 = 7,
        Office97 = 8,
        Office2000 = 9,
        OfficeXP = 10,
        Office2003 = 11,
        Office2007 = 12,
        Office2010 = 14,
        Office2013 = 15,
        Office2016 = 16
    }

    /// <summary>
    /// Office应用程序类型
    /// </summary>
    public enum OfficeAppType
    {
        Word,
        Access,
        Excel,
        FrontPage,
        Outlook,
        PowerPoint
    }


    /// <summary>
    /// office版本检查帮助类
    /// </summary>
    public class OfficeVersionHelper
    {
        #region private method

        /// <summary>
        /// 获取子项
        /// </summary>
        /// <param name="root"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static RegistryKey OpenSubKey(RegistryKey root, string path)
        {
            // Opens read-only; every lookup in this class goes through this overload.
            return OpenSubKey(root, path, false);
        }

        /// <summary>
        /// 获取子项
        /// </summary>
        /// <param name="root"></param>
        /// <param name="path"></param>
        /// <param name="writable"></param>
        /// <returns></returns>
        private static RegistryKey OpenSubKey(RegistryKey root, string path, bool writable)
        {
            // A null root or an empty path returns root itself, not null, so no error is raised
            // for that input.
            if (root == null || string.IsNullOrEmpty(path)) return root;

            RegistryKey rk = root;

            // Splits on the path separator, which is a backslash on Windows and matches registry
            // path syntax.
            string[] subKeys = path.Split(Path.DirectorySeparatorChar);

            try
            {
                foreach (string subKey in subKeys)
                {
                    // Skips empty pieces, so doubled or trailing backslashes are allowed.
                    if (string.IsNullOrEmpty(subKey)) continue;

                    // Each segment opens a child of the key reached so far, so a path like
                    // Excel.Application\CurVer takes two steps.
                    rk = rk.OpenSubKey(subKey, writable);

                    // A missing segment gives null and ends the walk, so the result is null rather
                    // than a partly matched key.
                    if (rk == null) break;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);

                // An exception during the walk, such as denied access, is logged and reported as
                // null, the same result as a missing key.
                rk = null;
            }

            return rk;
        }

        /// <summary>
        /// 根据app类型获取应用程序的PROGID
        /// </summary>
        /// <param name="appType"></param>
        /// <returns></returns>
        private static string GetProgID(OfficeAppType appType)
        {
            string progID = string.Empty;

            // Every OfficeAppType member has a case; a value outside the enum keeps the empty
            // string, which the public lookup turns into Unknown.
            switch (appType)
            {
                case OfficeAppType.Word:

                    progID = "Word.Application";
                    break;

                case OfficeAppType.Excel:

                    progID = "Excel.Application";
                    break;

                case OfficeAppType.Outlook:

                    progID = "Outlook.Application";
                    break;

                case OfficeAppType.Access:

                    progID = "Access.Application";
                    break;

                case OfficeAppType.PowerPoint:

                    progID = "Powerpoint.Application";
                    break;

                case OfficeAppType.FrontPage:

                    progID = "FrontPage.Application";
                    break;

            }

            return progID;
        }

        /// <summary>
        /// 将版本字符串转为版本枚举值
        /// </summary>
        /// <param name="strVersion"></param>
        /// <returns></returns>
        private static OfficeVersion StringToVerson(string strVersion)
        {
            // Strings not listed, such as "13", "17" or a non-number, leave the result at Unknown.
            OfficeVersion version = OfficeVersion.Unknown;

            switch (strVersion)
            {
                case "7":
                    version = OfficeVersion.Office95;
                    break;
                case "8":
                    version = OfficeVersion.Office97;
                    break;
                case "9":
                    version = OfficeVersion.Office2000;
                    break;
                case "10":
                    version = OfficeVersion.OfficeXP;
                    break;
                case "11":
                    version = OfficeVersion.Office2003;
                    break;
                case "12":
                    version = OfficeVersion.Office2007;
                    break;
                case "14":
                    version = OfficeVersion.Office2010;
                    break;
                case "15":
                    version = OfficeVersion.Office2013;
                    break;
                case "16":
                    version = OfficeVersion.Office2016;
                    break;
            }

            return version;
        }

        #endregion

        #region public method

        /// <summary>
        /// 获取office应用程序的版本
        /// </summary>
        /// <param name="appType">office应用程序类型</param>
        /// <returns></returns>
        public static OfficeVersion GetOfficeVerson(OfficeAppType appType)
        {
            string strProgID = GetProgID(appType);

            // Only a value outside the enum gives an empty ProgID here.
            if (string.IsNullOrEmpty(strProgID)) return OfficeVersion.Unknown;

            OfficeVersion version = OfficeVersion.Unknown;

            try
            {
                // The path is relative to HKEY_CLASSES_ROOT; for Excel it is
                // Excel.Application\CurVer.
                RegistryKey rk = OpenSubKey(Registry.ClassesRoot, strProgID + "\\CurVer");

                if (rk == null) return OfficeVersion.Unknown;

                // The empty name reads the key's default value; for example, Excel.Application.16
                // gives 16 after the last dot, and so Office2016.
                string strVer = rk.GetValue("") as string;

                if (!string.IsNullOrEmpty(strVer))
                {
                    strVer = strVer.Trim();

                    // A value with no dot gives -1, so nothing is parsed and the version stays
                    // Unknown.
                    int nIndex = strVer.LastIndexOf('.');

                    // The index is always below the length, so a trailing dot leaves an empty
                    // string, which maps to Unknown.
                    if (nIndex >= 0 && nIndex < strVer.Length)
                    {
                        string strVerNumber = strVer.Substring(nIndex + 1);

                        version = StringToVerson(strVerNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);

                // Any exception in the lookup is logged and answered with Unknown.
                version = OfficeVersion.Unknown;
            }

            return version;
        }

        /// <summary>
        /// 获取office应用程序的版本
        /// </summary>
        /// <param name="appType">office应用程序类型</param>
        /// <param name="appPath">应用程序位置</param>
        /// <returns></returns>
        public static OfficeVersion GetOfficeVerson(OfficeAppType appType, out string appPath)
        {
            // appPath is set to empty first, so each early return leaves it empty.
            appPath = string.Empty;

            OfficeVersion version = GetOfficeVerson(appType);

            // The executable path is searched only when a known version was found.
            if (version == OfficeVersion.Unknown) return OfficeVersion.Unknown;

            // string.Format fills {0} with the CLSID text read below, which is stored with its
            // braces, giving a key such as CLSID\{...}\LocalServer32.
            string strLocalServer32 = @"CLSID\{0}\LocalServer32";

            string strProgID = GetProgID(appType);

            try
            {
                RegistryKey rk = OpenSubKey(Registry.ClassesRoot, strProgID + "\\CLSID");

                // Returns Unknown when the CLSID key is missing, even though the version was
                // found.
                if (rk == null) return OfficeVersion.Unknown;

                string strCLSID = rk.GetValue("") as string;

                if (!string.IsNullOrEmpty(strCLSID))
                {
                    strCLSID = strCLSID.Trim();

                    // This key is opened from the root again, not below rk, because LocalServer32
                    // sits under the top-level CLSID key.
                    rk = OpenSubKey(Registry.ClassesRoot, string.Format(strLocalServer32, strCLSID));

                    if (rk != null)
                    {
                        string execPath = rk.GetValue("") as string;

                        if (!string.IsNullOrEmpty(execPath))
                        {
                            execPath = execPath.Trim();

                            // LocalServer32 holds a command line; splitting on '/' keeps the text
                            // before the first switch, so a value such as EXCEL.EXE /automation
                            // keeps the executable part.
                            string[] splitPath = execPath.Split('/');

                            // FileInfo does not check that the file exists; FullName only turns
                            // the text into an absolute path.
                            FileInfo fileInfo = new FileInfo(splitPath[0]);

                            // The FileInfo constructor never returns null, so appPath is always
                            // the full path.
                            if (fileInfo != null) appPath = fileInfo.FullName;
                            else appPath = splitPath[0];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);

                // An exception here discards the version already found and answers Unknown.
                version = OfficeVersion.Unknown;
            }

            return version;
        }

        /// <summary>
        /// 判断是否安装了office2007版本的pdf转换包
        /// </summary>
        /// <returns></returns>
        public static bool IsInstallOffice2007PDFAndXPSComponent()
        {
            // The second key is checked only when the first is missing; either one counts as
            // installed.
            RegistryKey rk = OpenSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\Installer\Products\00002109210000000000000000F01FEC");

            if (rk == null)
            {
                rk = OpenSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\Installer\Products\000021092B0090400000000000F01FEC");
            }

            // Only the existence of a key is checked; nothing under it is read.
            return rk != null;
        }

        #endregion
    }
}
