/*
 * Shows one PGC2 gauge: a painted info panel, a large reading label, a small MS Chart pressure
 * curve, and WPF charts in ElementHosts for pressure, atmosphere, temperature and, except on a
 * PGC2-S, electricity. Readings arrive through UpdateUI, which moves to the UI thread, checks the
 * alarm limits, updates the labels and feeds both kinds of curve, queueing chart points while
 * paused. Log and ReCollect reset the curves and progress bar and restart the PGC2DataPicker,
 * raising Waitting so UpdateUI drops readings meanwhile. ConvertToChannelInfo issues the channel
 * IDs that ConvertToChannelData then writes into each row, so it must run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using BrareLia;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.DataAccess;
using System.Windows.Threading;
using System.Windows.Forms.Integration;
using BrareLia.Model;
using BrareLia.Module;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.DynamicDataDisplay.Controls.Points;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Windows.Forms.DataVisualization.Charting;
using Selbera.Domain.DataProcessing;
using System.Threading.Tasks;
using System.Runtime.Remoting.Contexts;
using BrareLia.Leak;
using static System.Windows.Forms.AxHost;
using System.Linq.Expressions;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Media;

namespace BrareLia
{
    /// <summary>
    /// 可以用于多个量程，对应一个探头的情况
    /// </summary>
    public partial class UcMeterPGC2 : SingleUcMeterBase
    {
        #region Properties
        /// <summary>
        /// PGC2的压力值
        /// </summary>
        private double _PressureValue = 0;
        /// <summary>
        /// PGC2的压力值
        /// </summary>
        public double PressureValue
        {
            get { return _PressureValue; }
            set { _PressureValue = value; }
        }

        /// <summary>
        /// Atmospheric reading copied from the gauge on each unpaused UpdateUI pass that shows
        /// text; ConvertToChannelData writes it into the atmosphere channel row.
        /// </summary>
        private double _AtmValue = 0;
        /// <summary>
        /// PGC2的大气压值
        /// </summary>
        public double AtmValue
        {
            get { return _AtmValue; }

            set { _AtmValue = value; }
        }

        private double _TemperatureValue;
        /// <summary>
        /// 温度
        /// </summary>
        public double TemperatureValue
        {
            get { return _TemperatureValue; }

            set { _TemperatureValue = value; }
        }

        /// <summary>
        /// Battery reading copied from the gauge together with AtmValue and written into the
        /// electricity channel row by ConvertToChannelData.
        /// </summary>
        private double _ElectricityValue;
        /// <summary>
        /// 电
        /// </summary>
        public double ElectricityValue
        {
            get { return _ElectricityValue; }

            set { _ElectricityValue = value; }
        }

        /// <summary>
        /// 主频道
        /// </summary>
        public string ChannelPID { get; set; }

        /// <summary>
        /// 大气压频道
        /// </summary>
        public string ChannelAID { get; set; }

        /// <summary>
        /// 温度频道
        /// </summary>
        public string ChannelTID { get; set; }

        /// <summary>
        /// 电
        /// </summary>
        public string ChannelEID { get; set; }

        /// <summary>
        /// 当前压力单位
        /// </summary>
        private string PressureUnit { get; set; }

        /// <summary>
        /// 当前大气压单位
        /// </summary>
        private string AtmUnit { get; set; }

        /// <summary>
        /// 当前是温度单位
        /// </summary>
        private string TemperatureUnit { get; set; }

        /// <summary>
        /// 电的
        /// </summary>
        private string ElectricityUnit { get; set; }
		/// <summary>
		/// True while the device profile applies a multiplying factor other than 1 or an offset
		/// other than 0; ShowScaledMarker sets it and pnlInfo_Paint reads it to draw the bracketed
		/// marker.
		/// </summary>
		private bool _Scaled = false;
        private bool Scaled
        {
            get { return _Scaled; }
            set { _Scaled = value; }
        }

        /// <summary>
        /// 数据收集的实例
        /// </summary>
        public PGC2DataPicker DataPickerInstance { get; set; }
        #endregion
        #region Fields         
        /// <summary>
        /// Pointer position captured on mouse down on this control or any child; UcMeter_MouseMove
        /// measures the drag distance from it.
        /// </summary>
        private int moveStartX = 0;
        private int moveStartY = 0;
        /// <summary>
        /// Stays true once a drag has begun, so one press starts at most one DoDragDrop; mouse down
        /// and mouse up reset it.
        /// </summary>
        private bool isDragging = false;
        /// <summary>
        /// Threshold for starting a drag, compared against the squared pointer distance; a value of
        /// 0 or less turns dragging off.
        /// </summary>
        private int radius = 40;
        /// <summary>
        /// While true, UpdateUI leaves the reading labels unchanged and queues points for the
        /// ElementHost charts in PauseCollection; the small MS Chart curve keeps updating.
        /// </summary>
        private bool IsPause = false;
        /// <summary>
        /// Backlog of (count, timeValue, gauge) triples gathered while paused, replayed in arrival
        /// order by UpdateUI on resume and emptied by ReCollect.
        /// </summary>
        private List<Tuple<int, double, Gauge>> PauseCollection = new List<Tuple<int, double, Gauge>>();

        private Color PressureColor = Color.Red;
        private Color AtmColor = Color.Orange;
        private Color ElectricityColor = Color.Green;
        private Color TemperatureColor = Color.Blue;

        /// <summary>
        /// Filled from the Leak_Setting dialog when logging starts in leak-test mode, with Internal
        /// set to the collect interval in seconds.
        /// </summary>
        public LeakSetting LeakSetting { get; set; } = new LeakSetting();
        /// <summary>
        /// Describes the gauge under test (model, range, units, serial number), copied from
        /// MeterInfo when a leak log starts.
        /// </summary>
        public LeakUUTInfo LeakUUTInfo { get; set; } = new LeakUUTInfo();
        /// <summary>
        /// Toggled by btnLeak; decides whether Log asks for leak settings or for a record name.
        /// </summary>
        public bool IsLeakTest { get; set; } = false;
        /// <summary>
        /// Offsets added to fixed positions: lblPressure sits at 127 - 1 = 126 pixels,
        /// lblTemperature at 117 - 8 = 109, and the button row at 157 + 0 = 157.
        /// </summary>
        int lblPressureTop = 0 - 1;
        int btnTop = 0;
        int lblTemperatureTop = 0 - 8;

        /// <summary>
        /// Set by the Load event; RefreshBasicInfo does nothing before it, so no panel repaint is
        /// requested before the control is loaded.
        /// </summary>
        private bool _IsLoad = false;

        /// <summary>
        /// Point sources behind the ElementHost charts built in InitCurve; sourceElectricity stays
        /// null on a PGC2-S, and each use of it here sits behind an IsPGC2_S check.
        /// </summary>
        private ObservableDataSource<TimeAxisLineChartPoint> sourcePressure = null;
        private ObservableDataSource<TimeAxisLineChartPoint> sourceAtm = null;
        private ObservableDataSource<TimeAxisLineChartPoint> sourceTemperature = null;
        private ObservableDataSource<TimeAxisLineChartPoint> sourceElectricity = null;

        /// <summary>
        /// Horizontal alarm lines for the pressure chart, filled by SetAlarmLineInMainForm and
        /// emptied by ClearAlarmLineInMainForm.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();

        /// <summary>
        /// Alarm line sources shown on the electricity chart; InitCurve fills both from the
        /// pressure limits AlarmUp and AlarmDown.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintElectricChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        public ObservableDataSource<TimeAxisLineChartPoint> GaintElectricChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();

        /// <summary>
        /// Phase of the alarm blink; timer1_Tick flips it on each tick so the reading alternates
        /// between the alarm and normal colours.
        /// </summary>
        public bool flashPara = false;
        double _RemoveOldestValueTimespan = 9.8;

        /// <summary>
        /// 实时曲线表示的持续的时间
        /// </summary>
        double RealCurveTimeSpan = 10;

        /// <summary>
        /// MaxPressureFont is the starting size for lblPressure; the constructor shrinks from it
        /// one point at a time until the label fits pnlInfo.
        /// </summary>
        Font MaxPressureFont = new Font("Calibri", 18f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));//最顶上压力大字体
        Font MiddlePressureFont = new Font("Calibri", 14f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));//压力大字体
        Font MinPressureFont = new Font("Calibri", 10.5f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));//压力小字体

        /// <summary>
        /// Bold font for the bracketed scaled marker drawn by pnlInfo_Paint.
        /// </summary>
        Font ScaledFont = new Font("Calibri", 10.5f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));//SCALED标记
        #endregion

        /// <summary>
        /// Raised by Log and ReCollect while they reset curves and restart collection; UpdateUI
        /// returns at once while it is set, so no reading lands on half-cleared curves.
        /// </summary>
        public bool Waitting { get; private set; }=false;
        public bool IsRecollect = false;
        #region MyRegion
        /// <summary>
        /// Wires gauge and collector together: the gauge gets a DeviceProfile and this control
        /// through SetMeterControl, the PGC2DataPicker is built from this control, and a base-class
        /// picker mirrors its settings. InitCurve reads
        /// DataPickerInstance.MachineInstance.IsPGC2_S, so the picker has to exist before the
        /// curves are built.
        /// </summary>
        public UcMeterPGC2(Gauge pGauge)
        {
            InitializeComponent();
            //初始化ElementHost
            ElementPressureHost = new ElementHost();
            ElementAtmHost = new ElementHost();
            ElementTemperatureHost = new ElementHost();
            ElementElectricityHost = new ElementHost();
            this.Height = 200;
			//背景透明
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            DeviceProfile deviceProfile = new BrareLia.BizLogic.DeviceProfile(pGauge);
            pGauge.DeviceProfile = deviceProfile;
            pGauge.GaugeType = pGauge.DeviceType.ToString();
            MeterInfo = pGauge;

            //Bind it
            MeterInfo.SetMeterControl(this);
            //初始化一个数据收集的实例
            DataPickerInstance = new PGC2DataPicker(this);

            // A PGC2-S shows only the pressure; other models append the battery reading to the
            // same label.
            if (DataPickerInstance.MachineInstance.IsPGC2_S)//如果是PGC2-S，则只有一个读数
            {
                lblPressure.Text = pGauge.RealPressure;
            }
            else
            {
                lblPressure.Text = pGauge.RealPressure + " " + pGauge.RealElectricity;
            }
            lblTemperature.Text = pGauge.RealTemperatureStr + " " + pGauge.RealAtm;

            // Mirrors the PGC2 picker's settings field by field into the base-class picker, with a
            // fixed 9600 baud and the picker's ToString text as its Marker.
            this.DataPicker = new SingleDataPickerBase();
            DataPicker.BaudRate = 9600;
            DataPicker.ChartStyle = DataPickerInstance.ChartStyle;
            DataPicker.CollectSetting = DataPickerInstance.CollectSetting;
            DataPicker.Count = DataPickerInstance.Count;
            DataPicker.IsRecordName = DataPickerInstance.IsRecordName;
            DataPicker.IsStop = DataPickerInstance.IsStop;
            DataPicker.MachineInstance = DataPickerInstance.MachineInstance;
            DataPicker.MeasureID = DataPickerInstance.MeasureID;
            DataPicker.RecordID = DataPickerInstance.RecordID;
            DataPicker.RecordName = DataPickerInstance.RecordName;
            DataPicker.Running = DataPickerInstance.Running;
            DataPicker.StartDateTime = DataPickerInstance.StartDateTime;
            DataPicker.StartLogDateTime = DataPickerInstance.StartLogDateTime;
            DataPicker.CollectSetting = DataPickerInstance.CollectSetting;
            DataPicker.Marker = DataPickerInstance.ToString();
            //初始化曲线的显示
            InitCurve();
            // All buttons share one row at 157 + btnTop = 157 pixels.
            btnLog.Top = 157 + btnTop;
            btnSet.Top = 157 + btnTop;
            btnClear.Top = 157 + btnTop;
            btnUnit.Top = 157 + btnTop;
            btnExport.Top = 157 + btnTop;
            btnUpload.Top = 157 + btnTop;
            BtnPause.Top = 157 + btnTop;
            btnLeak.Top = 157 + btnTop;

            // Hooks the drag handlers onto every nested child returned by GetAllControls, so a
            // press anywhere on the tile can start a drag.
            List<Control> list = GetAllControls(this);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].MouseDown += UcMeter_MouseDown;
                list[i].MouseMove += UcMeter_MouseMove;
                list[i].MouseDown += UcMeter_MouseDown;
            }
            lblPressure.Top = 127 + lblPressureTop;
            lblPressure.Font = MaxPressureFont;
            // Shrinks the reading one point per pass, 18 pt then 17, 16 and so on, until
            // lblPressure is no wider than pnlInfo.
            while (lblPressure.Width > pnlInfo.Width)
            {
                lblPressure.Font = new Font("Calibri", lblPressure.Font.Size - 1f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            }

            // The Bluetooth badge is shown only for gauges connected over BLE.
            BLETag.Visible = pGauge.MachineInstance.IsBLEConnect;
        }
        #endregion
        #region Events===

        private void UcMeter_Load(object sender, EventArgs e)
        {
            _IsLoad = true;
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            StartStopLog();
        }
		
        private void btnSet_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(0);
        }
		
        /// <summary>
        /// Export and the settings dialog are refused while LogFlag is true; the user gets the wait
        /// prompt instead.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                this.SelectMe();
            }
            if (this.LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
            }
            frmDataManager frmDataManager = new frmDataManager(this.MeterInfo.SN);
            frmDataManager.ShowDialog();
        }
		
        /// <summary>
        /// Opens the PGC2 upload dialog when a machine is attached, or when the gauge type names a
        /// PGC2 even before the machine is known; any other gauge gets the no-logging message.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (DataPickerInstance.MachineInstance != null)//实时模式下，对应仪器
            {
                BrareLia.Forms.frmPGC2Upload pgc2Upload = new Forms.frmPGC2Upload(DataPickerInstance);
                pgc2Upload.ShowDialog();
            }
            else if(this.DataPicker.MeterControl.MeterInfo.GaugeType.Contains("PGC2")) //实时模式下，可能仪器还没有确定
            {
			BrareLia.Forms.frmPGC2Upload pgc2Upload = new Forms.frmPGC2Upload(DataPickerInstance);
                    pgc2Upload.ShowDialog();
            }
            else
            {
                MessageBox.Show(LangService.Resources["DeviceNoLogging"],LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
		
        private void btnUnit_Click(object sender, EventArgs e)
        {
            Forms.frmUnitSelector frmUnitSelector = new Forms.frmUnitSelector(this.MeterInfo, this);
            frmUnitSelector.ShowDialog();
        }
		
        /// <summary>
        /// Restarting collection applies only to an online gauge; offline, the click just selects
        /// the tile.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            if (this.MeterInfo.Status == MeterStatus.Online)
            {
                this.ReCollect();
            }
        }

        /// <summary>
        /// The tooltip names the mode a further click switches to: while leak testing it offers
        /// normal logging, otherwise the leak test. The main form's top pressure-difference panel
        /// is shown or hidden with the mode.
        /// </summary>
        private void btnLeak_Click(object sender, EventArgs e)
        {
            IsLeakTest = !IsLeakTest;
            if (IsLeakTest)
            {
                this.MainForm.SetTopPDpanelShow();
                this.toolTip1.SetToolTip(btnLeak, LangService.Resources["Common Log"]);
            }
            else
            {
                this.MainForm.SetTopPDpanelHide();
                this.toolTip1.SetToolTip(btnLeak, LangService.Resources["Leak Test"]);
            }
        }

        /// <summary>
        /// Flips IsPause and swaps the button image and tooltip between continue and pause.
        /// </summary>
        private void BtnPause_Click(object sender, EventArgs e)
        {
            IsPause = !IsPause;
            if (IsPause && BtnPause.Image != Properties.Resources.GoOn)
            {
                BtnPause.Image = Properties.Resources.GoOn;
                this.toolTip1.SetToolTip(BtnPause, LangService.Resources["Continue"]);
            }
            else
            {
                if (BtnPause.Image != Properties.Resources.suspend)
                {
                    BtnPause.Image = Properties.Resources.suspend;
                    this.toolTip1.SetToolTip(BtnPause, LangService.Resources["Pause"]);
                }
            }
        }

        /// <summary>
        /// 弹出设置窗体
        /// </summary>
        /// <param name="defaultSelectedTabPage"></param>
        private void OpenSettingsForm(int defaultSelectedTabPage)
        {
            // The tab index picks the first page shown: 0 from btnSet, 2 from picRevision.
            if (!this.Selected)
            {
                this.SelectMe();
            }

            if (this.LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            BrareLia.Forms.frmCollectSetting frmCollectSetting = new BrareLia.Forms.frmCollectSetting(MeterInfo);
            frmCollectSetting.SelectedTabPage = defaultSelectedTabPage;
            if (frmCollectSetting.ShowDialog() == DialogResult.OK)
            {
                ShowScaledMarker(MeterInfo);
                // After OK the scaled marker is rechecked; a changed interval during logging
                // restarts collection through ReCollect, any other change just reapplies the chart
                // style.
                if (frmCollectSetting.ModifiedIntervals && this.LogFlag)
                {
                    ReCollect();
                }
                else
                {
                    ApplyChartStyle(true);
                }
            }
        }
		
        private void picRevision_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(2);
        }
		
        /// <summary>
        /// Shared click handler for the labels, the text box and the panels: a click on any of them
        /// selects this tile.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            if (!this.Selected) this.SelectMe();
        }
		
        /// <summary>
        /// Double-click selects the tile first, then asks the main form to switch views.
        /// </summary>
        private void realCurve_DoubleClick(object sender, EventArgs e)
        {
            if (!this.Selected) this.SelectMe();
            this.MainForm.ChangeView();
        }
		
        /// <summary>
        /// Repaints the info panel: a vertical gradient that differs for the selected tile, the
        /// localized captions and values, and the scaled marker. It also sets every button's
        /// Enabled state, so a refresh of pnlInfo is what brings button availability in line with
        /// the status and LogFlag.
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, pnlInfo.Width, pnlInfo.Height);
            if (this.Selected)
            {
                using (LinearGradientBrush lgb = new LinearGradientBrush(rect, MyColors.PanelOverflowBackgroundPressed, MyColors.PanelOverflowBackgroundSelectedSouth, 90f))
                {
                    gr.FillRectangle(lgb, rect);
                }
            }
            else
            {
                using (LinearGradientBrush lgb = new LinearGradientBrush(rect, MyColors.TabContentNorth, MyColors.TabContentSouth, 90f))
                {
                    gr.FillRectangle(lgb, rect);
                }
            }

            // Layout nudges come from the language resources so a translation can shift captions;
            // a value that does not parse as an integer falls back to 0.
            int UcMeter_SN_DIFF = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out UcMeter_SN_DIFF))
            {
                UcMeter_SN_DIFF = 0;
            }

            int UcMeter_Status_DIFF = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out UcMeter_Status_DIFF))
            {
                UcMeter_Status_DIFF = 0;
            }


            int UcMeter_ROW_DIFF = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out UcMeter_ROW_DIFF))
            {
                UcMeter_ROW_DIFF = 0;
            }

            int UcMeter_COL_DIFF = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out UcMeter_COL_DIFF))
            {
                UcMeter_COL_DIFF = 0;
            }

            int UcMeter_Status_Diff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ench_Diff"], out UcMeter_Status_Diff))
            {
                UcMeter_Status_Diff = 0;
            }

            string status = MeterInfo.Status.ToString();
            //在线设备，则确定显示按钮的有效性
            if (MeterInfo.Status == MeterStatus.Online)
            {
                // Online: Log stays enabled so logging can be stopped, while the other buttons are
                // locked during logging.
                btnLog.Enabled = true;
                btnSet.Enabled = !this.LogFlag;
                btnClear.Enabled = !this.LogFlag;
                btnUnit.Enabled = !this.LogFlag;
                btnExport.Enabled = !this.LogFlag;
                btnUpload.Enabled = !this.LogFlag;
                BtnPause.Enabled = !this.LogFlag;
                btnLeak.Enabled = !this.LogFlag;
                status = LangService.Resources["OnlineStatus"];
            }
            //否则确定将所有按键的状态都置为无效的
            else
            {
                // Offline: every button is disabled, Log included.
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUnit.Enabled = false;
                btnExport.Enabled = false;
                btnUpload.Enabled = false;
                BtnPause.Enabled = false;
                btnLeak.Enabled = false;
                status = LangService.Resources["Offlinestatus"];
            }

            // Captions sit in a column near x 5 with rows 21 pixels apart (7, 28, 49, 70, 91);
            // values are drawn at x 55 on the same rows, all shifted by the resource offsets.
            gr.DrawString(
                string.Format("{0}: ", LangService.Resources["UcMeter_Model"]),
                pnlInfo.Font, Brushes.Black,
                5 + UcMeter_COL_DIFF, 7 + UcMeter_ROW_DIFF);

            gr.DrawString(
                string.Format("{0}: ", LangService.Resources["UcMeter_SN"]),
                pnlInfo.Font, Brushes.Black,
                8 + UcMeter_COL_DIFF - UcMeter_SN_DIFF, 28 + UcMeter_ROW_DIFF);

            gr.DrawString(
                string.Format("{0}: ", LangService.Resources["UcMeter_Range"]),
                pnlInfo.Font, Brushes.Black,
                5 + UcMeter_COL_DIFF, 49 + UcMeter_ROW_DIFF);

            gr.DrawString(
                string.Format("{0}: ", LangService.Resources["UcMeter_Status"]),
                pnlInfo.Font, Brushes.Black,
                6 + UcMeter_COL_DIFF - UcMeter_Status_DIFF, 70 + UcMeter_ROW_DIFF);
            gr.DrawString(
                string.Format("{0}: ", LangService.Resources["UcMeter_Port"]),
                pnlInfo.Font, Brushes.Black,
                6 + UcMeter_COL_DIFF - UcMeter_Status_DIFF, 91 + UcMeter_ROW_DIFF);
            // The name label is reloaded from the profile file on each paint; getMeterName writes
            // a default entry the first time.
            linkLabelName.Text = getMeterName();

            gr.DrawString(
                MeterInfo.SN,
                pnlInfo.Font, Brushes.Black,
                55 + UcMeter_COL_DIFF, 28 + UcMeter_ROW_DIFF);
            gr.DrawString(
                MeterInfo.Range,
                pnlInfo.Font, Brushes.Black,
                55 + UcMeter_COL_DIFF, 49 + UcMeter_ROW_DIFF);
            gr.DrawString(
                status,
                pnlInfo.Font, Brushes.Black,
                55 + UcMeter_COL_DIFF, 70 + UcMeter_ROW_DIFF + UcMeter_Status_Diff);
            gr.DrawString(
                MeterInfo.PortName,
                pnlInfo.Font, Brushes.Black,
                55 + UcMeter_COL_DIFF, 91 + UcMeter_ROW_DIFF);
            // When the reading is scaled, the marker is drawn in brackets beside the model
            // caption.
            if (Scaled) gr.DrawString(string.Format("[{0}]", LangService.Resources["ScaledMarker"]),
                ScaledFont, Brushes.Black,
                112 + UcMeter_COL_DIFF, 7 + UcMeter_ROW_DIFF);
        }

        /// <summary>
        /// Renames the gauge; the label takes the editor's name only when the dialog ends with OK.
        /// </summary>
        private void linkLabelName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Forms.frmLinkLabelNameEidtor frmlinkLabelNameEidtor = new Forms.frmLinkLabelNameEidtor(MeterInfo.SN, linkLabelName.Text);
            if (frmlinkLabelNameEidtor.ShowDialog() == DialogResult.OK)
            {
                linkLabelName.Text = frmlinkLabelNameEidtor.meterName;//从 frmlinkLabelNameEidtor 返回修改之后的值给linkLabe的Text
            }
        }

        private void lblPressure_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                this.lblPressure.SizeChanged -= lblPressure_SizeChanged;
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
            finally
            {
                this.lblPressure.SizeChanged += lblPressure_SizeChanged;
            }
        }

        /// <summary>
        /// Wired to timerTwinkle in the designer. Each tick alternates lblPressure between the
        /// alarm and normal colours, so the reading blinks at the timer's rate.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (flashPara)
            {
                lblPressure.ForeColor = UcMeterBase.AlarmFontColor;
            }
            else
            {
                lblPressure.ForeColor = UcMeterBase.NoAlarmFontColor;
            }
            flashPara = !flashPara;
        }
        #endregion

        #region 拖动相关==========================

        /// <summary>
        /// Records the press point and clears any earlier drag so a new press may start one.
        /// </summary>
        private void UcMeter_MouseDown(object sender, MouseEventArgs e)
        {
            moveStartX = e.X;
            moveStartY = e.Y;

            isDragging = false;
        }

        private void UcMeter_MouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
        }

        /// <summary>
        /// Starts a drag once the left button has moved far enough from the press point.
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging == false)
            {
                if (e.Button == MouseButtons.Left && radius > 0)
                {
                    int distX = moveStartX - e.X;
                    int distY = moveStartY - e.Y;
                    // The squared distance is compared with radius itself: moving 5 pixels right
                    // and 5 down gives 25 + 25 = 50, above 40, and starts the drag, while 4 and 4
                    // give 32 and do not.
                    if (((distX * distX) + (distY * distY)) > radius)
                    {
                        // DoDragDrop blocks until the drop finishes; the tile itself is the
                        // dragged data.
                        DragDropEffects eff = this.DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                        isDragging = true;
                    }
                }
            }
        }
        #endregion
		#region ShowUI approaches

        /// <summary>
        /// 更新界面显示
        /// </summary>
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            // Readings are dropped while Log or ReCollect is resetting the display.
            if (Waitting)
            {
                return;
            }
            // Collector threads call this; Invoke reruns it on the UI thread and waits for it to
            // finish.
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateUIDelegate(UpdateUI), new object[] { showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge });
                return;
            }
            // The first sample, count 0, stamps the start time of the display.
            if (count == 0)
            {
                this.DataShowStartTime = DateTime.Now;
            }
            // Widens the alarm line span ahead of the data: with a distance of 100 and an
            // AlarmPointOverRealLimit of 10, count 91 exceeds 90, so the distance doubles to 200
            // and the lines are redrawn.
            if (count > this.AlarmXaxisPointMainFormDistance - AlarmPointOverRealLimit)
            {
                this.AlarmXaxisPointMainFormDistance = this.AlarmXaxisPointMainFormDistance * 2;
                this.SetAlarmLine();
            }

            // A pending refresh, which ReCollect requests, redraws the alarm lines from the
            // current limits.
            if (IsNeedRefreshAlarm)
            {
                this.SetAlarmLine();
            }

            // A null limit is unset and does not trigger; the reading must be strictly above
            // AlarmUp or below AlarmDown. Either case starts the blink timer and the looping beep;
            // otherwise both stop and the normal colour returns.
            bool IsUpOver = false;
            bool IsDownOver = false;
            if (this.AlarmUp != null)
            {
                if (pGauge.RealValue > this.AlarmUp)
                {
                    IsUpOver = true;
                }
                else
                {
                    IsUpOver = false;
                }
            }

            if (this.AlarmDown != null)
            {
                if (pGauge.RealValue < this.AlarmDown)
                {
                    IsDownOver = true;
                }
                else
                {
                    IsDownOver = false;
                }
            }

            if (IsDownOver || IsUpOver)
            {
                IsNeedShowFontTwinkleColor = true;
                this.timerTwinkle.Start();
                this.SetSmallChatFontRedShow();
            }
            else
            {
                IsNeedShowFontTwinkleColor = false;
                this.timerTwinkle.Stop();
                this.ReCoverSmallChatFontShow();
            }

            //主界面通过一个按钮 PauseUpdateUI 来控制是否刷新UI，当按钮按下的时候，会停止刷新UI，按钮弹起之后继续刷新UI
            if (!this.MainForm.PauseUpdateUI)
            {
                // The scaled marker is rechecked on each unpaused UI update, so a profile change
                // shows without reopening the settings.
                ShowScaledMarker(pGauge);

                //更新屏幕显示，包括小曲线和大数字
                if (showText && !IsPause)
                {
                    // The label and PressureValue change only when the formatted pressure text
                    // differs from what the label already shows.
                    if (lblPressure.Text != pGauge.RealPressure)//如果大数值有变化（保留小数位数）
                    {
                        //PGC2仪器有点特别，在调用函数计算的时候，它的值当前活动单位已经加到最后一位，所以这边要p.RealValue这个计算后的值给PressureValue变量
                        PressureValue = pGauge.RealValue;
                        if (!DataPickerInstance.MachineInstance.IsPGC2_S && IsRecordElectricity())//如果是压电式，要加上电这个值
                        {
                            lblPressure.Text = pGauge.RealPressure + " " + pGauge.RealElectricity;//PGC2的UI--大压力数据
                        }
                        else
                        {
                            lblPressure.Text = pGauge.RealPressure;//PGC2-S的UI--大压力数据
                        }
                        lblPressure.Refresh();
                    }

                    // Atmosphere and battery values and units are kept for ConvertToChannelData
                    // and for the environment line built below.
                    AtmValue = pGauge.RealAtmValue;
                    AtmUnit = pGauge.RealAtmUnit;

                    ElectricityValue = pGauge.RealElectricityValue;
                    ElectricityUnit = pGauge.RealElectricityUnit;

                    ShowLargeFontPressureValue(pGauge);//在frmMdi显示大号读数

                    // Temperature is converted to the software unit and rounded to 2 decimals
                    // before formatting, matching the point AddChartValue plots.
                    Temperature realtime = Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit);
                    realtime.Value = Math.Round(realtime.Value, 2);
                    // Builds the caption plus the temperature and atmosphere parts being recorded;
                    // a part not recorded adds an empty string.
                    string TempStr = LangService.Resources["UcMeter_Environment"] + ":   ";
                    string tm = this.IsRecordTemperature() ? string.Format("{0} ", realtime) : string.Empty;
                    string am = this.IsRecordAtm() ? AtmValue + AtmUnit : string.Empty;

                    TempStr = TempStr + tm + am;

                    // With neither part recorded the text ends in the colon, so "0" is appended,
                    // turning "caption:   " into "caption:   0".
                    if (TempStr.Trim().EndsWith(":"))
                    {
                        TempStr += "0";
                    }
                    // The label is rewritten and placed at 109 pixels only when its text changes,
                    // saving a repaint per sample.
                    if (lblTemperature.Text != TempStr)
                    {
                        lblTemperature.Top = 117 + lblTemperatureTop;
                        lblTemperature.Text = TempStr;//PGC2的UI
                        lblTemperature.Refresh();
                    }
                }

                // The small MS Chart curve is fed even while paused; only the ElementHost charts
                // follow IsPause.
                if (showAbbrCurve)
                {
                    AddRealCurveValue(count, pGauge);
                }

                if (showAllCurve)
                {
                    // While paused, samples are queued; on the first unpaused call the queue is
                    // replayed in arrival order and emptied.
                    if (this.IsPause)
                    {
                        this.PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                    }
                    else
                    {
                        if (this.PauseCollection != null && this.PauseCollection.Count > 0)
                        {
                            foreach (var item in this.PauseCollection)
                            {
                                AddChartValue(item.Item1, item.Item2, item.Item3);//添加曲线坐标点
                            }

                            this.PauseCollection.Clear();
                        }
                        else
                        {
                            AddChartValue(count, timeValue, pGauge);//添加曲线坐标点
                        }
                    }
                }
                // Pumps the message queue so label and chart changes paint while samples keep
                // arriving.
                Application.DoEvents();
            }
        }

        public override void SelectedSetFunction()
        {
            // Repaints the info panel so its gradient follows the selection.
            pnlInfo.Refresh();
        }

        /// <summary>
        /// 根据是否记录温度设置温度小曲线的显示
        /// </summary>
        public override void RefreshIsHideTemperatureChart()
        {

            // Height 0 collapses the temperature chart when temperature is not recorded and 150
            // shows it; the guards skip setting an unchanged height, and ChartViewPanel is
            // refreshed afterwards.
            if (this.IsRecordTemperature() == false)
            {
                if (this.ElementTemperatureHost.Height != 0)
                {
                    this.ElementTemperatureHost.Height = 0;
                }
            }
            else
            {
                if (this.ElementTemperatureHost.Height != 150)
                {
                    this.ElementTemperatureHost.Height = 150;
                }
            }
            this.ChartViewPanel.Refresh();
        }

        /// <summary>
        /// 设置是否现时大气压的小曲线分量
        /// </summary>
        public void RefreshIsHideAtmChart()
        {
            // Same collapse-or-show rule for the atmosphere chart, without the panel refresh.
            if (this.IsRecordAtm() == false)
            {
                if (this.ElementAtmHost.Height != 0)
                {
                    this.ElementAtmHost.Height = 0;
                }
            }
            else
            {
                if (this.ElementAtmHost.Height != 150)
                {
                    this.ElementAtmHost.Height = 150;
                }
            }
        }
        /// <summary>
        /// 显示曲线
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), new object[] { reset });
                return;
            }

            // Acts only when a reset is asked for during logging: the progress bar shows unless no
            // test time is set, and its range is refit to the total test seconds.
            if (this.LogFlag && reset)
            {
                progressBarEx1.Visible = !this.DataPickerInstance.CollectSetting.NoSetTestTime;
                // The maximum is in seconds, as the elapsed time written into Value.
                int max = this.DataPickerInstance.CollectSetting.TotalSeconds;
                // Value is lowered before Maximum so it never sits above the new limit: Value 120
                // with a total of 90 seconds becomes 90, then the maximum becomes 90.
                if (progressBarEx1.Value > max)
                {
                    progressBarEx1.Value = max;
                }
                progressBarEx1.Maximum = max;
            }
        }

        /// <summary>
        /// 选中当前仪器
        /// </summary>
        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
                return;
            }

            // Makes this tile the main form's selection, moves keyboard focus to textBox1,
            // reapplies the chart style and repaints the panel.
            MainForm.SelectedUcMeter = this;

            textBox1.Focus();
            textBox1.Select();
            this.ActiveControl = textBox1;

            ApplyChartStyle(true);
            this._Selected = true;
            SelectedItemChangedFun();
            pnlInfo.Refresh();
        }
		#endregion
		#region Log approaches
        /// <summary>
        /// 开始记录
        /// </summary>
        public override void Log(bool startup)
        {
            // The dialogs run before the thread check: in leak mode starting asks for leak
            // settings and stopping ends the leak display; otherwise starting may ask for a record
            // name. Cancelling a dialog, or leaving the name empty, returns without touching
            // LogFlag.
            this.MainForm.ClearMarkLine();
            // LogFlag still holds the state before the toggle here, so the main form's leak
            // controls end up enabled only when logging is about to stop.
            this.MainForm.SetLeakEnabled(!LogFlag);

            //开启泄漏检测
            if (IsLeakTest)
            {
                if (!LogFlag)
                {
                    Forms.Leak_Setting frmLeakSetting = new Forms.Leak_Setting(MeterInfo.RealUnit);
                    if (frmLeakSetting.ShowDialog() == DialogResult.OK)
                    {
                        this.LeakSetting = frmLeakSetting.LeakSetting;
                        // The collect interval in seconds as text: 0 h, 1 min and 30 s give 0 + 60
                        // + 30 = "90".
                        string internals = (DataPickerInstance.CollectSetting.IntervalHours * 3600 + DataPickerInstance.CollectSetting.IntervalMinutes * 60 + DataPickerInstance.CollectSetting.IntervalSeconds).ToString();
                        this.LeakSetting.Internal = internals;
                        this.LeakUUTInfo.Model = this.MeterInfo.GaugeType;
                        this.LeakUUTInfo.RangeUp = this.MeterInfo.RangeHigh;
                        this.LeakUUTInfo.RangeDown = this.MeterInfo.RangeLow;
                        this.LeakUUTInfo.RangeUnit = this.MeterInfo.RangeUnit;
                        this.LeakUUTInfo.Unit = this.MeterInfo.RealUnit;
                        this.LeakUUTInfo.SN = this.MeterInfo.SN;
                        //显示目标压差
                        if (this.LeakSetting != null && this.LeakSetting.SetPoint != null)
                        {
                            this.MainForm.SetLeakTargetLbl(this.LeakSetting);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    this.MainForm.StopLeakShow();
                }
            }
            else
            {
                if(!LogFlag && DataPickerInstance.IsRecordName)
                {
                    Forms.frmRecordNameEditor frmRecordNameEditor = new Forms.frmRecordNameEditor(linkLabelName.Text, true);
                    frmRecordNameEditor.ShowDialog();
                    if (frmRecordNameEditor.DialogResult == DialogResult.OK && !string.IsNullOrEmpty(frmRecordNameEditor.RecordName))
                    {
                        ConfirmedRecordName = true;
                        DataPickerInstance.RecordName = frmRecordNameEditor.RecordName;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (!this.Selected)
            {
                this.SelectMe();
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(Log), new object[] { startup });
                return;
            }
            //文档中虽然说打开登记使能显示，可是当PGC2在线才有登记
            if ((this.MeterInfo.Status != MeterStatus.Online) && (startup == true))
            {
                // Starting needs an online gauge; stopping is allowed in any status.
                return;
            }
            try
            {
                // Waitting is cleared in finally, so UpdateUI resumes even if the reset throws.
                Waitting = true;
                if (startup)//开始记录
                {
                    // A fresh start empties every curve, reseeds the small curve's scale from the
                    // current reading and resets the picker's pick state before the picker starts
                    // logging.
                    this.progressBarEx1.Minimum = 0;
                    // A minute-based maximum, TotalSeconds / 60 * 100 in integer arithmetic.
                    progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                    this.progressBarEx1.Value = 0;
                    ClearCurve();//清除曲线重新画
                    InitCurveScale();
                    DataPickerInstance.SetInitPickPara();

                    this.MeterInfo.Sum = Double.NaN;//压差，泄漏检测，流量计检测有用，其他的不用的
                }
                // LogFlag is set after the reset, so a stop only clears the flag and leaves curves
                // and progress as they were.
                this.LogFlag = startup;//开始记录的文字会变成---停止记录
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
		
        /// <summary>
        /// 如果登记的途中改变曲线，可以重新开始记录
        /// </summary>
        public override void ReCollect()
        {
            // Restarts the view mid-session: clears the pause backlog, rebases the chart time
            // origins, resets the progress bar to the total test seconds, clears the curves,
            // resets the unit dictionary and labels, and restarts the picker's log if logging.
            // Exceptions are logged rather than thrown.
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(ReCollect));
                return;
            }
            try
            {
                Waitting = true;
                IsRecollect = true;
                if (this.PauseCollection != null && this.PauseCollection.Count > 0)
                {
                    this.PauseCollection.Clear();
                }

                // This loop body runs exactly once: done starts false and becomes true after the
                // first pass.
                for (bool done = false; done == false; done = true)
                {
                    ChartPressure.OriTime = DateTime.Now;
                    ChartTemperature.OriTime = DateTime.Now;
                    // ChartElectricity exists only on models other than the PGC2-S, as InitCurve
                    // builds it.
                    if (!DataPickerInstance.MachineInstance.IsPGC2_S)
                    {
                        ChartElectricity.OriTime = DateTime.Now;
                    }
                    progressBarEx1.Minimum = 0;
                    progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0;

                    ClearCurve();
                    InitCurveScale();
                    MeterInfo.Sum = Double.NaN;

                    MeterInfo.InitPressureUnitDict();

                    lblTemperature.Top = 117 + lblTemperatureTop;
                    lblTemperature.Refresh();
                    // The temperature label is reset to an empty reading; the next UpdateUI that
                    // shows text rewrites it because the text then differs.
                    lblTemperature.Text = string.Format("{0}:       °C", LangService.Resources["UcMeter_Temperature"]);//重新开始记录这里清除显示

                    // The pressure label returns to its start position and largest font.
                    lblPressure.Top = 127 + lblPressureTop;
                    lblPressure.Font = MaxPressureFont;
                    lblPressure.Refresh();

                    if (LogFlag)
                    {
                        DataPickerInstance.SetInitPickPara();
                        DataPickerInstance.Log();
                    }

                    // Makes the next UpdateUI redraw the alarm lines.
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
        #endregion

        #region Unimportant methods
        public override void Start()
        {
            DataPickerInstance.Start();
        }

        public override void Refresh()
        {
            // Repaints the info panel through RefreshBasicInfo before the base refresh.
            RefreshBasicInfo();
            base.Refresh();
        }

        public override void RefreshBasicInfo()
        {
            // Before Load nothing is repainted; afterwards the call moves to the UI thread and
            // repaints pnlInfo, which also updates the button states.
            if (_IsLoad)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new RefreshBasicInfoDelegate(RefreshBasicInfo));
                    return;
                }
                pnlInfo.Refresh();
            }
        }

		/// <summary>
        /// 开始记录或停止记录之前触发
        /// </summary>
        /// <param name="logflag"></param>
        public override void OnLogFlagChanging(bool logflag)//开始记录或停止记录之前触发启动logFlag变量会变化一次
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), new object[] { logflag });
                return;
            }

            // Runs before the logging state changes: btnLog's Tag becomes "1" or "0", which
            // LogFlagGetFunction reads, and the button turns red while logging and green
            // otherwise.
            btnLog.Tag = logflag ? "1" : "0";

            // The progress bar shows only while logging with a set test time; with no picker, no
            // CollectSetting or NoSetTestTime it stays hidden.
            if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
            {
                progressBarEx1.Visible = logflag;
            }
            else
                progressBarEx1.Visible = false;
            if (logflag)
            {
                btnLog.Image = Properties.Resources.ballred;
                progressBarEx1.Minimum = 0;
                // This maximum is in seconds, as in ApplyChartStyle and ReCollect, unlike the
                // minute-based maximum set in Log.
                progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds;
                progressBarEx1.Value = 0;
            }
            else
            {
                btnLog.Image = Properties.Resources.ballgreen;
            }
        }

        public override bool LogFlagGetFunction()
        {
            // Logging counts as on only when btnLog's Tag is "1"; the designer starts it at "0".
            return btnLog.Tag.ToString().Equals("1");
        }
        #endregion

        #region Just fill in the blank
        public override void ShowLargeFontPressureValue(Gauge pGauge)
        {
            // The large reading on the main form follows only the selected tile.
            if (Selected)
            {
                this.OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);//在frmMain显示大号数据
            }
        }

        public override void ShowScaledMarker(Gauge pGauge)
        {
            // Any factor other than 1 or offset other than 0 marks the reading as scaled, e.g.
            // factor 1.02 with offset 0; the panel repaints only when the flag flips.
            if (!(pGauge.DeviceProfile.ReadingMultiplyingFactory == 1 && pGauge.DeviceProfile.ReadingOffsetValue == 0))
            {
                if (!Scaled)
                {
                    Scaled = true;
                    this.RefreshBasicInfo();
                }
            }
            else
            {
                if (Scaled)
                {
                    Scaled = false;
                    this.RefreshBasicInfo();
                }
            }
        }

        public override void SetNoValueShow()
        {
            // Invoke is called without an InvokeRequired check; from the UI thread it runs the
            // delegate directly. Both labels show "---" when no value is available.
            this.Invoke(new System.Windows.Forms.MethodInvoker(()=>
            {
                lblPressure.Text = "---";
                lblTemperature.Text = "---";
            }));
            LogWrapper.Debug(this.MeterInfo.SN+"_SetNoValueShow");
        }

        public override void RemoveDevice(string serialNumber)
        {
            // Passes the serial number on with this tile's port name to the removal handler.
            OnRemoveFun(serialNumber, this.MeterInfo.PortName);
        }

        public override List<Control> GetAllControls(Control basement)
        {
            // Depth first: each child is added before its own descendants; basement itself is not
            // put in the list.
            List<Control> li = new List<Control>();
            //包括basement在内的所有子控件    
            for (int i = 0; i < basement.Controls.Count; i++)
            {
                li.Add(basement.Controls[i]);
                //如果控件的子控件大于0，说明有容器里的子控件
                if (basement.Controls[i].Controls.Count > 0)
                {
                    li.AddMany(GetAllControls(basement.Controls[i]));
                }
            }
            return li;
        }

        public override string getMeterName()
        {
            // Reads the name from the GaugeName section of the profile INI keyed by serial number;
            // if empty, the gauge type is written as the name and read back, so the first call
            // creates the entry.
            string file = GlobalParameters.ProfileFilePath;
            string deviceName = Utilities.ReadINIValue(file, "GaugeName", MeterInfo.SN);
            if (string.IsNullOrEmpty(deviceName))
                Utilities.WriteINIValue(file, "GaugeName", MeterInfo.SN, MeterInfo.GaugeType);
            deviceName = Utilities.ReadINIValue(file, "GaugeName", MeterInfo.SN);
            return deviceName;
        }
        public override void StartStopLog()
        {
            // Asks Log to start when not logging and to stop when logging.
            this.Log(!this.LogFlag);
        }
        public override void SetLeakStartAsynic()
        {
            // Writes the leak start row on a task, stamped with the last logged sample's date, the
            // current reading text and the temperature in the software unit; nothing is written
            // before a sample has been logged.
            Task.Factory.StartNew(() =>
            {
                if (this.DataPickerInstance.LastLogData != null)
                {
                    LeakDBHelper.SetLeakStart(this.DataPickerInstance.RecordID, this.DataPickerInstance.LastLogData == null ? DateTime.Now : this.DataPickerInstance.LastLogData.Date, this.MeterInfo.RealValueString, Temperature.ConvertTo(this.MeterInfo.RealTemperature, this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });
        }

        public override void SetLeakStopAsynic()
        {
            // Same as SetLeakStartAsynic, for the leak stop row.
            Task.Factory.StartNew(() =>
            {
                if (this.DataPickerInstance.LastLogData != null)
                {
                    LeakDBHelper.SetLeakStop(this.DataPickerInstance.RecordID, this.DataPickerInstance.LastLogData == null ? DateTime.Now : this.DataPickerInstance.LastLogData.Date, this.MeterInfo.RealValueString, Temperature.ConvertTo(this.MeterInfo.RealTemperature, this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });
        }
        #endregion

        #region Except the above, all occupy the dangerous terrain

        #region Curve associated
        /// <summary>
        /// Builds the ElementHost charts, then rebuilds the small MS Chart: designer series are
        /// replaced by the two alarm lines and a "Pressure" line series, limits are checked and
        /// drawn, and the axes are seeded from the current reading.
        /// </summary>
        void InitCurve()
        {
            //初始化一个压力的小曲线
            ChartPressure = new Forms.ChartView(true);//初始化状态可以缩放
                                                //指针曲线
            sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
            ChartPressure.AddLineGraph(sourcePressure,
                System.Windows.Media.Color.FromArgb(this.PressureColor.A, this.PressureColor.R, this.PressureColor.G, this.PressureColor.B)       //颜色
                , 2, LangService.Resources["ChartView_Pressure"]);
            // The alarm line sources are added as further lines on the pressure chart so the
            // limits show against the readings.
            ChartPressure.AddLineGraph(GaintChartAlarmUpPSource, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
            ChartPressure.AddLineGraph(GaintChartAlarmDownPSource, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
            ChartPressure.HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ChartPressure.plotter.IsBottomTitleVisible = false;

            ElementPressureHost.Child = ChartPressure;

            //初始化温度的小曲线
            ChartTemperature = new Forms.ChartView(true);//初始化状态可以缩放

            sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();
            //指针变化的曲线
            ChartTemperature.AddLineGraph(sourceTemperature,
                System.Windows.Media.Color.FromArgb(this.TemperatureColor.A, this.TemperatureColor.R, this.TemperatureColor.G, this.TemperatureColor.B)
                , 2, LangService.Resources["ChartView_AtmT"]);

            ChartTemperature.plotter.IsHeaderVisible = false;//不显示图的头
            ChartTemperature.plotter.IsBottomTitleVisible = false;//不显示图下的标签
            ChartTemperature.LeftTitleText = SystemSet.Instance["TemperatureUnit"];

            ElementTemperatureHost.Child = ChartTemperature;

            //初始化大气压的小曲线
            ChartAtm = new Forms.ChartView(true);//初始化状态可以缩放
            sourceAtm = new ObservableDataSource<TimeAxisLineChartPoint>();
            //指针曲线
            ChartAtm.AddLineGraph(sourceAtm,
                System.Windows.Media.Color.FromArgb(this.AtmColor.A, this.AtmColor.R, this.AtmColor.G, this.AtmColor.B)       //颜色
                , 2, LangService.Resources["ChartView_AtmP"]);

            ChartAtm.plotter.IsHeaderVisible = false;//不显示图的头
            ChartAtm.plotter.IsBottomTitleVisible = false;//不显示图下的标签
            ChartAtm.LeftTitleText = SystemSet.Instance["AtmUnit"];

            ElementAtmHost.Child = ChartAtm;
            //--电量
            if(!DataPickerInstance.MachineInstance.IsPGC2_S)//PGC-S没有电池
            {
                //初始化电池电量的小曲线
                ChartElectricity = new Forms.ChartView(true);//初始化状态可以缩放
                // The electricity chart and its source are built only off the PGC2-S, which has no
                // battery reading.
                sourceElectricity = new ObservableDataSource<TimeAxisLineChartPoint>();
                //指针曲线
                ChartElectricity.AddLineGraph(sourceElectricity,
                    System.Windows.Media.Color.FromArgb(this.ElectricityColor.A, this.ElectricityColor.R, this.ElectricityColor.G, this.ElectricityColor.B)        //颜色
                    , 2, LangService.Resources["ChartView_Electric"]);
                ChartElectricity.AddLineGraph(GaintElectricChartAlarmUpPSource, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                ChartElectricity.AddLineGraph(GaintElectricChartAlarmDownPSource, System.Windows.Media.Colors.Red, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                ChartElectricity.plotter.IsHeaderVisible = false;//不显示图的头
                ChartElectricity.plotter.IsBottomTitleVisible = false;//不显示图下的标签
                ChartElectricity.LeftTitleText = SystemSet.Instance["ElectricUnit"];

                ElementElectricityHost.Child = ChartElectricity;
            }

            // Full editions drop the chart title; Basic and TrialDemo keep it and set the
            // localized demo watermark text.
            if (BrareLia.MainForm.DeployVersion != Registeration.DeployVersionEnum.Basic &&
                BrareLia.MainForm.DeployVersion != Registeration.DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                //非正式版本，需要加上"样品演示" 的水印
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }

            // Removes the designer's Series1 so only the series added below exist;
            // AddRealCurveValue and ClearCurve look up "Pressure" by name.
            realCurve.Series.Clear();
            var seriesPressure = new Series("Pressure");
            seriesPressure.ChartType = SeriesChartType.Line;
            seriesPressure.BorderWidth = 1;

            seriesPressure.Color = Color.OrangeRed;
            seriesPressure.XValueType = ChartValueType.Double;

            Series upAlarmline = UcMeterBase.IniSeries(UcMeterBase.upLineName, true);
            Series downAlarmline = UcMeterBase.IniSeries(UcMeterBase.downLineName, false);

            realCurve.Series.Add(upAlarmline);
            realCurve.Series.Add(downAlarmline);
            // CheckAlarmLimit runs before AlarmUp and AlarmDown are read; each non-null limit is
            // drawn on the small curve and on the ElementHost charts.
            this.CheckAlarmLimit();
            if (this.AlarmUp != null)
            {
                SetAlarmLine(UcMeterBase.upLineName, (double)this.AlarmUp);
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)this.AlarmUp);
                SetAlarmLineInMainForm(GaintElectricChartAlarmUpPSource, (double)this.AlarmUp);
            }
            if (this.AlarmDown != null)
            {
                SetAlarmLine(UcMeterBase.downLineName, (double)this.AlarmDown);
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)this.AlarmDown);
                SetAlarmLineInMainForm(GaintElectricChartAlarmDownPSource, (double)this.AlarmDown);
            }
            realCurve.Series.Add(seriesPressure);
            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        void SetConSTChartTimeScale(bool refresh)
        {
            double _TimeSpan = 1;
            if (this.DataPickerInstance.CollectSetting == null)
                _TimeSpan = 0.01666666753590107 * (double)BrareLia.MainForm.CollectSetting.TotalIntervalSeconds;
            else
                _TimeSpan = 0.01666666753590107 * (double)this.DataPickerInstance.CollectSetting.TotalIntervalSeconds;
            if (_TimeSpan < 0.02)
                _TimeSpan = 0.02;
            _TimeSpan = Math.Round(_TimeSpan, 2);
        }

        void InitAbbrChartXScale(bool refresh)
        {
            // X runs from 0 to RealCurveTimeSpan = 10 with labels and grid every 2 units;
            // AddRealCurveValue widens it as count grows.
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = RealCurveTimeSpan;
            this._RemoveOldestValueTimespan = RealCurveTimeSpan;
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;

            realCurve.Invalidate();
        }

        void InitAbbrChartYScale(bool refresh)
        {
            try
            {
                double axisYMinAuto = 0;
                double axisYMaxAuto = 0;
                //获取默认的坐标Y轴轴最大最小值
                this.GetAxisYLimitValue(MeterInfo, ref axisYMinAuto, ref axisYMaxAuto);
                // For a NaN reading GetAxisYLimitValue leaves both limits at 0, so the axis gets 0
                // to 0 until a real value widens it.
                realCurve.ChartAreas[0].AxisY.Minimum = axisYMinAuto;
                realCurve.ChartAreas[0].AxisY.Maximum = axisYMaxAuto;
                realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
            }
            catch
            {
            }

            // Seeds the curve with the current reading at x 0, tagged with its unit so
            // AddRealCurveValue can spot a unit change.
            DataPoint dp = new DataPoint(0d, MeterInfo.RealValue);
            dp.Tag = MeterInfo.TargetUnit;//记录坐标点的单位
                                          //记录是哪个量程的压力值
            realCurve.Series["Pressure"].Points.Add(dp);
        }

        void InitCurveScale()
        {
            // The scale is not reset without a gauge or a number to centre on.
            if (this.MeterInfo == null || double.IsNaN(MeterInfo.RealValue)) return;
            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        void ClearCurve()
        {
            // Clearing also restarts the picker's start time, so elapsed times count from the
            // clear.
            this.DataPickerInstance.StartDateTime = DateTime.Now;
            sourcePressure.Collection.Clear();
            sourceAtm.Collection.Clear();
            sourceTemperature.Collection.Clear();
            if(!DataPickerInstance.MachineInstance.IsPGC2_S){
            sourceElectricity.Collection.Clear();}
            if (realCurve.Series["Pressure"] != null)
            {
                realCurve.Series["Pressure"].Points.Clear();
            }
        }

        void GetAxisYLimitValue(Gauge pGauge, ref double AxisYMin, ref double AxisYMax)
        {
            try
            {
                //压力值为空，直接返回
                if (double.IsNaN(pGauge.RealValue))
                {
                    // A NaN reading leaves both limits as the caller passed them.
                    return;
                }

                // Frames the reading with half a unit of the second-to-last shown digit. With
                // DigitsDecimails 3 and 12.3456: rounding to 2 digits gives 12.35, the margin is 5
                // * 10^(1-3) = 0.05, and the limits are 12.30 and 12.40. With 0 decimals, 12.6
                // rounds to 13 and gets 11 to 15.
                if (pGauge.DigitsDecimails < 1)
                {
                    AxisYMin = Math.Round(pGauge.RealValue, 0) - 2;
                    AxisYMax = Math.Round(pGauge.RealValue, 0) + 2;
                }
                else
                {
                    AxisYMin = Math.Round(pGauge.RealValue, pGauge.DigitsDecimails - 1) - 5 * Math.Pow(10, 1 - pGauge.DigitsDecimails);
                    AxisYMax = Math.Round(pGauge.RealValue, pGauge.DigitsDecimails - 1) + 5 * Math.Pow(10, 1 - pGauge.DigitsDecimails);
                }
            }
            catch (Exception ex)
            {
                // If rounding throws, for example Math.Round refusing more than 15 digits, the
                // frame falls back to the reading ±0.01 rounded to 2 decimals.
                AxisYMin = Math.Round(pGauge.RealValue - 0.01, 2);
                AxisYMax = Math.Round(pGauge.RealValue + 0.01, 2);
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 添加实时曲线值
        /// </summary>
        /// <param name="count"></param>
        /// <param name="pGauge"></param>
        void AddRealCurveValue(int count, Gauge pGauge)
        {
            // A NaN reading adds no point and leaves the axes unchanged.
            if (double.IsNaN(pGauge.RealValue))
            {
                return;
            }

            try
            {
                Series series = realCurve.Series["Pressure"];

                if (series.Points.Count > 0)
                {
                    // The first point's tag holds the unit the curve was drawn in; a different
                    // TargetUnit, such as mBar to kPa, clears the curve so units are not mixed.
                    if (!series.Points[0].Tag.ToString().Equals(pGauge.TargetUnit))//横纵坐标数据类型变化，比如从mBar变到kPa，－－－》则重新开始画
                    {
                        series.Points.Clear();
                    }
                }
                // X is the sample count, not time.
                DataPoint dp = new DataPoint(count, pGauge.RealValue);
                dp.Tag = pGauge.TargetUnit;//记录坐标点的单位
                //记录是哪个量程的压力值
                series.Points.Add(dp);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            try
            {
                double AxisYMin = 0;
                double AxisYMax = 0;
                if (!double.IsNaN(pGauge.RealValue))
                {
                    // The Y axis only grows here: when the reading touches or crosses a limit,
                    // each limit moves out to the framed value if that is wider.
                    if (pGauge.RealValue <= realCurve.ChartAreas[0].AxisY.Minimum
                        || pGauge.RealValue >= realCurve.ChartAreas[0].AxisY.Maximum
                        )
                    {
                        this.GetAxisYLimitValue(pGauge, ref AxisYMin, ref AxisYMax);
                        if (realCurve.ChartAreas[0].AxisY.Minimum > AxisYMin) realCurve.ChartAreas[0].AxisY.Minimum = AxisYMin;
                        if (realCurve.ChartAreas[0].AxisY.Maximum < AxisYMax) realCurve.ChartAreas[0].AxisY.Maximum = AxisYMax;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            //达到横轴80%时将横轴放大10
            if (count >= realCurve.ChartAreas[0].AxisX.Maximum * 0.8)
            {
                // At 80% of the X range the range grows by 10 and the interval becomes a fifth of
                // it: a maximum of 10 reached at count 8 becomes 20 with interval 4; count 16 then
                // makes it 30 with interval 6.
                double xAxixMax = realCurve.ChartAreas[0].AxisX.Maximum;
                realCurve.ChartAreas[0].AxisX.Maximum = xAxixMax + 10;
                double v = realCurve.ChartAreas[0].AxisX.Maximum / 5;
                realCurve.ChartAreas[0].AxisX.Interval = v;
                realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = v;
            }
        }
        #endregion

        #region Stunning adult's chart associated
        /// <summary>
        /// 小曲线的显示
        /// </summary>
        void AddChartValue(int count, double timeValue, Gauge pGauge)
        {
            //显示压力小图的左边标题栏
            if (ChartPressure.LeftTitleText != pGauge.TargetUnit)
            {
                // Axis titles follow the gauge's current units and are set only when they change.
                ChartPressure.LeftTitleText = pGauge.TargetUnit;
            }

            // One timestamp serves all four points so they line up on the time axis.
            DateTime d = DateTime.Now;

            // An empty pressure source restarts the origin, so the first point after a clear sits
            // at zero elapsed time.
            if (sourcePressure.Collection.Count == 0)
            {
                ChartPressure.OriTime = DateTime.Now;
            }
            TimeAxisLineChartPoint tp4Pressure = new TimeAxisLineChartPoint();
            tp4Pressure.TimeAt = d;
            tp4Pressure.TimeLong = d - ChartPressure.OriTime;
            tp4Pressure.YValue = pGauge.RealValue;
            sourcePressure.Collection.Add(tp4Pressure);

            //Atm
            if (ChartAtm.LeftTitleText != pGauge.RealAtmUnit)
            {
                ChartAtm.LeftTitleText = pGauge.RealAtmUnit;
            }

            TimeAxisLineChartPoint tpAtm = new TimeAxisLineChartPoint();
            tpAtm.TimeAt = d;
            // Atmosphere, electricity and temperature also measure elapsed time from the pressure
            // chart's origin, keeping the four charts on one time base.
            tpAtm.TimeLong = d - ChartPressure.OriTime;
            tpAtm.YValue = pGauge.RealAtmValue;
            sourceAtm.Collection.Add(tpAtm);

            //Electricity
            if (!DataPickerInstance.MachineInstance.IsPGC2_S)
            {
                if (ChartElectricity.LeftTitleText != pGauge.RealElectricityUnit)
                {
                    ChartElectricity.LeftTitleText = pGauge.RealElectricityUnit;
                }

                TimeAxisLineChartPoint tpElectricity = new TimeAxisLineChartPoint();
                tpElectricity.TimeAt = d;
                tpElectricity.TimeLong = d - ChartPressure.OriTime;
                tpElectricity.YValue = pGauge.RealElectricityValue;
                sourceElectricity.Collection.Add(tpElectricity);
            }

            //Temperature
            ChartTemperature.LeftTitleText = Selbera.Domain.Thermology.TemperatureUnit.Parse(SystemSet.Instance["TemperatureUnit"]).Symbol;
            // The temperature is plotted as the label shows it: the reading in the unit setting,
            // rounded to 2 decimals. The value is kept in a local, so the gauge object is left as
            // it is and a paused backlog replayed on resume is not converted again.
            double shownTemperature = DataConverter.RoundDouble(Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit).Value, 2);
            TimeAxisLineChartPoint tpTemperature = new TimeAxisLineChartPoint();
            tpTemperature.TimeAt = d;
            tpTemperature.TimeLong = d - ChartPressure.OriTime;
            tpTemperature.YValue = shownTemperature;
            sourceTemperature.Collection.Add(tpTemperature);

            // A NaN pressure still plots the other channels but does not move the progress bar.
            if (double.IsNaN(pGauge.RealValue))
            {
                return;
            }
            if (LogFlag && DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
            {
                // Elapsed seconds drive the bar: timeValue 3725.6 gives position 3726; the tooltip
                // splits 3725 seconds into 1 h, 2 min and 5 s, shown as "00:01:02:05". Positions
                // outside the bar's range leave bar and tooltip unchanged.
                int pos = (int)Math.Round(timeValue, 0);
                if (pos >= this.progressBarEx1.Minimum && pos <= this.progressBarEx1.Maximum)
                {
                    this.progressBarEx1.Value = pos;
                    int seconds = (int)timeValue;
                    int totalHours = seconds / 3600;
                    int totalMinutes = (seconds - totalHours * 3600) / 60;
                    int totalSeconds = (int)(seconds - totalHours * 3600 - totalMinutes * 60);
                    // The total duration is shown as days:hours:minutes:00 from the collect
                    // setting.
                    string tipMarkers = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], this.DataPickerInstance.CollectSetting.TotalDays, this.DataPickerInstance.CollectSetting.TotalHours, this.DataPickerInstance.CollectSetting.TotalMinutes));
                    tipMarkers += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], totalHours, totalMinutes, totalSeconds);
                    this.toolTip1.SetToolTip(this.progressBarEx1, tipMarkers);
                }
            }
        }

        /// <summary>
        /// 在小曲线上设置一条报警线
        /// </summary>
        /// <param name="lineName">泳线的名称</param>
        /// <param name="YValue">曲线的高度</param>
        public void SetAlarmLine(string lineName, double YValue)
        {
            UcMeterBase.SetAlarmLineInSmallChart(realCurve, lineName, YValue);
        }

        /// <summary>
        /// 清除一条泳线
        /// </summary>
        /// <param name="lineName">泳线的名称</param>
        public void ClearAlarmLine(string lineName)
        {
            UcMeterBase.ClearAlarmLineInSmallChart(realCurve, lineName);
        }

        /// <summary>
        /// 报警时开始蜂鸣并闪烁读数
        /// </summary>
        public void SetSmallChatFontRedShow()
        {
            // The beep is keyed by serial number, so ReCoverSmallChatFontShow stops only this
            // gauge's beep; timer1 starts alongside it.
            BeepHelper.BeepPlayLooping(MeterInfo.SN);//异步播放
            timer1.Start();
        }

        /// <summary>
        /// 报警解除后恢复读数显示
        /// </summary>
        public void ReCoverSmallChatFontShow()
        {
            // Stops the beep and timer1 and puts the reading back in the normal colour, which a
            // blink may have left as the alarm colour.
            BeepHelper.Stop(MeterInfo.SN);
            timer1.Stop();
            lblPressure.ForeColor = UcMeterBase.NoAlarmFontColor;
        }

        /// <summary>
        /// 更新底限线，清除底限线
        /// </summary>
        public void SetAlarmLine()
        {
            // Redraws or clears the alarm lines from the current limits; every branch clears
            // IsNeedRefreshAlarm, so UpdateUI stops forcing redraws until one is requested again.
            this.CheckAlarmLimit();
            if (this.AlarmUp != null)
            {
                SetAlarmLine(UcMeterBase.upLineName, (double)this.AlarmUp);
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)this.AlarmUp);
                SetAlarmLineInMainForm(GaintElectricChartAlarmUpPSource, (double)this.AlarmUp);
                this.IsNeedRefreshAlarm = false;
            }
            else
            {
                ClearAlarmLineInMainForm(GaintChartAlarmUpPSource);
                ClearAlarmLineInMainForm(GaintElectricChartAlarmUpPSource);
                ClearAlarmLine(UcMeterBase.upLineName);
                this.IsNeedRefreshAlarm = false;
            }

            if (this.AlarmDown != null)
            {
                SetAlarmLine(UcMeterBase.downLineName, (double)this.AlarmDown);
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)this.AlarmDown);
                this.IsNeedRefreshAlarm = false;
            }
            else
            {
                ClearAlarmLineInMainForm(GaintChartAlarmDownPSource);
                ClearAlarmLine(UcMeterBase.downLineName);
                this.IsNeedRefreshAlarm = false;
            }
        }

        #endregion

        /// <summary>
        /// 将此仪器加入到记录
        /// </summary>
        /// <returns></returns>
        public List<ChannelInfoStruct> ConvertToChannelInfo()
        {
            // Builds one channel description per recorded quantity: pressure always, atmosphere
            // and temperature when recorded, electricity when recorded and not a PGC2-S. Each gets
            // a new ID stored in the matching Channel*ID property for ConvertToChannelData; a
            // second call issues new IDs.
            List<ChannelInfoStruct> list = new List<ChannelInfoStruct>();

            //仪器编号为SN
            int SN = 0;
            try
            {
                // "?" means no serial number and maps to 0; "12345" becomes 12345, and text that
                // is not a number throws, is logged and leaves 0.
                if (MeterInfo.SN.ToString() != "?")
                {
                    SN = Convert.ToInt32(MeterInfo.SN.ToString());
                }
                else
                {
                    SN = 0;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }


            ChannelInfoStruct cis;
            //主压力通道
            cis = new ChannelInfoStruct();
            string id;
            cis.ID = id = this.UpdateID();
            this.ChannelPID = id;//ChannelPID
            cis.SN = SN;
            cis.RecordID = "";
            cis.ChannelName = "Inner_Pressure";
            cis.Down = MeterInfo.RangeLow;
            cis.Up = MeterInfo.RangeHigh;
            cis.Unit = MeterInfo.RealUnit;
            list.Add(cis);

            if (IsRecordAtm())//大气压
            {
                ChannelInfoStruct cis2 = new ChannelInfoStruct();
                cis2.ID = id = this.UpdateID();
                this.ChannelAID = id;
                cis2.SN = SN;
                cis2.RecordID = "";
                cis2.ChannelName = "Inner_Atm";
                cis2.Down = MeterInfo.RangeAtmLow;
                cis2.Up = MeterInfo.RangeAtmHigh;
                cis2.Unit = MeterInfo.RealAtmUnit;
                list.Add(cis2);
            }

            if (IsRecordTemperature())//温度
            {
                ChannelInfoStruct cis2 = new ChannelInfoStruct();
                cis2.ID = id = this.UpdateID();
                this.ChannelTID = id;
                cis2.SN = SN;
                cis2.RecordID = "";
                cis2.ChannelName = "Inner_Temperature";
                cis2.Down = MeterInfo.TemperatureRange.LowerValue;
                cis2.Up = MeterInfo.TemperatureRange.UpperValue;
                cis2.Unit = MeterInfo.SoftwareTemperatureUnit.Symbol;
                list.Add(cis2);
            }

            if (IsRecordElectricity())//电池电量
            {
                if(!DataPickerInstance.MachineInstance.IsPGC2_S){
                ChannelInfoStruct cis2 = new ChannelInfoStruct();
                cis2.ID = id = this.UpdateID();
                this.ChannelEID = id;
                cis2.SN = SN;
                cis2.RecordID = "";
                cis2.ChannelName = "Inner_Electricity";
                cis2.Down = MeterInfo.RangeElectricityLow;
                cis2.Up = MeterInfo.RangeElectricityHigh;
                cis2.Unit = MeterInfo.RealElectricityUnit;
                list.Add(cis2);}
            }

            return list;
        }
        public List<ChannelDataStruct> ConvertToChannelData()
        {
            List<ChannelDataStruct> list = new List<ChannelDataStruct>();

            // One timestamp for all rows so the channels of a sample share a collect time; each
            // row gets its own ID and points to its channel through the IDs set by
            // ConvertToChannelInfo.
            DateTime collectTime = DateTime.Now;
            ChannelDataStruct c = new ChannelDataStruct();
            c.ID = this.UpdateID();
            c.ChannelInfoID = this.ChannelPID;
            c.ChannelValue = this.PressureValue;
            c.CollectTime = collectTime;
            list.Add(c);

            if (IsRecordAtm())//大气压
            {
                ChannelDataStruct c2 = new ChannelDataStruct();
                c2.ID = this.UpdateID();
                c2.ChannelInfoID = this.ChannelAID;
                c2.ChannelValue = this.AtmValue;
                c2.CollectTime = collectTime;
                list.Add(c2);
            }

            if (IsRecordTemperature())//温度
            {
                ChannelDataStruct c2 = new ChannelDataStruct();
                c2.ID = this.UpdateID();
                c2.ChannelInfoID = this.ChannelTID;
                c2.ChannelValue = this.TemperatureValue;
                c2.CollectTime = collectTime;
                list.Add(c2);
            }

            if (IsRecordElectricity())//电池电量
            {
                if(!DataPickerInstance.MachineInstance.IsPGC2_S){
                ChannelDataStruct c2 = new ChannelDataStruct();
                c2.ID = this.UpdateID();
                c2.ChannelInfoID = this.ChannelEID;
                c2.ChannelValue = this.ElectricityValue;
                c2.CollectTime = collectTime;
                list.Add(c2);}
            }

            return list;
        }
        public string UpdateID()
        {
            // The "N" format gives 32 hex digits without hyphens.
            return Guid.NewGuid().ToString("N");
        }

        //电量大小
        public void RefreshIsHideElectricChart()
        {
            // Same collapse-or-show rule for the electricity chart: height 0 when battery values
            // are not recorded, 150 otherwise.
            if (this.IsRecordElectricity() == false)
            {
                if (this.ElementElectricityHost.Height != 0)
                {
                    this.ElementElectricityHost.Height = 0;
                }
            }
            else
            {
                if (this.ElementElectricityHost.Height != 150)
                {
                    this.ElementElectricityHost.Height = 150;
                }
            }
        }
        #endregion
    }
}
