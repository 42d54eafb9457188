using System;

namespace Selbera.DynamicDataDisplay.Controls.Points
{
    /// <summary>
    /// A point of a time-axis line chart: the time it was taken, its offset from the chart's start and its value.
    /// Holds no WPF type, so the data pickers can keep their points in it without WPF.
    /// </summary>
    public class TimeAxisLineChartPoint
    {
        public DateTime TimeAt { get; set; }

        public TimeSpan TimeLong { get; set; }

        public double YValue { get; set; }
    }

    /// <summary>
    /// A chart point that carries a label.
    /// </summary>
    public class TimeAxisLineChartTextPoint : TimeAxisLineChartPoint
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// The colour of a named chart line.
    /// </summary>
    public class LineColor
    {
        public string Name { get; set; }

        public int R { get; set; }

        public int G { get; set; }

        public int B { get; set; }
    }
}
