// Compile-only stand-ins for D3's axis types (Microsoft.Research.DynamicDataDisplay.Charts): NumericAxis, HorizontalAxis,
// HorizontalTimeSpanAxis, NumericLabelProviderBase and ITicksInfo<T>. Only the members the code calls.
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    public interface ITicksInfo<T>
    {
        T[] Ticks { get; }
    }

    public abstract class NumericLabelProviderBase
    {
        public abstract UIElement[] CreateLabels(ITicksInfo<double> ticksInfo);
    }

    public class NumericAxis
    {
        public string Name { get; set; }

        public NumericLabelProviderBase LabelProvider { get; set; }
    }

    public class HorizontalAxis : NumericAxis
    {
    }

    public class HorizontalTimeSpanAxis
    {
    }
}
