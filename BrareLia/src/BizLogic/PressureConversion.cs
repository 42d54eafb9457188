/*
 * Converts pressure values between units by going through kPa: a value is divided by its unit's
 * coefficient to reach kPa, then multiplied by the target's coefficient. A static table is built
 * once from the built-in unit array and serves ToKPA and ToOther, which every TransferUnit
 * overload relies on. Names not in that table fall back to 1, the kPa factor. Engineering units
 * are loaded lazily from the data layer by GetAllPressureUnits and are used by the lookups,
 * GetCanLoadUnits and the overloads taking a LogIIPressureUnit, which convert to the unit's
 * reference unit and then scale by its coefficient. The overloads differ mainly in what they
 * return on failure: 0, an empty string or the input value.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using BrareLia.Base;
using BrareLia.DataAccess;
using Selbera.Domain.DataProcessing;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// 压力单位换算工具类
    /// </summary>
    public class PressureConversion
    {
        /// <summary>
        /// Built-in units keyed by lowercased Name. Aliases are not keys, so ToKPA, ToOther and
        /// IsContainsUnit recognize names only. The static constructor fills it once and nothing
        /// changes it afterwards.
        /// </summary>
        private  static Hashtable mUnit = null;
        /// <summary>
        /// Each decimal is how many of that unit make 1 kPa, so kPa itself is 1 and dividing by a
        /// factor yields kPa; for example 1 kPa = 1000 Pa = 0.01 bar. The array order is also the
        /// search order of the lookups below, since GetAllPressureUnits puts these first.
        /// </summary>
        public static readonly LogIIPressureUnit[] InitUnitCollection = new LogIIPressureUnit[]
        {
            new LogIIPressureUnit("Pa","PA","Pa",1000M,"kPa",true),
            new LogIIPressureUnit("kPa","KPA","kPa",1M,"kPa",true),
            new LogIIPressureUnit("MPa","MPA","MPa",0.001M,"kPa",true),
            new LogIIPressureUnit("psi","PSI","psi",0.1450377M,"kPa",true),
            new LogIIPressureUnit("bar","BAR","bar",0.01M,"kPa",true),
            new LogIIPressureUnit("mbar","MBAR","mbar",10M,"kPa",true),
            new LogIIPressureUnit("inHg","INHG","inHg 0℃",0.2953M,"kPa",true),
            new LogIIPressureUnit("mmHg","HG","mmHg 0℃",7.50062M,"kPa",true),
            new LogIIPressureUnit("inH2O","INH2O","inH20 4℃",4.01463M,"kPa",true),
            new LogIIPressureUnit("mmH2O","H2O","mmH2O 4℃",101.97448M,"kPa",true),
            new LogIIPressureUnit("kgf/cm2","KGF","kgf/cm2",0.010197M,"kPa",true)
        };
        /// <summary>
        /// 工程单位
        /// </summary>
        public static List<LogIIPressureUnit> EngineeringUnitCollection = null;

        /// <summary>
        /// Hashtable.Add throws on a duplicate key, so two built-in names that differ only in case
        /// would make the type fail to initialize.
        /// </summary>
        static PressureConversion()
        {

            for (int i = 0; i < InitUnitCollection.Length; i++)
            {
                if (null == mUnit)
                    mUnit = new Hashtable();

                mUnit.Add(InitUnitCollection[i].Name.ToLower(), InitUnitCollection[i]);

                
            }
        }


        /// <summary>
        /// 根据单位是否存在的别名，得到对应的正规名称
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public static string ConvertUnitAliasToName(string alias)
        {
            string UnitName = string.Empty;
            // An empty alias returns an empty name at once.
            if (alias == string.Empty)
            {
                return UnitName;
            }

            // Scans built-in units first, then engineering ones, comparing trimmed text
            // case-insensitively against both Alias and Name. A non-matching alias is copied into
            // UnitName on each pass, so it is returned unchanged when nothing matches. Example:
            // "kpa" misses Pa, so UnitName becomes "kpa", then it matches the kPa alias and "kPa"
            // is returned.
            foreach (LogIIPressureUnit lpu in  BrareLia.BizLogic.PressureConversion.GetAllPressureUnits())
            {
                if (lpu.Alias.Trim().ToUpper() == alias.Trim().ToUpper() ||
                        lpu.Name.Trim().ToUpper() == alias.Trim().ToUpper())
                {
                    UnitName = lpu.Name;
                    break;
                }
                else if (alias.Trim().ToUpper().Equals("UC"))
                {
                    // This test runs in the first iteration whose unit does not match, so "UC"
                    // maps to "C" unless the first unit in the list matches it.
                    UnitName = "C";
            
                    break;
                }
                else if (string.IsNullOrEmpty(alias.Trim()))
                {
                    // A whitespace-only alias ends the scan with an empty name.
                    UnitName = alias.Trim();
                    break;
                }
                else
                {
                    UnitName = alias;
                }
                
            }
            
            return UnitName;
        }

        /// <summary>
        /// 根据传感器高低限来判断不同单位下，数值进位情况
        /// </summary>
        /// <param name="range"></param>
        /// <param name="meterUnit"></param>
        /// <param name="dataLength"></param>
        /// <returns></returns>
        public static Dictionary<string,int> GetCanLoadUnits(double[] range, string meterUnit, int dataLength)
        {
            // range must hold at least two entries: the low limit, then the high limit.
            double down = range[0];
            double up = range[1];

            // The larger magnitude decides the digit count, so a range of [-100, 200] kPa uses
            // 200.
            double data = Math.Max(Math.Abs(down), Math.Abs(up));

            List<LogIIPressureUnit> list = PressureConversion.GetAllPressureUnits();
            Dictionary<string, int> keyValues = new Dictionary<string, int>();

            foreach (LogIIPressureUnit item in list)
            {
                // Goes through the LogIIPressureUnit overload so engineering units scale from
                // their reference unit. Continuing the example, Pa gives 200000 (6 digits), and
                // MPa gives 0.2, whose integer part 0 counts as 1 digit.
                double tempData = (double)PressureConversion.TransferUnit((decimal)data, meterUnit,item);
                // Dictionary.Add throws if two units share a Name, so names must be unique across
                // built-in and engineering units.
                keyValues.Add(item.Name, ((int)tempData).ToString().Length);
            }
            
            return keyValues;
        }

        #region 单位换算

        /// <summary>
        /// 获取系统支持的所有单位
        /// </summary>
        /// <returns></returns>
        public static List<LogIIPressureUnit> GetAllPressureUnits()
        {
            // A new list is built on each call, so callers may change it freely. Built-in units
            // come first, which lets them win first-match searches.
            List<LogIIPressureUnit> list = new List<LogIIPressureUnit>();
            list.AddRange(InitUnitCollection);
            // Engineering units are fetched from the data layer only once and then cached. Setting
            // the public field back to null forces a reload on the next call.
            if (EngineeringUnitCollection == null)
            {
                EngineeringUnitCollection = EngineeringUnitDAO.Instance.GetAllEngineeringPressureUnits();
            }
            list.AddRange(EngineeringUnitCollection.ToArray());
            return list;
        }

        /// <summary>
        /// 根据单位的名称或者别名，获取所系统支持的压力单位
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static LogIIPressureUnit GetPressureUnit(string unit)
        {
            LogIIPressureUnit lpu = null;

            // Null or empty input returns null without scanning.
            if (string.IsNullOrEmpty(unit))
                return null;

            foreach (LogIIPressureUnit item in PressureConversion.GetAllPressureUnits())
            {
                // Built-in units match on Alias or Name, engineering units on Name only. The first
                // match wins, so a built-in unit shadows an engineering unit with the same name.
                if (item.IsSystemUnit)
                {
                    if (item.Alias.Trim().ToUpper() == unit.Trim().ToUpper() || 
                    item.Name.Trim().ToUpper() == unit.Trim().ToUpper())
                    {
                        lpu = item;
                        break;
                    }
                }
                else
                {
                    if (item.Name.Trim().ToUpper() == unit.Trim().ToUpper())
                    {
                        lpu = item;
                        break;
                    }
                }
            }
            // Null when nothing matches.
            return lpu;
        }
        /// <summary>
        /// 通过转换系数进行单位转换
        /// </summary>
        /// <param name="gValue">原始数据</param>
        /// <param name="gCurrentUnit">原始数据的单位</param>
        /// <param name="gTargetUnit">要转换到的单位</param>
        /// <returns>转换后的数据</returns>
        public static string TransferUnit(string gValue, string gCurrentUnit, string gTargetUnit)
        {
            string Result = "";
            gValue = gValue.Trim().ToLower();
            gCurrentUnit = gCurrentUnit.Trim().ToLower();
            gTargetUnit = gTargetUnit.Trim().ToLower();
            // Text that is empty after trimming returns an empty string.
            if (gValue == string.Empty || gCurrentUnit == string.Empty || gTargetUnit == string.Empty)
                return Result;
            try
            {
                // Example: "100" psi to kPa is 100 / 0.1450377 × 1, about 689.48. A unit missing
                // from the table counts as kPa with factor 1.
                decimal value = DataConverter.ToDecimal(gValue.Trim());
                value = value / PressureConversion.ToKPA(gCurrentUnit);
                Result = (value * PressureConversion.ToOther(gTargetUnit)).ToString();
            }
            catch (Exception ex)
            {
                // Parse or arithmetic failures are logged and reported as an empty string.
                LogWrapper.Exception(ex);
                Result = "";
            }
            return Result;

        }

        /// <summary>
        ///  通过转换系数进行单位转换
        /// </summary>
        /// <param name="gValue">原始数据</param>
        /// <param name="gCurrentUnit">原始数据的单位</param>
        /// <param name="gTargetUnit">要转换到的单位</param>
        /// <returns>转换后的数据</returns>
        public static double TransferUnit(double gValue, string gCurrentUnit, string gTargetUnit)
        {
            double Result = 0;
            gCurrentUnit = gCurrentUnit.Trim().ToLower();
            gTargetUnit = gTargetUnit.Trim().ToLower();
            if (gCurrentUnit == "" || gTargetUnit == "")
                return Result;
            // Equal units return the input as is, skipping the decimal round trip.
            if (gCurrentUnit.Equals(gTargetUnit))
                return gValue;
            try
            {
                // Casting NaN, infinity or a value beyond decimal range to decimal throws
                // OverflowException, which the catch turns into 0.
                decimal value = (decimal)gValue;
                Result = (double)(value / PressureConversion.ToKPA(gCurrentUnit) * PressureConversion.ToOther(gTargetUnit));
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                Result = 0;
            }
            return Result;
        }

        public static double TransferUnit(double gValue, string gCurrentUnit, string gTargetUnit, bool IsCustome, decimal Coefficient)
        {
            double Result = 0;
            gCurrentUnit = gCurrentUnit.Trim().ToLower();
            gTargetUnit = gTargetUnit.Trim().ToLower();
            if (gCurrentUnit == "" || gTargetUnit == "")
                return Result;
            if (gCurrentUnit.Equals(gTargetUnit))
                return gValue;
            try
            {
                decimal value = (decimal)gValue;
                // With IsCustome the kPa value is multiplied by Coefficient directly, ignoring the
                // target's table factor. In that case gTargetUnit only drives the empty and
                // equality checks.
                if (IsCustome)
                {
                    Result = (double)(value / PressureConversion.ToKPA(gCurrentUnit) * Coefficient);
                }
                else
                {
                    Result = (double)(value / PressureConversion.ToKPA(gCurrentUnit) * PressureConversion.ToOther(gTargetUnit));
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                Result = 0;
            }
            return Result;
        }

        /// <summary>
        /// 通过转换系数进行单位转换
        /// </summary>
        /// <param name="gValue">原始数据</param>
        /// <param name="gCurrentUnit">原始数据的单位</param>
        /// <param name="gTargetUnit">要转换到的单位</param>
        /// <returns>转换后的数据</returns>
        public static float TransferUnit(float gValue, string gCurrentUnit, string gTargetUnit)
        {
            float Result = 0;
            gCurrentUnit = gCurrentUnit.Trim().ToLower();
            gTargetUnit = gTargetUnit.Trim().ToLower();
            if (gCurrentUnit == "" || gTargetUnit == "")
                return Result;
            if (gCurrentUnit.Equals(gTargetUnit))
                return gValue;
            try
            {
                // A NaN or infinite float also throws on the cast to decimal, and the result is
                // then 0.
                decimal value = (decimal)gValue;
                Result = (float)(value / PressureConversion.ToKPA(gCurrentUnit) * PressureConversion.ToOther(gTargetUnit));
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                Result = 0;
            }
            return Result;
        }

        /// <summary>
        /// 通过转换系数进行单位转换
        /// </summary>
        /// <param name="gValue">原始数据</param>
        /// <param name="gCurrentUnit">原始数据的单位</param>
        /// <param name="gTargetUnit">要转换到的单位</param>
        /// <returns>转换后的数据</returns>
        public static decimal TransferUnit(decimal gValue, string gCurrentUnit, string gTargetUnit)
        {
            decimal Result = 0;
            gCurrentUnit = gCurrentUnit.Trim().ToLower();
            // Unlike the overloads above, this one has no shortcut for equal units, so the value
            // always passes through both factors.
            gTargetUnit = gTargetUnit?.Trim().ToLower();
            if (gCurrentUnit == "" || gTargetUnit=="")
                return Result;
            try
            {
                decimal value = gValue;
                Result = value / PressureConversion.ToKPA(gCurrentUnit) * PressureConversion.ToOther(gTargetUnit);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                Result = 0;
            }
            return Result;
        }


        /// <summary>
        /// 通过转换系数进行单位转换
        /// </summary>
        /// <param name="gValue">原始数据</param>
        /// <param name="gCurrentUnit">原始数据的单位</param>
        /// <param name="gTargetUnit">要转换到的单位</param>
        /// <returns>转换后的数据</returns>
        public static decimal TransferUnit(decimal gValue, string gCurrentUnit, string gTargetUnit,bool IsMulti)
        {
            decimal Result = 0;
            gCurrentUnit = gCurrentUnit.Trim().ToLower();
            gTargetUnit = gTargetUnit.Trim().ToLower();
            if (gCurrentUnit == "" || gTargetUnit == "")
                return Result;
            try
            {
                decimal value = gValue;
                Result = value / PressureConversion.ToKPA(gCurrentUnit) * PressureConversion.ToOther(gTargetUnit);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                // On failure this overload returns the input value unchanged instead of 0.
                Result = gValue;
            }
            return Result;
        }

        /// <summary>
        /// 通过转换系数进行单位转换.目标单位以LogIIPressureUnit的形式进行存取
        /// </summary>
        /// <param name="gValue">原始数据</param>
        /// <param name="gCurrentUnit">原始数据的单位</param>
        /// <param name="gTargetUnit">要转换到的单位</param>
        /// <returns>转换后的数据</returns>
        public static decimal TransferUnit(decimal gValue, string gCurrentUnit, LogIIPressureUnit gTargetUnit)
        {
            decimal Result = 0;
            try
            {
                gCurrentUnit = gCurrentUnit.Trim().ToLower();
                if (gCurrentUnit == "" || gTargetUnit == null || gTargetUnit.Name == "")
                    return Result;

                decimal value = gValue;
                // System units use the table factor. The name is lowercased because ToOther reads
                // the table entry with the string exactly as passed.
                if (gTargetUnit.IsSystemUnit)
                {
                    Result = value / PressureConversion.ToKPA(gCurrentUnit) * PressureConversion.ToOther(gTargetUnit.Name.ToLower());
                }
                else
                {
                    // An engineering unit is first converted to its ReferenceUnit, then scaled by
                    // its own Coefficient. For example, with reference kPa and coefficient 2, 1
                    // bar becomes 100 kPa and then 200.
                    Result = TransferUnit(gValue, gCurrentUnit, gTargetUnit.ReferenceUnit) * gTargetUnit.Coefficient;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                Result = 0;
            }
            return Result;
        }

        /// <summary>
        /// 通过转换系数进行单位转换.目标单位以LogIIPressureUnit的形式进行存取
        /// </summary>
        /// <param name="gValue">原始数据</param>
        /// <param name="gCurrentUnit">原始数据的单位</param>
        /// <param name="gTargetUnit">要转换到的单位</param>
        /// <returns>转换后的数据</returns>
        public static decimal TransferUnit(decimal gValue, string gCurrentUnit, LogIIPressureUnit gTargetUnit,bool IsCustome)
        {
            decimal Result = 0;
            gCurrentUnit = gCurrentUnit.Trim().ToLower();
            if (gCurrentUnit == "" || gTargetUnit == null || gTargetUnit.Name == "")
                return Result;
            try
            {
                // The value takes a round trip through its text form before conversion.
                decimal value = DataConverter.ToDecimal(gValue.ToString());
                if (IsCustome)
                {
                    // With IsCustome the target's own Coefficient is applied to the kPa value,
                    // whether or not it is a system unit.
                    Result = value / PressureConversion.ToKPA(gCurrentUnit) * gTargetUnit.Coefficient;
                }
                else
                {
                    if (gTargetUnit.IsSystemUnit)
                    {
                        Result = value / PressureConversion.ToKPA(gCurrentUnit) * PressureConversion.ToOther(gTargetUnit.Name.ToLower());
                    }
                    else
                    {
                        Result = TransferUnit(gValue, gCurrentUnit, gTargetUnit.ReferenceUnit) * gTargetUnit.Coefficient;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                Result = 0;
            }
            return Result;
        }


        /// <summary>
        /// 单位不存在table哈希表中，返回fale，否则返回true
        /// </summary>
        /// <param name="gCurrentUnit"></param>
        /// <param name="gTargetUnit"></param>
        /// <returns></returns>
        public static bool IsContainsUnit(string gCurrentUnit, string gTargetUnit)
        {
            bool Result = false;

            // Both units must be built-in names. Aliases and engineering units give false.
            if (mUnit.ContainsKey(gCurrentUnit.ToLower().Trim()) && mUnit.ContainsKey(gTargetUnit.ToLower().Trim()))
            {
                Result = true;
            }

            return Result;
        }


        public static bool IsContainsUnit(string unit)
        {
            bool Result = false;

            // Only built-in names count, compared after lowercasing and trimming.
            if (mUnit.ContainsKey(unit.ToLower().Trim()))
            {
                Result = true;
            }

            return Result;
        }
        /// <summary>
        /// 获取单位与基本单位的转换系数
        /// </summary>
        /// <param name="gUnit"></param>
        /// <returns></returns>
        private static decimal ToKPA(string gUnit)
        {
            // The factor divides a value to reach kPa. Unknown names return 1, so they pass
            // through as if already in kPa.
            string s = gUnit.ToLower();
            decimal result = 1;
            if (mUnit.ContainsKey(s))
            {
                LogIIPressureUnit pu = mUnit[s] as LogIIPressureUnit;
                result = pu.Coefficient;
            }
            return result;
        }

        /// <summary>
        /// 获取基本单位与单位的转换系数
        /// </summary>
        /// <param name="gUnit"></param>
        /// <returns></returns>
        private static decimal ToOther(string gUnit)
        {
            // The factor multiplies a kPa value to reach this unit, and an unknown name returns 1.
            // The indexer below uses gUnit without lowercasing it, so callers pass lowercase
            // names.
            string s = gUnit?.ToLower();
            decimal result = 1;
            if (mUnit.ContainsKey(s))
            {
                LogIIPressureUnit pu = mUnit[gUnit] as LogIIPressureUnit;
                result = pu.Coefficient;
            }
            return result;
        }
        #endregion

    }
}
