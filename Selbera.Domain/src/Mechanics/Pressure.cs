using System;
using System.Globalization;

namespace Selbera.Domain.Mechanics
{
    /// <summary>
    /// A pressure. Comparisons convert the right operand into the unit of the left one.
    /// </summary>
    public class Pressure : PhysicalQuantity
    {
        public Pressure()
            : this(double.NaN, Unit.unknown)
        {
        }

        public Pressure(double value, Unit unit)
            : base(value, unit)
        {
        }

        /// <summary>A new pressure with no value and no unit.</summary>
        public static Pressure Empty
        {
            get { return new Pressure(); }
        }

        /// <summary>True for a pressure with no value or no unit, such as Empty.</summary>
        public bool IsEmpty()
        {
            return Unit == Unit.unknown || double.IsNaN(Value);
        }

        /// <summary>
        /// The same pressure in another unit. When either unit is not a pressure unit the value
        /// is returned as it is.
        /// </summary>
        public Pressure ToUnit(Unit unit)
        {
            PressureUnit from = this.Unit as PressureUnit;
            PressureUnit to = unit as PressureUnit;
            if (from == null || to == null)
                return new Pressure(Value, Unit);
            if (from == to)
                return new Pressure(Value, to);
            return new Pressure(Value / from.PerKPa * to.PerKPa, to);
        }

        /// <summary>
        /// Reads "value unit" as ToString writes it, e.g. "101.325 kPa"; the value in invariant
        /// culture.
        /// </summary>
        public static bool TryParse(string s, out Pressure pressure)
        {
            pressure = Empty;
            if (string.IsNullOrWhiteSpace(s))
                return false;
            string[] parts = s.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            double value;
            Unit unit;
            if (parts.Length < 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || !PressureUnit.TryParse(parts[1], out unit))
                return false;
            pressure = new Pressure(value, unit);
            return true;
        }

        public static bool operator ==(Pressure a, Pressure b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.Value == b.ToUnit(a.Unit).Value;
        }

        public static bool operator !=(Pressure a, Pressure b)
        {
            return !(a == b);
        }

        public static bool operator <(Pressure a, Pressure b)
        {
            return a.Value < b.ToUnit(a.Unit).Value;
        }

        public static bool operator >(Pressure a, Pressure b)
        {
            return a.Value > b.ToUnit(a.Unit).Value;
        }

        public override bool Equals(object obj)
        {
            return this == obj as Pressure;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }

    /// <summary>
    /// A pressure range.
    /// </summary>
    public class PressureRange : PhysicalQuantityRange
    {
        public PressureRange()
            : base(double.NaN, double.NaN, Unit.unknown)
        {
        }

        public PressureRange(double lowerValue, double upperValue, Unit unit)
            : base(lowerValue, upperValue, unit)
        {
        }

        public PressureRange(Pressure lower, Pressure upper)
            : this()
        {
            Create(lower, upper);
        }

        /// <summary>A new range with no values and no unit.</summary>
        public static PressureRange Empty
        {
            get { return new PressureRange(); }
        }

        public Pressure Lower
        {
            get { return new Pressure(LowerValue, Unit); }
        }

        public Pressure Upper
        {
            get { return new Pressure(UpperValue, Unit); }
        }

        public bool IsEmpty()
        {
            return Unit == Unit.unknown || double.IsNaN(LowerValue) || double.IsNaN(UpperValue);
        }

        /// <summary>Sets this range from two pressures, in the unit of the lower one.</summary>
        public void Create(Pressure lower, Pressure upper)
        {
            Unit = lower.Unit;
            LowerValue = lower.Value;
            UpperValue = upper.ToUnit(lower.Unit).Value;
        }
    }

    public static class PressureExtension
    {
        public static Pressure ToPressure(this double value, Unit unit)
        {
            return new Pressure(value, unit);
        }
    }
}
