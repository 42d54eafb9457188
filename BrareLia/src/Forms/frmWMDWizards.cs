/*
 * Guides the user through setting up a wireless master: detecting it, installing a driver,
 * updating firmware and choosing a radio channel, which is saved to SystemSet on Finish. Detection
 * runs on a background thread (CheckWMDThread or DetectWMDThread) that fills the shared fields
 * device and hidDevice and then sets checkFinish, while the calling thread polls that flag and
 * reads the results only after it is set. NextButtonClick branches on the current step index, and
 * InstallDriver and UpdateFirmware each rerun CheckWMD and choose the next step from its result. A
 * device found over HID skips the serial port search and the driver step, and closing through
 * FinishSettings returns OK without storing the channel. IsNeedConfiguration can be called on its
 * own, without showing the form, to decide whether setup is needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selbera.Comm.Core;
using Selbera.Comm.Devices.DPG2;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using System.IO.Ports;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Selbera.Comm.Devices.PGC2;
using System.Xml.XPath;

using System.Xml.Serialization;
namespace BrareLia.Forms
{
    /// <summary>
    /// Setup wizard for the wireless master. Step indexes follow the order steps are added in
    /// InitializeComponent: 0 start, 1 detect, 2 driver install, 3 firmware update, 4 channel.
    /// </summary>
    public class frmWMDWizards : Form
    {
        private WizardBase.WizardControl wizardControl1;
        private WizardBase.StartStep startStep1;
        private WizardBase.IntermediateStep intermediateStep1;
        private WizardBase.IntermediateStep intermediateStep3;
        private WizardBase.IntermediateStep intermediateStep2;
        private WizardBase.IntermediateStep intermediateStep4;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pictureBox1;
        private Panel panel2;
        private PictureBox picPortStatus;
        private Label label2;
        private Label label6;
        private Panel panel1;
        private PictureBox picDeviceStatus;
        private PictureBox picAlarm;
        private Label lblAlarmInfo;
        private Button btnRedetect;
        private Label label1;
        private TextBox txtInstallation;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label4;
        private Label lblCurrentVersion;
        private Label lblLatestVersion;
        private Label label5;
        private Button btnUpdateFirmware;
        private Label label3;
        private NumericUpDown nudChannel;
        private IContainer components = null;

        /// <summary>
        /// Cleared by the waiting method before it starts a worker, and set in that worker's
        /// finally block. The UI thread polls it to know when device and hidDevice hold the new
        /// detection result.
        /// </summary>
        private bool checkFinish = false;
        /// <summary>
        /// Assigned by the detection threads from GetWirelessMaster. Its Port is then rewritten by
        /// them: cleared, then set to the answering COM port or left empty.
        /// </summary>
        private WirelessMasterDriver device = null;
        /// <summary>
        /// This same object is disposed in FinishSettings and IsNeedConfiguration, so it must not
        /// be used after either of them runs.
        /// </summary>
        private DPGWMachine hidDevice = DPGWMachine.GetInstance();
        /// <summary>
        /// Null until detection runs. It stays null when the HID scan finds the device, because
        /// both detection threads return before GetWirelessMaster in that case.
        /// </summary>
        public WirelessMasterDriver WMDevice { get { return device; } }
        public delegate void ShowWizardPrompt();
        /// <summary>
        /// Only builds the controls. The saved channel and translated texts are applied later, in
        /// the Load handler.
        /// </summary>
        public frmWMDWizards()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Restores the saved channel into nudChannel, then swaps the designer texts for translated
        /// ones.
        /// </summary>
        private void frmWMDWizard_Load(object sender, EventArgs e)
        {            
            int channel = 1;
            // TryParse leaves 0 on failure, which is below nudChannel's minimum of 1, so the value
            // is reset to 1.
            if (!int.TryParse(SystemSet.Instance["WirelessChannel"], out channel))
                channel = 1;
            // The stored value must lie within nudChannel's 1..16 range, because NumericUpDown
            // rejects any other value with an ArgumentOutOfRangeException.
            this.nudChannel.Value = channel;
            ShowLanguage();
        }

        /// <summary>
        /// Reruns the full detection. btnRedetect stays disabled until CheckWMDOnlineStatus
        /// returns.
        /// </summary>
        private void btnRedetect_Click(object sender, EventArgs e)
        {
            CheckWMD();
        }

        /// <summary>
        /// Steps 0 and 1 may jump ahead through NextStepIndex. Steps 2 and 3 cancel the normal
        /// move, because InstallDriver and UpdateFirmware pick the next step themselves.
        /// </summary>
        private void wizardControl1_NextButtonClick(WizardBase.WizardControl sender, WizardBase.WizardNextButtonClickEventArgs args)
        {
            if (wizardControl1.CurrentStepIndex == 0)
            {
                // A HID device that needs new firmware skips the detect and driver steps and goes
                // straight to the update step.
                if (hidDevice.Online && hidDevice.IsNeedUpdate)
                {
                    // The latest version is read from the LatestVersion key of the Version section
                    // in the driver's INI file, and the current version is asked from the device
                    // itself.
                    lblLatestVersion.Text = Utilities.ReadINIValue(WirelessMasterDriver.configPath, "Version", "LatestVersion");
                    lblCurrentVersion.Text = hidDevice.GetMasterVersion();
                    args.NextStepIndex = 3;
                }
                else
                    CheckWMD();
                // No NextStepIndex is set on this path, so the wizard moves normally to step 1,
                // whose status icons CheckWMD has just filled.
                return;
            }

            if (wizardControl1.CurrentStepIndex == 1)
            {
                // A HID master found at step 0 or by Re-Detect bypasses all the serial checks
                // below.
                if (hidDevice.Online)
                {
                    if (hidDevice.IsNeedUpdate)
                    {
                        lblLatestVersion.Text = Utilities.ReadINIValue(WirelessMasterDriver.configPath, "Version", "LatestVersion");
                        lblCurrentVersion.Text = hidDevice.GetMasterVersion();
                        args.NextStepIndex = 3;
                        return;
                    }
                    else
                    {
                        // A HID master with current firmware needs no more steps, so the wizard
                        // closes with OK. The channel is not saved here because Finish is never
                        // pressed.
                        FinishSettings();
                        return;
                    }
                }

                // Detection runs again so the checks below use the current plug state, not the
                // result from step 0.
                CheckWMD();
                if (this.device == null)
                {
                    // Cancelling keeps the user on the detect step so they can replug and press
                    // Re-Detect.
                    args.Cancel = true;
                    return;
                }
                // An unknown device has no driver. Normal navigation is cancelled, the wizard
                // moves to step 2 directly, and installation starts at once.
                if (device.IsUnknown)
                {
                    txtInstallation.Text = "";
                    args.Cancel = true;
                    wizardControl1.CurrentStepIndex = 2;
                    InstallDriver();
                }
                else
                {
                    // A known driver with an empty Port means no COM port answered during
                    // detection. The user stays on this step with the alarm text CheckWMD has
                    // already shown.
                    if (string.IsNullOrEmpty(device.Port))
                    {
                        args.Cancel = true;
                        return;
                    }
                    lblLatestVersion.Text = Utilities.ReadINIValue(WirelessMasterDriver.configPath, "Version", "LatestVersion");
                    // If the port does not answer, lblCurrentVersion keeps its previous text.
                    using (WMDSerial driver = new WMDSerial())
                    {
                        driver.SetPortName(device.Port);
                        if (driver.Online)
                        {
                            lblCurrentVersion.Text = driver.GetMasterVersion();
                        }
                    }
                    // A serial device always goes to the firmware step, whether or not its version
                    // is already current.
                    args.NextStepIndex = 3;
                }
                return;
            }

            if (wizardControl1.CurrentStepIndex == 2)
            {
                args.Cancel = true;
                InstallDriver();
                return;
            }

            if (wizardControl1.CurrentStepIndex == 3)
            {
                args.Cancel = true;
                UpdateFirmware();
                return;
            }
        }

        /// <summary>
        /// Closes the wizard with OK from a HID path. Unlike the Finish handler, it stores no
        /// channel.
        /// </summary>
        private void FinishSettings()
        {
            hidDevice.Dispose();
            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Does the same work as pressing Next on step 3.
        /// </summary>
        private void btnUpdateFirmware_Click(object sender, EventArgs e)
        {
            this.UpdateFirmware();
        }

        /// <summary>
        /// Save runs before DialogResult closes the form, so the chosen channel is stored even if
        /// the caller ignores the result.
        /// </summary>
        private void wizardControl1_FinishButtonClick(object sender, EventArgs e)
        {
            // The decimal is stored as text, e.g. "7". Load reads it back with int.TryParse.
            SystemSet.Instance["WirelessChannel"] = this.nudChannel.Value.ToString();
            SystemSet.Instance.Save();
            this.DialogResult = DialogResult.OK;
        }

        private void wizardControl1_CancelButtonClick(object sender, EventArgs e)
        {
            // Only Yes closes the wizard. Any other answer leaves it open on the current step.
            if (MyMessageBox.ShowMsgBox(LangService.Resources["EXIT_MASTER_WIZARD"], LangService.Resources["Info"]) == DialogResult.Yes)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Every detection goes through here: Next on steps 0 and 1, Re-Detect, and the re-checks
        /// after driver installation and after a firmware update.
        /// </summary>
        private void CheckWMD()
        {
            // Old status images and the alarm are cleared first, so results from an earlier run
            // never show during or after this one.
            picDeviceStatus.Image = picPortStatus.Image = null;
            lblAlarmInfo.Visible = picAlarm.Visible = false;
            CheckWMDOnlineStatus();
        }

        /// <summary>
        /// Runs detection on a worker thread and polls checkFinish up to 6 times, 1000 ms apart, so
        /// it waits about 6 s. A finish that lands during the sixth sleep leaves i at 6 and is
        /// reported as a timeout.
        /// </summary>
        private void CheckWMDOnlineStatus()
        {
            try
            {
                checkFinish = false;
                Cursor = Cursors.WaitCursor;
                btnRedetect.Enabled = false;
                // CheckWMDThread writes device and checkFinish while this thread waits. The status
                // controls are touched only after the wait, and only from this thread.
                Thread thrD = new Thread(new ThreadStart(CheckWMDThread));
                // A background thread does not keep the process alive if the application exits
                // while a scan is still running.
                thrD.IsBackground = true;
                thrD.Start();
                // i is declared outside the loop so the test below can tell a break apart from
                // running out of tries. For example, a flag seen on the third check leaves i at 2
                // and takes the success path, while six misses leave i at 6.
                int i = 0;
                for (; i < 6; i++)
                {
                    if (checkFinish)
                    {
                        break;
                    }
                    Utilities.Sleep(1000);
                }
                if (checkFinish && i < 6)
                {
                    #region if (check.Finish)
                    // The HID path searches no serial port, so the port row is hidden.
                    if (hidDevice.Online)
                    {
                        // The permisson image marks a check that passed, and Delete2 marks one
                        // that failed.
                        picDeviceStatus.Image = Properties.Resources.permisson;
                        label6.Visible = picPortStatus.Visible = false;
                    }
                    else
                    {
                        // Neither a HID master nor a serial master was found, so both rows are
                        // marked failed.
                        if (this.device == null)
                        {
                            picAlarm.Visible = lblAlarmInfo.Visible = true;
                            lblAlarmInfo.Text = LangService.Resources["DEVICE_COM_ERR_UNPLUG_PLUG"];
                            picPortStatus.Image = picDeviceStatus.Image = Properties.Resources.Delete2;
                        }
                        else
                        {
                            // Finding the device is enough for the plug row to pass. The port row
                            // is judged separately below.
                            picDeviceStatus.Image = Properties.Resources.permisson;
                            if (device.IsUnknown)
                            {
                                picPortStatus.Image = Properties.Resources.Delete2;
                                picAlarm.Visible = lblAlarmInfo.Visible = true;
                                lblAlarmInfo.Text = LangService.Resources["INSTALL_DRIVER_PROMPT"];
                            }
                            else
                            {
                                // CheckWMDThread sets Port to "" before scanning. An empty value
                                // here means no COM port answered FindCOM.
                                if (device.Port.Equals(""))
                                {
                                    picAlarm.Visible = lblAlarmInfo.Visible = true;
                                    picPortStatus.Image = Properties.Resources.Delete2;
                                    lblAlarmInfo.Text = LangService.Resources["DEVICE_COM_ERR_UNPLUG_PLUG"];
                                }
                                else
                                    picPortStatus.Image = Properties.Resources.permisson;
                            }
                        }

                    }
                    #endregion
                    // Returning here keeps the timeout handling below for the case where the flag
                    // was not seen in time.
                    return;
                }
                try
                {
                    // On timeout the worker is aborted and given a second to stop. Abort errors
                    // are ignored, and the failure result below is shown either way.
                    thrD.Abort();
                    Utilities.Sleep(1000);
                }
                catch
                {
                }
                // After a timeout, both rows are marked failed and the unplug-and-replug prompt is
                // shown, whatever the worker may have stored.
                picAlarm.Visible = lblAlarmInfo.Visible = true;
                lblAlarmInfo.Text = LangService.Resources["DEVICE_COM_ERR_UNPLUG_PLUG"];
                picPortStatus.Image = picDeviceStatus.Image = Properties.Resources.Delete2;
            }
            finally
            {
                // Runs on both the success return and the timeout path, so the cursor and
                // Re-Detect are always restored.
                Cursor = Cursors.Arrow;
                btnRedetect.Enabled = true;
            }
        }

        /// <summary>
        /// Unlike CheckWMDThread, this checks only the port GetWirelessMaster reports and clears it
        /// if that port does not answer. The finally block sets checkFinish even when an exception
        /// occurs, so the waiting loop can end early.
        /// </summary>
        private void DetectWMDThread()
        {
            try
            {
                // ScanHIDDevice refreshes hidDevice.Online. A HID master ends detection here
                // without assigning device.
                hidDevice.ScanHIDDevice();
                if (hidDevice.Online)
                {
                    return;
                }
                // Whatever GetWirelessMaster returns replaces device, including null.
                device = WirelessMasterDriver.GetWirelessMaster();
                if (device == null || device.IsUnknown)
                    return;
                if (string.IsNullOrEmpty(device.Port))
                    return;
                using (var drv = new WMDSerial())
                {
                    drv.SetPortName(device.Port);
                    // Online must be true and FindCOM must succeed. Failing either check clears
                    // Port, so callers see the same empty value as when no port was found.
                    if (!drv.Online || !drv.FindCOM())
                    {
                        device.Port = "";
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown. An exception escaping a worker thread
                // would end the whole process.
                LogWrapper.Exception(e);
            }
            finally
            {
                checkFinish = true;
            }
        }

        /// <summary>
        /// Waits up to 12 × 500 ms ≈ 6 s for DetectWMDThread. It returns true on timeout. After a
        /// completed detection only hidDevice.IsNeedUpdate decides the result; a serial device
        /// found by the thread does not change it.
        /// </summary>
        public bool IsNeedConfiguration()
        {
            try
            {
                checkFinish = false;
                Thread thrD = new Thread(new ThreadStart(DetectWMDThread));
                thrD.IsBackground = true;
                thrD.Start();
                int i = 0;
                // For example, a flag seen on the fourth check leaves i at 3, below 12, so
                // IsNeedUpdate decides the result. Twelve misses leave i at 12 and the method
                // returns true.
                for (; i < 12; i++)
                {
                    if (checkFinish)
                    {
                        break;
                    }
                    Utilities.Sleep(500);
                }
                if (checkFinish && i < 12)
                {
                    if (hidDevice.IsNeedUpdate)
                        return true;
                    else
                    {
                        // hidDevice is disposed here when no configuration is needed, so the
                        // wizard should not be shown after a false result.
                        hidDevice.Dispose();
                        return false;
                    }
                }
                // This line is also reached when the flag turns true only during the twelfth
                // sleep, because i is then 12.
                return true;
            }
            finally
            {
              
            }
            

        }
        /// <summary>
        /// Probes every COM port from SerialPort.GetPortNames in order, and the first port whose
        /// FindCOM succeeds is kept. A failure on one port is logged and the scan moves on. The 200
        /// ms pause is skipped after a match because of the break.
        /// </summary>
        private void CheckWMDThread()
        {
            try
            {
                // A HID master ends the scan before any COM port is opened, so device is left
                // unchanged.
                hidDevice.ScanHIDDevice();
                if (hidDevice.Online)
                {
                    return;
                }
                // device takes the new result on every run. A null result ends the thread with no
                // port search.
                device = WirelessMasterDriver.GetWirelessMaster();
                if (device == null) return;
                // Clearing first means a port from an earlier run is not kept when no port answers
                // now.
                device.Port = "";

                // GetPortNames lists the COM port names the system reports. An empty list leaves
                // Port as "".
                string[] ports = SerialPort.GetPortNames();
                LogWrapper.Debug(string.Format("CheckWMDOnlineStatus Online Ports :{0}", string.Join(",", ports)));
                // Each port that fails adds a 200 ms pause. With five silent ports, that is
                // already 1 s of the roughly 6 s that CheckWMDOnlineStatus waits.
                foreach (string portName in ports)
                {
                    // Each probe uses its own WMDSerial, which using disposes before the next port
                    // is tried.
                    using (var drv = new WMDSerial())
                    {
                        try
                        {
                            drv.SetPortName(portName);
                            if (drv.FindCOM())
                            {
                                device.Port = portName;
                                LogWrapper.Debug(string.Format("Ports :{0} Online={1}", portName, drv.Online ? "Online" : "Offline"));
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            LogWrapper.Exception(e);
                        }
                    }
                    Utilities.Sleep(200);
                }
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
            finally
            {
                checkFinish = true;
            }
        }

        /// <summary>
        /// Installation progress is written into txtInstallation. Afterwards the wizard goes to the
        /// firmware step if a port was found, otherwise back to the detect step.
        /// </summary>
        private void InstallDriver()
        {
            // CheckWMD runs only after this call returns, so its result reflects the state after
            // installation.
            WirelessMasterDriver.InstallDriver(txtInstallation);
            CheckWMD();
            // This is the same three-part test as in step 1's Next handling. No device, an unknown
            // device or an empty port all mean the serial path cannot be used yet.
            if (this.device == null || device.IsUnknown || string.IsNullOrEmpty(device.Port))
            {
                // Back on step 1, the alarm set by CheckWMD tells the user which check failed.
                wizardControl1.CurrentStepIndex = 1;
            }
            else
            {
                wizardControl1.CurrentStepIndex = 3;
            }
        }

        /// <summary>
        /// Works in two stages. First it tells the device to update, over HID or serial. Then it
        /// waits for a removable drive and copies firmware.bin to it. A first-stage exception is
        /// only logged and does not stop the copy stage.
        /// </summary>
        private void UpdateFirmware()
        {
            try
            {
                // The button stays disabled for the whole update, including the waits and the
                // drive scans.
                btnUpdateFirmware.Enabled = false;                
                try
                {
                    // The HID path is taken only when the device is online and needs an update.
                    // Every other case uses the serial port stored in device.Port.
                    if (hidDevice.Online && hidDevice.IsNeedUpdate)
                    {
                        hidDevice.UpdateMaster();
                    }
                    else
                    {
                        using (var driver = new WMDSerial())
                        {
                            driver.SetPortName(device.Port);
                            // If driver.Online is false, no update command is sent, but the copy
                            // stage below still runs.
                            if (driver.Online)
                            {
                                driver.UpdateMaster();
                                LogWrapper.Debug("UpdateMaster:Master update finish !");
                            }
                        }    
                    }
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(new Exception("frmWMDWizards:UpdateFirmware:MasterUpdateFailed:" + e.Message));
                }
                //wait driver to load
                Thread.Sleep(3000);
                // After the initial 3 s wait there are 5 scans, each followed by a 500 ms pause if
                // it fails, so giving up takes about 3 + 2.5 s plus scan time.
                bool success = false;
                // Each of the five tries scans every drive again.
                for (int i = 0; i < 5; i++)
                {
                    success = false;
                    try
                    {
                        // GetDrives is called on each try, so a drive that appears between tries
                        // is picked up.
                        DriveInfo[] drives = DriveInfo.GetDrives();

                        foreach (DriveInfo drive in drives)
                        {
                            // A drive that is not ready is skipped. Its name is logged inside a
                            // try so a logging error cannot end the scan.
                            if (!drive.IsReady)
                            {
                                try
                                {
                                    LogWrapper.Debug(string.Format("{0} is not ready", drive.Name));
                                }
                                catch
                                {
                                }
                                
                                continue;
                            }
                            else
                            {
                                try
                                {
                                    // Matches only removable drives whose label is exactly "CRP
                                    // DISABLD" (case-sensitive). The first match wins.
                                    if (drive.DriveType == DriveType.Removable && drive.VolumeLabel == "CRP DISABLD")
                                    {
                                        LogWrapper.Debug("Copy firmware file: Master updating file...");
                                        // Location is the path of the executing assembly file, and
                                        // DirectoryName is the folder that contains it.
                                        FileInfo info = new FileInfo(Assembly.GetExecutingAssembly().Location);
                                        // The source path is relative to the executing assembly's
                                        // folder, not the working directory.
                                        string sourceFileName = info.DirectoryName + @"\WMDDriver\firmware.bin";
                                        // drive.Name already ends in a backslash, so "E:\" gives
                                        // "E:\firmware.bin". Any existing file there is
                                        // overwritten.
                                        string destFileName = drive.Name + "firmware.bin";
                                        // If firmware.bin is missing from that folder, the copy
                                        // throws. The catch below logs it, and the scan moves on
                                        // to the next drive.
                                        File.Copy(sourceFileName, destFileName, true);
                                        Thread.Sleep(3000);
                                        LogWrapper.Debug("Copy firmware file: Master updates successfully!");
                                        System.Windows.Forms.MessageBox.Show(LangService.Resources["MasterUpdateSucceed"], LangService.Resources["Info"], System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                                        // Setting success ends this foreach through break, and the
                                        // check after the drive scan then ends the outer loop.
                                        success = true;
                                        break;
                                    }
                                }
                                catch (Exception e)
                                {
                                    LogWrapper.Exception(e);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogWrapper.Exception(e);
                    }
                    if (success)
                        break;
                    Thread.Sleep(500);
                }
                // The failure message appears only after all five tries found no matching drive or
                // every copy attempt failed.
                if (!success)
                    System.Windows.Forms.MessageBox.Show(LangService.Resources["MasterUpdateFailed"], LangService.Resources["Info"], System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                
                // After the update the device is detected again. HID online closes the wizard. A
                // serial port moves on to the channel step (4). Otherwise it returns to the detect
                // step (1).
                this.CheckWMD();
                if (hidDevice.Online)
                {
                    FinishSettings();
                    return;
                }
                // This is the same test InstallDriver uses, but a usable port now leads to the
                // channel step instead of the firmware step.
                if (this.device == null || device.IsUnknown || string.IsNullOrEmpty(device.Port))
                {
                    wizardControl1.CurrentStepIndex = 1;
                }
                else
                {
                    wizardControl1.CurrentStepIndex = 4;
                }
            }
            finally
            {
                // Re-enabled in finally, so the button is not left disabled if an exception
                // escapes.
                btnUpdateFirmware.Enabled = true;
            }
        }

        /// <summary>
        /// Replaces the designer's English texts with LangService.Resources entries. It runs from
        /// Load, after InitializeComponent.
        /// </summary>
        private void ShowLanguage()
        {
            // By WizardSteps order, startStep1 is step 0, intermediateStep3 the detect step (1),
            // intermediateStep2 the driver step (2), intermediateStep4 the firmware step (3) and
            // intermediateStep1 the channel step (4).
            startStep1.Title = LangService.Resources["Configuration_Wizard_Title"];
            startStep1.Subtitle = LangService.Resources["Configuration_Wizard_SubTitle"];

            intermediateStep3.Title = LangService.Resources["Plug_Device_Title"];
            intermediateStep3.Subtitle = LangService.Resources["Plug_Device_SubTitle"];
            btnRedetect.Text = LangService.Resources["Re_Detect"];
            label2.Text = LangService.Resources["Plug_Status"];
            label6.Text = LangService.Resources["Port_Status"];
            // Sets the alarm's default text. Every branch in CheckWMDOnlineStatus that shows the
            // alarm replaces it first.
            lblAlarmInfo.Text = LangService.Resources["DEVICE_COM_ERR_UNPLUG_PLUG"];

            intermediateStep2.Title = LangService.Resources["Setup_Driver_Title"];
            intermediateStep2.Subtitle = LangService.Resources["Setup_Driver_SubTitle"];
            label1.Text = LangService.Resources["Installation_Information"];

            intermediateStep4.Title = LangService.Resources["Update_Firmware_Title"];
            intermediateStep4.Subtitle = LangService.Resources["Update_Firmware_SubTitle"];
            label4.Text = LangService.Resources["Latest_Version"];
            label5.Text = LangService.Resources["Current_Version"];
            // The button reuses the step title rather than a separate resource key.
            btnUpdateFirmware.Text = intermediateStep4.Title;

            intermediateStep1.Title = LangService.Resources["Set_Channel_Title"];
            intermediateStep1.Subtitle = LangService.Resources["Set_Channel_SubTitle"];
            label3.Text = LangService.Resources["Channel"];

            // The four navigation buttons of the wizard control take their captions from the same
            // resource table.
            wizardControl1.BackButtonText = LangService.Resources["Back"];
            wizardControl1.NextButtonText = LangService.Resources["Next"];
            wizardControl1.FinishButtonText = LangService.Resources["Finish"];
            wizardControl1.CancelButtonText = LangService.Resources["Cancel"];
            // The form caption is set last, replacing the designer title.
            this.Text = LangService.Resources["Form_Title"];
        }

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null here and only the base
        /// class's disposal does any work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control and wires the wizard's Next, Finish and Cancel events, the Load
        /// event and the two buttons. The order of the WizardSteps.Add calls sets the step indexes
        /// used by NextButtonClick, InstallDriver and UpdateFirmware, so reordering them changes
        /// navigation. nudChannel is limited to 1..16 here, the range that the Load handler and the
        /// Finish handler depend on.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmWMDWizards));
            this.wizardControl1 = new WizardBase.WizardControl();
            this.startStep1 = new WizardBase.StartStep();
            this.intermediateStep3 = new WizardBase.IntermediateStep();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.pictureBox1 = new PictureBox();
            this.panel2 = new Panel();
            this.picPortStatus = new PictureBox();
            this.label2 = new Label();
            this.label6 = new Label();
            this.panel1 = new Panel();
            this.picDeviceStatus = new PictureBox();
            this.picAlarm = new PictureBox();
            this.lblAlarmInfo = new Label();
            this.btnRedetect = new Button();
            this.intermediateStep2 = new WizardBase.IntermediateStep();
            this.label1 = new Label();
            this.txtInstallation = new TextBox();
            this.intermediateStep4 = new WizardBase.IntermediateStep();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.label4 = new Label();
            this.lblCurrentVersion = new Label();
            this.lblLatestVersion = new Label();
            this.label5 = new Label();
            this.btnUpdateFirmware = new Button();
            this.intermediateStep1 = new WizardBase.IntermediateStep();
            this.label3 = new Label();
            this.nudChannel = new NumericUpDown();
            this.intermediateStep3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)(this.picPortStatus)).BeginInit();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.picDeviceStatus)).BeginInit();
            ((ISupportInitialize)(this.picAlarm)).BeginInit();
            this.intermediateStep2.SuspendLayout();
            this.intermediateStep4.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.intermediateStep1.SuspendLayout();
            ((ISupportInitialize)(this.nudChannel)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.BackButtonEnabled = true;
            this.wizardControl1.BackButtonVisible = true;
            this.wizardControl1.CancelButtonEnabled = true;
            this.wizardControl1.CancelButtonVisible = true;
            this.wizardControl1.Dock = DockStyle.Fill;
            this.wizardControl1.HelpButtonEnabled = true;
            this.wizardControl1.HelpButtonVisible = false;
            this.wizardControl1.Location = new Point(0, 0);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.NextButtonEnabled = true;
            this.wizardControl1.NextButtonVisible = true;
            this.wizardControl1.Size = new Size(702, 459);
            this.wizardControl1.WizardSteps.Add(this.startStep1);
            this.wizardControl1.WizardSteps.Add(this.intermediateStep3);
            this.wizardControl1.WizardSteps.Add(this.intermediateStep2);
            this.wizardControl1.WizardSteps.Add(this.intermediateStep4);
            this.wizardControl1.WizardSteps.Add(this.intermediateStep1);
            this.wizardControl1.CancelButtonClick += new EventHandler(this.wizardControl1_CancelButtonClick);
            this.wizardControl1.FinishButtonClick += new EventHandler(this.wizardControl1_FinishButtonClick);
            this.wizardControl1.NextButtonClick += new WizardBase.WizardNextButtonClickEventHandler(this.wizardControl1_NextButtonClick);
            // 
            // startStep1
            // 
            this.startStep1.BindingImage = ((Image)(resources.GetObject("startStep1.BindingImage")));
            this.startStep1.Icon = Properties.Resources.unit48;
            this.startStep1.Name = "startStep1";
            this.startStep1.Subtitle = "\r\nThe Wizard will help you to config wireless master device.";
            this.startStep1.SubtitleFont = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.startStep1.Title = "Welcome to Telveria/LogII Configuration Wizard";
            this.startStep1.TitleFont = new Font("Verdana", 12F, FontStyle.Bold);
            // 
            // intermediateStep3
            // 
            this.intermediateStep3.BindingImage = ((Image)(resources.GetObject("intermediateStep3.BindingImage")));
            this.intermediateStep3.Controls.Add(this.tableLayoutPanel1);
            this.intermediateStep3.Controls.Add(this.picAlarm);
            this.intermediateStep3.Controls.Add(this.lblAlarmInfo);
            this.intermediateStep3.Controls.Add(this.btnRedetect);
            this.intermediateStep3.Name = "intermediateStep3";
            this.intermediateStep3.Subtitle = "Please plug wireless master into computer.";
            this.intermediateStep3.SubtitleFont = new Font("Microsoft Sans Serif", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.intermediateStep3.Title = "Detecting Wireless Master";
            this.intermediateStep3.TitleFont = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34.08163F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.87755F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 31.83673F));
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label6, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 2, 0);
            this.tableLayoutPanel1.Location = new Point(98, 162);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new Size(490, 100);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.WMD;
            this.pictureBox1.ImeMode = ImeMode.NoControl;
            this.pictureBox1.Location = new Point(5, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.tableLayoutPanel1.SetRowSpan(this.pictureBox1, 2);
            this.pictureBox1.Size = new Size(158, 90);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.picPortStatus);
            this.panel2.Location = new Point(336, 54);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(147, 39);
            this.panel2.TabIndex = 5;
            // 
            // picPortStatus
            // 
            this.picPortStatus.ImeMode = ImeMode.NoControl;
            this.picPortStatus.Location = new Point(55, 2);
            this.picPortStatus.Name = "picPortStatus";
            this.picPortStatus.Size = new Size(36, 37);
            this.picPortStatus.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picPortStatus.TabIndex = 2;
            this.picPortStatus.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = DockStyle.Fill;
            this.label2.Font = new Font("Calibri", 12F);
            this.label2.ImeMode = ImeMode.NoControl;
            this.label2.Location = new Point(171, 2);
            this.label2.Name = "label2";
            this.label2.Size = new Size(157, 47);
            this.label2.TabIndex = 3;
            this.label2.Text = "Plug Status:";
            this.label2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = DockStyle.Fill;
            this.label6.Font = new Font("Calibri", 12F);
            this.label6.ImeMode = ImeMode.NoControl;
            this.label6.Location = new Point(171, 51);
            this.label6.Name = "label6";
            this.label6.Size = new Size(157, 47);
            this.label6.TabIndex = 3;
            this.label6.Text = "Port Status:";
            this.label6.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picDeviceStatus);
            this.panel1.Location = new Point(336, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(147, 39);
            this.panel1.TabIndex = 4;
            // 
            // picDeviceStatus
            // 
            this.picDeviceStatus.ImeMode = ImeMode.NoControl;
            this.picDeviceStatus.Location = new Point(55, 1);
            this.picDeviceStatus.Name = "picDeviceStatus";
            this.picDeviceStatus.Size = new Size(36, 37);
            this.picDeviceStatus.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picDeviceStatus.TabIndex = 2;
            this.picDeviceStatus.TabStop = false;
            // 
            // picAlarm
            // 
            this.picAlarm.Image = Properties.Resources.Alert;
            this.picAlarm.ImeMode = ImeMode.NoControl;
            this.picAlarm.Location = new Point(43, 298);
            this.picAlarm.Name = "picAlarm";
            this.picAlarm.Size = new Size(36, 37);
            this.picAlarm.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picAlarm.TabIndex = 6;
            this.picAlarm.TabStop = false;
            this.picAlarm.Visible = false;
            // 
            // lblAlarmInfo
            // 
            this.lblAlarmInfo.Font = new Font("Calibri", 12F);
            this.lblAlarmInfo.ImeMode = ImeMode.NoControl;
            this.lblAlarmInfo.Location = new Point(94, 289);
            this.lblAlarmInfo.Name = "lblAlarmInfo";
            this.lblAlarmInfo.Size = new Size(510, 56);
            this.lblAlarmInfo.TabIndex = 7;
            this.lblAlarmInfo.Text = "The device is not working properly, please unplug the device and plug it into computer again!";
            this.lblAlarmInfo.TextAlign = ContentAlignment.MiddleLeft;
            this.lblAlarmInfo.Visible = false;
            // 
            // btnRedetect
            // 
            this.btnRedetect.Image = Properties.Resources.scan60;
            this.btnRedetect.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnRedetect.ImeMode = ImeMode.NoControl;
            this.btnRedetect.Location = new Point(501, 88);
            this.btnRedetect.Name = "btnRedetect";
            this.btnRedetect.Size = new Size(160, 46);
            this.btnRedetect.TabIndex = 8;
            this.btnRedetect.Text = "       Re-Detect";
            this.btnRedetect.UseVisualStyleBackColor = true;
            this.btnRedetect.Click += new EventHandler(this.btnRedetect_Click);
            // 
            // intermediateStep2
            // 
            this.intermediateStep2.BindingImage = ((Image)(resources.GetObject("intermediateStep2.BindingImage")));
            this.intermediateStep2.Controls.Add(this.label1);
            this.intermediateStep2.Controls.Add(this.txtInstallation);
            this.intermediateStep2.Name = "intermediateStep2";
            this.intermediateStep2.Subtitle = "No found driver,please click 'Installation' to install driver.";
            this.intermediateStep2.SubtitleFont = new Font("Microsoft Sans Serif", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.intermediateStep2.Title = "Setup Driver";
            this.intermediateStep2.TitleFont = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Calibri", 12F);
            this.label1.ImeMode = ImeMode.NoControl;
            this.label1.Location = new Point(121, 109);
            this.label1.Name = "label1";
            this.label1.Size = new Size(165, 19);
            this.label1.TabIndex = 7;
            this.label1.Text = "Installation Information:";
            // 
            // txtInstallation
            // 
            this.txtInstallation.Location = new Point(121, 147);
            this.txtInstallation.Multiline = true;
            this.txtInstallation.Name = "txtInstallation";
            this.txtInstallation.ReadOnly = true;
            this.txtInstallation.Size = new Size(460, 208);
            this.txtInstallation.TabIndex = 6;
            // 
            // intermediateStep4
            // 
            this.intermediateStep4.BindingImage = ((Image)(resources.GetObject("intermediateStep4.BindingImage")));
            this.intermediateStep4.Controls.Add(this.tableLayoutPanel2);
            this.intermediateStep4.Controls.Add(this.btnUpdateFirmware);
            this.intermediateStep4.Name = "intermediateStep4";
            this.intermediateStep4.Subtitle = "The device's firmware is old version,please update it before processing.";
            this.intermediateStep4.SubtitleFont = new Font("Microsoft Sans Serif", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.intermediateStep4.Title = "Update Firmware";
            this.intermediateStep4.TitleFont = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 37.20317F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 62.79683F));
            this.tableLayoutPanel2.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblCurrentVersion, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblLatestVersion, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 1);
            this.tableLayoutPanel2.Location = new Point(170, 173);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new Size(379, 100);
            this.tableLayoutPanel2.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = DockStyle.Fill;
            this.label4.Font = new Font("Calibri", 12F);
            this.label4.ImeMode = ImeMode.NoControl;
            this.label4.Location = new Point(5, 2);
            this.label4.Name = "label4";
            this.label4.Size = new Size(132, 47);
            this.label4.TabIndex = 6;
            this.label4.Text = "Latest Version:";
            this.label4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblCurrentVersion
            // 
            this.lblCurrentVersion.AutoSize = true;
            this.lblCurrentVersion.Dock = DockStyle.Fill;
            this.lblCurrentVersion.Font = new Font("Calibri", 12F);
            this.lblCurrentVersion.ImeMode = ImeMode.NoControl;
            this.lblCurrentVersion.Location = new Point(145, 51);
            this.lblCurrentVersion.Name = "lblCurrentVersion";
            this.lblCurrentVersion.Size = new Size(229, 47);
            this.lblCurrentVersion.TabIndex = 6;
            this.lblCurrentVersion.Text = "         ";
            this.lblCurrentVersion.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblLatestVersion
            // 
            this.lblLatestVersion.AutoSize = true;
            this.lblLatestVersion.Dock = DockStyle.Fill;
            this.lblLatestVersion.Font = new Font("Calibri", 12F);
            this.lblLatestVersion.ImeMode = ImeMode.NoControl;
            this.lblLatestVersion.Location = new Point(145, 2);
            this.lblLatestVersion.Name = "lblLatestVersion";
            this.lblLatestVersion.Size = new Size(229, 47);
            this.lblLatestVersion.TabIndex = 6;
            this.lblLatestVersion.Text = "         ";
            this.lblLatestVersion.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = DockStyle.Fill;
            this.label5.Font = new Font("Calibri", 12F);
            this.label5.ImeMode = ImeMode.NoControl;
            this.label5.Location = new Point(5, 51);
            this.label5.Name = "label5";
            this.label5.Size = new Size(132, 47);
            this.label5.TabIndex = 6;
            this.label5.Text = "Current Version:";
            this.label5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnUpdateFirmware
            // 
            this.btnUpdateFirmware.Font = new Font("Calibri", 12F);
            this.btnUpdateFirmware.Image = Properties.Resources.Install;
            this.btnUpdateFirmware.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnUpdateFirmware.ImeMode = ImeMode.NoControl;
            this.btnUpdateFirmware.Location = new Point(255, 300);
            this.btnUpdateFirmware.Name = "btnUpdateFirmware";
            this.btnUpdateFirmware.Size = new Size(196, 41);
            this.btnUpdateFirmware.TabIndex = 8;
            this.btnUpdateFirmware.Text = "   Update firmware";
            this.btnUpdateFirmware.UseVisualStyleBackColor = true;
            this.btnUpdateFirmware.Click += new EventHandler(this.btnUpdateFirmware_Click);
            // 
            // intermediateStep1
            // 
            this.intermediateStep1.BindingImage = ((Image)(resources.GetObject("intermediateStep1.BindingImage")));
            this.intermediateStep1.Controls.Add(this.label3);
            this.intermediateStep1.Controls.Add(this.nudChannel);
            this.intermediateStep1.Name = "intermediateStep1";
            this.intermediateStep1.Subtitle = "The valid channel range is 1 to 16.";
            this.intermediateStep1.SubtitleFont = new Font("Microsoft Sans Serif", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.intermediateStep1.Title = "Set Channel";
            this.intermediateStep1.TitleFont = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Calibri", 12F);
            this.label3.ImeMode = ImeMode.NoControl;
            this.label3.Location = new Point(246, 232);
            this.label3.Name = "label3";
            this.label3.Size = new Size(66, 19);
            this.label3.TabIndex = 3;
            this.label3.Text = "Channel:";
            // 
            // nudChannel
            // 
            this.nudChannel.Location = new Point(327, 230);
            this.nudChannel.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
            this.nudChannel.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudChannel.Name = "nudChannel";
            this.nudChannel.Size = new Size(120, 21);
            this.nudChannel.TabIndex = 2;
            this.nudChannel.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // frmWMDWizards
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(223, 233, 245);
            this.ClientSize = new Size(702, 459);
            this.Controls.Add(this.wizardControl1);
            this.Font = new Font("Calibri", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWMDWizards";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Telveria/LogII Wireless - Configuration";
            this.Load += new EventHandler(this.frmWMDWizard_Load);
            this.intermediateStep3.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.picPortStatus)).EndInit();
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.picDeviceStatus)).EndInit();
            ((ISupportInitialize)(this.picAlarm)).EndInit();
            this.intermediateStep2.ResumeLayout(false);
            this.intermediateStep2.PerformLayout();
            this.intermediateStep4.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.intermediateStep1.ResumeLayout(false);
            this.intermediateStep1.PerformLayout();
            ((ISupportInitialize)(this.nudChannel)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
