/*
 * Loads one record's channel readings from the database into a read-only grid, draws one chart per
 * channel below it, and exports the record with chart snapshots to an .xls workbook or a PDF
 * converted from one. The constructor stores the record fields and calls InitializeForm, which
 * calls ViewMeasureData to fill tableGlobal, ChannelNames and the grid column tooltips. It then
 * builds one chart host per channel with BulidPaintExp and ShowChartViewByColumnNum, which reads
 * those tooltips, so the grid must be filled first. Export copies a template workbook, passes the
 * record rows and fresh snapshots from GetChartSnapshot to ExportHelper, and converts to PDF when
 * asked. Closing resets a global flag set in the constructor and releases the table and chart
 * hosts.
 */
namespace BrareLia.Forms
{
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
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Selbera.DynamicDataDisplay.Controls.Points;

    public class frmPPIUploadDataShow : Form
    {
        private ToolStrip toolStrip1;
        private ToolStripButton tbExport;
        private ToolStripButton tbCancel;
        private StatusStrip statusStrip1;
        /// <summary>
        /// Hidden while the form loads, then shows the grid's row count followed by localized text.
        /// </summary>
        private ToolStripStatusLabel LblChatViewPonitNum1;
        private DataGridView DGVdataShow;
        private Splitter splitter1;
        /// <summary>
        /// Holds the chart hosts and the splitters between them; GetChartSnapshot depends on the
        /// order in which InitializeForm adds them.
        /// </summary>
        private Panel panel1;

        /// <summary>
        /// Starts as frmDataManager.IsChoosePDF, copied at the end of InitializeForm; Export then
        /// sets it from the extension the user picks. It decides the readiness check and which
        /// filter the save dialog lists first.
        /// </summary>
        public bool IsChoosePDFExport { get; set; }
        public string RecordID { get; set; }
        public string StartTime { get; set; }
        public string Interval { get; set; }
        public string SN { get; set; }
        public string RecordName { get; set; }
        public string RecordNumber { get; set; }
        /// <summary>
        /// Stays empty unless Export assigns a new certificate number and the database update for
        /// it succeeds.
        /// </summary>
        public string RecordNumberResult = "";

        /// <summary>
        /// One deduplicated name per channel row, in query order; entry i is grid column i + 2 and
        /// chart i.
        /// </summary>
        private List<string> ChannelNames = new List<string>();
        /// <summary>
        /// Replaced by the grid table at the end of ViewMeasureData; if loading fails it stays an
        /// empty table, and ShowChartViewByColumnNum then draws nothing.
        /// </summary>
        public DataTable tableGlobal = new DataTable();
        /// <summary>
        /// Chart hosts in channel order, disposed when the form closes.
        /// </summary>
        private List<ElementHost> AllChart = new List<ElementHost>();

        /// <summary>
        /// Names already handed out, checked by ReNameRecordname so that no two grid columns get
        /// the same name.
        /// </summary>
        List<string> AddedChannelNames = new List<string>();

        /// <summary>
        /// Screenshots taken while the charts are built at load; Export takes fresh ones through
        /// GetChartSnapshot instead.
        /// </summary>
        List<BitmapSource> bitmaps = new List<BitmapSource>();
        private IContainer components = null;

        /// <summary>
        /// The grid is built from the database by record ID; tb is kept only in Tag. startTime must
        /// parse as a DateTime and interval as a number of seconds for ViewMeasureData to fill any
        /// rows.
        /// </summary>
        public frmPPIUploadDataShow(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber, string Rname, string RNumber)
        {
            this.InitializeComponent();
            // Raised for the lifetime of the form and cleared in the FormClosing handler.
            BrareLia.Base.GlobalParameters.IsNeedFhowAllDate = true;
            this.SN = SerialNumber;
            this.StartTime = startTime.ToString();
            this.Interval = interval;
            this.RecordName = Rname;
            this.Tag = tb;
            this.RecordNumber = RNumber;
            this.RecordID = ReCordIDValue;
            // Must run after the fields above are set, because it reads RecordID, StartTime and
            // Interval.
            this.InitializeForm();
        }

        /// <summary>
        /// Scrolls the chart panel when the wheel turns over it. The point is shifted by the form's
        /// location so it can be compared with the panel's screen rectangle. Example: with the
        /// scroll value at 300 and a Delta of 120, the new position is (0, 180), moving the view
        /// up.
        /// </summary>
        private void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            p.Offset(base.Location.X, base.Location.Y);
            if (this.panel1.RectangleToScreen(this.panel1.DisplayRectangle).Contains(p))
            {
                this.panel1.AutoScrollPosition = new Point(0, this.panel1.VerticalScroll.Value - e.Delta);
            }
        }

        private void frmUploadDataShow_Load(object sender, EventArgs e)
        {
        }

        private void frmUploadDataShow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears the flag the constructor raised, then releases the table and chart hosts.
            BrareLia.Base.GlobalParameters.IsNeedFhowAllDate = false;
            this.DisposeResource();
        }

        /// <summary>
        /// 导出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbExport_Click(object sender, EventArgs e)
        {
            Export();
        }

        private void tbCancel_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which does the cleanup.
            base.Close();
        }

        /// <summary>
        /// 导出回线数据报告导出
        /// </summary>
        public void Export()
        {
            try
            {
                // When PDF is preselected and the helper is not ready to convert, the export ends
                // before any dialog opens.
                if (this.IsChoosePDFExport && !BrareLia.BizLogic.ExportHelper.IsReadyToTurnPDF())
                {
                    return;
                }
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // Uses the configured default directory and falls back to the application's
                // documents folder when that setting is empty.
                var defaultDirectory = BrareLia.DataAccess.SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(defaultDirectory))
                {
                    defaultDirectory = BrareLia.Base.GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }

                saveFileDialog.InitialDirectory = defaultDirectory;
                string filter = string.Empty;
                string excelFilter = "Excel Files(*.xls)|*.xls";
                string pdfFilter = "PDF File(*.PDF)|*.PDF";
                // The dialog starts on its first filter, so the preselected format is listed
                // first.
                if (!this.IsChoosePDFExport)
                {
                    filter = excelFilter + "|" + pdfFilter;
                }
                else
                {
                    filter = pdfFilter + "|" + excelFilter;
                }
                saveFileDialog.Filter = filter;
                saveFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                // The proposed file name is the serial number, followed by an underscore and the
                // record name when there is one.
                if (string.IsNullOrEmpty(this.RecordName))
                {
                    saveFileDialog.FileName = this.SN;
                }
                else
                {
                    saveFileDialog.FileName = this.SN + "_" + this.RecordName;
                }
                string templatePath;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // A record without a number gets the next certificate number. The counter is
                    // advanced and saved, and RecordNumberResult set, only if the database accepts
                    // the number; otherwise the new number is kept only in RecordNumber.
                    if (string.IsNullOrEmpty(this.RecordNumber))
                    {
                        BrareLia.Base.CertificateNumber number = new BrareLia.Base.CertificateNumber();
                        number.LoadSetting();
                        this.RecordNumber = number.ToString();
                        if (BrareLia.DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(this.RecordID, this.RecordNumber))
                        {
                            number.CertNumber++;
                            number.Save();
                            this.RecordNumberResult = this.RecordNumber;
                        }
                    }
                    try
                    {
                        // A PDF choice is built first as an .xls spreadsheet in the temp folder
                        // and converted afterwards. The flag set here replaces the one the
                        // form started with.
                        if (Path.GetExtension(saveFileDialog.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            this.IsChoosePDFExport = true;
                            saveFileDialog.FileName = Path.ChangeExtension(saveFileDialog.FileName, ".xls");
                        }
                        else
                        {
                            this.IsChoosePDFExport = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Debug(ex.ToString());
                    }
                }
                else
                {
                    // Cancelling the dialog ends the export with nothing written.
                    return;
                }

                // May copy the shipped template into the custom template folder on first use.
                templatePath = SetTemplatePath();
                try
                {
                    this.Cursor = Cursors.WaitCursor;

                    // For PDF the workbook goes to a temporary .xls path from ExportHelper; for
                    // Excel the chosen file is overwritten. The read-only attribute, which a
                    // copied template may carry, is cleared so the workbook can be written.
                    var s = IsChoosePDFExport ? BrareLia.BizLogic.ExportHelper.TempWorkbookPath(".xls") : saveFileDialog.FileName;
                    File.Copy(templatePath,s , true);
                    Base.Utilities.RemoveFileReadOnly(s);

                    List<string> ColumnNames = new List<string>();
                    // Charts are refit and captured again at export time rather than reusing the
                    // load-time bitmaps.
                    List<BitmapSource> b = GetChartSnapshot();
                    for (int j = 0; j < this.tableGlobal.Columns.Count; j++)
                    {
                        ColumnNames.Add( this.tableGlobal.Columns[j].ColumnName);
                    }

                    // The exported rows come from the record query, not from the grid table.
                    var tab= BrareLia.DataAccess.LogIIRecord.Instance.GetLogIIRecords(this.RecordID);

                   
                    BrareLia.BizLogic.ExportHelper.ExportMultiData(s, tab, b);
                    string pdfFile = s;

                    if (IsChoosePDFExport)
                    {
                        // The chosen name was changed to .xls above, so this turns it back into a
                        // PDF path, for example Run1.xls into Run1.PDF.
                        pdfFile = saveFileDialog.FileName.Replace(".xls", ".PDF");
                        // On success the temporary workbook is deleted, and a failed delete is
                        // only logged. On failure an error is shown and the method returns before
                        // the open prompt, with the finally block still restoring the cursor.
                        if (BrareLia.BizLogic.ExportHelper.XLSConvertToPDF(s, pdfFile))
                        {
                            if (File.Exists(s))
                            {
                                try
                                {
                                    File.Delete(s);
                                }
                                catch (Exception e)
                                {
                                    LogWrapper.Debug(e.ToString());
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }
                    // No is the default button; Yes opens the finished file with its associated
                    // program. For Excel, pdfFile still holds the workbook path.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        Process.Start(pdfFile);
                    }
                }
                catch (Exception ex)
                {
                    // Failures while writing or converting are logged and reported with the
                    // generic export-failed text.
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                // Errors before the dialog returns, such as reading settings, show the exception's
                // own message.
                MessageBox.Show(ex.Message, LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Wires wheel scrolling, fills the grid, then builds one chart per channel name. Charts
        /// are added to the panel from last to first, each followed by a splitter docked at the
        /// bottom. With no channels no charts are built, but the row count label is still set.
        /// </summary>
        private void InitializeForm()
        {
            base.MouseWheel += new MouseEventHandler(this.FormSample_MouseWheel);
            this.LblChatViewPonitNum1.Visible = false;
            this.DGVdataShow.ShowCellToolTips = true;
            // Must come first: it fills ChannelNames and the column tooltips that chart building
            // reads.
            this.ViewMeasureData(this.RecordID);
            this.DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            if (this.ChannelNames.Count > 0)
            {
                for (int i = 0; i < this.ChannelNames.Count; i++)
                {
                    ElementHost item = this.BulidPaintExp();
                    ElementHost host = this.ShowChartViewByColumnNum(this.tableGlobal, i, item, ChannelNames[i]);
                    this.AllChart.Add(host);
                }
                for (int j = this.AllChart.Count - 1; j > -1; j--)
                {
                    Splitter splitter = new Splitter();
                    splitter.Dock = DockStyle.Bottom;
                    this.panel1.Controls.Add(this.AllChart[j]);
                    this.panel1.Controls.Add(splitter);
                }
            }
            this.LblChatViewPonitNum1.Visible = true;
            this.LblChatViewPonitNum1.Text = this.DGVdataShow.Rows.Count + LangService.Resources["ShowRecordCountN"];
            // The PDF preference is taken only after loading, so ViewMeasureData and chart
            // building never see it.
            this.IsChoosePDFExport = frmDataManager.IsChoosePDF;
        }

        /// <summary>
        /// Builds a table with ID, Time and one text column per channel, binds it to the grid, and
        /// sets tooltips and headers. In each channel info row, item 0 gives the ID used to fetch
        /// readings and item 5 the name. Items 2, 3 and 4 form the tooltip: values 0, 100 and kPa
        /// give "(0-100)kPa". Any exception is logged and leaves tableGlobal as it was.
        /// </summary>
        private void ViewMeasureData(string recordID)
        {
            try
            {
                // Clears earlier rows so the grid can be filled again.
                if (this.DGVdataShow.Rows.Count > 0)
                {
                    this.DGVdataShow.Rows.Clear();
                }
                if (!string.IsNullOrEmpty(recordID))
                {
                    List<string> channelInfoIDs = new List<string>();
                    List<BrareLia.DataAccess.BrareLiaDataSet.ADT760ChannelDataDataTable> channelDataTables = new List<BrareLia.DataAccess.BrareLiaDataSet.ADT760ChannelDataDataTable>();
                    var channelInfo = BrareLia.DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);
                    List<string> channelRanges = new List<string>();
                    for (int i = 0; i < channelInfo.Rows.Count; i++)
                    {
                        channelInfoIDs.Add(channelInfo.Rows[i].ItemArray[0].ToString());
                        string item = channelInfo.Rows[i].ItemArray[5].ToString();
                        string name = ReNameRecordname(item);
                        this.AddedChannelNames.Add(name);
                        string channelName = name;
                        int count = this.ChannelNames.Count;
                        this.ChannelNames.Add(channelName);
                        string range = "(" + channelInfo.Rows[i].ItemArray[2].ToString() + "-" + channelInfo.Rows[i].ItemArray[3].ToString() + ")" + channelInfo.Rows[i].ItemArray[4].ToString();
                        channelRanges.Add(range);
                    }
                    for (int j = 0; j < channelInfoIDs.Count; j++)
                    {
                        var adt760DataTable = BrareLia.DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(channelInfoIDs[j]);
                        channelDataTables.Add(adt760DataTable);
                    }

                    // The row count comes from the first channel only, and every other channel is
                    // read with the same row index. Each channel must therefore have at least as
                    // many rows as the first. With no channels, channelInfoIDs[0] throws and the catch below
                    // leaves the grid empty.
                    BrareLia.DataAccess.BrareLiaDataSet.ADT760ChannelDataDataTable firstChannelData = BrareLia.DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(channelInfoIDs[0]);
                    DataTable table = new DataTable();
                    DataColumn column = new DataColumn("ID");
                    table.Columns.Add(column);
                    DataColumn timeColumn = new DataColumn("Time");
                    table.Columns.Add(timeColumn);

                    foreach (string columnName in this.ChannelNames)
                    {
                        DataColumn channelColumn = new DataColumn(columnName);
                        table.Columns.Add(channelColumn);
                    }

                    // If item 3 of the first channel's first row is empty, times are computed as
                    // StartTime plus Interval times the row index. Example: 10:00:00 with interval
                    // 30 gives 10:01:00 for k = 2. Otherwise item 3 of each first-channel row is
                    // shown as the time. The choice is made once from row 0 and applies to every
                    // row.
                    DateTime time = DateTime.Parse(this.StartTime);
                    double intervalSeconds = Convert.ToDouble(this.Interval);
                    for (int k = 0; k < firstChannelData.Rows.Count; k++)
                    {
                        DataRow row = table.NewRow();
                        row[0] = k + 1;
                        if (string.IsNullOrEmpty(channelDataTables[0].Rows[0].ItemArray[3].ToString()))
                        {
                            // Computed times are rounded to four decimals as decimals; empty
                            // readings leave the cell blank. The columns have no type set, so
                            // values are stored as text.
                            row[1] = time.AddSeconds(intervalSeconds * ((double)k));
                            for (int m = 0; m < channelDataTables.Count; m++)
                            {
                                object reading = channelDataTables[m].Rows[k].ItemArray[1];
                                if (!string.IsNullOrEmpty(reading.ToString()))
                                {
                                    row[this.ChannelNames[m]] = Math.Round(Convert.ToDecimal(reading), 4);
                                    if (this.ChannelNames[m].Equals("Inner_Electricity") && row[this.ChannelNames[m]].ToString().Equals("0"))
                                    {
                                        // A zero reading in the Inner_Electricity column would
                                        // otherwise be stored as the text 0.
                                        row[this.ChannelNames[m]] = "0.0000";
                                    }
                                }
                            }
                            table.Rows.Add(row);
                        }
                        else
                        {
                            row[1] = channelDataTables[0].Rows[k].ItemArray[3];
                            for (int n = 0; n < channelDataTables.Count; n++)
                            {
                                object reading = channelDataTables[n].Rows[k].ItemArray[1];
                                if (!string.IsNullOrEmpty(reading.ToString()))
                                {
                                    // With stored times, readings are rounded to five decimals as
                                    // doubles instead.
                                    row[this.ChannelNames[n]] = Math.Round(Convert.ToDouble(reading), 5);
                                }
                            }
                            table.Rows.Add(row);
                        }
                    }
                    this.DGVdataShow.DataSource = table;

                    // Relies on the grid generating its columns in table order, so channel i sits
                    // after ID and Time at index 2 + i.
                    for (int i1 = 0; i1 < channelRanges.Count; i1++)
                    {
                        this.DGVdataShow.Columns[2 + i1].ToolTipText = channelRanges[i1];
                    }
                    // PRESSURE, TEMPERATURE and HUMIDITY get localized headers with the unit of
                    // the first info row of that name. If no such row exists, reading Unit throws
                    // and the catch below logs it before tableGlobal is assigned.
                    for (int i1 = 0; i1 < this.DGVdataShow.ColumnCount; i1++)
                    {
                        if (this.DGVdataShow.Columns[i1].Name == "ID")
                        {
                            this.DGVdataShow.Columns[i1].HeaderText = LangService.Resources["ID"];
                        }
                        else if (this.DGVdataShow.Columns[i1].Name == "Time")
                        {
                            this.DGVdataShow.Columns[i1].HeaderText = LangService.Resources["Time"];
                        }
                        else if (this.DGVdataShow.Columns[i1].Name == "PRESSURE")
                        {
                            var u = channelInfo.FirstOrDefault(c => c.ChannelName == "PRESSURE").Unit;
                            this.DGVdataShow.Columns[i1].HeaderText = LangService.Resources["ChartView_Pressure"]
                                + "(" + u + ")";
                        }
                        else if (this.DGVdataShow.Columns[i1].Name == "TEMPERATURE")
                        {
                            var u = channelInfo.FirstOrDefault(c => c.ChannelName == "TEMPERATURE").Unit;
                            this.DGVdataShow.Columns[i1].HeaderText = LangService.Resources["ChartView_Temperature"]
                                + "(" + u + ")";
                        }
                        else if (this.DGVdataShow.Columns[i1].Name == "HUMIDITY")
                        {
                            var u = channelInfo.FirstOrDefault(c => c.ChannelName == "HUMIDITY").Unit;
                            this.DGVdataShow.Columns[i1].HeaderText = LangService.Resources["ChartView_Humidity"]
                                + "(" + u + ")";
                        }
                        else
                        {
                            // Taken from the channel of this column, as a duplicate's column name
                            // carries a suffix that no channel name has.
                            var u = channelInfo[i1 - 2].Unit;
                            this.DGVdataShow.Columns[i1].HeaderText = this.DGVdataShow.Columns[i1].HeaderText
                                + "(" + u + ")";
                        }
                    }

                    // Assigned only after every header is set, so a failure above leaves the
                    // charts with no rows to draw.
                    this.tableGlobal = table;
                }
            }
            catch (Exception exception)
            {
                LogWrapper.Exception(exception);
            }
        }

        /// <summary>
        /// 比较名称是否相同,相同则重命名
        /// </summary>
        /// <param name="recordName">传入的曲线名</param>
        /// <returns></returns>
        private string ReNameRecordname(string recordName)
        {
            if (AddedChannelNames.Count > 0)
            {
                for (int i = 0; i < AddedChannelNames.Count; i++)
                {
                    if (AddedChannelNames[i].Equals(recordName))
                    {
                        recordName = recordName + "_" + i;
                        return ReNameRecordname(recordName);
                    }
                }
            }
            return recordName;
        }

        /// <summary>
        /// Fills the given chart host with channel num, read from table column num + 2, and returns
        /// the same host. The header is the column name up to the first slash. Each point's
        /// TimeLong is measured from the first row's time. Rows whose time or value fails to parse,
        /// such as a blank reading, are logged and left out. Nothing is drawn when the table is
        /// null or empty.
        /// </summary>
        private ElementHost ShowChartViewByColumnNum(DataTable table, int num, ElementHost ChartViewPressure, string channelName)
        {
            if ((table != null) && (table.Rows.Count > 0))
            {
                try
                {
                    string[] strArray = table.Columns[num + 2].ColumnName.Split(new char[] { '/' });
                    string channelChartName = strArray[0];
                    ((ChartView)ChartViewPressure.Child).HeaderText = ChartHeadText(channelChartName);
                    double maxValue = double.NaN;
                    double minValue = double.NaN;
                    List<TimeAxisLineChartPoint> list = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> list2 = new List<TimeAxisLineChartPoint>();
                    if (table.Rows.Count > 0)
                    {
                        DateTime time = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            try
                            {
                                DateTime time2 = DateTime.Parse(table.Rows[i].ItemArray[1].ToString());
                                TimeAxisLineChartPoint item = new TimeAxisLineChartPoint();
                                item.TimeAt = time2;
                                item.TimeLong = time2 - time;
                                item.YValue = double.Parse(table.Rows[i].ItemArray[2 + num].ToString());
                                list.Add(item);
                                if ((double.IsNaN(maxValue) || (maxValue < item.YValue)))
                                {
                                    maxValue = item.YValue;
                                }
                                if ((double.IsNaN(minValue) || (minValue > item.YValue)))
                                {
                                    minValue = item.YValue;
                                }
                            }
                            catch (Exception ex)
                            {
                                LogWrapper.Exception(ex);
                            }
                        }
                    }
                    try
                    {
                        ObservableDataSource<TimeAxisLineChartPoint> dataSource = new ObservableDataSource<TimeAxisLineChartPoint>();
                        ObservableDataSource<TimeAxisLineChartPoint> dataSource2 = new ObservableDataSource<TimeAxisLineChartPoint>();
                        dataSource = new ObservableDataSource<TimeAxisLineChartPoint>();
                        dataSource2 = new ObservableDataSource<TimeAxisLineChartPoint>();
                        // Alarm limits are looked up by record ID and channel name. Each enabled
                        // limit, flagged by the text "True", becomes a two-point horizontal line
                        // from the first to the last row's time. Lookup failures are only logged,
                        // so the data line is still drawn.
                        var lInfo = BrareLia.DataAccess.NewDSet.MultiChannelAlarm.Instance.GetDataByChannelInfoID(this.RecordID, channelName);
                        if ((lInfo != null) && (lInfo.Rows.Count > 0))
                        {
                            if (lInfo[0].IsUpValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint upStart = new TimeAxisLineChartPoint();
                                upStart.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                upStart.TimeLong = new TimeSpan(0, 0, 0);
                                upStart.YValue = lInfo[0].AlarmUp;
                                TimeAxisLineChartPoint upEnd = new TimeAxisLineChartPoint();
                                upEnd.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                upEnd.TimeLong = upEnd.TimeAt - upStart.TimeAt;
                                upEnd.YValue = lInfo[0].AlarmUp;
                                dataSource.Collection.Add(upStart);
                                dataSource.Collection.Add(upEnd);
                                ((ChartView)ChartViewPressure.Child).AddLineGraph(dataSource, BrareLia.Module.UcMeterBase.AlarmLineUpColorMainForm,
                                   BrareLia.Module.UcMeterBase.LineWidthInMainForm, BrareLia.Module.UcMeterBase.AlarmLineUpInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }
                            if (lInfo[0].IsDownValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint downStart = new TimeAxisLineChartPoint();
                                downStart.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                downStart.TimeLong = new TimeSpan(0, 0, 0);
                                downStart.YValue = lInfo[0].AlarmDown;
                                TimeAxisLineChartPoint downEnd = new TimeAxisLineChartPoint();
                                downEnd.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                downEnd.TimeLong = downEnd.TimeAt - downStart.TimeAt;
                                downEnd.YValue = lInfo[0].AlarmDown;
                                dataSource2.Collection.Add(downStart);
                                dataSource2.Collection.Add(downEnd);
                                ((ChartView)ChartViewPressure.Child).AddLineGraph(dataSource2, BrareLia.Module.UcMeterBase.AlarmLineDownColorMainForm,
                                    BrareLia.Module.UcMeterBase.LineWidthInMainForm, BrareLia.Module.UcMeterBase.AlarmLineDownInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Debug(ex.ToString());
                    }
                    // The readings are drawn in red at width 2, named after the grid column, then
                    // the view is fitted to them.
                    ObservableDataSource<TimeAxisLineChartPoint> lineSource = new ObservableDataSource<TimeAxisLineChartPoint>();
                    lineSource.Collection.Clear();
                    lineSource.AppendMany(list);
                    ((ChartView)ChartViewPressure.Child).AddLineGraph(lineSource, System.Windows.Media.Colors.Red, 2.0, table.Columns[num + 2].ColumnName);
                    ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                    ((ChartView)ChartViewPressure.Child).FitToView();
                    // The axis title is the tooltip text after its first closing parenthesis:
                    // "(0-100)kPa" gives "kPa". A tooltip without one makes the index throw, and
                    // the outer catch skips the screenshot.
                    string[] strArray2 = this.DGVdataShow.Columns[2 + num].ToolTipText.Split(new char[] { ')' });
                    ((ChartView)ChartViewPressure.Child).LeftTitleText = strArray2[1];
                    // A load-time snapshot; Export does not read this list.
                    bitmaps.Add(((ChartView)ChartViewPressure.Child).plotter.CreateScreenshot());
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
            return ChartViewPressure;
        }

        /// <summary>
        /// Creates an empty chart host docked at the top, 562 by 583 pixels; docking makes its
        /// width follow the panel.
        /// </summary>
        private ElementHost BulidPaintExp()
        {
            ElementHost host = new ElementHost();
            host.Child = new ChartView(false);
            host.Dock = DockStyle.Top;
            host.Size = new Size(0x232, 0x247);
            return host;
        }

        /// <summary>
        /// Returns the channel name unchanged for use as the chart header.
        /// </summary>
        private string ChartHeadText(string ChannelName)
        {
            string str = "";
            try
            {
                str = ChannelName;
            }
            catch
            {
                str = ChannelName + " " + LangService.Resources["Unit_ChannelChart"];
            }
            return str;
        }

        /// <summary>
        /// Picks the language-specific multi-data template, for example
        /// Template_English_Multi_Data.xls. When the profile's TemplateStyle is Custom, the file in
        /// the custom folder is used, copied from the shipped Templates folder if absent. Otherwise
        /// the shipped template is used directly.
        /// </summary>
        private static string SetTemplatePath()
        {
            string mFileName = string.Empty;
            if (Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                mFileName = BrareLia.Base.GlobalParameters.CustomCertificateTemplateDirectoryPath +
                    string.Format("\\Template_{0}_Multi_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                if (!File.Exists(mFileName))
                {
                    File.Copy(Application.StartupPath +
                        string.Format("\\Templates\\Template_{0}_Multi_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), mFileName);
                }
            }
            else
            {
                mFileName = Application.StartupPath +
                    string.Format("\\Templates\\Template_{0}_Multi_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
            }

            return mFileName;
        }

        /// <summary>
        /// 获取图标快照
        /// </summary>
        /// <returns></returns>
        private List<BitmapSource> GetChartSnapshot()
        {
            List<BitmapSource> l = new List<BitmapSource>();
            foreach (Control control in this.panel1.Controls)
            {
                if (control is ElementHost)
                {
                    ElementHost host = (ElementHost)control;
                    ((ChartView)host.Child).FitToView();
                    BitmapSource item = ((ChartView)host.Child).plotter.CreateScreenshot();
                    l.Add(item);
                }
            }
            if (l != null && l.Count > 0)
            {
                l = l.ToArray().Reverse().ToList();
            }
            return l;
        }

        /// <summary>
        /// Disposes the grid table and each chart host and drops the references; bitmaps are only
        /// cleared, since BitmapSource is not disposable. Any exception here is swallowed so that
        /// closing continues.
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
                if (AllChart != null)
                {
                    for (int i = 0; i < AllChart.Count; i++)
                    {
                        AllChart[i].Dispose();
                        if (AllChart[i] != null)
                        {
                            AllChart[i] = null;
                        }
                    }
                }
                if (bitmaps != null)
                {
                    for (int j = 0; j < bitmaps.Count; j++)
                    {
                        bitmaps[j] = null;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releases designer components, then the base form's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(frmPPIUploadDataShow));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbExport = new System.Windows.Forms.ToolStripButton();
            this.tbCancel = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.LblChatViewPonitNum1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.DGVdataShow = new System.Windows.Forms.DataGridView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVdataShow)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbExport,
            this.tbCancel});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tbExport
            // 
            resources.ApplyResources(this.tbExport, "tbExport");
            this.tbExport.Name = "tbExport";
            this.tbExport.Click += new System.EventHandler(this.tbExport_Click);
            // 
            // tbCancel
            // 
            resources.ApplyResources(this.tbCancel, "tbCancel");
            this.tbCancel.Name = "tbCancel";
            this.tbCancel.Click += new System.EventHandler(this.tbCancel_Click);
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DGVdataShow.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGVdataShow.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.DGVdataShow.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGVdataShow.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DGVdataShow.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGVdataShow.DefaultCellStyle = dataGridViewCellStyle3;
            this.DGVdataShow.Name = "DGVdataShow";
            this.DGVdataShow.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGVdataShow.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DGVdataShow.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.DGVdataShow.RowTemplate.Height = 23;
            this.DGVdataShow.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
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
            // frmDPCEXUploadDataShow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.DGVdataShow);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmDPCEXUploadDataShow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmUploadDataShow_FormClosing);
            this.Load += new System.EventHandler(this.frmUploadDataShow_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVdataShow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
