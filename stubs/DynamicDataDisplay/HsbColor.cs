// Stand-in for D3's Microsoft.Research.DynamicDataDisplay.HsbColor (hue in degrees, saturation and brightness 0..1).
namespace Microsoft.Research.DynamicDataDisplay
{
    public struct HsbColor
    {
        private readonly double hue;
        private readonly double saturation;
        private readonly double brightness;

        public HsbColor(double hue, double saturation, double brightness)
        {
            this.hue = hue;
            this.saturation = saturation;
            this.brightness = brightness;
        }

        public System.Windows.Media.Color ToArgbColor()
        {
            double h = ((hue % 360) + 360) % 360 / 60;
            double c = brightness * saturation;
            double x = c * (1 - System.Math.Abs(h % 2 - 1));
            double m = brightness - c;
            double r = 0, g = 0, b = 0;
            switch ((int)h)
            {
                case 0: r = c; g = x; break;
                case 1: r = x; g = c; break;
                case 2: g = c; b = x; break;
                case 3: g = x; b = c; break;
                case 4: r = x; b = c; break;
                default: r = c; b = x; break;
            }
            return System.Windows.Media.Color.FromRgb((byte)((r + m) * 255), (byte)((g + m) * 255), (byte)((b + m) * 255));
        }
    }
}
