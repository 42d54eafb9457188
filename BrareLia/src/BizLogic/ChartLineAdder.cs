/*
 * Bundles what one chart line needs: an observable source of TimeAxisLineChartPoint values that a
 * chart can follow as points are added, the unit label, and the line's LineColor.
 */
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.Forms;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// 就是专为LogII和 图表绘制数据相互交流而设计的
    /// </summary>
    public class ChartLineAdder
    {
        /// <summary>
        /// 图表相关结构的数据集合
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> SourcePressure { get; set; }
        /// <summary>
        /// 图表显示的单位
        /// </summary>
        public string Unit { get; set; }
        public LineColor LineColor { get; set; }
    }
}
