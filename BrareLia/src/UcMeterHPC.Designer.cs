namespace BrareLia.Module
{
    partial class UcMeterHPC
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcMeterHPC));
            this.plainBackgroundPainter1 = new BrareLia.Controls.PlainBackgroundPainter();
            this.plainBorderPainter1 = new BrareLia.Controls.PlainBorderPainter();
            this.plainProgressPainter1 = new BrareLia.Controls.PlainProgressPainter();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            BrareLia.Controls.RoundGlossPainter roundGlossPainter1 = new BrareLia.Controls.RoundGlossPainter();
            this.btnUnit = new BrareLia.Controls.ExButton();
            this.btnLog = new BrareLia.Controls.ExButton();
            this.btnUpload = new BrareLia.Controls.ExButton();
            this.btnExport = new BrareLia.Controls.ExButton();
            this.btnClear = new BrareLia.Controls.ExButton();
            this.btnSet = new BrareLia.Controls.ExButton();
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
            this.PanelBottom = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.PanelToPutAllModule = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BLETag = new System.Windows.Forms.Panel();
            this.PanelDevice.SuspendLayout();
            this.PanelDeviceLeft.SuspendLayout();
            this.PanelBottom.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panel1.SuspendLayout();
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
            // btnUnit
            // 
            this.btnUnit.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUnit.BackColor = System.Drawing.Color.Transparent;
            this.btnUnit.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUnit.CloseIcon")));
            resources.ApplyResources(this.btnUnit, "btnUnit");
            this.btnUnit.Image = global::BrareLia.Properties.Resources.unit28;
            this.btnUnit.Name = "btnUnit";
            this.btnUnit.Press = false;
            this.btnUnit.PressEnable = false;
            this.btnUnit.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnUnit, resources.GetString("btnUnit.ToolTip"));
            this.btnUnit.Click += new System.EventHandler(this.btnUnit_Click);
            // 
            // btnLog
            // 
            this.btnLog.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnLog.BackColor = System.Drawing.Color.Transparent;
            this.btnLog.CloseIcon = global::BrareLia.Properties.Resources.delete;
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.Image = global::BrareLia.Properties.Resources.ballgreen;
            this.btnLog.Name = "btnLog";
            this.btnLog.Press = false;
            this.btnLog.PressEnable = false;
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Tag = "0";
            this.toolTip1.SetToolTip(this.btnLog, resources.GetString("btnLog.ToolTip"));
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            this.btnUpload.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUpload.CloseIcon")));
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.Image = global::BrareLia.Properties.Resources.up;
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.btnUpload.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnUpload, resources.GetString("btnUpload.ToolTip"));
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // btnExport
            // 
            this.btnExport.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnExport.CloseIcon")));
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = global::BrareLia.Properties.Resources.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Press = false;
            this.btnExport.PressEnable = false;
            this.btnExport.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnClear
            // 
            this.btnClear.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            this.btnClear.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnClear.CloseIcon")));
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Image = global::BrareLia.Properties.Resources.cut;
            this.btnClear.Name = "btnClear";
            this.btnClear.Press = false;
            this.btnClear.PressEnable = false;
            this.btnClear.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip"));
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnSet
            // 
            this.btnSet.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnSet.BackColor = System.Drawing.Color.Transparent;
            this.btnSet.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnSet.CloseIcon")));
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Image = global::BrareLia.Properties.Resources.applications;
            this.btnSet.Name = "btnSet";
            this.btnSet.Press = false;
            this.btnSet.PressEnable = false;
            this.btnSet.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip"));
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.Click += new System.EventHandler(this.label6_Click);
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
            this.PanelDeviceLeft.Controls.Add(this.panel1);
            this.PanelDeviceLeft.Controls.Add(this.flowLayoutPanel1);
            this.PanelDeviceLeft.Controls.Add(this.PanelPicture);
            this.PanelDeviceLeft.Controls.Add(this.LblSN);
            this.PanelDeviceLeft.Controls.Add(this.textBox1);
            this.PanelDeviceLeft.Controls.Add(this.LblState);
            this.PanelDeviceLeft.Controls.Add(this.LblRange);
            this.PanelDeviceLeft.Controls.Add(this.LblModule);
            this.PanelDeviceLeft.Name = "PanelDeviceLeft";
            this.PanelDeviceLeft.Click += new System.EventHandler(this.PanelDeviceLeft_Click);
            this.PanelDeviceLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInfo_Paint);
            this.PanelDeviceLeft.DoubleClick += new System.EventHandler(this.PanelDeviceLeft_DoubleClick);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // PanelPicture
            // 
            resources.ApplyResources(this.PanelPicture, "PanelPicture");
            this.PanelPicture.Name = "PanelPicture";
            // 
            // LblSN
            // 
            resources.ApplyResources(this.LblSN, "LblSN");
            this.LblSN.Name = "LblSN";
            this.LblSN.Click += new System.EventHandler(this.LblSN_Click);
            // 
            // LblState
            // 
            resources.ApplyResources(this.LblState, "LblState");
            this.LblState.Name = "LblState";
            this.LblState.Click += new System.EventHandler(this.LblState_Click);
            // 
            // LblRange
            // 
            resources.ApplyResources(this.LblRange, "LblRange");
            this.LblRange.Name = "LblRange";
            this.LblRange.Click += new System.EventHandler(this.LblRange_Click);
            // 
            // LblModule
            // 
            resources.ApplyResources(this.LblModule, "LblModule");
            this.LblModule.Name = "LblModule";
            this.LblModule.Click += new System.EventHandler(this.LblModule_Click);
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
            // PanelBottom
            // 
            this.PanelBottom.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.PanelBottom, "PanelBottom");
            this.PanelBottom.Name = "PanelBottom";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panelButtons.Controls.Add(this.btnUnit, 6, 0);
            this.panelButtons.Controls.Add(this.btnLog, 0, 0);
            this.panelButtons.Controls.Add(this.btnUpload, 10, 0);
            this.panelButtons.Controls.Add(this.btnExport, 8, 0);
            this.panelButtons.Controls.Add(this.btnClear, 4, 0);
            this.panelButtons.Controls.Add(this.btnSet, 2, 0);
            this.panelButtons.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelButtons.Name = "panelButtons";
            // 
            // PanelToPutAllModule
            // 
            resources.ApplyResources(this.PanelToPutAllModule, "PanelToPutAllModule");
            this.PanelToPutAllModule.BackColor = System.Drawing.Color.Transparent;
            this.PanelToPutAllModule.Name = "PanelToPutAllModule";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.BLETag);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // BLETag
            // 
            this.BLETag.BackColor = System.Drawing.Color.Transparent;
            this.BLETag.BackgroundImage = global::BrareLia.Properties.Resources.bluetooth;
            resources.ApplyResources(this.BLETag, "BLETag");
            this.BLETag.Name = "BLETag";
            // 
            // UcMeterHPC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.PanelToPutAllModule);
            this.Controls.Add(this.PanelBottom);
            this.Controls.Add(this.PanelDevice);
            this.DisplayPressure = ((Selbera.Domain.Mechanics.Pressure)(resources.GetObject("$this.DisplayPressure")));
            this.DisplayTemperature = ((Selbera.Domain.Thermology.Temperature)(resources.GetObject("$this.DisplayTemperature")));
            this.DoubleBuffered = true;
            this.Name = "UcMeterHPC";
            this.PanelDevice.ResumeLayout(false);
            this.PanelDeviceLeft.ResumeLayout(false);
            this.PanelDeviceLeft.PerformLayout();
            this.PanelBottom.ResumeLayout(false);
            this.PanelBottom.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private BrareLia.Controls.PlainBackgroundPainter plainBackgroundPainter1;
        private BrareLia.Controls.PlainBorderPainter plainBorderPainter1;
        private BrareLia.Controls.PlainProgressPainter plainProgressPainter1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox textBox1;
        private BrareLia.Controls.ProgressBarEx progressBarEx1;
        private System.Windows.Forms.Panel PanelDevice;
        private System.Windows.Forms.Panel PanelDeviceLeft;
        private System.Windows.Forms.Label LblState;
        private System.Windows.Forms.Label LblRange;
        private System.Windows.Forms.Label LblModule;
        private System.Windows.Forms.Panel PanelBtnsRight;
        public System.Windows.Forms.Integration.ElementHost ModuleChartHost
        {
            get
            {
                var uc = GetSingleModuleUserControlByModuleType(CurrentType);
                if (uc != null)
                {
                    return uc.EleHostPressure;
                }
                return null;
            }
        }
        private System.Windows.Forms.Label LblSN;
        private System.Windows.Forms.Panel PanelPicture;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel PanelBottom;
        private System.Windows.Forms.TableLayoutPanel panelButtons;
        private BrareLia.Controls.ExButton btnUnit;
        private BrareLia.Controls.ExButton btnLog;
        private BrareLia.Controls.ExButton btnUpload;
        private BrareLia.Controls.ExButton btnExport;
        private BrareLia.Controls.ExButton btnClear;
        private BrareLia.Controls.ExButton btnSet;
        private System.Windows.Forms.Panel PanelToPutAllModule;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel BLETag;
    }
}
