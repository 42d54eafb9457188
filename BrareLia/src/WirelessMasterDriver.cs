/*
 * Detects the wireless master device through WMI and installs its driver. GetWirelessMaster scans
 * Win32_PnPEntity for a DeviceID containing WMD_DEVICE_ID, which the static constructor may
 * replace from Version.ini. It then resolves the device's port by pairing the Win32_SerialPort and
 * Win32_SerialPortConfiguration lists by position. InstallDriver runs devcon through cmd.exe in a
 * fixed sequence (hwids, optionally rescan, then driverfiles, then update). It picks each next
 * step by searching the captured output for English phrases and writes localized progress into the
 * given TextBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Diagnostics;
using BrareLia.Base;

namespace BrareLia
{
    /// <summary>
    /// 无线单口驱动单例
    /// 功能：判断无线单口是否在线，判断驱动是否已经安装
    /// </summary>
    public class WirelessMasterDriver
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so this path is
        /// already set when the constructor reads it.
        /// </summary>
        public static string configPath = System.Windows.Forms.Application.StartupPath + @"\WMDDriver\Version.ini";

        /// <summary>
        /// 设备ID
        /// 可由WMDDriver\Version.ini中Version节的DeviceID覆盖
        /// </summary>        
        public static string WMD_DEVICE_ID = "USB\\VID_FFFF&PID_0037\\00000001";

        public string Name { get; set; }
        public string Port { get; set; }
        public bool IsUnknown { get; set; }
        public bool Online { get; set; }
        public WirelessMasterDriver(){}

        static WirelessMasterDriver()
        {
            // An empty result keeps the built-in device ID; any other value replaces it for every
            // later search.
            string rsValue =    BrareLia.Base.Utilities.ReadINIValue(configPath, "Version", "DeviceID");
            if (rsValue != "")
            {
                WMD_DEVICE_ID = rsValue;
            }
        }

        /// <summary>  
        /// 查看无线单口驱动是否在线  
        /// </summary>  
        /// <returns></returns>  
        public static WirelessMasterDriver GetWirelessMaster()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");
            ManagementObjectCollection collection = searcher.Get();

            foreach (ManagementObject obj in collection)
            {
                if (obj.Properties["DeviceID"] != null)
                {
                    string deviceID = obj.Properties["DeviceID"].Value.ToString();
                    // Contains is a substring test, so the ID can match a longer DeviceID. The
                    // first matching entity is returned, and null means the device is not present.
                    if (deviceID.Contains(WMD_DEVICE_ID))
                    {
                        WirelessMasterDriver dri = new WirelessMasterDriver();
                        dri.Online = true;
                        string errCode = obj.Properties["Status"].Value == null ? "" : obj.Properties["Status"].Value.ToString();
                        // A missing or empty Status leaves IsUnknown false; any text other than
                        // "OK" marks the device as present but in an unknown state.
                        if (!string.IsNullOrEmpty(errCode) && errCode != "OK")
                        {
                            dri.IsUnknown = true;
                        }
                        dri.Name = obj.Properties["Name"].Value.ToString();
                        dri.Port = GetMasterPort(dri.Name);
                        return dri;
                    }
                }
            }

            return null;
        }

        /// <summary>  
        /// 获取端口号  
        /// </summary>  
        /// <param name="name"></param>  
        /// <returns></returns>  
        private static string GetMasterPort(string name)
        {
            List<string> allName = MulGetHardwareInfo(HardwareEnum.Win32_SerialPort, "Name");
            int nameindex = -1;
            for (int i = 0; i < allName.Count; i++)
            {
                string model = allName[i];
                // The match against the PnP device name is exact, including case.
                if (model.Equals(name))
                {
                    nameindex = i;
                    break;
                }
            }
            if (nameindex < 0) return "";

            List<string> allconfig = MulGetHardwareInfo(HardwareEnum.Win32_SerialPortConfiguration, "Name");
            // The two lists are paired by index, so they must have the same length; otherwise ""
            // is returned. Example: if the device name is the second serial-port name, the second
            // configuration name is returned.
            if (allconfig.Count != allName.Count) return "";

            return allconfig[nameindex];
        } 
           
        /// <summary>
        /// 驱动文件路径
        /// 当前路径，下面的WMDDriver/WMDDriver.inf
        /// </summary>
        /// <returns></returns>
        private static string GetDriverFilePath()
        {
            return Application.StartupPath + "/WMDDriver/WMDDriver.inf";
        }

        /// <summary>  
        /// devcon.exe路径  
        /// 当前路径下面的 WMDDriver/i386/devcon32  或者 WMDDriver/x64/devconX64
        /// </summary>  
        /// <returns></returns>  
        private static string GetDevconPath()
        {
            string devconPath = string.Empty;
            string rs = GetAddressWidth();
            // AddressWidth "32" or "64" selects the devcon build. Any other value, including null
            // when no processor was returned, shows a message and leaves the path empty;
            // InstallDriver still quotes and runs that empty path.
            switch (rs)
            {
                case "32":
                    devconPath = Application.StartupPath + "/WMDDriver/i386/devcon32";
                    break;
                case "64":
                    devconPath = Application.StartupPath + "/WMDDriver/x64/devconX64";
                    break;
                default:
                    MessageBox.Show(LangService.Resources["InstallDriver_FailGetAddress"]);
                    break;
            }
            return devconPath;
        }

        /// <summary>  
        /// 获取操作系统位数  
        /// </summary>  
        /// <returns></returns>  
        private static string GetAddressWidth()
        {

            ConnectionOptions o = new ConnectionOptions();
            ManagementScope mscope = new ManagementScope(@"\\localhost", o);
            ObjectQuery q = new ObjectQuery("select AddressWidth from Win32_Processor");
            ManagementObjectSearcher scam = new ManagementObjectSearcher(mscope, q);
            ManagementObjectCollection smes = scam.Get();
            string rsValue = null;
            // With several processors, the value from the last one enumerated is kept.
            foreach (ManagementObject os in smes)
            {
                rsValue = os["AddressWidth"].ToString();
            }

            return rsValue;
        }

        /// <summary>  
        /// 硬件ID  
        /// </summary>  
        /// <returns></returns>  
        private static string GetDeviceHardwareID()
        {
            // Fixed hardware ID passed to devcon; the Version.ini override of WMD_DEVICE_ID does
            // not affect it.
            string deviceID = "USB\\VID_FFFF&PID_0037&REV_0000";//无线单口驱动的ID
            return deviceID;
        }

        private static List<string> MulGetHardwareInfo(HardwareEnum hardType, string propKey)
        {
            List<string> strs = new List<string>();
            // Enum member names are WMI class names, so hardType's text becomes the class in the
            // query, e.g. "select * from Win32_SerialPort".
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + hardType);
            ManagementObjectCollection collection = searcher.Get();
            foreach (ManagementObject manageinfo in collection)
            {
                if (manageinfo.Properties[propKey] != null)
                {
                    // Entries keep WMI enumeration order, which GetMasterPort relies on when it
                    // pairs two lists.
                    strs.Add(manageinfo.Properties[propKey].Value.ToString());
                }
            }
            return strs;
        }

        public static void InstallDriver(TextBox textBoxMessage)
        {
            // Each argument is wrapped in quotes so that spaces in the program folder do not split
            // it.
            string devconPath = "\"" + GetDevconPath() + "\"";
            string fileInfPath = "\"" + GetDriverFilePath() + "\"";
            string deviceHardwareID = "\"" + GetDeviceHardwareID() + "\"";
            textBoxMessage.Text = "";

            string param = "hwids";//参数hwids,查找（硬件所需驱动文件的）硬件ID是否已经安装
            string cmd = devconPath + " " + param + " " + deviceHardwareID;

            textBoxMessage.Text = LangService.Resources["InstallDriver_SearchingID"] + "\r\n";
            // The hwids output decides the branch. No match leads to a rescan, a match continues
            // to the driver check, and any other output is reported as a missing file and ends the
            // method.
            string cmdoutput = ExecuteCommand(cmd);

            //如果不存在，update 安装驱动，rescan重置
            if (cmdoutput.Contains("No matching devices found."))
            {
                //*1.devcon.exe /R <硬件ID>  --重置（硬件所需驱动文件？的）硬件ID的驱动，若没有则重新安装
                param = "rescan";
                cmd = devconPath + " " + param + " " + deviceHardwareID;
                textBoxMessage.Text += LangService.Resources["InstallDriver_NoDeviceFound"] + "\r\n" + LangService.Resources["InstallDriver_ScanHardware"] + "\r\n";
                // If the rescan output lacks "Scanning completed.", the method goes on to the
                // driver check without querying hwids again.
                cmdoutput = ExecuteCommand(cmd);

                //重新查找硬件
                if (cmdoutput.Contains("Scanning completed."))
                {
                    textBoxMessage.Text += LangService.Resources["InstallDriver_ScanComplete"] + "\r\n";

                    //重新查找（硬件所需驱动文件的）硬件ID是否已经安装
                    param = "hwids";
                    cmd = devconPath + " " + param + " " + deviceHardwareID;
                    cmdoutput = ExecuteCommand(cmd);
                    if (cmdoutput.Contains("No matching devices found."))
                    {
                        // Still no match after a rescan means the device is not connected, so the
                        // method stops after asking the user to plug it in.
                        textBoxMessage.Text += LangService.Resources["InstallDriver_PlugIntoComputer"];
                        return;
                    }
                }
            }
            //是否已经安装
            else if (cmdoutput.Contains("matching device(s) found"))
            {
                textBoxMessage.Text += LangService.Resources["InstallDriver_OneDeviceFound"] + "\r\n";
            }
            //(驱动文件)不存在
            else
            {
                textBoxMessage.Text += LangService.Resources["InstallDriver_FileNotFound"] + "\r\n";
                return;
            }

            //2.devcon.exe /drivefiles <硬件ID> --查找驱动文件，若找到则？打印形式为：Driver node XX:Driver Installed。执行update,否则执行步骤3
            param = "driverfiles";
            string driverFilesCmd = devconPath + " " + param + " " + deviceHardwareID;
            textBoxMessage.Text += LangService.Resources["InstallDriver_SearchDriverFiles"] + "\r\n";
            // "Driver installed from" in the driverfiles output means a driver is already in
            // place, and the method stops there.
            cmdoutput = ExecuteCommand(driverFilesCmd);
            if (cmdoutput.Contains("Driver installed from"))
            {
                textBoxMessage.Text += LangService.Resources["InstallDriver_InstalledAlready"];
                return;
            }

            textBoxMessage.Text += LangService.Resources["InstallDriver_NoDeviceFound"] + "\r\n";

            //安装
            param = "-r update";//该句用来替代上述第2步：通过查找后更新驱动文件，若没有找到驱动文件则安装 -h显示帮助信息
            // The update command passes the .inf path before the hardware ID, and the full command
            // line is logged before it runs.
            string installCmd = devconPath + " " + param + " " + fileInfPath + " " + deviceHardwareID;
            LogWrapper.Debug(installCmd);

            //执行cmd指令
            textBoxMessage.Text += LangService.Resources["InstallDriver_Installing"] + "\r\n";
            cmdoutput = ExecuteCommand(installCmd);
            if (cmdoutput.Contains("Drivers updated successfully."))
            {
                textBoxMessage.Text += LangService.Resources["InstallDriver_InstallSuccessfully"] + "\r\n";
            }
            else
            {
                param = "driverfiles";
                string seeCmd = devconPath + " " + param + " " + deviceHardwareID;
                // When the update output lacks the success phrase, driverfiles is queried again; a
                // driver found at that point still counts as success.
                cmdoutput = ExecuteCommand(seeCmd);

                if (cmdoutput.Contains("Driver installed from"))
                {
                    textBoxMessage.Text += LangService.Resources["InstallDriver_InstallSuccessfully"] + "\r\n";
                }
                else
                {
                    textBoxMessage.Text += LangService.Resources["InstallDriver_InstallFailed"];
                    OperatingSystem OSInfo = Environment.OSVersion;
                    PlatformID platfID = OSInfo.Platform;                                //获取系统平台标识符
                    int versionMainNum = OSInfo.Version.Major;                           //获取系统主版本号
                    int versionMinorNum = OSInfo.Version.Minor;                          //获取系统副版本号

                    // Windows NT 6.2 gets an extra prompt, and answering Yes opens the PDF
                    // instructions from the WMDDriver folder with their default program.
                    if (platfID == PlatformID.Win32NT && versionMainNum == 6 && versionMinorNum == 2)
                    {
                        if (MessageBox.Show(LangService.Resources["InstallDriver_DisableDriverSignature"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                        {
                            string file = "Instruction for installing WMD Driver.pdf";
                            Process.Start(string.Format(@"{0}\WMDDriver\{1}", Application.StartupPath, file));
                        }
                    }
                }
            }
        }

        #region 型号,名字
        /// <summary>
        /// Member names double as WMI class names in MulGetHardwareInfo's query.
        /// </summary>
        public enum HardwareEnum                    //硬件枚举
        {
            /// <summary>
            /// 串口
            /// </summary>
            Win32_SerialPort,
            /// <summary>
            /// 串口配置
            /// </summary>
            Win32_SerialPortConfiguration,
            /// <summary>
            /// 串口配置集
            /// </summary>
            Win32_SerialPortSetting
        }
        #endregion

        #region 指令执行

        private static string ExecuteCommand(string command)
        {
            Process p = new Process();                              //创建进程对象
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.CreateNoWindow = true;                      //是否在新窗口中启动该进程的值 (不显示程序窗口)
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;               //接受来自调用程序的输入信息true
            p.StartInfo.RedirectStandardOutput = true;              //重定向输出,而不是默认的显示在dos控制台
            p.Start();                                              //启动程序

            // The command is typed into cmd's standard input followed by "exit", so cmd ends once
            // the command finishes and WaitForExit returns.
            p.StandardInput.WriteLine(command);
            p.StandardInput.WriteLine("exit");
            p.WaitForExit();

            // The whole output is read after the process ends and returned for InstallDriver's
            // Contains checks.
            string stdOutput = p.StandardOutput.ReadToEnd();
            p.Close();
            return stdOutput;
        }
        #endregion
    }
}
