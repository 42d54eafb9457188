using System;

namespace BrareLia.BizLogic.Structs
{
    /// <summary>
    /// One sampled pressure value of a high speed run, linked to its record and measure settings by
    /// ID.
    /// </summary>
    public class LogIIHignSpeedPressure
    {
        /// <summary>
        /// ref_pressure数据Id
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// record测定数据Id
        /// </summary>
        public string RecordID { get; set; }

        /// <summary>
        /// SetMeasure设置id
        /// </summary>
        public int MeasureID { get; set; }

        /// <summary>
        /// 采集次数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 压力值
        /// </summary>
        public string value { get; set; }

        /// <summary>
        /// 采集时刻s
        /// </summary>
        public DateTime CollectTime { get; set; }
    }
}
