/*
 * Shows one multi-channel recording as a grid and as one chart per channel, and exports it to an
 * Excel workbook or a PDF. The constructor stores the record's identity and timing and then runs
 * InitializeForm. InitializeForm calls ViewMeasureData, which reads the channel info and
 * per-channel samples from the data-access singletons, builds a single DataTable with ID, Time and
 * one column per channel, binds it to the grid and keeps it in tableGlobal. InitializeForm then
 * builds a chart host for each entry of ChannelNames from that table and stacks the hosts in
 * panel1. Export copies a language-specific template, fills it through ExportHelper with the
 * record and with chart screenshots read back from panel1, and converts it to PDF when that format
 * was picked. Closing clears a global flag that the constructor set, and disposes the table and
 * the chart hosts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.BizLogic;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.Properties;
using Selbera.DynamicDataDisplay.Controls.Charts;
using Selbera.DynamicDataDisplay.Controls.Points;
using LanguageSelect;
using BrareLia.DataAccess.NewDSet;
using BrareLia.Module;

namespace BrareLia.Forms
{
    /// <summary>
    /// 虚拟温湿度上传记录界面,用于查看从数采设备导入的数据
    /// </summary>
    public class frmVirtualMultUploadDataShow : Form
    {
        #region Private Fields

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tbExport;
        private System.Windows.Forms.ToolStripButton tbCancel;
        private System.Windows.Forms.StatusStrip statusStrip1;
        /// <summary>
        /// Hidden while the data loads, then set to the grid's row count followed by a localized
        /// suffix.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel LblChatViewPonitNum1;

        private DataGridView DGVdataShow;
        private Splitter splitter1;
        /// <summary>
        /// Stays empty in the designer. InitializeForm fills it at runtime with the chart hosts and
        /// their splitters, and GetChartSnapshot reads the charts back from its Controls.
        /// </summary>
        private Panel panel1;
        private IContainer components = null;

        #endregion

        #region public Properties

        /// <summary>
        /// Starts from frmDataManager.IsChoosePDF in InitializeForm. Export sets it again from the
        /// extension the user actually chose.
        /// </summary>
        public bool IsChoosePDFExport { get; set; }
        public string RecordID { get; set; }
        public string StartTime { get; set; }
        public string Interval { get; set; }
        public string SN { get; set; }
        public string RecordName { get; set; }
        /// <summary>
        /// If this is empty when an export runs, a new certificate number is generated and written
        /// to the record.
        /// </summary>
        public string RecordNumber { get; set; }

        /// <summary>
        /// Set to the new number only when a generated record number was written to the database;
        /// otherwise it stays empty.
        /// </summary>
        public string RecordNumberResult = "";

        /// <summary>
        /// One "name(unit)" entry per channel, in channel-info order. Entry i is also the name of
        /// grid column 2 + i and is the channel used for chart i.
        /// </summary>
        private List<string> ChannelNames = new List<string>();
        /// <summary>
        /// The table bound to the grid. It stays the initial empty table if ViewMeasureData fails
        /// before it finishes.
        /// </summary>
        public DataTable tableGlobal = new DataTable();
        private List<ElementHost> AllChart = new List<ElementHost>();
        /// <summary>
        /// Channel names after de-duplication and without units. ReNameRecordname checks new names
        /// against this list.
        /// </summary>
        private List<string> AddedChannelNames = new List<string>();
        /// <summary>
        /// Holds one screenshot per chart, taken when the chart is built. Export does not use these
        /// and takes fresh snapshots through GetChartSnapshot.
        /// </summary>
        private List<BitmapSource> bitmaps = new List<BitmapSource>();
        #endregion
        /// <summary>
        /// tb is kept in Tag. The private Export overload later reads it back as the extra table
        /// passed to the workbook writer.
        /// </summary>
        public frmVirtualMultUploadDataShow(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber, string Rname, string RNumber)
        {
            InitializeComponent();
            // Raised for as long as this form is open; frmUploadDataShow_FormClosing lowers it
            // again.
            BrareLia.Base.GlobalParameters.IsNeedFhowAllDate = true;
            SN = SerialNumber;
            StartTime = startTime.ToString();
            Interval = interval;
            RecordName = Rname;
            Tag = tb;
            RecordNumber = RNumber;
            RecordID = ReCordIDValue;
            // Must come after the assignments above, because loading the grid reads RecordID,
            // StartTime and Interval.
            InitializeForm();
        }
        private void frmUploadDataShow_Load(object sender, EventArgs e)
        {
            
        }                

        private void frmUploadDataShow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Lowers the global flag raised in the constructor, then releases the table and chart
            // hosts before the form goes away.
            BrareLia.Base.GlobalParameters.IsNeedFhowAllDate = false;
            DisposeResource();            
        }                
        #region 导出文件及其他方法

        /// <summary>
        /// 导出Excel文档
        /// </summary>
        private void tbExport_Click(object sender, EventArgs e)
        {            
            Export();
        }        

        /// <summary>
        /// 退出
        /// </summary>
        private void tbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            #region @

            // e.X and e.Y are relative to the form's client area. Adding the form's Location moves
            // the point into the screen space used by RectangleToScreen below.
            var locationPoint = new Point(e.X, e.Y);
            locationPoint.Offset(Location.X, Location.Y);

            if (panel1.RectangleToScreen(panel1.DisplayRectangle).Contains(locationPoint))
            {
                // Assigning AutoScrollPosition a positive value scrolls to that offset. A forward
                // wheel notch has Delta 120, so with the scroll bar at 300 the panel moves to 180.
                panel1.AutoScrollPosition = new Point(0, panel1.VerticalScroll.Value - e.Delta);
            }

            #endregion
        }

        #region 导出

        /// <summary>
        /// 虚拟温湿度导出相关内容到Excel中
        /// </summary>
        public void Export()
        {
            try
            {
                // If PDF is preferred but ExportHelper reports it cannot convert yet, the method
                // leaves before any dialog is shown.
                if (IsChoosePDFExport && !ExportHelper.IsReadyToTurnPDF())
                {
                    return;
                }
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // Uses the configured default directory, or the software's documents folder when
                // that setting is empty.
                string path = DataAccess.SystemSet.Instance["DefaultDirectory"];   //显示默认路径
                if (string.IsNullOrEmpty(path))
                {
                    path = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                saveFileDialog.InitialDirectory = path;
                string fileFilter = string.Empty;
                string exceFileter = "Excel Files(*.xls)|*.xls";
                string PDFFileter = "PDF File(*.PDF)|*.PDF";
                // The dialog preselects the first filter, so the preferred format is listed first.
                if (!IsChoosePDFExport)
                {
                    fileFilter = exceFileter + "|" + PDFFileter;
                }
                else
                {
                    fileFilter = PDFFileter + "|" + exceFileter;
                }
                saveFileDialog.Filter = fileFilter;

                saveFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                // The suggested name is the serial number, with "_" and the record name added when
                // a record name exists.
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
                    // A record number is generated only for a record that has none yet.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        CertificateNumber certNumber = new CertificateNumber();
                        certNumber.LoadSetting();
                        RecordNumber = certNumber.ToString();
                        bool success = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                        // The counter is advanced and saved only after the database update
                        // succeeds, so a failed write does not use up a number. RecordNumber still
                        // keeps the generated value in memory.
                        if (success)
                        {
                            certNumber.CertNumber++;
                            certNumber.Save();
                            RecordNumberResult = RecordNumber;
                        }
                    }
                    try
                    {
                        if (Path.GetExtension(saveFileDialog.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            IsChoosePDFExport = true;
                            saveFileDialog.FileName = Path.ChangeExtension(saveFileDialog.FileName, ".xls");
                        }
                        else
                        {
                            IsChoosePDFExport = false;
                        }
                    }
                    catch (Exception exception)
                    {
                        LogWrapper.Exception(exception);
                    }
                }
                else
                {
                    return;
                }
                // Resolved after the dialog closes. In custom mode this may copy the stock
                // template into the custom folder.
                string currentTemplate = SetTemplatePath();
                try
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    // For a PDF the workbook goes to a temporary path and only the converted file
                    // reaches the chosen location. For Excel the template is copied straight to
                    // the chosen file.
                    string xlsPath = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : saveFileDialog.FileName;
                    // pdfPath starts out as the workbook path, so the open prompt below opens the
                    // .xls when no PDF is made.
                    string pdfPath = xlsPath;

                    //Copy模板文件到excel文件路径  
                    System.IO.File.Copy(currentTemplate, xlsPath, true);
                    // File.Copy keeps the template's attributes, so a read-only template would
                    // otherwise give a read-only copy that cannot be filled.
                    Utilities.RemoveFileReadOnly(xlsPath);
                    List<string> tableCaps = new List<string>(); 
                    // Comes back in channel order: chart 0 first.
                    List<System.Windows.Media.Imaging.BitmapSource> charts = GetChartSnapshot("");
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        tableCaps.Add(tableGlobal.Columns[i].ColumnName);
                    }
                    // Reads the record row for the export from the data access layer, looked up by
                    // RecordID.
                    DataAccess.BrareLiaDataSet.LogIIRecordDataTable buildInfo = DataAccess.LogIIRecord.Instance.GetLogIIRecords(RecordID);
                    //【2】生成数据
                    ExportHelper.ExportMultiData(xlsPath, buildInfo, charts);
                    // PDF case: convert the temporary workbook, then remove it.
                    if (IsChoosePDFExport)
                    {
                        pdfPath = saveFileDialog.FileName.Replace(".xls", ".PDF");
                        // The temporary workbook is deleted only after a successful conversion. A
                        // failed delete is only logged and does not stop the export.
                        if (ExportHelper.XLSConvertToPDF(xlsPath, pdfPath))
                        {
                            if (File.Exists(xlsPath))
                            {
                                try
                                {
                                    File.Delete(xlsPath);
                                }
                                catch (Exception exception)
                                {
                                    LogWrapper.Exception(exception);
                                }

                            }
                        }
                        else
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            // Leaves without the open prompt. The finally block still resets the
                            // cursor.
                            return;
                        }
                    }
                    // No is the default button, so pressing Enter does not open the file.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(pdfPath);
                    }
                }
                catch (Exception exception)
                {
                    // Covers template copying, workbook filling and PDF conversion. The user sees
                    // the generic export-failed message.
                    LogWrapper.Exception(exception);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    this.Cursor = System.Windows.Forms.Cursors.Arrow;
                }
            }
            catch (Exception exception)
            {
                // Covers failures outside the inner block, such as the dialog or the record-number
                // update. The raw exception message is shown.
                LogWrapper.Exception(exception);
                MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        #endregion
        #endregion

        #region 方法
        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void InitializeForm()
        {
            #region @

            // The wheel handler is attached to the form so that panel1 can be scrolled while the
            // pointer is over it.
            MouseWheel += FormSample_MouseWheel;
            LblChatViewPonitNum1.Visible = false;
            DGVdataShow.ShowCellToolTips = true;
            // Fills ChannelNames, the grid and tableGlobal. Everything below depends on it having
            // run.
            ViewMeasureData(RecordID);
            DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False; 
            
            // If ViewMeasureData failed after filling ChannelNames, the charts are still created,
            // but with an empty tableGlobal they stay blank.
            if (ChannelNames.Count > 0)
            {
                for (int i = 0; i < ChannelNames.Count; i++)
                {
                    ElementHost ChartViewPressure = BulidPaintExp();                    
                    ElementHost Elh = ShowChartViewByColumnNum(tableGlobal, i, ChartViewPressure, ChannelNames[i]);
                    AllChart.Add(Elh);
                }
                // Hosts are added from the last chart to the first, each followed by a
                // bottom-docked splitter. For three charts, panel1.Controls holds chart2,
                // splitter, chart1, splitter, chart0, splitter. GetChartSnapshot relies on this
                // order.
                for (int j = AllChart.Count - 1; j > -1; j--)
                {
                    Splitter splitter = new Splitter();
                    splitter.Dock = DockStyle.Bottom;
                    panel1.Controls.Add(AllChart[j]);
                    panel1.Controls.Add(splitter);
                }
            }           
            LblChatViewPonitNum1.Visible = true;
            // Shows the number of grid rows next to a localized text from ShowRecordCountN.
            LblChatViewPonitNum1.Text = string.Format("{0}{1}", DGVdataShow.Rows.Count, LangService.Resources["ShowRecordCountN"]);
            IsChoosePDFExport = frmDataManager.IsChoosePDF;//初始化选择PDF

            #endregion
        }

        /// <summary>
        /// 显示测量数据
        /// </summary>
        /// <param name="recordID"></param>
        private void ViewMeasureData(string recordID)
        {
            #region @

            try
            {
                #region 1、清除第一次读取数据
                // Removes rows left over from an earlier load before a new load starts.
                if (DGVdataShow.Rows.Count > 0)
                {
                    DGVdataShow.Rows.Clear();
                }
                // With no record ID the grid is left empty and nothing else is loaded.
                if (string.IsNullOrEmpty(recordID))
                {
                    return;
                }
                #endregion
                List<string> ChannelInfoIDS = new List<string>();
                List<DataAccess.BrareLiaDataSet.ADT760ChannelDataDataTable> AllADT760ChannelData =
                    new List<DataAccess.BrareLiaDataSet.ADT760ChannelDataDataTable>();
                #region 通道名称
                BrareLiaDataSet.ADT760ChannelInfoDataTable tabADT760ChannelInfo =
                    DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);

                List<string> UnitInfo = new List<string>();
                for (int i = 0; i < tabADT760ChannelInfo.Rows.Count; i++)
                {
                    ChannelInfoIDS.Add(tabADT760ChannelInfo[i].ID); //获取通道信息的ID
                    string oldName = tabADT760ChannelInfo[i].ChannelName;
                    string unit = tabADT760ChannelInfo[i].Unit;
                    // Duplicate channel names get a numeric suffix, so that every DataTable column
                    // name below stays unique.
                    string name = ReNameRecordname(oldName);
                    AddedChannelNames.Add(name);
                    string channelName = name;
                    int index = ChannelNames.Count;
                    // The column name keeps the unit in brackets. For example, channel "Flow" with
                    // unit "L/min" gives "Flow(L/min)".
                    ChannelNames.Add(channelName + "(" + unit + ")");
                    // This text becomes the column tooltip, in the form "(Down-Up)unit", for
                    // example "(0-100)kPa". ShowChartViewByColumnNum later takes the unit back out
                    // of it.
                    string unitError = "(" + tabADT760ChannelInfo[i].Down + "-" + tabADT760ChannelInfo[i].Up + ")" + unit;
                    UnitInfo.Add(unitError);
                }
                #endregion

                #region 获取通道数据
                // Loads every channel's samples. Index j here matches ChannelNames[j].
                for (int j = 0; j < ChannelInfoIDS.Count; j++)
                {
                    DataAccess.BrareLiaDataSet.ADT760ChannelDataDataTable tab =
                      DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(ChannelInfoIDS[j]);
                    AllADT760ChannelData.Add(tab);
                }
                #endregion

                #region 赋值
                // The first channel decides how many rows the grid gets. With no channels,
                // ChannelInfoIDS[0] throws and the catch leaves the grid empty. Every other
                // channel must have at least as many rows, or the indexing below throws and the
                // grid gets no data.
                DataAccess.BrareLiaDataSet.ADT760ChannelDataDataTable tabADT760ChannelData =
                    DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(ChannelInfoIDS[0]);

                // The columns are untyped and so hold strings. Values and times are stored as
                // their text.
                DataTable table = new DataTable();
                table.Columns.Add(new DataColumn("ID"));
                table.Columns.Add(new DataColumn("Time"));
                foreach (string i in ChannelNames)
                {
                    table.Columns.Add(new DataColumn(i));
                }

                DateTime StartTimeLocal = DateTime.Parse(StartTime);
                double TimeInterval = Convert.ToDouble(Interval);

                // Each row gets a 1-based running number in column 0.
                for (int i = 0; i < tabADT760ChannelData.Rows.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr[0] = i + 1;
                    // Column 3 of the first channel's first sample decides the time source for
                    // every row. If it is empty, times are computed; otherwise each row takes the
                    // stored timestamp of the first channel.
                    if (string.IsNullOrEmpty(AllADT760ChannelData[0].Rows[0].ItemArray[3].ToString()))
                    {
                        // Time is the start time plus Interval seconds times the row index. For
                        // example, a start of 10:00:00 with Interval 60 gives 10:02:00 for the row
                        // with index 2.
                        dr[1] = StartTimeLocal.AddSeconds(TimeInterval * i);
                        for (int j = 0; j < AllADT760ChannelData.Count; j++)
                        {
                            object currentValue = AllADT760ChannelData[j].Rows[i].ItemArray[1];
                            // Empty samples leave the cell blank instead of causing a conversion
                            // error. Values are rounded to four decimals.
                            if (!string.IsNullOrEmpty(currentValue.ToString()))
                            {
                                dr[ChannelNames[j]] = Math.Round(Convert.ToDouble(currentValue), 4);
                                // A rounded zero is stored as "0". For a column named exactly
                                // "Inner_Electricity" it is written as "0.0000" instead.
                                if (ChannelNames[j].Equals("Inner_Electricity") && dr[ChannelNames[j]].ToString().Equals("0"))
                                {
                                    dr[ChannelNames[j]] = "0.0000";
                                }
                            }
                        }
                        table.Rows.Add(dr);
                    }
                    else
                    {
                        dr[1] = AllADT760ChannelData[0].Rows[i].ItemArray[3];
                        for (int j = 0; j < AllADT760ChannelData.Count; j++)
                        {
                            object currentValue = AllADT760ChannelData[j].Rows[i].ItemArray[1];
                            if (!string.IsNullOrEmpty(currentValue.ToString()))
                            {
                                dr[ChannelNames[j]] = Math.Round(Convert.ToDouble(currentValue), 4);
                            }
                        }
                        table.Rows.Add(dr);
                    }
                }
                // Binding creates the grid columns in table order, so grid column 2 + i belongs to
                // channel i.
                DGVdataShow.DataSource = table;
                for (int i = 0; i < UnitInfo.Count; i++)
                {
                    DGVdataShow.Columns[2 + i].ToolTipText = UnitInfo[i];
                }

                // Columns whose name exactly matches one of these keys get a localized header. All
                // other columns keep their "name(unit)" text.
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
                #endregion
                #region 显示曲线
                // Stored only after the grid was filled successfully. The charts and the export
                // both read from it.
                tableGlobal = table;                
                #endregion

            }
            catch (Exception exception)
            {
                // Any failure while loading is only logged. The form still opens, with whatever
                // had been filled in up to that point.
                LogWrapper.Exception(exception);
            }

            #endregion
        }


        /// <summary>
        /// A name that is already taken gets "_" plus the index of its first match. For example,
        /// "Temp", "Temp" becomes "Temp", "Temp_0". If the suffixed name is also taken, the
        /// number is raised until the name is free.
        /// </summary>
        private string ReNameRecordname(string recordName)
        {
            #region 
            // The comparison is exact and case-sensitive. Checking against names that were already
            // renamed gives "Temp", "Temp", "Temp" the results "Temp", "Temp_0", "Temp_1": for the
            // third, "Temp_0" is already taken, so n is raised from 0 to 1.
            if (AddedChannelNames.Count > 0)
            {
                for (int i = 0; i < AddedChannelNames.Count; i++)
                {
                    if (AddedChannelNames[i].Equals(recordName))
                    {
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
            #endregion
        }
        /// <summary>
        /// 按列号绘制通道曲线
        /// </summary>
        private ElementHost ShowChartViewByColumnNum(DataTable table, int num, ElementHost
            ChartViewPressure, string channelName)
        {
            // With no rows the host is returned as an empty chart.
            if ((table != null) && (table.Rows.Count > 0))
            {
                try
                {
                    // The chart title is the part of the column name before the first '/'.
                    string[] arryChannelInfo = table.Columns[num + 2].ColumnName.Split('/');
                    string channelName1 = arryChannelInfo[0];

                    ((ChartView)ChartViewPressure.Child).HeaderText = ChartHeadText(channelName1); //设置图表的Title

                    var YMax = Double.NaN;
                    var YMin = Double.NaN;
                    List<TimeAxisLineChartPoint> allPoints = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> YValuePoints = new List<TimeAxisLineChartPoint>();
                    if (table.Rows.Count > 0)
                    {
                        // Every point's elapsed time is measured from the first row's time. This
                        // uses the same culture in which the time was written into the table as
                        // text.
                        DateTime startDate = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            // A row whose time or value does not parse is logged and left out of
                            // the curve. Blank cells are skipped this way.
                            try
                            {
                                DateTime at = DateTime.Parse(table.Rows[i].ItemArray[1].ToString());
                                TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
                                point.TimeAt = at;
                                point.TimeLong = at - startDate;
                                point.YValue = double.Parse(table.Rows[i].ItemArray[2 + num].ToString());
                                allPoints.Add(point);
                                if (double.IsNaN(YMax) || YMax < point.YValue)
                                {
                                    YMax = point.YValue;
                                }

                                if (double.IsNaN(YMin) || YMin > point.YValue)
                                {
                                    YMin = point.YValue;
                                }
                            }
                            catch (Exception exception)
                            {
                                LogWrapper.Exception(exception);
                            }
                        }
                    }
                    //上下限
                    try
                    {
                        ObservableDataSource<TimeAxisLineChartPoint> upSource = new ObservableDataSource<TimeAxisLineChartPoint>();
                        ObservableDataSource<TimeAxisLineChartPoint> downSource = new ObservableDataSource<TimeAxisLineChartPoint>();
                        upSource = new ObservableDataSource<TimeAxisLineChartPoint>();
                        downSource = new ObservableDataSource<TimeAxisLineChartPoint>();
                        // Alarm limits are looked up by the record and by the same "name(unit)"
                        // text that names the column.
                        var dt = BrareLia.DataAccess.NewDSet.MultiChannelAlarm.Instance.GetDataByChannelInfoID(RecordID, channelName);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            //上限
                            if (dt[0].IsUpValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();
                                // A limit is drawn as a flat two-point line from the first row's
                                // time to the last row's time at the alarm value.
                                point1.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                point1.TimeLong = new TimeSpan(0, 0, 0);
                                point1.YValue = dt[0].AlarmUp;

                                TimeAxisLineChartPoint point2 = new TimeAxisLineChartPoint();
                                point2.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                point2.TimeLong = point2.TimeAt - point1.TimeAt;
                                point2.YValue = dt[0].AlarmUp;

                                upSource.Collection.Add(point1);
                                upSource.Collection.Add(point2);
                                ((ChartView)ChartViewPressure.Child).AddLineGraph(upSource, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }

                            //下限                            
                            if (dt[0].IsDownValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();
                                point1.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                point1.TimeLong = new TimeSpan(0, 0, 0);
                                point1.YValue = dt[0].AlarmDown;

                                TimeAxisLineChartPoint point2 = new TimeAxisLineChartPoint();
                                point2.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                point2.TimeLong = point2.TimeAt - point1.TimeAt;
                                point2.YValue = dt[0].AlarmDown;

                                downSource.Collection.Add(point1);
                                downSource.Collection.Add(point2);
                                ((ChartView)ChartViewPressure.Child).AddLineGraph(downSource, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                                ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                    //曲线
                    var dataSource = new ObservableDataSource<TimeAxisLineChartPoint>();
                    // The measured curve is drawn in red at width 2, after any limit lines, and
                    // the view is then fitted to the data.
                    dataSource.Collection.Clear();
                    dataSource.AppendMany(allPoints);
                    ((ChartView)ChartViewPressure.Child).AddLineGraph(dataSource, Colors.Red, 2D,
                                                                      table.Columns[num + 2].ColumnName);
                    ((ChartView)ChartViewPressure.Child).IsLegendVisible = false;
                    ((ChartView)ChartViewPressure.Child).FitToView();
                    // Takes the unit out of the "(Down-Up)unit" tooltip: "(0-100)kPa" split on ')'
                    // gives "kPa" as element 1. It becomes the y-axis title.
                    string[] strArray=DGVdataShow.Columns[2 + num].ToolTipText.Split(')');
                    ((ChartView)ChartViewPressure.Child).LeftTitleText = strArray[1];
                    // Keeps a screenshot of the finished chart in bitmaps.
                    bitmaps.Add(((ChartView)ChartViewPressure.Child).plotter.CreateScreenshot());
                }
                catch
                {
                    // ignored
                }
            }
            return ChartViewPressure;
        }
        /// <summary>
        /// 新建ElementHost控件
        /// </summary>
        /// <returns></returns>
        private ElementHost BulidPaintExp()
        {
            #region @

           
            ElementHost ChartViewPressure;
            ChartViewPressure = new ElementHost();
            ChartViewPressure.Child = new ChartView(false);                      
            // Docked to the top of panel1. Together with the splitters docked to the bottom, this
            // stacks the charts vertically at their fixed size, and the wheel handler scrolls
            // through them.
            ChartViewPressure.Dock = System.Windows.Forms.DockStyle.Top;
            ChartViewPressure.Size = new System.Drawing.Size(562, 583);

            return ChartViewPressure;

            #endregion
        }
        /// <summary>
        /// 图表的标题
        /// </summary>
        /// <param name="ChannelName"></param>
        /// <returns></returns>
        private string ChartHeadText(string ChannelName)
        {
            #region @

            string strTitle = "";
            try
            {
                // The channel text is returned unchanged as the chart title.
                strTitle = ChannelName;
            }
            catch
            {
                strTitle = ChannelName + " " + LangService.Resources["Unit_ChannelChart"];
            }
            return strTitle;
            #endregion
        }

        private void Export(ref int sheetNum, string path, ref List<string> imagePathList)
        {
            #region 
            try
            {
                // Uses the same record-number rule as the public Export: generate a number only if
                // none exists, and advance the counter only after the database update succeeds.
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    CertificateNumber certNumber = new CertificateNumber();
                    certNumber.LoadSetting();
                    RecordNumber = certNumber.ToString();
                    bool success = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                    if (success)
                    {
                        certNumber.CertNumber++;
                        certNumber.Save();
                        RecordNumberResult = RecordNumber;
                    }
                }

                var record = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                var channelInfoes = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable tableVol = null;
                // Tag holds the DataTable passed to the constructor. It goes to the workbook
                // writer as an extra table.
                if (Tag != null)
                {
                    tableVol = (DataTable)Tag;
                }
                string currentTemplate = SetTemplatePath();
                try
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    string xlsPath = path;

                    //Copy模板文件到excel文件路径  
                    System.IO.File.Copy(currentTemplate, xlsPath, true);
                    Utilities.RemoveFileReadOnly(xlsPath);

                    List<string> tableCaps = new List<string>();
                    for (int i = 0; i < tableGlobal.Columns.Count; i++)
                    {
                        tableCaps.Add(tableGlobal.Columns[i].ColumnName);
                    }

                    // Sheet numbering is reset to 1 before the data sheet is written. The helper
                    // passes the sheet number back through the ref parameter, so the caller can
                    // see it.
                    sheetNum = 1;//记录
                    ExportHelper.DataTableMultiExcelbookNPOI(channelInfoes, tableGlobal, tableVol, tableCaps.ToArray(), xlsPath, "ADT760Upload", ref sheetNum);
                    //图表                    
                    string workSheetName = "Chart";
                    // The chart sheet gets snapshots in channel order. ExportExcel adds the paths
                    // of the images it writes to imagePathList.
                    List<BitmapSource> charts = GetChartSnapshot("");
                    ExportHelper.ExportExcel(xlsPath, workSheetName, charts, ref imagePathList);

                }
                catch (Exception exception)
                {
                    LogWrapper.Exception(exception);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    this.Cursor = System.Windows.Forms.Cursors.Arrow;
                }
            }
            catch (Exception exception)
            {
                LogWrapper.Exception(exception);
                MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            #endregion
        }
        /// <summary>
        /// 如果是自定义模板使用自定义模板,不是则使用原路径
        /// </summary>
        /// <returns></returns>
        private static string SetTemplatePath()
        {
            string currentTemplate = string.Empty;
            // The TemplateStyle key in the profile INI file chooses the template. "Custom" selects
            // the custom certificate folder; any other value selects the Templates folder under
            // the program directory.
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                // The file name contains the current language name, so every language needs its
                // own Template_<language>_Multi_Data.xls.
                currentTemplate = GlobalParameters.CustomCertificateTemplateDirectoryPath +
                     string.Format("\\Template_{0}_Multi_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                // On first use, the stock template is copied into the custom folder, and later
                // exports use that copy.
                if (!File.Exists(currentTemplate))
                {
                    File.Copy(Application.StartupPath +
                        string.Format("\\Templates\\Template_{0}_Multi_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), currentTemplate);
                }
            }
            else
            {
                currentTemplate = Application.StartupPath + string.Format
                    ("\\Templates\\Template_{0}_Multi_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
            }
            return currentTemplate;
        }
        #endregion
        #region 导出截图
        private List<BitmapSource> GetChartSnapshot(string whichForm)
        {
            #region GetChartSnapshot
            List<BitmapSource> bitmapSources = new List<BitmapSource>();
            // Only the ElementHost children are captured; the splitters are skipped.
            foreach (Control control in panel1.Controls)
            {
                if (control is ElementHost)
                {
                    // The whichForm text chooses the capture branch. This form passes "", so it
                    // takes the last branch: fit each chart to its data, then capture it.
                    if (whichForm.Equals("frmDDTUploadDataShow"))
                    {
                        ElementHost ChartViewPressure = (ElementHost)control;
                        ((ChartView)ChartViewPressure.Child).FitToView();
                        BitmapSource chartPressureBmp = ((ChartView)ChartViewPressure.Child).plotter.CreateScreenshot();
                        bitmapSources.Add(chartPressureBmp);
                    }
                    else if (whichForm.Equals("frmPGC2Upload"))
                    {
                        ElementHost ChartViewPressure = (ElementHost)control;                        
                        // This branch captures the plotter once before fitting and does not keep
                        // that capture. It adds the capture taken after FitToView.
                        BitmapSource chartPressureBmp = ((ChartView)ChartViewPressure.Child).plotter.CreateScreenshot();
                        TimeAxisLineChart chart = new Selbera.DynamicDataDisplay.Controls.Charts.TimeAxisLineChart();
                        chart = ((ChartView)ChartViewPressure.Child).plotter;
                        ((ChartView)ChartViewPressure.Child).FitToView();
                        bitmapSources.Add(chart.CreateScreenshot());
                    }
                    else
                    {
                        ElementHost ChartViewPressure = (ElementHost)control;
                        ((ChartView)ChartViewPressure.Child).FitToView();
                        BitmapSource chartPressureBmp = ((ChartView)ChartViewPressure.Child).plotter.CreateScreenshot();
                        bitmapSources.Add(chartPressureBmp);
                    }
                }
            }
            if (bitmapSources != null && bitmapSources.Count > 0)
            {
                // panel1 holds the charts from the last to the first, so reversing the captures
                // restores channel order. For three charts, [chart2, chart1, chart0] becomes
                // [chart0, chart1, chart2].
                bitmapSources = bitmapSources.ToArray().Reverse().ToList();
            }
            return bitmapSources;
            #endregion
        }
        #endregion

        #region 释放资源
        /// <summary>
        /// 释放资源
        /// </summary>
        private void DisposeResource()
        {
            #region @

            try
            {
                // After this, tableGlobal is null, so any later call to this method throws on this
                // line and the exception is swallowed below.
                this.tableGlobal.Dispose();
                if (tableGlobal != null)
                {
                    tableGlobal = null;
                }

                if (AllChart != null)
                {
                    for (int i = 0; i < AllChart.Count; i++)
                    {

                        // Each chart host is disposed and its slot set to null. The list itself
                        // keeps its length.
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
                        // The screenshots are only released from the list; they are not disposed.
                        bitmaps[i] = null;
                    }
                }
            }
            catch
            {
                // ignored
            }

            #endregion
        }

        #endregion                     

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null in this form, so only the base form disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 设置窗体

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVirtualMultUploadDataShow));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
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
            // frmVirtualMultUploadDataShow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.DGVdataShow);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmDDTUploadDataShow";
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
        #endregion
    }
}
