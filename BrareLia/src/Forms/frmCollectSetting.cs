/*
 * Shows and saves data-collection settings, either for all devices or for one gauge whose device
 * type picks which settings the form loads and saves. The MeterScanner constructor builds a gauge
 * of type ALL and calls InitializeSettingAll. The Gauge constructor hands the gauge to a per-type
 * InitializeSetting method and then stores it in MyGauge. On OK, btnOK_Click starts from
 * MainForm.CollectSetting, switches on MyGauge.DeviceType, raises a too-short sampling interval
 * for some types, and calls the matching SaveSetting method. The per-type data picker properties
 * must be set before OK for the branches that read them, and closing the form in any way reloads
 * the network device profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using BrareLia.BizLogic;
using BrareLia.Model;
using Selbera.Domain;
using System.IO;
using BrareLia.DataAccess;
using System.Collections.Concurrent;
using BrareLia.Configuration;
using BrareLia.Module;

namespace BrareLia.Forms
{
    /// <summary>
    /// 表示通用设定功能的窗口
    /// </summary>
    public partial class frmCollectSetting : Form
    {
        #region fields

        /// <summary>
        /// 区别开启设置窗口的来源
        /// </summary>
        private string WhoOpen;
        private string SN;
        private string module;
        //数据表格模板风格类型
        private TempletStyleType templetStyleType;
        private object _Instance;
        private System.Type _TypeObj;
        #endregion
        #region Construct functions
        /// <summary>
        /// 初始化全部类型的参数配置
        /// </summary>
        /// <param name="meterScanner"></param>
        public frmCollectSetting(MeterScanner meterScanner)
        {
            // Must run first, because every later step touches designer-created controls such as
            // labelTip.
            this.InitializeComponent();
            // A fresh gauge of type ALL sends btnOK_Click down its ALL branch, which uses a fixed
            // 0.1 second floor and the plain SaveSetting.
            this.MyGauge = new Gauge();
            this.MyGauge.DeviceType = DeviceTypeEnum.ALL;
            this.MeterScanner = meterScanner;
            // Caps the tip label at 531 by 67 pixels so a long tip cannot push the layout wider
            // than that.
            this.labelTip.MaximumSize = new System.Drawing.Size(531, 67);
            // Runs last, after MyGauge and MeterScanner are assigned, so the initializer can read
            // both.
            this.InitializeSettingAll();
        }

        /// <summary>
        /// 根据传入的仪表参数动态加载页面显示
        /// </summary>
        /// <param name="gauge"></param>
        public frmCollectSetting(Gauge gauge)
        {
            // Unlike the scanner constructor, this one does not assign MeterScanner, so IsBLED on
            // a form built here reads a property this constructor left unset.
            this.InitializeComponent();
            // Each initializer gets the gauge by ref and may replace it; the instance stored in
            // MyGauge afterwards is the one left in the variable. MyGauge is still null while an
            // initializer runs.
            switch (gauge.DeviceType)
            {
                case DeviceTypeEnum.DPG:
                    this.InitializeSettingDPG(ref gauge);
                    break;
                case DeviceTypeEnum.PGC:
                    this.InitializeSettingPGC(ref gauge);
                    break;
                case DeviceTypeEnum.DPGW:
                    this.InitializeSettingDPGW(ref gauge);
                    break;
                case DeviceTypeEnum.VG:
                    this.InitializeSettingVG(ref gauge);
                    break;
                case DeviceTypeEnum.DPG2:
                    this.InitializeSettingDPG2(ref gauge);
                    break;
                // ATC is handled by the T01 initializer and TAU by the T02 one, and btnOK_Click
                // keeps the same pairing for saving.
                case DeviceTypeEnum.ATC:
                    this.InitializeSettingT01(ref gauge);
                    break;
                case DeviceTypeEnum.UTC:
                    this.InitializeSettingUTC(ref gauge);
                    break;
                case DeviceTypeEnum.RTC:
                    this.InitializeSettingRTC(ref gauge);
                    break;
                case DeviceTypeEnum.PCB:
                    this.InitializeSettingPCB(ref gauge);
                    break;
                case DeviceTypeEnum.TAU:
                    this.InitializeSettingT02(ref gauge);
                    break;
                case DeviceTypeEnum.MPC:
                    this.InitializeSettingMPC(ref gauge);
                    break;
                case DeviceTypeEnum.MPC2:
                    this.InitializeSettingMPC2(ref gauge);
                    break;
                case DeviceTypeEnum.APC2:
                    this.InitializeSettingAPC2(ref gauge);
                    break;
                case DeviceTypeEnum.HPC:
                    this.InitializeSettingHPC(ref gauge);
                    break;
                // Both PGC2 variants share one initializer, just as both map to SaveSettingPGC2 on
                // OK.
                case DeviceTypeEnum.PGC2:
                case DeviceTypeEnum.PGC2_S:
                    this.InitializeSettingPGC2(ref gauge);
                    break;
                case DeviceTypeEnum.DPCEX_PTR:
                    this.InitializeSettingDPCEX_PTR(ref gauge);
                    break;
                case DeviceTypeEnum.DPCEX_PGC:
                    this.InitializeSettingDPCEX_PGC(ref gauge);
                    break;
                case DeviceTypeEnum.DPCEX_DPC:
                    this.InitializeSettingDPCEX_DPC(ref gauge);
                    break;
                case DeviceTypeEnum.DPC2:
                    this.InitializeSettingDPC2(ref gauge);
                    break;
                case DeviceTypeEnum.DDT:
                    this.InitializeSettingDDT(ref gauge);
                    break;
                case DeviceTypeEnum.DPS_EX:
                    this.InitializeSettingDPSEX(ref gauge);
                    break;
                case DeviceTypeEnum.VirtualMulti:
                    this.InitializeSettingVirtualMulti(ref gauge);
                    break;
                case DeviceTypeEnum.PPI:
                    this.InitializeSettingPPI(ref gauge);
                    break;
                // Types with no case here, such as ALL or UNKNOWN, keep only the designer's
                // defaults, yet the gauge is still stored below.
                default:
                    break;
            }
            // Assigned after the switch so that a gauge replaced through ref by an initializer is
            // the one kept.
            this.MyGauge = gauge;
        }

        #endregion

        #region Instance

        /// <summary>
        /// One picker per device type. btnOK_Click reads the one matching MyGauge.DeviceType to
        /// check whether the device is on BLE. SaveSettingVirtualMulti and SaveSettingPPI skip
        /// their device-specific writes when their picker is null.
        /// </summary>
        public DataPickerBase DataPickerBase { get; set; }
        public SingleDataPickerBase DataPicker { get; set; }
        public HPCDataPicker DataPickerHPC { get; set; }
        public MPCDataPicker DataPicker82X { get; set; }
        public MPC2DataPicker DataPickerMPC2 { get; set; }
        public DPGWDataPicker DataPickerW { get; set; }
        public VGDataPicker DataPickerVG { get; set; }
        public T01DataPicker DataPickerT01 { get; set; }
        public RTCDataPicker DataPickerRTC { get; set; }
        public PCBDataPicker DataPickerPCB { get; set; }
        public UTCDataPicker DataPickerUTC { get; set; }
        public T02DataPicker DataPickerT02 { get; set; }
        public APC2DataPicker DataPickerAPC2 { get; set; }
        public PGC2DataPicker DataPickerPGC2 { get; set; }
        public DPG2DataPicker DataPickerDPG2 { get; set; }
        public DPS_EXDataPicker DataPickerDPSEX { get; set; }
        public BrareLia.Controls.VG.Multi.VirtualMultiDataPicker DataPickerVirtualMulti { get; set; }
        public PPIDataPicker DataPickerPPI { get; set; }

        /// <summary>
        /// For each of the three DPCEX types, btnOK_Click reads MachineInstance.IsBLEConnect to
        /// pick a 2 or 0.6 second interval floor.
        /// </summary>
        public DataPickerDPCEX_PTR DataPickerDPCEX_PTR { get; set; }
        public DataPickerDPCEX_PGC DataPickerDPCEX_PGC { get; set; }
        public DataPickerDPCEX_DPC DataPickerDPCEX_DPC { get; set; }
        public DDTDataPicker DataPickerDDT { get; set; }
        public DPC2DataPicker DataPickerDPC2 { get; set; }

        private MeterScanner MeterScanner { get; set; }
        public bool ModifiedIntervals { get; set; }
        /// <summary>
        /// Passes straight through to tabControl1, so a caller can choose which page opens; for
        /// example, 0 selects the first tab in designer order.
        /// </summary>
        public int SelectedTabPage
        {
            get { return tabControl1.SelectedIndex; }
            set { tabControl1.SelectedIndex = value; }
        }
        public Gauge MyGauge { get; set; }
        public System.Windows.Forms.Integration.ElementHost ElementWPFHost { get; set; }
        public List<string> SerialPortBlacklist { get; set; }
        public List<string> IPBlacklist { get; set; }
        /// <summary>
        /// MeterScanner is assigned by the MeterScanner constructor.
        /// </summary>
        public bool IsBLED
        {
            // The page scans with the Bluetooth backend the scanner connects with (profile [Bluetooth]IsBGM).
            get { return MeterScanner.IsBLED; }
        }

        /// <summary>
        /// Starts as a new instance, so it is not null unless a caller assigns null.
        /// </summary>
        public BrareLia.Base.CertificateNumber CertNumber { get; set; } = new BrareLia.Base.CertificateNumber();
        #endregion

        #region Load

        /// <summary>
        /// Empty; setup happens in the constructors instead.
        /// </summary>
        private void frmCollectSetting_Load(object sender, EventArgs e)
        {
        }

        #endregion

        #region Events


        /// <summary>
        /// 表示按下esc时关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmCollectSetting_KeyDown(object sender, KeyEventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it, so Escape behaves
            // like the Cancel button.
            if (e.KeyCode == Keys.Escape)
                this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 表示窗口关闭后的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmCollectSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            // FormClosed fires for OK, Cancel, Escape and the close box alike, so the network
            // device profile is reloaded whichever way the dialog ends.
            BrareLia.NetConn.NetDeviceHelper.LoadProfile();
        }

        /// <summary>
        /// 开启运行的按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Any exception in a branch is logged below, so a failed save leaves no message from
            // this handler, and a save that fails partway can leave some values written.
            try
            {
                // A local copy of the reference: when a Save method replaces cSetting through ref,
                // only this local changes, not MainForm.CollectSetting.
                CollectionSetting cSetting = MainForm.CollectSetting;
                // The bool each SaveSetting method returns is not checked here; success and
                // failure lead to the same path.
                switch (MyGauge.DeviceType)
                {
                    case DeviceTypeEnum.HPC:
                        // HPC floor is 0.3 s over BLE and 0.1 s otherwise; if DataPickerHPC or its
                        // machine is null, the exception goes to the catch below and nothing is
                        // saved.
                        decimal minTime = DataPickerHPC.machine.IsBLEConnect ? 0.3M : 0.1M;
                        // The floor applies only when hours and minutes are both zero. For
                        // example, 0 h 0 m 0.2 s over BLE is raised to 0.3 s, while 0 h 1 m 0 s is
                        // left alone.
                        if (this.nbtnIntervalHours.Value == 0 && this.nbtnIntervalMinutes.Value == 0 && this.nbtnIntervalSeconds.Value < minTime)
                        {
                            // The raised value is written back into the box before saving, so the
                            // save reads the corrected interval; the message follows, but saving
                            // goes ahead without asking again.
                            this.nbtnIntervalSeconds.Value = minTime;
                            MessageBox.Show(LangService.Resources["TimeIntervalSmall"]);
                        }
                        this.SaveSettingHPC(ref cSetting);
                        break;
                    case DeviceTypeEnum.DPG:
                        this.SaveSettingDPG(ref cSetting);
                        break;
                    case DeviceTypeEnum.VG:
                        this.SaveSettingVG(ref cSetting);
                        break;
                    case DeviceTypeEnum.DPGW:
                        this.SaveSettingDPGW(ref cSetting);
                        break;
                    case DeviceTypeEnum.DPG2:
                        // DPG2 floor is 0.5 s over BLE and 0.1 s otherwise.
                        decimal dPG2MinTime = DataPickerDPG2.MachineInstance.IsBLEConnect ? 0.5M : 0.1M;
                        if (this.nbtnIntervalHours.Value == 0 && this.nbtnIntervalMinutes.Value == 0 && this.nbtnIntervalSeconds.Value < dPG2MinTime)
                        {
                            this.nbtnIntervalSeconds.Value = dPG2MinTime;
                            MessageBox.Show(LangService.Resources["TimeIntervalSmall"]);
                        }
                        this.SaveSettingDPG2(ref cSetting);
                        break;
                    case DeviceTypeEnum.ATC:
                        this.SaveSettingT01(ref cSetting);
                        break;
                    case DeviceTypeEnum.UTC:
                        this.SaveSettingUTC(ref cSetting);
                        break;
                    case DeviceTypeEnum.RTC:
                        this.SaveSettingRTC(ref cSetting);
                        break;
                    case DeviceTypeEnum.PCB:
                        this.SaveSettingPCB(ref cSetting);
                        break;
                    case DeviceTypeEnum.TAU:
                        this.SaveSettingT02(ref cSetting);
                        break;
                    case DeviceTypeEnum.MPC:
                        this.SaveSettingMPC(ref cSetting);
                        break;
                    case DeviceTypeEnum.MPC2:
                        this.SaveSettingMPC2(ref cSetting);
                        break;
                    case DeviceTypeEnum.APC2:
                        this.SaveSettingAPC2(ref cSetting);
                        break;
                    case DeviceTypeEnum.PGC:
                        this.SaveSettingPGC(ref cSetting);
                        break;
                    // PGC2 and PGC2_S are saved the same way.
                    case DeviceTypeEnum.PGC2:
                        this.SaveSettingPGC2(ref cSetting);
                        break;
                    case DeviceTypeEnum.PGC2_S:
                        this.SaveSettingPGC2(ref cSetting);
                        break;
                    case DeviceTypeEnum.DPCEX_PTR:
                        // The three DPCEX types share the same limits: 2 s over BLE, 0.6 s
                        // otherwise.
                        decimal ExMinTime = this.DataPickerDPCEX_PTR.MachineInstance.IsBLEConnect ? 2 : 0.6M;
                        if (this.nbtnIntervalHours.Value == 0 && this.nbtnIntervalMinutes.Value == 0 && this.nbtnIntervalSeconds.Value < ExMinTime)
                        {
                            this.nbtnIntervalSeconds.Value = ExMinTime;
                            MessageBox.Show(LangService.Resources["TimeIntervalSmall"]);
                        }
                        this.SaveSettingDPCEX_PTR(ref cSetting);
                        break;
                    case DeviceTypeEnum.DPCEX_PGC:
                        decimal ExMinTime2 = this.DataPickerDPCEX_PGC.MachineInstance.IsBLEConnect ? 2 : 0.6M;
                        if (this.nbtnIntervalHours.Value == 0 && this.nbtnIntervalMinutes.Value == 0 && this.nbtnIntervalSeconds.Value < ExMinTime2)
                        {
                            this.nbtnIntervalSeconds.Value = ExMinTime2;
                            MessageBox.Show(LangService.Resources["TimeIntervalSmall"]);
                        }
                        this.SaveSettingDPCEX_PGC(ref cSetting);
                        break;
                    case DeviceTypeEnum.DPCEX_DPC:
                        decimal ExMinTime3 = this.DataPickerDPCEX_DPC.MachineInstance.IsBLEConnect ? 2 : 0.6M;
                        if (this.nbtnIntervalHours.Value == 0 && this.nbtnIntervalMinutes.Value == 0 && this.nbtnIntervalSeconds.Value < ExMinTime3)
                        {
                            this.nbtnIntervalSeconds.Value = ExMinTime3;
                            MessageBox.Show(LangService.Resources["TimeIntervalSmall"]);
                        }
                        this.SaveSettingDPCEX_DPC(ref cSetting);
                        break;
                    case DeviceTypeEnum.DPC2:
                        // DPC2 floor is 2 s over BLE and 0.5 s otherwise.
                        decimal dpcMinTime = DataPickerDPC2.MachineInstance.IsBLEConnect ? 2 : 0.5M;
                        if (this.nbtnIntervalHours.Value == 0 && this.nbtnIntervalMinutes.Value == 0 && this.nbtnIntervalSeconds.Value < dpcMinTime)
                        {
                            this.nbtnIntervalSeconds.Value = dpcMinTime;
                            MessageBox.Show(LangService.Resources["TimeIntervalSmall"]);
                        }
                        this.SaveSettingDPC2(ref cSetting);
                        break;
                    case DeviceTypeEnum.DDT:
                        // DDT floor is 1 s over BLE and 0.5 s otherwise.
                        decimal ddtMinTime = DataPickerDDT.MachineInstance.IsBLEConnect ? 1 : 0.5M;
                        if (this.nbtnIntervalHours.Value == 0 && this.nbtnIntervalMinutes.Value == 0 && this.nbtnIntervalSeconds.Value < ddtMinTime)
                        {
                            this.nbtnIntervalSeconds.Value = ddtMinTime;
                            MessageBox.Show(LangService.Resources["TimeIntervalSmall"]);
                        }
                        this.SaveSettingDDT(ref cSetting);
                        break;
                    case DeviceTypeEnum.ALL:
                        // The all-device setting has a fixed 0.1 s floor with no BLE check, since
                        // no single picker applies.
                        if (this.nbtnIntervalHours.Value == 0 && this.nbtnIntervalMinutes.Value == 0 && this.nbtnIntervalSeconds.Value < 0.1M)
                        {
                            this.nbtnIntervalSeconds.Value = 0.1M;
                            MessageBox.Show(LangService.Resources["TimeIntervalSmall"]);
                        }
                        this.SaveSetting(ref cSetting);
                        break;
                    // UNKNOWN saves nothing, so OK leaves the settings as they were.
                    case DeviceTypeEnum.UNKNOWN:
                        break;
                    // DPS_EX, VirtualMulti, and the types above without a floor check save
                    // whatever interval the boxes hold.
                    case DeviceTypeEnum.DPS_EX:
                        this.SaveSettingDPSEX(ref cSetting);
                        break;
                    case DeviceTypeEnum.VirtualMulti:
                        {
                            this.SaveSettingVirtualMulti(ref cSetting);
                        }
                        break;
                    case DeviceTypeEnum.PPI:
                        // PPI uses a fixed 0.1 s floor and does not read its picker's connection
                        // type.
                        decimal ppiMinTime = 0.1M;
                        if (this.nbtnIntervalHours.Value == 0 && this.nbtnIntervalMinutes.Value == 0 && this.nbtnIntervalSeconds.Value < ppiMinTime)
                        {
                            this.nbtnIntervalSeconds.Value = ppiMinTime;
                            MessageBox.Show(LangService.Resources["TimeIntervalSmall"]);
                        }
                        this.SaveSettingPPI(ref cSetting);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so the user gets no message from this handler.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 保存VirtualMulti型的参数设置
        /// </summary>
        /// <param name="cSetting"></param>
        /// <returns></returns>
        private bool SaveSettingVirtualMulti(ref CollectionSetting cSetting)
        {
            // Returns false when anything throws. In that case the profile write may already have
            // happened, while SaveSetting did not run.
            try
            {
                // With no picker, only the common settings are saved, into the cSetting the caller
                // passed in.
                if (DataPickerVirtualMulti != null)
                {
                    // Swaps the target so the common save below writes into this picker's own
                    // CollectSetting instead of the caller's object.
                    cSetting = DataPickerVirtualMulti.CollectSetting;
                    // The profile edited is the picker's meter gauge, not MyGauge.
                    Gauge gauge = DataPickerVirtualMulti.MeterControl.MeterInfo;
                    // The combo text must exactly match a ChartStyle member name; otherwise
                    // Enum.Parse throws and the method returns false before anything is persisted.
                    this.DataPickerVirtualMulti.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerVirtualMulti.IsRecordName = rbtOpen.Checked;
                    // The factor and offset boxes are converted from decimal to double, so a value
                    // like 1.0 becomes 1.0 and 0 becomes 0.0.
                    gauge.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    gauge.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    // Persists the profile before the common save, so a failure in SaveSetting
                    // does not undo it.
                    DeviceProfileDAO.Instance.Update(gauge.DeviceProfile);
                }
                this.SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 保存PPI型的参数设置
        /// </summary>
        /// <param name="cSetting"></param>
        /// <returns></returns>
        private bool SaveSettingPPI(ref CollectionSetting cSetting)
        {
            // Same steps as SaveSettingVirtualMulti, applied to the PPI picker and its gauge.
            try
            {
                if (DataPickerPPI != null)
                {
                    // Later common settings land in the PPI picker's own CollectSetting rather
                    // than the caller's object.
                    cSetting = DataPickerPPI.CollectSetting;
                    Gauge gauge = DataPickerPPI.MeterControl.MeterInfo;
                    this.DataPickerPPI.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerPPI.IsRecordName = rbtOpen.Checked;
                    gauge.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    gauge.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    // Saved before SaveSetting, so a later exception leaves this profile update in
                    // place.
                    DeviceProfileDAO.Instance.Update(gauge.DeviceProfile);
                }
                this.SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// 取消按钮的单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes the dialog without saving; the FormClosed handler still reloads the network
            // profile.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 重置采集分辨率和曲线缩放比例的设定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGaugeProfileDefault_Click(object sender, EventArgs e)
        {
            // Any exception here, including one from resetting a control value, is shown as the
            // invalid-directory message.
            try
            {
                // Directory.Exists returns false for an empty string, so the empty check is needed
                // to keep CreateDirectory from getting an empty path, which throws.
                if (!Directory.Exists(txtDefaultDir.Text)
                    && !string.IsNullOrEmpty(txtDefaultDir.Text))
                {
                    // A path with invalid characters makes this throw, which leads to the error
                    // message and skips the reset below.
                    Directory.CreateDirectory(txtDefaultDir.Text);
                }

                // Empty text keeps the stored directory. This runs before the confirmation prompt,
                // so answering No still keeps the new directory.
                SystemSet.Instance["DefaultDirectory"] = string.IsNullOrEmpty(txtDefaultDir.Text) ? SystemSet.Instance["DefaultDirectory"] : txtDefaultDir.Text;
                DialogResult recoverResult = MyMessageBox.ShowMsgBox(LangService.Resources["RecoverProfilePrompt"], LangService.Resources["Info"]);
                // Answering No keeps every value below as it was.
                if (recoverResult == DialogResult.No)
                {
                    return;
                }

                // Resets to a factor of 1 and an offset of 0, so a reading passes through
                // unchanged once they are saved.
                this.nudReadingMultiplyingFactory.Value = 1.0M;
                this.nudOffset.Value = 0;
                this.cboResolutions.Text = "5";
                // The timeout values are reset only while their group is visible, so device types
                // that hide it keep their current timeouts.
                if (this.grbTimeout.Visible)
                {
                    // Resets the defaults: a 3000 response timeout, 2500 request timeout, 500
                    // receive-idle timeout, 5000 thread timeout, 2 tries and at most 500 threads.
                    this.ResponseTimeout.Value = 3000;
                    this.RequestTimeOut.Value = 2500;
                    this.ReceiveIdleTimeOut.Value = 500;
                    this.ThreadTimeout.Value = 5000;
                    this.TryCount.Value = 2;
                    this.MaxThreadCount.Value = 500;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(LangService.Resources["MESSAGE_I_DIRECTORY_INVALID"], LangService.Resources["Message_Info"],
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 无时间预设条件时的事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnNoSet_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the two choices opposite: checking "no set" clears radioButton2 and disables
            // the total-duration boxes, and unchecking it does the reverse.
            this.radioButton2.Checked = !this.rbtnNoSet.Checked;
            this.nbtnTotalHours.Enabled =
                this.nbtnTotalMinutes.Enabled =
                this.nbtnTotalDays.Enabled = !this.rbtnNoSet.Checked;
        }
        #endregion

        #region Private

        //时间间隔
        private decimal intervalSeconds = 0;
        //表头零点
        private string zero = string.Empty;
        //是否为高速采集
        private bool isHignSpeedCollect = false;
        //默认为PWM上传频率
        private bool isPwmUploadRate = true;
        //网络设备的datasource对象
        private object NetDbSource = new object();
        //仪表类型
        private ModuleType moduleType = ModuleType.Unknown;
        //集中器列表绑定的控件
        private UcMeterHPC multiUcMeter = null;
        #endregion

        #region BLE

        /// <summary>
        /// Status wheather scaning
        /// </summary>
        private bool isScanBLE = false;
        /// <summary>
        /// Save characteristic
        /// </summary>
        private Dictionary<string, MeterScanner.BLEUuid> DeviceUuids = new Dictionary<string, MeterScanner.BLEUuid>();
        /// <summary>
        /// the scan ble thread
        /// </summary>
        private Thread scanBLEThread = null;
        #endregion

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbUserSetting;
        private System.Windows.Forms.GroupBox gbUserSettingSenior;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblDaysSenior;
        /// <summary>
        /// The total-duration boxes are enabled only while rbtnNoSet is unchecked.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nbtnTotalMinutes;
        private System.Windows.Forms.NumericUpDown nbtnTotalHours;
        private System.Windows.Forms.NumericUpDown nbtnTotalDays;
        private System.Windows.Forms.NumericUpDown nbtnSeniorTotalMinutes;
        private System.Windows.Forms.NumericUpDown nbtnSeniorTotalHours;
        private System.Windows.Forms.NumericUpDown nbtnSeniorTotalDays;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelIntervalHours;
        private System.Windows.Forms.Label labelIntervalMinutes;
        private System.Windows.Forms.Label labelIntervalSeconds;
        private System.Windows.Forms.Label labelFastIntervalSeconds;
        /// <summary>
        /// btnOK_Click reads these three interval boxes to apply each device type's floor, and
        /// raises only the seconds box.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nbtnIntervalSeconds;
        private System.Windows.Forms.NumericUpDown nbtnIntervalMinutes;
        private System.Windows.Forms.NumericUpDown nbtnIntervalHours;
        private System.Windows.Forms.NumericUpDown nbtnSeniorIntervalSeconds;
        private System.Windows.Forms.NumericUpDown nbtnSeniorIntervalMinutes;
        private System.Windows.Forms.NumericUpDown nbtnSeniorIntervalHours;
        private System.Windows.Forms.NumericUpDown nbtnboFastInterval;
        private System.Windows.Forms.Label lblMinitue;
        private System.Windows.Forms.Label lblHourSenior;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.Label lblMinitueSenior;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton rbtnCustomSenior;
        private System.Windows.Forms.RadioButton rbtnFastMode;
        private System.Windows.Forms.RadioButton rbtnNoSet;
        private System.Windows.Forms.RadioButton rbtnNoSetSenior;
        private System.Windows.Forms.RadioButton rbtnMode;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox gbMode;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabGeneralSenior;
        private System.Windows.Forms.TabPage tabGaugeProfile;
        private System.Windows.Forms.Label lblRange;
        /// <summary>
        /// nudReadingMultiplyingFactory and nudOffset are copied into the gauge's DeviceProfile by
        /// the VirtualMulti and PPI saves, and reset to 1 and 0 by the default button.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudOffset;
        private System.Windows.Forms.NumericUpDown nudReadingMultiplyingFactory;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// The default button sets this to the text "5".
        /// </summary>
        private System.Windows.Forms.ComboBox cboResolutions;
        private System.Windows.Forms.Button btnGaugeProfileDefault;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TabPage tabFormat;
        private System.Windows.Forms.ComboBox cboDateFormat;
        /// <summary>
        /// Its text is parsed as a ChartStyle name by the VirtualMulti and PPI saves.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxChartStyle;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label lblOffsetUnit;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TabPage tabZeroFunction;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button btnZero;
        private System.Windows.Forms.RadioButton rbtUnlock;
        private System.Windows.Forms.RadioButton rbtLock;
        private System.Windows.Forms.Label lblLockStateInfo;
        private System.Windows.Forms.Label lblZero;
        private System.Windows.Forms.Label lblLockSetting;
        private System.Windows.Forms.Label lblLockState;
        private System.Windows.Forms.RadioButton rbtClose;
        /// <summary>
        /// Its Checked state becomes the picker's IsRecordName in the VirtualMulti and PPI saves.
        /// </summary>
        private System.Windows.Forms.RadioButton rbtOpen;
        private System.Windows.Forms.Label lblRecordName;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TabPage tabDirectory;
        private System.Windows.Forms.TabPage tabAutoNumber;
        private System.Windows.Forms.GroupBox gbDefaultDir;
        private System.Windows.Forms.Button btnResetDir;
        private System.Windows.Forms.Button btnClearDir;
        private System.Windows.Forms.Button btnManageDir;
        private System.Windows.Forms.Button btnModifyDir;
        /// <summary>
        /// Read by the default button to create and store the default directory.
        /// </summary>
        private System.Windows.Forms.TextBox txtDefaultDir;
        private System.Windows.Forms.GroupBox gbPreview;
        private System.Windows.Forms.Label lblCertificatePreviewNo;
        private System.Windows.Forms.NumericUpDown nudCertLength;
        private System.Windows.Forms.NumericUpDown nudNextCertificateNo;
        private System.Windows.Forms.TextBox txtPostfix;
        private System.Windows.Forms.TextBox txtPrefix;
        private System.Windows.Forms.Label lblLength;
        private System.Windows.Forms.Label lblNextNo;
        private System.Windows.Forms.Label lblPostfix;
        private System.Windows.Forms.Label lblPrefix;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox cbIsTemperatureHidden;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox gpbCustom;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.LinkLabel lnkResetTemplate;
        private System.Windows.Forms.LinkLabel lnkEditTemplate;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.RadioButton rbnCustom;
        private System.Windows.Forms.RadioButton rbnDefault;
        private System.Windows.Forms.RadioButton rbtK;
        private System.Windows.Forms.RadioButton rbtF;
        private System.Windows.Forms.RadioButton rbtC;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox chkAlarmUpOpen;
        private System.Windows.Forms.ComboBox cboLowUnit;
        private System.Windows.Forms.TextBox txtLowerValue;
        private System.Windows.Forms.TextBox txtUpperValue;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ComboBox cboUpUnit;
        private System.Windows.Forms.CheckBox chkAlarmDownOpen;
        private System.Windows.Forms.CheckBox chkIgnoreAlarmInChart;
        private System.Windows.Forms.TabPage tabCommunication;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cbxBaudRate;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Whether this group is visible decides whether the default button resets the timeout
        /// boxes inside it.
        /// </summary>
        private System.Windows.Forms.GroupBox grbTimeout;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.NumericUpDown ResponseTimeout;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.CheckBox chkFixPictureSize;
        private System.Windows.Forms.CheckBox chkAutoSaveIndex;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown ReceiveIdleTimeOut;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown RequestTimeOut;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown TryCount;
        private System.Windows.Forms.Label lblTryCount;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.NumericUpDown ThreadTimeout;
        private System.Windows.Forms.Label lblThreadDelay;
        private System.Windows.Forms.NumericUpDown MaxThreadCount;
        private System.Windows.Forms.Label lblMaxThreadCount;
        private System.Windows.Forms.CheckBox chkBuzzer;
        private System.Windows.Forms.NumericUpDown nudWirelessChannel;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.CheckBox chkStopLogOffline;
        private System.Windows.Forms.TabPage tabDemical;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.NumericUpDown T02TemptureDecimal;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown T02Decimal;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtShieldPortNames;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.NumericUpDown nudReadByte;
        private System.Windows.Forms.Label labByte;
        private System.Windows.Forms.ComboBox cboFastInterval;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView dgvNetDevice;
        private System.Windows.Forms.DataGridViewTextBoxColumn NetID;
        private System.Windows.Forms.DataGridViewTextBoxColumn IP;
        private System.Windows.Forms.DataGridViewTextBoxColumn Port;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Enabled;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnFixNet;
        private System.Windows.Forms.Button btnloseNet;
        private System.Windows.Forms.Button btnAddNet;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel panel8;
        /// <summary>
        /// Its size is capped by the scanner constructor.
        /// </summary>
        private System.Windows.Forms.Label labelTip;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.DataGridView dgvBLEDevice;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.RadioButton rbtSwitchOff;
        private System.Windows.Forms.RadioButton rbtSwitchOn;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.CheckBox cbIsAtmHidden;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.CheckBox cbIsEleHidden;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.CheckBox cbAskSyncDeviceRec;
        private System.Windows.Forms.CheckBox cbSyncDeviceRec;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.GroupBox groupBox10;
        #endregion
    }
}
