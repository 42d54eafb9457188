namespace BrareLia
{
    partial class UcMeter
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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcMeter));
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.realCurve = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lblPressure = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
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
            BrareLia.Controls.RoundGlossPainter roundGlossPainter1 = new BrareLia.Controls.RoundGlossPainter();
            ((System.ComponentModel.ISupportInitialize)(this.realCurve)).BeginInit();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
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
            this.lblPressure.SizeChanged += new System.EventHandler(this.lblPressure_SizeChanged);
            this.lblPressure.Click += new System.EventHandler(this.label6_Click);
            this.lblPressure.DoubleClick += new System.EventHandler(this.realCurve_DoubleClick);
            // 
            // lblTemperature
            // 
            resources.ApplyResources(this.lblTemperature, "lblTemperature");
            this.lblTemperature.Name = "lblTemperature";
            // 
            // btnLog
            // 
            this.btnLog.AdjustImageLocation = new System.Drawing.Point(0, 0);
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.BackColor = System.Drawing.Color.Transparent;
            this.btnLog.CloseIcon = global::BrareLia.Properties.Resources.delete;
            this.btnLog.Image = global::BrareLia.Properties.Resources.ballgreen;
            this.btnLog.Name = "btnLog";
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Tag = "0";
            this.toolTip1.SetToolTip(this.btnLog, resources.GetString("btnLog.ToolTip"));
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // btnExport
            // 
            this.btnExport.AdjustImageLocation = new System.Drawing.Point(0, 0);
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnExport.CloseIcon")));
            this.btnExport.Image = global::BrareLia.Properties.Resources.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUnit
            // 
            this.btnUnit.AdjustImageLocation = new System.Drawing.Point(0, 0);
            resources.ApplyResources(this.btnUnit, "btnUnit");
            this.btnUnit.BackColor = System.Drawing.Color.Transparent;
            this.btnUnit.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUnit.CloseIcon")));
            this.btnUnit.Image = global::BrareLia.Properties.Resources.unit28;
            this.btnUnit.Name = "btnUnit";
            this.btnUnit.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnUnit, resources.GetString("btnUnit.ToolTip"));
            this.btnUnit.Click += new System.EventHandler(this.btnUnit_Click);
            // 
            // btnSet
            // 
            this.btnSet.AdjustImageLocation = new System.Drawing.Point(0, 0);
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.BackColor = System.Drawing.Color.Transparent;
            this.btnSet.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnSet.CloseIcon")));
            this.btnSet.Image = global::BrareLia.Properties.Resources.applications;
            this.btnSet.Name = "btnSet";
            this.btnSet.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip"));
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnClear
            // 
            this.btnClear.AdjustImageLocation = new System.Drawing.Point(0, 0);
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            this.btnClear.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnClear.CloseIcon")));
            this.btnClear.Image = global::BrareLia.Properties.Resources.cut;
            this.btnClear.Name = "btnClear";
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
            // roundGlossPainter1
            // 
            roundGlossPainter1.AlphaHigh = 240;
            roundGlossPainter1.AlphaLow = 0;
            roundGlossPainter1.Color = System.Drawing.Color.Honeydew;
            roundGlossPainter1.Style = BrareLia.Controls.GlossStyle.Both;
            roundGlossPainter1.Successor = null;
            roundGlossPainter1.TaperHeight = 4;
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
            // UcMeter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.realCurve);
            this.Controls.Add(this.pnlInfo);
            this.DoubleBuffered = true;
            this.Name = "UcMeter";
            this.Load += new System.EventHandler(this.UcMeter_Load);
            ((System.ComponentModel.ISupportInitialize)(this.realCurve)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label lblPressure;
        private System.Windows.Forms.DataVisualization.Charting.Chart realCurve;
        private BrareLia.Controls.ProgressBarEx progressBarEx1;
        private BrareLia.Controls.PlainBackgroundPainter plainBackgroundPainter1;
        private BrareLia.Controls.PlainBorderPainter plainBorderPainter1;
        private BrareLia.Controls.PlainProgressPainter plainProgressPainter1;
        private System.Windows.Forms.ToolTip toolTip1;
        private BrareLia.Controls.ExButton btnClear;
        private BrareLia.Controls.ExButton btnLog;
        private BrareLia.Controls.ExButton btnExport;
        private BrareLia.Controls.ExButton btnSet;
        private BrareLia.Controls.ExButton btnUnit;
        private System.Windows.Forms.Label lblTemperature;
    }
}
