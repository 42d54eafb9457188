/*
 * Displays one stored leak test and exports it as an Excel or PDF report. The constructor calls
 * ViewMeasureData, which loads the record into info and dataList. It then fills the grid and draws
 * a pressure chart in a WPF ElementHost, plus a temperature chart when the last reading has a
 * temperature. It also marks the start and end of each test run, after which LoadInfo writes the
 * summary labels. Export copies a language-specific template and writes into it the readings, the
 * result table taken from Tag and screenshots of the charts; the dialog-driven overload also
 * writes the leak values, and either overload can convert the workbook to PDF. IsShowTemprature,
 * settled while loading, decides the chart layout, the template and every temperature branch of
 * the export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Linq;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.BizLogic;
using BrareLia.Leak;
using BrareLia.DataAccess;
using System.Collections.ObjectModel;
using Selbera.DynamicDataDisplay.Controls.Points;
using Selbera.DynamicDataDisplay.Controls.Lines;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.IO;
using BrareLia.BizLogic.Structs;
using BrareLia.Base;
using System.Threading;
using Selbera.DynamicDataDisplay.Controls.Lines.PointMarkers;

namespace BrareLia.Forms
{
    public partial class frmLeakData : Form
    {
        /// <summary>
        /// 上限线--名称
        /// </summary>
        private const string AboveLineName = "Above"; //Above Line

        /// <summary>
        /// Name of the scatter line that holds the end-of-test markers; AboveLineName holds the
        /// start markers. AddSatterLines creates one line per name, and AddLeakPoint finds the line
        /// by this exact text, so the two constants must match what SetMarkLine callers pass as
        /// lineName.
        /// </summary>
        private const string BottomLineName = "Bottom"; //Bottom Line

        /// <summary>
        /// Created in the constructor and disposed and set to null in FormClosing. Both Export
        /// overloads take their chart images from it through GetChartSnapshot, so exporting needs
        /// the form still open.
        /// </summary>
        public ElementHost eleHostPressure { get; set; }

        /// <summary>
        /// Docked to the bottom of panel2 under the pressure chart; its height becomes 0 when the
        /// record has no temperature, which leaves panel2 to the pressure chart.
        /// </summary>
        public ElementHost eleHostTemperature { get; set; }

        /// <summary>
        /// 是否选择PDF导出
        /// </summary>
        public bool IsChoosePDFExport { get; set; }
        /// <summary>
        /// 是否显示温度
        /// </summary>
        public bool IsShowTemprature { get; set; }

        public bool IsModel760 { get; set; }
        /// <summary>
        /// Passed in by the constructor and forwarded only to DataTableLeakExcelbookNPOI in the
        /// dialog-driven Export. The file-name overload does not call that method, so there the
        /// flag has no effect.
        /// </summary>
        private bool _isSecond = true;
        /// <summary>
        /// 压力数据集
        /// </summary>
        private ObservableDataSource<TimeAxisLineChartPoint> sourcePressure = null;
        /// <summary>
        /// 温度数据集
        /// </summary>
        private ObservableDataSource<TimeAxisLineChartPoint> sourceTemperature = null;

        /// <summary>
        /// Readings of the loaded record, replaced by info.DataList in ViewMeasureData. The grid
        /// rows, both chart series and the rows of the exported table are all built from this list
        /// in the same order, so reading i always has grid and export number i + 1.
        /// </summary>
        private List<LeakData> dataList = new List<LeakData>();

        /// <summary>
        /// Starts as a default LeakModel; ViewMeasureData overwrites it with the query result when
        /// a record ID is given. LoadInfo, the chart markers and Export all read UUTInfo, Setting,
        /// ProgressData and ResultData from it.
        /// </summary>
        private LeakModel info = new LeakModel();


        /// <summary>
        /// trend颜色
        /// </summary>
        private System.Drawing.Color PressureColor = System.Drawing.Color.Red;

        /// <summary>
        /// Colour of the temperature series; ViewMeasureData converts it channel by channel into a
        /// WPF colour with FromArgb.
        /// </summary>
        private System.Drawing.Color TemperatureColor = System.Drawing.Color.Blue;

        /// <summary>
        /// Any grid column whose Name is not in this list is hidden after loading, and the same
        /// names are handed to the Excel writer. All five designer columns are listed, so nothing
        /// is hidden by default.
        /// </summary>
        private List<string> viewColumns = new List<string> { "MeasureID", "CollectTime", "Pressure", "Unit", "Temperature" };

        /// <summary>
        /// Unit text supplied by the caller. It is shown in the grid header as "(unit)", appended
        /// to each exported temperature value and used as the temperature chart's axis title.
        /// </summary>
        private string temperatureUnit = string.Empty;

        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Database key of the record passed to the constructor. It selects the readings in both
        /// loaders, fills the exported RecordID column and, in the file-name Export, is the row
        /// that receives a newly generated record number.
        /// </summary>
        private string RecordID = string.Empty;

        /// <summary>
        /// 报告编号
        /// </summary>
        private string _RecordNumber = string.Empty;
        /// <summary>
        /// 记录名
        /// </summary>
        private string _RecordName = string.Empty;

        /// <summary>
        /// Record number written into the report. When it is empty at export time, a number from
        /// CertificateNumber is put here, and either way it replaces cell [12][1] of the result
        /// table.
        /// </summary>
        public string RecordNumber
        {
            get
            {
                return _RecordNumber;
            }

            set
            {
                _RecordNumber = value;
            }
        }

        /// <summary>
        /// Second part of the file name the save dialog suggests; when it is empty only SN is used.
        /// </summary>
        public string RecordName
        {
            get
            {
                return _RecordName;
            }

            set
            {
                _RecordName = value;
            }
        }

        /// <summary>
        /// First part of the suggested file name: SN "A123" with RecordName "R1" gives "A123_R1",
        /// and with no RecordName just "A123".
        /// </summary>
        public string SN { get; set; }

        /// <summary>
        /// Set to the chosen path after a ".PDF" name has been changed to ".xls", so for PDF
        /// exports it holds the workbook path rather than the PDF path.
        /// </summary>
        private string _ExportFile = ""; //导出路径增加

        public string ExportFile { get { return _ExportFile; } }

        private IContainer components = null;

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslTotalRecord;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tbExport;
        private System.Windows.Forms.ToolStripButton tbCancel;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.DataGridView dgvMeasureData;
        private System.Windows.Forms.DataGridViewTextBoxColumn MeasureID;
        private System.Windows.Forms.DataGridViewTextBoxColumn CollectTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn Pressure;
        private System.Windows.Forms.DataGridViewTextBoxColumn Unit;
        private System.Windows.Forms.DataGridViewTextBoxColumn Temperature;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// 漏率计算
        /// </summary>
        /// <param name="recordID"></param>
        /// <param name="currentTemperatureUnit"></param>
        public frmLeakData(string recordID, string currentTemperatureUnit, bool isModel760, bool isSecond)
        {
            // This global flag is set while the form is open and cleared again in FormClosing.
            GlobalParameters.IsNeedFhowAllDate = true;
            // Must run first, because every later statement uses panel2, dgvMeasureData or the
            // labels created here.
            InitializeComponent();
            _isSecond = isSecond;
            IsShowTemprature = true;
            // The chart hosts are built in code rather than by the designer. They are added to
            // panel2 only after ViewMeasureData has finished, so the charts are filled before they
            // appear.
            eleHostPressure = new ElementHost();
            eleHostTemperature = new ElementHost();
            eleHostPressure.Child = new ChartView(false);
            eleHostTemperature.Child = new ChartView(false);
            eleHostTemperature.Dock = DockStyle.Bottom;
            eleHostPressure.Dock = DockStyle.Fill;
            // The pressure chart takes two thirds and the temperature chart one third of panel2's
            // height at construction; without temperature data the temperature chart's height is
            // later set to 0.
            eleHostPressure.Height = panel2.Height * 2 / 3;
            eleHostTemperature.Height = panel2.Height / 3;
            RecordID = recordID;
            temperatureUnit = currentTemperatureUnit;
            (eleHostPressure.Child as ChartView).HeaderText = LangService.Resources["ChartView_ChartHeader"];
            (eleHostPressure.Child as ChartView).plotter.IsBottomTitleVisible = false;
            (eleHostTemperature.Child as ChartView).plotter.IsBottomTitleVisible = false;
            // ViewMeasureData must run before ShowRecordCount, which counts the grid rows it adds,
            // and before LoadInfo, which reads the info it loads. When the record ID is empty or
            // the query returns null, info stays the default LeakModel.
            ViewMeasureData(RecordID);
            // Only after ViewMeasureData are the grid rows present that this counts.
            ShowRecordCount();
            panel2.Controls.Add(eleHostPressure);
            panel2.Controls.Add(eleHostTemperature);
            // Runs last so the labels show the info loaded by ViewMeasureData.
            LoadInfo();
        }

        private void frmData_Load(object sender, EventArgs e)
        {
            // Update makes the form paint its invalidated areas immediately during Load instead of
            // waiting for the next paint message.
            this.Update();
        }

        /// <summary>
        /// Releases the two chart hosts and the grid when the window closes and clears the global
        /// flag set by the constructor. After this, GetChartSnapshot and both Export overloads can
        /// no longer work on this instance.
        /// </summary>
        private void frmData_FormClosing(object sender, FormClosingEventArgs e)
        {
            GlobalParameters.IsNeedFhowAllDate = false;
            if (eleHostPressure != null)
            {
                eleHostPressure.Dispose();
                eleHostPressure = null;
            }
            if (eleHostTemperature != null)
            {
                eleHostTemperature.Dispose();
                eleHostTemperature = null;
            }

            //释放Datagridview的datasource数据集
            dgvMeasureData.DataSource = null;
            dgvMeasureData.Dispose();
            dgvMeasureData = null;

            sourcePressure = null;
        }

        private void tbExport_Click(object sender, EventArgs e)
        {
            // The toolbar button always runs the dialog-driven export; the file-name overload is
            // only reached by direct calls.
            Export();
        }

        private void tbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 与压力校验仪记录界面数据管理相同,将数据转入EXCEL
        /// </summary>
        public void Export()
        {
            // Dialog-driven export. Failures while preparing (dialog, data table, result table)
            // land in the outer catch, which shows the raw exception message. Failures while
            // writing or converting the file land in the inner catch, which shows the localized
            // export-failed text. Both catches log the exception.
            try
            {
                // Taken from the data manager's format preference as the default only. Once a file
                // is picked, the chosen extension decides the format instead.
                IsChoosePDFExport = frmDataManager.IsChoosePDF;
                // When PDF is the chosen default and PDF conversion is not ready, the export stops
                // before any dialog is shown.
                if (IsChoosePDFExport)//判定如果系统未安装，则选择其他
                {
                    if (!ExportHelper.IsReadyToTurnPDF())
                        return;
                }

                SaveFileDialog saveFileDialog1 = new SaveFileDialog();

                //从之前导出的默认目录开始
                string defaultDirectory = SystemSet.Instance["DefaultDirectory"];
                // When no directory has been saved in the settings, the dialog opens in the
                // application's My Documents folder.
                if (string.IsNullOrEmpty(defaultDirectory))
                {
                    defaultDirectory = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                saveFileDialog1.InitialDirectory = defaultDirectory;
                string filterStr_Excel = "Excel Files(*.xls)|*.xls";
                string filterStr_PDF = "PDF File(*.PDF)|*.PDF";
                // With Excel preferred the filter reads "Excel Files(*.xls)|*.xls|PDF
                // File(*.PDF)|*.PDF", so the first pair is Excel.
                string filterStr = string.Empty;
                // The preferred format's filter goes first, so it is the one the dialog selects by
                // default.
                if (!IsChoosePDFExport)
                    filterStr = filterStr_Excel + "|" + filterStr_PDF;
                else
                    filterStr = filterStr_PDF + "|" + filterStr_Excel;

                saveFileDialog1.Filter = filterStr;
                saveFileDialog1.Title = LangService.Resources["DataManager_ExportFile"];
                if (string.IsNullOrEmpty(RecordName))
                {
                    saveFileDialog1.FileName = this.SN;
                }
                else
                {
                    saveFileDialog1.FileName = this.SN + "_" + RecordName;
                }

                // Cancelling the dialog returns before any table is built or any file is touched.
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // In this path the generated number is used for the file but is neither saved
                    // to the record nor does it advance the counter.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        CertificateNumber cert = new CertificateNumber();
                        cert.LoadSetting();
                        // The number comes from the saved certificate settings, and RecordNumber
                        // keeps it for the rest of this instance's life. A second export from the
                        // same window therefore reuses it.
                        RecordNumber = cert.ToString();
                    }
                    try
                    {
                        if (!Path.GetExtension(saveFileDialog1.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            IsChoosePDFExport = false;
                        }
                        else
                        {
                            IsChoosePDFExport = true;
                            // A ".PDF" name is turned into an ".xls" path because the workbook is
                            // always written first from the template; the PDF is produced from it
                            // later and the .xls deleted only when conversion succeeds. The ".PDF"
                            // extension is matched in any letter case.
                            saveFileDialog1.FileName = Path.ChangeExtension(saveFileDialog1.FileName, ".xls");
                        }
                    }
                    catch { }
                    // ExportFile records the final workbook path, which is the .xls form for PDF
                    // exports.
                    this._ExportFile = saveFileDialog1.FileName;

                }
                else
                    return;

                // Column set of the data table handed to the Excel writer. Values are added as
                // objects in exactly this column order, and viewColumns picks which of them are
                // shown.
                DataTable dt = new DataTable();
                dt.Columns.Add("ID");
                dt.Columns.Add("RecordID");
                dt.Columns.Add("MeasureID");
                dt.Columns.Add("Pressure");
                dt.Columns.Add("Unit");
                dt.Columns.Add("CollectTime");
                dt.Columns.Add("Temperature");
                // Three readings give rows with ID and MeasureID 1, 2 and 3; Pressure comes from
                // the reading's Value and Unit from the record's UUT unit.
                for (int i = 0; i < dataList.Count; i++)
                {
                    // Rows are numbered from 1 for both ID and MeasureID. The temperature text
                    // keeps only digits, commas and dots before the unit is appended, so "23.5 °C"
                    // with unit "°C" becomes "23.5°C".
                    dt.Rows.Add(new object[] {i + 1, RecordID, i + 1, dataList[i].Value, info.UUTInfo.Unit,
                    dataList[i].DateTime, IsShowTemprature?Regex.Replace(dataList[i].Temperature, @"[^\d,.\d]", "") + temperatureUnit:""});
                }

                DataTable resultTable = null;
                // A Tag holding anything other than a DataTable makes this cast throw, and the
                // outer catch then shows that exception's message.
                if (this.Tag != null)
                    resultTable = (DataTable)Tag;

                // Row 12, column 1 of the result table holds the record number in the report; it
                // is overwritten so the export always carries the number resolved above. Tag must
                // be set to that table before export, otherwise resultTable is null here and the
                // outer catch shows the exception message.
                if (resultTable.Rows[12][1].ToString() != this.RecordNumber)
                {
                    resultTable.Rows[12][1] = this.RecordNumber;
                }

                // The template is chosen from IsShowTemprature, so it has the temperature column
                // exactly when the data table has filled temperature values.
                string templateFromfile = SetTemplatePath(IsShowTemprature);


                try
                {
                    // The wait cursor is set only for the file work; the finally block below puts
                    // the arrow cursor back on every path, including the early returns.
                    this.Cursor = Cursors.WaitCursor;
                    // For PDF the workbook goes to a temporary path from ExportHelper rather than
                    // next to the chosen file, so only the PDF ends up in the user's folder.
                    string newFilePath = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : ExportFile;
                    // Passing true lets the copy replace an existing file of the same name without
                    // asking.
                    File.Copy(templateFromfile, newFilePath, true);
                    // File.Copy keeps the template's file attributes, so a read-only template
                    // would give a read-only copy; clearing the flag lets the writer save into it.
                    Utilities.RemoveFileReadOnly(newFilePath);
                    // currentRow is passed by reference to the writer, but its value after the
                    // call is not read here.
                    int currentRow = 0;
                    // The workbook is built in order: template copy, then data and result table,
                    // then the leak values, then the chart images; each step reopens the file at
                    // newFilePath.
                    ExportHelper.DataTable211ExcelbookNPOI(dt, resultTable, viewColumns.ToArray(), newFilePath, "ADT681,ADT672", IsShowTemprature, ref currentRow, "");
                    // Only this overload writes the leak values from info into the workbook; the
                    // periodic export skips this step.
                    ExportHelper.DataTableLeakExcelbookNPOI(info, newFilePath, _isSecond);
                    // Name passed to ExportExcel for the images it places in the workbook.
                    string chartname = "Chart";
                    if (IsShowTemprature)
                    {
                        // Chart images are screenshots of the plotters as currently shown, so zoom
                        // or pan in the window shows up in the report.
                        ExportHelper.ExportExcel(newFilePath, chartname, GetChartSnapshot(true), GetChartSnapshot(false), false);
                    }
                    else
                    {
                        ExportHelper.ExportExcel(newFilePath, chartname, GetChartSnapshot(true), false);
                    }

                    // For Excel exports the workbook itself is what the user may open; for PDF
                    // this is replaced by the PDF path.
                    string fileOpenPath = newFilePath;
                    if (IsChoosePDFExport)
                    {
                        string fileName = saveFileDialog1.FileName;
                        // Derived from the chosen file name, not from the temporary workbook path,
                        // so "C:\reports\A123.xls" becomes "C:\reports\A123.PDF" while the temp
                        // workbook is the conversion source.
                        fileOpenPath = fileName.Replace(".xls", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(newFilePath, fileOpenPath))
                        {
                            if (File.Exists(newFilePath))
                            {
                                try
                                {
                                    // The intermediate .xls is removed only after conversion
                                    // succeeded; a failed delete is ignored and leaves the .xls
                                    // in the temp folder.
                                    File.Delete(newFilePath);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            // On a failed conversion the temporary workbook is left in place and
                            // the method returns without offering to open anything.
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }
                    // Button2 makes "No" the default, so pressing Enter does not open the file.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // Process.Start with a document path opens it in the application Windows
                        // associates with its extension.
                        System.Diagnostics.Process.Start(fileOpenPath);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure from copying, writing, screenshots or conversion ends here with
                    // the localized message; a partly written file may remain at the target path.
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                // Failures before the file work begin show the exception's own text rather than
                // the localized one.
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// 用于周期检定,直接导出EXCEL文件
        /// </summary>
        /// <param name="fileName">文件名称(完整路径)</param>
        /// <param name="imagePath">趋势图地址</param>
        public void Export(string fileName, ref List<string> imagePath)
        {
            // Export to a given path without a dialog and without the PDF readiness check.
            // Readings are read again from the LogIIPressure table instead of dataList, no leak
            // values are written, and imagePath is passed on only in the temperature branch. A
            // generated record number is written back to the database here.
            try
            {
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    CertificateNumber cert = new CertificateNumber();
                    cert.LoadSetting();
                    RecordNumber = cert.ToString();
                    // The certificate counter is advanced and saved only when the new number was
                    // stored against this record, so a failed update reuses the same number next
                    // time.
                    bool updateSuccess = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                    if (updateSuccess)
                    {
                        cert.CertNumber++;
                        cert.Save();
                    }
                }
                try
                {
                    if (!Path.GetExtension(fileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                    {
                        IsChoosePDFExport = false;
                    }
                    else
                    {
                        IsChoosePDFExport = true;
                        // Same rule as the dialog path: "report.PDF" (in any letter case) becomes
                        // "report.xls" for the workbook, and the ".PDF" name is rebuilt after the
                        // workbook is filled.
                        fileName = Path.ChangeExtension(fileName, ".xls");
                    }
                }
                catch
                {
                }
                // From here on the method works only with ExportFile, which already carries the
                // .xls form of the name.
                this._ExportFile = fileName;
                // The readings come from the database table for RecordID, not from dataList, so
                // the export reflects what is stored even if the window shows different data.
                BrareLiaDataSet.LogIIPressureDataTable preData = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                DataTable resultTable = null;
                if (this.Tag != null)
                    resultTable = (DataTable)Tag;

                // Same row 12 rule as the interactive export: Tag must hold the result table with
                // at least 13 rows, or this line throws into the outer catch.
                if (resultTable.Rows[12][1].ToString() != this.RecordNumber)
                {
                    resultTable.Rows[12][1] = this.RecordNumber;
                }

                // Same template rules as the dialog-driven export, including the custom-template
                // style.
                string templateFromfile = SetTemplatePath(IsShowTemprature);
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // The workbook is written at its final path rather than a temporary one, so
                    // for PDF the .xls sits next to the PDF until conversion succeeds and it is
                    // deleted.
                    fileName = ExportFile;
                    File.Copy(templateFromfile, fileName, true);
                    Utilities.RemoveFileReadOnly(fileName);
                    int currentRow = 0;
                    // The database table takes the place of the hand-built table of the dialog
                    // path; the same column list and current-row handling apply.
                    ExportHelper.DataTable211ExcelbookNPOI(preData, resultTable, viewColumns.ToArray(), fileName, "ADT681,ADT672", IsShowTemprature, ref currentRow, "");
                    string chartname = "Chart";
                    if (IsShowTemprature)
                    {
                        // Only this overload of ExportExcel receives imagePath by reference; in
                        // the pressure-only branch the caller's list is passed on to nothing.
                        ExportHelper.ExportExcel(fileName, chartname, GetChartSnapshot(true), GetChartSnapshot(false), ref imagePath, false);
                    }
                    else
                    {
                        ExportHelper.ExportExcel(fileName, chartname, GetChartSnapshot(true), false);
                    }

                    string fileOpenPath = fileName;
                    if (IsChoosePDFExport)
                    {
                        // The PDF takes the workbook's own path with ".xls" swapped for ".PDF",
                        // e.g. "D:\out\r1.xls" gives "D:\out\r1.PDF".
                        fileOpenPath = fileName.Replace(".xls", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(fileName, fileOpenPath))
                        {
                            if(File.Exists(fileName))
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
                            // The workbook stays on disk after a failed conversion, and the method
                            // returns without the open prompt.
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }
                    // As in the dialog path, "No" is the default answer, so the file opens only on
                    // an explicit Yes.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(fileOpenPath);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                // Errors before the file work, such as a failed number update or a Tag without
                // enough rows, show the raw exception text.
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Fills the value column (column 1) of the summary table; the odd-numbered labels in
        /// column 0 keep their captions from the form's resources. Each value falls back to an
        /// empty string when the model field is null.
        /// </summary>
        private void LoadInfo()
        {
            label2.Text = info.Setting.SetPoint == null ? "" : info.Setting.SetPoint.ToString();
            label4.Text = info.ProgressData.StartValue == null ? "" : info.ProgressData.StartValue.ToString();
            label6.Text = info.ProgressData.EndValue == null ? "" : info.ProgressData.EndValue.ToString();
            string unit = info.UUTInfo.Unit == null ? "" : info.UUTInfo.Unit.ToString();
            string leakge = info.ResultData.Leakage == null ? "" : info.ResultData.Leakage.ToString();
            // The unit is appended with no space, so a leakage of 0.25 with unit "psi" shows
            // "0.25psi".
            label8.Text = leakge + unit;
            // The leak rate unit is the pressure unit per second, so "psi" gives "psi/s"; without
            // a unit both value and unit suffix are empty.
            string rateUnit = info.UUTInfo.Unit == null ? "" : info.UUTInfo.Unit.ToString() + "/s";
            string str = info.ResultData.LeakRate == null ? "" : info.ResultData.LeakRate.ToString();
            // A leak rate of 0.01 with unit "psi" shows "0.01psi/s"; a missing rate with a known
            // unit shows just "psi/s".
            label10.Text = str + rateUnit;
        }

        private BitmapSource GetChartSnapshot(bool isPressure)
        {
            // The image is taken from the plotter as currently drawn, at its on-screen size. A
            // temperature snapshot is only requested when IsShowTemprature is true, because
            // otherwise that host has zero height.
            BitmapSource bps = isPressure ? (eleHostPressure.Child as ChartView).plotter.CreateScreenshot() : (eleHostTemperature.Child as ChartView).plotter.CreateScreenshot();

            return bps;
        }

        /// <summary>
        /// 显示测量点
        /// </summary>
        /// <param name="recordID"></param>
        private void ViewMeasureData(string recordID)
        {
            // Loads the record and builds the grid, both chart series and the test markers, and
            // also settles IsShowTemprature. With an empty record ID it returns at once, leaving
            // the grid empty and the charts without data.
            if (string.IsNullOrEmpty(recordID)) return;

            info = LeakDBHelper.QueryRecordInfoAndData(recordID);
            if (info == null)
            {
                return;
            }
            // dataList now refers to the model's own list, so the grid, charts and export all see
            // the same readings.
            dataList = info.DataList;
            for (int i = 0; i < dataList.Count; i++)
            {
                // Values are passed in the designer's column order: number from 1, collection
                // time, pressure value, record unit, temperature text.
                dgvMeasureData.Rows.Add(new object[] {
                    i + 1,dataList[i].DateTime, dataList[i].Value, info.UUTInfo.Unit, dataList[i].Temperature});
            }

            if (dgvMeasureData.Columns.Count > 0)
            {
                DataGridViewColumn dgvTColumn = dgvMeasureData.Columns["Temperature"];
                // The unit is appended to the resource header text, e.g. a header "Temperature"
                // with unit "°C" becomes "Temperature(°C)".
                dgvTColumn.HeaderText += "(" + temperatureUnit + ")";
                // Only the last reading is checked: a null temperature there hides the column and
                // turns off every temperature chart, marker and export branch for the whole
                // record.
                if (dataList.Count > 0 && dataList.LastOrDefault().Temperature == null)
                {
                    dgvMeasureData.Columns["Temperature"].Visible = false;
                    IsShowTemprature = false;
                }
                // "G" formats each collection time with the current culture's short date and long
                // time, so seconds are visible.
                dgvMeasureData.Columns["CollectTime"].DefaultCellStyle.Format = "G";
                // Hides every column whose Name is not listed in viewColumns.
                for (int i = 0; i < dgvMeasureData.ColumnCount; i++)
                {
                    if (!viewColumns.Contains(dgvMeasureData.Columns[i].Name))
                    {
                        dgvMeasureData.Columns[i].Visible = false;
                    }
                }
            }

            //绘制压力和温度曲线
            if (dataList != null && dataList.Count > 0)
            {
                try
                {
                    // NaN marks "no value yet", so the first successfully parsed reading sets both
                    // the maximum and the minimum.
                    double maxPressure = double.NaN, minPressure = double.NaN,
                maxTemperature = double.NaN, minTemperature = double.NaN;

                    List<TimeAxisLineChartPoint> pressureList = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> temperatureList = new List<TimeAxisLineChartPoint>();
                    if (dataList.Count > 0)
                    {
                        // Offsets are measured from the first stored reading, even if that reading
                        // later fails to parse.
                        DateTime firstTime = dataList[0].DateTime;
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            try
                            {
                                TimeAxisLineChartPoint pressurePoint = new TimeAxisLineChartPoint();
                                pressurePoint.TimeAt = dataList[i].DateTime;
                                // TimeLong is the offset from the first reading, so a point 90 s
                                // after the first has TimeLong 00:01:30; the marker text later
                                // cuts it at the first '.'.
                                pressurePoint.TimeLong = dataList[i].DateTime - firstTime;
                                // Pressure and temperature are parsed together, so one unparsable
                                // value skips the whole reading in the catch below, and it then
                                // appears in neither chart nor in the min/max values.
                                pressurePoint.YValue = double.Parse(dataList[i].Value);
                                pressureList.Add(pressurePoint);

                                TimeAxisLineChartPoint temperaturePoint = new TimeAxisLineChartPoint();
                                temperaturePoint.TimeAt = dataList[i].DateTime;
                                temperaturePoint.TimeLong = dataList[i].DateTime - firstTime;
                                // By now the pressure point is already in pressureList. A
                                // temperature that fails to parse, including a null one when the
                                // record has no temperature, therefore still leaves that reading
                                // in the pressure chart; only its temperature point and the
                                // min/max updates are skipped.
                                temperaturePoint.YValue = double.Parse(dataList[i].Temperature);
                                temperatureList.Add(temperaturePoint);


                                if (double.IsNaN(maxPressure) || maxPressure < pressurePoint.YValue)
                                {
                                    maxPressure = pressurePoint.YValue;
                                }
                                if (double.IsNaN(minPressure) || minPressure > pressurePoint.YValue)
                                {
                                    minPressure = pressurePoint.YValue;
                                }
                                if (double.IsNaN(maxTemperature) || maxTemperature < temperaturePoint.YValue)
                                {
                                    maxTemperature = temperaturePoint.YValue;
                                }
                                if (double.IsNaN(minTemperature) || minTemperature > temperaturePoint.YValue)
                                {
                                    minTemperature = temperaturePoint.YValue;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }

                    eleHostPressure.Dock = DockStyle.Fill;
                    // This series is the first line added to the pressure chart.
                    // CreatPressureLeakPoint looks marker positions up in Lines[0], so it must
                    // stay the first line.
                    sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
                    (eleHostPressure.Child as ChartView).AddLineGraph(sourcePressure,
                    System.Windows.Media.Color.FromArgb(this.PressureColor.A, this.PressureColor.R, TemperatureColor.G, this.PressureColor.B),
                    2, LangService.Resources["ChartView_Pressure"]);

                    sourcePressure.Collection.Clear();
                    // The collection is cleared before appending, so only this record's readings
                    // are in the series.
                    sourcePressure.AppendMany(pressureList);

                    //显示温度曲线
                    eleHostTemperature.Dock = DockStyle.Bottom;
                    // With no temperature, no series is added and the temperature host is
                    // collapsed to zero height.
                    if (IsShowTemprature)
                    {
                        sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();

                        (eleHostTemperature.Child as ChartView).AddLineGraph(sourceTemperature,
                            System.Windows.Media.Color.FromArgb(this.TemperatureColor.A, this.TemperatureColor.R, this.TemperatureColor.G, this.TemperatureColor.B),
                            2, LangService.Resources["ChartView_Temperature"]);

                        sourceTemperature.Collection.Clear();
                        sourceTemperature.AppendMany(temperatureList);
                    }
                    else 
                        eleHostTemperature.Height = 0;

                    (eleHostPressure.Child as ChartView).FitToView();
                    (eleHostPressure.Child as ChartView).LeftTitleText = info.UUTInfo.Unit;
                    // Fitting and the axis title apply only to the temperature chart that received
                    // a series.
                    if (IsShowTemprature)
                    {
                        (eleHostTemperature.Child as ChartView).FitToView();
                        (eleHostTemperature.Child as ChartView).LeftTitleText = temperatureUnit;
                    }
                    // When the test was repeated, the start and end times of each run come from a
                    // Base64 binary-serialized List<LeakRepeatData>. Each run is labelled "Start
                    // testN" or "End testN" with N counting from 1. A time with zero ticks means
                    // that run has no such marker.
                    if (info?.ProgressData?.RepeatValue != null && !string.IsNullOrEmpty(info.ProgressData.RepeatValue) && info.ProgressData.IsRepeat)
                    {
                        // Text that is not valid Base64 throws here, and the catch at the end of
                        // the method logs it; the series stay drawn but no markers appear.
                        byte[] serializedBuffer = Convert.FromBase64String(info.ProgressData.RepeatValue);
                        MemoryStream ms = new MemoryStream(serializedBuffer);
                        // A result that is not a List<LeakRepeatData> becomes null through the as
                        // cast; the ForEach below then throws into the same catch that only logs.
                        var repeatList = SerializerFactory.BinaryDeserialize(new List<LeakRepeatData>().GetType(), ms) as List<LeakRepeatData>;
                        // Run numbers start at 1, so the third entry in the list is labelled
                        // "Start test3" and "End test3".
                        int index = 1;
                        repeatList.ForEach(t =>
                        {
                            // The index counts every run, marked or not, so labels keep the
                            // position of their run in the list.
                            if (t.LeakStartTime.Ticks > 0)
                                SetMarkLine<LeakRepeatData>(string.Format("Start test{0}", index), t.LeakStartTime, true, t, frmLeakData.AboveLineName, -20);
                            if (t.LeakEndTime.Ticks > 0)
                                SetMarkLine<LeakRepeatData>(string.Format("End test{0}", index), t.LeakEndTime, false, t, frmLeakData.BottomLineName, -50);
                            index++;
                        });
                    }
                    else
                    {
                        // Single-run path: each marker is drawn only when its nullable time has a
                        // value, so a test with a start but no end shows only the start line.
                        if (info?.ProgressData?.LeakStartTime != null)
                        {
                            SetMarkLine<LeakProgressData>("Start test", info.ProgressData.LeakStartTime.Value, true, info?.ProgressData, AboveLineName, -20d);
                        }
                        if (info?.ProgressData?.LeakEndTime != null)
                        {
                            SetMarkLine<LeakProgressData>("End test", info.ProgressData.LeakEndTime.Value, false, info?.ProgressData, BottomLineName, -50);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Chart errors are only logged. The grid and labels stay filled, and the
                    // charts keep whatever was added before the failure.
                    LogWrapper.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Builds the labelled point placed on a chart for a start or end marker. Static and
        /// generic so that both the single-run LeakProgressData and each LeakRepeatData entry can
        /// supply the time.
        /// </summary>
        private static TimeAxisLineChartTextPoint CreatPressureLeakPoint<T>(string name, T data, bool isStart, ChartView chart)
        {
            //创建标线点
            var time = DateTime.Now;
            // DateTime.Now is only a fallback for other types; for LeakProgressData, Value throws
            // if the chosen time is null, although the callers only pass times they checked for
            // null.
            if (data is LeakProgressData)
            {
                var leakData = data as LeakProgressData;
                // isStart picks LeakStartTime, otherwise LeakEndTime; the same flag drives the
                // repeat branch below.
                time = isStart ? leakData.LeakStartTime.Value : leakData.LeakEndTime.Value;
            }
            if (data is LeakRepeatData)
            {
                var leakData = data as LeakRepeatData;
                time = isStart ? leakData.LeakStartTime : leakData.LeakEndTime;
            }
            // The marker sits on the last chart point whose timestamp equals the recorded time
            // exactly; if no reading has that time, no marker point is made and null goes to the
            // scatter line.
            var point = chart.Lines[0].DataSource.Collection.Where(t => t.TimeAt.Equals(time)).LastOrDefault();
            if (point != null)
            {
                // For series "Pressure", value 100.5, axis title "psi", marker "Start test" and
                // offset 00:01:30.5, the text lines read "Pressure:", "100.5 psi", "Real Time:",
                // the collection time, "Start test Time:" and "00:01:30"; splitting at '.' drops
                // the fraction of a second.
                TimeAxisLineChartTextPoint pressureMarkPoint = new TimeAxisLineChartTextPoint
                {
                    YValue = point.YValue,
                    TimeAt = point.TimeAt,
                    TimeLong = point.TimeLong,
                    Text = string.Format("{0}: \r\n{1} {2}\r\nReal Time:\r\n{3}\r\n{4} Time:\r\n{5}",
                    (chart.plotter.Lines.FirstOrDefault() as TimeAxisLineChartLine<TimeAxisLineChartPoint>).Name, point.YValue,
                    chart.LeftTitleText, point.TimeAt, name, point.TimeLong.ToString().Split('.').FirstOrDefault())
                };

                return pressureMarkPoint;
            }
            return null;
        }

        /// <summary>
        /// 设置时间轴标签
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dateTime"></param>
        /// <param name="lineName"></param>
        private void SetMarkLine<T>(string name, DateTime dateTime, bool isStart, T data, string lineName, double height = 0)
        {
            //绘制绿色虚线
            System.Windows.Media.Pen linePen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.Green, 1); //颜色
            // WPF dash lengths are multiples of the pen thickness, so with thickness 1 this gives
            // 20 units drawn and 10 units blank.
            linePen.DashStyle = new DashStyle(new double[] { 20, 10 }, 0); //虚线格式
            // The mark point is taken from the pressure chart's own first series; the temperature
            // chart gets its own point below.
            var pointPressure = CreatPressureLeakPoint(name, data, isStart, (eleHostPressure.Child as ChartView));//创建曲线上标注点
            AddMarkLine(name, height, pointPressure, linePen, (eleHostPressure.Child as ChartView)); //在曲线上添加标注点
            // Both scatter lines are ensured before AddLeakPoint searches for lineName. Any
            // lineName other than the two constants finds no line, and the marker point is then
            // not added.
            AddSatterLines((eleHostPressure.Child as ChartView), frmLeakData.AboveLineName);
            AddSatterLines((eleHostPressure.Child as ChartView), frmLeakData.BottomLineName);
            // The point goes onto the Above line for start markers and the Bottom line for end
            // markers, as chosen by the caller's lineName.
            AddLeakPoint(name, (eleHostPressure.Child as ChartView), pointPressure, lineName);//添加绘图点

            //温度曲线上添加标签线
            if (IsShowTemprature)
            {
                // The temperature marker is matched by the same recorded time against the
                // temperature series, so it sits on the temperature value of that reading.
                TimeAxisLineChartTextPoint pointTemperature = CreatPressureLeakPoint(name, data, isStart, (eleHostTemperature.Child as ChartView));
                AddMarkLine(name, height, pointTemperature, linePen, (eleHostTemperature.Child as ChartView));
                AddSatterLines((eleHostTemperature.Child as ChartView), frmLeakData.AboveLineName);
                AddSatterLines((eleHostTemperature.Child as ChartView), frmLeakData.BottomLineName);
                AddLeakPoint(name, (eleHostTemperature.Child as ChartView), pointTemperature, lineName);
            }
        }

        /// <summary>
        /// 增加给定 chart的绘图点
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="name"></param>
        private void AddSatterLines(ChartView chart, string name)
        {
            // The collection is created on first use, so the first marker of a chart creates it.
            if (chart.plotter.ScatterLines == null)
                chart.plotter.ScatterLines = new TimeAxisLineChartLineCollection<TimeAxisLineChartScatterLine<TimeAxisLineChartTextPoint>>();

            // Each chart gets only one scatter line per name ("Above" or "Bottom"); later calls
            // leave the existing line and its markers untouched.
            if (chart.plotter.ScatterLines.Exists(t => t.Name.Equals(name))) return;
            Selbera.DynamicDataDisplay.Controls.Lines.TimeAxisLineChartScatterLine<TimeAxisLineChartTextPoint> leakLine
            = new TimeAxisLineChartScatterLine<TimeAxisLineChartTextPoint>(name);

            // Radius of the circle marker drawn at each marked point.
            double size = 5;

            // The same HSB value is used for the circle border, its fill and the label text, so a
            // marker and its text always share one colour.
            HsbColor pointColor = new HsbColor(0, 1, 1);

            System.Windows.Media.Pen pen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush { Color = pointColor.ToArgbColor() }, 1);
            System.Windows.Media.Brush fillColor = new System.Windows.Media.SolidColorBrush { Color = new HsbColor(0, 1, 1).ToArgbColor() };

            CircleMarkerWrapper pointMarker = new CircleMarkerWrapper { Radius = size, BorderPen = pen, FillBrush = fillColor };
            // Each point on this line gets both a circle and a text marker; the text comes from
            // the point's Text built in CreatPressureLeakPoint.
            leakLine.PointMarkers.Add(pointMarker);

            System.Windows.Media.Brush textColor = new System.Windows.Media.SolidColorBrush { Color = new HsbColor(0, 1, 1).ToArgbColor() };

            // Start labels (Above line) align to the top and end labels to the bottom, which
            // together with the different mark-line shifts keeps the two texts apart.
            TextMarkerWrapper descriptionTextMarker = new TextMarkerWrapper
            {
                Culture = Thread.CurrentThread.CurrentCulture,
                FlowDirection = System.Windows.FlowDirection.LeftToRight,
                Typeface = new Typeface("Arial"),
                FontSize = 12,
                Foreground = textColor,
                HorizontalAlignment = name.Equals(frmLeakData.AboveLineName) ?
                    System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = name.Equals(frmLeakData.AboveLineName) ?
                    System.Windows.VerticalAlignment.Top : System.Windows.VerticalAlignment.Bottom,
                Margin = new System.Windows.Thickness(50, 20, 5, 10)
            };




            leakLine.PointMarkers.Add(descriptionTextMarker);
            // From now on the Exists check above finds this line, so no second line with this name
            // is created on the same chart.
            chart.plotter.ScatterLines.Add(leakLine);
        }

        /// <summary>
        /// 创建标点 追加点并生成曲线
        /// </summary>
        /// <param name="name"></param>
        /// <param name="chart"></param>
        /// <param name="markPoint"></param>
        private static void AddLeakPoint(string name, ChartView chart, TimeAxisLineChartTextPoint markPoint, string lineName)
        {
            // Takes the scatter line created by AddSatterLines for this name. If none exists,
            // nothing is added and the marker simply does not appear.
            var lineChart = chart.plotter.ScatterLines.Where(t => t.Name.Equals(lineName)).LastOrDefault();
            if (lineChart != null)
            {
                // Walking backwards keeps the indexes of points not yet visited valid while
                // RemoveAt shifts the later ones down.
                for (int i = lineChart.DataSource.Collection.Count - 1; i >= 0; i--)
                {
                    // Earlier points whose text contains the label are removed first, so calling
                    // this again moves the marker instead of adding a second one. Because "Start
                    // test1" is contained in "Start test10", the later label also clears the
                    // earlier one.
                    if (lineChart.DataSource.Collection[i].Text.Contains(name))
                        lineChart.DataSource.Collection.RemoveAt(i);
                }
                // The new point is appended after the clean-up, so each scatter line holds at most
                // one point per distinct label.
                lineChart.AppendPoints(new List<TimeAxisLineChartTextPoint>() { markPoint });
            }
        }
        /// <summary>
        /// Draws the dashed vertical line at a marker point, using the label as both the line's
        /// name and its text. Both charts get their own line from SetMarkLine.
        /// </summary>
        private void AddMarkLine(string name, double height, TimeAxisLineChartPoint markPoint, System.Windows.Media.Pen linePen, ChartView chart)
        {
            //添加压力标线--竖向垂直线
            Selbera.DynamicDataDisplay.Controls.Lines.TimeAxisLineChartMarkLine<TimeAxisLineChartPoint> pressureLine
            = new Selbera.DynamicDataDisplay.Controls.Lines.TimeAxisLineChartMarkLine<TimeAxisLineChartPoint>(name, markPoint, System.Windows.Controls.Orientation.Vertical, linePen, name);
            // The height shifts the label vertically: callers use -20 for start lines and -50 for
            // end lines so the two texts do not overlap.
            pressureLine.MarkTextLocationShift = new System.Windows.Vector(3, height);
            // Mark lines are keyed by the label, so a line drawn again with the same name replaces
            // the old one.
            if (chart.plotter.MarkLines.Exists(t => t.Name.Equals(name)))
            {
                chart.plotter.MarkLines.Remove(name);
            }
            // Added after any old line of the same name is gone, so each label has one vertical
            // line per chart.
            chart.plotter.MarkLines.Add(pressureLine);
        }

        /// <summary>
        /// Shows the number of readings in the status strip with separate resource texts for none,
        /// one and many.
        /// </summary>
        private void ShowRecordCount()
        {
            // The grid does not allow users to add rows, so this count is exactly the number of
            // readings added from the record.
            int recordCount = dgvMeasureData.Rows.Count;
            if (recordCount == 0)
            {
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount0"];// "无数据记录";
            }
            else if (recordCount == 1)
            {
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount1"];//"1 条数据记录";
            }
            else
            {
                // The number is placed directly before the resource suffix, e.g. 25 readings give
                // "25" followed by the ShowRecordCountN text.
                this.tsslTotalRecord.Text = string.Format("{0}{1}", recordCount, LangService.Resources["ShowRecordCountN"]);//条数据记录";
            }
        }

        /// <summary>
        /// 设置模板的路径
        /// </summary>
        /// <param name="isShowT"></param>
        /// <returns></returns>
        private string SetTemplatePath(bool isShowT)
        {
            // Picks the report template: the _T variant has a temperature column. For en-US with
            // temperature the result is StartupPath\Templates\Template_en-US_Leak_T.xls; another
            // language such as zh-CN without temperature gives Template_zh-CN_Leak.xls.
            string fileTemplate = string.Empty;
            if (isShowT)
                fileTemplate = System.Windows.Forms.Application.StartupPath + "\\Templates\\" + "Template_en-US_Leak_T.xls";
            else
                fileTemplate = System.Windows.Forms.Application.StartupPath + "\\Templates\\" + "Template_en-US_Leak.xls";
            // Any language other than en-US swaps in a template named after that language; the
            // en-US path set above is only kept for en-US.
            if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
            {
                if (isShowT)
                    fileTemplate = System.Windows.Forms.Application.StartupPath + "\\Templates\\" + "Template_" + LanguageSelect.SoftwareLangService.CurrentLanguageName + "_Leak_T.xls";
                else
                    fileTemplate = System.Windows.Forms.Application.StartupPath + "\\Templates\\" + "Template_" + LanguageSelect.SoftwareLangService.CurrentLanguageName + "_Leak.xls";
            }

            // The Custom template style always uses the template without the temperature column,
            // whatever isShowT is. When the custom copy is missing it is first copied from the
            // built-in template of the current language, and that copy throws if the built-in file
            // does not exist either.
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                fileTemplate = GlobalParameters.CustomCertificateTemplateDirectoryPath + "\\" + "Template_" + LanguageSelect.SoftwareLangService.CurrentLanguageName + "_Leak.xls";
                if (!File.Exists(fileTemplate))
                {
                    // Called without overwrite and only when the custom file is absent, so an
                    // edited custom template is never replaced by the built-in one.
                    System.IO.File.Copy(System.Windows.Forms.Application.StartupPath + "\\Templates\\" + "Template_" + LanguageSelect.SoftwareLangService.CurrentLanguageName + "_Leak.xls", fileTemplate);
                }
            }

            // The path is not checked for existence here; a missing template makes File.Copy in
            // Export throw into its inner catch.
            return fileTemplate;
        }

        /// <summary>
        /// Standard form disposal: the designer container is released only on an explicit dispose,
        /// and the base class then disposes the child controls.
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
        /// Builds the controls the rest of the code relies on. It defines dgvMeasureData's five
        /// columns, whose names match viewColumns and the indexers used in ViewMeasureData, label1
        /// to label10 in a five-row, two-column table, and panel2 as the empty chart container. It
        /// also wires the export, cancel, Load and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLeakData));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslTotalRecord = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbExport = new System.Windows.Forms.ToolStripButton();
            this.tbCancel = new System.Windows.Forms.ToolStripButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dgvMeasureData = new System.Windows.Forms.DataGridView();
            this.MeasureID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CollectTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Pressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Unit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Temperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.statusStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasureData)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslTotalRecord});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // tsslTotalRecord
            // 
            this.tsslTotalRecord.Name = "tsslTotalRecord";
            resources.ApplyResources(this.tsslTotalRecord, "tsslTotalRecord");
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            this.toolStrip1.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbExport,
            this.tbCancel});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tbExport
            // 
            this.tbExport.Image = global::BrareLia.Properties.Resources.export32;
            resources.ApplyResources(this.tbExport, "tbExport");
            this.tbExport.Name = "tbExport";
            this.tbExport.Click += new System.EventHandler(this.tbExport_Click);
            // 
            // tbCancel
            // 
            this.tbCancel.Image = global::BrareLia.Properties.Resources.cancel;
            resources.ApplyResources(this.tbCancel, "tbCancel");
            this.tbCancel.Name = "tbCancel";
            this.tbCancel.Click += new System.EventHandler(this.tbCancel_Click);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.groupBox1);
            this.panel3.Controls.Add(this.dgvMeasureData);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.Controls.Add(this.label10, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label8, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label6, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            // 
            // dgvMeasureData
            // 
            this.dgvMeasureData.AllowUserToAddRows = false;
            this.dgvMeasureData.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvMeasureData.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMeasureData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMeasureData.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMeasureData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvMeasureData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMeasureData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MeasureID,
            this.CollectTime,
            this.Pressure,
            this.Unit,
            this.Temperature});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMeasureData.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dgvMeasureData, "dgvMeasureData");
            this.dgvMeasureData.Name = "dgvMeasureData";
            this.dgvMeasureData.RowTemplate.Height = 23;
            this.dgvMeasureData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // MeasureID
            // 
            this.MeasureID.DataPropertyName = "MeasureID";
            this.MeasureID.FillWeight = 60.19601F;
            resources.ApplyResources(this.MeasureID, "MeasureID");
            this.MeasureID.Name = "MeasureID";
            this.MeasureID.ReadOnly = true;
            this.MeasureID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CollectTime
            // 
            this.CollectTime.DataPropertyName = "CollectTime";
            dataGridViewCellStyle4.Format = "G";
            this.CollectTime.DefaultCellStyle = dataGridViewCellStyle4;
            this.CollectTime.FillWeight = 129.8469F;
            resources.ApplyResources(this.CollectTime, "CollectTime");
            this.CollectTime.Name = "CollectTime";
            this.CollectTime.ReadOnly = true;
            this.CollectTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Pressure
            // 
            this.Pressure.DataPropertyName = "Pressure";
            this.Pressure.FillWeight = 92.36591F;
            resources.ApplyResources(this.Pressure, "Pressure");
            this.Pressure.Name = "Pressure";
            this.Pressure.ReadOnly = true;
            this.Pressure.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Unit
            // 
            this.Unit.DataPropertyName = "Unit";
            this.Unit.FillWeight = 65.30701F;
            resources.ApplyResources(this.Unit, "Unit");
            this.Unit.Name = "Unit";
            this.Unit.ReadOnly = true;
            this.Unit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Temperature
            // 
            this.Temperature.DataPropertyName = "Temperature";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Temperature.DefaultCellStyle = dataGridViewCellStyle5;
            this.Temperature.FillWeight = 120F;
            resources.ApplyResources(this.Temperature, "Temperature");
            this.Temperature.Name = "Temperature";
            this.Temperature.ReadOnly = true;
            this.Temperature.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.splitter1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // frmLeakData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "frmLeakData";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmData_FormClosing);
            this.Load += new System.EventHandler(this.frmData_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasureData)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
