/*
 * Lists the supported pressure units with a canonical name, the alias as read from devices, a
 * display label and a conversion factor, and maps incoming unit text onto the canonical names.
 */
using System;

namespace BrareLia.Base
{
    /// <summary>
    /// 实时压力的单位
    /// <remarks>兼容DPMS525的单位类型</remarks>
    /// </summary>
    public class PRESUnit
    {
        public string Name;
        public string Alias; //别名--从设备读取的PV单位和Header的PV表示为别名
        public string Official;
        /// <summary>
        /// Amount of this unit that equals 1 kPa, so a kPa reading is multiplied by it: 100 kPa ×
        /// 0.01 gives 1 bar, and 100 kPa × 0.1450377 gives about 14.5 psi.
        /// </summary>
        public double Coefficient;

        public PRESUnit(string name, string alias, string official, double coefficient)
        {
            this.Name = name;
            this.Alias = alias;
            this.Official = official;
            this.Coefficient = coefficient;
        }

        /// <summary>
        /// Compares value with each Name and Alias ignoring case and returns the first matching
        /// entry's Name, so "KPA" or "kpa" gives "kPa". Unmatched text is returned unchanged; value
        /// must not be null.
        /// </summary>
        public static string Replace(string value)
        {
            for (int j = 0; j < Items.Length; j++)
            {
                if (value.ToUpper().Equals(Items[j].Name.ToUpper())
                    || value.ToUpper().Equals(Items[j].Alias.ToUpper()))
                {
                    return Items[j].Name;
                }
            }
            return value;
        }

        /// <summary>
        /// kPa为基准
        /// </summary>
        public static PRESUnit[] Items = new PRESUnit[]{
            new PRESUnit("Pa","PA","Pa",1000),
            new PRESUnit("kPa","KPA","kPa",1),
            new PRESUnit("MPa","MPA","MPa",1.0/1000),
            new PRESUnit("psi","PSI","psi",0.1450377),
            new PRESUnit("bar","BAR","bar",0.01),
            new PRESUnit("mbar","MBAR","mbar",10),
            new PRESUnit("inHg","INHG","inHg 0℃",0.2952998),
            new PRESUnit("mmHg","HG","mmHg 0℃",7.500615758),
            new PRESUnit("inH2O","INH2O","inH20 4℃",4.01463),
            new PRESUnit("mmH2O","H2O","mmH2O 4℃",101.9716213),
            new PRESUnit("kgf/cm2","KGF","kgf/cm2",0.010197),
        };
    }
}
