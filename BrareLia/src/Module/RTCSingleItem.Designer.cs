namespace BrareLia.Module
{
    partial class RTCSingleItem
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel PanelInside;
        private System.Windows.Forms.Panel DMpanel;
        private System.Windows.Forms.FlowLayoutPanel PanelTop;
        private System.Windows.Forms.Label LblModuleRange;
        private System.Windows.Forms.Label LblValueShow;
        private DMSkin.Controls.DMLabel dmLabel1;
        private System.Windows.Forms.DataVisualization.Charting.Chart PictrueZoom;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox pictureBox1;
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.PanelInside = new System.Windows.Forms.Panel();
            this.DMpanel = new System.Windows.Forms.Panel();
            this.dmLabel1 = new DMSkin.Controls.DMLabel();
            this.PanelTop = new System.Windows.Forms.FlowLayoutPanel();
            this.LblModuleRange = new System.Windows.Forms.Label();
            this.LblValueShow = new System.Windows.Forms.Label();
            this.PictrueZoom = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.PanelInside.SuspendLayout();
            this.DMpanel.SuspendLayout();
            this.PanelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictrueZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelInside
            // 
            this.PanelInside.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.PanelInside.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PanelInside.Controls.Add(this.DMpanel);
            this.PanelInside.Controls.Add(this.PanelTop);
            this.PanelInside.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelInside.Location = new System.Drawing.Point(0, 0);
            this.PanelInside.Name = "PanelInside";
            this.PanelInside.Size = new System.Drawing.Size(471, 32);
            this.PanelInside.TabIndex = 0;
            // 
            // DMpanel
            // 
            this.DMpanel.Controls.Add(this.dmLabel1);
            this.DMpanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.DMpanel.Location = new System.Drawing.Point(422, 0);
            this.DMpanel.Name = "DMpanel";
            this.DMpanel.Size = new System.Drawing.Size(45, 28);
            this.DMpanel.TabIndex = 1;
            // 
            // dmLabel1
            // 
            this.dmLabel1.BackColor = System.Drawing.Color.Transparent;
            this.dmLabel1.DM_Color = System.Drawing.Color.Black;
            this.dmLabel1.DM_Font_Size = 18F;
            this.dmLabel1.DM_Key = DMSkin.Controls.DMLabelKey.numOk;
            this.dmLabel1.DM_Text = "\uF205";
            this.dmLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dmLabel1.Location = new System.Drawing.Point(0, 0);
            this.dmLabel1.Name = "dmLabel1";
            this.dmLabel1.Size = new System.Drawing.Size(45, 28);
            this.dmLabel1.TabIndex = 0;
            this.dmLabel1.Text = "dmLabel1";
            this.dmLabel1.Click += new System.EventHandler(this.dmLabel1_Click);
            // 
            // PanelTop
            // 
            this.PanelTop.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.PanelTop.Controls.Add(this.LblModuleRange);
            this.PanelTop.Controls.Add(this.LblValueShow);
            this.PanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelTop.Location = new System.Drawing.Point(0, 0);
            this.PanelTop.Name = "PanelTop";
            this.PanelTop.Size = new System.Drawing.Size(467, 28);
            this.PanelTop.TabIndex = 0;
            // 
            // LblModuleRange
            // 
            this.LblModuleRange.AutoSize = true;
            this.LblModuleRange.BackColor = System.Drawing.Color.Transparent;
            this.LblModuleRange.Font = new System.Drawing.Font("Calibri", 12F);
            this.LblModuleRange.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblModuleRange.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LblModuleRange.Location = new System.Drawing.Point(3, 4);
            this.LblModuleRange.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.LblModuleRange.Name = "LblModuleRange";
            this.LblModuleRange.Size = new System.Drawing.Size(145, 19);
            this.LblModuleRange.TabIndex = 23;
            this.LblModuleRange.Text = "        模块量程          ";
            this.LblModuleRange.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // LblValueShow
            // 
            this.LblValueShow.AutoSize = true;
            this.LblValueShow.Font = new System.Drawing.Font("Calibri", 15F, System.Drawing.FontStyle.Bold);
            this.LblValueShow.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.LblValueShow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LblValueShow.Location = new System.Drawing.Point(154, 4);
            this.LblValueShow.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.LblValueShow.Name = "LblValueShow";
            this.LblValueShow.Size = new System.Drawing.Size(217, 24);
            this.LblValueShow.TabIndex = 28;
            this.LblValueShow.Text = "  19.6Kpa                          ";
            // 
            // PictrueZoom
            // 
            this.PictrueZoom.BackColor = System.Drawing.Color.Lavender;
            this.PictrueZoom.BackSecondaryColor = System.Drawing.Color.White;
            this.PictrueZoom.BorderlineColor = System.Drawing.Color.LightSteelBlue;
            this.PictrueZoom.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this.PictrueZoom.BorderlineWidth = 2;
            this.PictrueZoom.BorderSkin.PageColor = System.Drawing.Color.Transparent;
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
            this.PictrueZoom.ChartAreas.Add(chartArea1);
            this.PictrueZoom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PictrueZoom.Location = new System.Drawing.Point(0, 32);
            this.PictrueZoom.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.PictrueZoom.Name = "PictrueZoom";
            this.PictrueZoom.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            series1.BorderWidth = 2;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.PictrueZoom.Series.Add(series1);
            this.PictrueZoom.Size = new System.Drawing.Size(471, 138);
            this.PictrueZoom.TabIndex = 18;
            this.PictrueZoom.Text = "chart1";
            title1.Font = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            title1.Text = "Sales Demo Version";
            this.PictrueZoom.Titles.Add(title1);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = global::BrareLia.Properties.Resources.Nodatatodisplay;
            this.pictureBox1.Location = new System.Drawing.Point(0, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(471, 138);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // RTCSingleItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.PictrueZoom);
            this.Controls.Add(this.PanelInside);
            this.Name = "RTCSingleItem";
            this.Size = new System.Drawing.Size(471, 170);
            this.PanelInside.ResumeLayout(false);
            this.DMpanel.ResumeLayout(false);
            this.PanelTop.ResumeLayout(false);
            this.PanelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictrueZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
