/*
 * Offers a device-management window for a gauge held by a SingleDataPickerBase: one tab controls
 * on-device logging (on/off, interval, clock), downloads the logged readings and either stores
 * them as database records or writes them to an Excel template, and a second tab exports and
 * deletes paged logs on a background thread. The Load handler decides which tab stays, fills the
 * unit list and shows the current logging status. Each handler talks to DataPicker.MachineInstance
 * and, after a successful change, calls RefreshLogInformation so the labels and radio buttons
 * match the device. The pressure unit chosen in the combo is kept in a static field, so it carries
 * over to the next window opened in the same process.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LanguageSelect;
using Selbera.Domain.DataProcessing;
using Selbera.NPOI.Excel;
using BrareLia.BizLogic;
using BrareLia.Base;
using BrareLia.Model;
using BrareLia.DataAccess;
using BrareLia.Forms;
using BrareLia.IOComm;
using BrareLia.NetConn;

namespace BrareLia.Forms
{
    public partial class frmDeviceManager : Form
    {
        /// <summary>
        /// Must be set, normally through the second constructor, before any handler runs; every
        /// button handler dereferences it without a null check, and Load skips all setup when it is
        /// null.
        /// </summary>
        public SingleDataPickerBase DataPicker { get; set; }
        /// <summary>
        /// Static, so the chosen unit index survives closing the window; it starts at 1 and is
        /// written back by cboUnit_SelectedIndexChanged, including when Load assigns SelectedIndex.
        /// </summary>
        static int unitSetting = 1;
        /// <summary>
        /// 压力显示的单位制 用于计算采集精度
        /// </summary>
        public string PressureUnit
        {
            // Unit name used for converting and formatting the downloaded pressures; "C" selects
            // the custom unit, any other entry is looked up in
            // PressureConversion.InitUnitCollection by the stored index.
            get
            {
                // Reads the combo's selected item, so the list must be filled and an item selected
                // first, which Load does for loggers identified by IsDPGM.
                if (cboUnit.SelectedItem.ToString().ToUpper().Equals("C"))
                {
                    // "C" is appended after every InitUnitCollection entry, so its index equals
                    // the collection length; returning here before the lookup keeps that index
                    // from being used to read the collection.
                    return "C";
                }
                else
                {
                    return PressureConversion.InitUnitCollection[unitSetting].Name;
                }
            }
        }
        /// <summary>
        /// 是否是自定义单位
        /// </summary>
        public bool IsCustome
        {
            get
            {
                // True only when the custom "C" entry is selected.
                if (PressureUnit.Equals("C"))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 自定义压力单位的系数
        /// </summary>
        public decimal Coefficient
        {
            get
            {
                // The custom factor is taken from the data picker; for built-in units zero is
                // passed on, and TransferUnit is called with IsCustome false in that case.
                if (IsCustome)
                    return DataPicker.GetCustomUnitFactor();
                return decimal.Zero;
            }
        }

        public frmDeviceManager()
        {
            // Creates and lays out the controls; the data picker is not set by this constructor.
            InitializeComponent();          
        }

        public frmDeviceManager(SingleDataPickerBase datapicker)
            : this()
        {
            // Chains to the parameterless constructor first, so the controls exist before the
            // picker is stored.
            this.DataPicker = datapicker; 
        }

        private void btnLogging_Click(object sender, EventArgs e)
        {
            bool state = false;
            // rbtOn checked asks the device to start logging, anything else asks it to stop.
            if (rbtOn.Checked)
            {
                state = true;
            }
            // The labels are refreshed only when the device reports success, so a failed command
            // leaves the previous status on screen.
            if (DataPicker.MachineInstance.StartLogging(state))
            {
                RefreshLogInformation();
            }
        }

        private void btnInterval_Click(object sender, EventArgs e)
        {
            // nudInterval is limited to 1 through 99999, so the value always fits in an int.
            if (DataPicker.MachineInstance.SetLoggingInterval(decimal.ToInt32(nudInterval.Value)))
            {
                RefreshLogInformation();
            }
        }

        private void btnDateTime_Click(object sender, EventArgs e)
        {
            // Two digits each for year, month, day, hour, minute and second, twelve characters
            // with no separators, is the text handed to SetRTCTime.
            string datetime = dtpDateTime.Value.ToString("yyMMddHHmmss");
            if (DataPicker.MachineInstance.SetRTCTime(datetime))
            {
                RefreshLogInformation();
            }
        }

        /// <summary>
        /// Shared by both upload buttons; the sender decides at the end whether the readings go to
        /// the database or to an Excel file, while the download and grouping are common to both.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            try
            {
                // These three machine types report download progress through DataReceiveEvent; the
                // handler is attached here and detached in the finally block, so each click sees
                // one subscription.
                if (DataPicker.MachineInstance is SELVENO211273Machine)
                {
                    ((DataPicker.MachineInstance as SELVENO211273Machine)).DataReceiveEvent += new BrareLia.Model.DataReceivingHandler(machine_DataReceiveEvent);
                }
                else if (DataPicker.MachineInstance is NetConn211)
                {
                   ((DataPicker.MachineInstance as NetConn211)).DataReceiveEvent += new BrareLia.Model.DataReceivingHandler(machine_DataReceiveEvent); 
                }
                else if (DataPicker.MachineInstance is NetConn273)
                {
                    ((DataPicker.MachineInstance as NetConn273)).DataReceiveEvent += new BrareLia.Model.DataReceivingHandler(machine_DataReceiveEvent);
                }
                else
                {
                    // Other machine types give no progress, so the bar runs as a marquee and the
                    // percent label is hidden until the end of the handler.
                    pgBarPercent.Style = ProgressBarStyle.Marquee;
                    lblPercent.Visible = false;
                }
                // Downloads every logged reading synchronously on the UI thread; progress events
                // arriving meanwhile update the bar through machine_DataReceiveEvent.
                List<BrareLia.Base.DataItem> dataItems = DataPicker.MachineInstance.GetLoggingFile();

                // Readings of the current record; it is moved into bufferedDataCollection when the
                // start time changes and replaced with a new list.
                List<BufferPressureData> bufferDataList = new List<BufferPressureData>();//缓存多架数据
                ////缓存导出数据
                List<BufferPressureData> bufferDataListExport = new List<BufferPressureData>();

                // Used only to format pressures as text in the selected unit.
                Gauge gauge = DataPicker.MeterControl.MeterInfo;
                // Holds every converted value across all records; the Excel header statistics are
                // computed from it.
                List<double> linConvertValue = new List<double>();
                // Holds only the current record's values and is reset with each new record, giving
                // per-record running statistics.
                List<double> recordValues = new List<double>();
                // Numbering runs on across all records and becomes each reading's MeasureID, so it
                // does not restart at 1 for a new record.
                int count = 0;

                // The first record's ID is the serial number and the current time; later records
                // add a numeric suffix.
                string recordID = DataPicker.MeterControl.MeterInfo.SN + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");

                List<List<BufferPressureData>> bufferedDataCollection = new List<List<BufferPressureData>>();
                // An empty download makes this index throw; the outer catch logs it and nothing is
                // written.
                DateTime maxTime = new Item(dataItems[0]).Time;
                int sec = 0;
                // Readings that share a start time form one record; each reading's time becomes
                // that start plus the running sum of intervals, e.g. three readings stamped
                // 10:00:00 with interval 5 get 10:00:05, 10:00:10 and 10:00:15.
                for (int i = 0; i < dataItems.Count; i++)
                {
                    BrareLia.Base.Item item = new Item(dataItems[i]);
                    // maxTime holds the record's original start time, not the adjusted one,
                    // because the comparison uses a freshly built Item; the first reading always
                    // matches, so no empty list is stored at the start.
                    if (item.Time == maxTime)
                    {
                        sec += item.Interval;
                        item.Time = item.Time.AddSeconds(sec);
                    }
                    else
                    {
                        // A new start time closes the current record: its list is stored and the
                        // second record gets ID suffix _1, the third _2, and so on.
                        maxTime = item.Time;
                        sec = item.Interval;
                        item.Time = item.Time.AddSeconds(sec);

                        bufferedDataCollection.Add(bufferDataList);
                        recordID = DataPicker.MeterControl.MeterInfo.SN + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + bufferedDataCollection.Count.ToString();
                        bufferDataList = new List<BufferPressureData>();

                        recordValues = new List<double>();
                    }

                    count++;

                    // Device readings are taken as kPa and converted to the selected unit, with
                    // the custom factor applied when "C" is chosen.
                    double convertValue = PressureConversion.TransferUnit((double)dataItems[i].Pressure, "kPa", this.PressureUnit, IsCustome, Coefficient);
                    string pressureText = gauge.FormatPressureString(convertValue, PressureUnit);
                    string unit = item.Unit;
                    string temperatureText = item.Temperature;
                    DateTime date = item.Time;
                    linConvertValue.Add(convertValue);

                    recordValues.Add(convertValue);

                    string maxValue = "";
                    string minValue = "";
                    string averageValue = "";
                    string statisticsUnit = this.PressureUnit;
                    // Max, min and average cover the record only up to this reading, so the last
                    // reading of a record carries that record's full statistics, which
                    // UpdateToDatabase relies on.
                    maxValue = gauge.FormatPressureString(recordValues.Max(), statisticsUnit);
                    minValue = gauge.FormatPressureString(recordValues.Min(), statisticsUnit);
                    averageValue = gauge.FormatPressureString(recordValues.Average(), statisticsUnit);


                    BufferPressureData bufferedItem = new BufferPressureData(recordID, count, pressureText, PressureUnit, temperatureText, date,
                        maxValue, minValue, averageValue, item.Interval);

                    bufferDataList.Add(bufferedItem);
                    // The export list holds the same objects across all records, in download
                    // order, for the Excel rows.
                    bufferDataListExport.Add(bufferedItem);
                }
                // Stores the last record, which the loop never closes itself.
                bufferedDataCollection.Add(bufferDataList);

                #region 选择数据库写入或直接输出Excel文件

                if (sender.Equals(btnUploadToDataBase))
                {
                    // When record naming is on, the user must confirm a name; cancelling returns
                    // here, and the finally block still re-enables the button and detaches the
                    // progress handler.
                    if (SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE"))
                    {
                        frmRecordNameEditor frmRecordNameEditor = new frmRecordNameEditor();
                        frmRecordNameEditor.ShowDialog();
                        if (frmRecordNameEditor.DialogResult == DialogResult.OK)
                        {
                            DataPicker.RecordName = frmRecordNameEditor.RecordName;
                        }
                        else return;
                    }
                    // Stays true only if every record's transaction commits; the success message
                    // is shown only then, while failed records are logged and rolled back one by
                    // one.
                    bool allCommitted = true;
                    foreach (List<BufferPressureData> subItem in bufferedDataCollection)
                    {
                        // Creates the record's summary row first, because UpdateToDatabase updates
                        // that row and rolls back if it is not found; the interval text uses hours
                        // and minutes from the first downloaded reading and seconds from this
                        // record's first reading.
                        DataAccess.LogIIRecord.Instance.Add(subItem[0].RecordID, DataPicker.RecordName, subItem[0].Date,
                             string.Format("{0}:{1}:{2}", new Item(dataItems[0]).Interval_Hour.ToString("00"), new Item(dataItems[0]).Interval_Minute.ToString("00"), subItem[0].Interval.ToString("00.0")),
                              DataPicker.MeterControl.MeterInfo, "2", "", "", "");
                        // Disabled while records are written; the finally block turns it back on
                        // even after a failure.
                        btnUploadToDataBase.Enabled = false;
                        allCommitted &= UpdateToDatabase(subItem);
                    }
                    if (allCommitted)
                        MessageBox.Show(LangService.Resources["Upload_Success"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (sender.Equals(btnUploadExport))
                {
                    // Starts in the configured default directory, falling back to the program's
                    // documents folder when the setting is empty.
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    string defaultSaveDir = SystemSet.Instance["DefaultDirectory"];
                    if (string.IsNullOrEmpty(defaultSaveDir))
                    {
                        defaultSaveDir = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                    }
                    saveFileDialog1.InitialDirectory = defaultSaveDir;
                    saveFileDialog1.Filter = "Excel Files(*.xls)|*.xls";
                    saveFileDialog1.Title = LangService.Resources["DataManager_ExportFile"];//"导出文件";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        List<NPOIValue> valueExportData = new List<NPOIValue>();
                        List<NPOIValue> valueExportHeader = new List<NPOIValue>();

                        string excelTemplate = string.Empty;
                        // The English template is the default; any other current language uses a
                        // template named after that language, which must exist under Templates.
                        excelTemplate = Application.StartupPath + @"\Templates\Template_en-US_Data.xls";
                        if (!SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                        {
                            excelTemplate = Application.StartupPath + string.Format(@"\Templates\Template_{0}_Data.xls", SoftwareLangService.CurrentLanguageName);
                        }
                        NPOIExcelApplication excel = new NPOIExcelApplication(excelTemplate);

                        string maxValue = "";
                        string minValue = "";
                        string averageValue = "";
                        string statisticsUnit = this.PressureUnit;
                        // Header statistics cover all downloaded readings, not one record.
                        maxValue = gauge.FormatPressureString(linConvertValue.Max(), statisticsUnit);
                        minValue = gauge.FormatPressureString(linConvertValue.Min(), statisticsUnit);
                        averageValue = gauge.FormatPressureString(linConvertValue.Average(), statisticsUnit);

                        // Header cells go in column 2 of rows 4 to 10, the temperature column
                        // title at row 12, and data rows start at row 13 with columns 0 to 5.
                        valueExportHeader.Add(new NPOIValue(4, 2, gauge.GaugeType));
                        valueExportHeader.Add(new NPOIValue(5, 2, gauge.SN));
                        valueExportHeader.Add(new NPOIValue(6, 2, gauge.Range));
                        valueExportHeader.Add(new NPOIValue(7, 2, dataItems.Count));
                        valueExportHeader.Add(new NPOIValue(8, 2, maxValue));
                        valueExportHeader.Add(new NPOIValue(9, 2, minValue));
                        valueExportHeader.Add(new NPOIValue(10, 2, averageValue));
                        string currentTemperatureUnit = GetCurrentTemperatureUnit();
                        valueExportHeader.Add(new NPOIValue(12, 4, string.Format("{0}({1})", LangService.Resources["Temperature"], currentTemperatureUnit)));

                        for (int i = 0; i < bufferDataListExport.Count; i++)
                        {
                            valueExportData.Add(new NPOIValue(i + 13, 0, i + 1));
                            valueExportData.Add(new NPOIValue(i + 13, 1, bufferDataListExport[i].Date.ToString()));
                            valueExportData.Add(new NPOIValue(i + 13, 2, bufferDataListExport[i].Pressure));
                            valueExportData.Add(new NPOIValue(i + 13, 3, bufferDataListExport[i].Unit));
                            double temperature = 0.0;
                            // Device temperatures are taken as Celsius; text that does not parse
                            // is exported unchanged, and Celsius keeps the original text.
                            if (DataConverter.ICStringToDouble(bufferDataListExport[i].Temperature, out temperature))
                            {
                                switch (currentTemperatureUnit)
                                {
                                    case "℃":
                                        break;
                                    case "℉":
                                        // Fahrenheit is C times 9/5 plus 32, e.g. 25 becomes
                                        // "77.0"; the converted text is written back into the
                                        // buffered item.
                                        bufferDataListExport[i].Temperature = (temperature * 9 / 5 + 32).ToString("F1");
                                        break;
                                    case "K":
                                        // Kelvin adds 273.15 and keeps one decimal.
                                        bufferDataListExport[i].Temperature = (temperature + 273.15).ToString("F1");
                                        break;
                                }
                            }
                            valueExportData.Add(new NPOIValue(i + 13, 4, bufferDataListExport[i].Temperature));
                            valueExportData.Add(new NPOIValue(i + 13, 5, bufferDataListExport[i].Interval));
                        }
                        excel.SetDataByLocation(valueExportHeader, "Certificate");
                        excel.SetDataByLocation(valueExportData, "Certificate");
                        excel.WriteToFile(saveFileDialog1.FileName);
                        try
                        {
                            // Opens the saved file with its associated program; a failure to
                            // launch is ignored because the file is already written.
                            System.Diagnostics.Process.Start(saveFileDialog1.FileName);
                        }
                        catch
                        {
                        }
                    }
                }

                #endregion

                // Reloads the device status after either branch, and restores the progress bar and
                // label if the marquee mode was used.
                RefreshLogInformation();
                //如果频闪设置为marquee，修改为blocks
                if (pgBarPercent.Style == ProgressBarStyle.Marquee)
                {
                    pgBarPercent.Style = ProgressBarStyle.Blocks;
                }
                //如果不显示则调整
                if (!lblPercent.Visible)
                {
                    lblPercent.Visible = true;
                }

            }
            catch (Exception ex1)
            {
                // Any failure in download, grouping or writing ends here and is only logged, with
                // no message to the user.
                LogWrapper.Debug(string.Format("{0}\r\n{1}", ex1.Message, ex1.StackTrace));
            }
            finally
            {
                // Undoes the changes made at the start: re-enables the database button and
                // detaches the progress handler; a new delegate over the same method and target
                // removes the earlier subscription.
                btnUploadToDataBase.Enabled = true;
                if (DataPicker.MachineInstance is SELVENO211273Machine)
                {
                    ((DataPicker.MachineInstance as SELVENO211273Machine)).DataReceiveEvent -= new BrareLia.Model.DataReceivingHandler(machine_DataReceiveEvent);
                }
                if (DataPicker.MachineInstance is NetConn211)
                {
                    ((DataPicker.MachineInstance as NetConn211)).DataReceiveEvent -= new BrareLia.Model.DataReceivingHandler(machine_DataReceiveEvent);
                }
                if (DataPicker.MachineInstance is NetConn273)
                {
                    ((DataPicker.MachineInstance as NetConn273)).DataReceiveEvent -= new BrareLia.Model.DataReceivingHandler(machine_DataReceiveEvent);
                }
            }
        }

        /// <summary>
        /// Writes one record's readings and updates its summary row in a single transaction. The
        /// summary row must already exist, because it was added by LogIIRecord beforehand.
        /// Returns true only when the transaction was committed.
        /// </summary>
        public bool UpdateToDatabase(List<BufferPressureData> bufferDataList)
        {
            // One summary per RecordID; the caller passes one record at a time, but several IDs in
            // one list are also handled.
            Dictionary<string, RecordUpdateData> recordDetail = new Dictionary<string, RecordUpdateData>();
            BrareLiaDataSet.LogIIPressureDataTable logIIPressureDataTable = new BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable();

            #region 组装需要更新数据
            foreach (BufferPressureData bufferData in bufferDataList)
            {
                #region 1.整理LogIIPressure数据
                // Rows are only added to an in-memory table here; nothing reaches the database
                // until the adapter Update inside the transaction.
                BrareLiaDataSet.LogIIPressureRow row = logIIPressureDataTable.NewLogIIPressureRow();
                row.RecordID = bufferData.RecordID;
                row.MeasureID = bufferData.MeasureID;
                row.Pressure = bufferData.Pressure;
                row.Unit = bufferData.Unit;
                row.Temperature = bufferData.Temperature;
                row.CollectTime = bufferData.Date;
                #endregion

                RecordUpdateData recordUpdateData = null;
                if (!recordDetail.ContainsKey(bufferData.RecordID))
                {
                    recordUpdateData = new RecordUpdateData();
                    recordDetail.Add(bufferData.RecordID, recordUpdateData);
                    recordUpdateData.Count = 0;
                }
                else
                {
                    recordUpdateData = recordDetail[bufferData.RecordID];
                }
                // Counts readings per record; with one record per call this equals the list
                // length.
                recordUpdateData.Count++;

                // Later readings overwrite earlier ones, so the summary keeps the last reading's
                // running statistics and time, which cover the whole record.
                recordUpdateData.MaxValue = bufferData.MaxValue;
                recordUpdateData.MinValue = bufferData.MinValue;
                recordUpdateData.AvgValue = bufferData.AvgValue;
                recordUpdateData.LastestUpdateTime = bufferData.Date;
                recordUpdateData.Unit = bufferData.Unit;
                recordUpdateData.RecordID = bufferData.RecordID;
                logIIPressureDataTable.Rows.Add(row);
            }
            #endregion


            #region 开启事务更新

            // committed turns true only after Commit succeeds; every other path returns false.
            SQLiteTransaction trans = null;
            bool committed = false;

            DataAccess.BrareLiaDataSetTableAdapters.LogIIPressureTableAdapter dataAdapter = new DataAccess.BrareLiaDataSetTableAdapters.LogIIPressureTableAdapter();
            // Both adapters share the application's one SQLite connection so they can join the
            // same transaction.
            dataAdapter.Connection = SQLiteDatabase.Instance.Connection;
            DataAccess.BrareLiaDataSetTableAdapters.LogIIRecordTableAdapter dataAdapterLogIIRecord = new DataAccess.BrareLiaDataSetTableAdapters.LogIIRecordTableAdapter();
            dataAdapterLogIIRecord.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                trans = dataAdapter.Connection.BeginTransaction();
                dataAdapter.Transaction = trans;
                dataAdapterLogIIRecord.Transaction = trans;

                // An empty list inserts nothing, returns 0 and takes the rollback branch, so an
                // empty record counts as not committed.
                int _update_result_ = dataAdapter.Update(logIIPressureDataTable);


                if (_update_result_ > 0)
                {
                    int _update_log_result_ = 0;

                    foreach (KeyValuePair<string, RecordUpdateData> item in recordDetail)
                    {
                        RecordUpdateData tempData = item.Value;
                        // Updates the summary row created by LogIIRecord.Add with count, last
                        // time, statistics and unit.
                        _update_log_result_ = dataAdapterLogIIRecord.UpdateQuery(tempData.LastestUpdateTime, tempData.Count,
                            tempData.MaxValue, tempData.MinValue, tempData.Unit,
                            tempData.AvgValue, tempData.RecordID);
                        // A summary row that matches nothing stops the loop with a zero result,
                        // which rolls back the inserted readings as well.
                        if (_update_log_result_ == 0)
                        {// 当更新数据数为0时，强制退出为防止数据不完整插入数据库
                            break;
                        }
                    }

                    if (_update_log_result_ > 0)
                    {
                        trans.Commit();
                        committed = true;
                    }
                    else
                    {
                        LogWrapper.Info("Rollback");
                        trans.Rollback();
                    }
                }
                else
                {
                    LogWrapper.Info("Rollback");
                    trans.Rollback();
                }
            }
            catch (Exception ex)
            {
                // Rollback errors are swallowed so the method still returns false instead of
                // throwing.
                LogWrapper.Debug(ex.Message);
                try
                {
                    if (trans != null) trans.Rollback();
                }
                catch { }
            }

            #endregion
            return committed;
        }
        /// <summary>
        /// 机器数据接受事件
        /// </summary>
        /// <param name="percent"></param>
        void machine_DataReceiveEvent(double percent)
        {
            // Clamps to 0 through 100, e.g. 103.7 becomes 100; for 42.6 the bar gets 42 by
            // truncation while the label shows "43%" because F0 rounds.
            if (percent >= 100)
                percent = 100;
            if (percent < 0)
                percent = 0;
            pgBarPercent.Value = (int)percent;
            lblPercent.Text = string.Format("{0}%", percent.ToString("F0"));
            // Processes pending window messages so the bar and label repaint while the upload
            // handler is still waiting for the download.
            Application.DoEvents();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DialogResult result = MyMessageBox.ShowMsgBox(LangService.Resources["Are_You_Sure_To_Delete"], LangService.Resources["Question"]);
            if (result == DialogResult.Yes)
            {
                // Asks the user first; the status is refreshed only when the device confirms the
                // deletion.
                if (DataPicker.MachineInstance.DeleteLoggingFile())
                {
                    RefreshLogInformation();
                }
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshLogInformation();
        }

        private void cboUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the index both in the static field read by PressureUnit and, boxed, in the
            // form's Tag.
            Tag = unitSetting = cboUnit.SelectedIndex;
        }

        private string GetCurrentTemperatureUnit()
        {
            // Fahrenheit wins if checked, then Kelvin; Celsius is the default, matching rbtC being
            // checked at design time.
            if (rbtF.Checked)
                return "℉";
            else if (rbtK.Checked)
                return "K";
            return "℃";
        }

        void RefreshLogInformation()
        {
            List<string> loggingStatue = new List<string>();
            // The status list must hold at least four entries: state, interval in seconds,
            // capacity and data count, in that order.
            foreach (var logObj in DataPicker.MachineInstance.GetLoggingStatue())
            {
                loggingStatue.Add(logObj.ToString());
            }
            // Only "1", after trimming, counts as logging on; any other value shows OFF.
            lblState.Text = loggingStatue[0].Trim().Equals("1") ? "ON" : "OFF";
            lblInterval.Text = string.Format("{0} S", loggingStatue[1]);
            lblCapacity.Text = loggingStatue[2];
            lblDataCounts.Text = loggingStatue[3];
            lblDateTime.Text = DataPicker.MachineInstance.GetRTCTime();

            // Keeps the on/off radio buttons in step with the device, so a following btnLogging
            // click sends the state just shown unless the user changes it.
            if (lblState.Text.Equals("ON"))
            {
                rbtOn.Checked = true;
                rbtOff.Checked = false;
            }
            else
            {
                rbtOn.Checked = false;
                rbtOff.Checked = true;
            }
        }

        private void btnExport273_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            string defaultSaveDir = SystemSet.Instance["DefaultDirectory"];
            if (string.IsNullOrEmpty(defaultSaveDir))
            {
                defaultSaveDir = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
            }
            saveFileDialog1.InitialDirectory = defaultSaveDir;
            saveFileDialog1.Filter = "Excel Files(*.xls)|*.xls";
            saveFileDialog1.Title = LangService.Resources["DataManager_ExportFile"];//"导出文件";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The export runs on a background thread, so the form stays responsive; both
                // buttons stay disabled and the cursor busy until ExportData273's finally block
                // restores them.
                this.Cursor = Cursors.WaitCursor;
                btnExport273.Enabled = false; btnDelete273.Enabled = false;
                Thread thread = new Thread(new ParameterizedThreadStart(ExportData273));
                thread.IsBackground = true;
                // The chosen path is passed as the thread argument and read back with ToString.
                thread.Start(saveFileDialog1.FileName);
            }
        }

        private void ExportData273(object fileNamePath)
        {
            try
            {
                int percent = 0;
                List<iPGCData> objList = new List<iPGCData>();
                // Reads 30 log pages, indices 0 to 29; progress uses integer division, e.g. page
                // index 0 gives 3%, 14 gives 50% and 29 gives 100%.
                for (int i = 0; i < 30; i++)
                {
                    objList.AddRange(DataPicker.MachineInstance.GetLoggingFile(i).Items);
                    percent = ((i + 1) * 100 / 30);

                    // Controls may be touched only on the UI thread; Invoke waits for the update,
                    // so the captured percent is still the current value.
                    this.Invoke(new MethodInvoker(() =>
                        {
                            pgb273.Value = percent;
                            lbl273.Text = string.Format("{0}%", percent.ToString("F0"));
                        }));

                }

                string excelTemplate = string.Empty;
                // Same language rule as the main export, but with the template ending in
                // _Data_PGC.
                excelTemplate = Application.StartupPath + @"\Templates\Template_en-US_Data_PGC.xls";
                if (!SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    excelTemplate = Application.StartupPath + string.Format(@"\Templates\Template_{0}_Data_PGC.xls", SoftwareLangService.CurrentLanguageName);
                }
                Gauge gauge = DataPicker.MeterControl.MeterInfo;
                List<NPOIValue> valueExportData = new List<NPOIValue>();
                List<NPOIValue> valueExportHeader = new List<NPOIValue>();
                valueExportHeader.Add(new NPOIValue(4, 2, gauge.GaugeType));
                valueExportHeader.Add(new NPOIValue(5, 2, gauge.SN));

                // Data rows start at row 8, holding a running number, time, PV with unit and SV
                // with unit in columns 0 to 5.
                for (int i = 0; i < objList.Count; i++)
                {
                    valueExportData.Add(new NPOIValue(i + 8, 0, i + 1));
                    valueExportData.Add(new NPOIValue(i + 8, 1, objList[i].DataTime.ToString()));
                    valueExportData.Add(new NPOIValue(i + 8, 2, objList[i].PV));
                    valueExportData.Add(new NPOIValue(i + 8, 3, objList[i].PVUnit));
                    valueExportData.Add(new NPOIValue(i + 8, 4, objList[i].SV));
                    valueExportData.Add(new NPOIValue(i + 8, 5, objList[i].SVUnit));
                }
                NPOIExcelApplication excel = new NPOIExcelApplication(excelTemplate);
                excel.SetDataByLocation(valueExportHeader, "Certificate");
                excel.SetDataByLocation(valueExportData, "Certificate");
                excel.WriteToFile(fileNamePath.ToString());
                // Unlike the main export, a failure to open the file is not caught here and ends
                // in the outer catch, after the file is written.
                System.Diagnostics.Process.Start(fileNamePath.ToString());
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            finally
            {
                try
                {
                    // If the form has been closed or its handle is gone, Invoke throws; those two
                    // exceptions are ignored so the background thread ends quietly.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.Cursor = Cursors.Default;
                        btnExport273.Enabled = true; btnDelete273.Enabled = true;
                    }));
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        private void btnDelete273_Click(object sender, EventArgs e)
        {
            DialogResult result = MyMessageBox.ShowMsgBox(LangService.Resources["Are_You_Sure_To_Delete"], LangService.Resources["Question"]);
            if (result == DialogResult.Yes)
            {
                // No confirmation result is checked and no status is refreshed after this delete.
                DataPicker.MachineInstance.DeleteLoggingFile273();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void frmUploadData_Load(object sender, EventArgs e)
        {
            if (DataPicker != null)
            {
                // Loggers identified by IsDPGM keep the logging tab only: status is read, the unit
                // list is filled and the clock picker starts at the current time.
                if (DataPicker.MachineInstance.IsDPGM())
                {
                    this.tabControl1.TabPages.Remove(tap672);
                    RefreshLogInformation();
                    for (int i = 0; i < PressureConversion.InitUnitCollection.Length; i++)
                    {
                        cboUnit.Items.Add(PressureConversion.InitUnitCollection[i].Name);
                    }
                    // The custom unit is always the last entry, after every InitUnitCollection
                    // name.
                    cboUnit.Items.Add("C");
                    // Restores the last chosen unit; assigning it raises SelectedIndexChanged,
                    // which writes the same value back.
                    cboUnit.SelectedIndex = unitSetting;
                    dtpDateTime.Value = DateTime.Now;
                }
                else if ((DataPicker.MeterControl.MeterInfo.GaugeType.Contains(@"672")) || (DataPicker.MeterControl.MeterInfo.GaugeType.Contains(@"273")))
                {
                    this.tabControl1.TabPages.Remove(tap681);
                }
            }
        }
    }
}
