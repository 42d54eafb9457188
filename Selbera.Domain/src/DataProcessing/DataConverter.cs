using System;
using System.Globalization;

namespace Selbera.Domain.DataProcessing
{
    /// <summary>
    /// Conversions between values and the text the instruments and the database use ("IC" text:
    /// invariant culture, '.' as decimal point, exponents allowed), whatever the machine's culture.
    /// </summary>
    public static class DataConverter
    {
        private const NumberStyles ICStyle = NumberStyles.Any;

        /// <summary>null and DBNull give "".</summary>
        public static string ObjectToString(object obj)
        {
            if (obj == null || obj == DBNull.Value)
                return "";
            return obj.ToString();
        }

        /// <summary>A value that is not a date comes back as its text; null and DBNull give "".</summary>
        public static string ObjectToDateTimeString(object obj, string format)
        {
            if (obj == null || obj == DBNull.Value)
                return "";
            DateTime dateTime;
            if (DateTime.TryParse(obj.ToString(), out dateTime))
                return dateTime.ToString(format);
            return obj.ToString();
        }

        public static bool ICStringToDouble(string icStr, out double value)
        {
            value = 0;
            if (string.IsNullOrEmpty(icStr))
                return false;
            return double.TryParse(icStr, ICStyle, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>Text that is not a number gives 0.</summary>
        public static double ICStringToDouble(string icStr)
        {
            double value;
            ICStringToDouble(icStr, out value);
            return value;
        }

        /// <summary>Text that is not a number gives 0; a fraction is cut off.</summary>
        public static int ICStringToInt32(string icStr)
        {
            return (int)ICStringToDouble(icStr);
        }

        public static bool ICStringToFloat(string icStr, out float value)
        {
            value = 0;
            if (string.IsNullOrEmpty(icStr))
                return false;
            return float.TryParse(icStr, ICStyle, CultureInfo.InvariantCulture, out value);
        }

        public static string DoubleToICString(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Like ICStringToDouble, but the value is left as it is when the text is not a number.</summary>
        public static bool StringToChinaDouble(string str, ref double data)
        {
            double value;
            if (!ICStringToDouble(str, out value))
                return false;
            data = value;
            return true;
        }

        public static double ToDouble(string str, double defaultValue)
        {
            double value;
            return ICStringToDouble(str, out value) ? value : defaultValue;
        }

        /// <summary>Text that is not a number gives 0.</summary>
        public static decimal ToDecimal(string str)
        {
            decimal value;
            decimal.TryParse(str, ICStyle, CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>
        /// Rounds through decimal, halves to even (2.345 gives 2.34). A value decimal cannot hold
        /// (NaN, infinity, huge) comes back as it is.
        /// </summary>
        public static double RoundDouble(double value, int digits)
        {
            try
            {
                return (double)Math.Round((decimal)value, digits);
            }
            catch (Exception)
            {
                return value;
            }
        }

        /// <summary>
        /// Rounds halves away from zero (四舍五入): 2.345 gives 2.35, -2.5 gives -3. A value decimal
        /// cannot hold comes back as it is.
        /// </summary>
        public static double Round45(this double value, int digits)
        {
            try
            {
                return (double)Math.Round((decimal)value, digits, MidpointRounding.AwayFromZero);
            }
            catch (Exception)
            {
                return value;
            }
        }

        public static double Round45(string value, int digits)
        {
            return Round45(ICStringToDouble(value), digits);
        }

        /// <summary>IEEE 754 rounding: halves to even, 2.5 gives 2.</summary>
        public static decimal Round754(decimal value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.ToEven);
        }
    }
}
