/*
 * Shows one connected device of this type as a card control: device details, a row of action
 * buttons, a channel picker, pressure, temperature and electricity charts, and a logging progress
 * bar. Button clicks, the tick timer and calls from outside all end in Log, ReCollect or UpdateUI,
 * which reset the charts and drive the data picker created in InitializeUI. Log, ReCollect,
 * SelectMe, UpdateUI and ApplyChartStyle re-enter themselves on the UI thread through Invoke when
 * called from another thread. The Waitting flag is true while the charts are being reset, and
 * UpdateUI drops samples during that window. The logging state is stored in btnLog.Tag as "1" or
 * "0".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selbera.Comm;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.IOComm;
using BrareLia.Model;
using System.Threading;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using ConstKit.Windows.Drawing;
namespace BrareLia.Module
{
    public class UcMeterDPCEX_PTR : UcMeterDPCEXBase
    {
        private Panel panelInfo;
        private Panel panel2;
        private Label labRange;
        private Label labSN;
        private Label labModel;
        private TableLayoutPanel panelButtons;
        private Controls.ExButton btnHelper;
        private Controls.ExButton btnLog;
        private Controls.ExButton btnUpload;
        private Controls.ExButton btnExport;
        private Controls.ExButton btnSet;
        private Label labState;
        private Panel PanelChannels;
        /// <summary>
        /// Counts elapsed logging seconds; timer1_Tick advances it, and Log, ReCollect,
        /// OnLogFlagChanging and ApplyChartStyle reset or rescale its range.
        /// </summary>
        private Controls.ProgressBarEx progressBarEx1;
        private ToolTip toolTip;
        /// <summary>
        /// Fires every 1000 ms. timer1_Tick derives its one-second step from this interval, so
        /// changing it changes the step.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private Panel panel3;
        private Controls.ExButton btnClear;
        private Panel panel1;
        private Panel BLETag;
        /// <summary>
        /// Owns toolTip and timer1, so Dispose releases both with it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Construct

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gauge"></param>
        public UcMeterDPCEX_PTR(Gauge gauge)
        {
            // The designer controls must exist before InitializeUI, because it fills labels,
            // tooltips and BLETag.
            InitializeComponent();
            InitializeUI(gauge);
        }

        #endregion

        #region UI控件相关事件触发


        /// <summary>
        /// Toggles logging. Before a start it may first ask for a record name.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }

            if (!LogFlag)
            {
                // With record naming on, the user must confirm the dialog with a non-empty name.
                // Cancelling or leaving the name empty aborts the start without touching LogFlag.
                if (DataPickerInstance.IsRecordName)
                {
                    //弹出输入起始编号的窗口
                    var newForm = new BrareLia.Forms.frmRecordNameEditor(MeterInfo.GaugeType, true);
                    newForm.ShowDialog();
                    if (newForm.DialogResult != DialogResult.OK || string.IsNullOrEmpty(newForm.RecordName))
                    {
                        return;
                    }
                    else
                    {
                        DataPickerInstance.RecordName = newForm.RecordName;
                        // A width of 0 collapses the channel picker while the named recording
                        // runs.
                        selectChannelUserControl.Width = 0;
                    }
                }

            }



            // Flips the current state, so the same button both starts and stops logging.
            Log(!LogFlag);

        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }

            // Settings are locked while logging. The prompt is shown and the dialog never opens.
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var dlg = new BrareLia.Forms.frmCollectSetting(MeterInfo);
            dlg.SelectedTabPage = 0;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Scale markers are redrawn from MeterInfo after the dialog accepts, since the
                // dialog may have changed its settings.
                ShowScaledMarker(MeterInfo);
                if (dlg.ModifiedIntervals && LogFlag)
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

            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The data manager is scoped to this device by its serial number.
            var frm = new BrareLia.frmDataManager(MeterInfo.SN);
            frm.ShowDialog();
        }

        private void btnUpload_Click(object sender, EventArgs e)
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
            // The cast holds because InitializeUI assigns a DataPickerDPCEX_PTR. The using block
            // disposes the modal form once it closes.
            using (var frm = new BrareLia.Forms.frmUpload((DataPickerInstance as DataPickerDPCEX_PTR).MachineInstance))
            {
                frm.DeviceType = BrareLia.BizLogic.DeviceTypeEnum.DPCEX_PTR;
                frm.ShowDialog();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The channel picker goes into the chart area only after the base load has run.
            this.ChartViewPanel.Controls.Add(this.selectChannelUserControl);
        }
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }

            // Clearing is refused while logging and ignored while the device is offline. Otherwise
            // ReCollect wipes the curves and restarts their time origin.
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else if (MeterInfo.Status != MeterStatus.Online)
            {
                return;
            }
            ReCollect();


        }

        #endregion

        #region ProgressBarEx

        /// <summary>
        /// Runs only while logging with a set test time. Each tick adds Interval/1000 seconds,
        /// which is 1 with the 1000 ms interval.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (LogFlag && this.DataPickerInstance != null && this.DataPickerInstance.CollectSetting != null)
            {
                if (!this.DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    int val = this.progressBarEx1.Value + timer1.Interval / 1000;
                    // In range, the bar advances and the tooltip is rebuilt. Past Maximum, the
                    // planned duration has elapsed and logging stops. A value below Minimum does
                    // nothing.
                    if (val >= this.progressBarEx1.Minimum && val <= this.progressBarEx1.Maximum)
                    {
                        this.progressBarEx1.Value = val;

                        int val2 = val;
                        // Splits seconds into h:m:s. For example, val 3725 gives hours 1, minutes
                        // (3725-3600)/60 = 2 and seconds 3725-3600-120 = 5, shown as 00:01:02:05.
                        int hours = val2 / 3600;
                        int minutes = (val2 - hours * 3600) / 60;
                        int seconds = val2 - hours * 3600 - minutes * 60;
                        string text;
                        // The inner Format builds the planned-duration line from the days, hours
                        // and minutes of CollectSetting. The outer Format then runs on that
                        // already-formatted text.
                        text = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"],
                            this.DataPickerInstance.CollectSetting.TotalDays,
                            this.DataPickerInstance.CollectSetting.TotalHours,
                            this.DataPickerInstance.CollectSetting.TotalMinutes));
                        text += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hours, minutes, seconds);
                        toolTip.SetToolTip(this.progressBarEx1, text);

                    }
                    else if (val > this.progressBarEx1.Maximum)
                    {
                        Log(false);
                    }
                }

            }
        }
        #endregion

        #region 鼠标事件，拖拽触发表格移动

        /// <summary>
        /// Records where the press happened and rearms dragging for a new gesture.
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
        /// Starts a drag of the whole card once the pointer has moved far enough with the left
        /// button held. A radius of 0 or less disables dragging.
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (!IsDragging)
            {
                if (e.Button == MouseButtons.Left && radius > 0)
                {
                    int dx = this.moveStartX - e.X;
                    int dy = this.moveStartY - e.Y;

                    // The squared distance is compared with radius as it stands. For example, dx 3
                    // and dy 4 give 25, which starts a drag when radius is below 25.
                    if ((dx * dx) + (dy * dy) > radius)
                    {
                        DragDropEffects dragResult = this.DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                        // DoDragDrop returns only when the drop ends. Setting IsDragging
                        // afterwards stops further moves from starting a second drag until the
                        // next MouseDown.
                        IsDragging = true;
                    }
                }
            }
        }
        #endregion

        #region UI载入

        private void UcMeter_Load(object sender, EventArgs e)
        {
            this.IsLoad = true;

        }
        private void UcMeter_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
            }
        }

        #endregion 载入

        #region 表示层接口函数


        /// <summary>
        /// 启动测量
        /// </summary>
        public override void Start()
        {
            this.DataPickerInstance.Start();
        }



        /// <summary>
        /// 选中时的功能设置
        /// </summary>
        public override void SelectedSetFunction()
        {
            this.ChangeButtonState();
        }


        /// <summary>
        /// 改变按钮状态
        /// </summary>
        public void ChangeButtonState()
        {
            // Online: Log is always usable, and every other button is usable only while not
            // logging. Offline: every button is disabled.
            if (this.MeterInfo.Status == MeterStatus.Online)
            {
                btnLog.Enabled = true;
                btnSet.Enabled = !this.LogFlag;
                btnClear.Enabled = !LogFlag;
                btnExport.Enabled = !this.LogFlag;
                btnUpload.Enabled = !this.LogFlag;
                btnHelper.Enabled = !this.LogFlag;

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

        /// <summary>
        /// 被动触发记录函数
        /// </summary>
        public override void Log(bool startup)
        {
            // Logged before the thread check, so a call from a worker thread writes this line
            // twice, once before and once after Invoke.
            LogWrapper.Info(string.Format("Recording {0}......", startup ? "Enable" : "Stop"));
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(Log), startup);
            }
            else
            {
                // An offline device may not start logging, but a stop request still runs, so
                // logging can always be turned off.
                if (MeterInfo.Status != MeterStatus.Online) if (startup) return;
                try
                {
                    // Waitting makes UpdateUI drop incoming samples while the curves are rebuilt.
                    // The finally block clears it even when the reset throws.
                    Waitting = true;

                    if (startup)
                    {
                        // All three charts get the same origin time, so their curves share one
                        // time axis.
                        this.ChartElectricity.OriTime = this.ChartTemperature.OriTime = this.ChartPressure.OriTime = DateTime.Now;
                        progressBarEx1.Minimum = 0;
                        // Integer division by 60 drops partial minutes. For example, TotalSeconds
                        // 150 gives 2*100 = 200.
                        progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;
                        ClearCurve();
                        InitializeCurve();
                        InitCurveScale();
                        DataPickerInstance.SetInitPickPara();
                        // NaN marks that no sum has been taken for the new run yet.
                        MeterInfo.Sum = double.NaN;
                    }
                    // LogFlag is set only after the reset, and the picker starts collecting only
                    // after that.
                    LogFlag = startup;
                    if (LogFlag)
                    {
                        DataPickerInstance.Log();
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

        /// <summary>
        /// 标记开始或结束
        /// </summary>
        /// <param name="logflag"></param>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), logflag);
            }
            else
            {
                // The Tag string is the stored logging state that LogFlagGetFunction reads back.
                this.btnLog.Tag = logflag ? "1" : "0";
                if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    // The bar is shown only when a test time is set. Without a setting, or with
                    // NoSetTestTime, it stays hidden.
                    progressBarEx1.Visible = logflag;
                }
                else
                {
                    progressBarEx1.Visible = false;
                }
                if (logflag)
                {
                    btnLog.Image = BrareLia.Properties.Resources.ballred;
                    //窗口时间进度条的最大值为窗口时间长度
                    progressBarEx1.Minimum = 0;
                    // The range equals the planned run length in seconds, matching timer1_Tick's
                    // one-second step.
                    progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0;
                    timer1.Start();
                }
                else
                {
                    btnLog.Image = BrareLia.Properties.Resources.ballgreen;
                    // Stopping the timer freezes the bar at its last value.
                    timer1.Stop();
                }

            }
        }

        public override bool LogFlagGetFunction()
        {
            // Reads the state OnLogFlagChanging stored. The designer starts Tag at "0", so the
            // control reads as not logging until the first change.
            return (this.btnLog.Tag.ToString() == "1");
        }



        /// <summary>
        /// 强制选中自己
        /// </summary>
        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
            }
            else
            {
                // Registers this card as the main form's selected meter before moving focus and
                // restyling.
                this.MainForm.SelectedUcMeter = this;
                this.panelInfo.Focus();
                this.panelInfo.Select();
                this.ActiveControl = this.panelInfo;
                ApplyChartStyle(true);
                // The flag is set before SelectedItemChangedFun, so that handler already sees this
                // card as selected.
                this._Selected = true;

                SelectedItemChangedFun();
            }
        }

        /// <summary>
        /// 重新采集
        /// </summary>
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
                    // Blocks UpdateUI during the reset. IsRecollect stays set after this method
                    // returns.
                    Waitting = true;
                    IsRecollect = true;
                    // Samples buffered during a pause are dropped so they are not replayed onto
                    // the new curves.
                    if (this.PauseCollection != null && PauseCollection.Count > 0)
                    {
                        PauseCollection.Clear();
                    }
                    {
                        for (var i = 0; i == 0; i++)
                        {
                            this.ChartElectricity.OriTime = this.ChartTemperature.OriTime = this.ChartPressure.OriTime = DateTime.Now;
                            progressBarEx1.Minimum = 0;
                            progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds;
                            progressBarEx1.Value = 0;
                            ClearCurve();
                            InitializeCurve();
                            InitCurveScale();
                            MeterInfo.Sum = double.NaN;
                            //重新采集，生成新的压力表

                            MeterInfo.InitPressureUnitDict();
                            // The picker is reinitialised and restarted only while logging.
                            // Otherwise only the display is reset.
                            if (LogFlag)
                            {
                                DataPickerInstance.SetInitPickPara();
                                DataPickerInstance.Log();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    {
                        Waitting = false;
                    }
                }
            }
        }
        /// <summary>
        /// 更新UI
        /// </summary>
        /// <param name="showText"></param>
        /// <param name="showAllCurve"></param>
        /// <param name="showAbbrCurve"></param>
        /// <param name="count"></param>
        /// <param name="timeValue"></param>
        /// <param name="pGauge"></param>
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            // Samples arriving during a reset are discarded rather than queued.
            if (Waitting)
            {
                //更新中更新曲线会导致多线程问题          
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateUIDelegate(UpdateUI), showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge);
            }
            else
            {
                // While the main form pauses UI updates, the sample is discarded and the buttons
                // are left as they are.
                if (!MainForm.PauseUpdateUI)
                {
                    ShowScaledMarker(pGauge);
                    ChangeButtonState();


                    // While paused, each sample is buffered as (count, time, gauge). After the
                    // pause, the buffer is replayed in arrival order and cleared.
                    if (this.IsPause)
                    {
                        PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                    }
                    else if (PauseCollection != null && PauseCollection.Count > 0)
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
                    // Pumps pending messages so the UI stays responsive during frequent sample
                    // updates.
                    Application.DoEvents();
                }


            }
        }
        /// <param name="reset"></param>
        public override void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), reset);
            }
            else
            {
                // The bar is rescaled only when logging and a reset is asked for. Otherwise
                // nothing changes.
                if (LogFlag && reset)
                {

                    //测试的时候先不要进度条
                    progressBarEx1.Visible = !DataPickerInstance.CollectSetting.NoSetTestTime;

                    var val = DataPickerInstance.CollectSetting.TotalSeconds;
                    // Value is clamped before Maximum is lowered, so it never exceeds the new
                    // Maximum.
                    if (progressBarEx1.Value > val)
                    {
                        progressBarEx1.Value = val;
                    }

                    progressBarEx1.Maximum = val;

                }
            }
        }


        /// <summary>
        /// 设置在没有数据的情况下采集通道的显示效果
        /// </summary>
        public override void SetNoValueShow()
        {
            string procinfo = MeterInfo.SN + "_SetNoValueShow";
            LogWrapper.Info(procinfo);
            {
                // Invoke is used without an InvokeRequired check, so this call goes through Invoke
                // on every thread.
                this.Invoke(new MethodInvoker(() =>
                {
                    this.labRange.Refresh();

                }));
            }

        }


        #endregion

        #region 界面UI初始化

        void InitializeUI(Gauge gauge)
        {
            // Fixes the card height and turns on double-buffered user painting.
            this.Height = 115;
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
                                   System.Windows.Forms.ControlStyles.ResizeRedraw |
                                   System.Windows.Forms.ControlStyles.SupportsTransparentBackColor |
                                   System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                                   System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            {
                // The gauge gets its device profile before it becomes MeterInfo and is linked to
                // this control.
                DeviceProfile deviceProfile = new DeviceProfile(gauge);
                gauge.DeviceProfile = deviceProfile;
            }
            MeterInfo = gauge;
            MeterInfo.SetMeterControl(this);
            //initalize DataPickerFactory  
            DataPickerInstance = new DataPickerDPCEX_PTR(this);


            #region 蓝牙标识
            BLETag.Visible = gauge.MachineInstance.IsBLEConnect;
            #endregion

            #region 基本信息初始化

            // Blocks on the device's version query. A leading "DPC-EX" is removed, so for example
            // "DPC-EX 1.2" shows as "1.2". A null result prints as empty.
            string versionText = ((Selbera.Comm.Devices.DPCEXBase)(gauge.MachineInstance as MachineDPCEX_PTR).DeviceInstance).GetVersion().Result;
            if (versionText != null && versionText.Contains("DPC-EX"))
            {
                versionText = versionText.Replace("DPC-EX", "").Trim();
            }
            labModel.Text = LangService.Resources["Device_Type"] + ": " + gauge.GaugeType.ToString();
            labSN.Text = LangService.Resources["Device_SN"] + ": " + gauge.SN;
            labRange.Text = LangService.Resources["Device_Address"] + ": " + gauge.PortName;
            labState.Text = LangService.Resources["Device_Version"] + ": " + versionText;

            toolTip.SetToolTip(this.btnLog, LangService.Resources["Log"]);
            toolTip.SetToolTip(this.btnSet, LangService.Resources["Set"]);
            toolTip.SetToolTip(this.btnExport, LangService.Resources["Export"]);
            toolTip.SetToolTip(this.btnUpload, LangService.Resources["Upload"]);
            toolTip.SetToolTip(this.btnClear, LangService.Resources["Clear"]);
            toolTip.SetToolTip(this.btnHelper, LangService.Resources["ChannelName"]);
            #endregion





            //通道管理画面
            InitializeSelectChannel(DeviceTypeEnum.DPCEX_PTR);

            List<LogIIChannelType> channelTypes = selectChannelTypes.Where(x => x.Checked).Select(x => x.ChannelType).ToList();

            //初始化曲线图
            InitializeCurve();
            LogWrapper.Info("GetAllControls start...");
            // Every nested control forwards mouse presses and moves to the drag handlers, so a
            // drag can start anywhere on the card.
            List<System.Windows.Forms.Control> ctls = base.GetAllControls(this);
            for (int i = 0; i < ctls.Count; i++)
            {
                ctls[i].MouseDown += UcMeter_MouseDown;
                ctls[i].MouseMove += UcMeter_MouseMove;
                ctls[i].MouseDown += UcMeter_MouseDown;
            }
            ChnnelConfigure();

        }
        #endregion

        /// <summary>
        /// 显示隐藏其他三个通道
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelper_Click_1(object sender, EventArgs e)
        {
            // Shows or hides the channel area by changing its width.
            ChangeChannelWidth();
        }

        /// <summary>
        /// Releases the toolTip and timer1 held by components, then lets the base class release the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the designer controls. btnLog starts with Tag "0" and the green
        /// image, and timer1 gets the 1000 ms interval that timer1_Tick relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrareLia.Module.UcMeterDPCEX_PTR));
            this.panelInfo = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BLETag = new System.Windows.Forms.Panel();
            this.labState = new System.Windows.Forms.Label();
            this.labRange = new System.Windows.Forms.Label();
            this.labSN = new System.Windows.Forms.Label();
            this.labModel = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnLog = new BrareLia.Controls.ExButton();
            this.btnSet = new BrareLia.Controls.ExButton();
            this.btnHelper = new BrareLia.Controls.ExButton();
            this.btnClear = new BrareLia.Controls.ExButton();
            this.btnExport = new BrareLia.Controls.ExButton();
            this.btnUpload = new BrareLia.Controls.ExButton();
            this.PanelChannels = new System.Windows.Forms.Panel();
            this.progressBarEx1 = new BrareLia.Controls.ProgressBarEx();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelInfo.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.PanelChannels.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfo
            // 
            this.panelInfo.BackColor = System.Drawing.Color.Transparent;
            this.panelInfo.Controls.Add(this.panel1);
            this.panelInfo.Controls.Add(this.labState);
            this.panelInfo.Controls.Add(this.labRange);
            this.panelInfo.Controls.Add(this.labSN);
            this.panelInfo.Controls.Add(this.labModel);
            this.panelInfo.Controls.Add(this.panel3);
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Click += new System.EventHandler(this.UcMeter_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.BLETag);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // BLETag
            // 
            this.BLETag.BackColor = System.Drawing.Color.Transparent;
            this.BLETag.BackgroundImage = global::BrareLia.Properties.Resources.bluetooth;
            resources.ApplyResources(this.BLETag, "BLETag");
            this.BLETag.Name = "BLETag";
            // 
            // labState
            // 
            resources.ApplyResources(this.labState, "labState");
            this.labState.Name = "labState";
            // 
            // labRange
            // 
            resources.ApplyResources(this.labRange, "labRange");
            this.labRange.Name = "labRange";
            // 
            // labSN
            // 
            resources.ApplyResources(this.labSN, "labSN");
            this.labSN.Name = "labSN";
            // 
            // labModel
            // 
            resources.ApplyResources(this.labModel, "labModel");
            this.labModel.Name = "labModel";
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::BrareLia.Properties.Resources.DPCEX_PTR;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panelButtons.Controls.Add(this.btnLog, 0, 0);
            this.panelButtons.Controls.Add(this.btnSet, 2, 0);
            this.panelButtons.Controls.Add(this.btnHelper, 10, 0);
            this.panelButtons.Controls.Add(this.btnClear, 8, 0);
            this.panelButtons.Controls.Add(this.btnExport, 4, 0);
            this.panelButtons.Controls.Add(this.btnUpload, 6, 0);
            this.panelButtons.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelButtons.Name = "panelButtons";
            // 
            // btnLog
            // 
            this.btnLog.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnLog.BackColor = System.Drawing.Color.Transparent;
            this.btnLog.CloseIcon = global::BrareLia.Properties.Resources.delete;
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.Image = global::BrareLia.Properties.Resources.ballgreen;
            this.btnLog.Name = "btnLog";
            this.btnLog.Press = false;
            this.btnLog.PressEnable = false;
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Tag = "0";
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // btnSet
            // 
            this.btnSet.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnSet.BackColor = System.Drawing.Color.Transparent;
            this.btnSet.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnSet.CloseIcon")));
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Image = global::BrareLia.Properties.Resources.applications;
            this.btnSet.Name = "btnSet";
            this.btnSet.Press = false;
            this.btnSet.PressEnable = false;
            this.btnSet.ShowCloseIcon = false;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnHelper
            // 
            this.btnHelper.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnHelper.BackColor = System.Drawing.Color.Transparent;
            this.btnHelper.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnHelper.CloseIcon")));
            resources.ApplyResources(this.btnHelper, "btnHelper");
            this.btnHelper.Image = global::BrareLia.Properties.Resources.find32;
            this.btnHelper.Name = "btnHelper";
            this.btnHelper.Press = false;
            this.btnHelper.PressEnable = false;
            this.btnHelper.ShowCloseIcon = false;
            this.btnHelper.Click += new System.EventHandler(this.btnHelper_Click_1);
            // 
            // btnClear
            // 
            this.btnClear.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            this.btnClear.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnClear.CloseIcon")));
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Image = global::BrareLia.Properties.Resources.cut;
            this.btnClear.Name = "btnClear";
            this.btnClear.Press = false;
            this.btnClear.PressEnable = false;
            this.btnClear.ShowCloseIcon = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnExport
            // 
            this.btnExport.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnExport.CloseIcon")));
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = global::BrareLia.Properties.Resources.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Press = false;
            this.btnExport.PressEnable = false;
            this.btnExport.ShowCloseIcon = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            this.btnUpload.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUpload.CloseIcon")));
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.Image = global::BrareLia.Properties.Resources.upload;
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.btnUpload.ShowCloseIcon = false;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // PanelChannels
            // 
            this.PanelChannels.BackColor = System.Drawing.Color.Transparent;
            this.PanelChannels.Controls.Add(this.progressBarEx1);
            resources.ApplyResources(this.PanelChannels, "PanelChannels");
            this.PanelChannels.Name = "PanelChannels";
            // 
            // progressBarEx1
            // 
            resources.ApplyResources(this.progressBarEx1, "progressBarEx1");
            this.progressBarEx1.MarqueePercentage = 25;
            this.progressBarEx1.MarqueeSpeed = 30;
            this.progressBarEx1.MarqueeStep = 1;
            this.progressBarEx1.Maximum = 100;
            this.progressBarEx1.Minimum = 0;
            this.progressBarEx1.Name = "progressBarEx1";
            this.progressBarEx1.ProgressPadding = 0;
            this.progressBarEx1.ProgressType = BrareLia.Controls.ProgressType.Smooth;
            this.progressBarEx1.ShowPercentage = false;
            this.progressBarEx1.Value = 18;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.PanelChannels);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panelInfo);
            this.DisplayPressure = ((Selbera.Domain.Mechanics.Pressure)(resources.GetObject("$this.DisplayPressure")));
            this.DisplayTemperature = ((Selbera.Domain.Thermology.Temperature)(resources.GetObject("$this.DisplayTemperature")));
            this.Name = "UcMeterDPCEX_PTR";
            this.Load += new System.EventHandler(this.UcMeter_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseUp);
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.PanelChannels.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
