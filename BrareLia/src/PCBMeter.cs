/*
 * Shows one multi-channel PCB meter as a stack of per-channel panels, a shared button bar and a
 * recording progress bar. The public entry points are UpdateChannelItemListUI and
 * UpdateChannelItemListUIXX. On each sample they first rebuild the child panels to match the
 * channel list read from the device, through AddOrDeleteControlBuChannelInfos. They then push the
 * sample's values into the digit displays, the small charts and the time-axis "gaint" charts. The
 * four ObservableDataSource collections and the four Series are created once in Initialize and
 * shared by every child panel of the same channel type. IsRecollected, CollectCount and the btnLog
 * tag ("1" while logging) carry state between calls. Most methods marshal to the UI thread with
 * Invoke before they touch controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.Integration;
using System.Xml.Serialization;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.Comm.Devices.PCB.Data;
using BrareLia.BizLogic;
using BrareLia.Forms;
using BrareLia.Base;
using BrareLia.Model;
using BrareLia.Controls;
using BrareLia.IOComm;
using BrareLia.Module;
using Selbera.DynamicDataDisplay.Controls;
using Selbera.DynamicDataDisplay.Controls.Points;

namespace BrareLia.Module {
    public partial class PCBMeter : MultiUcMeterBase {
        /// <summary>
        /// Height in pixels of every child panel, single or mixed. PanelToPutAllModule grows or
        /// shrinks by this amount each time a panel is added or removed, so a new panel type must
        /// keep the same height or the panel sizing drifts.
        /// </summary>
        public static int SingleControlHeight = 170;
        #region Fileds
        private PlainBackgroundPainter plainBackgroundPainter1;
        private PlainBorderPainter plainBorderPainter1;
        private PlainProgressPainter plainProgressPainter1;
        private ToolTip toolTip1;
        private TextBox textBox1;
        private ProgressBarEx progressBarEx1;
        private Panel PanelDevice;
        private Panel PanelDeviceLeft;
        private Label LblState;
        private Label LblRange;
        private Label LblModule;
        private Panel PanelBtnsRight;
        private Label LblSN;
        private Panel PanelPicture;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel PanelBottom;
        private Panel PanelToPutAllModule;
        private TableLayoutPanel panelButtons;
        private ExButton btnLog;
        private ExButton btnUpload;
        private ExButton btnExport;
        private ExButton btnClear;
        private ExButton btnSet;

        /// <summary>
        /// Setting this to true while the btnLog tag is "1" calls OnLogFlagChanging(false). Any
        /// channel-layout change that flags a recollect therefore also switches the log button back
        /// to its idle state. Setting it to false has no side effect.
        /// </summary>
        public bool IsRecollected {
            get {
                return _IsRecollected;
            }
            set {
                _IsRecollected = value;
                if (_IsRecollected) {
                    if (LogFlag) {
                        OnLogFlagChanging(false);
                    }
                }
            }
        }
        //PV显示
        private bool ShowText = true;
        //曲线图显示
        private bool ShowChart = true;
        //面积趋势图显示
        private bool ShowGaintChart = true;
        //是否添加数据源
        public bool IsNeedLog = false;
        //当前显示是否需要重新采集
        private bool _IsRecollected = false;
        //记录当前温度单位
        public string CurrentTUnit = "";

        public DateTime CurrentLogTime {
            get;
            set;
        }
        /// <summary>
        /// Holds the WPF host of the gaint chart for whichever child panel is currently selected.
        /// SetChildControlSelected and SetChildControlSelectedIfNotSelectedOne replace it whenever
        /// the selection moves.
        /// </summary>
        private ElementHost _ExposedHost = new ElementHost();
        public ElementHost ExposedHost {
            get {
                return _ExposedHost;
            }
            set {
                _ExposedHost = value;
            }
        }
        /// <summary>
        /// Created in the gauge constructor from this meter. Log, OnLogFlagChanging and the
        /// record-name prompt read CollectSetting, RecordName and MeasureID from it.
        /// </summary>
        public PCBDataPicker DataPickerInstance { get; set; }
        /// <summary>
        /// Raised to true at the start of Log and cleared in the finally blocks of Log and
        /// ReCollect, so it is false again even when those calls throw.
        /// </summary>
        private bool _Waitting = false;
        public bool Waitting {
            get {
                return _Waitting;
            }
            set {
                _Waitting = value;
            }
        }
        /// <summary>
        /// Device access object built from the PCB machine's DeviceInstance. The IsCanGet* methods
        /// read channel lists, readings and the temperature unit through it.
        /// </summary>
        public PCBScanHelper Helper { get; set; }
        /// <summary>
        /// Line series built in Initialize with the line colours chosen there. Each one is handed
        /// to every PCBSingleItem of the matching channel type.
        /// </summary>
        public Series sourceChartINT { get; set; }
        public Series sourceChartEXT { get; set; }
        public Series sourceChartCH1 { get; set; }
        public Series sourceChartCH2 { get; set; }
        /// <summary>
        /// One time-series point collection per channel type, shared by every PCBSingleItem of that
        /// type. Clearing one in GaintAndSmallChartsClear empties the chart of each panel bound to
        /// it.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintINT { get; set; }
        public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintEXT { get; set; }
        public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintCH1 { get; set; }
        public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintCH2 { get; set; }
        public System.Drawing.Color ColorNotSelect = System.Drawing.SystemColors.GradientInactiveCaption;
        public System.Drawing.Color ColorSelected = System.Drawing.SystemColors.GradientActiveCaption;
        //图形线宽
        private int INILineWidth = 2;
        /// <summary>
        /// Like INILineWidth above, each width is passed to the PCBSingleItem that
        /// CreatControlByTemp builds for its channel type.
        /// </summary>
        private int EXTLineWidth = 2;
        private int CH1LineWidth = 2;
        private int CH2LineWidth = 2;
        //颜色
        private System.Windows.Media.Color INILineColor = System.Windows.Media.Colors.Red;
        /// <summary>
        /// These initial colours are replaced in Initialize by GetRandomColor with seeds 1 to 4.
        /// The values shown here are never what a chart ends up using.
        /// </summary>
        private System.Windows.Media.Color EXTLineColor = System.Windows.Media.Colors.Pink;
        private System.Windows.Media.Color CH1LineColor = System.Windows.Media.Colors.Green;
        private System.Windows.Media.Color CH2LineColor = System.Windows.Media.Colors.Blue;

        //测量次数
        private int _CollectCount = 0;
        /// <summary>
        /// Sample counter passed as the count argument to every UpdateValueAndUI call. It is reset
        /// to 0 whenever the charts are cleared or the unit changes, and incremented once after
        /// each sample.
        /// </summary>
        public int CollectCount {
            get {
                return _CollectCount;
            }
            set {
                _CollectCount = value;
            }
        }
        private HorizontalAxis integerAxis = new HorizontalAxis();
        private HorizontalTimeSpanAxis dateTimeAxis = new HorizontalTimeSpanAxis();
        #endregion

        #region Constructors
        /// <summary>
        /// Meter Constructor
        /// </summary>
        public PCBMeter() {
            // InitializeComponent must run first, because Initialize disables btnUpload and walks
            // the child controls created by the designer to attach click handlers.
            this.InitializeComponent();
            this.Initialize();
        }
        /// <summary>
        /// Chains to the parameterless constructor so that all controls, data sources and series
        /// exist before the gauge-specific setup below uses them.
        /// </summary>
        public PCBMeter(Gauge gauge) : this() {
            this.MeterInfo = gauge;
            this.Width = 454;
            // MachineInstance must be a PCBMachine. Otherwise the as-cast yields null and reading
            // DeviceInstance throws a NullReferenceException.
            this.Helper = new PCBScanHelper((this.MeterInfo.MachineInstance as PCBMachine).DeviceInstance);
            this.DataPickerInstance = new PCBDataPicker(this);
            DeviceProfile profile = new DeviceProfile(gauge);
            this.MeterInfo.DeviceProfile = profile;
            // Registers this control with the gauge so that the gauge's own code can reach the
            // meter. The DeviceProfile is assigned just before, so it is already set at that
            // point.
            this.MeterInfo.SetMeterControl(this);
            this.LblModule.Text = LangService.Resources["UcMeter_Model"] + ": " + gauge.GaugeType;
            this.LblSN.Text = LangService.Resources["UcMeter_SN_Multi"] + ": " + gauge.SN;
            this.LblRange.Text = LangService.Resources["UcMeter_Range"] + ": " + gauge.Range;
            this.LblState.Text = LangService.Resources["UcMeter_Status"] + ": " + LangService.Resources[gauge.Status.ToString()];

            //ho use double buffering
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);
            // Applies the style flags set just above. With AllPaintingInWmPaint and
            // OptimizedDoubleBuffer, painting is done off-screen in one pass, which avoids flicker
            // when the gradient in pnlInfo_Paint is redrawn.
            this.UpdateStyles();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Open collect settings form
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e) {
            // Tab index 0 opens the collect settings form on its first page.
            this.OpenSettingsForm(0);
        }
        /// <summary>
        /// 上传数据
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e) {
            frm670Upload frm = new frm670Upload(this.MeterInfo);
            frm.ShowDialog();
        }
        private void RTCMeter_Load(object sender, EventArgs e) {

        }
        private void btnLog_Click(object sender, EventArgs e) {
            // Logging needs at least one single panel marked IsSelectedToRecord. All returns true
            // on an empty sequence, so a meter with no channel panels also shows the "no module"
            // message.
            var notSelected = this.PanelToPutAllModule.Controls.Cast<Control>().OfType<PCBSingleItem>().All(t => !t.IsSelectedToRecord);
            if (notSelected) {
                System.Windows.Forms.MessageBox.Show(LangService.Resources["NoModuleToSelect"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!this.Selected) {
                this.SelectMe();
            }

            // The record-name dialog appears only when logging is about to start and the picker
            // asks for a name. Cancelling the dialog stores an empty name instead of keeping the
            // previous one.
            if (!this.LogFlag && this.DataPickerInstance.IsRecordName) {
                frmRecordNameEditor form = new frmRecordNameEditor(this.MeterInfo.GaugeType, true);
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK) {
                    this.DataPickerInstance.RecordName = form.RecordName;
                } else {
                    this.DataPickerInstance.RecordName = string.Empty;
                }
            }

            // Toggles recording: a meter that is logging stops, and an idle one starts. Log
            // refuses to start while the gauge is offline.
            this.Log(!this.LogFlag);
        }
        //当这个模块上的任何一个空间选中后，这个模块被选中。
        private void label6_Click(object sender, EventArgs e) {
            // Attached to every descendant control by AddEventToAllControlsClick, so a click
            // anywhere on the meter selects it. Passing the meter itself routes to
            // SelectedItemChangedFun in SetChildControlSelected.
            if (!this.Selected) {
                this.SelectMe();
                this.SetChildControlSelected(this);
            }
        }
        /// <summary>
        /// 清除图形数据按钮
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e) {
            // Clears only the displayed data and the counter. The logging state and the btnLog tag
            // stay as they are.
            this.CollectCount = 0;
            this.GaintAndSmallChartsClear();
        }
        private void btnExport_Click(object sender, EventArgs e) {
            if (!this.Selected) this.SelectMe();
            // Export is blocked while logging, because the data manager form would otherwise run
            // while new records are still being written.
            if (this.LogFlag) {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else {
                frmDataManager frm = new frmDataManager(this.MeterInfo.SN);
                frm.ShowDialog();
            }
        }
        #endregion
        #region Methods
        public override void SelectMe() {
            // Re-enters itself on the UI thread when called from another thread, because
            // everything below touches controls.
            if (this.InvokeRequired) {
                this.Invoke(new NoParameterDelegate(SelectMe));
                return;
            }
            // Making this the main form's selected meter and moving focus to the hidden textBox1
            // takes keyboard focus away from any other meter.
            this.MainForm.SelectedUcMeter = this;
            this.textBox1.Focus();
            this.textBox1.Select();
            this.ActiveControl = this.textBox1;
            this.ApplyChartStyle(true);
            this._Selected = true;
            // Repaints the left info panel, so pnlInfo_Paint now draws the selected gradient
            // because _Selected was set just before.
            this.PanelDeviceLeft.Refresh();
            // Makes sure one child panel is highlighted, so the main form has a value and a chart
            // host to show for this meter.
            this.SetChildControlSelectedIfNotSelectedOne();

        }
        private void ShowLargeFontPressureValue(Gauge pGauge) {
            if (this.Selected) {
                // Forwards the gauge's current reading to the large display only when this meter
                // is the selected one.
                this.OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }
        }
        public override bool LogFlagGetFunction() {
            // Logging state is kept in the btnLog tag: "1" means logging and anything else means
            // idle. The designer starts the tag at "0", and OnLogFlagChanging is the only place
            // here that writes it.
            return this.btnLog.Tag.ToString().Equals("1");
        }
        public override void OnLogFlagChanging(bool logflag) {
            if (this.InvokeRequired) {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), logflag);
                return;
            }
            this.btnLog.Tag = logflag ? "1" : "0";
            // The progress bar shows only while logging and only when a collect setting exists
            // without NoSetTestTime, that is, when the run has a fixed length.
            if (this.DataPickerInstance != null && this.DataPickerInstance.CollectSetting != null && !this.DataPickerInstance.CollectSetting.NoSetTestTime)
            {
                this.progressBarEx1.Visible = logflag;
            }
            else this.progressBarEx1.Visible=false;
          
            if (logflag) {
                this.btnLog.Image = BrareLia.Properties.Resources.ballred;
                this.progressBarEx1.Minimum = 0;
                // With logflag true, DataPickerInstance and its CollectSetting must be non-null,
                // because TotalSeconds is read here without a check.
                this.progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds;
                this.progressBarEx1.Value = 0;
            } else {

                this.btnLog.Image = BrareLia.Properties.Resources.ballgreen;
            }
        }
        public override void Log(bool startup) {
            if (this.InvokeRequired) {
                this.Invoke(new SetLogValueDelegate(Log), startup);
                return;
            }
            // Starting is refused while the gauge is not online. Stopping is always allowed, so an
            // offline meter can still be switched off.
            if ((this.MeterInfo.Status != MeterStatus.Online) && startup)
                return;
            try {
                this.Waitting = true;
                if (startup) {
                    // Starting clears all chart data and the counter through ReCollect, then
                    // resets the progress bar, start time, running sum and unit dictionary before
                    // the flag is raised.
                    this.ReCollect();
                    this.progressBarEx1.Minimum = 0;
                    this.progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                    this.progressBarEx1.Value = 0;
                    this.DataPickerInstance.StartDateTime = DateTime.Now;
                    this.MeterInfo.Sum = double.NaN;
                    this.MeterInfo.InitPressureUnitDict();
                    // The tag is still "1" here only when Log(true) is called on a meter that is
                    // already logging. In that case the measurement ID restarts at 0 before the
                    // picker logs again.
                    if (this.LogFlag) {
                        this.DataPickerInstance.MeasureID = 0;
                        this.DataPickerInstance.Log();
                    }
                }
                // LogFlag is assigned after the reset so that the new state takes effect only once
                // the charts and counters are clean.
                this.LogFlag = startup;
                if (this.LogFlag) {

                    this.DataPickerInstance.Log();
                }
            } catch (Exception ex) {
                // Exceptions are written to the log and not rethrown, so a failed start leaves the
                // flag at whatever was last assigned.
                LogWrapper.Exception(ex);
            } finally {
                this.Waitting = false;
            }
        }
        #region 实时表
        public override void SelectedSetFunction() {
            this.PanelDeviceLeft.Refresh();
        }
        public override void RefreshBasicInfo() {
            if (this.InvokeRequired) {
                this.Invoke(new RefreshBasicInfoDelegate(RefreshBasicInfo));
                return;
            }
            this.PanelDeviceLeft.Refresh();
        }
        /// <summary>
        /// Start data collection after receiving XLOG device.
        /// </summary>
        public override void Start() {
            // Starts the data picker first and only then updates selection-dependent display, so
            // the selected item reflects a running collection.
            this.DataPickerInstance.Start();
            this.SelectedItemChangedFun();
        }


        /// <summary>
        /// 清理数据
        /// </summary>
        public override void ReCollect() {
            if (this.InvokeRequired) {
                this.Invoke(new NoParameterDelegate(ReCollect));
                return;
            }
            try {
                // Resets the sample counter and clears every chart source. Exceptions are logged
                // and swallowed, and Waitting is always left false.
                this.CollectCount = 0;
                this.GaintAndSmallChartsClear();
            } catch (Exception ex) {
                LogWrapper.Exception(ex);
            } finally {
                this.Waitting = false;
            }
        }

        private System.Windows.Media.Color GetRandomColor(int iSeed = 10) {
            // A Random seeded with a fixed value returns the same sequence on each call, so a
            // given seed always gives the same colour. Initialize uses seeds 1 to 4 to get stable
            // colours per channel type.
            Random RandomNum_First = new Random(iSeed);

            int int_Red = RandomNum_First.Next(255);

            int int_Green = RandomNum_First.Next(255);

            int int_Blue = RandomNum_First.Next(255);

            int indexTry = 0;
            // Next(255) yields 0 to 254 per component. A colour whose components sum to more than
            // 450 is redrawn up to five times. For example 240+230+200=670 is redrawn, while
            // 200+100+50=350 is kept. After five retries the last draw is used even if it is still
            // light.
            while (int_Red + int_Green + int_Blue > 450 && indexTry < 5) {
                int_Red = RandomNum_First.Next(255);

                int_Green = RandomNum_First.Next(255);

                int_Blue = RandomNum_First.Next(255);

                ++indexTry;
            }

            return System.Windows.Media.Color.FromRgb((byte)int_Red, (byte)int_Green, (byte)int_Blue);
        }
        private void pnlInfo_Paint(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;
            var rect = new Rectangle(0, 0, this.PanelDeviceLeft.Width, this.PanelDeviceLeft.Height);
            if (this.Selected) {
                // A selected meter gets a vertical gradient over the whole left panel, with the
                // angle of 90 degrees running top to bottom.
                using (var brush = new LinearGradientBrush(rect,
                                                MyColors.PanelOverflowBackgroundPressed,
                                                MyColors.PanelOverflowBackgroundSelectedSouth,
                                                90f)) {
                    g.FillRectangle(brush, rect);
                }


            } else {
                // Alpha 0 makes this fill fully transparent, so an unselected meter shows whatever
                // lies behind the panel.
                using (Brush brush = new SolidBrush(Color.FromArgb(0, Color.Green))) {
                    g.FillRectangle(brush, rect);
                }

            }

            int offLineY = 0, iTemp, offSetRowPictureY, offSetColText;
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out offLineY)) {
                offLineY = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out offSetRowPictureY)) {
                offSetRowPictureY = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out offSetColText)) {
                offSetColText = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out iTemp)) {
                iTemp = 0;
            }
            string strStatus = this.MeterInfo.Status.ToString();
            // The log, settings and clear buttons follow the online state on every repaint. Upload
            // stays disabled in both branches.
            if (this.MeterInfo.Status == MeterStatus.Online) {
                btnLog.Enabled = true;
                btnSet.Enabled = true;
                btnClear.Enabled = true;
                btnUpload.Enabled = false;
                strStatus = LangService.Resources["OnlineStatus"];
            } else {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUpload.Enabled = false;
                strStatus = LangService.Resources["Offlinestatus"];
            }

        }
        /// <summary>
        /// Reversing the Controls collection gives the top-docked panels in on-screen order from
        /// top to bottom. list[0] is therefore the topmost single panel.
        /// </summary>
        private List<PCBSingleItem> GetRTCSingleControls() {
            var list = new List<PCBSingleItem>();
            foreach (var item in PanelToPutAllModule.Controls) {
                if (item is PCBSingleItem)
                    list.Add(item as PCBSingleItem);
            }
            list.Reverse();
            return list;

        }
        public List<PCBMultiItem> GetRTCMixControls() {
            var list = new List<PCBMultiItem>();
            foreach (var item in PanelToPutAllModule.Controls) {
                if (item is PCBMultiItem)
                    list.Add(item as PCBMultiItem);
            }
            return list;
        }
        private void AdjustChartShowRectangular(ChartView chart, string unit) {
            // Writes the axis title only when it differs, which avoids redundant property changes
            // on the chart on every sample.
            if (chart.LeftTitleText != unit) {
                chart.LeftTitleText = unit;
            }

        }
        private void AdjustChartShowRectangular(ChartView chart) {
        }

        private void UpdateAllGaintChartValue(PCBSingleItem control, AllElectricityData data, string unit) {
            // Picks the value for this panel from the sample by channel type. INT reads
            // ADTemperature and EXT reads EXT.PV. CH1 and CH2 read PV for PV, PV_PERCENT and
            // SWITCH items, and read SV with its own unit for anything else.
            var channelItem = control.ChartParaInistance.ChannelItem;
            switch (channelItem.ChannelType) {
                case T01ChannelType.INT:
                    if (IsValidDouble(data.ADTemperature)) {
                        UpdateGaintChartValue(control, this.SourceGaintINT, data.ADTemperature, unit, ShowText, ShowGaintChart);
                    }
                    break;
                case T01ChannelType.CH1:
                    if (channelItem.ChannelItem == ElectricityItemType.PV || channelItem.ChannelItem == ElectricityItemType.PV_PERCENT) {
                        // A missing PV is mapped to NaN, so IsValidDouble rejects it and no point
                        // is added. Invalid readings leave the gaint chart unchanged instead of
                        // plotting a gap.
                        if (IsValidDouble(data.CH1.PV.HasValue ? (double)data.CH1.PV.Value : double.NaN)) {
                            UpdateGaintChartValue(control, this.SourceGaintCH1, (double)data.CH1.PV.Value, unit, ShowText, ShowGaintChart);
                        }
                    } else if (channelItem.ChannelItem == ElectricityItemType.SWITCH) {
                        if (IsValidDouble(data.CH1.PV.HasValue ? (double)data.CH1.PV.Value : double.NaN)) {
                            // Switch channels are plotted without a unit, so the chart's axis
                            // title becomes empty.
                            UpdateGaintChartValue(control, this.SourceGaintCH1, (double)data.CH1.PV.Value, "", ShowText, ShowGaintChart);
                        }
                    } else {
                        if (IsValidDouble(data.CH1.SV.HasValue ? (double)data.CH1.SV.Value : double.NaN)) {
                            // SV items carry their own unit from the device. That unit replaces
                            // the temperature unit passed in for the chart's axis title.
                            UpdateGaintChartValue(control, this.SourceGaintCH1, (double)data.CH1.SV.Value, data.CH1.SVUnit.Display, ShowText, ShowGaintChart);
                        }
                    }
                    break;
                case T01ChannelType.CH2:
                    if (channelItem.ChannelItem == ElectricityItemType.PV || channelItem.ChannelItem == ElectricityItemType.PV_PERCENT) {
                        if (IsValidDouble(data.CH2.PV.HasValue ? (double)data.CH2.PV.Value : double.NaN)) {
                            UpdateGaintChartValue(control, this.SourceGaintCH2, (double)data.CH2.PV.Value, unit, ShowText, ShowGaintChart);
                        }
                    } else if (channelItem.ChannelItem == ElectricityItemType.SWITCH) {
                        if (IsValidDouble(data.CH2.PV.HasValue ? (double)data.CH2.PV.Value : double.NaN)) {
                            UpdateGaintChartValue(control, this.SourceGaintCH2, (double)data.CH2.PV.Value, "", ShowText, ShowGaintChart);
                        }
                    } else {
                        if (IsValidDouble(data.CH2.SV.HasValue ? (double)data.CH2.SV.Value : double.NaN)) {
                            UpdateGaintChartValue(control, this.SourceGaintCH2, (double)data.CH2.SV.Value, data.CH2.SVUnit.Display, ShowText, ShowGaintChart);
                        }
                    }
                    break;
                case T01ChannelType.EXT:
                    if (IsValidDouble(data.EXT.PV.HasValue ? (double)data.EXT.PV.Value : double.NaN)) {
                        UpdateGaintChartValue(control, this.SourceGaintEXT, (double)data.EXT.PV.Value, unit, ShowText, ShowGaintChart);
                    }
                    break;
            }
        }
        /// <summary>
        /// NaN and both infinities count as invalid. Every other double, including 0 and negative
        /// values, is accepted.
        /// </summary>
        private bool IsValidDouble(double value) {
            if (Double.IsNaN(value) || Double.IsInfinity(value)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 更新增益图数据值
        /// </summary>
        /// <param name="control">哪个多通道框内控件从外部调用</param>
        /// <param name="source">更新哪个面积图的数据</param>
        /// <param name="value">数据值</param>
        /// <param name="unit">单位</param>
        /// <param name="showText">是否显示文本</param>
        /// <param name="showGaintChart">是否更新图表</param>
        private void UpdateGaintChartValue(PCBSingleItem control, ObservableDataSource<TimeAxisLineChartPoint> source, double value, string unit = "°C", bool showText = true, bool showGaintChart = true) {
            // The axis title always follows the unit of the latest value, so a channel that
            // switches unit retitles its chart on the next sample.
            if (control.GaintChart.LeftTitleText != unit) {
                control.GaintChart.LeftTitleText = unit;
            }
            var chart = control.GaintChart;

            DateTime dt = DateTime.Now;
            // The first point of an empty source fixes the chart's time origin. Every later point
            // measures its TimeLong from that moment.
            if (source.Collection.Count == 0) { //如果是第一个日期，则永远为0
                chart.OriTime = dt;

            }
            TimeAxisLineChartPoint newPoint = new TimeAxisLineChartPoint();
            newPoint.TimeAt = dt;
            // Example: with an origin at 10:00:00, a sample taken at 10:00:05 gets TimeLong
            // 00:00:05 and the very first point gets zero.
            newPoint.TimeLong = dt - chart.OriTime;
            newPoint.YValue = value;

            // The point is added on the UI thread, because the observable collection drives a WPF
            // chart. When showGaintChart is false the collection does not grow.
            if (showGaintChart) {
                if (this.InvokeRequired) {
                    this.Invoke((MethodInvoker)(() => {
                        source.Collection.Add(newPoint);
                    }));
                } else {
                    source.Collection.Add(newPoint);
                }
            }
            // The statistics follow the point count of the source. The first point seeds average,
            // sum, max and min with its value, and later points update them.
            if (source != null && source.Collection.Count == 1) {
                control.AvgValue = control.SumValue = control.MaxValue = control.MinValue = value;
            } else if (source != null && source.Collection.Count > 1) {
                if (control.MaxValue < value) {
                    control.MaxValue = value;
                }
                if (control.MinValue > value) {
                    control.MinValue = value;
                }
                control.SumValue += value;
                // Example: values 10, 20 and 15 give max 20, min 10 and sum 45, so with three
                // points and one decimal the average is Math.Round(45/3, 1) = 15.
                control.AvgValue = Math.Round(control.SumValue / source.Collection.Count, control.ChartParaInistance.ChannelItem.Decimal);
            }
            // The big value display is refreshed only when both this panel and this meter are
            // selected and text display is on. The value is rounded to the channel's configured
            // decimals.
            if (control.IsSelected && this.Selected && showText) {
                string t = PCBSingleItem.Round(value, control.ChartParaInistance.ChannelItem.Decimal);
                this.OnShowMultiValue(t, unit, this);
            }

        }
        /// <summary>
        /// Returns the first highlighted single panel in on-screen order, or null when none is
        /// highlighted.
        /// </summary>
        public PCBSingleItem GetSelectedCommonControl() {
            PCBSingleItem control = null;
            List<PCBSingleItem> list = this.GetRTCSingleControls();
            foreach (PCBSingleItem item in list) {
                if (item.IsSelected) {
                    control = item;
                    break;
                }
            }
            return control;
        }
        /// <summary>
        /// 只由外部调用
        /// </summary>
        /// <param name="newList"></param>
        private void AddOrDeleteControlBuChannelInfos(List<PCBChannelItme> newList) {
            // The flag starts false and is raised by any add or remove below, so the reorder and
            // clear steps at the end run only when the layout actually changed.
            this.IsRecollected = false;
            // An empty panel means a first build: one single panel is created per list entry, in
            // list order, including any duplicates.
            if (this.PanelToPutAllModule.Controls.Count == 0) {

                //不存在普通的测道，则将混合通道的也不存在
                List<PCBChartPara> chartControlParas = new List<PCBChartPara>();
                for (int i = 0; i < newList.Count; i++) {
                    PCBChartPara chartControlPara = null;
                    // Each new panel's chart parameters are collected so that the mixed panel can
                    // be built from them when enough channels qualify.
                    this.AddRTCSingleControlToThis(newList[i], out chartControlPara);
                    chartControlParas.Add(chartControlPara);
                }
                //添加固定控件
                List<PCBChannelItme> fixedChannelItems = null;
                // The mixed panel appears only when at least two channels qualify in
                // IsFiexdControlsShow, and it receives only the qualifying channels' parameters.
                if (this.IsFiexdControlsShow(newList, out fixedChannelItems)) {//显示融合通道控件
                    chartControlParas = chartControlParas.Where(t => fixedChannelItems.Contains(t.ChannelItem)).ToList();
                    var mixControl = new PCBMultiItem(this, chartControlParas);
                    mixControl.Dock = System.Windows.Forms.DockStyle.Top;
                    mixControl.Height = SingleControlHeight;
                    AddEventToAllControlsClick(mixControl, label6_Click);
                    this.PanelToPutAllModule.Controls.Add(mixControl);
                    SetChildControlSelected(mixControl);
                    // Each added panel grows the container by SingleControlHeight, so the
                    // scrollable height matches the number of stacked panels.
                    this.PanelToPutAllModule.Height += SingleControlHeight;
                } else {//隐藏融合通道控件
                    // Also removes any mixed panel when fewer than two channels qualify. The
                    // container height is not reduced on this path.
                    var listPB = this.GetRTCMixControls();
                    if (listPB != null && listPB.Count > 0) {
                        for (int i = 0; i < listPB.Count; i++) {
                            this.PanelToPutAllModule.Controls.Remove(listPB[i]);
                        }
                    }
                }
                this.CollectCount = 0;
                this.IsRecollected = true;

            } else {
                // Second path: compare existing single panels with the new channel list by
                // Contains, and collect panels whose channel is no longer present.
                List<PCBSingleItem> removedList = new List<PCBSingleItem>();
                foreach (PCBSingleItem item in this.GetRTCSingleControls()) {
                    var thisItem = item;
                    if (!newList.Contains(item.ChartParaInistance.ChannelItem)) {
                        removedList.Add(thisItem);
                    }
                }
                // Removing channels sets IsRecollected, which stops logging through the setter,
                // and takes each removed channel's data out of the mixed panel if one exists.
                if (removedList.Count > 0) {
                    this.IsRecollected = true;
                    var listPB = this.GetRTCMixControls();
                    PCBMultiItem pb = null;
                    if (listPB.Count > 0)
                        pb = listPB[0];
                    foreach (PCBSingleItem item in removedList) {
                        this.PanelToPutAllModule.Controls.Remove(item);
                        // Shrinking by one SingleControlHeight per removed panel keeps the
                        // container height in step with the additions made elsewhere.
                        this.PanelToPutAllModule.Height = this.PanelToPutAllModule.Height - SingleControlHeight;

                        this.SetChildControlSelectedIfNotSelectedOne();
                        if (pb != null) {
                            // The mixed panel is only stripped of the removed channel type's zoom
                            // and gaint lines here. It is removed entirely only by the
                            // qualification check further down.
                            pb.RemoveZoomChartSource(item.ChartParaInistance.ChannelItem.ChannelType);
                            pb.RemoveGaintChartLine(item.ChartParaInistance.ChannelItem.ChannelType);
                        }
                    }
                }

                // Adds a panel for each channel in the new list that no existing panel matches by
                // Equals. Each addition also flags a recollect.
                foreach (PCBChannelItme item in newList) {
                    bool contains = false;
                    foreach (PCBSingleItem currentChannel in this.GetRTCSingleControls()) {
                        var thisCurrentChannel = currentChannel;
                        if (thisCurrentChannel.ChartParaInistance.ChannelItem.Equals(item)) {
                            contains = true;
                            break;
                        }
                    }
                    if (!contains) {
                        IsRecollected = true;
                        PCBChartPara chartControlPara = null;
                        this.AddRTCSingleControlToThis(item, out chartControlPara);


                    }
                }
                //添加固定控件
                List<PCBChannelItme> fixedChannelItems = new List<PCBChannelItme>();
                // A mixed panel is created here only when channels qualify and none exists yet. It
                // is built from the current single panels filtered to the qualifying channels.
                if (this.IsFiexdControlsShow(newList, out fixedChannelItems)) {//显示融合通道控件
                    if (!(this.GetRTCMixControls().Count > 0)) {
                        List<PCBChartPara> chartControlParas = this.GetRTCSingleControls().Select(t => t.ChartParaInistance).ToList();
                        chartControlParas = chartControlParas.Where(t => fixedChannelItems.Contains(t.ChannelItem)).ToList();
                        var mixControl = new PCBMultiItem(this, chartControlParas);
                        mixControl.Dock = System.Windows.Forms.DockStyle.Top;
                        mixControl.Height = SingleControlHeight;
                        AddEventToAllControlsClick(mixControl, label6_Click);
                        this.PanelToPutAllModule.Controls.Add(mixControl);
                        SetChildControlSelected(mixControl);
                        this.PanelToPutAllModule.Height += SingleControlHeight;
                        this.CollectCount = 0;
                        this.IsRecollected = true;
                    }
                } else {//隐藏融合通道控件
                    var listPB = this.GetRTCMixControls();
                    if (listPB != null && listPB.Count > 0) {
                        for (int i = 0; i < listPB.Count; i++) {
                            this.PanelToPutAllModule.Controls.Remove(listPB[i]);
                        }
                    }
                }
                // Any change on this path clears the counter and every chart, so old points never
                // mix with the new channel layout.
                if (this.IsRecollected) {
                    this.CollectCount = 0;
                    this.GaintAndSmallChartsClear();
                }
            }
            // After any layout change the panels are re-stacked. Each BringToFront moves a control
            // to index 0 of Controls, so after the calls the order is CH2, CH1, EXT, INT, mixed.
            // With top docking the highest index docks first, so on screen they read mixed, INT,
            // EXT, CH1, CH2 from the top.
            if (this.IsRecollected) {//表示由多变少或者有少变多的情况
                //每次显示都重新排序
                var listPB = this.GetRTCMixControls();
                if (listPB != null && listPB.Count > 0) {
                    listPB[0].BringToFront();
                }
                var listSingle = this.GetRTCSingleControls();
                var intItem = listSingle.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.INT);
                if (intItem != null) {
                    intItem.BringToFront();
                }
                var extItem = listSingle.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.EXT);
                if (extItem != null) {
                    extItem.BringToFront();
                }
                var ch1Item = listSingle.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.CH1);
                if (ch1Item != null) {
                    ch1Item.BringToFront();
                }
                var ch2Item = listSingle.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.CH2);
                if (ch2Item != null) {
                    ch2Item.BringToFront();
                }
            }

        }




        /// <summary>
        /// 添加公共通道控件
        /// </summary>
        /// <param name="item"></param>
        private void AddRTCSingleControlToThis(PCBChannelItme item, out PCBChartPara para) {
            // The created panel must be non-null, which holds only for INT, EXT, CH1 and CH2. For
            // any other channel type CreatControlByTemp returns null and reading
            // ChartParaInistance throws.
            var control = this.CreatControlByTemp(item);
            para = control.ChartParaInistance;
            control.Dock = System.Windows.Forms.DockStyle.Top;
            control.Height = SingleControlHeight;
            // Hooks the meter's click handler onto every child of the new panel, so a click inside
            // it selects the meter.
            AddEventToAllControlsClick(control, label6_Click);
            this.PanelToPutAllModule.Controls.Add(control);
            // Highlights the newly added panel, which also deselects every other single and mixed
            // panel.
            SetChildControlSelected(control);
            this.PanelToPutAllModule.Height += SingleControlHeight;
        }
        /// <summary>
        /// Builds the single panel for a channel type, passing the series, gaint source, line width
        /// and colour that belong to that type. Any other type leaves the result null.
        /// </summary>
        private PCBSingleItem CreatControlByTemp(PCBChannelItme item) {
            PCBSingleItem control = null;
            switch (item.ChannelType) {
                case T01ChannelType.INT:
                    // Every panel of the same type receives the same series and source objects.
                    // Two INT entries would therefore draw into one shared collection.
                    control = new PCBSingleItem(this, sourceChartINT, SourceGaintINT, INILineWidth, INILineColor, item);
                    break;
                case T01ChannelType.EXT:
                    control = new PCBSingleItem(this, sourceChartEXT, SourceGaintEXT, EXTLineWidth, EXTLineColor, item);
                    break;
                case T01ChannelType.CH1:
                    control = new PCBSingleItem(this, sourceChartCH1, SourceGaintCH1, CH1LineWidth, CH1LineColor, item);
                    break;
                case T01ChannelType.CH2:
                    control = new PCBSingleItem(this, sourceChartCH2, SourceGaintCH2, CH2LineWidth, CH2LineColor, item);
                    break;
            }
            return control;
        }

        //清除增益图和小图的数据
        private void GaintAndSmallChartsClear() {
            // All with a lambda that always returns true is used as a loop, so Recollect runs on
            // every single panel.
            var listSingle = this.GetRTCSingleControls();
            listSingle.All(t => {
                t.Recollect();
                return true;
            });
            var listPB = this.GetRTCMixControls();
            if (listPB.Count > 0) {
                // Only the first mixed panel has its zoom chart data cleaned. The layout code adds
                // at most one mixed panel.
                listPB[0].CleanZommChartSource();
            }
            // Clearing the four shared sources empties the gaint chart of every panel bound to
            // them. The next point added then resets each chart's time origin.
            this.SourceGaintINT.Collection.Clear();
            this.SourceGaintEXT.Collection.Clear();
            this.SourceGaintCH1.Collection.Clear();
            this.SourceGaintCH2.Collection.Clear();
        }

        /// <summary>
        /// 更新数字显示和小图的数据
        /// </summary>
        /// <param name="control"></param>
        /// <param name="data"></param>
        /// <param name="count"></param>
        /// <param name="unit"></param>
        private void UpdateCommonControlsValue(PCBSingleItem control,AllElectricityData data,int count,string unit)
        {
            // Uses the same channel-to-value mapping as UpdateAllGaintChartValue, but feeds the
            // digit display and small chart and always reaches the panel.
            var channelItem = control.ChartParaInistance.ChannelItem;
            switch (channelItem.ChannelType)
            {
                case T01ChannelType.INT:
                    if (IsValidDouble(data.ADTemperature)){
                        control.UpdateValueAndUI(data.ADTemperature, count, unit, ShowText, ShowChart);
                    }
                    else
                    {//无效值
                        // An invalid reading still calls UpdateValueAndUI, with NaN and both show
                        // flags off, so the panel receives the sample count. WrongShow then marks
                        // the value as unavailable.
                        control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                        control.WrongShow();
                    }
                    break;
                case T01ChannelType.CH1:
                    if (channelItem.ChannelItem == ElectricityItemType.PV || channelItem.ChannelItem == ElectricityItemType.PV_PERCENT)
                    {
                        if (IsValidDouble(data.CH1.PV.HasValue ? (double)data.CH1.PV.Value : double.NaN))
                        {
                            control.UpdateValueAndUI((double)data.CH1.PV.Value,count, unit, ShowText, ShowChart);
                        }
                        else
                        {//无效值
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    else if (channelItem.ChannelItem == ElectricityItemType.SWITCH)
                    {
                        if (IsValidDouble(data.CH1.PV.HasValue ? (double)data.CH1.PV.Value : double.NaN))
                        {
                            control.UpdateValueAndUI((double)data.CH1.PV.Value, count, "", ShowText, ShowChart);
                        }
                        else
                        {//无效值
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    else
                    {
                        if (IsValidDouble(data.CH1.SV.HasValue ? (double)data.CH1.SV.Value : double.NaN))
                        {
                            control.UpdateValueAndUI((double)data.CH1.SV.Value, count, data.CH1.SVUnit.Display, ShowText, ShowChart);                           
                        }
                        else
                        {//无效值
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    break;
                case T01ChannelType.CH2:
                    if (channelItem.ChannelItem == ElectricityItemType.PV || channelItem.ChannelItem == ElectricityItemType.PV_PERCENT)
                    {
                        if (IsValidDouble(data.CH2.PV.HasValue ? (double)data.CH2.PV.Value : double.NaN))
                        {
                            control.UpdateValueAndUI((double)data.CH2.PV.Value, count, unit, ShowText, ShowChart);
                            
                        }
                        else
                        {//无效值
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    else if (channelItem.ChannelItem == ElectricityItemType.SWITCH)
                    {
                        if (IsValidDouble(data.CH2.PV.HasValue ? (double)data.CH2.PV.Value : double.NaN))
                        {
                            control.UpdateValueAndUI((double)data.CH2.PV.Value, count,"", ShowText, ShowChart);
                            
                        }
                        else
                        {//无效值
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    else
                    {
                        if (IsValidDouble(data.CH2.SV.HasValue ? (double)data.CH2.SV.Value : double.NaN))
                        {
                            control.UpdateValueAndUI((double)data.CH2.SV.Value, count, data.CH2.SVUnit.Display, ShowText, ShowChart);
                        }
                        else
                        {//无效值
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    break;
                case T01ChannelType.EXT:
                    if (IsValidDouble(data.EXT.PV.HasValue ? (double)data.EXT.PV.Value : double.NaN))
                    {
                        control.UpdateValueAndUI((double)data.EXT.PV.Value,count, unit, ShowText, ShowChart);
                    }
                    else
                    {//无效值
                        control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                        control.WrongShow();
                    }
                    break;
            }
        }
        private void UpdateFixedControlsValue(PCBMultiItem control, PCBChannelItme ChannelItem, AllElectricityData data, int count, string unit,out bool IsOK) {
            // IsOK starts true and becomes false only when the channel's reading is invalid. In
            // that case the mixed panel receives no update for this channel.
            IsOK = true;
            var channelItem = ChannelItem;
            switch (channelItem.ChannelType) {
                case T01ChannelType.INT:
                    if (IsValidDouble(data.ADTemperature)) {
                        control.UpdateValueAndUI(data.ADTemperature, count, ChannelItem, ShowChart, unit);
                    } else {
                        IsOK = false;
                    }
                    break;
                case T01ChannelType.CH1:
                    if (channelItem.ChannelItem == ElectricityItemType.PV || channelItem.ChannelItem == ElectricityItemType.PV_PERCENT) {
                        if (IsValidDouble(data.CH1.PV.HasValue ? (double)data.CH1.PV.Value : double.NaN)) {
                            control.UpdateValueAndUI((double)data.CH1.PV.Value, count, ChannelItem, ShowChart, unit);
                        } else {
                            IsOK = false;
                        }
                    } else if (channelItem.ChannelItem == ElectricityItemType.SWITCH) {
                        if (IsValidDouble(data.CH1.PV.HasValue ? (double)data.CH1.PV.Value : double.NaN)) {
                            control.UpdateValueAndUI((double)data.CH1.PV.Value, count, ChannelItem, ShowChart, "");
                        } else {
                            IsOK = false;
                        }
                    } else {
                        if (IsValidDouble(data.CH1.SV.HasValue ? (double)data.CH1.SV.Value : double.NaN)) {
                            control.UpdateValueAndUI((double)data.CH1.SV.Value, count, ChannelItem, ShowChart, data.CH1.SVUnit.Display);
                        } else {
                            IsOK = false;
                        }
                    }
                    break;
                case T01ChannelType.CH2:
                    if (channelItem.ChannelItem == ElectricityItemType.PV || channelItem.ChannelItem == ElectricityItemType.PV_PERCENT) {
                        if (IsValidDouble(data.CH2.PV.HasValue ? (double)data.CH2.PV.Value : double.NaN)) {
                            control.UpdateValueAndUI((double)data.CH2.PV.Value, count, ChannelItem, ShowChart, unit);

                        } else {
                            IsOK = false;
                        }
                    } else if (channelItem.ChannelItem == ElectricityItemType.SWITCH) {
                        if (IsValidDouble(data.CH2.PV.HasValue ? (double)data.CH2.PV.Value : double.NaN)) {
                            control.UpdateValueAndUI((double)data.CH2.PV.Value, count, ChannelItem, ShowChart, "");

                        } else {
                            IsOK = false;
                        }
                    } else {
                        if (IsValidDouble(data.CH2.SV.HasValue ? (double)data.CH2.SV.Value : double.NaN)) {
                            control.UpdateValueAndUI((double)data.CH2.SV.Value, count, ChannelItem, ShowChart, data.CH2.SVUnit.Display);
                        } else {
                            IsOK = false;
                        }
                    }
                    break;
                case T01ChannelType.EXT:
                    if (IsValidDouble(data.EXT.PV.HasValue ? (double)data.EXT.PV.Value : double.NaN)) {
                        control.UpdateValueAndUI((double)data.EXT.PV.Value, count, ChannelItem, ShowChart, unit);
                    } else {
                        IsOK = false;
                    }
                    break;
            }
        }
        /// <summary>
        /// 初始化图形和数据源。
        /// </summary>
        private void Initialize() {
            // Creates the four shared point sources before the colours and series.
            // CreatControlByTemp later hands these exact instances to each panel.
            this.DataPicker = new SingleDataPickerBase();
            SourceGaintINT = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintEXT = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintCH1 = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintCH2 = new ObservableDataSource<TimeAxisLineChartPoint>();

            // Fixed seeds make each channel type get the same colour on every start and on every
            // meter.
            INILineColor = GetRandomColor(1);
            EXTLineColor = GetRandomColor(2);
            CH1LineColor = GetRandomColor(3);
            CH2LineColor = GetRandomColor(4);

            // The series use the WPF colours converted to opaque System.Drawing colours with the
            // same RGB, so the small charts and the gaint charts draw each channel in one colour.
            sourceChartINT = InitilizeSeries("INT", INILineColor);
            sourceChartEXT = InitilizeSeries("EXT", EXTLineColor);
            sourceChartCH1 = InitilizeSeries("CH1", CH1LineColor);
            sourceChartCH2 = InitilizeSeries("CH2", CH2LineColor);

            btnUpload.Enabled = false;
            // Attaches label6_Click to every control created by InitializeComponent, so a click
            // anywhere on the meter selects it.
            AddEventToAllControlsClick(this, label6_Click);
        }
        private Series InitilizeSeries(string name, System.Windows.Media.Color color) {
            Series series = new Series(name);
            series.ChartType = SeriesChartType.Line;
            series.BorderWidth = 1;
            // FromArgb with three components gives an opaque colour. The alpha of the WPF colour
            // is not carried over.
            series.Color = System.Drawing.Color.FromArgb(color.R, color.G, color.B);
            series.XValueType = ChartValueType.Double;
            return series;
        }
        /// <summary>
        /// Recursively subscribes K to the Click event of every descendant but not of the root
        /// control itself. Calling this twice on the same tree subscribes the handler twice.
        /// </summary>
        public static void AddEventToAllControlsClick(Control control, EventHandler K) {
            if (control.Controls != null && control.Controls.Count > 0) {
                foreach (Control item in control.Controls) {
                    item.Click += K;
                    AddEventToAllControlsClick(item, K);
                }
            }
        }
        private void AddLineIfNotExist(ChartView chart, ObservableDataSource<TimeAxisLineChartPoint> pointSource, System.Windows.Media.Color lineColor, double lineThickness, string description) {
            // Adds the line only when no line with this name exists. The source is emptied before
            // the line is added, so earlier points are discarded.
            if (!chart.Lines.Exists(t => t.Name.Equals(description))) {
                pointSource.Collection.Clear();
                chart.AddLineGraph(pointSource, lineColor, lineThickness, description);
            }
        }
        private void DeleteLineIfExist(ChartView chart, string lineName) {
            if (chart.Lines.Exists(t => t.Name.Equals(lineName))) {
                chart.Lines.Remove(lineName);
            }
        }
        private void DeleAllLine(ChartView chart) {
            chart.Lines.Clear();
        }
        /// <summary>
        /// Starts operations to change the unit display of the gauge. 
        /// </summary>
        private void OpenSettingsForm(int defaultSelectedTabPage) {
            if (!this.Selected) this.SelectMe();
            frmCollectSetting frm = new frmCollectSetting(this.MeterInfo);
            frm.SelectedTabPage = defaultSelectedTabPage;
            // After OK, changed intervals during logging trigger a full ReCollect. Any other
            // accepted change only reapplies the chart style.
            if (frm.ShowDialog() == DialogResult.OK) {
                if (frm.ModifiedIntervals && this.LogFlag) {
                    this.ReCollect();
                } else {
                    this.ApplyChartStyle(true);
                }
            }
        }
        public void RemoveDevice(string serialNumber) {
            // Passes the serial number together with this gauge's port name to the removal
            // handler.
            this.OnRemoveFun(serialNumber, this.MeterInfo.PortName);
        }
        public void UpdateChannelItemListUI(string thisUnitT, AllElectricityData allData, double timeValue, List<PCBChannelItme> newChannelList, bool showText, bool showChart, bool showGaint, bool isNeedLog) {
            // The display flags are stored before any update, so the update methods called below
            // read the new settings for this same sample.
            this.ShowText = showText;
            this.ShowChart = showChart;
            this.ShowGaintChart = showGaint;
            this.IsNeedLog = isNeedLog;
            // Layout changes run on the UI thread, because they add, remove and reorder child
            // controls.
            if (this.InvokeRequired) {
                this.Invoke((MethodInvoker)(() => {
                    AddOrDeleteControlBuChannelInfos(newChannelList);
                }));
            } else {
                AddOrDeleteControlBuChannelInfos(newChannelList);
            }
            if (this.InvokeRequired) {
                this.Invoke((MethodInvoker)(() => {
                    SetChildControlSelectedIfNotSelectedOne();
                }));
            } else {
                SetChildControlSelectedIfNotSelectedOne();
            }

            // A change of temperature unit makes the old points incomparable. The counter and
            // every chart are reset, and the log button returns to idle.
            if (!thisUnitT.Equals(CurrentTUnit))//温度单位切换了
            {
                CurrentTUnit = thisUnitT;
                CollectCount = 0;
                if (this.InvokeRequired) {
                    this.Invoke((MethodInvoker)(() => {
                        GaintAndSmallChartsClear();
                    }));
                } else {
                    GaintAndSmallChartsClear();
                }
                if (LogFlag) {
                    OnLogFlagChanging(false);
                }
            }
            if (this.InvokeRequired) {
                this.Invoke((MethodInvoker)(() => {
                    // Pushes this sample into every panel after the layout and unit handling, so
                    // values always land in panels that match the current channel list.
                    UpdateSmallAndGainthartValue(allData, thisUnitT);
                }));
            } else {
                UpdateSmallAndGainthartValue(allData, thisUnitT);
            }

            // Counted after the update, so the first sample after a reset is delivered with count
            // 0.
            this.CollectCount++;
            //添加进度条
            if (this.LogFlag && this.DataPicker != null && this.DataPicker.CollectSetting != null && !this.DataPicker.CollectSetting.NoSetTestTime) {
                // The progress bar receives the elapsed time rounded to whole units and is set
                // only when the value lies within its Minimum and Maximum. Out-of-range values
                // also skip the tooltip.
                int value = (int)Math.Round(timeValue, 0);
                if (value >= this.progressBarEx1.Minimum && value <= this.progressBarEx1.Maximum) {
                    if (this.InvokeRequired) {
                        this.Invoke((MethodInvoker)(() => {
                            this.progressBarEx1.Value = value;
                        }));
                    } else {
                        this.progressBarEx1.Value = value;
                    }

                    // Example: timeValue 3725.6 gives 3726 for the bar, while the tooltip
                    // truncates to 3725 seconds, that is 1 hour, 2 minutes and 5 seconds, shown as
                    // 00:01:02:05.
                    int timeLong = (int)timeValue;
                    int tempH = timeLong / 3600;
                    int tempM = (timeLong - tempH * 3600) / 60;
                    int tempS = timeLong - tempH * 3600 - tempM * 60;
                    // The first tooltip line shows the configured total length as
                    // days:hours:minutes:00, each padded to two digits.
                    string tip = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], this.DataPicker.CollectSetting.TotalDays, this.DataPicker.CollectSetting.TotalHours, this.DataPicker.CollectSetting.TotalMinutes));
                    tip += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], tempH, tempM, tempS);

                    if (this.InvokeRequired) {
                        this.Invoke((MethodInvoker)(() => {
                            this.toolTip1.SetToolTip(this.progressBarEx1, tip);
                        }));
                    } else {
                        this.toolTip1.SetToolTip(this.progressBarEx1, tip);
                    }
                }
            }
            // Processes pending window messages so the UI stays responsive while samples arrive in
            // a loop.
            Application.DoEvents();
        }
        /// <summary>
        /// Marks every single panel as having no value. The mixed panels are left untouched.
        /// </summary>
        public void SetNoValueShow() {
            if (this.InvokeRequired) {
                this.Invoke((MethodInvoker)(() => {
                    List<PCBSingleItem> list = this.GetRTCSingleControls();
                    foreach (PCBSingleItem item in list) {
                        item.WrongShow();
                    }
                }));
            } else {
                List<PCBSingleItem> list = this.GetRTCSingleControls();
                foreach (PCBSingleItem item in list) {
                    item.WrongShow();
                }
            }
        }
        public void SetOnOfflineShow(bool IsOnline) {
            if (this.InvokeRequired) {
                this.Invoke((MethodInvoker)(() => {
                    if (IsOnline) {
                        if (!this.Enabled) {
                            this.Enabled = true;
                        }
                    } else {
                        
                        // When logging is on and stopping on disconnect is not checked, the
                        // logging state is re-applied, which also resets the progress bar to 0.
                        // Otherwise the log button returns to idle.
                        if (LogFlag && !IsCheckStopLogOffline) { //没有勾选离线时停止采集
                            OnLogFlagChanging(true);
                        }
                        else
                        {
                            OnLogFlagChanging(false);
                        }
                        if (this.Enabled) {
                            this.Enabled = false;
                        }
                    }

                }));
            } else {
                if (IsOnline) {
                    if (!this.Enabled) {
                        this.Enabled = true;
                    }
                } else {
                    if (LogFlag && !IsCheckStopLogOffline) { //没有勾选离线时停止采集
                        OnLogFlagChanging(true);
                    }
                    else
                    {
                        OnLogFlagChanging(false);
                    }
                    if (this.Enabled) {
                        this.Enabled = false;
                    }
                }
            }
        }
        public void UpdateChannelItemListUIXX(double timeValue, List<PCBChannelItme> newChannelList, string thisUnitT, AllElectricityData allData) {
            // Removes the CH1 and CH2 entries whose item type is NONE from the caller's own list
            // before building panels. The list passed in is changed by this call.
            var temps = newChannelList.Where(t => t.ChannelItem == ElectricityItemType.NONE
                && (t.ChannelType == T01ChannelType.CH1 || t.ChannelType == T01ChannelType.CH2)).ToList();
            foreach (var item1 in temps) {
                newChannelList.Remove(item1);
            }
            if (this.InvokeRequired) {
                this.Invoke((MethodInvoker)(() => {
                    AddOrDeleteControlBuChannelInfos(newChannelList);
                }));
            } else {
                AddOrDeleteControlBuChannelInfos(newChannelList);
            }
            if (this.InvokeRequired) {
                this.Invoke((MethodInvoker)(() => {
                    SetChildControlSelectedIfNotSelectedOne();
                }));
            } else {
                SetChildControlSelectedIfNotSelectedOne();
            }

            if (!thisUnitT.Equals(CurrentTUnit))//温度单位切换了
            {
                CurrentTUnit = thisUnitT;
                CollectCount = 0;
                if (this.InvokeRequired) {
                    this.Invoke((MethodInvoker)(() => {
                        GaintAndSmallChartsClear();
                    }));
                } else {
                    GaintAndSmallChartsClear();
                }
            }
            // Unlike UpdateChannelItemListUI, this variant leaves the display flags and the
            // logging state untouched when the unit changes.
            if (this.InvokeRequired) {
                    this.Invoke((MethodInvoker)(() => {
                        UpdateSmallAndGainthartValue(allData, thisUnitT);
                    }));
                } else {
                    UpdateSmallAndGainthartValue(allData, thisUnitT);
                }

            this.CollectCount++;
            //添加进度条
            if (this.LogFlag && this.DataPicker != null && this.DataPicker.CollectSetting != null&& !this.DataPicker.CollectSetting.NoSetTestTime) {
                int value = (int)Math.Round(timeValue, 0);
                // Returns early when the elapsed time is outside the bar's range, skipping both
                // the bar and the tooltip. The counter has already been incremented by then.
                if (value < this.progressBarEx1.Minimum || value > this.progressBarEx1.Maximum)
                    return;
                this.progressBarEx1.Value = value;

                int timeLong = (int)timeValue;
                int tempH = timeLong / 3600;
                int tempM = (timeLong - tempH * 3600) / 60;
                int tempS = timeLong - tempH * 3600 - tempM * 60;
                string tip = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], this.DataPicker.CollectSetting.TotalDays, this.DataPicker.CollectSetting.TotalHours, this.DataPicker.CollectSetting.TotalMinutes));
                tip += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], tempH, tempM, tempS);
                this.toolTip1.SetToolTip(this.progressBarEx1, tip);
            }
        }

        /// <summary>
        /// Lists each single panel marked for recording, in Controls order. Each entry carries the
        /// channel item, the panel's refreshed ID, its unit and the RGB components of its gaint
        /// line colour.
        /// </summary>
        public List<Tuple<PCBChannelItme, string, string, int, int, int>> GetChannelItemWithIDIDic() {
            List<Tuple<PCBChannelItme, string, string, int, int, int>> list = new List<Tuple<PCBChannelItme, string, string, int, int, int>>();
            foreach (var item in this.PanelToPutAllModule.Controls) {
                if (item is PCBSingleItem && (item as PCBSingleItem).IsSelectedToRecord) {
                    (item as PCBSingleItem).UpdateID();
                    list.Add(new Tuple<PCBChannelItme, string, string, int, int, int>((item as PCBSingleItem).ChartParaInistance.ChannelItem, (item as PCBSingleItem).ID
                        , (item as PCBSingleItem).Unit,(int)(item as PCBSingleItem).ChartParaInistance.GaintChartLineColor.R,
                        (int)(item as PCBSingleItem).ChartParaInistance.GaintChartLineColor.G, (int)(item as PCBSingleItem).ChartParaInistance.GaintChartLineColor.B));
                }
            }
            return list;
            
        }
        /// <summary>
        /// 读数云板测道状态是否可以完全读取
        /// </summary>
        /// <param name="newChannelList"></param>
        /// <param name="tUnit"></param>
        /// <returns></returns>
        public bool IsCanGetValidChannelInfo(out List<PCBChannelItme> newChannelList,out string tUnit) {
            // The outputs are initialised so that callers always get a non-null list and an empty
            // unit when the helper fails before assigning them.
            tUnit = string.Empty;
            newChannelList = new List<PCBChannelItme>();
            try {
                if (!this.Helper.GetAllOnlineChannels(out newChannelList, out tUnit)) {
                    return false;
                }
                //去掉无效的开关类型
                var temps = newChannelList.Where(t => t.ChannelItem == ElectricityItemType.NONE
                 && (t.ChannelType == T01ChannelType.CH1 || t.ChannelType == T01ChannelType.CH2)).ToList();
                // CH1 and CH2 entries with item type NONE are dropped, as in
                // UpdateChannelItemListUIXX, because they produce no value to show.
                foreach (var item1 in temps) {
                    newChannelList.Remove(item1);
                }
                // A list left empty after filtering counts as failure, so callers never build a
                // meter with no channels.
                if (newChannelList.Count == 0) {
                    return false;
                }
                return true;
            } catch (Exception ex) {
                LogWrapper.Debug(ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 读取 AllData 是否可以完全读取
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool IsCanGetAllChnnelsData(out AllElectricityData result) {
            // Returns the helper's success flag directly. Any exception is written to the debug
            // log and reported as false.
            result = new AllElectricityData();
            try {
                return this.Helper.GetAllChannelsData(out result);
            } catch (Exception ex) {
                LogWrapper.Debug(ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 读取T U单位
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool IsCanGetUnit(out string result) {
            // The °C default survives only if the helper throws before assigning the out value. On
            // a normal return the helper's value replaces it.
            result = "°C";
            try {
                return this.Helper.GetTUnit(out result);
            } catch (Exception ex) {
                LogWrapper.Debug(ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 判断当前界面是否满足当前设置的测道来显示数据
        /// </summary>
        /// <param name="newList"></param>
        /// <returns></returns>
        public bool IsNeedChangeControlToRecollect(List<PCBChannelItme> newList) {
            // An empty panel returns false, because that first-build case is handled by
            // AddOrDeleteControlBuChannelInfos and needs no recollect.
            if (this.PanelToPutAllModule.Controls.Count == 0) {
                return false;
            }
            List<PCBSingleItem> removedList = new List<PCBSingleItem>();
            foreach (PCBSingleItem item in this.GetRTCSingleControls()) {
                var thisItem = item;
                if (!newList.Contains(item.ChartParaInistance.ChannelItem)) {
                    removedList.Add(thisItem);
                }
            }
            // Uses the same comparisons as AddOrDeleteControlBuChannelInfos but changes nothing:
            // any removed or missing channel returns true at once.
            if (removedList.Count > 0) {
                return true;
            }
            foreach (PCBChannelItme item in newList) {
                bool contains = false;
                foreach (PCBSingleItem currentChannel in this.GetRTCSingleControls()) {
                    var thisCurrentChannel = currentChannel;
                    if (thisCurrentChannel.ChartParaInistance.ChannelItem.Equals(item)) {
                        contains = true;
                        break;
                    }
                }
                if (!contains) {
                    return true;
                }
            }
            //添加固定控件
            List<PCBChannelItme> fixedChannelItems = new List<PCBChannelItme>();
            // A mixed panel that should exist but does not also requires a rebuild. An existing
            // mixed panel that no longer qualifies does not trigger one here.
            if (this.IsFiexdControlsShow(newList, out fixedChannelItems)) {//显示融合通道控件
                if (!(this.GetRTCMixControls().Count > 0)) {
                    return true;
                }
            }
            return false;
        }

        private void UpdateSmallAndGainthartValue(AllElectricityData allData, string unit) {
            // For each non-Mix single panel, the sample updates the digits, the small chart and
            // the gaint chart. The same channel's value is then fed to every mixed panel.
            foreach (PCBSingleItem item in this.GetRTCSingleControls()) {
                var thisItem = item;
                if (thisItem.ChartParaInistance.ChannelItem.ChannelType != T01ChannelType.Mix) {
                    this.UpdateCommonControlsValue(thisItem, allData, CollectCount, unit);
                    this.UpdateAllGaintChartValue(thisItem, allData, unit);
                    this.AdjustChartShowRectangular(thisItem.GaintChart);
                    foreach (PCBMultiItem multiItem in GetRTCMixControls()) {
                        var thisMultiItem = multiItem;
                        bool IsOK = true;
                        this.UpdateFixedControlsValue(thisMultiItem, thisItem.ChartParaInistance.ChannelItem, allData, CollectCount, unit,out IsOK);
                    }
                }
            }
            // After all channels are fed, each mixed panel rescales its small chart and retitles
            // its gaint chart, but only when the matching display option is on.
            foreach (PCBMultiItem multiItem in GetRTCMixControls()) {
                var thisMultiItem = multiItem;
                if (ShowChart) {
                    thisMultiItem.AdjustChartDisplay();
                }
                if (ShowGaintChart) {
                    this.AdjustChartShowRectangular(thisMultiItem.GaintChart, unit);
                }
            }
        }
        /// <summary>
        /// 固定控件是否会在显示
        /// </summary>
        /// <param name="list"></param>
        /// <param name="fixedChannelItems"></param>
        /// <returns></returns>
        private bool IsFiexdControlsShow(List<PCBChannelItme> list, out List<PCBChannelItme> fixedChannelItems) {
            // INT and EXT always qualify. CH1 and CH2 qualify only for PV or PV_PERCENT items, so
            // switch and SV channels never appear in the mixed panel.
            fixedChannelItems = new List<PCBChannelItme>();
            foreach (var item in list) {
                switch (item.ChannelType) {
                    case T01ChannelType.INT:
                        fixedChannelItems.Add(item);
                        break;
                    case T01ChannelType.EXT:
                        fixedChannelItems.Add(item);
                        break;
                    case T01ChannelType.CH1:
                        if (item.ChannelItem == ElectricityItemType.PV_PERCENT || item.ChannelItem == ElectricityItemType.PV) {
                            fixedChannelItems.Add(item);
                        }
                        break;
                    case T01ChannelType.CH2:
                        if (item.ChannelItem == ElectricityItemType.PV_PERCENT || item.ChannelItem == ElectricityItemType.PV) {
                            fixedChannelItems.Add(item);
                        }
                        break;
                }
            }
            // More than one qualifying channel is required. For example INT with EXT gives two and
            // returns true, while INT with a CH1 switch gives one and returns false.
            return fixedChannelItems.Count > 1;
        }
        /// <summary>
        /// 判断当前是否存在固定不可删除的控件
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private bool IsFixedControlExist(out PCBMultiItem  control) {
            // Returns the first mixed panel in Controls order and true, or null and false when
            // there is none.
            control = null;
            bool found = false;
            foreach (var item in this.PanelToPutAllModule.Controls) {
                if (item is PCBMultiItem ) {
                    found = true;
                    control = item as PCBMultiItem;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// 这里是当外部调用的
        /// </summary>
        /// <param name="control"></param>
        public void SetChildControlSelected(UcMeterBase control) {
            // Passing the meter itself only refreshes selection-dependent display. Single and
            // mixed panels change which child is highlighted.
            if (control is PCBMeter) {
                this.SelectedItemChangedFun();
            }
            else if (control is PCBSingleItem) {
                var list = this.GetRTCSingleControls();
                if (list != null && list.Count > 0) {
                    foreach (var item in list) {
                        // Every single panel is visited without stopping at the match, because
                        // each non-matching panel must receive NoSelectedFormEffect in the same
                        // pass.
                        if (item.ChartParaInistance.ChannelItem == (control as PCBSingleItem).ChartParaInistance.ChannelItem) {
                            if (!(control as PCBSingleItem).IsSelected) {
                                item.SelectedFormEffect();
                                this.ExposedHost = item.GaintCahrtHost;
                                this.SelectedItemChangedFun();
                                //重新显示大值
                                string t = PCBSingleItem.Round((control as PCBSingleItem).Value, (control as PCBSingleItem).ChartParaInistance.ChannelItem.Decimal);
                                this.OnShowMultiValue(t, (control as PCBSingleItem).Unit, this);
                            }
                            //这里不适用break
                        } else {
                            item.NoSelectedFormEffect();
                        }
                    }
                }
                // Selecting a single panel always clears the highlight of every mixed panel, so at
                // most one kind of child is highlighted.
                this.GetRTCMixControls().All(t => {
                    t.NoSelectedFormEffect();
                    return true;
                });
            } else if (control is PCBMultiItem) {
                // Clicking an already highlighted mixed panel changes nothing. Otherwise all
                // single panels are cleared and the mixed panel's chart host becomes the exposed
                // one.
                if (!(control as PCBMultiItem).IsSelected) {
                    this.GetRTCSingleControls().All(t => {
                        t.NoSelectedFormEffect();
                        return true;
                    });
                    (control as PCBMultiItem).SelectedFormEffect();
                    this.ExposedHost = (control as PCBMultiItem).GaintCahrtHost;
                    this.SelectedItemChangedFun();
                }
            }
            // Repaints the left info panel, so its background matches the current selection state.
            this.PanelDeviceLeft.Refresh();
        }
        public void SetChildControlSelectedIfNotSelectedOne() {
            bool selected = false;
            // Every control in the container is cast to UcMeterBase. Adding any other control type
            // there would throw here.
            foreach (UcMeterBase item in this.PanelToPutAllModule.Controls) {
                if (item is PCBSingleItem) {
                    if ((item as PCBSingleItem).IsSelected) {
                        selected = true;
                        break;
                    }
                }
                else if (item is PCBMultiItem) {
                    if ((item as PCBMultiItem).IsSelected) {
                        selected = true;
                        break;
                    }
                }
            }
            // When no child is highlighted, the topmost single panel is chosen, and its gaint
            // chart host becomes the exposed one. A container with only a mixed panel stays
            // without a selection.
            if (!selected) {
                var list = this.GetRTCSingleControls();
                if (list.Count > 0) {
                    list[0].SelectedFormEffect();
                    this.ExposedHost = list[0].GaintCahrtHost;
                    this.SelectedItemChangedFun();
                }
            }
        }
        #endregion
        #endregion
    }
}
