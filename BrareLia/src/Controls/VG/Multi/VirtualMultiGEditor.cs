/*
 * Dialog for building a virtual multi-gauge out of existing single meters. The constructor turns
 * each meter into a "name(SN)" label that the device column offers as a choice, seeds the SN box
 * from the first meter, and fills the grid with one row per meter. The user can add rows (up to
 * 8), delete them with the button column, or refresh to rebuild the grid from the meter list. OK
 * gathers the rows into SNList, rejects duplicates, copies the SN and name boxes into VGSN and
 * VGName, and closes with DialogResult.OK, after which the caller reads those public fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrareLia.Module;
using BrareLia.Properties;

namespace BrareLia.Controls.VG.Multi
{
	public class VirtualMultiGEditor : Form
	{
		/// <summary>
		/// Filled only by btnOK_Click: each pair's key is the row's device label from column 1 and
		/// its value is the row's text from column 0.
		/// </summary>
		public List<KeyValuePair<string, string>> SNList = new List<KeyValuePair<string, string>>();

		private List<SingleUcMeterBase> _list;

		private List<string> _devices;

		/// <summary>
		/// The channel column has pressure as its only choice. The static _pressureName is set
		/// before any instance exists, so this initializer reads a loaded value.
		/// </summary>
		private List<string> _channels = new List<string>
		{
			VirtualMultiGEditor._pressureName
		};

		/// <summary>
		/// Kept when the SN box is left empty on OK.
		/// </summary>
		public string VGSN = "VMG001";

		public string VGName = "Virtual Multi Gauge";

		private static string _pressureName = LangService.Resources["ChartView_Pressure"];

		private IContainer components = null;

		private GroupBox groupBox1;

		private GroupBox groupBox2;

		private Label label1;

		private TextBox txtSN;

		private TextBox txtboxVGName;

		private Label label6;

		private Button btnCancle;

		private Button btnOK;

		private DataGridView dataGridView1;

		private Button button1;

		private Button btnAddNet;

		private DataGridViewTextBoxColumn Column2;

		private DataGridViewComboBoxColumn Column3;

		private DataGridViewComboBoxColumn Column4;

		/// <summary>
		/// Grid column order by index: Column2 text (0), Column3 device combo (1), Column4 channel
		/// combo (2), Column1 delete button (3).
		/// </summary>
		private DataGridViewButtonColumn Column1;

		public VirtualMultiGEditor(List<SingleUcMeterBase> GiList, MainForm mf)
		{
			this.InitializeComponent();
			this.txtboxVGName.Text = "Virtual Multi Gauge";
			this.dataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.DataGridView1_CellContentClick);
			this._list = GiList;
			this._devices = (from t in this._list
			select t.getMeterName() + "(" + t.MeterInfo.SN + ")").ToList();
			SingleUcMeterBase singleUcMeterBase = this._list.FirstOrDefault<SingleUcMeterBase>();
			// With a first meter whose SN is "A1", the box shows "A1_VMG". With no meters it shows
			// just "_VMG".
			this.txtSN.Text = (singleUcMeterBase?.MeterInfo?.SN ?? string.Empty) + "_VMG";
			this.RefreshDataGrid();
		}

		private void DataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Column 3 is the delete button column. RowIndex -1 is the header row, so clicks there
			// are ignored.
			if (e.ColumnIndex == 3 && e.RowIndex >= 0)
			{
				this.dataGridView1.Rows.RemoveAt(e.RowIndex);
			}
		}

		private void RefreshDataGrid()
		{
			// Clears any added or deleted rows, so refresh returns the grid to exactly one row per
			// meter.
			this.dataGridView1.Rows.Clear();
			DataGridViewComboBoxColumn dataGridViewComboBoxColumn = this.dataGridView1.Columns[1] as DataGridViewComboBoxColumn;
			if (dataGridViewComboBoxColumn != null)
			{
				dataGridViewComboBoxColumn.DataSource = this._devices;
			}
			DataGridViewComboBoxColumn dataGridViewComboBoxColumn2 = this.dataGridView1.Columns[2] as DataGridViewComboBoxColumn;
			if (dataGridViewComboBoxColumn2 != null)
			{
				dataGridViewComboBoxColumn2.DataSource = this._channels;
			}
			DataGridViewButtonColumn dataGridViewButtonColumn = this.dataGridView1.Columns[3] as DataGridViewButtonColumn;
			if (dataGridViewButtonColumn != null)
			{
				dataGridViewButtonColumn.Text = LangService.Resources["Delete_String"];
			}
			int i = 0;
			while (i < this._list.Count)
			{
				// The label in cell 1 is built the same way as the _devices entries, so it matches
				// an item in the combo's DataSource.
				this.dataGridView1.Rows.Add(new object[]
				{
					this._list[i].getMeterName(),
					this._list[i].getMeterName() + "(" + this._list[i].MeterInfo.SN + ")",
					VirtualMultiGEditor._pressureName,
					LangService.Resources["Delete_String"]
				});
				i++;
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			this.RefreshDataGrid();
		}

		private void btnAddNet_Click(object sender, EventArgs e)
		{
			if (this._list.Count<SingleUcMeterBase>() == 0)
			{
				MessageBox.Show(LangService.Resources["VirtualMulti_NoGauge"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				// Checked on each add, so the grid stops at 8 rows.
				if (this.dataGridView1.Rows.Count == 8)
				{
					MessageBox.Show(LangService.Resources["VirtualMulti_MoreLimit"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					// A new row starts on the first meter. The user then picks a device in the
					// combo.
					this.dataGridView1.Rows.Add(new object[]
					{
						this._list[0].getMeterName(),
						this._list[0].getMeterName() + "(" + this._list[0].MeterInfo.SN + ")",
						VirtualMultiGEditor._pressureName,
						LangService.Resources["Delete_String"]
					});
				}
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.SNList.Clear();
			foreach (DataGridViewRow dataGridViewRow in this.dataGridView1.Rows)
			{
				this.SNList.Add(new KeyValuePair<string, string>(dataGridViewRow.Cells[1].Value.ToString(), dataGridViewRow.Cells[0].Value.ToString()));
			}
			// Groups by the column 0 text. For example, two rows both reading "G" make 1 group for
			// 2 entries, which triggers the warning and leaves the dialog open.
			if (this.SNList.GroupBy((KeyValuePair<string, string> t) => t.Value).Count<IGrouping<string, KeyValuePair<string, string>>>() != this.SNList.Count<KeyValuePair<string, string>>())
			{
				MessageBox.Show(LangService.Resources["VirtualMulti_NoSame"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			if (!string.IsNullOrEmpty(this.txtSN.Text))
			{
				this.VGSN = this.txtSN.Text;
			}
			if (!string.IsNullOrEmpty(this.txtboxVGName.Text))
			{
				this.VGName = this.txtboxVGName.Text;
			}
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		private void btnCancle_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Most sizes, positions and captions come from the form's resources through
		/// ApplyResources.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(VirtualMultiGEditor));
			this.groupBox1 = new GroupBox();
			this.button1 = new Button();
			this.btnAddNet = new Button();
			this.dataGridView1 = new DataGridView();
			this.groupBox2 = new GroupBox();
			this.label1 = new Label();
			this.txtSN = new TextBox();
			this.txtboxVGName = new TextBox();
			this.label6 = new Label();
			this.btnCancle = new Button();
			this.btnOK = new Button();
			this.Column2 = new DataGridViewTextBoxColumn();
			this.Column3 = new DataGridViewComboBoxColumn();
			this.Column4 = new DataGridViewComboBoxColumn();
			this.Column1 = new DataGridViewButtonColumn();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)this.dataGridView1).BeginInit();
			this.groupBox2.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Controls.Add(this.btnAddNet);
			this.groupBox1.Controls.Add(this.dataGridView1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			componentResourceManager.ApplyResources(this.button1, "button1");
			this.button1.BackgroundImage = Resources.refresh;
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			componentResourceManager.ApplyResources(this.btnAddNet, "btnAddNet");
			this.btnAddNet.BackgroundImage = Resources.add;
			this.btnAddNet.Name = "btnAddNet";
			this.btnAddNet.UseVisualStyleBackColor = true;
			this.btnAddNet.Click += new EventHandler(this.btnAddNet_Click);
			componentResourceManager.ApplyResources(this.dataGridView1, "dataGridView1");
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.BackgroundColor = SystemColors.ButtonFace;
			this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new DataGridViewColumn[]
			{
				this.Column2,
				this.Column3,
				this.Column4,
				this.Column1
			});
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.RowTemplate.Height = 23;
			componentResourceManager.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.txtSN);
			this.groupBox2.Controls.Add(this.txtboxVGName);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.BackColor = Color.Transparent;
			this.label1.Name = "label1";
			componentResourceManager.ApplyResources(this.txtSN, "txtSN");
			this.txtSN.Name = "txtSN";
			componentResourceManager.ApplyResources(this.txtboxVGName, "txtboxVGName");
			this.txtboxVGName.Name = "txtboxVGName";
			componentResourceManager.ApplyResources(this.label6, "label6");
			this.label6.BackColor = Color.Transparent;
			this.label6.Name = "label6";
			componentResourceManager.ApplyResources(this.btnCancle, "btnCancle");
			this.btnCancle.Name = "btnCancle";
			this.btnCancle.UseVisualStyleBackColor = true;
			this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
			componentResourceManager.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			componentResourceManager.ApplyResources(this.Column2, "Column2");
			this.Column2.Name = "Column2";
			this.Column3.FillWeight = 200f;
			componentResourceManager.ApplyResources(this.Column3, "Column3");
			this.Column3.Name = "Column3";
			componentResourceManager.ApplyResources(this.Column4, "Column4");
			this.Column4.Name = "Column4";
			componentResourceManager.ApplyResources(this.Column1, "Column1");
			this.Column1.Name = "Column1";
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(201, 218, 241);
			base.Controls.Add(this.btnCancle);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.groupBox1);
			base.Name = "VirtualMultiGEditor";
			base.ShowIcon = false;
			this.groupBox1.ResumeLayout(false);
			((ISupportInitialize)this.dataGridView1).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
