using System;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// A single stored pressure sample with its unit and temperature, belonging to the record named
    /// by RecordID. Pressure and Temperature are kept as text, not as numbers.
    /// </summary>
    public class LogIIPressure
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 记录ID
        /// </summary>
        public string RecordID { get; set; }

        public int MeasureID { get; set; }

        /// <summary>
        /// 压力值
        /// </summary>
        public string Pressure { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 采集时间
        /// </summary>
        public DateTime CollectTime { get; set; }

        public string Temperature { get; set; }
    }
}
