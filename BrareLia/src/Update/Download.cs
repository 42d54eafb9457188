/*
 * Constant keeps static settings filled from a string dictionary by SetConstant, and the fields
 * keep their empty or zero defaults until it runs. DownloadToFiles probes a URL with one request,
 * or streams a URL into a local file in 1024-byte chunks on the calling thread. Between chunks it
 * calls Application.DoEvents so Windows Forms messages still get handled. One overload also
 * reports progress through a BackgroundWorker. Every download method catches any exception and
 * returns false instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using System.IO;

namespace BrareLia.Update
{
    public class Constant
    {
        public static int SoftwareProcessID = 0;
        public static string SoftwareProcessPath = string.Empty;
        public static string SoftwareName = string.Empty;
        public static string SoftwareVersion = string.Empty;
        public static string SoftwareUpdateZipURL = string.Empty;
        public static string SoftwareINIURL = string.Empty;
        public static string SoftwareCompany = string.Empty;
        public static string SoftwareCoverPath = string.Empty;

        /// <summary>
        /// Every key except SoftWareCoverPath is read with the indexer, so a missing key throws
        /// KeyNotFoundException. A PID that is not a number becomes 0 rather than an error. The
        /// culture change applies to the calling thread only, and an unknown culture name throws.
        /// </summary>
        public static void SetConstant(System.Collections.Generic.Dictionary<string, string> dic)
        {
            if (!Int32.TryParse(dic["SoftWarePID"], out SoftwareProcessID))
                SoftwareProcessID = 0;
            SoftwareProcessPath = dic["SoftWareFileName"];
            SoftwareName = dic["SoftWareName"];
            SoftwareINIURL = dic["SoftWareUpdateINIURL"];
            SoftwareVersion = dic["SoftWareVersion"];
            SoftwareUpdateZipURL = dic["SoftWareUpdatePackURL"];
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(dic["SoftWareCulture"]);
            SoftwareCompany = dic["SoftWareCompany"];
            // The cover path falls back to the process path when the key is absent or its value is
            // empty.
            if (dic.ContainsKey("SoftWareCoverPath"))
            {
                if (dic["SoftWareCoverPath"] != string.Empty)
                    SoftwareCoverPath = dic["SoftWareCoverPath"];
                else
                    SoftwareCoverPath = SoftwareProcessPath;
            }
            else
            {
                SoftwareCoverPath = SoftwareProcessPath;
            }
        }
    }
    internal class DownloadToFiles
    {
        public delegate void DataReceivingHandler(double percent, long total, long currentt);

        /// <summary>
        /// The result is true only if GetResponse returns. An HTTP error status or a network
        /// failure throws WebException, which the catch turns into false.
        /// </summary>
        public bool DownLoadTest(string URL)
        {//测试下载地址是否可用
            try
            {
                GC.Collect();
                // These ServicePointManager values apply to the whole process, so they also affect
                // every later request, not just this probe.
                ServicePointManager.DefaultConnectionLimit = 20;
                ServicePointManager.DnsRefreshTimeout = 2000;
                HttpWebRequest Myrq = (HttpWebRequest)WebRequest.Create(URL);
                HttpWebResponse myrp = (HttpWebResponse)Myrq.GetResponse();
                myrp.Close();
                return true;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// A null or empty URL returns false before any request is made. FileMode.Create overwrites
        /// any existing file with the same name.
        /// </summary>
        public bool DownLoadFile(string URL, string Filename)
        {//下载文件函数，URL为下载文件的绝对路径，Filename为保存时的文件名
            try
            {
                GC.Collect();
                if (string.IsNullOrEmpty(URL)) return false;
                HttpWebRequest Myrq = (HttpWebRequest)WebRequest.Create(URL);
                HttpWebResponse myrp = (HttpWebResponse)Myrq.GetResponse();
                long totalBytes = myrp.ContentLength;//获取到下载文件的大小

                Stream st = myrp.GetResponseStream();
                Stream so = new FileStream(Filename, FileMode.Create);
                long totalDownloadedByte = 0;
                byte[] by = new byte[1024];
                int osize = st.Read(by, 0, by.Length);
                while (osize > 0)
                {

                    totalDownloadedByte = osize + totalDownloadedByte;

                    so.Write(by, 0, osize);
                    osize = st.Read(by, 0, by.Length);
                    // The loop runs on the caller's thread, so without this call the form would
                    // not repaint during the download.
                    System.Windows.Forms.Application.DoEvents();
                }
                so.Close();
                st.Close();
                myrp.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// A null URL is not checked here, so WebRequest.Create throws and the method returns
        /// false. If the worker does not report progress, ReportProgress throws and the method also
        /// returns false.
        /// </summary>
        public bool DownLoadFile(BackgroundWorker worker,string URL, string Filename)
        {//下载文件函数，URL为下载文件的绝对路径，Filename为保存时的文件名
            try
            {
                GC.Collect();
                HttpWebRequest Myrq = (HttpWebRequest)WebRequest.Create(URL);
                HttpWebResponse myrp = (HttpWebResponse)Myrq.GetResponse();
                double totalBytes = myrp.ContentLength;//获取到下载文件的大小

                Stream st = myrp.GetResponseStream();
                Stream so = new FileStream(Filename, FileMode.Create);
                double totalDownloadedByte = 0;
                byte[] by = new byte[1024];
                int osize = st.Read(by, 0, by.Length);
                while (osize > 0)
                {

                    totalDownloadedByte = osize + totalDownloadedByte;

                    so.Write(by, 0, osize);
                    osize = st.Read(by, 0, by.Length);

                    // The first argument is the fraction truncated to an int, and the userState is
                    // the percentage as a double. For example, after 512000 of 1024000 bytes this
                    // passes 0 and 50.0.
                    worker.ReportProgress((int) (totalDownloadedByte/totalBytes),  totalDownloadedByte * 100 / totalBytes);
                    System.Windows.Forms.Application.DoEvents();
                }
                so.Close();
                st.Close();
                myrp.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

    }

}
