/*
 * Holds one fixed list of units filled by the static constructor: pressure, temperature, humidity,
 * current, voltage, resistance and a few plain units, each with an instrument code, a symbol, a
 * display text and extra spellings. Lookups by text or by code both go through TryFind, whose kind
 * predicate lets a caller limit the search to one kind of unit. Parse and TryParse pass a
 * predicate that accepts every unit. A failed lookup always yields the shared unknown instance,
 * never null.
 */
using System;
using System.Collections.Generic;
using Selbera.Domain.Electricity;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;

namespace Selbera.Domain
{
    /// <summary>
    /// A unit of measure. Value is the instrument unit code (the same codes as BrareLia.UnitDir).
    /// Every unit exists once, so units compare by reference. Parse accepts the symbol, the display
    /// text and the other spellings the instruments and the program use; an exact match wins over
    /// a match that ignores case, so "mPa" stays millipascal while "MPA" is megapascal.
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// Find returns the first match, so list order decides which unit wins when two entries
        /// share a code or a spelling under the same comparison.
        /// </summary>
        private static readonly List<Unit> units = new List<Unit>();
        /// <summary>
        /// Array.Exists in IsSpelledAs needs this array to be non-null; a constructor call with no
        /// extra spellings passes an empty array.
        /// </summary>
        private readonly string[] spellings;

        /// <summary>
        /// Internal, so only this assembly can create units; the pressure, temperature and other
        /// unit subclasses call it.
        /// </summary>
        internal Unit(int value, string symbol, string display, params string[] spellings)
        {
            this.Value = value;
            this.Symbol = symbol;
            // A null display falls back to the symbol, as for "%" and "°".
            this.Display = display ?? symbol;
            this.spellings = spellings;
        }

        static Unit()
        {
            // unknown is never added to the list, so neither TryFind finds it by code or text; its
            // empty symbol could not match anyway, because blank text is rejected first.
            unknown = new Unit(65535, "", "Unknown");
            // Pressure: the number of units in 1 kPa. The first eleven agree with
            // BrareLia.BizLogic.PressureConversion, names and aliases included.
            units.AddRange(new Unit[]
            {
                new PressureUnit(1130, "Pa", 1000),
                new PressureUnit(1133, "kPa", 1),
                new PressureUnit(1132, "MPa", 0.001),
                new PressureUnit(1141, "psi", 0.1450377),
                new PressureUnit(1137, "bar", 0.01),
                new PressureUnit(1138, "mbar", 10),
                new PressureUnit(1156, "inHg", 0.2953, "inHg 0℃", "inHg@0°C"),
                new PressureUnit(1158, "mmHg", 7.50062, "HG", "mmHg 0℃", "mmHg@0°C"),
                new PressureUnit(1147, "inH2O", 4.01463, "inH20 4℃", "inH2O@4°C"),
                new PressureUnit(1150, "mmH2O", 101.97448, "H2O", "mmH2O 4℃", "mmH2O@4°C"),
                new PressureUnit(1145, "kgf/cm2", 0.010197, "KGF"),
                new PressureUnit(1131, "GPa", 1e-6),
                new PressureUnit(1134, "mPa", 1e6),
                new PressureUnit(1135, "μPa", 1e9),
                new PressureUnit(1136, "hPa", 10),
                new PressureUnit(1139, "torr", 7.500617),
                new PressureUnit(1140, "atm", 0.009869233),
                new PressureUnit(1142, "psia", 0.1450377),
                new PressureUnit(1144, "gf/cm2", 10.19716),
                new PressureUnit(1148, "inH2O@68°F", 4.021842),
                new PressureUnit(1151, "mmH2O@20°C", 102.1548),
                new PressureUnit(1153, "ftH2O@4°C", 0.3345619),
                new PressureUnit(1154, "ftH2O@68°F", 0.3351535),
                new PressureUnit(2001, "mtorr", 7500.617),
                new PressureUnit(2004, "psf", 20.88543),
                new PressureUnit(2005, "inH2O@60°F", 4.018601),
                new PressureUnit(2006, "ftH2O@60°F", 0.3348834),
                new PressureUnit(2007, "cmH2O@4°C", 10.19745),
                new PressureUnit(2008, "mH2O@4°C", 0.1019745),
                new PressureUnit(2009, "cmHg@0°C", 0.7500616),
                new PressureUnit(2010, "mHg@0°C", 0.007500616),
                new PressureUnit(2011, "kgf/m2", 101.9716),
                // Temperature: Celsius = value * scale + offset.
                new TemperatureUnit(1001, "℃", "°C", 1, 0, "degC"),
                new TemperatureUnit(1002, "℉", "°F", 5.0 / 9, -160.0 / 9),
                new TemperatureUnit(1000, "K", "K", 1, -273.15),
                new TemperatureUnit(1003, "°R", "°R", 5.0 / 9, -273.15),
                new TemperatureUnit(999, "°Re", "°Re", 1.25, 0),
                new HumidityUnit(1375, "%RH"),
                new Unit(1342, "%", null),
                new Unit(1005, "°", null),
                new CurrentUnit(1211, "mA"),
                new CurrentUnit(1212, "μA"),
                new CurrentUnit(1209, "A"),
                new VoltageUnit(1240, "V"),
                new VoltageUnit(1243, "mV"),
                new ResistanceUnit(1281, "Ω"),
                new ResistanceUnit(1284, "kΩ"),
                new ResistanceUnit(1283, "MΩ"),
                // Switch channels have no instrument code.
                new Unit(-1, "SW", null),
            });
        }

        /// <summary>
        /// One shared instance, so callers such as Pressure.IsEmpty can test it with ==.
        /// </summary>
        public static Unit unknown { get; private set; }

        /// <summary>Instrument unit code.</summary>
        public int Value { get; private set; }

        public string Symbol { get; private set; }

        /// <summary>Text shown next to a value; the symbol except for °C and °F.</summary>
        public string Display { get; private set; }

        public override string ToString()
        {
            // The symbol rather than the display text, so PhysicalQuantity.ToString writes text
            // that TryParse reads back, e.g. "101.325 kPa".
            return Symbol;
        }

        /// <summary>An unknown name gives Unit.unknown.</summary>
        public static Unit Parse(string s)
        {
            Unit unit;
            // The result flag is not needed: on failure the out value is already unknown.
            TryParse(s, out unit);
            return unit;
        }

        /// <summary>An unknown code gives Unit.unknown.</summary>
        public static Unit Parse(int value)
        {
            Unit unit;
            TryFind(value, u => true, out unit);
            return unit;
        }

        public static bool TryParse(string s, out Unit unit)
        {
            return TryFind(s, u => true, out unit);
        }

        internal static bool TryFind(string s, Predicate<Unit> kind, out Unit unit)
        {
            // Set before any return, so the out value is unknown on blank or unmatched text.
            unit = unknown;
            if (string.IsNullOrWhiteSpace(s))
                return false;
            s = s.Trim();
            // Exact pass first, then an ignore-case pass. "mPa" hits millipascal in the exact pass
            // even though MPa comes earlier in the list. "MPA" matches nothing exactly; in the
            // second pass it matches both MPa and mPa, and MPa wins because it is listed first.
            foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                // The kind filter runs before the spelling check, so a spelling that belongs to a
                // unit of another kind is skipped rather than returned.
                Unit found = units.Find(u => kind(u) && u.IsSpelledAs(s, comparison));
                if (found != null)
                {
                    unit = found;
                    return true;
                }
            }
            return false;
        }

        internal static bool TryFind(int value, Predicate<Unit> kind, out Unit unit)
        {
            // A code that is not in the list, or that belongs to a unit the predicate rejects,
            // falls back to unknown.
            unit = units.Find(u => u.Value == value && kind(u)) ?? unknown;
            return unit != unknown;
        }

        private bool IsSpelledAs(string s, StringComparison comparison)
        {
            // A unit matches by its symbol, its display text or any extra spelling; ℃ matches "℃",
            // "°C" and "degC".
            return string.Equals(Symbol, s, comparison) || string.Equals(Display, s, comparison)
                || Array.Exists(spellings, x => string.Equals(x, s, comparison));
        }
    }
}
