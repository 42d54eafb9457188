/*
 * Shows the pressure and temperature samples of one record as a read-only grid and as charts, and
 * exports them to an Excel workbook or a PDF. The constructor reads the samples, fills the grid,
 * draws the charts in two WPF ElementHost views and docks them in panel2. The temperature chart
 * and column are left out for the 760 model, or when the first sample holds a non-numeric
 * temperature containing "-". The export reads the samples again, converts the temperatures to the
 * display unit, copies a language-specific template and fills it with the samples, the record
 * attributes in Tag and chart screenshots. For PDF output the workbook is converted and then
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.IO;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.Charts;
using System.Windows.Media;
using Selbera.DynamicDataDisplay.Controls.Points;
using System.Data.OleDb;
using System.Diagnostics;
using BrareLia.Base;

namespace BrareLia.Forms
{
    public partial class frmSingleData : Form
    {
        /// <summary>
        /// recordID selects the samples and the alarm rows; currentTemperatureUnit ("℃", "℉" or
        /// "K") drives both display and export conversion; isModel760 hides temperature.
        /// </summary>
        public frmSingleData(string recordID, string currentTemperatureUnit, bool isModel760)
        {
            // Sets the shared global flag for as long as this form is open; frmData_FormClosing
            // sets it back to false.
            GlobalParameters.IsNeedFhowAllDate = true;
            InitializeComponent();

            // Must run after InitializeComponent, because it reads panel2.Height and binds
            // dgvMeasureData.
            InitializeForm(recordID, currentTemperatureUnit, isModel760);
        }

        #region 属性
        /// <summary>
        /// Hosts a ChartView; it is created in InitializeForm and disposed and set to null on
        /// closing, so GetChartSnapshot only works while the form is open.
        /// </summary>
        public ElementHost eleHostPressure { get; set; }
        public ElementHost eleHostTemperature { get; set; }
        /// <summary>
        /// Default line colours; ViewMeasureData replaces them with the record's stored HTML
        /// colours when those are not empty.
        /// </summary>
        public System.Drawing.Color PressureColor = System.Drawing.Color.Red;
        public System.Drawing.Color TemperatureColor = System.Drawing.Color.Blue;
        /// <summary>
        /// Set from frmDataManager.IsChoosePDF at the start of an interactive export, then
        /// overwritten by the chosen file name's extension.
        /// </summary>
        public bool IsChoosePDFExport { get; set; }
        /// <summary>
        /// When false, the temperature chart is disposed, the grid column is hidden, and the
        /// "_WithoutT" template with a single chart snapshot is used.
        /// </summary>
        public bool IsShowTemprature { get; set; }
        public bool IsModel760 { get; set; }

        /// <summary>
        /// Names both the grid columns kept visible after binding and the columns written to the
        /// workbook, so a column added here shows in both places.
        /// </summary>
        private List<string> viewColumns = new List<string>() { "MeasureID", "CollectTime", "Pressure", "Unit", "Temperature"};
        private string temperatureUnit = string.Empty;

        //记录编号
        private string RecordID = string.Empty;
        //证书编号
        private string _RecordNumber = string.Empty;
        /// <summary>
        /// Certificate number; while it is empty, each export draws a new number from
        /// CertificateNumber and stores it on the record.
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
        private string _RecordName = string.Empty;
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
        /// 设备的SN号
        /// </summary>
        public string SN { get; set; }
        private System.Timers.Timer timer = new System.Timers.Timer();
        private string _ExportFile = "";
        /// <summary>
        /// Set only by the Export methods; it holds the .xls name even when the final output is a
        /// PDF.
        /// </summary>
        public string ExportFile
        {
            get { return _ExportFile; }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitializeForm(string recordID, string currentTemperatureUnit, bool isModel760)
        {
            // Both charts are created up front, even when temperature will be hidden, so that
            // later code can assume non-null hosts until closing.
            eleHostPressure = new ElementHost();
            eleHostTemperature = new ElementHost();
            eleHostPressure.Child = new ChartView(false);
            eleHostTemperature.Child = new ChartView(false);

            eleHostTemperature.Dock = DockStyle.Bottom;
            eleHostPressure.Dock = DockStyle.Fill;
            // The pressure host is docked Fill, so it takes whatever space is left; the
            // temperature host keeps its third, e.g. a 300 px panel gives a 100 px temperature
            // chart.
            eleHostPressure.Height = panel2.Height * 2 / 3;
            eleHostTemperature.Height = panel2.Height / 3;

            this.RecordID = recordID;
            this.temperatureUnit = currentTemperatureUnit;
            // The 760 model never shows temperature; for other models the data check below can
            // still turn it off.
            if (isModel760)
            {
                this.IsShowTemprature = false;
            }
            else
            {
                this.IsShowTemprature = true;
            }

            // This read only serves the visibility check; ViewMeasureData reads the samples again
            // for display.
            BrareLiaDataSet.LogIIPressureDataTable logIIPressure = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
            double temp;
            // Temperature is hidden when the first sample does not parse and contains "-". Only
            // the first row is checked. An empty table skips the check.
            if (logIIPressure.Count > 0 && !double.TryParse(logIIPressure[0].Temperature, out temp) && logIIPressure[0].Temperature.Contains("-"))
            {
                this.IsShowTemprature = false;
            }


            // These must exist before ViewMeasureData, which adds the alarm line points to them.
            GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
            GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();

           
            (this.eleHostPressure.Child as ChartView).HeaderText = LangService.Resources["ChartView_ChartHeader"];
            (this.eleHostPressure.Child as ChartView).plotter.IsBottomTitleVisible = false;
            // Runs after RecordID, temperatureUnit and IsShowTemprature are set, because it reads
            // all three.
            ViewMeasureData(this.RecordID);
            // Counts the grid rows, so it has to come after ViewMeasureData has bound the grid.
            ShowRecordCount();
            if (this.eleHostPressure != null && this.eleHostTemperature != null)
            {
                // Fill control is added first and the bottom-docked ones after, so the layout
                // places the temperature chart at the bottom, the splitter above it, and the
                // pressure chart in the remaining space.
                Splitter split = new Splitter();
                split.Dock = DockStyle.Bottom;
                this.panel2.Controls.Add(this.eleHostPressure);
                this.panel2.Controls.Add(split);

                // When temperature is hidden, its host is never added; ViewMeasureData has already
                // disposed it in that case.
                if (this.IsShowTemprature)
                {
                    this.panel2.Controls.Add(this.eleHostTemperature);
                }
            }
        }

        /// <summary>
        /// 加载
        /// </summary>
        void frmData_Load(object sender, System.EventArgs e)
        {
            
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void frmData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pairs with the constructor, which set this flag to true.
            GlobalParameters.IsNeedFhowAllDate = false;

            // Releases the WPF hosts and the grid and sets them to null, so no chart or export
            // code can use this form after it closes.
            if (this.eleHostPressure != null)
            {
                this.eleHostPressure.Dispose();
                this.eleHostPressure = null;
            }
            if (this.eleHostTemperature != null)
            {
                this.eleHostTemperature.Dispose();
                this.eleHostTemperature = null;
            }
            // Detaches the bound table before disposing the grid.
            this.dgvMeasureData.DataSource = null;      //关闭窗体时，注销数据源
            this.dgvMeasureData.Dispose();//清除控件
            this.dgvMeasureData = null;
            this.sourcePressure = null;
            this.sourceTemperature = null;
        }

        /// <summary>
        /// 导出为EXCEL
        /// </summary>
        private void tbExport_Click(object sender, EventArgs e)
        {    
            try
            {
                // The worker thread only marshals back: Export runs on the UI thread through
                // Invoke, because it shows dialogs and touches controls and charts.
                System.Threading.Thread threadExport = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(
                (param) =>
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        Export(param);
                    }));
                }));
                threadExport.Name = "threadExport";
                threadExport.IsBackground = true;
                // Start is called with no argument, so Export receives null as param.
                threadExport.Start();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void tbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 导出到excel
        /// </summary>
        public void Export(object param)
        {
            try
            {
                // The data manager's preference decides which file type the dialog lists first and
                // whether the PDF readiness check runs.
                IsChoosePDFExport = frmDataManager.IsChoosePDF;
                if (IsChoosePDFExport)
                {
                    // When PDF is preferred but ExportHelper reports it is not ready, the export
                    // stops before any dialog is shown.
                    if (!BrareLia.BizLogic.ExportHelper.IsReadyToTurnPDF())
                    {
                        return;
                    }
                }

                System.Windows.Forms.SaveFileDialog sfd = new SaveFileDialog();
                // A DefaultDirectory setting that is missing or empty falls back to the program's
                // folder under My Documents.
                string defaultPath = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(defaultPath))
                {
                    defaultPath = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                sfd.InitialDirectory = defaultPath;
                string strFilter = string.Empty;
                string fileExcelFilter = "Excel Files(*.xls)|*.xls";
                string filePDFFilter = "PDF File(*.PDF)|*.PDF";

                // The first filter entry is the one the dialog selects by default, so the
                // preferred type goes first.
                if (!IsChoosePDFExport)
                {
                    strFilter = fileExcelFilter + "|" + filePDFFilter;
                }
                else
                {
                    strFilter = filePDFFilter + "|" + fileExcelFilter;
                }

                sfd.Filter = strFilter;
                sfd.Title = LangService.Resources["DataManager_ExportFile"];
                sfd.FileName = this.RecordName;//文件名
                // The proposed name is the SN alone, or SN_RecordName when a record name exists,
                // e.g. "A1_Test".
                if (string.IsNullOrEmpty(this.RecordName))
                {
                    sfd.FileName = this.SN;
                }
                else
                {
                    sfd.FileName = this.SN + "_" + this.RecordName;
                }

                // Cancelling returns before any number is assigned or any file is written.
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // A number is drawn only once per form: after the first export, RecordNumber
                    // is no longer empty.
                    if (string.IsNullOrEmpty(this.RecordNumber))
                    {
                        //获得证书编号
                        BrareLia.Base.CertificateNumber certNumber = new BrareLia.Base.CertificateNumber();
                        certNumber.LoadSetting();
                        this.RecordNumber = certNumber.ToString();
                        // The counter is advanced and saved only when storing the number on the
                        // record succeeded, so a failed update does not use up a number.
                        bool numberStored = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(this.RecordID, this.RecordNumber);
                        if (numberStored)
                        {
                            certNumber.CertNumber++;
                            certNumber.Save();
                        }
                    }

                    //选择界面导出
                    try
                    {
                        // The chosen file type is decided by the name, not by the filter index.
                        // A ".PDF" in the name, or a ".pdf" ending in any case, matches, and the name
                        // is rewritten to ".xls" so that the workbook is built first and converted afterwards.
                        if (sfd.FileName.Contains(".PDF") || sfd.FileName.EndsWith(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            IsChoosePDFExport = true;
                            //转换为文件名为.XLS的文件
                            sfd.FileName = Path.ChangeExtension(sfd.FileName.Replace(".PDF", ".xls"), ".xls");
                        }
                        else
                        {
                            IsChoosePDFExport = false;
                        }
                    }
                    catch
                    {
                    }

                    // For PDF this is the rewritten .xls name; the PDF path is derived from the
                    // dialog name again further down.
                    _ExportFile = sfd.FileName;
                }
                else
                {
                    return;
                }

                // A fresh read of the stored samples, so the conversion below starts from the
                // stored values and not from the grid's already converted text.
                BrareLiaDataSet.LogIIPressureDataTable dt = DataAccess.LogIIPressure.Instance.GetDataByRecordID(this.RecordID);
                double temp = 0;
                for (int i = 0; i < dt.Count; i++)
                {
                    // Only values the converter accepts are rewritten; "℃" and unknown units leave
                    // the stored text unchanged.
                    if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(dt[i].Temperature, out temp))
                    {
                        switch (temperatureUnit)
                        {
                            case "℃":
                                break;
                            case "℉":
                                // e.g. a stored 25 becomes "77.0" in ℉, and 26.85 becomes "300.0"
                                // in K.
                                dt[i].Temperature = (temp * 9.0 / 5.0 + 32).ToString("F1");
                                break;
                            case "K":
                                dt[i].Temperature = (temp + 273.15).ToString("F1");
                                break;
                            default:
                                break;
                        }
                    }
                }
                //获取一些记录属型
                System.Data.DataTable RecordDT = null;
                
                    // Callers must put a DataTable of record attributes in Tag before exporting.
                    if (this.Tag!=null) RecordDT = (System.Data.DataTable)this.Tag;


                // Keeps the cell at row 12, column 1 equal to RecordNumber, so a number drawn
                // during this export reaches the workbook.
                if (RecordDT.Rows[12][1].ToString() != this.RecordNumber)
                {
                    RecordDT.Rows[12][1] = this.RecordNumber;
                }



                // The template follows the temperature visibility, so it matches the single- or
                // two-chart output below.
                string filePath = SetTemplatePath(this.IsShowTemprature);
                

                try
                {
                    Cursor = Cursors.WaitCursor;
                    // For PDF, the workbook is built at a temporary path and the user only
                    // receives the converted file.
                    string xlsFileName = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : this.ExportFile;
                    // The template overwrites any existing file of that name; File.Copy keeps the
                    // source's attributes, which is why RemoveFileReadOnly is called before the
                    // file is filled in.
                    System.IO.File.Copy(filePath, xlsFileName, true);
                    Base.Utilities.RemoveFileReadOnly(xlsFileName);

                    int idx_redo = 0;
                    // Writes the converted samples, limited to viewColumns, and the record
                    // attributes into the copied template; the SN is passed through.
                    ExportHelper.DataTable211ExcelbookNPOI(dt, RecordDT, viewColumns.ToArray(),
                        xlsFileName, "ADT681,ADT672", this.IsShowTemprature, ref idx_redo, SN);
                                        
                    string chartSheetName = "Chart";
                    // The temperature snapshot is taken only in this branch, which is the only
                    // case in which the temperature host has not been disposed.
                    if (this.IsShowTemprature)
                    {
                        ExportHelper.ExportExcel(xlsFileName, chartSheetName, GetChartSnapshot(true), GetChartSnapshot(false), false);
                    }
                    else
                    {
                        ExportHelper.ExportExcel(xlsFileName, chartSheetName, GetChartSnapshot(true), false);
                    }
                    // Holds the file opened at the end: the workbook, or the PDF once converted.
                    string pathFile = xlsFileName;
                    #region 导出为.PDF
                    if (IsChoosePDFExport)
                    {
                        string strPDFFileName = sfd.FileName;
                        // e.g. a dialog name of "A1_Test.xls" gives "A1_Test.PDF".
                        pathFile = strPDFFileName.Replace(".xls", ".PDF");
                        // The temporary workbook is deleted only after a successful conversion; a
                        // failed delete is ignored.
                        if (ExportHelper.XLSConvertToPDF(xlsFileName, pathFile))
                        {
                            if (File.Exists(xlsFileName))
                            {
                                try
                                {
                                    File.Delete(xlsFileName);
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            // On conversion failure the user is told and the temporary workbook
                            // stays on disk.
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"],
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }
                    #endregion
                    // The default button is No; Yes opens the produced file with its associated
                    // program.
                    DialogResult result = MessageBox.Show((LangService.Resources["DataManager_ExportSuccessAndOpen"]), LangService.Resources["Info"],
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(pathFile);
                    }

                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"],
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    // Runs on every path out of the inner try, including the early returns, so the
                    // wait cursor never stays on.
                    Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the file work, such as the dialog or the database
                // calls, and shows the raw message.
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }


        /// <summary>
        /// Variant with no dialog and no message boxes: the caller supplies the target name,
        /// failures are only logged, and imagePath receives what ExportExcel adds when both charts
        /// are exported.
        /// </summary>
        public void Export(string fileName, ref List<string> imagePath)
        {
            #region
            try
            {
                // Same certificate number rule as the interactive export: a number is drawn once
                // and the counter advances only when storing it succeeded.
                if (string.IsNullOrEmpty(this.RecordNumber))
                {
                    //获得证书编号
                    BrareLia.Base.CertificateNumber certNumber = new BrareLia.Base.CertificateNumber();
                    certNumber.LoadSetting();
                    this.RecordNumber = certNumber.ToString();
                    bool numberStored = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(this.RecordID, this.RecordNumber);
                    if (numberStored)
                    {
                        certNumber.CertNumber++;
                        certNumber.Save();
                    }
                }
                //选择界面导出
                try
                {
                    // Only an upper-case ".PDF" in the name selects PDF here; a name such as
                    // "r.pdf" is written as a workbook under that name.
                    if (fileName.Contains(".PDF"))
                    {
                        IsChoosePDFExport = true;
                        //转换为文件名为.XLS的文件
                        fileName = fileName.Replace(".PDF", ".xls");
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

                // ExportFile holds the .xls name; the final PDF name is derived from it below.
                _ExportFile = fileName;

                BrareLiaDataSet.LogIIPressureDataTable dt = DataAccess.LogIIPressure.Instance.GetDataByRecordID(this.RecordID);
                double temp = 0;
                for (int i = 0; i < dt.Count; i++)
                {
                    if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(dt[i].Temperature, out temp))
                    {
                        switch (temperatureUnit)
                        {
                            case "℃":
                                break;
                            case "℉":
                                dt[i].Temperature = (temp * 9.0 / 5.0 + 32).ToString("F1");
                                break;
                            case "K":
                                dt[i].Temperature = (temp + 273.15).ToString("F1");
                                break;
                            default:
                                break;
                        }
                    }
                }
                //获取一些记录属型
                System.Data.DataTable RecordDT = null;
                if (this.Tag != null)
                {
                    RecordDT = (System.Data.DataTable)this.Tag;
                }

                if (RecordDT.Rows[12][1].ToString() != this.RecordNumber)
                {
                    RecordDT.Rows[12][1] = this.RecordNumber;
                }

                string filePath = SetTemplatePath(this.IsShowTemprature);


                try
                {
                    Cursor = Cursors.WaitCursor;
                    // Unlike the interactive export, the workbook is built at the caller's name
                    // itself and not at a temporary path.
                    fileName = this.ExportFile;
                    System.IO.File.Copy(filePath, fileName, true);
                    Base.Utilities.RemoveFileReadOnly(fileName);
                    int idx_redo = 0;
                    // An empty string is passed where the interactive export passes SN.
                    ExportHelper.DataTable211ExcelbookNPOI(dt, RecordDT, viewColumns.ToArray(), fileName, "ADT681,ADT672", this.IsShowTemprature, ref idx_redo, "");
                    string chartSheetName = "Chart";
                    if (this.IsShowTemprature)
                    {
                        // Only the two-chart call receives imagePath, so with temperature hidden
                        // the list is left as it was.
                        ExportHelper.ExportExcel(fileName, chartSheetName, GetChartSnapshot(true), GetChartSnapshot(false), ref imagePath, false);
                    }
                    else
                    {
                        ExportHelper.ExportExcel(fileName, chartSheetName, GetChartSnapshot(true), false);
                    }
                    string pathFile = fileName;
                    #region 导出为.PDF
                    if (IsChoosePDFExport)
                    {
                        string strPDFFileName = fileName;
                        // e.g. "out.PDF" was rewritten to "out.xls" above and becomes "out.PDF"
                        // again here, and "out.xls" is deleted after conversion.
                        pathFile = strPDFFileName.Replace(".xls", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(fileName, pathFile))
                        {
                            if (File.Exists(fileName))
                            {
                                try
                                {
                                    File.Delete(fileName);
                                }
                                catch (Exception ex)
                                {
                                    LogWrapper.Exception(ex);
                                }
                            }
                        }
                        else
                        {
                            // A conversion failure is only logged; the workbook stays and
                            // ExportFile still names it.
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return;
                }
                finally
                {
                    Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            #endregion
        }

        /// <summary>
        /// Picks the template for the current UI language, with "_WithoutT" appended when
        /// temperature is hidden, e.g. language "de-DE" without temperature gives
        /// Templates\Template_de-DE_WithoutT.xls.
        /// </summary>
        private string SetTemplatePath(bool isShowT)
        {
            if (isShowT)
            {
                string templatePath = string.Empty;
                templatePath = Application.StartupPath + @"\Templates\Template_en-US.xls";
                // Any language other than en-US is expected to have its own template in the
                // Templates folder.
                if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    templatePath = Application.StartupPath + string.Format(@"\Templates\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                }
                // With TemplateStyle set to "Custom" in the profile INI, the template is taken
                // from the custom certificate directory instead.
                if (Base.Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
                {
                    templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format(@"\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                    // The first use seeds the custom directory with a copy of the shipped
                    // template, which can then be edited there.
                    if (!File.Exists(templatePath))
                    {
                        File.Copy(Application.StartupPath + string.Format(@"\Templates\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), templatePath);
                    }
                }
                return templatePath;
            }
            else
            {
                string templatePath = string.Empty;
                // Same lookup as the branch above, for the template without temperature.
                templatePath = Application.StartupPath + @"\Templates\Template_en-US_WithoutT.xls";
                if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    templatePath = Application.StartupPath + string.Format(@"\Templates\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                }
                if (Base.Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
                {
                    templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format(@"\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                    if (!File.Exists(templatePath))
                    {
                        File.Copy(Application.StartupPath + string.Format(@"\Templates\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), templatePath);
                    }
                }
                return templatePath;
            }
        }

        /// <summary>
        /// 将图形转换为图片
        /// </summary>
        private BitmapSource GetChartSnapshot(bool isPressure)
        {
            // Takes the screenshot of the live WPF plotter, so the chart must still be hosted and
            // not disposed.
            BitmapSource bmp = isPressure ? (this.eleHostPressure.Child as ChartView).plotter.CreateScreenshot() : (this.eleHostTemperature.Child as ChartView).plotter.CreateScreenshot();
            return bmp;
        }

        /// <summary>
        /// 显示记录的测量数据及曲线
        /// </summary>
        private void ViewMeasureData(string recordID)
        {
            // An empty ID leaves the grid unbound and the charts empty.
            if (string.IsNullOrEmpty(recordID))
            {
                return;
            }
            BrareLiaDataSet.LogIIPressureDataTable dt = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first row is checked; if it is not 1, every row is renumbered by
                // position, e.g. 5, 6, 7 become 1, 2, 3. The change is made in memory only.
                if (!dt[0].IsMeasureIDNull() && dt[0].MeasureID != 1)//MeasureID份的不是从1开始的则重新排序
                {
                    for (int i = 0; i < dt.Count; i++)
                    {
                        dt[i].MeasureID = i + 1;
                    }
                }
            }

            // The header shows the unit the values are converted to below, e.g. "Temperature(℉)".
            this.dgvMeasureData.Columns["Temperature"].HeaderText = string.Format("{0}({1})", LangService.Resources["Temperature"], this.temperatureUnit);
            for (int row = 0; row < dt.Count; row++)
            {
                // Rewrites each temperature as display text in the chosen unit; the chart below
                // parses these converted strings.
                dt[row].Temperature = GetTempertature(dt[row].Temperature, this.temperatureUnit);
            }
            // Binding can add columns for the table's other fields; the loop further down hides
            // every column not named in viewColumns.
            this.dgvMeasureData.DataSource = dt;
            if (this.dgvMeasureData.Columns.Count > 0)
            {
                if (this.IsShowTemprature)
                {
                    // Moves the temperature column later in the display order when it is shown.
                    this.dgvMeasureData.Columns["Temperature"].DisplayIndex = 6;//显示3温度
                }
                else
                {
                    this.dgvMeasureData.Columns["Temperature"].Visible = false;
                }
                this.dgvMeasureData.Columns["CollectTime"].DefaultCellStyle.Format = "G";
                // Hides every column that is not in viewColumns, including those added by binding.
                for (int i = 0; i < this.dgvMeasureData.ColumnCount; i++)
                {
                    if (!viewColumns.Contains(this.dgvMeasureData.Columns[i].Name))
                    {
                        this.dgvMeasureData.Columns[i].Visible = false;
                    }
                }
            }



            //----------------------曲线显示代码------》》》--------------------------//

            BrareLiaDataSet.LogIIPressureDataTable data = this.dgvMeasureData.DataSource as BrareLiaDataSet.LogIIPressureDataTable;
            // The chart is drawn from the bound table, so it shows the renumbered rows and the
            // converted temperatures.
            if (data != null && data.Count > 0)
            {
                try
                {
                    double pressureMax = double.NaN;
                    double pressureMin = double.NaN;
                    double temperatureMax = double.NaN;
                    double temperatureMin = double.NaN;

                    List<TimeAxisLineChartPoint> lstP = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> lstT = new List<TimeAxisLineChartPoint>();

                    //有报警线
                    try
                    {
                        // The alarm rows are looked up by the same recordID; a failure here is
                        // logged and the data lines are still drawn.
                        BrareLia.DataAccess.NewDSet.NewDataSet.AlarmDataTable dtAlarm = DataAccess.NewDSet.Alarm.Instance.GetDataByChannelInfoID(recordID);
                        if (dtAlarm != null && dtAlarm.Rows.Count > 0)
                        {
                            // The valid flags are stored as text and compared with "True"; each
                            // enabled limit becomes a flat two-point line from the first to the
                            // last sample time.
                            if (dtAlarm[0].IsUpValid.Equals(true.ToString()))
                            {
                                // TimeLong is measured from the first sample, matching the data
                                // points, so the alarm line spans the same range as the curves.
                                DateTime from = data[0].CollectTime;
                                DateTime to = data[data.Count - 1].CollectTime;

                                TimeAxisLineChartPoint start = new TimeAxisLineChartPoint();
                                start.TimeAt = from;
                                start.TimeLong = new TimeSpan(0, 0, 0);
                                start.YValue = dtAlarm[0].AlarmUp;

                                TimeAxisLineChartPoint end = new TimeAxisLineChartPoint();
                                end.TimeAt = to;
                                end.TimeLong = (to - from);
                                end.YValue = dtAlarm[0].AlarmUp;

                                GaintChartAlarmUpPSource.Collection.Add(start);
                                GaintChartAlarmUpPSource.Collection.Add(end);

                                (this.eleHostPressure.Child as ChartView).AddLineGraph(GaintChartAlarmUpPSource, Module.UcMeterBase.AlarmLineUpColorMainForm, Module.UcMeterBase.LineWidthInMainForm, Module.UcMeterBase.AlarmLineUpInMainFormName);
                            }

                            if (dtAlarm[0].IsDownValid.Equals(true.ToString()))
                            {
                                DateTime from = data[0].CollectTime;
                                DateTime to = data[data.Count - 1].CollectTime;

                                TimeAxisLineChartPoint start = new TimeAxisLineChartPoint();
                                start.TimeAt = from;
                                start.TimeLong = new TimeSpan(0, 0, 0);
                                start.YValue = dtAlarm[0].AlarmDown;

                                TimeAxisLineChartPoint end = new TimeAxisLineChartPoint();
                                end.TimeAt = to;
                                end.TimeLong = (to - from);
                                end.YValue = dtAlarm[0].AlarmDown;

                                GaintChartAlarmDownPSource.Collection.Add(start);
                                GaintChartAlarmDownPSource.Collection.Add(end);

                                (this.eleHostPressure.Child as ChartView).AddLineGraph(GaintChartAlarmDownPSource, Module.UcMeterBase.AlarmLineDownColorMainForm, Module.UcMeterBase.LineWidthInMainForm, Module.UcMeterBase.AlarmLineDownInMainFormName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }

                    //正常添加数据
                    if (data.Count > 0)
                    {
                        DateTime startTime = data[0].CollectTime;
                        // Each point keeps both its absolute time and its offset from the first
                        // sample.
                        for (int i = 0; i < data.Count; i++)
                        {
                            // A row whose pressure or temperature does not parse is skipped
                            // without an error; if only the temperature fails, the pressure point
                            // has already been added.
                            try
                            {
                                TimeAxisLineChartPoint pointP = new TimeAxisLineChartPoint();
                                pointP.TimeAt = data[i].CollectTime;
                                pointP.TimeLong = (data[i].CollectTime - startTime);
                                pointP.YValue = double.Parse(data[i].Pressure);
                                lstP.Add(pointP);

                                TimeAxisLineChartPoint pointT = new TimeAxisLineChartPoint();
                                pointT.TimeAt = data[i].CollectTime;
                                pointT.TimeLong = (data[i].CollectTime - startTime);
                                pointT.YValue = double.Parse(data[i].Temperature);
                                lstT.Add(pointT);

                                if (double.IsNaN(pressureMax) || pressureMax < pointP.YValue)
                                {
                                    pressureMax = pointP.YValue;
                                }
                                if (double.IsNaN(pressureMin) || pressureMin > pointP.YValue)
                                {
                                    pressureMin = pointP.YValue;
                                }
                                if (double.IsNaN(temperatureMax) || temperatureMax < pointT.YValue)
                                {
                                    temperatureMax = pointT.YValue;
                                }
                                if (double.IsNaN(temperatureMin) || temperatureMin > pointT.YValue)
                                {
                                    temperatureMin = pointT.YValue;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Colours stored on the record override the Red and Blue defaults; an empty
                    // value keeps the default.
                    BrareLia.DataAccess.BrareLiaDataSet.LogIIRecordDataTable RecordInfo = DataAccess.LogIIRecord.Instance.GetLogIIRecords(recordID);
                    if (!string.IsNullOrEmpty(RecordInfo[0].PressureColor))
                    {
                        PressureColor = System.Drawing.ColorTranslator.FromHtml(RecordInfo[0].PressureColor);
                    }
                    if (!string.IsNullOrEmpty(RecordInfo[0].TemperatureColor))
                    {
                        TemperatureColor = System.Drawing.ColorTranslator.FromHtml(RecordInfo[0].TemperatureColor);
                    }
                    // When temperature is hidden, its host was never added to panel2 and is
                    // disposed here; the pressure chart fills the panel.
                    if (!this.IsShowTemprature)
                    {
                        eleHostTemperature.Dispose();
                        eleHostPressure.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();
                        (this.eleHostTemperature.Child as ChartView).AddLineGraph(sourceTemperature,
                            System.Windows.Media.Color.FromArgb(TemperatureColor.A, TemperatureColor.R, TemperatureColor.G, TemperatureColor.B),
                           2, LangService.Resources["ChartView_Temperature"]);
                        (this.eleHostTemperature.Child as ChartView).plotter.IsHeaderVisible = false;
                        (this.eleHostTemperature.Child as ChartView).BottomTitleText = LangService.Resources["ChartView_HorizontialTitle_Temperature"];
                    }
                    // The pressure line is added after any alarm lines, onto the same chart.
                    sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
                    (this.eleHostPressure.Child as ChartView).AddLineGraph(sourcePressure,
                        System.Windows.Media.Color.FromArgb(PressureColor.A, PressureColor.R, PressureColor.G, PressureColor.B),
                       2, LangService.Resources["ChartView_Pressure"]);

                    // The collection is cleared before the points are appended in one batch, and
                    // then the view is fitted to the data; the left axis title takes the first
                    // row's Unit.
                    sourcePressure.Collection.Clear();
                    sourcePressure.AppendMany(lstP);
                    (this.eleHostPressure.Child as ChartView).FitToView();
                    (this.eleHostPressure.Child as ChartView).LeftTitleText = data[0].Unit;
                    if (this.IsShowTemprature)
                    {
                        sourceTemperature.Collection.Clear();
                        sourceTemperature.AppendMany(lstT);
                        (this.eleHostTemperature.Child as ChartView).FitToView();
                        (this.eleHostTemperature.Child as ChartView).LeftTitleText = this.temperatureUnit;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }
        /// <summary>
        /// Converts a stored value to text with one decimal, e.g. "25" gives "77.0" in ℉; an
        /// unparsable value gives "0.0", because TryParse sets its output to 0 on failure.
        /// </summary>
        private string GetTempertature(string temp, string temperatureUnit)
        {
            double _temp = 0.0;
            if (double.TryParse(temp, out _temp))
            {
                switch (temperatureUnit)
                {
                    case "℃":
                        return _temp.ToString("F1");
                    case "℉":
                        return (_temp * 9.0 / 5.0 + 32).ToString("F1");
                    case "K":
                        return (Convert.ToDouble(_temp) + 273.15).ToString("F1");
                    default:
                        return _temp.ToString("F1");
                }
            }
            // Reached only when parsing fails, so the result is "0.0".
            return _temp.ToString("F1");
        }
        /// <summary>
        ///统计记录条数
        /// </summary>
        private void ShowRecordCount()
        {
            // AllowUserToAddRows is false, so the grid has no extra new-row line and this count
            // equals the number of samples; e.g. 42 rows show "42" followed by the
            // ShowRecordCountN text.
            int recordNumber = this.dgvMeasureData.Rows.Count;
            if (recordNumber == 0)
            {
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount0"];
            }
            else if (recordNumber == 1)
            {
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount1"];
            }
            else
            {
                this.tsslTotalRecord.Text = recordNumber + LangService.Resources["ShowRecordCountN"];
            }
        }

        /// <summary>
        /// Created in ViewMeasureData only when there are rows; set to null when the form closes.
        /// </summary>
        private ObservableDataSource<TimeAxisLineChartPoint> sourcePressure = null;
        private ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource = null;
        private ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource = null;
        private ObservableDataSource<TimeAxisLineChartPoint> sourceTemperature = null;
        #endregion
    }
}
