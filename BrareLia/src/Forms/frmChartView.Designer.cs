namespace BrareLia.Forms
{
    partial class frmChartView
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChartView));
            this.chartViewer = new ConstKit.Windows.Drawing.Chart();
            this.SuspendLayout();
            // 
            // chartViewer
            // 
            this.chartViewer.AutoTraceLineTimerEnabled = true;
            this.chartViewer.AutoTraceLineTimerInterval = 15;
            this.chartViewer.AxisColor = System.Drawing.Color.RoyalBlue;
            this.chartViewer.AxisFont = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chartViewer.AxisWidth = 1F;
            this.chartViewer.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.chartViewer, "chartViewer");
            this.chartViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.chartViewer.CaptionFont = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chartViewer.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            this.chartViewer.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
            this.chartViewer.GridCellHeight = 30;
            this.chartViewer.GridCellWidth = 30;
            this.chartViewer.GridLineColor = System.Drawing.Color.Gainsboro;
            this.chartViewer.GridLineVisible = true;
            this.chartViewer.GridLineWidth = 1F;
            this.chartViewer.ImportButtonVisible = false;
            this.chartViewer.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
            this.chartViewer.Language = ConstKit.Windows.Drawing.Language.ZH_CN;
            this.chartViewer.MapEnabled = true;
            this.chartViewer.MapSize = new System.Drawing.Size(150, 100);
            this.chartViewer.MapVisible = false;
            this.chartViewer.MouseCrossLineVisible = true;
            this.chartViewer.Name = "chartViewer";
            this.chartViewer.PaletteMovingSpeed = 1;
            this.chartViewer.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
            this.chartViewer.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            this.chartViewer.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.chartViewer.XCaption = "Time(min)";
            this.chartViewer.XCoordinateDirectionVertical = false;
            this.chartViewer.XDecimalPalces = 2;
            this.chartViewer.XOriginValue = 0D;
            this.chartViewer.XScale = 0.5D;
            this.chartViewer.XZoomScale = 10;
            this.chartViewer.YCaption = "Pressure";
            this.chartViewer.YDecimalPalces = 2;
            this.chartViewer.YOriginValue = 0D;
            this.chartViewer.YScale = 0.5D;
            this.chartViewer.YZoomScale = 10;
            // 
            // frmChartView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chartViewer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmChartView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion

        private ConstKit.Windows.Drawing.Chart chartViewer;
    }
}
