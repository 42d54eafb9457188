namespace BrareLia.Forms
{
    partial class Leak_Setting
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTestName = new System.Windows.Forms.Label();
            this.txtTestName = new System.Windows.Forms.TextBox();
            this.lblSetPoint = new System.Windows.Forms.Label();
            this.txtSetPoint = new System.Windows.Forms.TextBox();
            this.lblDuration = new System.Windows.Forms.Label();
            this.txtDuration = new System.Windows.Forms.TextBox();
            this.lblAllowedError = new System.Windows.Forms.Label();
            this.txtAllowedError = new System.Windows.Forms.TextBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.lblSetPointUnit = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTestName
            // 
            this.lblTestName.AutoSize = true;
            this.lblTestName.Location = new System.Drawing.Point(12, 18);
            this.lblTestName.Name = "lblTestName";
            this.lblTestName.Text = "Test name";
            // 
            // txtTestName
            // 
            this.txtTestName.Location = new System.Drawing.Point(130, 15);
            this.txtTestName.Name = "txtTestName";
            this.txtTestName.Size = new System.Drawing.Size(160, 21);
            this.txtTestName.TabIndex = 0;
            // 
            // lblSetPoint
            // 
            this.lblSetPoint.AutoSize = true;
            this.lblSetPoint.Location = new System.Drawing.Point(12, 48);
            this.lblSetPoint.Name = "lblSetPoint";
            this.lblSetPoint.Text = "Target pressure";
            // 
            // txtSetPoint
            // 
            this.txtSetPoint.Location = new System.Drawing.Point(130, 45);
            this.txtSetPoint.Name = "txtSetPoint";
            this.txtSetPoint.Size = new System.Drawing.Size(160, 21);
            this.txtSetPoint.TabIndex = 1;
            // 
            // lblDuration
            // 
            this.lblDuration.AutoSize = true;
            this.lblDuration.Location = new System.Drawing.Point(12, 78);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Text = "Duration (s)";
            // 
            // txtDuration
            // 
            this.txtDuration.Location = new System.Drawing.Point(130, 75);
            this.txtDuration.Name = "txtDuration";
            this.txtDuration.Size = new System.Drawing.Size(160, 21);
            this.txtDuration.TabIndex = 2;
            // 
            // lblAllowedError
            // 
            this.lblAllowedError.AutoSize = true;
            this.lblAllowedError.Location = new System.Drawing.Point(12, 108);
            this.lblAllowedError.Name = "lblAllowedError";
            this.lblAllowedError.Text = "Allowed error (%)";
            // 
            // txtAllowedError
            // 
            this.txtAllowedError.Location = new System.Drawing.Point(130, 105);
            this.txtAllowedError.Name = "txtAllowedError";
            this.txtAllowedError.Size = new System.Drawing.Size(160, 21);
            this.txtAllowedError.TabIndex = 3;
            // 
            // lblNote
            // 
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(12, 138);
            this.lblNote.Name = "lblNote";
            this.lblNote.Text = "Note";
            // 
            // txtNote
            // 
            this.txtNote.Location = new System.Drawing.Point(130, 135);
            this.txtNote.Name = "txtNote";
            this.txtNote.Size = new System.Drawing.Size(160, 21);
            this.txtNote.TabIndex = 4;
            // 
            // lblSetPointUnit
            // 
            this.lblSetPointUnit.AutoSize = true;
            this.lblSetPointUnit.Location = new System.Drawing.Point(296, 48);
            this.lblSetPointUnit.Name = "lblSetPointUnit";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(154, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 5;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(235, 170);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 6;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // Leak_Setting
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(350, 207);
            this.Controls.Add(this.lblTestName);
            this.Controls.Add(this.txtTestName);
            this.Controls.Add(this.lblSetPoint);
            this.Controls.Add(this.txtSetPoint);
            this.Controls.Add(this.lblDuration);
            this.Controls.Add(this.txtDuration);
            this.Controls.Add(this.lblAllowedError);
            this.Controls.Add(this.txtAllowedError);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.txtNote);
            this.Controls.Add(this.lblSetPointUnit);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Leak_Setting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblTestName;
        private System.Windows.Forms.TextBox txtTestName;
        private System.Windows.Forms.Label lblSetPoint;
        private System.Windows.Forms.TextBox txtSetPoint;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.TextBox txtDuration;
        private System.Windows.Forms.Label lblAllowedError;
        private System.Windows.Forms.TextBox txtAllowedError;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.Label lblSetPointUnit;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
