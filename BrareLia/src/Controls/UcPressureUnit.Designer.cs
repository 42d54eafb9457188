namespace BrareLia.Controls
{
    partial class UcPressureUnit
    {
        #region Designer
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.exButton1 = new BrareLia.Controls.ExButton();
            this.SuspendLayout();
            // 
            // exButton1
            // 
            this.exButton1.AdjustImageLocation = new System.Drawing.Point(0, 20);
            this.exButton1.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.exButton1.BackColor = System.Drawing.Color.Transparent;
            this.exButton1.CloseIcon = global::BrareLia.Properties.Resources.del48;
            this.exButton1.CloseIconSize = 32;
            this.exButton1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.exButton1.Image = global::BrareLia.Properties.Resources.add1;
            this.exButton1.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.exButton1.Location = new System.Drawing.Point(2, 2);
            this.exButton1.Name = "exButton1";
            this.exButton1.Press = false;
            this.exButton1.PressEnable = false;
            this.exButton1.ShowCloseIcon = false;
            this.exButton1.Size = new System.Drawing.Size(116, 116);
            this.exButton1.TabIndex = 1;
            this.exButton1.Text = "New Unit...";
            this.exButton1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UcPressureUnit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exButton1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UcPressureUnit";
            this.Size = new System.Drawing.Size(120, 120);
            this.ResumeLayout(false);

        }

        #endregion
        private ExButton exButton1;
        #endregion

    }
}
