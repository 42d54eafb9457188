/*
 * Dialog that creates or edits one engineering pressure unit: a name, a reference unit of kPa or
 * psi, and a coefficient linking the two. The caller passes the unit, or null for a new one, shows
 * the dialog modally and on OK reads PressureUnit back. btnOK checks the inputs in a fixed order
 * and stops at the first failure with an ErrorProvider message. It then saves through
 * EngineeringUnitDAO.Update, and only a successful save sets DialogResult.OK. A note label repeats
 * the conversion formula whenever the name, factor or reference unit changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;

namespace BrareLia.Forms
{
    /// <summary>
    /// 工程单位编辑器
    /// </summary>
    public class frmUnitEditor : Form
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox txtName;
        private RadioButton rbtnPSI;
        private RadioButton rbtnKPA;
        private TextBox txtConversionFactor;
        private GroupBox groupBox1;
        private Button btnOK;
        private Label lblNote;
        private Button btnCancel;
        private ErrorProvider errorProvider1;
        private IContainer components = null;

        /// <summary>
        /// Holds the unit passed in, or the one created here once a new unit is saved; null means
        /// create mode.
        /// </summary>
        public LogIIPressureUnit PressureUnit { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public frmUnitEditor()
        {
            InitializeComponent();
            txtName.Focus();
            // Select makes the name box the active control once the form appears.
            txtName.Select();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="unit">工程单位</param>
        public frmUnitEditor(LogIIPressureUnit unit) :
            this()
        {
            this.rbtnKPA.Checked = true;
            this.PressureUnit = unit;
            if(unit != null)
            {
                // The name is the key used by IsExist and Delete, so it cannot be changed on an
                // existing unit.
                this.txtName.Enabled = false;
                this.txtName.Text = this.PressureUnit.Name;
                // The comparison ignores case, so any reference unit other than "kpa" leaves PSI
                // selected.
                this.rbtnKPA.Checked = unit.ReferenceUnit.ToLower().Equals("kpa");
                this.txtConversionFactor.Text = unit.Coefficient.ToString();
            }
            else
            {
                this.txtName.Text = "Unknown";
                this.txtConversionFactor.Text = "1";
            }

            // Unchecking a radio button in code does not check its partner, so PSI is set here to
            // keep exactly one button selected.
            this.rbtnPSI.Checked = !this.rbtnKPA.Checked;
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发事件</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog, and the caller then skips its update.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 确认按钮
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发事件</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            errorProvider1.Clear();

            // The trimmed text is written back, so the saved name and the checks below see the
            // same value.
            txtName.Text = txtName.Text.Trim();
            if (txtName.Text.Length == 0)
            {
                errorProvider1.SetError(txtName, LangService.Resources["Valid_NoEmpty"]);
                return;
            }

            decimal cf = 0.1M;
            if (!Decimal.TryParse(txtConversionFactor.Text.Trim(), out cf))
            {
                errorProvider1.SetError(txtConversionFactor, LangService.Resources["Valid_NumType_Error"]);
                return;
            }
            else if (cf <= Decimal.Zero)
            {
                errorProvider1.SetError(txtConversionFactor, LangService.Resources["Valid_ConversionFactor_Zero"]);
                return;
            }

            #region 判断转换系数是否溢出

            // The upper limit for the factor is one MPa expressed in the chosen reference unit. It
            // may be scaled by ConversionFactorMultiplying from the GaugeProfile section of the
            // profile INI; a missing, non-numeric or non-positive entry leaves the limit unscaled.
            // For example, if the conversion yields 1000 and the INI holds 2, the limit is 2000,
            // so a factor of 2000 passes and 2001 is rejected.
            decimal conversionFactor = 0;
            if (rbtnKPA.Checked)
            {
                conversionFactor = PressureConversion.TransferUnit(1m, "MPa", "kPa");
            }
            else if (rbtnPSI.Checked)
            {
                conversionFactor = PressureConversion.TransferUnit(1m, "MPa", "psi");
            }
            string unitConfigFilePath = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeProfile", "ConversionFactorMultiplying");
            decimal unitConfigFilePathValue = 0.1M;
            if (Decimal.TryParse(unitConfigFilePath, out unitConfigFilePathValue)
                && unitConfigFilePathValue > Decimal.Zero )
            {
                conversionFactor *= unitConfigFilePathValue;
            }

            if (cf > conversionFactor)
            {
                errorProvider1.SetError(txtConversionFactor, LangService.Resources["Valid_ConversionFactor_OverSize"]);
                return;
            }

            #endregion

            // Only new units are checked for a duplicate stored name and, in lower case, for a
            // clash with a built-in unit name.
            if (this.PressureUnit == null)//新建
            {
                if (EngineeringUnitDAO.Instance.IsExist(txtName.Text.Trim()))
                {
                    errorProvider1.SetError(txtName, LangService.Resources["Valid_RepeatedName_Error"]);
                    return;
                }

                if (PressureConversion.IsContainsUnit(txtName.Text.Trim().ToLower()))
                {
                    errorProvider1.SetError(txtName, LangService.Resources["Valid_SystemUnit_Error"]);
                    return;
                }

                this.PressureUnit = new LogIIPressureUnit();
            }
            this.PressureUnit.Name = txtName.Text.Trim();
            this.PressureUnit.ReferenceUnit = rbtnKPA.Checked ? "kPa" : "psi";
            // The same text already passed TryParse above, so this parse succeeds.
            this.PressureUnit.Coefficient = decimal.Parse(txtConversionFactor.Text.Trim());
            // Update serves both new and edited units. On failure the dialog stays open with the
            // entered values.
            if (EngineeringUnitDAO.Instance.Update(this.PressureUnit))
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(LangService.Resources["SaveFailed"], LangService.Resources["Info"],
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 文本框内容更改事件
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发事件</param>
        private void Textbox_TextChanged(object sender, EventArgs e)
        {
            ShowNote();
        }

        /// <summary>
        /// 选中按钮改变事件
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发事件</param>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ShowNote();
        }

        /// <summary>
        /// 显示转换单位计算公式
        /// </summary>
        private void ShowNote()
        {
            // Builds the note from localized labels, the current name, the selected reference unit
            // and the raw factor text, without validating it. It runs on every keystroke and on
            // each radio change.
            this.lblNote.Text = string.Format("{0}: {1}({2})={3}({4}) * {5}",
                    LangService.Resources["Note"], LangService.Resources["PressureValue"], this.txtName.Text,
                    LangService.Resources["PressureValue"],
                    rbtnPSI.Checked ? "psi" : "kPa",
                    this.txtConversionFactor.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// errorProvider1 is created inside the components container, so Dispose releases it. Both
        /// text boxes and both radio buttons share the handlers that refresh the note.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmUnitEditor));
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.txtName = new TextBox();
            this.rbtnPSI = new RadioButton();
            this.rbtnKPA = new RadioButton();
            this.txtConversionFactor = new TextBox();
            this.groupBox1 = new GroupBox();
            this.btnOK = new Button();
            this.lblNote = new Label();
            this.btnCancel = new Button();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new EventHandler(this.Textbox_TextChanged);
            // 
            // rbtnPSI
            // 
            resources.ApplyResources(this.rbtnPSI, "rbtnPSI");
            this.rbtnPSI.Name = "rbtnPSI";
            this.rbtnPSI.UseVisualStyleBackColor = true;
            this.rbtnPSI.CheckedChanged += new EventHandler(this.RadioButton_CheckedChanged);
            // 
            // rbtnKPA
            // 
            resources.ApplyResources(this.rbtnKPA, "rbtnKPA");
            this.rbtnKPA.Checked = true;
            this.rbtnKPA.Name = "rbtnKPA";
            this.rbtnKPA.TabStop = true;
            this.rbtnKPA.UseVisualStyleBackColor = true;
            this.rbtnKPA.CheckedChanged += new EventHandler(this.RadioButton_CheckedChanged);
            // 
            // txtConversionFactor
            // 
            resources.ApplyResources(this.txtConversionFactor, "txtConversionFactor");
            this.txtConversionFactor.Name = "txtConversionFactor";
            this.txtConversionFactor.TextChanged += new EventHandler(this.Textbox_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.rbtnKPA);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.rbtnPSI);
            this.groupBox1.Controls.Add(this.txtConversionFactor);
            this.groupBox1.Controls.Add(this.txtName);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // lblNote
            // 
            resources.ApplyResources(this.lblNote, "lblNote");
            this.lblNote.Name = "lblNote";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // frmUnitEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(223, 233, 245);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUnitEditor";
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
