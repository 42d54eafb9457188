/*
 * Prepares the collect-settings dialog for one gauge at a time. Each per-model InitializeSetting
 * method casts the gauge's MeterControl to that model's meter class, keeps its data picker in a
 * form field, removes the tab pages the model does not use and then calls InitializeUI.
 * InitializeUI runs every page initializer, and each one below fills its controls only if its tab
 * is still in tabControl1, so the removals have to come first. None of these methods removes the
 * general page, so InitializeGeneralPage first loads the global MainForm.CollectSetting into the
 * interval spinners, and the per-model method then overwrites them with the device's own
 * CollectSetting. The fields intervalSeconds, templetStyleType and module carry the result to the
 * rest of the form, and any exception is logged and returned as false.
 */
namespace BrareLia.Forms {
    using System;
    using System.Windows.Forms;
    using BrareLia;
    using BrareLia.Base;
    using BrareLia.DataAccess;
    using BrareLia.Model;
    using BrareLia.NetConn;
    using Selbera.Domain.Thermology;
    using System.Linq;
    using BrareLia.BizLogic;
    using BrareLia.Module;

    public partial class frmCollectSetting : Form
    {
        /// <summary>
        /// Sets up a UTC meter. Unlike most models here, it keeps the gauge profile page while
        /// dropping the format page. It also loads the reading offset, multiplying factor, rounding
        /// digits and pressure unit name from gauge.DeviceProfile, and it hides three controls. It
        /// returns true on success. On any exception it logs and returns false, and controls
        /// assigned before the failing line keep their new values; this includes the
        /// InvalidCastException thrown when MeterControl is not a UTCMeter.
        /// </summary>
        private bool InitializeSettingUTC(ref Gauge gauge) {
            try {
                // The cast runs before any UI change, so a gauge of another model fails here with
                // every tab still in place.
                this.DataPickerUTC = ((UTCMeter)gauge.MeterControl).DataPickerInstance;
                // These removals must come before InitializeUI, because each page initializer
                // looks for its page in tabControl1.Controls and skips any page that is no longer
                // there.
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                // Loads the global values first. The lines below replace the general-page values
                // with this meter's settings, so moving this call later would leave the global
                // intervals on screen.
                this.InitializeUI();
                // Set before the seconds value because NumericUpDown throws
                // ArgumentOutOfRangeException for a Value below Minimum. A stored IntervalSeconds
                // of 0 therefore ends in the catch with false, while a spinner already holding 0
                // is raised to 1 by this assignment.
                this.nbtnIntervalSeconds.Minimum = 1M;
                this.nbtnIntervalHours.Value = this.DataPickerUTC.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerUTC.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerUTC.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerUTC.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerUTC.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerUTC.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerUTC.CollectSetting.NoSetTestTime;
                this.cbxChartStyle.Text = this.DataPickerUTC.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerUTC.IsRecordName;
                // Set explicitly because assigning false to rbtOpen does not check rbtClose.
                // Without this line, an IsRecordName of false could leave both buttons unchecked.
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                // The spinner throws ArgumentOutOfRangeException if the converted value lies
                // outside its Minimum and Maximum. That sends the method to the catch, and the
                // later fields such as intervalSeconds stay unset.
                this.nudOffset.Value = (decimal) gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal) gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                // With no TargetPressureUnit, the ?. operator yields null and the label shows no
                // text instead of throwing.
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;
                // Taken from the device setting's TotalIntervalSeconds, not computed from the
                // spinners just filled. It replaces the global total that InitializeGeneralPage
                // stored a few steps earlier.
                this.intervalSeconds = this.DataPickerUTC.CollectSetting.TotalIntervalSeconds;
                // Only this UTC method hides these three controls; the other per-model methods in
                // this class leave them alone.
                this.btnGaugeProfileDefault.Visible = false;
                this.groupBox6.Visible = false;
                this.groupBox4.Visible = false;
                return true;
            }
            catch (Exception exception) {
                // The false return tells the caller the dialog was only partly set up, because
                // nothing done before the failing line is undone.
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Sets up a T02 meter. It removes every optional page, including the gauge profile, fills
        /// only the interval, total-time and no-set controls from the device's CollectSetting, and
        /// disables groupBox1. It reads no chart style, record name or device profile and sets
        /// neither templetStyleType nor module, so those keep whatever values they already had.
        /// </summary>
        private bool InitializeSettingT02(ref Gauge gauge) {
            try {
                this.DataPickerT02 = ((T02Meter)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.nbtnIntervalHours.Value = this.DataPickerT02.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerT02.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerT02.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerT02.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerT02.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerT02.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerT02.CollectSetting.NoSetTestTime;
                // Among the per-model methods here, only T02 disables this group. PPI, the DPCEX
                // variants, DPC2 and DDT enable it, and the rest do not touch it.
                this.groupBox1.Enabled = false;
                this.intervalSeconds = this.DataPickerT02.CollectSetting.TotalIntervalSeconds;
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Sets up an APC2 meter, the only model here that keeps the format page. It loads the
        /// device profile values, stores the picker's Marker in module and selects the multi-module
        /// template style. It finishes by calling InitializeWarn and InitializeBeep, so both run
        /// only after every control above has been filled.
        /// </summary>
        private bool InitializeSettingAPC2(ref Gauge gauge) {
            try {
                this.DataPickerAPC2 = ((UcMeterAPC2)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                // Because tabFormat survives for APC2, this call also runs InitializeFormatPage.
                // That appends date formats, may rewrite MainForm.ShortDateFormat and sets chart
                // style and record name from SystemSet before the lines below overwrite them from
                // the data picker.
                this.InitializeUI();
                this.nbtnIntervalHours.Value = this.DataPickerAPC2.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerAPC2.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerAPC2.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerAPC2.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerAPC2.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerAPC2.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerAPC2.CollectSetting.NoSetTestTime;
                this.cbxChartStyle.Text = this.DataPickerAPC2.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerAPC2.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal) gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal) gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                this.intervalSeconds = this.DataPickerAPC2.CollectSetting.TotalIntervalSeconds;
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;
                this.module = this.DataPickerAPC2.Marker;
                this.templetStyleType = TempletStyleType.MultiModule;
                // If either of these calls throws, the catch logs it and returns false even though
                // every control above has already been filled.
                this.InitializeWarn(ref gauge);
                this.InitializeBeep(ref gauge);
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Follows the APC2 sequence, but drops the format page and keeps the gauge profile page,
        /// and it also shows the picker's BaudRate in cbxBaudRate.
        /// </summary>
        private bool InitializeSettingDPG2(ref Gauge gauge) {
            try {
                this.DataPickerDPG2 = ((UcMeterDPG2)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.nbtnIntervalHours.Value = this.DataPickerDPG2.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerDPG2.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerDPG2.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerDPG2.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerDPG2.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerDPG2.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerDPG2.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerDPG2.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerDPG2.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerDPG2.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal) gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal) gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;
                this.intervalSeconds = this.DataPickerDPG2.CollectSetting.TotalIntervalSeconds;
                this.module = this.DataPickerDPG2.Marker;
                this.templetStyleType = TempletStyleType.MultiModule;
                this.InitializeWarn(ref gauge);
                this.InitializeBeep(ref gauge);
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Matches the DPG2 method step for step and differs only in reading from DataPickerPGC2,
        /// so an edit to one usually belongs in the other as well.
        /// </summary>
        private bool InitializeSettingPGC2(ref Gauge gauge) {
            try {
                this.DataPickerPGC2 = ((UcMeterPGC2)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.nbtnIntervalHours.Value = this.DataPickerPGC2.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerPGC2.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerPGC2.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerPGC2.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerPGC2.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerPGC2.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerPGC2.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerPGC2.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerPGC2.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerPGC2.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.nudOffset.Value = (decimal) gauge.DeviceProfile.ReadingOffsetValue;
                this.nudReadingMultiplyingFactory.Value = (decimal) gauge.DeviceProfile.ReadingMultiplyingFactory;
                this.cboResolutions.Text = gauge.DeviceProfile.RoundDecimalDigits.ToString();
                this.lblOffsetUnit.Text = gauge.DeviceProfile.TargetPressureUnit?.Name;
                this.intervalSeconds = this.DataPickerPGC2.CollectSetting.TotalIntervalSeconds;
                this.module = this.DataPickerPGC2.Marker;
                this.templetStyleType = TempletStyleType.MultiModule;
                this.InitializeWarn(ref gauge);
                this.InitializeBeep(ref gauge);
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Sets up a PPI meter. It removes every optional page, stores templetStyleType and
        /// intervalSeconds before filling the spinners, shows baud rate, chart style and record
        /// name, and enables groupBox1. It reads no DeviceProfile values and calls neither
        /// InitializeWarn nor InitializeBeep.
        /// </summary>
        private bool InitializeSettingPPI(ref Gauge gauge) {
            try {
                // DataPickerInstance is downcast to PPIDataPicker, so a picker of any other
                // runtime type throws InvalidCastException before any tab is removed.
                this.DataPickerPPI = (PPIDataPicker)((UcMeterPPI)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                // These two fields are set before the spinners. If a spinner rejects its value,
                // for example an IntervalMinutes above its Maximum, both fields already hold this
                // device's values while the method returns false.
                this.templetStyleType = TempletStyleType.MultiModule;
                this.intervalSeconds = this.DataPickerPPI.CollectSetting.TotalIntervalSeconds;
                this.nbtnIntervalHours.Value = this.DataPickerPPI.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerPPI.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerPPI.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerPPI.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerPPI.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerPPI.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerPPI.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerPPI.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerPPI.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerPPI.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                // Enabled here, in contrast to the T02 method, which disables the same group.
                this.groupBox1.Enabled = true;
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Same sequence as the PPI method, with the picker downcast to DataPickerDPCEX_PTR from
        /// the UcMeterDPCEX_PTR control.
        /// </summary>
        private bool InitializeSettingDPCEX_PTR(ref Gauge gauge) {
            try {
                this.DataPickerDPCEX_PTR = (DataPickerDPCEX_PTR)((UcMeterDPCEX_PTR)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.templetStyleType = TempletStyleType.MultiModule;
                this.intervalSeconds = this.DataPickerDPCEX_PTR.CollectSetting.TotalIntervalSeconds;
                this.nbtnIntervalHours.Value = this.DataPickerDPCEX_PTR.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerDPCEX_PTR.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerDPCEX_PTR.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerDPCEX_PTR.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerDPCEX_PTR.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerDPCEX_PTR.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerDPCEX_PTR.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerDPCEX_PTR.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerDPCEX_PTR.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerDPCEX_PTR.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.groupBox1.Enabled = true;
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Same sequence as the PPI method, with the picker downcast to DataPickerDPCEX_PGC from
        /// the UcMeterDPCEX_PGC control.
        /// </summary>
        private bool InitializeSettingDPCEX_PGC(ref Gauge gauge) {
            try {
                this.DataPickerDPCEX_PGC = (DataPickerDPCEX_PGC)((UcMeterDPCEX_PGC)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.templetStyleType = TempletStyleType.MultiModule;
                this.intervalSeconds = this.DataPickerDPCEX_PGC.CollectSetting.TotalIntervalSeconds;
                this.nbtnIntervalHours.Value = this.DataPickerDPCEX_PGC.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerDPCEX_PGC.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerDPCEX_PGC.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerDPCEX_PGC.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerDPCEX_PGC.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerDPCEX_PGC.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerDPCEX_PGC.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerDPCEX_PGC.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerDPCEX_PGC.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerDPCEX_PGC.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.groupBox1.Enabled = true;
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Same sequence as the PPI method, with the picker downcast to DataPickerDPCEX_DPC from
        /// the UcMeterDPCEX_DPC control.
        /// </summary>
        private bool InitializeSettingDPCEX_DPC(ref Gauge gauge) {
            try {
                this.DataPickerDPCEX_DPC = (DataPickerDPCEX_DPC)((UcMeterDPCEX_DPC)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.templetStyleType = TempletStyleType.MultiModule;
                this.intervalSeconds = this.DataPickerDPCEX_DPC.CollectSetting.TotalIntervalSeconds;
                this.nbtnIntervalHours.Value = this.DataPickerDPCEX_DPC.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerDPCEX_DPC.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerDPCEX_DPC.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerDPCEX_DPC.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerDPCEX_DPC.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerDPCEX_DPC.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerDPCEX_DPC.CollectSetting.NoSetTestTime;
                this.cbxBaudRate.Text = this.DataPickerDPCEX_DPC.BaudRate.ToString();
                this.cbxChartStyle.Text = this.DataPickerDPCEX_DPC.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerDPCEX_DPC.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.groupBox1.Enabled = true;
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Follows the PPI sequence without the extra downcast of the picker and without setting
        /// cbxBaudRate, so that combo keeps whatever it held before.
        /// </summary>
        private bool InitializeSettingDPC2(ref Gauge gauge) {
            try {
                this.DataPickerDPC2 = ((UcMeterDPC2)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.templetStyleType = TempletStyleType.MultiModule;
                this.intervalSeconds = this.DataPickerDPC2.CollectSetting.TotalIntervalSeconds;
                this.nbtnIntervalHours.Value = this.DataPickerDPC2.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerDPC2.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerDPC2.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerDPC2.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerDPC2.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerDPC2.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerDPC2.CollectSetting.NoSetTestTime;
                this.cbxChartStyle.Text = this.DataPickerDPC2.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerDPC2.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.groupBox1.Enabled = true;
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Same steps as the DPC2 method, reading from the UcMeterDDT control's data picker
        /// instead.
        /// </summary>
        private bool InitializeSettingDDT(ref Gauge gauge) {
            try {
                this.DataPickerDDT = ((UcMeterDDT)gauge.MeterControl).DataPickerInstance;
                this.tabControl1.TabPages.Remove(this.tabGeneralSenior);
                this.tabControl1.TabPages.Remove(this.tabFormat);
                this.tabControl1.TabPages.Remove(this.tabDirectory);
                this.tabControl1.TabPages.Remove(this.tabAutoNumber);
                this.tabControl1.TabPages.Remove(this.tabGaugeProfile);
                this.tabControl1.TabPages.Remove(this.tabZeroFunction);
                this.tabControl1.TabPages.Remove(this.tabCommunication);
                this.tabControl1.TabPages.Remove(this.tabDemical);
                this.InitializeUI();
                this.templetStyleType = TempletStyleType.MultiModule;
                this.intervalSeconds = this.DataPickerDDT.CollectSetting.TotalIntervalSeconds;
                this.nbtnIntervalHours.Value = this.DataPickerDDT.CollectSetting.IntervalHours;
                this.nbtnIntervalMinutes.Value = this.DataPickerDDT.CollectSetting.IntervalMinutes;
                this.nbtnIntervalSeconds.Value = this.DataPickerDDT.CollectSetting.IntervalSeconds;
                this.nbtnTotalDays.Value = this.DataPickerDDT.CollectSetting.TotalDays;
                this.nbtnTotalHours.Value = this.DataPickerDDT.CollectSetting.TotalHours;
                this.nbtnTotalMinutes.Value = this.DataPickerDDT.CollectSetting.TotalMinutes;
                this.rbtnNoSet.Checked = this.DataPickerDDT.CollectSetting.NoSetTestTime;
                this.cbxChartStyle.Text = this.DataPickerDDT.ChartStyle.ToString();
                this.rbtOpen.Checked = this.DataPickerDDT.IsRecordName;
                this.rbtClose.Checked = !this.rbtOpen.Checked;
                this.groupBox1.Enabled = true;
                return true;
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Runs the page initializers in a set order for every model. The ones in this class each
        /// check for their own tab and log their own exceptions, so one failing page does not stop
        /// the pages after it. Callers must remove unused tabs before this call and write
        /// device-specific values after it, because the general page fills controls that the
        /// per-model methods share.
        /// </summary>
        private void InitializeUI() {
            this.InitializeGeneralPage();
            this.InitializeFormatPage();
            this.InitializeDirectoryPage();
            this.InitializeAutuoNumberPage();
            this.InitializeGaugeProfilePage();
            this.InitializeZeroFunctionPage();
            this.InitializeCommunicationPage();
            this.InitializeDecimalPage();
            this.InitializeOthers();
        }

        /// <summary>
        /// Fills the general page from process-wide settings. MainForm.CollectSetting supplies the
        /// interval, total time and no-set choice, and NetDeviceHelper supplies the network
        /// timeouts, retry count and thread limit. It runs only while tabGeneral is in tabControl1.
        /// An exception stops the remaining assignments and is logged but not rethrown.
        /// </summary>
        private void InitializeGeneralPage() {
            try {
                if (this.tabControl1.Controls.Contains(this.tabGeneral)) {
                    // The timeout group is hidden, but its spinners are still filled below, so
                    // they hold the loaded values even though the user cannot see them.
                    this.grbTimeout.Visible = false;
                    // Called before any NetDeviceHelper value is read below; moving it after those
                    // reads would fill the spinners before the profile is loaded.
                    NetDeviceHelper.LoadProfile();
                    this.nbtnIntervalHours.Value = MainForm.CollectSetting.IntervalHours;
                    this.nbtnIntervalMinutes.Value = MainForm.CollectSetting.IntervalMinutes;
                    this.nbtnIntervalSeconds.Value = MainForm.CollectSetting.IntervalSeconds;
                    this.nbtnTotalDays.Value = MainForm.CollectSetting.TotalDays;
                    this.nbtnTotalHours.Value = MainForm.CollectSetting.TotalHours;
                    this.nbtnTotalMinutes.Value = MainForm.CollectSetting.TotalMinutes;
                    this.rbtnNoSet.Checked = MainForm.CollectSetting.NoSetTestTime;
                    // This is the global total; each per-model method replaces it with the
                    // device's total after InitializeUI returns.
                    this.intervalSeconds = MainForm.CollectSetting.TotalIntervalSeconds;
                    // Any of these values outside its spinner's Minimum and Maximum throws
                    // ArgumentOutOfRangeException, and the spinners after it keep their earlier
                    // values.
                    this.ResponseTimeout.Value = NetDeviceHelper.ResponseDelayMs;
                    this.RequestTimeOut.Value = NetDeviceHelper.RequestDelauMs;
                    this.ReceiveIdleTimeOut.Value = NetDeviceHelper.ReceiveDelayMs;
                    this.ThreadTimeout.Value = NetDeviceHelper.ThreadDelayMs;
                    this.TryCount.Value = NetDeviceHelper.TryCount;
                    this.MaxThreadCount.Value = NetDeviceHelper.MaxThreadCount;
                }
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
            }
        }

        /// <summary>
        /// Fills the format page from SystemSet and the profile INI file. That covers date formats,
        /// chart style, record name, three hide checkboxes, the device-record sync options and the
        /// temperature unit. Of the per-model methods here, only the APC2 one leaves tabFormat in
        /// place, so only it reaches this code.
        /// </summary>
        private void InitializeFormatPage() {
            try {
                if (this.tabControl1.Controls.Contains(this.tabFormat)) {
                    // AddRange appends rather than replaces, so the list holds any existing items
                    // followed by MainForm.SystemShortDateFormats.
                    object[] items = MainForm.SystemShortDateFormats;
                    this.cboDateFormat.Items.AddRange(items);
                    // Checked whenever the INI entry holds any text at all, whatever it says. A
                    // value of "0" or "False" still checks the box; only a null or empty result
                    // leaves it clear.
                    this.chkAutoSaveIndex.Checked = !string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "NotSaveDeviceOrder"));

                    this.cbxChartStyle.Text = SystemSet.Instance["ChartStyle"];
                    // The check reads back the combo's Text. An empty stored value, or anything
                    // else that leaves the box empty, falls back to AutoScale.
                    if (this.cbxChartStyle.Text.Equals("")) {
                        this.cbxChartStyle.Text = ChartStyle.AutoScale.ToString();
                    }
                    // ToUpper makes the match case-insensitive, so "true" and "True" check the
                    // button, while "1" or "yes" leave it unchecked.
                    this.rbtOpen.Checked = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                    this.rbtClose.Checked = !this.rbtOpen.Checked;
                    this.cbIsTemperatureHidden.Checked = SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("TRUE");
                    this.cbIsAtmHidden.Checked = SystemSet.Instance["IsAtmHidden"].ToUpper().Equals("TRUE");
                    this.cbIsEleHidden.Checked = SystemSet.Instance["IsElectricityHidden"].ToUpper().Equals("TRUE");
                    this.cbAskSyncDeviceRec.Checked = SystemSet.Instance.IsAskSyncDeviceRec;
                    this.cbSyncDeviceRec.Checked = SystemSet.Instance.IsSyncDeviceRec;
                    // Compared exactly with the symbols of C, F and K. A value matching none of
                    // them changes no radio button, so the existing selection stays.
                    string str = SystemSet.Instance["TemperatureUnit"];
                    if (str.Equals(TemperatureUnit.C.Symbol)) {
                        this.rbtC.Checked = true;
                    }
                    else if (str.Equals(TemperatureUnit.F.Symbol)) {
                        this.rbtF.Checked = true;
                    }
                    else if (str.Equals(TemperatureUnit.K.Symbol)) {
                        this.rbtK.Checked = true;
                    }
                    // A non-empty stored format overwrites the shared MainForm.ShortDateFormat as
                    // soon as this page loads. An empty one keeps the current global format, and
                    // either way that global value is what fills cboDateFormat.
                    if (!SystemSet.Instance["DateFormat"].Equals("")) {
                        MainForm.ShortDateFormat = SystemSet.Instance["DateFormat"];
                    }
                    this.cboDateFormat.Text = MainForm.ShortDateFormat;
                }
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
            }
        }

        /// <summary>
        /// Fills the directory page with the default directory from SystemSet, plus the template
        /// style and picture-size option from the profile INI file.
        /// </summary>
        private void InitializeDirectoryPage() {
            try {
                if (this.tabControl1.Controls.Contains(this.tabDirectory)) {
                    // A null or empty setting shows
                    // GlobalParameters.SoftwareMyDocumentsDirectoryPath instead.
                    string str = SystemSet.Instance["DefaultDirectory"];
                    if (string.IsNullOrEmpty(str)) {
                        this.txtDefaultDir.Text = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                    }
                    else {
                        this.txtDefaultDir.Text = str;
                    }
                    string templateStyle = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle");
                    // Only the exact text "Custom" selects the custom style. "custom", an empty
                    // value or anything else selects the default style and hides the custom group
                    // and the picture-size checkbox.
                    if (templateStyle != "Custom") {
                        this.rbnDefault.Checked = true;
                        this.rbnCustom.Checked = !this.rbnDefault.Checked;
                        this.gpbCustom.Visible = false;
                        this.chkFixPictureSize.Visible = false;
                    }
                    else {
                        // This branch does not make gpbCustom or chkFixPictureSize visible, so
                        // they show only if their current visibility already allows it.
                        this.rbnCustom.Checked = true;
                        this.rbnDefault.Checked = !this.rbnCustom.Checked;
                    }
                    // Presence, not content, decides here: any non-empty value, even "False",
                    // checks the box.
                    string fixPictureSize = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize");
                    if (string.IsNullOrEmpty(fixPictureSize)) {
                        this.chkFixPictureSize.Checked = false;
                    }
                    else {
                        this.chkFixPictureSize.Checked = true;
                    }
                }
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
            }
        }

        /// <summary>
        /// Fills the certificate-numbering page from CertNumber. The two text boxes take the prefix
        /// and postfix, and the two spinners take the next number and the length.
        /// </summary>
        private void InitializeAutuoNumberPage() {
            try {
                if (this.tabControl1.Controls.Contains(this.tabAutoNumber)) {
                    // Called before any CertNumber property is read, so the controls below show
                    // the values it loads.
                    CertNumber.LoadSetting();
                    this.txtPrefix.Text = CertNumber.Prefix;
                    this.txtPostfix.Text = CertNumber.PostFix;
                    // A next number outside the spinner's range throws
                    // ArgumentOutOfRangeException. The catch logs it and the method returns
                    // without setting nudCertLength.
                    this.nudNextCertificateNo.Value = CertNumber.CertNumber;
                    this.nudCertLength.Value = CertNumber.CertLength;
                }
            }
            catch (Exception exception) {
                LogWrapper.Exception(exception);
            }
        }
    }
}
