using System;
using System.Linq;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.Dpi;

namespace BrareLia.Forms
{
    /// <summary>
    /// Start-up warning when display scaling is not 100 %. Yes resets the scaling through the
    /// UAC helper and returns DialogResult.Yes, so the caller restarts. "Do not show again" is
    /// kept in the profile as [IsShowDPI] NoShowDPI=1.
    /// </summary>
    public partial class frmDPICheck : Form
    {
        private readonly DpiHelper dpiHelper;

        public frmDPICheck(DpiHelper dpiHelper)
        {
            InitializeComponent();
            this.dpiHelper = dpiHelper;
            this.Text = LangService.Resources["Info"];
            this.lblMessage.Text = string.Format("{0} ({1}%)", LangService.Resources["DpiResetPrompt"], dpiHelper.Dpi.Max());
            this.btnYes.Text = LangService.Resources["Yes"];
            this.btnNo.Text = LangService.Resources["No"];
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            dpiHelper.ResetDpiWithUAC();
            this.DialogResult = DialogResult.Yes;
        }

        private void frmDPICheck_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (chkNoShow.Checked)
            {
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "IsShowDPI", "NoShowDPI", "1");
            }
        }
    }
}
