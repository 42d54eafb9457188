/*
 * Shows one gauge's live readings in a WinForms control made of three parts: an info panel with
 * text and toolbar buttons, a small pressure chart (realCurve), and two large WPF charts for
 * pressure and temperature hosted in ElementHosts. The constructor attaches a device profile to
 * the gauge, links the gauge and a data picker to this control, builds all the charts, and then
 * fits the pressure label into the panel. Samples arrive through UpdateUI, which moves to the UI
 * thread and checks the alarm limits to drive the blink timer and beep. It then updates the
 * labels, adds a point to the small chart, and either feeds the large charts or queues the sample
 * while paused. Log and ReCollect reset the curves and the progress bar while Waitting is set, so
 * UpdateUI drops any sample that arrives during a reset. The logging state is kept as the btnLog
 * Tag string, and pnlInfo_Paint recomputes which buttons are enabled on every repaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.DynamicDataDisplay.Controls.Points;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using SPACommon;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.Forms;

namespace BrareLia.Module {
    /// <summary>
    /// Members such as MeterInfo, DataPicker, MainForm, LogFlag, Selected, AlarmUp, AlarmDown and
    /// the delegate types come from SingleUcMeterBase; this class overrides its start, logging,
    /// recollect, selection and refresh hooks.
    /// </summary>
    public class UcMeterDPG : SingleUcMeterBase {
        private Panel pnlInfo;
        /// <summary>
        /// Receives keyboard focus in SelectMe; a click on it only selects the meter.
        /// </summary>
        private TextBox textBox1;
        private Label lblPressure;
        /// <summary>
        /// Small chart whose "Pressure" series plots each reading against its sample count; its X
        /// maximum grows in steps of 10 as samples arrive.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.MyChart realCurve;
        private Controls.ExButton btnClear;
        private Controls.ExButton btnExport;
        private Controls.ExButton btnSet;
        private Controls.ExButton btnUnit;
        private Label lblTemperature;
        private Controls.ExButton btnUpload;
        private ToolTip toolTip2;
        /// <summary>
        /// Its Tag holds the logging state as a string: "0" from the designer, then rewritten by
        /// OnLogFlagChanging and read back by LogFlagGetFunction.
        /// </summary>
        private Controls.ExButton btnLog;
        private Label lbl760Module;
        /// <summary>
        /// Shows recording progress; Log, ReCollect, OnLogFlagChanging and ApplyChartStyle set its
        /// range, and AddChartValue moves its value.
        /// </summary>
        private Controls.ProgressBarEx progressBarEx1;
        private Controls.PlainBackgroundPainter plainBackgroundPainter1;
        private Controls.PlainBorderPainter plainBorderPainter1;
        private Controls.PlainProgressPainter plainProgressPainter1;
        private ToolTip toolTip1;
        /// <summary>
        /// Started and stopped by UpdateUI as the limits are crossed; its Tick event is wired to
        /// timer1_Tick, which swaps the pressure label colour.
        /// </summary>
        private Timer timerTwinkle;
        /// <summary>
        /// Started and stopped together with the looping beep in SetSmallChatFontRedShow and
        /// ReCoverSmallChatFontShow.
        /// </summary>
        private Timer timer1;
        /// <summary>
        /// Shows the gauge name from the profile file; the name is rewritten on each panel paint
        /// and after the name editor closes with OK.
        /// </summary>
        private LinkLabel linkLabelName;
        /// <summary>
        /// Toggles IsPause through exButton2_Click.
        /// </summary>
        private Controls.ExButton BtnPause;
        /// <summary>
        /// Toggles IsLeakTest, which decides which dialog Log shows when starting.
        /// </summary>
        private Controls.ExButton btnLeak;
        private IContainer components = null;
        /// <summary>
        /// While true, UpdateUI skips the label updates and queues samples for the large charts in
        /// PauseCollection; the small chart keeps receiving points.
        /// </summary>
        private bool IsPause = false;
        /// <summary>
        /// InitAbbrChartXScale overwrites this with RealCurveTimeSpan, and the constructor already
        /// calls it through InitCurve, so 9.8 holds only until then.
        /// </summary>
        public double RemoveOldestValueTimespan { get; set;} = 9.8;
        /// <summary>
        /// Initial X maximum of realCurve, counted in samples.
        /// </summary>
        public double RealCurveTimeSpan { get; set; } = 10;
        /// <summary>
        /// Pixel offsets added to the fixed rows of the pressure label (127), the button row (157)
        /// and the temperature label (117) whenever those rows are set.
        /// </summary>
        private int lblPressureTop = -1;
        private int btnTop = 0;
        private int lblTemperatureTop = -8;
        /// <summary>
        /// Toggled by the leak button; when true, Log shows the leak settings dialog instead of the
        /// record name editor.
        /// </summary>
        public bool IsLeakTest { get; set; } = false;
        #region realData
        #region Source
        //realDataSource
        //源数据设置
        public ObservableDataSource<TimeAxisLineChartPoint> SourcePressure { get; set; }

        /// <summary>
        /// Created in InitCurve; AddChartValue appends one point per sample to this source and to
        /// SourcePressure, and ClearCurve empties both.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> SourceTemperature { get; set; }
        #endregion
        /// <summary>
        /// Set by the Load handler; until then RefreshBasicInfo ignores all repaint requests.
        /// </summary>
        private bool _IsLoad = false;
        /// <summary>
        /// Starting font of the pressure label, applied in the constructor before the fit loop and
        /// again by ReCollect.
        /// </summary>
        private Font MaxPressureFont = new Font("Calibri", 18, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font MiddlePressureFont = new Font("Calibri", 14, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font MinPressureFont = new Font("Calibri", 10.5f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// Used only to draw the scaled marker in pnlInfo_Paint.
        /// </summary>
        private Font ScaledFont = new Font("Calibri", 10.5f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// Tracked by ShowScaledMarker, so the panel repaints only when the scaled state changes.
        /// </summary>
        private bool Scaled { get; set; } = false;

        #endregion

        #region 鼠标移动

        //鼠标位置记录
        int moveStartX = 0;
        /// <summary>
        /// Together with moveStartX, holds the pointer position of the last mouse down;
        /// UcMeter_MouseMove measures drag distance from this point.
        /// </summary>
        int moveStartY = 0;
        //鼠标抬起按下初值记录。
        bool isDragging = false;
        /// <summary>
        /// Compared with the squared pointer distance rather than the distance itself; a value of 0
        /// or less turns dragging off.
        /// </summary>
        private int radius = 40;
        #endregion

        #region 告警变量集
        /// <summary>
        /// Points of the upper alarm line on the large pressure chart; InitCurve adds this source
        /// as a line graph, and SetAlarmLine fills or clears it.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        /// <summary>
        /// Lower-limit counterpart of the upper alarm line source, with the same life cycle.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        /// <summary>
        /// Flips on every timer1_Tick call; when true, the next tick paints the alarm colour.
        /// </summary>
        public bool flashPara = false;
        #endregion

        #region 继续记录
        public bool IsRecollect { get; set; } = false;
        /// <summary>
        /// Raised by Log and ReCollect while the curves reset and lowered in their finally blocks;
        /// UpdateUI returns at once while it is set.
        /// </summary>
        public bool Waitting { get; set; } = false;
        /// <summary>
        /// Each entry holds a sample's count, elapsed time and gauge; UpdateUI replays the entries
        /// in order on resume, and ReCollect discards them.
        /// </summary>
        public List<Tuple<int, double, Gauge>> PauseCollection { get; set; } = new List<Tuple<int, double, Gauge>>();
        #endregion
        #region property
        /// <summary>
        /// Read by InitCurve and converted channel by channel into a WPF colour for the large
        /// pressure line.
        /// </summary>
        public Color PressureColor { get; set; } = Color.Red;
        public Color TemperatureColor { get; set; } = Color.Blue;
        #endregion
        /// <summary>
        /// Replaced by the dialog result when a leak recording starts; its Internal field then
        /// receives the collect interval in whole seconds.
        /// </summary>
        public Leak.LeakSetting LeakSetting { get; set; } = new Leak.LeakSetting();
        /// <summary>
        /// Filled from the gauge's model, range, units and serial number each time a leak recording
        /// starts.
        /// </summary>
        public Leak.LeakUUTInfo LeakUUTInfo { get; set; } = new Leak.LeakUUTInfo();

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public UcMeterDPG(Gauge pGauge) {
            // Designer setup must run first, because InitializeUcMeter positions and measures the
            // controls it creates.
            InitializeComponent();

            InitializeUcMeter(pGauge);
        }

        /// <summary>
        /// InitializeUcMeter
        /// </summary>
        private void InitializeUcMeter(Gauge pGauge) {
            // The WPF hosts are created here and not in InitializeComponent; InitCurve later sets
            // the chart views as their children.
            ElementPressureHost = new System.Windows.Forms.Integration.ElementHost();
            ElementTemperatureHost = new System.Windows.Forms.Integration.ElementHost();
            this.Height = 200;
            // User painting with double buffering keeps the gradient background from flickering
            // while live values repaint several times a second.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Applies the style bits just set to the control.
            this.UpdateStyles();
            // The device profile must be attached before MeterInfo is set, because
            // ShowScaledMarker later reads its multiplying factor and offset on every update.
            BizLogic.DeviceProfile deviceProfile = new BizLogic.DeviceProfile(pGauge);
            pGauge.DeviceProfile = deviceProfile;
            MeterInfo = pGauge;
            // Links the gauge back to this control, so gauge and meter each hold the other.
            MeterInfo.SetMeterControl(this);
            // The data picker is created after MeterInfo so it can reach the gauge through this
            // control; InitCurve below reads DataPicker.CollectSetting.
            this.DataPicker = new SingleDataPickerBase(this);
            // Shows the current reading before any sample arrives; the fit loop below measures
            // this text.
            lblPressure.Text = pGauge.RealPressure;
            // Builds all three charts; it needs MeterInfo and DataPicker, both set above.
            InitCurve();
            // All toolbar buttons share one row; btnTop shifts the whole row at once.
            btnLog.Top = 157 + btnTop;
            btnSet.Top = 157 + btnTop;
            btnClear.Top = 157 + btnTop;
            btnUnit.Top = 157 + btnTop;
            btnExport.Top = 157 + btnTop;
            btnUpload.Top = 157 + btnTop;
            BtnPause.Top = 157 + btnTop;
            btnLeak.Top = 157 + btnTop;

            LogWrapper.Info("GetAllControls start...");
            // The list is taken once, at construction, so only the controls that exist now get the
            // drag handlers.
            List<Control> controls = GetAllControls(this);
            for (int i = 0; i < controls.Count; i++) {
                controls[i].MouseDown += new MouseEventHandler(UcMeter_MouseDown);
                controls[i].MouseMove += new MouseEventHandler(UcMeter_MouseMove);
                // The list holds every nested child control, so pressing or dragging anywhere on
                // the meter reaches the same drag handlers as the control itself.
                controls[i].MouseDown += new MouseEventHandler(UcMeter_MouseDown);
            }
            // The label is moved to its row before its font is fitted.
            lblPressure.Top = 127 + lblPressureTop;
            lblPressure.Font = MaxPressureFont;
            // Shrink the pressure font one point at a time until the label fits the info panel; it
            // starts from the 18-point font, so a wide reading such as a long negative value may
            // end a few points smaller.
            while (lblPressure.Width > pnlInfo.Width) {
                // Each pass builds a new Calibri font one point smaller than the label's current
                // font.
                lblPressure.Font = new Font("Calibri", lblPressure.Font.Size - 1, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Starting the meter only starts its data picker; recording is started separately through
        /// Log.
        /// </summary>
        public override void Start() {
            this.DataPicker.Start();
        }

        /// <summary>
        /// The dialogs run before the thread check, so a cancelled leak setting or record name
        /// returns before logging state changes.
        /// </summary>
        public override void Log(bool startup) {
            LogWrapper.Info(String.Format("Recording {0}......", startup ? "Enable" : "Stop"));
            try {
                // Any mark line on the main form is cleared whether recording starts or stops.
                MainForm.ClearMarkLine();
                // Leak mode may only be switched while no recording is running; LogFlag still
                // holds the state before the toggle here.
                MainForm.SetLeakEnabled(!LogFlag);
                if (IsLeakTest) {
                    // LogFlag still holds the state before the toggle, so false here means a
                    // recording is starting.
                    if (!LogFlag) {
                        Forms.Leak_Setting job = new Forms.Leak_Setting(this.MeterInfo.RealUnit);
                        if (job.ShowDialog() == DialogResult.OK) {
                            // The dialog's setting replaces the stored one only when the dialog
                            // returns OK.
                            this.LeakSetting = job.LeakSetting;
                            // Interval in whole seconds, e.g. 1 h 2 min 5 s gives 3600 + 120 + 5 =
                            // 3725.
                            string internalstr = ((this.DataPicker.CollectSetting.IntervalHours * 3600 +
                                this.DataPicker.CollectSetting.IntervalMinutes * 60) +
                                this.DataPicker.CollectSetting.IntervalSeconds).ToString();
                            this.LeakSetting.Internal = internalstr;
                            // The unit-under-test info is copied from the gauge at every start, so
                            // it reflects the current unit and range.
                            this.LeakUUTInfo.Model = this.MeterInfo.GaugeType;
                            this.LeakUUTInfo.RangeUp = this.MeterInfo.RangeHigh;
                            this.LeakUUTInfo.RangeDown = this.MeterInfo.RangeLow;
                            this.LeakUUTInfo.RangeUnit = this.MeterInfo.RangeUnit;
                            this.LeakUUTInfo.Unit = this.MeterInfo.RealUnit;
                            this.LeakUUTInfo.SN = this.MeterInfo.SN;
                            // The target label is set only when the dialog returned a set point.
                            if (this.LeakSetting != null && this.LeakSetting.SetPoint != null) {
                                MainForm.SetLeakTargetLbl(this.LeakSetting);
                            }
                        }
                        else {
                            // Returning here skips the state change below, so a cancelled leak
                            // dialog leaves recording off.
                            return;
                        }
                    }
                    else {
                        // Stopping in leak mode ends the main form's leak display; no dialog is
                        // shown.
                        MainForm.StopLeakShow();
                    }
                }
                else {
                    // A record name is asked only when starting and only if the picker is set to
                    // use named records; an empty name cancels the start.
                    if (!LogFlag && DataPicker.IsRecordName) {
                        // The editor is seeded with the name currently shown in the link label.
                        Forms.frmRecordNameEditor job = new Forms.frmRecordNameEditor(this.linkLabelName.Text, true);
                        job.ShowDialog();
                        if (job.DialogResult == DialogResult.OK && !string.IsNullOrEmpty(job.RecordName)) {
                            this.DataPicker.RecordName = job.RecordName;
                        }
                        else {
                            return;
                        }
                    }
                }
                // Starting or stopping also selects this meter if it is not already selected.
                if (!Selected) {
                    SelectMe();
                }
            }
            catch (Exception ex) {
                // An exception in the dialog steps is only logged; execution then continues to the
                // state change below.
                LogWrapper.Exception(ex);
            }
            // When called from a worker thread the state change is marshalled to the UI thread,
            // because it touches the progress bar and curves.
            if (this.InvokeRequired) {
                // Invoke re-enters Log from its start on the UI thread and blocks until that call
                // returns.
                this.Invoke(new SetLogValueDelegate(Log), new object[] { startup });
            }
            else {
                //记录停止计数只将标志位改变即可
                if ((MeterInfo.Status != BizLogic.MeterStatus.Online) & startup)
                    return;
                // Reached when stopping, or when starting with the gauge online.
                try {

                    // While Waitting is set, UpdateUI drops incoming samples so none land in
                    // half-cleared curves.
                    Waitting = true;
                    if (startup) {
                        progressBarEx1.Minimum = 0;
                        // Integer division: TotalSeconds of 3600 gives 3600 / 60 * 100 = 6000;
                        // under 60 seconds the maximum becomes 0.
                        progressBarEx1.Maximum = DataPicker.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;
                        // The curves are cleared and rescaled before SetInitPickPara resets the
                        // picker for the new run.
                        ClearCurve();
                        InitCurveScale();
                        DataPicker.SetInitPickPara();
                        // NaN marks the running sum as empty for the new recording.
                        MeterInfo.Sum = Double.NaN;
                    }
                    // Setting LogFlag comes after the curves are reset, so the first logged sample
                    // draws on an empty chart.
                    LogFlag = startup;
                    // DataPicker.Log is called only when starting.
                    if (LogFlag)
                        DataPicker.Log();
                }
                catch (Exception ex) {
                    LogWrapper.Exception(ex);
                }
                finally {
                    // Waitting is lowered even if the reset throws, so UpdateUI accepts samples
                    // again.
                    Waitting = false;
                }
            }
        }
        /// <summary>
        /// 设定切出大量程模块的压力单位
        /// </summary>
        protected override bool SetPressureUnit(string unit) {
            // Only this machine type can switch its unit on the device; every other machine
            // reports success without sending anything.
            if (DataPicker.MachineInstance is IOComm.SELVENO211273Machine) {
                // The device's own result decides success for this machine type.
                return (DataPicker.MachineInstance as IOComm.SELVENO211273Machine).SetCurrentUnit(unit);
            }
            return true;
        }

        /// <summary>
        /// Restarts the display as if recording had just begun: drops paused samples, clears
        /// curves, resets the origin time and progress, and restarts the picker if logging.
        /// </summary>
        public override void ReCollect() {
            LogWrapper.Info("ReCollect Data......");
            if (this.InvokeRequired) {
                // Re-entered on the UI thread, because the charts, labels and progress bar belong
                // to it.
                this.Invoke(new NoParameterDelegate(ReCollect));
            }
            else {
                try {
                    Waitting = true;
                    IsRecollect = true;
                    if (PauseCollection != null && PauseCollection.Count > 0) {
                        PauseCollection.Clear();
                    }
                    // The loop body runs exactly once; the break at its end leaves it.
                    for (; ; ) {
                        // Both large charts share one origin so pressure and temperature times
                        // line up.
                        ChartTemperature.OriTime = ChartPressure.OriTime = DateTime.Now;
                        //realcurve有关
                        progressBarEx1.Minimum = 0;
                        // Here the maximum is TotalSeconds itself, while Log sets TotalSeconds /
                        // 60 * 100.
                        progressBarEx1.Maximum = DataPicker.CollectSetting.TotalSeconds;
                        progressBarEx1.Value = 0;
                        ClearCurve();
                        InitCurveScale();
                        MeterInfo.Sum = Double.NaN;
                        MeterInfo.InitPressureUnitDict();

                        //realCurve
                        lblTemperature.Top = 117 + lblTemperatureTop;
                        lblTemperature.Refresh();
                        lblTemperature.Text = String.Format("{0}:       °C", LangService.Resources["UcMeter_Temperature"]);
                        // The pressure label returns to its row and to the 18-point font, which
                        // undoes any shrinking done by the constructor's fit loop.
                        lblPressure.Top = 127 + lblPressureTop;
                        lblPressure.Font = MaxPressureFont;
                        lblPressure.Refresh();

                        // When recording, the picker is reset and restarted so logging continues
                        // into the cleared charts.
                        if (LogFlag) {
                            DataPicker.SetInitPickPara();
                            DataPicker.Log();
                        }
                        // Forces the next UpdateUI to redraw the alarm lines on the cleared
                        // charts.
                        IsNeedRefreshAlarm = true;
                        break;
                    }
                }
                catch (Exception ex) {
                    LogWrapper.Exception(ex);
                }
                finally {
                    // Always lowered, so a failed reset does not block UpdateUI for good.
                    Waitting = false;
                }
            }
        }

        /// <summary>
        /// Refresh
        /// </summary>
        public override void Refresh() {
            // The info panel is repainted first, then the base control refreshes itself.
            RefreshBasicInfo();
            base.Refresh();
        }

        public override void RefreshBasicInfo() {
            // Before Load has fired the panel is not ready to repaint, so refresh requests are
            // ignored.
            if (_IsLoad) {
                // Invoke re-enters this method on the UI thread, where pnlInfo.Refresh repaints
                // the panel through pnlInfo_Paint.
                if (this.InvokeRequired) {
                    this.Invoke(new RefreshBasicInfoDelegate(RefreshBasicInfo));
                }
                else {
                    pnlInfo.Refresh();


                }
            }
        }

        /// <summary>
        /// Repainting switches the panel gradient between the selected and normal colours.
        /// </summary>
        public override void SelectedSetFunction() {
            pnlInfo.Refresh();
        }

        /// <summary>
        /// A gauge with no stored name gets its gauge type as the name in the profile file; the
        /// value is read back so the caller sees what was stored.
        /// </summary>
        public override string getMeterName() {
            // The name is stored in the profile file under "GaugeName", keyed by the gauge's
            // serial number.
            string filePath = Base.GlobalParameters.ProfileFilePath;
            string str = Base.Utilities.ReadINIValue(filePath, "GaugeName", MeterInfo.SN);
            if (String.IsNullOrEmpty(str)) {
                Base.Utilities.WriteINIValue(filePath, "GaugeName", MeterInfo.SN, MeterInfo.GaugeType);
            }
            str = Base.Utilities.ReadINIValue(filePath, "GaugeName", MeterInfo.SN);
            return str;
        }

        public override void ApplyChartStyle(bool reset) {
            if (this.InvokeRequired) {
                // Invoke passes the reset flag through unchanged.
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), new object[] { reset });
            }
            else {
                //进度条
                //realCurve
                Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
                // Only a reset during recording adjusts the progress bar.
                if (LogFlag & reset) {
                    // The bar is hidden when no test time is set.
                    progressBarEx1.Visible = !DataPicker.CollectSetting.NoSetTestTime;
                    int max = DataPicker.CollectSetting.TotalSeconds;
                    // Value is clamped before Maximum is lowered so it never lies outside the new
                    // range.
                    if (progressBarEx1.Value > max) {
                        progressBarEx1.Value = max;
                    }
                    progressBarEx1.Maximum = max;
                }
            }
        }

        public override void SelectMe() {
            if (this.InvokeRequired) {
                this.Invoke(new NoParameterDelegate(SelectMe));
            }
            else {
                // Focus moves to the hidden text box so the previously selected meter loses
                // keyboard focus.
                this.MainForm.SelectedUcMeter = this;
                textBox1.Focus();
                textBox1.Select();
                this.ActiveControl = textBox1;
                // A reset-style apply, which re-clamps the progress bar while recording.
                ApplyChartStyle(true);
                // _Selected is set after ApplyChartStyle and before SelectedItemChangedFun runs.
                _Selected = true;
                SelectedItemChangedFun();
                pnlInfo.Refresh();
            }
        }

        public override void OnLogFlagChanging(bool logflag) {
            // The device-side recording sync is skipped for these two gauge types.
            if (MeterInfo.GaugeType.Trim().ToUpper() != "Telveria672".ToUpper() && MeterInfo.GaugeType.Trim().ToUpper() != "ConST273".ToUpper())
                SyncDeviceRec(LogFlag, MeterInfo);
            // The device sync above runs before the thread check.
            if (this.InvokeRequired) {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), new object[] { logflag });
            }
            else {
                // The tag string is the stored logging state read by LogFlagGetFunction: "1"
                // recording, "0" stopped.
                btnLog.Tag = logflag ? "1" : "0";
                if (DataPicker != null && DataPicker.CollectSetting != null && !DataPicker.CollectSetting.NoSetTestTime) {
                    // The progress bar only shows when a test time is set.
                    progressBarEx1.Visible = logflag;
                }
                else progressBarEx1.Visible = false;
                // Starting sets the red icon and resets the bar to the range 0 to TotalSeconds;
                // stopping sets only the green icon and leaves the bar's value as it was.
                if (logflag) {
                    btnLog.Image = Properties.Resources.ballred;
                    progressBarEx1.Minimum = 0;
                    progressBarEx1.Maximum = DataPicker.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0;
                }
                else {
                    btnLog.Image = Properties.Resources.ballgreen;
                }
            }
        }

        public override bool LogFlagGetFunction() {
            // Reads the state back from the button tag, so the tag must always be "1" or "0".
            return btnLog.Tag.ToString().Equals("1");
        }

        #endregion

        #region GUI EVENT

        /// <summary>
        /// Clicking runs the same toggle as StartStopLog, so successive clicks alternate between
        /// start and stop.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e) {
            StartStopLog();
        }
        /// <summary>
        /// pausebtn event
        /// </summary>
        private void exButton2_Click(object sender, EventArgs e) {
            // Pausing only holds back the display; samples keep arriving and are queued in
            // PauseCollection.
            IsPause = !IsPause;
            if (IsPause && BtnPause.Image != Properties.Resources.GoOn) {
                BtnPause.Image = Properties.Resources.GoOn;
                toolTip1.SetToolTip(BtnPause, LangService.Resources["Continue"]);
            }
            else if (BtnPause.Image != Properties.Resources.suspend) {
                BtnPause.Image = Properties.Resources.suspend;
                toolTip1.SetToolTip(BtnPause, LangService.Resources["Pause"]);
            }
        }
        /// <summary>
        /// leak event
        /// </summary>
        private void btnLeak_Click(object sender, EventArgs e) {
            // Leak mode and normal logging alternate; the tooltip names the mode a click will
            // switch to.
            IsLeakTest = !IsLeakTest;
            if (IsLeakTest) {
                // The main form's top panel is shown only in leak mode.
                MainForm.SetTopPDpanelShow();
                toolTip1.SetToolTip(btnLeak, LangService.Resources["Common Log"]);
            }
            else {
                MainForm.SetTopPDpanelHide();
                toolTip1.SetToolTip(btnLeak, LangService.Resources["Leak Test"]);
            }

        }

        private void UcMeter_Load(object sender, EventArgs e) {
            // From here on, RefreshBasicInfo repaints the panel.
            _IsLoad = true;

        }

        private void btnSet_Click(object sender, EventArgs e) {
            // Opens the settings dialog on tab page 0.
            OpenSettingsForm(0);
        }

        /// <summary>
        /// 将该功能函数写成函数，为了异步功能方便
        /// </summary>
        public void SetLeakStartAsynic() {
            // The database write runs off the UI thread; it is skipped until at least one sample
            // has been logged.
            Task.Factory.StartNew(() => {
                if (this.DataPicker.LastLogData != null) {
                    // Stores the leak start for the current record with the time of the last
                    // logged sample, the reading text and the temperature in the software unit.
                    Leak.LeakDBHelper.SetLeakStart(this.DataPicker.RecordID, this.DataPicker.LastLogData == null ? DateTime.Now : this.DataPicker.LastLogData.Date, this.MeterInfo.RealValueString,
                        Temperature.ConvertTo(this.MeterInfo.RealTemperature, this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });
        }
        /// <summary>
        /// 将该功能函数写成函数，为了异步功能方便
        /// </summary>
        public void SetLeakStopAsynic() {
            // Stores the leak stop with the same fields, again in a task that the caller does not
            // wait for.
            Task.Factory.StartNew(() => {
                if (this.DataPicker.LastLogData != null) {
                    Leak.LeakDBHelper.SetLeakStop(this.DataPicker.RecordID, this.DataPicker.LastLogData == null ? DateTime.Now : this.DataPicker.LastLogData.Date, this.MeterInfo.RealValueString,
                        Temperature.ConvertTo(this.MeterInfo.RealTemperature, this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });
        }
        /// <summary>
        /// OpenSettingsForm
        /// </summary>

        private void OpenSettingsForm(int defaultSelectedTabPage) {
            // Settings act on the selected meter, so this one is selected first.
            if (!Selected) {
                SelectMe();
            }
            Forms.frmCollectSetting frm = new Forms.frmCollectSetting(MeterInfo);
            frm.SelectedTabPage = defaultSelectedTabPage;
            if (frm.ShowDialog() == DialogResult.OK) {
                // After OK the scaled marker is checked again against the profile's factor and
                // offset.
                ShowScaledMarker(MeterInfo);
                // Changed intervals while recording need a full restart of the curves; other
                // changes only restyle them.
                if (frm.ModifiedIntervals && LogFlag) {
                    ReCollect();
                }
                else {
                    ApplyChartStyle(true);
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e) {
            if (!Selected) {
                SelectMe();
            }
            // Clearing needs a connected gauge because ReCollect may restart the data picker.
            if (MeterInfo.Status != BizLogic.MeterStatus.Online)
                return;
            ReCollect();
        }

        /// <summary>
        /// Shared click handler for the chart, panel, labels and text box; a click only selects the
        /// meter.
        /// </summary>
        private void label6_Click(object sender, EventArgs e) {
            if (!Selected) {
                SelectMe();
            }
        }

        private void btnExport_Click(object sender, EventArgs e) {
            if (!Selected)
                SelectMe();
            // Export is refused while recording so the data manager never reads a record still
            // being written.
            if (LogFlag) {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            } else {
                // The data manager opens modally for this gauge's serial number.
                frmDataManager frm = new frmDataManager(MeterInfo.SN);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// realCurve-Double event
        /// </summary>
        private void realCurve_DoubleClick(object sender, EventArgs e) {
            if (!Selected) {
                SelectMe();
            } 
            // Double-clicking the chart, the panel or the pressure label selects this meter and
            // then switches the main form's view.
            this.MainForm.ChangeView();
        }
        /// <summary>
        /// pnlInfo_Paint
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, pnlInfo.Width, pnlInfo.Height);
            // Both gradients run vertically (90 degrees); the selected meter uses the pressed and
            // selected colours, other meters the tab-content colours.
            if (Selected) {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, Base.MyColors.PanelOverflowBackgroundPressed, Base.MyColors.PanelOverflowBackgroundSelectedSouth, 90)) {
                    g.FillRectangle(brush, rect);
                }
            }
            else {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, Base.MyColors.TabContentNorth, Base.MyColors.TabContentSouth, 90)) {
                    g.FillRectangle(brush, rect);
                }
            }

            // The offsets are read from the language resources again on every paint.
            int SnDiff = 0;
            int StatusDiff = 0;
            int MeterRowDiff = 0;
            int MeterColDiff = 0;
            // Localized layout offsets in pixels; a missing or non-numeric resource falls back to
            // 0.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out SnDiff))
                SnDiff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out MeterRowDiff))
                MeterRowDiff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out MeterColDiff))
                MeterColDiff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out StatusDiff))
                StatusDiff = 0;
            //rBtnEnch
            int rBtnEnchDiff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out rBtnEnchDiff))
                rBtnEnchDiff = 0;
            // This offset moves only the status value vertically.
            int rBtnEnchDownDiff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ench_Diff"], out rBtnEnchDownDiff))
                rBtnEnchDownDiff = 0;
            // Both branches below replace this text with a localized status string.
            string str = MeterInfo.Status.ToString();
            // Button state is recomputed on every repaint: online enables them with logging
            // locking all but Log, offline disables all.
            if (MeterInfo.Status == BizLogic.MeterStatus.Online) {
                btnLog.Enabled = true;
                btnSet.Enabled = !LogFlag;
                btnClear.Enabled = !LogFlag;
                btnUnit.Enabled = !LogFlag;
                btnExport.Enabled = !LogFlag;
                btnUpload.Enabled = !LogFlag;
                BtnPause.Enabled = !LogFlag;
                btnLeak.Enabled = !LogFlag;
                string SO = LangService.Resources["OnlineStatus"];
                str = SO;
            }
            else {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUnit.Enabled = false;
                btnExport.Enabled = false;
                btnUpload.Enabled = false;
                btnLeak.Enabled = false;
                BtnPause.Enabled = false;
                string sf = LangService.Resources["Offlinestatus"];
                str = sf;
            }

            // Captions sit in one column of rows 21 pixels apart, starting at y 7; the SN, status
            // and port captions are shifted left by their own offsets.
            g.DrawString(String.Format("{0}: ", LangService.Resources["UcMeter_Model"]), pnlInfo.Font, Brushes.Black, 5 + MeterColDiff, 7 + MeterRowDiff);
            g.DrawString(String.Format("{0}: ", LangService.Resources["UcMeter_SN"]), pnlInfo.Font, Brushes.Black, 8 + MeterColDiff - SnDiff, 28 + MeterRowDiff);
            g.DrawString(String.Format("{0}: ", LangService.Resources["UcMeter_Range"]), pnlInfo.Font, Brushes.Black, 5 + MeterColDiff, 49 + MeterRowDiff);
            g.DrawString(String.Format("{0}: ", LangService.Resources["UcMeter_Status"]), pnlInfo.Font, Brushes.Black, 6 + MeterColDiff - StatusDiff, 70 + MeterRowDiff);
            g.DrawString(String.Format("{0}: ", LangService.Resources["UcMeter_Port"]), pnlInfo.Font, Brushes.Black, 6 + MeterColDiff - StatusDiff, 91 + MeterRowDiff);

            // The name is read from the profile file on every paint, so edits from the name editor
            // show at the next repaint.
            linkLabelName.Text = getMeterName();

            // Values for serial number, range, status and port are drawn at x 55 on the matching
            // caption rows.
            g.DrawString(MeterInfo.SN, pnlInfo.Font, Brushes.Black, 55 + MeterColDiff, 28 + MeterRowDiff);
            g.DrawString(MeterInfo.Range, pnlInfo.Font, Brushes.Black, 55 + MeterColDiff, 49 + MeterRowDiff);
            g.DrawString(str, pnlInfo.Font, Brushes.Black, 55 + MeterColDiff, 70 + MeterRowDiff + rBtnEnchDownDiff);
            g.DrawString(MeterInfo.PortName, pnlInfo.Font, Brushes.Black, 55 + MeterColDiff, 91 + MeterRowDiff);
            // The marker shows that readings are scaled or offset by the device profile.
            if (Scaled)
                g.DrawString(String.Format("[{0}]", LangService.Resources["ScaledMarker"]), ScaledFont,
                    Brushes.Black, 112 + MeterColDiff, 7 + MeterRowDiff);
        }
        /// <summary>
        /// linkLabelName_LinkClicked
        /// </summary>
        private void linkLabelName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // The editor receives the serial number and the current name; on OK the label shows
            // the new name at once.
            Forms.frmLinkLabelNameEidtor job = new Forms.frmLinkLabelNameEidtor(MeterInfo.SN, this.linkLabelName.Text);
            if (job.ShowDialog() == DialogResult.OK) {
                this.linkLabelName.Text = job.meterName;
            }
        }
        /// <summary>
        /// lblPressure_SizeChanged
        /// </summary>
        private void lblPressure_SizeChanged(object sender, EventArgs e) {
            try {
                // The handler is removed and added back, which leaves the subscription count
                // unchanged; InitializeComponent also wires it to TextAlignChanged.
                lblPressure.SizeChanged -= new EventHandler(lblPressure_SizeChanged);
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
            }
            finally {
                lblPressure.SizeChanged += new EventHandler(lblPressure_SizeChanged);
            }
        }
        /// <summary>
        /// unit selector
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e) {
            // The selector receives both the gauge and this control.
            Forms.frmUnitSelector job = new Forms.frmUnitSelector(MeterInfo, this);
            job.ShowDialog();
        }

        private void btnUpload_Click(object sender, EventArgs e) {
            string GType = this.DataPicker.MeterControl.MeterInfo.GaugeType;
            // Network-connected gauges are checked first by connection type; direct gauges fall
            // back to the device type.
            if ((this.DataPicker.MachineInstance as NetConn.NetConn211) != null) {
                if (!(this.DataPicker.MachineInstance as NetConn.NetConn211).IsDPGM()) {
                    MessageBox.Show(LangService.Resources["DeviceNoLogging"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else {
                    Forms.frmDPGUpload job = new Forms.frmDPGUpload(this.DataPicker);
                    job.ShowDialog();
                }
            }
            else if ((this.DataPicker.MachineInstance as NetConn.NetConn273) != null) {
                // A 273 network connection always opens the PGC upload form.
                Forms.frmPGCUpload job = new Forms.frmPGCUpload(this.DataPicker);
                job.ShowDialog();
            }
            else if (this.DataPicker.MachineInstance.IsDPGM() && this.DataPicker.GaugeInstance.DeviceType == BizLogic.DeviceTypeEnum.DPG) {
                Forms.frmDPGUpload job = new Forms.frmDPGUpload(this.DataPicker);
                job.ShowDialog();
            }
            else if (this.DataPicker.GaugeInstance.DeviceType == BizLogic.DeviceTypeEnum.PGC) {
                Forms.frmPGCUpload job = new Forms.frmPGCUpload(this.DataPicker);
                job.ShowDialog();
            }
            else {
                // Any other device has no logging data to upload.
                MessageBox.Show(LangService.Resources["DeviceNoLogging"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// blink event
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e) {
            // Each tick swaps the pressure colour between alarm and normal, giving the blink.
            if (flashPara) {
                //表格外压力值字体变色背景变色//
                lblPressure.ForeColor = AlarmFontColor;
            }
            else {
                lblPressure.ForeColor = NoAlarmFontColor;
            }
            // Flipped after painting, so successive ticks alternate the two colours.
            flashPara = !flashPara;
        }
        /// <summary>
        /// mouse down event
        /// </summary>
        private void UcMeter_MouseDown(object sender, MouseEventArgs e) {
            // Each press records the start point and allows a new drag.
            moveStartX = e.X;
            moveStartY = e.Y;
            isDragging = false;

        }
        /// <summary>
        /// mouse up event
        /// </summary>
        private void UcMeter_MouseUp(object sender, MouseEventArgs e) {
            isDragging = false;
        }
        /// <summary>
        /// mouse move event
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e) {
            if (!isDragging) {
                // Only moves with the left button held count as a drag.
                if (e.Button == MouseButtons.Left && radius > 0) {
                    int xDistance = moveStartX - e.X;
                    int yDistance = moveStartY - e.Y;
                    // Squared distance against radius 40, so a drag starts once the pointer moves
                    // more than about 6.3 pixels, e.g. 5 right and 4 down gives 41.
                    if ((xDistance * xDistance + yDistance * yDistance) > radius) {
                        // DoDragDrop runs modally until the drop ends and offers this control
                        // itself as the dragged data.
                        DragDropEffects effect = DoDragDrop(this,
                            DragDropEffects.Copy | DragDropEffects.Move |
                            DragDropEffects.Link | DragDropEffects.Scroll);
                        // Set after DoDragDrop returns, so one press starts at most one drag until
                        // the next mouse down.
                        isDragging = true;
                    }
                }
            }
        }

        #endregion

        #region Realdata事件函数

        /// <summary>
        /// 更新UI
        /// </summary>
        public void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge) {
            // Samples are dropped rather than queued while the curves are being reset.
            if (Waitting) {

                return;
            }
            // The Waitting check has already run once on the calling thread; Invoke repeats the
            // call with the same arguments on the UI thread.
            if (this.InvokeRequired) {
                this.Invoke(new UpdateUIDelegate(UpdateUI), new object[] { showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge });
            }
            else {
                // Count 0 marks the first sample of a run, which sets the display start time.
                if (count == 0) {
                    DataShowStartTime = DateTime.Now;
                }
                // When samples near the end of the alarm lines, the line length doubles and the
                // lines are redrawn.
                if (count > AlarmXaxisPointMainFormDistance - AlarmPointOverRealLimit)
                {
                    // With example values of 100 for the distance and 10 for the margin, count 91
                    // doubles the distance to 200 and redraws the lines.
                    AlarmXaxisPointMainFormDistance *= 2;
                    SetAlarmLine();
                }
                if (IsNeedRefreshAlarm) {
                    SetAlarmLine();
                }
                // A null limit leaves its flag false; both comparisons are strict, so a reading
                // equal to a limit counts as in range.
                bool isOverUp = false;
                bool isOverDown = false;
                {
                    if (AlarmUp != null)//记录上限状态
                    {
                        if (pGauge.RealValue > AlarmUp)
                        {
                            isOverUp = true;
                        }
                        else
                        {
                            isOverUp = false;
                        }
                    }
                    if (AlarmDown != null)//记录下限状态
                    {
                        if (pGauge.RealValue < AlarmDown)
                        {

                            isOverDown = true;
                        }
                        else
                        {
                            isOverDown = false;
                        }
                    }
                }
                // Either limit crossed starts the blink timer, the looping beep and the colour
                // flashing; back in range stops all three and restores the normal colour.
                if ((isOverDown) || isOverUp)
                {
                    IsNeedShowFontTwinkleColor = true;
                    // The state is decided again on every sample, so the alarm follows only the
                    // latest reading.
                    timerTwinkle.Start();
                    SetSmallChatFontRedShow();
                }
                else
                {
                    IsNeedShowFontTwinkleColor = false;
                    timerTwinkle.Stop();
                    ReCoverSmallChatFontShow();//不可能触发闪烁告警的时候进入的确保大小字体均为默认色
                }
                // Alarm checks above run even when the main form pauses UI updates; only the
                // drawing below is skipped.
                if (!MainForm.PauseUpdateUI) {
                    // The marker is checked on every displayed sample, so a profile change shows
                    // without reopening the settings.
                    ShowScaledMarker(pGauge);
                    if (showText && !IsPause) {
                        // The label is refreshed only when the text changed, which avoids
                        // repainting every sample.
                        if (!lblPressure.Text.Equals(pGauge.RealPressure)) {
                            lblPressure.Text = pGauge.RealPressure;
                            lblPressure.Refresh();
                        }
                        ShowLargeFontPressureValue(pGauge);
                        // The temperature is converted to the software temperature unit before it
                        // is displayed.
                        Temperature val = Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit);
                        if (!lblTemperature.Text.Equals(val.ToString())) {
                            lblTemperature.Top = 117 + lblTemperatureTop;
                            lblTemperature.Text = String.Format("{0}: {1}", LangService.Resources["UcMeter_Temperature"], val);
                            lblTemperature.Refresh();

                        }
                    }
                    // The small chart gets every sample, even while paused; pausing holds back
                    // only the labels and the large charts.
                    if (showAbbrCurve) {
                        AddRealCurveValue(count, pGauge);
                    }

                    // While paused, samples are queued; on resume the queue is drawn in arrival
                    // order before new samples, and the current sample goes only into the queue.
                    if (showAllCurve) {
                        if (IsPause) {
                            PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                        }
                        else {
                            if (PauseCollection != null && PauseCollection.Count > 0) {
                                foreach (var dataRow in PauseCollection) {
                                    AddChartValue(dataRow.Item1, dataRow.Item2, dataRow.Item3);
                                }
                                PauseCollection.Clear();
                                //暂停并记录
                            }
                            else
                                AddChartValue(count, timeValue, pGauge);
                        }
                    }

                    // Pumps pending messages so the UI stays responsive between samples.
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// 已知MeterUC如何去启动暂停 调用MeterUC_log_click方法
        /// </summary>
        public override void StartStopLog() {
            Log(!LogFlag);
        }

        /// <summary>
        /// 隐藏温度曲线
        /// </summary>
        public void RefreshIsHideTemperatureChart() {
            if (!IsRecordTemperature()) {
                // A height of 0 hides the temperature chart without removing it; 150 restores it.
                if (ElementTemperatureHost.Height != 0) {
                    ElementTemperatureHost.Height = 0;
                }
            }
            else {
                if (ElementTemperatureHost.Height != 150) {
                    ElementTemperatureHost.Height = 150;
                }
            }
            // The panel is refreshed so the new chart height is laid out at once.
            ChartViewPanel.Refresh();

        }
        /// <summary>
        /// 丢失连接显示
        /// </summary>
        public void SetNoValueShow(){
            // Always marshalled through Invoke, so it must only be called after the control handle
            // exists.
            this.Invoke(new MethodInvoker(() => {
                    // Dashes replace both readings when the connection is lost.
                    lblPressure.Text = "---";
                    lblTemperature.Text = "---";
                }
                ));
            LogWrapper.Debug(MeterInfo.SN + "_SetNoValueShow");
        }

        public void RemoveDevice(string serialNumber) {
            // The removal handler receives this meter's port along with the serial number.
            OnRemoveFun(serialNumber, MeterInfo.PortName);
        }
        public void SetAlarmLine(string lineName, double YValue)
        {
            // Draws only on the small chart; the large-chart lines are drawn through
            // SetAlarmLineInMainForm.
            SetAlarmLineInSmallChart(realCurve, lineName, YValue);
        }
        public void ClearAlarmLine(string lineName)
        {
            ClearAlarmLineInSmallChart(realCurve, lineName);
        }

        public void SetSmallChatFontRedShow()//闪烁告警上中小字体显示不确定态
        {
            // The looping beep is keyed by serial number, so each meter's alarm sound starts and
            // stops on its own.
            BizLogic.BeepHelper.BeepPlayLooping(MeterInfo.SN);
            timer1.Start();
        }
        public void ReCoverSmallChatFontShow()//闪烁告警上中小字体显示正确态
        {
            BizLogic.BeepHelper.Stop(MeterInfo.SN);
            timer1.Stop();
            // Stopping the timer can leave the alarm colour on the label, so the normal colour is
            // set explicitly.
            lblPressure.ForeColor = NoAlarmFontColor;
        }

        public void SetAlarmLine()
        {
            // Limits are rechecked first; every branch clears the refresh flag so the lines are
            // redrawn only when requested again.
            CheckAlarmLimit();
            if (AlarmUp != null)
            {
                // The small and large charts receive the same limit value.
                SetAlarmLine(upLineName,(double)AlarmUp);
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
        #endregion

        #region Method
        /// <summary>
        /// GetAllControls 获取指定控件的所有子控件
        /// </summary>
        public static List<Control> GetAllControls(Control basement) {
            // Depth-first: each control is followed by all of its descendants.
            List<Control> allcontrol = new List<Control>();
            for (int i = 0; i < basement.Controls.Count; i++) {
                // For a panel holding two buttons, the list reads panel, button, button, and then
                // the next top-level control.
                allcontrol.Add(basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0) {
                    allcontrol.AddMany(GetAllControls(basement.Controls[i]));
                }
            }
            return allcontrol;
        }
        /// <summary>
        /// Initialize the ChartView
        /// </summary>
        private void InitCurve() {
            LogWrapper.Info("NewCHart-(DynamicDataDisplay)");
            ChartPressure = new ChartView(true);
            LogWrapper.Info("sourcePressure");
            //源数据设置
            SourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
            // The pressure line is drawn 2 wide in PressureColor, and the two alarm-line graphs
            // below share the same chart.
            ChartPressure.AddLineGraph(SourcePressure,
                                    System.Windows.Media.Color.FromArgb(this.PressureColor.A,
                                                    this.PressureColor.R, this.PressureColor.G, this.PressureColor.B), 2, LangService.Resources["ChartView_Pressure"]);
            ChartPressure.AddLineGraph(GaintChartAlarmUpPSource, AlarmLineUpColorMainForm,
                                        LineWidthInMainForm, AlarmLineUpInMainFormName);
            ChartPressure.AddLineGraph(GaintChartAlarmDownPSource, AlarmLineDownColorMainForm,
                                        LineWidthInMainForm, AlarmLineDownInMainFormName);

            LogWrapper.Info("  this.ChartPressure....");
            ChartPressure.HeaderText = LangService.Resources["ChartView_ChartHeader"];// "Chart View";
            ChartPressure.plotter.IsBottomTitleVisible = false;

            // The view becomes the child of the ElementHost created in InitializeUcMeter.
            ElementPressureHost.Child = ChartPressure;
            LogWrapper.Info("  this.ChartTemperature....");
            ChartTemperature = new ChartView(true);
            //源数据设置
            SourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();
            ChartTemperature.AddLineGraph(SourceTemperature, System.Windows.Media.Color.FromArgb(this.TemperatureColor.A, this.TemperatureColor.R,
                                    this.TemperatureColor.G, this.TemperatureColor.B), 2, LangService.Resources["ChartView_Temperature"]);
            ChartTemperature.plotter.IsHeaderVisible = false;
            ChartTemperature.plotter.IsBottomTitleVisible = false;
            // The temperature axis title starts as the unit stored in the system settings.
            ChartTemperature.LeftTitleText = DataAccess.SystemSet.Instance["TemperatureUnit"];
            ElementTemperatureHost.Child = ChartTemperature;

            // Only general and trial deployments keep the demo title; others remove it.
            if (MainForm.DeployVersion != Registeration.DeployVersionEnum.General && MainForm.DeployVersion != Registeration.DeployVersionEnum.TrialDemo) {
                // Clearing the titles removes the designer's demo title.
                realCurve.Titles.Clear();
            }
            else {
                if (realCurve.Titles.Count > 0) {
                    (realCurve.Titles[0] as System.Windows.Forms.DataVisualization.Charting.Title).Text
                        = LangService.Resources["SalesDemoVersion0"];
                }
            }

            // The designer series is replaced by a line series named "Pressure", which the other
            // methods look up by that name.
            realCurve.Series.Clear();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series("Pressure");
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.BorderWidth = 1;
            series1.Color = Color.OrangeRed;
            // X values are plain numbers, the sample count, not dates.
            series1.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            // The alarm line series are added before the pressure series, so the pressure line
            // draws on top.
            var upLine = IniSeries(upLineName, true);
            var downLine = IniSeries(downLineName, false);
            realCurve.Series.Add(upLine);
            realCurve.Series.Add(downLine);
            // The limits are checked before the first alarm lines are drawn on both charts.
            CheckAlarmLimit();
            if (AlarmUp != null)
            {
                SetAlarmLine(upLineName, (double)AlarmUp);
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)AlarmUp);
            }
            if (AlarmDown != null)
            {
                SetAlarmLine(downLineName, (double)AlarmDown);
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)AlarmDown);
            }
            realCurve.Series.Add(series1);
            // The scales are set once the series exist; InitAbbrChartYScale also adds a seed point
            // to the Pressure series.
            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        /// <summary>
        /// SetConSTChartTimeScale
        /// </summary>
        private void SetConSTChartTimeScale(bool refresh) {
            double timeAxisXMax = 1;
            // Falls back to the main form's collect setting when the picker has none.
            if (DataPicker.CollectSetting == null) {
                // The factor is about 1/60, turning seconds into minutes, e.g. 30 s gives 0.5;
                // below 0.02 the value is raised to 0.02 and then rounded to two decimals.
                timeAxisXMax = (0.01666666753590107 * (double)MainForm.CollectSetting.TotalIntervalSeconds);
            }
            else {
                timeAxisXMax = (0.01666666753590107 * (double)DataPicker.CollectSetting.TotalIntervalSeconds);
            }
            if (timeAxisXMax < 0.02) {
                timeAxisXMax = 0.02;
            }
            timeAxisXMax = Math.Round(timeAxisXMax, 2);
        }

        /// <summary>
        /// InitAbbrChartXScale
        /// </summary>
        private void InitAbbrChartXScale(bool refresh) {
            realCurve.ChartAreas[0].AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = RealCurveTimeSpan;
            // Old values are removed over the same span the X axis shows.
            RemoveOldestValueTimespan = RealCurveTimeSpan;
            // Labels and grid lines every 2 units; AddRealCurveValue later widens this to a fifth
            // of the range.
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.Invalidate();
        }
        /// <summary>
        /// InitAbbrChartYScale Method
        /// </summary>
        private void InitAbbrChartYScale(bool refresh) {
            try {
                // If the reading is NaN, GetAxisYLimitValue returns early and both limits stay 0.
                double AxisYMin = 0.0d;
                double AxisYMax = 0.0d;

                // The limits are derived from the current reading and its number of decimal
                // places.
                GetAxisYLimitValue(MeterInfo, ref AxisYMin, ref AxisYMax);
                realCurve.ChartAreas[0].AxisY.Minimum = AxisYMin;
                realCurve.ChartAreas[0].AxisY.Maximum = AxisYMax;
                realCurve.ChartAreas[0].AxisY.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
            }
            // A seed point at x 0 keeps the axis ranges valid; its unit tag lets AddRealCurveValue
            // detect unit changes.
            System.Windows.Forms.DataVisualization.Charting.DataPoint dp = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0, MeterInfo.RealValue);
            dp.Tag = MeterInfo.TargetUnit;
            realCurve.Series["Pressure"].Points.Add(dp);
        }

        private void InitCurveScale() {
            // Without a real value the Y range cannot be derived, so scaling is left unchanged.
            if (MeterInfo == null || Double.IsNaN(MeterInfo.RealValue))
                return;
            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        private void ClearCurve() {
            // The picker's start time is reset to now along with the curve data.
            this.DataPicker.StartDateTime = DateTime.Now;
            //源数据清理
            SourcePressure.Collection.Clear();
            SourceTemperature.Collection.Clear();
            //realcurve有关
            if (realCurve.Series["Pressure"] != null) {
                realCurve.Series["Pressure"].Points.Clear();
            }
        }

        /// <summary>
        /// 根据实时值和 "显示小数位数" 来确定Y轴的显示范围
        /// </summary>
        private void GetAxisYLimitValue(Gauge pGauge, ref double AxisYMin, ref double AxisYMax) {
            try {
                // A NaN reading leaves the caller's limits unchanged.
                if (Double.IsNaN(pGauge.RealValue)) {
                    return;
                }

                // No decimals: round to an integer and span ±2, e.g. 101.7 gives 100 to 104.
                if (pGauge.DigitsDecimails < 1) {
                    AxisYMin = Math.Round(pGauge.RealValue, 0) - 2;
                    AxisYMax = Math.Round(pGauge.RealValue, 0) + 2;
                }
                else {
                    // With d decimals, round to d-1 and span ±5·10^(1-d), e.g. d 3 and 12.3456
                    // gives 12.35 ± 0.05, so 12.30 to 12.40.
                    AxisYMin = Math.Round(pGauge.RealValue, (pGauge.DigitsDecimails - 1)) - 5 * Math.Pow(10, (1 - pGauge.DigitsDecimails));
                    AxisYMax = Math.Round(pGauge.RealValue, (pGauge.DigitsDecimails - 1)) + 5 * Math.Pow(10, (1 - pGauge.DigitsDecimails));
                }
            }
            catch (Exception ex) {
                // On failure the range falls back to ±0.01 around the value, rounded to two
                // decimals.
                AxisYMin = Math.Round(pGauge.RealValue - 0.01, 2);
                AxisYMax = Math.Round(pGauge.RealValue + 0.01, 2);
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Data is recorded by the time, should change the range of time.
        /// </summary>
        private void AddRealCurveValue(int count, Gauge pGauge) {
            // A NaN reading adds no point and leaves the axes alone.
            if (Double.IsNaN(pGauge.RealValue)) {
                return;
            }
            else {
                System.Windows.Forms.DataVisualization.Charting.Series series = realCurve.Series["Pressure"];
                if (series.Points.Count > 0) {
                    // A point tagged with another unit means the unit changed, so old points in
                    // the old unit are dropped.
                    if (series.Points[0].Tag != null
                            && !series.Points[0].Tag.ToString().Equals(pGauge.TargetUnit)) {
                        series.Points.Clear();
                    }
                }
                try {
                    // X is the sample count and Y the reading; the tag records the unit the
                    // reading was taken in.
                    System.Windows.Forms.DataVisualization.Charting.DataPoint dp = new System.Windows.Forms.DataVisualization.Charting.DataPoint(count, pGauge.RealValue);
                    dp.Tag = pGauge.TargetUnit;
                    series.Points.Add(dp);
                }
                catch (Exception ex) {
                    LogWrapper.Exception(ex);
                }
                try {
                    double AxisYMin = 0.0d;
                    double AxisYMax = 0.0d;

                    if (!(Double.IsNaN(pGauge.RealValue))) {
                        // The Y range only grows, and only when a value reaches or passes an edge.
                        if ((pGauge.RealValue <= realCurve.ChartAreas[0].AxisY.Minimum)
                            || (pGauge.RealValue >= realCurve.ChartAreas[0].AxisY.Maximum)) {
                            GetAxisYLimitValue(pGauge, ref AxisYMin, ref AxisYMax);
                            // Only the edge that is passed moves; e.g. limits 12.30 to 12.40 and a
                            // reading of 12.41 with 3 decimals give 12.36 to 12.46, so only the
                            // maximum moves, to 12.46.
                            if (realCurve.ChartAreas[0].AxisY.Minimum > AxisYMin)
                                realCurve.ChartAreas[0].AxisY.Minimum = AxisYMin;
                            if (realCurve.ChartAreas[0].AxisY.Maximum < AxisYMax)
                                realCurve.ChartAreas[0].AxisY.Maximum = AxisYMax;
                        }
                    }
                }
                catch (Exception ex) {
                    LogWrapper.Exception(ex);
                }

                // At 80% of the X range it grows by 10 with five grid steps, e.g. maximum 10 and
                // count 8 gives 20 with an interval of 4.
                if (count >= realCurve.ChartAreas[0].AxisX.Maximum * 0.8) {
                    double maxValue = realCurve.ChartAreas[0].AxisX.Maximum;
                    realCurve.ChartAreas[0].AxisX.Maximum = maxValue + 10;
                    double intervalValue = realCurve.ChartAreas[0].AxisX.Maximum / 5;
                    realCurve.ChartAreas[0].AxisX.Interval = intervalValue;
                    realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = intervalValue;
                }
            }

        }

        /// <summary>
        /// Data is recorded by the time, should change the range of time.
        /// </summary>
        private void AddChartValue(int count, double timeValue, Gauge pGauge) {
            // The axis title follows the gauge's target unit and is set only when the unit
            // changes.
            if (ChartPressure.LeftTitleText != pGauge.TargetUnit) {
                ChartPressure.LeftTitleText = pGauge.TargetUnit;
            }

            // Both points share one timestamp, so the pressure and temperature points line up.
            DateTime dateTime = DateTime.Now;
            TimeSpan range = dateTime - ChartPressure.OriTime;

            // The first point of an empty chart resets the shared origin so time starts at zero.
            if (SourcePressure.Collection.Count == 0) {
                ChartTemperature.OriTime = ChartPressure.OriTime = DateTime.Now;
                range = new TimeSpan(0, 0, 0);
            }


            TimeAxisLineChartPoint dataValue = new TimeAxisLineChartPoint();
            dataValue.TimeAt = dateTime;
            // Elapsed time is measured from the origin after any reset above, so the first point
            // of an empty chart sits at zero.
            dataValue.TimeLong = dateTime - ChartPressure.OriTime;
            dataValue.YValue = pGauge.RealValue;
            SourcePressure.Collection.Add(dataValue);

            // The temperature axis title is parsed again from the system settings for every
            // sample.
            ChartTemperature.LeftTitleText = TemperatureUnit.Parse(DataAccess.SystemSet.Instance["TemperatureUnit"]).Symbol;
            TimeAxisLineChartPoint dataValue1 = new TimeAxisLineChartPoint();
            dataValue1.TimeAt = dateTime;
            dataValue1.TimeLong = dateTime  - ChartTemperature.OriTime;
            dataValue1.YValue = Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit).Value;
            SourceTemperature.Collection.Add(dataValue1);

            // NaN readings are still added to the chart sources but never advance the progress
            // bar.
            if (Double.IsNaN(pGauge.RealValue)) {
                return;
            }
            else if (LogFlag && DataPicker != null && DataPicker.CollectSetting != null && !DataPicker.CollectSetting.NoSetTestTime) {
                #region 记录时间

                //记录时间

                int value = (int)Math.Round(timeValue, 0);
                // A time outside the bar range leaves both the bar and its tooltip unchanged.
                if (value < progressBarEx1.Minimum || value > progressBarEx1.Maximum) {
                    return;
                }
                progressBarEx1.Value = value;
                // The cast truncates while the bar value was rounded, e.g. 59.6 s puts the bar at
                // 60 and the tooltip at 00:00:59.
                int totalSeconds = (int)timeValue;
                // Split elapsed seconds, e.g. 3725 gives 1 h 2 min 5 s.
                int hours = totalSeconds / 3600;
                int minutes = (totalSeconds - hours * 3600) / 60;
                int seconds = totalSeconds - hours * 3600 - minutes * 60;

                // The first tooltip line shows the configured duration as days:hours:minutes:00;
                // the second shows the elapsed time as hours:minutes:seconds with a leading 00 day
                // field.
                String str = string.Format(String.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], DataPicker.CollectSetting.TotalDays, DataPicker.CollectSetting.TotalHours, DataPicker.CollectSetting.TotalMinutes));
                str += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hours, minutes, seconds);

                toolTip1.SetToolTip(progressBarEx1, str);

                #endregion
            }
        }

        private void ShowLargeFontPressureValue(Gauge pGauge) {
            // Only the selected meter feeds the main form's large value display.
            if (Selected) {
                OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }
        }

        private void ShowScaledMarker(Gauge pGauge) {
            // Readings count as scaled when the factor is not 1 or the offset is not 0; the panel
            // repaints only when that state flips.
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory != 1d || pGauge.DeviceProfile.ReadingOffsetValue != 0) {
                if (!Scaled) {
                    Scaled = true;
                    RefreshBasicInfo();
                }
            }
            else {
                if (Scaled) {
                    Scaled = false;
                    RefreshBasicInfo();
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Timers and tooltips are owned by components and released with it.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Disposing the container stops and releases the two timers and two tooltips created
            // with it.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the small chart and the info panel with its buttons, labels and progress bar;
        /// most sizes, positions and texts come from the resource file through ApplyResources.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Controls.RoundGlossPainter roundGlossPainter1;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UcMeterDPG));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.realCurve = new System.Windows.Forms.DataVisualization.Charting.MyChart();
            this.pnlInfo = new Panel();
            this.btnLeak = new Controls.ExButton();
            this.BtnPause = new Controls.ExButton();
            this.linkLabelName = new LinkLabel();
            this.lbl760Module = new Label();
            this.btnUpload = new Controls.ExButton();
            this.lblTemperature = new Label();
            this.btnLog = new Controls.ExButton();
            this.btnExport = new Controls.ExButton();
            this.btnUnit = new Controls.ExButton();
            this.btnSet = new Controls.ExButton();
            this.btnClear = new Controls.ExButton();
            this.progressBarEx1 = new Controls.ProgressBarEx();
            this.plainBackgroundPainter1 = new Controls.PlainBackgroundPainter();
            this.plainBorderPainter1 = new Controls.PlainBorderPainter();
            this.plainProgressPainter1 = new Controls.PlainProgressPainter();
            this.textBox1 = new TextBox();
            this.lblPressure = new Label();
            this.toolTip1 = new ToolTip(this.components);
            this.toolTip2 = new ToolTip(this.components);
            this.timerTwinkle = new Timer(this.components);
            this.timer1 = new Timer(this.components);
            roundGlossPainter1 = new Controls.RoundGlossPainter();
            ((ISupportInitialize)(this.realCurve)).BeginInit();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundGlossPainter1
            // 
            roundGlossPainter1.AlphaHigh = 240;
            roundGlossPainter1.AlphaLow = 0;
            roundGlossPainter1.Color = Color.Honeydew;
            roundGlossPainter1.Style = BrareLia.Controls.GlossStyle.Both;
            roundGlossPainter1.Successor = null;
            roundGlossPainter1.TaperHeight = 4;
            // 
            // realCurve
            // 
            resources.ApplyResources(this.realCurve, "realCurve");
            this.realCurve.BackColor = Color.Lavender;
            this.realCurve.BackSecondaryColor = Color.White;
            this.realCurve.BorderlineColor = Color.LightSteelBlue;
            this.realCurve.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this.realCurve.BorderlineWidth = 2;
            this.realCurve.BorderSkin.PageColor = Color.Transparent;
            chartArea1.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            chartArea1.AxisX.IsLabelAutoFit = false;
            chartArea1.AxisX.LineColor = Color.DarkGray;
            chartArea1.AxisX.MajorGrid.Interval = 0D;
            chartArea1.AxisX.MajorGrid.LineColor = Color.LightGray;
            chartArea1.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.DashDot;
            chartArea1.AxisX.MajorTickMark.LineColor = Color.DarkGray;
            chartArea1.AxisX.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Horizontal;
            chartArea1.AxisX.TitleFont = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisX.TitleForeColor = Color.Blue;
            chartArea1.AxisX2.MajorTickMark.LineColor = Color.LightGray;
            chartArea1.AxisY.IsLabelAutoFit = false;
            chartArea1.AxisY.LineColor = Color.DarkGray;
            chartArea1.AxisY.MajorGrid.LineColor = Color.LightGray;
            chartArea1.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisY.MajorTickMark.LineColor = Color.DarkGray;
            chartArea1.AxisY.TitleFont = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisY.TitleForeColor = Color.Blue;
            chartArea1.Name = "ChartArea1";
            chartArea1.ShadowColor = Color.FromArgb(224, 224, 224);
            this.realCurve.ChartAreas.Add(chartArea1);
            this.realCurve.Name = "realCurve";
            this.realCurve.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            series1.BorderWidth = 2;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.realCurve.Series.Add(series1);
            title1.Font = new Font("Calibri", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            title1.Text = "Sales Demo Version";
            this.realCurve.Titles.Add(title1);
            this.toolTip2.SetToolTip(this.realCurve, resources.GetString("realCurve.ToolTip"));
            this.toolTip1.SetToolTip(this.realCurve, resources.GetString("realCurve.ToolTip1"));
            this.realCurve.Click += new EventHandler(this.label6_Click);
            this.realCurve.DoubleClick += new EventHandler(this.realCurve_DoubleClick);
            // 
            // pnlInfo
            // 
            resources.ApplyResources(this.pnlInfo, "pnlInfo");
            this.pnlInfo.BackColor = Color.Transparent;
            this.pnlInfo.Controls.Add(this.btnLeak);
            this.pnlInfo.Controls.Add(this.BtnPause);
            this.pnlInfo.Controls.Add(this.linkLabelName);
            this.pnlInfo.Controls.Add(this.lbl760Module);
            this.pnlInfo.Controls.Add(this.btnUpload);
            this.pnlInfo.Controls.Add(this.lblTemperature);
            this.pnlInfo.Controls.Add(this.btnLog);
            this.pnlInfo.Controls.Add(this.btnExport);
            this.pnlInfo.Controls.Add(this.btnUnit);
            this.pnlInfo.Controls.Add(this.btnSet);
            this.pnlInfo.Controls.Add(this.btnClear);
            this.pnlInfo.Controls.Add(this.progressBarEx1);
            this.pnlInfo.Controls.Add(this.textBox1);
            this.pnlInfo.Controls.Add(this.lblPressure);
            this.pnlInfo.Name = "pnlInfo";
            this.toolTip2.SetToolTip(this.pnlInfo, resources.GetString("pnlInfo.ToolTip"));
            this.toolTip1.SetToolTip(this.pnlInfo, resources.GetString("pnlInfo.ToolTip1"));
            this.pnlInfo.Click += new EventHandler(this.label6_Click);
            this.pnlInfo.Paint += new PaintEventHandler(this.pnlInfo_Paint);
            this.pnlInfo.DoubleClick += new EventHandler(this.realCurve_DoubleClick);
            // 
            // btnLeak
            // 
            resources.ApplyResources(this.btnLeak, "btnLeak");
            this.btnLeak.AdjustImageLocation = new Point(0, 0);
            this.btnLeak.BackColor = Color.Transparent;
            this.btnLeak.CloseIcon = ((Image)(resources.GetObject("btnLeak.CloseIcon")));
            this.btnLeak.Image = Properties.Resources.Drop;
            this.btnLeak.Name = "btnLeak";
            this.btnLeak.Press = false;
            this.btnLeak.PressEnable = false;
            this.btnLeak.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnLeak, resources.GetString("btnLeak.ToolTip"));
            this.toolTip2.SetToolTip(this.btnLeak, resources.GetString("btnLeak.ToolTip1"));
            this.btnLeak.Click += new EventHandler(this.btnLeak_Click);
            // 
            // BtnPause
            // 
            resources.ApplyResources(this.BtnPause, "BtnPause");
            this.BtnPause.AdjustImageLocation = new Point(0, 0);
            this.BtnPause.BackColor = Color.Transparent;
            this.BtnPause.CloseIcon = Properties.Resources.delete;
            this.BtnPause.Image = Properties.Resources.suspend;
            this.BtnPause.Name = "BtnPause";
            this.BtnPause.Press = false;
            this.BtnPause.PressEnable = false;
            this.BtnPause.ShowCloseIcon = false;
            this.BtnPause.Tag = "0";
            this.toolTip1.SetToolTip(this.BtnPause, resources.GetString("BtnPause.ToolTip"));
            this.toolTip2.SetToolTip(this.BtnPause, resources.GetString("BtnPause.ToolTip1"));
            this.BtnPause.Click += new EventHandler(this.exButton2_Click);
            // 
            // linkLabelName
            // 
            resources.ApplyResources(this.linkLabelName, "linkLabelName");
            this.linkLabelName.Name = "linkLabelName";
            this.linkLabelName.TabStop = true;
            this.toolTip1.SetToolTip(this.linkLabelName, resources.GetString("linkLabelName.ToolTip"));
            this.toolTip2.SetToolTip(this.linkLabelName, resources.GetString("linkLabelName.ToolTip1"));
            this.linkLabelName.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelName_LinkClicked);
            // 
            // lbl760Module
            // 
            resources.ApplyResources(this.lbl760Module, "lbl760Module");
            this.lbl760Module.Name = "lbl760Module";
            this.toolTip1.SetToolTip(this.lbl760Module, resources.GetString("lbl760Module.ToolTip"));
            this.toolTip2.SetToolTip(this.lbl760Module, resources.GetString("lbl760Module.ToolTip1"));
            // 
            // btnUpload
            // 
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.AdjustImageLocation = new Point(0, 0);
            this.btnUpload.BackColor = Color.Transparent;
            this.btnUpload.CloseIcon = ((Image)(resources.GetObject("btnUpload.CloseIcon")));
            this.btnUpload.Image = Properties.Resources.up;
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.btnUpload.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnUpload, resources.GetString("btnUpload.ToolTip"));
            this.toolTip2.SetToolTip(this.btnUpload, resources.GetString("btnUpload.ToolTip1"));
            this.btnUpload.Click += new EventHandler(this.btnUpload_Click);
            // 
            // lblTemperature
            // 
            resources.ApplyResources(this.lblTemperature, "lblTemperature");
            this.lblTemperature.Name = "lblTemperature";
            this.toolTip1.SetToolTip(this.lblTemperature, resources.GetString("lblTemperature.ToolTip"));
            this.toolTip2.SetToolTip(this.lblTemperature, resources.GetString("lblTemperature.ToolTip1"));
            this.lblTemperature.Click += new EventHandler(this.label6_Click);
            // 
            // btnLog
            // 
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.AdjustImageLocation = new Point(0, 0);
            this.btnLog.BackColor = Color.Transparent;
            this.btnLog.CloseIcon = Properties.Resources.delete;
            this.btnLog.Image = Properties.Resources.ballgreen;
            this.btnLog.Name = "btnLog";
            this.btnLog.Press = false;
            this.btnLog.PressEnable = false;
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Tag = "0";
            this.toolTip1.SetToolTip(this.btnLog, resources.GetString("btnLog.ToolTip"));
            this.toolTip2.SetToolTip(this.btnLog, resources.GetString("btnLog.ToolTip1"));
            this.btnLog.Click += new EventHandler(this.btnLog_Click);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.AdjustImageLocation = new Point(0, 0);
            this.btnExport.BackColor = Color.Transparent;
            this.btnExport.CloseIcon = ((Image)(resources.GetObject("btnExport.CloseIcon")));
            this.btnExport.Image = Properties.Resources.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Press = false;
            this.btnExport.PressEnable = false;
            this.btnExport.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.toolTip2.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip1"));
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // btnUnit
            // 
            resources.ApplyResources(this.btnUnit, "btnUnit");
            this.btnUnit.AdjustImageLocation = new Point(0, 0);
            this.btnUnit.BackColor = Color.Transparent;
            this.btnUnit.CloseIcon = ((Image)(resources.GetObject("btnUnit.CloseIcon")));
            this.btnUnit.Image = Properties.Resources.unit28;
            this.btnUnit.Name = "btnUnit";
            this.btnUnit.Press = false;
            this.btnUnit.PressEnable = false;
            this.btnUnit.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnUnit, resources.GetString("btnUnit.ToolTip"));
            this.toolTip2.SetToolTip(this.btnUnit, resources.GetString("btnUnit.ToolTip1"));
            this.btnUnit.Click += new EventHandler(this.btnUnit_Click);
            // 
            // btnSet
            // 
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.AdjustImageLocation = new Point(0, 0);
            this.btnSet.BackColor = Color.Transparent;
            this.btnSet.CloseIcon = ((Image)(resources.GetObject("btnSet.CloseIcon")));
            this.btnSet.Image = Properties.Resources.applications;
            this.btnSet.Name = "btnSet";
            this.btnSet.Press = false;
            this.btnSet.PressEnable = false;
            this.btnSet.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip"));
            this.toolTip2.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip1"));
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.AdjustImageLocation = new Point(0, 0);
            this.btnClear.BackColor = Color.Transparent;
            this.btnClear.CloseIcon = ((Image)(resources.GetObject("btnClear.CloseIcon")));
            this.btnClear.Image = Properties.Resources.cut;
            this.btnClear.Name = "btnClear";
            this.btnClear.Press = false;
            this.btnClear.PressEnable = false;
            this.btnClear.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip"));
            this.toolTip2.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip1"));
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // progressBarEx1
            // 
            resources.ApplyResources(this.progressBarEx1, "progressBarEx1");
            this.progressBarEx1.BackgroundPainter = this.plainBackgroundPainter1;
            this.progressBarEx1.BorderPainter = this.plainBorderPainter1;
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
            this.toolTip1.SetToolTip(this.progressBarEx1, resources.GetString("progressBarEx1.ToolTip"));
            this.toolTip2.SetToolTip(this.progressBarEx1, resources.GetString("progressBarEx1.ToolTip1"));
            this.progressBarEx1.Value = 18;
            // 
            // plainBackgroundPainter1
            // 
            this.plainBackgroundPainter1.Color = Color.PaleGoldenrod;
            this.plainBackgroundPainter1.GlossPainter = roundGlossPainter1;
            // 
            // plainBorderPainter1
            // 
            this.plainBorderPainter1.Color = SystemColors.ButtonShadow;
            this.plainBorderPainter1.RoundedCorners = true;
            this.plainBorderPainter1.Style = BrareLia.Controls.PlainBorderPainter.PlainBorderStyle.Flat;
            // 
            // plainProgressPainter1
            // 
            this.plainProgressPainter1.Color = Color.DodgerBlue;
            this.plainProgressPainter1.GlossPainter = roundGlossPainter1;
            this.plainProgressPainter1.LeadingEdge = Color.Transparent;
            this.plainProgressPainter1.ProgressBorderPainter = this.plainBorderPainter1;
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.toolTip2.SetToolTip(this.textBox1, resources.GetString("textBox1.ToolTip"));
            this.toolTip1.SetToolTip(this.textBox1, resources.GetString("textBox1.ToolTip1"));
            this.textBox1.Click += new EventHandler(this.label6_Click);
            // 
            // lblPressure
            // 
            resources.ApplyResources(this.lblPressure, "lblPressure");
            this.lblPressure.BackColor = Color.Transparent;
            this.lblPressure.Name = "lblPressure";
            this.toolTip1.SetToolTip(this.lblPressure, resources.GetString("lblPressure.ToolTip"));
            this.toolTip2.SetToolTip(this.lblPressure, resources.GetString("lblPressure.ToolTip1"));
            this.lblPressure.TextAlignChanged += new EventHandler(this.lblPressure_SizeChanged);
            this.lblPressure.SizeChanged += new EventHandler(this.lblPressure_SizeChanged);
            this.lblPressure.Click += new EventHandler(this.label6_Click);
            this.lblPressure.DoubleClick += new EventHandler(this.realCurve_DoubleClick);
            // 
            // timerTwinkle
            // 
            this.timerTwinkle.Tick += new EventHandler(this.timer1_Tick);
            // 
            // UcMeterDPG
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.Fixed3D;
            this.Controls.Add(this.realCurve);
            this.Controls.Add(this.pnlInfo);
            this.DisplayPressure = ((Pressure)(resources.GetObject("$this.DisplayPressure")));
            this.DisplayTemperature = ((Temperature)(resources.GetObject("$this.DisplayTemperature")));
            this.DoubleBuffered = true;
            this.Name = "UcMeterDPG";
            this.toolTip2.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip1"));
            this.Load += new EventHandler(this.UcMeter_Load);
            this.MouseDown += new MouseEventHandler(this.UcMeter_MouseDown);
            this.MouseMove += new MouseEventHandler(this.UcMeter_MouseMove);
            this.MouseUp += new MouseEventHandler(this.UcMeter_MouseUp);
            ((ISupportInitialize)(this.realCurve)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }


}
