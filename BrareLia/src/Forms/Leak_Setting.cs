using System;
using System.Globalization;
using System.Windows.Forms;
using BrareLia.Leak;

namespace BrareLia.Forms
{
    /// <summary>
    /// Asks for the leak test settings before a leak log starts. Empty number boxes leave the
    /// value unset (null); the target pressure is in the gauge's unit.
    /// </summary>
    public partial class Leak_Setting : Form
    {
        public LeakSetting LeakSetting { get; private set; }

        private readonly string unit;

        public Leak_Setting(string unit)
        {
            InitializeComponent();
            this.unit = unit;
            this.Text = LangService.Resources["Leak Test"];
            this.lblSetPointUnit.Text = unit;
            this.btnOK.Text = LangService.Resources["Ok"];
            this.btnCancel.Text = LangService.Resources["Cancel"];
        }

        /// <summary>
        /// Blank or whitespace text yields null and leaves valid untouched, so an empty box means
        /// "unset", not an error. The current culture is tried first, then the invariant one. Under
        /// a comma-decimal culture "1.5" fails the first parse and the second reads it as 1.5.
        /// </summary>
        private double? ReadNumber(TextBox box, ref bool valid)
        {
            double value;
            if (string.IsNullOrWhiteSpace(box.Text))
            {
                return null;
            }
            if (double.TryParse(box.Text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                || double.TryParse(box.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            this.errorProvider1.SetError(box, LangService.Resources["Valid_NumType_Error"]);
            // Only ever set to false, so one bad box keeps the form invalid even if later boxes
            // parse.
            valid = false;
            return null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Removes the error marks left by the previous attempt before revalidating.
            this.errorProvider1.Clear();
            bool valid = true;
            // All three boxes are read before valid is checked, so every bad box is marked in one
            // pass.
            double? setPoint = ReadNumber(this.txtSetPoint, ref valid);
            double? duration = ReadNumber(this.txtDuration, ref valid);
            double? allowedError = ReadNumber(this.txtAllowedError, ref valid);
            if (!valid)
            {
                return;
            }
            this.LeakSetting = new LeakSetting
            {
                TestName = this.txtTestName.Text.Trim(),
                SetPoint = setPoint,
                Unit = unit,
                DurationTimeS = duration,
                AllowedErrorPercent = allowedError,
                Note = this.txtNote.Text.Trim()
            };
            // Closes the modal dialog. LeakSetting stays null when the dialog is cancelled.
            this.DialogResult = DialogResult.OK;
        }
    }
}
