using System.Globalization;

namespace Selbera.Domain
{
    /// <summary>
    /// A value with its unit.
    /// </summary>
    public class PhysicalQuantity
    {
        public PhysicalQuantity(double value, Unit unit)
        {
            this.Value = value;
            this.Unit = unit;
        }

        public double Value { get; set; }

        public Unit Unit { get; set; }

        /// <summary>"value symbol", the value in invariant culture, e.g. "101.3 kPa".</summary>
        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture) + " " + Unit;
        }
    }

    /// <summary>
    /// A lower and an upper value in one unit.
    /// </summary>
    public class PhysicalQuantityRange
    {
        public PhysicalQuantityRange(double lowerValue, double upperValue, Unit unit)
        {
            this.LowerValue = lowerValue;
            this.UpperValue = upperValue;
            this.Unit = unit;
        }

        public double LowerValue { get; set; }

        public double UpperValue { get; set; }

        public Unit Unit { get; set; }
    }
}
