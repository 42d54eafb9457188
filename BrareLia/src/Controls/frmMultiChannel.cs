/*
 * A modal Windows Forms dialog that lets the user tick up to six channels of a gauge and returns
 * them as LogIIChannelType values. The constructor runs the designer layout, then InitializeUI
 * fills the grid with one row for each entry of the channel table that matches the gauge's
 * DeviceType (DDT, DPCEX_PTR or PPI). Each row has a running number, a combo cell whose Tag
 * carries the channel key, and a check cell that stores a CheckState. The Check and UnCheck
 * buttons and clicks on the check cells change those states. OK collects the ticked Tags into
 * SelectedChannelTypes and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrareLia.Model;
using BrareLia.BizLogic;
using Selbera.Comm.Devices.DPC2;
using Selbera.Comm.Devices.DPCEX;


namespace BrareLia.Controls
{
   public class frmMultiChannel : Form
    {
        private Panel panelBtn;
        private Panel panelChannel;
        private TabControl tabControl;
        private TabPage tpChannelConfig;
        private Panel panel2;
        private Button btnHideAll;
        private Button btnShowAll;
        private Panel panel3;
        private Button btnOK;
        private DataGridView dgvChannelInfo;
        /// <summary>
        /// The designer adds No, Channels and Check in that order, so the handlers reach them by
        /// cell index 0, 1 and 2.
        /// </summary>
        private DataGridViewTextBoxColumn No;
        private DataGridViewComboBoxColumn Channels;
        private DataGridViewCheckBoxColumn Check;

        /// <summary>
        /// 勾选产生的channel
        /// </summary>
        public List<LogIIChannelType> SelectedChannelTypes { get; set; }

        /// <summary>
        /// Builds a new map on every read: six DDT channel types, each mapped to the option names
        /// shown in its combo cell. The names are DDTMeasureItem members formatted as text, except
        /// ATM, which uses a literal.
        /// </summary>
        public  Dictionary<LogIIChannelType, List<string>> DDTChannelTypes
        {
            get
            {
                List<string> tca = new List<string>();//TCA
                tca.Add(string.Format("{0}", DDTMeasureItem.TC1));
                tca.Add(string.Format("{0}", DDTMeasureItem.TCR1));
                
                List<string> tcb = new List<string>();//TCB
                tcb.Add(string.Format("{0}", DDTMeasureItem.TC2));
                tcb.Add(string.Format("{0}", DDTMeasureItem.TCR2));

                List<string> epma = new List<string>();//EPMA
                epma.Add(string.Format("{0}", DDTMeasureItem.A4));
                epma.Add(string.Format("{0}", DDTMeasureItem.A1));

                List<string> epmb = new List<string>();//EPMB
                epmb.Add(string.Format("{0}", DDTMeasureItem.A5));
                epmb.Add(string.Format("{0}", DDTMeasureItem.A2));

                List<string> dtm = new List<string>();//DTM
                dtm.Add(string.Format("{0}", DDTMeasureItem.ALM));

                List<string> ctm = new List<string>();//ATM
                ctm.Add("ATM");


                return new Dictionary<LogIIChannelType, List<string>>
                {
                    {LogIIChannelType.TCA, tca},
                    {LogIIChannelType.TCB, tcb},
                    {LogIIChannelType.EPMA, epma},
                    {LogIIChannelType.EPMB, epmb},
                    {LogIIChannelType.DTM, dtm},
                    {LogIIChannelType.ATM, ctm}
                };
            }
        }

        /// <summary>
        /// Eight channel types for a DPCEX_PTR gauge, rebuilt on every read. EM_V offers six
        /// ChannelType names and each of the others offers one. The ATM key maps to the CTM name.
        /// </summary>
        public Dictionary<LogIIChannelType, List<string>> DPCEXChannelTypes
        {
            get
            {
                List<string> emv = new List<string>();//EM_V
                emv.Add(string.Format("{0}", ChannelType.P1));
                emv.Add(string.Format("{0}", ChannelType.V1));
                emv.Add(string.Format("{0}", ChannelType.V2));
                emv.Add(string.Format("{0}", ChannelType.PC));
                emv.Add(string.Format("{0}", ChannelType.P2));
                emv.Add(string.Format("{0}", ChannelType.PM));

                List<string> rtda = new List<string>();//RTDA
                rtda.Add(string.Format("{0}", ChannelType.TA1));

                List<string> rtdb = new List<string>();//RTDB
                rtdb.Add(string.Format("{0}", ChannelType.TA2));

                List<string> epma = new List<string>();//EPMA
                epma.Add(string.Format("{0}", ChannelType.EA));

                List<string> epmb = new List<string>();//EPMB
                epmb.Add(string.Format("{0}", ChannelType.EB));

                List<string> ctm = new List<string>();//CTM
                ctm.Add(string.Format("{0}", ChannelType.CTM));

                List<string> ipm = new List<string>();//IPM
                ipm.Add(string.Format("{0}", ChannelType.L1));

                List<string> dpmm = new List<string>();//DPM
                dpmm.Add(string.Format("{0}", ChannelType.DP));


                return new Dictionary<LogIIChannelType, List<string>>
                {
                    {LogIIChannelType.EM_V, emv},
                    {LogIIChannelType.RTDA, rtda},
                    {LogIIChannelType.RTDB, rtdb},
                    {LogIIChannelType.EPMA, epma},
                    {LogIIChannelType.EPMB, epmb},
                    {LogIIChannelType.IPM, ipm},
                    {LogIIChannelType.DPM, dpmm},
                    {LogIIChannelType.ATM, ctm}
                };
            }
        }

        /// <summary>
        /// Five PPI channels, each offering only its own name as the single combo option.
        /// </summary>
        public Dictionary<LogIIChannelType, List<string>> PPIChannelTypes
        { 
            get
            {
                Dictionary<LogIIChannelType, List<string>> ch = new Dictionary<LogIIChannelType, List<string>>();
                //CH1
                ch.Add(LogIIChannelType.CH1, new List<string> { "CH1" });
                //CH2
                ch.Add(LogIIChannelType.CH2, new List<string> { "CH2" });
                //CH3
                ch.Add(LogIIChannelType.CH3, new List<string> { "CH3" });
                //CH4
                ch.Add(LogIIChannelType.CH4, new List<string> { "CH4" });
                //CH5
                ch.Add(LogIIChannelType.CH5, new List<string> { "CH5" });

                return ch; 
            } 
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first, because InitializeUI fills dgvChannelInfo, which
        /// exists only after the designer code creates it.
        /// </summary>
        public frmMultiChannel(Gauge gauge)
        {
            InitializeComponent();
            InitializeUI(gauge);
        }

        /// <summary>
        /// Counts the ticked rows and collects the Tag of each row's combo cell. The result
        /// therefore holds channel types, not the option picked in the combo.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            int channelNum = 0;
            List<LogIIChannelType> temp = new List<LogIIChannelType>();
            for (int i = 0; i < dgvChannelInfo.Rows.Count; i++)
            {
                // The cast expects a CheckState in the cell. InitializeUI and the three handlers
                // here store only CheckState values there.
                if ((CheckState)dgvChannelInfo.Rows[i].Cells[2].Value == CheckState.Checked)
                {
                    temp.Add((LogIIChannelType)dgvChannelInfo.Rows[i].Cells[1].Tag);
                    channelNum++;
                }
                else
                {
                    continue;
                }
            }

            // More than six ticks keeps the dialog open and leaves SelectedChannelTypes unchanged.
            // For example, seven ticks gives channelNum 7, which shows the resource message and
            // returns, while exactly six is accepted. With no rows, or with none ticked, an empty
            // list is returned with OK.
            if (channelNum > 6)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // The list is assigned only on success and before DialogResult, so a caller that
                // gets OK from ShowDialog reads the finished list.
                this.SelectedChannelTypes = temp;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

        }

        /// <summary>
        /// Ticks every row. For a DPCEX_PTR gauge that is eight rows, more than OK accepts, so the
        /// user must untick some before confirming.
        /// </summary>
        private void btnShowAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dgvChannelInfo.Rows.Count; i++)
            {
                this.dgvChannelInfo.Rows[i].Cells[2].Value = CheckState.Checked;
            }
        }

        /// <summary>
        /// Unticks every row. OK then yields an empty selection.
        /// </summary>
        private void btnHideAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dgvChannelInfo.Rows.Count; i++)
            {
                this.dgvChannelInfo.Rows[i].Cells[2].Value = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Clicking a check cell flips its stored CheckState. RowIndex -1 is the header row and
        /// column 2 is Check, so clicks anywhere else are ignored.
        /// </summary>
        private void dgvChannelInfo_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 2 && e.RowIndex != -1)
            {
                CheckState cell = (CheckState)this.dgvChannelInfo.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                this.dgvChannelInfo.Rows[e.RowIndex].Cells[e.ColumnIndex].Value =cell == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked ;
            }
        }

        /// <summary>
        /// Clears the grid and adds one row for each channel entry of the gauge's device type. Any
        /// other device type leaves the grid empty. The first column numbers the rows from 1. Any
        /// exception is logged and swallowed, so the dialog still opens with whatever rows were
        /// added before it.
        /// </summary>
        private void InitializeUI(Gauge gauge)
        {
            try
            {
                this.dgvChannelInfo.Rows.Clear();
                this.dgvChannelInfo.AutoGenerateColumns = false;
                this.dgvChannelInfo.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;//列头对齐

                this.dgvChannelInfo.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;

                int i = 1;

                #region DDT ChannelInfo
                // The three device branches differ only in which channel table they enumerate.
                // Rows follow the order in which the dictionary yields its entries.
                if (gauge.DeviceType == DeviceTypeEnum.DDT)
                {
                    foreach (var kv in DDTChannelTypes)
                    {
                        DataGridViewRow row = new DataGridViewRow();

                        row.Cells.Add(GetDataGridViewRow(ColumnAndRowType.TextBox, string.Format("{0}", i)));
                        // The CheckState argument plays no part for combo cells. The dictionary
                        // entry supplies the options, the initial value and the Tag that OK later
                        // reads.
                        row.Cells.Add(GetDataGridViewRow(ColumnAndRowType.ComBox, "", CheckState.Checked, kv));
                        // Every row starts unticked, so nothing is selected until the user acts.
                        row.Cells.Add(GetDataGridViewRow(ColumnAndRowType.CheckBox, "", CheckState.Unchecked));

                        this.dgvChannelInfo.Rows.Add(row);

                        i++;
                    }
                }
                #endregion

                #region DPCEX ChannelInfo
                else if (gauge.DeviceType == DeviceTypeEnum.DPCEX_PTR)
                {
                    foreach (var kv in DPCEXChannelTypes)
                    {
                        DataGridViewRow row = new DataGridViewRow();

                        row.Cells.Add(GetDataGridViewRow(ColumnAndRowType.TextBox, string.Format("{0}", i)));
                        row.Cells.Add(GetDataGridViewRow(ColumnAndRowType.ComBox, "", CheckState.Checked, kv));
                        row.Cells.Add(GetDataGridViewRow(ColumnAndRowType.CheckBox, "", CheckState.Unchecked));
    

                        this.dgvChannelInfo.Rows.Add(row);

                        i++;
                    }
                }
                #endregion

        #region PPI ChannelInfo
                else if (gauge.DeviceType == DeviceTypeEnum.PPI)
                {
                    foreach (var kv in PPIChannelTypes)
                    {
                        DataGridViewRow row = new DataGridViewRow();

                        row.Cells.Add(GetDataGridViewRow(ColumnAndRowType.TextBox, string.Format("{0}", i)));
                        row.Cells.Add(GetDataGridViewRow(ColumnAndRowType.ComBox, "", CheckState.Checked, kv));
                        row.Cells.Add(GetDataGridViewRow(ColumnAndRowType.CheckBox, "", CheckState.Unchecked));


                        this.dgvChannelInfo.Rows.Add(row);

                        i++;
                    }
                }
                #endregion

                dgvChannelInfo.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;//datagridview单元格对齐
                // Turning off the blank new-row line means the loops that cast Cells[2].Value only
                // meet rows built here.
                this.dgvChannelInfo.AllowUserToAddRows = false;//取消自动插入进一行数据
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Builds a text, check or combo column with the given name. Header text and data property
        /// name are looked up in LangService.Resources, and null arguments become empty keys. Any
        /// other type yields null.
        /// </summary>
        private DataGridViewColumn GetDataGridViewColumn(ColumnAndRowType type, string name, bool isReadOnly = true, string header = "", string propertyName = "")
        {
            switch (type)
            {
                case ColumnAndRowType.TextBox:
                    DataGridViewTextBoxColumn txtColumn = new DataGridViewTextBoxColumn()
                    {
                        Name = name ?? "",
                        HeaderText = LangService.Resources[header ?? ""],
                        ReadOnly = isReadOnly,
                        DataPropertyName = LangService.Resources[propertyName ?? ""]
                    };
                    return txtColumn;

                case ColumnAndRowType.CheckBox:
                    DataGridViewCheckBoxColumn ckColumn = new DataGridViewCheckBoxColumn()
                    {
                        Name = name ?? "",
                        HeaderText = LangService.Resources[header ?? ""],
                        ReadOnly = isReadOnly,
                        DataPropertyName = LangService.Resources[propertyName ?? ""]
                    };
                    return ckColumn;

                case ColumnAndRowType.ComBox:
                    DataGridViewComboBoxColumn comColumn = new DataGridViewComboBoxColumn()
                    {
                        Name = name ?? "",
                        HeaderText = LangService.Resources[header ?? ""],
                        ReadOnly = isReadOnly,
                        DataPropertyName = LangService.Resources[propertyName ?? ""]
                    };

                    return comColumn;

                default:
                    return null;
            } 
        }

        /// <summary>
        /// Builds one unattached cell: a text cell takes value, a check cell takes checkState, and
        /// a combo cell takes channels. The combo case needs a channels entry with a non-null list,
        /// because the default KeyValuePair has none. FirstOrDefault makes the first option the
        /// shown value, or null for an empty list.
        /// </summary>
        private DataGridViewCell GetDataGridViewRow(ColumnAndRowType type, string value, CheckState checkState = CheckState.Unchecked, KeyValuePair<LogIIChannelType, List<string>> channels = new KeyValuePair<LogIIChannelType, List<string>>() )
        {
            switch (type)
            {
                case ColumnAndRowType.TextBox:
                    DataGridViewTextBoxCell txtRow = new DataGridViewTextBoxCell()
                    {
                    Value = value
                    };
                    return txtRow;

                case ColumnAndRowType.CheckBox:
                    DataGridViewCheckBoxCell ckRow = new DataGridViewCheckBoxCell()
                    {
                        Value = checkState
                    };
                    return ckRow;

                case ColumnAndRowType.ComBox:

                    DataGridViewComboBoxCell comRow = new DataGridViewComboBoxCell()
                    {
                        DataSource = channels.Value,
                        Value = channels.Value.FirstOrDefault(),
                        Tag = channels.Key,
                        DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton
                    };
                    return comRow;

                default:
                    return null;

            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose, not from a finalizer.
            // The base call runs either way.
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelBtn = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.panelChannel = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpChannelConfig = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.dgvChannelInfo = new System.Windows.Forms.DataGridView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnHideAll = new System.Windows.Forms.Button();
            this.btnShowAll = new System.Windows.Forms.Button();
            this.No = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Channels = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Check = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panelBtn.SuspendLayout();
            this.panelChannel.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpChannelConfig.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannelInfo)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBtn
            // 
            this.panelBtn.Controls.Add(this.btnOK);
            this.panelBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBtn.Location = new System.Drawing.Point(0, 327);
            this.panelBtn.Name = "panelBtn";
            this.panelBtn.Size = new System.Drawing.Size(384, 34);
            this.panelBtn.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOK.Location = new System.Drawing.Point(306, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panelChannel
            // 
            this.panelChannel.Controls.Add(this.tabControl);
            this.panelChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChannel.Location = new System.Drawing.Point(0, 0);
            this.panelChannel.Name = "panelChannel";
            this.panelChannel.Size = new System.Drawing.Size(384, 327);
            this.panelChannel.TabIndex = 1;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpChannelConfig);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(384, 327);
            this.tabControl.TabIndex = 1;
            // 
            // tpChannelConfig
            // 
            this.tpChannelConfig.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            this.tpChannelConfig.Controls.Add(this.panel3);
            this.tpChannelConfig.Controls.Add(this.panel2);
            this.tpChannelConfig.Location = new System.Drawing.Point(4, 26);
            this.tpChannelConfig.Name = "tpChannelConfig";
            this.tpChannelConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tpChannelConfig.Size = new System.Drawing.Size(376, 297);
            this.tpChannelConfig.TabIndex = 0;
            this.tpChannelConfig.Text = "ChannelConfig";
            // 
            // panel3
            // 
            this.panel3.AutoScroll = true;
            this.panel3.Controls.Add(this.dgvChannelInfo);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 38);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(370, 256);
            this.panel3.TabIndex = 3;
            // 
            // dgvChannelInfo
            // 
            this.dgvChannelInfo.AllowUserToOrderColumns = true;
            this.dgvChannelInfo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvChannelInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvChannelInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvChannelInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.No,
            this.Channels,
            this.Check});
            this.dgvChannelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvChannelInfo.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvChannelInfo.Location = new System.Drawing.Point(0, 0);
            this.dgvChannelInfo.Name = "dgvChannelInfo";
            this.dgvChannelInfo.RowTemplate.Height = 23;
            this.dgvChannelInfo.Size = new System.Drawing.Size(370, 256);
            this.dgvChannelInfo.TabIndex = 0;
            this.dgvChannelInfo.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvChannelInfo_CellContentClick);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnHideAll);
            this.panel2.Controls.Add(this.btnShowAll);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(370, 35);
            this.panel2.TabIndex = 2;
            // 
            // btnHideAll
            // 
            this.btnHideAll.BackColor = System.Drawing.SystemColors.Control;
            this.btnHideAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHideAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnHideAll.Location = new System.Drawing.Point(84, 3);
            this.btnHideAll.Name = "btnHideAll";
            this.btnHideAll.Size = new System.Drawing.Size(75, 30);
            this.btnHideAll.TabIndex = 1;
            this.btnHideAll.Text = "UnCheck";
            this.btnHideAll.UseVisualStyleBackColor = false;
            this.btnHideAll.Click += new System.EventHandler(this.btnHideAll_Click);
            // 
            // btnShowAll
            // 
            this.btnShowAll.BackColor = System.Drawing.SystemColors.Control;
            this.btnShowAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShowAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnShowAll.Location = new System.Drawing.Point(3, 3);
            this.btnShowAll.Name = "btnShowAll";
            this.btnShowAll.Size = new System.Drawing.Size(75, 30);
            this.btnShowAll.TabIndex = 0;
            this.btnShowAll.Text = "Check";
            this.btnShowAll.UseVisualStyleBackColor = false;
            this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
            // 
            // No
            // 
            this.No.FillWeight = 49.74999F;
            this.No.HeaderText = "No";
            this.No.Name = "No";
            // 
            // Channels
            // 
            this.Channels.FillWeight = 137.0558F;
            this.Channels.HeaderText = "Channels";
            this.Channels.Name = "Channels";
            // 
            // Check
            // 
            this.Check.FillWeight = 113.1942F;
            this.Check.HeaderText = "Check";
            this.Check.Name = "Check";
            // 
            // frmMultiChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 361);
            this.Controls.Add(this.panelChannel);
            this.Controls.Add(this.panelBtn);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMultiChannel";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MultiChannel";
            this.TopMost = true;
            this.panelBtn.ResumeLayout(false);
            this.panelChannel.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tpChannelConfig.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannelInfo)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
