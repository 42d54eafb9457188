/*
 * Holds one digital pressure gauge's identity, range and live readings, and turns device text of
 * the form "value:unit" into a converted, formatted reading while keeping running maximum,
 * minimum, average and sum. Setting Range parses "low:high:unit" and rebuilds a per-unit table
 * through PressureConversion.GetCanLoadUnits; FormatPressureString reads that table to pick
 * decimals. Setting RealPressure parses the value, converts it to the profile's target unit when
 * the profile asks for a custom unit, applies the profile's factor and offset, formats it, and
 * updates the statistics through the Sum setter, which also counts samples. The identity and
 * status setters refresh the UcMeter attached through SetMeterControl; the control and the unit
 * table are not serialized.
 */
using System;
using System.Collections.Generic;
using BrareLia.BizLogic;
using BrareLia.Base;

namespace BrareLia.Model
{
	/// <summary>
	/// 数字压力计数据管理类
	/// </summary>
    [Serializable]
    public class DigitalPressureGauge : BrareLia.Base.BindindBase
    {
        /// <summary>
        /// Null until InitPressureUnitDict runs, and null again after deserialization.
        /// FormatPressureString rebuilds it whenever it finds it null.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, int> _PressureUnitDict = null;
        /// <summary>
        /// The DisplayDigits value the unit table was built with. When the profile's
        /// RoundDecimalDigits changes, the next format rebuilds the table.
        /// </summary>
        private int _LastDisplayDigits = 0;
        /// <summary>
        /// The decimals chosen for the latest reading. FormatPressureString fills it by ref, and
        /// RealValue is rounded to it.
        /// </summary>
        private int _DigitsDecimails;
        private DeviceProfile _DeviceProfile;

        /// <summary>
        /// 获取或设置设备端口号
        /// </summary>
        private string _PortName = "";
        /// <summary>
        /// 获取或设置设备型号
        /// </summary>
        private string _GaugeType = "";
        /// <summary>
        /// 获取或设置设备SN
        /// </summary>
        private string _SN = "";
        /// <summary>
        /// 获取或设置压力量程下限
        /// </summary>
        private float _RangeLow;
        /// <summary>
        /// 获取或设置压力量程上限
        /// </summary>
        private float _RangeHigh;
        /// <summary>
        /// 获取或设置量程单位
        /// </summary>
        private string _RangeUnit;
        /// <summary>
        /// 获取或设置缓存温度
        /// </summary>
        private string _BufferTemperature;

        private string _RealTemperature = "------";

        /// <summary>
        /// 获取实时温度
        /// </summary>
        public string RealTemperature
        {
            get { return _RealTemperature; }
            set
            {
                _RealTemperature = value;
            }
        }

        /// <summary>
        /// 获取或设置实时压力读数
        /// </summary>
        private string _RealPressure = "------";

        /// <summary>
        /// 获取实时压力量程
        /// </summary>
        public string Range
        {
            get {
                // A range with both bounds at zero and no unit counts as unset and shows as "".
                // Otherwise low 0, high 10 and unit "kPa" show as "(0 - 10) kPa".
                if (_RangeLow == 0 && _RangeHigh == 0 && string.IsNullOrEmpty(_RangeUnit))
                    return "";
                else
                    return string.Format("({0} - {1}) {2}", _RangeLow, _RangeHigh, _RangeUnit); 
            }
            set
            {
                // Expects "low:high:unit". The bounds and unit are cleared first, so malformed
                // text leaves an empty range, and a bound that cannot be parsed stays 0.
                string[] units = value.Split(':');
                _RangeLow = _RangeHigh = 0;
                _RangeUnit = "";
                // With three parts the text is at least "::", so the length check also requires
                // some content besides the separators.
                if (units.Length >= 3 && value.Length > 2)
                {
                    double low = 0;
                    if (DataFormatter.StringToChinaDouble(units[0], out low))
                    {
                        _RangeLow = (float)low;
                    }
                    if (DataFormatter.StringToChinaDouble(units[1], out low))
                    {
                        _RangeHigh = (float)low;
                    }
                    _RangeUnit =
                        PressureConversion.ConvertUnitAliasToName(units[2]);
                    // The per-unit table depends on the range and its unit, so it is rebuilt each
                    // time they are parsed.
                    InitPressureUnitDict();
                }
                // The control is refreshed even when the text was malformed, so the cleared range
                // is shown.
                if (MeterControl != null)
                    MeterControl.RefreshBasicInfo();
            }
        }
        /// <summary>
        /// These setters change the range without rebuilding the unit table or refreshing the
        /// control; InitPressureUnitDict has to be called for the table to follow.
        /// </summary>
        public float RangeLow { get { return _RangeLow; } set { _RangeLow = value; } }
        public float RangeHigh { get { return _RangeHigh; } set { _RangeHigh = value; } }
        public string RangeUnit { get { return _RangeUnit; } set { _RangeUnit = value; } }
        public string BufferTemperature
        {
            get { return _BufferTemperature; }
            set { _BufferTemperature = value; }
        }
        /// <summary>
        /// 获取实时压力
        /// </summary>
        public string RealPressure
        {
            get { return _RealPressure; }
            set
            {
                // Text identical to the current reading is ignored, so the same sample is not
                // counted twice in the statistics.
                if (value == _RealPressure) return;

                // The reading is reset before parsing, so text that cannot be parsed leaves the
                // placeholder, a NaN value and blank units.
                _RealPressure = "------"; RealValue = double.NaN;
                RealUnit = TargetUnit = "";
                RealValueString = "";
                _DigitsDecimails = 0;

                // Expects "value:unit". The value uses "." as the decimal separator and "," for
                // grouping, through StringToChinaDouble.
                string[] datalist = value.Split(':');
                if (datalist.Length >= 2)
                {
                    double p = 0;
                    if (DataFormatter.StringToChinaDouble(datalist[0], out p))
                    {
                        RealUnit = PressureConversion.ConvertUnitAliasToName(datalist[1]);

                        if (DeviceProfile != null)
                        {

                            // With a custom unit type the reading is converted into the profile's
                            // target unit through decimal arithmetic; otherwise it stays in the
                            // device's unit.
                            if (DeviceProfile.PressureUnitType == PressureUnitType.Custom)
                            {
                                TargetUnit = DeviceProfile.TargetPressureUnit.Name;
                                p = (double)PressureConversion.TransferUnit(
                                    (decimal)p,
                                    RealUnit,
                                    DeviceProfile.TargetPressureUnit);
                            }
                            else
                            {
                                TargetUnit = RealUnit;
                            }

                            // Factor and offset are applied after unit conversion, in the target
                            // unit: 2.0 × 1.5 − 0.1 gives 2.9.
                            p = p * DeviceProfile.ReadingMultiplyingFactory -
                                    DeviceProfile.ReadingOffsetValue;
                        }
                        else
                        {
                            TargetUnit = RealUnit;
                        }
                        // The text is formatted first to learn its decimals, and RealValue is
                        // rounded to the same count, so the statistics match the displayed figure.
                        RealValueString = FormatPressureString(p, TargetUnit, ref _DigitsDecimails);
                        RealValue = Math.Round(p, _DigitsDecimails);
                        _RealPressure = string.Format("{0} {1}",
                            RealValueString,
                            TargetUnit);

                        // A NaN sum marks a new run, either at the start or after Sum was set to
                        // NaN. _sum is set directly so the count is not raised, then Sum += raises
                        // it to 1.
                        if (double.IsNaN(Sum))
                        {
                            _sum = 0;
                            AvgValue = MinValue = MaxValue = RealValue;
                            Sum += RealValue;
                        }
                        else
                        {
                            if (RealValue > MaxValue)
                                MaxValue = RealValue;
                            else if (RealValue < MinValue)
                                MinValue = RealValue;
                            // Sum += counts the sample before the average is taken. Readings 1, 2
                            // and 3 give sums 1, 3 and 6 with counts 1, 2 and 3, so the average is
                            // 2.
                            Sum += RealValue;
                            AvgValue = Sum / CollectCount;
                        }

                    }
                    else
                    {
                        if (datalist[0].Length > 0)
                        {
                            // A non-numeric first field is shown trimmed as the reading and leaves
                            // the statistics alone. An empty field keeps the placeholder.
                            _RealPressure = datalist[0].Trim();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 获取或设置原始读数单位
        /// </summary>
        public string RealUnit { get; set; }
        /// <summary>
        /// The unit RealValue and RealValueString are expressed in after any custom conversion.
        /// </summary>
        public string TargetUnit { get; set; }
        /// <summary>
        /// 获取转换成客户设置的单位后的数值
        /// </summary>
        public double RealValue { get; set; }
        /// <summary>
        /// 获取格式化后的压力值
        /// </summary>
        public string RealValueString { get; set; }

        public DeviceProfile DeviceProfile
        {
            get { return _DeviceProfile; }
            set { _DeviceProfile = value; }
        }

        /// <summary>
        /// 获取或设置设备状态，见MeterStatus
        /// </summary>
        private MeterStatus _Status = MeterStatus.None;

        /// <summary>
        /// 获取用于格式化压力数值字符串的小数位数
        /// </summary>
        public int DisplayDigits
        {
            get 
            {
                // Without a device profile, readings are formatted to 5 significant digits.
                int digits = 5;
                if (_DeviceProfile != null)
                {
                    digits = _DeviceProfile.RoundDecimalDigits;
                }
                return digits;
            }
        }

        public int DigitsDecimails
        {
            get { return _DigitsDecimails; }
            set { _DigitsDecimails = value; }
        }

        /// <summary>
        /// 获取或设置设备端口号
        /// </summary>
        public string PortName
        {
            get { return _PortName; }
            set
            {
                // Unchanged values return early, so the control is only refreshed on a real
                // change; GaugeType, SN and Status follow the same rule.
                if (_PortName == value) return;
                _PortName = value;
                if (MeterControl != null)
                    MeterControl.RefreshBasicInfo();
            }
        }
        /// <summary>
        /// 获取或设置设备型号
        /// </summary>
        public string GaugeType
        {
            get { return _GaugeType; }
            set
            {
                if (_GaugeType == value) return;
                _GaugeType = value;
                if (MeterControl != null)
                    MeterControl.RefreshBasicInfo();
            }
        }
        /// <summary>
        /// 获取或设置设备SN
        /// </summary>
        public string SN
        {
            get { return _SN; }
            set
            {
                if (_SN == value) return;
                _SN = value;
                if (MeterControl != null)
                    MeterControl.RefreshBasicInfo();
            }
        }
        /// <summary>
        /// 获取或设置设备状态
        /// </summary>
        public MeterStatus Status
        {
            get { return _Status; }
            set
            {
                if (_Status == value) return;
                _Status = value;
                if (MeterControl != null)
                    MeterControl.RefreshBasicInfo();
            }
        }
        /// <summary>
        /// _CollectCount is raised by the Sum setter. A NaN _sum means no sample has been collected
        /// since the last reset.
        /// </summary>
        private int _CollectCount = 0;
        private double _sum = double.NaN;

        /// <summary>
        /// 最大值
        /// </summary>
        public double MaxValue { get; set; }
        /// <summary>
        /// 最小值
        /// </summary>
        public double MinValue { get; set; }
        /// <summary>
        /// 平均值
        /// </summary>
        public double AvgValue { get; set; }
        private int CollectCount
        {
            get { return _CollectCount; }
            set
            {
                _CollectCount = value;
            }
        }

        public double Sum
        {
            get { return _sum; }
            set
            {
                // Every non-NaN assignment counts as one sample, so the sum should only be changed
                // with +=. Assigning NaN sets the count to zero and sets the maximum, minimum and
                // average to NaN.
                _sum = value;
                if (double.IsNaN(value))
                {
                    _CollectCount = 0;
                    AvgValue = MinValue = MaxValue = double.NaN;
                }
                else
                {
                    _CollectCount++;
                }
            }
        }

        /// <summary>
        /// 计算最大量程压力值，并供界面创建量程下拉菜单时，
        /// FormatPressureString()计算每个单位的小数点位数。
        /// </summary>
        public void InitPressureUnitDict()
        {
            // Builds a map from unit name to a number that FormatPressureString subtracts from
            // DisplayDigits to get that unit's decimals. It is computed from the range bounds, the
            // range unit and DisplayDigits.
            _PressureUnitDict = PressureConversion.
                GetCanLoadUnits(
                new double[] { _RangeLow, _RangeHigh },
                _RangeUnit, DisplayDigits);
        }

        /// <summary>
        /// 压力计算、格式化。
        /// </summary>
        /// <param name="data"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public string FormatPressureString(double data, string unit)
        {
            int decimals = 0;
            return FormatPressureString(data, unit, ref decimals);
        }
        /// <summary>
        /// 压力计算、格式化。
        /// </summary>
        /// <param name="data"></param>
        /// <param name="unit"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public string FormatPressureString(double data, string unit,
            ref int decimals)
        {
            //小数点位数：设置的小数位数-小数点左侧的整数位数
            decimals = DisplayDigits - ((int)data).ToString().Length;
            //如果得到的小数点位数小于0
            //则小数点位数等于设置的小数点
            int unitDecimals = decimals < 0 ? DisplayDigits : DisplayDigits - decimals;

            // Rebuilds when the table is missing, as on first use or after deserialization, or
            // when DisplayDigits has changed since it was built.
            if (_PressureUnitDict == null ||
                _LastDisplayDigits != DisplayDigits)
            {
                _LastDisplayDigits = DisplayDigits;
                InitPressureUnitDict();
            }
            foreach (KeyValuePair<string, int> d in _PressureUnitDict)
            {
                // Units are matched without regard to case. A match replaces the size-based count:
                // an entry of 3 with 5 display digits gives 2 decimals for every reading in that
                // unit.
                if (d.Key.ToUpper().Equals(unit.ToUpper()) )
                {
                    decimals = DisplayDigits - d.Value;
                    unitDecimals = d.Value;
                    break;
                }
            }

            // Too many integer digits would give a negative count, so it is held at 0: 123456 with
            // 5 digits prints "123456".
            if (decimals < 0)
                decimals = 0;
            // The "F" format uses the current culture's decimal separator.
            string ret = string.Format("{0:F" + decimals + "}", data);
            return ret;
        }

        /// <summary>
        /// 设备状态
        /// </summary>
        public enum MeterStatus
        {
            /// <summary>
            /// 无
            /// </summary>
            None,
            /// <summary>
            /// 运行中
            /// </summary>
            Online,
            /// <summary>
            /// 离线
            /// </summary>
            Offline
        }
        
        /// <summary>
        /// 托管对象
        /// </summary>
        [NonSerialized]
        private UcMeter MeterControl = null;
        /// <summary>
        /// The control field is not serialized, so after deserialization this has to be called
        /// again before the setters can refresh the display.
        /// </summary>
        public void SetMeterControl(UcMeter meterControl)
        {
            this.MeterControl = meterControl;
        }
    }
}
