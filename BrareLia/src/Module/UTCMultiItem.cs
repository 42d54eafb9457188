/*
 * A user control that plots live readings for a group of channels on a Windows Forms chart, and
 * mirrors the same channels on a ChartView placed in an ElementHost. The constructor builds one
 * chart series and one ChartView line per channel parameter, each named by the channel type
 * string, and that name is the only key later used to add points or remove a curve. Readings
 * arrive through UpdateControlChartValue, which hides the no-data overlay, rounds the value and
 * appends a point, using Invoke when called off the UI thread. AdjustChartDisplay then widens the
 * axes to fit. Clicks set the parent's selection, and the two selection methods recolour the
 * header.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Research.DynamicDataDisplay;
using BrareLia.Controls;
using BrareLia.Forms;
using Selbera.Comm.Devices.ATCU.Data;

namespace BrareLia.Module
{
    public class UTCMultiItem : UcMeterBase
    {
        private Panel PanelInside;
        private Panel DMpanel;
        private FlowLayoutPanel PanelTop;
        private Label LblModuleRange;
        private Label LblValueShow;
        private DMSkin.Controls.DMLabel dmLabel1;
        /// <summary>
        /// Chart that receives every live point; its series are rebuilt in ChartGetSource, which
        /// drops the designer's Series1.
        /// </summary>
        private MyChart PictrueZoom;
        private ToolTip toolTip1;
        private Timer timer1;
        /// <summary>
        /// No-data overlay docked over the chart. It is added to Controls first, so it sits in
        /// front of the chart while visible.
        /// </summary>
        private PictureBox pictureBox1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 32 hex digits with no dashes, because of the "N" Guid format.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Starts false and changes only through dmLabel1_Click.
        /// </summary>
        public bool IsSelectedToRecord { get; set; }

        /// <summary>
        ///     盛放实时曲线图图表指针
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost GaintCahrtHost { get; set; }

        public ChartView GaintChart { get; set; }

        public UTCMeter ParentControl { get; set; }

        /// <summary>
        /// One entry per curve. Each entry's ChannelType string names both its chart series and its
        /// ChartView line.
        /// </summary>
        public List<UTCChartPara> ChartParaInistances { get; set; }

        /// <summary>
        ///     是否处于选择状态
        /// </summary>
        public bool IsSelected { get; set; }


        /// <summary>
        ///     未选择状态通道背景颜色
        /// </summary>
        public Color ColorNotSelect = SystemColors.GradientInactiveCaption;

        /// <summary>
        ///     选择状态下的通道背景顏色
        /// </summary>
        public Color ColorSelected = SystemColors.GradientActiveCaption;

        /// <summary>
        /// GaintCahrtHost and GaintChart are created before Initialize runs, because Initialize
        /// adds lines to GaintChart and assigns it as the host's child.
        /// </summary>
        public UTCMultiItem(UTCMeter parentControl, List<UTCChartPara> chartParaInistances)
        {
            ID = Guid.NewGuid().ToString("N");
            InitializeComponent();

            // Double buffering with all painting in WM_PAINT keeps the control from flickering
            // while points are added often.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            GaintCahrtHost = new System.Windows.Forms.Integration.ElementHost();
            GaintChart = new ChartView(true);

            ChartParaInistances = chartParaInistances;
            ParentControl = parentControl;
            Initialize(PictrueZoom, ChartParaInistances);
            // Every click routes to PanelTop_Click so the whole item can be selected.
            UTCMeter.AddEventToAllControlsClick(this, PanelTop_Click);



            LblModuleRange.Text = "Thermal Field ";

            toolTip1.SetToolTip(dmLabel1, LangService.Resources["Recordswitch"]);
        }
        /// <summary>
        /// Toggles the record switch only while the parent is not logging. During logging the
        /// switch is left unchanged and a message is shown instead. After the toggle,
        /// IsSelectedToRecord follows the new key: OFF means false, anything else means true.
        /// </summary>
        private void dmLabel1_Click(object sender, EventArgs e)
        {
            if (!ParentControl.LogFlag)
            {
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.Input_Switch_OFF)
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.Input_Switch_ON;
                }
                else
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.Input_Switch_OFF;
                }
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.Input_Switch_OFF)
                {
                    //不记录
                    IsSelectedToRecord = false;
                }
                else
                {
                    //记录
                    IsSelectedToRecord = true;
                }
            }
            else
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
          
        }

        /// <summary>
        /// Selection is ignored while the no-data overlay is shown, so an item in the error state
        /// cannot become selected.
        /// </summary>
        private void PanelTop_Click(object sender, EventArgs e)
        {
            if (!pictureBox1.Visible)
            {
                ParentControl.SetChildControlSelected(this);
            }
            
        }

        #region 初始化

        private void ChartGetSource(Chart realCurve, List<UTCChartPara> sourceCharts)
        {
            // Deploy versions other than Normal and TrialDemo lose all titles. The other two keep
            // the first title, if one exists, with localized text.
            if (MainForm.DeployVersion != Registeration.DeployVersionEnum.Normal && MainForm.DeployVersion != Registeration.DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if(realCurve.Titles.Count>0) realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }
            realCurve.Series.Clear();
            // Series names must be unique in a chart, so two entries with the same ChannelType
            // would make Series.Add fail.
            foreach (var item in sourceCharts)
            {
                var serie = new Series(item.ChannelItem.ChannelType.ToString());
                serie.ChartType = SeriesChartType.Line;
                serie.BorderWidth = 1;
                // Only R, G and B are copied, so the series colour is always fully opaque.
                serie.Color = Color.FromArgb(item.GaintChartLineColor.R, item.GaintChartLineColor.G, item.GaintChartLineColor.B);
                serie.XValueType = ChartValueType.Double;
                serie.ChartArea = realCurve.ChartAreas[0].Name;
                realCurve.Series.Add(serie);
            }

            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            // The starting X range 0..10 with step 2 matches the floor of 10 that
            // AdjustChartDisplay applies.
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
        }

        private void GaintGetSource(ChartView gaintChart, List<UTCChartPara> ChartParaInistances)
        {
            foreach (var item in ChartParaInistances)
            {
                gaintChart.AddLineGraph(item.SourceGaintChart, item.GaintChartLineColor, item.GaintChartLineWidth,
                    item.ChannelItem.ChannelType.ToString());
            }
        }

        /// <summary>
        /// Both views are filled from the same list in the same order, so chart series and
        /// ChartView lines correspond one to one.
        /// </summary>
        private void Initialize(Chart chart, List<UTCChartPara> ChartParaInistances)
        {
            ChartGetSource(chart, ChartParaInistances);
            GaintGetSource(GaintChart, ChartParaInistances);
            GaintCahrtHost.Child = GaintChart;
        }

        #endregion 初始化


        #region 曲线数据相关

        /// <summary>
        ///     根据名称获取相应的曲线的序列
        /// </summary>
        /// <param name="name">曲线数据源</param>
        /// <returns></returns>
        public Series GetS(string name)
        {
            return PictrueZoom.Series.FindByName(name);
        }

        /// <summary>
        ///     清除chart放大界面的数据源
        /// </summary>
        public void CleanZommChartSource()
        {

            // Keeps each curve's last reading, moved to x = 0, so the trace restarts from the
            // current value instead of going empty. Series with no points stay empty.
            foreach (var series in PictrueZoom.Series)
            {
                if (series.Points.Count > 0)
                {
                    var LastPoint = new DataPoint(0, series.Points.Last().YValues[0]);
                    series.Points.Clear();
                    series.Points.Add(LastPoint);
                }
            }

            // All points now sit at x = 0, so AdjustChartDisplay takes its iMaxX == 0 branch and
            // resets the Y range around the kept values.
            AdjustChartDisplay();

            PictrueZoom.Invalidate();
            GaintChart.OriTime = DateTime.Now;
        }

        /// <summary>
        ///     移除一条曲线
        /// </summary>
        /// <param name="type">通道类型</param>
        public void RemoveZoomChartSource(T01ChannelType type)
        {
            // Returns quietly when no series has that name.
            var S = PictrueZoom.Series.FindByName(type.ToString());
            if (S != null)
            {
                PictrueZoom.Series.Remove(S);
            }
        }

        public void RemoveGaintChartLine(T01ChannelType type)
        {
            GaintChart.RemoveLine(type.ToString());
        }

        #endregion 曲线数据相关


        #region 显示温度值

        /// <summary>
        /// When ShowChart is false, the reading is dropped and the overlay is left as it is.
        /// </summary>
        public void UpdateValueAndUI(
            double value,
            int count,
            UTCChannelItme ChannelItem, bool ShowChart, string unit = "°C")
        {
            if (ShowChart)
            {
                UpdateControlChartValue(value, count, ChannelItem, unit);
            }
        }

        /// <summary>
        ///     更新UI的chart值
        /// </summary>
        /// <param name="Value">值</param>
        /// <param name="CollectCount">次数</param>
        /// <param name="ChannelItem">通道</param>
        public void UpdateControlChartValue(double Value, int CollectCount, UTCChannelItme ChannelItem,
            string Unit = "°C")
        {
            //第一次显示数据将自动隐藏异常界面
            if (this.InvokeRequired)
            {
                // Invoke runs synchronously, so the overlay is hidden before the point is built
                // and added.
                Invoke((MethodInvoker)(() =>
                {
                    if (pictureBox1.Visible)
                    {
                        pictureBox1.Visible = false;
                    }

                }));
            }
            else
            {
                if (pictureBox1.Visible)
                {
                    pictureBox1.Visible = false;
                }

            }
           
            // The X value is the collection count and Y is the rounded value. The unit travels in
            // Tag.
            var dataPoint = new DataPoint(CollectCount, Round(Value, ChannelItem.Decimal)) { Tag = Unit };

            if (this.InvokeRequired)
            {

                this.Invoke((MethodInvoker)(() =>
                {
                    // A reading whose channel type has no series, for example one removed by
                    // RemoveZoomChartSource, is silently discarded.
                    var ser = PictrueZoom.Series.FindByName(ChannelItem.ChannelType.ToString());
                    if (ser != null)
                    {
                        ser.Points.Add(dataPoint);
                    }
                }));
            }
            else
            {
                var ser = PictrueZoom.Series.FindByName(ChannelItem.ChannelType.ToString());
                if (ser != null)
                {
                    ser.Points.Add(dataPoint);
                }
            }
            
        }

        /// <summary>
        ///     展示异常
        /// </summary>
        public void WrongShow()
        {
            //异常显示
            if (this.InvokeRequired)
            {
                // The overlay stays visible until the next call to UpdateControlChartValue.
                Invoke((MethodInvoker)(() =>
                {
                    pictureBox1.Visible = true;
                }));
            }
            else
            {
                pictureBox1.Visible = true;
            }
           
        }

        /// <summary>
        ///     指定小数位数的值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="dicamal"></param>
        /// <returns></returns>
        private string Round(double value, int dicamal)
        {
            // The invariant culture makes the decimal separator a period whatever the current
            // culture. For example, Round(23.456, 1) gives "23.5" and Round(5, 2) gives "5.00".
            var temp = Math.Round(value, dicamal);
            var numStr = string.Format(CultureInfo.InvariantCulture, "{0:F" + dicamal + "}", temp);
            return numStr;
        }

        /// <summary>
        ///     根据曲线数据源调整坐标轴自动放缩
        /// </summary>
        public void AdjustChartDisplay()
        {
            // Gathers the points of all series so that one Y range and one X range cover every
            // curve.
            if (PictrueZoom.Series.Count > 0)
            {
                //获取全部曲线的集合
                //曲线的集合
                IEnumerable<Series> seriesList = from series in PictrueZoom.Series select series;
                var pointss = new List<DataPoint>();
                foreach (Series series in seriesList)
                {
                    if (series.Points != null && series.Points.Count > 0)
                    {
                        //添加集合到总集合
                        pointss.AddMany(series.Points);
                    }
                }

                //最大点
                if (pointss.Count > 0)
                {
                    //推断最大最小值
                    double maxX = pointss.Select(t => t.XValue).Max();
                    // YValues[0] is used because each point carries a single Y value.
                    double minY = pointss.Select(t => t.YValues[0]).Min();
                    double maxY = pointss.Select(t => t.YValues[0]).Max();
                    var iMaxX = (int)maxX; //采集次数
                    //设置X,Y轴最大值
                    try
                    {
                        double minMin = 0, minMax = 0, MaxMin = 0, maxMax = 0;

                        // Each extreme gets a ±0.005 band. The new minimum comes from the lower
                        // band of minY and the new maximum from the upper band of maxY.
                        GetThisValueYLimitValue(minY, ref minMin, ref minMax);
                        GetThisValueYLimitValue(maxY, ref MaxMin, ref maxMax);
                        // When the largest X is below 1, as right after CleanZommChartSource, the
                        // Y range is replaced outright. Otherwise it only widens, so it never
                        // shrinks until the next reset.
                        if (iMaxX == 0)
                        {
                            if (InvokeRequired)
                            {
                                Invoke((MethodInvoker)(() =>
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
                            if (PictrueZoom.ChartAreas[0].AxisY.Minimum > minMin)
                            {
                                if (InvokeRequired)
                                {
                                    Invoke((MethodInvoker)(() =>
                                    {
                                        PictrueZoom.ChartAreas[0].AxisY.Minimum = minMin;
                                    }));
                                }
                                else
                                {
                                    PictrueZoom.ChartAreas[0].AxisY.Minimum = minMin;
                                }
                              
                            }

                            if (PictrueZoom.ChartAreas[0].AxisY.Maximum < Math.Abs(maxMax))
                            {
                                if (InvokeRequired)
                                {
                                    Invoke((MethodInvoker)(() => { PictrueZoom.ChartAreas[0].AxisY.Maximum = maxMax; }));
                                }
                                else
                                {
                                    PictrueZoom.ChartAreas[0].AxisY.Maximum = maxMax;
                                }
                            }
                           
                        }
                    }
                    catch
                    {
                    }

                    // Example: if maxX is 8, dMax is 10, and 8 ≥ 8 stretches the axis to 20 with
                    // interval 2. If maxX is 50, the axis goes to 60 with interval 10. When maxX
                    // is 10 or more, dMax equals maxX, so the axis is always stretched.
                    var dMax = maxX < 10 ? 10 : maxX; //X轴最大值

                    if (iMaxX >= dMax * 0.8)
                    {
                        var max = dMax;
                        double interval = dMax / 5;
                        if (InvokeRequired)
                        {
                            Invoke((MethodInvoker)(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisX.Maximum = max + 10;
                                PictrueZoom.ChartAreas[0].AxisX.Interval = interval;
                                PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = interval;
                            }));
                        }
                        else
                        {
                            PictrueZoom.ChartAreas[0].AxisX.Maximum = max + 10;
                            PictrueZoom.ChartAreas[0].AxisX.Interval = interval;
                            PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = interval;
                        }
                       
                    }
                }
            }
        }

        private void GetThisValueYLimitValue(double valueY, ref double AxisYMin, ref double AxisYMax)
        {
            // n is fixed at 4, so the else branch runs. The value is rounded to 3 decimals and
            // padded by 5 × 10^-3. For example, 25.12345 gives a minimum of 25.118 and a maximum
            // of 25.128.
            int n = 4; //刻度小数点后位数 
            double v = valueY;
            try
            {
                // For NaN the ref arguments keep their caller values, which are 0 in
                // AdjustChartDisplay.
                if (double.IsNaN(v))
                {
                    return;
                }
                if (n < 1)
                {
                    AxisYMin = Math.Round(v, 0) - 2;
                    AxisYMax = Math.Round(v, 0) + 2;
                }
                else
                {
                    AxisYMin = Math.Round(v, (n - 1)) - 5 * Math.Pow(10, (1 - n));
                    AxisYMax = Math.Round(v, (n - 1)) + 5 * Math.Pow(10, (1 - n));
                }
            }
            catch (Exception e)
            {
                // On an exception, the fallback band is ±0.01 rounded to 2 decimals, and the
                // exception is logged.
                AxisYMin = Math.Round(v - 0.01, 2);
                AxisYMax = Math.Round(v + 0.01, 2);
                LogWrapper.Exception(e);
            }
        }

        #endregion 显示温度值

        /// <summary>
        /// Paints both header panels with ColorSelected and records the state in IsSelected.
        /// </summary>
        public void SelectedFormEffect()
        {
            PanelTop.BackColor = ColorSelected;
            DMpanel.BackColor = ColorSelected;
            IsSelected = true;
        }

        /// <summary>
        /// Reverses SelectedFormEffect, using ColorNotSelect.
        /// </summary>
        public void NoSelectedFormEffect()
        {
            PanelTop.BackColor = ColorNotSelect;
            DMpanel.BackColor = ColorNotSelect;
            IsSelected = false;
        }

        /// <summary>
        /// Disposes the designer container, which owns toolTip1 and timer1, then the base control.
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
        /// Designer layout: a header strip docked at the top holds the caption labels and the
        /// hidden record switch. The chart and the no-data picture both fill the rest, with the
        /// picture starting hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ChartArea chartArea1 = new ChartArea();
            Series series1 = new Series();
            Title title1 = new Title();
            this.PanelInside = new Panel();
            this.DMpanel = new Panel();
            this.dmLabel1 = new DMSkin.Controls.DMLabel();
            this.PanelTop = new FlowLayoutPanel();
            this.LblModuleRange = new Label();
            this.LblValueShow = new Label();
            this.PictrueZoom = new MyChart();
            this.toolTip1 = new ToolTip(this.components);
            this.timer1 = new Timer(this.components);
            this.pictureBox1 = new PictureBox();
            this.PanelInside.SuspendLayout();
            this.DMpanel.SuspendLayout();
            this.PanelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictrueZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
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
            this.dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.Input_Switch_ON;
            this.dmLabel1.DM_Text = "\uF205";
            this.dmLabel1.Dock = DockStyle.Fill;
            this.dmLabel1.Location = new Point(0, 0);
            this.dmLabel1.Name = "dmLabel1";
            this.dmLabel1.Size = new Size(45, 28);
            this.dmLabel1.TabIndex = 0;
            this.dmLabel1.Text = "dmLabel1";
            this.dmLabel1.Visible = false;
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
            this.LblValueShow.Size = new Size(0, 24);
            this.LblValueShow.TabIndex = 28;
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
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.Image = Properties.Resources.Nodatatodisplay;
            this.pictureBox1.Location = new Point(0, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(471, 138);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // UTCMultiItem
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.PictrueZoom);
            this.Controls.Add(this.PanelInside);
            this.Name = "UTCMultiItem";
            this.Size = new Size(471, 170);
            this.PanelInside.ResumeLayout(false);
            this.DMpanel.ResumeLayout(false);
            this.PanelTop.ResumeLayout(false);
            this.PanelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictrueZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
