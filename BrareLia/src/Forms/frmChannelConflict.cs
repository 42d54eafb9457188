using System;
using System.Windows.Forms;
using BrareLia.DataAccess;

namespace BrareLia.Forms
{
    /// <summary>
    /// Shown by the wireless scan when another network uses the receiver's channel. OK stores the
    /// chosen channel as WirelessChannel; the scan sets it on the receiver on its next pass.
    /// </summary>
    public partial class frmChannelConflict : Form
    {
        public frmChannelConflict()
        {
            InitializeComponent();
            this.Text = LangService.Resources["Info"];
            this.btnOK.Text = LangService.Resources["Ok"];
            this.btnCancel.Text = LangService.Resources["Cancel"];
            int channel;
            if (!int.TryParse(SystemSet.Instance["WirelessChannel"], out channel) || channel < 1 || channel > 16)
            {
                channel = 1;
            }
            this.nudChannel.Value = channel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            SystemSet.Instance["WirelessChannel"] = this.nudChannel.Value.ToString();
            SystemSet.Instance.Save();
            this.DialogResult = DialogResult.OK;
        }
    }
}
