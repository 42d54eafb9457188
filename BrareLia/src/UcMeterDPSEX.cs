/*
 * Drives one meter tile for a gauge: a painted info panel, a small scrolling pressure chart, two
 * WPF charts for pressure and temperature shown by the main form, and buttons for logging, pause,
 * leak test, zeroing, units, settings, clearing and export. The constructor attaches a device
 * profile to the gauge and creates a DPS_EXDataPicker. Samples then arrive through UpdateUI, which
 * moves to the UI thread, checks the alarm limits, updates the labels and appends points to both
 * kinds of chart. While paused, full-chart points are buffered in PauseCollection instead of
 * drawn. Log and ReCollect reset the curves, the progress bar and the picker while Waitting is
 * set, and UpdateUI drops every sample that arrives during that time.
 */
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.DataAccess;
using BrareLia.Base;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Windows.Forms.DataVisualization.Charting;
using Selbera.Comm.Devices.PPI;
using BrareLia.Leak;
using System.Management;
using System.Data.SQLite;

namespace BrareLia.Module
{
    public partial class UcMeterDPSEX :SingleUcMeterBase
    {
        /// <summary>
        /// Points of the pressure line in ChartPressure. InitCurve creates it, ClearCurve empties
        /// it and AddChartValue appends one point per displayed sample.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> SourcePressure
        {
            get;
            set;
        }

        /// <summary>
        /// Points of the temperature line in ChartTemperature. AddChartValue appends to it only
        /// when the converted temperature is not NaN, so it can hold fewer points than
        /// SourcePressure.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> SourceTemperature
        {
            get;
            set;
        }
        /// <summary>
        /// Overwritten with RealCurveTimeSpan whenever InitAbbrChartXScale runs, so the 9.8 default
        /// only holds until the first curve initialisation.
        /// </summary>
        public double RemoveOldestValueTimespan
        {
            get;
            set;
        } = 9.8d;

        /// <summary>
        /// Initial X-axis maximum of the small chart. X values there are sample counts, not
        /// seconds, so 10 means the first ten samples fit before the axis starts to grow.
        /// </summary>
        public double RealCurveTimeSpan
        {
            get;
            set;
        } = 10d;


        /// <summary>
        /// Toggled by the leak button. StartStopLog reads it to choose between the leak-test dialog
        /// and the plain record-name prompt.
        /// </summary>
        public bool IsLeakTest
        {
            get;
            set;
        } = false;
        /// <summary>
        /// Toggled by the pause button. While true, UpdateUI leaves the pressure and temperature
        /// labels unchanged and stores full-chart samples in PauseCollection instead of plotting
        /// them.
        /// </summary>
        private bool IsPause = false;

        /// <summary>
        /// These offsets are added to fixed base positions: the pressure label goes to 127 + 3 =
        /// 130, the button row to 157 + 5 = 162 and the temperature label to 117 - 8 = 109.
        /// </summary>
        private int lblPressureTop = 3;
        private int btnTop = 5;
        private int lblTemperatureTop = -8;

        /// <summary>
        /// Set by the Load handler. RefreshBasicInfo does nothing until it is true, so a refresh
        /// before the control has loaded does not repaint the panel.
        /// </summary>
        private bool _IsLoad = false;

        /// <summary>
        /// The pressure label starts at this size. InitializeUcMeter then shrinks the label font in
        /// 1-point steps until the label fits the panel, and ReCollect restores this size.
        /// </summary>
        private Font MaxPressureFont = new Font("Calibri", 18, FontStyle.Regular, GraphicsUnit.Point, 0);
        private Font MiddlePressureFont = new Font("Calibri", 14, FontStyle.Regular, GraphicsUnit.Point, 0);
        private Font MinPressureFont = new Font("Calibri", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
        /// <summary>
        /// Bold font used only for the bracketed scaled marker that pnlInfo_Paint draws.
        /// </summary>
        private Font ScaledFont = new Font("Calibri", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 0);

        /// <summary>
        /// True while the device profile applies a multiplying factor other than 1 or an offset
        /// other than 0. ShowScaledMarker keeps it current and pnlInfo_Paint draws the marker from
        /// it.
        /// </summary>
        private bool Scaled
        {
            get;
            set;
        } = false;

        // 记录鼠标的初始位置
        int moveStartX = 0;
        /// <summary>
        /// Press position recorded by UcMeter_MouseDown. UcMeter_MouseMove measures the drag
        /// distance from it.
        /// </summary>
        int moveStartY = 0;
        /// <summary>
        /// Set once DoDragDrop has run, so that further moves during the same press do not start a
        /// second drag. A new press or a release clears it.
        /// </summary>
        bool isDragging = false;

        /// <summary>
        /// Compared with the squared pointer distance, so the threshold is in squared pixels. A
        /// move of 5 by 4 pixels gives 25 + 16 = 41 &gt; 40 and starts a drag, while 4 by 4 gives
        /// 32 and does not.
        /// </summary>
        int radius = 40;

        /// <summary>
        /// ReCollect sets this to true.
        /// </summary>
        public bool IsRecollect
        {
            get;
            set;
        } = false;

        /// <summary>
        /// True only while the body of Log or ReCollect runs. UpdateUI returns at once when it is
        /// set, so samples that arrive during a reset are discarded rather than queued.
        /// </summary>
        public bool Waitting
        {
            get;
            set;
        } = false;

        /// <summary>
        /// Each entry is (count, timeValue, gauge) for a full-chart sample that arrived while
        /// paused. UpdateUI replays the entries in arrival order through AddChartValue once the
        /// pause ends, and ReCollect empties the list.
        /// </summary>
        public List<Tuple<int, double, Gauge>> PauseCollection
        {
            get;
            set;
        } = new List<Tuple<int, double, Gauge>>();

        /// <summary>
        /// Horizontal alarm-limit lines drawn in ChartPressure. SetAlarmLineInMainForm and
        /// ClearAlarmLineInMainForm fill and empty them. InitCurve registers them as line graphs
        /// next to the pressure line.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();

        /// <summary>
        /// Read only when InitCurve converts it to a WPF colour for the pressure line, so it has to
        /// be set before that call to take effect.
        /// </summary>
        public Color PressureColor
        {
            get;
            set;
        } = Color.Red;

        /// <summary>
        /// Like PressureColor, this is read only when InitCurve builds the temperature line.
        /// </summary>
        public Color TemperatureColor
        {
            get;
            set;
        } = Color.Blue;

        /// <summary>
        /// Replaced by the object that the Leak_Setting dialog returns when a leak test starts.
        /// StartStopLog then fills in its Internal field with the sampling interval.
        /// </summary>
        public LeakSetting LeakSetting { get; set; } = new LeakSetting();

        /// <summary>
        /// StartStopLog fills this from MeterInfo (model, range, units, serial number) each time a
        /// leak test is started.
        /// </summary>
        public LeakUUTInfo LeakUUTInfo { get; set; } = new LeakUUTInfo();
        /// <summary>
        /// InitializeComponent has to run first because InitializeUcMeter positions and reads the
        /// designer-created controls.
        /// </summary>
        public UcMeterDPSEX(Gauge pGauge)
        {
            InitializeComponent();

            this.InitializeUcMeter(pGauge);
        }

        /// <summary>
        /// Flips on every tick of the flashing handler. It alternates the pressure label between
        /// the alarm colour and the normal colour.
        /// </summary>
        public bool flashPara = false;

        /// <summary>
        /// The order matters. The element hosts must exist before InitCurve assigns their children.
        /// MeterInfo and DataPicker must be set before InitCurve, because InitCurve reads MeterInfo
        /// for the Y scale and DataPicker.CollectSetting for the time scale.
        /// </summary>
        private void InitializeUcMeter(Gauge pGauge)
        {
            ElementPressureHost = new System.Windows.Forms.Integration.ElementHost();
            ElementTemperatureHost = new System.Windows.Forms.Integration.ElementHost();
            this.Height = 203;

            //优化显示界面数据出现闪烁问题
            this.SetStyle(ControlStyles.UserPaint // 控件将自行绘制，而不是通过操作系统来绘制 
                | ControlStyles.ResizeRedraw  // 在调整控件大小时重绘 
                | ControlStyles.SupportsTransparentBackColor // 控件接收来自 BackColor 的 Alpha 组件 
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer // 控件通过缓冲区绘制自身 
                , true);
            this.UpdateStyles();

            // The profile is attached to the gauge so that ShowScaledMarker can later read its
            // reading factor and offset.
            DeviceProfile deviceProfile = new DeviceProfile(pGauge);
            pGauge.DeviceProfile = deviceProfile;
            this.MeterInfo = pGauge;
            // Registers this control with the gauge before the picker is created with a reference
            // to this control.
            this.MeterInfo.SetMeterControl(this);
            this.DataPicker = new DPS_EXDataPicker(this);

            this.lblPressure.Text = pGauge.RealPressure;

            InitCurve();

            // All buttons share one row at 157 + btnTop = 162 pixels.
            this.btnLog.Top = 157 + this.btnTop;
            this.btnSet.Top = 157 + this.btnTop;
            this.btnClear.Top = 157 + this.btnTop;
            this.btnUnit.Top = 157 + this.btnTop;
            this.btnZero.Top = 157 + this.btnTop;
            this.btnExport.Top = 157 + this.btnTop;
            this.btnUpload.Top = 157 + this.btnTop;
            this.BtnPause.Top = 157 + this.btnTop;
            this.btnLeak.Top = 157 + this.btnTop;
            LogWrapper.Info("GetAllControls start...");
            // Collects every nested control depth first, so that a press and drag started over a
            // child label, button or chart also reaches the drag handlers. The coordinates then
            // come from that child, and WinForms sends the following moves to the same control
            // while the button is held.
            List<Control> ctrlList = GetAllControls(this);
            for (int i = 0; i < ctrlList.Count; i++)
            {
                ctrlList[i].MouseDown += new MouseEventHandler(UcMeter_MouseDown);
                ctrlList[i].MouseMove += UcMeter_MouseMove;
                ctrlList[i].MouseDown += new MouseEventHandler(UcMeter_MouseDown);
            }

            // The label is placed first and then shrunk one point at a time from 18 pt until its
            // width no longer exceeds the panel width, for example 18, 17, 16 and so on.
            this.lblPressure.Top = 127 + this.lblPressureTop;
            this.lblPressure.Font = MaxPressureFont;
            while (this.lblPressure.Width > this.pnlInfo.Width)
            {
                this.lblPressure.Font = new Font("Calibri", this.lblPressure.Font.Size - 1, FontStyle.Regular, GraphicsUnit.Point, 0);
            }
        }

        /// <summary>
        /// Starting acquisition is left entirely to the data picker.
        /// </summary>
        public override void Start()
        {
            this.DataPicker.Start();
        }

        /// <summary>
        /// Starts or stops recording. When starting without a record name while the picker asks for
        /// one, it prompts first and stores the name only if the dialog returns OK with non-empty
        /// text. The start work itself runs on the UI thread.
        /// </summary>
        public override void Log(bool startup)
        {
            LogWrapper.Info(string.Format("Recording {0}......", startup ? "Enable" : "Stop"));
            if (!this.LogFlag && this.DataPicker.IsRecordName && string.IsNullOrEmpty(this.DataPicker.RecordName))
            {
                var RecordNameEditor = new frmRecordNameEditor(this.linkLabelName.Text, true);
                RecordNameEditor.ShowDialog();

                if (RecordNameEditor.DialogResult == DialogResult.OK && !string.IsNullOrEmpty(RecordNameEditor.RecordName))
                {
                    this.DataPicker.RecordName = RecordNameEditor.RecordName;
                }
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(Log), startup);
            }
            else
            {
                // Stopping is always allowed, but a start request is ignored while the meter is
                // not online.
                if (this.MeterInfo.Status != MeterStatus.Online && startup) return;
                try
                {
                    // Blocks UpdateUI from drawing samples while the curves, scales and picker are
                    // being reset.
                    this.Waitting = true;
                    if (startup)
                    {
                        progressBarEx1.Minimum = 0;
                        progressBarEx1.Maximum = this.DataPicker.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;

                        // Curves are cleared before the scales are rebuilt, because
                        // InitAbbrChartYScale adds a fresh first point at X = 0 to the small
                        // chart.
                        ClearCurve();
                        InitCurveScale();
                        this.DataPicker.SetInitPickPara();
                        this.MeterInfo.Sum = double.NaN;
                    }

                    // LogFlag is assigned only after the reset, and the picker's Log is called
                    // only when starting; stopping just clears the flag.
                    this.LogFlag = startup;
                    if (this.LogFlag)
                    {
                        this.DataPicker.Log();
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    this.Waitting = false;
                }
            }
        }

        /// <summary>
        /// Restarts the displayed data without changing the logging state. It empties the pause
        /// buffer and resets both chart time origins and the progress bar, then clears and rescales
        /// the curves. It resets the unit dictionary and labels, and restarts the picker when
        /// logging is on.
        /// </summary>
        public override void ReCollect()
        {
            LogWrapper.Info("ReCollect Data......");

            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(this.ReCollect));
            }
            else
            {
                try
                {
                    this.Waitting = true;

                    if (this.PauseCollection != null && this.PauseCollection.Count > 0)
                    {
                        this.PauseCollection.Clear();
                    }
                    this.IsRecollect = true;

                    // Both charts get the same origin so that TimeLong values on the pressure and
                    // temperature charts count from the same instant.
                    ChartTemperature.OriTime = ChartPressure.OriTime = DateTime.Now;
                    progressBarEx1.Minimum = 0;
                    // The progress maximum here is in plain seconds, and AddChartValue later sets
                    // Value to elapsed seconds against it.
                    progressBarEx1.Maximum = this.DataPicker.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0;
                    // In high-speed mode the picker's pushed-pressure buffer is emptied and a
                    // fresh upload read is requested, so old buffered text is not mixed into the
                    // new run.
                    if (this.MeterInfo.MeterControl.DataPicker.CollectSetting.IsHignSpeedMode)
                    {
                        (this.MeterInfo.MeterControl.DataPicker as DPS_EXDataPicker).PressurePushBuffer = string.Empty;
                        (this.MeterInfo.MeterControl.DataPicker as DPS_EXDataPicker).MachineInstance.ReadUploadPressure();
                    }
                    ClearCurve();
                    InitCurveScale();

                    this.MeterInfo.Sum = double.NaN;

                    this.MeterInfo.InitPressureUnitDict();

                    this.lblTemperature.Top = 117 + this.lblTemperatureTop;
                    this.lblTemperature.Refresh();
                    // The temperature label shows a blank value until the next sample replaces it.
                    this.lblTemperature.Text = string.Format("{0}:       °C", LangService.Resources["UcMeter_Temperature"]);

                    this.lblPressure.Top = 127 + this.lblPressureTop;
                    this.lblPressure.Font = this.MaxPressureFont;
                    this.lblPressure.Refresh();

                    // Only a run that is already logging is restarted; when not logging, the
                    // curves are just cleared.
                    if (this.LogFlag)
                    {
                        this.DataPicker.SetInitPickPara();
                        this.DataPicker.Log();
                    }
                    // Makes the next UpdateUI redraw the alarm lines, since ClearCurve and the
                    // rescale do not restore them.
                    this.IsNeedRefreshAlarm = true;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    this.Waitting = false;
                }
            }
        }

        /// <summary>
        /// The info panel is repainted before the base refresh runs.
        /// </summary>
        public override void Refresh()
        {
            this.RefreshBasicInfo();
            base.Refresh();
        }


        /// <summary>
        /// Repaints the info panel on the UI thread. Before Load it does nothing, and any exception
        /// from the cross-thread call is logged instead of being passed on.
        /// </summary>
        public override void RefreshBasicInfo()
        {
            try
            {
                if (_IsLoad)
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new RefreshBasicInfoDelegate(this.RefreshBasicInfo));
                    }
                    else
                    {
                        this.pnlInfo.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        public override void SelectedSetFunction()
        {
            pnlInfo.Refresh();
        }

        /// <summary>
        /// Looks up the display name under the GaugeName section keyed by serial number. When the
        /// entry is empty or equals the literal checked here, it writes the gauge type first and
        /// then reads the entry back. For example, a serial number with no entry returns the gauge
        /// type. pnlInfo_Paint calls this on every repaint.
        /// </summary>
        public override string getMeterName()
        {
            string fullName = GlobalParameters.ProfileFilePath;
            string linkLableText = Utilities.ReadINIValue(fullName, "GaugeName", MeterInfo.SN);

            if (string.IsNullOrEmpty(linkLableText) || linkLableText.Equals("Telveria160"))
            {
                Utilities.WriteINIValue(fullName, "GaugeName", MeterInfo.SN, MeterInfo.GaugeType);
            }
            linkLableText = Utilities.ReadINIValue(fullName, "GaugeName", MeterInfo.SN);
            return linkLableText;
        }

        /// <summary>
        /// Acts only while logging and only when reset is true. The progress bar is hidden when no
        /// test time is set. Its value is clamped before the maximum is lowered to TotalSeconds, so
        /// that the value never exceeds the new maximum.
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), reset);
            }
            else
            {
                var watch = Stopwatch.StartNew();

                if (this.LogFlag & reset)
                {
                    this.progressBarEx1.Visible = !this.DataPicker.CollectSetting.NoSetTestTime;
                    int maximum = this.DataPicker.CollectSetting.TotalSeconds;

                    if (this.progressBarEx1.Value > maximum)
                    {
                        this.progressBarEx1.Value = maximum;
                    }
                    this.progressBarEx1.Maximum = maximum;
                }
            }
        }

        public virtual event ChangeModuleDelegate ChangedModule;

        /// <summary>
        /// Makes this meter the main form's selected meter, moves focus to textBox1 and applies the
        /// chart style. The panel is repainted at the end so that pnlInfo_Paint picks the selected
        /// gradient.
        /// </summary>
        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(this.SelectMe));
            }
            else
            {
                this.MainForm.SelectedUcMeter = this;
                textBox1.Focus();
                textBox1.Select();
                this.ActiveControl = this.textBox1;
                this.ApplyChartStyle(true);
                this._Selected = true;
                this.SelectedItemChangedFun();
                this.pnlInfo.Refresh();
            }
        }

        /// <summary>
        /// btnLog.Tag is where the logging state is stored: "1" or "0" here, read back by
        /// LogFlagGetFunction. The progress bar is shown only when logging and a test time is set.
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), logflag);
            }
            else
            {
                this.btnLog.Tag = (logflag ? "1" : "0");                

                if (this.DataPicker != null && this.DataPicker.CollectSetting != null && !this.DataPicker.CollectSetting.NoSetTestTime)
                {
                    this.progressBarEx1.Visible = logflag;
                }
                else
                    this.progressBarEx1.Visible = false;

                if (logflag)
                {
                    this.btnLog.Image = Properties.Resources.ballred;
                    this.progressBarEx1.Minimum = 0;
                    // Here the maximum is in seconds, as in ReCollect, whereas Log sets it as
                    // minutes × 100.
                    this.progressBarEx1.Maximum = this.DataPicker.CollectSetting.TotalSeconds;
                    this.progressBarEx1.Value = 0;
                }
                else
                {
                    this.btnLog.Image = Properties.Resources.ballgreen;
                }
            }
        }

        /// <summary>
        /// Derives the log state from the button tag, which the designer initialises to "0", so a
        /// new control reports that it is not logging.
        /// </summary>
        public override bool LogFlagGetFunction()
        {
            return this.btnLog.Tag.ToString().Equals("1");
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            StartStopLog();
            return;
        }

        /// <summary>
        /// Toggles the pause state and swaps the pause button's icon and tooltip between the
        /// continue and pause images.
        /// </summary>
        private void exButton2_Click(object sender, EventArgs e)
        {
            IsPause = !IsPause;
            if (this.IsPause == true && BtnPause.Image != Properties.Resources.GoOn)
            {
                BtnPause.Image = Properties.Resources.GoOn;
                toolTip1.SetToolTip(BtnPause, LangService.Resources["Continue"]);
            }
            else
            {
                if (BtnPause.Image != Properties.Resources.suspend)
                {
                    BtnPause.Image = Properties.Resources.suspend;
                    toolTip1.SetToolTip(BtnPause, LangService.Resources["Pause"]);
                }
            }
        }

        /// <summary>
        /// Toggles the leak mode and shows or hides the main form's leak panel. The tooltip is set
        /// to the name of the mode the next click switches to.
        /// </summary>
        private void btnLeak_Click(object sender, EventArgs e)
        {
            IsLeakTest = !IsLeakTest;
            if (this.IsLeakTest)
            {
                this.MainForm.SetTopPDpanelShow();
                toolTip1.SetToolTip(btnLeak, LangService.Resources["Common Log"]);
            }
            else
            {
                this.MainForm.SetTopPDpanelHide();
                toolTip1.SetToolTip(btnLeak, LangService.Resources["Leak Test"]);
            }
        }

        private void UcMeter_Load(object sender, EventArgs e)
        {
            _IsLoad = true;
        }

        /// <summary>
        /// Opens the settings dialog on its first tab.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            this.OpenSettingsForm(0);
        }

        #region Leak Log

        /// <summary>
        /// Writes the leak-start record on a thread-pool task, using the picker's record ID, the
        /// time of the last logged sample, the current value string and the temperature converted
        /// to the software unit. Nothing is written until at least one sample has been logged.
        /// </summary>
        public override void SetLeakStartAsynic()
        {
            Task.Factory.StartNew(() =>
            {
                if (this.DataPicker.LastLogData != null)
                {
                    LeakDBHelper.SetLeakStart(this.DataPicker.RecordID,
                                                      this.DataPicker.LastLogData == null ? DateTime.Now : this.DataPicker.LastLogData.Date,
                                                      this.MeterInfo.RealValueString, Temperature.ConvertTo(this.MeterInfo.RealTemperature,
                                                      this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });

        }

        /// <summary>
        /// Mirror of SetLeakStartAsynic that writes the leak-stop record with the same fields.
        /// </summary>
        public override void SetLeakStopAsynic()
        {
            Task.Factory.StartNew(() =>
            {
                if (this.DataPicker.LastLogData != null)
                {
                    LeakDBHelper.SetLeakStop(this.DataPicker.RecordID,
                                                      this.DataPicker.LastLogData == null ? DateTime.Now : this.DataPicker.LastLogData.Date,
                                                      this.MeterInfo.RealValueString, Temperature.ConvertTo(this.MeterInfo.RealTemperature,
                                                      this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });

        }
        #endregion

        /// <summary>
        /// Selects this meter first so the dialog applies to it. After OK, the scaled marker is
        /// updated from the possibly changed profile. Changed intervals during logging restart the
        /// data through ReCollect; otherwise only the chart style is reapplied.
        /// </summary>
        private void OpenSettingsForm(int defaultSelectedTabPage)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }

            frmCollectSetting frm = new frmCollectSetting(MeterInfo);

            frm.SelectedTabPage = defaultSelectedTabPage;


            if (frm.ShowDialog() == DialogResult.OK)
            {
                ShowScaledMarker(MeterInfo);
                if (frm.ModifiedIntervals && LogFlag)
                {
                    this.ReCollect();
                }
                else
                {
                    this.ApplyChartStyle(true);
                }
            }
        }

        /// <summary>
        /// Clearing restarts the displayed data through ReCollect, and only while the meter is
        /// online.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            if (MeterInfo.Status != MeterStatus.Online) return;
            this.ReCollect();
            return;
        }

        /// <summary>
        /// Zeroing is ignored in high-speed mode. Otherwise the device's SetZero result picks the
        /// success or failure message key.
        /// </summary>
        private void btnZero_Click(object sender, EventArgs e)
        {
            if ((this.DataPicker as DPS_EXDataPicker).CollectSetting.IsHignSpeedMode)
                return;
            string msg = (this.DataPicker as DPS_EXDataPicker).MachineInstance.SetZero() ? "ZeroFunction_Success" : "ZeroFunction_Fail";

            MessageBox.Show(LangService.Resources[msg]
                , LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);

        }

        /// <summary>
        /// Shared click handler for the chart, panel, labels and text box: any click on them
        /// selects this meter.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
        }

        /// <summary>
        /// Export is refused while logging. Otherwise it opens the data manager for this meter's
        /// serial number.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
                this.SelectMe();
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            frmDataManager f = new frmDataManager(this.MeterInfo.SN);
            f.ShowDialog();
        }

        /// <summary>
        /// Double-clicking selects this meter and then switches the main form's view.
        /// </summary>
        private void realCurve_DoubleClick(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            this.MainForm.ChangeView();
        }

        /// <summary>
        /// Paints the info panel: a vertical gradient that depends on selection, then the model,
        /// serial, range, status and port captions and values. It also sets every button's Enabled
        /// state and reloads the meter name from the profile file on each repaint.
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, pnlInfo.Width, pnlInfo.Height);
            if (Selected)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, MyColors.PanelOverflowBackgroundPressed, MyColors.PanelOverflowBackgroundSelectedSouth, 90))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            else
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, MyColors.TabContentNorth, MyColors.TabContentSouth, 90))
                {
                    g.FillRectangle(brush, rect);
                }
            }

            int SD = 0;
            int Status_Diff = 0;
            int ROW_Diff = 0;
            int COL_Diff = 0;

            // Position tweaks come from language resources, and text that is not a number counts
            // as 0. For example, UcMeter_COL_DIFF = "10" moves every column 10 pixels right, and
            // the serial caption also moves left by UcMeter_SN_DIFF.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out SD)) SD = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out ROW_Diff)) ROW_Diff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out COL_Diff)) COL_Diff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out Status_Diff)) Status_Diff = 0;

            int Status = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out Status)) Status = 0;
            int ench_Diff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ench_Diff"], out ench_Diff)) ench_Diff = 0;
            string statusString = this.MeterInfo.Status.ToString();
            // Online: the log button stays enabled, while settings, clear, export, pause and leak
            // are disabled during logging. Zero and unit also need the picker to be out of
            // high-speed mode. Upload is disabled in both branches.
            if (this.MeterInfo.Status == MeterStatus.Online)
            {
                btnLog.Enabled = true;
                btnSet.Enabled = !this.LogFlag;
                btnClear.Enabled = !this.LogFlag;
                btnUnit.Enabled = !(this.DataPicker as DPS_EXDataPicker).CollectSetting.IsHignSpeedMode && !this.LogFlag;
                btnExport.Enabled = !this.LogFlag;
                btnUpload.Enabled = false;
                BtnPause.Enabled = !this.LogFlag;
                btnLeak.Enabled = !this.LogFlag;
                btnZero.Enabled = !(this.DataPicker as DPS_EXDataPicker).CollectSetting.IsHignSpeedMode && !this.LogFlag;
                statusString = LangService.Resources["OnlineStatus"];
            }
            else
            {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUnit.Enabled = false;
                btnExport.Enabled = false;
                btnUpload.Enabled = false;
                btnLeak.Enabled = false;
                BtnPause.Enabled = false;
                btnZero.Enabled = false;
                statusString = LangService.Resources["Offlinestatus"];
            }


            // Captions start near x = 5 and values at x = 55, in rows 21 pixels apart from y = 7.
            // All of them are shifted by the language offsets.
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Model"]), this.pnlInfo.Font, Brushes.Black, 5 + COL_Diff, 7 + ROW_Diff);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_SN"]), this.pnlInfo.Font, Brushes.Black, 8 + COL_Diff - SD, 28 + ROW_Diff);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Range"]), this.pnlInfo.Font, Brushes.Black, 5 + COL_Diff, 49 + ROW_Diff);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Status"]), this.pnlInfo.Font, Brushes.Black, 6 + COL_Diff - Status_Diff, 70 + ROW_Diff);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Port"]), this.pnlInfo.Font, Brushes.Black, 6 + COL_Diff - Status_Diff, 91 + ROW_Diff);

            this.linkLabelName.Text = this.getMeterName();

            g.DrawString(this.MeterInfo.SN, this.pnlInfo.Font, Brushes.Black, 55 + COL_Diff, 28 + ROW_Diff);
            g.DrawString(this.MeterInfo.Range, this.pnlInfo.Font, Brushes.Black, 55 + COL_Diff, 49 + ROW_Diff);
            g.DrawString(statusString, this.pnlInfo.Font, Brushes.Black, 55 + COL_Diff, 70 + ROW_Diff + ench_Diff);
            g.DrawString(this.MeterInfo.PortName, this.pnlInfo.Font, Brushes.Black, 55 + COL_Diff, 91 + ROW_Diff);

            // The scaled marker is drawn at the right of the model row only while Scaled is true.
            if (Scaled) g.DrawString(string.Format("[{0}]", LangService.Resources["ScaledMarker"]), ScaledFont, Brushes.Black, 112 + COL_Diff, 7 + ROW_Diff);
        }

        /// <summary>
        /// Renames the meter through the editor and shows the new name only when the dialog returns
        /// OK.
        /// </summary>
        private void linkLabelName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmLinkLabelNameEidtor f = new frmLinkLabelNameEidtor(this.MeterInfo.SN, this.linkLabelName.Text);
            if (f.ShowDialog() == DialogResult.OK)
            {
                this.linkLabelName.Text = f.meterName;
            }
        }

        private void lblPressure_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                this.lblPressure.SizeChanged -= new System.EventHandler(this.lblPressure_SizeChanged);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            finally
            {
                this.lblPressure.SizeChanged += new System.EventHandler(this.lblPressure_SizeChanged);
            }


        }

        /// <summary>
        /// The unit dialog gets both the gauge and this control.
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {
            frmUnitChange f = new frmUnitChange(this.MeterInfo, this);
            f.ShowDialog();
        }

        /// <summary>
        /// Only the selected meter sends its value to the large pressure display.
        /// </summary>
        private void ShowLargeFontPressureValue(Gauge pGauge)
        {
            if (this.Selected)
            {
                OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }
        }

        /// <summary>
        /// Recomputes Scaled from the device profile and repaints the panel only when the value
        /// changes. UpdateUI calls this for every sample, so an unchanged state costs no repaint.
        /// For example, factor 1 with offset 0.5 counts as scaled.
        /// </summary>
        private void ShowScaledMarker(Gauge pGauge)
        {
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory != 1 || pGauge.DeviceProfile.ReadingOffsetValue != 0)
            {
                if (!this.Scaled)
                {
                    this.Scaled = true;
                    this.RefreshBasicInfo();
                }
            }
            else
            {
                if (this.Scaled)
                {
                    this.Scaled = false;
                    this.RefreshBasicInfo();
                }
            }
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// In the designer, timerTwinkle's Tick event is wired to this handler, so the pressure
        /// label alternates between the alarm colour and the normal colour once per timerTwinkle
        /// tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (flashPara)
            {
                this.lblPressure.ForeColor = AlarmFontColor;
            }
            else
            {
                this.lblPressure.ForeColor = NoAlarmFontColor;
            }
            flashPara = !flashPara;
        }

        #region Move Event

        // 鼠标按下事件
        private void UcMeter_MouseDown(object sender, MouseEventArgs e)
        {
            // Every press records a new start point and clears the drag state, so each press can
            // start at most one drag.
            moveStartX = e.X;
            moveStartY = e.Y;
            isDragging = false;
        }

        private void UcMeter_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button ends the drag state, so the next press can start another drag.
            isDragging = false;
        }

        /// <summary>
        /// With the left button held, a drag starts once the squared distance from the press point
        /// exceeds radius. The control itself is the drag data. DoDragDrop returns only when the
        /// drag ends, and isDragging is then set so that further moves in the same press do
        /// nothing.
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging == false)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (radius > 0)
                    {
                        int tmpValue_x = moveStartX - e.X;
                        int tmpValue_y = moveStartY - e.Y;
                        if (tmpValue_x * tmpValue_x + tmpValue_y * tmpValue_y > radius)
                        {
                            DragDropEffects dde = this.DoDragDrop(this,//拖拽的数据内容
                                DragDropEffects.Copy //复制 
                                | DragDropEffects.Move //转移 
                                | DragDropEffects.Link //链接 
                                | DragDropEffects.Scroll //滚动 
                                );
                            isDragging = true;
                        }

                        else
                        {
                            //避免鼠标指针在指定的位置晃动引起误认为是拖动。
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Entry point for each sample. Samples are dropped while Waitting is set; otherwise the
        /// call moves to the UI thread. It then checks the alarm limits and, unless the main form
        /// has paused UI updates, updates the labels, the small chart and the full charts.
        /// </summary>
        public void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            if (this.Waitting) return;
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateUIDelegate(this.UpdateUI)
                    , showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge);
            }
            else
            {
               
                // Sample number 0 marks the start of a run, so the display start time is taken
                // from it.
                if (count == 0)
                {
                    this.DataShowStartTime = DateTime.Now;
                }

                // The alarm lines span AlarmXaxisPointMainFormDistance points. Once count comes
                // within AlarmPointOverRealLimit of that end, the span doubles and the lines are
                // redrawn. For example, with a span of 100 and a limit of 10, sample 91 makes the
                // span 200.
                if (count > AlarmXaxisPointMainFormDistance - AlarmPointOverRealLimit)
                {
                    AlarmXaxisPointMainFormDistance *= 2;
                    this.SetAlarmLine();
                }

                if (this.IsNeedRefreshAlarm)
                {
                    this.SetAlarmLine();
                }

                #region Set Alarm Show
                // The comparisons are strict, so a value equal to a limit is not an alarm. A NaN
                // reading makes both comparisons false, which clears the alarm.
                bool isBigger = false, isSmaller = false;
                if (AlarmUp != null)
                {
                    isBigger = pGauge.RealValue > (double)AlarmUp == true ? true : false;
                }

                if (AlarmDown != null)
                {
                    isSmaller = pGauge.RealValue < (double)AlarmDown == true ? true : false;
                }

                // An alarm starts flashing and the looping beep; a normal reading stops both and
                // restores the label colour.
                if (isSmaller | isBigger)
                {
                    this.IsNeedShowFontTwinkleColor = true;
                    this.timerTwinkle.Start();
                    SetSmallChatFontRedShow();
                }
                else
                {
                    this.IsNeedShowFontTwinkleColor = false;
                    this.timerTwinkle.Stop();
                    ReCoverSmallChatFontShow();
                }
                #endregion
                // While the main form has paused UI updates, only the alarm state above is
                // refreshed and the sample is not drawn anywhere.
                if (!this.MainForm.PauseUpdateUI)
                {
                    this.ShowScaledMarker(pGauge);

                    if (showText && !IsPause)
                    {
                        // The label is rewritten only when the text differs, which avoids a
                        // repaint for every identical reading.
                        if (!this.lblPressure.Text.Equals(pGauge.RealPressure))
                        {
                            this.lblPressure.Text = pGauge.RealPressure;
                            this.btnZero.Enabled = !(this.DataPicker as DPS_EXDataPicker).CollectSetting.IsHignSpeedMode && !this.LogFlag;
                            this.btnUnit.Enabled = !(this.DataPicker as DPS_EXDataPicker).CollectSetting.IsHignSpeedMode && !this.LogFlag;
                            this.lblPressure.Refresh();
                        }
                        this.ShowLargeFontPressureValue(pGauge);

                        Temperature tempValue = Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit);
                        if (!this.lblTemperature.Text.Equals(tempValue.ToString()))
                        {
                            this.lblTemperature.Top = 117 + this.lblTemperatureTop;
                            this.lblTemperature.Text = string.Format("{0}: {1}", LangService.Resources["UcMeter_Temperature"], tempValue);
                            this.lblTemperature.Refresh();
                        }
                    }

                    // The small chart keeps receiving points during a pause; only the full charts
                    // are buffered.
                    if (showAbbrCurve)
                    {
                        this.AddRealCurveValue(count, pGauge);
                    }

                    if (showAllCurve)
                    {
                        // While paused, the sample is stored with its count and elapsed time, so
                        // that it can be plotted later at its original position.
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
                                    this.AddChartValue(item.Item1, item.Item2, item.Item3);
                                }
                                this.PauseCollection.Clear();
                            }
                            else
                            {
                                this.AddChartValue(count, timeValue, pGauge);
                            }
                        }

                    }
                    // Processes pending window messages so that the refreshed labels and charts
                    // paint before control returns to the caller.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }
        /// <summary>
        /// Toggles recording. A leak test is refused in high-speed mode. A leak start asks for leak
        /// settings and fills in the unit-under-test details, and a leak stop ends the leak
        /// display. A normal start requires a record name when the picker asks for one. Cancelling
        /// a dialog returns without changing the log state.
        /// </summary>
        public override void StartStopLog()
        {
            if (this.IsLeakTest && (this.DataPicker as DPS_EXDataPicker).CollectSetting.IsHignSpeedMode)
            {
                var dr = MessageBox.Show(LangService.Resources["Leak_Test_MatchMode_Fail"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                this.MainForm.ClearMarkLine();

                // Called with the state that follows the toggle. If the leak dialog is cancelled,
                // it is called again with the current LogFlag before returning.
                this.MainForm.SetLeakEnabled(!this.LogFlag);
                if (IsLeakTest)
                {
                    if (!this.LogFlag)
                    {
                        Forms.Leak_Setting leakForm = new Forms.Leak_Setting(this.MeterInfo.RealUnit);
                        if (leakForm.ShowDialog() == DialogResult.OK)
                        {
                            this.LeakSetting = leakForm.LeakSetting;
                            string inter = string.Empty;
                            // The interval is stored as text. In high-speed mode it is the rate
                            // with "Hz" appended; otherwise it is total seconds, so 0 h 1 min 30 s
                            // gives "90".
                            if ((this.DataPicker as DPS_EXDataPicker).CollectSetting.IsHignSpeedMode)
                                inter = (this.DataPicker as DPS_EXDataPicker).CollectSetting.HignSpeedInterval + "Hz";
                            else
                                inter = ((decimal)((this.DataPicker as DPS_EXDataPicker).CollectSetting.IntervalHours * 3600)
                                    + (this.DataPicker as DPS_EXDataPicker).CollectSetting.IntervalMinutes * 60
                                    + (this.DataPicker as DPS_EXDataPicker).CollectSetting.IntervalSeconds).ToString();
                            this.LeakSetting.Internal = inter;

                            this.LeakUUTInfo.Model = this.MeterInfo.GaugeType;
                            this.LeakUUTInfo.RangeUp = this.MeterInfo.RangeHigh;
                            this.LeakUUTInfo.RangeDown = this.MeterInfo.RangeLow;
                            this.LeakUUTInfo.RangeUnit = this.MeterInfo.RangeUnit;
                            this.LeakUUTInfo.Unit = this.MeterInfo.RealUnit;
                            this.LeakUUTInfo.SN = this.MeterInfo.SN;
                            // The main form shows the leak target only when the settings contain a
                            // set point.
                            if (this.LeakSetting?.SetPoint != null)
                            {
                                this.MainForm.SetLeakTargetLbl(this.LeakSetting);
                            }
                        }
                        else
                        {
                            this.MainForm.SetLeakEnabled(LogFlag);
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
                    if (!this.LogFlag && this.DataPicker.IsRecordName)
                    {
                        var RecordNameEditor = new frmRecordNameEditor(this.linkLabelName.Text, true);
                        RecordNameEditor.ShowDialog();

                        if (RecordNameEditor.DialogResult != DialogResult.OK || string.IsNullOrEmpty(RecordNameEditor.RecordName))
                        {
                            return;
                        }
                        this.DataPicker.RecordName = RecordNameEditor.RecordName;
                    }
                }

                if (!this.Selected)
                {
                    this.SelectMe();
                }

                // Selects this meter first, then flips the log state through Log.
                this.Log(!this.LogFlag);
            }
        }

        /// <summary>
        /// Collapses the temperature chart host to height 0 when temperature is not recorded and
        /// restores it to 150 otherwise. The height is set only when it differs.
        /// </summary>
        public void RefreshIsHideTemperatureChart()
        {
            if (!this.IsRecordTemperature())
            {
                if (ElementTemperatureHost.Height != 0)
                {
                    this.ElementTemperatureHost.Height = 0;
                }
            }
            else
            {
                if (!(ElementTemperatureHost.Height == 150))
                {
                    this.ElementTemperatureHost.Height = 150;
                }
            }

            this.ChartViewPanel.Refresh();
        }

        /// <summary>
        /// Shows "---" for both readings. The change runs through Invoke so that it works from any
        /// thread.
        /// </summary>
        public void SetNoValueShow()
        {
            this.Invoke(new MethodInvoker(delegate
            {
                this.lblPressure.Text = "---";
                this.lblTemperature.Text = "---";
            }));

            LogWrapper.Debug(this.MeterInfo.SN + "_SetNoValueShow");
        }

        #region Remove Device
        /// <summary>
        /// Removal is passed on to OnRemoveFun with this meter's port name.
        /// </summary>
        public void RemoveDevice(string serialNumber)
        {
            this.OnRemoveFun(serialNumber, this.MeterInfo.PortName);
        }
        #endregion



        /// <summary>
        /// Draws or clears the named limit line on the small chart only; SetAlarmLine() also
        /// handles the main chart.
        /// </summary>
        public void SetAlarmLine(string lineName, double YValue)
        {
            SetAlarmLineInSmallChart(realCurve, lineName, YValue);
        }

        public void ClearAlarmLine(string lineName)
        {
            ClearAlarmLineInSmallChart(realCurve, lineName);
        }

        /// <summary>
        /// Starts a looping beep keyed by this meter's serial number together with timer1.
        /// </summary>
        public void SetSmallChatFontRedShow()
        {
            BeepHelper.BeepPlayLooping(this.MeterInfo.SN);
            this.timer1.Start();
        }

        /// <summary>
        /// Stops the beep for this serial number and timer1, and puts the pressure label back in
        /// the normal colour in case it was left showing the alarm colour.
        /// </summary>
        public void ReCoverSmallChatFontShow()
        {
            BeepHelper.Stop(this.MeterInfo.SN);
            this.timer1.Stop();

            this.lblPressure.ForeColor = NoAlarmFontColor;
        }

        /// <summary>
        /// CheckAlarmLimit runs first, and AlarmUp and AlarmDown are read afterwards. Each limit is
        /// then drawn on both the small chart and ChartPressure, or cleared from both when null.
        /// IsNeedRefreshAlarm ends false in every case.
        /// </summary>
        public void SetAlarmLine()
        {
            this.CheckAlarmLimit();

            if (AlarmUp != null)
            {
                this.SetAlarmLine(upLineName, (double)AlarmUp);
                this.SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)AlarmUp);
                this.IsNeedRefreshAlarm = false;
            }
            else
            {
                this.ClearAlarmLineInMainForm(GaintChartAlarmUpPSource);
                this.ClearAlarmLine(upLineName);
                this.IsNeedRefreshAlarm = false;
            }

            if (AlarmDown != null)
            {
                this.SetAlarmLine(downLineName, (double)AlarmDown);
                this.SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)AlarmDown);
                this.IsNeedRefreshAlarm = false;
            }
            else
            {
                this.ClearAlarmLineInMainForm(GaintChartAlarmDownPSource);
                this.ClearAlarmLine(downLineName);
                this.IsNeedRefreshAlarm = false;
            }
        }

        #region rgog

        /// <summary>
        /// Depth-first, pre-order walk: each child comes before its own descendants. A panel
        /// holding two buttons gives [panel, button1, button2], and the base control itself is not
        /// included.
        /// </summary>
        public static List<Control> GetAllControls(Control basement)
        {
            List<Control> list = new List<Control>();

            for (int i = 0; i < basement.Controls.Count; i++)
            {
                list.Add(basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0)
                {
                    list.AddMany<Control>(GetAllControls(basement.Controls[i]));
                }
            }
            return list;
        }
        #endregion

        #region 实时曲线
        /// <summary>
        /// Builds the WPF pressure chart with the pressure line and both alarm lines, and the
        /// temperature chart, and places them in their element hosts. It then rebuilds the small
        /// chart's series and applies the alarm lines and axis scales.
        /// </summary>
        private void InitCurve()
        {
            LogWrapper.Info("NewCHart-(DynamicDataDisplay)");


            ChartPressure = new ChartView(true);
            LogWrapper.Info("sourcePressure");
            SourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
            ChartPressure.AddLineGraph(SourcePressure, System.Windows.Media.Color.FromArgb(PressureColor.A, PressureColor.R, PressureColor.G, PressureColor.B), 2, LangService.Resources["ChartView_Pressure"]);


            ChartPressure.AddLineGraph(GaintChartAlarmUpPSource, AlarmLineUpColorMainForm, LineWidthInMainForm, AlarmLineUpInMainFormName);
            ChartPressure.AddLineGraph(GaintChartAlarmDownPSource, AlarmLineDownColorMainForm, LineWidthInMainForm, AlarmLineDownInMainFormName);

            LogWrapper.Info("  this.ChartPressure....");
            ChartPressure.HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ChartPressure.plotter.IsBottomTitleVisible = false;
            ElementPressureHost.Child = ChartPressure;


            LogWrapper.Info("  this.ChartTemperature....");
            //温度线
            ChartTemperature = new ChartView(true);
            SourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();

            ChartTemperature.AddLineGraph(SourceTemperature, System.Windows.Media.Color.FromArgb(TemperatureColor.A, TemperatureColor.R, TemperatureColor.G, TemperatureColor.B), 2, LangService.Resources["ChartView_Temperature"]);
            ChartTemperature.plotter.IsHeaderVisible = false;
            ChartTemperature.plotter.IsBottomTitleVisible = false;

            ChartTemperature.LeftTitleText = DataAccess.SystemSet.Instance["TemperatureUnit"];

            ElementTemperatureHost.Child = ChartTemperature;
            // The small chart's title is kept and localised only for the Formal and TrialDemo
            // deployments; for any other deployment it is removed.
            if (MainForm.DeployVersion == Registeration.DeployVersionEnum.Formal ||
                MainForm.DeployVersion == Registeration.DeployVersionEnum.TrialDemo)
            {
                if (this.realCurve.Titles.Count > 0)
                {
                    this.realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
                }
            }
            else
            {
                this.realCurve.Titles.Clear();
            }

            // The designer's spline series is replaced by the series defined here.
            this.realCurve.Series.Clear();

            Series sPress = new Series("Pressure");
            sPress.ChartType = SeriesChartType.Line;
            sPress.BorderWidth = 1;
            sPress.Color = Color.OrangeRed;
            sPress.XValueType = ChartValueType.Double;

            // The alarm series are added before the pressure series, so the pressure line is drawn
            // on top of the limit lines.
            Series sH = UcMeterBase.IniSeries(upLineName, true);
            Series sL = UcMeterBase.IniSeries(downLineName, false);

            this.realCurve.Series.Add(sH);//最大
            this.realCurve.Series.Add(sL);//最小

            CheckAlarmLimit();
            if (AlarmUp != null)
            {
                this.SetAlarmLine(upLineName, (double)AlarmUp);
                this.SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)AlarmUp);
            }

            if (AlarmDown != null)
            {
                this.SetAlarmLine(downLineName, (double)AlarmDown);
                this.SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)AlarmDown);
            }

            this.realCurve.Series.Add(sPress);

            // The axes are set up only after the pressure series exists, because
            // InitAbbrChartYScale adds its first point to that series.
            this.SetConSTChartTimeScale(true);
            this.InitAbbrChartXScale(false);
            this.InitAbbrChartYScale(false);

            this.realCurve.Invalidate();
        }

        private void SetConSTChartTimeScale(bool refresh)
        {
            double scale = 1;
            if (DataPicker.CollectSetting == null)
            {
                scale = (1d / 60) * (double)MainForm.CollectSetting.TotalIntervalSeconds;
            }
            else
            {
                scale = (1d / 60) * (double)DataPicker.CollectSetting.TotalIntervalSeconds;
            }

            if (scale < 0.02) scale = 0.02;
            scale = Math.Round(scale, 2);
        }

        /// <summary>
        /// Resets the X axis to 0..RealCurveTimeSpan with labels and grid every 2 units. The
        /// default span of 10 gives five grid intervals.
        /// </summary>
        private void InitAbbrChartXScale(bool refresh)
        {
            this.realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            this.realCurve.ChartAreas[0].AxisX.Minimum = 0;
            this.realCurve.ChartAreas[0].AxisX.Maximum = this.RealCurveTimeSpan;
            this.RemoveOldestValueTimespan = RealCurveTimeSpan;

            this.realCurve.ChartAreas[0].AxisX.Interval = 2;
            this.realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;

            this.realCurve.Invalidate();
        }

        /// <summary>
        /// Sets the Y range around the current reading. Errors are logged, and the first point is
        /// still added at X = 0, tagged with the current unit so that AddRealCurveValue can detect
        /// a unit change.
        /// </summary>
        private void InitAbbrChartYScale(bool refresh)
        {
            try
            {
                double AxisYMin = 0, AxisYMax = 0;
                // When the reading is NaN, GetAxisYLimitValue leaves both bounds at 0.
                GetAxisYLimitValue(MeterInfo, ref AxisYMin, ref AxisYMax);
                this.realCurve.ChartAreas[0].AxisY.Minimum = (double)AxisYMin;
                this.realCurve.ChartAreas[0].AxisY.Maximum = (double)AxisYMax;
                this.realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            DataPoint dpr = new DataPoint((double)0, (double)MeterInfo.RealValue);
            dpr.Tag = MeterInfo.TargetUnit;
            realCurve.Series["Pressure"].Points.Add(dpr);
        }

        /// <summary>
        /// Rescales only when there is a gauge with a real reading, since the Y range is centred on
        /// that reading.
        /// </summary>
        private void InitCurveScale()
        {
            if (MeterInfo == null || double.IsNaN(MeterInfo.RealValue)) return;

            this.SetConSTChartTimeScale(true);
            this.InitAbbrChartXScale(false);
            this.InitAbbrChartYScale(false);

            this.realCurve.Invalidate();
        }

        /// <summary>
        /// Resets the picker's start time and empties both WPF line sources and the small chart's
        /// pressure points. The alarm-line sources are left unchanged.
        /// </summary>
        private void ClearCurve()
        {
            this.DataPicker.StartDateTime = DateTime.Now;
            SourcePressure.Collection.Clear();
            SourceTemperature.Collection.Clear();

            if (realCurve.Series["Pressure"] != null)
            {
                realCurve.Series["Pressure"].Points.Clear();
            }
        }

        /// <summary>
        /// Centres a range on the reading, sized by its number of decimals. With 0 decimals, 12.6
        /// rounds to 13, giving 11..15. With 1 decimal, 12.6 rounds to 13 ± 5, giving 8..18. With 3
        /// decimals, 1.2346 rounds to 1.23 ± 0.05. NaN leaves the bounds unchanged.
        /// </summary>
        private void GetAxisYLimitValue(Gauge pGauge, ref double AxisYMin, ref double AxisYMax)
        {
            try
            {
                if (double.IsNaN(pGauge.RealValue))
                {
                    return;
                }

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
                // Math.Round throws when asked for more than 15 digits, so very high decimal
                // counts fall back to reading ± 0.01.
                AxisYMin = Math.Round(pGauge.RealValue - 0.01, 2);
                AxisYMax = Math.Round(pGauge.RealValue + 0.01, 2);

                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Adds one small-chart point at X = count. The Y axis only grows, and only when a reading
        /// reaches or passes an edge. The X axis grows when the count reaches 80% of its maximum.
        /// </summary>
        private void AddRealCurveValue(int count, Gauge pGauge)
        {
            if (double.IsNaN(pGauge.RealValue)) return;

            Series series = this.realCurve.Series["Pressure"];

            if (series.Points.Count > 0)
            {
                //清除不同单位的值
                if (series.Points[0].Tag != null && !series.Points[0].Tag.ToString().Equals(pGauge.TargetUnit))
                {
                    series.Points.Clear();
                }
            }

            try
            {
                DataPoint newpoint = new DataPoint(count, pGauge.RealValue);
                newpoint.Tag = pGauge.TargetUnit;

                series.Points.Add(newpoint);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            try
            {
                double AxisYMin = 0, AxisYMax = 0;
                if (!double.IsNaN(pGauge.RealValue))
                {
                    // A reading exactly on a bound also triggers a recompute, and each bound is
                    // moved outward only, never inward.
                    if (pGauge.RealValue <= this.realCurve.ChartAreas[0].AxisY.Minimum
                        || pGauge.RealValue >= this.realCurve.ChartAreas[0].AxisY.Maximum)
                    {
                        GetAxisYLimitValue(pGauge, ref AxisYMin, ref AxisYMax);

                        if (this.realCurve.ChartAreas[0].AxisY.Minimum > AxisYMin) this.realCurve.ChartAreas[0].AxisY.Minimum = (double)AxisYMin;
                        if (this.realCurve.ChartAreas[0].AxisY.Maximum < AxisYMax) this.realCurve.ChartAreas[0].AxisY.Maximum = (double)AxisYMax;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            // With a maximum of 10, count 8 raises it to 20 with intervals of 4, and count 16
            // raises it to 30 with intervals of 6.
            if (count >= this.realCurve.ChartAreas[0].AxisX.Maximum * 0.8)
            {
                double curCount = this.realCurve.ChartAreas[0].AxisX.Maximum;
                this.realCurve.ChartAreas[0].AxisX.Maximum = curCount + 10;

                double scale = this.realCurve.ChartAreas[0].AxisX.Maximum / 5;
                this.realCurve.ChartAreas[0].AxisX.Interval = scale;
                this.realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = scale;
            }
        }

        /// <summary>
        /// Appends one point to each full chart, timed from the chart's origin; the first point
        /// after a clear resets both origins to now. While logging with a set test time, it also
        /// moves the progress bar to the elapsed seconds and updates its tooltip.
        /// </summary>
        private void AddChartValue(int count, double timeValue, Gauge pGauge)
        {
            try
            {
                if (ChartPressure.LeftTitleText != pGauge.TargetUnit)
                {
                    ChartPressure.LeftTitleText = pGauge.TargetUnit;
                }

                DateTime saveTime = DateTime.Now;

                TimeSpan span = saveTime - ChartPressure.OriTime;

                if (this.SourcePressure.Collection.Count == 0)
                {
                    ChartTemperature.OriTime = ChartPressure.OriTime = DateTime.Now;
                    span = new TimeSpan(0, 0, 0);
                }

                TimeAxisLineChartPoint pointPres = new TimeAxisLineChartPoint();
                pointPres.TimeAt = saveTime;
                pointPres.TimeLong = saveTime - ChartPressure.OriTime;
                pointPres.YValue = pGauge.RealValue;

                this.SourcePressure.Collection.Add(pointPres);

                // The temperature title follows the system temperature unit setting on every
                // sample.
                this.ChartTemperature.LeftTitleText = TemperatureUnit.Parse(SystemSet.Instance["TemperatureUnit"]).Symbol;

                TimeAxisLineChartPoint pointTem = new TimeAxisLineChartPoint();
                pointTem.TimeAt = saveTime;
                pointTem.TimeLong = saveTime - ChartTemperature.OriTime;
                pointTem.YValue = Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit).Value;

                if (!double.IsNaN(pointTem.YValue))
                    this.SourceTemperature.Collection.Add(pointTem);

                // By this point the pressure point has already been added, so a NaN reading here
                // only skips the progress update.
                if (double.IsNaN(pGauge.RealValue)) return;
                if (this.LogFlag && this.DataPicker != null && this.DataPicker.CollectSetting != null && !this.DataPicker.CollectSetting.NoSetTestTime)
                {
                    // Values outside the progress bar's range are skipped rather than clamped, so
                    // the bar stays at its last valid position.
                    int value = (int)Math.Round(timeValue, 0);
                    if (value < this.progressBarEx1.Minimum || value > this.progressBarEx1.Maximum) return;

                    this.progressBarEx1.Value = value;

                    // The elapsed seconds are split into hours, minutes and seconds. For example,
                    // 3725 s gives 1 h 2 min 5 s, shown as 00:01:02:05.
                    int totalSecondSpan = (int)timeValue;

                    int totalHourSpan = totalSecondSpan / 3600;
                    int totalMinuteSpan = (totalSecondSpan - totalHourSpan * 3600) / 60;
                    int totalSecondSpans = totalSecondSpan - totalHourSpan * 3600 - totalMinuteSpan * 60;
                    string tipValue = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n",
                        LangService.Resources["Logduration"],
                                          this.DataPicker.CollectSetting.TotalDays,
                                          this.DataPicker.CollectSetting.TotalHours,
                                          this.DataPicker.CollectSetting.TotalMinutes));
                    tipValue += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"],
                        totalHourSpan,
                        totalMinuteSpan,
                        totalSecondSpans);
                    this.toolTip1.SetToolTip(this.progressBarEx1, tipValue);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        #endregion
    }
}
