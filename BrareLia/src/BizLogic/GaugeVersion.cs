/*
 * Holds a version string stored in upper case with every "DPG1" removed. It derives integer major
 * and minor numbers from the first two dot-separated parts of that string, and returns -1 when a
 * part is missing or cannot be parsed.
 */
using System;
using System.Linq;

namespace BrareLia.BizLogic
{
    public class GaugeVersion
    {
        /// <summary>
        /// Starts empty, so Major and Minor return -1 until Text is set, because splitting "" gives
        /// one part.
        /// </summary>
        string text = string.Empty;
        public string Text
        {
            get{
                return text;
            }
            set
            {
                // Uppercasing first makes the removal case-insensitive, e.g. "dpg1v1.23" is stored
                // as "V1.23".
                text = value.ToUpper().Replace("DPG1", "");
            }
        }

        public int Major
        {
            get {
                var texts = Text.Split('.');
                if (texts == null || texts.Length < 2)
                    return -1;

                // Only the last two characters of the first part are kept, so for "V012.345" the
                // text "012" becomes "12" and Major is 12.
                string text0 = texts[0].Replace("V", "").Replace("B", "");
                if (text0.Length > 2)
                {
                    text0 = text0.Substring(text0.Length - 2, 2);
                }
                int result = 0;
                if (int.TryParse(text0, System.Globalization.NumberStyles.Any, new System.Globalization.CultureInfo("zh-cn"), out result))
                    return result;
                return -1;
            }
        }
        public int Minor
        {
            get
            {
                var texts = Text.Split('.');
                if (texts == null || texts.Length < 2)
                    return -1;
                string text1 = texts[1];
                if (text1.Length > 2)
                {
                    // Only the first two characters of the second part are kept, so "345" gives a
                    // Minor of 34.
                    text1 = text1.Substring(0, 2);
                }
                int result = 0;
                if (int.TryParse(text1, System.Globalization.NumberStyles.Any, new System.Globalization.CultureInfo("zh-cn"), out result))
                    return result;
                return -1;
            }
        }

        public GaugeVersion()
        {
        }
        public GaugeVersion(string text)
        {
            Text = text;
        }
        public override string ToString()
        {
            return Text;
        }
    }
}
