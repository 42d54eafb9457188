// Replacement for MS Chart's Chart control (System.Windows.Forms.DataVisualization.Charting.Chart): holds chart areas,
// series and titles and draws the series of the first chart area with GDI+ (lines or splines), with its axes and grid.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class BorderSkin
    {
        public Color PageColor { get; set; } = Color.White;
    }

    public class Chart : Control, System.ComponentModel.ISupportInitialize
    {
        private static readonly Color[] DefaultColors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown };

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public NamedCollection<ChartArea> ChartAreas { get; } = new NamedCollection<ChartArea>(a => a.Name);

        public NamedCollection<Series> Series { get; } = new NamedCollection<Series>(s => s.Name);

        public NamedCollection<Title> Titles { get; } = new NamedCollection<Title>(t => t.Name);

        public ChartColorPalette Palette { get; set; }

        public Color BackSecondaryColor { get; set; }

        public Color BorderlineColor { get; set; }

        public ChartDashStyle BorderlineDashStyle { get; set; }

        public int BorderlineWidth { get; set; } = 1;

        public BorderSkin BorderSkin { get; } = new BorderSkin();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(BackColor);

            int top = 4;
            foreach (Title title in Titles)
            {
                Font font = title.Font ?? Font;
                SizeF size = g.MeasureString(title.Text ?? "", font);
                g.DrawString(title.Text ?? "", font, Brushes.Black, (Width - size.Width) / 2, top);
                top += (int)size.Height + 2;
            }

            if (BorderlineDashStyle != ChartDashStyle.NotSet && BorderlineColor != Color.Empty)
            {
                using (var border = new Pen(BorderlineColor, BorderlineWidth))
                    g.DrawRectangle(border, 0, 0, Width - 1, Height - 1);
            }

            // Only the first chart area is drawn, unlike MS Chart, which draws every chart area.
            ChartArea area = ChartAreas.FirstOrDefault();
            if (area == null) return;
            List<Series> series = Series.Where(s => s.ChartArea == null || s.ChartArea == area.Name).ToList();
            List<DataPoint> points = series.SelectMany(s => s.Points).ToList();

            double xMin = Range(area.AxisX.Minimum, points.Select(p => p.XValue), true);
            double xMax = Range(area.AxisX.Maximum, points.Select(p => p.XValue), false);
            double yMin = Range(area.AxisY.Minimum, points.Select(p => p.YValues[0]), true);
            double yMax = Range(area.AxisY.Maximum, points.Select(p => p.YValues[0]), false);
            if (xMax <= xMin) xMax = xMin + 1;
            if (yMax <= yMin) { yMin -= 1; yMax += 1; }

            var plot = new Rectangle(60, top + 10, Width - 80, Height - top - 40);
            if (plot.Width <= 0 || plot.Height <= 0) return;
            Func<DataPoint, PointF> toPixel = p => new PointF(
                (float)(plot.Left + (p.XValue - xMin) / (xMax - xMin) * plot.Width),
                (float)(plot.Bottom - (p.YValues[0] - yMin) / (yMax - yMin) * plot.Height));

            using (var gridPen = new Pen(area.AxisY.MajorGrid.LineColor) { DashStyle = ToDashStyle(area.AxisY.MajorGrid.LineDashStyle) })
            {
                // There are always four fixed bands here, and the Interval of the axis and of the
                // grid is ignored, unlike MS Chart, which spaces its lines by them.
                for (int i = 0; i <= 4; i++)
                {
                    float y = plot.Bottom - plot.Height * i / 4f;
                    g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
                    g.DrawString((yMin + (yMax - yMin) * i / 4).ToString("G4"), Font, Brushes.Black, 2, y - Font.Height / 2);
                }
            }
            g.DrawString(xMin.ToString("G4"), Font, Brushes.Black, plot.Left, plot.Bottom + 4);
            string last = xMax.ToString("G4");
            g.DrawString(last, Font, Brushes.Black, plot.Right - g.MeasureString(last, Font).Width, plot.Bottom + 4);
            using (var xAxis = new Pen(area.AxisX.LineColor))
                g.DrawLine(xAxis, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            using (var yAxis = new Pen(area.AxisY.LineColor))
                g.DrawLine(yAxis, plot.Left, plot.Top, plot.Left, plot.Bottom);

            g.SetClip(plot);
            for (int i = 0; i < series.Count; i++)
            {
                Series s = series[i];
                PointF[] pixels = s.Points.Select(toPixel).ToArray();
                // The Palette property is ignored. A series with no color takes from this fixed
                // list, unlike MS Chart, which picks from the palette that is set.
                Color color = s.Color.IsEmpty ? DefaultColors[i % DefaultColors.Length] : s.Color;
                using (var pen = new Pen(color, Math.Max(1, s.BorderWidth)))
                using (var brush = new SolidBrush(color))
                {
                    if (pixels.Length == 1)
                    {
                        foreach (PointF p in pixels) g.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                    }
                    else if (pixels.Length > 1)
                    {
                        if (s.ChartType == SeriesChartType.Spline) g.DrawCurve(pen, pixels, 0.5f);
                        else g.DrawLines(pen, pixels);
                    }
                }
            }
            g.ResetClip();
        }

        private static double Range(double set, IEnumerable<double> values, bool min)
        {
            if (!double.IsNaN(set)) return set;
            List<double> finite = values.Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).ToList();
            if (finite.Count == 0) return min ? 0 : 1;
            return min ? finite.Min() : finite.Max();
        }

        private static DashStyle ToDashStyle(ChartDashStyle style)
        {
            switch (style)
            {
                case ChartDashStyle.Dash: return DashStyle.Dash;
                case ChartDashStyle.DashDot: return DashStyle.DashDot;
                default: return DashStyle.Solid;
            }
        }
    }

    /// <summary>
    /// The chart the meters' designers place.
    /// </summary>
    public class MyChart : Chart
    {
    }
}
