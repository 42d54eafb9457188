/*
 * Lists the data files held on a TAUMachine in a grid and lets the user export one as CSV, import
 * the selected or all listed files into the local record database, delete files on the device, or
 * close the form. Loading and refreshing fill the grid from a background thread that hands its UI
 * work to the form thread through Invoke, and each row's Tag keeps the device's FileResultItem.
 * Export and import both go through SaveDAQFile, which downloads a file in 2048-byte segments by
 * appending them to a local path. Import then parses that CSV in UpdateRowData into a record, its
 * channels and their values. The isRunning flag is checked at the start of each toolbar action so
 * a new one is refused while another has set it, and IsUpLoading keeps the cancel button from
 * closing the form during an import.
 */
using Aspose.Cells;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BrareLia;
using BrareLia.Base;
using BrareLia.IOComm;
using Selbera.Comm.Devices;
using Selbera.Comm.Commander;
using BrareLia.DataAccess;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using BrareLia.Forms.FrmData;
using BrareLia.BizLogic;
using System.Threading;
using System.Globalization;
using Selbera.Comm.Data.TAU;
using System.Drawing.Drawing2D;
using Selbera.NPOI;
namespace BrareLia.Forms
{
    public partial class frm685Upload : Form
    {
        /// <summary>
        /// Device connection used to list, download and delete data files and to read the pressure
        /// code written into each imported record; it is set in the constructor before the Load
        /// event needs it.
        /// </summary>
        public TAUMachine MachineInstance { get; set; }
        /// <summary>
        /// Set while an export, import or delete is in progress. Every toolbar handler except
        /// cancel returns early when it is true.
        /// </summary>
        public bool isRunning { get; set; } = false;
        /// <summary>
        /// True only while UploadAll or UploadOne runs; tsbCancel_Click will not close the form
        /// while it is set.
        /// </summary>
        public bool IsUpLoading { get; set; } = false;

        /// <summary>
        /// InitializeComponent runs before the machine is stored, but no device call happens until
        /// the Load event, so the order is harmless.
        /// </summary>
        public frm685Upload(TAUMachine machine)
        {
            InitializeComponent();
            this.MachineInstance = machine;
        }
        private void tsbCancel_Click(object sender, EventArgs e)
        {
            // During an import the click is ignored, so the worker thread never loses the form it
            // keeps invoking on.
            if (!IsUpLoading)
            {
                this.Close();
            }


        }
        /// <summary>
        /// isRunning only covers starting the fill thread and is cleared as soon as the thread has
        /// started. While the grid fills, the toolbar buttons are disabled by AllMenuBtnDead
        /// instead.
        /// </summary>
        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            if (isRunning)
            {
                return;
            }
            isRunning = true;
            Refresh760Information();
            isRunning = false;

        }

        //导出datalogger文件,为原始数据文件
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // isRunning must be cleared again on every exit: when no row is selected, when the
            // dialog is cancelled, and at the end of the worker thread.
            if (isRunning) return;
            isRunning = true;
            string uploadTip = LangService.Resources["Uploading"] + " ";
            string text = LangService.Resources["DataManager_ExportSuccessAndOpen"];
            string caption = LangService.Resources["Info"];
            if (DGVDataInfo.SelectedRows.Count > 0)
            {
                DataGridViewRow row = DGVDataInfo.SelectedRows[0];

                SaveFileDialog xBrowser = new SaveFileDialog();
                // An empty DefaultDirectory setting falls back to the application's My Documents
                // folder.
                string reportDirecotory = SystemSet.Instance["DefaultDirectory"];
                if (string.IsNullOrEmpty(reportDirecotory))
                {
                    reportDirecotory = GlobalParameters.SoftwareMyDocumentsDirectoryPath;

                }
                xBrowser.InitialDirectory = reportDirecotory;
                string csv = "CSV Files|*.csv";
                xBrowser.Filter = csv;
                xBrowser.Title = LangService.Resources["DataManager_ExportFile"];
                // The device file name from the first selected row is offered as the default save
                // name.
                xBrowser.FileName = row.Cells["ColFileName"].Value.ToString();
                if (xBrowser.ShowDialog() == DialogResult.OK)
                {
                    // SaveDAQFile appends segments to the target path, so an existing file must be
                    // removed first or the new data would be added after the old contents.
                    if (File.Exists(xBrowser.FileName)) { File.Delete(xBrowser.FileName); }
                    this.Enabled = false;
                    // The download runs on a separate thread with the whole form disabled, so the
                    // user cannot start another action while segments are being fetched.
                    Thread thr = new Thread(() =>
                    {
                        SaveDAQFile(row, uploadTip, xBrowser.FileName);
                        if (MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            System.Diagnostics.Process.Start(xBrowser.FileName);//打开输出的文件 
                        }
                        // Re-enabling the form and clearing the status text touch controls, so
                        // they are marshalled back to the UI thread after the download and the
                        // open-file prompt finish.
                        this.Invoke(new Action(() =>
                        {
                            this.Enabled = true;
                            isRunning = false;
                            toolStripStatusLabel1.Text = "";
                        }));
                    });
                    thr.Start();
                }
                else
                {
                    isRunning = false;
                }

            }
            else
            {
                isRunning = false;
            }

        }

        /// <summary>
        /// Fills the grid as soon as the form loads, using the machine passed to the constructor.
        /// </summary>
        private void frm685Upload_Load(object sender, EventArgs e)
        {
            Refresh760Information();


        }
        /// <summary>
        /// The import runs on a new foreground thread, so the process stays alive until it ends.
        /// isRunning is set inside UploadAll, not here.
        /// </summary>
        private void toolStripSplitButtonUploadAllData_Click(object sender, EventArgs e)
        {
            if (isRunning) return;
            Thread thr = new Thread(() =>
            {
                UploadAll();
            });
            thr.Start();

        }
        /// <summary>
        /// Same pattern as the import-all button, but UploadOne works only on the selected rows.
        /// </summary>
        private void toolStripSplitButtonUploadSelectedData_Click(object sender, EventArgs e)
        {

            if (isRunning) return;
            Thread thr = new Thread(() =>
            {
                UploadOne();
            });
            thr.Start();

        }


        /// <summary>
        /// Runs on the UI thread: the device delete call and the following refresh both start from
        /// this handler.
        /// </summary>
        private void tsbDelete_Click(object sender, EventArgs e)
        {
            if (isRunning) return;
            if (DGVDataInfo.SelectedRows.Count > 0)
            {
                isRunning = true;
                // Collects the device file name of every selected row, so several files can be
                // deleted with one call.
                List<string> list = new List<string>();
                foreach (DataGridViewRow row in DGVDataInfo.SelectedRows)
                {
                    list.Add(row.Cells["ColFileName"].Value.ToString());
                }
                // The grid is reloaded only when the device reports success. On failure the rows
                // stay as they were.
                var suc = MachineInstance.DeleteDQARecord(list);
                if (suc)
                {
                    Refresh760Information();
                }

                isRunning = false;

            }
        }
        /// <summary>
        /// 771仪器抓取关联文件操作
        /// </summary>
        private void Refresh760Information()
        {
            // A background thread keeps the form responsive while the device list is fetched, and
            // IsBackground lets the process exit even if that thread is still running.
            Thread thr = new Thread(FillDGVwithValue);
            thr.Name = "FillDGV";
            thr.IsBackground = true;
            thr.Start();

        }
        private void FillDGVwithValue()
        {

            List<ADT760DataLoggerRecord> filter = new List<ADT760DataLoggerRecord>();
            filter.Clear();

            string recordName = "";
            string operatorName = "";
            string note = "";
            bool checkStartTime = false;
            DateTime startTime = DateTime.Now;
            DateTime endTime = DateTime.Now;

            // The first Invoke clears the grid, disables the toolbar and copies the filter
            // controls into locals. Control values are read on the UI thread, which owns them.
            this.Invoke(new MethodInvoker(() =>
            {
                this.Cursor = Cursors.WaitCursor;

                DGVDataInfo.Rows.Clear();
                AllMenuBtnDead();

                recordName = CbxRecordName.Text;
                operatorName = CbxOperator.Text;
                note = CbxNote.Text;
                checkStartTime = rbtnStartTime.Checked;
                startTime = dtStart.Value;
                endTime = dtEnd.Value;
            }));
            // GetFilesInfoInDGV runs inside this Invoke, so its own Invoke executes at once on the
            // UI thread and the cursor is restored only after the grid is filled.
            this.Invoke(new MethodInvoker(() =>
            {
                GetFilesInfoInDGV();
                this.Cursor = Cursors.Default;
            }));


        }
        void AllMenuBtnAlive()
        {
            tsbRefresh.Enabled = true;
            toolStripSplitButtonUploadSelectedData.Enabled = true;
            toolStripSplitButtonUploadAllData.Enabled = true;
            tsbDelete.Enabled = true;
            tsbCancel.Enabled = true;
        }
        /// <summary>
        /// tsbCancel is disabled here too, so the form cannot be closed through the toolbar while
        /// the grid reloads. The export button is not part of this set.
        /// </summary>
        void AllMenuBtnDead()
        {
            tsbRefresh.Enabled = false;
            toolStripSplitButtonUploadSelectedData.Enabled = false;
            toolStripSplitButtonUploadAllData.Enabled = false;
            tsbDelete.Enabled = false;
            tsbCancel.Enabled = false;
        }
        /// <summary>
        /// Expects an empty grid, which FillDGVwithValue guarantees with Rows.Clear, because row i
        /// is addressed by the same index as recordList[i].
        /// </summary>
        void GetFilesInfoInDGV()
        {
            // Newest files first: the list is sorted by UpdateTime in descending order before any
            // row is added.
            List<FileResultItem> recordList = MachineInstance.GetAllDAQItems().OrderByDescending(t => t.UpdateTime).ToList();
            this.Invoke(new Action(() =>
            {
                for (int i = 0; i < recordList.Count; i++)
                {
                    DGVDataInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    DGVDataInfo.Rows.Add();
                    // ColID is a 1-based position in the sorted list, for example the third newest
                    // file shows 3. It is not an identifier from the device.
                    DGVDataInfo.Rows[i].Cells["ColID"].Value = (i + 1).ToString();
                    DGVDataInfo.Rows[i].Cells["ColRecordName"].Value = recordList[i].Name.ToString();
                    // UpdateTime is shown converted to UTC and formatted with the current
                    // culture's default date format.
                    DGVDataInfo.Rows[i].Cells["ColStartTime"].Value = recordList[i].UpdateTime.ToUniversalTime().ToString();
                    DGVDataInfo.Rows[i].Cells["ColOperator"].Value = recordList[i].Operator;
                    DGVDataInfo.Rows[i].Cells["ColType"].Value = recordList[i].ApplicationType.ToString();
                    // ColFileName holds the full device path. Export uses it as the default save
                    // name, import uses it to name the temp file, and delete sends it to the
                    // device.
                    DGVDataInfo.Rows[i].Cells["ColFileName"].Value = recordList[i].FileFullName.ToString();
                    // SaveDAQFile reads this FileResultItem back from the Tag to get the file path
                    // and byte length for the download.
                    DGVDataInfo.Rows[i].Tag = recordList[i];
                }
                // Buttons are re-enabled only after every row has been added.
                AllMenuBtnAlive();
            }));
        }
        /// <summary>
        /// Imports every row in the grid in order, but only starts when at least one row is
        /// selected; with nothing selected it just sets and clears the flags.
        /// </summary>
        void UploadAll()
        {
            int count = 0;
            int totalCount = DGVDataInfo.Rows.Count;
            isRunning = true;
            IsUpLoading = true;
            // An exception from UpdateRowData, for example the IOException for a failed download,
            // ends the loop. The empty catch discards it, so no success message is shown.
            if (DGVDataInfo.SelectedRows.Count > 0)
            {
                this.Invoke(new MethodInvoker(() => { this.Cursor = Cursors.WaitCursor; }));
                try
                {
                    foreach (DataGridViewRow row in DGVDataInfo.Rows)
                    {
                        count++;
                        string uploadTip = "";
                        string readDataTip = "";
                        // Invoke is synchronous, so both tips are built before UpdateRowData uses
                        // them. With count 3 and totalCount 10 the status reads the Uploading text
                        // followed by "3//10".
                        this.Invoke(new MethodInvoker(() =>
                        {
                            readDataTip = LangService.Resources["FindingData_Wait"] + " " + count.ToString() + "//" + totalCount.ToString();
                            uploadTip = LangService.Resources["Uploading"] + " " + count.ToString() + "//" + totalCount.ToString();
                            toolStripStatusLabel1.Text = uploadTip;

                        }));
                        UpdateRowData(row, uploadTip, readDataTip);
                    }
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.Cursor = Cursors.Default;
                        string caption = LangService.Resources["Tip"];
                        MessageBox.Show(LangService.Resources["Upload_Success"], caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        toolStripStatusLabel1.Text = "";
                    }));

                }
                catch
                {
                }

            }
            // Both flags are cleared after success, failure and the no-selection case alike, so
            // the toolbar and cancel button work again.
            IsUpLoading = false;
            isRunning = false;

        }
        /// <summary>
        /// Downloads one device file into the temp folder and imports it as a new record. The CSV
        /// holds a title line, a start-time line, two lines that are skipped, channel names, types
        /// and ranges, three more header lines whose last one names the columns, and then one line
        /// of timestamped values per sample.
        /// </summary>
        void UpdateRowData(DataGridViewRow dataGridViewRow, string uploadTip, string readDataTip)
        {
            if (!Directory.Exists(GlobalParameters.T02TempFolderDir))
            {
                Directory.CreateDirectory(GlobalParameters.T02TempFolderDir);
            }
            // The temp file is named after the full device path taken from the grid, directly
            // under T02TempFolderDir.
            string lockedFilePath = GlobalParameters.T02TempFolderDir + "\\" + dataGridViewRow.Cells["ColFileName"].Value.ToString();
            // SaveDAQFile appends to this path, so a temp file left by an earlier import must be
            // deleted first.
            if (File.Exists(lockedFilePath))
            {
                File.Delete(lockedFilePath);
            }
            // A file with a segment that still failed after its retries is not imported.
            if (!SaveDAQFile(dataGridViewRow, uploadTip, lockedFilePath))
            {
                throw new IOException(lockedFilePath);
            }
            // A first pass counts the lines so that progress can be shown as a percentage of the
            // whole file. count then grows by one for each line consumed below.
            int count = 0;
            int all = 0;
            StreamReader fFile = System.IO.File.OpenText(lockedFilePath);
            while (fFile.ReadLine() != null)
            {
                all++;
            }
            fFile.Close();
            fFile.Dispose();
            // An empty download adds nothing: no record, channel or value is written.
            if (all == 0)
            {
                return;
            }
            using (FileStream fs = new FileStream(lockedFilePath, FileMode.Open, FileAccess.Read))
            {

                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    string strLine;
                    string name = "";
                    string operatorName = "";
                    DateTime dtStart = DateTime.Now;
                    string note = "";
                    // The model name is read from Data\DeviceConfig.ini in the application folder.
                    string Model = Utilities.ReadINIValue(Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "TAU");
                    // An empty Model value in the ini file falls back to "Telveria286".
                    if (Model == "")
                    {
                        Model = "Telveria286";
                    }
                    #region 读标题部分
                    //第一行文件名称
                    if ((strLine = sr.ReadLine()) != null)
                    {
                        count++;
                        SetUpDateOnePercent(count, all, readDataTip);
                        // The title line needs at least six comma-separated fields; fewer makes
                        // the indexing throw, which ends the whole import run in the caller.
                        var lines1 = strLine.Split(',');
                        name = lines1[1];
                        note = lines1[5];
                    }
                    //第二行，文件参数信息
                    if ((strLine = sr.ReadLine()) != null)
                    {
                        count++;
                        SetUpDateOnePercent(count, all, readDataTip);
                        var allInfo = strLine.Split(',');
                        // The second call overwrites both parsed and dtStart, so only the
                        // colon-separated millisecond format decides the result. When it fails, a
                        // culture-based TryParse is tried, and then the current time is used.
                        bool parsed = DateTime.TryParseExact(allInfo[1], "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtStart);
                        parsed = DateTime.TryParseExact(allInfo[1], "yyyy-MM-dd HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtStart);
                        if (!parsed)
                            if (!DateTime.TryParse(allInfo[1], out dtStart)) dtStart = DateTime.Now;
                    }
                    // A new 32-digit hex GUID identifies the record. The record is written before
                    // any channel because every channel and value refers to this id.
                    string recordid = Guid.NewGuid().ToString("N");
                    //记录名称，开始日期，记录唯一码
                    T02DataRecordHelper.WriteRecordInfo(
                   recordid
                   , name//string
                   , MachineInstance.ReadPressureCode()
                   , Model//string
                   , dtStart //DateTime
                   , ""
                   , true);
                    // The third and fourth lines are read only to advance the reader and the
                    // progress count.
                    count++;
                    SetUpDateOnePercent(count, all, readDataTip);
                    strLine = sr.ReadLine();
                    #region 是否记录数据
                    //快采开始结束果
                    count++;
                    SetUpDateOnePercent(count, all, readDataTip);
                    strLine = sr.ReadLine();
                    #endregion
                    #region 信息赋值
                    //通道名
                    List<int> unit = new List<int>();
                    // The name, type and range lines each become a list split on commas, and
                    // GetIndexByName later maps a column header to its position in these lists.
                    Frm685LoggingInfo.ChannelInfo channelInfo = new Frm685LoggingInfo.ChannelInfo();
                    if ((strLine = sr.ReadLine()) != null)
                    {
                        count++;
                        SetUpDateOnePercent(count, all, readDataTip);
                        channelInfo.Name = strLine.Split(',').ToList();
                    }
                    //通道类型
                    if ((strLine = sr.ReadLine()) != null)
                    {
                        count++;
                        SetUpDateOnePercent(count, all, readDataTip);
                        channelInfo.Type = strLine.Split(',').ToList();
                    }
                    //通道量程
                    if ((strLine = sr.ReadLine()) != null)
                    {
                        count++;
                        SetUpDateOnePercent(count, all, readDataTip);
                        channelInfo.Range = strLine.Split(',').ToList();
                    }
                    // Builds one unit code per range entry, in the same order as the ranges, so
                    // unit[k] belongs to channel k.
                    for (int l = 0; l < channelInfo.Range.Count; l++)
                    {
                        // Only a range with exactly one ')' yields a unit. For example "(0~100)°C"
                        // splits into "(0~100" and "°C"; a range without ')' or with two of them
                        // gets code 0.
                        var unitString = channelInfo.Range[l].Split(')').ToList();

                        if (unitString.Count == 2)
                        {
                            string unitStr = unitString[1].Trim();
                            var def = UnitDir.Dic.Values.FirstOrDefault();

                            // "°C" written as two characters is turned into the single ℃ character
                            // before the lookup in UnitDir.Dic.
                            unitStr = unitStr == "°C" ? "℃" : unitStr;
                            // The unit code is the key of the first dictionary entry whose value
                            // equals the unit text; an unknown unit falls back to 0.
                            var s = UnitDir.Dic.Where((q) => { return q.Value == unitStr; }).Select(q => { return q.Key; });
                            if (s != null && s.Count() > 0)
                            {
                                unit.Add(s.ToArray()[0]);
                            }
                            else { unit.Add(0); }
                        }
                        else
                        {
                            unit.Add(0);
                        }

                    }
                    #endregion
                    #region 文件头标识
                    // Three more header lines are consumed. The last one stays in strLine and is
                    // the column header used next.
                    count++;
                    SetUpDateOnePercent(count, all, readDataTip);
                    strLine = sr.ReadLine();
                    count++;
                    SetUpDateOnePercent(count, all, readDataTip);
                    strLine = sr.ReadLine();
                    count++;
                    SetUpDateOnePercent(count, all, readDataTip);
                    strLine = sr.ReadLine();
                    #endregion

                    #endregion

                    #region 记录时间数据集
                    List<string> channelNames = new List<string>();
                    channelNames = strLine.Split(',').ToList();
                    // The first header column is the timestamp, so removing it makes
                    // channelNames[i] match data column i + 1.
                    channelNames.RemoveAt(0);
                    List<string> code = new List<string>();
                    for (int i = 0; i < channelNames.Count; i++)
                    {
                        // Type and range are looked up by the header's channel name, not by column
                        // position, so the header may list channels in a different order from the
                        // info lines.
                        var type = channelInfo.Type[channelInfo.GetIndexByName(channelNames[i])];
                        var range = channelInfo.Range[channelInfo.GetIndexByName(channelNames[i])];
                        string channelid = Guid.NewGuid().ToString("N");
                        BrareLia.DataAccess.LogIIRecord.Instance.T02ChannelInfoAdd(recordid, channelid, channelNames[i]
                            , "", "0", type, range, 0, 0, true);

                        // code keeps the new channel ids in header order, which lets data column j
                        // use code[j - 1].
                        code.Add(channelid);
                    }
                    List<string> channelValues = new List<string>();
                    // getCount counts the values actually written. It decides below whether the
                    // record is updated at all.
                    int getCount = 0;
                    #region 数据部分
                    while ((strLine = sr.ReadLine()) != null)
                    {
                        count++;
                        SetUpDateOnePercent(count, all, readDataTip);
                        channelValues = strLine.Split(',').ToList();
                        // Each row's timestamp is parsed the same way as the start time. After the
                        // loop dtStart holds the time of the last data row, which the final update
                        // uses.
                        bool parsed = DateTime.TryParseExact(channelValues[0], "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtStart);
                        parsed = DateTime.TryParseExact(channelValues[0], "yyyy-MM-dd HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtStart);
                        if (!parsed)
                            if (!DateTime.TryParse(channelValues[0], out dtStart)) dtStart = DateTime.Now;

                        // Column 0 is the timestamp, so values start at index 1.
                        for (int j = 1; j < channelValues.Count; j++)
                        {
                            try
                            {
                                // Cells that are empty or contain "--" are skipped and are not
                                // counted in getCount.
                                if (!channelValues[j].ToString().Contains("--") && !string.IsNullOrEmpty(channelValues[j].ToString()))
                                {
                                    // A value that throws while its unit is looked up or while it
                                    // is written is dropped by the catch below, and the rest of
                                    // the row is still processed.
                                    int unitCode = unit[channelInfo.GetIndexByName(channelNames[j - 1])];
                                    T02DataRecordHelper.WriteChannelData(dtStart, code[j - 1],
                                        unitCode, channelValues[j].ToString());
                                    getCount++;
                                }
                            }
                            catch
                            {

                            }
                        }

                    }
                    #endregion
                    #endregion

                    #region 结尾

                    // When no value was written, the record keeps what WriteRecordInfo stored and
                    // no update query runs.
                    if (getCount > 0)
                    {
                        var adapter = new LogIIRecordTableAdapter();
                        adapter.Connection = SQLiteDatabase.Instance.Connection;
                        // Passes the last row's time and the number of stored values for the
                        // record with this id.
                        int intResult = adapter.UpdateQuery(dtStart, getCount, "", "", "", "", recordid);

                    }

                    #endregion
                }
            }

        }

        /// <summary>
        /// Downloads the device file behind the row's Tag (a FileResultItem) and appends its
        /// segments to the local file at fileNmae. The caller deletes any existing file first, so
        /// the segments land in an empty file. Returns false when a segment still failed after
        /// its retries.
        /// </summary>
        private bool SaveDAQFile(DataGridViewRow dataGridViewRow, string uploadTip, string fileNmae)
        {
            // The row must carry a FileResultItem in its Tag, set by GetFilesInfoInDGV.
            var result = dataGridViewRow.Tag as FileResultItem;
            iResponse lastResponse = new iResponse(null, true, new iErrorCode());
            // Each request asks for at most 2048 bytes, and a failed request is retried up to 10
            // more times, 11 attempts in all.
            const int maxSegmentLength = 2048;
            const int maxCount = 10;
            int index = 0;
            // Example for a 5000-byte file: full segments start at 0 and 2048, the loop stops at
            // index 4096 because 4096 + 2048 is more than 5000, and the tail request asks for the
            // remaining 904 bytes.
            int length = (int)result.Length;
            int segment = maxSegmentLength;
            while (length >= index + segment)
            {
                try
                {
                    // Progress is shown in bytes requested so far. Any exception from Invoke, such
                    // as one thrown when the form's handle no longer exists, is ignored so the
                    // download continues.
                    this.Invoke(new Action(() =>
                    {
                        SetUpDateOnePercent(index, length, uploadTip);
                    }));
                }
                catch
                {
                }
                int icount = maxCount;

                // The command carries the quoted device path, the byte offset and the byte count.
                string commandstring = string.Format("PATTern:DAQ:DATA?  {0},{1},{2}",
                    "\"" + result.FileFullName + "\"", index, segment);
                // Full segments pass true as the last argument and the tail passes false; each
                // call appends to the file at fileNmae.
                var response = MachineInstance.AppendDAQFile(commandstring, fileNmae, maxSegmentLength, true);
                // A segment that still fails after its retries is remembered, but the loop moves
                // on to the next offset instead of stopping.
                while (!response.IsCorrect && icount > 0)
                {
                    icount--;
                    response = MachineInstance.AppendDAQFile(commandstring, fileNmae, maxSegmentLength, true);
                }
                if (!response.IsCorrect)
                {
                    lastResponse = response;
                }

                index += segment;
            }
            // This condition is always true once the loop has ended, so the tail request is always
            // sent.
            if (length < index + segment)
            {
                int icount = maxCount;

                string commandstring = string.Format("PATTern:DAQ:DATA?  {0},{1},{2}",
                    "\"" + result.FileFullName + "\"", index, length - index);
                var response = MachineInstance.AppendDAQFile(commandstring, fileNmae, maxSegmentLength, false);
                while (!response.IsCorrect && icount > 0)
                {
                    icount--;
                    response = MachineInstance.AppendDAQFile(commandstring, fileNmae, maxSegmentLength, false);
                }
                if (!response.IsCorrect)
                {
                    lastResponse = response;
                }
            }

            // lastResponse holds the last response that still failed after its retries, if any.
            if (!lastResponse.IsCorrect)
            {
                // The failed response's content is written to the log before false is returned.
                LogWrapper.Exception(new Exception(lastResponse.GetContent(true, true)));
            }
            return lastResponse.IsCorrect;
        }
        //设置进度
        private void SetUpDateOnePercent(int current, int total, string tip)
        {
            try
            {
                // Rounds to two decimals, for example 1 of 3 gives 33.33. Any exception while
                // setting the label is ignored so that progress reporting never stops a transfer.
                double d = Math.Round((double)current / (double)total * 100, 2);
                toolStripStatusLabel1.Text = tip + " " + d.ToString() + "%";
            }
            catch { }
        }

        /// <summary>
        /// Imports only the selected rows, one after another, with the same per-file steps as
        /// UploadAll; an exception ends the run and is logged.
        /// </summary>
        void UploadOne()
        {
            int count = 0;
            // Only the selected rows are counted, so the status text shows each file's position
            // among them.
            int totalCount = DGVDataInfo.SelectedRows.Count;
            isRunning = true;
            IsUpLoading = true;
            if (totalCount > 0)
            {
                try
                {
                    this.Invoke(new MethodInvoker(() => { this.Cursor = Cursors.WaitCursor; }));
                    string uploadTip = "";
                    string readDataTip = "";
                    // Rows are taken in the order of SelectedRows, which may differ from their
                    // order on screen.
                    foreach (DataGridViewRow row in DGVDataInfo.SelectedRows)
                    {
                        count++;
                        this.Invoke(new MethodInvoker(() =>
                        {
                            readDataTip = LangService.Resources["FindingData_Wait"] + " " + count.ToString() + "//" + totalCount.ToString();
                            uploadTip = LangService.Resources["Uploading"] + " " + count.ToString() + "//" + totalCount.ToString();
                            toolStripStatusLabel1.Text = uploadTip;

                        }));
                        UpdateRowData(row, uploadTip, readDataTip);
                    }
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.Cursor = Cursors.Default;
                        string caption = LangService.Resources["Tip"];
                        MessageBox.Show(LangService.Resources["Upload_Success"], caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        toolStripStatusLabel1.Text = "";
                    }));
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
            // The flags are cleared whether the run succeeded, failed or had no selection.
            IsUpLoading = false;
            isRunning = false;

        }


    }
}
