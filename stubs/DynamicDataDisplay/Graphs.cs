// Compile-only stand-ins for D3's WPF plotter and line graph (Microsoft.Research.DynamicDataDisplay.Plotter, LineGraph).
// WPF does not run under Mono; these only carry the members the code calls.
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay
{
    public class Plotter : ContentControl
    {
        private readonly Grid centralGrid = new Grid();

        public Grid CentralGrid
        {
            get { return centralGrid; }
        }
    }

    public class Description
    {
        public Description(string brief)
        {
            Brief = brief;
        }

        public string Brief { get; private set; }
    }

    public class LineGraph
    {
        public Pen LinePen { get; set; }

        public Brush Stroke
        {
            get { return LinePen == null ? null : LinePen.Brush; }
        }

        public Description Description { get; set; }
    }
}
