// Stand-in for the chart's WPF line elements: they keep their name and points; drawing them is WPF's part and is not rebuilt.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Lines.PointMarkers;
using Selbera.DynamicDataDisplay.Controls.Points;

namespace Selbera.DynamicDataDisplay.Controls.Lines
{
    /// <summary>
    /// A named line of a time-axis line chart; the name is its key in a line collection.
    /// </summary>
    public abstract class TimeAxisLineChartLine
    {
        protected TimeAxisLineChartLine(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// A line drawn through the points of its data source.
    /// </summary>
    public class TimeAxisLineChartLine<T> : TimeAxisLineChartLine where T : TimeAxisLineChartPoint
    {
        public TimeAxisLineChartLine(string name, ObservableDataSource<T> dataSource) : base(name)
        {
            DataSource = dataSource;
        }

        public ObservableDataSource<T> DataSource { get; private set; }

        public T LastPoint
        {
            get { return DataSource.Collection.LastOrDefault(); }
        }

        public void AppendPoints(IEnumerable<T> points)
        {
            DataSource.AppendMany(points);
        }
    }

    public class TimeAxisLineChartPolyLine<T> : TimeAxisLineChartLine<T> where T : TimeAxisLineChartPoint
    {
        public TimeAxisLineChartPolyLine(string name, IEnumerable<T> points, Pen pen)
            : this(name, new ObservableDataSource<T>(points), pen, false)
        {
        }

        public TimeAxisLineChartPolyLine(string name, ObservableDataSource<T> dataSource, Pen pen, bool traceNewPoints)
            : base(name, dataSource)
        {
            LineGraph = new LineGraph { LinePen = pen, Description = new Description(name) };
        }

        public LineGraph LineGraph { get; private set; }

        /// <summary>
        /// The label shown at the line's last point, "value unit".
        /// </summary>
        public string LastPointText { get; set; }
    }

    /// <summary>
    /// Points drawn with markers and no connecting line.
    /// </summary>
    public class TimeAxisLineChartScatterLine<T> : TimeAxisLineChartLine<T> where T : TimeAxisLineChartPoint
    {
        private readonly List<PointMarkerWrapper> pointMarkers = new List<PointMarkerWrapper>();

        public TimeAxisLineChartScatterLine(string name) : base(name, new ObservableDataSource<T>())
        {
        }

        public List<PointMarkerWrapper> PointMarkers
        {
            get { return pointMarkers; }
        }
    }

    /// <summary>
    /// A straight line through one point, across the chart, with a text.
    /// </summary>
    public class TimeAxisLineChartMarkLine<T> : TimeAxisLineChartLine where T : TimeAxisLineChartPoint
    {
        public TimeAxisLineChartMarkLine(string name, T markPoint, Orientation orientation, Pen pen, string markText) : base(name)
        {
            MarkPoint = markPoint;
            Orientation = orientation;
            Pen = pen;
            MarkText = markText;
        }

        public T MarkPoint { get; private set; }

        public Orientation Orientation { get; private set; }

        public Pen Pen { get; private set; }

        public string MarkText { get; private set; }

        public Vector MarkTextLocationShift { get; set; }
    }

    /// <summary>
    /// Lines keyed by name.
    /// </summary>
    public class TimeAxisLineChartLineCollection<T> : List<T> where T : TimeAxisLineChartLine
    {
        public int Remove(string name)
        {
            return RemoveAll(t => t.Name == name);
        }
    }
}
