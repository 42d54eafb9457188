using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.IOComm;
using BrareLia.Model;
using Selbera.Json;

namespace BrareLia.Forms
{
    /// <summary>
    /// Lists the control curves an ATC temperature controller has logged and saves the chosen
    /// ones (data file and, when present, its image as PNG) into a folder. The RTC and UTC forms
    /// derive from it and only swap the device calls.
    /// </summary>
    public partial class frm875Upload : Form
    {
        public Gauge MeterInfo { get; set; }

        public frm875Upload(Gauge meterInfo)
        {
            InitializeComponent();
            this.MeterInfo = meterInfo;
            this.Text = LangService.Resources["Upload"];
            this.tsbRefresh.Text = LangService.Resources["Re_Detect"];
            this.tsbUpload.Text = LangService.Resources["Upload"];
            this.tsbCancel.Text = LangService.Resources["Cancel"];
            this.ColName.HeaderText = LangService.Resources["Name"];
        }

        /// <summary>
        /// The base versions require MachineInstance to be an ATCMachine. Derived forms override
        /// all three methods together.
        /// </summary>
        protected virtual List<TemControlDataLoggingInfo> GetItems(out bool isOK)
        {
            return T01DataLoggingCore.GetItemInfoList((MeterInfo.MachineInstance as ATCMachine).atc, out isOK);
        }

        protected virtual bool SaveData(TemControlDataLoggingInfo item, string fileName)
        {
            return T01DataLoggingCore.FindAndSaveData((MeterInfo.MachineInstance as ATCMachine).atc, item, fileName);
        }

        protected virtual bool SaveImage(TemControlDataLoggingInfo item, string fileName)
        {
            return T01DataLoggingCore.FindAndSaveImage((MeterInfo.MachineInstance as ATCMachine).atc, item, fileName);
        }

        private static string FileNameOf(string devicePath)
        {
            // Backslashes are turned into '/' so either separator strips the device folder, e.g.
            // "LOG\\A\\curve01.dat" gives "curve01.dat". A null path gives an empty name.
            return Path.GetFileName((devicePath ?? string.Empty).Replace('\\', '/'));
        }

        private void RefreshList()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Clearing first keeps a refresh from appending a second copy of the list.
                DGVDataInfo.Rows.Clear();
                bool isOK;
                List<TemControlDataLoggingInfo> items = GetItems(out isOK);
                foreach (TemControlDataLoggingInfo item in items)
                {
                    // The ID column is the 1-based row position, not a device identifier. The row
                    // Tag keeps the item that tsbUpload_Click later reads back.
                    int index = DGVDataInfo.Rows.Add(DGVDataInfo.Rows.Count + 1, FileNameOf(item.DataFilePath));
                    DGVDataInfo.Rows[index].Tag = item;
                }
                // The count and rows are shown even when isOK is false, so a partial list stays
                // visible under the error message.
                tsslCount.Text = string.Format("{0} {1}", LangService.Resources["TotalFind"], items.Count);
                if (!isOK)
                {
                    MessageBox.Show(LangService.Resources["GetRecordError"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. The finally block still restores the cursor.
                LogWrapper.Exception(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void frm875Upload_Load(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void tsbUpload_Click(object sender, EventArgs e)
        {
            if (DGVDataInfo.SelectedRows.Count == 0)
            {
                MessageBox.Show(LangService.Resources["SelectSuitableRecord"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A saved default directory wins. An empty setting falls back to the program's My
            // Documents folder.
            string directory = SystemSet.Instance["DefaultDirectory"];
            if (string.IsNullOrEmpty(directory))
            {
                directory = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
            }
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = directory;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                directory = dialog.SelectedPath;
            }
            int successCount = 0;
            int failCount = 0;
            Cursor = Cursors.WaitCursor;
            foreach (DataGridViewRow row in DGVDataInfo.SelectedRows)
            {
                TemControlDataLoggingInfo item = (TemControlDataLoggingInfo)row.Tag;
                // Files are named "SN_devicefile"; the image keeps that name with a .png extension.
                string fileName = Path.Combine(directory, MeterInfo.SN + "_" + FileNameOf(item.DataFilePath));
                bool saved = SaveData(item, fileName);
                // The image is only attempted after the data file saved. A failed image counts the
                // whole row as failed even though its data file was written.
                if (saved && !string.IsNullOrEmpty(item.DataImagePath))
                {
                    saved = SaveImage(item, Path.ChangeExtension(fileName, ".png"));
                }
                if (saved)
                    successCount++;
                else
                    failCount++;
            }
            Cursor = Cursors.Default;
            // The headline reads success only when failCount is 0, e.g. 3 saved and 1 failed shows
            // the failure text.
            MessageBox.Show(string.Format("{0} {1}: {2}  {3}: {4}", failCount == 0 ? LangService.Resources["Upload_Success"] : LangService.Resources["Upload_Failed"],
                LangService.Resources["SuccessNum"], successCount, LangService.Resources["FailureNum"], failCount),
                LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void tsbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
