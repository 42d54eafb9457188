using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;

namespace BrareLia.Module
{
    /// <summary>
    /// A chart line whose channel changed unit, so it must move to the chart of the new unit.
    /// </summary>
    public class ChartUnitChangedHandle
    {
        public ushort SourceUnit { get; private set; }
        public ushort TargetUnit { get; private set; }
        public TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> Line { get; private set; }

        public ChartUnitChangedHandle(ushort sourceUnit, ushort targetUnit, TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> line)
        {
            SourceUnit = sourceUnit;
            TargetUnit = targetUnit;
            Line = line;
        }

        /// <summary>
        /// The line to add to the target chart: the same line, moved.
        /// </summary>
        public TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> GetTargetLine()
        {
            return Line;
        }
    }
}
