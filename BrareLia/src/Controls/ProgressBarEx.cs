using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrareLia.Controls
{
    public enum ProgressType
    {
        Smooth
    }

    public enum GlossStyle
    {
        Top,
        Bottom,
        Both
    }

    /// <summary>
    /// Lays a gloss over a box: from AlphaHigh at the top edge fading to AlphaLow at the middle (Top), a taper of
    /// TaperHeight rising from AlphaLow to AlphaHigh at the bottom edge (Bottom), or both. A Successor paints after it.
    /// </summary>
    public class RoundGlossPainter : Component
    {
        public Color Color { get; set; } = Color.White;
        public int AlphaHigh { get; set; } = 240;
        public int AlphaLow { get; set; }
        public GlossStyle Style { get; set; }
        public int TaperHeight { get; set; } = 4;
        public RoundGlossPainter Successor { get; set; }

        public void PaintGloss(Graphics g, Rectangle box)
        {
            if (box.Width > 0 && box.Height > 1)
            {
                Color high = Color.FromArgb(AlphaHigh, Color), low = Color.FromArgb(AlphaLow, Color);
                if (Style != GlossStyle.Bottom)
                {
                    Rectangle top = new Rectangle(box.X, box.Y, box.Width, box.Height / 2);
                    using (Brush brush = new LinearGradientBrush(new Rectangle(top.X, top.Y - 1, top.Width, top.Height + 2), high, low, 90f))
                        g.FillRectangle(brush, top);
                }
                if (Style != GlossStyle.Top && TaperHeight > 0)
                {
                    Rectangle bottom = new Rectangle(box.X, box.Bottom - Math.Min(TaperHeight, box.Height), box.Width, Math.Min(TaperHeight, box.Height));
                    using (Brush brush = new LinearGradientBrush(new Rectangle(bottom.X, bottom.Y - 1, bottom.Width, bottom.Height + 2), low, high, 90f))
                        g.FillRectangle(brush, bottom);
                }
            }
            if (Successor != null)
                Successor.PaintGloss(g, box);
        }
    }

    /// <summary>
    /// Draws a one-pixel border, with cut corners when RoundedCorners is set.
    /// </summary>
    public class PlainBorderPainter : Component
    {
        public enum PlainBorderStyle
        {
            Flat
        }

        public Color Color { get; set; } = SystemColors.ButtonShadow;
        public bool RoundedCorners { get; set; }
        public PlainBorderStyle Style { get; set; }

        public void PaintBorder(Graphics g, Rectangle box)
        {
            if (box.Width < 2 || box.Height < 2)
                return;
            using (Pen pen = new Pen(Color))
            {
                if (!RoundedCorners)
                {
                    g.DrawRectangle(pen, box.X, box.Y, box.Width - 1, box.Height - 1);
                    return;
                }
                int r = box.Right - 1, b = box.Bottom - 1;
                g.DrawLines(pen, new[] {
                    new Point(box.X + 1, box.Y), new Point(r - 1, box.Y), new Point(r, box.Y + 1), new Point(r, b - 1),
                    new Point(r - 1, b), new Point(box.X + 1, b), new Point(box.X, b - 1), new Point(box.X, box.Y + 1), new Point(box.X + 1, box.Y) });
            }
        }
    }

    public class PlainBackgroundPainter : Component
    {
        public Color Color { get; set; } = SystemColors.Control;
        public RoundGlossPainter GlossPainter { get; set; }

        public void PaintBackground(Graphics g, Rectangle box)
        {
            using (Brush brush = new SolidBrush(Color))
                g.FillRectangle(brush, box);
            if (GlossPainter != null)
                GlossPainter.PaintGloss(g, box);
        }
    }

    /// <summary>
    /// Fills the done part of the bar, glosses it, marks its right end with LeadingEdge and borders it.
    /// </summary>
    public class PlainProgressPainter : Component
    {
        public Color Color { get; set; } = SystemColors.Highlight;
        public RoundGlossPainter GlossPainter { get; set; }
        public Color LeadingEdge { get; set; } = Color.Transparent;
        public PlainBorderPainter ProgressBorderPainter { get; set; }

        public void PaintProgress(Graphics g, Rectangle box)
        {
            if (box.Width <= 0 || box.Height <= 0)
                return;
            using (Brush brush = new SolidBrush(Color))
                g.FillRectangle(brush, box);
            if (GlossPainter != null)
                GlossPainter.PaintGloss(g, box);
            if (LeadingEdge.A > 0)
                using (Pen pen = new Pen(LeadingEdge))
                    g.DrawLine(pen, box.Right - 1, box.Y, box.Right - 1, box.Bottom - 1);
            if (ProgressBorderPainter != null)
                ProgressBorderPainter.PaintBorder(g, box);
        }
    }

    /// <summary>
    /// A progress bar drawn by its painters. Value always stays within Minimum..Maximum: a value outside is
    /// clamped, and moving a bound past the value moves the value with it.
    /// </summary>
    public class ProgressBarEx : Control
    {
        private int minimum, maximum = 100, value;
        private bool showPercentage;
        private int progressPadding;

        public ProgressBarEx()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public int Minimum
        {
            get { return minimum; }
            set
            {
                minimum = value;
                if (maximum < minimum)
                    maximum = minimum;
                Value = this.value;
            }
        }

        public int Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                if (minimum > maximum)
                    minimum = maximum;
                Value = this.value;
            }
        }

        public int Value
        {
            get { return value; }
            set
            {
                this.value = Math.Max(minimum, Math.Min(maximum, value));
                Invalidate();
            }
        }

        public ProgressType ProgressType { get; set; }
        public bool ShowPercentage { get { return showPercentage; } set { showPercentage = value; Invalidate(); } }
        public int ProgressPadding { get { return progressPadding; } set { progressPadding = value; Invalidate(); } }
        // Settings of the marquee kinds of bar; the program only shows Smooth bars.
        public int MarqueePercentage { get; set; }
        public int MarqueeSpeed { get; set; }
        public int MarqueeStep { get; set; }

        public PlainBackgroundPainter BackgroundPainter { get; set; }
        public PlainBorderPainter BorderPainter { get; set; }
        public PlainProgressPainter ProgressPainter { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle box = ClientRectangle;
            if (BackgroundPainter != null)
                BackgroundPainter.PaintBackground(g, box);
            else
                using (Brush brush = new SolidBrush(BackColor))
                    g.FillRectangle(brush, box);

            Rectangle inner = Rectangle.Inflate(box, -(progressPadding + 1), -(progressPadding + 1));
            if (maximum > minimum && inner.Width > 0)
            {
                Rectangle done = new Rectangle(inner.X, inner.Y, (int)((long)inner.Width * (value - minimum) / (maximum - minimum)), inner.Height);
                if (ProgressPainter != null)
                    ProgressPainter.PaintProgress(g, done);
                else
                    g.FillRectangle(SystemBrushes.Highlight, done);
            }
            if (showPercentage)
            {
                int percent = maximum > minimum ? (int)((long)(value - minimum) * 100 / (maximum - minimum)) : 0;
                TextRenderer.DrawText(g, percent + "%", Font, box, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            if (BorderPainter != null)
                BorderPainter.PaintBorder(g, box);
            else
                ControlPaint.DrawBorder(g, box, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }
    }
}
