/*
 * Shows a virtual multi-channel meter card that records pressure, humidity and temperature
 * channels into three charts built from one list of selectable channels. The constructor saves the
 * gauges, serial and name, builds the designer controls, and then InitializeUI creates the Gauge,
 * the VirtualMultiDataPicker and the channel list. Recording runs through Log, OnLogFlagChanging
 * and ReCollect. Each resets the chart origin times, the progress bar and the curves, and sets
 * Waitting so UpdateUI drops samples during the reset. Samples come in through UpdateUI, which
 * moves to the UI thread and then either buffers them while paused or passes them to
 * AddChartValue. selectChannelTypes and DicChartPoints are shared by InitializeCurve,
 * AddChartValue and ClearCurve, so a curve must be cleared before it is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selbera.Comm.Core;
using BrareLia.Module;
using BrareLia.BizLogic;
using BrareLia.Forms;
using Selbera.DynamicDataDisplay.Controls;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.Model;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;
using System.Linq;
using System.Windows.Media;
using System.Drawing;

namespace BrareLia.Controls.VG.Multi
{
    public partial class VirtualMultiUcMeter : MultiUcMeterBase, IWithChannelPanel
    {
        /// <summary>
        /// Channel picker panel; OnLoad and SelectedItemDeletedFun put it inside ChartViewPanel,
        /// and its width (0 or 300) hides or shows it.
        /// </summary>
        public SelectChannelUserControl selectChannelUserControl;

        /// <summary>
        /// Channel list that drives the graphs: InitializeCurve and AddChartValue only use entries
        /// whose Checked is true, and Pthe picks the chart.
        /// </summary>
        public List<SelectChannelType> selectChannelTypes;

        string _sn;
        string _name;

        /// <summary>
        /// Gauges passed in by the caller; GetAllChannel makes one pressure channel per entry and
        /// uses its Key as the line name.
        /// </summary>
        public List<KeyValuePair<string, Gauge>> Gauges;
        public VirtualMultiUcMeter(List<KeyValuePair<string, Gauge>> gauges, MainForm mainForm, string sn, string name)
        {
            // The gauges, serial and name are saved before InitializeComponent and InitializeUI
            // run, because InitializeUI reads _sn, _name and Gauges.
            this.Dock = System.Windows.Forms.DockStyle.Top;
            this.Gauges = gauges;
            this.MainForm = mainForm;

            _sn = sn;
            _name = name;

            InitializeComponent();

            InitializeUI();

        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
            // Before a new recording starts, and only when record naming is on, a name must be
            // entered; cancelling or leaving it empty stops here and the logging state does not
            // change.
            if (!LogFlag && DataPickerInstance.IsRecordName)
            {
                var frmrename = new frmRecordNameEditor(this.MeterInfo.GaugeType, true);
                frmrename.ShowDialog();
                if (frmrename.DialogResult == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(frmrename.RecordName))
                {
                    DataPickerInstance.RecordName = frmrename.RecordName;
                    // Hides the channel picker by collapsing its width to zero.
                    selectChannelUserControl.Width = 0;
                }
                else
                {
                    return;
                }
            }

            // Toggles recording, so a second click stops a running log.
            Log(!base.LogFlag);
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
            // Settings cannot be changed while recording; the user is told and nothing opens.
            if (base.LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;

            }
            frmCollectSetting frmCollectSetting = new frmCollectSetting(base.MeterInfo);
            // Opens the collection settings dialog on its first tab.
            frmCollectSetting.SelectedTabPage = 0;
            if (frmCollectSetting.ShowDialog() == DialogResult.OK)
            {
                ShowScaledMarker(base.MeterInfo);
                if (frmCollectSetting.ModifiedIntervals && LogFlag)
                {
                    // A changed interval during a running log restarts collection so the old
                    // points are not mixed with the new ones.
                    ReCollect();
                }
                else
                {
                    ApplyChartStyle(true);
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
            // Export is refused while recording, the same way as settings and clear.
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;

            }
            frmDataManager frmDataManager = new frmDataManager(MeterInfo.SN);
            frmDataManager.ShowDialog();
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The picker is added only after base.OnLoad, so ChartViewPanel is already set up by
            // the base class.
            this.ChartViewPanel.Controls.Add(selectChannelUserControl);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;

            }
            // Clearing does nothing while the meter is not online; otherwise ReCollect empties the
            // curves and resets the progress bar.
            if (MeterInfo.Status != MeterStatus.Online)
            {
                return;
            }
            ReCollect();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The bar only advances while logging with a test duration set; with NoSetTestTime the
            // timer ticks do nothing.
            if (!LogFlag || DataPickerInstance == null || DataPickerInstance.CollectSetting == null || DataPickerInstance.CollectSetting.NoSetTestTime) return;

            // With the designer's 1000 ms interval each tick adds 1, so the value counts elapsed
            // seconds against the Maximum set from TotalSeconds.
            int value = progressBarEx1.Value + timer1.Interval / 1000;
            if (value < progressBarEx1.Minimum || value > progressBarEx1.Maximum)
            {
                // Going past the Maximum ends the recording through Log(false); a value below the
                // Minimum is ignored.
                if (value > progressBarEx1.Maximum)
                {
                    Log(false);
                }
            }
            else
            {
                progressBarEx1.Value = value;
                // The first tooltip line shows the configured total duration as days:hours:minutes
                // with seconds fixed at 00.
                string displayString = String.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"],
                   DataPickerInstance.CollectSetting.TotalDays, DataPickerInstance.CollectSetting.TotalHours, DataPickerInstance.CollectSetting.TotalMinutes);

                // Splits the elapsed seconds into h:m:s; for example 3725 gives h3 = 1, min3 =
                // (3725 − 3600) / 60 = 2 and ss3 = 3725 − 3600 − 120 = 5, shown as 00:01:02:05.
                int t3 = value;
                var h3 = t3 / 3600;
                var min3 = (t3 - h3 * 3600) / 60;
                var ss3 = t3 - h3 * 3600 - min3 * 60;
                displayString += String.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], h3, min3, ss3);
                toolTip.SetToolTip(progressBarEx1, displayString);
            }
        }

        #region //Select

        private void UcMeter_MouseDown(object sender, MouseEventArgs e)
        {
            // Saves the press point that MouseMove measures the drag distance from, and re-arms
            // dragging.
            moveStartX = e.X;
            moveStartY = e.Y;
            IsDragging = false;
        }

        private void UcMeter_MouseUp(object sender, MouseEventArgs e)
        {
            IsDragging = false;
        }

        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsDragging)
            {
                // Once a drag has started, further moves are ignored until the next MouseDown or
                // MouseUp clears IsDragging.
                return;
            }
            else
            {
                if (e.Button == MouseButtons.Left && radius > 0)
                {
                    int a = moveStartX - e.X;
                    int b = moveStartY - e.Y;
                    // The squared pixel distance is compared with radius as it stands; for example
                    // a move of 3 and 4 pixels gives 25, which starts a drag when radius is below
                    // 25.
                    if ((a * a + b * b) > radius)
                    {
                        // DoDragDrop returns only when the drag ends, so IsDragging is set after
                        // the drop has finished.
                        DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                        IsDragging = true;
                    }
                    else
                    { }
                }
                else
                {
                }
            }
        }

        private void UcMeter_Load(object sender, EventArgs e)
        {
            IsLoad = true;
        }

        private void UcMeter_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
        }
        public override void Start()
        {
            this.DataPickerInstance.Start();
        }
        #endregion
        public override void SelectedSetFunction()
        {
            ChangeButtonState();
        }
        public void ChangeButtonState()
        {
            // Recording can be started or stopped whenever the meter is online; settings, clear,
            // export and channel buttons also need recording to be off.
            bool isOnline = MeterInfo.Status == MeterStatus.Online;
            btnLog.Enabled = isOnline;
            btnSet.Enabled = isOnline && !LogFlag;
            btnClear.Enabled = isOnline && !LogFlag;
            btnExport.Enabled = isOnline && !LogFlag;
            btnHelper.Enabled = isOnline && !LogFlag;
        }
        public override void Log(bool startup)
        {
            LogWrapper.Info(string.Format("Recording {0}......", startup ? "Enable" : "Stop"));

            // Called from the picker's thread as well, so the work is moved onto the UI thread and
            // this call ends after the Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(this.Log), new object[] { startup });
            }
            else
            {
                bool isOnline = MeterInfo.Status == MeterStatus.Online;
                // An offline meter cannot start recording, but stopping is still allowed.
                if (!isOnline & startup)
                {
                    return;
                }
                try
                {
                    // Waitting makes UpdateUI drop incoming samples while the curves are rebuilt;
                    // finally clears it even when the reset throws.
                    Waitting = true;

                    if (startup)
                    {
                        // All three charts get the same start time; AddChartValue measures every
                        // point's TimeLong from ChartPressure.OriTime.
                        this.ChartElectricity.OriTime = this.ChartTemperature.OriTime = this.ChartPressure.OriTime = DateTime.Now;
                        progressBarEx1.Minimum = 0;
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;
                        // ClearCurve must run before InitializeCurve because InitializeCurve adds
                        // one key per channel to DicChartPoints, and adding a key that is already
                        // there fails.
                        ClearCurve();
                        InitializeCurve();
                        InitCurveScale();
                        { 
                            DataPickerInstance.SetInitPickPara();
                        }
                        MeterInfo.Sum = double.NaN;
                    }

                    // Setting LogFlag before calling the picker's Log means the picker only starts
                    // once the flag is on; a stop only changes the flag.
                    this.LogFlag = startup;
                    if (LogFlag)
                    {
                        this.DataPickerInstance.Log();
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }finally
                {
                    Waitting = false;
                }
            }
        }

        public override void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), new object[] { logflag });
            }
            else
            {
                // The button's Tag holds the logging state: LogFlagGetFunction reads it back, and
                // the designer starts it at "0".
                this.btnLog.Tag = logflag ? "1" : "0";
                if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    // The progress bar only appears when a test duration is set; otherwise it
                    // stays hidden even while logging.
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
                    // The bar counts seconds up to TotalSeconds, which timer1_Tick checks to stop
                    // automatically.
                    progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0;
                    timer1.Start();
                }
                else
                {
                    btnLog.Image = Properties.Resources.ballgreen;
                    timer1.Stop();
                }
            }
        }
        public override bool LogFlagGetFunction()
        {
            // Reports logging as on only when the Tag is exactly "1".
            return btnLog.Tag.ToString().Equals("1");
        }

        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
            }
            else
            {
                // Registers this card as the main form's selected meter before focusing its header
                // panel and marking it selected.
                this.MainForm.SelectedUcMeter = this;
                panel1.Focus();
                panel1.Select();
                this.ActiveControl = panel1;
                ApplyChartStyle(true);

                _Selected = true;

                // Runs after _Selected is set, so handlers see this card as the selected one.
                SelectedItemChangedFun();
            }
        }

        public override void ReCollect()
        {
            LogWrapper.Info("ReCollect Data......");
            
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(ReCollect));
            }
            else
            {
                try
                {
                    Waitting = true;

                    // Buffered samples from a pause are dropped so they are not replayed on the
                    // fresh curves.
                    this.IsRecollect = true;
                    if (PauseCollection != null && PauseCollection.Count > 0)
                    {
                        PauseCollection.Clear();
                    }

                    // The loop runs exactly once; it repeats the reset steps from Log with the bar
                    // maximum in seconds.
                    for (int z = 0; z < 1; z++)
                    {
                        this.ChartElectricity.OriTime = this.ChartTemperature.OriTime = this.ChartPressure.OriTime = DateTime.Now;
                        progressBarEx1.Minimum = 0;
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                        progressBarEx1.Value = 0;
                        ClearCurve();
                        InitializeCurve();
                        InitCurveScale();

                        this.MeterInfo.Sum = double.NaN;
                        // Unit data is reset together with Sum, so the first new sample starts
                        // from a clean state.
                        this.MeterInfo.InitPressureUnitDict();

                        // The picker is only restarted while logging; outside a log the charts are
                        // just emptied.
                        if (LogFlag)
                        {
                            DataPickerInstance.SetInitPickPara();
                            DataPickerInstance.Log();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    Waitting = false;
                }
            }
        }

        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            // Samples that arrive during a Log or ReCollect reset are dropped.
            if (Waitting)
            { }
            else
            {


                if (this.InvokeRequired)
                {
                    this.Invoke(new UpdateUIDelegate(UpdateUI), new object[] { showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge });
                }
                else
                {
                    // While the main form pauses UI updates, samples are neither drawn nor
                    // buffered.
                    if (!this.MainForm.PauseUpdateUI)
                    {

                        ShowScaledMarker(pGauge);
                        ChangeButtonState();


                        // While paused, samples are kept in order in PauseCollection with their
                        // count, time and gauge.
                        if (IsPause)
                        {
                            PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                        }
                        else
                        {
                            if (PauseCollection != null && PauseCollection.Count > 0)
                            {
                                // After a pause, the buffered samples are drawn in arrival order
                                // and the buffer is emptied.
                                foreach (var item in PauseCollection)
                                {
                                    AddChartValue(item.Item1, item.Item2, item.Item3);
                                }
                                PauseCollection.Clear();
                            }
                            else
                            {
                                AddChartValue(count, timeValue, pGauge);
                            }

                        }
                        // Processes pending window messages so the charts repaint between samples.
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
        }

        public override void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), new object[] { reset });
            }
            else
            {
                // Only acts during a log when a reset is asked for; it refreshes the bar's
                // visibility and range from the current settings.
                if (LogFlag && reset)
                {
                    this.progressBarEx1.Visible = !DataPickerInstance.CollectSetting.NoSetTestTime;
                    var x = DataPickerInstance.CollectSetting.TotalSeconds;
                    // The value is clamped before the Maximum shrinks; for example a value of 500
                    // with TotalSeconds 300 becomes 300 and then the Maximum becomes 300.
                    if (progressBarEx1.Value > x)
                    {
                        progressBarEx1.Value = x;
                    }
                    progressBarEx1.Maximum = x;
                }
            }
        }
        public override void SetNoValueShow()
        {
            LogWrapper.Info(MeterInfo.SN + "_SetNoValueShow");
            // Invoke is used without an InvokeRequired check, so this always runs the refresh
            // through the control's message loop.
            this.Invoke(new MethodInvoker(() =>
            {
                this.labRange.Refresh();
            }));
        }

        private void InitializeUI()
        {
            // User painting with double buffering draws the card in one pass when it is resized.
            this.Height = 115;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            // The meter's Gauge is built here with its own DeviceProfile, the given serial and the
            // VirtualMulti type, and is then linked back to this control.
            Gauge meterInfo = new Gauge();
            DeviceProfile deviceProfileP2 = new BrareLia.BizLogic.DeviceProfile(meterInfo);
            meterInfo.DeviceProfile = deviceProfileP2;
            meterInfo.SN = this._sn;
            meterInfo.GaugeType = GaugeType.VirtualMulti.ToString();
            meterInfo.DeviceType = DeviceTypeEnum.VirtualMulti;
            this.MeterInfo = meterInfo;
            this.MeterInfo.SetMeterControl(this);

            // The picker is created after MeterInfo is set, since it is given this control.
            DataPickerInstance = new VirtualMultiDataPicker(this);

            // A virtual meter has no Bluetooth tag, range or state line, and upload is turned off.
            BLETag.Visible = false;

            labModel.Text = LangService.Resources["Name"] + ": " + _name;
            labSN.Text = LangService.Resources["Device_SN"] + ": " + _sn;
            labRange.Visible = false;
            labState.Visible = false;
            btnUpload.Enabled = false;
            toolTip.SetToolTip(btnLog, LangService.Resources["Log"]);
            toolTip.SetToolTip(btnSet, LangService.Resources["Set"]);
            toolTip.SetToolTip(btnExport, LangService.Resources["Export"]);
            toolTip.SetToolTip(btnUpload, LangService.Resources["Upload"]);
            toolTip.SetToolTip(btnClear, LangService.Resources["Clear"]);

            toolTip.SetToolTip(btnHelper, LangService.Resources["ChannelName"]);

            // The channel list must exist before InitializeCurve, which reads selectChannelTypes.
            InitializeSelectChannel();
            var enableTypes = selectChannelTypes.Where(x => x.Checked).Select(x => x.ChannelType).ToList();

            InitializeCurve();

            LogWrapper.Info("GetAllControls start...");
            // Hooks the card's mouse handlers on every child control so dragging works from
            // anywhere on the card, not only on the bare background.
            var controls = this.GetAllControls(this);
            for (int i = 0; i < controls.Count; i++)
            {
                controls[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
                controls[i].MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseMove);
                controls[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
            }
            this.ChnnelConfigure();
        }

        private void SetConSTChartTimeScale(bool refresh)
        {
            // Takes the interval from the picker's settings, or from the main form's settings when
            // the picker has none; for example 30 seconds × 0.0166… ≈ 0.5.
            double m = 1;
            if (DataPickerInstance.CollectSetting == null)
            {
                m = 0.01666666753590107 * (double)MainForm.CollectSetting.TotalIntervalSeconds;
            }
            else
            {
                m = 0.01666666753590107 * (double)DataPickerInstance.CollectSetting.TotalIntervalSeconds;
            }
            // Sets a floor of 0.02 and rounds to two decimals; a 1-second interval gives about
            // 0.0167, which is raised to 0.02.
            if (m < 0.02)
            {
                m = 0.02;
            }
            m = Math.Round(m, 2);
        }

        public void InitializeSelectChannel()
        {
            selectChannelTypes = GetAllChannel();
            selectChannelUserControl = new SelectChannelUserControl(selectChannelTypes);
            // Changing the selection in the picker rebuilds the curves through
            // SelectedItemDeletedFun.
            selectChannelUserControl.SelectChannelChange += SelectedItemDeletedFun;
            selectChannelUserControl.AutoScroll = true;
            selectChannelUserControl.AutoScroll = true;
            // Starts at 300 wide, the open width that ChangeChannelWidth checks for.
            selectChannelUserControl.Width = 300;
            selectChannelUserControl.Dock = DockStyle.Right;
        }
        public void ChangeChannelWidth()
        {
            try
            {
                // Toggles only between 300 and 0; any other width opens the panel at 300.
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
        public void SelectedItemDeletedFun(List<SelectChannelType> logIIChannelTypes)
        {
            selectChannelTypes = logIIChannelTypes;
            ClearCurve();
            // Clearing ChartViewPanel also removes the picker, so it is added back at the end
            // after the curves are rebuilt.
            this.ChartViewPanel.Controls.Clear();
            InitializeCurve();

            Panel p = ChartViewPanel;

            SelectedItemChangedFun();
            selectChannelUserControl.Width = 0;

            this.ChartViewPanel.Controls.Add(selectChannelUserControl);
        }
        public void InitializeCurve()
        {
            try
            {
                LogWrapper.Info("this.ChartPressure....");
                // Each checked pressure channel gets its own data source in DicChartPoints and a
                // 2-pixel line named by its Text, which AddChartValue uses to find the line.
                var pressureSelect = selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.P);
                foreach (var item in pressureSelect)
                {
                    DicChartPoints.Add(item.ChannelType, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartPressure.AddLineGraph(
                        DicChartPoints[item.ChannelType],
                        item.LineColor,
                        2,
                        item.Text);
                }
                // The chart is placed in its host even when no channel of that kind is checked.
                this.PressureHost.Child = this.ChartPressure;

                LogWrapper.Info("this.Humidity....");
                var humiditySelect = selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.H);
                foreach (var item in humiditySelect)
                {
                    DicChartPoints.Add(item.ChannelType, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartElectricity.AddLineGraph(
                        DicChartPoints[item.ChannelType],
                        item.LineColor,
                        2,
                        item.Text);
                }
                this.ElectricityHost.Child = this.ChartElectricity;

                LogWrapper.Info("this.ChartTemperature....");
                var temperatureSelect = selectChannelTypes.Where(x => x.Checked && x.Pthe == PTEH.T);
                foreach (var item in temperatureSelect)
                {
                    DicChartPoints.Add(item.ChannelType, new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartTemperature.AddLineGraph(
                        DicChartPoints[item.ChannelType],
                        item.LineColor,
                        2,
                        item.Text);
                }
                this.TemperatureHost.Child = this.ChartTemperature;
            }
            catch (Exception ex)
            {

                LogWrapper.Exception(ex);
            }
        }

        public void AddChartValue(int count, double timeValue, Gauge pGauge)
        {
            DateTime tempDateTime = DateTime.Now;
            LogWrapper.Debug("AddChartValue....");

            // For each checked channel, the chart is chosen by Pthe, and channels the gauge has no
            // reading for are skipped.
            var allItems = selectChannelTypes.Where(x => x.Checked);
            foreach (SelectChannelType item in allItems)
            {
                TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> timeAxis = null;
                string unitStr = string.Empty;
                double currentvlue = double.NaN;
                if (item.Pthe == PTEH.P)
                {
                    if (!pGauge.Pressures.ContainsKey(item.ChannelType)) continue;
                    timeAxis = this.ChartPressure.Lines.FirstOrDefault(x => x.Name == item.Text);
                    unitStr = pGauge.Pressures[item.ChannelType].Unit.Display;
                    currentvlue = pGauge.Pressures[item.ChannelType].Value;
                }
                else if (item.Pthe == PTEH.H)
                {
                    if (!pGauge.Humiditys.ContainsKey(item.ChannelType)) continue;
                    timeAxis = this.ChartElectricity.Lines.FirstOrDefault(x => x.Name == item.Text);
                    unitStr = pGauge.Humiditys[item.ChannelType].Unit.Display;
                    currentvlue = pGauge.Humiditys[item.ChannelType].Value;
                }
                else if (item.Pthe == PTEH.T)
                {
                    if (!pGauge.Temperatures.ContainsKey(item.ChannelType)) continue;
                    timeAxis = this.ChartTemperature.Lines.FirstOrDefault(x => x.Name == item.Text);
                    unitStr = pGauge.Temperatures[item.ChannelType].Unit.Display;
                    currentvlue = pGauge.Temperatures[item.ChannelType].Value;
                }

                // LastPointText holds "value unit", for example "12.5 kPa", so Split gives "kPa";
                // a different unit now clears that line so values in two units are not mixed.
                if (timeAxis != null && !string.IsNullOrEmpty(timeAxis.LastPointText))
                {
                    var channelUnitString = timeAxis.LastPointText.Split(separator: new char[] { ' ' })[1];
                    if (channelUnitString != unitStr)
                    {
                        timeAxis.DataSource.Collection.Clear();
                    }
                }

                TimeAxisLineChartPoint newDataSource = new TimeAxisLineChartPoint();
                newDataSource.TimeAt = tempDateTime;
                // Time on the axis is measured from the pressure chart's origin, which Log and
                // ReCollect set for all three charts.
                newDataSource.TimeLong = tempDateTime - ChartPressure.OriTime;
                newDataSource.YValue = currentvlue;

                // NaN or infinite readings are not plotted, but the line's last-value text below
                // is still updated with them.
                if (!double.IsNaN(currentvlue) && !double.IsInfinity(currentvlue))
                {
                    DicChartPoints[item.ChannelType].Collection.Add(newDataSource);
                }

                if (timeAxis != null)
                {
                    timeAxis.LastPointText = currentvlue + " " + unitStr;
                }
            }
        }
        public List<SelectChannelType> GetAllChannel()
        {
            List<SelectChannelType> ls = new List<SelectChannelType>();
            // Line colours are chosen by gauge position, so the first gauge is red, the second
            // orange, and so on.
            List<System.Drawing.Color> lsColor = new List<System.Drawing.Color>() { System.Drawing.Color.Red, System.Drawing.Color.Orange, System.Drawing.Color.Green,
            System.Drawing.Color.HotPink,
            System.Drawing.Color.Blue,
            System.Drawing.Color.Aqua,
            System.Drawing.Color.Salmon,
            System.Drawing.Color.Orchid,
            };
            for (int i = 0; i < Gauges.Count; i++)
            {
                LogIIChannelType physicalChannel;
                // A gauge gets a channel only when "VG" plus its 1-based position, such as VG1 for
                // index 0, parses as a LogIIChannelType member; other gauges are left out.
                if (Enum.TryParse($"VG{i+1}",out physicalChannel))
                {
                    SelectChannelType selectChannelType = new SelectChannelType();
                    selectChannelType.ChannelType = physicalChannel;
                    selectChannelType.Checked = true;
                    selectChannelType.LineColor = System.Windows.Media.Color.FromArgb(lsColor[i].A, lsColor[i].R, lsColor[i].G, lsColor[i].B);
                    selectChannelType.Pthe = PTEH.P;
                    selectChannelType.Text = Gauges[i].Key;
                    ls.Add(selectChannelType);
                }
            }
            return ls;
        }

        public void ClearCurve()
        {
            // Resets the picker's start time together with the curves, so new readings are counted
            // from this moment.
            DataPickerInstance.StartDateTime = DateTime.Now;
            DicChartPoints.Clear();

            this.ChartPressure.Lines.Clear();
            this.ChartElectricity.Lines.Clear();
            this.ChartTemperature.Lines.Clear();
        }

        public void InitCurveScale()
        {
            // The time scale is only computed once the meter has a real reading; with no meter or
            // a NaN value nothing happens.
            if (this.MeterInfo == null || double.IsNaN(this.MeterInfo.RealValue))
            {
            }
            else
                SetConSTChartTimeScale(true);
        }

        private void btnHelper_Click(object sender, EventArgs e)
        {
            ChangeChannelWidth();
        }

        private void eBtnDelete_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
            }
            else
            {
                // The picker is stopped before the parameterless SelectedItemDeletedFun runs, so
                // no samples reach the card while it is being deleted.
                DataPickerInstance.Stop();
                SelectedItemDeletedFun();
            }
        }
    }
}
