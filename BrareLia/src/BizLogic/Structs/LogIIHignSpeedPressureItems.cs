/*
 * Holds one batch of high-speed pressure values as strings, with their count, unit, and collection
 * start and end times, in a serializable form.
 */
using System;
using System.Collections.Generic;

namespace BrareLia.BizLogic.Structs
{
    [Serializable]
    public class LogIIHignSpeedPressureItems
    {
        /// <summary>
        /// 采集次数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// This is a public field, not a property, and it is not initialized. It stays null until a
        /// caller assigns a list.
        /// </summary>
        public System.Collections.Generic.List<string> HignSpeedPressures;

        /// <summary>
        /// 采集起始时刻
        /// </summary>
        public DateTime StartCollectTime { get; set; }

        /// <summary>
        /// 采集结束时刻
        /// </summary>
        public DateTime EndCollectTime { get; set; }
    }
}
