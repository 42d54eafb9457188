/*
 * Decides whether a newer software build has been published. VersionCompared first has SetValue
 * gather process, assembly and INI-configured update details into a key/value map for
 * Constant.SetConstant. It then downloads the file named by Constant.SoftwareINIURL into an Update
 * folder under the user's Documents, unpacks it in place and reads the version from the
 * ProductInfo.ini it contains. The result is true only when the local version is lower, and any
 * thrown or reported failure along the way gives false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.Registeration;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Management;

namespace BrareLia.Update
{
    public class UpdateChecker
    {
        /// <summary>
        /// This is computed once, when the class is first used and before SetValue runs, so it
        /// takes Constant's company and name as they stand at that moment.
        /// </summary>
        private static string localUpdateFilesLocation = string.Format(@"{0}\{1}\{2}\Update", Environment.GetFolderPath(Environment.SpecialFolder.Personal), Constant.SoftwareCompany, Constant.SoftwareName);

        public static bool VersionCompared()
        {
            try
            {
                SetValue();
                // Get Update File From Server
                DownloadToFiles downloadToFiles = new DownloadToFiles();
                //Create Local Update File Folder
                if (!Directory.Exists(localUpdateFilesLocation))
                {
                    Directory.CreateDirectory(localUpdateFilesLocation);
                }
                //Check Update File
                //Get Update File Name
                string fileName = Constant.SoftwareINIURL.Substring(Constant.SoftwareINIURL.LastIndexOf("/") + 1);
                if (!downloadToFiles.DownLoadFile(Constant.SoftwareINIURL, localUpdateFilesLocation + "\\" + fileName))
                {
                    return false;
                }
                string zipFile = localUpdateFilesLocation + "\\" + fileName;
                string enPath = Path.GetDirectoryName(zipFile);
                SystemEx.ICEZipLib.ZipHelper unZip = new SystemEx.ICEZipLib.ZipHelper();
                // Extraction goes into the folder that holds the download, which is also where
                // ProductInfo.ini is looked for next.
                bool isUnzipSuccess = unZip.Extract(zipFile, "", enPath);
                if (!isUnzipSuccess)
                {
                    return false;
                }
                string localFile = localUpdateFilesLocation + "\\ProductInfo.ini";
                string server_version = Utilities.ReadINIValue(localFile, "ProductInfo", "Version");
                //Get local software version
                if (Constant.SoftwareVersion == string.Empty)
                    return false;
                Version localVersion = new Version(Constant.SoftwareVersion);
                // Only the text after the last space is parsed, so "Version 2.1.0" gives 2.1.0,
                // and with no space LastIndexOf returns -1 and the whole string is used. A
                // malformed string throws, and the catch then returns false. For example, local
                // 2.0.5 against server 2.1.0 returns true.
                Version ServerVersion = new Version(server_version.Substring(server_version.LastIndexOf(" ") + 1));
                if (localVersion.CompareTo(ServerVersion) < 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// When any required value is empty, this returns early and leaves Constant untouched.
        /// </summary>
        private static void SetValue()
        {
            Process instance = Process.GetCurrentProcess();
            string softwareName = GlobalParameters.AssemblyTitle;
            Version softwareVersion = GlobalParameters.AssemblyVersion;
            string softwareVersion1 = SoftwareService.SoftVersion;
            string softwareUpdatePackURL = Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "Update", "UpdateZipURL");
            string softwareUpdateINIURL = Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "Update", "INIURL");
            string softwareCompany = SoftwareService.Copyright;
            string softwareCompany1 = "Telveria";
            if (softwareCompany.Contains("Quorvex"))
                softwareCompany1 = "Quorvex";

            string softwareCoverPath = Application.StartupPath;
            if (instance.Id.ToString() == string.Empty || softwareName == string.Empty || softwareVersion1 == string.Empty
                || softwareUpdatePackURL == string.Empty || softwareUpdateINIURL == string.Empty || softwareCompany1 == string.Empty || instance.MainModule.FileName == string.Empty)
                return;
            List<string> updateStrinValue = new List<string>();
            updateStrinValue.Add(string.Format("SoftWarePID={0}", instance.Id.ToString()));
            updateStrinValue.Add(string.Format("SoftWareFileName={0}", instance.MainModule.FileName));
            updateStrinValue.Add(string.Format("SoftWareName={0}", softwareName));
            updateStrinValue.Add(string.Format("SoftWareVersion={0}", softwareVersion1));
            updateStrinValue.Add(string.Format("SoftWareUpdatePackURL={0}", softwareUpdatePackURL));
            updateStrinValue.Add(string.Format("SoftWareUpdateINIURL={0}", softwareUpdateINIURL));
            updateStrinValue.Add(string.Format("SoftWareCulture={0}", System.Threading.Thread.CurrentThread.CurrentUICulture));
            updateStrinValue.Add(string.Format("SoftWareCoverPath={0}", softwareCoverPath));
            updateStrinValue.Add(string.Format("SoftWareCompany={0}", softwareCompany1)); 

            string updateStrin = string.Empty;
            updateStrin = string.Join("&", updateStrinValue.ToArray());

            // Pairs are recovered by splitting on both '&' and '=' and stepping by two, so no key
            // or value may contain either character. For example,
            // "SoftWareName=A&SoftWareVersion=1.0" yields the pairs SoftWareName→A and
            // SoftWareVersion→1.0.
            string[] updateInfos = updateStrin.Split(new char[] { '&', '=' });
            Dictionary<string, string> updateDictionary = new Dictionary<string, string>();
            for (int i = 0; i < updateInfos.Length; i += 2)
            {
                updateDictionary.Add(updateInfos[i], updateInfos[i + 1]);
            }
            // The map holds nine keys, each added once, so Add cannot meet a duplicate key.
            Constant.SetConstant(updateDictionary);
        }
    }
}
