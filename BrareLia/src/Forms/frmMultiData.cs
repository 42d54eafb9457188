/*
 * Shows one recorded measurement as a grid and as charts, and writes it to an Excel or PDF file.
 * The constructor stores the record fields and calls InitializeForm, which runs ViewMeasureData
 * and then ViewMeasureChart. ViewMeasureData reads the channels of RecordID and merges them into
 * one table with ID, Time and one column per channel, kept in tableGlobal. It also fills
 * ChannelColorList and UnitLists in the same channel order. ViewMeasureChart builds a chart for
 * each channel from that table, then one chart per unit in panel1. Both Export overloads copy a
 * workbook template and pass the record rows and snapshots of the panel1 charts to ExportHelper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.BizLogic;
using T02_Tips;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Data;
using System.Windows.Forms.Integration;
using Selbera.DynamicDataDisplay.Controls.Points;
using Selbera.DynamicDataDisplay.Controls.Charts;
using System.Threading;
using Application = System.Windows.Forms.Application;
using Control = System.Windows.Forms.Control;
using MessageBox = System.Windows.Forms.MessageBox;

namespace BrareLia.Forms
{
    public partial class frmMultiData : Form
    {
        /// <summary>
        /// Grid table built by ViewMeasureData: column 0 is ID, column 1 is Time, and column k+2
        /// holds channel k in ChannelColorList order. The per-channel chart code relies on that
        /// offset of 2.
        /// </summary>
        DataTable tableGlobal = new DataTable();
        /// <summary>
        /// Column names already taken, checked by ReNameRecordname so that two channels with the
        /// same name still get separate DataTable columns.
        /// </summary>
        List<string> AddedChannelNames = new List<string>();
        /// <summary>
        /// Unit text of each channel, at the same index as ChannelColorList; ViewMeasureChart uses
        /// it as the left axis title.
        /// </summary>
        List<string> UnitLists = new List<string>();
        List<string> ChannelNames = new List<string>();
        /// <summary>
        /// One entry for each channel whose chart got at least one point. It holds the unit, the
        /// colour and the data source. ShowChartViewByColumnNum() groups these by unit.
        /// </summary>
        List<ChartLineAdder> ChartLineAdders = new List<ChartLineAdder>();
        /// <summary>
        /// Chart screenshots collected while the charts are built; the closing handler nulls the
        /// entries.
        /// </summary>
        List<BitmapSource> bitmaps = new List<BitmapSource>();
        /// <summary>
        /// 通道曲线颜色
        /// </summary>
        List<LineColor> ChannelColorList = new List<LineColor>();
        /// <summary>
        /// Per-channel chart hosts that had data; they are disposed when the form closes.
        /// </summary>
        List<ElementHost> AllChart = new List<ElementHost>();

        #region IDE Property

        /// <summary>
        /// 文件的 GUID ID
        /// </summary>
        public string RecordID { get; set; }
        /// <summary>
        /// 文件的开始时间
        /// </summary>
        public string StartTime { get; set; }
        /// <summary>
        /// Sample interval as text; ViewMeasureData parses it as a double and uses 0 when that
        /// fails.
        /// </summary>
        public string Interval { get; set; }
        /// <summary>
        /// 查询的源设备序列号
        /// </summary>
        public string SN { get; set; }
        /// <summary>
        /// 文件名，默认为空
        /// </summary>
        public string RecordName { get; set; }
        /// <summary>
        /// 证书编号
        /// </summary>
        public string RecordNumber { get; set; }
        /// <summary>
        /// Starts from frmDataManager.IsChoosePDF (set at the end of InitializeForm). The
        /// interactive Export then resets it from the extension of the file the user picks.
        /// </summary>
        public bool IsChoosePDFExport { get; set; }

        /// <summary>
        /// 导出时重新修改了证书编号
        /// </summary>
        public string RecordNumberResult { get; set; }
        #endregion

        /// <summary>
        /// The data table is kept in Tag, where the path-based Export overload reads it back.
        /// startTime must not be null, because ToString is called on it.
        /// </summary>
        public frmMultiData(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber,string Rname,string RNumber)
        {
            // Must run first, because InitializeForm uses DGVdataShow, tssPointNum and panel1.
            InitializeComponent();
            SN = SerialNumber;
            StartTime = startTime.ToString();
            Interval = interval;
            RecordName = Rname;
            Tag = tb;
            RecordNumber = RNumber;
            RecordID = ReCordIDValue;
            // Runs last, because loading reads RecordID, StartTime, Interval and the other
            // properties set above.
            InitializeForm();
        }

        #region Event Handler

        /// <summary>
        /// Loading is already done in the constructor, so nothing is left for the Load event.
        /// </summary>
        private void frmUploadDataShow_Load(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Releases the grid table and chart hosts. Any exception is only logged and e.Cancel is
        /// never set, so the form still closes.
        /// </summary>
        private void frmUploadDataShow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Undoes the flag that InitializeForm sets to true while this form is open.
            GlobalParameters.IsNeedFhowAllDate = false;
            try
            {
                tableGlobal.Dispose();
                if (tableGlobal!=null)
                {
                    tableGlobal=null;
                }
                if (AllChart != null)
                {
                    // Each host is disposed and its slot set to null; the list keeps its length.
                    for (int i = 0; i < AllChart.Count; i++)
                    {
                        AllChart[i].Dispose();
                        if (AllChart[i] != null)
                        {
                            AllChart[i] = null;
                        }
                    }
                }
                if (bitmaps!=null)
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

        /// <summary>
        /// Scrolls panel1 with the wheel while the pointer is over it. The event position is offset
        /// by the form's Location, and the result is compared with panel1's rectangle on screen.
        /// </summary>
        private void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            var pos = new System.Drawing.Point(e.X,e.Y);
            pos.Offset(Location.X, Location.Y);
            if (panel1.RectangleToScreen(panel1.DisplayRectangle).Contains(pos))
            {
                // A positive AutoScrollPosition is taken as the scroll offset to move to. For
                // example, with VerticalScroll.Value 300 and a downward notch (Delta -120), the
                // new offset is 420; an upward notch gives 180.
                panel1.AutoScrollPosition = new System.Drawing.Point(0, panel1.VerticalScroll.Value - e.Delta);
            }
        }

        /// <summary>
        /// Starts Export on a background thread. Export marshals its whole body back to the UI
        /// thread with Invoke, so this thread only waits. IsBackground means it does not keep the
        /// process alive.
        /// </summary>
        private void tbExport_Click(object sender, EventArgs e)
        {
            Thread CreateNewXLS = new Thread(new ParameterizedThreadStart(Export));
            CreateNewXLS.Name = "Export";
            CreateNewXLS.IsBackground = true;
            CreateNewXLS.Start();
        }



        /// <summary>
        /// Closing raises FormClosing, where the grid table and chart hosts are released.
        /// </summary>
        private void tbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Public Logic

        /// <summary>
        /// Interactive export. The signature fits ParameterizedThreadStart. It asks for a file,
        /// assigns a certificate number if the record has none, writes the workbook and converts it
        /// to PDF if needed, then offers to open the result.
        /// </summary>
        public void Export(object param)
        {
            // Invoke blocks the calling thread and runs the body on the UI thread. This is needed
            // because SaveFileDialog, MessageBox and the WPF charts behind GetChartSnapshot must
            // run on that thread.
            this.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    // When PDF is preselected and ExportHelper reports the conversion cannot run,
                    // the export stops quietly before any dialog is shown.
                    if (IsChoosePDFExport)
                    {
                        //如果需要导出PDF则检查本地是否已经安装
                        if (!ExportHelper.IsReadyToTurnPDF())
                        {
                            return;
                        }
                    }
                    //导出XLS
                    string initDirectory = DataAccess.SystemSet.Instance["DefaultDirectory"];
                    // If no default directory is set in the settings, the dialog opens in the
                    // software's My Documents folder.
                    if (string.IsNullOrEmpty(initDirectory))
                    {
                        initDirectory = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                    }

                    SaveFileDialog sfd = new SaveFileDialog { InitialDirectory = initDirectory };
                    string xlsString = "Excel Files(*.xls)|*.xls";
                    string pdfString = "PDF File(*.PDF)|*.PDF";
                    // The first filter is the one selected by default, so the preferred format is
                    // listed first.
                    if (!IsChoosePDFExport)
                    {
                        sfd.Filter = xlsString + "|" + pdfString;
                    }
                    else
                    {
                        sfd.Filter = pdfString + "|" + xlsString;
                    }
                    sfd.Title = LangService.Resources["DataManager_ExportFile"];
                    // Suggested name: "SN" alone, or "SN_RecordName" when a record name exists.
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
                        // With no certificate number yet, one is built from the CertificateNumber
                        // settings and stored against the record. The counter is advanced and
                        // saved, and RecordNumberResult is set, only when the database update
                        // succeeds. If it fails, the counter is unchanged but RecordNumber still
                        // holds the new text for this export.
                        if (string.IsNullOrEmpty(RecordNumber))
                        {
                            CertificateNumber cert = new CertificateNumber();
                            cert.LoadSetting();
                            RecordNumber = cert.ToString();
                            bool result = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                            if (result)
                            {
                                cert.CertNumber++;
                                cert.Save();
                                RecordNumberResult = RecordNumber;
                            }
                        }

                        //根据所选文件类型确定是否导出PDF文件格式
                        try
                        {
                            // The PDF choice is read back from the chosen file name. The ".pdf"
                            // extension is matched in any letter case. The workbook
                            // is then written to the temp folder, converted, and deleted
                            // afterwards.
                            if (Path.GetExtension(sfd.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                            {
                                // The PDF path is rebuilt later by replacing ".xls" with ".PDF",
                                // so the chosen name is switched to .xls here. For example,
                                // "out\A.pdf" becomes "out\A.xls", and later "out\A.PDF".
                                IsChoosePDFExport = true;
                                sfd.FileName = Path.ChangeExtension(sfd.FileName, ".xls");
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
                        // Cancelling the dialog ends the export with no file written.
                        return;
                    }

                    string templateFileName = SetTemplatePath();
                    // For PDF, the intermediate workbook goes to a temporary path from
                    // ExportHelper; otherwise the template is copied straight over the chosen file
                    // (overwrite is true).
                    string xlsFileName = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : sfd.FileName;
                    File.Copy(templateFileName, xlsFileName, true);

                    // File.Copy carries over the template's attributes, so the copy is passed
                    // through Utilities.RemoveFileReadOnly before ExportHelper writes into it.
                    Utilities.RemoveFileReadOnly(xlsFileName);

                    List<string> columnName = new List<string>();
                    // Snapshots come from the hosts in panel1, which are the per-unit charts.
                    var bitMapS = GetChartSnapshot();
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        columnName.Add(tableGlobal.Columns[i].ColumnName);
                    }

                    // The workbook rows are read again from the database for RecordID; the grid
                    // table is not what gets written.
                    var dataTable = DataAccess.LogIIRecord.Instance.GetLogIIRecords(RecordID);
                    ExportHelper.ExportMultiData(xlsFileName, dataTable,bitMapS);
                    string exportFilepath = xlsFileName;
                    if (IsChoosePDFExport)
                    {
                        string filename = sfd.FileName;
                        exportFilepath = filename.Replace(".xls", ".PDF");
                        // After a successful conversion the temporary workbook is deleted; a
                        // failed delete is only logged. If conversion fails, an error is shown and
                        // the method returns, leaving the temporary workbook in place.
                        if (ExportHelper.XLSConvertToPDF(xlsFileName, exportFilepath))
                        {
                            if (File.Exists(xlsFileName))
                            {
                                try
                                {
                                    File.Delete(xlsFileName);
                                }
                                catch (Exception ex)
                                {
                                    LogWrapper.Exception(ex);
                                }

                            }
                        }
                        else
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error",
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }

                    // The default button is No (Button2). Yes opens the file through the shell,
                    // using whichever program is registered for its extension.
                    DialogResult dlgResult = MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"],
                       MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (dlgResult == DialogResult.Yes)
                    {
                        Process.Start(exportFilepath);
                    }
                }
                catch (Exception e)
                {
                    // Any failure in the steps above is logged and shown to the user with its
                    // message; no partial file is removed.
                    LogWrapper.Exception(e);
                    MessageBox.Show(e.Message, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
                }
            }));
        }

        /// <summary>
        /// Export without dialogs to a given path. It assigns a certificate number the same way as
        /// the interactive export, then writes the workbook. It is not marshalled through Invoke,
        /// so it must be called on the UI thread, because GetChartSnapshot touches WPF chart
        /// controls. Exceptions are only logged, and the caller receives no failure signal.
        /// </summary>
        public void Export(ref int sheetNum, string path,ref List<string> imagePathList)
        {
            try
            {

                if (string.IsNullOrEmpty(RecordNumber))
                {
                    CertificateNumber cert = new CertificateNumber();
                    cert.LoadSetting();
                    RecordNumber = cert.ToString();
                    bool result = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                    if (result)
                    {
                        cert.CertNumber++;
                        cert.Save();
                        RecordNumberResult = RecordNumber;
                    }
                }

                #region PM数据
                BrareLiaDataSet.LogIIPressureDataTable pressureData = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                #endregion

                #region ADT760的通道记录
                BrareLiaDataSet.ADT760ChannelInfoDataTable ADT760ChannelInfoData = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);

                #endregion
                DataTable tableAll = null;
                if (this.Tag != null)
                {
                    tableAll = (DataTable)this.Tag;
                }
                // Always reports one sheet.
                sheetNum = 1; //默认为1个sheet

                #region 导出测试 33411
                string templateFileName = SetTemplatePath();
                string xlsFileName = path;
                // Overwrites any existing file at path with the template.
                File.Copy(templateFileName, xlsFileName, true);

                Utilities.RemoveFileReadOnly(xlsFileName);

                List<string> columnName = new List<string>();
                var bitMapS = GetChartSnapshot();
                for (int i = 0; i < tableGlobal.Columns.Count; i++)
                {
                    columnName.Add(tableGlobal.Columns[i].ColumnName);
                }

                var dataTable = DataAccess.LogIIRecord.Instance.GetLogIIRecords(RecordID);
                ExportHelper.ExportMultiData(xlsFileName, dataTable,bitMapS);


                #endregion
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        #endregion

        #region Form Method

        /// <summary>
        /// The order matters: ViewMeasureData fills tableGlobal, ChannelColorList and UnitLists,
        /// and ViewMeasureChart reads all three. The status label is hidden while loading and then
        /// shows the row count.
        /// </summary>
        private void InitializeForm()
        {
            // Stays true until FormClosing sets it back to false.
            GlobalParameters.IsNeedFhowAllDate=true;
            this.MouseWheel += FormSample_MouseWheel;
            // get measure data by record id
            tssPointNum.Visible = false;

            DGVdataShow.ShowCellToolTips = true;

            DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;

            ViewMeasureData(RecordID);
            ViewMeasureChart(RecordID);

            tssPointNum.Visible = true;

            // AllowUserToAddRows is false, so Rows.Count is the number of data rows. For example,
            // 120 rows gives "120" followed by the ShowRecordCountN text.
            tssPointNum.Text = string.Format("{0}{1}", DGVdataShow.Rows.Count, LangService.Resources["ShowRecordCountN"]);

            this.IsChoosePDFExport = frmDataManager.IsChoosePDF;
        }

        /// <summary>
        /// 加载DataGridView
        /// </summary>
        /// <param name="recordID">RecordID</param>
        private void ViewMeasureData(string recordID)
        {
            // Builds the merged grid table. Each channel becomes one column; channel k gets its
            // colour, unit and data table at index k of ChannelColorList, UnitLists and
            // tableLists.
            UnitLists.Clear();
            // The generator is unseeded, so channel colours differ each time the form opens.
            Random r = new Random();
            if (DGVdataShow.Rows.Count > 0)
            {
                DGVdataShow.Rows.Clear();
            }

            // With no record ID, the grid is left unbound and tableGlobal keeps its initial empty
            // table, so no charts are drawn either.
            if (string.IsNullOrEmpty(recordID))
            {
                return;
            }
            List<string> headerList = new List<string>();
            List<BrareLiaDataSet.ADT760ChannelDataDataTable> tableLists = new List<BrareLiaDataSet.ADT760ChannelDataDataTable>();
            //增加自定义通道
            var channelInfoTable = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);
            List<string> nameList = new List<string>();
            // Channel rows are read from last to first, so grid columns appear in reverse query
            // order. ItemArray[0] is the channel info ID used to fetch data, [5] is the channel
            // name and [4] is its unit.
            for (int i = channelInfoTable.Rows.Count - 1; !(i < 0); i--)
            {
                headerList.Add(channelInfoTable.Rows[i].ItemArray[0].ToString());
                string recordnameN = channelInfoTable.Rows[i].ItemArray[5].ToString();
                // A name that is already taken gets a numeric suffix, so the DataTable column add
                // below cannot fail on a duplicate.
                string recordname = ReNameRecordname(recordnameN);
                AddedChannelNames.Add(recordname);
                string columnName = recordname;
                LineColor lineColor = new LineColor();
                // Next(255) returns 0 to 254 for each component.
                Color color1 = Color.FromRgb((byte)r.Next(255), (byte)r.Next(255), (byte)r.Next(255));
                lineColor.Name = columnName;
                lineColor.R = color1.R;
                lineColor.G = color1.G;
                lineColor.B = color1.B;
                int index = ChannelColorList.Count;
                ChannelColorList.Add(lineColor);
                // Added at the same index as the LineColor above; the value loop pairs
                // tableLists[j] with ChannelColorList[j].
                var channelData = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(
                    channelInfoTable.Rows[i].ItemArray[0].ToString());
                tableLists.Add(channelData);
                var unitName = channelInfoTable.Rows[i].ItemArray[4].ToString();
                UnitLists.Add(unitName);
            }
            // Columns are created without a type, so they hold strings and numbers as given, plus
            // "---".
            DataTable showTable = new DataTable();
            DataColumn idColumn = new DataColumn("ID");
            showTable.Columns.Add(idColumn);
            DataColumn timeColumn = new DataColumn("Time");
            showTable.Columns.Add(timeColumn);
            foreach (var lineColor in ChannelColorList)
            {
                var columnName = lineColor.Name;
                DataColumn column = new DataColumn(columnName);
                showTable.Columns.Add(column);
            }
            DateTime startTime = DateTime.Now;
            double interval = 0;
            if (!DateTime.TryParse(StartTime, out startTime))
            {
                startTime = DateTime.Now;
            }
            if (!double.TryParse(Interval, out interval))
            {
                interval = 0;
            }
            // One grid row is made for each row of the longest channel table. Time comes from that
            // longest table. In each channel item [3] is the time and [1] the value.
            if (tableLists.Count > 0) //是否存在数据
            {
                for (int i = 0; i < tableLists.Select(t => t.Rows.Count).Max() ; i++)
                {
                    var newRow = showTable.NewRow();
                    newRow[0] = i + 1;
                    var dataTables = tableLists.Where(t => t.Rows.Count>=i+1);
                    if (dataTables != null)
                    {
                        if (dataTables.Count() > 0)
                        {
                            // Sorting by row count and reversing picks the table with the most
                            // rows as the time source for row i.
                            var firstTabl = dataTables.ToList().OrderBy(t => t.Rows.Count).Reverse().FirstOrDefault();
                            if (firstTabl != null)
                            {
                                newRow[1] = firstTabl.Rows[i].ItemArray[3].ToString();
                                for (int j = 0; j < tableLists.Count; j++)
                                {
                                    try
                                    {
                                        // A channel gets its value rounded to 4 places (12.345678
                                        // becomes 12.3457) only when the value is not empty and
                                        // its time text equals the row's Time; otherwise it gets
                                        // "---". A channel with fewer than i+1 rows throws on
                                        // Rows[i]. The exception is logged and the cell stays
                                        // empty. For example, with channels of 3 and 2 rows, row 3
                                        // takes its time from the first, and the second channel's
                                        // cell is empty.
                                        if (!String.IsNullOrEmpty(tableLists[j].Rows[i].ItemArray[1].ToString()) && newRow[1].Equals(tableLists[j].Rows[i].ItemArray[3].ToString()))
                                        {
                                            newRow[ChannelColorList[j].Name] = Math.Round(Convert.ToDouble(tableLists[j].Rows[i].ItemArray[1]),4);
                                        }
                                        else
                                        {
                                            newRow[ChannelColorList[j].Name] = "---";
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogWrapper.Exception(ex);
                                    }
                                }
                                showTable.Rows.Add(newRow);
                            }
                        }
                    }
                }
            }
            // The grid generates its columns from the table, so column Name equals the DataColumn
            // name used below.
            DGVdataShow.DataSource = showTable;
            for (int i = 0; i < nameList.Count; i++)
            {
                DGVdataShow.Columns[2 + i].ToolTipText = nameList[i];
            }
            // Known internal channel names get localized header text, and several names share one
            // header. Any other non-empty name is shown as it is. The "?? ''" cases give an empty
            // header when the resource is missing.
            for (int i = 0; i < DGVdataShow.ColumnCount; i++)
            {
                if (DGVdataShow.Columns[i].Name == "ID")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ID"];
                }
                else if (DGVdataShow.Columns[i].Name == "Time")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Time"];
                }
                else if (DGVdataShow.Columns[i].Name == "Inner_Pressure")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Pressure"];
                }
                else if ((DGVdataShow.Columns[i].Name == "InnerP_EPMA") || (DGVdataShow.Columns[i].Name == "PM_ExtA"))
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ExternalA"];
                }
                else if ((DGVdataShow.Columns[i].Name == "InnerP_EPMB") || (DGVdataShow.Columns[i].Name == "PM_ExtB"))
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ExternalB"];
                }
                else if ((DGVdataShow.Columns[i].Name == "Inner_Temperature") || (DGVdataShow.Columns[i].Name == "InnerT_TEMP"))
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Temperature"];
                }
                else if ((DGVdataShow.Columns[i].Name == "Inner_Current") || (DGVdataShow.Columns[i].Name == "InnerE_EM_ELEC") || (DGVdataShow.Columns[i].Name == "EM_mA") || (DGVdataShow.Columns[i].Name == "EM_V") || (DGVdataShow.Columns[i].Name == "EM_Hz") || (DGVdataShow.Columns[i].Name == "EM_HART") || (DGVdataShow.Columns[i].Name == "EM_mV") || (DGVdataShow.Columns[i].Name == "EM_Pulse"))
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Current"];
                }
                else if ((DGVdataShow.Columns[i].Name == "InnerP_ATM") || (DGVdataShow.Columns[i].Name == "PM_ATM"))
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Atm"];
                }
                else if ((DGVdataShow.Columns[i].Name == "InnerT_TCA") || (DGVdataShow.Columns[i].Name == "TM_TC"))
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Temperature"] + "_TC";
                }
                else if ((DGVdataShow.Columns[i].Name == "InnerT_RTDA") || (DGVdataShow.Columns[i].Name == "TM_RTD"))
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Temperature"] + "_RTD";
                }
                else if (DGVdataShow.Columns[i].Name == "InnerA_ACM")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_ACM"]??"";
                }
                else if (DGVdataShow.Columns[i].Name == "ACDC_Volt")
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ACDC_Volt"] ?? "";
                }
                else if ((DGVdataShow.Columns[i].Name == "InnerP_DPM") || (DGVdataShow.Columns[i].Name == "PM_Diff"))
                {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ExternalDPM"] ?? "";
                }
                else
                {
                    if (!string.IsNullOrEmpty(DGVdataShow.Columns[i].Name))
                    {
                        DGVdataShow.Columns[i].HeaderText = DGVdataShow.Columns[i].Name;
                    }
                }
            }
            // Kept for ViewMeasureChart, which reads channel k from column k+2.
            tableGlobal = showTable;
        }

        private void ViewMeasureChart(string recordID)
        {
            #region Draw Charts

            // Builds one chart per channel at index i. Those with data go into AllChart, and
            // ShowChartViewByColumnNum also registers them in ChartLineAdders. Only the per-unit
            // charts built from ChartLineAdders are placed in panel1.
            if (ChannelColorList.Count > 0)
            {
                for (int i = 0; i < ChannelColorList.Count; i++)
                {
                    ElementHost chartView = BulidPaintExp();
                    bool isEmpty = false;
                    ElementHost temp = ShowChartViewByColumnNum(tableGlobal, i,
                   chartView, ChannelColorList[i], out isEmpty);
                    if (!isEmpty)
                    {
                        AllChart.Add(temp);
                    }
                }

                if (AllChart.Count == 1)
                {
                    Splitter splitter = new Splitter();
                    splitter.Dock = DockStyle.Bottom;
                    AllChart[0].Dock=DockStyle.Fill;
                }
                else
                {
                    for (int i = AllChart.Count - 1; i > -1; i--)
                    {
                        Splitter splitter = new Splitter();
                        splitter.Dock = DockStyle.Bottom;
                    }
                }

                // One host per distinct unit; empty when no channel produced a point.
                var EhsTemp = ShowChartViewByColumnNum();
                if (EhsTemp.Count>0)
                {
                    List<ElementHost> Ehs = new List<ElementHost>();
                    Ehs.AddRange(EhsTemp);
                    // A single unit chart fills the panel. With several, they are added from the
                    // last group to the first, each followed by a splitter docked at the bottom,
                    // and each keeps the fixed size from BulidPaintExp.
                    if (Ehs.Count==1)
                    {
                        Splitter splitter = new Splitter();
                        splitter.Dock = DockStyle.Bottom;
                        Ehs[0].Dock=DockStyle.Fill;
                        panel1.Controls.Add(Ehs[0]);
                        panel1.Controls.Add(splitter);
                    }
                    else
                    {
                        for (int i = Ehs.Count - 1; i > -1; i--)
                        {
                            Splitter splitter = new Splitter();
                            splitter.Dock = DockStyle.Bottom;
                            panel1.Controls.Add(Ehs[i]);
                            panel1.Controls.Add(splitter);
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 生成单个的chartView
        /// </summary>
        /// <returns></returns>
        private ElementHost BulidPaintExp()
        {
            // Hosts a WPF ChartView inside WinForms, docked at the top with a fixed size of 562 x
            // 583.
            var host = new ElementHost {Child = new ChartView(false), Dock = DockStyle.Top};
            host.Size = new System.Drawing.Size(562, 583);
            return host;
        }

        /// <summary>
        /// 有单位分类
        /// </summary>
        private List<ElementHost> ShowChartViewByColumnNum()
        {
            // Channels with the same unit text share one chart, and groups follow the order in
            // which each unit first appears. For example, P1 (kPa), T1 (°C) and P2 (kPa) give a
            // kPa chart with two lines, then a °C chart with one. The unit becomes the left axis
            // title, and each chart's screenshot is added to bitmaps.
            List<ElementHost> temp = new List<ElementHost>();
            if (ChartLineAdders!=null && ChartLineAdders.Count>0)
            {
                var groupByUnitNames = from unit in ChartLineAdders group unit by unit.Unit;
                foreach (var sources in groupByUnitNames)
                {
                    ElementHost chartView = BulidPaintExp();
                
                    foreach (var source in sources)
                    {
                        var c = Color.FromRgb((byte)source.LineColor.R, (byte)source.LineColor.G, (byte)source.LineColor.B);
                        ((ChartView)chartView.Child).AddLineGraph(source.SourcePressure, c, 2, source.LineColor.Name);
                        ((ChartView)chartView.Child).IsLegendVisible = false;
                    }
                    ((ChartView)chartView.Child).FitToView();
                    ((ChartView)chartView.Child).LeftTitleText = sources.Key;
                    bitmaps.Add(((ChartView)chartView.Child).plotter.CreateScreenshot());
                    temp.Add(chartView);
                }
            }
            return temp;
        }

        /// <summary>
        /// 无单位分类
        /// </summary>
        private ElementHost ShowChartViewByColumnNum(DataTable table, int num, ElementHost chartView, LineColor lineColor, out bool IsEmpty)
        {
            string channelName = lineColor.Name;
            IsEmpty = true;
            if (table != null && table.Rows.Count > 0)
            {
                try
                {
                    var names = table.Columns[num+2].ColumnName.Split(new char[] {'/'});
                    string name = names[0];
                    double MaxYValue = double.NaN;
                    double minYValue = double.NaN;
                    List<TimeAxisLineChartPoint> dataLists = new List<TimeAxisLineChartPoint>();
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        try
                        {
                            TimeAxisLineChartPoint po = new TimeAxisLineChartPoint();
                            // A row whose time cannot be parsed throws here. The exception is
                            // logged and that row is skipped. If the first row's time is
                            // unparsable, every row fails and the channel ends up empty.
                            po.TimeAt = DateTime.Parse(table.Rows[i].ItemArray[1].ToString());
                            po.TimeLong = DateTime.Parse(table.Rows[i].ItemArray[1].ToString()) -
                                          DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                            double value = double.NaN;
                            double.TryParse(table.Rows[i].ItemArray[2 + num].ToString(), out value);
                            po.YValue = value;
                            dataLists.Add(po);

                            if (double.IsNaN(MaxYValue) || MaxYValue < po.YValue)
                            {
                                MaxYValue = po.YValue;
                            }
                            if (double.IsNaN(minYValue) || minYValue > po.YValue)
                            {
                                minYValue = po.YValue;
                            }
                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Exception(ex);
                        }
                    }
                    // Points are appended all at once after the loop, not one by one while
                    // parsing.
                    ObservableDataSource<TimeAxisLineChartPoint> source =
                        new ObservableDataSource<TimeAxisLineChartPoint>();
                    source.Collection.Clear();
                    source.AppendMany(dataLists);

                    var c = Color.FromRgb((byte)lineColor.R, (byte)lineColor.G, (byte)lineColor.B);
                    ((ChartView)chartView.Child).AddLineGraph(source, c, 2, (table.Columns[num + 2].ColumnName) );
                    ((ChartView)chartView.Child).IsLegendVisible = false;
                    ((ChartView)chartView.Child).FitToView();
                    // Same index as ChannelColorList, because ViewMeasureData fills both lists in
                    // one loop.
                    string unitValue= UnitLists[num];
                    string orignialName = unitValue;
                    ((ChartView)chartView.Child).LeftTitleText = orignialName;
                    // Only a channel with points is captured and registered for the per-unit
                    // charts, so an empty channel appears in no chart.
                    if (source.Collection.Count != 0)
                    {
                        IsEmpty = false;
                        bitmaps.Add(((ChartView)chartView.Child).plotter.CreateScreenshot());

                        ChartLineAdder adder = new ChartLineAdder();
                        adder.Unit = unitValue;
                        adder.LineColor = lineColor;
                        adder.SourcePressure = source;
                        ChartLineAdders.Add(adder);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
            return chartView;
        }


        /// <summary>
        /// 判断当时设备的类型 拷贝对应的模版路径
        /// </summary>
        /// <returns></returns>
        private static String SetTemplatePath()
        {
            // Picks the workbook template for the current language,
            // Template_{language}_Multi_Data.xls. With TemplateStyle "Custom" in the profile, the
            // custom directory is used.
            String templateFileName = String.Empty;

            #region 判断当前类型

            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") ==
                "Custom")
            {
                //通过读取配置文件，确定本次导出XLS模板文件的类型，Default 或者是Custom
                templateFileName = GlobalParameters.CustomCertificateTemplateDirectoryPath +
                                                      string.Format("\\Template_{0}_Multi_Data.xls",LanguageSelect.SoftwareLangService.CurrentLanguageName);

                //当以CustomCertificateTemplate模式来导出时，检查是否文件系统是否存在对应型号的模板，如果不存在则拷
                //贝一份Default目录下面的到其中。
                if (!File.Exists(templateFileName))
                {
                    // The first custom export seeds the custom directory with a copy of the
                    // default template. If the default template is missing, File.Copy throws to
                    // the caller.
                    File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_Multi_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), templateFileName);
                }
            }
            else
            {
                //读取Default 目录下面的xls模板文件
                templateFileName = Application.StartupPath + string.Format("\\Templates\\Template_{0}_Multi_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
            }
            #endregion
            // In Default mode the file is not checked here; a missing file makes File.Copy fail in
            // the caller.
            return templateFileName;
        }

        /// <summary>
        /// 获得当前页面的快照
        /// </summary>
        /// <returns></returns>
        private List<BitmapSource> GetChartSnapshot()
        {
            // Takes a screenshot of each chart host in panel1, skipping splitters, in the order of
            // panel1.Controls. Because ViewMeasureChart adds groups from last to first, the
            // snapshots come in that same reversed group order.
            List<BitmapSource> bitmapSources = new List<BitmapSource>();
            foreach (Control wfhost in panel1.Controls)
            {
                if (wfhost is ElementHost)
                {
                    ElementHost host = (ElementHost)wfhost;
                    ((ChartView)host.Child).FitToView();
                    var dc = new TimeAxisLineChart();
                    dc = ((ChartView)host.Child).plotter;
                    var bmp = dc.CreateScreenshot();
                    bitmapSources.Add(bmp);
                }
            }
            return bitmapSources;
        }

        /// <summary>
        /// Returns the name unchanged unless it already appears in AddedChannelNames. In that case
        /// "_" plus the index of the first match is appended. The result is checked again and
        /// suffixed further until it no longer clashes.
        /// </summary>
        private string ReNameRecordname(string recordName)
        {
            if ((AddedChannelNames.Count > 0))
            {
                for (int i = 0; i < AddedChannelNames.Count; i++)
                {
                    if (AddedChannelNames[i].Equals(recordName))
                    {
                        // Setting i to -1 restarts the scan, so the suffixed name is checked
                        // against every entry again. For example, with ["P", "X", "P_0"] and input
                        // "P": a match at 0 gives "P_0", a match at 2 gives "P_0_2", and no entry
                        // matches after that.
                        recordName = recordName + "_" + i.ToString();
                        i = -1;
                    }
                }
                return recordName;
            }
            return recordName;
        }

        #endregion

    }
}
