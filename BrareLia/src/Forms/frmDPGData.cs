/*
 * Shows one pressure record's samples in a grid with a pressure chart and an optional temperature
 * chart, and exports them to an Excel workbook filled from a template, optionally converted to
 * PDF. The constructor builds the designer controls, then InitializeForm creates the two WPF chart
 * hosts, decides IsShowTemprature and calls ViewMeasureData, which loads, renumbers, converts and
 * binds the rows and then draws the curves. Both Export overloads reload the raw rows, assign a
 * certificate number, copy the template, write the rows and chart snapshots, and may convert to
 * PDF. Exports need the form still open and Tag holding the record-info table.
 */
namespace BrareLia.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Management;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Media.Imaging;
    using BrareLia;
    using BrareLia.Base;
    using BrareLia.BizLogic;
    using BrareLia.DataAccess;
    using System.Windows.Forms.Integration;
    using System.Linq;
    using System.Reflection;
    using Microsoft.Research.DynamicDataDisplay.DataSources;
    using Selbera.DynamicDataDisplay.Controls;
    using Selbera.DynamicDataDisplay.Controls.Points;

    /// <summary>
    /// DMP气压数据比较老的界面
    /// </summary>
    public class frmDPGData : Form
    {
        /// <summary>
        /// Status-bar label whose text ShowRecordCount sets from the grid's row count.
        /// </summary>
        private ToolStripStatusLabel tsslTotalRecord;
        private StatusStrip statusStrip1;
        /// <summary>
        /// Grid bound to the converted typed table. ViewMeasureData reads its DataSource back to
        /// build the curves, so the grid and the charts show the same converted values.
        /// </summary>
        private DataGridView dgvMeasureData;
        private ToolStrip toolStrip1;
        private ToolStripButton tbExport;
        private Panel panel1;
        private ToolStripButton tbCancel;
        /// <summary>
        /// Designer columns, each bound by DataPropertyName to the table field of the same name.
        /// Their names match the entries of viewColumns.
        /// </summary>
        private DataGridViewTextBoxColumn MeasureID;
        private DataGridViewTextBoxColumn CollectTime;
        private DataGridViewTextBoxColumn Pressure;
        private DataGridViewTextBoxColumn Unit;
        private DataGridViewTextBoxColumn Temperature;
        private Splitter splitter1;
        /// <summary>
        /// WinForms host wrapping a WPF ChartView for the pressure curve and alarm lines.
        /// FormClosing disposes it and sets it to null.
        /// </summary>
        public ElementHost eleHostPressure { get; set; }
        /// <summary>
        /// Host for the temperature ChartView. It is docked Bottom under the pressure host, or
        /// disposed unused when temperature is hidden.
        /// </summary>
        public ElementHost eleHostTemperature { get; set; }
        /// <summary>
        /// Default line colours. ViewMeasureData replaces them with the record's stored colours
        /// when these are not empty, then converts them to WPF colours for the line graphs.
        /// </summary>
        public Color PressureColor = Color.Red; //压力曲线的颜色
        public Color TemperatureColor = Color.Blue;//温度曲线的颜色
        private Panel panel2;
        /// <summary>
        /// Starts from frmDataManager.IsChoosePDF in the interactive export, then is overwritten by
        /// the extension of the file actually chosen.
        /// </summary>
        public bool IsChoosePDFExport { set; get; }
        /// <summary>
        /// Decided once in InitializeForm. It then controls the grid column, the temperature chart,
        /// the template variant and how many snapshots are exported.
        /// </summary>
        public bool IsShowTemprature { get; set; } //是否输出T数据		
        public bool IsModel760 { get; set; }
        /// <summary>
        /// Column names left visible in the grid. The same list is passed to the workbook writer as
        /// the export columns.
        /// </summary>
        private List<string> viewColumns = new List<string>() { "MeasureID", "CollectTime", "Pressure", "Unit", "Temperature" };


        /// <summary>
        /// Unit symbol chosen for display and export. Only "℃", "℉" and "K" are matched exactly,
        /// and any other value is handled as Celsius.
        /// </summary>
        private string temperatureUnit = string.Empty;
        private Timer timer = new Timer();

        /// <summary>
        /// Curve sources created in ViewMeasureData. They are set to null on closing.
        /// </summary>
        private ObservableDataSource<TimeAxisLineChartPoint> sourcePressure = null;
        /// <summary>
        /// Alarm-line sources created in InitializeForm before ViewMeasureData adds two points to
        /// each valid one.
        /// </summary>
        private ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource = null;
        private ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource = null;
        private ObservableDataSource<TimeAxisLineChartPoint> sourceTemperature = null;
        /// <summary>
        /// Designer component container, released in Dispose(bool).
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region constructor ...
        /// <summary>
        /// Key of the shown record. The exports use it to reload rows and to store the certificate
        /// number.
        /// </summary>
        private string RecordID = string.Empty;

        /// <summary>
        /// Certificate number. When it is empty, either export generates one, stores it for the
        /// record and writes it into the Tag table.
        /// </summary>
        private string _RecordNumber = string.Empty;

        public string RecordNumber
        {
            get { return _RecordNumber; }
            set { _RecordNumber = value; }
        }
        /// <summary>
        /// Record name, used as the second part of the suggested export file name.
        /// </summary>
        private string _RecordName = string.Empty;

        /// <summary>
        /// 记录名称
        /// </summary>
        public string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }

        /// <summary>
        /// 用于导出xls时的记录名称
        /// </summary>
        public string SN { get; set; }

        /// <summary>
        /// Holds the path the workbook was written to. For a PDF export this is the intermediate
        /// .xls path, not the .PDF path.
        /// </summary>
        private string _ExportFile = "";
        /// <summary>
        /// 导出文件名
        /// </summary>
        public string ExportFile
        {
            get { return _ExportFile; }
        }

        /// <summary>
        /// Order matters: InitializeForm reads panel2 and the grid columns, which
        /// InitializeComponent creates.
        /// </summary>
        public frmDPGData(string recordID, string currentTemperatureUnit, bool isModel760)
        {
            // This global flag stays true only while this window is open. frmData_FormClosing sets
            // it back to false.
            GlobalParameters.IsNeedFhowAllDate = true;
            InitializeComponent();
            InitializeForm(recordID, currentTemperatureUnit, isModel760);
        }

        #endregion



        /// <summary>
        /// Builds the chart hosts, decides whether temperature is shown, fills grid and charts,
        /// then lays the hosts into panel2.
        /// </summary>
        private void InitializeForm(string recordID, string currentTemperatureUnit, bool isModel760)
        {

            eleHostPressure = new ElementHost();
            eleHostTemperature = new ElementHost();

            eleHostPressure.Child = new ChartView(false);
            eleHostTemperature.Child = new ChartView(false);

            eleHostPressure.Dock = DockStyle.Fill;
            eleHostTemperature.Dock = DockStyle.Bottom;
            //ADT681(图形宽度比例)
            this.eleHostPressure.Height = this.panel2.Height * 2 / 3;
            // Heights split panel2 two to one. For example, a 300-pixel panel gives 200 and 100.
            // The pressure host is docked Fill, so its 200 is overridden by layout and only the
            // temperature host keeps its 100.
            this.eleHostTemperature.Height = this.panel2.Height / 3;

            this.RecordID = recordID;
            this.temperatureUnit = currentTemperatureUnit;

            // Model 760 records never show temperature. Other models show it unless the first-row
            // check below turns it off.
            if (isModel760)
            {//是旧版760
                IsShowTemprature = false;
            }
            else
            {
                IsShowTemprature = true;
            }
            var dataTable = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
            // Only the first row is checked. A non-numeric temperature containing "-" there hides
            // the temperature table column, chart and template for the whole record, even when the
            // model would show it. An empty record skips the check.
            double firstTemperature;
            // For example, a first temperature of "--" fails to parse and hides temperature, while
            // "-5.2" parses and keeps it shown.
            if (dataTable.Count > 0 && dataTable[0].Temperature.Contains("-") && !double.TryParse(dataTable[0].Temperature, out firstTemperature))
            {
                IsShowTemprature = false;
            }
            // These must exist before ViewMeasureData, which adds alarm points to them and
            // attaches them as line graphs.
            GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
            GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
            ((ChartView)eleHostPressure.Child).HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ((ChartView)eleHostPressure.Child).plotter.IsBottomTitleVisible = false;

            // ShowRecordCount counts grid rows, so it must run after ViewMeasureData has bound the
            // table.
            this.ViewMeasureData(this.RecordID);
            this.ShowRecordCount();

            if (eleHostPressure != null && eleHostTemperature != null)
            {
                // A second splitter, separate from splitter1, lets the user resize the pressure
                // and temperature charts inside panel2.
                var split = new Splitter();
                split.Dock = DockStyle.Bottom;
                // WinForms docks later-added controls first. So the temperature host takes the
                // bottom, the splitter sits above it, and the Fill pressure host gets what is
                // left. Changing the Add order changes the layout.
                this.panel2.Controls.Add(this.eleHostPressure);
                this.panel2.Controls.Add(split);

                // When temperature is hidden, its host is never added to panel2 and is disposed in
                // ViewMeasureData. Nothing may snapshot it in that case.
                if (IsShowTemprature)//只有T1760才需要添加T图
                {
                    this.panel2.Controls.Add(this.eleHostTemperature);
                }
            }

        }


        /// <summary>
        /// toolstrip的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Both buttons are handled here. Their own Click handlers stay empty, so putting code
            // there as well would run it twice.
            if (e.ClickedItem.Equals(this.tbCancel))//1.退出--
            {
                // Closing raises FormClosing, which disposes both chart hosts and the grid.
                this.Close();
            }
            else if (e.ClickedItem.Equals(this.tbExport))//2.导出--
            {
                // Runs the interactive export with a save dialog.
                this.Export();
            }
        }

        /// <summary>
        /// Wired to Load by the designer. All setup already happens in the constructor.
        /// </summary>
        private void frmData_Load(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// 关闭当前窗口时需要做的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Hosts and grid are released and nulled on closing. Any later Export or snapshot call
            // on this instance then fails.
            GlobalParameters.IsNeedFhowAllDate = false;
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
            // The grid is unbound before disposal so that it releases the typed table.
            this.dgvMeasureData.DataSource = null;
            this.dgvMeasureData.Dispose();
            this.dgvMeasureData = null;

            this.sourcePressure = null;
            this.sourceTemperature = null;
        }
        /// <summary>
        /// 退出编辑界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbCancel_Click(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbExport_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 根据是否需要输出温度数据,返回不同的模板
        /// </summary>
        /// <param name="isShowT"></param>
        /// <returns></returns>
        private string SetTemplatePath(bool isShowT)
        {

            // With the custom style, a per-language copy is made from the bundled template on
            // first use, and it is edited from then on. File.Copy throws if the bundled file for
            // the current language is missing.
            if (isShowT)
            {
                #region 根据语言选择模板
                string template = string.Empty;
                // en-US is the starting value. The check below replaces it with the current
                // language's file for any other language.
                template = Application.StartupPath + "\\Templates\\Template_en-US.xls";

                //模板的名称
                if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    template = Application.StartupPath + string.Format("\\Templates\\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                }

                //是否使用用户上次设置的模板
                if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
                {
                    template = BrareLia.Base.GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                    if (!File.Exists(template))
                    {
                        File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), template);
                    }
                }
                return template;
                #endregion
            }
            else
            {
                #region 根据语言选择模板Template_{0}_WithoutT.xls
                string template = string.Empty;
                template = Application.StartupPath + "\\Templates\\Template_en-US_WithoutT.xls";

                //模板的名称
                if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    template = Application.StartupPath + string.Format("\\Templates\\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                }

                //是否使用用户上次设置的模板
                if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
                {
                    // Same custom-directory rule as the branch above, using the _WithoutT file
                    // name.
                    template = BrareLia.Base.GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);

                    if (!File.Exists(template))
                    {
                        File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), template);
                    }
                }
                return template;
                #endregion
            }

        }
        /// <summary>
        /// 获取图形快照
        /// </summary>
        /// <returns></returns>
        private BitmapSource GetChartSnapshot(bool isPressure)
        {

            // Both hosts must still be alive here. A snapshot after closing, or of a hidden
            // temperature chart, throws.
            BitmapSource image = isPressure ? ((ChartView)eleHostPressure.Child).plotter.CreateScreenshot() : ((ChartView)eleHostTemperature.Child).plotter.CreateScreenshot();
            // isPressure true captures the pressure plotter, false the temperature plotter.
            return image;
        }

        #region 显示和导出数据

        /// <summary>
        /// 显示测量数据并填充曲线
        /// </summary>
        /// <param name="recordID">记录</param>
        private void ViewMeasureData(string recordID)
        {
            //1.填充查看业务数据表
            if (string.IsNullOrEmpty(recordID)) { return; }
            // A second read of the record. The first read in InitializeForm was used only for the
            // temperature check.
            BrareLiaDataSet.LogIIPressureDataTable dataTable = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);

            if (dataTable != null)
            {
                // The MeasureID null check comes first, because reading a null column through a
                // typed row accessor throws.
                if (dataTable.Rows.Count > 0 && !dataTable[0].IsMeasureIDNull())
                {
                    // Row numbers are rewritten to 1..n only when the first one is not already 1.
                    // For example, 57, 58, 59 becomes 1, 2, 3. Later gaps after a leading 1 are
                    // kept.
                    if (dataTable[0].MeasureID != 1)
                    {
                        for (int i = 0; i < dataTable.Count; i++)
                        {
                            dataTable[i].MeasureID = i + 1;
                        }
                    }
                }
            }
            //改变温度的Header
            this.dgvMeasureData.Columns["Temperature"].HeaderText = string.Format("{0}({1})", LangService.Resources["Temperature"], temperatureUnit);

            #region 温度数据 ...
            // The strings are converted in place before binding. The chart below parses these
            // converted strings, so the temperature curve is drawn in the chosen unit.
            for (int i = 0; i < dataTable.Count; i++)
            {
                // For example, a stored "25" becomes "77.0" for ℉. An unparseable value becomes
                // "0.0".
                dataTable[i].Temperature = GetTempertature(dataTable[i].Temperature, this.temperatureUnit);
            }

            // Binding must come before the chart section, which reads the table back from
            // DataSource.
            this.dgvMeasureData.DataSource = dataTable;

            if (dgvMeasureData.Columns.Count > 0)
            {
                if (IsShowTemprature)
                {
                    dgvMeasureData.Columns["Temperature"].DisplayIndex = 6;
                }
                else
                {
                    //不获取温度
                    dgvMeasureData.Columns["Temperature"].Visible = false;
                }
                // "G" formats the time as the current culture's short date plus long time.
                dgvMeasureData.Columns["CollectTime"].DefaultCellStyle.Format = "G";
                // Bound columns outside viewColumns are hidden. Binding the typed table can add a
                // column for every table field, not only the five designer columns.
                for (int i = 0; i < dgvMeasureData.ColumnCount; i++)
                {
                    if (!viewColumns.Contains(dgvMeasureData.Columns[i].Name))
                    {
                        dgvMeasureData.Columns[i].Visible = false;
                    }
                }
            }
            #endregion

            //2.填充Chart
            #region 填充Chart
            BrareLiaDataSet.LogIIPressureDataTable table = (BrareLiaDataSet.LogIIPressureDataTable)this.dgvMeasureData.DataSource;
            if (table != null && table.Count > 0)
            {
                try
                {
                    // NaN means no value seen yet, and the first parsed point replaces it. For
                    // example, pressures 3, 1, 2 give maxP 3 and minP 1.
                    double maxP = double.NaN, minP = double.NaN;
                    double maxT = double.NaN, minT = double.NaN;

                    // Points are collected in lists first and then given to the sources in one
                    // AppendMany call each.
                    List<TimeAxisLineChartPoint> listPressure = new List<TimeAxisLineChartPoint>();
                    List<TimeAxisLineChartPoint> listTemperature = new List<TimeAxisLineChartPoint>();

                    #region 曲线过程中设定的报警线
                    // This has its own try so that a failure to read alarms leaves the pressure
                    // and temperature curves still drawn.
                    try
                    {
                        // Alarm settings are fetched with the record ID, and only the first alarm
                        // row is used.
                        var alarmDataTable = BrareLia.DataAccess.NewDSet.Alarm.Instance.GetDataByChannelInfoID(recordID);

                        if (alarmDataTable != null && alarmDataTable.Rows.Count > 0)
                        {
                            // The valid flags are stored as text and compared with
                            // bool.ToString(), which is "True". Any other spelling or casing
                            // leaves the line off.
                            if (alarmDataTable[0].IsUpValid.Equals(true.ToString()))
                            {
                                // An alarm line is two points at one constant value, spanning the
                                // first to the last sample time. For example, AlarmUp 5.0 over
                                // 10:00 to 12:00 gives a flat line at 5.0 for two hours.
                                var startTime = table[0].CollectTime;
                                var endTime = table[table.Count - 1].CollectTime;

                                TimeAxisLineChartPoint pointStart = new TimeAxisLineChartPoint();
                                pointStart.TimeAt = startTime;
                                // The start point's TimeLong is zero and the end point's TimeLong
                                // is the whole span, matching how sample points measure time from
                                // the first sample.
                                pointStart.TimeLong = new TimeSpan();
                                pointStart.YValue = alarmDataTable[0].AlarmUp;

                                TimeAxisLineChartPoint pointEnd = new TimeAxisLineChartPoint();
                                pointEnd.TimeAt = endTime;
                                pointEnd.TimeLong = endTime - startTime;
                                pointEnd.YValue = alarmDataTable[0].AlarmUp;

                                this.GaintChartAlarmUpPSource.Collection.Add(pointStart);
                                this.GaintChartAlarmUpPSource.Collection.Add(pointEnd);

                                ((ChartView)this.eleHostPressure.Child).AddLineGraph(this.GaintChartAlarmUpPSource,
                                    BrareLia.Module.UcMeterBase.AlarmLineUpColorMainForm,
                                    BrareLia.Module.UcMeterBase.LineWidthInMainForm, BrareLia.Module.UcMeterBase.AlarmLineUpInMainFormName);
                            }

                            // Same two-point flat line as above, using AlarmDown and the
                            // down-alarm colour and name.
                            if (alarmDataTable[0].IsDownValid.Equals(true.ToString()))
                            {
                                var startTime = table[0].CollectTime;
                                var endTime = table[table.Count - 1].CollectTime;

                                TimeAxisLineChartPoint pointStart = new TimeAxisLineChartPoint();
                                pointStart.TimeAt = startTime;
                                pointStart.TimeLong = new TimeSpan();
                                pointStart.YValue = alarmDataTable[0].AlarmDown;

                                TimeAxisLineChartPoint pointEnd = new TimeAxisLineChartPoint();
                                pointEnd.TimeAt = endTime;
                                pointEnd.TimeLong = endTime - startTime;
                                pointEnd.YValue = alarmDataTable[0].AlarmDown;

                                this.GaintChartAlarmDownPSource.Collection.Add(pointStart);
                                this.GaintChartAlarmDownPSource.Collection.Add(pointEnd);

                                ((ChartView)this.eleHostPressure.Child).AddLineGraph(this.GaintChartAlarmDownPSource,
                                    BrareLia.Module.UcMeterBase.AlarmLineDownColorMainForm,
                                    BrareLia.Module.UcMeterBase.LineWidthInMainForm, BrareLia.Module.UcMeterBase.AlarmLineDownInMainFormName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An alarm failure is only logged, and the curves are still built below.
                        LogWrapper.Exception(ex);
                    }
                    #endregion

                    if (table.Count > 0)
                    {
                        var firstDateTime = table[0].CollectTime;

                        // Every TimeLong is measured from the first sample. For example, samples
                        // at 10:00:00 and 10:00:30 give 00:00 and 00:30.
                        for (int i = 0; i < table.Count; i++)
                        {
                            // If the temperature fails to parse after the pressure point has been
                            // added, that row keeps its pressure point but gets no temperature
                            // point. The two lists can then differ in length.
                            try
                            {
                                TimeAxisLineChartPoint pressurePoint = new TimeAxisLineChartPoint();
                                pressurePoint.TimeAt = table[i].CollectTime;
                                pressurePoint.TimeLong = table[i].CollectTime - firstDateTime;
                                // Pressure is parsed before anything is added. If it fails, the
                                // row is skipped in both curves.
                                pressurePoint.YValue = double.Parse(table[i].Pressure);
                                listPressure.Add(pressurePoint);

                                TimeAxisLineChartPoint temperaturePoint = new TimeAxisLineChartPoint();
                                temperaturePoint.TimeAt = table[i].CollectTime;
                                temperaturePoint.TimeLong = table[i].CollectTime - firstDateTime;
                                // When temperature is hidden, this list is still built but never
                                // attached to a chart.
                                temperaturePoint.YValue = double.Parse(table[i].Temperature);
                                listTemperature.Add(temperaturePoint);

                                //1.算出几个数值
                                if (double.IsNaN(maxP) || maxP < pressurePoint.YValue)
                                {
                                    maxP = pressurePoint.YValue;
                                }

                                if (double.IsNaN(minP) || minP > pressurePoint.YValue)
                                {
                                    minP = pressurePoint.YValue;
                                }

                                if (double.IsNaN(maxT) || maxT < temperaturePoint.YValue)
                                {
                                    maxT = temperaturePoint.YValue;
                                }

                                if (double.IsNaN(minT) || minT > temperaturePoint.YValue)
                                {
                                    minT = temperaturePoint.YValue;
                                }
                            }
                            catch
                            {
                                //ignore each exception
                            }
                        }
                    }

                    // Only the first record row is read. If the result is empty, indexing throws
                    // into the outer catch, which logs it, and no curve is attached.
                    BrareLiaDataSet.LogIIRecordDataTable record = DataAccess.LogIIRecord.Instance.GetLogIIRecords(recordID);
                    // The colours are stored as HTML colour text, such as "#FF0000". An empty
                    // value keeps the Red and Blue defaults.
                    if (!string.IsNullOrEmpty(record[0].PressureColor))
                    {
                        this.PressureColor = System.Drawing.ColorTranslator.FromHtml(record[0].PressureColor);  //压力曲线的颜色
                    }
                    if (!string.IsNullOrEmpty(record[0].TemperatureColor))
                    {
                        this.TemperatureColor = System.Drawing.ColorTranslator.FromHtml(record[0].TemperatureColor);//温度曲线的颜色
                    }

                    #region 温度曲线的属性
                    // The pressure host keeps Fill docking in both cases.
                    if (IsShowTemprature == false)
                    {//不显示温度曲线
                        // This host was never added to panel2. Disposing it here means
                        // GetChartSnapshot(false) must only run when temperature is shown, as
                        // Export does.
                        eleHostTemperature.Dispose();
                        this.eleHostPressure.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        // The temperature source is created and attached as a graph before its
                        // data is appended below.
                        sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();

                        ((ChartView)eleHostTemperature.Child).AddLineGraph(sourceTemperature, 
                            System.Windows.Media.Color.FromArgb(TemperatureColor.A,TemperatureColor.R,TemperatureColor.G,TemperatureColor.B), 
                            2, LangService.Resources["ChartView_Temperature"]);
                        ((ChartView)eleHostTemperature.Child).plotter.IsHeaderVisible = false;
                        ((ChartView)eleHostTemperature.Child).BottomTitleText = LangService.Resources["ChartView_HorizontialTitle_Temperature"];                      
                    }
                    #endregion

                    #region 压力曲线的属性
                    // Pressure is always attached, whether or not temperature is shown.
                    sourcePressure = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<TimeAxisLineChartPoint>();

                    ((ChartView)eleHostPressure.Child).AddLineGraph(sourcePressure, 
                        System.Windows.Media.Color.FromArgb(PressureColor.A,PressureColor.R,PressureColor.G,PressureColor.B), 
                        2, LangService.Resources["ChartView_Pressure"]);
                     
                    #endregion

                    #region 添加数据
                    // The collection is cleared before appending so that a repeated call does not
                    // draw points twice.
                    this.sourcePressure.Collection.Clear();
                    // AppendMany hands the whole prepared list to the source.
                    this.sourcePressure.AppendMany(listPressure);
                    ((ChartView)eleHostPressure.Child).FitToView();
                    ((ChartView)eleHostPressure.Child).LeftTitleText = table[0].Unit;

                    if (IsShowTemprature)
                    {//添加温度显示..
                        // As with pressure, the temperature collection is cleared first so that
                        // repeated fills do not stack.
                        sourceTemperature.Collection.Clear();
                        sourceTemperature.AppendMany(listTemperature);
                        ((ChartView)eleHostTemperature.Child).FitToView();
                        ((ChartView)eleHostTemperature.Child).LeftTitleText = temperatureUnit;                        
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Any failure here is logged. The grid keeps the bound data even if the charts
                    // are incomplete.
                    LogWrapper.Exception(ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// 将原始数据转换为摄氏度或者华氏度
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="temperatureUnit"></param>
        /// <returns></returns>
        private string GetTempertature(string temp, string temperatureUnit)
        {
            // Text that cannot be parsed comes back as 0 formatted "F1", not as the original text.
            // One decimal is always kept. For example, 100 ℃ gives "212.0" in ℉.
            double oldTemp = 0;
            // TryParse uses the current culture's number format.
            if (double.TryParse(temp, out oldTemp))
            {
                // Units are matched as exact strings. Any other spelling takes the default branch.
                switch (temperatureUnit)
                {
                    case "℃":
                        return oldTemp.ToString("F1");
                    case "℉":
                        // Fahrenheit is C × 9 / 5 + 32. For example, -40 gives "-40.0".
                        return (oldTemp * 9 / 5 + 32).ToString("F1");
                    case "K":
                        // Kelvin is C + 273.15, rounded to one decimal by "F1".
                        return (oldTemp + 273.15).ToString("F1");
                    // An unknown unit falls back to Celsius output.
                    default:
                        return oldTemp.ToString("F1");
                }
            }

            return oldTemp.ToString("F1");
        }
        #endregion 显示和导出数据

        /// <summary>
        /// 显示记录的总数
        /// </summary>
        private void ShowRecordCount()
        {
            // AllowUserToAddRows is false, so this count holds data rows only.
            int count = this.dgvMeasureData.Rows.Count;

            if (count == 0)
            {
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount0"]; //"没有数据";
            }
            else if (count == 1)
            {
                this.tsslTotalRecord.Text = LangService.Resources["ShowRecordCount1"];
            }
            else
            {
                // For example, 25 rows give "25" followed by the ShowRecordCountN text.
                this.tsslTotalRecord.Text = string.Format("{0}{1}", count, LangService.Resources["ShowRecordCountN"]); //"总共有" + count + "条记录";
            }
        }


        /// <summary>
        /// 导出到Excel文件
        /// </summary>
        public void Export()
        {
            try
            {

                // The data manager's PDF choice only decides which filter is listed first, and so
                // offered by default. The extension actually picked below decides the real export
                // type.
                this.IsChoosePDFExport = frmDataManager.IsChoosePDF;

                if (IsChoosePDFExport)
                {
                    // If the PDF check fails, the method ends before any dialog is shown or any
                    // file is written.
                    if (!ExportHelper.IsReadyToTurnPDF()) { return; }
                }

                SaveFileDialog sfd = new SaveFileDialog();

                #region 默认目录从数据库中获取
                // The default folder comes from the stored DefaultDirectory setting. An empty
                // setting falls back to the software's documents folder.
                string dir = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(dir))
                {
                    dir = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                sfd.InitialDirectory = dir;
                #endregion

                string fliters = string.Empty;

                #region 一次选择定义2次保存的格式
                string excel = "Excel Files(*.xls)|*.xls";
                string pdf = "PDF File(*.PDF)|*.PDF";


                // The first filter pair is the dialog's default. For example, with PDF chosen the
                // filter starts with "PDF File(*.PDF)|*.PDF".
                if (IsChoosePDFExport != true)
                {
                    fliters = excel + "|" + pdf;
                }
                else
                {
                    fliters = pdf + "|" + excel;
                }
                #endregion

                sfd.Filter = fliters;
                sfd.Title = LangService.Resources["DataManager_ExportFile"];//导出到Excel文件
                sfd.FileName = RecordName;

                // The file name suggested is SN alone, or SN_RecordName when a record name exists.
                if (string.IsNullOrEmpty(RecordName))
                {
                    sfd.FileName = SN;
                }
                else
                {
                    sfd.FileName = SN + "_" + RecordName;
                }

                // Cancelling returns before any numbering, file copy or conversion.
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    #region 记录编号和导出编号
                    // A certificate number is assigned only once per record. The stored counter is
                    // advanced only when the database update succeeded, so a failed update reuses
                    // the same number next time.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        //1.读取配置文件
                        CertificateNumber certNumber = new CertificateNumber();
                        // The next number is read from the saved settings and its text becomes
                        // RecordNumber.
                        certNumber.LoadSetting();

                        RecordNumber = certNumber.ToString();

                        //导出就编号
                        //给此记录生成编号
                        bool isSetNumber = BrareLia.DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(this.RecordID, RecordNumber);

                        if (isSetNumber)
                        {
                            certNumber.CertNumber = certNumber.CertNumber + 1;
                            certNumber.Save();
                        }
                    }
                    #endregion


                    #region pdf转导出
                    try
                    {
                        // The ".PDF" extension the filter appends is matched in any letter case. The
                        // workbook is always written at a .xls path first and converted afterwards.
                        if (Path.GetExtension(sfd.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            this.IsChoosePDFExport = true;
                            // For example, "A_B.PDF" becomes "A_B.xls" in the same folder.
                            sfd.FileName = Path.ChangeExtension(sfd.FileName, ".xls");
                        }
                        else
                        {
                            this.IsChoosePDFExport = false;
                        }
                    }
                    catch { }

                    this._ExportFile = sfd.FileName;

                    #endregion
                }
                else
                {
                    return;
                }

                //2.只显示设备自己显示的数据,恢复原始数据
                BrareLiaDataSet.LogIIPressureDataTable dataTable = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                double temp = 0.0;
                for (int i = 0; i < dataTable.Count; i++)
                {
                    if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(dataTable[i].Temperature, out temp))
                    {
                        switch (temperatureUnit)
                        {
                            case "℃":
                                break;
                            case "℉":
                                dataTable[i].Temperature = ((temp * 9 / 5) + 32).ToString("F1");
                                break;
                            case "K":
                                // K adds 273.15 to the raw Celsius value and rounds it to one
                                // decimal.
                                dataTable[i].Temperature = (temp + 273.15).ToString("F1");
                                break;
                            default:
                                break;
                        }
                    }
                }

                //ADT681(数据导出)3.更改导出数据
                DataTable recordInfoTable = null;
                // The caller must put the record-info DataTable in Tag. The cast and the row
                // access below fail when Tag is null.
                if (this.Tag != null)
                    recordInfoTable = (DataTable)this.Tag;
                // Row 12, column 1 of that table is where the certificate number is written. It is
                // kept in step with RecordNumber before filling the template.
                if (recordInfoTable.Rows[12][1].ToString() != RecordNumber)
                {
                    recordInfoTable.Rows[12][1] = RecordNumber;
                }

                //4.获取模板路径
                string template = SetTemplatePath(IsShowTemprature);

                try
                {
                    #region 根据导出选项 判断导出文件类型

                    // The wait cursor is restored in the finally block on every path through this
                    // try.
                    this.Cursor = Cursors.WaitCursor;
                    string filePath = sfd.FileName;
                    // The template is copied over any existing target, so re-exporting to the same
                    // name replaces the earlier file.
                    File.Copy(template, filePath, true);

                    // This keeps a read-only attribute inherited from the template from blocking
                    // the writes below.
                    Utilities.RemoveFileReadOnly(filePath);
                    int Count = 0;

                    // Writes the converted rows, the record-info table and the viewColumns list
                    // into the copied workbook at filePath.
                    ExportHelper.DataTable211ExcelbookNPOI(dataTable, recordInfoTable, viewColumns.ToArray(), filePath, "ADT681,ADT672",
                        IsShowTemprature, ref Count, "");

                    //导入快照 
                    string name = "Chart";
                    if (IsShowTemprature)
                    {
                        // Two snapshots are taken only when temperature is shown, because
                        // otherwise the temperature host has been disposed.
                        ExportHelper.ExportExcel(filePath, name, GetChartSnapshot(true), GetChartSnapshot(false), false);
                    }
                    else
                    {
                        ExportHelper.ExportExcel(filePath, name, GetChartSnapshot(true), false);
                    }

                    string resultFileName = filePath;

                    #region pdf转导出 -- 分开保存和输出

                    if (IsChoosePDFExport)
                    {
                        //excleConvertedPDFFile 实际是pdf...                        
                        string tempPDF = sfd.FileName;
                        // For example, "D:\r\A.xls" becomes "D:\r\A.PDF", the name the converter
                        // writes to.
                        var excleConvertedPDFFile = tempPDF.Replace(".xls", ".PDF");

                        // The intermediate .xls is deleted only after a successful conversion. On
                        // failure it is left in place and the method returns without offering to
                        // open anything.
                        if (ExportHelper.XLSConvertToPDF(sfd.FileName, excleConvertedPDFFile))
                        {
                            if (File.Exists(filePath))
                            {
                                try
                                {
                                    File.Delete(filePath);
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }

                        // After a successful conversion, the offer to open points at the PDF
                        // instead of the deleted workbook.
                        resultFileName = excleConvertedPDFFile;
                    }
                    #endregion

                    // "No" is the default button, so pressing Enter does not launch the exported
                    // file.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"],
                        LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        Process.Start(resultFileName);
                    }
                    #endregion

                }
                catch (Exception ex)
                {
                    // A write or conversion error shows the localized failure text rather than the
                    // exception message.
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
                // Failures outside the inner try, such as numbering or Tag access, show the raw
                // exception message.
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }




        /// <summary>
        /// 生成报表文件
        /// </summary>
        /// <param name="fileName"></param>
        public void Export(string fileName, ref List<string> imagePath)
        {
            try
            {
                #region 记录编号和导出编号
                // Numbering follows the same rule as the interactive export: the counter advances
                // only after the record update succeeds.
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    //1.读取配置文件
                    CertificateNumber certNumber = new CertificateNumber();
                    certNumber.LoadSetting();

                    RecordNumber = certNumber.ToString();

                    //导出就编号
                    //给此记录生成编号
                    bool isSetNumber = BrareLia.DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(this.RecordID, RecordNumber);

                    if (isSetNumber)
                    {
                        certNumber.CertNumber = certNumber.CertNumber + 1;
                        certNumber.Save();
                    }
                }
                #endregion

                #region pdf转导出
                try
                {
                    // Contains is case-sensitive, so only ".PDF" in upper case selects PDF. For
                    // example, "r.pdf" is written as a workbook under that same name.
                    if (fileName.Contains(".PDF"))
                    {
                        this.IsChoosePDFExport = true;
                        // The same PDF rule as the interactive export applies. The workbook goes
                        // to the .xls name, then is converted to the .PDF name.
                        fileName = fileName.Replace(".PDF", ".xls");
                    }
                    else
                    {
                        this.IsChoosePDFExport = false;
                    }
                }
                catch { }

                this._ExportFile = fileName;

                #endregion

                //2.只显示设备自己显示的数据,恢复原始数据
                BrareLiaDataSet.LogIIPressureDataTable dataTable = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                // Same conversion as the interactive export: raw Celsius text is kept, and ℉ and K
                // are rewritten with one decimal.
                double temp = 0.0;
                for (int i = 0; i < dataTable.Count; i++)
                {
                    if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(dataTable[i].Temperature, out temp))
                    {
                        switch (temperatureUnit)
                        {
                            case "℃":
                                break;
                            case "℉":
                                dataTable[i].Temperature = ((temp * 9 / 5) + 32).ToString("F1");
                                break;
                            case "K":
                                // K adds 273.15 to the raw Celsius value and rounds it to one
                                // decimal.
                                dataTable[i].Temperature = (temp + 273.15).ToString("F1");
                                break;
                            default:
                                break;
                        }
                    }
                }

                //ADT681(数据导出)3.更改导出数据
                DataTable recordInfoTable = null;
                if (this.Tag != null)
                    recordInfoTable = (DataTable)this.Tag;
                // As in the interactive export, row 12, column 1 of the Tag table receives the
                // certificate number.
                if (recordInfoTable.Rows[12][1].ToString() != RecordNumber)
                {
                    recordInfoTable.Rows[12][1] = RecordNumber;
                }

                //4.获取模板路径
                string template = SetTemplatePath(IsShowTemprature);

                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    string filePath = fileName;
                    // The template copy overwrites any existing file at the caller's path.
                    File.Copy(template, filePath, true);

                    Utilities.RemoveFileReadOnly(filePath);
                    int Count = 0;


                    #region 根据导出选项 判断导出文件类型

                    ExportHelper.DataTable211ExcelbookNPOI(dataTable, recordInfoTable, viewColumns.ToArray(),
                        filePath, "ADT681,ADT672", IsShowTemprature, ref Count, "");

                    //导入快照 
                    string name = "Chart";
                    if (IsShowTemprature)
                    {
                        // Only this call receives imagePath. The single-chart call below does not
                        // update it.
                        ExportHelper.ExportExcel(filePath, name, GetChartSnapshot(true), GetChartSnapshot(false), ref imagePath, false);
                    }
                    else
                    {
                        ExportHelper.ExportExcel(filePath, name, GetChartSnapshot(true), false);
                    }

                    string resultFileName = filePath;

                    #region pdf转导出 -- 分开保存和输出

                    if (IsChoosePDFExport)
                    {
                        //excleConvertedPDFFile 实际是pdf...
                        var excleConvertedPDFFile = fileName.Replace(".xls", ".PDF");

                        // The .xls is removed only when conversion succeeds. Otherwise the user
                        // sees the failure and nothing is opened.
                        if (ExportHelper.XLSConvertToPDF(fileName, excleConvertedPDFFile))
                        {
                            if (File.Exists(fileName))
                            {
                                try
                                {
                                    File.Delete(fileName);
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }

                        resultFileName = excleConvertedPDFFile;
                    }
                    #endregion

                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"],
                        LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        Process.Start(resultFileName);
                    }
                    #endregion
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
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are released here. The chart hosts and grid are released in
            // FormClosing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer生成
        /// <summary>
        /// Designer-built layout. panel1 holds splitter1, panel2 and the grid, and the form holds
        /// panel1, the tool strip and the status strip. Docking and text come from resources.
        /// ItemClicked, both button Clicks, FormClosing and Load are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDPGData));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslTotalRecord = new System.Windows.Forms.ToolStripStatusLabel();
            this.dgvMeasureData = new System.Windows.Forms.DataGridView();
            this.MeasureID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CollectTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Pressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Unit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Temperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbExport = new System.Windows.Forms.ToolStripButton();
            this.tbCancel = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasureData)).BeginInit();
            this.toolStrip1.SuspendLayout();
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
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            this.toolStrip1.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbExport,
            this.tbCancel});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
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
            // panel1
            // 
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.dgvMeasureData);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // frmDPGData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "frmDPGData";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmData_FormClosing);
            this.Load += new System.EventHandler(this.frmData_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasureData)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        } 
        #endregion
    }
}
