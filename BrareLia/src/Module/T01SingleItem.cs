/*
 * Displays one measurement channel as a header label plus a small scrolling line chart, and also
 * feeds a larger chart hosted in an ElementHost. The constructor stores the series and data
 * sources in a T01ChartPara, binds them to both charts and builds the range label from the channel
 * type. The parent calls UpdateValueAndUI for each reading. That call can queue a log record,
 * refresh the label text, and add a rounded point to the small chart, which then readjusts its
 * axes. WrongShow covers the chart with the no-data picture, and the next non-NaN reading hides it
 * again. Selection and record-switch state is toggled by clicks and read by the parent T01Meter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.Comm.Devices.ATC.Data;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.Controls;
using BrareLia.Forms;

namespace BrareLia.Module
{
    public partial class T01SingleItem : UcMeterBase
    {
        private DateTime u1 = DateTime.Now;
        public string ID { get; set; }
        public bool IsSelectedToRecord { get; set; }
        public T01Meter ParentControl { get; set; }
        public System.Windows.Forms.Integration.ElementHost GaintCahrtHost { get; set; }
        public ChartView GaintChart { get; set; }
        /// <summary>
        /// Header background colours that SelectedFormEffect and NoSelectedFormEffect apply to
        /// PanelTop and DMpanel.
        /// </summary>
        public System.Drawing.Color ColorNotSelect = SystemColors.GradientInactiveCaption;
        public System.Drawing.Color ColorSelected = SystemColors.GradientActiveCaption;

        public bool IsSelected { get; set; }
        /// <summary>
        /// NaN means no reading has arrived yet; UpdateControlChartValue and IniYRay skip their
        /// chart work while the value is NaN.
        /// </summary>
        private double _Value = double.NaN;
        public double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        public string Unit { get; set; }
        public double MaxValue { get; set; }
        public double MinValue { get; set; }
        public double AvgValue { get; set; }
        public double SumValue { get; set; }
        public T01ChartPara ChartParaInistance { get; set; }       
        public T01SingleItem(T01Meter parentControl, System.Windows.Forms.DataVisualization.Charting.Series sourceChart,
            Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint> sourceGaintChart, int gaintChartLineWidth, System.Windows.Media.Color gaintChartLineColor, T01ChannelItme channelItem)
        {
            InitializeComponent();

            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer draws the control
            // off-screen, which limits flicker while the chart updates on every reading.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            IsSelectedToRecord = true;
            // The "N" format gives 32 hex digits with no hyphens. UpdateValueAndUI puts this ID
            // into each log record, and UpdateID can replace it with a new one.
            ID = Guid.NewGuid().ToString("N");
            ChartParaInistance = new T01ChartPara();
            GaintCahrtHost = new System.Windows.Forms.Integration.ElementHost();
            GaintChart = new ChartView(true);

            ParentControl = parentControl;
            ChartParaInistance.SourceChart = sourceChart;
            ChartParaInistance.SourceGaintChart = sourceGaintChart;
            ChartParaInistance.GaintChartLineWidth = gaintChartLineWidth;
            ChartParaInistance.GaintChartLineColor = gaintChartLineColor;
            ChartParaInistance.ChannelItem = channelItem;
            // Initialize replaces the designer's Series1 with the shared sourceChart, so points
            // added elsewhere to that series show up here.
            Initialize(PictrueZoom, new System.Collections.Generic.List<T01ChartPara>() { ChartParaInistance });
            T01Meter.AddEventToAllControlsClick(this, PanelTop_Click);
            this.toolTip1.SetToolTip(dmLabel1, LangService.Resources["Recordswitch"]);
            // The control name is the channel type's text, such as "CH1".
            this.Name = ChartParaInistance.ChannelItem.ChannelType.ToString();
            // Only CH1 and CH2 get a suffix for the measured quantity, for example "CH1:mA"; other
            // channel types show just their name.
            if (channelItem.ChannelType == T01ChannelType.CH1 || channelItem.ChannelType == T01ChannelType.CH2)
            {
                LblModuleRange.Text = ChartParaInistance.ChannelItem.ChannelType.ToString() + TurnChnnelItemName(ChartParaInistance.ChannelItem.ChannelItem);
               
            }
            else
            {
                LblModuleRange.Text = ChartParaInistance.ChannelItem.ChannelType.ToString();
            }
            

        }

        /// <summary>
        /// Passed to T01Meter.AddEventToAllControlsClick as the click handler. Selection is ignored
        /// while the no-data picture is showing.
        /// </summary>
        private void PanelTop_Click(object sender, EventArgs e)
        {
            if (!pictureBox1.Visible)
            {
                ParentControl.SetChildControlSelected(this);
            }
        }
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

        /// <summary>
        /// Toggles between the two DM_Key icons, and IsSelectedToRecord follows the icon: SBXZ2
        /// means the channel is left out of logging. The switch is refused with a message box while
        /// the parent's LogFlag is set.
        /// </summary>
        private void dmLabel1_Click(object sender, EventArgs e)
        {
            if (!ParentControl.LogFlag)
            {
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.SJ_JL_SBXZ2_K)
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.SJ_JL_SBXZ1_K;
                }
                else
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.SJ_JL_SBXZ2_K;
                }

                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.SJ_JL_SBXZ2_K)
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
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"],LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Maps MA to ":mA", V to ":V" and NONE to an empty string; any other value becomes ":"
        /// plus its enum name.
        /// </summary>
        string TurnChnnelItemName(Selbera.Comm.Devices.ATC.Data.ElectricityItemType type)
        {
            string str = "";
            switch (type)
            {
                case ElectricityItemType.MA:
                    str = ":mA"; 
                    break;
                case ElectricityItemType.V:
                    str = ":V";
                    break;
                case ElectricityItemType.NONE:

                    break;
                default:
                    str = ":" +type.ToString();
                    break;
            }
            return str;
        }
        private void AddGaintChartValue(int count, double timeValue, string unit, Model.Gauge pGauge)
        {
            // The left title is written only when the unit differs, so a repeated unit does not
            // reassign the title on every point.
            if(this.GaintChart.LeftTitleText!=unit)
                this.GaintChart.LeftTitleText = unit;
            TimeAxisLineChartPoint txcr = new TimeAxisLineChartPoint();
            txcr.TimeAt = DateTime.Now; 
            // The X value is the time elapsed since the large chart's OriTime.
            txcr.TimeLong = txcr.TimeAt - this.GaintChart.OriTime;
            txcr.YValue =pGauge.RealValue;
            ChartParaInistance.SourceGaintChart.Collection.Add(txcr);
        }
        private void ChartGetSource(System.Windows.Forms.DataVisualization.Charting.Chart realCurve,
            System.Windows.Forms.DataVisualization.Charting.Series sourceChart)
        {
            // Outside the two demo deployments all titles are removed; in a demo the first title
            // gets localized text instead.
            if (MainForm.DeployVersion != Registeration.DeployVersionEnum.SalesDemo
                && MainForm.DeployVersion != Registeration.DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0) realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }
            realCurve.Series.Clear();
            realCurve.Series.Add(sourceChart);
            // Auto interval types replace the designer's Number setting before IniChartBase sets
            // fixed X intervals.
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;

            IniChartBase(realCurve);

            IniYRay();
        }

        /// <summary>
        /// Resets the X axis to 0..10 with labels and grid lines every 2 units. AdjustChartDisplay
        /// also calls this when the largest X value is 0.
        /// </summary>
        private void IniChartBase(System.Windows.Forms.DataVisualization.Charting.Chart realCurve)
        {
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
        }

        /// <summary>
        /// Widens the Y axis around the latest value. For example, with Decimal 2, a last point of
        /// 19.63 and series points from 19.5 to 19.8, the limits are 19.1 and 20.1. Since 19.1
        /// &lt;= 19.5 the minimum becomes 19.1, and since 20.1 &gt;= 19.8 the maximum becomes 20.1.
        /// A limit is left unchanged when the data already reaches past it.
        /// </summary>
        private void IniYRay()
        {
            double value = this.Value;
            double min1 = 0;
            double max1 = 0;
            if (!double.IsNaN(value))
            {
                // An empty series counts as min and max 0.
                double max = ChartParaInistance.SourceChart.Points.Count == 0 ? 0 : ChartParaInistance.SourceChart.Points.Max(T => T.YValues[0]);
                double min = ChartParaInistance.SourceChart.Points.Count == 0 ? 0 : ChartParaInistance.SourceChart.Points.Min(T => T.YValues[0]);
                GetThisValueYLimitValue(ChartParaInistance, ref min1, ref max1);
                if (min1 <= min || max1 >= max)
                {
                    if (min1 <= min)
                    {
                        // Axis properties are set on the UI thread, because readings may arrive on
                        // another thread.
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisY.Minimum = min1;
                            })); 
                        }
                        else
                        {
                             PictrueZoom.ChartAreas[0].AxisY.Minimum = min1;
                        }
                    }
                    if (max1 >= max)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisY.Maximum = max1;
                            }));
                        }
                        else
                        {
                             PictrueZoom.ChartAreas[0].AxisY.Maximum = max1;
                        }

                    }
                }
            }
        }

        private void GaintGetSource(ChartView gaintChart, ObservableDataSource<TimeAxisLineChartPoint> sourceGaintChart, System.Windows.Media.Color gaintChartLineColor, int gaintChartLineWidth, string name)
        {
            gaintChart.AddLineGraph(sourceGaintChart, gaintChartLineColor, gaintChartLineWidth, name);
        }
        /// <summary>
        /// The constructor passes one item. With more items, each would replace the small chart's
        /// series in turn, so only the last one would stay bound.
        /// </summary>
        private void Initialize(System.Windows.Forms.DataVisualization.Charting.Chart chart, List<T01ChartPara> ChartParaInistances)
        {
            foreach (T01ChartPara item in ChartParaInistances)
            {
                ChartGetSource(chart, item.SourceChart);
                GaintGetSource(GaintChart, item.SourceGaintChart, item.GaintChartLineColor, item.GaintChartLineWidth, item.ChannelItem.ChannelType.ToString());
                // Putting the WPF ChartView into the ElementHost lets it sit inside a WinForms
                // layout.
                GaintCahrtHost.Child = GaintChart;
            }
        }
        public void UpdateID()
        {
            this.ID = Guid.NewGuid().ToString("N");
        }
        /// <summary>
        /// Looks up a series on the small chart by name; Chart.Series.FindByName returns null when
        /// no series has that name.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.Series GetS(string name)
        {
            return this.PictrueZoom.Series.FindByName(name);
        }

        /// <summary>
        /// Stores the reading first, because the label and chart updates read Value and Unit. The
        /// unit defaults to "°C" when the caller gives none.
        /// </summary>
        public void UpdateValueAndUI(double value,int count, string unit = "°C",bool showText=true,bool showChart=true)
        {
            Value = value;
            Unit = unit;
            // A record is written only when the parent is logging, this channel's record switch is
            // on and the parent reports IsNeedLog.
            if (ParentControl.LogFlag && IsSelectedToRecord && ParentControl.IsNeedLog)
            {
                BufferPressureData pData = new BufferPressureData(ParentControl.DataPickerInstance.RecordID, count, unit, Round(Value, ChartParaInistance.ChannelItem.Decimal), ID, ParentControl.CurrentLogTime);
                // The delegate's BeginInvoke runs the write asynchronously, so the caller does not
                // wait for it.
                ParentControl.DataPickerInstance.WriteDelegate.BeginInvoke(pData, null, null);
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
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                    {
                        // "------" stands in for the value, and the picture hides the chart.
                        // pictureBox1 was added to Controls first, so it sits on top of the chart.
                        LblValueShow.Text = "------";
                        pictureBox1.Visible = true;
                    }));
            }
            else
            {
                LblValueShow.Text = "------";
                pictureBox1.Visible = true;
            }
            
        }
        /// <summary>
        /// Clears the shared series and then adds a point at X 0 from the current Value. If Value
        /// is NaN the series stays empty.
        /// </summary>
        public void Recollect()
        {
            this.ChartParaInistance.SourceChart.Points.Clear();
            this.UpdateControlChartValue(0);
            this.PictrueZoom.Invalidate();
        }
        private void UpdateControlLableValue()
        {
            if(this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    LblValueShow.Text = Round(Value, ChartParaInistance.ChannelItem.Decimal) + " " + Unit ;
                }));
            }
            else
            {
                LblValueShow.Text = Round(Value, ChartParaInistance.ChannelItem.Decimal) + " " + Unit; 
            }
        }
        
        /// <summary>
        /// Rounds first, then formats with exactly that many decimals. For example, Round(19.634,
        /// 2) gives "19.63" and Round(19.6, 2) gives "19.60". The string uses the current culture's
        /// decimal separator.
        /// </summary>
        public static string Round(double value, int dicamal)
        {            
            double pRound = Math.Round(value, dicamal);
            string strRound =string.Format("{0:F" + dicamal.ToString() + "}", pRound);
            return strRound;
        }

        /// <summary>
        /// CollectCount becomes the point's X value. A NaN Value adds nothing and leaves the
        /// no-data picture as it is.
        /// </summary>
        public void UpdateControlChartValue(int CollectCount)
        {
            if (!double.IsNaN(Value))
            {
                if(this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(()=>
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
                // The Y value is the label's rounded text parsed back, so the plotted point
                // matches the displayed digits. Parsing uses the current culture, the same culture
                // that formatted the text.
                DataPoint point = new DataPoint(CollectCount, double.Parse(Round(Value, ChartParaInistance.ChannelItem.Decimal)));
                // The unit is kept in the point's Tag.
                point.Tag = Unit;
                if(this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(()=>
                        {
                            ChartParaInistance.SourceChart.Points.Add(point); 
                        }));
                }
                else
                {
                    ChartParaInistance.SourceChart.Points.Add(point); 
                }
                
                // AdjustChartDisplay is called right after the point is added, so the axes are
                // adjusted with the new point included.
                AdjustChartDisplay(ChartParaInistance);
            }
        }
        /// <summary>
        /// Works on the ChartParaInistance field. On an empty series, Max throws after IniYRay has
        /// run, and the catch logs the exception.
        /// </summary>
        public void AdjustChartDisplay(T01ChartPara ChartParaInistancem)
        {
            try
            {
                int lastPointXValue = ChartParaInistance.SourceChart.Points.Count == 0 ? 0 : (int)ChartParaInistance.SourceChart.Points.Last().XValue;
                double lastPointYValue = ChartParaInistance.SourceChart.Points.Count == 0 ? double.NaN : ChartParaInistance.SourceChart.Points.Last().YValues[0];
                IniYRay();
                double maxXValue = ChartParaInistance.SourceChart.Points.Max(t => t.XValue);
                if (maxXValue != 0)
                {
                    // Once the last X value reaches 80% of max(largest X, 10), the X axis is
                    // extended to that limit plus 10, split into 5 intervals. For example, at X
                    // 12: 12 >= 9.6, so the maximum becomes 22 with interval 2.4. At X 5: 5 < 8,
                    // so the axis is not changed.
                    double tempLimit = maxXValue < 10 ? 10 : maxXValue;

                    if (lastPointXValue >= tempLimit * 0.8)
                    {
                        double max = tempLimit;
                        double interval = tempLimit / 5;

                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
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
                else
                {
                    this.IniChartBase(PictrueZoom);
                }
            }
            catch(Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        private void GetThisValueYLimitValue(T01ChartPara ChartParaInistance, ref double AxisYMin, ref double AxisYMax)
        {
            // The latest plotted Y value is used if there is one, otherwise the current Value; NaN
            // leaves both limits unchanged.
            double value = ChartParaInistance.SourceChart.Points.Count == 0 ? this.Value :ChartParaInistance.SourceChart.Points.Last().YValues[0];
            try
            {
                if (double.IsNaN(value))
                {
                    return;
                }
                else
                {
                    // With no decimals the range is the rounded value ±2; for example, 19.6 gives
                    // 18 to 22.
                    if (ChartParaInistance.ChannelItem.Decimal < 1)
                    {
                        AxisYMin = Math.Round(value, 0) - 2;
                        AxisYMax = Math.Round(value, 0) + 2;
                    }
                    else
                    {
                        // The value is rounded to one decimal fewer and padded by
                        // 5·10^(1−Decimal). For example, with Decimal 3 and value 4.5678, rounding
                        // gives 4.57 and the pad is 0.05, so the range is 4.52 to 4.62.
                        AxisYMin = Math.Round(value, ChartParaInistance.ChannelItem.Decimal - 1) - 5 * Math.Pow(10, 1 - ChartParaInistance.ChannelItem.Decimal);
                        AxisYMax = Math.Round(value, ChartParaInistance.ChannelItem.Decimal - 1) + 5 * Math.Pow(10, 1 - ChartParaInistance.ChannelItem.Decimal);

                    } 
                }
            }
            catch (Exception ex)
            {
                // Math.Round throws for more than 15 digits, which happens when Decimal is above
                // 16. In that case the fallback range is the value ±0.01, rounded to 2 decimals.
                AxisYMin = Math.Round(value - 0.01, 2);
                AxisYMax = Math.Round(value + 0.01, 2);
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Sets the selected colour and IsSelected; NoSelectedFormEffect below undoes both.
        /// </summary>
        public void SelectedFormEffect()
        {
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
