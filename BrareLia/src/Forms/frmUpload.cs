/*
 * Shows the logger records stored on a connected device in a grid, and uploads, deletes or reloads
 * them. Each constructor keeps one machine instance, and DeviceType picks which instance the
 * refresh, upload and delete switches use. A background refresh reads the device's file list and
 * fills the grid through Invoke, putting each record's info object in its row Tag. Uploads read
 * those Tags, fetch the raw data, convert each record to LogIIRecordData and send the batch to
 * DataRecordHelper.Upload, then start a new refresh. Cancel clears the shared isRun flag, which
 * worker threads read to stop reading and to skip their last UI update.
 */
using T02_Tips;
using Selbera.Comm.Devices.DPC2;
using Selbera.Comm.Devices.DPCEX;
using Selbera.Comm.Devices.PCB;
using Selbera.Comm.Devices.PGC2;
using Selbera.Comm.Devices.PPI;
using Selbera.Comm.Devices.TAU;
using Selbera.Domain.DataProcessing;
using BrareLia;
using BrareLia.DataAccess;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.IOComm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace BrareLia.Forms
{
    public partial class frmUpload : Form
    {
        // 设备类型
        public DeviceTypeEnum DeviceType { get; set; } 
        // 设备型号
        public string DeviceModel { get; set; }
        // DPG2设备实例
        public DPG2Machine MachineInstanceDPG2 { get; set; }
        // PGC2设备实例
        public PGC2Machine MachineInstancePGC2 { get; set; }
        // DPC2设备实例
        public DPC2Machine MachineInstanceDPC2 { get; set; }

        // DDT设备实例
        public DDTMachine MachineInstanceDDT { get; set; }

        // DPCEX_PTR设备实例
        public MachineDPCEX_PTR MachineInstanceDPCEX { get; set; }

        // DPCEX_PGC设备实例
        public MachineDPCEX_PGC MachineInstanceDPCEX_PGC { get; set; }

        // DPCEX_DPC设备实例
        public MachineDPCEX_DPC MachineInstanceDPCEX_DPC { get; set; }

        /// <summary>
        /// Holds the refresh thread started most recently. Each refresh creates a new thread and
        /// overwrites this field, so an earlier thread can still be running when a later one
        /// starts.
        /// </summary>
        private Thread thrRefresh = null;
        /// <summary>
        /// 窗口是否仍在运行
        /// </summary>
        bool isRun = true;

        #region 构造函数

        /// <summary>
        /// DPG2
        /// </summary>
        /// <param name="machine"></param>
        public frmUpload(DPG2Machine machine)
        {
            // InitializeComponent must run first, because InitializeUI below uses DGVDataInfo and
            // the toolbar buttons that it creates.
            InitializeComponent();
            // Only the DPG2 instance is filled here. The switches in refresh, upload and delete
            // choose their branch by DeviceType, which is assigned through its public setter and
            // is not set by this constructor.
            MachineInstanceDPG2 = machine; 

            // Disables the menu buttons and the form's control box, then builds the seven grid
            // columns whose names the rest of the form uses as cell keys.
            InitializeUI();
        }

        /// <summary>
        /// PGC2
        /// </summary>
        /// <param name="machine"></param>
        public frmUpload(PGC2Machine machine)
        {
            InitializeComponent();
            // Same order as the other constructors. Only MachineInstancePGC2 is filled; the other
            // instance properties keep their default null.
            MachineInstancePGC2 = machine; 

            InitializeUI();
        }

        /// <summary>
        /// DPC2
        /// </summary>
        /// <param name="machine"></param>
        public frmUpload(DPC2Machine machine)
        {
            InitializeComponent();
            // The DPC2 instance filled here is what RefreshDPC2, GetData, the DPC2 upload branch
            // and the DPC2 delete branches call.
            MachineInstanceDPC2 = machine;

            InitializeUI();
        }

        /// <summary>
        /// DDT(DPC2New)
        /// </summary>
        /// <param name="machine"></param>
        public frmUpload(DDTMachine machine)
        {
            InitializeComponent();
            // The DDT instance filled here is what RefreshDDT, GetData, the DDT upload branch and
            // the DDT delete branches call.
            MachineInstanceDDT = machine;

            InitializeUI();
        }

        /// <summary>
        /// DPCEX_PTR设备实例
        /// </summary>
        /// <param name="machine"></param>
        public frmUpload(MachineDPCEX_PTR machine)
        {
            InitializeComponent();
            // The DPCEX_PTR instance filled here is what RefreshDPCEX, the DPCEX_PTR upload case
            // and the DPCEX delete branches call.
            MachineInstanceDPCEX = machine;

            InitializeUI();
        }

        /// <summary>
        /// DPCEX_PGC设备实例
        /// </summary>
        /// <param name="machine"></param>
        public frmUpload(MachineDPCEX_PGC machine)
        {
            InitializeComponent();
            // Only MachineInstanceDPCEX_PGC is filled; the grid is then loaded according to
            // whatever DeviceType is set.
            MachineInstanceDPCEX_PGC = machine;

            InitializeUI();
        }

        /// <summary>
        /// DPCEX_DPC设备实例
        /// </summary>
        /// <param name="machine"></param>
        public frmUpload(MachineDPCEX_DPC machine)
        {
            InitializeComponent();
            // Only MachineInstanceDPCEX_DPC is filled; the grid is then loaded according to
            // whatever DeviceType is set.
            MachineInstanceDPCEX_DPC = machine;

            InitializeUI();
        }
        #endregion

        #region 窗口事件
        /// <summary>
        /// The buttons stay disabled until a refresh adds at least one row. The device loaders
        /// re-enable them only when the grid is not empty.
        /// </summary>
        private void frmUpload_Load(object sender, EventArgs e)
        {
            SetMenuBtnStatus(false);
            // The handler ignores its sender and event arguments, so it is called directly with
            // nulls to start the first load.
            tsbRefresh_Click(null, null);
        }

        /// <summary>
        /// The device list is read on a background thread so the UI stays responsive. IsBackground
        /// stops this thread from keeping the process alive after the forms close.
        /// </summary>
        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // RefreshDGV takes one object parameter, so it matches ParameterizedThreadStart.
                // Start() with no argument passes null to it.
                thrRefresh = new Thread(RefreshDGV);
                thrRefresh.Name = "RefreshDGV";
                thrRefresh.IsBackground = true;
                thrRefresh.Start();
            }
            catch (Exception err)
            {
                // This catch only sees failures in creating or starting the thread. Exceptions
                // inside RefreshDGV are logged by RefreshDGV itself.
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Uploads the selected rows. DDT and DPC2 go through DoUploadDDTAndDPC2New on the UI
        /// thread, which starts its own worker. Other device types run DoUpload on a new thread.
        /// </summary>
        private void tsbUpload_Click(object sender, EventArgs e)
        {
            try
            {
                if (DeviceType == DeviceTypeEnum.DDT || DeviceType == DeviceTypeEnum.DPC2)
                {
                    DoUploadDDTAndDPC2New(false);
                }
                else
                {
                    Thread thrUpload = new Thread(DoUpload);
                    thrUpload.Name = "UploadSelectedDataFun";
                    thrUpload.IsBackground = true;
                    // The worker gets the caller's UI culture, so any culture-sensitive work on it
                    // matches the UI thread.
                    thrUpload.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    thrUpload.Start();
                }
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Same dispatch as the single upload, with isAll set. For other device types, DoUploadAll
        /// selects every row and then calls DoUpload on the same worker.
        /// </summary>
        private void tsbUploadAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (DeviceType == DeviceTypeEnum.DDT || DeviceType == DeviceTypeEnum.DPC2)
                {
                    DoUploadDDTAndDPC2New(true);
                }
                else
                {
                    Thread thrUpload = new Thread(DoUploadAll);
                    thrUpload.Name = "UploadSelectedDataFun";
                    thrUpload.IsBackground = true;
                    thrUpload.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    thrUpload.Start();
                }
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Collects the DataLoggerFileInfo Tags of the chosen rows on the calling UI thread. A
        /// worker thread then reads each file with GetData, converts it and uploads the whole batch
        /// once. Finally it returns to the UI thread to restore the controls, report the result and
        /// start a refresh.
        /// </summary>
        public void DoUploadDDTAndDPC2New(bool isAll)
        {
            // The click handlers call this on the UI thread, so this Invoke runs the delegate at
            // once and controls are disabled before the rows are read.
            this.Invoke(new MethodInvoker(() =>
            {
                SetMenuBtnStatus(false);
                DGVDataInfo.Enabled = false;
                progressBar.Visible = true;
                progressLable.Visible = true;

            }));

            // Filled on the calling thread before the worker starts; after that only the worker
            // reads it.
            List<Selbera.Comm.Devices.DPC2.DataLoggerFileInfo> dataLoggerFileInfos = new List<Selbera.Comm.Devices.DPC2.DataLoggerFileInfo>();
            if (isAll)
            {
                // An empty grid restores the controls and returns without starting a worker.
                // Setting the properties directly works here because the method runs on the UI
                // thread.
                if (DGVDataInfo.Rows.Count < 1)
                {
                    SetMenuBtnStatus(true);
                    DGVDataInfo.Enabled = true;
                    progressBar.Visible = false;
                    progressLable.Visible = false;
                    return;
                }
                for (int i = 0; i < DGVDataInfo.Rows.Count; i++)
                {
                    // In all mode, rows whose IsUpload cell holds the localized Yes are skipped. A
                    // refresh marks a record Yes when the local database already has it. Example:
                    // five rows with two marked Yes give three infos to upload.
                    if (!DGVDataInfo.Rows[i].Cells["IsUpload"].Value.Equals(LangService.Resources["Yes"].ToString()))
                    {
                        object param = DGVDataInfo.Rows[i].Tag;
                        // The cast relies on RefreshDDT or RefreshDPC2 having put a DPC2
                        // DataLoggerFileInfo into the row Tag.
                        Selbera.Comm.Devices.DPC2.DataLoggerFileInfo dataLoggerFileInfo = (Selbera.Comm.Devices.DPC2.DataLoggerFileInfo)param;
                        dataLoggerFileInfos.Add(dataLoggerFileInfo);
                    }
                }
            }
            else
            {
                // With no selected rows, the controls are restored and nothing is read. In
                // selected mode, rows are taken whatever their IsUpload mark.
                if (DGVDataInfo.SelectedRows.Count < 1)
                {
                    SetMenuBtnStatus(true);
                    DGVDataInfo.Enabled = true;
                    progressBar.Visible = false;
                    progressLable.Visible = false;
                    return;
                }
                // Each selected row's Tag is collected in SelectedRows order.
                for (int i = 0; i < DGVDataInfo.SelectedRows.Count; i++)
                {
                    object param = DGVDataInfo.SelectedRows[i].Tag;
                    Selbera.Comm.Devices.DPC2.DataLoggerFileInfo dataLoggerFileInfo = (Selbera.Comm.Devices.DPC2.DataLoggerFileInfo)param;
                    dataLoggerFileInfos.Add(dataLoggerFileInfo);
                }
            }
            // Filled only by the worker below. Records are added only after a successful
            // conversion.
            List<LogIIRecordData> recordLists = new List<LogIIRecordData>();
            // This thread does not set IsBackground, so as a foreground thread it keeps the
            // process running until the loop and the upload finish.
            Thread thr = new Thread(() => {
                for (int i = 0; i < dataLoggerFileInfos.Count; i++)
                {
                    var recordInfo = dataLoggerFileInfos[i];
                    LogIIRecordData record = new LogIIRecordData()
                    {
                        LogIIRecord = new BrareLia.BizLogic.LogIIRecord(),
                        ADT760ChannelInfos = new List<BizLogic.ADT760ChannelInfo>(),
                        ADT760ChannelDatas = new List<BizLogic.ADT760ChannelData>()
                    };
                    if (DeviceType == DeviceTypeEnum.DDT)
                    {
                        // Records whose Samples text converts to less than 1 are skipped before
                        // any read from the device.
                        if (DataConverter.ICStringToInt32(recordInfo.JsonLoggerInfo.Samples) < 1) continue;
                        // GetData returns a struct with an empty data list when the length query,
                        // a chunk read or the progress Invoke fails. The next check then skips the
                        // record.
                        var data = GetData(recordInfo);
                        if (data.DataLoggerFileData == null || data.DataLoggerFileData.Count < 1) continue;
                        // The conversion result is checked here, so a record whose conversion
                        // failed part-way is not added to the upload list.
                        var resConvert = ConvertLogIIDBFromDDT(data, ref record);
                        if (resConvert) recordLists.Add(record);
                    }
                    else if (DeviceType == DeviceTypeEnum.DPC2)
                    {
                        // The same two filters as the DDT branch: fewer than one sample, or no
                        // parsed data rows, skips the record.
                        if (DataConverter.ICStringToInt32(recordInfo.JsonLoggerInfo.Samples) < 1) continue;
                        var data = GetData(recordInfo);
                        if (data.DataLoggerFileData == null || data.DataLoggerFileData.Count < 1) continue;
                        if (DeviceType == DeviceTypeEnum.DDT)
                        {
                            var convertRet = ConvertLogIIDBFromDDT(data, ref record);
                        }
                        else
                        {
                            // A failed conversion skips the record, so a partly filled
                            // LogIIRecordData is not added.
                            var convertRet = ConvertLogIIDBFromDPC2(data, ref record);
                            if (!convertRet) continue;
                        }
                        recordLists.Add(record);
                    }
                }
                // ret stays false when no record was converted; in that case no message is shown
                // and no refresh starts.
                var ret = false;
                if (recordLists.Count > 0)
                {
                    // The whole batch goes up in one call, and its single bool covers every record
                    // in it.
                    ret = DataRecordHelper.Upload(recordLists);
                }
                // Once cancel has cleared isRun and disposed the form, this last UI update is
                // skipped.
                if (isRun) this.Invoke(new MethodInvoker(() =>
                {
                    SetMenuBtnStatus(true);
                    DGVDataInfo.Enabled = true;
                    progressBar.Visible = false;
                    progressLable.Visible = false;
                    if (recordLists.Count > 0)
                    {
                        // A message appears only when the batch was not empty. If every record was
                        // skipped, the controls are restored without any message.
                        MessageBox.Show(ret ? LangService.Resources["Upload_Success"] : LangService.Resources["Upload_Failed"]);
                        // A new refresh reloads the list from the device, so the IsUpload cells
                        // show the records just uploaded.
                        thrRefresh = new Thread(RefreshDGV);
                        thrRefresh.Name = "RefreshDGV";
                        thrRefresh.IsBackground = true;
                        thrRefresh.Start();
                    }
                }));
            });
            thr.Start();
        }


        public Selbera.Comm.Devices.DPC2.DataLoggerStruct GetData(Selbera.Comm.Devices.DPC2.DataLoggerFileInfo recordInfo)
        {
            Selbera.Comm.Devices.DPC2.DataLoggerStruct recordStuct = new Selbera.Comm.Devices.DPC2.DataLoggerStruct()
            {
                DataLoggerFileInfo = recordInfo,
                DataLoggerHeader = new List<Selbera.Comm.Devices.DPC2.DataLoggerHeader>(),
                DataLoggerFileData = new List<Selbera.Comm.Devices.DPC2.DataLoggerFileData>()
            };

            try
            {
                int fileDataLength = 0;
                // Asks for the file length up to three times and stops at the first nonzero
                // answer.
                for (int i = 0; i < 3; i++)
                {
                    // 查询文件长度
                    if (DeviceType == DeviceTypeEnum.DDT) fileDataLength = MachineInstanceDDT.GetFileDataLength(recordInfo.JsonLoggerInfo.Guid, Selbera.Comm.Devices.DPC2.DataManagerType.USER, Selbera.Comm.Devices.DPC2.FileType.LOG);
                    else fileDataLength = MachineInstanceDPC2.GetFileDataLength(recordInfo.JsonLoggerInfo.Guid, Selbera.Comm.Devices.DPC2.DataManagerType.USER, Selbera.Comm.Devices.DPC2.FileType.LOG);
                    if (fileDataLength != 0)
                        break;
                }
                // A length still zero after three attempts returns the struct with empty header
                // and data lists.
                if (fileDataLength == 0)
                {
                    return recordStuct;
                }

                int readDataStart = 0; // 读取起始字节
                int readDataLength = 20480; // 读取长度// 20K
                List<byte> byteCacheStuct = new List<byte>();
                // isRun is checked before each chunk, so cancel ends the loop. The check below
                // then returns the struct without data.
                while (readDataStart < fileDataLength && isRun)
                {
                    readDataLength = 20480; // 读取长度// 20K
                    // Clamps the last chunk to the bytes that remain. Example: for a length of
                    // 50000, the reads are 20480 at 0, 20480 at 20480 and 9040 at 40960, and the
                    // offset ends at 50000.
                    readDataLength = fileDataLength - readDataStart < readDataLength ? fileDataLength - readDataStart : readDataLength;
                    var byteArr = new List<byte>();
                    // 读取指定记录数据
                    if (DeviceType == DeviceTypeEnum.DDT) byteArr = MachineInstanceDDT.GetByteLoggerStruct(recordInfo.JsonLoggerInfo.Guid, readDataStart, ref readDataLength);
                    else byteArr = MachineInstanceDPC2.GetByteLoggerStruct(recordInfo.JsonLoggerInfo.Guid, readDataStart, ref readDataLength);
                    // The offset only moves on when the device returns exactly the requested
                    // length. A short or null reply ends the read and returns the struct without
                    // data rows, as a failed Invoke does, so the caller skips this record.
                    if (byteArr != null && byteArr.Count == readDataLength)
                    {
                        // Bytes are appended in read order, so the cache holds the file as one
                        // contiguous byte run.
                        byteCacheStuct.AddRange(byteArr);
                        readDataStart += readDataLength;

                        try
                        {
                            // The progress update is marshalled to the UI thread. If the form is
                            // already disposed, Invoke throws and the catch below returns the
                            // struct without data.
                            this.Invoke(new MethodInvoker(() =>
                            {
                                // Example: 20480 of 50000 bytes gives 0.4096. The label shows the
                                // record name followed by 40.96%, and the bar gets
                                // Convert.ToInt32(40.96), which is 41.
                                var pro = (double)readDataStart / fileDataLength;
                                var txt = string.Format("{0},{1}%", recordInfo.JsonLoggerInfo.Name, Math.Round(pro, 4) * 100);
                                progressLable.Text = txt;
                                this.progressBar.Value = Convert.ToInt32((readDataStart * 1d / fileDataLength) * 100d);
                            }));
                        }
                        catch
                        {
                            return recordStuct;
                        }
                    }
                    else return recordStuct;
                    // The pause runs after every chunk that was read in full.
                    Thread.Sleep(50);
                }
                // A loop left early by cancel ends here. The partly read bytes are dropped and the
                // struct comes back without data.
                if (readDataStart < fileDataLength) return recordStuct;
                // The bytes are decoded as UTF-8 first. When DecimalSymbolIndex is "44" they are
                // decoded again as UTF-16 little endian, and the separator and decimal handling
                // below change to match.
                var strRecord = System.Text.Encoding.UTF8.GetString(byteCacheStuct.ToArray());
                if (recordInfo.JsonLoggerInfo.DecimalSymbolIndex.Equals("44"))
                {
                    strRecord = System.Text.Encoding.Unicode.GetString(byteCacheStuct.ToArray());
                }
                // NUL characters are removed, the text is trimmed, line feeds are dropped and the
                // text is split on carriage returns. Example: "T,P\r\nt1,1.5\r\n" becomes two
                // entries, "T,P" and "t1,1.5", with no empty trailing entry.
                var recordList = strRecord.Replace("\0", "").Trim().Replace("\n", "").Split('\r').ToList();
                // 分隔csv头信息判断是 标准数据头(3段式) 还是自定义头（1段式）
                char separator = ',';
                // With DecimalSymbolIndex "44" the fields are separated by tabs; otherwise by
                // commas.
                if (recordInfo.JsonLoggerInfo.DecimalSymbolIndex.Equals("44"))
                {
                    separator = '\t';
                }
                // Each header field is split on spaces. One part gives only a text. Three parts
                // give text, range and unit, so "P1 0~10 bar" becomes P1, 0~10 and bar. Fields
                // with two parts or four or more are dropped, which lowers the header count used
                // below.
                var listHeaderText = recordList[0].Split(separator);
                foreach (var headerText in listHeaderText)
                {
                    var infos = headerText.Split(' ').ToList();
                    if (infos.Count == 1)
                        recordStuct.DataLoggerHeader.Add(new Selbera.Comm.Devices.DPC2.DataLoggerHeader() { HeaderText = infos[0] });
                    else if (infos.Count == 3)
                        recordStuct.DataLoggerHeader.Add(new Selbera.Comm.Devices.DPC2.DataLoggerHeader() { HeaderText = infos[0], HeaderRange = infos[1], HeaderUnit = infos[2] });
                }
                // 数据处理
                var actualCount = DataConverter.ICStringToInt32(recordInfo.JsonLoggerInfo.ActualCount);
                for (int i = 1; i <= actualCount; i++)
                {
                    // Field 0 of each line is the time. Fields 1 to header count minus 1 become
                    // the values, so a header of three fields gives two values per line.
                    var dataTexts = recordList[i].Split(separator).ToList();
                    List<double> datas = new List<double>();
                    for (int j = 1; j < recordStuct.DataLoggerHeader.Count; j++)
                    {
                        // The literal texts +Inf, -Inf and NaN become the matching special double
                        // values. Any other text is converted by DataConverter.ICStringToDouble.
                        if (dataTexts[j] == "+Inf") { datas.Add(double.PositiveInfinity); }
                        else if (dataTexts[j] == "-Inf") { datas.Add(double.NegativeInfinity); }
                        else if (dataTexts[j] == "NaN") { datas.Add(double.NaN); }
                        else
                        {
                            string changeText = dataTexts[j];
                            // For the "44" format a comma inside a value becomes a dot before
                            // conversion, so "1,25" is read as 1.25.
                            if (recordInfo.JsonLoggerInfo.DecimalSymbolIndex.Equals("44")) changeText = changeText.Replace(",", ".");
                            datas.Add(DataConverter.ICStringToDouble(changeText));
                        }
                    }
                    // The time stays as text here; the Convert methods parse it later with
                    // DateTime.Parse.
                    recordStuct.DataLoggerFileData.Add(new Selbera.Comm.Devices.DPC2.DataLoggerFileData() { ChannelTime = dataTexts[0], ChnnelDatas = datas });
                }
                return recordStuct;
            }
            catch (Exception err)
            {
                // Any exception is logged. The struct goes back as filled so far, so a caller that
                // checks only the data count can still receive some of the rows.
                LogWrapper.Exception(err);
                return recordStuct;
            }
        }

        private void tbExport_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
        }

        private void tsbMergeExport_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Deletes the selected records on the device after a confirmation, then reloads the list.
        /// It runs on the UI thread, so each device delete blocks the form until it returns.
        /// </summary>
        private void tsbDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing selected it returns at once. The finally block still runs, so the
                // buttons are re-enabled and the row count is rewritten.
                if (DGVDataInfo.SelectedRows.Count == 0)
                {
                    return;
                }

                // The buttons are disabled before the confirmation dialog and stay disabled if the
                // user answers No, until the finally block enables them again.
                SetMenuBtnStatus(false);

                List<DataGridViewRow> deleteRows = new List<DataGridViewRow>();
                DialogResult result = MessageBox.Show(LangService.Resources["DeleteItem"], LangService.Resources["Tip"], MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (result == DialogResult.Yes)
                {
                    int successCount = 0;
                    int failedCount = 0;
                    for (int i = 0; i < DGVDataInfo.SelectedRows.Count; i++)
                    {
                        // Each selected row's Tag is passed to DeleteRecord, which picks the
                        // device from the Tag's type and DeviceType.
                        if (DeleteRecord(DGVDataInfo.SelectedRows[i].Tag))
                        {
                            successCount++;
                            deleteRows.Add(DGVDataInfo.SelectedRows[i]);
                        }
                        else
                        {
                            failedCount++;
                        }
                    }
                    // The refresh is asynchronous, so the finally block below runs first.
                    // RefreshDGV then clears the grid, disables the buttons again and writes its
                    // own count.
                    tsbRefresh_Click(null, null);
                }
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
            finally
            {
                SetMenuBtnStatus(true);
                tssItemsNum.Visible = true;
                tssItemsNum.Text = string.Format("{0}{1}", DGVDataInfo.Rows.Count, LangService.Resources["ShowRecordCountN"]); 
            }
        }

        /// <summary>
        /// Deletes every user file on the device with a single DeleteAllRecord call. The row Tag
        /// passed to it only selects which device to call.
        /// </summary>
        private void tsbDeleteAll_Click(object sender, EventArgs e)
        {
            string message = string.Empty;
            try
            {
                DialogResult result = MessageBox.Show(LangService.Resources["SureToDeleteAll"], LangService.Resources["Tip"], MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (result == DialogResult.Yes)
                {
                    SetMenuBtnStatus(false);
                    // Takes the first selected row's Tag, otherwise the first row's Tag. An empty
                    // grid gives null, DeleteAllRecord then returns false and the failure message
                    // is shown.
                    object param = DGVDataInfo.SelectedRows.Count > 0 ? DGVDataInfo.SelectedRows[0].Tag
                        : (DGVDataInfo.Rows.Count > 0 ? DGVDataInfo.Rows[0].Tag : null);
                    if (DeleteAllRecord(param))
                    {
                        MessageBox.Show(LangService.Resources["successToDeleteAll"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // On success the grid is emptied locally and the buttons stay disabled.
                        // Only the failure branch enables them, and the refresh below enables them
                        // again only if the device still lists records.
                        DGVDataInfo.Rows.Clear();
                    }
                    else
                    {
                        SetMenuBtnStatus(true);
                        MessageBox.Show(LangService.Resources["failToDeleteAll"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    tssItemsNum.Visible = true;
                    tssItemsNum.Text = string.Format("{0}{1}", DGVDataInfo.Rows.Count, LangService.Resources["ShowRecordCountN"]);
                    // Reloads from the device so the grid shows what actually remains.
                    tsbRefresh_Click(null, null);
                }
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Clearing isRun stops the GetData read loop and the DDT/DPC2 upload worker's last UI
        /// update. Dispose then tears the form down, and later Invoke calls from other workers fail
        /// inside their catch blocks.
        /// </summary>
        private void tsbCancel_Click(object sender, EventArgs e)
        {
            // 设置标识，退出程序方法
            isRun = false;
            this.Dispose();
        }

        #endregion

        #region 窗口方法

        /// <summary>
        /// 初始化窗口
        /// </summary>
        private void InitializeUI()
        {
            // Runs from the constructor, so the form starts with its actions and control box
            // disabled.
            SetMenuBtnStatus(false);

            // The column Name values are the keys used by every Cells lookup in this form. Their
            // header texts come from LangService under the same keys.
            DGVDataInfo.Columns.Clear();
            DGVDataInfo.Columns.Add(GetDataGridViewColumn(ColumnAndRowType.TextBox, "ID", true, "ID"));
            DGVDataInfo.Columns.Add(GetDataGridViewColumn(ColumnAndRowType.TextBox, "Name", true, "Name"));
            DGVDataInfo.Columns.Add(GetDataGridViewColumn(ColumnAndRowType.TextBox, "StartDateTime", true, "StartDateTime"));
            DGVDataInfo.Columns.Add(GetDataGridViewColumn(ColumnAndRowType.TextBox, "Interval", true, "Interval"));
            DGVDataInfo.Columns.Add(GetDataGridViewColumn(ColumnAndRowType.TextBox, "Operator", true, "Operator"));
            DGVDataInfo.Columns.Add(GetDataGridViewColumn(ColumnAndRowType.TextBox, "Samples", true, "Samples"));
            DGVDataInfo.Columns.Add(GetDataGridViewColumn(ColumnAndRowType.TextBox, "IsUpload", true, "IsUpload"));

            DGVDataInfo.RowHeadersVisible = false;
            DGVDataInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

        }

        /// <summary>
        /// Switches the six data actions and the caption-bar control box together. tsbRefresh is
        /// switched separately by RefreshDGV, and tsbCancel is not touched, so it stays usable
        /// while the others are disabled.
        /// </summary>
        private void SetMenuBtnStatus(bool status)
        {
            tsbUpload.Enabled = status;
            tsbUploadAll.Enabled = status;
            tsbDelete.Enabled = status;
            tsbDeleteAll.Enabled = status;
            tsbExport.Enabled = status;
            tsbMergeExport.Enabled = status;
            ControlBox = status;//关闭按钮可用性
        }

        /// <summary>
        /// Runs on a refresh thread. It clears the grid and shows the searching message through
        /// Invoke, then calls the loader for the current device type. Only DPCEX_PTR, DDT and DPC2
        /// have loaders. The finally block restores the refresh button and the toolbar and shows
        /// the row count.
        /// </summary>
        private void RefreshDGV(Object param)
        {
            try
            {
                // Invoke waits until the UI thread has run the delegate, so the grid is empty
                // before a loader adds row i at index i.
                this.Invoke(new MethodInvoker(() =>
                {
                    DGVDataInfo.Rows.Clear();
                    tssItemsNum.Visible = false;
                    tssReadData.Visible = true;
                    tssReadData.Text = LangService.Resources["FindingData_Wait"];
                    tsbRefresh.Enabled = false;
                    SetMenuBtnStatus(false);
                }));
                // For the device types whose case only breaks, the grid stays empty. The count
                // then shows 0 and the actions stay disabled.
                switch (DeviceType)
                {
                    case DeviceTypeEnum.HPC:
                        break;

                    case DeviceTypeEnum.DPG:
                        break;

                    case DeviceTypeEnum.DPGW:
                        break;

                    case DeviceTypeEnum.DPG2:
                        break;


                    case DeviceTypeEnum.ATC:
                        break;

                    case DeviceTypeEnum.UTC:
                        break;

                    case DeviceTypeEnum.RTC:
                        break;

                    case DeviceTypeEnum.TAU:
                        break;


                    case DeviceTypeEnum.MPC:
                        break;

                    case DeviceTypeEnum.APC2:
                        break;

                    case DeviceTypeEnum.PGC2:
                        break;

                    case DeviceTypeEnum.PGC2_S:
                        break;


                    case DeviceTypeEnum.DPCEX_PTR:
                        RefreshDPCEX();
                        break;
                    case DeviceTypeEnum.DDT:
                        RefreshDDT();
                        break;

                    case DeviceTypeEnum.DPC2:
                        RefreshDPC2();
                        break;
                }
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
            finally
            {
                // On the refresh thread InvokeRequired is true, so the UI work is marshalled. The
                // else branch does the same work when RefreshDGV is called on the UI thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        tsbRefresh.Enabled = true;
                        toolStrip.Enabled = true;
                        tssReadData.Visible = false;
                        tssItemsNum.Visible = true;
                        // The count and the localized suffix are joined with a space, for example
                        // "12 " followed by the ShowRecordCountN text.
                        tssItemsNum.Text = string.Format("{0} {1}", DGVDataInfo.Rows.Count, LangService.Resources["ShowRecordCountN"]);
                    }));
                }
                else
                {
                    tsbRefresh.Enabled = true;
                    toolStrip.Enabled = true;
                    tssReadData.Visible = false;
                    tssItemsNum.Visible = true;
                    tssItemsNum.Text = string.Format("{0} {1}", DGVDataInfo.Rows.Count, LangService.Resources["ShowRecordCountN"]);
                }
            }
        }

        /// <summary>
        /// 加载DPCEX记录
        /// </summary>
        private void RefreshDPCEX()
        {
            // Reads the user file count and the file infos from the DPCEX device on the refresh
            // thread. The rows are then built on the UI thread.
            try
            {
                //和首页保持一致
                var recordInfoCount = MachineInstanceDPCEX.GetFileCount(Selbera.Comm.Devices.DPCEX.DataManagerType.USER);
                // A negative count shows an error message; a count of zero returns quietly with an
                // empty grid.
                if (recordInfoCount <= 0)
                {
                    if (recordInfoCount != 0)
                    {
                        MessageBox.Show(LangService.Resources["GetRecordError"]);
                    }
                    return;
                }
                // 指定记录
                var recordInfos = MachineInstanceDPCEX.GetDataLoggerFileInfos(recordInfoCount).OrderByDescending(x => x.UserConfig.Time).OrderByDescending(x => x.UserConfig.Date).ToList();
                // The list was sorted by Time and then sorted again by Date. LINQ ordering is
                // stable, so records with the same Date keep their descending Time order. Fewer
                // infos than the reported count is shown as an error and nothing is added.
                if (recordInfos == null || recordInfos.Count < recordInfoCount)
                {
                    MessageBox.Show(LangService.Resources["GetRecordError"]);
                    return;
                }
                // The row loop runs inside one Invoke, so the database lookup and the pause for
                // each row all happen on the UI thread.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (recordInfos != null && recordInfos.Count > 0)
                    {
                        for (int i = 0; i < recordInfos.Count; i++)
                        {
                            // Each row holds the UI thread for 50 ms, so 40 records keep the form
                            // busy for at least two seconds.
                            Thread.Sleep(50);
                            // A record counts as uploaded when the local LogIIRecord table returns
                            // at least one row for its Guid. That sets the IsUpload cell to the
                            // localized Yes or No.
                            BrareLiaDataSet.LogIIRecordDataTable dt = BrareLia.DataAccess.LogIIRecord.Instance.GetLogIIRecords(recordInfos[i].UserConfig.Guid);
                            DGVDataInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                            // The grid was cleared before this Invoke, so the row just added sits
                            // at index i and matches recordInfos[i].
                            DGVDataInfo.Rows.Add();
                            DGVDataInfo.Rows[i].Cells["ID"].Value = i + 1;
                            DGVDataInfo.Rows[i].Cells["Name"].Value = recordInfos[i].UserConfig.RecordFileName;

                            DateTime startDateTime = DateTime.MinValue;
                            // Date and Time are joined with a space and parsed. A failed parse
                            // sets startDateTime to DateTime.MinValue.
                            DateTime.TryParse(recordInfos[i].UserConfig.Date + " " + recordInfos[i].UserConfig.Time, out startDateTime);
                            DGVDataInfo.Rows[i].Cells["StartDateTime"].Value = startDateTime;
                            DGVDataInfo.Rows[i].Cells["Interval"].Value = DataConverter.Round45(recordInfos[i].RecordConfig.DataRecordInterval, 1);
                            DGVDataInfo.Rows[i].Cells["Operator"].Value = recordInfos[i].UserConfig.OperatorName;

                            int numRecordCount = 0;
                            int.TryParse(recordInfos[i].RecordConfig.TotalRecordNum, out numRecordCount);
                            DGVDataInfo.Rows[i].Cells["Samples"].Value = numRecordCount;
                            DGVDataInfo.Rows[i].Cells["IsUpload"].Value = dt.Count > 0 ? LangService.Resources["Yes"] : LangService.Resources["No"];

                            // The Tag keeps the DPCEX DataLoggerFileInfo that DoUpload,
                            // DeleteRecord and DeleteAllRecord later cast back.
                            DGVDataInfo.Rows[i].Tag = recordInfos[i];
                            tssReadData.Visible = true;
                            tssReadData.Text = LangService.Resources["TotalFind"];
                        }
                        DGVDataInfo.Tag = recordInfos;
                    }

                    // The actions are enabled only when at least one row was added.
                    if (DGVDataInfo.Rows.Count > 0)
                    {
                        SetMenuBtnStatus(true);
                    }
                }));
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// Same flow as RefreshDPCEX for the DDT device. It has no try/catch of its own, so
        /// exceptions reach the catch in RefreshDGV.
        /// </summary>
        private void RefreshDDT()
        {
            //和首页保持一致
            var recordInfoCount = MachineInstanceDDT.GetFileCount(Selbera.Comm.Devices.DPC2.DataManagerType.USER);
            if (recordInfoCount <= 0)
            {
                if (recordInfoCount != 0)
                {
                    MessageBox.Show(LangService.Resources["GetRecordError"]);
                }
                return;
            }
            else
            {
                // 指定记录
                var recordInfos = MachineInstanceDDT.GetDataLoggerFileInfos(recordInfoCount).OrderByDescending(x => x.JsonLoggerInfo.StartTime).ToList();
                // The records were ordered by StartTime as text, so the sort follows string order.
                // Fewer infos than the count shows an error and nothing is added.
                if (recordInfos == null || recordInfos.Count < recordInfoCount)
                {
                    MessageBox.Show(LangService.Resources["GetRecordError"]);
                    return;
                }
                this.Invoke(new MethodInvoker(() =>
                {
                    if (recordInfos != null && recordInfos.Count > 0)
                    {
                        for (int i = 0; i < recordInfos.Count; i++)
                        {
                            // 20 ms for each row, spent on the UI thread inside the Invoke.
                            Thread.Sleep(20);
                            BrareLiaDataSet.LogIIRecordDataTable dt = BrareLia.DataAccess.LogIIRecord.Instance.GetLogIIRecords(recordInfos[i].JsonLoggerInfo.Guid);
                            DGVDataInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

                            DGVDataInfo.Rows.Add();
                            DGVDataInfo.Rows[i].Cells["ID"].Value = i + 1;
                            DGVDataInfo.Rows[i].Cells["Name"].Value = recordInfos[i].JsonLoggerInfo.Name;
                            DateTime startDateTime = DateTime.MinValue;
                            DateTime.TryParse(recordInfos[i].JsonLoggerInfo.StartTime, out startDateTime);
                            DGVDataInfo.Rows[i].Cells["StartDateTime"].Value = startDateTime;
                            // The interval text is in milliseconds and is shown in seconds, so
                            // "1500" appears as 1.5.
                            DGVDataInfo.Rows[i].Cells["Interval"].Value = DataConverter.ICStringToDouble(recordInfos[i].JsonLoggerInfo.IntervalMilliSeconds) / 1000;
                            DGVDataInfo.Rows[i].Cells["Operator"].Value = recordInfos[i].JsonLoggerInfo.Operator;
                            int numRecordCount = 0;
                            // The Samples column shows ActualCount, while the upload paths filter
                            // on JsonLoggerInfo.Samples.
                            int.TryParse(recordInfos[i].JsonLoggerInfo.ActualCount, out numRecordCount);
                            DGVDataInfo.Rows[i].Cells["Samples"].Value = numRecordCount;
                            DGVDataInfo.Rows[i].Cells["IsUpload"].Value = dt.Count > 0 ? LangService.Resources["Yes"] : LangService.Resources["No"];

                            // The Tag keeps the DPC2-namespace DataLoggerFileInfo that the DDT
                            // upload and delete branches cast back.
                            DGVDataInfo.Rows[i].Tag = recordInfos[i];
                            tssReadData.Visible = true;
                            tssReadData.Text = LangService.Resources["TotalFind"];
                        }
                        DGVDataInfo.Tag = recordInfos;
                    }

                    if (DGVDataInfo.Rows.Count > 0)
                    {
                        SetMenuBtnStatus(true);
                    }
                }));
            }
        }
        /// <summary>
        /// Same row building as RefreshDDT, but the count is asked up to three times with a 200 ms
        /// pause before each try. A first-try success therefore still waits 200 ms.
        /// </summary>
        private void RefreshDPC2()
        {
            var recordInfoCount = 0;
            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(200);
                recordInfoCount = MachineInstanceDPC2.GetFileCount(Selbera.Comm.Devices.DPC2.DataManagerType.USER);
                if (recordInfoCount > 0)
                    break;
            }
            // A count of zero after three tries adds no rows and shows no message.
            if (recordInfoCount == 0)
            {
            }
            else
            {
                // Unlike the DDT and DPCEX loaders, the number of returned infos is not compared
                // with the count; whatever list arrives is shown.
                var recordInfos = MachineInstanceDPC2.GetDataLoggerFileInfos(recordInfoCount, 0).OrderByDescending(x => x.JsonLoggerInfo.StartTime).ToList();
                this.Invoke(new MethodInvoker(() =>
                {
                    if (recordInfos != null && recordInfos.Count > 0)
                    {
                        for (int i = 0; i < recordInfos.Count; i++)
                        {
                            Thread.Sleep(20);
                            BrareLiaDataSet.LogIIRecordDataTable dt = BrareLia.DataAccess.LogIIRecord.Instance.GetLogIIRecords(recordInfos[i].JsonLoggerInfo.Guid);
                            DGVDataInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

                            DGVDataInfo.Rows.Add();
                            DGVDataInfo.Rows[i].Cells["ID"].Value = i + 1;
                            DGVDataInfo.Rows[i].Cells["Name"].Value = recordInfos[i].JsonLoggerInfo.Name;
                            DateTime startDateTime = DateTime.MinValue;
                            // A "T" between date and time is replaced by a space before parsing. A
                            // failed parse leaves DateTime.MinValue.
                            DateTime.TryParse(recordInfos[i].JsonLoggerInfo.StartTime.Replace("T", " "), out startDateTime);
                            DGVDataInfo.Rows[i].Cells["StartDateTime"].Value = startDateTime;
                            DGVDataInfo.Rows[i].Cells["Interval"].Value = DataConverter.ICStringToDouble(recordInfos[i].JsonLoggerInfo.IntervalMilliSeconds) / 1000;
                            DGVDataInfo.Rows[i].Cells["Operator"].Value = recordInfos[i].JsonLoggerInfo.Operator;
                            int numRecordCount = 0;
                            int.TryParse(recordInfos[i].JsonLoggerInfo.ActualCount, out numRecordCount);
                            DGVDataInfo.Rows[i].Cells["Samples"].Value = numRecordCount;
                            DGVDataInfo.Rows[i].Cells["IsUpload"].Value = dt.Count > 0 ? LangService.Resources["Yes"] : LangService.Resources["No"];

                            DGVDataInfo.Rows[i].Tag = recordInfos[i];
                            tssReadData.Visible = true;
                            tssReadData.Text = LangService.Resources["TotalFind"];
                        }
                        DGVDataInfo.Tag = recordInfos;
                    }

                    if (DGVDataInfo.Rows.Count > 0)
                    {
                        SetMenuBtnStatus(true);
                    }
                }));
            }
        }

        /// <summary>
        /// 在后台线程中上传选中的记录
        /// </summary>
        /// <param name="param"></param>
        private void DoUpload(Object param)
        {
            // Runs on a worker thread. For each selected row it updates progress, skips empty or
            // already uploaded records, fetches the record struct from the device and converts it.
            // It then uploads the batch once, reports the result, and in finally starts a refresh
            // and restores the controls.
            try
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    SetMenuBtnStatus(false);
                    DGVDataInfo.Enabled = false;
                    progressBar.Visible = true;
                    progressLable.Visible = true;
                    progressBar.Value = 0;
                    progressLable.Text = string.Empty;
                }));
                // After the loop, result is overwritten by the Upload result only when some record
                // was collected. Example: if every selected row is already uploaded, each row
                // continues, result stays false, and the failure text is shown together with the
                // existing names.
                bool result = false;
                string existRecord = string.Empty;
                // The selection is read once from the worker thread, and each row is then taken
                // from it by index.
                DataGridViewSelectedRowCollection selectedRows = DGVDataInfo.SelectedRows;
                List<LogIIRecordData> recordLists = new List<LogIIRecordData>();
                int recordCount = selectedRows.Count;
                for (int i = 0; i < recordCount; i++)
                {
                    DataGridViewRow dgvRow = selectedRows[i];

                    LogIIRecordData record = new LogIIRecordData()
                    {
                        LogIIRecord = new BrareLia.BizLogic.LogIIRecord(),
                        ADT760ChannelInfos = new List<BizLogic.ADT760ChannelInfo>(),
                        ADT760ChannelDatas = new List<BizLogic.ADT760ChannelData>()
                    };

                    // Invoke is synchronous, so the captured i is the current index. Example: for
                    // three rows the bar reads 33, 67 and then 99 instead of 100, and reaches 100
                    // only after the upload.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        progressLable.Text = dgvRow.Cells["Name"].Value?.ToString();
                        var value = Convert.ToInt32((((i + 1) * 1d) / recordCount) * 100d);
                        progressBar.Value = value == 100 ? 99 : value;
                    }));


                    // Only DPCEX_PTR, DDT and DPC2 fetch and convert data. The other cases break,
                    // which leaves result as it was.
                    switch (DeviceType)
                    {
                        case DeviceTypeEnum.HPC:
                            break;
                        case DeviceTypeEnum.DPG:
                            break;
                        case DeviceTypeEnum.DPGW:
                            break;
                        case DeviceTypeEnum.DPG2:
                            break;
                        case DeviceTypeEnum.ATC:
                            break;
                        case DeviceTypeEnum.UTC:
                            break;
                        case DeviceTypeEnum.RTC:
                            break;
                        case DeviceTypeEnum.TAU:
                            break;
                        case DeviceTypeEnum.MPC:
                            break;
                        case DeviceTypeEnum.APC2:
                            break;

                        case DeviceTypeEnum.PGC2:
                            break;
                        case DeviceTypeEnum.PGC2_S:
                            break;

                        case DeviceTypeEnum.DPCEX_PTR:
                            // The cast relies on RefreshDPCEX having put a DPCEX
                            // DataLoggerFileInfo into the Tag.
                            Selbera.Comm.Devices.DPCEX.DataLoggerFileInfo dataLoggerFileInfoEX = (Selbera.Comm.Devices.DPCEX.DataLoggerFileInfo)dgvRow.Tag;
                            // Records with fewer than one record in TotalRecordNum are skipped and
                            // are not listed in the message.
                            if (DataConverter.ICStringToInt32(dataLoggerFileInfoEX.RecordConfig.TotalRecordNum) < 1)
                            {
                                continue;
                            }
                            // 数据以导入
                            if (dgvRow.Cells["IsUpload"].Value.Equals(LangService.Resources["Yes"].ToString()))
                            {
                                // The names of already uploaded records are gathered, separated by
                                // tabs, for the final message, for example "A\tB\t".
                                existRecord += dataLoggerFileInfoEX.UserConfig.RecordFileName + "\t";
                                continue;
                            }
                            // This path fetches the whole record through the machine's own
                            // GetDataLoggerStruct, not through the chunked GetData.
                            Selbera.Comm.Devices.DPCEX.DataLoggerStruct recordStructPTR = MachineInstanceDPCEX.GetDataLoggerStruct(dataLoggerFileInfoEX);
                            if (recordStructPTR.DataLoggerFileData == null || recordStructPTR.DataLoggerFileData.Count < 1)
                            {
                                continue;
                            }
                            // The conversion outcome goes into result and is checked after the
                            // switch. A false outcome drops the record.
                            result = ConvertLogIIDBFromDPCEX(recordStructPTR, ref record);
                            break;
                        case DeviceTypeEnum.DDT:
                            // The DDT branch checks Samples and the IsUpload mark the same way,
                            // then fetches through MachineInstanceDDT.
                            Selbera.Comm.Devices.DPC2.DataLoggerFileInfo dataLoggerFileInfoDDT = (Selbera.Comm.Devices.DPC2.DataLoggerFileInfo)dgvRow.Tag;
                            if (DataConverter.ICStringToInt32(dataLoggerFileInfoDDT.JsonLoggerInfo.Samples) < 1)
                            {
                                continue;
                            }
                            // 数据以导入
                            if (dgvRow.Cells["IsUpload"].Value.Equals(LangService.Resources["Yes"].ToString()))
                            {
                                existRecord += dataLoggerFileInfoDDT.JsonLoggerInfo.Name + "\t";
                                continue;
                            }
                            Selbera.Comm.Devices.DPC2.DataLoggerStruct recordStructDDT = MachineInstanceDDT.GetDataLoggerStruct(dataLoggerFileInfoDDT);
                            if (recordStructDDT.DataLoggerFileData == null || recordStructDDT.DataLoggerFileData.Count < 1)
                            {
                                continue;
                            }
                            result = ConvertLogIIDBFromDDT(recordStructDDT, ref record);
                            break;
                        case DeviceTypeEnum.DPC2:
                            // The DPC2 branch uses the same filters, then fetches through
                            // MachineInstanceDPC2.
                            Selbera.Comm.Devices.DPC2.DataLoggerFileInfo dataLoggerFileInfoDPC2 = (Selbera.Comm.Devices.DPC2.DataLoggerFileInfo)dgvRow.Tag;
                            if (DataConverter.ICStringToInt32(dataLoggerFileInfoDPC2.JsonLoggerInfo.Samples) < 1)
                            {
                                continue;
                            }
                            // 数据以导入
                            if (dgvRow.Cells["IsUpload"].Value.Equals(LangService.Resources["Yes"].ToString()))
                            {
                                existRecord += dataLoggerFileInfoDPC2.JsonLoggerInfo.Name + "\t";
                                continue;
                            }
                            Selbera.Comm.Devices.DPC2.DataLoggerStruct recordDPC2 = MachineInstanceDPC2.GetDataLoggerStruct(dataLoggerFileInfoDPC2);
                            if (recordDPC2.DataLoggerFileData == null || recordDPC2.DataLoggerFileData.Count < 1)
                            {
                                continue;
                            }
                            result = ConvertLogIIDBFromDPC2(recordDPC2, ref record);
                            break;
                        default:
                            break;
                    }

                    // Only a row whose conversion returned true is added to the batch.
                    if (!result)
                    {
                        continue;
                    }
                    else recordLists.Add(record);
                }

                // The batch goes up in a single call, and its result replaces the last conversion
                // outcome.
                if (recordLists.Count > 0)
                {
                    result = DataRecordHelper.Upload(recordLists);
                }

                // The bar reaches 100 only once the upload call has returned.
                this.Invoke(new MethodInvoker(() =>
                {
                    progressBar.Value = 100;
                }));

                // There are four possible messages: success or failure, each with or without the
                // list of existing names. They are shown with the WPF MessageBox from this worker
                // thread.
                if (result)
                {
                    if (string.IsNullOrEmpty(existRecord))
                    {
                        System.Windows.MessageBox.Show(LangService.Resources["Upload_Success"], LangService.Resources["Tip"], System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                    else
                    {
                        string strText = LangService.Resources["Upload_Success"] + " \r\n " + LangService.Resources["Exist_RecordName"] + "\t" + existRecord;
                        System.Windows.MessageBox.Show(strText, LangService.Resources["Tip"], System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(existRecord))
                    {
                        System.Windows.MessageBox.Show(LangService.Resources["Upload_Failed"], LangService.Resources["Tip"], System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    }
                    else
                    {
                        string strText = LangService.Resources["Upload_Failed"] + " \r\n " + LangService.Resources["Exist_RecordName"] + "\t" + existRecord;
                        System.Windows.MessageBox.Show(strText, LangService.Resources["Tip"], System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
            finally
            {
                try
                {
                    // Restores the controls and starts a refresh on the UI thread. The Invoke sits
                    // in its own try because after cancel the form may already be disposed.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        thrRefresh = new Thread(RefreshDGV);
                        thrRefresh.Name = "RefreshDGV";
                        thrRefresh.IsBackground = true;
                        thrRefresh.Start();

                        // Enables the actions now; the refresh started just above disables them
                        // again while it reloads.
                        SetMenuBtnStatus(true);
                        progressLable.Text = string.Empty;
                        DGVDataInfo.Enabled = true;
                        progressBar.Visible = false;
                        progressLable.Visible = false;
                        progressBar.Value = 0;
                    }));
                }
                catch (Exception err)
                {
                    LogWrapper.Exception(err);
                }
            }
        }

        /// <summary>
        /// Runs on its own thread. It selects every row on the UI thread and then calls DoUpload on
        /// this same thread, so DoUpload sees the full selection. Already uploaded rows are then
        /// listed in the message, not uploaded.
        /// </summary>
        private void DoUploadAll(Object param)
        {
            try
            {
                // An empty grid returns without selecting or uploading anything, so no message or
                // refresh follows.
                if (DGVDataInfo.Rows.Count < 1)
                {
                    return;
                }
                this.Invoke(new MethodInvoker(() =>
                {
                    for (int i = 0; i < DGVDataInfo.Rows.Count; i++)
                    {
                        DGVDataInfo.Rows[i].Selected = true;
                    }
                }));

                // DoUpload reads DGVDataInfo.SelectedRows itself, which now holds every row.
                DoUpload(DGVDataInfo);
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
        }

        /// <summary>
        /// 将记录数据转化为 ADT760记录数据库
        /// </summary>
        /// <param name="recordStuct"></param>
        /// <param name="record"></param>
        private bool ConvertLogIIDBFromDPCEX(Selbera.Comm.Devices.DPCEX.DataLoggerStruct recordStuct, ref LogIIRecordData record)
        {
            // Fills the record header from the file info and the DPCEX machine, adds one channel
            // info per ConfigItems entry, then adds one data entry per row and channel. Any
            // exception is logged and gives false, leaving record partly filled, and the callers
            // drop it.
            try
            {
                record.LogIIRecord.RecordID = recordStuct.DataLoggerFileInfo.UserConfig.Guid;
                record.LogIIRecord.RecordName = recordStuct.DataLoggerFileInfo.UserConfig.RecordFileName;
                record.LogIIRecord.SerialNumber = MachineInstanceDPCEX.SerialNumber; // 序列号
                // The record number is the machine type, an underscore and a 14-digit
                // yyyyMMddHHmmss stamp of the local time, so records converted in the same second
                // share a stamp.
                record.LogIIRecord.RecordNumber = MachineInstanceDPCEX.GetSELVENOMachineType() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                record.LogIIRecord.Model = "DPCEX";
                record.LogIIRecord.RangeUp = MachineInstanceDPCEX.PressureRange.UpperValue;
                record.LogIIRecord.RangeDown = MachineInstanceDPCEX.PressureRange.LowerValue;
                record.LogIIRecord.RangeUnit = MachineInstanceDPCEX.PressureRange.Unit.Symbol;

                // The range text takes the form "(down~up)unit"; for example 0, 10 and "bar" give
                // "(0~10)bar".
                record.LogIIRecord.Range = string.Format("({0}~{1}){2}", record.LogIIRecord.RangeDown, record.LogIIRecord.RangeUp, record.LogIIRecord.RangeUnit);
                // DateTime.Parse throws on text it cannot read, and the catch then returns false.
                record.LogIIRecord.StartDateTime = DateTime.Parse(recordStuct.DataLoggerFileInfo.UserConfig.Date + " " + recordStuct.DataLoggerFileInfo.UserConfig.Time);
                // The interval is stored with one decimal, so 1.04 becomes "1.0". It is converted
                // back to a double for the end time.
                record.LogIIRecord.CollectInterval = (DataConverter.ICStringToDouble(recordStuct.DataLoggerFileInfo.RecordConfig.DataRecordInterval)).ToString("F1");
                record.LogIIRecord.Counts = DataConverter.ICStringToInt32(recordStuct.DataLoggerFileInfo.RecordConfig.TotalRecordNum);
                // End time = start + interval × count seconds; for example 1.0 × 600 gives 600
                // seconds, ten minutes after the start.
                record.LogIIRecord.EndDateTime = record.LogIIRecord.StartDateTime.AddSeconds(Convert.ToDouble(record.LogIIRecord.CollectInterval) * record.LogIIRecord.Counts);
                record.LogIIRecord.SID = 0;
                // Max, average and min are stored as "---" placeholders rather than computed.
                record.LogIIRecord.MaxValue = record.LogIIRecord.AvgValue = record.LogIIRecord.MinValue = "---";
                record.LogIIRecord.IsUpload = "1";
                record.LogIIRecord.RealUnit = record.LogIIRecord.RangeUnit;

                // 通道信息
                for (int i = 0; i < recordStuct.DataLoggerFileInfo.ChannelConfig.ConfigItems.Count; i++)
                {
                    BizLogic.ADT760ChannelInfo adt760ChannelInfo = new BizLogic.ADT760ChannelInfo();
                    // Channel IDs are a new Guid plus the index, so converting the same record
                    // twice gives different IDs. The DDT and DPC2 converters build them from the
                    // record Guid instead.
                    var guid = Guid.NewGuid().ToString();
                    adt760ChannelInfo.ID = string.Format("{0}{1}", guid, i);
                    adt760ChannelInfo.RecordID = record.LogIIRecord.RecordID;
                    adt760ChannelInfo.SN = i;
                    adt760ChannelInfo.Down = DataConverter.ICStringToDouble(recordStuct.DataLoggerFileInfo.ChannelConfig.ConfigItems[i].Range.Lrv);
                    adt760ChannelInfo.Up = DataConverter.ICStringToDouble(recordStuct.DataLoggerFileInfo.ChannelConfig.ConfigItems[i].Range.Urv);
                    adt760ChannelInfo.Unit = Selbera.Domain.Unit.Parse(DataConverter.ICStringToInt32(recordStuct.DataLoggerFileInfo.ChannelConfig.ConfigItems[i].Range.UnitId)).Symbol;
                    adt760ChannelInfo.ChannelName = recordStuct.DataLoggerFileInfo.ChannelConfig.ConfigItems[i].ChannelName;
                    record.ADT760ChannelInfos.Add(adt760ChannelInfo);
                }
                // 数据信息
                for (int i = 0; i < recordStuct.DataLoggerFileData.Count; i++)
                {
                    // The data is row-major: for each data row there is one entry per channel, so
                    // 3 rows × 2 channels give 6 entries ordered r0c0, r0c1, r1c0 and so on.
                    for (int j = 0; j < recordStuct.DataLoggerFileInfo.ChannelConfig.ConfigItems.Count; j++)
                    {
                        BizLogic.ADT760ChannelData adt760ChannelData = new BizLogic.ADT760ChannelData();

                        int decimals = 2;
                        // int.TryParse writes 0 into decimals when Decimals does not parse, so
                        // such a channel is rounded to whole numbers rather than to 2 places.
                        int.TryParse(recordStuct.DataLoggerFileInfo.ChannelConfig.ConfigItems[j].Range.Decimals, out decimals);
                        // Entry j links to the channel info built at index j above. Each row needs
                        // at least ConfigItems.Count values, or the indexing throws and the method
                        // returns false.
                        adt760ChannelData.ChannelInfoID = record.ADT760ChannelInfos[j].ID;
                        adt760ChannelData.ChannelValue = DataConverter.RoundDouble(recordStuct.DataLoggerFileData[i].ChnnelDatas[j], decimals);
                        // The time text of the data row is parsed once for each channel value;
                        // unreadable text ends the conversion with false.
                        adt760ChannelData.CollectTime = DateTime.Parse(recordStuct.DataLoggerFileData[i].ChannelTime);
                        record.ADT760ChannelDatas.Add(adt760ChannelData);
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
                return false;
            }
        }

        /// <summary>
        /// 将记录数据转化为 ADT760记录数据库
        /// </summary>
        /// <param name="recordStuct"></param>
        /// <param name="record"></param>
        private bool ConvertLogIIDBFromDDT(Selbera.Comm.Devices.DPC2.DataLoggerStruct recordStuct, ref LogIIRecordData record)
        {
            // Same shape as the DPCEX converter, but it uses the DDT machine and the JSON logger
            // info. It takes channel names and units from the parsed header and fills the data
            // channel by channel.
            try
            {
                record.LogIIRecord.RecordID = recordStuct.DataLoggerFileInfo.JsonLoggerInfo.Guid;
                record.LogIIRecord.RecordName = recordStuct.DataLoggerFileInfo.JsonLoggerInfo.Name;
                record.LogIIRecord.SerialNumber = MachineInstanceDDT.SerialNumber;
                record.LogIIRecord.RecordNumber = MachineInstanceDDT.GetSELVENOMachineType() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                record.LogIIRecord.Model = "DDT";
                // ResultName takes DeviceModel, which is set through the public property; if it
                // was never set, it stays null.
                record.LogIIRecord.ResultName = DeviceModel;
                record.LogIIRecord.RangeUp = MachineInstanceDDT.PressureRange.UpperValue;
                record.LogIIRecord.RangeDown = MachineInstanceDDT.PressureRange.LowerValue;
                record.LogIIRecord.RangeUnit = MachineInstanceDDT.PressureRange.Unit.Symbol;
                // 未选择传感器类型时，LogIINew2中记录显示为0，
                if (record.LogIIRecord.RangeDown == 0d && record.LogIIRecord.RangeUp == 0d)
                {
                    // Example: a range of 0 to 0 with unit "bar" is stored as "---bar".
                    record.LogIIRecord.Range = "---" + record.LogIIRecord.RangeUnit;
                }
                else
                {
                    record.LogIIRecord.Range = string.Format("({0}~{1}){2}", record.LogIIRecord.RangeDown, record.LogIIRecord.RangeUp, record.LogIIRecord.RangeUnit);
                }
                record.LogIIRecord.StartDateTime = DateTime.Parse(recordStuct.DataLoggerFileInfo.JsonLoggerInfo.StartTime);
                record.LogIIRecord.CollectInterval = (DataConverter.ICStringToDouble(recordStuct.DataLoggerFileInfo.JsonLoggerInfo.IntervalMilliSeconds) / 1000).ToString(); // 单位为毫秒
                record.LogIIRecord.Counts = DataConverter.ICStringToInt32(recordStuct.DataLoggerFileInfo.JsonLoggerInfo.ActualCount);
                record.LogIIRecord.EndDateTime = record.LogIIRecord.StartDateTime.AddSeconds(Convert.ToDouble(record.LogIIRecord.CollectInterval) * record.LogIIRecord.Counts);
                record.LogIIRecord.SID = 0;
                record.LogIIRecord.MaxValue = record.LogIIRecord.AvgValue = record.LogIIRecord.MinValue = "---";
                record.LogIIRecord.IsUpload = "1";
                record.LogIIRecord.RealUnit = record.LogIIRecord.RangeUnit;
                // Channel IDs are the record Guid followed by the index, so for Guid g and two
                // channels they are "g0" and "g1".
                for (int i = 0; i < recordStuct.DataLoggerFileInfo.Channels.Count; i++)
                {
                    BizLogic.ADT760ChannelInfo adt760ChannelInfo = new BizLogic.ADT760ChannelInfo();
                    adt760ChannelInfo.ID = string.Format("{0}{1}", recordStuct.DataLoggerFileInfo.JsonLoggerInfo.Guid, i);
                    adt760ChannelInfo.RecordID = record.LogIIRecord.RecordID;
                    adt760ChannelInfo.SN = i;
                    // Min and max are copied only when ChannelMinMaxs has an entry for this index;
                    // otherwise Down and Up keep their defaults.
                    if (recordStuct.DataLoggerFileInfo.ChannelMinMaxs.Count() > i)
                    {
                        adt760ChannelInfo.Down = recordStuct.DataLoggerFileInfo.ChannelMinMaxs[i].MinValue;
                        adt760ChannelInfo.Up = recordStuct.DataLoggerFileInfo.ChannelMinMaxs[i].MaxValue;
                    }

                    // Header entry 0 is the time column, so channel i reads header entry i+1. A
                    // missing entry leaves name and unit unset.
                    if(recordStuct.DataLoggerHeader.Count() > (i+1))
                    {
                        adt760ChannelInfo.ChannelName = recordStuct.DataLoggerHeader[i + 1].HeaderText; //事例FXXX_NG
                        var unit = recordStuct.DataLoggerHeader[i + 1].HeaderUnit;
                        if (!String.IsNullOrEmpty(unit))
                        {
                            adt760ChannelInfo.Unit = unit;
                        }
                        else
                        {
                            // With no unit in the header, it is taken from the name's ending: _OHM
                            // gives ohm, _MV gives mV, and _CJC copies the unit of the last
                            // earlier channel whose name is this name without "_CJC", so "T1_CJC"
                            // looks up "T1". If no such channel exists, Last throws, and the empty
                            // catch leaves Unit unset.
                            try
                            {
                                string name = adt760ChannelInfo.ChannelName.ToUpper();
                                if (name.EndsWith("_OHM"))
                                    adt760ChannelInfo.Unit = Selbera.Domain.Electricity.ResistanceUnit.Ohm.Symbol;
                                else if (name.EndsWith("_MV"))
                                    adt760ChannelInfo.Unit = Selbera.Domain.Electricity.VoltageUnit.mV.Symbol;
                                else if (name.EndsWith("_CJC"))
                                    adt760ChannelInfo.Unit = record.ADT760ChannelInfos.Last(t => t.ChannelName.ToUpper() == name.Replace("_CJC", "")).Unit;
                                else
                                    adt760ChannelInfo.Unit = string.Empty;
                            }
                            catch
                            {

                            }
                        }
                    }

                    record.ADT760ChannelInfos.Add(adt760ChannelInfo);
                }

                // The data is channel-major: all rows for channel 0, then all rows for channel 1,
                // so 2 channels × 3 rows give c0r0, c0r1, c0r2, c1r0 and so on.
                for (int i = 0; i < recordStuct.DataLoggerFileInfo.Channels.Count; i++)
                {
                    for (int j = 0; j < recordStuct.DataLoggerFileData.Count; j++)
                    {
                        BizLogic.ADT760ChannelData adt760ChannelData = new BizLogic.ADT760ChannelData();
                        adt760ChannelData.ChannelInfoID = record.ADT760ChannelInfos[i].ID;
                        // Each row needs at least Channels.Count values. GetData produces one
                        // value per header field after the first, so a header shorter than the
                        // channel list makes this throw and the method return false.
                        adt760ChannelData.ChannelValue = recordStuct.DataLoggerFileData[j].ChnnelDatas[i];
                        adt760ChannelData.CollectTime = DateTime.Parse(recordStuct.DataLoggerFileData[j].ChannelTime);
                        record.ADT760ChannelDatas.Add(adt760ChannelData);
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
                return false;
            }
        }

        /// <summary>
        /// 将记录数据转化为 ADT760记录数据库
        /// </summary>
        /// <param name="recordStuct"></param>
        /// <param name="record"></param>
        private bool ConvertLogIIDBFromDPC2(Selbera.Comm.Devices.DPC2.DataLoggerStruct recordStuct, ref LogIIRecordData record)
        {
            try
            {
                // Same as the DDT converter, except the range text is always formatted, and
                // channel name, unit, min and max come from Channels and ChannelMinMaxs.
                record.LogIIRecord.RecordID = recordStuct.DataLoggerFileInfo.JsonLoggerInfo.Guid;
                record.LogIIRecord.RecordName = recordStuct.DataLoggerFileInfo.JsonLoggerInfo.Name;
                record.LogIIRecord.SerialNumber = MachineInstanceDPC2.SerialNumber; // 序列号
                record.LogIIRecord.RecordNumber = MachineInstanceDPC2.GetSELVENOMachineType() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                record.LogIIRecord.Model = "DPC2";
                record.LogIIRecord.ResultName = DeviceModel;
                record.LogIIRecord.RangeUp = MachineInstanceDPC2.PressureRange.UpperValue;
                record.LogIIRecord.RangeDown = MachineInstanceDPC2.PressureRange.LowerValue;
                record.LogIIRecord.RangeUnit = MachineInstanceDPC2.PressureRange.Unit.Symbol;
                record.LogIIRecord.Range = string.Format("({0}~{1}){2}", record.LogIIRecord.RangeDown, record.LogIIRecord.RangeUp, record.LogIIRecord.RangeUnit);
                record.LogIIRecord.StartDateTime = DateTime.Parse(recordStuct.DataLoggerFileInfo.JsonLoggerInfo.StartTime);
                record.LogIIRecord.CollectInterval = (DataConverter.ICStringToDouble(recordStuct.DataLoggerFileInfo.JsonLoggerInfo.IntervalMilliSeconds) / 1000).ToString(); // 单位为毫秒
                record.LogIIRecord.Counts = DataConverter.ICStringToInt32(recordStuct.DataLoggerFileInfo.JsonLoggerInfo.ActualCount);
                record.LogIIRecord.EndDateTime = record.LogIIRecord.StartDateTime.AddSeconds(Convert.ToDouble(record.LogIIRecord.CollectInterval) * record.LogIIRecord.Counts);
                record.LogIIRecord.SID = 0;
                record.LogIIRecord.MaxValue = record.LogIIRecord.AvgValue = record.LogIIRecord.MinValue = "---";
                record.LogIIRecord.IsUpload = "1";
                record.LogIIRecord.RealUnit = record.LogIIRecord.RangeUnit;
                for (int i = 0; i < recordStuct.DataLoggerFileInfo.Channels.Count; i++)
                {
                    BizLogic.ADT760ChannelInfo adt760ChannelInfo = new BizLogic.ADT760ChannelInfo();
                    adt760ChannelInfo.ID = string.Format("{0}{1}", recordStuct.DataLoggerFileInfo.JsonLoggerInfo.Guid, i);
                    adt760ChannelInfo.RecordID = record.LogIIRecord.RecordID;
                    adt760ChannelInfo.SN = i;
                    // ChannelMinMaxs is indexed without a bounds check here, so fewer entries than
                    // Channels throws and the method returns false.
                    adt760ChannelInfo.Down = recordStuct.DataLoggerFileInfo.ChannelMinMaxs[i].MinValue;
                    adt760ChannelInfo.Up = recordStuct.DataLoggerFileInfo.ChannelMinMaxs[i].MaxValue;
                    adt760ChannelInfo.Unit = recordStuct.DataLoggerFileInfo.ChannelMinMaxs[i].ChannelUnit;
                    adt760ChannelInfo.ChannelName = recordStuct.DataLoggerFileInfo.Channels[i];
                    record.ADT760ChannelInfos.Add(adt760ChannelInfo);
                }

                for (int i = 0; i < recordStuct.DataLoggerFileInfo.Channels.Count; i++)
                {
                    for (int j = 0; j < recordStuct.DataLoggerFileData.Count; j++)
                    {
                        BizLogic.ADT760ChannelData adt760ChannelData = new BizLogic.ADT760ChannelData();
                        adt760ChannelData.ChannelInfoID = record.ADT760ChannelInfos[i].ID;
                        adt760ChannelData.ChannelValue = recordStuct.DataLoggerFileData[j].ChnnelDatas[i];
                        adt760ChannelData.CollectTime = DateTime.Parse(recordStuct.DataLoggerFileData[j].ChannelTime);
                        record.ADT760ChannelDatas.Add(adt760ChannelData);
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
                return false;
            }
        }

        /// <summary>
        /// 将记录数据转化为 ADT760记录数据库
        /// </summary>
        /// <param name="recordStuct"></param>
        /// <param name="record"></param>
        private bool ConvertLogIIDBFromPGC2(Selbera.Comm.Devices.PGC2.DataLoggerStruct recordStuct, ref LogIIRecordData record)
        {
            try
            {
                // Fills only the record header, with a new random RecordID on every call. No
                // channel info or data is added.
                record.LogIIRecord.RecordID = Guid.NewGuid().ToString();
                record.LogIIRecord.RecordName = recordStuct.DataLoggerFileInfo.Name;
                record.LogIIRecord.SerialNumber = MachineInstancePGC2.SerialNumber; // 序列号
                record.LogIIRecord.Model = "DPCEX";
                record.LogIIRecord.RangeUp = MachineInstancePGC2.PressureRange.UpperValue;
                record.LogIIRecord.RangeDown = MachineInstancePGC2.PressureRange.LowerValue;
                record.LogIIRecord.RangeUnit = MachineInstancePGC2.PressureRange.Unit.Symbol;
                record.LogIIRecord.Range = string.Format("({0}~{1}){2}", record.LogIIRecord.RangeDown, record.LogIIRecord.RangeUp, record.LogIIRecord.RangeUnit);
                // A null StartTime becomes an empty string, which DateTime.Parse rejects, so the
                // method returns false.
                record.LogIIRecord.StartDateTime = DateTime.Parse(recordStuct.DataLoggerFileInfo.StartTime ?? "");
                record.LogIIRecord.CollectInterval = recordStuct.DataLoggerFileInfo.IntervalMilliSeconds;
                record.LogIIRecord.Counts = DataConverter.ICStringToInt32(recordStuct.DataLoggerFileInfo.TotalSeconds);
                // The interval is kept as raw text and converted with ICStringToDouble for the end
                // time. The count is taken from TotalSeconds.
                record.LogIIRecord.EndDateTime = record.LogIIRecord.StartDateTime.AddSeconds(DataConverter.ICStringToDouble(record.LogIIRecord.CollectInterval) * record.LogIIRecord.Counts);
                record.LogIIRecord.SID = 0;
                record.LogIIRecord.MaxValue = record.LogIIRecord.AvgValue = record.LogIIRecord.MinValue = "---";
                record.LogIIRecord.IsUpload = "1";
                record.LogIIRecord.RealUnit = record.LogIIRecord.RangeUnit;
                return true;
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
                return false;
            }
        }



        /// <summary>
        /// 将记录数据转化为 ADT760记录数据库
        /// </summary>
        /// <param name="recordStuct"></param>
        /// <param name="record"></param>
        private bool ConvertLogIIDBFromDPG2(Selbera.Comm.Devices.DPG2.DataLoggerStruct recordStuct, ref LogIIRecordData record)
        {
            try
            {
                // Fills only identity, range and placeholder fields. Name, times, count and
                // channel data stay at their defaults.
                record.LogIIRecord.RecordID = recordStuct.DataLoggerFileInfo.Guid;
                record.LogIIRecord.SerialNumber = MachineInstanceDPG2.SerialNumber; // 序列号
                record.LogIIRecord.Model = "DPG2";
                record.LogIIRecord.RangeUp = MachineInstanceDPG2.PressureRange.UpperValue;
                record.LogIIRecord.RangeDown = MachineInstanceDPG2.PressureRange.LowerValue;
                record.LogIIRecord.RangeUnit = MachineInstanceDPG2.PressureRange.Unit.Symbol;
                record.LogIIRecord.Range = string.Format("({0}~{1}){2}", record.LogIIRecord.RangeDown, record.LogIIRecord.RangeUp, record.LogIIRecord.RangeUnit);
                record.LogIIRecord.SID = 0;
                record.LogIIRecord.MaxValue = record.LogIIRecord.AvgValue = record.LogIIRecord.MinValue = "---";
                record.LogIIRecord.IsUpload = "1";
                record.LogIIRecord.RealUnit = record.LogIIRecord.RangeUnit;
                return true;
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
                return false;
            }
        }

        /// <summary>
        /// 删除当前窗口显示的记录
        /// </summary>
        private bool DeleteRecord(object record)
        {
            // Deletes one record on the device chosen by the Tag's type and DeviceType. A DPCEX
            // record is deleted by file name, while DDT and DPC2 records are deleted by Guid. A
            // null Tag, or a type with no matching branch, returns false without a device call.
            if (record == null)
            {
                return false;
            }
            else if (record is Selbera.Comm.Devices.DPCEX.DataLoggerFileInfo)
            {
                Selbera.Comm.Devices.DPCEX.DataLoggerFileInfo recordinfo = (Selbera.Comm.Devices.DPCEX.DataLoggerFileInfo)record;
                return MachineInstanceDPCEX.DeleteFileByName(Selbera.Comm.Devices.DPCEX.DataManagerType.USER, recordinfo.UserConfig.RecordFileName); // 删除记录
            }
            else if (record is Selbera.Comm.Devices.DPC2.DataLoggerFileInfo && DeviceType == DeviceTypeEnum.DDT)
            {
                Selbera.Comm.Devices.DPC2.DataLoggerFileInfo recordinfo = (Selbera.Comm.Devices.DPC2.DataLoggerFileInfo)record;
                return MachineInstanceDDT.DeleteFileByGuid(recordinfo.JsonLoggerInfo.Guid, Selbera.Comm.Devices.DPC2.DataManagerType.USER); // 删除记录
            }
            else if (record is Selbera.Comm.Devices.DPC2.DataLoggerFileInfo && DeviceType == DeviceTypeEnum.DPC2)
            {
                Selbera.Comm.Devices.DPC2.DataLoggerFileInfo recordinfo = (Selbera.Comm.Devices.DPC2.DataLoggerFileInfo)record;
                return MachineInstanceDPC2.DeleteFileByGuid(recordinfo.JsonLoggerInfo.Guid, Selbera.Comm.Devices.DPC2.DataManagerType.USER); // 删除记录
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 清除当前窗口显示的记录
        /// </summary>
        private bool DeleteAllRecord(object record)
        {
            // The record only selects the device. Its content is not read, and the matching
            // machine deletes all user files. Null or an unmatched type returns false.
            if (record == null)
            {
                return false;
            }
            else if (record is Selbera.Comm.Devices.DPCEX.DataLoggerFileInfo)
            {
                Selbera.Comm.Devices.DPCEX.DataLoggerFileInfo recordinfo = (Selbera.Comm.Devices.DPCEX.DataLoggerFileInfo)record;
                return MachineInstanceDPCEX.DeleteAllFiles(Selbera.Comm.Devices.DPCEX.DataManagerType.USER); // 删除记录
            }
            else if (record is Selbera.Comm.Devices.DPC2.DataLoggerFileInfo && DeviceType == DeviceTypeEnum.DDT)
            {
                Selbera.Comm.Devices.DPC2.DataLoggerFileInfo recordinfo = (Selbera.Comm.Devices.DPC2.DataLoggerFileInfo)record;
                return MachineInstanceDDT.DeleteAllFiles(Selbera.Comm.Devices.DPC2.DataManagerType.USER); // 删除记录
            }
            else if (record is Selbera.Comm.Devices.DPC2.DataLoggerFileInfo && DeviceType == DeviceTypeEnum.DPC2)
            {
                Selbera.Comm.Devices.DPC2.DataLoggerFileInfo recordinfo = (Selbera.Comm.Devices.DPC2.DataLoggerFileInfo)record;
                return MachineInstanceDPC2.DeleteAllFiles(Selbera.Comm.Devices.DPC2.DataManagerType.USER); // 删除记录
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Builds a column of the requested kind with the given Name and read-only flag. The header
        /// text is looked up in LangService under the header key. Any other ColumnAndRowType
        /// returns null.
        /// </summary>
        private DataGridViewColumn GetDataGridViewColumn(ColumnAndRowType type, string name, bool isReadOnly = true, string header = "", string propertyName = "")
        {
            switch (type)
            {
                case ColumnAndRowType.TextBox:
                    DataGridViewTextBoxColumn textColumn = new DataGridViewTextBoxColumn();
                    textColumn.Name = name;
                    textColumn.HeaderText = LangService.Resources[header];
                    textColumn.ReadOnly = isReadOnly;
                    textColumn.DataPropertyName = LangService.Resources[propertyName];
                    return textColumn;
                case ColumnAndRowType.CheckBox:
                    DataGridViewCheckBoxColumn checkColumn = new DataGridViewCheckBoxColumn();
                    checkColumn.Name = name;
                    checkColumn.HeaderText = LangService.Resources[header];
                    checkColumn.ReadOnly = isReadOnly;
                    checkColumn.DataPropertyName = LangService.Resources[propertyName];
                    return checkColumn;
                case ColumnAndRowType.ComBox:
                    DataGridViewComboBoxColumn comboColumn = new DataGridViewComboBoxColumn();
                    comboColumn.Name = name;
                    comboColumn.HeaderText = LangService.Resources[header];
                    comboColumn.ReadOnly = isReadOnly;
                    comboColumn.DataPropertyName = LangService.Resources[propertyName];
                    return comboColumn;
                default:
                    return null;
            }
        }
    }
}
