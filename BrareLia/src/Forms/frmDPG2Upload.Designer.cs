namespace BrareLia.Forms
{
    partial class frmDPG2Upload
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
            this.lblStateCaption = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.lblIntervalCaption = new System.Windows.Forms.Label();
            this.lblInterval = new System.Windows.Forms.Label();
            this.lblCapacityCaption = new System.Windows.Forms.Label();
            this.lblCapacity = new System.Windows.Forms.Label();
            this.lblDataCountsCaption = new System.Windows.Forms.Label();
            this.lblDataCounts = new System.Windows.Forms.Label();
            this.lblDateTimeCaption = new System.Windows.Forms.Label();
            this.lblDateTime = new System.Windows.Forms.Label();
            this.rbtOn = new System.Windows.Forms.RadioButton();
            this.rbtOff = new System.Windows.Forms.RadioButton();
            this.btnLogging = new System.Windows.Forms.Button();
            this.nudInterval = new System.Windows.Forms.NumericUpDown();
            this.btnInterval = new System.Windows.Forms.Button();
            this.dtpDateTime = new System.Windows.Forms.DateTimePicker();
            this.btnDateTime = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            this.SuspendLayout();
            this.lblStateCaption.AutoSize = true;
            this.lblStateCaption.Location = new System.Drawing.Point(12, 12);
            this.lblStateCaption.Name = "lblStateCaption";
            this.lblStateCaption.Text = "State";
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(110, 12);
            this.lblState.Name = "lblState";
            this.lblIntervalCaption.AutoSize = true;
            this.lblIntervalCaption.Location = new System.Drawing.Point(12, 36);
            this.lblIntervalCaption.Name = "lblIntervalCaption";
            this.lblIntervalCaption.Text = "Interval";
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new System.Drawing.Point(110, 36);
            this.lblInterval.Name = "lblInterval";
            this.lblCapacityCaption.AutoSize = true;
            this.lblCapacityCaption.Location = new System.Drawing.Point(12, 60);
            this.lblCapacityCaption.Name = "lblCapacityCaption";
            this.lblCapacityCaption.Text = "Free space";
            this.lblCapacity.AutoSize = true;
            this.lblCapacity.Location = new System.Drawing.Point(110, 60);
            this.lblCapacity.Name = "lblCapacity";
            this.lblDataCountsCaption.AutoSize = true;
            this.lblDataCountsCaption.Location = new System.Drawing.Point(12, 84);
            this.lblDataCountsCaption.Name = "lblDataCountsCaption";
            this.lblDataCountsCaption.Text = "Records";
            this.lblDataCounts.AutoSize = true;
            this.lblDataCounts.Location = new System.Drawing.Point(110, 84);
            this.lblDataCounts.Name = "lblDataCounts";
            this.lblDateTimeCaption.AutoSize = true;
            this.lblDateTimeCaption.Location = new System.Drawing.Point(12, 108);
            this.lblDateTimeCaption.Name = "lblDateTimeCaption";
            this.lblDateTimeCaption.Text = "Clock";
            this.lblDateTime.AutoSize = true;
            this.lblDateTime.Location = new System.Drawing.Point(110, 108);
            this.lblDateTime.Name = "lblDateTime";
            // 
            // rbtOn
            // 
            this.rbtOn.Location = new System.Drawing.Point(12, 136);
            this.rbtOn.Name = "rbtOn";
            this.rbtOn.Size = new System.Drawing.Size(50, 20);
            this.rbtOn.TabIndex = 0;
            this.rbtOn.Text = "ON";
            // 
            // rbtOff
            // 
            this.rbtOff.Location = new System.Drawing.Point(70, 136);
            this.rbtOff.Name = "rbtOff";
            this.rbtOff.Size = new System.Drawing.Size(50, 20);
            this.rbtOff.TabIndex = 1;
            this.rbtOff.Text = "OFF";
            // 
            // btnLogging
            // 
            this.btnLogging.Location = new System.Drawing.Point(230, 133);
            this.btnLogging.Name = "btnLogging";
            this.btnLogging.Size = new System.Drawing.Size(90, 25);
            this.btnLogging.TabIndex = 2;
            this.btnLogging.Text = "Logging";
            this.btnLogging.Click += new System.EventHandler(this.btnLogging_Click);
            // 
            // nudInterval
            // 
            this.nudInterval.Location = new System.Drawing.Point(12, 168);
            this.nudInterval.Name = "nudInterval";
            this.nudInterval.Size = new System.Drawing.Size(100, 21);
            this.nudInterval.TabIndex = 3;
            this.nudInterval.DecimalPlaces = 1;
            this.nudInterval.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nudInterval.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nudInterval.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.nudInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnInterval
            // 
            this.btnInterval.Location = new System.Drawing.Point(230, 165);
            this.btnInterval.Name = "btnInterval";
            this.btnInterval.Size = new System.Drawing.Size(90, 25);
            this.btnInterval.TabIndex = 4;
            this.btnInterval.Text = "Interval";
            this.btnInterval.Click += new System.EventHandler(this.btnInterval_Click);
            // 
            // dtpDateTime
            // 
            this.dtpDateTime.Location = new System.Drawing.Point(12, 200);
            this.dtpDateTime.Name = "dtpDateTime";
            this.dtpDateTime.Size = new System.Drawing.Size(200, 21);
            this.dtpDateTime.TabIndex = 5;
            this.dtpDateTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            // 
            // btnDateTime
            // 
            this.btnDateTime.Location = new System.Drawing.Point(230, 197);
            this.btnDateTime.Name = "btnDateTime";
            this.btnDateTime.Size = new System.Drawing.Size(90, 25);
            this.btnDateTime.TabIndex = 6;
            this.btnDateTime.Text = "Set clock";
            this.btnDateTime.Click += new System.EventHandler(this.btnDateTime_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(12, 240);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(90, 25);
            this.btnRefresh.TabIndex = 7;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(121, 240);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 25);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(230, 240);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 25);
            this.btnClose.TabIndex = 9;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmDPG2Upload
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 277);
            this.Controls.Add(this.lblStateCaption);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblIntervalCaption);
            this.Controls.Add(this.lblInterval);
            this.Controls.Add(this.lblCapacityCaption);
            this.Controls.Add(this.lblCapacity);
            this.Controls.Add(this.lblDataCountsCaption);
            this.Controls.Add(this.lblDataCounts);
            this.Controls.Add(this.lblDateTimeCaption);
            this.Controls.Add(this.lblDateTime);
            this.Controls.Add(this.rbtOn);
            this.Controls.Add(this.rbtOff);
            this.Controls.Add(this.btnLogging);
            this.Controls.Add(this.nudInterval);
            this.Controls.Add(this.btnInterval);
            this.Controls.Add(this.dtpDateTime);
            this.Controls.Add(this.btnDateTime);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDPG2Upload";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.frmDPG2Upload_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblStateCaption;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Label lblIntervalCaption;
        private System.Windows.Forms.Label lblInterval;
        private System.Windows.Forms.Label lblCapacityCaption;
        private System.Windows.Forms.Label lblCapacity;
        private System.Windows.Forms.Label lblDataCountsCaption;
        private System.Windows.Forms.Label lblDataCounts;
        private System.Windows.Forms.Label lblDateTimeCaption;
        private System.Windows.Forms.Label lblDateTime;
        private System.Windows.Forms.RadioButton rbtOn;
        private System.Windows.Forms.RadioButton rbtOff;
        private System.Windows.Forms.Button btnLogging;
        private System.Windows.Forms.NumericUpDown nudInterval;
        private System.Windows.Forms.Button btnInterval;
        private System.Windows.Forms.DateTimePicker dtpDateTime;
        private System.Windows.Forms.Button btnDateTime;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnClose;
    }
}
