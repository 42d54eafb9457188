/*
 * A WinForms control for one DDT device: an info panel with status and version, action buttons, a
 * recording progress bar, and WPF charts for pressure, humidity, temperature and electrical
 * channels. InitializeUI builds the gauge profile and a DDTDataPicker, then the channel-selection
 * panel, whose checked entries feed ClearCurve and InitializeCurve to build one data source and
 * one line per channel. Samples arrive through UpdateUI, go to AddChartValue on the UI thread, and
 * are appended under one shared origin time. Log and ReCollect rebuild the curves while the
 * Waitting flag drops incoming samples. OnLogFlagChanging stores the recording state in
 * btnLog.Tag, where LogFlagGetFunction reads it back, and it also starts or stops the one-second
 * timer.
 */
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.Model;
using System.Windows.Forms.DataVisualization.Charting;
using System.Linq;

namespace BrareLia.Module
{
    public partial class UcMeterDDT : BrareLia.Module.MultiUcMeterBase,IWithChannelPanel
    {
        /// <summary>
        /// Right-docked channel picker created by InitializeSelectChannel and placed inside the
        /// chart panel by SelectedItemDeletedFun. Its width is the open or closed state: 300 is
        /// open, and any other value is closed.
        /// </summary>
        public SelectChannelUserControl selectChannelUserControl;
        /// <summary>
        /// The full channel list with each entry's Checked flag, colour and group. ClearCurve turns
        /// the checked entries into ChannelList, and the whole list is replaced each time the
        /// picker raises SelectChannelChange.
        /// </summary>
        public List<SelectChannelType> selectChannelTypes;
        #region hande event

        /// <summary>
        /// Toggles recording. As in the other button handlers, the meter is selected first so that
        /// the main form and chart style follow this device before anything else happens.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                this.SelectMe();
            }

            // When record naming is on, starting needs a non-empty name from the dialog, and
            // cancelling leaves recording off. Stopping never asks for a name.
            if (!LogFlag && DataPickerInstance.IsRecordName)
            {
                // The dialog is shown modally, so nothing below runs until the user closes it.
                BrareLia.Forms.frmRecordNameEditor recordFrm = new BrareLia.Forms.frmRecordNameEditor(this.MeterInfo.GaugeType, true);
                recordFrm.ShowDialog();

                if (recordFrm.DialogResult != System.Windows.Forms.DialogResult.OK || string.IsNullOrEmpty(recordFrm.RecordName))
                {
                    return;
                }

                DataPickerInstance.RecordName = recordFrm.RecordName;
                // A named start also closes the channel picker and releases btnHelper, keeping the
                // button state matched to the width rule that ChangeChannelWidth uses.
                selectChannelUserControl.Width = 0;
                btnHelper.Press = false;
            }

            // Log receives the opposite of the current state, so the same button both starts and
            // stops a recording. The naming check above applies only to a start.
            Log(!LogFlag);
        }

        /// <summary>
        /// Opens the collection settings on the first tab. It is refused during a recording with
        /// the same prompt the export and clear buttons use.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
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

            frmCollectSetting frmSetting = new frmCollectSetting(this.MeterInfo);
            frmSetting.SelectedTabPage = 0;
            // Markers and chart style are touched only on OK, so a cancelled dialog leaves the
            // display as it was.
            if (frmSetting.ShowDialog() == DialogResult.OK)
            {
                this.ShowScaledMarker(this.MeterInfo);
                // A change to the interval during a recording restarts collection. Any other
                // change only updates the progress bar.
                if (frmSetting.ModifiedIntervals && this.LogFlag)
                {
                    ReCollect();                    
                }
                else
                {
                    // ApplyChartStyle with reset set only acts while LogFlag is true. It then
                    // resizes the progress bar to the new TotalSeconds, and otherwise it does
                    // nothing.
                    ApplyChartStyle(true);
                }
            }
        }

        /// <summary>
        /// Clears the plotted curves by running ReCollect. This is blocked during a recording and
        /// ignored while the device is offline.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                this.SelectMe();
            }

            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Clearing is ignored while offline, because ReCollect would restart the picker on a
            // device that is not connected.
            if (MeterInfo.Status != MeterStatus.Online)
            {
                return;
            }
            // While idle, ReCollect resets the chart origin, the progress bar and the curves
            // without restarting the picker.
            ReCollect();

        }

        /// <summary>
        /// Returns the shared chart panel and fills it lazily with one host per chart that has
        /// lines. The picker added by SelectedItemDeletedFun also lives in this panel, so it counts
        /// towards the emptiness check.
        /// </summary>
        public override Panel ChartViewPanel
        {
            get
            {
                // The layout is built only while the panel is empty. SelectedItemDeletedFun clears
                // it and calls this getter again, so the charts are re-added after each channel
                // change.
                if (_ChartViewPanel.Controls.Count < 1)
                {
                    // The first chart with lines fills the panel, and each later one docks to the
                    // bottom at half height.
                    if (TemperatureHost.Child != null && ChartTemperature.Lines.Count > 0)
                    {
                        // WinForms lays out docked controls from the last one added back to the
                        // first, so the Bottom hosts added after this one claim their height first
                        // and this Fill host takes what remains. For example, with a HostHeight of
                        // 400 and a pressure line present, pressure gets 200 px at the bottom and
                        // temperature gets the rest.
                        _ChartViewPanel.Controls.Add(TemperatureHost);
                        TemperatureHost.Height = HostHeight;
                        TemperatureHost.Dock = DockStyle.Fill;
                    }

                    // This checks TemperatureHost.Child but adds HumidityHost.
                    if (TemperatureHost.Child != null && ChartHumidity.Lines.Count > 0)
                    {
                        // Humidity fills the panel on its own only when there are no temperature
                        // lines. Otherwise it takes half of HostHeight at the bottom.
                        _ChartViewPanel.Controls.Add(HumidityHost);
                        if (ChartTemperature.Lines.Count > 0)
                        {
                            HumidityHost.Height = HostHeight / 2;
                            HumidityHost.Dock = DockStyle.Bottom;
                        }
                        else
                        {
                            HumidityHost.Height = HostHeight;
                            HumidityHost.Dock = DockStyle.Fill;
                        }                        
                    }

                    // Pressure falls back to Fill only when neither humidity nor temperature has
                    // lines. In every other case it is a half-height bottom strip stacked below
                    // the earlier hosts.
                    if (PressureHost.Child != null && ChartPressure.Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(PressureHost);
                        if (ChartHumidity.Lines.Count > 0 || ChartTemperature.Lines.Count > 0)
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

                    if (ElectricityHost.Child != null && ChartElectricity.Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(ElectricityHost);
                        if (ChartHumidity.Lines.Count > 0 || ChartTemperature.Lines.Count > 0 ||
                            ChartPressure.Lines.Count > 0)
                        {
                            ElectricityHost.Height = HostHeight / 2;
                            // Any exception from setting Dock is swallowed. The host keeps its new
                            // height and its previous dock style.
                            try
                            {
                                ElectricityHost.Dock = DockStyle.Bottom;
                            }
                            catch { }
                        }
                        else
                        {
                            ElectricityHost.Height = HostHeight;
                            try
                            {
                                ElectricityHost.Dock = DockStyle.Fill;
                            }
                            catch { }
                        }
                    }				
                }

                // The same Panel instance is returned on every call. When no chart has lines,
                // nothing is added and the panel keeps whatever it already holds.
                return _ChartViewPanel;
            }
        }

        /// <summary>
        /// Opens the data manager for this device's serial number. It is refused while a recording
        /// runs, so the stored data is not read mid-write from this view.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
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
            // ShowDialog blocks until the data manager closes. The form is not disposed here.
            frmDataManager frmData = new frmDataManager(MeterInfo.SN);
            frmData.ShowDialog();
        }

        /// <summary>
        /// The magnifier button only toggles the channel picker width and ignores the selection
        /// state, unlike the other buttons.
        /// </summary>
        private void btnHelper_Click(object sender, EventArgs e)
        {
            ChangeChannelWidth();
        }
        
        public void ChangeChannelWidth()
        {
            try
            {                
                // 300 px is the open width of the channel panel, and any other width counts as
                // closed. The Press state of btnHelper mirrors the width.
                if (this.selectChannelUserControl.Width == 300)
                {
                    this.selectChannelUserControl.Width = 0;
                    btnHelper.Press = false;
                }
                else
                {
                    this.selectChannelUserControl.Width = 300;
                    btnHelper.Press = true;
                }
            }
            catch (Exception ex)
            {
                // Failures, including an access before InitializeSelectChannel has created the
                // picker, are logged and not rethrown, so the button just does nothing.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Opens the upload form for the connected machine. During a recording it shows a different
        /// prompt from the other buttons.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                this.SelectMe();
            }

            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The using block disposes the upload form as soon as its modal dialog returns.
            using (frmUpload frmUpload = new frmUpload(DataPickerInstance.MachineInstance))
            {
                // The upload form is told the device kind and model before it is shown, and it
                // uses the picker's machine for the transfer.
                frmUpload.DeviceType = DeviceTypeEnum.DDT;
                frmUpload.DeviceModel = MeterInfo.GaugeType;
                frmUpload.ShowDialog();
            }
        }

        private void UcMeter_Load(object sender, EventArgs e)
        {
            // Set once WinForms raises Load for this control.
            IsLoad = true;
        }

        private void UcMeter_MouseDown(object sender, MouseEventArgs e)
        {
            // The press point is the reference for the drag threshold in UcMeter_MouseMove.
            // Resetting IsDragging lets each new press start one drag.
            moveStartX = e.X;
            moveStartY = e.Y;
            this.IsDragging = false;
        }

        private void UcMeter_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button clears the flag, so the next press and move can start a fresh
            // drag.
            this.IsDragging = false;
        }

        //UcMeter移动
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a left-button move with no drag already started in this press is considered.
            if (!IsDragging && e.Button == MouseButtons.Left)
            {
                // A radius of 0 or less turns dragging off.
                if (this.radius > 0)
                {
                    int dx = this.moveStartX - e.X;
                    int dy = this.moveStartY - e.Y;
                    // The squared distance is compared with radius, not radius squared. With
                    // radius 25, a move of more than 5 px starts the drag.
                    if (dx * dx + dy * dy > (this.radius))
                    {
                        // DoDragDrop blocks until the drop ends and carries this control itself as
                        // the data, so a drop target receives the UcMeterDDT instance. The
                        // returned effect is not used.
                        var moveEffect = DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                        // Set after the drop returns, so further moves in the same press do not
                        // start a second drag.
                        IsDragging = true;
                    }
                }
            }
        }
        //UcMeter设置为选择
        private void UcMeter_Click(object sender, EventArgs e)
        {
            // A click on the info panel selects the meter without starting any other action.
            if (!Selected)
            {
                SelectMe();
            }
        }

        /// <summary>
        /// Advances the progress bar once per second during a timed recording and stops the
        /// recording once the elapsed time passes the bar's maximum.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Untimed recordings, with NoSetTestTime set, never move the bar and are never stopped
            // by this timer.
            if (this.LogFlag && DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
            {
                // The timer interval is 1000 ms in the designer, so Interval / 1000 adds 1 per
                // tick. An interval below 1000 would add 0 and the bar would never move.
                int seconds = this.progressBarEx1.Value + this.timer1.Interval / 1000;
                // Example: with Maximum 60, the tick that reaches 60 still updates the bar. The
                // next tick computes 61 and goes to the else branch.
                if ((seconds >= this.progressBarEx1.Minimum) && (seconds <= this.progressBarEx1.Maximum))
                {
                    this.progressBarEx1.Value = seconds;
                    int temp = seconds;
                    // The seconds are split into h/m/s, e.g. 3725 s gives hour 1, min 2, sec 5.
                    int hour = temp / 3600;
                    int min = (temp - hour * 3600) / 60;
                    int sec = temp - hour * 3600 - min * 60;

                    // The duration line shows days:hours:minutes plus a fixed ":00" seconds field.
                    // The elapsed line below uses a fixed "00" day field, so both lines share the
                    // same four-field shape.
                    string strTips = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], DataPickerInstance.CollectSetting.TotalDays, DataPickerInstance.CollectSetting.TotalHours, DataPickerInstance.CollectSetting.TotalMinutes));
                    strTips += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hour, min, sec);
                    // The tooltip text is replaced on every tick, so hovering shows the planned
                    // duration and the elapsed time counted by the timer.
                    this.toolTip.SetToolTip(this.progressBarEx1, strTips);
                }
                else if (seconds > this.progressBarEx1.Maximum)
                {
                    // Passing the maximum ends the recording the same way the Log button does.
                    // OnLogFlagChanging then stops this timer.
                    Log(false);
                }
            }
        }

        /// <summary>
        /// Paints the info panel background and the status text, and also sets every button's
        /// Enabled state on each repaint. Calls to panel1.Refresh therefore update the buttons as
        /// well.
        /// </summary>
        private void panelInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The rectangle covers all of panel1, so the gradient fills the whole visible info
            // area.
            Rectangle rect = new Rectangle(0, 0, panel1.Width, panel1.Height);

            if (this.Selected == true)
            {
                // An angle of 90 degrees runs the gradient from top to bottom. The selected state
                // uses the pressed and selected palette, and the brush is disposed after the fill.
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, MyColors.PanelOverflowBackgroundPressed,
                                         MyColors.PanelOverflowBackgroundSelectedSouth,
                                         90f))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            else
            {
                // Unselected meters use the ordinary two-colour gradient in the same direction.
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, MyColors.Color1,
                              MyColors.Color2,
                              90f))
                {
                    g.FillRectangle(brush, rect);
                }
            }

            int TextDiff = 0;
            int rowDiff = 0;
            int colDiff = 0;
            int stateDiff = 0;
            // Layout offsets come from the language resources, and any value that does not parse
            // falls back to 0.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out TextDiff))
            {
                TextDiff = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out rowDiff))
            {
                rowDiff = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out colDiff))
            {
                colDiff = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out stateDiff))
            {
                stateDiff = 0;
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
            string status = "";
            if (MeterInfo.Status == MeterStatus.Online)
            {                
                // The buttons are enabled here on every repaint: while online, everything except
                // Log is disabled during recording, and when offline, all buttons are disabled.
                this.btnLog.Enabled = true;
                this.btnSet.Enabled = !LogFlag;
                this.btnClear.Enabled = !LogFlag;
                this.btnExport.Enabled = !LogFlag;
                this.btnUpload.Enabled = !LogFlag;
                this.btnHelper.Enabled = !LogFlag;                

                status = LangService.Resources["OnlineStatus"];
            }
            else
            {                
                this.btnLog.Enabled = false;
                this.btnSet.Enabled = false;
                this.btnClear.Enabled = false;
                this.btnExport.Enabled = false;
                this.btnUpload.Enabled = false;
                this.btnHelper.Enabled = false;

                status = LangService.Resources["Offlinestatus"];
            }

            // Example: with colDiff 5, rowDiff -2 and enchDiff 0, the status text is drawn at (60,
            // 68) in panel1's font.
            g.DrawString(status, this.panel1.Font, Brushes.Black, 55 + colDiff, 70 + rowDiff+ enchDiff);

            //设置比例标识
            if (Scaled)
            {
                // The scaled marker is drawn near the top of the panel in ScaledFont, shifted by
                // the same column and row offsets as the status text.
                g.DrawString($"[{LangService.Resources["ScaledMarker"]}]", ScaledFont, Brushes.Black, 112 + colDiff, 7 + rowDiff);
            }
        }

        #endregion Hander Event


        /// <summary>
        /// Created in InitializeUI from this control. It supplies CollectSetting, MachineInstance
        /// and the Start and Log calls used throughout.
        /// </summary>
        public DDTDataPicker DataPickerInstance { get; set; }
        /// <summary>
        /// The checked channel types that the current curves were built from. ClearCurve rebuilds
        /// this list every time the selection changes.
        /// </summary>
        public List<LogIIChannelType> ChannelList { get { return _ChannelList; } set { _ChannelList = value; } }
        List<LogIIChannelType> _ChannelList = new List<LogIIChannelType>();
        /// <summary>
        /// The one panel that holds the chart hosts and the channel picker for this control's
        /// lifetime.
        /// </summary>
        Panel _ChartViewPanel = new Panel();

        /// <summary>
        /// 初始化控件
        /// </summary>
        /// <param name="gauge">当前控件绑定的虚拟仪表</param>
        public UcMeterDDT(Gauge gauge)
        {
            InitializeComponent();
            InitializeUI(gauge);
        }

        public override void Start()
        {
            // Starting is handed to the picker, and no UI state changes here.
            DataPickerInstance.Start();
        }

        /// <summary>
        /// 开始记录
        /// </summary>
        /// <param name="startup"></param>
        public override void Log(bool startup)
        {
            // This line runs before the thread check, so a call from a worker thread logs twice:
            // once here and once inside the invoked call.
            LogWrapper.Info($"Recording {(startup ? "Enable" : "Stop")}......");

            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so the caller waits until the UI thread has finished the
                // whole start or stop.
                this.Invoke(new SetLogValueDelegate(Log), startup);
            }
            else
            {
                // Starting is refused while offline. Stopping is always allowed.
                if ((MeterInfo.Status != MeterStatus.Online) && startup)
                {
                    return;
                }

                try
                {                    
                    // UpdateUI is blocked while the curves are rebuilt, and finally makes sure it
                    // is unblocked again even if setup throws.
                    Waitting = true; 

                    if (startup)
                    {                        
                        this.progressBarEx1.Minimum = 0;
                        // Progress-bar maximum is set here to TotalSeconds / 60 * 100, using
                        // integer division, so 3,600 s gives 60 * 100 = 6000 and 90 s gives 1 *
                        // 100 = 100. OnLogFlagChanging, which runs after LogFlag is set, then
                        // resets Maximum to plain TotalSeconds. So the value that stays in force
                        // during recording is whichever of the two ran last.
                        this.progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        this.progressBarEx1.Value = 0;

                        ClearCurve();
                        InitCurveScale();
                        // The picker's initial parameters are set after the curves are rebuilt and
                        // before LogFlag is raised and the picker is told to log.
                        DataPickerInstance.SetInitPickPara();

						//由于DDT存在注入模式，会导致每次采时图形中的Sum值不能累计，而是接着前次的Sum值往上叠加。
						//当前在DDT端没有办法解决该问题，则在每次启动采集时，将该值置为Nan
                        this.MeterInfo.Sum = double.NaN;
                    }

                    // For a stop, this assignment is the whole effect. The picker is not called,
                    // and the curves stay on screen.
                    this.LogFlag = startup;

                    if (LogFlag)
                    {
                        // The picker begins logging only after LogFlag is already true, so samples
                        // it delivers are treated as part of the recording.
                        DataPickerInstance.Log();
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    Waitting = false;                //启用UpdateUI进行数据刷新
                }
            }
        }

        /// <summary>
        /// 有数据采集到后才执行刷新操作
        /// </summary>
        /// <param name="showText">是否显示当前值</param>
        /// <param name="showAllCurve">是否显示曲线数据</param>
        /// <param name="showAbbrCurve">是否显示采用率较低的曲线数据</param>
        /// <param name="count">采集点总数</param>
        /// <param name="timeValue">采集时间</param>
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            // Waitting is set by Log and ReCollect while curves are rebuilt, and any samples that
            // arrive in that window are dropped instead of queued.
            if (Waitting)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                // Invoke blocks the caller until the UI thread has plotted the sample, so samples
                // from one producer are handled in order.
                this.Invoke(new UpdateUIDelegate(UpdateUI), showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge);
            }
            else
            {
                // A main-form pause drops samples outright, unlike the local IsPause below, which
                // queues them.
                if (this.MainForm.PauseUpdateUI)
                {
                    return;
                }

                if (!IsPause)
                {
                    //刷新Range行数据
                    labRange.Refresh();
                }

                // While paused, samples are queued rather than plotted. On the first update after
                // the pause they are replayed in order, and that update's own sample is not
                // plotted, because only the queue is drained.
                if (IsPause)
                {
                    // Each queued entry keeps the sample count, the time value and the gauge
                    // passed in, in arrival order.
                    PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                    return;
                }
                else
                {
                    if (PauseCollection != null && PauseCollection.Count > 0)
                    {
                        foreach (var item in PauseCollection)
                        {
                            AddChartValue(item.Item1, item.Item2, item.Item3);
                        }
                        // The queue is emptied after replay so that the same samples are not
                        // plotted again on the next update.
                        PauseCollection.Clear();
                    }
                    else
                    {
                        AddChartValue(count, timeValue, pGauge);
                    }
                }
                // DoEvents lets the UI repaint between bursts of samples, but it can also re-enter
                // click handlers during this call.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// 重新采集，先清除界面上的旧数据然后开始新的数据采集
        /// </summary>
        public override void ReCollect()
        {
            LogWrapper.Info($"ReCollect Data......");

            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so callers on other threads return only after the reset
                // has finished.
                this.Invoke(new NoParameterDelegate(ReCollect));
            }
            else
            {
                try
                {
                    Waitting = true;     //停止UpdateUI更新数据
                    // IsRecollect is raised here and is not lowered anywhere in this method.
                    IsRecollect = true;

                    if (PauseCollection != null && PauseCollection.Count > 0)
                    {
                        // Queued pause samples belong to the old curves, so they are discarded
                        // rather than replayed onto the fresh ones.
                        PauseCollection.Clear();
                    }

                    // This loop runs exactly once. It only groups the reset steps.
                    do
                    {
                        // The origin is reset before ClearCurve, which stamps all four charts
                        // again with a fresh Now.
                        DateTime dtActive = ChartElectricity.OriTime = ChartPressure.OriTime = DateTime.Now;
                        ChartTemperature.OriTime = dtActive;
                        ChartHumidity.OriTime = dtActive;

                        this.progressBarEx1.Minimum = 0;
                        // Unlike Log, this sets the bar's maximum directly in seconds, matching
                        // what timer1_Tick and AddChartValue write into Value.
                        this.progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                        this.progressBarEx1.Value = 0;

                        ClearCurve();

                        InitCurveScale();

						//由于DDT存在注入模式，会导致每次采时图形中的Sum值不能累计，而是接着前次的Sum值往上叠加。
						//当前在DDT端没有办法解决该问题，则在每次启动采集时，将该值置为Nan
                        this.MeterInfo.Sum = double.NaN;

                        // The gauge's pressure unit table is rebuilt before the picker starts
                        // again.
                        MeterInfo.InitPressureUnitDict();//重注数据需要初始化压力

                        // The picker is restarted only if a recording was already running. When
                        // idle, ReCollect only clears the plots.
                        if (LogFlag)
                        {
                            DataPickerInstance.SetInitPickPara();

                            DataPickerInstance.Log();
                        }                        
                    } while (false);
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    Waitting = false;              //UpdateUI更新数据
                }
            }
        }
        public override void Refresh()
        {
            // Basic info is refreshed before the base repaint, so the redraw uses the updated
            // values.
            RefreshBasicInfo();
            base.Refresh();
        }

        public override void SelectedSetFunction()
        {
            // Repaints the info panel right away, so panelInfo_Paint redraws the gradient and the
            // button states for the current selection.
            panel1.Refresh();
        }

        /// <summary>
        /// Marshals to the UI thread and, during a recording with reset set, updates the progress
        /// bar's visibility and range from the current CollectSetting.
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), reset);
            }
            else
            {
                if (this.LogFlag & reset)
                {
                    // The bar is hidden for untimed recordings, the same rule OnLogFlagChanging
                    // applies.
                    progressBarEx1.Visible = !DataPickerInstance.CollectSetting.NoSetTestTime;
                    int max = DataPickerInstance.CollectSetting.TotalSeconds;
                    // The value is clamped before the maximum is lowered, so a shorter test time
                    // never leaves Value above Maximum.
                    if (progressBarEx1.Value > max)
                    {
                        progressBarEx1.Value = max;
                    }
                    progressBarEx1.Maximum = max;
                }
            }
        }

        /// <summary>
        /// 设置当前控件为选中
        /// </summary>
        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
            }
            else
            {
                // Telling the main form first means that anything it does on selection already
                // sees this meter.
                this.MainForm.SelectedUcMeter = this;
                // Focus, Select and ActiveControl all point at panel1, so keyboard focus sits on
                // the info area rather than a button.
                this.panel1.Focus();
                this.panel1.Select();
                this.ActiveControl = this.panel1;
                ApplyChartStyle(true);
                // The selection flag is set after ApplyChartStyle and before
                // SelectedItemChangedFun runs.
                this._Selected = true;
                SelectedItemChangedFun();
                // The immediate repaint makes panelInfo_Paint draw the selected gradient now, not
                // at the next paint.
                this.panel1.Refresh();
            }
        }

        /// <summary>
        /// 设置单台虚拟表记录状态
        /// </summary>
        /// <param name="logflag">记录状态</param>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), logflag);
            }
            else
            {
                // Only "1" means recording to LogFlagGetFunction, so this is the single place that
                // state is written.
                btnLog.Tag = logflag ? "1" : "0";
                // The bar is shown only while recording with a set test time. Untimed recordings
                // and stops hide it.
                if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    progressBarEx1.Visible = logflag;
                }
                else
                {
                    progressBarEx1.Visible = false;
                }
                if (logflag)
                {
                    // A red ball marks an active recording, and the green ball (also the designer
                    // default) marks idle.
                    btnLog.Image = Properties.Resources.ballred;
                    progressBarEx1.Minimum = 0;
                    // Here the bar is counted in whole seconds of test time, so Maximum is
                    // TotalSeconds. timer1_Tick and AddChartValue both write seconds into Value
                    // and compare against this Maximum.
                    progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0;
                    // The timer ticks every 1000 ms from here until a stop, each tick adding one
                    // second to the bar.
                    timer1.Start();
                }
                else
                {
                    btnLog.Image = Properties.Resources.ballgreen;
                    // Stopping halts the timer but leaves the bar's value where it was.
                    timer1.Stop();
                }
            }
        }

        /// <summary>
        /// 获取虚拟表记录状态
        /// </summary>
        /// <returns>虚拟表记录状态，logflag</returns>
        public override bool LogFlagGetFunction()
        {
            // The button Tag stores the log state as "1"/"0". The designer starts it at "0", so
            // the Tag must never be null.
            return btnLog.Tag.ToString().Equals("1");
        }


        /// <summary>
        /// 获取晶体测压值
        /// </summary>
        public override void ShowLargeFontPressureValue(Gauge pGauge)
        {
            if (Selected)
            {
                // If no pressure channel qualifies, the display shows 0 kPa and the statistics
                // below use 0.
                Pressure pValue = new Pressure(0, Selbera.Domain.Mechanics.PressureUnit.kPa);
                // The priority order is ATM, then EPMA, then EPMB, then DPM, skipping any entry
                // whose unit is unknown. With none available, 0 kPa is shown.
                if (pGauge.Pressures.ContainsKey(LogIIChannelType.ATM) && pGauge.Pressures[LogIIChannelType.ATM].Unit != Unit.unknown)
                {
                    pValue = pGauge.Pressures[LogIIChannelType.ATM];
                }
                else if (pGauge.Pressures.ContainsKey(LogIIChannelType.EPMA) && pGauge.Pressures[LogIIChannelType.EPMA].Unit != Unit.unknown)
                {
                    pValue = pGauge.Pressures[LogIIChannelType.EPMA];
                }
                else if (pGauge.Pressures.ContainsKey(LogIIChannelType.EPMB) && pGauge.Pressures[LogIIChannelType.EPMB].Unit != Unit.unknown)
                {
                    pValue = pGauge.Pressures[LogIIChannelType.EPMB];
                }
                else if (pGauge.Pressures.ContainsKey(LogIIChannelType.DPM) && pGauge.Pressures[LogIIChannelType.DPM].Unit != Unit.unknown)
                {
                    pValue = pGauge.Pressures[LogIIChannelType.DPM];
                }

                // The display receives the numeric value, the formatted quantity, the raw number
                // as text, the unit's display name and this control as sender.
                this.OnShowUcMeTerValue(pValue.Value, pValue.ToString(), pValue.Value.ToString(), pValue.Unit.Display, this);
                // UcMeter用到的属性
                pGauge.RealValue = pValue.Value;
                // Both RealUnit and TargetUnit take the unit symbol, so the target follows
                // whatever unit the device reports.
                pGauge.RealUnit = pGauge.TargetUnit = pValue.Unit.Symbol;

                //UcMeter用到温度
                PhysicalQuantity tempValue = new PhysicalQuantity(0, TemperatureUnit.C);
                if (pGauge.Temperatures.ContainsKey(LogIIChannelType.TEMP))
                {
                    tempValue = pGauge.Temperatures[LogIIChannelType.TEMP];
                }
                pGauge.RealTemperatureValue = tempValue.Value;


                // A NaN Sum marks the first sample after a start. Min, max and average are then
                // seeded from that reading, and the running sum accumulates from there on.
                if (double.IsNaN(pGauge.Sum))
                {
                    pGauge.Sum = 0;
                    pGauge.MinValue = pGauge.AvgValue = pGauge.MaxValue = pGauge.RealValue;
                    pGauge.Sum += pGauge.RealValue;
                }
                else
                {
                    // This uses else-if, so a single reading can update only max or min, never
                    // both.
                    if (pGauge.RealValue > pGauge.MaxValue)
                    {
                        pGauge.MaxValue = pGauge.RealValue;
                    }
                    else if (pGauge.RealValue < pGauge.MinValue)
                    {
                        pGauge.MinValue = pGauge.RealValue;
                    }

                    pGauge.Sum += pGauge.RealValue;
                    // The average is Sum / CollectCount, so CollectCount must already include this
                    // sample. A count of 0 gives Infinity or NaN.
                    pGauge.AvgValue = pGauge.Sum / pGauge.CollectCount;
                }
            }
        }

        /// <summary>
        /// Logs the serial number and redraws the address label on the UI thread.
        /// </summary>
        public override void SetNoValueShow()
        {
            LogWrapper.Info(MeterInfo.SN + "_SetNoValueShow");
            // Invoke is called without checking InvokeRequired. From the UI thread it runs the
            // delegate directly.
            this.Invoke(new MethodInvoker(delegate
            {                
                labRange.Refresh();
            }));
        }

        #region Private Functions

        /// <summary>
        /// Builds the control from a gauge: styles, device profile, picker, header labels,
        /// tooltips, the channel picker and drag handlers. The order matters because later steps
        /// read what earlier ones set.
        /// </summary>
        private void InitializeUI(Gauge gauge)
        {
            this.Height = 115;
            // These style flags make the control paint itself with double buffering and repaint on
            // resize. UpdateStyles applies them at once.
            this.SetStyle(ControlStyles.UserPaint
                        | ControlStyles.ResizeRedraw
                        | ControlStyles.SupportsTransparentBackColor
                        | ControlStyles.AllPaintingInWmPaint
                        | ControlStyles.SupportsTransparentBackColor
                        | ControlStyles.OptimizedDoubleBuffer,
                   true);
            //通用性属性
            this.UpdateStyles();

            // The device profile is attached to the gauge before the gauge becomes MeterInfo, so
            // everything below sees it.
            DeviceProfile deviceProfile = new DeviceProfile(gauge);
            gauge.DeviceProfile = deviceProfile;

            // MeterInfo is set and bound to this control before the picker is built from this
            // control.
            MeterInfo = gauge;
            MeterInfo.SetMeterControl(this);
            DataPickerInstance = new DDTDataPicker(this);

            // The bluetooth icon is shown only when the machine reports a BLE connection.
            BLETag.Visible = gauge.MachineInstance.IsBLEConnect;

            // This cast assumes the machine is a DDTMachine whose device is a DPC2Base, and it
            // blocks on the version read during construction.
            string version = ((Selbera.Comm.Devices.DPC2Base)(gauge.MachineInstance as BrareLia.IOComm.DDTMachine).DeviceInstance).GetVersion().Result;
            if (version.Contains("DDT-HOST"))
            {
                // Replace removes every occurrence of the tag, and Trim drops the spaces around
                // what remains.
                version = version.Replace("DDT-HOST", "").Trim();
            }

            labModel.Text =  $"{LangService.Resources["UcMeter_Model"]}: { gauge.GaugeType}";
            labSN.Text = $"{LangService.Resources["Device_SN"]}: {gauge.SN}";
            // labRange shows the port name and labState shows the firmware version, whatever their
            // field names suggest.
            labRange.Text = $"{LangService.Resources["Device_Address"]}: {gauge.PortName}";
            labState.Text = $"{LangService.Resources["Device_Version"]}: {version}";

            // These language-resource tooltips replace the ones the designer loaded from the form
            // resources.
            this.toolTip.SetToolTip(this.btnLog, LangService.Resources["Log"]);
            this.toolTip.SetToolTip(this.btnSet, LangService.Resources["Set"]);
            this.toolTip.SetToolTip(this.btnExport, LangService.Resources["Export"]);
            this.toolTip.SetToolTip(this.btnUpload, LangService.Resources["Upload"]);
            this.toolTip.SetToolTip(this.btnClear, LangService.Resources["Clear"]);
            this.toolTip.SetToolTip(this.btnHelper, LangService.Resources["Help"]);

            // The channel panel needs DataPickerInstance, so it must be created after the picker
            // above.
            InitializeSelectChannel();
            // Running the selection handler once builds the first set of curves, fills the chart
            // panel and closes the picker.
            SelectedItemDeletedFun(selectChannelTypes);

            LogWrapper.Info($"GetAllControls start...");
            // Every child control gets the drag handlers, so a press and move anywhere on the
            // meter can start a drag, not only on the control's own surface.
            var controlsFromForm = GetAllControls(this);
            foreach (var item in controlsFromForm)
            {
                item.MouseDown += UcMeter_MouseDown;
                item.MouseMove += UcMeter_MouseMove;
                item.MouseDown += UcMeter_MouseDown;
            }
            // The panel is built 300 wide and SelectedItemDeletedFun sets it to 0, so this toggle
            // opens it at startup.
            ChangeChannelWidth();
        }
        /// <summary>
        /// Reads the device's channel list and builds the picker from it, wired so that any change
        /// in the picker rebuilds the curves.
        /// </summary>
        public void InitializeSelectChannel()
        {
            selectChannelTypes = GetAllChannel();
            selectChannelUserControl = new SelectChannelUserControl(selectChannelTypes);
            //添加UserControl时注册一个触发事件，当点击我们UserControl里的button后触发
            selectChannelUserControl.SelectChannelChange += SelectedItemDeletedFun;
            selectChannelUserControl.AutoScroll = true;
            selectChannelUserControl.AutoScroll = true;
            selectChannelUserControl.Width = 300;
            // Docked to the right inside the chart panel, the picker covers the chart edge at 300
            // px and disappears at 0.
            selectChannelUserControl.Dock = DockStyle.Right;
        }

        /// <summary>
        /// Applies a new channel selection: stores the list, rebuilds the curves, then refills the
        /// chart panel from scratch and closes the picker.
        /// </summary>
        public void SelectedItemDeletedFun(List<SelectChannelType> logIIChannelTypes)
        {
            this.selectChannelTypes = logIIChannelTypes;
            ClearCurve();
            // The getter runs here while the panel still holds the old hosts, so it adds nothing,
            // and the Clear then empties the panel.
            this.ChartViewPanel.Controls.Clear();
            SelectedItemChangedFun();
            this.selectChannelUserControl.Width = 0;
            // This getter call finds the panel empty and re-adds the chart hosts, and the picker
            // is added after them.
            this.ChartViewPanel.Controls.Add(selectChannelUserControl);
            this.btnHelper.Press = false;
        }

        /// <summary>
        /// Turns the machine's channel list into picker entries with a checked state, colour, group
        /// and label. Device order is preserved.
        /// </summary>
        public List<SelectChannelType> GetAllChannel()
        {
            List<SelectChannelType> selectChannelTypes = new List<SelectChannelType>();
            List<LogIIChannelType> list = this.DataPickerInstance.MachineInstance.ReadChannelList();
            // Example: with ten channels, the ninth and tenth get Red and Orange again, because
            // index 8 modulo 8 is 0.
            List<Color> colors = new List<Color>() { Color.Red, Color.Orange, Color.Green, Color.HotPink, Color.Blue, Color.Aqua, Color.Salmon, Color.Orchid };

            foreach (LogIIChannelType channel in list)
            {
                SelectChannelType selectChannelType = new SelectChannelType();
                selectChannelType.ChannelType = channel;
                // Every channel starts checked. The switch below unchecks the cold-junction and
                // raw electrical channels.
                selectChannelType.Checked = true;
                // The colour is chosen by position in the list. There are 8 colours, and they
                // repeat from the first for any channel past the eighth.
                Color lineColor = colors[selectChannelTypes.Count % colors.Count];
                // The GDI colour is converted to a WPF colour, component by component, for the WPF
                // plots.
                selectChannelType.LineColor = System.Windows.Media.Color.FromArgb(lineColor.A, lineColor.R, lineColor.G, lineColor.B);
                // Channels not listed here, such as the pressure and ATM channels, keep the
                // default group and stay checked.
                switch (channel)
                {
                    case LogIIChannelType.TCA:
                    case LogIIChannelType.TCB:
                    case LogIIChannelType.TEMP:
                    case LogIIChannelType.DTM:
                        selectChannelType.Pthe = PTEH.T;
                        break;
                    case LogIIChannelType.TCA_CJC:
                    case LogIIChannelType.TCB_CJC:
                        selectChannelType.Pthe = PTEH.T;
                        selectChannelType.Checked = false;
                        break;
                    case LogIIChannelType.EMHA:
                    case LogIIChannelType.EMHB:
                        selectChannelType.Pthe = PTEH.H;
                        break;
                    case LogIIChannelType.TCA_MV:
                    case LogIIChannelType.TCB_MV:
                    case LogIIChannelType.RTDA_OHM:
                    case LogIIChannelType.RTDB_OHM:
                        selectChannelType.Pthe = PTEH.E;
                        selectChannelType.Checked = false;
                        break;
                    default:
                        break;
                }
                // The label is the enum name with any "PPI" text removed.
                selectChannelType.Text = channel.ToString().Replace("PPI", "");
                selectChannelTypes.Add(selectChannelType);
            }
            // When the computed temperature channel is absent, its raw electrical channel (mV or
            // ohm) is checked instead, so the sensor still shows a curve.
            if (selectChannelTypes.All(t => t.ChannelType != LogIIChannelType.TCA))
                selectChannelTypes.ForEach(t => { if (t.ChannelType == LogIIChannelType.TCA_MV) t.Checked = true; });
            if (selectChannelTypes.All(t => t.ChannelType != LogIIChannelType.TCB))
                selectChannelTypes.ForEach(t => { if (t.ChannelType == LogIIChannelType.TCB_MV) t.Checked = true; });
            if (selectChannelTypes.All(t => t.ChannelType != LogIIChannelType.RTDA))
                selectChannelTypes.ForEach(t => { if (t.ChannelType == LogIIChannelType.RTDA_OHM) t.Checked = true; });
            if (selectChannelTypes.All(t => t.ChannelType != LogIIChannelType.RTDB))
                selectChannelTypes.ForEach(t => { if (t.ChannelType == LogIIChannelType.RTDB_OHM) t.Checked = true; });

            return selectChannelTypes;
        }


        /// <summary>
        /// 等待设备连接成功后再调用画图，否则查询设备类型，通道列表时返回空
        /// </summary>
        private void InitializeCurve(List<LogIIChannelType> channelLists)
        {
            LogWrapper.Info("InitializeCurve....");

            //图标线格轴的初始化
            try
            {
                // The line name built here is what AddChartValue searches for later, so both
                // places must build it from the same resource keys.
                if (channelLists.Contains(LogIIChannelType.ATM))
                {
                    DicChartPoints.Add(LogIIChannelType.ATM, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartPressure.AddLineGraph(DicChartPoints[LogIIChannelType.ATM],
                        System.Windows.Media.Color.FromArgb(Color.DarkRed.A, Color.DarkRed.R, Color.DarkRed.G, Color.DarkRed.B),
                        2, LangService.Resources["ChartView_Pressure"] + "_" + LangService.Resources["AtmP"]);
                }
                if (channelLists.Contains(LogIIChannelType.EPMA))
                {
                    DicChartPoints.Add(LogIIChannelType.EPMA, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartPressure.AddLineGraph(DicChartPoints[LogIIChannelType.EPMA],
                        System.Windows.Media.Color.FromArgb(Color.DarkOrange.A, Color.DarkOrange.R, Color.DarkOrange.G, Color.DarkOrange.B),
                        2, LangService.Resources["ChartView_Pressure"] + "_A");
                }
                if (channelLists.Contains(LogIIChannelType.EPMB))
                {
                    DicChartPoints.Add(LogIIChannelType.EPMB, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartPressure.AddLineGraph(DicChartPoints[LogIIChannelType.EPMB],
                        System.Windows.Media.Color.FromArgb(Color.YellowGreen.A, Color.YellowGreen.R, Color.YellowGreen.G, Color.YellowGreen.B),
                        2, LangService.Resources["ChartView_Pressure"] + "_B");
                }
                // Only the pressure chart keeps its header. Humidity, temperature and electrical
                // hide both header and bottom title.
                ChartPressure.plotter.IsBottomTitleVisible = false;
                // Each host gets its chart even when that chart has no lines, and ChartViewPanel
                // then skips empty charts by counting lines.
                PressureHost.Child = ChartPressure;

                if (channelLists.Contains(LogIIChannelType.EMHA))
                {
                    DicChartPoints.Add(LogIIChannelType.EMHA, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartHumidity.AddLineGraph(DicChartPoints[LogIIChannelType.EMHA],
                        System.Windows.Media.Color.FromArgb(Color.DarkRed.A, Color.DarkRed.R, Color.DarkRed.G, Color.DarkRed.B),
                        2, LangService.Resources["ChartView_Humidity"] + "_A");
                }

                if (channelLists.Contains(LogIIChannelType.EMHB))
                {
                    DicChartPoints.Add(LogIIChannelType.EMHB, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartHumidity.AddLineGraph(DicChartPoints[LogIIChannelType.EMHB],
                        System.Windows.Media.Color.FromArgb(Color.DarkOrange.A, Color.DarkOrange.R, Color.DarkOrange.G, Color.DarkOrange.B),
                        2, LangService.Resources["ChartView_Humidity"] + "_B");
                }
                ChartHumidity.plotter.IsHeaderVisible = false;
                ChartHumidity.plotter.IsBottomTitleVisible = false;
                // Humidity lines use the same DarkRed and DarkOrange pair as the first two
                // pressure lines, so colour alone does not identify the chart.
                HumidityHost.Child = ChartHumidity;

                if (channelLists.Contains(LogIIChannelType.TEMP))
                {
                    DicChartPoints.Add(LogIIChannelType.TEMP, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartTemperature.AddLineGraph(DicChartPoints[LogIIChannelType.TEMP],
                        System.Windows.Media.Color.FromArgb(Color.DarkRed.A, Color.DarkRed.R, Color.DarkRed.G, Color.DarkRed.B),
                        2, LangService.Resources["ChartView_Temperature"] + "_" + LangService.Resources["AtmT"]);
                }
                if (channelLists.Contains(LogIIChannelType.TCA))
                {
                    DicChartPoints.Add(LogIIChannelType.TCA, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartTemperature.AddLineGraph(DicChartPoints[LogIIChannelType.TCA],
                        System.Windows.Media.Color.FromArgb(Color.DarkOrange.A, Color.DarkOrange.R, Color.DarkOrange.G, Color.DarkOrange.B),
                        2, LangService.Resources["ChartView_Temperature"] + "_TCA");
                }
                if (channelLists.Contains(LogIIChannelType.TCB))
                {
                    DicChartPoints.Add(LogIIChannelType.TCB, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartTemperature.AddLineGraph(DicChartPoints[LogIIChannelType.TCB],
                        System.Windows.Media.Color.FromArgb(Color.YellowGreen.A, Color.YellowGreen.R, Color.YellowGreen.G, Color.YellowGreen.B),
                        2, LangService.Resources["ChartView_Temperature"] + "_TCB");
                }
                if (channelLists.Contains(LogIIChannelType.RTDA))
                {
                    DicChartPoints.Add(LogIIChannelType.RTDA, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartTemperature.AddLineGraph(DicChartPoints[LogIIChannelType.RTDA],
                        System.Windows.Media.Color.FromArgb(Color.DarkBlue.A, Color.DarkBlue.R, Color.DarkBlue.G, Color.DarkBlue.B),
                        2, LangService.Resources["ChartView_Temperature"] + "_RTDA");
                }
                if (channelLists.Contains(LogIIChannelType.RTDB))
                {
                    DicChartPoints.Add(LogIIChannelType.RTDB, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartTemperature.AddLineGraph(DicChartPoints[LogIIChannelType.RTDB],
                        System.Windows.Media.Color.FromArgb(Color.Purple.A, Color.Purple.R, Color.Purple.G, Color.Purple.B),
                        2, LangService.Resources["ChartView_Temperature"] + "_RTDB");
                }
                if (channelLists.Contains(LogIIChannelType.DTM))
                {
                    DicChartPoints.Add(LogIIChannelType.DTM, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartTemperature.AddLineGraph(DicChartPoints[LogIIChannelType.DTM],
                        System.Windows.Media.Color.FromArgb(Color.DarkOliveGreen.A, Color.DarkOliveGreen.R, Color.DarkOliveGreen.G, Color.DarkOliveGreen.B),
                        2, LangService.Resources["ChartView_Temperature"] + "_DTM");
                }
                if (channelLists.Contains(LogIIChannelType.TCA_CJC))
                {
                    DicChartPoints.Add(LogIIChannelType.TCA_CJC, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartTemperature.AddLineGraph(DicChartPoints[LogIIChannelType.TCA_CJC],
                        System.Windows.Media.Color.FromArgb(Color.Orchid.A, Color.Orchid.R, Color.Orchid.G, Color.Orchid.B),
                        2, LangService.Resources["ChartView_Temperature"] + "_TCA_CJC");
                }
                if (channelLists.Contains(LogIIChannelType.TCB_CJC))
                {
                    DicChartPoints.Add(LogIIChannelType.TCB_CJC, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartTemperature.AddLineGraph(DicChartPoints[LogIIChannelType.TCB_CJC],
                        System.Windows.Media.Color.FromArgb(Color.Aqua.A, Color.Aqua.R, Color.Aqua.G, Color.Aqua.B),
                        2, LangService.Resources["ChartView_Temperature"] + "_TCB_CJC");
                }
                ChartTemperature.plotter.IsHeaderVisible = false;
                ChartTemperature.plotter.IsBottomTitleVisible = false;
                TemperatureHost.Child = ChartTemperature;

                if (channelLists.Contains(LogIIChannelType.TCA_MV))
                {
                    DicChartPoints.Add(LogIIChannelType.TCA_MV, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartElectricity.AddLineGraph(DicChartPoints[LogIIChannelType.TCA_MV],
                        System.Windows.Media.Color.FromArgb(Color.DarkRed.A, Color.DarkRed.R, Color.DarkRed.G, Color.DarkRed.B),
                        2, LangService.Resources["ChartView_Electric"] + "_TCA_MV");
                }
                if (channelLists.Contains(LogIIChannelType.TCB_MV))
                {
                    DicChartPoints.Add(LogIIChannelType.TCB_MV, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartElectricity.AddLineGraph(DicChartPoints[LogIIChannelType.TCB_MV],
                        System.Windows.Media.Color.FromArgb(Color.DarkOrange.A, Color.DarkOrange.R, Color.DarkOrange.G, Color.DarkOrange.B),
                        2, LangService.Resources["ChartView_Electric"] + "_TCB_MV");
                }
                if (channelLists.Contains(LogIIChannelType.RTDA_OHM))
                {
                    DicChartPoints.Add(LogIIChannelType.RTDA_OHM, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartElectricity.AddLineGraph(DicChartPoints[LogIIChannelType.RTDA_OHM],
                        System.Windows.Media.Color.FromArgb(Color.YellowGreen.A, Color.YellowGreen.R, Color.YellowGreen.G, Color.YellowGreen.B),
                        2, LangService.Resources["ChartView_Electric"] + "_RTDA_OHM");
                }
                if (channelLists.Contains(LogIIChannelType.RTDB_OHM))
                {
                    DicChartPoints.Add(LogIIChannelType.RTDB_OHM, new ObservableDataSource<TimeAxisLineChartPoint>());
                    ChartElectricity.AddLineGraph(DicChartPoints[LogIIChannelType.RTDB_OHM],
                        System.Windows.Media.Color.FromArgb(Color.DarkBlue.A, Color.DarkBlue.R, Color.DarkBlue.G, Color.DarkBlue.B),
                        2, LangService.Resources["ChartView_Electric"] + "_RTDB_OHM");
                }
                ChartElectricity.plotter.IsHeaderVisible = false;
                ChartElectricity.plotter.IsBottomTitleVisible = false;
                // An exception anywhere above is logged and stops the build, so the charts that
                // follow it are left without lines or host children.
                ElectricityHost.Child = ChartElectricity;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Appends one sample's readings to each matching line, then moves the progress bar from
        /// the sample time. Every point in a call shares one timestamp.
        /// </summary>
        private void AddChartValue(int count, double timeValue, Gauge pGauge)
        {
            try
            {                
                DateTime nowTime = DateTime.Now;
                LogWrapper.Debug("AddChartValue....");
                // All chart updates are marshalled to the UI thread, because the
                // ObservableDataSource collections feed WPF plots hosted in this control.
                this.Invoke(new Action(
                    () =>
                    {
                        // With no curves built, for example when nothing is checked, the sample is
                        // not plotted at all.
                        if (DicChartPoints.Count > 0)
                        {
                            if (DicChartPoints.ContainsKey(LogIIChannelType.ATM) && pGauge.Pressures.ContainsKey(LogIIChannelType.ATM))
                            {

                                // Lines are found by their display name, which must match exactly
                                // the name built in InitializeCurve from the same resource keys.
                                var lineappend = ChartPressure.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Pressure"] + "_" + LangService.Resources["AtmP"]);
                                // LastPointText holds "value unit" from the previous point, so
                                // word [1] is the unit. When the unit differs from the incoming
                                // one, the old points are cleared so that one line never mixes
                                // units. Auto-trace is then turned back on so the axis refits.
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    // Example: LastPointText "101.3 kPa" splits into the unit
                                    // "kPa". If the new reading is in psi, the old points are
                                    // dropped before the new one is added.
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Pressures[LogIIChannelType.ATM].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartPressure.IsAutoTrace = true;
                                    }
                                }
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                // TimeLong is the offset from the chart's origin. Example: origin
                                // 10:00:00 and now 10:00:30 give 30 seconds.
                                point1.TimeLong = nowTime - ChartPressure.OriTime;
                                point1.YValue = pGauge.Pressures[LogIIChannelType.ATM].Value;
                                // Adding to the observable collection is what makes the plot draw
                                // the new point.
                                DicChartPoints[LogIIChannelType.ATM].Collection.Add(point1);
                                // The text is "value unit" with one space, which is the form the
                                // unit check above splits on.
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Pressures[LogIIChannelType.ATM].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.EPMA) && pGauge.Pressures.ContainsKey(LogIIChannelType.EPMA))
                            {
                                // EPMA and EPMB lines are found by the "_A" and "_B" suffixes that
                                // InitializeCurve gives them.
                                var lineappend = ChartPressure.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Pressure"] + "_A");
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Pressures[LogIIChannelType.EPMA].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartPressure.IsAutoTrace = true;
                                    }
                                }

                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartPressure.OriTime;
                                point1.YValue = pGauge.Pressures[LogIIChannelType.EPMA].Value;
                                DicChartPoints[LogIIChannelType.EPMA].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Pressures[LogIIChannelType.EPMA].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.EPMB) && pGauge.Pressures.ContainsKey(LogIIChannelType.EPMB))
                            {

                                var lineappend = ChartPressure.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Pressure"] + "_B");
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Pressures[LogIIChannelType.EPMB].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartPressure.IsAutoTrace = true;
                                    }

                                }
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartPressure.OriTime;
                                point1.YValue = pGauge.Pressures[LogIIChannelType.EPMB].Value;
                                DicChartPoints[LogIIChannelType.EPMB].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Pressures[LogIIChannelType.EPMB].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.EMHA) && pGauge.Humiditys.ContainsKey(LogIIChannelType.EMHA))
                            {
                                var lineappend = ChartHumidity.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Humidity"] + "_A");
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Humiditys[LogIIChannelType.EMHA].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartHumidity.IsAutoTrace = true;
                                    }
                                }

                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartHumidity.OriTime;
                                point1.YValue = pGauge.Humiditys[LogIIChannelType.EMHA].Value;
                                DicChartPoints[LogIIChannelType.EMHA].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Humiditys[LogIIChannelType.EMHA].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.EMHB) && pGauge.Humiditys.ContainsKey(LogIIChannelType.EMHB))
                            {
                                var lineappend = ChartHumidity.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Humidity"] + "_B");
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Humiditys[LogIIChannelType.EMHB].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartHumidity.IsAutoTrace = true;
                                    }
                                }

                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartHumidity.OriTime;
                                point1.YValue = pGauge.Humiditys[LogIIChannelType.EMHB].Value;
                                DicChartPoints[LogIIChannelType.EMHB].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Humiditys[LogIIChannelType.EMHB].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.TEMP) && pGauge.Temperatures.ContainsKey(LogIIChannelType.TEMP))
                            {
                                var lineappend = ChartTemperature.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Temperature"] + "_" + LangService.Resources["AtmT"]);
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Temperatures[LogIIChannelType.TEMP].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartTemperature.IsAutoTrace = true;
                                    }
                                }
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartTemperature.OriTime;
                                point1.YValue = pGauge.Temperatures[LogIIChannelType.TEMP].Value;
                                DicChartPoints[LogIIChannelType.TEMP].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Temperatures[LogIIChannelType.TEMP].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.TCA) && pGauge.Temperatures.ContainsKey(LogIIChannelType.TCA))
                            {
                                var lineappend = ChartTemperature.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Temperature"] + "_TCA");
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Temperatures[LogIIChannelType.TCA].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartTemperature.IsAutoTrace = true;
                                    }
                                }
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartTemperature.OriTime;
                                point1.YValue = pGauge.Temperatures[LogIIChannelType.TCA].Value;
                                DicChartPoints[LogIIChannelType.TCA].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Temperatures[LogIIChannelType.TCA].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.TCB) && pGauge.Temperatures.ContainsKey(LogIIChannelType.TCB))
                            {
                                var lineappend = ChartTemperature.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Temperature"] + "_TCB");
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Temperatures[LogIIChannelType.TCB].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartTemperature.IsAutoTrace = true;
                                    }
                                }
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartTemperature.OriTime;
                                point1.YValue = pGauge.Temperatures[LogIIChannelType.TCB].Value;
                                DicChartPoints[LogIIChannelType.TCB].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Temperatures[LogIIChannelType.TCB].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.RTDA) && pGauge.Temperatures.ContainsKey(LogIIChannelType.RTDA))
                            {
                                var lineappend = ChartTemperature.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Temperature"] + "_RTDA");
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Temperatures[LogIIChannelType.RTDA].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartTemperature.IsAutoTrace = true;
                                    }
                                }
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartTemperature.OriTime;
                                point1.YValue = pGauge.Temperatures[LogIIChannelType.RTDA].Value;
                                DicChartPoints[LogIIChannelType.RTDA].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Temperatures[LogIIChannelType.RTDA].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.RTDB) && pGauge.Temperatures.ContainsKey(LogIIChannelType.RTDB))
                            {
                                var lineappend = ChartTemperature.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Temperature"] + "_RTDB");
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Temperatures[LogIIChannelType.RTDB].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartTemperature.IsAutoTrace = true;
                                    }
                                }
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartTemperature.OriTime;
                                point1.YValue = pGauge.Temperatures[LogIIChannelType.RTDB].Value;
                                DicChartPoints[LogIIChannelType.RTDB].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Temperatures[LogIIChannelType.RTDB].Unit.Display;
                            }
                            if (DicChartPoints.ContainsKey(LogIIChannelType.DTM) && pGauge.Temperatures.ContainsKey(LogIIChannelType.DTM))
                            {
                                var lineappend = ChartTemperature.Lines.FirstOrDefault(x => x.Name == LangService.Resources["ChartView_Temperature"] + "_DTM");
                                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                                {
                                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                                    if (tmpunit != pGauge.Temperatures[LogIIChannelType.DTM].Unit.Display)
                                    {
                                        lineappend.DataSource.Collection.Clear();
                                        ChartTemperature.IsAutoTrace = true;
                                    }
                                }
                                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                                point1.TimeAt = nowTime;
                                point1.TimeLong = nowTime - ChartTemperature.OriTime;
                                point1.YValue = pGauge.Temperatures[LogIIChannelType.DTM].Value;
                                DicChartPoints[LogIIChannelType.DTM].Collection.Add(point1);
                                if (lineappend != null)
                                    lineappend.LastPointText = point1.YValue.ToString() + " " + pGauge.Temperatures[LogIIChannelType.DTM].Unit.Display;
                            }

                            // The cold-junction channels use the shared helper, whose name rule
                            // matches their "_TCA_CJC" and "_TCB_CJC" labels.
                            AddChannelData(pGauge, nowTime, LogIIChannelType.TCA_CJC, ChartTemperature, "ChartView_Temperature", pGauge.Temperatures);
                            AddChannelData(pGauge, nowTime, LogIIChannelType.TCB_CJC, ChartTemperature, "ChartView_Temperature", pGauge.Temperatures);

                            // Electrical channels are only plotted when the gauge reports at least
                            // one electrical value.
                            if (pGauge.Electricitys.Count > 0)
                            {

                                AddChannelData(pGauge, nowTime, LogIIChannelType.TCA_MV, ChartElectricity, "ChartView_Electric", pGauge.Electricitys);
                                AddChannelData(pGauge, nowTime, LogIIChannelType.TCB_MV, ChartElectricity, "ChartView_Electric", pGauge.Electricitys);
                                AddChannelData(pGauge, nowTime, LogIIChannelType.RTDA_OHM, ChartElectricity, "ChartView_Electric", pGauge.Electricitys);
                                AddChannelData(pGauge, nowTime, LogIIChannelType.RTDB_OHM, ChartElectricity, "ChartView_Electric", pGauge.Electricitys);
                            }
                        }
                    }));

                // A NaN ATM reading skips the progress and tooltip update for this sample. The
                // chart points above have already been added by then.
                if (pGauge.Pressures.ContainsKey(LogIIChannelType.ATM))
                {
                    if (double.IsNaN(pGauge.Pressures[LogIIChannelType.ATM].Value))
                    {
                        return;
                    }
                }

                if (this.LogFlag && DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    // Here the bar follows the sample time reported by the picker rather than the
                    // local timer, rounded to whole seconds. A value outside Minimum..Maximum
                    // leaves the bar and tooltip unchanged.
                    int seconds = (int)Math.Round(timeValue, 0);
                    if ((seconds >= this.progressBarEx1.Minimum) && (seconds <= this.progressBarEx1.Maximum))
                    {
                        this.progressBarEx1.Value = seconds;
                        int temp = (int)(timeValue);
                        int hour = temp / 3600;
                        int min = (temp - hour * 3600) / 60;
                        int sec = temp - hour * 3600 - min * 60;

                        string strTips = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], DataPickerInstance.CollectSetting.TotalDays, DataPickerInstance.CollectSetting.TotalHours, DataPickerInstance.CollectSetting.TotalMinutes));
                        strTips += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hour, min, sec);
                        this.toolTip.SetToolTip(this.progressBarEx1, strTips);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// A shared form of the per-channel steps above for one channel type: find the line by
        /// name, clear it on a unit change, append the point and store its text.
        /// </summary>
        private void AddChannelData(Gauge pGauge, DateTime nowTime, LogIIChannelType type, ChartView chart, string name, Dictionary<LogIIChannelType, PhysicalQuantity> dic)
        {
            if (DicChartPoints.ContainsKey(type) && dic.ContainsKey(type))
            {
                // The name must match the InitializeCurve label "<resource>_<enum name>". This
                // holds for the CJC, MV and OHM channels, whose labels use the enum text verbatim.
                var lineappend = chart.Lines.FirstOrDefault(x => x.Name == LangService.Resources[name] + "_" + type.ToString());
                if (!string.IsNullOrEmpty(lineappend.LastPointText))
                {
                    var tmpunit = lineappend.LastPointText.Split(new[] { ' ' })[1];
                    if (tmpunit != dic[type].Unit.Display)
                    {
                        lineappend.DataSource.Collection.Clear();
                        chart.IsAutoTrace = true;
                    }
                }
                TimeAxisLineChartPoint point1 = new TimeAxisLineChartPoint();

                point1.TimeAt = nowTime;
                point1.TimeLong = nowTime - chart.OriTime;
                point1.YValue = dic[type].Value;
                // The point goes into DicChartPoints, the source the line was built on, rather
                // than through the found line.
                DicChartPoints[type].Collection.Add(point1);
                if (lineappend != null)
                    lineappend.LastPointText = point1.YValue.ToString() + " " + dic[type].Unit.Display;
            }
        }

        /// <summary>
        /// 清除当前虚拟表控件的图表上的数据
        /// </summary>
        private void ClearCurve()
        {
            //清空图表上的曲线
            DataPickerInstance.StartDateTime = DateTime.Now;
            // All four charts share a single origin time, so the TimeLong x-values line up across
            // the pressure, humidity, temperature and electrical plots.
            ChartPressure.OriTime = ChartElectricity.OriTime = ChartTemperature.OriTime = ChartHumidity.OriTime = DateTime.Now;
            
            // The channel list is retried up to three times, one second apart. If nothing is
            // checked after that, the old curves and DicChartPoints are left in place, and the UI
            // thread is blocked for up to 3 s.
            for (int i = 0; i < 3; i++)
            {
                // Only checked channels are drawn. For example, CJC channels stay off unless the
                // user checks them.
                ChannelList = selectChannelTypes.Where(t => t.Checked).Select(t => t.ChannelType).ToList();
                if (ChannelList.Count > 0)
                {
                    // DicChartPoints and every chart's lines are cleared before InitializeCurve,
                    // because InitializeCurve uses Dictionary.Add and would throw on a channel key
                    // that already exists.
                    DicChartPoints.Clear();
                    ChartPressure.Lines.Clear();
                    ChartHumidity.Lines.Clear();
                    ChartTemperature.Lines.Clear();
                    ChartElectricity.Lines.Clear();
                    // InitializeCurve fills DicChartPoints and the chart lines again from the new
                    // channel list.
                    InitializeCurve(ChannelList);
                    return;
                }
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// 初始化坐标比例
        /// </summary>
        private void InitCurveScale()
        {
            // Scaling is skipped until a real value has arrived.
            if ((this.MeterInfo == null) || (double.IsNaN(this.MeterInfo.RealValue)))
            {
                return;
            }


            // The argument asks for a refresh of the time scale.
            SetConSTChartTimeScale(true);
        }

        /// <summary>
        /// 设置时间刻度大小，y轴刻度使用数据的原始单位
        /// </summary>
        private void SetConSTChartTimeScale(bool refresh)
        {
            double sScale = 1;
            if (DataPickerInstance.CollectSetting == null)
            {
                // The scale is the interval in minutes, with a floor of 0.02, e.g. 30 s gives 0.5.
                // The result is only computed and not applied.
                sScale = 1.0 / 60.0 * (double)MainForm.CollectSetting.TotalIntervalSeconds;
            }
            else
            {
                sScale = 1.0 / 60.0 * (double)DataPickerInstance.CollectSetting.TotalIntervalSeconds;
            }

            // Example: a 1 s interval gives about 0.0167, which is raised to the 0.02 floor.
            if (sScale < 0.02)
            {
                sScale = 0.02;
            }
            // Rounds to two decimals. Example: 100 s gives 1.6667, which becomes 1.67.
            sScale = Math.Round(sScale, 2);
        }
        #endregion Private Functions

    }
}
