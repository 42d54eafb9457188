namespace Selbera.Domain.Electricity
{
    public class VoltageUnit : Unit
    {
        /// <summary>
        /// Internal, so voltage units are only made inside this assembly.
        /// </summary>
        internal VoltageUnit(int value, string symbol)
            : base(value, symbol, null)
        {
        }

        public static Unit V
        {
            // Each get looks the unit up by its instrument code through Parse rather than holding
            // an instance.
            get { return Parse(1240); }
        }

        public static Unit mV
        {
            get { return Parse(1243); }
        }
    }

    public class ResistanceUnit : Unit
    {
        internal ResistanceUnit(int value, string symbol, params string[] spellings)
            : base(value, symbol, null, spellings)
        {
        }

        public static Unit Ohm
        {
            get { return Parse(1281); }
        }
    }

    public class CurrentUnit : Unit
    {
        internal CurrentUnit(int value, string symbol)
            : base(value, symbol, null)
        {
        }

        public static Unit A
        {
            get { return Parse(1209); }
        }

        public static Unit mA
        {
            get { return Parse(1211); }
        }
    }

    /// <summary>
    /// The unit of a current range (a range option is named by its upper current).
    /// </summary>
    public static class CurrentRangeUnit
    {
        public static Unit mA
        {
            // The same unit as CurrentUnit.mA, so range and current values use one unit object.
            get { return CurrentUnit.mA; }
        }
    }

    /// <summary>
    /// Frequency units have no instrument code.
    /// </summary>
    public class FrequencyUnit : Unit
    {
        /// <summary>
        /// Both carry code -1, so a frequency unit cannot be found by its code. These two fields
        /// are the only instances, because the constructor is private.
        /// </summary>
        private static readonly Unit hz = new FrequencyUnit("Hz");
        private static readonly Unit mhz = new FrequencyUnit("mHz");

        private FrequencyUnit(string symbol)
            : base(-1, symbol, null)
        {
        }

        public static Unit Hz
        {
            get { return hz; }
        }

        public static Unit mHz
        {
            get { return mhz; }
        }
    }

    public class Current : PhysicalQuantity
    {
        public Current(double value, Unit unit)
            : base(value, unit)
        {
        }
    }

    public class CurrentRange : PhysicalQuantity
    {
        /// <summary>
        /// Holds one value, not a pair: a range option is named by its upper current, e.g. 20 mA.
        /// </summary>
        public CurrentRange(double value, Unit unit)
            : base(value, unit)
        {
        }
    }

    public class Frequency : PhysicalQuantity
    {
        public Frequency(double value, Unit unit)
            : base(value, unit)
        {
        }
    }

    public class Voltage : PhysicalQuantity
    {
        public Voltage(double value, Unit unit)
            : base(value, unit)
        {
        }
    }
}
