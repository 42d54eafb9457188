/*
 * Shows one pressure gauge as a control: an info panel painted by hand with action buttons, a
 * short rolling line chart of recent readings, and a full-history chart held in Chart. The
 * constructor binds the gauge: it gives the gauge a DeviceProfile, registers this control with it,
 * creates the DataPicker, and only then builds both charts, because the chart setup reads
 * dataPicker.CollectSetting. Readings arrive through UpdateUI, which moves onto the UI thread,
 * updates the labels and feeds AddRealCurveValue and AddChartValue. Log and ReCollect clear the
 * curves and the progress bar and start a new log through the DataPicker. Both set Waitting while
 * they work, so UpdateUI drops readings until they finish.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Diagnostics;
using BrareLia.Model;
using BrareLia;
using ConstKit.Windows.Drawing;
using LanguageSelect;
using BrareLia.BizLogic;
using System.Drawing.Drawing2D;
using BrareLia.Forms;
using BrareLia.Controls;
using BrareLia.Base;
using BrareLia.Registeration;

namespace BrareLia
{
    public partial class UcMeter : UserControl
    {
        /// <summary>
        /// Raised by SelectMe after this meter becomes the selected one.
        /// </summary>
        public event SelectedItemChangedDelegate SelectedItemChanged;
        /// <summary>
        /// Raised only for the selected meter, with the value text, the unit (empty when the
        /// reading is NaN) and this control.
        /// </summary>
        public event ShowPressureValueDelegate ShowPressureValue;
        /// <summary>
        /// Raised by RemoveDevice with the serial number and the gauge's port name.
        /// </summary>
        public event RemoveDeviceDelegate OnRemove;

        /// <summary>
        /// Log and ReCollect set this to true and clear it in their finally blocks. UpdateUI
        /// returns at once while it is true, before any thread marshaling.
        /// </summary>
        public bool Waitting { get; set; } =false;

        /// <summary>
        /// Set by the Load handler. Until then RefreshBasicInfo does nothing.
        /// </summary>
        bool _IsLoad = false;
        bool _Selected = false;

        /// <summary>
        /// The setter repaints pnlInfo because pnlInfo_Paint picks its gradient from this flag.
        /// Setting it does not raise SelectedItemChanged; only SelectMe does that.
        /// </summary>
        public bool Selected  
        {
            get { return _Selected; }
            set {
                _Selected = value;
                pnlInfo.Refresh(); 
            
            }
        }
     
        /// <summary>
        /// Replaced with a new instance each time InitCurve runs.
        /// </summary>
        public ConstKit.Windows.Drawing.Chart Chart { get; set; }
        public DigitalPressureGauge MeterInfo { get; set; }
        /// <summary>
        /// Stored as the string "1" or "0" in btnLog.Tag, which starts as "0". The setter goes
        /// through OnLogFlagChanging, which also swaps the button icon and prepares the progress
        /// bar.
        /// </summary>
        public bool LogFlag
        {
            get { return btnLog.Tag.ToString().Equals("1"); }
            set { OnLogFlagChanging(value); }
        }

        /// <summary>
        /// Starts at 9.8 and is overwritten with RealCurveTimeSpan (10) whenever
        /// InitAbbrChartXScale runs.
        /// </summary>
        double _RemoveOldestValueTimespan = 9.8d;
        public double RemoveOldestValueTimespan
        {
            get { return _RemoveOldestValueTimespan; }
            set { _RemoveOldestValueTimespan = value; }
        }

        /// <summary>
        /// Width of the short chart's visible X window. AddRealCurveValue never lets the window
        /// grow wider than this.
        /// </summary>
        double RealCurveTimeSpan=10d;

        /// <summary>
        /// The three pressure-label sizes that lblPressure_SizeChanged steps between. Which step is
        /// current is found by comparing Font.Size.
        /// </summary>
        Font MaxPressureFont = new Font("Calibri", 18f, FontStyle.Regular);
        Font MiddlePressureFont = new Font("Calibri", 14f, FontStyle.Regular);
        Font MinPressureFont = new Font("Calibri", 10.5f, FontStyle.Regular);
        /// <summary>
        /// Bold font for the scaled marker drawn in pnlInfo_Paint.
        /// </summary>
        Font ScaledFont = new Font("Calibri", 10.5f, FontStyle.Bold);

        /// <summary>
        /// Created in the constructor with this control as its owner. It holds the per-device
        /// CollectSetting, the chart style and the record name.
        /// </summary>
        private DataPicker dataPicker;
        public DataPicker DataPicker { get { return dataPicker; } }

        /// <summary>
        /// Must be set by the owner before readings arrive or the chart is double-clicked. UpdateUI
        /// reads its PauseUpdateUI and realCurve_DoubleClick calls its ChangeView, both without a
        /// null check.
        /// </summary>
        public MainForm AboutForm { get; set; }

        public UcMeter(DigitalPressureGauge pGauge)
        {
            InitializeComponent();
            // Fixes the height after InitializeComponent has applied the designer size.
            this.Height = 192;
            // Turns on user painting and double buffering so the gradient panel and charts redraw
            // without flicker.
            this.SetStyle(ControlStyles.UserPaint |
                    ControlStyles.ResizeRedraw |
                    ControlStyles.SupportsTransparentBackColor |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.OptimizedDoubleBuffer,
                    true);
            this.UpdateStyles();

            // The profile is attached before SetMeterControl. ShowScaledMarker later reads its
            // multiplying factor and offset from pGauge.DeviceProfile.
            DeviceProfile deviceProfile=new DeviceProfile(pGauge);
            pGauge.DeviceProfile=deviceProfile;
                
            this.MeterInfo = pGauge;
            lblPressure.Text = pGauge.RealPressure;

            lblTemperature.Text = string.Format("{0}:   {1} °C",
                LangService.Resources["UcMeter_Temperature"]
                , pGauge.RealTemperature);

            // Places the pressure value 20 px below the temperature line.
            lblPressure.Top = lblTemperature.Top + 20;
            MeterInfo.SetMeterControl(this);

            // Must come before InitCurve: SetConSTChartTimeScale reads dataPicker.CollectSetting
            // and would throw on a null dataPicker.
            dataPicker = new DataPicker(this);
            InitCurve();
        }

        #region ==========  Methods   ========== 

        /// <summary>
        /// Builds a new full chart with language, captions, fonts and zoom settings, and uses
        /// Chinese only for zh-CN and zh-TW. It then replaces the designer's series with a single
        /// "Pressure" line, applies the time scale, and sets both short-chart axes. The Y-axis step
        /// also seeds a first point at X = 0.
        /// </summary>
        internal void InitCurve()
        {
            Chart = new ConstKit.Windows.Drawing.Chart();
            Chart.CaptionFont = (Font)LangService.ChartFontDicts[SoftwareLangService.CurrentLanguageName];
            Chart.Language = ConstKit.Windows.Drawing.Language.En;
            if (SoftwareLangService.CurrentLanguageName.Equals("zh-CN")
                || SoftwareLangService.CurrentLanguageName.Equals("zh-TW"))
            {
                Chart.Language = ConstKit.Windows.Drawing.Language.中文;
            }

            Chart.XCaption = LangService.Resources["XCaption"];
            Chart.YCaption = LangService.Resources["Pressure"];

            Chart.Lines.Clear();
            Chart.AxisColor = Color.RoyalBlue;
            this.Chart.Font = new Font("Arial", 12.5f, FontStyle.Bold);
            Chart.AxisFont = new Font("Arial", 10f);
            Chart.AxisWidth = 1f;
            Chart.XDecimalPalces = 2;
            Chart.YDecimalPalces = 2;
            Chart.YZoomScale = 15;
            Chart.XZoomScale = 15;
            Chart.XScale = 0.5;
            Chart.YScale = 0.5;
            Chart.Palette.OriginLocation = new Point(180, 180);
            Chart.MapEnabled = false;

            // The designer's title is kept, with localized text, only in the Demo deployment.
            // Every other build removes it.
            if (MainForm.DeployVersion != DeployVersionEnum.Demo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }

            // The designer adds a spline series named Series1. All later code looks the series up
            // by the name "Pressure", so it is replaced here.
            realCurve.Series.Clear();
            Series s = new Series("Pressure");
            s.ChartType = SeriesChartType.Line;
            s.BorderWidth = 1;
            s.Color = Color.OrangeRed;
            s.XValueType = ChartValueType.Double;
            realCurve.Series.Add(s);
            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        /// <summary>
        /// Sets the full chart's X scale to twice the collection interval in minutes, rounded to 2
        /// places, with a floor of 0.02. The device's own setting wins, and the global MainForm
        /// setting is used when the device has none. Examples: 3 s gives 0.05, so XScale is 0.1.
        /// 0.6 s gives 0.01, which is clamped to 0.02, so XScale is 0.04. 20 s gives 0.333, rounded
        /// to 0.33, so XScale is 0.66.
        /// </summary>
        internal void SetConSTChartTimeScale(bool refresh)
        {
            double m = 1d;
            if (dataPicker.CollectSetting == null)
            {
                m = 1d / 60d * (double)MainForm.CollectSetting.TotalIntervalSeconds;
            }
            else
            {
                m = 1d / 60d * (double)dataPicker.CollectSetting.TotalIntervalSeconds;
            }
            if (m < 0.02)
            {
                m = 0.02d;
            }
            m = Math.Round(m, 2);

            Chart.XScale = m * 2d;
            Chart.XDecimalPalces = 2;

            if (refresh) this.Chart.Refresh();
        }

        /// <summary>
        /// Resets the short chart's X window to 0…RealCurveTimeSpan, with labels and grid lines
        /// every 2 units.
        /// </summary>
        internal void InitAbbrChartXScale(bool refresh)
        {
            this.realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            this.realCurve.ChartAreas[0].AxisX.Minimum = 0;
            this.realCurve.ChartAreas[0].AxisX.Maximum = RealCurveTimeSpan;
            _RemoveOldestValueTimespan = RealCurveTimeSpan;
            this.realCurve.ChartAreas[0].AxisX.Interval = 2d;
            this.realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2d;

            realCurve.Invalidate();
        }

        /// <summary>
        /// Centers the Y axis on the current reading using GetAxisYLimitValue. When the reading is
        /// NaN, the helper leaves both limits at 0. Any exception from setting the axis is
        /// swallowed.
        /// </summary>
        internal void InitAbbrChartYScale(bool refresh)
        {
            double minValue;
            double maxValue;
            try
            {
                minValue = 0d;
                maxValue = 0d;
                GetAxisYLimitValue(MeterInfo, ref minValue, ref maxValue);
                realCurve.ChartAreas[0].AxisY.Minimum = minValue;
                realCurve.ChartAreas[0].AxisY.Maximum = maxValue;
                realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
            }
            catch { }

            // The point's Tag holds the unit. AddRealCurveValue compares this Tag with the current
            // unit to detect a unit change.
            DataPoint d = new DataPoint(0, MeterInfo.RealValue);
            d.Tag = MeterInfo.TargetUnit;
            realCurve.Series["Pressure"].Points.Add(d);

        }

        /// <summary>
        /// Skips everything when there is no gauge or the reading is NaN. In that case no seed
        /// point is added and the axes keep their old limits.
        /// </summary>
        internal void InitCurveScale()
        {
            if (MeterInfo == null || double.IsNaN(MeterInfo.RealValue)) return;

            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);

            realCurve.Invalidate();
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. The progress bar is shown only when the device has
        /// its own setting with a test time. On start, the bar's Maximum is in hundredths of a
        /// minute, using whole minutes only: TotalSeconds 600 gives 10 × 100 = 1000, and 150 gives
        /// 2 × 100 = 200.
        /// </summary>
        private void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                object[] args = new object[1] { logflag };
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), args);
            }
            else
            {
                this.btnLog.Tag = logflag ? "1" : "0";
                if (dataPicker != null && dataPicker.CollectSetting != null
                    && !dataPicker.CollectSetting.NoSetTestTime)
                {
                    progressBarEx1.Visible = logflag;
                }
                else
                    progressBarEx1.Visible = false;


                if (logflag)
                {
                    this.btnLog.Image = global::BrareLia.Properties.Resources.ballred;
                    progressBarEx1.Minimum = 0;
                    // Falls back to the global MainForm setting when the device has none.
                    progressBarEx1.Maximum = (((dataPicker.CollectSetting ?? MainForm.CollectSetting).TotalSeconds / 60) * 100);
                    progressBarEx1.Value = 0;
                }
                else
                {
                    this.btnLog.Image = global::BrareLia.Properties.Resources.ballgreen;
                }
            }
        }

        /// <summary>
        /// In full-screen style, auto tracing is stopped and FullScreen is called. Otherwise auto
        /// tracing is turned on once, with interval 5. On reset, the chart is reset, the origin
        /// location and time scale are restored, and the origin value moves to the last point's X
        /// and to one below its Y, so the newest reading is in view before tracing resumes.
        /// </summary>
        internal void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                object[] args = new object[1] { reset };
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), args);
            }
            else
            {
                Stopwatch sw = Stopwatch.StartNew();

                if (this.DataPicker.ChartStyle == ChartStyle.FullScreen)
                {
                    this.Chart.AutoTraceLineTimerEnabled = false;
                    this.Chart.FullScreen();
                }
                else
                {
                    if (Chart.AutoTraceLineTimerEnabled != true)
                    {
                        Chart.AutoTraceLineTimerEnabled = true;
                        Chart.AutoTraceLineTimerInterval = 5;
                    }

                    if (reset)
                    {
                        Chart.Reset();
                        Chart.Palette.OriginLocation = new Point(180, 180);
                        SetConSTChartTimeScale(false);

                        if (Chart.Lines.Count > 0 && Chart.Lines["Pressure"].Points.Count > 0)
                        {
                            Chart.XOriginValue = Math.Round(Chart.Lines["Pressure"].EndPoint.X,
                                                            Chart.XDecimalPalces);
                            Chart.YOriginValue = Math.Round(Chart.Lines["Pressure"].EndPoint.Y - 1, Chart.YDecimalPalces);
                        }
                        Chart.AutoTraceLine("Pressure");
                    }
                }
                this.Chart.Refresh();

                // While logging, a reset also updates the bar's visibility and Maximum from the
                // current setting. Value is clamped first, so it never sits above the new Maximum.
                if (LogFlag & reset)
                {
                    progressBarEx1.Visible = !dataPicker.CollectSetting.NoSetTestTime;
            
                    int overflow = ((dataPicker.CollectSetting.TotalSeconds / 60) * 100);
                    if (progressBarEx1.Value > overflow)
                    {
                        progressBarEx1.Value = overflow;
                    }
                    progressBarEx1.Maximum = ((dataPicker.CollectSetting.TotalSeconds / 60) * 100);
                }
            }
        }



        /// <summary>
        /// Restarting StartDateTime makes elapsed time count from now. Both the full line and the
        /// short series are emptied.
        /// </summary>
        internal void ClearCurve()
        {
            dataPicker.StartDateTime = DateTime.Now;
            if (Chart.Lines.ContainsKey("Pressure")) Chart.Lines["Pressure"].Points.Clear();
            this.Chart.Refresh();

            if (this.realCurve.Series["Pressure"] != null)
            {
                this.realCurve.Series["Pressure"].Points.Clear();
            }
        }

        #endregion

        #region ==========  Events   ========== 

        /// <summary>
        /// Moves focus to textBox1 so this control becomes active, then restyles the chart with a
        /// reset. It sets _Selected directly rather than through the setter, raises
        /// SelectedItemChanged, and repaints the panel once at the end.
        /// </summary>
        public void SelectMe()
        {
            if (this.InvokeRequired)
            {
                object[] args = new object[] { };
                this.Invoke(new NoParameterDelegate(SelectMe), args);
            }
            else
            {
                textBox1.Focus();
                textBox1.Select();
                this.ActiveControl = textBox1;
                ApplyChartStyle(true);

                _Selected = true;
                if (SelectedItemChanged != null) SelectedItemChanged(this);
                this.pnlInfo.Refresh();

            }
        }

        /// <summary>
        /// Builds a Y band around the reading from the gauge's decimal count. With 0 decimals,
        /// 101.6 rounds to 102 and gives 100…104. With 2 decimals, 12.347 rounds to 12.3 and ±5 ×
        /// 10^-1 gives 11.8…12.8. A NaN reading leaves both refs unchanged. If rounding throws, for
        /// example with more than 16 decimals, the catch uses the reading ±0.01 and logs the error.
        /// </summary>
        internal void GetAxisYLimitValue(DigitalPressureGauge pGauge, ref double AxisYMin
        , ref double AxisYMax)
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
            catch (Exception er)
            {
                AxisYMin = Math.Round(pGauge.RealValue - 0.01, 2);
                AxisYMax = Math.Round(pGauge.RealValue + 0.01, 2);
                LogWrapper.Exception(er);
            }
        }

        /// <summary>
        /// Ignores NaN readings. The series is cleared when the unit differs from the first point's
        /// Tag, so units are never mixed. The Y axis only ever grows: with an axis of 11.8…12.8 and
        /// a reading of 12.9, the helper gives 12.4…13.4, so the minimum stays 11.8 and the maximum
        /// becomes 13.4.
        /// </summary>
        internal void AddRealCurveValue(double timeValue
            , DigitalPressureGauge pGauge)
        {
            if (double.IsNaN(pGauge.RealValue)) return;

            Series series = realCurve.Series["Pressure"];
            if (series.Points.Count > 0)
            {
                if (!series.Points[0].Tag.ToString().Equals(pGauge.TargetUnit))
                {
                    series.Points.Clear();
                }
            }

            DataPoint d;
            try
            {
                d = new DataPoint(timeValue, pGauge.RealValue);
                d.Tag = pGauge.TargetUnit;
                series.Points.Add(d);
            }
            catch
            { }

            double minValue;
            double maxValue;
            try
            {
                 minValue = 0d;
                 maxValue = 0d;
                if (!double.IsNaN(pGauge.RealValue))
                {
                    if (pGauge.RealValue <= realCurve.ChartAreas[0].AxisY.Minimum
                    || pGauge.RealValue >= realCurve.ChartAreas[0].AxisY.Maximum)
                    {
                        GetAxisYLimitValue(pGauge, ref minValue, ref maxValue);
                        if (realCurve.ChartAreas[0].AxisY.Minimum > minValue) realCurve.ChartAreas[0].AxisY.Minimum = minValue;
                        if (realCurve.ChartAreas[0].AxisY.Maximum < maxValue) realCurve.ChartAreas[0].AxisY.Maximum = maxValue;
                    }
                }
            }
            catch { }

            // Slides the window by one step of 2 per point. With an axis of 0…10 and time 10.1,
            // Maximum becomes 12 and Minimum becomes max(0 + 2, 12 − 10) = 2.
            if (timeValue >= this.realCurve.ChartAreas[0].AxisX.Maximum)
            {
                this.realCurve.ChartAreas[0].AxisX.Maximum += 2d;

                minValue = realCurve.ChartAreas[0].AxisX.Minimum + 2d;
                double min = realCurve.ChartAreas[0].AxisX.Maximum - RealCurveTimeSpan;
                double yMin = Math.Max(minValue, min);
                this.realCurve.ChartAreas[0].AxisX.Minimum = yMin;

            }

        }

        /// <summary>
        /// Add chart value.
        /// </summary>
        /// <param name="totalMinutes"></param>
        /// <param name="pGauge"></param>
        internal void AddChartValue(double totalMinutes
            ,DigitalPressureGauge pGauge)
        {
            
            // The label text shows the localized name, the minutes rounded to 2 places, and the
            // value with its unit.
            Chart.AppendPoints("Pressure"
                                     , (float)totalMinutes
                                     , (float)pGauge.RealValue
                                     , String.Format("{0}({1} min,{2}{3})"
                                            , LangService.Resources["MainForm_PressureValue"]
                                            , Math.Round((float)totalMinutes, 2)
                                            , pGauge.RealValueString
                                            , pGauge.TargetUnit)
                                    );

            // The pen and font are set once, when the first point arrives.
            if (Chart.Lines["Pressure"].Points.Count == 1)
            {
                Chart.Lines["Pressure"].Pen = new Pen(Color.Red, 1.5f);
                Chart.Lines["Pressure"].Font = new Font("Arial", 10f); 
            }

            // Only the selected meter's full chart is restyled, and it is reset only on its first
            // point.
            if (Selected)
            {
                ApplyChartStyle(Chart.Lines["Pressure"].Points.Count == 1);
            }

            // Points are appended even when NaN, but a NaN reading does not advance the progress
            // bar.
            if (double.IsNaN(pGauge.RealValue)) return;

            if (LogFlag)
            {
                if (dataPicker != null && dataPicker.CollectSetting != null
                    && !dataPicker.CollectSetting.NoSetTestTime)
                {
                    // Progress is counted in hundredths of a minute, matching the Maximum set in
                    // OnLogFlagChanging: 2.5 min gives 250. Values outside Minimum…Maximum leave
                    // the bar and tooltip unchanged.
                    int val = Convert.ToInt32(Math.Round(totalMinutes * 100, 0));
                    if (val >= progressBarEx1.Minimum && val <= progressBarEx1.Maximum)
                    {
                        progressBarEx1.Value = val;
                        // Splits elapsed time: 2.5 min is 150 s, which gives 0 h, 2 min and 30 s.
                        int timespan = (int)(totalMinutes * 60);
                        int hours = timespan / 3600;
                        int minutes = (timespan - hours * 3600) / 60;
                        int seconds = timespan - hours * 3600 - minutes * 60;

                        // The first line shows the configured duration as days:hours:minutes:00.
                        // The second shows elapsed time as 00:hh:mm:ss.
                        string toolTipText = String.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n",
                                                           LangService.Resources["Logduration"],
                                                            dataPicker.CollectSetting.TotalDays,
                                                            dataPicker.CollectSetting.TotalHours,
                                                            dataPicker.CollectSetting.TotalMinutes) +
                                             String.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}",
                                              LangService.Resources["ElapsedTime"]
                                            , hours
                                            , minutes
                                            , seconds);
                        toolTip1.SetToolTip(progressBarEx1, toolTipText);
                    }
                }
            }

            
        }

        /// <summary>
        /// Does nothing unless this meter is selected and a handler is attached.
        /// </summary>
        internal void ShowLargeFontPressureValue(DigitalPressureGauge pGauge)
        {
            if (Selected)
            {
                if (ShowPressureValue != null)
                {
                    if (double.IsNaN(pGauge.RealValue))
                    {
                        ShowPressureValue(pGauge.RealPressure, "", this);
                    }
                    else
                    {
                        ShowPressureValue(pGauge.RealValueString, pGauge.TargetUnit, this);
                    }
                }
            }           
        }

        /// <summary>
        /// Treats the reading as scaled when the factor is not 1 or the offset is not 0. The panel
        /// is repainted only when that state flips.
        /// </summary>
        internal void ShowScaledMarker(DigitalPressureGauge pGauge)
        {
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory != 1 ||
                pGauge.DeviceProfile.ReadingOffsetValue != 0)
            {
                if (!Scaled)
                {
                    Scaled = true;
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

        /// <summary>
        /// Update UI.
        /// </summary>
        /// <param name="showText"></param>
        /// <param name="showAllCurve"></param>
        /// <param name="showAbbrCurve"></param>
        /// <param name="timeValue"></param>
        /// <param name="pGauge"></param>
        internal void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, double timeValue, DigitalPressureGauge pGauge)
        {
            // Readings that arrive during Log or ReCollect are dropped here, even when they come
            // from another thread.
            if (Waitting) return;

            // Invoke is synchronous, so the calling thread waits until the UI thread has finished
            // the update.
            if (this.InvokeRequired)
            {
                object[] args = new object[] { showText, showAllCurve, showAbbrCurve, timeValue, pGauge };
                this.Invoke(new UpdateUIDelegate(UpdateUI), args);
            }
            else
            {

                if (!AboutForm.PauseUpdateUI)
                {
                    ShowScaledMarker(pGauge);

                    if (showText)
                    {
                        // The label is only updated when its text changes, which limits repaints.
                        // A text change can resize the label, and lblPressure_SizeChanged then
                        // refits its font.
                        if (!lblPressure.Text.Equals(pGauge.RealPressure))
                        {
                            lblPressure.Text = pGauge.RealPressure;
                            lblPressure.Refresh();
                        }
                        ShowLargeFontPressureValue(pGauge);
                        string  t = string.Format("{0}:   {1} °C",
                                            LangService.Resources["UcMeter_Temperature"]
                                            , pGauge.RealTemperature);

                        if (!lblTemperature.Text.Equals(t))
                        {
                                    // Moves the temperature line back to 95, the same position
                                    // ReCollect uses.
                                    lblTemperature.Top = 95;

                            lblTemperature.Text = t;
                            lblTemperature.Refresh();

                        }
                    }

                    if (showAbbrCurve) AddRealCurveValue(timeValue, pGauge);

                    if (showAllCurve)
                    {
                        AddChartValue(timeValue, pGauge);
                    }

                    // Pending window messages, including clicks, are processed here in the middle
                    // of the update.
                    Application.DoEvents();

                }
            }
        }

        /// <summary>
        /// Starting requires the gauge to be Online; stopping is always allowed. On start, the
        /// progress bar, both curves, the measure ID and the running Sum are reset before LogFlag
        /// is set. After that, a new log is opened only when logging is on.
        /// </summary>
        public void Log(bool startup)
        {
            if (this.InvokeRequired)
            {
                object[] args = new object[] { startup };
                this.Invoke(new SetLogValueDelegate(Log), args);
            }
            else
            {
                if (!(MeterInfo.Status == DigitalPressureGauge.MeterStatus.Online || !startup)) return;

                try
                {
                    Waitting = true;

                    if (startup)
                    {
                        progressBarEx1.Minimum = 0;
                        progressBarEx1.Maximum = (((dataPicker.CollectSetting ?? MainForm.CollectSetting).TotalSeconds / 60) * 100);
                        progressBarEx1.Value = 0;
                        ClearCurve();
                        InitCurveScale();
                        dataPicker.MeasureID =0;
                        MeterInfo.Sum = double.NaN;
                    }

                    LogFlag = startup;
 
                  if (LogFlag) dataPicker.NewLog();
    
                }
                finally
                {
                    Waitting = false;
                }
            }
        }

        /// <summary>
        /// Restarts collection without checking the gauge status and without changing LogFlag. It
        /// resets the curves, progress, Sum, the unit dictionary, and the labels to a blank
        /// temperature at the largest pressure font. A new log with measure ID 0 is opened only
        /// while logging.
        /// </summary>
        public void ReCollect()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(ReCollect));
            }
            else
            {
                try
                {
                    Waitting = true;
                    
                    progressBarEx1.Minimum = 0;
                    progressBarEx1.Maximum = (((dataPicker.CollectSetting ?? MainForm.CollectSetting).TotalSeconds / 60) * 100);
                    progressBarEx1.Value = 0;
                    ClearCurve();
                    InitCurveScale();
                    MeterInfo.Sum = double.NaN;
                    MeterInfo.InitPressureUnitDict();

                    lblTemperature.Top = 95;
                    lblTemperature.Refresh();
                    lblTemperature.Text = string.Format("{0}:       °C",
                                            LangService.Resources["UcMeter_Temperature"]);
                    lblPressure.Top =  115;
                    lblPressure.Font = MaxPressureFont;
                    
                    lblPressure.Refresh();
                    

                   if (LogFlag)
                    {
                        dataPicker.MeasureID = 0;
                        dataPicker.NewLog();
                    }
                }
                finally
                {
                    Waitting = false;
                }
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        internal void RemoveDevice(string serialNumber)
        {
            if (OnRemove != null)
            {
                OnRemove(serialNumber, MeterInfo.PortName);
            }
        }

        public void Start()
        {
            dataPicker.Start();
        }

        /// <summary>
        /// Repaints the info panel before the base refresh, so the status and scaled marker stay
        /// current.
        /// </summary>
        public override void Refresh()
        {
            RefreshBasicInfo();
            base.Refresh();
        }

        /// <summary>
        /// Does nothing before the Load event. It marshals to the UI thread and repaints only
        /// pnlInfo.
        /// </summary>
        public void RefreshBasicInfo()
        {
            if (_IsLoad)
            {
                if (this.InvokeRequired)
                {
                    object[] args = new object[] { };
                    this.Invoke(new RefreshBasicInfoDelegate(RefreshBasicInfo), args);
                }
                else
                {
                    pnlInfo.Refresh();
 

                }
            }
        }
 
        /// <summary>
        /// When logging is about to start and DataPicker.IsRecordName is set, it asks for a record
        /// name first. Cancelling stores an empty name but logging still starts. Log then toggles
        /// the state.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();

            if (!LogFlag && this.DataPicker.IsRecordName)
            {
                frmRecordNameEditor frm = new frmRecordNameEditor();
                frm.ShowDialog();
                if (frm.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    this.DataPicker.RecordName = frm.RecordName;
                }
                else
                {
                    this.DataPicker.RecordName = string.Empty;
                }
            }
            Log(!LogFlag);
        }

        private void UcMeter_Load(object sender, EventArgs e)
        {
            _IsLoad = true;
        }

        /// <summary>
        /// Opens the settings form on tab 0.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(0);
        }

        /// <summary>
        /// Selects this meter first. After OK, the scaled marker is rechecked because the factor or
        /// offset may have changed. Changed intervals during logging restart collection through
        /// ReCollect; otherwise the chart is restyled with a reset.
        /// </summary>
        void OpenSettingsForm(int defaultSelectedTabPage)
        {
            if (!Selected) SelectMe();
            frmCollectSetting frm = new frmCollectSetting(dataPicker);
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
                    ApplyChartStyle(true);
                }
            }
        }

        /// <summary>
        /// Opens the same settings form on tab 2.
        /// </summary>
        private void picRevision_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(2);
        }

        /// <summary>
        /// Restarts collection only when the gauge is Online.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();
            if (MeterInfo.Status != DigitalPressureGauge.MeterStatus.Online) return;
            ReCollect();
        }

        /// <summary>
        /// Attached to clicks on the chart, the info panel, textBox1 and the pressure label, so
        /// clicking anywhere selects the meter.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();
        }

        /// <summary>
        /// Export is refused while logging, with an info message.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            frmDataManager frm = new frmDataManager(MeterInfo.SN);
            frm.ShowDialog();


        }

        /// <summary>
        /// Selects this meter and then asks AboutForm to change the view.
        /// </summary>
        private void realCurve_DoubleClick(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();
            AboutForm.ChangeView();
        }

        /// <summary>
        /// Fills the panel with one of two vertical gradients depending on Selected, then draws
        /// label and value columns. Labels sit near x = 5 and values at x = 55, with the port at x
        /// = 107 on the status row. Rows are at y = 7, 30, 53 and 76. Per-language offsets from the
        /// resources shift them: a ROW_DIFF of 3 moves the rows to 10, 33, 56 and 79.
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, pnlInfo.Width, pnlInfo.Height);
            if (Selected)
            {

                LinearGradientBrush brush = new LinearGradientBrush
                    (
                    rect
                    , MyColors.PanelOverflowBackgroundPressed
        , MyColors.PanelOverflowBackgroundSelectedSouth
                    , 90f);
                try
                {
                    g.FillRectangle(brush, rect);
                }
                finally
                {
                    if (brush != null) brush.Dispose();
                }


            }
            else
            {
                LinearGradientBrush brush = new LinearGradientBrush
                    (
                    rect
                    , MyColors.TabContentNorth
                    , MyColors.TabContentSouth
                   , 90f);
                try
                {
                    g.FillRectangle(brush, rect);
                }
                finally
                {
                    if (brush != null) brush.Dispose();
                }

            }

            int model_SN_DIFF = 0;
            int status_ROW_DIFF = 0; 
            int hSpace_COL_DIFF = 0;
            int Status_DIFF = 0;

            // A missing or non-numeric resource leaves the offset at 0.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"],out model_SN_DIFF)) 
            {
                model_SN_DIFF = 0;
            }

            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"],out status_ROW_DIFF))
            {
                status_ROW_DIFF =0;
            }
 

            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"],out hSpace_COL_DIFF)) 
            {
                hSpace_COL_DIFF = 0;
            }


            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"],out Status_DIFF))
            {
                Status_DIFF = 0;
            }

            


            // Every status other than Online is shown with the offline text.
            string meterStatus = MeterInfo.Status.ToString();

            if (MeterInfo.Status == DigitalPressureGauge.MeterStatus.Online)
            {
                meterStatus = LangService.Resources["OnlineStatus"];
            }
            else 
            {
                meterStatus = LangService.Resources["Offlinestatus"];
            }


            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Model"]), this.pnlInfo.Font, Brushes.Black,
                          5 + hSpace_COL_DIFF
                        , 7 + status_ROW_DIFF);
            g.DrawString(string.Format("{0}: " , LangService.Resources["UcMeter_SN"]), this.pnlInfo.Font, Brushes.Black,
                          8 + hSpace_COL_DIFF - model_SN_DIFF
                        , 30 + status_ROW_DIFF);
            g.DrawString(string.Format("{0}: " , LangService.Resources["UcMeter_Range"]), this.pnlInfo.Font, Brushes.Black,
                          5 + hSpace_COL_DIFF
                        , 53 + status_ROW_DIFF);
            g.DrawString(string.Format("{0}: " 
                        ,LangService.Resources["UcMeter_Status"])
                        ,this.pnlInfo.Font
                        , Brushes.Black,
                        6 + hSpace_COL_DIFF  - Status_DIFF
                        , 76 + status_ROW_DIFF);

            g.DrawString(MeterInfo.GaugeType, this.pnlInfo.Font, Brushes.Black,
                            55 + hSpace_COL_DIFF
                          , 7 + status_ROW_DIFF);
            g.DrawString(MeterInfo.SN, this.pnlInfo.Font, Brushes.Black,
                            55 + hSpace_COL_DIFF
                          , 30 + status_ROW_DIFF);
            g.DrawString(MeterInfo.Range, this.pnlInfo.Font, Brushes.Black,
                            55 + hSpace_COL_DIFF     
                          , 53 + status_ROW_DIFF);
            g.DrawString(meterStatus, this.pnlInfo.Font, Brushes.Black,
                            55 + hSpace_COL_DIFF
                          , 76 + status_ROW_DIFF);
            g.DrawString(MeterInfo.PortName, this.pnlInfo.Font, Brushes.Black,
                            107 + hSpace_COL_DIFF
                          , 76 + status_ROW_DIFF);

            // The scaled marker shares the first row with the model, starting at x = 110.
            if (Scaled) g.DrawString("[" + LangService.Resources["ScaledMarker"] + "]", ScaledFont,
                                Brushes.Black,
                                110 + hSpace_COL_DIFF
                                , 7 + status_ROW_DIFF);

 
        }

        /// <summary>
        /// Fits the pressure label to the panel width by stepping between the three fonts, moving
        /// Top to 115, 118 or 122 to match. Too wide at the largest size steps to the middle size,
        /// then to the smallest if still too wide. Too wide at the middle size steps to the
        /// smallest. A label that fits tries the middle size, then the largest, backing off one
        /// step if it overflows.
        /// </summary>
        private void lblPressure_SizeChanged(object sender, EventArgs e)
        {


            try
            {
                // The handler is detached while Font and Top change, because those changes can
                // raise SizeChanged again. The finally block reattaches it.
                this.lblPressure.SizeChanged -= new EventHandler(lblPressure_SizeChanged);
                float size = lblPressure.Font.Size;
                if (lblPressure.Width > pnlInfo.Width)
                {
                    if (size == MaxPressureFont.Size)
                    {
                        lblPressure.Top = 118;
                        lblPressure.Font = MiddlePressureFont;
                        if (lblPressure.Width > pnlInfo.Width)
                        {
                            lblPressure.Top = 122;
                            lblPressure.Font = MinPressureFont;
                            

                        }

                    }
                    else if (size == MiddlePressureFont.Size)
                    {
                        lblPressure.Font = MinPressureFont;
                        lblPressure.Top = 122;
      
                    
                    }
                }
                else
                {
                        lblPressure.Top = 118;
                        lblPressure.Font = MiddlePressureFont;
                        if (lblPressure.Width > pnlInfo.Width)
                        {
                            lblPressure.Top = 122;
                            lblPressure.Font = MinPressureFont;
                            
                        }
                        else
                        {
                            lblPressure.Top = 115;
                            lblPressure.Font = MaxPressureFont;
                            if (lblPressure.Width > pnlInfo.Width)
                            {
                                lblPressure.Top = 118;
                                lblPressure.Font = MiddlePressureFont;
                                
                            }
                        }
                }
                


            }
            finally
            {
                this.lblPressure.SizeChanged +=new EventHandler(lblPressure_SizeChanged);
            }
        }


        /// <summary>
        /// Set by ShowScaledMarker and read by pnlInfo_Paint to draw the marker.
        /// </summary>
        public bool Scaled
        {
            get { return _Scaled; }
            set { _Scaled = value; }
        }
        bool _Scaled=false;

        /// <summary>
        /// Opens the unit selector for this gauge. Any later change of TargetUnit is picked up by
        /// AddRealCurveValue through the point Tag.
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {
            frmUnitSelector frm = new frmUnitSelector(MeterInfo);
            frm.ShowDialog();
        }
    }
    #endregion
}
