/*
 * Plain pair of a name string and a unit string.
 */
namespace BrareLia.BizLogic
{
    public class NameUnit
    {
        public string Name { get; set; }
        public string Unit { get; set; }
    }
}
