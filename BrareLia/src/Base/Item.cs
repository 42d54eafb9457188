/*
 * Holds one logged reading for display: its timestamp, the interval split into hours, minutes and
 * seconds plus that interval in total seconds, and pressure and temperature as text with a unit
 * that defaults to kPa. The DataItem constructor converts raw device values; the parameterless one
 * leaves every field at its default for callers to fill through the properties.
 */
using System;

namespace BrareLia.Base
{
    public class Item
    {
        /// <summary>
        /// 时间
        /// </summary>
        private DateTime _dt;

        private int _Interval;

        public int Interval_Hour = 0;
        public int Interval_Minute = 0;
        public int Interval_Second = 0;

        /// <summary>
        /// 压力
        /// </summary>
        private string _Pressure;
        private string _Temperature;
        private string _Unit = "kPa";
        

        public Item()
        {
        }

        public Item(DataItem data)
        {
            Interval_Hour = data.IntervalHour;
            Interval_Minute = data.IntervalMinute;
            Interval_Second = data.IntervalSecond;
            // Total seconds: 1 h 2 min 3 s gives 3600 + 120 + 3 = 3723. Setting Interval later
            // does not update the three parts, nor the reverse.
            _Interval = Interval_Hour * 3600 + Interval_Minute * 60 + Interval_Second;
            // The device year is an offset from 2000. Out-of-range parts make the DateTime
            // constructor throw.
            _dt = new DateTime(2000 + data.Year, data.Month, data.Day, data.Hour, data.Minute, data.Second);
            _Pressure = data.Pressure.ToString();
            // Temperature arrives in tenths of a degree, so 253 becomes "25.3"; the decimal
            // separator follows the current culture.
            _Temperature = (data.Temperature / 10.0).ToString("F1");
        }
        public string IntervalString
        {
            get
            {
                return string.Format("{0:D2}:{1:D2}:{2:00.0}",Interval_Hour,Interval_Minute, Interval_Second);
            }
        }
        public int Interval
        {
            get{return _Interval;}
            set{_Interval=value;}
        }
        /// <summary>
        /// 时间, 无时区
        /// </summary>
        public System.DateTime Time
        {
            get { return _dt; }
            set { _dt = value; }
        }

        /// <summary>
        /// 压力
        /// </summary>
        public string Pressure
        {
            get { return _Pressure; }
            set { _Pressure = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }
        /// <summary>
        /// 温度
        /// </summary>
        public string Temperature
        {
            get{return _Temperature;}
            set{_Temperature=value;}
        }

        public override string ToString()
        {
            return Time.ToString("yy-MM-dd HH:mm:ss");
        }
        
    }
}
