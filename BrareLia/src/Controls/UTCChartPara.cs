/*
 * Holds the drawing state of one channel: its data item, a Windows Forms chart series, an
 * observable time-axis data source, and the line width and color for the time-axis plot.
 */
using Selbera.Domain;
using Selbera.DynamicDataDisplay.Controls.Points;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Windows.Media;
using System.Windows.Forms.DataVisualization.Charting;
using BrareLia.BizLogic;

namespace BrareLia.Controls
{
    public class UTCChartPara
    {
        /// <summary>
        /// 存储每个Channel对应的数据
        /// </summary>
        public  UTCChannelItme   ChannelItem { get; set; }

        public Series SourceChart { get; set; }

        public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintChart { get; set; }

        /// <summary>
        /// Width and color are public fields with initial values, so every new instance starts at
        /// width 2 and red until a caller changes them.
        /// </summary>
        public int GaintChartLineWidth = 2;
        public   Color GaintChartLineColor = Colors.Red;
    }

}
