/*
 * Drives real WinForms objects. A timer answers the language dialog by finding the open modal form
 * and clicking OK. The main window's ribbon buttons are pressed by invoking their protected
 * OnClick after three meters are added to its panel. A subclass of ExButton feeds it synthetic
 * mouse-down and click events. Choices made through the dialog are checked by initializing again
 * from the same profile file.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanguageSelect;
using Xunit;

namespace Program.Tests
{
    public class UiTests
    {
        [Fact]
        public void LanguageDialog_StoresTheChoiceInTheProfile_AndTheNextStartReadsItBack()
        {
            // A random temp folder holds both ini files and is deleted at the end.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string config = Path.Combine(dir, "LangsInitialize.ini"), profile = Path.Combine(dir, "Profile.ini");
            File.WriteAllText(config, "[Langs]\r\nDefault=en-US\r\nSUPPORT_LANGUAGES_NAME=en-US,zh-CN\r\nSUPPORT_LANGUAGES_TEXT=English,Chinese\r\n");

            // No profile exists yet, so the Default entry applies.
            SoftwareLangService.Initialize(config, profile, Color.White);
            Assert.Equal("en-US", SoftwareLangService.CurrentLanguageName);

            // The user picks the second language and presses OK.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The dialog is taken to be the open form with an AcceptButton; until it appears,
                // each tick returns early.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.AcceptButton != null);
                if (dialog == null) return;
                // The timer stops first so a later tick cannot click a second time.
                timer.Stop();
                // Index 1 is zh-CN, the second supported name.
                dialog.Controls.OfType<ListBox>().Single().SelectedIndex = 1;
                ((Button)dialog.AcceptButton).PerformClick();
            };
            timer.Start();
            Assert.True(SoftwareLangService.ShowLanguageDialog());

            // Initializing again from the same profile stands in for the next start.
            SoftwareLangService.Initialize(config, profile, Color.White);
            Assert.Equal("zh-CN", SoftwareLangService.CurrentLanguageName);
            // A culture outside the supported list falls back to the default one.
            SoftwareLangService.SetLanguage("fr-FR");
            Assert.Equal("en-US", SoftwareLangService.CurrentLanguageName);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RibbonNextAndPrevious_MoveTheSelectionDownAndUpTheMeterList()
        {
            Host.UseDatabase();
            using (var form = new BrareLia.MainForm(BrareLia.Registeration.DeployVersionEnum.TrialDemo))
            {
                // Reading Handle forces the window handle to be created before controls are added.
                System.IntPtr handle = form.Handle;
                Panel panel = Host.Field<Panel>(form, "meterPanel");
                // Three meters on the panel as the main window keeps them: docked to the top, a selection deselecting the others.
                foreach (string sn in new[] { "NAV1", "NAV2", "NAV3" })
                {
                    // Each meter wraps a VirtualGauge for one serial number and is docked to the
                    // top, so the panel stacks them.
                    var meter = new BrareLia.VGUcMeter(new BrareLia.VirtualGauge(null, new System.Collections.Generic.List<BrareLia.VGSingGaugeInfo>(), new BrareLia.Model.Gauge { SN = sn }, sn, "R"), form) { Dock = DockStyle.Top };
                    // The form's private handler is bound by name, the same way the main window
                    // wires its meters.
                    meter.SelectedItemChanged += (BrareLia.Model.SelectedItemChangedDelegate)System.Delegate.CreateDelegate(typeof(BrareLia.Model.SelectedItemChangedDelegate), form, "meterControl_SelectedItemChanged");
                    panel.Controls.Add(meter);
                }
                // The meters are ordered by their on-screen Top, not by the order they were added.
                var shown = panel.Controls.Cast<BrareLia.Module.UcMeterBase>().OrderBy(m => m.Top).ToList();
                // Three distinct Top values confirm the meters stack rather than overlap.
                Assert.Equal(3, shown.Select(m => m.Top).Distinct().Count());

                // The ribbon raises the pressed button's Click.
                System.Action<string> press = name => Host.Invoke(Host.Field<object>(form, name), "OnClick");
                shown[0].SelectMe();
                press("rbNext");
                // Next moves the selection one meter down and Previous moves it one meter up.
                Assert.Equal(new[] { false, true, false }, shown.Select(m => m.Selected));
                press("rbNext");
                Assert.Equal(new[] { false, false, true }, shown.Select(m => m.Selected));
                press("rbPrevious");
                Assert.Equal(new[] { false, true, false }, shown.Select(m => m.Selected));
                foreach (var meter in shown) meter.Dispose();
            }
        }

        class ProbeButton : BrareLia.Controls.ExButton
        {
            /// <summary>
            /// OnMouseDown runs before OnClick, so the button has the press position when the click
            /// is handled.
            /// </summary>
            public void ClickAt(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); OnClick(System.EventArgs.Empty); }
        }

        [Fact]
        public void ExButton_TogglesPressOnBodyClicks_AndReportsCloseIconClicks()
        {
            // Press toggling is on and a 16x16 close icon is shown on a 100x80 button.
            var b = new ProbeButton { Size = new Size(100, 80), PressEnable = true, ShowCloseIcon = true, CloseIcon = new Bitmap(16, 16) };
            var clicks = new System.Collections.Generic.List<bool>();
            b.ExClick += (s, closed) => clicks.Add(closed);
            // A click in the middle of the body toggles Press on.
            b.ClickAt(50, 50);
            Assert.True(b.Press);
            // The point (90, 8) sits near the top-right corner; Press stays on because this click
            // counts as a close-icon click.
            b.ClickAt(90, 8);
            Assert.True(b.Press);
            // ExClick reports false for the body click and true for the close-icon click.
            Assert.Equal(new[] { false, true }, clicks);
        }
    }
}
