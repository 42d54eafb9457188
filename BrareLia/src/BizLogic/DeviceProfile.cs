/*
 * Holds per-device reading settings: a calibration factor and offset, a target pressure unit, a
 * unit mode, a rounding digit count and a unit-switch flag. The gauge constructor fills in
 * defaults and picks rounding and unit from the gauge. It then replaces the factor and offset with
 * the stored row for the gauge's SN, if one exists. The parameterless constructor keeps every
 * field at its initializer.
 */
using BrareLia.Base;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// 设备配置属性类
    /// </summary>
    public class DeviceProfile
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string DeviceSN { get; set; }

        /// <summary>
        /// 读数乘数因子
        /// </summary>
        public double ReadingMultiplyingFactory
        {
            get { return _ReadingMultiplyingFactory; }
            set { _ReadingMultiplyingFactory = value; }
        }

        /// <summary>
        /// 读数偏移值
        /// </summary>
        public double ReadingOffsetValue
        {
            get { return _ReadingOffsetValue; }
            set { _ReadingOffsetValue = value; }
        }


        #region 用于单位转换
        /// <summary>
        /// 目标压力单位
        /// </summary>
        public LogIIPressureUnit TargetPressureUnit
        {
            get { return _TargetPressureUnit; }
            set { _TargetPressureUnit = value; }
        }

        /// <summary>
        /// 压力单位类型，自动还是手动
        /// </summary>
        public BrareLia.Model.PressureUnitType PressureUnitType
        {
            get { return _PressureUnitType; }
            set { _PressureUnitType = value; }
        }

        /// <summary>
        /// 保留小数位数
        /// </summary>
        public int RoundDecimalDigits
        {
            get { return _RoundDecimalDigits; }
            set { _RoundDecimalDigits = value; }
        }

        #endregion

        #region 临时转换单位
        /// <summary>
        /// 是否进行压力单位切换
        /// </summary>
        public bool SwitchedUnit
        {
            get { return _SwitchedUnit; }
            set { _SwitchedUnit = value; }
        }
        #endregion
        /// <summary>
        /// The defaults are the identity calibration: factor 1, offset 0.
        /// </summary>
        private double _ReadingMultiplyingFactory = 1.0;
        private double _ReadingOffsetValue = 0.0;

        /// <summary>
        /// Starts null, and the parameterless constructor leaves it null as well, so code reading
        /// TargetPressureUnit must allow for null.
        /// </summary>
        private LogIIPressureUnit _TargetPressureUnit = null;
        /// <summary>
        /// Neither constructor leaves Automatic; only the PressureUnitType setter can change the
        /// mode.
        /// </summary>
        private BrareLia.Model.PressureUnitType _PressureUnitType = BrareLia.Model.PressureUnitType.Automatic;
        private int _RoundDecimalDigits = 5;
        /// <summary>
        /// No constructor sets this flag, so it stays false until a caller sets SwitchedUnit.
        /// </summary>
        private bool _SwitchedUnit = false;
        /// <summary>
        /// DeviceSN stays null here, and the other settings keep their field initializers.
        /// </summary>
        public DeviceProfile()
        {
        }

        /// <summary>
        /// 获取设备配置属性
        /// </summary>
        public DeviceProfile(BrareLia.Model.Gauge pGauge)
        {
            // Only single-module gauges get a target unit. DPS_EX rounds to 7 digits instead of 5.
            if (!(pGauge is BrareLia.BizLogic.GaugeWithMultiModule))
            {
                DeviceSN = pGauge.SN;
                ReadingMultiplyingFactory = 1.0;
                ReadingOffsetValue = 0.0;
                _PressureUnitType = BrareLia.Model.PressureUnitType.Automatic;
                RoundDecimalDigits = 5;
                // This check must come after the default of 5 above, or DPS_EX gauges would be
                // reset to 5 digits.
                if (pGauge.DeviceType == BrareLia.BizLogic.DeviceTypeEnum.DPS_EX) RoundDecimalDigits = 7;

                // The unit comes only from the gauge's RealUnit; the stored row read next never
                // changes it.
                TargetPressureUnit = PressureConversion.GetPressureUnit(pGauge.RealUnit);
                // A stored profile row for this SN overrides the default factor and offset.
                BrareLia.DataAccess.BrareLiaDataSet.DeviceProfileRow sensorDetailRow = BrareLia.DataAccess.DeviceProfileDAO.Instance.GetDataBySN(pGauge.SN);
                // With no row for this SN, factor 1.0 and offset 0.0 stay in effect.
                if (sensorDetailRow != null)
                {
                    ReadingMultiplyingFactory = sensorDetailRow.ReadingMultiplyingFactory;
                    ReadingOffsetValue = sensorDetailRow.ReadingOffsetValue;
                }
            }
            else
            {
                // Multi-module gauges leave TargetPressureUnit null.
                DeviceSN = pGauge.SN;
                // Same defaults as the single-module branch but without the DPS_EX check, so
                // multi-module gauges always round to 5 digits.
                ReadingMultiplyingFactory = 1.0;
                ReadingOffsetValue = 0.0;
                _PressureUnitType = BrareLia.Model.PressureUnitType.Automatic;
                RoundDecimalDigits = 5;

                BrareLia.DataAccess.BrareLiaDataSet.DeviceProfileRow sensorDetailRow = BrareLia.DataAccess.DeviceProfileDAO.Instance.GetDataBySN(pGauge.SN);
                // The stored row replaces only the factor and offset; rounding and unit mode keep
                // their defaults.
                if (sensorDetailRow != null)
                {
                    ReadingMultiplyingFactory = sensorDetailRow.ReadingMultiplyingFactory;
                    ReadingOffsetValue = sensorDetailRow.ReadingOffsetValue;
                }
            }
        }

    }
}
