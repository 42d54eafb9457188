using System;
using System.Linq;
using System.Windows.Forms;
using BrareLia.Dpi;

namespace BrareLia.Forms
{
    /// <summary>
    /// Tool box of the Help tab: shows the display scaling and resets it to 100 %, after which the
    /// main form restarts the program.
    /// </summary>
    public partial class frmToolBox : Form
    {
        private readonly DpiHelper dpiHelper;
        private readonly MainForm mainForm;

        public frmToolBox(DpiHelper dpiHelper, MainForm mainForm)
        {
            InitializeComponent();
            this.dpiHelper = dpiHelper;
            this.mainForm = mainForm;
            int dpi = dpiHelper.Dpi.Count > 0 ? dpiHelper.Dpi.Max() : 100;
            this.lblDpi.Text = string.Format("DPI: {0}%", dpi);
            this.btnResetDpi.Enabled = dpi != 100;
        }

        private void btnResetDpi_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(LangService.Resources["DpiResetPrompt"], LangService.Resources["Question"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            dpiHelper.ResetDpi();
            this.Close();
            mainForm.Reboot();
        }
    }
}
