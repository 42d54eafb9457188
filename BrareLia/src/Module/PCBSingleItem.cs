/*
 * Shows one measurement channel as a header with its range and latest value, a record toggle, and
 * a small spline chart that plots points against collection count. It also wires the channel's
 * line source into a separate time-axis chart hosted in an ElementHost. The constructor packs its
 * arguments into one PCBChartPara, hands the series and line source to Initialize, and labels the
 * item from the channel type. Callers then push each reading through UpdateValueAndUI, which may
 * queue a logged record and, on the UI thread, refreshes the label, appends a point and rescales
 * both axes. WrongShow lays a no-data image over the chart, and the next valid value removes it.
 */
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Forms.DataVisualization.Charting;
using BrareLia.Forms;
using System.Windows.Forms.Integration;
using Selbera.Comm.Devices.PCB.Data;
using BrareLia.Controls;
using BrareLia.Module;
using Selbera.DynamicDataDisplay.Controls.Points;
using System.Drawing;

namespace BrareLia.Module
{
    public partial class PCBSingleItem : UcMeterBase
    {
        #region Properites
        /// <summary>
        /// Unique 32-character hexadecimal key (GUID "N" format, no hyphens) written into every
        /// logged record of this item; UpdateID replaces it.
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Mirrors the record toggle: true matches the designer's DM_Done icon, and
        /// UpdateValueAndUI logs readings only while this is true.
        /// </summary>
        public Boolean IsSelectedToRecord { get; set; }
        public PCBMeter ParentControl { get; set; }
        public System.Windows.Forms.Integration.ElementHost GaintCahrtHost { get; set; }
        public BrareLia.Forms.ChartView GaintChart { get; set; }
        public Boolean IsSelected { get; set; }

        /// <summary>
        /// NaN means no reading yet. IniYRay and UpdateControlChartValue do nothing while the value
        /// is NaN, so the axes keep their initial range until the first reading arrives.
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
        /// <summary>
        /// Holds the shared chart series, the time-axis line source and its style, and the channel
        /// settings whose Decimal drives all rounding here.
        /// </summary>
        public PCBChartPara ChartParaInistance { get; set; }
        #endregion
        private DateTime u1 = DateTime.Now;
        #region Construct
        /// <summary>
        /// Back colors that the selection methods apply to PanelTop and DMpanel; the designer
        /// already paints PanelTop in the same color as ColorSelected.
        /// </summary>
        public System.Drawing.Color ColorNotSelect = System.Drawing.SystemColors.GradientInactiveCaption;
        public System.Drawing.Color ColorSelected = SystemColors.GradientActiveCaption;

        /// <summary>
        /// Both chart sources come from the caller and are used by reference: the series becomes
        /// this chart's only series, so points added here land in the caller's Series object.
        /// </summary>
        public PCBSingleItem(PCBMeter parentControl, System.Windows.Forms.DataVisualization.Charting.Series sourceChart, ObservableDataSource<TimeAxisLineChartPoint> sourceGaintChart, int gaintChartLineWidth, System.Windows.Media.Color gaintChartLineColor, PCBChannelItme channelItem)
        {
            InitializeComponent();
            //then make it so controls can draw on it
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            //do some other windows stuff to get it to make sure it's drawing its background transparent and on top of what's underneath it
            this.UpdateStyles();
            // Starts with recording enabled, matching the DM_Done icon set in the designer.
            IsSelectedToRecord = true;
            ID = Guid.NewGuid().ToString("N");
            ChartParaInistance = new PCBChartPara();
            GaintCahrtHost = new ElementHost();
            GaintChart = new ChartView(true);
            ParentControl = parentControl;
            ChartParaInistance.SourceChart = sourceChart;
            ChartParaInistance.SourceGaintChart = sourceGaintChart;
            ChartParaInistance.GaintChartLineWidth = gaintChartLineWidth;
            ChartParaInistance.GaintChartLineColor = gaintChartLineColor;
            ChartParaInistance.ChannelItem = channelItem;

            // Must run after ChartParaInistance is filled, since it reads SourceChart, the line
            // source and ChannelItem from it; Value is still NaN here, so IniYRay leaves the Y
            // axis untouched.
            Initialize(PictrueZoom, new List<PCBChartPara>() { ChartParaInistance });

            // Registers PanelTop_Click through PCBMeter's helper; that handler asks the parent
            // meter to select this item.
            PCBMeter.AddEventToAllControlsClick(this, PanelTop_Click);

            toolTip1.SetToolTip(dmLabel1, LangService.Resources["Recordswitch"]);

            // The control name becomes the channel type text, e.g. CH1.
            this.Name = ChartParaInistance.ChannelItem.ChannelType.ToString();


            // Only CH1 and CH2 get a unit suffix; e.g. CH1 with V_0_5 reads "CH1:V", and CH1 with
            // NoneItem reads just "CH1".
            if (channelItem.ChannelType == T01ChannelType.CH1 || channelItem.ChannelType == T01ChannelType.CH2)
            {
                LblModuleRange.Text = ChartParaInistance.ChannelItem.ChannelType.ToString() + TurnChnnelItemName(ChartParaInistance.ChannelItem.ChannelItem);
            }
            else
            {
                LblModuleRange.Text = ChartParaInistance.ChannelItem.ChannelType.ToString();
            }
        }

        private void PictrueZoom_Paint(object sender, PaintEventArgs e)
        {
            try
            {
            }
            catch (Exception exception)
            {
                LogWrapper.Exception(exception);
            }
        }
        #endregion

        private void dmLabel1_Click(object sender, EventArgs e)
        {
            // The toggle is locked while the parent is logging, so the set of recorded items
            // cannot change mid-log; a message box tells the user instead.
            if (!ParentControl.LogFlag)
            {
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.DM_To_Do)
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.DM_Done;
                }
                else
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.DM_To_Do;
                }
                // IsSelectedToRecord follows the new icon: DM_To_Do excludes the item from
                // logging, and DM_Done includes it.
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.DM_To_Do)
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
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void PanelTop_Click(object sender, EventArgs e)
        {
            // While the no-data image from WrongShow is visible, clicks do not select the item.
            if (!pictureBox1.Visible)
            {
                ParentControl.SetChildControlSelected(this);
            }
        }

        /// <summary>
        /// Maps the channel's electrical item to a label suffix: V_0_25 gives ":mA", V_0_5 gives
        /// ":V", NoneItem gives an empty string, and any other value gives a colon plus the enum
        /// name.
        /// </summary>
        private string TurnChnnelItemName(Selbera.Comm.Devices.PCB.Data.ElectricityItemType type)
        {
            string value = "";
            switch (type)
            {
                case ElectricityItemType.V_0_25:
                    value = ":mA";
                    break;
                case ElectricityItemType.V_0_5:
                    value = ":V";
                    break;
                case ElectricityItemType.NoneItem:
                    break;
                default:
                    value = ":" + type.ToString();
                    break;
            }
            return value;
        }
        #region Cnart Control

        /// <summary>
        /// Appends one point to the time-axis line source, stamped with the current time and its
        /// offset from the chart's OriTime, using the gauge's RealValue as Y; the left axis title
        /// is rewritten only when the unit changes.
        /// </summary>
        private void AddGaintChartValue(int count, double timeValue, string unit, Model.Gauge pGauge)
        {
            if (GaintChart.LeftTitleText != unit)
            {
                GaintChart.LeftTitleText = unit;
            }
            TimeAxisLineChartPoint newPoint = new TimeAxisLineChartPoint();

            newPoint.TimeAt = DateTime.Now;
            newPoint.TimeLong = newPoint.TimeAt - GaintChart.OriTime;
            newPoint.YValue = pGauge.RealValue;
            ChartParaInistance.SourceGaintChart.Collection.Add(newPoint);
        }

        private void ChartGetSource(Chart realCurve, System.Windows.Forms.DataVisualization.Charting.Series sourceChart)
        {
            // Only sales and trial demo deployments keep the first chart title, with its text
            // replaced by the localized one; every other deployment removes all titles.
            if (MainForm.DeployVersion != BrareLia.Registeration.DeployVersionEnum.SalesDemo && MainForm.DeployVersion != BrareLia.Registeration.DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }
            // Because the designer's Series1 is removed here, GetS finds a series only under the
            // caller's series name.
            realCurve.Series.Clear();
            realCurve.Series.Add(sourceChart);
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
            // Resets X to 0–10 with a step of 2 before the Y range is computed.
            IniChartBase(realCurve);
            IniYRay();
        }

        private void IniChartBase(Chart realCurve)
        {
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
        }

        /// <summary>
        /// Narrows the Y axis to a window around the newest point, with bounds taken from
        /// GetThisValueYLimitValue. Each bound is applied only if it still covers the plotted data.
        /// E.g. with Decimal 2 and a last point of 19.63 the window is 19.1–20.1: if the lowest
        /// point is 19.2 the minimum is set to 19.1, but a point at 18.0 leaves the minimum at its
        /// previous value.
        /// </summary>
        private void IniYRay()
        {
            double value = this.Value;
            double AxisYMin = 0;
            double AxisYMax = 0;
            if (!Double.IsNaN(value))
            {
                double MaxY;
                // An empty series counts as having both a minimum and a maximum of 0.
                if (ChartParaInistance.SourceChart.Points.Count == 0)
                {
                    MaxY = 0;
                }
                else
                {
                    MaxY = ChartParaInistance.SourceChart.Points.Max(T => T.YValues[0]);
                }
                double MinY;
                if (ChartParaInistance.SourceChart.Points.Count == 0)
                {
                    MinY = 0;
                }
                else
                {
                    MinY = ChartParaInistance.SourceChart.Points.Min(T => T.YValues[0]);
                }

                GetThisValueYLimitValue(ChartParaInistance, ref AxisYMin, ref AxisYMax);
                if (AxisYMin <= MinY || AxisYMax >= MaxY)
                {
                    if (AxisYMin <= MinY)
                    {
                        // Axis changes are marshaled to the UI thread when this runs on another
                        // thread.
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin;
                            }));
                        }
                        else
                        {
                            PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin;
                        }
                    }
                    if (AxisYMax >= MaxY)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)(() =>
                            {
                                PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax;
                            }));
                        }
                        else
                        {
                            PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax;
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
        /// The constructor passes a single entry. Each entry attaches its series to chart and its
        /// line to GaintChart, and then GaintChart is placed in the ElementHost.
        /// </summary>
        private void Initialize(Chart chart, List<PCBChartPara> ChartParaInistances)
        {

            foreach (PCBChartPara item in ChartParaInistances)
            {
                ChartGetSource(chart, item.SourceChart);
                GaintGetSource(GaintChart, item.SourceGaintChart, item.GaintChartLineColor, item.GaintChartLineWidth, item.ChannelItem.ChannelType.ToString());
                GaintCahrtHost.Child = GaintChart;
            }
        }

        public void UpdateID()
        {
            ID = Guid.NewGuid().ToString("N");
        }

        public System.Windows.Forms.DataVisualization.Charting.Series GetS(string name)
        {
            // FindByName returns null when no series has that name.
            return PictrueZoom.Series.FindByName(name);
        }

        /// <summary>
        /// Stores the reading and unit first, because the label, the chart and the axis scaling all
        /// read Value and Unit rather than the arguments.
        /// </summary>
        public void UpdateValueAndUI(double value, int count, string unit = "°C", bool showText = true, bool showChart = true)
        {
            Value = value;
            Unit = unit;
            // A record is queued only when the parent is logging, this item is switched on for
            // recording and the parent reports IsNeedLog. The value is stored as the rounded text
            // from Round, tagged with this item's ID and the parent's current log time.
            if (ParentControl.LogFlag && IsSelectedToRecord && ParentControl.IsNeedLog)
            {
                BufferPressureData Data = new BufferPressureData(ParentControl.DataPickerInstance.RecordID, count, unit, Round(Value, ChartParaInistance.ChannelItem.Decimal), ID, ParentControl.CurrentLogTime);
                // BeginInvoke runs the write on a thread-pool thread, so this call returns without
                // waiting for the write to finish.
                ParentControl.DataPickerInstance.WriteDelegate.BeginInvoke(Data, null, null);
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

        /// <summary>
        /// Shows dashes and lays the no-data image over the chart; the image stays until
        /// UpdateControlChartValue receives a non-NaN value.
        /// </summary>
        public void WrongShow()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                {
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
        /// Clears all points and, if a value exists, replots it at X 0, which makes
        /// AdjustChartDisplay reset X to 0–10.
        /// </summary>
        public void Recollect()
        {
            ChartParaInistance.SourceChart.Points.Clear();
            UpdateControlChartValue(0);
            PictrueZoom.Invalidate();
        }

        private void UpdateControlLableValue()
        {
            if (this.InvokeRequired)
            {
                // E.g. 19.634 with Decimal 2 and unit °C shows "19.63 °C".
                this.Invoke((MethodInvoker)(() => { LblValueShow.Text = Round(Value, ChartParaInistance.ChannelItem.Decimal) + " " + Unit; }));
            }
            else
            {
                LblValueShow.Text = Round(Value, ChartParaInistance.ChannelItem.Decimal) + " " + Unit;
            }
        }

        /// <summary>
        /// Rounds and then formats with exactly dicamal decimals, so trailing zeros appear:
        /// Round(19.6, 2) gives "19.60". Math.Round rounds halves to even, so Round(2.5, 0) gives
        /// "2". string.Format here uses the current culture's decimal separator.
        /// </summary>
        public static string Round(double value, int dicamal)
        {
            double value1 = Math.Round(value, dicamal);
            string ss = string.Format("{0:F" + dicamal + "}", value1);
            return ss;
        }

        /// <summary>
        /// CollectCount becomes the X value, so points are plotted by sample number rather than by
        /// time. Adding a point also hides the no-data image.
        /// </summary>
        public void UpdateControlChartValue(int CollectCount)
        {

            if (!double.IsNaN(Value))
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() =>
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
                // Y is rounded to the channel's decimals, and the unit is kept in the point's Tag.
                DataPoint dp = new DataPoint(CollectCount, Math.Round(Value, ChartParaInistance.ChannelItem.Decimal));
                dp.Tag = Unit;
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)(() => { ChartParaInistance.SourceChart.Points.Add(dp); }));
                }
                else
                {
                    ChartParaInistance.SourceChart.Points.Add(dp);
                }
                AdjustChartDisplay(ChartParaInistance);
            }
        }

        public void AdjustChartDisplay(PCBChartPara ChartParaInistancem)
        {
            try
            {
                // X of the newest point, truncated to int; 0 for an empty series.
                int lastPointX = ChartParaInistance.SourceChart.Points.Count == 0 ? 0 : (int)ChartParaInistance.SourceChart.Points.Last().XValue;
                double lastPointY = ChartParaInistance.SourceChart.Points.Count == 0 ? double.NaN : ChartParaInistance.SourceChart.Points.Last().YValues[0];

                IniYRay();
                // Max over an empty series throws, and the catch below logs it. When this is
                // called from UpdateControlChartValue there is always at least one point.
                double Max = ChartParaInistance.SourceChart.Points.Max(t => t.XValue);
                // When the largest X is 0 (only a point at 0, e.g. after Recollect), the axis
                // returns to 0–10.
                if (Max != 0)
                {
                    // The X range grows once the newest point reaches 80% of the larger of the
                    // largest X and 10. E.g. at X 8 the axis becomes 0–20 with a step of 2; at X
                    // 25 it becomes 0–35 with a step of 5.
                    double Max2 = Max < 10 ? 10 : Max;
                    if (lastPointX >= Max2 * 0.8)
                    {
                        double max = Max2;
                        double interval = (Max2) / 5;
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)(() =>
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
                    IniChartBase(PictrueZoom);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Builds a Y window around the newest point, or around Value if the series is empty; if
        /// that value is NaN, both bounds keep their incoming values. With Decimal below 1 the
        /// point is rounded to a whole number ±2 (19.6 gives 18–22). Otherwise it is rounded to one
        /// fewer decimal ±5 units of that last place (Decimal 2 and 19.63 give 19.1–20.1).
        /// </summary>
        private void GetThisValueYLimitValue(PCBChartPara ChartParaInistance, ref double AxisYMin, ref double AxisYMax)
        {
            double lastPointY = ChartParaInistance.SourceChart.Points.Count == 0 ? this.Value : ChartParaInistance.SourceChart.Points.Last().YValues[0];
            try
            {
                if (Double.IsNaN(lastPointY))
                {
                    return;
                }
                if (ChartParaInistance.ChannelItem.Decimal < 1)
                {
                    AxisYMin = Math.Round(lastPointY, 0) - 2;
                    AxisYMax = Math.Round(lastPointY, 0) + 2;
                }
                else
                {
                    AxisYMin = Math.Round(lastPointY, ChartParaInistance.ChannelItem.Decimal - 1) - 5 * Math.Pow(10, 1 - ChartParaInistance.ChannelItem.Decimal);
                    AxisYMax = Math.Round(lastPointY, ChartParaInistance.ChannelItem.Decimal - 1) + 5 * Math.Pow(10, 1 - ChartParaInistance.ChannelItem.Decimal);
                }
            }
            catch (Exception ex)
            {
                // Math.Round throws for decimal counts outside 0–15, e.g. Decimal 17; the fallback
                // window is the point ±0.01, rounded to two places.
                AxisYMin = Math.Round(lastPointY - 0.01, 2);
                AxisYMax = Math.Round(lastPointY + 0.01, 2);

                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// 被选中时界面的效果
        /// </summary>
        public void SelectedFormEffect()
        {
            // Both panels change together so the header and the record toggle share one highlight.
            PanelTop.BackColor = ColorSelected;
            DMpanel.BackColor = ColorSelected;

            IsSelected = true;
        }

        /// <summary>
        /// 未被选中时界面的效果
        /// </summary>
        public void NoSelectedFormEffect()
        {
            PanelTop.BackColor = ColorNotSelect;
            DMpanel.BackColor = ColorNotSelect;
            IsSelected = false;
        }

        #endregion
    }
}
