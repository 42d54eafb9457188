namespace BrareLia
{
    partial class UcMeterPPI
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcMeterPPI));
            this.panelInfo = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BLETag = new System.Windows.Forms.Panel();
            this.labState = new System.Windows.Forms.Label();
            this.labRange = new System.Windows.Forms.Label();
            this.labSN = new System.Windows.Forms.Label();
            this.labModel = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnLog = new BrareLia.Controls.ExButton();
            this.btnSet = new BrareLia.Controls.ExButton();
            this.btnHelper = new BrareLia.Controls.ExButton();
            this.btnClear = new BrareLia.Controls.ExButton();
            this.btnExport = new BrareLia.Controls.ExButton();
            this.btnUpload = new BrareLia.Controls.ExButton();
            this.PanelChannels = new System.Windows.Forms.Panel();
            this.progressBarEx1 = new BrareLia.Controls.ProgressBarEx();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelInfo.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.PanelChannels.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfo
            // 
            this.panelInfo.BackColor = System.Drawing.Color.Transparent;
            this.panelInfo.Controls.Add(this.panel1);
            this.panelInfo.Controls.Add(this.labState);
            this.panelInfo.Controls.Add(this.labRange);
            this.panelInfo.Controls.Add(this.labSN);
            this.panelInfo.Controls.Add(this.labModel);
            this.panelInfo.Controls.Add(this.panel3);
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Click += new System.EventHandler(this.UcMeter_Click);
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
            // panel3
            // 
            this.panel3.BackgroundImage = global::BrareLia.Properties.Resources.iPPI;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            this.panel3.Click += new System.EventHandler(this.UcMeter_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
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
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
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
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnHelper
            // 
            this.btnHelper.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnHelper.BackColor = System.Drawing.Color.Transparent;
            this.btnHelper.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnHelper.CloseIcon")));
            resources.ApplyResources(this.btnHelper, "btnHelper");
            this.btnHelper.Image = global::BrareLia.Properties.Resources.find32;
            this.btnHelper.Name = "btnHelper";
            this.btnHelper.Press = false;
            this.btnHelper.PressEnable = false;
            this.btnHelper.ShowCloseIcon = false;
            this.btnHelper.Click += new System.EventHandler(this.btnHelper_Click_1);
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
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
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
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            this.btnUpload.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUpload.CloseIcon")));
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.Image = global::BrareLia.Properties.Resources.upload;
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.btnUpload.ShowCloseIcon = false;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // PanelChannels
            // 
            this.PanelChannels.BackColor = System.Drawing.Color.Transparent;
            this.PanelChannels.Controls.Add(this.progressBarEx1);
            resources.ApplyResources(this.PanelChannels, "PanelChannels");
            this.PanelChannels.Name = "PanelChannels";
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
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UcMeterPPI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.PanelChannels);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panelInfo);
            this.DisplayPressure = ((Selbera.Domain.Mechanics.Pressure)(resources.GetObject("$this.DisplayPressure")));
            this.DisplayTemperature = ((Selbera.Domain.Thermology.Temperature)(resources.GetObject("$this.DisplayTemperature")));
            this.Name = "UcMeterPPI";
            this.Load += new System.EventHandler(this.UcMeter_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseUp);
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.PanelChannels.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labRange;
        private System.Windows.Forms.Label labSN;
        private System.Windows.Forms.Label labModel;
        private System.Windows.Forms.TableLayoutPanel panelButtons;
        private BrareLia.Controls.ExButton btnHelper;
        private BrareLia.Controls.ExButton btnLog;
        private BrareLia.Controls.ExButton btnUpload;
        private BrareLia.Controls.ExButton btnExport;
        private BrareLia.Controls.ExButton btnSet;
        private System.Windows.Forms.Label labState;
        private System.Windows.Forms.Panel PanelChannels;
        private BrareLia.Controls.ProgressBarEx progressBarEx1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Panel panel3;
        private BrareLia.Controls.ExButton btnClear;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel BLETag;
    }
}
