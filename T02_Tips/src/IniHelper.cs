using System.Runtime.InteropServices;
using System.Text;

namespace T02_Tips
{
    /// <summary>
    /// INI access through the Windows profile functions.
    /// </summary>
    public class IniHelper
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// The value of key in section, or an empty string when the file, section or key is missing.
        /// </summary>
        public static string IniReadValue(string path, string section, string key)
        {
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(section, key, "", temp, 1024, path);
            return temp.ToString();
        }
    }
}
