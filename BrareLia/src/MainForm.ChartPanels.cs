/*
 * Keeps the main chart area in step with the meter the user picks and adds leak start/end markers
 * to the charts of selected meters. Each meterControl_ChangeModuleToChangeGaintChart overload
 * shows one meter's ChartViewPanel in pnlChart, adding it the first time, and then brings the demo
 * label forward in some deploy versions. SetMarkLine picks the selected meters of five
 * single-meter types and marks both the pressure and the temperature chart through AddMarkLine and
 * AddLineToChart. AddLineToChart keeps start and end lines in numbered pairs: a start opens a
 * pair, an end closes it, and repeating either moves the open or last line instead of adding one.
 * Each mark line gets a text point that CreatLeakPoint builds from the chart's first data line and
 * AddLeakPoint places on a labelled scatter line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using Selbera.Comm.Devices.PCB;
using BrareLia.Controls;
using BrareLia.Module;
using BrareLia.Forms;
using BrareLia.Controls.VG.Multi;
using Selbera.Comm.Devices.TAU;
using Selbera.Comm.Devices.DPC2;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Windows.Threading;
using System.Windows.Media;
using System.ComponentModel.Design;
using Selbera.Comm.Devices.DPG2;
using Selbera.Comm.Devices.ATCU;
using Selbera.Comm.Devices.ATC;
using Selbera.Comm.Devices.PGC2;
using Selbera.Drivers.DriverInstaller;
using Selbera.Comm.Devices.DPCEX;
using Selbera.Comm.Devices.MPC2;
using Selbera.Comm.Devices.APC2;
using Selbera.Comm.Devices.PPI;
using BrareLia.Configuration;
using BrareLia.Registeration;
using ConstKit.Windows.Drawing;
using BrareLia.Controls;
using System.Windows.Media.Animation;
using System.Linq;
using System.Windows.Controls;

namespace BrareLia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Shows the chart panel owned by a UcMeterDDT in pnlChart, adding it on first use; the
        /// overloads below run the same steps for other meter types.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(UcMeterDDT meter)
        {
            bool found = false;
            // Looks for the meter's panel among the panels already hosted, so a meter that is
            // selected again reuses its panel instead of adding a second copy.
            foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ChartViewPanel))
                {
                    found = true;
                    // A reused panel is set back to Fill if its docking was changed, so it covers
                    // the whole chart area once it is on top.
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                    // Only the top panel is visible because every hosted panel fills the same
                    // area; BringToFront changes the z-order so this one covers the rest.
                    control.BringToFront();
                }
            }
            // First time this meter is shown: its panel is not in pnlChart yet.
            if (!found)
            {
                this.pnlChart.Controls.Add(meter.ChartViewPanel);
                meter.ChartViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;

                // Sets every hosted panel to Fill, not only the new one, so all panels stack on
                // the same bounds and switching needs only a BringToFront.
                foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
                {
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                }
                meter.ChartViewPanel.BringToFront();
            }
            // In the Official and TrialDemo deploy versions the demo label is brought forward
            // after the chart panel, so the panel change just made does not hide it.
            if (DeployVersion == DeployVersionEnum.Official || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// 切换模块，同时切换图形
        /// </summary>
        /// <param name="meter"></param>
        private void meterControl_ChangeModuleToChangeGaintChart(UcMeterDPC2 meter)
        {
            // Same steps as the UcMeterDDT overload: reuse or add the meter's panel, make it Fill,
            // bring it forward, then handle the demo label.
            bool found = false;
            foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ChartViewPanel))
                {
                    found = true;
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                    control.BringToFront();
                }
            }
            if (!found)
            {
                this.pnlChart.Controls.Add(meter.ChartViewPanel);
                meter.ChartViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;

                foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
                {
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                }
                meter.ChartViewPanel.BringToFront();
            }
            if (DeployVersion == DeployVersionEnum.Official || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// 切换模块，同时切换图形
        /// </summary>
        /// <param name="meter"></param>
        private void meterControl_ChangeModuleToChangeGaintChart(VirtualMultiUcMeter meter)
        {
            // Same steps as the UcMeterDDT overload, for a VirtualMultiUcMeter panel.
            bool found = false;
            foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ChartViewPanel))
                {
                    found = true;
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                    control.BringToFront();
                }
            }
            if (!found)
            {
                this.pnlChart.Controls.Add(meter.ChartViewPanel);
                meter.ChartViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;

                foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
                {
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                }
                meter.ChartViewPanel.BringToFront();
            }
            if (DeployVersion == DeployVersionEnum.Official || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// 切换模块，同时切换图形
        /// </summary>
        /// <param name="meter"></param>
        private void meterControl_ChangeModuleToChangeGaintChart(UcMeterPPI meter)
        {
            // Same steps as the UcMeterDDT overload, for a UcMeterPPI panel.
            bool found = false;
            foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ChartViewPanel))
                {
                    found = true;
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                    control.BringToFront();
                }
            }
            if (!found)
            {
                this.pnlChart.Controls.Add(meter.ChartViewPanel);
                meter.ChartViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;

                foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
                {
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                }
                meter.ChartViewPanel.BringToFront();
            }
            if (DeployVersion == DeployVersionEnum.Official || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// Shows the panel of a UcMeterDPCEX_PTR, with the same reuse-or-add, Fill, BringToFront
        /// and demo-label steps as the overloads above.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(UcMeterDPCEX_PTR meter)
        {
            bool found = false;
            foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ChartViewPanel))
                {
                    found = true;
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                    control.BringToFront();
                }
            }
            if (!found)
            {
                this.pnlChart.Controls.Add(meter.ChartViewPanel);
                meter.ChartViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;

                foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
                {
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                }
                meter.ChartViewPanel.BringToFront();
            }
            if (DeployVersion == DeployVersionEnum.Official || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }


        /// <summary>
        /// Shows the panel of a UcMeterDPCEX_PGC, with the same steps as the overloads above.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(UcMeterDPCEX_PGC meter)
        {
            bool found = false;
            foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ChartViewPanel))
                {
                    found = true;
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                    control.BringToFront();
                }
            }
            if (!found)
            {
                this.pnlChart.Controls.Add(meter.ChartViewPanel);
                meter.ChartViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;

                foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
                {
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                }
                meter.ChartViewPanel.BringToFront();
            }
            if (DeployVersion == DeployVersionEnum.Official || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// Shows the panel of a UcMeterDPCEX_DPC, with the same steps as the overloads above.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(UcMeterDPCEX_DPC meter)
        {
            bool found = false;
            foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ChartViewPanel))
                {
                    found = true;
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                    control.BringToFront();
                }
            }
            if (!found)
            {
                this.pnlChart.Controls.Add(meter.ChartViewPanel);
                meter.ChartViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;

                foreach (System.Windows.Forms.Control control in this.pnlChart.Controls)
                {
                    if (control.Dock != System.Windows.Forms.DockStyle.Fill)
                    {
                        control.Dock = System.Windows.Forms.DockStyle.Fill;
                    }
                }
                meter.ChartViewPanel.BringToFront();
            }
            if (DeployVersion == DeployVersionEnum.Official || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// Adds or moves a leak mark line named by name on every selected meter of a supported
        /// type; lineName picks the scatter line that holds the text markers, and height is the
        /// vertical offset of the line's label.
        /// </summary>
        private void SetMarkLine(string name, string lineName, int height = 0)
        {
            // Every control in meterPanel must be a UcMeterBase: otherwise the as-cast gives null
            // and reading Selected throws.
            foreach (var meter in this.meterPanel.Controls)
            {
                // Unselected meters are skipped, so only the charts the user picked get the mark.
                if ((meter as UcMeterBase).Selected)
                {
                    // Only UcMeterDPG, UcMeterDPGW, UcMeterPGC2, UcMeterDPSEX and UcMeterDPG2 are
                    // marked; selected meters of any other type are passed over with no effect.
                    if (meter is UcMeterDPG)
                    {
                        UcMeterDPG dpgMeter = meter as UcMeterDPG;
                        AddMarkLine(name, height, dpgMeter, lineName);
                    }
                    else if (meter is UcMeterDPGW)
                    {
                        UcMeterDPGW dpgwMeter = meter as UcMeterDPGW;
                        AddMarkLine(name, height, dpgwMeter, lineName);
                    }
                    else if (meter is UcMeterPGC2)
                    {
                        UcMeterPGC2 pgcMeter = meter as UcMeterPGC2;
                        AddMarkLine(name, height, pgcMeter, lineName);
                    }
                    else if (meter is UcMeterDPSEX)
                    {
                        UcMeterDPSEX dpsMeter = meter as UcMeterDPSEX;
                        AddMarkLine(name, height, dpsMeter, lineName);
                    }
                    else if (meter is UcMeterDPG2)
                    {
                        UcMeterDPG2 dpgMeter = meter as UcMeterDPG2;
                        AddMarkLine(name, height, dpgMeter, lineName);
                    }
                }

            }
        }

        /// <summary>
        /// Marks the pressure chart first and then the temperature chart with the same name, height
        /// and lineName, so both charts of one meter keep matching line numbers.
        /// </summary>
        private static void AddMarkLine(string name, int height, SingleUcMeterBase ucMeter, string lineName)
        {
            AddLineToChart(name, height, ucMeter, ucMeter.ChartPressure, lineName);
            AddLineToChart(name, height, ucMeter, ucMeter.ChartTemperature, lineName);
        }

        /// <summary>
        /// Makes sure a scatter line named lineName exists on the chart, then adds a new numbered
        /// leak start or end mark line or moves the last one, following the pairing rules below.
        /// </summary>
        private static void AddLineToChart(string name, int height, SingleUcMeterBase ucMeter, ChartView chart, string lineName)
        {
            // The scatter-line collection is created on first use, so later code can call Exists
            // and Add on it without a null check.
            if (chart.plotter.ScatterLines == null)
                chart.plotter.ScatterLines = new Selbera.DynamicDataDisplay.Controls.Lines.TimeAxisLineChartLineCollection<Selbera.DynamicDataDisplay.Controls.Lines.TimeAxisLineChartScatterLine<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartTextPoint>>();
            // The scatter line is built only once per name and chart; later calls go straight to
            // the mark-line step.
            if (!chart.plotter.ScatterLines.Exists(t => t.Name.Equals(lineName)))
            {
                var toChartLine = new Selbera.DynamicDataDisplay.Controls.Lines.TimeAxisLineChartScatterLine<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartTextPoint>(lineName);
                double circleRaidus = 5;
                // An HsbColor with hue 0 and full saturation and brightness is red; the circle
                // border, the circle fill and the marker text all use it.
                Microsoft.Research.DynamicDataDisplay.HsbColor hsb = new Microsoft.Research.DynamicDataDisplay.HsbColor(0, 1, 1);
                System.Windows.Media.Pen linePen = new System.Windows.Media.Pen
                {
                    Brush = new System.Windows.Media.SolidColorBrush
                    {
                        Color = hsb.ToArgbColor(),
                    },
                    Thickness = 1
                };
                System.Windows.Media.Brush circleFillBrush = new System.Windows.Media.SolidColorBrush
                {
                    Color = new Microsoft.Research.DynamicDataDisplay.HsbColor(0, 1, 1).ToArgbColor()
                };
                var circleMarker = new Selbera.DynamicDataDisplay.Controls.Lines.PointMarkers.CircleMarkerWrapper
                {
                    Radius = circleRaidus,
                    BorderPen = linePen,
                    FillBrush = circleFillBrush,
                };
                toChartLine.PointMarkers.Add(circleMarker);
                System.Windows.Media.Brush pressureFontBrush = new System.Windows.Media.SolidColorBrush
                {
                    Color = new Microsoft.Research.DynamicDataDisplay.HsbColor(0, 1, 1).ToArgbColor()
                };
                // The text marker formats with the current thread culture, so numbers in the label
                // follow the user's regional settings.
                var markerCulture = Thread.CurrentThread.CurrentCulture;
                System.Windows.FlowDirection markerFlowDirection = System.Windows.FlowDirection.LeftToRight;
                Typeface markerTypeface = new Typeface("Arial");
                double markerFontSize = 12;
                System.Windows.Media.Brush markerForefround = pressureFontBrush;
                System.Windows.HorizontalAlignment markerHorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                // Text on the AboveLineName scatter line is aligned to the top and on any other
                // line to the bottom, so start and end labels do not overlap.
                System.Windows.VerticalAlignment markerVerticalAlignment = (lineName.Equals(AboveLineName)) ? System.Windows.VerticalAlignment.Top : System.Windows.VerticalAlignment.Bottom;
                // Offsets the label from its point, 50 to the left and 20 above, so the text does
                // not sit on the circle marker.
                System.Windows.Thickness marginShift = new System.Windows.Thickness(50, 20, 5, 10);
                Selbera.DynamicDataDisplay.Controls.Lines.PointMarkers.TextMarkerWrapper scatterMarkerWrapper =
                new Selbera.DynamicDataDisplay.Controls.Lines.PointMarkers.TextMarkerWrapper
                {
                    Culture = markerCulture,
                    FlowDirection = markerFlowDirection,
                    Typeface = markerTypeface,
                    FontSize = markerFontSize,
                    Foreground = markerForefround,
                    HorizontalAlignment = markerHorizontalAlignment,
                    VerticalAlignment = markerVerticalAlignment,
                    Margin = marginShift,
                };
                toChartLine.PointMarkers.Add(scatterMarkerWrapper);
                chart.plotter.ScatterLines.Add(toChartLine);
            }
            // Counts existing start and end mark lines by substring match on their names; the two
            // counts decide whether a new pair member is added or the last one is moved.
            var leakStartLineCount = chart.plotter.MarkLines.Count(t => t.Name.Contains(LEAK_STARTLINE_NAME));
            var leakEndLineCount = chart.plotter.MarkLines.Count(t => t.Name.Contains(LEAK_ENDLINE_NAME));
            // Names other than the two leak constants fall through both cases, so such a call only
            // makes sure the scatter line exists.
            switch (name)
            {
                case LEAK_STARTLINE_NAME:
                    // A new start is allowed only when every start already has its end. Example:
                    // start 1, end 1 gives a new line named LEAK_STARTLINE_NAME followed by 2.
                    if (leakStartLineCount == leakEndLineCount || leakStartLineCount == 0)
                    {
                        string lineNameAbove = string.Format("{0}{1}", LEAK_STARTLINE_NAME, leakStartLineCount + 1);
                        var aboveLeakPoint = CreatLeakPoint(lineNameAbove, chart);
                        chart.plotter.MarkLines.Add(CreatMarkLine(ucMeter, lineNameAbove, height, aboveLeakPoint));
                        AddLeakPoint(lineNameAbove, chart, aboveLeakPoint, AboveLineName);
                    }
                    else
                    {
                        // A start is already open (more starts than ends), so that start line,
                        // numbered with the current start count, is removed and added again at the
                        // latest data point instead of opening a second one. Example: start 2, end
                        // 1 moves start 2.
                        string lineNameAbove = string.Format("{0}{1}", LEAK_STARTLINE_NAME, leakStartLineCount);
                        var aboveLeakPoint = CreatLeakPoint(lineNameAbove, chart);
                        chart.plotter.MarkLines.Remove(lineNameAbove);
                        chart.plotter.MarkLines.Add(CreatMarkLine(ucMeter, lineNameAbove, height, aboveLeakPoint));
                        AddLeakPoint(lineNameAbove, chart, aboveLeakPoint, AboveLineName);
                    }
                    break;
                case LEAK_ENDLINE_NAME:
                    // An open start gets its end with the same number. Example: start 2, end 1
                    // adds end 2.
                    if (leakStartLineCount > leakEndLineCount)
                    {
                        string lineNameBottom = string.Format("{0}{1}", LEAK_ENDLINE_NAME, leakEndLineCount + 1);
                        var bottomLeakPoint = CreatLeakPoint(lineNameBottom, chart);
                        chart.plotter.MarkLines.Add(CreatMarkLine(ucMeter, lineNameBottom, height, bottomLeakPoint));
                        AddLeakPoint(lineNameBottom, chart, bottomLeakPoint, BottomLineName);
                    }
                    else if (leakStartLineCount == leakEndLineCount && leakEndLineCount > 0)
                    {
                        string lineNameBottom1 = string.Format("{0}{1}", LEAK_ENDLINE_NAME, leakEndLineCount);
                        var bottomLeakPoint = CreatLeakPoint(lineNameBottom1, chart);
                        chart.plotter.MarkLines.Remove(lineNameBottom1);
                        chart.plotter.MarkLines.Add(CreatMarkLine(ucMeter, lineNameBottom1, height, bottomLeakPoint));
                        AddLeakPoint(lineNameBottom1, chart, bottomLeakPoint, BottomLineName);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the text point for a mark line from the last point of the chart's first data
        /// line, so a mark always sits at the latest recorded value.
        /// </summary>
        private static Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartTextPoint CreatLeakPoint(string name, ChartView chart)
        {
            // Lines[0] must exist and have a last point, or this read fails.
            var fristPoint = chart.plotter.Lines[0].LastPoint;
            var markPoint = new Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartTextPoint
            {
                YValue = fristPoint.YValue,
                TimeAt = fristPoint.TimeAt,
                TimeLong = fristPoint.TimeLong,
                Text = string.Format(
                    "{0}: \r\n{1} {2}\r\nReal Time:\r\n{3}\r\n{4} Time:\r\n{5}",
                    chart.plotter.Lines.FirstOrDefault().Name,
                    fristPoint.YValue,
                    chart.plotter.LeftTitleText,
                    fristPoint.TimeAt,
                    name,
                    fristPoint.TimeLong.ToString().Split('.').FirstOrDefault())
            };
            return markPoint;
        }

        /// <summary>
        /// Puts markPoint on the last scatter line named lineName after removing any earlier point
        /// for the same mark, so moving a mark leaves only one label; if no such scatter line
        /// exists, nothing is added.
        /// </summary>
        private static void AddLeakPoint(string name, ChartView chart, Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartTextPoint markPoint, string lineName)
        {
            var line = chart.plotter.ScatterLines.Where(t => t.Name.Equals(lineName)).LastOrDefault();
            if (line != null)
            {
                // Walks backward so RemoveAt does not shift the indices still to be checked.
                for (int i = line.DataSource.Collection.Count - 1; i >= 0; i--)
                {
                    // Matches on substring: any point whose text contains this mark name is
                    // treated as an earlier point for it.
                    if (line.DataSource.Collection[i].Text.Contains(name))
                        line.DataSource.Collection.RemoveAt(i);
                }
                line.AppendPoints(new List<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartTextPoint> { markPoint });
            }
        }

        /// <summary>
        /// Builds a vertical mark line through markPoint, named and labelled with name, and stores
        /// the label offset the caller passed in.
        /// </summary>
        private static Selbera.DynamicDataDisplay.Controls.Lines.TimeAxisLineChartMarkLine<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> CreatMarkLine(SingleUcMeterBase ucMeter, string name, int height, Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartTextPoint markPoint)
        {
            // Green dashed pen, 1 wide, with 20-unit dashes and 10-unit gaps, which sets mark
            // lines apart from the solid data lines.
            System.Windows.Media.Pen bollowPen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.Green, 1)
            {
                DashStyle = new System.Windows.Media.DashStyle(new double[] { 20, 10 }, 0)
            };
            var markLine = new Selbera.DynamicDataDisplay.Controls.Lines.TimeAxisLineChartMarkLine<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>(name, markPoint,
                    System.Windows.Controls.Orientation.Vertical, bollowPen, name);
            // Moves the label 3 to the right of the line and height down it; SetMarkLine's default
            // height of 0 keeps it level with the point.
            System.Windows.Vector markerTextShift = new System.Windows.Vector(3, height);
            markLine.MarkTextLocationShift = markerTextShift;
            return markLine;
        }

        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the Form
        /// base class release the window and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
