/*
 * The root of a leak-test record: its ID plus the setting, UUT info, progress, result and sample
 * objects that are loaded around it.
 */
using System.Collections.Generic;

namespace BrareLia.Leak
{
    public class LeakModel
    {
        public string ID { get; set; }
        public List<LeakData> DataList { get; set; }
        public LeakSetting Setting { get; set; }
        public LeakUUTInfo UUTInfo { get; set; }
        public LeakProgressData ProgressData { get; set; }
        public LeakResultData ResultData { get; set; }
    }
}
