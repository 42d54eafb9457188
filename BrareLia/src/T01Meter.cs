using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Forms;
using BrareLia.IOComm;
using BrareLia.Model;
using BrareLia.Module;
using Selbera.Comm.Devices.ATC;
using BrareLia.Controls;
using Selbera.Comm.Devices.ATC.Data;
using Microsoft.Research.DynamicDataDisplay;
using Selbera.DynamicDataDisplay.Controls.Points;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Microsoft.Research.DynamicDataDisplay.Charts;

namespace BrareLia.Module
{
    public partial class T01Meter : MultiUcMeterBase
    {
        public DateTime CurrentLogTime { get; set; }

        /// <summary>
        /// Display switch for tile text and the selected-value readout. UpdateChannelItemListUI
        /// overwrites it and the two switches below on every call. UpdateChannelItemListUIXX leaves
        /// them unchanged, so that path reuses the last values, or true before any call.
        /// </summary>
        Boolean ShowText = true;

        /// <summary>
        /// Passed to tile updates as their small-chart switch, and it gates AdjustChartDisplay on
        /// the combined tile after each sample.
        /// </summary>
        Boolean ShowChart = true;

        /// <summary>
        /// Gates whether UpdateGaintChartValue appends points to the big-chart sources.
        /// </summary>
        Boolean ShowGaintChart = true;

        /// <summary>
        /// Copied from the isNeedLog argument on each UpdateChannelItemListUI call.
        /// </summary>
        public Boolean IsNeedLog = false;

        /// <summary>
        /// Designer container that owns toolTip1; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Painters for progressBarEx1, set up in InitializeComponent. The background and progress
        /// painters share one gloss painter, and the progress painter draws its border with
        /// plainBorderPainter1.
        /// </summary>
        private BrareLia.Controls.PlainBackgroundPainter plainBackgroundPainter1;
        private BrareLia.Controls.PlainBorderPainter plainBorderPainter1;
        private BrareLia.Controls.PlainProgressPainter plainProgressPainter1;

        /// <summary>
        /// Holds the button tooltips from resources. While logging with a test time set, it also
        /// holds the duration text, which is rewritten on progressBarEx1 with each sample.
        /// </summary>
        private ToolTip toolTip1;
        /// <summary>
        /// Starts empty, so the first sample always counts as a unit change. The charts are
        /// cleared, and in UpdateChannelItemListUI logging that is already on is switched off.
        /// </summary>
        public string CurrentTUnit = "";

        #region 设备对应text相关
        /// <summary>
        /// Host for the big chart of whichever tile is selected. SetChildControlSelected and
        /// SetChildControlSelectedIfNotSelectedOne point it at that tile's GaintCahrtHost, so
        /// readers always get the current tile's chart.
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost ExposedHost
        {
            get { return _ExposedHost; }
            set { _ExposedHost = value; }
        }
        /// <summary>
        /// Starts as an empty host, so readers get a non-null host before any tile has been
        /// selected.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost _ExposedHost = new System.Windows.Forms.Integration.ElementHost();
        #endregion

        #region 记录相关
        /// <summary>
        /// Set by the Gauge constructor. btnLog_Click, Log and Start read it directly, so those
        /// paths depend on that constructor having run.
        /// </summary>
        public T01DataPicker DataPickerInstance { get; set; }
        #endregion

        #region 方法相关
        /// <summary>
        /// True while Log runs and reset in Log's finally; ReCollect's finally also resets it.
        /// </summary>
        public bool Waitting
        {
            get { return _Waitting; }

            set { _Waitting = value; }
        }
        private bool _Waitting = false;
        /// <summary>
        /// Reads channels, unit and data from the device. In this file it is used only through the
        /// IsCanGet methods, which catch its exceptions and turn them into a false result.
        /// </summary>
        public T01ScanHelper Helper { get; set; }

        #endregion

        #region 毛线团
        //图表数据源
        public System.Windows.Forms.DataVisualization.Charting.Series sourceChartINT { get; set; }

        /// <summary>
        /// Like sourceChartINT, this is one WinForms line series per channel type. Each is built in
        /// Initialize with that channel's color and handed to every T01SingleItem created for the
        /// type.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.Series sourceChartEXT { get; set; }

        public System.Windows.Forms.DataVisualization.Charting.Series sourceChartCH1 { get; set; }

        public System.Windows.Forms.DataVisualization.Charting.Series sourceChartCH2 { get; set; }

        //进度条颜色
        public System.Drawing.Color ColorNotSelect = SystemColors.GradientInactiveCaption;

        public System.Drawing.Color ColorSelected = SystemColors.GradientActiveCaption;

        /// <summary>
        /// Big-chart points for INT tiles, and the same instance goes to every INT tile.
        /// UpdateGaintChartValue appends to it, and GaintAndSmallChartsClear empties it, after
        /// which the next point sets a new time origin. The three sources below work the same way
        /// for their channel types.
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintINT { get; set; }

        public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintEXT { get; set; }

        public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintCH1 { get; set; }

        public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintCH2 { get; set; }

        /// <summary>
        /// Line thickness handed to each new tile of the matching channel type. All four start at
        /// 2, and nothing in this file changes them.
        /// </summary>
        private int INILineWidth = 2;
        private int EXTLineWidth = 2;
        private int CH1LineWidth = 2;
        private int CH2LineWidth = 2;

        /// <summary>
        /// These starting colors last only until Initialize, which runs in both constructors and
        /// replaces all four with GetRandomColor results.
        /// </summary>
        private System.Windows.Media.Color INILineColor = System.Windows.Media.Colors.Red;
        private System.Windows.Media.Color EXTLineColor = System.Windows.Media.Colors.Pink;
        private System.Windows.Media.Color CH1LineColor = System.Windows.Media.Colors.Green;
        private System.Windows.Media.Color CH2LineColor = System.Windows.Media.Colors.Blue;

        /// <summary>
        /// Sample counter handed to single and combined tile updates. It is reset to 0 by btnClear,
        /// ReCollect, a tile rebuild and a unit change, and it goes up by one per sample in the
        /// update methods.
        /// </summary>
        private int _CollectCount = 0;     //采集次数
        public int CollectCount
        {
            get { return _CollectCount; }
            set { _CollectCount = value; }
        }

        HorizontalAxis integerAxis = new HorizontalAxis();
        HorizontalTimeSpanAxis dateTimeAxis = new HorizontalTimeSpanAxis();
        #endregion

        /// <summary>
        /// Records whether AddOrDeleteControlBuChannelInfos added or removed anything during its
        /// current run. That method resets it first and reads it at the end to decide on clearing
        /// charts and reordering tiles.
        /// </summary>
        private bool _IsRecollected = false;
        public bool IsRecollected
        {
            get { return _IsRecollected; }
            // Setting true while logging turns logging off through OnLogFlagChanging(false), which
            // changes the tag, image and progress bar. Log and the data picker are not called
            // here, so any tile rebuild ends the run as far as the button state goes.
            set
            {
                _IsRecollected = value;
                if (_IsRecollected)
                {
                    if (LogFlag)
                    {
                        OnLogFlagChanging(false);
                    }
                }
            }
        }

        #region public

        /// <summary>
        /// Builds the designer controls, then lets Initialize create the point sources, colors and
        /// series. MeterInfo, Helper and DataPickerInstance stay unset on this path.
        /// </summary>
        public T01Meter()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it wires label6_Click onto the designer's
            // child controls, which exist only once InitializeComponent has created them.
            Initialize();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so chart sources and series already exist when
        /// the gauge-specific parts below run.
        /// </summary>
        public T01Meter(Gauge gauge)
            : this()
        {

            MeterInfo = gauge;
            // Fixed width 454 before the helper, picker and profile are built, so the first layout
            // already has the meter size.
            Width = 454;

            // Throws if MachineInstance is not an ATCMachine.
            Helper = new T01ScanHelper((MeterInfo.MachineInstance as ATCMachine).atc);
            // The picker receives this control and is created after MeterInfo is set, so it can
            // reach the gauge through the meter.
            DataPickerInstance = new T01DataPicker(this);

            // A new DeviceProfile is attached to the gauge, and the gauge is told this control is
            // its meter control.
            DeviceProfile profile = new DeviceProfile(gauge);
            MeterInfo.DeviceProfile = profile;
            MeterInfo.SetMeterControl(this);

            // Each header label is a localized caption followed by the gauge field. The status
            // label uses the status enum's name as its resource key.
            LblModule.Text = LangService.Resources["UcMeter_Model"] + ": " + gauge.GaugeType;
            LblSN.Text = LangService.Resources["UcMeter_SN_Multi"] + ": " + gauge.SN;
            LblRange.Text = LangService.Resources["UcMeter_Range"] + ": " + gauge.Range;
            LblState.Text = LangService.Resources["UcMeter_Status"] + ": " + LangService.Resources[gauge.Status.ToString()];

            // Turns on user-painted, double-buffered drawing with a background that can be
            // transparent; UpdateStyles applies the new flags at once.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }

        #endregion

        #region 事件

        /// <summary>
        /// Opens the settings dialog on its first tab (index 0).
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(0);
        }

        /// <summary>
        /// Modal upload dialog for this gauge; it blocks until closed.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            frm875Upload form = new frm875Upload(MeterInfo);
            form.ShowDialog();
        }

        private void T01Meter_Load(object sender, EventArgs e)
        {
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            //新加一个提示判断是否有控件选中采集
            bool IsSelectSomeOne = false;
            // Logging requires at least one single channel marked for recording; without one only
            // a message is shown.
            foreach (var item in this.PanelToPutAllModule.Controls)
            {
                if (item is T01SingleItem)
                {
                    if ((item as T01SingleItem).IsSelectedToRecord)
                    {
                        IsSelectSomeOne = true;
                        break;
                    }
                }
            }
            if (!IsSelectSomeOne)
            {
                System.Windows.Forms.MessageBox.Show(LangService.Resources["NoModuleToSelect"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The meter is selected first, so MainForm.SelectedUcMeter points at it before the
                // logging state changes.
                if (!Selected)
                {
                    SelectMe();
                }
                // The name is asked for only when starting. Cancelling gives an empty name, and
                // logging still starts.
                if (!LogFlag && DataPickerInstance.IsRecordName)    //开始前弹出记录名称
                {
                    frmRecordNameEditor dlg = new frmRecordNameEditor();
                    dlg.ShowDialog();
                    if (dlg.DialogResult == DialogResult.OK)
                    {
                        DataPickerInstance.RecordName = dlg.RecordName;
                    }
                    else
                    {
                        DataPickerInstance.RecordName = string.Empty;
                    }
                }
                // Toggles by passing the opposite of the current flag: one click starts logging
                // and the next one stops it. Log itself still refuses a start while the gauge is
                // offline.
                Log(!LogFlag);
            }
        }

        /// <summary>
        /// Wired to every child control, so a click anywhere on the meter selects it.
        /// SetChildControlSelected(this) then raises the selection-changed event through its
        /// T01Meter branch and repaints the header.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                SelectMe();
                SetChildControlSelected(this);
            }
        }

        /// <summary>
        /// Resets the counter and empties every tile and big-chart source; the logging state is not
        /// touched.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            CollectCount = 0;
            this.GaintAndSmallChartsClear();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Selected)
                SelectMe();
            // Stored data cannot be opened while logging is on.
            if (LogFlag)
            {
                System.Windows.Forms.MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            else
            {
                // Data manager opened modally for this gauge's serial number.
                frmDataManager dlg = new frmDataManager(MeterInfo.SN);
                dlg.ShowDialog();
            }
        }

        #endregion

        #region 冲写方法

        /// <summary>
        /// Multi界面左侧选中中
        /// </summary>
        public override void SelectMe()
        {
            // When called from another thread, it re-enters through a synchronous Invoke on the
            // control's thread, so the focus and paint work below always runs there.
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
            }
            else
            {
                // The main form's static current-meter slot is pointed at this meter.
                MainForm.SelectedUcMeter = this;

                // Focus is moved into the hidden text box so this meter takes keyboard focus when
                // it is selected.
                this.textBox1.Focus();
                this.textBox1.Select();
                this.ActiveControl = this.textBox1;

                // The chart style is reapplied for the selected state, then the backing field
                // _Selected is written directly.
                ApplyChartStyle(true);
                _Selected = true;

                // Repaints the header so pnlInfo_Paint draws the selected gradient.
                PanelDeviceLeft.Refresh();

                // Makes sure some tile inside this meter is selected, so the big-chart host has a
                // chart to show.
                SetChildControlSelectedIfNotSelectedOne();
            }
        }

        /// <summary>
        /// 采集是否进行中
        /// </summary>
        /// <returns></returns>
        public override bool LogFlagGetFunction()
        {
            // Logging state lives in btnLog.Tag as the string "1" (logging) or "0"; the designer
            // sets "0" at start, and OnLogFlagChanging is the only place that writes it. A null
            // Tag throws here.
            return (btnLog.Tag.ToString().Equals("1"));
        }

        /// <summary>
        /// 采集是否进行中状态改变是调用
        /// </summary>
        /// <param name="logflag"></param>
        public override void OnLogFlagChanging(bool logflag)
        {
            // Re-entered through Invoke when called off the control's thread, so the tag, image
            // and bar are only changed on that thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(this.OnLogFlagChanging), new object[] { logflag });
            }
            else
            {
                // Write the tag first: everything that reads LogFlag afterwards, including the
                // image swap below, sees the new state.
                btnLog.Tag = (logflag ? "1" : "0");

                // The bar is shown only while logging and only when a test time is set; with
                // NoSetTestTime, or with no picker or setting, it stays hidden.
                if (DataPickerInstance != null
                    && DataPickerInstance.CollectSetting != null
                    && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    progressBarEx1.Visible = logflag;
                }
                else
                    progressBarEx1.Visible = false;

                if (logflag)
                {
                    // Red ball while logging, green ball when stopped.
                    btnLog.Image = Properties.Resources.ballred;

                    progressBarEx1.Minimum = 0;
                    // Here Maximum is TotalSeconds, while Log sets it to TotalSeconds / 60 * 100.
                    // Whichever runs last wins, and the tick handlers clamp timeValue against that
                    // Maximum.
                    progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0;
                }
                else
                {
                    btnLog.Image = Properties.Resources.ballgreen;
                }

            }
        }

        public override void Log(bool startup)
        {
            // Re-entered through Invoke when called off the control's thread; the offline check
            // below then runs on that thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(this.Log), new object[] { startup });
            }
            else
            {
                // Starting is refused while the meter is offline, but stopping is always let
                // through so logging can still be turned off.
                if (MeterInfo.Status != MeterStatus.Online && startup)
                    return;

                //判断是否在线
                try
                {
                    // Waitting stays true while the start or stop runs; the finally below resets
                    // it even after an exception.
                    Waitting = true;
                    if (startup)
                    {
                        // ReCollect clears every chart and resets CollectCount, so a new recording
                        // never shows points from the last one.
                        ReCollect();

                        // ReCollect's own finally has already set Waitting to false by this point,
                        // so Waitting stays false for the rest of a start.
                        progressBarEx1.Minimum = 0;
                        // Integer division truncates before the multiply: 150 s gives 150 / 60 =
                        // 2, times 100 = 200, and 59 s gives 0. A zero Maximum means no tick value
                        // fits the range, so the bar never moves.
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;

                        // The start time is stamped before any picker logging, so the first record
                        // already has it.
                        DataPickerInstance.StartDateTime = DateTime.Now;
                        // NaN marks Sum as not yet accumulated for the new run.
                        MeterInfo.Sum = double.NaN;
                        //每次记录前先移除压力的unit
                        MeterInfo.InitPressureUnitDict();
                        // This runs only if logging was already on when a start was asked for;
                        // MeasureID goes back to 0 and the picker logs once before the flag is set
                        // again below.
                        if (this.LogFlag)
                        {
                            DataPickerInstance.MeasureID = 0;
                            DataPickerInstance.Log();
                        }
                    }

                    // Setting LogFlag is expected to go through OnLogFlagChanging (its tag, image
                    // and progress bar); DataPickerInstance.Log runs only after the flag is true.
                    LogFlag = startup;

                    if (LogFlag)
                    {
                        DataPickerInstance.Log();
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed. Steps that ran before the throw keep
                    // their effect, and Log returns normally.
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    Waitting = false;
                }
            }
        }

        /// <summary>
        /// Delegates straight to the picker, with no thread check.
        /// </summary>
        public override void Start()
        {
            DataPickerInstance.Start();
        }

        /// <summary>
        /// 重新采集
        /// </summary>
        public override void ReCollect()
        {
            // Re-entered through Invoke when called off the control's thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(this.ReCollect));
            }
            else
            {

                try
                {
                    // The counter reset and the chart clearing run together on the control's
                    // thread; a throw from either is logged and swallowed.
                    CollectCount = 0;
                    GaintAndSmallChartsClear();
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
        /// 选定控件发生变化
        /// </summary>
        public override void SelectedSetFunction()
        {
            // Only repaints the header panel, so its background follows the new selection state.
            PanelDeviceLeft.Refresh();
        }
        #endregion

        /// <summary>
        /// 获取颜色
        /// </summary>
        /// <param name="iSeed">种子数123456 Can Changed</param>
        /// <returns></returns>
        private System.Windows.Media.Color GetRandomColor(int iSeed = 10)
        {
            // Same seed, same sequence of numbers. Next(255) gives 0 to 254; up to five redraws
            // try to get R+G+B at or below 450, so lines stay visible against a light background.
            // After five tries the last draw is used anyway.
            Random ran = new Random(iSeed);
            int R = ran.Next(255);
            int G = ran.Next(255);
            int B = ran.Next(255);
            int index = 0;
            while (R + G + B > 450 && index < 5)
            {
                R = ran.Next(255);
                G = ran.Next(255);
                B = ran.Next(255);
                index++;
            }
            // Each channel is at most 254, so the byte casts never wrap.
            return System.Windows.Media.Color.FromRgb((byte)R, (byte)G, (byte)B);
        }

        /// <summary>
        /// Paint handler for PanelDeviceLeft. It fills the panel background according to the
        /// selection state and sets the buttons' enabled states from MeterInfo.Status.
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            Rectangle pnlbounds = new Rectangle(0, 0, PanelDeviceLeft.Width, PanelDeviceLeft.Height);

            if (Selected)
            {
                // Vertical 90-degree gradient across the whole panel, running between the two
                // selection colors.
                using (LinearGradientBrush lgb = new LinearGradientBrush(pnlbounds, BrareLia.Base.MyColors.PanelOverflowBackgroundPressed,
                                 BrareLia.Base.MyColors.PanelOverflowBackgroundSelectedSouth,
                                90f))
                {
                    g.FillRectangle(lgb, pnlbounds);
                }
            }
            else
            {
                // Alpha 0 makes this fill fully transparent, so only a selected meter gets a
                // visible background.
                using (Brush brush = new SolidBrush(Color.FromArgb(0x00, Color.Green)))
                {
                    g.FillRectangle(brush, pnlbounds);
                }
            }

            int x1 = 0;
            int x2 = 0;

            int i = 0;
            int j = 0;

            // Bad or missing offset resources fall back to 0.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out x1))
            {
                x1 = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out i))
            {
                i = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out j))
            {
                j = 0;
            }

            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out x2))
            {
                x2 = 0;
            }

            string drawStr = MeterInfo.Status.ToString();

            // The buttons are enabled or disabled from inside the paint handler, so they follow
            // the status only when this panel repaints; RefreshBasicInfo forces that repaint.
            if (MeterInfo.Status == BizLogic.MeterStatus.Online)
            {
                // btnExport is not touched here, so export stays available while the gauge is
                // offline.
                btnLog.Enabled = true;
                btnSet.Enabled = true;
                btnClear.Enabled = true;
                btnUpload.Enabled = true;

                drawStr = LangService.Resources["OnlineStatus"];
            }
            else
            {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUpload.Enabled = false;

                drawStr = LangService.Resources["Offlinestatus"];
            }

        }

        private List<T01SingleItem> GetT01SingleControls()
        {
            // A fresh list is built on each call, so later changes to the panel's controls leave a
            // list already returned unchanged.
            var tempList = new List<T01SingleItem>();
            foreach (var item in this.PanelToPutAllModule.Controls)
            {
                if (item is T01SingleItem)
                    tempList.Add(item as T01SingleItem);
            }
            // Reversed so the list follows display order: with Dock = Top, the control added last
            // sits at the top of the panel.
            tempList.Reverse();
            return tempList;
        }

        /// <summary>
        /// Combined tiles in panel order; unlike the singles, this list is not reversed.
        /// </summary>
        public List<T01MultiItem> GetT01MixControls()
        {
            var tempList = new List<T01MultiItem>();
            foreach (var item in this.PanelToPutAllModule.Controls)
            {
                if (item is T01MultiItem)
                    tempList.Add(item as T01MultiItem);
            }
            return tempList;
        }

        /// <summary>
        /// 修改chart的单位，好象在显示的时候数据源相同会自动过滤。
        /// </summary>
        /// <param name="chart"></param>
        private void AdjustChartShowRectangular(ChartView chart, string unit)
        {
            // The title is written only when it differs from the current one.
            if (chart.LeftTitleText != unit)
            {
                chart.LeftTitleText = unit;
            }
        }

        private void AdjustChartShowRectangular(ChartView chart)
        {
        }

        /// <summary>
        /// Appends one big-chart point for this tile's channel. INT uses ADTemperature, EXT uses
        /// the standard sensor's PV, and CH1/CH2 use PV or SV. An invalid or missing reading is
        /// skipped, so it adds no point and leaves the tile's statistics unchanged. A Mix channel
        /// matches no case and adds nothing.
        /// </summary>
        private void UpdateAllGaintChartValue(T01SingleItem control, AllElectricityData data, string unit)
        {
            T01ChannelItme channelInfor = control.ChartParaInistance.ChannelItem;
            switch (channelInfor.ChannelType)
            {
                case T01ChannelType.INT:
                    if (IsValidDouble(data.ADTemperature))
                    {
                        UpdateGaintChartValue(control, SourceGaintINT, data.ADTemperature, unit, ShowText, ShowGaintChart);
                    }
                    break;
                case T01ChannelType.CH1:
                    if (channelInfor.ChannelItem == ElectricityItemType.OGD
                        || channelInfor.ChannelItem == ElectricityItemType.ODP)//OGD和ODP用PV
                    {
                        // ODP and OGD channels plot PV with the caller's unit; FRO plots PV with
                        // no unit; every other item plots SV with the device's SV unit.
                        if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value)) { UpdateGaintChartValue(control, SourceGaintCH1, (data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value), unit, ShowText, ShowGaintChart); }
                    }
                    else if (channelInfor.ChannelItem == ElectricityItemType.FRO)//用PV
                    {
                        if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH1, (data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value), "", ShowText, ShowGaintChart);
                        }
                    }
                    else
                    {
                        if (IsValidDouble(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH1, (data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value), data.CH1.SVUnit.Display, ShowText, ShowGaintChart);
                        }
                    }
                    break;
                case T01ChannelType.CH2:
                    if (channelInfor.ChannelItem == ElectricityItemType.OGD
                        || channelInfor.ChannelItem == ElectricityItemType.ODP)//OGD和ODP用PV
                    {
                        if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value)) { UpdateGaintChartValue(control, SourceGaintCH2, (data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value), unit, ShowText, ShowGaintChart); }
                    }
                    else if (channelInfor.ChannelItem == ElectricityItemType.FRO)//用PV
                    {
                        if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH2, (data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value), "", ShowText, ShowGaintChart);
                        }
                    }
                    else
                    {
                        if (IsValidDouble(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH2, (data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value), data.CH2.SVUnit.Display, ShowText, ShowGaintChart);
                        }
                    }
                    break;
                case T01ChannelType.EXT:
                    if (IsValidDouble(data.StandardSensorData.PV == null ? double.NaN : (double)data.StandardSensorData.PV.Value))
                    {
                        UpdateGaintChartValue(control, SourceGaintEXT, (data.StandardSensorData.PV == null ? double.NaN : (double)data.StandardSensorData.PV.Value), unit, ShowText, ShowGaintChart);
                    }
                    break;
            }
        }

        /// <summary>
        /// Rejects NaN and ±Infinity. A null PV/SV is mapped to NaN beforehand, so a missing
        /// reading is skipped the same way.
        /// </summary>
        private bool IsValidDouble(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 更新控件的SourceChart
        /// </summary>
        private void UpdateGaintChartValue(T01SingleItem control, ObservableDataSource<TimeAxisLineChartPoint> source, double value, String unit = "°C", Boolean showText = true, Boolean showGaintChart = true)
        {
            if (control.GaintChart.LeftTitleText != unit)//label修改
            {
                control.GaintChart.LeftTitleText = unit;
            }
            var chart = control.GaintChart;
            // Now is read once, so TimeAt and TimeLong describe the same instant.
            DateTime now = DateTime.Now;
            // The first point of an empty series fixes the chart's origin; every later TimeLong is
            // measured from it. Clearing the source starts a new origin.
            if (source.Collection.Count == 0)
            {
                chart.OriTime = now;
            }
            TimeAxisLineChartPoint newPoint = new TimeAxisLineChartPoint();
            newPoint.TimeAt = now;
            newPoint.TimeLong = now - chart.OriTime;
            newPoint.YValue = value;
            // The point only goes into the series when the big chart is shown, but the statistics
            // below still use the series Count; with the chart hidden, Count does not grow.
            if (showGaintChart)
            {
                // The add runs on the control's thread, since the chart observes this collection.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                        {
                            source.Collection.Add(newPoint);
                        }));
                }
                else
                {
                    source.Collection.Add(newPoint);
                }
            }

            // Statistics depend on the Count after the add: 1 starts them and more than 1 updates
            // them. With Count 0 (big chart hidden and source empty) nothing is recorded. Example:
            // after a third point of 25, with a sum of 60 before it, the sum is 85 and the average
            // is 85 / 3, rounded.
            if (source != null && source.Collection.Count == 1)//Gaint的点
            {
                // The first point starts min, max, sum and average all at the value.
                control.AvgValue = control.SumValue = control.MaxValue = control.MinValue = value;
            }
            else if (source != null && source.Collection.Count > 1)//Gaint的点
            {
                if (control.MaxValue < value)
                {
                    control.MaxValue = value;
                }
                if (control.MinValue > value)
                {
                    control.MinValue = value;
                }
                control.SumValue += value;
                // AvgValue is the running sum over the series Count, rounded to the channel's
                // decimals: previous 20 + value 22 with Count 2 gives 21.
                control.AvgValue = Math.Round(control.SumValue / source.Collection.Count, control.ChartParaInistance.ChannelItem.Decimal);
            }
            // Non-short-circuit & on bools: both sides are evaluated, and the result is the same
            // as &&.
            if ((control.IsSelected && Selected) & showText)
            {
                // The value is rounded to the channel's decimals and sent to the shared readout
                // only for the selected tile of the selected meter.
                String lableValue = T01SingleItem.Round(value, control.ChartParaInistance.ChannelItem.Decimal);
                OnShowMultiValue(lableValue, unit, this);
            }
        }

        /// <summary>
        /// Returns the first selected single tile in display order, or null when none is selected.
        /// </summary>
        public T01SingleItem GetSelectedCommonControl()
        {
            T01SingleItem selectedControl = null;
            var t01Controls = GetT01SingleControls();
            foreach (var t01 in t01Controls)
            {
                if (t01.IsSelected)
                {
                    selectedControl = t01;
                    break;
                }
            }
            return selectedControl;
        }

        private void AddOrDeleteControlBuChannelInfos(List<T01ChannelItme> newList)
        {
            // Reset first; each branch below sets it true again when a control is added or
            // removed, and the reorder step at the end only runs then.
            IsRecollected = false;//先设置成false,在添加或移除控件时设置成true.
            // An empty panel means first build: one single item per channel, then a combined item
            // if enough channels qualify.
            if (PanelToPutAllModule.Controls.Count == 0)
            {
                //控件中有固定控件和单体控件列表
                List<T01ChartPara> mixParas = new List<T01ChartPara>();
                // Each AddT01SingleControlToThis call runs SetChildControlSelected, which
                // deselects every other single. Once the loop ends, only the last tile added can
                // still be selected.
                for (int i = 0; i < newList.Count; i++)
                {
                    T01ChartPara para;
                    AddT01SingleControlToThis(newList[i], out para);//添加单个控件
                    mixParas.Add(para);
                }
                //再根据判断添加固定控件
                List<T01ChannelItme> fixedChannelItems;
                if (IsFiexdControlsShow(newList, out fixedChannelItems))
                {
                    //添加固定控件的T01ChartPara集合
                    mixParas = mixParas.Where(t => fixedChannelItems.Contains(t.ChannelItem)).ToList();
                    var mixItem = new T01MultiItem(this, mixParas);

                    mixItem.Dock = DockStyle.Top;
                    // Height must be set explicitly: docked Top, the control would otherwise
                    // follow the size of the left panel and be partly covered.
                    mixItem.Height = SingleControlHeight;//这里要设置 不然会 大小会跟随左边的控件大小变化 导致这里被覆盖一部分
                    AddEventToAllControlsClick(mixItem, label6_Click);
                    PanelToPutAllModule.Controls.Add(mixItem);
                    // Unless the new combined tile already reports itself selected, this deselects
                    // every single and makes the combined tile the selected one.
                    SetChildControlSelected(mixItem);

                    // PanelToPutAllModule grows by SingleControlHeight (170) per child: three
                    // singles plus a combined item give 4 × 170 = 680.
                    PanelToPutAllModule.Height += SingleControlHeight;
                }
                else
                {
                    //如果原来已经显示 需要在这里强行关闭 防止计算再次显示
                    var mixItems = GetT01MixControls();
                    if (mixItems != null && mixItems.Count > 0)
                    {
                        for (int i = 0; i < mixItems.Count; i++)
                        {
                            PanelToPutAllModule.Controls.Remove(mixItems[i]);
                        }
                    }
                }

                //重新刷新数据
                CollectCount = 0;
                // Setting this true also stops logging through the property setter, on every first
                // build.
                IsRecollected = true;
            }
            else
            {
                // Otherwise, update in place: remove singles whose channel is gone, add singles
                // for new channels, then add or remove the combined item.
                List<T01SingleItem> removeList = new List<T01SingleItem>();
                // Tiles are collected first and removed after the loop. Example: tiles INT and CH1
                // with a new list of INT and CH2 remove the CH1 tile and cut its data from the
                // combined tile. The loop below then adds a CH2 tile, and because IsRecollected is
                // true, all charts are cleared and logging stops.
                foreach (T01SingleItem item in GetT01SingleControls())
                {
                    T01SingleItem control = item;
                    // Matching uses T01ChannelItme equality (Contains/Equals), so a channel whose
                    // item type changes counts as a removal plus an addition.
                    if (!newList.Contains(control.ChartParaInistance.ChannelItem))
                    {
                        removeList.Add(control);
                    }
                }
                if (removeList.Count > 0)
                {
                    IsRecollected = true;
                    List<T01MultiItem> mixControls = this.GetT01MixControls();//有的话有顺便操作一下它的图形
                    T01MultiItem mixControl = null;
                    if (mixControls.Count > 0)
                    {
                        // At most one combined item is expected; only the first one gets its lines
                        // and points cut for removed channels.
                        mixControl = mixControls[0];
                    }
                    foreach (var remove in removeList)//移除select的时候会自动设置为第一个Select
                    {
                        PanelToPutAllModule.Controls.Remove(remove);
                        // Shrink the panel by the same fixed 170 it grew by when the control was
                        // added.
                        PanelToPutAllModule.Height -= SingleControlHeight;
                        // If the control just removed was the selected one, another must be
                        // selected now, so the chart host never points at a removed control.
                        SetChildControlSelectedIfNotSelectedOne();

                        #region 移除MixControl相应的点
                        if (mixControl != null)
                        {
                            //移除图表的点
                            mixControl.RemoveZoomChartSource(remove.ChartParaInistance.ChannelItem.ChannelType);
                            //移除图表的线
                            mixControl.RemoveGaintChartLine(remove.ChartParaInistance.ChannelItem.ChannelType);
                        }
                        #endregion
                    }

                }
                //如果新加的控件 不存在于旧的控件内，则新加一个
                foreach (var newT01ChannelInfor in newList)
                {
                    // Contains above and Equals here both use T01ChannelItme's Equals, so removal
                    // and addition agree on what counts as the same channel.
                    bool IsControlAlreadyHave = false;
                    foreach (T01SingleItem item in GetT01SingleControls())
                    {
                        T01SingleItem control = item;
                        if(control.ChartParaInistance.ChannelItem.Equals(newT01ChannelInfor))
                        {
                            IsControlAlreadyHave = true;
                            break;
                        }
                    }
                    if (!IsControlAlreadyHave)
                    {
                        IsRecollected = true;
                        T01ChartPara para;
                        // The new tile is added, wired, selected, and the panel grows by one tile
                        // height.
                        AddT01SingleControlToThis(newT01ChannelInfor, out para);
                    }
                }

                //根据需要添加或删除固定控件
                List<T01ChannelItme> fixedChannelItems = new List<T01ChannelItme>();
                if (IsFiexdControlsShow(newList, out fixedChannelItems))
                {
                    //看是否有固定控件存在，有就不增加，没有就增加
                    if (!(GetT01MixControls().Count > 0))
                    {
                        // Built from the singles after the additions above, in display order, then
                        // filtered to the qualifying channels.
                        List<T01ChartPara> fitstParas = GetT01SingleControls().Select(t => t.ChartParaInistance).ToList();

                        fitstParas = fitstParas.Where(t => fixedChannelItems.Contains(t.ChannelItem)).ToList();//这个possible会为null
                        var mixItem = new T01MultiItem(this, fitstParas);

                        mixItem.Dock = DockStyle.Top;
                        mixItem.Height = SingleControlHeight;//这里要设置 不然会 大小会跟随左边的控件大小变化 导致这里被覆盖一部分
                        AddEventToAllControlsClick(mixItem, label6_Click);
                        PanelToPutAllModule.Controls.Add(mixItem);
                        SetChildControlSelected(mixItem);
                        PanelToPutAllModule.Height += SingleControlHeight;
                        //重新刷新数据
                        CollectCount = 0;
                        IsRecollected = true;
                    }
                }
                else
                {
                    //看是否有固定控件存在，有就移除
                    var mixItems = GetT01MixControls();
                    if (mixItems != null && mixItems.Count > 0)
                    {
                        for (int i = 0; i < mixItems.Count; i++)
                        {
                            PanelToPutAllModule.Controls.Remove(mixItems[i]);
                        }
                    }
                }
                // Any structural change clears every chart so old and new channel sets never share
                // a time axis.
                if (IsRecollected)
                {
                    CollectCount = 0;
                    GaintAndSmallChartsClear();
                }
            }

            //设置子控件的显示排序
            if (IsRecollected)
            {
                //固定控件放在最上面
                List<T01MultiItem> mixControls = this.GetT01MixControls();
                // Each BringToFront moves a tile to z-order index 0, which is docked last and so
                // sits lowest. Bringing the combined tile forward first and CH2 last gives the
                // top-to-bottom order combined, INT, EXT, CH1, CH2.
                if (mixControls != null && mixControls.Count > 0)
                {
                    mixControls[0].BringToFront();
                }
                //如果有固定控件，在固定控件显示后，显示INT和EXT
                List<T01SingleItem> singleItemList = this.GetT01SingleControls();
                T01SingleItem singIntItem = singleItemList.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.INT);
                if (singIntItem != null)
                {
                    singIntItem.BringToFront();
                }
                T01SingleItem singEXTItem = singleItemList.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.EXT);
                if (singEXTItem != null)
                {
                    singEXTItem.BringToFront();
                }
                T01SingleItem singCH1Item = singleItemList.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.CH1);
                if (singCH1Item != null)
                {
                    singCH1Item.BringToFront();
                }
                T01SingleItem singCH2Item = singleItemList.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.CH2);
                if (singCH2Item != null)
                {
                    singCH2Item.BringToFront();
                }

            }
        }

        /// <summary>
        /// 在第一次打开520读取通道信息的时候，加进去，新增加的通道，从连个通道列表加进去
        /// </summary>
        /// <param name="item"></param>
        private void AddT01SingleControlToThis(T01ChannelItme item, out T01ChartPara para)
        {
            // Builds a tile for the channel and hands back its chart parameters, so the caller can
            // build a combined tile from the same channels. The tile is docked at the top with a
            // fixed height, its children get the click handler, it is selected, and the panel
            // grows by one tile height.
            T01SingleItem singleItem = CreatControlByTemp(item);
            para = singleItem.ChartParaInistance;
            singleItem.Dock = DockStyle.Top;
            singleItem.Height = SingleControlHeight;//这里要设置 不然会 大小会跟随左边的控件大小变化 导致这里被覆盖一部分
            AddEventToAllControlsClick(singleItem, label6_Click);
            PanelToPutAllModule.Controls.Add(singleItem);
            SetChildControlSelected(singleItem);
            PanelToPutAllModule.Height += SingleControlHeight;
        }

        /// <summary>
        /// 根据通道信息动态创建控件
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private T01SingleItem CreatControlByTemp(T01ChannelItme item)
        {
            // Types other than the four listed leave singleItem null, and null is returned.
            T01SingleItem singleItem = null;
            switch (item.ChannelType)
            {
                case T01ChannelType.INT:
                    // Each tile receives the meter-wide series and point source for its channel
                    // type, so two tiles of the same type would share them.
                    singleItem = new T01SingleItem(this, sourceChartINT, SourceGaintINT, INILineWidth, INILineColor, item);
                    break;
                case T01ChannelType.EXT:
                    singleItem = new T01SingleItem(this, sourceChartEXT, SourceGaintEXT, EXTLineWidth, EXTLineColor, item);
                    break;
                case T01ChannelType.CH1:
                    singleItem = new T01SingleItem(this, sourceChartCH1, SourceGaintCH1, CH1LineWidth, CH1LineColor, item);
                    break;
                case T01ChannelType.CH2:
                    singleItem = new T01SingleItem(this, sourceChartCH2, SourceGaintCH2, CH2LineWidth, CH2LineColor, item);
                    break;
            }
            return singleItem;
        }

        //清除当前的控件的Gaint和Small图表的数值
        private void GaintAndSmallChartsClear()
        {
            // Clears in this order: each single's Recollect, then the first combined tile's zoom
            // data, then the four big-chart sources. Once the sources are empty, the next point in
            // each sets a new OriTime.
            List<T01SingleItem> singleItems = GetT01SingleControls();
            // All is given a lambda that returns true, so it visits every tile and serves as a
            // loop.
            singleItems.All(t => { t.Recollect(); return true; });
            List<T01MultiItem> mixItems = GetT01MixControls();
            if (mixItems.Count > 0)
            {
                // Only the first combined item's zoom data is cleared, matching the
                // single-combined-item rule above.
                mixItems[0].CleanZommChartSource();
            }

            // These collections are changed directly, so callers must reach this on the control's
            // thread; the update methods marshal it with Invoke.
            SourceGaintINT.Collection.Clear();
            SourceGaintEXT.Collection.Clear();
            SourceGaintCH1.Collection.Clear();
            SourceGaintCH2.Collection.Clear();
        }

        /// <summary>
        /// Picks the reading and unit the same way as UpdateAllGaintChartValue but updates the
        /// tile's own text and small chart with the current count. Unlike the big-chart path, an
        /// invalid reading is not skipped: NaN is written and the tile is marked.
        /// </summary>
        private void UpdateCommonControlsValue(T01SingleItem control, AllElectricityData data, int count, string unit)
        {
            T01ChannelItme channelInfor = control.ChartParaInistance.ChannelItem;
            switch (channelInfor.ChannelType)
            {
                case T01ChannelType.INT:
                    if (IsValidDouble(data.ADTemperature))
                    {
                        // A valid reading updates the tile. Otherwise NaN goes in with text and
                        // chart off and WrongShow marks the tile, so a stale value never stays on
                        // screen.
                        control.UpdateValueAndUI(data.ADTemperature, count, unit, ShowText, ShowChart);
                    }
                    else
                    {
                        control.UpdateValueAndUI(double.NaN, count, unit, false, false);
                        control.WrongShow();
                    }
                    break;
                //520C
                case T01ChannelType.CH1:
                    if (channelInfor.ChannelItem == ElectricityItemType.OGD
                        || channelInfor.ChannelItem == ElectricityItemType.ODP)//OGD和ODP用PV
                    {
                        if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value, count, unit, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(double.NaN, count, unit, false, false);
                            control.WrongShow();
                        } 
                    }
                        
                    else if (channelInfor.ChannelItem == ElectricityItemType.FRO)//用PV
                    {
                        if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value, count, "", ShowText, ShowChart);
                        }
                        else
                        {
                            // On an invalid FRO reading the caller's unit is passed, while a valid
                            // FRO reading uses an empty unit.
                            control.UpdateValueAndUI(double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    else
                    {
                        if (IsValidDouble(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value))
                        {
                            // SV readings carry the device's own SV unit instead of the caller's
                            // unit.
                            control.UpdateValueAndUI(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value, count, data.CH1.SVUnit.Display, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    break;
                case T01ChannelType.CH2:
                    if (channelInfor.ChannelItem == ElectricityItemType.OGD
                        || channelInfor.ChannelItem == ElectricityItemType.ODP)//OGD和ODP用PV
                    {
                        if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value, count, unit, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    else if (channelInfor.ChannelItem == ElectricityItemType.FRO)//用PV
                    {
                        if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value, count, "", ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    else
                    {
                        if (IsValidDouble(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value, count, data.CH2.SVUnit.Display, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(double.NaN, count, unit, false, false);
                            control.WrongShow();
                        }
                    }
                    break;
                case T01ChannelType.EXT:
                    if (IsValidDouble(data.StandardSensorData.PV == null ? double.NaN : (double)data.StandardSensorData.PV.Value))
                    {
                        control.UpdateValueAndUI(data.StandardSensorData.PV == null ? double.NaN : (double)data.StandardSensorData.PV.Value, count, unit, ShowText, ShowChart);
                    }
                    else
                    {
                        control.UpdateValueAndUI(double.NaN, count, unit, false, false);
                        control.WrongShow();
                    }
                    break;
            }
        }

        /// <summary>
        /// Pushes one channel's reading into a combined tile and passes the channel item, so the
        /// tile knows which line the value belongs to. The reading and unit follow the same rules
        /// as the single-tile update.
        /// </summary>
        private void UpdateFixedControlsValue(T01MultiItem control, T01ChannelItme ChannelItem, AllElectricityData data, int count, string unit, out Boolean IsOK)
        {
            // IsOK turns false when the reading is invalid; the combined control is then not
            // updated for that channel. The caller ignores the result.
            IsOK = true;
            T01ChannelItme channelInfor = ChannelItem;
            switch (channelInfor.ChannelType)
            {
                case T01ChannelType.INT:
                    if (IsValidDouble(data.ADTemperature))
                    {
                        control.UpdateValueAndUI(data.ADTemperature, count, ChannelItem, ShowChart, unit);
                    }
                    else
                    {
                        IsOK = false;
                    }
                    break;
                case T01ChannelType.CH1:
                    if (channelInfor.ChannelItem == ElectricityItemType.OGD
                        || channelInfor.ChannelItem == ElectricityItemType.ODP)//OGD和ODP用PV
                    {
                        if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value, count, ChannelItem, ShowChart, unit);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else if (channelInfor.ChannelItem == ElectricityItemType.FRO)//用PV
                    {
                        if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value, count, ChannelItem, ShowChart, "");
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else
                    {
                        if (IsValidDouble(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value, count, ChannelItem, ShowChart, data.CH1.SVUnit.Display);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    break;
                case T01ChannelType.CH2:
                    if (channelInfor.ChannelItem == ElectricityItemType.OGD
                        || channelInfor.ChannelItem == ElectricityItemType.ODP)//OGD和ODP用PV
                    {
                        if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value, count, ChannelItem, ShowChart, unit);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else if (channelInfor.ChannelItem == ElectricityItemType.FRO)//用PV
                    {
                        if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value, count, ChannelItem, ShowChart, "");
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else
                    {
                        if (IsValidDouble(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value, count, ChannelItem, ShowChart, data.CH2.SVUnit.Display);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    break;
                case T01ChannelType.EXT:
                    if (IsValidDouble(data.StandardSensorData.PV == null ? double.NaN : (double)data.StandardSensorData.PV.Value))
                    {
                        control.UpdateValueAndUI(data.StandardSensorData.PV == null ? double.NaN : (double)data.StandardSensorData.PV.Value, count, ChannelItem, ShowChart, unit);
                    }
                    else
                    {
                        IsOK = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs in both constructors right after InitializeComponent.
        /// </summary>
        private void Initialize()
        {
            // The base-class DataPicker is a SingleDataPickerBase, separate from
            // DataPickerInstance; the progress updates in both update methods read this one.
            this.DataPicker = new SingleDataPickerBase();


            // The point sources exist before any tile can be created, since CreatControlByTemp
            // hands them to each tile.
            SourceGaintINT = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintEXT = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintCH1 = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintCH2 = new ObservableDataSource<TimeAxisLineChartPoint>();

            // Fixed seeds 1 to 4 give each channel the same color every run, and the same colors
            // on every meter.
            INILineColor = GetRandomColor(1);
            EXTLineColor = GetRandomColor(2);
            CH1LineColor = GetRandomColor(3);
            CH2LineColor = GetRandomColor(4);

            // The series take the colors just chosen, so the colors must be set first.
            sourceChartINT = InitilizeSeries("INT", INILineColor);
            sourceChartEXT = InitilizeSeries("EXT", EXTLineColor);
            sourceChartCH1 = InitilizeSeries("CH1", CH1LineColor);
            sourceChartCH2 = InitilizeSeries("CH2", CH2LineColor);

            AddEventToAllControlsClick(this, label6_Click);

        }

        private System.Windows.Forms.DataVisualization.Charting.Series InitilizeSeries(string name, System.Windows.Media.Color color)
        {
            // A line series with a one-pixel border width and double X values.
            System.Windows.Forms.DataVisualization.Charting.Series _Series = new System.Windows.Forms.DataVisualization.Charting.Series(name);
            _Series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            _Series.BorderWidth = 1;
            // The WPF color is turned into a GDI color with its alpha dropped, so the WinForms
            // series is always opaque.
            _Series.Color = System.Drawing.Color.FromArgb(color.R, color.G, color.B);
            _Series.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            return _Series;
        }

        /// <summary>
        /// 递归添加控件的单击事件
        /// </summary>
        /// <param name="control"></param>
        public static void AddEventToAllControlsClick(System.Windows.Forms.Control control, EventHandler K)
        {
            // Recursive: every descendant gets the handler, but the control itself does not.
            // Controls added later must be wired separately, as AddT01SingleControlToThis does.
            if (control.Controls != null && control.Controls.Count > 0)
            {
                // Calling this again on the same tree subscribes the handler a second time, so one
                // click would run it twice.
                foreach (System.Windows.Forms.Control child in control.Controls)
                {
                    child.Click += K;
                    AddEventToAllControlsClick(child, K);
                }
            }
        }

        /// <summary>
        /// 控件增加线
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="pointSource"></param>
        /// <param name="lineColor"></param>
        /// <param name="lineThickness"></param>
        /// <param name="description"></param>
        private void AddLineIfNotExist(ChartView chart, ObservableDataSource<TimeAxisLineChartPoint> pointSource, System.Windows.Media.Color lineColor, double lineThickness, string description)
        {
            // Lines are matched by name. A line is added only once, and the source is emptied just
            // before the line is attached.
            if (!chart.Lines.Exists(t => t.Name.Equals(description)))
            {
                pointSource.Collection.Clear();
                chart.AddLineGraph(pointSource, lineColor, lineThickness, description);
            }
        }

        /// <summary>
        /// Lines are matched by Name, then removed by that name.
        /// </summary>
        private void DeleteLineIfExist(ChartView chart, string lineName)
        {
            if (chart.Lines.Exists(t => t.Name.Equals(lineName)))
            {
                chart.Lines.Remove(lineName);
            }
        }

        private void DeleAllLine(ChartView chart)
        {
            chart.Lines.Clear();
        }

        #region GaintChartsSetting相关

        /// <summary>
        /// 打开设置窗体
        /// </summary>
        private void OpenSettingsForm(int defaultSelectedTabPage)
        {
            // The meter is selected before the modal dialog opens.
            if (!Selected)
                SelectMe();
            frmCollectSetting dialog = new frmCollectSetting(MeterInfo);
            // Tab index chosen by the caller; btnSet_Click passes 0.
            dialog.SelectedTabPage = defaultSelectedTabPage;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A changed interval during logging clears the charts, so old and new sampling
                // never share a series. Otherwise only the chart style is reapplied.
                if (dialog.ModifiedIntervals && LogFlag)//采集记录间隔改变并记录
                {
                    this.ReCollect();
                }
                else
                {

                    ApplyChartStyle(true);
                }
            }
        }

        #endregion

        /// <summary>
        /// Repainting PanelDeviceLeft reruns pnlInfo_Paint, which also updates the buttons' enabled
        /// states from the status.
        /// </summary>
        public override void RefreshBasicInfo()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RefreshBasicInfoDelegate(this.RefreshBasicInfo));
            }
            else
            {
                PanelDeviceLeft.Refresh();
            }
        }

        /// <summary>
        /// Main per-sample entry point. It takes the temperature unit, the full device reading, the
        /// elapsed logging seconds, the current channel list and the display switches, and applies
        /// them in a fixed order: tiles, selection, unit check, values, count, then progress.
        /// </summary>
        public void UpdateChannelItemListUI(string thisUnitT, AllElectricityData allData, double timeValue, List<T01ChannelItme> newChannelList, Boolean showText, Boolean showChart, Boolean showGaint, Boolean isNeedLog)
        {
            // These flags are set before marshaling, so they apply to the UI work below even when
            // it runs through Invoke.
            ShowText = showText;
            ShowChart = showChart;
            ShowGaintChart = showGaint;
            IsNeedLog = isNeedLog;
            // Each control step below is marshaled with its own synchronous Invoke, so the steps
            // still run in this order when called from a worker thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    // May add or remove tiles; any such change stops logging through
                    // IsRecollected.
                    AddOrDeleteControlBuChannelInfos(newChannelList);
                }));
            }
            else
            {
                AddOrDeleteControlBuChannelInfos(newChannelList);
            }

            //没有选中则默认一个
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    SetChildControlSelectedIfNotSelectedOne();
                }));
            }
            else
            {
                SetChildControlSelectedIfNotSelectedOne();
            }

            // A change in temperature unit makes all existing points invalid: they are cleared and
            // logging is stopped. The first call sets CurrentTUnit from its starting value of "".
            if (!thisUnitT.Equals(CurrentTUnit))
            {
                CurrentTUnit = thisUnitT;
                CollectCount = 0;
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        GaintAndSmallChartsClear();
                    }));
                }
                else
                {
                    GaintAndSmallChartsClear();
                }

                if (LogFlag)
                {
                    OnLogFlagChanging(false);
                }
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    UpdateSmallAndGainthartValue(allData, thisUnitT);
                }));
            }
            else
            {
                UpdateSmallAndGainthartValue(allData, thisUnitT);
            }
            
            // CollectCount goes up after the values are pushed, so each update receives the count
            // from before this sample.
            CollectCount++;

            // This check reads DataPicker, the SingleDataPickerBase made in Initialize, not
            // DataPickerInstance.
            if (LogFlag && this.DataPicker != null && this.DataPicker.CollectSetting != null && !this.DataPicker.CollectSetting.NoSetTestTime)
            {
                // Math.Round with 0 decimals rounds half to even: 12.6 gives 13 and 12.5 gives 12.
                int nvalue = (int)Math.Round(timeValue, 0);
                // Ticks outside [Minimum, Maximum] are ignored instead of clamped;
                // ProgressBar.Value would throw for them.
                if (nvalue >= progressBarEx1.Minimum && nvalue <= progressBarEx1.Maximum)
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            progressBarEx1.Value = nvalue;
                        }));
                    }
                    else
                    {
                        progressBarEx1.Value = nvalue;
                    }
                    // The tooltip truncates instead of rounding, so 12.6 s shows as 12 s while the
                    // bar stands at 13.
                    int intLogDurationSeconds = (int)timeValue;
                    // Elapsed seconds split into h:m:s: 3725 s gives 1 h, 2 min, 5 s. The day
                    // field in the elapsed line is always 00.
                    int hour = intLogDurationSeconds / 3600;
                    int mins = (intLogDurationSeconds - hour * 3600) / 60;
                    int sec = intLogDurationSeconds - hour * 3600 - mins * 60;
                    // The outer Format has no placeholders left, so it returns the inner result
                    // unchanged.
                    string tip = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], this.DataPicker.CollectSetting.TotalDays, this.DataPicker.CollectSetting.TotalHours, this.DataPicker.CollectSetting.TotalMinutes));
                    // 59 s reads 00:00:00:59 and 3600 s reads 00:01:00:00.
                    tip += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hour, mins, sec);
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            toolTip1.SetToolTip(progressBarEx1, tip);
                        }));
                    }
                    else
                    {
                        toolTip1.SetToolTip(progressBarEx1, tip);
                    }
                }
            }
            // Pumps the message loop so the UI repaints between samples when this runs on the UI
            // thread.
            Application.DoEvents();
        }

        /// <summary>
        /// Marks every single tile as showing no valid value; combined tiles are left as they are.
        /// </summary>
        public void SetNoValueShow()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    var smallItems = GetT01SingleControls();
                    foreach (var item in smallItems)
                    {
                        item.WrongShow();
                    }
                }));
            }
            else
            {
                var smallItems = GetT01SingleControls();
                foreach (var item in smallItems)
                {
                    item.WrongShow();
                }
            }
        }

        /// <summary>
        /// Online enables the control; offline stops logging, then disables it. Both branches run
        /// the same logic, either directly or through Invoke.
        /// </summary>
        public void SetOnOfflineShow(Boolean IsOnline)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    // Enabled is written only when it changes. A disabled control also blocks
                    // input to all its tiles and buttons.
                    if (IsOnline)
                    {
                        if (!Enabled)
                        {
                            this.Enabled = true;
                        }
                    }
                    else
                    {
                        // Going offline stops logging before the control is disabled.
                        if (LogFlag)
                        {
                            OnLogFlagChanging(false);
                        }
                        if (Enabled)
                        {
                            this.Enabled = false;
                        }

                    }
                }));
            }
            else
            {
                if (IsOnline)
                {
                    if (!Enabled)
                    {
                        this.Enabled = true;
                    }
                }
                else
                {
                    if (LogFlag)
                    {
                        OnLogFlagChanging(false);
                    }
                    if (Enabled)
                    {
                        this.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// 自由变更通道时，通道串号与通道一致时
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="newChannelList"></param>
        /// <param name="thisUnitT"></param>
        /// <param name="allData"></param>
        public void UpdateChannelItemListUIXX(double timeValue, List<T01ChannelItme> newChannelList, string thisUnitT, AllElectricityData allData)
        {
            // CH1/CH2 with item None are dropped. The passed list itself is changed, not a copy.
            List<T01ChannelItme> waitDeleChannelList = newChannelList.Where(t => t.ChannelItem == ElectricityItemType.None && (t.ChannelType == T01ChannelType.CH1 || t.ChannelType == T01ChannelType.CH2)).ToList();
            foreach (var datele in waitDeleChannelList)
            {
                newChannelList.Remove(datele);
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    AddOrDeleteControlBuChannelInfos(newChannelList);
                }));
            }
            else
            {
                AddOrDeleteControlBuChannelInfos(newChannelList);
            }

            //没有选中则默认一个
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    SetChildControlSelectedIfNotSelectedOne();
                }));
            }
            else
            {
                SetChildControlSelectedIfNotSelectedOne();
            }

            // Unlike UpdateChannelItemListUI, a unit change here clears the charts but leaves
            // logging on.
            if (!thisUnitT.Equals(CurrentTUnit))
            {
                CurrentTUnit = thisUnitT;
                CollectCount = 0;
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        GaintAndSmallChartsClear();
                    }));
                }
                else
                {
                    GaintAndSmallChartsClear();
                }

            }

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    UpdateSmallAndGainthartValue(allData, thisUnitT);
                }));
            }
            else
            {
                UpdateSmallAndGainthartValue(allData, thisUnitT);
            }

            // Counted after the push, as in UpdateChannelItemListUI; this path has no DoEvents at
            // the end.
            CollectCount++;

            // Unlike UpdateChannelItemListUI, the tooltip here is set without marshaling, so this
            // path must already run on the UI thread.
            if (LogFlag && this.DataPicker != null && this.DataPicker.CollectSetting != null && !this.DataPicker.CollectSetting.NoSetTestTime)
            {
                int nvalue = (int)Math.Round(timeValue, 0);
                if (nvalue >= progressBarEx1.Minimum && nvalue <= progressBarEx1.Maximum)
                {
                    progressBarEx1.Value = nvalue;
                    int intLogDurationSeconds = (int)timeValue;
                    int hour = intLogDurationSeconds / 3600;
                    int mins = (intLogDurationSeconds - hour * 3600) / 60;
                    int sec = intLogDurationSeconds - hour * 3600 - mins * 60;
                    // The duration line shows TotalDays, TotalHours and TotalMinutes as two digits
                    // each, followed by :00, so 0 days, 1 hour and 30 minutes read 00:01:30:00.
                    string tip = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], this.DataPicker.CollectSetting.TotalDays, this.DataPicker.CollectSetting.TotalHours, this.DataPicker.CollectSetting.TotalMinutes));
                    tip += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hour, mins, sec);
                    toolTip1.SetToolTip(progressBarEx1, tip);
                }
            }
        }

        /// <summary>
        /// Only singles marked for recording are included. Each tuple is (channel, ID, unit, line
        /// R, G, B).
        /// </summary>
        public List<Tuple<T01ChannelItme, string, string, int, int, int>> GetChannelItemWithIDIDic()//获取通道和ID的字典
        {
            List<Tuple<T01ChannelItme, string, string, int, int, int>> tupleList = new List<Tuple<T01ChannelItme, string, string, int, int, int>>();
            // Iterates the panel's Controls directly, so tuples come in panel order, which is the
            // reverse of display order.
            foreach (var item in this.PanelToPutAllModule.Controls)
            {
                if (item is T01SingleItem && (item as T01SingleItem).IsSelectedToRecord)
                {
                    (item as T01SingleItem).UpdateID();
                    // The tile's ID is refreshed before it is read into the tuple.
                    Tuple<T01ChannelItme, string, string, int, int, int> tuple = new Tuple<T01ChannelItme, string, string, int, int, int>((item as T01SingleItem).ChartParaInistance.ChannelItem,
                        (item as T01SingleItem).ID,
                        (item as T01SingleItem).Unit,
                        (item as T01SingleItem).ChartParaInistance.GaintChartLineColor.R,
                        (item as T01SingleItem).ChartParaInistance.GaintChartLineColor.G,
                        (item as T01SingleItem).ChartParaInistance.GaintChartLineColor.B);
                    tupleList.Add(tuple);
                }
            }
            return tupleList;
        }

        /// <summary>
        /// Asks the helper for the online channels and the temperature unit. It returns false when
        /// the helper reports failure, throws, or leaves no channel after filtering.
        /// </summary>
        public bool IsCanGetValidChannelInfo(out List<T01ChannelItme> newChannelList, out string tUnit)
        {
            // The out values start as an empty unit and an empty list before the helper is asked.
            tUnit = string.Empty;
            newChannelList = new List<T01ChannelItme>();
            try
            {
                if (!Helper.GetAllOnlineChnnels(out newChannelList, out tUnit))
                {
                    return false;
                }
                // Same filter as in UpdateChannelItemListUIXX: CH1 and CH2 entries with item None
                // are dropped from the helper's list.
                List<T01ChannelItme> waitDeleChannelList = newChannelList.Where(t => t.ChannelItem == ElectricityItemType.None && (t.ChannelType == T01ChannelType.CH1 || t.ChannelType == T01ChannelType.CH2)).ToList();
                foreach (var datele in waitDeleChannelList)
                {
                    newChannelList.Remove(datele);
                }
                // An empty channel list counts as failure, so the caller does not go on to read
                // data for no channels.
                if (newChannelList.Count == 0)//如果没有读取到通道测点信息就直接接着读取了。。不要再读了，点耗时较长
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are written at debug level and reported as false.
                LogWrapper.Debug(ex.ToString());
                return false;
            }
        }

        public bool IsCanGetAllChnnelsData(out AllElectricityData result)
        {
            // A fresh, empty data object is the out value before the helper runs; the helper's
            // result decides the return value.
            result = new AllElectricityData();
            try
            {
                return Helper.GetAllChnnelsData(out result);
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
                return false;
            }
        }

        public bool IsCanGetUnit(out string result)
        {
            // "°C" is the out value if the helper throws; if GetTUnit returns normally, its own
            // out value replaces it.
            result = "°C";
            try
            {
                return Helper.GetTUnit(out result);
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Dry run of AddOrDeleteControlBuChannelInfos: it changes nothing and reports whether that
        /// method would rebuild. An empty panel returns false here even though the real call would
        /// build. The case where the combined item must be removed is not counted.
        /// </summary>
        public bool IsNeedChangeControlToRecollect(List<T01ChannelItme> newList)
        {
            if (this.PanelToPutAllModule.Controls.Count == 0)
            {
                return false;
            }
            else
            {
                List<T01SingleItem> removeList = new List<T01SingleItem>();
                foreach (T01SingleItem item in GetT01SingleControls())
                {
                    T01SingleItem control = item;
                    if (!newList.Contains(control.ChartParaInistance.ChannelItem))
                    {
                        removeList.Add(control);
                    }
                }
                // One single whose channel is gone is enough, because the real method would remove
                // that tile.
                if (removeList.Count > 0)
                {
                    return true;
                }
                else
                {
                    //如果新加的控件 不存在于旧的控件内，则新加一个
                    foreach (var newT01ChannelInfor in newList)
                    {
                        // Same Equals match as the real method's add loop; the first channel
                        // without a tile returns true.
                        bool IsControlAlreadyHave = false;
                        foreach (T01SingleItem item in GetT01SingleControls())
                        {
                            T01SingleItem control = item;
                            if (control.ChartParaInistance.ChannelItem.Equals(newT01ChannelInfor))
                            {
                                IsControlAlreadyHave = true;
                                break;
                            }
                        }
                        if (!IsControlAlreadyHave)
                        {
                            return true;
                        }
                    }

                    //根据需要添加或删除固定控件
                    List<T01ChannelItme> fixedChannelItems = new List<T01ChannelItme>();
                    if (IsFiexdControlsShow(newList, out fixedChannelItems))
                    {
                        //看是否有固定控件存在，有就不增加，没有就增加
                        if (!(GetT01MixControls().Count > 0))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
        }

        private void UpdateSmallAndGainthartValue(AllElectricityData allData, string unit)
        {
            // For each single tile in display order: its text and small chart are updated, then
            // its big-chart point is added, then the same reading goes into each combined tile. A
            // combined tile therefore gets one call per single tile per sample.
            foreach (T01SingleItem item in GetT01SingleControls())
            {
                T01SingleItem control = item;
                // Mix channels are skipped; the combined control only gets values through each
                // single channel's pass below.
                if (!(control.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.Mix))
                {
                    UpdateCommonControlsValue(control, allData, CollectCount, unit);

                    UpdateAllGaintChartValue(control, allData, unit);

                    AdjustChartShowRectangular(control.GaintChart);

                    //别的图表不进行自动对焦图形
                    foreach (T01MultiItem mixitem in GetT01MixControls())
                    {
                        T01MultiItem mixControl = mixitem;
                        Boolean IsOK = true;
                        UpdateFixedControlsValue(mixControl, control.ChartParaInistance.ChannelItem, allData, CollectCount, unit, out IsOK);
                    }
                }
            }

            // After all singles are done, each combined tile rescales its small chart when charts
            // are shown and takes the caller's unit as its big-chart title when big charts are
            // shown.
            foreach (T01MultiItem mixitem in GetT01MixControls())
            {
                T01MultiItem mixControl = mixitem as T01MultiItem;

                if (ShowChart)
                {
                    mixControl.AdjustChartDisplay();
                }
                if (ShowGaintChart)
                {
                    AdjustChartShowRectangular(mixControl.GaintChart, unit);
                }
            }
        }

        /// <summary>
        /// 是否显示固定控件
        /// </summary>
        /// <returns></returns>
        private Boolean IsFiexdControlsShow(List<T01ChannelItme> list, out List<T01ChannelItme> fixedChannelItems)
        {
            // Channels are collected in input order. INT with a CH1 measuring FRO gives one entry,
            // so false; INT with EXT gives two, so true.
            fixedChannelItems = new List<T01ChannelItme>();
            foreach (var info in list)
            {
                switch (info.ChannelType)
                {
                    case T01ChannelType.INT:
                        fixedChannelItems.Add(info);
                        break;
                    case T01ChannelType.EXT:
                        fixedChannelItems.Add(info);
                        break;
                    case T01ChannelType.CH1:
                        if (info.ChannelItem == ElectricityItemType.ODP ||
                            info.ChannelItem == ElectricityItemType.OGD)
                        {
                            fixedChannelItems.Add(info);
                        }
                        break;
                    case T01ChannelType.CH2:
                        if (info.ChannelItem == ElectricityItemType.ODP ||
                            info.ChannelItem == ElectricityItemType.OGD)
                        {
                            fixedChannelItems.Add(info);
                        }
                        break;
                }
            }
            // Needs at least two qualifying channels (INT, EXT, or CH1/CH2 measuring ODP or OGD);
            // with only one there is nothing to overlay, so no combined item is shown.
            return fixedChannelItems.Count > 1;
        }

        /// <summary>
        /// 判断当前是否有固定控件
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private bool IsFixedControlExist(out T01MultiItem control)
        {
            // Returns the first combined tile in panel order through the out value, or null and
            // false when there is none.
            control = null;
            bool IsExist = false;
            foreach (var item in PanelToPutAllModule.Controls)
            {
                if (item is T01MultiItem)
                {
                    IsExist = true;
                    control = item as T01MultiItem;
                    break;
                }
            }
            return IsExist;
        }

        /// <summary>
        /// 控件选定设置
        /// </summary>
        /// <param name="control"></param>
        public void SetChildControlSelected(UcMeterBase control)
        {

            // Selecting the meter itself only raises the change event. Selecting a single
            // deselects the others and the combined item, and selecting the combined item
            // deselects all singles.
            if (control is T01Meter)//SelectChants时全部设置
            {
                SelectedItemChangedFun();
            }
            else if (control is T01SingleItem)
            {
                List<T01SingleItem> allSingle = GetT01SingleControls();
                if (allSingle != null && allSingle.Count > 0)
                {
                    foreach (var item in allSingle)
                    {
                        // Reference comparison of channel items picks the control that was
                        // clicked; the value is sent to the display only if it was not already
                        // selected.
                        if (item.ChartParaInistance.ChannelItem == (control as T01SingleItem).ChartParaInistance.ChannelItem)
                        {
                            if (!(control as T01SingleItem).IsSelected)
                            {
                                item.SelectedFormEffect();
                                ExposedHost = item.GaintCahrtHost;
                                SelectedItemChangedFun();
                                //将DataInfor的相关信息传送给pressure板
                                String v = T01SingleItem.Round((control as T01SingleItem).Value, (control as T01SingleItem).ChartParaInistance.ChannelItem.Decimal);
                                OnShowMultiValue(v, (control as T01SingleItem).Unit, this);
                            }
                        }
                        else
                        {
                            item.NoSelectedFormEffect();
                        }
                    }
                }
                // All with a lambda that returns true visits every combined tile, so picking a
                // single always deselects them.
                GetT01MixControls().All(t => { t.NoSelectedFormEffect(); return true; });
            }
            else if (control is T01MultiItem)
            {
                // Picking a combined tile that is already selected only repaints the header below.
                if (!(control as T01MultiItem).IsSelected)
                {
                    GetT01SingleControls().All(t => { t.NoSelectedFormEffect(); return true; });
                    (control as T01MultiItem).SelectedFormEffect();
                    ExposedHost = (control as T01MultiItem).GaintCahrtHost;
                    SelectedItemChangedFun();

                }
            }
            PanelDeviceLeft.Refresh();
        }

        public void SetChildControlSelectedIfNotSelectedOne()
        {
            bool IsHaveSelected = false;
            // This foreach casts every child of the panel to UcMeterBase.
            foreach (UcMeterBase item in this.PanelToPutAllModule.Controls)
            {
                if (item is T01SingleItem)
                {
                    if ((item as T01SingleItem).IsSelected)
                    {
                        IsHaveSelected = true;
                        break;
                    }
                }
                else if (item is T01MultiItem)
                {
                    if ((item as T01MultiItem).IsSelected)
                    {
                        IsHaveSelected = true;
                        break;
                    }
                }
            }
            // When nothing is selected, the topmost single (the first in display order) is
            // selected, so the host always shows some chart. A combined item alone is never
            // selected automatically.
            if (!IsHaveSelected)
            {
                List<T01SingleItem> allSmallContros = GetT01SingleControls();
                if (allSmallContros.Count > 0)
                {
                    // Once AddOrDeleteControlBuChannelInfos has reordered the tiles, this is the
                    // INT tile when there is one.
                    allSmallContros[0].SelectedFormEffect();


                    ExposedHost = allSmallContros[0].GaintCahrtHost;
                    SelectedItemChangedFun();
                }
            }
        }

        private void ShowLargeFontPressureValue(Gauge pGauge)
        {
            // Gauge readings are forwarded to the large display only while this meter is selected.
            if (Selected)
            {
                OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }

        }

        #region 组建设计器代码
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components, including toolTip1, are released only on an explicit dispose;
            // the base class handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(T01Meter));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnSet = new BrareLia.Controls.ExButton();
            this.btnClear = new BrareLia.Controls.ExButton();
            this.btnExport = new BrareLia.Controls.ExButton();
            this.btnUpload = new BrareLia.Controls.ExButton();
            this.btnLog = new BrareLia.Controls.ExButton();
            this.plainBackgroundPainter1 = new BrareLia.Controls.PlainBackgroundPainter();
            this.plainBorderPainter1 = new BrareLia.Controls.PlainBorderPainter();
            this.plainProgressPainter1 = new BrareLia.Controls.PlainProgressPainter();
            var roundGlossPainter1 = new BrareLia.Controls.RoundGlossPainter();
            this.PanelBottom = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.PanelToPutAllModule = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.PanelDevice = new System.Windows.Forms.Panel();
            this.PanelBtnsRight = new System.Windows.Forms.Panel();
            this.PanelDeviceLeft = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.PanelPicture = new System.Windows.Forms.Panel();
            this.LblSN = new System.Windows.Forms.Label();
            this.LblState = new System.Windows.Forms.Label();
            this.LblRange = new System.Windows.Forms.Label();
            this.LblModule = new System.Windows.Forms.Label();
            this.progressBarEx1 = new BrareLia.Controls.ProgressBarEx();
            this.PanelBottom.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.PanelDevice.SuspendLayout();
            this.PanelDeviceLeft.SuspendLayout();
            this.SuspendLayout();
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
            this.toolTip1.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip"));
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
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
            this.toolTip1.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip"));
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
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            this.btnUpload.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUpload.CloseIcon")));
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.Image = global::BrareLia.Properties.Resources.up;
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.btnUpload.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnUpload, resources.GetString("btnUpload.ToolTip"));
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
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
            this.toolTip1.SetToolTip(this.btnLog, resources.GetString("btnLog.ToolTip"));
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // plainBackgroundPainter1
            // 
            this.plainBackgroundPainter1.Color = System.Drawing.Color.PaleGoldenrod;
            this.plainBackgroundPainter1.GlossPainter = roundGlossPainter1;
            // 
            // plainBorderPainter1
            // 
            this.plainBorderPainter1.Color = System.Drawing.SystemColors.ButtonShadow;
            this.plainBorderPainter1.RoundedCorners = true;
            this.plainBorderPainter1.Style = BrareLia.Controls.PlainBorderPainter.PlainBorderStyle.Flat;
            // 
            // plainProgressPainter1
            // 
            this.plainProgressPainter1.Color = System.Drawing.Color.DodgerBlue;
            this.plainProgressPainter1.GlossPainter = roundGlossPainter1;
            this.plainProgressPainter1.LeadingEdge = System.Drawing.Color.Transparent;
            this.plainProgressPainter1.ProgressBorderPainter = this.plainBorderPainter1;
            // 
            // roundGlossPainter1
            // 
            roundGlossPainter1.AlphaHigh = 240;
            roundGlossPainter1.AlphaLow = 0;
            roundGlossPainter1.Color = System.Drawing.Color.Honeydew;
            roundGlossPainter1.Style = BrareLia.Controls.GlossStyle.Both;
            roundGlossPainter1.Successor = null;
            roundGlossPainter1.TaperHeight = 4;
            // 
            // PanelBottom
            // 
            this.PanelBottom.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.PanelBottom, "PanelBottom");
            this.PanelBottom.Name = "PanelBottom";
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.btnLog, 0, 0);
            this.panelButtons.Controls.Add(this.btnUpload, 8, 0);
            this.panelButtons.Controls.Add(this.btnExport, 6, 0);
            this.panelButtons.Controls.Add(this.btnClear, 4, 0);
            this.panelButtons.Controls.Add(this.btnSet, 2, 0);
            this.panelButtons.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelButtons.Name = "panelButtons";
            // 
            // PanelToPutAllModule
            // 
            resources.ApplyResources(this.PanelToPutAllModule, "PanelToPutAllModule");
            this.PanelToPutAllModule.Name = "PanelToPutAllModule";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // PanelDevice
            // 
            this.PanelDevice.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.PanelDevice, "PanelDevice");
            this.PanelDevice.Controls.Add(this.PanelBtnsRight);
            this.PanelDevice.Controls.Add(this.PanelDeviceLeft);
            this.PanelDevice.Controls.Add(this.progressBarEx1);
            this.PanelDevice.Name = "PanelDevice";
            // 
            // PanelBtnsRight
            // 
            resources.ApplyResources(this.PanelBtnsRight, "PanelBtnsRight");
            this.PanelBtnsRight.Name = "PanelBtnsRight";
            // 
            // PanelDeviceLeft
            // 
            this.PanelDeviceLeft.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.PanelDeviceLeft, "PanelDeviceLeft");
            this.PanelDeviceLeft.Controls.Add(this.flowLayoutPanel1);
            this.PanelDeviceLeft.Controls.Add(this.PanelPicture);
            this.PanelDeviceLeft.Controls.Add(this.LblSN);
            this.PanelDeviceLeft.Controls.Add(this.textBox1);
            this.PanelDeviceLeft.Controls.Add(this.LblState);
            this.PanelDeviceLeft.Controls.Add(this.LblRange);
            this.PanelDeviceLeft.Controls.Add(this.LblModule);
            this.PanelDeviceLeft.Name = "PanelDeviceLeft";
            this.PanelDeviceLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInfo_Paint);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // PanelPicture
            // 
            this.PanelPicture.BackgroundImage = global::BrareLia.Properties.Resources._660;
            resources.ApplyResources(this.PanelPicture, "PanelPicture");
            this.PanelPicture.Name = "PanelPicture";
            // 
            // LblSN
            // 
            resources.ApplyResources(this.LblSN, "LblSN");
            this.LblSN.Name = "LblSN";
            // 
            // LblState
            // 
            resources.ApplyResources(this.LblState, "LblState");
            this.LblState.Name = "LblState";
            // 
            // LblRange
            // 
            resources.ApplyResources(this.LblRange, "LblRange");
            this.LblRange.Name = "LblRange";
            // 
            // LblModule
            // 
            resources.ApplyResources(this.LblModule, "LblModule");
            this.LblModule.Name = "LblModule";
            // 
            // progressBarEx1
            // 
            this.progressBarEx1.BackgroundPainter = this.plainBackgroundPainter1;
            this.progressBarEx1.BorderPainter = this.plainBorderPainter1;
            resources.ApplyResources(this.progressBarEx1, "progressBarEx1");
            this.progressBarEx1.MarqueePercentage = 25;
            this.progressBarEx1.MarqueeSpeed = 30;
            this.progressBarEx1.MarqueeStep = 1;
            this.progressBarEx1.Maximum = 100;
            this.progressBarEx1.Minimum = 0;
            this.progressBarEx1.Name = "progressBarEx1";
            this.progressBarEx1.ProgressPadding = 0;
            this.progressBarEx1.ProgressPainter = this.plainProgressPainter1;
            this.progressBarEx1.ProgressType = BrareLia.Controls.ProgressType.Smooth;
            this.progressBarEx1.ShowPercentage = false;
            this.progressBarEx1.Value = 18;
            // 
            // T01Meter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.PanelToPutAllModule);
            this.Controls.Add(this.PanelBottom);
            this.Controls.Add(this.PanelDevice);
            this.DisplayPressure = ((Selbera.Domain.Mechanics.Pressure)(resources.GetObject("$this.DisplayPressure")));
            this.DisplayTemperature = ((Selbera.Domain.Thermology.Temperature)(resources.GetObject("$this.DisplayTemperature")));
            this.DoubleBuffered = true;
            this.Name = "T01Meter";
            this.Load += new System.EventHandler(this.T01Meter_Load);
            this.PanelBottom.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.PanelDevice.ResumeLayout(false);
            this.PanelDeviceLeft.ResumeLayout(false);
            this.PanelDeviceLeft.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
     

        }

        #endregion

        #region 控件对象以及相关属性
        /// <summary>
        /// Public and static, so every meter shares it. Panel heights grow and shrink by this
        /// value, so a change between a tile's addition and its removal would leave the panel
        /// height off.
        /// </summary>
        public static int SingleControlHeight = 170;
        /// <summary>
        /// Its Tag carries the logging state read by LogFlagGetFunction; the designer sets it to
        /// "0".
        /// </summary>
        private ExButton btnLog;
        private ExButton btnSet;
        private Panel PanelDevice;
        /// <summary>
        /// Its Paint event runs pnlInfo_Paint.
        /// </summary>
        private Panel PanelDeviceLeft;
        private Label LblState;
        private Label LblRange;
        private Label LblModule;
        private Panel PanelBtnsRight;
        private Label LblSN;
        private ExButton btnExport;
        private ExButton btnClear;
        /// <summary>
        /// Focus target used by SelectMe.
        /// </summary>
        private TextBox textBox1;
        /// <summary>
        /// The designer values (Value 18 of 100) are replaced by OnLogFlagChanging and Log, which
        /// reset the range and value when logging starts.
        /// </summary>
        private ProgressBarEx progressBarEx1;
        private Panel PanelPicture;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel PanelBottom;
        /// <summary>
        /// Holds the single and combined tiles docked Top; its height is tracked by hand in steps
        /// of SingleControlHeight.
        /// </summary>
        private Panel PanelToPutAllModule;
        private ExButton btnUpload;
        private TableLayoutPanel panelButtons;
        #endregion
    }
}
