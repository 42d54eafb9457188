// Stand-in for the chart's WPF point markers: they keep the look the code sets; drawing them is WPF's part and is not rebuilt.
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Selbera.DynamicDataDisplay.Controls.Lines.PointMarkers
{
    public abstract class PointMarkerWrapper
    {
    }

    public class CircleMarkerWrapper : PointMarkerWrapper
    {
        public double Radius { get; set; }

        public Pen BorderPen { get; set; }

        public Brush FillBrush { get; set; }
    }

    /// <summary>
    /// Draws a point's text beside it.
    /// </summary>
    public class TextMarkerWrapper : PointMarkerWrapper
    {
        public CultureInfo Culture { get; set; }

        public FlowDirection FlowDirection { get; set; }

        public Typeface Typeface { get; set; }

        public double FontSize { get; set; }

        public Brush Foreground { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public Thickness Margin { get; set; }
    }
}
