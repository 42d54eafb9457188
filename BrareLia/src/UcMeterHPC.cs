/*
 * Shows one multi-module gauge as a WinForms control: a device panel with model, serial, range and
 * status labels, one SingleModuleUserControl per working module stacked in PanelToPutAllModule,
 * and a row of buttons for logging, settings, clearing, units, export and upload. The constructor
 * builds the module controls from the gauge, and later UpdateUI calls feed readings in, marshal to
 * the UI thread, add or drop module controls, raise alarm colours and advance the log progress
 * bar. The logging state lives in btnLog.Tag, and the Waitting and isRefreshModule flags make
 * UpdateUI skip its work while they are set. CurrentType picks which module the main form follows;
 * changing it raises ChangedModule, but only while this meter is selected through SelectMe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.BizLogic;
using BrareLia.Forms;
using BrareLia.Model;
using System.Diagnostics;
using BrareLia.Base;
using BrareLia.Module;
using System.Xml.Linq;

namespace BrareLia.Module
{
    /// <summary>
    /// Device type hpc or tim63.
    /// </summary>
    public partial class UcMeterHPC : MultiUcMeterBase
    {
        /// <summary>
        /// For presure data show on the smallChart when log.
        /// </summary>
        public bool JustAlive = false;
        /// <summary>
        /// Is solid the look of the device.
        /// </summary>
        public static bool IsModuleExist = false;
        /// <summary>
        /// Be true when the source of pressure change.
        /// </summary>
        public static bool IsSourceChange = false;
        /// <summary>
        /// The buttons hight,the panel hold the main function buttons.
        /// </summary>
        public int PanelBtnsHigh = 30;
        /// <summary>
        /// The single module panel hight.
        /// </summary>
        public static int ModuelHigh = 140;
        /// <summary>
        /// The rolling calling back reload of the module source.
        /// </summary>
        public ObservableDataSource<System.Windows.Point> sourcePressure = null;
        /// <summary>
        /// Backing field for Waitting. Log sets it during its work and ReCollect clears it, and
        /// UpdateUI returns at once while it is true.
        /// </summary>
        bool _Waitting = false;
        /// <summary>
        /// is it for any type communication.
        /// </summary>
        public bool Waitting
        {
            // Returns the backing field as is.
            get { return _Waitting; }
            // Stores the value with no side effects; any later UpdateUI call reads it first.
            set { _Waitting = value; }
        }
        /// <summary>
        /// The font of show the pressure value on the top of main form before instrument starting.
        /// </summary>
        Font MaxPressureFont = new Font("Calibri", 18f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// The font of show the pressure value on the top of main form when selected.
        /// </summary>
        Font MiddlePressureFont = new Font("Calibri", 14f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// The font of show the pressure value on the top of main form when instrument fresh value.
        /// </summary>
        Font MinPressureFont = new Font("Calibri", 10.5f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// Bold variant of the 10.5 point font, kept next to the other pressure fonts.
        /// </summary>
        Font ScaledFont = new Font("Calibri", 10.5f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// The prompt mask of show the tranform.
        /// </summary>
        bool _Scaled = false;
        /// <summary>
        /// Reflects whether the device profile applies a reading factor or offset; ShowScaledMarker
        /// is what switches it.
        /// </summary>
        public bool Scaled
        {
            // Returns the flag as is.
            get { return _Scaled; }
            // Setting it directly does not redraw anything; ShowScaledMarker calls
            // RefreshBasicInfo itself after changing it.
            set { _Scaled = value; }
        }
        /// <summary>
        /// The x value of mouse down.
        /// </summary>
        int moveStartX = 0;
        /// <summary>
        /// The y value of mouse down.
        /// </summary>
        int moveStartY = 0;
        /// <summary>
        /// Flag.
        /// </summary>
        bool isDragging = false;
        /// <summary>
        /// Practically valuable.
        /// </summary>
        int radius = 40;
        /// <summary>
        /// Be true while the modules are being refreshed.
        /// </summary>
        private bool isRefreshModule = false;
        /// <summary>
        /// Changing module delegate event.
        /// </summary>
        public event ChangeModuleDelegate ChangedModule;
        /// <summary>
        /// Snapshot picker filled in the constructor by copying each setting from
        /// DataPickerInstance; its Marker is refreshed from CurrentType when the settings button is
        /// pressed.
        /// </summary>
        public SingleDataPickerBase dataPicker
        {
            get;
            set;
        }
        /// <summary>
        /// The HPC-specific picker that Start, Log and the settings code act on; it is created with
        /// this control in the constructor.
        /// </summary>
        public HPCDataPicker DataPickerInstance
        {
            get;
            set;
        }
        /// <summary>
        /// Be ture for recollecting.
        /// </summary>
        public bool IsRecollect = false;
        /// <summary>
        /// Parameterless constructor used by the designer; it only builds the layout, so MeterInfo
        /// and both pickers stay unset.
        /// </summary>
        public UcMeterHPC()
        {
            // Creates the designer layout, which also wires the click handlers that copy
            // CurrentType into the labels' Tag.
            InitializeComponent();
        }
        /// <summary>
        /// Initialize the module for GaugeWithMultiModule module device.
        /// </summary>
        public UcMeterHPC(Gauge pGauge)
        {
            // Layout must exist before any field below is touched, because every panel and label
            // is created in InitializeComponent.
            InitializeComponent();
            // Fixed width; the height grows later as each module control is added.
            this.Width = 450;
            // The Bluetooth marker follows the connection type known when the control is built.
            BLETag.Visible = pGauge.MachineInstance.IsBLEConnect;
            #region -------------------------------Click envet-------------------------------
            // Handlers run in subscription order. For the left panel and the four labels the
            // designer handler has already copied CurrentType into Tag, so PictrueZoom_Click finds
            // it equal and returns, and label6_Click then re-applies the same type and highlights
            // that module.
            this.PanelDeviceLeft.Click += new System.EventHandler(this.PictrueZoom_Click);
            this.PanelDeviceLeft.Click += new System.EventHandler(this.label6_Click);
            this.PanelDeviceLeft.Click += new System.EventHandler(this.insideP_Click);
            
            this.PanelPicture.Click += new System.EventHandler(this.PictrueZoom_Click);
            this.PanelPicture.Click += new System.EventHandler(this.label6_Click);
            this.PanelPicture.Click += new System.EventHandler(this.insideP_Click);

            this.LblModule.Click += new System.EventHandler(this.PictrueZoom_Click);
            this.LblModule.Click += new System.EventHandler(this.label6_Click);
            this.LblModule.Click += new System.EventHandler(this.insideP_Click);

            this.LblRange.Click += new System.EventHandler(this.PictrueZoom_Click);
            this.LblRange.Click += new System.EventHandler(this.label6_Click);
            this.LblRange.Click += new System.EventHandler(this.insideP_Click);

            this.LblSN.Click += new System.EventHandler(this.PictrueZoom_Click);
            this.LblSN.Click += new System.EventHandler(this.label6_Click);
            this.LblSN.Click += new System.EventHandler(this.insideP_Click);

            this.LblState.Click += new System.EventHandler(this.PictrueZoom_Click);
            this.LblState.Click += new System.EventHandler(this.label6_Click);
            this.LblState.Click += new System.EventHandler(this.insideP_Click);

            // The left panel gets its double-click from the designer; these extend it to the
            // labels and the picture so the whole area switches the main view.
            this.LblModule.DoubleClick += new System.EventHandler(this.PanelDeviceLeft_DoubleClick);
            this.LblRange.DoubleClick += new System.EventHandler(this.PanelDeviceLeft_DoubleClick);
            this.LblSN.DoubleClick += new System.EventHandler(this.PanelDeviceLeft_DoubleClick);
            this.LblState.DoubleClick += new System.EventHandler(this.PanelDeviceLeft_DoubleClick);
            this.PanelPicture.DoubleClick += new System.EventHandler(this.PanelDeviceLeft_DoubleClick);
            #endregion
            // User-painted and double-buffered so the gradient drawn in pnlInfo_Paint does not
            // flicker on resize.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.PanelDeviceLeft.Visible = true;
            // Button strip height comes from PanelBtnsHigh, 30 by default.
            this.panelButtons.Height = this.PanelBtnsHigh;
            this.LblModule.Text = LangService.Resources["UcMeter_Model"] + ": " + pGauge.GaugeType;
            this.LblSN.Text = LangService.Resources["UcMeter_SN_Multi"] + ": " + pGauge.SN;
            this.LblRange.Text = LangService.Resources["UcMeter_Range"] + ": " + pGauge.Range;
            // The status enum name is used as the resource key, so each MeterStatus value needs a
            // matching text entry.
            this.LblState.Text = LangService.Resources["UcMeter_Status"] + ": " + LangService.Resources[pGauge.Status.ToString()];

            // The gauge is cast with as, so a gauge that is not a GaugeWithMultiModule yields null
            // here; the profile and MeterInfo then receive that null.
            var pGWMM = pGauge as GaugeWithMultiModule;
            var pbpg = new DeviceProfile(pGWMM);
            pGauge.DeviceProfile = pbpg;

            MeterInfo = pGWMM;
            // Registers this control with the gauge so gauge code can reach it.
            MeterInfo.SetMeterControl(this);
            //init the datapicker instance
            DataPickerInstance = new HPCDataPicker(this);
            // Each value is assigned once here; later changes to DataPickerInstance are not pushed
            // to this object by this code.
            dataPicker = new SingleDataPickerBase();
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

            // CurrentType has not been set yet at this point, so the marker holds the property's
            // default; btnSet_Click refreshes it before opening the settings.
            dataPicker.Marker = this.CurrentType.ToString();

            try
            {
                // Only modules reporting IsWorking get a control now; modules that start working
                // later are added by UpdateUI.
                foreach (var item in (pGauge as GaugeWithMultiModule).DeviceModules)
                {
                    if (item.IsWorking)
                    {
                        var ucMeter = new SingleModuleUserControl(this, item);
                        AddSingleControlToFormInCtors(ucMeter);
                    }
                }
                // Selects the inner pressure module as the current type, which also selects this
                // meter and raises ChangedModule when possible.
                ChangeWhitchType(ModuleType.Inner_Pressure);
            }
            catch (Exception e)
            {
                // A failure while building the modules is logged and the constructor goes on, so
                // the meter can appear with fewer module controls.
                LogWrapper.Exception(e);
            }
            
            #region --------------------------Add mouse event--------------------------
            // Mouse handlers go on every nested control, including the module controls just added,
            // so a drag can start anywhere on the meter. Module controls added later by UpdateUI
            // get no such handlers from this code.
            var cs = this.GetAllControls(this);
            for (int i = 0; i < cs.Count; i++)
            {
                cs[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseDown);
                cs[i].MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseMove);
                cs[i].MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcMeter_MouseUp);
            }
            #endregion
        }
        /// <summary>
        /// Record the file name of the custom settings.
        /// </summary>
        public string RecordName = string.Empty;
        /// <summary>
        /// Current selected module type.
        /// </summary>
        public ModuleType CurrentType { get; set; }
        #region ----------------------btns function----------------------
        /// <summary>
        /// Fallback value and unit shown in large font when no module control exists for
        /// CurrentType; SetOfflinValueShow sets them to three dashes and an empty unit.
        /// </summary>
        public string ValueShow = "";
        public string UnitShow = "";
        private void btnLog_Click(object sender, EventArgs e)
        {
            // Logging cannot be toggled while modules are being refreshed.
            if (isRefreshModule)
            {
                MessageBox.Show(LangService.Resources["RefreshingModule"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            bool HaveChecked = false;

            // At least one module must be marked selected before logging can toggle; each child of
            // the panel is cast to SingleModuleUserControl here.
            foreach (SingleModuleUserControl singleModuleUC in PanelToPutAllModule.Controls)
            {
                if (singleModuleUC.SingleModule.IsSelected == true)
                {
                    HaveChecked = true;
                }
            }
            if (!HaveChecked)
            {
                MessageBox.Show(LangService.Resources["NoModuleToSelect"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Acting on a meter makes it the main form's selected meter first.
            if (!Selected)
                SelectMe();

            // A record name is asked for only when logging is about to start and naming is
            // enabled; cancelling clears the name and leaves logging off.
            if (!LogFlag && DataPickerInstance.IsRecordName)
            {
                //ask for filename to record datas
                var fs = new frmRecordNameEditor(MeterInfo.GaugeType, true);
                fs.ShowDialog();
                if (fs.DialogResult == DialogResult.OK)
                {
                    DataPickerInstance.RecordName = fs.RecordName;
                }
                else
                {
                    DataPickerInstance.RecordName = string.Empty;
                    return;
                }
            }
            // Toggles: a stopped meter starts logging and a logging meter stops.
            Log(!LogFlag);
        }

        /// <summary>
        /// Refreshes the picker marker from the current module type, opens the settings on the
        /// first tab, then makes sure this meter is selected.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            //1、dataPicker.CollectSetting begin value 
            dataPicker.Marker = this.CurrentType.ToString();

            //2、open settings window
            OpenSettingsForm(0, this, CurrentType);
            //take the control selected

            if (!Selected)
            {
                SelectMe();
            }
        }
        /// <summary>
        /// Open collect setting form to set the collect parameter.
        /// </summary>
        private void OpenSettingsForm(int defaultSelectedTabPage, UcMeterHPC meter, ModuleType type)
        {
            // The meter and type parameters are passed by callers, but the form is built from
            // MeterInfo alone.
            if (!Selected)
            {
                SelectMe();
            }
            var frm = new Forms.frmCollectSetting(MeterInfo);
            frm.SelectedTabPage = defaultSelectedTabPage;
            // Nothing changes unless the dialog returns OK.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // New scale or offset settings may have switched the scaled marker on or off.
                this.ShowScaledMarker(MeterInfo);
                // Changed intervals during logging restart collection on every module; in any
                // other case only the chart style and progress range are applied again.
                if (frm.ModifiedIntervals && LogFlag)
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
        /// Clearing is refused while logging. Otherwise every module's chart is reset through
        /// ReCollect.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Disabled during the clear; an offline return below leaves it disabled until
            // pnlInfo_Paint sets the button states from the status on the next paint.
            this.btnClear.Enabled = false;
            if (!Selected)
                SelectMe();

            if (MeterInfo.Status != MeterStatus.Online)
                return;

            ReCollect();
            this.btnClear.Enabled = true;
        }

        /// <summary>
        /// Reads the module type from the sender's Tag, makes it current and highlights that
        /// module's control. The sender's Tag must hold a ModuleType for the cast to succeed.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            this.CurrentType = (ModuleType)(sender as Control).Tag;
            if (!Selected)
            {
                SelectMe();
            }
            ShowTheChangeModule();
        }

        /// <summary>
        /// Export is refused while logging; otherwise the data manager opens for this device's
        /// serial number.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Selected)
                SelectMe();

            if (this.LogFlag)
            {
                System.Windows.Forms.MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            frmDataManager frm = new frmDataManager(MeterInfo.SN);
            frm.ShowDialog();
        }

        /// <summary>
        /// The unit selector opens only when no module refresh and no logging are under way.
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {
            if (isRefreshModule)
            {
                MessageBox.Show(LangService.Resources["RefreshingModule"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!Selected)
            {
                SelectMe();
            }
            var frmUnit = new frmUnitSelector(MeterInfo, this);
            frmUnit.ShowDialog();
        }

        /// <summary>
        /// Upload is refused while logging; unlike the other buttons it does not select the meter
        /// first.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["MoreDeviceLoggingPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var f760upload = new frm760Upload(this.DataPickerInstance);
            f760upload.ShowDialog();
        }
        #endregion
        #region form mouse event
        /// <summary>
        /// Records where the press happened, in the sender's coordinates, and clears any drag from
        /// before.
        /// </summary>
        private void UcMeter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.moveStartX = e.X;
            this.moveStartY = e.Y;
            this.isDragging = false;
        }
        /// <summary>
        /// Ends the drag state so the next move can start a new drag.
        /// </summary>
        private void UcMeter_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isDragging = false;
        }
        /// <summary>
        /// A drag starts once the left button has moved far enough from the press point. The
        /// squared distance is compared with radius as it stands: with radius 40, a move of 7
        /// pixels along one axis (49) starts the drag, while 6 pixels (36) does not.
        /// </summary>
        private void UcMeter_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.isDragging)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    if (this.radius > 0)
                    {
                        int dx = this.moveStartX - e.X;
                        int dy = this.moveStartY - e.Y;
                        if (((dx * dx) + (dy * dy)) > this.radius)
                        {
                            // DoDragDrop passes this whole meter control as the drag data and
                            // returns only when the drag ends; isDragging then blocks a second
                            // drag until the mouse goes up.
                            this.DoDragDrop(this, (DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll));
                            this.isDragging = true;
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }
                }
            }
        }
        #endregion
        #region ----------------------Painting---------------------
        /// <summary>
        /// Paint the status about the device.
        /// </summary>
        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            // Paints the selection gradient over the left panel and sets each button's enabled
            // state from the device status on every repaint.
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0,this.PanelDeviceLeft.Width, this.PanelDeviceLeft.Height);
            // Only the selected meter gets the gradient; an unselected panel keeps its transparent
            // background.
            if (this.Selected)
            {
                using (System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(rect, MyColors.PanelOverflowBackgroundPressed, MyColors.PanelOverflowBackgroundSelectedSouth, 90))
                {
                    g.FillRectangle(lgb, rect);
                }
            }
            else
            {
            }

            int snDiff = 0;
            int statusDiff = 0;
            int rowDiff = 0;
            int colDiff = 0;

            // Layout offsets come from language resources; text that does not parse as an integer
            // falls back to 0.
            if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out snDiff))
            {
                snDiff = (0);
            }
            if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out rowDiff))
            {
                rowDiff = (0);
            }
            if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out colDiff))
            {
                colDiff = (0);
            }
            if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out statusDiff))
            {
                statusDiff = (0);
            }

            var status = MeterInfo.Status.ToString();
            // While online, Log stays enabled and the other buttons follow the log flag, so they
            // are usable only when not logging.
            if (MeterInfo.Status == MeterStatus.Online)
            {
                btnLog.Enabled = true;
                btnSet.Enabled = !LogFlag;
                btnClear.Enabled = !LogFlag;
                btnUnit.Enabled = !LogFlag;
                btnUpload.Enabled = !LogFlag;
                btnExport.Enabled = !LogFlag;
                status = LangService.Resources["OnlineStatus"];
            }
            else
            {
                // Offline, Log and four other buttons are disabled; btnExport is not changed here
                // and keeps its last state.
                btnLog.Enabled = false;
                btnSet.Enabled = false;
                btnClear.Enabled = false;
                btnUnit.Enabled = false;
                btnUpload.Enabled = false;
                status = LangService.Resources["Offlinestatus"];
            }
        }

        /// <summary>
        /// Subscribed as the third click handler on the device area; it does nothing.
        /// </summary>
        private void insideP_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Makes the sender's Tag the current type unless it already is; nothing else is updated
        /// here.
        /// </summary>
        private void PictrueZoom_Click(object sender, EventArgs e)
        {
            if ((ModuleType)(sender as Control).Tag == CurrentType)
            {
                return;
            }
            CurrentType = (ModuleType)(sender as Control).Tag;
        }

        /// <summary>
        /// Copies the current type into the panel's Tag, which the handlers added in the
        /// constructor read next.
        /// </summary>
        private void PanelDeviceLeft_Click(object sender, EventArgs e)
        {
            PanelDeviceLeft.Tag = CurrentType;
        }

        /// <summary>
        /// Same Tag copy for the model label.
        /// </summary>
        private void LblModule_Click(object sender, EventArgs e)
        {
            LblModule.Tag = CurrentType;
        }

        /// <summary>
        /// Same Tag copy for the range label.
        /// </summary>
        private void LblRange_Click(object sender, EventArgs e)
        {
            LblRange.Tag = CurrentType;
        }

        /// <summary>
        /// Same Tag copy for the serial label.
        /// </summary>
        private void LblSN_Click(object sender, EventArgs e)
        {
            LblSN.Tag = CurrentType;
        }

        /// <summary>
        /// Same Tag copy for the status label.
        /// </summary>
        private void LblState_Click(object sender, EventArgs e)
        {
            LblState.Tag = CurrentType;
        }
        /// <summary>
        /// Double-click selects the meter if needed and then asks the main form to switch its view.
        /// </summary>
        private void PanelDeviceLeft_DoubleClick(object sender, EventArgs e)
        {
            if (!this.Selected)
                SelectMe();
            this.MainForm.ChangeView();
        }
        /// <summary>
        /// Called when the selection changes; repainting the left panel adds or removes the
        /// gradient.
        /// </summary>
        public override void SelectedSetFunction()
        {
            PanelDeviceLeft.Refresh();
        }
        #endregion
        #region override
        /// <summary>
        /// The log state is stored as text in btnLog.Tag: "1" means logging and anything else means
        /// stopped. The designer starts it at "0".
        /// </summary>
        public override bool LogFlagGetFunction()
        {
            return btnLog.Tag.ToString().Equals("1");
        }
        /// <summary>
        /// Marshals to the UI thread, then writes the Tag that LogFlagGetFunction reads back, shows
        /// the progress bar only when a test time is set, and swaps the log icon.
        /// </summary>
        public override void OnLogFlagChanging(bool logflag)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), new object[] { logflag });
            }
            else
            {
                btnLog.Tag = logflag ? "1" : "0";
                // With no picker, no collect setting, or no test time, the progress bar stays
                // hidden whatever the flag.
                if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                {
                    progressBarEx1.Visible = logflag;
                }
                else
                    progressBarEx1.Visible = false;
                if (logflag)
                {
                    this.btnLog.Image = global::BrareLia.Properties.Resources.ballred;
                    progressBarEx1.Minimum = 0;
                    // The maximum here is TotalSeconds, as in ApplyChartStyle. Log uses
                    // (TotalSeconds / 60) * 100 instead, so whichever runs last decides the scale.
                    progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
                    progressBarEx1.Value = 0;
                }
                else
                {
                    this.btnLog.Image = global::BrareLia.Properties.Resources.ballgreen;
                }
            }
        }
        /// <summary>
        /// Is for the settings of the selected controls.
        /// </summary>
        public override void SelectMe()
        {
            // Selection touches controls, so calls from other threads are invoked on the UI
            // thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(SelectMe));
            }
            else
            {
                // A meter not yet placed on a main form cannot be selected.
                if (this.MainForm == null)
                    return;
                this.MainForm.SelectedUcMeter = this;
                // Focus moves to textBox1 so that no button keeps keyboard focus.
                this.textBox1.Focus();
                this.textBox1.Select();
                this.ActiveControl = this.textBox1;
                // Runs before _Selected is set to true, so any code that reads Selected during
                // ApplyChartStyle sees the old state.
                ApplyChartStyle(true);
                _Selected = true;
                SelectedItemChangedFun();
                // Repaint so the selection gradient appears at once.
                PanelDeviceLeft.Refresh();
            }
        }
        /// <summary>
        /// Starts or stops logging on the UI thread. Starting needs the device online; stopping is
        /// always allowed.
        /// </summary>
        public override void Log(bool startup)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLogValueDelegate(Log), new object[] { startup });
            }
            else
            {
                if (MeterInfo.Status != MeterStatus.Online && startup)
                    return;

                try
                {
                    // Holds back UpdateUI during the switch. ReCollect clears this flag in its own
                    // finally, so on the start path it is already false again after the call
                    // below.
                    Waitting = true;
                    if (startup)
                    {
                        // Starting clears every module's chart and count so the log begins from
                        // empty data.
                        this.ReCollect();
                        progressBarEx1.Minimum = 0;
                        // Range in hundredths of a minute: TotalSeconds 3600 gives (3600 / 60) *
                        // 100 = 6000. Integer division drops any part of a minute.
                        progressBarEx1.Maximum = (DataPickerInstance.CollectSetting.TotalSeconds / 60) * 100;
                        progressBarEx1.Value = 0;

                        DataPickerInstance.StartDateTime = DateTime.Now;
                        // The running sum starts as NaN for the new log.
                        MeterInfo.Sum = double.NaN;
                        MeterInfo.InitPressureUnitDict();
                        // LogFlag still holds the state from before this call here, so this branch
                        // runs only when start is asked while already logging.
                        if (LogFlag)//If is logging,reset measureid
                        {
                            DataPickerInstance.MeasureID = 0;
                            DataPickerInstance.NewLog();
                        }
                    }
                    // Assigning LogFlag stores the new state; the buttons in the finally block
                    // follow it.
                    LogFlag = startup;
                    if (LogFlag)
                    {
                        DataPickerInstance.NewLog();
                    }
                    else
                    {
                    }
                }
                catch (Exception e)
                {
                    // A failure is logged, and the finally still releases Waitting and sets the
                    // buttons from whatever LogFlag ended up as.
                    LogWrapper.Exception(e);
                }
                finally
                {
                    Waitting = false;

                    // Every button except Log is disabled while logging and re-enabled when
                    // logging stops, following the log flag also when starting failed.
                    this.btnSet.Enabled = !LogFlag;
                    this.btnClear.Enabled = !LogFlag;
                    this.btnUnit.Enabled = !LogFlag;
                    this.btnUpload.Enabled = !LogFlag;
                    this.btnExport.Enabled = !LogFlag;
                }
            }
        }
        /// <summary>
        /// Marks every module of the gauge to clear its chart and sets its collect count to -1.
        /// MeterInfo is cast with as, so a gauge of another kind throws here and the exception is
        /// logged.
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
                    foreach (var item in (this.MeterInfo as GaugeWithMultiModule).DeviceModules)
                    {
                        // A failing module is skipped silently so the other modules are still
                        // reset.
                        try
                        {
                            item.IsEnforceToClearChart = true;
                            item.CollectCount = -1;
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    // Releases Waitting whether or not the reset worked, so UpdateUI can run
                    // again.
                    Waitting = false;
                }
            }
        }
        /// <summary>
        /// Collection is started on the HPC picker, not on the copied dataPicker.
        /// </summary>
        public override void Start()
        {
            DataPickerInstance.Start();
        }
        /// <summary>
        /// Basic device info is refreshed before the normal control redraw.
        /// </summary>
        public override void Refresh()
        {
            RefreshBasicInfo();
            base.Refresh();
        }
        /// <summary>
        /// Show the large font pressure value.
        /// </summary>
        public override void ShowLargeFontPressureValue()
        {
            // Only the selected meter feeds the large value display. It uses the current module's
            // value and unit, or the fallback strings when that module has no control.
            if (this.Selected)
            {
                var ut = GetSingleModuleUserControlByModuleType(CurrentType);
                if (ut == null)
                    this.OnShowMultiValue(ValueShow, UnitShow, this);
                else
                    this.OnShowMultiValue(ut.SingleModule.ValueStringShow, ut.SingleModule.UnitShow, this);
            }
        }
        /// <summary>
        /// Show the scaled marker.
        /// </summary>
        public override void ShowScaledMarker(Gauge pGauge)
        {
            // A factor of 1 with offset 0 means readings are not scaled; anything else, such as
            // factor 1.02, turns the marker on. The info is refreshed only when the state actually
            // flips.
            if (!(pGauge.DeviceProfile.ReadingMultiplyingFactory == 1 && pGauge.DeviceProfile.ReadingOffsetValue == 0))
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
        /// Translate the delegate event to the main form.
        /// </summary>
        public override void RemoveDevice(string serialNumber)
        {
            // Passes the serial number and this meter's port name on to the removal handling.
            OnRemoveFun(serialNumber, MeterInfo.PortName);
        }
        /// <summary>
        /// Apply the control settings.
        /// </summary>
        public override void ApplyChartStyle(bool reset)
        {
            // Invoke and return, so the body below runs only on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplyChartStyleDelegate(ApplyChartStyle), new object[] { reset });
                return;
            }
            var sw = Stopwatch.StartNew();

            // Only a logging meter with reset requested adjusts the progress bar: visible when a
            // test time is set, maximum in TotalSeconds.
            if (LogFlag && reset)
            {
                progressBarEx1.Visible = !DataPickerInstance.CollectSetting.NoSetTestTime;
                int max = DataPickerInstance.CollectSetting.TotalSeconds;
                // Value is clamped before Maximum is lowered so it never sits above the new limit:
                // value 500 with 300 seconds becomes 300, then the maximum becomes 300.
                if (progressBarEx1.Value > max)
                    progressBarEx1.Value = max;
                progressBarEx1.Maximum = max;
            }
        }
        /// <summary>
        /// Main refresh per reading. It skips entirely while Waitting or during a module refresh,
        /// then on the UI thread syncs module controls with the gauge, sets alarm colours,
        /// refreshes each module control and moves the progress bar.
        /// </summary>
        public override void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, double timeValue, GaugeWithMultiModule pGauge)
        {
            if (Waitting)
                return;
            if (isRefreshModule)
                return;
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateMultiUIDelegate(UpdateUI), new object[] { showText, showAllCurve, showAbbrCurve, timeValue, pGauge });
            }
            else
            {
                try
                {
                    // When the main form pauses updates, the whole body is skipped, including the
                    // DoEvents inside it.
                    if (!MainForm.PauseUpdateUI)
                    {
                        foreach (var uc in pGauge.DeviceModules)
                        {
                            // New controls are added only when not logging, so the module list
                            // stays fixed during a log.
                            if (uc.IsWorking && !this.LogFlag)
                            {
                                bool isAlreadyShow = false;

                                // A module counts as shown when any control already carries its
                                // type.
                                foreach (SingleModuleUserControl singleModuleSource in this.PanelToPutAllModule.Controls)
                                {
                                    if (singleModuleSource.ModuleType == uc.Type)
                                    {
                                        isAlreadyShow = true;
                                    }
                                }

                                if (!isAlreadyShow)
                                {
                                    SingleModuleUserControl ucNew = new SingleModuleUserControl(this, uc);
                                    AddSingleControlToForm(ucNew);
                                    // A newly appearing inner pressure module becomes the current
                                    // type at once.
                                    if (ucNew.ModuleType == ModuleType.Inner_Pressure)
                                    {
                                        ChangeWhitchType(ucNew.ModuleType);
                                    }
                                }
                            }
                        }
                        //turn to large value mode.
                        if (showText)
                        {
                            ShowLargeFontPressureValue();
                        }

                        foreach (SingleModuleUserControl uc in this.PanelToPutAllModule.Controls)
                        {
                            foreach (var sourceUC in pGauge.DeviceModules)
                            {
                                // Each control is paired with the gauge module of the same type.
                                if (uc.SingleModule.Type == sourceUC.Type)
                                {
                                    // A collect count of 0 marks the first sample after a reset,
                                    // so the display start time is set then.
                                    if (uc.SingleModule.CollectCount == 0)
                                    {
                                        uc.DataShowStartTime = DateTime.Now;
                                    }
                                    //check the boundaryure to set the new boundary,make the environment controllor easily to read.
                                    if (uc.SingleModule.CollectCount > uc.AlarmXaxisPointMainFormDistance - MultiUcMeterBase.AlarmPointOverRealLimit)
                                    {
                                        uc.AlarmXaxisPointMainFormDistance *= 2;
                                        uc.SetAlarmLine();
                                    }
                                    // A cleared chart on the source forces the alarm line to be
                                    // set again on this and later refreshes.
                                    if (sourceUC.IsClearChart)
                                    {
                                        uc.IsNeedRefreshAlarm = true;
                                    }
                                    if (uc.IsNeedRefreshAlarm)
                                    {
                                        uc.SetAlarmLine();
                                    }

                                    //small chart data real refresh first read from the exists storage,then refresh the data in fly with the time delegate,
                                    //remember that always clear the source data.
                                    {//Alarm settings
                                        bool primaryAlarmFlag = false;
                                        bool secondaryAlarmFlag = false;

                                        // Readings above AlarmUp or below AlarmDown make the
                                        // module's small chart font red and blinking; a bound that
                                        // is null trips no alarm.
                                        if (uc.AlarmUp != null && sourceUC.Value > uc.AlarmUp && uc.AlarmUp != null)
                                        {
                                            primaryAlarmFlag = true;
                                        }
                                        else
                                        {
                                            primaryAlarmFlag = false;
                                        }

                                        if (uc.AlarmDown != null && sourceUC.Value < uc.AlarmDown && uc.AlarmDown != null)
                                        {
                                            secondaryAlarmFlag = true;
                                        }
                                        else
                                        {
                                            secondaryAlarmFlag = false;
                                        }

                                        if (secondaryAlarmFlag || primaryAlarmFlag)
                                        {
                                            uc.IsNeedShowFontTwinkleColor = true;
                                            uc.SetSmallChatFontRedShow();
                                        }
                                        else
                                        {
                                            uc.IsNeedShowFontTwinkleColor = false;
                                            uc.ReCoverSmallChatFontShow();
                                        }
                                    }
                                    // Every matching module control is refreshed with this
                                    // reading, alarm or not.
                                    uc.ReFreshControlAllInfo(sourceUC, timeValue, showText, showAllCurve, showAbbrCurve);//If Selected,refresh the labels of the  smallchart3,4 showed.
                                }
                            }
                        }

                        if (!LogFlag)
                        {
                            foreach (SingleModuleUserControl uc in this.PanelToPutAllModule.Controls)
                            {
                                // When not logging and the device is online, controls for modules
                                // that stopped working are removed and the meter shrinks by their
                                // height.
                                if (!uc.SingleModule.IsWorking && MeterInfo.Status == MeterStatus.Online)
                                {
                                    DeleteSingleControlFromForm(uc.SingleModule.Type);
                                    // If the removed module was current, inner pressure becomes
                                    // current and listeners are told, but only when this meter is
                                    // selected.
                                    if (uc.SingleModule.Type == this.CurrentType)
                                    {
                                        this.CurrentType = ModuleType.Inner_Pressure;
                                        if (ChangedModule != null && Selected)
                                        {
                                            ChangedModule(this);
                                        }
                                    }
                                }
                            }
                        }

                        if (this.LogFlag)
                        {
                            // During a log, controls stay but are shown invalid while their module
                            // is not working.
                            foreach (SingleModuleUserControl uc in PanelToPutAllModule.Controls)
                            {
                                if (!uc.SingleModule.IsWorking)
                                {
                                    uc.SingleModule.IsValid = false;
                                    SetSingleControlInvalidState(uc.ModuleType, false);
                                }
                                else
                                {
                                    if (!uc.SingleModule.IsValid)
                                    {
                                        // A working module comes back as valid only when its
                                        // serial number still matches the one it started with, so
                                        // a module swapped mid-log stays invalid.
                                        if (uc.SingleModule.OriginalSN.Equals(uc.SingleModule.SN))
                                        {
                                            SetSingleControlInvalidState(uc.ModuleType, true);
                                            uc.SingleModule.IsValid = true;
                                        }
                                    }
                                }
                            }
                        }
                        // Highlights the current module again after the sync above.
                        ShowTheChangeModule();

                        if (showAllCurve)
                        {
                            if (this.LogFlag && DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
                            {
                                // Elapsed time is rounded to whole units for the bar and ignored
                                // when outside its range.
                                var timeRound = (int)Math.Round(timeValue, 0);
                                if (timeRound >= progressBarEx1.Minimum && timeRound <= progressBarEx1.Maximum)
                                {
                                    progressBarEx1.Value = timeRound;

                                    // Splits the truncated time into parts: 3725 gives h = 1, s =
                                    // (3725 - 3600) / 60 = 2 and m = 3725 - 3600 - 120 = 5, shown
                                    // in that order as 00:01:02:05.
                                    int hours = (int)timeValue;
                                    int h = hours / 3600;
                                    var s = (hours - h * 3600) / 60;
                                    var m = (hours - h * 3600 - s * 60);
                                    // The first tooltip line shows the configured days, hours and
                                    // minutes of the log duration.
                                    var infos = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], DataPickerInstance.CollectSetting.TotalDays, DataPickerInstance.CollectSetting.TotalHours, DataPickerInstance.CollectSetting.TotalMinutes));
                                    infos += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], h, s, m);
                                    toolTip1.SetToolTip(progressBarEx1, infos);
                                }
                            }
                        }
                        // Pumps pending window messages so the UI repaints between readings.
                        Application.DoEvents();
                    }
                }
                catch (Exception e)
                {
                    // Failures in a refresh are logged at debug level and the next reading tries
                    // again.
                    LogWrapper.Debug(e.Message);
                }
            }
            Application.DoEvents();
        }
        /// <summary>
        /// Replaces the status label text with the state as given.
        /// </summary>
        public override void RefreshDeviceStateLable(string state)
        {
            this.LblState.Text = LangService.Resources["UcMeter_Status"] + ":" + state;
        }
        /// <summary>
        /// Shows three dashes with no unit in the large display for an offline device, when this
        /// meter is selected.
        /// </summary>
        public override void SetOfflinValueShow()
        {
            ValueShow = "---";
            UnitShow = "";
            ShowLargeFontPressureValue();
        }
        /// <summary>
        /// Enables or disables the whole meter according to the argument.
        /// </summary>
        public override void SetThisEnableFales(bool a)
        {
            this.Enabled = a;
        }


        /// <summary>
        /// Return all the childs contains in any panel.
        /// </summary>
        public override List<Control> GetAllControls(System.Windows.Forms.Control basement)
        {
            // Walks the tree depth first: each child is added before its descendants, and the
            // recursion runs only for children that have their own children.
            List<Control> temp = new List<Control>();
            for (int i = 0; i < basement.Controls.Count; i++)
            {
                temp.Add(basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0)
                {
                   temp.AddMany(this.GetAllControls(basement.Controls[i]));
                }
            }
            return temp;
        }
        #endregion
        #region control change store
        /// <summary>
        /// Highlights the current module's control, only for the selected meter; errors are logged
        /// and ignored.
        /// </summary>
        public override void ShowTheChangeModule()
        {
            if (!this.Selected)
                return;
            try
            {
                var ut = GetSingleModuleUserControlByModuleType(CurrentType);
                if (ut != null)
                {
                    ut.SelectedFormEffect();
                }
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
        }
        /// <summary>
        /// Adds a module control at runtime: the meter grows by the control's height, the control
        /// docks to the top, and then every module control is set to 170 pixels tall.
        /// </summary>
        public override void AddSingleControlToForm(SingleModuleUserControl sc)
        {
            this.Height += sc.Height;
            this.PanelToPutAllModule.Controls.Add(sc);
            sc.Dock = DockStyle.Top;
            foreach (SingleModuleUserControl item in this.PanelToPutAllModule.Controls)
            {
                item.Height = 170;
            }
        }

        /// <summary>
        /// Constructor variant: every module control takes the new control's height, and listeners
        /// are told only when the meter is already selected.
        /// </summary>
        public override void AddSingleControlToFormInCtors(SingleModuleUserControl sc)
        {
            var thisheight = sc.Height;
            this.Height += thisheight;
            this.PanelToPutAllModule.Controls.Add(sc);
            sc.Dock = DockStyle.Top;
            foreach (SingleModuleUserControl item in this.PanelToPutAllModule.Controls)
            {
                item.Height = thisheight;
            }
            if (ChangedModule != null && Selected)
            {
                ChangedModule(this);
            }
        }

        /// <summary>
        /// Removes each control whose module has the given type and shrinks the meter by its
        /// height; any exception is swallowed.
        /// </summary>
        public override void DeleteSingleControlFromForm(ModuleType type)
        {
            try
            {
                for (int i = 0; i < this.PanelToPutAllModule.Controls.Count; i++)
                {
                    if (((this.PanelToPutAllModule.Controls[i] as SingleModuleUserControl).SingleModule.Type).Equals(type))
                    {
                        this.Height -= ((this.PanelToPutAllModule.Controls[i] as SingleModuleUserControl).Height);
                        this.PanelToPutAllModule.Controls.Remove(this.PanelToPutAllModule.Controls[i]);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the working flag to every control of the given type so it shows as valid or
        /// invalid; errors are swallowed.
        /// </summary>
        public override void SetSingleControlInvalidState(ModuleType type, bool IsWorking)
        {
            try
            {
                for (int i = 0; i < this.PanelToPutAllModule.Controls.Count; i++)
                {
                    if (((this.PanelToPutAllModule.Controls[i] as SingleModuleUserControl).SingleModule.Type).Equals(type))
                    {
                        (this.PanelToPutAllModule.Controls[i] as SingleModuleUserControl).SetControlShowState(IsWorking);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first control whose type matches, or null for Unknown, for a missing panel,
        /// or when no control matches.
        /// </summary>
        public override SingleModuleUserControl GetSingleModuleUserControlByModuleType(ModuleType type)
        {
            if (PanelToPutAllModule != null && !type.Equals(ModuleType.Unknown))
            {
                foreach (SingleModuleUserControl uc in PanelToPutAllModule.Controls)
                {
                    if (uc.ModuleType == type)
                    {
                        return uc;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Change the selected module type to show in the larger panel.
        /// </summary>
        public override void ChangeWhitchType(ModuleType type)
        {
            // Acts only when the type differs or nothing is current yet, so asking for the current
            // type again does nothing.
            if (this.CurrentType == ModuleType.Unknown || this.CurrentType != type)
            {
                this.CurrentType = type;
                if (!this.Selected)
                {
                    // Choosing a module selects the meter first, so the ChangedModule check below
                    // can see it selected.
                    this.SelectMe();
                }
                if (ChangedModule != null && Selected)
                {
                    ChangedModule(this);
                }
                // Exactly the controls of the new current type get the selected look; all others
                // get the unselected look.
                foreach (SingleModuleUserControl uc in this.PanelToPutAllModule.Controls)
                {
                    if (uc.ModuleType == this.CurrentType)
                    {
                        uc.SelectedFormEffect();
                    }
                    else
                    {
                        uc.NoSelectedFormEffect();
                    }
                }
            }
        }

        /// <summary>
        /// Only tells listeners when this meter is selected; the type argument is not read here.
        /// </summary>
        public override void RefreshMainFormChart(ModuleType type)
        {
            if (ChangedModule != null && this.Selected)
            {
                ChangedModule(this);
            }
        }
        #endregion
        #region common method
        /// <summary>
        /// Same path as a double-click on the device area: select if needed, then switch the main
        /// view.
        /// </summary>
        public override void ChangeTheViewType()
        {
            if (!Selected)
                SelectMe();
            this.MainForm.ChangeView();
        }
        /// <summary>
        /// Gives the current module's control the unselected look when this meter loses selection.
        /// If no control matches, the call on the null result throws and the catch swallows it.
        /// </summary>
        public override void NoSelectedModuleControlShow()
        {
            if (!Selected)
            {
                try
                {
                    GetSingleModuleUserControlByModuleType(CurrentType).NoSelectedFormEffect();
                }
                catch
                {
                }
            }
        }
        #endregion
    }
}
