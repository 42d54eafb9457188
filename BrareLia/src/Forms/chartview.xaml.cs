/*
 * Hosts a time-axis line chart in a WPF user control and exposes header, axis titles, legend
 * settings and a collection of lines as bindable properties with change notification. The
 * constructor sets up the plotter: view span, legend style, and axis type read from the profile
 * INI file. It then makes the control its own DataContext and attaches the legend handlers.
 * Callers add curves from a live observable data source or from a fixed point list, and remove
 * them by name. The legend can be dragged with the left button, which changes its right and top
 * margins by the cursor's movement, and the wheel changes its opacity while the pointer is over
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Charts;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;
using Color = System.Windows.Media.Color;
using Pen = System.Windows.Media.Pen;

namespace BrareLia.Forms
{
    /// <summary>
    /// Interaction logic for ChartView.xaml
    /// </summary>
    public partial class ChartView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Each property below stores its backing field and then raises PropertyChanged with its
        /// own name, which is how the XAML bindings pick up changes.
        /// </summary>
        private bool _IsAutoTrace = true;
        public bool IsAutoTrace { get { return _IsAutoTrace; } set { _IsAutoTrace = value; OnPropertyChanged("IsAutoTrace"); } }

        private bool _IsLegendVisible = true;
        public bool IsLegendVisible { get { return _IsLegendVisible; } set { _IsLegendVisible = value; OnPropertyChanged("IsLegendVisible"); } }

        private string _HeaderText;
        public string HeaderText { get { return _HeaderText; } set { _HeaderText = value; OnPropertyChanged("HeaderText"); } }

        private string _BottomTitleText;
        public string BottomTitleText { get { return _BottomTitleText; } set { _BottomTitleText = value; OnPropertyChanged("BottomTitleText"); } }

        private string _LeftTitleText;
        public string LeftTitleText { get { return _LeftTitleText; } set { _LeftTitleText = value; OnPropertyChanged("LeftTitleText"); } }

        /// <summary>
        /// OriTime 为绘图开始时间
        /// </summary>
        public DateTime OriTime { get; set; }


        private Style _LegendStyle;
        public Style LegendStyle { get { return _LegendStyle; } set { _LegendStyle = value; OnPropertyChanged("LegendStyle"); } }

        /// <summary>
        /// One collection instance for the control's lifetime; it is handed to the plotter in the
        /// constructor, and AddLineGraph and RemoveLine change it.
        /// </summary>
        private readonly TimeAxisLineChartLineCollection<TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>> _Lines = new TimeAxisLineChartLineCollection<TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>>();
        public TimeAxisLineChartLineCollection<TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>> Lines { get { return _Lines; } }

        /// <summary>
        /// By default the legend stacks its entries in a StackPanel.
        /// </summary>
        private ItemsPanelTemplate _LegendPanelTemplate = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(StackPanel)));
        public ItemsPanelTemplate LegendPanelTemplate { get { return _LegendPanelTemplate; } set { _LegendPanelTemplate = value; OnPropertyChanged("LegendPanelTemplate"); } }

        /// <summary>
        /// 图例移动位置更改
        /// </summary>
        public bool LegendMouseDown = false;
        /// <summary>
        /// True while the pointer is over the legend; the mouse-down and wheel handlers act only
        /// when it is set.
        /// </summary>
        public bool LegendMouseEnter = false;
        /// <summary>
        /// Cursor position captured at mouse down; reset to 0 when the drag ends.
        /// </summary>
        double LegendMouseStartX = 0;
        double LegendMouseStartY = 0;
        /// <summary>
        /// Legend right and top margins at the start of a drag, refreshed when a drag ends so the
        /// next drag continues from where the last one stopped.
        /// </summary>
        double LegendStartX = 0;
        double LegendStartY = 0;


        public ChartView(bool SetTimeLong = true)
        {
            InitializeComponent();
            if (SetTimeLong)
            {
                // Only when SetTimeLong is true: the auto-trace view size becomes a five-minute
                // span, with TimeAt built from the same five-minute tick count and a Y extent of
                // 100.
                plotter.AutoTraceViewSize = new TimeAxisLineChartPoint { TimeLong = new TimeSpan(0, 5, 0), TimeAt = new DateTime(new TimeSpan(0, 5, 0).Ticks), YValue = 100 };
            }

            // The field is still null here, so the new ItemsControl style has no base; assigning
            // the field directly raises no PropertyChanged, and bindings read it once DataContext
            // is set below.
            _LegendStyle = new Style(typeof(ItemsControl), _LegendStyle);
            _LegendStyle.Setters.Add(new Setter(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right));
            _LegendStyle.Setters.Add(new Setter(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top));
            _LegendStyle.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(10)));
            _LegendStyle.Setters.Add(new Setter(Control.BackgroundProperty, System.Windows.Media.Brushes.White));
            _LegendStyle.Setters.Add(new Setter(Control.BorderBrushProperty, System.Windows.Media.Brushes.DarkGray));
            _LegendStyle.Setters.Add(new Setter(UIElement.OpacityProperty, 1.0));

            plotter.Lines = Lines;
            // The flag is true only when the INI value is exactly "DateTime" (case-sensitive); any
            // other value sets it false.
            plotter.IsDateTimeOrTimeSpanHorizontalAxis = Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.ProfileFilePath, "ChartDate", "IsDateTimeOrTimeSpanHorizontalAxis").Equals("DateTime");
            plotter.UICulture = CultureInfo.CurrentUICulture;
            // The plotter starts with an empty mark-line collection.
            plotter.MarkLines = new TimeAxisLineChartLineCollection<TimeAxisLineChartMarkLine<TimeAxisLineChartPoint>>();

            // Makes the control's own properties the binding source for its XAML.
            DataContext = this;
            OriTime = DateTime.Now;
            // Must run after InitializeComponent, since it subscribes to plotter.Legend and reads
            // its margins.
            LegendOperate();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName = "")
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // instance even if a subscriber detaches between them; an empty name is the WPF
            // convention for all properties changed.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        #region 图例的拖动、隐藏
        private void Legend_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving the legend ends any drag: the flag is cleared and the mouse-up logic runs
            // with null arguments, which it does not read.
            LegendMouseEnter = false;
            plotter_MouseUp(null, null);
        }

        private void plotter_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // The wheel handler is on the whole control, so this flag limits opacity changes to
            // when the pointer is over the legend; each event steps by 0.1 whatever the Delta
            // size, up only while opacity is at most 0.9 and down only while it is above 0.1.
            if (LegendMouseEnter)
            {
                if (e.Delta > 0)
                {
                    if (plotter.Legend.Opacity <= 0.9)
                    {
                        plotter.Legend.Opacity += 0.1;
                    }
                }
                else
                {
                    if (plotter.Legend.Opacity > 0.1)
                    {
                        plotter.Legend.Opacity -= 0.1;
                    }
                }
            }
        }

        private void Legend_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            LegendMouseEnter = true;
        }

        private void Legend_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (LegendMouseDown)
            {
                // Margins come from the cursor offset since mouse down; the legend is
                // right-aligned, so moving right must shrink the right margin: start right 10,
                // cursor X going from 500 to 505 gives 10 + (500 - 505) = 5, and moving down 20
                // adds 20 to the top margin.
                Win32.POINT newpt;
                Win32.GetCursorPos(out newpt);
                double newRight = LegendStartX + (LegendMouseStartX - newpt.X);
                double newTop = LegendStartY - (LegendMouseStartY - newpt.Y);
                plotter.Legend.Margin = new Thickness(plotter.Legend.Margin.Left, LegendStartY - (LegendMouseStartY - newpt.Y), LegendStartX + (LegendMouseStartX - newpt.X), plotter.Legend.Margin.Bottom);
            }
        }
        /// <summary>
        /// 左键放开后更改放开后图例位置
        /// </summary>
        private void plotter_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (LegendMouseDown)
            {
                // Detaches the move handler added at mouse down so later moves do nothing, then
                // saves the final margins as the next drag's origin.
                plotter.MouseMove -= Legend_MouseMove;
                LegendMouseDown = false;
                LegendMouseEnter = false;
                LegendStartX = plotter.Legend.Margin.Right;
                LegendStartY = plotter.Legend.Margin.Top;
                LegendMouseStartX = 0;
                LegendMouseStartY = 0;
            }
        }
        //判断左键按下否
        private void plotter_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A drag starts only when the press is on the legend; the move handler is subscribed
            // to the plotter's MouseMove rather than to the legend.
            if (LegendMouseEnter)
            {
                plotter.MouseMove += new System.Windows.Input.MouseEventHandler(Legend_MouseMove);
                LegendMouseDown = true;
                Win32.POINT tagpt;
                Win32.GetCursorPos(out tagpt);
                LegendMouseStartX = tagpt.X;
                LegendMouseStartY = tagpt.Y;
            }
        }
        #endregion
        public void FitToView()
        {
            // Delegates to the plotter's full-screen fit.
            plotter.FitScreenFull();
        }
        #region Dynamic Data Display 坐标绘图
        public void AddLineGraph(ObservableDataSource<TimeAxisLineChartPoint> dataSource, Color color, double width, string name)
        {
            // A transparent colour is replaced with red so the curve stays visible; the pen is
            // built with thickness 1.
            if (color.Equals(System.Windows.Media.Colors.Transparent))
                color = System.Windows.Media.Colors.Red;

            var brush = new System.Windows.Media.SolidColorBrush(color);
            var pen = new System.Windows.Media.Pen(brush, 1);

            var newLine = new TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>(name, dataSource, pen, true);

            // Names are the key: if a line with this name already exists, the new one is dropped
            // and the existing line is kept unchanged.
            if (!Lines.Exists(t => t.Name.Equals(newLine.Name)))
                Lines.Add(newLine);
        }
        /// <summary>
        /// 画数值曲线图
        /// </summary>
        /// <param name="chartPoints"></param>
        /// <param name="color"></param>
        /// <param name="width"></param>
        /// <param name="name">线名</param>
        public void AddLineGraph(List<TimeAxisLineChartPoint> chartPoints, System.Windows.Media.Color color, double width,string name)
        {
            if (color.Equals(System.Windows.Media.Colors.Transparent))
                color = System.Windows.Media.Colors.Red;

            var brush = new System.Windows.Media.SolidColorBrush(color);
            var pen = new System.Windows.Media.Pen(brush, 1);

            // Same as the data-source overload but built from a fixed point list, with the same
            // red fallback and name rule.
            var newLine = new TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>(name, chartPoints, pen);

            if (!Lines.Exists(t => t.Name.Equals(newLine.Name)))
                Lines.Add(newLine);
        }

        public void RemoveLine(string name)
        {
            // Removes by the same name AddLineGraph uses as its key.
            Lines.Remove(name);
        }
        #endregion
        #region 操作图例，鼠标移动，滚轮升降
        /// <summary>
        /// 操作图例：鼠标拖动移动位置、滚轮控制透明度
        /// </summary>
        public void LegendOperate()
        {
            // Preview events tunnel, so the legend sees the left button before its child elements
            // handle it.
            plotter.Legend.PreviewMouseLeftButtonDown += plotter_MouseDown;
            plotter.Legend.PreviewMouseLeftButtonUp += plotter_MouseUp;
            // Seeds the drag origin with the legend's current margins.
            LegendStartX = plotter.Legend.Margin.Right;
            LegendStartY = plotter.Legend.Margin.Top;

            // Each call adds these subscriptions again, so a second call would run every handler
            // twice per event.
            plotter.Legend.MouseEnter += new System.Windows.Input.MouseEventHandler(Legend_MouseEnter);
            plotter.Legend.MouseLeave += new System.Windows.Input.MouseEventHandler(Legend_MouseLeave);
            plotter.IsHitTestVisible = true;  //必须开启光标灵敏度
            this.MouseWheel += plotter_MouseWheel;
        }
        #endregion

    }

}
