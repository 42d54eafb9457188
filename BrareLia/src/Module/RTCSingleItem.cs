/*
 * Shows one channel as a meter tile. The tile has a header with the range text, the live value and
 * a record toggle, and below it a spline chart with a "no data" image on top of it. The
 * constructor packs the given WinForms series, the WPF observable source, the line style and the
 * channel into one RTCChartPara. Initialize then puts the series on PictrueZoom and adds a line
 * graph for the source to GaintChart, which is hosted in GaintCahrtHost. Each UpdateValueAndUI
 * call stores the value and may queue a BufferPressureData record on the parent's
 * DataPickerInstance. It then sets the label and appends a point whose X is the caller's count,
 * after which AdjustChartDisplay and IniYRay rescale the axes. Every UI write goes through Invoke
 * when the caller is not on the control's thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Windows.Controls;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Windows.Forms.DataVisualization.Charting;
using Selbera.Comm.Devices.ATCU.Data;
using Selbera.DynamicDataDisplay.Controls;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.Module;
using BrareLia.Model;
using BrareLia.Forms;
using BrareLia.Controls;

namespace BrareLia.Module
{
    public partial class RTCSingleItem : UcMeterBase
    {
        #region "私有变量"

        private System.DateTime u1 = System.DateTime.Now;
        /// <summary>
        /// Header and record-panel background while the tile is not selected; NoSelectedFormEffect
        /// applies it.
        /// </summary>
        public Color ColorNotSelect = System.Drawing.SystemColors.GradientInactiveCaption;
        /// <summary>
        /// Header and record-panel background while the tile is selected; SelectedFormEffect
        /// applies it.
        /// </summary>
        public Color ColorSelected = System.Drawing.SystemColors.GradientActiveCaption;
        #endregion

        #region  "属性"
        /// <summary>
        /// A 32-hex-digit GUID string ("N" format, no hyphens). It is set in the constructor,
        /// replaced by UpdateID, and stamped on every BufferPressureData this tile writes.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Starts true and is flipped by the dmLabel1 toggle. UpdateValueAndUI writes a record only
        /// while this is true.
        /// </summary>
        public bool IsSelectedToRecord { get; set; }

        /// <summary>
        /// The owning RTCMeter. Its LogFlag, IsNeedLog, DataPickerInstance and CurrentLogTime drive
        /// logging, and its SetChildControlSelected handles selection.
        /// </summary>
        public RTCMeter ParentControl { get; set; }

        public System.Windows.Forms.Integration.ElementHost GaintCahrtHost { get; set; }

        public ChartView GaintChart { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// NaN means no reading yet. While Value is NaN, IniYRay and UpdateControlChartValue leave
        /// the chart alone.
        /// </summary>
        private double _Value = Double.NaN;
        public double Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }

        public double MaxValue { get; set; }

        public double MinValue { get; set; }

        public double AvgValue { get; set; }
        public double SumValue { get; set; }

        /// <summary>
        /// Holds this tile's chart series, WPF data source, line style and channel. The constructor
        /// fills it before Initialize reads it.
        /// </summary>
        public RTCChartPara ChartParaInistance { get; set;}

        #endregion

        #region "构造函数"
        /// <summary>
        /// 51ADC,DPG初始化实例
        /// </summary>
        /// <param name="sourceChart">数据源</param>
        /// <param name="gaintChartLineColor">曲线颜色</param>
        public RTCSingleItem(RTCMeter parentControl,System.Windows.Forms.DataVisualization.Charting.Series sourceChart, ObservableDataSource<TimeAxisLineChartPoint> sourceGaintChart,int gaintChartLineWidth,System.Windows.Media.Color gaintChartLineColor,RTCChannelItme channelItem)
        {
            // Must run first, because every later step uses designer controls such as PictrueZoom,
            // dmLabel1 and toolTip1.
            InitializeComponent();

            // AllPaintingInWmPaint together with OptimizedDoubleBuffer makes the control paint
            // through an off-screen buffer, and ResizeRedraw repaints it on every resize.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();


            IsSelectedToRecord = true;
            ID = Guid.NewGuid().ToString("N");
            
            // The parameter holder, the host and the WPF chart must exist before Initialize, which
            // fills them and puts the chart into the host.
            ChartParaInistance = new RTCChartPara();
            GaintCahrtHost = new System.Windows.Forms.Integration.ElementHost();
            GaintChart = new ChartView(true);
            
            
            this.ParentControl = parentControl;
            ChartParaInistance.SourceChart = sourceChart;
            ChartParaInistance.SourceGaintChart = sourceGaintChart;
            ChartParaInistance.GaintChartLineWidth = gaintChartLineWidth;
            ChartParaInistance.GaintChartLineColor = gaintChartLineColor;
            ChartParaInistance.ChannelItem = channelItem;

            // Passes a one-item list. The chart gets this channel's series and an X axis of 0–10.
            // The Y axis is left as is, because Value is still NaN here.
            Initialize(PictrueZoom, new List<RTCChartPara>(){ChartParaInistance});

            RTCMeter.AddEventToAllControlsClick(this, PanelTop_Click);//当选中某个meter时,变蓝

            //IsSelectedToRecord记录按钮
            this.toolTip1.SetToolTip(this.dmLabel1, LangService.Resources["Recordswitch"]);

            // The channel type name also serves as the name of the line graph added to GaintChart.
            this.Name = ChartParaInistance.ChannelItem.ChannelType.ToString();

            // Only CH1 and CH2 get the item suffix. For example, CH1 with an mA item shows
            // "CH1:mA", while CH1 with default_ shows just "CH1".
            if ((channelItem.ChannelType == T01ChannelType.CH1) ||
                (channelItem.ChannelType == T01ChannelType.CH2))
            {
                LblModuleRange.Text = ChartParaInistance.ChannelItem.ChannelType.ToString()
                                     + TurnChnnelItemName(ChartParaInistance.ChannelItem.ChannelItem);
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
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion

        #region "事件"

        /// <summary>
        /// 启用or禁用该Meter记录按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dmLabel1_Click(object sender, EventArgs e)
        {
            // The record switch can change only while the parent is not logging; during logging a
            // message box is shown and nothing changes.
            if (ParentControl.LogFlag == false)
            {
                // Flips the icon between numOk and numError.
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.numError) //红叉
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.numOk; //变为绿色
                }
                else
                {
                    dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.numError; //变为红色
                }

                // IsSelectedToRecord follows the icon just set: numError means the tile is left
                // out of recording.
                if (dmLabel1.DM_Key == DMSkin.Controls.DMLabelKey.numError) //红叉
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

        /// <summary>
        /// 选中所点Meter，但是如果记录按钮打开了，则不能点击Meter框体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanelTop_Click(object sender, EventArgs e)
        {
            //当该控件上没有出现“no data to display”的图片时,才允许点击选中该控件,否则不允许选中
            if (!pictureBox1.Visible)
            {
                // Selection is blocked while the no-data image shows. WrongShow shows it, and the
                // first non-NaN value plotted by UpdateControlChartValue hides it again.
                ParentControl.SetChildControlSelected(this);
            }
        }

        #endregion

        #region "公共方法"


        /// <summary>
        /// Maps mA to ":mA", V to ":V" and default_ to an empty string; any other item becomes ":"
        /// plus its enum name.
        /// </summary>
        private string TurnChnnelItemName(ElectricityItemType type)
        {
            string name = "";
            switch (type)
            {
                case ElectricityItemType.mA:
                    name = ":mA";
                    break;
                case ElectricityItemType.V:
                    name = ":V";
                    break;
                case ElectricityItemType.default_:
                    break;
                default:
                    name = ":" + type.ToString();
                    break;
            }
            return name;
        }

        private void AddGaintChartValue(int count, double timeValue, string unit, Gauge pGauge)
        {
            // Sets the WPF chart's left title only when the unit has changed.
            if (this.GaintChart.LeftTitleText != unit)
            {
                this.GaintChart.LeftTitleText = unit;
            }
            TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
            point.TimeAt = System.DateTime.Now;
            // TimeLong is the time elapsed since the chart's OriTime, so the WPF curve is plotted
            // against relative time.
            point.TimeLong = point.TimeAt - this.GaintChart.OriTime;
            point.YValue = pGauge.RealValue;
            // Adding to the observable source feeds the line graph that GaintGetSource registered
            // on GaintChart.
            this.ChartParaInistance.SourceGaintChart.Collection.Add(point);
            if (double.IsNaN(pGauge.RealValue))
            {

            }
        }

        /// <summary>
        /// Sets the title by deploy version. Any version other than Commercial and TrialDemo has
        /// all titles removed; those two get the localized demo text in their first title. The
        /// method then swaps in the channel series and sets the axes.
        /// </summary>
        private void ChartGetSource(Chart realCurve, System.Windows.Forms.DataVisualization.Charting.Series sourceChart)
        {
            //没有注册、销售演示版
            if (MainForm.DeployVersion != Registeration.DeployVersionEnum.Commercial && MainForm.DeployVersion != Registeration.DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {  //XmasII版、试用版
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }
            // Clearing first leaves the chart with only this channel's series, so later code can
            // use ChartAreas[0] and this series alone.
            realCurve.Series.Clear();
            realCurve.Series.Add(sourceChart);
            // The X interval type set to Auto is used with the fixed numeric interval that
            // IniChartBase sets next.
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;

            IniChartBase(realCurve);

            // Has no effect while Value is NaN, which is always true when called from the
            // constructor.
            IniYRay();
        }

        /// <summary>
        /// 曲线固定刻度范围，x 0-10;y 根据数据动态加载,推荐在刷DIS统一设置
        /// </summary>
        /// <param name="realCurve"></param>
        private void IniChartBase(Chart realCurve)
        {
            // Five 2-unit steps over 0..10 of collect count. AdjustChartDisplay widens this range
            // once the points near its end.
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = 10;
        }

        /// <summary>
        /// 曲线可以随数据刷新，动态更新标尺
        /// </summary>
        private void IniYRay()
        {
            // Asks GetThisValueYLimitValue for a window around the last point. It lowers the axis
            // minimum when the window reaches at or below the smallest stored Y, and raises the
            // maximum when the window reaches at or above the largest. Example with Decimal 2: a
            // last point of 19.634 gives a window of 19.1..20.1. Stored Y from 19.5 to 19.7 sets
            // both limits, but a stored 18.9 keeps the old minimum.
            double value = Value;

            double AxisYMin = 0;
            double AxisYMax = 0;
            if (!double.IsNaN(value))
            {

                // With an empty series, both the smallest and largest Y count as 0.
                double maxItem = ChartParaInistance.SourceChart.Points.Count == 0 ? 0 : ChartParaInistance.SourceChart.Points.Max(T => T.YValues[0]);
                double minItem = ChartParaInistance.SourceChart.Points.Count == 0 ? 0 : ChartParaInistance.SourceChart.Points.Min(T => T.YValues[0]);
                GetThisValueYLimitValue(ChartParaInistance, ref AxisYMin, ref AxisYMax);
                if (AxisYMin <= minItem || AxisYMax >= maxItem)//当新的数值超出当前上下阈值时,动态调整界面坐标标尺
                {
                    if (AxisYMin <= minItem)
                    {
                        // Axis changes must happen on the control's thread, so worker-thread calls
                        // are marshalled through Invoke.
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)delegate
                            {
                                this.PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin; //最小值
                            });
                        }
                        else
                        {
                            this.PictrueZoom.ChartAreas[0].AxisY.Minimum = AxisYMin; //最小值
                        }
                    }

                    if (AxisYMax >= maxItem)
                    {
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)delegate
                            {
                                this.PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax; //最大值
                            });
                        }
                        else
                        {
                            this.PictrueZoom.ChartAreas[0].AxisY.Maximum = AxisYMax; //最大值
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the observable source to the WPF chart as a line with the given color and width,
        /// named after the channel type.
        /// </summary>
        private void GaintGetSource(ChartView gaintChart, ObservableDataSource<TimeAxisLineChartPoint> sourceGaintChart,System.Windows.Media.Color gaintChartLineColor,int gaintChartLineWidth,string name)
        {
            gaintChart.AddLineGraph(sourceGaintChart, gaintChartLineColor, gaintChartLineWidth, name); 
        }


        /// <summary>
        /// Runs once per parameter set. Each pass sets the same GaintChart as the host's child, so
        /// repeated passes add lines to one chart.
        /// </summary>
        private void Initialize(Chart chart, List<RTCChartPara> ChartParaInistances)
        {
            foreach (RTCChartPara ChartParaInistance in ChartParaInistances)
            {
                ChartGetSource(chart, ChartParaInistance.SourceChart);
                GaintGetSource(GaintChart, ChartParaInistance.SourceGaintChart, ChartParaInistance.GaintChartLineColor, ChartParaInistance.GaintChartLineWidth,ChartParaInistance.ChannelItem.ChannelType.ToString());
                GaintCahrtHost.Child = GaintChart;
            }
        }

        /// <summary>
        /// ID指的是Meter控件ID，因为控件只产生一次ID,所以需要自己刷新一下
        /// </summary>
        public void UpdateID()
        {
            // Gives the tile a fresh GUID, so records written after this call carry a new ID.
            ID = Guid.NewGuid().ToString("N");
        }

        public System.Windows.Forms.DataVisualization.Charting.Series GetS(string name)
        {
            // FindByName returns null when no series on PictrueZoom has that name.
            return PictrueZoom.Series.FindByName(name);
        }



        /// <summary>
        /// Value and Unit are stored first because the logging step, the label and the chart all
        /// read them.
        /// </summary>
        public void UpdateValueAndUI(double value, int count, string unit = "°C", bool showText = true, bool showChart = true)
        {
            this.Value = value;
            this.Unit = unit;
            //如果选中此Meter, 则记录数据并将数据写入数据库
            if (this.ParentControl.LogFlag && this.IsSelectedToRecord && this.ParentControl.IsNeedLog)
            {                
                // The record holds the value as text, rounded to the channel's decimals, along
                // with the parent's record ID and current log time.
                BufferPressureData data = new BufferPressureData(ParentControl.DataPickerInstance.RecordID, count, unit,
                      RTCSingleItem.Round(Value, ChartParaInistance.ChannelItem.Decimal), this.ID, ParentControl.CurrentLogTime);
                // BeginInvoke runs the write delegate asynchronously with no callback, so the
                // caller does not wait for the write.
                ParentControl.DataPickerInstance.WriteDelegate.BeginInvoke(data, null, null);
            }

            // Callers can skip the label or chart update while still storing and logging the
            // value.
            if (showText == true)
            {
                UpdateControlLableValue();
            }
            if (showChart == true)
            {
                UpdateControlChartValue(count);
            }

        }

        /// <summary>
        /// Marks a failed reading. It shows dashes and puts up the no-data image, which also blocks
        /// selection until a non-NaN value is plotted.
        /// </summary>
        public void WrongShow()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    LblValueShow.Text = "------";
                    pictureBox1.Visible = true;
                });
            }
            else
            {
                LblValueShow.Text = "------";
                pictureBox1.Visible = true;
            }
        }

        public void Recollect()
        {
            // After the points are cleared, a non-NaN Value is plotted at X 0. AdjustChartDisplay
            // then finds a maximum X of 0 and resets the X axis to 0..10. A NaN Value leaves the
            // series empty.
            ChartParaInistance.SourceChart.Points.Clear();//清除旧数据
            UpdateControlChartValue(0);//确定现值所在的X坐标范围及坐标达到限定位置时的伸缩
            PictrueZoom.Invalidate();
        }


        private void UpdateControlLableValue()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    // Example: a Value of 19.634, Decimal 2 and unit "kPa" give "19.63 kPa".
                    LblValueShow.Text = Round(Value, ChartParaInistance.ChannelItem.Decimal) + " " + Unit;
                });
            }
            else
            {
                LblValueShow.Text = Round(Value, ChartParaInistance.ChannelItem.Decimal) + " " + Unit;
            }

        }

        /// <summary>
        /// Math.Round rounds halves to even by default, so 2.5 with 0 decimals gives "2". The F
        /// format then pads with zeros, so Round(3.1, 3) gives "3.100". Math.Round throws when the
        /// decimal count is below 0 or above 15.
        /// </summary>
        public static string Round(double value, int dicamal)
        {
            double dbltemp = Math.Round(value, dicamal);
            return string.Format("{0:F" + dicamal.ToString() + "}", dbltemp);
        }


        public void UpdateControlChartValue(int CollectCount)
        {
            // A NaN value is not plotted and leaves the no-data image as it is.
            if (!double.IsNaN(Value))
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        // The first real value hides the no-data image, which makes the tile
                        // selectable again.
                        if (pictureBox1.Visible) pictureBox1.Visible = false;
                    });
                }
                else
                {
                    if (pictureBox1.Visible) pictureBox1.Visible = false;
                }

                // X is the caller's collect count, not time. Y is the value rounded as the label
                // shows it, and the unit rides along in Tag.
                DataPoint point = new DataPoint(CollectCount, Math.Round(Value, ChartParaInistance.ChannelItem.Decimal));
                point.Tag = Unit;

                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        // Points are added on the control's thread, because the series is bound to
                        // the visible chart.
                        ChartParaInistance.SourceChart.Points.Add(point);
                    });
                }
                else
                {
                    ChartParaInistance.SourceChart.Points.Add(point);
                }

                // Runs after the point is added, so both axes take the new point into account.
                AdjustChartDisplay(ChartParaInistance);
            }
        }

        /// <summary>
        /// 点跑出X坐标域外时，界面坐标刻度自动伸展 
        /// </summary>
        /// <param name="ChartParaInistancem"></param>
        public void AdjustChartDisplay(RTCChartPara ChartParaInistancem)
        {
            try
            {
                // The X value of the last point, cut to an integer, is compared against the widest
                // X so far.
                int currentTime = ChartParaInistance.SourceChart.Points.Count == 0 ? 0 : (int)ChartParaInistance.SourceChart.Points.Last().XValue;
                double currentValue = ChartParaInistance.SourceChart.Points.Count == 0 ? double.NaN : ChartParaInistance.SourceChart.Points.Last().YValues[0];
                IniYRay();
                // Max throws on an empty series; that exception lands in the catch below and is
                // only logged.
                double max = ChartParaInistance.SourceChart.Points.Max(t => t.XValue);
                //点跑出X坐标域外时，坐标刻度自动伸展 
                if (max != 0)
                {
                    // The axis widens once the last X reaches 80% of max(max X, 10). Example: a
                    // last X of 8 gives Maximum 20 and a step of 2, and an X of 40 gives Maximum
                    // 50 and a step of 8. A last X of 5 is below 8, so the axis stays unchanged.
                    double newtemp = max < 10 ? 10 : max;
                    if (currentTime >= newtemp * 0.8)
                    {
                        double axisMax = newtemp;
                        double axisInver = newtemp / 5;
                        if (this.InvokeRequired)
                        {
                            this.Invoke((MethodInvoker)delegate
                            {
                                PictrueZoom.ChartAreas[0].AxisX.Maximum = axisMax + 10;
                                PictrueZoom.ChartAreas[0].AxisX.Interval = axisInver;
                                PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = axisInver;
                            });
                        }
                        else
                        {
                            PictrueZoom.ChartAreas[0].AxisX.Maximum = axisMax + 10;
                            PictrueZoom.ChartAreas[0].AxisX.Interval = axisInver;
                            PictrueZoom.ChartAreas[0].AxisX.MajorGrid.Interval = axisInver;
                        }
                    }
                }
                else
                {
                    // A maximum X of 0, such as the single point Recollect adds, resets the X axis
                    // to a fixed 0..10.
                    IniChartBase(PictrueZoom);//采集曲线时，没有数据X坐标就是0会卡，所以没有数据时就固定坐标
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }


        /// <summary>
        /// 根据datume的值将Y根据千分之一的精度进行调整
        /// </summary>
        /// <param name="ChartParaInistance"></param>
        /// <param name="AxisYMin"></param>
        /// <param name="AxisYMax"></param>
        private void GetThisValueYLimitValue(RTCChartPara ChartParaInistance, ref double AxisYMin, ref double AxisYMax)
        {
            //这是采集中保存的最后一个点的值
            double value = ChartParaInistance.SourceChart.Points.Count == 0 ? Value : ChartParaInistance.SourceChart.Points.Last().YValues[0];
            // The window is centred on the last stored point, or on Value when the series is
            // empty. For a NaN centre, the caller's values are left unchanged.
            try
            {
                if (double.IsNaN(value))
                {
                    return;
                }
                // With zero or negative decimals the window is ±2 around the nearest whole number;
                // for example, 19.6 gives 18..22.
                if (ChartParaInistance.ChannelItem.Decimal < 1)
                {
                    AxisYMin = Math.Round(value, 0) - 2;
                    AxisYMax = Math.Round(value, 0) + 2;
                }
                else
                {
                    // With Decimal d of 1 or more, the centre is rounded to d−1 places and the
                    // half-width is 5·10^(1−d). For d=1, 19.6 rounds to 20 and the window is
                    // 15..25; for d=3, 19.634 rounds to 19.63 and the window is 19.58..19.68.
                    AxisYMin = Math.Round(value, ChartParaInistance.ChannelItem.Decimal - 1) - 5 * Math.Pow(10, (1 - ChartParaInistance.ChannelItem.Decimal));
                    AxisYMax = Math.Round(value, ChartParaInistance.ChannelItem.Decimal - 1) + 5 * Math.Pow(10, (1 - ChartParaInistance.ChannelItem.Decimal));
                }
            }
            catch (Exception ex)
            {
                // If the rounding above throws, for example when d−1 is above 15, the window falls
                // back to ±0.01 around the value, rounded to two places.
                AxisYMin = Math.Round(value - 0.01, 2);
                AxisYMax = Math.Round(value + 0.01, 2);
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Gives the header the selected color and marks the tile as selected.
        /// </summary>
        public void SelectedFormEffect()
        {
            this.PanelTop.BackColor = ColorSelected;
            this.DMpanel.BackColor = ColorSelected;
            IsSelected = true;
        }
        /// <summary>
        /// Restores the unselected color and clears IsSelected.
        /// </summary>
        public void NoSelectedFormEffect()
        {
            this.PanelTop.BackColor = ColorNotSelect;
            this.DMpanel.BackColor = ColorNotSelect;
            IsSelected = false;
        }

        #endregion

       
    }
}
