/*
 * Loads the measurement data of one multi-channel record and shows it in a read-only grid, with
 * one time-axis line chart per channel stacked in a scrollable panel below it. It can then export
 * the grid and chart screenshots to an Excel workbook, or to a PDF converted from one. The
 * constructor must run ViewMeasureData first, because that call fills ChannelNames, tableGlobal
 * and the grid's unit tooltips, and the chart builder reads all three. Export copies a
 * language-specific template, writes tableGlobal and fresh chart screenshots into it through
 * ExportHelper, and may first assign and store a record number. A global flag is set while the
 * form is open and cleared on closing, when the table and chart hosts are released.
 */
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media.Imaging;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using static BrareLia.DataAccess.BrareLiaDataSet;
using BrareLia.Module;
using Selbera.DynamicDataDisplay.Controls.Charts;
using Selbera.DynamicDataDisplay.Controls.Points;

namespace BrareLia.Forms
{
    public class frm760UploadDataShow : Form
    {
        private ToolStrip toolStrip1;
        private ToolStripButton tbExport;
        private ToolStripButton tbCancel;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel LblChatViewPonitNum1;
        private DataGridView DGVdataShow;
        private Splitter splitter1;
        private Panel panel1;
        /// <summary>
        /// Stays empty unless an export generated a new record number and
        /// UpdateReocrdNumberByRecordID reported it stored for RecordID.
        /// </summary>
        public String RecordNumberResult ="";
        /// <summary>
        /// Unique channel names in channel-info row order. Entry i names column i+2 of tableGlobal
        /// and the i-th chart.
        /// </summary>
        List<string> ChannelNames = new List<string>();
        /// <summary>
        /// Holds the table built by ViewMeasureData, with columns ID, Time and then one per
        /// channel. Both exports write it to the workbook. It is disposed and nulled on closing.
        /// </summary>
        public DataTable tableGlobal = new DataTable();
        /// <summary>
        /// Chart hosts in channel order. They are added to panel1 in reverse.
        /// </summary>
        List<ElementHost> AllChart= new List<ElementHost>();
        /// <summary>
        /// Receives the same names as ChannelNames. ReNameRecordname searches it to find
        /// duplicates.
        /// </summary>
        List<string> AddedChannelNames = new List<string>();
        /// <summary>
        /// Holds the screenshot taken of each chart when it is built. Entries are set to null on
        /// closing.
        /// </summary>
        List<BitmapSource> bitmaps = new List<BitmapSource>();
        private IContainer components = null;

        /// <summary>
        /// Properties are assigned before ViewMeasureData runs, because it parses StartTime and
        /// Interval. InitializeComponent must precede it, because it fills DGVdataShow. Tb is kept
        /// in Tag and passed to the workbook writer as channel data.
        /// </summary>
        public frm760UploadDataShow(string ReCordIDValue,string startTime, string interval, DataTable tb,string SerialNumber,string Rname,string RNumber)
        {
            // Stays true while the form is open. FormClosing sets it back to false.
            GlobalParameters.IsNeedFhowAllDate = true;
            SN = SerialNumber;
            StartTime = startTime.ToString();
            Interval = interval;
            RecordName = Rname;
            Tag = tb;
            RecordNumber = RNumber;
            RecordID = ReCordIDValue;
            InitializeComponent();
            // The wheel over the chart panel scrolls the panel; see FormSample_MouseWheel.
            MouseWheel += new MouseEventHandler(FormSample_MouseWheel);
            LblChatViewPonitNum1.Visible = false;
            DGVdataShow.ShowCellToolTips = true;//允许单元格显示tips   
            // Fills ChannelNames, tableGlobal and the grid tooltips. The chart loop below depends
            // on all three, and with an empty record ID it leaves them empty, so no charts are
            // made.
            ViewMeasureData(RecordID);

            DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False; //列头不换行   
            if (ChannelNames.Count > 0)
            {
                for (int i = 0; i < ChannelNames.Count; i++)
                {
                    // Each channel gets its own host and ChartView, filled from column i+2 of
                    // tableGlobal.
                    ElementHost tempHost = BulidPaintExp();
                    ElementHost temp = ShowChartViewByColumnNum(tableGlobal, i, tempHost, ChannelNames[i]);
                    AllChart.Add(temp);
                }


                // WinForms docks the controls added last first, so adding the hosts from last to
                // first puts channel 0 at the top of the panel. Each host is followed by a
                // splitter docked to the bottom.
                for (int j = AllChart.Count - 1; j > -1; j--)
                {
                    Splitter splitter = new Splitter();
                    splitter.Dock = DockStyle.Bottom;
                    panel1.Controls.Add(AllChart[j]);
                    panel1.Controls.Add(splitter);
                }
            }

            LblChatViewPonitNum1.Visible = true; 
            // Shows the row count followed by a localized suffix. For example, 120 rows gives
            // "120" plus the text of ShowRecordCountN.
            LblChatViewPonitNum1.Text = String.Format("{0}{1}",DGVdataShow.Rows.Count,LangService.Resources["ShowRecordCountN"]);

            // This is only the preselected export format. Export replaces it with the format of
            // the extension the user actually picks.
            IsChoosePDFExport = frmDataManager.IsChoosePDF;
        }

        /// <summary>
        /// Adds the form's Location to the pointer position so it can be compared with panel1's
        /// screen rectangle. Only a wheel over the chart panel scrolls it.
        /// </summary>
        private void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            p.Offset(this.Location.X, Location.Y);
            if (panel1.RectangleToScreen(panel1.DisplayRectangle).Contains(p))
            {
                // AutoScrollPosition takes a positive offset, so the delta is subtracted. With a
                // scroll value of 300 and a wheel-up delta of 120, the panel moves to 180.
                panel1.AutoScrollPosition = new Point(0, panel1.VerticalScroll.Value - e.Delta);
            }
        }

        //文件导出选择类型：excel + png 或者 PDF
        public bool IsChoosePDFExport { get; set; }
        /// <summary>
        /// Key used to load channel info, look up alarm limits and store the record number.
        /// </summary>
        public string RecordID { get; set; }
        /// <summary>
        /// Parsed with DateTime.Parse as the time of the first sample when the data rows carry no
        /// time of their own.
        /// </summary>
        public string StartTime { get; set; }
        public string Interval { get; set; }
        /// <summary>
        /// The default export file name is SN alone, or SN_RecordName when RecordName is not empty.
        /// </summary>
        public string SN { get; set; }
        public string RecordName { get; set; }

        /// <summary>
        /// When empty at export time, a new number is generated from CertificateNumber and stored
        /// for RecordID.
        /// </summary>
        public string RecordNumber { get; set; }
        #region 关闭
        private void tbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 导出
        private void tbExport_Click(object sender, EventArgs e)
        {           
          // This form name selects the GetChartSnapshot branch that fits each chart to its data
          // before capturing it.
          Export("frm760UploadDataShow");
            
        }
        #endregion

        /// <summary>
        /// Clears the global flag set in the constructor, then releases the table and chart hosts.
        /// </summary>
        private void frm760UploadDataShow_FormClosing(object sender, FormClosingEventArgs e)
        {
            GlobalParameters.IsNeedFhowAllDate = false;
            DisposeResource();
        }

        private void frm760UploadDataShow_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a table with ID, Time and one column per channel, binds it to the grid and sets
        /// the unit tooltips and localized headers. The finished table is kept in tableGlobal.
        /// </summary>
        private void ViewMeasureData(string recordID)
        {
            // Removes any rows left in the grid before the data is loaded again.
            if (DGVdataShow.Rows.Count > 0)
            {
                DGVdataShow.Rows.Clear();
            }


            // With no record ID, the grid, ChannelNames and tableGlobal stay empty, and the
            // constructor builds no charts.
            if (string.IsNullOrEmpty(recordID))
            {
                return;
            }
            List<string> channelInfoIDList = new List<string>();
            List<ADT760ChannelDataDataTable> channelDataList = new List<ADT760ChannelDataDataTable>();
            // Channel-info columns are read by position: 0 is the channel-info ID, 5 the channel
            // name, 2 and 3 the range ends, and 4 the unit.
            ADT760ChannelInfoDataTable channelInfoTable = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);
            List<string> unitList = new List<string>();
            for (int i = 0; i < channelInfoTable.Rows.Count; i++)
            {
                channelInfoIDList.Add(channelInfoTable.Rows[i].ItemArray[0].ToString());
                string recordName = channelInfoTable.Rows[i].ItemArray[5].ToString();
                // Duplicate channel names are made unique, because each name becomes a DataTable
                // column name.
                string addedRecordName = ReNameRecordname(recordName);
                AddedChannelNames.Add(addedRecordName);
                ChannelNames.Add(addedRecordName);

                // Forms the tooltip from the range and unit. For example, 0, 100 and "kPa" give
                // "(0-100)kPa". The chart builder later splits this at ')' to get its left title.
                string unit = "(" + channelInfoTable.Rows[i].ItemArray[2].ToString() + "-" + channelInfoTable.Rows[i].ItemArray[3].ToString() + ")" + channelInfoTable.Rows[i].ItemArray[4].ToString();
                unitList.Add(unit);
            }
            for (int i = 0; i < channelInfoIDList.Count; i++)
            {
                // Loads one data table per channel, in the same order as channelInfoIDList and
                // ChannelNames.
                ADT760ChannelDataDataTable channelDataTable = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(channelInfoIDList[i]);
                channelDataList.Add(channelDataTable);
            }
            // The first channel's row count decides how many rows the table gets. Every channel's
            // data is read at the same row index i.
            ADT760ChannelDataDataTable channelDataProtoType = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(channelInfoIDList[0]);

            // These DataColumns are created with no type, so they hold strings. The chart builder
            // therefore parses the times and values back from text.
            DataTable tableShow = new DataTable();
            DataColumn column = new DataColumn("ID");
            tableShow.Columns.Add(column);
            DataColumn timeColumn = new DataColumn("Time");
            tableShow.Columns.Add(timeColumn);
            foreach (string channelName in ChannelNames)
            {
                DataColumn channelColumn = new DataColumn(channelName);
                tableShow.Columns.Add(channelColumn);
            }
            DateTime startTimeNew = DateTime.Parse(StartTime);
            double interval = Convert.ToDouble(Interval);
            for (int i = 0; i < channelDataProtoType.Rows.Count; i++)
            {
                DataRow newRow = tableShow.NewRow();
                newRow[0] = i + 1;//ID 
                // The time source is chosen by the first channel's first row. If its column 3 is
                // empty, times are computed as start plus interval times i; for example, 10:00:00
                // with interval 30 and i = 2 gives 10:01:00. Otherwise row i's own column 3 is
                // used.
                if (string.IsNullOrEmpty(channelDataList[0].Rows[0].ItemArray[3].ToString()))
                {
                    newRow[1] = startTimeNew.AddSeconds(interval * i);//time
                    for (int j = 0; j < channelDataList.Count; j++)
                    {
                        // A channel with an empty value leaves its cell empty. Other values are
                        // rounded to 4 decimals, so 12.345678 becomes 12.3457.
                        if (!string.IsNullOrEmpty(channelDataList[j].Rows[i].ItemArray[1].ToString()))
                        {
                            newRow[ChannelNames[j]] = Math.Round(Convert.ToDecimal(channelDataList[j].Rows[i].ItemArray[1]), 4);
                        }
                    }

                    tableShow.Rows.Add(newRow);
                }
                else
                {
                    newRow[1] = channelDataList[0].Rows[i].ItemArray[3];//time
                    for (int j = 0; j < channelDataList.Count; j++)
                    {
                        if (!string.IsNullOrEmpty(channelDataList[j].Rows[i].ItemArray[1].ToString()))
                        {
                            newRow[ChannelNames[j]] = Math.Round(Convert.ToDecimal(channelDataList[j].Rows[i].ItemArray[1]), 4);
                        }
                    }
                    tableShow.Rows.Add(newRow);
                }

            }

            // Binding generates the grid columns in table order, so channel i is grid column 2+i.
            // The tooltip loop below relies on that.
            DGVdataShow.DataSource = tableShow;
            for (int i=0;i<unitList.Count;i++)
            {
                DGVdataShow.Columns[2+i].ToolTipText = unitList[i];
            }
            //标题语言
            for (int i = 0; i < DGVdataShow.ColumnCount; i++)
            {
                // Only these fixed column names get localized headers. Any other channel name
                // stays as its own header text.
                if (DGVdataShow.Columns[i].Name == "ID")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ID"];
                }
                if (DGVdataShow.Columns[i].Name == "Time")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Time"];
                }
                if (DGVdataShow.Columns[i].Name == "Inner_Pressure")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Pressure"];
                }
                if (DGVdataShow.Columns[i].Name == "Inner_Temperature")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Temperature"];
                }
                if (DGVdataShow.Columns[i].Name == "Inner_Current")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Current"];
                }             
                if (DGVdataShow.Columns[i].Name == "Outside_A")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Outside_A"];
                }
                if (DGVdataShow.Columns[i].Name == "Outside_B")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Outside_B"];
                }
            }
            // tableGlobal is replaced only here. An early return keeps the empty table from the
            // field initializer.
            tableGlobal = tableShow;
        }
        //重命名
        public string ReNameRecordname(string recordName)
        {
            // If the name already appears at index i of AddedChannelNames, "_i" is appended and
            // the new name is checked again, until no match remains. For example, with ["P","T"]
            // the name "P" becomes "P_0". If "P_0" already sat at index 2, it would become
            // "P_0_2".
            if (AddedChannelNames.Count > 0)
            {
                for (int i = 0; i < AddedChannelNames.Count; i++)
                {
                    if (AddedChannelNames[i].Equals(recordName))
                    {
                        recordName = recordName+"_"+i.ToString();
                        return ReNameRecordname(recordName);
                    }
                }
            }
            return recordName;
        }
        #region 显示ChartView控件数据
        /// <summary>
        /// Fills the ChartView in the given host with column num+2 of the table, plus any alarm
        /// lines for the channel. It returns the same host. Any exception outside the inner
        /// handlers is swallowed, leaving the chart partly filled.
        /// </summary>
        public ElementHost ShowChartViewByColumnNum(DataTable table, int num, ElementHost ChartViewPressure,string channelName)
        {
            if (table != null && table.Rows.Count > 0)
            {
                try
                {
                    // The column name up to the first '/' is used as the localization key for the
                    // header. "A/B" gives "A", and a name with no '/' is used whole.
                    string[] resultunit = table.Columns[num + 2].ColumnName.Split('/');
                    string   unit = resultunit[0];
                    ((ChartView)ChartViewPressure.Child).HeaderText = ChartHeadText(unit);

                    //生成新视图控件及数据
                    List<TimeAxisLineChartPoint> newPressure = new List<TimeAxisLineChartPoint>();

                    if (table.Rows.Count > 0)
                    {
                        // Each point's TimeLong is its offset from the first row's time. The first
                        // point is 00:00:00, and a row 30 seconds later is 00:00:30.
                        DateTime startTime = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                        
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            // A row whose time or value fails to parse is logged and skipped. This
                            // includes an empty cell, whose text is "". The line then joins the
                            // neighbouring points across the gap.
                            try
                            {
                                DateTime Da = DateTime.Parse(table.Rows[i].ItemArray[1].ToString());

                                TimeAxisLineChartPoint pressurePoint = new TimeAxisLineChartPoint();
                                pressurePoint.TimeAt = Da;
                                pressurePoint.TimeLong = Da - startTime;
                                pressurePoint.YValue = double.Parse(table.Rows[i].ItemArray[2+num].ToString()); //获取表数据
                                newPressure.Add(pressurePoint);
                            }
                            catch (Exception ex)
                            {
                                LogWrapper.Exception(ex);
                            }
                        }
                    }
                    // Alarm lines are kept in their own try, so a failed alarm lookup or parse
                    // still lets the data line below be drawn.
                    try
                    {
                        ObservableDataSource<TimeAxisLineChartPoint> sourceAlarmLine = new ObservableDataSource<TimeAxisLineChartPoint>();
                        ObservableDataSource<TimeAxisLineChartPoint> sourceAlarmLineDown = new ObservableDataSource<TimeAxisLineChartPoint>();
                        sourceAlarmLine = new ObservableDataSource<TimeAxisLineChartPoint>();
                        sourceAlarmLineDown = new ObservableDataSource<TimeAxisLineChartPoint>();
                        // Alarm limits are found by record ID and the unique channel name built in
                        // ViewMeasureData.
                        var alarmInfo = MultiChannelAlarm.Instance.GetDataByChannelInfoID(this.RecordID, channelName);
                        if (alarmInfo != null && alarmInfo.Rows.Count > 0)
                        {
                            // IsUpValid is compared as a string with true.ToString(), which is
                            // "True", so only that exact text enables the upper line. The line is
                            // flat at AlarmUp from the first row's time to the last row's time.
                            if (alarmInfo[0].IsUpValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint PointAlarmLineUpStart = new TimeAxisLineChartPoint();
                                PointAlarmLineUpStart.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                PointAlarmLineUpStart.TimeLong = new TimeSpan(0, 0, 0);
                                PointAlarmLineUpStart.YValue = alarmInfo[0].AlarmUp;

                                TimeAxisLineChartPoint PointAlarmLineUpEnd = new TimeAxisLineChartPoint();
                                PointAlarmLineUpEnd.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                PointAlarmLineUpEnd.TimeLong = PointAlarmLineUpEnd.TimeAt - PointAlarmLineUpStart.TimeAt;
                                PointAlarmLineUpEnd.YValue = alarmInfo[0].AlarmUp;

                                sourceAlarmLine.Collection.Add(PointAlarmLineUpStart);
                                sourceAlarmLine.Collection.Add(PointAlarmLineUpEnd);
                                (ChartViewPressure.Child as ChartView).AddLineGraph(sourceAlarmLine, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                                (ChartViewPressure.Child as ChartView).IsLegendVisible = false;
                            }

                            // The lower limit works the same way, using IsDownValid and AlarmDown.
                            if (alarmInfo[0].IsDownValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint PointAlarmLineDownStart = new TimeAxisLineChartPoint();
                                PointAlarmLineDownStart.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                PointAlarmLineDownStart.TimeLong = new TimeSpan(0, 0, 0);
                                PointAlarmLineDownStart.YValue = alarmInfo[0].AlarmDown;

                                TimeAxisLineChartPoint PointAlarmLineDownEnd = new TimeAxisLineChartPoint();
                                PointAlarmLineDownEnd.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                PointAlarmLineDownEnd.TimeLong = PointAlarmLineDownEnd.TimeAt - PointAlarmLineDownStart.TimeAt;
                                PointAlarmLineDownEnd.YValue = alarmInfo[0].AlarmDown;

                                sourceAlarmLineDown.Collection.Add(PointAlarmLineDownStart);
                                sourceAlarmLineDown.Collection.Add(PointAlarmLineDownEnd);
                                (ChartViewPressure.Child as ChartView).AddLineGraph(sourceAlarmLineDown, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                                (ChartViewPressure.Child as ChartView).IsLegendVisible = false;
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The data line is drawn in red at width 2 and titled with the column name.
                    // The left title is the text after ')' in the column's tooltip, so
                    // "(0-100)kPa" gives "kPa".
                    ObservableDataSource<TimeAxisLineChartPoint> source2 = new ObservableDataSource<TimeAxisLineChartPoint>();
                    source2.Collection.Clear();
                    source2.AppendMany(newPressure);
                    (ChartViewPressure.Child as ChartView).AddLineGraph(source2, System.Windows.Media.Colors.Red, 2, table.Columns[num+2].ColumnName);
                    (ChartViewPressure.Child as ChartView).IsLegendVisible = false;
                    (ChartViewPressure.Child as ChartView).FitToView();
                    //左侧标题
                    string[] tempArr = DGVdataShow.Columns[2+num].ToolTipText.Split(')');
                    (ChartViewPressure.Child as ChartView).LeftTitleText = tempArr[1];
                    // The screenshot is taken after FitToView and after the titles are set.
                    bitmaps.Add((ChartViewPressure.Child as ChartView).plotter.CreateScreenshot());//截图操作
                }
                catch
                {
                }
            }
            // Returns the same host that was passed in, so callers may use either reference.
            return ChartViewPressure;
        }

        //建图
        public ElementHost BulidPaintExp()
        {
            // Each host is docked to the top with a fixed 562 by 583 size. The panel's scrolling
            // lets several of them stack.
            ElementHost host = new ElementHost();
            host.Child = new ChartView(false);
            host.Dock = DockStyle.Top;
            host.Size = new Size(562, 583);

            return host;
        }
        //建图参数
        public string ChartHeadText(string ChannelName)
        {
            // The localized channel name is followed by the localized unit caption. If the lookup
            // throws, the raw name is used instead.
            string headText = "";
            try
            {
                headText = LangService.Resources[ChannelName] + " " + LangService.Resources["Unit_ChannelChart"];
            }
            catch
            {
                headText = ChannelName + " " + LangService.Resources["Unit_ChannelChart"];
            }
            return headText;
        }
        #endregion
        #region 数据导出
        /// <summary>
        /// Shows a save dialog, may assign a record number, writes the workbook and adds the chart
        /// images. For a PDF, it converts the workbook and deletes the temporary copy. Errors in
        /// the inner block show a localized failure message, and errors before it show the raw
        /// exception message.
        /// </summary>
        public void Export(string whichForm)
        {
            try
            {
                //文件导出选择类型：excel + png 或者 PDF
                if (IsChoosePDFExport && !ExportHelper.IsReadyToTurnPDF())
                {
                    // If PDF is preselected and ExportHelper reports that conversion is not ready,
                    // the export stops before any dialog appears.
                    return;
                }


                SaveFileDialog saveFileDialog = new SaveFileDialog();
                string exportpath = SystemSet.Instance["DefaultDirectory"];
                // The DefaultDirectory setting is used if set; otherwise the application's
                // documents folder.
                if (string.IsNullOrEmpty(exportpath))
                {
                    exportpath = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                saveFileDialog.InitialDirectory = exportpath;
                string str = string.Empty;

                string excelfilter = "Excel Files(*.xls)|*.xls";
                string pdffilter = "PDF File(*.PDF)|*.PDF";
                // The preselected format is listed first. A SaveFileDialog starts on filter index
                // 1, so that format is offered by default.
                if (!IsChoosePDFExport)
                {
                    str = excelfilter + "|" + pdffilter;
                }
                else
                {
                    str = pdffilter + "|" + excelfilter;
                }
                saveFileDialog.Filter = str;
               

                saveFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                if (string.IsNullOrEmpty(RecordName))
                {
                    saveFileDialog.FileName = SN;
                }
                else
                {
                    saveFileDialog.FileName = SN + "_" + RecordName;
                }

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // A new number is taken from the CertificateNumber setting and stored for the
                    // record. The counter is advanced and saved only if storing succeeds, so a
                    // failed store does not use up a number.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        CertificateNumber serialNumber = new CertificateNumber();
                        serialNumber.LoadSetting();
                        RecordNumber = serialNumber.ToString();
                        bool numberStored = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                        if (numberStored)
                        {
                            serialNumber.CertNumber++;
                            serialNumber.Save();
                            RecordNumberResult = RecordNumber;//用来更改数据库里的；
                        }
                    }

                    //文件导出选择类型：excel + png 或者 PDF
                    try
                    {
                        // The PDF path is first written as an .xls file under the same name and
                        // converted afterward. The ".PDF" extension is matched in any letter
                        // case.
                        if (Path.GetExtension(saveFileDialog.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            // Whichever format the chosen extension gives decides the rest of this
                            // export, and it remains preselected for the next export from this
                            // form.
                            IsChoosePDFExport = true;
                            saveFileDialog.FileName = Path.ChangeExtension(saveFileDialog.FileName, ".xls");
                        }
                        else
                        {
                            IsChoosePDFExport = false;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // A cancelled dialog ends the export without writing anything.
                    return;
                }

                LogIIPressureDataTable tablePressure = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                ADT760ChannelInfoDataTable tableChannelInfo = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable tableChannelData = null;
                // Tag holds the table passed to the constructor and is handed to the workbook
                // writer as channel data.
                if (Tag != null) tableChannelData = (DataTable)Tag;
                string path = SetTemplatePath();
                //调用excelHelper方法
                try
                {
                    Cursor = Cursors.WaitCursor;

                    // For a PDF, the workbook goes to a temporary path from ExportHelper.
                    // Otherwise it is written straight to the chosen .xls file. In both cases, the
                    // template copy replaces any existing file.
                    string fileName = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : saveFileDialog.FileName;
                    File.Copy(path, fileName, true);
                    // The copy keeps the template's attributes, so a read-only flag is cleared
                    // before the file is written.
                    Utilities.RemoveFileReadOnly(fileName);
                    List<string> channelNames = new List<string>();
                    // The name list includes the ID and Time columns, not only the channels.
                    for (int n = 0; n < tableGlobal.Columns.Count; n++)
                    {
                        channelNames.Add(tableGlobal.Columns[n].ColumnName);
                    }

                    // sheetCount is passed by ref and may be changed by DataTable760ExcelbookNPOI. It is
                    // not used afterward in this method.
                    int sheetCount = 1;
                    ExportHelper.DataTable760ExcelbookNPOI(tableChannelInfo, tableGlobal, tableChannelData, channelNames.ToArray(), fileName, "ADT760Upload", ref sheetCount);

                    #region   导出Excel曲线图                       

                    string sheetName = "Chart";
                    // Fresh screenshots are taken after each chart is fitted to its data.
                    List<BitmapSource> snapshotImages = GetChartSnapshot(whichForm);
                    ExportHelper.ExportExcel(fileName, sheetName, snapshotImages, path);

                    #endregion
                    #region   PDF格式转化

                    string newFileName = fileName;
                    //文件导出：PDF
                    if (IsChoosePDFExport)
                    {
                        // The chosen name was switched to .xls above, so replacing ".xls" restores
                        // the PDF name. "a.xls" becomes "a.PDF".
                        string xlsFileName = saveFileDialog.FileName;
                        newFileName = xlsFileName.Replace(".xls", ".PDF");
                        // On success, the temporary workbook is deleted and delete errors are
                        // ignored. On failure, the user is told and the file is not offered for
                        // opening.
                        if (ExportHelper.XLSConvertToPDF(fileName, newFileName))
                        {
                            if (File.Exists(fileName))
                            {
                                try
                                {
                                    File.Delete(fileName);
                                }
                                catch
                                {

                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }

                    // "No" is the default button. "Yes" opens the exported file with its
                    // associated program.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(newFileName);
                    }
                    #endregion


                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    Cursor = Cursors.Arrow;
                }
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
        #endregion


        //为了导出多条记录
        #region 数据导出
        public void Export(string whichForm,ref int sheetNum,string path,ref List<string> imagePathList)
        {
            // Variant without a dialog or PDF step, used when several records go into one
            // workbook. It writes to the given path, sets sheetNum to 1 before the writer updates
            // it, and appends image paths to imagePathList through the other ExportExcel overload.
            try
            {
                // Assigns the record number in the same way as the interactive export.
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    CertificateNumber serialNumber = new CertificateNumber();
                    serialNumber.LoadSetting();
                    RecordNumber = serialNumber.ToString();
                    bool numberStored = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                    if (numberStored)
                    {
                        serialNumber.CertNumber++;
                        serialNumber.Save();
                        RecordNumberResult = RecordNumber;//用来更改数据库里的；
                    }
                }
              

                LogIIPressureDataTable tablePressure = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                ADT760ChannelInfoDataTable tableChannelInfo = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable tableChannelData = null;
                if (Tag != null) tableChannelData = (DataTable)Tag;
                string tempPath = SetTemplatePath();
                //调用excelHelper方法
                try
                {
                    Cursor = Cursors.WaitCursor;

                    // The template is copied over the given path, replacing any file already
                    // there.
                    string fileName = path;//当为整合的时候将会传入路径过来
                    File.Copy(tempPath, fileName, true);
                    Utilities.RemoveFileReadOnly(fileName);
                    List<string> channelNames = new List<string>();
                    for (int n = 0; n < tableGlobal.Columns.Count; n++)
                    {
                        channelNames.Add(tableGlobal.Columns[n].ColumnName);
                    }

                    sheetNum = 1;
                    ExportHelper.DataTable760ExcelbookNPOI(tableChannelInfo, tableGlobal, tableChannelData, channelNames.ToArray(), fileName, "ADT760Upload", ref sheetNum);

                    #region   导出Excel曲线图                       

                    string sheetName = "Chart";
                    List<BitmapSource> snapshotImages = GetChartSnapshot(whichForm);
                    ExportHelper.ExportExcel(fileName, sheetName, snapshotImages, ref imagePathList);

                    #endregion


                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    Cursor = Cursors.Arrow;
                }
            }
            catch (System.Exception ex)
            {
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
        #endregion

        /// <summary>
        /// The template name is "Template_{0}_MultiChannels_760.xls", where {0} is the current
        /// language name. With the INI TemplateStyle set to "Custom", the custom directory is used,
        /// and a missing file there is first copied from the installed Templates folder. Any other
        /// value uses the installed template directly.
        /// </summary>
        public static string SetTemplatePath()
        {
            string templatePath = string.Empty;
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_MultiChannels_760.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                if (!File.Exists(templatePath))
                {
                    File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_MultiChannels_760.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), templatePath);
                }
            }
            else
            {
                templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_MultiChannels_760.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
            }
            return templatePath;
        }
        /// <summary>
        /// Captures every chart host in panel1, skipping the splitters. Images come out in panel1's
        /// control order, which lists the last channel first because the hosts were added in
        /// reverse.
        /// </summary>
        public List<BitmapSource> GetChartSnapshot(string whichForm)
        {
            List<BitmapSource> chartSnapshotImages = new List<BitmapSource>();
            foreach (Control c in panel1.Controls)
            {
             
                if (c is ElementHost)
                {
                    // This branch fits each chart to its data and then captures it.
                    if (whichForm.Equals("frm760UploadDataShow"))
                    {
                        ElementHost ctrl = (ElementHost)c;
                        (ctrl.Child as ChartView).FitToView();
                        var image = (ctrl.Child as ChartView).plotter.CreateScreenshot();
                        chartSnapshotImages.Add(image);
                    }
                    else if (whichForm.Equals("frm760Upload"))
                    {
                        ElementHost ctrl = (ElementHost)c;
                        var image = (ctrl.Child as ChartView).plotter.CreateScreenshot();
                        var chart = new TimeAxisLineChart();
                        chart = (ctrl.Child as ChartView).plotter;
                        (ctrl.Child as ChartView).FitToView();
                        chartSnapshotImages.Add(chart.CreateScreenshot());
                    }
                }
            }
            return chartSnapshotImages;
        }
        #region 资源释放

        /// <summary>
        /// Disposes the table, then each chart host, then nulls the screenshot entries. The first
        /// exception stops the remaining steps and is swallowed.
        /// </summary>
        private void DisposeResource()
        {
            try
            {
                tableGlobal.Dispose();
                if (tableGlobal != null)
                {
                    tableGlobal = null;
                }

                if (AllChart!=null)
                {
                    for (int i=0;i<AllChart.Count;i++)
                    {
                        AllChart[i].Dispose();
                        if (AllChart[i]!=null)
                        {
                            AllChart[i] = null;
                        }
                    }
                }
                if (bitmaps!=null)
                {
                    for (int i=0;i<bitmaps.Count;i++)
                    {
                        bitmaps[i] = null;
                    }
                }

            }
            catch
            {

            }
           
        }
        #endregion

        /// <summary>
        /// Disposes the designer's component container, then lets the base form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Dock, size, position and text come from the form's resource file through ApplyResources.
        /// The grid is set read-only, with no user-added or user-deleted rows and full-row
        /// selection, and the toolbar buttons and form events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frm760UploadDataShow));
            DataGridViewCellStyle alternatingRowsStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowsStyle = new DataGridViewCellStyle();
            this.toolStrip1 = new ToolStrip();
            this.tbExport = new ToolStripButton();
            this.tbCancel = new ToolStripButton();
            this.statusStrip1 = new StatusStrip();
            this.LblChatViewPonitNum1 = new ToolStripStatusLabel();
            this.DGVdataShow = new DataGridView();
            this.splitter1 = new Splitter();
            this.panel1 = new Panel();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((ISupportInitialize)(this.DGVdataShow)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = Color.FromArgb(201, 218, 241);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.tbExport,
            this.tbCancel});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tbExport
            // 
            resources.ApplyResources(this.tbExport, "tbExport");
            this.tbExport.Name = "tbExport";
            this.tbExport.Click += new EventHandler(this.tbExport_Click);
            // 
            // tbCancel
            // 
            resources.ApplyResources(this.tbCancel, "tbCancel");
            this.tbCancel.Name = "tbCancel";
            this.tbCancel.Click += new EventHandler(this.tbCancel_Click);
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.LblChatViewPonitNum1});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // LblChatViewPonitNum1
            // 
            resources.ApplyResources(this.LblChatViewPonitNum1, "LblChatViewPonitNum1");
            this.LblChatViewPonitNum1.Name = "LblChatViewPonitNum1";
            // 
            // DGVdataShow
            // 
            resources.ApplyResources(this.DGVdataShow, "DGVdataShow");
            this.DGVdataShow.AllowUserToAddRows = false;
            this.DGVdataShow.AllowUserToDeleteRows = false;
            alternatingRowsStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            alternatingRowsStyle.BackColor = Color.AliceBlue;
            alternatingRowsStyle.Font = new Font("Calibri", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.DGVdataShow.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.DGVdataShow.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.DGVdataShow.BackgroundColor = SystemColors.Control;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("Calibri", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.False;
            this.DGVdataShow.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.DGVdataShow.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Calibri", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.DGVdataShow.DefaultCellStyle = defaultCellStyle;
            this.DGVdataShow.Name = "DGVdataShow";
            this.DGVdataShow.ReadOnly = true;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            rowHeadersStyle.BackColor = SystemColors.Control;
            rowHeadersStyle.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.DGVdataShow.RowHeadersDefaultCellStyle = rowHeadersStyle;
            rowsStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.DGVdataShow.RowsDefaultCellStyle = rowsStyle;
            this.DGVdataShow.RowTemplate.Height = 23;
            this.DGVdataShow.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // frm760UploadDataShow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.DGVdataShow);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frm760UploadDataShow";
            this.FormClosing += new FormClosingEventHandler(this.frm760UploadDataShow_FormClosing);
            this.Load += new EventHandler(this.frm760UploadDataShow_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((ISupportInitialize)(this.DGVdataShow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
