/*
 * Serializable pressure gauge model that parses "number:unit" readings into corrected display
 * text, a rounded RealValue and running statistics. The Range setter parses "low:high:unit" into
 * bounds and rebuilds the unit table that FormatPressureString uses to choose decimals.
 * RealPressure performs the full conversion and updates Sum, MinValue, MaxValue and AvgValue,
 * while ValueRevision recomputes only the display text. Identity setters notify the control
 * attached through SetMeterControl. Both that control and the unit table are excluded from
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareLia;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.IOComm;
using BrareLia.Module;
using Selbera.Domain.DataProcessing;
using Selbera.Domain.Mechanics;

namespace BrareLia.Model
{
    [Serializable]
    public class PressureGauge : BindindBase
    {
        /// <summary>
        /// Not serialized, so it is null after deserialization. FormatPressureString rebuilds it on
        /// first use.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, int> _PressureUnitDict = null;
        /// <summary>
        /// The DisplayDigits value the unit table was built for; a mismatch triggers a rebuild.
        /// </summary>
        private int _LastDisplayDigits = 0;
        /// <summary>
        /// Nesting counter: each true adds one to VGLogCount and each false subtracts one. It reads
        /// true while the count is not zero.
        /// </summary>
        public bool IsEnterRapidCommunication
        {
            get
            {
                return VGLogCount != 0;
            }
            set
            {
                if (value) {
                    VGLogCount++;
                }
                else {
                    VGLogCount--;
                }
            }
        }
        private int VGLogCount = 0;

        public MachineBase MachineInstance { get; set; }

        

        public DeviceProfile DeviceProfile { get; set; }
        
        public int Vid{get;set;}

        public int Pid { get; set; }

        private int _DisplayDigits;
        /// <summary>
        /// The getter always recomputes from DeviceProfile.RoundDecimalDigits, or 5 without a
        /// profile, so a value given to the setter is overwritten on the next read.
        /// </summary>
        public int DisplayDigits {
            get
            {
                int displayDigits = 5;
                if(DeviceProfile!=null)
                {
                    displayDigits = DeviceProfile.RoundDecimalDigits;   
                }
                _DisplayDigits = displayDigits;
                return _DisplayDigits ;
            }
            set
            {
                _DisplayDigits = value;
            }
        }

        /// <summary>
        /// Kept as a plain field so RealPressure and ValueRevision can pass it by ref into
        /// FormatPressureString.
        /// </summary>
        private int _DigitsDecimails;

        public int DigitsDecimails
        {
            get
            {
                return _DigitsDecimails;
            }
            set
            {
                _DigitsDecimails = value;
            }
        }
        string _PortName = "";
        public string PortName 
		{
            get { return _PortName; }
            set 
			{
                if (_PortName == value) return;
                _PortName = value;
                if (MeterControl != null) MeterControl.RefreshBasicInfo();
            }
		}
        string _GaugeType = "";
        /// <summary>
        /// 类型
        /// </summary>
        public string GaugeType
        {
            get
            {
                return _GaugeType;
            }
            set
            {
                if (_GaugeType == value) return;
                _GaugeType = value;
                if (MeterControl != null) MeterControl.RefreshBasicInfo();
            }
        }
        string _SN = "";
        /// <summary>
        /// 序列号
        /// </summary>
        public string SN
        {
            get
            {
                return _SN;
            }
            set
            {
                if (_SN == value) return;
                _SN = value;
                if (MeterControl != null) MeterControl.RefreshBasicInfo();
            }
        }
        /// <summary>
        /// Range
        /// </summary>
        public string Range
        {
            get
            {
                // Returns an empty string when no range has been set. Otherwise the result looks
                // like "(0 - 10) bar".
                if (RangeLow == 0 && RangeHigh == 0 && string.IsNullOrEmpty(RangeUnit)) return "";
                else return String.Format("({0} - {1}) {2}", RangeLow, RangeHigh, RangeUnit);
            }
            set
            {
                // Expects "low:high:unit". For example, "0,5:10:bar" yields RangeLow 0.5,
                // RangeHigh 10 and the normalized unit name. Any other shape leaves both bounds at
                // 0 and the unit empty.
                string[] rangeInfoArr = value.Split(':');
                RangeLow = RangeHigh = 0;
                RangeUnit = "";
                if (rangeInfoArr.Length >= 3 && value.Length > 2)
                {
                    double RangeData = 0;
                    // Decimal commas are turned into points before parsing.
                    if (rangeInfoArr[0].Contains(","))
                    {
                        rangeInfoArr[0] = rangeInfoArr[0].Replace(",", ".");  
                    }
                    if (rangeInfoArr[1].Contains(","))
                    {
                        rangeInfoArr[1] = rangeInfoArr[1].Replace(",", ".");
                    }
                    if (DataConverter.StringToChinaDouble(rangeInfoArr[0], ref RangeData))
                    {
                        // The bounds are stored as float.
                        RangeLow = (float)RangeData;
                    }
                    if (DataConverter.StringToChinaDouble(rangeInfoArr[1], ref RangeData))
                    {
                        RangeHigh = (float)RangeData;
                    }
                    RangeUnit = PressureConversion.ConvertUnitAliasToName(rangeInfoArr[2]);
                }
                // The unit table is rebuilt and the control refreshed on every assignment,
                // including input that does not parse.
                InitPressureUnitDict();
                if (MeterControl != null) MeterControl.RefreshBasicInfo();
            }
        }
        /// <summary>
        /// Range最小值
        /// </summary>
        public float RangeLow { get; set; }


        /// <summary>
        /// Range最大值
        /// </summary>
        public float RangeHigh { get; set; }


        /// <summary>
        /// Range单位
        /// </summary>
        public string RangeUnit { get; set; }

        public string BufferTemperature { get; set; }

        string _RealTemperature = "------";
        /// <summary>
        /// 温度
        /// </summary>
        public string RealTemperature
        {
            get
            {
                return _RealTemperature;
            }
            set
            {
                _RealTemperature = value;
            }
        }
        public string RecievePressureStr = string.Empty;
        string _RealPressure = "------";
        /// <summary>
        /// 压力
        /// </summary>
        public string RealPressure 
		{
            get 
			{ 
				return _RealPressure;
            }
            set 
			{
                try
                {
                    // The raw input is kept even when the early return skips processing. The
                    // comparison is against the formatted display text, so a repeated
                    // "number:unit" reading is processed and counted again.
                    RecievePressureStr = value;
                    if (_RealPressure == value)
                    {
                        return;
                    }
                    // All outputs are cleared first so a failed parse leaves placeholders. The
                    // decimals field is reset directly because it is passed by ref below.
                    _RealPressure = "------";
                    RealValue = Double.NaN;
                    RealUnit = TargetUnit = "";
                    RealValueString = "";
                    _DigitsDecimails = 0;

                    string[] pressInfoArr = value.Split(':');
                    if (pressInfoArr.Length >= 2)
                    {
                        double realPressure = 0;
                        if (DataConverter.StringToChinaDouble(pressInfoArr[0], ref realPressure))
                        {
                            RealUnit = PressureConversion.ConvertUnitAliasToName(pressInfoArr[1]);

                            if (DeviceProfile != null)
                            {
                                if (DeviceProfile.PressureUnitType == PressureUnitType.Custom)
                                {
                                    TargetUnit = DeviceProfile.TargetPressureUnit.Name;
                                    realPressure = (Double)PressureConversion.TransferUnit((decimal)realPressure, RealUnit, DeviceProfile.TargetPressureUnit);
                                }
                                else
                                {
                                    TargetUnit = RealUnit;

                                }
                                // The correction is applied in the target unit: value ×
                                // ReadingMultiplyingFactory − ReadingOffsetValue. For example, 2.0
                                // × 1.5 − 0.1 = 2.9.
                                realPressure = (realPressure) * DeviceProfile.ReadingMultiplyingFactory - DeviceProfile.ReadingOffsetValue;
                            }
                            else
                            {
                                TargetUnit = RealUnit;

                            }

                            // The formatter writes the chosen decimals straight into
                            // _DigitsDecimails, which then sets how far RealValue is rounded.
                            RealValueString = FormatPressureString(realPressure, TargetUnit, ref _DigitsDecimails);

                            RealValue = Math.Round(realPressure, _DigitsDecimails);



                            _RealPressure = string.Format("{0} {1}", RealValueString, TargetUnit);

                            //统计数据
                            if (double.IsNaN(Sum))
                            {
                                // The first reading after a reset sets _sum through the field so
                                // the setter's NaN reset does not run. Sum += then adds the value
                                // and raises CollectCount to 1. Later readings update the minimum
                                // and maximum and divide the running sum by the count.
                                _sum = 0;
                                MinValue = AvgValue = MaxValue = RealValue;
                                Sum += RealValue;
                            }
                            else
                            {
                                if (RealValue > MaxValue) MaxValue = RealValue; 
                                else if (RealValue < MinValue) MinValue = RealValue;
                                Sum += RealValue;
                                // The Sum setter has already incremented CollectCount before this
                                // division.
                                AvgValue = Sum / CollectCount;
                            }
                        }
                        else 
						{
                            if (pressInfoArr[0].Length > 0)
							{
                                // A number that does not parse is shown as its trimmed text.
                                _RealPressure = pressInfoArr[0].Trim();
                            }
                        }
                    }
                }
                catch
                {
                    // Exceptions are swallowed without logging, and the raw input becomes the
                    // display text.
                    _RealPressure = value;
                }
            }
        }
        /// <summary>
        /// Recomputes only the display text from a value and unit passed separately, using the same
        /// profile conversion and correction as RealPressure. RealValue, RealUnit, TargetUnit,
        /// RealValueString and the statistics are left untouched; only _RealPressure and the
        /// decimals count change. Text that does not parse is shown trimmed, and empty text leaves
        /// the display unchanged.
        /// </summary>
        public void ValueRevision(string value, string unit)
        {
            string _tmpRealUnit = "";
            string _tmpRealValueString = "";
            string _tamRealUnit = "";
            double _tmpRealValue = Double.NaN;
            DigitsDecimails = 0;

            double realPressure = 0;
            if (DataConverter.StringToChinaDouble(value, ref realPressure))
            {
                _tmpRealUnit = PressureConversion.ConvertUnitAliasToName(unit);

                if (DeviceProfile != null)
                {
                    if (DeviceProfile.PressureUnitType == PressureUnitType.Custom)
                    {
                        //自定义单位类型
                        _tamRealUnit = DeviceProfile.TargetPressureUnit.Name;
                        realPressure = (Double)PressureConversion.TransferUnit((decimal)realPressure, _tmpRealUnit, DeviceProfile.TargetPressureUnit);
                    }
                    else
                    {
                        //传感器单位类型
                        _tamRealUnit = _tmpRealUnit;

                    }

                    realPressure = (realPressure) * DeviceProfile.ReadingMultiplyingFactory - DeviceProfile.ReadingOffsetValue;
                }
                else
                {
                    //没有Profile
                    _tamRealUnit = _tmpRealUnit;

                }

                _tmpRealValueString = FormatPressureString(realPressure, _tamRealUnit, ref _DigitsDecimails);
                _tmpRealValue = Math.Round(realPressure, _DigitsDecimails);
                _RealPressure = string.Format("{0} {1}", _tmpRealValueString, _tamRealUnit);
            }
            else
            {
                if (value.Length > 0)
                {
                    _RealPressure = value.Trim();
                }
            }
        }

        /// <summary>
        /// 返回值的单位
        /// </summary>
        public string RealUnit { get; set; }

        /// <summary>
        /// Profile设置的目标单位
        /// </summary>
        public string TargetUnit { get; set; }

        /// <summary>
        /// 当前采集到的压力值经单位转换和校正后的值
        /// </summary>
        public double RealValue { get; private set; }

        /// <summary>
        /// 当前采集到的压力值的字符串值
        /// </summary>
        public string RealValueString { get; set; }

        private MeterStatus _Status = MeterStatus.None;
        /// <summary>
        /// 表当前状态
        /// </summary>
        public MeterStatus Status 
        {
            get { return _Status; }
            // Ignores an unchanged status; otherwise it refreshes the attached control.
            set 
            {
                if (_Status == value) return;
                _Status = value;
                if (MeterControl != null) MeterControl.RefreshBasicInfo();
            }
        }
        /// <summary>
        /// 压力表显示最大值
        /// </summary>
        public double MaxValue { get; set; }
        /// <summary>
        /// 压力表显示最小值
        /// </summary>
        public double MinValue { get; set; }
        /// <summary>
        /// 压力表显示平均值
        /// </summary>
        public double AvgValue { get; set; }
        int _CollectCount = 0;
        /// <summary>
        /// Private; only the Sum setter changes it.
        /// </summary>
        int CollectCount
        {
            get { return _CollectCount; }
            set { _CollectCount = value; }
        }
        double _sum = Double.NaN;
        public double Sum
        {
            get
            {
                return _sum;
            }
            // NaN resets the count and the minimum, average and maximum. Any other value counts
            // one more sample.
            set
            {
                _sum = value;
                if (double.IsNaN(value))
                {
                    _CollectCount = 0;
                    MinValue = AvgValue = MaxValue = Double.NaN;
                }
                else
                {
                    _CollectCount++;
                }
            }
        }

        string _location = "";
        /// <summary>
        /// 压力表位置信息
        /// </summary>
        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                if (_location == value) return;
                _location = value;
                if (MeterControl != null) MeterControl.RefreshBasicInfo();
            }
        }

        /// <summary>
        /// 根据当前Profile跟RangeUnit得到可选组合数据
        /// </summary>
        public void InitPressureUnitDict()
        {
            // Always rebuilds, even with an empty RangeUnit, and stores whatever GetCanLoadUnits
            // returns.
            _PressureUnitDict = PressureConversion.GetCanLoadUnits(new double[] { RangeLow, RangeHigh }, RangeUnit, DisplayDigits);
        }
        /// <summary>
        /// 格式化压力单位域
        /// </summary>
        /// <param name="data"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public string FormatPressureString(Double data,string unit)
        {
            int decimals = 0;
            return FormatPressureString(data, unit, ref decimals);
        }
        /// <summary>
        /// 格式化压力单位域并返回小数位数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="unit"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public string FormatPressureString(Double data, string unit, ref int decimals)
        {

            // Default rule: DisplayDigits minus the length of the integer part. For example, 5 and
            // −12.5 give "-12", length 3, and so 2 decimals.
            decimals = DisplayDigits - ((int)data).ToString().Length;
            int realDigits = decimals < 0 ? DisplayDigits : DisplayDigits-decimals;

            if (_PressureUnitDict == null || !(_LastDisplayDigits == DisplayDigits))
            {
                _LastDisplayDigits = DisplayDigits;
                InitPressureUnitDict();
            }

            // Assumes the table is present and unit is not null, since both are used without null
            // checks. A case-insensitive match sets decimals to DisplayDigits minus the table
            // value. A negative result is clamped to 0 below.
            foreach (var item in _PressureUnitDict)
            {
                if (item.Key.ToUpper().Equals(unit.ToUpper()))
                {
                    decimals = DisplayDigits - item.Value;
                    realDigits = item.Value;                    
                    break;
                }
            }
            if (decimals < 0) decimals =0;

            string vDataString = string.Format("{0:F" + decimals.ToString() + "}", data);

            return vDataString;
        }

        public string FormatPressureString(Double data, int RangMaxLength)
        {
            // Uses the caller's integer-part length. For example, DisplayDigits 5 and a length of
            // 3 give 2 decimals.
            int decimals = DisplayDigits - RangMaxLength;

            if (decimals<0)
            {
                decimals = 0;
            }
            string vDataString = string.Format("{0:F" + decimals.ToString() + "}", data);

            return vDataString;
        }


        /// <summary>
        /// Not serialized, so after deserialization SetMeterControl must be called again before the
        /// setters can refresh the display.
        /// </summary>
        [NonSerialized]
        UcMeterBase MeterControl = null;
        public void SetMeterControl(UcMeterBase meterControl)
        {
            MeterControl = meterControl;
        }
    }
}
