/*
 * Fills the collection-settings form from a gauge's meter control, with one InitializeSetting
 * method per control type. Each method takes the data picker out of the control, removes the tab
 * pages that type does not use, and calls InitializeUI. It then copies the saved interval,
 * total-time, baud-rate, chart-style and record-name settings, plus the device profile's offset,
 * multiplier, rounding digits and unit, into the controls. Each picker goes into its own
 * type-specific field, and the shared fields intervalSeconds and, for most types, module and
 * templetStyleType are set. Any exception, including the null from a failed as cast, is logged and
 * returned as false, and the controls keep whatever was filled before the failure.
 */
namespace BrareLia.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using BrareLia.BizLogic;
    using BrareLia.Controls;
    using BrareLia.Controls.VG.Multi;
    using BrareLia.IOComm;
    using BrareLia.Model;
    using BrareLia.Module;

    /// <summary>
    /// 采集参数设置窗口
    /// </summary>
    public partial class frmCollectSetting : Form
    {
        /// <summary>
        /// Prepares the form for a UcMeterDPSEX control. It is the only variant here that keeps
        /// tabGeneralSenior and drops tabGeneral, and the only one that adapts the fast-mode
        /// controls to what the connected machine reports. Returns true once every step has run; on
        /// any exception it logs and returns false.
        /// </summary>
        private bool InitializeSettingDPSEX(ref Gauge gauge)
        {
            try
            {
                // If the meter control is not a UcMeterDPSEX, the as cast yields null and the
                // DataPicker access throws NullReferenceException. A picker of another type leaves
                // DataPickerDPSEX null, and the method then fails when MachineInstance is read. In
                // both cases the outer catch logs the error and returns false.
                this.DataPickerDPSEX = (gauge.MeterControl as UcMeterDPSEX).DataPicker as DPS_EXDataPicker;

                // The pages are removed before InitializeUI is called, so InitializeUI runs
                // against the reduced page set.
                this.tabControl1.TabPages.Remove(this.tabGeneral);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                // The machine is used for the capability queries below. When zero is "1" it is
                // disposed at the end of the zero-lock block.
                DPSEXMachine machine = this.DataPickerDPSEX.MachineInstance;
                // NumericUpDown throws ArgumentOutOfRangeException for a Value outside
                // Minimum..Maximum. This raised floor is therefore why the saved seconds are
                // clamped before they are assigned to the senior box.
                this.nbtnSeniorIntervalSeconds.Minimum = (decimal)0.3;

                // The fast-interval label is hidden when the saved mode is not high-speed. The PWM
                // branch below can still append to its text.
                if (!this.DataPickerDPSEX.CollectSetting.IsHignSpeedMode)
                {
                    this.labelFastIntervalSeconds.Visible = false;
                }

                // The normal-mode radio reflects the saved mode here. It is forced on further down
                // when the machine reports no high-speed support.
                this.rbtnMode.Checked = !this.DataPickerDPSEX.CollectSetting.IsHignSpeedMode;
                this.nbtnIntervalHours.Value = this.DataPickerDPSEX.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerDPSEX.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerDPSEX.CollectSetting.IntervalSeconds;
                // The senior interval boxes are filled from the same hour, minute and second
                // values as the plain interval boxes.
                this.nbtnSeniorIntervalHours.Value = this.DataPickerDPSEX.CollectSetting.IntervalHours;
                this.nbtnSeniorIntervalMinutes.Value = this.DataPickerDPSEX.CollectSetting.IntervalMinutes;
                // Clamps to the 0.3 floor set above so the assignment cannot throw. A saved 0.1
                // shows as 0.3, while a saved 5 stays 5.
                this.nbtnSeniorIntervalSeconds.Value = this.DataPickerDPSEX.CollectSetting.IntervalSeconds < 0.3M ? 0.3M : this.DataPickerDPSEX.CollectSetting.IntervalSeconds;

                // The fast-interval numeric box is loaded from HignSpeedInterval only when the
                // saved mode is high-speed; otherwise it keeps its current value.
                if (this.DataPickerDPSEX.CollectSetting.IsHignSpeedMode)
                {
                    this.nbtnboFastInterval.Value = (decimal)this.DataPickerDPSEX.CollectSetting.HignSpeedInterval;
                }

                // The saved total test time goes into the senior total boxes, not the plain ones
                // the other variants use.
                this.nbtnSeniorTotalDays.Value = this.DataPickerDPSEX.CollectSetting.TotalDays;
                this.nbtnSeniorTotalHours.Value = this.DataPickerDPSEX.CollectSetting.TotalHours;
                this.nbtnSeniorTotalMinutes.Value = this.DataPickerDPSEX.CollectSetting.TotalMinutes;
                this.rbtnNoSetSenior.Checked = this.DataPickerDPSEX.CollectSetting.NoSetTestTime;
                // Baud rate and chart style are shown through the combo boxes' Text, so the picker
                // values are written in string form.
                this.cbxBaudRate.Text = this.DataPickerDPSEX.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerDPSEX.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerDPSEX.IsRecordName;
                // rbtClose is set to the inverse of rbtOpen so the pair always shows exactly one
                // state, even if the two buttons do not share a container.
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.isHignSpeedCollect = true;
                // Asks the connected machine whether it supports high-speed collection. A false
                // answer overrides the saved mode.
                bool highSpeedCollect = machine.GetIsHignSpeedCollect();
                if (!highSpeedCollect)
                {
                    // Without device support, the fast option is disabled and normal mode is
                    // checked, even if the saved setting was high-speed.
                    this.rbtnFastMode.Enabled = false;
                    this.rbtnMode.Checked = true;
                }
                else
                {
                    this.rbtnFastMode.Enabled = true;
                    // The machine decides how the fast interval is chosen: either from a fixed
                    // list of gears in the combo box, or within a continuous PWM range in the
                    // numeric box.
                    this.isPwmUploadRate = machine.GetIsPwmUploadRate();

                    // Clearing first stops gears from an earlier fill of the combo box from
                    // accumulating.
                    this.cboFastInterval.Items.Clear();

                    if (!this.isPwmUploadRate)
                    {
                        // index stays 0 when no gear equals the saved interval, so the first gear
                        // is selected. With gears 0.01, 0.1 and 1 and a saved 0.1, IndexOf returns
                        // 1; equal gears resolve to the first one. An empty gear list makes
                        // setting SelectedIndex to 0 throw, and the method returns false.
                        int index = 0;
                        machine.GetHignSpeedGear().ForEach(t =>
                        {
                            this.cboFastInterval.Items.Add(t);

                            if (this.DataPickerDPSEX.CollectSetting.HignSpeedInterval == t)
                            {
                                index = this.cboFastInterval.Items.IndexOf(t);
                            }
                        });

                        this.cboFastInterval.SelectedIndex = index;
                        // Only one of the two fast-interval editors is visible at a time; this
                        // branch shows the combo box and hides the numeric box.
                        this.cboFastInterval.Visible = true;
                        this.nbtnboFastInterval.Visible = false;
                    }
                    else
                    {
                        // The numeric box is bounded by the lower and upper values the machine
                        // reports.
                        var range = machine.GetPwmHignSpeedRange();
                        this.nbtnboFastInterval.Maximum = (decimal)range.UpperValue;
                        this.nbtnboFastInterval.Minimum = (decimal)range.LowerValue;
                        // Appends the localized FastIntervalRange text to the label, formatted
                        // with the minimum and maximum just applied. For example, a reported range
                        // of 1 to 100 inserts 1 and 100.
                        this.labelFastIntervalSeconds.Text += string.Format(LangService.Resources["FastIntervalRange"], this.nbtnboFastInterval.Minimum, this.nbtnboFastInterval.Maximum);
                        this.cboFastInterval.Visible = false;
                        // This branch shows the numeric box and hides the combo box.
                        this.nbtnboFastInterval.Visible = true;
                    }
                }

                // Offset, multiplying factor and rounding digits come from the gauge's device
                // profile, not from the picker. They are cast to decimal for the NumericUpDown
                // controls, and a value outside a control's range throws and makes the method
                // return false.
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                // When the profile has no target pressure unit, the null-conditional yields null,
                // which leaves the unit label empty.
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;
                // Stores the saved total interval in seconds in the intervalSeconds form field.
                this.intervalSeconds = this.DataPickerDPSEX.CollectSetting.TotalIntervalSeconds;

                // Only the string "1" in zero turns on the zero-lock readout. Any other value,
                // null included, takes the branch that removes the zero-function tab.
                if (zero == "1")
                {
                    try
                    {
                        // Reads the lock state from the device; the lock label text is chosen from
                        // the localized lock and unlock resources.
                        bool isCheckOut = machine.ReadZeroLockState();
                        this.lblLockStateInfo.Text = isCheckOut ? LangService.Resources["ZeroFunction_Lock"] : LangService.Resources["ZeroFunction_Unlock"];
                        if (isCheckOut)
                        {
                            // Exactly one of the two lock radio buttons is checked, matching the
                            // state the device reported.
                            this.rbtLock.Checked = true;
                        }
                        else
                        {
                            this.rbtUnlock.Checked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed read is logged and swallowed, so setup continues and the lock
                        // label and radio buttons keep their earlier state.
                        LogWrapper.Exception(ex);
                    }
                    finally
                    {
                        // The machine is disposed whether the read succeeds or fails. This happens
                        // after every other machine query in this method has run.
                        machine.Dispose();
                    }
                }
                else
                {
                    this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                }

                // module and templetStyleType are shared form fields, set here from the DPSEX
                // picker.
                this.module = this.DataPickerDPSEX.Marker;

                // Original211 style is shared by the DPSEX, PGC and DPGW variants; the
                // multi-module types use MultiModule.
                this.templetStyleType = TempletStyleType.Original211;
                // This variant calls InitializeWarn but not InitializeBeep. The PGC, HPC, MPC,
                // MPC2, VG and DPGW variants call both.
                this.InitializeWarn(ref gauge);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, such as an invalid cast, an empty gear list or an out-of-range
                // control value, is logged and reported as false. Controls already filled keep
                // their new values.
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for a VirtualMultiUcMeter control. It also removes the gauge-profile
        /// tab and loads only the collection and display settings. It sets no module and calls
        /// neither InitializeWarn nor InitializeBeep.
        /// </summary>
        private bool InitializeSettingVirtualMulti(ref Gauge gauge)
        {
            try
            {
                // The direct cast throws InvalidCastException if DataPickerInstance is not a
                // VirtualMultiDataPicker. A meter control of another type makes the as cast return
                // null, so the property access throws NullReferenceException. Both exceptions
                // reach the catch below.
                this.DataPickerVirtualMulti = (VirtualMultiDataPicker)(gauge.MeterControl as VirtualMultiUcMeter).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();

                // MultiModule style, shared with the HPC, MPC, MPC2 and VG variants.
                this.templetStyleType = TempletStyleType.MultiModule;
                this.intervalSeconds = this.DataPickerVirtualMulti.CollectSetting.TotalIntervalSeconds;
                this.nbtnIntervalHours.Value = this.DataPickerVirtualMulti.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerVirtualMulti.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerVirtualMulti.CollectSetting.IntervalSeconds;
                // Total test time goes into the plain total boxes, and the no-set radio mirrors
                // NoSetTestTime.
                this.nbtnTotalDays.Value = this.DataPickerVirtualMulti.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerVirtualMulti.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerVirtualMulti.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerVirtualMulti.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerVirtualMulti.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerVirtualMulti.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerVirtualMulti.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                // groupBox1 is enabled here; no other variant in this file sets it.
                this.groupBox1.Enabled = true;
                return true;
            }
            catch (Exception ex)
            {
                // Logs the failure and returns false, leaving any controls already filled as they
                // are.
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for a UcMeterDPG control. It keeps the plain general tab and the gauge
        /// profile, adds the zero-lock readout when zero is "1", and finishes with warning and beep
        /// setup.
        /// </summary>
        private bool InitializeSettingPGC(ref Gauge gauge)
        {
            try
            {
                // A meter control that is not a UcMeterDPG yields null from the as cast, so the
                // DataPicker access throws and the method returns false.
                this.DataPicker = (gauge.MeterControl as UcMeterDPG).DataPicker;

                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();

                // Interval values go straight into the plain boxes; this type has no senior-mode
                // handling and no 0.3 clamp.
                this.nbtnIntervalHours.Value = this.DataPicker.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPicker.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPicker.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPicker.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPicker.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPicker.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPicker.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPicker.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPicker.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPicker.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                // Profile values are cast to decimal, and each must lie within its NumericUpDown
                // range or the assignment throws.
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();

                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;

                // Stores the saved total interval in seconds in the shared field.
                this.intervalSeconds = this.DataPicker.CollectSetting.TotalIntervalSeconds;

                if (zero == "1")
                {
                    // Unlike the DPSEX variant, the machine instance is read only inside this
                    // branch, so it is used and disposed only when the lock state is needed.
                    MachineBase machine = this.DataPicker.MachineInstance;
                    try
                    {
                        // The lock state picks the localized lock or unlock label text and which
                        // radio button is checked.
                        bool isCheckOut = machine.ReadZeroLockState();
                        this.lblLockStateInfo.Text = isCheckOut ? LangService.Resources["ZeroFunction_Lock"] : LangService.Resources["ZeroFunction_Unlock"];

                        if (isCheckOut)
                        {
                            this.rbtLock.Checked = true;
                        }
                        else
                        {
                            this.rbtUnlock.Checked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed read is logged and not rethrown, so the lock label and radio
                        // buttons keep their earlier state.
                        LogWrapper.Exception(ex);
                    }
                    finally
                    {
                        // Disposed on both success and failure of the read.
                        machine.Dispose();
                    }
                }
                else
                {
                    this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                }

                // Stores the picker's Marker in the shared module field.
                this.module = this.DataPicker.Marker;

                this.templetStyleType = TempletStyleType.Original211;
                this.InitializeWarn(ref gauge);
                // In every variant that calls both, warning setup runs before beep setup, and both
                // receive the gauge by reference.
                this.InitializeBeep(ref gauge);

                return true;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for a UcMeterHPC control. Besides the common settings, it records the
        /// control's CurrentType in moduleType, and it is the only variant here that sets that
        /// field.
        /// </summary>
        private bool InitializeSettingHPC(ref Gauge gauge)
        {
            try
            {
                // A meter control of another type makes the as cast null, so DataPickerInstance
                // throws and the method returns false.
                this.DataPickerHPC = (gauge.MeterControl as UcMeterHPC).DataPickerInstance;

                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.nbtnIntervalHours.Value = this.DataPickerHPC.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerHPC.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerHPC.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerHPC.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerHPC.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerHPC.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerHPC.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerHPC.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerHPC.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerHPC.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                // Offset, factor and rounding digits come from the gauge's device profile, not
                // from the picker.
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                // Casts the meter control again; this succeeds whenever the cast for
                // DataPickerInstance above did.
                this.moduleType = (gauge.MeterControl as UcMeterHPC).CurrentType;

                // An explicit null check is used here instead of the null-conditional. When the
                // unit is missing, the label keeps the text it already had rather than being
                // cleared.
                if (gauge.DeviceProfile.TargetPressureUnit != null)
                {
                    this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit.Name;
                }

                // Stores the saved total interval in seconds in the shared field.
                this.intervalSeconds = this.DataPickerHPC.CollectSetting.TotalIntervalSeconds;

                this.module = this.DataPickerHPC.Marker;

                // MultiModule style; warning and beep setup follow once every control and field is
                // filled.
                this.templetStyleType = TempletStyleType.MultiModule;
                this.InitializeWarn(ref gauge);
                this.InitializeBeep(ref gauge);

                return true;
            }
            catch (Exception e)
            {
                // Logs the failure and returns false, leaving any controls already filled as they
                // are.
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for a UcMeterMPC control and keeps its picker in DataPicker82X. The
        /// gauge-profile tab is removed, but the profile values are still copied into the offset,
        /// factor and resolution controls.
        /// </summary>
        private bool InitializeSettingMPC(ref Gauge gauge)
        {
            try
            {
                // A meter control of another type makes the as cast null, and the property access
                // throws into the catch.
                this.DataPicker82X = (gauge.MeterControl as UcMeterMPC).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();

                // Interval and total-time values fill the plain boxes, as in the other non-DPSEX
                // variants.
                this.nbtnIntervalHours.Value = this.DataPicker82X.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPicker82X.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPicker82X.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPicker82X.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPicker82X.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPicker82X.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPicker82X.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPicker82X.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPicker82X.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPicker82X.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();

                // With no target pressure unit, the null-conditional leaves the unit label empty.
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;

                this.intervalSeconds = this.DataPicker82X.CollectSetting.TotalIntervalSeconds;

                this.module = this.DataPicker82X.Marker;

                // MultiModule style, then warning and beep setup.
                this.templetStyleType = TempletStyleType.MultiModule;
                this.InitializeWarn(ref gauge);
                this.InitializeBeep(ref gauge);

                return true;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for a UcMeterMPC2 control and its DataPickerMPC2 picker, with the same
        /// tabs, fields and follow-up calls as the UcMeterMPC variant.
        /// </summary>
        private bool InitializeSettingMPC2(ref Gauge gauge)
        {
            try
            {
                // A meter control of another type makes the as cast null, and the property access
                // throws into the catch.
                this.DataPickerMPC2 = (gauge.MeterControl as UcMeterMPC2).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();

                this.nbtnIntervalHours.Value = this.DataPickerMPC2.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerMPC2.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerMPC2.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerMPC2.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerMPC2.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerMPC2.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerMPC2.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerMPC2.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerMPC2.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerMPC2.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();

                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;

                // Stores the saved total interval in seconds in the shared field.
                this.intervalSeconds = this.DataPickerMPC2.CollectSetting.TotalIntervalSeconds;

                this.module = this.DataPickerMPC2.Marker;

                // MultiModule style, then warning and beep setup.
                this.templetStyleType = TempletStyleType.MultiModule;
                this.InitializeWarn(ref gauge);
                this.InitializeBeep(ref gauge);

                return true;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for a VGUcMeter control and its DataPickerVG picker, following the MPC
        /// variants' steps. Here intervalSeconds is stored before the unit label; neither
        /// assignment reads the other, so their order does not matter.
        /// </summary>
        private bool InitializeSettingVG(ref Gauge gauge)
        {
            try
            {
                // A meter control of another type makes the as cast null, and the property access
                // throws into the catch.
                this.DataPickerVG = (gauge.MeterControl as VGUcMeter).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();

                this.nbtnIntervalHours.Value = this.DataPickerVG.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerVG.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerVG.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerVG.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerVG.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerVG.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerVG.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerVG.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerVG.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerVG.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                this.intervalSeconds = this.DataPickerVG.CollectSetting.TotalIntervalSeconds;

                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;

                // Stores the picker's Marker in the shared module field.
                this.module = this.DataPickerVG.Marker;

                // MultiModule style, then warning and beep setup.
                this.templetStyleType = TempletStyleType.MultiModule;
                this.InitializeWarn(ref gauge);
                this.InitializeBeep(ref gauge);

                return true;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for a UcMeterDPGW control. It removes the same tabs and fills the same
        /// controls as the PGC variant, but without the zero-lock readout, and uses Original211
        /// style.
        /// </summary>
        private bool InitializeSettingDPGW(ref Gauge gauge)
        {
            try
            {
                // A meter control of another type makes the as cast null, and the property access
                // throws into the catch.
                this.DataPickerW = (gauge.MeterControl as UcMeterDPGW).DataPickerInstance;

                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.nbtnIntervalHours.Value = this.DataPickerW.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerW.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerW.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerW.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerW.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerW.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerW.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerW.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerW.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerW.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                // Stores the saved total interval in seconds in the shared field.
                this.intervalSeconds = this.DataPickerW.CollectSetting.TotalIntervalSeconds;

                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;

                this.module = this.DataPickerW.Marker;

                // Original211 style, then warning and beep setup.
                this.templetStyleType = TempletStyleType.Original211;
                this.InitializeWarn(ref gauge);
                this.InitializeBeep(ref gauge);

                return true;
            }
            catch (Exception e)
            {
                // Logs the failure and returns false, leaving any controls already filled as they
                // are.
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for a T01Meter control. Like the RTC and PCB variants, it sets no baud
        /// rate, module or template style, and calls neither InitializeWarn nor InitializeBeep. It
        /// also hides two group boxes and the gauge-profile default button.
        /// </summary>
        private bool InitializeSettingT01(ref Gauge gauge)
        {
            try
            {
                // A meter control of another type makes the as cast null, and the property access
                // throws into the catch.
                this.DataPickerT01 = (gauge.MeterControl as T01Meter).DataPickerInstance;

                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                // Raises the seconds floor to 1 before the seconds value is assigned, so the saved
                // seconds must be at least 1. A smaller value throws ArgumentOutOfRangeException
                // and the method returns false.
                this.nbtnIntervalSeconds.Minimum = 1;
                this.nbtnIntervalHours.Value = this.DataPickerT01.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerT01.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerT01.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerT01.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerT01.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerT01.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerT01.CollectSetting.NoSetTestTime;
                // cbxBaudRate is not touched for this type; only the chart style is shown.
                this.cbxChartStyle.Text = this.DataPickerT01.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerT01.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;
                this.intervalSeconds = this.DataPickerT01.CollectSetting.TotalIntervalSeconds;

                // A chained assignment hides all three controls with the single false value.
                this.groupBox4.Visible = this.groupBox6.Visible = this.btnGaugeProfileDefault.Visible = false;

                return true;
            }
            catch (Exception e)
            {
                // Logs the failure and returns false, leaving any controls already filled as they
                // are.
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for an RTCMeter control and its DataPickerRTC picker, with the same
        /// steps as the T01 variant.
        /// </summary>
        private bool InitializeSettingRTC(ref Gauge gauge)
        {
            try
            {
                // A meter control of another type makes the as cast null, and the property access
                // throws into the catch.
                this.DataPickerRTC = (gauge.MeterControl as RTCMeter).DataPickerInstance;

                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();

                // The saved seconds must be at least 1 after this floor, or the next seconds
                // assignment throws and the method returns false.
                this.nbtnIntervalSeconds.Minimum = 1;
                this.nbtnIntervalHours.Value = this.DataPickerRTC.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerRTC.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerRTC.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerRTC.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerRTC.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerRTC.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerRTC.CollectSetting.NoSetTestTime;
                this.cbxChartStyle.Text = this.DataPickerRTC.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerRTC.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;
                this.intervalSeconds = this.DataPickerRTC.CollectSetting.TotalIntervalSeconds;

                // Hides the same two group boxes and default button as the T01 and PCB variants.
                this.groupBox4.Visible = this.groupBox6.Visible = this.btnGaugeProfileDefault.Visible = false;

                return true;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Prepares the form for a PCBMeter control and its DataPickerPCB picker, with the same
        /// steps as the T01 and RTC variants.
        /// </summary>
        private bool InitializeSettingPCB(ref Gauge gauge)
        {
            try
            {
                // A meter control of another type makes the as cast null, and the property access
                // throws into the catch.
                this.DataPickerPCB = (gauge.MeterControl as PCBMeter).DataPickerInstance;

                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();

                // The saved seconds must be at least 1 after this floor, or the seconds assignment
                // throws and the method returns false.
                this.nbtnIntervalSeconds.Minimum = 1;
                this.nbtnIntervalHours.Value = this.DataPickerPCB.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerPCB.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerPCB.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerPCB.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerPCB.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerPCB.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerPCB.CollectSetting.NoSetTestTime;
                this.cbxChartStyle.Text = this.DataPickerPCB.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerPCB.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal)gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal)gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text
                    = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;
                // Stores the saved total interval in seconds in the shared field.
                this.intervalSeconds = this.DataPickerPCB.CollectSetting.TotalIntervalSeconds;

                // Hides the same two group boxes and default button as the T01 and RTC variants.
                this.groupBox4.Visible = this.groupBox6.Visible = this.btnGaugeProfileDefault.Visible = false;

                return true;
            }
            catch (Exception e)
            {
                // Logs the failure and returns false, leaving any controls already filled as they
                // are.
                LogWrapper.Exception(e);
                return false;
            }
        }
    }
}
