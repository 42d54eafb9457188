/*
 * Leakage and leak rate for one record, both of which stay null until they are computed.
 */
namespace BrareLia.Leak
{
    public class LeakResultData
    {
        public string ID { get; set; }
        public double? Leakage { get; set; }
        public double? LeakRate { get; set; }
        public string LeakModel_ID { get; set; }
    }
}
