using BrareLia.BizLogic;
using BrareLia.IOComm;
using BrareLia.DataAccess;
using BrareLia.Controls;

namespace BrareLia.Forms
{
    partial class frmPGC2Upload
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPGC2Upload));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssLab = new System.Windows.Forms.ToolStripStatusLabel();
            this.DGVDataInfo = new System.Windows.Forms.DataGridView();
            this.ColNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColRecordName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColStartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColInterval = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColOperator = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSamples = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColNote = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitButtonUploadSelectedData = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButtonUploadAllData = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCancel = new System.Windows.Forms.ToolStripButton();
            this.loadingCircle = new LoadingCircle();
            this.tspMsg = new System.Windows.Forms.ToolStripProgressBar();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDataInfo)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssLab,
            this.tspMsg});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // tssLab
            // 
            this.tssLab.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.tssLab, "tssLab");
            this.tssLab.Margin = new System.Windows.Forms.Padding(4, 1, 4, 0);
            this.tssLab.Name = "tssLab";
            // 
            // DGVDataInfo
            // 
            this.DGVDataInfo.AllowUserToAddRows = false;
            this.DGVDataInfo.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.DGVDataInfo.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGVDataInfo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DGVDataInfo.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.DGVDataInfo.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.DGVDataInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DGVDataInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 10.5F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGVDataInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DGVDataInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDataInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColNo,
            this.ColID,
            this.ColRecordName,
            this.ColStartTime,
            this.ColInterval,
            this.ColOperator,
            this.ColSamples,
            this.ColNote});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri", 10.5F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGVDataInfo.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.DGVDataInfo, "DGVDataInfo");
            this.DGVDataInfo.Name = "DGVDataInfo";
            this.DGVDataInfo.ReadOnly = true;
            this.DGVDataInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.PowderBlue;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGVDataInfo.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.DGVDataInfo.RowTemplate.Height = 23;
            this.DGVDataInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ColNo
            // 
            this.ColNo.FillWeight = 23.35025F;
            resources.ApplyResources(this.ColNo, "ColNo");
            this.ColNo.Name = "ColNo";
            this.ColNo.ReadOnly = true;
            // 
            // ColID
            // 
            this.ColID.FillWeight = 20.97967F;
            resources.ApplyResources(this.ColID, "ColID");
            this.ColID.Name = "ColID";
            this.ColID.ReadOnly = true;
            // 
            // ColRecordName
            // 
            this.ColRecordName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColRecordName.FillWeight = 50F;
            resources.ApplyResources(this.ColRecordName, "ColRecordName");
            this.ColRecordName.Name = "ColRecordName";
            this.ColRecordName.ReadOnly = true;
            // 
            // ColStartTime
            // 
            this.ColStartTime.FillWeight = 50.63729F;
            resources.ApplyResources(this.ColStartTime, "ColStartTime");
            this.ColStartTime.Name = "ColStartTime";
            this.ColStartTime.ReadOnly = true;
            // 
            // ColInterval
            // 
            this.ColInterval.FillWeight = 50.63729F;
            resources.ApplyResources(this.ColInterval, "ColInterval");
            this.ColInterval.Name = "ColInterval";
            this.ColInterval.ReadOnly = true;
            // 
            // ColOperator
            // 
            this.ColOperator.FillWeight = 50.63729F;
            resources.ApplyResources(this.ColOperator, "ColOperator");
            this.ColOperator.Name = "ColOperator";
            this.ColOperator.ReadOnly = true;
            // 
            // ColSamples
            // 
            this.ColSamples.FillWeight = 33.7582F;
            resources.ApplyResources(this.ColSamples, "ColSamples");
            this.ColSamples.Name = "ColSamples";
            this.ColSamples.ReadOnly = true;
            // 
            // ColNote
            // 
            this.ColNote.FillWeight = 30F;
            resources.ApplyResources(this.ColNote, "ColNote");
            this.ColNote.Name = "ColNote";
            this.ColNote.ReadOnly = true;
            // 
            // toolStrip
            // 
            this.toolStrip.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbRefresh,
            this.toolStripSeparator3,
            this.btnExport,
            this.toolStripSeparator2,
            this.toolStripSplitButtonUploadSelectedData,
            this.toolStripSplitButtonUploadAllData,
            this.toolStripSeparator4,
            this.tsbDelete,
            this.tsbClear,
            this.toolStripSeparator1,
            this.tsbCancel});
            this.toolStrip.Name = "toolStrip";
            // 
            // tsbRefresh
            // 
            resources.ApplyResources(this.tsbRefresh, "tsbRefresh");
            this.tsbRefresh.Image = global::BrareLia.Properties.Resources.refresh;
            this.tsbRefresh.Name = "tsbRefresh";
            this.tsbRefresh.Click += new System.EventHandler(this.tsbRefresh_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnExport
            // 
            this.btnExport.Image = global::BrareLia.Properties.Resources.import;
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.Click += new System.EventHandler(this.btnExportDatalogger_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripSplitButtonUploadSelectedData
            // 
            resources.ApplyResources(this.toolStripSplitButtonUploadSelectedData, "toolStripSplitButtonUploadSelectedData");
            this.toolStripSplitButtonUploadSelectedData.Image = global::BrareLia.Properties.Resources.upload;
            this.toolStripSplitButtonUploadSelectedData.Name = "toolStripSplitButtonUploadSelectedData";
            this.toolStripSplitButtonUploadSelectedData.Click += new System.EventHandler(this.toolStripSplitButtonUploadSelectedData_Click);
            // 
            // toolStripSplitButtonUploadAllData
            // 
            resources.ApplyResources(this.toolStripSplitButtonUploadAllData, "toolStripSplitButtonUploadAllData");
            this.toolStripSplitButtonUploadAllData.Image = global::BrareLia.Properties.Resources.up1;
            this.toolStripSplitButtonUploadAllData.Name = "toolStripSplitButtonUploadAllData";
            this.toolStripSplitButtonUploadAllData.Click += new System.EventHandler(this.toolStripSplitButtonUploadAllData_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // tsbDelete
            // 
            resources.ApplyResources(this.tsbDelete, "tsbDelete");
            this.tsbDelete.Image = global::BrareLia.Properties.Resources.delete;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // tsbClear
            // 
            resources.ApplyResources(this.tsbClear, "tsbClear");
            this.tsbClear.Image = global::BrareLia.Properties.Resources.Delete2;
            this.tsbClear.Name = "tsbClear";
            this.tsbClear.Click += new System.EventHandler(this.tsbClear_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbCancel
            // 
            resources.ApplyResources(this.tsbCancel, "tsbCancel");
            this.tsbCancel.Image = global::BrareLia.Properties.Resources.cancel;
            this.tsbCancel.Name = "tsbCancel";
            this.tsbCancel.Click += new System.EventHandler(this.tsbCancel_Click);
            // 
            // loadingCircle
            // 
            this.loadingCircle.Active = false;
            this.loadingCircle.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.loadingCircle.Color = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(39)))), ((int)(((byte)(175)))));
            this.loadingCircle.InnerCircleRadius = 60;
            resources.ApplyResources(this.loadingCircle, "loadingCircle");
            this.loadingCircle.Name = "loadingCircle";
            this.loadingCircle.NumberSpoke = 10;
            this.loadingCircle.OuterCircleRadius = 50;
            this.loadingCircle.RotationSpeed = 100;
            this.loadingCircle.SpokeThickness = 4;
            // 
            // tspMsg
            // 
            this.tspMsg.Name = "tspMsg";
            resources.ApplyResources(this.tspMsg, "tspMsg");
            // 
            // frmPGC2Upload
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.Controls.Add(this.DGVDataInfo);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.loadingCircle);
            this.Name = "frmPGC2Upload";
            this.Load += new System.EventHandler(this.frmUpload_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDataInfo)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tsbRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.ToolStripButton tsbClear;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbCancel;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tssLab;
        private System.Windows.Forms.ToolStripButton toolStripSplitButtonUploadSelectedData;
        private System.Windows.Forms.ToolStripButton toolStripSplitButtonUploadAllData;
        private System.Windows.Forms.DataGridView DGVDataInfo;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private LoadingCircle loadingCircle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColRecordName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColStartTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColInterval;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColOperator;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColSamples;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNote;
        private System.Windows.Forms.ToolStripProgressBar tspMsg;
    }
}
