/*
 * Shows one record's logged pressure readings in a grid and as WPF charts, and exports them to an
 * Excel workbook or a PDF. The constructor builds two ChartView hosts, then ViewMeasureData loads
 * the rows by RecordID, binds them to the grid and fills the pressure line, the alarm lines and,
 * when temperature is shown, the temperature line. Export reloads the same rows, takes a header
 * DataTable from Tag, writes the workbook from a language template, adds screenshots of the live
 * charts and can convert the result to PDF. The charts must be filled before an export, because
 * the workbook images are taken from the controls on screen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.Domain;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using static BrareLia.DataAccess.BrareLiaDataSet;
using BrareLia.Properties;
using BrareLia.Module;
using Selbera.DynamicDataDisplay.Controls.Points;

namespace BrareLia.Forms
{
    public partial class frmDataAPC2 : Form
    {
        /// <summary>
        /// WinForms host for the pressure ChartView; every use casts its Child to ChartView, so the
        /// child must stay a ChartView.
        /// </summary>
        public ElementHost eleHostPressure { get; set; }
        /// <summary>
        /// Host for the temperature ChartView, docked at the bottom at a third of panel2's height
        /// (300 pixels give 100); it is added to panel2 only when IsShowTemprature is true.
        /// </summary>
        public ElementHost eleHostTemperature { get; set; }
        /// <summary>
        /// Starts from frmDataManager.IsChoosePDF, which only decides which filter the dialog
        /// offers first; the extension of the chosen file then overwrites it and decides whether a
        /// temporary workbook is converted.
        /// </summary>
        public bool IsChoosePDFExport { get; set; }
        /// <summary>
        /// Has a public setter, but panel2 gets the temperature host only in the constructor, so
        /// changing this later does not add or remove that chart.
        /// </summary>
        public bool IsShowTemprature { get; set; }
        /// <summary>
        /// The constructor does not assign this property; its isModel760 argument only sets
        /// IsShowTemprature.
        /// </summary>
        public bool IsModel760 { get; set; }

        /// <summary>
        /// Key for loading the pressure rows, the alarm settings and the record row, and for
        /// writing a new certificate number back.
        /// </summary>
        private string RecordID = string.Empty;
        private string _RecordNumber = string.Empty;
        private string _RecordName = string.Empty;

        /// <summary>
        /// When empty at export time, a new certificate number is generated and stored here; the
        /// export also writes it into the header table.
        /// </summary>
        public string RecordNumber
        {
            get { return _RecordNumber; }
            set { _RecordNumber = value; }
        }

        /// <summary>
        /// When not empty, appended after SN to make the default export file name.
        /// </summary>
        public string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }

        /// <summary>
        /// Start of the default file name: SN alone when RecordName is empty, otherwise
        /// SN_RecordName, for example "A123_Test".
        /// </summary>
        public string SN { get; set; }

        private string _ExportFile = "";
        /// <summary>
        /// Holds the .xls form of the chosen path even when a PDF is produced, because the .PDF
        /// extension is switched to .xls before this is set.
        /// </summary>
        public string ExportFile { get { return _ExportFile; } }
        /// <summary>
        /// The only grid columns left visible, and the column list given to the workbook writer, so
        /// a change here changes both the grid and the export.
        /// </summary>
        List<string> viewColumns = new List<string>() { "MeasureID", "CollectTime", "Pressure", "Unit","Temperature" };
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Red unless the record row gives an HTML color string; converted to a WPF color for the
        /// pressure line.
        /// </summary>
        public System.Drawing.Color PressureColor = System.Drawing.Color.Red;

        /// <summary>
        /// Source behind the pressure line; it is set to null again when the form closes.
        /// </summary>
        private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>
            sourcePressure = null;
        /// <summary>
        /// Each alarm source gets two points at the alarm value, from the first to the last sample
        /// time, which draws a flat limit line across the chart.
        /// </summary>
        private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> GaintChartAlarmUpPSource = null;
        private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> GaintChartAlarmDownPSource = null;
        /// <summary>
        /// InitializeComponent must run first so panel2 exists for the host heights, and the hosts
        /// and alarm sources must exist before ViewMeasureData draws into them.
        /// </summary>
        public frmDataAPC2(string recordID, string currentTemperatureUnit, bool isModel760)
        {
            // Global flag set while this form is open and cleared again in FormClosing.
            GlobalParameters.IsNeedFhowAllDate = true;
            InitializeComponent();
            eleHostPressure = new ElementHost();
            eleHostPressure.Child = new ChartView(false);
            eleHostPressure.Dock = DockStyle.Fill;
            eleHostPressure.Height = panel2.Height;
            eleHostTemperature = new ElementHost();
            eleHostTemperature.Child = new ChartView(false);
            eleHostTemperature.Dock = DockStyle.Bottom;
            eleHostTemperature.Height = panel2.Height / 3;
            RecordID = recordID;
            // Model 760 devices have no temperature; this flag selects the temperature chart, the
            // template and the chart images used for the export.
            if (isModel760)
            {
                IsShowTemprature = false;
            }
            else
            {
                IsShowTemprature = true;
            }
            // Created before ViewMeasureData, which adds the alarm points to these sources.
            GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
            GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
            ((ChartView)eleHostPressure.Child).HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ((ChartView)eleHostPressure.Child).plotter.IsBottomTitleVisible = false;
            // Binding happens before the count is shown, because ShowRecordCount reads the grid's
            // rows.
            ViewMeasureData(RecordID);
            ShowRecordCount();
            if (eleHostPressure != null)
            {
                this.panel2.Controls.Add(eleHostPressure);
            }
            if (IsShowTemprature)
            {
                // The temperature chart is added after the pressure chart and only when
                // temperature is shown.
                this.panel2.Controls.Add(eleHostTemperature);
            }
        }

        /// <summary>
        /// Both toolbar buttons are handled here; the Click handlers wired in the designer have
        /// empty bodies, so this is the path that closes the form or runs the dialog export.
        /// </summary>
        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Equals(this.tbCancel))
            {
                Close();
            }
            else if (e.ClickedItem.Equals(this.tbExport))
            {
                Export();
            }
        }

        private void frmData_Load(object sender, EventArgs e)
        {
        }

        private void frmData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The chart hosts and grid are disposed here and their references set to null, so the
            // form cannot be used for chart snapshots or exports after it closes.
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
            this.dgvMeasureData.DataSource = null;
            this.dgvMeasureData.Dispose();
            this.dgvMeasureData = null;
            this.sourcePressure = null;
        }

        private void tbCancel_Click(object sender, EventArgs e)
        {

        }

        private void tbExport_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A screenshot of the pressure chart, or of the temperature chart when isPressure is false.
        /// </summary>
        public BitmapSource GetChartSnapshot(bool isPressure)
        {
            // The host is picked by the flag and its plotter renders what is shown now, so the
            // chart must have been filled by ViewMeasureData and the form not yet closed.
            BitmapSource bmpCharTemp = ((ChartView)(isPressure ? eleHostPressure : eleHostTemperature).Child).plotter.CreateScreenshot();
            return bmpCharTemp;
        }

        /// <summary>
        /// Loads the record's pressure rows into the grid and draws the charts; an empty id leaves
        /// the grid unbound and the charts empty.
        /// </summary>
        private void ViewMeasureData(string recordID)
        {
            if (string.IsNullOrEmpty(recordID))
            {
                return;
            }
            LogIIPressureDataTable pressureData = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
            if (pressureData != null)
            {
                if (pressureData.Rows.Count>0)
                {
                    // Renumbers only when the first MeasureID is present and not 1: IDs 57, 58, 59
                    // become 1, 2, 3, while a table that already starts at 1 is left as stored.
                    if (!pressureData[0].IsMeasureIDNull())
                    {
                        if (pressureData[0].MeasureID!=1)
                        {
                            for (int i = 0; i < pressureData.Count; i++)
                            {
                                pressureData[i].MeasureID = i + 1;
                            }
                        }
                    }
                }
            }
            this.dgvMeasureData.DataSource = pressureData;
            if (dgvMeasureData.Columns.Count > 0)
            {
                // "G" shows the general date and time pattern of the current culture, short date
                // plus long time.
                dgvMeasureData.Columns["CollectTime"].DefaultCellStyle.Format = "G";
                for (int i = 0; i < dgvMeasureData.ColumnCount; i++)
                {
                    // Any column the bound table adds beyond viewColumns is hidden.
                    if (!viewColumns.Contains(dgvMeasureData.Columns[i].Name))
                    {
                        dgvMeasureData.Columns[i].Visible = false;
                    }
                }
            }

            LogIIPressureDataTable data = dgvMeasureData.DataSource as
   LogIIPressureDataTable;
            if (data != null && data.Count > 0)
            {
                try
                {
                    // NaN means no value yet, so the first parsed point sets both limits:
                    // pressures 5.2, 3.1 and 7.0 end with yMax 7.0 and yMin 3.1.
                    double yMax = double.NaN;
                    double yMin = double.NaN;
                    double yMaxTemperature = double.NaN;
                    double yMinTemperature = double.NaN;
                    List<TimeAxisLineChartPoint> listPoints = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> listTemperaturePoints = new List<TimeAxisLineChartPoint>();

                    try
                    {
                        // Alarm errors are logged and skipped here so the pressure and temperature
                        // lines are still drawn.
                        BrareLia.DataAccess.NewDSet.NewDataSet.AlarmDataTable dtAlarm = BrareLia.DataAccess.NewDSet.Alarm.Instance.GetDataByChannelInfoID(recordID);
                        if (dtAlarm != null && dtAlarm.Rows.Count > 0)
                        {
                            // The flag is stored as text and compared with "True", the exact
                            // output of true.ToString(), so the comparison is case-sensitive.
                            if (dtAlarm[0].IsUpValid.Equals(true.ToString()))
                            {
                                // The limit line spans the first and last rows: rows at 10:00 and
                                // 10:30 give an end point with TimeLong of 30 minutes.
                                DateTime start = data[0].CollectTime;
                                DateTime end = data[data.Count - 1].CollectTime;

                                TimeAxisLineChartPoint startPoint = new TimeAxisLineChartPoint();
                                startPoint.TimeAt = start;
                                startPoint.TimeLong = new TimeSpan(0, 0, 0); ;
                                startPoint.YValue = dtAlarm[0].AlarmUp;
                                TimeAxisLineChartPoint endPoint = new TimeAxisLineChartPoint();
                                endPoint.TimeAt = end;
                                endPoint.TimeLong = end - start;
                                endPoint.YValue = dtAlarm[0].AlarmUp;

                                GaintChartAlarmUpPSource.Collection.Add(startPoint);
                                GaintChartAlarmUpPSource.Collection.Add(endPoint);

                                ((ChartView)eleHostPressure.Child).
                                    AddLineGraph(GaintChartAlarmUpPSource, UcMeterBase.AlarmLineUpColorMainForm,
                                    UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                            }
                            // The low alarm is drawn the same way as the high one, at AlarmDown.
                            if (dtAlarm[0].IsDownValid.Equals(true.ToString()))
                            {
                                DateTime start = data[0].CollectTime;
                                DateTime end = data[data.Count - 1].CollectTime;

                                TimeAxisLineChartPoint startPoint = new TimeAxisLineChartPoint();
                                startPoint.TimeAt = start;
                                startPoint.TimeLong = new TimeSpan(0, 0, 0);
                                startPoint.YValue = dtAlarm[0].AlarmDown;
                                TimeAxisLineChartPoint endPoint = new TimeAxisLineChartPoint();
                                endPoint.TimeAt = end;
                                endPoint.TimeLong = end - start;
                                endPoint.YValue = dtAlarm[0].AlarmDown;

                                GaintChartAlarmDownPSource.Collection.Add(startPoint);
                                GaintChartAlarmDownPSource.Collection.Add(endPoint);

                                ((ChartView)eleHostPressure.Child).
                                    AddLineGraph(GaintChartAlarmDownPSource, UcMeterBase.AlarmLineDownColorMainForm,
                                    UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }

                    if (data.Count > 0)
                    {
                        // Every point's TimeLong is its offset from the first row, so a row at
                        // 08:00:05 after a first row at 08:00:00 gets 5 seconds.
                        DateTime firstCollectTime = data[0].CollectTime;
                        for (int i = 0; i < data.Count; i++)
                        {
                            // If the pressure text fails to parse, the row is dropped from both
                            // lists; if only the temperature fails, the pressure point is already
                            // added and just the temperature point is missing.
                            try
                            {
                                TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
                                point.TimeAt = data[i].CollectTime;
                                point.TimeLong = data[i].CollectTime - firstCollectTime;
                                // double.Parse uses the current culture, so the decimal separator
                                // in the stored text must match it.
                                point.YValue = double.Parse(data[i].Pressure);
                                listPoints.Add(point);


                                TimeAxisLineChartPoint point2 = new TimeAxisLineChartPoint();
                                point2.TimeAt = data[i].CollectTime;
                                point2.TimeLong = data[i].CollectTime - firstCollectTime;
                                point2.YValue = double.Parse(data[i].Temperature);
                                listTemperaturePoints.Add(point2);

                                if (double.IsNaN(yMax) || yMax < point.YValue)
                                {
                                    yMax = point.YValue;
                                }
                                if (double.IsNaN(yMin) || yMin > point.YValue)
                                {
                                    yMin = point.YValue;
                                }
                                if (double.IsNaN(yMaxTemperature) || yMaxTemperature < point2.YValue)
                                {
                                    yMaxTemperature = point2.YValue;
                                }
                                if (double.IsNaN(yMinTemperature) || yMinTemperature > point2.YValue)
                                {
                                    yMinTemperature = point2.YValue;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // The record row supplies the line colors; the first row is read directly.
                    LogIIRecordDataTable record = DataAccess.LogIIRecord.Instance.GetLogIIRecords(recordID);

                    if (!string.IsNullOrEmpty(record[0].PressureColor))
                    {
                        // FromHtml accepts strings such as "#FF0000" or a color name.
                        PressureColor = ColorTranslator.FromHtml(record[0].PressureColor);
                    }
                 
                    // A fresh source is used on each load; clearing before AppendMany leaves only
                    // the points built here.
                    sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
                    ((ChartView)eleHostPressure.Child).
                        AddLineGraph(sourcePressure, System.Windows.Media.Color.FromArgb(PressureColor.A, PressureColor.R, PressureColor.G, PressureColor.B), 2, LangService.Resources["ChartView_Pressure"]);
                    sourcePressure.Collection.Clear();
                    sourcePressure.AppendMany(listPoints);
                    (eleHostPressure.Child as ChartView).FitToView();
                    (eleHostPressure.Child as ChartView).LeftTitleText = data[0].Unit;
                    if (IsShowTemprature)
                    {
                        // Blue is the default when the record gives no temperature color.
                        System.Drawing.Color temperatureColor = string.IsNullOrEmpty(record[0].TemperatureColor) ? System.Drawing.Color.Blue : ColorTranslator.FromHtml(record[0].TemperatureColor);
                        ObservableDataSource<TimeAxisLineChartPoint> sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();
                        ((ChartView)eleHostTemperature.Child).AddLineGraph(sourceTemperature, System.Windows.Media.Color.FromArgb(temperatureColor.A, temperatureColor.R, temperatureColor.G, temperatureColor.B), 2, LangService.Resources["ChartView_Temperature"]);
                        sourceTemperature.AppendMany(listTemperaturePoints);
                        (eleHostTemperature.Child as ChartView).FitToView();
                    }

                }
                catch (Exception ex)
                {
                    LogWrapper.Exception( ex);
                }
            }
        }

        /// <summary>
        /// Users cannot add rows, so the row count equals the bound records: 0 and 1 get their own
        /// texts, and 25 gives "25" followed by the plural text.
        /// </summary>
        private void ShowRecordCount()
        {
            int recordCount = dgvMeasureData.Rows.Count;

            if (recordCount == 0)
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount0"];
            else if (recordCount == 1)
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount1"];
            else
                this.tsslTotalRecord.Text = string.Format("{0}{1}", recordCount, LangService.Resources["ShowRecordCountN"]);
        }

        /// <summary>
        /// Dialog export: choose a file, make sure a certificate number exists, fill a template
        /// copy with the rows, header and chart images, then optionally convert to PDF and offer to
        /// open the result.
        /// </summary>
        public void Export()
        {
            try
            {
                IsChoosePDFExport = frmDataManager.IsChoosePDF;
                if (IsChoosePDFExport)
                {
                    // Returns without a message when the PDF conversion is not ready.
                    if (!ExportHelper.IsReadyToTurnPDF())
                    {
                        return;
                    }
                }

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // Falls back to the application's documents folder when no default directory is
                // set.
                string path = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(path))
                {
                    path = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                saveFileDialog.InitialDirectory = path;
                string filter = string.Empty;
                string xlsFilter = "Excel Files(*.xls)|*.xls";
                string pdfFilter = "PDF File(*.PDF)|*.PDF";
                // The first filter pair is the one preselected in the dialog, so this only decides
                // which type is offered first.
                if (!IsChoosePDFExport)
                {
                    filter = xlsFilter + "|" + pdfFilter;
                }
                else
                {
                    filter = pdfFilter + "|" + xlsFilter;
                }
                saveFileDialog.Filter = filter;
                saveFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                saveFileDialog.FileName = RecordName;
                if (string.IsNullOrEmpty(RecordName))
                {
                    saveFileDialog.FileName = SN;
                }
                else
                {
                    saveFileDialog.FileName = SN + "_" + RecordName;
                }

                // Cancelling returns before any certificate number is assigned or any file is
                // written.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The counter is increased and saved only after the database update succeeds,
                    // so a failed update leaves the same number for the next export.
                    if (string.IsNullOrEmpty(this.RecordNumber))
                    {
                        CertificateNumber certNumber = new CertificateNumber();
                        certNumber.LoadSetting();
                        this.RecordNumber = certNumber.ToString();
                        bool isSuccess = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(this.RecordID, this.RecordNumber);
                        if (isSuccess)
                        {
                            certNumber.CertNumber++;
                            certNumber.Save();
                        }
                    }
                    try
                    {
                        // The PDF is always produced by first writing an .xls in the temp folder and
                        // converting it afterwards. The ".PDF" extension is matched in any letter
                        // case.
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
                    { }
                    _ExportFile = saveFileDialog.FileName;
                }
                else
                {
                    return;
                }
                // The rows are loaded again by RecordID for the workbook rather than read from the
                // grid.
                LogIIPressureDataTable dataSource = DataAccess.LogIIPressure.Instance.GetDataByRecordID(this.RecordID);
                DataTable headSource = null;
                // The caller must put the header DataTable in Tag; cell [12][1] is where this
                // export keeps the record number.
                if (this.Tag != null)
                    headSource = (DataTable)this.Tag;

                if (headSource.Rows[12][1].ToString() != RecordNumber)
                {
                    headSource.Rows[12][1] = RecordNumber;
                }

                // Template file chosen by language and the template style setting.
                string tempFileName = SetTemplatePath(IsShowTemprature);
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // For a PDF the workbook is written to a temporary .xls; otherwise straight to
                    // the chosen file, which the copy overwrites if it exists.
                    string fileName = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : ExportFile;
                    File.Copy(tempFileName, fileName, true);
                    // File.Copy keeps the template's attributes, so a read-only flag is cleared
                    // before the workbook is written.
                    Utilities.RemoveFileReadOnly(fileName);

                    int count = 0;
                    // The string argument and the empty last argument are passed through
                    // unchanged; count is passed by reference.
                    ExportHelper.DataTable211ExcelbookNPOI(dataSource, headSource, viewColumns.ToArray(), fileName, "ADT681,ADT672", IsShowTemprature, ref count,"");
                    string tableName = "Chart";

                    // With temperature shown, the sheet gets both chart images; otherwise only the
                    // pressure image.
                    if (IsShowTemprature)
                    {
                        ExportHelper.ExportExcel(fileName, tableName, GetChartSnapshot(true), GetChartSnapshot(false), true);
                    }
                    else
                    {
                        ExportHelper.ExportExcel(fileName, tableName, GetChartSnapshot(true), true);
                    }

                    string excelFilePath = fileName;
                    if (IsChoosePDFExport)
                    {
                        string pdfPath = saveFileDialog.FileName;
                        // Every ".xls" in the path is replaced with ".PDF", so C:\out\A1_Test.xls
                        // becomes C:\out\A1_Test.PDF.
                        fileName = pdfPath.Replace(".xls", ".PDF");
                        // On success the temporary workbook is deleted and a failed delete is
                        // ignored; on failure the user is told and the method returns before the
                        // open prompt.
                        if (ExportHelper.XLSConvertToPDF(excelFilePath, fileName))
                        {
                            if (File.Exists(excelFilePath))
                            {
                                try
                                {
                                    File.Delete(excelFilePath);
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

                    // No is the default button; Yes opens the final file, .PDF or .xls, with its
                    // associated program.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"],
                        LangService.Resources["Info"],
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(fileName);
                    }
                }
                catch (Exception ex)
                {
                    // Failures while writing show the localized failure text, while errors before
                    // this block show the exception's own message.
                    LogWrapper.Exception( ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    // Runs on every exit from the block, including the early returns, so the
                    // cursor is always restored.
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception( ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Export to a path given by the caller: no dialog, no PDF readiness check and no template
        /// copy, so a workbook must already exist at the .xls form of the path.
        /// </summary>
        public void Export(string fileName, ref List<string> imagePath)
        {
            try
            {

                // Same certificate number step as the dialog export, and likewise saved only after
                // a successful update.
                if (string.IsNullOrEmpty(this.RecordNumber))
                {
                    CertificateNumber certNumber = new CertificateNumber();
                    certNumber.LoadSetting();
                    this.RecordNumber = certNumber.ToString();
                    bool isSuccess = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(this.RecordID, this.RecordNumber);
                    if (isSuccess)
                    {
                        certNumber.CertNumber++;
                        certNumber.Save();
                    }
                }
                try
                {
                    // Same .PDF to .xls switch as the dialog export, in any letter case. Here the
                    // target file is not copied from a template first, so the caller must already
                    // have placed a workbook at this path.
                    if (Path.GetExtension(fileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                    {
                        IsChoosePDFExport = true;
                        fileName = Path.ChangeExtension(fileName, ".xls");
                    }
                    else
                    {
                        IsChoosePDFExport = false;
                    }
                }
                catch
                { }
                _ExportFile = fileName;
                
                // Rows come from the database again, and Tag must again hold the header DataTable.
                LogIIPressureDataTable dataSource = DataAccess.LogIIPressure.Instance.GetDataByRecordID(this.RecordID);
                DataTable headSource = null;
                if (this.Tag != null)
                    headSource = (DataTable)this.Tag;

                if (headSource.Rows[12][1].ToString() != RecordNumber)
                {
                    headSource.Rows[12][1] = RecordNumber;
                }

                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // ExportFile was just set to this path, so the value does not change here.
                    fileName = ExportFile;
                    
                    Utilities.RemoveFileReadOnly(fileName);

                    int count = 0;
                    ExportHelper.DataTable211ExcelbookNPOI(dataSource, headSource, viewColumns.ToArray(), fileName, "ADT681,ADT672", IsShowTemprature, ref count,"");
                    string tableName = "Chart";

                    if (IsShowTemprature)
                    {
                        // imagePath is passed by reference only in the two-chart branch; the
                        // pressure-only branch does not touch it.
                        ExportHelper.ExportExcel(fileName, tableName, GetChartSnapshot(true), GetChartSnapshot(false), ref imagePath,false);
                    }
                    else
                    {
                        ExportHelper.ExportExcel(fileName, tableName, GetChartSnapshot(true), false);
                    }

                    string excelFilePath = fileName;
                    if (IsChoosePDFExport)
                    {
                        string pdfPath = fileName;
                        // As in the dialog export, ".xls" is turned into ".PDF" to get the
                        // converted file's path.
                        fileName = pdfPath.Replace(".xls", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(excelFilePath, fileName))
                        {
                            if (File.Exists(excelFilePath))
                            {
                                try
                                {
                                    File.Delete(excelFilePath);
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

                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"],
                        LangService.Resources["Info"],
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(fileName);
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
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Builds Templates\Template_{language}_761A.xls under the startup folder, so "de-DE" gives
        /// Template_de-DE_761A.xls; the custom style uses the same name in the custom template
        /// folder.
        /// </summary>
        private string SetTemplatePath(bool isShowT)
        {
            string tempFileName = string.Empty;
            // en-US is set first and replaced whenever the current language is anything else.
            tempFileName = Application.StartupPath + "\\Templates\\Template_en-US_761A.xls";
            if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
            {
                tempFileName = Application.StartupPath + string.Format("\\Templates\\Template_{0}_761A.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
            }

            //1、自定义模板名后面拼接当前语言版本名称，交付时的模板命名
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                // The custom copy is taken from the standard template only when absent and without
                // overwrite, so edits made to an existing custom template are kept.
                tempFileName = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_761A.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                if (!File.Exists(tempFileName))
                {
                    File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_761A.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), tempFileName);
                }
            }
            return tempFileName;
        }
    }
}
