/*
 * A WinForms control that shows live readings for a list of channels. Each channel gets a line
 * series on an embedded chart (PictrueZoom) and a matching line on a larger ChartView, which is
 * wrapped in an ElementHost for use elsewhere. Readings enter through UpdateValueAndUI or
 * UpdateControlChartValue. These marshal onto the UI thread, hide the no-data picture and append a
 * point to the series named after the channel type. AdjustChartDisplay then stretches both axes
 * from every point held. The parent meter's LogFlag decides whether the record switch may be
 * toggled.
 */
using Microsoft.Research.DynamicDataDisplay;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using BrareLia.Controls;
using System.Windows.Forms.Integration;
using ChartView = BrareLia.Forms.ChartView;
using Selbera.Comm.Devices.PCB.Data;

namespace BrareLia.Module
{
    /// <summary>
    /// Hosted by a PCBMeter. The selection state and header colours change only through
    /// SelectedFormEffect and NoSelectedFormEffect.
    /// </summary>
    public class PCBMultiItem : UcMeterBase
    {
        #region 变量定义
        /// <summary>
        /// 标识：创建后生成的guid的字符串形式
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 是否选中进行数据记录
        /// </summary>
        public bool IsSelectedToRecord { get; set; }
        /// <summary>
        /// 主窗口的曲线放大显示控件
        /// </summary>
        public ElementHost GaintCahrtHost { get; set; }

        /// <summary>
        /// The larger chart. It is filled by GaintGetSource, shown through GaintCahrtHost, and its
        /// OriTime is reset whenever the small chart is cleared.
        /// </summary>
        public ChartView GaintChart { get; set; }

        /// <summary>
        /// 父级类
        /// </summary>
        public PCBMeter ParentControl { get; set; }
        /// <summary>
        /// 通道的实例集合，包括颜色（建立在仪器选中有效的条件下） 
        /// </summary>
        public List<PCBChartPara> ChartParaInistances { get; set; }
        /// <summary>
        /// 是否选中标志
        /// </summary>
        public bool IsSelected { get; set; }
        /// <summary>
        /// 非选中的颜色
        /// </summary>
        public Color ColorNotSelect { get; set; } = SystemColors.GradientInactiveCaption;
        /// <summary>
        /// 选中的颜色
        /// </summary>
        public Color ColorSelected { get; set; } = SystemColors.GradientActiveCaption;

        /// <summary>
        /// Owns toolTip1 and timer1, which InitializeComponent creates with this container, so
        /// Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        /// <summary>
        /// The order of these steps matters. PictrueZoom exists only after InitializeComponent, and
        /// GaintChart must exist before Initialize adds lines to it and puts it into the host. The
        /// "N" format gives 32 hex digits with no hyphens.
        /// </summary>
        public PCBMultiItem(PCBMeter parentControl, List<PCBChartPara> chartParaInistances)
        {
            ID = Guid.NewGuid().ToString("N");
            InitializeComponent();
            // UserPaint together with AllPaintingInWmPaint and OptimizedDoubleBuffer paints the
            // control in one buffered pass. UpdateStyles applies the flags at once rather than on
            // the next handle recreation.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |                    //此控件可以透明 
                ControlStyles.AllPaintingInWmPaint |                            //禁止擦除背景. 
                 ControlStyles.OptimizedDoubleBuffer,                            //双缓冲 
               true);
            UpdateStyles();
            GaintCahrtHost = new ElementHost();
            GaintChart = new ChartView(true);
            ChartParaInistances = chartParaInistances;
            ParentControl = parentControl;
            Initialize(PictrueZoom, ChartParaInistances);

            // PanelTop_Click is registered only through this static helper of PCBMeter. Nothing
            // else in this control attaches it.
            PCBMeter.AddEventToAllControlsClick(this, PanelTop_Click);
            LblModuleRange.Text = "Thermal Field "; //模式范围
            // The tooltip text comes from the LangService resource table under the key
            // "Recordswitch".
            toolTip1.SetToolTip(dmLabel1, LangService.Resources["Recordswitch"]);//设置记录标志

        }
        /// <summary>
        /// Toggles dmLabel1 between its error and success keys, but only while the parent meter is
        /// not logging. While it is logging, nothing changes and an information box is shown
        /// instead.
        /// </summary>
        private void dmLabel1_Click(object sender, EventArgs e)
        {
            if (!ParentControl.LogFlag)
            {
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.error)
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.success;
                }
                else
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.error;
                }
                // The record flag follows the key after the toggle: error means the item is left
                // out of recording, and success means it is recorded.
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.error)
                {
                    IsSelectedToRecord = false;
                }
                else
                {
                    IsSelectedToRecord = true;
                }
            }
            else
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #region 点击Panel触发的事件
        /// <summary>
        /// 展示数据Panel的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanelTop_Click(object sender, EventArgs e)
        {
            // Clicks are ignored while the no-data picture is showing, so an item whose last state
            // was WrongShow cannot be selected until a value arrives.
            if (!pictureBox1.Visible)
            {
                ParentControl.SetChildControlSelected(this);
            }
        }
        #endregion

        #region 图表数据源获取
        /// <summary>
        /// Rebuilds the small chart's series, one Line series per channel. Each is named by
        /// ChannelType.ToString(), and that name is the key that GetS, RemoveZoomChartSource and
        /// UpdateControlChartValue search for, so each channel type must appear once.
        /// </summary>
        private void ChartGetSource(Chart realCurve, List<PCBChartPara> sourceCharts)
        {
            // Outside the two demo builds the designer's title is removed. In demo builds the
            // first title stays and gets the localized demo text.
            if (MainForm.DeployVersion != Registeration.DeployVersionEnum.SalesDemo &&
                MainForm.DeployVersion != Registeration.DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }
            // Also removes the designer's placeholder "Series1", so only channel series remain.
            realCurve.Series.Clear();
            for (int i = 0; i < sourceCharts.Count; i++)
            {
                var item = sourceCharts[i];
                Series series = new Series(item.ChannelItem.ChannelType.ToString());
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 1;
                // Only R, G and B are copied, so the series is fully opaque whatever alpha the
                // channel colour has.
                series.Color = Color.FromArgb(item.GaintChartLineColor.R, item.GaintChartLineColor.G, item.GaintChartLineColor.B);
                series.XValueType = ChartValueType.Double;
                // Every series is bound to the first chart area, the only one the designer
                // creates.
                series.ChartArea = realCurve.ChartAreas[0].Name;
                realCurve.Series.Add(series);
            }
            // The starting X window is 0 to 10 with ticks and grid lines every 2.
            // AdjustChartDisplay widens it as points arrive.
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
        }

        /// <summary>
        /// Adds one line per channel to the large chart, using the same ChannelType name that
        /// RemoveGaintChartLine passes to RemoveLine.
        /// </summary>
        private void GaintGetSource(ChartView gaintChart, List<PCBChartPara> ChartParaInistances)
        {
            foreach (PCBChartPara item in ChartParaInistances)
            {
                gaintChart.AddLineGraph(item.SourceGaintChart, item.GaintChartLineColor, (double)item.GaintChartLineWidth, item.ChannelItem.ChannelType.ToString());
            }
        }
        /// <summary>
        /// Fills both charts from the same channel list and then puts the large chart into its
        /// ElementHost.
        /// </summary>
        private void Initialize(Chart chart,List<PCBChartPara> ChartParaInistances)
        {
            ChartGetSource(chart, ChartParaInistances);
            GaintGetSource(GaintChart, ChartParaInistances);

            GaintCahrtHost.Child = this.GaintChart;
        }

        #endregion

        #region 图表基础

        /// <summary>
        /// Puts the X axis back to the 0–10 window with interval 2, the same values ChartGetSource
        /// sets.
        /// </summary>
        private void IniChartBase(Chart realCurve)
        {
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
        }
        #endregion

        #region  数据的展示和刷新

        /// <summary>
        /// 获取序列（通道名字为序列的名字）
        /// </summary>
        /// <param name="name">序列的名称（与通道的枚举名相同）</param>
        /// <returns></returns>
        public Series GetS(string name)
        {
            // Returns null when no series has that name.
            return PictrueZoom.Series.FindByName(name);
        }

        /// <summary>
        /// 清空2d图和3d图的数据源
        /// </summary>
        public void CleanZommChartSource()
        {
            // Keeps one point per non-empty series: its last Y value, moved to X 0, so the line
            // restarts from the latest reading. For example, points (0,20.1), (1,20.3), (2,20.5)
            // become (0,20.5). Empty series are left alone. PictrueZoom is touched here without
            // Invoke, so this must be called on the UI thread.
            foreach (Series s in PictrueZoom.Series)
            {
                if (s.Points.Count > 0)
                {
                    DataPoint item = new DataPoint(0, s.Points.Last().YValues[0]);
                    s.Points.Clear();
                    s.Points.Add(item);
                }
            }
            // After the reset every X is 0. This takes the intMaxX == 0 branch, which sets the Y
            // range outright. The X maximum is left as it was, because 0 is below 8, which is 80%
            // of the minimum window of 10.
            AdjustChartDisplay();//X,Y轴参数重置
            PictrueZoom.Invalidate();
            GaintChart.OriTime = DateTime.Now;

        }

        public void RemoveZoomChartSource(T01ChannelType type)
        {
            // A channel type with no series is ignored.
            Series ser = PictrueZoom.Series.FindByName(type.ToString());
            if (ser != null)
            {
                PictrueZoom.Series.Remove(ser);
            }
        }

        public void RemoveGaintChartLine(T01ChannelType type)
        {
            GaintChart.RemoveLine(type.ToString());
        }

        /// <summary>
        /// 将值添加到图表上并更新UI
        /// </summary>
        /// <param name="value">数值</param>
        /// <param name="count">点个数，即第几个</param>
        /// <param name="ChannelItem">通道类</param>
        /// <param name="ShowChart"></param>
        /// <param name="unit">数值所带单位</param>
        public void UpdateValueAndUI(double value, int count, PCBChannelItme ChannelItem, bool ShowChart, string unit = "°C")
        {
            //更新数值显示
            if (ShowChart)
            {
                // When ShowChart is false the value is dropped; nothing here stores it.
                UpdateControlChartValue(value, count, ChannelItem, unit);
            }
        }
        /// <summary>
        /// 刷新界面的图和数值信息,不会清空数据源
        /// </summary>
        /// <param name="Value">数值</param>
        /// <param name="CollectCount">第几个数</param>
        /// <param name="ChannelItem">通道量类</param>
        /// <param name="Unit">单位,下箍=left或right 上箍=上 表示一对探测器的上下</param>
        public void UpdateControlChartValue(double Value, int CollectCount, PCBChannelItme ChannelItem, string Unit = "°C")
        {
            // Invoke is synchronous, so a worker thread that calls this waits until the UI thread
            // has run each block.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    //有数值上来就把没数的提示关了
                    if (pictureBox1.Visible)
                    {
                        pictureBox1.Visible = false;
                    }
                }));
            }
            else
            {
                //有数值上来就把没数的提示关了
                if (pictureBox1.Visible)
                {
                    pictureBox1.Visible = false;
                }
            }
            // The Y value is passed as a string made with InvariantCulture, so it always uses '.'
            // as the decimal mark. For example, 23.456 with Decimal 1 becomes "23.5". Tag keeps
            // the unit with the point.
            DataPoint dp = new DataPoint(CollectCount, Round(Value, ChannelItem.Decimal));
            dp.Tag = Unit;
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    // If the channel's series was removed with RemoveZoomChartSource, the point is
                    // silently dropped.
                    Series ser = PictrueZoom.Series.FindByName(ChannelItem.ChannelType.ToString());
                    if (ser != null)
                    {
                        ser.Points.Add(dp);
                    }
                }));
            }
            else
            {
                Series ser = PictrueZoom.Series.FindByName(ChannelItem.ChannelType.ToString());
                if (ser != null)
                {
                    ser.Points.Add(dp);
                }
            }
        }

        /// <summary>
        /// 无数据提示图片显示
        /// </summary>
        public void WrongShow()
        {
            // pictureBox1 is docked Fill and was added to Controls before PictrueZoom, so it lies
            // over the chart. It stays visible until the next UpdateControlChartValue hides it.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    pictureBox1.Visible = true;
                }));
            }
            else pictureBox1.Visible = true;
        }

        /// <summary>
        /// Math.Round uses banker's rounding here and accepts only 0 to 15 digits, so
        /// ChannelItem.Decimal has to stay in that range. The F format then pads the result to
        /// exactly that many decimals, so 2 with 2 decimals becomes "2.00".
        /// </summary>
        private string Round(double value, int dicamal)
        {
            double d = Math.Round(value, dicamal);
            string ds = string.Format(CultureInfo.InvariantCulture, "{0:F" + dicamal.ToString() + "}", d);
            return ds;
        }

        /// <summary>
        /// 自动调整图表XY坐标的最大最小值和间隔，Y轴的调整影响到自动展示的速度所以尽量精确匹配实际数值
        /// </summary>
        public void AdjustChartDisplay()
        {
            if (PictrueZoom.Series.Count > 0)
            {
                // Collects the points of every series into one list, so the axis limits cover all
                // channels together.
                var enum2 = PictrueZoom.Series.Select(series => series);
                List<DataPoint> list = new List<DataPoint>();
                foreach (var item in enum2)
                {
                    if (item.Points != null && item.Points.Count > 0)
                    {
                        list.AddMany(item.Points);
                    }
                }
                if (list.Count > 0)
                {
                    // Takes the largest X and the smallest and largest Y over all points. Only
                    // minMin (the lower bound around the smallest Y) and maxMax (the upper bound
                    // around the largest Y) are used below.
                    double max = list.Select(t => t.XValue).Max();
                    double min = list.Select(t => t.YValues[0]).Min();
                    double max1 = list.Select(t => t.YValues[0]).Max();
                    // The largest X is truncated, so a largest X below 1 counts as "all points at
                    // X 0".
                    int intMaxX = (int)max;
                    double maxOfX;
                    try
                    {
                        double minMin = 0;
                        double minMax = 0;
                        double maxMin = 0;
                        double maxMax = 0;
                        GetThisValueYLimitValue(min, ref minMin, ref minMax);
                        GetThisValueYLimitValue(max1, ref maxMin, ref maxMax);
                        // When every point is at X 0, as after CleanZommChartSource or at the
                        // first point, the Y range is set outright. Later the limits can only
                        // widen.
                        if (intMaxX == 0)
                        {
                            if (this.InvokeRequired)
                            {
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    PictrueZoom.ChartAreas[0].AxisY.Minimum = minMin;
                                    PictrueZoom.ChartAreas[0].AxisY.Maximum = maxMax;
                                }));
                            }
                            else
                            {
                                PictrueZoom.ChartAreas[0].AxisY.Minimum = minMin;
                                PictrueZoom.ChartAreas[0].AxisY.Maximum = maxMax;
                            }

                        }
                        else
                        {
                            // The lower limit is compared with minMin itself, so it moves down
                            // whenever the new value is lower, including below zero.
                            if (PictrueZoom.ChartAreas[0].AxisY.Minimum > minMin)
                            {
                                if (this.InvokeRequired)
                                {
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        PictrueZoom.ChartAreas[0].AxisY.Minimum = minMin;
                                    }));
                                }
                                else
                                {
                                    PictrueZoom.ChartAreas[0].AxisY.Minimum = minMin;
                                }

                            }
                            // The Y maximum is raised only when the current maximum is below the
                            // magnitude of maxMax.
                            if (PictrueZoom.ChartAreas[0].AxisY.Maximum < Math.Abs(maxMax))
                            {
                                if (this.InvokeRequired)
                                {
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        PictrueZoom.ChartAreas[0].AxisY.Maximum = maxMax;
                                    }));
                                }
                                else
                                {
                                    PictrueZoom.ChartAreas[0].AxisY.Maximum = maxMax;
                                }

                            }
                        }
                    }
                    catch { }

                    // The X window never shrinks below 10.
                    if (max < 10) maxOfX = 10;//最大记录数，容纳开始记录的新载入数据显示
                    else maxOfX = max;     //连续性
                    // The window grows once the latest X reaches 80% of it. For example, X = 8
                    // gives 8 >= 8, so the maximum becomes 20 with interval 2. From X = 10 onward
                    // the test always passes, so X = 20 gives a maximum of 30 with interval 4.
                    if (intMaxX >= maxOfX * 0.8)
                    {
                        // Copies to locals for the Invoke closure.
                        double max2 = maxOfX;
                        double interval = maxOfX / 5;
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisX.Maximum = (max2 + 10);
                                PictrueZoom.ChartAreas[0].AxisX.Interval = interval;
                                PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = interval;
                            }));
                        }
                        else
                        {
                            PictrueZoom.ChartAreas[0].AxisX.Maximum = (max2 + 10);
                            PictrueZoom.ChartAreas[0].AxisX.Interval = interval;
                            PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = interval;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 根据载入数据动态调整Y轴的值
        /// </summary>
        /// <param name="valueY"></param>
        /// <param name="AxisYMin"> Y轴最小值</param>
        /// <param name="AxisYMax"> Y轴最大值</param>
        private void GetThisValueYLimitValue(double valueY, ref double AxisYMin, ref double AxisYMax)
        {
            /**
            *此方法Y轴量程设置的思路是按数值上下浮动5个取值的表达式值，取值表达式为5个10位数表示的10的次方数
            *意在用最少的量程数表达出最多的不同数值
            *这里在基本的实现上做了异常处理，没有的话可以给Y轴设个固定值效果也差不多
            *5份的定量力求数值利用效率最大化*/

            int dicamal = 4;
            // With dicamal fixed at 4, the bounds are the value rounded to 3 decimals, minus and
            // plus 0.005. For example, 20.13 gives 20.125 and 20.135.
            double yDivision = valueY;

            try
            {
                // For NaN the ref arguments keep what the caller passed in, which in
                // AdjustChartDisplay is 0.
                if (double.IsNaN(yDivision))
                {
                    return;
                }
                // dicamal is 4 here, so the else branch below is the one taken.
                if (dicamal < 1)
                {
                    AxisYMin = Math.Round(yDivision, 0) - 2;//这里是取到小于1的可变精度的数
                    AxisYMax = Math.Round(yDivision, 0) + 2;
                }
                else
                {
                    AxisYMin = Math.Round(yDivision, dicamal - 1) - (5 * Math.Pow(10, 1 - dicamal));//这里是取到小于1的可变精度的值
                    AxisYMax = Math.Round(yDivision, dicamal - 1) + (5 * Math.Pow(10, 1 - dicamal));

                }
            }
            catch (Exception e)
            {
                //如果出现异常这里默认给一个固定的范围让Y轴的数值显示不过大或者过小
                AxisYMin = Math.Round(yDivision - 0.010, 2);
                // The fallback range is 0.01 either side of the value, rounded to 2 decimals. The
                // exception is logged and not rethrown.
                AxisYMax = Math.Round(yDivision + 0.010, 2);
                LogWrapper.Exception(e);
            }
        }
        #endregion
        /// <summary>
        /// 展示界面被选择触发
        /// </summary>
        public void SelectedFormEffect()
        {
            // Both header panels take the selected colour, and IsSelected records the state that
            // NoSelectedFormEffect clears.
            this.PanelTop.BackColor = this.ColorSelected;
            DMpanel.BackColor = this.ColorSelected;
            this.IsSelected = true;
        }
        /// <summary>
        /// 展示界面变为非选择时触发
        /// </summary>
        public void NoSelectedFormEffect()
        {
            PanelTop.BackColor = ColorNotSelect;
            DMpanel.BackColor= ColorNotSelect;
            this.IsSelected = false;
        }


        // 清理所有正在使用的资源。
        protected override void Dispose(bool disposing)
        {
            // Disposes only what components holds. Child controls in Controls are disposed by the
            // base Control.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        // 设计器支持所需的方法 - 不要
        // 使用代码编辑器修改此方法的内容。
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.PanelInside = new System.Windows.Forms.Panel();
            this.DMpanel = new System.Windows.Forms.Panel();
            this.dmLabel1 = new DMSkin.Controls.DMLabel();
            this.PanelTop = new System.Windows.Forms.FlowLayoutPanel();
            this.LblModuleRange = new System.Windows.Forms.Label();
            this.LblValueShow = new System.Windows.Forms.Label();
            this.PictrueZoom = new System.Windows.Forms.DataVisualization.Charting.MyChart();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.PanelInside.SuspendLayout();
            this.DMpanel.SuspendLayout();
            this.PanelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictrueZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelInside
            // 
            this.PanelInside.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.PanelInside.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PanelInside.Controls.Add(this.DMpanel);
            this.PanelInside.Controls.Add(this.PanelTop);
            this.PanelInside.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelInside.Location = new System.Drawing.Point(0, 0);
            this.PanelInside.Name = "PanelInside";
            this.PanelInside.Size = new System.Drawing.Size(471, 32);
            this.PanelInside.TabIndex = 0;
            // 
            // DMpanel
            // 
            this.DMpanel.Controls.Add(this.dmLabel1);
            this.DMpanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.DMpanel.Location = new System.Drawing.Point(422, 0);
            this.DMpanel.Name = "DMpanel";
            this.DMpanel.Size = new System.Drawing.Size(45, 28);
            this.DMpanel.TabIndex = 1;
            // 
            // dmLabel1
            // 
            this.dmLabel1.BackColor = System.Drawing.Color.Transparent;
            this.dmLabel1.DM_Color = System.Drawing.Color.Black;
            this.dmLabel1.DM_Font_Size = 18F;
            this.dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.success;
            this.dmLabel1.DM_Text = "\uF205";
            this.dmLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dmLabel1.Location = new System.Drawing.Point(0, 0);
            this.dmLabel1.Name = "dmLabel1";
            this.dmLabel1.Size = new System.Drawing.Size(45, 28);
            this.dmLabel1.TabIndex = 0;
            this.dmLabel1.Text = "dmLabel1";
            this.dmLabel1.Visible = false;
            this.dmLabel1.Click += new System.EventHandler(this.dmLabel1_Click);
            // 
            // PanelTop
            // 
            this.PanelTop.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.PanelTop.Controls.Add(this.LblModuleRange);
            this.PanelTop.Controls.Add(this.LblValueShow);
            this.PanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelTop.Location = new System.Drawing.Point(0, 0);
            this.PanelTop.Name = "PanelTop";
            this.PanelTop.Size = new System.Drawing.Size(467, 28);
            this.PanelTop.TabIndex = 0;
            // 
            // LblModuleRange
            // 
            this.LblModuleRange.AutoSize = true;
            this.LblModuleRange.BackColor = System.Drawing.Color.Transparent;
            this.LblModuleRange.Font = new System.Drawing.Font("Calibri", 12F);
            this.LblModuleRange.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblModuleRange.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LblModuleRange.Location = new System.Drawing.Point(3, 4);
            this.LblModuleRange.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.LblModuleRange.Name = "LblModuleRange";
            this.LblModuleRange.Size = new System.Drawing.Size(145, 19);
            this.LblModuleRange.TabIndex = 23;
            this.LblModuleRange.Text = "        模块量程          ";
            this.LblModuleRange.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // LblValueShow
            // 
            this.LblValueShow.AutoSize = true;
            this.LblValueShow.Font = new System.Drawing.Font("Calibri", 15F, System.Drawing.FontStyle.Bold);
            this.LblValueShow.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.LblValueShow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LblValueShow.Location = new System.Drawing.Point(154, 4);
            this.LblValueShow.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.LblValueShow.Name = "LblValueShow";
            this.LblValueShow.Size = new System.Drawing.Size(0, 24);
            this.LblValueShow.TabIndex = 28;
            // 
            // PictrueZoom
            // 
            this.PictrueZoom.BackColor = System.Drawing.Color.Lavender;
            this.PictrueZoom.BackSecondaryColor = System.Drawing.Color.White;
            this.PictrueZoom.BorderlineColor = System.Drawing.Color.LightSteelBlue;
            this.PictrueZoom.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this.PictrueZoom.BorderlineWidth = 2;
            this.PictrueZoom.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chartArea1.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            chartArea1.AxisX.IsLabelAutoFit = false;
            chartArea1.AxisX.LineColor = System.Drawing.Color.DarkGray;
            chartArea1.AxisX.MajorGrid.Interval = 0D;
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.DashDot;
            chartArea1.AxisX.MajorTickMark.LineColor = System.Drawing.Color.DarkGray;
            chartArea1.AxisX.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Horizontal;
            chartArea1.AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisX.TitleForeColor = System.Drawing.Color.Blue;
            chartArea1.AxisX2.MajorTickMark.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisY.IsLabelAutoFit = false;
            chartArea1.AxisY.LineColor = System.Drawing.Color.DarkGray;
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisY.MajorTickMark.LineColor = System.Drawing.Color.DarkGray;
            chartArea1.AxisY.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisY.TitleForeColor = System.Drawing.Color.Blue;
            chartArea1.Name = "ChartArea1";
            chartArea1.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.PictrueZoom.ChartAreas.Add(chartArea1);
            this.PictrueZoom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PictrueZoom.Location = new System.Drawing.Point(0, 32);
            this.PictrueZoom.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.PictrueZoom.Name = "PictrueZoom";
            this.PictrueZoom.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            series1.BorderWidth = 2;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.PictrueZoom.Series.Add(series1);
            this.PictrueZoom.Size = new System.Drawing.Size(471, 138);
            this.PictrueZoom.TabIndex = 18;
            this.PictrueZoom.Text = "chart1";
            title1.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            title1.Text = "Sales Demo Version";
            this.PictrueZoom.Titles.Add(title1);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = global::BrareLia.Properties.Resources.Nodatatodisplay;
            this.pictureBox1.Location = new System.Drawing.Point(0, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(471, 138);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // RTCMultiItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.PictrueZoom);
            this.Controls.Add(this.PanelInside);
            this.Name = "RTCMultiItem";
            this.Size = new System.Drawing.Size(471, 170);
            this.PanelInside.ResumeLayout(false);
            this.DMpanel.ResumeLayout(false);
            this.PanelTop.ResumeLayout(false);
            this.PanelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictrueZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Header strip: PanelTop holds the two labels, and DMpanel on the right holds the record
        /// switch.
        /// </summary>
        private Panel PanelInside;
        private Panel DMpanel;
        private FlowLayoutPanel PanelTop;
        private Label LblModuleRange;
        private Label LblValueShow;
        private DMSkin.Controls.DMLabel dmLabel1;
        /// <summary>
        /// The small live chart. Its series are keyed by channel type name.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.MyChart PictrueZoom;
        private ToolTip toolTip1;
        private Timer timer1;
        /// <summary>
        /// The no-data image. Its Visible state also blocks selection clicks in PanelTop_Click.
        /// </summary>
        private PictureBox pictureBox1;
    }
}
