/*
 * Handles the main window's ribbon commands and drag-and-drop reordering for the meter panels in
 * meterPanel, whose child controls are UcMeterBase instances. Most handlers walk
 * meterPanel.Controls and act on each meter in turn: they move the selection, start or stop
 * logging, recollect, or block a dialog while any meter is logging. The settings handler rebuilds
 * the IP and serial-port blacklists and applies intervals. It then removes blacklisted devices,
 * and also the known devices when Bluetooth scanning is off. Other handlers show product info,
 * launch the external updater with a base64 argument, toggle diagnostic logging and zip the log
 * folder. A drop moves a meter to the child index under the cursor and can save the serial-number
 * order to the profile INI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using Selbera.NPOI;

using SystemEx.ICEZipLib;
using Selbera.Domain; 
using NLog;
using NLog.Targets;

using Selbera.Comm;
using BrareLia.Forms;
using BrareLia.Module;
using BrareLia.Base;
using BrareLia.Model;

using System.Data;

using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.Registeration;

namespace BrareLia
{
    public partial class MainForm : Form
    {
        #region Ribbon Button
        private void ribClassical_Click(object sender, EventArgs e)
        {
            SetView(ViewType.Curve);
        }


        /// <summary>
        /// Moves the selection one meter forward in panel order. The forward scan keeps the last
        /// match, so with several meters selected the highest index wins. With none selected,
        /// SelectIndex stays -1 and the first meter is chosen: for 3 meters, -1 &lt; 2, so index 0
        /// gets SelectMe. An empty panel gives -1 &lt; -1, which is false, so nothing happens.
        /// </summary>
        private void rbNext_Click(object sender, EventArgs e)
        {
            UcMeterBase ucMeter = null;
            int SelectIndex = -1;
            for (int iCount = 0; iCount < meterPanel.Controls.Count; iCount++)
            {
                ucMeter = meterPanel.Controls[iCount] as UcMeterBase;
                if (ucMeter.Selected)
                {
                    SelectIndex = iCount;

                }
            }
            if (SelectIndex < meterPanel.Controls.Count - 1)
                (meterPanel.Controls[SelectIndex + 1] as UcMeterBase).SelectMe();
            // Pumps pending window messages so the new selection repaints before the handler
            // returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Mirror of rbNext_Click. Scanning backward, the last match is the lowest selected index.
        /// The SelectIndex &gt; 0 guard means nothing happens when the first meter is selected or
        /// no meter is.
        /// </summary>
        private void rbPrevious_Click(object sender, EventArgs e)
        {
            UcMeterBase ucMeter = null;
            int SelectIndex = -1;
            for (int iCount = meterPanel.Controls.Count - 1; iCount >= 0; iCount--)
            {
                ucMeter = meterPanel.Controls[iCount] as UcMeterBase;
                if (ucMeter.Selected)
                {
                    SelectIndex = iCount;

                }
            }
            if (SelectIndex > 0)
                (meterPanel.Controls[SelectIndex -1] as UcMeterBase).SelectMe();
            Application.DoEvents();
        }

        private void ribLog_Click(object sender, EventArgs e)
        {
            // This toggle is only for single-device builds. For multi-device builds, the button
            // does nothing here.
            if (SupportMaxDeviceCounts == 1)
            {
                // Each meter flips its own flag, so meters that start in different states end up
                // swapped, not aligned. The ribbon image shows the state just set on the last
                // meter visited.
                foreach (UcMeterBase ucMeter in meterPanel.Controls)
                {
                    bool logOn = !ucMeter.LogFlag;
                    ucMeter.Log(logOn);
                    ribLog.Image = logOn ? Properties.Resources.ballred : Properties.Resources.ballgreen;
                    // Waits 5 ms before toggling the next meter.
                    Thread.Sleep(5);
                }
            }
        }

        /// <summary>
        /// Starts logging on each meter whose CanStartLog allows it, walking from the last child to
        /// the first. Meters that refuse are skipped without any message.
        /// </summary>
        private void ribStart_Click(object sender, EventArgs e)
        {
            for (int iCount = meterPanel.Controls.Count - 1; iCount >= 0; iCount--)
            {
                UcMeterBase ucMeter = meterPanel.Controls[iCount] as UcMeterBase;
                if (ucMeter.CanStartLog())
                {
                    ucMeter.Log(true);
                }
            }

        }

        /// <summary>
        /// Calls Log(false) only on meters whose LogFlag is set, so idle meters are left untouched.
        /// </summary>
        private void ribStop_Click(object sender, EventArgs e)
        {
            for (int iCount = meterPanel.Controls.Count - 1; iCount >= 0; iCount--)
            {
                UcMeterBase ucMeter = meterPanel.Controls[iCount] as UcMeterBase;
                if (ucMeter.LogFlag)
                {
                    ucMeter.Log(false);
                }
            }
        }

        /// <summary>
        /// Opens the collection settings dialog, but only when no meter is logging. Otherwise it
        /// shows a prompt and returns.
        /// </summary>
        private void ribSetting_Click(object sender, EventArgs e)
        {
            bool emptyLogFlag = true;
            foreach (UcMeterBase ucMeter in meterPanel.Controls)
            {
                // If reading a meter's LogFlag throws, the error is logged and that meter counts
                // as not logging, so the check goes on with the next meter.
                try
                {
                    if (ucMeter.LogFlag)
                        emptyLogFlag = false;

                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }

            }
            if (!emptyLogFlag)
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"],
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            try
            {
                // The dialog gets the shared scanner and the current serial-port blacklist. Cancel
                // returns with no blacklist or device changed.
                var dlg = new frmCollectSetting(MeterScanner);
                dlg.SetSerialPortBlacklist(SerialPortBlacklist);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    BrareLia.DataAccess.DataSet.NetDeviceConfigDataTable netTable = NetDeviceConfig.Instance.GetTable();
                    // The IP blacklist is rebuilt from scratch from the saved network device
                    // table. A row whose fifth column reads false, in any letter case, adds its
                    // second column: a row with column 4 "False" adds its column 1 value.
                    IPBlacklist = new List<string>();

                    for (int i = 0; i < netTable.Rows.Count; i++)
                    {
                        if (netTable.Rows[i].ItemArray[4].ToString().ToUpper() == "FALSE")
                        {
                            IPBlacklist.Add(netTable.Rows[i].ItemArray[1].ToString());
                        }
                    }
                    // Both blacklists are stored here, before the confirmation below. Answering No
                    // there keeps the new lists but skips applying intervals and removing devices.
                    SerialPortBlacklist = dlg.SerialPortBlacklist;
                }
                else
                {
                    return;
                }

                // Confirmation is asked only in multi-device builds with at least one meter shown.
                if (meterPanel.Controls.Count > 0 && SupportMaxDeviceCounts > 1)
                {
                    DialogResult result = MyMessageBox.ShowMsgBox(LangService.Resources["ApplySettingPrompt"], LangService.Resources["Question"]);
                    if (result == System.Windows.Forms.DialogResult.No)
                    {
                        return;
                    }
                }

                // Interval changes from the dialog are applied before any device is removed below.
                ApplyCollectSetting(dlg.ModifiedIntervals);

                // Any non-empty NotSaveDeviceOrder value in the profile turns off saving the
                // device order after drag-and-drop. meterPanel_DragDrop reads this flag.
                IsNotAutoSaveDeviceOrder = !string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "NotSaveDeviceOrder"));

                // Each blacklisted IP address and serial port goes through RemoveDeviceThoroughly,
                // whatever its current state.
                foreach (string ipAddress in IPBlacklist)
                {
                    RemoveDeviceThoroughly(ipAddress);
                }
                foreach (string serialport in SerialPortBlacklist)
                {
                    RemoveDeviceThoroughly(serialport);
                }

                // Unless the profile's Bluetooth ScanSwitch is exactly "True", every device the
                // scanner knows is removed. Those whose key matches a stored Bluetooth MAC are
                // also deleted from the Bluetooth store.
                if (iProfile.GetValue("Bluetooth", "ScanSwitch", GlobalParameters.ProfileFilePath).Equals("True")   //whether open Bluetooth
                    == false)
                {
                    var bleList = BluetoothHelper.Read();
                    // ToList walks a copy of the entries, so the loop covers the same set even if
                    // the removals change the source collection.
                    MeterScanner.ExistedDeviceUuids.ToList().ForEach(existedDevice =>
                    {
                        if (bleList.Exists(t => t.MAC == existedDevice.Key))
                        {
                            BluetoothHelper.Delete(existedDevice.Key);
                        }
                        RemoveDeviceThoroughly(existedDevice.Key);
                    }
                    );
                }

                // With no meters left, the controls panel is hidden. Otherwise, if the selected
                // meter was removed or disposed, the first remaining meter is selected.
                if (meterPanel.Controls.Count == 0)
                {
                    pnlControls.Visible = false;
                }
                else if (SelectedUcMeter == null || SelectedUcMeter.IsDisposed)
                {
                    (meterPanel.Controls[0] as UcMeterBase).SelectMe();
                }

            }
            catch (Exception ex)
            {
                // A failure in any apply or removal step is only logged; the steps after the
                // failing one do not run.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Asks the user to confirm a recollect of all meters. The default button is No.
        /// </summary>
        private void ribClear_Click(object sender, EventArgs e)
        {
            // This if has no braces, so the prompt appears only when the outer condition holds;
            // single-device builds recollect without asking.
            if (SupportMaxDeviceCounts > 1 && meterPanel.Controls.Count > 0)
            if (MessageBox.Show(LangService.Resources["ClearAllPrompt"], LangService.Resources["Info"],
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            // Only Online meters are told to recollect; others are left as they are. DoEvents
            // after each meter lets the UI repaint during the loop.
            for (int iCount = meterPanel.Controls.Count - 1; iCount >= 0; iCount--)
            {
                UcMeterBase ucMeter = meterPanel.Controls[iCount] as UcMeterBase;
                if (ucMeter.MeterInfo.Status == MeterStatus.Online)
                {
                    ucMeter.ReCollect();
                }
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Opens the data manager only when no meter is logging. The scan stops at the first
        /// logging meter.
        /// </summary>
        private void ribExport_Click(object sender, EventArgs e)
        {
            bool emptyLogFlag = true;
            foreach (UcMeterBase ucMeter in meterPanel.Controls)
            {
                if (ucMeter.LogFlag)
                {
                    emptyLogFlag = false;
                    break;
                }

            }
            if (!emptyLogFlag)
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The data manager gets this form in its constructor, and ShowDialog blocks until it
            // closes.
            frmDataManager frmDataRecord = new frmDataManager(this);
            frmDataRecord.ShowDialog();
        }

        private void ribtnAboutUS_Click(object sender, EventArgs e)
        {
            LogWrapper.Info("Click AboutUS Button...");
            StringBuilder sbMessage = new StringBuilder();

            var productName = SoftwareService.ProductName;
            if (!string.IsNullOrEmpty(GlobalParameters.Instance.CustomizeSoftwareFullName))
            {
                productName = GlobalParameters.Instance.CustomizeSoftwareFullName;
            }
            var copyright = SoftwareService.Copyright;
            var customizeCompanyName = "Telveria";
            if (copyright.Contains("Brightmark"))
            {
                customizeCompanyName = "Brightmark";
            }
            if (!string.IsNullOrEmpty(GlobalParameters.Instance.CustomizeCompanyFullName))
            {
                customizeCompanyName = GlobalParameters.Instance.CustomizeCompanyFullName;
            }
            // Non-release deploy versions add the enum member's name after the product name.
            if (DeployVersion == DeployVersionEnum.Release)
            {
                sbMessage.AppendLine(productName);
            }
            else
            {
                sbMessage.AppendLine(string.Format("{0} {1}", productName, DeployVersion.ToString()));
            }

            // Counts from 0 to 9998 are shown as a limit: 4 gives "Version: x limited 4" with
            // localized words. 9999, larger values and negative counts show the unlimited text.
            if (SupportMaxDeviceCounts >= 0 && SupportMaxDeviceCounts < 9999)
            {
                sbMessage.AppendLine(string.Format("{0}: {1} {2} {3}", LangService.Resources["Version"], SoftwareService.SoftVersion, LangService.Resources["limited"], SupportMaxDeviceCounts));
            }
            else
            {
                sbMessage.AppendLine(string.Format("{0}: {1}  {2}", LangService.Resources["Version"], SoftwareService.SoftVersion, LangService.Resources["unlimited"]));
            }

            sbMessage.Append(SoftwareService.Copyright.Replace("Telveria", customizeCompanyName).Replace("Brightmark", customizeCompanyName));
            MessageBox.Show(sbMessage.ToString(), LangService.Resources["About"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Refreshes the updater copy in the roaming app data folder, then launches the updater
        /// with this process's details.
        /// </summary>
        private void ribtnCheckUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // Customized builds show the website message and never start the updater.
                if (!string.IsNullOrEmpty(GlobalParameters.Instance.CustomizeSoftwareFullName))
                {
                    MessageBox.Show(LangService.Resources["OfficialWebsite"]);
                    return;
                }
                LogWrapper.Info("Click CheckUpdate Button...");

                // 若原有Update檔案存在，若版本相同則不進行更新檔案
                if (System.IO.Directory.Exists(Application.StartupPath + "\\LiveUpdater"))
                {
                    // Copies the bundled LiveUpdater folder when there is no copy in the roaming
                    // folder yet.
                    if (!System.IO.File.Exists(string.Format("{0}\\LiveUpdater.exe", GlobalParameters.SoftwareAppDataRoamingDirectoryPath)))
                    {
                        FileCover.SetUpdateFile(Application.StartupPath + "\\LiveUpdater", GlobalParameters.SoftwareAppDataRoamingDirectoryPath);
                    }
                    else
                    {
                        Version newUpdaterVersion = GetVersionFromFile(string.Format("{0}\\LiveUpdater\\LiveUpdater.exe", Application.StartupPath));
                        Version oldUpdaterVersion = GetVersionFromFile(string.Format("{0}\\LiveUpdater.exe", GlobalParameters.SoftwareAppDataRoamingDirectoryPath));
                        bool isNewer = newUpdaterVersion.Major > oldUpdaterVersion.Major
                            || (newUpdaterVersion.Major == oldUpdaterVersion.Major && newUpdaterVersion.Minor > oldUpdaterVersion.Minor)
                            || (newUpdaterVersion.Major == oldUpdaterVersion.Major && newUpdaterVersion.Minor == oldUpdaterVersion.Minor && newUpdaterVersion.Build > oldUpdaterVersion.Build);
                        if (isNewer)
                        {
                            FileCover.SetUpdateFile(Application.StartupPath + "\\LiveUpdater", GlobalParameters.SoftwareAppDataRoamingDirectoryPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while copying are only logged. The launch below still runs, possibly
                // with the older copy or the bundled updater.
                LogWrapper.Exception(ex);
            }

            try
            {
                LogWrapper.Info("Set LiveUpdater Config...");
                string strUpdaterFilename = string.Format("{0}\\LiveUpdater.exe", GlobalParameters.SoftwareAppDataRoamingDirectoryPath);
                // Prefers the roaming copy and falls back to the one beside the executable.
                if (!System.IO.File.Exists(strUpdaterFilename))
                {
                    strUpdaterFilename = string.Format("{0}\\LiveUpdater.exe", Application.StartupPath);
                }
                if (File.Exists(strUpdaterFilename)) //The LiveUpdater.exe existed
                {
                    System.Diagnostics.Process CurrProcess = System.Diagnostics.Process.GetCurrentProcess();
                    string SoftWareName = GlobalParameters.AssemblyTitle;

                    Version SoftWareVersion = GlobalParameters.AssemblyVersion;
                    string softVersion = SoftwareService.SoftVersion;
                    string strSoftQuickDownloadURL = Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "Update", "UpdateZipURL");
                    string strSoftUpdateURL = Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "Update", "INIURL");
                    var copyright = SoftwareService.Copyright;
                    var customizeCompanyName = "Telveria";
                    if (copyright.Contains("Brightmark"))
                    {
                        customizeCompanyName = "Brightmark";
                    }

                    string CoverPath = Application.StartupPath;

                    // Any empty value cancels the launch with no message to the user.
                    if (CurrProcess.Id.ToString() == string.Empty || SoftWareName == string.Empty || softVersion == string.Empty || strSoftQuickDownloadURL == string.Empty || strSoftUpdateURL == string.Empty || customizeCompanyName == String.Empty || CurrProcess.MainModule.FileName == string.Empty)
                    {
                        return;
                    }

                    // The updater gets one argument: key=value pairs joined with "&", such as
                    // "SoftWarePID=1234&SoftWareFileName=...". The pairs cover the PID, executable
                    // path, name, version, both URLs, UI culture, cover path and company name.
                    List<string> config = new List<string>();
                    config.Add(string.Format("SoftWarePID={0}", CurrProcess.Id.ToString()));
                    config.Add(string.Format("SoftWareFileName={0}", CurrProcess.MainModule.FileName));
                    config.Add(string.Format("SoftWareName={0}", SoftWareName));
                    config.Add(string.Format("SoftWareVersion={0}", softVersion));
                    config.Add(string.Format("SoftWareUpdatePackURL={0}", strSoftQuickDownloadURL));
                    config.Add(string.Format("SoftWareUpdateINIURL={0}", strSoftUpdateURL));
                    config.Add(string.Format("SoftWareCulture={0}", System.Threading.Thread.CurrentThread.CurrentUICulture));
                    config.Add(string.Format("SoftWareCoverPath={0}", CoverPath));
                    config.Add(string.Format("SoftWareCompany={0}", customizeCompanyName));
                    string args = string.Empty;
                    args = string.Join("&", config.ToArray());

                    // Encoding.Default depends on the runtime and system, so the updater must
                    // decode the base64 bytes with the same encoding. Base64 also keeps spaces and
                    // ampersands out of the raw command line.
                    byte[] buffer = System.Text.Encoding.Default.GetBytes(args);

                    //轉為base64編碼的字符
                    args = Convert.ToBase64String(buffer);

                    System.Diagnostics.ProcessStartInfo proc = new System.Diagnostics.ProcessStartInfo();
                    proc.FileName = strUpdaterFilename;
                    proc.Arguments = args;
                    // Process.Start returns at once; this handler does not wait for the updater.
                    Process.Start(proc);


                }
                else
                {
                    MessageBox.Show(LangService.Resources.GetResourcesString("Update_Software_Not_Exist"), LangService.Resources.GetResourcesString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Win32Exception wex) //function unsuccessful
            {
                LogWrapper.Exception(wex);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        #endregion
        /// <summary>
        /// Enables Start and Stop based on how many meters are idle. None idle disables Start, all
        /// idle disables Stop, and a mix enables both: 3 meters with 1 logging gives count 2, so
        /// both stay enabled. An empty panel disables both.
        /// </summary>
        private void ribLog_DropDownShowing(object sender, EventArgs e)
        {
            LogWrapper.Info("Click ribLog_DropDownShowing ...");
            if (meterPanel.Controls.Count == 0)
            {
                ribStart.Enabled = ribStop.Enabled = false;
            }
            else
            {
                int count = 0;
                foreach (UcMeterBase ucMeter in meterPanel.Controls)
                {
                    if (!ucMeter.LogFlag)
                        count++;
                }
                ribStart.Enabled = true;
                ribStop.Enabled = true;
                if (count == 0)
                {
                    ribStart.Enabled = false;
                }
                else if (count == meterPanel.Controls.Count)
                {
                    ribStop.Enabled = false;
                }
                Application.DoEvents();
            }
        }

        #region diagnostics
        /// <summary>
        /// Toggles diagnostic mode by flipping the menu check, then reinitializes logging. When on,
        /// it uses Debug level with 5242880 (5 MiB); when off, Info level with 2097152 (2 MiB).
        /// Both use 10 and daily archiving.
        /// </summary>
        private void ribtnDiagnostics_Click(object sender, EventArgs e)
        {
            ribbonDiagnostics.Checked = !ribbonDiagnostics.Checked;
            LogWrapper.DiagnosticsMode = ribbonDiagnostics.Checked;

            var productName = GlobalParameters.Instance.ClientProductDirName;
            if (!string.IsNullOrEmpty(GlobalParameters.Instance.CustomizeSoftwareFullName))
            {
                productName = GlobalParameters.Instance.CustomizeSoftwareFullName;
            }

            // Both branches log the environment details from MyEnvironment and show Enable or
            // Deactivate based on the new DiagnosticsMode value.
            if (ribbonDiagnostics.Checked)
            {
                LogLevel logLevel = LogLevel.Debug;
                LogWrapper.Initialize(GlobalParameters.Instance.CompanyDirName, productName, "Logs", logLevel, 10, 5242880, FileArchivePeriod.Day);
                LogWrapper.Debug(string.Format("{0} in diagnostic mode......", LogWrapper.DiagnosticsMode));

                string sMsg = LogWrapper.DiagnosticsMode ? "Enable !" : "Deactivate !";

                MyEnvironment enviro = new MyEnvironment();
                LogWrapper.Debug(enviro.ToString());
                MessageBox.Show(sMsg, productName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
            else
            {
                LogLevel logLevel = LogLevel.Info;
                LogWrapper.Initialize(GlobalParameters.Instance.CompanyDirName, productName, "Logs", logLevel, 10, 2097152, FileArchivePeriod.Day);
                LogWrapper.Info(string.Format("{0} in diagnostic mode......", LogWrapper.DiagnosticsMode));

                MyEnvironment enviro = new MyEnvironment();
                LogWrapper.Info(enviro.ToString());

                string sMsg = LogWrapper.DiagnosticsMode ? "Enable !" : "Deactivate !";
                MessageBox.Show(sMsg, productName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Exports the roaming Logs folder as a zip file the user chooses. Nothing happens if the
        /// folder is missing.
        /// </summary>
        private void rbtnPath_Click(object sender, EventArgs e)
        {
            string sourceLogPath = GlobalParameters.SoftwareAppDataRoamingDirectoryPath + "\\Logs";
            if (Directory.Exists(sourceLogPath))
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.InitialDirectory = SystemSet.Instance["DefaultDirectory"];
                dialog.Filter = "ZIP|*.zip";

                // The default file name carries the current date as yyyyMMdd.
                dialog.FileName = string.Format("LogII_ErrorLog_{0}", (DateTime.Now).ToString("yyyyMMdd"));
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Writes the software version as a log entry before the folder is
                        // compressed.
                        Exception ex = new Exception("Version:" + SoftwareService.SoftVersion);
                        LogWrapper.Exception(ex);
                        ZipHelper centerHelper = new ZipHelper();
                        centerHelper.Compress(dialog.FileName, "123", sourceLogPath);

                        // The saved file's folder is everything before its last backslash, so
                        // C:\Out\log.zip gives C:\Out. Explorer opens that folder if it exists.
                        string dir = dialog.FileName.Substring(0, dialog.FileName.LastIndexOf("\\"));
                        if (Directory.Exists(dir))
                        {
                            System.Diagnostics.Process.Start("explorer.exe", dir);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
            }
        }
        #endregion diagnostics

        /// <summary>
        /// Every drag over the panel is accepted as Copy; the drop handler decides what it can use.
        /// </summary>
        private void meterPanel_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Reorders meters by drag. For each meter type, the handler looks up the payload by that
        /// type's format and moves a match to the child index of the control under the cursor.
        /// </summary>
        private void meterPanel_DragDrop(object sender, DragEventArgs e)
        {
            // Shared by all the type blocks below. Once one block moves a meter, each later block
            // that matches also rewrites the saved order.
            bool serialNumberChanged = false;
            try
            {
                var panel = (Panel)sender;

                // The payload stored under the UcMeterDDT format is cast to MultiUcMeterBase. Null
                // means the drag carries no such data, and the block is skipped.
                var ddt = (MultiUcMeterBase)e.Data.GetData(typeof(UcMeterDDT));
                if (ddt != null)
                {
                    var panelTopPoint = panel.PointToClient(new Point(e.X, e.Y));
                    // A drop on empty panel space finds no child, so the first child becomes the
                    // target and the meter moves to index 0.
                    Control c = panel.GetChildAtPoint(panelTopPoint);
                    if (c == null)
                    {
                        c = panel.Controls[0];
                    }
                    // With three meters, dropping the one at index 2 onto index 0 sets its index
                    // to 0 and shifts the others to 1 and 2.
                    int newindex = panel.Controls.GetChildIndex(c, false);
                    int moveindex = panel.Controls.GetChildIndex(ddt, false);
                    if (newindex != moveindex)
                    {
                        panel.Controls.SetChildIndex(ddt, newindex);
                        // Repaints the panel so the new order shows at once.
                        panel.Invalidate();
                        serialNumberChanged = true;
                    }

                    // The order is saved only when auto-save is on (see ribSetting_Click) and a
                    // move has happened.
                    if (!IsNotAutoSaveDeviceOrder && serialNumberChanged)
                    {
                        // The list starts with a separator, so three panels give ";SN1;SN2;SN3",
                        // with serials in child-index order, whatever the meter type of each panel.
                        string snListString = "";
                        for (int i = 0; i < panel.Controls.Count; i++)
                        {
                            var ucMeterBase = (UcMeterBase)panel.Controls[i];
                            snListString = snListString + ";" + ucMeterBase.MeterInfo.SN;
                        }
                        // The string replaces DeviceOrderBySN in the DeviceOrder section of the
                        // profile INI.
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "DeviceOrderBySN", snListString);
                    }
                }

                // Same move and save steps as above, for data under the UcMeterDPC2 format.
                var dpc2 = (MultiUcMeterBase)e.Data.GetData(typeof(UcMeterDPC2));
                if (dpc2 != null)
                {
                    var panelTopPoint = panel.PointToClient(new Point(e.X, e.Y));
                    Control c = panel.GetChildAtPoint(panelTopPoint);
                    if (c == null)
                    {
                        c = panel.Controls[0];
                    }
                    int newindex = panel.Controls.GetChildIndex(c, false);
                    int moveindex = panel.Controls.GetChildIndex(dpc2, false);
                    if (newindex != moveindex)
                    {
                        panel.Controls.SetChildIndex(dpc2, newindex);
                        panel.Invalidate();
                        serialNumberChanged = true;
                    }

                    if (!IsNotAutoSaveDeviceOrder && serialNumberChanged)
                    {
                        string snListString = "";
                        for (int i = 0; i < panel.Controls.Count; i++)
                        {
                            var ucMeterBase = (UcMeterBase)panel.Controls[i];
                            snListString = snListString + ";" + ucMeterBase.MeterInfo.SN;
                        }
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "DeviceOrderBySN", snListString);
                    }
                }

                // Same steps for data under the UcMeterDPCEX_PTR format.
                var dpcExPTR = (MultiUcMeterBase)e.Data.GetData(typeof(UcMeterDPCEX_PTR));
                if (dpcExPTR != null)
                {
                    var panelTopPoint = panel.PointToClient(new Point(e.X, e.Y));
                    Control c = panel.GetChildAtPoint(panelTopPoint);
                    if (c == null)
                    {
                        c = panel.Controls[0];
                    }
                    int newindex = panel.Controls.GetChildIndex(c, false);
                    int moveindex = panel.Controls.GetChildIndex(dpcExPTR, false);
                    if (newindex != moveindex)
                    {
                        panel.Controls.SetChildIndex(dpcExPTR, newindex);
                        panel.Invalidate();
                        serialNumberChanged = true;
                    }

                    if (!IsNotAutoSaveDeviceOrder && serialNumberChanged)
                    {
                        string snListString = "";
                        for (int i = 0; i < panel.Controls.Count; i++)
                        {
                            var ucMeterBase = (UcMeterBase)panel.Controls[i];
                            snListString = snListString + ";" + ucMeterBase.MeterInfo.SN;
                        }
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "DeviceOrderBySN", snListString);
                    }
                }

                // Same steps for data under the UcMeterDPCEX_PGC format.
                var dpcExPGC = (MultiUcMeterBase)e.Data.GetData(typeof(UcMeterDPCEX_PGC));
                if (dpcExPGC != null)
                {
                    var panelTopPoint = panel.PointToClient(new Point(e.X, e.Y));
                    Control c = panel.GetChildAtPoint(panelTopPoint);
                    if (c == null)
                    {
                        c = panel.Controls[0];
                    }
                    int newindex = panel.Controls.GetChildIndex(c, false);
                    int moveindex = panel.Controls.GetChildIndex(dpcExPGC, false);
                    if (newindex != moveindex)
                    {
                        panel.Controls.SetChildIndex(dpcExPGC, newindex);
                        panel.Invalidate();
                        serialNumberChanged = true;
                    }

                    if (!IsNotAutoSaveDeviceOrder && serialNumberChanged)
                    {
                        string snListString = "";
                        for (int i = 0; i < panel.Controls.Count; i++)
                        {
                            var ucMeterBase = (UcMeterBase)panel.Controls[i];
                            snListString = snListString + ";" + ucMeterBase.MeterInfo.SN;
                        }
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "DeviceOrderBySN", snListString);
                    }
                }

                // Same steps for data under the UcMeterDPCEX_DPC format.
                var dpcExDPC = (MultiUcMeterBase)e.Data.GetData(typeof(UcMeterDPCEX_DPC));
                if (dpcExDPC != null)
                {
                    var panelTopPoint = panel.PointToClient(new Point(e.X, e.Y));
                    Control c = panel.GetChildAtPoint(panelTopPoint);
                    if (c == null)
                    {
                        c = panel.Controls[0];
                    }
                    int newindex = panel.Controls.GetChildIndex(c, false);
                    int moveindex = panel.Controls.GetChildIndex(dpcExDPC, false);
                    if (newindex != moveindex)
                    {
                        panel.Controls.SetChildIndex(dpcExDPC, newindex);
                        panel.Invalidate();
                        serialNumberChanged = true;
                    }

                    if (!IsNotAutoSaveDeviceOrder && serialNumberChanged)
                    {
                        string snListString = "";
                        for (int i = 0; i < panel.Controls.Count; i++)
                        {
                            var ucMeterBase = (UcMeterBase)panel.Controls[i];
                            snListString = snListString + ";" + ucMeterBase.MeterInfo.SN;
                        }
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "DeviceOrderBySN", snListString);
                    }
                }

                // UcMeterDPG and UcMeterDPGW payloads are cast to their own types, not to
                // MultiUcMeterBase.
                var dpg = (UcMeterDPG)e.Data.GetData(typeof(UcMeterDPG));
                if (dpg != null)
                {
                    var panelTopPoint = panel.PointToClient(new Point(e.X, e.Y));
                    Control c = panel.GetChildAtPoint(panelTopPoint);
                    if (c == null)
                    {
                        c = panel.Controls[0];
                    }
                    int newindex = panel.Controls.GetChildIndex(c, false);
                    int moveindex = panel.Controls.GetChildIndex(dpg, false);
                    if (newindex != moveindex)
                    {
                        panel.Controls.SetChildIndex(dpg, newindex);
                        panel.Invalidate();
                        serialNumberChanged = true;
                    }
                    if (!IsNotAutoSaveDeviceOrder && serialNumberChanged)
                    {
                        string snListString = "";
                        for (int i = 0; i < panel.Controls.Count; i++)
                        {
                            var ucMeterBase = (UcMeterBase)panel.Controls[i];
                            snListString = snListString + ";" + ucMeterBase.MeterInfo.SN;
                        }
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "DeviceOrderBySN", snListString);
                    }
                }

                var dpgw = (UcMeterDPGW)e.Data.GetData(typeof(UcMeterDPGW));
                if (dpgw != null)
                {
                    var panelTopPoint = panel.PointToClient(new Point(e.X, e.Y));
                    Control c = panel.GetChildAtPoint(panelTopPoint);
                    if (c == null)
                    {
                        c = panel.Controls[0];
                    }
                    int newindex = panel.Controls.GetChildIndex(c, false);
                    int moveindex = panel.Controls.GetChildIndex(dpgw, false);
                    if (newindex != moveindex)
                    {
                        panel.Controls.SetChildIndex(dpgw, newindex);
                        panel.Invalidate();
                        serialNumberChanged = true;
                    }

                    if (!IsNotAutoSaveDeviceOrder && serialNumberChanged)
                    {
                        string snListString = "";
                        for (int i = 0; i < panel.Controls.Count; i++)
                        {
                            var ucMeterBase = (UcMeterBase)panel.Controls[i];
                            snListString = snListString + ";" + ucMeterBase.MeterInfo.SN;
                        }
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "DeviceOrderBySN", snListString);
                    }
                }

                // VGUcMeter is moved, but this block writes no order itself. The flag it sets is
                // used by the HPC block if that block also matches.
                var vg = (VGUcMeter)e.Data.GetData(typeof(VGUcMeter));
                if (vg != null)
                {
                    var panelTopPoint = panel.PointToClient(new Point(e.X, e.Y));
                    Control c = panel.GetChildAtPoint(panelTopPoint);
                    if (c == null)
                    {
                        c = panel.Controls[0];
                    }
                    int newindex = panel.Controls.GetChildIndex(c, false);
                    int moveindex = panel.Controls.GetChildIndex(vg, false);
                    if (newindex != moveindex)
                    {
                        panel.Controls.SetChildIndex(vg, newindex);
                        panel.Invalidate();
                        serialNumberChanged = true;
                    }
                }

                // Last type checked, with the same move and save steps as the DDT block.
                var hpc = (UcMeterHPC)e.Data.GetData(typeof(UcMeterHPC));
                if (hpc != null)
                {
                    var panelTopPoint = panel.PointToClient(new Point(e.X, e.Y));
                    Control c = panel.GetChildAtPoint(panelTopPoint);
                    if (c == null)
                    {
                        c = panel.Controls[0];
                    }
                    int newindex = panel.Controls.GetChildIndex(c, false);
                    int moveindex = panel.Controls.GetChildIndex(hpc, false);
                    if (newindex != moveindex)
                    {
                        panel.Controls.SetChildIndex(hpc, newindex);
                        panel.Invalidate();
                        serialNumberChanged = true;
                    }

                    if (!IsNotAutoSaveDeviceOrder && serialNumberChanged)
                    {
                        string snListString = "";
                        for (int i = 0; i < panel.Controls.Count; i++)
                        {
                            var ucMeterBase = (UcMeterBase)panel.Controls[i];
                            snListString = snListString + ";" + ucMeterBase.MeterInfo.SN;
                        }
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "DeviceOrderBySN", snListString);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the drop is logged, and the remaining type blocks are
                // skipped.
                LogWrapper.Exception(ex);
            }
        }
    }
}
