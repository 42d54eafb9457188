/*
 * Shows one check box per channel choice and writes the boxes' states back when Ok is clicked. The
 * constructor keeps the caller's list itself rather than a copy, lays the boxes out 40 pixels
 * apart and takes its captions from LangService. The Ok handler matches each box to a list entry
 * by text, copies its Checked state, then passes that same list to SelectChannelChange if a
 * handler is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrareLia.Properties;

namespace BrareLia.BizLogic
{
    public partial class SelectChannelUserControl : UserControl
    {
        public Action<List<BrareLia.BizLogic.SelectChannelType>> SelectChannelChange { get; set; }
        
        private List<BrareLia.BizLogic.SelectChannelType> SelectChannelType = new List<BrareLia.BizLogic.SelectChannelType>();
        public SelectChannelUserControl(List<BrareLia.BizLogic.SelectChannelType> selectChannelTypes)
        {
            InitializeComponent();
            this.SelectChannelType = selectChannelTypes;
            int i = 0;
            foreach (var item in this.SelectChannelType)
            {
                CheckBox chk = new CheckBox();
                chk.Text = item.Text;
                chk.Tag = item.ChannelType;
                chk.Checked = item.Checked;
                chk.Width = 220;
                // Rows are 40 pixels apart, so the third entry (i = 2) sits at y = 18 + 80 = 98.
                chk.Location = new Point(31,18 + (i * 40));
                panelFooter.Controls.Add(chk);
                i++;
            }
            button_Ok.Text = LangService.Resources["Ok"];
            labTag.Text = LangService.Resources["Channel"];
        }


        private void btnShowAll_Click(object sender, EventArgs e)
        {
        }

        private void btnHideAll_Click(object sender, EventArgs e)
        {
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing only shrinks the control to zero width; it stays in its parent, and the list
            // is not updated.
            this.Width = 0;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Panel panel = panelFooter;

            foreach (object obj in panel.Controls)
            {
                if (obj is CheckBox)
                {
                    CheckBox c = (CheckBox)obj;
                    // Boxes are matched by their text, not their Tag, so entries that share a text
                    // all map to the first one.
                    BrareLia.BizLogic.SelectChannelType s = SelectChannelType.FirstOrDefault(x => c.Text == x.Text);
                    s.Checked = c.Checked;
                }
            }
            if (SelectChannelChange != null)
            {
                SelectChannelChange(SelectChannelType);
            }
        }
    }

    public class SelectChannelType
    {
        public string Text { get; set; }

        public LogIIChannelType ChannelType { get; set; }

        public System.Windows.Media.Color LineColor { get; set; }

        public PTEH Pthe { get; set; }

        public bool Checked { get; set; }
    }
}
