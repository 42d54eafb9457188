/*
 * Builds a WinForms card for one DPC2 gauge. The card shows the gauge's model, serial, port and
 * firmware version, and offers buttons to start or stop logging, change collection settings,
 * clear, export and upload. It also hosts time-axis charts for the pressure, temperature,
 * electricity and ACM channels picked in UcChannel. InitializeCurve creates one data source per
 * selected channel in DicChartPoints and a chart line named from language resources. UpdateUI and
 * AddChartValue later find those lines by the same names and append samples on the UI thread,
 * holding them in PauseCollection while the view is paused. Log and ReCollect reset the curves,
 * statistics and progress bar while Waitting is set, so UpdateUI drops samples during the reset.
 * The logging flag lives in btnLog.Tag and drives the timer, the progress bar and which buttons
 * the paint handler enables.
 */
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Media;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.IOComm;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.Properties;
using Selbera.Domain.Mechanics;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;

namespace BrareLia.Module
{
    /// <summary>
    /// Meter card for a DPC2 device, built on MultiUcMeterBase and exposing its charts through the
    /// ChartViewPanel property for the channel-panel contract.
    /// </summary>
    public class UcMeterDPC2 : MultiUcMeterBase, IWithChannelPanel
    {
        /// <summary>
        /// Collector that feeds this card; it is created in InitializeUI with this control as its
        /// owner, so it is null only while the constructor runs.
        /// </summary>
        public DPC2DataPicker DataPickerInstance
        {
            get;
            set;
        }

        /// <summary>
        /// Container for the chart hosts and the channel list; the ChartViewPanel getter fills it
        /// lazily.
        /// </summary>
        private Panel _ChartViewPanel = new Panel();

        /// <summary>
        /// Builds the chart layout only when the panel is empty, so later reads return the existing
        /// layout untouched. SelectedItemDeletedFun empties it on purpose to force a rebuild.
        /// </summary>
        public override Panel ChartViewPanel
        {
            get
            {
                // An empty panel means "not yet built". After OnLoad or SelectedItemDeletedFun
                // adds UcChannel, the count is at least one and no rebuild happens until the panel
                // is cleared again.
                if (_ChartViewPanel.Controls.Count < 1)
                {
                    // Temperature takes the whole host height whenever it has lines. Each chart
                    // added after it is docked to the bottom at half height. With temperature and
                    // pressure both present, temperature fills the space and pressure sits below
                    // it at HostHeight / 2.
                    if (ChartTemperature.Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(TemperatureHost);
                        TemperatureHost.Height = this.HostHeight;
                        TemperatureHost.Dock = DockStyle.Fill;
                    }
                    // Pressure fills the panel only when no temperature lines exist; otherwise it
                    // becomes the bottom half.
                    if (ChartPressure.Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(PressureHost);
                        if (ChartTemperature.Lines.Count > 0)
                        {
                            PressureHost.Height = HostHeight / 2;
                            PressureHost.Dock = DockStyle.Bottom;
                        }
                        else
                        {
                            PressureHost.Height = HostHeight;
                            PressureHost.Dock = DockStyle.Fill;
                        }
                    }

                    // The Child check matters because InitializeCurve assigns the chart as the
                    // host child; a host without a child would be added empty.
                    if (ElectricityHost.Child != null && ChartElectricity.Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(ElectricityHost);
                        // Electricity fills the panel only when it is the first chart present; a
                        // pressure or temperature chart already in the panel pushes it to the
                        // bottom half.
                        if (ChartPressure.Lines.Count > 0 || ChartTemperature.Lines.Count > 0)
                        {
                            ElectricityHost.Height = HostHeight / 2;
                            ElectricityHost.Dock = DockStyle.Bottom;
                        }
                        else
                        {
                            ElectricityHost.Height = HostHeight;
                            ElectricityHost.Dock = DockStyle.Fill;
                        }
                    }

                    // The ACM chart follows the same rule as electricity, but looks at all three
                    // earlier charts before choosing between fill and bottom half.
                    if (ACDCHost.Child != null && ChartACDC.Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(ACDCHost);
                        if (ChartPressure.Lines.Count > 0 || ChartTemperature.Lines.Count > 0 || ChartElectricity.Lines.Count > 0)
                        {
                            ACDCHost.Height = HostHeight / 2;
                            ACDCHost.Dock = DockStyle.Bottom;
                        }
                        else
                        {
                            ACDCHost.Height = HostHeight;
                            ACDCHost.Dock = DockStyle.Fill;
                        }
                    }
                }
                return _ChartViewPanel;
            }
        }


        /// <summary>
        /// Channels the user picked in UcChannel; InitializeUI sets it to the UcChannel list
        /// itself, and SelectedItemDeletedFun replaces it, and it decides which curves
        /// InitializeCurve and ClearCurve create.
        /// </summary>
        public List<LogIIChannelType> ShowChannel = new List<LogIIChannelType>();

        /// <summary>
        /// InitializeComponent must run first because InitializeUI writes to the designer controls
        /// (labels, tooltips, BLETag).
        /// </summary>
        public UcMeterDPC2(Gauge gauge)
        {
            InitializeComponent();
            InitializeUI(gauge);
        }

        /// <summary>
        /// Toggles logging. When logging is about to start and the collector wants a record name,
        /// the user must supply a non-empty name or the toggle is abandoned.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
            // The name prompt appears only on the way into logging; stopping never asks for a
            // name.
            if (!LogFlag && DataPickerInstance.IsRecordName)
            {
                frmRecordNameEditor recordNameEditor = new frmRecordNameEditor(MeterInfo.GaugeType, true);
                recordNameEditor.ShowDialog();
                // Proceeds only on OK with a non-empty name. Cancel, or OK with an empty name,
                // returns without touching LogFlag.
                if (!(recordNameEditor.DialogResult != System.Windows.Forms.DialogResult.OK || string.IsNullOrEmpty(recordNameEditor.RecordName)))
                {
                    // Collapses the channel side panel before logging starts and stores the name
                    // for the collector to use.
                    UcChannel.Width = 0;
                    this.DataPickerInstance.RecordName = recordNameEditor.RecordName;
                }
                else
                {
                    return;
                }
            }
            Log(!LogFlag);
        }

        /// <summary>
        /// Opens the collection settings dialog on its first tab, but only while not logging;
        /// during logging it shows a wait prompt instead.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
            if (LogFlag)
            {
                System.Windows.Forms.MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                frmCollectSetting frmCollectSetting = new frmCollectSetting(this.MeterInfo);
                frmCollectSetting.SelectedTabPage = 0;
                // On OK the scaled marker is refreshed from the updated gauge settings, then
                // either collection restarts or the chart style is reapplied.
                if (frmCollectSetting.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ShowScaledMarker(this.MeterInfo);
                    if (frmCollectSetting.ModifiedIntervals && this.LogFlag)
                    {
                        this.ReCollect();
                    }
                    else
                    {
                        this.ApplyChartStyle(true);
                    }
                }
            }
        }

        /// <summary>
        /// Restarts collection from a clean chart via ReCollect. It is refused while logging and
        /// does nothing when the gauge is not online.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }

            if (LogFlag)
            {
                 System.Windows.Forms.MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                if (MeterInfo.Status != MeterStatus.Online)
                {
                    return;
                }
                ReCollect();
            }
        }

        /// <summary>
        /// Opens the data manager for this gauge's serial number; refused while logging.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }

            if (LogFlag)
            {
                System.Windows.Forms.MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                frmDataManager frmDataManager = new frmDataManager(MeterInfo.SN);
                frmDataManager.ShowDialog();
            }
        }

        /// <summary>
        /// Shows or hides the channel side panel by switching its width between 0 and 300. The
        /// button's pressed look follows the panel, so a visible panel shows a pressed button.
        /// </summary>
        private void btnHelper_Click(object sender, EventArgs e)
        {
            try
            {
                if (UcChannel.Width == 0)
                {
                    UcChannel.Width = 300;
                    btnHelper.Press = true;
                }
                else
                {
                    UcChannel.Width = 0;
                    btnHelper.Press = false;
                }
            }
            catch (Exception exception)
            {
                LogWrapper.Exception(exception);
            }
        }

        /// <summary>
        /// Opens the upload dialog for this DPC2 machine. It is refused while logging, and the
        /// dialog is disposed when it closes.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }

            if (LogFlag)
            {
                System.Windows.Forms.MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                using (frmUpload frmUpload = new frmUpload(DataPickerInstance.MachineInstance))
                {
                    frmUpload.DeviceType = DeviceTypeEnum.DPC2;
                    frmUpload.DeviceModel = MeterInfo.GaugeType;
                    frmUpload.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Marks the control as loaded once WinForms raises Load.
        /// </summary>
        private void UcMeter_Load(object sender, EventArgs e)
        {
            IsLoad = true;
        }

        /// <summary>
        /// Records where a press started so UcMeter_MouseMove can measure how far the pointer has
        /// moved; it also clears IsDragging so a new drag can begin.
        /// </summary>
        private void UcMeter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.moveStartX = e.X;
            this.moveStartY = e.Y;
            this.IsDragging = false;
        }

        private void UcMeter_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.IsDragging = false;
        }

        /// <summary>
        /// Starts a drag of this whole card once the left button has moved far enough from the
        /// press point. IsDragging stops further DoDragDrop calls until the next press or release.
        /// </summary>
        private void UcMeter_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.IsDragging)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left && this.radius > 0)
                {
                    int dx = this.moveStartX - e.X;
                    int dy = this.moveStartY - e.Y;
                    // The squared pixel distance is compared with radius as it is. Moving 3 px
                    // right and 4 px down gives 9 + 16 = 25, which starts a drag only when radius
                    // is below 25.
                    if (dx * dx + dy * dy > this.radius)
                    {
                        this.DoDragDrop(this, System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move | System.Windows.Forms.DragDropEffects.Link | System.Windows.Forms.DragDropEffects.Scroll);
                        this.IsDragging = true;
                        return;
                    }
                    return;
                }
            }
        }

        private void UcMeter_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
        }

        /// <summary>
        /// Moves the progress bar by the timer interval in seconds while logging with a set test
        /// time. With the designer interval of 1000 ms that is 1 per tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (LogFlag
                && this.DataPickerInstance != null
                && this.DataPickerInstance.CollectSetting != null
                && !this.DataPickerInstance.CollectSetting.NoSetTestTime)
            {
                // Integer division turns the interval into whole seconds, so the bar's units are
                // seconds elapsed.
                int nextValue = this.progressBarEx1.Value + this.timer1.Interval / 1000;
                // Updates the bar and tooltip only while the next value stays within range; the
                // first step past Maximum stops logging.
                if (nextValue >= this.progressBarEx1.Minimum
                    && nextValue <= this.progressBarEx1.Maximum)
                {
                    this.progressBarEx1.Value = nextValue;
                    int elapsedSeconds = nextValue;
                    // Splits seconds into h:m:s. For example, 3725 s gives 1 h, (3725 - 3600) / 60
                    // = 2 min and 3725 - 3600 - 120 = 5 s.
                    int hours = elapsedSeconds / 3600;
                    int minutes = (elapsedSeconds - hours * 3600) / 60;
                    int seconds = elapsedSeconds - hours * 3600 - minutes * 60;
                    // The first tooltip line shows the configured duration as
                    // days:hours:minutes:00. The second line shows elapsed time as 00:h:m:s, so
                    // 3725 s reads 00:01:02:05.
                    string text = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", new object[]
					{
						LangService.Resources["Logduration"],
						this.DataPickerInstance.CollectSetting.TotalDays,
						this.DataPickerInstance.CollectSetting.TotalHours,
						this.DataPickerInstance.CollectSetting.TotalMinutes
					}), new object[0]);
                    text += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", new object[]
					{
						LangService.Resources["ElapsedTime"],
						hours,
						minutes,
						seconds
					});
                    this.toolTip.SetToolTip(this.progressBarEx1, text);
                }
                else if (nextValue > this.progressBarEx1.Maximum)
                {
                    // Logging ends on its own once the elapsed count passes the configured
                    // duration.
                    this.Log(false);
                }
            }
        }

        /// <summary>
        /// Paints the info panel background and status text, and also sets which buttons are
        /// enabled. Any panel1.Refresh, as in SelectMe and SelectedSetFunction, therefore
        /// re-applies the button states.
        /// </summary>
        private void panelInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, this.panel1.Width, this.panel1.Height);
            // A selected card gets a different gradient from an unselected one, drawn top to
            // bottom at 90 degrees.
            if (Selected)
            {
                using (System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, BrareLia.Base.MyColors.PanelOverflowBackgroundPressed, BrareLia.Base.MyColors.PanelOverflowBackgroundSelectedSouth, 90f))
                {
                    g.FillRectangle(linearGradientBrush, rect);
                }
            }
            else
            {
                using (System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush2 = new System.Drawing.Drawing2D.LinearGradientBrush(rect, BrareLia.Base.MyColors.Color1, BrareLia.Base.MyColors.Color2, 90f))
                {
                    g.FillRectangle(linearGradientBrush2, rect);
                }
            }
            // Pixel offsets come from the current language's resources so text can be nudged per
            // language; any resource that is not an integer counts as 0.
            int snDiff = 0;
            int statusDiff = 0;
            int rowDiff = 0;
            int differenceColumnValue = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out snDiff))
            {
                snDiff = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out rowDiff))
            {
                rowDiff = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out differenceColumnValue))
            {
                differenceColumnValue = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out statusDiff))
            {
                statusDiff = 0;
            }
            int lineDiff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out lineDiff))
            {
                lineDiff = 0;
            }
            int enchDiff = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ench_Diff"], out enchDiff))
            {
                enchDiff = 0;
            }
            string statusText = MeterInfo.Status.ToString();
            // Online with logging enabled leaves only the log button usable, so logging can still
            // be stopped. Offline disables every button, including the log button.
            if (MeterInfo.Status == MeterStatus.Online)
            {
                this.btnLog.Enabled = true;
                this.btnSet.Enabled = !this.LogFlag;
                this.btnClear.Enabled = !this.LogFlag;
                this.btnExport.Enabled = !this.LogFlag;
                this.btnUpload.Enabled = !this.LogFlag;
                this.btnHelper.Enabled = !this.LogFlag;
                statusText = LangService.Resources["OnlineStatus"];
            }
            else
            {
                this.btnLog.Enabled = false;
                this.btnSet.Enabled = false;
                this.btnClear.Enabled = false;
                this.btnExport.Enabled = false;
                this.btnUpload.Enabled = false;
                this.btnHelper.Enabled = false;
                statusText = LangService.Resources["Offlinestatus"];
            }
            // Status text is drawn at (55, 70) shifted by the language offsets.
            g.DrawString(statusText, this.panel1.Font, System.Drawing.Brushes.Black, (float)(55 + differenceColumnValue), (float)(70 + rowDiff + enchDiff));
            // When the gauge is scaled, a bracketed marker is drawn near the top, shifted by the
            // same column and row offsets.
            if (this.Scaled)
            {
                g.DrawString(string.Format("[{0}]", LangService.Resources["ScaledMarker"]), this.ScaledFont, System.Drawing.Brushes.Black, (float)(112 + differenceColumnValue), (float)(7 + rowDiff));
            }
        }

        /// <summary>
        /// Hands the start request on to the collector.
        /// </summary>
        public override void Start()
        {
            DataPickerInstance.Start();
        }

        /// <summary>
        /// Starts or stops recording. It runs itself again on the UI thread when called from
        /// another thread, and it refuses to start while the gauge is offline. Stopping is allowed
        /// in any state.
        /// </summary>
        public override void Log(bool startup)
        {
            string message = string.Format("Recording {0}......", startup ? "Enable" : "Stop");
            BrareLia.LogWrapper.Info(message);
            if (base.InvokeRequired)
            {
                base.Invoke(new SetLogValueDelegate(this.Log), new object[]
				{
					startup
				});
            }
            else if (MeterInfo.Status != MeterStatus.Online && startup)
            {
                return;
            }
            else
            {
                try
                {
                    // While Waitting is true, UpdateUI throws away incoming samples, so none land
                    // on curves that are being rebuilt here. The finally block clears the flag
                    // even if the reset throws.
                    this.Waitting = true;
                    if (startup)
                    {

                        this.progressBarEx1.Minimum = 0;
                        // Integer arithmetic: 3600 total seconds gives 3600 / 60 * 100 = 6000, and
                        // 90 seconds gives 1 * 100 = 100.
                        this.progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        this.progressBarEx1.Value = 0;
                        // Starting a recording rebuilds empty curves and resets the collector's
                        // pick parameters. Setting Sum to NaN makes ShowLargeFontPressureValue
                        // treat the next reading as the first for min, max and average.
                        this.ClearCurve();
                        this.InitCurveScale();
                        this.DataPickerInstance.SetInitPickPara();
                        this.MeterInfo.Sum = double.NaN;
                    }
                    // The LogFlag assignment comes after the reset, so any handler reacting to the
                    // flag sees the cleared curves and the new progress bar range.
                    this.LogFlag = startup;
                    if (this.LogFlag)
                    {
                        this.DataPickerInstance.Log();
                    }
                }
                catch (Exception e2)
                {
                    LogWrapper.Exception(e2);
                }
                finally
                {
                    this.Waitting = false;
                }
            }
        }

        /// <summary>
        /// Entry point for each new sample. It drops the sample while a reset is running, moves to
        /// the UI thread when needed, and does nothing while the main form has paused UI updates.
        /// </summary>
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            if (this.Waitting)
            {
                return;
            }
            if (base.InvokeRequired)
            {
                base.Invoke(new UpdateUIDelegate(this.UpdateUI), new object[]
				{
					showText,
					showAllCurve,
					showAbbrCurve,
					count,
					timeValue,
					pGauge
				});
                return;
            }
            if (!this.MainForm.PauseUpdateUI)
            {
                this.ShowScaledMarker(pGauge);
                // The range label is refreshed only while the view is live.
                if (!this.IsPause)
                {
                    this.labRange.Refresh();
                }
                // While paused, samples are queued with their count, time and gauge. When the view
                // resumes, the queue is plotted in arrival order and then emptied.
                if (this.IsPause)
                {
                    this.PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                }
                else if (this.PauseCollection != null && this.PauseCollection.Count > 0)
                {
                    foreach (Tuple<int, double, Gauge> current in this.PauseCollection)
                    {
                        this.AddChartValue(current.Item1, current.Item2, current.Item3);
                    }
                    this.PauseCollection.Clear();
                }
                else
                {
                    this.AddChartValue(count, timeValue, pGauge);
                }
                // Pumps the message queue so the charts repaint between samples.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Restarts collection: clears the pause queue, resets every chart's time origin and
        /// curves, resets the statistics and pressure units, and starts picking again only if
        /// logging is on.
        /// </summary>
        public override void ReCollect()
        {
            LogWrapper.Info("ReCollect Data......");
            if (base.InvokeRequired)
            {
                base.Invoke(new NoParameterDelegate(this.ReCollect));
                return;
            }
            try
            {
                // Setting Waitting blocks UpdateUI, as in Log, and IsRecollect marks that a
                // restart is in progress.
                this.Waitting = true;
                this.IsRecollect = true;

                // Queued samples belong to the old run and would be replayed onto the new curves
                // if kept.
                if (this.PauseCollection != null && this.PauseCollection.Count > 0)
                {
                    this.PauseCollection.Clear();
                }
                int i = 0;
                while (i != 1)
                {
                    // All four charts share one origin, so TimeLong on new points counts from this
                    // moment on every chart.
                    this.ChartACDC.OriTime =
                        this.ChartElectricity.OriTime =
                        this.ChartTemperature.OriTime =
                        this.ChartPressure.OriTime =
                        DateTime.Now;

                    this.progressBarEx1.Minimum = 0;
                    // Here the bar's maximum is the raw total seconds, matching the timer's
                    // one-second steps.
                    this.progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds;
                    this.progressBarEx1.Value = 0;
                    this.ClearCurve();
                    this.InitCurveScale();
                    this.MeterInfo.Sum = double.NaN;
                    this.MeterInfo.InitPressureUnitDict();
                    if (this.LogFlag)
                    {
                        this.DataPickerInstance.SetInitPickPara();
                        this.DataPickerInstance.Log();
                    }
                    i = 1;
                }
            }
            catch (Exception e2)
            {
                LogWrapper.Exception(e2);
            }
            finally
            {
                this.Waitting = false;
            }
        }

        /// <summary>
        /// Updates the basic info before the base class repaints.
        /// </summary>
        public override void Refresh()
        {
            this.RefreshBasicInfo();
            base.Refresh();
        }

        /// <summary>
        /// Repaints the info panel so the gradient and button states follow a change in selection.
        /// </summary>
        public override void SelectedSetFunction()
        {
            this.panel1.Refresh();
        }

        /// <summary>
        /// When logging and asked to reset, this resyncs the progress bar with the current
        /// collection settings. It hides the bar if no test time is set and adopts the new total
        /// seconds as maximum.
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            if (base.InvokeRequired)
            {
                base.Invoke(new ApplyChartStyleDelegate(this.ApplyChartStyle), new object[]
				{
					reset
				});
                return;
            }
            if (this.LogFlag & reset)
            {
                this.progressBarEx1.Visible = !this.DataPickerInstance.CollectSetting.NoSetTestTime;
                int totalSeconds = this.DataPickerInstance.CollectSetting.TotalSeconds;
                // The value is clamped first, so when the duration has been shortened, say from
                // 600 to 300 s at value 450, the bar ends at 300 and never sits above its new
                // maximum.
                if (this.progressBarEx1.Value > totalSeconds)
                {
                    this.progressBarEx1.Value = totalSeconds;
                }
                this.progressBarEx1.Maximum = totalSeconds;
            }
        }

        /// <summary>
        /// Makes this card the main form's selected meter, gives panel1 focus, reapplies chart
        /// style and raises the selection change. It ends with a repaint so the selected gradient
        /// shows.
        /// </summary>
        public override void SelectMe()
        {
            if (base.InvokeRequired)
            {
                base.Invoke(new NoParameterDelegate(this.SelectMe));
                return;
            }
            this.MainForm.SelectedUcMeter = this;
            this.panel1.Focus();
            this.panel1.Select();
            base.ActiveControl = this.panel1;
            this.ApplyChartStyle(true);
            this._Selected = true;
            this.SelectedItemChangedFun();
            this.panel1.Refresh();
        }

        /// <summary>
        /// Reflects a logging state change in the UI, on the UI thread. btnLog.Tag stores "1" or
        /// "0" as the flag that LogFlagGetFunction reads back.
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (base.InvokeRequired)
            {
                base.Invoke(new SetLogValueDelegate(this.OnLogFlagChanging), new object[]
				{
					logflag
				});
                return;
            }
            this.btnLog.Tag = (logflag ? "1" : "0");

            // The progress bar is shown only while logging with a test time set. A missing
            // collector or settings, or no test time, hides it.
            if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
            {
                this.progressBarEx1.Visible = logflag;
            }
            else
            {
                this.progressBarEx1.Visible = false;
            }
            // Entering logging turns the button red, resets the bar to 0..TotalSeconds and starts
            // the one-second timer. Leaving logging turns it green and stops the timer.
            if (logflag)
            {
                this.btnLog.Image = Resources.ballred;
                this.progressBarEx1.Minimum = 0;
                this.progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds;
                this.progressBarEx1.Value = 0;
                this.timer1.Start();
                return;
            }
            this.btnLog.Image = Resources.ballgreen;
            this.timer1.Stop();
        }

        /// <summary>
        /// Reads the logging flag from btnLog.Tag, which the designer sets to "0" and
        /// OnLogFlagChanging sets to "0" or "1".
        /// </summary>
        public override bool LogFlagGetFunction()
        {
            return this.btnLog.Tag.ToString().Equals("1");
        }

        /// <summary>
        /// Used only for the selected card. It picks one pressure reading to show large and records
        /// it on the gauge as the real value, then updates running min, max and average.
        /// </summary>
        public override void ShowLargeFontPressureValue(Gauge pGauge)
        {
            if (this.Selected)
            {
                // Defaults to 0 kPa. The first channel with a known unit wins, in the order ATM,
                // EPMA, EPMB, DPM.
                Selbera.Domain.Mechanics.Pressure pressure = new Selbera.Domain.Mechanics.Pressure(0, Selbera.Domain.Mechanics.PressureUnit.kPa);
                if (pGauge.Pressures.ContainsKey(LogIIChannelType.ATM)
                    && pGauge.Pressures[LogIIChannelType.ATM].Unit != Selbera.Domain.Unit.unknown)
                {
                    pressure = pGauge.Pressures[LogIIChannelType.ATM];
                }
                else if (pGauge.Pressures.ContainsKey(LogIIChannelType.EPMA)
                    && pGauge.Pressures[LogIIChannelType.EPMA].Unit != Selbera.Domain.Unit.unknown)
                {
                    pressure =pGauge.Pressures[LogIIChannelType.EPMA];
                }
                else if (pGauge.Pressures.ContainsKey(LogIIChannelType.EPMB)
                    && pGauge.Pressures[LogIIChannelType.EPMB].Unit != Selbera.Domain.Unit.unknown)
                {
                    pressure = pGauge.Pressures[LogIIChannelType.EPMB];
                }
                else if (pGauge.Pressures.ContainsKey(LogIIChannelType.DPM)
                    && pGauge.Pressures[LogIIChannelType.DPM].Unit != Selbera.Domain.Unit.unknown)
                {
                    pressure = pGauge.Pressures[LogIIChannelType.DPM];
                }
                // Both the value and the unit symbol are copied onto the gauge, so RealUnit and
                // TargetUnit follow whichever channel was chosen.
                this.OnShowUcMeTerValue(pressure.Value, pressure.ToString(), pressure.Value.ToString(), pressure.Unit.Display, this);
                pGauge.RealValue = pressure.Value;
                pGauge.RealUnit = pGauge.TargetUnit = pressure.Unit.Symbol;
                
                // The temperature defaults to 0 °C when the gauge has no TEMP reading.
                Selbera.Domain.PhysicalQuantity temperature = new Selbera.Domain.PhysicalQuantity(0, Selbera.Domain.Thermology.TemperatureUnit.C);
                if (pGauge.Temperatures.ContainsKey(LogIIChannelType.TEMP))
                {
                    temperature = pGauge.Temperatures[LogIIChannelType.TEMP];
                }
               
                pGauge.RealTemperatureValue = temperature.Value;
                // A NaN Sum marks the first reading after Log or ReCollect. Min, average and max
                // all become that reading, and Sum starts from it.
                if (double.IsNaN(pGauge.Sum))
                {
                    pGauge.Sum = 0.0;
                    pGauge.MinValue = (pGauge.AvgValue = (pGauge.MaxValue = pGauge.RealValue));
                    pGauge.Sum += pGauge.RealValue;
                }
                else
                {
                    // Only one of max or min can move per reading. The average divides the total
                    // by the gauge's CollectCount: readings 10 then 14 with CollectCount 2 give
                    // Sum 24 and average 12.
                    if (pGauge.RealValue > pGauge.MaxValue)
                    {
                        pGauge.MaxValue = pGauge.RealValue;
                    }
                    else if (pGauge.RealValue < pGauge.MinValue)
                    {
                        pGauge.MinValue =pGauge.RealValue;
                    }
                    pGauge.Sum += pGauge.RealValue;
                    pGauge.AvgValue = pGauge.Sum / (double)(pGauge.CollectCount);
                }
            } 
        }

        /// <summary>
        /// Logs the event and refreshes the range label on the UI thread.
        /// </summary>
        public override void SetNoValueShow()
        {
            LogWrapper.Info(MeterInfo.SN + "_SetNoValueShow");
            Invoke(new MethodInvoker(() =>
            {
                this.labRange.Refresh();
            }));
        }

        /// <summary>
        /// One-time setup. It sets a fixed 115 px height with double-buffered user painting and
        /// binds the gauge to this card and a new collector. It fills the labels and tooltips,
        /// creates the channel picker and initial curves, and hooks drag handling onto every child
        /// control.
        /// </summary>
        private void InitializeUI(Gauge gauge)
        {
            this.Height = 115;
            base.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer | System.Windows.Forms.ControlStyles.ResizeRedraw | System.Windows.Forms.ControlStyles.SupportsTransparentBackColor | System.Windows.Forms.ControlStyles.UserPaint, true);
            base.UpdateStyles();
            // The gauge gets its device profile and a link back to this card before the collector
            // is created, and the collector receives this card.
            DeviceProfile deviceProfile = new DeviceProfile(gauge);
            gauge.DeviceProfile = deviceProfile;
            this.MeterInfo = gauge;
            this.MeterInfo.SetMeterControl(this);
            this.DataPickerInstance = new DPC2DataPicker(this);
            this.BLETag.Visible = gauge.MachineInstance.IsBLEConnect;
            // Waits for the device version on this thread. Any "DPC-HOST" text in the reply is
            // removed and the rest trimmed before it is shown on the state label.
            string deviceVersion = (gauge.MachineInstance as DPC2Machine).DeviceInstance.GetVersion().Result;
            if (deviceVersion.Contains("DPC-HOST"))
            {
                deviceVersion = deviceVersion.Replace("DPC-HOST", "").Trim();
            }
            this.labModel.Text = LangService.Resources["UcMeter_Model"] + ": " + gauge.GaugeType;
            this.labSN.Text = LangService.Resources["Device_SN"] + ": " + gauge.SN;
            this.labRange.Text = LangService.Resources["Device_Address"] + ": " + gauge.PortName;
            this.labState.Text = LangService.Resources["Device_Version"] + ": " + deviceVersion;
            
            this.toolTip.SetToolTip(this.btnLog, LangService.Resources["Log"]);
            this.toolTip.SetToolTip(this.btnSet, LangService.Resources["Set"]);
            this.toolTip.SetToolTip(this.btnExport, LangService.Resources["Export"]);
            this.toolTip.SetToolTip(this.btnUpload, LangService.Resources["Upload"]);
            this.toolTip.SetToolTip(this.btnClear, LangService.Resources["Clear"]);
            this.toolTip.SetToolTip(this.btnHelper, LangService.Resources["ChannelName"]);
            this.ExposePanel = new Panel();
            this.ElementPanel = new Panel();
            // The channel picker's selection changes go to SelectedItemDeletedFun, which rebuilds
            // the curves and the chart panel.
            this.UcChannel = new UcChannel(gauge);
            this.UcChannel.SelectChannelChange += new Action<List<LogIIChannelType>>(this.SelectedItemDeletedFun);
            this.UcChannel.AutoScroll = true;
            this.UcChannel.AutoScroll = true;
            this.UcChannel.Width = 300;
            this.UcChannel.Dock = System.Windows.Forms.DockStyle.Right;
            // ShowChannel is set to the picker's own list, so the initial curves match the
            // picker's first selection.
            ShowChannel = UcChannel.SelectChannel;
            InitializeCurve(ShowChannel);
            LogWrapper.Info("GetAllControls start...");
            // Handlers are attached to every child control so a press and move that starts on a
            // label or button can still drag the whole card.
            List<System.Windows.Forms.Control> allControls = GetAllControls(this);
            for (int i = 0; i < allControls.Count; i++)
            {
                allControls[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
                allControls[i].MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseMove);
                allControls[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
            }
        }

        /// <summary>
        /// Applies a new channel selection: stores it, rebuilds the curves and empties the chart
        /// panel. The next ChartViewPanel read then lays out the hosts again from the new lines,
        /// before the collapsed channel picker is added back.
        /// </summary>
        public void SelectedItemDeletedFun(List<LogIIChannelType> logIIChannelTypes)
        {
            this.ShowChannel = logIIChannelTypes;
            this.ClearCurve();
            this.ChartViewPanel.Controls.Clear();
            UcChannel.Width = 0;
            this.ChartViewPanel.Controls.Add(this.UcChannel);
            SelectedItemChangedFun();
        }

        /// <summary>
        /// Reading ChartViewPanel here builds the chart hosts on first use, and the channel picker
        /// is then docked alongside them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.ChartViewPanel.Controls.Add(this.UcChannel);
        }

       
        /// <summary>
        /// For each selected channel, creates a data source under its channel key and a 2 px line
        /// on the matching chart. The line name is built from language resources, and AddChartValue
        /// finds lines by rebuilding exactly the same names, so the two must be changed together.
        /// </summary>
        private void InitializeCurve(List<LogIIChannelType> channelLists)
        {
            LogWrapper.Info("InitializeCurve....");
            try
            {
                // Dictionary.Add throws on a repeated key, which is why ClearCurve empties
                // DicChartPoints before calling this again; a throw is logged and stops the
                // remaining setup.
                if (channelLists.Contains(LogIIChannelType.ATM))
                {
                    this.DicChartPoints.Add(LogIIChannelType.ATM, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartPressure.AddLineGraph(this.DicChartPoints[LogIIChannelType.ATM], global::System.Windows.Media.Color.FromArgb(global::System.Drawing.Color.DarkRed.A, global::System.Drawing.Color.DarkRed.R, global::System.Drawing.Color.DarkRed.G, global::System.Drawing.Color.DarkRed.B), 2.0, LangService.Resources["ChartView_Pressure"] + "_" + LangService.Resources["AtmP"]);
                }
                if (channelLists.Contains(LogIIChannelType.EPMA))
                {
                    this.DicChartPoints.Add(LogIIChannelType.EPMA, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartPressure.AddLineGraph(this.DicChartPoints[LogIIChannelType.EPMA], global::System.Windows.Media.Color.FromArgb(global::System.Drawing.Color.DarkOrange.A, global::System.Drawing.Color.DarkOrange.R, global::System.Drawing.Color.DarkOrange.G, global::System.Drawing.Color.DarkOrange.B), 2.0,  LangService.Resources["ChartView_Pressure"] + "_A"  );
                }
                if (channelLists.Contains(LogIIChannelType.EPMB))
                {
                    this.DicChartPoints.Add(LogIIChannelType.EPMB, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartPressure.AddLineGraph(this.DicChartPoints[LogIIChannelType.EPMB], global::System.Windows.Media.Color.FromArgb(global::System.Drawing.Color.YellowGreen.A, global::System.Drawing.Color.YellowGreen.R, global::System.Drawing.Color.YellowGreen.G, global::System.Drawing.Color.YellowGreen.B), 2.0, LangService.Resources["ChartView_Pressure"] + "_B");
                }
                if (channelLists.Contains(LogIIChannelType.DPM))
                {
                    this.DicChartPoints.Add(LogIIChannelType.DPM, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartPressure.AddLineGraph(this.DicChartPoints[LogIIChannelType.DPM], global::System.Windows.Media.Color.FromArgb(global::System.Drawing.Color.Black.A, global::System.Drawing.Color.Black.R, global::System.Drawing.Color.Black.G, global::System.Drawing.Color.Black.B), 2.0, LangService.Resources["ChartView_Pressure"] + "_Diff");
                }
                this.ChartPressure.plotter.IsBottomTitleVisible = false;
                // Each chart is assigned to its host even when it has no lines, and ChartViewPanel
                // then skips hosts whose chart is empty.
                this.PressureHost.Child = this.ChartPressure;
                LogWrapper.Info("this.Electricity....");
                if (channelLists.Contains(LogIIChannelType.EM_ELEC))
                {
                    this.DicChartPoints.Add(LogIIChannelType.EM_ELEC, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartElectricity.AddLineGraph(this.DicChartPoints[LogIIChannelType.EM_ELEC], global::System.Windows.Media.Color.FromArgb(global::System.Drawing.Color.DarkRed.A, global::System.Drawing.Color.DarkRed.R, global::System.Drawing.Color.DarkRed.G, global::System.Drawing.Color.DarkRed.B), 2.0, LangService.Resources["ChartView_Electric"] ?? "");
                }
                this.ChartElectricity.plotter.IsHeaderVisible = false;
                this.ChartElectricity.plotter.IsBottomTitleVisible = false;
                this.ElectricityHost.Child = this.ChartElectricity;
                if (channelLists.Contains(LogIIChannelType.ACM))
                {
                    this.DicChartPoints.Add(LogIIChannelType.ACM, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartACDC.AddLineGraph(this.DicChartPoints[LogIIChannelType.ACM], global::System.Windows.Media.Color.FromArgb(global::System.Drawing.Color.DarkRed.A, global::System.Drawing.Color.DarkRed.R, global::System.Drawing.Color.DarkRed.G, global::System.Drawing.Color.DarkRed.B), 2.0, LangService.Resources["ChartView_ACM"] ?? "");
                }
                this.ChartACDC.plotter.IsHeaderVisible = false;
                this.ChartACDC.plotter.IsBottomTitleVisible = false;
                this.ACDCHost.Child = this.ChartACDC;
                if (channelLists.Contains(LogIIChannelType.TEMP))
                {
                    this.DicChartPoints.Add(LogIIChannelType.TEMP, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartTemperature.AddLineGraph(this.DicChartPoints[LogIIChannelType.TEMP], global::System.Windows.Media.Color.FromArgb(global::System.Drawing.Color.DarkRed.A, global::System.Drawing.Color.DarkRed.R, global::System.Drawing.Color.DarkRed.G, global::System.Drawing.Color.DarkRed.B), 2.0, LangService.Resources["ChartView_Temperature"] + "_" + LangService.Resources["AtmT"]);
                }
                if (channelLists.Contains(LogIIChannelType.TCA))
                {
                    this.DicChartPoints.Add(LogIIChannelType.TCA, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartTemperature.AddLineGraph(this.DicChartPoints[LogIIChannelType.TCA], global::System.Windows.Media.Color.FromArgb(global::System.Drawing.Color.DarkOrange.A, global::System.Drawing.Color.DarkOrange.R, global::System.Drawing.Color.DarkOrange.G, global::System.Drawing.Color.DarkOrange.B), 2.0,  LangService.Resources["ChartView_Temperature"] + "_TC" );
                }
                if (channelLists.Contains(LogIIChannelType.RTDA))
                {
                    this.DicChartPoints.Add(LogIIChannelType.RTDA, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartTemperature.AddLineGraph(this.DicChartPoints[LogIIChannelType.RTDA], global::System.Windows.Media.Color.FromArgb(global::System.Drawing.Color.DarkBlue.A, global::System.Drawing.Color.DarkBlue.R, global::System.Drawing.Color.DarkBlue.G, global::System.Drawing.Color.DarkBlue.B), 2.0, LangService.Resources["ChartView_Temperature"] + "_RTD");
                }
                this.ChartTemperature.plotter.IsHeaderVisible = false;
                this.ChartTemperature.plotter.IsBottomTitleVisible = false;
                this.TemperatureHost.Child = this.ChartTemperature;
                // Resetting IsAddValue makes the next AddChartValue reset the time origin of every
                // chart.
                IsAddValue = false;
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }
        }
        /// <summary>
        /// False until the first sample after InitializeCurve, so that sample can set a shared time
        /// origin.
        /// </summary>
        private bool IsAddValue { get; set; }
        /// <summary>
        /// Appends one sample to every selected channel the gauge reports, on the UI thread. It
        /// then advances the progress bar from the collector's elapsed time. Exceptions are logged
        /// and not passed on.
        /// </summary>
        private void AddChartValue(int count, double timeValue, Gauge pGauge)
        {
            try
            {
                // The first sample after a curve rebuild sets every chart's origin to now, so its
                // TimeLong is about zero.
                if (!IsAddValue)
                {
                    this.ChartACDC.OriTime =
                        this.ChartElectricity.OriTime =
                        this.ChartTemperature.OriTime =
                        this.ChartPressure.OriTime =
                        DateTime.Now;
                    IsAddValue = true;
                }
                DateTime nowTime = DateTime.Now;
                LogWrapper.Debug("AddChartValue....");
                // The data sources feed WPF chart lines, so points are added on the control's
                // thread through Invoke.
                Invoke(new Action(() =>
                {
                    if (this.DicChartPoints.Count > 0)
                    {
                        if (pGauge.Pressures.Count > 0)
                        {
                            if (this.DicChartPoints.ContainsKey(LogIIChannelType.ATM))
                            {
                                // The line is found by the same name InitializeCurve gave it, and
                                // its last label shows the previous unit.
                                TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> lineChartPolyLine = this.ChartPressure.Lines.FirstOrDefault((x) => x.Name == LangService.Resources["ChartView_Pressure"] + "_" + LangService.Resources["AtmP"]);
                                if (!string.IsNullOrEmpty(lineChartPolyLine.LastPointText) && pGauge.Pressures.ContainsKey(LogIIChannelType.ATM))
                                {
                                    // The unit is whatever follows the first space of the last
                                    // label. For "101.3 kPa" it is "kPa"; if the gauge now reports
                                    // another unit the old points are cleared and auto-trace is
                                    // turned back on, so two units never share one line.
                                    string unitName = lineChartPolyLine.LastPointText.Substring(lineChartPolyLine.LastPointText.IndexOf(' ') + 1);
                                    if (unitName != pGauge.Pressures[LogIIChannelType.ATM].Unit.Display)
                                    {
                                        lineChartPolyLine.DataSource.Collection.Clear();
                                        ChartPressure.IsAutoTrace=true;
                                    }
                                }
                                if (pGauge.Pressures.ContainsKey(LogIIChannelType.ATM))
                                {
                                    TimeAxisLineChartPoint chartPoint = new TimeAxisLineChartPoint();
                                    chartPoint.TimeAt = nowTime;
                                    chartPoint.TimeLong = nowTime - this.ChartPressure.OriTime;
                                    chartPoint.YValue = pGauge.Pressures[LogIIChannelType.ATM].Value;
                                    // NaN or infinite readings are not plotted, but the line's
                                    // last label still shows them with the unit.
                                    if(!double.IsInfinity(chartPoint.YValue)&& !double.IsNaN(chartPoint.YValue))
                                        this.DicChartPoints[LogIIChannelType.ATM].Collection.Add(chartPoint);
                                    if (lineChartPolyLine != null)
                                        lineChartPolyLine.LastPointText = chartPoint.YValue.ToString()  + " " + pGauge.Pressures[LogIIChannelType.ATM].Unit.Display;
                                }
                            }
                            // EPMA, EPMB and DPM follow the same steps as ATM, each against its
                            // own line name and unit.
                            if (this.DicChartPoints.ContainsKey(LogIIChannelType.EPMA))
                            {
                                if (pGauge.Pressures.ContainsKey(LogIIChannelType.EPMA))
                                {
                                    TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> lineChartPolyLine2 = this.ChartPressure.Lines.FirstOrDefault((x) => x.Name == LangService.Resources["ChartView_Pressure"] + "_A");
                                    if (!string.IsNullOrEmpty(lineChartPolyLine2.LastPointText))
                                    {
                                        string unitName = lineChartPolyLine2.LastPointText.Substring(lineChartPolyLine2.LastPointText.IndexOf(' ') + 1);
                                        if (unitName != pGauge.Pressures[LogIIChannelType.EPMA].Unit.Display)
                                        {
                                            lineChartPolyLine2.DataSource.Collection.Clear();
                                            ChartPressure.IsAutoTrace = true;
                                        }
                                    }
                                    TimeAxisLineChartPoint chartPoint2 = new TimeAxisLineChartPoint();
                                    chartPoint2.TimeAt = nowTime;
                                    chartPoint2.TimeLong = nowTime - this.ChartPressure.OriTime;
                                    chartPoint2.YValue = pGauge.Pressures[LogIIChannelType.EPMA].Value;
                                    if (!double.IsInfinity(chartPoint2.YValue) && !double.IsNaN(chartPoint2.YValue))
                                        this.DicChartPoints[LogIIChannelType.EPMA].Collection.Add(chartPoint2);
                                    if (lineChartPolyLine2 != null)
                                        lineChartPolyLine2.LastPointText = chartPoint2.YValue.ToString() + " " + pGauge.Pressures[LogIIChannelType.EPMA].Unit.Display;
                                }
                            }
                            if (this.DicChartPoints.ContainsKey(LogIIChannelType.EPMB))
                            {
                                if (pGauge.Pressures.ContainsKey(LogIIChannelType.EPMB))
                                {
                                    TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> lineChartPolyLine3 = this.ChartPressure.Lines.FirstOrDefault((x) => x.Name == LangService.Resources["ChartView_Pressure"] + "_B");
                                    if (!string.IsNullOrEmpty(lineChartPolyLine3.LastPointText))
                                    {
                                        string unitName = lineChartPolyLine3.LastPointText.Substring(lineChartPolyLine3.LastPointText.IndexOf(' ') + 1);
                                        if (unitName != pGauge.Pressures[LogIIChannelType.EPMB].Unit.Display)
                                        {
                                            lineChartPolyLine3.DataSource.Collection.Clear();
                                            ChartPressure.IsAutoTrace = true;
                                        }
                                    }
                                    TimeAxisLineChartPoint chartPoint3 = new TimeAxisLineChartPoint();
                                    chartPoint3.TimeAt = nowTime;
                                    chartPoint3.TimeLong = nowTime - this.ChartPressure.OriTime;
                                    chartPoint3.YValue = pGauge.Pressures[LogIIChannelType.EPMB].Value;
                                    if (!double.IsInfinity(chartPoint3.YValue) && !double.IsNaN(chartPoint3.YValue))
                                        this.DicChartPoints[LogIIChannelType.EPMB].Collection.Add(chartPoint3);
                                    if (lineChartPolyLine3 != null)
                                        lineChartPolyLine3.LastPointText = chartPoint3.YValue.ToString() + " " + pGauge.Pressures[LogIIChannelType.EPMB].Unit.Display;
                                }
                            }
                            if (this.DicChartPoints.ContainsKey(LogIIChannelType.DPM))
                            {
                                if (pGauge.Pressures.ContainsKey(LogIIChannelType.DPM))
                                {
                                    TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> lineChartPolyLine4 = this.ChartPressure.Lines.FirstOrDefault((x) => x.Name == LangService.Resources["ChartView_Pressure"] + "_Diff");
                                    if (!string.IsNullOrEmpty(lineChartPolyLine4.LastPointText))
                                    {
                                        string unitName = lineChartPolyLine4.LastPointText.Substring(lineChartPolyLine4.LastPointText.IndexOf(' ') + 1);
                                        if (unitName != pGauge.Pressures[LogIIChannelType.DPM].Unit.Display)
                                        {
                                            lineChartPolyLine4.DataSource.Collection.Clear();
                                            ChartPressure.IsAutoTrace = true;
                                        }
                                    }
                                    TimeAxisLineChartPoint chartPoint4 = new TimeAxisLineChartPoint();
                                    chartPoint4.TimeAt = nowTime;
                                    chartPoint4.TimeLong = nowTime - this.ChartPressure.OriTime;
                                    chartPoint4.YValue = pGauge.Pressures[LogIIChannelType.DPM].Value;
                                    if (!double.IsInfinity(chartPoint4.YValue) && !double.IsNaN(chartPoint4.YValue))
                                        this.DicChartPoints[LogIIChannelType.DPM].Collection.Add(chartPoint4);
                                    if (lineChartPolyLine4 != null)
                                        lineChartPolyLine4.LastPointText = chartPoint4.YValue.ToString() + " " + pGauge.Pressures[LogIIChannelType.DPM].Unit.Display;
                                }
                            }
                        }
                        // The electricity, ACM and temperature channels repeat the same clear, add
                        // and label steps on their own charts and time origins.
                        if (pGauge.Electricitys.Count > 0)
                        {
                            if (this.DicChartPoints.ContainsKey(LogIIChannelType.EM_ELEC))
                            {
                                if (pGauge.Electricitys.ContainsKey(LogIIChannelType.EM_ELEC))
                                {
                                    TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> lineChartPolyLine5 = this.ChartElectricity.Lines.FirstOrDefault((x) => x.Name == (LangService.Resources["ChartView_Electric"] ?? ""));
                                    if (!string.IsNullOrEmpty(lineChartPolyLine5.LastPointText))
                                    {
                                        string unitName = lineChartPolyLine5.LastPointText.Substring(lineChartPolyLine5.LastPointText.IndexOf(' ') + 1);
                                        if (unitName != pGauge.Electricitys[LogIIChannelType.EM_ELEC].Unit.Display)
                                        {
                                            lineChartPolyLine5.DataSource.Collection.Clear();
                                            ChartElectricity.IsAutoTrace = true;
                                        }
                                    }
                                    TimeAxisLineChartPoint chartPoint5 = new TimeAxisLineChartPoint();
                                    chartPoint5.TimeAt = nowTime;
                                    chartPoint5.TimeLong = nowTime - this.ChartElectricity.OriTime;
                                    chartPoint5.YValue = pGauge.Electricitys[LogIIChannelType.EM_ELEC].Value;
                                    if (!double.IsInfinity(chartPoint5.YValue) && !double.IsNaN(chartPoint5.YValue))
                                        this.DicChartPoints[LogIIChannelType.EM_ELEC].Collection.Add(chartPoint5);
                                    if (lineChartPolyLine5 != null)
                                        lineChartPolyLine5.LastPointText = chartPoint5.YValue.ToString() + " " + pGauge.Electricitys[LogIIChannelType.EM_ELEC].Unit.Display;
                                }
                            }
                        }
                        if (pGauge.ACDC.Count > 0)
                        {
                            if (this.DicChartPoints.ContainsKey(LogIIChannelType.ACM))
                            {
                                if (pGauge.ACDC.ContainsKey(LogIIChannelType.ACM))
                                {
                                    TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> lineChartPolyLine5 = this.ChartACDC.Lines.FirstOrDefault((x) => x.Name == (LangService.Resources["ChartView_ACM"] ?? ""));
                                    if (!string.IsNullOrEmpty(lineChartPolyLine5.LastPointText))
                                    {
                                        string unitName = lineChartPolyLine5.LastPointText.Substring(lineChartPolyLine5.LastPointText.IndexOf(' ') + 1);
                                        if (unitName != pGauge.ACDC[LogIIChannelType.ACM].Unit.Display)
                                        {
                                            lineChartPolyLine5.DataSource.Collection.Clear();
                                            ChartACDC.IsAutoTrace = true;
                                        }
                                    }
                                    TimeAxisLineChartPoint chartPoint5 = new TimeAxisLineChartPoint();
                                    chartPoint5.TimeAt = nowTime;
                                    chartPoint5.TimeLong = nowTime - this.ChartACDC.OriTime;
                                    chartPoint5.YValue = pGauge.ACDC[LogIIChannelType.ACM].Value;
                                    if (!double.IsInfinity(chartPoint5.YValue) && !double.IsNaN(chartPoint5.YValue))
                                        this.DicChartPoints[LogIIChannelType.ACM].Collection.Add(chartPoint5);
                                    if (lineChartPolyLine5 != null)
                                        lineChartPolyLine5.LastPointText = chartPoint5.YValue.ToString() + " " + pGauge.ACDC[LogIIChannelType.ACM].Unit.Display;
                                }
                            }
                        }
                        if (pGauge.Temperatures.Count > 0)
                        {
                            if (this.DicChartPoints.ContainsKey(LogIIChannelType.TEMP))
                            {
                                if (pGauge.Temperatures.ContainsKey(LogIIChannelType.TEMP))
                                {

                                    TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> lineChartPolyLine5 = this.ChartTemperature.Lines.FirstOrDefault((x) => x.Name == LangService.Resources["ChartView_Temperature"] + "_" + LangService.Resources["AtmT"]);
                                    if (!string.IsNullOrEmpty(lineChartPolyLine5.LastPointText))
                                    {
                                        string unitName = lineChartPolyLine5.LastPointText.Substring(lineChartPolyLine5.LastPointText.IndexOf(' ') + 1);
                                        if (unitName != pGauge.Temperatures[LogIIChannelType.TEMP].Unit.Display)
                                        {
                                            lineChartPolyLine5.DataSource.Collection.Clear();
                                            ChartTemperature.IsAutoTrace = true;
                                        }
                                    }
                                    TimeAxisLineChartPoint chartPoint5 = new TimeAxisLineChartPoint();
                                    chartPoint5.TimeAt = nowTime;
                                    chartPoint5.TimeLong = nowTime - this.ChartTemperature.OriTime;
                                    chartPoint5.YValue = pGauge.Temperatures[LogIIChannelType.TEMP].Value;
                                    if (!double.IsInfinity(chartPoint5.YValue) && !double.IsNaN(chartPoint5.YValue))
                                        this.DicChartPoints[LogIIChannelType.TEMP].Collection.Add(chartPoint5);
                                    if (lineChartPolyLine5 != null)
                                        lineChartPolyLine5.LastPointText = chartPoint5.YValue.ToString() + " " + pGauge.Temperatures[LogIIChannelType.TEMP].Unit.Display;
                                }
                            }
                            if (this.DicChartPoints.ContainsKey(LogIIChannelType.TCA))
                            {
                                if (pGauge.Temperatures.ContainsKey(LogIIChannelType.TCA))
                                {
                                    TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> lineChartPolyLine6 = this.ChartTemperature.Lines.FirstOrDefault((x) => x.Name == LangService.Resources["ChartView_Temperature"] + "_TC");
                                    if (!string.IsNullOrEmpty(lineChartPolyLine6.LastPointText))
                                    {
                                        string unitName = lineChartPolyLine6.LastPointText.Substring(lineChartPolyLine6.LastPointText.IndexOf(' ') + 1);
                                        if (unitName != pGauge.Temperatures[LogIIChannelType.TCA].Unit.Display)
                                        {
                                            lineChartPolyLine6.DataSource.Collection.Clear();
                                            ChartTemperature.IsAutoTrace = true;
                                        }
                                    }
                                    TimeAxisLineChartPoint chartPoint6 = new TimeAxisLineChartPoint();
                                    chartPoint6.TimeAt = nowTime;
                                    chartPoint6.TimeLong = nowTime - this.ChartTemperature.OriTime;
                                    chartPoint6.YValue = pGauge.Temperatures[LogIIChannelType.TCA].Value;
                                    if (!double.IsInfinity(chartPoint6.YValue) && !double.IsNaN(chartPoint6.YValue))
                                        this.DicChartPoints[LogIIChannelType.TCA].Collection.Add(chartPoint6);
                                    if (lineChartPolyLine6 != null)
                                        lineChartPolyLine6.LastPointText = chartPoint6.YValue.ToString() + " " + pGauge.Temperatures[LogIIChannelType.TCA].Unit.Display;
                                }
                            }
                            if (this.DicChartPoints.ContainsKey(LogIIChannelType.RTDA))
                            {
                                if (pGauge.Temperatures.ContainsKey(LogIIChannelType.RTDA))
                                {
                                    TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> lineChartPolyLine7 = this.ChartTemperature.Lines.FirstOrDefault((x) => x.Name == LangService.Resources["ChartView_Temperature"] + "_RTD");
                                    if (!string.IsNullOrEmpty(lineChartPolyLine7.LastPointText))
                                    {
                                        string unitName = lineChartPolyLine7.LastPointText.Substring(lineChartPolyLine7.LastPointText.IndexOf(' ') + 1);
                                        if (unitName != pGauge.Temperatures[LogIIChannelType.RTDA].Unit.Display)
                                        {
                                            lineChartPolyLine7.DataSource.Collection.Clear();
                                            ChartTemperature.IsAutoTrace = true;
                                        }
                                    }
                                    TimeAxisLineChartPoint chartPoint7 = new TimeAxisLineChartPoint();
                                    chartPoint7.TimeAt = nowTime;
                                    chartPoint7.TimeLong = nowTime - this.ChartTemperature.OriTime;
                                    chartPoint7.YValue = pGauge.Temperatures[LogIIChannelType.RTDA].Value;
                                    if (!double.IsInfinity(chartPoint7.YValue) && !double.IsNaN(chartPoint7.YValue))
                                        this.DicChartPoints[LogIIChannelType.RTDA].Collection.Add(chartPoint7);
                                    if (lineChartPolyLine7 != null)
                                        lineChartPolyLine7.LastPointText = chartPoint7.YValue.ToString()  + " " + pGauge.Temperatures[LogIIChannelType.RTDA].Unit.Display;
                                }
                            }
                        }
                    }
                }));
                // The progress bar is only advanced for samples with a real ATM pressure;
                // otherwise the method ends after plotting.
                if (!pGauge.Pressures.ContainsKey(LogIIChannelType.ATM) ||
                    double.IsNaN(pGauge.Pressures[LogIIChannelType.ATM].Value))
                {
                    return;
                }
                if (LogFlag && DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    // The bar takes the rounded time while the tooltip takes it truncated. At 59.6
                    // s the bar shows 60 and the tooltip reads 00:00:00:59.
                    int progressValue = (int)Math.Round(timeValue, 0);
                    if(progressValue>=progressBarEx1.Minimum && progressValue <= progressBarEx1.Maximum)
                    {
                        this.progressBarEx1.Value = progressValue;
                        int elapsedSeconds = (int)timeValue;
                        int hours = elapsedSeconds / 3600;
                        int minutes = (elapsedSeconds - hours * 3600) / 60;
                        int seconds = elapsedSeconds - hours * 3600 - minutes * 60;
                        string text = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", new object[]
                        {
                        LangService.Resources["Logduration"],
                        this.DataPickerInstance.CollectSetting.TotalDays,
                        this.DataPickerInstance.CollectSetting.TotalHours,
                        this.DataPickerInstance.CollectSetting.TotalMinutes
                        }), new object[0]);
                        text += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", new object[]
                        {
                        LangService.Resources["ElapsedTime"],
                        hours,
                        minutes,
                        seconds
                        });
                        this.toolTip.SetToolTip(this.progressBarEx1, text);
                    }
                    
                }
            }
            catch (Exception ex)
            {
               LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Restarts the collector's start time and rebuilds empty curves for the current
        /// ShowChannel. The data sources and all chart lines are dropped first so InitializeCurve
        /// can add them again without duplicate keys.
        /// </summary>
        private void ClearCurve()
        {
           
            this.DataPickerInstance.StartDateTime = DateTime.Now;
            int num = 0;
            while (num < 3)
            {
                this.DicChartPoints.Clear();
                this.ChartPressure.Lines.Clear();
                this.ChartElectricity.Lines.Clear();
                this.ChartACDC.Lines.Clear();
                this.ChartTemperature.Lines.Clear();
                this.InitializeCurve(ShowChannel);
                return;
            }
        }

        /// <summary>
        /// Does nothing when there is no gauge or it has no real value yet (NaN).
        /// </summary>
        private void InitCurveScale()
        {
            if (this.MeterInfo == null || double.IsNaN(this.MeterInfo.RealValue))
            {
                return;
            }
            this.SetConSTChartTimeScale(true);
        }

        private void SetConSTChartTimeScale(bool refresh)
        {
            double timeScale = 1.0;
            if (this.DataPickerInstance.CollectSetting == null)
            {
                timeScale = 0.01666666753590107 * (double)BrareLia.MainForm.CollectSetting.TotalIntervalSeconds;
            }
            else
            {
                timeScale = 0.01666666753590107 * (double)this.DataPickerInstance.CollectSetting.TotalIntervalSeconds;
            }
            if (timeScale < 0.02)
            {
                timeScale = 0.02;
            }
            timeScale = Math.Round(timeScale, 2);
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip and timer, then lets the base
        /// class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: five action buttons in a table row with the channel button, an info
        /// panel with labels, an icon and a Bluetooth badge, and a progress bar panel. It sets the
        /// initial btnLog.Tag of "0" that LogFlagGetFunction reads and the 1000 ms timer interval
        /// that timer1_Tick counts in seconds.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcMeterDPC2));
            toolTip = new System.Windows.Forms.ToolTip(components);
            btnLog = new Controls.ExButton();
            btnSet = new Controls.ExButton();
            btnClear = new Controls.ExButton();
            btnExport = new Controls.ExButton();
            btnUpload = new Controls.ExButton();
            progressBarEx1 = new Controls.ProgressBarEx();
            PanelChannels = new System.Windows.Forms.Panel();
            panelButtons = new System.Windows.Forms.TableLayoutPanel();
            btnHelper = new Controls.ExButton();
            panel2 = new System.Windows.Forms.Panel();
            labSN = new System.Windows.Forms.Label();
            labModel = new System.Windows.Forms.Label();
            labState = new System.Windows.Forms.Label();
            labRange = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            panel3 = new System.Windows.Forms.Panel();
            timer1 = new System.Windows.Forms.Timer(components);
            panel4 = new System.Windows.Forms.Panel();
            BLETag = new System.Windows.Forms.Panel();
            PanelChannels.SuspendLayout();
            panelButtons.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            panel4.SuspendLayout();
            SuspendLayout();
            // 
            // btnLog
            // 
            btnLog.AdjustImageLocation = new System.Drawing.Point(0, 0);
            btnLog.BackColor = System.Drawing.Color.Transparent;
            btnLog.CloseIcon = Resources.delete;
            resources.ApplyResources(btnLog, "btnLog");
            btnLog.Image = Resources.ballgreen;
            btnLog.Name = "btnLog";
            btnLog.Press = false;
            btnLog.PressEnable = false;
            btnLog.ShowCloseIcon = false;
            btnLog.Tag = "0";
            toolTip.SetToolTip(btnLog, resources.GetString("btnLog.ToolTip"));
            btnLog.Click += new EventHandler(btnLog_Click);
            // 
            // btnSet
            // 
            btnSet.AdjustImageLocation = new System.Drawing.Point(0, 0);
            btnSet.BackColor = System.Drawing.Color.Transparent;
            btnSet.CloseIcon = (System.Drawing.Image)resources.GetObject("btnSet.CloseIcon");
            resources.ApplyResources(btnSet, "btnSet");
            btnSet.Image = Resources.applications;
            btnSet.Name = "btnSet";
            btnSet.Press = false;
            btnSet.PressEnable = false;
            btnSet.ShowCloseIcon = false;
            toolTip.SetToolTip(btnSet, resources.GetString("btnSet.ToolTip"));
            btnSet.Click += new EventHandler(btnSet_Click);
            // 
            // btnClear
            // 
            btnClear.AdjustImageLocation = new System.Drawing.Point(0, 0);
            btnClear.BackColor = System.Drawing.Color.Transparent;
            btnClear.CloseIcon = (System.Drawing.Image)resources.GetObject("btnClear.CloseIcon");
            resources.ApplyResources(btnClear, "btnClear");
            btnClear.Image = Resources.cut;
            btnClear.Name = "btnClear";
            btnClear.Press = false;
            btnClear.PressEnable = false;
            btnClear.ShowCloseIcon = false;
            toolTip.SetToolTip(btnClear, resources.GetString("btnClear.ToolTip"));
            btnClear.Click += new EventHandler(btnClear_Click);
            // 
            // btnExport
            // 
            btnExport.AdjustImageLocation = new System.Drawing.Point(0, 0);
            btnExport.BackColor = System.Drawing.Color.Transparent;
            btnExport.CloseIcon = (System.Drawing.Image)resources.GetObject("btnExport.CloseIcon");
            resources.ApplyResources(btnExport, "btnExport");
            btnExport.Image = Resources.export;
            btnExport.Name = "btnExport";
            btnExport.Press = false;
            btnExport.PressEnable = false;
            btnExport.ShowCloseIcon = false;
            toolTip.SetToolTip(btnExport, resources.GetString("btnExport.ToolTip"));
            btnExport.Click += new EventHandler(btnExport_Click);
            // 
            // btnUpload
            // 
            btnUpload.AdjustImageLocation = new System.Drawing.Point(0, 0);
            btnUpload.BackColor = System.Drawing.Color.Transparent;
            btnUpload.CloseIcon = (System.Drawing.Image)resources.GetObject("btnUpload.CloseIcon");
            resources.ApplyResources(btnUpload, "btnUpload");
            btnUpload.Image = Resources.upload;
            btnUpload.Name = "btnUpload";
            btnUpload.Press = false;
            btnUpload.PressEnable = false;
            btnUpload.ShowCloseIcon = false;
            toolTip.SetToolTip(btnUpload, resources.GetString("btnUpload.ToolTip"));
            btnUpload.Click += new EventHandler(btnUpload_Click);
            // 
            // progressBarEx1
            // 
            resources.ApplyResources(progressBarEx1, "progressBarEx1");
            progressBarEx1.MarqueePercentage = 25;
            progressBarEx1.MarqueeSpeed = 30;
            progressBarEx1.MarqueeStep = 1;
            progressBarEx1.Maximum = 100;
            progressBarEx1.Minimum = 0;
            progressBarEx1.Name = "progressBarEx1";
            progressBarEx1.ProgressPadding = 0;
            progressBarEx1.ProgressType = ProgressType.Smooth;
            progressBarEx1.ShowPercentage = false;
            progressBarEx1.Value = 18;
            // 
            // PanelChannels
            // 
            PanelChannels.BackColor = System.Drawing.Color.Transparent;
            PanelChannels.Controls.Add(progressBarEx1);
            resources.ApplyResources(PanelChannels, "PanelChannels");
            PanelChannels.Name = "PanelChannels";
            // 
            // panelButtons
            // 
            resources.ApplyResources(panelButtons, "panelButtons");
            panelButtons.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            panelButtons.Controls.Add(btnLog, 0, 0);
            panelButtons.Controls.Add(btnSet, 2, 0);
            panelButtons.Controls.Add(btnHelper, 10, 0);
            panelButtons.Controls.Add(btnClear, 8, 0);
            panelButtons.Controls.Add(btnExport, 4, 0);
            panelButtons.Controls.Add(btnUpload, 6, 0);
            panelButtons.ForeColor = System.Drawing.SystemColors.ControlText;
            panelButtons.Name = "panelButtons";
            // 
            // btnHelper
            // 
            btnHelper.AdjustImageLocation = new System.Drawing.Point(0, 0);
            btnHelper.BackColor = System.Drawing.Color.Transparent;
            btnHelper.CloseIcon = (System.Drawing.Image)resources.GetObject("btnHelper.CloseIcon");
            resources.ApplyResources(btnHelper, "btnHelper");
            btnHelper.Image = Resources.find32;
            btnHelper.Name = "btnHelper";
            btnHelper.Press = false;
            btnHelper.PressEnable = false;
            btnHelper.ShowCloseIcon = false;
            btnHelper.Click += new EventHandler(btnHelper_Click);
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.Transparent;
            panel2.Controls.Add(panelButtons);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // labSN
            // 
            resources.ApplyResources(labSN, "labSN");
            labSN.Name = "labSN";
            // 
            // labModel
            // 
            resources.ApplyResources(labModel, "labModel");
            labModel.Name = "labModel";
            // 
            // labState
            // 
            resources.ApplyResources(labState, "labState");
            labState.Name = "labState";
            // 
            // labRange
            // 
            resources.ApplyResources(labRange, "labRange");
            labRange.Name = "labRange";
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.Transparent;
            panel1.Controls.Add(panel4);
            panel1.Controls.Add(labState);
            panel1.Controls.Add(labRange);
            panel1.Controls.Add(labSN);
            panel1.Controls.Add(labModel);
            panel1.Controls.Add(panel3);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            panel1.Click += new EventHandler(UcMeter_Click);
            panel1.Paint += new PaintEventHandler(panelInfo_Paint);
            panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(UcMeter_MouseDown);
            panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(UcMeter_MouseMove);
            panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(UcMeter_MouseUp);
            // 
            // panel3
            // 
            panel3.BackgroundImage = Resources.iDPC2;
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // panel4
            // 
            panel4.Controls.Add(BLETag);
            resources.ApplyResources(panel4, "panel4");
            panel4.Name = "panel4";
            // 
            // BLETag
            // 
            BLETag.BackColor = System.Drawing.Color.Transparent;
            BLETag.BackgroundImage = Resources.bluetooth;
            resources.ApplyResources(BLETag, "BLETag");
            BLETag.Name = "BLETag";
            // 
            // UcMeterDPC2
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            Controls.Add(PanelChannels);
            Controls.Add(panel2);
            Controls.Add(panel1);
            DisplayPressure = (Selbera.Domain.Mechanics.Pressure)resources.GetObject("$this.DisplayPressure");
            DisplayTemperature = (Selbera.Domain.Thermology.Temperature)resources.GetObject("$this.DisplayTemperature");
            DoubleBuffered = true;
            Name = "UcMeterDPC2";
            Load += new EventHandler(UcMeter_Load);
            MouseDown += new System.Windows.Forms.MouseEventHandler(UcMeter_MouseDown);
            MouseMove += new System.Windows.Forms.MouseEventHandler(UcMeter_MouseMove);
            MouseUp += new System.Windows.Forms.MouseEventHandler(UcMeter_MouseUp);
            PanelChannels.ResumeLayout(false);
            panelButtons.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel4.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Holds the tooltips for the buttons and the progress bar's duration text.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Ticks every 1000 ms while logging; OnLogFlagChanging starts and stops it.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Shows logging progress in seconds; Log, ReCollect, ApplyChartStyle and OnLogFlagChanging
        /// set its range and the timer and samples advance it.
        /// </summary>
        private Controls.ProgressBarEx progressBarEx1;

        private System.Windows.Forms.Panel PanelChannels;

        private System.Windows.Forms.TableLayoutPanel panelButtons;

        /// <summary>
        /// Starts and stops logging; its Tag holds the logging flag and its image switches between
        /// green and red.
        /// </summary>
        private Controls.ExButton btnLog;

        private Controls.ExButton btnSet;

        /// <summary>
        /// Shows or hides the channel picker; its pressed look mirrors the picker's width.
        /// </summary>
        private Controls.ExButton btnHelper;

        private Controls.ExButton btnClear;

        private Controls.ExButton btnExport;

        private Controls.ExButton btnUpload;

        private System.Windows.Forms.Panel panel2;

        private System.Windows.Forms.Label labSN;

        private System.Windows.Forms.Label labModel;

        private System.Windows.Forms.Label labState;

        /// <summary>
        /// Shows the device port; SetNoValueShow and UpdateUI refresh it.
        /// </summary>
        private System.Windows.Forms.Label labRange;

        /// <summary>
        /// Info panel whose Paint handler draws the background and status text and enables or
        /// disables the buttons.
        /// </summary>
        private System.Windows.Forms.Panel panel1;

        private System.Windows.Forms.Panel panel3;
        /// <summary>
        /// Owns the tooltip and timer so Dispose can release them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panel4;

        /// <summary>
        /// Bluetooth badge, visible only when the machine is connected over BLE.
        /// </summary>
        private System.Windows.Forms.Panel BLETag;
    }
}
