/*
 * Converts text and database values to numbers and text, and rounds numbers in several ways.
 * Parsing uses either the invariant culture or a shared zh-CN culture whose decimal and group
 * separators are set to "." and ",". RoundDecimal, RoundDouble and Round round through decimal
 * with Math.Round, while RoundDouble45 and Round45 round by formatting a double with an "F"
 * pattern and parsing the text back. The string overloads treat blank input as zero or empty,
 * parse it, and pass it on to the numeric overloads; their catch blocks give back an unrounded
 * value, an empty string or the input text. RoundData snaps a value to a multiple of a step, and
 * GetDataDigits and GetDataTop measure a double's decimals and magnitude.
 */
using System;
using System.Linq;
using System.Globalization;

namespace BrareLia.Base
{
	/// <summary>
	/// 数据格式化、类型转换帮助类
	/// </summary>
    public class DataFormatter
    {
        /// <summary>
        /// Shared by every StringToChinaDouble call and built once by the static constructor, so
        /// the separators it uses never change while the program runs.
        /// </summary>
        private static CultureInfo cnCultureInfo;
        /// <summary>
        /// Runs before the first use of the class. The separators are set explicitly, so "1,234.5"
        /// parses as 1234.5 through StringToChinaDouble.
        /// </summary>
        static DataFormatter()
        {
            cnCultureInfo = new CultureInfo("zh-CN");
            cnCultureInfo.NumberFormat.NumberDecimalSeparator = ".";
            cnCultureInfo.NumberFormat.NumberGroupSeparator = ",";
        }

        /// <summary>
        /// IC接口是科学计数法，转换成可以写数据库的double类型
        /// </summary>
        /// <param name="icStr"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool ICStringToDouble(string icStr, out double value)
        {
            // The result is 0 whenever false is returned, including for null or empty text, which
            // is rejected before TryParse is reached.
            value = 0;
            if (string.IsNullOrEmpty(icStr))
            {
                return false;
            }
            // NumberStyles.Any accepts exponents, signs and group separators, so "1.5E+03" gives
            // 1500 whatever the current culture is.
            return double.TryParse(icStr,
                NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// 将Object转换为String
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ObjectToString(object obj)
        {
            // Both null and DBNull become an empty string, so missing database fields show as
            // blank.
            if ((obj == null) || (obj == DBNull.Value))
            {
                return "";
            }
            else
            {
                return obj.ToString();
            }
        }
        /// <summary>
        /// Turns the value into text and tries to read that text as a date. If it succeeds, the
        /// date is formatted with the given pattern; if it fails, the raw text is returned. Null
        /// and DBNull give an empty string.
        /// </summary>
        public static string ObjectToDateTimeString(object obj, string format)
        {
            if ((obj == null) || (obj == DBNull.Value))
            {
                return "";
            }
            else
            {
                DateTime datetime;
                // TryParse without a provider uses the current culture's date rules.
                if (DateTime.TryParse(obj.ToString(), out datetime))
                {
                    return datetime.ToString(format);
                }
                else
                {
                    return obj.ToString();
                }
            }
        }

        /// <summary>
        /// Parses with the pinned zh-CN separators. data stays NaN only for null or empty input,
        /// because a failed TryParse overwrites it with 0.
        /// </summary>
        public static bool StringToChinaDouble(string str, out double data)
        {
            data = double.NaN;
            if (string.IsNullOrEmpty(str)) return false;
            return double.TryParse(str,
                NumberStyles.Any, cnCultureInfo,
                out data);
        }

        /// <summary>
        /// 字符串转换为Double
        /// </summary>
        /// <param name="gValue"></param>
        /// <returns></returns>
        public static double ToDouble(string gValue)
        {
            // NumberStyles.Float with no provider uses the current culture and rejects group
            // separators, so "1,234" throws. Null or unparsable text throws, and the callers'
            // catch blocks depend on that.
            return double.Parse(gValue, NumberStyles.Float);
        }

        /// <summary>
        /// 字符串转换为Decimal
        /// </summary>
        /// <param name="gValue"></param>
        /// <returns></returns>
        public static decimal ToDecimal(string gValue)
        {
            // ToDecimal goes through a double, so precision is limited to a double's. Unparsable
            // or blank text gives 0 rather than throwing.
            double temp = 0;
            if (StringToChinaDouble(gValue, out temp))
            {
                return (decimal)temp;
            }
            return 0;
        }

        public static float ToFloat(string gValue)
        {
            // Uses the current culture and throws on null or bad text. TryFloat below uses the
            // same rules but returns false and sets f to 0 instead.
            return float.Parse(gValue);
        }

        public static bool TryFloat(string gValue, out float f)
        {
            return float.TryParse(gValue, out f);
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static decimal RoundDecimal(decimal gValue, int gDigits)
        {
            // v starts as the input so that a failing path still has a value to return.
            decimal v = gValue;
            try
            {
                // A negative digit count rounds to tens, hundreds and so on. Example: 1234 with -2
                // scales to 12.34, rounds to 12, then scales back to 1200.
                if (gDigits < 0)
                {
                    gValue *= Convert.ToDecimal(Math.Pow(10, gDigits));
                    gValue = Math.Round(gValue, 0);
                    v = gValue * Convert.ToDecimal(Math.Pow(10, gDigits * -1));
                }
                else
                {
                    // Math.Round on decimal rounds midpoints to even by default: 2.345 with 2
                    // digits gives 2.34 and 2.355 gives 2.36. A digit count above 28 makes it
                    // throw, and the catch then returns the input.
                    v = Math.Round(gValue, gDigits);
                }
            }
            catch
            {
                v = gValue;
            }
            return v;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static decimal RoundDecimal(double gValue, int gDigits)
        {
            decimal v;
            try
            {
                // Convert.ToDecimal(double) keeps at most 15 significant digits. If rounding
                // fails, the catch converts the value again without rounding.
                v = RoundDecimal(Convert.ToDecimal(gValue), gDigits);
            }
            catch
            {
                v = Convert.ToDecimal(gValue);
            }
            return v;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static decimal RoundDecimal(string gValue, int gDigits)
        {
            decimal v = 0;

            // Blank or whitespace-only text gives 0 without parsing.
            if (gValue.Trim() == "")
            {
                return v;
            }

            try
            {
                // Convert.ToDecimal(string) parses with the current culture.
                v = RoundDecimal(Convert.ToDecimal(gValue), gDigits);
            }
            catch
            {
                v = Convert.ToDecimal(gValue);
            }
            return v;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static decimal RoundDecimal(string gValue, string gDigits)
        {
            decimal v = 0;

            if (gValue.Trim() == "")
            {
                return v;
            }
            if (gDigits.Trim() == "")
            {
                // A blank digit count means rounding to a whole number.
                gDigits = "0";
            }
            try
            {
                v = RoundDecimal(Convert.ToDecimal(gValue), Convert.ToInt32(gDigits));

            }
            catch
            {
                v = Convert.ToDecimal(gValue);
            }
            return v;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static double RoundDouble(double gValue, int gDigits)
        {
            double dblValue = gValue;
            try
            {
                // Rounding goes through decimal, so midpoints go to even: 0.125 with 2 digits
                // gives 0.12.
                dblValue = Convert.ToDouble(RoundDecimal(Convert.ToDecimal(gValue), gDigits));
            }
            catch
            {
                dblValue = gValue;
            }
            return dblValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static double RoundDouble(string gValue, int gDigits)
        {
            double dblValue = 0;
            try
            {
                if (gValue.Trim() == "")
                {
                    return dblValue;
                }
                dblValue = ToDouble(gValue);
                dblValue = RoundDouble(dblValue, gDigits);
            }
            catch
            {
                dblValue = ToDouble(gValue);
            }
            return dblValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static double RoundDouble(string gValue, string gDigits)
        {
            double dblValue = 0;
            try
            {
                if (gValue.Trim() == "")
                {
                    return dblValue;
                }

                if (gDigits.Trim() == "")
                {
                    gDigits = "0";
                }

                // Blank digits were already replaced by "0", so "2" becomes 2 decimals.
                // Non-numeric digit text throws into the catch.
                int igDigits = int.Parse(gDigits);
                dblValue = ToDouble(gValue);
                dblValue = RoundDouble(dblValue, igDigits);
            }
            catch
            {
                dblValue = ToDouble(gValue);
            }

            return dblValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static string Round(decimal gValue, int gDigits)
        {
            // Returns fixed-point text padded to the digit count: 1.5 with 2 digits gives "1.50".
            // Negative digits round to tens, hundreds and so on and print without decimals, as in
            // RoundDecimal.
            string strValue = "";
            try
            {
                if (gDigits < 0)
                {
                    gValue *= Convert.ToDecimal(Math.Pow(10, gDigits));
                    gValue = Math.Round(gValue, 0);
                    gValue *= Convert.ToDecimal(Math.Pow(10, gDigits * -1));
                    // The value scaled back is already whole, so F0 only strips the decimal scale
                    // left from the multiplication.
                    strValue = gValue.ToString("F0");
                }
                else
                {
                    gValue = Math.Round(gValue, gDigits);
                    strValue = gValue.ToString("F" + gDigits.ToString());
                }
            }
            catch
            {
                // A failure such as a digit count above 28 gives an empty string.
                strValue = "";
            }

            return strValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static string Round(double gValue, int gDigits)
        {
            string strValue = "";
            try
            {
                // A NaN or infinite double cannot become a decimal, so that input ends in the
                // catch and gives an empty string.
                strValue = Round(Convert.ToDecimal(gValue), gDigits);
            }
            catch
            {
                strValue = "";
            }
            return strValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static string Round(string gValue, int gDigits)
        {
            string strValue = "";
            if (gValue.Trim() == "")
            {
                return strValue;
            }
            try
            {
                double dblValue = ToDouble(gValue);
                strValue = Round(dblValue, gDigits);
            }
            catch
            {
                // Text that cannot be parsed is returned unchanged: "abc" gives "abc".
                strValue = gValue;
            }
            return strValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static string Round(string gValue, string gDigits)
        {
            string strValue = "";
            if (gValue.Trim() == "")
            {
                return strValue;
            }
            if (gDigits.Trim() == "")
            {
                gDigits = "0";
            }
            try
            {
                // Digit text that is not an integer throws here, and the catch returns the value
                // text as it came in.
                int iDigits = int.Parse(gDigits);
                double dblValue = ToDouble(gValue);
                strValue = Round(dblValue, iDigits);
            }
            catch
            {
                strValue = gValue;
            }
            return strValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static double RoundDouble45(double gValue, int gDigits)
        {
            double dblValue = gValue;
            try
            {
                string strValue = "";
                if (gDigits < 0)
                {
                    // For negative digits the value is scaled down, formatted to a whole number
                    // through text, and scaled back.
                    gValue *= Math.Pow(10, gDigits);
                    strValue = gValue.ToString("F0");
                    gValue = ToDouble(strValue);
                    dblValue = gValue * Math.Pow(10, gDigits * -1);
                }
                else
                {
                    // With 2 digits, 3.14159 formats as "3.14", which is parsed back to 3.14.
                    strValue = gValue.ToString("F" + gDigits.ToString());
                    dblValue = ToDouble(strValue);
                }
            }
            catch
            {
                dblValue = gValue;
            }
            return dblValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static double RoundDouble45(string gValue, int gDigits)
        {
            double dblValue = 0;
            try
            {
                if (gValue.Trim() == "")
                {
                    return dblValue;
                }
                dblValue = ToDouble(gValue);
                dblValue = RoundDouble45(dblValue, gDigits);
            }
            catch
            {
                dblValue = ToDouble(gValue);
            }
            return dblValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static double RoundDouble45(string gValue, string gDigits)
        {
            double dblValue = 0;
            try
            {
                if (gValue.Trim() == "")
                {
                    return dblValue;
                }

                if (gDigits.Trim() == "")
                {
                    gDigits = "0";
                }
                // int.Parse throws on non-integer digit text, and the catch then parses the value
                // without rounding.
                int igDigits = int.Parse(gDigits);
                dblValue = ToDouble(gValue);
                dblValue = RoundDouble45(dblValue, igDigits);
            }
            catch
            {
                dblValue = ToDouble(gValue);
            }
            return dblValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static string Round45(double gValue, int gDigits)
        {
            // For zero or more digits the text comes straight from the "F" format with no parse
            // back. For negative digits, 1234 with -2 becomes 12.34, then "12", then 1200, printed
            // as "1200".
            string strValue = "";
            try
            {
                if (gDigits < 0)
                {
                    gValue *= Math.Pow(10, gDigits);
                    gValue = ToDouble(gValue.ToString("F0"));
                    gValue *= Math.Pow(10, gDigits * -1);
                    strValue = gValue.ToString("F0");
                }
                else
                {
                    strValue = gValue.ToString("F" + gDigits.ToString());
                }
            }
            catch
            {
                // Failures give an empty string rather than a partial result.
                strValue = "";
            }
            return strValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static string Round45(string gValue, int gDigits)
        {
            string strValue = "";
            if (gValue.Trim() == "")
            {
                return strValue;
            }
            try
            {
                double dblValue = ToDouble(gValue);
                // Text that cannot be parsed is caught and returned as it came in.
                strValue = Round45(dblValue, gDigits);
            }
            catch
            {
                strValue = gValue;
            }
            return strValue;
        }

        /// <summary>
        /// 四舍五入计算
        /// </summary>
        /// <param name="gValue"></param>
        /// <param name="gDigits"></param>
        /// <returns></returns>
        public static string Round45(string gValue, string gDigits)
        {
            string strValue = "";
            if (gValue.Trim() == "")
            {
                return strValue;
            }
            if (gDigits.Trim() == "")
            {
                gDigits = "0";
            }
            try
            {
                // A blank digit count has already become "0", so rounding is to whole units.
                int iDigits = int.Parse(gDigits);
                double dblValue = ToDouble(gValue);
                strValue = Round45(dblValue, iDigits);
            }
            catch
            {
                strValue = gValue;
            }

            return strValue;
        }

        /// <summary>
        /// 四舍五入计算，此函数可用于数据显示使用四舍五入计算
        /// </summary>
        /// <param name="gSourceDate"></param>
        /// <param name="gFormatData"></param>
        /// <param name="gMPL"></param>
        /// <returns></returns>
        public static string RoundData(string gSourceDate, string gFormatData, double gMPL)
        {
            // Snaps gSourceDate to the nearest multiple of the step gFormatData × gMPL, with
            // midpoints rounded away from zero, and prints it with as many decimals as the step
            // has. A blank source gives "", a blank format returns the source as it came in, and a
            // multiplier of zero or less gives "".
            string strTo = "";
            try
            {
                if (gSourceDate.Trim() == "")
                {
                    strTo = "";
                    return strTo;
                }

                if (gFormatData.Trim() == "")
                {
                    strTo = gSourceDate;
                    return strTo;
                }

                // ToDecimal gives 0 for unparsable text. A zero step therefore divides by zero
                // further down, and the catch turns that into an empty string.
                decimal gnd = ToDecimal(gSourceDate);

                decimal gndc = ToDecimal(gFormatData);
                decimal mpl = Convert.ToDecimal(gMPL);
                if (mpl <= 0)
                {
                    strTo = "";
                    return strTo;
                }
                //标识正负号
                int sign = 1;
                //四舍五入结果的数据
                if (gnd < 0)
                {
                    sign = -1;
                }
                //gnd=67.715,-67.715

                //gndc = 0.001
                gndc = gndc * mpl;
                //gndc = 0.01
                bool isHaveInteger = false;
                decimal ip100 = 1;
                //如果gndc大于0，并且gndc是整数
                if (gndc > 0 && decimal.Truncate(gndc) == gndc)
                {
                    isHaveInteger = true;
                    string integerText = decimal.Truncate(gndc).ToString("F0");
                    ip100 = Convert.ToDecimal(Math.Pow(10, Convert.ToDouble(integerText.Length)));
                    //ip100单位为万个十万个等等
                    gnd /= ip100;
                    //gnd =  0.67715,-0.67715
                    gndc /= ip100;
                    //gndc = 0.01
                }
                //计算gndc的小数位数
                int dat = 0;
                // Counts the step's decimal places by multiplying by 10 until no fraction is left:
                // 0.01 becomes 0.1 and then 1, so dat = 2. A step that is zero, negative or whole
                // leaves dat at 0.
                decimal shiftedStep = gndc;
                while ((decimal.Truncate(shiftedStep) - shiftedStep) < 0)
                {
                    shiftedStep = shiftedStep * 10;
                    dat++;
                }
                //gnd = 0.67715
                gnd = gnd / gndc;
                //gnd = 67.715
                gnd = decimal.Truncate(Math.Round(gnd, 0, MidpointRounding.AwayFromZero)) * gndc;
                //gnd = 67.71,67.72

                if (!isHaveInteger)
                {
                    // The result has exactly as many decimals as the step, so a step of 0.01
                    // always prints two.
                    strTo = gnd.ToString("F" + dat.ToString());
                }
                else
                {
                    gnd = gnd * ip100;
                    // Whole-number steps print without decimals, because the result is a multiple
                    // of a whole step.
                    strTo = gnd.ToString("F0");
                }
                sign++;
            }
            catch
            {
                // Any failure, such as division by a zero step or a decimal overflow, gives an
                // empty string.
                strTo = "";
            }
            return strTo;
        }

        public static int GetDataDigits(double data, int minDecimalDigits)
        {
            if (minDecimalDigits < 0)
                minDecimalDigits = 0;
            int MaxDigits = 7;
            int num = minDecimalDigits;
            // Finds the fewest decimals, from minDecimalDigits to 6, that reproduce the value exactly
            // after a format and parse round trip. If none does, 7 is returned. A minDecimalDigits
            // of 7 or more is returned as is.
            for (int i = minDecimalDigits; i < MaxDigits; i++)
            {
                // Formatting and parsing both use the current culture, so the comparison tests
                // only the precision lost. Example: 0.25 does not survive F0 or F1 but does
                // survive F2, so with a minimum of 0 the result is 2.
                if (double.Parse(data.ToString(string.Format("F{0}", i))) == data)
                {
                    num = i;
                    break;
                }
                if (i == (MaxDigits - 1))
                {
                    num = MaxDigits;
                }
            }

            return num;
        }

        public static int GetDataTop(double gData)
        {
            int intTop = 0;
            try
            {
                // Gives the power of ten of the leading digit. Example: 1234 gives 3 and 0.05
                // gives -2. A negative input uses its magnitude, and zero gives 0.
                if (!Double.IsNaN(gData) && gData != 0)
                    intTop = (int)Math.Floor(Math.Log10(Math.Abs(gData)));
            }
            catch
            {
                intTop = 0;
            }

            return intTop;
        }
    }
}
