using System.Windows.Forms;
using BrareLia.Base;

namespace BrareLia.Forms
{
    /// <summary>
    /// Renames a gauge. The name is stored in the profile under [GaugeName] by serial number,
    /// where getMeterName reads it back.
    /// </summary>
    public class frmLinkLabelNameEidtor : frmRecordNameEditor
    {
        private readonly string serialNumber;

        public string meterName
        {
            get { return RecordName; }
        }

        public frmLinkLabelNameEidtor(string sn, string name) : base(name, false)
        {
            this.serialNumber = sn;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeName", serialNumber, meterName);
            }
            base.OnFormClosed(e);
        }
    }
}
