namespace BrareLia.BizLogic
{
    partial class UcChannel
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelHeader = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.labTag = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.ATM = new System.Windows.Forms.CheckBox();
            this.TEMP = new System.Windows.Forms.CheckBox();
            this.EPMA = new System.Windows.Forms.CheckBox();
            this.EPMB = new System.Windows.Forms.CheckBox();
            this.EPMA_B = new System.Windows.Forms.CheckBox();
            this.ACM = new System.Windows.Forms.CheckBox();
            this.EM_ELEC = new System.Windows.Forms.CheckBox();
            this.TCA = new System.Windows.Forms.CheckBox();
            this.RTDA = new System.Windows.Forms.CheckBox();
            this.button_Ok = new System.Windows.Forms.Button();
            this.panelHeader.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.btnClose);
            this.panelHeader.Controls.Add(this.labTag);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(304, 68);
            this.panelHeader.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = global::BrareLia.Properties.Resources.delete_small;
            this.btnClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnClose.Location = new System.Drawing.Point(283, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(13, 17);
            this.btnClose.TabIndex = 1;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // labTag
            // 
            this.labTag.AutoSize = true;
            this.labTag.Font = new System.Drawing.Font("微软雅黑", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTag.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(120)))), ((int)(((byte)(0)))));
            this.labTag.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labTag.Location = new System.Drawing.Point(10, 24);
            this.labTag.Name = "labTag";
            this.labTag.Size = new System.Drawing.Size(172, 35);
            this.labTag.TabIndex = 0;
            this.labTag.Text = "ChannelInfo";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.ATM);
            this.flowLayoutPanel1.Controls.Add(this.TEMP);
            this.flowLayoutPanel1.Controls.Add(this.EPMA);
            this.flowLayoutPanel1.Controls.Add(this.EPMB);
            this.flowLayoutPanel1.Controls.Add(this.EPMA_B);
            this.flowLayoutPanel1.Controls.Add(this.ACM);
            this.flowLayoutPanel1.Controls.Add(this.EM_ELEC);
            this.flowLayoutPanel1.Controls.Add(this.TCA);
            this.flowLayoutPanel1.Controls.Add(this.RTDA);
            this.flowLayoutPanel1.Controls.Add(this.button_Ok);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(1, 69);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(303, 491);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // ATM
            // 
            this.ATM.AutoSize = true;
            this.ATM.Location = new System.Drawing.Point(5, 10);
            this.ATM.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.ATM.Name = "ATM";
            this.ATM.Size = new System.Drawing.Size(78, 16);
            this.ATM.TabIndex = 0;
            this.ATM.Text = "checkBox1";
            this.ATM.UseVisualStyleBackColor = true;
            // 
            // TEMP
            // 
            this.TEMP.AutoSize = true;
            this.TEMP.Location = new System.Drawing.Point(5, 41);
            this.TEMP.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.TEMP.Name = "TEMP";
            this.TEMP.Size = new System.Drawing.Size(78, 16);
            this.TEMP.TabIndex = 1;
            this.TEMP.Text = "checkBox2";
            this.TEMP.UseVisualStyleBackColor = true;
            // 
            // EPMA
            // 
            this.EPMA.AutoSize = true;
            this.EPMA.Location = new System.Drawing.Point(5, 72);
            this.EPMA.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.EPMA.Name = "EPMA";
            this.EPMA.Size = new System.Drawing.Size(78, 16);
            this.EPMA.TabIndex = 2;
            this.EPMA.Text = "checkBox3";
            this.EPMA.UseVisualStyleBackColor = true;
            // 
            // EPMB
            // 
            this.EPMB.AutoSize = true;
            this.EPMB.Location = new System.Drawing.Point(5, 103);
            this.EPMB.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.EPMB.Name = "EPMB";
            this.EPMB.Size = new System.Drawing.Size(78, 16);
            this.EPMB.TabIndex = 3;
            this.EPMB.Text = "checkBox4";
            this.EPMB.UseVisualStyleBackColor = true;
            // 
            // EPMA_B
            // 
            this.EPMA_B.AutoSize = true;
            this.EPMA_B.Location = new System.Drawing.Point(5, 134);
            this.EPMA_B.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.EPMA_B.Name = "EPMA_B";
            this.EPMA_B.Size = new System.Drawing.Size(78, 16);
            this.EPMA_B.TabIndex = 4;
            this.EPMA_B.Text = "checkBox5";
            this.EPMA_B.UseVisualStyleBackColor = true;
            // 
            // ACM
            // 
            this.ACM.AutoSize = true;
            this.ACM.Location = new System.Drawing.Point(5, 165);
            this.ACM.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.ACM.Name = "ACM";
            this.ACM.Size = new System.Drawing.Size(78, 16);
            this.ACM.TabIndex = 5;
            this.ACM.Text = "checkBox6";
            this.ACM.UseVisualStyleBackColor = true;
            // 
            // EM_ELEC
            // 
            this.EM_ELEC.AutoSize = true;
            this.EM_ELEC.Location = new System.Drawing.Point(5, 196);
            this.EM_ELEC.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.EM_ELEC.Name = "EM_ELEC";
            this.EM_ELEC.Size = new System.Drawing.Size(78, 16);
            this.EM_ELEC.TabIndex = 6;
            this.EM_ELEC.Text = "checkBox7";
            this.EM_ELEC.UseVisualStyleBackColor = true;
            // 
            // TCA
            // 
            this.TCA.AutoSize = true;
            this.TCA.Location = new System.Drawing.Point(5, 227);
            this.TCA.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.TCA.Name = "TCA";
            this.TCA.Size = new System.Drawing.Size(78, 16);
            this.TCA.TabIndex = 7;
            this.TCA.Text = "checkBox8";
            this.TCA.UseVisualStyleBackColor = true;
            // 
            // RTDA
            // 
            this.RTDA.AutoSize = true;
            this.RTDA.Location = new System.Drawing.Point(5, 258);
            this.RTDA.Margin = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.RTDA.Name = "RTDA";
            this.RTDA.Size = new System.Drawing.Size(78, 16);
            this.RTDA.TabIndex = 8;
            this.RTDA.Text = "checkBox9";
            this.RTDA.UseVisualStyleBackColor = true;
            // 
            // button_Ok
            // 
            this.button_Ok.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button_Ok.Location = new System.Drawing.Point(3, 282);
            this.button_Ok.Name = "button_Ok";
            this.button_Ok.Size = new System.Drawing.Size(292, 49);
            this.button_Ok.TabIndex = 15;
            this.button_Ok.Text = "Ok";
            this.button_Ok.UseVisualStyleBackColor = true;
            this.button_Ok.Click += new System.EventHandler(this.button2_Click);
            // 
            // UcChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panelHeader);
            this.Name = "UcChannel";
            this.Size = new System.Drawing.Size(304, 560);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label labTag;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox ATM;
        private System.Windows.Forms.CheckBox TEMP;
        private System.Windows.Forms.CheckBox EPMA;
        private System.Windows.Forms.CheckBox EPMB;
        private System.Windows.Forms.CheckBox EPMA_B;
        private System.Windows.Forms.CheckBox ACM;
        private System.Windows.Forms.CheckBox EM_ELEC;
        private System.Windows.Forms.CheckBox TCA;
        private System.Windows.Forms.CheckBox RTDA;
        private System.Windows.Forms.Button button_Ok;
    }
}
