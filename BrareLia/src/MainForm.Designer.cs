using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrareLia.Controls;

namespace BrareLia
{
    public partial class MainForm
    {
        #region 窗体设计器

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ribbon1 = new System.Windows.Forms.Ribbon();
            this.ribbonTab1 = new System.Windows.Forms.RibbonTab();
            this.ribbonMainPanel = new System.Windows.Forms.RibbonPanel();
            this.ribDiscover = new System.Windows.Forms.RibbonButton();
            this.ribLog = new System.Windows.Forms.RibbonButton();
            this.ribStart = new System.Windows.Forms.RibbonButton();
            this.ribStop = new System.Windows.Forms.RibbonButton();
            this.ribSetting = new System.Windows.Forms.RibbonButton();
            this.ribClear = new System.Windows.Forms.RibbonButton();
            this.ribUnit = new System.Windows.Forms.RibbonButton();
            this.ribExport = new System.Windows.Forms.RibbonButton();
            this.ribbonViewPanel = new System.Windows.Forms.RibbonPanel();
            this.ribDetails = new System.Windows.Forms.RibbonButton();
            this.ribList = new System.Windows.Forms.RibbonButton();
            this.ribClassical = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator1 = new System.Windows.Forms.RibbonSeparator();
            this.rbPrevious = new System.Windows.Forms.RibbonButton();
            this.rbNext = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel4 = new System.Windows.Forms.RibbonPanel();
            this.ribbonButton3 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton4 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton5 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel1 = new System.Windows.Forms.RibbonPanel();
            this.ribExit = new System.Windows.Forms.RibbonButton();
            this.ribbonTab2 = new System.Windows.Forms.RibbonTab();
            this.ribbonPanel2 = new System.Windows.Forms.RibbonPanel();
            this.ribbonAbout = new System.Windows.Forms.RibbonButton();
            this.ribbonLiveUpdater = new System.Windows.Forms.RibbonButton();
            this.ribbonSeparator2 = new System.Windows.Forms.RibbonSeparator();
            this.ribbonDiagnostics = new System.Windows.Forms.RibbonButton();
            this.ribSystemLogs = new System.Windows.Forms.RibbonButton();
            this.ribbonLanguagePanel = new System.Windows.Forms.RibbonPanel();
            this.ribLanguage = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel3 = new System.Windows.Forms.RibbonPanel();
            this.BtnDriver = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel5 = new System.Windows.Forms.RibbonPanel();
            this.ribbonRegister = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel7 = new System.Windows.Forms.RibbonPanel();
            this.ribbonTool = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel9 = new System.Windows.Forms.RibbonPanel();
            this.ribbonHelp = new System.Windows.Forms.RibbonButton();
            this.pnlControls = new System.Windows.Forms.Panel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.pnlChart = new System.Windows.Forms.Panel();
            this.lblDemo = new System.Windows.Forms.Label();
            this.btnLeakLogStart = new System.Windows.Forms.Button();
            this.btnLeakStart = new System.Windows.Forms.Button();
            this.btnLeakStop = new System.Windows.Forms.Button();
            this.btnLeakLogStop = new System.Windows.Forms.Button();
            this.pnlTopPressureDrop = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnLeakStart2 = new System.Windows.Forms.ToolStripButton();
            this.btnLeakStop2 = new System.Windows.Forms.ToolStripButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblLeakTestTime = new System.Windows.Forms.Label();
            this.lblCurrentPValue = new System.Windows.Forms.Label();
            this.lblLeakPressureDrop_Header = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.lblLeakPressureDrop = new System.Windows.Forms.Label();
            this.lblPressureLeakageRate_Header = new System.Windows.Forms.Label();
            this.lblPressureLeakageRate = new System.Windows.Forms.Label();
            this.btnPressureLeakageRateUnit = new System.Windows.Forms.Button();
            this.llLeakInitialPValue_Header = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lblLeakTargetValue = new System.Windows.Forms.Label();
            this.llLeakInitialPValue = new System.Windows.Forms.Label();
            this.pnlTop2 = new System.Windows.Forms.Panel();
            this.lblChartXTitle = new System.Windows.Forms.Label();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblAvgValue = new System.Windows.Forms.Label();
            this.lblMinValue = new System.Windows.Forms.Label();
            this.lblMaxValue = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblMoreInfo = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.txtRange = new System.Windows.Forms.TextBox();
            this.txtSN = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblRange = new System.Windows.Forms.Label();
            this.lblSN = new System.Windows.Forms.Label();
            this.lblPressureValue = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.meterPanel = new PanelEx();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pnlWelcome = new System.Windows.Forms.Panel();
            this.chkWelcome = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslTrailDemoDaysLeft = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.ribbonButton1 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanel6 = new System.Windows.Forms.RibbonPanel();
            this.pnlControls.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlChart.SuspendLayout();
            this.pnlTopPressureDrop.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlWelcome.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon1
            // 
            resources.ApplyResources(this.ribbon1, "ribbon1");
            this.ribbon1.Minimized = false;
            this.ribbon1.Name = "ribbon1";
            // 
            // 
            // 
            this.ribbon1.OrbDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ribbon1.OrbDropDown.Anchor")));
            this.ribbon1.OrbDropDown.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("ribbon1.OrbDropDown.BackgroundImageLayout")));
            this.ribbon1.OrbDropDown.BorderRoundness = 8;
            this.ribbon1.OrbDropDown.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ribbon1.OrbDropDown.ImeMode")));
            this.ribbon1.OrbDropDown.Location = ((System.Drawing.Point)(resources.GetObject("ribbon1.OrbDropDown.Location")));
            this.ribbon1.OrbDropDown.Name = "";
            this.ribbon1.OrbDropDown.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ribbon1.OrbDropDown.RightToLeft")));
            this.ribbon1.OrbDropDown.Size = ((System.Drawing.Size)(resources.GetObject("ribbon1.OrbDropDown.Size")));
            this.ribbon1.OrbDropDown.TabIndex = ((int)(resources.GetObject("ribbon1.OrbDropDown.TabIndex")));
            this.ribbon1.OrbImage = null;
            this.ribbon1.OrbVisible = false;
            this.ribbon1.QuickAccessVisible = false;
            // 
            // 
            // 
            this.ribbon1.QuickAcessToolbar.AltKey = null;
            this.ribbon1.QuickAcessToolbar.DropDownButtonVisible = false;
            this.ribbon1.QuickAcessToolbar.Enabled = false;
            this.ribbon1.QuickAcessToolbar.Image = null;
            this.ribbon1.QuickAcessToolbar.Tag = null;
            this.ribbon1.QuickAcessToolbar.Text = resources.GetString("ribbon1.QuickAcessToolbar.Text");
            this.ribbon1.QuickAcessToolbar.ToolTip = resources.GetString("ribbon1.QuickAcessToolbar.ToolTip");
            this.ribbon1.QuickAcessToolbar.ToolTipImage = null;
            this.ribbon1.QuickAcessToolbar.ToolTipTitle = null;
            this.ribbon1.Tabs.Add(this.ribbonTab1);
            this.ribbon1.Tabs.Add(this.ribbonTab2);
            this.ribbon1.TabSpacing = 6;
            // 
            // ribbonTab1
            // 
            this.ribbonTab1.Panels.Add(this.ribbonMainPanel);
            this.ribbonTab1.Panels.Add(this.ribbonViewPanel);
            this.ribbonTab1.Panels.Add(this.ribbonPanel4);
            this.ribbonTab1.Panels.Add(this.ribbonPanel1);
            this.ribbonTab1.Tag = null;
            resources.ApplyResources(this.ribbonTab1, "ribbonTab1");
            // 
            // ribbonMainPanel
            // 
            this.ribbonMainPanel.ButtonMoreVisible = false;
            this.ribbonMainPanel.Items.Add(this.ribDiscover);
            this.ribbonMainPanel.Items.Add(this.ribLog);
            this.ribbonMainPanel.Items.Add(this.ribSetting);
            this.ribbonMainPanel.Items.Add(this.ribClear);
            this.ribbonMainPanel.Items.Add(this.ribUnit);
            this.ribbonMainPanel.Items.Add(this.ribExport);
            this.ribbonMainPanel.Tag = null;
            resources.ApplyResources(this.ribbonMainPanel, "ribbonMainPanel");
            // 
            // ribDiscover
            // 
            // 
            // 
            // 
            this.ribDiscover.AltKey = null;
            this.ribDiscover.Checked = true;
            this.ribDiscover.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribDiscover.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribDiscover.Image = global::BrareLia.Properties.Resources.Globalization1;
            this.ribDiscover.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribDiscover.SmallImage")));
            this.ribDiscover.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribDiscover.Tag = null;
            resources.ApplyResources(this.ribDiscover, "ribDiscover");
            // 
            // 
            // 
            this.ribDiscover.ToolTipImage = null;
            this.ribDiscover.ToolTipTitle = null;
            this.ribDiscover.Click += new System.EventHandler(this.ribDiscover_Click);
            // 
            // ribLog
            // 
            // 
            // 
            // 
            this.ribLog.AltKey = null;
            this.ribLog.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribLog.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribLog.DropDownItems.Add(this.ribStart);
            this.ribLog.DropDownItems.Add(this.ribStop);
            this.ribLog.Enabled = false;
            this.ribLog.Image = global::BrareLia.Properties.Resources.edit60;
            this.ribLog.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribLog.SmallImage")));
            this.ribLog.Style = System.Windows.Forms.RibbonButtonStyle.DropDown;
            this.ribLog.Tag = null;
            resources.ApplyResources(this.ribLog, "ribLog");
            // 
            // 
            // 
            this.ribLog.ToolTipImage = null;
            this.ribLog.ToolTipTitle = null;
            this.ribLog.DropDownShowing += new System.EventHandler(this.ribLog_DropDownShowing);
            this.ribLog.Click += new System.EventHandler(this.ribLog_Click);
            // 
            // ribStart
            // 
            // 
            // 
            // 
            this.ribStart.AltKey = null;
            this.ribStart.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribStart.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribStart.Image = null;
            this.ribStart.SmallImage = global::BrareLia.Properties.Resources.ballgreen16;
            this.ribStart.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribStart.Tag = null;
            resources.ApplyResources(this.ribStart, "ribStart");
            // 
            // 
            // 
            this.ribStart.ToolTipImage = null;
            this.ribStart.ToolTipTitle = null;
            this.ribStart.Click += new System.EventHandler(this.ribStart_Click);
            // 
            // ribStop
            // 
            // 
            // 
            // 
            this.ribStop.AltKey = null;
            this.ribStop.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribStop.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribStop.Image = null;
            this.ribStop.SmallImage = global::BrareLia.Properties.Resources.ballred16;
            this.ribStop.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribStop.Tag = null;
            resources.ApplyResources(this.ribStop, "ribStop");
            // 
            // 
            // 
            this.ribStop.ToolTipImage = null;
            this.ribStop.ToolTipTitle = null;
            this.ribStop.Click += new System.EventHandler(this.ribStop_Click);
            // 
            // ribSetting
            // 
            // 
            // 
            // 
            this.ribSetting.AltKey = null;
            this.ribSetting.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribSetting.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribSetting.Image = global::BrareLia.Properties.Resources.applications60;
            this.ribSetting.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribSetting.SmallImage")));
            this.ribSetting.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribSetting.Tag = null;
            resources.ApplyResources(this.ribSetting, "ribSetting");
            // 
            // 
            // 
            this.ribSetting.ToolTipImage = null;
            this.ribSetting.ToolTipTitle = null;
            this.ribSetting.Click += new System.EventHandler(this.ribSetting_Click);
            // 
            // ribClear
            // 
            // 
            // 
            // 
            this.ribClear.AltKey = null;
            this.ribClear.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribClear.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribClear.Enabled = false;
            this.ribClear.Image = global::BrareLia.Properties.Resources.cut60;
            this.ribClear.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribClear.SmallImage")));
            this.ribClear.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribClear.Tag = null;
            resources.ApplyResources(this.ribClear, "ribClear");
            // 
            // 
            // 
            this.ribClear.ToolTipImage = null;
            this.ribClear.ToolTipTitle = null;
            this.ribClear.Click += new System.EventHandler(this.ribClear_Click);
            // 
            // ribUnit
            // 
            // 
            // 
            // 
            this.ribUnit.AltKey = null;
            this.ribUnit.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribUnit.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribUnit.Image = global::BrareLia.Properties.Resources.unit60;
            this.ribUnit.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribUnit.SmallImage")));
            this.ribUnit.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribUnit.Tag = null;
            resources.ApplyResources(this.ribUnit, "ribUnit");
            // 
            // 
            // 
            this.ribUnit.ToolTipImage = null;
            this.ribUnit.ToolTipTitle = null;
            this.ribUnit.Click += new System.EventHandler(this.ribUnit_Click);
            // 
            // ribExport
            // 
            // 
            // 
            // 
            this.ribExport.AltKey = null;
            this.ribExport.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribExport.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribExport.Image = global::BrareLia.Properties.Resources.export60;
            this.ribExport.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribExport.SmallImage")));
            this.ribExport.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribExport.Tag = null;
            resources.ApplyResources(this.ribExport, "ribExport");
            // 
            // 
            // 
            this.ribExport.ToolTipImage = null;
            this.ribExport.ToolTipTitle = null;
            this.ribExport.Click += new System.EventHandler(this.ribExport_Click);
            // 
            // ribbonViewPanel
            // 
            this.ribbonViewPanel.ButtonMoreVisible = false;
            this.ribbonViewPanel.Enabled = false;
            this.ribbonViewPanel.Items.Add(this.ribDetails);
            this.ribbonViewPanel.Items.Add(this.ribList);
            this.ribbonViewPanel.Items.Add(this.ribClassical);
            this.ribbonViewPanel.Items.Add(this.ribbonSeparator1);
            this.ribbonViewPanel.Items.Add(this.rbPrevious);
            this.ribbonViewPanel.Items.Add(this.rbNext);
            this.ribbonViewPanel.Tag = null;
            resources.ApplyResources(this.ribbonViewPanel, "ribbonViewPanel");
            // 
            // ribDetails
            // 
            // 
            // 
            // 
            this.ribDetails.AltKey = null;
            this.ribDetails.Checked = true;
            this.ribDetails.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribDetails.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribDetails.Enabled = false;
            this.ribDetails.Image = global::BrareLia.Properties.Resources.All60;
            this.ribDetails.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribDetails.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribDetails.SmallImage")));
            this.ribDetails.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribDetails.Tag = null;
            resources.ApplyResources(this.ribDetails, "ribDetails");
            // 
            // 
            // 
            this.ribDetails.ToolTipImage = null;
            this.ribDetails.ToolTipTitle = null;
            this.ribDetails.Click += new System.EventHandler(this.ribDetails_Click);
            // 
            // ribList
            // 
            // 
            // 
            // 
            this.ribList.AltKey = null;
            this.ribList.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribList.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribList.Enabled = false;
            this.ribList.Image = global::BrareLia.Properties.Resources.List60;
            this.ribList.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribList.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribList.SmallImage")));
            this.ribList.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribList.Tag = null;
            resources.ApplyResources(this.ribList, "ribList");
            // 
            // 
            // 
            this.ribList.ToolTipImage = null;
            this.ribList.ToolTipTitle = null;
            this.ribList.Click += new System.EventHandler(this.ribList_Click);
            // 
            // ribClassical
            // 
            // 
            // 
            // 
            this.ribClassical.AltKey = null;
            this.ribClassical.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribClassical.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribClassical.Enabled = false;
            this.ribClassical.Image = global::BrareLia.Properties.Resources.Total60;
            this.ribClassical.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribClassical.SmallImage")));
            this.ribClassical.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribClassical.Tag = null;
            resources.ApplyResources(this.ribClassical, "ribClassical");
            // 
            // 
            // 
            this.ribClassical.ToolTipImage = null;
            this.ribClassical.ToolTipTitle = null;
            this.ribClassical.Click += new System.EventHandler(this.ribClassical_Click);
            // 
            // ribbonSeparator1
            // 
            // 
            // 
            // 
            this.ribbonSeparator1.AltKey = null;
            this.ribbonSeparator1.Enabled = false;
            this.ribbonSeparator1.Image = null;
            this.ribbonSeparator1.Tag = null;
            resources.ApplyResources(this.ribbonSeparator1, "ribbonSeparator1");
            // 
            // 
            // 
            this.ribbonSeparator1.ToolTipImage = null;
            this.ribbonSeparator1.ToolTipTitle = null;
            // 
            // rbPrevious
            // 
            // 
            // 
            // 
            this.rbPrevious.AltKey = null;
            this.rbPrevious.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.rbPrevious.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.rbPrevious.Enabled = false;
            this.rbPrevious.Image = global::BrareLia.Properties.Resources.undo60;
            this.rbPrevious.SmallImage = ((System.Drawing.Image)(resources.GetObject("rbPrevious.SmallImage")));
            this.rbPrevious.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.rbPrevious.Tag = null;
            resources.ApplyResources(this.rbPrevious, "rbPrevious");
            // 
            // 
            // 
            this.rbPrevious.ToolTipImage = null;
            this.rbPrevious.ToolTipTitle = null;
            // The meter panels are docked to the top, so a higher index is shown higher up: the
            // panel above is the one rbNext_Click selects (index + 1), the panel below the one
            // rbPrevious_Click selects (index - 1).
            this.rbPrevious.Click += new System.EventHandler(this.rbNext_Click);
            // 
            // rbNext
            // 
            // 
            // 
            // 
            this.rbNext.AltKey = null;
            this.rbNext.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.rbNext.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.rbNext.Enabled = false;
            this.rbNext.Image = global::BrareLia.Properties.Resources.redo60;
            this.rbNext.SmallImage = ((System.Drawing.Image)(resources.GetObject("rbNext.SmallImage")));
            this.rbNext.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.rbNext.Tag = null;
            resources.ApplyResources(this.rbNext, "rbNext");
            // 
            // 
            // 
            this.rbNext.ToolTipImage = null;
            this.rbNext.ToolTipTitle = null;
            this.rbNext.Click += new System.EventHandler(this.rbPrevious_Click);
            // 
            // ribbonPanel4
            // 
            this.ribbonPanel4.ButtonMoreEnabled = false;
            this.ribbonPanel4.ButtonMoreVisible = false;
            this.ribbonPanel4.Items.Add(this.ribbonButton3);
            this.ribbonPanel4.Tag = null;
            resources.ApplyResources(this.ribbonPanel4, "ribbonPanel4");
            // 
            // ribbonButton3
            // 
            // 
            // 
            // 
            this.ribbonButton3.AltKey = null;
            this.ribbonButton3.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton3.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButton3.DropDownItems.Add(this.ribbonButton4);
            this.ribbonButton3.DropDownItems.Add(this.ribbonButton5);
            this.ribbonButton3.Image = global::BrareLia.Properties.Resources.VG;
            this.ribbonButton3.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.SmallImage")));
            this.ribbonButton3.Style = System.Windows.Forms.RibbonButtonStyle.DropDown;
            this.ribbonButton3.Tag = null;
            resources.ApplyResources(this.ribbonButton3, "ribbonButton3");
            // 
            // 
            // 
            this.ribbonButton3.ToolTipImage = null;
            this.ribbonButton3.ToolTipTitle = null;
            // 
            // ribbonButton4
            // 
            // 
            // 
            // 
            this.ribbonButton4.AltKey = null;
            this.ribbonButton4.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribbonButton4.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButton4.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.Image")));
            this.ribbonButton4.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.SmallImage")));
            this.ribbonButton4.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButton4.Tag = null;
            resources.ApplyResources(this.ribbonButton4, "ribbonButton4");
            // 
            // 
            // 
            this.ribbonButton4.ToolTipImage = null;
            this.ribbonButton4.ToolTipTitle = null;
            this.ribbonButton4.Click += new System.EventHandler(this.ribbonButton4_Click);
            // 
            // ribbonButton5
            // 
            // 
            // 
            // 
            this.ribbonButton5.AltKey = null;
            this.ribbonButton5.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribbonButton5.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButton5.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton5.Image")));
            this.ribbonButton5.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton5.SmallImage")));
            this.ribbonButton5.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButton5.Tag = null;
            resources.ApplyResources(this.ribbonButton5, "ribbonButton5");
            // 
            // 
            // 
            this.ribbonButton5.ToolTipImage = null;
            this.ribbonButton5.ToolTipTitle = null;
            this.ribbonButton5.Click += new System.EventHandler(this.ribbonButton5_Click);
            // 
            // ribbonPanel1
            // 
            this.ribbonPanel1.ButtonMoreEnabled = false;
            this.ribbonPanel1.ButtonMoreVisible = false;
            this.ribbonPanel1.Items.Add(this.ribExit);
            this.ribbonPanel1.Tag = null;
            resources.ApplyResources(this.ribbonPanel1, "ribbonPanel1");
            // 
            // ribExit
            // 
            // 
            // 
            // 
            this.ribExit.AltKey = null;
            this.ribExit.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribExit.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribExit.Image = global::BrareLia.Properties.Resources.cancel64;
            this.ribExit.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribExit.SmallImage")));
            this.ribExit.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribExit.Tag = null;
            resources.ApplyResources(this.ribExit, "ribExit");
            // 
            // 
            // 
            this.ribExit.ToolTipImage = null;
            this.ribExit.ToolTipTitle = null;
            this.ribExit.Click += new System.EventHandler(this.ribtnExit_Click);
            // 
            // ribbonTab2
            // 
            this.ribbonTab2.Panels.Add(this.ribbonPanel2);
            this.ribbonTab2.Panels.Add(this.ribbonLanguagePanel);
            this.ribbonTab2.Panels.Add(this.ribbonPanel3);
            this.ribbonTab2.Panels.Add(this.ribbonPanel5);
            this.ribbonTab2.Panels.Add(this.ribbonPanel7);
            this.ribbonTab2.Panels.Add(this.ribbonPanel9);
            this.ribbonTab2.Tag = null;
            resources.ApplyResources(this.ribbonTab2, "ribbonTab2");
            // 
            // ribbonPanel2
            // 
            this.ribbonPanel2.ButtonMoreVisible = false;
            this.ribbonPanel2.Items.Add(this.ribbonAbout);
            this.ribbonPanel2.Items.Add(this.ribbonLiveUpdater);
            this.ribbonPanel2.Items.Add(this.ribbonSeparator2);
            this.ribbonPanel2.Items.Add(this.ribbonDiagnostics);
            this.ribbonPanel2.Items.Add(this.ribSystemLogs);
            this.ribbonPanel2.Tag = null;
            resources.ApplyResources(this.ribbonPanel2, "ribbonPanel2");
            // 
            // ribbonAbout
            // 
            // 
            // 
            // 
            this.ribbonAbout.AltKey = null;
            this.ribbonAbout.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonAbout.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonAbout.Image = global::BrareLia.Properties.Resources.help80;
            this.ribbonAbout.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonAbout.SmallImage")));
            this.ribbonAbout.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonAbout.Tag = null;
            resources.ApplyResources(this.ribbonAbout, "ribbonAbout");
            // 
            // 
            // 
            this.ribbonAbout.ToolTipImage = null;
            this.ribbonAbout.ToolTipTitle = null;
            this.ribbonAbout.Click += new System.EventHandler(this.ribtnAboutUS_Click);
            // 
            // ribbonLiveUpdater
            // 
            // 
            // 
            // 
            this.ribbonLiveUpdater.AltKey = null;
            this.ribbonLiveUpdater.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonLiveUpdater.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonLiveUpdater.Image = global::BrareLia.Properties.Resources.Update80;
            this.ribbonLiveUpdater.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonLiveUpdater.SmallImage")));
            this.ribbonLiveUpdater.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonLiveUpdater.Tag = null;
            resources.ApplyResources(this.ribbonLiveUpdater, "ribbonLiveUpdater");
            // 
            // 
            // 
            this.ribbonLiveUpdater.ToolTipImage = null;
            this.ribbonLiveUpdater.ToolTipTitle = null;
            this.ribbonLiveUpdater.Click += new System.EventHandler(this.ribtnCheckUpdate_Click);
            // 
            // ribbonSeparator2
            // 
            // 
            // 
            // 
            this.ribbonSeparator2.AltKey = null;
            this.ribbonSeparator2.Image = null;
            this.ribbonSeparator2.Tag = null;
            resources.ApplyResources(this.ribbonSeparator2, "ribbonSeparator2");
            // 
            // 
            // 
            this.ribbonSeparator2.ToolTipImage = null;
            this.ribbonSeparator2.ToolTipTitle = null;
            // 
            // ribbonDiagnostics
            // 
            // 
            // 
            // 
            this.ribbonDiagnostics.AltKey = null;
            this.ribbonDiagnostics.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonDiagnostics.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonDiagnostics.Image = global::BrareLia.Properties.Resources.configure64;
            this.ribbonDiagnostics.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonDiagnostics.SmallImage")));
            this.ribbonDiagnostics.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonDiagnostics.Tag = null;
            resources.ApplyResources(this.ribbonDiagnostics, "ribbonDiagnostics");
            // 
            // 
            // 
            this.ribbonDiagnostics.ToolTipImage = null;
            this.ribbonDiagnostics.ToolTipTitle = null;
            this.ribbonDiagnostics.Click += new System.EventHandler(this.ribtnDiagnostics_Click);
            // 
            // ribSystemLogs
            // 
            // 
            // 
            // 
            this.ribSystemLogs.AltKey = null;
            this.ribSystemLogs.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribSystemLogs.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribSystemLogs.Image = global::BrareLia.Properties.Resources.SystemLog;
            this.ribSystemLogs.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribSystemLogs.SmallImage")));
            this.ribSystemLogs.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribSystemLogs.Tag = null;
            resources.ApplyResources(this.ribSystemLogs, "ribSystemLogs");
            // 
            // 
            // 
            this.ribSystemLogs.ToolTipImage = null;
            this.ribSystemLogs.ToolTipTitle = null;
            this.ribSystemLogs.Click += new System.EventHandler(this.rbtnPath_Click);
            // 
            // ribbonLanguagePanel
            // 
            this.ribbonLanguagePanel.ButtonMoreVisible = false;
            this.ribbonLanguagePanel.Items.Add(this.ribLanguage);
            this.ribbonLanguagePanel.Tag = null;
            resources.ApplyResources(this.ribbonLanguagePanel, "ribbonLanguagePanel");
            // 
            // ribLanguage
            // 
            // 
            // 
            // 
            this.ribLanguage.AltKey = null;
            this.ribLanguage.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribLanguage.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribLanguage.Image = global::BrareLia.Properties.Resources.Globalization1;
            this.ribLanguage.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribLanguage.SmallImage")));
            this.ribLanguage.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribLanguage.Tag = null;
            resources.ApplyResources(this.ribLanguage, "ribLanguage");
            // 
            // 
            // 
            this.ribLanguage.ToolTipImage = null;
            this.ribLanguage.ToolTipTitle = null;
            this.ribLanguage.Click += new System.EventHandler(this.ribLanguage_Click);
            // 
            // ribbonPanel3
            // 
            this.ribbonPanel3.ButtonMoreVisible = false;
            this.ribbonPanel3.Items.Add(this.BtnDriver);
            this.ribbonPanel3.Tag = null;
            resources.ApplyResources(this.ribbonPanel3, "ribbonPanel3");
            // 
            // BtnDriver
            // 
            // 
            // 
            // 
            this.BtnDriver.AltKey = null;
            this.BtnDriver.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.BtnDriver.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.BtnDriver.Image = global::BrareLia.Properties.Resources.applications60;
            this.BtnDriver.SmallImage = ((System.Drawing.Image)(resources.GetObject("BtnDriver.SmallImage")));
            this.BtnDriver.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.BtnDriver.Tag = null;
            resources.ApplyResources(this.BtnDriver, "BtnDriver");
            // 
            // 
            // 
            this.BtnDriver.ToolTipImage = null;
            this.BtnDriver.ToolTipTitle = null;
            this.BtnDriver.Click += new System.EventHandler(this.ribbonBtnDriver_Click);
            // 
            // ribbonPanel5
            // 
            this.ribbonPanel5.ButtonMoreVisible = false;
            this.ribbonPanel5.Items.Add(this.ribbonRegister);
            this.ribbonPanel5.Tag = null;
            resources.ApplyResources(this.ribbonPanel5, "ribbonPanel5");
            // 
            // ribbonRegister
            // 
            // 
            // 
            // 
            this.ribbonRegister.AltKey = null;
            this.ribbonRegister.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonRegister.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonRegister.Image = global::BrareLia.Properties.Resources.scan60;
            this.ribbonRegister.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonRegister.SmallImage")));
            this.ribbonRegister.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonRegister.Tag = null;
            resources.ApplyResources(this.ribbonRegister, "ribbonRegister");
            // 
            // 
            // 
            this.ribbonRegister.ToolTipImage = null;
            this.ribbonRegister.ToolTipTitle = null;
            this.ribbonRegister.Click += new System.EventHandler(this.ribbonRegister_Click);
            // 
            // ribbonPanel7
            // 
            this.ribbonPanel7.ButtonMoreVisible = false;
            this.ribbonPanel7.Items.Add(this.ribbonTool);
            this.ribbonPanel7.Tag = null;
            resources.ApplyResources(this.ribbonPanel7, "ribbonPanel7");
            // 
            // ribbonTool
            // 
            // 
            // 
            // 
            this.ribbonTool.AltKey = null;
            this.ribbonTool.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonTool.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonTool.Image = global::BrareLia.Properties.Resources.ToolBox;
            this.ribbonTool.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonTool.SmallImage")));
            this.ribbonTool.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonTool.Tag = null;
            resources.ApplyResources(this.ribbonTool, "ribbonTool");
            // 
            // 
            // 
            this.ribbonTool.ToolTipImage = null;
            this.ribbonTool.ToolTipTitle = null;
            this.ribbonTool.Click += new System.EventHandler(this.ribbonTool_Click);
            // 
            // ribbonPanel9
            // 
            this.ribbonPanel9.ButtonMoreVisible = false;
            this.ribbonPanel9.Items.Add(this.ribbonHelp);
            this.ribbonPanel9.Tag = null;
            resources.ApplyResources(this.ribbonPanel9, "ribbonPanel9");
            // 
            // ribbonHelp
            // 
            // 
            // 
            // 
            this.ribbonHelp.AltKey = null;
            this.ribbonHelp.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonHelp.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonHelp.Image = ((System.Drawing.Image)(resources.GetObject("ribbonHelp.Image")));
            this.ribbonHelp.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonHelp.SmallImage")));
            this.ribbonHelp.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonHelp.Tag = null;
            resources.ApplyResources(this.ribbonHelp, "ribbonHelp");
            // 
            // 
            // 
            this.ribbonHelp.ToolTipImage = null;
            this.ribbonHelp.ToolTipTitle = null;
            this.ribbonHelp.Click += new System.EventHandler(this.ribbonHelp_Click);
            // 
            // pnlControls
            // 
            this.pnlControls.Controls.Add(this.pnlContent);
            this.pnlControls.Controls.Add(this.splitter1);
            this.pnlControls.Controls.Add(this.meterPanel);
            resources.ApplyResources(this.pnlControls, "pnlControls");
            this.pnlControls.Name = "pnlControls";
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.pnlChart);
            this.pnlContent.Controls.Add(this.pnlTopPressureDrop);
            this.pnlContent.Controls.Add(this.pnlTop2);
            this.pnlContent.Controls.Add(this.lblChartXTitle);
            this.pnlContent.Controls.Add(this.pnlTop);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Name = "pnlContent";
            // 
            // pnlChart
            // 
            resources.ApplyResources(this.pnlChart, "pnlChart");
            this.pnlChart.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlChart.Controls.Add(this.lblDemo);
            this.pnlChart.Controls.Add(this.btnLeakLogStart);
            this.pnlChart.Controls.Add(this.btnLeakStart);
            this.pnlChart.Controls.Add(this.btnLeakStop);
            this.pnlChart.Controls.Add(this.btnLeakLogStop);
            this.pnlChart.Name = "pnlChart";
            // 
            // lblDemo
            // 
            resources.ApplyResources(this.lblDemo, "lblDemo");
            this.lblDemo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblDemo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDemo.ForeColor = System.Drawing.Color.LightCoral;
            this.lblDemo.Name = "lblDemo";
            // 
            // btnLeakLogStart
            // 
            this.btnLeakLogStart.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.btnLeakLogStart, "btnLeakLogStart");
            this.btnLeakLogStart.Name = "btnLeakLogStart";
            this.btnLeakLogStart.UseVisualStyleBackColor = false;
            this.btnLeakLogStart.Click += new System.EventHandler(this.btnLeakLogStart_Click);
            // 
            // btnLeakStart
            // 
            this.btnLeakStart.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.btnLeakStart, "btnLeakStart");
            this.btnLeakStart.Name = "btnLeakStart";
            this.btnLeakStart.UseVisualStyleBackColor = false;
            this.btnLeakStart.Click += new System.EventHandler(this.btnLeakStart_Click);
            // 
            // btnLeakStop
            // 
            this.btnLeakStop.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.btnLeakStop, "btnLeakStop");
            this.btnLeakStop.Name = "btnLeakStop";
            this.btnLeakStop.UseVisualStyleBackColor = false;
            this.btnLeakStop.Click += new System.EventHandler(this.btnLeakEnd_Click);
            // 
            // btnLeakLogStop
            // 
            this.btnLeakLogStop.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.btnLeakLogStop, "btnLeakLogStop");
            this.btnLeakLogStop.Name = "btnLeakLogStop";
            this.btnLeakLogStop.UseVisualStyleBackColor = false;
            this.btnLeakLogStop.Click += new System.EventHandler(this.btnLeakLogStop_Click);
            // 
            // pnlTopPressureDrop
            // 
            this.pnlTopPressureDrop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlTopPressureDrop.Controls.Add(this.panel2);
            this.pnlTopPressureDrop.Controls.Add(this.panel3);
            resources.ApplyResources(this.pnlTopPressureDrop, "pnlTopPressureDrop");
            this.pnlTopPressureDrop.Name = "pnlTopPressureDrop";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnLeakStart2,
            this.btnLeakStop2});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnLeakStart2
            // 
            resources.ApplyResources(this.btnLeakStart2, "btnLeakStart2");
            this.btnLeakStart2.Image = global::BrareLia.Properties.Resources.LeakStart;
            this.btnLeakStart2.Margin = new System.Windows.Forms.Padding(10);
            this.btnLeakStart2.Name = "btnLeakStart2";
            this.btnLeakStart2.Click += new System.EventHandler(this.btnLeakStart_Click);
            // 
            // btnLeakStop2
            // 
            resources.ApplyResources(this.btnLeakStop2, "btnLeakStop2");
            this.btnLeakStop2.Image = global::BrareLia.Properties.Resources.LeakStop;
            this.btnLeakStop2.Margin = new System.Windows.Forms.Padding(10);
            this.btnLeakStop2.Name = "btnLeakStop2";
            this.btnLeakStop2.Click += new System.EventHandler(this.btnLeakEnd_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblLeakTestTime);
            this.panel3.Controls.Add(this.lblCurrentPValue);
            this.panel3.Controls.Add(this.lblLeakPressureDrop_Header);
            this.panel3.Controls.Add(this.label11);
            this.panel3.Controls.Add(this.lblLeakPressureDrop);
            this.panel3.Controls.Add(this.lblPressureLeakageRate_Header);
            this.panel3.Controls.Add(this.lblPressureLeakageRate);
            this.panel3.Controls.Add(this.btnPressureLeakageRateUnit);
            this.panel3.Controls.Add(this.llLeakInitialPValue_Header);
            this.panel3.Controls.Add(this.label14);
            this.panel3.Controls.Add(this.lblLeakTargetValue);
            this.panel3.Controls.Add(this.llLeakInitialPValue);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lblLeakTestTime
            // 
            this.lblLeakTestTime.BackColor = System.Drawing.Color.AliceBlue;
            this.lblLeakTestTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblLeakTestTime, "lblLeakTestTime");
            this.lblLeakTestTime.Name = "lblLeakTestTime";
            // 
            // lblCurrentPValue
            // 
            this.lblCurrentPValue.BackColor = System.Drawing.Color.AliceBlue;
            this.lblCurrentPValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblCurrentPValue, "lblCurrentPValue");
            this.lblCurrentPValue.Name = "lblCurrentPValue";
            // 
            // lblLeakPressureDrop_Header
            // 
            this.lblLeakPressureDrop_Header.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblLeakPressureDrop_Header, "lblLeakPressureDrop_Header");
            this.lblLeakPressureDrop_Header.ForeColor = System.Drawing.Color.Black;
            this.lblLeakPressureDrop_Header.Name = "lblLeakPressureDrop_Header";
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.Name = "label11";
            // 
            // lblLeakPressureDrop
            // 
            this.lblLeakPressureDrop.BackColor = System.Drawing.Color.AliceBlue;
            resources.ApplyResources(this.lblLeakPressureDrop, "lblLeakPressureDrop");
            this.lblLeakPressureDrop.Name = "lblLeakPressureDrop";
            // 
            // lblPressureLeakageRate_Header
            // 
            this.lblPressureLeakageRate_Header.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPressureLeakageRate_Header, "lblPressureLeakageRate_Header");
            this.lblPressureLeakageRate_Header.ForeColor = System.Drawing.Color.Black;
            this.lblPressureLeakageRate_Header.Name = "lblPressureLeakageRate_Header";
            // 
            // lblPressureLeakageRate
            // 
            this.lblPressureLeakageRate.BackColor = System.Drawing.Color.AliceBlue;
            resources.ApplyResources(this.lblPressureLeakageRate, "lblPressureLeakageRate");
            this.lblPressureLeakageRate.Name = "lblPressureLeakageRate";
            // 
            // btnPressureLeakageRateUnit
            // 
            resources.ApplyResources(this.btnPressureLeakageRateUnit, "btnPressureLeakageRateUnit");
            this.btnPressureLeakageRateUnit.Name = "btnPressureLeakageRateUnit";
            this.btnPressureLeakageRateUnit.UseVisualStyleBackColor = true;
            this.btnPressureLeakageRateUnit.Click += new System.EventHandler(this.btnPressureLeakageRateUnit_Click);
            // 
            // llLeakInitialPValue_Header
            // 
            this.llLeakInitialPValue_Header.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.llLeakInitialPValue_Header, "llLeakInitialPValue_Header");
            this.llLeakInitialPValue_Header.ForeColor = System.Drawing.Color.Black;
            this.llLeakInitialPValue_Header.Name = "llLeakInitialPValue_Header";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.Name = "label14";
            // 
            // lblLeakTargetValue
            // 
            this.lblLeakTargetValue.BackColor = System.Drawing.Color.AliceBlue;
            resources.ApplyResources(this.lblLeakTargetValue, "lblLeakTargetValue");
            this.lblLeakTargetValue.Name = "lblLeakTargetValue";
            // 
            // llLeakInitialPValue
            // 
            this.llLeakInitialPValue.BackColor = System.Drawing.Color.AliceBlue;
            resources.ApplyResources(this.llLeakInitialPValue, "llLeakInitialPValue");
            this.llLeakInitialPValue.Name = "llLeakInitialPValue";
            // 
            // pnlTop2
            // 
            resources.ApplyResources(this.pnlTop2, "pnlTop2");
            this.pnlTop2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlTop2.Name = "pnlTop2";
            // 
            // lblChartXTitle
            // 
            resources.ApplyResources(this.lblChartXTitle, "lblChartXTitle");
            this.lblChartXTitle.Name = "lblChartXTitle";
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            this.pnlTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlTop.Controls.Add(this.lblAvgValue);
            this.pnlTop.Controls.Add(this.lblMinValue);
            this.pnlTop.Controls.Add(this.lblMaxValue);
            this.pnlTop.Controls.Add(this.label3);
            this.pnlTop.Controls.Add(this.label2);
            this.pnlTop.Controls.Add(this.label1);
            this.pnlTop.Controls.Add(this.lblMoreInfo);
            this.pnlTop.Controls.Add(this.lblUnit);
            this.pnlTop.Controls.Add(this.txtStatus);
            this.pnlTop.Controls.Add(this.txtRange);
            this.pnlTop.Controls.Add(this.txtSN);
            this.pnlTop.Controls.Add(this.lblStatus);
            this.pnlTop.Controls.Add(this.lblRange);
            this.pnlTop.Controls.Add(this.lblSN);
            this.pnlTop.Controls.Add(this.lblPressureValue);
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Name = "pnlTop";
            // 
            // lblAvgValue
            // 
            this.lblAvgValue.BackColor = System.Drawing.Color.AliceBlue;
            resources.ApplyResources(this.lblAvgValue, "lblAvgValue");
            this.lblAvgValue.Name = "lblAvgValue";
            // 
            // lblMinValue
            // 
            this.lblMinValue.BackColor = System.Drawing.Color.AliceBlue;
            resources.ApplyResources(this.lblMinValue, "lblMinValue");
            this.lblMinValue.Name = "lblMinValue";
            // 
            // lblMaxValue
            // 
            this.lblMaxValue.BackColor = System.Drawing.Color.AliceBlue;
            resources.ApplyResources(this.lblMaxValue, "lblMaxValue");
            this.lblMaxValue.Name = "lblMaxValue";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Name = "label1";
            // 
            // lblMoreInfo
            // 
            this.lblMoreInfo.BackColor = System.Drawing.Color.AliceBlue;
            this.lblMoreInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblMoreInfo, "lblMoreInfo");
            this.lblMoreInfo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMoreInfo.Name = "lblMoreInfo";
            // 
            // lblUnit
            // 
            resources.ApplyResources(this.lblUnit, "lblUnit");
            this.lblUnit.Name = "lblUnit";
            // 
            // txtStatus
            // 
            resources.ApplyResources(this.txtStatus, "txtStatus");
            this.txtStatus.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            // 
            // txtRange
            // 
            resources.ApplyResources(this.txtRange, "txtRange");
            this.txtRange.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtRange.Name = "txtRange";
            this.txtRange.ReadOnly = true;
            // 
            // txtSN
            // 
            resources.ApplyResources(this.txtSN, "txtSN");
            this.txtSN.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtSN.Name = "txtSN";
            this.txtSN.ReadOnly = true;
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // lblRange
            // 
            resources.ApplyResources(this.lblRange, "lblRange");
            this.lblRange.Name = "lblRange";
            // 
            // lblSN
            // 
            resources.ApplyResources(this.lblSN, "lblSN");
            this.lblSN.Name = "lblSN";
            // 
            // lblPressureValue
            // 
            this.lblPressureValue.BackColor = System.Drawing.Color.AliceBlue;
            this.lblPressureValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblPressureValue, "lblPressureValue");
            this.lblPressureValue.Name = "lblPressureValue";
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // meterPanel
            // 
            this.meterPanel.AllowDrop = true;
            resources.ApplyResources(this.meterPanel, "meterPanel");
            this.meterPanel.BackColor = System.Drawing.Color.Transparent;
            this.meterPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.meterPanel.Name = "meterPanel";
            this.meterPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.meterPanel_DragDrop);
            this.meterPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.meterPanel_DragEnter);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pnlWelcome
            // 
            this.pnlWelcome.BackgroundImage = global::BrareLia.Properties.Resources.bgDarkBule;
            resources.ApplyResources(this.pnlWelcome, "pnlWelcome");
            this.pnlWelcome.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlWelcome.Controls.Add(this.chkWelcome);
            this.pnlWelcome.Controls.Add(this.label7);
            this.pnlWelcome.Controls.Add(this.label6);
            this.pnlWelcome.Controls.Add(this.label5);
            this.pnlWelcome.Controls.Add(this.panel1);
            this.pnlWelcome.Name = "pnlWelcome";
            // 
            // chkWelcome
            // 
            resources.ApplyResources(this.chkWelcome, "chkWelcome");
            this.chkWelcome.BackColor = System.Drawing.Color.Transparent;
            this.chkWelcome.Name = "chkWelcome";
            this.chkWelcome.UseVisualStyleBackColor = false;
            this.chkWelcome.CheckedChanged += new System.EventHandler(this.chkWelcome_CheckedChanged);
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BrareLia.Properties.Resources.question2;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslCount,
            this.tsslMode,
            this.tsslTrailDemoDaysLeft,
            this.tsslVersion});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusStrip1.SizingGrip = false;
            // 
            // tsslCount
            // 
            this.tsslCount.Name = "tsslCount";
            resources.ApplyResources(this.tsslCount, "tsslCount");
            // 
            // tsslMode
            // 
            this.tsslMode.Name = "tsslMode";
            resources.ApplyResources(this.tsslMode, "tsslMode");
            this.tsslMode.Spring = true;
            // 
            // tsslTrailDemoDaysLeft
            // 
            this.tsslTrailDemoDaysLeft.ActiveLinkColor = System.Drawing.Color.MediumBlue;
            this.tsslTrailDemoDaysLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsslTrailDemoDaysLeft, "tsslTrailDemoDaysLeft");
            this.tsslTrailDemoDaysLeft.IsLink = true;
            this.tsslTrailDemoDaysLeft.LinkVisited = true;
            this.tsslTrailDemoDaysLeft.Name = "tsslTrailDemoDaysLeft";
            this.tsslTrailDemoDaysLeft.VisitedLinkColor = System.Drawing.Color.Blue;
            this.tsslTrailDemoDaysLeft.Click += new System.EventHandler(this.ribbonRegister_Click);
            // 
            // tsslVersion
            // 
            this.tsslVersion.Name = "tsslVersion";
            resources.ApplyResources(this.tsslVersion, "tsslVersion");
            // 
            // ribbonButton1
            // 
            // 
            // 
            // 
            this.ribbonButton1.AltKey = null;
            this.ribbonButton1.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton1.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButton1.Image = global::BrareLia.Properties.Resources.cancel64;
            this.ribbonButton1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.SmallImage")));
            this.ribbonButton1.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButton1.Tag = null;
            resources.ApplyResources(this.ribbonButton1, "ribbonButton1");
            // 
            // 
            // 
            this.ribbonButton1.ToolTipImage = null;
            this.ribbonButton1.ToolTipTitle = null;
            // 
            // ribbonPanel6
            // 
            this.ribbonPanel6.Tag = null;
            resources.ApplyResources(this.ribbonPanel6, "ribbonPanel6");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            this.Controls.Add(this.pnlControls);
            this.Controls.Add(this.pnlWelcome);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.ribbon1);
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MaximumSizeChanged += new System.EventHandler(this.Window_Resize);
            this.MinimumSizeChanged += new System.EventHandler(this.Window_Resize);
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.LocationChanged += new System.EventHandler(this.Window_Resize);
            this.SizeChanged += new System.EventHandler(this.Window_Resize);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.pnlControls.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlChart.ResumeLayout(false);
            this.pnlChart.PerformLayout();
            this.pnlTopPressureDrop.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlWelcome.ResumeLayout(false);
            this.pnlWelcome.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
