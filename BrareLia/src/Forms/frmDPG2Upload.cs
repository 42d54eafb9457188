using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrareLia.Forms
{
    /// <summary>
    /// Logger panel of a DPG2 gauge: shows the logger state, interval, free space, record count
    /// and clock, and switches logging, sets the interval and clock and clears the logger.
    /// </summary>
    public partial class frmDPG2Upload : Form
    {
        public DPG2DataPicker DataPicker { get; set; }

        public frmDPG2Upload(DPG2DataPicker datapicker)
        {
            InitializeComponent();
            DataPicker = datapicker;
            this.Text = LangService.Resources["Upload"];
            this.btnDelete.Text = LangService.Resources["Delete_String"];
            this.btnClose.Text = LangService.Resources["Cancel"];
        }

        private void RefreshLogInformation()
        {
            // Order: state ("1" = on), interval in seconds, free space, record count.
            List<object> logStatue = DataPicker.MachineInstance.GetLoggingStatue();
            bool isOn = Convert.ToString(logStatue[0]) == "1";
            lblState.Text = isOn ? "ON" : "OFF";
            lblInterval.Text = string.Format("{0} S", logStatue[1]);
            lblCapacity.Text = Convert.ToString(logStatue[2]);
            lblDataCounts.Text = Convert.ToString(logStatue[3]);
            lblDateTime.Text = DataPicker.MachineInstance.GetRTCTime();
            rbtOn.Checked = isOn;
            rbtOff.Checked = !isOn;
        }

        private void frmDPG2Upload_Load(object sender, EventArgs e)
        {
            dtpDateTime.Value = DateTime.Now;
            RefreshLogInformation();
        }

        private void btnLogging_Click(object sender, EventArgs e)
        {
            if (DataPicker.MachineInstance.StartLogging(rbtOn.Checked))
                RefreshLogInformation();
        }

        private void btnInterval_Click(object sender, EventArgs e)
        {
            if (DataPicker.MachineInstance.SetLoggingInterval(nudInterval.Value))
                RefreshLogInformation();
        }

        private void btnDateTime_Click(object sender, EventArgs e)
        {
            // The gauge keeps date and time apart; both are parsed back in the current culture.
            string dateTime = dtpDateTime.Value.ToString();
            if (DataPicker.MachineInstance.SetRTCDate(dateTime) && DataPicker.MachineInstance.SetRTCTime(dateTime))
                RefreshLogInformation();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(LangService.Resources["Are_You_Sure_To_Delete"], LangService.Resources["Question"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                && DataPicker.MachineInstance.DeleteLoggingFile())
            {
                RefreshLogInformation();
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshLogInformation();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
