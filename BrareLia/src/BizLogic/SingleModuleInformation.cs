/*
 * Holds one measuring module's range, latest reading, running statistics and formatted display
 * strings. A constructor or UpdateModuleInfo sets the range and unit and puts CollectCount at -1.
 * Each call to RefreshValueUnitAndState then parses a "value,unit" reading, counts misses and
 * picks the display unit: the software unit if one is set, otherwise the device's own. It converts
 * the range and statistics into that unit and, once collection has started, updates min, max and
 * average. Flags such as IsClearChart tell the chart side when old data must go, and HostInfo
 * supplies the logging state and the number of display digits.
 */
using System;
using BrareLia.Base;
using BrareLia.Model;
using Selbera.Comm.Devices.Moduel;
using Selbera.Domain;
using Selbera.Domain.DataProcessing;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// 一个模块的完整信息
    /// </summary>
    public class SingleModuleInformation
    {
        /// <summary>
        /// False when the module gives no valid reading. The constructor sets it from
        /// ModuleDetails.IsValid, and each refresh updates it.
        /// </summary>
        public bool IsWorking { get; set; }

        /// <summary>
        /// 记录的数据量
        /// </summary>
        public int CollectCount { get; set; }
        /// <summary>
        /// Range limits in RangeUnit. RefreshValueUnitAndState converts them whenever the display
        /// unit changes.
        /// </summary>
        public float Up { get; set; }
        public float Down { get; set; }
        public double Sum { get; set; }
        public double AvgValue{ get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }               
        public double Value { get; set; }
        public string Range { get; set; }
        public string SN { get; set; }
        /// <summary>
        /// 读数带的单位
        /// </summary>
        public string RangeUnit { get; set; }
        /// <summary>
        /// The unit the values were last shown in. Comparing it with the incoming unit is how a
        /// unit change is detected.
        /// </summary>
        public string UnitShow { get; set; }
        /// <summary>
        /// 读数数值
        /// </summary>
        public string ValueStringShow { get; set; }
        /// <summary>
        /// Formatted with the same decimals as the reading, derived from the wider integer part of
        /// Up and Down.
        /// </summary>
        public string UpString { get; set; }
        public string DownString { get; set; }
        /// <summary>
        /// When set, readings are converted to this unit instead of the device's own unit.
        /// ClearSoftUnit empties it.
        /// </summary>
        public string SoftModuleUnit { get; set; }
        public string MaxValueString { get; set; }
        public string MinValueString { get; set; }
        public string AvgValueString { get; set; }
        /// <summary>
        /// SN captured on the first refresh while the host is logging, and cleared on the first
        /// refresh once logging stops.
        /// </summary>
        public string OriginalSN { get; set; }

        /// <summary>
        /// 是否清空图表中所有的数据
        /// </summary>
        public bool IsClearChart = false;

        /// <summary>
        /// 强制清空图表旧数据
        /// </summary>
        public bool IsEnforceToClearChart = false;

        /// <summary>
        /// 是否被筛选出来用于采集数据
        /// </summary>
        public bool IsSelected = true;

        public bool IsValid = true;

        public ModuleType Type { get; set; }

        public GaugeWithMultiModule HostInfo { get; set; }

        /// <summary>
        /// Consecutive readings that could not be parsed. The third in a row resets the module's
        /// identity.
        /// </summary>
        public int ModuleNoValueCount = 0;

        public SingleModuleInformation(ModuleDetails module, ModuleType type)
        {
            // An invalid module records only its type and leaves Range null, so IsEmptyModuleInfo
            // reports true.
            IsWorking = module.IsValid;
            if (!IsWorking)
            {
                this.Type = type;
                return;
            }
            this.Type = type;
            UpdateModuleInfo(module);
        }

        public SingleModuleInformation(bool isWorking, ModuleType type)
        {
            IsWorking = isWorking;
            this.Type = type;
        }

        public void UpdateModuleInfo(ModuleDetails moduleDetails)
        {
            Up = moduleDetails.Up;
            Down = moduleDetails.Down;
            RangeUnit = moduleDetails.Unit;
            // Example: Down 0, Up 700 and unit kPa give "(0-700)kPa".
            Range = "(" + Down.ToString() + "-" + Up.ToString() + ")" + RangeUnit;
            SN = moduleDetails.SN;
            // -1 means statistics have not started. The next valid reading makes it 0 and seeds
            // min, max and average.
            CollectCount = -1;
        }

        public void UpdateModuleInfo(string sn, double down, double up, string unit)
        {
            Up = (float)up;
            Down = (float)down;
            RangeUnit = unit;
            Range = "(" + Down.ToString() + "-" + Up.ToString() + ")" + RangeUnit;
            SN = sn;
            CollectCount = -1;
        }

        /// <summary>
        /// A blank unit and SN together, or no Range at all, mean no real module is known.
        /// </summary>
        public bool IsEmptyModuleInfo()
        {
            // note 设备的SN是可以为0，保险起见，我还是要检测。何况不是00000000，是空白。空白不算是真的模块信息
            return (string.IsNullOrEmpty(this.RangeUnit) &&
                   string.IsNullOrEmpty(this.SN)) ||
                   this.Range == null;
        }

        /// <summary>
        /// 根据传进来的单位，始终把值转换成相同的单位。并且判断是否需要清除图表旧数据
        /// </summary>
        /// <param name="valueUnit"></param>

        public void RefreshValueUnitAndState(string valueUnit)
        {
            try
            {
                // OriginalSN is set once per logging session.
                if (this.HostInfo != null && this.HostInfo.IsLogging)
                {
                    if (this.OriginalSN == null)
                    {
                        this.OriginalSN = this.SN;
                    }
                }
                else
                {
                    this.OriginalSN = null;
                }
            }
            catch (System.Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }

            try
            {
                double value = double.NaN;
                string unitReadInfo = "";
                try
                {
                    // note 收到的读数消息带的单位和数值
                    string[] values = valueUnit.Split(',');
                    // note 解析读取设备的的数据， CollectCount = -1 未开始采集
                    if (DataConverter.StringToChinaDouble(values[0], ref value))
                    {
                        // A reading without a comma makes values[1] throw. That lands in the catch
                        // and counts as a miss, even though the number itself parsed.
                        unitReadInfo = values[1];
                        if (double.IsNaN(value)
                            || string.IsNullOrEmpty(unitReadInfo))
                        {
                            this.IsWorking = false;
                        }
                        else
                        {
                            this.IsWorking = true;
                        }
                        // A parsed reading resets the miss counter, and a valid one advances CollectCount. The
                        // first reading after -1 makes it 0, which seeds the statistics below.
                        this.ModuleNoValueCount = 0;
                        if (this.IsWorking)
                        {
                            this.CollectCount++;
                        }
                    }
                    else
                    {
                        value = double.NaN;
                        this.ModuleNoValueCount++;
                    }
                }
                catch
                {
                    // A null input, or any other exception during parsing, also counts as a miss.
                    this.ModuleNoValueCount++;
                }

                // The third consecutive miss clears SN and RangeUnit. IsEmptyModuleInfo then
                // becomes true, and statistics restart when readings return.
                if (this.ModuleNoValueCount > 2)
                {
                    this.IsWorking = false;
                    this.CollectCount = -1;
                    this.RangeUnit = null;
                    this.SN = null;
                    return;
                }

                // After one or two misses, or a NaN or unitless reading, the method returns
                // early, so the last displayed values and the statistics stay as they were.
                if (this.ModuleNoValueCount != 0 || !this.IsWorking)
                {
                    return;
                }

                string valueShowUnit = "";
                bool IsUnitChanged = false;

                // note 没有软件临时切换模块单位，表示显示的单位为“显示单位”。现在原来的代码很复杂，两个单位，不知道都代表什么东西。设置单位时，还没有设置到设备，它就像临时修改了设备。
                if (!string.IsNullOrEmpty(this.SoftModuleUnit))
                {
                    // A software unit set by the user overrides the unit the device reports. An
                    // empty UnitShow is first set to the software unit.
                    valueShowUnit = this.SoftModuleUnit;
                    if (string.IsNullOrEmpty(this.UnitShow))
                    {
                        this.UnitShow = this.SoftModuleUnit;
                    }
                    if (!this.SoftModuleUnit.ToUpper().Equals(this.UnitShow.ToUpper()))
                    {
                        IsUnitChanged = true;
                    }
                }
                else
                {
                    // note 模块单位跟随设备的真实单位，那么显示单位就是设备的真实单位（也是基准单位）
                    valueShowUnit = unitReadInfo;
                    if (string.IsNullOrEmpty(this.UnitShow))
                    {
                        this.UnitShow = unitReadInfo;
                    }
                    if (!string.IsNullOrEmpty(unitReadInfo) && this.UnitShow.ToUpper() != unitReadInfo.ToUpper())
                    {
                        IsUnitChanged = true;
                    }
                }

                // A unit change clears the chart and restarts statistics. With CollectCount at -1,
                // the method returns at the collection check after updating Value, so the display
                // strings keep their old text for this call.
                if (IsUnitChanged)
                {
                    this.IsClearChart = true;

                    this.CollectCount = -1;
                }
                else
                {
                    this.IsClearChart = false;
                }

                // With no previous unit there is nothing to convert from, so the range and
                // statistics keep their numbers. Conversion also runs when the unit is unchanged,
                // dividing and multiplying by the same factor.
                if (!string.IsNullOrEmpty(this.RangeUnit))
                {
                    this.Up = (float)PressureConversion.TransferUnit((decimal)this.Up, this.RangeUnit, valueShowUnit);
                    this.Down = (float)PressureConversion.TransferUnit((decimal)this.Down, this.RangeUnit, valueShowUnit);
                    this.MaxValue = (double)PressureConversion.TransferUnit((decimal)this.MaxValue, this.RangeUnit, valueShowUnit);
                    this.MinValue = (double)PressureConversion.TransferUnit((decimal)this.MinValue, this.RangeUnit, valueShowUnit);
                    this.AvgValue = (double)PressureConversion.TransferUnit((decimal)this.AvgValue, this.RangeUnit, valueShowUnit);
                }
                // From here the stored range and statistics are in the display unit, which becomes
                // the source unit on the next call.
                this.RangeUnit = valueShowUnit;
                this.UnitShow = valueShowUnit;

                // Conversion goes through kPa: value / coefficient(from) × coefficient(to). For
                // example, 1 bar → 1 / 0.01 × 1 = 100 kPa.
                value = (double)PressureConversion.TransferUnit((decimal)value, unitReadInfo, valueShowUnit);
                // note 已取得真实读数和真实单位
                this.Value = value;

                // note 如果数据采集没有开始，停止计算
                if (this.CollectCount == -1)
                {
                    return;
                }
                // 采集了第一个数据就是，数据起始，最大，最小，平均
                if (this.CollectCount == 0)
                {
                    // The first reading after a start or restart seeds all three statistics.
                    MinValue = AvgValue = MaxValue = value;
                    Sum = value;
                }
                else
                {
                    // 不是第一个数据就按传感器理论值
                    this.MaxValue = this.MaxValue > this.Value ? this.MaxValue : value;
                    this.MinValue = this.MinValue < this.Value ? this.MinValue : value;
                    // Running mean over CollectCount + 1 readings. For readings 10, 20, 30 the
                    // average goes 10, then (10×1+20)/2 = 15, then (15×2+30)/3 = 20. MaxValue and
                    // MinValue are compared with this.Value, which already holds the new reading.
                    this.AvgValue = (this.AvgValue * this.CollectCount + value) / (this.CollectCount + 1);
                }
                // The decimals for every string come from the range's integer width, so all values
                // on the module share one precision.
                int index = GetRangeMaxValueBeforePointLength(Up, Down);
                UpString = FixValue(Up, index);
                DownString = FixValue(Down, index);

                ValueStringShow = FixValue(value, index);
                MaxValueString = FixValue(MaxValue, index);
                MinValueString = FixValue(MinValue, index);
                AvgValueString = FixValue(AvgValue, index);
            }
            catch (System.Exception ex)
            { LogWrapper.Debug(ex.ToString()); }
        }

        /// <summary>
        /// 强制想单位转换的临时单位恢复成设备单位
        /// </summary>
        public void ClearSoftUnit()
        {
            // 清空单位设备固件返回的单位
            this.SoftModuleUnit = "";
            // 清除旧图表
            this.IsClearChart = true;
            // 重启数据采集
            this.CollectCount = -1;
        }

        /// <summary>
        /// 获取最大和最小传感器范围的整数部分的最长位数
        /// </summary>
        /// <param name="up"></param>
        /// <param name="down"></param>
        /// <returns></returns>
        private int GetRangeMaxValueBeforePointLength(float up, float down)
        {
            // The cast drops the fraction and the sign first. Example: Up 700 and Down -1000 give
            // 3 and 4 digits, so the result is 4.
            int upLength = ((int)Math.Abs(up)).ToString().Length;
            int downLength = ((int)Math.Abs(down)).ToString().Length;
            if (upLength > downLength)
            {
                return upLength;
            }
            else
            {
                return downLength;
            }
        }

        /// <summary>
        /// 修约值，并且修约值到足够格式
        /// </summary>
        /// <param name="data">原始值</param>
        /// <param name="length">压力点整数的长度</param>
        /// <returns></returns>
        private string FixValue(double data, int length)
        {
            if (double.IsNaN(data))
            {
                return "";
            }
            // Five digits are used when no host supplies DisplayDigits.
            int gDigits = 5;
            // 获取要显示的压力小数点位数
            if (this.HostInfo != null)
            {
                gDigits = this.HostInfo.DisplayDigits;
            }

            // display 要显示的压力小数点位数 = 要显示的位数 - 压力点整数的位数
            int display = gDigits - length;

            // A range wider than the digit budget shows no decimals rather than a negative count.
            // Example: with 5 digits and a 3-digit range the format is F2, so 12.3456 shows as
            // "12.35".
            if (display < 0)
            {
                display = 0;
            }
            // 模块上显示的数据
            string displayValue = string.Format("{0:F" + display.ToString() + "}", data);
            // 最终返回
            return displayValue;
        }

        /// <summary>
        /// Converts the range and statistics from RangeUnit to TargetUnit and adopts it as both
        /// range and display unit. It matches the block in RefreshValueUnitAndState but lacks that
        /// block's check for an empty RangeUnit.
        /// </summary>
        private void ValueTurnByUnit(string TargetUnit)
        {
            this.Up = (float)PressureConversion.TransferUnit((decimal)this.Up, this.RangeUnit, TargetUnit);
            this.Down = (float)PressureConversion.TransferUnit((decimal)this.Down, this.RangeUnit, TargetUnit);
            this.MaxValue = (double)PressureConversion.TransferUnit((decimal)this.MaxValue, this.RangeUnit, TargetUnit);
            this.MinValue = (double)PressureConversion.TransferUnit((decimal)this.MinValue, this.RangeUnit, TargetUnit);
            this.AvgValue = (double)PressureConversion.TransferUnit((decimal)this.AvgValue, this.RangeUnit, TargetUnit);
            this.RangeUnit = TargetUnit;
            this.UnitShow = TargetUnit;
        }

        /// <summary>
        /// The same statistics update as in RefreshValueUnitAndState: it returns while collection
        /// has not started, seeds on the first reading, then keeps a running max, min and mean.
        /// </summary>
        private void Calculate(double value)
        {
            if (this.CollectCount == -1)
            {
                return;
            }
            // 采集了第一个数据就是，数据起始，最大，最小，平均
            if (this.CollectCount == 0)
            {
                MinValue = AvgValue = MaxValue = value;
                Sum = value;
            }
            else
            {
                // 不是第一个数据就按传感器理论值
                this.MaxValue = this.MaxValue > this.Value ? this.MaxValue : value;
                this.MinValue = this.MinValue < this.Value ? this.MinValue : value;
                this.AvgValue = (this.AvgValue * this.CollectCount + value) / (this.CollectCount + 1);
            }
        }

    }
}
