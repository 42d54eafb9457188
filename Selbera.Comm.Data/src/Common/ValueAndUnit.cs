namespace Selbera.Comm.Data.Common
{
    /// <summary>
    /// A reading and the text of its unit.
    /// </summary>
    public class ValueAndUnit
    {
        public ValueAndUnit()
            : this(double.NaN, "")
        {
        }

        public ValueAndUnit(double value, string unit)
        {
            this.Value = value;
            this.Unit = unit;
        }

        /// <summary>A new reading with no value and no unit.</summary>
        public static ValueAndUnit Empty
        {
            get { return new ValueAndUnit(); }
        }

        public double Value { get; set; }

        public string Unit { get; set; }
    }
}
