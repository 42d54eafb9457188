// Replacement for MS Chart's chart elements (System.Windows.Forms.DataVisualization.Charting): ChartArea, Axis, Grid,
// TickMark, Series, DataPoint, Title and their collections. Only the members the program calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Grid
    {
        public double Interval { get; set; }

        public Color LineColor { get; set; } = Color.Black;

        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public class TickMark
    {
        public Color LineColor { get; set; } = Color.Black;
    }

    public class Axis
    {
        /// <summary>
        /// NaN (the default) lets the range follow the data.
        /// </summary>
        public double Minimum { get; set; } = double.NaN;

        public double Maximum { get; set; } = double.NaN;

        public double Interval { get; set; }

        public DateTimeIntervalType IntervalType { get; set; }

        public Grid MajorGrid { get; } = new Grid();

        public TickMark MajorTickMark { get; } = new TickMark();

        public Color LineColor { get; set; } = Color.Black;

        public bool IsLabelAutoFit { get; set; } = true;

        public TextOrientation TextOrientation { get; set; }

        public Font TitleFont { get; set; }

        public Color TitleForeColor { get; set; } = Color.Black;
    }

    public class ChartArea
    {
        public string Name { get; set; }

        public Axis AxisX { get; } = new Axis();

        public Axis AxisY { get; } = new Axis();

        public Axis AxisX2 { get; } = new Axis();

        public Color ShadowColor { get; set; }
    }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        /// <summary>
        /// The y values as text, separated by commas.
        /// </summary>
        public DataPoint(double xValue, string yValues)
        {
            XValue = xValue;
            YValues = yValues.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        public double XValue { get; set; }

        public double[] YValues { get; set; }

        public object Tag { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>
        /// In this stub AddXY returns the new point, while MS Chart's AddXY returns the point's
        /// index in the collection.
        /// </summary>
        public DataPoint AddXY(double xValue, double yValue)
        {
            var point = new DataPoint(xValue, yValue);
            Add(point);
            return point;
        }
    }

    public class Series
    {
        public Series()
        {
        }

        public Series(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;

        public int BorderWidth { get; set; } = 1;

        public string ChartArea { get; set; }

        public string Legend { get; set; }

        public Color Color { get; set; }

        public ChartValueType XValueType { get; set; }

        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class Title
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public Font Font { get; set; }
    }

    /// <summary>
    /// Chart elements found by index or by name.
    /// </summary>
    public class NamedCollection<T> : Collection<T>
    {
        private readonly Func<T, string> nameOf;

        public NamedCollection(Func<T, string> nameOf)
        {
            this.nameOf = nameOf;
        }

        public T this[string name]
        {
            get
            {
                T item = FindByName(name);
                if (item == null) throw new ArgumentException("No chart element named " + name);
                return item;
            }
        }

        public T FindByName(string name)
        {
            return this.FirstOrDefault(t => nameOf(t) == name);
        }
    }
}
