// Run-time stand-in for WPF's PresentationCore media types (colours, brushes, pens, effects, animation timelines;
// WPF is a renderer that Mono lacks): they keep their values; nothing is drawn or animated.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Media
{
    public struct Color
    {
        private byte a, r, g, b;

        public byte A { get { return a; } }
        public byte R { get { return r; } }
        public byte G { get { return g; } }
        public byte B { get { return b; } }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { a = a, r = r, g = g, b = b };
        }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }

        public bool Equals(Color color)
        {
            return a == color.a && r == color.r && g == color.g && b == color.b;
        }

        /// <summary>#AARRGGBB, the form ColorConverter reads back.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", a, r, g, b);
        }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromRgb(0x00, 0x00, 0x00); } }
        public static Color Blue { get { return Color.FromRgb(0x00, 0x00, 0xFF); } }
        public static Color Green { get { return Color.FromRgb(0x00, 0x80, 0x00); } }
        public static Color Navy { get { return Color.FromRgb(0x00, 0x00, 0x80); } }
        public static Color Orange { get { return Color.FromRgb(0xFF, 0xA5, 0x00); } }
        public static Color Pink { get { return Color.FromRgb(0xFF, 0xC0, 0xCB); } }
        public static Color Red { get { return Color.FromRgb(0xFF, 0x00, 0x00); } }
        public static Color Transparent { get { return Color.FromArgb(0x00, 0xFF, 0xFF, 0xFF); } }
        public static Color Yellow { get { return Color.FromRgb(0xFF, 0xFF, 0x00); } }
    }

    public sealed class ColorConverter
    {
        /// <summary>Reads #RRGGBB, #AARRGGBB or the name of one of the Colors.</summary>
        public static object ConvertFromString(string value)
        {
            if (value == null)
                return null;
            string s = value.Trim();
            // #RGB and #ARGB, which WPF also reads, fail this length test and end in
            // FormatException here.
            if (s.StartsWith("#") && (s.Length == 7 || s.Length == 9))
            {
                uint argb = uint.Parse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                if (s.Length == 7)
                    argb |= 0xFF000000;
                return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            }
            // Only the nine names of Colors resolve here; WPF knows every named colour, so any
            // other name throws FormatException in this stub.
            PropertyInfo named = typeof(Colors).GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (named != null)
                return named.GetValue(null, null);
            throw new FormatException("Token is not valid: " + value);
        }
    }

    public abstract class Brush
    {
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString()
        {
            return Color.ToString();
        }
    }

    public static class Brushes
    {
        /// <summary>
        /// WPF's Brushes are frozen and throw when changed; these shared instances take a new
        /// Color, and the change reaches every user.
        /// </summary>
        private static readonly SolidColorBrush darkGray = new SolidColorBrush(Color.FromRgb(0xA9, 0xA9, 0xA9));
        private static readonly SolidColorBrush green = new SolidColorBrush(Colors.Green);
        private static readonly SolidColorBrush white = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));

        public static SolidColorBrush DarkGray { get { return darkGray; } }
        public static SolidColorBrush Green { get { return green; } }
        public static SolidColorBrush White { get { return white; } }
    }

    public sealed class DashStyle
    {
        private readonly List<double> dashes;
        private readonly double offset;

        public DashStyle(IEnumerable<double> dashes, double offset)
        {
            this.dashes = new List<double>(dashes);
            this.offset = offset;
        }
    }

    public sealed class Pen
    {
        public Pen()
        {
            Thickness = 1.0;
        }

        public Pen(Brush brush, double thickness)
        {
            Brush = brush;
            Thickness = thickness;
        }

        public Brush Brush { get; set; }

        public double Thickness { get; set; }

        public DashStyle DashStyle { get; set; }
    }

    public class Typeface
    {
        private readonly string familyName;

        public Typeface(string typefaceName)
        {
            familyName = typefaceName;
        }
    }

    public struct PixelFormat
    {
        private readonly int bitsPerPixel;

        internal PixelFormat(int bitsPerPixel)
        {
            this.bitsPerPixel = bitsPerPixel;
        }

        public int BitsPerPixel { get { return bitsPerPixel; } }
    }

    public static class PixelFormats
    {
        public static PixelFormat Pbgra32 { get { return new PixelFormat(32); } }
    }
}

namespace System.Windows.Media.Effects
{
    public sealed class DropShadowBitmapEffect
    {
        public double ShadowDepth { get; set; }

        public double Softness { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public enum FillBehavior { HoldEnd = 0, Stop = 1 }

    public abstract class Timeline
    {
        public bool AutoReverse { get; set; }

        public TimeSpan? BeginTime { get; set; }

        public FillBehavior FillBehavior { get; set; }
    }

    public abstract class ObjectKeyFrame
    {
        protected ObjectKeyFrame(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    public class DiscreteObjectKeyFrame : ObjectKeyFrame
    {
        public DiscreteObjectKeyFrame(object value) : base(value)
        {
        }
    }

    public class ObjectKeyFrameCollection
    {
        private readonly List<ObjectKeyFrame> frames = new List<ObjectKeyFrame>();

        public int Add(ObjectKeyFrame keyFrame)
        {
            frames.Add(keyFrame);
            return frames.Count - 1;
        }
    }

    public class ObjectAnimationUsingKeyFrames : Timeline
    {
        private readonly ObjectKeyFrameCollection keyFrames = new ObjectKeyFrameCollection();

        public ObjectKeyFrameCollection KeyFrames { get { return keyFrames; } }
    }
}
