/*
 * Timing and readings of one test run. The log times span sample capture, the leak times and start
 * and end values bound the latest interval, and RepeatValue stores every interval as a Base64
 * serialized list.
 */
using System;

namespace BrareLia.Leak
{
    public class LeakProgressData
    {
        public string ID { get; set; }
        public DateTime LogStartTime { get; set; }
        public DateTime? LogEndTime { get; set; }
        public DateTime? LeakStartTime { get; set; }
        public DateTime? LeakEndTime { get; set; }
        public double? WaitTimeS { get; set; }
        public string StartValue { get; set; }
        public string EndValue { get; set; }
        public string StartTemperature { get; set; }
        public string EndTemperature { get; set; }
        public string LeakModel_ID { get; set; }
        public string RepeatValue { get; set; }
        public bool IsRepeat { get; set; }
    }
}
