namespace BrareLia.Forms
{
    partial class frmToolBox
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
            this.lblDpi = new System.Windows.Forms.Label();
            this.btnResetDpi = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDpi
            // 
            this.lblDpi.AutoSize = true;
            this.lblDpi.Location = new System.Drawing.Point(12, 18);
            this.lblDpi.Name = "lblDpi";
            // 
            // btnResetDpi
            // 
            this.btnResetDpi.Location = new System.Drawing.Point(120, 12);
            this.btnResetDpi.Name = "btnResetDpi";
            this.btnResetDpi.Size = new System.Drawing.Size(140, 25);
            this.btnResetDpi.TabIndex = 0;
            this.btnResetDpi.Text = "Reset DPI to 100%";
            this.btnResetDpi.Click += new System.EventHandler(this.btnResetDpi_Click);
            // 
            // frmToolBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(274, 50);
            this.Controls.Add(this.lblDpi);
            this.Controls.Add(this.btnResetDpi);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmToolBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tools";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblDpi;
        private System.Windows.Forms.Button btnResetDpi;
    }
}
