/*
 * Shows one stored multi-channel recording as a grid plus one chart per channel, and exports it to
 * an Excel workbook or a PDF. The constructor stores the record parameters, then InitializeForm
 * calls ViewMeasureData, which fills ChannelNames and tableGlobal; only after that does it build
 * one chart per channel and stack them in panel1. Export later reads those charts back through
 * GetChartSnapshot and writes the workbook from a copied template. A global flag,
 * GlobalParameters.IsNeedFhowAllDate, is set to true while the form exists and is reset on
 * closing, when DisposeResource also frees the table and the chart hosts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using Selbera.DynamicDataDisplay.Controls;
using Selbera.DynamicDataDisplay.Controls.Charts;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.IO;
using BrareLia.Module;
using Selbera.DynamicDataDisplay.Controls.Points;
using System.Linq;
using System.Windows.Forms.Integration;
using BrareLia.DataAccess.NewDSet;
using BrareLia.DataAccess.NewDSet.NewDataSetTableAdapters;
using System.Diagnostics;
using Point = System.Drawing.Point;

namespace BrareLia.Forms
{
    public partial class frmDDTUploadDataShow : Form
    {
        #region 字段
        /// <summary>
        /// Starts false, but InitializeForm overwrites it from frmDataManager.IsChoosePDF, and
        /// Export switches it again to match the file extension the user picked.
        /// </summary>
        private bool isChoosePDF = false;
        public bool IsChoosePDFExport
        {
            get { return isChoosePDF; }
            set { isChoosePDF = value; }
        }
        public string RecordID
        { get; set; }
        public string StartTime
        { get; set; }
        public string Interval
        { get; set; }
        public string SN
        { get; set; }
        public string RecordName
        { get; set; }
        public string RecordNumber
        { get; set; }
        /// <summary>
        /// Set only when Export generates a new record number and the database update for RecordID
        /// succeeds; otherwise it stays empty.
        /// </summary>
        public string RecordNumberResult = "";
        /// <summary>
        /// One entry per channel-info row, in database order, as the renamed channel name followed
        /// by "(unit)". Entry i names grid column i + 2 and chart i.
        /// </summary>
        private List<string> ChannelNames = new List<string>();
        /// <summary>
        /// Replaced by ViewMeasureData with columns ID, Time and then one column per ChannelNames
        /// entry. It is disposed and set to null when the form closes.
        /// </summary>
        public DataTable tableGlobal = new DataTable();
        /// <summary>
        /// Chart hosts in channel order; InitializeForm adds them to panel1 in reverse, and
        /// DisposeResource disposes them.
        /// </summary>
        private List<ElementHost> AllChart = new List<ElementHost>();
        /// <summary>
        /// Channel names after duplicate renaming but without units; ReNameRecordname checks new
        /// names against this list.
        /// </summary>
        private List<string> AddedChannelNames = new List<string>();
        /// <summary>
        /// Screenshots taken while each chart is built; Export does not use them and takes fresh
        /// snapshots instead.
        /// </summary>
        private List<BitmapSource> bitmaps = new List<BitmapSource>();
        #endregion
        #region 构造方法
        /// <summary>
        /// The fields must be set before InitializeForm, because ViewMeasureData reads RecordID,
        /// StartTime and Interval. The table tb is kept in Tag and read back as t1 by the private
        /// Export overload.
        /// </summary>
        public frmDDTUploadDataShow(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber, string Rname, string RNumber)
        {
            InitializeComponent();
            // Raised while this form exists; frmUploadDataShow_FormClosing lowers it again.
            GlobalParameters.IsNeedFhowAllDate = true;
            this.SN = SerialNumber;
            this.StartTime = startTime.ToString();
            this.Interval = interval;
            this.RecordName = Rname;
            this.Tag = tb;
            this.RecordNumber = RNumber;
            this.RecordID = ReCordIDValue;
            InitializeForm();
        }
        #endregion
        #region 事件
        private void frmUploadDataShow_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Lowers the global flag and frees the grid table, the chart hosts and the screenshots.
        /// </summary>
        private void frmUploadDataShow_FormClosing(object sender, FormClosingEventArgs e)
        {
            GlobalParameters.IsNeedFhowAllDate = false;
            DisposeResource();
        }
        private void tbExport_Click(object sender, EventArgs e)
        {
            Export();
        }

        private void tbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// e.X and e.Y are relative to the form, so the form Location is added to get an
        /// approximate screen point, which ignores the border and title bar. The panel scrolls by
        /// the wheel delta: at scroll value 300 with Delta 120 the new position is 180, which moves
        /// up.
        /// </summary>
        private void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            p.Offset(this.Location.X, this.Location.Y);
            if (panel1.RectangleToScreen(panel1.DisplayRectangle).Contains(p))
            {
                panel1.AutoScrollPosition = new Point(0, panel1.VerticalScroll.Value - e.Delta);
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 导出数据
        /// </summary>
        public void Export()
        {
            try
            {
                // When PDF output is preferred and ExportHelper reports that it cannot convert,
                // the method returns without showing a message.
                if (IsChoosePDFExport&&!ExportHelper.IsReadyToTurnPDF())
                {
                    return;
                }
                SaveFileDialog dlgSaveFile = new SaveFileDialog();
                // Uses the configured default directory, or the software's documents folder when
                // that setting is empty.
                string dir = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(dir))
                {
                    dir = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                dlgSaveFile.InitialDirectory = dir;
                string filter = string.Empty;
                string strfilter = "Excel Files(*.xls)|*.xls";
                string strfilter1 = "PDF File(*.PDF)|*.PDF";
                // The preferred format is listed first, so the dialog opens on it as the first
                // filter.
                if (!IsChoosePDFExport)
                {
                    filter = strfilter+"|"+strfilter1;
                }
                else
                {
                    filter = strfilter1 + "|" + strfilter;
                }
                dlgSaveFile.Filter = filter;
                dlgSaveFile.Title = LangService.Resources["DataManager_ExportFile"];
                // The suggested name is the serial number, with "_" and the record name added when
                // a record name exists.
                if (string.IsNullOrEmpty(RecordName))
                {
                    dlgSaveFile.FileName = SN;
                }
                else
                {
                    dlgSaveFile.FileName = SN + "_" + RecordName;
                }
                string templatePath;
                if (dlgSaveFile.ShowDialog() == DialogResult.OK)
                {
                    // A missing record number is created from the certificate counter. The counter
                    // is advanced and saved only when the number is stored for RecordID; otherwise
                    // RecordNumber still holds the generated text in memory.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        CertificateNumber cert = new CertificateNumber();
                        cert.LoadSetting();
                        RecordNumber = cert.ToString();
                        if (DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber))
                        {
                            cert.CertNumber = cert.CertNumber + 1;
                            cert.Save();
                            RecordNumberResult = RecordNumber;
                        }
                    }
                    try
                    {
                        // The file type follows the extension the user picked, not the earlier
                        // setting. The ".PDF" extension matches in any case, and the workbook is
                        // always written first as .xls.
                        if (Path.GetExtension(dlgSaveFile.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            IsChoosePDFExport = true;
                            dlgSaveFile.FileName = Path.ChangeExtension(dlgSaveFile.FileName, ".xls");
                        }
                        else
                        { 
                        IsChoosePDFExport = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
                else
                {
                    // A cancelled dialog ends the export before any file is touched.
                    return;
                }
                templatePath = SetTemplatePath();
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // PDF export writes the workbook to a temporary .xls path and converts it
                    // afterwards. Excel export writes straight to the chosen path.
                    string filepath = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : dlgSaveFile.FileName;
                    string pdfPath = filepath;
                    // The template is copied over any existing file; the copy's read-only flag is
                    // then cleared so the helper can write into it.
                    File.Copy(templatePath, filepath, true);
                    Utilities.RemoveFileReadOnly(filepath);
                    List<string> columnNames = new List<string>();
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        columnNames.Add(tableGlobal.Columns[i].ColumnName);
                    }
                    // The empty argument selects the default snapshot branch, which returns the
                    // images in channel order.
                    List<BitmapSource> bmp = GetChartSnapshot("");
                    BrareLiaDataSet.LogIIRecordDataTable LogIIRecordDT = DataAccess.LogIIRecord.Instance.GetLogIIRecords(RecordID);
                    // The workbook is filled from the LogII record rows and the chart images; the
                    // grid table is not passed here.
                    ExportHelper.ExportMultiData(filepath, LogIIRecordDT, bmp);
                    if (IsChoosePDFExport)
                    {
                        string tmepPdfPath=dlgSaveFile.FileName;
                        pdfPath = tmepPdfPath.Replace(".xls", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(filepath, pdfPath))
                        {
                            // The temporary workbook is deleted only after a successful
                            // conversion. A failed delete is only logged, and the export still
                            // counts as a success.
                            if (File.Exists(filepath))
                            {
                                try
                                {
                                    File.Delete(filepath);
                                }
                                catch (Exception ex)
                                {
                                    LogWrapper.Exception(ex);
                                }
                            }
                        }
                        else
                        {
                            // On a failed conversion the temporary workbook is left on disk and
                            // the success prompt is skipped.
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }
                    // The default button is No. pdfPath still equals filepath for Excel export, so
                    // the Excel file is the one that opens.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"],
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(pdfPath);
                    }
                }
                catch (Exception ex)
                {
                    // This handles failures from the template copy onward; the finally block
                    // resets the cursor on every path, including the early returns.
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                // This catches failures before the template step, such as the record-number update
                // or a missing template, and shows the raw exception text.
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitializeForm()
        {
            #region 初始化窗体
            // The wheel handler scrolls panel1 wherever the form receives wheel events.
            this.MouseWheel += new MouseEventHandler(FormSample_MouseWheel);
            LblChatViewPonitNum1.Visible = false;
            DGVdataShow.ShowCellToolTips = true;
            #endregion
            // This must run before the chart loop, because it fills ChannelNames and tableGlobal.
            // If it fails, ChannelNames may be filled while tableGlobal is still empty, and the
            // charts then stay blank.
            ViewMeasureData(RecordID);
            DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            #region 添加showchart
            if (ChannelNames.Count > 0)
            {
                for (int i = 0; i < ChannelNames.Count; i++)
                {
                    // A fresh host is created per channel and passed in; the same instance comes
                    // back with its graphs added.
                    ElementHost exp = BulidPaintExp();
                    ElementHost eh = ShowChartViewByColumnNum(tableGlobal, i, exp, ChannelNames[i]);
                    AllChart.Add(eh);
                }
                //控件反序添加，先显示第一个控件
                for (int i = AllChart.Count - 1; i > -1; i--)
                {
                    // Each chart is added followed by a bottom-docked Splitter. Together with the
                    // reversed loop, this stacks the top-docked charts so that channel 0 appears
                    // first. It also leaves panel1.Controls in reverse channel order, which
                    // GetChartSnapshot undoes.
                    Splitter s = new Splitter();
                    s.Dock = DockStyle.Bottom;
                    this.panel1.Controls.Add(AllChart[i]);
                    this.panel1.Controls.Add(s);
                }
            }
            #endregion
            LblChatViewPonitNum1.Visible = true;
            // Shows the grid row count followed by localized text; for example, 120 rows give
            // "120" and then the text for ShowRecordCountN.
            LblChatViewPonitNum1.Text = string.Format("{0}{1}", this.DGVdataShow.Rows.Count, LangService.Resources["ShowRecordCountN"]);
            // Overrides the default false with the PDF preference held by the data manager form.
            IsChoosePDFExport = frmDataManager.IsChoosePDF;
        }
        /// <summary>
        /// 把测量数据显示单控件解析后再大表中
        /// </summary>
        /// <param name="recordID"></param>
        private void ViewMeasureData(string recordID)
        {
            try
            {
                // Clears any existing rows. For an empty recordID it then returns, leaving the
                // grid empty and tableGlobal unchanged.
                if (DGVdataShow.Rows.Count > 0)
                {
                    DGVdataShow.Rows.Clear();
                }
                if (string.IsNullOrEmpty(recordID))
                {
                    return;
                }
                List<string> channelIDs = new List<string>();
                List<BrareLiaDataSet.ADT760ChannelDataDataTable> channelTable = new List<BrareLiaDataSet.ADT760ChannelDataDataTable>();//单列channelData表集合
                BrareLiaDataSet.ADT760ChannelInfoDataTable channelInfoTable = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);//获得单行指定recordID的channelInfoID
                List<string> toolTips = new List<string>();
                // Builds per-channel lists that share the same index. For example, name "Temp",
                // unit "C", Down 0 and Up 100 give the column "Temp(C)" and the tooltip
                // "(0-100)C".
                for (int i = 0; i < channelInfoTable.Rows.Count; i++)
                {
                    channelIDs.Add(channelInfoTable[i].ID);
                    string channelName = channelInfoTable[i].ChannelName;
                    string unit = channelInfoTable[i].Unit;
                    // Duplicate names get a numeric suffix before the unit is added, so DataTable
                    // column names stay distinct when units also match.
                    string changedChannelName = ReNameRecordname(channelName);
                    AddedChannelNames.Add(changedChannelName);
                    string value = changedChannelName;
                    int pos = ChannelNames.Count;
                    ChannelNames.Add(value+"("+unit+")");
                    string tip = "(" + channelInfoTable[i].Down.ToString() + "-" + channelInfoTable[i].Up.ToString() + ")" + unit;
                    toolTips.Add(tip);
                }

                // channelTable[i] lines up with ChannelNames[i], so col indexes both in the row
                // loop below.
                for (int i = 0; i < channelIDs.Count;i++)//1个channel对应多个channelData
                {
                    BrareLiaDataSet.ADT760ChannelDataDataTable channelDataTable = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(channelIDs[i]);
                    channelTable.Add(channelDataTable);
                }
                
                // The row count comes from the first channel only. With no channels, channelIDs[0]
                // throws and the outer catch logs it, leaving an empty grid.
                BrareLiaDataSet.ADT760ChannelDataDataTable rdt = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(channelIDs[0]);//单行的记录列DataTable
                DataTable temp = new DataTable();
                DataColumn dcID = new DataColumn("ID");
                temp.Columns.Add(dcID);
                DataColumn dcChannelName = new DataColumn("Time");
                temp.Columns.Add(dcChannelName);
                for (int i = 0; i < ChannelNames.Count; i++)
                {
                    DataColumn dc = new DataColumn(ChannelNames[i]);
                    temp.Columns.Add(dc);
                }
                // Both values are parsed with the current culture; a parse failure goes to the
                // outer catch.
                DateTime startTime= DateTime.Parse(StartTime);
                double interval=Convert.ToDouble(Interval);

                for (int recordNum = 0; recordNum < rdt.Rows.Count; recordNum++)
                {
                    DataRow dr = temp.NewRow();
                    dr[0] = recordNum + 1;
                    // The time column depends on field 3 of the first channel's first row. When it
                    // is empty, time is computed as start + interval × index; for example, with a
                    // 60 s interval, row index 2 gets start + 120 s. Otherwise each row copies the
                    // first channel's own stored time.
                    if (string.IsNullOrEmpty(channelTable[0].Rows[0].ItemArray[3].ToString()))
                    {
                        dr[1] = startTime.AddSeconds(interval * (recordNum));
                        for (int col = 0; col < channelTable.Count;col++)
                        {
                            // A channel with fewer rows than the first channel leaves its cells
                            // blank in the later rows.
                            if (recordNum >= channelTable[col].Rows.Count)
                            {
                                continue;
                            }
                            object ob = channelTable[col].Rows[recordNum].ItemArray[1];
                            if (!string.IsNullOrEmpty(ob.ToString()))
                            {
                                // Values are rounded to four decimals, and empty source values
                                // leave the cell blank.
                                dr[ChannelNames[col]] = Math.Round(Convert.ToDouble(ob), 4);
                                //将内部电池的0显示为0.0000
                                if (ChannelNames[col].Equals("Inner_Electricity") && dr[ChannelNames[col]].ToString().Equals("0"))
                                {
                                    // Replaces a rounded 0 with the text "0.0000" for this one
                                    // column name.
                                    dr[ChannelNames[col]] = "0.0000";
                                }
                            }
                        }
                        temp.Rows.Add(dr);
                    }
                    else
                    {
                        dr[1] = channelTable[0].Rows[recordNum].ItemArray[3];
                        // This branch does not check lengths. A shorter channel throws here and
                        // the empty catch swallows it, so the remaining channels of that row stay
                        // blank but the row is still added.
                        try
                        {
                            for (int col = 0; col < channelTable.Count; col++)
                            {
                                object ob = channelTable[col].Rows[recordNum].ItemArray[1];
                                if (!string.IsNullOrEmpty(ob.ToString()))
                                {
                                    dr[ChannelNames[col]] = Math.Round(Convert.ToDouble(ob), 4);
                                }
                            }
                        }
                        catch 
                        {
                        }
                        temp.Rows.Add(dr);
                    }
                }

                // Binding the table creates the grid columns from its column names, in the same
                // order.
                DGVdataShow.DataSource = temp;

                //显示datagridview的ToolTip
                for (int i = 0; i < toolTips.Count; i++)
                {
                    // Channel columns start at index 2, after ID and Time.
                    // ShowChartViewByColumnNum later reads the unit back out of these tooltips.
                    DGVdataShow.Columns[2 + i].ToolTipText = toolTips[i];
                }

                for (int i = 0; i < DGVdataShow.ColumnCount; i++)
                {
                    // Header texts are replaced only where a column name equals one of these keys
                    // exactly; other columns keep their names as headers.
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
                // Assigned only after the whole build succeeds. An exception leaves the previous
                // table, which is empty on first load.
                tableGlobal = temp;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        //标题重命名
        private string ReNameRecordname(string recordName)
        {
            // The suffix starts at the index of the first equal name already added and moves up
            // past suffixed names that are already taken.
            if (AddedChannelNames.Count > 0)
            {
                for (int i = 0; i < AddedChannelNames.Count;i++)
                {
                    if (AddedChannelNames[i].Equals(recordName))
                    {
                        // Example: with ["A", "A_0"] already added, a new "A" matches at i = 0,
                        // "A_0" is taken, so the name becomes "A_1". With ["B", "A"], a new "A"
                        // matches at i = 1 and becomes "A_1".
                        int n = i;
                        while (AddedChannelNames.Contains(recordName + "_" + n.ToString()))
                        {
                            n++;
                        }
                        recordName = recordName + "_" + n.ToString();
                        return recordName;
                    }
                }
            }
            return recordName;
        }
        /// <summary>
        /// 显示ChartView控件
        /// </summary>
        /// <param name="table">传入的DataTable</param>
        /// <param name="num">列号</param>
        /// <param name="ChartViewPressure">建立new的ChartView</param>
        /// <param name="channelName">ChannelName的传值为了注入Measureline</param>
        /// <returns></returns>
        private ElementHost ShowChartViewByColumnNum(DataTable table, int num, ElementHost ChartViewPressure, string channelName)
        {
            // For a null or empty table the host comes back with no graphs.
            if (table != null && table.Rows.Count > 0)
            {
                try
                {
                    // The chart header is the column name up to the first '/', or the whole name
                    // when there is none.
                    string[] s = table.Columns[num + 2].ColumnName.Split('/');
                    string s0 = s[0];
                    ((ChartView)ChartViewPressure.Child).HeaderText = ChartHeadText(s0);
                    double maxValue = double.NaN;
                    double minValue = double.NaN;
                    List<TimeAxisLineChartPoint> plist = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> plist1 = new List<TimeAxisLineChartPoint>();
                    //绘制图像所依赖的最大最小值
                    if (table.Rows.Count > 0)
                    {
                        // TimeLong is the offset from the first row's time; for example, a first
                        // row at 10:00:00 and a row at 10:05:00 give 5 minutes. A row whose value
                        // does not parse, such as a blank cell, is logged and skipped.
                        DateTime dt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                        for (int row = 0; row < table.Rows.Count; row++)
                        {
                            try
                            {
                                DateTime temp_dt = DateTime.Parse(table.Rows[row].ItemArray[1].ToString());
                                TimeAxisLineChartPoint p = new TimeAxisLineChartPoint();
                                p.TimeAt = temp_dt;
                                p.TimeLong = temp_dt - dt;
                                p.YValue = double.Parse(table.Rows[row].ItemArray[2 + num].ToString());
                                plist.Add(p);
                                if (double.IsNaN(maxValue) || maxValue < p.YValue)
                                {
                                    maxValue = p.YValue;
                                }

                                if (double.IsNaN(minValue) || minValue > p.YValue)
                                {
                                    minValue = p.YValue;
                                }
                            }
                            catch (Exception ex)
                            {
                                LogWrapper.Exception(ex);
                            }
                        }
                    }
                    #region 增加报警线
                    try
                    {
                        ObservableDataSource<TimeAxisLineChartPoint> plist1Source = new ObservableDataSource<TimeAxisLineChartPoint>();
                        ObservableDataSource<TimeAxisLineChartPoint> plist2Source = new ObservableDataSource<TimeAxisLineChartPoint>();
                        plist1Source = new ObservableDataSource<TimeAxisLineChartPoint>();
                        plist2Source = new ObservableDataSource<TimeAxisLineChartPoint>();
                        // Alarm settings are looked up by record and the full column name, unit
                        // included. The valid flags are compared as the string "True".
                        NewDataSet.MultiChannelAlarmDataTable multiChannelAlarmDT = MultiChannelAlarm.Instance.GetDataByChannelInfoID(RecordID, channelName);
                        if (multiChannelAlarmDT != null && multiChannelAlarmDT.Rows.Count > 0)
                        {
                            if (multiChannelAlarmDT[0].IsUpValid.Equals(true.ToString()))
                            {//上限报警线
                                TimeAxisLineChartPoint p1T1S = new TimeAxisLineChartPoint();
                                // Each alarm line is a horizontal segment with two points, at the
                                // first and last row times, at the alarm value.
                                p1T1S.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                p1T1S.TimeLong = new TimeSpan(0, 0, 0);
                                p1T1S.YValue = multiChannelAlarmDT[0].AlarmUp;
                                TimeAxisLineChartPoint p1T1End = new TimeAxisLineChartPoint();
                                p1T1End.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                p1T1End.TimeLong = p1T1End.TimeAt - p1T1S.TimeAt;
                                p1T1End.YValue = multiChannelAlarmDT[0].AlarmUp;
                                plist1Source.Collection.Add(p1T1S);
                                plist1Source.Collection.Add(p1T1End);
                                ((ChartView)ChartViewPressure.Child).AddLineGraph(plist1Source, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }
                            if (multiChannelAlarmDT[0].IsDownValid.Equals(true.ToString()))
                            {//下限报警线
                                TimeAxisLineChartPoint p2T1S = new TimeAxisLineChartPoint();
                                p2T1S.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                p2T1S.TimeLong = new TimeSpan(0, 0, 0);
                                p2T1S.YValue = multiChannelAlarmDT[0].AlarmDown;
                                TimeAxisLineChartPoint p2T1End = new TimeAxisLineChartPoint();
                                p2T1End.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                p2T1End.TimeLong = p2T1End.TimeAt - p2T1S.TimeAt;
                                p2T1End.YValue = multiChannelAlarmDT[0].AlarmDown;
                                plist2Source.Collection.Add(p2T1S);
                                plist2Source.Collection.Add(p2T1End);
                                ((ChartView)ChartViewPressure.Child).AddLineGraph(plist2Source, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                    //绘制出Measureline
                    ObservableDataSource<TimeAxisLineChartPoint> Source = new ObservableDataSource<TimeAxisLineChartPoint>();
                    // The measured line is added after any alarm lines, in red with width 2, and
                    // named after the grid column.
                    Source.Collection.Clear();
                    //加载数据
                    Source.AppendMany(plist);
                    //显示出来Measureline
                    ((ChartView)ChartViewPressure.Child).AddLineGraph(Source, Colors.Red, 2, table.Columns[num + 2].ColumnName.ToString());
                    ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                    ((ChartView)ChartViewPressure.Child).FitToView();
                    // The tooltip has the form "(down-up)unit", so splitting on ')' puts the unit
                    // at index 1; for example, "(0-100)kPa" gives "kPa" as the left axis title.
                    string[] split = this.DGVdataShow.Columns[2 + num].ToolTipText.Split(')');
                    ((ChartView)ChartViewPressure.Child).LeftTitleText = split[1];
                    // The screenshot is taken before the host is placed on the form. Any exception
                    // in this block is swallowed, and the host is still returned.
                    bitmaps.Add(((ChartView)ChartViewPressure.Child).plotter.CreateScreenshot());
                }
                catch
                {
                }
            }
            return ChartViewPressure;
        }

        private ElementHost BulidPaintExp()
        {
            // Wraps a new ChartView(false) in a top-docked host of fixed size 562×583, so stacked
            // charts keep their height inside panel1.
            ElementHost ep = new ElementHost();
            ep.Child = new ChartView(false);
            ep.Dock = DockStyle.Top;
            ep.Size = new System.Drawing.Size(562, 583);
            return ep;
        }
        /// <summary>
        /// 左坐标轴标题
        /// </summary>
        /// <param name="ChannelName"></param>
        /// <returns></returns>
        private string ChartHeadText(string ChannelName)
        {
            // Returns ChannelName unchanged.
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
        /// 导出记录及图的多sheet excel文件
        /// </summary>
        private void Export(ref int sheetNum, string path, ref List<string> imagePathList)
        {
            try
            {
                // Creates and stores a record number the same way as the public Export.
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    CertificateNumber cert = new CertificateNumber();
                    cert.LoadSetting();
                    RecordNumber = cert.ToString();
                    if (DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber))
                    {
                        cert.CertNumber = cert.CertNumber + 1;
                        cert.Save();
                        RecordNumberResult = RecordNumber;
                    }
                }
                BrareLiaDataSet.LogIIPressureDataTable lpt = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                BrareLiaDataSet.ADT760ChannelInfoDataTable t2 = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable t1 = null;
                // Tag holds the DataTable passed to the constructor; it stays null here when none
                // was given.
                if (this.Tag != null)
                {
                    t1 = (DataTable)this.Tag;
                }
                // A missing template makes File.Copy throw, which the inner catch reports as an
                // export failure.
                string templatePath = SetTemplatePath();
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    string filepath = path;
                    File.Copy(templatePath, filepath, true);
                    Utilities.RemoveFileReadOnly(filepath);
                    List<string> columnNames = new List<string>();
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        columnNames.Add(tableGlobal.Columns[i].ColumnName);
                    }
                    // The sheet counter is reset to 1 and passed by reference, so the caller gets
                    // back the count the helper leaves in it.
                    sheetNum = 1;
                    // The data sheets are written from the channel info, the grid table, the
                    // constructor table and the grid column names, under the sheet name
                    // "ADT760Upload".
                    ExportHelper.DataTableMultiExcelbookNPOI(t2, tableGlobal, t1, columnNames.ToArray(), filepath, "ADT760Upload", ref sheetNum);
                    #region
                    string sheetName = "Chart";
                    List<BitmapSource> chartSource = GetChartSnapshot("");
                    // The chart images go on a sheet named "Chart", and the helper adds the paths
                    // of the image files it uses to imagePathList.
                    ExportHelper.ExportExcel(filepath, sheetName, chartSource, ref imagePathList);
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
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        //判断写的Excel采用什么模板
        private static string SetTemplatePath()
        {
            // Set template path
            string templatePath = string.Empty;

            // The INI setting "Custom" selects the custom certificate directory; any other value
            // uses the Templates folder under the program directory. For a language name L the
            // file is Template_L_DPC2.xls.
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_DPC2.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                if (!File.Exists(templatePath))
                {
                    // The stock template is copied into the custom directory on first use. This
                    // copy does not overwrite, and it throws if the stock file is missing.
                    File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_DPC2.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), templatePath);
                }
            }
            else
            {
                templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_DPC2.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
            }
            return templatePath;
        }
        //获取ElemneHost绘制的图像
        private List<BitmapSource> GetChartSnapshot(string whichForm)
        {
            List<BitmapSource> list = new List<BitmapSource>();
            // Splitters are skipped. Each chart is fitted to its data before the screenshot is
            // taken.
            foreach (Control control in panel1.Controls)
            {
                if (control is ElementHost)
                {
                    if (whichForm.Equals("frmDDTUploadDataShow"))
                    {
                        ElementHost chartem = (ElementHost)control;
                        ((ChartView)chartem.Child).FitToView();
                        BitmapSource source = ((ChartView)chartem.Child).plotter.CreateScreenshot();
                        list.Add(source);
                    }
                    else if (whichForm.Equals("frmPGC2Upload"))
                    {
                        ElementHost chartem = (ElementHost)control;
                        BitmapSource source = ((ChartView)chartem.Child).plotter.CreateScreenshot();
                        Selbera.DynamicDataDisplay.Controls.Charts.TimeAxisLineChart p = new Selbera.DynamicDataDisplay.Controls.Charts.TimeAxisLineChart();
                        p = ((ChartView)chartem.Child).plotter;
                        ((ChartView)chartem.Child).FitToView();
                        list.Add(p.CreateScreenshot());
                    }
                    else
                    {
                        ElementHost chartem = (ElementHost)control;
                        ((ChartView)chartem.Child).FitToView();
                        BitmapSource source = ((ChartView)chartem.Child).plotter.CreateScreenshot();
                        list.Add(source);
                    }
                }
            }
            if (list != null && list.Count > 0)
            {
                // panel1 holds the charts in reverse, so reversing restores channel order; for
                // example, panel order C2, C1, C0 becomes C0, C1, C2.
                list = list.ToArray().Reverse().ToList();
            }
            return list;
        }
        private void DisposeResource()
        {
            try
            {
                // Exceptions are swallowed. A failure here skips the chart and bitmap cleanup
                // below it.
                tableGlobal.Dispose();
                if (tableGlobal != null)
                {
                    tableGlobal = null;
                }
                if (AllChart != null)
                {
                    for (int i = 0; i < AllChart.Count;i++)
                    {
                        // Each host is disposed and its slot set to null; the list keeps its
                        // length.
                        AllChart[i].Dispose();
                        if (AllChart[i]!= null)
                        {
                            AllChart[i] = null;
                        }
                    }
                }
                if (bitmaps != null)
                {
                    for (int i = 0; i < bitmaps.Count; i++)
                    {
                        // Only the references are cleared; the list keeps its count.
                        bitmaps[i] = null;
                    }
                }
            }
            catch
            {}
        }
        #endregion
    }
}
