namespace BrareLia.NetConn
{
    partial class NetConnInputForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetConnInputForm));
            this.txtIP = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.panelIP = new System.Windows.Forms.Panel();
            this.panelContainsRight = new System.Windows.Forms.Panel();
            this.chkIsPorts = new System.Windows.Forms.CheckBox();
            this.panelContainLeft = new System.Windows.Forms.Panel();
            this.panelPort = new System.Windows.Forms.Panel();
            this.txtPort = new System.Windows.Forms.RichTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panelPorts = new System.Windows.Forms.Panel();
            this.txtEndPort = new System.Windows.Forms.RichTextBox();
            this.txtStartPort = new System.Windows.Forms.RichTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panelIP.SuspendLayout();
            this.panelContainsRight.SuspendLayout();
            this.panelContainLeft.SuspendLayout();
            this.panelPort.SuspendLayout();
            this.panelPorts.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtIP
            // 
            resources.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.Name = "txtIP";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseCompatibleTextRendering = true;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panelIP
            // 
            resources.ApplyResources(this.panelIP, "panelIP");
            this.panelIP.BackColor = System.Drawing.Color.Transparent;
            this.panelIP.Controls.Add(this.txtIP);
            this.panelIP.Controls.Add(this.label1);
            this.panelIP.Name = "panelIP";
            // 
            // panelContainsRight
            // 
            resources.ApplyResources(this.panelContainsRight, "panelContainsRight");
            this.panelContainsRight.BackColor = System.Drawing.Color.Transparent;
            this.panelContainsRight.Controls.Add(this.chkIsPorts);
            this.panelContainsRight.Controls.Add(this.button1);
            this.panelContainsRight.Name = "panelContainsRight";
            // 
            // chkIsPorts
            // 
            resources.ApplyResources(this.chkIsPorts, "chkIsPorts");
            this.chkIsPorts.BackColor = System.Drawing.Color.Transparent;
            this.chkIsPorts.Name = "chkIsPorts";
            this.chkIsPorts.UseVisualStyleBackColor = false;
            this.chkIsPorts.CheckedChanged += new System.EventHandler(this.chkIsPorts_CheckedChanged);
            // 
            // panelContainLeft
            // 
            resources.ApplyResources(this.panelContainLeft, "panelContainLeft");
            this.panelContainLeft.BackColor = System.Drawing.Color.Transparent;
            this.panelContainLeft.Controls.Add(this.panelIP);
            this.panelContainLeft.Name = "panelContainLeft";
            // 
            // panelPort
            // 
            resources.ApplyResources(this.panelPort, "panelPort");
            this.panelPort.BackColor = System.Drawing.Color.Transparent;
            this.panelPort.Controls.Add(this.txtPort);
            this.panelPort.Controls.Add(this.label4);
            this.panelPort.Name = "panelPort";
            // 
            // txtPort
            // 
            resources.ApplyResources(this.txtPort, "txtPort");
            this.txtPort.Name = "txtPort";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panelPorts
            // 
            resources.ApplyResources(this.panelPorts, "panelPorts");
            this.panelPorts.BackColor = System.Drawing.Color.Transparent;
            this.panelPorts.Controls.Add(this.txtEndPort);
            this.panelPorts.Controls.Add(this.txtStartPort);
            this.panelPorts.Controls.Add(this.label3);
            this.panelPorts.Controls.Add(this.label2);
            this.panelPorts.Name = "panelPorts";
            // 
            // txtEndPort
            // 
            resources.ApplyResources(this.txtEndPort, "txtEndPort");
            this.txtEndPort.Name = "txtEndPort";
            // 
            // txtStartPort
            // 
            resources.ApplyResources(this.txtStartPort, "txtStartPort");
            this.txtStartPort.Name = "txtStartPort";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // NetConnInputForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Controls.Add(this.panelPorts);
            this.Controls.Add(this.panelPort);
            this.Controls.Add(this.panelContainLeft);
            this.Controls.Add(this.panelContainsRight);
            this.MaximizeBox = false;
            this.Name = "NetConnInputForm";
            this.panelIP.ResumeLayout(false);
            this.panelIP.PerformLayout();
            this.panelContainsRight.ResumeLayout(false);
            this.panelContainsRight.PerformLayout();
            this.panelContainLeft.ResumeLayout(false);
            this.panelPort.ResumeLayout(false);
            this.panelPort.PerformLayout();
            this.panelPorts.ResumeLayout(false);
            this.panelPorts.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.RichTextBox txtIP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panelIP;
        private System.Windows.Forms.Panel panelContainsRight;
        private System.Windows.Forms.Panel panelContainLeft;
        private System.Windows.Forms.CheckBox chkIsPorts;
        private System.Windows.Forms.Panel panelPort;
        private System.Windows.Forms.RichTextBox txtPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelPorts;
        private System.Windows.Forms.RichTextBox txtEndPort;
        private System.Windows.Forms.RichTextBox txtStartPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
    }
}
