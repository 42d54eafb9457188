/*
 * Lists data-logger records held on a connected device, lets the user filter them, and uploads or
 * deletes them. Refresh and both upload buttons start background threads; every control access
 * from those threads goes through Invoke, and both thread paths disable the toolbar while they run
 * and re-enable it at the end. Filling the grid stores each record in its row's Tag, and delete
 * and upload later read the records back from there. Before deleting or uploading, channel details
 * are fetched for rows that lack them. Uploading then reads each logger's samples in 700-byte
 * chunks and hands the finished list to DataRecordHelper.Upload in a single call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrareLia.BizLogic;
using Selbera.Comm.Commander;
using System.Threading;
using Selbera.Comm.Devices;

namespace BrareLia.Forms
{
    public partial class frm760Upload : Form
    {
        /// <summary>
        /// Must be set before any toolbar action, because every device call casts its machine to
        /// HPCMachine.
        /// </summary>
        public HPCDataPicker DataPickerInstance { get; set; }

        public frm760Upload()
        {
            InitializeComponent();
            DGVDataInfo.RowHeadersVisible = false;
            DGVDataInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            LblReadingData.Visible = false;
            LblDataitemsNum.Visible = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the grid and status labels are set up before
        /// the picker is stored.
        /// </summary>
        public frm760Upload(HPCDataPicker datapicker):this()
        {
            this.DataPickerInstance = datapicker;
        }

        private void tsbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Confirms with the user, then deletes each selected logger on the device by its Guid. A
        /// row leaves the grid only if its device delete succeeded.
        /// </summary>
        private void tsbDelete_Click(object sender, EventArgs e)
        {
            if (DGVDataInfo.SelectedRows.Count == 0)
                return;
            this.Invoke(new MethodInvoker(() => { AllMenuBtnDead(); }));
            // Successful rows are collected here and removed after the loop, so the loop does not
            // remove rows from DGVDataInfo.SelectedRows while it is still indexing into that
            // collection.
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();
            string messageBoxText = LangService.Resources["DeleteItem"];
            string textTip = LangService.Resources["Tip"];
            DialogResult result = MessageBox.Show(messageBoxText, textTip, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (result == DialogResult.Yes)
            {
                int successCount = 0;
                int faiCount = 0;
                // Loads channel details for selected rows whose LoggerInfo is still null before
                // any delete is sent.
                GetChannelInfo(DGVDataInfo.SelectedRows);
                for (int i = 0; i < DGVDataInfo.SelectedRows.Count; i++)
                {
                    var logger = DGVDataInfo.SelectedRows[i].Tag as ADT760DataLoggerRecord;
                    if ((DataPickerInstance.machine as BrareLia.IOComm.HPCMachine).DeviceInstance.DeleteDataLogger(new Guid(logger.LoggerBriefInfo.Guid)).IsCorrect)
                    {
                        successCount++;
                        dataGridViewRows.Add(DGVDataInfo.SelectedRows[i]);
                    }
                    else
                    {
                        faiCount++;
                    }
                }

                for (int i = 0; i < dataGridViewRows.Count; i++)
                {
                    DGVDataInfo.Rows.Remove(dataGridViewRows[i]);
                }
                if(faiCount==0)
                {
                    MessageBox.Show(LangService.Resources["successToDeleteAll"], textTip, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Builds the mixed-result message, for example "<success>:2<failure>:1" when
                    // two deletes succeed and one fails.
                    string successStr = LangService.Resources["SuccessNum"] + ":";
                    string failStr = LangService.Resources["FailureNum"] + ":";
                    MessageBox.Show(successStr + successCount.ToString() + failStr + faiCount.ToString(), textTip, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // Renumbers ColID after removals, so IDs 1,2,3 with row 2 deleted become 1,2.
                ReSortDGVID();
            }
            this.Invoke(new MethodInvoker(() => { AllMenuBtnAlive(); }));
            ShowFindItemsNumInTime();
            // Runs after AllMenuBtnAlive and turns the upload, delete and clear buttons back off
            // when the grid is now empty.
            IsMenuButtonEnabled();
        }

        /// <summary>
        /// Asks the device to delete every logger at once. The grid is cleared only when the device
        /// reports success, so a failed clear leaves the list unchanged.
        /// </summary>
        private void tsbClear_Click(object sender, EventArgs e)
        {
            this.Invoke(new MethodInvoker(() => { AllMenuBtnDead(); }));
            string messageBoxText = LangService.Resources["SureToDeleteAll"];
            string textTip = LangService.Resources["Tip"];
            DialogResult result = MessageBox.Show(messageBoxText, textTip, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (result == DialogResult.Yes)
            {
                if ((DataPickerInstance.machine as BrareLia.IOComm.HPCMachine).DeviceInstance.DeleteAllDataLoggers().IsCorrect)
                {
                    MessageBox.Show(LangService.Resources["successToDeleteAll"], textTip, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    DGVDataInfo.Rows.Clear();
                }
                else
                {
                    MessageBox.Show(LangService.Resources["failToDeleteAll"], textTip, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }

            this.Invoke(new MethodInvoker(() => { AllMenuBtnAlive(); }));
            ShowFindItemsNumInTime();
            IsMenuButtonEnabled();
        }

        /// <summary>
        /// Runs FillDGVwithValue on a background thread so the form stays responsive while the
        /// device is queried.
        /// </summary>
        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            Thread readThread = new Thread(new ThreadStart(FillDGVwithValue));
            readThread.Name = "FillDGV";
            readThread.IsBackground = true;
            readThread.Start();
        }

        private void frm760Upload_Load(object sender, EventArgs e)
        {
            IsMenuButtonEnabled();
            // Sets the start of the default search window to three months before now.
            dtStart.Value = System.DateTime.Now.AddMonths(-3);
        }

        /// <summary>
        /// The flag is set before the thread starts, and UploadFun reads it to decide between
        /// selected rows and all rows.
        /// </summary>
        private void toolStripSplitButtonUploadSelectedData_Click(object sender, EventArgs e)
        {
            this.isUploadAllData = false;
            Thread readThread = new Thread(new ThreadStart(UploadFun));
            readThread.Name = "UploadSelectedDataFun";
            readThread.IsBackground = true;
            // Copies the UI culture to the worker thread, so text it looks up during the upload
            // matches the form's language.
            readThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            readThread.Start();
        }

        private void toolStripSplitButtonUploadAllData_Click(object sender, EventArgs e)
        {
            this.isUploadAllData = true;
            Thread readThread = new Thread(new ThreadStart(UploadFun));
            readThread.Name = "UploadAllDataFun";
            readThread.IsBackground = true;
            readThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            readThread.Start();
        }

        /// <summary>
        /// The date pickers are editable only while the start-time filter box is checked. The same
        /// checked state is passed as the time-filter switch when records are fetched.
        /// </summary>
        private void rbtnStartTime_CheckedChanged_1(object sender, EventArgs e)
        {
            if (rbtnStartTime.Checked)
            {
                dtStart.Enabled = true;
                dtEnd.Enabled = true;
            }
            else
            {
                dtStart.Enabled = false;
                dtEnd.Enabled = false;
            }
        }

        private void dtStart_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared between the two upload click handlers and UploadFun, and written before each
        /// upload thread starts.
        /// </summary>
        private bool isUploadAllData = false;

        /// <summary>
        /// Runs on a worker thread. The first Invoke clears the grid and also snapshots the filter
        /// controls into locals, because those controls may only be read on the UI thread.
        /// </summary>
        public void FillDGVwithValue()
        {
            List<ADT760DataLoggerRecord> recordList = new List<ADT760DataLoggerRecord>();
            recordList.Clear();
            string recordName = "";
            string operatorName = "";
            string note = "";
            bool checkStartTime = false;
            DateTime startTime = DateTime.Now;
            DateTime endTime = DateTime.Now;
            this.Invoke(new MethodInvoker(() =>
            {
                this.Cursor = Cursors.WaitCursor;
                DGVDataInfo.Rows.Clear();
                LblDataitemsNum.Visible = false;
                LblReadingData.Visible = true;
                LblReadingData.Text = LangService.Resources["FindingData_Wait"];
                AllMenuBtnDead();
                recordName = CbxRecordName.Text;
                operatorName = CbxOperator.Text;
                note = CbxNote.Text;
                checkStartTime = rbtnStartTime.Checked;
                startTime = dtStart.Value;
                endTime = dtEnd.Value;
            }));

            // The end date is moved forward one day before the query, so a 10:00 end value on the
            // 5th is sent as 10:00 on the 6th.
            recordList = (DataPickerInstance.machine as BrareLia.IOComm.HPCMachine).GetAllLogRecord(recordName, operatorName, note, checkStartTime, startTime, endTime.AddDays(1));
            this.Invoke(new MethodInvoker(() =>
            {
                // Closes the device connection as soon as the records have been fetched, before
                // the grid is filled.
                DataPickerInstance.machine.Close();

                for (int i = 0; i < recordList.Count(); i++)
                {
                    DGVDataInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

                    DGVDataInfo.Rows.Add();
                    // ColID is 1-based; each row's Tag keeps the whole record for the delete and
                    // upload handlers.
                    DGVDataInfo.Rows[i].Cells["ColID"].Value = (i + 1).ToString();
                    DGVDataInfo.Rows[i].Cells["ColRecordName"].Value = recordList[i].LoggerBriefInfo.LoggerName.ToString();
                    DGVDataInfo.Rows[i].Cells["ColStartTime"].Value = recordList[i].LoggerBriefInfo.StartTime.ToString();
                    DGVDataInfo.Rows[i].Cells["ColInterval"].Value = recordList[i].LoggerBriefInfo.SetInterval.ToString();
                    DGVDataInfo.Rows[i].Cells["ColOperator"].Value = recordList[i].LoggerBriefInfo.LoggerOperator;
                    DGVDataInfo.Rows[i].Cells["ColSamples"].Value = recordList[i].LoggerBriefInfo.SetSamples.ToString();
                    DGVDataInfo.Rows[i].Cells["ColNote"].Value = recordList[i].LoggerBriefInfo.Notes;
                    DGVDataInfo.Rows[i].Tag = recordList[i];
                    LblReadingData.Visible = true;
                    LblReadingData.Text = LangService.Resources["TotalFind"];  //注意 有翻译

                    // Adds each distinct name, operator and note to the filter drop-downs. The
                    // lists are never cleared, so values from earlier refreshes stay available.
                    if (!CbxRecordName.Items.Contains(recordList[i].LoggerBriefInfo.LoggerName))
                    {
                        CbxRecordName.Items.Add(recordList[i].LoggerBriefInfo.LoggerName);
                    }
                    if (!CbxOperator.Items.Contains(recordList[i].LoggerBriefInfo.LoggerOperator))
                    {
                        CbxOperator.Items.Add(recordList[i].LoggerBriefInfo.LoggerOperator);
                    }
                    if (!CbxNote.Items.Contains(recordList[i].LoggerBriefInfo.Notes))
                    {
                        CbxNote.Items.Add(recordList[i].LoggerBriefInfo.Notes);
                    }
                }
                ShowFindItemsNumInTime();
                LblReadingData.Visible = false;
                AllMenuBtnAlive();
                IsMenuButtonEnabled();
            }));
            this.Invoke(new MethodInvoker(() =>
            {
                this.Cursor = Cursors.Default;
            }));

        }
        /// <summary>
        /// Runs on a worker thread. It picks the rows to upload, fetches missing channel details,
        /// reads each logger's statistics and samples, and then sends the whole list upward in one
        /// call.
        /// </summary>
        public void UploadFun()
        {
            int totalCount = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                this.Cursor = Cursors.WaitCursor;
            }));
            System.Collections.IEnumerable EnumerableObj = null;
            if (!isUploadAllData)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    AllMenuBtnDead();
                }));
                // In selected-only mode the selected rows are the source; totalCount feeds the
                // "n//total" progress text.
                EnumerableObj = DGVDataInfo.SelectedRows;
                totalCount = DGVDataInfo.SelectedRows.Count;
            }
            else
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    AllMenuBtnDead();
                    EnumerableObj = DGVDataInfo.Rows;
                    totalCount = DGVDataInfo.Rows.Count;
                }));
            }

            GetChannelInfo(EnumerableObj);
            List<ADT760DataLoggerRecord> uploadedItemList = new List<ADT760DataLoggerRecord>();
            // count is the 1-based position of the logger being read, shown in the progress label.
            int count = 1;
            foreach (DataGridViewRow row in EnumerableObj)
            {
                var logger = row.Tag as ADT760DataLoggerRecord;
                // Every uploaded record carries the host meter's info.
                logger.HostInfo = DataPickerInstance.MeterControl.MeterInfo;
                try
                {
                    string[] versionTmp = (DataPickerInstance.machine as BrareLia.IOComm.HPCMachine).DeviceInstance.GetVersion().Result.Split('.');
                  
                    if (versionTmp.Length == 4 && (int.Parse(versionTmp[3]) > 43 && int.Parse(versionTmp[2]) > 0 || int.Parse(versionTmp[2]) > 1))
                    {
                        logger.StatisticsData = (DataPickerInstance.machine as BrareLia.IOComm.HPCMachine).DeviceInstance.GetSTATistical(new Guid(logger.LoggerBriefInfo.Guid)).Result;
                    }
                }
                catch (Exception ex)
                {
                    // A parse or device error here is logged and only skips statistics; the sample
                    // data is still read.
                    LogWrapper.Exception(ex);
                }

                // A failed sample read returns null, and that logger is still added to the upload
                // list.
                logger.ChannelData = GetDataLoggerDatas(new Guid(logger.LoggerBriefInfo.Guid), logger.LoggerBriefInfo.DataLength, count++, totalCount);
                uploadedItemList.Add(logger);
            }
            DataRecordHelper.Upload(uploadedItemList);

            try
            {
                // Exceptions from these final UI updates are swallowed after the data has been
                // handed to DataRecordHelper.Upload.
                this.Invoke(new MethodInvoker(() =>
                {
                    LblReadingData.Visible = false;
                    LblReadingData.Text = LangService.Resources["TotalFind"];
                    LblDataitemsNum.Visible = true;
                    this.Cursor = Cursors.Default;
                }));
                this.Invoke(new MethodInvoker(() => { AllMenuBtnAlive(); }));
            }
            catch { }
        }

        /// <summary>
        /// length is a byte count: it is read in 700-byte chunks and decoded into 4-byte floats.
        /// For example, length 1500 gives two 700-byte reads at offsets 0 and 700 and a 100-byte
        /// read at 1400, filling a 375-float array at indices 0, 175 and 350.
        /// </summary>
        private float[] GetDataLoggerDatas(Guid guid, int length, int count, int totalCount)
        {
            try
            {
                int readStartIndex = 0;
                int readLength = 0;
                int devidedBy700 = 0, rest700 = 0;
                if (length < 700)
                {
                    rest700 = length;
                }
                else
                {
                    devidedBy700 = length / 700;
                    rest700 = length - devidedBy700 * 700;
                }

                // Parses one device reply as comma-separated fields: field 1 is Base64 bytes and
                // field 2 is a CCITT CRC of those bytes. Only a matching CRC yields floats,
                // decoded four bytes at a time.
                AnalyseReturnValueHandler<float[]> analysor = (string[] returnValue, out float[] result) =>
                {
                    string[] valueArray = returnValue[0].Split(',');
                    if (valueArray.Length > 1)
                    {
                        char[] charArray = valueArray[1].ToCharArray();
                        var byteArray = Convert.FromBase64CharArray(charArray, 0, charArray.Length);

                        int crcSum = Convert.ToInt32(valueArray[2]);
                        CRCEntity crcEntity = new CRCEntity(CRCCoding.CCITT);
                        if (crcEntity.SumCcitt(byteArray) == crcSum)
                        {
                            result = new float[byteArray.Length / 4];
                            for (int i = 0; i < result.Length; i++)
                            {
                                result[i] = BitConverter.ToSingle(byteArray, i * 4);
                            }
                            return true;
                        }
                        else { result = null; return false; }
                    }
                    else { result = null; return false; }
                };
                float[] data = new float[length / 4];
                for (int i = 0; i < devidedBy700; i++)
                {
                    readLength = 700;
                    var returnString = "DATALOGGER:DATA? " + guid.ToString() + "," + readStartIndex.ToString() + "," + readLength.ToString();
                    var result = (DataPickerInstance.machine as BrareLia.IOComm.HPCMachine).DeviceInstance.OnExecute<float[]>(analysor, returnString).Result;
                    // Each full chunk holds 700/4 = 175 floats, so chunk i lands at float index
                    // i*175.
                    Array.Copy(result, 0, data, i * 175, result.Length);
                    readStartIndex = readStartIndex + readLength;
                    this.Invoke(new MethodInvoker(() =>
                    {
                        LblReadingData.Visible = true;
                        // The percentage is bytes read so far over total bytes, rounded to two
                        // places; after the first chunk of 1500 it shows 46.67.
                        LblReadingData.Text = string.Format("{0} {1}//{2}      {3}%",
                            LangService.Resources["Uploading"],
                            count,
                            totalCount, 
                            Selbera.Domain.DataProcessing.DataConverter.Round45(readStartIndex * 1.0 / length * 100, 2));
                        LblDataitemsNum.Visible = false;
                    }));
                }
                // The remainder chunk has no percentage in its label, since it completes the
                // logger.
                if (rest700 > 0)
                {
                    var returnString = "DATALOGGER:DATA? " + guid.ToString() + "," + readStartIndex.ToString() + "," + rest700.ToString();
                    var result = (DataPickerInstance.machine as BrareLia.IOComm.HPCMachine).DeviceInstance.OnExecute<float[]>(analysor, returnString).Result;
                    Array.Copy(result, 0, data, devidedBy700 * 175, result.Length);
                    this.Invoke(new MethodInvoker(() =>
                    {
                        LblReadingData.Visible = true;
                        LblReadingData.Text = string.Format("{0} {1}//{2}",
                            LangService.Resources["Uploading"],
                            count,
                            totalCount);
                        LblDataitemsNum.Visible = false;
                    }));

                }

                return data;
            }
            catch (Exception ex)
            {
                // Any failure in a chunk read or decode is logged, and null is returned for the
                // whole logger.
                LogWrapper.Exception(ex);

                return null;
            }
        }

        /// <summary>
        /// Collects only records whose LoggerInfo is still null and asks the machine to fill in
        /// their channel records, so rows that already have details are not fetched again.
        /// </summary>
        private void GetChannelInfo(List<DataGridViewRow> selectedRows)
        {
            List<ADT760DataLoggerRecord> records = new List<ADT760DataLoggerRecord>();
            for (int i = 0; i < selectedRows.Count; i++)
            {
                var logger = selectedRows[i].Tag as ADT760DataLoggerRecord;
                if (logger.LoggerInfo == null)
                {
                    records.Add(logger);
                }

            }
            (DataPickerInstance.machine as BrareLia.IOComm.HPCMachine).GetAllChannelRecord(records);

        }

        /// <summary>
        /// Copies any row collection, such as SelectedRows or Rows, into a list so both sources
        /// share the list-based overload.
        /// </summary>
        private void GetChannelInfo(System.Collections.IEnumerable list)
        {
            List<DataGridViewRow> rowList = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in list)
                rowList.Add(row);
            this.GetChannelInfo(rowList);
        }

        /// <summary>
        /// Upload, delete and clear stay disabled on an empty grid. Refresh and cancel are left
        /// unchanged here.
        /// </summary>
        public void IsMenuButtonEnabled()
        {
            if (!(DGVDataInfo.Rows.Count > 0))
            {
                toolStripSplitButtonUploadSelectedData.Enabled = false;
                toolStripSplitButtonUploadAllData.Enabled = false;
                tsbDelete.Enabled = false;
                tsbClear.Enabled = false;
            }
            else
            {
                toolStripSplitButtonUploadSelectedData.Enabled = true;
                toolStripSplitButtonUploadAllData.Enabled = true;
                tsbDelete.Enabled = true;
                tsbClear.Enabled = true;
            }
        }

        public void ReSortDGVID()
        {
            if (DGVDataInfo.Rows.Count > 0)
            {
                for (int i = 0; i < DGVDataInfo.Rows.Count; i++)
                {
                    DGVDataInfo.Rows[i].Cells["ColID"].Value = (i + 1);
                }
            }
        }

        /// <summary>
        /// Shows the row count followed by a localized suffix; for 12 rows the label begins "12".
        /// </summary>
        public void ShowFindItemsNumInTime()
        {
            LblDataitemsNum.Visible = true;
            LblDataitemsNum.Text = String.Format("{0}{1}", DGVDataInfo.Rows.Count, LangService.Resources["ShowRecordCountN"]);
        }

        /// <summary>
        /// Enables all six toolbar buttons, including ones IsMenuButtonEnabled may turn off again
        /// afterwards.
        /// </summary>
        private void AllMenuBtnAlive()
        {
            tsbRefresh.Enabled = true;
            toolStripSplitButtonUploadSelectedData.Enabled = true;
            toolStripSplitButtonUploadAllData.Enabled = true;
            tsbDelete.Enabled = true;
            tsbClear.Enabled = true;
            tsbCancel.Enabled = true;
        }

        /// <summary>
        /// Called before long device operations so no second operation can start until
        /// AllMenuBtnAlive runs.
        /// </summary>
        private void AllMenuBtnDead()
        {
            tsbRefresh.Enabled = false;
            toolStripSplitButtonUploadSelectedData.Enabled = false;
            toolStripSplitButtonUploadAllData.Enabled = false;
            tsbDelete.Enabled = false;
            tsbClear.Enabled = false;
            tsbCancel.Enabled = false;
        }

    }
}
