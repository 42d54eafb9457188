/*
 * One timestamped reading, with value and temperature kept as text, linked to its record through
 * LeakModel_ID.
 */
using System;

namespace BrareLia.Leak
{
    public class LeakData
    {
        public string ID { get; set; }
        public DateTime DateTime { get; set; }
        public string Value { get; set; }
        public string Temperature { get; set; }
        public string LeakModel_ID { get; set; }
    }
}
