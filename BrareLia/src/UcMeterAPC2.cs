/*
 * A per-gauge meter control that shows one gauge's live pressure, basic device info and a small
 * trend chart, and feeds two larger WPF charts for pressure and temperature. The constructor wires
 * the gauge, its device profile and an APC2DataPicker to the control, then builds the charts.
 * Samples reach the screen through UpdateUI: it marshals to the UI thread, updates the big
 * pressure label, extends the small chart through AddRealCurveValue and the large charts through
 * AddChartValue. Log, ReCollect and ApplyChartStyle start, restart and resize a logging run. While
 * Log or ReCollect resets the curves, the Waitting flag makes UpdateUI drop incoming samples.
 */
namespace BrareLia
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;

    using Selbera.Domain.Mechanics;
    using Selbera.Domain.DataProcessing;
    using Selbera.DynamicDataDisplay;
    using Selbera.DynamicDataDisplay.Controls;
    using Selbera.DynamicDataDisplay.Controls.Points;

    using DisplayPressure = Selbera.Domain.Mechanics.Pressure;
    using DisplayTemperature = Selbera.Domain.Thermology.Temperature;
    using BrareLia.Controls;
    using BrareLia.DataAccess;
    using BrareLia.Base;
    using BrareLia.BizLogic;
    using BrareLia.Module;
    using BrareLia.Forms;
    using Selbera.Comm.Devices.PGC2;
    using Selbera.Domain.Thermology;
    using Microsoft.Research.DynamicDataDisplay.DataSources;
    using Microsoft.Research.DynamicDataDisplay;

    public partial class UcMeterAPC2 : SingleUcMeterBase
    {
        /// <summary>
        /// 消息提示框位移
        /// </summary>
        private int moveStartX = 0;
        /// <summary>
        /// Together with moveStartX, the mouse position at the last MouseDown, used by
        /// UcMeter_MouseMove to measure how far the pointer has moved.
        /// </summary>
        private int moveStartY = 0;
        /// <summary>
        /// Set once a drag has started, so further moves in the same press do not start another
        /// DoDragDrop; cleared on MouseDown and MouseUp.
        /// </summary>
        private bool isDragging = false;
        /// <summary>
        /// Drag threshold compared against the squared pointer distance; zero or less turns
        /// dragging off.
        /// </summary>
        private int radius = 40; 

        /// <summary>
        /// While true, UpdateUI leaves the big label alone and queues large-chart samples in
        /// PauseCollection instead of plotting them.
        /// </summary>
        private bool IsPause = false;
        /// <summary>
        /// Samples held back during a pause as (count, elapsed seconds, gauge); UpdateUI replays
        /// them in order once the pause ends, and ReCollect discards them.
        /// </summary>
        List<Tuple<int, double, BrareLia.Model.Gauge>> PauseCollection = new List<Tuple<int, double, Model.Gauge>>();

        /// <summary>
        /// Line colour for the large pressure chart, converted to a WPF colour in InitCurve.
        /// </summary>
        Color PressureColor = Color.Red;

        /// <summary>
        /// Line colour for the large temperature chart, converted the same way as the pressure
        /// colour.
        /// </summary>
        Color TemperatureColor = Color.Blue;

        /// <summary>
        /// Offset added to the fixed top positions of the big pressure label (117 in the
        /// constructor, 127 in ReCollect).
        /// </summary>
        private int lblPressureTop = -1;
        /// <summary>
        /// Offset added to the fixed top position 153 that every action button gets in the
        /// constructor.
        /// </summary>
        private int btnTop = 0;

        /// <summary>
        /// The data picker that collects and logs this gauge's samples; created in the constructor
        /// after MeterInfo is set, and read by logging, progress and chart setup.
        /// </summary>
        public APC2DataPicker DataPickerInstance { get; set; }

        /// <summary>
        /// Backing collection of the large pressure chart; cleared by ClearCurve and appended to by
        /// AddChartValue.
        /// </summary>
        private ObservableDataSource<TimeAxisLineChartPoint> sourcePressure = null;
        /// <summary>
        /// Backing collection of the large temperature chart, filled in step with the pressure
        /// source so both share the same time points.
        /// </summary>
        private ObservableDataSource<TimeAxisLineChartPoint> sourceTemperature = null;

        /// <summary>
        /// Starting font for the big pressure label; the constructor shrinks from this size until
        /// the label fits the panel, and ReCollect restores it.
        /// </summary>
        private System.Drawing.Font MaxPressureFont = new System.Drawing.Font("Calibri", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        private System.Drawing.Font MiddlePressureFont = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        private System.Drawing.Font MinPressureFont = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// Bold font for the "[scaled]" marker that pnlInfo_Paint draws when a reading factor or
        /// offset is active.
        /// </summary>
        private System.Drawing.Font ScaledFont = new System.Drawing.Font("Calibri", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

        public UcMeterAPC2(BrareLia.Model.Gauge pGauge) 
        {
            // The designer controls must exist before anything below touches lblPressure, the
            // buttons or realCurve.
            this.InitializeComponent();

            // The two hosts carry the WPF pressure and temperature charts that InitCurve creates.
            this.ElementPressureHost = new System.Windows.Forms.Integration.ElementHost();
            this.ElementTemperatureHost = new System.Windows.Forms.Integration.ElementHost();

            this.Height = 200;

            // User painting with optimized double buffering keeps the gradient background of
            // pnlInfo from flickering during frequent repaints.
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint
                        | System.Windows.Forms.ControlStyles.ResizeRedraw
                        | System.Windows.Forms.ControlStyles.SupportsTransparentBackColor
                        | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint
                        | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            // The profile is attached to the gauge before the control uses it, because
            // ShowScaledMarker reads the reading factor and offset from pGauge.DeviceProfile.
            BrareLia.BizLogic.DeviceProfile profile = new BrareLia.BizLogic.DeviceProfile(pGauge);
            pGauge.DeviceProfile = profile;

            MeterInfo = pGauge;
            lblPressure.Text = pGauge.RealPressure;
            
            // Registers this control on the gauge and then creates the picker; InitCurve below
            // depends on DataPickerInstance, so this must come first.
            MeterInfo.SetMeterControl(this);
            DataPickerInstance = new APC2DataPicker(this);

            #region 为了兼容，只能赋值给数据基类
            // The base-class picker gets a fixed baud rate of 9600 and a Marker built from its own
            // ToString; the other assignments copy each property onto itself.
            this.DataPicker = new BrareLia.SingleDataPickerBase();
            this.DataPicker.BaudRate = 9600;            
            this.DataPicker.ChartStyle = this.DataPicker.ChartStyle;
            this.DataPicker.CollectSetting = this.DataPicker.CollectSetting;
            this.DataPicker.Count = this.DataPicker.Count;
            this.DataPicker.IsRecordName = this.DataPicker.IsRecordName;
            this.DataPicker.IsStop = this.DataPicker.IsStop ;
            this.DataPicker.MachineInstance = this.DataPicker.MachineInstance;
            this.DataPicker.MeasureID = this.DataPicker.MeasureID;
            this.DataPicker.RecordID = this.DataPicker.RecordID;
            this.DataPicker.RecordName = this.DataPicker.RecordName;
            this.DataPicker.Running = this.DataPicker.Running;
            this.DataPicker.StartDateTime = this.DataPicker.StartDateTime;
            this.DataPicker.StartLogDateTime = this.DataPicker.StartLogDateTime;
            this.DataPicker.CollectSetting = this.DataPicker.CollectSetting;
            this.DataPicker.Marker = this.DataPicker.ToString();

            #endregion

            // Builds both WPF charts and resets the small chart; SetConSTChartTimeScale inside it
            // reads DataPickerInstance.CollectSetting.
            InitCurve();
            
            // With btnTop at 0 every action button ends up at top 153.
            this.btnLog.Top = 153 + this.btnTop;
            this.btnSet.Top = 153 + this.btnTop;
            this.btnClear.Top = 153 + this.btnTop;
            this.btnUnit.Top = 153 + this.btnTop;
            this.btnExport.Top = 153 + this.btnTop;
            this.btnUpload.Top = 153 + this.btnTop;
            this.btnLeak.Top = 153 + this.btnTop;
            // GetAllControls returns every descendant, so the mouse handlers below are attached to
            // the panel, buttons and labels as well, and a drag can start from any of them.
            List<Control> list = GetAllControls(this);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].MouseDown += new MouseEventHandler(UcMeter_MouseDown);
                list[i].MouseMove += new MouseEventHandler(UcMeter_MouseMove);
                list[i].MouseDown += new MouseEventHandler(UcMeter_MouseDown);
            }

            // With lblPressureTop at -1 the label sits at top 116.
            lblPressure.Top = 117 + this.lblPressureTop;

            #region 压力读数适应框

            // Shrinks the label font one point at a time while it is wider than the panel; for
            // example 18 pt, then 17 pt, then 16 pt.
            lblPressure.Font = MaxPressureFont;
            while (lblPressure.Width > pnlInfo.Width)
            {
                lblPressure.Font = new System.Drawing.Font("Calibri", lblPressure.Font.Size - 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            }

            #endregion            
        }
        /// <summary>
        /// Kept equal to the small chart's initial X span by InitAbbrChartXScale.
        /// </summary>
        private double _RemoveOldestValueTimespan = 9.8;
        /// <summary>
        /// Initial width in sample counts of the small chart's X axis; AddRealCurveValue widens it
        /// as samples arrive.
        /// </summary>
        private double RealCurveTimeSpan = 10D;
        /// <summary>
        /// Set only by the Load event; RefreshBasicInfo does nothing before it is true.
        /// </summary>
        private bool _IsLoad = false;
        /// <summary>
        /// 控件载入事件
        /// </summary>
        private void UcMeter_Load(object sender, EventArgs e)
        {
            // From here on RefreshBasicInfo may repaint the info panel.
            _IsLoad = true;
        }

        /// <summary>
        /// Shared click handler for the chart, panel, hidden text box and pressure label, so a
        /// click anywhere on the meter selects it.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
                this.SelectMe();
        }
        #region 操作按钮
         
        /// <summary>
        /// Toggles logging. Before starting, the mark line is cleared, the leak action is enabled
        /// only while starting, and a record name may be asked for.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            this.MainForm.ClearMarkLine();
            this.MainForm.SetLeakEnabled(!LogFlag);            
            if (!LogFlag)
            {
                // When record names are required, cancelling the dialog or leaving the name empty
                // aborts the start, so no run is begun without a name.
                if (this.DataPickerInstance.IsRecordName)
                {
                    frmRecordNameEditor frm = new frmRecordNameEditor(this.linkLabelName.Text, true);
                    frm.ShowDialog();
                    if (frm.DialogResult == DialogResult.OK && !string.IsNullOrEmpty(frm.RecordName))
                    {
                        DataPickerInstance.RecordName = frm.RecordName;
                    }
                    else
                        return;
                }
            }
            if (!this.Selected)
            {
                this.SelectMe();
            }
            // Log receives the opposite of the current flag, so the same button starts and stops a
            // run.
            this.Log(!this.LogFlag);
        }
        /// <summary>
        /// Opens the collection settings on their first tab; ShowLogMsg returning true stops the
        /// action.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            if (ShowLogMsg()) return;
            BrareLia.Forms.frmCollectSetting frm = new BrareLia.Forms.frmCollectSetting(this.MeterInfo);
            frm.SelectedTabPage = 0;//设置第一项                 
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // The factor or offset may have changed in the dialog, so the scaled marker is
                // re-evaluated before the chart is updated.
                this.ShowScaledMarker(this.MeterInfo);
                // Changed intervals during a running log restart collection; any other confirmed
                // change only rescales the progress bar.
                if (frm.ModifiedIntervals && this.LogFlag)
                {
                    this.ReCollect();
                }
                else
                {
                    ApplyChartStyle(true);
                }
            }
        }
        /// <summary>
        /// UcMeter的清零
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            // Restarting collection is allowed only for an online gauge and when ShowLogMsg does
            // not block it.
            if (this.MeterInfo.Status != MeterStatus.Online) return;
            if (ShowLogMsg()) return;
            ReCollect();
        }
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!this.Selected)
            {
                this.SelectMe();
            }
            if (ShowLogMsg()) return;

            // The data manager is opened for this gauge's serial number.
            frmDataManager frme = new frmDataManager(this.MeterInfo.SN);
            frme.ShowDialog();
        }
        /// <summary>
        /// 显示UcMeter的压力单位操作
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {
            // Unlike the other buttons, this one does not select the meter first.
            if (ShowLogMsg()) return;
            BrareLia.Forms.frmUnitSelector frm = new BrareLia.Forms.frmUnitSelector(this.MeterInfo, this);
            frm.ShowDialog();
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
        }

        private void btnLeak_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region realCurve的事件处理

        /// <summary>
        /// Shared double-click handler for the chart, panel and pressure label: selects the meter
        /// and asks the main form to switch its view.
        /// </summary>
        void realCurve_DoubleClick(object sender, EventArgs e)
        {
            if (!this.Selected)
                this.SelectMe();

            this.MainForm.ChangeView();
        }

        #endregion
        #region pnlInfo的事件处理
        /// <summary>
        /// 绘制基本信息
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, pnlInfo.Width, pnlInfo.Height);
            // The gradient depends on selection, which is why SelectMe and SelectedSetFunction
            // repaint this panel.
            if (this.Selected)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, BrareLia.Base.MyColors.PanelOverflowBackgroundPressed, BrareLia.Base.MyColors.PanelOverflowBackgroundSelectedSouth, 90F))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            else
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, BrareLia.Base.MyColors.TabContentNorth, BrareLia.Base.MyColors.TabContentSouth, 90F))
                {
                    g.FillRectangle(brush, rect);
                }
            }

            int valueSN_DIFF = 0;
            int valueStatus_DIFF = 0;
            int valueCOL_DIFF = 0;
            int valueROW_DIFF = 0;

            // Each offset comes from the language resources and falls back to 0 when missing or
            // not an integer; the offsets shift the labels so translated captions line up.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out valueSN_DIFF))
            {
                valueSN_DIFF = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out valueROW_DIFF))
            {
                valueROW_DIFF = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out valueCOL_DIFF))
            {
                valueCOL_DIFF = 0;
            }
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out valueStatus_DIFF))
            {
                valueStatus_DIFF = 0;
            }

            int valueEnchD = 0;

            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out valueEnchD))
            {
                valueEnchD = 0;
            }
            int valueStatus2Grease = 0;

            if (!int.TryParse(LangService.Resources["UcMeter_ench_Diff"], out valueStatus2Grease))
            {
                valueStatus2Grease = 0;
            }
            // Button states are recalculated on every repaint: online and logging leaves only the
            // log button enabled, online and idle enables all five, offline disables all five.
            string statusText = MeterInfo.Status.ToString();
            if (MeterInfo.Status == MeterStatus.Online)
            {
                btnLog.Enabled = true;
                btnSet.Enabled = !LogFlag;
                btnClear.Enabled = !LogFlag;
                btnUnit.Enabled = !LogFlag;
                btnExport.Enabled = !LogFlag;
                statusText = LangService.Resources["OnlineStatus"];
            }
            else
            {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUnit.Enabled = false;
                btnExport.Enabled = false;
                statusText = LangService.Resources["Offlinestatus"];
            }

            // The captions are drawn at fixed x near 5 and the values at x 55, in rows 21 pixels
            // apart starting at y 7, all moved by the language offsets.
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Model"]), pnlInfo.Font, Brushes.Black, 5 + valueCOL_DIFF, 7 + valueROW_DIFF);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_SN"]), pnlInfo.Font, Brushes.Black, 8 + valueCOL_DIFF-valueSN_DIFF, 28 + valueROW_DIFF);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Range"]), pnlInfo.Font, Brushes.Black, 5 + valueCOL_DIFF, 49 + valueROW_DIFF);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Status"]), pnlInfo.Font, Brushes.Black, 6 + valueCOL_DIFF - valueStatus_DIFF, 70 + valueROW_DIFF);
            g.DrawString(string.Format("{0}: ", LangService.Resources["UcMeter_Port"]), pnlInfo.Font, Brushes.Black, 6 + valueCOL_DIFF-valueStatus_DIFF, 91 + valueROW_DIFF);
            // The channel name is re-read from the profile file on every repaint through
            // getMeterName.
            this.linkLabelName.Text = this.getMeterName();
            g.DrawString(MeterInfo.SN, pnlInfo.Font, Brushes.Black, 55 + valueCOL_DIFF, 28 + valueROW_DIFF);
            g.DrawString(MeterInfo.Range, pnlInfo.Font, Brushes.Black, 55 + valueCOL_DIFF, 49 + valueROW_DIFF);
            g.DrawString(statusText, pnlInfo.Font, Brushes.Black, 55 + valueCOL_DIFF, 70 + valueROW_DIFF + valueStatus2Grease);
            g.DrawString(MeterInfo.PortName, pnlInfo.Font, Brushes.Black, 55 + valueCOL_DIFF, 91 + valueROW_DIFF);
            // The marker follows Scaled, which ShowScaledMarker keeps in step with the device
            // profile.
            if(Scaled)
                g.DrawString(string.Format("[{0}]", LangService.Resources["ScaledMarker"]), ScaledFont, Brushes.Black, 112 + valueCOL_DIFF, 7 + valueROW_DIFF);
        }

        #region 设置通道名字

        /// <summary>
        /// Edits this gauge's channel name by serial number; the label only changes when the dialog
        /// returns OK.
        /// </summary>
        private void linkLabelName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrareLia.Forms.frmLinkLabelNameEidtor frm = new Forms.frmLinkLabelNameEidtor(MeterInfo.SN, linkLabelName.Text);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.linkLabelName.Text = frm.meterName;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Wired to both TextAlignChanged and SizeChanged; it removes and re-adds itself on
        /// SizeChanged and changes nothing else.
        /// </summary>
        private void lblPressure_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                this.lblPressure.SizeChanged -= lblPressure_SizeChanged;
            }
            catch
            {
            }
            finally
            {
                this.lblPressure.SizeChanged += lblPressure_SizeChanged;
            }
        }

        #region 右键菜单显示

        /// <summary>
        /// Records where the press began so UcMeter_MouseMove can measure the distance, and allows
        /// a new drag.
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
        /// Starts a drag of the whole control once the left button has moved far enough. Example:
        /// dx 5 and dy 5 give 50, which exceeds a radius of 40, so DoDragDrop runs.
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragging)
            {
                if (e.Button == MouseButtons.Left && radius > 0)
                {
                    int dx = moveStartX - e.X;
                    int dy = moveStartY - e.Y;
                    if (dx * dx + dy * dy > radius)
                    {
                        DragDropEffects dde1 = DoDragDrop(
                                        this,
                                        DragDropEffects.All |
                                        DragDropEffects.Copy |
                                        DragDropEffects.Move |
                                        DragDropEffects.Link |
                                        DragDropEffects.Scroll);

                        // DoDragDrop blocks until the drop ends; setting the flag afterwards stops
                        // the remaining moves of this press from starting a second drag.
                        isDragging = true;
                        return;
                    }
                }

            }
        }

        /// <summary>
        /// Phase of the alarm blink; timer1_Tick flips it on every tick.
        /// </summary>
        public bool flashPara = false;

        /// <summary>
        /// Handles timerTwinkle's Tick: alternates the pressure label between the alarm and normal
        /// colours, so two ticks make one full blink.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (flashPara)
                lblPressure.ForeColor = AlarmFontColor;
            else
                lblPressure.ForeColor = NoAlarmFontColor;
            flashPara = !flashPara;
        }
        #endregion
       

        #region 对于外界的接口

        /// <summary>
        /// Backing field of Scaled; true while the device profile applies a factor or offset to
        /// readings.
        /// </summary>
        bool _Scaled = false;

        private bool Scaled
        {
            get { return _Scaled; }
            set { _Scaled = value; }
        }

        /// <summary>
        /// Backing field of Waitting; while true UpdateUI drops every sample.
        /// </summary>
        bool _Waitting = false;

        public bool Waitting
        {
            get { return _Waitting; }
            set { _Waitting = value; }
        }

        /// <summary>
        /// Repaints the info panel so its gradient matches the new selection state.
        /// </summary>
        public override void SelectedSetFunction()
        {
            pnlInfo.Refresh();            
        }

        public override void RefreshIsHideTemperatureChart()
        {
            // The setting is compared case-insensitively against TRUE; hiding means a height of 0,
            // showing means 150, and the height is only written when it differs.
            if (SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("TRUE"))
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
        /// Replaces the reading with dashes on the UI thread and writes a debug entry for this
        /// serial number.
        /// </summary>
        public override void SetNoValueShow()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                this.lblPressure.Text = "---";
            }));

            LogWrapper.Debug(this.MeterInfo.SN + "_SetNoValueShow");
        }

        /// <summary>
        /// 改变单元Log标志，开始或结束记录
        /// 当进行记录(false到true)时，不进行刷新
        /// 当停止记录(true到false)时，进行刷新
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            // Re-enters itself on the UI thread, because it changes controls and may be called
            // from the collection side.
            if (this.InvokeRequired)
            {
                this.Invoke(new BrareLia.Model.SetLogValueDelegate(OnLogFlagChanging), new object[] { logflag });
            }
            else
            {
                // The button's Tag holds the logging state that LogFlagGetFunction reads back; the
                // designer starts it at "0".
                this.btnLog.Tag = logflag ? "1" : "0";
                // The progress bar is shown only while logging with a set test time; without a
                // picker, a setting, or with NoSetTestTime it stays hidden.
                if ((DataPickerInstance != null) && (DataPickerInstance.CollectSetting != null)
                    && (!DataPickerInstance.CollectSetting.NoSetTestTime))
                { this.progressBarEx1.Visible = logflag; }
                else this.progressBarEx1.Visible = false;

                if (logflag)
                {
                    this.btnLog.Image = Properties.Resources.ballred;

                    this.progressBarEx1.Minimum = 0;
                    // This sets the maximum in raw seconds, as ReCollect and ApplyChartStyle do,
                    // while Log uses TotalSeconds / 60 * 100.
                    this.progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    this.progressBarEx1.Value = 0;
                }
                else
                {
                    this.btnLog.Image = Properties.Resources.ballgreen;
                }
            }
        }

        /// <summary>
        /// Reads the logging state from btnLog.Tag, where OnLogFlagChanging writes "1" or "0".
        /// </summary>
        public override bool LogFlagGetFunction()
        {
            return this.btnLog.Tag.ToString().Equals("1");
        }

        /// <summary>
        /// The large value display is fed only by the selected meter, so other meters' samples do
        /// not overwrite it.
        /// </summary>
        public override void ShowLargeFontPressureValue(BrareLia.Model.Gauge pGauge)
        {
            if (this.Selected)
            {
                this.OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }
        }

        /// <summary>
        /// A reading counts as scaled when the factor is not 1 or the offset is not 0; for example
        /// factor 1.0 with offset 0.5 is scaled. Repainting happens only when the state flips, not
        /// on every sample.
        /// </summary>
        public override void ShowScaledMarker(BrareLia.Model.Gauge pGauge)
        {
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory != 1.0D || pGauge.DeviceProfile.ReadingOffsetValue != 0.0D)
            {
                if (!this.Scaled)
                {
                    this.Scaled = true;
                    RefreshBasicInfo();
                }
            }
            else
            {
                if (this.Scaled)
                {
                    this.Scaled = false;
                    RefreshBasicInfo();
                }
            }
        }

        /// <summary>
        /// 刷新进度条的显示与范围
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            // Marshals to the UI thread like the other entry points; nothing changes unless
            // logging is active and reset is requested.
            if (this.InvokeRequired)
            {
                this.Invoke(new BrareLia.Model.ApplyChartStyleDelegate(ApplyChartStyle), new object[] { reset });
            }
            else
            {

                Stopwatch sw = Stopwatch.StartNew();
                if (LogFlag & reset)
                {
                    this.progressBarEx1.Visible = !DataPickerInstance.CollectSetting.NoSetTestTime;
                    // The bar is scaled in seconds, matching the elapsed-seconds values. The value
                    // is clamped first so it never exceeds the new maximum.
                    var maximum=DataPickerInstance.CollectSetting.TotalSeconds;
                    if (progressBarEx1.Value > maximum)
                    {
                        progressBarEx1.Value = maximum;
                    }
                    this.progressBarEx1.Maximum = maximum;
                }
            }
        }
        /// <summary>
        /// 刷新控件选中状态
        /// </summary>
        public override void SelectMe()
        {
            // Marshals to the UI thread, then makes this the main form's selected meter and moves
            // focus to the hidden text box.
            if (this.InvokeRequired)
            {
                this.Invoke(new BrareLia.Model.NoParameterDelegate(SelectMe));
            }
            else
            {
                this.MainForm.SelectedUcMeter = this;
                textBox1.Focus();
                textBox1.Select();
                this.ActiveControl = textBox1;
                ApplyChartStyle(true);
                // The flag is set before SelectedItemChangedFun and the repaint so both see the
                // meter as selected.
                _Selected = true;

                SelectedItemChangedFun();
                pnlInfo.Refresh();
            }
        }

        /// <summary>
        /// Sources for the upper and lower alarm lines in the main form's large chart, filled by
        /// SetAlarmLine.
        /// </summary>
        public Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource< TimeAxisLineChartPoint >  GaintChartAlarmUpPSource = new ObservableDataSource<TimeAxisLineChartPoint>();
        public Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource< TimeAxisLineChartPoint >  GaintChartAlarmDownPSource = new ObservableDataSource<TimeAxisLineChartPoint>();


        /// <summary>
        /// Entry point for each new sample. Flags choose which parts to update: showText for the
        /// big label, showAbbrCurve for the small chart, showAllCurve for the large charts.
        /// </summary>
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, BrareLia.Model.Gauge pGauge)
        {
            // Checked before marshalling, so while Log or ReCollect resets the curves samples are
            // dropped rather than queued.
            if (Waitting)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new BrareLia.Model.UpdateUIDelegate(UpdateUI), new object[] { showText, showAllCurve, showAbbrCurve, count, timeValue, pGauge });
            }
            else
            {
                // The main form can freeze all meters' displays; samples arriving then are not
                // shown.
                if (!MainForm.PauseUpdateUI)
                {
                    this.ShowScaledMarker(pGauge);

                    //显示大字体的压力值
                    if (showText && !IsPause)
                    {
                        // Writing and refreshing only on change avoids repainting the large label
                        // for identical readings.
                        if (!lblPressure.Text.Equals(pGauge.RealPressure))
                        {
                            lblPressure.Text = pGauge.RealPressure;
                            lblPressure.Refresh();
                        }
                        ShowLargeFontPressureValue(pGauge);
  
                        DisplayTemperature temperature = DisplayTemperature.ConvertTo(pGauge.RealTemperature, pGauge.SoftwareTemperatureUnit);
                        string TemperatureText = string.Format(@"{0}:   {1} {2}", LangService.Resources["UcMeter_Temperature"], pGauge.RealTemperatureValue, SystemSet.Instance["TemperatureUnit"]);                        
                    }

                    if (showAbbrCurve) //刷新抽象图形
                    {
                        AddRealCurveValue(count, pGauge);
                    }

                    //重新刷新曲线图
                    if (showAllCurve)
                    {
                        // During a pause samples are queued; after it, the call that finds queued
                        // samples plots them in arrival order and empties the queue.
                        if (IsPause)
                        {
                            PauseCollection.Add(new Tuple<int, double, Model.Gauge>(count, timeValue, pGauge));
                        }
                        else
                        {
                            if (PauseCollection != null && PauseCollection.Count > 0)
                            {
                                foreach (Tuple<int, double, Model.Gauge> Param in PauseCollection)
                                {
                                    AddChartValue(Param.Item1, Param.Item2, Param.Item3);
                                }
                                PauseCollection.Clear();
                            }
                            else
                            {
                                AddChartValue(count, timeValue, pGauge);
                            }
                        }
                    }
                    // Lets pending window messages run between samples so the UI stays responsive
                    // while updates arrive.
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// 进行记录的选择
        /// </summary>
        /// <param name="startup"></param>
        public override void Log(bool startup)
        {
            // Marshals to the UI thread; starting is refused for a gauge that is not online, while
            // stopping is always allowed.
            if (this.InvokeRequired)
            {
                this.Invoke(new BrareLia.Model.SetLogValueDelegate(Log), new object[] { startup });
            }
            else
            {
                if (MeterInfo.Status != MeterStatus.Online & startup)
                {
                    return;
                }

                try
                {
                    // Blocks UpdateUI while the curves are reset; the finally block clears it even
                    // if a step throws.
                    Waitting = true;

                    if (startup)
                    {
                        // Starting a run resets the progress bar, empties all curves, re-fits the
                        // axes and resets the gauge's running Sum to NaN.
                        progressBarEx1.Minimum = 0;
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;
                        ClearCurve();
                        InitCurveScale();
                        MeterInfo.Sum = double.NaN;
                    }

                    // The flag is set before the picker starts logging; stopping only changes the
                    // flag.
                    this.LogFlag = startup;

                    if (this.LogFlag)
                    {
                        this.DataPickerInstance.Log();
                    }
                }
                finally
                {
                    Waitting = false;
                }
            }
        }
        /// <summary>
        /// 重新进行数据采集
        /// </summary>
        public override void ReCollect()
        {
            // Restarts the current run from zero: clears queued pause samples, resets the chart
            // origin time, progress, curves and pressure unit table, and resumes logging if it was
            // active.
            if (this.InvokeRequired)
            {
                this.Invoke(new BrareLia.Model.NoParameterDelegate(ReCollect));
            }
            else
            {
                try
                {
                    Waitting = true;
                    IsRecollect = true;
                    if (PauseCollection != null && PauseCollection.Count > 0)
                    {
                        PauseCollection.Clear();
                    }

                    // The loop body runs exactly once.
                    for (bool done = false; !done; done = true)
                    {
                        ChartPressure.OriTime = DateTime.Now;

                        progressBarEx1.Minimum = 0;
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                        // Here the progress bar is in seconds, matching the elapsed-seconds values
                        // that AddChartValue writes.
                        progressBarEx1.Value = 0;

                        ClearCurve();
                        InitCurveScale();
                        MeterInfo.Sum = double.NaN;

                        MeterInfo.InitPressureUnitDict();

                        //重新刷新大字体压力值的位置
                        lblPressure.Top = 127 + this.lblPressureTop;
                        lblPressure.Font = MaxPressureFont;
                        lblPressure.Refresh();

                        if (this.LogFlag)
                        {
                            DataPickerInstance.Log();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and not rethrown, and Waitting is still cleared in the
                    // finally block.
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    Waitting = false;
                }
            }
        }
        /// <summary>
        /// 清除设备及数据
        /// </summary>
        /// <param name="serialNumber"></param>
        public override void RemoveDevice(string serialNumber)
        {
            // Passes the serial number together with this gauge's port so the right device is
            // removed.
            OnRemoveFun(serialNumber, MeterInfo.PortName); ;
        }
        /// <summary>
        /// 开始采集数据
        /// </summary>
        public override void Start()
        {
            DataPickerInstance.Start();
        }
        /// <summary>
        /// 刷新控件主要显示内容
        /// </summary>
        public override void Refresh()
        {
            // Repaints the info panel through RefreshBasicInfo before the base control refreshes
            // itself.
            RefreshBasicInfo();
            base.Refresh();
        }
        /// <summary>
        /// 刷新控件主要显示内容
        /// </summary>
        public override void RefreshBasicInfo()
        {
            // Before Load has fired this does nothing; afterwards it repaints the info panel on
            // the UI thread.
            if (_IsLoad)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new BrareLia.Model.RefreshBasicInfoDelegate(RefreshBasicInfo));
                }
                else
                {
                    #region 刷新背景板
                    this.pnlInfo.Refresh();
                    #endregion
                }
            }
        }

        /// <summary>
        /// Collects all descendants depth-first: each child is added, then its own children before
        /// its next sibling, so a panel is followed by all of its buttons and labels.
        /// </summary>
        public override List<Control> GetAllControls(Control basement)
        {
            List<Control> controllist = new List<Control>();
            for (int i = 0; i < basement.Controls.Count; i++)
            {
                controllist.Add(basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0)
                {
                    IListExtensions.AddMany<Control>(controllist, GetAllControls(basement.Controls[i]));
                }
            }
            return controllist;
        }

        #endregion
        #region 曲线的所有操作，不包括采集数据

        /// <summary>
        /// 按当前设备刻度初始化X轴大小，初始化Y轴大小
        /// </summary>
        private void InitCurve()
        {
            #region 最大图形
            // Builds the large pressure chart as a WPF view with one line bound to sourcePressure
            // and places it in its element host.
            ChartPressure = new BrareLia.Forms.ChartView(true);
            sourcePressure = new ObservableDataSource<TimeAxisLineChartPoint>();

            ChartPressure.AddLineGraph(sourcePressure, System.Windows.Media.Color.FromArgb(this.PressureColor.A, this.PressureColor.R, this.PressureColor.G, this.PressureColor.B), 2, LangService.Resources["ChartView_Pressure"]);

            ChartPressure.HeaderText = LangService.Resources["ChartView_ChartHeader"];

            ChartPressure.plotter.IsBottomTitleVisible = false;

            this.ElementPressureHost.Child = ChartPressure;
            #endregion

            #region 温度图形

            // The temperature chart has no header and takes its axis title from the configured
            // temperature unit.
            ChartTemperature = new BrareLia.Forms.ChartView(true);
            sourceTemperature = new ObservableDataSource<TimeAxisLineChartPoint>();

            ChartTemperature.AddLineGraph(sourceTemperature, System.Windows.Media.Color.FromArgb(this.TemperatureColor.A, this.TemperatureColor.R, this.TemperatureColor.G, this.TemperatureColor.B), 2, LangService.Resources["ChartView_Temperature"]);
            
            ChartTemperature.plotter.IsHeaderVisible = false;
            ChartTemperature.plotter.IsBottomTitleVisible = false;
            ChartTemperature.LeftTitleText=SystemSet.Instance["TemperatureUnit"];
            
            this.ElementTemperatureHost.Child = ChartTemperature;

            #endregion

            // The title is cleared for every deploy version except Custom and TrialDemo, which
            // show a localized title.
            if (BrareLia.MainForm.DeployVersion != BrareLia.Registeration.DeployVersionEnum.Custom
                && BrareLia.MainForm.DeployVersion != BrareLia.Registeration.DeployVersionEnum.TrialDemo
                )
            {
                this.realCurve.Titles.Clear();
            }
            else
            {
                if(this.realCurve.Titles.Count > 0) this.realCurve.Titles[0].Text = LangService.Resources["SalesDemoVersion0"];
            }

            // The designer's spline series is replaced by one line series named "Pressure" with
            // numeric X values; later code looks the series up by that name.
            this.realCurve.Series.Clear();
            Series pressureSerie = new Series("Pressure");
            pressureSerie.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            pressureSerie.BorderWidth = 1;
            pressureSerie.Color = Color.OrangeRed;
            pressureSerie.XValueType = ChartValueType.Double;
            this.realCurve.Series.Add(pressureSerie);

            // The scale set-up reads the current real value and collection interval, so it runs
            // last.
            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);

            this.realCurve.Invalidate();

        }

        /// <summary>
        /// Converts the collection interval from seconds to minutes, with a floor of 0.02 and two
        /// decimals; for example 0.6 s gives 0.01, raised to 0.02.
        /// </summary>
        private void SetConSTChartTimeScale(bool refresh)
        {
            double clrInterval = 1;
            if (DataPickerInstance.CollectSetting == null)
            {
                clrInterval = (1F / 60F) * (double)BrareLia.MainForm.CollectSetting.TotalIntervalSeconds ;
            }
            else
            {
                clrInterval = (1F / 60F) * (double)DataPickerInstance.CollectSetting.TotalIntervalSeconds;
            }

            if (clrInterval < 0.02)
            {
                clrInterval = 0.02;
            }

            clrInterval = Math.Round(clrInterval, 2);
        }

        /// <summary>
        /// Resets the small chart to span 0 to 10 samples with grid and ticks every 2.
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
        /// Fits the Y axis around the current reading; errors are swallowed so a bad value does not
        /// stop the set-up.
        /// </summary>
        private void InitAbbrChartYScale(bool refresh)
        {
            try
            {
                double tMinY = 0;
                double tMaxY = 0;
                GetAxisYLimitValue(MeterInfo, ref tMinY, ref tMaxY);

                realCurve.ChartAreas[0].AxisY.Minimum = tMinY;
                realCurve.ChartAreas[0].AxisY.Maximum = tMaxY;
                realCurve.ChartAreas[0].AxisY.IntervalType = DateTimeIntervalType.Auto;
            }
            catch
            {
            }

            // The seed point at X 0 is tagged with the unit; AddRealCurveValue compares later
            // units to this tag.
            DataPoint point = new DataPoint(0, MeterInfo.RealValue);
            point.Tag = MeterInfo.TargetUnit;
            this.realCurve.Series["Pressure"].Points.Add(point);
        }

        /// <summary>
        /// 刷新曲线控件的坐标轴
        /// </summary>
        private void InitCurveScale()
        {
            // Without a gauge or with no valid reading the axes stay as they are.
            if (MeterInfo == null || double.IsNaN(MeterInfo.RealValue))
                return;

            SetConSTChartTimeScale(true);
            InitAbbrChartXScale(false);
            InitAbbrChartYScale(false);
            
            this.realCurve.Invalidate();
        }
        /// <summary>
        /// 进行记录后被调用
        /// </summary>

        public void SetLeakStartAsynic()
        {
            // Runs on a worker task and does nothing until the picker has logged data; it records
            // the run's start time, value and converted temperature.
            Task.Factory.StartNew(new Action(() =>
            {
                if (DataPickerInstance.LastLogData != null)
                {
                    BrareLia.Leak.LeakDBHelper.SetLeakStart(DataPickerInstance.RecordID, DataPickerInstance.LastLogData == null ? DateTime.Now : DataPickerInstance.LastLogData.Date, MeterInfo.RealValueString, DisplayTemperature.ConvertTo(MeterInfo.RealTemperature, MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            }));
        }

        /// <summary>
        /// 结果记录后被调用
        /// </summary>
        public void SetLeakStopAsynic()
        {
            // Same as the start version but records the stop of the run.
            Task.Factory.StartNew(new Action(() =>
            {
                if (DataPickerInstance.LastLogData != null)
                {
                    BrareLia.Leak.LeakDBHelper.SetLeakStop(DataPickerInstance.RecordID, DataPickerInstance.LastLogData == null ? DateTime.Now : DataPickerInstance.LastLogData.Date, MeterInfo.RealValueString, DisplayTemperature.ConvertTo(MeterInfo.RealTemperature, MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            }));
        }

        //获取通道名字
        public override string getMeterName()
        {
            // Reads the channel name from the "GaugeName" section keyed by serial number; when it
            // is empty, the gauge type is written as the default name and read back.
            string strPath = GlobalParameters.ProfileFilePath;

            string gaugeName = Utilities.ReadINIValue(strPath, "GaugeName", MeterInfo.SN);
            if (string.IsNullOrEmpty(gaugeName))
            {
                Utilities.WriteINIValue(strPath, "GaugeName", MeterInfo.SN, MeterInfo.GaugeType);
            }
            gaugeName = Utilities.ReadINIValue(strPath, "GaugeName", MeterInfo.SN);
            return gaugeName;
        }

        #region 曲线绘制命令

        /// <summary>
        /// 清空曲线数据
        /// </summary>
        private void ClearCurve()
        {
            // Resets the picker's start time and empties the large pressure and temperature
            // sources and the small chart's pressure points.
            DataPickerInstance.StartDateTime = DateTime.Now;
            sourcePressure.Collection.Clear();
            sourceTemperature.Collection.Clear();
            if (this.realCurve.Series["Pressure"] != null)
            {
                this.realCurve.Series["Pressure"].Points.Clear();
            }
        }

        /// <summary>
        /// 设置报警线(realCurve)
        /// </summary>
        public void SetAlarmLine(string lineName, double YValue)
        {
            // Draws the named alarm line on the small chart.
            UcMeterBase.SetAlarmLineInSmallChart(realCurve, lineName, YValue);
        }

        /// <summary>
        /// 刷新报警(realCurve)
        /// </summary>
        public void ClearAlarmLine(string lineName)
        {
            UcMeterBase.ClearAlarmLineInSmallChart(realCurve, lineName);
        }
        /// <summary>
        /// 大字体红出
        /// </summary>
        public void SetSmallChatFontRedShow()
        {
            // Starts the looping beep for this serial number and timer1; ReCoverSmallChatFontShow
            // undoes both.
            BeepHelper.BeepPlayLooping(MeterInfo.SN);
            timer1.Start();
        }

        /// <summary>
        /// 大字体恢复
        /// </summary>
        public void ReCoverSmallChatFontShow()
        {
            BeepHelper.Stop(this.MeterInfo.SN);

            timer1.Stop();
            // Restores the normal colour in case the stop happened during the alarm phase of the
            // blink.
            lblPressure.ForeColor = NoAlarmFontColor;
        }

        public Boolean IsRecollect = false;

        public void SetAlarmLine()
        {
            // For each limit either draws the line in the small and main charts or clears it from
            // both; IsNeedRefreshAlarm ends up false in every branch.
            CheckAlarmLimit();
            if (AlarmUp != null && AlarmUp.HasValue)
            {
                SetAlarmLine(UcMeterBase.upLineName, (double)AlarmUp);
                SetAlarmLineInMainForm(GaintChartAlarmUpPSource, (double)AlarmUp);
                IsNeedRefreshAlarm = false;
            }
            else
            {
                ClearAlarmLineInMainForm(GaintChartAlarmUpPSource);
                ClearAlarmLine(UcMeterBase.upLineName);
                IsNeedRefreshAlarm = false;
            }

            if (AlarmDown != null && AlarmDown.HasValue)
            {
                SetAlarmLine(UcMeterBase.downLineName, (double)AlarmDown);
                SetAlarmLineInMainForm(GaintChartAlarmDownPSource, (double)AlarmDown);
                IsNeedRefreshAlarm = false;
            }
            else
            {
                ClearAlarmLineInMainForm(GaintChartAlarmDownPSource);
                ClearAlarmLine(UcMeterBase.downLineName);
                IsNeedRefreshAlarm = false;
            }
        }

        /// <summary>
        /// Derives a Y range around the reading from its decimal count. Example: 1.2345 with 3
        /// decimals rounds to 1.23 and gives 1.18 to 1.28; 101.6 with 0 decimals rounds to 102 and
        /// gives 100 to 104.
        /// </summary>
        private void GetAxisYLimitValue(BrareLia.Model.Gauge pGauge, ref double AxisYMin, ref double AxisYMax)
        {
            try
            {
                // For NaN the caller's values stay unchanged.
                if (double.IsNaN(pGauge.RealValue))
                {
                    return;
                }

                if (pGauge.DigitsDecimails < 1)
                {
                    AxisYMin = Math.Round(pGauge.RealValue, 0) - 2;
                    AxisYMax = Math.Round(pGauge.RealValue, 0) + 2;
                }
                else
                {
                    AxisYMin = Math.Round(pGauge.RealValue, pGauge.DigitsDecimails - 1) - 5 * Math.Pow(10, 1 - pGauge.DigitsDecimails);
                    AxisYMax = Math.Round(pGauge.RealValue, pGauge.DigitsDecimails - 1) + 5 * Math.Pow(10, 1 - pGauge.DigitsDecimails);
                }
            }
            catch (Exception ex)
            {

                // On an error the range falls back to the reading plus or minus 0.01, rounded to
                // two decimals.
                AxisYMin = Math.Round(pGauge.RealValue - 0.01, 2);
                AxisYMax = Math.Round(pGauge.RealValue + 0.01, 2);

                LogWrapper.Exception(ex);

            }
        }

        /// <summary>
        /// Appends one sample to the small chart; NaN readings are skipped entirely.
        /// </summary>
        private void AddRealCurveValue(int count, BrareLia.Model.Gauge pGauge)
        {
            if (double.IsNaN(pGauge.RealValue))
                return;

            Series series = this.realCurve.Series["Pressure"];
            if (series.Points.Count > 0)
            {
                // When the gauge's unit no longer matches the first point's tag, the old points
                // are dropped so different units never share one axis.
                if (!series.Points[0].Tag.ToString().Equals(pGauge.TargetUnit))
                {
                    series.Points.Clear();
                }
            }

            try
            {
                DataPoint point = new DataPoint((double)count, pGauge.RealValue);
                point.Tag = pGauge.TargetUnit;
                series.Points.Add(point);
            }
            catch (Exception ex) 
            {
                LogWrapper.Exception(ex);
            }

            try
            {
                double tMinY = 0;
                double tMaxY = 0;
                if (!double.IsNaN(pGauge.RealValue))
                {
                    // The Y axis only grows: when the value reaches or passes a bound, each bound
                    // moves outward to the new range but never inward.
                    if (pGauge.RealValue <= realCurve.ChartAreas[0].AxisY.Minimum || pGauge.RealValue >= realCurve.ChartAreas[0].AxisY.Maximum)
                    {
                        GetAxisYLimitValue(pGauge, ref tMinY, ref tMaxY);

                        if (realCurve.ChartAreas[0].AxisY.Minimum > tMinY) realCurve.ChartAreas[0].AxisY.Minimum=tMinY;
                        if (realCurve.ChartAreas[0].AxisY.Maximum < tMaxY) realCurve.ChartAreas[0].AxisY.Maximum=tMaxY;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }


            // Once the sample count reaches 80% of the X maximum, the axis grows by 10 and ticks
            // go every fifth of it; for example at count 8 with maximum 10, it becomes 20 with
            // ticks every 4.
            if (count >=realCurve.ChartAreas[0].AxisX.Maximum * 0.8)
            {
                realCurve.ChartAreas[0].AxisX.Maximum += 10;
                double interval = realCurve.ChartAreas[0].AxisX.Maximum / 5;
                realCurve.ChartAreas[0].AxisX.Interval = interval;
                realCurve.ChartAreas[0].AxisX.MajorGrid.Interval = interval;
            }
        }

        #region 追加曲线值

        /// <summary>
        /// 追加曲线值
        /// </summary>
        /// <param name="count"></param>
        /// <param name="timeValue">elapsed seconds since logging started</param>
        /// <param name="pGauge"></param>
        private void AddChartValue(int count, double timeValue, BrareLia.Model.Gauge pGauge)
        {
            // The pressure chart's axis title follows the gauge's current target unit.
            if (ChartPressure.LeftTitleText != pGauge.TargetUnit)
            {
                ChartPressure.LeftTitleText = pGauge.TargetUnit;
            }

            DateTime dtNow = DateTime.Now;
            TimeSpan timeSpan = dtNow - ChartPressure.OriTime;

            // The first point of an empty chart resets the origin time, so the curve starts at
            // zero elapsed time.
            if (sourcePressure.Collection.Count == 0)
            {
                ChartPressure.OriTime = DateTime.Now;
                timeSpan = new TimeSpan(0, 0, 0);
            }

            TimeAxisLineChartPoint pressurePoint = new TimeAxisLineChartPoint();
            pressurePoint.TimeAt = dtNow;
            pressurePoint.TimeLong = dtNow - ChartPressure.OriTime;
            pressurePoint.YValue = pGauge.RealValue;

            sourcePressure.Collection.Add(pressurePoint);

            TimeAxisLineChartPoint temperaturePoint = new TimeAxisLineChartPoint();
            temperaturePoint.TimeAt = dtNow;
            temperaturePoint.TimeLong = dtNow - ChartPressure.OriTime;

            // Converts the stored temperature to the display unit and writes it back into the
            // gauge, rounded to two places; for example 25 becomes 77 in ℉ or 298.15 in K.
            switch (SystemSet.Instance["TemperatureUnit"])
            {
                case "℉":
                    pGauge.RealTemperatureValue = DataConverter.RoundDouble((double)(pGauge.RealTemperatureValue * (9.0 / 5.0) + 32), 2);
                    break;
                case "K":
                    pGauge.RealTemperatureValue = DataConverter.RoundDouble((double)(pGauge.RealTemperatureValue + 273.15), 2);
                    break;
                default:
                    pGauge.RealTemperatureValue = DataConverter.RoundDouble(pGauge.RealTemperatureValue, 2);
                    break;
            }

            temperaturePoint.YValue = pGauge.RealTemperatureValue;
            sourceTemperature.Collection.Add(temperaturePoint);

            // Both chart points are already added at this point; a NaN pressure only skips the
            // progress update.
            if (double.IsNaN(pGauge.RealValue))
                return;

            if (LogFlag)
            {
                //进度条，进度滚动
                if (DataPickerInstance != null
                    && DataPickerInstance.CollectSetting != null
                    && (!DataPickerInstance.CollectSetting.NoSetTestTime)
                )
                {
                    // Elapsed seconds are rounded to the nearest second and applied only when
                    // inside the bar's current range.
                    int i = (int)System.Math.Round(timeValue, 0);
                    if (i >= progressBarEx1.Minimum && i <= progressBarEx1.Maximum)
                    {
                        progressBarEx1.Value = i;
                        #region 进度条的提示
                        int count1 = (int)timeValue;
                        // Splits elapsed seconds into hours, minutes and seconds; for example 3725
                        // gives 1 hour, 2 minutes, 5 seconds, shown as 00:01:02:05.
                        int hour = count1 / 3600;
                        int min = (count1 - hour * 3600) / 60;
                        int sec = count1 - hour * 3600 - min * 60;
                        string TextAbbShow = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], DataPickerInstance.CollectSetting.TotalDays, DataPickerInstance.CollectSetting.TotalHours, DataPickerInstance.CollectSetting.TotalMinutes));
                        TextAbbShow += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hour, min, sec);
                        toolTip1.SetToolTip(progressBarEx1, TextAbbShow);

                        #endregion

                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
