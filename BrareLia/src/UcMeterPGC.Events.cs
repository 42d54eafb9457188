using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrareLia.Module
{
    /// <summary>
    /// The handlers the designer part of UcMeterPGC wires, as UcMeterDPG has them.
    /// </summary>
    public partial class UcMeterPGC
    {
        private bool flashPara;
        private bool isDragging;
        private int moveStartX;
        private int moveStartY;
        private const int radius = 40;

        /// <summary>
        /// A click selects the meter only if it is not already selected.
        /// </summary>
        private void label6_Click(object sender, EventArgs e) {
            if (!Selected)
                SelectMe();
        }
        /// <summary>
        /// The meter is selected before the main view changes.
        /// </summary>
        private void realCurve_DoubleClick(object sender, EventArgs e) {
            label6_Click(sender, e);
            this.MainForm.ChangeView();
        }
        private void pnlInfo_Paint(object sender, PaintEventArgs e) {
            Rectangle rect = new Rectangle(0, 0, pnlInfo.Width, pnlInfo.Height);
            // Selected panels get the pressed gradient. Both brushes run top to bottom at 90
            // degrees and are disposed after painting.
            using (LinearGradientBrush brush = Selected
                ? new LinearGradientBrush(rect, Base.MyColors.PanelOverflowBackgroundPressed, Base.MyColors.PanelOverflowBackgroundSelectedSouth, 90)
                : new LinearGradientBrush(rect, Base.MyColors.TabContentNorth, Base.MyColors.TabContentSouth, 90))
                e.Graphics.FillRectangle(brush, rect);
        }
        private void btnLeak_Click(object sender, EventArgs e) {
            IsLeakTest = !IsLeakTest;
            if (IsLeakTest)
                MainForm.SetTopPDpanelShow();
            else
                MainForm.SetTopPDpanelHide();
            // The tooltip names the mode the next click switches to, not the current one.
            toolTip1.SetToolTip(btnLeak, LangService.Resources[IsLeakTest ? "Common Log" : "Leak Test"]);
        }
        private void exButton2_Click(object sender, EventArgs e) {
            IsPause = !IsPause;
            BtnPause.Image = IsPause ? Properties.Resources.GoOn : Properties.Resources.suspend;
            // The image and tooltip show the action the next click will take.
            toolTip1.SetToolTip(BtnPause, LangService.Resources[IsPause ? "Continue" : "Pause"]);
        }
        private void linkLabelName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            Forms.frmLinkLabelNameEidtor job = new Forms.frmLinkLabelNameEidtor(MeterInfo.SN, this.linkLabelName.Text);
            if (job.ShowDialog() == DialogResult.OK)
                this.linkLabelName.Text = job.meterName;
        }
        private void btnUpload_Click(object sender, EventArgs e) {
            new Forms.frmPGCUpload(this.DataPicker).ShowDialog();
        }
        private void btnLog_Click(object sender, EventArgs e) {
            StartStopLog();
        }
        private void btnExport_Click(object sender, EventArgs e) {
            label6_Click(sender, e);
            // Export is refused while logging is running.
            if (LogFlag)
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            else
                new frmDataManager(MeterInfo.SN).ShowDialog();
        }
        private void btnUnit_Click(object sender, EventArgs e) {
            new Forms.frmUnitSelector(MeterInfo, this).ShowDialog();
        }
        private void btnSet_Click(object sender, EventArgs e) {
            label6_Click(sender, e);
            Forms.frmCollectSetting frm = new Forms.frmCollectSetting(MeterInfo);
            if (frm.ShowDialog() != DialogResult.OK)
                return;
            ShowScaledMarker(MeterInfo);
            // Collection restarts only when intervals changed during logging; otherwise only the
            // chart style is reset.
            if (frm.ModifiedIntervals && LogFlag)
                ReCollect();
            else
                ApplyChartStyle(true);
        }
        private void btnClear_Click(object sender, EventArgs e) {
            label6_Click(sender, e);
            // Offline meters are only selected, never re-collected.
            if (MeterInfo.Status == BizLogic.MeterStatus.Online)
                ReCollect();
        }
        private void lblPressure_SizeChanged(object sender, EventArgs e) {
        }
        private void timer1_Tick(object sender, EventArgs e) {
            // Each tick swaps the colour, so one full flash cycle spans two ticks.
            lblPressure.ForeColor = flashPara ? AlarmFontColor : NoAlarmFontColor;
            flashPara = !flashPara;
        }
        private void UcMeter_Load(object sender, EventArgs e) {
        }
        private void UcMeter_MouseDown(object sender, MouseEventArgs e) {
            moveStartX = e.X;
            moveStartY = e.Y;
            // Each press sets a new anchor for the drag test.
            isDragging = false;
        }
        private void UcMeter_MouseMove(object sender, MouseEventArgs e) {
            int x = moveStartX - e.X, y = moveStartY - e.Y;
            // This compares the squared distance with 40, so a drag starts past about 6.3 pixels:
            // a move of (5, 4) gives 41 and starts it. isDragging stops a second DoDragDrop during
            // the same press.
            if (!isDragging && e.Button == MouseButtons.Left && x * x + y * y > radius) {
                // DoDragDrop blocks until the drop ends, so isDragging is set only afterwards.
                DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                isDragging = true;
            }
        }
        private void UcMeter_MouseUp(object sender, MouseEventArgs e) {
            isDragging = false;
        }
    }
}
