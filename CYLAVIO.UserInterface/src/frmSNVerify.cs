/*
 * Shows a dialog where the user types or pastes a 25-character product key, and allows Continue
 * only once that key verifies. txtSN_KeyPress filters each keystroke, and UcVerifyTextBox filters
 * pastes. The KeyPress, KeyDown and Pasting handlers set the backspace, del and parse flags, which
 * txtSN_TextChanged reads to place the caret after it rebuilds the dashed layout. With 25 key
 * characters present, TextChanged calls VerifyCDKey, stores the result in ErrorCode, shows a
 * message and an icon, and enables Continue only on Success.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CYLAVIO.UserInterface.Properties;
using System.Resources;
using System.Threading;

namespace CYLAVIO.UserInterface
{
    public class frmSNVerify : Form
    {
        /// <summary>
        /// Holds the result of the last check; it is reset to Invalid9999 on every edit and set
        /// only once a 25-character key is checked.
        /// </summary>
        public ErrorCode ErrorCode { get { return errCode; } }
        private bool backspace = false;
        private bool del = false;
        /// <summary>
        /// A paste sets parse so that TextChanged leaves the caret where the paste put it.
        /// </summary>
        private bool parse = false;
        private ErrorCode errCode = ErrorCode.Invalid9999;

        public frmSNVerify()
        {
            InitializeComponent();

            txtSN.Focus();
            btnContinue.Enabled = false;
            btnCancel.Enabled = true;
            lblInfo.Text = "";
            picErrorInfo.Visible = false;

            txtSN.Pasting += new UcVerifyTextBox.OnPasting(txtSN_Pasting);
            txtSN.FindInvalidChar += new UcVerifyTextBox.OnFindInvalidChar(txtSN_FindInvalidChar);

            // Labels are replaced with Chinese text at run time; all other text comes from the
            // form resources.
            if (CDKeyVerifierV1.ChineseLanguage)
            {
                this.Text = "软件激活";
                label1.Text = "请输入您的产品序列号";
                this.label6.Text = "如何找到您的产品密钥？";
                this.label7.Text = "您的产品密钥为25个字符，通常可在产品包装中找到。如果找不到产品密钥，请与软件供应商联系。";
                btnContinue.Text = "激活";
                btnCancel.Text = "试用";
            }
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(CDKeyVerifierV1.ChineseLanguage ? "是否退出产品激活?" : "Do you want to quit product activation ?", 
                CDKeyVerifierV1.ChineseLanguage ? "提示" : "Info", 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            DialogResult = DialogResult.Cancel;
        }

        private void frmSNVerify_Load(object sender, EventArgs e)
        {
        }

        private void txtSN_KeyPress(object sender, KeyPressEventArgs e)
        {
            backspace = false;
            parse = false;

            if (txtSN.IsInvalidChar(e.KeyChar))
            {
                // The tip is not shown when the box is already at MaxLength, but the key is
                // rejected either way.
                if (txtSN.Text.Length != txtSN.MaxLength)
                {
                    ShowInvalidCharTip(e.KeyChar);
                }

                e.Handled = true;
            }
            else
            {
                toolTip1.RemoveAll();

                // Lower-case a to z are shifted down by 32 to upper case; '{' is the character
                // after 'z'.
                if ((e.KeyChar >= 'a') && (e.KeyChar < '{'))
                {
                    e.KeyChar = Convert.ToChar(e.KeyChar - 32);
                }

                if (e.KeyChar == (Char)8)
                {
                    backspace = true;
                }
            }
        }

        private void txtSN_KeyDown(object sender, KeyEventArgs e)
        {
            del = false;
            // Key code 46 is Delete, which KeyPress does not report, so it is caught here.
            if ((int)e.KeyValue == 46) del = true;
        }

        private void txtSN_TextChanged(object sender, EventArgs e)
        {
            // The handler is detached while Text is rewritten so the assignments below do not
            // re-enter it.
            txtSN.TextChanged -= new EventHandler(txtSN_TextChanged);

            int index = txtSN.SelectionStart;
            txtSN.Text = txtSN.Text.Trim().Replace("-", "");
            // Dashes go in at 5, 11, 17 and 23 of the growing string, each only once a character
            // follows it, so 25 characters become five groups of five (29 characters).
            int[] arrChar = new[] { 5, 11, 17, 23 };
            for (int i = 0; i < arrChar.Length; i++)
            {
                if (txtSN.Text.Length >= arrChar[i] + 1)
                {
                    txtSN.Text = txtSN.Text.Insert(arrChar[i], "-");
                }
            }

            if (!parse)
            {
                if (backspace || del)
                {
                    txtSN.Select(index, 0);
                }
                else
                {
                    // When the reformat places a dash just before the caret, the caret steps past
                    // it.
                    if ((index > 5) && (txtSN.Text[index - 1] == '-')) index++;
                    txtSN.Select(index, 0);
                }
            }

            parse = false;

            txtSN.TextChanged += new EventHandler(txtSN_TextChanged);

            errCode = ErrorCode.Invalid9999;
            lblInfo.Text = "";
            picErrorInfo.Visible = false;
            btnCancel.Enabled = true;

            string secretKey = txtSN.Text.Replace("-", "");
            secretKey = secretKey.ToUpper();
            // Checks run only on a complete key; anything shorter disables Continue and clears the
            // icon.
            if (secretKey.Length != 25)
            {
                btnContinue.Enabled = false;
                picVerify.Image = null;
                return;
            }

            //Start run thread
            Thread t = new Thread(new ThreadStart(ShowRunningImage));
            // A second thread shows the running picture while VerifyCDKey runs on the UI thread;
            // that thread is aborted once the result is back.
            t.Start();

            errCode = CDKeyVerifierV1.VerifyCDKey(secretKey);

            //Stop thread
            t.Abort();

            ShowErrorInfo(errCode);

            // Any message means failure, so the character tooltip is cleared and the info icon is
            // shown.
            if (lblInfo.Text.Length > 0)
            {
                toolTip1.RemoveAll();
                picErrorInfo.Visible = true;
            }

            btnContinue.Enabled = (errCode == ErrorCode.Success);
            // Cancel is disabled once the key verifies, because the form has no control box and
            // Continue is then the only way out.
            btnCancel.Enabled = !btnContinue.Enabled;
            picVerify.Image = (errCode == ErrorCode.Success ? Resources.apply : Resources.delete);
        }

        private void txtSN_Pasting()
        {
            del = false;
            backspace = false;
            parse = true;
        }

        private void txtSN_FindInvalidChar(char c)
        {
            ShowInvalidCharTip(c);
        }

        private void ShowErrorInfo(ErrorCode errCode)
        {
            // 1008 and 1010 are tested first; 1009 falls to the generic message, and Fail and
            // Success leave lblInfo empty.
            if ((errCode == ErrorCode.Invalid1008) || (errCode == ErrorCode.Invalid1010))
            {
                lblInfo.Text = CDKeyVerifierV1.ChineseLanguage ? "这个试用密钥已过期！" : "This trial S/N is expired.";
            }
            else if (errCode == ErrorCode.Invalid1007)
            {
                lblInfo.Text = CDKeyVerifierV1.ChineseLanguage ? "密钥与软件不匹配！" : "The secret key is not match with software.";
            }
            else if ((errCode >= ErrorCode.Invalid1000) && errCode <= ErrorCode.Invalid1002)
            {
                lblInfo.Text = CDKeyVerifierV1.ChineseLanguage ? "密钥的长度不正确！" : "The length of secret key is not correct.";
            }
            else if ((errCode >= ErrorCode.Invalid1003) && errCode <= ErrorCode.Invalid1006)
            {
                lblInfo.Text = CDKeyVerifierV1.ChineseLanguage ? "密钥不正确，请输入产品包装上的密钥." : "The secret key is incorrect, please input the one which is on the package.";
            }
            else if (errCode > 0)
            {
                lblInfo.Text = CDKeyVerifierV1.ChineseLanguage ? "密钥不正确，请输入产品包装上的密钥!" : "The secret key is incorrect, please input the one which is on the package!";
            }
        }

        private void ShowRunningImage()
        {
            try
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    picRunning.Visible = true;
                }));

                // The loop ends only when the thread is aborted, after which finally hides the
                // picture.
                while (true)
                {
                    Thread.Sleep(1);
                    Application.DoEvents();
                }  
            }
            finally
            {
                picRunning.Visible = false;
            }
        }

        private void ShowInvalidCharTip(char c)
        {
            // Control characters get no tip; a space is named in words because it would be
            // invisible inside quotes.
            if (c < (Char)32) return;

            string tip = CDKeyVerifierV1.ChineseLanguage ? "非法字符:" : "Invalid Char : ";

            if (c == (Char)32)
            {
                tip += CDKeyVerifierV1.ChineseLanguage ? "'空格'" : "'Space'";
            }
            else
            {
                tip += "'" + c.ToString().ToUpper() + "'";
            }
            this.toolTip1.Show(tip, this.txtSN, 0, txtSN.Height + 5);
        }

        private void ShowInvalidSNTip(string tip)
        {
            this.toolTip1.Show(tip, this.txtSN, 0, txtSN.Height + 5); 
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies their layout and text from the form resources; the txtSN
        /// event wiring done here is what the handlers above rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSNVerify));
            this.label1 = new System.Windows.Forms.Label();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtSN = new UcVerifyTextBox();
            this.picRunning = new System.Windows.Forms.PictureBox();
            this.picErrorInfo = new System.Windows.Forms.PictureBox();
            this.picVerify = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRunning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrorInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVerify)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // btnContinue
            // 
            resources.ApplyResources(this.btnContinue, "btnContinue");
            this.btnContinue.Name = "btnContinue";
            this.toolTip1.SetToolTip(this.btnContinue, resources.GetString("btnContinue.ToolTip"));
            this.btnContinue.UseVisualStyleBackColor = true;
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.ForeColor = System.Drawing.Color.Black;
            this.lblInfo.Name = "lblInfo";
            this.toolTip1.SetToolTip(this.lblInfo, resources.GetString("lblInfo.ToolTip"));
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.toolTip1.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.toolTip1.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // txtSN
            // 
            resources.ApplyResources(this.txtSN, "txtSN");
            this.txtSN.BackColor = System.Drawing.SystemColors.Info;
            this.txtSN.Name = "txtSN";
            this.toolTip1.SetToolTip(this.txtSN, resources.GetString("txtSN.ToolTip"));
            this.txtSN.TextChanged += new System.EventHandler(this.txtSN_TextChanged);
            this.txtSN.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSN_KeyDown);
            this.txtSN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSN_KeyPress);
            // 
            // picRunning
            // 
            resources.ApplyResources(this.picRunning, "picRunning");
            this.picRunning.Image = Resources.running;
            this.picRunning.Name = "picRunning";
            this.picRunning.TabStop = false;
            this.toolTip1.SetToolTip(this.picRunning, resources.GetString("picRunning.ToolTip"));
            // 
            // picErrorInfo
            // 
            resources.ApplyResources(this.picErrorInfo, "picErrorInfo");
            this.picErrorInfo.Image = Resources.info2;
            this.picErrorInfo.Name = "picErrorInfo";
            this.picErrorInfo.TabStop = false;
            this.toolTip1.SetToolTip(this.picErrorInfo, resources.GetString("picErrorInfo.ToolTip"));
            // 
            // picVerify
            // 
            resources.ApplyResources(this.picVerify, "picVerify");
            this.picVerify.Name = "picVerify";
            this.picVerify.TabStop = false;
            this.toolTip1.SetToolTip(this.picVerify, resources.GetString("picVerify.ToolTip"));
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Resources.lock1;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // frmSNVerify
            // 
            this.AcceptButton = this.btnContinue;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.picRunning);
            this.Controls.Add(this.txtSN);
            this.Controls.Add(this.picErrorInfo);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.picVerify);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSNVerify";
            this.ShowInTaskbar = false;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmSNVerify_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRunning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrorInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVerify)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnContinue;
        private System.Windows.Forms.PictureBox picVerify;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox picErrorInfo;
        private System.Windows.Forms.ToolTip toolTip1;
        private UcVerifyTextBox txtSN;
        private System.Windows.Forms.PictureBox picRunning;
    }
}
