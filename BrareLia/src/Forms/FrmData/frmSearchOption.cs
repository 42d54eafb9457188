using System;
using System.Data;
using System.Windows.Forms;

namespace BrareLia.Forms.FrmData
{
    /// <summary>
    /// Time filter of a record viewer. Search and Reset ask the viewer to rebuild (ReRender); the
    /// viewer then passes its new table to RefreshDataTable, which drops the rows outside the
    /// chosen time range before the table is bound and charted.
    /// </summary>
    public partial class frmSearchOption : UserControl
    {
        private bool isFiltering = false;

        public Action ReRender { get; set; }

        public frmSearchOption()
        {
            InitializeComponent();
            this.lblFrom.Text = LangService.Resources["Time"];
        }

        public void RefreshDataTable(DataTable table)
        {
            if (table == null || !table.Columns.Contains("Time"))
            {
                return;
            }
            if (!isFiltering)
            {
                // Without a filter the pickers follow the record's first and last time.
                DateTime first, last;
                if (table.Rows.Count > 0
                    && DateTime.TryParse(table.Rows[0]["Time"].ToString(), out first)
                    && DateTime.TryParse(table.Rows[table.Rows.Count - 1]["Time"].ToString(), out last))
                {
                    this.dtpFrom.Value = first;
                    this.dtpTo.Value = last;
                }
                return;
            }
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                DateTime time;
                if (DateTime.TryParse(table.Rows[i]["Time"].ToString(), out time) && (time < dtpFrom.Value || time > dtpTo.Value))
                {
                    table.Rows.RemoveAt(i);
                }
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            isFiltering = true;
            ReRender?.Invoke();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            isFiltering = false;
            ReRender?.Invoke();
        }
    }
}
