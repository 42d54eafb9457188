using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Selbera.Comm.Data.Common
{
    /// <summary>
    /// Reads instrument replies.
    /// </summary>
    public static class iAnalyzer
    {
        /// <summary>Invariant culture, whatever the machine's culture.</summary>
        public static bool ICStringToDouble(string icStr, out double value)
        {
            value = 0;
            if (string.IsNullOrEmpty(icStr))
                return false;
            return double.TryParse(icStr, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Rounds halves away from zero, in decimal so that 2.345 gives 2.35. A value decimal cannot
        /// hold (NaN, infinity, huge) comes back as it is.
        /// </summary>
        public static double Round(double value, int digits)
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

        /// <summary>
        /// "PGC-HOST V0.0.4.10" gives prefix "PGC-HOST" and 0.0.4.10. Text with no version number
        /// gives an empty prefix.
        /// </summary>
        public static iVersion SELVENOVersionToiVersion(string text)
        {
            SELVENOVersion version = new SELVENOVersion();
            if (!version.Parse(text))
                return new iVersion("", 0, 0, 0, 0);
            int[] numbers = new int[4];
            string[] parts = version.Version.Split('.');
            for (int i = 0; i < parts.Length && i < numbers.Length; i++)
                int.TryParse(parts[i], out numbers[i]);
            return new iVersion(version.Prefix, numbers[0], numbers[1], numbers[2], numbers[3]);
        }
    }

    /// <summary>
    /// A version text of the instruments: a name, then the version number, optionally after "V",
    /// e.g. "PGC-HOST V0.0.4.10" or "HPC810".
    /// </summary>
    public class SELVENOVersion
    {
        private static readonly Regex pattern = new Regex(@"^(.*?)[\s_\-]*[Vv]?(\d+(?:\.\d+)*)\s*$");

        public string Prefix { get; private set; }

        public string Version { get; private set; }

        public bool Parse(string text)
        {
            Match match = pattern.Match(text ?? "");
            if (!match.Success)
                return false;
            Prefix = match.Groups[1].Value.Trim();
            Version = match.Groups[2].Value;
            return true;
        }
    }

    /// <summary>
    /// An instrument version: a prefix naming the firmware and four numbers. Comparisons use the
    /// numbers only.
    /// </summary>
    public class iVersion
    {
        private readonly int[] numbers;

        public iVersion(string prefix, int major, int minor, int build, int revision)
        {
            this.Prefix = prefix;
            this.numbers = new[] { major, minor, build, revision };
        }

        public string Prefix { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} V{1}", Prefix, string.Join(".", numbers)).Trim();
        }

        private static int Compare(iVersion a, iVersion b)
        {
            for (int i = 0; i < a.numbers.Length; i++)
            {
                if (a.numbers[i] != b.numbers[i])
                    return a.numbers[i].CompareTo(b.numbers[i]);
            }
            return 0;
        }

        public static bool operator <=(iVersion a, iVersion b)
        {
            return Compare(a, b) <= 0;
        }

        public static bool operator >=(iVersion a, iVersion b)
        {
            return Compare(a, b) >= 0;
        }
    }
}
