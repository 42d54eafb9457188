namespace BrareLia.Forms
{
    partial class frm685Upload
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm685Upload));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbtnStartTime = new System.Windows.Forms.CheckBox();
            this.CbxNote = new System.Windows.Forms.ComboBox();
            this.LblNote = new System.Windows.Forms.Label();
            this.CbxOperator = new System.Windows.Forms.ComboBox();
            this.LblOperator = new System.Windows.Forms.Label();
            this.CbxRecordName = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dtEnd = new System.Windows.Forms.DateTimePicker();
            this.dtStart = new System.Windows.Forms.DateTimePicker();
            this.DGVDataInfo = new System.Windows.Forms.DataGridView();
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColRecordName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColStartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColOperator = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButtonUploadSelectedData = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButtonUploadAllData = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCancel = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDataInfo)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            this.groupBox1.Controls.Add(this.rbtnStartTime);
            this.groupBox1.Controls.Add(this.CbxNote);
            this.groupBox1.Controls.Add(this.LblNote);
            this.groupBox1.Controls.Add(this.CbxOperator);
            this.groupBox1.Controls.Add(this.LblOperator);
            this.groupBox1.Controls.Add(this.CbxRecordName);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.dtEnd);
            this.groupBox1.Controls.Add(this.dtStart);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbtnStartTime
            // 
            resources.ApplyResources(this.rbtnStartTime, "rbtnStartTime");
            this.rbtnStartTime.Name = "rbtnStartTime";
            this.rbtnStartTime.UseVisualStyleBackColor = true;
            // 
            // CbxNote
            // 
            resources.ApplyResources(this.CbxNote, "CbxNote");
            this.CbxNote.DropDownHeight = 104;
            this.CbxNote.FormattingEnabled = true;
            this.CbxNote.Name = "CbxNote";
            // 
            // LblNote
            // 
            resources.ApplyResources(this.LblNote, "LblNote");
            this.LblNote.Name = "LblNote";
            // 
            // CbxOperator
            // 
            resources.ApplyResources(this.CbxOperator, "CbxOperator");
            this.CbxOperator.DropDownHeight = 104;
            this.CbxOperator.FormattingEnabled = true;
            this.CbxOperator.Name = "CbxOperator";
            // 
            // LblOperator
            // 
            resources.ApplyResources(this.LblOperator, "LblOperator");
            this.LblOperator.Name = "LblOperator";
            // 
            // CbxRecordName
            // 
            resources.ApplyResources(this.CbxRecordName, "CbxRecordName");
            this.CbxRecordName.DropDownHeight = 104;
            this.CbxRecordName.FormattingEnabled = true;
            this.CbxRecordName.Name = "CbxRecordName";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dtEnd
            // 
            resources.ApplyResources(this.dtEnd, "dtEnd");
            this.dtEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEnd.Name = "dtEnd";
            // 
            // dtStart
            // 
            resources.ApplyResources(this.dtStart, "dtStart");
            this.dtStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtStart.Name = "dtStart";
            // 
            // DGVDataInfo
            // 
            resources.ApplyResources(this.DGVDataInfo, "DGVDataInfo");
            this.DGVDataInfo.AllowUserToAddRows = false;
            this.DGVDataInfo.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.AliceBlue;
            this.DGVDataInfo.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.DGVDataInfo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DGVDataInfo.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.DGVDataInfo.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.DGVDataInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DGVDataInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri", 10.5F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGVDataInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.DGVDataInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDataInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColID,
            this.ColRecordName,
            this.ColStartTime,
            this.ColOperator,
            this.ColType,
            this.ColFileName});
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Calibri", 10.5F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGVDataInfo.DefaultCellStyle = dataGridViewCellStyle4;
            this.DGVDataInfo.Name = "DGVDataInfo";
            this.DGVDataInfo.ReadOnly = true;
            this.DGVDataInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.PowderBlue;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGVDataInfo.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.DGVDataInfo.RowTemplate.Height = 23;
            this.DGVDataInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ColID
            // 
            this.ColID.FillWeight = 20F;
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
            this.ColStartTime.FillWeight = 30F;
            resources.ApplyResources(this.ColStartTime, "ColStartTime");
            this.ColStartTime.Name = "ColStartTime";
            this.ColStartTime.ReadOnly = true;
            // 
            // ColOperator
            // 
            this.ColOperator.FillWeight = 30F;
            resources.ApplyResources(this.ColOperator, "ColOperator");
            this.ColOperator.Name = "ColOperator";
            this.ColOperator.ReadOnly = true;
            // 
            // ColType
            // 
            this.ColType.FillWeight = 30F;
            resources.ApplyResources(this.ColType, "ColType");
            this.ColType.Name = "ColType";
            this.ColType.ReadOnly = true;
            // 
            // ColFileName
            // 
            resources.ApplyResources(this.ColFileName, "ColFileName");
            this.ColFileName.Name = "ColFileName";
            this.ColFileName.ReadOnly = true;
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbRefresh,
            this.toolStripSeparator3,
            this.toolStripButton1,
            this.toolStripSplitButtonUploadSelectedData,
            this.toolStripSplitButtonUploadAllData,
            this.toolStripSeparator4,
            this.tsbDelete,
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
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Image = global::BrareLia.Properties.Resources.import;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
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
            // frm685Upload
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.Controls.Add(this.DGVDataInfo);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip);
            this.Name = "frm685Upload";
            this.Load += new System.EventHandler(this.frm685Upload_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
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
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbCancel;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripButton toolStripSplitButtonUploadSelectedData;
        private System.Windows.Forms.ToolStripButton toolStripSplitButtonUploadAllData;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox rbtnStartTime;
        private System.Windows.Forms.ComboBox CbxNote;
        private System.Windows.Forms.Label LblNote;
        private System.Windows.Forms.ComboBox CbxOperator;
        private System.Windows.Forms.Label LblOperator;
        private System.Windows.Forms.ComboBox CbxRecordName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtEnd;
        private System.Windows.Forms.DateTimePicker dtStart;
        private System.Windows.Forms.DataGridView DGVDataInfo;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColRecordName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColStartTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColOperator;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFileName;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    }
}
