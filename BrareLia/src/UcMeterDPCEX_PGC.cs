/*
 * Drives one device panel in the meter grid: it shows the device's identity, starts and stops
 * recording through a data picker, and shows recording progress on a one-second timer. The
 * constructor builds the controls and then binds the gauge, which creates the picker that later
 * pushes samples back through UpdateUI. The recording state lives in btnLog.Tag; OnLogFlagChanging
 * writes it and LogFlagGetFunction reads it. Waitting is set while Log or ReCollect resets the
 * charts so that UpdateUI drops samples in the meantime. The public entry points marshal onto the
 * UI thread with Invoke before they touch any control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using BrareLia.Forms;
using BrareLia.Model;
using BrareLia.BizLogic;
using BrareLia.IOComm;

namespace BrareLia.Module
{
    public partial class UcMeterDPCEX_PGC : UcMeterDPCEXBase
    {
        /// <summary>
        /// Builds the designer controls first, because InitializeUI writes to labels, the tooltip
        /// and buttons that only exist afterwards.
        /// </summary>
        public UcMeterDPCEX_PGC(Gauge gauge)
        {
            InitializeComponent();
            InitializeUI(gauge);
        }


        #region Event Handlers

        private void btnLog_Click(object sender, EventArgs e)
        {
            // Every button handler first makes this panel the selected meter, so later steps act
            // on the device the user clicked.
            if (!Selected)
            {
                SelectMe();
            }

            // A record name is only asked for when recording is about to start and the picker
            // requires one; cancelling the dialog or leaving the name empty returns before Log, so
            // recording does not start.
            if (!LogFlag && DataPickerInstance.IsRecordName)
            {
                frmRecordNameEditor frm = new frmRecordNameEditor(MeterInfo.GaugeType, true);
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK && !string.IsNullOrEmpty(frm.RecordName))
                {
                    DataPickerInstance.RecordName = frm.RecordName;

                    // Collapses the channel selector to zero width once a name has been accepted.
                    this.selectChannelUserControl.Width = 0;
                }
                else
                {
                    return;
                }
            }
            Log(!LogFlag);
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }

            // When ShowLogMsg returns true the settings dialog is not opened.
            if (ShowLogMsg())
            {
                return;
            }

            frmCollectSetting setting = new frmCollectSetting(MeterInfo);
            setting.SelectedTabPage = 0;
            if (setting.ShowDialog() == DialogResult.OK)
            {
                ShowScaledMarker(MeterInfo);
                // Changed sampling intervals while recording need a full restart of collection;
                // otherwise only the progress range is refreshed from the new total time.
                if (setting.ModifiedIntervals && LogFlag)
                {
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
            // Exporting and clearing are refused while recording and show the same wait prompt.
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The data manager is opened for this device's serial number.
            frmDataManager frm = new frmDataManager(MeterInfo.SN);
            frm.ShowDialog();
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
            // Upload only shows the unsupported-function message; ChangeButtonState also keeps
            // this button disabled.
            MessageBox.Show(LangService.Resources["UnSupportFunction"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Offline devices are ignored. LogFlag is false at this point, so ReCollect only
            // resets the charts and progress and does not restart the picker.
            if (MeterInfo.Status != MeterStatus.Online)
            {
                return;
            }

            ReCollect();
        }
        /// <summary>
        /// Counts recording time in seconds on the progress bar and stops recording when the
        /// configured total is passed. This only runs when a test time has been set.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (LogFlag)
            {
                if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null)
                {
                    if (!DataPickerInstance.CollectSetting.NoSetTestTime)
                    {
                        // With the 1000 ms interval each tick adds 1, so the bar's Value is the
                        // number of elapsed seconds.
                        int idx = progressBarEx1.Value + timer1.Interval / 1000;
                        if (idx >= progressBarEx1.Minimum && idx <= progressBarEx1.Maximum)
                        {
                            progressBarEx1.Value = idx;

                            #region 计算已运行时间并显示说明文字

                            // Splits seconds into h:m:s, e.g. 3725 gives hours 1, minutes 2
                            // (3725−3600=125, 125/60), seconds 5, shown as 00:01:02:05.
                            int elapsed = idx;
                            int hours = elapsed / 3600;
                            int minutes = (elapsed - hours * 3600) / 60;
                            int seconds = elapsed - hours * 3600 - minutes * 60;

                            // The first line shows the configured duration as days:hours:minutes
                            // with seconds fixed at 00.
                            string info = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], DataPickerInstance.CollectSetting.TotalDays, DataPickerInstance.CollectSetting.TotalHours, DataPickerInstance.CollectSetting.TotalMinutes));
                            info += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hours, minutes, seconds);
                            toolTip.SetToolTip(this.progressBarEx1, info);

                            #endregion
                        }
                        else if (idx > progressBarEx1.Maximum)
                        {
                            Log(false);
                        }
                    }
                }
            }
        }
        #endregion
        #region Public Methods


        /// <summary>
        /// Online devices keep the log button enabled so recording can always be stopped. While
        /// recording, every other button is disabled. Upload is always disabled, and every button
        /// is disabled when the device is offline.
        /// </summary>
        public void ChangeButtonState()
        {
            if (MeterInfo.Status == MeterStatus.Online)
            {
                btnLog.Enabled = true;
                btnSet.Enabled = !LogFlag;
                btnClear.Enabled = !LogFlag;

                btnExport.Enabled = !LogFlag;
                btnUpload.Enabled = false;

                btnHelper.Enabled = !LogFlag;
            }
            else
            {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;

                btnExport.Enabled = false;
                btnUpload.Enabled = false;

                btnHelper.Enabled = false;
            }
        }
        #endregion


        #region 拖放操作

        /// <summary>
        /// Stores the press point as the origin for the drag threshold and re-arms dragging.
        /// </summary>
        private void UcMeter_MouseDown(object sender, MouseEventArgs e)
        {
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
                return;

            // A radius of 0 or less turns dragging off. The squared distance moved is compared
            // with radius itself, so with radius 25 a 6-pixel move (36) starts a drag.
            if (e.Button == MouseButtons.Left && radius > 0)
            {
                var x = moveStartX - e.X;
                var y = moveStartY - e.Y;
                if (x * x + y * y > radius)
                {
                    // DoDragDrop blocks until the drop ends. IsDragging is set afterwards so
                    // further moves start no new drag until the next MouseDown.
                    DragDropEffects dde1 = DoDragDrop(this,
                 DragDropEffects.Copy | DragDropEffects.Move
                 | DragDropEffects.Link | DragDropEffects.Scroll);

                    IsDragging = true;
                }
            }
        }
        #endregion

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

        public override void SelectedSetFunction()
        {
            ChangeButtonState();
        }

        public override void Log(bool startup)
        {
            // Logged before the thread check, so a call made from another thread is logged once by
            // the caller and again after Invoke.
            LogWrapper.Info(string.Format("Recording {0}......", startup ? "Enable" : "Stop"));

            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(Log), new object[] { startup });
                return;
            }

            // Starting is refused while offline, but stopping is always allowed.
            if ((MeterInfo.Status != MeterStatus.Online) && startup)
            {
                return;
            }

            try
            {
                // Makes UpdateUI drop incoming samples while the charts are cleared and rebuilt;
                // finally clears the flag even if a step throws.
                this.Waitting = true;

                if (startup)
                {
                    // All three charts share one time origin so their time axes line up from the
                    // start of recording.
                    ChartElectricity.OriTime = ChartTemperature.OriTime = ChartPressure.OriTime = DateTime.Now;
                    this.progressBarEx1.Minimum = 0;
                    // Integer division: for example TotalSeconds 90 gives 90/60 = 1, so Maximum is
                    // 100.
                    this.progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                    this.progressBarEx1.Value = 0;
                    ClearCurve();
                    InitializeCurve();
                    InitCurveScale();
                    this.DataPickerInstance.SetInitPickPara();
                    // NaN marks the running sum as not yet started for the new recording.
                    this.MeterInfo.Sum = double.NaN;
                }
                // The flag is set only after the reset, so the picker starts logging onto empty
                // curves.
                this.LogFlag = startup;
                if (this.LogFlag)
                {
                    this.DataPickerInstance.Log();
                }

            }
            catch (Exception ex1)
            {
                LogWrapper.Exception(ex1);
            }
            finally
            {
                this.Waitting = false;
            }
        }

        public override void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), new object[] { logflag });
                return;
            }

            // The Tag is where the recording state is kept; LogFlagGetFunction compares it with
            // "1".
            this.btnLog.Tag = logflag ? "1" : "0";

            // The progress bar is only shown while recording and only when a test time has been
            // set; with no picker or no settings it stays hidden.
            if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null)
            {
                if (!DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    progressBarEx1.Visible = logflag;
                }
                else
                {
                    progressBarEx1.Visible = false;
                }
            }
            else
            {
                progressBarEx1.Visible = false;
            }

            if (logflag)
            {
                this.btnLog.Image = Properties.Resources.ballred;
                this.progressBarEx1.Minimum = 0;
                // Resets the range to the total in seconds, matching the one-per-second increments
                // in timer1_Tick.
                this.progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                this.progressBarEx1.Value = 0;
                timer1.Start();
            }
            else
            {
                this.btnLog.Image = Properties.Resources.ballgreen;
                timer1.Stop();
            }
        }

        public override bool LogFlagGetFunction()
        {
            // Throws if Tag is null; the designer sets it to "0" at start.
            return this.btnLog.Tag.ToString().Equals("1");
        }

        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
                return;
            }
            // Makes this panel the main form's selected meter and moves keyboard focus to its info
            // panel.
            this.MainForm.SelectedUcMeter = this;
            this.panelInfo.Focus();
            this.panelInfo.Select();
            this.ActiveControl = panelInfo;

            ApplyChartStyle(true);

            // _Selected is set before the notification and button refresh so that both see this
            // panel as selected.
            _Selected = true;

            SelectedItemChangedFun();
            ChangeButtonState();
        }

        public override void ReCollect()
        {
            LogWrapper.Info("ReCollect Data......");

            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(ReCollect));
                return;
            }

            try
            {
                this.Waitting = true;

                IsRecollect = true;
                // Samples buffered during a pause belong to the old run; clearing them keeps them
                // from being replayed onto the new curves.
                if (PauseCollection != null && PauseCollection.Count > 0)
                {
                    PauseCollection.Clear();
                }

                // The loop body runs exactly once.
                do
                {
                    ChartElectricity.OriTime = ChartTemperature.OriTime = ChartPressure.OriTime = DateTime.Now;
                    this.progressBarEx1.Minimum = 0;
                    this.progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    this.progressBarEx1.Value = 0;

                    ClearCurve();
                    InitializeCurve();
                    InitCurveScale();

                    this.MeterInfo.Sum = double.NaN;
                    // Resets the gauge's pressure-unit table along with the curves and sum.
                    MeterInfo.InitPressureUnitDict();

                    // The picker is only restarted when recording is active; otherwise just the
                    // display is reset.
                    if (this.LogFlag)
                    {
                        DataPickerInstance.SetInitPickPara();
                        DataPickerInstance.Log();
                    }
                } while (false);


            }
            catch (Exception ex1)
            {
                LogWrapper.Exception(ex1);
            }
            finally
            {
                this.Waitting = false;
            }
        }

        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            // Checked before the thread switch, so samples that arrive during a reset are
            // discarded and not queued.
            if (Waitting)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateUIDelegate(UpdateUI), new object[] { showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge });
                return;
            }

            if (!this.MainForm.PauseUpdateUI)
            {
                this.ShowScaledMarker(pGauge);

                ChangeButtonState();

                // While paused, samples are kept as (count, time, gauge) tuples. On resume the
                // buffered ones are drawn in order and the buffer is emptied.
                if (IsPause)
                {
                    PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                }
                else
                {
                    if (PauseCollection != null && PauseCollection.Count > 0)
                    {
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

                // Processes pending window messages so the panel repaints between samples.
                Application.DoEvents();
            }

        }

        public override void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), new object[] { reset });
                return;
            }
            // Only acts while recording and when a reset is requested.
            if (LogFlag)
            {
                if (reset)
                {
                    this.progressBarEx1.Visible = !DataPickerInstance.CollectSetting.NoSetTestTime;
                    int new_value = DataPickerInstance.CollectSetting.TotalSeconds;
                    // Lowers Value before Maximum shrinks, so Value stays within range; e.g. Value
                    // 500 with a new total of 300 gives Value 300, then Maximum 300.
                    if (this.progressBarEx1.Value > new_value)
                    {
                        this.progressBarEx1.Value = new_value;
                    }
                    this.progressBarEx1.Maximum = new_value;
                }
            }
        }


        public override void SetNoValueShow()
        {
            LogWrapper.Info(MeterInfo.SN + "_SetNoValueShow");

            // Always goes through Invoke, even when already on the UI thread.
            this.Invoke(new MethodInvoker(() =>
            {
                ChangeButtonState();
            }));
        }


        #region Private Methods
        private void InitializeUI(Gauge gauge)
        {

            // Fixed panel height, set before the styles and contents are applied.
            this.Height = 115; 

            #region 双缓存

            // Paints the whole control into an off-screen buffer during WM_PAINT, which stops
            // flicker when charts redraw.
            this.SetStyle(
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
          ControlStyles.AllPaintingInWmPaint |
          ControlStyles.OptimizedDoubleBuffer, true);

            this.UpdateStyles();


            #endregion

            // The Bluetooth icon is shown only for BLE connections.
            BLETag.Visible = gauge.MachineInstance.IsBLEConnect;

            btnUpload.Enabled = false;

            BrareLia.BizLogic.DeviceProfile dp = new DeviceProfile(gauge);
            gauge.DeviceProfile = dp;

            // MeterInfo must be set before the picker is created, because the picker receives this
            // control and works from it.
            MeterInfo = gauge;
            MeterInfo.SetMeterControl(this);
            this.DataPickerInstance = new DataPickerDPCEX_PGC(this);
            
            // Blocks on the device's version query until it completes. A leading "DPC-EX" is
            // removed, so "DPC-EX 1.2" is shown as "1.2".
            string version = (((gauge.MachineInstance as MachineDPCEX_PGC).DeviceInstance as Selbera.Comm.Devices.DPCEXBase).GetVersion().Result);
            if(version.Contains("DPC-EX"))
            {
                version = version.Replace("DPC-EX","").Trim();
            }

            labModel.Text = LangService.Resources["Device_Type"] + ": " + gauge.GaugeType;
            labSN.Text = LangService.Resources["Device_SN"] + ": " + gauge.SN;
            // labRange shows the port name and labState the firmware version, whatever their names
            // suggest.
            labRange.Text = LangService.Resources["Device_Address"] + ": " + gauge.PortName;
            labState.Text = LangService.Resources["Device_Version"] + ": " + version;

            toolTip.SetToolTip(this.btnLog, LangService.Resources["Log"]);
            toolTip.SetToolTip(this.btnSet, LangService.Resources["Set"]);
            toolTip.SetToolTip(this.btnExport, LangService.Resources["Export"]);
            toolTip.SetToolTip(this.btnUpload, LangService.Resources["Upload"]);
            toolTip.SetToolTip(this.btnClear, LangService.Resources["Clear"]);
            toolTip.SetToolTip(btnHelper, LangService.Resources["ChannelName"]);

            InitializeSelectChannel(DeviceTypeEnum.DPCEX_PGC);

            InitializeCurve();


            #region 

            LogWrapper.Info("GetAllControls start...");

            // Hooks the press and move handlers on every child control so a drag can start from
            // anywhere on the panel, not only its bare background.
            List<Control> AllControls = GetAllControls((Control)this);

            for (int i = 0; i < AllControls.Count; i++)
            {
                AllControls[i].MouseDown += UcMeter_MouseDown;
                AllControls[i].MouseMove += UcMeter_MouseMove;
                AllControls[i].MouseDown += UcMeter_MouseDown;
            }


            #endregion
            ChnnelConfigure();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The channel selector is added to the chart panel only after the base load has run.
            base.OnLoad(e);
            ChartViewPanel.Controls.Add(this.selectChannelUserControl);
        }

        #endregion

        private void btnHelper_Click(object sender, EventArgs e)
        {
            // Only resizes the channel selector; unlike the other buttons it does not select this
            // panel first.
            ChangeChannelWidth();
        }

    }
}
