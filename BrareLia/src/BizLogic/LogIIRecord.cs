using System;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// 记录实体
    /// </summary>
    public class LogIIRecord
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 记录ID
        /// </summary>
        public string RecordID { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime EndDateTime { get; set; }

        /// <summary>
        /// 仪表型号
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// 仪表序列号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 量程最小值
        /// </summary>
        public double RangeDown { get; set; }

        /// <summary>
        /// 量程最大值
        /// </summary>
        public double RangeUp { get; set; }

        /// <summary>
        /// 量程单位
        /// </summary>
        public string RangeUnit { get; set; }

        /// <summary>
        /// 采集间隔
        /// </summary>
        public string CollectInterval { get; set; }

        /// <summary>
        /// 总采集数量
        /// </summary>
        public int Counts { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        public string MaxValue { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        public string MinValue { get; set; }

        /// <summary>
        /// 平均值
        /// </summary>
        public string AvgValue { get; set; }

        /// <summary>
        /// 表计单位
        /// </summary>
        public string RealUnit { get; set; }

        /// <summary>
        /// 传感器编号
        /// </summary>
        public int SID { get; set; }

        /// <summary>
        /// 量程
        /// </summary>
        public string Range { get; set; }

        /// <summary>
        /// 记录名称
        /// </summary>
        public string RecordName { get; set; }

        /// <summary>
        /// 记录编号
        /// </summary>
        public string RecordNumber { get; set; }

        /// <summary>
        /// 有无上传
        /// </summary>
        public string IsUpload { get; set; }

        /// <summary>
        /// 压力表的前面两位+ID
        /// </summary>
        public string VirtualGaugeTypeID { get; set; }

        /// <summary>
        /// 数据绘图的压力表线条颜色
        /// </summary>
        public string PressureColor { get; set; }

        /// <summary>
        /// 数据绘图的温度表线条颜色
        /// </summary>
        public string TemperatureColor { get; set; }

        /// <summary>
        /// 检测结论 （成功 或者   失败）
        /// </summary>
        public string ResultName { get; set; }
    }
}
