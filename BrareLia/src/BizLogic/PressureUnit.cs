/*
 * Describes one pressure unit by its name, alias and official name, a coefficient paired with a
 * reference unit name, and a flag for system units. The parameterless constructor and the public
 * settable properties let XmlSerializer build instances one property at a time. ToString returns
 * Name, so lists and combo boxes show that text.
 */
namespace BrareLia.BizLogic
{
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    /// <summary>
    /// Specify a pressure unit by its official name, used pluginable.
    /// </summary>
    public class PressureUnit
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public string OfficialName { get; set; }
        public decimal Coefficient { get; set; }
        public string ReferenceUnit { get; set; }
        public bool IsSystemUnit { get; set; }

        public PressureUnit() { }

        public PressureUnit(string name, string alias, string officialName, decimal coefficient, string referenceUnitName, bool systemUnit)
        {
            this.Name = name;
            this.Alias = alias;
            this.OfficialName = officialName;
            this.Coefficient = coefficient;
            this.ReferenceUnit = referenceUnitName;
            this.IsSystemUnit = systemUnit;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
