using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;
using Xunit;

namespace Program.Tests
{
    public class ChartTests
    {
        [Fact]
        public void AppendedPointsReachTheLinesDataSource()
        {
            // As the leak marks are added: the labelled point goes to the scatter line through AppendPoints.
            var line = new TimeAxisLineChartScatterLine<TimeAxisLineChartTextPoint>("Above");
            var mark = new TimeAxisLineChartTextPoint { YValue = 101.3, Text = "Start1" };
            line.AppendPoints(new List<TimeAxisLineChartTextPoint> { mark });

            Assert.Same(mark, Assert.Single(line.DataSource.Collection));
            Assert.Same(mark, line.LastPoint);
        }

        [Fact]
        public void ChartDrawsTheSeriesWhereItsPointsAre()
        {
            using (var chart = new Chart { Width = 300, Height = 200 })
            using (var bitmap = new Bitmap(300, 200))
            {
                var area = new ChartArea { Name = "ChartArea1" };
                area.AxisX.Minimum = 0;
                area.AxisX.Maximum = 10;
                area.AxisY.Minimum = 0;
                area.AxisY.Maximum = 10;
                chart.ChartAreas.Add(area);
                var series = new Series { Name = "Pressure", ChartArea = "ChartArea1", Color = Color.Red, BorderWidth = 3 };
                series.Points.Add(new DataPoint(0, 5));
                series.Points.Add(new DataPoint(10, 5));
                chart.Series.Add(series);

                chart.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 200));

                // The plot spans x 60..280 and y 14..170, so y = 5 is row 92.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(170, 92).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(170, 40).ToArgb());
            }
        }
    }
}
