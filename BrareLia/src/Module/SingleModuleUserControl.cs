/*
 * Shows one measurement module of a multi-module gauge as a fixed-height tile with a top strip
 * (range label, value label, record toggle) above a small WinForms line chart, and also feeds a
 * larger WPF ChartView that is hosted in an ElementHost. The owning meter control builds the tile
 * and then pushes each new SingleModuleInformation through ReFreshControlAllInfo. That method
 * updates the labels and appends points to the small and large curves, or restarts both curves
 * through ReCollect when the module asks for a clear. Alarm limits reach the small chart and the
 * large-chart line sources through SetAlarmLine, and an alarm makes the value label blink on the
 * timer while a looping beep plays, keyed by serial number plus module type.
 */
namespace BrareLia.Module
{
    using Microsoft.Research.DynamicDataDisplay.DataSources;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using BrareLia;
    using BrareLia.BizLogic;
    using BrareLia.Forms;
    using BrareLia.Model;
    using Microsoft.Research.DynamicDataDisplay.Charts;
    using Selbera.DynamicDataDisplay.Controls.Points;

    public class SingleModuleUserControl : UcMeterBase
    {
        private Panel PanelInside;
        private Panel DMpanel;
        private FlowLayoutPanel PanelTop;
        private Label LblModuleRange;
        private Label LblValueShow;
        private DMSkin.Controls.DMLabel dmLabel1;
        private System.Windows.Forms.DataVisualization.Charting.Chart PictrueZoom;
        private ToolTip toolTip1;
        /// <summary>
        /// Drives the alarm blink; each tick flips LblValueShow between the alarm and normal font
        /// colors until ReCoverSmallChatFontShow stops it.
        /// </summary>
        private Timer timer1;
        private IContainer components = null;

        //整数axis
        HorizontalAxis integerAxis = new HorizontalAxis();
        //时间axis
        HorizontalTimeSpanAxis dateTimeAxis = new HorizontalTimeSpanAxis();

        //集中改变颜色    
        public bool Change { get; set; } = true;
        /// <summary>
        /// Mirrors the record toggle: true means this module is recorded; starts true to match the
        /// toggle key the designer assigns.
        /// </summary>
        public bool IsSelectedToRecord { get; set; }
        //小曲线删除时的时间
        public double RemoveOldestValueTimespan { get; set; } = 9.8;
        //实时曲线显示时间
        public double RealCurveTimeSpan { get; set; } = 10.0;
        //获取当前的控件是否非选中状态
        public Color ColorNotSelect { get; set; } = System.Drawing.SystemColors.GradientInactiveCaption;
        //获取当前控件是否选中的状态
        public Color ColorSelected { get; set; } = System.Drawing.SystemColors.GradientActiveCaption;
        //获取当前的控件是否是有效的状态
        public Color ColorValid { get; set; } = System.Drawing.SystemColors.InactiveCaption;
        //获取当前的控件是否是无效的状态
        public Color ColorInvalid { get; set; } = System.Drawing.SystemColors.InactiveBorder;

        /// <summary>
        /// The owning meter tile; selection, view switching, the logging flag and the gauge info
        /// used for axis limits are all read through it.
        /// </summary>
        public MultiUcMeterBase MeterControl { get; set; }

        public ModuleType ModuleType { get; set; } = ModuleType.Unknown;
        /// <summary>
        /// 每个控件的放大图
        /// </summary>
        public ChartView GaintChart { get; set; } = new ChartView(true);

        /// <summary>
        /// 每个控件的放大曲线图
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost EleHostPressure { get; set; }

        /// <summary>
        /// 大曲线数据源
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> SourcePressurex { get; set; } = new ObservableDataSource<TimeAxisLineChartPoint>();

        /// <summary>
        /// 大曲线报警线上限数据源 
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource { get; set; } = new ObservableDataSource<TimeAxisLineChartPoint>();

        /// <summary>
        /// 大曲线报警线下限数据源
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource { get; set; } = new ObservableDataSource<TimeAxisLineChartPoint>();

        /// <summary>
        /// 模块信息
        /// </summary>
        public SingleModuleInformation SingleModule { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SingleModuleUserControl(MultiUcMeterBase meter, SingleModuleInformation SingleM)
        {
            // Must run first because toolTip1, dmLabel1 and PictrueZoom are created here and used
            // in the following lines.
            InitializeComponent();
            // Created before InitGaintChart, which assigns the large chart as this host's Child.
            EleHostPressure = new System.Windows.Forms.Integration.ElementHost();
            //成员的设置
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            //设置面板哨兵变量的初值
            IsSelectedToRecord = true;
            //控件的高度是固定的
            this.Height = 170;
            // Height is pinned to the designer's 170 so every module tile in a meter lines up.
            toolTip1.SetToolTip(dmLabel1, LangService.Resources["Recordswitch"]);

            // MeterControl, MeterInfo and SingleModule have to be set before InitZoomPicture and
            // InitGaintChart, which read the gauge info, the module value, type and unit.
            MeterControl = meter;
            MeterInfo = meter.MeterInfo;
            SingleModule = SingleM;

            //新增代码, [...] 折线及附属内容(包括标题,横纵坐标的范围等)初始化
            InitZoomPicture(this.PictrueZoom);

            // Only the inner-pressure module starts with the selected colors; other module types
            // keep the designer colors until selected.
            ModuleType = SingleM.Type;
            //初始化大曲线
            InitGaintChart();

            //压力表的单模块下选中形式
            if (ModuleType == ModuleType.Inner_Pressure)
                SelectedFormEffect();
        }
        //执行构造
        public SingleModuleUserControl(UcMeterHPC meterC, SingleModuleInformation SingleM)
        {
            // Same sequence as the other constructor; only the owner type differs, and the
            // UcMeterHPC is stored as the MeterControl like any other owner.
            InitializeComponent();
            EleHostPressure = new System.Windows.Forms.Integration.ElementHost();
            //成员的设置
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            //设置面板哨兵变量的初值
            IsSelectedToRecord = true;
            //控件的高度是固定的
            this.Height = 170;
            toolTip1.SetToolTip(dmLabel1, LangService.Resources["Recordswitch"]);

            MeterControl = meterC;
            MeterInfo = meterC.MeterInfo;
            SingleModule = SingleM;

            //新增代码, [...] 折线及附属内容(包括标题,横纵坐标的范围等)初始化
            InitZoomPicture(this.PictrueZoom);


            ModuleType = SingleM.Type;
            //初始化大曲线
            InitGaintChart();

            //压力表的单模块下选中形式
            if (ModuleType == ModuleType.Inner_Pressure)
                SelectedFormEffect();
        }
        //双击
        private void PictrueZoom_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicks on the strip, both labels and the chart all land here and ask the
            // owner to switch its view.
            MeterControl.ChangeTheViewType();
        }
        //单击
        private void PictrueZoom_Click(object sender, EventArgs e)
        {
            // Selects the owning meter first if needed, then tells it which module of the meter
            // was clicked.
            if (!MeterControl.Selected)
            {
                MeterControl.SelectMe();
            }
            MeterControl.ChangeWhitchType(this.ModuleType);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Change starts true, so the first tick paints the alarm color; e.g. ticks go alarm,
            // normal, alarm, and so on.
            ChangeColor(this.Change);
            Change = !Change;
        }
        private void dmLabel1_Click(object sender, EventArgs e)
        {

            // While the meter is logging, the record selection is frozen and only an info message
            // is shown.
            if (!MeterControl.LogFlag)
            {
                // Toggles the label key between the two values 0xaa and 0xa9; 0xaa is treated as
                // "not recorded" and 0xa9 as "recorded".
                if ((int)this.dmLabel1.DM_Key == 0xaa)
                {
                    this.dmLabel1.DM_Key = (DMSkin.Controls.DMLabelKey)0xa9;
                }
                else
                {
                    this.dmLabel1.DM_Key = (DMSkin.Controls.DMLabelKey)0xaa;
                }
                // Because the key only ever holds one of the two values, IsSelectedToRecord and
                // SingleModule.IsSelected always end up equal after a click.
                if ((int)this.dmLabel1.DM_Key == 0xaa)
                {
                    this.IsSelectedToRecord = false;
                }
                else
                {
                    this.IsSelectedToRecord = true;
                }

                if ((int)this.dmLabel1.DM_Key == 0xa9)
                {
                    SingleModule.IsSelected = true;
                }
                else
                {
                    SingleModule.IsSelected = false;
                }
            }
            else
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"],
                           MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #region [...] 压力表CEM/DPG 内嵌选中的小表的选中和非选中样式
        /// <summary>
        /// 单模块的选中效果
        /// </summary>
        public void SelectedFormEffect()
            {
                // Colors both the label strip and the toggle panel so the whole header of the tile
                // reads as one selected block.
                PanelTop.BackColor = ColorSelected;
                DMpanel.BackColor = ColorSelected;
            }

            /// <summary>
            /// 单模块的为选中效果
            /// </summary>
            public void NoSelectedFormEffect()
            {
                PanelTop.BackColor = ColorNotSelect;
                DMpanel.BackColor = ColorNotSelect;
            }
        #endregion


        /// <summary>
        /// 根据传过来的状态判断该控件是否可以使用
        /// </summary>
        /// <param name="IsWorking">是否可以使用</param>
        public void SetControlShowState(bool IsWorking)
        {
            // A disabled tile gets ColorInvalid on both header panels and stops taking clicks on
            // the chart, labels and strip; the toggle panel's color changes but it stays enabled.
            Color color;
            if (IsWorking)
            {
                color = ColorValid;
            }
            else
            {
                color = ColorInvalid;
            }
            this.PictrueZoom.Enabled = IsWorking;
            this.LblModuleRange.Enabled = IsWorking;
            this.LblValueShow.Enabled = IsWorking;
            this.PanelTop.Enabled = IsWorking;
            this.PanelTop.BackColor = color;
            this.DMpanel.BackColor = color;

        }

        /// <summary>
        /// Restarts both curves from scratch; callers on other threads are marshalled onto the UI
        /// thread with Invoke because the charts are UI objects.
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
                    // Resetting OriTime makes the TimeLong of the next large-curve point start
                    // again near zero.
                    GaintChart.OriTime = DateTime.Now;
                    // Flags that alarm lines must be redrawn for the new run.
                    IsNeedRefreshAlarm = true;
                    // Clearing happens before InitCurveScale so the first point added by the
                    // Y-scale setup lands on an empty series.
                    ClearCurve();
                    InitCurveScale();
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Invalid modules are ignored entirely. For valid ones, a pending clear takes priority and
        /// returns without drawing; otherwise the three flags pick labels, small curve and large
        /// curve independently.
        /// </summary>
        public void ReFreshControlAllInfo(SingleModuleInformation SingleM, double timeValue, bool showText, bool showAllCurve, bool showAbbrCurve)
        {
            if (SingleM.IsValid)
            {
                try
                {
                    {
                        this.SingleModule = SingleM;

                        //新增代码, [...] 处理重新采集事件
                        if ((SingleM.IsClearChart && !MeterControl.LogFlag) || SingleM.IsEnforceToClearChart)
                        {
                            try
                            {
                                ReCollect();
                            }
                            finally
                            {
                                // The forced-clear request is consumed even if ReCollect throws,
                                // so it fires only once per request.
                                SingleM.IsEnforceToClearChart = false;
                            }
                            return;
                        }

                        if (showText)
                        {
                            // After more than two consecutive missing values (count 3 or more) the
                            // value label shows placeholder dashes instead of a stale reading.
                            if (SingleM.ModuleNoValueCount > 2)
                            {
                                this.LblValueShow.Text = "---";
                            }
                            else
                            {
                                this.LblValueShow.Text = SingleM.ValueStringShow + SingleM.UnitShow;
                            }
                            // The range label reads as the localized module type, then
                            // "(down-up)", then the unit, e.g. name, "   (0-100)", then the unit
                            // text.
                            this.LblModuleRange.Text = LangService.Resources[this.ModuleType.ToString()] + "   (" + SingleM.DownString + "-" + SingleM.UpString + ")" + SingleM.UnitShow;
                        }

                        // The small curve is handed the owner's gauge cast to
                        // GaugeWithMultiModule; if the cast yields null, GetAxisYLimitValue falls
                        // back to its narrow range.
                        if (showAbbrCurve)
                            this.AddZoomChartPoint(SingleM, MeterControl.MeterInfo as GaugeWithMultiModule, PictrueZoom, this.LblValueShow, this.LblModuleRange, SingleM.Type);
                        if (showAllCurve)
                            AddGaintChartValue(SingleM, timeValue, MeterControl.MeterInfo, SingleM.Type);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 设置报警线
        /// </summary>
        /// <param name="lineName">报警线的名字</param>
        /// <param name="YValue">报警线在Y轴的值</param>
        public void SetAlarmLine(string lineName, double YValue)
        {
            // Draws the named alarm line on the small chart at YValue through the shared base
            // helper.
            UcMeterBase.SetAlarmLineInSmallChart(PictrueZoom, lineName, YValue);
        }

        /// <summary>
        /// 清除报警线
        /// </summary>
        /// <param name="lineName">报警线的名字</param>
        public void ClearAlarmLine(string lineName)
        {
            UcMeterBase.ClearAlarmLineInSmallChart(PictrueZoom, lineName);
        }

        //报警时的数值 红色显示
        public void SetSmallChatFontRedShow()
        {
            // The beep key is the serial number plus the module type name;
            // ReCoverSmallChatFontShow builds the same key to stop this exact loop.
            BeepHelper.BeepPlayLooping(MeterInfo.SN + ModuleType.ToString());
            this.timer1.Start();
        }

        public void ReCoverSmallChatFontShow()
        {
            BeepHelper.Stop(MeterInfo.SN + this.ModuleType.ToString());
            timer1.Stop();
            // The label is reset explicitly because the timer may have stopped while the alarm
            // color was showing.
            this.LblValueShow.ForeColor = NoAlarmFontColor;
        }

        #region [...] 报警线公共方法- 不从该控件上发出
        /// <summary>
        /// Asks CheckAlarmLimit for the current limits and then, for the upper and lower limit
        /// separately, draws the line on the small chart and on the large-chart source when a value
        /// exists, or clears both when it does not.
        /// </summary>
        public void SetAlarmLine()
        {
            SingleModuleUserControl xSinUserCont = this;
            this.CheckAlarmLimit(MeterControl, xSinUserCont.ModuleType, MeterControl.MeterInfo);
            if (xSinUserCont.AlarmUp.HasValue)
            {
                xSinUserCont.SetAlarmLine(BrareLia.Module.UcMeterBase.upLineName, Convert.ToDouble(xSinUserCont.AlarmUp));
                MeterControl.SetAlarmLineInMainForm(xSinUserCont.GaintChartAlarmUpPSource, Convert.ToDouble(xSinUserCont.AlarmUp));
                // Every branch clears IsNeedRefreshAlarm, so after this call no further redraw is
                // pending until ReCollect sets it again.
                xSinUserCont.IsNeedRefreshAlarm = false;
            }
            else
            {
                xSinUserCont.ClearAlarmLine(BrareLia.Module.UcMeterBase.upLineName);
                xSinUserCont.ClearAlarmLineInMainForm(xSinUserCont.GaintChartAlarmUpPSource);
                xSinUserCont.IsNeedRefreshAlarm = false;
            }

            if (xSinUserCont.AlarmDown.HasValue)
            {
                xSinUserCont.SetAlarmLine(BrareLia.Module.UcMeterBase.downLineName, Convert.ToDouble(xSinUserCont.AlarmDown));
                MeterControl.SetAlarmLineInMainForm(xSinUserCont.GaintChartAlarmDownPSource, Convert.ToDouble(xSinUserCont.AlarmDown));
                xSinUserCont.IsNeedRefreshAlarm = false;
            }
            else
            {
                xSinUserCont.ClearAlarmLine(BrareLia.Module.UcMeterBase.downLineName);
                xSinUserCont.ClearAlarmLineInMainForm(xSinUserCont.GaintChartAlarmDownPSource);
                xSinUserCont.IsNeedRefreshAlarm = false;
            }
        }
        #endregion

        /// <summary>
        /// 初始化大曲线
        /// </summary>
        internal void InitGaintChart()
        {
            // A fresh source is created so the red data line is bound to a new, empty collection;
            // the two alarm sources keep their existing instances.
            this.SourcePressurex = new ObservableDataSource<TimeAxisLineChartPoint>();

            // The data line is red and 2 wide, and is titled with the localized module type; the
            // alarm lines use the shared main-form colors and width.
            this.GaintChart.AddLineGraph(this.SourcePressurex, System.Windows.Media.Colors.Red, 2, LangService.Resources[this.SingleModule.Type.ToString()]);
            this.GaintChart.AddLineGraph(this.GaintChartAlarmUpPSource, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
            this.GaintChart.AddLineGraph(this.GaintChartAlarmDownPSource, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);


            this.GaintChart.HeaderText = LangService.Resources[this.SingleModule.Type.ToString()];
            this.GaintChart.plotter.IsBottomTitleVisible = false;
            this.GaintChart.LeftTitleText = this.SingleModule.UnitShow;
            // The large chart becomes the host's content; AddGaintChartValue later reads it back
            // through EleHostPressure.Child.
            this.EleHostPressure.Child = GaintChart;
        }

        /// <summary>
        /// 新增代码, [...] 折线图及附属内容(包括标题,横纵坐标的范围等)初始化
        /// </summary>
        internal void InitZoomPicture(System.Windows.Forms.DataVisualization.Charting.Chart realCurve)
        {
            // For deploy versions other than the two listed values the designer's title is
            // removed; for those two, the first title gets the localized demo text instead.
            if (MainForm.DeployVersion != BrareLia.Registeration.DeployVersionEnum.Cracked
                && MainForm.DeployVersion != BrareLia.Registeration.DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }
            // Removes the designer's "Series1" as well, leaving exactly the "Pressure" data series
            // and the up and down alarm series.
            realCurve.Series.Clear();

            Series s = new Series("Pressure");
            s.ChartType = SeriesChartType.Line;
            s.BorderWidth = 1;
            s.Color = Color.OrangeRed;
            // X values are plain numbers (the collect count), not times.
            s.XValueType = ChartValueType.Double;
            realCurve.Series.Add(s);

            realCurve.Series.Add(BrareLia.Module.UcMeterBase.IniSeries(BrareLia.Module.UcMeterBase.upLineName, true));
            realCurve.Series.Add(BrareLia.Module.UcMeterBase.IniSeries(BrareLia.Module.UcMeterBase.downLineName, false));

            // X is set before Y because the Y setup also adds the first point at X = 0.
            this.InitAbbrChartXScale(false, realCurve);
            this.InitAbbrChartYScale(false, realCurve);

            realCurve.Invalidate();
        }

        /// <summary>
        /// 初始化Chart的X轴
        /// </summary>
        internal void InitAbbrChartXScale(bool refresh, System.Windows.Forms.DataVisualization.Charting.Chart realCurve)
        {
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = RealCurveTimeSpan;
            // The removal span is forced equal to the visible span, so the 9.8 default is replaced
            // by 10 once this runs.
            this.RemoveOldestValueTimespan = RealCurveTimeSpan;
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
        }

        /// <summary>
        /// 初始化Chart的Y轴
        /// </summary>
        internal void InitAbbrChartYScale(bool refresh, System.Windows.Forms.DataVisualization.Charting.Chart realCurve)
        {
            try
            {
                double YMin = 0;
                double YMax = 0;
                // Both limits start at 0, so a NaN module value leaves the axis at 0..0.
                this.GetAxisYLimitValue(MeterControl.MeterInfo, ref YMin, ref YMax);
                realCurve.ChartAreas[0].AxisY.Minimum = YMin;
                realCurve.ChartAreas[0].AxisY.Maximum = YMax;
                realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
            }
            catch { }

            try
            {
                // Seeds the curve with the current value at X = 0; any exception here is dropped.
                DataPoint DP = new DataPoint(0, this.SingleModule.Value);
                DP.Tag = this.SingleModule.UnitShow;
                realCurve.Series["Pressure"].Points.Add(DP);
            }
            catch { }
        }

        //获取Y轴的值
        internal void GetAxisYLimitValue(Gauge dpg, ref double AxisYMin, ref double AxisYMax)
        {
            // Centers a band on the current value whose width follows the gauge's decimal digits;
            // the result is returned through the two ref arguments.
            var pGauge = dpg as GaugeWithMultiModule;
            try
            {
                // On NaN the ref values are left as the caller passed them.
                if (double.IsNaN(this.SingleModule.Value))
                {
                    return;
                }
                else
                {
                    // With no decimals the band is the value rounded to an integer ±2, e.g. 19.6
                    // gives 18..22.
                    if (pGauge.DigitsDecimails < 1)
                    {
                        AxisYMin = Math.Round(this.SingleModule.Value, 0) - 2;
                        AxisYMax = Math.Round(this.SingleModule.Value, 0) + 2;
                    }
                    else
                    {
                        // Rounds to one digit fewer than shown and pads by five units of that
                        // digit, e.g. DigitsDecimails 2 and value 19.637 give 19.6 ± 0.5, so
                        // 19.1..20.1.
                        AxisYMin = Math.Round(this.SingleModule.Value, pGauge.DigitsDecimails - 1) - 5.0 * Math.Pow(10, 1 - pGauge.DigitsDecimails);
                        AxisYMax = Math.Round(this.SingleModule.Value, pGauge.DigitsDecimails - 1) + 5.0 * Math.Pow(10, 1 - pGauge.DigitsDecimails);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // When pGauge is null or rounding throws, the band narrows to the value ±0.01
                // rounded to two places, e.g. 19.637 gives 19.63..19.65.
                AxisYMin = Math.Round(this.SingleModule.Value - 0.01, 2);
                AxisYMax = Math.Round(this.SingleModule.Value + 0.01, 2);
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Appends one point with X = CollectCount, widens the Y axis when the value reaches an
        /// edge, and stretches the X axis as the count approaches its end.
        /// </summary>
        internal void AddZoomChartPoint(SingleModuleInformation SingleM, GaugeWithMultiModule pGauge
            , System.Windows.Forms.DataVisualization.Charting.Chart realCurve, Label lblShowValue, Label lblRange, ModuleType type)
        {
            // NaN readings add nothing and leave both axes unchanged.
            if (double.IsNaN(SingleM.Value))
                return;

            Series s = realCurve.Series["Pressure"];
            try
            {
                DataPoint DP = new DataPoint(SingleM.CollectCount, SingleM.Value);
                DP.Tag = SingleM.UnitShow;
                s.Points.Add(DP);
            }
            catch { }

            try
            {
                double YMin = 0;
                double YMax = 0;
                if (!double.IsNaN(SingleM.Value))
                {
                    // A value on or beyond either limit triggers a recompute, and each limit only
                    // moves outward, so the axis never shrinks during a run.
                    if (SingleM.Value <= realCurve.ChartAreas[0].AxisY.Minimum || SingleM.Value >= realCurve.ChartAreas[0].AxisY.Maximum)
                    {
                        this.GetAxisYLimitValue(pGauge, ref YMin, ref YMax);
                        if (realCurve.ChartAreas[0].AxisY.Minimum > YMin)
                        {
                            realCurve.ChartAreas[0].AxisY.Minimum = YMin;
                        }
                        if (realCurve.ChartAreas[0].AxisY.Maximum < YMax)
                        {
                            realCurve.ChartAreas[0].AxisY.Maximum = YMax;
                        }
                    }
                }
            }
            catch { }

            //修改X坐标的刻度的最大值
            if (SingleM.CollectCount >= realCurve.ChartAreas[0].AxisX.Maximum * 0.8)
            {
                double pX = realCurve.ChartAreas[0].AxisX.Maximum;
                realCurve.ChartAreas[0].AxisX.Maximum = pX + 10;
                double xInterVal = realCurve.ChartAreas[0].AxisX.Maximum / 5;
                realCurve.ChartAreas[0].AxisX.Interval = xInterVal;
                realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = xInterVal;
            }
        }

        /// <summary>
        /// Adds one point to the large curve, stamped with the wall-clock time and with the elapsed
        /// time since OriTime, which ReCollect resets.
        /// </summary>
        internal void AddGaintChartValue(SingleModuleInformation sc, double timeValue, Gauge pGauge, ModuleType type)
        {
            try
            {
                DateTime now = DateTime.Now;
                TimeAxisLineChartPoint value = new TimeAxisLineChartPoint();
                value.TimeAt = now;
                value.TimeLong = now - this.GaintChart.OriTime;
                value.YValue = sc.Value;

                // A CollectCount of -1 clears the large curve before the new point is added, so
                // that point starts a fresh line.
                if (sc.CollectCount == -1)
                {
                    this.SourcePressurex.Collection.Clear();
                }

                this.SourcePressurex.Collection.Add(value);
                // The unit is compared case-insensitively and the axis title is rewritten only
                // when it actually differs.
                if ((this.EleHostPressure.Child as ChartView).LeftTitleText.ToUpper() != sc.UnitShow.ToUpper())
                {
                    (this.EleHostPressure.Child as ChartView).LeftTitleText = sc.UnitShow;
                }
            }
            catch
            { }
        }

        internal void ClearCurve()
        {
            // Empties both the large-curve source and the small chart's data points; the alarm
            // series of the small chart are left as they are.
            this.SourcePressurex.Collection.Clear();
            Series s = this.PictrueZoom.Series["Pressure"];
            if (s != null)
            {
                s.Points.Clear();
            }
        }

        internal void InitCurveScale()
        {
            // The large-chart time step runs first, then the small chart's X and Y axes are reset.
            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            this.PictrueZoom.Invalidate();
        }


        /// <summary>
        /// 设置左侧大曲线图表的X轴坐标标注
        /// </summary>
        /// <param name="refresh"></param>
        internal void SetConSTChartTimeScale(bool refresh)
        {
            // The step defaults to 1. For an HPC owner it is the collect interval in minutes (the
            // owner's own setting if present, else the global one), floored at 0.02 and rounded to
            // two places, e.g. 3 seconds gives 0.05.
            double dTicks = 1;
            if (MeterControl is UcMeterHPC)
            {
                if ((MeterControl as UcMeterHPC).DataPickerInstance.CollectSetting == null)
                {
                    dTicks = 1.0f / 60 * (double)MainForm.CollectSetting.TotalIntervalSeconds;
                }
                else
                {
                    dTicks = 1.0f / 60 * (double)(MeterControl as UcMeterHPC).DataPickerInstance.CollectSetting.TotalIntervalSeconds;
                }
            }
            if (dTicks < 0.02)
                dTicks = 0.02;
            dTicks = Math.Round(dTicks, 2);
        }

        /// <summary>
        /// 初始化Chart的X轴
        /// </summary>
        internal void InitAbbrChartXScale(bool refresh)
        {
            // Same X setup as the overload that takes a chart, but it always targets PictrueZoom
            // and also repaints it.
            PictrueZoom.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            PictrueZoom.ChartAreas[0].AxisX.Minimum = 0;
            PictrueZoom.ChartAreas[0].AxisX.Maximum = RealCurveTimeSpan;
            RemoveOldestValueTimespan = RealCurveTimeSpan;
            PictrueZoom.ChartAreas[0].AxisX.Interval = 2;
            PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            PictrueZoom.Invalidate();
        }

        /// <summary>
        /// 初始化Chart的Y轴
        /// </summary>
        internal void InitAbbrChartYScale(bool refresh)
        {
            try
            {
                double YMin = 0;
                double YMax = 0;
                GetAxisYLimitValue(MeterControl.MeterInfo as GaugeWithMultiModule, ref YMin, ref YMax);
                PictrueZoom.ChartAreas[0].AxisY.Minimum = YMin;
                PictrueZoom.ChartAreas[0].AxisY.Maximum = YMax;
                PictrueZoom.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
            }
            catch { }

            // Unlike the chart-parameter overload, the seed point at X = 0 is parsed from the
            // display string rather than taken from the numeric value, and it is added outside the
            // try.
            var p = new DataPoint(0, double.Parse(this.SingleModule.ValueStringShow));
            p.Tag = this.SingleModule.UnitShow;
            this.PictrueZoom.Series["Pressure"].Points.Add(p);

        }

        /// <summary>
        /// true paints the alarm font color and false the normal one; the timer alternates the
        /// argument.
        /// </summary>
        internal void ChangeColor(bool change)
        {
            if (change)
            {
                LblValueShow.ForeColor = AlarmFontColor;
            }
            else
            {
                LblValueShow.ForeColor = NoAlarmFontColor;
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip and the timer, before the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 471x170 tile: a 32-pixel docked header holding the range and value labels
        /// plus a 45-pixel toggle panel on the right, and the chart filling the rest. Click and
        /// double-click on the header strip, both labels and the chart all route to the same two
        /// handlers. The timer has no interval set here, so the WinForms default of 100 ms applies.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ChartArea chartArea1 = new ChartArea();
            Series series1 = new Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.PanelInside = new Panel();
            this.DMpanel = new Panel();
            this.dmLabel1 = new DMSkin.Controls.DMLabel();
            this.PanelTop = new FlowLayoutPanel();
            this.LblModuleRange = new Label();
            this.LblValueShow = new Label();
            this.PictrueZoom = new MyChart();
            this.toolTip1 = new ToolTip(this.components);
            this.timer1 = new Timer(this.components);
            this.PanelInside.SuspendLayout();
            this.DMpanel.SuspendLayout();
            this.PanelTop.SuspendLayout();
            ((ISupportInitialize)(this.PictrueZoom)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelInside
            // 
            this.PanelInside.BackColor = SystemColors.InactiveCaption;
            this.PanelInside.BorderStyle = BorderStyle.Fixed3D;
            this.PanelInside.Controls.Add(this.DMpanel);
            this.PanelInside.Controls.Add(this.PanelTop);
            this.PanelInside.Dock = DockStyle.Top;
            this.PanelInside.Location = new Point(0, 0);
            this.PanelInside.Name = "PanelInside";
            this.PanelInside.Size = new Size(471, 32);
            this.PanelInside.TabIndex = 0;
            // 
            // DMpanel
            // 
            this.DMpanel.Controls.Add(this.dmLabel1);
            this.DMpanel.Dock = DockStyle.Right;
            this.DMpanel.Location = new Point(422, 0);
            this.DMpanel.Name = "DMpanel";
            this.DMpanel.Size = new Size(45, 28);
            this.DMpanel.TabIndex = 1;
            // 
            // dmLabel1
            // 
            this.dmLabel1.BackColor = Color.Transparent;
            this.dmLabel1.DM_Color = Color.Black;
            this.dmLabel1.DM_Font_Size = 18F;
            this.dmLabel1.DM_Key = (DMSkin.Controls.DMLabelKey)0xa9;
            this.dmLabel1.DM_Text = "\uF205";
            this.dmLabel1.Dock = DockStyle.Fill;
            this.dmLabel1.Location = new Point(0, 0);
            this.dmLabel1.Name = "dmLabel1";
            this.dmLabel1.Size = new Size(45, 28);
            this.dmLabel1.TabIndex = 0;
            this.dmLabel1.Text = "dmLabel1";
            this.dmLabel1.Click += new EventHandler(this.dmLabel1_Click);
            // 
            // PanelTop
            // 
            this.PanelTop.BackColor = SystemColors.GradientActiveCaption;
            this.PanelTop.Controls.Add(this.LblModuleRange);
            this.PanelTop.Controls.Add(this.LblValueShow);
            this.PanelTop.Dock = DockStyle.Fill;
            this.PanelTop.Location = new Point(0, 0);
            this.PanelTop.Name = "PanelTop";
            this.PanelTop.Size = new Size(467, 28);
            this.PanelTop.TabIndex = 0;
            this.PanelTop.Click += new EventHandler(this.PictrueZoom_Click);
            this.PanelTop.DoubleClick += new EventHandler(this.PictrueZoom_DoubleClick);
            // 
            // LblModuleRange
            // 
            this.LblModuleRange.AutoSize = true;
            this.LblModuleRange.BackColor = Color.Transparent;
            this.LblModuleRange.Font = new Font("Calibri", 12F);
            this.LblModuleRange.ForeColor = SystemColors.ControlText;
            this.LblModuleRange.ImeMode = ImeMode.NoControl;
            this.LblModuleRange.Location = new Point(3, 4);
            this.LblModuleRange.Margin = new Padding(3, 4, 3, 0);
            this.LblModuleRange.Name = "LblModuleRange";
            this.LblModuleRange.Size = new Size(145, 19);
            this.LblModuleRange.TabIndex = 23;
            this.LblModuleRange.Text = "        模块量程          ";
            this.LblModuleRange.TextAlign = ContentAlignment.BottomCenter;
            this.LblModuleRange.Click += new EventHandler(this.PictrueZoom_Click);
            this.LblModuleRange.DoubleClick += new EventHandler(this.PictrueZoom_DoubleClick);
            // 
            // LblValueShow
            // 
            this.LblValueShow.AutoSize = true;
            this.LblValueShow.Font = new Font("Calibri", 15F, FontStyle.Bold);
            this.LblValueShow.ImageAlign = ContentAlignment.TopCenter;
            this.LblValueShow.ImeMode = ImeMode.NoControl;
            this.LblValueShow.Location = new Point(154, 4);
            this.LblValueShow.Margin = new Padding(3, 4, 3, 0);
            this.LblValueShow.Name = "LblValueShow";
            this.LblValueShow.Size = new Size(217, 24);
            this.LblValueShow.TabIndex = 28;
            this.LblValueShow.Text = "  19.6Kpa                          ";
            this.LblValueShow.Click += new EventHandler(this.PictrueZoom_Click);
            this.LblValueShow.DoubleClick += new EventHandler(this.PictrueZoom_DoubleClick);
            // 
            // PictrueZoom
            // 
            this.PictrueZoom.BackColor = Color.Lavender;
            this.PictrueZoom.BackSecondaryColor = Color.White;
            this.PictrueZoom.BorderlineColor = Color.LightSteelBlue;
            this.PictrueZoom.BorderlineDashStyle = ChartDashStyle.Solid;
            this.PictrueZoom.BorderlineWidth = 2;
            this.PictrueZoom.BorderSkin.PageColor = Color.Transparent;
            chartArea1.AxisX.IntervalType = DateTimeIntervalType.Number;
            chartArea1.AxisX.IsLabelAutoFit = false;
            chartArea1.AxisX.LineColor = Color.DarkGray;
            chartArea1.AxisX.MajorGrid.Interval = 0D;
            chartArea1.AxisX.MajorGrid.LineColor = Color.LightGray;
            chartArea1.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.DashDot;
            chartArea1.AxisX.MajorTickMark.LineColor = Color.DarkGray;
            chartArea1.AxisX.TextOrientation = TextOrientation.Horizontal;
            chartArea1.AxisX.TitleFont = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisX.TitleForeColor = Color.Blue;
            chartArea1.AxisX2.MajorTickMark.LineColor = Color.LightGray;
            chartArea1.AxisY.IsLabelAutoFit = false;
            chartArea1.AxisY.LineColor = Color.DarkGray;
            chartArea1.AxisY.MajorGrid.LineColor = Color.LightGray;
            chartArea1.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chartArea1.AxisY.MajorTickMark.LineColor = Color.DarkGray;
            chartArea1.AxisY.TitleFont = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisY.TitleForeColor = Color.Blue;
            chartArea1.Name = "ChartArea1";
            chartArea1.ShadowColor = Color.FromArgb(224, 224, 224);
            this.PictrueZoom.ChartAreas.Add(chartArea1);
            this.PictrueZoom.Dock = DockStyle.Fill;
            this.PictrueZoom.Location = new Point(0, 32);
            this.PictrueZoom.Margin = new Padding(2, 3, 2, 3);
            this.PictrueZoom.Name = "PictrueZoom";
            this.PictrueZoom.Palette = ChartColorPalette.None;
            series1.BorderWidth = 2;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = SeriesChartType.Spline;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.PictrueZoom.Series.Add(series1);
            this.PictrueZoom.Size = new Size(471, 138);
            this.PictrueZoom.TabIndex = 18;
            this.PictrueZoom.Text = "chart1";
            title1.Font = new Font("Calibri", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            title1.Text = "Sales Demo Version";
            this.PictrueZoom.Titles.Add(title1);
            this.PictrueZoom.Click += new EventHandler(this.PictrueZoom_Click);
            this.PictrueZoom.DoubleClick += new EventHandler(this.PictrueZoom_DoubleClick);
            // 
            // timer1
            // 
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // SingleModuleUserControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.PictrueZoom);
            this.Controls.Add(this.PanelInside);
            this.Name = "SingleModuleUserControl";
            this.Size = new Size(471, 170);
            this.PanelInside.ResumeLayout(false);
            this.DMpanel.ResumeLayout(false);
            this.PanelTop.ResumeLayout(false);
            this.PanelTop.PerformLayout();
            ((ISupportInitialize)(this.PictrueZoom)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
