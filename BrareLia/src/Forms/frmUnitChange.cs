/*
 * Shows a dialog with one clickable tile per pressure unit, highlights the gauge's current unit,
 * and on a click stores the chosen unit in the gauge's device profile as a custom unit, then
 * closes with OK. The constructor must build the designer controls before InitData fills the flow
 * panel. Each tile's ExClick goes to button_ExClick, which reads and changes the shared gauge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.Model;
using BrareLia.Module;

namespace BrareLia.Forms
{
    public partial class frmUnitChange : Form
    {
        Gauge pGauge = null;
        UcMeterBase MeterInfo=null;

        /// <summary>
        /// 单位切换对话框
        /// </summary>
        public frmUnitChange(Gauge pressureGauge, UcMeterBase meterinfo)
        {
            InitializeComponent();
            pGauge = pressureGauge;
            MeterInfo = meterinfo;
            InitData();
        }

        void InitData()
        {
            List<LogIIPressureUnit> units = PressureConversion.GetAllPressureUnits();

            foreach (LogIIPressureUnit u in units)
            {
                UcPressureUnit upnu = new UcPressureUnit(false);
                upnu.AutoSize = false;
                upnu.Unit = u;
                upnu.ExClick += new ExClickHandler(button_ExClick);

                // A tile is highlighted if its name matches RealUnit while the target unit is null
                // or a system unit, or if its name matches the target unit. For example, RealUnit
                // "kPa" with a non-system target "psi" highlights only "psi".
                if (pGauge.RealUnit == u.Name && !(pGauge.DeviceProfile.TargetPressureUnit != null && !pGauge.DeviceProfile.TargetPressureUnit.IsSystemUnit)
                    || pGauge.DeviceProfile.TargetPressureUnit?.Name == u.Name)
                {
                    upnu.BackColor = Color.FromArgb(149, 199, 30);
                }
                this.flowLayoutPanel1.Controls.Add(upnu);
            }

        }

        private void button_ExClick(object sender,bool isClosed)
        {
            UcPressureUnit button = sender as UcPressureUnit;

            //是当前的单位
            if (pGauge.DeviceProfile.TargetPressureUnit != null &&  pGauge.DeviceProfile.TargetPressureUnit.Name.ToUpper().Equals(button.Unit.Name.ToUpper()))
            {
                pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Custom;
                pGauge.DeviceProfile.TargetPressureUnit = button.Unit;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }else{
                // Answering No leaves the profile untouched and keeps the dialog open.
                if (MyMessageBox.ShowMsgBox(string.Format("{0} {1}?", LangService.Resources["SwitchUnitPrompt"], button.Unit.Name), LangService.Resources["Info"]) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
                pGauge.DeviceProfile.PressureUnitType = PressureUnitType.Custom;

                if (pGauge.MeterControl is UcMeterDPSEX)
                {
                    // In high-speed mode only the unitChanged flag is set, before the target unit
                    // is replaced. The device's SetUnit call below runs only outside that mode.
                    if (pGauge.MeterControl.DataPicker.CollectSetting.IsHignSpeedMode)
                    {
                        pGauge.MeterControl.DataPicker.unitChanged = true;
                    }
                }
                pGauge.DeviceProfile.TargetPressureUnit = button.Unit;

                if (pGauge.MeterControl is UcMeterDPSEX)
                {
                    if (!pGauge.MeterControl.DataPicker.CollectSetting.IsHignSpeedMode)
                    {
                        (pGauge.MeterControl.DataPicker as DPS_EXDataPicker).MachineInstance.SetUnit(button.Unit);
                    }
                }
                
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void frmUnitSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
    }
}
