/*
 * Shows live values for several channels as line series on a WinForms chart, and also builds a
 * separate ChartView, hosted in an ElementHost, with one line per channel. The constructor builds
 * both charts from the RTCChartPara list through Initialize. Callers then push samples through
 * UpdateValueAndUI or UpdateControlChartValue, which append points to the series for that channel,
 * and AdjustChartDisplay rescales the axes from every point. A series is named by its channel
 * type's ToString(), and that name links adding, finding and removing lines on both charts.
 * Methods that touch controls use Invoke when called off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.Integration;
using BrareLia.Controls;
using Microsoft.Research.DynamicDataDisplay;
using BrareLia.Forms;
using BrareLia.Registeration;
using Selbera.Comm.Devices.ATCU.Data;

namespace BrareLia.Module
{
    public partial class RTCMultiItem : UcMeterBase
    {
        /// <summary>
        /// Set once in the constructor to a new GUID in "N" format, which is 32 hex digits with no
        /// hyphens.
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Changed only by dmLabel1_Click, which sets it from the record label's current key; it
        /// stays false until that label is clicked.
        /// </summary>
        public bool IsSelectedToRecord { get; set; }

        /// <summary>
        /// Gets GaintChart as its Child when Initialize runs in the constructor.
        /// </summary>
        public ElementHost GaintCahrtHost
        {
            get;
            set;
        }

        /// <summary>
        /// Gets one line per channel in GaintGetSource. CleanZommChartSource resets its OriTime.
        /// </summary>
        public ChartView GaintChart
        {
            get;
            set;
        }
        public RTCMeter ParentControl { get; set; }

        /// <summary>
        /// Each entry gives one series on PictrueZoom and one line on GaintChart.
        /// </summary>
        public List<RTCChartPara> ChartParaInistances
        {
            get;
            set;
        }
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get;set;
        }
        /// <summary>
        /// 未选中状态Panel颜色
        /// </summary>
        public Color ColorNotSelect
        {
            get;set;
        } = SystemColors.GradientInactiveCaption;

        /// <summary>
        /// 选中状态Panel颜色
        /// </summary>
        public Color ColorSelected
        {
            get; set;
        } = SystemColors.GradientActiveCaption;


        /// <summary>
        /// The order matters: InitializeComponent must create PictrueZoom and the labels, and
        /// GaintCahrtHost and GaintChart must exist, before Initialize uses all of them.
        /// </summary>
        public RTCMultiItem(RTCMeter parentControl, List<RTCChartPara> chartParaInistances)
        {
            this.ID = Guid.NewGuid().ToString("N");
            InitializeComponent();

            // User painting with optimized double buffering lets the control redraw itself on
            // resize. UpdateStyles applies the new flags right away.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint, true);

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            this.UpdateStyles();

            this.GaintCahrtHost = new ElementHost();
            this.GaintChart = new ChartView(true);

            ChartParaInistances = chartParaInistances;
            ParentControl = parentControl;
            Initialize(PictrueZoom, ChartParaInistances);
            RTCMeter.AddEventToAllControlsClick(this, PanelTop_Click);

            // Replaces the text set by the designer.
            LblModuleRange.Text = "Thermal Field ";
            toolTip1.SetToolTip(dmLabel1, LangService.Resources["Recordswitch"]);
            
        }


        /// <summary>
        /// Toggles the record label only while ParentControl.LogFlag is false. While logging is on,
        /// it shows a prompt and changes nothing.
        /// </summary>
        private void dmLabel1_Click(object sender, EventArgs e)
        {
            if (ParentControl.LogFlag == false)
            {
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.StatusON_0xF012)
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.StatusOF_0xF011;
                }
                else
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.StatusON_0xF012;
                }

                // The flag follows the new key: the StatusON key gives false and any other key
                // gives true. The designer starts the label on the StatusOF key, and the label
                // starts hidden.
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.StatusON_0xF012)
                {
                    this.IsSelectedToRecord = false;
                }
                else
                {
                    this.IsSelectedToRecord = true;
                }
            }
            else
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        #region ChartEvent
        /// <summary>
        /// Selection is ignored while the no-data picture is showing, so after WrongShow the item
        /// cannot be selected until UpdateControlChartValue hides the picture again.
        /// </summary>
        void PanelTop_Click(object sender, EventArgs e)
        {
            if(pictureBox1.Visible==false)
            {
                ParentControl.SetChildControlSelected(this);
            }
        }

        #endregion

        #region Chart To logII
        /// <summary>
        /// In BetaRelease or TrialDemo builds, the first title is renamed. In other builds every
        /// title is removed. The designer's series is then replaced with one series per channel,
        /// and the X axis is fixed to 0–10 in steps of 2.
        /// </summary>
        private void ChartGetSource(Chart realCurve, List<RTCChartPara> sourceCharts)
        {
            if (MainForm.DeployVersion == DeployVersionEnum.BetaRelease || MainForm.DeployVersion == DeployVersionEnum.TrialDemo)
            {
                if (realCurve.Titles.Count > 0) realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }
            else
            {
                realCurve.Titles.Clear();
            }

            realCurve.Series.Clear();
            foreach (var item in sourceCharts)
            {
                // Two entries with the same channel type would give the same series name, and the
                // chart's series collection rejects duplicate names.
                Series series = new Series(item.ChannelItem.ChannelType.ToString());
                series.ChartType = SeriesChartType.Line;
                series.BorderWidth = 1;
                // Only the R, G and B parts are copied, so the line is fully opaque whatever alpha
                // GaintChartLineColor has.
                series.Color = Color.FromArgb(item.GaintChartLineColor.R, item.GaintChartLineColor.G, item.GaintChartLineColor.B);
                series.XValueType = ChartValueType.Double;
                series.ChartArea = realCurve.ChartAreas[0].Name;
                realCurve.Series.Add(series);
            }

            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
        }

        /// <summary>
        /// Each line is named after its channel type, the same key RemoveGaintChartLine uses later.
        /// </summary>
        private void GaintGetSource(ChartView gaintChart, List<RTCChartPara> ChartParaInistances)
        {
            foreach (RTCChartPara item in ChartParaInistances)
            {
                gaintChart.AddLineGraph(item.SourceGaintChart, item.GaintChartLineColor, item.GaintChartLineWidth, item.ChannelItem.ChannelType.ToString());
            }
        }

        /// <summary>
        /// Fills the WinForms chart first, then the ChartView, and then attaches the ChartView to
        /// its host.
        /// </summary>
        private void Initialize(Chart chart, List<RTCChartPara> ChartParaInistances)
        {
            this.ChartGetSource(chart, ChartParaInistances);

            this.GaintGetSource(GaintChart, ChartParaInistances);

            GaintCahrtHost.Child = GaintChart;

        }

        /// <summary>
        /// Sets the same X axis range and interval that ChartGetSource sets at its end.
        /// </summary>
        private void IniChartBase(Chart realCurve)
        {
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
        }

        /// <summary>
        /// FindByName returns null when no series has that name.
        /// </summary>
        public Series GetS(string name)
        {
            return PictrueZoom.Series.FindByName(name);
        }

        /// <summary>
        /// Each non-empty series keeps only its last Y value, moved to X = 0, so the curve starts
        /// again from its current level. Empty series stay empty. AdjustChartDisplay then sees maxX
        /// 0, so XV is 0 and the Y range is set again from those points. The X axis is left as it
        /// was, because 0 is below 0.8 × 10.
        /// </summary>
        public void CleanZommChartSource()
        {
            foreach (Series series in PictrueZoom.Series)
            {
                if (series.Points.Count > 0)
                {
                    DataPoint last = new DataPoint(0, series.Points.Last().YValues[0]);
                    series.Points.Clear();
                    series.Points.Add(last);
                }
            }
            AdjustChartDisplay();
            PictrueZoom.Invalidate();
            this.GaintChart.OriTime = DateTime.Now;
        }

        /// <summary>
        /// Does nothing if no series has this channel's name.
        /// </summary>
        public void RemoveZoomChartSource(T01ChannelType type)
        {
            Series s = PictrueZoom.Series.FindByName(type.ToString());
            if (s != null)
            {
                PictrueZoom.Series.Remove(s);
            }
        }

        /// <summary>
        /// 移除温度场的线条数据
        /// </summary>
        /// <param name="type"></param>
        public void RemoveGaintChartLine(T01ChannelType type)
        {
            GaintChart.RemoveLine(type.ToString());
        }
        #endregion Chart

        #region RTC
        /// <summary>
        /// 更新数值
        /// </summary>
        /// <param name="value">数据值</param>
        /// <param name="count">采样次数</param>
        /// <param name="ChannelItem">通道</param>
        public void UpdateValueAndUI(double value, int count, RTCChannelItme ChannelItem, bool ShowChart, string unit = "°C")
        {
            // The value is used only when ShowChart is true. Otherwise the call has no effect.
            if (ShowChart)
                UpdateControlChartValue(value, count, ChannelItem, unit);
        }
        /// <summary>
        /// 更新控件的Chart数据
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="CollectCount"></param>
        /// <param name="ChannelItem"></param>
        public void UpdateControlChartValue(double Value, int CollectCount, RTCChannelItme ChannelItem, string Unit = "°C")
        {
            // Any arriving value hides the no-data picture, which shows the chart again and allows
            // selection.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    if (pictureBox1.Visible == true)
                    {
                        pictureBox1.Visible = false;
                    }
                }));
            }
            else
            {
                if (pictureBox1.Visible ==  true)
                {
                    pictureBox1.Visible = false;
                }
            }
            // The Y value is passed as text from Round, which is formatted with the invariant
            // culture so the decimal separator is always a period. For example, Value 23.456 with
            // Decimal 1 gives "23.5". X is the sample count, and Tag carries the unit.
            DataPoint point = new DataPoint(CollectCount, Round(Value, ChannelItem.Decimal));
            point.Tag = Unit;
            // The point is built on the calling thread and added on the UI thread. If this channel
            // has no series, the point is dropped.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    Series s = PictrueZoom.Series.FindByName(ChannelItem.ChannelType.ToString());
                    if (s != null)
                    {
                        s.Points.Add(point);
                    }
                }));
            }
            else
            {
                Series s = PictrueZoom.Series.FindByName(ChannelItem.ChannelType.ToString());
                if (s != null)
                {
                    s.Points.Add(point);
                }
            }
               
        }

        /// <summary>
        /// The picture is docked to fill the same area as the chart, so showing it covers the curve
        /// and blocks selection in PanelTop_Click.
        /// </summary>
        public void WrongShow()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate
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
        /// Rounds and then formats to exactly dicamal digits, so trailing zeros stay: 3.1 with 2
        /// digits gives "3.10".
        /// </summary>
        private string Round(Double value, int dicamal)
        {
            double result = Math.Round(value, dicamal);
            string format = String.Format(CultureInfo.InvariantCulture, "{0:F" + dicamal.ToString() + "}", result);
            return format;
        }
        /// <summary>
        /// 动态调整图表显示：x接近右边界时扩大x最大值及间隔，y根据数据自适应
        /// </summary>
        public void AdjustChartDisplay()
        {
            // Every point of every series is pooled, so both axes cover all channels together.
            if (PictrueZoom.Series.Count > 0)
            {
                var pointss = PictrueZoom.Series.Select(series => series).ToList();

                List<DataPoint> alls = new List<DataPoint>();

                foreach (var item in pointss)
                {
                    if (item.Points != null)
                    {
                        if (item.Points.Count > 0)
                        {
                            alls.AddMany(item.Points);
                        }
                    }
                }

                if (alls.Count > 0)
                {
                    var maxX = alls.Select(t => t.XValue).Max();
                    var minY = alls.Select(t => t.YValues[0]).Min();
                    var maxY = alls.Select(t => t.YValues[0]).Max();
                    // XV is maxX cut down to a whole number. acturalX is never below 10, so a
                    // short run still shows a 0–10 axis.
                    var XV = (int)maxX;
                    var acturalX = maxX < 10 ? 10 : maxX;

                    try
                    {
                        // Each limit is the value rounded to 3 decimals, then moved 0.005 outward.
                        // For example, minY 20.1234 gives minMin 20.118, and maxY 25 gives maxMax
                        // 25.005.
                        double minMin = 0, minMax = 0, maxMin = 0, maxMax = 0;
                        GetThisValueYLimitValue(minY, ref minMin, ref minMax);
                        GetThisValueYLimitValue(maxY, ref maxMin, ref maxMax);

                        // When every point has X 0, as after CleanZommChartSource, the Y range is
                        // set outright, so it can shrink as well as grow.
                        if (XV == 0)
                        {
                            if (this.InvokeRequired)
                            {
                                this.Invoke(new MethodInvoker(delegate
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
                            // After that, the range only widens. While the Y axis is still
                            // automatic its Minimum reads NaN, this comparison is false and the
                            // axis keeps its automatic lower limit.
                            if (PictrueZoom.ChartAreas[0].AxisY.Minimum > minMin)
                            {
                                if (this.InvokeRequired)
                                {
                                    this.Invoke(new MethodInvoker(delegate
                                   {
                                       PictrueZoom.ChartAreas[0].AxisY.Minimum = minMin;
                                   }));
                                }
                                else
                                {
                                    PictrueZoom.ChartAreas[0].AxisY.Minimum = minMin;
                                }
                            }
                            // The current Maximum is compared with the absolute value of maxMax
                            // but replaced by maxMax itself. For example, with a Maximum of 24 and
                            // maxMax 25.005, the Maximum becomes 25.005.
                            if (PictrueZoom.ChartAreas[0].AxisY.Maximum < Math.Abs(maxMax))
                            {
                                if (this.InvokeRequired)
                                {
                                    this.Invoke(new MethodInvoker(delegate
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
                    catch
                    {
                        // ignored
                    }


                    // The X axis is extended to acturalX + 10, with ticks at acturalX / 5, once XV
                    // reaches 80% of acturalX. For maxX 8, acturalX is 10 and 8 ≥ 8, so the axis
                    // becomes 0–20 with interval 2. For maxX 16, 16 ≥ 12.8, so it becomes 0–26
                    // with interval 3.2.
                    double max = acturalX;
                    if (XV >= max * 0.8)
                    {
                        max = acturalX;
                        double interval = max / 5;
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(delegate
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
        /// <summary>
        /// Y坐标的调整的最大值
        /// </summary>
        /// <param name="valueY"></param>
        /// <param name="AxisYMin"></param>
        /// <param name="AxisYMax"></param>
        private void GetThisValueYLimitValue(double valueY, ref double AxisYMin, ref double AxisYMax)
        {
            // Fixed at 4, so the limits are always the value rounded to 3 decimals, plus or minus
            // 5 × 10^-3.
            int decimalDigit = 4;

            double y = valueY;

            try
            {
                if (double.IsNaN(y))
                {
                    return;
                }

                if (decimalDigit < 1)
                {
                    AxisYMin = Math.Round(y, 0) - 2;

                    AxisYMax = Math.Round(y, 0) + 2;
                }
                else
                {
                    // For y = 12.34567 this gives 12.346 - 0.005 = 12.341 and 12.346 + 0.005 =
                    // 12.351.
                    AxisYMin = Math.Round(y, decimalDigit - 1) - 5 * Math.Pow(10, 1 - decimalDigit);

                    AxisYMax = Math.Round(y, decimalDigit - 1) + 5 * Math.Pow(10, 1 - decimalDigit);
                }
            }
            catch (Exception e)
            {
                // If rounding throws, the window falls back to the value plus or minus 0.01,
                // rounded to 2 decimals, and the exception is logged.
                AxisYMin = Math.Round(y - 0.01, 2);

                AxisYMax = Math.Round(y + 0.01, 2);

                LogWrapper.Exception(e);
            }
        }
        #endregion

        #region 美化界面
        /// <summary>
        /// 设置当前的Form处于选中状态
        /// </summary>
        public void SelectedFormEffect()
        {
            // Colors the title strip and the record-switch panel to match, and records the state
            // in IsSelected.
            this.PanelTop.BackColor = ColorSelected;
            this.DMpanel.BackColor = ColorSelected;
            this.IsSelected = true;
        }
        /// <summary>
        ///  设置当前Form处于未选中状态
        /// </summary>
        public void NoSelectedFormEffect()
        {
            // Undoes SelectedFormEffect with the unselected color and clears IsSelected.
            this.PanelTop.BackColor = ColorNotSelect;
            this.DMpanel.BackColor = ColorNotSelect;
            this.IsSelected = false;
        }
        #endregion

    }
}
