/*
 * Opens a fixed-size chart window that loads the given chart file and shows it full screen.
 */
using System.Windows.Forms;
using ConstKit.Windows.Drawing;

namespace BrareLia.Forms
{
    public partial class frmChartView : Form
    {
        public frmChartView(string chartFileName)
        {
            InitializeComponent();

            chartViewer.LoadChart(chartFileName);

            chartViewer.FullScreen();
        }

    }
}
