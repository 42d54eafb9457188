/*
 * Defines a virtual gauge whose reading is computed from several real gauges by a named
 * calculation model. VGSingGaugeInfo wraps one source gauge with its variable name and data type
 * and converts its reading to the virtual gauge's unit. VirtualGaugeType holds a model loaded from
 * the type table; ExcuteData collects one value per parameter name, in parameter order, passes
 * them to the model's function and returns "value:unit" with a flag saying whether the result can
 * be used. VirtualGauge ties a model, its sources and a result gauge together, and AddGaugeData
 * stores each computed string in that gauge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareLia.Model;
using BrareLia.BizLogic;
using CaculationEngine;
using System.Drawing;
using Selbera.Domain.DataProcessing;
using BrareLia.DataAccess.VG;
using BrareLia.DataAccess;

namespace BrareLia
{
    /// <summary>
    /// 用于绑定命名众筹模式
    /// </summary>
    public class VGSingGaugeInfo
    {
        /// <summary>
        ///  压力颜色
        /// </summary>
        public Color PressureColor { get; set; }
        /// <summary>
        /// 温度颜色
        /// </summary>
        public Color TemperatureColor { get; set; }
        /// <summary>
        /// 计算值的类型
        /// </summary>
        public VGDataType DataType { get; set; }
        /// <summary>
        /// 是否在图纸上显示
        /// </summary>
        public bool IsShowChart { get; set; }
        /// <summary>
        /// 当前配置过的压力计
        /// </summary>
        public Gauge VG_PressureGaugeInfo { get; set; }
        /// <summary>
        /// 众筹ID
        /// </summary>
        public string GuidStr { get; set; }
        /// <summary>
        /// 计算方程式中的变量名称
        /// </summary>
        public string CalcuName { get; set; }
        /// <summary>
        /// 压力计真实信息
        /// </summary>
        public Gauge PressureGaugeInfo { get; set; }
        /// <summary>
        /// 修改成对应压力计的值
        /// </summary>
        public double pValueWithVGUnit
        {
            // The reading is passed through string conversions and then checked for NaN. Either
            // unit missing also gives NaN, and that check comes before the decimal cast, because
            // casting NaN to decimal throws.
            get
            {
                string pUnit = this.PressureGaugeInfo.TargetUnit;
                string vgUnit = this.VG_PressureGaugeInfo.TargetUnit;
                string tempStr;
                double tempD;
                double pValue;
                pValue = this.PressureGaugeInfo.RealValue;
                pValue = double.Parse(pValue.ToString());
                tempStr = pValue.ToString();
                tempD = Convert.ToDouble(tempStr);
                if (double.IsNaN(tempD) || string.IsNullOrEmpty(pUnit) || string.IsNullOrEmpty(vgUnit))
                {
                    return double.NaN;
                }
                try
                {
                    tempD = (double)PressureConversion.TransferUnit((decimal)tempD, pUnit, vgUnit);
                    // Custom units apply factor and offset after conversion; for example 2.0 with
                    // factor 10 and offset 1 gives 19.0.
                    if (VG_PressureGaugeInfo.DeviceProfile != null && VG_PressureGaugeInfo.DeviceProfile.PressureUnitType == PressureUnitType.Custom)
                    {
                        tempD = tempD * VG_PressureGaugeInfo.DeviceProfile.ReadingMultiplyingFactory - VG_PressureGaugeInfo.DeviceProfile.ReadingOffsetValue;
                    }
                    return tempD;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    double t = tempD;
                    return double.NaN;
                }
            }
        }

        /// <param name="pressureGaugeInfo">实体压力计</param>
        /// <param name="calcuName">众筹计算变量名称</param>
        /// <param name="VG_PGAUGE">众筹压力计</param>
        /// <param name="dataType">单位切换</param>
        /// <param name="pressureColor">压力计颜色</param>
        /// <param name="temperatureColor">温度计颜色</param>
        public VGSingGaugeInfo(Gauge pressureGaugeInfo, string calcuName, Gauge VG_PGAUGE,VGDataType dataType,Color pressureColor,Color temperatureColor)
        {
            this.IsShowChart = false;
            // 32 hex digits without hyphens, new for each instance; it keys this source's log rows
            // within a record.
            GuidStr = Guid.NewGuid().ToString("N");
            PressureGaugeInfo = new Gauge();
            PressureGaugeInfo = pressureGaugeInfo;
            CalcuName = calcuName;
            VG_PressureGaugeInfo = VG_PGAUGE;
            DataType = dataType;
            PressureColor = pressureColor;
            TemperatureColor = temperatureColor;
        }
        public VGSingGaugeInfo() { }
    }

    /// <summary>
    /// 虚拟压力计模型
    /// </summary>
    public class VirtualGaugeType
    {
        /// <summary>
        /// 是否多输出
        /// </summary>
        public bool IsMultiOutput { get; set; }

        /// <summary>
        /// 虚拟压力计类型ID
        /// </summary>
        public string VirtualGaugeTypeID { get; set; }

        /// <summary>
        /// 虚拟压力计类型名称
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// 虚拟压力计类型的计算内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 众筹方程名称
        /// </summary>
        public string FunctionName { get; set; }

        /// <summary>
        /// 众筹计算后值的显示名称
        /// </summary>
        public string ResultName { get; set; }

        /// <summary>
        /// 众筹模型的小名
        /// </summary>
        public string ShowNameInCombox
        {
            get
            {
                // Shows the localized model name, falling back to ModelName when the resource text
                // is empty.
                return LangService.Resources[this.ModelName].Equals(string.Empty)?this.ModelName : LangService.Resources[this.ModelName];
            }
        }

        /// <summary>
        /// 虚拟压力计类型的压力参数列表
        /// </summary>
        public List<string> PramName { get; set; }

        /// <summary>
        /// 虚拟压力计类型的温度参数列表
        /// </summary>
        public List<string> PramTempName { get; set; }

        public override string ToString()
        {
            return ModelName;
        }

        /// <summary>
        /// 获得当前登陆权限下的所有众筹模型
        /// </summary>
        /// <returns></returns>
        public static List<VirtualGaugeType> GetAllVirtualGaugeComputedModels()
        {
            // Builds one model per table row. The parameter lists are split from colon-separated
            // text, and only the stored value "1" marks a model as multi-output.
            List<VirtualGaugeType> retVal = new List<VirtualGaugeType>();
            VGDataSet.VirtualGaugeTypesDataTable dataTalbe = VirtualGaugeTypes.Instance.GetData();
            foreach (VGDataSet.VirtualGaugeTypesRow row in dataTalbe)
            {
                VirtualGaugeType vg = new VirtualGaugeType();
                vg.VirtualGaugeTypeID = row.VirtualGaugeTypeID;
                vg.ModelName = row.ModelName;
                vg.Content = row.Content;
                vg.PramName = new List<string>();
                vg.PramName.AddRange(GetPramsList(row.PramName));
                vg.PramTempName = new List<string>();
                vg.PramTempName.AddRange(GetPramsList(row.PramCustomedName));
                vg.FunctionName = row.FunctionName;
                vg.IsMultiOutput = row.IsMultiOutPut == "1" ? true : false;
                vg.ResultName = row.ResultName;
                retVal.Add(vg);
            }
            return retVal;
        }
        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="gauges">传入的压力列表</param>
        /// <param name="IsOK">是否可以记录</param>
        /// <returns></returns>
        public string ExcuteData(List<VGSingGaugeInfo> gauges,out bool IsOK)
        {
            // IsOK is cleared when the first source has no target unit, when any source reading is
            // NaN, when any parameter value is NaN, or when the calculation throws. Apart from a
            // thrown error, the string is still built and returned, so callers must check IsOK and
            // not the string.
            IsOK = true;
            List<double> doubles = new List<double>();
            string unit = string.Empty;
            if (gauges != null && gauges.Count > 0)
            {
                unit = gauges[0].VG_PressureGaugeInfo.TargetUnit;
                if (string.IsNullOrEmpty(unit))
                {
                    IsOK = false;
                }
            }
         
            // Marks the result as unusable but does not stop the calculation.
            if(!gauges.All(t=>!double.IsNaN(t.pValueWithVGUnit)))
            {
                IsOK = false;
            }
            #region 获取ICStr双
            try
            {
                int index = 0;
                // Values are added in PramName order, not list order, so each function argument
                // matches its variable name. A parameter without a matching CalcuName gives a null
                // source, which throws and is handled by the catch below.
                for (; index < this.PramName.Count; index++)
                {
                    VGSingGaugeInfo p = gauges.FirstOrDefault(t => t.CalcuName == this.PramName[index]);
                    double d = GetGaugeValueByDataType(p, p.DataType);
                    doubles.Add(d);
                    if(double.IsNaN(d))
                    {
                        IsOK = false;
                    }
                }
                return DataConverter.DoubleToICString(CalLogic(doubles)) + ":" + unit;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                IsOK = false;
                return string.Empty;
            }
            #endregion
        }

        /// <summary>
        /// Splits on ':' and replaces each token with its localized text when one exists; for
        /// example "P1:P2" gives two names. Empty input or a failure gives an empty array.
        /// </summary>
        private static string[] GetPramsList(string pramStr)
        {
            if (string.IsNullOrEmpty(pramStr)) return new string[] { };
            try
            {
                #region 转换语言
                string[] strs = pramStr.Split(new char[] { ':' }).Select(T => string.IsNullOrEmpty(LangService.Resources[T]) ? T : LangService.Resources[T]).ToArray();
                return strs;
                #endregion
            }
            catch
            {
                return new string[] { };
            }
            
        }

        /// <summary>
        /// Pressure uses the unit-converted reading. Temperature is converted from Celsius to the
        /// configured unit and rounded to one decimal by formatting with "F1" and parsing back; for
        /// example 10 °C with °F set gives 50.0. Any other type, or a failed parse, gives NaN.
        /// </summary>
        private double GetGaugeValueByDataType(VGSingGaugeInfo gauge,VGDataType type)
        {
            switch (type)
            {
                case VGDataType.Pressure:
                    return gauge.pValueWithVGUnit;
                case VGDataType.Temperature:
                    #region 温度
                    double t = 0;
                    string tempStr1 = string.Empty;
                    string tempStr = DataConverter.DoubleToICString(gauge.PressureGaugeInfo.RealTemperature.Value);
                    if (DataConverter.ICStringToDouble(tempStr, out t))
                    {
                        switch (BrareLia.DataAccess.SystemSet.Instance["TemperatureUnit"])
                        {
                            case "°C":
                                tempStr1 = t.ToString("F1");
                                break;
                            case "°F":
                                tempStr1 = (t * 9 / 5 + 32).ToString("F1");
                                break;
                            case "K":
                                tempStr1 = (t + 273.15).ToString("F1");
                                break;
                            default:
                                tempStr1 = t.ToString("F1");
                                break;
                        }
                    }
                    if (double.TryParse(tempStr1, out t))
                    {
                        return t;
                    }
                    return double.NaN;
                #endregion
            }
            return double.NaN;
        }
        /// <summary>
        /// 计算逻辑
        /// </summary>
        /// <param name="doubles"></param>
        /// <returns></returns>
        private double CalLogic(List<double> doubles)
        {
            // Passes the model's function name and the ordered values to CallCalculator and
            // returns its result.
            CallCalculator calculator = new CallCalculator(FunctionName, doubles);
            return calculator.Excute();
        }

        /// <summary>
        /// Sums the converted readings when the list size equals the parameter count; since every
        /// entry is counted, isAble is true for any non-empty list of that size, and a NaN reading
        /// carries through into the sum.
        /// </summary>
        private string ExcutePressure(List<VGSingGaugeInfo> pramTemp)
        {
            bool isAble = false;
            double pVal = 0;
            string unit = string.Empty;
            #region 压力计算
            if (pramTemp != null && pramTemp.Count > 0)
            {
                unit = pramTemp[0].VG_PressureGaugeInfo.TargetUnit;
            }
            if (pramTemp != null && pramTemp.Count == this.PramName.Count)
            {
                int haveDataNumber = 0;
                for (int i = 0; i < pramTemp.Count; i++)
                {
                    double valueI = pramTemp[i].pValueWithVGUnit;
                    pVal += valueI;
                    haveDataNumber++;
                    isAble = haveDataNumber == pramTemp.Count;
                }
            }


            if (isAble)
            {
                return pVal.ToString() + ":" + unit;
            }
            else
            {
                return string.Empty;
            }
            #endregion
        }

        /// <summary>
        /// Sums the parsed temperature strings. The result is non-empty only if every entry parsed;
        /// with three entries and one unreadable, it returns an empty string.
        /// </summary>
        private string ExcuteTempture(List<VGSingGaugeInfo> pramTemp)
        {
            bool isAble = false;
            double tVal = 0;
            int haveDataNumber = 0;
            #region 温度计算
            for (int i = 0; i < pramTemp.Count; i++)
            {
                double valueI = 0;
                if (DataConverter.StringToChinaDouble(pramTemp[i].PressureGaugeInfo.RealTemperatureStr, ref valueI))
                {
                    tVal += valueI;
                    haveDataNumber++;
                    isAble = haveDataNumber == pramTemp.Count;
                }
            }
            if (isAble)
            {
                return tVal.ToString();
            }
            else
            {
                return string.Empty;
            }
            #endregion
        }
    }


    /// <summary>
    /// 虚拟压力计
    /// </summary>
    public class VirtualGauge
    {
        /// <summary>
        /// When all sources share a type, the first source decides the unit: the result gauge's
        /// target unit for pressure, the configured unit for temperature. Mixed types give no unit.
        /// </summary>
        public string VGUnitShow
        {
            get
            {
                if (IsHasUnit)
                {
                    if (this.OriGauges[0].DataType == VGDataType.Pressure)
                    {
                        return PressureGauge.TargetUnit;
                    }
                    else
                        return BrareLia.DataAccess.SystemSet.Instance["TemperatureUnit"];
                }
                else
                    return string.Empty;
            }
        }
        public bool IsHasUnit
        {
            get
            {
                // True only when all sources are pressure or all are temperature.
                return (this.OriGauges.All(t => t.DataType == VGDataType.Pressure) || this.OriGauges.All(t => t.DataType == VGDataType.Temperature));
            }
        }

        public static string SeriesLineName = "LineNo"; 
        public string VGName { get; set; }

        /// <summary>
        /// 计算结果名
        /// </summary>
        public string ResultName { get; set; }

        
        /// <summary>
        /// 使用什么原为计算创建
        /// </summary>
        public List<VGSingGaugeInfo> OriGauges { get; set; }

        /// <summary>
        /// 当前虚拟压力计基于的模型
        /// </summary>
        public VirtualGaugeType VirtualGaugeType { get; set; }
        /// <summary>
        /// 结果保存的压力计
        /// </summary>
        public Gauge PressureGauge { get; set; }
        /// <summary>
        /// 创建虚拟压力计的对象
        /// </summary>
        /// <param name="vGModel"></param>
        /// <param name="oriGauge"></param>
        /// <param name="pGauge"></param>
        public VirtualGauge(VirtualGaugeType vGModel,List<VGSingGaugeInfo> oriGauge,Gauge pGauge,string vGName,string resultName)
        {
            this.VGName = vGName;
            this.VirtualGaugeType = vGModel;
            this.OriGauges = oriGauge;
            this.PressureGauge = pGauge;
            this.ResultName = resultName;
        }
        /// <summary>
        /// 加入计算后的结果
        /// </summary>
        public void AddGaugeData(DateTime dt,out bool IsOK)
        {
            IsOK = true;
            // IsOK comes from ExcuteData; the string is stored even when it is empty or not
            // usable.
            string pValue =this.VirtualGaugeType.ExcuteData(this.OriGauges,out IsOK);
            PressureGauge.RealPressure = pValue;
        }

        /// <summary>
        /// 获得对应的vg单位
        /// </summary>
        /// <param name="TypeStr"></param>
        /// <returns></returns>
        public static VGDataType GetVGTypeByStr(string TypeStr)
        {
            // Reverse lookup from localized display text to the enum value; text that matches none
            // falls back to Pressure.
            foreach (var item in Enum.GetValues(typeof(VGDataType)))
            {
                if (LangService.Resources[item.ToString()].Equals(TypeStr))
                {
                    return (VGDataType)item;
                }
            }
            return VGDataType.Pressure;
        }
    }
}
