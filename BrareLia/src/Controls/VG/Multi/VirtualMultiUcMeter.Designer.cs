using BrareLia.Module;
using BrareLia.Forms;

namespace BrareLia.Controls.VG.Multi
{
    partial class VirtualMultiUcMeter
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VirtualMultiUcMeter));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.BLETag = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.labState = new System.Windows.Forms.Label();
            this.labRange = new System.Windows.Forms.Label();
            this.labSN = new System.Windows.Forms.Label();
            this.labModel = new System.Windows.Forms.Label();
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
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.eBtnDelete = new BrareLia.Controls.ExButton();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.PanelChannels.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // BLETag
            // 
            this.BLETag.BackColor = System.Drawing.Color.Transparent;
            this.BLETag.BackgroundImage = global::BrareLia.Properties.Resources.bluetooth;
            this.BLETag.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BLETag.Location = new System.Drawing.Point(0, 5);
            this.BLETag.Name = "BLETag";
            this.BLETag.Size = new System.Drawing.Size(25, 25);
            this.BLETag.TabIndex = 7;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.BLETag);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(343, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(25, 64);
            this.panel4.TabIndex = 8;
            // 
            // labState
            // 
            this.labState.AutoSize = true;
            this.labState.Font = new System.Drawing.Font("Calibri", 10.5F);
            this.labState.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labState.Location = new System.Drawing.Point(167, 36);
            this.labState.Name = "labState";
            this.labState.Size = new System.Drawing.Size(81, 17);
            this.labState.TabIndex = 4;
            this.labState.Text = "State: Online";
            // 
            // labRange
            // 
            this.labRange.AutoSize = true;
            this.labRange.Font = new System.Drawing.Font("Calibri", 10.5F);
            this.labRange.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labRange.Location = new System.Drawing.Point(167, 8);
            this.labRange.Name = "labRange";
            this.labRange.Size = new System.Drawing.Size(118, 17);
            this.labRange.TabIndex = 3;
            this.labRange.Text = "Range : (0~100)Kpa";
            // 
            // labSN
            // 
            this.labSN.AutoSize = true;
            this.labSN.Font = new System.Drawing.Font("Calibri", 10.5F);
            this.labSN.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labSN.Location = new System.Drawing.Point(8, 36);
            this.labSN.Name = "labSN";
            this.labSN.Size = new System.Drawing.Size(103, 17);
            this.labSN.TabIndex = 2;
            this.labSN.Text = "SN : 1234567890";
            // 
            // labModel
            // 
            this.labModel.AutoSize = true;
            this.labModel.Font = new System.Drawing.Font("Calibri", 10.5F);
            this.labModel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labModel.Location = new System.Drawing.Point(8, 8);
            this.labModel.Name = "labModel";
            this.labModel.Size = new System.Drawing.Size(115, 17);
            this.labModel.TabIndex = 1;
            this.labModel.Text = "Model : Telveria220";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.panelButtons);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 64);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(439, 37);
            this.panel2.TabIndex = 7;
            // 
            // panelButtons
            // 
            this.panelButtons.AutoSize = true;
            this.panelButtons.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panelButtons.ColumnCount = 11;
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.4F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.4F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.4F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.4F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.4F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13F));
            this.panelButtons.Controls.Add(this.btnLog, 0, 0);
            this.panelButtons.Controls.Add(this.btnSet, 2, 0);
            this.panelButtons.Controls.Add(this.btnHelper, 10, 0);
            this.panelButtons.Controls.Add(this.btnClear, 8, 0);
            this.panelButtons.Controls.Add(this.btnExport, 4, 0);
            this.panelButtons.Controls.Add(this.btnUpload, 6, 0);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelButtons.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.RowCount = 1;
            this.panelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelButtons.Size = new System.Drawing.Size(439, 37);
            this.panelButtons.TabIndex = 28;
            // 
            // btnLog
            // 
            this.btnLog.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnLog.BackColor = System.Drawing.Color.Transparent;
            this.btnLog.CloseIcon = global::BrareLia.Properties.Resources.delete;
            this.btnLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnLog.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnLog.Image = global::BrareLia.Properties.Resources.ballgreen;
            this.btnLog.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnLog.Location = new System.Drawing.Point(3, 0);
            this.btnLog.Name = "btnLog";
            this.btnLog.Press = false;
            this.btnLog.PressEnable = false;
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Size = new System.Drawing.Size(51, 37);
            this.btnLog.TabIndex = 20;
            this.btnLog.Tag = "0";
            this.btnLog.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.btnLog, "记录");
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // btnSet
            // 
            this.btnSet.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnSet.BackColor = System.Drawing.Color.Transparent;
            this.btnSet.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnSet.CloseIcon")));
            this.btnSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSet.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnSet.Image = global::BrareLia.Properties.Resources.applications;
            this.btnSet.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSet.Location = new System.Drawing.Point(79, 0);
            this.btnSet.Name = "btnSet";
            this.btnSet.Press = false;
            this.btnSet.PressEnable = false;
            this.btnSet.ShowCloseIcon = false;
            this.btnSet.Size = new System.Drawing.Size(51, 37);
            this.btnSet.TabIndex = 20;
            this.btnSet.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.btnSet, "设置");
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnHelper
            // 
            this.btnHelper.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnHelper.BackColor = System.Drawing.Color.Transparent;
            this.btnHelper.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnHelper.CloseIcon")));
            this.btnHelper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnHelper.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnHelper.Image = global::BrareLia.Properties.Resources.find32;
            this.btnHelper.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnHelper.Location = new System.Drawing.Point(383, 0);
            this.btnHelper.Name = "btnHelper";
            this.btnHelper.Press = false;
            this.btnHelper.PressEnable = false;
            this.btnHelper.ShowCloseIcon = false;
            this.btnHelper.Size = new System.Drawing.Size(53, 37);
            this.btnHelper.TabIndex = 20;
            this.btnHelper.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnHelper.Click += new System.EventHandler(this.btnHelper_Click);
            // 
            // btnClear
            // 
            this.btnClear.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            this.btnClear.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnClear.CloseIcon")));
            this.btnClear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnClear.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnClear.Image = global::BrareLia.Properties.Resources.cut;
            this.btnClear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnClear.Location = new System.Drawing.Point(307, 0);
            this.btnClear.Name = "btnClear";
            this.btnClear.Press = false;
            this.btnClear.PressEnable = false;
            this.btnClear.ShowCloseIcon = false;
            this.btnClear.Size = new System.Drawing.Size(51, 37);
            this.btnClear.TabIndex = 20;
            this.btnClear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.btnClear, "清除");
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnExport
            // 
            this.btnExport.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnExport.CloseIcon")));
            this.btnExport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnExport.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnExport.Image = global::BrareLia.Properties.Resources.export;
            this.btnExport.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnExport.Location = new System.Drawing.Point(155, 0);
            this.btnExport.Name = "btnExport";
            this.btnExport.Press = false;
            this.btnExport.PressEnable = false;
            this.btnExport.ShowCloseIcon = false;
            this.btnExport.Size = new System.Drawing.Size(51, 37);
            this.btnExport.TabIndex = 23;
            this.btnExport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.btnExport, "数据");
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            this.btnUpload.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUpload.CloseIcon")));
            this.btnUpload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnUpload.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnUpload.Image = global::BrareLia.Properties.Resources.upload;
            this.btnUpload.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnUpload.Location = new System.Drawing.Point(231, 0);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.btnUpload.ShowCloseIcon = false;
            this.btnUpload.Size = new System.Drawing.Size(51, 37);
            this.btnUpload.TabIndex = 22;
            this.btnUpload.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.btnUpload, "上传");
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // PanelChannels
            // 
            this.PanelChannels.BackColor = System.Drawing.Color.Transparent;
            this.PanelChannels.Controls.Add(this.progressBarEx1);
            this.PanelChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelChannels.Location = new System.Drawing.Point(0, 64);
            this.PanelChannels.Name = "PanelChannels";
            this.PanelChannels.Size = new System.Drawing.Size(439, 48);
            this.PanelChannels.TabIndex = 8;
            // 
            // progressBarEx1
            // 
            this.progressBarEx1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBarEx1.Font = new System.Drawing.Font("Calibri", 9F);
            this.progressBarEx1.Location = new System.Drawing.Point(0, 40);
            this.progressBarEx1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.progressBarEx1.MarqueePercentage = 25;
            this.progressBarEx1.MarqueeSpeed = 30;
            this.progressBarEx1.MarqueeStep = 1;
            this.progressBarEx1.Maximum = 100;
            this.progressBarEx1.Minimum = 0;
            this.progressBarEx1.Name = "progressBarEx1";
            this.progressBarEx1.ProgressPadding = 0;
            this.progressBarEx1.ProgressType = BrareLia.Controls.ProgressType.Smooth;
            this.progressBarEx1.ShowPercentage = false;
            this.progressBarEx1.Size = new System.Drawing.Size(439, 8);
            this.progressBarEx1.TabIndex = 20;
            this.progressBarEx1.Value = 18;
            this.progressBarEx1.Visible = false;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::BrareLia.Properties.Resources.zuhe;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panel3.Controls.Add(this.eBtnDelete);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(368, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(71, 64);
            this.panel3.TabIndex = 0;
            this.panel3.Click += new System.EventHandler(this.UcMeter_Click);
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
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(439, 64);
            this.panel1.TabIndex = 6;
            this.panel1.Click += new System.EventHandler(this.UcMeter_Click);
            // 
            // eBtnDelete
            // 
            this.eBtnDelete.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.eBtnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.eBtnDelete.BackColor = System.Drawing.Color.Transparent;
            this.eBtnDelete.CloseIcon = ((System.Drawing.Image)(resources.GetObject("eBtnDelete.CloseIcon")));
            this.eBtnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.eBtnDelete.Image = global::BrareLia.Properties.Resources.delete_small;
            this.eBtnDelete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.eBtnDelete.Location = new System.Drawing.Point(57, 0);
            this.eBtnDelete.Name = "eBtnDelete";
            this.eBtnDelete.Press = false;
            this.eBtnDelete.PressEnable = false;
            this.eBtnDelete.ShowCloseIcon = false;
            this.eBtnDelete.Size = new System.Drawing.Size(11, 13);
            this.eBtnDelete.TabIndex = 33;
            this.eBtnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.eBtnDelete.Click += new System.EventHandler(this.eBtnDelete_Click);
            // 
            // VirtualMultiUcMeter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.PanelChannels);
            this.Controls.Add(this.panel1);
            this.DisplayPressure = ((Selbera.Domain.Mechanics.Pressure)(resources.GetObject("$this.DisplayPressure")));
            this.DisplayTemperature = ((Selbera.Domain.Thermology.Temperature)(resources.GetObject("$this.DisplayTemperature")));
            this.Name = "VirtualMultiUcMeter";
            this.Size = new System.Drawing.Size(439, 112);
            this.Load += new System.EventHandler(this.UcMeter_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseUp);
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.PanelChannels.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Panel BLETag;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label labState;
        private System.Windows.Forms.Label labRange;
        private System.Windows.Forms.Label labSN;
        private System.Windows.Forms.Label labModel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel panelButtons;
        private ExButton btnLog;
        private System.Windows.Forms.ToolTip toolTip;
        private ExButton btnSet;
        private ExButton btnHelper;
        private ExButton btnClear;
        private ExButton btnExport;
        private ExButton btnUpload;
        private System.Windows.Forms.Panel PanelChannels;
        private ProgressBarEx progressBarEx1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel1;
        private ExButton eBtnDelete;
    }
}
