// Replacement for the ConstKit chart control (ConstKit.Windows.Drawing.Chart): named lines of (x, y) points drawn with
// GDI+ on a grid; the origin pixel (Palette.OriginLocation) shows XOriginValue/YOriginValue and one grid cell spans
// XScale/YScale. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace ConstKit.Windows.Drawing
{
    public enum Language
    {
        En = 0,
        en_us = 0,
        中文 = 1,
        zh_cn = 1,
        ZH_CN = 1,
    }

    public enum LineMarkingStyle { Null, Circle, Rectangle, SolidCircle, SolidRectangle }

    public class Palette
    {
        public Point OriginLocation { get; set; }
    }

    public class Line
    {
        public Pen Pen { get; set; } = new Pen(Color.Blue, 1f);

        public Font Font { get; set; }

        public LineMarkingStyle MarkStyle { get; set; }

        public bool Visible { get; set; } = true;

        public bool ShowName { get; set; }

        public bool ShowPointCoordinate { get; set; }

        public List<PointF> Points { get; } = new List<PointF>();

        public PointF EndPoint
        {
            get { return Points.LastOrDefault(); }
        }
    }

    public class Chart : UserControl
    {
        private const int Margin = 40;

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Reset();
        }

        public Dictionary<string, Line> Lines { get; } = new Dictionary<string, Line>();

        public Palette Palette { get; } = new Palette();

        public bool AutoTraceLineTimerEnabled { get; set; }
        public int AutoTraceLineTimerInterval { get; set; }
        public Color AxisColor { get; set; } = Color.Black;
        public Font AxisFont { get; set; } = SystemFonts.DefaultFont;
        public float AxisWidth { get; set; } = 1f;
        public Font CaptionFont { get; set; } = SystemFonts.DefaultFont;
        public CompositingMode CompositingMode { get; set; }
        public CompositingQuality CompositingQuality { get; set; }
        public int GridCellHeight { get; set; } = 30;
        public int GridCellWidth { get; set; } = 30;
        public Color GridLineColor { get; set; } = Color.Gainsboro;
        public bool GridLineVisible { get; set; } = true;
        public float GridLineWidth { get; set; } = 1f;
        public bool ImportButtonVisible { get; set; }
        public InterpolationMode InterpolationMode { get; set; }
        public Language Language { get; set; }
        public bool MapEnabled { get; set; }
        public Size MapSize { get; set; }
        public bool MapVisible { get; set; }
        public bool MouseCrossLineVisible { get; set; }
        public int PaletteMovingSpeed { get; set; }
        public PixelOffsetMode PixelOffsetMode { get; set; }
        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.AntiAlias;
        public TextRenderingHint TextRenderingHint { get; set; }
        public string XCaption { get; set; }
        public bool XCoordinateDirectionVertical { get; set; }
        public int XDecimalPalces { get; set; } = 2;
        public double XOriginValue { get; set; }
        public double XScale { get; set; } = 1;
        public int XZoomScale { get; set; }
        public string YCaption { get; set; }
        public int YDecimalPalces { get; set; } = 2;
        public double YOriginValue { get; set; }
        public double YScale { get; set; } = 1;
        public int YZoomScale { get; set; }

        public void AppendPoints(string lineName, float x, float y)
        {
            AppendPoints(lineName, x, y, null);
        }

        /// <summary>
        /// Adds a point to the named line, making the line on its first point. The text is the point's tool tip,
        /// which this replacement does not show.
        /// </summary>
        public void AppendPoints(string lineName, float x, float y, string text)
        {
            Line line;
            if (!Lines.TryGetValue(lineName, out line))
            {
                line = new Line();
                Lines.Add(lineName, line);
            }
            line.Points.Add(new PointF(x, y));
            Invalidate();
        }

        /// <summary>
        /// Puts the origin back at the lower left corner, showing (0, 0).
        /// </summary>
        public void Reset()
        {
            Palette.OriginLocation = new Point(Margin, Math.Max(Margin, Height - Margin));
            XOriginValue = 0;
            YOriginValue = 0;
            Invalidate();
        }

        /// <summary>
        /// Fits every point of every line into the control.
        /// </summary>
        public void FullScreen()
        {
            List<PointF> all = Lines.Values.SelectMany(l => l.Points).ToList();
            if (all.Count == 0) return;
            double cellsX = Math.Max(1.0, (Width - 2 * Margin) / (double)GridCellWidth);
            double cellsY = Math.Max(1.0, (Height - 2 * Margin) / (double)GridCellHeight);
            Palette.OriginLocation = new Point(Margin, Math.Max(Margin, Height - Margin));
            XOriginValue = all.Min(p => p.X);
            YOriginValue = all.Min(p => p.Y);
            XScale = Math.Max(all.Max(p => p.X) - XOriginValue, 1e-6) / cellsX;
            YScale = Math.Max(all.Max(p => p.Y) - YOriginValue, 1e-6) / cellsY;
            Invalidate();
        }

        /// <summary>
        /// Moves the view so the named line's last point shows at the right of the control.
        /// </summary>
        public void AutoTraceLine(string lineName)
        {
            Line line;
            if (!Lines.TryGetValue(lineName, out line) || line.Points.Count == 0) return;
            PointF end = line.EndPoint;
            double visibleX = (Width - Margin - Palette.OriginLocation.X) / (double)GridCellWidth * XScale;
            if (end.X > XOriginValue + visibleX) XOriginValue = end.X - visibleX;
            Invalidate();
        }

        public Bitmap SnapShot()
        {
            var bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            return bitmap;
        }

        /// <summary>
        /// The layout of ConstKit's chart files is not known here.
        /// </summary>
        public void LoadChart(string fileName)
        {
            throw new NotSupportedException("Chart files can't be read: " + fileName);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode;
            g.Clear(BackColor);
            Point o = Palette.OriginLocation;
            if (GridLineVisible)
            {
                using (var grid = new Pen(GridLineColor, GridLineWidth))
                {
                    for (int x = o.X; x < Width; x += GridCellWidth) g.DrawLine(grid, x, 0, x, o.Y);
                    for (int y = o.Y; y > 0; y -= GridCellHeight) g.DrawLine(grid, o.X, y, Width, y);
                }
            }
            using (var axis = new Pen(AxisColor, AxisWidth))
            {
                g.DrawLine(axis, o.X, o.Y, Width, o.Y);
                g.DrawLine(axis, o.X, 0, o.X, o.Y);
            }
            using (var text = new SolidBrush(AxisColor))
            {
                g.DrawString(Math.Round(XOriginValue, XDecimalPalces) + "  " + XCaption, AxisFont, text, o.X, o.Y + 4);
                g.DrawString(YCaption + "  " + Math.Round(YOriginValue, YDecimalPalces), AxisFont, text, 2, 2);
            }
            foreach (KeyValuePair<string, Line> pair in Lines)
            {
                Line line = pair.Value;
                if (!line.Visible || line.Points.Count == 0) continue;
                PointF[] pixels = line.Points.Select(p => new PointF(
                    (float)(o.X + (p.X - XOriginValue) / XScale * GridCellWidth),
                    (float)(o.Y - (p.Y - YOriginValue) / YScale * GridCellHeight))).ToArray();
                if (pixels.Length > 1) g.DrawLines(line.Pen, pixels);
                if (line.MarkStyle != LineMarkingStyle.Null)
                {
                    using (var mark = new SolidBrush(line.Pen.Color))
                        foreach (PointF p in pixels)
                        {
                            var r = new RectangleF(p.X - 3, p.Y - 3, 6, 6);
                            switch (line.MarkStyle)
                            {
                                case LineMarkingStyle.Circle: g.DrawEllipse(line.Pen, r); break;
                                case LineMarkingStyle.Rectangle: g.DrawRectangle(line.Pen, r.X, r.Y, r.Width, r.Height); break;
                                case LineMarkingStyle.SolidCircle: g.FillEllipse(mark, r); break;
                                default: g.FillRectangle(mark, r); break;
                            }
                        }
                }
                if (line.ShowName)
                    g.DrawString(pair.Key, line.Font ?? Font, Brushes.Black, pixels[pixels.Length - 1]);
                if (line.ShowPointCoordinate)
                    foreach (var (p, px) in line.Points.Zip(pixels, (p, px) => (p, px)))
                        g.DrawString("(" + Math.Round(p.X, XDecimalPalces) + ", " + Math.Round(p.Y, YDecimalPalces) + ")", line.Font ?? Font, Brushes.Gray, px);
            }
        }
    }
}
