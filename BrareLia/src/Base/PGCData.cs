/*
 * Parses one text record of a pressure log into typed values and groups such records into a file
 * object. CreateInstance splits the pressure text into a number and a unit using the PRESUnit
 * table, and classifies the secondary value by markers found in its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrareLia.Base
{
    public class PGCFile
    {
        public string Name;
        public string Number;
        public string Scale;
        public int Count;
        public void Delete()
        {
            // Clears the readings and the count but keeps Name, Number and Scale.
            this.Count = 0;
            this.Items.Clear();
        }

        public List<iPGCData> Items = new List<iPGCData>();
    }

    public class iPGCData
    {
        public DateTime DataTime;


        public string PV;
        public string PVUnit;

        public SecondaryVarType SVType;
        public string SV;
        public string SVUnit;

        public static iPGCData CreateInstance(string timeText, string pvText, string svText)
        {
            iPGCData data = new iPGCData();
            timeText = timeText.Trim().ToUpper();
            pvText = pvText.Trim().ToUpper();
            svText = svText.Trim().ToUpper();

            string unitText = string.Empty;

            // Text longer than five characters loses its first five before parsing; if TryParse
            // fails, DataTime is left at DateTime.MinValue.
            timeText = timeText.Remove(0, timeText.Length > 5 ? 5 : 0).Trim();
            DateTime.TryParse(timeText, out data.DataTime);

            for (int i = 0; i < pvText.Length; i++)
            {
                // The unit starts at the first letter: "12.5KPA" gives PV "12.5" and unit "KPA",
                // which matches the kPa entry's alias, so PVUnit becomes "kPa". With no letter, PV
                // and PVUnit stay null and unitText stays empty; an unknown unit leaves PVUnit
                // null.
                if (pvText[i] >= 'A' && pvText[i] <= 'Z')
                {
                    unitText = pvText.Substring(i, pvText.Length - i);
                    data.PV = pvText.Replace(unitText, string.Empty);
                    for (int j = 0; j < PRESUnit.Items.Length; j++)
                    {
                        if (unitText.Equals(PRESUnit.Items[j].Name.ToUpper())
                            || unitText.Equals(PRESUnit.Items[j].Alias.ToUpper()))
                        {
                            data.PVUnit = PRESUnit.Items[j].Name;
                            break;
                        }
                    }
                    break;
                }
            }

            // Checks run in this order on the uppercased text and the first match wins: "SW" is a
            // switch ("OFF" gives Open, anything else Closed), then "MA", then "V", then the PV
            // unit text (leakage in the PV unit), otherwise a temperature with trailing '?' and
            // '℃' trimmed. For example "4.00MA" gives SV "4.00" in mA.
            if (svText.Contains("SW"))
            {
                data.SVType = SecondaryVarType.LimitSwitch;
                data.SV = svText.Contains("OFF") ? "Open" : "Closed";
                data.SVUnit = string.Empty;
            }
            else if (svText.Contains("MA"))
            {
                data.SVType = SecondaryVarType.mA;
                data.SV = svText.Replace("MA", string.Empty);
                data.SVUnit = "mA";
            }
            else if (svText.Contains("V"))
            {
                data.SVType = SecondaryVarType.Volts;
                data.SV = svText.Replace("V", string.Empty);
                data.SVUnit = "V";
            }
            else if (unitText.Length > 0 && svText.Contains(unitText))
            {
                data.SVType = SecondaryVarType.Leakage;
                data.SV = svText.Replace(unitText, string.Empty);
                data.SVUnit = data.PVUnit;
            }
            else
            {
                data.SVType = SecondaryVarType.Temperature;
                svText = svText.TrimEnd(new char[] { '?', '℃' });
                data.SV = svText;
                data.SVUnit = "degC";
            }
            return data;
        }
        
    }
}
