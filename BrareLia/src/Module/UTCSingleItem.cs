/*
 * Shows one measurement channel as a tile: a header with the channel name and range, the latest
 * reading and a record toggle, above a WinForms spline chart of the channel's samples. The same
 * channel also gets a line in a WPF ChartView hosted in an ElementHost. The constructor binds the
 * caller's Series into PictrueZoom and the caller's observable source into GaintChart. After that,
 * each reading passed to UpdateValueAndUI may queue a log record through the parent UTCMeter's
 * data picker, then refreshes the label, appends a chart point and rescales both axes. Calls that
 * touch controls go through Invoke when made off the UI thread. WrongShow covers the chart with a
 * no-data image, which also blocks selection until the next valid point hides it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.Model;
using BrareLia.Registeration;
using Selbera.Comm.Devices.ATCU.Data;
using Selbera.DynamicDataDisplay.Controls.Points;
using System.Reflection;
using System.Linq.Expressions;
using System.Windows.Forms.DataVisualization.Charting;
using BrareLia.Properties;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using T02_Tips;
using Dapper;

namespace BrareLia.Module
{
    public partial class UTCSingleItem : UcMeterBase
    {
        /// <summary>
        /// Property over _Value; because _Value starts at NaN, label, chart and axis updates are
        /// skipped until a real reading is stored.
        /// </summary>
        public double Value { get { return _Value; } set { _Value = value; } }

        /// <summary>
        /// Hex GUID with no dashes, copied into every logged BufferPressureData record; UpdateID
        /// replaces it.
        /// </summary>
        public  string ID { get; set; }

        private readonly DateTime u1 = DateTime.Now;

        /// <summary>
        /// Read by UpdateValueAndUI to decide whether this channel is logged; toggled by
        /// dmLabel1_Click and true after construction, matching the designer's Stop_Recordd icon.
        /// </summary>
        public bool IsSelectedToRecord { get; set; }

        public UTCMeter ParentControl { get; set; }

        private double _Value = double.NaN;

        /// <summary>
        /// Holds GaintChart as its Child, which lets the WPF chart sit inside a WinForms layout.
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost  GaintCahrtHost { get; set; }

        public ChartView GaintChart { get; set; }

        public bool IsSelected { get; set; }

        public string Unit { get; set; }

        public double MaxValue { get; set; }

        public double MinValue { get; set; }

        public double AvgValue { get; set; }

        public double SumValue { get; set; }

        /// <summary>
        /// Header and icon-panel colors applied by NoSelectedFormEffect; ColorSelected below is
        /// used by SelectedFormEffect.
        /// </summary>
        public System.Drawing.Color ColorNotSelect = SystemColors.GradientInactiveCaption;

        public System.Drawing.Color ColorSelected = SystemColors.GradientActiveCaption;

        /// <summary>
        /// Bundles the series, observable source, line style and channel settings; its
        /// ChannelItem.Decimal drives all rounding and Y-axis bands.
        /// </summary>
        public UTCChartPara ChartParaInistance { get; set; }

        public UTCSingleItem(UTCMeter parentControl,
            System.Windows.Forms.DataVisualization.Charting.Series sourceChart,
            ObservableDataSource<TimeAxisLineChartPoint> sourceGaintChart,
            int gaintChartLineWidth, System.Windows.Media.Color gaintChartLineColor, UTCChannelItme channelItem)
        {
            InitializeComponent();
            // Paint and double-buffer flags reduce flicker while the chart redraws on every
            // sample.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            IsSelectedToRecord = true;
            ID = Guid.NewGuid().ToString("N");
            ChartParaInistance = new UTCChartPara();
            GaintCahrtHost = new System.Windows.Forms.Integration.ElementHost();
            GaintChart = new ChartView(true);
            ParentControl = parentControl;
            ChartParaInistance.SourceChart = sourceChart;
            ChartParaInistance.SourceGaintChart = sourceGaintChart;
            ChartParaInistance.GaintChartLineWidth = gaintChartLineWidth;
            ChartParaInistance.GaintChartLineColor = gaintChartLineColor;
            ChartParaInistance.ChannelItem = channelItem;
            // Must run after the para fields are set, because it reads SourceChart and
            // SourceGaintChart to bind both charts.
            Initialize(this.PictrueZoom, new List<UTCChartPara>() { ChartParaInistance });
            UTCMeter.AddEventToAllControlsClick(this, new EventHandler(this.PanelTop_Click));//给这个控件中的所有控件单击事件
            toolTip1.SetToolTip(this.dmLabel1, LangService.Resources["Recordswitch"]);
            this.Name = ChartParaInistance.ChannelItem.ChannelType.ToString();
            // Only CH1 to CH4 get a unit suffix, e.g. a CH2 current channel reads "CH2:mA"; every
            // other channel type shows just its name.
            if (channelItem.ChannelType == T01ChannelType.CH1 || channelItem.ChannelType == T01ChannelType.CH2 || channelItem.ChannelType == T01ChannelType.CH3 || channelItem.ChannelType == T01ChannelType.CH4)
            {
                LblModuleRange.Text = ChartParaInistance.ChannelItem.ChannelType.ToString() + TurnChnnelItemName(ChartParaInistance.ChannelItem.ChannelItem);
            }
            else
            {
                LblModuleRange.Text = ChartParaInistance.ChannelItem.ChannelType.ToString();
            }
        }

        /// <summary>
        /// The try block is empty, so this handler currently does nothing but would log any
        /// exception.
        /// </summary>
        private void PictrueZoom_Paint(object sender, PaintEventArgs e)
        {
            try
            {
             
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }       

        private void dmLabel1_Click(object sender, EventArgs e)
        {
            // Recording choices are locked while the parent is logging; the user only gets an info
            // box.
            if (!ParentControl.LogFlag)
            {
                // Open_Record shows the start-recording icon, so it means this channel is not
                // recorded; the second if maps the new icon to IsSelectedToRecord.
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.Open_Record)
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.Stop_Recordd;
                }
                else
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.Open_Record;
                }
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.Open_Record)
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
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void PanelTop_Click(object sender, EventArgs e)
        {
            // While the no-data image covers the chart, clicks do not select this tile.
            if (!this.pictureBox1.Visible)
            {
                ParentControl.SetChildControlSelected(this);
            }
        }

        private string TurnChnnelItemName(ElectricityItemType type)
        {
            // Suffix added to the channel name: Current gives ":mA", Voltage ":V", PT100 keeps the
            // empty string, and any other type gives ":" plus its enum name.
            string typeName = "";
            switch (type)
            {
                case ElectricityItemType.Current: typeName = ":mA"; break;
                case ElectricityItemType.Voltage: typeName = ":V"; break;
                case ElectricityItemType.PT100: break;
                default: typeName = ":" + type.ToString(); break;
            }
            return typeName;
        }

        /// <summary>
        /// 实时曲线
        /// </summary>
        /// <param name="count"></param>
        /// <param name="timeValue"></param> 
        /// <param name="unit"></param>
        /// <param name="pGauge"></param>
        private void AddGaintChartValue(int count, double timeValue, string unit, Gauge pGauge)
        {
                // Assigning only on change avoids resetting the WPF title for every sample.
                if (GaintChart.LeftTitleText != unit)
                {
                    GaintChart.LeftTitleText = unit;
                }
            var point = new TimeAxisLineChartPoint();
            point.TimeAt = DateTime.Now;
            // X is the time elapsed since the chart's OriTime, so all points share one time
            // origin.
            point.TimeLong = point.TimeAt - this.GaintChart.OriTime;
            point.YValue = pGauge.RealValue;
            // Adding to the observable collection is what makes the bound WPF line graph redraw.
            this.ChartParaInistance.SourceGaintChart.Collection.Add(point);
        }

        //方法内若主动修改了 X, Y坐标轴Max\Min\Interval属性值之后，控件一定不能实时自动调整，需要在方法内对X, Y坐标轴做响应赋值
        private void ChartGetSource(System.Windows.Forms.DataVisualization.Charting.Chart realCurve, System.Windows.Forms.DataVisualization.Charting.Series sourceChart)
        {
           // The title is removed in full versions; demo builds keep it and replace its text with
           // the localized demo notice.
           if (MainForm.DeployVersion != DeployVersionEnum.SalesDemo && MainForm.DeployVersion != DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }
            // The caller's Series object becomes the only series, so later point adds to
            // SourceChart show up here directly.
            realCurve.Series.Clear();
            realCurve.Series.Add(sourceChart);
            realCurve.ChartAreas[0].AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisY.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            // IniChartBase fixes the X range after the Auto interval types; IniYRay then sets Y
            // bounds from the current value.
            IniChartBase(realCurve);
            IniYRay();
        }

        /// <summary>
        /// 更新图表呈现的一些UI因素，如X轴的Maximum\Interval属性
        /// </summary>
        private void IniChartBase(System.Windows.Forms.DataVisualization.Charting.Chart realCurve)
        {
            // Starting X window is 0 to 10 with labels and grid every 2; AdjustChartDisplay widens
            // it as samples arrive.
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
        }

        private void IniYRay()
        {
            double TempDataRealTimeValue = Value;
            double AxisYMin = 0, AxisYMax = 0;

            //更新比例刻度//若第一个数即是最小值，同时发现后面数值变化范围不大
            if (!double.IsNaN(TempDataRealTimeValue))
            {
                // Extremes of the plotted Y values, or 0 with no points.
                double max = ChartParaInistance.SourceChart.Points.Count == 0 ?
                    0 : ChartParaInistance.SourceChart.Points.Max(T => T.YValues[0]);

                double min = ChartParaInistance.SourceChart.Points.Count == 0 ?
                    0 : ChartParaInistance.SourceChart.Points.Min(T => T.YValues[0]);

                // Gets a band around the latest value; if that value is NaN the bounds stay at 0.
                GetThisValueYLimitValue(ChartParaInistance, ref AxisYMin, ref AxisYMax);

                // Each bound is applied only when it still encloses the data's extreme. With
                // Decimal 2 and a last value of 19.63, the band is 19.1 to 20.1; if an older point
                // was 19.0, 19.1 is not <= 19.0, so Minimum keeps its previous value.
                if (AxisYMin <= min || AxisYMax >= max)
                {
                    if (AxisYMin <= min)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin;
                            }));
                        }
                        else
                            PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin;
                    }
                    if (AxisYMax >= max)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax;
                            }));
                        }
                        else
                            PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax;
                    }
                }
            }
        }

        private void GaintGetSource(ChartView gaintChart, ObservableDataSource<TimeAxisLineChartPoint> sourceGaintChart, System.Windows.Media.Color gaintChartLineColor, int gaintChartLineWidth, string name)
        {
            // The line is labeled with the channel type name.
            gaintChart.AddLineGraph(sourceGaintChart, gaintChartLineColor, gaintChartLineWidth, name);
        }

        private void Initialize(System.Windows.Forms.DataVisualization.Charting.Chart chart, List<UTCChartPara> ChartParaInistances)
        {
            foreach (UTCChartPara ChartParaInistance in ChartParaInistances)
            {
                ChartGetSource(chart, ChartParaInistance.SourceChart);
                GaintGetSource(this.GaintChart, ChartParaInistance.SourceGaintChart, ChartParaInistance.GaintChartLineColor, ChartParaInistance.GaintChartLineWidth, ChartParaInistance.ChannelItem.ChannelType.ToString());
                // Reassigned on each loop pass; with one para, as the constructor passes, it is
                // set once.
                GaintCahrtHost.Child = GaintChart;
            }
        }

        public void UpdateID()
        {
            ID = Guid.NewGuid().ToString("N");
        }

        public Series GetS(string name)
        {
            // FindByName returns null when no series has that name.
            return this.PictrueZoom.Series.FindByName(name);
        }

        public void UpdateValueAndUI(double value, int count, string unit = "°C", bool showText = true, bool showChart = true)
        {
            Value = value;
            Unit = unit;
            // Logs only when the parent is logging, this channel is selected for recording, and
            // the parent asks for it. The value is stored as the rounded text from Round, tagged
            // with this tile's ID and the parent's current log time.
            if (ParentControl.LogFlag && IsSelectedToRecord && ParentControl.IsNeedLog)
            {
                var i = new BufferPressureData(ParentControl.DataPickerInstance.RecordID, count,
                     unit, Round(Value, ChartParaInistance.ChannelItem.Decimal), ID, ParentControl.CurrentLogTime);
                // BeginInvoke hands the write to a thread-pool thread with no callback, so
                // sampling is not held up by the write.
                ParentControl.DataPickerInstance.WriteDelegate.BeginInvoke(i, null, null);
            }
            if (showText)
            {
                UpdateControlLableValue();
            }
            if (showChart)
            {
                UpdateControlChartValue(count);
            }
        }

        public void WrongShow()
        {
            // WrongShow may be called from a worker thread, so UI changes are marshalled.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.LblValueShow.Text = "------";
                    // pictureBox1 was added to Controls before the chart, so it sits on top and
                    // hides the curve until UpdateControlChartValue hides it.
                    this.pictureBox1.Visible = true;
                }));
            }
            else
            {
                this.LblValueShow.Text = "------";
                this.pictureBox1.Visible = true;
            }
        }

        public void Recollect()
        {
            // After the clear, UpdateControlChartValue(0) re-adds the current value as a point at
            // X 0 if Value is not NaN.
            ChartParaInistance.SourceChart.Points.Clear();
            UpdateControlChartValue(0);
            PictrueZoom.Invalidate();
        }

        private void UpdateControlLableValue()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    // Example: Value 19.6, Decimal 2, Unit "Kpa" gives "19.60 Kpa".
                    LblValueShow.Text = Round(Value, ChartParaInistance.ChannelItem.Decimal) + " " + Unit;
                }));
            }
            else
            {
                LblValueShow.Text = Round(Value, ChartParaInistance.ChannelItem.Decimal) + " " + Unit;
            }
        }

        public static string Round(double value, int dicamal)
        {
            // Math.Round accepts only 0 to 15 digits, so dicamal must be in that range. Formatting
            // with F and the same count pads zeros, e.g. Round(3.5, 2) returns "3.50".
            double v = Math.Round(value, dicamal);            
            return string.Format("{0:F" + dicamal.ToString() + "}", v);
        }
         
        public void UpdateControlChartValue(int CollectCount)
        {
            // NaN readings add no point, so gaps leave the chart and the no-data image unchanged.
            if (!double.IsNaN(Value))
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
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
                // X is the caller's sample count and Y is the value rounded to the channel's
                // decimals; the unit is kept in Tag.
                DataPoint i = new DataPoint(CollectCount, Math.Round(Value, ChartParaInistance.ChannelItem.Decimal));
                i.Tag = Unit;
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        ChartParaInistance.SourceChart.Points.Add(i);
                    }));
                }
                else
                {
                    ChartParaInistance.SourceChart.Points.Add(i);
                }
                // Runs after the add so the new point counts in the axis ranges.
                AdjustChartDisplay(ChartParaInistance);
            }
        }

        public void AdjustChartDisplay(UTCChartPara ChartParaInistancem)
        {
            try
            {
                // X of the newest point, cast to int.
                int nowTimeTemp = ChartParaInistance.SourceChart.Points.Count == 0 ?
                    0 : (int)ChartParaInistance.SourceChart.Points.Last().XValue;
                IniYRay();
                // This local holds the largest X, not the MaxValue property. On an empty series
                // Max throws, and the catch logs it.
                double MaxValue = ChartParaInistance.SourceChart.Points.Max(t => t.XValue);
                if (MaxValue != 0)
                {
                    // The X window grows only when the newest point reaches 80% of the span.
                    // Example: largest X 40 gives max 40; since 40 >= 32, Maximum becomes 50 and
                    // the interval 8. Largest X 6 is raised to 10, and since 6 < 8, nothing
                    // changes.
                    double max = MaxValue < 10 ? 10 : MaxValue;
                    if (nowTimeTemp >= max * 0.8)
                    {
                        double temMaxValue = max;
                        double temInterval = max / 5;

                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisX.Maximum = temMaxValue + 10;
                                PictrueZoom.ChartAreas[0].AxisX.Interval = temInterval;
                                PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = temInterval;
                            }));
                        }
                        else
                        {
                            PictrueZoom.ChartAreas[0].AxisX.Maximum = temMaxValue + 10;
                            PictrueZoom.ChartAreas[0].AxisX.Interval = temInterval;
                            PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = temInterval;
                        }
                    }
                }
                else
                {
                    // When all points sit at X 0, as after Recollect, the window goes back to 0 to
                    // 10.
                    IniChartBase(this.PictrueZoom);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        private void GetThisValueYLimitValue(UTCChartPara ChartParaInistance, ref double AxisYMin, ref double AxisYMax)
        {
            // Centers the band on the last plotted Y, or on Value when no points exist.
            double liciated = ChartParaInistance.SourceChart.Points.Count == 0 ? Value : ChartParaInistance.SourceChart.Points.Last().YValues[0];
            try
            {
                // Leaves the ref bounds unchanged when the center is NaN.
                if (double.IsNaN(liciated))
                {
                    return;
                }
                if (ChartParaInistance.ChannelItem.Decimal < 1)
                {
                    // Integer channels get plus or minus 2 around the rounded value, e.g. 25.4
                    // gives 23 to 27.
                    AxisYMin = Math.Round(liciated, 0) - 2;
                    AxisYMax = Math.Round(liciated, 0) + 2;
                }
                else
                {
                    // Rounds to one decimal fewer than the channel shows, then adds or subtracts 5
                    // units of that place. Example: Decimal 2 and 19.63 give 19.6 minus or plus
                    // 0.5.
                    AxisYMin = Math.Round(liciated, ChartParaInistance.ChannelItem.Decimal - 1) - 5 * Math.Pow(10, 1 - ChartParaInistance.ChannelItem.Decimal);
                    AxisYMax = Math.Round(liciated, ChartParaInistance.ChannelItem.Decimal - 1) + 5 * Math.Pow(10, 1 - ChartParaInistance.ChannelItem.Decimal);
                }
            }
            catch (Exception ex)
            {
                // If rounding throws, for example for a digit count above 15, a band of plus or
                // minus 0.01 around the value is used instead.
                AxisYMin = Math.Round(liciated - 0.01, 2);
                AxisYMax = Math.Round(liciated + 0.01, 2);
                LogWrapper.Exception(ex);
            }
        }

        public void SelectedFormEffect()
        {
            // Colors only the header and icon panels; the chart keeps its look.
            PanelTop.BackColor = ColorSelected;
            DMpanel.BackColor = ColorSelected;
            this.IsSelected = true;
        }

        public void NoSelectedFormEffect()
        {
            PanelTop.BackColor = ColorNotSelect;
            DMpanel.BackColor = ColorNotSelect;
            this.IsSelected = false;
        }
    }
}
