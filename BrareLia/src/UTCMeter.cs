/*
 * A WinForms panel for one UTC-type gauge shows one item per online channel (INT, EXT, CH1–CH4),
 * plus a mix item when two or more fixed channels are present, and drives the logging button, the
 * progress bar and the header buttons. Data enters through UpdateChannelItemListUI, which takes a
 * channel list and readings of the kind IsCanGetValidChannelInfo and IsCanGetAllChnnelsData
 * return. It rebuilds the item set through AddOrDeleteControlBuChannelInfos, clears the charts
 * when channels or the unit change, and pushes each value to the items, the mix item and the six
 * shared large-chart sources. CollectCount, CurrentTUnit and the SourceGaint* collections are
 * shared across these steps, and any structural change resets them. Logging state lives in
 * btnLog.Tag: Log starts or stops recording, while OnLogFlagChanging only changes how the panel
 * looks.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.Model;
using BrareLia.Module;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls;
using Selbera.DynamicDataDisplay.Controls.Points;
using System.Windows.Forms.DataVisualization.Charting;
using Selbera.Comm.Devices.ATCU.Data;
using System;
using Selbera.Comm.Devices.ATCU;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Selbera.DynamicDataDisplay.Controls.Lines;

namespace BrareLia.Module
{
    public partial class UTCMeter : BrareLia.Module.MultiUcMeterBase
    {
        //单个控件的高度
        public static int SingleControlHeight = 170;
        //整个过程要不要显示文本
        private bool ShowText = true;
        //整个过程要不要显示小图
        private bool ShowChart = true;
        //整个过程要不要显示大图
        private bool ShowGaintChart = true;
        //整个过程是否需要记录日志
        public bool IsNeedLog = false;
        //当前的温度单位
        public string CurrentTUnit = "";
        //大图实例
        private System.Windows.Forms.Integration.ElementHost _ExposedHost = new System.Windows.Forms.Integration.ElementHost();

        //此变量标记是否忙，防止重入
        private bool _Waitting = false;

        private HorizontalAxis integerAxis = new HorizontalAxis();
        private HorizontalTimeSpanAxis dateTimeAxis = new HorizontalTimeSpanAxis();

        /// <summary>
        /// Holds the chart host of the currently selected child. SetChildControlSelected and
        /// SetChildControlSelectedIfNotSelectedOne replace it, so the empty ElementHost created
        /// with the field is only seen until the first item gets selected.
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost ExposedHost 
        { 
            get { return _ExposedHost; } 
            set { _ExposedHost = value; } 
        }

        /// <summary>
        /// InitializeComponent must run before Initialize, because Initialize attaches the
        /// select-on-click handler to the designer-created children. In the other order those
        /// children would not exist yet and clicks on them would not select the meter.
        /// </summary>
        private UTCMeter()
        {
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// 初始化记录仪控件界面
        /// </summary>
        /// <param name="gauge"></param>
        public UTCMeter(Gauge gauge) : this()
        {
            // MeterInfo must be set first, because the helper line below reads
            // MeterInfo.MachineInstance and everything after it reads the gauge through this
            // property.
            this.MeterInfo = gauge;
            // The width is set to 454 pixels after the designer resources are applied, so it
            // overrides whatever width those resources gave the control.
            this.Width = 454;

            // MeterInfo.MachineInstance must be a UTCMachine; any other type makes the cast yield
            // null and the call fails.
            Helper = new UTCScanHelper((MeterInfo.MachineInstance as BrareLia.IOComm.UTCMachine).DeviceInstance);

            // The picker is built with this meter as its argument. It is a separate member from
            // DataPicker, which Initialize filled: the progress check in OnLogFlagChanging reads
            // DataPickerInstance, while the one in UpdateChannelItemListUI reads DataPicker.
            DataPickerInstance = new UTCDataPicker(this);

            // The profile is built from the gauge and then stored back on that same Gauge object,
            // so other code holding that gauge sees it.
            var deviceProfile = new BizLogic.DeviceProfile(gauge);
            this.MeterInfo.DeviceProfile = deviceProfile;

            // Each label is a localised caption, a colon and a gauge field. For example, a caption
            // "Model" and a GaugeType value give "Model: " followed by that type.
            LblModule.Text = LangService.Resources["UcMeter_Model"] + ": " + gauge.GaugeType;
            LblSN.Text = LangService.Resources["UcMeter_SN_Multi"] + ": " + gauge.SN;
            LblRange.Text = LangService.Resources["UcMeter_Range"] + ": " + gauge.Range;
            // The status text is localised by using the status enum name itself as the resource
            // key.
            LblState.Text = LangService.Resources["UcMeter_Status"] + ": " + LangService.Resources[gauge.Status.ToString()];

            // These styles make the control paint itself double-buffered and repaint on every
            // resize, so the header gradient drawn in pnlInfo_Paint is redrawn without flicker.
            // UpdateStyles applies the new styles at once.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint
               | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// Opens the settings dialog on its first tab, index 0. OpenSettingsForm also selects the
        /// meter if it is not selected yet.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            OpenSettingsForm(0);
        }

        /// <summary>
        /// The upload form gets this meter's Gauge and is shown modally, so this handler blocks
        /// until the form closes.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {//上传
            BrareLia.Forms.frm1210Upload frm1210 = new BrareLia.Forms.frm1210Upload(this.MeterInfo);
            frm1210.ShowDialog();
        }

        /// <summary>
        /// Load has no work to do. All setup happens in the two constructors before the control is
        /// shown.
        /// </summary>
        private void UTCMeter_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Logging may start only when at least one single-channel item is ticked for recording;
        /// otherwise the user gets a prompt and nothing changes.
        /// </summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            //判断是否没有可选的模块;
            bool IsSelectedExits = false;
            // Only UTCSingleItem children are checked, so a mix item alone never enables logging.
            // The loop stops at the first ticked item it finds.
            foreach (System.Windows.Forms.Control c in PanelToPutAllModule.Controls)
            {
                if (c is UTCSingleItem)
                {
                    if (((UTCSingleItem)c).IsSelectedToRecord)
                    {
                        IsSelectedExits = true;
                        break;
                    }
                }
            }

            if (!IsSelectedExits)
            {
                MessageBox.Show(LangService.Resources["NoModuleToSelect"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }


            //选中记录仪
            if (!Selected)
                SelectMe();

            //准备记录或者停止记录时，选择是否自定义数据文件名称
            if (!LogFlag && this.DataPickerInstance.IsRecordName)
            {
                // The record-name editor gets the gauge type and true. Only an OK result keeps the
                // typed name. Any other result sets RecordName to empty, so a name from an earlier
                // run is not reused.
                frmRecordNameEditor frmRecordName = new frmRecordNameEditor(this.MeterInfo.GaugeType, true);
                frmRecordName.ShowDialog();
                if (frmRecordName.DialogResult == DialogResult.OK)
                    this.DataPickerInstance.RecordName = frmRecordName.RecordName;
                else
                    this.DataPickerInstance.RecordName = string.Empty;
            }

            // LogFlag is still the old state here, so this toggles: a running log stops and a
            // stopped log starts.
            Log(!this.LogFlag);

        }

        /// <summary>
        /// This is the click handler that AddEventToAllControlsClick attaches to every child. A
        /// click anywhere on an unselected meter selects it and then runs the meter branch of
        /// SetChildControlSelected, which calls SelectedItemChangedFun. Clicks on an already
        /// selected meter do nothing here.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            if (!Selected)
            {
                this.SelectMe();
                SetChildControlSelected(this);
            }

        }

        //选中状态的附加处理
        public override void SelectedSetFunction()
        {
            // Refreshing the header repaints its gradient and also re-evaluates which buttons are
            // enabled, since pnlInfo_Paint does both.
            PanelDeviceLeft.Refresh();
        }

        /// <summary>
        /// Resets the point counter and empties every chart but leaves LogFlag alone, so a running
        /// log keeps going with fresh curves and statistics that start again from the next point.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            CollectCount = 0;
            GaintAndSmallChartsClear();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // The meter is selected first, even when the prompt below then refuses the export.
            if (!Selected)
            {
                this.SelectMe();
            }

            // Export is refused while a log is running.
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The data manager is opened modally with only the gauge's serial number.
                var frmDataManager = new frmDataManager(this.MeterInfo.SN);
                frmDataManager.ShowDialog();
            }
        }

        /// <summary>
        /// When called from another thread, this runs itself again through Invoke, so the body
        /// below always runs on the thread that owns the controls.
        /// </summary>
        public override void SelectMe()
        {
            if (this.InvokeRequired)
            {
                Invoke(new NoParameterDelegate(SelectMe));
            }
            else
            {
                // The main form is told first. _Selected is only set after focus moves and the
                // chart style is applied.
                this.MainForm.SelectedUcMeter = this;
                // The hidden textBox1 takes focus so that keyboard focus leaves any child chart
                // when the meter is selected.
                textBox1.Focus();
                textBox1.Select();

                this.ActiveControl = textBox1;
                // The chart style is applied on every call, including when the meter was already
                // selected.
                ApplyChartStyle(true);

                // _Selected is set before the refresh, so pnlInfo_Paint draws the selected
                // gradient. The last step makes sure one child item is highlighted.
                _Selected = true;
                PanelDeviceLeft.Refresh();
                SetChildControlSelectedIfNotSelectedOne();
            }
        }

        /// <summary>
        /// The logging state lives in btnLog.Tag as "1" or "0". The designer starts it at "0", and
        /// OnLogFlagChanging is the only place here that writes it.
        /// </summary>
        public override bool LogFlagGetFunction()
        {
            // Tag must be non-null because ToString is called on it. Any value other than "1"
            // reads as not logging.
            return (btnLog.Tag).ToString().Equals("1");
        }

        /// <summary>
        /// Updates the button image, Tag and progress bar. It never starts or stops the data picker
        /// itself, so the offline and recollect paths only change what the panel shows.
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            // Runs itself again on the UI thread with the same argument, so callers on a sampling
            // thread can use it directly.
            if (this.InvokeRequired)
            {
                Invoke(new SetLogValueDelegate(OnLogFlagChanging), logflag);
            }
            else
            {
                btnLog.Tag = logflag ? "1" : "0";
                // The progress bar is shown only when a test time is set (NoSetTestTime is false)
                // and logging is on.
                if (this.DataPickerInstance != null && this.DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    progressBarEx1.Visible = logflag;
                }
                else this.progressBarEx1.Visible = false;
                if (logflag)
                {
                    // The red ball means logging and the green ball means stopped. The designer
                    // starts with the green ball to match Tag "0".
                    btnLog.Image = BrareLia.Properties.Resources.ballred;
                    progressBarEx1.Minimum = 0;
                    // This Maximum is in seconds, e.g. TotalSeconds = 3600 gives 3600. Log(true)
                    // later sets a different scale, so the last caller decides the range.
                    progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds;
                    // Each switch to the logging look restarts the bar at 0, even when a log was
                    // already shown as running.
                    progressBarEx1.Value = 0;
                }
                else
                {
                    btnLog.Image = BrareLia.Properties.Resources.ballgreen;
                }
            }
        }

        /// <summary>
        /// Starting is refused while the gauge is not Online. Stopping is always allowed.
        /// </summary>
        public override void Log(bool startup)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(Log), startup);
            }
            else
            {
                // The status check only blocks starting. A meter that went offline can still have
                // its log stopped.
                if(this.MeterInfo.Status != BizLogic.MeterStatus.Online && startup) return;

                try
                {
                    // Waitting guards against re-entry while the log starts. The finally block
                    // clears it even when the catch logs an exception.
                    this.Waitting = true;

                    if (startup)
                    {
                        // ReCollect resets CollectCount and clears all charts before the new log,
                        // and it also clears Waitting on its own.
                        this.ReCollect();

                        //2018/9/14 这里修改增加进度条时间显示
                        progressBarEx1.Minimum = 0;
                        // Integer division: TotalSeconds = 3600 gives 3600 / 60 * 100 = 6000. With
                        // TotalSeconds under 60 the maximum is 0.
                        progressBarEx1.Maximum = this.DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
                        progressBarEx1.Value = 0;

                        // The start time is taken after the progress range is set and before
                        // LogFlag turns on.
                        DataPickerInstance.StartDateTime = System.DateTime.Now;
                        // Sum starts each log as NaN rather than 0, and the pressure unit map is
                        // rebuilt before any sample of the new log.
                        this.MeterInfo.Sum = double.NaN;
                        this.MeterInfo.InitPressureUnitDict();
                        // LogFlag still holds the previous state here. This branch only runs when
                        // a log was already on, and then DataPickerInstance.Log is called again
                        // below after MeasureID is reset to 0.
                        if (LogFlag)
                        {
                            DataPickerInstance.MeasureID = 0;
                            DataPickerInstance.Log();
                        }
                    }

                    // Setting LogFlag goes through the base class, which presumably raises
                    // OnLogFlagChanging and so updates the button and Tag.
                    LogFlag = startup;
                    if (LogFlag)
                    {
                        // This runs after LogFlag is set, so the picker is called while the meter
                        // already reports logging.
                        DataPickerInstance.Log();
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any step above, including ReCollect or the picker, is
                    // logged and swallowed. LogFlag then keeps whatever value it had reached when
                    // the exception was thrown.
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    this.Waitting = false;
                }
            }
        }

        /// <summary>
        /// 场景：记录过程中，如果在选择记录通道时配置项发生状态或者数量上的变更，则需要重新收集
        /// </summary>
        public void UpdateChannelItemListUI(string thisUnitT, AllElectricityData allData,double timeValue, List<UTCChannelItme> newChannelList, bool showText, bool showChart, bool showGaint,bool isNeedLog)
        {
            // The four display flags are stored on the calling thread before any Invoke. Every
            // later step of this sample, and later samples, read these fields.
            ShowText = showText;
            ShowChart = showChart;
            ShowGaintChart = showGaint;
            IsNeedLog = isNeedLog;
            // Items are added or removed before the selection check, so a freshly added item can
            // become the default selection.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    AddOrDeleteControlBuChannelInfos(newChannelList);
                }));
            }
            else
            {
                AddOrDeleteControlBuChannelInfos(newChannelList);
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    SetChildControlSelectedIfNotSelectedOne();
                }));
            }
            else
            {
                SetChildControlSelectedIfNotSelectedOne();
            }

            //如果单位变了重新收集，已经制定好了收集步骤，和配置项变化类似
            if (!thisUnitT.Equals(CurrentTUnit)) //非第一次开始记录，并且单位发生变化，把控件除去后，重新加上
            {
                CurrentTUnit = thisUnitT;
                CollectCount = 0;
                if (this.InvokeRequired)
                {
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        GaintAndSmallChartsClear();
                    }));
                }
                else
                {
                    GaintAndSmallChartsClear();
                }
                // A unit change during logging only switches the panel to its stopped look. The
                // data picker is not stopped here.
                if (LogFlag)//如果正在记录
                {
                    OnLogFlagChanging(false);//进入离线记录
                }
            }

            // Values are pushed after any clear, so the first point in a new unit lands in empty
            // sources and resets OriTime and the statistics.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    UpdateSmallAndGainthartValue(allData, thisUnitT);
                }));
            }
            else
            {
                UpdateSmallAndGainthartValue(allData, thisUnitT);
            }

            // Incremented once per sample after the charts are updated. It counts the samples
            // since the last reset and is passed to each item as its point index.
            CollectCount++;

            // The progress bar and tooltip only move while logging with a test time set. A
            // timeValue outside Minimum..Maximum is ignored rather than clamped.
            if (LogFlag && this.DataPicker != null && this.DataPicker.CollectSetting != null && !this.DataPicker.CollectSetting.NoSetTestTime)
            {
                // The time is rounded to whole seconds, so 59.6 becomes 60 and 59.4 becomes 59,
                // and then checked against Minimum..Maximum.
                int fromBusyValue = (int)Math.Round(timeValue, 0);
                bool inRange = false;
                // inRange is set inside the delegate. Invoke runs the delegate synchronously, so
                // inRange already holds its value when it is read after the call.
                System.Windows.Forms.MethodInvoker setProgress = () =>
                {
                    inRange = fromBusyValue >= this.progressBarEx1.Minimum && fromBusyValue <= this.progressBarEx1.Maximum;
                    if (inRange)
                    {
                        this.progressBarEx1.Value = fromBusyValue;
                    }
                };
                if (this.InvokeRequired)
                {
                    this.Invoke(setProgress);
                }
                else
                {
                    setProgress();
                }
                if (inRange)
                {

                    // Elapsed seconds split into h:m:s, e.g. 3725 s gives 1 h, 2 min, 5 s, shown
                    // as "00:01:02:05". The leading 00 is a fixed day field, so values of 24 h or
                    // more show up in the hour field.
                    var allseconds = (int)(timeValue);
                    var allhours = allseconds / 3600;
                    var final_minutes = (allseconds - allhours * 3600) / 60;
                    var final_seconds = allseconds - allhours * 3600 - final_minutes * 60;

                    // The first line shows the configured duration as days:hours:minutes with a
                    // fixed ":00" for seconds.
                    string tipDuration = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], this.DataPicker.CollectSetting.TotalDays, this.DataPicker.CollectSetting.TotalHours, this.DataPicker.CollectSetting.TotalMinutes));
                    // D2 pads a value to at least two digits, so 5 minutes prints as "05". An hour
                    // count of 100 or more prints every digit.
                    tipDuration += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}",
                        LangService.Resources["ElapsedTime"],
                        allhours,
                        final_minutes,
                        final_seconds);
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                        {
                            // The tooltip text is built on the calling thread and only the
                            // SetToolTip call is sent to the UI thread.
                            this.toolTip1.SetToolTip(this.progressBarEx1, tipDuration);
                        }));
                    }
                    else
                    {
                        this.toolTip1.SetToolTip(this.progressBarEx1, tipDuration);
                    }
                }
            }
            // Pumps the message loop so the panel repaints between samples. Any queued UI event,
            // including button clicks, can run here re-entrantly.
            Application.DoEvents();
        }


        /// <summary>
        /// 设置没有数值的时候的显示
        /// </summary>
        public void SetNoValueShow()
        {
            // Every single item is switched to its error display on the UI thread. Mix items are
            // left as they are.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    IEnumerable<UTCSingleItem> fixedControls = GetUTCSingleControls();
                    foreach (var element in fixedControls)
                    {
                        element.WrongShow();
                    }
                }));
            }
            else
            {
                IEnumerable<UTCSingleItem> fixedControls = GetUTCSingleControls();
                foreach (var element in fixedControls)
                {
                    element.WrongShow();
                }
            }
        }

        /// <summary>
        /// 改变在下线和离线状态下的显示
        /// </summary>
        /// <param name="IsOnline"></param>
        public void SetOnOfflineShow(bool IsOnline)
        {
            // Going online only re-enables the control and does not restore the logging look.
            // Going offline sets the button look first and then disables the control, so the ball
            // image stays on the disabled panel.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    if (IsOnline)
                    {
                        if (!this.Enabled)
                        {
                            this.Enabled = true;
                        }
                    }
                    else
                    {
                        // IsCheckStopLogOffline decides whether an offline meter keeps showing a
                        // running log. When it is set, or no log is running, the stopped look is
                        // shown instead.
                        if (LogFlag && !IsCheckStopLogOffline)
                        {
                            OnLogFlagChanging(true);
                        }
                        else
                        {
                            OnLogFlagChanging(false);
                        }
                        if (this.Enabled)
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
                    if (!this.Enabled)
                    {
                        this.Enabled = true;
                    }
                }
                else
                {
                    if (LogFlag && !IsCheckStopLogOffline)
                    {
                        OnLogFlagChanging(true);
                    }
                    else
                    {
                        OnLogFlagChanging(false);
                    }
                    if (this.Enabled)
                    {
                        this.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// 场景：记录过程中，如果在选择记录通道时配置项发生状态或者数量上的变更，则需要重新收集
        /// </summary>
        public void UpdateChannelItemListUIXX(double timeValue, List<UTCChannelItme> newChannelList, string thisUnitT, AllElectricityData allData)
        {
            // CH1–CH4 entries whose ChannelItem is the enum default are dropped. This mutates the
            // caller's list.
            var cIs = newChannelList.Where(t => t.ChannelItem == default(ElectricityItemType) && (t.ChannelType == T01ChannelType.CH1 || t.ChannelType == T01ChannelType.CH2 || t.ChannelType == T01ChannelType.CH3|| t.ChannelType == T01ChannelType.CH4)).ToList();

            foreach (var item in cIs)
            {
                newChannelList.Remove(item);
            }
            // This follows the same order as UpdateChannelItemListUI, but it keeps the stored
            // display flags, does not switch to the stopped look on a unit change, and does not
            // pump messages.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    AddOrDeleteControlBuChannelInfos(newChannelList);
                }));
            }
            else
            {
                AddOrDeleteControlBuChannelInfos(newChannelList);
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    SetChildControlSelectedIfNotSelectedOne();
                }));
            }
            else
            {
                SetChildControlSelectedIfNotSelectedOne();
            }
            //如果单位变了重新收集，已经制定好了收集步骤，和配置项变化类似
            if (!thisUnitT.Equals(CurrentTUnit)) //非第一次开始记录，并且单位发生变化，把控件除去后，重新加上
            {
                CurrentTUnit = thisUnitT;
                CollectCount = 0;
                if (this.InvokeRequired)
                {
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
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
                this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    UpdateSmallAndGainthartValue(allData, thisUnitT);
                }));
            }
            else
            {
                UpdateSmallAndGainthartValue(allData, thisUnitT);
            }

            CollectCount++;

            // Unlike UpdateChannelItemListUI, this branch sets the progress bar and tooltip
            // directly, so it must already run on the UI thread.
            if (LogFlag && this.DataPicker != null && this.DataPicker.CollectSetting != null && !this.DataPicker.CollectSetting.NoSetTestTime)
            {
                int fromBusyValue = (int)Math.Round(timeValue, 0);
                // A rounded time outside the current range leaves both the bar and the tooltip
                // unchanged.
                if (fromBusyValue >= this.progressBarEx1.Minimum && fromBusyValue <= this.progressBarEx1.Maximum)
                {
                    this.progressBarEx1.Value = fromBusyValue;
                    var allseconds = (int)(timeValue);
                    var allhours = allseconds / 3600;
                    var final_minutes = (allseconds - allhours * 3600) / 60;
                    var final_seconds = allseconds - allhours * 3600 - final_minutes * 60;

                    string tipDuration = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], this.DataPicker.CollectSetting.TotalDays, this.DataPicker.CollectSetting.TotalHours, this.DataPicker.CollectSetting.TotalMinutes));
                    tipDuration += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}",
                        LangService.Resources["ElapsedTime"],
                        allhours,
                        final_minutes,
                        final_seconds);
                    this.toolTip1.SetToolTip(this.progressBarEx1, tipDuration);
                }
            }
        }

        /// <summary>
        /// One tuple per item ticked for recording: channel item, ID, unit and large-chart line
        /// colour as R, G, B. The order follows PanelToPutAllModule.Controls, and UpdateID is
        /// refreshed first so the ID is current.
        /// </summary>
        public List<Tuple<UTCChannelItme, string, string, int, int, int>> GetChannelItemWithIDIDic()
        {
            // The tuple holds the channel item, the ID, the unit, then red, green and blue of the
            // large-chart line colour.
            List<Tuple<UTCChannelItme, string, string, int, int, int>> list = new List<Tuple<UTCChannelItme, string, string, int, int, int>>();

            foreach (Control item in this.PanelToPutAllModule.Controls)
            {
                // Items not ticked for recording are left out, so the list can be empty. Mix items
                // never appear.
                if (item is UTCSingleItem && (item as UTCSingleItem).IsSelectedToRecord)
                {

                    (item as UTCSingleItem).UpdateID();

                    // The colour is split into integer channels. For example, a line colour of
                    // (30, 144, 255) gives 30, 144 and 255, and alpha is dropped.
                    Tuple<UTCChannelItme, string, string, int, int,int> newValue = new Tuple<UTCChannelItme, string, string, int, int,int>(
                        (item as UTCSingleItem).ChartParaInistance.ChannelItem, 
                        (item as UTCSingleItem).ID,
                        (item as UTCSingleItem).Unit,
                        (int)(item as UTCSingleItem).ChartParaInistance.GaintChartLineColor.R,
                        (int)(item as UTCSingleItem).ChartParaInistance.GaintChartLineColor.G,
                        (int)(item as UTCSingleItem).ChartParaInistance.GaintChartLineColor.B);

                    list.Add(newValue);
                }
            }

            return list;
        }

        /// <summary>
        /// Sends the gauge's live value, pressure, text and target unit to the large display, and
        /// only while this meter is selected.
        /// </summary>
        private void ShowLargeFontPressureValue(Gauge pGauge)
        {
            if (this.Selected)
            {
                OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }
        }

        /// <summary>
        /// Returns false when the helper fails, throws, or leaves no usable channel after CH1–CH4
        /// entries with a default ChannelItem are removed. Exceptions are only logged at debug
        /// level.
        /// </summary>
        public bool IsCanGetValidChannelInfo(out List<UTCChannelItme> newChannelList, out string tUnit)
        {
            // Both out values are set before the try, so they have values even if the helper
            // throws before assigning them.
            tUnit = string.Empty;
            newChannelList = new List<UTCChannelItme>();
            try
            {
                // A false result from the helper returns at once, and the returned list is
                // whatever the helper left in it, without filtering.
                if (!Helper.GetAllOnlineChnnels(out newChannelList, out tUnit))
                {
                    return false;
                }
                List<UTCChannelItme> curIs = newChannelList.Where(t => t.ChannelItem == default(ElectricityItemType)
                && (t.ChannelType == T01ChannelType.CH1 || t.ChannelType == T01ChannelType.CH2 || t.ChannelType == T01ChannelType.CH3
                || t.ChannelType == T01ChannelType.CH4)).ToList();
                foreach (var item in curIs)
                {
                    newChannelList.Remove(item);
                }
                // For example, a device that reports only CH1 with a default ChannelItem ends with
                // an empty list and false.
                if (newChannelList.Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Exceptions from the device read are logged and reported as false. result is then the
        /// fresh empty instance, unless the helper assigned it before throwing.
        /// </summary>
        public bool IsCanGetAllChnnelsData(out AllElectricityData result)
        {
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


        /// <summary>
        /// result starts as "°C", but the helper's out parameter overwrites it whenever GetTUnit
        /// returns normally.
        /// </summary>
        public bool IsCanGetUnit(out string result)
        {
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
        /// 场景：测试是否需要重新收集
        /// </summary>
        public bool IsNeedChangeControlToRecollect(List<UTCChannelItme> newList)
        {
            // An empty panel counts as no change. AddOrDeleteControlBuChannelInfos handles that
            // case itself by building every item.
            if (PanelToPutAllModule.Controls.Count == 0)
            {
                return false;
            }
            //可有的数据通道和目前已经有的通道对比
            List<UTCSingleItem> listNotBc = new List<UTCSingleItem>();
            foreach (var item in GetUTCSingleControls())
            {
                var k = item;
                // Relies on UTCChannelItme equality, so Contains and Equals decide whether a
                // channel is unchanged.
                if (!newList.Contains(k.ChartParaInistance.ChannelItem))
                {
                    listNotBc.Add(k);
                }
            }
            // Removed channels: existing items for INT and CH1 with a new list of INT and CH2
            // leave the CH1 item here, so the answer is true.
            if (listNotBc.Count > 0)
            {
                return true;
            }
            // Added channels: every new entry must match an existing item. In the example above
            // CH2 has no item, which would also give true.
            foreach (var item in newList)
            {
                bool isFind = false;
                foreach (var k in GetUTCSingleControls())
                {
                    if (k.ChartParaInistance.ChannelItem.Equals(item))
                    {
                        isFind = true;
                        break;
                    }
                }
                if (!isFind)
                {
                    return true;
                }
            }
            List<UTCChannelItme> fixedChannelItems = new List<UTCChannelItme>();
            // A mix control is needed (two or more fixed channels) but none exists yet, which also
            // counts as a change.
            if (IsFiexdControlsShow(newList, out fixedChannelItems))
            {
                if (this.GetUTCMixControls().Count <= 0)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 根据数据更新大小图的值
        /// </summary>
        /// <param name="allData"></param>
        void UpdateSmallAndGainthartValue(Selbera.Comm.Devices.ATCU.Data.AllElectricityData allData, string unit)
        {
            //将所有CommonControls里的通道的数据进行更新
            foreach (var item in GetUTCSingleControls())
            {
                var singleItem = item;
                // Items whose channel is of type Mix get no single-value, large-chart or mix
                // update in this loop.
                if (singleItem.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.Mix)
                {
                    continue;
                }
                //更新当前控件的内容
                UpdateCommonControlsValue(singleItem, allData, CollectCount, unit);
                // The item's own display is updated before its large chart, and both receive the
                // same CollectCount for this sample.
                UpdateAllGaintChartValue(singleItem, allData, unit);
                AdjustChartShowRectangular(singleItem.GaintChart);
                //FixedControls的ChannelPara获取数据值，并更新、
                foreach (var item1 in GetUTCMixControls())
                {
                    var fixedSingleItem = item1;
                    var isOK = true;
                    // The IsOK result is not used; an invalid value simply leaves the mix control
                    // without a new point for that channel.
                    UpdateFixedControlsValue(fixedSingleItem, singleItem.ChartParaInistance.ChannelItem, allData, CollectCount, unit, out isOK);
                }
            }
            //从最终的CommonControls值更新MixChart
            foreach (var item in GetUTCMixControls())
            {
                var fixedSingleItem = item;
                // The display flags decide whether the mix item's small chart is adjusted and
                // whether its large chart gets the unit as its title.
                if (ShowChart)
                {
                    fixedSingleItem.AdjustChartDisplay();
                }
                if (ShowGaintChart)
                {
                    AdjustChartShowRectangular(fixedSingleItem.GaintChart, unit);
                }
            }
        }

        /// <summary>
        /// Fixed channels are INT, EXT and the PV items of CH1–CH4. The mix control is shown only
        /// when there are at least two of them, e.g. INT plus CH1 TemperaturePV gives 2 and so
        /// true, while INT alone gives false.
        /// </summary>
        private bool IsFiexdControlsShow(List<UTCChannelItme> list, out List<UTCChannelItme> fixedChannelItems)
        {
            fixedChannelItems = new List<UTCChannelItme>();
            // Each list entry is counted on its own, so two entries of the same channel type both
            // count.
            foreach (var item in list)
            {
                switch (item.ChannelType)
                {
                    case T01ChannelType.INT:
                        fixedChannelItems.Add(item);
                        break;
                    case T01ChannelType.EXT:
                        fixedChannelItems.Add(item);
                        break;
                    case T01ChannelType.CH1:
                        if (item.ChannelItem == ElectricityItemType.TemperaturePV || item.ChannelItem == ElectricityItemType.PressurePV)
                            fixedChannelItems.Add(item);
                        break;
                    case T01ChannelType.CH2:
                        if (item.ChannelItem == ElectricityItemType.TemperaturePV || item.ChannelItem == ElectricityItemType.PressurePV)
                            fixedChannelItems.Add(item);
                        break;
                    case T01ChannelType.CH3:
                        if (item.ChannelItem == ElectricityItemType.TemperaturePV || item.ChannelItem == ElectricityItemType.PressurePV)
                            fixedChannelItems.Add(item);
                        break;
                    case T01ChannelType.CH4:
                        if (item.ChannelItem == ElectricityItemType.TemperaturePV || item.ChannelItem == ElectricityItemType.PressurePV)
                            fixedChannelItems.Add(item);
                        break;
                }

            }
            // More than one is needed. For example, EXT plus CH2 PressurePV gives 2 and true,
            // while a CH1 item that is not PV adds nothing.
            return fixedChannelItems.Count > 1;
        }

        /// <summary>
        /// Returns the first UTCMultiItem found in the panel, or null with false.
        /// </summary>
        private bool IsFixedControlExist(out UTCMultiItem control)
        {
            control = null;
            bool temp = false;
            // Stops at the first mix item in Controls order and ignores any later ones.
            foreach (var item in PanelToPutAllModule.Controls)
            {
                if (item is UTCMultiItem)
                {
                    temp = true;
                    control = item as UTCMultiItem;
                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// Only one child is highlighted at a time. Selecting a single item clears the highlight on
        /// all mix items, and selecting a mix item clears the highlight on all singles. ExposedHost
        /// is switched to the chart host of the selected child.
        /// </summary>
        public void SetChildControlSelected(UcMeterBase control)
        {
            // For the meter itself, no child changes its highlight; the change is only reported
            // through SelectedItemChangedFun.
            if (control is UTCMeter)
            {
                SelectedItemChangedFun();
            }
            else if (control is UTCSingleItem)
            {
                // Every single item is visited. The one carrying the clicked item's channel is
                // highlighted and every other single item is cleared.
                var singleControls = GetUTCSingleControls();
                if (singleControls != null && singleControls.Count > 0)
                {
                    foreach (var item in singleControls)
                    {
                        if (item.ChartParaInistance.ChannelItem == ((UTCSingleItem)control).ChartParaInistance.ChannelItem)
                        {
                            // The check is made on the clicked control, not on item, so clicking
                            // an already selected item changes nothing.
                            if (!(control as UTCSingleItem).IsSelected)
                            {
                                item.SelectedFormEffect();
                                this.ExposedHost = item.GaintCahrtHost;
                                this.SelectedItemChangedFun();

                                // The clicked item's current value is rounded to its channel's
                                // Decimal places and sent to the big display with that item's
                                // unit.
                                string showValue = UTCSingleItem.Round((control as UTCSingleItem).Value, (control as UTCSingleItem).ChartParaInistance.ChannelItem.Decimal);
                                OnShowMultiValue(showValue, (control as UTCSingleItem).Unit, this);
                            }
                        }
                        else
                        {
                            item.NoSelectedFormEffect();
                        }
                    }
                }
                // All() is used only to run the action on every element. The lambda returns true
                // so that no element stops the enumeration.
                this.GetUTCMixControls().All(t => { t.NoSelectedFormEffect(); return true; });
            }
            else if (control is UTCMultiItem)
            {
                // An already selected mix item is left as it is, and nothing else changes.
                if (!(control as UTCMultiItem).IsSelected)
                {
                    this.GetUTCSingleControls().All(t => { t.NoSelectedFormEffect(); return true; });
                    (control as UTCMultiItem).SelectedFormEffect();
                    this.ExposedHost = (control as UTCMultiItem).GaintCahrtHost;
                    this.SelectedItemChangedFun();
                }
            }
            // Refresh runs on every path, so the header repaints after any selection change.
            PanelDeviceLeft.Refresh();
        }
        /// <summary>
        /// Ensures there is a selection. When no child is selected, the first item from
        /// GetUTCSingleControls gets it. Mix items are never chosen here.
        /// </summary>
        public void SetChildControlSelectedIfNotSelectedOne()
        {
            // A selected single item and a selected mix item both count as an existing selection,
            // although only a single item can become the default one.
            bool isExist = false;
            foreach (var item in this.PanelToPutAllModule.Controls)
            {
                if (item is UTCSingleItem)
                {
                    if ((item as UTCSingleItem).IsSelected)
                    {
                        isExist = true;
                        break;
                    }
                }
                else if (item is UTCMultiItem)
                {
                    if ((item as UTCMultiItem).IsSelected)
                    {
                        isExist = true;
                        break;
                    }
                }
            }
            if (!isExist)
            {
                // singleControls[0] is the first entry after the reversal in GetUTCSingleControls,
                // that is, the control with the highest index in the panel's Controls.
                var singleControls = GetUTCSingleControls();
                if (singleControls.Count > 0)
                {
                    singleControls[0].SelectedFormEffect();
                    this.ExposedHost = singleControls[0].GaintCahrtHost;
                    this.SelectedItemChangedFun();
                }
            }
        }

        /// <summary>
        /// Starts the picker only. Within this file LogFlag is assigned only by Log.
        /// </summary>
        public override void Start()
        {
            DataPickerInstance.Start();
        }
        /// <summary>
        /// Clears counters and charts on the UI thread. Errors are logged, not thrown, and Waitting
        /// is always released afterwards.
        /// </summary>
        public override void ReCollect()
        {
            // Runs itself again on the UI thread. Invoke waits, so the clear has finished by the
            // time the call returns.
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(ReCollect));
            }
            else
            {
                try
                {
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
        /// 产生随机色(颜色从白到黑)  
        /// </summary>  
        /// <param name="iSeed">iSeed取1~6</param>  
        /// <returns></returns>  
        private System.Windows.Media.Color GetRandomColor(int iSeed = 10)
        {
            // A fixed seed repeats the same sequence on every run, so a given seed always gives
            // the same colour. Next(255) returns 0 to 254.
            Random ran = new Random(iSeed);
            int red = ran.Next(255);
            int green = ran.Next(255);
            int blue = ran.Next(255);
            int count = 0;
            // Colours whose channels add up to more than 450 are drawn again, at most five more
            // times. For example, (200, 200, 100) adds up to 500 and is redrawn. After five tries
            // the last draw is kept even if it still exceeds 450.
            while (red + green + blue > 450
                && count < 5)
            {
                red = ran.Next(255);
                green = ran.Next(255);
                blue = ran.Next(255);
                count++;
            }
            // Each channel is below 255, so the byte casts keep the values unchanged.
            return System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue);
        }

        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {

            Graphics g = e.Graphics;
            // The rectangle covers the whole header panel from its own top-left corner.
            Rectangle rect = new Rectangle(0, 0, PanelDeviceLeft.Width, PanelDeviceLeft.Height);

            if (Selected)
            {
                // A selected meter gets a vertical gradient at 90 degrees, from the pressed colour
                // at the top to the selected colour at the bottom.
                using (var lgb = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Base.MyColors.PanelOverflowBackgroundPressed, Base.MyColors.PanelOverflowBackgroundSelectedSouth, 90f))
                {
                    g.FillRectangle(lgb, rect);
                }
            }
            else
            {
                // Alpha 0, so an unselected header is painted fully transparent.
                using (Brush lgb = new SolidBrush(Color.FromArgb(0, Color.Green)))
                {
                    g.FillRectangle(lgb, rect);
                }
            }
            int snVerticalAdjust = 0;
            int stateVerticalAdjust = 0;
            int rowMarigin = 0;
            int columnMargin = 0;
            // Each adjustment is read from a resource string and falls back to 0 when that string
            // is not an integer.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out snVerticalAdjust))
                snVerticalAdjust = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out rowMarigin))
                rowMarigin = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out columnMargin))
                columnMargin = 0;
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out stateVerticalAdjust))
                stateVerticalAdjust = 0;
            var stateStr = MeterInfo.Status.ToString();
            // Button availability is refreshed on every repaint of the header, so status changes
            // take effect once PanelDeviceLeft is refreshed.
            if (MeterInfo.Status == BizLogic.MeterStatus.Online)
            {
                // While the gauge is online the log, settings, clear and upload buttons are
                // enabled. Export is never switched here.
                btnLog.Enabled = true;
                btnSet.Enabled = true;
                btnClear.Enabled = true;
                btnUpload.Enabled = true; ;
                stateStr = LangService.Resources["OnlineStatus"];
            }
            else
            {
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUpload.Enabled = false;
                stateStr = LangService.Resources["Offlinestatus"];
            }
        }


        /// <summary>
        /// 获取当前单个通道控件
        /// </summary>
        /// <returns></returns>
        private List<UTCSingleItem> GetUTCSingleControls()
        {
            List<UTCSingleItem> controlsTemp = new List<UTCSingleItem>();
            // Children are collected in the panel's index order, and any child that is not a
            // UTCSingleItem is skipped.
            foreach (System.Windows.Forms.Control item in this.PanelToPutAllModule.Controls)
            {
                //控件顺序：INT，EXT，CH1，CH2，CH3，CH4
                if (item is UTCSingleItem)
                    controlsTemp.Add(item as UTCSingleItem);
            }
            // Reversing turns index order into top-to-bottom order, because among Dock Top
            // children a higher index docks nearer the top.
            controlsTemp.Reverse();
            return controlsTemp;
        }

        /// <summary>
        /// 获取混合通道控件
        /// </summary>
        /// <returns></returns>
        public List<UTCMultiItem> GetUTCMixControls()
        {
            // Mix items are returned in index order without reversal. Both creation paths add one
            // only when none exists yet.
            List<UTCMultiItem> controlsTemp = new List<UTCMultiItem>();
            foreach (System.Windows.Forms.Control item in this.PanelToPutAllModule.Controls)
            {
                if (item is UTCMultiItem)
                    controlsTemp.Add(item as UTCMultiItem);
            }
            return controlsTemp;
        }

        /// <summary>
        /// 通过FORM外部来设置曲线显示
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="unit"></param>
        private void AdjustChartShowRectangular(ChartView chart, string unit)
        {

            // The title is written only when it differs, so an unchanged unit causes no
            // reassignment on each sample.
            if (chart.LeftTitleText != unit)
            {
                chart.LeftTitleText = unit;
            }
        }

        /// <summary>
        /// Intentionally does nothing; the overload with a unit sets the axis title.
        /// </summary>
        private void AdjustChartShowRectangular(ChartView chart)
        {

        }
        /// <summary>
        /// 将大小图的数据进行更新
        /// </summary>
        /// <param name="control"></param>
        private void UpdateAllGaintChartValue(UTCSingleItem control, Selbera.Comm.Devices.ATCU.Data.AllElectricityData data, string unit)
        {
            // INT reads ADTemperature and EXT reads EXT.PV. For CH1–CH4, the PV items use the
            // sampled unit, InternalHeaterOutput reads PV with an empty unit, and every other item
            // reads SV with that channel's SVUnit. Invalid values add no point.
            UTCChannelItme item = control.ChartParaInistance.ChannelItem;
            switch (item.ChannelType)
            {
                case T01ChannelType.INT:
                    if (IsValidDouble(data.ADTemperature))
                    {
                        UpdateGaintChartValue(control, SourceGaintINT, data.ADTemperature, unit, ShowText, ShowGaintChart);

                    }

                    break;
                case T01ChannelType.CH1:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            // The PV value is read twice, once to check it and once to plot it,
                            // with the same mapping of null to NaN.
                            UpdateGaintChartValue(control, SourceGaintCH1, data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value, unit, ShowText, ShowGaintChart);
                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            // InternalHeaterOutput plots with an empty unit, which also sets the
                            // large chart's left title to empty.
                            UpdateGaintChartValue(control, SourceGaintCH1, data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value, "", ShowText, ShowGaintChart);
                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value))
                        {
                            // SV items use the channel's own SVUnit.Display instead of the unit
                            // passed in, so a sampled temperature unit has no effect here.
                            UpdateGaintChartValue(control, SourceGaintCH1, data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value, data.CH1.SVUnit.Display, ShowText, ShowGaintChart);
                        }
                    }
                    break;
                case T01ChannelType.CH2:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH2, data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value, unit, ShowText, ShowGaintChart);

                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH2, data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value, "", ShowText, ShowGaintChart);

                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH2, data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value, data.CH2.SVUnit.Display, ShowText, ShowGaintChart);

                        }
                    }
                    break;
                case T01ChannelType.CH3:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH3, data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value, unit, ShowText, ShowGaintChart);

                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH3, data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value, "", ShowText, ShowGaintChart);

                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH3.SV == null ? double.NaN : (double)data.CH3.SV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH3, data.CH3.SV == null ? double.NaN : (double)data.CH3.SV.Value, data.CH3.SVUnit.Display, ShowText, ShowGaintChart);

                        }
                    }
                    break;
                case T01ChannelType.CH4:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH4, data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value, unit, ShowText, ShowGaintChart);

                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH4, data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value, "", ShowText, ShowGaintChart);

                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH4.SV == null ? double.NaN : (double)data.CH4.SV.Value))
                        {
                            UpdateGaintChartValue(control, SourceGaintCH4, data.CH4.SV == null ? double.NaN : (double)data.CH4.SV.Value, data.CH4.SVUnit.Display, ShowText, ShowGaintChart);

                        }
                    }
                    break;
                case T01ChannelType.EXT:
                    if (IsValidDouble(
                        data.EXT.PV == null ? double.NaN : (double)data.EXT.PV.Value))
                    {
                        // EXT reads EXT.PV and plots it with the sampled unit, like the PV items
                        // of the numbered channels.
                        UpdateGaintChartValue(control, SourceGaintEXT, data.EXT.PV == null ? double.NaN : (double)data.EXT.PV.Value, unit, ShowText, ShowGaintChart);
                    }
                    break;
            }
        }

        /// <summary>
        /// 判断数据值是否有效
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsValidDouble(double value)
        {
            // NaN, positive infinity and negative infinity are rejected. Any finite value,
            // including 0 or a very large number, passes.
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 将接收到的数据更新到大图中
        /// </summary>
        /// <param name="source">需要展示的数据源</param>
        /// <param name="value">需要展示的数据</param>
        private void UpdateGaintChartValue(UTCSingleItem control, ObservableDataSource<TimeAxisLineChartPoint> source, double value, string unit = "°C", bool showText = true, bool showGaintChart = true)
        {
            //如果当前请求要求大图单位和大图目前的标识单位不同时，修改大图当前的单位为新的单位
            if (control.GaintChart.LeftTitleText != unit)
            {
                // The title is switched before the point is added, so a unit change appears on the
                // axis together with the first point in that unit.
                control.GaintChart.LeftTitleText = unit;

            }
            var tempChart = control.GaintChart;
            // The first point in an empty source fixes OriTime, so TimeLong is the time since that
            // first point, e.g. a sample 90 s later has TimeLong 00:01:30.
            DateTime dt = DateTime.Now;
            // The empty check runs before the add below, so it sees the state before this point.
            if (source.Collection.Count == 0)
            {
                tempChart.OriTime = dt;
            }
            TimeAxisLineChartPoint newPoint = new TimeAxisLineChartPoint();
            newPoint.TimeAt = dt;
            newPoint.TimeLong = dt - tempChart.OriTime;
            newPoint.YValue = value;

            // The point is added only when the large chart is shown. The statistics below use the
            // collection count, so with the chart hidden they are not updated.
            if (showGaintChart)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        source.Collection.Add(newPoint);
                    }));
                }
                else
                {
                    source.Collection.Add(newPoint);
                }
            }
            //更新Max，Min，AVG

            if (source != null && source.Collection.Count == 1)
            {
                // The first point starts all four statistics at its value. For example, values 10,
                // 20 and 30 give Max 10, 20, 30; Min 10; Sum 10, 30, 60; and Avg 10, 15, 20 after
                // each step.
                control.AvgValue = control.SumValue = value;
                control.MinValue = control.MaxValue = value;
            }
            else if (source != null && source.Collection.Count > 1)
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
                // The average is rounded to the channel's Decimal places, but SumValue keeps the
                // unrounded total, so rounding error does not build up from one point to the next.
                control.AvgValue = Math.Round((double)(control.SumValue) / source.Collection.Count, control.ChartParaInistance.ChannelItem.Decimal);
            }


            // The big value display is fed only when this item and this meter are both selected.
            if (control.IsSelected
                         && Selected
                         & showText)
            {
                // The big display uses the same decimal rounding as the item, through
                // UTCSingleItem.Round, with the unit given for this point.
                string showText1 = UTCSingleItem.Round(value, control.ChartParaInistance.ChannelItem.Decimal);
                OnShowMultiValue(showText1, unit, this);
            }
        }

        public UTCSingleItem GetSelectedCommonControl()
        {
            // Returns the first selected single item in top-to-bottom order. It returns null when
            // nothing is selected or when the selection is a mix item.
            UTCSingleItem item = null;
            List<UTCSingleItem> c = GetUTCSingleControls();
            foreach (var k in c)
            {
                if (k.IsSelected)
                {
                    item = k;
                    break;
                }
            }
            return item;
        }


        /// <summary>
        /// 每当重新收集时标记为false,仅在新增或移除通道控件时设置为true
        /// </summary>
        private bool _IsRecollected = false;
        /// <summary>
        /// Setting true while logging switches the panel to its stopped look through
        /// OnLogFlagChanging(false). Setting false has no side effect.
        /// </summary>
        public bool IsRecollected
        {
            get { return _IsRecollected; }
            set
            {
                _IsRecollected = value;
                if (_IsRecollected)
                {
                    if (this.LogFlag)
                    {
                        OnLogFlagChanging(false);
                    }
                }
            }
        }

        /// <summary>
        /// 当通道信息有改变的时候更新记录仪的通道控件（增加或减少控件）
        /// 当需要进行重新收集时需要做：OnLogFlagChanging(false)然后重新收集，IsRecollected
        /// </summary>
        /// <param name="newList"></param>
        private void AddOrDeleteControlBuChannelInfos(List<UTCChannelItme> newList)
        {
            // Reset first so that only changes made in this call count.
            IsRecollected = false;

            if (PanelToPutAllModule.Controls.Count == 0)  //通道控件数为0,直接加控件并重新收集
            {
                List<UTCChartPara> chartParaTemp = new List<UTCChartPara>();
                // Items are added in newList order. Each add selects the new item, so the last one
                // added stays selected unless a mix item is added and takes over.
                for (int i = 0; i < newList.Count; i++)
                {
                    UTCChartPara chartpara = null;
                    AddUTCSingleControlToThis(newList[i], out chartpara);
                    chartParaTemp.Add(chartpara);
                }
                List<UTCChannelItme> fixedChannelItems = null;
                if (IsFiexdControlsShow(newList, out fixedChannelItems))
                {
                    // The mix item gets only the chart parameters of the fixed channels, taken
                    // from the items just created.
                    chartParaTemp = chartParaTemp.Where(t => fixedChannelItems.Contains(t.ChannelItem)).ToList();
                    // The mix item is added after all single items, so it sits last in Controls
                    // and, docked at the top, above them.
                    UTCMultiItem FixedControlPara = new UTCMultiItem(this, chartParaTemp);
                    FixedControlPara.Dock = System.Windows.Forms.DockStyle.Top;
                    FixedControlPara.Height = SingleControlHeight;
                    AddEventToAllControlsClick(FixedControlPara, label6_Click);
                    PanelToPutAllModule.Controls.Add(FixedControlPara);
                    this.SetChildControlSelected(FixedControlPara);
                    // The panel height grows and shrinks by SingleControlHeight (170) per item so
                    // that all docked items stay visible.
                    PanelToPutAllModule.Height += SingleControlHeight;
                }
                else
                {
                    // With an empty panel this list is always empty, so nothing is removed here.
                    var fixedControls = GetUTCMixControls();
                    if (fixedControls != null && fixedControls.Count > 0)
                    {
                        for (int i = 0; i < fixedControls.Count; i++)
                        {
                            PanelToPutAllModule.Controls.Remove(fixedControls[i]);
                        }
                    }
                }
                CollectCount = 0;
                // An empty panel always counts as a rebuild, even when newList is empty and
                // nothing was added.
                IsRecollected = true;
            }
            else //通道控件数大于0
            {
                //可有的数据通道和目前已经有的通道对比，对比通道，如果有更变，对碰撞的变化做出更新
                List<UTCSingleItem> listNotBc = new List<UTCSingleItem>();//记录不合适的通道，在控件因该存在通道里可能剔除
                foreach (var item in GetUTCSingleControls())
                {
                    var k = item;
                    // Matching uses List.Contains on UTCChannelItme, the same test
                    // IsNeedChangeControlToRecollect uses.
                    if (!newList.Contains(k.ChartParaInistance.ChannelItem))
                    {
                        listNotBc.Add(k);
                    }
                }
                if (listNotBc.Count > 0)
                {
                    IsRecollected = true;//如果是重新收集，不在执行添加主通道操作（而且重新收集时单位可能变化，会影响添加操作）
                    //移除混合通道里的信息
                    var listMix = GetUTCMixControls();
                    // Only the first mix item is updated when channels are removed; more than one
                    // is never created here.
                    UTCMultiItem mixItem = null;
                    if (listMix.Count > 0)
                    {
                        mixItem = listMix[0];
                    }

                    foreach (var item in listNotBc)
                    {
                        // Each removal shrinks the panel by one item height. If the removed item
                        // held the selection, a remaining item is picked, because the removed one
                        // is no longer in Controls.
                        PanelToPutAllModule.Controls.Remove(item);
                        PanelToPutAllModule.Height -= SingleControlHeight;
                        this.SetChildControlSelectedIfNotSelectedOne();

                        if (mixItem != null)
                        {
                            // The removed channel's curves are also taken off the mix charts,
                            // matched by ChannelType.
                            mixItem.RemoveZoomChartSource(item.ChartParaInistance.ChannelItem.ChannelType);
                            mixItem.RemoveGaintChartLine(item.ChartParaInistance.ChannelItem.ChannelType);
                        }
                    }
                }

                // New channels are looked for after the removals, and each item added for one is
                // also selected as it is added.
                foreach (var item in newList)
                {
                    bool isFind = false;
                    foreach (var k in GetUTCSingleControls())
                    {
                        if (k.ChartParaInistance.ChannelItem.Equals(item))
                        {
                            isFind = true;
                            break;
                        }
                    }
                    if (!isFind)
                    {
                        IsRecollected = true;//如果是重新收集，不在执行添加主通道操作（而且重新收集时单位可能变化，会影响添加操作）
                        UTCChartPara chartPara = null;
                        AddUTCSingleControlToThis(item, out chartPara);
                    }
                }

                List<UTCChannelItme> fixedChannelItems = new List<UTCChannelItme>();
                // Unlike the empty-panel path, a mix item is built here only when none exists,
                // from the chart parameters of the current single items that are fixed channels.
                if (IsFiexdControlsShow(newList, out fixedChannelItems))
                {
                    if (this.GetUTCMixControls().Count <= 0)
                    {
                        List<UTCChartPara> chartParaList = this.GetUTCSingleControls().Select(t => t.ChartParaInistance).ToList();//当前已竭制的单个通道的Chartpara集合
                        chartParaList = chartParaList.Where(t => fixedChannelItems.Contains(t.ChannelItem)).ToList();
                        UTCMultiItem FixedControlPara = new UTCMultiItem(this, chartParaList);
                        FixedControlPara.Dock = System.Windows.Forms.DockStyle.Top;
                        FixedControlPara.Height = SingleControlHeight;
                        AddEventToAllControlsClick(FixedControlPara, label6_Click);
                        PanelToPutAllModule.Controls.Add(FixedControlPara);
                        this.SetChildControlSelected(FixedControlPara);
                        PanelToPutAllModule.Height += SingleControlHeight;
                        CollectCount = 0;
                        IsRecollected = true;
                    }
                }
                else
                {
                    // When fewer than two fixed channels remain, every mix item is taken out of
                    // the panel.
                    var fixedControls = GetUTCMixControls();
                    if (fixedControls != null && fixedControls.Count > 0)
                    {
                        for (int i = 0; i < fixedControls.Count; i++)
                        {
                            PanelToPutAllModule.Controls.Remove(fixedControls[i]);
                        }
                    }
                }
                // Any structural change invalidates the existing curves, so counting restarts from
                // zero.
                if (IsRecollected)
                {
                    CollectCount = 0;
                    GaintAndSmallChartsClear();
                }
            }

            //如果进行了控件位置改变，需要把主要的几个控件置上来
            if (IsRecollected)
            {
                // Each BringToFront moves a control to index 0. After the sequence mix, INT, EXT,
                // CH1 to CH4, the top-docked items run from top to bottom as mix, INT, EXT, CH1,
                // CH2, CH3, CH4. Find moves only the first item of each channel type.
                List<UTCMultiItem> actualCollV = GetUTCMixControls();
                if (actualCollV != null && actualCollV.Count > 0)
                {
                    actualCollV[0].BringToFront();
                }
                List<UTCSingleItem> actualCollU = GetUTCSingleControls();
                UTCSingleItem iNT = actualCollU.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == Selbera.Comm.Devices.ATCU.Data.T01ChannelType.INT);
                if (iNT != null)
                {
                    iNT.BringToFront();
                }
                UTCSingleItem eXT = actualCollU.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == Selbera.Comm.Devices.ATCU.Data.T01ChannelType.EXT);
                if (eXT != null)
                {
                    eXT.BringToFront();
                }
                UTCSingleItem cH1 = actualCollU.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == Selbera.Comm.Devices.ATCU.Data.T01ChannelType.CH1);
                if (cH1 != null)
                {
                    cH1.BringToFront();
                }
                UTCSingleItem cH2 = actualCollU.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == Selbera.Comm.Devices.ATCU.Data.T01ChannelType.CH2);
                if (cH2 != null)
                {
                    cH2.BringToFront();
                }
                UTCSingleItem cH3 = actualCollU.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == Selbera.Comm.Devices.ATCU.Data.T01ChannelType.CH3);
                if (cH3 != null)
                {
                    cH3.BringToFront();
                }
                UTCSingleItem cH4 = actualCollU.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == Selbera.Comm.Devices.ATCU.Data.T01ChannelType.CH4);
                if (cH4 != null)
                {
                    cH4.BringToFront();
                }
            }
        }

        /// <summary>
        /// 添加单个控件
        /// </summary>
        /// <returns></returns>
        private void AddUTCSingleControlToThis(UTCChannelItme item, out UTCChartPara para)
        {
            // The channel type must be INT, EXT or CH1 to CH4, because CreatControlByTemp returns
            // null for any other type.
            var control = CreatControlByTemp(item);
            para = control.ChartParaInistance;
            control.Dock = System.Windows.Forms.DockStyle.Top;
            control.Height = SingleControlHeight;
            AddEventToAllControlsClick(control, label6_Click);
            // The new item is added at the end of Controls, which with top docking places it above
            // the existing items until the reordering pass runs.
            PanelToPutAllModule.Controls.Add(control);
            this.SetChildControlSelected(control);
            PanelToPutAllModule.Height += SingleControlHeight;

        }

        /// <summary>
        /// 根据通道创建单个控件
        /// </summary>
        /// <returns></returns>
        private UTCSingleItem CreatControlByTemp(UTCChannelItme item)
        {
            UTCSingleItem referT = null;
            switch (item.ChannelType)
            {
                case T01ChannelType.INT:
                    // Each channel type has one small-chart series and one large-chart source per
                    // meter. The item is bound to the same instances that the meter fills and
                    // clears.
                    referT = new UTCSingleItem(this, sourceChartINT, SourceGaintINT, INILineWidth, INILineColor, item);
                    break;
                case T01ChannelType.EXT:
                    referT = new UTCSingleItem(this, sourceChartEXT, SourceGaintEXT, EXTLineWidth, EXTLineColor, item);
                    break;
                case T01ChannelType.CH1:
                    referT = new UTCSingleItem(this, sourceChartCH1, SourceGaintCH1, CH1LineWidth, CH1LineColor, item);
                    break;
                case T01ChannelType.CH2:
                    referT = new UTCSingleItem(this, sourceChartCH2, SourceGaintCH2, CH2LineWidth, CH2LineColor, item);
                    break;
                case T01ChannelType.CH3:
                    referT = new UTCSingleItem(this, sourceChartCH3, SourceGaintCH3, CH3LineWidth, CH3LineColor, item);
                    break;
                case T01ChannelType.CH4:
                    referT = new UTCSingleItem(this, sourceChartCH4, SourceGaintCH4, CH4LineWidth, CH4LineColor, item);
                    break;
            }
            return referT;
        }

        /// <summary>
        /// Clears each item's own data, the first mix item's zoom source and all six shared
        /// large-chart sources. The next point then resets OriTime and the statistics.
        /// </summary>
        private void GaintAndSmallChartsClear()
        {
            List<UTCSingleItem> singleControls = GetUTCSingleControls();
            // Each item's Recollect runs through All, whose lambda always returns true, so every
            // item is visited.
            singleControls.All(t => { t.Recollect(); return true; });
            var listMix = GetUTCMixControls();
            if (listMix.Count > 0)
            {
                // Only the first mix item's zoom source is cleared.
                listMix[0].CleanZommChartSource();
            }
            // All six shared sources are emptied, even for channels with no item, so the next
            // point added to any of them counts as the first.
            SourceGaintINT.Collection.Clear();
            SourceGaintEXT.Collection.Clear();
            SourceGaintCH1.Collection.Clear();
            SourceGaintCH2.Collection.Clear();
            SourceGaintCH3.Collection.Clear();
            SourceGaintCH4.Collection.Clear();
        }

        /// <summary>
        /// 更改通道控件的值
        /// </summary>
        /// <param name="control"></param>
        /// <param name="data"></param>
        private void UpdateCommonControlsValue(UTCSingleItem control, Selbera.Comm.Devices.ATCU.Data.AllElectricityData data, int count, string unit)
        {
            // Uses the same channel routing as UpdateAllGaintChartValue, but an invalid value is
            // still reported to the item, as NaN with text and chart turned off, followed by
            // WrongShow.
            UTCChannelItme item = control.ChartParaInistance.ChannelItem;
            switch (item.ChannelType)
            {
                case T01ChannelType.INT:
                    if (IsValidDouble(data.ADTemperature))
                    {
                        // count is CollectCount before this sample's increment, so the first
                        // sample after a reset passes 0.
                        control.UpdateValueAndUI(data.ADTemperature, count, unit, ShowText, ShowChart);
                    }
                    else
                    {
                        control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                        control.WrongShow();
                    }
                    break;
                case T01ChannelType.CH1:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value, count, unit, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value, count, "", ShowText, ShowChart);
                        }
                        else
                        {
                            // The failure path passes the sampled unit, even for
                            // InternalHeaterOutput and SV items, whose success path uses a
                            // different unit.
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value, count, data.CH1.SVUnit.Display, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    break;
                case T01ChannelType.CH2:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value, count, unit, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value, count, "", ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value, count, data.CH2.SVUnit.Display, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    break;
                case T01ChannelType.CH3:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value, count, unit, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value, count, "", ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH3.SV == null ? double.NaN : (double)data.CH3.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH3.SV == null ? double.NaN : (double)data.CH3.SV.Value, count, data.CH3.SVUnit.Display, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    break;
                case T01ChannelType.CH4:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value, count, unit, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value, count, "", ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH4.SV == null ? double.NaN : (double)data.CH4.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH4.SV == null ? double.NaN : (double)data.CH4.SV.Value, count, data.CH4.SVUnit.Display, ShowText, ShowChart);
                        }
                        else
                        {
                            control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                            control.WrongShow();//控件显示异常
                        }
                    }
                    break;
                case T01ChannelType.EXT:
                    if (IsValidDouble(
                        data.EXT.PV == null ? double.NaN : (double)data.EXT.PV.Value))
                    {
                        control.UpdateValueAndUI(data.EXT.PV == null ? double.NaN : (double)data.EXT.PV.Value, count, unit, ShowText, ShowChart);
                    }
                    else
                    {
                        control.UpdateValueAndUI(Double.NaN, count, unit, false, false);
                        control.WrongShow();//控件显示异常
                    }
                    break;
            }
        }


        /// <summary>
        /// Mirrors UpdateCommonControlsValue for the mix item. An invalid value only sets IsOK to
        /// false and sends nothing to the mix item.
        /// </summary>
        private void UpdateFixedControlsValue(UTCMultiItem control, UTCChannelItme ChannelItem, Selbera.Comm.Devices.ATCU.Data.AllElectricityData data, int count, string unit, out bool IsOK)
        {
            // IsOK starts true and only a failed validity check sets it to false.
            IsOK = true;
            UTCChannelItme item = ChannelItem;
            switch (item.ChannelType)
            {
                case T01ChannelType.INT:
                    if (IsValidDouble(data.ADTemperature))
                    {
                        // Unlike a single item, the mix item is given the channel item along with
                        // each value and count.
                        control.UpdateValueAndUI(data.ADTemperature, count, ChannelItem, ShowChart, unit);
                    }
                    else
                    {
                        IsOK = false;
                    }
                    break;
                case T01ChannelType.CH1:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value, count, ChannelItem, ShowChart, unit);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH1.PV == null ? double.NaN : (double)data.CH1.PV.Value))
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
                        if (IsValidDouble(
                            data.CH1.SV == null ? double.NaN : (double)data.CH1.SV.Value))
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
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value, count, ChannelItem, ShowChart, unit);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH2.PV == null ? double.NaN : (double)data.CH2.PV.Value))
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
                        if (IsValidDouble(
                            data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV.Value, count, ChannelItem, ShowChart, data.CH2.SVUnit.Display);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    break;
                case T01ChannelType.CH3:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value, count, ChannelItem, ShowChart, unit);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH3.PV == null ? double.NaN : (double)data.CH3.PV.Value, count, ChannelItem, ShowChart, "");
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH3.SV == null ? double.NaN : (double)data.CH3.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH3.SV == null ? double.NaN : (double)data.CH3.SV.Value, count, ChannelItem, ShowChart, data.CH3.SVUnit.Display);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    break;

                case T01ChannelType.CH4:
                    if (item.ChannelItem == ElectricityItemType.TemperaturePV
                        || item.ChannelItem == ElectricityItemType.PressurePV)
                    {
                        if (IsValidDouble(
                            data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value, count, ChannelItem, ShowChart, unit);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else if (item.ChannelItem == ElectricityItemType.InternalHeaterOutput)
                    {
                        if (IsValidDouble(
                            data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value))
                        {
                            control.UpdateValueAndUI(data.CH4.PV == null ? double.NaN : (double)data.CH4.PV.Value, count, ChannelItem, ShowChart, "");
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    else
                    {
                        if (IsValidDouble(
                            data.CH4.SV == null ? double.NaN : (double)data.CH4.SV.Value))
                        {
                            control.UpdateValueAndUI(data.CH4.SV == null ? double.NaN : (double)data.CH4.SV.Value, count, ChannelItem, ShowChart, data.CH4.SVUnit.Display);
                        }
                        else
                        {
                            IsOK = false;
                        }
                    }
                    break;
                case T01ChannelType.EXT:
                    if (IsValidDouble(
                        data.EXT.PV == null ? double.NaN : (double)data.EXT.PV.Value))
                    {
                        control.UpdateValueAndUI(data.EXT.PV == null ? double.NaN : (double)data.EXT.PV.Value, count, ChannelItem, ShowChart, unit);
                    }
                    else
                    {
                        IsOK = false;
                    }
                    break;
            }
        }

        #region 控件相关事件

        /// <summary>
        /// Runs before the Gauge constructor body, so these sources and series exist before any
        /// channel item is created. The line colours assigned here replace the field defaults
        /// further down.
        /// </summary>
        private void Initialize()
        {
            // DataPicker is set here to a SingleDataPickerBase, a different member from the
            // DataPickerInstance the Gauge constructor assigns.
            this.DataPicker = new SingleDataPickerBase();
            // The six large-chart sources are created once. GaintAndSmallChartsClear empties them
            // instead of replacing them, so items built later keep the same instances.
            SourceGaintINT = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintEXT = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintCH1 = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintCH2 = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintCH3 = new ObservableDataSource<TimeAxisLineChartPoint>();
            SourceGaintCH4 = new ObservableDataSource<TimeAxisLineChartPoint>();
            // Seeds 1 to 6 give each channel a fixed colour, the same on every run and for every
            // meter.
            INILineColor = GetRandomColor(1);
            EXTLineColor = GetRandomColor(2);
            CH1LineColor = GetRandomColor(3);
            CH2LineColor = GetRandomColor(4);
            CH3LineColor = GetRandomColor(5);
            CH4LineColor = GetRandomColor(6);
            // Each series takes its colour from the values just picked, so the series must be
            // created after the colours.
            sourceChartINT = InitilizeSeries("INT", INILineColor);
            sourceChartEXT = InitilizeSeries("EXT", EXTLineColor);
            sourceChartCH1 = InitilizeSeries("CH1", CH1LineColor);
            sourceChartCH2 = InitilizeSeries("CH2", CH2LineColor);
            sourceChartCH3 = InitilizeSeries("CH3", CH3LineColor);
            sourceChartCH4 = InitilizeSeries("CH4", CH4LineColor);
            // Wires every existing child so that a click anywhere on the meter selects it.
            AddEventToAllControlsClick(this, label6_Click);
        }
        /// <summary>
        /// Small-chart series, one per channel type, passed to each new UTCSingleItem built for
        /// that type.
        /// </summary>
        public Series sourceChartINT { get; set; }
        public Series sourceChartEXT { get; set; }
        public Series sourceChartCH1 { get; set; }
        public Series sourceChartCH2 { get; set; }
        public Series sourceChartCH3 { get; set; }
        public Series sourceChartCH4 { get; set; }

        /// <summary>
        /// 初始化曲线数据
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private Series InitilizeSeries(string name, System.Windows.Media.Color color)
        {
            // A line series with border width 1 and double X values. The WPF colour is turned into
            // an opaque GDI+ colour from its R, G and B.
            var series = new Series(name);
            series.ChartType = SeriesChartType.Line;
            series.BorderWidth = 1;
            series.Color = System.Drawing.Color.FromArgb(color.R, color.G, color.B);
            series.XValueType = ChartValueType.Double;
            return series;
        }

        /// <summary>
        /// 事件绑定
        /// </summary>
        /// <param name="control"></param>
        /// <param name="K"></param>
        public static void AddEventToAllControlsClick(Control control, EventHandler K)
        {
            // Recurses depth-first through every descendant but never attaches to the control
            // passed in. Calling it twice on the same tree attaches the handler twice.
            if (control.Controls != null && control.Controls.Count > 0)
            {
                foreach (System.Windows.Forms.Control item in control.Controls)
                {
                    item.Click += K;
                    AddEventToAllControlsClick(item, K);
                }
            }
        }

        #endregion

        /// <summary>
        /// 添加曲线
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="pointSource"></param>
        /// <param name="lineColor"></param>
        /// <param name="lineThickness"></param>
        /// <param name="description"></param>
        private void AddLineIfNotExist(ChartView chart,
            ObservableDataSource<TimeAxisLineChartPoint> pointSource, System.Windows.Media.Color lineColor, double lineThickness, string description)
        {
            // The source is emptied before a new line is attached, so a re-added line starts
            // without old points.
            if (!(chart.Lines.Exists(t => t.Name.Equals(description))))
            {
                pointSource.Collection.Clear();
                chart.AddLineGraph(pointSource, lineColor, lineThickness, description);
            }
        }
        private void DeleteLineIfExist(ChartView chart, string lineName)
        {
            // A line is removed by name only when one with that name exists.
            if (chart.Lines.Exists(t => t.Name.Equals(lineName)))
            {
                chart.Lines.Remove(lineName);
            }
        }

        private void DeleAllLine(ChartView chart)
        {
            // Removes every line from the chart at once and leaves their point sources untouched.
            chart.Lines.Clear();
        }
        /// <summary>
        /// Selects the meter first, then opens the collect settings on the requested tab.
        /// </summary>
        private void OpenSettingsForm(int defaultSelectedTabPage)
        {
            if (!Selected)
                this.SelectMe();

            // The dialog works on the meter's Gauge, and the result below decides whether to
            // recollect or only restyle.
            frmCollectSetting setting = new frmCollectSetting(MeterInfo);
            setting.SelectedTabPage = defaultSelectedTabPage;

            // A changed sampling interval during logging needs a fresh collection. Otherwise only
            // the chart style is reapplied.
            if (setting.ShowDialog() == DialogResult.OK)
            {
                if (setting.ModifiedIntervals == true && this.LogFlag)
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
        /// Update "ExAll" UI status
        /// </summary>
        public override void RefreshBasicInfo()
        {
            if (this.InvokeRequired)
            {
                // Repaints the header on the UI thread, which also refreshes which buttons are
                // enabled.
                Invoke(new RefreshBasicInfoDelegate(RefreshBasicInfo));
            }
            else
            {
                PanelDeviceLeft.Refresh();
            }
        }

        /// <summary>
        /// gauge offline
        /// </summary>
        /// <param name="serialNumber"></param>
        public void RemoveDevice(string serialNumber)
        {
            // Passes both the serial number and the gauge's port name to the removal handler.
            OnRemoveFun(serialNumber, MeterInfo.PortName);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns toolTip1, before the base class disposes
            // the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 属性

        public DateTime CurrentLogTime { get; set; }

        public UTCDataPicker DataPickerInstance { get; set; }

        /// <summary>
        /// A plain flag with no locking. Log and ReCollect set and clear it on the UI thread.
        /// </summary>
        public bool Waitting
        {
            get { return _Waitting; }
            set { _Waitting = value; }
        }

        /// <summary>
        /// Device access for channel lists, readings and the unit. The Gauge constructor sets it,
        /// and the IsCan* methods call through it.
        /// </summary>
        public UTCScanHelper Helper { get; set; }

        /// <summary>
        /// 用于给大图刷新用的资源
        /// </summary>
        public ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> SourceGaintINT { get; set; }
        public ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> SourceGaintEXT { get; set; }
        public ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> SourceGaintCH1 { get; set; }
        public ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> SourceGaintCH2 { get; set; }
        public ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> SourceGaintCH3 { get; set; }
        public ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> SourceGaintCH4 { get; set; }

        /// <summary>
        /// 大图数据收集过程中数据收集的个数，用于求平均数
        /// </summary>
        private int _CollectCount = 0;
        /// <summary>
        /// Reset to 0 on every clear and rebuild, raised by one per sample in the update methods,
        /// and passed to the items as the sample index.
        /// </summary>
        public int CollectCount
        {
            get { return _CollectCount; }
            set { _CollectCount = value; }
        }

        #endregion

        #region 公用的配色方案
        public Color ColorNotSelect = SystemColors.GradientInactiveCaption;

        public Color ColorSelected = SystemColors.GradientActiveCaption;

        /// <summary>
        /// 曲线设置
        /// </summary>
        #region 线条
        private int INILineWidth = 2;
        /// <summary>
        /// Every channel uses line width 2, passed to each UTCSingleItem when it is created.
        /// </summary>
        private int EXTLineWidth = 2;
        private int CH1LineWidth = 2;
        private int CH2LineWidth = 2;
        private int CH3LineWidth = 2;
        private int CH4LineWidth = 2;
        /// <summary>
        /// These defaults are replaced in Initialize by seeded random colours.
        /// </summary>
        private System.Windows.Media.Color INILineColor = System.Windows.Media.Colors.Red;
        private System.Windows.Media.Color EXTLineColor = System.Windows.Media.Colors.Pink;
        private System.Windows.Media.Color CH1LineColor = System.Windows.Media.Colors.Green;
        private System.Windows.Media.Color CH2LineColor = System.Windows.Media.Colors.Blue;
        private System.Windows.Media.Color CH3LineColor = System.Windows.Media.Colors.Yellow;
        private System.Windows.Media.Color CH4LineColor = System.Windows.Media.Colors.Black;
        #endregion

        #endregion
    }
}
