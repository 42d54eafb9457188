namespace BrareLia.Module
{
    partial class UcMeterDDT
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcMeterDDT));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnLog = new BrareLia.Controls.ExButton();
            this.btnSet = new BrareLia.Controls.ExButton();
            this.btnClear = new BrareLia.Controls.ExButton();
            this.btnExport = new BrareLia.Controls.ExButton();
            this.btnUpload = new BrareLia.Controls.ExButton();
            this.progressBarEx1 = new BrareLia.Controls.ProgressBarEx();
            this.PanelChannels = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnHelper = new BrareLia.Controls.ExButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labSN = new System.Windows.Forms.Label();
            this.labModel = new System.Windows.Forms.Label();
            this.labState = new System.Windows.Forms.Label();
            this.labRange = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.BLETag = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.PanelChannels.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnLog
            // 
            this.btnLog.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnLog.BackColor = System.Drawing.Color.Transparent;
            this.btnLog.CloseIcon = BrareLia.Properties.Resources.delete;
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.Image = BrareLia.Properties.Resources.ballgreen;
            this.btnLog.Name = "btnLog";
            this.btnLog.Press = false;
            this.btnLog.PressEnable = false;
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Tag = "0";
            this.toolTip.SetToolTip(this.btnLog, resources.GetString("btnLog.ToolTip"));
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // btnSet
            // 
            this.btnSet.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnSet.BackColor = System.Drawing.Color.Transparent;
            this.btnSet.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnSet.CloseIcon")));
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Image = BrareLia.Properties.Resources.applications;
            this.btnSet.Name = "btnSet";
            this.btnSet.Press = false;
            this.btnSet.PressEnable = false;
            this.btnSet.ShowCloseIcon = false;
            this.toolTip.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip"));
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnClear
            // 
            this.btnClear.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            this.btnClear.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnClear.CloseIcon")));
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Image = BrareLia.Properties.Resources.cut;
            this.btnClear.Name = "btnClear";
            this.btnClear.Press = false;
            this.btnClear.PressEnable = false;
            this.btnClear.ShowCloseIcon = false;
            this.toolTip.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip"));
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnExport
            // 
            this.btnExport.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnExport.CloseIcon")));
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = BrareLia.Properties.Resources.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Press = false;
            this.btnExport.PressEnable = false;
            this.btnExport.ShowCloseIcon = false;
            this.toolTip.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            this.btnUpload.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUpload.CloseIcon")));
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.Image = BrareLia.Properties.Resources.upload;
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.btnUpload.ShowCloseIcon = false;
            this.toolTip.SetToolTip(this.btnUpload, resources.GetString("btnUpload.ToolTip"));
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // progressBarEx1
            // 
            resources.ApplyResources(this.progressBarEx1, "progressBarEx1");
            this.progressBarEx1.MarqueePercentage = 25;
            this.progressBarEx1.MarqueeSpeed = 30;
            this.progressBarEx1.MarqueeStep = 1;
            this.progressBarEx1.Maximum = 100;
            this.progressBarEx1.Minimum = 0;
            this.progressBarEx1.Name = "progressBarEx1";
            this.progressBarEx1.ProgressPadding = 0;
            this.progressBarEx1.ProgressType = BrareLia.Controls.ProgressType.Smooth;
            this.progressBarEx1.ShowPercentage = false;
            this.progressBarEx1.Value = 18;
            // 
            // PanelChannels
            // 
            this.PanelChannels.BackColor = System.Drawing.Color.Transparent;
            this.PanelChannels.Controls.Add(this.progressBarEx1);
            resources.ApplyResources(this.PanelChannels, "PanelChannels");
            this.PanelChannels.Name = "PanelChannels";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panelButtons.Controls.Add(this.btnLog, 0, 0);
            this.panelButtons.Controls.Add(this.btnSet, 2, 0);
            this.panelButtons.Controls.Add(this.btnHelper, 10, 0);
            this.panelButtons.Controls.Add(this.btnClear, 8, 0);
            this.panelButtons.Controls.Add(this.btnExport, 4, 0);
            this.panelButtons.Controls.Add(this.btnUpload, 6, 0);
            this.panelButtons.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelButtons.Name = "panelButtons";
            // 
            // btnHelper
            // 
            this.btnHelper.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnHelper.BackColor = System.Drawing.Color.Transparent;
            this.btnHelper.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnHelper.CloseIcon")));
            resources.ApplyResources(this.btnHelper, "btnHelper");
            this.btnHelper.Image = BrareLia.Properties.Resources.find32;
            this.btnHelper.Name = "btnHelper";
            this.btnHelper.Press = true;
            this.btnHelper.PressEnable = true;
            this.btnHelper.ShowCloseIcon = false;
            this.btnHelper.Click += new System.EventHandler(this.btnHelper_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // labSN
            // 
            resources.ApplyResources(this.labSN, "labSN");
            this.labSN.Name = "labSN";
            // 
            // labModel
            // 
            resources.ApplyResources(this.labModel, "labModel");
            this.labModel.Name = "labModel";
            // 
            // labState
            // 
            resources.ApplyResources(this.labState, "labState");
            this.labState.Name = "labState";
            // 
            // labRange
            // 
            resources.ApplyResources(this.labRange, "labRange");
            this.labRange.Name = "labRange";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.labState);
            this.panel1.Controls.Add(this.labRange);
            this.panel1.Controls.Add(this.labSN);
            this.panel1.Controls.Add(this.labModel);
            this.panel1.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Click += new System.EventHandler(this.UcMeter_Click);
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panelInfo_Paint);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseMove);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseUp);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.BLETag);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // BLETag
            // 
            this.BLETag.BackColor = System.Drawing.Color.Transparent;
            this.BLETag.BackgroundImage = BrareLia.Properties.Resources.bluetooth;
            resources.ApplyResources(this.BLETag, "BLETag");
            this.BLETag.Name = "BLETag";
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = BrareLia.Properties.Resources.iDDT;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UcMeterDDT
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.PanelChannels);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.DisplayPressure = ((Selbera.Domain.Mechanics.Pressure)(resources.GetObject("$this.DisplayPressure")));
            this.DisplayTemperature = ((Selbera.Domain.Thermology.Temperature)(resources.GetObject("$this.DisplayTemperature")));
            this.DoubleBuffered = true;
            this.Name = "UcMeterDDT";
            this.Load += new System.EventHandler(this.UcMeter_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseUp);
            this.PanelChannels.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Timer timer1;
        private BrareLia.Controls.ProgressBarEx progressBarEx1;
        private System.Windows.Forms.Panel PanelChannels;
        private System.Windows.Forms.TableLayoutPanel panelButtons;
        private BrareLia.Controls.ExButton btnLog;
        private BrareLia.Controls.ExButton btnSet;
        private BrareLia.Controls.ExButton btnHelper;
        private BrareLia.Controls.ExButton btnClear;
        private BrareLia.Controls.ExButton btnExport;
        private BrareLia.Controls.ExButton btnUpload;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labSN;
        private System.Windows.Forms.Label labModel;
        private System.Windows.Forms.Label labState;
        private System.Windows.Forms.Label labRange;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel BLETag;
    }
}
