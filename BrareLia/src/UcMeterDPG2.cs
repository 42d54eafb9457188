/*
 * Shows one pressure gauge of the DPG2 family as a selectable, draggable tile: a hand-painted
 * status panel, the live reading, a small rolling pressure curve and three WPF charts hosted for
 * the main form. The constructor binds the Gauge to this control, creates the DPG2DataPicker, asks
 * the device which model it is, whether it records and whether it has an atmosphere channel, and
 * then builds every chart through InitCurve. Each sample arrives through UpdateUI, which checks
 * the alarm limits, refreshes the labels and feeds AddRealCurveValue and AddChartValue, holding
 * samples back while paused. Log and ReCollect reset the charts and the progress bar while
 * Waitting is set, and UpdateUI drops samples during that time. ConvertToChannelInfo must run
 * before ConvertToChannelData, because the channel IDs it creates are what the data rows point to.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;

using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.Base;
using BrareLia.Forms;
using BrareLia.Controls;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.IOComm;

using Selbera.Comm.Devices;
using Selbera.Comm.Devices.DPG2;
using Selbera.Comm.Data.Common;
using Selbera.DynamicDataDisplay.Controls.Points;
using Selbera.Domain.DataProcessing;

using BrareLia.Leak;

namespace BrareLia.Module
{
    public partial class UcMeterDPG2 : SingleUcMeterBase
    {
        #region property
        /// <summary>
        /// Pressure that was last shown in lblPressure. UpdateUI writes it only when the displayed
        /// text changes, and ConvertToChannelData reads it as the pressure channel value.
        /// </summary>
        double pressureValue;
        public double PressureValue {
            get { return pressureValue; }
            set { pressureValue = value; }
        }

        /// <summary>
        /// Latest atmosphere reading, written by UpdateUI on every shown sample and exported by
        /// ConvertToChannelData when atmosphere is recorded.
        /// </summary>
        double atmValue;
        public double AtmValue {
            get { return atmValue; }
            set { atmValue = value; }
        }

        double temperatureValue;
        public double TemperatureValue {
            get { return temperatureValue; }
            set { temperatureValue = value; }
        }

        /// <summary>
        /// GUID of the pressure channel, assigned by ConvertToChannelInfo and used by
        /// ConvertToChannelData to link its rows to that channel.
        /// </summary>
        String channelPID;
        public string ChannelPID {
            get { return channelPID; }
            set { channelPID = value; }
        }

        /// <summary>
        /// GUID of the temperature channel, assigned by ConvertToChannelInfo only when temperature
        /// is recorded.
        /// </summary>
        String channelTID;
        public string ChannelTID {
            get { return channelTID; }
            set { channelTID = value; }
        }

        /// <summary>
        /// GUID of the atmosphere channel, assigned by ConvertToChannelInfo only when IsRecordAtm
        /// is true.
        /// </summary>
        String channelAID;
        public string ChannelAID {
            get { return channelAID; }
            set { channelAID = value; }
        }

        string pressureUnit;
        public string PressureUnit {
            get { return pressureUnit; }
            set { pressureUnit = value; }
        }

        string atmUnit;
        public string AtmUnit {
            get { return atmUnit; }
            set { atmUnit = value; }
        }

        /// <summary>
        /// True while the device profile applies a reading factor or offset. ShowScaledMarker sets
        /// it, and pnlInfo_Paint then draws the scaled marker beside the model caption.
        /// </summary>
        private bool Scaled {
            get { return _Scaled; }
            set { _Scaled = value; }
        }
        #endregion

        #region Private Member
        /// <summary>
        /// Point where the mouse was pressed, relative to the control that raised the event.
        /// UcMeter_MouseMove measures the drag distance from it.
        /// </summary>
        int moveStartX = 0;
        int moveStartY = 0;

        /// <summary>
        /// Set once DoDragDrop has started. It keeps further mouse moves from starting a second
        /// drag until the next press or release resets it.
        /// </summary>
        bool isDragging = false;

        /// <summary>
        /// Drag threshold, compared with the squared distance in pixels. A value of 40 therefore
        /// means a move of just over 6 pixels, and 0 or less turns dragging off.
        /// </summary>
        int radius = 40;

        /// <summary>
        /// Samples that arrive while IsPause is set, stored as (count, timeValue, gauge). UpdateUI
        /// replays them in order into the large charts once the pause ends.
        /// </summary>
        List<Tuple<int, double, Gauge>> PauseCollection = new List<Tuple<int, double, Gauge>>();
        Color PressureColor = Color.Red;
        Color AtmColor = Color.Green;
        Color TemperatureColor = Color.Blue;

        /// <summary>
        /// Added to the fixed top of 157 for every toolbar button in the constructor. With 0 the
        /// buttons sit at y = 157.
        /// </summary>
        int btnTop = 0;// 数字面板 btn按钮  位置设置

        /// <summary>
        /// Added to the base top of 127 for lblPressure, giving y = 126.
        /// </summary>
        int lblPressureTop = -1;// 数字面板 压力值显示位置设置
        /// <summary>
        /// Added to the base top of 117 for lblTemperature, giving y = 109.
        /// </summary>
        int lblTemperatureTop = -8;// 数字面板 室温  显示位置设置

        /// <summary>
        /// Set in UcMeter_Load. RefreshBasicInfo does nothing until then, because Control.Invoke
        /// needs a window handle.
        /// </summary>
        private bool _IsLoad = false;
        /// <summary>
        /// Set by ReCollect.
        /// </summary>
        public bool IsRecollect = false;
        /// <summary>
        /// True while Log or ReCollect is resetting charts and the picker. UpdateUI returns at once
        /// while it is set, so samples in that window are dropped rather than drawn into
        /// half-cleared charts.
        /// </summary>
        public bool Waitting { get; private set; }
        #endregion

        #region 指针图表

        // 压力
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        /// <summary>
        /// Two-point line sources that AddLineGraph attaches to ChartPressure. SetAlarmLine fills
        /// or clears them so that the large chart shows the upper and lower alarm limits.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        /// <summary>
        /// Point sources behind the three large charts. InitCurve creates them, AddChartValue
        /// appends to them and ClearCurve empties them.
        /// </summary>
        ObservableDataSource<TimeAxisLineChartPoint> sourcePressure = null;
        ObservableDataSource<TimeAxisLineChartPoint> sourceTemperature = null;
        ObservableDataSource<TimeAxisLineChartPoint> sourceAtm = null;

        #endregion

        #region MultiMachineConst
        /// <summary>
        /// Set in the constructor for P26b, P26c and P26d machines. Those machines are treated as
        /// having no atmosphere channel.
        /// </summary>
        public bool IsDPG4Machine { get; set; }
        public bool IsConST210 { get; set; }
        public bool IsConST221 { get; set; }
        public bool IsHasAtm { get; set; }
        /// <summary>
        /// Atmosphere is recorded only when the base setting asks for it and the device reported an
        /// open ATM channel.
        /// </summary>
        public override bool IsRecordAtm() {
            return base.IsRecordAtm() && IsHasAtm;
        }
        #endregion
        /// <summary>
        /// Device-specific picker that talks to the machine. It is created in the constructor with
        /// this control as owner.
        /// </summary>
        public DPG2DataPicker DataPickerInstance { get; set; }

        /// <summary>
        /// Whether the device can record on its own. It stays true unless a P26b reports data
        /// logging as off, and it gates btnUpload in pnlInfo_Paint.
        /// </summary>
        public bool FeatureREC { get; set; } = true;
        /// <summary>
        /// Wires the gauge and the device together in order: profile, meter binding, picker, device
        /// queries, generic picker mirror, charts, then layout. The picker needs MeterInfo already
        /// bound, and InitCurve needs the picker's CollectSetting and the hosts created above it.
        /// </summary>
        public UcMeterDPG2(Gauge pGauge)
        {
            InitializeComponent();
            // The three WPF hosts must exist before InitCurve assigns their Child charts.
            ElementPressureHost = new System.Windows.Forms.Integration.ElementHost();
            ElementTemperatureHost = new System.Windows.Forms.Integration.ElementHost();
            ElementAtmHost = new System.Windows.Forms.Integration.ElementHost();
            this.Height = 200;
            // Owner drawing with double buffering and transparent background support. UpdateStyles
            // applies these flags to the existing window.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // 重新制绘控件的外观以反映SetStyle方法的当前设置。

            this.UpdateStyles();

            #region add for Const Device

            // Each gauge gets a new profile here. ShowScaledMarker later reads its reading factor
            // and offset.
            DeviceProfile profile = new DeviceProfile(pGauge);
            pGauge.DeviceProfile = profile;

            pGauge.GaugeType = pGauge.DeviceType.ToString();
            MeterInfo = pGauge;
            // Registers this control on the gauge, which lets the gauge reach its tile.
            MeterInfo.SetMeterControl(this);

            // Passes this control to the picker, so MeterInfo must already be set above.
            DataPickerInstance = new DPG2DataPicker(this);
            // P26b, P26c and P26d are grouped here, and that group skips the ATM query below.
            if (DataPickerInstance.MachineInstance is P26bMachine || DataPickerInstance.MachineInstance is P26cMachine || DataPickerInstance.MachineInstance is P26dMachine)
                IsDPG4Machine = true;
            else
                IsDPG4Machine = false;
            // Only P26b has its recording feature queried. If that query throws, the error is
            // logged and FeatureREC keeps its default of true.
            IsConST210 = DataPickerInstance.MachineInstance is P26bMachine;
                
            // isConST209/210
            if (IsConST210)
            {
                try
                {
                    FeatureREC = DataPickerInstance.MachineInstance.GetDataLoggingEnableState();
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            // not dpg4
            if (IsDPG4Machine)
                IsHasAtm = false;
            else
            {
                // Other models are asked for their ATM channel state. A response that is not
                // correct counts the same as a closed channel, so no atmosphere chart or channel
                // is used.
                iResponse<OpenCloseState> iResGetAtm = DataPickerInstance.MachineInstance.DeviceInstance.GetATM();
                if (iResGetAtm.IsCorrect)
                {
                    IsHasAtm = iResGetAtm.Result == OpenCloseState.Open;
                }
                else
                {
                    IsHasAtm = false;
                }
            }

            // Seeds both labels with the gauge's current values before the first UpdateUI arrives.
            lblPressure.Text = pGauge.RealPressure;
            lblTemperature.Text = pGauge.RealTemperatureStr + " " + pGauge.RealAtm;
            // The Bluetooth badge is shown only when the machine reports a BLE connection. It is
            // set once here and not updated elsewhere in this class.
            BLETag.Visible = pGauge.MachineInstance.IsBLEConnect;

            // isConST21x
            if (DataPickerInstance.MachineInstance is P26bMachine)
                MeterInfo.GaugeType = "P26b";
            else if (DataPickerInstance.MachineInstance is P26cMachine)
                MeterInfo.GaugeType = "P26c";
            else if (DataPickerInstance.MachineInstance is P26dMachine)
                MeterInfo.GaugeType = "P26d";
            else if (DataPickerInstance.MachineInstance is DPG3Machine)
                MeterInfo.GaugeType = "DPG3";
            else
                IsConST221 = true;

            // Generic picker for the base class, filled from DataPickerInstance's values at
            // construction time and tagged with its string form in Marker.
            this.DataPicker = new SingleDataPickerBase();
            // Baud rate is fixed at 9600 for this picker.
            this.DataPicker.BaudRate = 9600;//default to use the 9600

            this.DataPicker.ChartStyle = DataPickerInstance.ChartStyle;
            this.DataPicker.CollectSetting = DataPickerInstance.CollectSetting;
            this.DataPicker.Count = DataPickerInstance.Count;
            this.DataPicker.IsRecordName = DataPickerInstance.IsRecordName;
            this.DataPicker.IsStop = DataPickerInstance.IsStop;
            this.DataPicker.MachineInstance = DataPickerInstance.MachineInstance;
            this.DataPicker.MeasureID = DataPickerInstance.MeasureID;
            this.DataPicker.RecordID = DataPickerInstance.RecordID;
            this.DataPicker.RecordName = DataPickerInstance.RecordName;
            this.DataPicker.Running = DataPickerInstance.Running;
            this.DataPicker.StartDateTime = DataPickerInstance.StartDateTime;
            this.DataPicker.StartLogDateTime = DataPickerInstance.StartLogDateTime;

            this.DataPicker.CollectSetting = DataPickerInstance.CollectSetting;
            this.DataPicker.Marker = DataPickerInstance.ToString();


            #endregion

            // InitChart
            InitCurve();


            // SetEventHandler
            btnLog.Top = 157 + btnTop;
            // Every toolbar button shares one row at 157 + btnTop.
            btnSet.Top = 157 + btnTop;
            btnClear.Top = 157 + btnTop;
            btnUnit.Top = 157 + btnTop;
            btnExport.Top = 157 + btnTop;

            btnUpload.Top = 157 + btnTop;
            BtnPause.Top = 157 + btnTop;
            btnLeak.Top = 157 + btnTop;

            // The drag handlers are added to every nested child, so a press anywhere on the tile,
            // including the chart and labels, can start a drag.
            List<Control> lstControl = GetAllControls(this);
            for (int i = 0; i < lstControl.Count; i++)
            {
                lstControl[i].MouseDown += UcMeter_MouseDown;
                lstControl[i].MouseMove += UcMeter_MouseMove;
                lstControl[i].MouseDown += UcMeter_MouseDown;
            }

            // 短时间内设置了模块或激光功能之后数字面板立刻显示12位数字的问题。
            lblPressure.Top = 127 + lblPressureTop;
            // Starts at the largest font. Each pass of the loop builds Calibri 1 point smaller
            // until the label's width no longer exceeds pnlInfo, for example 18 → 17 → 16.
            lblPressure.Font = MaxPressureFont;
            while (lblPressure.Width > pnlInfo.Width)
            {
                lblPressure.Font = new Font("Calibri", lblPressure.Font.Size - 1f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            }
        }
        /// <summary>
        /// Marks the handle as ready. RefreshBasicInfo checks this before it calls Invoke.
        /// </summary>
        void UcMeter_Load(object sender, EventArgs e)
        {
            this._IsLoad = true;
        }

        #region Handlers
        /// <summary>
        /// Toggles logging. StartStopLog calls Log with the opposite of LogFlag.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            StartStopLog();
        }

        /// <summary>
        /// Opens the settings dialog on tab 0.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(0);
        }

        /// <summary>
        /// Selects this tile first, so the main form acts on this meter. Export is refused with a
        /// prompt while logging, and otherwise opens the data manager for this serial number. Any
        /// exception is only logged.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.Selected)
                {
                    this.SelectMe();
                }

                if (this.LogFlag)
                {
                    MessageBox.Show(LangService.Resources["ExportWaitPrompt"],
                                               LangService.Resources["Info"],
                                               MessageBoxButtons.OK,
                                               MessageBoxIcon.Information);
                    return;
                }
                BrareLia.frmDataManager frmDataManager = new frmDataManager(this.MeterInfo.SN);
                frmDataManager.ShowDialog();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Opens the device upload dialog for this picker. pnlInfo_Paint keeps the button disabled
        /// while logging or when FeatureREC is false.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            BrareLia.Forms.frmDPG2Upload dlg = new BrareLia.Forms.frmDPG2Upload(this.DataPickerInstance);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the unit selector for this gauge and tile.
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {
            BrareLia.Forms.frmUnitSelector frmUnit = new BrareLia.Forms.frmUnitSelector(this.MeterInfo, this);
            frmUnit.ShowDialog();
        }

        /// <summary>
        /// Restarts collection on this meter. Nothing happens unless the meter is online.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }

            if (this.MeterInfo.Status != MeterStatus.Online)
            {
                return;
            }

            // onlyForConst
            ReCollect();
        }

        /// <summary>
        /// Switches between leak test and normal logging. The tooltip names the mode that a further
        /// click switches to, and Log later reads IsLeakTest to choose which dialog to show.
        /// </summary>
        private void btnLeak_Click(object sender, EventArgs e)
        {
            IsLeakTest = !IsLeakTest;
            if (IsLeakTest)
            {
                this.MainForm.SetTopPDpanelShow();
                toolTip1.SetToolTip(btnLeak, LangService.Resources["Common Log"]);
            }
            else
            {
                this.MainForm.SetTopPDpanelHide();
                toolTip1.SetToolTip(btnLeak, LangService.Resources["Leak Test"]);
            }
        }

        /// <summary>
        /// Flips IsPause. While it is set, UpdateUI stops updating the text and queues samples for
        /// the large charts. The button shows the GoOn image with a Continue tooltip when paused,
        /// and the suspend image with a Pause tooltip otherwise.
        /// </summary>
        private void BtnPause_Click(object sender, EventArgs e)
        {
            IsPause = !IsPause;
            if (IsPause && this.BtnPause.Image != Properties.Resources.GoOn)
            {
                this.BtnPause.Image = Properties.Resources.GoOn;
                toolTip1.SetToolTip(BtnPause, LangService.Resources["Continue"]);
            }
            else if (this.BtnPause.Image != Properties.Resources.suspend)
            {
                this.BtnPause.Image = Properties.Resources.suspend;
                toolTip1.SetToolTip(BtnPause, LangService.Resources["Pause"]);
            }
        }
        #endregion


        /// <summary>
        /// 显示设置界面（通过调用此方法后，ModifiedIntervals和PickParametersChanged的值代表不同含义了）
        /// </summary>
        /// <param name="defaultSelectedTabPage">（0：设置选项卡，1：特性选项卡，2：系统选项卡）</param>
        private void OpenSettingsForm(int defaultSelectedTabPage)
        {
            // Selects this tile first so that the dialog and the later chart refresh apply to the
            // current meter.
            if (!this.Selected)
            {
                this.SelectMe();
            }

            // Settings cannot be changed while logging. The user only gets the same prompt that
            // export uses.
            if (this.LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"],
                                           LangService.Resources["Info"],
                                           MessageBoxButtons.OK,
                                           MessageBoxIcon.Information);
            }
            else
            {
                frmCollectSetting frmCollectSetting = new frmCollectSetting(this.MeterInfo);
                frmCollectSetting.SelectedTabPage = defaultSelectedTabPage;

                // Only OK applies changes. The scaled marker is rechecked because the factor or
                // offset may have changed.
                if (frmCollectSetting.ShowDialog() == DialogResult.OK)
                {
                    ShowScaledMarker(this.MeterInfo);

                    // A changed interval during logging restarts collection. Every other change
                    // only reapplies the chart style and progress bar.
                    if (frmCollectSetting.ModifiedIntervals && this.LogFlag)
                    {
                        ReCollect();
                    }
                    else
                    {
                        ApplyChartStyle(true);
                    }
                }
            }

            return;
        }



        /// <summary>
        /// Opens the settings dialog directly on the system tab.
        /// </summary>
        private void picRevision_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(2);//默认切换到系统选项卡

            return;
        }

        /// <summary>
        /// Shared click handler for the chart, panel and labels. A click only selects this tile.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }

            return;
        }

        /// <summary>
        /// Selects this tile, then asks the main form to switch its view.
        /// </summary>
        private void realCurve_DoubleClick(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            this.MainForm.ChangeView();
        }

        /// <summary>
        /// Repaints the info panel and, as a side effect, sets which toolbar buttons are enabled.
        /// Anything that calls pnlInfo.Refresh, such as SelectMe, RefreshBasicInfo or
        /// SelectedSetFunction, therefore also updates button state.
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            int DoubleDigitOffSetSN = 0;
            int DoubleDigitOffSetStatus = 0;

            int DoubleDigitOffSetYTop = 0;// 两位数字 调整模块文字 小数字位置
            int DoubleDigitOffSetYLeft = 0; // 两位数字 调整模块文字 小数字位置

            int DoubleDigitOffSetSHOWStatus = 0;

            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, this.pnlInfo.Width, this.pnlInfo.Height);

            if (this.Selected == true)
            {
                // The gradient depends on selection, so selecting or deselecting needs a repaint
                // to show.
                using (LinearGradientBrush myBrush = new LinearGradientBrush(rect, MyColors.PanelOverflowBackgroundPressed, MyColors.PanelOverflowBackgroundSelectedSouth, 90f))
                {
                    g.FillRectangle(myBrush, rect);
                }
            }
            else
            {
                using (LinearGradientBrush myBrush = new LinearGradientBrush(rect, MyColors.TabContentNorth, MyColors.TabContentSouth, 90f))
                {
                    g.FillRectangle(myBrush, rect);
                }
            }

            // SN 差异 增加
            DoubleDigitOffSetSN = 0;
            // The layout offsets come from language resources, because caption widths differ
            // between languages. A missing or non-numeric entry leaves the offset at 0.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out DoubleDigitOffSetSN))
            {
                DoubleDigitOffSetSN = 0;
            }

            DoubleDigitOffSetYTop = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out DoubleDigitOffSetYTop))
            {
                DoubleDigitOffSetYTop = 0;
            }

            DoubleDigitOffSetYLeft = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out DoubleDigitOffSetYLeft))
            {
                DoubleDigitOffSetYLeft = 0;
            }

            DoubleDigitOffSetStatus = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out DoubleDigitOffSetStatus))
            {
                DoubleDigitOffSetStatus = 0;
            }


            // Status 显示 差异
            DoubleDigitOffSetSHOWStatus = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ench_Diff"], out DoubleDigitOffSetSHOWStatus))
            {
                DoubleDigitOffSetSHOWStatus = 0;
            }

            // Falls back to the raw enum name. That name is replaced by a localized string in both
            // branches below.
            string text = this.MeterInfo.Status.ToString();
            if (this.MeterInfo.Status == MeterStatus.Online)
            {
                 
                // Online: logging can always be toggled, and every other action is blocked while
                // logging. Upload also needs FeatureREC.
                btnLog.Enabled = true;
                btnSet.Enabled = !this.LogFlag;
                btnClear.Enabled = !this.LogFlag;
                btnUnit.Enabled = !this.LogFlag;
                btnExport.Enabled = !this.LogFlag;
                btnUpload.Enabled = !this.LogFlag && this.FeatureREC;
                BtnPause.Enabled = !this.LogFlag;
                btnLeak.Enabled = !this.LogFlag;

                text = LangService.Resources["OnlineStatus"];
            }
            else
            {
                // Offline: every button is disabled, including the log button.
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUnit.Enabled = false;
                btnExport.Enabled = false;
                btnUpload.Enabled = false;
                BtnPause.Enabled = false;
                btnLeak.Enabled = false;
                text = LangService.Resources["Offlinestatus"];
            }


            // Captions go in a left column about 21 px apart, at y = 7, 28, 49, 70 and 91 plus the
            // row offset. SN, Status and Port move left by their language offsets.
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Model"]),
                                   pnlInfo.Font,
                                   Brushes.Black,
                                   5 + DoubleDigitOffSetYLeft,
                                   7 + DoubleDigitOffSetYTop);
             
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_SN"]), 
                pnlInfo.Font, 
                Brushes.Black, 
                8 + DoubleDigitOffSetYLeft - DoubleDigitOffSetSN,
                28 + DoubleDigitOffSetYTop);
             
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Range"]),
                pnlInfo.Font,
                Brushes.Black,
                5 + DoubleDigitOffSetYLeft,
                49 + DoubleDigitOffSetYTop);
             
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Status"]), 
                pnlInfo.Font, 
                Brushes.Black,
                6 + DoubleDigitOffSetYLeft - DoubleDigitOffSetStatus,
                70 + DoubleDigitOffSetYTop);

            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Port"]),
                pnlInfo.Font, 
                Brushes.Black,
                6 + DoubleDigitOffSetYLeft - DoubleDigitOffSetStatus,
                91 + DoubleDigitOffSetYTop);

            // The meter name is read from the profile INI on every repaint, through getMeterName.
            linkLabelName.Text = getMeterName();
            // Values sit at x = 55 plus the column offset, on the same rows as their captions. The
            // status text also gets its own vertical offset.
            g.DrawString(MeterInfo.SN,
                pnlInfo.Font,
                Brushes.Black,
                55 + DoubleDigitOffSetYLeft,
                28 + DoubleDigitOffSetYTop);

            g.DrawString(MeterInfo.Range,
                pnlInfo.Font,
                Brushes.Black,
                55 + DoubleDigitOffSetYLeft,
                49 + DoubleDigitOffSetYTop);
             
            g.DrawString(text, 
                pnlInfo.Font, 
                Brushes.Black, 
                55 + DoubleDigitOffSetYLeft,
                70 + DoubleDigitOffSetYTop + DoubleDigitOffSetSHOWStatus);

            g.DrawString(MeterInfo.PortName,
                pnlInfo.Font,
                Brushes.Black,
                55 + DoubleDigitOffSetYLeft, //通讯口 Col
                91 + DoubleDigitOffSetYTop);//通讯口 Row
             

            // The scaled marker is drawn in bold at x = 112 on the model row, only while Scaled is
            // true.
            if (Scaled)
            {
                g.DrawString(string.Format("[{0}]", LangService.Resources["ScaledMarker"]),
                    ScaledFont,
                    Brushes.Black,
                    112 + DoubleDigitOffSetYLeft,
                    7 + DoubleDigitOffSetYTop);
            }
        }

        /// <summary>
        /// Lets the user rename the meter. The label shows the editor's name only after OK.
        /// </summary>
        private void linkLabelName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmLinkLabelNameEidtor editor = new frmLinkLabelNameEidtor(this.MeterInfo.SN, this.linkLabelName.Text);
            if (editor.ShowDialog() == DialogResult.OK)
            {
                this.linkLabelName.Text = editor.meterName;
            }
        }

        private void lblPressure_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                lblPressure.SizeChanged -= lblPressure_SizeChanged;
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
            finally
            {
                lblPressure.SizeChanged += lblPressure_SizeChanged;
            }
        }

        /// <summary>
        /// Records where the press happened and clears the drag state, so each press can start at
        /// most one drag.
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
        /// Starts a drag with the left button once the squared move distance passes radius. For
        /// example, an offset of (5, 4) gives 41 &gt; 40 and starts a drag, while (4, 4) gives 32
        /// and does not. DoDragDrop blocks until the drop ends, and isDragging then stops repeat
        /// drags.
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragging)
            {
                if (e.Button == MouseButtons.Left && radius > 0)
                {
                    int xOffset = moveStartX - e.X;
                    int yOffset = moveStartY - e.Y;

                    if (xOffset * xOffset + yOffset * yOffset > radius)
                    {
                        DragDropEffects dde = DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);

                        isDragging = true;
                    }
                }
            }
        }

        /// <summary>
        /// Alternates the pressure colour between alarm and normal on each tick. The designer wires
        /// timerTwinkle to this handler as well, so both timers flip it.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (flashPara)
            {
                this.lblPressure.ForeColor = AlarmFontColor;
            }
            else
            {
                lblPressure.ForeColor = NoAlarmFontColor;
            }

            flashPara = !flashPara;
        }
        #region 曲线

        /// <summary>
        /// Which colour the next tick applies. It flips on every tick.
        /// </summary>
        public bool flashPara = false;


        /// <summary>
        /// Set equal to RealCurveTimeSpan by InitAbbrChartXScale.
        /// </summary>
        private double _RemoveOldestValueTimespan = 9.8;
        /// <summary>
        /// Initial upper X limit of the small curve. AddRealCurveValue later extends it in steps of
        /// 10.
        /// </summary>
        double RealCurveTimeSpan = 10;

        /// <summary>
        /// The pressure label starts at 18 pt here and again after ReCollect. The constructor
        /// shrinks it until it fits the panel.
        /// </summary>
        Font MaxPressureFont = new Font("Calibri", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        Font MiddlePressureFont = new Font("Calibri", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        Font MinPressureFont = new Font("Calibri", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

        private bool _Scaled = false;

        /// <summary>
        /// Font of the scaled marker drawn by pnlInfo_Paint.
        /// </summary>
        Font ScaledFont = new Font("Calibri", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        #endregion 曲线

        #region Const Action
        /// <summary>
        /// Handles one sample, either marshalled to the UI thread or run there directly. It checks
        /// the alarm limits, updates the labels unless paused, and feeds the small curve and the
        /// large charts depending on the three show flags. Samples that arrive while Waitting is
        /// set are dropped before any of this.
        /// </summary>
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
            if (Waitting)
                return;
            if (this.InvokeRequired)
            {
                // Re-enters on the UI thread with the same arguments, then returns, so the body
                // runs only once.
                this.Invoke(new UpdateUIDelegate(UpdateUI), new object[] { showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge });
                return;
            }

            // The first sample of a run resets the display start time.
            if (count == 0)
                DataShowStartTime = DateTime.Now;
            // 控制数量多少的时间点。
            if (count > AlarmXaxisPointMainFormDistance - AlarmPointOverRealLimit)
            {
                // Doubles the X range of the alarm lines before the samples reach their end. For
                // example, with a distance of 100 and a margin of 10, sample 91 doubles it to 200
                // and redraws the lines.
                AlarmXaxisPointMainFormDistance *= 2;
                SetAlarmLine();
            }

            // ReCollect sets this flag so that the alarm lines are redrawn on the next sample
            // after a reset.
            if (IsNeedRefreshAlarm)
                SetAlarmLine();

            // 报警逻辑
            bool tooHigh = false;
            bool tooLow = false;

            // A missing limit leaves its flag false, so a gauge with no limits never alarms.
            // Values equal to a limit do not alarm.
            if (AlarmUp != null)
            {
                if (pGauge.RealValue > AlarmUp.GetValueOrDefault() && AlarmUp != null)
                    tooHigh = true;
                else
                    tooHigh = false;
            }

            if (AlarmDown != null)
            {
                if (pGauge.RealValue < AlarmDown.GetValueOrDefault() && AlarmDown != null)
                    tooLow = true;
                else
                    tooLow = false;
            }
            // An alarm starts the twinkle timer, the flashing text timer and a looping beep.
            // Otherwise all of them are stopped and the normal colour is restored.
            if (tooLow || tooHigh)
            {
                IsNeedShowFontTwinkleColor = true;
                timerTwinkle.Start();
                SetSmallChatFontRedShow();
            }
            else
            {
                IsNeedShowFontTwinkleColor = false;
                timerTwinkle.Stop();
                ReCoverSmallChatFontShow();
            }

            // When the main form pauses UI updates, only the alarm state above is updated.
            if (!this.MainForm.PauseUpdateUI)
            {
                ShowScaledMarker(pGauge);

                if (showText && !IsPause)
                {
                    // lblPressure is redrawn only when the formatted text changes, and
                    // PressureValue follows the same rule.
                    if (!lblPressure.Text.Equals(pGauge.RealPressure))
                    {
                        PressureValue = pGauge.RealValue;
                        lblPressure.Text = pGauge.RealPressure;
                        lblPressure.Refresh();
                    }

                    ShowLargeFontPressureValue(pGauge);

                    AtmValue = pGauge.RealAtmValue;
                    AtmUnit = pGauge.RealAtmUnit;

                    // Temperature is shown in the software's temperature unit, with two decimals.
                    Selbera.Domain.Thermology.Temperature tem = Selbera.Domain.Thermology.Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit);
                    string text = LangService.Resources["UcMeter_Environment"] + ":   ";// "温度+大气压力";

                    string T = IsRecordTemperature() ? string.Format("{0} {1} ", tem.Value.ToString("f2"), tem.Unit) : string.Empty;
                    string A = IsRecordAtm() ? AtmValue.ToString() + AtmUnit : string.Empty;
                    text = text + T + A;

                    // If neither temperature nor atmosphere is recorded, the text is the caption
                    // alone, ending in a colon after trimming. For example, "Environment:   "
                    // becomes "Environment:   0".
                    if (text.Trim().EndsWith(":"))
                        text += "0";

                    if (!lblTemperature.Text.Equals(text))
                    {
                        lblTemperature.Top = 117 + lblTemperatureTop;
                        lblTemperature.Text = text;
                        lblTemperature.Refresh();
                    }
                }

                // The small curve is fed even while paused. Only the large charts are held back.
                if (showAbbrCurve)//是否要显示简曲线
                    AddRealCurveValue(count, pGauge);

                if (showAllCurve)//是否要显示详细曲线
                {
                    // While paused, samples are queued. The first sample after the pause ends
                    // replays the whole queue in arrival order and then clears it.
                    if (IsPause)
                    {
                        PauseCollection.Add(new Tuple<int, double, Gauge>(count, timeValue, pGauge));
                    }
                    else
                    {
                        if (PauseCollection != null && PauseCollection.Count > 0)
                        {
                            foreach (Tuple<int, double, Gauge> item in PauseCollection)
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
                }
                // Pumps pending window messages so the updated labels and charts paint before the
                // next sample.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Reads the user's name for this serial number from the GaugeName section of the profile
        /// INI. When it is missing or empty, the gauge type is written there as the default, and
        /// then the file is read again.
        /// </summary>
        public override string getMeterName()
        {
            String profiePath = GlobalParameters.ProfileFilePath;
            String ret = Utilities.ReadINIValue(profiePath, "GaugeName", this.MeterInfo.SN);
            if (String.IsNullOrEmpty(ret))
                Utilities.WriteINIValue(profiePath, "GaugeName", this.MeterInfo.SN, this.MeterInfo.GaugeType);
            ret = Utilities.ReadINIValue(profiePath, "GaugeName", this.MeterInfo.SN);
            return ret;
        }

        /// <summary>
        /// 用来刷新采集开始/停止
        /// </summary>
        /// <param name="logflag"></param>
        public override void OnLogFlagChanging(bool logflag)
        {
            // For every model except P26b, the device's own recording state is synced to LogFlag
            // before any UI work.
            if (!IsConST210)
                SyncDeviceRec(LogFlag, MeterInfo);

            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), new object[] { logflag });
            }
            else
            {
                // The Tag holds the logging state as "1" or "0". LogFlagGetFunction reads it back.
                btnLog.Tag = logflag ? "1" : "0";

                // The progress bar shows only while logging with a set test duration. It is hidden
                // when there is no picker or CollectSetting.
                if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    progressBarEx1.Visible = logflag;
                }
                else
                    progressBarEx1.Visible = false;

                // A red ball marks an active log and a green ball an idle one. Starting also
                // resets the progress bar to run from 0 to TotalSeconds.
                if (logflag)
                {
                    btnLog.Image = Properties.Resources.ballred;
                    progressBarEx1.Minimum = 0;
                    progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0;
                }
                else
                {
                    btnLog.Image = Properties.Resources.ballgreen;
                }
            }
        }


        /// <summary>
        /// 获取TAG中存储的是否正在采集数据的信息
        /// </summary>
        /// <returns>正在采集返回True，否则返回False</returns>
        public override bool LogFlagGetFunction()
        {
            // Derives logging state from the log button's Tag, which OnLogFlagChanging writes as
            // "1" or "0".
            return btnLog.Tag.ToString().Equals("1");
        }

        /// <summary>
        /// A repaint is enough here, since pnlInfo_Paint reads Selected for its background and
        /// button state.
        /// </summary>
        public override void SelectedSetFunction()
        {
            pnlInfo.Refresh();
        }


        /// <summary>
        /// Height 0 collapses the temperature chart and 150 shows it. The height is set only when
        /// it differs from the current value.
        /// </summary>
        public override void RefreshIsHideTemperatureChart()
        {
            if (!IsRecordTemperature())
            {
                if (ElementTemperatureHost.Height != 0)
                {
                    ElementTemperatureHost.Height = 0;
                }
            }
            else
            {
                if (ElementTemperatureHost.Height != 150)
                {
                    ElementTemperatureHost.Height = 150;
                }
            }

            ChartViewPanel.Refresh();
        }



        /// <summary>
        /// 刷新图形显示
        /// </summary>
        /// <param name="reset">会重新计算采集进度条的值</param>
        public override void ApplyChartStyle(bool reset)
        {
            // A reset matters only while logging. It shows or hides the bar by NoSetTestTime and
            // rescales the bar to TotalSeconds.
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), new object[] { reset });
            }
            else
            {
                if (this.LogFlag && reset)
                {
                    progressBarEx1.Visible = !DataPickerInstance.CollectSetting.NoSetTestTime;

                    // Here the maximum is TotalSeconds, the unit of the elapsed seconds in Value.
                    // Value is clamped before Maximum is lowered so it never sits above the new
                    // Maximum.
                    int newMax = DataPickerInstance.CollectSetting.TotalSeconds;
                    if (progressBarEx1.Value > newMax)
                    {
                        progressBarEx1.Value = newMax;
                    }

                    progressBarEx1.Maximum = newMax;
                }
            }
        }

        /// <summary>
        /// Makes this tile the main form's selected meter on the UI thread, moves focus to
        /// textBox1, reapplies the chart style and repaints the panel. _Selected is set before
        /// SelectedItemChangedFun, which adds or removes the SelectedItemChanged handler based on
        /// it.
        /// </summary>
        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
            }
            else
            {
                this.MainForm.SelectedUcMeter = this;

                // 使ActiveControl失效并获得焦点
                textBox1.Focus();
                textBox1.Select();
                this.ActiveControl = textBox1;

                ApplyChartStyle(true);

                this._Selected = true;

                SelectedItemChangedFun();//添加或删除SelectedItemChanged事件处理程序

                pnlInfo.Refresh();
            }
        }

        #endregion Const Action

        #region Handlers


        /// <summary>
        /// 开始、停止记录
        /// </summary>
        public override void StartStopLog()
        {
            // StartStopLog simply inverts LogFlag and passes the result to Log.
            Log(!this.LogFlag);
        }




        /// <summary>
        /// 启动(startup=true)/停止(startup=false)记录，并修改相应UI的值
        /// </summary>
        /// <param name="startup"></param>
        public override void Log(bool startup)
        {
            // 在经典界面启动采集时，取消标记尺
            this.MainForm.ClearMarkLine();
            // Computed from LogFlag before it changes, so starting a log enables the main form's
            // leak controls.
            this.MainForm.SetLeakEnabled(!LogFlag);


            // if click the SetLeak Button
            if (IsLeakTest)
            {
                // In leak-test mode, starting asks for leak settings first and cancels if the
                // dialog is not OK. Stopping only stops the main form's leak display.
                if (!this.LogFlag)
                {
                    Forms.Leak_Setting leak_Setting = new Leak_Setting(MeterInfo.RealUnit);
                    if (leak_Setting.ShowDialog() == DialogResult.OK)
                    {
                        LeakSetting = leak_Setting.LeakSetting;
                        // Collection interval in seconds. For example, 1 h 2 min 3.5 s gives 3600
                        // + 120 + 3.5 = 3723.5, stored as text.
                        string temp = (Convert.ToInt32(DataPickerInstance.CollectSetting.IntervalHours) * 3600
                            + Convert.ToInt32(DataPickerInstance.CollectSetting.IntervalMinutes) * 60
                            + Convert.ToDecimal(DataPickerInstance.CollectSetting.IntervalSeconds)).ToString();
                        LeakSetting.Internal = temp;

                        LeakUUTInfo.Model = MeterInfo.GaugeType;
                        LeakUUTInfo.RangeUp = MeterInfo.RangeHigh;
                        LeakUUTInfo.RangeDown = MeterInfo.RangeLow;
                        LeakUUTInfo.RangeUnit = MeterInfo.RangeUnit;
                        LeakUUTInfo.Unit = MeterInfo.RealUnit;
                        LeakUUTInfo.SN = MeterInfo.SN;

                        // The leak target label is updated only when the settings carry a set
                        // point.
                        if (LeakSetting?.SetPoint != null)
                        {
                            this.MainForm.SetLeakTargetLbl(LeakSetting);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    this.MainForm.StopLeakShow();
                }
            }
            else
            {
                // In normal mode, starting asks for a record name when the picker requires one.
                // Cancel or an empty name aborts the start.
                if (!LogFlag && DataPickerInstance.IsRecordName)
                {
                    frmRecordNameEditor recordNameEditor = new frmRecordNameEditor(linkLabelName.Text, true);
                    recordNameEditor.ShowDialog();
                    if (recordNameEditor.DialogResult == DialogResult.OK && !String.IsNullOrEmpty(recordNameEditor.RecordName))
                    {
                        DataPickerInstance.RecordName = recordNameEditor.RecordName;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (!this.Selected)
            {
                this.SelectMe();
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(Log), new object[] { startup });
            }
            else
            {
                // Starting is refused while the meter is offline. Stopping is always allowed.
                if (this.MeterInfo.Status != MeterStatus.Online && startup == true)
                {
                    return;
                }
                
                try
                {
                    // Blocks UpdateUI while the charts and picker are reset. The finally block
                    // clears it even when a step throws.
                    Waitting = true;
                    if (startup == true)
                    {
                        progressBarEx1.Minimum = 0;
                        // This uses minutes × 100. OnLogFlagChanging, ApplyChartStyle and
                        // ReCollect instead set Maximum to TotalSeconds, so whichever runs last
                        // decides the scale.
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;

                        //  图表
                        ClearCurve();

                        InitCurveScale();

                        // Resets the picker's collection parameters before the run. Sum is set to
                        // NaN to mark that no value has been accumulated yet.
                        DataPickerInstance.SetInitPickPara();
                        MeterInfo.Sum = double.NaN;
                    }

                    // The flag is set before the picker starts logging, so everything that reads
                    // LogFlag already sees the new state.
                    LogFlag = startup;

                    if (LogFlag)
                    {
                        DataPickerInstance.Log();
                    }
                }
                finally
                {
                    Waitting = false;
                }
            }
        }

        /// <summary>
        /// Sends the configured logger type to DPG2 machines. Without an atmosphere channel,
        /// P_RAT_Dur becomes Pressure_Duration and MVt_Speed becomes Mv_Time_Speed. Other machines
        /// report success without a call.
        /// </summary>
        protected override bool SetDataLoggerType()
        {
            DPG2Machine machine = this.DataPicker.MachineInstance as DPG2Machine;
            if (machine != null)
            {
                DataLoggerType type = SystemSet.Instance.LoggerType;
                if (!IsHasAtm)
                {
                    if (type == DataLoggerType.P_RAT_Dur)
                        type = DataLoggerType.Pressure_Duration;
                    if (type == DataLoggerType.MVt_Speed)
                        type = DataLoggerType.Mv_Time_Speed;
                }
                return machine.SetDataloggerType(type);
            }
            return true;
        }
        /// <summary>
        /// Only the models grouped under IsConST221 get this device call. All others report
        /// success.
        /// </summary>
        protected override bool SetDataLoggerShow()
        {
            DPG2Machine machine = this.DataPicker.MachineInstance as DPG2Machine;
            if (machine != null && IsConST221)
            {
                return machine.SetDataLoggerShow();
            }
            return true;
        }

        /// <summary>
        /// Sends the pressure unit to a DPG2 machine. The result is the device's answer, and other
        /// machines report true.
        /// </summary>
        protected override bool SetPressureUnit(String unit)
        {
            DPG2Machine machine = this.DataPicker.MachineInstance as DPG2Machine;
            if (machine != null)
            {
                return machine.SetCurrentUnit(unit);
            }
            return true;
        }

        /// <summary>
        /// The temperature unit is sent to the machine by its Display text.
        /// </summary>
        protected override bool SetTemperatureUnit(Selbera.Domain.Unit unit)
        {
            DPG2Machine machine = this.DataPicker.MachineInstance as DPG2Machine;
            if (machine != null)
            {
                return machine.SetTemperatureUnit(unit.Display);
            }
            return true;
        }


        /// <summary>
        /// Restarts collection from a clean state on the UI thread. It clears the paused queue,
        /// resets the chart origins, the progress bar, both curves and the label layout, and
        /// restarts the picker if logging. Exceptions are logged, and Waitting is cleared in every
        /// case.
        /// </summary>
        public override void ReCollect()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(ReCollect));
            }
            else
            {
                try
                {
                    Waitting = true;
                    IsRecollect = true;
                    //  图表
                    if (PauseCollection != null && PauseCollection.Count > 0)
                    {
                        PauseCollection.Clear();
                    }

                    // The body runs exactly once, because result becomes true after the first
                    // pass.
                    for (bool result = false; !result; result = true)
                    {
                        // All three charts restart their elapsed-time axis at the same moment.
                        ChartPressure.OriTime = DateTime.Now;
                        ChartTemperature.OriTime = DateTime.Now;
                        ChartAtm.OriTime = DateTime.Now;
                        progressBarEx1.Minimum = 0;
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                        progressBarEx1.Value = 0;
                        ClearCurve();

                        InitCurveScale();

                        MeterInfo.Sum = double.NaN;
                        // Pressure units are reinitialised along with the Sum reset.
                        MeterInfo.InitPressureUnitDict();

                        lblTemperature.Top = 117 + lblTemperatureTop;
                        lblTemperature.Refresh();
                        
                        lblPressure.Top = 127 + lblPressureTop;
                        lblPressure.Font = MaxPressureFont;
                        lblPressure.Refresh();
                        // Only an active log is restarted on the device side. Otherwise only the
                        // view is reset.
                        if (LogFlag)
                        {
                            DataPickerInstance.SetInitPickPara();
                            DataPickerInstance.Log();
                        }
                        // UpdateUI redraws the alarm lines on the next sample.
                        IsNeedRefreshAlarm = true;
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

        public override void Start()
        {
            DataPickerInstance.Start();
        }

        /// <summary>
        /// Every refresh also repaints the info panel through RefreshBasicInfo.
        /// </summary>
        public override void Refresh()
        {
            RefreshBasicInfo();
            base.Refresh();
        }

        /// <summary>
        /// Repaints the info panel on the UI thread once the control has loaded. Before that it
        /// does nothing, and any exception is swallowed.
        /// </summary>
        public override void RefreshBasicInfo()
        {
            try
            {
                if (this._IsLoad)
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new RefreshBasicInfoDelegate(RefreshBasicInfo));
                    }
                    else
                    {
                        pnlInfo.Refresh();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the selected tile pushes its reading to the main form's large display.
        /// </summary>
        public override void ShowLargeFontPressureValue(Gauge pGauge)
        {
            if (this.Selected)
            {
                OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }
        }

        /// <summary>
        /// Scaled is true when the reading factor differs from 1 or the offset differs from 0. The
        /// panel is repainted only when that state changes, not on every sample.
        /// </summary>
        public override void ShowScaledMarker(Gauge pGauge)
        {
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory != 1 || pGauge.DeviceProfile.ReadingOffsetValue != 0)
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
        /// Control.Invoke runs the lambda synchronously, on the UI thread or directly when already
        /// there. Both labels then show three dashes.
        /// </summary>
        public override void SetNoValueShow()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                lblPressure.Text = "---";
                lblTemperature.Text = "---";
            }));
            LogWrapper.Debug(this.MeterInfo.SN + "_SetNoValueShow");
        }

        /// <summary>
        /// Passes this meter's port together with the given serial number to the removal callback.
        /// </summary>
        public override void RemoveDevice(string serialNumber)
        {
            OnRemoveFun(serialNumber, this.MeterInfo.PortName);
        }

        /// <summary>
        /// Collects every descendant of basement, depth first, each parent placed before its own
        /// children.
        /// </summary>
        public override List<Control> GetAllControls(Control basement)
        {
            List<Control> controls = new List<Control>();
            for (int i = 0; i < basement.Controls.Count; i++)
            {
                controls.Add(basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0)
                {
                    controls.AddMany(GetAllControls(basement.Controls[i]));
                }
            }
            return controls;
        }

        /// <summary>
        /// Writes the leak start on a background task. It is skipped while the picker has no logged
        /// data, and it uses that data's time, the current reading and the temperature in the
        /// software unit.
        /// </summary>
        public void SetLeakStartAsynic()
        {
            Task.Factory.StartNew(() =>
            {
                if (DataPickerInstance.LastLogData != null)
                {
                    LeakDBHelper.SetLeakStart(DataPickerInstance.RecordID,
                        DataPickerInstance.LastLogData == null ? DateTime.Now : DataPickerInstance.LastLogData.Date,
                        MeterInfo.RealValueString,
                        Selbera.Domain.Thermology.Temperature.ConvertTo(MeterInfo.RealTemperature, MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });
        }

        /// <summary>
        /// Same as SetLeakStartAsynic, but records the leak stop.
        /// </summary>
        public void SetLeakStopAsynic()
        {
            Task.Factory.StartNew(() =>
            {
                if (DataPickerInstance.LastLogData != null)
                {
                    LeakDBHelper.SetLeakStop(DataPickerInstance.RecordID,
                        DataPickerInstance.LastLogData == null ? DateTime.Now : DataPickerInstance.LastLogData.Date,
                        MeterInfo.RealValueString,
                        Selbera.Domain.Thermology.Temperature.ConvertTo(MeterInfo.RealTemperature, MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });
        }

        #endregion Handlers

        #region Chart
        /// <summary>
        /// Draws a named horizontal alarm line at YValue on the small curve.
        /// </summary>
        public void SetAlarmLine(string lineName, double YValue)
        {
            SetAlarmLineInSmallChart(this.realCurve, lineName, YValue);
        }

        public void ClearAlarmLine(string lineName)
        {
            ClearAlarmLineInSmallChart(this.realCurve, lineName);
        }

        /// <summary>
        /// Starts a looping beep for this serial number and the timer that flashes the pressure
        /// text.
        /// </summary>
        public void SetSmallChatFontRedShow()
        {
            BeepHelper.BeepPlayLooping(this.MeterInfo.SN);

            this.timer1.Enabled = true;
            this.timer1.Start();
        }

        /// <summary>
        /// Stops this meter's beep and the flash timer. The pressure text is set back to the normal
        /// colour, since the timer may have stopped while the alarm colour was showing.
        /// </summary>
        public void ReCoverSmallChatFontShow()
        {
            BeepHelper.Stop(this.MeterInfo.SN);

            this.timer1.Enabled = false;
            timer1.Stop();

            lblPressure.ForeColor = NoAlarmFontColor;
        }

        /// <summary>
        /// Refreshes the limits, then for each limit either draws it or clears it in both the small
        /// curve and the main form chart. In every branch the refresh flag that UpdateUI checks is
        /// cleared.
        /// </summary>
        public void SetAlarmLine()
        {
            CheckAlarmLimit();
            if (AlarmUp != null)
            {
                SetAlarmLine(upLineName, AlarmUp.GetValueOrDefault());
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, AlarmUp.GetValueOrDefault());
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
                SetAlarmLine(downLineName, AlarmDown.GetValueOrDefault());
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, AlarmDown.GetValueOrDefault());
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
        /// Builds the three WPF charts and their data sources, then rebuilds the small curve's
        /// series. The up and down alarm series are added before Pressure, and the Pressure series
        /// must exist before InitAbbrChartYScale adds its first point.
        /// </summary>
        private void InitCurve()
        {
            #region 指针图显示

            ChartPressure = new ChartView(true);
            sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();
            ChartPressure.AddLineGraph(sourcePressure,
                                System.Windows.Media.Color.FromArgb(PressureColor.A, PressureColor.R, PressureColor.G, PressureColor.B),
                                2,
                                LangService.Resources["ChartView_Pressure"]
                                );
            // The alarm sources share the pressure chart, so the limits appear in the same axes as
            // the reading.
            ChartPressure.AddLineGraph(GaintChartAlarmUpPSource, AlarmLineUpColorMainForm, LineWidthInMainForm, AlarmLineUpInMainFormName);
            ChartPressure.AddLineGraph(GaintChartAlarmDownPSource, AlarmLineDownColorMainForm, LineWidthInMainForm, AlarmLineDownInMainFormName);
            ChartPressure.HeaderText = LangService.Resources["ChartView_ChartHeader"];
            ChartPressure.plotter.IsBottomTitleVisible = false; 


            ElementPressureHost.Child = ChartPressure;



            #region 指针温度图
            ChartTemperature = new ChartView(true);
            sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();
            ChartTemperature.AddLineGraph(sourceTemperature,
                                System.Windows.Media.Color.FromArgb(TemperatureColor.A, TemperatureColor.R, TemperatureColor.G, TemperatureColor.B),
                                2,
                                LangService.Resources["ChartView_AtmT"]);
            ChartTemperature.plotter.IsHeaderVisible = false;
            ChartTemperature.plotter.IsBottomTitleVisible = false;
            // The temperature and atmosphere axis titles come from system settings. The pressure
            // title follows the gauge's unit in AddChartValue.
            ChartTemperature.LeftTitleText = SystemSet.Instance["TemperatureUnit"];

            ElementTemperatureHost.Child = ChartTemperature;
            #endregion 指针温度图

            #region 指针大气压图

            ChartAtm = new ChartView(true);
            sourceAtm = new ObservableDataSource<TimeAxisLineChartPoint>();
            ChartAtm.AddLineGraph(sourceAtm,
                                System.Windows.Media.Color.FromArgb(AtmColor.A, AtmColor.R, AtmColor.G, AtmColor.B),
                                2,
                                LangService.Resources["ChartView_AtmP"]);
            ChartAtm.plotter.IsHeaderVisible = false;
            ChartAtm.plotter.IsBottomTitleVisible = false;
            ChartAtm.LeftTitleText = SystemSet.Instance["AtmUnit"];

            ElementAtmHost.Child = ChartAtm;

            #endregion 指针大气压图

            #endregion 指针图显示

            // The demo title is kept only for Test and TrialDemo deployments, with localized text.
            // Every other deployment drops it.
            if (BrareLia.MainForm.DeployVersion != Registeration.DeployVersionEnum.Test && BrareLia.MainForm.DeployVersion != Registeration.DeployVersionEnum.TrialDemo)
            {
                realCurve.Titles.Clear();
            }
            else
            {
                if (realCurve.Titles.Count > 0)
                    realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }

            // Removes the designer's placeholder series, so only the series added below exist.
            realCurve.Series.Clear();

            // 脉冲曲线
            var seriesPressure = new Series("Pressure");
            seriesPressure.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesPressure.BorderWidth = 1;
            seriesPressure.Color = Color.OrangeRed;
            seriesPressure.XValueType = ChartValueType.Double;

            Series seriesUp = IniSeries(upLineName, true);
            Series seriesDown = IniSeries(downLineName, false);

            // 报警线添加

            realCurve.Series.Add(seriesUp);
            realCurve.Series.Add(seriesDown);

            // add pressure and Alarm
            CheckAlarmLimit();
            if (AlarmUp != null)
            {
                SetAlarmLine(upLineName, AlarmUp.GetValueOrDefault());
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, AlarmUp.GetValueOrDefault());
            }
            if (AlarmDown != null)
            {
                SetAlarmLine(downLineName, AlarmDown.GetValueOrDefault());
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, AlarmDown.GetValueOrDefault());
            }

            realCurve.Series.Add(seriesPressure);

            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        private void SetConSTChartTimeScale(bool refresh)
        {
            double value = 1;
            if (DataPickerInstance.CollectSetting == null)
            {
                value = 1.0 / 60 * (double)BrareLia.MainForm.CollectSetting.TotalIntervalSeconds;
            }
            else
            {
                value = 1.0 / 60 * (double)DataPickerInstance.CollectSetting.TotalIntervalSeconds;
            }

            if (value < 0.02)
            {
                value = 0.02;
            }

            value = Math.Round(value, 2);
        }

        /// <summary>
        /// Resets the small curve's X axis to 0..RealCurveTimeSpan, with grid and labels every 2
        /// units.
        /// </summary>
        private void InitAbbrChartXScale(bool refresh)
        {
            realCurve.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            realCurve.ChartAreas[0].AxisX.Minimum = 0;
            realCurve.ChartAreas[0].AxisX.Maximum = RealCurveTimeSpan;


            _RemoveOldestValueTimespan = RealCurveTimeSpan;

            realCurve.ChartAreas[0].AxisX.Interval = 2;
            realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = 2;
            realCurve.Invalidate();
        }

        /// <summary>
        /// Fits the Y axis around the current reading and plots it as the first point at x = 0. The
        /// point is tagged with the unit, so AddRealCurveValue can detect a unit change later.
        /// Errors while setting the axis are ignored.
        /// </summary>
        private void InitAbbrChartYScale(bool refresh)
        {
            try
            {
                double AxisYMin = 0;
                double AxisYMax = 0;
                GetAxisYLimitValue(MeterInfo, ref AxisYMin, ref AxisYMax);

                realCurve.ChartAreas[0].AxisY.Minimum = AxisYMin;
                realCurve.ChartAreas[0].AxisY.Maximum = AxisYMax;
                realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
            }
            catch
            {
            }

            DataPoint dp = new DataPoint(0, MeterInfo.RealValue);
            dp.Tag = MeterInfo.TargetUnit;
            realCurve.Series["Pressure"].Points.Add(dp);
        }



        /// <summary>
        /// Skipped when there is no gauge or the reading is NaN, so the axes are never fitted
        /// around a missing value.
        /// </summary>
        private void InitCurveScale()
        {
            if (this.MeterInfo == null || double.IsNaN(MeterInfo.RealValue))
                return;

            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            realCurve.Invalidate();
        }

        /// <summary>
        /// Restarts the picker's start time and empties the data of all three large charts and of
        /// the small curve.
        /// </summary>
        private void ClearCurve()
        {
            DataPickerInstance.StartDateTime = DateTime.Now;

            sourcePressure.Collection.Clear();
            sourceTemperature.Collection.Clear();
            sourceAtm.Collection.Clear();
            if (realCurve.Series["Pressure"] != null)
            {
                realCurve.Series["Pressure"].Points.Clear();
            }
        }

        /// <summary>
        /// Builds a band around the reading from its number of decimals. With 0 decimals, 101.6
        /// rounds to 102 and gives 100..104. With 3 decimals, 12.3456 rounds to 12.35 and the band
        /// of ±0.05 gives 12.30..12.40. A NaN reading leaves the limits unchanged.
        /// </summary>
        private void GetAxisYLimitValue(Gauge pGauge, ref double AxisYMin, ref double AxisYMax)
        {
            try
            {
                if (double.IsNaN(pGauge.RealValue))
                {
                    return;
                }
                int digitsDecimal = pGauge.DigitsDecimails;
                if (digitsDecimal < 1)
                {
                    AxisYMin = Math.Round(pGauge.RealValue, 0) - 2;
                    AxisYMax = Math.Round(pGauge.RealValue, 0) + 2;
                }
                else
                {
                    AxisYMin = Math.Round(pGauge.RealValue, digitsDecimal - 1) - 5 * Math.Pow(10, 1 - digitsDecimal);
                    AxisYMax = Math.Round(pGauge.RealValue, digitsDecimal - 1) + 5 * Math.Pow(10, 1 - digitsDecimal);
                }
            }
            catch (Exception ex)
            {
                // On error, the band falls back to ±0.01 around the reading, rounded to two
                // decimals.
                AxisYMin = Math.Round(pGauge.RealValue - 0.01, 2);
                AxisYMax = Math.Round(pGauge.RealValue + 0.01, 2);
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Appends a sample to the small curve, using count as x. NaN readings are skipped.
        /// </summary>
        private void AddRealCurveValue(int count, Gauge pGauge)
        {
            if (double.IsNaN(pGauge.RealValue))
                return;

            Series series = realCurve.Series["Pressure"];

            if (series.Points.Count > 0)
            {
                // A change of unit, found through the first point's Tag, clears the series, so
                // values in different units are never drawn together.
                if (!series.Points[0].Tag.ToString().Equals(pGauge.TargetUnit))
                {
                    series.Points.Clear();
                }
            }

            try
            {
                DataPoint newPoint = new DataPoint(count, pGauge.RealValue);
                newPoint.Tag = pGauge.TargetUnit;

                series.Points.Add(newPoint);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            try
            {
                double AxisYMin = 0;
                double AxisYMax = 0;
                if (!double.IsNaN(pGauge.RealValue))
                {
                    // The Y axis is only widened, never narrowed, when a reading reaches either
                    // edge.
                    if (pGauge.RealValue <= realCurve.ChartAreas[0].AxisY.Minimum || pGauge.RealValue >= realCurve.ChartAreas[0].AxisY.Maximum)
                    {
                        GetAxisYLimitValue(pGauge, ref AxisYMin, ref AxisYMax);
                        if (realCurve.ChartAreas[0].AxisY.Minimum > AxisYMin)
                            realCurve.ChartAreas[0].AxisY.Minimum = AxisYMin;

                        if (realCurve.ChartAreas[0].AxisY.Maximum < AxisYMax)
                            realCurve.ChartAreas[0].AxisY.Maximum = AxisYMax;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            // Once count reaches 80% of the X maximum, the axis grows by 10 and is split into 5
            // intervals. For example, at max 10, count 8 raises it to 20 with an interval of 4.
            if (count >= realCurve.ChartAreas[0].AxisX.Maximum * 0.8)
            {
                double maxValue = realCurve.ChartAreas[0].AxisX.Maximum;
                realCurve.ChartAreas[0].AxisX.Maximum = maxValue + 10;
                double interval = realCurve.ChartAreas[0].AxisX.Maximum / 5;
                realCurve.ChartAreas[0].AxisX.Interval = interval;
                realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = interval;
            }
        }

        /// <summary>
        /// Appends one sample to the three large charts, with elapsed time measured from
        /// ChartPressure.OriTime. While logging with a test duration, it also moves the progress
        /// bar and its tooltip.
        /// </summary>
        private void AddChartValue(int count, double timeValue, Gauge pGauge)
        {
            if (ChartPressure.LeftTitleText != pGauge.TargetUnit)
            {
                ChartPressure.LeftTitleText = pGauge.TargetUnit;
            }

            DateTime now = DateTime.Now;
            // An empty pressure source restarts the time origin, so the first point sits at zero
            // elapsed time.
            if (sourcePressure.Collection.Count == 0)
            {
                ChartPressure.OriTime = DateTime.Now;
            }

            TimeAxisLineChartPoint dtp = new TimeAxisLineChartPoint();
            dtp.TimeAt = now;
            dtp.TimeLong = now - ChartPressure.OriTime;
            dtp.YValue = pGauge.RealValue;
            sourcePressure.Collection.Add(dtp);

            if (ChartAtm.LeftTitleText != pGauge.RealAtmUnit)
            {
                ChartAtm.LeftTitleText = pGauge.RealAtmUnit;
            }
            TimeAxisLineChartPoint dtAtm = new TimeAxisLineChartPoint();
            dtAtm.TimeAt = now;
            // Atmosphere and temperature points also use the pressure chart's origin, so all three
            // charts share one time axis.
            dtAtm.TimeLong = now - ChartPressure.OriTime;
            dtAtm.YValue = pGauge.RealAtmValue;
            sourceAtm.Collection.Add(dtAtm);

            // The temperature is plotted as the label shows it: the reading in the unit setting.
            // The value is kept in a local, so the gauge object is left as it is and a paused
            // backlog replayed on resume is not converted again.
            double shownTemperature = DataConverter.RoundDouble(Selbera.Domain.Thermology.Temperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit).Value, 2);
            TimeAxisLineChartPoint dt_temperature = new TimeAxisLineChartPoint();
            dt_temperature.TimeAt = now;
            dt_temperature.TimeLong = now - ChartPressure.OriTime;
            dt_temperature.YValue = shownTemperature;
            sourceTemperature.Collection.Add(dt_temperature);

            // NaN readings are still plotted above. They only skip the progress update.
            if (double.IsNaN(pGauge.RealValue))
            {
                return;
            }
            else
            {
                if (LogFlag)
                {
                    if (this.DataPickerInstance != null && this.DataPickerInstance.CollectSetting != null)
                    {
                        if (!DataPickerInstance.CollectSetting.NoSetTestTime)
                        {
                            // The progress bar moves only when the rounded elapsed seconds lie
                            // inside its range. Out-of-range values leave it unchanged.
                            int val = (int)Math.Round(timeValue, 0);
                            if (val >= progressBarEx1.Minimum && val <= progressBarEx1.Maximum)
                            {
                                progressBarEx1.Value = val;

                                // Splits the elapsed seconds into hours, minutes and seconds. For
                                // example, 3725 s gives 1, 2 and 5, shown as 00:01:02:05.
                                int countTime = (int)timeValue;
                                int iH = countTime / 3600;
                                int iM = (countTime - iH * 3600) / 60;
                                int iS = countTime - iH * 3600 - iM * 60;
                                // The first tooltip line shows the configured duration as
                                // days:hours:minutes:00.
                                string toolTip = String.Format(String.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"],
                                                  DataPickerInstance.CollectSetting.TotalDays,
                                                  DataPickerInstance.CollectSetting.TotalHours,
                                                  DataPickerInstance.CollectSetting.TotalMinutes));

                                toolTip += String.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], iH, iM, iS);
                                toolTip1.SetToolTip(progressBarEx1, toolTip);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 根据是否记录大气压显示或隐藏大气压图表
        /// </summary>
        public void RefreshIsHideAtmChart()
        {
            // Height 0 collapses the atmosphere chart and 150 shows it, based on IsRecordAtm.
            if (!IsRecordAtm())
            {
                if (ElementAtmHost.Height != 0)
                {
                    ElementAtmHost.Height = 0;
                }
            }
            else
            {
                if (ElementAtmHost.Height != 150)
                {
                    ElementAtmHost.Height = 150;
                }
            }
        }
        #endregion Chart
        #region PDFSync
        /// <summary>
        /// convert Device to ChannelInfo
        /// </summary>
        /// <returns></returns>
        public List<ChannelInfoStruct> ConvertToChannelInfo()
        {
            // Builds the channel list: always pressure, then atmosphere and temperature when they
            // are recorded. Each channel gets a new GUID, which is stored in ChannelPID,
            // ChannelAID or ChannelTID for ConvertToChannelData.
            List<ChannelInfoStruct> lat = new List<ChannelInfoStruct>();
            int int_SN = 0;
            try
            {
                // A serial number that does not parse as an int is logged, and SN stays 0.
                int_SN = Convert.ToInt32(this.MeterInfo.SN.ToString());
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }

            ChannelInfoStruct info = new ChannelInfoStruct();
            string id = info.ID = UpdateID();
            ChannelPID = id;
            info.SN = int_SN;
            info.RecordID = "";
            info.ChannelName = "Inner_Pressure";
            info.Down = MeterInfo.RangeLow;
            info.Up = MeterInfo.RangeHigh;
            info.Unit = MeterInfo.RealUnit;
            lat.Add(info);

            if (IsRecordAtm())
            {
                ChannelInfoStruct info2;
                info2 = new ChannelInfoStruct();
                info2.ID = id = UpdateID();
                ChannelAID = id;
                info2.SN = int_SN;
                info2.RecordID = "";
                info2.ChannelName = "Inner_Atm";
                info2.Down = MeterInfo.RangeAtmLow;
                info2.Up = MeterInfo.RangeAtmHigh;
                info2.Unit = MeterInfo.RealAtmUnit;
                lat.Add(info2);
            }
            if (IsRecordTemperature())
            {
                ChannelInfoStruct info3;
                info3 = new ChannelInfoStruct();
                info3.ID = id = UpdateID();
                ChannelTID = id;
                info3.SN = int_SN;
                info3.RecordID = "";
                info3.ChannelName = "Inner_Temperature";
                info3.Down = MeterInfo.RangeLow;
                info3.Up = MeterInfo.RangeHigh;
                info3.Unit = MeterInfo.SoftwareTemperatureUnit.Symbol;
                lat.Add(info3);
            }
            return lat;
        }
        /// <summary>
        /// Builds one row per recorded channel, all stamped with the same time. The order is
        /// pressure, temperature, atmosphere, and each row points to the channel ID set by the last
        /// ConvertToChannelInfo call.
        /// </summary>
        public List<ChannelDataStruct> ConvertToChannelData()
        {
            List<ChannelDataStruct> lat = new List<ChannelDataStruct>();
            DateTime time = DateTime.Now;

            ChannelDataStruct cds = new ChannelDataStruct();
            cds.ID = UpdateID();
            cds.ChannelInfoID = ChannelPID;
            cds.ChannelValue = PressureValue;
            cds.CollectTime = time;

            lat.Add(cds);

            if (IsRecordTemperature())
            {
                ChannelDataStruct cds2 = new ChannelDataStruct();
                cds2.ID = UpdateID();
                cds2.ChannelInfoID = ChannelTID;
                cds2.ChannelValue = TemperatureValue;
                cds2.CollectTime = time;

                lat.Add(cds2);
            }
            if (IsRecordAtm())
            {
                ChannelDataStruct cds3 = new ChannelDataStruct();
                cds3.ID = UpdateID();
                cds3.ChannelInfoID = ChannelAID;
                cds3.ChannelValue = AtmValue;
                cds3.CollectTime = time;

                lat.Add(cds3);
            }
            return lat;
        }
        /// <summary>
        /// Format "N" gives 32 hex digits without hyphens.
        /// </summary>
        public string UpdateID()
        {
            return Guid.NewGuid().ToString("N");
        }


        #endregion
    }
}
