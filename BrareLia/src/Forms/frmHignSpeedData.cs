/*
 * Shows one logged record's pressure samples in a grid and on charts, narrows them with time
 * filters, and exports them to an Excel workbook or a PDF. InitializeForm builds the chart hosts
 * and calls ViewMeasureData, which loads either standard rows carrying temperature or serialized
 * high-speed blocks expanded into evenly timed samples, and sets IsShowTemprature to match.
 * RenderForm binds the filtered subset to the grid, and RenderChart then plots whatever the grid
 * holds, so it has to run after RenderForm. Re_RenderData repeats both once eventHandlerEnable is
 * set. Both Export overloads fill a template chosen by SetTemplatePath and can convert it to PDF.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.BizLogic.Structs;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Drawing;
using Selbera.Domain.DataProcessing;
using System.Windows.Media.Imaging;
using Selbera.DynamicDataDisplay.Controls.Points;
using Microsoft.Research.DynamicDataDisplay;
using BrareLia.Module;
using LanguageSelect;
using LogIIPressure = BrareLia.BizLogic.LogIIPressure;

namespace BrareLia.Forms
{
    public partial class frmHignSpeedData : Form
    {
        #region 属性，字段
        /// <summary>
        /// Hosts the WPF pressure chart. InitializeForm creates it, RenderChart fills it,
        /// GetChartSnapshot screenshots it for export, and frmData_FormClosing disposes it.
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost eleHostPressure { get; set; }

        /// <summary>
        /// Hosts the temperature chart. It is only added to panel2 when temperature is shown, and
        /// RenderChart disposes it for high-speed records.
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost eleHostTemperature { get; set; }

        /// <summary>
        /// 用户主动选择的导出文档格式
        /// </summary>
        public bool IsChoosePDFExport { get; set; }

        /// <summary>
        /// 是否显示温度
        /// </summary>
        public bool IsShowTemprature { get; set; }

        /// <summary>
        /// 是否是Model760
        /// </summary>
        public bool IsModel760 { get; set; }

        /// <summary>
        /// 记录编号。LOGII-161129-001
        /// 该变量通过frmDataManager传递过来
        /// </summary>
        public string RecordNumber
        {
            get
            {
                return this._RecordNumber;
            }
            // When this is empty, both Export overloads draw a new number from CertificateNumber
            // and write it to the record before the workbook is produced.
            set
            {
                this._RecordNumber = value;
            }
        }

        /// <summary>
        /// 记录名字。
        /// 该变量通过frmDataManager传递过来
        /// </summary>
        public string RecordName
        {
            get
            {
                return this._RecordName;
            }
            set
            {
                this._RecordName = value;
            }
        }

        /// <summary>
        /// Leading part of the file name suggested by the export dialog, and passed to every
        /// ExportHelper workbook writer.
        /// </summary>
        public String SN
        {
            get;
            set;
        }

        /// <summary>
        /// Default curve colors. RenderChart replaces each one with the record's stored HTML color
        /// string, such as "#FF0000", whenever that string is not empty.
        /// </summary>
        public Color PressureColor = Color.Red;
        public Color TemperatureColor = Color.Blue;
        #endregion

        #region 私有属性

        /// <summary>
        /// 显示的列
        /// </summary>
        List<string> viewColumns = new List<string>() { "MeasureID", "CollectTime", "Pressure", "Unit", "Temperature" };

        /// <summary>
        /// 这个字段主要用于Excel的导出的标题，导出时标题是华氏度，在这里拿到字符串来区分摄氏还华氏
        /// </summary>
        string temperatureUnit = string.Empty;

        /// <summary>
        /// 记录ID
        /// </summary>
        string RecordID = string.Empty;

        /// <summary>
        /// 记录编号
        /// </summary>
        private string _RecordNumber = string.Empty;

        /// <summary>
        /// 测试记录名称
        /// </summary>
        private string _RecordName = string.Empty;
        /// <summary>
        /// Workbook path of the last export: the path chosen in the dialog or passed in. A name
        /// ending in .PDF has already been switched to .xls here.
        /// </summary>
        string _ExportFile = "";
        public string ExportFile
        {
            get
            {
                return this._ExportFile;
            }
        }
        System.Timers.Timer timer = new System.Timers.Timer();
        /// <summary>
        /// Stays false until ViewMeasureData finishes its first render. Until then, Re_RenderData
        /// ignores the ValueChanged and CheckedChanged events that InitializeForm and
        /// ViewMeasureData raise while they set the filter controls.
        /// </summary>
        bool eventHandlerEnable = false;

        /// <summary>
        /// 温度是否已换算为显示单位
        /// </summary>
        bool isTemperatureConverted = false;

        /// <summary>
        /// Pressure curve source. RenderChart builds a fresh one on every render and swaps it into
        /// the chart by line name; sourceTemperature is handled the same way for the temperature
        /// chart.
        /// </summary>
        ObservableDataSource<TimeAxisLineChartPoint> sourcePressure = null;
        /// <summary>
        /// Two-point sources for the upper and lower alarm lines. InitializeForm creates them once,
        /// and RenderChart clears and refills them on each render.
        /// </summary>
        ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource = null; // 创建 GaintChart 数据源
        ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource = null;  // 创建 GaintChart 数据源
        ObservableDataSource<TimeAxisLineChartPoint> sourceTemperature = null;

        /// <summary>
        /// Standard rows for the record, one per sample, with temperature. RenderForm converts
        /// their Temperature text in place to the display unit, once.
        /// </summary>
        BrareLiaDataSet.LogIIPressureDataTable PressureDataTable = null;

        /// <summary>
        /// High-speed samples expanded from the record's serialized blocks. ViewMeasureData only
        /// builds this list when PressureDataTable has no rows; otherwise it stays null.
        /// </summary>
        List<LogIIPressure> HignSpeedPressureDataTable = null;
        #endregion

        #region 公有方法
        /// <summary>
        /// recordID selects the data to load. currentTemperatureUnit is expected as "℃", "℉" or "K"
        /// for conversion and headers; any other text is shown as stored Celsius with that text in
        /// the header.
        /// </summary>
        public frmHignSpeedData(string recordID, string currentTemperatureUnit, bool isModel760)
        {
            // Set here and cleared in frmData_FormClosing, so the global flag stays set from
            // construction until the form starts closing.
            GlobalParameters.IsNeedFhowAllDate = true;

            // The designer controls must exist before InitializeForm sets their values and reads
            // panel2's height.
            InitializeComponent();

            InitializeForm(recordID, currentTemperatureUnit, isModel760);
        }
        #endregion

        #region 私有方法
        private void InitializeForm(string recordID, string currentTemperatureUnit, bool isModel760)
        {
            // Each chart is a ChartView inside an ElementHost, with a date/time horizontal axis
            // because the X values are CollectTime moments.
            eleHostPressure = new System.Windows.Forms.Integration.ElementHost();
            eleHostTemperature = new System.Windows.Forms.Integration.ElementHost();

            eleHostPressure.Child = new ChartView(false);
            eleHostTemperature.Child = new ChartView(false);
            ((ChartView)eleHostPressure.Child).plotter.IsDateTimeOrTimeSpanHorizontalAxis = true;
            ((ChartView)eleHostTemperature.Child).plotter.IsDateTimeOrTimeSpanHorizontalAxis = true;

            eleHostTemperature.Dock = DockStyle.Bottom;
            eleHostPressure.Dock = DockStyle.Fill;
            // Splits panel2's height into two thirds for pressure and one third for temperature: a
            // 300-pixel panel gives 200 and 100. The Fill dock of the pressure host then sets its
            // final size.
            eleHostPressure.Height = this.panel2.Height * 2 / 3;
            eleHostTemperature.Height = this.panel2.Height / 3;
            RecordID = recordID;
            temperatureUnit = currentTemperatureUnit;
            // These control changes fire Re_RenderData, which does nothing yet because
            // eventHandlerEnable is still false. 60 is the upper limit of both spin boxes, so the
            // max and min windows start at ±60 seconds.
            this.radioButton1.Checked = true;

            this.numericUpDown1.Value = 60;

            this.numericUpDown2.Value = 60;

            // The alarm sources have to exist before ViewMeasureData runs, because it calls
            // RenderChart, which fills them.
            GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
            GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();

            ((ChartView)eleHostPressure.Child).HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ((ChartView)eleHostPressure.Child).plotter.IsBottomTitleVisible = false;

            // ViewMeasureData also decides IsShowTemprature. The block below reads that value to
            // choose whether to add the temperature host, so this call must come first.
            ViewMeasureData(RecordID);
            ShowRecordCount();

            if (eleHostPressure != null && eleHostTemperature != null)
            {
                Splitter sp = new Splitter();
                sp.Dock = DockStyle.Bottom;
                this.panel2.Controls.Add(eleHostPressure);
                this.panel2.Controls.Add(sp);
                if (IsShowTemprature)
                {
                    this.panel2.Controls.Add(eleHostTemperature);
                }

            }
        }
        #region 导出

        /// <summary>
        /// 导出文件
        /// </summary>
        public void Export(object param)
        {
            try
            {
                // The format picked in frmDataManager only sets the default filter. The extension
                // finally chosen in the dialog overrides it further down.
                this.IsChoosePDFExport = frmDataManager.IsChoosePDF;
                if (this.IsChoosePDFExport)
                {
                    //启用生成pdf 就检查一下数据库
                    bool result = ExportHelper.IsReadyToTurnPDF();
                    // If PDF conversion is not ready, the export stops before any dialog is shown.
                    if (!result)
                    {
                        return;
                    }
                }

                SaveFileDialog diaSave = new SaveFileDialog();
                // A stored default directory takes precedence. An empty setting falls back to the
                // software's folder under My Documents.
                string defaultdirectory = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(defaultdirectory))
                {
                    defaultdirectory = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                diaSave.InitialDirectory = defaultdirectory;

                // The standard rows are read here, separately from the grid. They decide the
                // offered Excel extension and serve as the full data set for the export below.
                BrareLiaDataSet.LogIIPressureDataTable tempPTable = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                string filter = string.Empty;
                string ExcelFilter = "Excel Files(*.xls)|*.xls";
                // A record with no standard rows is high-speed only and uses the .xlsx template
                // without temperature. The offered Excel extension follows the same split as
                // SetTemplatePath.
                if (tempPTable == null || tempPTable.Count < 1) ExcelFilter = "Excel Files(*.xlsx)|*.xlsx";
                string pdfFilter = "PDF File(*.PDF)|*.PDF";
                // The preferred format is listed first, so it is the one the dialog selects by
                // default.
                if (!this.IsChoosePDFExport)
                {
                    filter = ExcelFilter + "|" + pdfFilter;
                }
                else
                {
                    filter = pdfFilter + "|" + ExcelFilter;
                }
                diaSave.Filter = filter;
                diaSave.Title = LangService.Resources["DataManager_ExportFile"];
                //设置对话框显示的文件名
                diaSave.FileName = RecordName;
                // The suggested name is SN alone when RecordName is empty. Otherwise SN "A123" and
                // name "Test" give "A123_Test".
                if (string.IsNullOrEmpty(RecordName))
                {
                    diaSave.FileName = SN;
                }
                else
                {
                    diaSave.FileName = SN + "_" + RecordName;
                }
                // Cancelling the dialog ends the export with no file written and no certificate
                // number drawn.
                if (diaSave.ShowDialog() == DialogResult.OK)
                {
                    //在导出文件弹出一次对话框，且选择OK保存时，需要判断是否有认证编号，有的话需要自动递加
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        // The counter is advanced and saved only when the number was written to
                        // the record. After a failed update, the next export draws the same number
                        // again.
                        CertificateNumber in_cert = new CertificateNumber();
                        in_cert.LoadSetting();

                        RecordNumber = in_cert.ToString();
                        bool result = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                        if (result)
                        {
                            in_cert.CertNumber++;
                            in_cert.Save();
                        }
                    }

                    try
                    {
                        // Picking a .PDF name in the dialog switches to PDF mode whatever the
                        // earlier default was. The name is changed to .xls so that the PDF name
                        // can be rebuilt from it later.
                        if (Path.GetExtension(diaSave.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            this.IsChoosePDFExport = true;
                            diaSave.FileName = Path.ChangeExtension(diaSave.FileName, ".xls");
                        }
                        else
                        {
                            this.IsChoosePDFExport = false;
                        }
                    }
                    catch
                    {

                    }
                    _ExportFile = diaSave.FileName;
                }
                else return;

                // dt is the same table that was read before the dialog, so the extension check and
                // the written data agree.
                BrareLiaDataSet.LogIIPressureDataTable dt = tempPTable;
                List<LogIIPressure> snapShotTable = new List<LogIIPressure>();
                // With no standard rows, each stored high-speed block is Base64-decoded,
                // binary-deserialized and expanded by AddSerializeData. index carries on from
                // block to block, so MeasureID runs 1, 2, 3… across the whole record.
                if (dt == null || dt.Count < 1)
                {
                    IsShowTemprature = false;
                    BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable t = DataAccess.LogIIHignSpeedPressure.Instance.GetDataByRecordID(RecordID);
                    int index = 1;
                    foreach (BrareLiaNewDataSet.LogIIHignSpeedPressureRow i in t)
                    {
                        string data = DataConverter.ObjectToString(i.Value);
                        byte[] bytes = Convert.FromBase64String(data);
                        MemoryStream ms = new MemoryStream(bytes);

                        LogIIHignSpeedPressureItems output = SerializerFactory.BinaryDeserialize((new LogIIHignSpeedPressureItems()).GetType(), ms) as LogIIHignSpeedPressureItems;
                        index = AddSerializeData(snapShotTable, index, i, output);
                    }
                }
                //临时变量
                double pressue = 0;
                // Converts parsed Celsius text to the display unit with one decimal: 25 becomes
                // "77.0" for ℉, and K adds 273.15. ℃ and unknown units leave the text as stored,
                // and unparsable text is left unchanged.
                if (IsShowTemprature)
                {
                    for (int i = 0; i < dt.Count; i++)
                    {
                        if (DataConverter.ICStringToDouble(dt[i].Temperature, out pressue))
                        {
                            switch (this.temperatureUnit)
                            {
                                case "℃":
                                    {
                                        //do nothing
                                        break;
                                    }

                                case "℉":
                                    {
                                        dt[i].Temperature = (pressue * 9 / 5 + 32).ToString("F1");
                                        break;
                                    }

                                case "K":
                                    {
                                        dt[i].Temperature = (pressue + 273.15).ToString("F1");
                                        break;
                                    }
                            }
                        }
                    }
                }
                // The caller is expected to put the record-information DataTable in Tag before
                // exporting. The cell at row 12, column 1 is overwritten with RecordNumber
                // whenever the two differ.
                DataTable dtRecord = null;//导出的记录信息

                if (this.Tag != null) dtRecord = (DataTable)this.Tag;
                //为了防止deviceinfo和record中的编号不同
                if (dtRecord.Rows[12][1].ToString() != RecordNumber)
                {
                    dtRecord.Rows[12][1] = RecordNumber;
                }
                // Uses the .xls template with temperature or the .xlsx template without it,
                // depending on IsShowTemprature as it stands at this point.
                string templatefile = SetTemplatePath(IsShowTemprature);

                try
                {
                    // In PDF mode the workbook is built at a temporary path from ExportHelper.
                    // Otherwise it is built directly at the chosen file.
                    this.Cursor = Cursors.WaitCursor;

                    //handle file path
                    string filePath = this.IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : ExportFile;

                    // The template is copied over any existing file of that name, and its
                    // read-only flag is cleared so the writers can modify it.
                    System.IO.File.Copy(templatefile, filePath, true);
                    Utilities.RemoveFileReadOnly(filePath);

                    //导出
                    //导出时需要临时设置列的属性
                    int imageRowIndex = 0;

                    // When the grid holds rows, only the rows shown by the current filter are
                    // exported. When the filtered list is empty, the full data set is used
                    // instead. The high-speed writer also receives the pressure chart snapshot.
                    if (dt != null && dt.Count > 0)
                    {
                        if ((dgvMeasureData.DataSource as List<BrareLiaDataSet.LogIIPressureRow>)?.Count > 0)
                            ExportHelper.DataTableDPSExcelbookNPOI((dgvMeasureData.DataSource as List<BrareLiaDataSet.LogIIPressureRow>), dtRecord, viewColumns.ToArray(), filePath, "ADT681,ADT672", IsShowTemprature, ref imageRowIndex, SN);
                        else
                            ExportHelper.DataTable211ExcelbookNPOI(dt, dtRecord, viewColumns.ToArray(), filePath, "ADT681,ADT672", IsShowTemprature, ref imageRowIndex, SN);
                    }
                    else
                    {
                        if ((dgvMeasureData.DataSource as List<LogIIPressure>)?.Count > 0)
                            ExportHelper.PushDataDPSEXExcelbookNPOI((dgvMeasureData.DataSource as List<LogIIPressure>), dtRecord, viewColumns.ToArray(), filePath, "ADT681,ADT672", IsShowTemprature, ref imageRowIndex, GetChartSnapshot(true), SN);
                        else
                            ExportHelper.PushDataDPSEXExcelbookNPOI(snapShotTable, dtRecord, viewColumns.ToArray(), filePath, "ADT681,ADT672", IsShowTemprature, ref imageRowIndex, GetChartSnapshot(true), SN);
                    }

                    // The Chart sheet, with both pressure and temperature snapshots, is only added
                    // for records with temperature.
                    string worksheetName = "Chart";
                    if (IsShowTemprature)
                    {
                        ExportHelper.ExportExcel(filePath, worksheetName, GetChartSnapshot(true), GetChartSnapshot(false), false);
                    }

                    #region 导出为 pdf
                    string destinationName = filePath;
                    // The PDF name is rebuilt from the dialog name, which was switched to .xls
                    // above, so "A_B.xls" becomes "A_B.PDF". The temporary workbook is deleted
                    // once conversion succeeds.
                    if (this.IsChoosePDFExport)
                    {
                        destinationName = diaSave.FileName.Replace(".xls", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(filePath, destinationName))
                        {
                            if (System.IO.File.Exists(filePath))
                            {
                                //删除临时文件xls
                                try
                                {
                                    System.IO.File.Delete(filePath);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            // A failed conversion keeps the temporary workbook, reports the
                            // failure, and returns without offering to open the file.
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");

                            return;
                        }
                    }
                    #endregion

                    // The default button is No. On Yes, the PDF or workbook opens in the program
                    // the shell associates with its extension.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"]
                           , MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        Process.Start(destinationName);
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
                    // The cursor is restored on every way out of the inner try, including the
                    // early returns.
                    this.Cursor = Cursors.Arrow;
                }

            }
            catch (Exception ex)
            {
                // Errors outside the file-writing step, such as those from the dialog or the data
                // reads, are logged and shown with their raw message.
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

            return;
        }

        /// <summary>
        /// Appends one LogIIPressure per string in items.HignSpeedPressures, spacing the times
        /// evenly from StartCollectTime to EndCollectTime and numbering ID and MeasureID from id.
        /// It returns the next free id. Example: id 1 with five samples over one second gives a
        /// span of 2,500,000 ticks (0.25 s), times from start to start + 1 s, and a return value of
        /// 6.
        /// </summary>
        private static int AddSerializeData(List<LogIIPressure> list, int id, BrareLiaNewDataSet.LogIIHignSpeedPressureRow data, LogIIHignSpeedPressureItems items)
        {
            int i = 0;
            long span = 0;
            // With one sample or none, span stays 0, which avoids a division by zero; every sample
            // then gets StartCollectTime.
            if (items.Count > 1)
                span = (items.EndCollectTime.Ticks - items.StartCollectTime.Ticks) / (items.Count - 1);

            foreach (string phaseO in items.HignSpeedPressures)
            {
                list.Add(new LogIIPressure
                {
                    ID = id,
                    RecordID = data.RecordID,
                    MeasureID = id,
                    Pressure = phaseO,
                    Unit = items.Unit,
                    CollectTime = DateTime.FromBinary(items.StartCollectTime.Ticks + i * span),
                });

                id++;
                i++;
            }

            return id;
        }

        ///<summary>
        /// 导出文件
        /// </summary>
        public void Export(string fileName, ref List<string> imagePath)
        {
            // Export to a given path with no dialog and no message boxes; failures are only
            // logged. imagePath is passed by ref to ExportHelper.ExportExcel for the Chart sheet
            // and is left untouched for records without temperature.
            try
            {
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    CertificateNumber in_cert = new CertificateNumber();
                    in_cert.LoadSetting();

                    RecordNumber = in_cert.ToString();
                    bool result = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                    if (result)
                    {
                        in_cert.CertNumber++;
                        in_cert.Save();
                    }
                }

                try
                {
                    // Unlike the dialog overload, this check is case-sensitive and matches ".PDF"
                    // anywhere in the path, so "report.pdf" stays an Excel export.
                    if (fileName.Contains(".PDF"))
                    {
                        this.IsChoosePDFExport = true;
                        // The workbook is written at the .xls form of the name and converted next
                        // to it: "out\r.PDF" yields "out\r.xls" and then "out\r.PDF".
                        fileName = fileName.Replace(".PDF", ".xls");
                    }
                    else
                    {
                        this.IsChoosePDFExport = false;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                _ExportFile = fileName;

                // Always reads the full standard table. Unlike the dialog overload, the grid's
                // time filter is not applied here.
                BrareLiaDataSet.LogIIPressureDataTable dt = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                List<LogIIPressure> snapShotTable = new List<LogIIPressure>();
                if (dt == null || dt.Count < 1)
                {
                    IsShowTemprature = false;
                    BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable t = DataAccess.LogIIHignSpeedPressure.Instance.GetDataByRecordID(RecordID);
                    int index = 1;
                    foreach (BrareLiaNewDataSet.LogIIHignSpeedPressureRow i in t)
                    {
                        string data = DataConverter.ObjectToString(i.Value);
                        byte[] bytes = Convert.FromBase64String(data);
                        MemoryStream ms = new MemoryStream(bytes);

                        LogIIHignSpeedPressureItems output = SerializerFactory.BinaryDeserialize((new LogIIHignSpeedPressureItems()).GetType(), ms) as LogIIHignSpeedPressureItems;

                        index = AddSerializeData(snapShotTable, index, i, output);
                    }
                }
                //临时变量
                double pressue = 0;
                if (IsShowTemprature)
                {
                    for (int i = 0; i < dt.Count; i++)
                    {
                        if (DataConverter.ICStringToDouble(dt[i].Temperature, out pressue))
                        {
                            switch (this.temperatureUnit)
                            {
                                case "℃":
                                    {
                                        //do nothing
                                        break;
                                    }

                                case "℉":
                                    {
                                        dt[i].Temperature = (pressue * 9 / 5 + 32).ToString("F1");
                                        break;
                                    }

                                case "K":
                                    {
                                        dt[i].Temperature = (pressue + 273.15).ToString("F1");
                                        break;
                                    }
                            }
                        }
                    }
                }
                DataTable dtRecord = null;//导出的记录信息
                if (this.Tag != null)
                {
                    dtRecord = (DataTable)this.Tag;
                }
                //为了防止deviceinfo和record中的编号不同
                if (dtRecord.Rows[12][1].ToString() != RecordNumber)
                {
                    dtRecord.Rows[12][1] = RecordNumber;
                }
                string templatefile = SetTemplatePath(IsShowTemprature);

                try
                {
                    this.Cursor = Cursors.WaitCursor;

                    //handle file path
                    fileName = ExportFile;

                    // The template is copied straight to the target, because this overload builds
                    // no temporary workbook.
                    System.IO.File.Copy(templatefile, fileName, true);
                    Utilities.RemoveFileReadOnly(fileName);

                    //导出
                    //导出时需要临时设置列的属性
                    int imageRowIndex = 0;

                    if (dt != null && dt.Count > 0)
                        ExportHelper.DataTable211ExcelbookNPOI(dt, dtRecord, viewColumns.ToArray(), fileName, "ADT681,ADT672", IsShowTemprature, ref imageRowIndex, SN);
                    else
                    {
                        ExportHelper.PushDataDPSEXExcelbookNPOI(snapShotTable, dtRecord, viewColumns.ToArray(), fileName, "ADT681,ADT672", IsShowTemprature, ref imageRowIndex, GetChartSnapshot(true), SN);
                    }

                    string worksheetName = "Chart";
                    if (IsShowTemprature)
                    {
                        ExportHelper.ExportExcel(fileName, worksheetName, GetChartSnapshot(true), GetChartSnapshot(false), ref imagePath, false);
                    }

                    #region 导出为 pdf
                    string destinationName = fileName;
                    if (this.IsChoosePDFExport)
                    {
                        destinationName = fileName.Replace(".xls", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(fileName, destinationName))
                        {
                            if (System.IO.File.Exists(fileName))
                            {
                                //删除临时文件xls
                                try
                                {
                                    System.IO.File.Delete(fileName);
                                }
                                catch (Exception ex)
                                {
                                    LogWrapper.Exception(ex);
                                }
                            }
                        }
                        else
                        {
                            // A failed conversion returns quietly; only the log records it.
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
                    this.Cursor = Cursors.Arrow;
                }

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            return;
        }

        /// <summary>
        /// Picks the export template from three inputs: whether temperature is shown, the current
        /// UI language, and the TemplateStyle entry of the profile INI. Example: isShowT true with
        /// language "de-DE" gives StartupPath\Templates\Template_de-DE.xls. With TemplateStyle
        /// "Custom" it gives Template_de-DE.xls in the custom template folder instead.
        /// </summary>
        public static string SetTemplatePath(bool isShowT)
        {
            if (isShowT)
            {
                //设置模板
                string filepath = string.Empty;
                filepath = Application.StartupPath + "\\Templates\\Template_en-US.xls";
                if (!SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    filepath = Application.StartupPath + string.Format("\\Templates\\Template_{0}.xls", SoftwareLangService.CurrentLanguageName);
                }
                if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
                {
                    filepath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}.xls", SoftwareLangService.CurrentLanguageName);
                    // A missing custom template is seeded from the built-in template of the same
                    // language. An existing custom file is never overwritten, so edits to it are
                    // kept.
                    if (!File.Exists(filepath))
                    {
                        File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}.xls", SoftwareLangService.CurrentLanguageName), filepath);
                    }
                }
                return filepath;
            }
            else
            {
                //设置模板
                string filepath = string.Empty;
                // Without temperature, the built-in file carries the _WithoutTCDP suffix, while
                // the custom-folder file and its seed copy both use _WithoutT.
                filepath = Application.StartupPath + "\\Templates\\Template_en-US_WithoutTCDP.xlsx";
                if (!SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    filepath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_WithoutTCDP.xlsx", SoftwareLangService.CurrentLanguageName);
                }
                if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
                {
                    filepath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_WithoutT.xlsx", SoftwareLangService.CurrentLanguageName);
                    if (!File.Exists(filepath))
                    {
                        File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_WithoutT.xlsx", SoftwareLangService.CurrentLanguageName), filepath);
                    }
                }
                return filepath;
            }
        }
        #endregion



        /// <summary>
        /// 绘制图表快照
        /// </summary>
        /// <returns></returns>
        private System.Windows.Media.Imaging.BitmapSource GetChartSnapshot(bool isPressure)
        {
            // Takes a bitmap of the pressure or temperature plotter as currently drawn. Callers
            // only request the temperature one when IsShowTemprature is true, because RenderChart
            // disposes that host otherwise.
            System.Windows.Media.Imaging.BitmapSource bmp = isPressure ? ((ChartView)eleHostPressure.Child).plotter.CreateScreenshot() : ((ChartView)eleHostTemperature.Child).plotter.CreateScreenshot();
            return bmp;
        }

        /// <summary>
        /// 查看测量数据
        /// </summary>
        /// <param name="recordID"></param>
        private void ViewMeasureData(string recordID)
        {
            //Load MeasureData
            if (string.IsNullOrEmpty(recordID))
            {
                // Without a record ID nothing is loaded, eventHandlerEnable stays false, and the
                // filter controls never trigger a re-render.
                return;
            }

            PressureDataTable = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
            // If the first row's MeasureID is set and is not 1, all rows are renumbered 1..n in
            // table order, so 57, 58, 59 become 1, 2, 3.
            if (PressureDataTable != null && PressureDataTable.Rows.Count > 0 && !PressureDataTable[0].IsMeasureIDNull() && PressureDataTable[0].MeasureID != 1)
            {
                for (int i = 0; i < PressureDataTable.Count; i++)
                {
                    PressureDataTable[i].MeasureID = i + 1;
                }
            }
            // An empty standard table means a high-speed record. Its samples are stored as Base64
            // blocks and are expanded here the same way AddSerializeData does, with index
            // continuing across blocks.
            if (PressureDataTable.Rows.Count < 1)
            {
                BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable t = DataAccess.LogIIHignSpeedPressure.Instance.GetDataByRecordID(recordID);
                HignSpeedPressureDataTable = new List<LogIIPressure>();
                int index = 1;
                foreach (BrareLiaNewDataSet.LogIIHignSpeedPressureRow i in t)
                {
                    string data = DataConverter.ObjectToString(i.Value);
                    byte[] bytes = Convert.FromBase64String(data);
                    MemoryStream ms = new MemoryStream(bytes);

                    LogIIHignSpeedPressureItems output = SerializerFactory.BinaryDeserialize((new LogIIHignSpeedPressureItems()).GetType(), ms) as LogIIHignSpeedPressureItems;
                    
                    int j = 0;
                    long span = 0;
                    if (output.Count > 1)
                        span = (output.EndCollectTime.Ticks - output.StartCollectTime.Ticks) / (output.Count - 1);
                    foreach (string phaseO in output.HignSpeedPressures)
                    {
                        HignSpeedPressureDataTable.Add(new LogIIPressure
                        {
                            ID = index,
                            RecordID = i.RecordID,
                            MeasureID = index,
                            Pressure = phaseO,
                            Unit = output.Unit,
                            CollectTime = DateTime.FromBinary(output.StartCollectTime.Ticks + j * span),
                        });

                        index++;
                        j++;
                    }
                }

                IsShowTemprature = false;
                // The date pickers are set to span the first to the last sample, so the default
                // date-range filter shows everything. Their ValueChanged events are ignored
                // because eventHandlerEnable is still false.
                if (HignSpeedPressureDataTable.Count > 0)
                {
                    dateTimePicker1.Value = HignSpeedPressureDataTable[0].CollectTime;
                    dateTimePicker2.Value = HignSpeedPressureDataTable[HignSpeedPressureDataTable.Count - 1].CollectTime;
                }
            }
            else                
            {
                if (PressureDataTable.Count > 0)
                {
                    dateTimePicker1.Value = PressureDataTable[0].CollectTime;
                    dateTimePicker2.Value = PressureDataTable[PressureDataTable.Count - 1].CollectTime;
                }

                // IsShowTemprature is decided here from which table has data, before RenderForm
                // and RenderChart read it.
                IsShowTemprature = true;
            }
            this.Cursor = Cursors.WaitCursor;
            RenderForm();
            RenderChart(recordID);
            this.Cursor = Cursors.Arrow;
            // From this point on, changes to the filter controls re-render the grid and chart.
            eventHandlerEnable = true;
        }

        /// <summary>
        /// Render form
        /// </summary>
        private void RenderForm()
        {
            // Fills the grid with the subset chosen by the radio buttons. radioButton1 keeps
            // samples between the two date pickers, inclusive. radioButton2 keeps samples within
            // numericUpDown1 seconds of the highest pressure, and radioButton3 keeps samples
            // within numericUpDown2 seconds of the lowest. Records with temperature filter
            // PressureDataTable; high-speed records filter HignSpeedPressureDataTable.
            if (IsShowTemprature)
            {
                dgvMeasureData.Columns["Temperature"].HeaderText = string.Format("{0}({1})", LangService.Resources["Temperature"], temperatureUnit);
                // The flag makes the in-place conversion run only once. Without it, each re-render
                // would convert the values again: 25 would become 77.00 ℉ and then 170.60 ℉.
                if (!isTemperatureConverted)
                {
                    for (int i = 0; i < PressureDataTable.Count; i++)
                    {
                        PressureDataTable[i].Temperature = GetTempertature(PressureDataTable[i].Temperature, temperatureUnit);
                    }
                    isTemperatureConverted = true;
                }

                if (this.radioButton1.Checked)
                {
                    dgvMeasureData.DataSource = PressureDataTable.Where(t => t.CollectTime.Ticks >= dateTimePicker1.Value.Ticks && t.CollectTime.Ticks <= dateTimePicker2.Value.Ticks).ToList();
                }
                else if (this.radioButton2.Checked)
                {
                    DateTime maxTime = (DateTime)PressureDataTable.OrderByDescending(t => Convert.ToDouble(t.Pressure)).CopyToDataTable().Rows[0].ItemArray[5];
                    // A tick is 100 ns, so numericUpDown1 × 10,000,000 is that many seconds in
                    // ticks. A value of 2.5 gives ±25,000,000 ticks, or ±2.5 s, around the peak.
                    dgvMeasureData.DataSource = PressureDataTable.Where(t => t.CollectTime.Ticks >= maxTime.Ticks - this.numericUpDown1.Value * 10000000 && t.CollectTime.Ticks <= maxTime.Ticks + this.numericUpDown1.Value * 10000000).ToList();
                }
                else if (this.radioButton3.Checked)
                {
                    // Same as the maximum case, but for the lowest pressure, with numericUpDown2
                    // as the half-width of the window.
                    DateTime minTime = (DateTime)PressureDataTable.OrderBy(t => Convert.ToDouble(t.Pressure)).CopyToDataTable().Rows[0].ItemArray[5];
                    dgvMeasureData.DataSource = PressureDataTable.Where(t => t.CollectTime.Ticks >= minTime.Ticks - this.numericUpDown2.Value * 10000000 && t.CollectTime.Ticks <= minTime.Ticks + this.numericUpDown2.Value * 10000000).ToList();
                }
            }
            else
            {
                if (this.radioButton1.Checked)
                {
                    dgvMeasureData.DataSource = HignSpeedPressureDataTable.Where(t => t.CollectTime.Ticks >= dateTimePicker1.Value.Ticks && t.CollectTime.Ticks <= dateTimePicker2.Value.Ticks).ToList();
                }
                else if (this.radioButton2.Checked)
                {
                    // An empty list yields DateTime.MinValue instead of throwing, and the filter
                    // then returns an empty list.
                    DateTime maxTime = HignSpeedPressureDataTable.OrderByDescending(t => Convert.ToDouble(t.Pressure)).FirstOrDefault()?.CollectTime ?? DateTime.MinValue;
                    dgvMeasureData.DataSource = HignSpeedPressureDataTable.Where(t => t.CollectTime.Ticks >= maxTime.Ticks - this.numericUpDown1.Value * 10000000 && t.CollectTime.Ticks <= maxTime.Ticks + this.numericUpDown1.Value * 10000000).ToList();
                }
                else if (this.radioButton3.Checked)
                {
                    DateTime minTime = HignSpeedPressureDataTable.OrderBy(t => Convert.ToDouble(t.Pressure)).FirstOrDefault()?.CollectTime ?? DateTime.MinValue;
                    dgvMeasureData.DataSource = HignSpeedPressureDataTable.Where(t => t.CollectTime.Ticks >= minTime.Ticks - this.numericUpDown2.Value * 10000000 && t.CollectTime.Ticks <= minTime.Ticks + this.numericUpDown2.Value * 10000000).ToList();
                }
            }
            //只显示需要显示的列
            if (dgvMeasureData.Columns.Count > 0)
            {
                // High-speed rows have no temperature, so that column is hidden. CollectTime is
                // then shown to the millisecond, so evenly spaced sub-second samples can be told
                // apart.
                if (this.IsShowTemprature)
                {
                    dgvMeasureData.Columns["Temperature"].DisplayIndex = 6;
                }
                else
                {
                    dgvMeasureData.Columns["Temperature"].Visible = false;
                }
                dgvMeasureData.Columns["CollectTime"].DefaultCellStyle.Format = "yyyy/M/d HH:mm:ss.fff";
                // Hides every column that is not in viewColumns, such as columns the grid
                // generates from other properties of the bound items.
                for (int i = 0; i < dgvMeasureData.ColumnCount; i++)
                {
                    if (!this.viewColumns.Contains(dgvMeasureData.Columns[i].Name))
                    {
                        dgvMeasureData.Columns[i].Visible = false;
                    }
                }
            }
        }

        private void frmData_Load(object sender, EventArgs e)
        { }

        private void frmData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears the flag the constructor set, then releases the chart hosts and the grid and
            // drops the chart data sources.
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
            dgvMeasureData.DataSource = null;
            dgvMeasureData.Dispose();
            dgvMeasureData = null;
            sourcePressure = null;
            sourceTemperature = null;

        }

        private void tbExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The worker thread only marshals Export back onto the UI thread with Invoke, so
                // the dialogs and controls are used on their own thread. The click handler returns
                // at once while the export runs on the UI thread. IsBackground lets the
                // application exit without waiting for the thread.
                Thread t = new Thread(new ParameterizedThreadStart(delegate (object param)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        Export(param);
                    }));

                }));
                t.Name = "threadExport";
                t.IsBackground = true;
                t.Start();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return;
        }

        private void tbCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 重绘数据
        /// </summary>
        private void Re_RenderData(object sender, EventArgs e)
        {
            // Shared handler for both date pickers, both spin boxes and all three radio buttons.
            // Switching radio buttons raises CheckedChanged on the old and the new button, so it
            // runs twice per switch. ShowRecordCount comes after RenderForm so the status count
            // matches the new filter.
            if (eventHandlerEnable)
            {
                this.Cursor = Cursors.WaitCursor;
                RenderForm();
                RenderChart(RecordID);
                ShowRecordCount();
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// 渲染曲线
        /// </summary>
        /// <param name="recordID"></param>
        private void RenderChart(string recordID)
        {
            // Reads back whatever RenderForm bound to the grid, so the chart matches the filtered
            // rows. Which list type is expected follows IsShowTemprature.
            List<LogIIPressure> smallDS = null;
            List<BrareLiaDataSet.LogIIPressureRow> bigDS = null;
            if (IsShowTemprature)
            {
                bigDS = dgvMeasureData.DataSource as List<BrareLiaDataSet.LogIIPressureRow>;
            }
            else
            {
                smallDS = dgvMeasureData.DataSource as List<LogIIPressure>;
            }

            // When the filtered list is empty or of the other type, nothing is redrawn and the
            // charts keep their previous curves.
            if ((bigDS != null && bigDS.Count > 0) || (smallDS != null && smallDS.Count > 0))
            {
                bool isSmall = (smallDS != null && smallDS.Count > 0);

                IsShowTemprature = !isSmall;

                //读取数据库绘制报警曲线
                try
                {
                    double maxP = double.NaN;
                    double minP = double.NaN;
                    double maxT = double.NaN;
                    double minT = double.NaN;

                    List<TimeAxisLineChartPoint> dataP = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> dataT = new List<TimeAxisLineChartPoint>();
                    try
                    {
                        // Alarm limits are looked up by the record ID. Each valid limit becomes a
                        // flat two-point line from the first to the last shown sample, replacing
                        // the previous line of the same name.
                        NewDataSet.AlarmDataTable alarm = Alarm.Instance.GetDataByChannelInfoID(recordID);
                        if (alarm != null && alarm.Rows.Count > 0)
                        {
                            // IsUpValid is text and is compared with "True", the string that
                            // true.ToString() produces.
                            if (alarm[0].IsUpValid.Equals(true.ToString()))
                            {
                                DateTime begin = DateTime.Now;
                                DateTime end = DateTime.Now;
                                if (isSmall)
                                {
                                    begin = smallDS[0].CollectTime;
                                    end = smallDS[smallDS.Count - 1].CollectTime;
                                }
                                else
                                {
                                    begin = bigDS[0].CollectTime;
                                    end = bigDS[bigDS.Count - 1].CollectTime;
                                }

                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();
                                point1.TimeAt = begin;
                                point1.TimeLong = new TimeSpan(0, 0, 0);
                                point1.YValue = alarm[0].AlarmUp;
                                TimeAxisLineChartPoint point2 = new TimeAxisLineChartPoint();
                                point2.TimeAt = end;
                                point2.TimeLong = end - begin;
                                point2.YValue = alarm[0].AlarmUp;
                                GaintChartAlarmUpPSource.Collection.Clear();
                                GaintChartAlarmUpPSource.Collection.Add(point1);

                                GaintChartAlarmUpPSource.Collection.Add(point2);
                                ((ChartView)eleHostPressure.Child).RemoveLine(UcMeterBase.AlarmLineUpInMainFormName);
                                ((ChartView)eleHostPressure.Child).AddLineGraph(GaintChartAlarmUpPSource, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                            }
                            if (alarm[0].IsDownValid.Equals(true.ToString()))
                            {
                                DateTime begin = DateTime.Now;
                                DateTime end = DateTime.Now;
                                if (isSmall)
                                {
                                    begin = smallDS[0].CollectTime;
                                    end = smallDS[smallDS.Count - 1].CollectTime;
                                }
                                else
                                {
                                    begin = bigDS[0].CollectTime;
                                    end = bigDS[bigDS.Count - 1].CollectTime;
                                }
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();
                                point1.TimeAt = begin;
                                point1.TimeLong = new TimeSpan(0, 0, 0);
                                point1.YValue = alarm[0].AlarmDown;
                                TimeAxisLineChartPoint point2 = new TimeAxisLineChartPoint();
                                point2.TimeAt = end;
                                point2.TimeLong = end - begin;
                                point2.YValue = alarm[0].AlarmDown;
                                GaintChartAlarmDownPSource.Collection.Clear();
                                GaintChartAlarmDownPSource.Collection.Add(point1);

                                GaintChartAlarmDownPSource.Collection.Add(point2);
                                ((ChartView)eleHostPressure.Child).RemoveLine(UcMeterBase.AlarmLineDownInMainFormName);
                                ((ChartView)eleHostPressure.Child).AddLineGraph(GaintChartAlarmDownPSource, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures in the alarm lookup are only logged, so the measurement curves
                        // are still drawn.
                        LogWrapper.Exception(ex);
                    }
                    if ((bigDS != null && bigDS.Count > 0) || (smallDS != null && smallDS.Count > 0))
                    {
                        //读取测量值
                        DateTime start = DateTime.Now;
                        if (isSmall)
                            start = smallDS[0].CollectTime;
                        else
                            start = bigDS[0].CollectTime;
                        // High-speed data with more than CurveThinHelper.maxPoint samples is
                        // thinned first: points are indexed by position and reduced by
                        // CurveThinHelper.Start to at most maxPoint. At or below that limit,
                        // myPoints stays empty and the plain loop below plots every sample.
                        if (isSmall)
                        {
                            //算法优化数据集	算法 2016-5-26
                            List<CurveThinHelper.MyPoint> myPoints = new List<CurveThinHelper.MyPoint>();
                            if (smallDS.Count > CurveThinHelper.maxPoint)
                            {
                                for (int i = 0; i < smallDS.Count; i++)
                                {
                                    myPoints.Add(new CurveThinHelper.MyPoint { x = i, y = double.Parse(smallDS[i].Pressure) });
                                }

                                myPoints = CurveThinHelper.Start(myPoints, CurveThinHelper.maxPoint);
                            }

                            try
                            {
                                // When thinning leaves more than five and at most maxPoint points,
                                // every second thinned point is plotted. Its x value serves as the
                                // index back into smallDS for the time and the pressure.
                                if (myPoints.Count > 5 && myPoints.Count <= CurveThinHelper.maxPoint)
                                {
                                    int j = 0;
                                    while (j < myPoints.Count)
                                    {
                                        try
                                        {
                                            TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
                                            point.TimeAt = smallDS[myPoints[j].x].CollectTime;
                                            point.TimeLong = smallDS[myPoints[j].x].CollectTime - start;
                                            point.YValue = double.Parse(smallDS[myPoints[j].x].Pressure);
                                            dataP.Add(point);
                                            if (double.IsNaN(maxP) || maxP < point.YValue)
                                            {
                                                maxP = point.YValue;
                                            }
                                            if (double.IsNaN(minP) || minP > point.YValue)
                                            {
                                                minP = point.YValue;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            LogWrapper.Exception(ex);
                                        }

                                        j += 2;
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < smallDS.Count; i++)
                                    {
                                        TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
                                        point.TimeAt = smallDS[i].CollectTime;
                                        point.TimeLong = smallDS[i].CollectTime - start;
                                        point.YValue = double.Parse(smallDS[i].Pressure);

                                        // Fallback when thinning did not give a usable count.
                                        // Above maxPoint, every (count × 2 / maxPoint)-th sample
                                        // is kept: if maxPoint were 1,000, then 5,000 samples
                                        // would keep every 10th, giving 500 points.
                                        if (smallDS.Count > CurveThinHelper.maxPoint && i % (smallDS.Count * 2 / CurveThinHelper.maxPoint) == 0)
                                            dataP.Add(point);
                                        else if (smallDS.Count <= CurveThinHelper.maxPoint)
                                            dataP.Add(point);

                                        if (double.IsNaN(maxP) || maxP < point.YValue)
                                        {
                                            maxP = point.YValue;
                                        }
                                        if (double.IsNaN(minP) || minP > point.YValue)
                                        {
                                            minP = point.YValue;
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }

                        }
                        else
                        {
                            // Records with temperature plot every filtered row on both charts. A
                            // row whose pressure fails to parse is skipped; if only its
                            // temperature fails, its pressure point is still kept.
                            int i = 0;
                            while (i < bigDS.Count)
                            {
                                try
                                {
                                    TimeAxisLineChartPoint pointP = new TimeAxisLineChartPoint();
                                    pointP.TimeAt = bigDS[i].CollectTime;
                                    pointP.TimeLong = bigDS[i].CollectTime - start;
                                    pointP.YValue = double.Parse(bigDS[i].Pressure);
                                    dataP.Add(pointP);
                                    TimeAxisLineChartPoint pointT = new TimeAxisLineChartPoint();
                                    pointT.TimeAt = bigDS[i].CollectTime;
                                    pointT.TimeLong = bigDS[i].CollectTime - start;
                                    pointT.YValue = double.Parse(bigDS[i].Temperature);
                                    dataT.Add(pointT);
                                    if (double.IsNaN(maxP) || maxP < pointP.YValue)
                                    {
                                        maxP = pointP.YValue;
                                    }
                                    if (double.IsNaN(minP) || minP > pointP.YValue)
                                    {
                                        minP = pointP.YValue;
                                    }

                                    if (double.IsNaN(maxT) || maxT < pointT.YValue)
                                    {
                                        maxT = pointT.YValue;
                                    }
                                    if (double.IsNaN(minT) || minT > pointT.YValue)
                                    {
                                        minT = pointT.YValue;
                                    }
                                }
                                catch
                                {

                                }

                                i++;
                            }
                        }
                    }

                    // Curve colors come from the record's stored HTML color strings; empty strings
                    // keep the current colors.
                    BrareLiaDataSet.LogIIRecordDataTable r = DataAccess.LogIIRecord.Instance.GetLogIIRecords(recordID);
                    if (!String.IsNullOrEmpty(r[0].PressureColor))
                    {
                        PressureColor = System.Drawing.ColorTranslator.FromHtml(r[0].PressureColor);
                    }

                    if (!String.IsNullOrEmpty(r[0].TemperatureColor))
                    {
                        TemperatureColor = System.Drawing.ColorTranslator.FromHtml(r[0].TemperatureColor);
                    }
                    eleHostPressure.Dock = DockStyle.Fill;
                    // For high-speed records the temperature host is disposed, since no
                    // temperature curve is drawn.
                    if (!IsShowTemprature)
                    {
                        eleHostTemperature.Dispose();
                    }
                    else
                    {
                        sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();
                        ((ChartView)eleHostTemperature.Child).RemoveLine(LangService.Resources["ChartView_Temperature"]);
                        ((ChartView)eleHostTemperature.Child).AddLineGraph(sourceTemperature, System.Windows.Media.Color.FromArgb(TemperatureColor.A, TemperatureColor.R, TemperatureColor.G, TemperatureColor.B), 2, LangService.Resources["ChartView_Temperature"]);
                        ((ChartView)eleHostTemperature.Child).plotter.IsHeaderVisible = false;
                        ((ChartView)eleHostTemperature.Child).BottomTitleText = LangService.Resources["ChartView_HorizontialTitle_Temperature"];
                    }

                    // Each render creates a new source and removes the old line by its localized
                    // name before adding the new one, so curves do not pile up over repeated
                    // re-renders.
                    sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
                    ((ChartView)eleHostPressure.Child).RemoveLine(LangService.Resources["ChartView_Pressure"]);
                    ((ChartView)eleHostPressure.Child).AddLineGraph(sourcePressure, System.Windows.Media.Color.FromArgb(PressureColor.A, PressureColor.R, PressureColor.G, PressureColor.B), 2, LangService.Resources["ChartView_Pressure"]);
                    sourcePressure.Collection.Clear();
                    sourcePressure.AppendMany(dataP);
                    ((ChartView)eleHostPressure.Child).FitToView();

                    // The pressure axis title is the unit of the first shown sample.
                    if (isSmall)
                        ((ChartView)eleHostPressure.Child).LeftTitleText = smallDS[0].Unit;
                    else
                        ((ChartView)eleHostPressure.Child).LeftTitleText = bigDS[0].Unit;

                    // The temperature axis title uses the display unit, which matches the values
                    // RenderForm converted.
                    if (IsShowTemprature)
                    {
                        sourceTemperature.Collection.Clear();
                        sourceTemperature.AppendMany(dataT);
                        ((ChartView)eleHostTemperature.Child).FitToView();
                        ((ChartView)eleHostTemperature.Child).LeftTitleText = temperatureUnit;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }
        /// <summary>
        /// 从数据库读取出来的数据分摄氏和华氏的换算
        /// </summary>
        /// <param name="temp">从数据库读取的温度</param>
        /// <param name="temperatureUnit">要显示的温度单位</param>
        /// <returns></returns>
        private string GetTempertature(string temp, string temperatureUnit)
        {
            // Formats stored Celsius text in the display unit with two decimals. 25 gives "25.00"
            // for ℃ and for unknown units, "77.00" for ℉, and "298.15" for K. Text that fails to
            // parse becomes "0.00", because TryParse leaves temper at 0.
            double temper = 0;
            if (double.TryParse(temp, out temper))
            {
                switch (temperatureUnit)
                {
                    case "℃":
                        return temper.ToString("F2");
                    case "℉":
                        return ((temper * 9 / 5) + 32).ToString("F2");
                    case "K":
                        return (temper + 273.15).ToString("F2");
                    default:
                        return temper.ToString("F2");
                }
            }
            else
            {
                return temper.ToString("F2");
            }

        }

        /// <summary>
        /// 统计并显示
        /// </summary>
        private void ShowRecordCount()
        {
            // Rows.Count equals the number of bound items because users cannot add rows, so it is
            // the size of the current filter result. 0 and 1 each have their own text, while 250
            // shows "250" followed by the ShowRecordCountN text.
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
                tsslTotalRecord.Text = string.Format("{0}{1}", count, LangService.Resources["ShowRecordCountN"]);
            }
        }
        #endregion
    }
}
