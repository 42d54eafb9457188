/*
 * Holds one pressure reading, kept as text, with its record and measure identifiers, timestamp,
 * optional sampling interval, min/max/average and optional per-module values and units. It also
 * makes a JSON round-trip copy, so a reading can be edited without changing the original.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using BrareLia.BizLogic;
using BrareLia.Properties;

namespace BrareLia
{
    public class BufferPressureData
    {
        //测量编号
        public string RecordID { get; set; }
        //文件编号
        public int MeasureID { get; set; }

        public string Pressure { get; set; }

        public string Unit { get; set; }
        //温度
        public string Temperature { get; set; }
        //测量时间
        public DateTime Date { get; set; }
        //采集间隔
        public int Interval { get; set; }

        //最大值
        public string MaxValue { get; set; }
        //最小值
        public string MinValue { get; set; }
        //平均值
        public string AvgValue { get; set; }

        /// <summary>
        /// Set only by the constructor that takes module dictionaries; the other constructors leave
        /// it null.
        /// </summary>
        public Dictionary<ModuleType, string> MyModulesValue { get; set; }

        public Dictionary<ModuleType, string> MyModulesUnit { get; set; }
        /// <summary>
        /// No constructor sets this, so it stays false unless a caller assigns it.
        /// </summary>
        public bool IsLeakData { get; set; } = false;
        public BufferPressureData(){ }
        /// <summary>
        /// Leaves Interval at 0 and both module dictionaries null.
        /// </summary>
        public BufferPressureData(string rid, int mid, string p, string u, string t, DateTime date, string max, string min, string avg)
        {
            this.RecordID = rid; this.MeasureID = mid; this.Pressure = p; this.Unit = u; this.Temperature = t; this.Date = date;
            this.MaxValue = max; this.MinValue = min; this.AvgValue = avg;
        }

        /// <summary>
        /// Same as the nine-argument form, but also records the sampling interval.
        /// </summary>
        public BufferPressureData(string rid, int mid, string p, string u, string t, DateTime date, string max, string min, string avg, int interval)
        {
            this.RecordID = rid; this.MeasureID = mid; this.Pressure = p; this.Unit = u; this.Temperature = t; this.Date = date;
            this.MaxValue = max; this.MinValue = min; this.AvgValue = avg;
            this.Interval = interval;
        }

        /// <summary>
        /// Stores the given dictionaries by reference, so later changes the caller makes to them
        /// show up here; Interval stays 0.
        /// </summary>
        public BufferPressureData(string rid, int mid, string p, string u, string t, DateTime date, string max, string min, string avg,Dictionary<ModuleType,string>  modulesValue, Dictionary<ModuleType,string> modulesUnit)
        {
            this.RecordID = rid; this.MeasureID = mid; this.Pressure = p; this.Unit = u; this.Temperature = t; this.Date = date;
            this.MaxValue = max; this.MinValue = min; this.AvgValue = avg; this.MyModulesValue = modulesValue;
            this.MyModulesUnit = modulesUnit;
        }

        /// <summary>
        /// The unit comes before the pressure here, unlike in the other constructors. Max, min and
        /// average get the "---" placeholder because only a single reading is supplied.
        /// </summary>
        public BufferPressureData(string rid, int mid, string unit, string p, string t, DateTime date)
        {
            this.RecordID = rid; this.MeasureID = mid;this.Pressure = p; this.Unit = unit; this.Temperature = t; this.Date = date;
            this.MaxValue = "---"; this.MinValue = "---"; this.AvgValue = "---";
        }
    }

    public static class BufferPressureDataExtend
    {
        /// <summary>
        /// Serializes to JSON and deserializes a new object, so the copy gets its own dictionaries
        /// and editing it leaves the source unchanged.
        /// </summary>
        public static BufferPressureData Clone(this BufferPressureData data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<BufferPressureData>(Newtonsoft.Json.JsonConvert.SerializeObject(data));
        }
    }
}
