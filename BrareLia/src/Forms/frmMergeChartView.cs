/*
 * Plots several logged pressure recordings as overlaid time curves in a WPF ChartView hosted
 * inside this WinForms form, and lets the user switch the pressure unit of every curve. The list
 * constructor stores the record IDs, builds the ElementHost and chart, runs InitializeView to load
 * each record and add one line per record, then places the host in panel1. currentUnit is shared
 * state: InitializeView sets it, and the unit handler converts from it and then updates it.
 * Closing the form disposes the host.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Selbera.Domain.Mechanics;
using Selbera.DynamicDataDisplay.Controls.Points;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.Domain;
using BrareLia.DataAccess;
using BrareLia.Base;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Windows.Forms.Integration;

namespace BrareLia.Forms
{
    public partial class frmMergeChartView : Form
    {
        //负责画随机颜色
        private static Random random = new Random();

        /// <summary>
        /// Unit in which the plotted Y values are currently expressed; conversions on a unit switch
        /// start from this value, so it must always match what is drawn.
        /// </summary>
        private Unit currentUnit;
        List<string> recordIDs;
        public frmMergeChartView()
        {
            InitializeComponent();
            this.FormClosing += new FormClosingEventHandler(frmData_FormClosing);
        }
        /// <summary>
        /// 构造函数，包括显示曲线和表格
        /// </summary>
        /// <param name="recordIDs"></param>
        public frmMergeChartView(List<string> recordIDs)
            : this()
        {
            // Must be set before InitializeView, which reads it to load the data.
            this.recordIDs = recordIDs;

            // Replaces the host created by the field initializer; the chart is configured here
            // before InitializeView draws lines into it.
            eleHostPressure = new ElementHost();
            eleHostPressure.Child = new ChartView(false);
            eleHostPressure.Dock = DockStyle.Fill;
            eleHostPressure.Height = panel1.Height;
            (eleHostPressure.Child as ChartView).HeaderText = LangService.Resources["ChartView_ChartHeader"];
            (eleHostPressure.Child as ChartView).plotter.IsBottomTitleVisible = false;
            this.InitializeView();

            if (eleHostPressure != null)
            {
                this.panel1.Controls.Add(eleHostPressure);
            }
        }

        /// <summary>
        /// 切换压力单位
        /// </summary>
        private void CbUnitList_SelectedValueChanged(object sender, EventArgs e)
        {
            Unit target = Unit.unknown;
            
            // The selected item is the unit string bound in InitializeView, so it is parsed back
            // into a Unit here.
            if (Unit.TryParse(cbUnitList.SelectedItem.ToString(), out target))
            {
                var lines =(eleHostPressure.Child as ChartView).Lines as List<TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>>;

                List<TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>> newLines = new List<TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>>();


                #region version2
                foreach (var line in lines)
                {
                    List<TimeAxisLineChartPoint> points = new List<TimeAxisLineChartPoint>();


                    foreach (var point in line.DataSource.Collection)
                    {
                        // Converts from currentUnit, the unit the curve shows now, rather than
                        // from the stored rows, so repeated switches chain conversions on the
                        // displayed values.
                        Pressure pressure = new Pressure(point.YValue, currentUnit);
                        TimeAxisLineChartPoint newPoint = new TimeAxisLineChartPoint();
                        newPoint.TimeAt = point.TimeAt;
                        newPoint.TimeLong = point.TimeLong;
                        newPoint.YValue = pressure.ToUnit(target).Value;
                        points.Add(newPoint);
                    }

                    // Reuses the old name and pen so each curve keeps its colour and label after
                    // the unit change.
                    var newLine = new TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>(line.Name, points, line.LineGraph.LinePen);

                    newLines.Add(newLine);
                }

                (eleHostPressure.Child as ChartView).Lines.Clear();
                foreach (var newLine in newLines)
                {
                    (eleHostPressure.Child as ChartView).Lines.Add(newLine);
                }

                #endregion

            }
            // Updated after the lines are rebuilt so the next switch converts from the unit now
            // shown.
            currentUnit = target;
            //显示左边轴文本
            (eleHostPressure.Child as ChartView).LeftTitleText = target.Display;
        }

        void frmData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Resets the shared GlobalParameters.IsNeedFhowAllDate flag when this view closes.
            GlobalParameters.IsNeedFhowAllDate = false;
            if (eleHostPressure != null)
            {
                // The host is disposed and nulled here so the WPF chart it holds is released with
                // the form.
                eleHostPressure.Dispose();
                eleHostPressure = null;
            }
        }

        /// <summary>
        ///根据 recourdids 在图表样式中 展示出来
        /// </summary>
        private void InitializeView()
        {
            if (recordIDs == null || recordIDs.Count == 0)
            {
            }
            else
            {
                List<BrareLiaDataSet.LogIIPressureDataTable> records = new List<BrareLiaDataSet.LogIIPressureDataTable>();
               // All visits every ID because the lambda always returns true, so records keeps the
               // order of recordIDs.
               recordIDs.All(t=> { records.Add(LogIIPressure.Instance.GetDataByRecordID(t));
               return true; });

                // Tables are indexed at row 0 here and in the unit list, so only records with at
                // least one row are considered.
                DateTime startTime = records.Where(t => t.Rows.Count > 0).Min(t => t[0].CollectTime);

               //得到每次的单位集合
               var unitList = records.Where(t => t.Rows.Count > 0).Select(t => t[0].Unit).Distinct().ToList();

               //切换单位的下拉列表绑定单位
               cbUnitList.DataSource = unitList;
               // Selecting index 0 happens before the handler is attached, so binding and the
               // initial selection do not trigger a conversion.
               cbUnitList.SelectedIndex = 0;

               cbUnitList.DropDownStyle = ComboBoxStyle.DropDownList;

               // The unit selector is shown only when the records use more than one unit; with a
               // single unit there is nothing to switch between.
               if (unitList.Count >1)
               {
                   panel2.Visible = true;
                   cbUnitList.SelectedValueChanged += CbUnitList_SelectedValueChanged;
               }
               else
               {
                   panel2.Visible = false;
               }

               // The first distinct unit becomes the display unit for all curves.
               currentUnit = Unit.Parse(unitList[0]);

                //记录曲线次数
                int count=1;
               //循环每次记录
                foreach (var record in records)
                {
                    // Any exception while reading or converting a record drops that whole record;
                    // count is not incremented, so line names stay consecutive.
                    try
                    {// 读取不到 数据气压记录时 跳过
                        
                        // Each record gets its own origin: rows at 10:00:00 and 10:00:05 give
                        // TimeLong values of 0 and 5 seconds, so curves from different sessions
                        // overlay from a common start.
                        startTime = record.Min(t=>t.CollectTime);
                        // 记录每次记录中 几个时间点
                        List<TimeAxisLineChartPoint> points = new List<TimeAxisLineChartPoint>();
                        //循环每次记录中的时间点 (与记录关联)
                        foreach (var p in record)
                        {
                           TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
                            point.TimeAt = p.CollectTime;
                            point.TimeLong = (p.CollectTime - startTime);
                            // Each row is converted from its own stored unit, so records logged in
                            // different units land on one scale.
                            Pressure cv = new Pressure(double.Parse(p.Pressure), Unit.Parse(p.Unit));
                            point.YValue = cv.ToUnit(currentUnit).Value;

                            points.Add(point);
                        }
                        // 生产数据源
                        ObservableDataSource<TimeAxisLineChartPoint> source = new ObservableDataSource<TimeAxisLineChartPoint>(points);

                        // 把数据源 画在控件上
                        (eleHostPressure.Child as ChartView).AddLineGraph(source, GetBrush(), 2d, string.Format("Line{0}", count));

                        // 数目加加
                        count++;

                    }//end try
                    catch
                    { 
                    }
                    
                }

                // 设置自动
                (eleHostPressure.Child as ChartView).LeftTitleText = currentUnit.Display;
                (eleHostPressure.Child as ChartView).FitToView();
            }
        }

        /// <summary>
        /// 画随机颜色
        /// </summary>
        private static Color GetBrush()
        {
            long tick = DateTime.Now.Ticks;
            // Next(255) yields 0 to 254 for each channel.
            int ra = random.Next(255);
            int rb = random.Next(255);
            int rc = random.Next(255);
            // When red plus green exceed 400, blue is tied to the excess. For example, ra=230 and
            // rb=200 give 430, so rc=30 and the colour is (230,200,30).
            rc = ra + rb > 400 ? (ra + rb) - 400 : rc;
            rc = rc > 255 ? 255 : rc;
            return Color.FromRgb((byte)ra, (byte)rb, (byte)rc);
        }
    }
}
