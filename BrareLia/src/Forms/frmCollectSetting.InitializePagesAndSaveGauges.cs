/*
 * Loads the settings form's tab pages from INI files and the SystemSet store, and writes the
 * form's values back to whichever device data picker is active. The Initialize methods each fill
 * one page, and most act only when that page is still a tab of tabControl1. InitializeWarn and
 * InitializeBeep read the alarm INI file: the limits come from the gauge's SN section and the
 * buzzer flag from a shared Buzzer section. Each SaveSetting variant checks one picker field. When
 * that picker exists, it replaces the ref setting with the picker's CollectSetting, applies the
 * control values, and persists the device profile through DeviceProfileDAO. Every variant then
 * calls the shared SaveSetting(ref cSetting) and returns false only after logging an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Selbera.Comm.Core;
using Selbera.Domain.DataProcessing;
using BrareLia.BizLogic;
using BrareLia.Model;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.Configuration;

namespace BrareLia.Forms
{
    public partial class frmCollectSetting : Form
    {
        #region -   ZP   -
        /// <summary>
        /// 初始化量程调节页面
        /// </summary>
        private void InitializeGaugeProfilePage()
        {
            // This method acts only when the gauge-profile tab is still part of tabControl1.
            // Otherwise the multiplier box keeps its existing range. Any exception, including one
            // from the INI reader, is logged and swallowed so form setup can continue.
            try
            {
                if (this.tabControl1.Controls.Contains(this.tabGaugeProfile))
                {

                    string valueMin = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeProfile", "MinReadingMultiplyingFactor");
                    string valueMax = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeProfile", "MaxReadingMultiplyingFactor");
                    decimal minReadingMultiplyingFactory;
                    decimal maxReadingMultiplyingFactory;
                    // Both strings must parse before anything changes. If either key is missing or
                    // is not a decimal, neither bound nor the range label is touched. Example:
                    // MinReadingMultiplyingFactor=0.5 and MaxReadingMultiplyingFactor=2 limit the
                    // box to 0.5..2.
                    if (decimal.TryParse(valueMin, out minReadingMultiplyingFactory) && decimal.TryParse(valueMax, out maxReadingMultiplyingFactory))
                    {
                        // Minimum is set before Maximum. NumericUpDown raises Maximum to any new
                        // Minimum above it and pulls Value into range, so this step does not
                        // throw. If the INI maximum is below the minimum, the Maximum setter then
                        // lowers Minimum to match.
                        this.nudReadingMultiplyingFactory.Minimum = minReadingMultiplyingFactory;
                        this.nudReadingMultiplyingFactory.Maximum = maxReadingMultiplyingFactory;
                        // The label is built from the localized LangService.Resources["Range"]
                        // entry and the two bounds, each passed through DataConverter.Round754
                        // with 3. The box limits themselves keep the unrounded decimals.
                        this.lblRange.Text = string.Format("({0}: {1} - {2})", LangService.Resources["Range"], DataConverter.Round754(minReadingMultiplyingFactory, 3), DataConverter.Round754(maxReadingMultiplyingFactory, 3));
                    }

                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion
        #region  -   ZPC   -
        /// <summary>
        /// 初始化零点修改设置
        /// </summary>
        private void InitializeZeroFunctionPage()
        {
            // Like the other page initializers, this acts only when its tab is present in
            // tabControl1 and logs, rather than rethrows, any exception.
            try
            {
                if (this.tabControl1.Controls.Contains(this.tabZeroFunction))
                {
                    // The raw string is stored in the zero field without parsing. Whatever
                    // ReadINIValue returns for a missing key is what zero holds afterwards.
                    zero = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "ZeroFunction", "Zero");
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion
        #region  -   T   -
        /// <summary>
        /// 初始化通讯设置页面(USB/Modbus/KS)
        /// </summary>
        private void InitializeCommunicationPage()
        {
            // This fills the communication tab only when it is present. An exception at any step
            // is logged, and the controls after that step stay unset, including the grid refresh
            // at the end.
            try
            {
                if (this.tabControl1.Controls.Contains(this.tabCommunication))
                {
                    this.labByte.Text = iResource.GetString("Samples");
                    // The stored IOBaudRate text goes straight into cbxBaudRate. Several
                    // SaveSetting variants later run int.Parse on this box, so a non-numeric
                    // stored value makes those saves return false.
                    this.cbxBaudRate.Text = SystemSet.Instance["IOBaudRate"];
                    this.nudReadByte.Value = GlobalParameters.GetReadByte();
                    int v = 1;
                    // int.TryParse writes 0 to v when it fails, so the initializer of 1 does not
                    // survive a failed parse. The reset below restores 1 for a missing or
                    // non-numeric WirelessChannel.
                    if (!int.TryParse(SystemSet.Instance["WirelessChannel"], out v))
                    {
                        v = 1;//默认值为1
                    }

                    // Assigning a value outside nudWirelessChannel's Minimum..Maximum throws
                    // ArgumentOutOfRangeException. The catch logs it, and the stop-log checkbox
                    // and grid refresh are then skipped.
                    this.nudWirelessChannel.Value = v;

                    string stopLog = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "OfflineSetting", "IsStopLogOffline");
                    // The check is case-insensitive and exact: "True" or "TRUE" checks the box,
                    // and any other text, including an empty value, unchecks it. A null from the
                    // reader would throw on ToLower and be logged.
                    if (stopLog.ToLower().Equals("true"))
                    {
                        this.chkStopLogOffline.Checked = true;
                    }
                    else
                    {
                        this.chkStopLogOffline.Checked = false;
                    }
                    // RefreshDGV runs last, so the grid is refreshed only after every earlier
                    // control on this tab was set without an exception.
                    RefreshDGV();
                }
                
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion
        #region  -   DECIMAL   -
        /// <summary>
        /// 初始化小数点位数
        /// </summary>
        private void InitializeDecimalPage()
        {
            // This acts only when the decimal-places tab is present, and logs any exception.
            try
            {
                if (this.tabControl1.Controls.Contains(this.tabDemical))
                {
                    string v = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "T02", "Decimal");
                    string t = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "T02", "TemptureDecimal");

                    int vi = 0;
                    // A missing or non-numeric entry falls back to 7. The two values fall back
                    // independently, so Decimal=3 with no TemptureDecimal gives 3 and 7.
                    if (!int.TryParse(v, out vi))
                    {
                        vi = 7;
                    }
                    int ti = 0;
                    if (!int.TryParse(t, out ti))
                    {
                        ti = 7;
                    }
                    // Assigning outside a NumericUpDown's range throws. Because T02Decimal is set
                    // first, an out-of-range vi leaves T02TemptureDecimal unchanged, while an
                    // out-of-range ti skips only the second box.
                    this.T02Decimal.Value = vi;
                    this.T02TemptureDecimal.Value = ti;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion
        #region   -   OTHER  -
        /// <summary>
        /// 绑定事件
        /// </summary>
        private void InitializeOthers()
        {
            try
            {
                // Registers a system hot key with id 110 for Ctrl+Enter on this form's window
                // handle. Reading Handle creates the handle if it does not exist yet. A failure is
                // logged and not retried.
                HotKey.RegisterHotKey(this.Handle, 110, HotKey.KeyModifiers.Ctrl, Keys.Enter);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion
        #region  -  警报  -
        /// <summary>
        /// 初始化警报设置
        /// </summary>
        /// <param name="gauge"></param>
        private void InitializeWarn(ref Gauge gauge)
        {
            // Reads the alarm limits for one gauge from the alarm INI file, using gauge.SN as the
            // section name. It reflects them in the up/down checkboxes, value boxes and unit
            // combos. The gauge is only read, even though it is passed by ref.
            try
            {
                // The SN is stored on the form first, so it is set even if a later step throws.
                this.SN = gauge.SN;

                // This first enable state follows chkAlarmUpOpen as it stands before the INI is
                // read. Both enable states are recomputed after the checkboxes are settled from
                // the file.
                this.txtUpperValue.Enabled = (this.txtLowerValue.Enabled = this.chkAlarmUpOpen.Checked);
                List<LogIIPressureUnit> pressureUnits = PressureConversion.GetAllPressureUnits();
                // Each unit box is bound to its own copy of the list.
                this.cboUpUnit.DataSource = new List<LogIIPressureUnit>(pressureUnits);
                // If both combos used the same list instance, they would share one currency
                // manager in the form's binding context and change selection together. cboLowUnit
                // therefore takes the original list, while cboUpUnit has the copy.
                this.cboLowUnit.DataSource = pressureUnits;

                // Each limit is stored as a value key and a unit key in the gauge's section. The
                // textboxes receive whatever ReadINIValue returns, even when the key is missing.
                string u = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, gauge.SN, "upValue");
                string up = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, gauge.SN, "upUnit");
                string d = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, gauge.SN, "downValue");
                string dn = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, gauge.SN, "downUnit");
                this.txtUpperValue.Text = u;
                this.txtLowerValue.Text = d;
                // Unit text is assigned only when non-empty; otherwise the combo keeps the
                // selection it got from data binding.
                if (!string.IsNullOrEmpty(up))
                {
                    this.cboUpUnit.Text = up;
                }
                if (!string.IsNullOrEmpty(dn))
                {
                    this.cboLowUnit.Text = dn;
                }
                bool hasErrorForU = false;
                float uv = 0f;
                // The upper limit counts as set only when both upValue and upUnit are present and
                // upValue parses as float. The flag becomes true only after a successful parse.
                // Example: upValue=12.50 with upUnit=kPa gives uv=12.5 and a true flag, while
                // upValue=abc logs a FormatException and the flag stays false. float.Parse uses
                // the current culture's number format.
                if (!string.IsNullOrEmpty(u) && !string.IsNullOrEmpty(up))
                {
                    try
                    {
                        uv = float.Parse(u);
                        hasErrorForU = true;
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
                bool hasErrorForD = false;
                float dv = 0f;
                // The same rule applies to the lower limit: both downValue and downUnit must be
                // present, and downValue must parse.
                if (!string.IsNullOrEmpty(d) && !string.IsNullOrEmpty(dn))
                {
                    try
                    {
                        dv = float.Parse(d);
                        hasErrorForD = true;
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
                // A parsed upper limit checks the enable box and rewrites the textbox using the
                // float's own formatting, so "12.50" is shown as "12.5". Otherwise the box is
                // unchecked, and the raw INI text from the step above stays in the now-disabled
                // textbox.
                if (hasErrorForU)
                {
                    this.chkAlarmUpOpen.Checked = true;
                    this.txtUpperValue.Text = uv.ToString();
                    this.cboUpUnit.Text = up;
                }
                else
                {
                    this.chkAlarmUpOpen.Checked = false;
                }
                // The enable state is recomputed after the checkbox is settled. The unit combo now
                // follows the checkbox too, which the first enable step did not cover.
                this.txtUpperValue.Enabled = (this.cboUpUnit.Enabled = this.chkAlarmUpOpen.Checked);//是否启用
                if (hasErrorForD)
                {
                    this.chkAlarmDownOpen.Checked = true;
                    this.txtLowerValue.Text = dv.ToString();
                    this.cboLowUnit.Text = dn;
                }
                else
                {
                    this.chkAlarmDownOpen.Checked = false;
                }
                this.txtLowerValue.Enabled = (this.cboLowUnit.Enabled = this.chkAlarmDownOpen.Checked);//是否启用
                // IsShowAlarmInDataShow maps inversely onto chkIgnoreAlarmInChart. TRUE in any
                // case unchecks it, FALSE checks it, and any other text, including an empty value,
                // also unchecks it. So only an explicit FALSE leaves the box checked.
                string showAlarm = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, gauge.SN, "IsShowAlarmInDataShow");
                if (showAlarm.ToUpper().Equals("TRUE"))
                {
                    //支持显示
                    this.chkIgnoreAlarmInChart.Checked = false;
                }
                else if (showAlarm.ToUpper().Equals("FALSE"))
                {
                    //不支持显示
                    this.chkIgnoreAlarmInChart.Checked = true;
                }
                else
                {
                    this.chkIgnoreAlarmInChart.Checked = false;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion
        #region  -   BEIP   -
        /// <summary>
        /// 初始化蜂鸣器设置
        /// </summary>
        /// <param name="gauge"></param>
        private void InitializeBeep(ref Gauge gauge)
        {
            // The buzzer option appears only for gauge types that NetDeviceHelper.StrsContains
            // finds in MachineReturnType273. For other types, the checkbox's visibility and state
            // stay as they were. Unlike the initializers above, this method has no try/catch, so
            // an exception reaches the caller.
            if (BrareLia.NetConn.NetDeviceHelper.StrsContains(BrareLia.NetConn.NetDeviceHelper.MachineReturnType273, gauge.GaugeType))
            {
                this.chkBuzzer.Visible = true;
                // The buzzer flag is read from the shared Buzzer section of the alarm file, not
                // from the gauge's SN section.
                string b = Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, "Buzzer", "IsOpen");
                // The checkbox is the inverse of the stored flag. Any value containing TRUE, in
                // any case, unchecks it, and everything else, including an empty value, checks it.
                // Because Contains is used rather than Equals, "NOTTRUE" also unchecks it.
                if (b.ToUpper().Contains("TRUE"))
                {
                    this.chkBuzzer.Checked = false;//开启蜂鸣器
                }
                else
                {
                    this.chkBuzzer.Checked = true;//关闭蜂鸣器
                }
            }
        }
        #endregion
        #region  -   SAVE    -
        /// <summary>
        /// Applies the form to DataPicker. cSetting is replaced by the picker's CollectSetting
        /// first, so even if a later parse throws, the caller's variable already refers to it. The
        /// method then sets baud rate, chart style, the record-name flag and three profile values,
        /// and persists the profile with DeviceProfileDAO.Update. SaveSetting(ref cSetting) runs
        /// whether or not the picker exists; with no picker, it receives the caller's original
        /// value.
        /// </summary>
        private bool SaveSettingDPG(ref CollectionSetting cSetting)
        {
            try
            {
                //DEVICE
                if (DataPicker != null)
                {
                    cSetting = this.DataPicker.CollectSetting;
                    Gauge meterInfo = DataPicker.MeterControl.MeterInfo;

                    // int.Parse throws on empty or non-numeric text. That ends the method before
                    // the profile is written, but cSetting has already been replaced.
                    this.DataPicker.BaudRate = int.Parse(cbxBaudRate.Text);
                    // Enum.Parse is case-sensitive and throws if the text names no ChartStyle
                    // member. Numeric text is accepted as an underlying value.
                    this.DataPicker.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPicker.IsRecordName = rbtOpen.Checked;
                    // NumericUpDown values are decimals and are cast to double. The profile
                    // changes in memory first and reaches storage only at Update, so if
                    // cboResolutions fails to parse, the factor and offset stay changed in memory
                    // but are not saved.
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                // SaveSetting is reached only after every device step succeeded. An exception
                // above skips it, and the method returns false.
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Variant for DataPickerDPSEX. It sets no baud rate; instead it switches the collect mode
        /// between fast and normal based on rbtnFastMode before applying chart style, record name
        /// and the profile values.
        /// </summary>
        private bool SaveSettingDPSEX(ref CollectionSetting cSetting)
        {
            try
            {
                //DEVICE
                if (DataPickerDPSEX != null)
                {
                    cSetting = DataPickerDPSEX.CollectSetting;
                    Gauge meterInfo = DataPickerDPSEX.MeterControl.MeterInfo;

                    //高速数据
                    if (rbtnFastMode.Checked)
                    {
                        // Fast mode is entered again when the device is not in high-speed mode or
                        // when cSetting's interval differs from the chosen one. The mode flag is
                        // read through MeterControl.DataPicker.CollectSetting. The chosen interval
                        // comes from nbtnboFastInterval when isPwmUploadRate is set; otherwise it
                        // comes from cboFastInterval.SelectedItem, unboxed to double, which throws
                        // if the item is null or not a boxed double. Example: high-speed at 0.5
                        // with 1.0 chosen switches modes; with 0.5 chosen, nothing is called.
                        if (!DataPickerDPSEX.MeterControl.DataPicker.CollectSetting.IsHignSpeedMode || cSetting.HignSpeedInterval != (isPwmUploadRate ? (double)nbtnboFastInterval.Value : (double)cboFastInterval.SelectedItem))
                        {
                            // The temperature element host shrinks to a height of 1 before the
                            // switch into fast mode, and goes back to 150 when fast mode is left.
                            DataPickerDPSEX.MeterControl.ElementTemperatureHost.Height = 1;
                            DataPickerDPSEX.SwitchCollectMode(true, isPwmUploadRate ? (double)nbtnboFastInterval.Value : (double)cboFastInterval.SelectedItem);
                        }
                    }
                    else
                    {
                        // Leaving fast mode calls SwitchCollectMode(false, 0) only when the device
                        // is currently in high-speed mode, so saving repeatedly in normal mode
                        // does not switch again.
                        if (DataPickerDPSEX.MeterControl.DataPicker.CollectSetting.IsHignSpeedMode)
                        {
                            DataPickerDPSEX.MeterControl.ElementTemperatureHost.Height = 150;
                            DataPickerDPSEX.SwitchCollectMode(false, 0);
                        }
                    }
                    this.DataPickerDPSEX.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerDPSEX.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingDPG, including the baud rate, for DataPickerW.
        /// </summary>
        private bool SaveSettingDPGW(ref CollectionSetting cSetting)
        {
            try
            {
                //DEVICE
                if (this.DataPickerW != null)
                {
                    cSetting = this.DataPickerW.CollectSetting;
                    Gauge meterInfo = DataPickerW.MeterControl.MeterInfo;

                    this.DataPickerW.BaudRate = int.Parse(cbxBaudRate.Text);
                    this.DataPickerW.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerW.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Variant for DataPicker82X, with the baud rate. The inner null check repeats the outer
        /// one, so the body runs exactly when the picker exists.
        /// </summary>
        private bool SaveSettingMPC(ref CollectionSetting cSetting)
        {
            try
            {
                //DEVICE
                if (DataPicker82X != null)
                {
                    if (DataPicker82X != null)
                    {
                        cSetting = DataPicker82X.CollectSetting;
                        Gauge meterInfo = DataPicker82X.MeterControl.MeterInfo;


                        DataPicker82X.BaudRate = int.Parse(cbxBaudRate.Text);
                        DataPicker82X.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                        DataPicker82X.IsRecordName = rbtOpen.Checked;
                        meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                        meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                        meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                        DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                    } 
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingMPC for DataPickerMPC2, with the same duplicated
        /// null check and the baud rate.
        /// </summary>
        private bool SaveSettingMPC2(ref CollectionSetting cSetting)
        {
            try
            {
                //DEVICE
                if (DataPickerMPC2 != null)
                {
                    if (DataPickerMPC2 != null)
                    {
                        cSetting = DataPickerMPC2.CollectSetting;
                        Gauge meterInfo = DataPickerMPC2.MeterControl.MeterInfo;


                        DataPickerMPC2.BaudRate = int.Parse(cbxBaudRate.Text);
                        DataPickerMPC2.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                        DataPickerMPC2.IsRecordName = rbtOpen.Checked;
                        meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                        meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                        meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                        DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                    }
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingDPG for DataPickerVG, including the baud rate
        /// parsed from cbxBaudRate.
        /// </summary>
        private bool SaveSettingVG(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerVG != null)
                {
                    cSetting = this.DataPickerVG.CollectSetting;
                    Gauge meterInfo = DataPickerVG.MeterControl.MeterInfo;

                    this.DataPickerVG.BaudRate = int.Parse(cbxBaudRate.Text);
                    this.DataPickerVG.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerVG.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Variant for DataPickerT01 without a baud rate: chart style, record name, multiplier,
        /// offset and resolution digits, then the profile update and SaveSetting.
        /// </summary>
        private bool SaveSettingT01(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerT01 != null)
                {
                    cSetting = this.DataPickerT01.CollectSetting;
                    Gauge meterInfo = DataPickerT01.MeterControl.MeterInfo;

                    this.DataPickerT01.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerT01.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Touches only the multiplier and offset, reaching the gauge through MeterInstance rather
        /// than MeterControl. No chart style, record name, resolution digits or baud rate are
        /// applied, so this variant cannot fail on cbxChartStyle or cboResolutions.
        /// </summary>
        private bool SaveSettingT02(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerT02 != null)
                {
                    cSetting = this.DataPickerT02.CollectSetting;
                    Gauge meterInfo = DataPickerT02.MeterInstance.MeterInfo;


                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingT01 for DataPickerUTC: no baud rate, but chart
        /// style, record name and all three profile values.
        /// </summary>
        private bool SaveSettingUTC(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerUTC != null)
                {
                    cSetting = this.DataPickerUTC.CollectSetting;
                    Gauge meterInfo = DataPickerUTC.MeterControl.MeterInfo;

                    this.DataPickerUTC.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerUTC.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingT01 for DataPickerRTC.
        /// </summary>
        private bool SaveSettingRTC(ref CollectionSetting cSetting)
        {
            try
            {
                if (DataPickerRTC != null)
                {
                    cSetting = DataPickerRTC.CollectSetting;

                    Gauge meterInfo = meterInfo = DataPickerRTC.MeterControl.MeterInfo;

                    this.DataPickerRTC.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerRTC.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingT01 for DataPickerPCB.
        /// </summary>
        private bool SaveSettingPCB(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerPCB != null)
                {
                    cSetting = this.DataPickerPCB.CollectSetting;

                    Gauge meterInfo = meterInfo = DataPickerPCB.MeterControl.MeterInfo;

                    this.DataPickerPCB.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerPCB.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingT01 for DataPickerAPC2.
        /// </summary>
        private bool SaveSettingAPC2(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerAPC2 != null)
                {
                    cSetting = this.DataPickerAPC2.CollectSetting;

                    Gauge meterInfo = meterInfo = DataPickerAPC2.MeterControl.MeterInfo;

                    this.DataPickerAPC2.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerAPC2.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingT01 for DataPickerDPG2.
        /// </summary>
        private bool SaveSettingDPG2(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerDPG2 != null)
                {
                    cSetting = this.DataPickerDPG2.CollectSetting;

                    Gauge meterInfo = meterInfo = DataPickerDPG2.MeterControl.MeterInfo;

                    this.DataPickerDPG2.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerDPG2.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Works on the same DataPicker field with the same steps as SaveSettingDPG, baud rate
        /// included, so both methods give the same result for the same form state.
        /// </summary>
        private bool SaveSettingPGC(ref CollectionSetting cSetting)
        {
            try
            {
                //DEVICE
                if (this.DataPicker != null)
                {
                    cSetting = this.DataPicker.CollectSetting;
                    Gauge meterInfo = DataPicker.MeterControl.MeterInfo;

                    this.DataPicker.BaudRate = int.Parse(cbxBaudRate.Text);
                    this.DataPicker.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPicker.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingT01 for DataPickerPGC2.
        /// </summary>
        private bool SaveSettingPGC2(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerPGC2 != null)
                {
                    cSetting = this.DataPickerPGC2.CollectSetting;

                    Gauge meterInfo = meterInfo = DataPickerPGC2.MeterControl.MeterInfo;

                    this.DataPickerPGC2.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerPGC2.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingT01 for DataPickerHPC.
        /// </summary>
        private bool SaveSettingHPC(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerHPC != null)
                {
                    cSetting = this.DataPickerHPC.CollectSetting;

                    Gauge meterInfo = meterInfo = DataPickerHPC.MeterControl.MeterInfo;

                    this.DataPickerHPC.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerHPC.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    meterInfo.DeviceProfile.RoundDecimalDigits = int.Parse(this.cboResolutions.Text);
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Applies chart style, record name, multiplier and offset to DataPickerDPCEX_PTR. No
        /// resolution digits or baud rate are applied, so RoundDecimalDigits keeps whatever value
        /// the profile already holds when Update persists it.
        /// </summary>
        private bool SaveSettingDPCEX_PTR(ref CollectionSetting cSetting)
        {
            try
            {
                //DEVICE
                if (this.DataPickerDPCEX_PTR != null)
                {
                    cSetting = this.DataPickerDPCEX_PTR.CollectSetting;
                    Gauge meterInfo = this.DataPickerDPCEX_PTR.MeterControl.MeterInfo;

                    this.DataPickerDPCEX_PTR.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerDPCEX_PTR.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingDPCEX_PTR for DataPickerDPCEX_PGC: no resolution
        /// digits and no baud rate.
        /// </summary>
        private bool SaveSettingDPCEX_PGC(ref CollectionSetting cSetting)
        {
            try
            {
                //DEVICE
                if (this.DataPickerDPCEX_PGC != null)
                {
                    cSetting = this.DataPickerDPCEX_PGC.CollectSetting;
                    Gauge meterInfo = this.DataPickerDPCEX_PGC.MeterControl.MeterInfo;

                    this.DataPickerDPCEX_PGC.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerDPCEX_PGC.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as SaveSettingDPCEX_PTR for DataPickerDPCEX_DPC: no resolution
        /// digits and no baud rate.
        /// </summary>
        private bool SaveSettingDPCEX_DPC(ref CollectionSetting cSetting)
        {
            try
            {
                //DEVICE
                if (this.DataPickerDPCEX_DPC != null)
                {
                    cSetting = this.DataPickerDPCEX_DPC.CollectSetting;
                    Gauge meterInfo = this.DataPickerDPCEX_DPC.MeterControl.MeterInfo;

                    this.DataPickerDPCEX_DPC.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerDPCEX_DPC.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Variant for DataPickerDPC2 with chart style, record name, multiplier and offset only.
        /// Like the DPCEX variants, it leaves RoundDecimalDigits as stored.
        /// </summary>
        private bool SaveSettingDPC2(ref CollectionSetting cSetting)
        {
            try
            {
                if (this.DataPickerDPC2 != null)
                {
                    cSetting = this.DataPickerDPC2.CollectSetting;

                    Gauge meterInfo = meterInfo = DataPickerDPC2.MeterControl.MeterInfo;

                    this.DataPickerDPC2.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), this.cbxChartStyle.Text);
                    this.DataPickerDPC2.IsRecordName = rbtOpen.Checked;
                    meterInfo.DeviceProfile.ReadingMultiplyingFactory = (double)this.nudReadingMultiplyingFactory.Value;
                    meterInfo.DeviceProfile.ReadingOffsetValue = (double)this.nudOffset.Value;
                    DeviceProfileDAO.Instance.Update(meterInfo.DeviceProfile);
                }
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        #endregion
    }
}
