/*
 * Shows one stored multi-channel record as a read-only grid plus one time chart per channel, and
 * exports both to an Excel workbook or a PDF. The constructor calls ViewMeasureData, which reads
 * the channel info and per-channel samples, builds tableGlobal with ID, Time and one column per
 * uniquely named channel, binds it to the grid and writes each channel's range and unit into its
 * column tooltip. Charts are then built from tableGlobal one column at a time, and
 * ShowChartViewByColumnNum reads the unit back out of those tooltips, so the grid must be filled
 * first. Both Export overloads copy a language-specific template, write tableGlobal and the table
 * kept in Tag into it, and add chart screenshots taken from the panel by GetChartSnapshot. Closing
 * the form clears the global show-all flag and releases the table and chart hosts.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media.Imaging;
using LanguageSelect;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using BrareLia.Module;

#endregion

namespace BrareLia.Forms {
    public partial class frmDataMPC2 : Form {
        /// <summary>
        /// Display names of the channels in database row order, made unique by ReNameRecordname;
        /// they are the tableGlobal column names from index 2 on and the channel keys for the alarm
        /// lookup.
        /// </summary>
        private List<string> ChannelNames = new List<string>();

        /// <summary>
        /// Set only when an export has drawn a new certificate number and stored it for this
        /// record; otherwise it stays empty, so a caller can tell whether a number was assigned.
        /// </summary>
        public string RecordNumberResult = "";

        /// <summary>
        /// Properties are set before InitializeComponent and ViewMeasureData because the data load
        /// parses StartTime and Interval and queries by RecordID. The count label is hidden while
        /// charts are built, then shown with the grid's row count: 120 rows gives "120" followed by
        /// the localized suffix.
        /// </summary>
        public frmDataMPC2(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber, string Rname, string RNumber) {
            // This global flag stays true for the lifetime of the form and is reset in the
            // FormClosing handler.
            GlobalParameters.IsNeedFhowAllDate = true;
            SN = SerialNumber;
            StartTime = startTime.ToString();
            Interval = interval;
            RecordName = Rname;
            // The table passed in is kept in Tag and read back by both Export overloads as the
            // third source for the workbook.
            Tag = tb;
            RecordNumber = RNumber;
            RecordID = ReCordIDValue;
            InitializeComponent();
            this.MouseWheel += FormSample_MouseWheel;
            LblChatViewPonitNum1.Visible = false;
            DGVdataShow.ShowCellToolTips = true;
            ViewMeasureData(RecordID);
            DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            //show and Get chart List
            if (ChannelNames.Count > 0) {
                // One chart per channel in ChannelNames order; index i maps to tableGlobal column
                // i + 2.
                for (int i = 0; i < ChannelNames.Count; i++) {
                    ElementHost chart = BulidPaintExp();
                    ElementHost chartview = ShowChartViewByColumnNum(tableGlobal, i, chart, ChannelNames[i]);
                    AllChart.Add(chartview);
                }
                // Charts are docked Top, each with a bottom-docked splitter. Adding them in
                // reverse lets channel 0, added last, dock first and sit at the top of the panel.
                // GetChartSnapshot relies on this add order when it reverses the controls back
                // into channel order.
                for (int i = (AllChart.Count - 1); i > -1; i--) {
                    Splitter mysplitter = new Splitter();
                    mysplitter.Dock = DockStyle.Bottom;
               
                    panel1.Controls.Add(AllChart[i]);
                    panel1.Controls.Add(mysplitter);
                }
            }

            LblChatViewPonitNum1.Visible = true;
            LblChatViewPonitNum1.Text = string.Format("{0}{1}", DGVdataShow.Rows.Count, LangService.Resources["ShowRecordCountN"]);
            // The export format preference is copied from the data manager at construction; Export
            // later overrides it with the extension the user picks.
            IsChoosePDFExport = frmDataManager.IsChoosePDF;
        }

        // MPC2 data
        public string RecordID { get; set; }
        public string StartTime { get; set; }
        public string Interval { get; set; }
        public string SN { get; set; }
        public string RecordName { get; set; }
        public string RecordNumber { get; set; }

        /// <summary>
        /// Grid table built by ViewMeasureData: column 0 holds a 1-based ID, column 1 the time,
        /// then one column per channel. The charts and both exports read it; DisposeResource
        /// disposes and nulls it on close.
        /// </summary>
        public DataTable tableGlobal = new DataTable();
        // 打印变量
        private List<ElementHost> AllChart = new List<ElementHost>();

        /// <summary>
        /// Names already handed out by ReNameRecordname. Each new channel name is checked against
        /// this list before it is added, which keeps the DataTable column names distinct.
        /// </summary>
        private List<string> AddedChannelNames = new List<string>();
        /// <summary>
        /// Screenshots taken as each chart is first built; DisposeResource clears the entries.
        /// Export does not read this field and takes fresh screenshots from GetChartSnapshot
        /// instead.
        /// </summary>
        private List<BitmapSource> bitmaps = new List<BitmapSource>();

        public bool IsChoosePDFExport { get; set; }

        /// <summary>
        /// Scrolls the chart panel when the wheel turns over it. The client point is shifted by the
        /// form's Location to approximate screen coordinates before it is tested against the
        /// panel's screen rectangle. AutoScrollPosition takes a positive offset, so with
        /// VerticalScroll.Value 300 and Delta 120 (one notch up) the new position is 180 and the
        /// view moves up.
        /// </summary>
        private void FormSample_MouseWheel(object sender, MouseEventArgs e) {
            Point point = new Point(e.X, e.Y);

            point.Offset(Location.X, Location.Y);

            if (panel1.RectangleToScreen(panel1.DisplayRectangle).Contains(point)) {
                panel1.AutoScrollPosition = new Point(0, panel1.VerticalScroll.Value - e.Delta);
            }
        }

        // End MPC2 Data

        private void tbCancel_Click(object sender, EventArgs e) {
            // Closing raises FormClosing, which runs the cleanup in DisposeResource.
            Close();
        }

        private void tbExport_Click(object sender, EventArgs e) {
            // The form name is the key GetChartSnapshot checks before it takes any screenshots.
            Export("frmDataMPC2");
        }

        /// <summary>
        /// Runs both when the Cancel button closes the form and when it is closed from the window
        /// frame.
        /// </summary>
        private void frmMPC2UploadDataShow_FormClosing(object sender, FormClosingEventArgs e) {
            GlobalParameters.IsNeedFhowAllDate = false;
            DisposeResource();
        }

        private void frmMPC2UploadDataShow_Load(object sender, EventArgs e) {
        }

        /// <summary>
        /// Builds the grid table for one record. Channel info rows supply, by position, the info ID
        /// (0), the range bounds (2 and 3), the unit (4) and the name (5); each channel's samples
        /// are then fetched by that info ID. The row count comes from the first channel, and the
        /// other channels are read at the same row index, so every channel is expected to hold at
        /// least as many samples.
        /// </summary>
        private void ViewMeasureData(string recordID) {
            if (DGVdataShow.Rows.Count > 0) {
                DGVdataShow.Rows.Clear();
            }

            if (string.IsNullOrEmpty(recordID)) {
                return;
            }

            List<string> list = new List<string>();
            List<BrareLiaDataSet.ADT760ChannelDataDataTable> tableall = new List<BrareLiaDataSet.ADT760ChannelDataDataTable>();

            BrareLiaDataSet.ADT760ChannelInfoDataTable tableADT760channelInfo = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);

            List<string> channelRanges = new List<string>();

            for (int i = 0; i < tableADT760channelInfo.Rows.Count; i++) {
                list.Add(tableADT760channelInfo.Rows[i].ItemArray[0].ToString());

                var strChannelName = tableADT760channelInfo.Rows[i].ItemArray[5].ToString();
                // Duplicate names get a suffix here because a DataTable rejects two columns with
                // the same name, and sample values are later stored by column name.
                var msg = ReNameRecordname(strChannelName);
                AddedChannelNames.Add(msg);

                var strChannelName2 = msg;
                // The tooltip text has the form (low-high)unit, for example (0-100)kPa;
                // ShowChartViewByColumnNum later splits it at ')' to get the unit for the chart's
                // left title.
                var strChannelunit = "(" + tableADT760channelInfo.Rows[i].ItemArray[2] + "-" + tableADT760channelInfo.Rows[i].ItemArray[3] + ")" +
                                     tableADT760channelInfo.Rows[i].ItemArray[4];
                channelRanges.Add(strChannelunit);
                ChannelNames.Add(strChannelName2);
            }

            for (int i = 0; i < list.Count; i++) {
                BrareLiaDataSet.ADT760ChannelDataDataTable tableADT760MeasureData = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(list[i]);

                tableall.Add(tableADT760MeasureData);
            }

            // Fetched again for the first channel only to fix the number of rows.
            BrareLiaDataSet.ADT760ChannelDataDataTable table = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(list[0]);

            DataTable temptable = new DataTable();
            DataColumn ID = new DataColumn("ID");
            temptable.Columns.Add(ID);
            DataColumn TimeLong = new DataColumn("Time");
            temptable.Columns.Add(TimeLong);

            foreach (string headText in ChannelNames) {
                DataColumn dataColumn = new DataColumn(headText);
                temptable.Columns.Add(dataColumn);
            }

            // Both values are parsed up front for every record, even when stored times are used; a
            // start time or interval that does not parse throws here.
            DateTime TimeAtStart = DateTime.Parse(StartTime);
            double timeGapDouble = Convert.ToDouble(Interval);

            for (int j = 0; j < table.Rows.Count; j++) {
                DataRow newColumnRow = temptable.NewRow();
                newColumnRow[0] = j + 1;
                // Whether column 3 of the first sample of the first channel is empty picks the
                // time mode for every row. If it is empty, the time is computed: a start of
                // 10:00:00 with interval 5 gives 10:00:15 for j = 3. Otherwise column 3 of the
                // first channel's row j is used as stored.
                if (string.IsNullOrEmpty(tableall[0].Rows[0].ItemArray[3].ToString())) {
                    newColumnRow[1] = TimeAtStart.AddSeconds(timeGapDouble * j);

                    for (int i = 0; i < tableall.Count; i++) {
                        // Empty samples leave the cell as DBNull; other values are rounded to 4
                        // decimals, so 12.345678 becomes 12.3457.
                        if (!string.IsNullOrEmpty(tableall[i].Rows[j].ItemArray[1].ToString())) {
                            newColumnRow[ChannelNames[i]] = Math.Round(Convert.ToDecimal(tableall[i].Rows[j].ItemArray[1]), 4);
                        }
                    }

                    temptable.Rows.Add(newColumnRow);
                }
                else {
                    newColumnRow[1] = tableall[0].Rows[j].ItemArray[3];

                    for (int i = 0; i < tableall.Count; i++) {
                        if (!string.IsNullOrEmpty(tableall[i].Rows[j].ItemArray[1].ToString())) {
                            newColumnRow[ChannelNames[i]] = Math.Round(Convert.ToDecimal(tableall[i].Rows[j].ItemArray[1]), 4);
                        }
                    }

                    temptable.Rows.Add(newColumnRow);
                }
            }

            DGVdataShow.DataSource = temptable;

            for (int i = 0; i < channelRanges.Count; i++) {
                // Channel columns start at index 2, after ID and Time, in the same order as channelRanges.
                DGVdataShow.Columns[2 + i].ToolTipText = channelRanges[i];
            }

            // Only these four fixed column names are localized; channel columns keep their display
            // names as headers.
            for (int i = 0; i < DGVdataShow.ColumnCount; i++) {
                if (DGVdataShow.Columns[i].Name == "ID") {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["ID"];
                }

                if (DGVdataShow.Columns[i].Name == "Time") {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Time"];
                }

                if (DGVdataShow.Columns[i].Name == "Inner_Pressure") {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["Inner_Pressure"];
                }

                if (DGVdataShow.Columns[i].Name == "ExternalA") {
                    DGVdataShow.Columns[i].HeaderText = LangService.Resources["External_Pressure"];
                }
            }

            // With an empty record ID the method returns before this point, leaving no channel
            // names and therefore no charts.
            tableGlobal = temptable;
        }

        /// <summary>
        /// Appends the index of the first earlier name that matches, then checks the result again
        /// until it is unused. With earlier names [P], a new P becomes P_0; with [P, P_0], a third
        /// P becomes P_0 and then P_0_1. It only computes the name; the caller adds it to
        /// AddedChannelNames.
        /// </summary>
        public string ReNameRecordname(string recordName) {
            if (AddedChannelNames.Count > 0) {
                for (int j = 0; j < AddedChannelNames.Count; j++) {
                    if (string.Equals(AddedChannelNames[j], recordName)) {
                        recordName = recordName + "_" + j;

                        return ReNameRecordname(recordName);
                    }
                }
            }

            return recordName;
        }

        /// <summary>
        /// Fills the given chart with column num + 2 of the table plotted against its Time column,
        /// adds alarm lines when the channel has limits and stores a screenshot. Any failure is
        /// swallowed and the chart is returned as far as it got, so one bad channel does not stop
        /// the form from opening.
        /// </summary>
        public ElementHost ShowChartViewByColumnNum(DataTable table, int num, ElementHost ChartViewPressure, string channelName) {
            if (table != null && table.Rows.Count > 0) {
                try {
                    // Only the part of the column name before the first '/' is used for the
                    // localized chart header.
                    string[] titleInstrument = table.Columns[num + 2].ColumnName.Split('/');
                    string strCHTName = titleInstrument[0];
                    ((ChartView) ChartViewPressure.Child).HeaderText = ChartHeadText(strCHTName);
                    double maxValue = double.NaN;
                    double minValue = double.NaN;
                    List<TimeAxisLineChartPoint> datas = new List<TimeAxisLineChartPoint>();
                    if (table.Rows.Count > 0) {
                        //图表数据 save measure table 
                        DateTime timeA = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());

                        // TimeLong is the time elapsed since the first row. A row whose time or
                        // value fails to parse, such as an empty DBNull cell, is logged and left
                        // out of the line.
                        for (int i = 0; i < table.Rows.Count; i++) {
                            try {
                                DateTime time = DateTime.Parse(table.Rows[i].ItemArray[1].ToString());
                                TimeAxisLineChartPoint PaintDatapoint = new TimeAxisLineChartPoint();
                                PaintDatapoint.TimeAt = time;
                                PaintDatapoint.TimeLong = time - timeA;

                                PaintDatapoint.YValue = double.Parse(table.Rows[i].ItemArray[2 + num].ToString());
                                datas.Add(PaintDatapoint);

                                if (double.IsNaN(maxValue) || maxValue < PaintDatapoint.YValue) {
                                    maxValue = PaintDatapoint.YValue;
                                }

                                if (double.IsNaN(minValue) || minValue > PaintDatapoint.YValue) {
                                    minValue = PaintDatapoint.YValue;
                                }
                            }
                            catch (Exception ex) {
                                LogWrapper.Exception(ex);
                            }
                        }
                    }

                    //报警线数据
                    try {
                        // Alarm drawing has its own catch, so a failed limit lookup or parse still
                        // leaves the measured line to be drawn below.
                        ObservableDataSource<TimeAxisLineChartPoint> AlarmLineUp = new ObservableDataSource<TimeAxisLineChartPoint>();
                        ObservableDataSource<TimeAxisLineChartPoint> AlarmLineDown = new ObservableDataSource<TimeAxisLineChartPoint>();
                        AlarmLineUp = new ObservableDataSource<TimeAxisLineChartPoint>();
                        AlarmLineDown = new ObservableDataSource<TimeAxisLineChartPoint>();

                        // Limits are looked up by record and channel display name, so a renamed
                        // duplicate such as P_0 matches only limits stored under that name.
                        NewDataSet.MultiChannelAlarmDataTable alarmTable = MultiChannelAlarm.Instance.GetDataByChannelInfoID(RecordID, channelName);

                        if ((alarmTable != null) && (alarmTable.Rows.Count > 0)) {
                            //上线
                            if (alarmTable[0].IsUpValid.Equals(true.ToString())) {
                                // Each limit is a flat two-point line from the first to the last
                                // sample time at the limit value. The validity flag is compared as
                                // text with true.ToString(), which is "True".
                                TimeAxisLineChartPoint begin = new TimeAxisLineChartPoint();
                                begin.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                begin.TimeLong = new TimeSpan(0, 0, 0);
                                begin.YValue = alarmTable[0].AlarmUp;
                                TimeAxisLineChartPoint end = new TimeAxisLineChartPoint();
                                end.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                end.TimeLong = end.TimeAt - begin.TimeAt;
                                end.YValue = alarmTable[0].AlarmUp;

                                AlarmLineUp.Collection.Add(begin);
                                AlarmLineUp.Collection.Add(end);

                                ((ChartView) ChartViewPressure.Child).AddLineGraph(AlarmLineUp, UcMeterBase.AlarmLineUpColorMainForm,
                                                                                   UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);

                                ((ChartView) ChartViewPressure.Child).IsLegendVisible = false;
                            }

                            //下线
                            if (alarmTable[0].IsDownValid.Equals(true.ToString())) {
                                // Same two-point construction as above, for the lower limit.
                                TimeAxisLineChartPoint begin = new TimeAxisLineChartPoint();
                                begin.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                begin.TimeLong = new TimeSpan(0, 0, 0);
                                begin.YValue = alarmTable[0].AlarmDown;
                                TimeAxisLineChartPoint end = new TimeAxisLineChartPoint();
                                end.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                end.TimeLong = end.TimeAt - begin.TimeAt;
                                end.YValue = alarmTable[0].AlarmDown;

                                AlarmLineDown.Collection.Add(begin);
                                AlarmLineDown.Collection.Add(end);

                                ((ChartView) ChartViewPressure.Child).AddLineGraph(AlarmLineDown, UcMeterBase.AlarmLineDownColorMainForm,
                                                                                   UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);

                                ((ChartView) ChartViewPressure.Child).IsLegendVisible = false;
                            }
                        }
                    }
                    catch {
                    }

                    // The measured series is added after the alarm lines, in red with width 2, and
                    // FitToView then scales the axes to all series.
                    ObservableDataSource<TimeAxisLineChartPoint> dataSource = new ObservableDataSource<TimeAxisLineChartPoint>();
                    dataSource.Collection.Clear();

                    dataSource.AppendMany(datas);

                    ((ChartView) ChartViewPressure.Child).AddLineGraph(dataSource, System.Windows.Media.Colors.Red, 2, table.Columns[num + 2].ColumnName);
                    ((ChartView) ChartViewPressure.Child).IsLegendVisible = false;
                    ((ChartView) ChartViewPressure.Child).FitToView();
                    // Uses the tooltip written by ViewMeasureData: "(0-100)kPa" splits into
                    // "(0-100" and "kPa", and the second part becomes the left axis title.
                    string[] headFont = DGVdataShow.Columns[2 + num].ToolTipText.Split(')');
                    ((ChartView) ChartViewPressure.Child).LeftTitleText = headFont[1];
                    //PDF export
                    bitmaps.Add(((ChartView) ChartViewPressure.Child).plotter.CreateScreenshot());
                }
                catch {
                }
            }

            return ChartViewPressure;
        }

        /// <summary>
        /// Wraps a new WPF ChartView in an ElementHost so it can sit in the WinForms panel. Docking
        /// at Top keeps the fixed height of 583 while the width follows the panel.
        /// </summary>
        public ElementHost BulidPaintExp() {
            ElementHost mchart = new ElementHost();
            mchart.Child = new ChartView(false);
            mchart.Dock = DockStyle.Top;

            mchart.Size = new Size(562, 583);

            return mchart;
        }

        /// <summary>
        /// Falls back to the raw channel name if the localized lookup throws, so an unknown name
        /// still gives a header.
        /// </summary>
        public string ChartHeadText(string ChannelName) {
            string headName = "";
            try {
                headName = LangService.Resources[ChannelName] + " " + LangService.Resources["Unit_ChannelChart"];
            }
            catch {
                headName = ChannelName + " " + LangService.Resources["Unit_ChannelChart"];
            }

            return headName;
        }

        /// <summary>
        ///     文件导出
        /// </summary>
        public void Export(string whichForm) {
            // Asks for a target file, assigns a certificate number if the record has none, writes
            // the workbook from the template and adds the chart images. For PDF it converts a
            // temporary workbook and then deletes it. Failures are logged and shown, and
            // cancelling the dialog ends the export with nothing written.
            try {
                if (IsChoosePDFExport) {
                    // Checked only when PDF is already preferred; the extension chosen in the
                    // dialog can still switch the format afterwards.
                    if (!ExportHelper.IsReadyToTurnPDF()) {
                        return;
                    }
                }

                SaveFileDialog saveFileDialog = new SaveFileDialog();

                string directory = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(directory)) {
                    directory = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }

                saveFileDialog.InitialDirectory = directory;
                string excelFilter = string.Empty;
                string excelFilterStr = "Excel Files(*.xls)|*.xls";
                string pdfFilterStr = "PDF File(*.PDF)|*.PDF";

                // The preferred format's filter goes first, so the dialog opens on it.
                if (!IsChoosePDFExport) {
                    excelFilter = excelFilterStr + "|" + pdfFilterStr;
                }
                else {
                    excelFilter = pdfFilterStr + "|" + excelFilterStr;
                }

                saveFileDialog.Filter = excelFilter;

                saveFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                // The default name is SN alone, or SN_RecordName when a record name exists.
                if (string.IsNullOrEmpty(RecordName)) {
                    saveFileDialog.FileName = SN;
                }

                if (!string.IsNullOrEmpty(RecordName)) {
                    saveFileDialog.FileName = SN + "_" + RecordName;
                }

                if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                    // A number is drawn from the certificate settings only if the record has none.
                    // The counter advances and is saved only after the database accepts the
                    // number, so a failed update reuses the same number next time.
                    if (string.IsNullOrEmpty(RecordNumber)) {
                        CertificateNumber certNumber = new CertificateNumber();

                        certNumber.LoadSetting();
                        RecordNumber = certNumber.ToString();
                        bool result = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                        if (result) {
                            certNumber.CertNumber++;
                            certNumber.Save();
                            RecordNumberResult = RecordNumber;
                        }
                    }

                    try {
                        // Choosing .PDF sets the PDF flag and renames the target to .xls; later
                        // that name is turned into the PDF path by replacing .xls with .PDF.
                        if (Path.GetExtension(saveFileDialog.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase)) {
                            IsChoosePDFExport = true;
                            saveFileDialog.FileName = Path.ChangeExtension(saveFileDialog.FileName, ".xls");
                        }
                        else {
                            IsChoosePDFExport = false;
                        }
                    }
                    catch {
                    }
                }
                else {
                    return;
                }

                BrareLiaDataSet.LogIIPressureDataTable LI801Pressure = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                BrareLiaDataSet.ADT760ChannelInfoDataTable ADT760ChannelInfo = BrareLia.DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable table = null;
                // Tag holds the table passed to the constructor and may be null.
                if (Tag != null) {
                    table = (DataTable) Tag;
                }

                var templateFilePath = SetTemplatePath();
                #region

                try {
                    Cursor = Cursors.WaitCursor;

                    // For PDF the workbook is first written to a temporary path; for Excel it is
                    // written straight to the chosen file.
                    string excelName = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : saveFileDialog.FileName;

                    // The template is copied over the target, overwriting any existing file,
                    // before the sheets are written into it.
                    File.Copy(templateFilePath, excelName, true);

                    Utilities.RemoveFileReadOnly(excelName); ;

                    // Column names are passed in tableGlobal order: ID, Time, then the channels.
                    List<string> columnNames = new List<string>();

                    for (int i = 0; i < tableGlobal.Columns.Count; i++) {
                        columnNames.Add(tableGlobal.Columns[i].ColumnName);
                    }

                    // nSheet starts at 1 and is passed by reference so the helper can advance it.
                    var nSheet = 1;
                    ExportHelper.DataTableMPC2ExcelbookNPOI(ADT760ChannelInfo, tableGlobal, table, columnNames.ToArray(), excelName, "MPC2Upload", ref nSheet);

                    string sheetName = "Chart";

                    // Screenshots are retaken here, after FitToView on each chart, rather than
                    // read from the bitmaps field.
                    List<BitmapSource> bitmaps = GetChartSnapshot(whichForm);

                    ExportHelper.ExportExcel(excelName, sheetName, bitmaps, templateFilePath);

                    string fileName = excelName;

                    if (IsChoosePDFExport) {
                        string temp = saveFileDialog.FileName;
                        fileName = temp.Replace(".xls", ".PDF");
                        // The temporary workbook is deleted only after a successful conversion; a
                        // failed conversion shows the error and skips the open prompt.
                        if (ExportHelper.XLSConvertToPDF(excelName, fileName)) {
                            if (File.Exists(excelName)) {
                                try {
                                    File.Delete(excelName);
                                }
                                catch {
                                }
                            }
                        }
                        else {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                            return;
                        }
                    }

                    // No is the default button; Yes opens the written file with its associated
                    // program.
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"],
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                        Process.Start(fileName);
                    }
                }
                catch (Exception ex) {
                    LogWrapper.Exception(ex);

                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
                finally {
                    // Runs on every path out of the inner block, including the early return after
                    // a failed conversion.
                    Cursor = Cursors.Arrow;
                }

                #endregion
            }
            catch (Exception ex) {
                // Catches failures outside the inner block, such as in the dialog or the data
                // queries, and shows the raw exception message.
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        // 生成报表使用
        public void Export(string whichForm, ref int sheetNum, string path, ref List<string> imagePathList) {
            // Report-generation variant: it writes to the given path with no dialog, no PDF
            // conversion and no open prompt. sheetNum is reset to 1 and returned as advanced by
            // the helper, and imagePathList is passed by reference to ExportHelper.ExportExcel
            // along with the chart images. The certificate number is assigned by the same rule as
            // in the interactive export.
            try {
                #region 验证证书编号

                if (string.IsNullOrEmpty(RecordNumber)) {
                    CertificateNumber certNumber = new CertificateNumber();

                    certNumber.LoadSetting();
                    RecordNumber = certNumber.ToString();
                    bool result = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                    if (result) {
                        certNumber.CertNumber++;
                        certNumber.Save();
                        RecordNumberResult = RecordNumber;
                    }
                }

                #endregion

                BrareLiaDataSet.LogIIPressureDataTable LI801Pressure = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                BrareLiaDataSet.ADT760ChannelInfoDataTable ADT760ChannelInfo = BrareLia.DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);
                DataTable table = null;
                if (Tag != null) {
                    table = (DataTable) Tag;
                }

                var templateFilePath = SetTemplatePath();
                #region

                try {
                    Cursor = Cursors.WaitCursor;

                    string excelName = path;

                    File.Copy(templateFilePath, excelName, true);

                    Utilities.RemoveFileReadOnly(excelName);

                    List<string> columnNames = new List<string>();

                    for (int i = 0; i < tableGlobal.Columns.Count; i++) {
                        columnNames.Add(tableGlobal.Columns[i].ColumnName);
                    }

                    sheetNum = 1;
                    ExportHelper.DataTableMPC2ExcelbookNPOI(ADT760ChannelInfo, tableGlobal, table, columnNames.ToArray(), excelName, "MPC2Upload",
                                                            ref sheetNum);

                    string sheetName = "Chart";

                    List<BitmapSource> bitmaps = GetChartSnapshot(whichForm);

                    ExportHelper.ExportExcel(excelName, sheetName, bitmaps, ref imagePathList);
                }
                catch (Exception ex) {
                    LogWrapper.Exception(ex);

                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
                finally {
                    Cursor = Cursors.Arrow;
                }

                #endregion
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        ///     设置报表路径
        /// </summary>
        public static string SetTemplatePath() {
            // Chooses the workbook template from the TemplateStyle INI value and the current
            // language name. In Custom mode the file lives in the custom template directory and,
            // if it is absent, is first seeded by copying the bundled template of the same name.
            // Otherwise the bundled template under the startup Templates folder is used directly.
            string path = string.Empty;
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom") {
                path = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_MultiChannels_MPC2.xls", SoftwareLangService.CurrentLanguageName);

                if (!File.Exists(path)) {
                    File.Copy(System.Windows.Forms.Application.StartupPath + string.Format("\\Templates\\Template_{0}_MultiChannels_MPC2.xls", SoftwareLangService.CurrentLanguageName),
                              path);
                }
            }
            else {
                path = System.Windows.Forms.Application.StartupPath   + string.Format("\\Templates\\Template_{0}_MultiChannels_MPC2.xls", SoftwareLangService.CurrentLanguageName);
            }

            return path;
        }

        public List<BitmapSource> GetChartSnapshot(string formName) {
            // Returns screenshots of the chart hosts in panel1, but only when formName is
            // "frmDataMPC2"; any other name yields an empty list. The type check skips the
            // splitters. Controls enumerate in add order, last channel first, so the list is
            // reversed into channel order. Any exception also yields an empty list.
            try {
                List<BitmapSource> bitMaps = new List<BitmapSource>();
                foreach (Control c in panel1.Controls) {
                    if (c is ElementHost) {
                        if (formName.Equals("frmDataMPC2")) {
                            ElementHost ce = (ElementHost) c;
                            ((ChartView) ce.Child).FitToView();
                            BitmapSource tempBs = ((ChartView) ce.Child).plotter.CreateScreenshot();
                            bitMaps.Add(tempBs);
                        }
                    }
                }

                if (bitMaps != null && bitMaps.Count > 0) {
                    bitMaps = bitMaps.ToArray().Reverse().ToList();
                }

                return bitMaps;
            }
            catch {
                return new List<BitmapSource>();
            }
        }

        //Close Form List out of range
        private void DisposeResource() {
            // Releases what the form built (the grid table, each chart host and the stored
            // screenshots) and drops the references afterwards. Errors are swallowed so that a
            // failure here does not stop the form from closing.
            try {
                tableGlobal.Dispose();
                if (tableGlobal != null) {
                    tableGlobal = null;
                }

                if (AllChart != null) {
                    for (int i = 0; i < AllChart.Count; i++) {
                        AllChart[i].Dispose();

                        if (AllChart[i] != null) {
                            AllChart[i] = null;
                        }
                    }
                }

                if (bitmaps != null) {
                    for (int i = 0; i < bitmaps.Count; i++) {
                        bitmaps[i] = null;
                    }
                }
            }
            catch {
            }
        }
    }
}
