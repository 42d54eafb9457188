// Stand-in support: reads the attached-instruments file (Attached.ini, see stubs/Attached/README.md)
// that says which instruments are attached to this machine, and gives their drifting reading. Linked into
// every stand-in that reports attached devices; no file means nothing is attached.
using System;
using System.Collections.Generic;
using System.IO;

namespace StandIns
{
    internal static class AttachedInstruments
    {
        /// <summary>
        /// $ATTACHED_INI, else Attached.ini in the program's folder.
        /// </summary>
        public static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("ATTACHED_INI");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Attached.ini") : path;
            }
        }

        /// <summary>
        /// One dictionary per [section] (key "Section" holds its name); keys are case-insensitive.
        /// </summary>
        public static List<Dictionary<string, string>> Read()
        {
            var list = new List<Dictionary<string, string>>();
            if (!File.Exists(FilePath)) return list;
            Dictionary<string, string> item = null;
            foreach (string raw in File.ReadAllLines(FilePath))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    item = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["Section"] = line.Trim('[', ']') };
                    list.Add(item);
                }
                else if (item != null && !line.StartsWith(";") && !line.StartsWith("#") && line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    item[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return list;
        }

        /// <summary>
        /// The value of key as a hexadecimal number, or -1.
        /// </summary>
        public static int Hex(Dictionary<string, string> item, string key)
        {
            return item.TryGetValue(key, out string text) && int.TryParse(text, System.Globalization.NumberStyles.HexNumber, null, out int value) ? value : -1;
        }

        /// <summary>
        /// An instrument's reading at a moment (default now): the middle of low..high, drifting ±5 % of the span over a
        /// two-minute cycle from start.
        /// </summary>
        public static double Drift(double low, double high, DateTime start, DateTime? at = null)
        {
            double seconds = ((at ?? DateTime.Now) - start).TotalSeconds;
            return Math.Round(low + (high - low) * (0.5 + 0.05 * Math.Sin(seconds * Math.PI / 60)), 3);
        }
    }
}
