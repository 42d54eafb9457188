/*
 * Shows the measurement data of one uploaded PGC2 record as a read-only grid with one time-axis
 * chart per channel, and exports both to an Excel workbook or a PDF. The constructor stores the
 * record fields. ViewMeasureData then queries the channel info and channel data tables, builds a
 * DataTable with ID, Time and one column per channel, binds it to the grid and keeps it in
 * tableGlobal. ViewChart builds a hosted WPF chart for each entry of ChannelNames from that table,
 * so it must run after ViewMeasureData. The search option control's ReRender callback clears the
 * shared lists and the chart panel and repeats both steps. Export copies a language-specific
 * template, writes tableGlobal, the record table held in Tag and chart snapshots into it, and can
 * convert the result to PDF.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using BrareLia.DataAccess.NewDSet.NewDataSetTableAdapters;
using BrareLia.Forms;
using BrareLia.Forms.FrmData;
using BrareLia.Module;
using Selbera.Comm.Devices.PGC2;
using Selbera.DynamicDataDisplay.Controls.Charts;
using Selbera.DynamicDataDisplay.Controls.Points;

namespace BrareLia.Forms
{
    public partial class frmPGC2UploadDataShow : Form
    {
        /// <summary>
        /// Controls that InitializeComponent in the designer part creates, docks and wires to the
        /// Click, Load and FormClosing handlers.
        /// </summary>
        private ToolStrip toolStrip1;
        private ToolStripButton tbExport;
        private ToolStripButton tbCancel;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel LblChatViewPonitNum1;
        private SplitContainer splitContainer1;
        private Panel panel1;
        private Splitter splitter1;
        private DataGridView DGVdataShow;
        private frmSearchOption frmSearchOption1;
        /// <summary>
        /// Set to the newly generated record number only when an export assigned one and the
        /// database update succeeded; otherwise it stays empty.
        /// </summary>
        public string RecordNumberResult = "";


        /// <summary>
        /// Unique per-record channel names, in channel info row order; index j matches the grid
        /// column 2 + j, the data table ADT760Tables[j] and the chart built at position j.
        /// </summary>
        private List<string> ChannelNames = new List<string>();
        /// <summary>
        /// The table bound to the grid; Export takes its column names and rows as the data to
        /// write.
        /// </summary>
        public DataTable tableGlobal = new DataTable();
        /// <summary>
        /// Chart hosts in ChannelNames order; ReRender clears it and DisposeResource disposes each
        /// one.
        /// </summary>
        private List<ElementHost> AllChart = new List<ElementHost>();
        /// <summary>
        /// Names already given out in this pass, which ReNameRecordname checks to keep column names
        /// unique; it is cleared together with ChannelNames.
        /// </summary>
        private List<string> AddedChannelNames = new List<string>();

        /// <summary>
        /// Screenshot of each chart, taken as it is built in ShowChartViewByColumnNum;
        /// DisposeResource drops the references.
        /// </summary>
        private List<BitmapSource> bitmaps = new List<BitmapSource>();

        /// <summary>
        /// tb is the record-info table kept in Tag, whose rows Export reads as key/value pairs.
        /// startTime and interval must parse as a date and as a number of seconds, because
        /// ViewMeasureData relies on both.
        /// </summary>
        public frmPGC2UploadDataShow(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber,
            string Rname, string RNumber)
        {
            // Raised while this form is open; FormClosing sets it back to false.
            GlobalParameters.IsNeedFhowAllDate = true;
            SN = SerialNumber;
            // These properties must be set before ViewMeasureData runs below, because it reads
            // StartTime, Interval and RecordID.
            StartTime = startTime.ToString(); Interval = interval; RecordName = Rname;
            this.Tag = tb;
            RecordNumber = RNumber;
            RecordID = ReCordIDValue;
            // Must run before the ReRender assignment, since frmSearchOption1 is created here.
            InitializeComponent();

            // Called by the search option control to rebuild the view. It empties every shared
            // list and the chart panel first, so that ViewMeasureData and ViewChart start from
            // nothing, just as they do on the first build.
            this.frmSearchOption1.ReRender = () =>
            {
                try
                {   
                    // Disabling the form blocks input while the grid and charts are rebuilt; the
                    // finally block turns it back on even if rebuilding throws.
                    this.Enabled = false;
                    // The grid is unbound before the new table is built, so it does not show the
                    // old data during the rebuild.
                    this.DGVdataShow.DataSource = null;
                    AddedChannelNames.Clear();
                    ChannelNames.Clear();
                    this.AllChart.Clear();
                    this.panel1.Controls.Clear();
                    this.DGVdataShow.Update();

                    this.ViewMeasureData(RecordID);
                    this.ViewChart();
                }
                finally
                {
                    this.Enabled = true;
                }
            };

            // Wheel events reach the form rather than the chart panel, so the handler decides
            // whether to scroll panel1 itself.
            this.MouseWheel += new MouseEventHandler(FormSample_MouseWheel);

            this.LblChatViewPonitNum1.Visible = false;
            DGVdataShow.ShowCellToolTips = true;
            // Fills ChannelNames, the grid and tableGlobal; ViewChart below reads all three,
            // including the column tooltips.
            ViewMeasureData(RecordID);

            ViewChart();
            // The export format the data manager preselected; Export can change it to match the
            // extension the user picks.
            IsChoosePDFExport = frmDataManager.IsChoosePDF;
        }

        /// <summary>
        /// Builds one chart per channel, in ChannelNames order, then places them in panel1 and
        /// reports the row count in the status label.
        /// </summary>
        private void ViewChart()
        {
            DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            if (ChannelNames.Count > 0)
            {
                for (int i = 0; i < ChannelNames.Count; i++)
                {
                    ElementHost chartViewPressure = BulidPaintExp();
                    // Only the Inner_Electricity channel is passed true, so only that curve may be
                    // thinned.
                    ElementHost ViewHost = ShowChartViewByColumnNum(tableGlobal, i, chartViewPressure, ChannelNames[i], ChannelNames[i].Equals("Inner_Electricity"));
                    this.AllChart.Add(ViewHost);
                }

                // WinForms docks the last-added control first. Adding the hosts in reverse order
                // therefore puts ChannelNames[0] at the top of the Top-docked stack. A
                // Bottom-docked splitter is added after each host.
                for (int i = this.AllChart.Count - 1; i > -1; i--)
                {
                    Splitter Csplitter = new Splitter();
                    Csplitter.Dock = DockStyle.Bottom;
                    this.panel1.Controls.Add(this.AllChart[i]);
                    this.panel1.Controls.Add(Csplitter);
                }
            }
            
            this.LblChatViewPonitNum1.Visible = true;
            // The label shows the grid row count followed by a localized suffix; it is made
            // visible even when there are no channels.
            this.LblChatViewPonitNum1.Text = string.Format("{0}{1}", DGVdataShow.Rows.Count, LangService.Resources["ShowRecordCountN"]);
        }

        /// <summary>
        /// Scrolls panel1 by the wheel delta when the pointer is over it. Example:
        /// VerticalScroll.Value 300 and a wheel-up Delta of 120 give AutoScrollPosition Y 180,
        /// moving the view up; a Delta of -120 gives 420.
        /// </summary>
        void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            System.Drawing.Point mouseScreenCoord = new System.Drawing.Point(e.X, e.Y);

            // Shifts the event position by the form's Location, so it can be compared with
            // panel1's rectangle in screen coordinates.
            mouseScreenCoord.Offset(Location.X, Location.Y);

            if (panel1.RectangleToScreen(panel1.DisplayRectangle).Contains(mouseScreenCoord))
            {
                panel1.AutoScrollPosition = new System.Drawing.Point(0, panel1.VerticalScroll.Value - e.Delta);
            }
        }
        /// <summary>
        /// 用于标识导出时导出对象为PDF格式
        /// </summary>
        public bool IsChoosePDFExport { get; set; }
        /// <summary>
        /// 记录ID
        /// </summary>
        public string RecordID { get; set; }
        /// <summary>
        /// 记录开始时间
        /// </summary>
        public string StartTime { get; set; }
        /// <summary>
        /// 记录间隔
        /// </summary>
        public string Interval { get; set; }
        /// <summary>
        /// PGC2序列号
        /// </summary>
        public string SN { get; set; }
        /// <summary>
        /// 记录名称
        /// </summary>
        public string RecordName { get; set; }
        /// <summary>
        /// 记录编号
        /// </summary>
        public string RecordNumber { get; set; }

        /// <summary>
        /// Left empty; all loading happens in the constructor.
        /// </summary>
        private void frmPGC2UploadDataShow_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clears the global flag set in the constructor, then releases the table and chart hosts.
        /// </summary>
        private void frmPGC2UploadDataShow_FormClosing(object sender, FormClosingEventArgs e)
        {
            GlobalParameters.IsNeedFhowAllDate = false;
            DisposeResource();
        }

        private void tbExport_Click(object sender, EventArgs e)
        {
            // The form name selects the snapshot mode in GetChartSnapshot, where this name fits
            // each chart to view before capture.
            this.Export("frmPGC2UploadDataShow");
        }

        private void tbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //导出数据，生成Excel
        public void Export(string whichForm)
        {
            // Interactive export flow: a save dialog, an optional record number assignment, then
            // the workbook is written from the template and optionally converted to PDF. The inner
            // catch shows a generic failure message; the outer catch shows the exception text.
            try
            {
                // When PDF is preferred but the converter is not ready, the export ends without a
                // dialog.
                if (IsChoosePDFExport && !ExportHelper.IsReadyToTurnPDF())
                {
                    return;
                }
                SaveFileDialog sfd = new SaveFileDialog();

                // The configured default directory is used when set; otherwise the application's
                // documents folder.
                string directory = SystemSet.Instance["DefaultDirectory"];

                if (string.IsNullOrEmpty(directory))
                {
                    directory = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                sfd.InitialDirectory = directory;
                string filter = string.Empty;
                string ExcelFilter = @"Excel Files(*.xls)|*.xls";
                string PDFFilter = @"PDF File(*.PDF)|*.PDF";

                // The preferred format is listed first, so it is the type the dialog starts with.
                if (!IsChoosePDFExport)
                {
                    filter = ExcelFilter + "|" + PDFFilter;
                }
                else
                {
                    filter = PDFFilter + "|" + ExcelFilter;
                }

                sfd.Filter = filter;
                sfd.Title = LangService.Resources["DataManager_ExportFile"];
                // Default file name: SN alone, or SN_RecordName when a record name exists.
                if (string.IsNullOrEmpty(RecordName))
                {
                    sfd.FileName = SN;
                }
                else
                {
                    sfd.FileName = SN + "_" + RecordName;
                }

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    #region
                    // A record that has no number gets the next certificate number when it is
                    // first exported.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        CertificateNumber cnumber = new CertificateNumber();
                        cnumber.LoadSetting();
                        RecordNumber = cnumber.ToString();
                        bool isChangeSuccess = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                        if (isChangeSuccess)
                        {
                            // The counter advances and is saved only after the database accepts
                            // the number. RecordNumber keeps the new value in memory either way.
                            cnumber.CertNumber++;
                            cnumber.Save();
                            RecordNumberResult = RecordNumber;
                        }
                    }
                    #endregion

                    #region
                    try
                    {
                        // A PDF choice is first written as an .xls workbook under the same name
                        // and converted afterwards; ".PDF" is matched in any letter case.
                        if (Path.GetExtension(sfd.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            IsChoosePDFExport = true;
                            sfd.FileName = Path.ChangeExtension(sfd.FileName, ".xls");
                        }
                        else
                        {
                            IsChoosePDFExport = false;
                        }
                    }
                    catch
                    { 
                       
                    }
                    #endregion
                }
                else
                {
                    return;
                }
                //获取数据集
                BrareLiaDataSet.LogIIPressureDataTable logIIPressureTable = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);

                BrareLiaDataSet.ADT760ChannelInfoDataTable channelInfoDataTable = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable recordTable = null;
                // Tag holds the record-info table passed to the constructor. Each row is a key in
                // column 0 and a value in column 1.
                if (Tag != null)
                {
                    recordTable = (DataTable)Tag;
                    try
                    {
                        foreach (var v in recordTable.Rows)
                        {
                            // Only a RecordNumber row with an empty value is filled with the
                            // current number; errors while scanning are ignored.
                            string s = (v as DataRow)[0].ToString();
                            //证书编号在未修改之前为空
                            if (s.Equals("RecordNumber") && string.IsNullOrEmpty((v as DataRow)[1].ToString()))
                            (v as DataRow)[1] = this.RecordNumber;
                        }
                    }
                    catch
                    { 
                      
                    }
                }
                // The template may be copied into the custom folder as a side effect; see
                // SetTemplatePath.
                string destTemplatePath = SetTemplatePath();

                try
                {
                    // The wait cursor is shown for the whole write; the finally block always
                    // restores the arrow.
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    // For PDF, the workbook is first built at a temporary path, and only the
                    // converted PDF goes to the chosen location.
                    string newFilePath = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : sfd.FileName;
                    // The template is copied over any existing file of that name and made writable
                    // before NPOI writes into it.
                    File.Copy(destTemplatePath, newFilePath, true);
                    Utilities.RemoveFileReadOnly(newFilePath);
                    List<string> expCols = new List<string>();
                    // Every tableGlobal column, including ID and Time, becomes an export column,
                    // in table order.
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        expCols.Add(tableGlobal.Columns[i].ColumnName);
                    }
                    // Passed by reference so the helper can advance it; this method does not read
                    // it afterwards.
                    int sheetNum = 1;
                    ExportHelper.DataTablePGC2ExcelbookNPOI(channelInfoDataTable, tableGlobal, recordTable, expCols.ToArray(),
                        newFilePath, "ADT760Upload", ref sheetNum, SN);

                    string sheetName = "Chart";
                    // Snapshots follow the order of panel1.Controls, which is the reverse of
                    // ChannelNames because ViewChart adds the hosts in reverse.
                    List<System.Drawing.Image> imgs = this.GetChartSnapshot(whichForm);
                    ExportHelper.ExportPGC2Excel(newFilePath, sheetName, imgs, destTemplatePath, true);
                    string filePath = newFilePath;

                    if (IsChoosePDFExport)
                    {
                        string fi = sfd.FileName;
                        // Example: a chosen "D:\out\SN_R.PDF" was turned into "D:\out\SN_R.xls"
                        // above, and the replacement gives back "D:\out\SN_R.PDF" as the PDF
                        // target.
                        filePath = fi.Replace(".xls", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(newFilePath, filePath))
                        {
                            // The temporary workbook is deleted only after a successful
                            // conversion; a failed delete is ignored and the file stays.
                            if (File.Exists(newFilePath))
                            {
                                try
                                {
                                    File.Delete(newFilePath);
                                }
                                catch
                                { 
                                }
                            }
                        }
                        else
                        {
                            // On conversion failure the temporary workbook is left in place, and
                            // the open prompt is skipped.
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }

                    // The default button is No. On Yes, Process.Start opens the file with the
                    // application associated with its extension.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(filePath);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    Cursor = System.Windows.Forms.Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Non-interactive variant: it writes the same data and chart sheets to the given path,
        /// with no dialog, no PDF step and no open prompt. sheetNum is reset to 1 and then updated
        /// by the helper. imagePathList is passed on to ExportPGC2Excel for the caller.
        /// </summary>
        public void Export(string whichForm, ref int sheetNum, string path, ref List<string> imagePathList)
        {
            try
            {
                #region
                // Same record number assignment as in the interactive Export.
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    CertificateNumber cnumber = new CertificateNumber();
                    cnumber.LoadSetting();
                    RecordNumber = cnumber.ToString();
                    bool isChangeSuccess = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                    if (isChangeSuccess)
                    {
                        cnumber.CertNumber++;
                        cnumber.Save();
                        RecordNumberResult = RecordNumber;
                    }
                }
                #endregion

                //获取数据集
                BrareLiaDataSet.LogIIPressureDataTable logIIPressureTable = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);

                BrareLiaDataSet.ADT760ChannelInfoDataTable channelInfoDataTable = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable recordTable = null;
                if (Tag != null)
                {
                    // Unlike the interactive Export, an empty RecordNumber row in this table is
                    // not filled in here.
                    recordTable = (DataTable)Tag;
                }
                string destTemplatePath = SetTemplatePath();

                try
                {
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    string newFilePath = path;
                    // The caller's path is overwritten with the template before data is written.
                    File.Copy(destTemplatePath, newFilePath, true);
                    Utilities.RemoveFileReadOnly(newFilePath);
                    List<string> expCols = new List<string>();
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        expCols.Add(tableGlobal.Columns[i].ColumnName);
                    }
                    sheetNum = 1;
                    ExportHelper.DataTablePGC2ExcelbookNPOI(channelInfoDataTable, tableGlobal, recordTable, expCols.ToArray(),
                        newFilePath, "ADT760Upload", ref sheetNum, SN);

                    string sheetName = "Chart";
                    List<System.Drawing.Image> imgs = this.GetChartSnapshot(whichForm);
                    ExportHelper.ExportPGC2Excel(newFilePath, sheetName, imgs, ref imagePathList);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    Cursor = System.Windows.Forms.Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void ViewMeasureData(string recordID)
        {
            // Rebuilds the grid from the database. One data table is fetched per channel, and one
            // row is made per row of the first channel's data. Any exception is only logged, and
            // tableGlobal keeps its previous value.
            try
            {
                if (DGVdataShow.Rows.Count > 0)
                {
                    DGVdataShow.Rows.Clear();
                }
                // With no record ID, the method returns without binding anything.
                if (string.IsNullOrEmpty(recordID))
                {
                    return;
                }
                List<string> channelDatasName = new List<string>();//历史数据表中的所有通道e
                List<BrareLiaDataSet.ADT760ChannelDataDataTable> ADT760Tables = new List<BrareLiaDataSet.ADT760ChannelDataDataTable>();

                //历史数据表,可以根据记录ID号和序列号查找
                BrareLiaDataSet.ADT760ChannelInfoDataTable channelInfoDataTable = null;
                channelInfoDataTable = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);

                List<string> channelInfosName = new List<string>();
                // Per channel info row, ItemArray[0] is the key used to fetch the channel data,
                // ItemArray[5] gives the column name, and ItemArray[2], [3] and [4] form the
                // tooltip.
                for (int i = 0; i < channelInfoDataTable.Rows.Count; i++)
                {
                    channelDatasName.Add(channelInfoDataTable.Rows[i].ItemArray[0].ToString());
                    string ChartHeader = channelInfoDataTable.Rows[i].ItemArray[5].ToString(); ;
                    // Repeated names get an index suffix, so each grid column name is unique.
                    string newRecordName = ReNameRecordname(ChartHeader);
                    AddedChannelNames.Add(newRecordName);
                    int ch = this.ChannelNames.Count;
                    this.ChannelNames.Add(newRecordName);
                    // The tooltip has the form "(a-b)c"; ShowChartViewByColumnNum later takes the
                    // text after ')' as the chart's left title.
                    string channelInfoName = "(" + channelInfoDataTable.Rows[i].ItemArray[2].ToString() + "-" + channelInfoDataTable.Rows[i].ItemArray[3]
                        + ")" + channelInfoDataTable.Rows[i].ItemArray[4].ToString();
                    channelInfosName.Add(channelInfoName);
                }

                // Data tables are fetched in the same order as ChannelNames, so index j lines up
                // with column name j.
                for (int i = 0; i < channelDatasName.Count; i++)
                {
                    BrareLiaDataSet.ADT760ChannelDataDataTable ADT760Table = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(channelDatasName[i]);
                    ADT760Tables.Add(ADT760Table);
                }

                // The first channel's row count sets how many grid rows are built. With no
                // channels, index 0 throws, the catch logs it, and nothing is bound.
                BrareLiaDataSet.ADT760ChannelDataDataTable pDataTable = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(channelDatasName[0]);

                //**************************表测量数据填充*************************
                DataTable table = new DataTable();
                // Columns are created without a type, so timestamps and values are stored as text.
                // The chart code parses them back with DateTime.Parse and double.Parse.
                DataColumn col0 = new DataColumn("ID");
                table.Columns.Add(col0);
                DataColumn col1 = new DataColumn("Time");
                table.Columns.Add(col1);
                foreach (string s in this.ChannelNames)
                {
                    DataColumn col = new DataColumn(s);
                    table.Columns.Add(col);
                }

                // A StartTime or Interval that cannot be parsed throws here, and the catch leaves
                // the grid unbound.
                DateTime startDt = DateTime.Parse(StartTime);
                double subSpan = Convert.ToDouble(Interval);
                for (int i = 0; i < pDataTable.Rows.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    // The ID is 1-based: the first data row gets 1.
                    dr[0] = i + 1;
                    // The first channel's first row picks the time mode for every row. When its
                    // column 3 is empty, times are computed; for example, Interval "2" gives row
                    // index 3 the time StartTime + 6 s.
                    if (string.IsNullOrEmpty(ADT760Tables[0].Rows[0].ItemArray[3].ToString()))
                    {
                        dr[1] = startDt.AddSeconds(subSpan * i);
                        for (int j = 0; j < ADT760Tables.Count; j++)
                        {
                            // Every channel's table must have at least as many rows as the first
                            // channel's; a shorter one makes this index throw and aborts the whole
                            // build.
                            object value = ADT760Tables[j].Rows[i].ItemArray[1];
                            if (!string.IsNullOrEmpty(value.ToString()))
                            {
                                // In decimal.GetBits, element 3 carries the scale in bits 16–23. A
                                // value with more than 4 decimals is rounded: 1.234567 (scale 6)
                                // becomes 1.2346, while 1.5 (scale 1) is kept as is.
                                int[] bits = decimal.GetBits(Convert.ToDecimal(value));
                                int scale = (bits[3] >> 16) & 0x7F;
                                dr[this.ChannelNames[j]] = scale > 4 ? Math.Round(Convert.ToDecimal(value), 4) : value;
                                // A zero reading on this channel is written as "0.0000", so it
                                // matches the four-decimal format.
                                if (this.ChannelNames[j].Equals("Inner_Electricity") && dr[this.ChannelNames[j]].ToString().Equals("0"))
                                {
                                    dr[this.ChannelNames[j]] = "0.0000";
                                }
                            }
                        }
                        table.Rows.Add(dr);
                    }
                    else
                    {
                        // In this mode each row's time comes from the first channel's column 3,
                        // and every value is rounded to 4 decimals whatever its scale.
                        dr[1] = ADT760Tables[0].Rows[i].ItemArray[3];
                        for (int j = 0; j < ADT760Tables.Count; j++)
                        {
                            object value = ADT760Tables[j].Rows[i].ItemArray[1];
                            if (!string.IsNullOrEmpty(value.ToString()))
                            {
                                dr[this.ChannelNames[j]] = Math.Round(Convert.ToDecimal(value), 4);
                                if (this.ChannelNames[j].Equals("Inner_Electricity") && dr[this.ChannelNames[j]].ToString().Equals("0"))
                                {
                                    dr[this.ChannelNames[j]] = "0.0000";
                                }
                            }
                        }
                        table.Rows.Add(dr);
                    }
                }
                // The search control receives the full table before the grid is bound.
                this.frmSearchOption1.RefreshDataTable(table);
                DGVdataShow.DataSource = table;
                // Relies on the grid generating its columns in table order; the offset 2 skips the
                // ID and Time columns.
                for (int k = 0; k < channelInfosName.Count; k++)
                {
                    DGVdataShow.Columns[2 + k].ToolTipText = channelInfosName[k];
                }

                // Only exact, known names get localized headers. A name with a rename suffix, such
                // as "Inner_Pressure_0", keeps its raw text.
                for (int i = 0; i < DGVdataShow.ColumnCount; i++)
                {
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
                    if (DGVdataShow.Columns[i].Name == "Inner_Atm")
                    {
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Atm"];
                    }
                    if (DGVdataShow.Columns[i].Name == "Inner_Electricity")
                    {
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Electricity"];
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
                // Stored only after a successful build, so a failed rebuild keeps whatever value
                // the field had.
                this.tableGlobal = table;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Appends "_" plus the index of the first match and checks again until the name is unused.
        /// Example: with ["A"], "A" becomes "A_0". With ["A", "A_0"], "A" becomes "A_0", which
        /// matches at index 1, giving "A_0_1".
        /// </summary>
        private string ReNameRecordname(string recordName)
        {
            if (this.AddedChannelNames.Count > 0)
            {
                for (int i = 0; i < AddedChannelNames.Count; i++)
                {
                    if (AddedChannelNames[i].Equals(recordName))
                    {
                        recordName = recordName + "_" + i.ToString();
                        return ReNameRecordname(recordName);
                    }
                }
            }
            return recordName;
        }

        //该列使用 Line Chart
        private ElementHost ShowChartViewByColumnNum(DataTable table, int num, ElementHost ChartViewPressure, string channelName, bool isCurveThin)
        {
            // Fills the given chart host with channel num: the data curve from grid column num +
            // 2, optional horizontal alarm lines, a header and a left title. It then stores a
            // screenshot. The host is returned even if the table is empty or building fails, in
            // which case the error is only logged.
            if (table != null && table.Rows.Count > 0)
            {
                try
                {
                    // The part before any '/' in the column name is used as the resource key for
                    // the header.
                    string[] coNames = table.Columns[num + 2].ColumnName.Split('/');
                    string tem = coNames[0];
                    ((ChartView)ChartViewPressure.Child).HeaderText = ChartHeadText(tem);
                    double maxYValue = Double.NaN;
                    double minYValue = Double.NaN;
                    List<TimeAxisLineChartPoint> pointlist0 = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> pointlist1 = new List<TimeAxisLineChartPoint>();

                    if (table.Rows.Count > 0)
                    {
                        // Each point's TimeLong is its offset from the first row's timestamp.
                        DateTime startDateTime = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                        List<CurveThinHelper.MyPoint> myPointList = new List<CurveThinHelper.MyPoint>();
                        // Thinning happens only for the flagged channel and only when the table
                        // has more than CurveThinHelper.maxPoint rows. The helper keeps each
                        // point's x as the row index.
                        if (isCurveThin && table.Rows.Count > CurveThinHelper.maxPoint)
                        {
                            for (int i = 0; i < table.Rows.Count; i++)
                            {
                                myPointList.Add(new CurveThinHelper.MyPoint() { x = i, y = double.Parse(table.Rows[i].ItemArray[2 + num].ToString()) });
                            }
                            myPointList = CurveThinHelper.Start(myPointList, CurveThinHelper.maxPoint);
                        }
                        // A thinned list of 6 to maxPoint points is plotted at every second entry,
                        // mapping x back to table rows; for example, 10 thinned points give 5
                        // plotted. Otherwise every row is plotted.
                        if (myPointList.Count > 5 && myPointList.Count <= CurveThinHelper.maxPoint)
                        {
                            for (int i = 0; i < myPointList.Count; i += 2)
                            {
                                // A row whose time or value cannot be parsed is logged and
                                // skipped; the other points are still plotted.
                                try
                                {
                                    DateTime time = DateTime.Parse(table.Rows[myPointList[i].x].ItemArray[1].ToString());
                                    TimeAxisLineChartPoint lineChartPoint = new TimeAxisLineChartPoint();
                                    lineChartPoint.TimeAt = time;
                                    lineChartPoint.TimeLong = time - startDateTime;
                                    lineChartPoint.YValue = double.Parse(table.Rows[myPointList[i].x].ItemArray[2 + num].ToString());
                                    pointlist0.Add(lineChartPoint);
                                    if (Double.IsNaN(maxYValue) || maxYValue < lineChartPoint.YValue)
                                    {
                                        maxYValue = lineChartPoint.YValue;
                                    }
                                    if (Double.IsNaN(minYValue) || minYValue > lineChartPoint.YValue)
                                    {
                                        minYValue = lineChartPoint.YValue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogWrapper.Exception(ex);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < table.Rows.Count; i++)
                            {
                                try
                                {
                                    DateTime time = DateTime.Parse(table.Rows[i].ItemArray[1].ToString());
                                    TimeAxisLineChartPoint lineChartPoint = new TimeAxisLineChartPoint();
                                    lineChartPoint.TimeAt = time;
                                    lineChartPoint.TimeLong = time - startDateTime;
                                    lineChartPoint.YValue = double.Parse(table.Rows[i].ItemArray[2 + num].ToString());
                                    pointlist0.Add(lineChartPoint);
                                    if (Double.IsNaN(maxYValue) || maxYValue < lineChartPoint.YValue)
                                    {
                                        maxYValue = lineChartPoint.YValue;
                                    }
                                    if (Double.IsNaN(minYValue) || minYValue > lineChartPoint.YValue)
                                    {
                                        minYValue = lineChartPoint.YValue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogWrapper.Exception(ex);
                                }
                            }
                        }
                    }

                    try
                    {
                        Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint> pValueSource = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint>();
                        Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint> bValueSource = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint>();
                        pValueSource = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint>();
                        bValueSource = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint>();
                        // Alarm limits are looked up by record ID and channel name; only the first
                        // row returned is used.
                        NewDataSet.MultiChannelAlarmDataTable AlarmTable = MultiChannelAlarm.Instance.GetDataByChannelInfoID(this.RecordID, channelName);

                        if (AlarmTable != null && AlarmTable.Rows.Count > 0)
                        {
                            // The flag is compared with the text "True" (true.ToString()). When it
                            // matches, a flat line at AlarmUp is drawn from the first to the last
                            // timestamp.
                            if (AlarmTable[0].IsUpValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint chartPoint = new TimeAxisLineChartPoint();
                                chartPoint.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                chartPoint.TimeLong = new TimeSpan(0, 0, 0);
                                chartPoint.YValue = AlarmTable[0].AlarmUp;

                                TimeAxisLineChartPoint endPoint = new TimeAxisLineChartPoint();
                                endPoint.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                endPoint.TimeLong = endPoint.TimeAt - chartPoint.TimeAt;
                                endPoint.YValue = AlarmTable[0].AlarmUp;

                                pValueSource.Collection.Add(chartPoint);
                                pValueSource.Collection.Add(endPoint);

                                ((ChartView)ChartViewPressure.Child).AddLineGraph(pValueSource, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }
                            // Same as the upper limit, drawn at AlarmDown with the lower-limit
                            // color and name.
                            if (AlarmTable[0].IsDownValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint chartPoint = new TimeAxisLineChartPoint();
                                chartPoint.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                chartPoint.TimeLong = new TimeSpan(0, 0, 0);
                                chartPoint.YValue = AlarmTable[0].AlarmDown;

                                TimeAxisLineChartPoint endPoint = new TimeAxisLineChartPoint();
                                endPoint.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                endPoint.TimeLong = endPoint.TimeAt - chartPoint.TimeAt;
                                endPoint.YValue = AlarmTable[0].AlarmDown;

                                bValueSource.Collection.Add(chartPoint);
                                bValueSource.Collection.Add(endPoint);
                                ((ChartView)ChartViewPressure.Child).AddLineGraph(bValueSource, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }

                    // The measured curve is drawn in red, width 2, and named after the grid
                    // column; the chart is then fitted to its data.
                    Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint> pressureSource = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint>();
                    pressureSource.Collection.Clear();
                    pressureSource.AppendMany(pointlist0);
                    ((ChartView)ChartViewPressure.Child).AddLineGraph(pressureSource, System.Windows.Media.Colors.Red, 2.0, table.Columns[num + 2].ColumnName);
                    ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                    ((ChartView)ChartViewPressure.Child).FitToView();
                    // Example: the tooltip "(a-b)c" splits into "(a-b" and "c", so the left title
                    // is "c". A tooltip without ')' throws here, and the outer catch skips the
                    // rest.
                    string[] cateNames = DGVdataShow.Columns[2 + num].ToolTipText.Split(')');
                    ((ChartView)ChartViewPressure.Child).LeftTitleText = cateNames[1];
                    // The host's Name becomes the image Tag in GetChartSnapshot.
                    ChartViewPressure.Name = channelName;

                    // The screenshot is taken after FitToView, so it shows the whole curve.
                    bitmaps.Add(((ChartView)ChartViewPressure.Child).plotter.CreateScreenshot());
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
            return ChartViewPressure;
        }
        //创建Chart载体
        private ElementHost BulidPaintExp()
        {
            // Creates a host for a WPF ChartView, docked to the top, with a fixed 562×583 size
            // that sets each chart's slot in panel1. A failure to create the view is logged, and
            // the host is returned without a child.
            ElementHost ChartViewPressure = new ElementHost();

            try
            {
                ChartViewPressure.Child = new ChartView(false);
                ChartViewPressure.Dock = DockStyle.Top;
                ChartViewPressure.Size = new System.Drawing.Size(562, 583);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return ChartViewPressure;
        }

        private string ChartHeadText(string ChannelName)
        {
            // Header = localized channel name + space + localized unit label. If looking up the
            // channel name throws, the raw name is used instead.
            string head = "";
            try
            {
                head = LangService.Resources[ChannelName] + " " + LangService.Resources["Unit_ChannelChart"];
            }
            catch
            {
                head = ChannelName + " " + LangService.Resources["Unit_ChannelChart"];
            }
            return head;
        }

        private static string SetTemplatePath()
        {
            // Template files are named "Template_<language>_PGC2.xls" after the current language.
            string filePath = string.Empty;
            // Only the exact INI value "Custom" selects the custom template folder.
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                filePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_PGC2.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                // The first custom use seeds the folder with a copy of the bundled template, so
                // later edits there take effect.
                if (!File.Exists(filePath))
                {
                    File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_PGC2.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), filePath);
                }
            }
            else
            {
                filePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_PGC2.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
            }

            return filePath;
        }

        private List<System.Drawing.Image> GetChartSnapshot(string whichForm)
        {
            // Converts each chart host in panel1 to a System.Drawing image tagged with its channel
            // name, in panel1.Controls order. A whichForm value other than the two names handled
            // below gives an empty list.
            List<System.Drawing.Image> imageList = new List<System.Drawing.Image>();

            foreach (Control control in panel1.Controls)
            {
                if (control is ElementHost)
                {
                    if (whichForm.Equals("frmPGC2UploadDataShow"))
                    {
                        // In this mode the chart is fitted to view before capture, so the image
                        // shows all of its data.
                        ElementHost element = (ElementHost)control;
                        ((ChartView)element.Child).FitToView();
                        BitmapSource source = ((ChartView)element.Child).plotter.CreateScreenshot();

                        System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(ExportHelper.GetByteFromBitmap(
                                                     ExportHelper.GetBitmapFromBitmapSource(source))));

                        image.Tag = element.Name;

                        imageList.Add(image);
                    }
                    else if (whichForm.Equals("frmPGC2Upload"))
                    {
                        ElementHost element = (ElementHost)control;
                        // In this mode the screenshot is taken before FitToView, so it keeps the
                        // current zoom and pan; the fit affects only the on-screen chart.
                        BitmapSource source = ((ChartView)element.Child).plotter.CreateScreenshot();
                        TimeAxisLineChart chart = new TimeAxisLineChart();
                        chart = ((ChartView)element.Child).plotter;
                        ((ChartView)element.Child).FitToView();
                        System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(ExportHelper.GetByteFromBitmap(
                                                     ExportHelper.GetBitmapFromBitmapSource(source))));
                        image.Tag = element.Name;
                        imageList.Add(image);
                    }
                }
            }
            return imageList;
        }

        private void DisposeResource()
        {
            // Releases the grid table, each chart host and the screenshot references when the form
            // closes. Any exception is logged so that closing continues.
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
                        // Each host is disposed, then its slot is cleared, so the list no longer
                        // holds the disposed host.
                        AllChart[i].Dispose();
                        if (AllChart[i] != null)
                        {
                            AllChart[i] = null;
                        }
                    }
                }

                if (bitmaps != null)
                {
                    for (int i = 0; i < bitmaps.Count; i++)
                    {
                        bitmaps[i] = null;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
    }
}
