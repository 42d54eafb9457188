/*
 * Runs a connected device's data logging from one form. It can switch logging on or off, set the
 * logging interval and the device clock, delete the logged file, and show the logging status. It
 * also downloads the logged readings into the local SQLite database or into an Excel workbook
 * built from a template. The upload handler splits the readings into groups by their device time
 * stamp and gives each group its own record ID. It converts each reading from kPa to the selected
 * unit and keeps running max, min and average values per group. UpdateToDatabase then writes each
 * group inside a transaction. The chosen pressure unit is kept in a static field, so it is
 * restored whenever the form is opened again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Selbera;
using Selbera.Domain.DataProcessing;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.IOComm;
using Selbera.NPOI.Excel;
using SD = System.Drawing;
using NPOI.HSSF.Util;
using BrareLia.Model;
using BrareLia.NetConn;

namespace BrareLia.Forms
{
    public partial class frmDPGUpload : Form
    {
        /// <summary>
        /// Static index into PressureConversion.InitUnitCollection, shared by every instance of
        /// this form. The unit combo box writes it, and Load reads it back to restore the
        /// selection. When "C" is chosen, the index is one past the last collection entry, but
        /// PressureUnit returns "C" before it ever indexes the collection.
        /// </summary>
        private static int unitSetting = 1;
        /// <summary>
        /// Must be set before any button is used. Every handler reaches the device through
        /// DataPicker.MachineInstance, and Load only fills the controls when this is not null.
        /// </summary>
        public SingleDataPickerBase DataPicker { get; set; }
        /// <summary>
        /// Reads the combo box, so an item must already be selected; Load makes that selection. The
        /// item text is upper-cased before the comparison, so "c" also counts as the custom unit.
        /// </summary>
        public string PressureUnit
        {
            get
            {
                if (cboUnit.SelectedItem.ToString().ToUpper().Equals("C"))
                    return "C";
                else
                    return PressureConversion.InitUnitCollection[unitSetting].Name;
            }
        }
        /// <summary>
        /// True only when PressureUnit resolves to the custom unit "C".
        /// </summary>
        public bool IsCustome
        {
            get
            {
                if (PressureUnit.Equals("C"))
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Passed to PressureConversion.TransferUnit with IsCustome. The device's custom factor is
        /// used only for the custom unit; every other unit passes zero.
        /// </summary>
        public decimal Coefficient
        {
            get
            {
                if (IsCustome)
                    return DataPicker.GetCustomUnitFactor();
                else
                    return decimal.Zero;
            }
        }
        public frmDPGUpload()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the controls exist before DataPicker is
        /// assigned.
        /// </summary>
        public frmDPGUpload(SingleDataPickerBase datapicker)
            : this()
        {
            DataPicker = datapicker;
        }

        private void btnLogging_Click(object sender, EventArgs e)
        {
            // The on/off choice comes only from the two radio buttons. RefreshLogInformation sets
            // those buttons to the device's current state, so clicking without changing them sends
            // the same state again.
            bool IsOn = false;
            if (rbtOn.Checked)
            {
                IsOn = true;
            }
            // The status labels are reloaded only when the device reports success. On failure they
            // keep showing the previous values.
            if(DataPicker.MachineInstance.StartLogging(IsOn))
            {
                this.RefreshLogInformation();
            }
        }

        private void btnInterval_Click(object sender, EventArgs e)
        {
            // The designer limits nudInterval to 1–99999, so the value cast to int is always a
            // whole number of at least 1.
            if (DataPicker.MachineInstance.SetLoggingInterval((int)nudInterval.Value))
            {
                RefreshLogInformation();
            }
        }

        private void btnDateTime_Click(object sender, EventArgs e)
        {
            // Sends the picker value as twelve digits: two-digit year, month, day, 24-hour hour,
            // minute and second.
            string dateTimeString= dtpDateTime.Value.ToString("yyMMddHHmmss");
            if (DataPicker.MachineInstance.SetRTCTime(dateTimeString))
            {
                RefreshLogInformation();
            }
        }

        

        /// <summary>
        /// Both upload buttons share this handler; the sender decides between the database branch
        /// and the Excel branch further down.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            try
            {
                // Only these three machine types expose DataReceiveEvent, so only they drive a
                // real percentage. The finally block unsubscribes the handler again.
                if (DataPicker.MachineInstance is SELVENO211273Machine)
                {
                    (DataPicker.MachineInstance as SELVENO211273Machine).DataReceiveEvent += new DataReceivingHandler(machine_DataReceiveEvent);
                }
                else if (DataPicker.MachineInstance is NetConn211)
                {
                    (DataPicker.MachineInstance as NetConn211).DataReceiveEvent += new DataReceivingHandler(machine_DataReceiveEvent);
                }
                else if (DataPicker.MachineInstance is NetConn273)
                {
                    (DataPicker.MachineInstance as NetConn273).DataReceiveEvent += new DataReceivingHandler(machine_DataReceiveEvent);
                }
                else
                {
                    // Other machines give no progress, so the bar just animates and the percent
                    // label is hidden until the download ends.
                    this.pgBarPercent.Style = ProgressBarStyle.Marquee;
                    this.lblPercent.Visible = false;
                }
                // Blocks the UI thread until the whole logged file has been read.
                // machine_DataReceiveEvent calls DoEvents so the bar can repaint during this wait.
                List<DataItem> items = DataPicker.MachineInstance.GetLoggingFile();
                List<BufferPressureData> BufferDataList = new List<BufferPressureData>();
                List<BufferPressureData> ExportBufferDataList = new List<BufferPressureData>();

                Gauge meterInfo = DataPicker.MeterControl.MeterInfo;
                List<double> AllPressureValueList = new List<double>();
                List<double> Islands = new List<double>();
                // Keeps counting across groups and is never reset, so measure IDs are unique over
                // the whole download.
                int measureid = 0;
                // ID of the first group: the gauge serial number joined to the current local time,
                // with no suffix.
                string tempRecordId = DataPicker.MeterControl.MeterInfo.SN + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                List<List<BufferPressureData>> AllBufferDataLists = new List<List<BufferPressureData>>();
                // Seeded from the first reading, so that reading takes the same-stamp branch and
                // no empty group is pushed at the start. An empty download throws at items[0], and
                // the outer catch only logs it.
                DateTime tempDate = new Item(items[0]).Time;
                int tempInterval = 0;
                // Readings are split into groups by their stamped time. Readings that share a
                // stamp get a cumulative offset. For example, with interval 5, three readings
                // stamped T become T+5s, T+10s and T+15s. A reading with a new stamp starts a new
                // group and is offset the same way.
                for (int i = 0; i < items.Count; i++)
                {
                    // Item wraps the raw DataItem and exposes its Time, Interval, Unit and
                    // Temperature fields.
                    Item newItem = new Item(items[i]);
                    if (newItem.Time == tempDate)
                    {
                        tempInterval += newItem.Interval;
                        newItem.Time = newItem.Time.AddSeconds(tempInterval);
                    }
                    else
                    {
                        tempDate = newItem.Time;
                        tempInterval = newItem.Interval;
                        newItem.Time = newItem.Time.AddSeconds(tempInterval);
                        // The finished group is pushed before a new one begins. The new ID appends
                        // the group count: the second group gets "_1" because the count is 1 after
                        // the first push.
                        AllBufferDataLists.Add(BufferDataList);
                        tempRecordId = DataPicker.MeterControl.MeterInfo.SN + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + AllBufferDataLists.Count.ToString();
                        BufferDataList = new List<BufferPressureData>();
                        // Resetting Islands keeps the max, min and average statistics within one
                        // group.
                        Islands = new List<double>();
                    }
                    measureid++;
                    // The raw pressure is taken as kPa and converted to the selected unit. The
                    // variable holds the converted pressure, not a factor.
                    double factor = PressureConversion.TransferUnit((double)items[i].Pressure, "kPa", PressureUnit, IsCustome, Coefficient);
                    string displayText = meterInfo.FormatPressureString(factor, PressureUnit);
                    string unit = newItem.Unit;
                    string temp = newItem.Temperature;
                    DateTime collectTime = newItem.Time;
                    // AllPressureValueList gathers every converted value across all groups, for
                    // the overall statistics in the Excel header.
                    AllPressureValueList.Add(factor);
                    Islands.Add(factor);
                    string MaxValue = "";
                    string MinValue = "";
                    string AvgValue = "";
                    string toUnit = PressureUnit;
                    // These are running statistics: each row carries the max, min and average of
                    // its group up to itself. For the values 2, 5, 3, the third row carries max 5,
                    // min 2 and average 3.33 before formatting. The last row of a group therefore
                    // holds the group's totals.
                    MaxValue = meterInfo.FormatPressureString(Islands.Max(), toUnit);
                    MinValue = meterInfo.FormatPressureString(Islands.Min(), toUnit);
                    AvgValue = meterInfo.FormatPressureString(Islands.Average(), toUnit);

                    BufferPressureData newData = new BufferPressureData(tempRecordId, measureid, displayText, PressureUnit, temp, collectTime, MaxValue, MinValue, AvgValue, newItem.Interval);
                    BufferDataList.Add(newData);
                    // The same objects also go into one flat list, which the Excel branch uses.
                    ExportBufferDataList.Add(newData);
                }
                // The loop pushes a group only when the next one starts, so the last group must be
                // added here.
                AllBufferDataLists.Add(BufferDataList);

                if (sender.Equals(btnUploadToDataBase))
                {
                    // The setting is compared without regard to case. If the name dialog is
                    // cancelled, the handler returns before anything is written; the finally block
                    // still runs.
                    if (BrareLia.DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE"))
                    {
                        frmRecordNameEditor f1 = new frmRecordNameEditor(DataPicker.GaugeInstance.GaugeType, true);
                        f1.ShowDialog();
                        if (f1.DialogResult == DialogResult.OK)
                        {
                            DataPicker.RecordName = f1.RecordName;
                        }
                        else
                        {
                            return;
                        }
                    }
                    // Each group gets a header row from LogIIRecord first, using the ID and date
                    // of its first reading. UpdateToDatabase then adds the pressure rows and
                    // updates that header.
                    foreach (List<BufferPressureData> BufferDataList_ in AllBufferDataLists)
                    {
                        // The interval text is "hours:minutes:seconds". Hours and minutes come
                        // from the first reading of the whole download, and seconds from the
                        // group's first interval. For example, 1, 5 and 3 become "01:05:03.0".
                        BrareLia.DataAccess.LogIIRecord.Instance.Add(BufferDataList_[0].RecordID,
                        DataPicker.RecordName, BufferDataList_[0].Date,
                        string.Format("{0}:{1}:{2}", new Item(items[0]).Interval_Hour.ToString("00"), new Item(items[0]).Interval_Minute.ToString("00"), BufferDataList_[0].Interval.ToString("00.0")),
                        DataPicker.MeterControl.MeterInfo, "2", "", "", "");
                        // Disabled while the groups are written; the finally block re-enables it.
                        btnUploadToDataBase.Enabled = false;
                        // A failure throws. That stops the remaining groups and skips the success
                        // message, and the outer catch logs the error.
                        UpdateToDatabase(BufferDataList_);
                    }

                    MessageBox.Show(LangService.Resources["Upload_Success"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (sender.Equals(btnUploadExport))
                {
                    SaveFileDialog saveFileDig = new SaveFileDialog();
                    // The folder from the "DefaultDirectory" setting is used first, then the
                    // documents path when that setting is empty.
                    string iniPath = BrareLia.DataAccess.SystemSet.Instance["DefaultDirectory"];
                    if (string.IsNullOrEmpty(iniPath))
                    {
                        iniPath = BrareLia.Base.GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                    }
                    saveFileDig.InitialDirectory = iniPath;
                    saveFileDig.Filter = "Excel Files(*.xls)|*.xls";
                    saveFileDig.Title = LangService.Resources["DataManager_ExportFile"];
                    if (saveFileDig.ShowDialog() == DialogResult.OK)
                    {
                        List<NPOIValue> dicCont = new List<NPOIValue>();
                        List<NPOIValue> dicCont2 = new List<NPOIValue>();


                        string templatePath = string.Empty;
                        // The en-US template is the default. Any other current language switches
                        // to the template named after that language, which must exist under the
                        // Templates folder.
                        templatePath = Application.StartupPath + "\\Templates\\Template_en-US_Data.xls";
                        if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                        {
                            templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_Data.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                        }
                        NPOIExcelApplication app = new NPOIExcelApplication(templatePath);

                        string MaxValue = "";
                        string MinValue = "";
                        string AvgValue = "";


                        string toUnit = PressureUnit;

                        // Unlike the per-row values, these statistics cover every reading in all
                        // groups.
                        MaxValue = meterInfo.FormatPressureString(AllPressureValueList.Max(), toUnit);
                        MinValue = meterInfo.FormatPressureString(AllPressureValueList.Min(), toUnit);
                        AvgValue = meterInfo.FormatPressureString(AllPressureValueList.Average(), toUnit);

                        // Header cells on the template's "Certificate" sheet, as (row, column,
                        // value): gauge type, serial number, range, reading count and the overall
                        // max, min and average. The cell at row 12, column 4 titles the
                        // temperature column with the chosen unit.
                        dicCont2.Add(new NPOIValue(4, 2, meterInfo.GaugeType));
                        dicCont2.Add(new NPOIValue(5, 2, meterInfo.SN));
                        dicCont2.Add(new NPOIValue(6, 2, meterInfo.Range));
                        dicCont2.Add(new NPOIValue(7, 2, items.Count));
                        dicCont2.Add(new NPOIValue(8, 2, MaxValue));
                        dicCont2.Add(new NPOIValue(9, 2, MinValue));
                        dicCont2.Add(new NPOIValue(10, 2, AvgValue));

                        string curTempUnit = GetCurrentTemperatureUnit();
                        dicCont2.Add(new NPOIValue(12, 4, LangService.Resources["Temperature"] + "(" + curTempUnit + ")"));


                        // Data rows start at row 13 with a one-based sequence number in column 0.
                        for (int i = 0; i < ExportBufferDataList.Count; i++)
                        {
                            dicCont.Add(new NPOIValue(i + 13, 0, i + 1));
                            dicCont.Add(new NPOIValue(i + 13, 1, ExportBufferDataList[i].Date.ToString()));
                            dicCont.Add(new NPOIValue(i + 13, 2, ExportBufferDataList[i].Pressure));
                            dicCont.Add(new NPOIValue(i + 13, 3, ExportBufferDataList[i].Unit));
                            double tempValue = 0.0d;
                            // The device temperature is treated as Celsius and converted only when
                            // it parses; text that does not parse is exported unchanged. For
                            // example, 25 becomes "77.0" for ℉. The new text is written back into
                            // the shared BufferPressureData object.
                            if(DataConverter.ICStringToDouble(ExportBufferDataList[i].Temperature,out tempValue))
                            {
                                switch(curTempUnit)
                                {
                                    case "℃":
                                        break;
                                    case "℉":
                                        ExportBufferDataList[i].Temperature = (tempValue * 9 / 5 + 32).ToString("F1");
                                        break;
                                    case "K":
                                        ExportBufferDataList[i].Temperature = (tempValue + 273.15).ToString("F1");
                                        break;
                                }
                            }
                            dicCont.Add(new NPOIValue(i + 13, 4, ExportBufferDataList[i].Temperature));
                            dicCont.Add(new NPOIValue(i + 13, 5, ExportBufferDataList[i].Interval));
                        }

                        // The header cells are written first, then the data rows, and then the
                        // workbook is saved to the chosen path.
                        app.SetDataByLocation(dicCont2, "Certificate");
                        app.SetDataByLocation(dicCont, "Certificate");
                        app.WriteToFile(saveFileDig.FileName);
                        // Opens the saved file with its default program. Any failure to open it is
                        // ignored, because the export has already been written.
                        try
                        {
                            System.Diagnostics.Process.Start(saveFileDig.FileName);
                        }
                        catch
                        {
                               //do nothing
                        }   
                    }


                }
                // Runs after either branch, but not after a cancelled record-name dialog, which
                // returns earlier.
                RefreshLogInformation();

                // Restores the bar and label that the marquee path changed.
                if (pgBarPercent.Style == ProgressBarStyle.Marquee)
                {
                    pgBarPercent.Style = ProgressBarStyle.Blocks;
                }
                if (!this.lblPercent.Visible)
                {
                    lblPercent.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the debug log; no message is shown to the user.
                LogWrapper.Debug(string.Format("{0}\r\n{1}",ex.Message,ex.StackTrace));
            }
            finally
            {
                // Removing with a new delegate instance works because delegates compare equal when
                // they have the same target and method.
                btnUploadToDataBase.Enabled = true;
                if (DataPicker.MachineInstance is SELVENO211273Machine)
                {
                    (DataPicker.MachineInstance as SELVENO211273Machine).DataReceiveEvent -= new DataReceivingHandler(machine_DataReceiveEvent);
                }
                if (DataPicker.MachineInstance is NetConn211)
                {
                    (DataPicker.MachineInstance as NetConn211).DataReceiveEvent -= new DataReceivingHandler(machine_DataReceiveEvent);
                }
                if (DataPicker.MachineInstance is NetConn273)
                {
                    (DataPicker.MachineInstance as NetConn273).DataReceiveEvent -= new DataReceivingHandler(machine_DataReceiveEvent);
                }
            }
        }

        /// <summary>
        /// Builds one LogIIPressure row per reading and one summary per RecordID. It inserts the
        /// rows and updates each record header in a single SQLite transaction. It commits only when
        /// both steps change rows, and otherwise rolls back, deletes those record headers and
        /// rethrows.
        /// </summary>
        public void UpdateToDatabase(List<BufferPressureData> bufferDataList)
        {
            Dictionary<string, RecordUpdateData> recordExistDic = new Dictionary<string, RecordUpdateData>();

            BrareLiaDataSet.LogIIPressureDataTable table = new BrareLiaDataSet.LogIIPressureDataTable();
            foreach (BufferPressureData bufferData in bufferDataList)
            {
                BrareLiaDataSet.LogIIPressureRow newPressureRow = table.NewLogIIPressureRow();
                newPressureRow.RecordID = bufferData.RecordID;
                newPressureRow.MeasureID = bufferData.MeasureID;
                newPressureRow.Pressure = bufferData.Pressure;
                newPressureRow.Unit = bufferData.Unit;
                newPressureRow.Temperature = bufferData.Temperature;
                newPressureRow.CollectTime = bufferData.Date;

                RecordUpdateData updateData = null;
                if (!recordExistDic.ContainsKey(bufferData.RecordID))
                {
                    updateData = new RecordUpdateData();
                    recordExistDic.Add(bufferData.RecordID, updateData);
                    // Starts at zero because the shared step below increments it, so the first row
                    // of a record gives a count of 1.
                    updateData.Count = 0;
                }
                else
                {
                    updateData = recordExistDic[bufferData.RecordID];
                }
                updateData.Count++;
                // Each row overwrites the summary. The last row of a record leaves that group's
                // full-group statistics, time and unit, which become the header values.
                updateData.MaxValue = bufferData.MaxValue;
                updateData.MinValue = bufferData.MinValue;
                updateData.AvgValue = bufferData.AvgValue;
                updateData.LastestUpdateTime = bufferData.Date;
                updateData.Unit = bufferData.Unit;
                updateData.RecordID = bufferData.RecordID;
                table.Rows.Add(newPressureRow);
            }
            System.Data.SQLite.SQLiteTransaction trans = null;
            DataAccess.BrareLiaDataSetTableAdapters.LogIIPressureTableAdapter newPressureTableAdapter = new DataAccess.BrareLiaDataSetTableAdapters.LogIIPressureTableAdapter();
            newPressureTableAdapter.Connection = SQLiteDatabase.Instance.Connection;

            DataAccess.BrareLiaDataSetTableAdapters.LogIIRecordTableAdapter newRecordTableAdapter = new DataAccess.BrareLiaDataSetTableAdapters.LogIIRecordTableAdapter();
            newRecordTableAdapter.Connection = SQLiteDatabase.Instance.Connection;
            try
            {
                trans = newPressureTableAdapter.Connection.BeginTransaction();
                newPressureTableAdapter.Transaction = trans;
                newRecordTableAdapter.Transaction = trans;

                // Every row in the table is new, so Update inserts all of them and returns the
                // number written.
                int rowsaffected = newPressureTableAdapter.Update(table);
                if (rowsaffected > 0)
                {
                    int rowsaffected1 = 0;
                    foreach (KeyValuePair<string, RecordUpdateData> keypair in recordExistDic)
                    {
                        RecordUpdateData recordUpdateData = keypair.Value;

                        // Updates the header row created by LogIIRecord.Add with the count, last
                        // time, statistics and unit.
                        rowsaffected1 = newRecordTableAdapter.UpdateQuery(recordUpdateData.LastestUpdateTime, recordUpdateData.Count, recordUpdateData.MaxValue, recordUpdateData.MinValue, recordUpdateData.Unit,
                            recordUpdateData.AvgValue, recordUpdateData.RecordID);
                        if (rowsaffected1 == 0)//更新失败
                        {
                            break;
                        }
                    }
                    // After the loop this holds the result of the last update run. A break on zero
                    // leaves it at zero, and the transaction is rolled back.
                    if (rowsaffected1 > 0)
                    {
                        trans.Commit();
                    }
                    else
                    {
                        LogWrapper.Info("Rollback");
                        trans.Rollback();
                        // This throw is caught by the catch below. That catch rolls back again
                        // inside its own try, so an error from the second rollback is swallowed.
                        throw new InvalidOperationException("Record update did not change any row.");
                    }
                }
                else
                {
                    LogWrapper.Info("Rollback");
                    trans.Rollback();
                    throw new InvalidOperationException("No pressure rows were written.");
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.Message);
                try
                {
                    if (trans != null)
                        trans.Rollback();
                }
                catch
                {

                }
                // The record header written before this call is removed again.
                foreach (string recordID in recordExistDic.Keys) DataAccess.LogIIRecord.Instance.Delete(recordID);
                // Rethrowing stops the caller's loop over groups, so no later group is written.
                throw;
            }
            finally
            {

            }

        }

        /// <summary>
        /// Progress callback from the machine during GetLoggingFile. The percentage is clamped to
        /// the bar's default range of 0–100. For example, 104.6 becomes 100; 42.7 sets the bar to
        /// 42 by truncation and the label to "43%" by rounding.
        /// </summary>
        private void machine_DataReceiveEvent(double percent)
        {
            if (percent >= 100)
                percent = 100;
            if (percent < 0)
                percent = 0;
            pgBarPercent.Value = (int)(percent);
            this.lblPercent.Text = string.Format("{0}%", percent.ToString("F0"));
            // The download blocks the UI thread, so pending messages are pumped here to let the
            // bar and label repaint.
            System.Windows.Forms.Application.DoEvents();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DialogResult result = MyMessageBox.ShowMsgBox(LangService.Resources["Are_You_Sure_To_Delete"], LangService.Resources["Question"]);
            if(result==System.Windows.Forms.DialogResult.Yes)
            {
                // The labels are reloaded only when the device confirms that the logged file was
                // deleted.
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
            // Stored in the static field, so the choice survives closing and reopening the form.
            // The same index is also put into Tag.
            Tag = unitSetting = cboUnit.SelectedIndex;
        }

        /// <summary>
        /// The designer checks rbtC by default, and ℃ is also the fallback when neither other
        /// button is checked.
        /// </summary>
        private string GetCurrentTemperatureUnit()
        {
            if (rbtF.Checked)
                return "℉";
            else if (rbtK.Checked)
                return "K";
            else
                return "℃";
        }

        /// <summary>
        /// 更新日志参数显示
        /// </summary>
        private void RefreshLogInformation()
        {
            // The status is read as strings. The first four entries are used: the logging state,
            // the interval in seconds, the capacity and the stored data count. A shorter result
            // throws.
            List<string> logStatue = new List<string>();
            foreach (object o in DataPicker.MachineInstance.GetLoggingStatue())
            {
                logStatue.Add(o.ToString());
            }
            // Only "1", after trimming, means logging is on; any other value shows OFF.
            lblState.Text = logStatue[0].Trim().Equals("1") ? "ON" : "OFF";
            lblInterval.Text = string.Format("{0} S", logStatue[1]);
            lblCapacity.Text = logStatue[2];
            lblDataCounts.Text = logStatue[3];
            lblDateTime.Text = DataPicker.MachineInstance.GetRTCTime();
            // The radio buttons mirror the device state, so the Logging button starts from what
            // the device reports.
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

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Without a DataPicker, the form shows only its designer defaults.
        /// </summary>
        private void frmUploadData_Load(object sender, EventArgs e)
        {
            if (DataPicker != null)
            {
                // Queries the device before the unit list is filled.
                RefreshLogInformation();

                for (int i = 0; i < PressureConversion.InitUnitCollection.Length; i++)
                {
                    cboUnit.Items.Add(PressureConversion.InitUnitCollection[i].Name);
                }
                // "C" is always the last entry, so its index equals the collection length.
                cboUnit.Items.Add("C");
                // Setting the index raises SelectedIndexChanged, which writes the same value back
                // to unitSetting.
                cboUnit.SelectedIndex = unitSetting;
                dtpDateTime.Value = DateTime.Now;
            }
        }
    }
    /// <summary>
    /// Per-record summary collected by UpdateToDatabase and passed to
    /// LogIIRecordTableAdapter.UpdateQuery to update one record header.
    /// </summary>
    public class RecordUpdateData
    {
        /// <summary>
        /// Number of pressure rows written for this record in one UpdateToDatabase call.
        /// </summary>
        public int Count { get; set; }
        public string MaxValue { get; set; }
        public string MinValue { get; set; }
        public string Unit { get; set; }
        public string AvgValue { get; set; }
        public string RecordID { get; set; }
        /// <summary>
        /// Collection time of the last row seen for this record.
        /// </summary>
        public DateTime LastestUpdateTime { get; set; }
    }

}
