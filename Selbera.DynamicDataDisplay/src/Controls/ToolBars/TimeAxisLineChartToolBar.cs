// Stand-in for the chart's WPF tool bar: it keeps whether it is expanded.
namespace Selbera.DynamicDataDisplay.Controls.ToolBars
{
    public class TimeAxisLineChartToolBar
    {
        public bool IsToolBarExpanded { get; set; }
    }
}
