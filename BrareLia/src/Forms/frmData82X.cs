/*
 * Shows the pressure samples of one record in a read-only grid and a WPF chart, and exports them
 * as an Excel workbook or a PDF built from a template. The constructor does all loading: it builds
 * the chart host, calls ViewMeasureData to fill the grid and draw the chart from the record's
 * pressure table, calls ShowRecordCount for the status text, and only then places the chart in
 * panel2. Export re-reads the rows, converts temperatures to the form's unit, copies the template
 * picked by SetTemplatePath, and writes the rows, the record info table passed in Tag and a chart
 * screenshot from GetChartSnapshot before an optional PDF conversion.
 * GlobalParameters.IsNeedFhowAllDate is set true while the form exists and reset when it closes.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LanguageSelect;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.BizLogic;
using BrareLia.Module;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using Selbera.Domain.DataProcessing;


#endregion

namespace BrareLia.Forms
{
    /// <summary>
    /// 82X记录的详细数据
    /// </summary>
    public partial class frmData82X : Form
    {

        /// <summary>
        /// 是否是PDF文件
        /// </summary>
        public bool IsChoosePDFExport { get; set; }


        /// <summary>
        /// 压力图标
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost eleHostPressure { get; set; }

        /// <summary>
        /// 是否显示温度
        /// </summary>
        public bool IsShowTemprature { get; set; }

        /// <summary>
        /// 是否是760模板
        /// </summary>
        public bool IsModel760 { get; set; }

        /// <summary>
        /// 证书编号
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
        /// 记录名称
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
        /// 设备编号
        /// </summary>
        public string SN { get; set; }

        /// <summary>
        /// 导出路径
        /// </summary>
        public string ExportFile
        {
            // Read-only from outside; only the two Export methods assign the backing field, and
            // for a PDF export it holds the ".xls" path, not the ".PDF" one.
            get
            {
                return _ExportFile;
            }
        }

        /// <summary>
        /// 压力颜色
        /// </summary>
        public Color PressureColor = Color.Red;

        /// <summary>
        /// 温度颜色
        /// </summary>
        public Color TemperatureColor = Color.Blue;

        //生成excel时的字段
        private List<string> viewColumns = new List<string>() { "MeasureID", "CollectTime", "Pressure", "Unit", "Temperature" };

        //温度单位
        private string temperatureUnit = string.Empty;

        //实时更新记录Timer
        private Timer timer = new Timer();

        /// <summary>
        /// Set once by the constructor and used as the key for every pressure, alarm and record
        /// lookup in this form.
        /// </summary>
        private string RecordID = string.Empty;

        /// <summary>
        /// Empty means the record has no certificate number yet; both Export methods assign one on
        /// their first run.
        /// </summary>
        private string _RecordNumber = string.Empty;

        private string _RecordName = string.Empty;

        private string _ExportFile = "";

        //压力数据源
        private ObservableDataSource<TimeAxisLineChartPoint> sourcePressure = null;

        //压力数据源 高压报警
        private ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource = null;

        //压力数据源 低压报警
        private ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource = null;


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="recordID"></param>
        /// <param name="currentTemperatureUnit"></param>
        public frmData82X(string recordID, string currentTemperatureUnit, bool isModel760)
        {
            // Set before anything else and reset in frmData_FormClosing, so the flag stays true
            // for the whole life of the form.
            GlobalParameters.IsNeedFhowAllDate = true;
            // The designer controls must exist before the grid and panel2 are used below.
            InitializeComponent();
            this.eleHostPressure = new System.Windows.Forms.Integration.ElementHost();
            this.eleHostPressure.Child = new ChartView(false);
            this.eleHostPressure.Dock = DockStyle.Fill;
            // Two thirds of panel2's designer height, e.g. 300 px gives 200 px; once the host is
            // docked to Fill inside panel2, the dock layout takes over its size.
            this.eleHostPressure.Height = (this.panel2.Height * 2) / 3;

            // Must be assigned before ViewMeasureData, which receives it and also keys the alarm
            // and record lookups on it.
            RecordID = recordID;
            // Must be set before ViewMeasureData, which uses it for the Temperature header and for
            // converting the stored values.
            temperatureUnit = currentTemperatureUnit;

            // False while ViewMeasureData runs, so the Temperature grid column is hidden; setting
            // the property after construction does not change the grid but does change the
            // template and the workbook writer's flag in Export.
            this.IsShowTemprature = false;
            // Both alarm sources must exist before ViewMeasureData, which adds points to them.
            this.GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
            this.GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();


            ((ChartView)eleHostPressure.Child).HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ((ChartView)eleHostPressure.Child).plotter.IsBottomTitleVisible = false;

            ViewMeasureData(RecordID);

            // Counts the grid's rows, so it has to follow the binding done in ViewMeasureData.
            ShowRecordCount();

            // The host is added to panel2 only after the chart has been filled.
            if (eleHostPressure != null)
            {
                panel2.Controls.Add(this.eleHostPressure);
            }

        }

        private void frmData_Load(object sender, EventArgs e)
        {
        }

        private void frmData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Undoes the flag set in the constructor.
            GlobalParameters.IsNeedFhowAllDate = false;

            // The chart host and grid are disposed and their fields nulled, so nothing on this
            // form may touch the chart, the grid or GetChartSnapshot after closing.
            if (eleHostPressure != null)
            {
                eleHostPressure.Dispose();
                eleHostPressure = null;
            }

            dgvMeasureData.DataSource = null;
            dgvMeasureData.Dispose();
            dgvMeasureData = null;
            sourcePressure = null;
        }

        /// <summary>
        /// Left empty; both toolbar actions are handled in toolStrip1_ItemClicked instead.
        /// </summary>
        private void tbCancel_Click(object sender, EventArgs e)
        {
        }

        private void tbExport_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Routes the two toolbar buttons by reference: Cancel closes the form, Export runs the
        /// interactive export.
        /// </summary>
        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Equals(tbCancel))
            {
                Close();
            }
            else if (e.ClickedItem.Equals(tbExport))
            {
                Export();
            }
        }

        /// <summary>
        /// Interactive export: asks for a target through a save dialog, then writes the workbook
        /// and, when a PDF is chosen, converts it.
        /// </summary>
        public void Export()
        {
            try
            {
                // The preference comes from frmDataManager.IsChoosePDF; it only decides which
                // filter is listed first, as the chosen file extension decides the real format
                // later.
                IsChoosePDFExport = frmDataManager.IsChoosePDF;

                // When a PDF is wanted but ExportHelper reports it is not ready, the export stops
                // without a dialog or message.
                if (IsChoosePDFExport && !ExportHelper.IsReadyToTurnPDF())
                {
                    return;
                }
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // Falls back to the software's documents folder when no default directory is
                // configured.
                string defaultDirectory = BrareLia.DataAccess.SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(defaultDirectory))
                {
                    defaultDirectory = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                saveFileDialog.InitialDirectory = defaultDirectory;
                string filterRa = string.Empty;
                string exelFilter = "Excel Files(*.xls)|*.xls";
                string PDFFilter = "PDF File(*.PDF)|*.PDF";

                // The dialog preselects the first filter in the string, so the preferred format is
                // placed first.
                if (!IsChoosePDFExport)
                {
                    filterRa = exelFilter + "|" + PDFFilter;
                }
                else
                {
                    filterRa = PDFFilter + "|" + exelFilter;
                }
                saveFileDialog.Filter = filterRa;
                saveFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                saveFileDialog.FileName = RecordName;

                // The suggested name combines SN and RecordName, e.g. SN "A1" and RecordName "Run"
                // give "A1_Run"; an empty RecordName gives just "A1", replacing the assignment
                // above.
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
                    // A certificate number is issued only once per record: the current number is
                    // read from settings, stored on the record, and the counter is incremented and
                    // saved only when the database update succeeds, so a failed update leaves the
                    // same number for the next try.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        BrareLia.Base.CertificateNumber cer = new CertificateNumber();
                        cer.LoadSetting();
                        RecordNumber = cer.ToString();

                        bool result = BrareLia.DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                        if (result == true)
                        {
                            cer.CertNumber += 1;
                            cer.Save();
                        }
                    }
                    try
                    {
                        // The ".PDF" extension the PDF filter produces is matched in
                        // any letter case. For a PDF export, the workbook is first written under
                        // the same name with ".xls" and converted afterwards.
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
                    catch
                    {
                    }

                    // Reached only when the dialog returns OK; any other result leaves the method
                    // before any data is read.
                    _ExportFile = saveFileDialog.FileName;
                }
                else
                    return;


                // A fresh table is loaded here rather than using the grid's, so the unit
                // conversion below is applied to it separately. Example: "25.0" with "℉" becomes
                // (25.0 × 9 / 5) + 32 = "77.0"; "℃" leaves the text unchanged, and values that do
                // not parse stay as stored.
                BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable PressureDataTable = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);

                double temp = 0;
                for (int i = 0; i < PressureDataTable.Count; i++)
                {
                    if (DataConverter.ICStringToDouble(PressureDataTable[i].Temperature, out temp))
                    {
                        switch (temperatureUnit)
                        {
                            case "℃":

                                break;
                            case "℉":
                                PressureDataTable[i].Temperature = ((temp * 9.0 / 5) + 32).ToString("F1");
                                break;

                            case "K":
                                PressureDataTable[i].Temperature = (temp + 273.15).ToString("F1");
                                break;
                        }
                    }
                }

                // The record info table is taken from Tag, which the caller sets; the cell at row
                // 12, column 1 is overwritten with RecordNumber so a newly issued number is also
                // written out.
                DataTable RecordInfo = null;
                if (Tag != null)
                    RecordInfo = (DataTable)Tag;

                if (RecordInfo.Rows[12][1].ToString() != RecordNumber)
                {
                    RecordInfo.Rows[12][1] = RecordNumber;
                }

                // The template file is chosen by language and the INI template style.
                string sourceFile = SetTemplatePath(IsShowTemprature);
                try
                {
                    //打开文件之前强行更改光标
                    this.Cursor = Cursors.WaitCursor;

                    // A PDF export writes the workbook to a temporary path from ExportHelper and
                    // converts it from there; an Excel export writes straight to the chosen file.
                    // File.Copy overwrites the target and keeps the template's attributes, which
                    // is why the read-only flag is cleared next.
                    string destFile = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : ExportFile;
                    System.IO.File.Copy(sourceFile, destFile, true);
                    Utilities.RemoveFileReadOnly(destFile);
                    int exRow = 0;
                    // Only the columns listed in viewColumns are written, together with
                    // RecordInfo; exRow is passed by reference to the writer.
                    ExportHelper.DataTable211ExcelbookNPOI(PressureDataTable, RecordInfo, viewColumns.ToArray(), destFile, "ADT681,ADT672", IsShowTemprature, ref exRow, "");

                    string chartSheet = "Chart";
                    // The sheet named "Chart" gets a screenshot of the chart as it is currently
                    // rendered.
                    ExportHelper.ExportExcel(destFile, chartSheet, GetChartSnapshot(), false);

                    var exportFile = destFile;

                    if (IsChoosePDFExport)
                    {

                        String fat = saveFileDialog.FileName;
                        // The PDF is written under the chosen name with ".PDF".
                        exportFile = fat.Replace(".xls", ".PDF");

                        // On a failed conversion the temporary workbook is left in place and the
                        // method returns after the error message.
                        if (!ExportHelper.XLSConvertToPDF(destFile, exportFile))
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                        // The temporary workbook is removed after a successful conversion; a
                        // failed delete is ignored so the export still counts as done.
                        if (System.IO.File.Exists(destFile))
                        {
                            try
                            {
                                System.IO.File.Delete(destFile);
                            }
                            catch
                            {

                            }
                        }

                    }

                    // The default button is No; Yes opens the produced file with the program the
                    // shell associates with it.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"],
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(exportFile);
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
                    // Runs on every exit from the inner try, including the early returns, so the
                    // wait cursor never stays on.
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                // The outer handler covers the dialog, the database calls and the Tag table, and
                // shows the raw exception message.
                LogWrapper.Exception(ex);
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// 旧的导出功能，用于检测导出功能是否正常
        /// </summary>
        public void Export(string fileName, ref List<string> imagePath)
        {
            try
            {
                // Same certificate-number rule as the interactive Export: the counter advances
                // only when the record update succeeds.
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    BrareLia.Base.CertificateNumber cer = new CertificateNumber();
                    cer.LoadSetting();
                    RecordNumber = cer.ToString();

                    bool result = BrareLia.DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                    if (result == true)
                    {
                        cer.CertNumber += 1;
                        cer.Save();
                    }
                }

                try
                {
                    // Unlike the interactive path this test is case-sensitive and Replace changes
                    // every ".PDF" in the path, e.g. "C:\out\a.PDF" becomes "C:\out\a.xls"; ".pdf"
                    // in lower case is treated as an Excel export.
                    if (fileName.Contains(".PDF"))
                    {
                        IsChoosePDFExport = true;
                        fileName = fileName.Replace(".PDF", ".xls");
                    }
                    else
                    {
                        IsChoosePDFExport = false;
                    }
                }
                catch
                {
                }

                _ExportFile = fileName;
                BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable PressureDataTable = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);

                // Same conversion as in Export; it works on this freshly loaded table, not on the
                // grid's data.
                double temp = 0;
                for (int i = 0; i < PressureDataTable.Count; i++)
                {
                    if (DataConverter.ICStringToDouble(PressureDataTable[i].Temperature, out temp))
                    {
                        switch (temperatureUnit)
                        {
                            case "℃":

                                break;
                            case "℉":
                                PressureDataTable[i].Temperature = ((temp * 9.0 / 5) + 32).ToString("F1");
                                break;

                            case "K":
                                PressureDataTable[i].Temperature = (temp + 273.15).ToString("F1");
                                break;
                        }
                    }
                }

                DataTable RecordInfo = null;
                if (Tag != null)
                    RecordInfo = (DataTable)Tag;

                // Same overwrite of the row 12, column 1 cell of the Tag table as in the
                // interactive Export.
                if (RecordInfo.Rows[12][1].ToString() != RecordNumber)
                {
                    RecordInfo.Rows[12][1] = RecordNumber;
                }

                string sourceFile = SetTemplatePath(IsShowTemprature);

                try
                {
                    //打开文件之前强行更改光标
                    this.Cursor = Cursors.WaitCursor;

                    // This overload writes the workbook directly to the target ".xls" path, with
                    // no temporary file, and for a PDF converts it and then deletes that file.
                    fileName = ExportFile;
                    System.IO.File.Copy(sourceFile, fileName, true);
                    Utilities.RemoveFileReadOnly(fileName);
                    int exRow = 0;
                    ExportHelper.DataTable211ExcelbookNPOI(PressureDataTable, RecordInfo, viewColumns.ToArray(), fileName, "ADT681,ADT672", IsShowTemprature, ref exRow, "");

                    string chartSheet = "Chart";
                    ExportHelper.ExportExcel(fileName, chartSheet, GetChartSnapshot(), false);

                    var exportFile = fileName;

                    if (IsChoosePDFExport)
                    {

                        String fat = fileName;
                        // The PDF path is made by replacing each ".xls" in the path with ".PDF".
                        exportFile = fat.Replace(".xls", ".PDF");

                        if (!ExportHelper.XLSConvertToPDF(fileName, exportFile))
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                        // A failed delete of the intermediate workbook is ignored, as in the
                        // interactive path.
                        if (System.IO.File.Exists(fileName))
                        {
                            try
                            {
                                System.IO.File.Delete(fileName);
                            }
                            catch
                            {

                            }
                        }

                    }

                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"],
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(exportFile);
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
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// 获取图表的快照，用于填入Excel
        /// </summary>
        /// <returns></returns>
        public System.Windows.Media.Imaging.BitmapSource GetChartSnapshot()
        {
            //获取图表快照
            System.Windows.Media.Imaging.BitmapSource ss = ((ChartView)eleHostPressure.Child).plotter.CreateScreenshot();
            // The screenshot includes every line added in ViewMeasureData, so it reflects the
            // chart as loaded at construction.
            return ss;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="recordID"></param>
        private void ViewMeasureData(string recordID)
        {
            // An empty id leaves the grid unbound and the chart empty.
            if (string.IsNullOrEmpty(recordID))
            {
                return;
            }
            BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable dtPressure = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
            // Sample numbers are rebased when the first one is not 1, e.g. 57, 58, 59 become 1, 2,
            // 3; a null first MeasureID leaves all numbers as they are.
            if (dtPressure != null && dtPressure.Rows.Count > 0)
            {
                if (!dtPressure[0].IsMeasureIDNull() && dtPressure[0].MeasureID != 1)
                {
                    for (int i = 0; i < dtPressure.Count; i++)
                    {
                        dtPressure[i].MeasureID = i + 1;
                    }
                }
            }

            // The header becomes the localized "Temperature" text followed by the unit in
            // brackets, e.g. "(℉)".
            dgvMeasureData.Columns["Temperature"].HeaderText = string.Format("{0}({1})", LangService.Resources["Temperature"], temperatureUnit);

            double temp = 0;
            // Here the text is parsed with double.TryParse, while both Export methods use
            // DataConverter.ICStringToDouble on their own copies of the data.
            for (int i = 0; i < dtPressure.Count; i++)
            {
                if (double.TryParse(dtPressure[i].Temperature, out temp))
                {
                    switch (temperatureUnit)
                    {
                        case "℃":

                            break;
                        case "℉":
                            dtPressure[i].Temperature = ((temp * 9.0 / 5) + 32).ToString("F1");
                            break;

                        case "K":
                            dtPressure[i].Temperature = (temp + 273.15).ToString("F1");
                            break;
                    }
                }
            }

            // The grid shows the converted table; its designer columns bind through their
            // DataPropertyName.
            dgvMeasureData.DataSource = dtPressure;

            if (dgvMeasureData.Columns.Count > 0)
            {
                // IsShowTemprature is still false from the constructor at this point, so the
                // Temperature column is hidden.
                if (IsShowTemprature)
                    dgvMeasureData.Columns["Temperature"].DisplayIndex = 6;
                else
                {
                    dgvMeasureData.Columns["Temperature"].Visible = false;
                }
                dgvMeasureData.Columns["CollectTime"].DefaultCellStyle.Format = "G";
                // Any bound table column not named in viewColumns is hidden, so only the five
                // listed fields can be seen.
                for (int i = 0; i < dgvMeasureData.ColumnCount; i++)
                {
                    if (!viewColumns.Contains(dgvMeasureData.Columns[i].Name))
                    {
                        dgvMeasureData.Columns[i].Visible = false;
                    }
                }
            }

            // Read back from the grid so the chart uses exactly the table that was bound.
            BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable data = dgvMeasureData.DataSource as BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable;
            if (data != null && data.Count > 0)
            {
                try
                {
                    double maxPressure = double.NaN;
                    double minPressure = double.NaN;
                    double maxTemperature = double.NaN;
                    double minTemperature = double.NaN;

                    try
                    {
                        // Alarm limits are looked up by the record id; each valid limit is drawn
                        // as a two-point horizontal line from the first to the last sample time.
                        // Validity is compared with the text "True", and any failure is logged
                        // without stopping the chart.
                        var ds = Alarm.Instance.GetDataByChannelInfoID(recordID);
                        if (ds != null && ds.Rows.Count > 0)
                        {
                            if (ds[0].IsUpValid.Equals(bool.TrueString))
                            {
                                var startT = data[0].CollectTime;
                                var endT = data[data.Count - 1].CollectTime;
                                var startP = new TimeAxisLineChartPoint() { TimeAt = startT, TimeLong = new TimeSpan(0, 0, 0), YValue = ds[0].AlarmUp };
                                var endP = new TimeAxisLineChartPoint() { TimeAt = endT, TimeLong = (endT - startT), YValue = ds[0].AlarmUp };

                                this.GaintChartAlarmUpPSource.Collection.Add(startP);
                                this.GaintChartAlarmUpPSource.Collection.Add(endP);

                                ((ChartView)eleHostPressure.Child).AddLineGraph(this.GaintChartAlarmUpPSource, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                            }
                            if (ds[0].IsDownValid.Equals(bool.TrueString))
                            {
                                var startT = data[0].CollectTime;
                                var endT = data[data.Count - 1].CollectTime;
                                var startP = new TimeAxisLineChartPoint() { TimeAt = startT, TimeLong = new TimeSpan(0, 0, 0), YValue = ds[0].AlarmDown };
                                var endP = new TimeAxisLineChartPoint() { TimeAt = endT, TimeLong = (endT - startT), YValue = ds[0].AlarmDown };
                                this.GaintChartAlarmDownPSource.Collection.Add(startP);
                                this.GaintChartAlarmDownPSource.Collection.Add(endP);
                                ((ChartView)eleHostPressure.Child).AddLineGraph(this.GaintChartAlarmDownPSource, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);//frmMain的报警线样式设置
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }

                    // Each point's TimeLong is its offset from the first sample. A row whose
                    // pressure does not parse is skipped; a row whose temperature does not parse
                    // still keeps its pressure point, because the pressure point is added before
                    // the temperature is parsed.
                    List<TimeAxisLineChartPoint> points = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> TemperaturePoints = new List<TimeAxisLineChartPoint>();
                    if (data.Count > 0)
                    {

                        DateTime startT = data[0].CollectTime;
                        for (int i = 0; i < data.Count; i++)
                        {
                            try
                            {
                                TimeAxisLineChartPoint pressure = new TimeAxisLineChartPoint();
                                pressure.TimeAt = data[i].CollectTime;
                                pressure.TimeLong = data[i].CollectTime - startT;

                                pressure.YValue = double.Parse(data[i].Pressure);
                                points.Add(pressure);

                                TimeAxisLineChartPoint Temperature = new TimeAxisLineChartPoint();
                                Temperature.TimeAt = data[i].CollectTime;
                                Temperature.TimeLong = data[i].CollectTime - startT;

                                Temperature.YValue = double.Parse(data[i].Temperature);
                                TemperaturePoints.Add(Temperature);

                                // NaN marks "no value yet", so the first parsed sample seeds each
                                // minimum and maximum.
                                if (double.IsNaN(maxPressure) || maxPressure < pressure.YValue)
                                {
                                    maxPressure = pressure.YValue;
                                }
                                if (double.IsNaN(minPressure) || minPressure > pressure.YValue)
                                {
                                    minPressure = pressure.YValue;
                                }
                                if (double.IsNaN(maxTemperature) || maxTemperature < Temperature.YValue)
                                {
                                    maxTemperature = Temperature.YValue;
                                }
                                if (double.IsNaN(minTemperature) || minTemperature > Temperature.YValue)
                                {
                                    minTemperature = Temperature.YValue;
                                }

                            }
                            catch
                            {
                            }
                        }

                    }

                    // Line colours come from the record as HTML colour strings such as "#FF0000";
                    // empty strings keep the red and blue defaults.
                    var CertificateModel = BrareLia.DataAccess.LogIIRecord.Instance.GetLogIIRecords(recordID);

                    if (!string.IsNullOrEmpty(CertificateModel[0].PressureColor))
                    {
                        PressureColor = System.Drawing.ColorTranslator.FromHtml(CertificateModel[0].PressureColor);
                    }


                    if (!string.IsNullOrEmpty(CertificateModel[0].TemperatureColor))
                    {
                        TemperatureColor = System.Drawing.ColorTranslator.FromHtml(CertificateModel[0].TemperatureColor);
                    }


                    this.eleHostPressure.Dock = DockStyle.Fill;

                    // A new pressure source is created on each call and added to the chart with a
                    // line width of 2 and the record's pressure colour.
                    sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();

                    ((ChartView)eleHostPressure.Child).AddLineGraph(sourcePressure, System.Windows.Media.Color.FromArgb(PressureColor.A, PressureColor.R, PressureColor.G, PressureColor.B), 2d, LangService.Resources["ChartView_Pressure"]);

                    sourcePressure.Collection.Clear();
                    // The whole point list is appended in one call after clearing.
                    sourcePressure.AppendMany(points);


                    ((ChartView)eleHostPressure.Child).FitToView();
                    ((ChartView)eleHostPressure.Child).LeftTitleText = dtPressure[0].Unit;
                }

                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }


        /// <summary>
        /// 总记录数
        /// </summary>
        private void ShowRecordCount()
        {
            // The grid does not allow added rows, so the count is the number of bound samples
            // only.
            int count = dgvMeasureData.Rows.Count;
            if (count == 0)
            {
                tsslTotalRecord.Text = LangService.Resources["ShowRecordCount0"];
            }
            else if (count == 1)
            {

                tsslTotalRecord.Text = LangService.Resources["ShowRecordCount1"];
            }
            else
            {

                // For example 25 rows give "25" followed by the localized suffix; 0 and 1 use
                // their own texts.
                tsslTotalRecord.Text = string.Format("{0}{1}", count, LangService.Resources["ShowRecordCountN"]);
            }
        }



        /// <summary>
        /// 根据语言选择相应模板路径
        /// </summary>
        /// <returns></returns>
        private string SetTemplatePath(bool isShowT)
        {
            string file = string.Empty;

            // en-US is the default; any other current language switches to its own bundled
            // template.
            file = Application.StartupPath + @"\Templates\Template_en-US_WithoutT82X.xls";

            if (!SoftwareLangService.CurrentLanguageName.Equals("en-US"))
            {

                file = Application.StartupPath + string.Format(@"\Templates\Template_{0}_WithoutT82X.xls", SoftwareLangService.CurrentLanguageName);
            }

            // When the INI template style is "Custom", the template is taken from the custom
            // template folder, and the bundled template for the current language is copied there
            // the first time it is missing.
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle",
                         "TemplateStyle") == "Custom")
            {
                file = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format(@"\Template_{0}_WithoutT82X.xls", SoftwareLangService.CurrentLanguageName);

                if (!File.Exists(file))
                {
                    File.Copy(Application.StartupPath + string.Format(@"\Templates\Template_{0}_WithoutT82X.xls",
                        SoftwareLangService.CurrentLanguageName), file);
                }
            }

            return file;
        }

    }
}
