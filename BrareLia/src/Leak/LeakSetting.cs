/*
 * The parameters a leak test runs with, keyed to its record through LeakModel_ID. The nullable
 * numbers stay null when unset, and Internal is copied as text into the DataSet row's
 * CollectInterval.
 */
namespace BrareLia.Leak
{
    public class LeakSetting
    {
        public string ID { get; set; }
        public string TestName { get; set; }
        public double? SetPoint { get; set; }
        public string Unit { get; set; }
        public double? DurationTimeS { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Note { get; set; }
        /// <summary>
        /// 允许误差
        /// </summary>
        public double? AllowedErrorPercent { get; set; }
        /// <summary>
        /// 采集间隔
        /// </summary>
        public string Internal { get; set; }
        public string LeakModel_ID { get; set; }
    }
}
