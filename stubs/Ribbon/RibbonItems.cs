// Stand-in for the WinForms Ribbon control library (RibbonWinForms, namespace System.Windows.Forms), which no
// package registry serves. Written from LogII's MainForm, which is its only user: tabs hold panels, panels hold
// buttons and separators, a drop-down button holds further buttons. Only the members MainForm sets or reads.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms
{
    public enum RibbonButtonStyle { Normal, DropDown }

    public enum RibbonArrowDirection { Down, Left }

    /// <summary>None lets a button take the full panel height; Medium puts it in one of three rows.</summary>
    public enum RibbonElementSizeMode { None, Medium }

    /// <summary>A list that tells its ribbon to lay out again when it changes.</summary>
    public class RibbonCollection<T> : Collection<T>
    {
        private readonly Func<Ribbon> owner;

        internal RibbonCollection(Func<Ribbon> owner) { this.owner = owner; }

        private void Changed() { owner()?.Invalidate(); }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
    }

    public class RibbonItem : Component
    {
        private string text;
        private Image image;
        private bool enabled = true;
        private bool isChecked;

        internal Ribbon Owner { get; set; }
        internal Rectangle Bounds { get; set; }

        public string AltKey { get; set; }
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public string ToolTipTitle { get; set; }
        public Image ToolTipImage { get; set; }

        public string Text { get { return text; } set { text = value; Owner?.Invalidate(); } }
        public Image Image { get { return image; } set { image = value; Owner?.Invalidate(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Owner?.Invalidate(); } }
        public bool Checked { get { return isChecked; } set { isChecked = value; Owner?.Invalidate(); } }
    }

    public class RibbonSeparator : RibbonItem
    {
    }

    public class RibbonButton : RibbonItem
    {
        private Image smallImage;

        public RibbonButton()
        {
            DropDownItems = new RibbonCollection<RibbonItem>(() => Owner);
        }

        public Image SmallImage { get { return smallImage; } set { smallImage = value; Owner?.Invalidate(); } }
        public RibbonButtonStyle Style { get; set; }
        public RibbonElementSizeMode MaxSizeMode { get; set; }
        public RibbonArrowDirection DropDownArrowDirection { get; set; }
        public Size DropDownArrowSize { get; set; }
        public RibbonCollection<RibbonItem> DropDownItems { get; private set; }

        public event EventHandler Click;
        public event EventHandler DropDownShowing;

        internal void OnClick() { Click?.Invoke(this, EventArgs.Empty); }
        internal void OnDropDownShowing() { DropDownShowing?.Invoke(this, EventArgs.Empty); }
    }

    public class RibbonPanel : Component
    {
        private bool enabled = true;
        internal Ribbon Owner { get; set; }
        internal Rectangle Bounds { get; set; }

        public RibbonPanel()
        {
            Items = new RibbonCollection<RibbonItem>(() => Owner);
        }

        public RibbonCollection<RibbonItem> Items { get; private set; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public bool ButtonMoreVisible { get; set; }
        public bool ButtonMoreEnabled { get; set; }
        public bool Enabled { get { return enabled; } set { enabled = value; Owner?.Invalidate(); } }
    }

    public class RibbonTab : Component
    {
        internal Ribbon Owner { get; set; }
        internal Rectangle Bounds { get; set; }

        public RibbonTab()
        {
            Panels = new RibbonCollection<RibbonPanel>(() => Owner);
        }

        public RibbonCollection<RibbonPanel> Panels { get; private set; }
        public string Text { get; set; }
        public object Tag { get; set; }
    }

    /// <summary>The application-menu drop-down; LogII hides the orb, so it is only configured.</summary>
    public class RibbonOrbDropDown : Control
    {
        public int BorderRoundness { get; set; }
    }

    public class RibbonQuickAccessToolbar : RibbonItem
    {
        public bool DropDownButtonVisible { get; set; }
    }
}
