// Stand-in for the WizardBase WinForms wizard library (namespace WizardBase), which no package registry serves.
// Written from its one user, LogII's frmWMDWizards: a control that shows one step at a time above a row of
// Back / Next / Cancel buttons. Next raises NextButtonClick, whose handler may cancel the move or name the step
// to go to; on the last step the Next button reads FinishButtonText and raises FinishButtonClick.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace WizardBase
{
    public class WizardNextButtonClickEventArgs : EventArgs
    {
        public WizardNextButtonClickEventArgs() { NextStepIndex = -1; }

        public bool Cancel { get; set; }
        /// <summary>The step to show instead of the following one; -1 keeps the following one.</summary>
        public int NextStepIndex { get; set; }
    }

    public delegate void WizardNextButtonClickEventHandler(WizardControl sender, WizardNextButtonClickEventArgs args);

    /// <summary>A page of the wizard: its own controls plus a title, a subtitle and an image it draws itself.</summary>
    public class WizardStep : Panel
    {
        private string title, subtitle;
        private Font titleFont = new Font("Verdana", 12F, FontStyle.Bold);
        private Font subtitleFont = new Font("Microsoft Sans Serif", 8.25F);

        public WizardStep()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        public string Title { get { return title; } set { title = value; Invalidate(); } }
        public string Subtitle { get { return subtitle; } set { subtitle = value; Invalidate(); } }
        public Font TitleFont { get { return titleFont; } set { titleFont = value; Invalidate(); } }
        public Font SubtitleFont { get { return subtitleFont; } set { subtitleFont = value; Invalidate(); } }
        public Image BindingImage { get; set; }

        protected void DrawTexts(Graphics g, Rectangle area)
        {
            int titleHeight = TextRenderer.MeasureText(g, title ?? " ", titleFont, area.Size, TextFormatFlags.WordBreak).Height;
            TextRenderer.DrawText(g, title, titleFont, new Rectangle(area.X, area.Y, area.Width, titleHeight), ForeColor, TextFormatFlags.WordBreak);
            TextRenderer.DrawText(g, subtitle, subtitleFont, new Rectangle(area.X + 8, area.Y + titleHeight + 2, area.Width - 8, area.Height - titleHeight - 2), ForeColor, TextFormatFlags.WordBreak);
        }
    }

    /// <summary>The welcome page: BindingImage down the left side, Icon and the texts to its right.</summary>
    public class StartStep : WizardStep
    {
        public Image Icon { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int left = 0;
            if (BindingImage != null)
            {
                left = Math.Min(BindingImage.Width, Width / 3);
                e.Graphics.DrawImage(BindingImage, 0, 0, left, Height);
            }
            if (Icon != null)
            {
                e.Graphics.DrawImage(Icon, Width - Icon.Width - 10, 10, Icon.Width, Icon.Height);
            }
            DrawTexts(e.Graphics, new Rectangle(left + 12, 12, Width - left - 24 - (Icon != null ? Icon.Width + 10 : 0), Height - 24));
        }
    }

    /// <summary>An inner page: a white header band with the texts and BindingImage, the step's own controls below it.</summary>
    public class IntermediateStep : WizardStep
    {
        private const int HeaderHeight = 64;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int right = Width;
            if (BindingImage != null)
            {
                int w = Math.Min(BindingImage.Width, HeaderHeight);
                right = Width - w - 6;
                g.DrawImage(BindingImage, right, (HeaderHeight - w) / 2, w, w);
            }
            DrawTexts(g, new Rectangle(10, 6, right - 16, HeaderHeight - 8));
            g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight, Width, HeaderHeight);
        }
    }

    public class WizardControl : UserControl
    {
        private readonly Panel buttonBar = new Panel();
        private readonly Button back = new Button(), next = new Button(), cancel = new Button(), help = new Button();
        private string nextText = "Next >", finishText = "Finish";
        private int currentStepIndex = -1;

        public WizardControl()
        {
            WizardSteps = new StepCollection(this);
            buttonBar.Dock = DockStyle.Bottom;
            buttonBar.Height = 44;
            back.Text = "< Back";
            cancel.Text = "Cancel";
            help.Text = "Help";
            Button[] buttons = { help, back, next, cancel };
            foreach (Button b in buttons)
            {
                b.Size = new Size(84, 26);
                b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                buttonBar.Controls.Add(b);
            }
            buttonBar.Layout += (s, e) =>
            {
                int x = buttonBar.Width - 8;
                for (int i = buttons.Length - 1; i >= 0; i--)
                {
                    x -= buttons[i].Width + 6;
                    buttons[i].Location = new Point(x, 9);
                }
            };
            Controls.Add(buttonBar);
            back.Click += (s, e) => { if (currentStepIndex > 0) CurrentStepIndex = currentStepIndex - 1; };
            next.Click += (s, e) => OnNext();
            cancel.Click += (s, e) => CancelButtonClick?.Invoke(this, EventArgs.Empty);
        }

        public class StepCollection : Collection<WizardStep>
        {
            private readonly WizardControl owner;

            internal StepCollection(WizardControl owner) { this.owner = owner; }

            protected override void InsertItem(int index, WizardStep item)
            {
                base.InsertItem(index, item);
                item.Dock = DockStyle.Fill;
                item.Visible = false;
                owner.Controls.Add(item);
                item.BringToFront();
                owner.CurrentStepIndex = owner.currentStepIndex < 0 ? 0 : owner.currentStepIndex;
            }
        }

        public StepCollection WizardSteps { get; private set; }

        public event WizardNextButtonClickEventHandler NextButtonClick;
        public event EventHandler FinishButtonClick;
        public event EventHandler CancelButtonClick;

        public int CurrentStepIndex
        {
            get { return currentStepIndex; }
            set
            {
                if (value < 0 || value >= WizardSteps.Count)
                    return;
                currentStepIndex = value;
                for (int i = 0; i < WizardSteps.Count; i++)
                    WizardSteps[i].Visible = i == value;
                back.Enabled = BackButtonEnabled && value > 0;
                next.Text = value == WizardSteps.Count - 1 ? finishText : nextText;
            }
        }

        public bool BackButtonEnabled { get; set; } = true;
        public bool BackButtonVisible { get { return back.Visible; } set { back.Visible = value; } }
        public string BackButtonText { get { return back.Text; } set { back.Text = value; } }
        public bool NextButtonEnabled { get { return next.Enabled; } set { next.Enabled = value; } }
        public bool NextButtonVisible { get { return next.Visible; } set { next.Visible = value; } }
        public string NextButtonText { get { return nextText; } set { nextText = value; CurrentStepIndex = currentStepIndex; } }
        public string FinishButtonText { get { return finishText; } set { finishText = value; CurrentStepIndex = currentStepIndex; } }
        public bool CancelButtonEnabled { get { return cancel.Enabled; } set { cancel.Enabled = value; } }
        public bool CancelButtonVisible { get { return cancel.Visible; } set { cancel.Visible = value; } }
        public string CancelButtonText { get { return cancel.Text; } set { cancel.Text = value; } }
        public bool HelpButtonEnabled { get { return help.Enabled; } set { help.Enabled = value; } }
        public bool HelpButtonVisible { get { return help.Visible; } set { help.Visible = value; } }

        private void OnNext()
        {
            if (currentStepIndex == WizardSteps.Count - 1)
            {
                FinishButtonClick?.Invoke(this, EventArgs.Empty);
                return;
            }
            int before = currentStepIndex;
            WizardNextButtonClickEventArgs args = new WizardNextButtonClickEventArgs();
            NextButtonClick?.Invoke(this, args);
            // A handler that cancels may still have moved the wizard itself by setting CurrentStepIndex.
            if (args.Cancel || currentStepIndex != before)
                return;
            CurrentStepIndex = args.NextStepIndex >= 0 ? args.NextStepIndex : before + 1;
        }
    }
}
