/*
 * Backs a settings form. Its event handlers keep paired radio buttons mutually exclusive, switch
 * dependent inputs on or off, validate a short date format, copy certificate templates into the
 * user template directory, manage the output directory, build a certificate number preview, edit
 * the network device table held by NetDeviceConfig, and zero the connected machine. The
 * InitializeSetting methods remove the tab pages the current mode does not use and call
 * InitializeUI. The two DPG variants then load the controls from the data picker's CollectSetting
 * and the gauge's DeviceProfile before calling InitializeWarn, and the ref variant also calls
 * InitializeBeep. They share the form fields DataPicker, MyGauge, module, templetStyleType and
 * intervalSeconds with the form's other partial files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using BrareLia.BizLogic;
using BrareLia.Base;
using BrareLia.DataAccess;
using static BrareLia.DataAccess.DataSet;
using BrareLia.IOComm;
using BrareLia.Properties;
using BrareLia.Model;


using Selbera.Domain.DataProcessing;
using System.Linq;
using BrareLia.NetConn;
using BrareLia.Module;

namespace BrareLia.Forms
{
    /// <summary>
    /// 收集设置窗口
    /// </summary>
    public partial class frmCollectSetting : Form
    {
        #region 事件处理
        /// <summary>
        /// Keeps rbtnNoSetSenior and rbtnCustomSenior opposite each other. After both assignments
        /// run, the minutes input follows only the no-set option, while the days and hours inputs
        /// are enabled only when fast mode is off and no-set is unchecked.
        /// </summary>
        private void rbtnNoSetSenior_CheckedChanged(object sender, EventArgs e)
        {
            rbtnCustomSenior.Checked = !rbtnNoSetSenior.Checked;
            nbtnSeniorTotalDays.Enabled = nbtnSeniorTotalHours.Enabled = nbtnSeniorTotalMinutes.Enabled = !rbtnNoSetSenior.Checked;
            nbtnSeniorTotalDays.Enabled = nbtnSeniorTotalHours.Enabled = !rbtnFastMode.Checked && !rbtnNoSetSenior.Checked;
        }
        /// <summary>
        /// Mirrors rbtnMode into rbtnFastMode. It shows the interval hour, minute and second inputs
        /// and their labels only outside fast mode, and the fast-interval label only in fast mode.
        /// </summary>
        private void rbtnMode_CheckedChanged(object sender, EventArgs e)
        {
            rbtnFastMode.Checked = !rbtnMode.Checked;
            nbtnSeniorIntervalHours.Visible = labelIntervalHours.Visible = nbtnSeniorIntervalMinutes.Visible = nbtnSeniorIntervalSeconds.Visible =
                labelIntervalMinutes.Visible = labelIntervalSeconds.Visible = !rbtnFastMode.Checked;
            nbtnSeniorTotalDays.Enabled = nbtnSeniorTotalHours.Enabled = !rbtnFastMode.Checked && rbtnNoSetSenior.Checked;
            // Leaving fast mode re-enables and checks the no-set option, and entering fast mode
            // disables and unchecks it.
            rbtnNoSetSenior.Enabled = rbtnNoSetSenior.Checked = !rbtnFastMode.Checked;
            labelFastIntervalSeconds.Visible = rbtnFastMode.Checked;

            // For DPS_EX gauges, fast mode is refused when the machine reports no high-speed
            // support. The warning shows the version with the "DPS-EX" text stripped, then
            // rbtnMode is checked again. A null MyGauge skips the check, and the re-check cannot
            // warn twice because the condition needs rbtnMode unchecked.
            if (this.MyGauge?.DeviceType == DeviceTypeEnum.DPS_EX)
            {
                DPSEXMachine machine = DataPickerDPSEX.MachineInstance;
                if (!machine.GetIsSupportHignSpeedCollectVersion() && !rbtnMode.Checked)
                {
                    MessageBox.Show(string.Format(LangService.Resources["DPS_EX_Version_Tip"], machine.Version.Replace("DPS-EX", "").Trim()),
                   LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    rbtnMode.Checked = true;
                }
            }
        }
        private void comboFastInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        // PJ 日付フォーマット
        private void cboDateFormat_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 符号自动转换大小写
            if (e.KeyChar.Equals('D')) e.KeyChar = 'd';
            else if (e.KeyChar.Equals('m')) e.KeyChar = 'M';
            else if (e.KeyChar.Equals('Y')) e.KeyChar = 'y';
        }

        // PJ 日付フォーマット
        private void cboDateFormat_Validating(object sender, CancelEventArgs e)
        {
            // Drops any error left from an earlier failed validation before checking again.
            errorProvider1.Clear();

            string dateFormat = cboDateFormat.Text.Trim();
            // An empty entry is not an error: it falls back to the first list entry and lets focus
            // leave.
            if (dateFormat.Equals(""))
            {
                cboDateFormat.SelectedIndex = 0;
                return;
            }
            
            // A format passes only when it contains at least one of d, M or y and nothing is left
            // after removing those letters and the separators "-", "." and "/". The checks are
            // case-sensitive, so "mm" fails.
            bool isDayorMonthOryear = false; // 是否存在日、月或年
            if (dateFormat.Contains("d") || dateFormat.Contains("M") || dateFormat.Contains("y"))
            {
                isDayorMonthOryear = true;
            }

            // Example: "yyyy/MM/dd" leaves "" and passes; "yyyy MM dd" leaves two spaces and
            // fails; "--" has no letter and fails.
            string remain = dateFormat.Replace("d", "").Replace("M", "").Replace("y", "")
                .Replace("-", "").Replace(".", "").Replace("/", "");

            if ((!isDayorMonthOryear) || (remain.Length > 0))
            {
                errorProvider1.SetError(cboDateFormat, LangService.Resources["ShortDateFormatError"]); // エラー表示
                // Cancelling keeps focus on the combo box until the format is corrected.
                e.Cancel = true;
                return;
            }
        }

        private void cboDateFormat_Validated(object sender, EventArgs e)
        {
            // Runs only after validation succeeds, so it removes the error icon once the text is
            // accepted.
            errorProvider1.Clear();
        }

        //GJ 温度显示设置
        private void cbIsTemperatureHidden_CheckedChanged(object sender,EventArgs e)
        {
            // When the temperature is hidden, every control in panel5 is disabled.
            if(cbIsTemperatureHidden.Checked)
            {
                panel5.Enabled = false;
            }
            else
            {
                panel5.Enabled = true;
            }  
        }

        // 保存期间数据模板设置
        private void rbnDefault_CheckedChanged(object sender, EventArgs e)
        {
            // rbnDefault and rbnCustom are kept opposite each other. The custom template group and
            // the fixed-picture-size checkbox are visible only in custom mode.
            rbnCustom.Checked = !rbnDefault.Checked;
            gpbCustom.Visible = rbnCustom.Checked;
            chkFixPictureSize.Visible= rbnCustom.Checked;

            if (rbnCustom.Checked)
            {
                // Switching to custom calls ResetDefaultTemplate with false, whereas the reset
                // link passes true.
                ResetDefaultTemplate(false);
            }
        }
        // 编辑样式模板
        private void lnkEditTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // File names carry the current UI culture name: culture "en-US" gives
            // Template_en-US.xls and Template_en-US_MultiChannels.xls, under the startup Templates
            // folder and under the custom template directory.
            string systemPath = string.Format("{0}\\Templates\\Template_{1}.xls", Application.StartupPath, Thread.CurrentThread.CurrentUICulture.ToString());
            string userPath = string.Format("{0}\\Template_{1}.xls", GlobalParameters.CustomCertificateTemplateDirectoryPath, Thread.CurrentThread.CurrentUICulture.ToString());
            string systemPath2 = string.Format("{0}\\Templates\\Template_{1}_MultiChannels.xls", Application.StartupPath, Thread.CurrentThread.CurrentUICulture.ToString());
            string userPath2 = string.Format("{0}\\Template_{1}_MultiChannels.xls", GlobalParameters.CustomCertificateTemplateDirectoryPath, Thread.CurrentThread.CurrentUICulture.ToString());

            try
            {
                // A system template is copied only when the user copy is missing, so existing user
                // edits are never overwritten. The directory is created first because File.Copy
                // needs it to exist.
                if (!File.Exists(userPath) && File.Exists(systemPath))
                {
                    if (!Directory.Exists(GlobalParameters.CustomCertificateTemplateDirectoryPath))
                    {
                        Directory.CreateDirectory(GlobalParameters.CustomCertificateTemplateDirectoryPath);
                    }
                    File.Copy(systemPath, userPath, true);
                }
                if (!File.Exists(userPath2) && File.Exists(systemPath2))
                {
                    if (!Directory.Exists(GlobalParameters.CustomCertificateTemplateDirectoryPath))
                    {
                        Directory.CreateDirectory(GlobalParameters.CustomCertificateTemplateDirectoryPath);
                    }
                    File.Copy(systemPath2, userPath2, true);
                }                
                
                
                // Explorer opens on the template directory only when both the single and
                // multi-channel user files exist, after Utilities.RemoveFileReadOnly is called on
                // each.
                if (File.Exists(userPath) && File.Exists(userPath2))
                {
                    Utilities.RemoveFileReadOnly(userPath);
                    Utilities.RemoveFileReadOnly(userPath2);
                     System.Diagnostics.Process.Start("explorer.exe", GlobalParameters.CustomCertificateTemplateDirectoryPath);
                    
                }
            }
            catch (Exception ex)
            {
                // Any I/O or process failure is only logged at debug level; the user sees no
                // message.
                LogWrapper.Debug(ex.Message);
                
            }
        }

        // 恢复样式模板到默认
        private void lnkResetTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Unlike the custom radio button path, this passes true to ResetDefaultTemplate.
            ResetDefaultTemplate(true);
        }

        private void btnModifyDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = LangService.Resources["MESSAGE_I_DIRECTORY_SELECT"];
            fb.ShowNewFolderButton = true;
            // The dialog starts at the current directory only if it exists. Cancelling leaves
            // txtDefaultDir unchanged.
            if (Directory.Exists(txtDefaultDir.Text))
            {
                fb.SelectedPath = txtDefaultDir.Text;
            }

            if (fb.ShowDialog() == DialogResult.OK)
            {
                txtDefaultDir.Text = fb.SelectedPath;
            }
        }

        private void btnResetDir_Click(object sender, EventArgs e)
        {
            // Restores the text box to GlobalParameters.SoftwareMyDocumentsDirectoryPath; nothing
            // is written to disk here.
            txtDefaultDir.Text = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
        }

        private void btnManageDir_Click(object sender, EventArgs e)
        {
            try
            {
                // The directory is created if missing so the shell has something to open. A bad
                // path or an access failure is logged and reported as an invalid directory.
                if (!Directory.Exists(txtDefaultDir.Text))
                {
                    Directory.CreateDirectory(txtDefaultDir.Text);
                }
                System.Diagnostics.Process.Start(txtDefaultDir.Text);
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.Message);
                MessageBox.Show(LangService.Resources["MESSAGE_I_DIRECTORY_INVALID"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void btnClearDir_Click(object sender, EventArgs e)
        {
            // After confirmation, deletes only top-level files ending in .xls, .csv, .xml or .zip.
            // Subdirectories are untouched, and the suffix test is case-sensitive, so "a.XLS"
            // stays.
            if (MessageBox.Show(LangService.Resources["MESSAGE_I_DIRECTORY_CLEAR"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                if (Directory.Exists(txtDefaultDir.Text))
                {
                    // An exception part way through stops the loop and shows the failure message;
                    // files deleted before it stay deleted.
                    try
                    {
                        string[] files = Directory.GetFiles(txtDefaultDir.Text);
                        foreach (string file in files)
                        {
                            if (file.EndsWith(".xls") || file.EndsWith(".csv") || file.EndsWith(".xml") || file.EndsWith(".zip"))
                            {
                                File.Delete(file);
                            }
                        }
                        MessageBox.Show(LangService.Resources["MESSAGE_I_DIRECTORY_CLEAR_SUCCEEDED"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch
                    {
                        MessageBox.Show(LangService.Resources["MESSAGE_I_DIRECTORY_CLEAR_FAILED"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                else
                {
                    MessageBox.Show(LangService.Resources["MESSAGE_I_DIRECTORY_INVALID"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }

        private void BuildPreview(object sender, EventArgs e)
        {
            // Preview = prefix + next number left-padded with zeros to nudCertLength + postfix.
            // Example: prefix "A", number 42, length 5, postfix "-B" gives "A00042-B".
            lblCertificatePreviewNo.Text = String.Format("{0}{1}{2}", txtPrefix.Text, nudNextCertificateNo.Value.ToString().PadLeft((int)nudCertLength.Value, '0'), txtPostfix.Text);

            // Only NumericUpDown senders grow the length field. The field is raised to the digit
            // count of the next number when that count exceeds it and fits its Maximum; it never
            // shrinks. Example: 123456 with length 5 becomes length 6. If the digit count exceeds
            // Maximum, the length is left alone and the number is shown unpadded.
            if (sender.GetType() == typeof(NumericUpDown))
            {
                int nLength = ((long)nudNextCertificateNo.Value).ToString().Length;
                if (nLength > nudCertLength.Value)
                {
                    if (nLength <= nudCertLength.Maximum)
                    {
                        nudCertLength.Value = nLength;
                    }
                }
            }
        }

        private void CertNumberChange_KeyUp(object sender, KeyEventArgs e)
        {
            // Forwards key releases, so the preview is rebuilt while the user types as well as on
            // other events wired to BuildPreview.
            BuildPreview(sender, e);
        }

        private void chkAlarmOpen_CheckedChanged(object sender, EventArgs e)
        {
            // The upper alarm unit and value inputs are usable only while chkAlarmUpOpen is
            // checked.
            cboUpUnit.Enabled = txtUpperValue.Enabled = chkAlarmUpOpen.Checked;
        }

        private void chkAlarmDownOpen_CheckedChanged(object sender, EventArgs e)
        {
            // The lower alarm unit and value inputs are usable only while chkAlarmDownOpen is
            // checked.
            cboLowUnit.Enabled = txtLowerValue.Enabled = chkAlarmDownOpen.Checked;
        }

        private void btnZero_Click(object sender, EventArgs e)
        {
            // SetZero returning true shows the locked state and a success message; false shows
            // unlocked and a failure message.
            MachineBase machine = DataPicker.MachineInstance;
            try
            {
                bool resultReadZeroState = machine.SetZero();
                if (resultReadZeroState)
                {
                    lblLockStateInfo.Text = LangService.Resources["ZeroFunction_Lock"];
                    rbtLock.Checked = true;
                    MessageBox.Show(LangService.Resources["ZeroFunction_Success"]);
                }
                else
                {
                    lblLockStateInfo.Text = LangService.Resources["ZeroFunction_Unlock"];
                    rbtUnlock.Checked = true;
                    MessageBox.Show(LangService.Resources["ZeroFunction_Fail"]);
                }
            }
            catch
            {
                
            }
            finally
            {
                // Exceptions from SetZero are swallowed without a message. The machine obtained
                // from DataPicker.MachineInstance is disposed on every path.
                machine.Dispose();
            }
        }
        #region COM屏蔽
        /// <summary>
        /// 加入COM禁止队列
        /// </summary>
        public void SetSerialPortBlacklist(List<string> list)
        {
            // Stores the caller's list reference itself, so later changes to that list are visible
            // through SerialPortBlacklist.
            SerialPortBlacklist = list;
            if (list==null || list.Count == 0)
            {
                txtShieldPortNames.Text = string.Empty;
            }else
            {
                // Shows the names comma-joined, for example ["COM3","COM5"] gives "COM3,COM5"; a
                // null or empty list clears the text box.
                txtShieldPortNames.Text = string.Join(",", list);
            }
        }
        private void txtShieldPortNames_TextChanged(object sender, EventArgs e)
        {
        }
        #endregion


        
        #region Net
        private void dgvNetDevice_Click(object sender, EventArgs e)
        {
            if (dgvNetDevice.Columns.Contains("ID"))
            {
                // Hides the ID column again on every click.
                dgvNetDevice.Columns["ID"].Visible = false;
            }
            // Gray text is treated as a placeholder: clicking it turns the text black and starts
            // editing with the contents selected.
            if (dgvNetDevice.CurrentCell.Style.ForeColor == Color.LightGray)
            {
                dgvNetDevice.CurrentCell.Style.ForeColor = Color.Black;
                dgvNetDevice.BeginEdit(true);
            }
        }

        private void dgvNetDevice_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 3 holds the enabled checkbox. EditedFormattedValue is read because a
            // checkbox's Value is not committed yet when CellContentClick fires.
            if (e.ColumnIndex == 3)
            {
                bool Enable = false;
                string port = string.Empty;
                string endport = string.Empty;
                // Port text "8000-8010" gives port "8000" and endport "8010"; a plain "8000"
                // leaves endport empty.
                if (dgvNetDevice.SelectedRows[0].Cells["Port"].Value.ToString().Contains("-"))
                {
                    string[] ports = dgvNetDevice.SelectedRows[0].Cells["Port"].Value.ToString().Split('-');
                    port = ports[0];
                    if (ports.Length > 1)
                    {
                        endport = ports[1];
                    }
                }
                else
                {
                    port = dgvNetDevice.SelectedRows[0].Cells["Port"].Value.ToString();
                }
                string ip = dgvNetDevice.SelectedRows[0].Cells["IP"].Value.ToString();
                // The enabled flag comes from the clicked cell, while IP, ports and NetID come
                // from the first selected row.
                Enable = (bool)(dgvNetDevice.Rows[e.RowIndex].Cells[e.ColumnIndex].EditedFormattedValue);
                string id = dgvNetDevice.SelectedRows[0].Cells["NetID"].Value.ToString();
                int index = NetDeviceConfig.Instance.UpdateByID(ip, port, endport, Enable,DataConverter.ICStringToInt32(id));                
            }
        }

        private void btnAddNet_Click(object sender, EventArgs e)
        {
            NetConnInputForm netInput = new NetConnInputForm();
            // The input dialog is modal, so the table is read only after the user closes it.
            netInput.ShowDialog();
            NetDeviceConfigDataTable table = NetDeviceConfig.Instance.GetTable();
            // A row is appended only when the dialog produced an IP. In that case Ports must hold
            // at least one entry, and a second entry becomes EndPort.
            if (!string.IsNullOrEmpty(netInput.Device.IP))
            {
                NetDeviceConfigRow row = table.NewNetDeviceConfigRow();
                if (!string.IsNullOrEmpty(netInput.ID))
                {
                    // NetID is set only when the dialog supplied an ID; long.Parse throws on
                    // non-numeric text.
                    row.NetID = long.Parse(netInput.ID);
                }
                row.IP = netInput.Device.IP;
                row.FirstPort = netInput.Device.Ports[0].ToString();
                if (netInput.Device.Ports.Count > 1)
                {
                    row.EndPort = netInput.Device.Ports[1].ToString();
                }
                // New devices always start enabled.
                row.Enabled = true;
                table.AddNetDeviceConfigRow(row);
            }
            // UpdateTable runs even when no row was added. The grid is refreshed only when it
            // reports success.
            if (NetDeviceConfig.Instance.UpdateTable(table))
            {
                RefreshDGV();
            }
        }

        private void btnloseNet_Click(object sender, EventArgs e)
        {
            // No selection does nothing. One row is deleted by NetID after confirmation and the
            // grid is refreshed on success.
            switch (dgvNetDevice.SelectedRows.Count)
            {
                case 0: break;
                case 1:
                    if (MessageBox.Show(LangService.Resources["DataManager_DeletePrompt"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        if (NetDeviceConfig.Instance.Delete(dgvNetDevice.SelectedRows[0].Cells["NetID"].Value.ToString()))
                        {
                            RefreshDGV();
                        }
                    }
                    else
                    {
                        break;
                    }
                    break;
                default:
                    // Several rows are deleted one by one after a single confirmation. The grid is
                    // refreshed only when every deletion reports success.
                    if (MessageBox.Show(LangService.Resources["DataManager_DeletePrompt"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        NetDeviceConfigDataTable newTable = (NetDeviceConfigDataTable)NetDbSource;
                        bool flag = true;
                        for (int i = 0; i < dgvNetDevice.SelectedRows.Count; i++)
                        {
                            if (NetDeviceConfig.Instance.Delete(dgvNetDevice.SelectedRows[i].Cells["NetID"].Value.ToString()))
                            {

                            }
                            else
                            {
                                flag = false;
                            }
                        }
                        if (flag)
                        {
                            RefreshDGV();
                        }
                    }
                    else
                    {
                        break;
                    }
                    break;
            }
        }

        private void btnFixNet_Click(object sender, EventArgs e)
        {
            // Rebuilds the selected row's settings into a NetDeviceHelper for the edit dialog.
            if (dgvNetDevice.SelectedRows.Count == 0) return;
            bool enabled = (bool)dgvNetDevice.SelectedRows[0].Cells["Enabled"].EditedFormattedValue;
            string id = dgvNetDevice.SelectedRows[0].Cells["NetID"].Value.ToString();
            NetDeviceHelper helper = new NetDeviceHelper();
            helper.IP = dgvNetDevice.SelectedRows[0].Cells["IP"].Value.ToString();
            string port = string.Empty;
            // "8000-8010" becomes Ports {8000, 8010}, and a single value becomes a one-entry list.
            // int.Parse throws on non-numeric text and nothing here catches it.
            if (dgvNetDevice.SelectedRows[0].Cells["Port"].Value.ToString().Contains("-"))
            {
                string[] ports = dgvNetDevice.SelectedRows[0].Cells["Port"].Value.ToString().Split('-');
                helper.Ports = new List<int>() { int.Parse(ports[0]), int.Parse(ports[1]) };
            }
            else
            {
                helper.Ports = new List<int>() { int.Parse(dgvNetDevice.SelectedRows[0].Cells["Port"].Value.ToString()) };
            }
            NetConnInputForm netInput = new NetConnInputForm(helper, id);
            netInput.ShowDialog();
            // The grid is refreshed after the dialog closes, whatever the user did in it.
            RefreshDGV();
        }
        #endregion

        private void cbAskSyncDeviceRec_CheckedChanged(object sender, EventArgs e)
        {
            // While asking each time is checked, the fixed sync option cannot be changed.
            cbSyncDeviceRec.Enabled =!cbAskSyncDeviceRec.Checked;
        }

        protected override void WndProc(ref Message m)
        {
            // Message 786 with WParam 110 triggers HideAndAppearTimeOut. Every message, including
            // that one, is still passed on to base.WndProc.
            if (m.Msg == 786)
            {
                if (m.WParam.ToInt32() == 110)
                {
                    HideAndAppearTimeOut();
                }
            }
            base.WndProc(ref m);
        }
        #endregion

        #region 业务方法
        private bool InitializeSettingAll()
        {
            try
            {
                // This mode hides the senior, gauge profile, zero function and decimal tabs.
                tabControl1.TabPages.Remove(tabGeneralSenior);
                tabControl1.TabPages.Remove(tabGaugeProfile);
                tabControl1.TabPages.Remove(tabZeroFunction);
                tabControl1.TabPages.Remove(tabDemical);
                // Each stored Bluetooth setting becomes a grid row with MAC, name and enabled flag
                // in columns 0 to 2. A null list leaves the grid empty.
                List<BluetoothHelper.BluetoothCommunicationSetting> list = BluetoothHelper.Read();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        int index = dgvBLEDevice.Rows.Add(1);
                        DataGridViewRow row = dgvBLEDevice.Rows[index];
                        row.Cells[0].Value = list[i].MAC;
                        row.Cells[1].Value = list[i].Name;
                        row.Cells[2].Value = list[i].Enabled;
                    }
                }
                StringBuilder sbTip=new StringBuilder();
                sbTip.AppendLine(iResource.GetString("BLESupportDevice"));
                List<string> bleDevices = new List<string>() { "Telveria681", "Telveria685/Ex", "Telveria681A/Ex", "Telveria680A/P/Ex" };
                // The app type is read from the update profile INI. Two app types each append
                // their own model lines to the tip, and the first also replaces the
                // supported-device list; any other type keeps the default list and the header line
                // only.
                if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ConST")
                {
                    sbTip.AppendLine("Fabrikam221/Ex,Fabrikam602/3,Fabrikam326/Ex,Fabrikam285/6Ex");
                    sbTip.AppendLine("Fabrikam210/Ex,Fabrikam218A/P/Ex,Fabrikam211A/Ex,Fabrikam810A,Fabrikam283,Fabrikam228");
                    bleDevices= new List<string>() { "Fabrikam211", "Fabrikam221/Ex", "Fabrikam211A/Ex", "Fabrikam218A/P/Ex" };
                }
                else if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT")
                {
                    sbTip.AppendLine("Telveria685/Ex,Telveria282/4,Telveria226/7/Ex,Telveria273Ex,Telveria260Ex,");
                    sbTip.AppendLine("Telveria601/Ex,Telveria680A/P/Ex,Telveria681A/Ex,Telveria760A/S,Telveria673,Telveria686");
                }
                labelTip.Text = sbTip.ToString();
                // Off is checked first, so the pair still has a selection when the profile value
                // is anything other than exactly "True".
                rbtSwitchOff.Checked = true;
                rbtSwitchOn.Checked = iProfile.GetValue("Bluetooth", "ScanSwitch", GlobalParameters.ProfileFilePath).Equals("True");
                ToolTip tip = new ToolTip();
                // Both sync checkboxes get the same tooltip listing bleDevices.
                tip.SetToolTip(this.cbAskSyncDeviceRec, LangService.Resources["Supported_Devices"] + " " + string.Join(", ", bleDevices));
                tip.SetToolTip(this.cbSyncDeviceRec, LangService.Resources["Supported_Devices"] + " " + string.Join(", ",bleDevices));
                // InitializeUI runs last. Any exception before it returns is logged and reported
                // as false.
                InitializeUI();
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Collect-setting values come from the picker on the gauge's UcMeterDPG control. Baud
        /// rate, chart style, record-name flag and Marker come from the dataPicker argument.
        /// </summary>
        private bool InitializeSettingDPG(SingleDataPickerBase dataPicker, Gauge gauge,string targerUnit)
        {
            try
            {
                MyGauge = gauge;
                // If MeterControl is not a UcMeterDPG, this throws. The catch then logs it and
                // returns false.
                DataPicker = ((gauge.MeterControl as UcMeterDPG).DataPicker) ;                
                // Seven tabs are removed, leaving only the pages this per-gauge mode uses.
                tabControl1.TabPages.Remove(tabGeneralSenior);
                tabControl1.TabPages.Remove(tabDirectory);
                tabControl1.TabPages.Remove(tabAutoNumber);
                tabControl1.TabPages.Remove(tabGaugeProfile);
                tabControl1.TabPages.Remove(tabZeroFunction);
                tabControl1.TabPages.Remove(tabCommunication);
                tabControl1.TabPages.Remove(tabDemical);
                // InitializeUI runs before the values are loaded, so the values set below are the
                // ones the controls end up showing.
                InitializeUI();
                // Assigning a value outside a NumericUpDown's range throws. Initialization then
                // stops here with false, and the fields set above stay set.
                this.nbtnIntervalHours.Value = (decimal)this.DataPicker.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPicker.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPicker.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPicker.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPicker.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPicker.CollectSetting.TotalMinutes;
                // 设置本机连接为不设置
                this.rbtnNoSet.Checked = this.DataPicker.CollectSetting.NoSetTestTime;

                //初始化读值微调选项
                this.cbxBaudRate.Text = dataPicker.BaudRate.ToString();
                this.cbxChartStyle.Text = dataPicker.ChartStyle.ToString();
                this.rbtOpen.Checked = dataPicker.IsRecordName;
                // Keeps the close option opposite the open option.
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text = gauge.DeviceProfile.RoundDecimalDigits.ToString();

                // 初始压力单位显示
                this.lblOffsetUnit.Text = targerUnit;
                // Stores the picker's Marker in the shared module field.
                module = dataPicker.Marker;

                // 设置当前模板风格
                templetStyleType = TempletStyleType.Original211;

                // 初始化警报设置
                InitializeWarn(ref gauge);

                // Returns true only when every step above finished without an exception.
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }


        /// <summary>
        /// Unlike the other DPG variant, this one keeps the gauge profile and zero function tabs
        /// available. It takes everything from the gauge's own picker, stores TotalIntervalSeconds
        /// in intervalSeconds, and also initializes beep settings.
        /// </summary>
        private bool InitializeSettingDPG(ref Gauge gauge)
        {
            try
            {
                this.DataPicker  = (gauge.MeterControl as UcMeterDPG).DataPicker;
                
                tabControl1.TabPages.Remove(tabGeneralSenior);
                tabControl1.TabPages.Remove(tabFormat);
                tabControl1.TabPages.Remove(tabDirectory);
                tabControl1.TabPages.Remove(tabAutoNumber);
                tabControl1.TabPages.Remove(tabCommunication);
                tabControl1.TabPages.Remove(tabDemical);

                InitializeUI();

                this.nbtnIntervalHours.Value = (decimal)this.DataPicker.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPicker.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPicker.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPicker.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPicker.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPicker.CollectSetting.TotalMinutes;
                // 设置本机连接为不设置
                this.rbtnNoSet.Checked = this.DataPicker.CollectSetting.NoSetTestTime;

                //初始化读值微调选项
                this.cbxBaudRate.Text = this.DataPicker.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPicker.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPicker.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text = gauge.DeviceProfile.RoundDecimalDigits.ToString();

                // 初始压力单位显示
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;
                this.intervalSeconds = this.DataPicker.CollectSetting.TotalIntervalSeconds;

                // The zero tab stays only when zero is "1". In that case the machine's lock state
                // is read once to pick the lock or unlock option.
                if (zero == "1")
                {
                    MachineBase machine = DataPicker.MachineInstance;
                    try
                    {
                        bool resultReadZeroState = machine.ReadZeroLockState();
                        lblLockStateInfo.Text = resultReadZeroState ? LangService.Resources["ZeroFunction_Lock"] : LangService.Resources["ZeroFunction_Unlock"];

                        if (resultReadZeroState)
                        {
                            rbtLock.Checked = true;
                        }
                        else
                        {
                            rbtUnlock.Checked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed read is logged and initialization continues. The machine is
                        // disposed either way.
                        LogWrapper.Exception(ex);
                    }
                    finally
                    {
                        machine.Dispose();
                    }
                }
                else
                {
                    // For any other value of zero, the zero function page is removed.
                    tabControl1.TabPages.Remove(tabZeroFunction);
                }               
                module = DataPicker.Marker;

                // 设置当前模板风格
                this.templetStyleType = TempletStyleType.Original211;

                // 初始化警报设置
                InitializeWarn(ref gauge);

                // 初始化Beep参数设置
                InitializeBeep(ref gauge);

                // Returns true once warning and beep settings are loaded; any earlier exception is
                // logged and returns false.
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        #endregion
    }
}
