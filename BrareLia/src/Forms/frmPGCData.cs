/*
 * Shows one stored pressure record as a read-only grid with WPF charts, and exports it as an Excel
 * or PDF report. The constructor runs InitializeForm, which builds two ElementHost-wrapped
 * ChartView controls, decides whether temperature is shown, and calls ViewMeasureData to bind
 * rows, convert temperatures and fill the pressure, temperature and alarm series before adding the
 * hosts to panel2. Both Export overloads follow the same steps: assign a certificate number if
 * there is none, reload and convert rows, patch the DataTable held in Tag, copy a template, fill
 * it, add chart screenshots, and optionally convert the result to PDF. Closing the form clears a
 * global flag and disposes the chart hosts and the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.BizLogic;
using BrareLia.Module;
using BrareLia.Properties;
using Selbera.Domain.DataProcessing;
using System.Windows.Media.Imaging;
using BrareLia.DataAccess;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using BrareLia.DataAccess.NewDSet;

namespace BrareLia.Forms
{
    public partial class frmPGCData : Form
    {
        /// <summary>
        /// Hosts for the WPF charts. They are created in InitializeForm and disposed and set to
        /// null in FormClosing, so GetChartSnapshot and the exports depend on them still being
        /// alive.
        /// </summary>
        public ElementHost eleHostPressure { get; set; }
        public ElementHost eleHostTemperature { get; set; }

        /// <summary>
        /// PDF格式的文件被选中
        /// </summary>
        public bool IsChoosePDFExport { get; set; }

        /// <summary>
        /// 是否需要在界面上显示温度
        /// </summary>
        public bool IsShowTemprature { get; set; }

        /// <summary>
        /// 设备型号是否为PPC760,如果是，则没有温度
        /// </summary>
        public bool IsModel760 { get; set; }

        /// <summary>
        /// Default line colours. ViewMeasureData replaces each one with the record's stored HTML
        /// colour string when that string is non-empty.
        /// </summary>
        public System.Drawing.Color PressureColor = System.Drawing.Color.Red;
        public System.Drawing.Color TemperatureColor = System.Drawing.Color.Blue;

        /// <summary>
        /// 编号字符类型变量（当前国际化做了此操作，如果要支持2位又要编程）
        /// </summary>
        public string RecordNumber 
        {
            get { return _RecordNumber; }
            set { _RecordNumber = value; }
        }

        /// <summary>
        /// 校准机构名字符串类型（不是证书ID）
        /// </summary>
        public string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }
        /// <summary>
        /// Serial text used as the default export file name, alone or as a prefix to RecordName.
        /// </summary>
        public string SN { get; set; }

        /// <summary>
        /// Holds the .xls path that either Export overload copies the template to and fills. When
        /// PDF is chosen it still names that intermediate workbook, not the PDF.
        /// </summary>
        public string ExportFile
        {
            get
            {
                return this._ExportFile;
            }
        }

        /// <summary>
        /// Only these grid columns stay visible; ViewMeasureData hides every other bound column,
        /// and both exports pass the same list to the workbook writer.
        /// </summary>
        private List<string> viewColumns = new List<string>() { "MeasureID", "CollectTime", "Pressure", "Unit", "Temperature" };

        //temperate unit: ℃ or ℉ or K
        private string temperatureUnit = string.Empty;

        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Key for every row, alarm and record lookup, and for storing a newly generated record
        /// number.
        /// </summary>
        private string RecordID = string.Empty;
        private string _RecordNumber = string.Empty;
        private string _RecordName = string.Empty;
        private string _ExportFile = "";
        /// <summary>
        /// The pressure and temperature sources are created in ViewMeasureData. The two alarm
        /// sources are created in InitializeForm before ViewMeasureData runs, because it adds
        /// points to them.
        /// </summary>
        private ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourcePressure = null;
        private ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> GaintChartAlarmUpPSource = null;
        private ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> GaintChartAlarmDownPSource = null;
        private ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourceTemperature = null;

        /// <summary>
        /// Sets a global flag that FormClosing later clears, then builds the designer controls and
        /// fills the form.
        /// </summary>
        public frmPGCData(string recordID, string currentTemperatureUnit, bool isModel760)
        {
            //赋值此变量的目的：如果很久都不查询，再想切换另一个存贮记录，这两个SQL语句都需要从数据库重新读取数据。
            BrareLia.Base.GlobalParameters.IsNeedFhowAllDate = true;
            // InitializeComponent must run first, because InitializeForm reads panel2's height and
            // the grid's columns.
            InitializeComponent();
            InitializeForm(recordID, currentTemperatureUnit, isModel760);
        }

        /// <summary>
        /// Steps run in order: create the chart hosts, decide whether temperature is shown, create
        /// the alarm sources, load the data and charts, show the row count, and only then add the
        /// hosts to panel2.
        /// </summary>
        private void InitializeForm(string recordID, string currentTemperatureUnit, bool isModel760)
        {
            eleHostPressure = new ElementHost();
            eleHostTemperature = new ElementHost();
            eleHostPressure.Child = new ChartView(false);
            eleHostTemperature.Child = new ChartView(false);

            eleHostTemperature.Dock = System.Windows.Forms.DockStyle.Bottom;
            eleHostPressure.Dock = System.Windows.Forms.DockStyle.Fill;
            // Splits panel2's height two to one, e.g. a 300-pixel panel gives 200 and 100. Fill
            // docking later sizes the pressure host to whatever space remains.
            eleHostPressure.Height = panel2.Height * 2 / 3;
            eleHostTemperature.Height = panel2.Height / 3;

            this.RecordID = recordID;
            this.temperatureUnit = currentTemperatureUnit;
            // A model-760 device shows no temperature; any other model starts with temperature on.
            if (isModel760)
            {
                IsShowTemprature = false;
            }
            else
            {
                IsShowTemprature = true;
            }

            // The first row's Temperature text is checked, and a '-' in it turns temperature off.
            // This read assumes the record has at least one row.
            var ds = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
            if (ds[0].Temperature.Contains("-"))
            {
                IsShowTemprature = false;
            }

            GaintChartAlarmUpPSource = new ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
            GaintChartAlarmDownPSource = new ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();

            ((ChartView)this.eleHostPressure.Child).HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ((ChartView)this.eleHostPressure.Child).plotter.IsBottomTitleVisible = false;
            // ShowRecordCount counts grid rows, so it must run after ViewMeasureData has bound the
            // data.
            ViewMeasureData(RecordID);
            ShowRecordCount();
            if (eleHostPressure != null && eleHostTemperature != null)
            {
                // The last control added is docked first. The temperature host therefore takes the
                // bottom, the splitter sits above it, and the Fill pressure host gets the rest. If
                // temperature is hidden, the splitter alone stays at the bottom.
                Splitter splitter = new Splitter();
                splitter.Dock = DockStyle.Bottom;

                panel2.Controls.Add(eleHostPressure);
                panel2.Controls.Add(splitter);

                //增加isModel760判断的原因：如果是PPC760则不加入温度显示
                if (IsShowTemprature)
                {
                    panel2.Controls.Add(eleHostTemperature);

                }
            }

        }

        /// <summary>
        /// Toolbar clicks are handled here. The per-button Click handlers are empty, so Close and
        /// Export are reached only through this dispatch.
        /// </summary>
        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Equals(this.tbCancel))
            {
                this.Close();
            }
            else if (e.ClickedItem.Equals(this.tbExport))
            {
                Export();
            }
        }

        private void frmData_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears the global flag set in the constructor and releases the chart hosts, the grid and
        /// the chart sources. After this, GetChartSnapshot and the exports can no longer use the
        /// charts.
        /// </summary>
        private void frmData_FormClosing(object sender, FormClosingEventArgs e)
        {
            BrareLia.Base.GlobalParameters.IsNeedFhowAllDate = false;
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
            this.dgvMeasureData.DataSource = null;
            this.dgvMeasureData.Dispose();
            this.dgvMeasureData = null;
            this.sourcePressure = null;
            this.sourceTemperature = null;
        }

        private void tbCancel_Click(object sender, EventArgs e)
        {
        }

        private void tbExport_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Picks the .xls template by whether temperature is shown and by the current UI language.
        /// For example, with "de-DE" and the default style it returns
        /// StartupPath\Templates\Template_de-DE.xls, or Template_de-DE_WithoutT.xls without
        /// temperature. With the INI TemplateStyle set to Custom, it returns the same file name
        /// inside the custom certificate directory.
        /// </summary>
        private string SetTemplatePath(bool isShowT)
        {
            if (isShowT == true)
            {
                string templatePath = string.Empty;
                templatePath = Application.StartupPath + "\\Templates\\Template_en-US.xls";
                // For en-US the formatted path equals the literal one, so this branch changes the
                // result only for other languages.
                if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                }

                if (BrareLia.Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle")
                    == "Custom")
                {
                    templatePath = BrareLia.Base.GlobalParameters.CustomCertificateTemplateDirectoryPath
                        + string.Format("\\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                    // The built-in template is copied into the custom directory only when no copy
                    // exists there, so edits to an existing custom template are kept. File.Copy
                    // throws if the built-in file for the language is missing.
                    if (!System.IO.File.Exists(templatePath))
                    {
                        System.IO.File.Copy(Application.StartupPath
                            + string.Format("\\Templates\\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName),
                            templatePath);
                    }
                }
                return templatePath;
            }
            else
            {
                string templatePath = string.Empty;
                templatePath = Application.StartupPath + "\\Templates\\Template_en-US_WithoutT.xls";
                if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                }

                // Same selection as above, for the templates that have no temperature column.
                if (BrareLia.Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle")
                    == "Custom")
                {
                    templatePath = BrareLia.Base.GlobalParameters.CustomCertificateTemplateDirectoryPath
                        + string.Format("\\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                    if (!System.IO.File.Exists(templatePath))
                    {
                        System.IO.File.Copy(Application.StartupPath
                            + string.Format("\\Templates\\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName),
                            templatePath);
                    }
                }
                return templatePath;
            }

        }

        /// <summary>
        /// Takes a bitmap of the pressure plotter when isPressure is true, and of the temperature
        /// plotter otherwise. The chosen host must not have been disposed.
        /// </summary>
        private BitmapSource GetChartSnapshot(bool isPressure)
        {
            BitmapSource img = isPressure ? ((ChartView)this.eleHostPressure.Child).plotter.CreateScreenshot() : ((ChartView)this.eleHostTemperature.Child).plotter.CreateScreenshot();
            return img;
        }

        /// <summary>
        /// Loads the record's rows, renumbers them and converts their temperatures, then binds them
        /// to the grid. From the bound table it builds the alarm lines and the pressure and
        /// temperature curves. Chart errors are logged and not rethrown, so the grid can show data
        /// while the charts stay empty.
        /// </summary>
        private void ViewMeasureData(string recordID)
        {
            if (string.IsNullOrEmpty(recordID)) return;
            var data = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);

            // If the first MeasureID is not 1, every row is renumbered from 1, e.g. 57, 58, 59
            // become 1, 2, 3. Only the in-memory table changes.
            if (data != null && data.Rows.Count > 0 && !data[0].IsMeasureIDNull() && data[0].MeasureID != 1)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    data[i].MeasureID = i + 1;
                }
            }


            // The header shows the display unit, e.g. "Temperature(℉)".
            this.dgvMeasureData.Columns["Temperature"].HeaderText = string.Format("{0}({1})", LangService.Resources["Temperature"], temperatureUnit);
            //convert temperature unit
            for (int i = 0; i < data.Count; i++)
            {
                // Stored temperatures are treated as Celsius and rewritten in the display unit
                // with one decimal, so the grid and the temperature curve both use that unit.
                data[i].Temperature = GetTempertature(data[i].Temperature, temperatureUnit);
            }

            this.dgvMeasureData.DataSource = data;
            if (this.dgvMeasureData.Columns.Count > 0)
            {
                if (IsShowTemprature)
                {
                    this.dgvMeasureData.Columns["Temperature"].DisplayIndex = 6;
                }
                else
                {
                    this.dgvMeasureData.Columns["Temperature"].Visible = false;
                }
                this.dgvMeasureData.Columns["CollectTime"].DefaultCellStyle.Format = "G";
                // Binding adds a column for each table field; any column not named in viewColumns
                // is hidden.
                for (int i = 0; i < this.dgvMeasureData.ColumnCount; i++)
                {
                    if (!viewColumns.Contains(this.dgvMeasureData.Columns[i].Name))
                    {
                        this.dgvMeasureData.Columns[i].Visible = false;
                    }
                }
            }


            // The bound source is read back as the typed table. If the cast yields null or there
            // are no rows, the chart work is skipped.
            BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable dt = this.dgvMeasureData.DataSource as BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable;
            if (dt != null && dt.Count > 0)
            {
                try
                {
                    double pressureMax = double.NaN, pressureMin = double.NaN, tempetureMax = double.NaN, tempetureMin = double.NaN;
                    List<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> pressurePoint = new List<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
                    List<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> temperaturePoint = new List<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();


                    // Alarm lines have their own try, so a failed alarm lookup is logged without
                    // stopping the pressure and temperature curves.
                    try
                    {
                        var alarmdt = Alarm.Instance.GetDataByChannelInfoID(recordID);

                        if (alarmdt != null && alarmdt.Rows.Count > 0)
                        {
                            // IsUpValid is text compared with "True". The upper alarm is drawn as
                            // a flat line between the first and last collection times. For
                            // example, readings from 10:00 to 10:30 with AlarmUp 5 give the points
                            // (10:00, offset 0, 5) and (10:30, offset 30 min, 5).
                            if (alarmdt[0].IsUpValid.Equals(true.ToString()))
                            {
                                DateTime startTime = dt[0].CollectTime;
                                DateTime endTime = dt[dt.Count - 1].CollectTime;
                                Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint StartPoint = new Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint();
                                StartPoint.TimeAt = startTime;
                                StartPoint.TimeLong = new TimeSpan();
                                StartPoint.YValue = alarmdt[0].AlarmUp;
                                Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint EndPoint = new Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint();
                                EndPoint.TimeAt = endTime;
                                EndPoint.TimeLong = endTime - startTime;
                                EndPoint.YValue = alarmdt[0].AlarmUp;
                                GaintChartAlarmUpPSource.Collection.Add(StartPoint);
                                GaintChartAlarmUpPSource.Collection.Add(EndPoint);
                                ((ChartView)this.eleHostPressure.Child).AddLineGraph(this.GaintChartAlarmUpPSource, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);

                            }
                            // The lower alarm uses the same two-point flat line at the AlarmDown
                            // value.
                            if (alarmdt[0].IsDownValid.Equals(true.ToString()))
                            {
                                DateTime startTime = dt[0].CollectTime;
                                DateTime endTime = dt[dt.Count - 1].CollectTime;
                                Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint StartPoint = new Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint();
                                StartPoint.TimeAt = startTime;
                                StartPoint.TimeLong = new TimeSpan();
                                StartPoint.YValue = alarmdt[0].AlarmDown;

                                Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint EndPoint = new Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint();
                                EndPoint.TimeAt = endTime;
                                EndPoint.TimeLong = endTime - startTime;
                                EndPoint.YValue = alarmdt[0].AlarmDown;
                                GaintChartAlarmDownPSource.Collection.Add(StartPoint);
                                GaintChartAlarmDownPSource.Collection.Add(EndPoint);
                                ((ChartView)this.eleHostPressure.Child).AddLineGraph(this.GaintChartAlarmDownPSource, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                            }
                        }
                    }
                    catch (Exception alarmEx)
                    {
                        LogWrapper.Exception(alarmEx);
                    }




                    // Each row becomes a pressure point and a temperature point. TimeLong is the
                    // offset from the first row's collection time.
                    if (dt.Count > 0)
                    {
                        DateTime dTime = dt[0].CollectTime;
                        for (int i = 0; i < dt.Count; i++)
                        {
                            // The pressure point is added before the temperature text is parsed. A
                            // bad temperature therefore drops only the temperature point, while a
                            // bad pressure drops both points for that row.
                            try
                            {
                                Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint m_point = new Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint();
                                m_point.TimeAt = dt[i].CollectTime;
                                m_point.TimeLong = dt[i].CollectTime - dTime;
                                m_point.YValue = double.Parse(dt[i].Pressure); ;
                                pressurePoint.Add(m_point);

                                Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint t_point = new Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint();
                                t_point.TimeAt = dt[i].CollectTime;
                                t_point.TimeLong = dt[i].CollectTime - dTime;
                                t_point.YValue = double.Parse(dt[i].Temperature);
                                temperaturePoint.Add(t_point);

                                if (double.IsNaN(pressureMax) || pressureMax < m_point.YValue)
                                {
                                    pressureMax = m_point.YValue;
                                }


                                if (double.IsNaN(pressureMin) || pressureMin > m_point.YValue)
                                {
                                    pressureMin = m_point.YValue;
                                }
                                if (double.IsNaN(tempetureMax) || tempetureMax < t_point.YValue)
                                {
                                    tempetureMax = t_point.YValue;
                                }

                                if (double.IsNaN(tempetureMin) || tempetureMin > t_point.YValue)
                                {
                                    tempetureMin = t_point.YValue;
                                }
                            }
                            catch { }
                        }
                    }

                    // Reads the record's stored colours, assuming the record exists and has a
                    // first row.
                    var recordData = DataAccess.LogIIRecord.Instance.GetLogIIRecords(recordID);

                    if (!string.IsNullOrEmpty(recordData[0].PressureColor))
                    {
                        PressureColor = System.Drawing.ColorTranslator.FromHtml(recordData[0].PressureColor);
                    }
                    if (!string.IsNullOrEmpty(recordData[0].TemperatureColor))
                    {
                        TemperatureColor = System.Drawing.ColorTranslator.FromHtml(recordData[0].TemperatureColor);
                    }

                    // When temperature is hidden, its host is disposed here. It was never added to
                    // panel2, and GetChartSnapshot(false) is called only when temperature is
                    // shown.
                    if (!IsShowTemprature)
                    {
                        eleHostTemperature.Dispose();
                        eleHostPressure.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        sourceTemperature = new ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
                        ((ChartView)this.eleHostTemperature.Child).AddLineGraph(this.sourceTemperature, System.Windows.Media.Color.FromArgb(TemperatureColor.A, TemperatureColor.R, TemperatureColor.G, TemperatureColor.B), 2, LangService.Resources["ChartView_Temperature"]);
                        ((ChartView)this.eleHostTemperature.Child).plotter.IsHeaderVisible = false;
                        ((ChartView)this.eleHostTemperature.Child).BottomTitleText = LangService.Resources["ChartView_HorizontialTitle_Temperature"];
                    }

                    // The pressure series is created after the colours are resolved, so it takes
                    // the record's colour.
                    sourcePressure = new ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
                    ((ChartView)this.eleHostPressure.Child).AddLineGraph(this.sourcePressure, System.Windows.Media.Color.FromArgb(PressureColor.A, PressureColor.R, PressureColor.G, PressureColor.B), 2, LangService.Resources["ChartView_Pressure"]);

                    // The collection is cleared before AppendMany, so a repeated call does not
                    // stack old points.
                    sourcePressure.Collection.Clear();
                    sourcePressure.AppendMany(pressurePoint);

                    ((ChartView)this.eleHostPressure.Child).FitToView();
                    ((ChartView)this.eleHostPressure.Child).LeftTitleText = dt[0].Unit;
                    if (IsShowTemprature)
                    {
                        sourceTemperature.Collection.Clear();
                        sourceTemperature.AppendMany(temperaturePoint);
                        ((ChartView)this.eleHostTemperature.Child).FitToView();
                        ((ChartView)this.eleHostTemperature.Child).LeftTitleText = temperatureUnit;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Converts a Celsius text to the given unit with one decimal. For example, "25" gives
        /// "25.0" for ℃ and "77.0" for ℉, and "0.25" gives "273.4" for K. An unknown unit keeps the
        /// Celsius value, and unparseable text becomes "0.0". Parsing uses the current culture.
        /// </summary>
        private string GetTempertature(string temp, string temperatureUnit)
        {
            double t = 0.0;
            if (double.TryParse(temp, out t))
            {
                switch (temperatureUnit)
                {
                    case "℃":
                        return t.ToString("F1");
                    case "℉":
                        return (t * 9 / 5 + 32).ToString("F1");
                    case "K":
                        return (t + 273.15).ToString("F1");
                    default:
                        return t.ToString("F1");
                }
            }
            else
            {
                return t.ToString("F1");
            }
        }

        /// <summary>
        /// Row adding is off in the designer, so the count is the number of data rows. Zero and one
        /// use their own resource strings; larger counts put the number before the plural text,
        /// e.g. 42 followed by ShowRecordCountN.
        /// </summary>
        private void ShowRecordCount()
        {
            var recordCount = dgvMeasureData.Rows.Count;
            if (recordCount == 0)
            {
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount0"];
            }
            else if (recordCount == 1)
            {
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount1"];
            }
            else
            {
                this.tsslTotalRecord.Text = string.Format("{0}{1}", recordCount, LangService.Resources["ShowRecordCountN"]);
            }
        }

        /// <summary>
        /// Interactive export: the user picks a file, and the record is written as an .xls workbook
        /// and optionally converted to PDF. Errors are reported in message boxes, and the method
        /// returns nothing.
        /// </summary>
        public void Export()
        {
            try
            {
                // PDF is preferred when frmDataManager says so. If PDF conversion is not ready,
                // the method returns without any message.
                IsChoosePDFExport = frmDataManager.IsChoosePDF;
                if (IsChoosePDFExport && !ExportHelper.IsReadyToTurnPDF())
                {
                    return;
                }
                SaveFileDialog sfd = new SaveFileDialog();
                string defaultDir = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(defaultDir))
                {
                    defaultDir = BrareLia.Base.GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                sfd.InitialDirectory = defaultDir;

                string filterStr = string.Empty;
                string filterExcel = "Excel Files(*.xls)|*.xls";
                string filterPDF = "PDF File(*.PDF)|*.PDF";

                // The preferred format is listed first, so it is the filter selected by default in
                // the dialog.
                if (!IsChoosePDFExport)
                {
                    filterStr = filterExcel + '|' + filterPDF;
                }
                else
                {
                    filterStr = filterPDF + '|' + filterExcel;
                }

                sfd.Filter = filterStr;
                sfd.Title = LangService.Resources["DataManager_ExportFile"];
                sfd.FileName = RecordName;

                // The suggested name is the serial alone, or "serial_name" when a record name
                // exists.
                if (string.IsNullOrEmpty(RecordName))
                {
                    sfd.FileName = SN;
                }
                else
                {
                    sfd.FileName = SN + "_" + RecordName;
                }


                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // When the record has no number, one is generated and stored. The counter is
                    // increased and saved only if the database update succeeded, so a failed store
                    // does not use up a number.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        {
                            BrareLia.Base.CertificateNumber CertNumber = new BrareLia.Base.CertificateNumber();
                            CertNumber.LoadSetting();

                            RecordNumber = CertNumber.ToString();

                            bool numberStored = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);

                            if (numberStored == true)
                            {
                                CertNumber.CertNumber += 1;
                                CertNumber.Save();
                            }
                        }

                    }

                    try
                    {
                        // Both formats are written as .xls first. A chosen .PDF name is turned
                        // back into .xls so the template copy and NPOI fill work on a workbook,
                        // and the PDF is produced from it afterwards. The ".PDF" extension is
                        // matched in any letter case.
                        if (System.IO.Path.GetExtension(sfd.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            IsChoosePDFExport = true;
                            sfd.FileName = System.IO.Path.ChangeExtension(sfd.FileName, ".xls");
                        }
                        else
                        {
                            IsChoosePDFExport = false;
                        }

                    }
                    catch
                    {

                    }

                    // Set only after the user confirms; cancelling the dialog returns before any
                    // file is written.
                    _ExportFile = sfd.FileName;
                }
                else
                    return;

                //this.Tag store CertNumber
                var data = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);

                double proTemp = 0.0;
                for (int i = 0; i < data.Count; i++)
                {

                    if (DataConverter.ICStringToDouble(data[i].Temperature, out proTemp))
                    {
                        switch (temperatureUnit)
                        {
                            case "℃":
                                break;
                            case "℉":
                                data[i].Temperature = (proTemp * 9 / 5 + 32).ToString("F1");
                                break;
                            case "K":
                                data[i].Temperature = (proTemp + 273.15).ToString("F1");
                                break;
                        }
                    }
                }

                // Expects Tag to hold a DataTable. The cell at row 12, column 1 is overwritten
                // with RecordNumber whenever the two differ.
                System.Data.DataTable Tag = null; if (this.Tag != null) Tag = (System.Data.DataTable)this.Tag;
                if (Tag.Rows[12][1].ToString() != RecordNumber)
                {
                    Tag.Rows[12][1] = RecordNumber;
                }
                string templatePath = SetTemplatePath(IsShowTemprature);
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    string filename = ExportFile;


                    // The template is copied over any existing file. The copy keeps the template's
                    // attributes, so its read-only flag is cleared before the workbook is written.
                    System.IO.File.Copy(templatePath, filename, true);
                    BrareLia.Base.Utilities.RemoveFileReadOnly(filename);

                    int Sheet2Index = 0;
                    // Writes the rows, the Tag table and the visible column list into the copied
                    // workbook.
                    ExportHelper.DataTable211ExcelbookNPOI(data, Tag, viewColumns.ToArray(), filename, "ADT681,ADT672", IsShowTemprature, ref Sheet2Index);

                    string sheetName = "Chart";
                    // Chart screenshots go on a sheet named "Chart": the pressure and temperature
                    // images when temperature is shown, and the pressure image only otherwise.
                    if (IsShowTemprature)
                    {
                        ExportHelper.ExportExcel(filename, sheetName, GetChartSnapshot(true), GetChartSnapshot(false));
                    }
                    else
                    {
                        ExportHelper.ExportExcel(filename, sheetName, GetChartSnapshot(true), false);
                    }

                    string fileTempPath = filename;

                    // The PDF path is the workbook path with ".xls" replaced by ".PDF". If
                    // conversion succeeds, the intermediate .xls is deleted and a failed delete is
                    // ignored. If it fails, an error is shown and the open prompt is skipped.
                    if (IsChoosePDFExport)
                    {
                        string secondFile = sfd.FileName;
                        fileTempPath = secondFile.Replace(".xls", ".PDF");
                        if (ExportHelper.XLSConvertToPDF(sfd.FileName, fileTempPath))
                        {
                            if (System.IO.File.Exists(filename))
                            {
                                try
                                {
                                    System.IO.File.Delete(filename);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }

                    // "No" is the default button, so pressing Enter does not open the file.
                    if (System.Windows.Forms.MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(fileTempPath);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    System.Windows.Forms.MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    // The cursor is restored on every exit path of the inner block, including the
                    // early return after a failed PDF conversion.
                    this.Cursor = Cursors.Arrow;
                }

            }
            catch (Exception ex)
            {
                // Errors before the file work, such as from the dialog, numbering or the Tag
                // lookup, show the raw exception message.
                LogWrapper.Exception(ex);
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

            }
        }

        /// <summary>
        /// Export without a dialog: fileName gives the target, and image paths from the chart sheet
        /// are passed back through imagePath when temperature is shown. The PDF readiness check is
        /// not made here, and the same message boxes still appear.
        /// </summary>
        public void Export(string fileName, ref List<string> imagePath)
        {
            try
            {
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    {
                        BrareLia.Base.CertificateNumber CertNumber = new BrareLia.Base.CertificateNumber();
                        CertNumber.LoadSetting();

                        RecordNumber = CertNumber.ToString();

                        bool numberStored = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);

                        if (numberStored == true)
                        {
                            CertNumber.CertNumber += 1;
                            CertNumber.Save();
                        }
                    }

                }
                try
                {
                    // Detection here is case-sensitive and uses a plain text replace. For example,
                    // "R1.PDF" becomes "R1.xls" and turns PDF on, while "R1.pdf" is written as-is
                    // with PDF off.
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

                // ExportFile and fileName name the same workbook from here on; fileName is
                // reassigned from ExportFile below.
                _ExportFile = fileName;
                //this.Tag store CertNumber
                var data = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                // Same conversion as the interactive export: reloaded rows become ℉ or K, and
                // Celsius or unparseable values stay as stored.
                double proTemp = 0.0;
                for (int i = 0; i < data.Count; i++)
                {
                    if (DataConverter.ICStringToDouble(data[i].Temperature, out proTemp))
                    {
                        switch (temperatureUnit)
                        {
                            case "℃":
                                break;
                            case "℉":
                                data[i].Temperature = (proTemp * 9 / 5 + 32).ToString("F1");
                                break;
                            case "K":
                                data[i].Temperature = (proTemp + 273.15).ToString("F1");
                                break;
                        }
                    }
                }

                // Uses the same Tag table and the same row 12, column 1 update as the interactive
                // export.
                System.Data.DataTable Tag = null; if (this.Tag != null) Tag = (System.Data.DataTable)this.Tag;
                if (Tag.Rows[12][1].ToString() != RecordNumber)
                {
                    Tag.Rows[12][1] = RecordNumber;
                }
                string templatePath = SetTemplatePath(IsShowTemprature);
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    fileName = ExportFile;


                    System.IO.File.Copy(templatePath, fileName, true);
                    BrareLia.Base.Utilities.RemoveFileReadOnly(fileName);

                    int Sheet2Index = 0;
                    ExportHelper.DataTable211ExcelbookNPOI(data, Tag, viewColumns.ToArray(), fileName, "ADT681,ADT672", IsShowTemprature, ref Sheet2Index);

                    string sheetName = "Chart";
                    if (IsShowTemprature)
                    {
                        // Only this call returns image paths, so imagePath is left unchanged when
                        // temperature is hidden.
                        ExportHelper.ExportExcel(fileName, sheetName, GetChartSnapshot(true), GetChartSnapshot(false), ref imagePath);
                    }
                    else
                    {
                        ExportHelper.ExportExcel(fileName, sheetName, GetChartSnapshot(true), false);
                    }

                    string fileTempPath = fileName;

                    if (IsChoosePDFExport)
                    {
                        string secondFile = fileName;
                        fileTempPath = secondFile.Replace(".xls", ".PDF");
                        // Converts the workbook to a PDF at the same location and deletes the
                        // workbook on success, as in the interactive export.
                        if (ExportHelper.XLSConvertToPDF(fileName, fileTempPath))
                        {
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
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }
                    }

                    if (System.Windows.Forms.MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(fileTempPath);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    System.Windows.Forms.MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
    }
}
