/*
 * Lists the data-logger files stored on a connected PGC2 instrument in a grid, deletes some or all
 * of them on the instrument, and downloads, parses and uploads their samples. Refresh and the two
 * upload buttons start background threads that make the slow instrument calls and route every
 * control change back through Invoke, covering the grid with an opaque layer and disabling toolbar
 * buttons while they run. Loading builds one DataLoggerRecord per file through GetAllLogRecord and
 * keeps each record in its grid row's Tag, which the delete and upload handlers later read back.
 * Upload passes each chosen row to GetDataLoggerDatas, which downloads the file in chunks, parses
 * its text and fixes channel units; the samples are then flattened into ChannelData and
 * DataRecordHelper.UploadPGC2 sends the batch. DataPicker must be set before the form loads,
 * because every instrument call goes through it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using BrareLia.IOComm;
using BrareLia.BizLogic;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.PGC2;
using Selbera.Domain.DataProcessing;
using BrareLia.DataAccess;

namespace BrareLia.Forms
{
    public partial class frmPGC2Upload : Form
    {
        /// <summary>
        /// Replaced by a new instance on each refresh or upload click, before the worker thread
        /// starts, so that thread's show and hide calls act on one overlay.
        /// </summary>
        public OpaqueCommand OpaqueCommand { get; set; }
        /// <summary>
        /// Null unless assigned; loading, deleting and uploading all dereference it to reach
        /// MachineInstance and MeterControl.
        /// </summary>
        public PGC2DataPicker DataPicker { get; set; }

        public frmPGC2Upload()
        {
            InitializeComponent();
            // The progress bar stays hidden until a load or a file download shows it.
            DGVDataInfo.RowHeadersVisible = false;
            DGVDataInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            tspMsg.Visible = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the designer controls exist before the
        /// picker is stored.
        /// </summary>
        public frmPGC2Upload(PGC2DataPicker datapicker)
            : this()
        {
            DataPicker = datapicker;
        }

        private void frmUpload_Load(object sender, EventArgs e)
        {
            // The grid is still empty here, so this disables the four data buttons until the first
            // load fills rows; the refresh handler is then called directly with null arguments to
            // start that load.
            IsMenuButtonEnabled();
            tsbRefresh_Click(null, null);
        }

        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            // FillDGVwithValue takes an object parameter, so the thread uses the parameterized
            // start and Start() passes it null. IsBackground lets the process exit even if the
            // thread is still waiting on the instrument.
            OpaqueCommand = new OpaqueCommand();
            Thread thdFillData = new Thread(FillDGVwithValue);
            thdFillData.Name = "FillDGV";
            thdFillData.IsBackground = true;
            thdFillData.Start();
        }
        /// <summary>
        /// Set on the UI thread before the upload thread starts; UploadFun reads it inside Invoke
        /// to choose between the selected rows and all rows.
        /// </summary>
        bool isUploadAllData = false;
        private void toolStripSplitButtonUploadSelectedData_Click(object sender, EventArgs e)
        {
            isUploadAllData = false;
            OpaqueCommand = new OpaqueCommand();
            Thread thdUploadDatas = new Thread(UploadFun);
            thdUploadDatas.Name = "UploadSelectedDataFun";
            thdUploadDatas.IsBackground = true;
            // Gives the worker the UI thread's UI culture, so culture-sensitive work on it, such
            // as resource lookups, follows the same language as the form.
            thdUploadDatas.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thdUploadDatas.Start();
        }

        private void toolStripSplitButtonUploadAllData_Click(object sender, EventArgs e)
        {
            isUploadAllData = true;
            OpaqueCommand = new OpaqueCommand();
            Thread thdUploadDatas = new Thread(UploadFun);
            thdUploadDatas.Name = "UploadAllDataFun";
            thdUploadDatas.IsBackground = true;
            thdUploadDatas.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thdUploadDatas.Start();
        }

        private void tsbCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on the UI thread, so the Invoke calls here run at once and in order. With no
        /// selected row nothing happens; otherwise the buttons stay disabled until the Yes/No
        /// prompt and any deletions finish.
        /// </summary>
        private void tsbDelete_Click(object sender, EventArgs e)
        {
            if (DGVDataInfo.SelectedRows.Count == 0)
            {
                return;
            }
            this.Invoke((MethodInvoker)delegate
            {
                tsbRefresh.Enabled = false;
                toolStripSplitButtonUploadSelectedData.Enabled = false;
                toolStripSplitButtonUploadAllData.Enabled = false;
                tsbClear.Enabled = false;
                tsbCancel.Enabled = false;
                AllMenuBtnDead();
            });
            // Rows are gathered first and removed after the loop, because removing a row while
            // looping would shift SelectedRows and skip or repeat entries.
            List<DataGridViewRow> deleteRowList = new List<DataGridViewRow>();// 存储要移除的行
            string text = LangService.Resources["DeleteItem"];
            string title = LangService.Resources["Tip"];
            DialogResult dr = MessageBox.Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (dr == DialogResult.Yes)
            {
                int SuccessNum = 0;
                int FailureNum = 0;
                for (int i = 0; i < DGVDataInfo.SelectedRows.Count; i++)
                {
                    // The Tag was set to the row's DataLoggerRecord when the grid was filled; its
                    // RecordID is the file GUID the instrument deletes by.
                    DataLoggerRecord info = (DataLoggerRecord)DGVDataInfo.SelectedRows[i].Tag;
                    if (DataPicker.MachineInstance.DeleteFileByGuid(info.LogIIRecord.RecordID, DataManagerType.DataLogger))
                    {
                        SuccessNum++;
                        deleteRowList.Add(DGVDataInfo.SelectedRows[i]);
                    }
                    else
                    {
                        FailureNum++;
                    }
                }
                for (int i = 0; i < deleteRowList.Count; i++)
                {
                    DGVDataInfo.Rows.Remove(deleteRowList[i]);
                }
                // With three rows selected and one failed deletion, the second message shows the
                // success label with 2 and the failure label with 1, and only the two deleted rows
                // leave the grid.
                if (FailureNum == 0)
                {
                    MessageBox.Show(LangService.Resources["successToDeleteAll"], title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    string success = LangService.Resources["SuccessNum"];
                    string failure = LangService.Resources["FailureNum"];
                    MessageBox.Show(success + ":" + SuccessNum.ToString() + failure + ":" + FailureNum.ToString(), title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Renumbers the No column after removal: rows numbered 1 to 5 with row 2 deleted
                // become 1 to 4.
                ReSortDGVID();
            }

            this.Invoke((MethodInvoker)delegate
            {
                tsbRefresh.Enabled = true;
                toolStripSplitButtonUploadSelectedData.Enabled = true;
                toolStripSplitButtonUploadAllData.Enabled = true;
                tsbClear.Enabled = true;
                tsbCancel.Enabled = true;
                // AllMenuBtnAlive turns all six buttons back on; IsMenuButtonEnabled below turns
                // the four data buttons off again if the grid is now empty.
                AllMenuBtnAlive();
            });

            tssLab.Visible = true;
            tssLab.Text = string.Format("{0}{1}", DGVDataInfo.Rows.Count, LangService.Resources["ShowRecordCountN"]);
            IsMenuButtonEnabled();
        }

        private void tsbClear_Click(object sender, EventArgs e)
        {
            this.Invoke((MethodInvoker)delegate
            {
                tsbRefresh.Enabled = false;
                toolStripSplitButtonUploadSelectedData.Enabled = false;
                toolStripSplitButtonUploadAllData.Enabled = false;
                tsbDelete.Enabled = false;
                tsbCancel.Enabled = false;
                AllMenuBtnDead();
            });
            string text = LangService.Resources["SureToDeleteAll"];
            string title = LangService.Resources["Tip"];
            DialogResult dr = MessageBox.Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (dr == DialogResult.Yes)
            {
                bool isSuccess = true;
                // Because of the && short-circuit, once one deletion fails DeleteFileByGuid is no
                // longer called for the remaining rows, and isSuccess stays false.
                for (int i = 0; i < DGVDataInfo.Rows.Count; i++)
                {
                    DataLoggerRecord info = (DataLoggerRecord)DGVDataInfo.Rows[i].Tag;
                    isSuccess = isSuccess && DataPicker.MachineInstance.DeleteFileByGuid(info.LogIIRecord.RecordID, DataManagerType.DataLogger);
                }
                // The grid is cleared only when every call succeeded; otherwise it is left as it
                // was and the failure message is shown.
                if (isSuccess)
                {
                    MessageBox.Show(LangService.Resources["successToDeleteAll"], title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    DGVDataInfo.Rows.Clear();
                }
                else
                {
                    MessageBox.Show(LangService.Resources["failToDeleteAll"], title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            this.Invoke((MethodInvoker)delegate
            {
                tsbRefresh.Enabled = true;
                toolStripSplitButtonUploadSelectedData.Enabled = true;
                toolStripSplitButtonUploadAllData.Enabled = true;
                tsbDelete.Enabled = true;
                tsbCancel.Enabled = true;
                AllMenuBtnAlive();
            });

            tssLab.Visible = true;
            tssLab.Text = string.Format("{0}{1}", DGVDataInfo.Rows.Count, LangService.Resources["ShowRecordCountN"]);
            IsMenuButtonEnabled();
        }

        private void dtStart_ValueChanged(object sender, EventArgs e)
        {

        }

        private void btnExportDatalogger_Click(object sender, EventArgs e)
        {
            // Any exception from the export is written to the debug log with its stack trace, and
            // the cursor is reset either way.
            try
            {
                ExportDatalogger();                
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.Message + "\r\n" + ex.StackTrace);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void FillDGVwithValue(object param)
        {
            try
            {
                // The overlay and wait cursor go up before the instrument is queried, and all
                // toolbar buttons are disabled, so no second load or upload can start meanwhile.
                this.Invoke((MethodInvoker)delegate
                {
                    OpaqueCommand.ShowOpaqueLayer(DGVDataInfo, 125, true);
                    this.Cursor = Cursors.WaitCursor;
                    tssLab.Visible = true;
                    tssLab.Text = LangService.Resources["FindingData_Wait"];
                    AllMenuBtnDead();
                });
                PGC2Machine machine = DataPicker.MeterControl.MeterInfo.MachineInstance as PGC2Machine;
                // Runs on the worker thread; it calls Invoke itself for its progress updates, so
                // it must not be called from inside an Invoke block.
                List<DataLoggerRecord> recordList = GetAllLogRecord();
                this.Invoke((MethodInvoker)delegate
                {
                    OpaqueCommand.HideOpaqueLayer();
                    // The rows are cleared first and added in order, so Rows[i] is always the row
                    // just added for recordList[i] and the row index matches the file index used
                    // by the upload.
                    DGVDataInfo.Rows.Clear();
                    for (int i = 0; i < recordList.Count; i++)
                    {
                        DGVDataInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                        DGVDataInfo.Rows.Add();
                        // The No column is 1-based, while the row index used elsewhere stays
                        // 0-based.
                        DGVDataInfo.Rows[i].Cells["ColNo"].Value = (i + 1).ToString();
                        DGVDataInfo.Rows[i].Cells["ColID"].Value = recordList[i].LogIIRecord.RecordID;
                        DGVDataInfo.Rows[i].Cells["ColRecordName"].Value = recordList[i].LogIIRecord.RecordName;
                        DGVDataInfo.Rows[i].Cells["ColStartTime"].Value = recordList[i].LogIIRecord.StartDateTime;
                        DGVDataInfo.Rows[i].Cells["ColInterval"].Value = recordList[i].LogIIRecord.CollectInterval;
                        DGVDataInfo.Rows[i].Cells["ColOperator"].Value = recordList[i].LogIIRecord.ResultName;
                        DGVDataInfo.Rows[i].Cells["ColSamples"].Value = recordList[i].LogIIRecord.Counts;
                        DGVDataInfo.Rows[i].Cells["ColNote"].Value = string.Empty;
                        // Delete, clear and upload all read the record back from this Tag, so
                        // every row must carry one.
                        DGVDataInfo.Rows[i].Tag = recordList[i];
                        tssLab.Visible = true;
                        tspMsg.Visible = false;
                        tssLab.Text = LangService.Resources["TotalFind"];
                    }
                    tspMsg.Visible = false;
                    tssLab.Visible = true;
                    tssLab.Text = string.Format("{0}{1}", DGVDataInfo.Rows.Count, LangService.Resources["ShowRecordCountN"]);
                    toolStripSplitButtonUploadSelectedData.Enabled = true;
                    toolStripSplitButtonUploadAllData.Enabled = true;
                    tsbDelete.Enabled = true;
                    tsbClear.Enabled = true;
                    AllMenuBtnAlive();
                    IsMenuButtonEnabled();
                });
            }
            catch (Exception ex)
            {
                // A failure in the query or in filling the grid is only logged; the finally block
                // still restores the cursor and re-enables Cancel and the toolbar.
                LogWrapper.Exception(ex);
            }
            finally
            {
                this.Invoke((MethodInvoker)delegate
                {
                    this.Cursor = Cursors.Arrow;
                    tsbCancel.Enabled = true;
                    toolStrip.Enabled = true;
                });
            }
        }

        /// <summary>
        /// Runs on a worker thread. Rows are processed one at a time: each file is downloaded and
        /// parsed, rows with no pressure samples are dropped, and everything left is uploaded in a
        /// single call.
        /// </summary>
        private void UploadFun()
        {
            try
            {
                System.Collections.IList EnumerableObj = null;
                this.Invoke((MethodInvoker)delegate
                {
                    OpaqueCommand.ShowOpaqueLayer(DGVDataInfo, 125, true);
                    this.Cursor = Cursors.WaitCursor;
                    if (isUploadAllData == false)
                    {
                        AllMenuBtnDead();
                        // The live SelectedRows or Rows collection is captured inside Invoke, and
                        // the loop below iterates it on the worker thread.
                        EnumerableObj = DGVDataInfo.SelectedRows;
                    }
                    else
                    {
                        AllMenuBtnDead();
                        EnumerableObj = DGVDataInfo.Rows;
                    }
                });

                List<DataLoggerRecord> loggerRecords = new List<DataLoggerRecord>();
                string strName = string.Empty;
                // Renaming is offered only when exactly one row is being uploaded and the
                // IsRecordName setting equals TRUE in any letter case, so strName can only be set
                // for that single record.
                bool isEditName = EnumerableObj.Count == 1 && SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                
                foreach (DataGridViewRow dvr in EnumerableObj)
                {
                    DataLoggerRecord record = (DataLoggerRecord)dvr.Tag;
                    if (isEditName)
                    {
                        frmRecordNameEditor editor;
                        // A record that already has a name opens the editor with that name and
                        // false; an unnamed one opens it with the meter's name and true.
                        if (!string.IsNullOrEmpty(record.LogIIRecord.RecordName))
                            editor = new frmRecordNameEditor(record.LogIIRecord.RecordName, false);
                        else
                            editor = new frmRecordNameEditor(DataPicker.MeterControl.getMeterName(), true);
                        editor.ShowDialog();
                        if (editor.DialogResult == DialogResult.OK)
                        {
                            strName = editor.RecordName;
                        }
                        else
                        {
                            // Cancelling the name editor ends the whole upload with nothing sent,
                            // after restoring the cursor, overlay and buttons.
                            this.Invoke((MethodInvoker)delegate
                            {
                                this.Cursor = Cursors.Arrow;
                                OpaqueCommand.HideOpaqueLayer();
                                AllMenuBtnAlive();
                            });
                            return;
                        }
                    }
                    if (!string.IsNullOrEmpty(strName)) { record.LogIIRecord.RecordName = strName; }

                    // The file is looked up by the row's position, which relies on the grid rows
                    // being in the same order as the files on the instrument, as the load built
                    // them.
                    DataLoggerFileInfo fileinfo = DataPicker.MachineInstance.GetDataLoggerInfos(dvr.Index, 1).FirstOrDefault();
                    record.HostInfo = DataPicker.MeterControl.MeterInfo;
                    // A fresh list on each pass, so uploading the same record again does not
                    // append to values from an earlier upload.
                    record.ChannelData = new List<float>();
                    // The record is passed by ref, because parsing may remove its Inner_Atm
                    // channel and overwrite channel units to match the file's header.
                    DataLoggerStruct dataStrt = GetDataLoggerDatas(fileinfo, DataPicker.MachineInstance.IsBLEConnect, ref record);
                    // A parse failure also leaves the pressure list empty, so such a record is
                    // skipped rather than uploaded.
                    if (dataStrt.DataLoggerData.PressureValue.Count == 0)
                    {
                        continue;
                    }
                    else
                    {
                        // Values are interleaved per sample: pressure, then atmosphere if present,
                        // then temperature, then electricity if present. Two samples with
                        // atmosphere and no electricity give P0, A0, T0, P1, A1, T1, six values in
                        // all.
                        for (int j = 0; j < dataStrt.DataLoggerData.PressureValue.Count; j++)
                        {
                            record.ChannelData.Add(Convert.ToSingle(dataStrt.DataLoggerData.PressureValue[j]));
                            if (dataStrt.DataLoggerData.Atmosphere != null && dataStrt.DataLoggerData.Atmosphere.Count > 0)
                            {
                                record.ChannelData.Add(Convert.ToSingle(dataStrt.DataLoggerData.Atmosphere[j]));
                            }
                            record.ChannelData.Add(Convert.ToSingle(dataStrt.DataLoggerData.TempratureValue[j]));
                            if (dataStrt.DataLoggerData.ElectricValue.Count > 0)
                            {
                                record.ChannelData.Add(Convert.ToSingle(dataStrt.DataLoggerData.ElectricValue[j]));
                            }
                        }

                        if (record.ChannelData.Count == 0) continue;
                        loggerRecords.Add(record);
                    }
                }
                bool isSuccess = false;
                // With no record left to send, isSuccess stays false and the status shows the
                // failed-upload text.
                if (loggerRecords.Count > 0)
                {
                    isSuccess = DataRecordHelper.UploadPGC2(loggerRecords);
                }
                this.Invoke((MethodInvoker)delegate
                {
                    this.Cursor = Cursors.Arrow;
                    if (isSuccess) { tssLab.Text = LangService.Resources["Upload_Success"]; tspMsg.Visible = false; }
                    else { tssLab.Text = LangService.Resources["Upload_Failed"]; tspMsg.Visible = false; }
                    OpaqueCommand.HideOpaqueLayer();
                    AllMenuBtnAlive();
                });
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                // After an exception the overlay is removed and the buttons re-enabled; the
                // finally block still resets the cursor.
                this.Invoke((MethodInvoker)delegate
                {
                    OpaqueCommand.HideOpaqueLayer();
                    AllMenuBtnAlive();
                });
            }
            finally
            {
                this.Invoke((MethodInvoker)delegate
                {
                    this.Cursor = Cursors.Arrow;
                });
            }
        }

        /// <summary>
        /// Enables the upload, delete and clear buttons exactly when the grid has at least one row;
        /// Refresh and Cancel are not touched.
        /// </summary>
        private void IsMenuButtonEnabled()
        {
            if (DGVDataInfo.Rows.Count <= 0)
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

        /// <summary>
        /// Writes 1-based numbers into the No column in current row order, so the numbering has no
        /// gaps after rows are removed.
        /// </summary>
        private void ReSortDGVID()
        {
            if (DGVDataInfo.Rows.Count > 0)
            {
                for (int i = 0; i < DGVDataInfo.Rows.Count; i++)
                {
                    DGVDataInfo.Rows[i].Cells["ColNo"].Value = i + 1;
                }
            }
        }
        /// <summary>
        /// Sets all six buttons together; callers then use IsMenuButtonEnabled to narrow this to
        /// what the row count allows. Workers must call it through Invoke.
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
        private void AllMenuBtnDead()
        {
            tsbRefresh.Enabled = false;
            toolStripSplitButtonUploadSelectedData.Enabled = false;
            toolStripSplitButtonUploadAllData.Enabled = false;
            tsbDelete.Enabled = false;
            tsbClear.Enabled = false;
            tsbCancel.Enabled = false;
        }

        private void ExportDatalogger()
        {
        }

        #region 对仪表进行操作

        /// <summary>
        /// 根据届LogII数据解析结果，生成DataLoggerRecord对象列表
        /// </summary>
        /// <returns>DataLoggerRecord列表</returns>
        private List<DataLoggerRecord> GetAllLogRecord()
        {
            // Any exception is logged and the records built so far are returned, so a failure
            // partway through, such as a missing file info, yields a shorter list rather than
            // none.
            List<DataLoggerRecord> logrecords = new List<DataLoggerRecord>();
            try
            {
                int filecount = 0;
                // The file count is asked for up to three times, 200 ms apart, stopping at the
                // first positive answer; if it is still zero or negative after that, an empty list
                // is returned.
                for (int i = 0; i < 3; i++)
                {
                    Thread.Sleep(200);
                    filecount = DataPicker.MachineInstance.GetFileCount(DataManagerType.DataLogger);
                    if (filecount > 0) break;
                }

                if (filecount <= 0) return logrecords;

                this.Invoke((MethodInvoker)delegate
                {
                    tspMsg.Visible = true;
                    // For any positive filecount each 0 / filecount is integer 0, so the label and
                    // bar start from zero.
                    tssLab.Text = string.Format("{0:F2}%({1}/{2})", 0 / filecount, 0 / filecount, 0 / filecount);
                    tspMsg.Value = Convert.ToInt32((double)0 / filecount * 100);
                });

                for (int index = 0; index < filecount; index++)
                {
                    DataLoggerRecord logrecord = new DataLoggerRecord();
                    Thread.Sleep(200);
                    // Files are read one at a time by index, 200 ms apart, and each record keeps
                    // the file's GUID, which later deletions use.
                    DataLoggerFileInfo fileInfo = DataPicker.MachineInstance.GetDataLoggerInfos(index, 1).FirstOrDefault();
                    logrecord.HostInfo = DataPicker.MeterControl.MeterInfo;
                    logrecord.LogIIRecord = new BizLogic.LogIIRecord();
                    logrecord.LogIIRecord.RecordID = fileInfo.Guid;
                    logrecord.LogIIRecord.StartDateTime = Convert.ToDateTime(fileInfo.StartTime);
                    // The end time is the start plus interval times count: an interval of 500 ms
                    // and 120 samples give 60000 ms, one minute after the start.
                    logrecord.LogIIRecord.EndDateTime = Convert.ToDateTime(fileInfo.StartTime).AddMilliseconds(Convert.ToInt32(fileInfo.IntervalMilliSeconds) * Convert.ToInt32(fileInfo.ActualCount));
                    logrecord.LogIIRecord.Model = fileInfo.TriggerMode;
                    logrecord.LogIIRecord.SerialNumber = string.Empty;
                    logrecord.LogIIRecord.RangeDown = logrecord.HostInfo.RangeLow;
                    logrecord.LogIIRecord.RangeUp = logrecord.HostInfo.RangeHigh;
                    logrecord.LogIIRecord.RangeUnit = logrecord.HostInfo.RangeUnit;
                    // Milliseconds become seconds with one decimal: 1500 gives "1.5".
                    logrecord.LogIIRecord.CollectInterval = (Convert.ToInt32(fileInfo.IntervalMilliSeconds) * 1.0 / 1000).ToString("F1");
                    logrecord.LogIIRecord.Counts = Convert.ToInt32(fileInfo.ActualCount);
                    logrecord.LogIIRecord.MaxValue = string.Empty;
                    logrecord.LogIIRecord.MinValue = string.Empty;
                    logrecord.LogIIRecord.AvgValue = string.Empty;
                    logrecord.LogIIRecord.RealUnit = logrecord.HostInfo.RealUnit;
                    logrecord.LogIIRecord.SID = 0;
                    logrecord.LogIIRecord.Range = logrecord.HostInfo.Range;
                    logrecord.LogIIRecord.RecordName = fileInfo.Name;
                    logrecord.LogIIRecord.RecordNumber = string.Empty;
                    logrecord.LogIIRecord.IsUpload = LangService.Resources["Yes"];
                    logrecord.LogIIRecord.VirtualGaugeTypeID = string.Empty;
                    logrecord.LogIIRecord.PressureColor = Color.Blue.ToString();
                    logrecord.LogIIRecord.TemperatureColor = Color.Green.ToString();
                    logrecord.LogIIRecord.ResultName = fileInfo.Operator;

                    int iTempSN = 683;
                    // Channels are added in the order pressure, atmosphere, temperature, then
                    // electricity, and GetDataLoggerDatas writes units onto them by position, so
                    // this order must match the order of its rangeunits list.
                    logrecord.ADT760ChannelInfos = new List<BizLogic.ADT760ChannelInfo>();
                    BizLogic.ADT760ChannelInfo infoPress = new BizLogic.ADT760ChannelInfo();
                    infoPress.SN = iTempSN;
                    infoPress.Down = logrecord.HostInfo.RangeLow;
                    infoPress.Up = logrecord.HostInfo.RangeHigh;
                    infoPress.Unit = logrecord.HostInfo.RealUnit;
                    infoPress.ChannelName = "Inner_Pressure";
                    logrecord.ADT760ChannelInfos.Add(infoPress);

                    BizLogic.ADT760ChannelInfo infoAtm = new BizLogic.ADT760ChannelInfo();
                    infoAtm.SN = iTempSN;
                    infoAtm.RecordID = "";
                    infoAtm.ChannelName = "Inner_Atm";
                    infoAtm.Down = logrecord.HostInfo.RangeAtmLow;
                    infoAtm.Up = logrecord.HostInfo.RangeAtmHigh;
                    infoAtm.Unit = logrecord.HostInfo.RealAtmUnit;
                    logrecord.ADT760ChannelInfos.Add(infoAtm);

                    BizLogic.ADT760ChannelInfo infoTemper = new BizLogic.ADT760ChannelInfo();
                    infoTemper.SN = iTempSN;
                    infoTemper.Down = logrecord.HostInfo.TemperatureRange.LowerValue;
                    infoTemper.Up = logrecord.HostInfo.TemperatureRange.UpperValue;
                    infoTemper.Unit = logrecord.HostInfo.SoftwareTemperatureUnit.Symbol;
                    infoTemper.ChannelName = "Inner_Temperature";
                    logrecord.ADT760ChannelInfos.Add(infoTemper);

                    // The electricity channel is added only when the machine is not IsPGC2_S; the
                    // cast throws if MachineInstance is not a PGC2Machine, and the catch below
                    // handles that.
                    if (!((PGC2Machine)logrecord.HostInfo.MachineInstance).IsPGC2_S)
                    {
                        BizLogic.ADT760ChannelInfo infoElectric = new BizLogic.ADT760ChannelInfo();
                        infoElectric.SN = iTempSN;
                        infoElectric.Down = logrecord.HostInfo.RangeElectricityLow;
                        infoElectric.Up = logrecord.HostInfo.RangeElectricityHigh;
                        infoElectric.Unit = logrecord.HostInfo.RealElectricityUnit;
                        infoElectric.ChannelName = "Inner_Electricity";
                        logrecord.ADT760ChannelInfos.Add(infoElectric);
                    }

                    logrecords.Add(logrecord);

                    this.Invoke((MethodInvoker)delegate
                    {
                        // Invoke is synchronous, so index still holds the current value. At index
                        // 2 of 8 files, iIndex is 3, the percentage is 37.5 passed to Round45 with
                        // 2, and Convert.ToInt32 rounds the bar value 37.5 to 38.
                        int iIndex = index + 1;
                        tssLab.Text = string.Format("{0}%({1}/{2})", ((iIndex / (double)filecount) * 100).Round45(2), iIndex, filecount);
                        tspMsg.Value = Convert.ToInt32((double)iIndex / filecount * 100);
                    });
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return logrecords;
        }

        private List<float> GetDataLoggerDatas(string guid)
        {
            List<float> valuelist = new List<float>();
            try
            {
                // Reads once from offset 0 with length 720 and flattens pressure, temperature and,
                // if present, electricity per sample; it returns an empty list when there are no
                // pressure values, and values added before an exception stay in the result.
                DataLoggerStruct loggerstruct = DataPicker.MachineInstance.GetDataLoggerStruct(guid, 0, 720);
                if (loggerstruct.DataLoggerData.PressureValue.Count == 0)
                {
                    return new List<float>();
                }
                else
                {
                    for (int i = 0; i < loggerstruct.DataLoggerData.PressureValue.Count; i++)
                    {
                        valuelist.Add(Convert.ToSingle(loggerstruct.DataLoggerData.PressureValue[i]));
                        valuelist.Add(Convert.ToSingle(loggerstruct.DataLoggerData.TempratureValue[i]));
                        if (loggerstruct.DataLoggerData.ElectricValue.Count > 0)
                        {
                            valuelist.Add(Convert.ToSingle(loggerstruct.DataLoggerData.ElectricValue[i]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return valuelist.ToList();
        }


        /// <summary>
        /// 读取DataLogger
        /// </summary>
        /// <param name="fileInfo">文件信息</param>
        /// <returns>DataLoggerStruct</returns>
        public DataLoggerStruct GetDataLoggerDatas(Selbera.Comm.Devices.PGC2.DataLoggerFileInfo fileInfo,  bool isBLE,ref DataLoggerRecord record)
        {
            // The file is read in chunks of 720 bytes over BLE and 1024 otherwise, then decoded
            // and parsed into a header and data rows. Any exception is logged and returns the
            // struct with an empty pressure list.
            DataLoggerStruct dataloggerStruct = new DataLoggerStruct() { DataLoggerFileInfo = fileInfo };
            try
            {
                int tryCount = 0;
                int startindex = 0;
                int size = isBLE ? 720 : 1024;
                List<byte> bytedatas = new List<byte>();
                int filesize =DataPicker.MachineInstance.GetFileDataLength(fileInfo.Guid, DataManagerType.DataLogger, FileType.Log);
                this.Invoke((MethodInvoker)delegate
                {
                    tspMsg.Visible = true;
                    tssLab.Text = "0.00%";
                    // With a filesize of 0 the division gives NaN and Convert.ToInt32 throws,
                    // which the outer catch turns into an empty pressure list.
                    tspMsg.Value = Convert.ToInt32((double)startindex / filesize * 100);
                });
                do
                {
                    try
                    {
                        // The last chunk shrinks to what remains: a 2500-byte file read over a
                        // non-BLE link is fetched as 1024 bytes at offset 0, 1024 at offset 1024
                        // and 452 at offset 2048.
                        size = (filesize - startindex) < size ? (filesize - startindex) : size;
                        var response =((PGC2Base)DataPicker.MachineInstance.DeviceInstance). GetFileData(DataManagerType.DataLogger, FileType.Log, fileInfo.Guid, startindex, size);
                        // A failed response retries the same offset, since continue jumps to the
                        // loop condition without moving startindex. tryCount is shared across the
                        // whole file, so the fourth failure of any kind stops the download and
                        // parsing uses whatever bytes were read.
                        if (!response.IsCorrect)
                        {
                            tryCount++;
                            if (tryCount > 3)
                            {
                                break;
                            }
                            this.Invoke((MethodInvoker)delegate
                            {
                                tssLab.Text = string.Format("{0}...{1} {2}%({3}/{4})", iResource.GetString("Common_Retry"), tryCount, ((startindex / (double)filesize) * 100).Round45(2), startindex,filesize);
                            });
                            continue;
                        }
                        string[] response_datas = response.Result.Split(',');
                        // Only the first comma-separated field of the result is used, decoded from
                        // Base64 and appended to the bytes read so far.
                        byte[] datas = Convert.FromBase64String(response_datas[0]);
                        bytedatas.AddRange(datas);
                        this.Invoke((MethodInvoker)delegate
                        {
                            tssLab.Text = (bytedatas.Count / (double)filesize * 100).Round45(2) + "%";
                            int per = Convert.ToInt32((double)bytedatas.Count / filesize * 100);
                            tspMsg.Value = per > 100 ? 100 : per;
                        });
                        // A chunk shorter than requested ends the download even if filesize has
                        // not been reached.
                        if (datas.Length < size) break;
                        startindex = startindex + size;
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                        tryCount++;
                        if (tryCount > 3)
                        {
                            break;
                        }
                    }
                } while (filesize > startindex);
                // A DecimalSymbolIndex of "46" selects UTF-8 text with comma-separated columns;
                // any other value selects UTF-16 text with tab-separated columns and treats ',' in
                // numbers as the decimal mark.
                bool isCommacode = fileInfo.DecimalSymbolIndex.Equals("46");
                string allText = string.Empty;
                if (!isCommacode)
                    allText = Encoding.Unicode.GetString(bytedatas.ToArray());
                else
                    allText = Encoding.UTF8.GetString(bytedatas.ToArray());

                string[] lines = allText.Replace("\0", "").Trim().Replace("\n", "").Split('\r');
                List<string> rangeunits = new List<string>();
                #region 解析文件头
                string[] headers = lines[0].Split(isCommacode ? ',' : '\t');

                dataloggerStruct.DataLoggerHeader.DataDate = headers[0];
                dataloggerStruct.DataLoggerHeader.PressureRange = headers[1];
                dataloggerStruct.DataLoggerHeader.Temperature = headers[2];
                // The pressure unit is the text after the last ')' in header column 1, so a header
                // of "Pressure(0~100) bar" gives "bar".
                rangeunits.Add(headers[1].Split(')').LastOrDefault().Trim());
                // A placeholder for the atmosphere unit at position 1, filled from the first data
                // row or removed below.
                rangeunits.Add(string.Empty);
                // The temperature unit is the last two characters of column 2, or just "K" if
                // those contain a K.
                rangeunits.Add(headers[2].Substring(headers[2].Length - 2, 2).Contains("K") ? "K" : headers[2].Substring(headers[2].Length - 2, 2));

                // A fourth column whose header does not start with ATM is taken as the electricity
                // range, and its unit is the text after its last ')'.
                if (headers.Count() > 3)
                {
                    if (!headers[3].StartsWith("ATM"))
                    {
                        dataloggerStruct.DataLoggerHeader.ElectricRange = headers[3];
                        rangeunits.Add(headers[3].Split(')').LastOrDefault().Trim());
                    }
                }

                if (headers.Count() < 5)
                {
                    // With fewer than five columns, the atmosphere channel and its unit
                    // placeholder are removed unless column 3 is an ATM column: three columns
                    // remove it, four with an ATM header keep it, and five or more always keep it.
                    // Both are removed together so rangeunits keeps lining up with
                    // ADT760ChannelInfos.
                    if (!(headers.Count() > 3 && headers[3].StartsWith("ATM")) || headers.Count() <= 3)
                    {
                        record.ADT760ChannelInfos.RemoveAll(t => t.ChannelName == "Inner_Atm");
                        rangeunits.RemoveAt(1);
                    }
                }
                #endregion
                dataloggerStruct.DataLoggerData.DataDate = new List<string>();
                dataloggerStruct.DataLoggerData.PressureValue = new List<double>();
                dataloggerStruct.DataLoggerData.TempratureValue = new List<double>();
                dataloggerStruct.DataLoggerData.ElectricValue = new List<double>();
                dataloggerStruct.DataLoggerData.Atmosphere = new List<double>();
                // Columns 0 to 2 of each row are always date, pressure and temperature; in the tab
                // format commas are turned into dots before ICStringToDouble.
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] accidentDatas = lines[i].Split(isCommacode ? ',' : '\t');
                    dataloggerStruct.DataLoggerData.DataDate.Add(accidentDatas[0]);
                    dataloggerStruct.DataLoggerData.PressureValue.Add(DataConverter.ICStringToDouble(isCommacode ? accidentDatas[1] : accidentDatas[1].Replace(",", ".")));
                    dataloggerStruct.DataLoggerData.TempratureValue.Add(DataConverter.ICStringToDouble(isCommacode ? accidentDatas[2] : accidentDatas[2].Replace(",", ".")));
                    string tmp = null;

                    if (headers.Count() > 4 && accidentDatas.Count() > 4)
                    {
                        // Only the text before any '@' is used; ".a", "H2" and "ft2" are dropped
                        // and every character that is neither a digit nor the decimal mark is
                        // removed. A cell of "101.3kPa.a" gives the number "101.3".
                        if (accidentDatas[4].Contains("@")) tmp = accidentDatas[4].Split('@').First();
                        else tmp = accidentDatas[4];
                        tmp = System.Text.RegularExpressions.Regex.Replace(tmp.Replace(".a", "").Replace("H2", "").Replace("ft2", ""), isCommacode ? @"[^\d.\d]" : @"[^\d,\d]", "");
                        if (i == 1 && accidentDatas[4].Replace(tmp, "").StartsWith(@"[^\d]") == false)
                        {
                            // On the first data row the cell with the number taken out gives the
                            // atmosphere unit: "101.3kPa.a" yields "kPa.a", and removing ".a"
                            // leaves "kPa".
                            rangeunits[1] = accidentDatas[4].Replace(tmp, "").Trim().Replace(".a", "");
                        }
                        dataloggerStruct.DataLoggerData.Atmosphere.Add(DataConverter.ICStringToDouble(isCommacode ? tmp : tmp.Replace(",", ".")));
                    }
                    if (headers.Count() > 3)
                    {
                        // In column 3, an ATM header means an atmosphere reading parsed like
                        // column 4 above; any other header means an electricity value.
                        if (headers[3].StartsWith("ATM"))
                        {
                            if (accidentDatas[3].Contains("@")) tmp = accidentDatas[3].Split('@').First();
                            else tmp = accidentDatas[3];
                            tmp = System.Text.RegularExpressions.Regex.Replace(tmp.Replace(".a", "").Replace("H2", "").Replace("ft2", ""), isCommacode ? @"[^\d.\d]" : @"[^\d,\d]", "");
                            if (i == 1 && accidentDatas[3].Replace(tmp, "").StartsWith(@"[^\d]") == false)
                            {
                                rangeunits[1] = accidentDatas[3].Replace(tmp, "").Trim().Replace(".a", "");
                            }
                            dataloggerStruct.DataLoggerData.Atmosphere.Add(DataConverter.ICStringToDouble(isCommacode ? tmp : tmp.Replace(",", ".")));
                        }
                        else
                        {
                            dataloggerStruct.DataLoggerData.ElectricValue.Add(DataConverter.ICStringToDouble(isCommacode ? accidentDatas[3] : accidentDatas[3].Replace(",", ".")));
                        }
                    }
                }

                // Units are copied by position, and empty entries leave a channel's unit as it
                // was. For a three-column file, rangeunits holds the pressure and temperature
                // units, matching the pressure and temperature channels that remain after
                // Inner_Atm is removed.
                for (int i = 0; i < rangeunits.Count; i++)
                {
                    if (!string.IsNullOrEmpty(rangeunits[i]))
                    {
                        record.ADT760ChannelInfos[i].Unit = rangeunits[i];
                    }
                }
                return dataloggerStruct;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                // After an error the pressure list is emptied, so the caller skips this record
                // instead of uploading part of it or reading lists that were never filled.
                dataloggerStruct.DataLoggerData.PressureValue = new List<double>();
                return dataloggerStruct;
            }
        }

        #endregion
    }
}
