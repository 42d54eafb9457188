/*
 * Shows one MPC pressure gauge as a selectable, draggable tile: a hand-painted info panel, a large
 * reading label, a small chart of reading against sample count, and two hosted WPF charts of
 * pressure and temperature against time. The constructor links the gauge and a data picker and
 * builds every curve before samples arrive. Each sample enters through UpdateUI, which moves to
 * the UI thread, checks the alarm limits, then feeds the label, AddRealCurveValue and
 * AddChartValue, or buffers samples while paused. Log and ReCollect reset curves and progress bar
 * under the Waitting flag, during which UpdateUI drops samples.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.Properties;
using BrareLia.Model;
using BrareLia.Configuration;
using BrareLia.DataAccess;
using Selbera.Domain.DataProcessing;
using Selbera.Domain.Thermology;
using BrareLia.BizLogic;
using BrareLia.Forms;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.Module;
using BrareLia.Controls;
using System.Diagnostics;
using BrareLia.Base;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BrareLia.Module
{
    /// <summary>
    /// MPC仪表界面。
    /// </summary>

    public partial class UcMeterMPC : SingleUcMeterBase
    {
        /// <summary>
        /// Holds the buttons, reading label, name link and progress bar; pnlInfo_Paint draws the
        /// model, serial, range, status and port text straight onto it and also sets the button
        /// enable states.
        /// </summary>
        private Panel pnlInfo;
        private TextBox textBox1;
        private Label lblPressure;
        /// <summary>
        /// Small real-time chart. After InitCurve it holds the up and down limit series and a
        /// series named "Pressure" whose X values are sample counts.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.MyChart realCurve;
        private ProgressBarEx progressBarEx1;
        private PlainBackgroundPainter plainBackgroundPainter1;
        private PlainBorderPainter plainBorderPainter1;
        private PlainProgressPainter plainProgressPainter1;
        private ToolTip toolTip1;
        private ExButton btnClear;
        private ExButton btnExport;
        private ExButton btnSet;
        private ExButton btnUnit;
        private ToolTip toolTip2;
        private ExButton btnLog;
        private Label lbl760Module;
        /// <summary>
        /// Its Tick is wired to timer1_Tick in InitializeComponent, so this timer drives the
        /// blinking; UpdateUI starts it when a limit is crossed and stops it when the reading is
        /// back inside.
        /// </summary>
        private Timer timerTwinkle;
        /// <summary>
        /// Started and stopped together with the looping beep in SetSmallChatFontRedShow and
        /// ReCoverSmallChatFontShow.
        /// </summary>
        private Timer timer1;
        private LinkLabel linkLabelName;
        private ExButton BtnPause;

        /// <summary>
        /// Mirrors whether the gauge's reading is altered by its device profile; pnlInfo_Paint
        /// draws the scaled marker while this is true.
        /// </summary>
        private bool Scaled
        {
            get
            {
                return _Scaled;
            }
            set
            {
                _Scaled = value;
            }
        }
        /// <summary>
        /// Set by Log and ReCollect while they reset the display; UpdateUI returns at once while it
        /// is true, so samples arriving then are lost rather than queued.
        /// </summary>
        public bool Waitting
        {
            get
            {
                return _Waitting;
            }
            set
            {
                _Waitting = value;
            }
        }
        /// <summary>
        /// Created in the constructor with this control as owner. Its CollectSetting supplies the
        /// interval, test duration and progress maximum used by the logging and progress code.
        /// </summary>
        public MPCDataPicker DataPickerInstance { get; set; }

        /// <summary>
        /// Press position from UcMeter82X_MouseDown, in the coordinates of whichever control raised
        /// the event.
        /// </summary>
        private int moveStartX = 0;
        private int moveStartY = 0;
        private Boolean isDragging = false;
        /// <summary>
        /// Threshold compared with the squared pointer distance in UcMeter82X_MouseMove; a value of
        /// 0 or less turns drag start off.
        /// </summary>
        private int radius = 40;
        /// <summary>
        /// Toggled by the pause button; while true, UpdateUI leaves the label and large charts
        /// alone and buffers samples into PauseCollection.
        /// </summary>
        private bool IsPause = false;
        /// <summary>
        /// Samples held while paused, each as sample count, elapsed time and gauge. They are
        /// replayed through AddChartValue and emptied on the next unpaused UpdateUI, and emptied
        /// without replay by ReCollect.
        /// </summary>
        private List<Tuple<int, double, BrareLia.Model.Gauge>> PauseCollection = new List<Tuple<int, double, BrareLia.Model.Gauge>>();

        /// <summary>
        /// Line colours of the pressure and temperature curves; InitCurve copies their A, R, G and
        /// B parts into WPF colours.
        /// </summary>
        private Color PressureColor = Color.Red;
        private Color TemperatureColor = Color.Blue;
        /// <summary>
        /// Offset added to the reading label's base top of 117 in the constructor and again in
        /// ReCollect, so both places agree.
        /// </summary>
        private int lblPressureTop = -1;
        /// <summary>
        /// Offset added to the base top of 153 shared by the whole button row.
        /// </summary>
        private int btnTop = 0;

        /// <summary>
        /// False until the Load event; RefreshBasicInfo does nothing while it is false.
        /// </summary>
        private bool _IsLoad = false;

        /// <summary>
        /// Backs the pressure line of ChartPressure. An empty collection tells AddChartValue that
        /// the next point is the first and resets the time origin; ClearCurve empties it.
        /// </summary>
        private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourcePressure = null;
        private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourceTemperature = null;

        /// <summary>
        /// Overwritten with RealCurveTimeSpan whenever the small chart's X axis is reset.
        /// </summary>
        private double _RemoveOldestValueTimespan = 9.8;

        /// <summary>
        /// RMC图表实时曲线时间跨度X轴
        /// </summary>
        private Double RealCurveTimeSpan = 10d;

        /// <summary>
        /// MPC液晶耐压图表实时曲线字体大小18
        /// </summary>
        private Font MaxPressureFont = new Font("Calibri", 18, FontStyle.Regular, GraphicsUnit.Point, (byte)0);

        /// <summary>
        /// MPC液晶耐压非图表实时曲线字体大小14
        /// </summary>
        private Font MiddlePressureFont = new Font("Calibri", 14, FontStyle.Regular, GraphicsUnit.Point, (byte)0);

        /// <summary>
        /// MPC液晶耐压图表实时曲线字体大小10.5
        /// </summary>
        private Font MinPressureFont = new Font("Calibri", 10.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);

        /// <summary>
        /// Bold font used only for the scaled marker painted in pnlInfo_Paint.
        /// </summary>
        private Font ScaledFont = new Font("Calibri", 10.5f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);

        private bool _Scaled = false;
        /// <summary>
        /// Set to true by ReCollect.
        /// </summary>
        public bool IsRecollect = false; //是否因超时而进行重新收集

        private bool _Waitting = false;
        /// <summary>
        /// Data for the upper and lower alarm lines on ChartPressure. InitCurve and
        /// OpenSettingsForm add them as line graphs; SetAlarmLineInMainForm and
        /// ClearAlarmLineInMainForm fill or clear them.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        /// <summary>
        /// Blink phase for timer1_Tick: true means the next tick shows the alarm colour.
        /// </summary>
        public bool flashPara = false;

        public UcMeterMPC(BrareLia.Model.Gauge pGauge)
        {
            InitializeComponent();
            // The hosts get their WPF chart children in InitCurve; a temperature host height of 0
            // keeps the temperature chart out of view.
            ElementPressureHost = new System.Windows.Forms.Integration.ElementHost();
            ElementTemperatureHost = new System.Windows.Forms.Integration.ElementHost();
            ElementTemperatureHost.Height = 0;
            this.Height = 200;
            // Double buffering with all painting in WM_PAINT keeps the gradient panel from
            // flickering on frequent repaints.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            // The profile is attached before the gauge is stored, because ShowScaledMarker later
            // reads its multiplier and offset through MeterInfo.DeviceProfile.
            BrareLia.BizLogic.DeviceProfile deviceProfile = new BrareLia.BizLogic.DeviceProfile(pGauge);
            pGauge.DeviceProfile = deviceProfile;
            MeterInfo = pGauge;
            // The label starts with the gauge's current reading text, before any sample arrives.
            lblPressure.Text = pGauge.RealPressure;
            MeterInfo.SetMeterControl(this);

            // The base DataPicker is a separate object whose fields are copied once from the MPC
            // picker. Later changes to either object are not mirrored.
            DataPickerInstance = new MPCDataPicker(this);
            this.DataPicker = new SingleDataPickerBase();
            this.DataPicker.BaudRate = DataPickerInstance.BaudRate;
            this.DataPicker.ChartStyle = DataPickerInstance.ChartStyle;
            this.DataPicker.CollectSetting = DataPickerInstance.CollectSetting;
            this.DataPicker.Count = DataPickerInstance.Count;
            this.DataPicker.IsRecordName = DataPickerInstance.IsRecordName;
            this.DataPicker.IsStop = DataPickerInstance.IsStop;
            this.DataPicker.MachineInstance = DataPickerInstance.machine;
            this.DataPicker.MeasureID = DataPickerInstance.MeasureID;
            this.DataPicker.RecordID = DataPickerInstance.RecordID;
            this.DataPicker.RecordName = DataPickerInstance.RecordName;
            this.DataPicker.Running = DataPickerInstance.Running;
            this.DataPicker.StartDateTime = DataPickerInstance.StartDateTime;
            this.DataPicker.StartLogDateTime = DataPickerInstance.StartLogDateTime;
            this.DataPicker.CollectSetting = DataPickerInstance.CollectSetting;
            this.DataPicker.Marker = DataPickerInstance.ToString();

            // InitCurve needs both MeterInfo and DataPickerInstance: it reads the serial number
            // for the alarm settings, the reading for the Y axis and the picker's CollectSetting
            // for the time scale, so it would throw if moved above either assignment.
            InitCurve();

            // All buttons share one row, offset by btnTop.
            btnLog.Top = 153 + btnTop;
            btnSet.Top = 153 + btnTop;
            btnClear.Top = 153 + btnTop;
            btnUnit.Top = 153 + btnTop;
            btnExport.Top = 153 + btnTop;
            BtnPause.Top = 153 + btnTop;

            //子控件也支持拖拽交换位置
            List<Control> allControls = GetAllControls(this);
            // The list covers nested controls too, such as the buttons inside pnlInfo, so a press
            // on any of them can start a drag of the whole tile.
            for (int i = 0; i < allControls.Count; i++)
            {
                // Children forward their mouse events here so a drag can start anywhere on the
                // panel. MouseDown is attached twice, so it fires twice per press. Coordinates are
                // relative to the child that raised the event.
                allControls[i].MouseDown += new MouseEventHandler(UcMeter82X_MouseDown);
                allControls[i].MouseMove += new MouseEventHandler(UcMeter82X_MouseMove);
                allControls[i].MouseDown += new MouseEventHandler(UcMeter82X_MouseDown);
            }

            // lblPressureTop starts at -1, so the label sits at 116.
            lblPressure.Top = 117 + lblPressureTop;
            // Starting from the 18-point font, the loop below settles on the largest whole size
            // that fits; for example, if 18 and 17 are too wide, the label ends at 16 points.
            lblPressure.Font = MaxPressureFont;
            // The font shrinks 1 point at a time until the label fits the info panel. A label that
            // never fits would loop without end.
            while (lblPressure.Width > pnlInfo.Width)
            {
                // Each pass builds a new Regular Calibri font one point smaller than the current
                // one.
                lblPressure.Font = new Font("Calibri", lblPressure.Font.Size - 1, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            }
        }

        #region 控件事件

        /// <summary>
        /// Flipping IsPause only changes what UpdateUI does with later samples; nothing already on
        /// the charts is touched.
        /// </summary>
        private void exButton2_Click(object sender, EventArgs e)
        {
            // The image check keeps the icon and tooltip from being reset when they already match.
            IsPause = !IsPause;
            if (IsPause && BtnPause.Image != Resources.GoOn)
            {
                BtnPause.Image = Resources.GoOn;
                toolTip1.SetToolTip(BtnPause, LangService.Resources["Continue"]);

            }
            else if (BtnPause.Image != Resources.suspend)
            {
                BtnPause.Image = Resources.suspend;
                toolTip1.SetToolTip(BtnPause, LangService.Resources["Pause"]);
            }
        }

        /// <summary>
        /// Runs Log(!LogFlag), so the one button both starts and stops logging; a press on an
        /// unselected tile selects it first.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
            // When record naming is on, the name is asked for before starting. Cancelling starts
            // the log with an empty name.
            if (!LogFlag && DataPickerInstance.IsRecordName)
            {
                // The editor opens on the current display name of the gauge.
                frmRecordNameEditor frmRecordNameEditor = new frmRecordNameEditor(linkLabelName.Text, true);
                frmRecordNameEditor.ShowDialog();
                if (frmRecordNameEditor.DialogResult == DialogResult.OK)
                {
                    DataPickerInstance.RecordName = frmRecordNameEditor.RecordName;
                }
                else
                {
                    DataPickerInstance.RecordName = string.Empty;
                }
            }
            LogWrapper.Debug("UcMeter82X1454");
            // Log ignores a start request while the gauge is offline, so the name asked for above
            // is then kept without a run.
            Log(!LogFlag);
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void UcMeter82X_Load(object sender, EventArgs e)
        {
            // From here on RefreshBasicInfo may repaint the info panel.
            _IsLoad = true;
        }

        /// <summary>
        /// 打开设置界面
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            // Tab 0 is opened here; picRevision_Click opens tab 2 through the same method.
            OpenSettingsForm(0);
        }

        /// <summary>
        /// 打开设置界面
        /// </summary>
        /// <param name="defaultSelectedTabPage">打开后显示的Tab</param>
        private void OpenSettingsForm(int defaultSelectedTabPage)
        {

            // Settings act on the selected gauge, so the tile is selected before the form opens.
            if (!Selected) SelectMe();
            frmCollectSetting frmCollectSetting = new frmCollectSetting(MeterInfo);
            frmCollectSetting.SelectedTabPage = defaultSelectedTabPage;
            if (frmCollectSetting.ShowDialog() == DialogResult.OK)
            {
                // Runs before both branches below, so the scaled marker follows a changed
                // multiplier or offset straight away.
                ShowScaledMarker(MeterInfo);
                // Changing the sample interval while logging restarts collection. Otherwise only
                // the chart style, the settings file and the alarm lines are reloaded.
                if (frmCollectSetting.ModifiedIntervals && LogFlag)    //当运行中修改采样时间后需重新开始
                {
                    // ReCollect clears curves, progress and buffered samples and restarts the
                    // picker with the new interval.
                    ReCollect();
                }
                else
                {
                    // With reset true this only shows or hides and resizes the progress bar, and
                    // only while logging.
                    ApplyChartStyle(true);
                    //重新从文件加载采集配置
                    CollectionSetting setting = new CollectionSetting();
                    setting.LoadSetting();
                    DataPickerInstance.CollectSetting = setting;
                    //重新初始化图表报警线
                    string upStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN, "upValue");
                    string upUnitStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN, "upUnit");
                    string downStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN, "downValue");
                    string downUnitStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN, "downUnit");
                    bool hasUpNum = false;
                    float upNum = 0;
                    // An alarm line is added only when both the value and its unit are present and
                    // the value parses. A parse failure leaves that line out silently.
                    if (!string.IsNullOrEmpty(upStr) && !string.IsNullOrEmpty(upUnitStr))
                    {
                        try
                        {
                            upNum = float.Parse(upStr);
                            hasUpNum = true;
                        }
                        catch { }
                    }
                    bool hasDownNum = false;
                    float downNum = 0;
                    if (!string.IsNullOrEmpty(downStr) && !string.IsNullOrEmpty(downUnitStr))
                    {
                        try
                        {
                            downNum = float.Parse(downStr);
                            hasDownNum = true;
                        }
                        catch { }
                    }

                    // Adding the graphs only registers the lines; their points are placed by
                    // SetAlarmLine on the next UpdateUI.
                    if (hasUpNum)
                    {
                        ChartPressure.AddLineGraph(GaintChartAlarmUpPSource, AlarmLineUpColorMainForm, LineWidthInMainForm, AlarmLineUpInMainFormName);
                    }
                    if (hasDownNum)
                    {
                        ChartPressure.AddLineGraph(GaintChartAlarmDownPSource, AlarmLineDownColorMainForm, LineWidthInMainForm, AlarmLineDownInMainFormName);
                    }
                    // This makes the next UpdateUI recompute the alarm lines from the current
                    // limits.
                    IsNeedRefreshAlarm = true;
                }
            }
        }

        private void picRevision_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(2);
        }

        /// <summary>
        /// 清除实时曲线
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing goes through ReCollect, so while logging it also restarts the run; offline
            // the press only selects the tile.
            if (!Selected) SelectMe();
            if (MeterInfo.Status != MeterStatus.Online)
                return;
            ReCollect();

        }

        /// <summary>
        /// Shared Click handler of the small chart, info panel, text box and reading label, so a
        /// click on any of them selects this gauge.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();
        }




        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();

            // Export is refused while logging.
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"],
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The data manager is opened for this gauge's serial number and blocks until closed.
            frmDataManager frmDataManager = new frmDataManager(MeterInfo.SN);
            frmDataManager.ShowDialog();
        }

        /// <summary>
        /// Shared double-click handler of the small chart, info panel and reading label; it selects
        /// the tile, then asks the main form to switch views.
        /// </summary>
        private void realCurve_DoubleClick(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();

            this.MainForm.ChangeView();
        }

        /// <summary>
        /// Runs on each repaint of the panel: a vertical gradient whose colours show selection,
        /// then the fixed labels and their values, updating the button enable states and the name
        /// link on the way.
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Rectangle rectangle = new Rectangle(0, 0, pnlInfo.Width, pnlInfo.Height);

            #region painting
            if (Selected)
            {
                // An angle of 90 degrees runs the gradient from top to bottom of the panel.
                using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, MyColors.PanelOverflowBackgroundPressed, MyColors.PanelOverflowBackgroundSelectedSouth, 90f))
                {
                    graphics.FillRectangle(linearGradientBrush, rectangle);
                }
            }
            else
            {
                using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, MyColors.TabContentNorth, MyColors.TabContentSouth, 90f))
                {
                    graphics.FillRectangle(linearGradientBrush, rectangle);
                }
            }
            #endregion


            int sn_diff = 0;   //SN位置相对于文字的差量 在Language.Resx中定义
            int status_Diff = 0;
            int row_Diff = 0;
            int col_Diff = 0;
            // These offsets come from the language resources so each translation can shift its
            // labels. A missing or non-numeric entry falls back to 0.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out sn_diff))
            {
                sn_diff = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out row_Diff))
            {
                row_Diff = 0;
            }

            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out col_Diff))
            {
                col_Diff = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out status_Diff))
            {
                status_Diff = 0;
            }
            int sn_BaseBoardNO = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out sn_BaseBoardNO))
            {
                sn_BaseBoardNO = 0;
            }
            int ench_Diff = 0;//ench 位置相对于"状态"等文字的差量
            if (!int.TryParse(LangService.Resources["UcMeter_ench_Diff"], out ench_Diff))
            {
                ench_Diff = 0;
            }

            // The enum name is only a starting value; both branches below replace it with a
            // localized text.
            string statusText = MeterInfo.Status.ToString();
            #region onlineSet  按钮使能状态
            // Button enable states are set during paint, so they follow Status on every repaint of
            // the panel.
            if (MeterInfo.Status == MeterStatus.Online)
            {
                btnLog.Enabled = true;
                btnSet.Enabled = true;
                btnClear.Enabled = true;
                btnUnit.Enabled = true;
                BtnPause.Enabled = true;

                statusText = LangService.Resources["OnlineStatus"];

            }
            else
            {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUnit.Enabled = false;
                BtnPause.Enabled = false;

                statusText = LangService.Resources["Offlinestatus"];
            }
            #endregion

            // Labels sit on fixed rows at 7, 28, 49, 70 and 91 pixels, 21 apart, all moved by
            // row_Diff; the SN label is also pulled left by sn_diff and the Status and Port labels
            // by status_Diff.
            graphics.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Model"]), pnlInfo.Font, Brushes.Black, (float)(5 + col_Diff), (float)(7 + row_Diff));
            graphics.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_SN"]), pnlInfo.Font, Brushes.Black, (float)(8 + col_Diff - sn_diff), (float)(28 + row_Diff));
            graphics.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Range"]), pnlInfo.Font, Brushes.Black, (float)(5 + col_Diff), (float)(49 + row_Diff));
            graphics.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Status"]), pnlInfo.Font, Brushes.Black, (float)(6 + col_Diff - status_Diff), (float)(70 + row_Diff));
            graphics.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Port"]), pnlInfo.Font, Brushes.Black, (float)(6 + col_Diff - status_Diff), (float)(91 + row_Diff));
            // Re-reading the name on each paint keeps the link in step with the profile file, and
            // may write the default name there on the first paint.
            linkLabelName.Text = getMeterName();
            // Values share one column at x 55 plus col_Diff; the status value alone is also moved
            // down by ench_Diff.
            graphics.DrawString(MeterInfo.SN, pnlInfo.Font, Brushes.Black, (float)(55 + col_Diff), (float)(28 + row_Diff));
            graphics.DrawString(MeterInfo.Range, pnlInfo.Font, Brushes.Black, (float)(55 + col_Diff), (float)(49 + row_Diff));
            graphics.DrawString(statusText, pnlInfo.Font, Brushes.Black, (float)(55 + col_Diff), (float)(70 + row_Diff + ench_Diff));
            graphics.DrawString(MeterInfo.PortName, pnlInfo.Font, Brushes.Black, (float)(55 + col_Diff), (float)(91 + row_Diff));
            // The marker sits to the right of the Model label on the first row.
            if (Scaled)
                graphics.DrawString("[" + LangService.Resources["ScaledMarker"] + "]", ScaledFont, Brushes.Black, (float)(112 + col_Diff), (float)(7 + row_Diff));
        }

        private void linkLabelName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The editor is given the serial number and the current name; the link text changes
            // only when it closes with OK.
            frmLinkLabelNameEidtor frmLinkLabelNameEidtor = new frmLinkLabelNameEidtor(MeterInfo.SN, linkLabelName.Text);
            if (frmLinkLabelNameEidtor.ShowDialog() == DialogResult.OK)
            {
                linkLabelName.Text = frmLinkLabelNameEidtor.meterName;
            }
        }

        public override string getMeterName()
        {

            // A gauge with no stored name gets its GaugeType written as the default. The value is
            // then read back, so the caller always sees what is on file.
            string confFilePath = GlobalParameters.ProfileFilePath;
            // Names live in the GaugeName section of the profile file, keyed by serial number.
            string meterName = Utilities.ReadINIValue(confFilePath, "GaugeName", MeterInfo.SN);
            if (string.IsNullOrEmpty(meterName))
            {
                Utilities.WriteINIValue(confFilePath, "GaugeName", MeterInfo.SN, MeterInfo.GaugeType);
            }
            meterName = Utilities.ReadINIValue(confFilePath, "GaugeName", MeterInfo.SN);
            return meterName;
        }
        #endregion
        /// <summary>
        /// 用于lblPressure
        /// </summary>
        private void lblPressure_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // The handler detaches and reattaches itself. The finally block makes sure it ends
                // up subscribed again.
                this.lblPressure.SizeChanged -= new System.EventHandler(this.lblPressure_SizeChanged);
            }
            catch
            {
            }
            finally
            {
                this.lblPressure.SizeChanged += new System.EventHandler(this.lblPressure_SizeChanged);
            }
        }

        private void btnUnit_Click(object sender, EventArgs e)
        {
            // The unit selector receives both the gauge and this control.
            frmUnitSelector frmUnit = new frmUnitSelector(MeterInfo, this);
            frmUnit.ShowDialog();
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {

        }

        #region 实现交换位置功能

        /// <summary>
        /// Attached to this control in InitializeComponent and, in the constructor, to every
        /// descendant.
        /// </summary>
        private void UcMeter82X_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //记住鼠标按下的位置
            this.moveStartX = e.X;
            this.moveStartY = e.Y;
            // Every press resets the drag state, so each drag needs a fresh press and a move past
            // the threshold.
            this.isDragging = false;
        }

        /// <summary>
        /// Attached only to this control itself, not to its children.
        /// </summary>
        private void UcMeter82X_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isDragging = false;
        }

        /// <summary>
        /// Starts a drag once the left button has moved far enough from the press. This control
        /// itself is the drag data, so the drop target receives the UcMeterMPC being moved.
        /// </summary>
        private void UcMeter82X_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //产生拖拽行为
            if (!this.isDragging)
            {
                // Only a left-button move can start a drag.
                if (e.Button == System.Windows.Forms.MouseButtons.Left && this.radius > 0)
                {
                    // Worked example: a press at (10,10) and a move to (15,13) give 25 + 9 = 34,
                    // no drag; a move to (16,13) gives 36 + 9 = 45, which exceeds 40 and starts
                    // one.
                    int dx = this.moveStartX - e.X;
                    int dy = this.moveStartY - e.Y;
                    // The squared distance is compared with radius, so 40 means a move of just
                    // over 6 pixels starts the drag.
                    if (dx * dx + dy * dy > this.radius)
                    {
                        // DoDragDrop blocks until the drop ends, so isDragging is set only after
                        // it returns.
                        System.Windows.Forms.DragDropEffects dde = this.DoDragDrop(this, System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move | System.Windows.Forms.DragDropEffects.Link | System.Windows.Forms.DragDropEffects.Scroll);
                        this.isDragging = true;
                    }
                    else
                    {

                    }
                }
                else
                {

                }
            }
        }
        #endregion
        /// <summary>
        /// Each tick swaps between the alarm and normal colours, so the reading blinks at the
        /// timer's interval.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (flashPara)
            {
                lblPressure.ForeColor = AlarmFontColor;
            }
            else
            {
                lblPressure.ForeColor = NoAlarmFontColor;
            }
            flashPara = !flashPara;
        }

        /// <summary>
        /// Repaints the info panel so its gradient shows the new selection state.
        /// </summary>
        public override void SelectedSetFunction()
        {
            pnlInfo.Refresh();
        }

        /// <summary>
        /// Builds the two WPF charts and the small chart, once, from the constructor. Alarm limits
        /// come from the alarm file and from CheckAlarmLimit; the axes are set up last so they are
        /// based on the current reading.
        /// </summary>
        private void InitCurve()
        {
            //创建图表控件
            ChartPressure = new BrareLia.Forms.ChartView(true);
            sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
            // The pressure line is drawn 2 units wide in PressureColor and titled from the
            // language resources.
            ChartPressure.AddLineGraph(sourcePressure, System.Windows.Media.Color.FromArgb(PressureColor.A, PressureColor.R, PressureColor.G, PressureColor.B), 2, LangService.Resources["ChartView_Pressure"]);

            //添加报警线
            string upStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN, "upValue");
            string upUnitStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN, "upUnit");
            string downStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN, "downValue");
            string downUnitStr = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN, "downUnit");
            bool hasUpNum = false;
            float upNum = 0;
            // A line is added only when value and unit are both present and the value parses, the
            // same rule as in OpenSettingsForm.
            if (!string.IsNullOrEmpty(upStr) && !string.IsNullOrEmpty(upUnitStr))
            {
                try
                {
                    upNum = float.Parse(upStr);
                    hasUpNum = true;
                }
                catch { }
            }
            bool hasDownNum = false;
            float downNum = 0;
            if (!string.IsNullOrEmpty(downStr) && !string.IsNullOrEmpty(downUnitStr))
            {
                try
                {
                    downNum = float.Parse(downStr);
                    hasDownNum = true;
                }
                catch { }
            }

            if (hasUpNum)
            {
                ChartPressure.AddLineGraph(GaintChartAlarmUpPSource, AlarmLineUpColorMainForm, LineWidthInMainForm, AlarmLineUpInMainFormName);
            }
            if (hasDownNum)
            {
                ChartPressure.AddLineGraph(GaintChartAlarmDownPSource, AlarmLineDownColorMainForm, LineWidthInMainForm, AlarmLineDownInMainFormName);
            }

            ChartPressure.HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ChartPressure.plotter.IsBottomTitleVisible = false;
            ElementPressureHost.Child = ChartPressure;

            // The temperature chart hides its header and bottom title and takes its left title
            // from the temperature unit setting.
            ChartTemperature = new BrareLia.Forms.ChartView(true);
            sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();
            ChartTemperature.AddLineGraph(sourceTemperature, System.Windows.Media.Color.FromArgb(TemperatureColor.A, TemperatureColor.R, TemperatureColor.G, TemperatureColor.B), 2, LangService.Resources["ChartView_Temperature"]);
            ChartTemperature.plotter.IsHeaderVisible = false;
            ChartTemperature.plotter.IsBottomTitleVisible = false;
            ChartTemperature.LeftTitleText = SystemSet.Instance["TemperatureUnit"];
            ElementTemperatureHost.Child = ChartTemperature;

            //试用版 显示提示
            if (MainForm.DeployVersion != Registeration.DeployVersionEnum.Common &&
                 MainForm.DeployVersion != Registeration.DeployVersionEnum.TrialDemo)
            {
                // Deployments other than Common and TrialDemo get no title; for those two the
                // first title, if there is one, takes the localized demo text.
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }


            // Clearing removes the designer's Series1, so "Pressure" and the two limit series are
            // the only series looked up later.
            realCurve.Series.Clear();
            System.Windows.Forms.DataVisualization.Charting.Series lineSeries = new System.Windows.Forms.DataVisualization.Charting.Series("Pressure");
            lineSeries.ChartType = SeriesChartType.Line;
            lineSeries.BorderWidth = 1;
            lineSeries.Color = Color.OrangeRed;
            // X values are plain numbers, since AddRealCurveValue passes the sample count.
            lineSeries.XValueType = ChartValueType.Double;

            // The limit lines are added before the pressure series, so the pressure line is drawn
            // on top of them.
            System.Windows.Forms.DataVisualization.Charting.Series upLineSeries = IniSeries(upLineName, true);
            System.Windows.Forms.DataVisualization.Charting.Series downLineSeries = IniSeries(downLineName, false);
            realCurve.Series.Add(upLineSeries);
            realCurve.Series.Add(downLineSeries);
            // CheckAlarmLimit runs before AlarmUp and AlarmDown are read; a null limit gets no
            // line here.
            CheckAlarmLimit();
            if (AlarmUp != null)
            {
                SetAlarmLine(upLineName, (double)AlarmUp);
                // The same limit is also written into the main chart's line data, so both charts
                // show it.
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)AlarmUp);
            }
            if (AlarmDown != null)
            {
                SetAlarmLine(downLineName, (double)AlarmDown);
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)AlarmDown);
            }
            realCurve.Series.Add(lineSeries);

            SetConSTChartTimeScale(true);

            // The X axis starts at 0 to 10 with a step of 2; the Y axis is centred on the current
            // reading, which is also plotted as the first point.
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        /// <summary>
        /// Derives a per-sample span in minutes, rounded to two decimals, from the picker's
        /// settings, or the main form's when the picker has none.
        /// </summary>
        private void SetConSTChartTimeScale(bool refresh)
        {
            //设置时间跨度
            double timespan;
            //设置为Auto 时，采用AccessDB里的LogInterval;非AutoTiming时，使用Current Log Interval
            if (DataPickerInstance.CollectSetting == null)
            {
                // Minutes per sample from the interval in seconds, floored at 0.02. For example, 1
                // s gives 0.0167, which becomes 0.02.
                timespan = (1 / 60.0) * (((double)MainForm.CollectSetting.TotalIntervalSeconds));

            }
            else
            {
                // For example, 90 s gives 1.5 minutes and 2 s gives 0.0333, rounded to 0.03.
                timespan = (1 / 60.0) * (((double)DataPickerInstance.CollectSetting.TotalIntervalSeconds));

            }
            if (timespan < 0.02)
            {
                timespan = 0.02;//避免timespan为0时引起精度错误
            }
            //两位小数

            timespan = Math.Round(timespan, 2);
        }

        /// <summary>
        /// Resets the small chart's X axis to the window 0 to RealCurveTimeSpan (10) with grid and
        /// labels every 2, so 5 divisions. AddRealCurveValue widens it later as counts grow.
        /// </summary>
        private void InitAbbrChartXScale(bool refresh)
        {
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = RealCurveTimeSpan;
            // Old values are trimmed over the same span as the visible X axis.
            _RemoveOldestValueTimespan = RealCurveTimeSpan;
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.Invalidate();
        }

        /// <summary>
        /// Sets the Y axis around the current reading and seeds the Pressure series with one point
        /// at X 0.
        /// </summary>
        private void InitAbbrChartYScale(bool refresh)
        {
            //设置纵轴坐标属性
            try
            {
                // A failure anywhere in this block is swallowed, leaving the earlier Y range, and
                // the seed point below is still added.
                double axisYMin = 0;
                double axisYMax = 0;
                GetAxisYLimitValue(MeterInfo, ref axisYMin, ref axisYMax);
                realCurve.ChartAreas[0].AxisY.Minimum = axisYMin;
                realCurve.ChartAreas[0].AxisY.Maximum = axisYMax;
                realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
            }
            catch
            {
            }
            // 绘制默认曲线
            DataPoint point = new DataPoint(0, MeterInfo.RealValue);
            // The unit tag lets AddRealCurveValue detect a unit change against this first point.
            point.Tag = MeterInfo.TargetUnit;
            realCurve.Series["Pressure"].Points.Add(point);
        }

        private void InitCurveScale()
        {
            // Rescaling is skipped when there is no gauge or no valid reading, because the Y
            // window is centred on the reading.
            if (MeterInfo == null || double.IsNaN(MeterInfo.RealValue))
                return;
            SetConSTChartTimeScale(true);

            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);

            realCurve.Invalidate();
        }

        /// <summary>
        /// Updates the Log button and progress bar for a new log state, moving to the UI thread
        /// first; Invoke blocks the caller until that is done.
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (InvokeRequired)
            {
                Invoke(new SetLogValueDelegate(OnLogFlagChanging), logflag);
                return;
            }

            // The log state lives in btnLog.Tag as "1" or "0". LogFlagGetFunction reads it back
            // from there.
            btnLog.Tag = logflag ? "1" : "0";

            // With a fixed test duration the bar tracks logflag. Without one it is always hidden.
            if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
            {
                //按小时设置采集，进度条应始终可见
                progressBarEx1.Visible = logflag;
            }
            else
                progressBarEx1.Visible = false;

            if (logflag)
            {
                // Red marks a running log, green a stopped one.
                btnLog.Image = Resources.ballred;
                progressBarEx1.Minimum = 0;
                // On this path the maximum is TotalSeconds itself, not the minutes × 100 used by
                // Log.
                progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                progressBarEx1.Value = 0;
            }
            else
            {
                // Stopping only swaps the image; the progress bar was already hidden above because
                // logflag is false.
                btnLog.Image = Resources.ballgreen;
            }
        }

        public override bool LogFlagGetFunction()
        {
            // This relies on the designer setting Tag to "0". A null Tag would throw here.
            return btnLog.Tag.ToString().Equals("1");
        }

        /// <summary>
        /// Resets the picker's start time to now and empties both WPF data sources and the small
        /// chart's Pressure series. Because the pressure source ends up empty, the next
        /// AddChartValue also resets the time origin.
        /// </summary>
        private void ClearCurve()
        {
            DataPickerInstance.StartDateTime = DateTime.Now;
            sourcePressure.Collection.Clear();
            sourceTemperature.Collection.Clear();
            if (realCurve.Series["Pressure"] != null)
            {
                realCurve.Series["Pressure"].Points.Clear();
            }
        }

        /// <summary>
        /// If the reading is NaN, both refs are left as passed in. Callers pass 0 and 0 and must
        /// tolerate that.
        /// </summary>
        private void GetAxisYLimitValue(BrareLia.Model.Gauge pGauge, ref double AxisYMin, ref double AxisYMax)
        {
            // Math.Round throws for more than 15 digits, so 17 or more decimals fall into the
            // catch block below; there a reading of 12.3356 gives 12.32 to 12.34.
            try
            {
                if (double.IsNaN(pGauge.RealValue))
                {
                    return;
                }
                // With no decimals shown, the range is the rounded value ±2. For example, 7.6
                // gives 6..10.
                if (pGauge.DigitsDecimails < 1)
                {
                    AxisYMin = Math.Round(pGauge.RealValue, 0) - 2;
                    AxisYMax = Math.Round(pGauge.RealValue, 0) + 2;
                }
                else
                {
                    // The range is the value rounded to one digit fewer than shown, ±5 units of
                    // that digit. For example, 3 decimals and 12.3456 give 12.35 ± 0.05, so
                    // 12.30..12.40.
                    AxisYMin = Math.Round(pGauge.RealValue, pGauge.DigitsDecimails - 1) - 5 * Math.Pow(10, 1 - pGauge.DigitsDecimails);
                    AxisYMax = Math.Round(pGauge.RealValue, pGauge.DigitsDecimails - 1) + 5 * Math.Pow(10, 1 - pGauge.DigitsDecimails);
                }
            }
            catch (Exception ex)
            {
                // The fallback is a fixed window of ±0.01 around the value, rounded to 2 decimals.
                AxisYMin = Math.Round(pGauge.RealValue - 0.01, 2);
                AxisYMax = Math.Round(pGauge.RealValue + 0.01, 2);
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Appends one point to the small chart at X = count and Y = reading, then widens the axes
        /// if needed. A NaN reading adds nothing.
        /// </summary>
        private void AddRealCurveValue(int count, BrareLia.Model.Gauge pGauge)
        {
            //count 表示横坐标；pGauge.RealValue 表示纵坐标

            if (double.IsNaN(pGauge.RealValue))
                return;

            System.Windows.Forms.DataVisualization.Charting.Series pressureSeries = realCurve.Series["Pressure"];

            //如果点是其他单位，先清空曲线
            if (pressureSeries.Points.Count > 0)
            {
                // Each point carries its unit as Tag. When the first point's unit differs from the
                // sample's, all points are removed so the curve does not mix units.
                if (pressureSeries.Points[0].Tag == null ||
                    !pressureSeries.Points[0].Tag.ToString().Equals(pGauge.TargetUnit))
                {
                    pressureSeries.Points.Clear();
                }
            }
            try
            {
                DataPoint point = new DataPoint(count, pGauge.RealValue);
                point.Tag = pGauge.TargetUnit;
                pressureSeries.Points.Add(point);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }


            //根据压力值重新设置曲线的纵坐标 
            try
            {
                double axisYMin = 0;
                double axisYMax = 0;
                // The Y axis is only recomputed when a value touches or leaves the current range.
                // It only ever widens, never shrinks back.
                if (!double.IsNaN(pGauge.RealValue) && (pGauge.RealValue <= realCurve.ChartAreas[0].AxisY.Minimum || pGauge.RealValue >= realCurve.ChartAreas[0].AxisY.Maximum))
                {
                    GetAxisYLimitValue(pGauge, ref axisYMin, ref axisYMax);
                    // Only the side that grows is applied: with an axis of 10 to 14 and a reading
                    // of 14.2 at 0 decimals, the new range 12 to 16 raises the maximum to 16 and
                    // keeps the minimum at 10.
                    if (realCurve.ChartAreas[0].AxisY.Minimum > axisYMin)
                        realCurve.ChartAreas[0].AxisY.Minimum = axisYMin;
                    if (realCurve.ChartAreas[0].AxisY.Maximum < axisYMax)
                        realCurve.ChartAreas[0].AxisY.Maximum = axisYMax;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            //根据count大小 重设横坐标的大小
            if (count >= realCurve.ChartAreas[0].AxisX.Maximum * 0.8)
            {
                // Once count reaches 80% of the maximum the window grows by 10 and the step
                // becomes a fifth of it: with maximum 10, count 8 gives 20 and a step of 4; count
                // 16 then gives 30 and a step of 6.
                double axisXMax = realCurve.ChartAreas[0].AxisX.Maximum;
                realCurve.ChartAreas[0].AxisX.Maximum = axisXMax + 10;
                double axisXInterval = realCurve.ChartAreas[0].AxisX.Maximum / 5;
                realCurve.ChartAreas[0].AxisX.Interval = axisXInterval;
                realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = axisXInterval;
            }
        }

        /// <summary>
        /// Appends one time-stamped point to each WPF chart and, while logging with a fixed
        /// duration, advances the progress bar and its tooltip. Both curves share ChartPressure's
        /// time origin.
        /// </summary>
        private void AddChartValue(int count, double timeValue, BrareLia.Model.Gauge pGauge)
        {
            // The left axis title follows the unit of the latest sample.
            if (ChartPressure.LeftTitleText != pGauge.TargetUnit)
            {
                ChartPressure.LeftTitleText = pGauge.TargetUnit;
            }
            DateTime time = DateTime.Now;
            //记录数据开始的时间
            TimeSpan   span = time - ChartPressure.OriTime;
            // An empty pressure source means this is the first point, so it defines time zero for
            // both curves.
            if (sourcePressure.Collection.Count == 0)
            {
                ChartPressure.OriTime = DateTime.Now;
                span = new TimeSpan(0, 0, 0);
            }
            TimeAxisLineChartPoint pressurePoint = new TimeAxisLineChartPoint();
            pressurePoint.TimeAt = time;
            // TimeLong is measured from ChartPressure's origin for both points, so the temperature
            // chart's own origin is not used here.
            pressurePoint.TimeLong = time - ChartPressure.OriTime;
            pressurePoint.YValue = pGauge.RealValue;
            sourcePressure.Collection.Add(pressurePoint);

            //获取温度相关的数据
            // The converted value is kept in a local, so the gauge object is left in its original
            // unit and a paused backlog replayed on resume is not converted again.
            double shownTemperature;
            // Example: 25 degrees becomes 77 in ℉ and 298.15 in K; any other setting shows the raw
            // value rounded to 2 decimals.
            switch (SystemSet.Instance["TemperatureUnit"])
            {
                case "℉":
                    shownTemperature = DataConverter.RoundDouble(pGauge.RealTemperatureValue * 9 / 5 + 32, 2);
                    break;
                case "K":
                    shownTemperature = DataConverter.RoundDouble(pGauge.RealTemperatureValue + 273.15, 2);
                    break;

                default:
                    shownTemperature = DataConverter.RoundDouble(pGauge.RealTemperatureValue, 2);
                    break;
            }
            TimeAxisLineChartPoint temperaturePoint = new TimeAxisLineChartPoint();
            temperaturePoint.TimeAt = time;
            temperaturePoint.TimeLong = time - ChartPressure.OriTime;
            temperaturePoint.YValue = shownTemperature;
            sourceTemperature.Collection.Add(temperaturePoint);

            // A NaN pressure is still added to both sources above. Only the progress update below
            // is skipped.
            if (double.IsNaN(pGauge.RealValue)) return;	//如果是溢出，都不显示？

            if (LogFlag && DataPickerInstance != null && DataPickerInstance.CollectSetting != null &&
                !DataPickerInstance.CollectSetting.NoSetTestTime)
            {
                // The progress value is timeValue rounded to whole seconds. It is applied only if
                // it lies inside the bar's current range; otherwise the bar and tooltip stay as
                // they were.
                int androidTimeValue = (int)Math.Round(timeValue, 0);
                if (androidTimeValue >= progressBarEx1.Minimum && androidTimeValue <= progressBarEx1.Maximum)
                {
                    progressBarEx1.Value = androidTimeValue;
                    // Elapsed seconds split into h:m:s. For example, 3725 gives 01:02:05.
                    int duration = (int)timeValue;
                    int durationH = duration / 3600;
                    int durationM = (duration - durationH * 3600) / 60;
                    int durationS = duration - durationH * 3600 - durationM * 60;
                    // The first line shows the configured total as days:hours:minutes:00, the
                    // second the elapsed time as 00:hours:minutes:seconds.
                    string tooltip =
                        string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"],
                        DataPickerInstance.CollectSetting.TotalDays, DataPickerInstance.CollectSetting.TotalHours, DataPickerInstance.CollectSetting.TotalMinutes));
                    tooltip +=
                        string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], durationH, durationM, durationS);
                    toolTip1.SetToolTip(progressBarEx1, tooltip);
                }
            }
        }

        /// <summary>
        /// Only the selected tile passes its reading, text and unit on to OnShowUcMeTerValue, so
        /// the large display follows selection.
        /// </summary>
        private void ShowLargeFontPressureValue(BrareLia.Model.Gauge pGauge)
        {
            if (Selected)
            {
                this.OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }
        }

        private void ShowScaledMarker(BrareLia.Model.Gauge pGauge)
        {
            // The marker shows whenever the multiplier is not 1 or the offset is not 0. The panel
            // is repainted only when that state flips.
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory != 1.0 || pGauge.DeviceProfile.ReadingOffsetValue != 0.0)
            {
                if (!Scaled)
                {
                    Scaled = true;
                    // RefreshBasicInfo does nothing before Load, so a flip before then only shows
                    // on a later repaint.
                    RefreshBasicInfo();
                }
            }
            else
            {
                if (Scaled)
                {
                    Scaled = false;
                    RefreshBasicInfo();
                }
            }

        }

        public void RefreshIsHideTemperatureChart()
        {
            // The height is only written when it is not already 0, avoiding a needless layout
            // pass.
            if (ElementTemperatureHost.Height != 0)
            {
                ElementTemperatureHost.Height = 0;
            }
        }

        /// <summary>
        /// 当采集的数据不在量程范围内，利用该函数主要做一些priceslabel显示
        /// </summary>
        public void SetNoValueShow()
        {
            MethodInvoker updatePriceSlabelFunction = () =>
            {
                lblPressure.Text = "---";
            };
            // This always marshals through Invoke, so it needs a created handle and blocks the
            // caller until the UI thread runs it.
            this.Invoke(updatePriceSlabelFunction);
            // The debug entry is tagged with the serial number.
            LogWrapper.Debug((MeterInfo.SN + "_SetNoValueShow"));
        }

        /// <summary>
        /// With reset true and a log running, it shows the progress bar only for a fixed test
        /// duration and adapts its maximum to TotalSeconds. Off the UI thread it re-invokes itself.
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            if (InvokeRequired)
            {
                Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), reset);
            }
            else
            {
                var sw = Stopwatch.StartNew();

                // A single & is used, so both operands are evaluated, but the block still runs
                // only when logging and reset are both true.
                if (LogFlag & reset)
                {
                    progressBarEx1.Visible = !DataPickerInstance.CollectSetting.NoSetTestTime;
                    //设置进度条最大值
                    int maxValue = DataPickerInstance.CollectSetting.TotalSeconds;
                    // The value is clamped before the maximum is lowered, so Value never exceeds
                    // Maximum.
                    if (progressBarEx1.Value > maxValue)
                        progressBarEx1.Value = maxValue;
                    // Example: a Value of 500 with a new TotalSeconds of 300 first becomes 300,
                    // then Maximum drops to 300.
                    progressBarEx1.Maximum = maxValue;
                }
            }
        }

        public override void SelectMe()
        {
            if (InvokeRequired)
            {
                Invoke(new NoParameterDelegate(SelectMe));
            }
            else
            {
                // The main form is told first, so its selection points at this tile before focus
                // and repaint happen.
                MainForm.SelectedUcMeter = this;

                //This is to remove focus on ReadingB.
                textBox1.Focus();
                textBox1.Select();

                this.ActiveControl = this.textBox1;

                // Selecting reapplies the chart style so this gauge's progress range matches its
                // current settings.
                ApplyChartStyle(true);	//实时刷新选中窗口的图表设置，影响设置的时间间隔看的Time/div	
                _Selected = true;
                SelectedItemChangedFun();
                pnlInfo.Refresh();
            }
        }

        //显示数据 刷新界面
        public void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve,
             int count, double timeValue, BrareLia.Model.Gauge pGauge)
        {
            //如果正在等待，取消本次更新
            if (Waitting)
                return;
            // Invoke blocks the sampling thread until the UI thread has handled this sample.
            if (InvokeRequired)
            {
                Invoke(new UpdateUIDelegate(UpdateUI), showText, showAllCurve,
                    showAbbrCurve, count, timeValue, pGauge);
            }
            else
            {
                //判断是否是Log开始的第一个值。如果是就获取当前的时间
                if (count == 0)
                {
                    // Count 0 marks the first sample of a run, so its arrival time is kept as
                    // DataShowStartTime.
                    DataShowStartTime = DateTime.Now;
                }

                //超过限制，修改位置 
                if (count > AlarmXaxisPointMainFormDistance - AlarmPointOverRealLimit)
                {
                    // The limit moves 100 samples further out once count gets within
                    // AlarmPointOverRealLimit of it, and the lines are redrawn; for example, with
                    // 100 and a margin of 10, count 91 moves it to 200.
                    AlarmXaxisPointMainFormDistance = AlarmXaxisPointMainFormDistance + 100;
                    SetAlarmLine();
                }

                // Set by the settings dialog and ReCollect; SetAlarmLine clears it once the lines
                // are redrawn.
                if (IsNeedRefreshAlarm)
                {
                    SetAlarmLine();
                }

                // Both flags start false, so a null limit never raises an alarm. A NaN reading
                // also fails both comparisons and so never alarms.
                bool isAlarmUp = false, isAlarmDown = false;
                if (AlarmUp != null)
                {
                    // Comparisons are strict: with AlarmUp 5.0 a reading of 5.0 does not alarm but
                    // 5.01 does.
                    if (pGauge.RealValue > (double)AlarmUp)
                    {
                        isAlarmUp = true;
                    }
                    else
                    {
                        isAlarmUp = false;
                    }
                }
                if (AlarmDown != null)
                {
                    if (pGauge.RealValue < (double)AlarmDown)
                    {
                        isAlarmDown = true;
                    }
                    else
                    {
                        isAlarmDown = false;
                    }
                }

                // The alarm check runs before the PauseUpdateUI return below, so blinking and
                // beeping keep up even while the main form holds off display updates.
                if (isAlarmDown || isAlarmUp)
                {
                    // The alarm state is reapplied on each sample that gets this far, so each call
                    // starts or stops both timers and the beep again.
                    IsNeedShowFontTwinkleColor = true;
                    timerTwinkle.Start();
                    SetSmallChatFontRedShow();
                }
                else
                {
                    IsNeedShowFontTwinkleColor = false;
                    timerTwinkle.Stop();
                    ReCoverSmallChatFontShow();
                }

                #region 解决UI线程交叉调用问题
                // Returning here skips the marker, label and all chart updates, and nothing is
                // buffered, so samples during the main form's hold are not shown later.
                if (MainForm.PauseUpdateUI)
                {
                    return;
                }
                #endregion

                ShowScaledMarker(pGauge);

                // Pause freezes only the text and the large chart. The small real-time curve below
                // still gets every point.
                if (showText && !IsPause)
                {
                    // 更新主数据显示区
                    if (!lblPressure.Text.Equals(pGauge.RealPressure))
                    {
                        // The label is written and repainted only when the text changes.
                        lblPressure.Text = pGauge.RealPressure;
                        lblPressure.Refresh();
                    }
                    ShowLargeFontPressureValue(pGauge);

                    // The converted temperature is not used further in this method.
                    Temperature tempInfo = Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit);
                }
                // The small curve is fed even while paused.
                if (showAbbrCurve)
                {
                    //Update Real Curve Line
                    AddRealCurveValue(count, pGauge);
                }

                if (showAllCurve)
                {

                    // While paused, samples are buffered with their own count and time instead of
                    // being dropped. On resume they are replayed in arrival order.
                    if (IsPause)
                    {
                        //多通道模式下停止一个点的问题
                        PauseCollection.Add(new Tuple<int, double, BrareLia.Model.Gauge>(count, timeValue, pGauge));
                    }
                    else
                    {
                        // On the first unpaused call the buffer is flushed and emptied. The sample
                        // passed in on that call is not added itself.
                        if (PauseCollection != null && PauseCollection.Count > 0)
                        {
                            // Replay uses each buffered count and time, so the large charts get
                            // the points in arrival order.
                            foreach (var item in PauseCollection)
                            {
                                AddChartValue(item.Item1, item.Item2, item.Item3);
                            }
                            PauseCollection.Clear();
                        }
                        else
                        {
                            AddChartValue(count, timeValue, pGauge);

                        }
                    }

                }
                // DoEvents lets queued paint and input messages run between samples. Event
                // handlers can therefore re-enter this control during the call.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Starts or stops logging on the UI thread. Starting resets the progress bar, curves, axes
        /// and picker before LogFlag is set; the picker's own Log runs only when starting.
        /// </summary>
        public override void Log(bool startup)
        {
            if (InvokeRequired)
            {
                Invoke(new SetLogValueDelegate(Log), startup);
            }
            else
            {
                // A start request for a gauge that is not online is ignored. A stop request always
                // goes through.
                if (MeterInfo.Status != MeterStatus.Online && startup)
                    return;

                try
                {
                    // Waitting makes UpdateUI drop samples while the curves are cleared and
                    // rescaled. The finally block releases it even if startup throws.
                    Waitting = true;

                    if (startup)
                    {
                        // The progress maximum here is whole minutes times 100, using integer
                        // division: TotalSeconds 150 gives 2 * 100 = 200.
                        progressBarEx1.Minimum = 0;
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;
                        ClearCurve();
                        InitCurveScale();
                        // Picker parameters are reset before LogFlag is set and
                        // DataPickerInstance.Log runs.
                        DataPickerInstance.SetInitPickPara();
                        // Sum is reset to NaN as a "no data yet" marker for the new run.
                        MeterInfo.Sum = double.NaN;
                    }

                    //在清除曲线和初始化曲线纵坐标值后再将LogFlag设置为true 否则查看之前保存的数据时会出现问题
                    LogFlag = startup;

                    if (LogFlag)
                    {
                        DataPickerInstance.Log();
                    }
                }
                finally
                {
                    Waitting = false;
                }
            }
        }

        /// <summary>
        /// Restarts the display from scratch: buffers, time origins, progress, curves, axes, unit
        /// dictionary and the reading label, then restarts the picker if a log is running.
        /// </summary>
        public override void ReCollect()
        {
            if (InvokeRequired)
            {
                Invoke(new NoParameterDelegate(ReCollect));
            }
            else
            {
                try
                {
                    // The same Waitting guard as in Log. Here any exception is logged and
                    // swallowed, and Waitting is still cleared.
                    Waitting = true;

                    IsRecollect = true;
                    // Buffered pause samples belong to the discarded run, so they must not be
                    // replayed into the new one.
                    if (PauseCollection != null && PauseCollection.Count > 0)
                    {
                        PauseCollection.Clear();
                    }
                    
                    {
                        // Both chart origins restart at now, so TimeLong on new points counts from
                        // the recollect.
                        ChartPressure.OriTime = DateTime.Now;
                        ChartTemperature.OriTime = DateTime.Now;

                        progressBarEx1.Minimum = 0;
                        // Unlike Log, the progress maximum here is TotalSeconds itself.
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                        progressBarEx1.Value = 0;
                        ClearCurve();
                        InitCurveScale();
                        MeterInfo.Sum = double.NaN;
                        MeterInfo.InitPressureUnitDict();
                        // The reading label goes back to its constructor position and largest
                        // font, undoing any shrinking done to fit.
                        lblPressure.Top = 117 + lblPressureTop;
                        lblPressure.Font = MaxPressureFont;
                        lblPressure.Refresh();
                        // The picker is only restarted if a log was running. Otherwise only the
                        // display is reset.
                        if (LogFlag)
                        {
                            DataPickerInstance.SetInitPickPara();
                            DataPickerInstance.Log();
                        }
                        // This makes the next UpdateUI redraw the alarm lines against the cleared
                        // charts.
                        IsNeedRefreshAlarm = true;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    Waitting = false;
                }
            }
        }

        /// <summary>
        /// Passes this gauge's serial number and port on to OnRemoveFun.
        /// </summary>
        public void RemoveDevice(string serialNumber)
        {
            OnRemoveFun(serialNumber, MeterInfo.PortName);
        }

        /// <summary>
        /// Starting is handed to the MPC picker.
        /// </summary>
        public override void Start()
        {
            DataPickerInstance.Start();
        }

        /// <summary>
        /// The info panel is repainted before the control's own repaint.
        /// </summary>
        public override void Refresh()
        {
            RefreshBasicInfo();
            base.Refresh();
        }

        public override void RefreshBasicInfo()
        {
            // Repaint requests before Load are ignored, because the handle may not exist yet for
            // Invoke.
            if (_IsLoad)
            {
                if (this.InvokeRequired)
                {
                    // Invoke here blocks the caller until the panel has been repainted.
                    this.Invoke(new RefreshBasicInfoDelegate(RefreshBasicInfo));
                }
                else
                {
                    pnlInfo.Refresh();
                }
            }
        }

        /// <summary>
        /// 设置实时曲线报警线
        /// </summary>
        /// <param name="lineName"></param>
        /// <param name="YValue"></param>
        public void SetAlarmLine(string lineName, double YValue)
        {
            // The static helper in UcMeterBase draws the named line on the small chart at YValue.
            UcMeterBase.SetAlarmLineInSmallChart(realCurve, lineName, YValue);
        }

        /// <summary>
        /// 清除实时曲线报警线
        /// </summary>
        /// <param name="lineName"></param>
        public void ClearAlarmLine(string lineName)
        {
            UcMeterBase.ClearAlarmLineInSmallChart(realCurve, lineName);
        }

        public void SetSmallChatFontRedShow()
        {
            // The beep key is the serial number, so each gauge starts and stops only its own loop.
            BrareLia.BizLogic.BeepHelper.BeepPlayLooping(MeterInfo.SN + "VG");
            timer1.Start();
        }

        public void ReCoverSmallChatFontShow()
        {
            // Stops the looping beep started under the same key in SetSmallChatFontRedShow.
            BrareLia.BizLogic.BeepHelper.Stop(MeterInfo.SN + "VG");
            timer1.Stop();
            // Stopping the timer can leave the alarm colour showing, so the normal colour is set
            // explicitly.
            lblPressure.ForeColor = NoAlarmFontColor;
        }

        /// <summary>
        /// 重新设置实时曲线报警线，一般用于报警线位置出现越界
        /// </summary>
        public void SetAlarmLine()
        {
            // Each branch either draws or clears both the small-chart line and the main-chart
            // line, and always clears the refresh request.
            CheckAlarmLimit();
            if (AlarmUp != null)
            {
                SetAlarmLine(upLineName, (double)AlarmUp);
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)AlarmUp);
                IsNeedRefreshAlarm = false;
            }
            else
            {
                ClearAlarmLineInMainForm(GaintChartAlarmUpPSource);

                ClearAlarmLine(upLineName);
                IsNeedRefreshAlarm = false;
            }
            if (AlarmDown != null)
            {
                SetAlarmLine(downLineName, (double)AlarmDown);
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)AlarmDown);
                IsNeedRefreshAlarm = false;
            }
            else
            {
                ClearAlarmLineInMainForm(GaintChartAlarmDownPSource);
                ClearAlarmLine(downLineName);
                IsNeedRefreshAlarm = false;
            }
        }

        /// <summary>
        /// This is a depth-first list of every descendant control, with each parent listed before
        /// its children.
        /// </summary>
        public static List<Control> GetAllControls(Control basement)
        {
            // Controls are added in index order, each followed at once by its own descendants.
            List<Control> controls = new List<Control>();
            for (int i = 0; i < basement.Controls.Count; i++)
            {
                controls.Add(basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0)
                {
                    // AddMany is an extension from the DynamicDataDisplay library that appends the
                    // nested list.
                    Microsoft.Research.DynamicDataDisplay.IListExtensions.AddMany(controls, GetAllControls(basement.Controls[i]));
                }
            }
            return controls;
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Container for the tooltips and timers created in InitializeComponent; Dispose disposes
        /// it and them with it.
        /// </summary>
        private IContainer components = null;
        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartAreaAbbrPressure = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series seriesAbbrPressure = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcMeterMPC));
            RoundGlossPainter roundGlossPainter2;
            this.realCurve = new System.Windows.Forms.DataVisualization.Charting.MyChart();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.BtnPause = new BrareLia.Controls.ExButton();
            this.linkLabelName = new System.Windows.Forms.LinkLabel();
            this.lbl760Module = new System.Windows.Forms.Label();
            this.btnLog = new BrareLia.Controls.ExButton();
            this.btnExport = new BrareLia.Controls.ExButton();
            this.btnUnit = new BrareLia.Controls.ExButton();
            this.btnSet = new BrareLia.Controls.ExButton();
            this.btnClear = new BrareLia.Controls.ExButton();
            this.progressBarEx1 = new BrareLia.Controls.ProgressBarEx();
            this.plainBackgroundPainter1 = new BrareLia.Controls.PlainBackgroundPainter();
            this.plainBorderPainter1 = new BrareLia.Controls.PlainBorderPainter();
            this.plainProgressPainter1 = new BrareLia.Controls.PlainProgressPainter();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lblPressure = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.timerTwinkle = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            roundGlossPainter2 = new BrareLia.Controls.RoundGlossPainter();
            ((System.ComponentModel.ISupportInitialize)(this.realCurve)).BeginInit();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundGlossPainter2
            // 
            roundGlossPainter2.AlphaHigh = 240;
            roundGlossPainter2.AlphaLow = 0;
            roundGlossPainter2.Color = System.Drawing.Color.Honeydew;
            roundGlossPainter2.Style = BrareLia.Controls.GlossStyle.Both;
            roundGlossPainter2.Successor = null;
            roundGlossPainter2.TaperHeight = 4;
            // 
            // realCurve
            // 
            this.realCurve.BackColor = System.Drawing.Color.Lavender;
            this.realCurve.BackSecondaryColor = System.Drawing.Color.White;
            this.realCurve.BorderlineColor = System.Drawing.Color.LightSteelBlue;
            this.realCurve.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this.realCurve.BorderlineWidth = 2;
            this.realCurve.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chartAreaAbbrPressure.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            chartAreaAbbrPressure.AxisX.IsLabelAutoFit = false;
            chartAreaAbbrPressure.AxisX.LineColor = System.Drawing.Color.DarkGray;
            chartAreaAbbrPressure.AxisX.MajorGrid.Interval = 0D;
            chartAreaAbbrPressure.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartAreaAbbrPressure.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.DashDot;
            chartAreaAbbrPressure.AxisX.MajorTickMark.LineColor = System.Drawing.Color.DarkGray;
            chartAreaAbbrPressure.AxisX.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Horizontal;
            chartAreaAbbrPressure.AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartAreaAbbrPressure.AxisX.TitleForeColor = System.Drawing.Color.Blue;
            chartAreaAbbrPressure.AxisX2.MajorTickMark.LineColor = System.Drawing.Color.LightGray;
            chartAreaAbbrPressure.AxisY.IsLabelAutoFit = false;
            chartAreaAbbrPressure.AxisY.LineColor = System.Drawing.Color.DarkGray;
            chartAreaAbbrPressure.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartAreaAbbrPressure.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartAreaAbbrPressure.AxisY.MajorTickMark.LineColor = System.Drawing.Color.DarkGray;
            chartAreaAbbrPressure.AxisY.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartAreaAbbrPressure.AxisY.TitleForeColor = System.Drawing.Color.Blue;
            chartAreaAbbrPressure.Name = "ChartArea1";
            chartAreaAbbrPressure.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.realCurve.ChartAreas.Add(chartAreaAbbrPressure);
            resources.ApplyResources(this.realCurve, "realCurve");
            this.realCurve.Name = "realCurve";
            this.realCurve.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            seriesAbbrPressure.BorderWidth = 2;
            seriesAbbrPressure.ChartArea = "ChartArea1";
            seriesAbbrPressure.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            seriesAbbrPressure.Legend = "Legend1";
            seriesAbbrPressure.Name = "Series1";
            this.realCurve.Series.Add(seriesAbbrPressure);
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            title1.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            title1.Text = "Sales Demo Version";
            this.realCurve.Titles.Add(title1);
            this.realCurve.Click += new System.EventHandler(this.label6_Click);
            this.realCurve.DoubleClick += new System.EventHandler(this.realCurve_DoubleClick);
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlInfo, "pnlInfo");
            this.pnlInfo.Controls.Add(this.BtnPause);
            this.pnlInfo.Controls.Add(this.linkLabelName);
            this.pnlInfo.Controls.Add(this.lbl760Module);
            this.pnlInfo.Controls.Add(this.btnLog);
            this.pnlInfo.Controls.Add(this.btnExport);
            this.pnlInfo.Controls.Add(this.btnUnit);
            this.pnlInfo.Controls.Add(this.btnSet);
            this.pnlInfo.Controls.Add(this.btnClear);
            this.pnlInfo.Controls.Add(this.progressBarEx1);
            this.pnlInfo.Controls.Add(this.textBox1);
            this.pnlInfo.Controls.Add(this.lblPressure);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Click += new System.EventHandler(this.label6_Click);
            this.pnlInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInfo_Paint);
            this.pnlInfo.DoubleClick += new System.EventHandler(this.realCurve_DoubleClick);
            // 
            // BtnPause
            // 
            this.BtnPause.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.BtnPause.BackColor = System.Drawing.Color.Transparent;
            this.BtnPause.CloseIcon = global::BrareLia.Properties.Resources.delete;
            resources.ApplyResources(this.BtnPause, "BtnPause");
            this.BtnPause.Image = global::BrareLia.Properties.Resources.suspend;
            this.BtnPause.Name = "BtnPause";
            this.BtnPause.Press = false;
            this.BtnPause.PressEnable = false;
            this.BtnPause.ShowCloseIcon = false;
            this.BtnPause.Tag = "0";
            this.toolTip1.SetToolTip(this.BtnPause, resources.GetString("BtnPause.ToolTip"));
            this.BtnPause.Click += new System.EventHandler(this.exButton2_Click);
            // 
            // linkLabelName
            // 
            resources.ApplyResources(this.linkLabelName, "linkLabelName");
            this.linkLabelName.Name = "linkLabelName";
            this.linkLabelName.TabStop = true;
            this.linkLabelName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelName_LinkClicked);
            // 
            // lbl760Module
            // 
            resources.ApplyResources(this.lbl760Module, "lbl760Module");
            this.lbl760Module.Name = "lbl760Module";
            // 
            // btnLog
            // 
            this.btnLog.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnLog.BackColor = System.Drawing.Color.Transparent;
            this.btnLog.CloseIcon = global::BrareLia.Properties.Resources.delete;
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.Image = global::BrareLia.Properties.Resources.ballgreen;
            this.btnLog.Name = "btnLog";
            this.btnLog.Press = false;
            this.btnLog.PressEnable = false;
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Tag = "0";
            this.toolTip1.SetToolTip(this.btnLog, resources.GetString("btnLog.ToolTip"));
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // btnExport
            // 
            this.btnExport.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnExport.CloseIcon")));
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = global::BrareLia.Properties.Resources.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Press = false;
            this.btnExport.PressEnable = false;
            this.btnExport.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUnit
            // 
            this.btnUnit.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUnit.BackColor = System.Drawing.Color.Transparent;
            this.btnUnit.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUnit.CloseIcon")));
            resources.ApplyResources(this.btnUnit, "btnUnit");
            this.btnUnit.Image = global::BrareLia.Properties.Resources.unit28;
            this.btnUnit.Name = "btnUnit";
            this.btnUnit.Press = false;
            this.btnUnit.PressEnable = false;
            this.btnUnit.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnUnit, resources.GetString("btnUnit.ToolTip"));
            this.btnUnit.Click += new System.EventHandler(this.btnUnit_Click);
            // 
            // btnSet
            // 
            this.btnSet.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnSet.BackColor = System.Drawing.Color.Transparent;
            this.btnSet.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnSet.CloseIcon")));
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Image = global::BrareLia.Properties.Resources.applications;
            this.btnSet.Name = "btnSet";
            this.btnSet.Press = false;
            this.btnSet.PressEnable = false;
            this.btnSet.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip"));
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnClear
            // 
            this.btnClear.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            this.btnClear.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnClear.CloseIcon")));
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Image = global::BrareLia.Properties.Resources.cut;
            this.btnClear.Name = "btnClear";
            this.btnClear.Press = false;
            this.btnClear.PressEnable = false;
            this.btnClear.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip"));
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // progressBarEx1
            // 
            this.progressBarEx1.BackgroundPainter = this.plainBackgroundPainter1;
            this.progressBarEx1.BorderPainter = this.plainBorderPainter1;
            resources.ApplyResources(this.progressBarEx1, "progressBarEx1");
            this.progressBarEx1.MarqueePercentage = 25;
            this.progressBarEx1.MarqueeSpeed = 30;
            this.progressBarEx1.MarqueeStep = 1;
            this.progressBarEx1.Maximum = 100;
            this.progressBarEx1.Minimum = 0;
            this.progressBarEx1.Name = "progressBarEx1";
            this.progressBarEx1.ProgressPadding = 0;
            this.progressBarEx1.ProgressPainter = this.plainProgressPainter1;
            this.progressBarEx1.ProgressType = BrareLia.Controls.ProgressType.Smooth;
            this.progressBarEx1.ShowPercentage = false;
            this.progressBarEx1.Value = 18;
            // 
            // plainBackgroundPainter1
            // 
            this.plainBackgroundPainter1.Color = System.Drawing.Color.PaleGoldenrod;
            this.plainBackgroundPainter1.GlossPainter = roundGlossPainter2;
            // 
            // plainBorderPainter1
            // 
            this.plainBorderPainter1.Color = System.Drawing.SystemColors.ButtonShadow;
            this.plainBorderPainter1.RoundedCorners = true;
            this.plainBorderPainter1.Style = BrareLia.Controls.PlainBorderPainter.PlainBorderStyle.Flat;
            // 
            // plainProgressPainter1
            // 
            this.plainProgressPainter1.Color = System.Drawing.Color.DodgerBlue;
            this.plainProgressPainter1.GlossPainter = roundGlossPainter2;
            this.plainProgressPainter1.LeadingEdge = System.Drawing.Color.Transparent;
            this.plainProgressPainter1.ProgressBorderPainter = this.plainBorderPainter1;
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.Click += new System.EventHandler(this.label6_Click);
            // 
            // lblPressure
            // 
            resources.ApplyResources(this.lblPressure, "lblPressure");
            this.lblPressure.BackColor = System.Drawing.Color.Transparent;
            this.lblPressure.Name = "lblPressure";
            this.lblPressure.TextAlignChanged += new System.EventHandler(this.lblPressure_SizeChanged);
            this.lblPressure.Click += new System.EventHandler(this.label6_Click);
            this.lblPressure.DoubleClick += new System.EventHandler(this.realCurve_DoubleClick);
            this.lblPressure.SizeChanged += new System.EventHandler(this.lblPressure_SizeChanged);
            // 
            // timerTwinkle
            // 
            this.timerTwinkle.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UcMeterMPC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.realCurve);
            this.Controls.Add(this.pnlInfo);
            this.DoubleBuffered = true;
            this.Name = "UcMeter82X";
            this.Load += new System.EventHandler(this.UcMeter82X_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter82X_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter82X_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcMeter82X_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.realCurve)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
