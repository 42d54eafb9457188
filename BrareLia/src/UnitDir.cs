/*
 * Maps ushort unit codes to display symbols and computes scale factors between codes of the same
 * electrical quantity. The static constructor fills the public Dic once, before the class is first
 * used. GetMultiplier does not read Dic; it uses only the three private code lists and its own
 * switch tables. It gives each code a scale relative to a base unit of its group and divides the
 * source scale by the target scale, returning 1 when the codes share no group.
 */
using System;
using System.Collections.Generic;

namespace BrareLia
{
    /// <summary>
    /// 单位字典
    /// </summary>
    public class UnitDir
    {
        /// <summary>
        /// Code-to-symbol lookup filled by the static constructor; a key added twice there would
        /// make Add throw, and the type would then fail to initialize.
        /// </summary>
        public static Dictionary<ushort, string> Dic = new Dictionary<ushort, string>();

        /// <summary>
        /// Current codes (μA, mA and A in Dic); a pair is scaled only when both codes sit in the
        /// same list.
        /// </summary>
        static List<int> unitList1 = new List<int>() { 1212, 1211, 1209 };

        /// <summary>
        /// Voltage codes (mV and V in Dic).
        /// </summary>
        static List<int> unitList2 = new List<int>() { 1243, 1240 };

        /// <summary>
        /// Resistance codes (Ω, kΩ and MΩ in Dic).
        /// </summary>
        static List<int> unitList3 = new List<int>() { 1281, 1284, 1283 };

        static UnitDir()
        {
            Dic.Add(1211, "mA");
            Dic.Add(1212, "μA");
            Dic.Add(1209, "A");
            Dic.Add(1240, "V");
            Dic.Add(1243, "mV");
            Dic.Add(1281, "Ω");
            Dic.Add(1284, "kΩ");
            Dic.Add(1283, "MΩ");
            Dic.Add(1000, "K");
            Dic.Add(1001, "℃");
            Dic.Add(1002, "℉");
            Dic.Add(1003, "°R");
            Dic.Add(999, "°Re");
            Dic.Add(1005, "°");
            Dic.Add(1342, "%");

            Dic.Add(1133, "kPa");
            Dic.Add(1130, "Pa");
            Dic.Add(1131, "GPa");
            Dic.Add(1132, "MPa");
            Dic.Add(1134, "mPa");
            Dic.Add(1135, "μPa");
            Dic.Add(1136, "hPa");
            Dic.Add(1137, "bar");
            Dic.Add(1138, "mbar");
            Dic.Add(1139, "torr");
            Dic.Add(1140, "atm");
            Dic.Add(1141, "psi");
            Dic.Add(1142, "psia");
            Dic.Add(1144, "gf/cm2");
            Dic.Add(1145, "kgf/cm2");
            Dic.Add(1147, "inH2O@4°C");
            Dic.Add(1148, "inH2O@68°F");
            Dic.Add(1150, "mmH2O@4°C");
            Dic.Add(1151, "mmH2O@20°C");
            Dic.Add(1153, "ftH2O@4°C");
            Dic.Add(1154, "ftH2O@68°F");
            Dic.Add(1156, "inHg@0°C");
            Dic.Add(1158, "mmHg@0°C");
            Dic.Add(2001, "mtorr");
            Dic.Add(2002, "b/ft2");
            Dic.Add(2003, "tsi");
            Dic.Add(2004, "psf");
            Dic.Add(2005, "inH2O@60°F");
            Dic.Add(2006, "ftH2O@60°F");
            Dic.Add(2007, "cmH2O@4°C");
            Dic.Add(2008, "mH2O@4°C");
            Dic.Add(2009, "cmHg@0°C");
            Dic.Add(2010, "mHg@0°C");
            Dic.Add(2011, "kgf/m2");
        }

        /// <summary>
        /// Returns the factor that turns a reading in sourceUnit into one in targetUnit. For
        /// example, 1209 (A, scale 1000) to 1212 (μA, scale 0.001) gives 1000 / 0.001 = 1,000,000.
        /// Equal codes give 1.
        /// </summary>
        public static double GetMultiplier(ushort sourceUnit, ushort targetUnit)
        {
            double sourceUnitValue;
            double targetUnitValue;
            // Both codes must share one list; mixing groups, such as a current code with a voltage
            // code, falls through to the final return.
            if (unitList1.Contains(sourceUnit) && unitList1.Contains(targetUnit))
            {
                switch (sourceUnit)
                {
                    // Current scales are relative to mA.
                    case 1211:
                        sourceUnitValue = 1; break;
                    case 1212:
                        sourceUnitValue = 0.001; break;
                    case 1209:
                        sourceUnitValue = 1000; break;
                    default: sourceUnitValue = 1; break;
                }

                switch (targetUnit)
                {
                    case 1211:
                        targetUnitValue = 1; break;
                    case 1212:
                        targetUnitValue = 0.001; break;
                    case 1209:
                        targetUnitValue = 1000; break;
                    default: targetUnitValue = 1; break;
                }
                return sourceUnitValue / targetUnitValue;
            }
            else if (unitList2.Contains(sourceUnit) && unitList2.Contains(targetUnit))
            {
                switch (sourceUnit)
                {
                    // Voltage scales are relative to V, so 1243 (mV) to 1240 (V) gives 0.001 / 1 =
                    // 0.001.
                    case 1240:
                        sourceUnitValue = 1; break;
                    case 1243:
                        sourceUnitValue = 0.001; break;
                    default: sourceUnitValue = 1; break;
                }
                switch (targetUnit)
                {
                    case 1240:
                        targetUnitValue = 1; break;
                    case 1243:
                        targetUnitValue = 0.001; break;
                    default: targetUnitValue = 1; break;
                }
                return sourceUnitValue / targetUnitValue;
            }
            else if (unitList3.Contains(sourceUnit) && unitList3.Contains(targetUnit))
            {
                switch (sourceUnit)
                {
                    // Resistance scales are relative to kΩ, so 1283 (MΩ) to 1281 (Ω) gives 1000 /
                    // 0.001 = 1,000,000.
                    case 1281:
                        sourceUnitValue = 0.001; break;
                    case 1284:
                        sourceUnitValue = 1; break;
                    case 1283:
                        sourceUnitValue = 1000; break;
                    default: sourceUnitValue = 1; break;
                }
                switch (targetUnit)
                {
                    case 1281:
                        targetUnitValue = 0.001; break;
                    case 1284:
                        targetUnitValue = 1; break;
                    case 1283:
                        targetUnitValue = 1000; break;
                    default: targetUnitValue = 1; break;
                }
                return sourceUnitValue / targetUnitValue;
            }
            // Mixed groups and codes outside the three lists, such as the pressure and temperature
            // codes in Dic, leave the value unscaled.
            return 1;
        }



    }


}
