namespace Selbera.Domain.Electricity
{
    public class VoltageUnit : Unit
    {
        internal VoltageUnit(int value, string symbol)
            : base(value, symbol, null)
        {
        }

        public static Unit V
        {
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

    public class Voltage : PhysicalQuantity
    {
        public Voltage(double value, Unit unit)
            : base(value, unit)
        {
        }
    }
}
