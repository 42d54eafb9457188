using System;
using System.Windows.Forms;

namespace BrareLia.Forms
{
    /// <summary>
    /// Asks for the name of a record before logging or uploading. A new record is offered the
    /// given prefix followed by the current time; an existing name is shown unchanged.
    /// </summary>
    public partial class frmRecordNameEditor : Form
    {
        public string RecordName { get; private set; } = string.Empty;

        public frmRecordNameEditor()
        {
            InitializeComponent();
            this.Text = LangService.Resources["Name"];
            this.btnOK.Text = LangService.Resources["Ok"];
            this.btnCancel.Text = LangService.Resources["Cancel"];
        }

        public frmRecordNameEditor(string name, bool isNew) : this()
        {
            this.txtName.Text = isNew ? string.Format("{0}_{1:yyyyMMddHHmmss}", name, DateTime.Now) : name;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = this.txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                this.errorProvider1.SetError(this.txtName, LangService.Resources["Valid_NoEmpty"]);
                return;
            }
            this.RecordName = name;
            this.DialogResult = DialogResult.OK;
        }
    }
}
