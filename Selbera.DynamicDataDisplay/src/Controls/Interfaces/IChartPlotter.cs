namespace Selbera.DynamicDataDisplay.Controls.Interfaces
{
    public interface IChartPlotter
    {
    }

    /// <summary>
    /// An element that attaches itself to a chart plotter.
    /// </summary>
    public interface IChartPlotterElement
    {
        IChartPlotter ChartPlotter { get; }

        void OnChartPlotterAttached(IChartPlotter chartPlotter);

        void OnChartPlotterDetaching(IChartPlotter chartPlotter);
    }
}
