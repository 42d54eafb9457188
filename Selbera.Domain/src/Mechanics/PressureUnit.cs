namespace Selbera.Domain.Mechanics
{
    /// <summary>
    /// A unit of mechanics.
    /// </summary>
    public class MechanicsUnit : Unit
    {
        internal MechanicsUnit(int value, string symbol, params string[] spellings)
            : base(value, symbol, null, spellings)
        {
        }
    }

    /// <summary>
    /// A pressure unit. Parse, TryParse and IsUnit accept pressure units only.
    /// </summary>
    public class PressureUnit : MechanicsUnit
    {
        internal PressureUnit(int value, string symbol, double perKPa, params string[] spellings)
            : base(value, symbol, spellings)
        {
            // A value of v kPa is v * PerKPa in this unit; with a PerKPa of 1000, 2 kPa is 2000.
            this.PerKPa = perKPa;
        }

        /// <summary>Number of this unit in 1 kPa.</summary>
        internal double PerKPa { get; private set; }

        /// <summary>The instrument unit code that commands carry.</summary>
        public int ValueNumber
        {
            get { return Value; }
        }

        public static Unit Pa
        {
            get { return Parse(1130); }
        }

        public static Unit kPa
        {
            get { return Parse(1133); }
        }

        /// <summary>
        /// The new keyword hides Unit.Parse, so a call made through Unit gets the unfiltered
        /// lookup. On no match this returns what TryParse left in unit.
        /// </summary>
        public static new Unit Parse(string s)
        {
            Unit unit;
            TryParse(s, out unit);
            return unit;
        }

        public static new Unit Parse(int value)
        {
            Unit unit;
            TryParse(value, out unit);
            return unit;
        }

        public static new bool TryParse(string s, out Unit unit)
        {
            // Only PressureUnit instances match, so a known unit of another kind fails.
            return TryFind(s, u => u is PressureUnit, out unit);
        }

        public static bool TryParse(int value, out Unit unit)
        {
            return TryFind(value, u => u is PressureUnit, out unit);
        }

        public static bool IsUnit(string s)
        {
            Unit unit;
            return TryParse(s, out unit);
        }

        public static bool IsUnit(Unit unit)
        {
            // A null unit gives false.
            return unit is PressureUnit;
        }
    }
}
