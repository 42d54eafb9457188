// Stand-in for the WinForms Ribbon control library (RibbonWinForms, namespace System.Windows.Forms), which no
// package registry serves. A plain control that draws the tab headers, the panels of the selected tab and their
// buttons (large ones with Image, medium ones three to a column with SmallImage), and raises the buttons' Click
// and, for drop-down buttons, DropDownShowing before it shows their DropDownItems as a menu.
using System.Drawing;

namespace System.Windows.Forms
{
    public class Ribbon : Control
    {
        private const int TabHeight = 24;
        private const int CaptionHeight = 16;
        private readonly ContextMenuStrip dropDown = new ContextMenuStrip();
        private RibbonTab activeTab;
        private RibbonItem hotItem;

        public Ribbon()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Tabs = new RibbonCollection<RibbonTab>(() => this);
            OrbDropDown = new RibbonOrbDropDown();
            QuickAcessToolbar = new RibbonQuickAccessToolbar();
            Dock = DockStyle.Top;
            BackColor = Color.FromArgb(223, 233, 245);
        }

        protected override Size DefaultSize { get { return new Size(800, 130); } }

        public RibbonCollection<RibbonTab> Tabs { get; private set; }
        public bool Minimized { get; set; }
        public RibbonOrbDropDown OrbDropDown { get; private set; }
        /// <summary>
        /// OrbImage, OrbVisible and QuickAccessVisible are only stored in this stub, and it never
        /// draws an orb button or a quick access toolbar, unlike the library, which shows them when
        /// they are set visible.
        /// </summary>
        public Image OrbImage { get; set; }
        public bool OrbVisible { get; set; }
        public bool QuickAccessVisible { get; set; }
        public RibbonQuickAccessToolbar QuickAcessToolbar { get; private set; }
        public int TabSpacing { get; set; }

        private RibbonTab ActiveTab
        {
            get
            {
                if (activeTab == null || !Tabs.Contains(activeTab))
                    activeTab = Tabs.Count > 0 ? Tabs[0] : null;
                return activeTab;
            }
        }

        private int TextWidth(string text)
        {
            return string.IsNullOrEmpty(text) ? 0 : TextRenderer.MeasureText(text, Font).Width;
        }

        /// <summary>Works out the bounds of every tab header, panel and item from the current contents.</summary>
        private void LayoutRibbon()
        {
            int x = 4;
            foreach (RibbonTab tab in Tabs)
            {
                tab.Owner = this;
                tab.Bounds = new Rectangle(x, 2, Math.Max(40, TextWidth(tab.Text) + 16), TabHeight - 2);
                x = tab.Bounds.Right + TabSpacing;
            }
            RibbonTab active = ActiveTab;
            if (active == null)
                return;
            int top = TabHeight + 3;
            int contentHeight = Height - top - CaptionHeight - 6;
            x = 4;
            foreach (RibbonPanel panel in active.Panels)
            {
                panel.Owner = this;
                int left = x, row = 0, columnWidth = 0;
                x += 4;
                foreach (RibbonItem item in panel.Items)
                {
                    item.Owner = this;
                    RibbonButton button = item as RibbonButton;
                    if (button != null)
                    {
                        foreach (RibbonItem sub in button.DropDownItems)
                            sub.Owner = this;
                    }
                    if (button != null && button.MaxSizeMode == RibbonElementSizeMode.Medium)
                    {
                        int rowHeight = contentHeight / 3;
                        int width = TextWidth(item.Text) + 28;
                        item.Bounds = new Rectangle(x, top + 2 + row * rowHeight, width, rowHeight - 2);
                        columnWidth = Math.Max(columnWidth, width);
                        if (++row == 3)
                        {
                            x += columnWidth + 2;
                            row = columnWidth = 0;
                        }
                        continue;
                    }
                    if (row > 0)
                    {
                        x += columnWidth + 2;
                        row = columnWidth = 0;
                    }
                    int itemWidth = item is RibbonSeparator ? 8 : Math.Max(52, TextWidth(item.Text) + 10);
                    item.Bounds = new Rectangle(x, top + 2, itemWidth, contentHeight - 2);
                    x += itemWidth + 2;
                }
                if (row > 0)
                    x += columnWidth + 2;
                x = Math.Max(x + 2, left + TextWidth(panel.Text) + 12);
                panel.Bounds = new Rectangle(left, top, x - left, contentHeight + CaptionHeight + 2);
                x += 3;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            LayoutRibbon();
            Graphics g = e.Graphics;
            using (Pen border = new Pen(Color.FromArgb(141, 178, 227)))
            {
                g.DrawLine(border, 0, TabHeight, Width, TabHeight);
                foreach (RibbonTab tab in Tabs)
                {
                    if (tab == ActiveTab)
                    {
                        g.FillRectangle(Brushes.White, tab.Bounds.X, tab.Bounds.Y, tab.Bounds.Width, tab.Bounds.Height + 1);
                        g.DrawRectangle(border, tab.Bounds);
                    }
                    TextRenderer.DrawText(g, tab.Text, Font, tab.Bounds, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                if (Minimized || ActiveTab == null)
                    return;
                foreach (RibbonPanel panel in ActiveTab.Panels)
                {
                    g.DrawRectangle(border, panel.Bounds);
                    Rectangle caption = new Rectangle(panel.Bounds.X, panel.Bounds.Bottom - CaptionHeight, panel.Bounds.Width, CaptionHeight);
                    TextRenderer.DrawText(g, panel.Text, Font, caption, panel.Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    foreach (RibbonItem item in panel.Items)
                        DrawItem(g, border, item, panel.Enabled && item.Enabled);
                }
            }
        }

        private void DrawItem(Graphics g, Pen border, RibbonItem item, bool enabled)
        {
            Rectangle r = item.Bounds;
            if (item is RibbonSeparator)
            {
                g.DrawLine(border, r.X + r.Width / 2, r.Y + 4, r.X + r.Width / 2, r.Bottom - 4);
                return;
            }
            RibbonButton button = item as RibbonButton;
            if (enabled && (item.Checked || item == hotItem))
            {
                using (Brush back = new SolidBrush(item.Checked ? Color.FromArgb(255, 214, 140) : Color.FromArgb(255, 240, 200)))
                    g.FillRectangle(back, r);
                g.DrawRectangle(border, r);
            }
            Color textColor = enabled ? ForeColor : SystemColors.GrayText;
            bool medium = button != null && button.MaxSizeMode == RibbonElementSizeMode.Medium;
            Image image = medium ? button.SmallImage : item.Image;
            Rectangle imageBox = medium ? new Rectangle(r.X + 3, r.Y + (r.Height - 16) / 2, 16, 16)
                                        : new Rectangle(r.X + (r.Width - 32) / 2, r.Y + 4, 32, 32);
            if (image != null)
            {
                if (enabled)
                    g.DrawImage(image, imageBox);
                else
                    using (Bitmap scaled = new Bitmap(image, imageBox.Size))
                        ControlPaint.DrawImageDisabled(g, scaled, imageBox.X, imageBox.Y, BackColor);
            }
            Rectangle textBox = medium ? new Rectangle(r.X + 22, r.Y, r.Width - 22, r.Height)
                                       : new Rectangle(r.X, imageBox.Bottom + 2, r.Width, r.Bottom - imageBox.Bottom - 2);
            TextRenderer.DrawText(g, item.Text, Font, textBox, textColor,
                (medium ? TextFormatFlags.VerticalCenter : TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak));
            if (button != null && button.Style == RibbonButtonStyle.DropDown)
            {
                int ax = r.X + r.Width / 2, ay = r.Bottom - 6;
                g.FillPolygon(enabled ? Brushes.Black : Brushes.Gray, new[] { new Point(ax - 3, ay - 2), new Point(ax + 4, ay - 2), new Point(ax, ay + 2) });
            }
        }

        /// <summary>The button under the point on the selected tab, or null; disabled buttons and panels are skipped.</summary>
        private RibbonButton ButtonAt(Point p)
        {
            if (Minimized || ActiveTab == null)
                return null;
            foreach (RibbonPanel panel in ActiveTab.Panels)
            {
                if (!panel.Enabled || !panel.Bounds.Contains(p))
                    continue;
                foreach (RibbonItem item in panel.Items)
                {
                    if (item is RibbonButton && item.Enabled && item.Bounds.Contains(p))
                        return (RibbonButton)item;
                }
            }
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            LayoutRibbon();
            RibbonItem hot = ButtonAt(e.Location);
            if (hot != hotItem)
            {
                hotItem = hot;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hotItem = null;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            LayoutRibbon();
            foreach (RibbonTab tab in Tabs)
            {
                if (tab.Bounds.Contains(e.Location))
                {
                    activeTab = tab;
                    Invalidate();
                    return;
                }
            }
            RibbonButton button = ButtonAt(e.Location);
            if (button == null)
                return;
            button.OnClick();
            if (button.Style == RibbonButtonStyle.DropDown && button.DropDownItems.Count > 0)
                ShowDropDown(button);
        }

        /// <summary>Raises DropDownShowing first, so its handler can enable or disable the items that are then listed.</summary>
        private void ShowDropDown(RibbonButton button)
        {
            button.OnDropDownShowing();
            dropDown.Items.Clear();
            foreach (RibbonItem item in button.DropDownItems)
            {
                if (item is RibbonSeparator)
                {
                    dropDown.Items.Add(new ToolStripSeparator());
                    continue;
                }
                RibbonButton sub = item as RibbonButton;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Text, sub != null ? sub.SmallImage ?? sub.Image : item.Image);
                menuItem.Enabled = item.Enabled;
                menuItem.Checked = item.Checked;
                if (sub != null)
                    menuItem.Click += (s, e) => sub.OnClick();
                dropDown.Items.Add(menuItem);
            }
            dropDown.Show(this, new Point(button.Bounds.Left, button.Bounds.Bottom));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dropDown.Dispose();
                OrbDropDown.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
