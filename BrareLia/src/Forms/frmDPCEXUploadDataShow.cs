/*
 * Shows one stored multi-channel recording, found by its record ID, as a grid and as one time-axis
 * chart per channel, and exports it to Excel or PDF. The constructor runs InitializeForm, which
 * calls ViewMeasureData to read the channel rows from the database and build tableGlobal and the
 * grid. It then builds one chart per entry of ChannelNames from tableGlobal, adding alarm limit
 * lines where a channel has them. Export copies a language-specific Excel template, fills it
 * through ExportHelper with the record rows and fresh chart screenshots, and can convert the
 * result to PDF. GlobalParameters.IsNeedFhowAllDate is set true while the window is open and false
 * when it closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Runtime.InteropServices;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using BrareLia.Module;
using BrareLia.BizLogic;
using System.IO;
using Selbera.DynamicDataDisplay.Controls.Points;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Windows.Controls;

namespace BrareLia.Forms
{
    /// <summary>
    /// Grid and chart state is built once, in the constructor, and is read-only afterwards apart
    /// from the export preference and the record number.
    /// </summary>
    public class frmDPCEXUploadDataShow : Form
    {
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tbExport;
        private System.Windows.Forms.ToolStripButton tbCancel;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel LblChatViewPonitNum1;
        private System.Windows.Forms.DataGridView DGVdataShow;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Preferred export format. InitializeForm sets it from frmDataManager.IsChoosePDF, and
        /// Export replaces it with the format implied by the extension picked in the save dialog.
        /// </summary>
        public bool IsChoosePDFExport { get; set; }

        public string RecordID { get; set; }
        public string StartTime { get; set; }
        public string Interval { get; set; }
        public string SN { get; set; }
        public string RecordName { get; set; }
        /// <summary>
        /// When this is empty at export time, a new certificate number is generated and written to
        /// the record before the file is produced.
        /// </summary>
        public string RecordNumber { get; set; }
        /// <summary>
        /// Receives the generated number only when the database update succeeds; otherwise it stays
        /// empty.
        /// </summary>
        public string RecordNumberResult = "";

        /// <summary>
        /// Channel names after de-duplication, in channel-info row order. Index j here matches the
        /// per-channel data table j, grid column j + 2 and chart j.
        /// </summary>
        List<string> ChannelNames = new List<string>();

        /// <summary>
        /// Replaced by the table ViewMeasureData builds only when that method gets all the way
        /// through. Its columns are ID, Time, then one string column per channel, and the charts
        /// read from it.
        /// </summary>
        public DataTable tableGlobal = new DataTable();

        List<System.Windows.Forms.Integration.ElementHost> AllChart = new List<System.Windows.Forms.Integration.ElementHost>();
        /// <summary>
        /// Names already handed out, which ReNameRecordname checks a new name against. It grows
        /// alongside ChannelNames.
        /// </summary>
        List<string> AddedChannelNames = new List<string>();
        /// <summary>
        /// Collects a screenshot of each chart as it is built. DisposeResource clears its entries
        /// when the window closes.
        /// </summary>
        List<BitmapSource> bitmaps = new List<BitmapSource>();

        private System.ComponentModel.IContainer components = null;

        public frmDPCEXUploadDataShow(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber, string Rname, string RNumber)
        {
            InitializeComponent();
            // Cleared again in the FormClosing handler, so the flag is true only while this window
            // is open.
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
        /// <summary>
        /// Scrolls the chart panel with the wheel even when the panel does not have focus, because
        /// the handler is attached to the form.
        /// </summary>
        void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            // Shifts the client-relative mouse position by the form's Location so that it can be
            // compared with the panel's screen rectangle.
            p.Offset(Location.X, Location.Y);
            if (panel1.RectangleToScreen(panel1.DisplayRectangle).Contains(p))
            {
                // A positive AutoScrollPosition scrolls to that offset. For example, at scroll
                // value 300, one notch up (Delta 120) moves to 180, and one notch down moves to
                // 420.
                panel1.AutoScrollPosition = new Point(0, panel1.VerticalScroll.Value - e.Delta);
            }
        }
        private void frmUploadDataShow_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs before the window is destroyed, so the chart hosts and the table are released here
        /// rather than in Dispose.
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
        /// Control flows through: a readiness check, the save dialog, record-number assignment,
        /// format resolution, the template copy, filling the workbook, an optional PDF conversion,
        /// then an offer to open the file. The outer catch covers failures before the template
        /// copy, such as settings, the dialog, the database or SetTemplatePath, and shows the raw
        /// exception message.
        /// </summary>
        public void Export()
        {
            try
            {
                // When PDF is preferred and ExportHelper reports it cannot convert, the method
                // returns without any dialog or message.
                if (IsChoosePDFExport)
                {
                    if (!ExportHelper.IsReadyToTurnPDF())
                    {
                        return;
                    }
                }
                SaveFileDialog ExportFileDialog = new SaveFileDialog();
                // The configured default directory wins; an empty setting falls back to the
                // software's documents folder.
                string defaultPath = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(defaultPath))
                    defaultPath = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                ExportFileDialog.InitialDirectory = defaultPath;
                string pathRecordText = string.Empty;
                string strExplain1 = "Excel Files(*.xls)|*.xls";
                string strExplain2 = "PDF File(*.PDF)|*.PDF";
                // The preferred format's filter is listed first, so the dialog opens with that
                // type selected.
                if (!IsChoosePDFExport)
                {
                    pathRecordText = strExplain1 + "|" + strExplain2;
                }
                else
                {
                    pathRecordText = strExplain2 + "|" + strExplain1;
                }

                ExportFileDialog.Filter = pathRecordText;

                ExportFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                // The suggested name is SN alone, or SN_RecordName when a record name exists.
                if (string.IsNullOrEmpty(RecordName))
                {
                    ExportFileDialog.FileName = SN;
                }
                else
                {
                    ExportFileDialog.FileName = SN + "_" + RecordName;
                }

                if (ExportFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The counter is incremented and saved only after the database accepts the
                    // number, so a failed update does not use up a number. The generated text
                    // still stays in RecordNumber for this window.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        CertificateNumber certNumber = new CertificateNumber();
                        certNumber.LoadSetting();
                        this.RecordNumber = certNumber.ToString();
                        bool isSucc = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                        if (isSucc)
                        {
                            certNumber.CertNumber++;
                            certNumber.Save();
                            RecordNumberResult = RecordNumber;
                        }
                    }
                    
                    try // 尝试设置为PDF导出
                    {
                        // The choice made in the dialog overrides the preferred format. The name
                        // is switched to .xls because the template is always copied as Excel. For
                        // example, "SN_Run.PDF" becomes "SN_Run.xls" and is converted back to
                        // "SN_Run.PDF" below. A ".pdf" written in lower case counts as PDF
                        // too.
                        if (Path.GetExtension(ExportFileDialog.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            IsChoosePDFExport = true;
                            ExportFileDialog.FileName = Path.ChangeExtension(ExportFileDialog.FileName, ".xls");
                        }
                        else
                        {
                            IsChoosePDFExport = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Debug(ex.ToString());
                    }
                }
                else
                {
                    return;
                }

                // This call can also copy the installed template into the custom directory, and a
                // failure there reaches the outer catch.
                string templatePath = SetTemplatePath();
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // PDF goes through a temporary workbook that is deleted after conversion;
                    // Excel is written straight to the chosen path. An existing file at the target
                    // is overwritten.
                    string str = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : ExportFileDialog.FileName;
                    File.Copy(templatePath, str, true);
                    // Lets the copied workbook be written even when the template copy arrives
                    // read-only.
                    Utilities.RemoveFileReadOnly(str);
                    List<string> headTexts = new List<string>();
                    // Screenshots are retaken at export time after FitToView, in chart order,
                    // rather than taken from the bitmaps list.
                    var chartViewSnapshots = GetChartSnapshot();
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        headTexts.Add(tableGlobal.Columns[i].ColumnName);
                    }

                    // The workbook is filled from the record rows read again by RecordID, together
                    // with the chart images, not from the grid's table.
                    BrareLiaDataSet.LogIIRecordDataTable reCordFileDataTable = DataAccess.LogIIRecord.Instance.GetLogIIRecords(RecordID);
                    
                    ExportHelper.ExportMultiData(str, reCordFileDataTable, chartViewSnapshots);
                    String strP = str;
                    if (IsChoosePDFExport)// PDF可用时，再导出前先转换一下PDF
                    {
                        // The dialog name was switched to .xls earlier, so swapping the extension
                        // back gives the PDF target. For example, "D:\out\SN_Run.xls" becomes
                        // "D:\out\SN_Run.PDF".
                        strP = ExportFileDialog.FileName;
                        strP = strP.Replace(".xls", ".PDF");
                        // After a successful conversion the temporary workbook is removed, and a
                        // failed delete is only logged. A failed conversion shows an error and
                        // returns before the open prompt; the finally block still restores the
                        // cursor.
                        if (ExportHelper.XLSConvertToPDF(str, strP))
                        {
                            if (System.IO.File.Exists(str))
                            {
                                try
                                {
                                    System.IO.File.Delete(str);//删除xls
                                }
                                catch (Exception ex)
                                {
                                    LogWrapper.Debug(ex.ToString());
                                } 
                            }
                        }
                        else
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info(@"XLSConvertToPDF false");
                            return;
                        }
                    }
                        
                    // The prompt defaults to No. Yes starts the exported file by its path, which
                    // is the PDF when converted and the workbook otherwise.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process process = new System.Diagnostics.Process();
                        process.StartInfo.FileName = strP;
                        process.Start();
                    }
                }
                catch (Exception err)
                {
                    LogWrapper.Exception(err);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
                MessageBox.Show(err.Message, LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

        }

        /// <summary>
        /// ViewMeasureData must run first. It fills ChannelNames, tableGlobal and the grid column
        /// tooltips, and the chart builder reads all three.
        /// </summary>
        private void InitializeForm()
        {
            this.MouseWheel += FormSample_MouseWheel;
            LblChatViewPonitNum1.Visible = false;//设置图表下载数据点数量提示不可用
            this.DGVdataShow.ShowCellToolTips = true;
            ViewMeasureData(this.RecordID);
            DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            // If loading failed after the channel names were read, tableGlobal is still the empty
            // initial table, and each chart host comes back without data.
            if (this.ChannelNames.Count > 0)
            {
                for (int i = 0; i < ChannelNames.Count; i++)
                {
                    System.Windows.Forms.Integration.ElementHost ChartViewPressure1 = BulidPaintExp();
                    var chart = ShowChartViewByColumnNum(this.tableGlobal, i, ChartViewPressure1, this.ChannelNames[i]);
                    AllChart.Add(chart);
                }
                // Charts are added from last to first, each followed by a bottom-docked splitter.
                // As a result AllChart[0] has the highest index among the chart hosts in
                // panel1.Controls, which GetChartSnapshot relies on when it reverses the order.
                for (int i = AllChart.Count - 1; i > -1; i--)
                {
                    var vSplitter = new Splitter();
                    vSplitter.Dock = DockStyle.Bottom;
                    this.panel1.Controls.Add(AllChart[i]);
                    this.panel1.Controls.Add(vSplitter);
                }
            }
            LblChatViewPonitNum1.Visible = true;//查找完数据，设置数据点数量可用
            // Shows the grid row count followed by a localized suffix, for example 120 rows gives
            // "120" and then the resource text.
            LblChatViewPonitNum1.Text = string.Format("{0}{1}", DGVdataShow.Rows.Count, LangService.Resources["ShowRecordCountN"]);
            this.IsChoosePDFExport = frmDataManager.IsChoosePDF;
        }

        /// <summary>
        /// Builds the grid for one record. It reads the channel info rows, fetches each channel's
        /// data table, merges them row by row into a string-typed DataTable, binds it, then sets
        /// tooltips and localized headers. Any exception is logged and leaves tableGlobal as it
        /// was, while ChannelNames may already be filled.
        /// </summary>
        private void ViewMeasureData(string recordID)
        {
            try
            {
                if (DGVdataShow.Rows.Count > 0)
                    DGVdataShow.Rows.Clear();
                if (string.IsNullOrEmpty(recordID))
                    return;
                List<string> TableInfoIDs = new List<string>();
                List<BrareLiaDataSet.ADT760ChannelDataDataTable> AllTableData = new List<BrareLiaDataSet.ADT760ChannelDataDataTable>();
                BrareLiaDataSet.ADT760ChannelInfoDataTable _ADT760ChannelInfoDataTable = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);
                List<string> UnitNames = new List<string>();
                for (int i = 0; i < _ADT760ChannelInfoDataTable.Rows.Count; i++)
                {
                    // The channel info columns are read by position: 0 is the id used to fetch the
                    // data and 5 is the channel name.
                    TableInfoIDs.Add(_ADT760ChannelInfoDataTable.Rows[i].ItemArray[0].ToString());
                    string ChannelName = _ADT760ChannelInfoDataTable.Rows[i].ItemArray[5].ToString();
                    string newChannelName = ReNameRecordname(ChannelName);
                    AddedChannelNames.Add(newChannelName);
                    ChannelNames.Add(newChannelName);
                    // Column 2 and column 3 are joined with a dash inside parentheses, followed by
                    // column 4. For example 0, 100 and kPa give "(0-100)kPa". The chart later
                    // takes the text after ')' as its axis title.
                    string UnitName = "(" + _ADT760ChannelInfoDataTable.Rows[i].ItemArray[2] + "-" + _ADT760ChannelInfoDataTable.Rows[i].ItemArray[3] + ")" + _ADT760ChannelInfoDataTable.Rows[i].ItemArray[4];
                    UnitNames.Add(UnitName);
                }
                // One data table per channel, in the same order as ChannelNames.
                for (int i = 0; i < TableInfoIDs.Count; i++)
                {
                    BrareLiaDataSet.ADT760ChannelDataDataTable Temp = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(TableInfoIDs[i]);
                    AllTableData.Add(Temp);
                }


                // The row count comes from the first channel, and every other channel is indexed
                // with the same row number, so each needs at least as many rows. With no channel
                // rows, index 0 throws and the catch logs it.
                BrareLiaDataSet.ADT760ChannelDataDataTable _ADT760ChannelDataDataTable = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(TableInfoIDs[0]);
                //定义表对象
                DataTable dt = new DataTable();

                //定义表列
                DataColumn dc = new DataColumn("ID");
                dt.Columns.Add(dc);
                DataColumn dc1 = new DataColumn("Time");
                dt.Columns.Add(dc1);
                foreach (string itemtemp in this.ChannelNames)
                {
                    DataColumn dcEx = new DataColumn(itemtemp);
                    dt.Columns.Add(dcEx);
                }


                //添加行
                DateTime startTime = DateTime.Parse(StartTime);
                double interval = Convert.ToDouble(Interval);
                // Every row follows the same branch, because the test always looks at row 0 of the
                // first channel. An empty column 3 there means timestamps are synthesized;
                // otherwise that channel's column 3 supplies each row's time for all channels.
                for (int i = 0; i < _ADT760ChannelDataDataTable.Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = i + 1;
                    if (string.IsNullOrEmpty(AllTableData[0].Rows[0].ItemArray[3].ToString()))
                    {
                        // Row i is StartTime plus i × Interval seconds. For example, start
                        // 10:00:00 with interval 0.5 gives 10:00:02 for i = 4. The value is stored
                        // as text in the untyped column.
                        dr[1] = startTime.AddSeconds(interval * i);
                        for (int j = 0; j < AllTableData.Count; j++)
                        {
                            Object objtemp = AllTableData[j].Rows[i].ItemArray[1];
                            if (!string.IsNullOrEmpty(objtemp.ToString()))
                            {
                                // The value is rounded to four places, for example 1.23456 becomes
                                // 1.2346. An empty source value leaves the cell empty, and the
                                // chart later skips that point.
                                dr[ChannelNames[j]] = Math.Round(Convert.ToDecimal(objtemp), 4);//decimal
                                if (ChannelNames[j].Equals("Inner_Electricity"))
                                {
                                    // A zero that converts to the text "0" is rewritten as
                                    // "0.0000", so this channel always shows four decimals.
                                    if (dr[ChannelNames[j]].ToString().Equals("0"))
                                    {
                                        dr[ChannelNames[j]] = "0.0000";
                                    }
                                }
                            }
                        }
                        dt.Rows.Add(dr);
                    }
                    else
                    {
                        dr[1] = AllTableData[0].Rows[i].ItemArray[3];
                        for (int j = 0; j < AllTableData.Count; j++)
                        {
                            Object objtemp = AllTableData[j].Rows[i].ItemArray[1];
                            if (!string.IsNullOrEmpty(objtemp.ToString()))
                            {
                                // In this branch the values are rounded as double, so trailing
                                // zeros are not kept in the text.
                                dr[ChannelNames[j]] = Math.Round(Convert.ToDouble(objtemp), 4);
                            }

                        }
                        dt.Rows.Add(dr);
                    }

                }
                // The grid's columns follow dt, so grid column 2 + i belongs to channel i. The
                // tooltip loop and the chart axis title depend on this.
                DGVdataShow.DataSource = dt;



                for (int i = 0; i < UnitNames.Count; i++)
                {
                    DGVdataShow.Columns[2 + i].ToolTipText = UnitNames[i];
                }
                // Channels with a known fixed name get a localized header plus the unit from their
                // info row. A name that ReNameRecordname suffixed, such as "TEMP_0", does not
                // match and falls to the last branch.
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
                    else if (DGVdataShow.Columns[i].Name == "ATM")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "ATM").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Pressure"] + "_" + LangService.Resources["AtmP"] + "(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "EPMA")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "EPMA").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Pressure"] + "_A(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "EPMB")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "EPMB").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Pressure"] + "_B(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "IPM")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "IPM").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Pressure"] + "_I(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "DPM")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "DPM").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Pressure"] + "_D(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "EM_ELEC")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "EM_ELEC").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Electric"] + "_A(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "EM_ELES")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "EM_ELES").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Electric"] + "_S(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "TEMP")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "TEMP").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Temperature"] + "_" + LangService.Resources["AtmT"] + "(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "RTDA")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "RTDA").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Temperature"] + "_RTDA(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "RTDB")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "RTDB").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Temperature"] + "_RTDB(" + unit + ")";
                    }
                    else if (DGVdataShow.Columns[i].Name == "TCA")
                    {
                        string unit = _ADT760ChannelInfoDataTable.Where(c => c.ChannelName == "TCA").FirstOrDefault().Unit;
                        DGVdataShow.Columns[i].HeaderText = LangService.Resources["ChartView_Temperature"] + "_TCA(" + unit + ")";
                    }
                    else // 用于适配新的自定义通道,要不然新的自定义通道没单位以及不同的语言
                    {
                        // HeaderText still equals the column name at this point, which carries a
                        // suffix for a duplicate, so the unit is taken from the channel of this
                        // column (column i holds channel i - 2).
                        string unit = _ADT760ChannelInfoDataTable[i - 2].Unit;
                        DGVdataShow.Columns[i].HeaderText = DGVdataShow.Columns[i].HeaderText + "(" + unit + ")";
                    }
                }
                // Assigned only when every step above succeeded, so the charts never see a partly
                // built table.
                tableGlobal = dt;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

        }

        /// <summary>
        /// Makes a name unique among AddedChannelNames with a case-sensitive comparison. On a match
        /// at position i it appends "_i" and checks again. For example, with names A, A, A arriving
        /// in turn, the results are "A", "A_0" and then "A_0_1", because the third first becomes
        /// "A_0", which is taken, and then "A_0_1".
        /// </summary>
        private string ReNameRecordname(string recordName)
        {
            //重命名以防止通道重名 出现异常
            if (AddedChannelNames.Count > 0)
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

        /// <summary>
        /// Fills one chart host from column num + 2 of table, and returns the host unchanged when
        /// the table is null or empty. It adds the alarm lines first, then the red data series,
        /// fits the view, sets the axis title from the grid tooltip and appends a screenshot to
        /// bitmaps. Exceptions are logged and the host is returned as it stands.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost ShowChartViewByColumnNum(
            DataTable table, int num,
            System.Windows.Forms.Integration.ElementHost ChartViewPressure, string channelName)//注意这里图表显示为时间点之间的差值
        {
            if (table != null && table.Rows.Count > 0)
            {
                // 初始化压力通道波形图
                try
                {
                    // The chart title is the column name up to its first '/'.
                    string headText = table.Columns[num + 2].ColumnName;
                    string[] units = headText.Split('/');
                    if (units != null && units.Length > 0)
                    {
                        headText = units[0];
                    }
                    (ChartViewPressure.Child as ChartView).HeaderText = ChartHeadText(headText);
                    double max = double.NaN;
                    double min = double.NaN;
                    List<TimeAxisLineChartPoint> axis = new List<TimeAxisLineChartPoint>();
                    if (table.Rows.Count > 0)
                    {
                        // The first row's time is the origin. TimeLong is each point's offset from
                        // it; for example, 10:00:00 and 10:00:02.5 give 00:00:02.5.
                        DateTime TempTime = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());

                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            // A row whose time or value does not parse, such as an empty cell, is
                            // logged and skipped, so the line joins its neighbours.
                            try
                            {
                                DateTime Time = DateTime.Parse(table.Rows[i].ItemArray[1].ToString());
                                TimeAxisLineChartPoint pressureAxis = new TimeAxisLineChartPoint();
                                pressureAxis.TimeAt = Time;
                                pressureAxis.TimeLong = Time - TempTime;
                                pressureAxis.YValue = double.Parse(table.Rows[i].ItemArray[2 + num].ToString());
                                axis.Add(pressureAxis);
                                if (double.IsNaN(max) || max < pressureAxis.YValue)
                                {
                                    max = pressureAxis.YValue;
                                }
                                if (double.IsNaN(min) || min > pressureAxis.YValue)
                                {
                                    min = pressureAxis.YValue;
                                }
                            }
                            catch (Exception ex)
                            {
                                LogWrapper.Exception(ex);
                            }
                        }
                    }

                    //设置报警线
                    try
                    {
                        ObservableDataSource<TimeAxisLineChartPoint> upLine = new ObservableDataSource<TimeAxisLineChartPoint>();
                        ObservableDataSource<TimeAxisLineChartPoint> downLine = new ObservableDataSource<TimeAxisLineChartPoint>();
                        upLine = new ObservableDataSource<TimeAxisLineChartPoint>();
                        downLine = new ObservableDataSource<TimeAxisLineChartPoint>();
                        // The alarm lookup uses the record ID and the possibly suffixed name from
                        // ChannelNames.
                        NewDataSet.MultiChannelAlarmDataTable tempaAlarmDataTable = MultiChannelAlarm.Instance.GetDataByChannelInfoID(this.RecordID, channelName);
                        if (tempaAlarmDataTable != null && tempaAlarmDataTable.Rows.Count > 0)
                        {
                            // 上限
                            if (tempaAlarmDataTable[0].IsUpValid.Equals(true.ToString()))
                            {
                                // Each limit is a horizontal two-point line from the first row's
                                // time to the last row's time at the limit value.
                                TimeAxisLineChartPoint upAxisPoint1 = new TimeAxisLineChartPoint();
                                upAxisPoint1.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                upAxisPoint1.TimeLong = new TimeSpan(0, 0, 0);
                                upAxisPoint1.YValue = tempaAlarmDataTable[0].AlarmUp;
                                TimeAxisLineChartPoint upAxisPoint2 = new TimeAxisLineChartPoint();
                                upAxisPoint2.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                upAxisPoint2.TimeLong = upAxisPoint2.TimeAt - upAxisPoint1.TimeAt;
                                upAxisPoint2.YValue = tempaAlarmDataTable[0].AlarmUp;
                                upLine.Collection.Add(upAxisPoint1);
                                upLine.Collection.Add(upAxisPoint2);
                                (ChartViewPressure.Child as ChartView).AddLineGraph(upLine, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                                (ChartViewPressure.Child as ChartView).IsLegendVisible = false;
                            }
                            // 下限
                            if (tempaAlarmDataTable[0].IsDownValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint downAxisPoint1 = new TimeAxisLineChartPoint();
                                downAxisPoint1.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                downAxisPoint1.TimeLong = new TimeSpan(0, 0, 0);
                                downAxisPoint1.YValue = tempaAlarmDataTable[0].AlarmDown;
                                TimeAxisLineChartPoint downAxisPoint2 = new TimeAxisLineChartPoint();
                                downAxisPoint2.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                downAxisPoint2.TimeLong = downAxisPoint2.TimeAt - downAxisPoint1.TimeAt;
                                downAxisPoint2.YValue = tempaAlarmDataTable[0].AlarmDown;
                                downLine.Collection.Add(downAxisPoint1);
                                downLine.Collection.Add(downAxisPoint2);
                                (ChartViewPressure.Child as ChartView).AddLineGraph(downLine, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                                (ChartViewPressure.Child as ChartView).IsLegendVisible = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Debug(ex.ToString());
                    }




                    ObservableDataSource<TimeAxisLineChartPoint> line = new ObservableDataSource<TimeAxisLineChartPoint>();

                    line.Collection.Clear();
                    line.AppendMany(axis);
                    (ChartViewPressure.Child as ChartView).AddLineGraph(line, Colors.Red, 2, table.Columns[num + 2].ColumnName);
                    (ChartViewPressure.Child as ChartView).IsLegendVisible = false;
                    (ChartViewPressure.Child as ChartView).FitToView();
                    // The tooltip "(0-100)kPa" splits on ')' into "(0-100" and "kPa", and the
                    // second part becomes the left axis title.
                    string[] ss = DGVdataShow.Columns[2 + num].ToolTipText.Split(')');// 获得右侧纵坐标的坐标单位
                    (ChartViewPressure.Child as ChartView).LeftTitleText = ss[1];
                    bitmaps.Add((ChartViewPressure.Child as ChartView).plotter.CreateScreenshot());

                }
                catch (Exception ex) { LogWrapper.Debug(ex.ToString()); }
            }
            return ChartViewPressure;
        }

        /// <summary>
        /// Creates an empty chart host docked to the top of the panel with a fixed starting size.
        /// ShowChartViewByColumnNum fills it afterwards.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost BulidPaintExp()//初始化图表
        {
            System.Windows.Forms.Integration.ElementHost ChartViewPressure1 = new System.Windows.Forms.Integration.ElementHost();
            ChartViewPressure1.Child = new ChartView(false);
            ChartViewPressure1.Dock = System.Windows.Forms.DockStyle.Top;
            ChartViewPressure1.Size = new System.Drawing.Size(562, 583);
            return ChartViewPressure1;
        }

        /// <summary>
        /// Returns the channel text as given, to be used as the chart header.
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
        /// Chooses the Excel template for the current language, named Template_L_Multi_Data.xls for
        /// a language name L. When the INI TemplateStyle setting is "Custom", the custom directory
        /// is used, and it is seeded from the installed Templates folder if the file is missing
        /// there. Otherwise the installed copy is used directly.
        /// </summary>
        private static string SetTemplatePath()
        {
            string templatePath = string.Empty;
            const string TEMPLATE_NAME = "Template_{0}_Multi_Data.xls";
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\" + TEMPLATE_NAME, LanguageSelect.SoftwareLangService.CurrentLanguageName);
                if (!File.Exists(templatePath))
                {
                    File.Copy(Application.StartupPath + string.Format("\\Templates\\" + TEMPLATE_NAME, LanguageSelect.SoftwareLangService.CurrentLanguageName), templatePath);
                }
            }
            else
            {
                templatePath = Application.StartupPath + string.Format("\\Templates\\" + TEMPLATE_NAME, LanguageSelect.SoftwareLangService.CurrentLanguageName);
            }

            return templatePath;
        }

        /// <summary>
        /// Takes a fresh screenshot of each chart host after fitting its view. panel1.Controls
        /// lists the hosts from the last channel to the first, so reversing the list returns them
        /// in ChannelNames order for the workbook.
        /// </summary>
        List<BitmapSource> GetChartSnapshot()
        {
            List<BitmapSource> listImg = new List<BitmapSource>();
            foreach (System.Windows.Forms.Control cts in this.panel1.Controls)
            {
                if (cts is System.Windows.Forms.Integration.ElementHost)
                {
                    System.Windows.Forms.Integration.ElementHost host = (System.Windows.Forms.Integration.ElementHost)cts;
                    (host.Child as ChartView).FitToView();
                    BitmapSource screenshot = (host.Child as ChartView).plotter.CreateScreenshot();
                    listImg.Add(screenshot);
                }
            }
            if (listImg != null && listImg.Count > 0)
                listImg = listImg.ToArray().Reverse().ToList();
            return listImg;
        }


        /// <summary>
        /// Releases the grid table and each chart host and drops the references to the snapshots.
        /// Any exception is swallowed so that closing still goes ahead.
        /// </summary>
        private void DisposeResource()
        {
            try
            {
                this.tableGlobal.Dispose();

                if (this.tableGlobal != null)
                {
                    this.tableGlobal = null;
                }
                if (this.AllChart != null)
                {
                    for (int i = 0; i < AllChart.Count; i++)
                    {
                        this.AllChart[i].Dispose();
                        if (this.AllChart[i] != null)
                        {
                            this.AllChart[i] = null;
                        }
                    }
                }
                if (bitmaps != null)
                {
                    for (int i = 0; i < this.bitmaps.Count; i++)
                    {
                        this.bitmaps[i] = null;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Disposes the designer's component container, if any, before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout. Controls are added with the panel first and the toolbar last, and
        /// WinForms docks from the last added, so the panel is laid out after the others. Sizes,
        /// dock settings and texts come from the form's resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDPCEXUploadDataShow));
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
