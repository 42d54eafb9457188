namespace BrareLia.Forms
{
    partial class frmDPGUpload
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDPGUpload));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tap681 = new System.Windows.Forms.TabPage();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.cboUnit = new System.Windows.Forms.ComboBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.rbtK = new System.Windows.Forms.RadioButton();
            this.rbtF = new System.Windows.Forms.RadioButton();
            this.rbtC = new System.Windows.Forms.RadioButton();
            this.lblPercent = new System.Windows.Forms.Label();
            this.pgBarPercent = new System.Windows.Forms.ProgressBar();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnUploadExport = new System.Windows.Forms.Button();
            this.btnUploadToDataBase = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.dtpDateTime = new System.Windows.Forms.DateTimePicker();
            this.lblIntervalUnit = new System.Windows.Forms.Label();
            this.nudInterval = new System.Windows.Forms.NumericUpDown();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbtOff = new System.Windows.Forms.RadioButton();
            this.rbtOn = new System.Windows.Forms.RadioButton();
            this.btnDateTime = new System.Windows.Forms.Button();
            this.btnInterval = new System.Windows.Forms.Button();
            this.btnLogging = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lblDateTime = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.lblDataCounts = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.lblCapacity = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lblInterval = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tap681.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tap681);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tap681
            // 
            this.tap681.Controls.Add(this.groupBox8);
            this.tap681.Controls.Add(this.groupBox7);
            this.tap681.Controls.Add(this.groupBox6);
            resources.ApplyResources(this.tap681, "tap681");
            this.tap681.Name = "tap681";
            this.tap681.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.groupBox10);
            this.groupBox8.Controls.Add(this.groupBox9);
            this.groupBox8.Controls.Add(this.lblPercent);
            this.groupBox8.Controls.Add(this.pgBarPercent);
            this.groupBox8.Controls.Add(this.btnDelete);
            this.groupBox8.Controls.Add(this.btnUploadExport);
            this.groupBox8.Controls.Add(this.btnUploadToDataBase);
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.cboUnit);
            resources.ApplyResources(this.groupBox10, "groupBox10");
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.TabStop = false;
            // 
            // cboUnit
            // 
            this.cboUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnit.FormattingEnabled = true;
            resources.ApplyResources(this.cboUnit, "cboUnit");
            this.cboUnit.Name = "cboUnit";
            this.cboUnit.SelectedIndexChanged += new System.EventHandler(this.cboUnit_SelectedIndexChanged);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.rbtK);
            this.groupBox9.Controls.Add(this.rbtF);
            this.groupBox9.Controls.Add(this.rbtC);
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // rbtK
            // 
            resources.ApplyResources(this.rbtK, "rbtK");
            this.rbtK.Name = "rbtK";
            this.rbtK.TabStop = true;
            this.rbtK.UseVisualStyleBackColor = true;
            // 
            // rbtF
            // 
            resources.ApplyResources(this.rbtF, "rbtF");
            this.rbtF.Name = "rbtF";
            this.rbtF.TabStop = true;
            this.rbtF.UseVisualStyleBackColor = true;
            // 
            // rbtC
            // 
            resources.ApplyResources(this.rbtC, "rbtC");
            this.rbtC.Checked = true;
            this.rbtC.Name = "rbtC";
            this.rbtC.TabStop = true;
            this.rbtC.UseVisualStyleBackColor = true;
            // 
            // lblPercent
            // 
            resources.ApplyResources(this.lblPercent, "lblPercent");
            this.lblPercent.Name = "lblPercent";
            // 
            // pgBarPercent
            // 
            resources.ApplyResources(this.pgBarPercent, "pgBarPercent");
            this.pgBarPercent.Name = "pgBarPercent";
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnUploadExport
            // 
            resources.ApplyResources(this.btnUploadExport, "btnUploadExport");
            this.btnUploadExport.Name = "btnUploadExport";
            this.btnUploadExport.UseVisualStyleBackColor = true;
            this.btnUploadExport.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // btnUploadToDataBase
            // 
            resources.ApplyResources(this.btnUploadToDataBase, "btnUploadToDataBase");
            this.btnUploadToDataBase.Name = "btnUploadToDataBase";
            this.btnUploadToDataBase.UseVisualStyleBackColor = true;
            this.btnUploadToDataBase.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.dtpDateTime);
            this.groupBox7.Controls.Add(this.lblIntervalUnit);
            this.groupBox7.Controls.Add(this.nudInterval);
            this.groupBox7.Controls.Add(this.panel1);
            this.groupBox7.Controls.Add(this.btnDateTime);
            this.groupBox7.Controls.Add(this.btnInterval);
            this.groupBox7.Controls.Add(this.btnLogging);
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // dtpDateTime
            // 
            resources.ApplyResources(this.dtpDateTime, "dtpDateTime");
            this.dtpDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDateTime.Name = "dtpDateTime";
            this.dtpDateTime.Value = new System.DateTime(2014, 9, 24, 0, 0, 0, 0);
            // 
            // lblIntervalUnit
            // 
            resources.ApplyResources(this.lblIntervalUnit, "lblIntervalUnit");
            this.lblIntervalUnit.Name = "lblIntervalUnit";
            // 
            // nudInterval
            // 
            resources.ApplyResources(this.nudInterval, "nudInterval");
            this.nudInterval.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.nudInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudInterval.Name = "nudInterval";
            this.nudInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbtOff);
            this.panel1.Controls.Add(this.rbtOn);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbtOff
            // 
            resources.ApplyResources(this.rbtOff, "rbtOff");
            this.rbtOff.Name = "rbtOff";
            this.rbtOff.TabStop = true;
            this.rbtOff.UseVisualStyleBackColor = true;
            // 
            // rbtOn
            // 
            resources.ApplyResources(this.rbtOn, "rbtOn");
            this.rbtOn.Name = "rbtOn";
            this.rbtOn.TabStop = true;
            this.rbtOn.UseVisualStyleBackColor = true;
            // 
            // btnDateTime
            // 
            resources.ApplyResources(this.btnDateTime, "btnDateTime");
            this.btnDateTime.Name = "btnDateTime";
            this.btnDateTime.UseVisualStyleBackColor = true;
            this.btnDateTime.Click += new System.EventHandler(this.btnDateTime_Click);
            // 
            // btnInterval
            // 
            resources.ApplyResources(this.btnInterval, "btnInterval");
            this.btnInterval.Name = "btnInterval";
            this.btnInterval.UseVisualStyleBackColor = true;
            this.btnInterval.Click += new System.EventHandler(this.btnInterval_Click);
            // 
            // btnLogging
            // 
            resources.ApplyResources(this.btnLogging, "btnLogging");
            this.btnLogging.Name = "btnLogging";
            this.btnLogging.UseVisualStyleBackColor = true;
            this.btnLogging.Click += new System.EventHandler(this.btnLogging_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.btnRefresh);
            this.groupBox6.Controls.Add(this.lblDateTime);
            this.groupBox6.Controls.Add(this.label19);
            this.groupBox6.Controls.Add(this.lblDataCounts);
            this.groupBox6.Controls.Add(this.label17);
            this.groupBox6.Controls.Add(this.lblCapacity);
            this.groupBox6.Controls.Add(this.label15);
            this.groupBox6.Controls.Add(this.lblInterval);
            this.groupBox6.Controls.Add(this.label13);
            this.groupBox6.Controls.Add(this.lblState);
            this.groupBox6.Controls.Add(this.label4);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lblDateTime
            // 
            resources.ApplyResources(this.lblDateTime, "lblDateTime");
            this.lblDateTime.Name = "lblDateTime";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // lblDataCounts
            // 
            resources.ApplyResources(this.lblDataCounts, "lblDataCounts");
            this.lblDataCounts.Name = "lblDataCounts";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // lblCapacity
            // 
            resources.ApplyResources(this.lblCapacity, "lblCapacity");
            this.lblCapacity.Name = "lblCapacity";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // lblInterval
            // 
            resources.ApplyResources(this.lblInterval, "lblInterval");
            this.lblInterval.Name = "lblInterval";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // lblState
            // 
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmDPGUpload
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDPGUpload";
            this.Load += new System.EventHandler(this.frmUploadData_Load);
            this.tabControl1.ResumeLayout(false);
            this.tap681.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tap681;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.ComboBox cboUnit;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.RadioButton rbtK;
        private System.Windows.Forms.RadioButton rbtF;
        private System.Windows.Forms.RadioButton rbtC;
        private System.Windows.Forms.Label lblPercent;
        private System.Windows.Forms.ProgressBar pgBarPercent;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnUploadExport;
        private System.Windows.Forms.Button btnUploadToDataBase;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.DateTimePicker dtpDateTime;
        private System.Windows.Forms.Label lblIntervalUnit;
        private System.Windows.Forms.NumericUpDown nudInterval;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbtOff;
        private System.Windows.Forms.RadioButton rbtOn;
        private System.Windows.Forms.Button btnDateTime;
        private System.Windows.Forms.Button btnInterval;
        private System.Windows.Forms.Button btnLogging;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label lblDateTime;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label lblDataCounts;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lblCapacity;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lblInterval;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnClose;
    }
}
