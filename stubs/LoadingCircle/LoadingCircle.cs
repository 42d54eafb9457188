// Stand-in for the LoadingCircle busy indicator control, which no package registry serves. LogII's upload forms
// name it without a namespace of its own, beside BrareLia.Controls. It draws NumberSpoke spokes between the two
// radii around its centre and, while Active, turns the bright spoke every RotationSpeed milliseconds.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrareLia.Controls
{
    public class LoadingCircle : Control
    {
        private readonly Timer timer = new Timer();
        private int numberSpoke = 10;
        private int progress;

        public LoadingCircle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            Color = Color.DarkGray;
            InnerCircleRadius = 8;
            OuterCircleRadius = 10;
            SpokeThickness = 4;
            RotationSpeed = 80;
            timer.Tick += (s, e) =>
            {
                progress = (progress + 1) % numberSpoke;
                Invalidate();
            };
        }

        public Color Color { get; set; }
        public int InnerCircleRadius { get; set; }
        public int OuterCircleRadius { get; set; }
        public int SpokeThickness { get; set; }
        public int NumberSpoke { get { return numberSpoke; } set { numberSpoke = Math.Max(1, value); Invalidate(); } }
        public int RotationSpeed { get { return timer.Interval; } set { timer.Interval = Math.Max(1, value); } }

        public bool Active
        {
            get { return timer.Enabled; }
            set { timer.Enabled = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            PointF centre = new PointF(Width / 2f, Height / 2f);
            for (int i = 0; i < numberSpoke; i++)
            {
                double angle = 2 * Math.PI * i / numberSpoke;
                // The spoke at the current position is opaque; the ones behind it fade, and all are faint when idle.
                int age = (progress - i + numberSpoke) % numberSpoke;
                int alpha = Active ? 255 - age * 200 / numberSpoke : 60;
                using (Pen pen = new Pen(Color.FromArgb(alpha, Color), SpokeThickness) { StartCap = LineCap.Round, EndCap = LineCap.Round })
                {
                    e.Graphics.DrawLine(pen,
                        centre.X + (float)(Math.Cos(angle) * InnerCircleRadius), centre.Y + (float)(Math.Sin(angle) * InnerCircleRadius),
                        centre.X + (float)(Math.Cos(angle) * OuterCircleRadius), centre.Y + (float)(Math.Sin(angle) * OuterCircleRadius));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
