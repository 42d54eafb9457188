/*
 * Loads one uploaded record's channel data into a read-only grid, draws one chart per channel, and
 * exports grid, charts and channel info to an Excel or PDF file built from a template. The
 * constructor runs ViewMeasureData and then ViewChart. ViewMeasureData fills ChannelNames and
 * tableGlobal and writes range and unit tooltips onto the grid columns, and ViewChart and
 * ShowChartViewByColumnNum read all three, so that order must hold. The search panel's ReRender
 * callback clears the shared lists and controls and runs the same pair again. Export copies a
 * template, fills it through ExportHelper with tableGlobal and the chart snapshots, and for PDF
 * converts a temporary workbook.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Media.Imaging;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Charts;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.BizLogic;
using BrareLia.Forms.FrmData;
using System.Reflection;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using BrareLia.Base;
using Dapper;
using LanguageSelect;
using System.Linq;


namespace BrareLia.Forms
{
    public partial class frmDPG2UploadDataShow : Form
    {
        /// <summary>
        /// Set only when Export has just made a new record number and stored it against the record;
        /// stays empty otherwise.
        /// </summary>
        public string RecordNumberResult = "";

        /// <summary>
        /// Channel names after renaming, in grid order: entry j is grid column j + 2, after the ID
        /// and Time columns, and also the j-th chart.
        /// </summary>
        private List<string> ChannelNames = new List<string>();
        /// <summary>
        /// Grid source built by ViewMeasureData; the charts and both Export overloads read it, and
        /// DisposeResource disposes it on close.
        /// </summary>
        public DataTable tableGlobal = new DataTable();
        /// <summary>
        /// Chart hosts in ChannelNames order, as ViewChart created them; DisposeResource disposes
        /// them.
        /// </summary>
        private List<System.Windows.Forms.Integration.ElementHost> AllChart = new List<System.Windows.Forms.Integration.ElementHost>();

        /// <summary>
        /// One plotter screenshot is appended per chart drawn by ShowChartViewByColumnNum.
        /// </summary>
        private List<BitmapSource> bitmaps = new List<BitmapSource>();        

        /// <summary>
        /// Names handed out so far; ReNameRecordname checks new names against it so repeated
        /// channel names get a suffix.
        /// </summary>
        private List<string> AddedChannelNames = new List<string>();
        /// <summary>
        /// Temperature unit passed in by the caller; used as the temperature chart's axis title and
        /// written into the exported channel info.
        /// </summary>
        string _CurrentTemperatureUnit = string.Empty;

        /// <summary>
        /// tb is kept in Tag and becomes the extra key/value table in the export; the record fields
        /// are stored before InitializeComponent because the data loading at the end reads them.
        /// </summary>
        public frmDPG2UploadDataShow(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber, string Rname, string RNumber,string currentTemperatureUnit, bool isShowATM = true)
        {
            // Raised here and lowered again in FormClosing, so it stays set while this form is
            // open.
            GlobalParameters.IsNeedFhowAllDate = true;
            SN = SerialNumber;
            StartTime = startTime.ToString();
            Interval = interval;
            RecordName = Rname;
            Tag = tb;
            RecordNumber = RNumber;
            RecordID = ReCordIDValue;
            this.isShowATM = isShowATM;
            _CurrentTemperatureUnit = currentTemperatureUnit;
            InitializeComponent();
            // The search panel calls this to rebuild everything; the form is disabled during the
            // rebuild and re-enabled in finally even if loading throws.
            frmSearchOption1.ReRender = () => {
                try
                {
                    Enabled = false;
                    DGVdataShow.DataSource = null;
                    // Both name lists must be emptied first: ViewMeasureData appends to them, and
                    // leftover names would make ReNameRecordname give every channel a suffix and
                    // add duplicate columns.
                    AddedChannelNames.Clear();
                    ChannelNames.Clear();
                    AllChart.Clear();
                    // Removes the old chart hosts and splitters so ViewChart can add a fresh set.
                    panel1.Controls.Clear();
                    DGVdataShow.Update();//显示相关数据
                    ViewMeasureData(RecordID);
                    ViewChart();
                }
                finally
                {
                    Enabled = true;
                }
            };
            // Lets the wheel scroll the chart panel; see FormSample_MouseWheel.
            this.MouseWheel += FormSample_MouseWheel;
            LblChatViewPonitNum1.Visible = false;
            DGVdataShow.ShowCellToolTips = true;
            // Must run before ViewChart, which needs the ChannelNames, tableGlobal and column
            // tooltips it sets.
            ViewMeasureData(RecordID);//显示相关数据
            ViewChart();
            // Picks which format Export lists first in its save dialog; the user's choice there
            // overrides it.
            IsChoosePDFExport = frmDataManager.IsChoosePDF;
        }

        /// <summary>
        /// Builds one hosted chart per channel and stacks them in panel1, then shows the grid's row
        /// count in the status bar.
        /// </summary>
        private void ViewChart()//显示图表
        {
            DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False; //去掉自动换行
            // With no channels no chart is built, but the status label is still updated below.
            if (ChannelNames.Count > 0) //如果表格中存在对应数据(通道数)并且可用 则可显示
            {
                for (int i = 0; i < ChannelNames.Count; i++)
                {
                    //Paint Expert
                    var ChartViewPressure = this.BulidPaintExp();

                    // Channel i is read from table column i + 2, matching the ID, Time, channels
                    // layout made in ViewMeasureData.
                    var host = ShowChartViewByColumnNum(tableGlobal, i, ChartViewPressure, ChannelNames[i]);
                    AllChart.Add(host);
                }
                // WinForms lays out docked controls from the end of the Controls collection
                // backwards, so adding in reverse keeps the first channel's chart uppermost.
                for (int i = AllChart.Count - 1; i > -1; i--)
                {
                    var splitter = new Splitter();
                    splitter.Dock = DockStyle.Bottom;
                    panel1.Controls.Add(AllChart[i]);
                    panel1.Controls.Add(splitter);
                }
            }
            LblChatViewPonitNum1.Visible = true;
            // For example 250 rows gives "250" followed by the localized ShowRecordCountN text.
            LblChatViewPonitNum1.Text = string.Format("{0}{1}", DGVdataShow.Rows.Count, LangService.Resources["ShowRecordCountN"]);
        }

        /// <summary>
        /// 鼠标滚动事件
        /// </summary>
        private void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            // Shifts the event position by the form's location to compare it with panel1's area in
            // screen terms.
            Point point = new Point(e.X, e.Y);
            point.Offset(this.Location.X, this.Location.Y);
            if (panel1.RectangleToScreen(panel1.DisplayRectangle).Contains(point))
            {
                // Scrolls the panel against the wheel delta: with the scroll value at 300 and a
                // delta of +120 the new position is 180, moving the view up.
                this.panel1.AutoScrollPosition = new Point(0, panel1.VerticalScroll.Value - e.Delta);
            }
        }


        /// <summary>
        /// Chooses PDF as the first filter in the save dialog; Export also sets it to match the
        /// extension the user picks.
        /// </summary>
        public bool IsChoosePDFExport
        {
            get;
            set;
        }

        /// <summary>
        /// Key for every database lookup here: channel info, channel data, pressure data, alarms
        /// and the record number update.
        /// </summary>
        public string RecordID
        {
            get;
            set;
        }
        /// <summary>
        /// Parsed with DateTime.Parse as the time of the first sample when the stored rows have no
        /// times of their own.
        /// </summary>
        public string StartTime
        {
            get;
            set;
        }
        public string Interval
        {
            get;
            set;
        }
        public string SN
        {
            get;
            set;
        }
        public string RecordName
        {
            get;
            set;
        }
        /// <summary>
        /// When empty, Export makes a new number from the certificate number settings and writes it
        /// to the record.
        /// </summary>
        public string RecordNumber
        {
            get;
            set;
        }
        /// <summary>
        /// When false, channels named "Inner_Atm" are left out of the grid, the charts and the
        /// export.
        /// </summary>
        public bool isShowATM
        {
            get;
            set;
        }

        #region 事件
        private void frmDPG2UploadDataShow_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 窗体关闭
        /// </summary>
        private void frmDPG2UploadDataShow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Undoes the flag raised in the constructor.
            GlobalParameters.IsNeedFhowAllDate = false;
            DisposeResource();
        }


        private void tbExport_Click(object sender, EventArgs e)//Export
        {
            // The form name picks the snapshot branch in GetChartSnapshot that fits each chart to
            // view first.
            Export("frmDPG2UploadDataShow");
        }

        /// <summary>
        /// Cancel按钮
        /// </summary> 
        private void tbCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
        #region 函数
        /// <summary>
        /// Interactive export: asks for a file, makes sure the record has a number, fills a copy of
        /// the template and converts it to PDF when a PDF name was chosen. Every failure is logged
        /// and shown in a message box instead of being thrown.
        /// </summary>
        public void Export(string whichForm)
        {
            try
            {
                // When PDF is preferred and ExportHelper says conversion is not ready, nothing
                // happens and no dialog is shown.
                if (IsChoosePDFExport && !ExportHelper.IsReadyToTurnPDF())
                {
                    return;
                }

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // An empty default directory setting falls back to the software's folder under My
                // Documents.
                string defaultDir = BrareLia.DataAccess.SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(defaultDir))
                {
                    defaultDir = BrareLia.Base.GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                saveFileDialog.InitialDirectory = defaultDir;
                string filterIndex1="";
                string filterIndex2="";
                string newfilter = "";
                filterIndex1 = "Excel Files(*.xlsx)|*.xlsx";
                filterIndex2 = "PDF File(*.PDF)|*.PDF";
                // The preferred format goes first so that it is the dialog's initially selected
                // filter.
                if (!IsChoosePDFExport)
                {
                    newfilter=filterIndex1 + "|" +filterIndex2;
                }
                else
                {
                    newfilter=filterIndex2 + "|" +filterIndex1;
                }
                saveFileDialog.Filter = newfilter;
                saveFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                // The suggested name is the serial number, plus "_" and the record name when there
                // is one.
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
                    // A new number is taken from the saved certificate settings; the counter is
                    // advanced and saved only if the database update succeeds, so a failed update
                    // does not use up a number.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        CertificateNumber certificateNumber = new CertificateNumber();
                        certificateNumber.LoadSetting();
                        RecordNumber = certificateNumber.ToString();     //读取设置中的保存数据
                        bool re = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);   //根据对应的记录ID 建立编号数列
                        if (re)
                        {
                            certificateNumber.CertNumber++;
                            certificateNumber.Save();
                            RecordNumberResult = RecordNumber;
                        }
                    }
                }
                else
                {
                    // Cancelling the dialog ends the export before any data is read or file
                    // written.
                    return;
                }
                BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable tb = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                BrareLia.DataAccess.BrareLiaDataSet.ADT760ChannelInfoDataTable tbChannelInfo = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable tableTag = null;
                if (Tag != null)
                {
                    // Tag rows hold a field name in column 0 and its value in column 1; an empty
                    // RecordNumber value is filled with the number just made, and any error while
                    // doing so is ignored.
                    tableTag = (DataTable)Tag;
                    try
                    {
                        foreach (var r in tableTag.Rows)
                        {
                            var ColumnName = (r as DataRow)[0].ToString(); //获取第0列的字段名
                            if (ColumnName.Equals("RecordNumber") && string.IsNullOrEmpty((r as DataRow)[1].ToString())) (r as DataRow)[1] = RecordNumber;
                        }
                    }
                    catch
                    {
                    }
                }

                // Chosen before the cursor changes; see SetTemplatePath for how the custom or
                // bundled template is picked.
                string templatePath = SetTemplatePath();
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    string path = saveFileDialog.FileName;
                    // PDF output is made by filling an xlsx in the temp folder first and converting it;
                    // the choice made in the dialog overrides the preferred format for this
                    // export.
                    if (path.ToUpper().EndsWith(".PDF"))
                    {
                        IsChoosePDFExport = true;
                        path = ExportHelper.TempWorkbookPath(".xlsx");
                    }
                    else
                    {
                        IsChoosePDFExport = false;
                    }

                    //这里只是为了转为PDF 生产了一个xlsx 文件 如果是先选择 excel 转 PDF的话 就不用转变可以直接转（暂时。。）
                    File.Copy(templatePath, path, true);   //复制表格
                    // The template copy is made writable so the helper can save into it.
                    BrareLia.Base.Utilities.RemoveFileReadOnly(path);

                    List<string> columnNameList = new List<string>();
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        columnNameList.Add(tableGlobal.Columns[i].ColumnName);
                    }

                    // Starting sheet index handed by ref to the workbook helper.
                    int sheetNum = 1;

                    //show temperature unit
                    for (var n = 0; n < tbChannelInfo.Rows.Count; n++) {
                        // Channel info column 5 is the channel name and column 4 its unit; only
                        // the temperature row's unit is replaced with the current display unit.
                        if (tbChannelInfo.Rows[n][5].Equals("Inner_Temperature"))
                            tbChannelInfo.Rows[n][4] = _CurrentTemperatureUnit; // degC degF degK
                    }

                    // Chart images come from the hosts now in panel1, each tagged with its channel
                    // name.
                    ExportHelper.DataTableDPG2ExcelbookNPOI(tbChannelInfo, tableGlobal, tableTag, columnNameList.ToArray(), path, "ADT760Upload", ref sheetNum, GetChartSnapshot(whichForm),SN);
                    string savePath = path;
                    if (IsChoosePDFExport)
                    {
                        string pdf = saveFileDialog.FileName;
                        // The PDF goes to the name chosen in the dialog, with any ".xlsx" in it
                        // turned into ".PDF"; path still points at the temporary workbook.
                        savePath = pdf.Replace(".xlsx", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(path, savePath))   //存储转换成功的文件
                        {

                            // The temporary workbook is removed only after a successful
                            // conversion, and a failed delete is ignored.
                            if (File.Exists(path))
                            {
                                try
                                {
                                    File.Delete(path);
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
                            // The finally block below still restores the cursor.
                            return;
                        }
                    }



                    // No is the default button, so pressing Enter does not open the file.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // Opens the saved file with the program the system associates with it.
                        System.Diagnostics.Process.Start(savePath);
                    }
                }
                catch (Exception err)
                {
                    LogWrapper.Exception(err);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
                MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
        }
        /// <summary>
        /// Export without a dialog into a workbook path given by the caller, resetting sheetNum to
        /// 1 and passing it on by ref. It never converts to PDF and does not write the record
        /// number into the Tag table as the interactive overload does.
        /// </summary>
        public void Export(string whichForm, ref int sheetNum, string path, ref List<string> imagePathList)
        {
            try
            {
                // Same numbering as the interactive export: the counter only advances when the
                // record update succeeds.
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    CertificateNumber certificateNumber = new CertificateNumber();
                    certificateNumber.LoadSetting();
                    RecordNumber = certificateNumber.ToString();     //读取设置中的保存数据
                    bool re = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);   //根据对应的记录ID 建立编号数列
                    if (re)
                    {
                        certificateNumber.CertNumber++;
                        certificateNumber.Save();
                        RecordNumberResult = RecordNumber;
                    }
                }

                BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable tb = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                BrareLia.DataAccess.BrareLiaDataSet.ADT760ChannelInfoDataTable tbChannelInfo = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable tableTag = null;
                if (Tag != null)
                {
                    tableTag = (DataTable)Tag;

                }

                string templatePath = SetTemplatePath();
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    string savePath = path;

                    //这里只是为了转为PDF 生产了一个xlsx 文件 如果是先选择 excel 转 PDF的话 就不用转变可以直接转（暂时。。）
                    File.Copy(templatePath, savePath, true);
                    BrareLia.Base.Utilities.RemoveFileReadOnly(savePath);

                    List<string> columnNameList = new List<string>();
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        columnNameList.Add(tableGlobal.Columns[i].ColumnName);
                    }
                    sheetNum = 1;

                    //show temperature unit
                    for (var n = 0; n < tbChannelInfo.Rows.Count; n++)
                    {
                        // Same temperature unit replacement as in the interactive export.
                        if (tbChannelInfo.Rows[n][5].Equals("Inner_Temperature"))
                            tbChannelInfo.Rows[n][4] = _CurrentTemperatureUnit; // degC degF degK
                    }

                    ExportHelper.DataTableDPG2ExcelbookNPOI(tbChannelInfo, tableGlobal, tableTag, columnNameList.ToArray(), savePath, "ADT760Upload", ref sheetNum, GetChartSnapshot(whichForm),SN);

                }
                catch (Exception err)
                {
                    LogWrapper.Exception(err);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
                MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
        }
        /// <summary>
        /// Reads the record's channel info and per-channel samples and builds the table bound to
        /// the grid: ID, Time, then one column per channel. Any exception is logged and the method
        /// just returns.
        /// </summary>
        private void ViewMeasureData(string recordID)//给列表添加数据
        {
            try
            {
                // Clears rows left in the grid before loading.
                if (DGVdataShow.Rows.Count > 0)
                {
                    DGVdataShow.Rows.Clear();
                }
                // Without a record ID the grid stays empty and the name lists are not filled.
                if (string.IsNullOrEmpty(recordID))
                {
                    return;
                }
                List<string> idList = new List<string>();
                List<BrareLia.DataAccess.BrareLiaDataSet.ADT760ChannelDataDataTable> chanaelData = new List<BrareLia.DataAccess.BrareLiaDataSet.ADT760ChannelDataDataTable>();
                var tbch = BrareLia.DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);
                List<string> channelUnit = new List<string>();

                for (int i = 0; i < tbch.Rows.Count; i++)
                {
                    // Channel info columns: 0 is the channel ID, 2 and 3 the range ends, 4 the
                    // unit and 5 the name.
                    var channelName=tbch.Rows[i].ItemArray[5].ToString();
                    if (channelName != "Inner_Atm" || isShowATM)
                    {
                        idList.Add(tbch.Rows[i].ItemArray[0].ToString());
                        // Renaming keeps columns unique when a record has two channels of the same
                        // name.
                        string reName = ReNameRecordname(channelName);
                        AddedChannelNames.Add(reName);
                        string chName = reName;
                        int channelNum = ChannelNames.Count;
                        ChannelNames.Add(chName);

                        // For a range of 0 to 10 in kPa this gives "(0-10)kPa";
                        // ShowChartViewByColumnNum later splits on ")" and uses "kPa" as the axis
                        // title.
                        string chstring = "(" + tbch.Rows[i].ItemArray[2].ToString() + "-" + tbch.Rows[i].ItemArray[3].ToString() + ")" + tbch.Rows[i].ItemArray[4].ToString();
                        channelUnit.Add(chstring);
                    }
                }

                //绑定表格数据
                for (int i = 0; i < idList.Count; i++)
                {
                    var tc = BrareLia.DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(idList[i]);
                    chanaelData.Add(tc);
                }
                // The first channel's sample count sets the number of rows, so every other channel
                // must have at least as many rows; with no listed channel idList[0] throws and the
                // catch logs it.
                var tbcd = BrareLia.DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(idList[0]);
                DataTable dt = new DataTable();//列表显示绑定的数据源创建

                DataColumn idColumn = new DataColumn("ID");//创建编号列
                dt.Columns.Add(idColumn);

                DataColumn timecolumn = new DataColumn("Time");//创建时间列
                dt.Columns.Add(timecolumn);
                foreach (string channelName in ChannelNames)
                {
                    DataColumn channelColumn = new DataColumn(channelName);
                    dt.Columns.Add(channelColumn);
                }

                DateTime dtm = DateTime.Parse(StartTime);
                double ivt = Convert.ToDouble(Interval);

                // Each row numbers the sample from 1 and fills one cell per channel.
                for (int i = 0; i < tbcd.Rows.Count; i++)
                {
                    var row = dt.NewRow();//创建一个行
                    row[0] = i + 1;
                    // When the first channel's first sample has no stored time in column 3, times
                    // are computed: start 10:00:00 with interval 0.5 gives 10:00:02 for row index
                    // 4.
                    if (string.IsNullOrEmpty(chanaelData[0].Rows[0].ItemArray[3].ToString()))
                    {
                        row[1] = dtm.AddSeconds(ivt * i);
                        for (int j = 0; j < chanaelData.Count; j++)
                        {
                            var cl = chanaelData[j].Rows[i].ItemArray[1];

                            if (!string.IsNullOrEmpty(cl.ToString()))
                            {
                                bool isTemper = ChannelNames[j] == "Inner_Temperature";
                                // Temperature is rounded to 2 decimals and every other channel to
                                // 4; a renamed temperature column such as one with a "_1" suffix
                                // does not match and gets 4.
                                row[ChannelNames[j]] = Math.Round(Convert.ToDecimal(cl), isTemper ? 2 : 4);
                                // A zero prints as "0", so it is replaced by text with four
                                // decimals.
                                if (ChannelNames[j].Equals("Inner_Electricity") && row[ChannelNames[j]].ToString().Equals("0"))
                                {
                                    row[ChannelNames[j]] = "0.0000";
                                }
                            }
                        }
                        dt.Rows.Add(row);
                    }
                    else
                    {
                        // Otherwise each row takes the time stored with the first channel's sample
                        // of the same index.
                        row[1] = chanaelData[0].Rows[i].ItemArray[3];
                        //处理每一行的通道数据
                        for (int j = 0; j < chanaelData.Count; j++)
                        {
                            var cl = chanaelData[j].Rows[i].ItemArray[1];


                            // An empty sample leaves the cell empty instead of failing the row.
                            if (!string.IsNullOrEmpty(cl.ToString()))
                            {
                                bool isTemper = ChannelNames[j] == "Inner_Temperature";
                                row[ChannelNames[j]] = Math.Round(Convert.ToDecimal(cl), isTemper ? 2 : 4);
                                if (ChannelNames[j].Equals("Inner_Electricity") && row[ChannelNames[j]].ToString().Equals("0"))
                                {
                                    row[ChannelNames[j]] = "0.0000";
                                }
                            }
                        }
                        dt.Rows.Add(row);
                    }
                }
                // The search panel gets the same table the grid binds to.
                frmSearchOption1.RefreshDataTable(dt);
                DGVdataShow.DataSource = dt;
                //给单元格加工程单位
                for (int i = 0; i < channelUnit.Count; i++)
                {
                    // Channel i sits in grid column 2 + i; its tooltip shows range and unit, and
                    // ShowChartViewByColumnNum reads the unit back from it.
                    DGVdataShow.Columns[2 + i].ToolTipText = channelUnit[i];
                }
                //添加本地话
                for (int i = 0; i < DGVdataShow.ColumnCount; i++)
                {
                    // Headers are localized only for known names; suffixed names from
                    // ReNameRecordname keep their raw text.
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
                // Published last, so a load that throws part way leaves the earlier table in
                // place.
                tableGlobal = dt;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Gives a repeated channel name a suffix taken from the index of the first earlier match,
        /// counting up from there when that suffixed name is already taken,
        /// e.g. a second "Outside_A" added when AddedChannelNames[1] is "Outside_A" becomes
        /// "Outside_A_1", so data table column names stay unique.
        /// </summary>
        private string ReNameRecordname(string recordName)
        {
            if (AddedChannelNames.Count > 0)
            {
                for (int i = 0; i < AddedChannelNames.Count; i++)
                {
                    if (AddedChannelNames[i].Equals(recordName))
                    {
                        // The first search starts at the index of the earlier match, so a name
                        // first seen at index 1 tries "_1", then "_2" and so on until it is
                        // unused.
                        string newName = recordName + "_" + (i).ToString();
                        for (int n = i + 1; AddedChannelNames.Contains(newName); n++)
                        {
                            newName = recordName + "_" + n.ToString();
                        }
                        return newName;
                    }
                }
            }
            return recordName;
        }

        /// <summary>
        /// Fills the given chart host with channel num's data from table column num + 2, plus alarm
        /// limit lines, and sets its title, axis unit and name. Errors are logged and the host is
        /// returned whatever happened.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost ShowChartViewByColumnNum(DataTable table, int num, System.Windows.Forms.Integration.ElementHost ChartViewPressure, string channelName)
        {
            if (table != null && table.Rows.Count > 0)
            {
                try
                {
                    // The header uses the text before any "/" in the column name.
                    string[] nameParts = table.Columns[num + 2].ColumnName.Split('/');
                    string str = nameParts[0];
                    ((ChartView)ChartViewPressure.Child).HeaderText = this.ChartHeadText(str);

                    double maxValue = Double.NaN;
                    double minValue = Double.NaN;
                    List<TimeAxisLineChartPoint> storemes = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> loopmes = new List<TimeAxisLineChartPoint>();
                    if (table.Rows.Count > 0)
                    {
                        // Each point's TimeLong is its offset from the first row's time.
                        DateTime firsttime = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                        for (int j = 0; j < table.Rows.Count; j++)
                        {
                            try
                            {
                                DateTime tempTime = DateTime.Parse(table.Rows[j].ItemArray[1].ToString());
                                TimeAxisLineChartPoint m = new TimeAxisLineChartPoint();
                                m.TimeAt = tempTime; //查到的时间数据
                                m.TimeLong = tempTime - firsttime;//查到的时间数据与第一个数据对比
                                // A cell that does not parse, such as an empty sample, throws
                                // here; the catch logs it and the row is left out of the chart.
                                m.YValue = double.Parse(table.Rows[j].ItemArray[2 + num].ToString());
                                storemes.Add(m);
                                if (double.IsNaN(maxValue) || maxValue < m.YValue)
                                {
                                    maxValue = m.YValue;
                                }

                                if (double.IsNaN(minValue) || minValue > m.YValue)
                                {
                                    minValue = m.YValue;
                                }
                            }
                            catch (Exception err)
                            {
                                LogWrapper.Exception(err);
                            }
                        }
                    }
                    try
                    {
                        //显示报警线
                        ObservableDataSource<TimeAxisLineChartPoint> upLine = new ObservableDataSource<TimeAxisLineChartPoint>();
                        ObservableDataSource<TimeAxisLineChartPoint> downLine = new ObservableDataSource<TimeAxisLineChartPoint>();

                        upLine = new ObservableDataSource<TimeAxisLineChartPoint>();
                        downLine = new ObservableDataSource<TimeAxisLineChartPoint>();
                        // Alarm limits are looked up by record and the channel name as renamed, so
                        // a suffixed name needs its own alarm row.
                        var tbAlarm = BrareLia.DataAccess.NewDSet.MultiChannelAlarm.Instance.GetDataByChannelInfoID(RecordID,channelName);
                        if (tbAlarm != null && tbAlarm.Rows.Count > 0)
                        {

                            // The flag is compared with the text "True"; when set, a flat line at
                            // AlarmUp is drawn from the first row's time to the last.
                            if (tbAlarm[0].IsUpValid.Equals(true.ToString()))  //是否上限报警
                            {
                                TimeAxisLineChartPoint up1 = new TimeAxisLineChartPoint();
                                up1.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                up1.TimeLong = new TimeSpan(0, 0, 0);
                                up1.YValue = tbAlarm[0].AlarmUp;

                                TimeAxisLineChartPoint up2 = new TimeAxisLineChartPoint();
                                up2.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                up2.TimeLong = up2.TimeAt - up1.TimeAt;
                                up2.YValue = tbAlarm[0].AlarmUp;

                                upLine.Collection.Add(up1);
                                upLine.Collection.Add(up2);

                                ((ChartView)ChartViewPressure.Child).AddLineGraph(upLine, BrareLia.Module.UcMeterBase.AlarmLineUpColorMainForm, BrareLia.Module.UcMeterBase.LineWidthInMainForm, BrareLia.Module.UcMeterBase.AlarmLineUpInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }

                            // Same two-point flat line for the lower limit at AlarmDown.
                            if (tbAlarm[0].IsDownValid.Equals(true.ToString()))  //是否下限报警
                            {

                                TimeAxisLineChartPoint down1 = new TimeAxisLineChartPoint();
                                down1.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                down1.TimeLong = new TimeSpan(0, 0, 0);
                                down1.YValue = tbAlarm[0].AlarmDown;

                                TimeAxisLineChartPoint down2 = new TimeAxisLineChartPoint();
                                down2.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                down2.TimeLong = down2.TimeAt - down1.TimeAt;
                                down2.YValue = tbAlarm[0].AlarmDown;

                                downLine.Collection.Add(down1);
                                downLine.Collection.Add(down2);

                                ((ChartView)ChartViewPressure.Child).AddLineGraph(downLine, BrareLia.Module.UcMeterBase.AlarmLineDownColorMainForm, BrareLia.Module.UcMeterBase.LineWidthInMainForm, BrareLia.Module.UcMeterBase.AlarmLineDownInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }


                        }


                    }
                    catch (Exception er)
                    {
                        LogWrapper.Exception(er);

                    }

                    // The measured data is added after the alarm lines, drawn in red with width 2
                    // and titled with the column name.
                    ObservableDataSource<TimeAxisLineChartPoint> observable = new ObservableDataSource<TimeAxisLineChartPoint>();
                    observable.Collection.Clear();
                    observable.AppendMany(storemes);
                    ((ChartView)ChartViewPressure.Child).AddLineGraph(observable, System.Windows.Media.Colors.Red, 2, table.Columns[num + 2].ColumnName);
                    ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                    ((ChartView)ChartViewPressure.Child).FitToView();
                    // Tooltip "(0-10)kPa" splits into "(0-10" and "kPa"; index 1 becomes the left
                    // axis title for any channel other than temperature.
                    var unitList = DGVdataShow.Columns[2 + num].ToolTipText.Split(')');      //单位


                    ((ChartView)ChartViewPressure.Child).LeftTitleText= channelName.Equals("Inner_Temperature") ? _CurrentTemperatureUnit : unitList[1];      //左侧的单位
                    // The host name becomes each snapshot's Tag in GetChartSnapshot, which the
                    // export uses as the channel name.
                    ChartViewPressure.Name = channelName;
                    // Every chart drawn adds one screenshot to bitmaps.
                    bitmaps.Add(((ChartView)ChartViewPressure.Child).plotter.CreateScreenshot());
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
            return ChartViewPressure;
        }

        /// <summary>
        /// Creates a host for a new ChartView docked to the top with a fixed starting size of 562
        /// by 583; ShowChartViewByColumnNum fills it.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost BulidPaintExp()//生成windowsform的hosting控件
        {
            System.Windows.Forms.Integration.ElementHost ChartViewPressure = new System.Windows.Forms.Integration.ElementHost();
            ChartViewPressure.Child = new ChartView(false);
            ChartViewPressure.Dock = DockStyle.Top;
            ChartViewPressure.Size = new Size(562, 583);
            //图形的对象设置
            return ChartViewPressure;
        }

        /// <summary>
        /// Three built-in channel names map to fixed resource keys; any other name is looked up and
        /// followed by the Unit_ChannelChart text, and if that lookup throws the raw name is used
        /// instead.
        /// </summary>
        private string ChartHeadText(string ChannelName)
        { 
            string ChartHeadText = "";
            try
            {
                if (ChannelName == "Inner_Atm") //大气压
                {
                    return LangService.Resources["AtmosphericPressure"];
                }
                else if (ChannelName == "Inner_Temperature") //温度
                {
                    return LangService.Resources["AmbientTemperature"];
                }
                else if (ChannelName == "Inner_Pressure") //压力
                {
                    return LangService.Resources["Pressure"];
                }
                else
                {
                    ChartHeadText = LangService.Resources[ChannelName] + " " + LangService.Resources["Unit_ChannelChart"];
                }
            }
            catch
            {
                ChartHeadText = ChannelName + " " + LangService.Resources["Unit_ChannelChart"];
            }
            return ChartHeadText;
        }
        /// <summary>
        /// Picks the DPG2 workbook template for the current software language, from the custom
        /// template folder when the profile INI sets TemplateStyle to "Custom", otherwise from
        /// Templates under the startup folder.
        /// </summary>
        private static string SetTemplatePath()
        {
            string templatePath = string.Empty;
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath +
                    string.Format("\\Template_{0}_DPG2.xlsx", SoftwareLangService.CurrentLanguageName);
                // A missing custom template is first copied from the bundled one, so the custom
                // folder always has a file to return.
                if (!File.Exists(templatePath)) File.Copy(Application.StartupPath +
                    string.Format("\\Templates\\Template_{0}_DPG2.xlsx", SoftwareLangService.CurrentLanguageName),
                    templatePath);
            }
            else
            {
                templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_DPG2.xlsx", SoftwareLangService.CurrentLanguageName);
            }
            return templatePath;
        }

        /// <summary>
        /// Turns each chart host in panel1 into an Image tagged with its channel name; splitters
        /// are skipped by the type check, and a form name other than the two handled gives an empty
        /// list.
        /// </summary>
        private List<Image> GetChartSnapshot(string whichForm)
        {
            List<Image> images = new List<Image>();
            // panel1.Controls holds the hosts in the reverse order ViewChart added them, so images
            // run from the last channel to the first.
            foreach (var v in panel1.Controls)
            {
                if (v is System.Windows.Forms.Integration.ElementHost)
                {
                    if (whichForm.Equals("frmDPG2UploadDataShow"))
                    {
                        var host = (System.Windows.Forms.Integration.ElementHost)v;
                        (host.Child as ChartView).FitToView();
                        var source = (host.Child as ChartView).plotter.CreateScreenshot();
                        // The WPF screenshot goes through a bitmap and a byte stream to become a
                        // GDI+ Image the workbook helper can take.
                        var snapImage = Image.FromStream(new MemoryStream(ExportHelper.GetByteFromBitmap(ExportHelper.GetBitmapFromBitmapSource(source))));
                        snapImage.Tag = host.Name; //Channel Name
                        images.Add(snapImage);
                    }
                    else if (whichForm.Equals("frmPGC2Upload"))
                    {
                        var host = ((System.Windows.Forms.Integration.ElementHost)v);
                        // For this form the screenshot is taken before FitToView, so the image
                        // shows the chart as currently zoomed.
                        var source = (host.Child as ChartView).plotter.CreateScreenshot();
                        TimeAxisLineChart chart = new TimeAxisLineChart();
                        chart = (host.Child as ChartView).plotter;
                        (host.Child as ChartView).FitToView();
                        var snapImage = Image.FromStream(new MemoryStream(ExportHelper.GetByteFromBitmap(ExportHelper.GetBitmapFromBitmapSource(source))));
                        snapImage.Tag = host.Name; //Channel Name
                        images.Add(snapImage);
                    }
                }
            }
            return images;
        }

        /// <summary>
        /// Called from FormClosing: disposes the grid table and the chart hosts and drops the
        /// references; any exception is ignored so closing goes on.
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
                    for (int i = 0; i < bitmaps.Count; i++)
                    {
                        bitmaps[i] = null;
                    }
                }
            }
            catch
            { }
        } 
        #endregion

        /// <summary>
        /// 清理资源
        /// </summary>
        /// <param name="disposing">bool 用户代码或.net Runtime</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when disposing is true, so finalizer runs
            // skip managed components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
