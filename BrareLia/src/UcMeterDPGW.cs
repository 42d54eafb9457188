/*
 * Shows one gauge as a draggable tile. It has a hand-painted info panel (name, serial number,
 * range, status, battery and signal icons), a pressure label that picks its font size to fit, a
 * small preview chart and two larger time-axis charts, one for pressure and one for temperature.
 * The constructor builds the designer layout, then InitializeUI binds the Gauge, creates the
 * DPGWDataPicker and builds the charts through InitCurve. StartStopLog can first gather leak-test
 * or record-name input, then calls Log, which resets curves and progress before the picker starts
 * logging. Readings enter through UpdateUI, which moves to the UI thread, checks alarm limits,
 * updates the labels and adds points. Most public entry points re-invoke themselves on the UI
 * thread when called from another thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Points;
using Selbera.Domain.DataProcessing;
using Selbera.Domain.Thermology;
using Selbera.DynamicDataDisplay.Controls;
using BrareLia.Leak;
using BrareLia.Module;
using BrareLia.Controls;
using BrareLia.DataAccess;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Forms;
using BrareLia.Model;
using BrareLia.Registeration;

namespace BrareLia.Module
{
    public partial class UcMeterDPGW : BrareLia.Module.SingleUcMeterBase, ILeak
    {

        /// <summary>
        /// Returns the picker that InitializeUI creates with this control as its owner. The backing
        /// field stays null until the constructor has run InitializeUI.
        /// </summary>
        public DPGWDataPicker DataPickerInstance
        {
            get
            {
                return dataPicker;
            }
        }

        /// <summary>
        /// Shows or hides the temperature chart by setting its host's height: 0 hides it and 150
        /// shows it. A height is written only when it differs from the current one.
        /// </summary>
        public void RefreshIsHideTemperatureChart()
        {
            // The comparison ignores case, so "true", "True" and "TRUE" all hide the chart. Any
            // other text shows it.
            if (SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("TRUE"))
            {
                if (this.ElementTemperatureHost.Height != 0)
                {
                    this.ElementTemperatureHost.Height = 0;
                }
            }
            else
            {
                if (this.ElementTemperatureHost.Height != 150)
                {
                    this.ElementTemperatureHost.Height = 150;
                }
            }
            // Repaints the chart panel right away so the new host height takes effect without
            // waiting for another layout pass.
            this.ChartViewPanel.Refresh();
        }
        /// <summary>
        /// Log and ReCollect set this to true while they reset state and clear it in a finally
        /// block. While it is true, UpdateUI drops incoming readings instead of drawing into
        /// half-reset charts.
        /// </summary>
        public bool Waitting
        {
            get
            {
                return _Waitting;
            }
            set
            {
                _Waitting = value;
            }
        }

        /// <summary>
        /// Only repaints the info panel, so pnlInfo_Paint can switch between the selected and
        /// unselected gradient.
        /// </summary>
        public override void SelectedSetFunction()
        {
            pnlInfo.Refresh();
        }
        /// <summary>
        /// Caches the last signal level that UpdateUI copied from the gauge. pnlInfo_Paint draws
        /// the signal arcs from MeterInfo directly, so this setter matters only for the repaint it
        /// triggers.
        /// </summary>
        public int WirelessSignalStrength
        {
            get
            {
                return _WirelessSignalStrength;
            }
            set
            {
                // Returning on an unchanged value keeps the per-reading assignment in UpdateUI
                // from invalidating the panel every time a sample arrives.
                if (_WirelessSignalStrength == value) return;
                _WirelessSignalStrength = value;
                pnlInfo.Invalidate();
            }
        }

        public int BatteryEnergy
        {
            get
            {
                return _BatteryEnergy;
            }
            set
            {
                if (_BatteryEnergy == value) return;
                _BatteryEnergy = value;
                pnlInfo.Invalidate();
            }
        }

        /// <summary>
        /// Tells pnlInfo_Paint to draw the "[ScaledMarker]" text. ShowScaledMarker sets it when the
        /// device profile applies a multiplying factor or an offset.
        /// </summary>
        public bool Scaled
        {
            get
            {
                return _Scaled;
            }
            set
            {
                _Scaled = value;
            }
        }

        /// <summary>
        /// ReCollect sets this to true when curves and progress are reset for a new run.
        /// </summary>
        public bool IsRecollect { get; set; } = false;
        private bool IsPause { get; set; } = false;
        /// <summary>
        /// Holds readings as (count, timeValue, gauge) tuples. UpdateUI replays them through
        /// AddChartValue in arrival order, then empties the list. ReCollect also clears it.
        /// </summary>
        private List<Tuple<int, double, Gauge>> PauseCollection = new List<Tuple<int, double, Gauge>>();
        Color PressureColor = Color.Red;
        Color TemperatureColor = Color.Blue;
        /// <summary>
        /// Blink phase for the alarm colour. timer1_Tick flips it on each tick, switching
        /// lblPressure between the alarm and normal colours.
        /// </summary>
        public bool flashPara = false;
        /// <summary>
        /// Point source for the upper alarm line on the large pressure chart. InitCurve attaches
        /// it, and SetAlarmLineInMainForm or ClearAlarmLineInMainForm fill or empty it.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource
            = new ObservableDataSource<TimeAxisLineChartPoint>();
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource
            = new ObservableDataSource<TimeAxisLineChartPoint>();
        private bool _IsLoad = false;
        private bool _Waitting = false;
        private int _WirelessSignalStrength;
        private int _BatteryEnergy;
        /// <summary>
        /// Point sources behind the large pressure and temperature line graphs. InitCurve creates
        /// them, AddChartValue appends to them and ClearCurve empties them.
        /// </summary>
        private ObservableDataSource<TimeAxisLineChartPoint> sourcePressure = null;
        private ObservableDataSource<TimeAxisLineChartPoint> sourceTemperature = null;
        public LeakSetting LeakSetting { get; set; } = new LeakSetting();
        public LeakUUTInfo LeakUUTInfo { get; set; } = new LeakUUTInfo();
        public bool IsLeakTest { get; set; } = false;
        /// <summary>
        /// Initial x-axis span of the small preview chart, in sample counts. AddRealCurveValue
        /// widens the axis later as samples approach the right edge.
        /// </summary>
        double RealCurveTimeSpan = 10;

        /// <summary>
        /// Toggles leak-test mode and shows or hides the leak panel on the main form. The tooltip
        /// then names the mode that the next click switches to, so in leak mode it reads "Common
        /// Log".
        /// </summary>
        private void exButton1_Click(object sender, EventArgs e)
        {
            IsLeakTest = !IsLeakTest;
            if (IsLeakTest)
            {
                MainForm.SetTopPDpanelShow();
                toolTip1.SetToolTip(this.exButton2, LangService.Resources["Common Log"]);
            }
            else
            {
                MainForm.SetTopPDpanelHide();
                toolTip1.SetToolTip(this.exButton2, LangService.Resources["Leak Test"]);
            }
        }

        /// <summary>
        /// The designer layout must exist before InitializeUI runs, because InitializeUI writes
        /// label text, hooks mouse events on every child control and reshapes realCurve's series.
        /// </summary>
        public UcMeterDPGW(Gauge pGauge)
        {
            InitializeComponent();
            InitializeUI(pGauge);
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            StartStopLog();
        }

        /// <summary>
        /// Marks the control as loaded. RefreshBasicInfo does nothing until this flag is set.
        /// </summary>
        private void UcMeter_Load(object sender, EventArgs e)
        {
            _IsLoad = true;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(0);
        }

        /// <summary>
        /// Selects this meter first so the main form treats it as current, then opens the
        /// collection settings dialog on the requested tab. Cancelling the dialog changes nothing.
        /// </summary>
        private void OpenSettingsForm(int defaultSelectedTabPage)
        {
            if (!Selected)
            {
                SelectMe();
            }
            frmCollectSetting frmLogSetting =
               new frmCollectSetting(MeterInfo);
            frmLogSetting.SelectedTabPage = defaultSelectedTabPage;
            if (frmLogSetting.ShowDialog() == DialogResult.OK)
            {
                ShowScaledMarker(MeterInfo);
                // Changing intervals during an active log restarts collection from scratch,
                // because points already logged used the old spacing. Any other change only
                // re-applies the progress-bar settings.
                if (frmLogSetting.ModifiedIntervals && LogFlag)
                {
                    ReCollect();
                }
                else
                {
                    ApplyChartStyle(true);
                }
            }
        }

        /// <summary>
        /// Resetting is allowed only while the gauge is online. Otherwise the click just selects
        /// the tile.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();
            if (MeterInfo.Status != MeterStatus.Online)
                return;
            ReCollect();
        }

        private void label6_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();
        }

        /// <summary>
        /// While logging, export is refused with a prompt. Otherwise the data manager opens,
        /// filtered by this gauge's serial number.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"],
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                frmDataManager frmFileDataManager = new frmDataManager(MeterInfo.SN);
                frmFileDataManager.ShowDialog();
            }
        }

        /// <summary>
        /// 双击  显示大窗口
        /// </summary>
        private void realCurve_DoubleClick(object sender, EventArgs e)
        {
            // SelectMe makes this control MainForm.SelectedUcMeter before ChangeView runs.
            if (!Selected) SelectMe();
            MainForm.ChangeView();
        }

        /// <summary>
        /// Paints the info panel from scratch on each repaint. It draws the gradient background,
        /// localized field captions at fixed pixel positions, the gauge's values and, when online,
        /// battery and signal icons. It also enables or disables the action buttons based on status
        /// and LogFlag.
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            //启用高质量输出
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;
            Rectangle r = new Rectangle(0, 0, pnlInfo.Width, pnlInfo.Height);
            if (Selected)
            {
                using (LinearGradientBrush brush
                    = new LinearGradientBrush(r, MyColors.PanelOverflowBackgroundPressed, MyColors.PanelOverflowBackgroundSelectedSouth, 90F))
                {
                    g.FillRectangle(brush, r);
                }
            }
            else
            {
                using (LinearGradientBrush brush
                    = new LinearGradientBrush(r, MyColors.TabContentNorth, MyColors.TabContentSouth, 90F))
                {
                    g.FillRectangle(brush, r);
                }
            }

            // Each language can nudge the layout through these resource values: rDiff shifts
            // everything horizontally, lDiff shifts vertically, and snDiff and statusDiff pull
            // their captions left to fit longer words. A value that fails to parse counts as 0.
            int snDiff = 0, statusDiff = 0;
            int lDiff = 0, rDiff = 0;
            string statusString;
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out snDiff))
            {
                snDiff = 0;
            }

            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out lDiff))
            {
                lDiff = 0;
            }

            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out rDiff))
            {
                rDiff = 0;
            }


            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out statusDiff))
            {
                statusDiff = 0;
            }
            statusString = MeterInfo.Status.ToString();
            //设置按钮风格
            if (MeterInfo.Status == MeterStatus.Online)
            {
                btnLog.Enabled = true;
                btnSet.Enabled = !LogFlag;
                btnClear.Enabled = !LogFlag;
                btnUnit.Enabled = !LogFlag;
                btnExport.Enabled = !LogFlag;
                btnUpload.Enabled = !LogFlag;
                statusString = LangService.Resources["OnlineStatus"];
            }
            else
            {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUnit.Enabled = false;
                btnExport.Enabled = false;
                btnUpload.Enabled = false;
                statusString = LangService.Resources["Offlinestatus"];
            }

            //Draw the Labels 
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Name"]), pnlInfo.Font,
                Brushes.Black, 5 + rDiff, 7 + lDiff);
            // Captions sit on rows 23 px apart (y = 7, 30, 53, 76, each plus lDiff). The name row
            // at y 7 belongs to linkLabelName, so only the caption is painted there.
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_SN"]), pnlInfo.Font,
                Brushes.Black, 8 + rDiff - snDiff, 30 + lDiff);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Range"]), pnlInfo.Font,
                Brushes.Black, 5 + rDiff, 53 + lDiff);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Status"]), pnlInfo.Font,
                Brushes.Black, 6 + rDiff - statusDiff, 76 + lDiff);
            //Draw the values
            linkLabelName.Text = this.getMeterName(); ;
            // The line before this re-reads the name through getMeterName on every paint, which
            // means an INI lookup per repaint. The values are drawn at x 55 + rDiff on the same
            // rows as their captions.
            g.DrawString(MeterInfo.SN, pnlInfo.Font,
                Brushes.Black, 55 + rDiff, 30 + lDiff);
            g.DrawString(MeterInfo.Range, pnlInfo.Font,
                Brushes.Black, 55 + rDiff, 53 + lDiff);
            g.DrawString(statusString, pnlInfo.Font,
                Brushes.Black, 55 + rDiff, 76 + lDiff);

            //在线状态则显示电量和信号
            if (MeterInfo.Status == MeterStatus.Online)
            {
                // Draws the battery outline: a 20×12 box at x 102, with a 4×4 nub on its right
                // edge at mid-height.
                g.DrawRectangle(Pens.Black, 102 + rDiff, 76 + lDiff, 20, 12);
                g.DrawRectangle(Pens.Black, 102 + rDiff + 20, 76 + lDiff + 4, 4, 4);
                //显示电量图标
                for (int i = 0; i < MeterInfo.BatteryEnergy; i++)
                {
                    // Each unit of BatteryEnergy adds a 4×8 bar, with bars 6 px apart. The bars
                    // start at offsets 2, 8 and 14, so three of them fill the 20 px outline.
                    g.FillRectangle(Brushes.Black, 102 + rDiff + 2 + i * 6, 76 + lDiff + 2, 4, 8);
                }

                //显示信号图标
                g.FillEllipse(Brushes.Black, 102 + rDiff + 40, 76 + lDiff + 6, 6, 6);
                // The signal icon is a 6×6 dot whose centre is 43 px right of the battery's left
                // edge and 9 px below its top.
                Pen p =
                          new Pen(Color.Black, 2);
                for (int i = 0; i < MeterInfo.WirelessSignalStrength; i++)
                {
                    // For i = 0, 1, 2… the arc's bounding square is 12, 18, 24… px wide, offset so
                    // that every arc stays concentric with the dot. The sweep runs from -45°
                    // through -90° to -135°, which draws the upper quarter of each ring, like a
                    // Wi-Fi icon.
                    g.DrawArc(p,
                               102 + rDiff + 40 - (i + 1) * 3, 76 + lDiff + 6 - (i + 1) * 3, (i + 2) * 6, (i + 2) * 6,
                               -45, -90);
                }
            }

            // The marker is drawn to the right of the name row, in bold, whenever the device
            // profile rescales readings.
            if (Scaled)
                g.DrawString(string.Format("[{0}]", LangService.Resources["ScaledMarker"]),
                    ScaledFont, Brushes.Black, 110 + rDiff, 7 + lDiff);
        }

        /// <summary>
        /// Picks one of three fonts (18, 14 or 10.5 pt, at tops 115, 118 and 122) so the pressure
        /// text fits inside pnlInfo's width. The checks re-read Width right after each font change.
        /// </summary>
        private void lblPressure_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Changing the font can resize the label and raise SizeChanged again. The handler
                // detaches itself so it does not recurse, and the finally block re-attaches it
                // even if an exception occurs.
                lblPressure.SizeChanged -= new EventHandler(lblPressure_SizeChanged);
                float fontsize = lblPressure.Font.Size;
                // The text overflows. From 18 pt it steps to 14 pt and then, if needed, to 10.5
                // pt. From 14 pt it goes straight to 10.5 pt. At 10.5 pt it has nothing smaller to
                // try.
                if (lblPressure.Width > pnlInfo.Width)
                {
                    if (fontsize == MaxPressureFont.Size)
                    {
                        lblPressure.Top = 118;
                        lblPressure.Font = MiddlePressureFont;
                        if (lblPressure.Width > pnlInfo.Width)
                        {
                            lblPressure.Top = 122;
                            lblPressure.Font = MinPressureFont;
                        }
                    }
                    else if (fontsize == MiddlePressureFont.Size)
                    {
                        lblPressure.Font = MinPressureFont;
                        lblPressure.Top = 122;
                    }

                }
                else
                {
                    // The text fits, so it probes upward. It tries 14 pt, dropping to 10.5 pt if
                    // that overflows. Otherwise it tries 18 pt and falls back to 14 pt when that
                    // overflows.
                    lblPressure.Top = 118;
                    lblPressure.Font = MiddlePressureFont;
                    if (lblPressure.Width > pnlInfo.Width)
                    {
                        lblPressure.Top = 122;
                        lblPressure.Font = MinPressureFont;
                    }
                    else//小字体显示时有字正常，就再试试显示大字体时的效果
                    {
                        lblPressure.Top = 115;
                        lblPressure.Font = MaxPressureFont;
                        if (lblPressure.Width > pnlInfo.Width)
                        {
                            lblPressure.Top = 118;
                            lblPressure.Font = MiddlePressureFont;
                        }
                    }
                }
            }
            finally
            {
                lblPressure.SizeChanged += new EventHandler(lblPressure_SizeChanged);
            }

        }

        /// <summary>
        /// Unit conversion is refused for the "custom" and "%" units, presumably because they have
        /// no conversion in the unit selector. Otherwise the selector receives the gauge and this
        /// control.
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {
            if (MeterInfo.RealUnit == "custom" || MeterInfo.RealUnit == "%")
            {
                MessageBox.Show(LangService.Resources["Unit_Transform_Failed"], LangService.Resources["Info"]);
                return;
            }
            frmUnitSelector frmUnitSel = new frmUnitSelector(MeterInfo, this);
            frmUnitSel.ShowDialog();
        }

        /// <summary>
        /// The editor receives the serial number and the current name. The next paint of pnlInfo
        /// overwrites linkLabelName with getMeterName's INI value, so the label keeps a new name
        /// only if that stored value also changes.
        /// </summary>
        private void linkLabelName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmLinkLabelNameEidtor frmLinkLabelName =
             new frmLinkLabelNameEidtor(MeterInfo.SN, this.linkLabelName.Text);
            if (frmLinkLabelName.ShowDialog() == DialogResult.OK)
            {
                this.linkLabelName.Text = frmLinkLabelName.meterName;
            }
        }

        /// <summary>
        /// Passes the live picker and gauge to the upload dialog, which runs modally.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            frmUploadDataW f = new frmUploadDataW(dataPicker, MeterInfo);
            f.ShowDialog();
        }

        /// <summary>
        /// Drag state. MouseDown records the press point, and MouseMove starts a drag once the
        /// pointer has moved far enough.
        /// </summary>
        private int moveStartX = 0;
        private int moveStartY = 0;
        private bool isDragging = false;
        /// <summary>
        /// This is compared against the squared pixel distance, so 40 corresponds to a move of just
        /// over 6 px (6² = 36, 7² = 49).
        /// </summary>
        int radius = 40;//拖动控件的范围
        /// <summary>
        /// The three pressure font sizes that lblPressure_SizeChanged and ReCollect switch between.
        /// ScaledFont draws the scaled marker.
        /// </summary>
        private Font MaxPressureFont = new Font("Calibri", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font MiddlePressureFont = new Font("Calibri", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font MinPressureFont = new Font("Calibri", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font ScaledFont = new Font("Calibri", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        private bool _Scaled = false;
        /// <summary>
        /// Runs only while an alarm is active: SetSmallChatFontRedShow starts timer1 and
        /// ReCoverSmallChatFontShow stops it. The designer leaves Interval at the WinForms default
        /// of 100 ms, so the colour alternates at that rate.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (flashPara)
                lblPressure.ForeColor = AlarmFontColor;
            else
                lblPressure.ForeColor = NoAlarmFontColor;
            flashPara = !flashPara;
        }

        /// <summary>
        /// A new press always resets isDragging, so every press can start at most one drag.
        /// </summary>
        private void UcMeter_MouseDown(object sender, MouseEventArgs e)
        {
            moveStartX = e.X;
            moveStartY = e.Y;
            isDragging = false;
        }

        private void UcMeter_MouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
        }

        /// <summary>
        /// InitializeUI hooks this to every child control as well, so a drag can start from
        /// anywhere on the tile. Coordinates come from the control under the pointer.
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragging)
            {
                if (e.Button == MouseButtons.Left && radius > 0)
                {
                    //鼠标按下
                    int dx = moveStartX - e.X;
                    int dy = moveStartY - e.Y;
                    // Example: pressing at (10, 10) and moving to (13, 15) gives 9 + 25 = 34,
                    // which is under 40, so no drag starts. Moving to (14, 15) gives 41 and starts
                    // the drag.
                    if (dx * dx + dy * dy > radius)
                    {
                        // DoDragDrop blocks until the drop completes, so isDragging is set only
                        // afterwards. That stops later moves of the same press from starting a
                        // second drag.
                        DragDropEffects dde1 = DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                        isDragging = true;
                    }
                }
            }
        }

    	/// <summary>
    	/// Starts (startup = true) or stops logging. When starting, it resets the progress bar and
    	/// curves, seeds the preview chart and prepares the picker before setting LogFlag and
    	/// calling dataPicker.Log.
    	/// </summary>
    	public override void Log(bool startup)
		{
			// Re-enters on the UI thread, because this method touches the progress bar and
			// buttons.
			if (InvokeRequired)
			{
				Invoke(new SetLogValueDelegate(this.Log), new object[] { startup });
				return;
			}
			// Starting is ignored unless the gauge is online. Stopping always goes through, so an
			// offline gauge can still end its log.
			if (MeterInfo.Status != MeterStatus.Online & startup) return;
			
			try
			{
				// Blocks UpdateUI while the curves are cleared. The finally block lifts the block
				// even if a step throws.
				Waitting = true;
				if (startup)
				{
					progressBarEx1.Minimum = 0;
					// Example: with TotalSeconds = 3600 this gives 3600 / 60 * 100 = 6000. Integer
					// division drops any remainder below a minute first, so 90 s gives 100.
					progressBarEx1.Maximum = dataPicker.CollectSetting.TotalSeconds / 60 * 100;
					progressBarEx1.Value = 0;
					// ClearCurve must run before InitCurveScale, because InitAbbrChartYScale adds
					// a seed point at x 0 that clearing would otherwise remove.
					ClearCurve();
					InitCurveScale();
					DataPickerInstance.SetInitPickPara();
					// NaN marks the running sum as empty for the new log.
					MeterInfo.Sum = double.NaN;
					btnClear.Enabled = false;
					btnSet.Enabled = false;
				}
				else
				{
					btnClear.Enabled = true;
					btnSet.Enabled = true;
				}
				// LogFlag is set only after the reset, so the picker's Log call below sees it as
				// true.
				LogFlag = startup;
				if (LogFlag)
				{
					dataPicker.Log();
				}
			}
			finally
			{
				Waitting = false;
			}
		}
		
	    /// <summary>
	    /// Restarts collection. It resets chart origins, progress, curves, the unit dictionary and
	    /// the label layout, restarts the picker if a log is running, and asks the next UpdateUI to
	    /// redraw the alarm lines.
	    /// </summary>
	    public override void ReCollect()
		{
			if (InvokeRequired)
			{
				Invoke(new NoParameterDelegate(this.ReCollect));
				return;
			}
			try
			{
				IsRecollect = true;//标记当前为重新开始记录
				Waitting = true;
				bool reCollected = false;
				while (!reCollected)
				{
					// Both large charts measure elapsed time from OriTime, so resetting it makes
					// the new run start at zero.
					ChartPressure.OriTime = System.DateTime.Now;
					ChartTemperature.OriTime = System.DateTime.Now;
					progressBarEx1.Minimum = 0;
					progressBarEx1.Maximum = dataPicker.CollectSetting.TotalSeconds;
					progressBarEx1.Value = 0;
					ClearCurve();
					InitCurveScale();
					MeterInfo.Sum = double.NaN;
					MeterInfo.InitPressureUnitDict();
					// Puts the labels back at their default layout: temperature at top 95 with an
					// empty value, and pressure at the 18 pt slot (top 115) that
					// lblPressure_SizeChanged treats as the largest size.
					lblTemperature.Top = 95;
					lblTemperature.Refresh();
					lblTemperature.Text = string.Format("{0}:       °C", LangService.Resources["UcMeter_Temperature"]);
					lblPressure.Top = 115;
					lblPressure.Font = MaxPressureFont;
					lblPressure.Refresh();
					// The picker restarts only when a log is active. Otherwise only the display is
					// reset.
					if (LogFlag)
					{
						DataPickerInstance.SetInitPickPara();
						dataPicker.Log();
					}

					// UpdateUI checks this flag and calls SetAlarmLine, which draws the limit
					// lines again on the cleared charts and then clears the flag.
					IsNeedRefreshAlarm = true;
					reCollected = true;
					if (PauseCollection != null && PauseCollection.Count > 0)
					{
						PauseCollection.Clear();
					}
				}
			}
			finally
			{
				Waitting = false;
			}
		}
		
		
		/// <summary>
		/// Starts the data picker.
		/// </summary>
		public override void Start()
		{
			dataPicker.Start();
		}

        /// <summary>
        /// Repaints the info panel through RefreshBasicInfo before the base refresh.
        /// </summary>
        public override void Refresh()
        {
            RefreshBasicInfo();
            base.Refresh();
        }

        /// <summary>
        /// Does nothing until the Load event has fired, then repaints pnlInfo on the UI thread.
        /// </summary>
        public override void RefreshBasicInfo()
        {
            if (_IsLoad)
            {
                if (this.InvokeRequired)
                {
                    Invoke(new RefreshBasicInfoDelegate(this.RefreshBasicInfo));
                    return;
                }
                pnlInfo.Refresh();
            }
        }

        /// <summary>
        /// Makes this tile the main form's selected meter. It moves focus into textBox1, re-applies
        /// the progress settings, sets the selected flag before notifying listeners, and repaints
        /// so the selected gradient shows.
        /// </summary>
        public override void SelectMe()
        {
         
            if (this.InvokeRequired)
            {
                Invoke(new NoParameterDelegate(this.SelectMe));
                return;
            }
            
            MainForm.SelectedUcMeter = this;
            // Focus and ActiveControl both point at textBox1, so keyboard focus lands inside this
            // control.
            textBox1.Focus();
            textBox1.Select();
            this.ActiveControl = textBox1;
            ApplyChartStyle(true);
            _Selected = true;
            SelectedItemChangedFun();
            pnlInfo.Refresh();
        }

        /// <summary>
        /// Logging state is stored in btnLog.Tag, not in a field. OnLogFlagChanging writes "1" or
        /// "0", and the designer starts it at "0".
        /// </summary>
        public override bool LogFlagGetFunction()
        {
            return (btnLog.Tag.ToString().Equals("1"));
        }

        /// <summary>
        /// Reflects a logging change in the UI: it stores the flag in btnLog.Tag, sets the ball
        /// image (red while logging, green otherwise), shows the progress bar and locks Clear and
        /// Set during a log.
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(this.OnLogFlagChanging), new object[] { logflag });
                return;
            }
            btnLog.Tag = logflag ? "1" : "0";
            // The progress bar appears only while logging and only when a test duration is set.
            // Without a picker or settings it stays hidden.
            if (dataPicker != null && dataPicker.CollectSetting != null && !dataPicker.CollectSetting.NoSetTestTime)
            {
                this.progressBarEx1.Visible = logflag;
            }
            else
            {
                this.progressBarEx1.Visible = false;
            }

            if (logflag)
            {
                btnLog.Image = Properties.Resources.ballred;
                progressBarEx1.Minimum = 0;
                progressBarEx1.Maximum = dataPicker.CollectSetting.TotalSeconds;
                progressBarEx1.Value = 0; ;
                btnClear.Enabled = false;
                btnSet.Enabled = false;
            }
            else
            {
                btnLog.Image = Properties.Resources.ballgreen;
                btnClear.Enabled = true;
                btnSet.Enabled = true;
            }
        }

        /// <summary>
        /// When logging and asked to reset, it updates the progress bar's visibility and Maximum
        /// from the current collection settings, for example after the settings dialog closes.
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                Invoke(new ApplyChartStyleDelegate(this.ApplyChartStyle), new object[] { reset });
                return;
            }
            Stopwatch sw = Stopwatch.StartNew();
            if (LogFlag & reset)
            {
                this.progressBarEx1.Visible = !dataPicker.CollectSetting.NoSetTestTime;
                int maximum = dataPicker.CollectSetting.TotalSeconds;
                // The value is lowered first so it never exceeds the new Maximum. For example, a
                // run shortened from 600 s to 300 s while at 450 s clamps the value to 300.
                if (progressBarEx1.Value > maximum)
                {
                    progressBarEx1.Value = maximum;
                }
                progressBarEx1.Maximum = maximum;
            }
        }

        /// <summary>
        /// Fixes the tile height at 192 and enables double-buffered user painting. It binds the
        /// gauge, creates the picker, builds the charts and wires drag handlers to every child
        /// control.
        /// </summary>
        private void InitializeUI(Gauge pGauge)
        {
            this.Height = 192;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            // A fresh DeviceProfile is attached to the gauge. ShowScaledMarker later reads its
            // multiplying factor and offset.
            DeviceProfile gaugeProfile = new DeviceProfile(pGauge);
            pGauge.DeviceProfile = gaugeProfile;
            MeterInfo = pGauge;
            MeterInfo.MachineInstance = pGauge.MachineInstance;
            this.lblTemperature.Text = string.Format("{0}:   {1} °C", LangService.Resources["UcMeter_Temperature"],
                                                      pGauge.RealTemperatureStr); //添加°C

            this.lblPressure.Text = pGauge.RealPressure;
            // Places the pressure label 20 px below the temperature label.
            this.lblPressure.Top = lblTemperature.Top + 20;
            MeterInfo.SetMeterControl(this);
            // The picker must exist before InitCurve, because SetConSTChartTimeScale reads
            // dataPicker.CollectSetting and would throw on a null picker.
            this.dataPicker = new DPGWDataPicker(this);

            InitCurve();
            // Every descendant returned by GetAllControls gets the drag handlers, so a press on
            // any child can start moving the tile.
            List<Control> controlsList = GetAllControls(this);
            for (int cCount = 0; cCount < controlsList.Count; cCount++)
            {
                controlsList[cCount].MouseDown += new MouseEventHandler(UcMeter_MouseDown);
                controlsList[cCount].MouseMove += new MouseEventHandler(UcMeter_MouseMove);
                controlsList[cCount].MouseDown += new MouseEventHandler(UcMeter_MouseDown);
            };
        }

        /// <summary>
        /// Builds the large pressure chart (with up and down alarm-line graphs) and the temperature
        /// chart in their hosts. It also rebuilds the small preview chart's series and then sets
        /// the initial scales.
        /// </summary>
        internal void InitCurve()
        {

            ChartPressure = new Forms.ChartView(true);
            sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
            // The large charts take System.Windows.Media colours, so the WinForms colour is copied
            // channel by channel, alpha included.
            ChartPressure.AddLineGraph(sourcePressure,
                                       System.Windows.Media.Color.FromArgb(PressureColor.A, PressureColor.R,
                                                                            PressureColor.G, PressureColor.B), 2,
                                       LangService.Resources["ChartView_Pressure"]);
            ChartPressure.HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ChartPressure.plotter.IsBottomTitleVisible = false;
            ElementPressureHost.Child = ChartPressure;
            // Failures while adding the alarm-line graphs are swallowed, so the chart still works
            // without them.
            try
            {
                ChartPressure.AddLineGraph(this.GaintChartAlarmUpPSource, AlarmLineUpColorMainForm,
                    LineWidthInMainForm, AlarmLineUpInMainFormName);
                ChartPressure.AddLineGraph(this.GaintChartAlarmDownPSource, AlarmLineDownColorMainForm,
                    LineWidthInMainForm, AlarmLineDownInMainFormName);
            }
            catch { }

            ChartTemperature = new Forms.ChartView(true);
            sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();
            ChartTemperature.AddLineGraph(sourceTemperature,
                                          System.Windows.Media.Color.FromArgb(TemperatureColor.A, TemperatureColor.R,
                                                                               TemperatureColor.G, TemperatureColor.B),
                                          2,
                                          LangService.Resources["ChartView_Temperature"]);
            ChartTemperature.plotter.IsHeaderVisible = false;
            ChartTemperature.plotter.IsBottomTitleVisible = false;
            // The temperature axis title shows the unit chosen in system settings.
            ChartTemperature.LeftTitleText = SystemSet.Instance["TemperatureUnit"];
            ElementTemperatureHost.Child = ChartTemperature;
             #region 小曲线
            // Only sales and trial-demo builds keep the chart title, and its text comes from the
            // localized "SalesDemoVersion0". All other builds remove the title.
            if (MainForm.DeployVersion != DeployVersionEnum.SALES &
                MainForm.DeployVersion != DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }
            // Replaces the designer's spline series with a thin OrangeRed "Pressure" line that
            // uses numeric x values (sample counts). It then adds the two alarm-line series.
            realCurve.Series.Clear();
            Series tempSeries = new Series("Pressure");
            tempSeries.ChartType = SeriesChartType.Line;
            tempSeries.BorderWidth = 1;
            tempSeries.Color = Color.OrangeRed;
            tempSeries.XValueType = ChartValueType.Double;
            realCurve.Series.Add(tempSeries);

            Series upSeries = IniSeries(upLineName, true);
            Series downSeries = IniSeries(downLineName, false);
            realCurve.Series.Add(upSeries);
            realCurve.Series.Add(downSeries);

            //设置报警
            CheckAlarmLimit();
            // After CheckAlarmLimit, a null limit means no alarm on that side, so no line is drawn
            // for it in either chart.
            if (AlarmUp != null)
            {
                SetAlarmLine(upLineName, (double)AlarmUp);
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)AlarmUp);
            }
            if (AlarmDown != null)
            {
                SetAlarmLine(downLineName, (double)AlarmDown);
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)AlarmDown);
            }

            #endregion


            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        /// <summary>
        /// 获取测量台名称
        /// </summary>
        /// <returns></returns>
        public override string getMeterName()
        {
            // Looks up the display name in the INI file's "GaugeName" section. An older entry
            // keyed by UniqueAddress is read and deleted, and it falls back to GaugeType. That
            // name is stored under the serial number only if no entry exists there yet, and the
            // value under the serial number is returned.
            string profilepath = GlobalParameters.ProfileFilePath;
            string name = Utilities.ReadINIValue(profilepath, "GaugeName", MeterInfo.UniqueAddress);
            // The entry keyed by address is deleted on every call. After the first call, name
            // comes from GaugeType unless the serial-number entry already exists.
            Utilities.DeleteINIKey(profilepath, "GaugeName", MeterInfo.UniqueAddress);
            if (string.IsNullOrEmpty(name))
            {
                name = MeterInfo.GaugeType;
            }
            // Example: with no entry under the serial number, the name from the address entry (or
            // GaugeType) is written there. With an existing entry, that stored name wins and is
            // returned unchanged.
            string sn = Utilities.ReadINIValue(profilepath, "GaugeName", MeterInfo.SN);
            if (string.IsNullOrEmpty(sn))
            {
                Utilities.WriteINIValue(profilepath, "GaugeName", MeterInfo.SN, name);
            }
            sn = Utilities.ReadINIValue(profilepath, "GaugeName", MeterInfo.SN);
            return sn;
        }

        internal void SetConSTChartTimeScale(bool refresh)
        {

            // Takes the collection interval from the picker's settings, or from the main form's
            // settings when the picker has none, and converts it to minutes.
            double scale = 1;
            if (dataPicker.CollectSetting == null)
            {
                scale = (double)((double)MainForm.CollectSetting.TotalIntervalSeconds * 1.0 / 60);
            }
            else
            {
                scale = (double)((double)dataPicker.CollectSetting.TotalIntervalSeconds * 1.0 / 60);
            }
            // Floors the minute value at 0.02 and rounds it to two places. For example, a 1 s
            // interval gives 0.0167, which becomes 0.02, and a 90 s interval gives 1.5.
            if (scale < 0.02)
            {
                scale = 0.02;
            }
            scale = Math.Round(scale, 2);
        }

        internal void InitAbbrChartXScale(bool refresh)
        {
            #region 小曲线

            // Resets the preview x axis to 0…RealCurveTimeSpan (10) with gridlines every 2
            // samples. AddRealCurveValue then widens it as samples arrive.
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = RealCurveTimeSpan;
            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.Invalidate();

            #endregion
        }

        internal void InitAbbrChartYScale(bool refresh)
        {
            #region 小曲线
            try
            {
                Double limitMin = 0;
                Double limitMax = 0;
                // Centres the y axis on the current reading. When the reading is NaN both limits
                // stay 0. Any exception leaves the axis as it was.
                GetAxisYLimitValue(MeterInfo, ref limitMin, ref limitMax);
                realCurve.ChartAreas[0].AxisY.Minimum = limitMin;
                realCurve.ChartAreas[0].AxisY.Maximum = limitMax;
                realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
            }
            catch { }
            // Seeds the series with the current value at x 0, tagged with the unit.
            // AddRealCurveValue compares this first point's tag with the gauge's unit to detect
            // unit changes.
            DataPoint dp = new DataPoint(0, MeterInfo.RealValue);
            dp.Tag = MeterInfo.TargetUnit;
            realCurve.Series["Pressure"].Points.Add(dp);
            #endregion
        }

        /// <summary>
        /// Skipped when there is no gauge or no valid reading, so a NaN seed point is never added.
        /// </summary>
        internal void InitCurveScale()
        {
            if (MeterInfo == null || (double.IsNaN(MeterInfo.RealValue))) return;
            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        /// <summary>
        /// Clearing also restarts the picker's start time, so elapsed times count from now. It
        /// empties both large-chart sources and the preview series.
        /// </summary>
        internal void ClearCurve()
        {
            dataPicker.StartDateTime = DateTime.Now;
            sourcePressure.Collection.Clear();
            sourceTemperature.Collection.Clear();
            if (realCurve.Series["Pressure"] != null)
            {
                realCurve.Series["Pressure"].Points.Clear();
            }
        }

        /// <summary>
        /// Returns a y range around RealValue whose width depends on the gauge's decimal digits. A
        /// NaN reading returns early and leaves the caller's values untouched.
        /// </summary>
        internal void GetAxisYLimitValue(Gauge pGauge, ref Double AxisYMin, ref Double AxisYMax)
        {
            try
            {
                if (double.IsNaN(pGauge.RealValue))
                {
                    return;
                }
                // With no decimals the range is the rounded integer ±2. For example, 101.6 rounds
                // to 102 and gives 100…104.
                if (pGauge.DigitsDecimails < 1)
                {
                    AxisYMin = Math.Round(pGauge.RealValue, 0) - 2;
                    AxisYMax = Math.Round(pGauge.RealValue, 0) + 2;
                }
                else
                {
                    // Rounds to one fewer decimal than the display and pads by 5 units of that
                    // place. With 2 digits, 1.234 → 1.2 ± 0.5 → 0.7…1.7. With 3 digits, 1.234 →
                    // 1.23 ± 0.05 → 1.18…1.28.
                    AxisYMin = Math.Round(pGauge.RealValue, pGauge.DigitsDecimails - 1)
                             - 5 * (Math.Pow(10, 1 - pGauge.DigitsDecimails));
                    AxisYMax = Math.Round(pGauge.RealValue, pGauge.DigitsDecimails - 1)
                           + 5 * (Math.Pow(10, 1 - pGauge.DigitsDecimails));
                }
            }
            catch (Exception e)
            {
                // Math.Round throws for more than 15 digits, so a gauge with 17 or more decimals
                // ends up here with a fixed ±0.01 range rounded to two places.
                AxisYMin = Math.Round(pGauge.RealValue - 0.01, 2);
                AxisYMax = Math.Round(pGauge.RealValue + 0.01, 2);
                LogWrapper.Exception(e);
            }
        }

        /// <summary>
        /// Appends one sample to the preview chart at x = count. It restarts the series when the
        /// unit changes, widens the y axis when the value reaches an edge, and stretches the x axis
        /// near its end.
        /// </summary>
        internal void AddRealCurveValue(int count, Gauge pGauge)
        {
            if (double.IsNaN(pGauge.RealValue)) return;
            Series s = realCurve.Series["Pressure"];
            // A different unit on the first point means the existing points are in the old unit,
            // so they are dropped rather than mixed with new ones.
            if (s.Points.Count > 0)
            {
                if (!s.Points[0].Tag.ToString().Equals(pGauge.TargetUnit))
                {
                    s.Points.Clear();
                }
            }
            try
            {
                DataPoint dp = new DataPoint(count, pGauge.RealValue);
                dp.Tag = pGauge.TargetUnit;
                s.Points.Add(dp);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            try
            {
                Double limitMin = 0;
                Double limitMax = 0;
                if (!double.IsNaN(pGauge.RealValue))
                {
                    // The y axis only widens. A new limit replaces the old one only when it lies
                    // further out, so earlier points stay visible.
                    if (pGauge.RealValue <= realCurve.ChartAreas[0].AxisY.Minimum |
                        pGauge.RealValue >= realCurve.ChartAreas[0].AxisY.Maximum)
                    {
                        GetAxisYLimitValue(pGauge, ref limitMin, ref limitMax);
                        if (realCurve.ChartAreas[0].AxisY.Minimum > limitMin)
                            realCurve.ChartAreas[0].AxisY.Minimum = limitMin;
                        if (realCurve.ChartAreas[0].AxisY.Maximum < limitMax)
                            realCurve.ChartAreas[0].AxisY.Maximum = limitMax;
                    }
                }
            }
            catch { }

            // Once count reaches 80 % of the x maximum, the maximum becomes (count / 4) * 5 with
            // integer division. Example: at max 10, counts 8 to 11 keep it at 10, count 12 gives
            // 15 with interval 3, and count 16 gives 20.
            if (count >= realCurve.ChartAreas[0].AxisX.Maximum * 0.8)
            {
                int tempCount = count / 4;
                realCurve.ChartAreas[0].AxisX.Maximum = (double)(tempCount * 5);
                realCurve.ChartAreas[0].AxisX.Interval = (double)(tempCount);
                realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = (double)(tempCount);
            }
        }

        /// <summary>
        /// Appends the reading to the large pressure and temperature charts, timestamped relative
        /// to the pressure chart's OriTime. It also advances the progress bar and its tooltip while
        /// a timed log runs.
        /// </summary>
        internal void AddChartValue(int count, double timeValue, Gauge pGauge)
        {

            // The pressure axis title follows the gauge's current target unit.
            if (ChartPressure.LeftTitleText != pGauge.TargetUnit)
            {
                ChartPressure.LeftTitleText = pGauge.TargetUnit;
            }
            DateTime NowdateTime = DateTime.Now; //当前时间
            TimeSpan ts = (NowdateTime - ChartPressure.OriTime);

            // The first point after a clear restarts the time origin, so the chart begins at zero
            // elapsed time.
            if (sourcePressure.Collection.Count == 0)
            {
                ChartPressure.OriTime = DateTime.Now;
                ts = new TimeSpan(0, 0, 0, 0);
            }
            TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
            point.TimeAt = NowdateTime;
            point.TimeLong = (NowdateTime - ChartPressure.OriTime);
            point.YValue = pGauge.RealValue;
            sourcePressure.Collection.Add(point);
            // Overwrites the gauge's temperature value with the converted and rounded value. For
            // example, 20 becomes 68.00 for °F and 293.15 for K, and stays 20.00 otherwise.
            switch (SystemSet.Instance["TemperatureUnit"])
            {
                case "°F":
                    pGauge.RealTemperatureValue = DataConverter.RoundDouble(pGauge.RealTemperatureValue * 9 / 5 + 32, 2);
                    break;
                case "K":
                    pGauge.RealTemperatureValue = DataConverter.RoundDouble(pGauge.RealTemperatureValue + 273.15, 2);
                    break;
                default:
                    pGauge.RealTemperatureValue = DataConverter.RoundDouble(pGauge.RealTemperatureValue, 2);
                    break;
            }

            TimeAxisLineChartPoint point2 = new TimeAxisLineChartPoint();
            point2.TimeAt = NowdateTime;
            point2.TimeLong = (NowdateTime - ChartPressure.OriTime);
            point2.YValue = pGauge.RealTemperatureValue;
            sourceTemperature.Collection.Add(point2);
            // This check comes after both points are added, so a NaN pressure still reaches the
            // chart sources but leaves the progress bar untouched.
            if (double.IsNaN(pGauge.RealValue)) return;

            if (LogFlag && dataPicker != null && dataPicker.CollectSetting != null && !dataPicker.CollectSetting.NoSetTestTime)
            {
                // The progress value is the elapsed seconds rounded. Values outside the bar's
                // range leave both the bar and the tooltip unchanged.
                int realValue = (int)Math.Round(timeValue, 0);
                if (realValue >= progressBarEx1.Minimum && realValue <= progressBarEx1.Maximum)
                {
                    progressBarEx1.Value = realValue;
                    // Splits the elapsed seconds into hours, minutes and seconds. For example,
                    // 3725 s gives 1 h 2 min 5 s, shown as "00:01:02:05".
                    int counttime = (int)timeValue;
                    int H = counttime / 3600;
                    int M = (counttime - H * 3600) / 60;
                    int S = counttime - H * 3600 - M * 60;

                    // The first tooltip line shows the configured duration as
                    // days:hours:minutes:00. The second line shows the elapsed time, with days
                    // fixed at 00.
                    string strTooltip = string.Format(("{0}: {1:D2}:{2:D2}:{3:D2}:00" + "\r\n"), LangService.Resources["Logduration"],
                        dataPicker.CollectSetting.TotalDays, dataPicker.CollectSetting.TotalHours, dataPicker.CollectSetting.TotalMinutes);
                    strTooltip += string.Format(("{0}: 00:{1:D2}:{2:D2}:{3:D2}"), LangService.Resources["ElapsedTime"], H, M, S);
                    toolTip1.SetToolTip(progressBarEx1, strTooltip);
                }
            }
        }

        /// <summary>
        /// Updates the progress bar and tooltip like AddChartValue without adding chart points. The
        /// work always runs through Invoke on the UI thread.
        /// </summary>
        public void ProgressRunOffline(double timeValue)
        {
            Invoke(new Action(() =>
            {
                if (LogFlag && dataPicker != null && dataPicker.CollectSetting != null && !dataPicker.CollectSetting.NoSetTestTime)
                {
                    int realValue = (int)Math.Round(timeValue, 0);
                    if (realValue >= progressBarEx1.Minimum && realValue <= progressBarEx1.Maximum)
                    {
                        progressBarEx1.Value = realValue;
                        int counttime = (int)timeValue;
                        int H = counttime / 3600;
                        int M = (counttime - H * 3600) / 60;
                        int S = counttime - H * 3600 - M * 60;

                        string strTooltip = string.Format(("{0}: {1:D2}:{2:D2}:{3:D2}:00" + "\r\n"), LangService.Resources["Logduration"],
                            dataPicker.CollectSetting.TotalDays, dataPicker.CollectSetting.TotalHours, dataPicker.CollectSetting.TotalMinutes);
                        strTooltip += string.Format(("{0}: 00:{1:D2}:{2:D2}:{3:D2}"), LangService.Resources["ElapsedTime"], H, M, S);
                        toolTip1.SetToolTip(progressBarEx1, strTooltip);
                    }
                }
            }));
        }

        /// <summary>
        /// Shows the offline placeholder in the pressure label, refreshes the large value display
        /// and rewrites the temperature label in the configured unit, all on the UI thread.
        /// </summary>
        public void OfflineMainShow(Gauge pGauge)
        {
            Invoke(new Action(() =>
            {
                // The gauge's pressure text becomes the five-dash placeholder. The six-dash text
                // set for an offline gauge differs from it, so the label ends up showing the
                // five-dash value.
                pGauge.RealPressure = "-----";
                if (pGauge.Status == MeterStatus.Offline)
                {
                    this.lblPressure.Text = "------";
                }
                if (!lblPressure.Text.Equals(pGauge.RealPressure))
                {
                    lblPressure.Text = pGauge.RealPressure;
                    this.lblPressure.Refresh();
                }
                ShowLargeFontPressureValue(pGauge);

                // Converts the stored temperature in place, the same way AddChartValue does,
                // before formatting the label.
                switch (SystemSet.Instance["TemperatureUnit"])
                {
                    case "°F":
                        pGauge.RealTemperatureValue = DataConverter.RoundDouble(pGauge.RealTemperatureValue * 9 / 5 + 32, 2);
                        break;
                    case "K":
                        pGauge.RealTemperatureValue = DataConverter.RoundDouble(pGauge.RealTemperatureValue + 273.15, 2);
                        break;
                    default:
                        pGauge.RealTemperatureValue = DataConverter.RoundDouble(pGauge.RealTemperatureValue, 2);
                        break;
                }
                string strtLabe = string.Format("{0}:   {1} {2}", LangService.Resources["UcMeter_Temperature"],
                                                pGauge.RealTemperatureValue, SystemSet.Instance["TemperatureUnit"]);
                if (!lblTemperature.Text.Equals(strtLabe))
                {
                    this.lblTemperature.Top = 95;
                    lblTemperature.Text = strtLabe;
                    this.lblTemperature.Refresh();
                }
            }));

        }

        /// <summary>
        /// Only the selected tile forwards its value, unit and text to the main form's large
        /// display.
        /// </summary>
        internal void ShowLargeFontPressureValue(Gauge pGauge)
        {
            if (Selected)
            {
                OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }
        }

        /// <summary>
        /// Any multiplying factor other than 1 or any nonzero offset counts as scaled. The panel is
        /// repainted only when Scaled actually changes.
        /// </summary>
        internal void ShowScaledMarker(Gauge pGauge)
        {
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory != 1f || pGauge.DeviceProfile.ReadingOffsetValue != 0f)
            {
                if (!Scaled)
                {
                    Scaled = true;
                    RefreshBasicInfo();
                }
            }
            else
            {
                if (Scaled)
                {
                    Scaled = false;
                    RefreshBasicInfo();
                }
            }
        }

        /// <summary>
        /// The main per-sample update, always run on the UI thread. It extends or refreshes the
        /// alarm lines, evaluates the limits, updates labels and both chart kinds, and copies
        /// battery and signal levels.
        /// </summary>
        internal void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count,
                               double timeValue, Gauge pGauge)
        {
            // While Log or ReCollect is resetting, the sample is dropped rather than queued.
            if (Waitting)
            {

            }
            else
                this.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                {
                    try
                    {
                        if (count == 0)
                        {
                            this.DataShowStartTime = DateTime.Now;
                        }
                        // The alarm lines are drawn to a fixed x length. When the count comes
                        // within AlarmPointOverRealLimit of that end, the length doubles and the
                        // lines are redrawn. For example, with 100 and 10, count 91 extends it to
                        // 200.
                        if (count > (AlarmXaxisPointMainFormDistance - UcMeterBase.AlarmPointOverRealLimit))
                        {
                            AlarmXaxisPointMainFormDistance *= 2;
                            SetAlarmLine();
                        }
                        if (IsNeedRefreshAlarm)
                        {
                            SetAlarmLine();
                        }
                        // The limits are exclusive: a value equal to a limit does not alarm. A NaN
                        // reading compares false on both sides, so it never alarms.
                        Boolean overLimitUp = false;
                        Boolean overLimitDown = false;
                        if (AlarmUp != null)
                        {
                            if (pGauge.RealValue > (double)AlarmUp) overLimitUp = true;
                        }
                        if (AlarmDown != null)
                        {
                            if (pGauge.RealValue < (double)AlarmDown) overLimitDown = true;
                        }
                        if (overLimitDown || overLimitUp)
                        {
                            IsNeedShowFontTwinkleColor = true;
                            SetSmallChatFontRedShow();//报警
                        }
                        else
                        {
                            IsNeedShowFontTwinkleColor = false;
                            ReCoverSmallChatFontShow();//解除报警
                        }
                        // When the main form pauses UI updates, everything below is skipped. Alarm
                        // evaluation above still runs.
                        if (!MainForm.PauseUpdateUI)
                        {
                            ShowScaledMarker(pGauge);
                            if (showText)
                            {
                                if (!IsPause)
                                {
                                    if (pGauge.Status == MeterStatus.Offline)
                                    {
                                        this.lblPressure.Text = "------";
                                    }
                                    if (!lblPressure.Text.Equals(pGauge.RealPressure))
                                    {
                                        lblPressure.Text = pGauge.RealPressure;
                                        this.lblPressure.Refresh();
                                    }
                                    ShowLargeFontPressureValue(pGauge);

                                    // The temperature is converted into the software's unit and
                                    // rounded to two places. The label is rewritten and repainted
                                    // only when its text changes.
                                    Temperature convertTemperature = Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit);
                                    string strtLabe = string.Format("{0}:   {1} {2}", LangService.Resources["UcMeter_Temperature"],
                                                                    Math.Round(convertTemperature.Value, 2), SystemSet.Instance["TemperatureUnit"]);

                                    if (!lblTemperature.Text.Equals(strtLabe))
                                    {
                                        this.lblTemperature.Top = 95;
                                        lblTemperature.Text = strtLabe;
                                        this.lblTemperature.Refresh();
                                    }
                                }

                            }
                            // showAbbrCurve and showAllCurve let the caller feed the preview chart
                            // and the large charts independently.
                            if (showAbbrCurve)
                            {
                                AddRealCurveValue(count, pGauge);
                            }
                            if (showAllCurve)
                            {
                                if (IsPause)
                                {
                                    PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                                }
                                else
                                {
                                   if(PauseCollection!=null && PauseCollection.Count > 0){
                                      foreach (Tuple<int, double, Gauge> dr in PauseCollection)
                                      {
                                        AddChartValue(dr.Item1, dr.Item2, dr.Item3);
                                      }
                                      PauseCollection.Clear();
                                   }
                                   else
                                   {
                                    AddChartValue(count, timeValue, pGauge);
                                   }
                                }                                
                            }
                            // These setters repaint pnlInfo only when a level changes.
                            WirelessSignalStrength = pGauge.WirelessSignalStrength;
                            BatteryEnergy = pGauge.BatteryEnergy;
                            // Processes pending window messages, such as the repaints queued
                            // above, before Invoke returns to the caller.
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in one sample is logged and swallowed, so later samples
                        // still update the tile.
                        LogWrapper.Exception(ex);
                    }
                }));
        }

        /// <summary>
        /// Records the leak-test start in the database on a background task, using the picker's
        /// record id, the last logged time, the current value text and the converted temperature.
        /// Nothing is written until the picker has logged data.
        /// </summary>
        public void SetLeakStartAsynic()
        {
            Task.Factory.StartNew(() =>
            {
                if (this.DataPickerInstance.LastLogData != null) LeakDBHelper.SetLeakStart(this.DataPickerInstance.RecordID, this.DataPickerInstance.LastLogData == null ? DateTime.Now : this.DataPickerInstance.LastLogData.Date, this.MeterInfo.RealValueString, Temperature.ConvertTo(this.MeterInfo.RealTemperature, this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
            });
        }

        /// <summary>
        /// Records the leak-test stop in the same way, with the same fields.
        /// </summary>
        public void SetLeakStopAsynic()
        {
            Task.Factory.StartNew(() =>
            {
                if (this.DataPickerInstance.LastLogData != null) LeakDBHelper.SetLeakStop(this.DataPickerInstance.RecordID, this.DataPickerInstance.LastLogData == null ? DateTime.Now : this.DataPickerInstance.LastLogData.Date, this.MeterInfo.RealValueString, Temperature.ConvertTo(this.MeterInfo.RealTemperature, this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
            });
        }

        /// <summary>
        /// Draws or clears a named horizontal limit line on the small preview chart.
        /// </summary>
        public void SetAlarmLine(String lineName, Double YValue)
        {
            UcMeterBase.SetAlarmLineInSmallChart(realCurve, lineName, YValue);
        }

        public void ClearAlarmLine(String lineName)
        {
            UcMeterBase.ClearAlarmLineInSmallChart(realCurve, lineName);
        }

        /// <summary>
        /// Starts the looping alarm sound for this serial number and the label blink. UpdateUI and
        /// SetAlarmEffect call this on every reading that is out of limits.
        /// </summary>
        public void SetSmallChatFontRedShow()
        {
            //播放警报声音
            BeepHelper.BeepPlayLooping(MeterInfo.SN);
            this.timer1.Start();
        }

        /// <summary>
        /// Stops the sound and the blink, and leaves the label in the normal colour whatever phase
        /// the timer stopped in.
        /// </summary>
        public void ReCoverSmallChatFontShow()
        {
            BeepHelper.Stop(MeterInfo.SN);
            timer1.Stop();
            lblPressure.ForeColor = NoAlarmFontColor;
        }

        /// <summary>
        /// Re-reads the limits, then draws each side's line in both charts when its limit exists or
        /// clears it when it is null. The refresh flag is cleared either way.
        /// </summary>
        public void SetAlarmLine()
        {
            CheckAlarmLimit();
            if (AlarmUp != null)
            {
                SetAlarmLine(upLineName, (double)AlarmUp);
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)AlarmUp);
                IsNeedRefreshAlarm = false;
            }
            else
            {
                ClearAlarmLineInMainForm(GaintChartAlarmUpPSource);
                ClearAlarmLine(upLineName);
                IsNeedRefreshAlarm = false;
            }
            if (AlarmDown != null)
            {
                SetAlarmLine(downLineName, (double)AlarmDown);
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)AlarmDown);
                IsNeedRefreshAlarm = false;
            }
            else
            {
                ClearAlarmLineInMainForm(GaintChartAlarmDownPSource);
                ClearAlarmLine(downLineName);
                IsNeedRefreshAlarm = false;
            }
        }
        /// <summary>
        /// Applies the alarm blink and sound for a single reading, using the same exclusive limit
        /// checks as UpdateUI but without touching labels or charts.
        /// </summary>
        public void SetAlarmEffect(Gauge pGauge)
        {
            Boolean overLimitUP = false;
            Boolean overLimitDOWN = false;
            if (AlarmUp != null)
            {
                if (pGauge.RealValue > (double)AlarmUp) overLimitUP = true;
            }
            if (AlarmDown != null)
            {
                if (pGauge.RealValue < (double)AlarmDown) overLimitDOWN = true;
            }
            if (overLimitDOWN || overLimitUP)
            {
                IsNeedShowFontTwinkleColor = true;
                SetSmallChatFontRedShow();//报警
            }
            else
            {
                IsNeedShowFontTwinkleColor = false;
                ReCoverSmallChatFontShow();//解除报警
            }
        }
        
		#region 遍历获取窗体上的所有的子控件

        /// <summary>
        /// 遍历获取窗体上的所有控件对象
        /// </summary>
        /// <param name="basement">窗体容器</param>
        /// <returns></returns>
        public static List<Control> GetAllControls(Control basement)
        {
            // Walks the control tree depth first and lists each control before its own
            // descendants. A control with no children returns an empty list.
            List<Control> allControls = new List<Control>();

            for (int i = 0; i < basement.Controls.Count; i++)
            {
                allControls.Add((Control)basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0)
                {
                    // Appends the whole subtree of a child that has children, so nested panels
                    // such as pnlInfo contribute their buttons and labels.
                    allControls.AddMany(GetAllControls(basement.Controls[i]));
                }
            }
            return allControls;
        }

        #endregion
        
        /// <summary>
        /// Toggles logging. In leak-test mode, starting first asks for leak settings and fills the
        /// test-unit info, and stopping hides the leak display. Otherwise a record name may be
        /// requested. Cancelling either dialog returns without changing the log state.
        /// </summary>
        public void StartStopLog()
		{
			// The leak controls are enabled only when logging is about to start, since LogFlag
			// still holds the old state here.
			MainForm.ClearMarkLine();
			MainForm.SetLeakEnabled(!LogFlag);
			if(IsLeakTest){
				if (!LogFlag)
				{
					Leak_Setting FRST = new Leak_Setting(this.MeterInfo.RealUnit);
					if (FRST.ShowDialog() == DialogResult.OK)
					{
						this.LeakSetting = FRST.LeakSetting;
						// The interval is stored as whole seconds in text. For example, 0 h 1 min
						// 30 s becomes "90".
						string Interval = ((decimal)(this.DataPickerInstance.CollectSetting.IntervalHours * 3600 + this.DataPickerInstance.CollectSetting.IntervalMinutes * 60 + this.DataPickerInstance.CollectSetting.IntervalSeconds)).ToString();
						this.LeakSetting.Internal = Interval;

						this.LeakUUTInfo.Model = this.MeterInfo.GaugeType;
						this.LeakUUTInfo.RangeUp = this.MeterInfo.RangeHigh;
						this.LeakUUTInfo.RangeDown = this.MeterInfo.RangeLow;
						this.LeakUUTInfo.RangeUnit = this.MeterInfo.RangeUnit;
						this.LeakUUTInfo.Unit = this.MeterInfo.RealUnit;
						this.LeakUUTInfo.SN = this.MeterInfo.SN;

						if (this.LeakSetting != null && this.LeakSetting.SetPoint != null)
							this.MainForm.SetLeakTargetLbl(LeakSetting);
					}
					else
						return;
				}
				else
					MainForm.StopLeakShow();
			}
			else{
				// A record name is requested only when starting and only if the picker asks for
				// one. An empty or cancelled name aborts the start.
				if (!LogFlag && dataPicker.IsRecordName)
                {
                    frmRecordNameEditor frmRecordNameEdit1 = new frmRecordNameEditor(this.linkLabelName.Text,true);
					frmRecordNameEdit1.ShowDialog();
					if (frmRecordNameEdit1.DialogResult == DialogResult.OK && !string.IsNullOrEmpty(frmRecordNameEdit1.RecordName))
					{
						dataPicker.RecordName = frmRecordNameEdit1.RecordName;
					}
					else
						return;
				}
			}
					
			if (!Selected)
			{
				SelectMe();
			}
            // The picker re-reads its offline-stop setting just before the toggle.
            dataPicker.ReadIsStopLogOffline();
			// Log receives the opposite of the current state, and LoggingStatus then mirrors the
			// LogFlag that Log has just set.
			Log(!LogFlag);
			MeterInfo.LoggingStatus = LogFlag;
		}
    }
}
