/*
 * Shows one PPI gauge as a selectable, draggable panel that plots its channel readings on three
 * charts: pressure, humidity and temperature. When the control is built, it reads the device's
 * channel list, turns each channel into a checkable entry with a colour and a kind, and creates
 * one chart line per checked entry. The buttons start and stop logging, open the settings and
 * export dialogs, or restart the curves. Readings arrive through UpdateUI, which moves the call
 * onto the UI thread and either plots each reading or holds it while paused. The logging state is
 * stored in btnLog's Tag, which OnLogFlagChanging writes and LogFlagGetFunction reads, while
 * timer1 moves the progress bar forward and stops logging once the bar passes its maximum.
 */
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Core;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.IOComm;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.Properties;

namespace BrareLia
{
    public partial class UcMeterPPI :MultiUcMeterBase, IWithChannelPanel
    {
        /// <summary>
        /// Selector for which channels to plot. It is created in InitializeSelectChannel and added
        /// to ChartViewPanel in OnLoad and again after every selection change. A Width of 300 shows
        /// it and a Width of 0 hides it.
        /// </summary>
        public SelectChannelUserControl selectChannelUserControl;
        /// <summary>
        /// One entry per device channel, holding Checked, kind (P/H/T), colour and display text.
        /// Only the checked entries get lines in InitializeCurve and values in AddChartValue.
        /// </summary>
        public List<SelectChannelType> selectChannelTypes;
        /// <summary>
        /// InitializeComponent must run first, because InitializeUI writes to the labels, tooltips
        /// and buttons it creates.
        /// </summary>
        public UcMeterPPI(Gauge gauge)
        {
            this.InitializeComponent();
            this.InitializeUI(gauge);
        }

        /// <summary>
        /// Toggles logging. When logging is about to start and the picker wants a record name, the
        /// user must give a non-empty name; cancelling or leaving it blank returns without changing
        /// the logging state.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            if (!this.LogFlag && this.DataPickerInstance.IsRecordName)
            {
                frmRecordNameEditor recordNameEditor = new frmRecordNameEditor(base.MeterInfo.GaugeType, true);
                recordNameEditor.ShowDialog();
                if (recordNameEditor.DialogResult != DialogResult.OK || string.IsNullOrEmpty(recordNameEditor.RecordName))
                {
                    return;
                }
                this.DataPickerInstance.RecordName = recordNameEditor.RecordName;
                // Hides the channel selector before the recording starts.
                this.selectChannelUserControl.Width = 0;
            }
            this.Log(!this.LogFlag);
        }

        /// <summary>
        /// Settings can't be opened while logging; the same wait prompt used by export and clear is
        /// shown instead.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            if (this.LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                frmCollectSetting collectSetting = new frmCollectSetting(base.MeterInfo);
                collectSetting.SelectedTabPage = 0;
                if (collectSetting.ShowDialog() == DialogResult.OK)
                {
                    // On OK the scaled marker is refreshed from the gauge. The curves are then
                    // restarted if the intervals changed while logging; otherwise the chart style
                    // is reapplied with reset.
                    this.ShowScaledMarker(base.MeterInfo);
                    if (collectSetting.ModifiedIntervals && this.LogFlag)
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
        /// Opens the data manager for this gauge's serial number, but only while not logging.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            if (this.LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                frmDataManager export = new frmDataManager(base.MeterInfo.SN);
                export.ShowDialog();
            }
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// selectChannelUserControl already exists here, because the constructor built it through
        /// InitializeUI.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.ChartViewPanel.Controls.Add(this.selectChannelUserControl);
        }
        /// <summary>
        /// Restarts the curves through ReCollect only when the gauge is online and not logging;
        /// when offline nothing happens.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            if (this.LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (base.MeterInfo.Status == MeterStatus.Online)
            {
                this.ReCollect();
            }
        }

        /// <summary>
        /// timer1 ticks every 1000 ms, so Interval / 1000 adds 1 to the bar on each tick and the
        /// bar value counts elapsed seconds. Ticks do nothing unless logging is on with a set test
        /// time. When the next value passes Maximum, logging is stopped.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (this.LogFlag && this.DataPickerInstance != null && this.DataPickerInstance.CollectSetting != null && !this.DataPickerInstance.CollectSetting.NoSetTestTime)
            {
                int nextValue = this.progressBarEx1.Value + this.timer1.Interval / 1000;
                if (nextValue >= this.progressBarEx1.Minimum && nextValue <= this.progressBarEx1.Maximum)
                {
                    this.progressBarEx1.Value = nextValue;
                    int val = nextValue;
                    // Splits the elapsed seconds into hours, minutes and seconds. Example: 3725
                    // gives hour 1, minute 2, second 5, shown as 00:01:02:05.
                    int hour = val / 3600;
                    int minute = (val - hour * 3600) / 60;
                    int second = val - hour * 3600 - minute * 60;
                    // The first tooltip line shows the configured duration as days:hours:minutes
                    // with the seconds fixed at 00. The second line shows the elapsed time with
                    // the days fixed at 00.
                    string toolTip = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], this.DataPickerInstance.CollectSetting.TotalDays, this.DataPickerInstance.CollectSetting.TotalHours, this.DataPickerInstance.CollectSetting.TotalMinutes));
                    toolTip += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hour, minute, second);
                    this.toolTip.SetToolTip(this.progressBarEx1, toolTip);
                }
                else if (nextValue > this.progressBarEx1.Maximum)
                {
                    this.Log(false);
                }
            }
        }

        /// <summary>
        /// Records where the press started. InitializeUI hooks this handler to every child control,
        /// so a press anywhere on the control can begin a drag.
        /// </summary>
        private void UcMeter_MouseDown(object sender, MouseEventArgs e)
        {
            this.moveStartX = e.X;
            this.moveStartY = e.Y;
            this.IsDragging = false;
        }

        private void UcMeter_MouseUp(object sender, MouseEventArgs e)
        {
            this.IsDragging = false;
        }

        /// <summary>
        /// A drag starts only with the left button down and radius above 0, and only once the
        /// squared distance moved is greater than radius itself. Example: radius 25 and a move of
        /// (3,4) gives 25, so no drag; (4,4) gives 32, so the drag starts. IsDragging then blocks
        /// further drags until the next MouseDown or MouseUp.
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.IsDragging)
            {
                return;
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Left && this.radius > 0)
            {
                int xRange = this.moveStartX - e.X;
                int yRange = this.moveStartY - e.Y;
                if (xRange * xRange + yRange * yRange > this.radius)
                {
                    DragDropEffects res = DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                    this.IsDragging = true;
                }
            }

        }

        private void UcMeter_Load(object sender, EventArgs e)
        {
            IsLoad = true;
        }
        private void UcMeter_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
        }
        /// <summary>
        /// Starting collection is handed entirely to the data picker.
        /// </summary>
        public override void Start()
        {
            this.DataPickerInstance.Start();
        }
        public override void SelectedSetFunction()
        {
            this.ChangeButtonState();
        }
        /// <summary>
        /// While online, Log stays enabled and the other four buttons are enabled only when not
        /// logging. While offline, all five are disabled; btnUpload is never changed here.
        /// </summary>
        public void ChangeButtonState()
        {
            if (base.MeterInfo.Status == MeterStatus.Online)
            {
                this.btnLog.Enabled = true;
                this.btnSet.Enabled = !this.LogFlag;
                this.btnClear.Enabled = !this.LogFlag;
                this.btnExport.Enabled = !this.LogFlag;
                this.btnHelper.Enabled = !this.LogFlag;
            }
            else
            {
                this.btnLog.Enabled = false;
                this.btnSet.Enabled = false;
                this.btnClear.Enabled = false;
                this.btnExport.Enabled = false;
                this.btnHelper.Enabled = false;
            }
        }
        /// <summary>
        /// Moves the call onto the UI thread when needed. Logging may start only while online, but
        /// may stop at any time. Waitting is true for the whole call, so UpdateUI drops any reading
        /// that arrives meanwhile, and the finally block always clears it, even after an exception,
        /// which is logged and not rethrown.
        /// </summary>
        public override void Log(bool startup)
        {
            LogWrapper.Info(string.Concat("Recording ", (startup ? "Enable" : "Stop"), "......"));
            if (this.InvokeRequired)
            {
                base.Invoke(new SetLogValueDelegate(this.Log), new object[] { startup });
            }
            else if (base.MeterInfo.Status == MeterStatus.Online || !startup)
            {
                try
                {
                    this.Waitting = true;
                    if (startup)
                    {
                        // The chained assignment gives all three charts the same origin time;
                        // AddChartValue measures every point from ChartPressure.OriTime.
                        this.ChartElectricity.OriTime = (this.ChartTemperature.OriTime = (this.ChartPressure.OriTime = DateTime.Now));
                        this.progressBarEx1.Minimum = 0;
                        // Integer division happens before the multiply: TotalSeconds 90 gives 90 /
                        // 60 = 1, then 1 * 100 = 100; TotalSeconds 59 gives 0.
                        this.progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        this.progressBarEx1.Value = 0;
                        this.ClearCurve();
                        this.InitializeCurve();
                        this.InitCurveScale();
                        this.DataPickerInstance.SetInitPickPara();
                        this.MeterInfo.Sum = double.NaN;
                    }
                    // The picker's Log is called only when logging starts; stopping just clears
                    // the flag.
                    this.LogFlag = startup;
                    if (this.LogFlag)
                    {
                        this.DataPickerInstance.Log();
                    }
                }
                catch (System.Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    this.Waitting = false;
                }
            }
        }

        /// <summary>
        /// Updates the controls for a new logging state, on the UI thread. btnLog's Tag is written
        /// here and read back by LogFlagGetFunction. The progress bar is visible only while logging
        /// with a set test time.
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new SetLogValueDelegate(this.OnLogFlagChanging), new object[] { logflag });
            }
            else
            {
                this.btnLog.Tag = (logflag ? "1" : "0");
                if (this.DataPickerInstance != null && this.DataPickerInstance.CollectSetting != null && !this.DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    this.progressBarEx1.Visible = logflag;
                }
                else
                {
                    this.progressBarEx1.Visible = false;
                }
                if (logflag)
                {
                    // Starting resets the bar to cover 0 to TotalSeconds and starts timer1;
                    // stopping only stops the timer and leaves the bar's value as it is. With
                    // logflag true, CollectSetting must be set, since TotalSeconds is read here
                    // without a check.
                    this.btnLog.Image = Resources.ballred;
                    this.progressBarEx1.Minimum = 0;
                    this.progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds;
                    this.progressBarEx1.Value = 0;
                    this.timer1.Start();
                }
                else
                {
                    this.btnLog.Image = Resources.ballgreen;
                    this.timer1.Stop();
                }
            }
        }
        /// <summary>
        /// True only when the Tag's text is "1"; the designer sets the Tag to "0" at first.
        /// </summary>
        public override bool LogFlagGetFunction()
        {
            return this.btnLog.Tag.ToString().Equals("1");
        }

        /// <summary>
        /// Makes this control the main form's selected meter, moves focus to the info panel,
        /// reapplies the chart style with reset, marks it selected and then raises the selection
        /// callback.
        /// </summary>
        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new NoParameterDelegate(this.SelectMe));
            }
            else
            {
                this.MainForm.SelectedUcMeter = this;
                this.panelInfo.Focus();
                this.panelInfo.Select();
                this.ActiveControl = this.panelInfo;
                this.ApplyChartStyle(true);
                this._Selected = true;
                this.SelectedItemChangedFun();
            }
        }
        /// <summary>
        /// Restarts the curves from now. It discards any readings held while paused, sets the bar
        /// to 0 over 0 to TotalSeconds, rebuilds the lines, and resets Sum and the pressure unit
        /// table. The picker is restarted only if logging is on. IsRecollect is set here and is not
        /// cleared in this method.
        /// </summary>
        public override void ReCollect()
        {
            LogWrapper.Info("ReCollect Data......");
            if (this.InvokeRequired)
            {
                base.Invoke(new NoParameterDelegate(this.ReCollect));
            }
            else
            {
                try
                {
                    this.Waitting = true;
                    this.IsRecollect = true;
                    if (this.PauseCollection != null && this.PauseCollection.Count > 0)
                    {
                        this.PauseCollection.Clear();
                    }
                    bool ischeck = false;
                    if (ischeck == false)
                    {
                        this.ChartElectricity.OriTime = (this.ChartTemperature.OriTime = (this.ChartPressure.OriTime = DateTime.Now));
                        this.progressBarEx1.Minimum = 0;
                        this.progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds;
                        this.progressBarEx1.Value = 0;
                        this.ClearCurve();
                        this.InitializeCurve();
                        this.InitCurveScale();
                        this.MeterInfo.Sum = double.NaN;
                        this.MeterInfo.InitPressureUnitDict();

                        if (this.LogFlag)
                        {
                            this.DataPickerInstance.SetInitPickPara();
                            this.DataPickerInstance.Log();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    this.Waitting = false;
                }
            }
        }
        /// <summary>
        /// Readings are dropped, not queued, while Waitting is set; this check runs before the call
        /// is moved to the UI thread. They are also dropped while the main form pauses UI updates.
        /// While IsPause is set, readings are stored in PauseCollection; the first call after the
        /// pause replays the stored readings in order and then empties the collection.
        /// </summary>
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            if (this.Waitting)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                base.Invoke(new UpdateUIDelegate(this.UpdateUI), new object[] { showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge });
            }
            else
            {
                if (!this.MainForm.PauseUpdateUI)
                {
                    this.ShowScaledMarker(pGauge);
                    this.ChangeButtonState();
                    if (this.IsPause)
                    {
                        this.PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                    }
                    else
                    {
                        if (this.PauseCollection != null && this.PauseCollection.Count > 0)
                        {
                            foreach (Tuple<int, double, Gauge> var in this.PauseCollection)
                            {
                                this.AddChartValue(var.Item1, var.Item2, var.Item3);
                            }
                            this.PauseCollection.Clear();
                        }
                        else
                        {
                            this.AddChartValue(count, timeValue, pGauge);
                        }
                    }
                    // Handles pending window messages after each reading so the UI stays
                    // responsive during a steady stream of updates.
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Acts only while logging and when reset is requested. The bar's Value is clamped to the
        /// new maximum before Maximum is lowered, so Value never exceeds Maximum. Example: Value
        /// 500 and TotalSeconds 300 give Value 300, then Maximum 300.
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new ApplyChartStyleDelegate(this.ApplyChartStyle), new object[] { reset });
                return;
            }
            if (this.LogFlag && reset)
            {
                this.progressBarEx1.Visible = !(this.DataPickerInstance.CollectSetting.NoSetTestTime);
                int maxValue = this.DataPickerInstance.CollectSetting.TotalSeconds;
                if (this.progressBarEx1.Value > maxValue)
                {
                    this.progressBarEx1.Value = maxValue;
                }
                this.progressBarEx1.Maximum = maxValue;
            }
        }

        /// <summary>
        /// Logs the serial number and repaints labRange on the UI thread.
        /// </summary>
        public override void SetNoValueShow()
        {
            LogWrapper.Info(this.MeterInfo.SN + "_SetNoValueShow");
            this.Invoke(new MethodInvoker(() =>
            {
                this.labRange.Refresh();
            }));
        }

        /// <summary>
        /// The order matters here. MeterInfo must be set and linked to this control before
        /// PPIDataPicker is built from it. The gauge's machine instance must be a PPIMachine,
        /// because the device version is read through that cast. InitializeSelectChannel must run
        /// before InitializeCurve, which plots selectChannelTypes.
        /// </summary>
        private void InitializeUI(Gauge gauge)
        {
            this.Height = 115;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            DeviceProfile pProfile = new DeviceProfile(gauge);
            gauge.DeviceProfile = pProfile;
            base.MeterInfo = gauge;
            base.MeterInfo.SetMeterControl(this);
            this.DataPickerInstance = new PPIDataPicker(this);
            BLETag.Visible = gauge.MachineInstance.IsBLEConnect;
            string deviceVersion = (gauge.MachineInstance as PPIMachine).GetDeviceVersion();
            this.labModel.Text = LangService.Resources["Device_Type"] + ": " + gauge.GaugeType;
            this.labSN.Text = LangService.Resources["Device_SN"] + ": " + gauge.SN;
            // labRange shows the port name and labState shows the device version read above.
            this.labRange.Text = LangService.Resources["Device_Address"] + ": " + gauge.PortName;
            this.labState.Text = LangService.Resources["Device_Version"] + ": " + deviceVersion;

            toolTip.SetToolTip(this.btnLog, LangService.Resources["Log"]);
            toolTip.SetToolTip(this.btnSet, LangService.Resources["Set"]);
            toolTip.SetToolTip(this.btnExport, LangService.Resources["Export"]);
            toolTip.SetToolTip(this.btnUpload, LangService.Resources["Upload"]);
            toolTip.SetToolTip(this.btnClear, LangService.Resources["Clear"]);
            toolTip.SetToolTip(this.btnHelper, LangService.Resources["ChannelName"]);

            this.InitializeSelectChannel();

            List<LogIIChannelType> logIIChannelTypes = this.selectChannelTypes.Where(x => x.Checked).Select(x => x.ChannelType).ToList();
            this.InitializeCurve();
            LogWrapper.Info("GetAllControls start...");
            // Hooks the drag handlers to every nested control so the whole surface takes part in
            // dragging.
            List<Control> ctrls = this.GetAllControls(this);
            for (int i = 0; i < ctrls.Count; i++)
            {
                ctrls[i].MouseDown += UcMeter_MouseDown;
                ctrls[i].MouseMove += UcMeter_MouseMove;
                ctrls[i].MouseDown += UcMeter_MouseDown;
            }
            this.ChnnelConfigure();
        }
        private void SetConSTChartTimeScale(bool refresh)
        {
            double dScaleSize = 1;
            if (this.DataPickerInstance.CollectSetting == null)
            {
                dScaleSize = (double)BrareLia.MainForm.CollectSetting.TotalIntervalSeconds / 60.0;
            }
            else
            {
                dScaleSize = (double)this.DataPickerInstance.CollectSetting.TotalIntervalSeconds / 60.0;
            }

            if (dScaleSize < 0.02)
            {
                dScaleSize = 0.02;
            }
            dScaleSize = Math.Round(dScaleSize, 2);
        }

        #region 通道选择框
        /// <summary>
        /// Reads the channels from the device, then builds the selector docked on the right at
        /// width 300. Each selection change is routed to SelectedItemDeletedFun.
        /// </summary>
        public void InitializeSelectChannel()
        {
            this.selectChannelTypes = GetAllChannel();
            this.selectChannelUserControl = new SelectChannelUserControl(this.selectChannelTypes);
            // Combining the delegates keeps any handler already attached to SelectChannelChange.
            this.selectChannelUserControl.SelectChannelChange = this.selectChannelUserControl.SelectChannelChange
                + new Action<List<SelectChannelType>>(this.SelectedItemDeletedFun);
            this.selectChannelUserControl.AutoScroll = true;
            this.selectChannelUserControl.AutoScroll = true;
            this.selectChannelUserControl.Width = 300;
            selectChannelUserControl.Dock = DockStyle.Right;
        }
        /// <summary>
        /// Width 300 becomes 0; any other width becomes 300.
        /// </summary>
        public void ChangeChannelWidth()
        {
            try
            {
                if (selectChannelUserControl.Width == 300)
                {
                    selectChannelUserControl.Width = 0;
                }
                else
                {
                    selectChannelUserControl.Width = 300;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Adopts the new channel list and rebuilds the curves. Clearing ChartViewPanel's controls
        /// also removes the selector, so it is added back afterwards, hidden at width 0.
        /// </summary>
        public void SelectedItemDeletedFun(List<SelectChannelType> logIIChannelTypes)
        {
            this.selectChannelTypes = logIIChannelTypes;
            this.ClearCurve();
            this.ChartViewPanel.Controls.Clear();
            this.InitializeCurve();
            var ctrl = this.ChartViewPanel;
            this.SelectedItemChangedFun();
            this.selectChannelUserControl.Width = 0;
            this.ChartViewPanel.Controls.Add(this.selectChannelUserControl);
        }
        #endregion

        #region 曲线区相关
        /// <summary>
        /// For each checked channel, creates one observable data source keyed by ChannelType and
        /// adds a line named after the channel's Text to the chart of its kind, then sets each
        /// chart into its host. A key already in DicChartPoints makes Add throw; the exception is
        /// logged and the remaining lines are skipped, so ClearCurve must run before any rebuild.
        /// </summary>
        public void InitializeCurve()
        {
            try
            {
                LogWrapper.Info("this.ChartPressure....");
                var pressureTypes = this.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var type in pressureTypes)
                {
                    this.DicChartPoints.Add(type.ChannelType, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartPressure.AddLineGraph(this.DicChartPoints[type.ChannelType], type.LineColor, 2, type.Text);
                }
                this.PressureHost.Child = this.ChartPressure;

                LogWrapper.Info("this.Humidity....");
                var humiditys = this.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.H);
                foreach (var type in humiditys)
                {
                    this.DicChartPoints.Add(type.ChannelType, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartElectricity.AddLineGraph(this.DicChartPoints[type.ChannelType], type.LineColor, 2, type.Text);
                }
                this.ElectricityHost.Child = this.ChartElectricity;

                LogWrapper.Info("this.ChartTemperature....");
                var temperatures = this.selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var type in temperatures)
                {
                    this.DicChartPoints.Add(type.ChannelType, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartTemperature.AddLineGraph(this.DicChartPoints[type.ChannelType], type.LineColor, 2, type.Text);
                }
                this.TemperatureHost.Child = this.ChartTemperature;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Plots one reading. Every channel gets the same timestamp, and channels that the gauge
        /// didn't report in the matching dictionary are skipped. A line is found by matching its
        /// Name with the channel's Text.
        /// </summary>
        public void AddChartValue(int count, double timeValue, Gauge pGauge)
        {
            DateTime dt = System.DateTime.Now;
            LogWrapper.Debug("AddChartValue....");
            var queryChannel = this.selectChannelTypes.Where(x => x.Checked);
            foreach (var type in queryChannel)
            {
                TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> line = null;

                string unit = string.Empty;
                double value = double.NaN;
                if (type.Pthe == PTEH.P)
                {
                    if (!pGauge.Pressures.ContainsKey(type.ChannelType))
                    {
                        continue;
                    }
                    line = this.ChartPressure.Lines.FirstOrDefault(x => x.Name == type.Text);
                    unit = pGauge.Pressures[type.ChannelType].Unit.Display;
                    value = pGauge.Pressures[type.ChannelType].Value;

                }
                else if (type.Pthe == PTEH.H)
                {
                    if (!pGauge.Humiditys.ContainsKey(type.ChannelType))
                    {
                        continue;
                    }
                    line = this.ChartElectricity.Lines.FirstOrDefault(x => x.Name == type.Text);
                    unit = pGauge.Humiditys[type.ChannelType].Unit.Display;
                    value = pGauge.Humiditys[type.ChannelType].Value;
                }
                else if (type.Pthe == PTEH.T)
                {
                    if (!pGauge.Temperatures.ContainsKey(type.ChannelType))
                    {
                        continue;
                    }
                    line = this.ChartTemperature.Lines.FirstOrDefault(x => x.Name == type.Text);
                    unit = pGauge.Temperatures[type.ChannelType].Unit.Display;
                    value = pGauge.Temperatures[type.ChannelType].Value;
                }
                // LastPointText has the form "value unit". When its unit differs from the current
                // one, the line's points are cleared so that two units never share a curve.
                // Example: "101.3 kPa" followed by a psi reading clears the line.
                if (line != null && !string.IsNullOrEmpty(line.LastPointText))
                {
                    if (line.LastPointText.Split(' ')[1] != unit)
                    {
                        line.DataSource.Collection.Clear();
                    }
                }
                TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
                point.TimeAt = dt;
                // Time offsets for every kind of channel are measured from ChartPressure.OriTime;
                // Log and ReCollect set all three origins to the same instant.
                point.TimeLong = dt - this.ChartPressure.OriTime;
                point.YValue = value;
                // NaN and infinite values are not plotted, but they still become the line's
                // LastPointText.
                if(!double.IsInfinity(value) && !double.IsNaN(value))
                    this.DicChartPoints[type.ChannelType].Collection.Add(point);
                if (line != null)
                    line.LastPointText = value.ToString() + " " + unit;
            }
        }

        /// <summary>
        /// Builds the channel list from the device's current readings, with all channels checked.
        /// Colours come from an eight-entry palette by position, so a ninth channel would index
        /// past the palette and throw.
        /// </summary>
        public List<SelectChannelType> GetAllChannel()
        {
            List<SelectChannelType> selectChannelTypes = new List<SelectChannelType>();
            Dictionary<LogIIChannelType, ValueAndUnit> query = (base.MeterInfo.MachineInstance as PPIMachine).ReadChannelValue();
            List<Color> colors = new List<Color> { Color.Red, Color.Orange, Color.Green, Color.HotPink ,Color.Blue
                ,Color.Aqua ,Color.Salmon ,Color.Orchid};
            foreach (var item in query)
            {
                var selectChannelType = new SelectChannelType();
                selectChannelType.ChannelType = item.Key;
                selectChannelType.Checked = true;
                selectChannelType.LineColor = System.Windows.Media.Color.FromArgb(colors[selectChannelTypes.Count].A, colors[selectChannelTypes.Count].R, colors[selectChannelTypes.Count].G, colors[selectChannelTypes.Count].B);

                // The unit checks run in turn, so a later match overrides an earlier one: humidity
                // wins over temperature, which wins over pressure. A unit matching none of them
                // leaves Pthe at its default.
                if (Selbera.Domain.Mechanics.PressureUnit.IsUnit(item.Value.Unit))
                {
                    selectChannelType.Pthe = BrareLia.BizLogic.PTEH.P;
                }
                if (TemperatureUnit.IsUnit(item.Value.Unit))
                {
                    selectChannelType.Pthe = BrareLia.BizLogic.PTEH.T;
                }
                if (HumidityUnit.IsUnit(item.Value.Unit))
                {
                    selectChannelType.Pthe = BrareLia.BizLogic.PTEH.H;
                }
                // The display text drops "PPI" from the channel name. The same text is the line
                // Name that AddChartValue looks up.
                selectChannelType.Text = item.Key.ToString().Replace("PPI", "");
                selectChannelTypes.Add(selectChannelType);
            }
            return selectChannelTypes;
        }

        /// <summary>
        /// Resets the picker's start time and removes all data sources and lines, which leaves
        /// DicChartPoints empty before InitializeCurve adds keys again.
        /// </summary>
        public void ClearCurve()
        {
            this.DataPickerInstance.StartDateTime = System.DateTime.Now;
            this.DicChartPoints.Clear();
            this.ChartPressure.Lines.Clear();
            this.ChartElectricity.Lines.Clear();
            this.ChartTemperature.Lines.Clear();
        }

        /// <summary>
        /// Sets the time scale only when a meter is attached and its RealValue is a number.
        /// </summary>
        public void InitCurveScale()
        {
            if (base.MeterInfo == null || double.IsNaN(base.MeterInfo.RealValue))
            {
                return;
            }
            SetConSTChartTimeScale(true);
        }
        #endregion

        /// <summary>
        /// Shows or hides the channel selector.
        /// </summary>
        private void btnHelper_Click_1(object sender, EventArgs e)
        {
            ChangeChannelWidth();
        }
    }
}
