/*
 * Gathers facts about the running machine and process for a diagnostic text report. The
 * constructor reads the OS version once and maps it to a SystemOS value. The processor address
 * width comes from a WMI query that runs only when SystemByteLength is first read. ToString
 * combines these with other runtime facts into tab-separated lines.
 */
using System;
using System.Management;

namespace BrareLia.Base
{
    public class MyEnvironment
    {
        #region 基本属性
        #region 机器基本信息
        public string MachineName
        {
            get { return System.Environment.MachineName; }
        }

        public string UserName
        {
            get { return System.Environment.UserName; }
        }

        public string UserDomainName
        {
            get { return System.Environment.UserDomainName; }
        }
        #endregion

        #region 处理器数量
        public string ProcessorCount
        {
            get { return System.Environment.ProcessorCount.ToString(); }
        }
        #endregion

        #region 安装的CLR(.NET Framework)的版本
        /// <summary>
        /// 安装的CLR(.NET Framework)的版本
        /// </summary>
        public string RuntimeVersion
        {
            get { return System.Environment.Version.ToString(); }
        }
        #endregion
        #endregion

        #region 操作系统
        /// <summary>
        /// Queries Win32_Processor on the local machine through WMI and returns its AddressWidth as
        /// text, such as "64". With several processors the last one's value is kept; with none,
        /// null is returned. SystemByteLength caches the result so the query does not repeat on
        /// every read.
        /// </summary>
        public static string Detect3264()
        {
            ConnectionOptions conn = new ConnectionOptions();
            ManagementScope scope = new ManagementScope(@"\\localhost", conn);
            ObjectQuery oq = new ObjectQuery("select AddressWidth from Win32_Processor");
            ManagementObjectSearcher os = new ManagementObjectSearcher(scope, oq);
            ManagementObjectCollection moc = os.Get();
            string result = null;
            foreach (ManagementObject mo in moc)
            {
                result = mo["AddressWidth"].ToString();
            }
            return result;
        }
        /// <summary>
        /// 操作系统
        /// </summary>
        public enum SystemOS
        {
            /// <summary>
            /// Default value; GetWindowsVersion leaves _OSID at WinErr when no branch matches, for
            /// example an NT version with a major number above 6.
            /// </summary>
            WinErr = 0,
            Win95,
            Win98,
            WinME,
            WinNT,
            Win2K,
            WinXP,
            Win32s,
            WinVista,
            Win7
        }

        private int _MajorVersion;
        private int _MinorVersion;
        private int _Revision;
        private int _BuildNumber;
        private SystemOS _OSID;
        private string systemByteLength;

        public int MajorVersion { get { return _MajorVersion; } }
        public int MinorVersion { get { return _MinorVersion; } }
        public int Revision { get { return _Revision; } }
        public int BuildNumber { get { return _BuildNumber; } }
        public string VersionNumber { get { return _MajorVersion.ToString() + "." + _MinorVersion.ToString() + "." + _Revision.ToString() + "." + _BuildNumber.ToString(); } }
        public SystemOS OSID { get { return _OSID; } }

        /// <summary>
        /// On NT, 5.0 maps to Win2K and higher 5.x minors to WinXP; 6.0 maps to WinVista and higher
        /// 6.x minors to Win7; any major up to 4 maps to WinNT. On Win32Windows, major 4 or more
        /// with minor 1 to 89 is Win98, minor 90 or more is WinME, and anything else is Win95, so
        /// 4.10 gives Win98 and 4.90 gives WinME.
        /// </summary>
        private void GetWindowsVersion()
        {
            System.OperatingSystem OSInfo = System.Environment.OSVersion;
            System.Version v = OSInfo.Version;

            _MajorVersion = v.Major;
            _MinorVersion = v.Minor;
            // VersionNumber prints major and minor, then Revision, then Build, in the order these
            // fields are listed there.
            _Revision = v.Revision;
            _BuildNumber = v.Build;

            if (OSInfo.Platform == System.PlatformID.Win32NT && v.Major == 5)
            {
                if (v.Minor > 0)
                {
                    _OSID = SystemOS.WinXP;
                }
                else
                {
                    _OSID = SystemOS.Win2K;
                }
            }
            else if (OSInfo.Platform == System.PlatformID.Win32NT && v.Major == 6)
            {
                if (v.Minor > 0)
                {
                    _OSID = SystemOS.Win7;
                }
                else
                {
                    _OSID = SystemOS.WinVista;
                }
            }
            else if (OSInfo.Platform == System.PlatformID.Win32NT && v.Major <= 4)
            {
                _OSID = SystemOS.WinNT;
            }
            else if (OSInfo.Platform == System.PlatformID.Win32Windows)
            {
                if (v.Major >= 4 && v.Minor > 0)
                {
                    if (v.Minor < 90)
                    {
                        _OSID = SystemOS.Win98;
                    }
                    else
                    {
                        _OSID = SystemOS.WinME;
                    }
                }
                else
                {
                    _OSID = SystemOS.Win95;
                }
            }
            else if (OSInfo.Platform == System.PlatformID.Win32S)
            {
                _OSID = SystemOS.Win32s;
            }
        }

        public string SystemByteLength
        {
            get 
            {
                // Cached after the first non-empty result; if the WMI query finds nothing, it runs
                // again on the next read.
                if (string.IsNullOrEmpty(systemByteLength))
                {
                    systemByteLength=Detect3264();
                }
                return systemByteLength;            
            }
        }

        public string ProcessByteLength
        {
            get
            {
                // Pointer size of the current process, not of the OS: 4 bytes gives "32" and 8
                // gives "64", so a 32-bit process on a 64-bit system reports "32" here but "64" in
                // SystemByteLength.
                return (8 * IntPtr.Size).ToString();

            }
        }
        #endregion

        public MyEnvironment()
        {
            // Version data is read once here; the properties above then return the stored values.
            GetWindowsVersion();
        }

        public override string ToString()
        {
            string str = "";
            str = string.Format("OS\t{0}\r\n", OSID.ToString());
            str += string.Format("OS Version\t{0}\r\n", VersionNumber);
            str += string.Format("Processor Count\t{0}\r\n", ProcessorCount);
            str += string.Format("RuntimeVersion\t{0}\r\n", RuntimeVersion);
            str += string.Format("ProcessByteLength\t{0}\r\n", ProcessByteLength);
            // Reading SystemByteLength here triggers the WMI query the first time ToString is
            // called on an instance.
            str += string.Format("SystemByteLength\t{0}\r\n", SystemByteLength);
            str += string.Format("Is64BitOperatingSystem\t{0}\r\n", Environment.Is64BitOperatingSystem);
            str += string.Format("Is64BitProcess\t{0}\r\n", Environment.Is64BitProcess);
            str += string.Format("WorkingSet\t{0}\r\n", Environment.WorkingSet);
            str += string.Format("CurrentCulture\t{0}\r\n", System.Globalization.CultureInfo.CurrentCulture.EnglishName);
            return str;
        }
    }
}
