namespace Selbera.Domain.Thermology
{
    /// <summary>
    /// A temperature unit: Celsius = value * scale + offset. Parse and IsUnit accept temperature
    /// units only.
    /// </summary>
    public class TemperatureUnit : Unit
    {
        /// <summary>
        /// Celsius = value * scale + offset. For ℉ that needs a scale of 5/9 and an offset of
        /// -160/9: 212 * 5/9 - 160/9 = 100. Kelvin needs a scale of 1 and an offset of -273.15.
        /// </summary>
        private readonly double scale;
        private readonly double offset;

        internal TemperatureUnit(int value, string symbol, string display, double scale, double offset, params string[] spellings)
            : base(value, symbol, display, spellings)
        {
            this.scale = scale;
            this.offset = offset;
        }

        public static Unit C
        {
            // These go through Unit.Parse, not the temperature-only Parse below, so the code alone
            // decides which unit comes back.
            get { return Unit.Parse(1001); }
        }

        public static Unit F
        {
            get { return Unit.Parse(1002); }
        }

        public static Unit K
        {
            get { return Unit.Parse(1000); }
        }

        public static new Unit Parse(string s)
        {
            Unit unit;
            // On no match the result is whatever TryFind leaves in unit.
            TryFind(s, u => u is TemperatureUnit, out unit);
            return unit;
        }

        public static bool IsUnit(string s)
        {
            // True only when Parse yields a TemperatureUnit.
            return IsUnit(Parse(s));
        }

        public static bool IsUnit(Unit unit)
        {
            return unit is TemperatureUnit;
        }

        internal double ToCelsius(double value)
        {
            return value * scale + offset;
        }

        internal double FromCelsius(double celsius)
        {
            // A scale of 0 divides by zero here and gives infinity or NaN, not an exception.
            return (celsius - offset) / scale;
        }
    }

    /// <summary>
    /// A temperature.
    /// </summary>
    public class Temperature : PhysicalQuantity
    {
        public Temperature()
            : this(double.NaN, Unit.unknown)
        {
        }

        public Temperature(double value, Unit unit)
            : base(value, unit)
        {
        }

        /// <summary>A new temperature with no value and no unit.</summary>
        public static Temperature Empty
        {
            // A fresh instance on every get, so changing one never changes another.
            get { return new Temperature(); }
        }

        /// <summary>
        /// The temperature in another unit, e.g. 100 ℃ to 212 ℉. When either unit is not a
        /// temperature unit the value is returned as it is.
        /// </summary>
        public static Temperature ConvertTo(Temperature temperature, Unit unit)
        {
            // A null temperature throws NullReferenceException here.
            TemperatureUnit from = temperature.Unit as TemperatureUnit;
            TemperatureUnit to = unit as TemperatureUnit;
            // Even unconverted, the result is a new object, never the one passed in.
            if (from == null || to == null)
                return new Temperature(temperature.Value, temperature.Unit);
            // The same unit skips the Celsius round trip, so the value comes back unchanged by
            // rounding.
            if (from == to)
                return new Temperature(temperature.Value, to);
            // E.g. 100 ℃ to ℉: it is 100 in Celsius, then (100 + 160/9) / (5/9) = 212.
            return new Temperature(to.FromCelsius(from.ToCelsius(temperature.Value)), to);
        }
    }

    public class TemperatureRange : PhysicalQuantityRange
    {
        public TemperatureRange(double lowerValue, double upperValue, Unit unit)
            : base(lowerValue, upperValue, unit)
        {
        }
    }

    /// <summary>
    /// A relative humidity unit.
    /// </summary>
    public class HumidityUnit : Unit
    {
        internal HumidityUnit(int value, string symbol, params string[] spellings)
            : base(value, symbol, null, spellings)
        {
        }

        public static bool IsUnit(string s)
        {
            Unit unit;
            // Only HumidityUnit instances match.
            return TryFind(s, u => u is HumidityUnit, out unit);
        }

        public static bool IsUnit(Unit unit)
        {
            return unit is HumidityUnit;
        }
    }

    public class Humidity : PhysicalQuantity
    {
        public Humidity(double value, Unit unit)
            : base(value, unit)
        {
        }
    }
}
