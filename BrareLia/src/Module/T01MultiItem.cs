/*
 * Shows the readings of several channels as a small line chart (PictrueZoom) and builds a larger
 * WPF ChartView (GaintChart) from the same channel list, hosted in an ElementHost. The constructor
 * creates one series and one graph line per T01ChartPara, each named by its ChannelType string;
 * later updates and removals find them by that name. UpdateValueAndUI adds points,
 * AdjustChartDisplay widens the axes, WrongShow lays a no-data picture over the chart and
 * CleanZommChartSource restarts the curves. Clicks on the control go to the parent T01Meter for
 * selection, and the eye label toggles whether this item is marked for recording.
 */
using DMSkin.Controls;
using Microsoft.Research.DynamicDataDisplay;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.Integration;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.Properties;
using BrareLia.Registeration;
using Selbera.Comm.Devices.ATC.Data;

namespace BrareLia.Module
{
    public partial class T01MultiItem : UcMeterBase
    {
        /// <summary>
        /// Set in the constructor to a new GUID in "N" format: 32 hex digits with no hyphens.
        /// </summary>
        public string ID { get; set; }
        #region chart控件
        /// <summary>
        /// Set only by dmLabel1_Click in this class: true when the label shows DM_EYE, false when
        /// it shows DM_EYE_SLASH.
        /// </summary>
        public bool IsSelectedToRecord { set; get; }
        /// <summary>
        /// Created in the constructor and given GaintChart as its Child in Initialize, so the WPF
        /// chart can be placed among WinForms controls.
        /// </summary>
        public ElementHost GaintCahrtHost { get; set; }
        public ChartView GaintChart { get; set; }
        /// <summary>
        /// Supplies LogFlag, which blocks the record toggle, and SetChildControlSelected, which is
        /// called on click.
        /// </summary>
        public T01Meter ParentControl { get; set; }
        /// <summary>
        /// One entry per channel; each yields a PictrueZoom series and a GaintChart line, both
        /// named ChannelType.ToString().
        /// </summary>
        public List<T01ChartPara> ChartParaInistances { get; set; }
        /// <summary>
        /// Kept in step with the header colors by SelectedFormEffect and NoSelectedFormEffect.
        /// </summary>
        public bool IsSelected { get; set; }
        //不被选中颜色
        public Color ColorNotSelect = SystemColors.GradientInactiveCaption;
        //被选中颜色
        public Color ColorSelected = SystemColors.GradientActiveCaption;

        #endregion

        /// <summary>
        /// InitializeComponent must run before Initialize because it creates PictrueZoom, and
        /// GaintChart and its host must exist before Initialize fills and attaches them.
        /// </summary>
        public T01MultiItem(T01Meter parentControl, List<T01ChartPara> chartParaInistances)
        {
            ID = Guid.NewGuid().ToString("N");
            InitializeComponent();
            // Double buffering and full repaint on resize are enabled here to cut flicker when
            // points arrive often; UpdateStyles applies the new flags.
            SetStyle(ControlStyles.UserPaint
                        | ControlStyles.ResizeRedraw
                        | ControlStyles.SupportsTransparentBackColor
                        | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            //增益曲线
            GaintCahrtHost = new ElementHost();
            GaintChart = new ChartView(true);
            // 图表控件
            ChartParaInistances = chartParaInistances;
            ParentControl = parentControl;
            Initialize(PictrueZoom, ChartParaInistances);

            //Zoom+tooltip
            T01Meter.AddEventToAllControlsClick(this, PanelTop_Click);
            // Replaces the placeholder text set by the designer.
            LblModuleRange.Text = "Thermal Field ";
            toolTip1.SetToolTip(dmLabel1, LangService.Resources["Recordswitch"]);
        }
        /// <summary>
        /// 设置要存储的通道为选中属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dmLabel1_Click(object sender, EventArgs e)
        {
            // The toggle only works while the parent's LogFlag is false; otherwise a message is
            // shown and both the icon and IsSelectedToRecord stay as they are.
            if (ParentControl.LogFlag == false)
            {
                if (dmLabel1.DM_Key == DMLabelKey.DM_EYE_SLASH)
                {
                    dmLabel1.DM_Key = DMLabelKey.DM_EYE;
                }
                else
                {
                    dmLabel1.DM_Key = DMLabelKey.DM_EYE_SLASH;
                }
                // IsSelectedToRecord is read back from the new icon, so the flag and the icon
                // cannot drift apart inside this handler.
                if (dmLabel1.DM_Key == DMLabelKey.DM_EYE_SLASH)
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
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"],LangService.Resources["Info"],MessageBoxButtons.OK,MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 用于放大被点击通道的缩略曲线图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanelTop_Click(object sender, EventArgs e)
        {
            // While the no-data picture covers the chart, clicks do not select this item.
            if (pictureBox1.Visible == false)
            {
                ParentControl.SetChildControlSelected(this);
            }
        }

        /// <summary>
        /// Picture形式Chart初始化
        /// </summary>
        /// <param name="realCurve"></param>
        /// <param name="sourceCharts"></param>
        private void ChartGetSource(System.Windows.Forms.DataVisualization.Charting.Chart realCurve, List<T01ChartPara> sourceCharts)
        {
            // Titles are cleared except in Sales and TrialDemo builds, where the first title (the
            // designer adds one) gets localized text.
            if (MainForm.DeployVersion != DeployVersionEnum.Sales && MainForm.DeployVersion != DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }

            // Drops the designer's Spline series. Series names come from ChannelType, so two
            // entries with the same type would produce a duplicate name, which the chart's series
            // collection rejects with an exception.
            realCurve.Series.Clear();
            foreach (var item in sourceCharts)
            {
                var lineSpeed = new Series(item.ChannelItem.ChannelType.ToString());
                lineSpeed.ChartType = SeriesChartType.Line;
                lineSpeed.BorderWidth = 1;
                // Only R, G and B are copied, so the series is drawn fully opaque whatever alpha
                // the line color has.
                lineSpeed.Color = Color.FromArgb(item.GaintChartLineColor.R, item.GaintChartLineColor.G, item.GaintChartLineColor.B);
                lineSpeed.XValueType = ChartValueType.Double;
                lineSpeed.ChartArea = realCurve.ChartAreas[0].Name;
                realCurve.Series.Add(lineSpeed);
            }
            // The X axis starts at 0 to 10 with gridlines every 2; AdjustChartDisplay widens it as
            // points arrive.
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
        }

        /// <summary>
        /// AgincourslChart初始化
        /// </summary>
        /// <param name="gaintChart"></param>
        /// <param name="ChartParaInistances"></param>
        private void GaintGetSource(ChartView gaintChart, List<T01ChartPara> ChartParaInistances)
        {
            foreach (var item in ChartParaInistances)
            {
                // Each line is named with the same ChannelType string as its PictrueZoom series,
                // which RemoveGaintChartLine relies on.
                gaintChart.AddLineGraph(item.SourceGaintChart, item.GaintChartLineColor, item.GaintChartLineWidth, item.ChannelItem.ChannelType.ToString());
            }
        }
        /// <summary>
        /// Chart总体初始化
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="ChartParaInistances"></param>
        private void Initialize(System.Windows.Forms.DataVisualization.Charting.Chart chart, List<T01ChartPara> ChartParaInistances)
        {
            // Fills PictrueZoom first, then GaintChart, and only then attaches GaintChart to its
            // host.
            ChartGetSource(chart, ChartParaInistances);
            GaintGetSource(GaintChart, ChartParaInistances);
            GaintCahrtHost.Child = GaintChart;
        }


        /// <summary>
        /// 初始化图表的部分属性
        /// </summary>
        /// <param name="realCurve"></param>
        private void IniChartBase(System.Windows.Forms.DataVisualization.Charting.Chart realCurve)
        {
            // Sets the same X range and interval that ChartGetSource sets.
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
        }

        public Series GetS(string name)
        {
            // Returns null when no series has that name.
            return PictrueZoom.Series.FindByName(name);
        }

        /// <summary>
        /// Each non-empty series is cut to one point at X 0 that keeps its last Y. Example: points
        /// at X 0 to 37 ending at Y 25.3 become the single point (0, 25.3). AdjustChartDisplay then
        /// sees xMax 0, so the Y axis is set afresh around these values, while the X limits stay as
        /// they were, because the widening branch needs X of at least 8.
        /// </summary>
        public void CleanZommChartSource()
        {
            foreach (var item in this.PictrueZoom.Series)
            {
                if (item.Points.Count > 0)
                {
                    DataPoint point = new DataPoint(0, item.Points.Last().YValues[0]);
                    item.Points.Clear();
                    item.Points.Add(point);
                }
            }
            AdjustChartDisplay();
            this.PictrueZoom.Invalidate();
            this.GaintChart.OriTime = System.DateTime.Now;
        }

        /// <summary>
        /// Does nothing when no series has that channel's name.
        /// </summary>
        public void RemoveZoomChartSource(T01ChannelType type)
        {
            //Series
            Series Serie = this.PictrueZoom.Series.FindByName(type.ToString());
            if (Serie != null)
            {
                this.PictrueZoom.Series.Remove(Serie);
            }
        }

        public void RemoveGaintChartLine(T01ChannelType type)
        {
            GaintChart.RemoveLine(type.ToString());
        }

        /// <summary>
        /// 核心函数，调用函数会进行数值UI的更新
        /// </summary>
        /// <param name="value"></param>
        /// <param name="count"></param>
        /// <param name="ChannelItem"></param>
        /// <param name="ShowChart"></param>
        public void UpdateValueAndUI(double value, int count, T01ChannelItme ChannelItem, bool ShowChart, string unit = "°C")
        {
            // When ShowChart is false the value is dropped and nothing on the control changes.
            if (ShowChart)
            {
                UpdateControlChartValue(value, count, ChannelItem, unit);
            }
        }

        public void UpdateControlChartValue(double Value, int CollectCount, T01ChannelItme ChannelItem, string Unit = "°C")
        {
            // Any incoming value hides the no-data picture. Invoke runs the change on the UI
            // thread and waits for it.
            if (InvokeRequired)
                Invoke(new MethodInvoker(() =>
                {
                    if (pictureBox1.Visible == true)
                    {
                        pictureBox1.Visible = false;
                    }
                }));
            else
            {
                if (pictureBox1.Visible == true)
                {
                    pictureBox1.Visible = false;
                }
            }

            // X is the sample count; Y is the value rounded to the channel's Decimal places and
            // passed as text from Round. Tag holds the unit string.
            var point = new DataPoint(CollectCount, Round(Value, ChannelItem.Decimal));
            point.Tag = Unit;

            // The point is added only when a series for the channel exists. The axes are not
            // adjusted here; AdjustChartDisplay must be called separately.
            if (InvokeRequired)
                Invoke(new MethodInvoker(() =>
                {
                    //Series
                    Series Serie = this.PictrueZoom.Series.FindByName(ChannelItem.ChannelType.ToString());
                    if (Serie != null)
                    {
                        Serie.Points.Add(point);
                    }
                }));
            else
            {
                //Series
                Series Serie = this.PictrueZoom.Series.FindByName(ChannelItem.ChannelType.ToString());
                if (Serie != null)
                {
                    Serie.Points.Add(point);
                }
            }
           
        }

        /// <summary>
        /// 显示无数据图片
        /// </summary>
        public void WrongShow()
        {
            // pictureBox1 was added to Controls before PictrueZoom, so it sits in front and hides
            // the chart, docked to the same area.
            if (InvokeRequired)
                Invoke(new MethodInvoker(() =>
                {
                    pictureBox1.Visible = true;
                }));
            else
            {
                pictureBox1.Visible = true;
            }
        }

        /// <summary>
        /// Example: 23.456 with 1 decimal gives Math.Round 23.5 and the text "23.5". Math.Round
        /// rounds halves to even by default, so 2.25 gives "2.2". A negative decimal count makes
        /// Math.Round throw.
        /// </summary>
        private string Round(double value, int dicamal)
        {
            double value1 = Math.Round(value, dicamal);
            string value2 = string.Format(CultureInfo.InvariantCulture, "{0:F" + dicamal.ToString() + "}", value1);
            return value2;
        }

        /// <summary>
        /// 调整图标显示范围。
        /// </summary>
        public void AdjustChartDisplay()
        {
            if (PictrueZoom.Series.Count > 0)
            {
                // Points from every series are pooled, so one Y range and one X range cover all
                // channels.
                var seriesList = from series in this.PictrueZoom.Series select series;

                List<DataPoint> allPoints = new List<DataPoint>();

                foreach (Series series in seriesList)
                {
                    if (series.Points != null && series.Points.Count > 0)
                        allPoints.AddMany(series.Points);
                }
                if (allPoints.Count > 0)
                {
                    double xMax = allPoints.Select(t => t.XValue).Max();
                    double yMin = allPoints.Select(t => t.YValues[0]).Min();
                    double yMax = allPoints.Select(t => t.YValues[0]).Max();

                    // The largest X cut down to an integer; it picks the reset case and the X
                    // widening test.
                    int tempCount = (int)xMax;

                    try
                    {
                        double AxisYMin = 0, AxisYMax = 0, valueYMin = 0, valueYMax = 0;
                        // The upper bound from the first call and the lower bound from the second
                        // are thrown away. Example with yMin 20.1234 and yMax 25.6: AxisYMin
                        // becomes 20.118 and AxisYMax 25.605. A NaN extreme leaves its bound at 0.
                        GetThisValueYLimitValue(yMin, ref AxisYMin, ref valueYMin);
                        GetThisValueYLimitValue(yMax, ref valueYMax, ref AxisYMax);

                        // When every point has X below 1, for example after CleanZommChartSource,
                        // the Y axis is set outright; otherwise it is only widened and never
                        // narrowed.
                        if (tempCount == 0)//为了初始化Y轴  
                        {
                            if (InvokeRequired)
                                Invoke(new MethodInvoker(() =>
                                {
                                    PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin;
                                    PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax;
                                }));
                            else
                            {
                                PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin;
                                PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax;
                            }
                        }
                        else //这个if-else为了不让Y轴显示范围变化太频繁，而ok出现运行中的Y轴显示完全等于此处产生数据的最大值和最小值。  
                        {
                            if (PictrueZoom.ChartAreas[0].AxisY.Minimum > AxisYMin)
                            {
                                if (InvokeRequired)
                                    Invoke(new MethodInvoker(() =>
                                    {
                                        PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin;
                                    }));
                                else
                                {
                                    PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin;
                                }
                            }
                            if (PictrueZoom.ChartAreas[0].AxisY.Maximum < AxisYMax)
                            {
                                if (InvokeRequired)
                                    Invoke(new MethodInvoker(() =>
                                    PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax));
                                else
                                {
                                    PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    // 20150618  加入了当new X的范围超过10以后，能够自动增加X的范围。
                    double AxisX = (xMax) < 10 ? 10 : xMax;
                    // AxisX is xMax but at least 10; the X axis grows once the truncated xMax
                    // reaches 80% of it. Example: xMax 8 sets Maximum 20 with interval 2; xMax 37
                    // sets Maximum 47 with interval 7.4.
                    if (tempCount >= AxisX * 0.8)
                    {
                        var maxX = AxisX;
                        var interval = AxisX / 5;
                        if (InvokeRequired)
                            Invoke(new MethodInvoker(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisX.Maximum = maxX + 10;
                                PictrueZoom.ChartAreas[0].AxisX.Interval = interval;
                                PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = interval;

                            }));
                        else
                        {
                            PictrueZoom.ChartAreas[0].AxisX.Maximum = maxX + 10;
                            PictrueZoom.ChartAreas[0].AxisX.Interval = interval;
                            PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = interval;
                        }
                    }
                }
            }
        }

        private void GetThisValueYLimitValue(double valueY, ref double AxisYMin, ref double AxisYMax)
        {
            // Fixed at 4, so the value is rounded to 3 decimals and padded by 5 × 10^-3 = 0.005 on
            // each side. Example: 20.1234 gives 20.118 and 20.128.
            int paramDecimalCount = 4; //设定小数位数
            double pValueY = valueY;
            try
            {
                // A NaN value leaves both ref outputs unchanged, so the caller keeps its starting
                // values.
                if (double.IsNaN(pValueY))
                {
                    return;
                }

                if (paramDecimalCount < 1)
                {
                    AxisYMin = Math.Round(pValueY, 0) - 2;
                    AxisYMax = Math.Round(pValueY, 0) + 2;
                }
                else
                {
                    AxisYMin = Math.Round(pValueY, paramDecimalCount - 1) - 5 * Math.Pow(10, (1 - paramDecimalCount));   //计算Ymin的值
                    AxisYMax = Math.Round(pValueY, paramDecimalCount - 1) + 5 * Math.Pow(10, (1 - paramDecimalCount));   //计算Ymax的值
                }
            }
            catch (Exception ex)
            {
                AxisYMin = Math.Round(pValueY - 0.01, 2);
                AxisYMax = Math.Round(pValueY + 0.01, 2);
                LogWrapper.Exception(ex);
            }
        }

        public void SelectedFormEffect()
        {
            // The header and the eye-label panel share one color, so the whole top strip shows the
            // selection state.
            PanelTop.BackColor = ColorSelected;
            DMpanel.BackColor = ColorSelected;
            IsSelected = true;
        }
        public void NoSelectedFormEffect()
        {
            PanelTop.BackColor = ColorNotSelect;
            DMpanel.BackColor = ColorNotSelect;
            IsSelected = false;
        }
    }
}
