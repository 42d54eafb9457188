/*
 * Shows one DPC-EX gauge as a WinForms card with device details, a row of action buttons and a
 * logging progress bar, and drives recording through a DataPickerDPCEX_DPC created in
 * InitializeUI. Each button handler first selects the card, then calls Log, ReCollect, a settings
 * or export dialog, or the base channel helpers. Recording state lives in btnLog.Tag:
 * OnLogFlagChanging writes it and LogFlagGetFunction reads it. A one-second timer advances the
 * progress bar and ends recording once the bar would pass its maximum. Methods that check
 * InvokeRequired re-run themselves on the UI thread, and the Waitting flag set during Log and
 * ReCollect makes UpdateUI drop incoming samples while the charts are being reset.
 */
namespace BrareLia.Module
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Selbera.Comm.Devices;
    using Selbera.Domain.Mechanics;
    using Selbera.Domain.Thermology;
    using BrareLia;
    using BrareLia.BizLogic;
    using BrareLia.Controls;
    using BrareLia.Forms;
    using BrareLia.IOComm;
    using BrareLia.Model;
    using BrareLia.Properties;

    public class UcMeterDPCEX_DPC : UcMeterDPCEXBase
    {
        private Panel panelInfo;
        private Panel panel2;
        private Label labRange;
        private Label labSN;
        private Label labModel;
        private TableLayoutPanel panelButtons;
        private ExButton btnHelper;
        /// <summary>
        /// Its Tag holds the recording state as the string "1" or "0", and its image switches
        /// between green and red with that state.
        /// </summary>
        private ExButton btnLog;
        private ExButton btnUpload;
        private ExButton btnExport;
        private ExButton btnSet;
        private Label labState;
        private Panel PanelChannels;
        /// <summary>
        /// Counts elapsed recording seconds; timer1_Tick adds one per tick and stops recording when
        /// the next step would pass Maximum.
        /// </summary>
        private ProgressBarEx progressBarEx1;
        private ToolTip toolTip;
        /// <summary>
        /// Ticks every 1000 ms while recording; it is started and stopped in OnLogFlagChanging.
        /// </summary>
        private Timer timer1;
        private Panel panel3;
        private ExButton btnClear;
        private Panel panel1;
        private Panel BLETag;
        /// <summary>
        /// Owns the tooltip and timer so Dispose releases them together.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first, because InitializeUI writes to the labels, buttons
        /// and tooltip that it creates.
        /// </summary>
        public UcMeterDPCEX_DPC(Gauge gauge)
        {
            this.InitializeComponent();
            this.InitializeUI(gauge);
        }

        /// <summary>
        /// When recording is about to start and the picker asks for a record name, the editor
        /// dialog must return OK with a non-empty name, or the click ends without toggling
        /// recording. Stopping never shows the dialog.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            if (!base.Selected)
            {
                this.SelectMe();
            }
            if (!base.LogFlag && base.DataPickerInstance.IsRecordName)
            {
                frmRecordNameEditor editor = new frmRecordNameEditor(base.MeterInfo.GaugeType, true);
                editor.ShowDialog();
                if ((editor.DialogResult != DialogResult.OK) || string.IsNullOrEmpty(editor.RecordName))
                {
                    return;
                }
                base.DataPickerInstance.RecordName = editor.RecordName;
                this.selectChannelUserControl.Width = 0;
            }
            // Toggles recording: true starts it when it is stopped, false stops it when it is
            // running.
            this.Log(!base.LogFlag);
        }

        /// <summary>
        /// The dialog opens only when ShowLogMsg returns false. After OK, a change of sampling
        /// intervals during recording restarts collection through ReCollect. Any other accepted
        /// change only re-applies the chart style, which resizes the progress bar to the new total
        /// time.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            if (!base.Selected)
            {
                this.SelectMe();
            }
            if (!this.ShowLogMsg())
            {
                frmCollectSetting setting = new frmCollectSetting(base.MeterInfo);
                setting.SelectedTabPage = 0;
                if (setting.ShowDialog() == DialogResult.OK)
                {
                    this.ShowScaledMarker(base.MeterInfo);
                    if (setting.ModifiedIntervals && base.LogFlag)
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
        /// Opens the data manager for this gauge's serial number, unless ShowLogMsg returns true.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!base.Selected)
            {
                this.SelectMe();
            }
            if (!this.ShowLogMsg())
            {
                new frmDataManager(base.MeterInfo.SN).ShowDialog();
            }
        }

        /// <summary>
        /// Always reports the function as unsupported; InitializeUI and ChangeButtonState also keep
        /// this button disabled.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (!base.Selected)
            {
                this.SelectMe();
            }
            MessageBox.Show(LangService.Resources["UnSupportFunction"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Resets the charts and collection state only when ShowLogMsg returns false and the gauge
        /// is online.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!base.Selected)
            {
                this.SelectMe();
            }
            if (!this.ShowLogMsg() && (base.MeterInfo.Status == MeterStatus.Online))
            {
                this.ReCollect();
            }
        }

        /// <summary>
        /// The interval is 1000 ms, so each tick adds 1 to the bar's value, which counts seconds.
        /// For example, a value of 3725 gives hour 3725/3600 = 1, minute (3725-3600)/60 = 2 and
        /// second 5, shown as 00:01:02:05 under the configured duration. When the next step would
        /// pass Maximum, recording stops through Log(false). Nothing happens unless recording is on
        /// and a test time is set.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (((base.LogFlag && (base.DataPickerInstance != null)) && ((base.DataPickerInstance.CollectSetting != null) && !base.DataPickerInstance.CollectSetting.NoSetTestTime)) && ((this.progressBarEx1.Value + (this.timer1.Interval / 0x3e8)) >= this.progressBarEx1.Minimum))
            {
                if ((this.progressBarEx1.Value + (this.timer1.Interval / 0x3e8)) <= this.progressBarEx1.Maximum)
                {
                    this.progressBarEx1.Value += this.timer1.Interval / 0x3e8;
                    int time = this.progressBarEx1.Value;
                    int hour = time / 0xe10;
                    int minute = (time - (hour * 0xe10)) / 60;
                    int second = ((time - (hour * 0xe10)) - (minute * 60)) % 60;
                    string tip = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], base.DataPickerInstance.CollectSetting.TotalDays, base.DataPickerInstance.CollectSetting.TotalHours, base.DataPickerInstance.CollectSetting.TotalMinutes), new object[0]);
                    tip = tip + string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hour, minute, second);
                    this.toolTip.SetToolTip(this.progressBarEx1, tip);
                }
                else if ((this.progressBarEx1.Value + (this.timer1.Interval / 0x3e8)) > this.progressBarEx1.Maximum)
                {
                    this.Log(false);
                }
            }
        }

        /// <summary>
        /// Button enablement is recalculated on every repaint of the info panel. It matches
        /// ChangeButtonState, except that btnUpload is left as it is.
        /// </summary>
        private void panelInfo_Paint(object sender, PaintEventArgs e)
        {
            if (base.MeterInfo.Status == MeterStatus.Online)
            {
                this.btnLog.Enabled = true;
                this.btnSet.Enabled = !base.LogFlag;
                this.btnClear.Enabled = !base.LogFlag;
                this.btnExport.Enabled = !base.LogFlag;
                this.btnHelper.Enabled = !base.LogFlag;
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
        /// Records the press point for the drag threshold and clears IsDragging, so a new drag can
        /// start.
        /// </summary>
        private void UcMeter_MouseDown(object sender, MouseEventArgs e)
        {
            this.moveStartX = e.X;
            this.moveStartY = e.Y;
            this.IsDragging = false;
        }

        /// <summary>
        /// A drag starts once the squared distance from the press point exceeds radius. With radius
        /// 25, a 6-pixel move starts it (36 &gt; 25) and a 5-pixel move does not. A radius of 0 or
        /// less disables dragging. IsDragging stops repeated DoDragDrop calls until the next mouse
        /// down or up.
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (!this.IsDragging && (e.Button == MouseButtons.Left))
            {
                if (this.radius > 0)
                {
                    int dx = this.moveStartX - e.X;
                    int dy = this.moveStartY - e.Y;
                    if (((dx * dx) + (dy * dy)) > this.radius)
                    {
                        this.DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                        this.IsDragging = true;
                    }
                }
            }
        }

        private void UcMeter_MouseUp(object sender, MouseEventArgs e)
        {
            this.IsDragging = false;
        }

        private void UcMeter_Click(object sender, EventArgs e)
        {
            if (!base.Selected)
            {
                this.SelectMe();
            }
        }

        private void UcMeter_Load(object sender, EventArgs e)
        {
            base.IsLoad = true;
        }

        /// <summary>
        /// Runs once from the constructor. MeterInfo is assigned and linked to this control before
        /// the data picker is built from this control. The gauge's MachineInstance must be a
        /// MachineDPCEX_DPC whose DeviceInstance is a DPCEXBase, or the version read fails.
        /// GetVersion is awaited synchronously through Result, so the constructor blocks until the
        /// device answers.
        /// </summary>
        private void InitializeUI(Gauge gauge)
        {
            base.Height = 115;
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            base.UpdateStyles();
            this.BLETag.Visible = gauge.MachineInstance.IsBLEConnect;
            this.btnUpload.Enabled = false;
            DeviceProfile profile = new DeviceProfile(gauge);
            gauge.DeviceProfile = profile;
            base.MeterInfo = gauge;
            base.MeterInfo.SetMeterControl(this);
            base.DataPickerInstance = new DataPickerDPCEX_DPC(this);
            string version = ((DPCEXBase) (gauge.MachineInstance as MachineDPCEX_DPC).DeviceInstance).GetVersion().Result;
            // Strips the "DPC-EX" model prefix, so only the rest of the version string is shown.
            if (version.Contains("DPC-EX"))
            {
                version = version.Replace("DPC-EX", "").Trim();
            }
            this.labModel.Text = LangService.Resources["Device_Type"] + ": " + gauge.GaugeType;
            this.labSN.Text = LangService.Resources["Device_SN"] + ": " + gauge.SN;
            this.labRange.Text = LangService.Resources["Device_Address"] + ": " + gauge.PortName;
            this.labState.Text = LangService.Resources["Device_Version"] + ": " + version;
            this.toolTip.SetToolTip(this.btnLog, LangService.Resources["Log"]);
            this.toolTip.SetToolTip(this.btnSet, LangService.Resources["Set"]);
            this.toolTip.SetToolTip(this.btnExport, LangService.Resources["Export"]);
            this.toolTip.SetToolTip(this.btnUpload, LangService.Resources["Upload"]);
            this.toolTip.SetToolTip(this.btnClear, LangService.Resources["Clear"]);
            this.toolTip.SetToolTip(this.btnHelper, LangService.Resources["ChannelName"]);
            base.InitializeSelectChannel(DeviceTypeEnum.DPCEX_DPC);
            base.InitializeCurve();
            LogWrapper.Info("GetAllControls start...");
            // Mouse handlers go on every nested control, so pressing and dragging anywhere on the
            // card, not only its background, starts a drag.
            List<Control> controls = base.GetAllControls(this);
            for (int i = 0; i < controls.Count; i++)
            {
                controls[i].MouseDown += new MouseEventHandler(this.UcMeter_MouseDown);
                controls[i].MouseMove += new MouseEventHandler(this.UcMeter_MouseMove);
                controls[i].MouseUp += new MouseEventHandler(this.UcMeter_MouseUp);
            }
            base.ChnnelConfigure();
        }

        /// <summary>
        /// Acts only when recording is on and reset is true. Value is clamped before Maximum is
        /// lowered, so it never lies above the new maximum. For example, value 500 with
        /// TotalSeconds 300 becomes value 300, then maximum 300.
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            if (base.InvokeRequired)
            {
                base.Invoke(new ApplyChartStyleDelegate(this.ApplyChartStyle), new object[] { reset });
            }
            else if (base.LogFlag && reset)
            {
                this.progressBarEx1.Visible = !base.DataPickerInstance.CollectSetting.NoSetTestTime;
                int maximum = base.DataPickerInstance.CollectSetting.TotalSeconds;
                if (this.progressBarEx1.Value > maximum)
                {
                    this.progressBarEx1.Value = maximum;
                }
                this.progressBarEx1.Maximum = maximum;
            }
        }

        private void btnHelper_Click(object sender, EventArgs e)
        {
            base.ChangeChannelWidth();
        }

        /// <summary>
        /// Online gauges can always toggle recording, and the setting, clear, export and channel
        /// buttons are disabled while recording. Offline gauges have every button disabled. Upload
        /// stays disabled in both cases.
        /// </summary>
        public void ChangeButtonState()
        {
            if (base.MeterInfo.Status == MeterStatus.Online)
            {
                this.btnLog.Enabled = true;
                this.btnSet.Enabled = !base.LogFlag;
                this.btnClear.Enabled = !base.LogFlag;
                this.btnExport.Enabled = !base.LogFlag;
                this.btnUpload.Enabled = false;
                this.btnHelper.Enabled = !base.LogFlag;
            }
            else
            {
                this.btnLog.Enabled = false;
                this.btnSet.Enabled = false;
                this.btnClear.Enabled = false;
                this.btnExport.Enabled = false;
                this.btnUpload.Enabled = false;
                this.btnHelper.Enabled = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Buttons sit in the even columns 0 to 10 of the table, btnLog starts
        /// with Tag "0" (not recording), and the timer interval of 1000 ms is the divisor
        /// timer1_Tick relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UcMeterDPCEX_DPC));
            this.panelInfo = new Panel();
            this.panel1 = new Panel();
            this.BLETag = new Panel();
            this.labState = new Label();
            this.labRange = new Label();
            this.labSN = new Label();
            this.labModel = new Label();
            this.panel3 = new Panel();
            this.panel2 = new Panel();
            this.panelButtons = new TableLayoutPanel();
            this.btnLog = new ExButton();
            this.btnSet = new ExButton();
            this.btnHelper = new ExButton();
            this.btnClear = new ExButton();
            this.btnExport = new ExButton();
            this.btnUpload = new ExButton();
            this.PanelChannels = new Panel();
            this.progressBarEx1 = new ProgressBarEx();
            this.toolTip = new ToolTip(this.components);
            this.timer1 = new Timer(this.components);
            this.panelInfo.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.PanelChannels.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.BackColor = Color.Transparent;
            this.panelInfo.Controls.Add(this.panel1);
            this.panelInfo.Controls.Add(this.labState);
            this.panelInfo.Controls.Add(this.labRange);
            this.panelInfo.Controls.Add(this.labSN);
            this.panelInfo.Controls.Add(this.labModel);
            this.panelInfo.Controls.Add(this.panel3);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Paint += new PaintEventHandler(this.panelInfo_Paint);
            this.panelInfo.Click += new EventHandler(this.UcMeter_Click);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.BLETag);
            this.panel1.Name = "panel1";
            resources.ApplyResources(this.BLETag, "BLETag");
            this.BLETag.BackColor = Color.Transparent;
            this.BLETag.BackgroundImage = Resources.bluetooth;
            this.BLETag.Name = "BLETag";
            resources.ApplyResources(this.labState, "labState");
            this.labState.Name = "labState";
            resources.ApplyResources(this.labRange, "labRange");
            this.labRange.Name = "labRange";
            resources.ApplyResources(this.labSN, "labSN");
            this.labSN.Name = "labSN";
            resources.ApplyResources(this.labModel, "labModel");
            this.labModel.Name = "labModel";
            this.panel3.BackgroundImage = Resources.iDPCEX;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = Color.Transparent;
            this.panel2.Controls.Add(this.panelButtons);
            this.panel2.Name = "panel2";
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.BackColor = SystemColors.GradientInactiveCaption;
            this.panelButtons.Controls.Add(this.btnLog, 0, 0);
            this.panelButtons.Controls.Add(this.btnSet, 2, 0);
            this.panelButtons.Controls.Add(this.btnHelper, 10, 0);
            this.panelButtons.Controls.Add(this.btnClear, 8, 0);
            this.panelButtons.Controls.Add(this.btnExport, 4, 0);
            this.panelButtons.Controls.Add(this.btnUpload, 6, 0);
            this.panelButtons.ForeColor = SystemColors.ControlText;
            this.panelButtons.Name = "panelButtons";
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.AdjustImageLocation = new Point(0, 0);
            this.btnLog.BackColor = Color.Transparent;
            this.btnLog.CloseIcon = Resources.delete;
            this.btnLog.Image = Resources.ballgreen;
            this.btnLog.Name = "btnLog";
            this.btnLog.Press = false;
            this.btnLog.PressEnable = false;
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Tag = "0";
            this.btnLog.Click += new EventHandler(this.btnLog_Click);
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.AdjustImageLocation = new Point(0, 0);
            this.btnSet.BackColor = Color.Transparent;
            this.btnSet.CloseIcon = (Image) resources.GetObject("btnSet.CloseIcon");
            this.btnSet.Image = Resources.applications;
            this.btnSet.Name = "btnSet";
            this.btnSet.Press = false;
            this.btnSet.PressEnable = false;
            this.btnSet.ShowCloseIcon = false;
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            resources.ApplyResources(this.btnHelper, "btnHelper");
            this.btnHelper.AdjustImageLocation = new Point(0, 0);
            this.btnHelper.BackColor = Color.Transparent;
            this.btnHelper.CloseIcon = (Image) resources.GetObject("btnHelper.CloseIcon");
            this.btnHelper.Image = Resources.find32;
            this.btnHelper.Name = "btnHelper";
            this.btnHelper.Press = false;
            this.btnHelper.PressEnable = false;
            this.btnHelper.ShowCloseIcon = false;
            this.btnHelper.Click += new EventHandler(this.btnHelper_Click);
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.AdjustImageLocation = new Point(0, 0);
            this.btnClear.BackColor = Color.Transparent;
            this.btnClear.CloseIcon = (Image) resources.GetObject("btnClear.CloseIcon");
            this.btnClear.Image = Resources.cut;
            this.btnClear.Name = "btnClear";
            this.btnClear.Press = false;
            this.btnClear.PressEnable = false;
            this.btnClear.ShowCloseIcon = false;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.AdjustImageLocation = new Point(0, 0);
            this.btnExport.BackColor = Color.Transparent;
            this.btnExport.CloseIcon = (Image) resources.GetObject("btnExport.CloseIcon");
            this.btnExport.Image = Resources.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Press = false;
            this.btnExport.PressEnable = false;
            this.btnExport.ShowCloseIcon = false;
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.AdjustImageLocation = new Point(0, 0);
            this.btnUpload.BackColor = Color.Transparent;
            this.btnUpload.CloseIcon = (Image) resources.GetObject("btnUpload.CloseIcon");
            this.btnUpload.Image = Resources.upload;
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.btnUpload.ShowCloseIcon = false;
            this.btnUpload.Click += new EventHandler(this.btnUpload_Click);
            resources.ApplyResources(this.PanelChannels, "PanelChannels");
            this.PanelChannels.BackColor = Color.Transparent;
            this.PanelChannels.Controls.Add(this.progressBarEx1);
            this.PanelChannels.Name = "PanelChannels";
            resources.ApplyResources(this.progressBarEx1, "progressBarEx1");
            this.progressBarEx1.MarqueePercentage = 0x19;
            this.progressBarEx1.MarqueeSpeed = 30;
            this.progressBarEx1.MarqueeStep = 1;
            this.progressBarEx1.Maximum = 100;
            this.progressBarEx1.Minimum = 0;
            this.progressBarEx1.Name = "progressBarEx1";
            this.progressBarEx1.ProgressPadding = 0;
            this.progressBarEx1.ProgressType = ProgressType.Smooth;
            this.progressBarEx1.ShowPercentage = false;
            this.progressBarEx1.Value = 0x12;
            this.timer1.Interval = 0x3e8;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.Fixed3D;
            base.Controls.Add(this.PanelChannels);
            base.Controls.Add(this.panel2);
            base.Controls.Add(this.panelInfo);
            this.DisplayPressure = (Pressure) resources.GetObject("$this.DisplayPressure");
            this.DisplayTemperature = (Temperature) resources.GetObject("$this.DisplayTemperature");
            base.Name = "UcMeterDPCEX_DPC";
            base.Load += new EventHandler(this.UcMeter_Load);
            base.MouseDown += new MouseEventHandler(this.UcMeter_MouseDown);
            base.MouseMove += new MouseEventHandler(this.UcMeter_MouseMove);
            base.MouseUp += new MouseEventHandler(this.UcMeter_MouseUp);
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.PanelChannels.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The channel selector is placed into the chart panel only after base loading, when
        /// ChartViewPanel is available.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            base.ChartViewPanel.Controls.Add(base.selectChannelUserControl);
        }

        /// <summary>
        /// The info log line is written before the thread check, so a call from a worker thread
        /// writes it twice. Starting is ignored while the gauge is offline, but stopping always
        /// proceeds. Waitting stays true for the whole reset, so UpdateUI drops samples until the
        /// finally block clears it.
        /// </summary>
        public override void Log(bool startup)
        {
            LogWrapper.Info(string.Format("Recording {0}......", startup ? "Enable" : "Stop"));
            if (base.InvokeRequired)
            {
                base.Invoke(new SetLogValueDelegate(this.Log), new object[] { startup });
            }
            else
            {
                if (!(base.MeterInfo.Status != MeterStatus.Online) || !startup)
                {
                    try
                    {
                        base.Waitting = true;
                        if (startup)
                        {
                            // All three charts share one origin time, so their time axes line up
                            // from the start of recording.
                            base.ChartElectricity.OriTime = base.ChartTemperature.OriTime = base.ChartPressure.OriTime = DateTime.Now;
                            this.progressBarEx1.Minimum = 0;
                            this.progressBarEx1.Maximum = (base.DataPickerInstance.CollectSetting.TotalSeconds / 60) * 100;
                            this.progressBarEx1.Value = 0;
                            base.ClearCurve();
                            base.InitializeCurve();
                            base.InitCurveScale();
                            base.DataPickerInstance.SetInitPickPara();
                            base.MeterInfo.Sum = double.NaN;
                        }
                        base.LogFlag = startup;
                        if (base.LogFlag)
                        {
                            base.DataPickerInstance.Log();
                        }

                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                    finally
                    {
                        base.Waitting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reads recording state from the button tag that OnLogFlagChanging writes.
        /// </summary>
        public override bool LogFlagGetFunction()
        {
            return this.btnLog.Tag.ToString().Equals("1");
        }

        /// <summary>
        /// The progress bar is shown only when a collect setting exists without NoSetTestTime.
        /// Starting sets the bar's range to 0 to TotalSeconds and starts the timer; stopping only
        /// stops the timer and leaves the bar's value as it is.
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (base.InvokeRequired)
            {
                base.Invoke(new SetLogValueDelegate(this.OnLogFlagChanging), new object[] { logflag });
            }
            else
            {
                this.btnLog.Tag = logflag ? "1" : "0";
                if (((base.DataPickerInstance != null) && (base.DataPickerInstance.CollectSetting != null)) && !base.DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    this.progressBarEx1.Visible = logflag;
                }
                else
                {
                    this.progressBarEx1.Visible = false;
                }
                if (logflag)
                {
                    this.btnLog.Image = Resources.ballred;
                    this.progressBarEx1.Minimum = 0;
                    this.progressBarEx1.Maximum = base.DataPickerInstance.CollectSetting.TotalSeconds;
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
        /// Clears samples buffered during a pause, resets the chart origin times, curves, Sum and
        /// pressure-unit table, and restarts the picker only if recording is on. The Waitting and
        /// IsRecollect flags are set for the duration of the reset.
        /// </summary>
        public override void ReCollect()
        {
            LogWrapper.Info("ReCollect Data......");
            if (base.InvokeRequired)
            {
                base.Invoke(new NoParameterDelegate(this.ReCollect));
            }
            else
            {
                try
                {
                    base.Waitting = true;
                    base.IsRecollect = true;
                    if ((base.PauseCollection != null) && (base.PauseCollection.Count > 0))
                    {
                        base.PauseCollection.Clear();
                    }
                    bool done = false;
                    // The loop body runs exactly once, because done is set to true at its end.
                    while (!done)
                    {
                        base.ChartElectricity.OriTime = base.ChartTemperature.OriTime = base.ChartPressure.OriTime = DateTime.Now;
                        this.progressBarEx1.Minimum = 0;
                        this.progressBarEx1.Maximum = base.DataPickerInstance.CollectSetting.TotalSeconds;
                        this.progressBarEx1.Value = 0;
                        base.ClearCurve();
                        base.InitializeCurve();
                        base.InitCurveScale();
                        base.MeterInfo.Sum = double.NaN;
                        base.MeterInfo.InitPressureUnitDict();
                        if (base.LogFlag)
                        {
                            base.DataPickerInstance.SetInitPickPara();
                            base.DataPickerInstance.Log();
                        }
                        done = true;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    base.Waitting = false;
                }
            }
        }

        /// <summary>
        /// Refreshes button enablement when the selection state is set.
        /// </summary>
        public override void SelectedSetFunction()
        {
            this.ChangeButtonState();
        }

        /// <summary>
        /// Registers this card as the main form's selected meter and gives keyboard focus to the
        /// info panel. It then re-applies the chart style, marks itself selected, notifies the
        /// base, and refreshes the buttons.
        /// </summary>
        public override void SelectMe()
        {
            if (base.InvokeRequired)
            {
                base.Invoke(new NoParameterDelegate(this.SelectMe));
            }
            else
            {
                base.MainForm.SelectedUcMeter = this;
                this.panelInfo.Focus();
                this.panelInfo.Select();
                base.ActiveControl = this.panelInfo;
                this.ApplyChartStyle(true);
                base._Selected = true;
                base.SelectedItemChangedFun();
                this.ChangeButtonState();
            }
        }

        /// <summary>
        /// Invoke is called whether or not the caller is on the UI thread, so the button refresh
        /// always runs on the UI thread.
        /// </summary>
        public override void SetNoValueShow()
        {
            LogWrapper.Info(base.MeterInfo.SN + "_SetNoValueShow");
            base.Invoke(new MethodInvoker(() =>
            {
                this.ChangeButtonState();
            }));
        }

        /// <summary>
        /// Starts data acquisition in the picker; this card only receives results through UpdateUI.
        /// </summary>
        public override void Start()
        {
            base.DataPickerInstance.Start();
        }

        /// <summary>
        /// Samples that arrive while Waitting is set, or while the main form pauses UI updates, are
        /// dropped rather than kept. While IsPause is set, samples are buffered in PauseCollection.
        /// Once the pause ends, the buffered samples are charted in arrival order and the buffer is
        /// cleared.
        /// </summary>
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            if (!base.Waitting)
            {
                if (base.InvokeRequired)
                {
                    base.Invoke(new UpdateUIDelegate(this.UpdateUI), new object[] { showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge });
                }
                else
                {
                    if (!base.MainForm.PauseUpdateUI)
                    {
                        this.ShowScaledMarker(pGauge);
                        this.ChangeButtonState();
                        if (base.IsPause)
                        {
                            base.PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                        }
                        else if ((base.PauseCollection != null) && (base.PauseCollection.Count > 0))
                        {
                            foreach (Tuple<int, double, Gauge> t in base.PauseCollection)
                            {
                                base.AddChartValue(t.Item1, t.Item2, t.Item3);
                            }
                            base.PauseCollection.Clear();
                        }
                        else
                        {
                            base.AddChartValue(count, timeValue, pGauge);
                        }
                        // Pumps pending window messages so the card repaints between sample
                        // updates.
                        Application.DoEvents();
                    }
                }
            }
        }
    }
}
