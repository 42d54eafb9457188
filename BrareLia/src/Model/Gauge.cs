/*
 * Holds the live state of one gauge and turns raw "number:unit" readings into display text,
 * rounded values and running statistics. Setting RealPressure parses the reading and converts it
 * through the optional DeviceProfile (target unit, factor, offset). It then formats the result
 * with FormatPressureString and adds it to the minimum, maximum and average kept through Sum and
 * CollectCount. RealAtm, RealElectricity and the obsolete RealTemperatureStr parse in the same way
 * but apply no profile correction. Identity setters notify the attached MeterControl only when a
 * value really changes.
 */
using System;
using System.Collections.Generic;
using BrareLia.BizLogic;
using BrareLia.IOComm;
using BrareLia.Module;
using Selbera.Domain;
using Selbera.Domain.Thermology;
using Selbera.Domain.Mechanics;
using Selbera.Domain.DataProcessing;

namespace BrareLia.Model
{
    /// <summary>
    /// 传感器实例
    /// </summary>
    [Serializable]
    public class Gauge : BrareLia.Base.BindindBase
    {
        /// <summary>
        /// NaN means no statistics have been collected yet. The first parsed pressure reading
        /// replaces it with 0 before adding to it, so a reset here restarts the minimum, maximum
        /// and average.
        /// </summary>
        private double _sum = Double.NaN;
        private string _PortName = "";
        private string _GaugeType = "";
        private string _SN = "";
        private MeterStatus _Status = MeterStatus.None;
        /// <summary>
        /// The dashed placeholder is what the display shows until a reading parses. Each reading
        /// setter writes it back before parsing, so a failed parse never leaves the previous value
        /// on screen.
        /// </summary>
        private string _RealPressure = "------";
        private string _RealAtm = "------";
        private string _RealTemperature = "------";
        private string _RealElectricity = "------";
        public bool IsVirtualGuageInfo
		{
            get;
            set;
        } = false;

        public DeviceTypeEnum DeviceType { get; set; } = DeviceTypeEnum.DPG;

        public Dictionary<LogIIChannelType,Pressure> Pressures { get; set; }=new Dictionary<LogIIChannelType,Pressure>();
        public Dictionary<LogIIChannelType, PhysicalQuantity> Temperatures { get; set; } =new Dictionary<LogIIChannelType,PhysicalQuantity>();
        public Dictionary<LogIIChannelType, Selbera.Domain.Thermology.Humidity> Humiditys { get; set; }=new Dictionary<LogIIChannelType,Selbera.Domain.Thermology.Humidity>();
        public Dictionary<LogIIChannelType, PhysicalQuantity> Electricitys { get; set; } = new Dictionary<LogIIChannelType, PhysicalQuantity>();
        public Dictionary<LogIIChannelType, PhysicalQuantity> ACDC { get; set; } = new Dictionary<LogIIChannelType, PhysicalQuantity>();

        private int _DisplayDigits;
        /// <summary>
        /// The getter always derives the value from DeviceProfile.RoundDecimalDigits, or 5 without
        /// a profile, and writes it to the backing field. A value given to the setter is therefore
        /// replaced on the next read.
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
        /// Assigning NaN resets the statistics: CollectCount goes to 0 and MinValue, AvgValue and
        /// MaxValue go to NaN. Any other assignment, including the += in RealPressure, counts one
        /// more sample. CollectCount is therefore the number of readings added since the last
        /// reset.
        /// </summary>
        public double Sum
        {
            get
            {
                return _sum;
            }
            set
            {
                _sum = value;
                if (double.IsNaN(value))
                {
                    CollectCount = 0;
                    MinValue = AvgValue = MaxValue = Double.NaN;
                  
                }
                else
                {
                    CollectCount++;
                }
            }
        }
        
        /// <summary>
        /// Like GaugeType, SN and Status, this setter ignores an unchanged value. Otherwise it asks
        /// the attached meter control, if one is set, to redraw its basic information.
        /// </summary>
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
        public MeterStatus Status
        {
            get 
            {
                return _Status; 
            
            }
            set
            {
                if (_Status == value) return;
                _Status = value;
                if (MeterControl != null)
                {
                    MeterControl.RefreshBasicInfo();
                }

            }
        }
        public bool LoggingStatus { get; set; }
        /// <summary>
        /// Acts as a nesting counter over VGLogCount: each true adds one and each false subtracts
        /// one. It reads true while the count is not zero, so every entry needs a matching exit
        /// before it reads false again.
        /// </summary>
        public bool IsEnterRapidCommunication
        {
            get
            {
                return VGLogCount != 0;
            }
            set
            {
                if (value) {VGLogCount++;}
                else {VGLogCount--;}
            }
        }
        public int NoValueTimes
        {
            get;
            set;
        }
        /// <summary>
        /// 电池电量
        /// </summary>
        public int BatteryEnergy
        {
            get;
            set;
        }
        public int WirelessSignalStrength
        {
            get;
            set;
        }

        public int Address
        {
            get;
            set;
        }
        public int OfflineCount
        {
            get;
            set;
        }
        public int VGLogCount
        {
            get;
            set;
        }
        public int LastDisplayDigits
        {
            get;
            set;
        }
        public int DigitsDecimails
        {
            get;
            set;
        }
        public double MaxValue
        {
            get;
            set;
        }
        public double MinValue
        {
            get;
            set;
        }
        public double AvgValue
        {
            get;
            set;
        }
        public int CollectCount
        {
            get;
            set;
        }

        public string TargetUnit
        {
            get;
            set;
        }
        public string BufferTemperature
        {
            get;
            set;
        }
        public string BufferPressure
        {
            get;
            set;
        }

      

        public string UniqueAddress
        {
            get;
            set;
        }
        public string MAC
        {
            get;
            set;
        }
        public string ParentMAC
        {
            get;
            set;
        }
        
        public string GaugeName
        {
            get;
            set;
        }
        public string CustomName
        {
            get;
            set;
        }

        public MachineBase MachineInstance
        {
            get;
            set;
        }

        public UcMeterBase MeterControl
        {
            get;
            set;
        }

        public Dictionary<string, int> PressureUnitDict
        {
            get;
            set;
        }

        public DeviceProfile DeviceProfile
        {
            get;
            set;
        }
        

        public GaugeVersion VersionInfo
        {
            get;
            set;
        }

        public List<object> Para
        {
            get;
            set;
        }
        public MainForm MainForm
        {
            get;
            // Only code inside this assembly can assign the main form.
            internal set;
        }
        #region Pressure
        /// <summary>
        /// 收到的压力数据
        /// </summary>
        public string RecievePressureStr = string.Empty;
        /// <summary>
        /// 计算后表显的值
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
                    // RecievePressureStr keeps the latest raw input even when the early return
                    // below skips processing.
                    RecievePressureStr = value;
                    // The comparison is against the formatted display text, not the previous raw
                    // input. A repeated reading such as "1.5:bar" is therefore parsed and counted
                    // in the statistics again. Input is skipped only when it equals the stored
                    // text, for example after the catch block has stored it verbatim.
                    if (_RealPressure == value) return;

                    // Every output is cleared first, so input without a colon, or with a number
                    // that does not parse, leaves placeholders instead of the previous reading.
                    _RealPressure = "------";
                    RealValue = Double.NaN;
                    RealUnit = TargetUnit = "";
                    RealValueString = "";
                    DigitsDecimails = 0;

                    string[] pressInfoArr = value.Split(':');
                    if (pressInfoArr.Length >= 2)
                    {
                        double realPressure = 0;
                        // If the number part does not parse, the else branch shows its trimmed
                        // text, so non-numeric text from the gauge appears on the display as it
                        // was sent.
                        if (DataConverter.ICStringToDouble(pressInfoArr[0], out realPressure))
                        {
                            RealUnit = PressureConversion.ConvertUnitAliasToName(pressInfoArr[1]);

                            if (this.DeviceProfile != null)
                            {
                                // With a Custom unit type the reading is converted into the
                                // profile's target unit before correction. Otherwise it keeps the
                                // gauge's own normalized unit.
                                if (DeviceProfile.PressureUnitType == PressureUnitType.Custom)
                                {
                                    TargetUnit = DeviceProfile.TargetPressureUnit.Name;
                                    realPressure = (Double)PressureConversion.TransferUnit((decimal)realPressure, RealUnit, DeviceProfile.TargetPressureUnit);
                                }
                                else
                                {
                                    TargetUnit = RealUnit;
                                }
                                // The linear correction is applied in the target unit, after any
                                // conversion. Example: 2.0 with factor 1.5 and offset 0.1 gives
                                // 2.0 × 1.5 − 0.1 = 2.9.
                                realPressure = (realPressure) * DeviceProfile.ReadingMultiplyingFactory - DeviceProfile.ReadingOffsetValue;
                            }
                            else
                            {
                                TargetUnit = RealUnit;
                            }

                            // A property cannot be passed by ref, so the decimals go through a
                            // local. RealValue is then rounded to the same number of decimals as
                            // the displayed text.
                            int dd = DigitsDecimails;
                            RealValueString = FormatPressureString(realPressure, TargetUnit, ref dd);
                            DigitsDecimails = dd;
                            RealValue = Math.Round(realPressure, DigitsDecimails);

                            _RealPressure = String.Format("{0} {1}", RealValueString, TargetUnit);

                            //统计数据
                            {
                                if (double.IsNaN(Sum))
                                {
                                    // After a reset, _sum is set through the field so the
                                    // NaN-reset logic in the setter does not run. Sum += then adds
                                    // the first value and raises CollectCount to 1. Example:
                                    // readings 2.0 then 4.0 give Sum 2, count 1 and average 2,
                                    // then Sum 6, count 2 and average 3, with minimum 2 and
                                    // maximum 4.
                                    _sum = 0;
                                    MinValue = AvgValue = MaxValue = RealValue;
                                    Sum += RealValue;
                                }
                                else
                                {
                                    // After the first reading the minimum equals the maximum, so
                                    // one reading can raise the maximum or lower the minimum but
                                    // not both; the else-if never misses a case.
                                    if (RealValue > MaxValue) MaxValue = RealValue;
                                    else if (RealValue < MinValue) MinValue = RealValue;
                                    Sum += RealValue;
                                    // The Sum setter has already raised CollectCount by the time
                                    // the average is computed.
                                    AvgValue = Sum / CollectCount;
                                }
                            }
                        }
                        else
                        {
                            if (pressInfoArr[0].Length > 0)
                                _RealPressure = pressInfoArr[0].Trim();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On any exception the error is logged and the raw input becomes the display
                    // text unchanged.
                    LogWrapper.Exception(ex);
                    _RealPressure = value;
                }

            }
        }
        /// <summary>
        /// Read from the system settings once, when the object is constructed.
        /// </summary>
        public Selbera.Domain.Unit RealPressureUnit { get; set; } = Selbera.Domain.Mechanics.PressureUnit.Parse(DataAccess.SystemSet.Instance["PressureUnit"]);
        /// <summary>
        /// 当前采集到的压力值经单位转换和校正后的值
        /// </summary>
        public double RealValue
        {
            get;
            set;
        }

        public string RealUnit
        {
            get;
            set;
        }

        /// <summary>
        /// 当前采集到的压力值的字符串值
        /// </summary>
        public string RealValueString
        {
            get;
            set;
        }

        /// <summary>
        /// 量程范围字符串
        /// </summary>
        public string Range
        {
            get
            {
                // There are three outputs. "----" means no range unit is set; "---" means both
                // bounds are 0 and the unit is empty. Otherwise the result looks like "(0~10)
                // bar".
                if (RangeUnit == null) return "----";
                else if (RangeLow == 0 && RangeHigh == 0 && RangeUnit.Equals(""))
                {
                    return "---";
                }
                else
                {
                    return string.Format("({0}~{1}) {2}", RangeLow, RangeHigh, RangeUnit);
                }

            }
           
        }
        public string RangeUnit
        {
            get;
            set;
        }
        public double RangeLow
        {
            get;
            set;
        }

        public double RangeHigh
        {
            get;
            set;
        }
        #endregion
        #region Atm
        public string RealAtm
        {
            get
            {
                return _RealAtm;
            }
            set
            {
                try
                {
                    if (_RealAtm == value)
                    {
                        return;
                    }
                    // Atmospheric readings use the same "number:unit" form. They get no profile
                    // conversion and no unit-alias normalization, so the unit text is kept as
                    // sent.
                    _RealAtm = "------";
                    RealAtmValue = Double.NaN;
                    RealAtmUnit = "";
                    RealAtmValueString = "";
                    // DigitsDecimails is shared with the pressure path. Setting it to 5 here
                    // overwrites the pressure decimals, so whichever reading setter ran last
                    // decides its value.
                    DigitsDecimails = 5;

                    string[] pressInfoArr = value.Split(':');
                    if (pressInfoArr.Length >= 2)
                    {
                        double realPressure = 0;
                        if (DataConverter.ICStringToDouble(pressInfoArr[0], out realPressure))
                        {
                            RealAtmUnit = pressInfoArr[1];

                            RealAtmValue = Math.Round(realPressure, DigitsDecimails);

                            // Display decimals are DisplayDigits minus the length of the integer
                            // part, never below 0. With DisplayDigits 5, the reading 98.7654 has
                            // integer part "98", giving 3 decimals and "98.765". A minus sign
                            // counts toward the length.
                            int decimals = DisplayDigits - ((int)RealAtmValue).ToString().Length;
                            if (decimals < 0)
                            {
                                decimals = 0;
                            }
                            // Formats the unrounded reading rather than RealAtmValue, which was
                            // rounded to 5 decimals.
                            RealAtmValueString = string.Format("{0:F" + decimals.ToString() + "}", realPressure);

                            _RealAtm = String.Format("{0} {1}", RealAtmValueString, RealAtmUnit);
                        }
                        else
                        {
                            if (pressInfoArr[0].Length > 0)
                                _RealAtm = pressInfoArr[0].Trim();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    _RealAtm = value;
                }
            }
        }
        public double RealAtmValue
        {
            get;
            set;
        }

        public string RealAtmUnit
        {
            get;
            set;
        }

        public string RealAtmValueString
        {
            get;
            set;
        }
        public double RangeAtmLow
        {
            get;
            set;
        }

        public double RangeAtmHigh
        {
            get;
            set;
        }
        #endregion
        #region Temperature
       /// <summary>
       /// Typed temperature, replaced only when RealTemperatureStr parses a number. A failed parse
       /// leaves the previous value here while RealTemperatureValue becomes NaN.
       /// </summary>
       public Temperature RealTemperature { get; set; } = Temperature.Empty;
        public TemperatureRange TemperatureRange { get; set; }
        /// <summary>
        /// Read from the system settings on every access.
        /// </summary>
        public Unit SoftwareTemperatureUnit { get => TemperatureUnit.Parse(DataAccess.SystemSet.Instance["TemperatureUnit"]); }
        [Obsolete]
        public string RealTemperatureStr
        {
            get
            {
                return _RealTemperature;
            }
            set
            {
                try
                {
                    if (_RealTemperature == value)
                    {
                        return;
                    }
                    _RealTemperature = "------";
                    RealTemperatureValue = Double.NaN;

                    // A null input yields null parts and falls through to the placeholder. A
                    // single part is read as a number in the software temperature unit, while two
                    // or more parts use the unit given after the colon. A single part that does
                    // not parse shows the placeholder rather than its own text.
                    string[] pressInfoArr = value?.Split(':');
                    if (pressInfoArr?.Length == 1)
                    {
                        double realPressure = 0;
                        if (DataConverter.ICStringToDouble(pressInfoArr[0], out realPressure))
                        {
                            RealTemperatureValue = realPressure;

                            _RealTemperature = String.Format("{0}", realPressure);
                            RealTemperature = new Temperature(realPressure, SoftwareTemperatureUnit);
                        }

                    }
                    else if (pressInfoArr?.Length >= 2)
                    {
                        double realPressure = 0;
                        if (DataConverter.ICStringToDouble(pressInfoArr[0], out realPressure))
                        {
                            RealTemperatureValue = realPressure;


                            _RealTemperature = String.Format("{0} {1}", realPressure, Unit.Parse(pressInfoArr[1]));
                            RealTemperature = new Temperature(realPressure, Unit.Parse(pressInfoArr[1]));
                        }
                        else
                        {
                            if (pressInfoArr[0].Length > 0)
                                _RealTemperature = pressInfoArr[0].Trim();
                        }
                    }

                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    _RealTemperature = value;
                }
            }
        }
        [Obsolete]
        public double RealTemperatureValue
        {
            get;
            set;
        }
        #endregion
        #region Electricity
        public string RealElectricity
        {
            get
            {
                return _RealElectricity;
            }
            set
            {
                try
                {
                    if (_RealElectricity == value)
                    {
                        return;
                    }
                    // Follows the same steps as RealAtm: no profile correction, the unit kept as
                    // sent, and the shared DigitsDecimails set to 5 before rounding.
                    _RealElectricity = "------";
                    RealElectricityValue = Double.NaN;
                    RealElectricityUnit = "";
                    RealElectricityValueString = "";
                    DigitsDecimails = 5;

                    string[] pressInfoArr = value.Split(':');
                    if (pressInfoArr.Length >= 2)
                    {
                        double realPressure = 0;
                        if (DataConverter.ICStringToDouble(pressInfoArr[0], out realPressure))
                        {
                            RealElectricityUnit = pressInfoArr[1];

                            RealElectricityValue = Math.Round(realPressure, DigitsDecimails);

                            // Example: with DisplayDigits 5, the reading 12.3456 has integer part
                            // "12", giving 3 decimals and "12.346".
                            int decimals = DisplayDigits - ((int)RealElectricityValue).ToString().Length;
                            if (decimals < 0)
                            {
                                decimals = 0;
                            }
                            RealElectricityValueString = string.Format("{0:F" + decimals.ToString() + "}", realPressure);

                            _RealElectricity = String.Format("{0} {1}", RealElectricityValueString, RealElectricityUnit);
                        }
                        else
                        {
                            if (pressInfoArr[0].Length > 0)
                                _RealElectricity = pressInfoArr[0].Trim();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    _RealElectricity = value;
                }
            }
        }
        public double RealElectricityValue
        {
            get;
            set;
        }

        public string RealElectricityUnit
        {
            get;
            set;
        }

        public string RealElectricityValueString
        {
            get;
            set;
        }
        public double RangeElectricityLow
        {
            get;
            set;
        }

        public double RangeElectricityHigh
        {
            get;
            set;
        }
        #endregion


        /// <summary>
        /// 根据当前Profile跟RangeUnit得到可选组合数据
        /// </summary>
        public void InitPressureUnitDict()
        {
            // Without a range unit the table is left as it was, possibly null, and
            // FormatPressureString then uses only the integer-length rule. The table maps unit
            // names to a number that FormatPressureString subtracts from DisplayDigits.
            if (!string.IsNullOrEmpty(RangeUnit))
                this.PressureUnitDict = PressureConversion.GetCanLoadUnits(new double[] { RangeLow, RangeHigh }, this.RangeUnit, this.DisplayDigits);
        }
        /// <summary>
        /// 格式化压力单位域
        /// </summary>
        /// <param name="data"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public string FormatPressureString(Double data, string unit)
        {
            int decimals = 0;
            // The decimals count is discarded; only the formatted text is returned.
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
            // The default rule sets decimals to DisplayDigits minus the length of the integer
            // part. For example, DisplayDigits 5 and 123.456 give 2 decimals and "123.46".
            decimals = DisplayDigits - ((int)data).ToString().Length;
            int realDigits = decimals < 0 ? DisplayDigits : DisplayDigits - decimals;

            // The unit table depends on DisplayDigits. It is rebuilt when it is missing or when
            // DisplayDigits differs from the value it was last built for.
            if (PressureUnitDict == null || !(LastDisplayDigits == DisplayDigits))
            {
                LastDisplayDigits = DisplayDigits;
                InitPressureUnitDict();
            }
            //按换算单位求小数点显示位数

			if (PressureUnitDict != null)
            {
                foreach (var item in PressureUnitDict)
                {
                    // A case-insensitive unit match overrides the default rule. Decimals become
                    // DisplayDigits minus the table value, clamped at 0, for every reading in that
                    // unit regardless of its size; for example 5 − 2 = 3. A null unit never
                    // matches.
                    if (item.Key.ToUpper().Equals(unit?.ToUpper()))
                    {
                        decimals = (DisplayDigits - item.Value) < 0 ? 0 : (DisplayDigits - item.Value);
                        realDigits = item.Value;
                        break;
                    }
                }
            }
            
            // Clamping keeps the format valid for large readings: 123456.7 with DisplayDigits 5
            // gives −1, becomes F0 and displays as "123457".
            if (decimals < 0) decimals = 0;

            string vDataString = string.Format("{0:F" + decimals.ToString() + "}", data);

            return vDataString;
        }

        /// <summary>
        /// Uses an integer-part length supplied by the caller instead of the reading's own. For
        /// example, DisplayDigits 5 with a length of 3 gives 2 decimals.
        /// </summary>
        public string FormatPressureString(Double data, int RangMaxLength)
        {
            int decimals = DisplayDigits - RangMaxLength;

            if (decimals<0)
            {
                decimals = 0;
            }
            string vDataString = string.Format("{0:F" + decimals.ToString() + "}", data);

            return vDataString;
        }

        /// <summary>
        /// Attaching a control enables the RefreshBasicInfo callbacks in the identity setters.
        /// Until one is attached, changes are stored without any display refresh.
        /// </summary>
        public virtual void SetMeterControl(UcMeterBase meterControl)
        {
            this.MeterControl = meterControl;
        }
    }



}
