/*
 * Lets the user choose automatic or manual pressure-unit mode for a gauge and, in manual mode,
 * pick one unit from a list built at construction. Both constructors fill the list, press the mode
 * button that matches the gauge profile, and record that mode in BeforeEnterIsAuto. Picking a unit
 * writes it either to the gauge's DeviceProfile or, for multi-module gauges, to the current module
 * of an HPC or MPC2 meter control, then sets DialogResult to OK. On closing, a pressed automatic
 * button switches the profile back to Automatic, IsUnitChanged is worked out for single-module
 * gauges, and Base, when present, is told to refresh alarms.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrareLia.BizLogic;
using BrareLia.Module;
using BrareLia.Model;
using BrareLia.Controls;

namespace BrareLia.Forms
{
    /// <summary>
    /// 待测压力单位选择。
    /// </summary>
    public partial class frmUnitSelector : Form
    {
        /// <summary>
        /// Gauge whose DeviceProfile holds the mode and target unit; the picker and the closing
        /// handler both read and change it.
        /// </summary>
        private Gauge pGauge = null;
        /// <summary>
        /// Its runtime type picks the multi-module branch: UcMeterHPC or UcMeterMPC2. With any
        /// other type, a unit click on a multi-module gauge does nothing.
        /// </summary>
        private UcMeterBase MeterInfo = null;

        /// <summary>
        /// 进入压力单位选择窗口前的单位选择状态。为true,则当前为自动选择；否则为手动选择。
        /// </summary>
        public bool BeforeEnterIsAuto { get; set; }

        /// <summary>
        /// 退出此窗口时，是否修改了设定单位。为true,则表示修改了；否则为未修改。
        /// </summary>
        public bool IsUnitChanged { get; set; }

        public frmUnitSelector(Gauge pressureGauge, UcMeterBase meterinfo)
        {
            InitializeComponent();

            pGauge = pressureGauge;
            MeterInfo = meterinfo;
            // InitData reads the profile through pGauge and touches the buttons and
            // flowLayoutPanel1, so it must come after both InitializeComponent and this
            // assignment.
            InitData();
            // This runs after InitData; the second constructor sets it the same way.
            BeforeEnterIsAuto = pGauge.DeviceProfile.PressureUnitType == PressureUnitType.Automatic;
        }

        /// <summary>
        /// 压力单位选择弹窗中，初始化单位选择界面状态。
        /// </summary>
        private void InitData()
        {
            if (pGauge.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
            {
                // The click handlers ignore their arguments, so they are called with nulls just to
                // set the pressed state and enable or disable the unit list.
                btnAutomatic_Click(null, null);
            }
            else
            {
                btnCustom_Click(null, null);
            }

            // One UcPressureUnit is added per unit, in list order; an empty list leaves the panel
            // empty.
            List<LogIIPressureUnit> pressureUnits = PressureConversion.GetAllPressureUnits();

            foreach (LogIIPressureUnit unit in pressureUnits)
            {
                UcPressureUnit b = new UcPressureUnit(false);
                b.AutoSize = false;
                b.Unit = unit;
                // Every unit button routes to button_ExClick; the isClosed argument is not used
                // there.
                b.ExClick += new ExClickHandler(button_ExClick);
                this.flowLayoutPanel1.Controls.Add(b);
            }
        }

        /// <summary>
        /// 选中某一压力单位后，切换到手动模式并设置该单位。
        /// </summary>
        private void button_ExClick(object sender, bool isClosed)
        {
            // Single-module gauges keep the chosen unit in DeviceProfile.TargetPressureUnit;
            // multi-module gauges keep it on the current module control.
            if (!(pGauge is GaugeWithMultiModule))
            {
                UcPressureUnit button = sender as UcPressureUnit;

                // 当使用者选中的压力单位与模块当前压力单位相同(忽略大小写)时,不再提示,直接设置该单位.
                if ((pGauge.DeviceProfile.TargetPressureUnit != null) && (pGauge.DeviceProfile.TargetPressureUnit.Name.ToUpper().Equals(button.Unit.Name.ToUpper())))
                {
                    pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Custom;
                    pGauge.DeviceProfile.TargetPressureUnit = button.Unit;

                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // Names are compared upper-cased, so a target of "kPa" and a click on "KPA"
                    // skip this prompt. Answering No returns before anything is written and
                    // DialogResult stays unset.
                    if (DialogResult.No == MyMessageBox.ShowMsgBox("{0} {1}?".FormatWith(LangService.Resources["SwitchUnitPrompt"], button.Unit.Name), LangService.Resources["Info"]))
                    {
                        return;
                    }

                    pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Custom;
                    
                    #region DPS-EX 高速采集模式切换单位需做特殊处理
                    
                    // A DPS-EX meter in high-speed collection mode is flagged with unitChanged
                    // before the new target unit is stored.
                    if ((pGauge.MeterControl is UcMeterDPSEX) && pGauge.MeterControl.DataPicker.CollectSetting.IsHignSpeedMode)
                    {
                        pGauge.MeterControl.DataPicker.unitChanged = true;
                    }
                    
                    #endregion
                    
                    pGauge.DeviceProfile.TargetPressureUnit = button.Unit;
                    
                    this.DialogResult = DialogResult.OK;
                }
            }
            else if (MeterInfo is UcMeterHPC)//双模块压力表
            {
                UcPressureUnit button = sender as UcPressureUnit;
                // The module is chosen by CurrentType, and its displayed unit is compared with the
                // clicked one.
                if ((MeterInfo as UcMeterHPC).GetSingleModuleUserControlByModuleType((this.MeterInfo as UcMeterHPC).CurrentType).SingleModule.UnitShow.ToUpper().Equals(button.Unit.Name.ToUpper()))
                {
                    // The unit already matches, so only the mode becomes Custom; SoftModuleUnit is
                    // left unchanged.
                    pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Custom;
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    if (DialogResult.No == MyMessageBox.ShowMsgBox("{0} {1}?".FormatWith(LangService.Resources["SwitchUnitPrompt"], button.Unit.Name), LangService.Resources["Info"]))
                    {
                        return;
                    }
                    // Here the unit is stored as a name string on SoftModuleUnit, not as a unit
                    // object on the profile.
                    pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Custom;
                    (MeterInfo as UcMeterHPC).GetSingleModuleUserControlByModuleType((this.MeterInfo as UcMeterHPC).CurrentType).SingleModule.SoftModuleUnit 
                        = button.Unit.Name;
                    this.DialogResult = DialogResult.OK;
                }
            }
            else if (MeterInfo is UcMeterMPC2)//双模块压力表
            {
                UcPressureUnit button = sender as UcPressureUnit;
                // Same logic as the HPC branch, applied to an MPC2 meter control.
                if ((MeterInfo as UcMeterMPC2).GetSingleModuleUserControlByModuleType((this.MeterInfo as UcMeterMPC2).CurrentType).SingleModule.UnitShow.ToUpper().Equals(button.Unit.Name.ToUpper()))
                {
                    pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Custom;
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    if (DialogResult.No == MyMessageBox.ShowMsgBox("{0} {1}?".FormatWith(LangService.Resources["SwitchUnitPrompt"], button.Unit.Name), LangService.Resources["Info"]))
                    {
                        return;
                    }
                    pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Custom;
                    (MeterInfo as UcMeterMPC2).GetSingleModuleUserControlByModuleType((this.MeterInfo as UcMeterMPC2).CurrentType).SingleModule.SoftModuleUnit
                        = button.Unit.Name;
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Disabling the list means no unit can be picked while automatic is pressed.
        /// </summary>
        private void btnAutomatic_Click(object sender, EventArgs e)
        {

            btnAutomatic.PressedButton = true;
            btnCustom.PressedButton = false;
            this.flowLayoutPanel1.Enabled = false;

        }

        /// <summary>
        /// Re-enables the list, so unit clicks reach button_ExClick again.
        /// </summary>
        private void btnCustom_Click(object sender, EventArgs e)
        {
            btnAutomatic.PressedButton = false;
            btnCustom.PressedButton = true;
            this.flowLayoutPanel1.Enabled = true;

        }

        /// <summary>
        /// 退出此窗口，看选择状态是否为自动。是自动，则调用设备自动切换压力；否则，根据状态再定其他。
        /// </summary>
        private void frmUnitSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!(pGauge is GaugeWithMultiModule))
            {
                if (btnAutomatic.PressedButton)
                {
                    // 如果切换至“自动模式”，若当前使用的单位不等于模块的实际测量单位，则需开启 SwitchedUnit 操作
                    if (pGauge.DeviceProfile.PressureUnitType == PressureUnitType.Custom && pGauge.DeviceProfile.TargetPressureUnit.Name != pGauge.RealUnit)
                    {
                        // Set only when leaving Custom with a target that differs from the
                        // measured unit. For example, a target of "psi" with RealUnit "kPa" raises
                        // the flag, while "kPa" and "kPa" do not.
                        pGauge.DeviceProfile.SwitchedUnit = true;
                    }

                    pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Automatic;
                    // The target is reset to the unit the device actually measures in, looked up
                    // by its name.
                    pGauge.DeviceProfile.TargetPressureUnit = PressureConversion.GetPressureUnit(pGauge.RealUnit);
                }
                else
                {
                    // IsUnitChanged is true when the mode on entry differs from the mode now, or a
                    // unit was picked (which sets DialogResult OK); closing without either is no change.
                    IsUnitChanged = BeforeEnterIsAuto != (pGauge.DeviceProfile.PressureUnitType == PressureUnitType.Automatic)
                        || this.DialogResult == DialogResult.OK;
                }

                // A raised SwitchedUnit forces IsUnitChanged to true. In the automatic branch,
                // IsUnitChanged otherwise keeps whatever value it already had.
                IsUnitChanged = pGauge.DeviceProfile.SwitchedUnit || IsUnitChanged;
            }
            else
            {
                // Multi-module gauges never update IsUnitChanged here.
                if (this.btnAutomatic.PressedButton)
                {
                    pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Automatic;
                    SingleModuleUserControl modulectrl = null;
                    if (MeterInfo is UcMeterHPC)
                        modulectrl = (MeterInfo as UcMeterHPC).GetSingleModuleUserControlByModuleType((MeterInfo as UcMeterHPC).CurrentType);
                    else if (MeterInfo is UcMeterMPC2)
                        modulectrl = (MeterInfo as UcMeterMPC2).GetSingleModuleUserControlByModuleType((MeterInfo as UcMeterMPC2).CurrentType);
                    // Stays null when MeterInfo is neither UcMeterHPC nor UcMeterMPC2, and then
                    // nothing is cleared.
                    if (modulectrl != null)
                    {
                        modulectrl.SingleModule.ClearSoftUnit();
                    }
                }
            }

            // Base is set only by the three-argument constructor; after the two-argument one it
            // stays null and no alarm refresh is requested.
            if (this.Base != null)
                this.Base.IsNeedRefreshAlarm = true;
        }
        /// <summary>
        /// 主窗体，关闭时通知其刷新报警
        /// </summary>
        public UcMeterBase Base { get; set; }

        /// <summary>
        /// 构造函数(重载)
        /// </summary>
        /// <param name="pressureGauge"></param>
        /// <param name="meterinfo"></param>
        /// <param name="ucbase">主窗体</param>
        public frmUnitSelector(Gauge pressureGauge, UcMeterBase meterinfo, UcMeterBase ucbase)
        {
            // Follows the same steps as the two-argument constructor and also stores the control
            // that is notified on closing.
            InitializeComponent();

            pGauge = pressureGauge;
            MeterInfo = meterinfo;
            InitData();
            BeforeEnterIsAuto = pGauge.DeviceProfile.PressureUnitType == PressureUnitType.Automatic;
            // Assigned last because it is only read when the form closes.
            this.Base = ucbase;
        }
    }
}
