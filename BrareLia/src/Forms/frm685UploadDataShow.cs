/*
 * Shows the measurement data stored under one record ID as a table and as charts, and exports both
 * to an Excel or PDF report. The constructor calls ViewMeasureData first. It reads the matching
 * records, gives each channel a unique name and a random color, and builds tableGlobal with the
 * columns ID, Time and one column per channel. It also fills unitList and ChannelColorList, which
 * share the same index order. The per-channel chart builder then plots column 2 + i of tableGlobal
 * and registers each non-empty curve in chartLineAdders. The parameterless overload groups those
 * curves by unit into merged charts on panel2. Export later reads tableGlobal and takes
 * screenshots of the panel2 charts, so it depends on that loading order having completed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media.Imaging;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using BrareLia.Module;
using Selbera.DynamicDataDisplay.Controls.Points;
using LanguageSelect;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;

namespace BrareLia.Forms
{
    /// <summary>
    /// Form that lists a record's channel values in a grid and plots them. The grid and the charts
    /// are built once, in the constructor.
    /// </summary>
    public class frm685UploadDataShow : Form
    {
        /// <summary>
        /// Seeded from frmDataManager.IsChoosePDF. Export overwrites it from the extension the user
        /// picks, and it then decides the filter order and whether the workbook is converted to
        /// PDF.
        /// </summary>
        public bool IsChoosePDFExport { get; set; }
        public string RecordID { get; set; }////记录的的ID
        public string StartTime { get; set; }////开始时间值
        public string Interval { get; set; }///间隔的秒数
        public string SN { get; set; }////表的序列号
        public string RecordName { get; set; }//\\\文件名
        public string RecordNumber { get; set; }
        /// <summary>
        /// Stays empty until Export issues a new certificate number and the database update for it
        /// succeeds. Callers read it to learn the number that was assigned.
        /// </summary>
        public string RecordNumberResult = "";//若原来没有则产生新的
        /// <summary>
        /// Holds one unit string per accepted record, in the same order as ChannelColorList. An
        /// entry is added even when it is empty, so that unitList[i] always belongs to channel
        /// column 2 + i.
        /// </summary>
        List<string> unitList = new List<string>();//单位列表，根据通道数量添加所有的单位，对于每个Column

        /// <summary>
        /// Holds one entry per channel. Each Name equals the matching column name in tableGlobal,
        /// and the chart code reads R, G and B from it to color the curves.
        /// </summary>
        List<LineColor> ChannelColorList = new List<LineColor>();//通道 颜色

        /// <summary>
        /// Replaced at the end of ViewMeasureData. Chart building and both Export overloads read
        /// its rows and column names.
        /// </summary>
        public DataTable tableGlobal = new DataTable();


        /// <summary>
        /// Per-channel chart hosts placed on panel1. Only charts that plotted at least one point
        /// are kept. DisposeResource disposes these hosts.
        /// </summary>
        List<ElementHost> AllChart = new List<ElementHost>();
        /// <summary>
        /// Merged chart hosts, one per distinct unit, placed on panel2. GetChartSnapshot later
        /// reads them back from panel2.Controls.
        /// </summary>
        List<ElementHost> AllChart2 = new List<ElementHost>();
        /// <summary>
        /// Channel names handed out so far. ReNameRecordname checks new names against this list,
        /// and the caller appends each result.
        /// </summary>
        List<string> AddedChannelNames = new List<string>(); //已经存储的记录名
        /// <summary>
        /// One entry per non-empty channel chart, holding its unit, color and data source. The
        /// parameterless ShowChartViewByColumnNum groups these entries by unit.
        /// </summary>
        private List<ChartLineAdder> chartLineAdders = new List<ChartLineAdder>(); ////合并图表集合

        /// <summary>
        /// Screenshots taken as each chart is built. DisposeResource releases the references when
        /// the form closes.
        /// </summary>
        private List<BitmapSource> bitmaps = new List<BitmapSource>();////合并图表后的截图

        /// <summary>
        ///  此窗体用于显示例如频率，通道记录测量值列表，以及源信号输出对应输出值
        /// </summary>
        /// <param name="ReCordIDValue">数据记录的ID</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="interval">间隔</param>
        /// <param name="tb">数据</param>
        public frm685UploadDataShow(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber, string Rname, string RNumber)
        {
            // The global flag is set while the form is open; FormClosing sets it back to false.
            GlobalParameters.IsNeedFhowAllDate = true;
            SN = SerialNumber;
            StartTime = startTime.ToString();
            Interval = interval;
            RecordName = Rname;
            // Tag keeps the caller's table. Both Export overloads cast it back to a DataTable and
            // pass it to the workbook writer.
            Tag = tb;
            RecordNumber = RNumber;
            RecordID = ReCordIDValue;


            // InitializeComponent must run before any control below is touched, because the
            // designer creates those controls.
            InitializeComponent();
            // Wheel events on the form scroll panel1 when the pointer is over it; see
            // FormSample_MouseWheel.
            MouseWheel += FormSample_MouseWheel;
            // The count label stays hidden while loading. It is shown again after the try block,
            // so it appears even if loading threw and the exception was only logged.
            LblChatViewPonitNum1.Visible = false;
            DGVdataShow.ShowCellToolTips = true;////使能提示
            try
            {
                #region old

                // ViewMeasureData must run first. It fills ChannelColorList, unitList and
                // tableGlobal, which the chart loop below indexes by channel position.
                ViewMeasureData(RecordID);
                // tabPage1 holds panel1, so removing it leaves only the merged charts of panel2
                // visible. The per-channel charts are still built, because building them is what
                // fills chartLineAdders.
                tabControl1.TabPages.Remove(tabPage1);
                // 设置DataGridView column的文字换行
                DGVdataShow.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;

                //异通道图表显示
                if (ChannelColorList.Count > 0)
                {
                    // Index i selects column i + 2 of tableGlobal, ChannelColorList[i] and
                    // unitList[i]. Each pass gets a fresh chart host from BulidPaintExp.
                    for (int i = 0; i < ChannelColorList.Count; i++)
                    {
                        ElementHost ChartSizeRtd = BulidPaintExp();
                        bool bIsEmpty;
                        ElementHost RtdCharView = ShowChartViewByColumnNum(tableGlobal, i, ChartSizeRtd, ChannelColorList[i], out bIsEmpty);
                        // A chart with no plotted points is dropped, so AllChart can end up
                        // shorter than ChannelColorList.
                        if (!bIsEmpty)
                        {
                            AllChart.Add(RtdCharView);
                        }

                    }
                    // A single chart is set to Fill the panel. When there are several, each keeps
                    // the Top dock from BulidPaintExp and is paired with a bottom-docked Splitter.
                    if (AllChart.Count == 1)
                    {
                        Splitter splitter = new Splitter();
                        splitter.Dock = DockStyle.Bottom;
                        AllChart[0].Dock = DockStyle.Fill;
                        panel1.Controls.Add(AllChart[0]);
                        panel1.Controls.Add(splitter);
                    }
                    else
                    {
                        // Walks AllChart from the last entry to the first. Each chart is added to
                        // panel1 followed by its own Splitter.
                        for (int i = AllChart.Count - 1; i > -1; i--)
                        {
                            Splitter splitter = new Splitter();
                            splitter.Dock = DockStyle.Bottom;
                            panel1.Controls.Add(AllChart[i]);
                            panel1.Controls.Add(splitter);
                        }
                    }

                    // Must run after the loop above, because it only groups curves that the
                    // per-channel calls registered in chartLineAdders.
                    var charts = ShowChartViewByColumnNum();
                    if (charts.Count > 0)
                    {
                        AllChart2.AddRange(charts);
                        if (AllChart2.Count == 1)
                        {
                            Splitter splitter = new Splitter();
                            splitter.Dock = DockStyle.Bottom;
                            AllChart2[0].Dock = DockStyle.Fill;
                            panel2.Controls.Add(AllChart2[0]);
                            panel2.Controls.Add(splitter);
                        }
                        else
                        {
                            for (int i = AllChart2.Count - 1; i > -1; i--)
                            {
                                Splitter splitter = new Splitter();
                                splitter.Dock = DockStyle.Bottom;
                                panel2.Controls.Add(AllChart2[i]);
                                panel2.Controls.Add(splitter);
                            }
                        }
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {

                // A failure anywhere in loading is logged and does not stop the form opening;
                // whatever was built before the failure is still shown.
                LogWrapper.Exception(ex);
            }

            LblChatViewPonitNum1.Visible = true;
            // Label text is the grid's row count followed by a localized suffix. For example, 120
            // rows shows "120" plus that text.
            LblChatViewPonitNum1.Text = string.Format("{0}{1}", DGVdataShow.Rows.Count, LangService.Resources["ShowRecordCountN"]);
            // The PDF preference is read once here. Export may change it later.
            IsChoosePDFExport = frmDataManager.IsChoosePDF;
        }
        /// <summary>
        /// 处理窗体上的鼠标滚轮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormSample_MouseWheel(object sender, MouseEventArgs e)
        {
            // e.X and e.Y are relative to the form. Adding the form's Location gives an
            // approximate screen point to compare with panel1's screen rectangle.
            System.Drawing.Point p = new System.Drawing.Point(e.X, e.Y);
            p.Offset(Location.X, Location.Y);
            if (panel1.RectangleToScreen(panel1.DisplayRectangle).Contains(p))
            {
                // AutoScrollPosition takes a positive offset. For example, Value 300 and Delta 120
                // (one notch away from the user) gives 180, which scrolls up.
                panel1.AutoScrollPosition = new System.Drawing.Point(0, panel1.VerticalScroll.Value - e.Delta);
            }
        }
        private void frm760UploadDataShow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears the global flag that the constructor set, then releases the tables, chart
            // hosts and screenshots.
            GlobalParameters.IsNeedFhowAllDate = false;
            DisposeResource();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void tbExport_Click(object sender, EventArgs e)
        {
            // This form-name string makes GetChartSnapshot screenshot each merged chart as it is
            // currently drawn.
            Export("frm760UploadDataShow");
        }
        /// <summary>
        /// //按照RecordID查询数据并显示到对应的容器
        /// </summary>
        /// <param name="recordID"></param>
        private void ViewMeasureData(string recordID)
        {
            // Starts from an empty unit list. ChannelColorList and AddedChannelNames are not
            // cleared here, so this method relies on running once per form.
            unitList.Clear();
            // Gives each channel a random color every time the form opens. Next(255) yields 0 to
            // 254 for each component.
            var rd = new Random();
            if (this.DGVdataShow.Rows.Count > 0)
            {
                this.DGVdataShow.Rows.Clear();
            }
            // With an empty ID nothing is loaded. ChannelColorList stays empty, so the
            // constructor's chart loop is skipped.
            if (string.IsNullOrEmpty(recordID))
            {
                return;
            }

            List<string> recordIDS = new List<string>();//多组数据的RecordID
            List<BrareLiaDataSet.LogIIPressureDataTable> listPress = new List<BrareLiaDataSet.LogIIPressureDataTable>();//多组数据的
            // The range from 1900-01-01 to tomorrow covers all stored dates, so in practice only
            // the record ID filters the query.
            var startDate = (new DateTime(1900, 1, 1));
            var endDate = (DateTime.Now.AddDays(1));
            var logIIRecord = DataAccess.LogIIRecord.Instance.GetLogIIRecords(startDate, endDate, recordID);
            List<string> InputName = new List<string>();
            for (int j = 0; j < logIIRecord.Rows.Count; j++)
            {

                // Only rows whose column 15 text is exactly "685" become channels. All other rows
                // are skipped and contribute nothing to the table, tooltips or charts.
                if (logIIRecord.Rows[j].ItemArray[15].ToString().Equals("685"))
                {
                    // Collects column 0 of each accepted row. Only the first entry is used further
                    // down, to decide whether anything was accepted.
                    recordIDS.Add(logIIRecord.Rows[j].ItemArray[0].ToString());
                    string strRecodName = logIIRecord.Rows[j].ItemArray[4].ToString();
                    // Duplicate record names get a suffix so every channel column name is unique.
                    // The suffix starts at the index of the first match in AddedChannelNames and
                    // is raised until the name is unused. For example, "A","A","A" gives
                    // "A","A_0","A_1".
                    string temp = ReNameRecordname(strRecodName);
                    AddedChannelNames.Add(temp);
                    string rcName = temp;

                    LineColor lineColor = new LineColor();
                    System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)rd.Next(255), (byte)rd.Next(255), (byte)rd.Next(255));
                    lineColor.Name = rcName;
                    lineColor.R = color.R;
                    lineColor.G = color.G;
                    lineColor.B = color.B;

                    int index = ChannelColorList.Count;
                    ChannelColorList.Add(lineColor);
                    // Each channel's data rows are fetched using column 1 of its record row.
                    // listPress is filled in the same order as ChannelColorList.
                    BrareLiaDataSet.LogIIPressureDataTable logIIPressure = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(logIIRecord.Rows[j].ItemArray[1].ToString());
                    listPress.Add(logIIPressure);

                    //计算单位
                    string textUnit = "";
                    // The unit comes from column 2 of the first data row. A numeric code is mapped
                    // through UnitDir.Dic, an unknown code stays as its digits (for example "57"
                    // stays "57"), and non-numeric text is kept as it is.
                    if (logIIPressure.Rows.Count > 0)
                    {
                        textUnit = logIIPressure.Rows[0].ItemArray[2].ToString();
                        int unit = 0;
                        if (int.TryParse(textUnit, out unit))
                            textUnit = UnitDir.Dic.Keys.Contains((ushort)unit) ? UnitDir.Dic[(ushort)unit] : unit.ToString();
                    }
                    // Added even when empty, so unitList stays aligned by index with
                    // ChannelColorList.
                    unitList.Add(textUnit);


                    //测量显示
                    string InputValueUnit = "";
                    // Builds the column tooltip text. A parse failure is logged and leaves the
                    // text empty, but an entry is still added to InputName, which keeps InputName
                    // aligned with the channel columns.
                    try
                    {
                        // Column 19 is compared to "true" case-insensitively. When it matches, the
                        // tooltip is column 11 followed by column 12 in parentheses.
                        if (logIIRecord.Rows[j].ItemArray[19].ToString().ToLower().Equals(true.ToString().ToLower()))
                        {
                            InputValueUnit = string.Format("{0} ({1})", logIIRecord.Rows[j].ItemArray[11], logIIRecord.Rows[j].ItemArray[12]);
                        }
                        else
                        {
                            //测量显示
                            byte eFunType = byte.Parse(logIIRecord.Rows[j].ItemArray[6].ToString());
                            // byte.Parse throws on text that is not a number or is larger than
                            // 255. The catch below handles it.
                            byte InputValueRange = byte.Parse(logIIRecord.Rows[j].ItemArray[7].ToString());
                            string typeString = ChannelHorControlContainer.EnumToStringElectricalFunctionType(eFunType);

                            string rangeString = "";
                            // Column 1 equal to "1" selects the automatic range text. Any other
                            // value asks ChannelHorControlContainer for a fixed range string.
                            if (logIIRecord.Rows[j].ItemArray[1].ToString().Equals("1"))
                            {
                                rangeString = LangService.Resources["Automatic_range"];
                            }
                            else
                            {
                                rangeString = ChannelHorControlContainer.EnumToStringRangeIfNotAuto(eFunType, InputValueRange, logIIRecord.Rows[j].ItemArray[9].ToString());
                            }
                            // Without a unit the tooltip is just the function type, for example
                            // "Type"; with a unit it becomes "Type(kPa)".
                            if (string.IsNullOrEmpty(textUnit))
                            {
                                InputValueUnit = typeString;
                            }
                            else
                            {
                                InputValueUnit = typeString + "(" + textUnit + ")";

                            }
                        }
                    }
                    catch (Exception ee)
                    {
                        LogWrapper.Exception(ee);
                    }
                    InputName.Add(InputValueUnit);
                }
            }

            BrareLiaDataSet.LogIIPressureDataTable channel760 = null;
            // When no row passed the filter, the method returns here. The grid stays empty and
            // tableGlobal keeps its previous value.
            if (recordIDS != null && recordIDS.Count > 0)
            {
                channel760 = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordIDS[0]);
            }
            else
            {
                return;
            }

            // Layout: column 0 holds the row number, column 1 the time text, and columns 2 onward
            // one value per channel in ChannelColorList order.
            DataTable table = new DataTable();

            //第0列
            var aDataColumn = new DataColumn("ID");//序号
            table.Columns.Add(aDataColumn);

            //第一列 时间
            var BtimeDataColumn = new DataColumn("Time");//时间
            table.Columns.Add(BtimeDataColumn);

            //第二列 通道
            foreach (var color in ChannelColorList)
            {
                // DataTable rejects duplicate column names. ReNameRecordname makes these names
                // unique, which is what lets repeated record names be added safely.
                string colorName = color.Name;
                DataColumn chanel = new DataColumn(colorName);
                table.Columns.Add(chanel);
            }

            DateTime starttime;
            double interval;
            if (!DateTime.TryParse(StartTime, out starttime))
            {
                starttime = DateTime.Now;
            }
            if (!double.TryParse(Interval, out interval))
            {
                interval = 0;
            }
            // Produces as many rows as the longest channel has. listPress is never empty here,
            // because it grows together with recordIDS.
            for (int i = 0; i < listPress.Max(t => t.Rows.Count); i++)
            {
                DataRow dr = table.NewRow(); //为了动态赋值

                dr[0] = (i + 1).ToString();//序号

                // Lists the channels that still have a row at index i. The longest channel always
                // qualifies, so this set is never empty inside the loop.
                var candidates = listPress.Where(t => t.Rows.Count >= i + 1);
                if (candidates != null && candidates.Count() > 0)
                {
                    // Sorting ascending and then reversing selects the channel with the most rows.
                    // That channel's row i supplies the time value that every other channel is
                    // matched against.
                    var l = candidates.ToList().OrderBy(t => t.Rows.Count).Reverse().FirstOrDefault();
                    if (l != null)
                    {
                        DateTime datatime = new DateTime();
                        // A time cell that is not a DateTime leaves the default value, 0001-01-01.
                        if (l.Rows[i].ItemArray[5] is DateTime)
                            datatime = (DateTime)l.Rows[i].ItemArray[5];

                        dr[1] = datatime.ToString();
                        for (int j = 0; j < listPress.Count; j++)
                        {
                            try
                            {
                                int ee = i;
                                // Walks backward from index i until it finds a row whose time
                                // equals datatime exactly, to the tick. It stops at index 0. Only
                                // rows at index i or lower can match. Example: A has times t0, t1,
                                // t2 and B has t1, t2. At i = 2, B's search starts at 2, finds
                                // that index is beyond B's last row, moves to 1 and matches t2.
                                while (!(ee <= listPress[j].Rows.Count - 1 && datatime.Ticks == ((DateTime)listPress[j].Rows[ee].ItemArray[5]).Ticks))//时间相同
                                {
                                    ee--;
                                    if (!(ee > 0))
                                    {
                                        ee = 0;
                                        break;
                                    }
                                }
                                // The cell gets a value only when the row found has non-empty text
                                // in column 3 and its time matches. Otherwise it shows "---". In
                                // the example, B at i = 0 lands on row 0, whose time t1 differs
                                // from t0, so B shows "---".
                                if (listPress[j].Rows.Count > 0 && !string.IsNullOrEmpty(listPress[j].Rows[ee].ItemArray[3].ToString()) && datatime.Ticks == ((DateTime)listPress[j].Rows[ee].ItemArray[5]).Ticks)
                                {
                                    object dvalue = listPress[j].Rows[ee].ItemArray[3];
                                    // Values whose text is longer than 11 characters are rounded
                                    // to 4 decimals. For example, "12.3456789012" becomes 12.3457,
                                    // while "12.34" is kept as it is.
                                    if (dvalue.ToString().Length > 11)
                                        dr[ChannelColorList[j].Name] = Math.Round(Convert.ToDouble(dvalue), 4);
                                    else
                                        dr[ChannelColorList[j].Name] = Convert.ToDouble(dvalue);//数据库中保存的数值
                                }
                                else
                                {
                                    dr[ChannelColorList[j].Name] = "---";
                                }
                            }
                            catch (Exception eeee)
                            {

                                // Any failure while filling a cell, such as an invalid cast or
                                // conversion, is logged at debug level and leaves that cell unset.
                                LogWrapper.Debug(eeee.ToString());
                            }

                        }
                        // An unset cell is DBNull, whose text is empty. If any cell is unset, the
                        // whole row is left out of the table.
                        if (!dr.ItemArray.Any(t => t.ToString().Equals("")))
                            table.Rows.Add(dr);
                    }
                }
            }
            // The grid generates its columns from the table in the same order, so grid column 2 +
            // i is channel i.
            DGVdataShow.DataSource = table;
            #region 第3 提示单位
            // InputName has one entry per channel, so each tooltip lands on that channel's value
            // column.
            for (int i = 0; i < InputName.Count; i++)
            {
                DGVdataShow.Columns[2 + i].ToolTipText = InputName[i];
            }
            #endregion
            // Only columns whose names match one of these keys get localized headers. Channel
            // columns keep their record names.
            for (int c = 0; c < DGVdataShow.ColumnCount; c++)
            {
                if (DGVdataShow.Columns[c].Name == "ID")
                {
                    DGVdataShow.Columns[c].HeaderText =
                        LangService.Resources["ID"];
                }
                if (DGVdataShow.Columns[c].Name == "Time")
                {
                    DGVdataShow.Columns[c].HeaderText =
                        LangService.Resources["Time"];
                }
                if (DGVdataShow.Columns[c].Name == "Inner_Pressure")
                {
                    DGVdataShow.Columns[c].HeaderText =
                        LangService.Resources["Inner_Pressure"];
                }
                if (DGVdataShow.Columns[c].Name == "Inner_Temperature")
                {
                    DGVdataShow.Columns[c].HeaderText =
                        LangService.Resources["Inner_Temperature"];
                }
                if (DGVdataShow.Columns[c].Name == "Inner_Current")
                {
                    DGVdataShow.Columns[c].HeaderText =
                        LangService.Resources["Inner_Current"];
                }
                if (DGVdataShow.Columns[c].Name == "Outside_A")
                {
                    DGVdataShow.Columns[c].HeaderText =
                        LangService.Resources["Outside_A"];
                }
                if (DGVdataShow.Columns[c].Name == "Outside_B")
                {
                    DGVdataShow.Columns[c].HeaderText =
                        LangService.Resources["Outside_B"];
                }
            }
            // Published last, so the chart and export code only ever see a fully built table.
            tableGlobal = table;
        }

        /// <summary>
        /// Returns the name unchanged when it has not been used yet. This method does not add the
        /// name to AddedChannelNames; the caller does. The suffix search starts at the index of the
        /// first exact match, so with the list ["B","A"] a new "A" becomes "A_1".
        /// </summary>
        public string ReNameRecordname(string recordName)
        {
            if (AddedChannelNames.Count > 0)
            {
                for (int i = 0; i < AddedChannelNames.Count; i++)
                {
                    if (AddedChannelNames[i].Equals(recordName))
                    {
                        int n = i;
                        while (AddedChannelNames.Contains(recordName + "_" + n.ToString()))
                            n++;
                        recordName = recordName + "_"+n.ToString();
                        return recordName;
                    }
                }
            }
            return recordName;
        }

     
        /// <summary>
        /// 根据对应的num显示相的的报告，输出范围等值
        /// </summary>
        /// <param name="table"></param>
        /// <param name="num"></param>
        /// <param name="ChartViewPressure"></param>
        public ElementHost ShowChartViewByColumnNum(DataTable table, int num, ElementHost ChartViewPressure, LineColor c,
            out bool IsEmpty)
        {
            // The channel name is also the key used below to look up this channel's alarm limits.
            string lineName = c.Name;
            // Stays true if the table is empty, if no value could be plotted, or if any step below
            // throws.
            IsEmpty = true;//绘图表示是否是空表

            if (table != null && table.Rows.Count > 0)
            {
                try
                {
                    string[] rtdUnitName = table.Columns[num + 2].ColumnName.Split(new Char[] { '/' });
                    string rtdUnit = rtdUnitName[0];//列的数据
                    double pMax = Double.NaN;//max
                    double pMain = Double.NaN;//min
                    List<TimeAxisLineChartPoint> points = new List<TimeAxisLineChartPoint>();//绘图

                    for (int i = 0; i < table.Rows.Count; i++)//行数
                    {
                        try
                        {
                            TimeAxisLineChartPoint dp = new TimeAxisLineChartPoint();//更新绘图数据	
                            // Time is parsed back from the text ViewMeasureData wrote. TimeLong is
                            // the offset from row 0; for example, 10:00:00 and 10:00:05 give 5
                            // seconds.
                            dp.TimeAt = DateTime.Parse(table.Rows[i].ItemArray[1].ToString());
                            dp.TimeLong = DateTime.Parse(table.Rows[i].ItemArray[1].ToString()) - DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                            // "---" cells are skipped, so gaps in a channel produce no points. A
                            // cell that fails to parse is logged, and that row is skipped.
                            if (!table.Rows[i].ItemArray[2 + num].Equals("---"))
                            {
                                dp.YValue = Double.Parse(table.Rows[i].ItemArray[2 + num].ToString());
                                points.Add(dp);
                            }
                            if (Double.IsNaN(pMax) || pMax < dp.YValue) pMax = dp.YValue;
                            if (Double.IsNaN(pMain) || pMain > dp.YValue) pMain = dp.YValue;

                        }
                        catch (Exception ee)
                        {
                            LogWrapper.Exception(ee);
                        }

                    }

                    ObservableDataSource<TimeAxisLineChartPoint> alarmSourceUp =
    new ObservableDataSource<TimeAxisLineChartPoint>();
                    ObservableDataSource<TimeAxisLineChartPoint> alarmSourceDowm =
                        new ObservableDataSource<TimeAxisLineChartPoint>();
                    // Draws each active alarm limit as a flat two-point line from the first row's
                    // time to the last. Any failure here is ignored, and the curve is still drawn.
                    try
                    {
                        //max
                        NewDataSet.MultiChannelAlarmDataTable Alarm = BrareLia.DataAccess.NewDSet.MultiChannelAlarm.Instance.GetDataByChannelInfoID(RecordID, lineName);
                        if (Alarm != null && Alarm.Rows.Count > 0)
                        {
                            // IsUpValid is compared to true.ToString(), which is "True". The
                            // comparison is case-sensitive.
                            if (Alarm[0].IsUpValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint line = new TimeAxisLineChartPoint();
                                line.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                line.TimeLong = new TimeSpan(0, 0, 0);
                                line.YValue = Alarm[0].AlarmUp;

                                TimeAxisLineChartPoint line2 = new TimeAxisLineChartPoint();
                                line2.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                line2.TimeLong = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString()) - DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                line2.YValue = Alarm[0].AlarmUp;

                                //有效
                                alarmSourceUp.Collection.Clear();
                                alarmSourceUp.Collection.Add(line);
                                alarmSourceUp.Collection.Add(line2);
                                (ChartViewPressure.Child as ChartView).AddLineGraph(alarmSourceUp, UcMeterBase.AlarmLineUpColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineUpInMainFormName);
                                (ChartViewPressure.Child as ChartView).IsLegendVisible = false;
                            }
                            if (Alarm[0].IsDownValid.Equals(true.ToString()))
                            {
                                TimeAxisLineChartPoint line = new TimeAxisLineChartPoint();
                                line.TimeAt = DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                line.TimeLong = new TimeSpan(0, 0, 0);
                                line.YValue = Alarm[0].AlarmDown;

                                TimeAxisLineChartPoint line2 = new TimeAxisLineChartPoint();
                                line2.TimeAt = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString());
                                line2.TimeLong = DateTime.Parse(table.Rows[table.Rows.Count - 1].ItemArray[1].ToString()) - DateTime.Parse(table.Rows[0].ItemArray[1].ToString());
                                line2.YValue = Alarm[0].AlarmDown;


                                alarmSourceDowm.Collection.Clear();
                                alarmSourceDowm.Collection.Add(line);
                                alarmSourceDowm.Collection.Add(line2);
                                (ChartViewPressure.Child as ChartView).AddLineGraph(alarmSourceDowm, UcMeterBase.AlarmLineDownColorMainForm, UcMeterBase.LineWidthInMainForm, UcMeterBase.AlarmLineDownInMainFormName);
                                (ChartViewPressure.Child as ChartView).IsLegendVisible = false;
                            }
                        }

                    }
                    catch
                    { }

                    //测量波形数据源
                    ObservableDataSource<TimeAxisLineChartPoint> pressSource =
                    new ObservableDataSource<TimeAxisLineChartPoint>();
                    // Points are appended in row order, so the curve follows time order.
                    pressSource.Collection.Clear();
                    pressSource.AppendMany(points);

                    //绘图中添加测量曲线
                    System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)c.R, (byte)c.G, (byte)c.B);
                    (ChartViewPressure.Child as ChartView).AddLineGraph(pressSource, color, 2, table.Columns[num + 2].ColumnName);
                    (ChartViewPressure.Child as ChartView).IsLegendVisible = false;

                    (ChartViewPressure.Child as ChartView).FitToView();

                    // Relies on unitList being aligned by index with the channel columns. The unit
                    // becomes the Y-axis title.
                    string Unit = unitList[num];

                    (ChartViewPressure.Child as ChartView).LeftTitleText = Unit;

                    // Only a chart with at least one point is marked non-empty, has its screenshot
                    // stored, and is registered for the merged charts.
                    if (pressSource.Collection.Count != 0)
                    {
                        IsEmpty = false;
                        bitmaps.Add((ChartViewPressure.Child as ChartView).plotter.CreateScreenshot());


                        ChartLineAdder chartLineAdders = new ChartLineAdder();
                        chartLineAdders.Unit = Unit;
                        chartLineAdders.LineColor = c;
                        // The same data source object already attached to this chart is stored, so
                        // the merged chart shares it with this chart.
                        chartLineAdders.SourcePressure = pressSource;
                        this.chartLineAdders.Add(chartLineAdders);
                    }
                }
                catch
                { }
            }
            // Returns the host it was given, now carrying the curves and alarm lines.
            return ChartViewPressure;
        }

        /// <summary>
        /// 按单位合并曲线，每个单位生成一个图表
        /// </summary>
        public List<ElementHost> ShowChartViewByColumnNum()
        {
            // Returns an empty list when no channel had data, and the constructor then adds
            // nothing to panel2.
            List<ElementHost> charts = new List<ElementHost>();
            if (this.chartLineAdders != null && this.chartLineAdders.Count > 0)
            {
                // Channels whose unit text is identical share one chart. For example, units "kPa",
                // "kPa" and "°C" give two charts: one with two curves and one with one. Groups
                // keep the order of first appearance.
                var groupChartlines = this.chartLineAdders.GroupBy(t => t.Unit);
                foreach (var groupChartline in groupChartlines)
                {
                    ElementHost ChartViewPressure = BulidPaintExp();

                    foreach (var chartline in groupChartline)
                    {
                        System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb((byte)chartline.LineColor.R, (byte)chartline.LineColor.G, (byte)chartline.LineColor.B);
                        (ChartViewPressure.Child as ChartView).AddLineGraph(chartline.SourcePressure, color, 2, chartline.LineColor.Name);
                        (ChartViewPressure.Child as ChartView).IsLegendVisible = false;
                    }
                    (ChartViewPressure.Child as ChartView).FitToView();
                    (ChartViewPressure.Child as ChartView).LeftTitleText = groupChartline.Key;
                    // Screenshot taken right after fitting the view. It is stored alongside the
                    // per-channel screenshots.
                    bitmaps.Add((ChartViewPressure.Child as ChartView).plotter.CreateScreenshot());
                    charts.Add(ChartViewPressure);
                }
            }

            // The caller docks these hosts into panel2. GetChartSnapshot reads them back from
            // there at export time.
            return charts;
        }
        /// <summary>
        ///  创建并添加新的图表 
        /// </summary>
        /// <returns></returns>
        public ElementHost BulidPaintExp()
        {
            // Each call returns a new host wrapping a new ChartView, docked to the top at an
            // initial size of 562 by 583.
            ElementHost RtdCharView = new ElementHost();
            RtdCharView.Child = new ChartView(false);
            RtdCharView.Dock = DockStyle.Top;
            RtdCharView.Size = new Size(562, 583);
            return RtdCharView;
        }

        public string ChartHeadText(string ChannelName)
        {
            string HeardString = "";

            // Result is the channel name, a space, and the localized chart unit suffix.
            HeardString = ChannelName + " " + LangService.Resources["Unit_ChannelChart"];

            return HeardString;
        }
        public void Export(string whichForm)
        {
            try
            {
                // When PDF is preferred and the converter reports it is not ready, the export
                // stops before any dialog opens.
                if (IsChoosePDFExport)
                {
                    if (!ExportHelper.IsReadyToTurnPDF())
                    {
                        return;
                    }
                }
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                #region XLS export
                //保存文件目录
                string filepath = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(filepath))
                {
                    filepath = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                saveFileDialog.InitialDirectory = filepath;
                string strFilter = string.Empty;
                // Excel Files(*.xls)|*.xls的顺序，
                string firstExporFormatString = "Excel Files(*.xls)|*.xls";
                string lastExporFormatString = @"PDF File(*.PDF)|*.PDF";
                // The first filter entry is the one selected by default. The entries are swapped
                // so that the preferred format comes first.
                if (!IsChoosePDFExport)
                {
                    strFilter = firstExporFormatString + "|" + lastExporFormatString;
                }
                else
                {
                    strFilter = lastExporFormatString + "|" + firstExporFormatString;
                }
                saveFileDialog.Filter = strFilter;
                saveFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                //检测测量时的SN和记录名直接赋值给文件名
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
                    // A number is issued only after the user confirms the dialog. The settings
                    // counter advances only when the record update succeeds, so a failed update
                    // offers the same number next time.
                    if (string.IsNullOrEmpty(RecordNumber))
                    {
                        //证书编号
                        CertificateNumber cert = new CertificateNumber();
                        cert.LoadSetting();
                        RecordNumber = cert.ToString();//显示
                        bool bSuccess = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                        if (bSuccess)
                        {
                            cert.CertNumber++;
                            cert.Save();
                            RecordNumberResult = RecordNumber;
                        }
                    }

                    //选择PDF时先导出xls文件，再转换为PDF
                    try
                    {
                        // A PDF choice is written as .xls first, then converted. The
                        // ".PDF" extension is matched in any letter case.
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
                }
                else
                {
                    // Cancelling the dialog ends the export; nothing is written and no number is
                    // issued.
                    return;
                }
                #endregion

                #region 查询数据、   初始化测量信息、和版本信息
                var logIIPressure = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                var startDate = (new DateTime(1900, 1, 1));
                var endDate = (DateTime.Now.AddDays(1));
                // The record rows for this ID become the first table passed to the workbook
                // writer.
                var datatable = DataAccess.LogIIRecord.Instance.GetLogIIRecords(startDate, endDate, RecordID);

                //已经那个的，台式的，手持的
                DataTable dataTable = null;
                if (Tag != null)
                    dataTable = (DataTable)Tag;
                #endregion

                // Picks the template workbook that is copied and then filled.
                string srcTemplatePath = SetTemplatePath();


                #region 创建和写入到文件
                try
                {
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        // For PDF the workbook is built in a temporary file. Otherwise it is built
                        // directly at the path the user chose.
                        string filePath = IsChoosePDFExport ? ExportHelper.TempWorkbookPath(".xls") : saveFileDialog.FileName;
                        // The template copy overwrites any existing file. The read-only attribute
                        // is then cleared so that the copy can be written.
                        File.Copy(srcTemplatePath, filePath, true);
                        Utilities.RemoveFileReadOnly(filePath);
                        List<string> rtdCols = new List<string>();
                        for (int i = 0; i < tableGlobal.Columns.Count; i++)
                        {
                            rtdCols.Add(tableGlobal.Columns[i].ColumnName);
                        }
                        // Passed by reference, so the writer can report the sheet index it
                        // reached.
                        int index = 1;

                        ExportHelper.DataTable685ExcelbookNPOI(datatable, tableGlobal, dataTable, rtdCols.ToArray(), filePath,
      "ADT760Upload", ref index);
                        string sheetName = "Chart";
                        // Screenshots come from the merged charts on panel2, not from the stored
                        // bitmaps list.
                        var chartSnapshot = GetChartSnapshot(whichForm);

                        ExportHelper.AsposeExportExcel(filePath, sheetName, chartSnapshot);

                        string path = filePath;

                        // The dialog name was switched to .xls earlier, so replacing ".xls" with
                        // ".PDF" gives the PDF target. If conversion succeeds, the temporary
                        // workbook is deleted, and a delete failure is ignored.
                        if (IsChoosePDFExport)
                        {
                            path = saveFileDialog.FileName;
                            path = path.Replace(".xls", ".PDF");
                            if (ExportHelper.XLSConvertToPDF(filePath, path))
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
                                // If conversion fails, the user is told, the failure is logged,
                                // and the export stops without offering to open a file.
                                MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                LogWrapper.Info("XLSConvertToPDF false");
                                return;
                            }
                        }

                        // The default button is No. Answering Yes opens the file with the
                        // application registered for its extension.
                        if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            Process.Start(path);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while writing the workbook is logged and shown as a generic
                        // export failure.
                        LogWrapper.Exception(ex);
                        MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                finally
                {
                    // Runs on every exit from the inner block, including the early returns, so the
                    // wait cursor is always reset.
                    this.Cursor = Cursors.Arrow;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Catches failures outside the file writing, such as the dialog, settings or
                // queries, and shows the raw exception message.
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Batch variant of Export. The caller supplies the target path, there is no dialog and no
        /// PDF step, and imagePathList collects the image files that ExportHelper.ExportExcel
        /// produces.
        /// </summary>
        public void Export(string whichForm, ref int sheetNum, string path, ref List<string> imagePathList)
        {
            try
            {
                //证书编号
                if (string.IsNullOrEmpty(RecordNumber))
                {
                    // Uses the same certificate-number rule as the interactive Export. The counter
                    // is saved only after the record update succeeds.
                    CertificateNumber cert = new CertificateNumber();
                    cert.LoadSetting();
                    RecordNumber = cert.ToString();//显示
                    bool bSuccess = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, RecordNumber);
                    if (bSuccess)
                    {
                        cert.CertNumber++;
                        cert.Save();
                        RecordNumberResult = RecordNumber;
                    }
                }


                #region 查询数据、   初始化测量信息、和版本信息
                var logIIPressure = DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
                // Channel info for this record replaces the record query as the first table passed
                // to the workbook writer.
                BrareLiaDataSet.ADT760ChannelInfoDataTable channelInfo = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(RecordID);//已经那个的
                //已经那个的
                DataTable dataTable = null;
                if (Tag != null)
                    dataTable = (DataTable)Tag;
                #endregion

                string srcTemplatePath = SetTemplatePath();


                #region 创建和写入到文件
                try
                {
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        string filePath = path;
                        File.Copy(srcTemplatePath, filePath, true);
                        Utilities.RemoveFileReadOnly(filePath);
                        List<string> rtdCols = new List<string>();
                        for (int i = 0; i < tableGlobal.Columns.Count; i++)
                        {
                            rtdCols.Add(tableGlobal.Columns[i].ColumnName);
                        }
                        // The sheet counter is reset to 1 before writing. The writer then advances
                        // it, and the caller receives the final value through ref.
                        sheetNum = 1;
                        ExportHelper.DataTable685ExcelbookNPOI(channelInfo, tableGlobal, dataTable, rtdCols.ToArray(), filePath,
      "ADT760Upload", ref sheetNum);
                        string sheetName = "Chart";
                        var chartSnapshot = GetChartSnapshot(whichForm);
                        ExportHelper.ExportExcel(filePath, sheetName, chartSnapshot, ref imagePathList);
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                        MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// 设置DefineCertificateDate路径
        /// </summary>
        public static string SetTemplatePath()
        {
            // Static, so other code can resolve the template without an instance. The file name
            // includes the current language, so a language named "en" would give
            // Template_en_MultiChannels_685.xls.
            string srcTemplatePath = string.Empty;
            // When the INI setting reads "Custom", the custom template directory is used. The
            // built-in template is copied there once if the file is missing, which lets later
            // edits to that copy persist.
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")//
            {
                srcTemplatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_MultiChannels_685.xls", SoftwareLangService.CurrentLanguageName);
                if (!File.Exists(srcTemplatePath))
                {
                    File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_MultiChannels_685.xls", SoftwareLangService.CurrentLanguageName), srcTemplatePath);
                }
            }
            else
            {
                srcTemplatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_MultiChannels_685.xls", SoftwareLangService.CurrentLanguageName);
            }
            return srcTemplatePath;
        }

        /// <summary>
        /// 获得图表截图对象
        /// </summary>
        /// <returns></returns>
        public List<BitmapSource> GetChartSnapshot(string whichForm)
        {
            // Walks panel2's controls in collection order and skips splitters. Only the two form
            // names checked below produce images; any other name returns an empty list.
            List<BitmapSource> images = new List<BitmapSource>();
            foreach (Control control in panel2.Controls)
            {
                if (control is ElementHost)
                {
                    if (whichForm.Equals("frm760UploadDataShow"))
                    {
                        ElementHost element = (ElementHost)control;
                        var chart = (element.Child as ChartView).plotter.CreateScreenshot();
                        images.Add(chart);//
                    }
                    else if (whichForm.Equals("frm760Upload"))
                    {
                        // For this form name the chart is fitted to its data before the
                        // screenshot, so the image shows every point.
                        ElementHost element = (ElementHost)control;
                        var chart = (element.Child as ChartView).plotter.CreateScreenshot();
                        Selbera.DynamicDataDisplay.Controls.Charts.TimeAxisLineChart plotter = new Selbera.DynamicDataDisplay.Controls.Charts.TimeAxisLineChart();
                        plotter = (element.Child as ChartView).plotter;
                        (element.Child as ChartView).FitToView();
                        images.Add(plotter.CreateScreenshot());
                    }
                }
            }
            return images;
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        private void DisposeResource()
        {
            try
            {
                // The table is disposed and its reference dropped. Any exception in this method is
                // swallowed, so closing always proceeds.
                tableGlobal.Dispose();
                if (tableGlobal != null)
                    tableGlobal = null;
                if (AllChart != null)
                {
                    // Disposes each per-channel host and clears its slot in the list.
                    for (int i = 0; i < AllChart.Count; i++)
                    {
                        AllChart[i].Dispose();
                        if (AllChart[i] != null)
                            AllChart[i] = null;
                    }
                }

                if (bitmaps != null)
                {
                    // Drops the screenshot references so they can be collected.
                    for (int i = 0; i < bitmaps.Count; i++)
                    {
                        bitmaps[i] = null;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer pattern: the components container is disposed only on an explicit Dispose,
            // not when finalization runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// Designer container. It stays null unless components that need disposal are added.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tbExport;
        private System.Windows.Forms.ToolStripButton tbCancel;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel LblChatViewPonitNum1;
        private System.Windows.Forms.DataGridView DGVdataShow;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel panel2;

        /// <summary>
        /// Creates the toolbar, status bar, read-only full-row grid and tab pages. Layout values
        /// come from resources, and the toolbar buttons and FormClosing are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm685UploadDataShow));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbExport = new System.Windows.Forms.ToolStripButton();
            this.tbCancel = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.LblChatViewPonitNum1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.DGVdataShow = new System.Windows.Forms.DataGridView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVdataShow)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(201, 218, 241);
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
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
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LblChatViewPonitNum1});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // LblChatViewPonitNum1
            // 
            this.LblChatViewPonitNum1.Name = "LblChatViewPonitNum1";
            resources.ApplyResources(this.LblChatViewPonitNum1, "LblChatViewPonitNum1");
            // 
            // DGVdataShow
            // 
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
            resources.ApplyResources(this.DGVdataShow, "DGVdataShow");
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
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Name = "panel1";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panel1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.panel2);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Name = "panel2";
            // 
            // frm685UploadDataShow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.DGVdataShow);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frm685UploadDataShow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm760UploadDataShow_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVdataShow)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
