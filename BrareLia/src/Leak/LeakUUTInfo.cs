/*
 * Model, serial number and measuring range of the tested device. The range bounds are
 * non-nullable, so a new object starts them at 0.
 */
namespace BrareLia.Leak
{
    public class LeakUUTInfo
    {
        public string ID { get; set; }
        public string Model { get; set; }
        public string SN { get; set; }
        public double RangeUp { get; set; }
        public double RangeDown { get; set; }
        public string RangeUnit { get; set; }
        public string Unit { get; set; }
        public string LeakModel_ID { get; set; }
    }
}
