// Stand-in for the WPF time-axis line chart: it keeps the lines, settings and legend the code sets and can take a
// screenshot of itself; the plotting itself is WPF's part and is not rebuilt (WPF does not run under Mono).
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Research.DynamicDataDisplay;
using Selbera.DynamicDataDisplay.Controls.Interfaces;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;

namespace Selbera.DynamicDataDisplay.Controls.Charts
{
    public class TimeAxisLineChart : UserControl, IChartPlotter
    {
        public readonly Plotter plotter = new Plotter();

        private readonly ItemsControl legend = new ItemsControl();

        public TimeAxisLineChart()
        {
            plotter.CentralGrid.Children.Add(legend);
            plotter.Content = plotter.CentralGrid;
            Content = plotter;
        }

        public ItemsControl Legend
        {
            get { return legend; }
        }

        public TimeAxisLineChartLineCollection<TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>> Lines { get; set; }

        public TimeAxisLineChartLineCollection<TimeAxisLineChartMarkLine<TimeAxisLineChartPoint>> MarkLines { get; set; }

        public TimeAxisLineChartLineCollection<TimeAxisLineChartScatterLine<TimeAxisLineChartTextPoint>> ScatterLines { get; set; }

        /// <summary>
        /// The time span and value range the view keeps while it follows new points.
        /// </summary>
        public TimeAxisLineChartPoint AutoTraceViewSize { get; set; }

        /// <summary>
        /// True: the horizontal axis shows date-times; false: time spans since the start.
        /// </summary>
        public bool IsDateTimeOrTimeSpanHorizontalAxis { get; set; }

        public CultureInfo UICulture { get; set; }

        public bool IsHeaderVisible { get; set; }

        public bool IsBottomTitleVisible { get; set; }

        public string LeftTitleText { get; set; }

        /// <summary>
        /// Fits the view to all points; the view is WPF's part.
        /// </summary>
        public void FitScreenFull()
        {
        }

        public BitmapSource CreateScreenshot()
        {
            var bitmap = new RenderTargetBitmap((int)ActualWidth, (int)ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this);
            return bitmap;
        }
    }
}
