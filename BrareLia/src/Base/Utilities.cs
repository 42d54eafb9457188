/*
 * Wraps the kernel32 INI profile functions to write, delete and read keys, including a variant
 * that decodes the returned bytes as UTF-8. It also provides delay loops that keep Windows Forms
 * responsive by pumping messages while waiting, clears a file's read-only flag, and tests a string
 * for characters that Windows does not allow in file names. The INI, delay and file helpers are
 * static and keep no state between calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;

namespace BrareLia.Base
{
    public class Utilities
    {
        private Utilities instance = null;

        #region API函数声明

        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        // 以UTF8的格式读取ini出来
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, byte[] retVal, int size, string filePath);

        #endregion

        #region 单例模式

        private static readonly object locker = new object();

        public Utilities Instance
        {
            get
            {
                lock (locker)
                {
                    if (instance == null)
                    {
                        instance = new Utilities();
                    }
                }

                return instance;
            }
        }

        private Utilities()
        {
        }

        #endregion

        #region ini文件操作

        public static void WriteINIValue(string FilePath, string Section, string Key, string Value)
        {
            // Directory.Exists is false for a file path, so this branch runs on every write;
            // CreateDirectory does nothing when the parent directory already exists.
            if (!Directory.Exists(FilePath))
            {
                var directoryName = Path.GetDirectoryName(FilePath);
                Directory.CreateDirectory(directoryName);
            }

            // WritePrivateProfileString creates the file and the section when they are absent.
            WritePrivateProfileString(Section, Key, Value, FilePath);
        }

        public static void DeleteINIKey(string FilePath, string Section, string Key)
        {
            // Passing a null value to WritePrivateProfileString removes the key from the section.
            WriteINIValue(FilePath, Section, Key, null);
        }

        public static string ReadINIValue(string FilePath, string Section, string Key)
        {
            // Values longer than the 1024-character buffer are truncated, and a missing key yields
            // the default "", which becomes an empty string.
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(Section, Key, "", temp, 1024, FilePath);
            return temp.ToString();
        }

        public static string ReadINIValueUTF8(string FilePath, string Section, string Key)
        {
            byte[] retVal = new byte[1024];
            // The byte[] overload returns raw bytes, and nSize is the number of bytes copied
            // without the terminator, so only those bytes are decoded. GetUpperBound(0) passes
            // 1023, which leaves room for the terminator.
            int nSize = GetPrivateProfileString(Section, Key, "", retVal, retVal.GetUpperBound(0), FilePath);

            string resultValue = Encoding.UTF8.GetString(retVal, 0, nSize);
            return resultValue;
        }

        public static string ReadINIValue(string FilePath, string Section, string key, string defaultValue)
        {
            string s = ReadINIValue(FilePath, Section, key);

            // An empty value is treated like a missing key, so a key written as "" still returns
            // defaultValue.
            if (!string.IsNullOrEmpty(s))
            {
                return s;
            }
            else
            {
                return defaultValue;
            }
        }

        #endregion

        #region 延时函数

        /// <summary>
        /// Each pass sleeps 20 ms and then calls DoEvents, so UI event handlers can run during the
        /// wait. The loop ends on the first check where 20 ms or more has passed in total. For
        /// example, 50 ms ends after about three passes, around 60 ms, and a zero or negative value
        /// still waits one pass.
        /// </summary>
        public static void Sleep(int milliSeconds)
        {
            DateTime time1 = DateTime.Now;
            while (true)
            {
                Thread.Sleep(20);
                Application.DoEvents();

                TimeSpan ts = DateTime.Now - time1;
                if (ts.TotalMilliseconds >= milliSeconds)
                    return;
            }
        }

        /// <summary>
        /// Same as Sleep(int), but the caller picks the polling interval, so the wait can overshoot
        /// by up to one cycle.
        /// </summary>
        public static void Sleep(int milliSeconds, int cycle)
        {
            DateTime s = DateTime.Now;
            while (true)
            {
                Thread.Sleep(cycle);
                Application.DoEvents();
                if ((DateTime.Now - s).TotalMilliseconds >= milliSeconds)
                    break;
            }
        }

        #endregion

        /// <summary>
        /// 去除文件的只读属性
        /// </summary>
        /// <param name="file">文件路径</param>
        /// <returns>操作是否成功</returns>
        public static bool RemoveFileReadOnly(string file)
        {
            FileInfo fi = new FileInfo(file);
            // Returns false for a missing file. Otherwise only the ReadOnly bit is cleared, and
            // every other attribute is kept.
            if (!fi.Exists) return false;
            fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
            return true;
        }

        public static bool IsContainsSpecialCharacters(string input)
        {
            // Matches any of / \ : * " < > | ?, so "a:b" returns true and "ab.txt" returns false;
            // a null input throws.
            return Regex.IsMatch(input, "/|\\\\|:|\\*|\"|<|>|\\||\\?");
        }
    }
}
