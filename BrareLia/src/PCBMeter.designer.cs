namespace BrareLia.Module {
    partial class PCBMeter {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RTCMeter));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnSet = new BrareLia.Controls.ExButton();
            this.btnClear = new BrareLia.Controls.ExButton();
            this.btnExport = new BrareLia.Controls.ExButton();
            this.btnUpload = new BrareLia.Controls.ExButton();
            this.btnLog = new BrareLia.Controls.ExButton();
            this.plainBackgroundPainter1 = new BrareLia.Controls.PlainBackgroundPainter();
            this.plainBorderPainter1 = new BrareLia.Controls.PlainBorderPainter();
            this.plainProgressPainter1 = new BrareLia.Controls.PlainProgressPainter();
            this.PanelBottom = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.PanelToPutAllModule = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.PanelDevice = new System.Windows.Forms.Panel();
            this.PanelBtnsRight = new System.Windows.Forms.Panel();
            this.PanelDeviceLeft = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.PanelPicture = new System.Windows.Forms.Panel();
            this.LblSN = new System.Windows.Forms.Label();
            this.LblState = new System.Windows.Forms.Label();
            this.LblRange = new System.Windows.Forms.Label();
            this.LblModule = new System.Windows.Forms.Label();
            this.progressBarEx1 = new BrareLia.Controls.ProgressBarEx();
            BrareLia.Controls.RoundGlossPainter roundGlossPainter1 = new BrareLia.Controls.RoundGlossPainter();
            this.PanelBottom.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.PanelDevice.SuspendLayout();
            this.PanelDeviceLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundGlossPainter1
            // 
            roundGlossPainter1.AlphaHigh = 240;
            roundGlossPainter1.AlphaLow = 0;
            roundGlossPainter1.Color = System.Drawing.Color.Honeydew;
            roundGlossPainter1.Style = BrareLia.Controls.GlossStyle.Both;
            roundGlossPainter1.Successor = null;
            roundGlossPainter1.TaperHeight = 4;
            // 
            // btnSet
            // 
            this.btnSet.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnSet.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnSet.CloseIcon")));
            this.btnSet.Image = global::BrareLia.Properties.Resources.applications;
            this.btnSet.Name = "btnSet";
            this.btnSet.Press = false;
            this.btnSet.PressEnable = false;
            this.toolTip1.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip"));
            this.btnSet.ShowCloseIcon = false;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnClear
            // 
            this.btnClear.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnClear.CloseIcon")));
            this.btnClear.Image = global::BrareLia.Properties.Resources.cut;
            this.btnClear.Name = "btnClear";
            this.btnClear.Press = false;
            this.btnClear.PressEnable = false;
            this.toolTip1.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip"));
            this.btnClear.ShowCloseIcon = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnExport
            // 
            this.btnExport.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnExport.CloseIcon")));
            this.btnExport.Image = global::BrareLia.Properties.Resources.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Press = false;
            this.btnExport.PressEnable = false;
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.ShowCloseIcon = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUpload.CloseIcon")));
            this.btnUpload.Image = global::BrareLia.Properties.Resources.up;
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.toolTip1.SetToolTip(this.btnUpload, resources.GetString("btnUpload.ToolTip"));
            this.btnUpload.ShowCloseIcon = false;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // btnLog
            // 
            this.btnLog.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnLog.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.CloseIcon = global::BrareLia.Properties.Resources.delete;
            this.btnLog.Image = global::BrareLia.Properties.Resources.ballgreen;
            this.btnLog.Name = "btnLog";
            this.btnLog.Press = false;
            this.btnLog.PressEnable = false;
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Tag = "0";
            this.toolTip1.SetToolTip(this.btnLog, resources.GetString("btnLog.ToolTip"));
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // plainBackgroundPainter1
            // 
            this.plainBackgroundPainter1.Color = System.Drawing.Color.PaleGoldenrod;
            this.plainBackgroundPainter1.GlossPainter = roundGlossPainter1;
            // 
            // plainBorderPainter1
            // 
            this.plainBorderPainter1.Color = System.Drawing.SystemColors.ButtonShadow;
            this.plainBorderPainter1.RoundedCorners = true;
            this.plainBorderPainter1.Style = BrareLia.Controls.PlainBorderPainter.PlainBorderStyle.Flat;
            // 
            // plainProgressPainter1
            // 
            this.plainProgressPainter1.Color = System.Drawing.Color.DodgerBlue;
            this.plainProgressPainter1.GlossPainter = roundGlossPainter1;
            this.plainProgressPainter1.LeadingEdge = System.Drawing.Color.Transparent;
            this.plainProgressPainter1.ProgressBorderPainter = this.plainBorderPainter1;
            // 
            // PanelBottom
            // 
            this.PanelBottom.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.PanelBottom, "PanelBottom");
            this.PanelBottom.Name = "PanelBottom";
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.btnLog, 0, 0);
            this.panelButtons.Controls.Add(this.btnUpload, 8, 0);
            this.panelButtons.Controls.Add(this.btnExport, 6, 0);
            this.panelButtons.Controls.Add(this.btnClear, 4, 0);
            this.panelButtons.Controls.Add(this.btnSet, 2, 0);
            this.panelButtons.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelButtons.Name = "panelButtons";
            // 
            // PanelToPutAllModule
            // 
            resources.ApplyResources(this.PanelToPutAllModule, "PanelToPutAllModule");
            this.PanelToPutAllModule.Name = "PanelToPutAllModule";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // PanelDevice
            // 
            this.PanelDevice.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.PanelDevice, "PanelDevice");
            this.PanelDevice.Controls.Add(this.PanelBtnsRight);
            this.PanelDevice.Controls.Add(this.PanelDeviceLeft);
            this.PanelDevice.Controls.Add(this.progressBarEx1);
            this.PanelDevice.Name = "PanelDevice";
            // 
            // PanelBtnsRight
            // 
            resources.ApplyResources(this.PanelBtnsRight, "PanelBtnsRight");
            this.PanelBtnsRight.Name = "PanelBtnsRight";
            // 
            // PanelDeviceLeft
            // 
            this.PanelDeviceLeft.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.PanelDeviceLeft, "PanelDeviceLeft");
            this.PanelDeviceLeft.Controls.Add(this.flowLayoutPanel1);
            this.PanelDeviceLeft.Controls.Add(this.PanelPicture);
            this.PanelDeviceLeft.Controls.Add(this.LblSN);
            this.PanelDeviceLeft.Controls.Add(this.textBox1);
            this.PanelDeviceLeft.Controls.Add(this.LblState);
            this.PanelDeviceLeft.Controls.Add(this.LblRange);
            this.PanelDeviceLeft.Controls.Add(this.LblModule);
            this.PanelDeviceLeft.Name = "PanelDeviceLeft";
            this.PanelDeviceLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInfo_Paint);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // PanelPicture
            // 
            this.PanelPicture.BackgroundImage = global::BrareLia.Properties.Resources._660;
            resources.ApplyResources(this.PanelPicture, "PanelPicture");
            this.PanelPicture.Name = "PanelPicture";
            // 
            // LblSN
            // 
            resources.ApplyResources(this.LblSN, "LblSN");
            this.LblSN.Name = "LblSN";
            // 
            // LblState
            // 
            resources.ApplyResources(this.LblState, "LblState");
            this.LblState.Name = "LblState";
            // 
            // LblRange
            // 
            resources.ApplyResources(this.LblRange, "LblRange");
            this.LblRange.Name = "LblRange";
            // 
            // LblModule
            // 
            resources.ApplyResources(this.LblModule, "LblModule");
            this.LblModule.Name = "LblModule";
            // 
            // progressBarEx1
            // 
            this.progressBarEx1.BackgroundPainter = this.plainBackgroundPainter1;
            this.progressBarEx1.BorderPainter = this.plainBorderPainter1;
            resources.ApplyResources(this.progressBarEx1, "progressBarEx1");
            this.progressBarEx1.MarqueePercentage = 25;
            this.progressBarEx1.MarqueeSpeed = 30;
            this.progressBarEx1.MarqueeStep = 1;
            this.progressBarEx1.Maximum = 100;
            this.progressBarEx1.Minimum = 0;
            this.progressBarEx1.Name = "progressBarEx1";
            this.progressBarEx1.ProgressPadding = 0;
            this.progressBarEx1.ProgressPainter = this.plainProgressPainter1;
            this.progressBarEx1.ProgressType = BrareLia.Controls.ProgressType.Smooth;
            this.progressBarEx1.ShowPercentage = false;
            this.progressBarEx1.Value = 18;
            // 
            // RTCMeter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.PanelToPutAllModule);
            this.Controls.Add(this.PanelBottom);
            this.Controls.Add(this.PanelDevice);
            this.DoubleBuffered = true;
            this.Name = "RTCMeter";
            this.Load += new System.EventHandler(this.RTCMeter_Load);
            this.PanelBottom.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.PanelDevice.ResumeLayout(false);
            this.PanelDeviceLeft.ResumeLayout(false);
            this.PanelDeviceLeft.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
