/*
 * Displays one multi-module gauge: a header with model, serial, range and status labels, a logging
 * progress bar, a row of action buttons, and one SingleModuleUserControl per module stacked in
 * PanelToPutAllModule. The gauge constructor fills the labels, creates an MPC2DataPicker, copies
 * its settings into a SingleDataPickerBase, adds a child for each working module and focuses
 * Inner_Pressure. UpdateUI is then called with fresh gauge data: it adds missing children,
 * refreshes values and alarm state, removes or greys out stopped modules, and advances the
 * progress bar. Logging state lives in btnLog.Tag as "1" or "0", and CurrentType names the focused
 * module for lookups, highlighting and the large value display. Most public entry points marshal
 * onto the UI thread through Invoke before touching controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.Properties;
namespace BrareLia.Module
{
    public partial class UcMeterMPC2 : MultiUcMeterBase
    {
        /// <summary>
        /// Static, so one value is shared by every instance of this control rather than held per
        /// gauge.
        /// </summary>
        public static bool IsModuleExist = false;        
        public static bool IsSourceChange = false;
        public bool JustAlive = false;
        /// <summary>
        /// Height in pixels that the constructor gives the button row.
        /// </summary>
        public int PanelBtnsHigh = 30;
        public ObservableDataSource<System.Windows.Point> sourcePressure = null;
        public static int ModuelHigh = 140;//单个模块显示的高度
        
        /// <summary>
        /// Finds the child control for CurrentType and returns its pressure chart host. The result
        /// is null when no child has that type, which includes ModuleType.Unknown because the
        /// lookup rejects it.
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost ModuleChartHost
        {
            get
            {
                SingleModuleUserControl pSingleModuleUserControl = GetSingleModuleUserControlByModuleType(CurrentType);
                if (pSingleModuleUserControl != null)
                {
                    return pSingleModuleUserControl.EleHostPressure;
                }
                return null;
            }
        }
        /// <summary>
        /// While true, UpdateUI returns at once without drawing. Log sets it for the duration of a
        /// start or stop, and both Log and ReCollect clear it in their finally blocks.
        /// </summary>
        private bool _Waitting = false;
        public bool Waitting
        {
            get { return _Waitting; }
            set { _Waitting = value;}
        }

        /// <summary>
        /// Filled once in the constructor from DataPickerInstance's properties; only Marker is
        /// written again later, by btnSet_Click.
        /// </summary>
        public BrareLia.SingleDataPickerBase dataPicker { get; set; }
        public MPC2DataPicker DataPickerInstance { get; set; }
        /// <summary>
        /// Latch that allows one DoDragDrop per mouse press. MouseDown and MouseUp clear it, and
        /// MouseMove sets it after a drag has run.
        /// </summary>
        private bool isDragging = false;
        /// <summary>
        /// SetOfflinValueShow sets these to "---" and an empty unit.
        /// </summary>
        public string ValueShow="";
        public string UnitShow = "";
        /// <summary>
        /// When true, UpdateUI, btnLog_Click and btnUnit_Click return without acting; the two
        /// buttons also show a "refreshing" message.
        /// </summary>
        private bool isRefreshModule = false;

        /// <summary>
        /// Raised when the focused module changes or the charts must be redrawn, and only while
        /// this meter is selected.
        /// </summary>
        public override event ChangeModuleDelegate ChangedModule;
        /// <summary>
        /// Type of the module whose child control is highlighted and whose value is shown large. It
        /// holds the enum default until the constructor calls ChangeWhitchType(Inner_Pressure).
        /// </summary>
        public override BrareLia.BizLogic.ModuleType CurrentType { get; set; }

        /// <summary>
        /// Builds only the designer layout. No gauge is bound and no data picker or module children
        /// are created, so members that read MeterInfo or DataPickerInstance need the other
        /// constructor.
        /// </summary>
        public UcMeterMPC2()
        {
            InitializeComponent();
        }
        public UcMeterMPC2(Gauge pGauge)
        {

            InitializeComponent();

            this.Width = 450;


            // Click handlers on one control run in subscription order. For PanelDeviceLeft and the
            // four labels, the designer first subscribes a handler that stores CurrentType in Tag.
            // PictrueZoom_Click and label6_Click then run after it and unbox that Tag back into a
            // ModuleType.
            PanelDeviceLeft.Click += new EventHandler(PictrueZoom_Click);
            PanelDeviceLeft.Click += new EventHandler(label6_Click);
            PanelDeviceLeft.Click += new EventHandler(insideP_Click);

            PanelPicture.Click += new EventHandler(PictrueZoom_Click);
            PanelPicture.Click += new EventHandler(label6_Click);
            PanelPicture.Click += new EventHandler(insideP_Click);

            LblModule.Click += new EventHandler(PictrueZoom_Click);
            LblModule.Click += new EventHandler(label6_Click);
            LblModule.Click += new EventHandler(insideP_Click);

            LblRange.Click += new EventHandler(PictrueZoom_Click);
            LblRange.Click += new EventHandler(label6_Click);
            LblRange.Click += new EventHandler(insideP_Click);

            LblSN.Click += new EventHandler(PictrueZoom_Click);
            LblSN.Click += new EventHandler(label6_Click);
            LblSN.Click += new EventHandler(insideP_Click);

            LblState.Click += new EventHandler(PictrueZoom_Click);
            LblState.Click += new EventHandler(label6_Click);
            LblState.Click += new EventHandler(insideP_Click);

            // PanelDeviceLeft already gets this handler from the designer; these lines let a
            // double-click on any header child switch the main view as well.
            LblModule.DoubleClick += new EventHandler(PanelDeviceLeft_DoubleClick);
            LblRange.DoubleClick += new EventHandler(PanelDeviceLeft_DoubleClick);
            LblSN.DoubleClick += new EventHandler(PanelDeviceLeft_DoubleClick);
            LblState.DoubleClick += new EventHandler(PanelDeviceLeft_DoubleClick);
            PanelPicture.DoubleClick += new EventHandler(PanelDeviceLeft_DoubleClick);

            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer gives flicker-free
            // custom drawing, and SupportsTransparentBackColor allows the Transparent BackColor
            // the designer sets. UpdateStyles applies the new flags immediately.
            this.SetStyle(ControlStyles.UserPaint |
                       ControlStyles.ResizeRedraw |
                       ControlStyles.SupportsTransparentBackColor |
                       ControlStyles.AllPaintingInWmPaint |
                       ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();


            PanelDeviceLeft.Visible = true;
            panelButtons.Height = PanelBtnsHigh;
            // Each label is a localized caption plus a gauge field. The status value is itself
            // localized by looking up the enum's name as a resource key.
            LblModule.Text = LangService.Resources["UcMeter_Model"] + ": " + pGauge.GaugeType;
            LblSN.Text = LangService.Resources["UcMeter_SN_Multi"] + ": " + pGauge.SN;
            LblRange.Text = LangService.Resources["UcMeter_Range"] + ": " + pGauge.Range;
            LblState.Text = LangService.Resources["UcMeter_Status"] + ": " + LangService.Resources[pGauge.Status.ToString()];
            // The profile is built from the multi-module view of the gauge and then attached to
            // the gauge, where ShowScaledMarker later reads its scaling factor and offset.
            GaugeWithMultiModule PGaugeMulti = pGauge as GaugeWithMultiModule;
            DeviceProfile _dp = new DeviceProfile(PGaugeMulti);
            pGauge.DeviceProfile = _dp;

            // MeterInfo must be set before MPC2DataPicker is created because the picker receives
            // this control, and SetMeterControl links the gauge back to it.
            MeterInfo = pGauge as GaugeWithMultiModule;
            MeterInfo.SetMeterControl(this);
            DataPickerInstance = new MPC2DataPicker(this);


            // Each property is copied once here. Later changes to DataPickerInstance are not
            // pushed into dataPicker by this class.
            dataPicker = new BrareLia.SingleDataPickerBase();
            dataPicker.BaudRate = DataPickerInstance.BaudRate;
            dataPicker.ChartStyle = DataPickerInstance.ChartStyle;
            dataPicker.CollectSetting = DataPickerInstance.CollectSetting;

            dataPicker.Count = DataPickerInstance.Count;
            dataPicker.IsRecordName = DataPickerInstance.IsRecordName;
            dataPicker.IsStop = DataPickerInstance.IsStop;
            dataPicker.MachineInstance = DataPickerInstance.machine;
            dataPicker.MeasureID = DataPickerInstance.MeasureID;
            dataPicker.RecordID = DataPickerInstance.RecordID;
            dataPicker.RecordName = DataPickerInstance.RecordName;
            dataPicker.Running = DataPickerInstance.Running;
            dataPicker.StartDateTime = DataPickerInstance.StartDateTime;
            dataPicker.StartLogDateTime = DataPickerInstance.StartLogDateTime;
            dataPicker.CollectSetting = DataPickerInstance.CollectSetting;

            

            // At this point CurrentType still holds its default, since ChangeWhitchType runs
            // further down, so Marker records that default until btnSet_Click refreshes it.
            dataPicker.Marker = CurrentType.ToString();
            try
            {
                // One child control is added per working module, and the shared alarm lines are
                // taken off each child's large chart. If any step throws, the rest of the loop and
                // ChangeWhitchType are skipped and the exception is only logged.
                foreach (SingleModuleInformation item in (PGaugeMulti as GaugeWithMultiModule).DeviceModules)
                {
                    if (item.IsWorking)
                    {
                        SingleModuleUserControl singleControl = new SingleModuleUserControl(this, item);
                        AddSingleControlToFormInCtors(singleControl);
                        //删除警戒线
                        singleControl.GaintChart.RemoveLine(UcMeterBase.AlarmLineUpInMainFormName);
                        singleControl.GaintChart.RemoveLine(UcMeterBase.AlarmLineDownInMainFormName);
                    }
                }
                // Focuses Inner_Pressure and highlights its child. Because CurrentType differs
                // from Inner_Pressure here, this also calls SelectMe, which does nothing until
                // MainForm is set.
                ChangeWhitchType(ModuleType.Inner_Pressure);               
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
            // Attaching the drag handlers to every nested control lets a drag start from any point
            // of the meter. This runs after the module children are added, so their descendants
            // are included; children added later by UpdateUI do not get these handlers.
            List<Control> controlAll = GetAllControls(this);
            for (int i = 0; i < controlAll.Count; i++)
            {
                controlAll[i].MouseDown += new MouseEventHandler(UcMeter_MouseDown);
                controlAll[i].MouseMove += new MouseEventHandler(UcMeter_MouseMove);
                controlAll[i].MouseUp += new MouseEventHandler(UcMeter_MouseUp);
            }
        }

        /// <summary>
        /// Toggles logging. It needs at least one module marked as selected, prompts for a record
        /// name only when starting with record names enabled, and sets ConfirmedRecordName so Log
        /// does not ask a second time. Cancelling the prompt clears the name and aborts the start.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            if (isRefreshModule)
            { MessageBox.Show(LangService.Resources["RefreshingModule"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
            bool ishavesigleselected = false;
            // The loop does not break early; any single selected module is enough. Every child is
            // assumed to be a SingleModuleUserControl.
            foreach (SingleModuleUserControl item in PanelToPutAllModule.Controls)
            {
                if (item.SingleModule.IsSelected)
                {
                    ishavesigleselected = true;
                }
            }
            if (!ishavesigleselected)
            {
                MessageBox.Show(LangService.Resources["NoModuleToSelect"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (!Selected)
                SelectMe();

            if (!LogFlag && DataPickerInstance.IsRecordName)
            {
                frmRecordNameEditor frm = new frmRecordNameEditor(MeterInfo.GaugeType, true);
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    ConfirmedRecordName = true;
                    DataPickerInstance.RecordName = frm.RecordName;
                }
                else
                {
                    DataPickerInstance.RecordName = string.Empty;
                    return;
                }
            }

            Log(!LogFlag);
        }
        /// <summary>
        /// Marker is refreshed from CurrentType before the settings form opens, so the picker
        /// reflects the module focused at that moment.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            dataPicker.Marker = CurrentType.ToString();
            OpenSettingsForm(0, this, CurrentType);
            if (!Selected) SelectMe();
        }
        /// <summary>
        /// Only an OK result has an effect. ShowScaledMarker updates the scaled state first. If the
        /// sampling intervals changed while logging, every module restarts collection; otherwise
        /// ApplyChartStyle(true) refits the progress bar to the current test time.
        /// </summary>
        private void OpenSettingsForm(int defaultSelectedTabPage, UcMeterMPC2 meter, ModuleType type)
        {
            if (!Selected)
            {
                SelectMe();
            }
            
            frmCollectSetting frm = new frmCollectSetting(MeterInfo as GaugeWithMultiModule);
            frm.SelectedTabPage = defaultSelectedTabPage;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                ShowScaledMarker(MeterInfo);
                if (frm.ModifiedIntervals && LogFlag)
                {
                    ReCollect();
                }
                else
                {
                    ApplyChartStyle(true);
                }
            }
        }

        /// <summary>
        /// Restarts collection for all modules; this is refused while logging. When the gauge is
        /// offline the method returns with the button still disabled, and the button is set again
        /// when pnlInfo_Paint next runs.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return;
            }
            btnClear.Enabled = false;
            if (!Selected)
                SelectMe();
            if (MeterInfo.Status != MeterStatus.Online)
                return;

            ReCollect();
            btnClear.Enabled = true;

        }

     
        /// <summary>
        /// Reads the sender's Tag as the new focused type. For the header labels and
        /// PanelDeviceLeft, that Tag was set to CurrentType by the element's own click handler
        /// earlier in the same click. The focused child is then highlighted.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            CurrentType = (ModuleType)(sender as Control).Tag;
            if (!Selected)
            {
                SelectMe();
            }
            ShowTheChangeModule();
        }

        /// <summary>
        /// Opens the data manager for this gauge's serial number; this is refused while logging.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Selected) SelectMe();
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return;
            }
            frmDataManager dm = new frmDataManager(MeterInfo.SN);
            dm.ShowDialog();
        }
       
        /// <summary>
        /// Opens the unit selector for this gauge; it is blocked while modules are refreshing or
        /// while logging.
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {
            if (isRefreshModule)
            { MessageBox.Show(LangService.Resources["RefreshingModule"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return; }
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!Selected)
            {
                SelectMe();
            }
            frmUnitSelector frm = new frmUnitSelector(MeterInfo,this);
            frm.ShowDialog();
        } 
        /// <summary>
        /// Records where the press started, in the coordinates of the control that raised the
        /// event. The move test below compares against this point.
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
        /// A drag starts once the squared distance moved is greater than radius itself, not radius
        /// squared. For example, with radius 25 a move of (3,4) gives 9+16=25 and does not start a
        /// drag, while (4,4) gives 32 and does. DoDragDrop blocks until the drop ends, and
        /// isDragging then stops a repeat until the next press or release.
        /// </summary>
        private void UcMeter_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragging)
            {
                if (e.Button == MouseButtons.Left && this.radius > 0)
                {
                    int dx = moveStartX - e.X;
                    int dy = moveStartY - e.Y;
                    if (dx * dx + dy * dy > this.radius)
                    {
                        //通过拖动改变表格的进入顺序
                        DragDropEffects dde = this.DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                        isDragging = true;
                    }
                }
            }
        }


        /// <summary>
        /// Paints a vertical gradient behind the header when this meter is selected. It also resets
        /// the button states on every repaint, so Refresh calls from SelectMe and
        /// SelectedSetFunction keep the buttons in step with status and logging.
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics G = e.Graphics;
            Rectangle rectdevice = new Rectangle(0, 0, PanelDeviceLeft.Width, PanelDeviceLeft.Height);
            if (Selected)
            {
                using (LinearGradientBrush _brush = new LinearGradientBrush(rectdevice, MyColors.PanelOverflowBackgroundPressed, MyColors.PanelOverflowBackgroundSelectedSouth, 90f))
                    G.FillRectangle(_brush, rectdevice);
            }
            int nSN = 0;
            int nMsg = 0;
            int nrow = 0;
            int ncolcombin = 0;


            // TryParse leaves the value at 0 when the resource is missing or is not a number.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out nSN)) nSN = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out nrow)) nrow = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out ncolcombin)) ncolcombin = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out nMsg)) nMsg = 0;

            string state = MeterInfo.Status.ToString();
            // When online, the log button is always enabled so logging can be stopped, and the
            // other buttons are enabled only when not logging. When offline, the log, settings,
            // clear and unit buttons are disabled.
            if (MeterInfo.Status == MeterStatus.Online)
            {
                btnLog.Enabled = true;
                btnSet.Enabled = !LogFlag;
                btnClear.Enabled = !LogFlag;
                btnUnit.Enabled = !LogFlag;
                btnExport.Enabled = !LogFlag;
                state = LangService.Resources["OnlineStatus"];
            }
            else
            {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUnit.Enabled = false;
                state = LangService.Resources["Offlinestatus"];
            }
        }

        private void insideP_Click(object sender, EventArgs e)
        {
        }

      
        /// <summary>
        /// Makes the sender's Tag the focused type when it differs from CurrentType. Like
        /// label6_Click, it unboxes Tag as a ModuleType.
        /// </summary>
        private void PictrueZoom_Click(object sender, EventArgs e)
        {
            if((ModuleType)(sender as Control).Tag == CurrentType)
            {                
            }
            else
            {
                CurrentType = (ModuleType)(sender as Control).Tag;
            }
        }
        /// <summary>
        /// These four handlers are subscribed by the designer before the constructor adds its own,
        /// so they store CurrentType in Tag before PictrueZoom_Click and label6_Click read it.
        /// </summary>
        private void PanelDeviceLeft_Click(object sender, EventArgs e)
        {
            PanelDeviceLeft.Tag = CurrentType;
        }
        private void LblModule_Click(object sender, EventArgs e)
        {
            LblModule.Tag = CurrentType;
        }
        private void LblRange_Click(object sender, EventArgs e)
        {
            LblRange.Tag = CurrentType;
        }
        private void LblSN_Click(object sender, EventArgs e)
        {
            LblSN.Tag = CurrentType;
        }
        private void LblState_Click(object sender, EventArgs e)
        {
            LblState.Tag = CurrentType;
        }
        /// <summary>
        /// Selects this meter if needed, then tells the main form to switch its view.
        /// </summary>
        private void PanelDeviceLeft_DoubleClick(object sender, EventArgs e)
        {
            if (!Selected)
                SelectMe();
            this.MainForm.ChangeView();
        }
        /// <summary>
        /// Repaints the header so the selection gradient and button states follow the new
        /// selection.
        /// </summary>
        public override void SelectedSetFunction()
        {
            PanelDeviceLeft.Refresh();
        }
        /// <summary>
        /// Logging state is the string "1" in btnLog.Tag; the designer starts it at "0", and
        /// OnLogFlagChanging writes it.
        /// </summary>
        public override bool LogFlagGetFunction()
        {
            return btnLog.Tag.ToString().Equals("1");
        }

        /// <summary>
        /// Marshals to the UI thread, then stores the flag in btnLog.Tag and swaps the button
        /// image. The progress bar is shown only while logging and only when a test time is set. If
        /// DataPickerInstance or its CollectSetting is null, the bar is hidden.
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), logflag);
            }
            else
            {
                btnLog.Tag = logflag ? "1" : "0";
                if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    progressBarEx1.Visible = logflag;
                }
                else progressBarEx1.Visible = false;
                if (logflag)
                {
                    btnLog.Image = Resources.ballred;
                    progressBarEx1.Minimum = 0;
                    // Here the maximum is set straight to TotalSeconds, the scale ApplyChartStyle
                    // uses; Log's minute-based maximum set just before is replaced by it.
                    progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0; 
                }
                else
                {
                    btnLog.Image = Resources.ballgreen;
                }
            }
        }
        

        /// <summary>
        /// Marshals to the UI thread and acts only once MainForm is set. It registers this control
        /// as the main form's selected meter and gives focus to textBox1. It then refits the
        /// progress bar, sets the selected flag, notifies listeners and repaints the header.
        /// </summary>
        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
                return;
            }
            if (this.MainForm != null)
            {
                MainForm.SelectedUcMeter = this;
                textBox1.Focus();
                textBox1.Select();
                this.ActiveControl = textBox1;
                ApplyChartStyle(true);
                this._Selected=true;
                this.SelectedItemChangedFun();

                PanelDeviceLeft.Refresh();
            }
        }
        /// <summary>
        /// Same check as btnLog_Click, but the message starts with the gauge's serial number and
        /// the result goes back to the caller instead of starting a log.
        /// </summary>
        public override bool CanStartLog()
        {
            bool ishavesigleselected=false;
            foreach (SingleModuleUserControl item in PanelToPutAllModule.Controls)
            {
                if (item.SingleModule.IsSelected)
                {
                    ishavesigleselected = true;
                }
            }
            if (!ishavesigleselected)
            {
                MessageBox.Show(MeterInfo.SN+LangService.Resources["NoModuleToSelect"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Starts or stops logging. The record-name prompt appears only when starting, when names
        /// are required and when btnLog_Click has not already confirmed one; an empty or cancelled
        /// name keeps the previous RecordName. ConfirmedRecordName is then cleared so the next
        /// start asks again.
        /// </summary>
        public override void Log(bool startup)
        {
            if (!LogFlag && DataPickerInstance.IsRecordName && !ConfirmedRecordName)
            {
                frmRecordNameEditor frm = new frmRecordNameEditor(MeterInfo.GaugeType, true);
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK && !string.IsNullOrEmpty(frm.RecordName))
                {
                    DataPickerInstance.RecordName = frm.RecordName;
                }
            }
            ConfirmedRecordName = false;
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(Log), startup);
            }
            else
            {
                // Starting is ignored while offline; stopping is always allowed.
                if (MeterInfo.Status != MeterStatus.Online && startup)
                    return;
                try
                {
                    Waitting = true;
                    if (startup)
                    {
                        // Starting clears every module chart, resets the bar, stamps the start
                        // time, resets the running sum to NaN and rebuilds the pressure unit
                        // table. The integer division truncates: TotalSeconds 3600 gives
                        // 60*100=6000, while 90 gives 1*100=100.
                        ReCollect();
                        // Generate New Line if Measuring.
                        progressBarEx1.Minimum = 0;
                        progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;
                        DataPickerInstance.StartDateTime = DateTime.Now;
                        MeterInfo.Sum = double.NaN;
                        MeterInfo.InitPressureUnitDict();
                        // LogFlag still holds the old value here. It is true only when a start is
                        // requested while already logging; then MeasureID is zeroed and a new log
                        // begins, and the NewLog call below runs a second time.
                        if (LogFlag)
                        {
                            //标记已累计的数据
                            DataPickerInstance.MeasureID = 0;
                            DataPickerInstance.NewLog();
                        }
                       
                    }
                    LogFlag = startup;
                    if (LogFlag)
                    {
                        DataPickerInstance.NewLog();
                    }
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                }
                finally
                {
                    // The finally block runs even when an exception is logged. The buttons are
                    // then locked while logging and freed otherwise, whatever the outcome.
                    Waitting = false;
                    btnSet.Enabled = !LogFlag;
                    btnClear.Enabled = !LogFlag;
                    btnUnit.Enabled = !LogFlag;
                    btnExport.Enabled = !LogFlag;
                }
            }
           
        }



        /// <summary>
        /// Marshals to the UI thread, then marks every module to clear its chart and sets its
        /// CollectCount to -1. An error on one module is swallowed so the others are still reset,
        /// and Waitting is cleared whatever happens.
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
                    foreach (SingleModuleInformation item in (MeterInfo as GaugeWithMultiModule).DeviceModules)
                    {
                        try
                        {
                            //单个模块重采
                            item.IsEnforceToClearChart = true;
                            item.CollectCount = -1;                            
                        }
                        catch
                        { }
                    }
                }
                catch(Exception e)
                {
                    LogWrapper.Exception(e);
                }
                finally
                {
                    Waitting = false;
                }
            }
        }
        #region
        /// <summary>
        /// Hands starting the data collection to the MPC2 data picker.
        /// </summary>
        public override void Start()
        {
            DataPickerInstance.Start();
        }
        /// <summary>
        /// Refreshes the header's basic info before the base repaint, so the repaint shows current
        /// text.
        /// </summary>
        public override void Refresh()
        {
            RefreshBasicInfo();
            base.Refresh();
        }
        /// <summary>
        /// Only the selected meter sends its value to the large display. It sends the focused
        /// module's own value and unit strings, not this control's ValueShow and UnitShow.
        /// </summary>
        public override void ShowLargeFontPressureValue()
        {
            if (Selected)
            {
                SingleModuleUserControl singleModuleUserControlDefault = GetSingleModuleUserControlByModuleType(CurrentType);
                if (singleModuleUserControlDefault != null && singleModuleUserControlDefault.SingleModule != null)
                {
                    OnShowMultiValue(singleModuleUserControlDefault.SingleModule.ValueStringShow, singleModuleUserControlDefault.SingleModule.UnitShow, this);
                }
            }
        }
        /// <summary>
        /// The reading counts as scaled when the factor is not 1.0 or the offset is not 0.0; for
        /// example, factor 1.0 with offset 0.5 is scaled. RefreshBasicInfo runs only when the
        /// scaled state flips, not on every call.
        /// </summary>
        public override void ShowScaledMarker(Gauge pGauge)
        {
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory != 1.0 || pGauge.DeviceProfile.ReadingOffsetValue != 0.0)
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
        /// Passes this gauge's port along with the serial number to the removal handler.
        /// </summary>
        public override void RemoveDevice(string serialNumber)
        {
            OnRemoveFun(serialNumber, MeterInfo.PortName);
        }
        /// <summary>
        /// Marshals to the UI thread, then refits the progress bar only when both logging and reset
        /// are true. Value is lowered before Maximum so it never exceeds the new maximum; for
        /// example, Value 500 with TotalSeconds 300 becomes 300 before Maximum is set to 300.
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), reset);
            }
            else
            {
                Stopwatch watch = Stopwatch.StartNew();
                if (LogFlag & reset)
                {
                    progressBarEx1.Visible = !DataPickerInstance.CollectSetting.NoSetTestTime;
                    // This uses seconds, as OnLogFlagChanging and the elapsed time in Value do.
                    int maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    if (progressBarEx1.Value > maximum)
                    {
                        progressBarEx1.Value = maximum;
                    }
                    progressBarEx1.Maximum = maximum;
                }
            }
        }
        #endregion
        /// <summary>
        /// 刷新控件的值
        /// </summary>
        /// <param name="showText"></param>
        /// <param name="showAllCurve"></param>
        /// <param name="showAbbrCurve"></param>
        /// <param name="timeValue"></param>
        /// <param name="pGauge"></param> 
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, double timeValue, GaugeWithMultiModule pGauge)
        {
            // These guards run on the caller's thread before any Invoke, so a busy or refreshing
            // meter skips the update without queuing it on the UI thread.
            if (Waitting) return;
            if (isRefreshModule) return;
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateMultiUIDelegate(UpdateUI), showText, showAllCurve, showAbbrCurve, timeValue, pGauge);
            }
            else
            {
                try
                {
                    // Nothing is redrawn while the main form has paused UI updates.
                    if (!MainForm.PauseUpdateUI)
                    {
                        //手动采集时，发现控件隐藏
                        foreach (SingleModuleInformation item in pGauge.DeviceModules)
                        {
                            // Outside logging, a working module with no child of the same type
                            // gets one, so modules that come online later appear. If the new child
                            // is Inner_Pressure, focus moves to it.
                            bool ishave = false;
                            if (item.IsWorking && !LogFlag)
                            {
                                foreach (SingleModuleUserControl itemcontrol in PanelToPutAllModule.Controls)
                                {
                                    if (itemcontrol.ModuleType == item.Type)
                                    {
                                        ishave = true;
                                    }
                                }
                                if (!ishave)
                                {

                                    SingleModuleUserControl singleControl = new SingleModuleUserControl(this, item);
                                
                                    AddSingleControlToForm(singleControl);
                                    if (singleControl.ModuleType == ModuleType.Inner_Pressure)
                                    {
                                        ChangeWhitchType(singleControl.ModuleType);
                                    }
                                }   
                            }
                        }
                        if (showText)
                        {
                            ShowLargeFontPressureValue();
                        }
                        //更新
                       
                        foreach (SingleModuleUserControl singleControl in PanelToPutAllModule.Controls)
                        {
                            // Each child is matched to its module by type. CollectCount is read
                            // from the child's own module object, while IsClearChart and Value
                            // come from the module passed in.
                            foreach (SingleModuleInformation singleModule in pGauge.DeviceModules)
                            {
                                if (singleControl.SingleModule.Type == singleModule.Type)
                                {
                                    if (singleControl.SingleModule.CollectCount==0)
                                    {
                                        //刷新单个模块的时间
                                        singleControl.DataShowStartTime= DateTime.Now;
                                    }
                                    #region 警戒线
                                    // The alarm line's X span doubles once the collected count
                                    // comes within AlarmPointOverRealLimit of its end. For
                                    // example, with a span of 100 and a limit of 10, a count of 91
                                    // makes the span 200 and redraws the line; the next doubling
                                    // happens past 190.
                                    if (singleControl.SingleModule.CollectCount > singleControl.AlarmXaxisPointMainFormDistance - AlarmPointOverRealLimit)
                                    {
                                        singleControl.AlarmXaxisPointMainFormDistance *= 2;
                                        singleControl.SetAlarmLine();
                                    }
                                    if (singleModule.IsClearChart) singleControl.IsNeedRefreshAlarm = true;
                                    if (singleControl.IsNeedRefreshAlarm)
                                    {
                                        singleControl.SetAlarmLine();
                                    }
                                    //判断是否进行了越界操作
                                    bool isUpOver = false;
                                    bool isDownOver = false;
                                    // Only values strictly above AlarmUp or strictly below
                                    // AlarmDown count as out of range. A value equal to a limit
                                    // does not trigger the alarm, and a missing limit never does.
                                    if (singleControl.AlarmUp != null && singleModule.Value > singleControl.AlarmUp && singleControl.AlarmUp != null) isUpOver = true; else isUpOver = false;
                                    if (singleControl.AlarmDown != null && singleModule.Value < singleControl.AlarmDown && singleControl.AlarmDown != null) isDownOver = true; else isDownOver = false;
                                    if (isDownOver || isUpOver)
                                    {
                                        {
                                            //过界超过了报警值
                                            singleControl.IsNeedShowFontTwinkleColor = true;
                                            singleControl.SetSmallChatFontRedShow();
                                        }
                                    }
                                    else
                                    {
                                        //恢复正常值
                                        singleControl.IsNeedShowFontTwinkleColor = false;
                                        singleControl.ReCoverSmallChatFontShow();
                                    }
                                    #endregion

                                    // After the alarm handling, the child redraws its text and
                                    // curves with the module's latest data.
                                    singleControl.ReFreshControlAllInfo(singleModule, timeValue, showText, showAllCurve, showAbbrCurve);
                                }
                            }
                        }
                        //当不是在采集时 删除控件
                        if (!LogFlag)
                        {
                            foreach (SingleModuleUserControl item in PanelToPutAllModule.Controls)
                            {
                                if (!item.SingleModule.IsWorking && MeterInfo.Status == MeterStatus.Online)
                                {
                                    DeleteSingleControlFromForm(item.SingleModule.Type);
                                    if (item.SingleModule.Type == CurrentType)
                                    {
                                        CurrentType = ModuleType.Inner_Pressure;
                                        if (ChangedModule != null && Selected)
                                        {
                                            ChangedModule(this);
                                        }
                                    }
                                }
                            }
                        }
                        
                       
                        //设置无效模块的颜色
                        if (LogFlag)
                        {
                            foreach (SingleModuleUserControl item in PanelToPutAllModule.Controls)
                            {
                                if (!item.SingleModule.IsWorking)
                                {//如果模块不工作，则失效
                                    item.SingleModule.IsValid = false;
                                    SetSingleControlInvalidState(item.ModuleType,false);
                                }
                                else
                                {
                                    if (!item.SingleModule.IsValid)//无效切换
                                    {
                                        if (item.SingleModule.OriginalSN.Equals(item.SingleModule.SN))
                                        {                                          
                                            SetSingleControlInvalidState(item.ModuleType, true);
                                            item.SingleModule.IsValid = true;                                            
                                        }
                                    }
                                }
                            }
                        
                        }

                       


                        // Highlights the focused child again, since children may have been added
                        // or removed above.
                        ShowTheChangeModule();
                        
                        if (showAllCurve)
                        {
                            // Elapsed time is rounded to whole seconds and applied only while it
                            // lies within the bar's range. For example, timeValue 3725.4 gives
                            // Value 3725, and the tooltip shows 1 hour, 2 minutes, 5 seconds as
                            // 00:01:02:05. The duration line shows days, hours and minutes
                            // followed by :00.
                            if (LogFlag && DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                            {
                                int nPointX = (int)Math.Round(timeValue, 0);
                                if (nPointX >= progressBarEx1.Minimum && nPointX <= progressBarEx1.Maximum)
                                {
                                    progressBarEx1.Value = nPointX;
                                    int totalsecond = (int)timeValue;                                
                                    int hour = totalsecond / 3600;
                                    int minute = (totalsecond - hour * 3600) / 60;
                                    int second = totalsecond - hour * 3600 - minute * 60;
                                    string countdown = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], DataPickerInstance.CollectSetting.TotalDays, DataPickerInstance.CollectSetting.TotalHours, DataPickerInstance.CollectSetting.TotalMinutes));
                                    countdown += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hour, minute, second);
                                    toolTip1.SetToolTip(progressBarEx1, countdown);
                                }
                            }
                        }
                        // DoEvents lets pending messages such as paints and clicks run before
                        // UpdateUI returns; it is called again after the marshalled branch.
                        Application.DoEvents();
                    }
                }
                catch (Exception e)
                {
                    // Errors during an update are logged only at debug level and only by message,
                    // without a stack trace.
                    LogWrapper.Debug(e.Message);
                }
            }
            Application.DoEvents();
        }
        /// <summary>
        /// Marshals to the UI thread through the same method. This text uses ":" with no space
        /// after it, unlike the constructor's ": ".
        /// </summary>
        public override void RefreshDeviceStateLable(string state)
        {
            if (LblState.InvokeRequired)
            {
                Action<string> clear = RefreshDeviceStateLable;
                this.Invoke(clear, state);
            }
            else
            {
                LblState.Text = LangService.Resources["UcMeter_Status"] + ":" + state;
            }
        }
        /// <summary>
        /// Sets the offline placeholders and asks for the large value to be redrawn.
        /// </summary>
        public override void SetOfflinValueShow()
        {
            ValueShow = "---";
            UnitShow = "";
            ShowLargeFontPressureValue();
        }
        /// <summary>
        /// Enables or disables the whole control according to the argument.
        /// </summary>
        public override void SetThisEnableFales(bool a)
        {
            this.Enabled = a;
        }
        /// <summary>
        /// 获得所有的控件的数据
        /// </summary>
        /// <param name="basement"></param>
        /// <returns></returns>
        public override List<Control> GetAllControls(Control basement)
        {
            // Walks the tree depth-first: each child is followed by all of its descendants, which
            // are merged in through AddMany. The starting control itself is not in the list, and
            // an empty Controls collection gives an empty list.
            List<Control> myAllControlsList = new List<Control>();
            for (int i = 0; i < basement.Controls.Count; i++)
            {
                myAllControlsList.Add(basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0)
                {                  
                    myAllControlsList.AddMany( GetAllControls(basement.Controls[i]));
                }
            }
            return myAllControlsList;

        }

        /// <summary>
        /// 当点击切换不同的模块时 改变模块的形式
        /// </summary>
        public override void ShowTheChangeModule()
        {
            // Only the selected meter highlights a child; a missing child is skipped, and errors
            // are logged.
            if (Selected)
            {
                try
                {
                    SingleModuleUserControl pSingleModuleUserControl = GetSingleModuleUserControlByModuleType(CurrentType);
                    if (pSingleModuleUserControl != null)
                    {
                        pSingleModuleUserControl.SelectedFormEffect();
                    }
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                }
            }
        }

        #region 单个模块的实验区 函数
        public  override void AddSingleControlToForm(SingleModuleUserControl sc)
        {
            //控件的属性更改

            this.Height += sc.Height;
            this.PanelToPutAllModule.Controls.Add(sc);
            sc.Dock = DockStyle.Top;

            foreach (SingleModuleUserControl item in PanelToPutAllModule.Controls)
            {
                item.Height = 170;
            }
        }
        public override void AddSingleControlToFormInCtors(SingleModuleUserControl sc)
        {
            // Unlike the runtime variant, every child here takes the new child's own height.
            // ChangedModule is raised so a selected meter's charts pick up the new module.
            int high = sc.Height;
            this.Height += high;
            this.PanelToPutAllModule.Controls.Add(sc);
            sc.Dock = DockStyle.Top;
            foreach (SingleModuleUserControl item in PanelToPutAllModule.Controls)
            {
                item.Height = high;
            }
            if (ChangedModule != null && this.Selected)
            {
                ChangedModule(this);
            }
        }

        public override void DeleteSingleControlFromForm(ModuleType type)
        {
            try
            {
                for (int i = 0; i < PanelToPutAllModule.Controls.Count; i++)
                {
                    if ((PanelToPutAllModule.Controls[i] as SingleModuleUserControl).SingleModule.Type.Equals(type))
                    {
                        // The meter shrinks by the child's height before the child is removed,
                        // which mirrors how the add methods grow it. Errors are swallowed.
                        this.Height -= (PanelToPutAllModule.Controls[i] as SingleModuleUserControl).Height;

                        PanelToPutAllModule.Controls.Remove(PanelToPutAllModule.Controls[i]);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 单个控件的失效状态
        /// </summary>
        /// <param name="type"></param>
        /// <param name="IsWorking"></param>
        public override void SetSingleControlInvalidState(ModuleType type, bool IsWorking)
        {
            // Passes the flag to each child of the given type. UpdateUI passes false to grey out a
            // module and true to restore one; errors are swallowed.
            try
            {
                for (int i = 0; i < PanelToPutAllModule.Controls.Count; i++)
                {
                    if ((PanelToPutAllModule.Controls[i] as SingleModuleUserControl).SingleModule.Type.Equals(type))
                    {
                        (PanelToPutAllModule.Controls[i] as SingleModuleUserControl).SetControlShowState(IsWorking);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 根据型号搜寻单个模块
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override SingleModuleUserControl GetSingleModuleUserControlByModuleType(ModuleType type)
        {
            // With & both sides are evaluated. ModuleType.Unknown always returns null.
            if (PanelToPutAllModule != null&(type!=ModuleType.Unknown))
            {
                // Linear search that returns the first child whose type matches, or null.
                foreach (SingleModuleUserControl item in PanelToPutAllModule.Controls)
                {
                    if (item.ModuleType == type)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        //单个控件交互问题
        public override void ChangeWhitchType(ModuleType type)
        {
            //设置不同
            if (CurrentType == ModuleType.Unknown || CurrentType != type)
            {
                CurrentType = type;
                if (!Selected)
                {
                    SelectMe();
                }
                if (ChangedModule != null && this.Selected)
                {
                    ChangedModule(this);
                }


                foreach (SingleModuleUserControl item in PanelToPutAllModule.Controls)
                {
                    if (item.ModuleType == CurrentType)
                    {
                        item.SelectedFormEffect();
                    }
                    else
                    {
                        item.NoSelectedFormEffect();
                    }
                }
            }
        }
        public override void RefreshMainFormChart(ModuleType type)
        {
            // The type argument is not consulted. Listeners are told to redraw only while this
            // meter is selected.
            if (ChangedModule != null && this.Selected)
            {
                ChangedModule(this);
            }
        }

        //双击事件
        public override void ChangeTheViewType()
        {
            // Does the same as the double-click handler: selects this meter if needed, then
            // switches the main form's view.
            if (!Selected)
                SelectMe();
            this.MainForm.ChangeView();
        }

        //对于未选择的设置为未选择形式
        public override void NoSelectedModuleControlShow()
        {
            // On a meter that is not selected, the focused child loses its highlight. When no
            // child matches, the null result throws and the catch swallows it.
            if (!Selected)
            {
                try
                {
                    GetSingleModuleUserControlByModuleType(CurrentType).NoSelectedFormEffect();
                }
                catch { }
            }
        }
        #endregion
    }
}
