using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;

namespace Selbera.Domain
{
    /// <summary>
    /// Byte size units have no instrument code.
    /// </summary>
    public class ByteSizeUnit : Unit
    {
        private static readonly Unit mbyte = new ByteSizeUnit("MB");

        private ByteSizeUnit(string symbol)
            : base(-1, symbol, null)
        {
        }

        public static Unit MByte
        {
            get { return mbyte; }
        }
    }

    public class ByteSize : PhysicalQuantity
    {
        public ByteSize(double value, Unit unit)
            : base(value, unit)
        {
        }
    }

    /// <summary>
    /// A value of a kind that ValueUnit names (e.g. ValueUnit.Temperature).
    /// </summary>
    public class Value : PhysicalQuantity
    {
        public Value(double value, Unit unit)
            : base(value, unit)
        {
        }
    }
}

namespace System
{
    /// <summary>
    /// Units of plain values, and the reading of a value with its unit as an instrument answers it.
    /// </summary>
    public static class ValueUnit
    {
        private static readonly Regex valueWithUnit = new Regex(@"^\s*([-+]?(?:\d+\.?\d*|\.\d+)(?:[eE][-+]?\d+)?)[\s,]*(\S.*?)\s*$");

        /// <summary>Temperatures of the instruments are in °C.</summary>
        public static Selbera.Domain.Unit Temperature
        {
            get { return TemperatureUnit.C; }
        }

        /// <summary>
        /// Reads a number followed by a pressure unit, with or without a space or comma between them,
        /// e.g. "12.5KPA", "12.5 kPa" or "12.5,kPa"; the unit in any case, the number in invariant culture.
        /// </summary>
        public static bool TryParse(string s, out Pressure pressure)
        {
            pressure = Pressure.Empty;
            Match match = valueWithUnit.Match(s ?? "");
            double value;
            Selbera.Domain.Unit unit;
            if (!match.Success
                || !double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || !PressureUnit.TryParse(match.Groups[2].Value, out unit))
                return false;
            pressure = new Pressure(value, unit);
            return true;
        }
    }
}
