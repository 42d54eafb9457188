/*
 * Wraps the Win32 profile API so that one INI file, whose path is fixed at construction, can be
 * written and read by section and key.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace ZalmeVex
{
    public class CSTINI
    {
        /// <summary>
        /// Public and mutable, so assigning it sends later reads and writes to another file.
        /// </summary>
        public string filename;

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public CSTINI(string file)
        {
            filename = file;
        }
        //写INI文件
        public void Write(string section, string key, string value)
        {
            WritePrivateProfileString(section, key, value, filename);
        }
        //读INI文件
        public string Read(string section, string key)
        {
            // Reads into a 255-character buffer, so longer values come back cut short; a missing
            // file, section or key yields the empty default.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", temp, 255, filename);
            return temp.ToString();
        }

    }

}
