/*
 * Hosts the main window that lists connected gauges, plots their readings and runs leak tests on
 * the selected ones. The constructor adjusts the ribbon for the deploy version and language,
 * stores DeployVersion and then calls Initilize. Load reads the INI profile for title
 * customisation and the serial port blacklist, starts an update check, picks a view, and then
 * starts the MeterScanner and the StorageWorker in that order. Leak-test handlers take the
 * displayed pressure as a baseline and forward start, stop and logging commands to each selected
 * meter control. Fields holding the last pressure, the rate and a stopwatch are shared by those
 * handlers, and UpdatePressureLeakageRate turns readings into a rate per second. Closing asks for
 * confirmation, saves the blacklist and disposes resources on another thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using LanguageSelect;
using SPACommon;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.Controls;
using BrareLia.DataAccess;
using BrareLia.Dpi;
using BrareLia.Forms;
using BrareLia.Leak;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.Properties;
using BrareLia.Registeration;
using System.Globalization;
using System.Runtime.InteropServices.ComTypes;
using System.Drawing.Printing;
using System.Reflection;
namespace BrareLia
{
    public partial class MainForm : Form
    {
        public event RebootSystemDelegate RebootSystem;
        /// <summary>
        /// Imports the Win32 GetWindowLong call; with GWL_STYLE it returns the window style bits,
        /// which can be tested against the WS_HSCROLL and WS_VSCROLL flags below.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        static extern int GetWindowLong(IntPtr hwnd, int nIndex);
        #region 滚动条
        private const int WS_HSCROLL = 0x00100000;
        private const int WS_VSCROLL = 0x00200000;
        private const int GWL_STYLE = (-16);
        #endregion
        private const int CDPBaudrate = 4800;
        private int CurrentValuePanelHeight = 0;
        private int LastControlCount = 0;
        private int pnlTopHeight = 95;
        /// <summary>
        /// Pressure read from lblCurrentPValue when a leak test starts.
        /// </summary>
        private double dropInitPressureValue = 0.0d;
        /// <summary>
        /// True from the first leak start until leak end. It stops a second start click from
        /// calling timer1.Start again, and UpdatePressureLeakageRate ignores readings while it is
        /// false.
        /// </summary>
        private bool testStart = false;
        /// <summary>
        /// Names of the chart mark lines drawn by SetMarkLine at leak start and end, paired with
        /// AboveLineName and BottomLineName.
        /// </summary>
        private const string LEAK_STARTLINE_NAME = "Start test";
        private const string LEAK_ENDLINE_NAME = "End test";
        /// <summary>
        /// Pressure at the start of the current rate interval. Null means no baseline yet, so the
        /// next reading becomes the baseline instead of producing a rate.
        /// </summary>
        private double? previousLeakPressureValue;
        /// <summary>
        /// Last computed rate in pressure units per second. Null makes the display show "-----".
        /// </summary>
        private double? pressureLeakageRatePerSecond;
        /// <summary>
        /// Toggled by btnPressureLeakageRateUnit; only changes how the stored per-second rate is
        /// displayed.
        /// </summary>
        private bool showPressureLeakageRatePerMinute;
        /// <summary>
        /// Times the current rate interval. A reset (stopped) watch and a running one lead to
        /// different branches in UpdatePressureLeakageRate.
        /// </summary>
        private readonly Stopwatch pressureLeakageRateUpdateTimer = new Stopwatch();
        private bool isSet760ShowTemperatureCahrtShow = false;
        private string lblChartXTitleText = "";
        private const int LeakValuePanelHeight = 124;
        private const string AboveLineName = "Above";
        private const string BottomLineName = "Bottom";
        private Panel ChartViewTPanel = new Panel();
        private Panel ChartViewPPanel = new Panel();
        private Font NormalPressureValueFont = new Font("Quartz MS", 27.75f);
        private Font SmallPressureValueFont = new Font("Quartz MS", 20f);
        private Font NormalTotalFont = new Font("Calibri", 18f);
        private Font SmallTotalFont = new Font("Calibri", 12f);
        private TabControl T02TabControl = new TabControl();
       
        /// <summary>
        /// Set once in the constructor to the time the window was created.
        /// </summary>
        private static DateTime MainFormStart;

        private System.ComponentModel.IContainer components = null;
        private Ribbon ribbon1;
        private RibbonPanel ribbonMainPanel;
        private RibbonButton ribLog;
        private RibbonButton ribSetting;
        private RibbonButton ribClear;
        private RibbonButton ribExport;
        private RibbonPanel ribbonViewPanel;
        private RibbonButton ribDetails;
        private RibbonButton ribList;
        private RibbonButton ribClassical;
        private RibbonButton rbNext;
        private RibbonButton rbPrevious;
        private RibbonTab ribbonTab1;
        private RibbonSeparator ribbonSeparator1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tsslCount;
        private ToolStripStatusLabel tsslMode;
        private ToolStripStatusLabel tsslVersion;
        private RibbonButton ribStart;
        private RibbonButton ribStop;
        private RibbonPanel ribbonPanel1;
        private RibbonButton ribExit;
        private RibbonTab ribbonTab2;
        private RibbonPanel ribbonPanel2;
        private RibbonButton ribbonAbout;
        private RibbonButton ribbonLiveUpdater;
        private RibbonButton ribbonDiagnostics;
        private RibbonButton ribSystemLogs;
        private RibbonSeparator ribbonSeparator2;
        private Panel pnlControls;
        private Panel pnlContent;
        private Panel pnlTop;
        private TextBox txtStatus;
        private TextBox txtRange;
        private TextBox txtSN;
        private Label lblStatus;
        private Label lblRange;
        private Label lblSN;
        private Label lblUnit;
        private Label lblPressureValue;
        private Splitter splitter1;
        private Label lblMoreInfo;
        private Label label1;
        private Label label3;
        private Label label2;
        private RibbonPanel ribbonLanguagePanel;
        private RibbonButton ribLanguage;
        private Panel pnlWelcome;
        private Label label7;
        private Label label6;
        private Label label5;
        private Panel panel1;
        private PictureBox pictureBox1;
        private Label label4;
        private CheckBox chkWelcome;
        private Label lblAvgValue;
        private Label lblMinValue;
        private Label lblMaxValue;
        private RibbonButton ribUnit;
        private BrareLia.Controls.PanelEx meterPanel;
        private Label lblChartXTitle;
        private ToolStripStatusLabel tsslTrailDemoDaysLeft;
        private RibbonPanel ribbonPanel3;
        private RibbonButton BtnDriver;
        private RibbonPanel ribbonPanel4;
        private RibbonButton ribbonButton1;
        private Panel pnlTop2;
        private Panel pnlTopPressureDrop;
        private Label lblLeakPressureDrop_Header;
        private Label lblLeakPressureDrop;
        private Label lblPressureLeakageRate_Header;
        private Label lblPressureLeakageRate;
        private Button btnPressureLeakageRateUnit;
        private Label label14;
        private Label lblLeakTestTime;
        private Button btnLeakLogStop;
        private Button btnLeakStop;
        private Button btnLeakStart;
        private Button btnLeakLogStart;
        private Label llLeakInitialPValue;
        private Label lblLeakTargetValue;
        private Label llLeakInitialPValue_Header;
        private Label label11;
        private Label lblCurrentPValue;
        private System.Windows.Forms.Timer timer1;
        private Panel pnlChart;
        private Label lblDemo;
        private Panel panel3;
        private Panel panel2;
        private ToolStrip toolStrip1;
        private ToolStripButton btnLeakStart2;
        private ToolStripButton btnLeakStop2;
        private RibbonPanel ribbonPanel5;
        private RibbonButton ribbonRegister;
        private RibbonButton ribbonTool;
        private RibbonButton ribbonHelp;
        private RibbonButton ribDiscover;
        private RibbonPanel ribbonPanel6;
        private RibbonPanel ribbonPanel7;
        private RibbonPanel ribbonPanel9;
        private RibbonButton ribbonButton3;
        private RibbonButton ribbonButton4;
        private RibbonButton ribbonButton5;

        public Boolean PauseUpdateUI
        {
            get;
            set;
        }

        /// <summary>
        /// Created and loaded on first read; later reads return the same static instance.
        /// </summary>
        private static SerialPortSetting _PortSetting = null;
        public static SerialPortSetting PortSetting
        {
            get
            {
                if (_PortSetting == null)
                {
                    _PortSetting = new SerialPortSetting();
                    _PortSetting.LoadSetting();
                }
                return _PortSetting;

            }
        }

        private static CollectionSetting _CollectSetting = null;
        /// <summary>
        /// The first read creates the instance and loads it. In a Demo build, the test-time limits
        /// are enforced again on every read, not only on load. For example, if TotalMinutes has
        /// been set to 30 since the last read, this read resets it to 10, and days and hours to 0.
        /// </summary>
        public static CollectionSetting CollectSetting
        {
            get
            {
                if (_CollectSetting == null)
                {
                    _CollectSetting = new CollectionSetting();
                    _CollectSetting.LoadSetting();
                    if (DeployVersion == DeployVersionEnum.Demo)
                    {
                        _CollectSetting.TotalMinutes = 10;
                    }
                }
                if (DeployVersion == DeployVersionEnum.Demo)
                {
                    _CollectSetting.NoSetTestTime = false;
                    _CollectSetting.TotalDays = 0;
                    _CollectSetting.TotalHours = 0;
                    if (_CollectSetting.TotalMinutes > 10)
                    {
                        _CollectSetting.TotalMinutes = 10;
                    }
                }
                return _CollectSetting;
            }
        }

        /// <summary>
        /// Mirrors the ribDiscover button state, which ribDiscover_Click toggles.
        /// </summary>
        public Boolean KeepToDisconver
        {
            get { return this.ribDiscover.Checked; }
        }

        public Boolean IsReboot
        {
            get;
            set;
        }

        /// <summary>
        /// Appends a 24-hour time to the short date pattern; for example, "yyyy-MM-dd" gives
        /// "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public static string DateTimeFormat
        {
            get { return string.Format("{0} HH:mm:ss", ShortDateFormat); }
        }

        /// <summary>
        /// Same as DateTimeFormat with milliseconds added, as in "yyyy-MM-dd HH:mm:ss.fff".
        /// </summary>
        public static string XmlSheetDateTimeFormat
        {
            get { return string.Format("{0} HH:mm:ss.fff", ShortDateFormat); }
        }

        public static String ShortDateFormat { get; set; }

        private DateTime InitTime;

        /// <summary>
        /// Port names excluded from use. Load fills it from a comma-separated INI value, and a
        /// confirmed user close writes it back.
        /// </summary>
        public List<string> SerialPortBlacklist { get; set; } = new List<string>();

        public List<string> IPBlacklist { get; set; }

        /// <summary>
        /// Built by GetOnlineDevices on every read instead of being cached.
        /// </summary>
        public List<UserControl> OnlineDevices
        {
            get
            {
                return GetOnlineDevices();
            }
        }

        /// <summary>
        /// Collects the gauge info of every UcMeterDPGW control that has MeterInfo set. The foreach
        /// casts each control in meterPanel to UcMeterBase, so the panel is expected to hold only
        /// that kind of control.
        /// </summary>
        public List<Gauge> LoadedDPGWGauges
        {
            get
            {
                List<Gauge> gauges = new List<Gauge>();
                foreach (UcMeterBase ucMeter in meterPanel.Controls)
                {
                    if (ucMeter is UcMeterDPGW)
                    {
                        if (ucMeter.MeterInfo != null)
                        {
                            gauges.Add(ucMeter.MeterInfo);
                        }
                    }
                }
                return gauges;
            }
        }

        /// <summary>
        /// Started in MainForm_Load before StorageWorker.
        /// </summary>
        private MeterScanner MeterScanner { get; set; }

        private StorageWorker StorageWorker { get; set; }

        public BrareLia.Leak.LeakSetting LeakSetting { get; set; } = new BrareLia.Leak.LeakSetting();

        public BrareLia.Module.UcMeterBase SelectedUcMeter { get; set; }

        /// <summary>
        /// The Release/Demo check below uses the softVersion parameter because DeployVersion is
        /// only assigned later in this constructor. InitializeComponent must run first, since the
        /// following lines use the ribbon controls it creates.
        /// </summary>
        public MainForm(DeployVersionEnum softVersion)
        {
            LogWrapper.Info("Initialize Component......");
            InitializeComponent();
            // Release and Demo builds remove ribbonPanel5 from the second ribbon tab.
            if (softVersion == DeployVersionEnum.Release || softVersion == DeployVersionEnum.Demo)
            {
                this.ribbonTab2.Panels.Remove(this.ribbonPanel5);
            }

            LogWrapper.Info("Initialize language resources......");
            //初始化语言资源
            if (SoftwareLangService.CurrentLanguageName.Equals("en-US"))
            {
                // The en-US UI swaps in a different image for ribbonButton1.
                ribbonButton1.Image = Resources.VG2;
            }
            LogWrapper.Info("Set page style......");
            //设置页面风格
            this.MouseWheel += new MouseEventHandler(FormSample_MouseWheel);
            // User painting with double buffering draws the form off screen first, which reduces
            // flicker when it repaints.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            MainFormStart = DateTime.Now;

            // DeployVersion is assigned before Initilize runs.
            DeployVersion = softVersion;
            LogWrapper.Info("The initialization method starts......");
            Initilize();
            DoubleBuffered = true;

            // Keeps the chart X title text as it stands after Initilize.
            lblChartXTitleText = lblChartXTitle.Text;

            // A failure while setting the leak-rate tooltip, such as a missing resource key, is
            // logged and does not stop construction.
            try
            {
                ToolTip tTip = new ToolTip();
                tTip.SetToolTip(lblPressureLeakageRate_Header, LangService.Resources["Instant_LeakageRate_Tips"]);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

        }

        /// <summary>
        /// Layout is suspended during a drag resize and resumed in OnResizeEnd, so controls are
        /// laid out once when the drag ends instead of on every step.
        /// </summary>
        protected override void OnResizeBegin(EventArgs e)
        {
            this.SuspendLayout();
            base.OnResizeBegin(e);
        }
        protected override void OnResizeEnd(EventArgs e)
        {
            this.ResumeLayout();
            base.OnResizeEnd(e);
        }
        #region Window events

        /// <summary>
        /// Title customisation, the blacklist and the update check run before the scanner and
        /// storage workers start. CurrentValuePanelHeight is read only at the end, after SetView
        /// and the other layout changes.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            LogWrapper.Info("Display title according to configuration file......");
            //根据配置文件显示标题
            string lang = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "Langs", "Culture");
            // With no culture stored in the profile, every Client.ini customisation is skipped,
            // including IsDisableUpdate, so the update check then always runs.
            if (!string.IsNullOrEmpty(lang))
            {
                string cmpName = Utilities.ReadINIValueUTF8(Application.StartupPath + @"\Config\Client.ini", "CompanyName", lang.ToLower());
                //获取标题
                if (!string.IsNullOrEmpty(cmpName))
                {
                    // The company name is appended to the title. A customised software name found
                    // next replaces the whole title, so "App - Co" becomes just that name.
                    this.Text = this.Text + " - " + cmpName;
                }
                //获取当前语言配置自定义软件名
                string softWareName = Utilities.ReadINIValueUTF8(Application.StartupPath + @"\Config\Client.ini", "Customize", lang.ToLower() + "-Software");
                if (!string.IsNullOrEmpty(softWareName))
                {
                    this.Text = softWareName;
                    GlobalParameters.Instance.CustomizeSoftwareFullName = softWareName;
                }
                //获取当前语言配置自定义公司名
                string comName = Utilities.ReadINIValueUTF8(Application.StartupPath + @"\Config\Client.ini", "Customize", lang.ToLower() + "-Company");
                if (!string.IsNullOrEmpty(comName))
                {
                    GlobalParameters.Instance.CustomizeCompanyFullName = comName;
                }
                //isDisableUpdateKey
                string isDisableUpdateKey = Utilities.ReadINIValueUTF8(Application.StartupPath + @"\Config\Client.ini", "Customize", @"IsDisableUpdate");
                // Only the exact value "1" disables updates; it also removes the updater button
                // from the ribbon.
                if (isDisableUpdateKey == "1")
                {
                    GlobalParameters.Instance.IsDisableUpdate = true;
                    this.ribbonPanel2.Items.Remove(ribbonLiveUpdater);
                }
            }
            try
            {
                String blackList = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "SerialPortBlackList", "BlackList");
                if (!string.IsNullOrEmpty(blackList))
                {
                    // The value is split on commas without trimming, so "COM3,COM5" gives ["COM3",
                    // "COM5"], while "COM3, COM5" gives " COM5" with a leading space.
                    SerialPortBlacklist = blackList.Split(',').ToList();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            if (!GlobalParameters.Instance.IsDisableUpdate)
            {
                LogWrapper.Info("Check for updates......");
                // The update check runs on its own thread so loading does not wait for it.
                Thread threadUpdater = new Thread(CheckUpdate);
                threadUpdater.Start();
            }

            // If only one device is supported, the device list is left out and only the curve is
            // shown.
            if (SupportMaxDeviceCounts == 1)
            {
                SetView(ViewType.Curve);
            }
            else
            {
                SetView(ViewType.DeviceAndCurve);
            }

            // The scanner finds devices and the storage worker records their data. Both are
            // started once, here.
            LogWrapper.Info("Scanning device......");
            //启动设备发现线程
            this.MeterScanner.Start();

            LogWrapper.Info("Equipment record......");
            //启动记录器
            StorageWorker.Start();

            SetWelcomeMsgPos();

            tsslTrailDemoDaysLeft.Font = tsslVersion.Font;
            // Shows the remaining trial days only when GlobalParameters provides a value;
            // otherwise the label is cleared.
            if (!string.IsNullOrEmpty(GlobalParameters.TrailDemoDaysLeft))
            {
                tsslTrailDemoDaysLeft.Text = LangService.Resources["TrailDemoDaysLeft"] + ": " + GlobalParameters.TrailDemoDaysLeft + LangService.Resources["days"];
            }
            else
            {
                tsslTrailDemoDaysLeft.Text = "";
            }

            // Any non-empty NotSaveDeviceOrder value turns off saving the device order, including
            // "0".
            IsNotAutoSaveDeviceOrder = !String.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "NotSaveDeviceOrder"));

            // Records the top panel height after the view has been set up.
            CurrentValuePanelHeight = this.pnlTop.Height;
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            LogWrapper.Info("Main interface adjustment......");
            //主界面调整
            SetWelcomeMsgPos();
        }

        /// <summary>
        /// In Device view, meterPanel is sized to the form width minus 20 pixels when its vertical
        /// scrollbar shows, or minus 10 pixels otherwise. After that, the welcome message, ribbon
        /// and device list are refreshed.
        /// </summary>
        private void Window_Resize(object sender, EventArgs e)
        {
            LogWrapper.Info("Form adjustment......");
            //窗口调整
            if (CurrView == ViewType.Device)
            {
                if (meterPanel.VerticalScroll.Visible)
                    meterPanel.Width = this.Width - 20;
                else
                    meterPanel.Width = this.Width - 10;
            }
            SetWelcomeMsgPos();
            ribbon1.Refresh();
            RefreshDeviceList();
        }

        

        /// <summary>
        /// Only a user or Task Manager close gets the updater check, the confirmation and the
        /// blacklist save. Other reasons, such as the ApplicationExitCall raised by
        /// Application.Restart, skip straight to disposal.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.TaskManagerClosing)
            {
                try
                {
                    // A running process named "LiveUpdater" blocks the close, so the updater can
                    // finish first.
                    Process[] updaterprocessList = Process.GetProcessesByName("LiveUpdater");
                    if (updaterprocessList.Length != 0)
                    {
                        MessageBox.Show(LangService.Resources["Exit_Software_With_Updater_Running"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.Cancel = true;
                        return;
                    }
                    if (MyMessageBox.ShowMsgBox(LangService.Resources["ExitSystemPrompt"], LangService.Resources["Info"]) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // The blacklist is saved only after the user confirms. If saving throws, the
                    // error is logged and the close continues.
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "SerialPortBlackList", "BlackList", string.Join(",", SerialPortBlacklist));
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            // Reached only when the close was not cancelled. DisposeAllResources runs on a
            // separate thread so the UI thread is not held while resources are released.
            Thread disposeThread = new Thread(DisposeAllResources);
            disposeThread.Start();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                LogWrapper.Info("MainForm_FormClosed......");
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        #endregion



        #region Ribbon events

        /// <summary>
        /// Starts the driver tool from the startup folder and passes the current UI culture name,
        /// such as "en-US", as its argument.
        /// </summary>
        private void ribbonBtnDriver_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = Path.Combine(Application.StartupPath, "Selbera.DriverTool.exe");
                Process qProcess = new Process();
                qProcess.StartInfo = new ProcessStartInfo(fileName, @Thread.CurrentThread.CurrentUICulture.ToString());
                qProcess.Start();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// This handler and btnLeakLogStop_Click both call StartStopLog on each selected meter, so
        /// whether a meter starts or stops logging depends on its own current state. Each control
        /// is cast to its own type when listed; other types fall through to the UcMeterBase call.
        /// </summary>
        private void btnLeakLogStart_Click(object sender, EventArgs e)
        {
            // start recording
            foreach (var item in meterPanel.Controls)
            {
                var ucMeter = item as UcMeterBase;
                if (ucMeter.Selected)
                {
                    if (item is UcMeterDPG)
                    {
                        (item as UcMeterDPG).StartStopLog();
                        continue;
                    }
                    if (item is UcMeterPGC)
                    {
                        (item as UcMeterPGC).StartStopLog();
                        continue;
                    }
                    else if (item is UcMeterDPGW)
                    {
                        (item as UcMeterDPGW).StartStopLog();
                        continue;
                    }


                    (item as UcMeterBase).StartStopLog();
                }
            }
        }
        /// <summary>
        /// After the unit dialog closes, the engineering units are reloaded. Each device whose
        /// target unit is an engineering unit is then matched by name to the reloaded list, falling
        /// back to the device's real unit when that name is gone. System units are left unchanged.
        /// </summary>
        private void ribUnit_Click(object sender, EventArgs e)
        {
            
            frmEngineeringUnit frmEngineeringUnit = new frmEngineeringUnit(this);
            frmEngineeringUnit.ShowDialog();
            PressureConversion.EngineeringUnitCollection = EngineeringUnitDAO.Instance.GetAllEngineeringPressureUnits();
            //计量单位转换后修改设备与图表对应的计量单位
            foreach (UcMeterBase item in meterPanel.Controls)
            {
                if (item.MeterInfo == null)
                {
                    continue;
                }
                LogIIPressureUnit profilePressureUnit = item.MeterInfo.DeviceProfile.TargetPressureUnit;
                //如果保存的是单位是工程单位
                if (profilePressureUnit != null && !profilePressureUnit.IsSystemUnit)
                {
                    LogIIPressureUnit engUnit = PressureConversion.GetPressureUnit(profilePressureUnit.Name);
                    if (engUnit != null)
                    {
                        item.MeterInfo.DeviceProfile.TargetPressureUnit = engUnit;
                    }
                    else
                    {
                        item.MeterInfo.DeviceProfile.TargetPressureUnit = PressureConversion.GetPressureUnit(item.MeterInfo.RealUnit);
                    }
                    item.MeterInfo.InitPressureUnitDict();
                }
            }
        }
        /// <summary>
        /// Besides toggling logging, this clears the initial-pressure, pressure-drop and leak-rate
        /// displays. The rate baseline becomes null, so during a running test the next reading
        /// starts a new baseline.
        /// </summary>
        private void btnLeakLogStop_Click(object sender, EventArgs e)
        {
            foreach (var item in meterPanel.Controls)
            {
                var ucMeter = item as UcMeterBase;
                if (ucMeter.Selected)
                {
                    if (item is UcMeterDPG)
                    {
                        (item as UcMeterDPG).StartStopLog();
                        continue;
                    }
                    else if (item is UcMeterDPGW)
                    {
                        (item as UcMeterDPGW).StartStopLog();
                        continue;
                    }

                    (item as UcMeterBase).StartStopLog();
                }
            }
            llLeakInitialPValue.Text = "-----";
            lblLeakPressureDrop.Text = "-----";
            ResetPressureLeakageRate();

        }

        private void btnLeakStart_Click(object sender, EventArgs e)
        {
            
            // The start pressure is copied from the label text and parsed with the current
            // culture, so a label that does not hold a number (such as "-----") leaves the test
            // unstarted.
            double initPressure;
            if (!Double.TryParse(lblCurrentPValue.Text, out initPressure))
            {
                return;
            }
            // The displayed text, the numeric baseline and the rate baseline all come from the
            // same reading. The drop starts at "0", and the rate shows 0 until the first full
            // interval has passed.
            llLeakInitialPValue.Text = lblCurrentPValue.Text;
            this.dropInitPressureValue = initPressure;
            lblLeakPressureDrop.Text = "0";

            previousLeakPressureValue = dropInitPressureValue;
            pressureLeakageRatePerSecond = 0;
            pressureLeakageRateUpdateTimer.Restart();
            UpdatePressureLeakageRateDisplay();
            
            SetMarkLine(LEAK_STARTLINE_NAME, AboveLineName, -20);
            // InitTime is reset on every start click, even while a test is already running, so the
            // test time starts again from that click.
            this.InitTime = DateTime.Now;
            if (testStart == false)
            {
                timer1.Start();
                testStart = true;
            }
            // Each selected meter is told to start its leak test, cast to its own type where
            // listed.
            foreach (var item in meterPanel.Controls)
            {
                var ucMeter = item as UcMeterBase;
                if (ucMeter.Selected)
                {
                    if (item is UcMeterDPG)
                    {
                        (item as UcMeterDPG).SetLeakStartAsynic();
                        continue;
                    }
                    else if (item is UcMeterDPGW)
                    {
                        (item as UcMeterDPGW).SetLeakStartAsynic();
                        continue;
                    }
                    else if (item is UcMeterPGC2)
                    {
                        (item as UcMeterPGC2).SetLeakStartAsynic();
                        continue;
                    }
                    else if (item is UcMeterDPG2)
                    {
                        (item as UcMeterDPG2).SetLeakStartAsynic();
                        continue;
                    }

                    (item as UcMeterBase).SetLeakStartAsynic();
                }
            }
        }

        /// <summary>
        /// Stops timer1 and the rate stopwatch and sends the stop command to the selected meters.
        /// The last rate and baseline are kept, so the rate display stays frozen until log stop
        /// clears it.
        /// </summary>
        private void btnLeakEnd_Click(object sender, EventArgs e)
        {
            SetMarkLine(LEAK_ENDLINE_NAME, BottomLineName, -50);
            
            lblLeakTestTime.ForeColor = Color.Black;
            timer1.Stop();
            this.testStart = false;
            pressureLeakageRateUpdateTimer.Stop();
            foreach (var item in meterPanel.Controls)
            {
                var ucMeter = item as UcMeterBase;
                if (ucMeter.Selected)
                {
                    if (item is UcMeterDPG)
                    {
                        (item as UcMeterDPG).SetLeakStopAsynic();
                        continue;
                    }
                    else if (item is UcMeterDPGW)
                    {
                        (item as UcMeterDPGW).SetLeakStopAsynic();
                        continue;
                    }
                    else if (item is UcMeterPGC2)
                    {
                        (item as UcMeterPGC2).SetLeakStopAsynic();
                        continue;
                    }
                    else if (item is UcMeterDPG2)
                    {
                        (item as UcMeterDPG2).SetLeakStopAsynic();
                        continue;
                    }
                    (item as UcMeterBase).SetLeakStopAsynic();
                }
            }
        }

        /// <summary>
        /// Switches the display between per second and per minute without recomputing the stored
        /// rate.
        /// </summary>
        private void btnPressureLeakageRateUnit_Click(object sender, EventArgs e)
        {
            showPressureLeakageRatePerMinute = !showPressureLeakageRatePerMinute;
            btnPressureLeakageRateUnit.Text = showPressureLeakageRatePerMinute ? "/min" : "/s";
            UpdatePressureLeakageRateDisplay();
        }

        /// <summary>
        /// Example with a 1 s interval: the start value is 100.0 and the stopwatch is running.
        /// Readings that arrive before 1 s has passed are ignored. A reading of 99.8 at 1.2 s gives
        /// (99.8 - 100.0) / 1 = -0.2 per second, so a falling pressure gives a negative rate. The
        /// division uses the nominal interval, not the measured 1.2 s, and 99.8 then becomes the
        /// new baseline.
        /// </summary>
        private void UpdatePressureLeakageRate(double currentPressure, BrareLia.Module.UcMeterBase meterControl)
        {
            if (!testStart)
            {
                return;
            }

            // The first reading after ResetPressureLeakageRate becomes the baseline and shows a
            // rate of 0.
            if (!previousLeakPressureValue.HasValue)
            {
                previousLeakPressureValue = currentPressure;
                pressureLeakageRatePerSecond = 0;
                pressureLeakageRateUpdateTimer.Restart();
                UpdatePressureLeakageRateDisplay();
                return;
            }

            double intervalSeconds = GetPressureAcquisitionIntervalSeconds(meterControl);
            // With no usable interval, the rate shows "-----" and the stopwatch is reset. A later
            // call with a valid interval then goes through the restart branch below before any
            // rate is computed.
            if (intervalSeconds <= 0)
            {
                pressureLeakageRatePerSecond = null;
                pressureLeakageRateUpdateTimer.Reset();
                UpdatePressureLeakageRateDisplay();
                return;
            }

            // The stopwatch is stopped after leak end or after the branch above. Restarting it
            // here begins a new interval without computing a rate.
            if (!pressureLeakageRateUpdateTimer.IsRunning)
            {
                pressureLeakageRateUpdateTimer.Restart();
                return;
            }

            if (pressureLeakageRateUpdateTimer.Elapsed.TotalSeconds < intervalSeconds)
            {
                return;
            }

            pressureLeakageRatePerSecond = (currentPressure - previousLeakPressureValue.Value) / intervalSeconds;
            previousLeakPressureValue = currentPressure;
            pressureLeakageRateUpdateTimer.Restart();
            UpdatePressureLeakageRateDisplay();
        }

        /// <summary>
        /// Uses the meter's own collection setting if it has one, then its DataPicker's, and
        /// otherwise the global setting. In high-speed mode, HignSpeedInterval is treated as a
        /// count per second, so 4 gives 0.25 s. Otherwise TotalIntervalSeconds is used.
        /// </summary>
        private double GetPressureAcquisitionIntervalSeconds(BrareLia.Module.UcMeterBase meterControl)
        {
            CollectionSetting collectSetting = meterControl?.DataPickerInstance?.CollectSetting
                ?? meterControl?.DataPicker?.CollectSetting
                ?? CollectSetting;

            if (collectSetting.IsHignSpeedMode && collectSetting.HignSpeedInterval > 0)
            {
                return 1d / collectSetting.HignSpeedInterval;
            }

            return (double)collectSetting.TotalIntervalSeconds;
        }

        /// <summary>
        /// A rate of -0.2 per second shows as "-0.2", or "-12" per minute. Math.Round rounds halves
        /// to even, and the current culture formats the number, so some cultures show a decimal
        /// comma.
        /// </summary>
        private void UpdatePressureLeakageRateDisplay()
        {
            if (!pressureLeakageRatePerSecond.HasValue)
            {
                lblPressureLeakageRate.Text = "-----";
                return;
            }

            double displayValue = showPressureLeakageRatePerMinute
                ? pressureLeakageRatePerSecond.Value * 60
                : pressureLeakageRatePerSecond.Value;
            lblPressureLeakageRate.Text = Math.Round(displayValue, 2).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Clears the baseline and rate and stops and zeros the stopwatch, so the next reading
        /// during a test starts a new baseline.
        /// </summary>
        private void ResetPressureLeakageRate()
        {
            previousLeakPressureValue = null;
            pressureLeakageRatePerSecond = null;
            pressureLeakageRateUpdateTimer.Reset();
            lblPressureLeakageRate.Text = "-----";
        }

        /// <summary>
        /// On successful validation, the profile is set to force the registration check, a message
        /// is shown and the application restarts. Failed validation does nothing here.
        /// </summary>
        private void ribbonRegister_Click(object sender, EventArgs e)
        {
            bool registered = SoftwareService.Validate();
            if (registered)
            {
                try
                {
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "IsForceCheckRegester", "Enable", "1");
                    MessageBox.Show(LangService.Resources["Register_Successfully"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    Reboot();
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }

        private void ribDiscover_Click(object sender, EventArgs e)
        {
            this.ribDiscover.Checked = !ribDiscover.Checked;
        }

        private void ribbonTool_Click(object sender, EventArgs e)
        {
            // Opens the tool box with the current DPI settings, as a modal dialog owned by this
            // form.
            DpiHelper dpiHelper = DpiHelper.GetCurrentDpiSettings();
            frmToolBox frm = new frmToolBox(dpiHelper,this);
            frm.ShowDialog();
        }

        /// <summary>
        /// Builds with a customised software name show a website message instead of the manual.
        /// Otherwise the PDF in the startup folder is opened only if it exists, and nothing happens
        /// if it is missing.
        /// </summary>
        private void ribbonHelp_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(GlobalParameters.Instance.CustomizeSoftwareFullName))
            {
                MessageBox.Show(LangService.Resources["OfficialWebsite"]);
            }
            else
            {
                String filename = String.Format(@"{0}\Telveria LogII User Manual.pdf", Application.StartupPath);
                if (File.Exists(filename))
                {
                    try
                    {
                        System.Diagnostics.Process.Start(filename);
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
            }
        }
        #endregion

        #region Common event handlers
        /// <summary>
        /// Scrolls meterPanel only when the pointer is over it. One wheel notch away from the user
        /// gives a Delta of 120, which moves the scroll position up by 120 pixels.
        /// </summary>
        private void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            p.Offset(this.Location.X, this.Location.Y);
            if (this.meterPanel.RectangleToScreen(this.meterPanel.DisplayRectangle).Contains(p))
            {
                this.meterPanel.AutoScrollPosition = new Point(0, meterPanel.VerticalScroll.Value - e.Delta);
            }
        }

        private void chkWelcome_CheckedChanged(object sender, EventArgs e)
        {
            // Stored as "1" when the welcome dialog should stay hidden and "0" otherwise.
            Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "Welcome", "NoShowDialog", chkWelcome.Checked ? "1" : "0");
        }

        /// <summary>
        /// If any meter is logging, the restart is refused with a message, even though the language
        /// dialog has already reported a change.
        /// </summary>
        private void ribLanguage_Click(object sender, EventArgs e)
        {
            bool changed = SoftwareLangService.ShowLanguageDialog();
            if (changed)
            {
                foreach (UcMeterBase ucMeter in meterPanel.Controls)
                {
                    if (ucMeter.LogFlag)
                    {
                        MessageBox.Show(LangService.Resources["Restart_Faliure_While_Logging"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                Application.Restart();
            }
        }

        /// <summary>
        /// Close goes through MainForm_FormClosing as a user close, so the updater check and exit
        /// confirmation still apply.
        /// </summary>
        private void ribtnExit_Click(object sender, EventArgs e)
        {
            try
            {
                LogWrapper.Info(string.Format("{0} => Exit SoftWare.", DateTime.Now));
                this.Close();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Shows both the device list and the curve.
        /// </summary>
        private void ribDetails_Click(object sender, EventArgs e)
        {
            SetView(ViewType.DeviceAndCurve);
        }

        /// <summary>
        /// Shows only the device list.
        /// </summary>
        private void ribList_Click(object sender, EventArgs e)
        {
            SetView(ViewType.Device);
        }

        #endregion
    }
}
