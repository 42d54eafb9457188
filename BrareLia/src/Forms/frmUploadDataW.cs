/*
 * Reads a gauge's logged data through the device object in MeterInfo.MachineInstance and either
 * stores it in the SQLite database or writes it into an Excel template. It also switches logging
 * on or off, sets the logging interval and clock, and deletes the device log. Each device command
 * that reports success calls RefreshLogInformation to reload the status labels and radio buttons.
 * The upload handler groups the log entries into runs and computes running statistics for each
 * run, then hands each run to UpdateToDatabase or writes every entry to Excel. While the log is
 * fetched, machine_DataReceiveEvent drives the progress bar, and isUploading blocks a second
 * upload from starting meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrareLia.Model;
using BrareLia.Base;
using System.Diagnostics;
using LanguageSelect;
using Selbera.NPOI.Excel;
using Selbera.Domain;
using BrareLia.DataAccess;
using Selbera.Comm.Devices.DPC2;
using Selbera.Comm.Core;
using Selbera.IO.USB;

namespace BrareLia.Forms
{
    public partial class frmUploadDataW : Form
    {
        #region 属性\字段

        /// <summary>
        /// 量具
        /// </summary>
        public BrareLia.Model.Gauge MeterInfo { get; set; }

        /// <summary>
        /// Supplies MeterControl.MeterInfo, whose SN builds the record IDs and whose formatter
        /// renders pressures during upload. It also carries the RecordName stored with each
        /// database record.
        /// </summary>
        public DPGWDataPicker DataPicker { get; set; }

        /// <summary>
        /// Set for the whole upload handler. A second click processed by Application.DoEvents in
        /// the progress handler then returns at once instead of starting a nested upload.
        /// </summary>
        private bool isUploading;

        #endregion

        #region 构造函数

        public frmUploadDataW()
        {
            InitializeComponent();
        }

        

        /// <summary>
        /// MeterInfo supplies the MAC, Address and MachineInstance for every device command. The
        /// upload code formats and names records with DataPicker.MeterControl.MeterInfo instead.
        /// </summary>
        public frmUploadDataW(DPGWDataPicker datapicker, Model.Gauge meterInfo)
            : this()
        {
            this.DataPicker = datapicker;
            this.MeterInfo = meterInfo;
        }

        

        #endregion


        #region 窗体事件

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void frmUploadData_Load(object sender, EventArgs e)
        {
            // Without a data picker the labels stay as designed, and the date picker keeps its
            // designer default instead of the current time.
            if (DataPicker != null)
            {
                RefreshLogInformation();
                dtpDateTime.Value = DateTime.Now;
            }
        }
        #endregion

        #region 按钮事件

        private void btnLogging_Click(object sender, EventArgs e)
        {
            bool state = false;
            // Only the On radio button selects true; any other selection sends false to the
            // device.
            if (rbtOn.Checked) { state = true; }

            if ((this.MeterInfo.MachineInstance as DPGWMachine).StartLogging(MeterInfo.MAC, MeterInfo.Address, state))
            {
                RefreshLogInformation();
            }
        }

        private void btnInterval_Click(object sender, EventArgs e)
        {
            // The designer limits nudInterval to 1 through 99999, so the cast to int never
            // truncates a fraction or overflows.
            if ((this.MeterInfo.MachineInstance as DPGWMachine).SetLoggingInterval(MeterInfo.MAC, MeterInfo.Address, (int)nudInterval.Value))
            {
                RefreshLogInformation();
            }
        }

        private void btnDateTime_Click(object sender, EventArgs e)
        {
            // Two-digit year followed by month, day, hour, minute and second: twelve digits with
            // no separators, in 24-hour time.
            string date = dtpDateTime.Value.ToString("yyMMddHHmmss");
            if ((this.MeterInfo.MachineInstance as DPGWMachine).SetRTCTime(MeterInfo.MAC, MeterInfo.Address, date))
            {


                RefreshLogInformation();
            }
        }

        /// <summary>
        /// 上传数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            // Returning here also bypasses the finally block, so the running upload keeps its
            // handler and flag.
            if (isUploading) return;
            isUploading = true;
            try
            {
                // Upload is refused while the device is logging. The finally block below still
                // resets isUploading and re-enables the database button.
                if (this.MeterInfo.LoggingStatus)
                {
                    MessageBox.Show(LangService.Resources["UploadData_StopLogPrompt"], LangService.Resources["Info"],
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                (this.MeterInfo.MachineInstance as DPGWMachine).DataReceiveEvent += machine_DataReceiveEvent;


                // The progress handler attached just above receives package counts while this call
                // transfers the log. An empty list makes logData[0] below throw, and the catch
                // block only logs it.
                List<DataItemW> logData = (this.MeterInfo.MachineInstance as DPGWMachine).GetLoggingFile(MeterInfo);

                List<BufferPressureData> bufferDataList = new List<BufferPressureData>();
                List<ItemW> items = new List<ItemW>();
                List<float> pressures = new List<float>();

                Model.Gauge meterInfo = this.DataPicker.MeterControl.MeterInfo;

                int currentDataIndex = 0;

                string recordID = this.DataPicker.MeterControl.MeterInfo.SN + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");



                //2.2.6 存储数据由一条变多条
                List<List<BufferPressureData>> bufferDataLists = new List<List<BufferPressureData>>();
                string temperatureUnit = GetCurrentTemperatureUnit();
                // The first entry's raw timestamp opens the first run. Entries sharing this
                // timestamp are spread out by the accumulated interval below.
                DateTime beginTime = new ItemW(logData[0], false, "NC").Time;
                int secondSep = 0;
                string previousUnitString = "NC";
                bool isUploadToExcel = sender.Equals(btnUploadExport);

                for (int i = 0; i < logData.Count; i++)
                {

                    ItemW item;
                    if (i == 0)
                    {
                        // The first entry is built with "NC" as its previous unit, and its own
                        // unit then seeds the comparison for later entries.
                        item = new ItemW(logData[i], false, "NC");
                        previousUnitString = item.Unit;
                    }
                    else
                    {
                        item = new ItemW(logData[i], true, previousUnitString);
                    }

                    // Temperatures are converted only for Excel export, so database rows keep the
                    // device value. For example, 25.0 becomes 77.0 in ℉.
                    if (isUploadToExcel)
                    {
                        double temprature = 0.0;
                        // Text that does not parse as a number is left unchanged in every unit.
                        if (double.TryParse(item.Temperature, out temprature))
                        {
                            switch (temperatureUnit)
                            {
                                case "℃":
                                    break;
                                case "℉":
                                    item.Temperature = ((temprature * 9 / 5 + 32)).ToString("F1");
                                    break;
                                case "K":
                                    item.Temperature = ((temprature + 273.15)).ToString("F1");
                                    break;
                            }
                        }
                    }
                    // An entry continues the current run when it carries the run's start time and
                    // the same unit, or the "NC" unit. Each such entry, including the first, is
                    // shifted by the summed interval. With a 2 s interval, three entries stamped T
                    // become T+2s, T+4s and T+6s.
                    if (item.Time == beginTime && (item.Unit == previousUnitString || item.Unit == "NC"))
                    {
                        secondSep += item.Interval;
                        if (item.IsIntervalMillisecond)
                        {
                            item.Time = item.Time.AddMilliseconds(secondSep);
                        }
                        else
                        {
                            item.Time = item.Time.Add(TimeSpan.FromSeconds(secondSep));
                        }
                    }
                    else
                    {
                        // A new timestamp or unit starts a new run. The entry that breaks the run
                        // keeps its raw time, and the offset restarts at zero for the entries
                        // after it.
                        beginTime = item.Time;
                        secondSep = 0;

                        bufferDataLists.Add(bufferDataList);

                        // The count is at least one here, so every later run gets a suffix: the
                        // second run ends in "_1", the third in "_2". The first run's ID has no
                        // suffix.
                        recordID = this.DataPicker.MeterControl.MeterInfo.SN + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + (bufferDataLists.Count > 0 ? "_" + bufferDataLists.Count.ToString() : "");


                        bufferDataList = new List<BufferPressureData>();
                        // Statistics restart with each run, but currentDataIndex keeps counting,
                        // so MeasureID continues across runs.
                        pressures = new List<float>();
                    }

                    // The next entry's constructor and run check both compare against this unit.
                    previousUnitString = item.Unit;

                    items.Add(item);
                    currentDataIndex++;


                    // The raw device pressure is formatted in the entry's unit, and the Excel
                    // export uses item.Pressure instead.
                    string pressureString = meterInfo.FormatPressureString(logData[i].Pressure, item.Unit);
                    string unitString = item.Unit;
                    string temperatureString = item.Temperature;
                    DateTime date = item.Time;

                    pressures.Add(logData[i].Pressure);

                    string maxValue = "";
                    string minValue = "";
                    string avgValue = "";

                    // Max, min and average cover the current run up to this entry. With pressures
                    // 1, 3, 2 the third row holds 3, 1 and 2. UpdateToDatabase keeps the last
                    // row's values, so each record gets whole-run figures.
                    maxValue = meterInfo.FormatPressureString(pressures.Max(), item.Unit);
                    minValue = meterInfo.FormatPressureString(pressures.Min(), item.Unit);
                    avgValue = meterInfo.FormatPressureString(pressures.Average(), item.Unit);
                    BufferPressureData data = new BufferPressureData(recordID, currentDataIndex, pressureString,
                        item.Unit, temperatureString, date, maxValue, minValue, avgValue, item.Interval);

                    bufferDataList.Add(data);
                }
                // The last run is stored here because a run is otherwise stored only when the next
                // one begins.
                bufferDataLists.Add(bufferDataList);

                if (sender.Equals(btnUploadToDataBase))
                {
                    // The setting is compared case-insensitively against "TRUE". Cancelling the
                    // name dialog returns before anything is written.
                    if (SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE"))
                    {
                        var dlg = new frmRecordNameEditor();
                        dlg.ShowDialog();
                        if (dlg.DialogResult == DialogResult.OK)
                        {
                            this.DataPicker.RecordName = dlg.RecordName;
                        }
                        else
                        {
                            return;
                        }
                    }

                    foreach (List<BufferPressureData> bufferDataList1 in bufferDataLists)
                    {
                        // The record header is added before the run's rows, because
                        // UpdateToDatabase updates this header and deletes it on failure. Hours
                        // and minutes come from the first log entry and seconds from the run's
                        // first interval: 0, 1 and 5 give "00:01:05.0".
                        LogIIRecord.Instance.Add(bufferDataList1[0].RecordID, this.DataPicker.RecordName, bufferDataList1[0].Date,
                            string.Format("{0}:{1}:{2}", new ItemW(logData[0], false, "NC").Interval_Hour.ToString("00"),
                                new ItemW(logData[0], false, "NC").Interval_Minute.ToString("00"), bufferDataList1[0].Interval.ToString("00.0")), this.DataPicker.MeterControl.MeterInfo, "2", "", "", "");

                        btnUploadToDataBase.Enabled = false;

                        // A failure throws out of this loop, which leaves earlier runs committed,
                        // skips the success message and ends in the outer catch.
                        UpdateToDatabase(bufferDataList1);
                    }
                    MessageBox.Show(LangService.Resources["Upload_Success"], LangService.Resources["Info"],
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                }
                else if (sender.Equals(btnUploadExport))
                {
                    SaveFileDialog sfd = new SaveFileDialog();
                    string defaultDirectory = SystemSet.Instance["DefaultDirectory"];
                    if (string.IsNullOrEmpty(defaultDirectory))
                    {
                        // With no configured export directory, the dialog opens in the software's
                        // documents folder.
                        defaultDirectory = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                    }
                    sfd.InitialDirectory = defaultDirectory;
                    sfd.Filter = "Excel Files(*.xls)|*.xls";
                    sfd.Title = LangService.Resources["DataManager_ExportFile"];
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        List<NPOIValue> collection = new List<NPOIValue>();
                        List<NPOIValue> collection2 = new List<NPOIValue>();
                        string templatePath = string.Empty;
                        templatePath = Application.StartupPath + "\\Templates\\Template_en-US_Data.xls";
                        // en-US uses the default template. Any other language expects a
                        // Template_<language>_Data.xls file in the Templates folder.
                        if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                        {
                            templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                        }
                        Selbera.NPOI.Excel.NPOIExcelApplication excelApp = new Selbera.NPOI.Excel.NPOIExcelApplication(templatePath);

                        // Header values go to fixed cells in column 2, and data rows start at row
                        // 12.
                        collection2.Add(new NPOIValue(4, 2, meterInfo.GaugeType));
                        collection2.Add(new NPOIValue(5, 2, meterInfo.SN));
                        collection2.Add(new NPOIValue(6, 2, meterInfo.Range));
                        collection2.Add(new NPOIValue(7, 2, items.Count));

                        // A name stored in the profile's GaugeName section under the gauge's
                        // unique address is used when present; otherwise the address itself is
                        // written.
                        string gaugeName = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", meterInfo.UniqueAddress);

                        collection2.Add(new NPOIValue(8, 2, string.IsNullOrEmpty(gaugeName)?meterInfo.UniqueAddress:gaugeName));

                        collection2.Add(new NPOIValue(9, 2, meterInfo.VersionInfo.ToString()));
                        // The column heading names the unit chosen by the radio buttons, matching
                        // the conversion done in the loop.
                        collection2.Add(new NPOIValue(11, 4, string.Format("{0}({1})",LangService.Resources["Temperature"], temperatureUnit)));
                        for (int i = 0; i < items.Count; i++)
                        {
                            // Rows are numbered from 1 and span every entry across all runs,
                            // ignoring run boundaries.
                            collection.Add(new NPOIValue(i + 12, 0, i + 1));
                            collection.Add(new NPOIValue(i + 12, 1, items[i].Time));
                            collection.Add(new NPOIValue(i + 12, 2, items[i].Pressure));
                            collection.Add(new NPOIValue(i + 12, 3, items[i].Unit));
                            collection.Add(new NPOIValue(i + 12, 4, items[i].Temperature));
                            collection.Add(new NPOIValue(i + 12, 5, items[i].Interval));
                        }
                        excelApp.SetDataByLocation(collection2, "Certificate");
                        // Both sets are written to the sheet named "Certificate" before the file
                        // is saved to the chosen path.
                        excelApp.SetDataByLocation(collection, "Certificate");
                        excelApp.WriteToFile(sfd.FileName);

                        // Opens the file with its associated program. Failure to launch is ignored
                        // because the file is already written.
                        try { Process.Start(sfd.FileName); }
                        catch { }

                    }
                }
                // Runs after either upload path so the labels show the device's state after the
                // transfer.
                RefreshLogInformation();
            }
            catch (Exception ex)
            {
                // Errors are only written to the log; no message is shown to the user.
                LogWrapper.Debug(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            finally
            {
                // Re-enables the database button and detaches the progress handler on every exit
                // path, including the early returns.
                btnUploadToDataBase.Enabled = true;

                (this.MeterInfo.MachineInstance as DPGWMachine).DataReceiveEvent -= machine_DataReceiveEvent;
                isUploading = false;
            }
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DialogResult result = MyMessageBox.ShowMsgBox(LangService.Resources["Are_You_Sure_To_Delete"], LangService.Resources["Question"]);

            if (result == DialogResult.Yes)
            {
                if ((this.MeterInfo.MachineInstance as DPGWMachine).DeleteLoggingFile(MeterInfo.MAC, MeterInfo.Address))
                {
                    RefreshLogInformation();
                }
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshLogInformation();
        }
        #endregion

        #region 方法

        /// <summary>
        /// 刷新日志信息
        /// </summary>
        private void RefreshLogInformation()
        {
            //Request info
            string[] items = (this.MeterInfo.MachineInstance as DPGWMachine).GetLoggingStatue(MeterInfo.MAC, MeterInfo.Address);
            // The status needs at least four fields: state ("1" means ON), interval in seconds,
            // capacity and data count. With fewer fields, the labels keep their previous text.
            if (items.Length > 3)
            {
                if (items[0] != null) lblState.Text = items[0].Trim().Equals("1") ? "ON" : "OFF";
                if (items[1] != null) lblInterval.Text = string.Format("{0} S", items[1]);
                lblCapacity.Text = items[2];
                lblDataCounts.Text = items[3];
            }

            lblDateTime.Text = (this.MeterInfo.MachineInstance as DPGWMachine).GetRTCTime(MeterInfo.MAC, MeterInfo.Address);

            // The radio buttons follow the label text, which can be left over from an earlier
            // refresh when the status above was short.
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



        /// <summary>
        /// Builds one pressure row per buffered entry, plus a summary per RecordID that ends with
        /// the last row's statistics, time and unit. It inserts the rows and updates the matching
        /// record headers in a single SQLite transaction on the shared connection.
        /// </summary>
        public void UpdateToDatabase(List<BufferPressureData> bufferDataList)
        {
            Dictionary<string, RecordUpdateData> updateSet = new Dictionary<string, RecordUpdateData>();

            BrareLiaDataSet.LogIIPressureDataTable table = new BrareLiaDataSet.LogIIPressureDataTable();

            foreach (BufferPressureData item in bufferDataList)
            {
                BrareLiaDataSet.LogIIPressureRow row = table.NewLogIIPressureRow();
                row.RecordID = item.RecordID;
                row.MeasureID = item.MeasureID;
                row.Pressure = item.Pressure;
                row.Unit = item.Unit;
                row.Temperature = item.Temperature;
                row.CollectTime = item.Date;

                RecordUpdateData updater = null;
                // Count starts at zero and is incremented for every row with this RecordID, so it
                // ends as the row count for that record.
                if (!updateSet.ContainsKey(item.RecordID))
                {
                    updater = new RecordUpdateData();
                    updateSet.Add(item.RecordID, updater);
                    updater.Count = 0;
                }
                else
                {
                    updater = updateSet[item.RecordID];
                }
                updater.Count++;
                updater.MaxValue = item.MaxValue;
                updater.MinValue = item.MinValue;
                updater.AvgValue = item.AvgValue;
                updater.LastestUpdateTime = item.Date;
                updater.Unit = item.Unit;
                updater.RecordID = item.RecordID;

                table.Rows.Add(row);
            }

            System.Data.SQLite.SQLiteTransaction tran = null;
            bool committed = false;
            DataAccess.BrareLiaDataSetTableAdapters.LogIIPressureTableAdapter logIIPressureTableAdapter = new BrareLia.DataAccess.BrareLiaDataSetTableAdapters.LogIIPressureTableAdapter();
            logIIPressureTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            DataAccess.BrareLiaDataSetTableAdapters.LogIIRecordTableAdapter logIIRecordTableAdapter = new BrareLia.DataAccess.BrareLiaDataSetTableAdapters.LogIIRecordTableAdapter();
            logIIRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;

            try
            {
                // Both adapters share this transaction, so the inserted rows and the header
                // updates commit or roll back together.
                tran = logIIPressureTableAdapter.Connection.BeginTransaction();
                logIIPressureTableAdapter.Transaction = tran;
                logIIRecordTableAdapter.Transaction = tran;
                int index = logIIPressureTableAdapter.Update(table);
                // Zero affected rows means nothing was inserted, and the transaction is rolled
                // back.
                if (index > 0)
                {
                    int rlt = 0;
                    foreach (KeyValuePair<string, RecordUpdateData> item in updateSet)
                    {
                        var updater = item.Value;
                        rlt = logIIRecordTableAdapter.UpdateQuery(updater.LastestUpdateTime, updater.Count,
                            updater.MaxValue, updater.MinValue,updater.Unit, updater.AvgValue, updater.RecordID);

                        // An update that changes no row means no header matched the RecordID. The
                        // loop stops, and the zero left in rlt causes a rollback.
                        if (rlt == 0)
                        {
                            break;
                        }
                    }

                    if (rlt > 0)
                    {
                        tran.Commit();
                        committed = true;
                    }
                    else
                    {
                        LogWrapper.Info("Rollback");
                        tran.Rollback();
                    }
                }//end if (index > 0)
                else
                {
                    LogWrapper.Info("Rollback");
                    tran.Rollback();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.Message);
                try
                {
                    if (tran != null) tran.Rollback();
                }
                catch { }
                // Headers created before this call are deleted again, and the exception is
                // rethrown so the caller stops uploading.
                foreach (string recordID in updateSet.Keys) LogIIRecord.Instance.Delete(recordID);
                throw;
            }
            // On any rollback path, the headers are removed and an exception is raised, so the
            // caller treats the run as failed.
            if (!committed)
            {
                // The record header written before this call is removed again.
                foreach (string recordID in updateSet.Keys) LogIIRecord.Instance.Delete(recordID);
                throw new InvalidOperationException("Rollback");
            }
        }

        void machine_DataReceiveEvent(double currentPackageCount, double totalPackageCount)
        {
            // Percent of packages received, clamped to 0..100: 3 of 12 packages shows 25 %.
            double value = currentPackageCount * 100 / totalPackageCount;

            if (value >= 100) value = 100;
            if (value < 0) value = 0;
            this.pgBarPercent.Value = (int)(value);
            this.lblPercent.Text = string.Format("{0}%", value.ToString("F0"));
            // Lets the form repaint during the blocking transfer. It also processes pending
            // clicks, which is what isUploading guards against.
            Application.DoEvents();
        }

        private string GetCurrentTemperatureUnit()
        {
            // Falls back to ℃ whenever neither ℉ nor K is checked; the designer checks the ℃
            // button initially.
            if (rbtF.Checked) return "℉";
            else if (rbtK.Checked) return "K";
            else return "℃";
        }

        #endregion

    }
}
