/*
 * Reads and resets the display scaling settings kept in the current user's registry.
 * GetCurrentDpiSettings builds an instance. It first tries the per-monitor key and maps each
 * monitor's DpiValue to a percentage. If opening or listing that key throws, it reads the single
 * LogPixels value instead. The resulting instance carries the monitor names, percentages, mode
 * flag and captured display mode into ResetDpi or ResetDpiWithUAC, so call those on an instance
 * returned by GetCurrentDpiSettings. GetOSVersion stands apart and reads the version through WMI.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Windows.Forms;

/// <summary>
/// 处理dpi的帮助类
/// </summary>


namespace BrareLia.Dpi
{
    public class DpiHelper
    {
        /// <summary>
        /// Win7 DPI操作使用的显示器名称
        /// </summary>
        public List<string> MonitorName { get; set; }

        /// <summary>
        /// Win7 线性实际的DPI系数值
        /// </summary>
        public int RawDpi { get; set; }

        /// <summary>
        /// Win7 实际的DPI系数
        /// </summary>
        public List<int> Dpi { get; set; }

        /// <summary>
        /// 是否win8及之后的操作系统
        /// </summary>
        public bool IsWin8Later { get; set; }

        /// <summary>
        /// 当前显示器分辨率
        /// </summary>
        public DisplayData DisplayData { get; set; }

        /// <summary>
        /// 静态方法获取当前系统的Dpi设置
        /// </summary>
        /// <returns></returns>
        public static DpiHelper GetCurrentDpiSettings()
        {
            var dpiSettings = new DpiHelper();
            dpiSettings.IsWin8Later = false;
            dpiSettings.MonitorName = new List<string>();
            dpiSettings.Dpi = new List<int>();
            // Captured before touching the registry so the reset methods have a mode to switch
            // back to.
            dpiSettings.DisplayData = Display.GetCurrentDisplaySettings();
            try
            {
                // OpenSubKey returns null when the key is absent; GetSubKeyNames then throws and
                // control moves to the LogPixels path in the catch block.
                using (var reg = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop\PerMonitorSettings", true))
                {
                    string[] names = reg.GetSubKeyNames();
                    // An existing key with no subkeys leaves IsWin8Later false and both lists
                    // empty, without trying the LogPixels path.
                    if (names.Length != 0)
                    {
                        names.ToList<string>().ForEach(monitor =>
                        {
                            try
                            {
                                // A failure on one monitor is logged inside the lambda, so the
                                // remaining monitors are still read.
                                using (var item = reg.OpenSubKey(monitor, true))
                                {
                                    if (item != null)
                                    {
                                        // Values map in steps of 25 percent, for example 2 gives
                                        // 150; a missing value is null, which Convert.ToInt32
                                        // turns into 0 and so maps to 100.
                                        dpiSettings.RawDpi = Convert.ToInt32(item.GetValue("DpiValue"));
                                        if (dpiSettings.RawDpi == 0)
                                            dpiSettings.Dpi.Add(100);
                                        else if (dpiSettings.RawDpi == 1)
                                            dpiSettings.Dpi.Add(125);
                                        else if (dpiSettings.RawDpi == 2)
                                            dpiSettings.Dpi.Add(150);
                                        else if (dpiSettings.RawDpi == 3)
                                            dpiSettings.Dpi.Add(175);
                                        else if (dpiSettings.RawDpi == 4)
                                            dpiSettings.Dpi.Add(200);
                                    }
                                    else
                                    {
                                        // A listed subkey that cannot be opened counts as 100
                                        // percent.
                                        dpiSettings.Dpi.Add(100);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LogWrapper.Exception(ex);
                            }
                        });
                        // Set after the loop, so the names include subkeys whose reading failed.
                        dpiSettings.IsWin8Later = true;
                        dpiSettings.MonitorName = names.ToList<string>();
                    }
                }
            }
            catch (Exception ex)
            {
                // Lower version of Windows
                var key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true);
                // Maps 96, 120 and 144 to 100, 125 and 150; any other value, such as 168, counts
                // as 100. This path is not inside a try, so a failure here reaches the caller.
                dpiSettings.RawDpi = Convert.ToInt32(key.GetValue("LogPixels"));
                if (dpiSettings.RawDpi == 96)
                    dpiSettings.Dpi.Add(100);
                else if (dpiSettings.RawDpi == 120)
                    dpiSettings.Dpi.Add(125);
                else if (dpiSettings.RawDpi == 144)
                    dpiSettings.Dpi.Add(150);
                else
                    dpiSettings.Dpi.Add(100);
                LogWrapper.Debug(ex.ToString());

            }
            return dpiSettings;
        }


        /// <summary>
        /// 重置windows的dpi设置
        /// </summary>
        public void ResetDpi()
        {
            string message;
            // Writes DpiValue 0, which GetCurrentDpiSettings reads back as 100, to every monitor
            // recorded when the settings were read.
            if (IsWin8Later)
            {
                using (var newKey = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop\PerMonitorSettings", true))
                {
                    MonitorName.ForEach(t =>
                    {
                        using (var subKey = newKey.OpenSubKey(t, true))
                        {
                            subKey.SetValue("DpiValue", 0, RegistryValueKind.DWord);
                        }
                    });
                }

            }
            else
            {
                //Lower 
                var key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true);
                // 96 is the value the read path maps to 100 percent; the message box appears only
                // on this path.
                key.SetValue("LogPixels", 96, RegistryValueKind.DWord);
                MessageBox.Show(LangService.Resources["DpiInfomation"],
                                      LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // 需要清楚缓存之后再修改
            Display.ChangeSettings(Display.GetDisplaySettings().FirstOrDefault(), out message);

            // Switching to the first listed mode and then back to the captured DisplayData makes
            // the display apply the mode again; the out messages are not checked.
            Display.ChangeSettings(DisplayData, out message);
        }

        /// <summary>
        /// 重置windows的dpi设置
        /// </summary>
        public void ResetDpiWithUAC()
        {
            // -1 covers both a launch failure and a helper that itself exits with -1; in either
            // case the display refresh below runs in this process.
            int code = -1;
            Process uacFoorProcess = new Process();
            try
            {
                // Passes the action word and the mode flag, which formats as True or False;
                // WaitForExit blocks the caller until the helper ends.
                uacFoorProcess.StartInfo = new ProcessStartInfo(System.IO.Path.Combine(Application.StartupPath, "BrareLia.UAC.exe"), string.Format("{0} {1}", "ReSetDPI", IsWin8Later));
                uacFoorProcess.Start();
                uacFoorProcess.WaitForExit();
                code = uacFoorProcess.ExitCode;
            }
            catch (Exception ex)
            {
                code = -1;
                LogWrapper.Debug(ex.ToString());
            }
            // Any other exit code skips the local display refresh.
            if (code == -1)
            {
                string message;
                Display.ChangeSettings(Display.GetDisplaySettings().FirstOrDefault(), out message);
                Display.ChangeSettings(DisplayData, out message);
            }
        }

        /// <summary>
        /// 获取系统版本
        /// </summary>
        /// <returns></returns>
        public static string GetOSVersion()
        {
            string queryStr = "select *from win32_OperatingSystem";
            SelectQuery query = new SelectQuery(queryStr);
            ManagementObjectSearcher search = new ManagementObjectSearcher(query);
            // Returned when the query yields no rows; with several rows the last one wins.
            string osversion = "0.0";
            foreach (ManagementObject info in search.Get())
            {
                osversion = info["Version"].ToString();

            }
            return osversion;
        }
    }
}
