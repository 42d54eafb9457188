/*
 * Base WinForms user control for gauge panels, giving derived meter controls shared chart
 * constants, virtual hooks and event raisers for value display, removal and selection. Alarm
 * limits are read from the alarm INI file under a section named by the serial number, optionally
 * with a module type appended. They are parsed, converted to the meter's target pressure unit and
 * stored in AlarmUp and AlarmDown, while static helpers draw or clear horizontal alarm lines on
 * WinForms charts and on the main-form data source. Device-side recording runs through
 * SyncDeviceRec, which starts or stops logging on the data picker's machine and tracks success in
 * StartedDeviceRecMark for the later stop. Leak start and stop records are written on background
 * tasks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using BrareLia.Base;
using BrareLia.Model;
using Selbera.Domain.Thermology;
using Selbera.DynamicDataDisplay.Controls.Points;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System.Threading.Tasks;
using System.Threading;
using BrareLia.Forms;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using Selbera.Domain.DataProcessing;
using System.Linq;
using Selbera.Domain;
using System.Drawing;
using BrareLia.Leak;
using BrareLia.Controls;

namespace BrareLia.Module
{
    /// <summary>
    /// GetAlarmShowValue tests this instance against a fixed set of derived meter types to find the
    /// target unit, so a new meter type must be added there to get non-zero alarm values.
    /// </summary>
    public class UcMeterBase : UserControl, IVirtualGauge
    {
        /// <summary>
        /// 定义变量AlarmPointOverRealLimit,决定警戒线在x轴超出rangeXAxis的个数
        /// </summary>
        public static int AlarmPointOverRealLimit = 50;
        /// <summary>
        /// Seconds added to DateTime.Now for the right-hand point of the main-form alarm line in
        /// SetAlarmLineInMainForm; unlike most neighbouring settings this one is per instance.
        /// </summary>
        public int AlarmXaxisPointMainFormDistance = 60;
        /// <summary>
        /// Main form中的线宽
        /// </summary>
        public static int LineWidthInMainForm = 1;
        /// <summary>
        /// Zoom form中的线宽
        /// </summary>
        public static int LineWidthInZoomPicture = 2;
        /// <summary>
        /// X of the second small-chart alarm point; the first sits at X = 0, so the horizontal line
        /// spans any X range the chart is likely to plot.
        /// </summary>
        public static int AlarmXaxisPointSmallChartDistance = 9999999;
        /// <summary>
        /// Resolved once when the type is initialized, so a language change made later does not
        /// update these names.
        /// </summary>
        public static string AlarmLineUpInMainFormName = LangService.Resources["ThresholdUpNameMainForm"];
        public static string upLineName = "SeriesUp";
        public static string downLineName = "SeriesDown";
        public static string AlarmLineDownInMainFormName = LangService.Resources["ThresholdDownNameMainForm"];
        /// <summary>
        /// Media colors serve the DynamicDataDisplay main-form chart, Drawing colors serve the
        /// WinForms charts that IniSeries builds.
        /// </summary>
        public static System.Windows.Media.Color AlarmLineUpColorMainForm = System.Windows.Media.Colors.Navy;
        public static System.Windows.Media.Color AlarmLineDownColorMainForm = System.Windows.Media.Colors.Green;
        public static System.Drawing.Color AlarmLineUpColorZoom = System.Drawing.Color.Navy;
        public static System.Drawing.Color AlarmLineDownColorZoom = System.Drawing.Color.Green;
        public static System.Drawing.Color AlarmFontColor = System.Drawing.Color.Red;
        public static System.Drawing.Color NoAlarmFontColor = System.Drawing.Color.Black;
        public bool IsNeedRefreshAlarm = true;
        public bool IsNeedShowFontTwinkleColor = false;
        public static System.Drawing.Color smallChartDefaultBackColor = System.Drawing.Color.Lavender;
        public static System.Drawing.Color BigChartDefaultBackColor = System.Drawing.Color.White;
        public static System.Drawing.Color TwinkleBackColor = System.Drawing.Color.Red;
        /// <summary>
        /// Read from the profile INI on every get, not cached; the comparison ignores case, and any
        /// value other than "true" gives false.
        /// </summary>
        public virtual bool IsCheckStopLogOffline
        {
            get
            {
                String flag = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath,
                    "OfflineSetting",
                    "IsStopLogOffline");

                if (flag.ToLower().Equals("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #region Properties
        /// <summary>
        /// Both accessors go to virtual methods whose base versions return false and ignore the
        /// value, so a derived meter must override both to keep a real logging state.
        /// </summary>
        public bool LogFlag { get { return LogFlagGetFunction(); } set { OnLogFlagChanging(value); } }

        /// <summary>
        /// The setter stores the value before calling SelectedSetFunction, so the override already
        /// sees the new state; the hook runs even when the value is unchanged.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
                SelectedSetFunction();
            }
        }

        /// <summary>
        /// Limit in the meter's display unit; null means no upper limit is configured. Set by the
        /// CheckAlarmLimit overloads.
        /// </summary>
        public double? AlarmUp { get; set; }

        public double? AlarmDown { get; set; }

        public MainForm MainForm { get; set; }

        public Gauge MeterInfo { get; set; }

        public SingleDataPickerBase DataPicker { get; set; }

        public DataPickerBase DataPickerInstance { get; set; }

        /// <summary>
        /// Set true only after StartDeviceRecord has started device logging; StopDeviceRecord sends
        /// a stop only while it is true and then clears it.
        /// </summary>
        public bool StartedDeviceRecMark { get; set; }

        public virtual bool IsLeakTest { get; set; } = false;

        public virtual bool ConfirmedRecordName { get; set; } = false;

        #endregion
        /// <summary>
        /// Defaults to the moment the control was created and is used as the left end of the
        /// main-form alarm line.
        /// </summary>
        public DateTime DataShowStartTime = DateTime.Now;
        public event SelectedItemChangedDelegate SelectedItemChanged;
        public event SelectedItemDeletedDelegate SelectedItemDeleted;
        public event ShowPressureValueDelegate ShowPressureValue;
        public event RemoveDeviceDelegate OnRemove;
        public bool _Selected = false;

        private System.ComponentModel.IContainer components = null;

        public UcMeterBase()
        {
            InitializeComponent();
        }

        public virtual void StartStopLog()
        {

        }

        /// <summary>
        /// Set recording leak start.
        /// </summary>
        public virtual void SetLeakStartAsynic()
        {
            // Runs on a task, so the method returns before the database write and the caller never
            // sees its exceptions. Nothing is written until the data picker has a last logged
            // sample; that sample's time marks the leak start, together with the current reading
            // and the temperature converted to the software's unit.
            Task.Factory.StartNew(() =>
            {
                if (DataPickerInstance.LastLogData != null)
                {
                    LeakDBHelper.SetLeakStart(
                        this.DataPickerInstance.RecordID,
                        this.DataPickerInstance.LastLogData == null ? DateTime.Now : this.DataPickerInstance.LastLogData.Date,
                        this.MeterInfo.RealValueString,
                        Temperature.ConvertTo(this.MeterInfo.RealTemperature,
                        this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });
        }

        /// <summary>
        /// Set recording leak stop.
        /// </summary>
        public virtual void SetLeakStopAsynic()
        {
            // Mirror of SetLeakStartAsynic that records the leak stop under the same record ID,
            // with the same background execution and the same skip when no sample has been logged.
            Task.Factory.StartNew(() =>
            {
                if (DataPickerInstance.LastLogData != null)
                {
                    LeakDBHelper.SetLeakStop(
                        this.DataPickerInstance.RecordID,
                        this.DataPickerInstance.LastLogData == null ? DateTime.Now : this.DataPickerInstance.LastLogData.Date,
                        this.MeterInfo.RealValueString,
                        Temperature.ConvertTo(this.MeterInfo.RealTemperature,
                        this.MeterInfo.SoftwareTemperatureUnit).Value.ToString());
                }
            });
        }

        /// <summary>
        /// Forwards the text unchanged; the null check keeps a control with no subscriber from
        /// throwing.
        /// </summary>
        public virtual void OnShowMultiValue(string ValueShow, string UnitShow, UcMeterBase meter)
        {
            if (ShowPressureValue != null)
            {
                ShowPressureValue(ValueShow, UnitShow, meter);
            }
        }

        /// <summary>
        /// A NaN reading sends the RealPressure text with an empty unit, otherwise the formatted
        /// value with the target unit. The NaN branch reports the meter argument as sender, the
        /// other branch reports this control.
        /// </summary>
        public virtual void OnShowUcMeTerValue(double RealValue, string RealPressure, string RealValueString, string TargetUnit, UcMeterBase meter)
        {
            if (ShowPressureValue != null)
            {
                if (double.IsNaN(RealValue))
                {
                    ShowPressureValue(RealPressure, "", meter);
                }
                else
                {
                    ShowPressureValue(RealValueString, TargetUnit, this);
                }
            }
        }

        /// <summary>
        /// Raises OnRemove with the device's serial number and port, only when a handler is
        /// attached.
        /// </summary>
        public virtual void OnRemoveFun(String serialNumber, String PortName)
        {
            if (OnRemove != null)
            {
                OnRemove(serialNumber, PortName);
            }
        }

        /// <summary>
        /// Selection events pass this control as the sender.
        /// </summary>
        public virtual void SelectedItemChangedFun()
        {
            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(this);
            }
        }

        public virtual void SelectedItemDeletedFun()
        {
            if (SelectedItemDeleted != null)
            {
                SelectedItemDeleted(this);
            }

        }

        /// <summary>
        /// Base versions of the lifecycle hooks from here to ReCollect do nothing; derived meters
        /// supply the behaviour.
        /// </summary>
        public virtual void ApplyChartStyle(bool reset)
        {
        }

        /// <summary>
        /// Called after resume from offline mode. 
        /// Refresh basic information from device.
        /// </summary>
        public virtual void RefreshBasicInfo()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void SelectMe()
        {

        }

        public virtual void Log(bool startup)
        {
        }

        /// <summary>
        /// Base meters always allow logging to start; overrides can refuse.
        /// </summary>
        public virtual bool CanStartLog()
        {
            return true;
        }

        public virtual void ReCollect()
        {
        }

        /// <summary>
        /// When checkFlag is set, blocks the calling thread for 5 seconds (5 * 1000 ms).
        /// </summary>
        public virtual void SetOfflineTime(bool checkFlag)
        {
            if (checkFlag)
            {
                Thread.Sleep(5 * 1000);
            }
        }

        public virtual bool LogFlagGetFunction()
        {
            return false;
        }

        public virtual void OnLogFlagChanging(bool logflag)
        {

        }

        public virtual void SelectedSetFunction()
        {
        }

        /// <summary>
        /// Names are kept in the GaugeName section keyed by serial number. On first use no entry
        /// exists, so the gauge type is written as the default and read back, and later calls
        /// return that stored or user-edited name.
        /// </summary>
        public virtual String getMeterName()
        {
            string profile = GlobalParameters.ProfileFilePath;
            string meterName = Utilities.ReadINIValue(profile, "GaugeName", MeterInfo.SN);
            if(string.IsNullOrEmpty(meterName))
            {
                // Add default meter name.
                Utilities.WriteINIValue(profile, "GaugeName", MeterInfo.SN, MeterInfo.GaugeType);
            }

            meterName = Utilities.ReadINIValue(profile, "GaugeName", MeterInfo.SN);
            return meterName;
        }

        /// <summary>
        /// Returns true after telling the user to wait while logging is active, so the caller can
        /// abandon its action; returns false without a prompt otherwise.
        /// </summary>
        public virtual bool ShowLogMsg()
        {
            if (LogFlag)
            {
                MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"],
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Calling this repeatedly with a flag that alternates gives a flashing chart background
        /// between the two colors.
        /// </summary>
        public static void RunAlarm(Chart realCurve, bool IsChangeColor, System.Drawing.Color defaultColor, System.Drawing.Color twinkleColor)
        {
            if (IsChangeColor)
            {
                realCurve.BackColor = twinkleColor;
            }
            else
            {
                realCurve.BackColor = defaultColor;
            }
        }

        /// <summary>
        /// Builds a line series with a double X axis, colored with the zoom-chart up or down alarm
        /// color.
        /// </summary>
        public static Series IniSeries(string seriesName, bool IsUp)
        {
            Series addedLine = new System.Windows.Forms.DataVisualization.Charting.Series(seriesName);
            addedLine.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            addedLine.BorderWidth = UcMeterBase.LineWidthInMainForm;
            if (IsUp)
            {
                addedLine.Color = AlarmLineUpColorZoom;
            }
            else
            {
                addedLine.Color = AlarmLineDownColorZoom;
            }
            addedLine.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            return addedLine;
        }

        /// <summary>
        /// Same series set-up, but each series gets an opaque random RGB color, with each channel
        /// in 0–254.
        /// </summary>
        public static Series IniSeries(string seriesName)
        {
            Series addedLine = new System.Windows.Forms.DataVisualization.Charting.Series(seriesName);
            addedLine.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            addedLine.BorderWidth = UcMeterBase.LineWidthInMainForm;

            Random r = new Random();
            addedLine.Color = System.Drawing.Color.FromArgb(r.Next(255), r.Next(255), r.Next(255));

            addedLine.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Double;
            return addedLine;
        }

        /// <summary>
        /// The named series must already exist in the chart. Clearing first means repeated calls
        /// move the line instead of adding points, and the two points at X = 0 and X =
        /// AlarmXaxisPointSmallChartDistance share YValue, giving a horizontal line.
        /// </summary>
        public static void SetAlarmLineInSmallChart(Chart realCurve, string seriesName, double YValue)
        {
            Series addedLine = realCurve.Series[seriesName];
            addedLine.Points.Clear();
            addedLine.Points.AddXY(0, YValue);
            addedLine.Points.AddXY(UcMeterBase.AlarmXaxisPointSmallChartDistance, YValue);
        }

        /// <summary>
        /// Keeps the series but removes its points, which hides the alarm line.
        /// </summary>
        public static void ClearAlarmLineInSmallChart(Chart realCurve, string seriesName)
        {
            Series addedLine = realCurve.Series[seriesName];
            addedLine.Points.Clear();
        }

        /// <summary>
        /// The start point sits at DataShowStartTime with zero elapsed time. The end point sits 60
        /// seconds (by default) past now: for a start of 10:00:00 and a call at 10:05:00, the end
        /// is 10:06:00 with TimeLong of 6 minutes.
        /// </summary>
        public void SetAlarmLineInMainForm(ObservableDataSource<TimeAxisLineChartPoint> sourcePressure,
            double YValue)
        {
            TimeAxisLineChartPoint pressPoint1 = new TimeAxisLineChartPoint();
            pressPoint1.TimeAt = DataShowStartTime;
            pressPoint1.TimeLong = new TimeSpan(0, 0, 0);
            pressPoint1.YValue = YValue;

            TimeAxisLineChartPoint pressPoint2 = new TimeAxisLineChartPoint();
            pressPoint2.TimeAt = DateTime.Now.AddSeconds(AlarmXaxisPointMainFormDistance);
            pressPoint2.TimeLong = pressPoint2.TimeAt - pressPoint1.TimeAt;
            pressPoint2.YValue = YValue;

            // Clearing before adding keeps exactly two points, so the line is replaced rather than
            // extended.
            sourcePressure.Collection.Clear();
            sourcePressure.Collection.Add(pressPoint1);
            sourcePressure.Collection.Add(pressPoint2);
        }

        public void ClearAlarmLineInMainForm(ObservableDataSource<TimeAxisLineChartPoint> sourcePressure)
        {
            sourcePressure.Collection.Clear();
        }

        /// <summary>
        /// Converts a limit to this meter's TargetUnit through decimal, then narrows the result to
        /// float before returning it as double. Any meter type not listed returns 0, which is a
        /// real limit value, not "no limit".
        /// </summary>
        public double GetAlarmShowValue(float Value, string Unit)
        {
            if (this is UcMeterDPG)
            {
                String targetPressureUnit = (this as UcMeterDPG).MeterInfo.TargetUnit;
                return (float)PressureConversion.TransferUnit((decimal)Value, Unit, targetPressureUnit);
            }
            else if (this is UcMeterDPG2)
            {
                String targetPressureUnit = (this as UcMeterDPG2).MeterInfo.TargetUnit;
                return (float)PressureConversion.TransferUnit((decimal)Value, Unit, targetPressureUnit);
            }
            else if (this is UcMeterPGC2)
            {
                String targetPressureUnit = (this as UcMeterPGC2).MeterInfo.TargetUnit;
                return (float)PressureConversion.TransferUnit((decimal)Value, Unit, targetPressureUnit);
            }
            else if (this is UcMeterDPGW)
            {
                String targetPressureUnit = (this as UcMeterDPGW).MeterInfo.TargetUnit;
                return (float)PressureConversion.TransferUnit((decimal)Value, Unit, targetPressureUnit);
            }
            else if (this is UcMeterMPC)
            {
                String targetPressureUnit = (this as UcMeterMPC).MeterInfo.TargetUnit;
                return (float)PressureConversion.TransferUnit((decimal)Value, Unit, targetPressureUnit);
            }
            else if (this is VGUcMeter)
            {
                String targetPressureUnit = (this as VGUcMeter).MeterInfo.TargetUnit;
                return (float)PressureConversion.TransferUnit((decimal)Value, Unit, targetPressureUnit);
            }
            else if (this is SingleModuleUserControl)
            {
                String targetPressureUnit = (this as SingleModuleUserControl).MeterInfo.TargetUnit;
                return (float)PressureConversion.TransferUnit((decimal)Value, Unit, targetPressureUnit);
            }
            else if (this is UcMeterDPSEX)
            {
                String targetPressureUnit = (this as UcMeterDPSEX).MeterInfo.TargetUnit;
                // An empty target unit on this meter type falls back to "kPA" so the conversion
                // still has a target.
                if (string.IsNullOrEmpty(targetPressureUnit))
                    targetPressureUnit = "kPA";
                return (float)PressureConversion.TransferUnit((decimal)Value, Unit, targetPressureUnit);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Any conversion failure, such as an unknown unit string, is swallowed and returns 0.
        /// </summary>
        public static double GetAlarmShowValue(float Value, string Unit, string TargetUnit)
        {
            try
            {
                return (float)PressureConversion.TransferUnit((decimal)Value, Unit, TargetUnit);
            }
            catch
            {
                return 0;
            }
        }

        public void ReadIniGetAlarmValue()
        {
            // Sections in the alarm file here are keyed by serial number concatenated with the
            // data picker's marker.
            string upValue = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.DataPicker.MeterControl.MeterInfo.SN + this.DataPicker.Marker, "upValue");
            string upUnit = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.DataPicker.MeterControl.MeterInfo.SN + this.DataPicker.Marker, "upUnit");
            string downValue = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.DataPicker.MeterControl.MeterInfo.SN + this.DataPicker.Marker, "downValue");
            string downUnit = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.DataPicker.MeterControl.MeterInfo.SN + this.DataPicker.Marker, "downUnit");
            bool isOpenUpAlarmLine = false;
            float tempUp = 0;
            if (!string.IsNullOrEmpty(upValue) && !string.IsNullOrEmpty(upUnit))
            {
                try
                {
                    tempUp = float.Parse(upValue);
                    isOpenUpAlarmLine = true;
                }
                catch
                {
                }
            }

            bool isOpenDownAlarmLine = false;
            if (!string.IsNullOrEmpty(downValue) && !string.IsNullOrEmpty(downUnit))
            {
                try
                {
                    tempUp = float.Parse(downValue);
                    isOpenDownAlarmLine = true;
                }
                catch
                {
                }
            }
            if (isOpenUpAlarmLine)
            {
            }
            if (isOpenDownAlarmLine)
            {
            }
        }

        /// <summary>
        /// A limit is enabled only when both its value and its unit are non-empty and the value
        /// parses as a float. For example, upValue "1.5" with upUnit "bar" on a meter whose target
        /// unit is kPa gives AlarmUp of 150.
        /// </summary>
        public void CheckAlarmLimit()
        {
            string upValue = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.MeterInfo.SN, "upValue");
            string upUnit = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.MeterInfo.SN, "upUnit");
            string downValue = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.MeterInfo.SN, "downValue");
            string downUnit = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, this.MeterInfo.SN, "downUnit");
            bool isOpenUpAlarmLine = false;
            float? tempUp = null;
            // A value that fails to parse is ignored silently and leaves that limit off.
            if (!string.IsNullOrEmpty(upValue) && !string.IsNullOrEmpty(upUnit))
            {
                try
                {
                    tempUp = float.Parse(upValue);
                    isOpenUpAlarmLine = true;
                }
                catch
                {
                }
            }

            bool isOpenDownAlarmLine = false;
            float? tempDown = null;
            if (!string.IsNullOrEmpty(downValue) && !string.IsNullOrEmpty(downUnit))
            {
                try
                {
                    tempDown = float.Parse(downValue);
                    isOpenDownAlarmLine = true;
                }
                catch
                {
                }
            }
            // A limit that is not enabled is reset to null, so clearing an entry in the file
            // removes an older limit on the next check.
            if (isOpenUpAlarmLine)
            {
                AlarmUp = GetAlarmShowValue(tempUp.Value, upUnit);
            }
            else
            {
                AlarmUp = null;
            }
            if (isOpenDownAlarmLine)
            {
                AlarmDown = GetAlarmShowValue(tempDown.Value, downUnit);
            }
            else
            {
                AlarmDown = null;
            }
        }

        /// <summary>
        /// Variant for multi-module meters: the section name is the serial number plus the module
        /// type's name, the target unit is that module's UnitShow, and parse failures are logged.
        /// The MeterInfo parameter hides the property of the same name.
        /// </summary>
        public void CheckAlarmLimit(MultiUcMeterBase muc, ModuleType controlType, Gauge MeterInfo)
        {
            string upValue = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN + controlType.ToString(), "upValue");
            string upUnit = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN + controlType.ToString(), "upUnit");
            string downValue = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN + controlType.ToString(), "downValue");
            string downUnit = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, MeterInfo.SN + controlType.ToString(), "downUnit");
            bool isOpenUpAlarmLine = false;

            float? tempUp = null;
            if (!string.IsNullOrEmpty(upValue) && !string.IsNullOrEmpty(upUnit))
            {
                try
                {
                    tempUp = float.Parse(upValue);
                    isOpenUpAlarmLine = true;
                }
                catch (Exception exception)
                {
                    LogWrapper.Exception(exception);
                }
            }
            
            bool isOpenDownAlarmLine = false;
            float? tempDown = null;
            if (!string.IsNullOrEmpty(downValue) && !string.IsNullOrEmpty(downUnit))
            {
                try
                {
                    tempDown = float.Parse(downValue);
                    isOpenDownAlarmLine = true;
                }
                catch (Exception exception)
                {
                    LogWrapper.Exception(exception);
                }
            }
            if (isOpenUpAlarmLine)
            {
                // The module control is looked up again for each limit; the lookup must find a
                // control for controlType or this line throws.
                AlarmUp = GetAlarmShowValue(tempUp.Value, upUnit, muc.GetSingleModuleUserControlByModuleType(controlType).SingleModule.UnitShow);
            }
            else
            {
                AlarmUp = null;
            }
            if (isOpenDownAlarmLine)
            {
                AlarmDown = GetAlarmShowValue(tempDown.Value, downUnit, muc.GetSingleModuleUserControlByModuleType(controlType).SingleModule.UnitShow);
            }
            else
            {
                AlarmDown = null;
            }
        }

        /// <summary>
        /// SyncDeviceRec.
        /// </summary>
        protected void SyncDeviceRec(bool flag, Gauge gauge)
        {
            // A false flag means start: if the ask setting is on, the user confirms with the
            // serial number shown, otherwise recording starts only when automatic sync is enabled.
            // A true flag stops recording. Exceptions are logged and not rethrown.
            try
            {
                if (flag == false)
                {
                    if (SystemSet.Instance.IsAskSyncDeviceRec)
                    {
                        if (MyMessageBox.ShowMsgBox(string.Format(LangService.Resources["AskSyncDeviceRec"], " " + gauge.SN + " "), LangService.Resources["Question"]) == System.Windows.Forms.DialogResult.Yes)
                            StartDeviceRecord(gauge);
                    }
                    else
                    {
                        if (SystemSet.Instance.IsSyncDeviceRec)
                        {
                            StartDeviceRecord(gauge);
                        }
                    }
                }
                else
                {
                    StopDeviceRecord();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        protected virtual void StartDeviceRecord(Gauge gauge)
        {
            // The status list is read by position: index 0 is the logging state, where "1" means
            // logging, and index 2 is memory use as a percentage string.
            List<Object> listout = this.DataPicker.MachineInstance.GetLoggingStatue();
            if (listout[0] != null)
            {
                // A log already running on the device is stopped before the new settings are
                // applied.
                if (listout[0].ToString().Trim() == "1")
                    this.DataPicker.MachineInstance.StartLogging(false);
            }
            if (listout[2] != null)
            {
                // For example, "100%" becomes 100, which reaches the limit, so the user is warned
                // and nothing is started.
                var percent = DataConverter.ICStringToDouble(listout[2].ToString().Trim().Replace("%", ""));
                if (percent >= 100)
                {
                    MessageBox.Show(LangService.Resources["MemoryFull"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // The device interval is set from the collect setting's total seconds, so device and
            // software sample at the same rate.
            this.DataPicker.MachineInstance.SetLoggingInterval(this.DataPicker.CollectSetting.TotalIntervalSeconds);

            // Units are synced before the hooks and the start command so the device records in the
            // units shown.
            SyncUnit(gauge);

            // Evaluated left to right with short-circuiting: a false from SetDataLoggerShow skips
            // the rest. Any failure shows an error and leaves StartedDeviceRecMark unchanged.
            if (SetDataLoggerShow() && SetDataLoggerType()
                && this.DataPicker.MachineInstance.StartLogging(true))
            {
                StartedDeviceRecMark = true;
            }
            else
            {
                MessageBox.Show(LangService.Resources["AskSyncDeviceRecError"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
        }

        /// <summary>
        /// The pressure unit is pushed only when the profile uses a custom unit type and the unit
        /// name is recognised. The temperature unit comes from the system settings. Errors are
        /// logged so StartDeviceRecord still goes on.
        /// </summary>
        private void SyncUnit(Gauge gauge)
        {
            try
            {
                if (gauge.DeviceProfile.PressureUnitType == PressureUnitType.Custom)
                {
                    Unit unit = Unit.Parse(gauge.DeviceProfile.TargetPressureUnit.Name);
                    if (unit != Unit.unknown)
                        SetPressureUnit(unit.Display);
                }
                Unit tempUnit = Unit.Parse(SystemSet.Instance["TemperatureUnit"]);
                if (tempUnit != Unit.unknown)
                    SetTemperatureUnit(tempUnit);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Only a recording this control started is stopped, so a device log started elsewhere is
        /// left alone.
        /// </summary>
        protected virtual void StopDeviceRecord()
        {
            if (StartedDeviceRecMark)
            {
                this.DataPicker.MachineInstance.StartLogging(false);
            }
            StartedDeviceRecMark = false;
        }

        /// <summary>
        /// Base hooks report success so the base start sequence proceeds; an override returns false
        /// to abort it.
        /// </summary>
        protected virtual bool SetDataLoggerType()
        {
            return true;
        }

        protected virtual bool SetDataLoggerShow()
        {
            return true;
        }

        protected virtual bool SetPressureUnit(string unit)
        {
            return true;
        }

        protected virtual bool SetTemperatureUnit(Unit unit)
        {
            return true;
        }

        /// <summary>
        /// Standard designer dispose: owned components are released only on explicit disposal, then
        /// the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UcMeterBase";
            this.ResumeLayout(false);
        }
    }
}
