/*
 * Builds the on-screen panel for one RTC gauge. The panel holds one row per usable channel, plus a
 * combined row when two or more channels qualify, and it drives logging from the bottom buttons.
 * Each poll passes the channel list, temperature unit and all channel readings to
 * UpdateChannelItemListUI or UpdateChannelItemListUIXX. Those reconcile the rows through
 * AddOrDeleteControlBuChannelInfos, clear every chart when the unit changes, push the readings
 * into the rows and the four shared point sources, then advance CollectCount and the progress bar.
 * The log state lives in btnLog.Tag as "1" or "0". Row selection decides which chart host
 * ExposedHost returns and which value is raised through OnShowMultiValue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Diagnostics;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.Forms;
using BrareLia.IOComm;
using Selbera.Comm.Devices.ATCU.Data;
using BrareLia.Controls;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Points;
using T02_Tips;

namespace BrareLia.Module
{
	public class RTCMeter : MultiUcMeterBase
	{
	/// <summary>
	/// These three switches are overwritten on every UpdateChannelItemListUI call. The value,
	/// row-chart and large-chart update routines read them to decide whether to show text and
	/// whether to add chart points.
	/// </summary>
	private bool ShowText = true;
	private bool ShowChart = true;
	private bool ShowGaintChart = true;
	/// <summary>
	/// Copied from the isNeedLog argument of UpdateChannelItemListUI on each poll.
	/// </summary>
	public bool IsNeedLog = false;
	private bool _IsRecollected = false;
	public bool IsRecollected
	{
	get
	{
	return _IsRecollected;
	}
	// Setting this to true while logging turns the log indicator off through
	// OnLogFlagChanging(false), so any change to the row layout ends a running log. Setting it to
	// false leaves the log state untouched.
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
	public DateTime CurrentLogTime { get; set; }
	/// <summary>
	/// Holds the temperature unit from the latest poll. When the incoming unit differs, the update
	/// methods reset CollectCount and clear all chart data, because points in different units would
	/// share one axis.
	/// </summary>
	public string CurrentTUnit = "";
	/// <summary>
	/// Replaced with the large-chart host of whichever row becomes selected in
	/// SetChildControlSelected or SetChildControlSelectedIfNotSelectedOne.
	/// </summary>
	private ElementHost _ExposedHost = new ElementHost();
	public ElementHost ExposedHost
	{
	get
	{
	return _ExposedHost;
	}
	set
	{
	_ExposedHost = value;
	}
	}
	public RTCDataPicker DataPickerInstance { get; set; }
	/// <summary>
	/// Raised at the start of Log and cleared in the finally blocks of Log and ReCollect, so it is
	/// false again even when those throw.
	/// </summary>
	private bool _Waitting = false; 
	public bool Waitting
	{
	get
	{
	return _Waitting;
	}
	set
	{
	_Waitting = value;
	}
	}
	public RTCScanHelper Helper { get; set; }
	/// <summary>
	/// The widths and colours are handed to each RTCSingleItem when it is created. Initialize
	/// replaces the four colours with seeded random ones before any row exists.
	/// </summary>
	private int INILineWidth = 2;
	private int EXTLineWidth = 2;
	private int CH1LineWidth = 2;
	private int CH2LineWidth = 2;
	private System.Windows.Media.Color INILineColor = System.Windows.Media.Colors.Red;
	private System.Windows.Media.Color EXTLineColor = System.Windows.Media.Colors.Pink;
	private System.Windows.Media.Color CH1LineColor = System.Windows.Media.Colors.Green;
	private System.Windows.Media.Color CH2LineColor = System.Windows.Media.Colors.Blue;
	public RTCMeter()
	{
	InitializeComponent();
	Initialize();
	}
	/// <summary>
	/// Chains to the parameterless constructor, so InitializeComponent and Initialize run first and
	/// the four point sources exist before rows are made. The gauge's MachineInstance must be an
	/// RTCMachine: otherwise the as-cast yields null and reading DeviceInstance throws.
	/// </summary>
	public RTCMeter(Gauge gauge)
	: this()
	{
	MeterInfo = gauge;
	this.Width = 454;
	Helper = new RTCScanHelper((MeterInfo.MachineInstance as RTCMachine).DeviceInstance);
	DataPickerInstance = new RTCDataPicker(this);
	MeterInfo.DeviceProfile = new BizLogic.DeviceProfile(gauge);
	MeterInfo.SetMeterControl(this);
	LblModule.Text = LangService.Resources["UcMeter_Model"] + ": " + gauge.GaugeType;
	LblSN.Text = LangService.Resources["UcMeter_SN_Multi"] + ": " + gauge.SN;
	LblRange.Text = LangService.Resources["UcMeter_Range"] + ": " + gauge.Range;
	LblState.Text = LangService.Resources["UcMeter_Status"] + ": " + LangService.Resources[gauge.Status.ToString()];
	// User painting with double buffering cuts flicker when the gradient in pnlInfo_Paint is
	// redrawn on resize and refresh.
	this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
	this.UpdateStyles();
	}
	private void btnSet_Click(object sender, EventArgs e)
	{
	OpenSettingsForm(0);
	}
	private void btnUpload_Click(object sender, EventArgs e)
	{
	frm670Upload frm = new frm670Upload(MeterInfo);
	frm.ShowDialog();
	}
	private void RTCMeter_Load(object sender, EventArgs e)
	{
	}
	private void btnLog_Click(object sender, EventArgs e)
	{
	// Logging is refused unless at least one RTCSingleItem in the module panel is marked
	// IsSelectedToRecord.
	bool selectedone = false;
	foreach (Control item in PanelToPutAllModule.Controls)
	{
	if (item is RTCSingleItem)
	{
	if ((item as RTCSingleItem).IsSelectedToRecord)
	{
	selectedone = true;
	break;
	}
	}
	}
	if (selectedone == false)
	{
	MessageBox.Show(LangService.Resources["NoModuleToSelect"]
	, LangService.Resources["Info"], System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
	return;
	}
	if (!Selected)
	{
	SelectMe();
	}
	// The name dialog only appears when starting a log. Cancelling it stores an empty record name,
	// but logging still starts below.
	if (!LogFlag && DataPickerInstance.IsRecordName)
	{
	frmRecordNameEditor frm = new frmRecordNameEditor(MeterInfo.GaugeType, true);
	frm.ShowDialog();
	if (frm.DialogResult == System.Windows.Forms.DialogResult.OK)
	{
	DataPickerInstance.RecordName = frm.RecordName;
	}
	else
	{
	DataPickerInstance.RecordName = string.Empty;
	}
	}
	// Toggles the log: it starts when off and stops when on.
	Log(!LogFlag);
	}
	/// <summary>
	/// Initialize and the row builders attach this handler to every descendant control, so a click
	/// anywhere inside the meter selects it.
	/// </summary>
	private void label6_Click(object sender, EventArgs e)
	{
	if (!Selected)
	{
	SelectMe();
	SetChildControlSelected(this);
	}
	}
	private void btnClear_Click(object sender, EventArgs e)
	{
	// Clears the counter and the chart data without changing the log state, unlike Log(true),
	// which also resets the progress bar and the start time.
	CollectCount = 0;
	GaintAndSmallChartsClear();
	}
	private void btnExport_Click(object sender, EventArgs e)
	{
	if (!Selected) SelectMe();
	// Export is blocked while a log is running.
	if (LogFlag)
	{
	MessageBox.Show(LangService.Resources["ExportWaitPrompt"],
	LangService.Resources["Info"], System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
	return;
	}
	frmDataManager frm = new frmDataManager(MeterInfo.SN);
	frm.ShowDialog();
	}
	public override void SelectMe()
	{
	if (InvokeRequired)
	{
	Invoke(new NoParameterDelegate(SelectMe));
	return;
	}
	// _Selected is set only after ApplyChartStyle has run. The refresh repaints the left panel so
	// pnlInfo_Paint draws the selected gradient. At the end, a row is selected if none is.
	MainForm.SelectedUcMeter = this;
	textBox1.Focus();
	textBox1.Select();
	this.ActiveControl = textBox1;
	ApplyChartStyle(true);
	_Selected = true;
	PanelDeviceLeft.Refresh();
	SetChildControlSelectedIfNotSelectedOne();
	}
	private void ShowLargeFontPressureValue(Gauge pGauge)
	{
	// Raises the large value only for the meter that is currently selected.
	if (Selected)
	{
	OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
	}
	}
	public override bool LogFlagGetFunction()
	{
	// The tag is "1" while logging. InitializeComponent sets it to "0", and OnLogFlagChanging is
	// the only method here that changes it.
	return btnLog.Tag.ToString().Equals("1");
	}
	public override void OnLogFlagChanging(bool logflag)
	{
	if (InvokeRequired)
	{
	Invoke(new SetLogValueDelegate(OnLogFlagChanging), new object[] { logflag });
	return;
	}
	// The progress bar is visible only while logging, and only when the collect settings set a
	// test time. Otherwise it stays hidden even during a log.
	btnLog.Tag = logflag ? "1" : "0";
	if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
	{
	progressBarEx1.Visible = logflag;
	}
	else
	progressBarEx1.Visible = false;
	if (logflag)
	{
	btnLog.Image = Properties.Resources.ballred;
	progressBarEx1.Minimum = 0;
	// Here the bar's range is the total in seconds, starting again from zero each time the
	// indicator is turned on.
	progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
	progressBarEx1.Value = 0;
	}
	else
	{
	btnLog.Image = Properties.Resources.ballgreen;
	}
	}
	public override void Log(bool startup)
	{
	if (InvokeRequired)
	{
	Invoke(new SetLogValueDelegate(Log), new object[] { startup });
	return;
	}
	// A start is ignored unless the gauge is Online. A stop is always carried out, so a log can be
	// ended while the gauge is offline.
	if (MeterInfo.Status != BizLogic.MeterStatus.Online && startup)
	{
	return;
	}
	try
	{
	Waitting = true;
	if (startup)
	{
	// ReCollect clears the counter and every chart before the new log's start time is stamped. The
	// pressure sum is reset to NaN and the unit dictionary is rebuilt.
	ReCollect();
	progressBarEx1.Minimum = 0;
	// Integer division truncates to whole minutes before scaling. For example, 3600 s gives 60 *
	// 100 = 6000, and 90 s gives 1 * 100 = 100.
	progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds / 60 * 100;
	progressBarEx1.Value = 0;
	DataPickerInstance.StartDateTime = DateTime.Now;
	MeterInfo.Sum = double.NaN;
	MeterInfo.InitPressureUnitDict();
	// If a log was already running, MeasureID is reset to 0 and the picker logs once here. It then
	// logs again after LogFlag is set below, so a restart calls DataPickerInstance.Log twice.
	if (LogFlag)
	{
	DataPickerInstance.MeasureID = 0;
	DataPickerInstance.Log();
	}
	}
	LogFlag = startup;
	if (LogFlag)
	{
	DataPickerInstance.Log();
	}
	else
	{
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
	public override void SelectedSetFunction()
	{
	PanelDeviceLeft.Refresh();
	}
	public override void RefreshBasicInfo()
	{
	if (this.InvokeRequired)
	{
	this.Invoke(new RefreshBasicInfoDelegate(RefreshBasicInfo));
	}
	else
	{
	PanelDeviceLeft.Refresh();
	}
	}
	public override void Start()
	{
	// Collection itself is run by the picker. This meter only receives the results through the
	// update methods below.
	DataPickerInstance.Start();
	}
	/// <summary>
	/// Marshals onto the UI thread because it clears controls. Failures are written to the log and
	/// not rethrown, and Waitting is always cleared afterwards.
	/// </summary>
	public override void ReCollect()
	{
	if (InvokeRequired)
	{
	Invoke(new NoParameterDelegate(ReCollect));
	return;
	}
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
	/// <summary>
	/// A fixed seed gives the same colour on every run, so each channel keeps its colour and every
	/// meter uses the same four. Each component is 0 to 254, because Next(255) excludes 255.
	/// </summary>
	private System.Windows.Media.Color GetRandomColor(int iSeed = 10)
	{
	Random RandomNum_First = new Random(iSeed);
	int int_Red = RandomNum_First.Next(255);
	int int_Green = RandomNum_First.Next(255);
	int int_Blue = RandomNum_First.Next(255);
	int x = 0;
	// Redraws up to five times while the colour is light. For example, (200, 180, 150) sums to
	// 530, which is over 450, so it is redrawn. If the fifth redraw is still light, that colour is
	// kept.
	while (int_Red + int_Green + int_Blue > 450 && x < 5)
	{
	int_Red = RandomNum_First.Next(255);
	int_Green = RandomNum_First.Next(255);
	int_Blue = RandomNum_First.Next(255);
	x++;
	}
	return System.Windows.Media.Color.FromRgb((Byte)int_Red, (Byte)int_Green, (Byte)int_Blue);
	}
	private void pnlInfo_Paint(object sender, PaintEventArgs e)
	{
	System.Drawing.Graphics g = e.Graphics;
	Rectangle rect = new Rectangle(0, 0, PanelDeviceLeft.Width, PanelDeviceLeft.Height);
	// A selected meter gets a vertical gradient. An unselected one is filled with an alpha of 0,
	// so the background shows through.
	if (Selected)
	{
	using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, BrareLia.Base.MyColors.PanelOverflowBackgroundPressed
	, BrareLia.Base.MyColors.PanelOverflowBackgroundSelectedSouth, 90F))
	{
	g.FillRectangle(brush, rect);
	}
	}
	else
	{
	using (System.Drawing.Brush brush = new SolidBrush(System.Drawing.Color.FromArgb(0, System.Drawing.Color.Green)))
	{
	g.FillRectangle(brush, rect);
	}
	}
	int shiftSN;
	int shiftRange;
	int shiftRow;
	int shiftCol;
	// Each offset falls back to 0 when its language resource does not parse as an integer.
	if (!int.TryParse(LangService.Resources["UcMeter_SN_DIFF"], out shiftSN))
	{
	shiftSN = 0;
	}
	if (!int.TryParse(LangService.Resources["UcMeter_ROW_DIFF"], out shiftRow))
	{
	shiftRow = 0;
	}
	if (!int.TryParse(LangService.Resources["UcMeter_COL_DIFF"], out shiftCol))
	{
	shiftCol = 0;
	}
	if (!int.TryParse(LangService.Resources["UcMeter_Status_DIFF"], out shiftRange))
	{
	shiftRange = 0;
	}
	string str = MeterInfo.Status.ToString();
	// The buttons are enabled or disabled on every repaint. RefreshBasicInfo and
	// SelectedSetFunction refresh this panel, so a status change shows on the buttons on the next
	// repaint.
	if (MeterInfo.Status == BrareLia.BizLogic.MeterStatus.Online)
	{
	btnLog.Enabled = true;
	btnSet.Enabled = true;
	btnClear.Enabled = true;
	btnUpload.Enabled = true;
	str = LangService.Resources["OnlineStatus"];
	}
	else
	{
	btnLog.Enabled = false;
	btnSet.Enabled = false;
	btnClear.Enabled = false;
	btnUpload.Enabled = false;
	str = LangService.Resources["Offlinestatus"];
	}
	}
	private List<RTCSingleItem> GetRTCSingleControls()
	{
	List<RTCSingleItem> returnListControl = new List<RTCSingleItem>();
	foreach (Control item in PanelToPutAllModule.Controls)
	{
	if (item is RTCSingleItem)
	returnListControl.Add(item as RTCSingleItem);
	}
	// The list is returned in the reverse of the current Controls order. BringToFront calls in
	// AddOrDeleteControlBuChannelInfos change that order, and index 0 is the default row picked in
	// SetChildControlSelectedIfNotSelectedOne.
	returnListControl.Reverse();
	return returnListControl;
	}
	/// <summary>
	/// Unlike GetRTCSingleControls, this keeps the Controls order. Callers that want one combined
	/// row take index 0.
	/// </summary>
	public List<RTCMultiItem> GetRTCMixControls()
	{
	List<RTCMultiItem> returnListControl = new List<RTCMultiItem>();
	foreach (Control ct in PanelToPutAllModule.Controls)
	{
	if (ct is RTCMultiItem)
	returnListControl.Add(ct as RTCMultiItem);
	}
	return returnListControl;
	}
	private void AdjustChartShowRectangular(ChartView chart, string unit)
	{
	// The axis title is assigned only when it differs, which avoids setting the chart title on
	// every sample.
	if (chart.LeftTitleText != unit)
	{
	chart.LeftTitleText = unit;
	}
	}
	private void AdjustChartShowRectangular(ChartView chart)
	{
	}
	private void UpdateAllGaintChartValue(RTCSingleItem control, AllElectricityData data, string unit)
	{
	// Picks the reading by channel type and item kind. INT uses ADTemperature and EXT uses PV. For
	// CH1 and CH2, Electricity and ElectircityAndPulse use PV with the passed unit, Pulse uses PV
	// with no unit, and any other kind uses SV with its own SVUnit. A null reading becomes NaN,
	// which IsValidDouble rejects, so no point is added.
	RTCChannelItme item = control.ChartParaInistance.ChannelItem;
	switch (item.ChannelType)
	{
	case T01ChannelType.INT:
	if (IsValidDouble(data.ADTemperature))
	{
	UpdateGaintChartValue(control, SourceGaintINT, data.ADTemperature, unit, ShowText, ShowGaintChart);
	}
	break;
	case T01ChannelType.CH1:
	if (item.ChannelItem == ElectricityItemType.Electricity || item.ChannelItem == ElectricityItemType.ElectircityAndPulse)
	{
	if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV))
	{
	UpdateGaintChartValue(control, SourceGaintCH1, data.CH1.PV == null ? double.NaN : (double)data.CH1.PV, unit, ShowText, ShowGaintChart);
	}
	}
	else if (item.ChannelItem == ElectricityItemType.Pulse)
	{
	if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV))
	{
	//Not show no unit for common pulse
	UpdateGaintChartValue(control, SourceGaintCH1, data.CH1.PV == null ? double.NaN : (double)data.CH1.PV, "", ShowText, ShowGaintChart);
	}
	}
	else
	{
	if (IsValidDouble(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV))
	{
	UpdateGaintChartValue(control, SourceGaintCH1, data.CH1.SV == null ? double.NaN : (double)data.CH1.SV,data.CH1.SVUnit.Display, ShowText, ShowGaintChart);
	}
	}
	break;
	case T01ChannelType.CH2:
	if (item.ChannelItem == ElectricityItemType.Electricity || item.ChannelItem == ElectricityItemType.ElectircityAndPulse)
	{

	if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV))
	{
	UpdateGaintChartValue(control, SourceGaintCH2, data.CH2.PV == null ? double.NaN : (double)data.CH2.PV, unit, ShowText, ShowGaintChart);
	}
	}
	else if (item.ChannelItem == ElectricityItemType.Pulse)
	{
	if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV))
	{
	UpdateGaintChartValue(control, SourceGaintCH2, data.CH2.PV == null ? double.NaN : (double)data.CH2.PV, "", ShowText, ShowGaintChart);
	}
	}
	else
	{
	if (IsValidDouble(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV))
	{
	UpdateGaintChartValue(control, SourceGaintCH2, data.CH2.SV == null ? double.NaN : (double)data.CH2.SV,data.CH2.SVUnit.Display, ShowText, ShowGaintChart);
	}
	}
	break;
	case T01ChannelType.EXT:
	if (IsValidDouble(data.EXT.PV == null ? double.NaN : (double)data.EXT.PV))
	{
	UpdateGaintChartValue(control, SourceGaintEXT, data.EXT.PV == null ? double.NaN : (double)data.EXT.PV, unit, ShowText, ShowGaintChart);
	}
	break;
	default:
	break;
	}
	}
	/// <summary>
	/// Rejects NaN and both infinities, so that no such point reaches the charts or the running
	/// statistics.
	/// </summary>
	private bool IsValidDouble(double value)
	{
	if (double.IsNaN(value) || double.IsInfinity(value))
	{
	return false;
	}
	else
	return true;
	}
	//text: Current Value show or not
	//chart: show chart or not
	private void UpdateGaintChartValue(RTCSingleItem control, ObservableDataSource<TimeAxisLineChartPoint> source, double value, string unit = "°C", bool showText = true, bool showGaintChart = true)
	{
	// The axis title follows the unit of the latest value, so a Pulse row shows no title.
	if (control.GaintChart.LeftTitleText != unit)
	{
	control.GaintChart.LeftTitleText = unit;
	}
	ChartView chart = control.GaintChart;
	DateTime currentTime = DateTime.Now;
	// An empty source marks the start of a series. For example, OriTime 10:00:00 and a point at
	// 10:00:05 give a TimeLong of 5 s. Clearing the sources therefore restarts the time axis.
	if (source.Collection.Count == 0)
	{
	chart.OriTime = currentTime;
	}
	var newPoint = new TimeAxisLineChartPoint
	{
	TimeAt = currentTime,
	TimeLong = currentTime - chart.OriTime,
	YValue = value
	};

	if (showGaintChart)
	{
	if (InvokeRequired)
	{
	// The point collection backs a hosted chart, so it is only changed on the UI thread.
	Invoke(new MethodInvoker(() =>
	{
	source.Collection.Add(newPoint);
	}));
	}
	else
	{
	source.Collection.Add(newPoint);
	}
	}
	// The statistics are keyed on the point count, so they only advance when a point was added
	// above. The first point seeds min, max, sum and average. Later points update them, for
	// example 10 then 12 gives a sum of 22 and an average of 22 / 2 = 11, rounded to the channel's
	// decimal places.
	if (source != null && source.Collection.Count == 1)
	{
	control.AvgValue = control.SumValue = control.MinValue = control.MaxValue = value;
	}
	else if ((source != null) && (source.Collection.Count > 1))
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
	control.AvgValue = Math.Round(control.SumValue / source.Collection.Count
	, control.ChartParaInistance.ChannelItem.Decimal
	);
	}
	// The value is raised for display only when this row is selected, the meter is selected and
	// text display is on.
	if (((control.IsSelected && Selected) && showText))
	{
	string valueStr = RTCSingleItem.Round(value, control.ChartParaInistance.ChannelItem.Decimal);
	OnShowMultiValue(valueStr, unit, this);
	}
	}
	public RTCSingleItem GetSelectedCommonControl()
	{
	// Returns the first selected row in the reversed order, or null when no row is selected.
	RTCSingleItem retrunControl = null;
	List<RTCSingleItem> renovateControls = GetRTCSingleControls();
	foreach (RTCSingleItem item in renovateControls)
	{
	if (item.IsSelected)
	{
	retrunControl = item;
	break;
	}
	}
	return retrunControl;
	}
	private void AddOrDeleteControlBuChannelInfos(List<RTCChannelItme> newList)
	{
	// The flag is cleared first so that it only reflects changes made in this call. Clearing it
	// does not touch logging.
	IsRecollected = false;
	if (PanelToPutAllModule.Controls.Count == 0) // 如果第一次添加，则需重新采集calculate
	{
	List<RTCChartPara> listNeedToCreatFix = new List<RTCChartPara>();
	// First build: one row per item, each taking the selection in turn. Every item must be INT,
	// EXT, CH1 or CH2, otherwise CreatControlByTemp returns null and the row setup throws.
	for (int i = 0; i < newList.Count; i++)
	{
	RTCChartPara para = null;
	AddRTCSingleControlToThis(newList[i], out para);
	listNeedToCreatFix.Add(para);
	}
	List<RTCChannelItme> fixedChannelItems = null;
	if (IsFiexdControlsShow(newList, out fixedChannelItems))
	{
	// The combined row gets only the chart parameters whose channel item qualified in
	// IsFiexdControlsShow. For example, with INT, EXT and a CH1 Pulse item, it gets INT and EXT.
	listNeedToCreatFix = listNeedToCreatFix.Where(t => fixedChannelItems.Contains(t.ChannelItem)).ToList();
	RTCMultiItem fix = new RTCMultiItem(this, listNeedToCreatFix);
	fix.Dock = System.Windows.Forms.DockStyle.Top;
	fix.Height = SingleControlHeight;
	AddEventToAllControlsClick(fix, label6_Click);
	PanelToPutAllModule.Controls.Add(fix);
	SetChildControlSelected(fix);
	PanelToPutAllModule.Height += SingleControlHeight;
	}
	else
	{
	List<RTCMultiItem> fixedControls = GetRTCMixControls();
	if (fixedControls != null && fixedControls.Count > 0)
	{
	for (int i = 0; i < fixedControls.Count; i++)
	{
	PanelToPutAllModule.Controls.Remove(fixedControls[i]);
	}
	}
	}
	CollectCount = 0;
	// Setting this to true stops any running log through the property setter.
	IsRecollected = true;
	}
	else
	{
	// 如果不是第一次添加（原先的item前面已经添加了）的话，则比较原先的：如果少了则删除掉，如果多了则添加	
	List<RTCSingleItem> deleteList = new List<RTCSingleItem>();
	// Rows whose channel item is no longer reported are collected first, and only then removed, so
	// the panel is not changed while it is being enumerated.
	foreach (RTCSingleItem item in GetRTCSingleControls())
	{
	RTCSingleItem control = item;
	if (!newList.Contains(control.ChartParaInistance.ChannelItem))
	{
	deleteList.Add(control);
	}
	}
	if (deleteList.Count > 0)
	{
	// A removal counts as a change, so the log is stopped and the charts are cleared further down.
	IsRecollected = true;
	List<RTCMultiItem> controlList=GetRTCMixControls();
	RTCMultiItem tempControl = null;
	if (controlList.Count > 0)
	{
	tempControl = controlList[0];
	}
	foreach (RTCSingleItem item in deleteList)
	{
	PanelToPutAllModule.Controls.Remove(item);
	PanelToPutAllModule.Height -= SingleControlHeight;
	// Removing the selected row would leave nothing selected, so a default row is picked after
	// each removal.
	SetChildControlSelectedIfNotSelectedOne();
	if (tempControl != null)
	{
	// The removed channel's zoom data and large-chart line are also taken out of the first
	// combined row.
	tempControl.RemoveZoomChartSource(item.ChartParaInistance.ChannelItem.ChannelType);
	tempControl.RemoveGaintChartLine(item.ChartParaInistance.ChannelItem.ChannelType);
	}
	}
	}
	// Adds a row for each reported item that has none yet, using Equals on the channel item, and
	// counts the addition as a change.
	foreach (RTCChannelItme item in newList)
	{
	bool isExist = false;
	foreach (RTCSingleItem exist in GetRTCSingleControls())
	{
	RTCSingleItem control = exist;
	if (control.ChartParaInistance.ChannelItem.Equals(item))
	{
	isExist = true;
	break;
	}
	}
	if (!isExist)
	{
	IsRecollected = true;
	RTCChartPara para = null;
	AddRTCSingleControlToThis(item, out para);
	}
	}
	List<RTCChannelItme> fixedChannelItems = new List<RTCChannelItme>();
	// A combined row is created only when none exists. One that already exists keeps its original
	// channel set even when the qualifying set changes.
	if (IsFiexdControlsShow(newList, out fixedChannelItems))
	{
	if (GetRTCMixControls().Count <= 0)
	{
	List<RTCChartPara> listNeedToCreatFix = GetRTCSingleControls().Select(t => t.ChartParaInistance).ToList();
	listNeedToCreatFix = listNeedToCreatFix.Where(t => fixedChannelItems.Contains(t.ChannelItem)).ToList();
	RTCMultiItem fix = new RTCMultiItem(this, listNeedToCreatFix);
	fix.Dock = System.Windows.Forms.DockStyle.Top;
	fix.Height = SingleControlHeight;
	AddEventToAllControlsClick(fix, label6_Click);
	PanelToPutAllModule.Controls.Add(fix);
	SetChildControlSelected(fix);
	PanelToPutAllModule.Height += SingleControlHeight;
	CollectCount = 0;
	IsRecollected = true;
	}
	}
	else
	{
	//remove old fixed controls
	List<RTCMultiItem> fixedControls = GetRTCMixControls();
	if (fixedControls != null && fixedControls.Count > 0)
	{
	for (int i = 0; i < fixedControls.Count; i++)
	{
	PanelToPutAllModule.Controls.Remove(fixedControls[i]);
	}
	}
	}
	// Any removal, addition or new combined row in this call restarts the count and empties every
	// chart.
	if (IsRecollected)
	{
	CollectCount = 0;
	GaintAndSmallChartsClear();
	}
	}
	// Each BringToFront moves a control to the front of the z-order, and Dock Top stacks controls
	// by that order. The sequence combined, INT, EXT, CH1, CH2 therefore fixes their stacking,
	// with CH2 ending at index 0.
	if (IsRecollected)
	{
	List<RTCMultiItem> fixedControls = GetRTCMixControls();
	if (fixedControls != null && fixedControls.Count > 0)
	{
	fixedControls[0].BringToFront();
	}
	List<RTCSingleItem> allsigles = GetRTCSingleControls();
	var tmpcontrol = allsigles.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.INT);
	if (tmpcontrol != null)
	{
	tmpcontrol.BringToFront();
	}
	tmpcontrol = allsigles.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.EXT);
	if (tmpcontrol != null)
	{
	tmpcontrol.BringToFront();
	}
	tmpcontrol = allsigles.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.CH1);
	if (tmpcontrol != null)
	{
	tmpcontrol.BringToFront();
	}
	tmpcontrol = allsigles.Find(t => t.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.CH2);
	if (tmpcontrol != null)
	{
	tmpcontrol.BringToFront();
	}
	}
	}
	private void AddRTCSingleControlToThis(RTCChannelItme item, out RTCChartPara para)
	{
	// The out parameter hands back the new row's chart parameters so the first-build path can pass
	// them to the combined row.
	RTCSingleItem control = CreatControlByTemp(item);
	para = control.ChartParaInistance;
	control.Dock = System.Windows.Forms.DockStyle.Top;
	control.Height = SingleControlHeight;
	AddEventToAllControlsClick(control, label6_Click);
	PanelToPutAllModule.Controls.Add(control);
	// The new row takes the selection and the other rows lose it. The module panel grows by
	// SingleControlHeight (170) per row.
	SetChildControlSelected(control);
	PanelToPutAllModule.Height += SingleControlHeight;
	}
	private RTCSingleItem CreatControlByTemp(RTCChannelItme item)
	{
	RTCSingleItem control = null;
	// Each channel type is tied to its own line series, shared point source, width and colour. Any
	// other type, such as Mix, yields null.
	switch (item.ChannelType)
	{
	case T01ChannelType.INT:
	control = new RTCSingleItem(this, sourceChartINT, SourceGaintINT, INILineWidth, INILineColor, item);
	break;
	case T01ChannelType.EXT:
	control = new RTCSingleItem(this, sourceChartEXT, SourceGaintEXT, EXTLineWidth, EXTLineColor, item);
	break;
	case T01ChannelType.CH1:
	control = new RTCSingleItem(this, sourceChartCH1, SourceGaintCH1, CH1LineWidth, CH1LineColor, item);
	break;
	case T01ChannelType.CH2:
	control = new RTCSingleItem(this, sourceChartCH2, SourceGaintCH2, CH2LineWidth, CH2LineColor, item);
	break;
	default:
	break;
	}
	return control;
	}
	private void GaintAndSmallChartsClear()
	{
	List<RTCSingleItem> renovateControls = GetRTCSingleControls();
	// All is used only to visit every row. The lambda always returns true, so no row is skipped.
	renovateControls.All(t =>
	{
	t.Recollect();
	return true;
	});
	List<RTCMultiItem> fixedControls = GetRTCMixControls();
	if (fixedControls.Count > 0)
	{
	// Only the first combined row's zoom data is cleared, matching the single combined row the
	// layout code creates.
	fixedControls[0].CleanZommChartSource(); //clear zoom chart
	}
	SourceGaintINT.Collection.Clear();
	SourceGaintEXT.Collection.Clear();
	SourceGaintCH1.Collection.Clear();
	SourceGaintCH2.Collection.Clear();
	}
	private void UpdateCommonControlsValue(RTCSingleItem control, AllElectricityData data, int count, string unit)
	{
	// Uses the same reading choice as UpdateAllGaintChartValue. An invalid reading passes NaN with
	// text and chart off, and then WrongShow marks the row, instead of silently skipping it.
	RTCChannelItme item = control.ChartParaInistance.ChannelItem;
	switch (item.ChannelType)
	{
	case T01ChannelType.INT:
	if (IsValidDouble(data.ADTemperature))
	{
	control.UpdateValueAndUI(data.ADTemperature, count, unit, ShowText, ShowChart);
	}
	else
	{
	control.UpdateValueAndUI(double.NaN, count, unit, false, false);
	control.WrongShow();
	}
	break;
	case T01ChannelType.CH1:
	if (item.ChannelItem == ElectricityItemType.Electricity || item.ChannelItem == ElectricityItemType.ElectircityAndPulse)
	{
	if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV))
	{
	control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV, count, unit, ShowText, ShowChart);
	}
	else
	{
	control.UpdateValueAndUI(double.NaN, count, unit, false, false);
	control.WrongShow();
	}
	}
	else if (item.ChannelItem == ElectricityItemType.Pulse)
	{
	if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV))
	{
	// Pulse values are shown without a unit.
	control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV, count, "", ShowText, ShowChart);//Pulse for myUnit
	}
	else
	{
	control.UpdateValueAndUI(double.NaN, count, unit, false, false);
	control.WrongShow();
	}
	}
	else
	{
	if (IsValidDouble(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV))
	{
	control.UpdateValueAndUI(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV, count, data.CH1.SVUnit.Display, ShowText, ShowChart);
	}
	else
	{
	control.UpdateValueAndUI(double.NaN, count, unit, false, false);
	control.WrongShow();
	}
	}
	break;
	case T01ChannelType.CH2:
	if (item.ChannelItem == ElectricityItemType.Electricity || item.ChannelItem == ElectricityItemType.ElectircityAndPulse)
	{
	if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV))
	{
	control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV, count, unit, ShowText, ShowChart);
	}
	else
	{
	control.UpdateValueAndUI(double.NaN, count, unit, false, false);
	control.WrongShow();
	}
	}
	else if (item.ChannelItem == ElectricityItemType.Pulse)
	{
	if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV))
	{
	control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV, count, "", ShowText, ShowChart);//Pulse for myUnit
	}
	else
	{
	control.UpdateValueAndUI(double.NaN, count, unit, false, false);
	control.WrongShow();
	}
	}
	else
	{
	if (IsValidDouble(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV))
	{
	control.UpdateValueAndUI(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV, count, data.CH2.SVUnit.Display, ShowText, ShowChart);
	}
	else
	{
	control.UpdateValueAndUI(double.NaN, count, unit, false, false);
	control.WrongShow();
	}
	}
	break;
	case T01ChannelType.EXT:
	if (IsValidDouble(data.EXT.PV == null ? double.NaN : (double)data.EXT.PV))
	{
	control.UpdateValueAndUI(data.EXT.PV == null ? double.NaN : (double)data.EXT.PV, count, unit, ShowText, ShowChart);
	}
	else
	{
	control.UpdateValueAndUI(double.NaN, count, unit, false, false);
	control.WrongShow();
	}
	break;
	default:
	break;
	}
	}
	private void UpdateFixedControlsValue(RTCMultiItem control, RTCChannelItme ChannelItem, AllElectricityData data, int count, string unit, out bool IsOK)
	{
	// The result starts as success and is cleared only when the chosen reading is NaN, infinite or
	// null. A channel type outside the switch leaves it true and updates nothing.
	IsOK = true;
	RTCChannelItme item = ChannelItem;
	switch (item.ChannelType)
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
	if (item.ChannelItem == ElectricityItemType.Electricity || item.ChannelItem == ElectricityItemType.ElectircityAndPulse)
	{
	if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV))
	{
	control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV, count, ChannelItem, ShowChart, unit);
	}
	else
	{
	IsOK = false;
	}
	}
	else if (item.ChannelItem == ElectricityItemType.Pulse)
	{
	if (IsValidDouble(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV))
	{
	control.UpdateValueAndUI(data.CH1.PV == null ? double.NaN : (double)data.CH1.PV, count, ChannelItem, ShowChart, "");//Pulse for myUnit
	}
	else
	{
	IsOK = false;
	}
	}
	else
	{
	if (IsValidDouble(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV))
	{
	control.UpdateValueAndUI(data.CH1.SV == null ? double.NaN : (double)data.CH1.SV, count, ChannelItem, ShowChart, data.CH1.SVUnit.Display);
	}
	else
	{
	IsOK = false;
	}
	}
	break;
	case T01ChannelType.CH2:
	if (item.ChannelItem == ElectricityItemType.Electricity || item.ChannelItem == ElectricityItemType.ElectircityAndPulse)
	{
	if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV))
	{
	control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV, count, ChannelItem, ShowChart, unit);
	}
	else
	{
	IsOK = false;
	}
	}
	else if (item.ChannelItem == ElectricityItemType.Pulse)
	{
	if (IsValidDouble(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV))
	{
	control.UpdateValueAndUI(data.CH2.PV == null ? double.NaN : (double)data.CH2.PV, count, ChannelItem, ShowChart, "");//Pulse for myUnit
	}
	else
	{
	IsOK = false;
	}
	}
	else
	{
	if (IsValidDouble(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV))
	{
	control.UpdateValueAndUI(data.CH2.SV == null ? double.NaN : (double)data.CH2.SV, count, ChannelItem, ShowChart, data.CH2.SVUnit.Display);
	}
	else
	{
	IsOK = false;
	}
	}
	break;
	case T01ChannelType.EXT:
	if (IsValidDouble(data.EXT.PV == null ? double.NaN : (double)data.EXT.PV))
	{
	control.UpdateValueAndUI(data.EXT.PV == null ? double.NaN : (double)data.EXT.PV, count, ChannelItem, ShowChart, unit);
	}
	else
	{
	IsOK = false;
	}
	break;
	default:
	break;
	}
	}
	//Chart
	public System.Windows.Forms.DataVisualization.Charting.Series sourceChartINT { get; set; }
	/// <summary>
	/// The four line series are built in Initialize with the seeded colours and handed to the rows
	/// of the matching channel type.
	/// </summary>
	public System.Windows.Forms.DataVisualization.Charting.Series sourceChartEXT { get; set; }
	public System.Windows.Forms.DataVisualization.Charting.Series sourceChartCH1 { get; set; }
	public System.Windows.Forms.DataVisualization.Charting.Series sourceChartCH2 { get; set; }
	private Microsoft.Research.DynamicDataDisplay.Charts.HorizontalAxis integerAxis = new Microsoft.Research.DynamicDataDisplay.Charts.HorizontalAxis();
	private Microsoft.Research.DynamicDataDisplay.Charts.HorizontalTimeSpanAxis dateTimeAxis = new Microsoft.Research.DynamicDataDisplay.Charts.HorizontalTimeSpanAxis();
	/// <summary>
	/// Each shared point source is passed to the row of its channel type, filled by
	/// UpdateGaintChartValue and emptied by GaintAndSmallChartsClear.
	/// </summary>
	public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintINT { get; set; }
	public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintEXT { get; set; }
	public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintCH1 { get; set; }
	public ObservableDataSource<TimeAxisLineChartPoint> SourceGaintCH2 { get; set; }
	//Chart
	public int CollectCount
	{
	get
	{
	return _CollectCount;
	}
	set
	{
	_CollectCount = value;
	}
	}
	/// <summary>
	/// Static, so every meter instance uses 170 as the height per row and the step by which the
	/// module panel grows or shrinks.
	/// </summary>
	public static int SingleControlHeight = 170;
	/// <summary>
	/// The sample counter, reset to 0 on every clear and incremented once per poll after the values
	/// are pushed.
	/// </summary>
	private int _CollectCount = 0;  //Test Times
	private void Initialize()
	{
	// Runs from the parameterless constructor after InitializeComponent, so the designer controls
	// already exist when the click handler is attached to them.
	this.DataPicker = new SingleDataPickerBase();
	SourceGaintINT = new ObservableDataSource<TimeAxisLineChartPoint>();
	SourceGaintEXT = new ObservableDataSource<TimeAxisLineChartPoint>();
	SourceGaintCH1 = new ObservableDataSource<TimeAxisLineChartPoint>();
	SourceGaintCH2 = new ObservableDataSource<TimeAxisLineChartPoint>();
	// Seeds 1 to 4 replace the default red, pink, green and blue with repeatable random colours,
	// and the series below use the same colours.
	INILineColor = GetRandomColor(1);
	EXTLineColor = GetRandomColor(2);
	CH1LineColor = GetRandomColor(3);
	CH2LineColor = GetRandomColor(4);
	sourceChartINT = InitilizeSeries("INT", INILineColor);
	sourceChartEXT = InitilizeSeries("EXT", EXTLineColor);
	sourceChartCH1 = InitilizeSeries("CH1", CH1LineColor);
	sourceChartCH2 = InitilizeSeries("CH2", CH2LineColor);
	AddEventToAllControlsClick(this, label6_Click);
	}
	private System.Windows.Forms.DataVisualization.Charting.Series InitilizeSeries(string name, System.Windows.Media.Color color)
	{
	System.Windows.Forms.DataVisualization.Charting.Series sourceChart = new System.Windows.Forms.DataVisualization.Charting.Series(name);
	sourceChart.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
	sourceChart.BorderWidth = 1;
	// Converts the media colour to a drawing colour from its RGB only, so the series is drawn
	// opaque.
	sourceChart.Color = System.Drawing.Color.FromArgb((int)color.R, (int)color.G, (int)color.B);
	sourceChart.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
	return sourceChart;
	}
	/// <summary>
	/// Recurses through every descendant, but does not attach to the control that is passed in.
	/// Calling it twice on the same tree attaches the handler twice.
	/// </summary>
	public static void AddEventToAllControlsClick(System.Windows.Forms.Control control, EventHandler K)
	{

	if (control.Controls != null && control.Controls.Count > 0)
	{
	foreach (System.Windows.Forms.Control item in control.Controls)
	{
	item.Click += K;
	AddEventToAllControlsClick(item, K);
	}
	}
	}
	//Add line graphics if not exist
	private void AddLineIfNotExist(ChartView chart, ObservableDataSource<TimeAxisLineChartPoint> pointSource, System.Windows.Media.Color lineColor, double lineThickness, string description)
	{
	// Line names act as keys. The source is emptied only when its line is first added, so it
	// starts without old points.
	if (!chart.Lines.Exists(t => t.Name.Equals(description)))
	{
	pointSource.Collection.Clear();
	chart.AddLineGraph(pointSource, lineColor, lineThickness, description);
	}
	}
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
	#region Settings Panel Code
	private void OpenSettingsForm(int defaultSelectedTabPage)
	{
	if (!Selected) SelectMe();
	frmCollectSetting setting = new frmCollectSetting(MeterInfo);
	setting.SelectedTabPage = defaultSelectedTabPage;
	// After OK, a change of interval while logging restarts collection, which clears the data but
	// keeps the log running. Any other OK reapplies the chart style. Cancel changes nothing.
	if (setting.ShowDialog() == DialogResult.OK)
	{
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
	#endregion
	public void RemoveDevice(string serialNumber)
	{
	// Passes this gauge's port along with the serial number to the removal callback.
	OnRemoveFun(serialNumber, MeterInfo.PortName);
	}
	#region RTC Spec function
	//For update channelItemList Num and Vaule
	public void UpdateChannelItemListUI(string thisUnitT, AllElectricityData allData, double timeValue, List<RTCChannelItme> newChannelList, bool showText,
	bool showChart, bool showGaint, bool isNeedLog)
	{
	// The display switches are stored before any update so the value routines see this poll's
	// choices. Each UI step is marshalled separately onto the UI thread: the layout is reconciled
	// first, then a default row is selected, and only then are the values pushed.
	ShowText = showText;
	ShowChart = showChart;
	ShowGaintChart = showGaint;
	IsNeedLog = isNeedLog;
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	AddOrDeleteControlBuChannelInfos(newChannelList);
	}));
	}
	else
	{
	AddOrDeleteControlBuChannelInfos(newChannelList);
	}
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	SetChildControlSelectedIfNotSelectedOne();
	}));
	}
	else
	{
	SetChildControlSelectedIfNotSelectedOne();
	}
	// A unit change resets the counter, clears all charts and turns the log indicator off, so a
	// log never mixes units.
	if (!thisUnitT.Equals(CurrentTUnit))
	{
	CurrentTUnit = thisUnitT;
	CollectCount = 0;
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	GaintAndSmallChartsClear();
	}));
	}
	else
	{
	GaintAndSmallChartsClear();
	}
	{
	if (LogFlag)
	{
	OnLogFlagChanging(false);
	}
	}
	}
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	UpdateSmallAndGainthartValue(allData, thisUnitT);
	}));
	}
	else
	{
	UpdateSmallAndGainthartValue(allData, thisUnitT);
	}
	// 更新测试次数和测试时间
	CollectCount++;
	if (LogFlag && this.DataPicker != null && this.DataPicker.CollectSetting != null && !this.DataPicker.CollectSetting.NoSetTestTime)
	{
	// Values outside the bar's range are skipped instead of clamped. For example, timeValue 3725.6
	// rounds to 3726 for the bar, but truncates to 3725 for the tooltip: 1 hour, 2 minutes and 5
	// seconds, shown as 00:01:02:05 with the day field fixed at 00.
	int progressValue = (int)Math.Round(timeValue, 0);
	if (progressValue >= progressBarEx1.Minimum && progressValue <= progressBarEx1.Maximum)
	{
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	progressBarEx1.Value = progressValue;
	}));
	}
	else
	{
	progressBarEx1.Value = progressValue;
	}
	//日志时间显示日时分秒
	int timespan = (int)timeValue;
	int hour = timespan / 3600;
	int minute = (timespan - hour * 3600) / 60;
	int second = timespan - hour * 3600 - minute * 60;
	string tip = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"]
	, this.DataPicker.CollectSetting.TotalDays
	, this.DataPicker.CollectSetting.TotalHours
	, this.DataPicker.CollectSetting.TotalMinutes));
	tip += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}"
	, LangService.Resources["ElapsedTime"]
	, hour
	, minute
	, second);
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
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
	// Processes pending window messages so repaints and clicks are handled before returning. Event
	// handlers can therefore run in the middle of this polling call.
	Application.DoEvents();
	}
	public void SetNoValueShow()
	{
	// Marks every single-channel row as having no valid value, for example when a poll fails.
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	List<RTCSingleItem> renovateControls = GetRTCSingleControls();
	foreach (RTCSingleItem item in renovateControls)
	{
	item.WrongShow();
	}
	}));
	}
	else
	{
	List<RTCSingleItem> renovateControls = GetRTCSingleControls();
	foreach (RTCSingleItem item in renovateControls)
	{
	item.WrongShow();
	}
	}
	}
	public void SetOnOfflineShow(bool IsOnline)
	{
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	// Coming online only re-enables the meter. It does not restart a log.
	if (IsOnline)
	{
	if (!Enabled)
	{
	Enabled = true;
	}
	}
	else
	{
	// Going offline keeps the log indicator on unless IsCheckStopLogOffline is set. Re-raising it
	// through OnLogFlagChanging(true) resets the progress bar to 0 and its range to the total
	// seconds.
	if (LogFlag && !IsCheckStopLogOffline)
	{
	OnLogFlagChanging(true);
	}
	else
	{
	OnLogFlagChanging(false);
	}
	if (Enabled)
	{
	Enabled = false;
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
	Enabled = true;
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
	if (Enabled)
	{
	Enabled = false;
	}
	}
	}
	}
	public void UpdateChannelItemListUIXX(double timeValue, List<RTCChannelItme> newChannelList, string thisUnitT, AllElectricityData allData)
	{
	// CH1 and CH2 items of kind None are removed from the caller's own list, so the caller sees
	// the shorter list afterwards.
	var tempList = newChannelList.Where(t => t.ChannelItem == ElectricityItemType.None
	&& (t.ChannelType == T01ChannelType.CH1
	|| t.ChannelType == T01ChannelType.CH2)).ToList();
	foreach (var item in tempList)
	{
	newChannelList.Remove(item);
	}
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	AddOrDeleteControlBuChannelInfos(newChannelList);
	}));
	}
	else
	{
	AddOrDeleteControlBuChannelInfos(newChannelList);
	}
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	SetChildControlSelectedIfNotSelectedOne();
	}));
	}
	else
	{
	SetChildControlSelectedIfNotSelectedOne();
	}
	// if per unit changed
	if (!thisUnitT.Equals(CurrentTUnit))
	{
	CurrentTUnit = thisUnitT;
	CollectCount = 0;
	//Update small Cahrt and Gaint Chart
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	GaintAndSmallChartsClear();
	}));
	}
	else
	{
	GaintAndSmallChartsClear();
	}
	}
	if (InvokeRequired)
	{
	Invoke(new MethodInvoker(() =>
	{
	UpdateSmallAndGainthartValue(allData, thisUnitT);
	}));
	}
	else
	{
	UpdateSmallAndGainthartValue(allData, thisUnitT);
	}
	// 更新测试次数和测试时间
	CollectCount++;
	if (LogFlag && this.DataPicker != null && this.DataPicker.CollectSetting != null && !this.DataPicker.CollectSetting.NoSetTestTime)
	{
	int progressValue = (int)Math.Round(timeValue, 0);
	if (progressValue >= progressBarEx1.Minimum && progressValue <= progressBarEx1.Maximum)
	{
	progressBarEx1.Value = progressValue;
	//日志时间显示日时分秒
	int timespan = (int)timeValue;
	int hour = timespan / 3600;
	int minute = (timespan - hour * 3600) / 60;
	int second = timespan - hour * 3600 - minute * 60;
	string tip = string.Format(string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"]
	, this.DataPicker.CollectSetting.TotalDays
	, this.DataPicker.CollectSetting.TotalHours
	, this.DataPicker.CollectSetting.TotalMinutes));
	tip += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}"
	, LangService.Resources["ElapsedTime"]
	, hour
	, minute
	, second);
	toolTip1.SetToolTip(progressBarEx1, tip);
	}
	}
	}
	public List<Tuple<RTCChannelItme, string, string, int, int, int>> GetChannelItemWithIDIDic()
	{
	List<Tuple<RTCChannelItme, string, string, int, int, int>> allChannelList = new List<Tuple<RTCChannelItme, string, string, int, int, int>>();
	// Collects only the rows marked for recording, in Controls order. UpdateID is called before
	// each row's ID is read. Each tuple carries the channel item, ID, unit and the large-chart
	// line colour's red, green and blue.
	foreach (var tmpControl in PanelToPutAllModule.Controls)
	{
	if (tmpControl is RTCSingleItem && (tmpControl as RTCSingleItem).IsSelectedToRecord)
	{
	(tmpControl as RTCSingleItem).UpdateID();
	Tuple<RTCChannelItme, string, string, int, int, int> item = new Tuple<RTCChannelItme, string, string, int, int, int>(
	(tmpControl as RTCSingleItem).ChartParaInistance.ChannelItem,
	(tmpControl as RTCSingleItem).ID,
	(tmpControl as RTCSingleItem).Unit,
	(tmpControl as RTCSingleItem).ChartParaInistance.GaintChartLineColor.R,
	(tmpControl as RTCSingleItem).ChartParaInistance.GaintChartLineColor.G,
	(tmpControl as RTCSingleItem).ChartParaInistance.GaintChartLineColor.B);
	allChannelList.Add(item);
	}
	}
	return allChannelList;
	}
	//Use the helper.
	//test can communicate
	public bool IsCanGetValidChannelInfo(out List<RTCChannelItme> newChannelList, out string tUnit)
	{
	// The out values are reset first, so callers always get a list and a unit string.
	tUnit = string.Empty;
	newChannelList = new List<RTCChannelItme>();
	try
	{
	// Fails when the helper reports failure, when it throws (the error is logged at debug level),
	// or when nothing is left after CH1 and CH2 items of kind None are dropped.
	if (!Helper.GetAllOnlineChannels(out newChannelList, out tUnit))
	{
	return false;
	}
	var tempList = newChannelList.Where(t => t.ChannelItem == ElectricityItemType.None
	&& (t.ChannelType == T01ChannelType.CH1
	|| t.ChannelType == T01ChannelType.CH2)).ToList();
	foreach (var item in tempList)
	{
	newChannelList.Remove(item);
	}
	if (newChannelList.Count == 0)
	{
	return false;
	}
	else
	return true;
	}
	catch (Exception ex)
	{
	LogWrapper.Debug(ex.ToString());
	return false;
	}
	}
	public bool IsCanGetAllChnnelsData(out AllElectricityData result)
	{
	// A fresh result is assigned before the helper call. Any exception is logged at debug level
	// and reported as false.
	result = new AllElectricityData();
	try
	{
	return Helper.GetAllChannelsData(out result);
	}
	catch (Exception ex)
	{
	LogWrapper.Debug(ex.ToString());
	return false;
	}
	}
	public bool IsCanGetUnit(out string result)
	{
	// Starts from degrees Celsius before asking the helper. Any exception is logged and reported
	// as false.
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
	/// 判断通道是否需要重新采集
	/// </summary>
	public bool IsNeedChangeControlToRecollect(List<RTCChannelItme> newList)
	{
	// Mirrors the checks in AddOrDeleteControlBuChannelInfos without changing anything. It reports
	// true for a removed channel, an added channel, or a missing combined row that should exist.
	// An empty panel reports false.
	if (PanelToPutAllModule.Controls.Count == 0)
	{
	return false;
	}
	else
	{
	List<RTCSingleItem> deleteList = new List<RTCSingleItem>();
	foreach (RTCSingleItem item in GetRTCSingleControls())
	{
	RTCSingleItem control = item;
	if (!newList.Contains(control.ChartParaInistance.ChannelItem))
	{
	deleteList.Add(control);
	}
	}
	if (deleteList.Count > 0)
	{
	return true;
	}
	foreach (RTCChannelItme item in newList)
	{
	bool isExist = false;
	foreach (RTCSingleItem exist in GetRTCSingleControls())
	{
	RTCSingleItem control = exist;
	if (control.ChartParaInistance.ChannelItem.Equals(item))
	{
	isExist = true;
	break;
	}
	}
	if (!isExist)
	{
	return true;
	}
	}
	//检测三个复合控件的状态
	List<RTCChannelItme> fixedChannelItems = new List<RTCChannelItme>();
	if (IsFiexdControlsShow(newList, out fixedChannelItems))
	{
	if (GetRTCMixControls().Count <= 0)
	{
	return true;
	}
	}
	return false;
	}
	}
	//每个通道更新显示的数值信息
	private void UpdateSmallAndGainthartValue(AllElectricityData allData, string unit)
	{
	//Update commonControls and update commonControlsChart
	foreach (RTCSingleItem item in GetRTCSingleControls())
	{
	RTCSingleItem control = item;
	// Mix rows take no direct readings. Each other row updates its value, its large chart and then
	// every combined row with its own channel, so a combined row gets one update per row per poll.
	if (control.ChartParaInistance.ChannelItem.ChannelType == T01ChannelType.Mix)
	{
	continue;
	}
	UpdateCommonControlsValue(control, allData, CollectCount, unit);
	//update Commom's chart
	UpdateAllGaintChartValue(control, allData, unit);
	AdjustChartShowRectangular(control.GaintChart);
	//update mix control
	foreach (RTCMultiItem item1 in GetRTCMixControls())
	{
	RTCMultiItem control1 = item1;
	bool IsOK = true;
	UpdateFixedControlsValue(control1, control.ChartParaInistance.ChannelItem, allData, CollectCount, unit, out IsOK);
	}
	}
	//Adjust Mix Chart height   
	foreach (RTCMultiItem item in GetRTCMixControls())
	{
	RTCMultiItem control = item;
	// The combined rows' charts are adjusted only when the matching display switch is on.
	if (ShowChart)
	{
	control.AdjustChartDisplay();
	}
	if (ShowGaintChart)
	{
	AdjustChartShowRectangular(control.GaintChart, unit);
	}
	}
	}
	//判断三个固定的控件是否显示
	private bool IsFiexdControlsShow(List<RTCChannelItme> list, out List<RTCChannelItme> fixedChannelItems)
	{
	// INT and EXT always qualify. CH1 and CH2 qualify only as Electricity or ElectircityAndPulse.
	// At least two are needed: INT plus a CH1 Pulse item gives one, so false, while INT plus EXT
	// gives true.
	fixedChannelItems = new List<RTCChannelItme>();
	foreach (RTCChannelItme item in list)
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
	if (item.ChannelItem == ElectricityItemType.ElectircityAndPulse || item.ChannelItem == ElectricityItemType.Electricity)
	{
	fixedChannelItems.Add(item);
	}
	break;
	case T01ChannelType.CH2:
	if (item.ChannelItem == ElectricityItemType.ElectircityAndPulse || item.ChannelItem == ElectricityItemType.Electricity)
	{
	fixedChannelItems.Add(item);
	}
	break;
	default:
	break;
	}
	}
	return fixedChannelItems.Count > 1;
	}
	private bool IsFixedControlExist(out RTCMultiItem control)
	{
	// Returns the first combined row in Controls order, with control left null when there is none.
	control = null;
	bool exist = false;
	foreach (var tmpControl in PanelToPutAllModule.Controls)
	{
	if (tmpControl is RTCMultiItem)
	{
	exist = true;
	control = tmpControl as RTCMultiItem;
	break;
	}
	}
	return exist;
	}
	public void SetChildControlSelected(UcMeterBase control)
	{
	// For the meter itself, only the change is raised. For a row that is not yet selected, it is
	// highlighted, its host is exposed and its rounded value is raised, while every other row is
	// cleared. Combined rows are always cleared in that case. For a combined row that is not yet
	// selected, the single rows are cleared and it takes the selection.
	if (control is RTCMeter)
	{
	SelectedItemChangedFun();
	}
	else if (control is RTCSingleItem)
	{
	List<RTCSingleItem> renovateControls = GetRTCSingleControls();
	if (renovateControls != null && renovateControls.Count > 0)
	{
	foreach (RTCSingleItem item in renovateControls)
	{
	if ((control as RTCSingleItem).ChartParaInistance.ChannelItem == item.ChartParaInistance.ChannelItem)
	{
	if (!(control as RTCSingleItem).IsSelected)
	{
	item.SelectedFormEffect();
	ExposedHost = item.GaintCahrtHost;
	SelectedItemChangedFun();
	string valueStr = RTCSingleItem.Round((control as RTCSingleItem).Value, (control as RTCSingleItem).ChartParaInistance.ChannelItem.Decimal);
	OnShowMultiValue(valueStr, (control as RTCSingleItem).Unit, this);
	}
	}
	else
	{
	item.NoSelectedFormEffect();
	}
	}
	}
	GetRTCMixControls().All(t =>
	{
	t.NoSelectedFormEffect();
	return true;
	});
	}
	else if (control is RTCMultiItem)
	{
	if (!(control as RTCMultiItem).IsSelected)
	{
	GetRTCSingleControls().All(t =>
	{
	t.NoSelectedFormEffect();
	return true;
	});
	(control as RTCMultiItem).SelectedFormEffect();
	ExposedHost = (control as RTCMultiItem).GaintCahrtHost;
	SelectedItemChangedFun();
	}
	}
	// Always repaints the header so the meter's own highlight matches.
	PanelDeviceLeft.Refresh();
	}
	public void SetChildControlSelectedIfNotSelectedOne()
	{
	bool exist = false;
	// The foreach casts each child to UcMeterBase, so the module panel must hold only such
	// controls.
	foreach (UcMeterBase item in PanelToPutAllModule.Controls)
	{
	if (item is RTCSingleItem)
	{
	if ((item as RTCSingleItem).IsSelected)
	{
	exist = true;
	break;
	}
	}
	else if (item is RTCMultiItem)
	{
	if ((item as RTCMultiItem).IsSelected)
	{
	exist = true;
	break;
	}
	}
	}
	if (!exist)
	{
	// When nothing is selected, the first row of the reversed list is chosen. A combined row is
	// never picked as the default.
	var tmpControls = GetRTCSingleControls();
	if (tmpControls.Count > 0)
	{
	tmpControls[0].SelectedFormEffect();
	ExposedHost = tmpControls[0].GaintCahrtHost;
	SelectedItemChangedFun();
	}
	}
	}
	#endregion RTC Spec function
	#region From Comps
	protected override void Dispose(bool disposing)
	{
	// The container owns the tooltip made in InitializeComponent, so disposing it releases that as
	// well.
	if (disposing && (components != null))
	{
	components.Dispose();
	}
	base.Dispose(disposing);
	}
	private System.ComponentModel.IContainer components = null;
	private BrareLia.Controls.PlainBackgroundPainter plainBackgroundPainter1;
	private BrareLia.Controls.PlainBorderPainter plainBorderPainter1;
	private BrareLia.Controls.PlainProgressPainter plainProgressPainter1;
	private System.Windows.Forms.ToolTip toolTip1;
	private System.Windows.Forms.TextBox textBox1;
	private BrareLia.Controls.ProgressBarEx progressBarEx1;
	private System.Windows.Forms.Panel PanelDevice;
	private System.Windows.Forms.Panel PanelDeviceLeft;
	private System.Windows.Forms.Label LblState;
	private System.Windows.Forms.Label LblRange;
	private System.Windows.Forms.Label LblModule;
	private System.Windows.Forms.Panel PanelBtnsRight;
	private System.Windows.Forms.Label LblSN;
	private System.Windows.Forms.Panel PanelPicture;
	private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	private System.Windows.Forms.Panel PanelBottom;
	private System.Windows.Forms.Panel PanelToPutAllModule;
	private System.Windows.Forms.TableLayoutPanel panelButtons;
	private Controls.ExButton btnLog;
	private Controls.ExButton btnUpload;
	private Controls.ExButton btnExport;
	private Controls.ExButton btnClear;
	private Controls.ExButton btnSet;
	public Color ColorNotSelect = SystemColors.GradientInactiveCaption;
	public Color ColorSelected = SystemColors.GradientActiveCaption;
	/// <summary>
	/// Lays out the designer controls and wires the button clicks. btnLog.Tag starts as "0", which
	/// LogFlagGetFunction reads as not logging.
	/// </summary>
	private void InitializeComponent()
	{
	this.components = new System.ComponentModel.Container();
	BrareLia.Controls.RoundGlossPainter roundGlossPainter1 = new BrareLia.Controls.RoundGlossPainter();
	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrareLia.Module.RTCMeter));
	this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
	this.btnSet = new BrareLia.Controls.ExButton();
	this.btnClear = new BrareLia.Controls.ExButton();
	this.btnExport = new BrareLia.Controls.ExButton();
	this.btnUpload = new BrareLia.Controls.ExButton();
	this.btnLog = new BrareLia.Controls.ExButton();
	this.plainBackgroundPainter1 = new BrareLia.Controls.PlainBackgroundPainter();
	this.plainBorderPainter1 = new BrareLia.Controls.PlainBorderPainter();
	this.plainProgressPainter1 = new BrareLia.Controls.PlainProgressPainter();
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
	// roundGlossPainter1
	// 
	roundGlossPainter1.AlphaHigh = 240;
	roundGlossPainter1.AlphaLow = 0;
	roundGlossPainter1.Color = System.Drawing.Color.Honeydew;
	roundGlossPainter1.Style = BrareLia.Controls.GlossStyle.Both;
	roundGlossPainter1.Successor = null;
	roundGlossPainter1.TaperHeight = 4;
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
	// $this
	// 
	resources.ApplyResources(this, "$this");
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	this.BackColor = System.Drawing.Color.Transparent;
	this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	this.Controls.Add(this.PanelToPutAllModule);
	this.Controls.Add(this.PanelBottom);
	this.Controls.Add(this.PanelDevice);
	this.DoubleBuffered = true;
	this.Name = "RTCMeter";
	this.Load += new System.EventHandler(this.RTCMeter_Load);
	this.PanelBottom.ResumeLayout(false);
	this.panelButtons.ResumeLayout(false);
	this.PanelDevice.ResumeLayout(false);
	this.PanelDeviceLeft.ResumeLayout(false);
	this.PanelDeviceLeft.PerformLayout();
	this.ResumeLayout(false);
	this.PerformLayout();

	}
	#endregion
	}
}
