/*
 * Shows detected USB devices in a grid and drives their driver installs. Each row keeps its
 * DeviceInfo in the row's Tag, and every handler reads devices back from there. After the form
 * loads, a worker thread waits about a second and then runs an automatic install pass on the UI
 * thread. In that pass, rows whose device has status OnlineAndUninstallDriver are marked, and the
 * ones with a common driver get AutoInstallDriver and show the result. The Redetect button re-runs
 * detection and the same pass, and the Manual button runs a manual install for the selected
 * device.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace Selbera.Drivers.DriverInstaller.Forms
{
    public partial class frmSetupDrivers : Form
    {
        /// <summary>
        /// Device of the last clicked row, or of the first row after a refresh; it keeps its
        /// earlier value when an empty list is shown.
        /// </summary>
        public DeviceInfo SelectedItem = null;
        /// <summary>
        /// Passed to device detection; it stays Unknown when the form is built with the
        /// parameterless constructor.
        /// </summary>
        TelveriaSoftwareName SoftwareName = TelveriaSoftwareName.Unknown;
        public frmSetupDrivers()
        {
            InitializeComponent();
            chkListAllDevices.Checked = false;
            List<DeviceInfo> list = USBDriverInstaller.GetDetectedDeviceDrivers(SoftwareName, chkListAllDevices.Checked);
            RefreshData(list);
            if (list.Count != 0)
            {
                SelectedItem = (DeviceInfo)dgvDeviceList.Rows[0].Tag;
            }
            else
            {
                btnManual.Enabled = false;
            }
        }
        /// <summary>
        /// Shows a list that was detected elsewhere; a null list leaves the grid empty.
        /// </summary>
        public frmSetupDrivers(List<DeviceInfo> deviceList, TelveriaSoftwareName softName)
        {
            InitializeComponent();
            SoftwareName = softName;
            RefreshData(deviceList);
        }
        private void dgvDeviceList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks have RowIndex -1, so they keep the current selection.
            if (e.RowIndex >= 0)
            {
                SelectedItem = (DeviceInfo)dgvDeviceList.Rows[e.RowIndex].Tag;
            }
            btnManual.Enabled = (SelectedItem != null);
        }

        private void btnRedetect_Click(object sender, EventArgs e)
        {
            // The checkbox decides what detection lists, and the refresh moves the selection back
            // to the first row.
            List<DeviceInfo> list = USBDriverInstaller.GetDetectedDeviceDrivers(SoftwareName, chkListAllDevices.Checked);
            RefreshData(list);
            for (int i = 0; i < dgvDeviceList.Rows.Count; i++)
            {
                DeviceInfo device = dgvDeviceList.Rows[i].Tag as DeviceInfo;
                // Rows with any other status keep the state text and image that RefreshData gave
                // them.
                if (device.Status == USBDeviceStatus.OnlineAndUninstallDriver)
                {
                    USBDriverInstaller installer = new USBDriverInstaller(device.DeviceName, device.Vid, device.Pid);
                    dgvDeviceList.Rows[i].Cells["Image"].Value = Properties.Resources.SelectionCurrent;
                    if (device.IsHasCommonDriver)
                    {
                        dgvDeviceList.Rows[i].Cells["ColDriverState"].Value = Properties.Resources.Installing;
                        bool installed = installer.AutoInstallDriver();
                        dgvDeviceList.Rows[i].Cells["Image"].Value = installed ? Properties.Resources.SelectionAll1 : Properties.Resources.SelectionError;
                        dgvDeviceList.Rows[i].Cells["ColDriverState"].Value = installed ? Properties.Resources.FinishInstaling : Properties.Resources.FaildInstaling;
                    }
                }
            }
        }

        /// <summary>
        /// The install pass is started from a separate thread so the form can appear before the
        /// pass begins.
        /// </summary>
        private void frmSetupDrivers_Load(object sender, EventArgs e)
        {
            Thread thRun = new Thread(Delay);
            thRun.Start();
        }

        private void dgvDeviceList_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dgvDeviceList_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void btnManual_Click(object sender, EventArgs e)
        {
            if (SelectedItem != null)
            {
                // Manual install is offered only for vendor 11801 with a nonzero product, or for
                // vendor 1155 with product 22336; any other selection does nothing.
                if ((SelectedItem.Vid == 11801 && SelectedItem.Pid > 0) ||
                    (SelectedItem.Vid == 1155 && SelectedItem.Pid == 22336))
                {
                    USBDriverInstaller installer = new USBDriverInstaller(SelectedItem.DeviceName, SelectedItem.Vid, SelectedItem.Pid);
                    installer.ManualInstallDriver();
                }
            }
        }
        private void RefreshData(List<DeviceInfo> deviceList)
        {
            this.dgvDeviceList.Rows.Clear();
            if (deviceList == null)
                return;
            foreach (DeviceInfo device in deviceList)
            {
                // Each ID is written as four lowercase hex digits, so Vid 255 and Pid 16 give
                // "VID_00ff&PID_0010".
                string hardwareId = "VID_" + device.Vid.ToString("x4") + "&PID_" + device.Pid.ToString("x4");
                // Rows.Add returns the new row's index, and values are given for the first five
                // columns only.
                int index = dgvDeviceList.Rows.Add(new object[] {
                        device.DisplayName,
                        hardwareId,
                        device.GetDeviceStatusString(),
                        Properties.Resources.ManualInstallDriver,
                        Properties.Resources.AutoInstallDriver
                    });
                if (device.Status == USBDeviceStatus.OnlineAndInstalledDriver)
                {
                    dgvDeviceList.Rows[index].Cells["Image"].Value = Properties.Resources.empty;
                }
                // The other handlers cast Tag back to DeviceInfo, so every row needs it.
                dgvDeviceList.Rows[index].Tag = device;
            }
            if (deviceList.Count != 0)
            {
                SelectedItem = (DeviceInfo)dgvDeviceList.Rows[0].Tag;
            }
            btnManual.Enabled = (SelectedItem != null);
        }

        /// <summary>
        /// Runs on a worker thread: it polls the clock until more than one second has passed, then
        /// starts DoRun on another thread and returns.
        /// </summary>
        public void Delay()
        {
            bool delay = false;
            DateTime dt = DateTime.Now;
            while (!delay)
            {
                if ((DateTime.Now - dt).TotalSeconds > 1)
                {
                    Thread runThread = new Thread(DoRun);
                    runThread.Start();
                    delay = true;
                }
            }
        }

        public void DoRun()
        {
            // Invoke needs a live window handle, so a closed or unshown form skips the pass.
            if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
                return;
            try
            {
            // Invoke runs the whole pass on the UI thread and waits, so the grid is only touched
            // from the thread that owns it.
            this.Invoke((MethodInvoker)delegate
                {
                    for (int i = 0; i < dgvDeviceList.Rows.Count; i++)
                    {
                        DeviceInfo device = dgvDeviceList.Rows[i].Tag as DeviceInfo;
                        // The status is matched by its enum name, which selects the same rows as
                        // the Redetect handler.
                        if (device.Status.ToString().Equals("OnlineAndUninstallDriver"))
                        {
                            USBDriverInstaller installer = new USBDriverInstaller(device.DeviceName, device.Vid, device.Pid);
                            dgvDeviceList.Rows[i].Cells["Image"].Value = Properties.Resources.SelectionCurrent;
                            if (device.IsHasCommonDriver)
                            {
                                dgvDeviceList.Rows[i].Cells["ColDriverState"].Value = Properties.Resources.Installing;
                                bool installed = installer.AutoInstallDriver();
                                dgvDeviceList.Rows[i].Cells["Image"].Value = installed ? Properties.Resources.SelectionAll1 : Properties.Resources.SelectionError;
                                dgvDeviceList.Rows[i].Cells["ColDriverState"].Value = installed ? Properties.Resources.FinishInstaling : Properties.Resources.FaildInstaling;
                            }
                        }
                    }
                }
            );
            }
            catch (InvalidOperationException)
            {
                // The form was closed before the pass could run on the UI thread.
                if (!this.IsDisposed && !this.Disposing)
                    throw;
            }
        }
    }
}
