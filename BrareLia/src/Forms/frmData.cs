/*
 * Shows the pressure measurements of one record as a grid and as a pressure-over-time chart, and
 * exports both to an .xls workbook. The one-argument constructor loads the rows, fills the grid
 * and the chart, sets the status text, then applies line styling from the Theme\Profile INI. The
 * two-argument constructor can add an export mode, in which Load starts a short timer whose tick
 * opens a save dialog and sets DialogResult to Yes (path in ExportFile) or Cancel. Export copies a
 * language-specific template to the chosen path, then writes the table and a chart snapshot into
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using ConstKit.Windows.Drawing;

using NLog;

using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;

using LanguageSelect;

namespace BrareLia.Forms {
     public partial class frmData : Form {
          /// <summary>
          /// Columns left visible in the grid and passed to the Excel export as its column list;
          /// CollectTime is not in it, so ViewMeasureData hides that column.
          /// </summary>
          private List<string> viewColumns = new List<string>() { "MeasureID", "Pressure", "Unit", "Temperature" };
          /// <summary>
          /// Started only in export mode, from frmData_Load.
          /// </summary>
          private Timer timer = new Timer();
          /// <summary>
          /// Set by the two-argument constructor after the one-argument constructor has already
          /// loaded the data.
          /// </summary>
          private bool export = false;
          private string RecordID = string.Empty;

          /// <summary>
          /// Default file name offered by both save dialogs; the caller sets it before the form is
          /// shown.
          /// </summary>
          private string _RecordName = string.Empty;
          public string RecordName {
               get { return _RecordName; }
               set { _RecordName = value; }
          }
          /// <summary>
          /// Filled by either save dialog; cancelling leaves the previous value, which is empty on
          /// a new form.
          /// </summary>
          private string _ExportFile = "";
          public string ExportFile {
               get { return _ExportFile; }
          }

          /// <summary>
          /// 构造函数
          /// </summary>
          /// <param name="recordID"></param>
          public frmData(string recordID) {
               // Must run first, since the chart and grid used below are created here.
               InitializeComponent();
               RecordID = recordID;

               // English chart text unless the software language is zh-CN or zh-TW, both of which
               // get the Chinese setting.
               chartMeasureData.Language = Language.en_us;
               if (SoftwareLangService.CurrentLanguageName.Equals("zh-CN") || SoftwareLangService.CurrentLanguageName.Equals("zh-TW"))
                    chartMeasureData.Language = Language.zh_cn;
               chartMeasureData.XCaption = LangService.Resources["XCaption"];
               chartMeasureData.YCaption = LangService.Resources["Pressure"];
               chartMeasureData.CaptionFont = (Font)LangService.ChartFontDicts[SoftwareLangService.CurrentLanguageName];

               // Order matters: ViewMeasureData rebuilds the "Pressure" line and colours it red,
               // and ReadChartUserConfig then overrides that styling, so swapping these would lose
               // the user settings.
               ViewMeasureData(recordID);
               ShowRecordCount();

               ReadChartUserConfig();
          }

          /// <summary>
          /// 导出时使用的构造函数
          /// </summary>
          /// <param name="recordID"></param>
          /// <param name="isExport"></param>
          public frmData(string recordID, bool isExport) : this(recordID) {
               export = isExport;
               // Attached in both modes, but frmData_Load only starts the timer when export is
               // true.
               Load += new EventHandler(frmData_Load);

               if (export) {
                    // Deferring the dialog to a 10 ms tick lets Load return and the form appear
                    // before the modal save dialog opens.
                    timer.Interval = 10;
                    timer.Tick += new EventHandler(timer_Tick);
               }
          }

          /// <summary>
          /// 导出时弹出对话框
          /// </summary>
          /// <param name="sender"></param>
          /// <param name="e"></param>
          void timer_Tick(object sender, EventArgs e) {
               // Stopped first so the dialog opens once; a running timer would keep ticking inside
               // the dialog's message loop and open more dialogs.
               timer.Stop();

               SaveFileDialog f = new SaveFileDialog();
               f.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
               f.Filter = "Excel Files(*.xls)|*.xls";
               f.Title = LangService.Resources["DataManager_ExportFile"];
               f.FileName = RecordName;
               if (f.ShowDialog() == DialogResult.OK) {
                    _ExportFile = f.FileName;
                    // On a form shown with ShowDialog, setting DialogResult closes it; Yes rather
                    // than OK tells the caller a file was chosen.
                    DialogResult = DialogResult.Yes;
               }
               else {
                    DialogResult = DialogResult.Cancel;
               }
          }

          void frmData_Load(object sender, EventArgs e) {
               if (export) {
                    timer.Start();
               }
          }

          /// <summary>
          /// 获取图表快照
          /// </summary>
          /// <returns></returns>
          public System.Drawing.Bitmap GetChartSnapshot() {
               // Image of the chart as currently drawn, including any zoom or pan.
               System.Drawing.Bitmap bmp = chartMeasureData.SnapShot();

               return bmp;
          }

          /// <summary>
          /// 读取图表形状
          /// </summary>
          private void ReadChartUserConfig() {
               // All values are read before any is applied, so a read failure such as a LineWidth
               // that does not parse leaves the line as ViewMeasureData drew it; any exception is
               // swallowed without a message.
               try {
                    //从配置文件获取配置信息
                    Color color = Color.FromName(BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + "\\Theme\\Profile", "LineProperty", "LineColor"));
                    float width = float.Parse(BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + "\\Theme\\Profile", "LineProperty", "LineWidth"));
                    string mark = BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + "\\Theme\\Profile", "LineProperty", "LineMark");
                    // Only the exact text "True" turns a setting on; "true", an empty value or
                    // anything else means false.
                    bool showline = (BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + "\\Theme\\Profile", "LineProperty", "ShowLine") == "True" ? true : false);
                    bool showname = (BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + "\\Theme\\Profile", "LineProperty", "ShowName") == "True" ? true : false);
                    bool showline_coordinate = (BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + "\\Theme\\Profile", "LineProperty", "ShowCoordinates") == "True" ? true : false);

                    //根据配置设置图线控件的属性
                    chartMeasureData.Lines["Pressure"].Pen.Color = color;
                    chartMeasureData.Lines["Pressure"].Pen.Width = width;

                    // An unknown or empty mark name gives no point markers.
                    switch (mark)
                    {
                         case "Circle":
                              chartMeasureData.Lines["Pressure"].MarkStyle = LineMarkingStyle.Circle;
                              break;
                         case "Rectangle":
                              chartMeasureData.Lines["Pressure"].MarkStyle = LineMarkingStyle.Rectangle;
                              break;
                         case "SolidCircle":
                              chartMeasureData.Lines["Pressure"].MarkStyle = LineMarkingStyle.SolidCircle;
                              break;
                         case "SolidRectangle":
                              chartMeasureData.Lines["Pressure"].MarkStyle = LineMarkingStyle.SolidRectangle;
                              break;
                         default:
                              chartMeasureData.Lines["Pressure"].MarkStyle = LineMarkingStyle.Null;
                              break;
                    }

                    chartMeasureData.Lines["Pressure"].Visible = showline;
                    chartMeasureData.Lines["Pressure"].ShowName = showname;
                    chartMeasureData.Lines["Pressure"].ShowPointCoordinate = showline_coordinate;
               }
               catch { }
          }

          /// <summary>
          /// 显示数据记录
          /// </summary>
          /// <param name="recordID">数据记录ID</param>
          private void ViewMeasureData(string recordID) {
               // An empty id leaves the grid unbound, so ShowRecordCount then reports zero
               // records.
               if (string.IsNullOrEmpty(recordID)) {
                    return;
               }

               // Cleared so the "Pressure" line is built again from this record only.
               chartMeasureData.Lines.Clear();

               BrareLiaDataSet.LogIIPressureDataTable dt = LogIIPressure.Instance.GetDataByRecordID(recordID);

               //若测量数据不连续，则重新编号
               if (dt != null && dt.Rows.Count>0 && !dt[0].IsMeasureIDNull() && dt[0].MeasureID != 1) {
                    // Renumbers only when the first row's id is set and is not 1: ids 5, 6, 8
                    // become 1, 2, 3, while 1, 3, 4 stays as it is. Only this in-memory table
                    // changes; nothing here writes it back.
                    for (int i = 0; i < dt.Count; i++) {
                         dt[i].MeasureID = i + 1;
                    }
               }

               dgvMeasureData.DataSource = dt;

               if (dgvMeasureData.Columns.Count > 0) {
                    // Widths follow the grid's current width; for 800 pixels: MeasureID 120,
                    // Pressure 200, Unit 120, Temperature 400, CollectTime 800 - 360 - 10 = 430.
                    int tableWidth = dgvMeasureData.Width;
                    dgvMeasureData.Columns["MeasureID"].Width = (int)(tableWidth * 0.15);
                    dgvMeasureData.Columns["MeasureID"].HeaderText = LangService.Resources["DataManager_ExportID"];
                    dgvMeasureData.Columns["Pressure"].Width = (int)(tableWidth * 0.25);
                    dgvMeasureData.Columns["Unit"].Width = (int)(tableWidth * 0.15);
                    dgvMeasureData.Columns["Temperature"].Width = (int)(tableWidth * 0.5);
                    dgvMeasureData.Columns["CollectTime"].Width = tableWidth - (int)(tableWidth * 0.45) - 10;
                    dgvMeasureData.Columns["CollectTime"].DefaultCellStyle.Format = "G";

                    // Hides every column not named in viewColumns, including CollectTime and any
                    // others the table brings.
                    for (int i = 0; i < dgvMeasureData.ColumnCount; i++) {
                         if (!viewColumns.Contains(dgvMeasureData.Columns[i].Name)) {
                              dgvMeasureData.Columns[i].Visible = false;
                         }
                    }
               }

               //显示坐标图
               if (chartMeasureData.Lines.Count == 0) {
                    BrareLiaDataSet.LogIIPressureDataTable dtMeasures = dgvMeasureData.DataSource as BrareLiaDataSet.LogIIPressureDataTable;
                    if (dtMeasures != null && dtMeasures.Count > 0) {
                         // X values are minutes since the first row's CollectTime; a row taken 90
                         // seconds later plots at x = 1.5.
                         var firstDt = dtMeasures[0].CollectTime;
                         try {
                              float pressure;
                              // The first pressure gates the whole chart: if it does not parse, no
                              // line is drawn. If a later conversion throws, the points added so
                              // far remain, but the fit and redraw below are skipped.
                              if (DataFormatter.TryFloat(dtMeasures[0].Pressure, out pressure)) {
                                   // Adding the first point creates the "Pressure" line that the
                                   // next line colours red.
                                   chartMeasureData.AppendPoints("Pressure", 0, pressure);
                                   chartMeasureData.Lines["Pressure"].Pen.Color = Color.Red;
                                   for (int i = 1; i < dtMeasures.Count; i++) {
                                        chartMeasureData.AppendPoints("Pressure", (float)(dtMeasures[i].CollectTime - firstDt).TotalMinutes, DataFormatter.ToFloat(dtMeasures[i].Pressure));
                                   }
                                   // Fits the view to all points before redrawing.
                                   chartMeasureData.FullScreen();
                                   chartMeasureData.Refresh();
                              }
                         }
                         catch { }
                    }
               }
          }

          /// <summary>
          /// 显示测量数据记录条数
          /// </summary>
          private void ShowRecordCount() {
               // AllowUserToAddRows is false, so this counts data rows only. Resource texts exist
               // for 0 and 1; other counts are prefixed as a number, e.g. "25" followed by the
               // ShowRecordCountN text.
               int count = dgvMeasureData.Rows.Count;
               if (count == 0) {
                    tsslTotalRecord.Text = LangService.Resources["ShowRecordCount0"];
               }
               else if (count == 1) {
                    tsslTotalRecord.Text = LangService.Resources["ShowRecordCount1"];
               }
               else {
                    tsslTotalRecord.Text = string.Format("{0}{1}", count, LangService.Resources["ShowRecordCountN"]);
               }
          }

          /// <summary>
          /// 菜单点击事件处理
          /// </summary>
          /// <param name="sender"></param>
          /// <param name="e"></param>
          private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
               // Cancel closes the form; Export keeps it open.
               if (e.ClickedItem.Equals(tbCancel)) {
                    Close();
               }
               else if (e.ClickedItem.Equals(tbExport)) {
                    Export();
               }
          }

          /// <summary>
          /// 导出数据
          /// </summary>
          void Export() {
               // The outer handler shows the raw exception message for dialog or data-loading
               // failures; the inner one shows a localized failure message for errors while
               // writing the file.
               try {
                    SaveFileDialog sfDialog = new SaveFileDialog();
                    sfDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    sfDialog.Filter = "Excel Files(*.xls)|*.xls";
                    sfDialog.Title = LangService.Resources["DataManager_ExportFile"];
                    sfDialog.FileName = RecordName;
                    if (sfDialog.ShowDialog() == DialogResult.OK) {
                         // Cancelling returns at once and leaves ExportFile holding its earlier
                         // value.
                         _ExportFile = sfDialog.FileName;
                    }
                    else return;

                    // Reads the rows again from the data layer rather than from the grid.
                    DataTable pressureDT = LogIIPressure.Instance.GetDataByRecordID(RecordID);
                    DataTable recordDT = null;
                    // Tag is an optional record table set by the caller; anything other than a
                    // DataTable makes this cast throw, and the outer handler reports it.
                    if (this.Tag != null) recordDT = (DataTable)this.Tag;

                    string templatePath = SetTemplatePath();

                    try {
                         this.Cursor = Cursors.WaitCursor;

                         string xlsPath = ExportFile;
                         // The template overwrites the chosen file, so each export starts from a
                         // fresh template; the table and then the chart are written into that
                         // copy.
                         File.Copy(templatePath, xlsPath, true);

                         //导出数据表
                         ExcelExportTools.DataTableToExcelbook(pressureDT, recordDT, viewColumns.ToArray(), xlsPath);

                         //导出曲线图
                         Bitmap map = chartMeasureData.SnapShot();
                         // Sheet the chart snapshot is placed in.
                         string sheetName = "Chart";
                         ExcelExportTools.ExportExcel(xlsPath, sheetName, map);

                         // No is the default button, so pressing Enter does not open the file.
                         if (MessageBox.Show(string.Format("{0}\r\n{1}", LangService.Resources["DataManager_ExportSuccess"], LangService.Resources["DataManager_OpenDocument"]),
                              LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                              Process.Start(xlsPath);
                         }
                    }
                    catch (Exception ex) {
                         LogWrapper.Exception(ex);
                         MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally {
                         this.Cursor = Cursors.Arrow;
                    }
               }
               catch (Exception ex) {
                    LogWrapper.Exception(ex);
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
               }
          }

          /// <summary>
          /// 设置模板路径
          /// </summary>
          /// <returns>模板路径</returns>
          private string SetTemplatePath()
          {
               // Resolves the template path: the bundled Template_en-US.xls for en-US, otherwise
               // the bundled Template_{language}.xls. When TemplateStyle.ini says "Custom", it
               // uses the copy in LogIIFolder.TemplateFolder, first copying it from the bundled
               // template if it is not there yet, so later exports reuse that copy. A missing
               // bundled file makes File.Copy throw, here or in Export.
               string templatePath = string.Empty;
               templatePath = System.Windows.Forms.Application.StartupPath + "\\Templates\\Template_en-US.xls";

               if (!SoftwareLangService.CurrentLanguageName.Equals("en-US"))
               {
                    templatePath = System.Windows.Forms.Application.StartupPath + string.Format("\\Templates\\Template_{0}.xls", SoftwareLangService.CurrentLanguageName);
               }

               string style = BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + "\\Data\\TemplateStyle.ini", "TemplateStyle", "TemplateStyle");
               if (style == "Custom")
               {
                    templatePath = LogIIFolder.TemplateFolder + string.Format("\\Template_{0}.xls", SoftwareLangService.CurrentLanguageName);
                    if (!File.Exists(templatePath))
                    {
                         File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}.xls", SoftwareLangService.CurrentLanguageName), templatePath);
                    }
               }

               return templatePath;
          }
     }
}
