namespace BrareLia
{
    partial class UcMeterPGC2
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
            this.components = new System.ComponentModel.Container();
            BrareLia.Controls.RoundGlossPainter roundGlossPainter1;
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcMeterPGC2));
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.realCurve = new System.Windows.Forms.DataVisualization.Charting.MyChart();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.BLETag = new System.Windows.Forms.Panel();
            this.btnLeak = new BrareLia.Controls.ExButton();
            this.BtnPause = new BrareLia.Controls.ExButton();
            this.linkLabelName = new System.Windows.Forms.LinkLabel();
            this.lbl760Module = new System.Windows.Forms.Label();
            this.btnUpload = new BrareLia.Controls.ExButton();
            this.lblTemperature = new System.Windows.Forms.Label();
            this.btnLog = new BrareLia.Controls.ExButton();
            this.btnExport = new BrareLia.Controls.ExButton();
            this.btnUnit = new BrareLia.Controls.ExButton();
            this.btnSet = new BrareLia.Controls.ExButton();
            this.btnClear = new BrareLia.Controls.ExButton();
            this.progressBarEx1 = new BrareLia.Controls.ProgressBarEx();
            this.plainBackgroundPainter1 = new BrareLia.Controls.PlainBackgroundPainter();
            this.plainBorderPainter1 = new BrareLia.Controls.PlainBorderPainter();
            this.plainProgressPainter1 = new BrareLia.Controls.PlainProgressPainter();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lblPressure = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.timerTwinkle = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            roundGlossPainter1 = new BrareLia.Controls.RoundGlossPainter();
            ((System.ComponentModel.ISupportInitialize)(this.realCurve)).BeginInit();
            this.pnlInfo.SuspendLayout();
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
            // realCurve
            // 
            this.realCurve.BackColor = System.Drawing.Color.Lavender;
            this.realCurve.BackSecondaryColor = System.Drawing.Color.White;
            this.realCurve.BorderlineColor = System.Drawing.Color.LightSteelBlue;
            this.realCurve.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this.realCurve.BorderlineWidth = 2;
            this.realCurve.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chartArea1.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            chartArea1.AxisX.IsLabelAutoFit = false;
            chartArea1.AxisX.LineColor = System.Drawing.Color.DarkGray;
            chartArea1.AxisX.MajorGrid.Interval = 0D;
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.DashDot;
            chartArea1.AxisX.MajorTickMark.LineColor = System.Drawing.Color.DarkGray;
            chartArea1.AxisX.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Horizontal;
            chartArea1.AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisX.TitleForeColor = System.Drawing.Color.Blue;
            chartArea1.AxisX2.MajorTickMark.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisY.IsLabelAutoFit = false;
            chartArea1.AxisY.LineColor = System.Drawing.Color.DarkGray;
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisY.MajorTickMark.LineColor = System.Drawing.Color.DarkGray;
            chartArea1.AxisY.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chartArea1.AxisY.TitleForeColor = System.Drawing.Color.Blue;
            chartArea1.Name = "ChartArea1";
            chartArea1.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.realCurve.ChartAreas.Add(chartArea1);
            resources.ApplyResources(this.realCurve, "realCurve");
            this.realCurve.Name = "realCurve";
            this.realCurve.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            series1.BorderWidth = 2;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.realCurve.Series.Add(series1);
            title1.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            title1.Text = "Sales Demo Version";
            this.realCurve.Titles.Add(title1);
            this.realCurve.Click += new System.EventHandler(this.label6_Click);
            this.realCurve.DoubleClick += new System.EventHandler(this.realCurve_DoubleClick);
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlInfo, "pnlInfo");
            this.pnlInfo.Controls.Add(this.BLETag);
            this.pnlInfo.Controls.Add(this.btnLeak);
            this.pnlInfo.Controls.Add(this.BtnPause);
            this.pnlInfo.Controls.Add(this.linkLabelName);
            this.pnlInfo.Controls.Add(this.lbl760Module);
            this.pnlInfo.Controls.Add(this.btnUpload);
            this.pnlInfo.Controls.Add(this.lblTemperature);
            this.pnlInfo.Controls.Add(this.btnLog);
            this.pnlInfo.Controls.Add(this.btnExport);
            this.pnlInfo.Controls.Add(this.btnUnit);
            this.pnlInfo.Controls.Add(this.btnSet);
            this.pnlInfo.Controls.Add(this.btnClear);
            this.pnlInfo.Controls.Add(this.progressBarEx1);
            this.pnlInfo.Controls.Add(this.textBox1);
            this.pnlInfo.Controls.Add(this.lblPressure);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Click += new System.EventHandler(this.label6_Click);
            this.pnlInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInfo_Paint);
            this.pnlInfo.DoubleClick += new System.EventHandler(this.realCurve_DoubleClick);
            // 
            // BLETag
            // 
            this.BLETag.BackColor = System.Drawing.Color.Transparent;
            this.BLETag.BackgroundImage = global::BrareLia.Properties.Resources.bluetooth;
            resources.ApplyResources(this.BLETag, "BLETag");
            this.BLETag.Name = "BLETag";
            // 
            // btnLeak
            // 
            this.btnLeak.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnLeak.BackColor = System.Drawing.Color.Transparent;
            this.btnLeak.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnLeak.CloseIcon")));
            resources.ApplyResources(this.btnLeak, "btnLeak");
            this.btnLeak.Image = global::BrareLia.Properties.Resources.Drop;
            this.btnLeak.Name = "btnLeak";
            this.btnLeak.Press = false;
            this.btnLeak.PressEnable = false;
            this.btnLeak.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnLeak, resources.GetString("btnLeak.ToolTip"));
            this.btnLeak.Click += new System.EventHandler(this.btnLeak_Click);
            // 
            // BtnPause
            // 
            this.BtnPause.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.BtnPause.BackColor = System.Drawing.Color.Transparent;
            this.BtnPause.CloseIcon = global::BrareLia.Properties.Resources.delete;
            resources.ApplyResources(this.BtnPause, "BtnPause");
            this.BtnPause.Image = global::BrareLia.Properties.Resources.suspend;
            this.BtnPause.Name = "BtnPause";
            this.BtnPause.Press = false;
            this.BtnPause.PressEnable = false;
            this.BtnPause.ShowCloseIcon = false;
            this.BtnPause.Tag = "0";
            this.toolTip1.SetToolTip(this.BtnPause, resources.GetString("BtnPause.ToolTip"));
            this.BtnPause.Click += new System.EventHandler(this.BtnPause_Click);
            // 
            // linkLabelName
            // 
            resources.ApplyResources(this.linkLabelName, "linkLabelName");
            this.linkLabelName.Name = "linkLabelName";
            this.linkLabelName.TabStop = true;
            this.linkLabelName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelName_LinkClicked);
            // 
            // lbl760Module
            // 
            resources.ApplyResources(this.lbl760Module, "lbl760Module");
            this.lbl760Module.Name = "lbl760Module";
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
            // lblTemperature
            // 
            resources.ApplyResources(this.lblTemperature, "lblTemperature");
            this.lblTemperature.Name = "lblTemperature";
            this.lblTemperature.Click += new System.EventHandler(this.label6_Click);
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
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.Click += new System.EventHandler(this.label6_Click);
            // 
            // lblPressure
            // 
            resources.ApplyResources(this.lblPressure, "lblPressure");
            this.lblPressure.BackColor = System.Drawing.Color.Transparent;
            this.lblPressure.Name = "lblPressure";
            this.lblPressure.TextAlignChanged += new System.EventHandler(this.lblPressure_SizeChanged);
            this.lblPressure.SizeChanged += new System.EventHandler(this.lblPressure_SizeChanged);
            this.lblPressure.Click += new System.EventHandler(this.label6_Click);
            this.lblPressure.DoubleClick += new System.EventHandler(this.realCurve_DoubleClick);
            // 
            // timerTwinkle
            // 
            this.timerTwinkle.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UcMeterPGC2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.realCurve);
            this.Controls.Add(this.pnlInfo);
            this.DisplayPressure = ((Selbera.Domain.Mechanics.Pressure)(resources.GetObject("$this.DisplayPressure")));
            this.DisplayTemperature = ((Selbera.Domain.Thermology.Temperature)(resources.GetObject("$this.DisplayTemperature")));
            this.DoubleBuffered = true;
            this.Name = "UcMeterPGC2";
            this.Load += new System.EventHandler(this.UcMeter_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.realCurve)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label lblPressure;
        private System.Windows.Forms.DataVisualization.Charting.MyChart realCurve;
        private BrareLia.Controls.ProgressBarEx progressBarEx1;
        private BrareLia.Controls.PlainBackgroundPainter plainBackgroundPainter1;
        private BrareLia.Controls.PlainBorderPainter plainBorderPainter1;
        private BrareLia.Controls.PlainProgressPainter plainProgressPainter1;
        private System.Windows.Forms.ToolTip toolTip1;
        private BrareLia.Controls.ExButton btnClear;
        private BrareLia.Controls.ExButton btnExport;
        private BrareLia.Controls.ExButton btnSet;
        private BrareLia.Controls.ExButton btnUnit;
        private System.Windows.Forms.Label lblTemperature;
        private BrareLia.Controls.ExButton btnUpload;
        private System.Windows.Forms.ToolTip toolTip2;
        private BrareLia.Controls.ExButton btnLog;
        private System.Windows.Forms.Label lbl760Module;
        private System.Windows.Forms.Timer timerTwinkle;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.LinkLabel linkLabelName;
        private BrareLia.Controls.ExButton BtnPause;
        private BrareLia.Controls.ExButton btnLeak;
        private System.Windows.Forms.Panel BLETag;
    }
}
