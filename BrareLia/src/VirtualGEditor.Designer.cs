namespace BrareLia
{
    partial class VirtualGEditor
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VirtualGEditor));
            System.Windows.Forms.DataGridViewCellStyle alternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle gaugeColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataTypeColumnStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panelDown1 = new System.Windows.Forms.Panel();
            this.dgvGaugeInfo = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnAddRow = new System.Windows.Forms.Button();
            this.cboVirtualType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtParaName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ResultName = new System.Windows.Forms.Label();
            this.txtSN = new System.Windows.Forms.TextBox();
            this.txtboxVGName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.btnCancle = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.panelDown1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGaugeInfo)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.FromArgb(201, 218, 241);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.panelDown1);
            this.groupBox2.Controls.Add(this.panel1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // panelDown1
            // 
            this.panelDown1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelDown1.Controls.Add(this.dgvGaugeInfo);
            resources.ApplyResources(this.panelDown1, "panelDown1");
            this.panelDown1.Name = "panelDown1";
            // 
            // dgvGaugeInfo
            // 
            alternatingStyle.BackColor = System.Drawing.Color.AliceBlue;
            this.dgvGaugeInfo.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.dgvGaugeInfo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvGaugeInfo.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.dgvGaugeInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvGaugeInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column3,
            this.Column6,
            this.Column2,
            this.Column5,
            this.Column4});
            defaultStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultStyle.Font = new System.Drawing.Font("Calibri", 12F);
            defaultStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultStyle.SelectionBackColor = System.Drawing.SystemColors.ActiveCaption;
            defaultStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvGaugeInfo.DefaultCellStyle = defaultStyle;
            resources.ApplyResources(this.dgvGaugeInfo, "dgvGaugeInfo");
            this.dgvGaugeInfo.Name = "dgvGaugeInfo";
            this.dgvGaugeInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvGaugeInfo.RowTemplate.Height = 23;
            this.dgvGaugeInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvGaugeInfo.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGaugeInfo_CellClick);
            this.dgvGaugeInfo.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvGaugeInfo_CellEndEdit);
            this.dgvGaugeInfo.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGaugeInfo_CellContentClick);
            this.dgvGaugeInfo.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvGaugeInfo_DataError_1);
            // 
            // Column1
            // 
            this.Column1.FillWeight = 40F;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.FillWeight = 99.49239F;
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column6
            // 
            this.Column6.FillWeight = 120F;
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            this.Column6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            gaugeColumnStyle.SelectionBackColor = System.Drawing.SystemColors.ActiveCaption;
            gaugeColumnStyle.SelectionForeColor = System.Drawing.Color.White;
            this.Column2.DefaultCellStyle = gaugeColumnStyle;
            this.Column2.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Column2.DropDownWidth = 2;
            this.Column2.FillWeight = 99.49239F;
            this.Column2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Column5
            // 
            dataTypeColumnStyle.SelectionBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Column5.DefaultCellStyle = dataTypeColumnStyle;
            this.Column5.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Column5.DropDownWidth = 2;
            this.Column5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            this.Column5.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Column4
            // 
            this.Column4.FillWeight = 50F;
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(201, 218, 241);
            this.panel1.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnAddRow);
            this.panel1.Controls.Add(this.cboVirtualType);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Name = "panel1";
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // btnAddRow
            // 
            resources.ApplyResources(this.btnAddRow, "btnAddRow");
            this.btnAddRow.Name = "btnAddRow";
            this.btnAddRow.UseVisualStyleBackColor = true;
            this.btnAddRow.Click += new System.EventHandler(this.btnAddRow_Click);
            // 
            // cboVirtualType
            // 
            this.cboVirtualType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboVirtualType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboVirtualType, "cboVirtualType");
            this.cboVirtualType.FormattingEnabled = true;
            this.cboVirtualType.Name = "cboVirtualType";
            this.cboVirtualType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboVirtualType_DrawItem);
            this.cboVirtualType.SelectedIndexChanged += new System.EventHandler(this.cboVirtualType_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.FromArgb(201, 218, 241);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.txtParaName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ResultName);
            this.groupBox1.Controls.Add(this.txtSN);
            this.groupBox1.Controls.Add(this.txtboxVGName);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtParaName
            // 
            resources.ApplyResources(this.txtParaName, "txtParaName");
            this.txtParaName.Name = "txtParaName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // ResultName
            // 
            resources.ApplyResources(this.ResultName, "ResultName");
            this.ResultName.BackColor = System.Drawing.Color.Transparent;
            this.ResultName.Name = "ResultName";
            // 
            // txtSN
            // 
            resources.ApplyResources(this.txtSN, "txtSN");
            this.txtSN.Name = "txtSN";
            // 
            // txtboxVGName
            // 
            resources.ApplyResources(this.txtboxVGName, "txtboxVGName");
            this.txtboxVGName.Name = "txtboxVGName";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Name = "label6";
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(201, 218, 241);
            this.panelBottom.Controls.Add(this.button1);
            this.panelBottom.Controls.Add(this.btnCancle);
            this.panelBottom.Controls.Add(this.btnOK);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnCancle
            // 
            resources.ApplyResources(this.btnCancle, "btnCancle");
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new System.EventHandler(this.btnCancle_Click_1);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // VirtualGEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(201, 218, 241);
            this.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "VirtualGEditor";
            this.Load += new System.EventHandler(this.VirtualGEditor_Load);
            this.groupBox2.ResumeLayout(false);
            this.panelDown1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvGaugeInfo)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panelDown1;
        private System.Windows.Forms.DataGridView dgvGaugeInfo;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cboVirtualType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtParaName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label ResultName;
        private System.Windows.Forms.TextBox txtSN;
        private System.Windows.Forms.TextBox txtboxVGName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnAddRow;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnCancle;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column2;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column5;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column4;
    }
}
