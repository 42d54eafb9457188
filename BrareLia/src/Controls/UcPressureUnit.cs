/*
 * Shows one pressure unit as a 120x120 tile by restyling an inner ExButton, and re-raises that
 * button's click as the control's own ExClick event. The constructor fixes EditMode, and the Unit
 * setter reads it to pick the button's image, text, close icon and image offset. In edit mode a
 * null unit shows the add prompt, and a real unit shows its details with a close icon. Outside
 * edit mode the image depends on whether the unit is a system unit.
 */
using System.Drawing;
using System.Windows.Forms;
using BrareLia.BizLogic;

namespace BrareLia.Controls
{
    public partial class UcPressureUnit : UserControl
    {
        #region 属性
        /// <summary>
        /// Read only when Unit is assigned, so changing it later leaves the button unchanged until
        /// Unit is set again.
        /// </summary>
        public bool EditMode { get; set; }

        private LogIIPressureUnit _Unit;

        public LogIIPressureUnit Unit
        {
            get { return _Unit; }
            set
            {
                if (EditMode)
                {
                    if (value == null)
                    {
                        this.exButton1.Image = Properties.Resources.add1;
                        this.exButton1.ShowCloseIcon = false;
                        this.exButton1.Text = LangService.Resources["AddUnit"];
                        this.exButton1.AdjustImageLocation = new Point(0, 20);
                    }
                    else
                    {
                        this.exButton1.Image = Properties.Resources.unit32;
                        this.exButton1.ShowCloseIcon = true;
                        // "\r\n\n" gives two line breaks: a unit named kPa with reference unit Pa
                        // and coefficient 1000 shows "kPa", a blank line, then "Pa * 1000".
                        this.exButton1.Text = string.Format("{0}\r\n\n{1} * {2}", value.Name, value.ReferenceUnit, value.Coefficient);
                        this.exButton1.AdjustImageLocation = new Point(0, 10);
                    }
                }
                else
                {
                    this.exButton1.ShowCloseIcon = false;
                    this.exButton1.AdjustImageLocation = new Point(0, 0);
                    this.exButton1.Text = string.Format("{0}\r\n\n{1} * {2}", value.Name, value.ReferenceUnit, value.Coefficient);
                    if (value.IsSystemUnit)
                    {
                        this.exButton1.Image = Properties.Resources.systemunit;
                    }
                    else
                    {
                        this.exButton1.Image = Properties.Resources.engineeringunit;
                    }
                }
                // The field is stored after the button is restyled, so the getter returns the unit
                // the button now shows.
                _Unit = value;
            }
        }

        #endregion

        #region Buiding method

        public UcPressureUnit(bool editMode)
        {
            InitializeComponent();
            // User painting, painting only in WM_PAINT and optimized double buffering cut flicker;
            // UpdateStyles applies the flags at once.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.EditMode = editMode;
            if (editMode)
                this.exButton1.Text = LangService.Resources["AddUnit"];
            
            // In edit mode the add prompt is shown before any Unit is assigned, which lets the
            // tile work as an empty "add" slot.
            this.exButton1.ExClick += new ExClickHandler(exButton1_ExClick);
        }

        void exButton1_ExClick(object sender, bool isClosed)
        {
            // With no subscriber the click is dropped; otherwise the sender becomes this control
            // rather than the inner button, and isClosed tells whether the close icon was hit.
            if (ExClick != null)
                ExClick(this, isClosed);
        }
        
        #endregion
        #region Event

        public event ExClickHandler ExClick = null;
        #endregion
    }
}
