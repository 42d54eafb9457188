// Replacement for MS Chart's enums (System.Windows.Forms.DataVisualization.Charting), with the values the program names.
namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartDashStyle { NotSet, Dash, DashDot, Solid }

    public enum ChartColorPalette { None }

    public enum SeriesChartType { Line, Spline }

    public enum ChartValueType { Auto, Double }

    public enum DateTimeIntervalType { Auto, Number }

    public enum TextOrientation { Auto, Horizontal }
}
