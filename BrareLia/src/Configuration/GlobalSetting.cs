/*
 * Holds two serializable settings objects that persist through SystemSet.Instance under fixed
 * keys. One covers acquisition timing: recording length, sampling interval, high-speed mode and
 * default pressure unit. The other covers serial-port parameters. CollectionSetting derives from
 * BindindBase and reports edits through PropertyHasChanged, while SerialPortSetting has plain
 * properties. Both load the same way: LoadSetting fetches the stored object by key and passes it
 * to SerializerFactory.Copy with this instance as the target, or saves the current values when
 * nothing is stored. A newly constructed instance holds only its field initializers until
 * LoadSetting runs.
 */
using System;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
namespace BrareLia.Configuration
{
    /// <summary>
    /// 采集配置，静态对象
    /// </summary>
    [Serializable]
    public class CollectionSetting : BindindBase
    {
        #region 属性
        private bool _NoSetTestTime = true;

        /// <summary>
        /// 定时模式：L1、L2采集都不用
        /// </summary>
        public bool NoSetTestTime
        {
            get { return _NoSetTestTime; }
            // Returning early on an equal value means that assigning the same value raises no
            // change notification; the interval and duration setters below notify on every
            // assignment.
            set { if (_NoSetTestTime == value) return; _NoSetTestTime = value; PropertyHasChanged("NoSetTestTime"); }
        }

        private bool _IsHignSpeedMode = false;
        /// <summary>
        /// 是否为高速模式（无时间限制）
        /// </summary>
        public bool IsHignSpeedMode
        {
            get { return _IsHignSpeedMode; }
            set
            {
                if (_IsHignSpeedMode == value)
                    return;
                _IsHignSpeedMode = value;
                PropertyHasChanged("IsHignSpeedMode");
            }
        }

        private double _HignSpeedInterval = 10;

        /// <summary>
        /// 高速采集的时间间隔
        /// </summary>
        public double HignSpeedInterval
        {
            get { return _HignSpeedInterval; }
            set
            {
                _HignSpeedInterval = value;
                PropertyHasChanged("HignSpeedInterval");
            }
        }

        private int _TotalDays = 0;

        /// <summary>
        /// 记录时段的天数
        /// </summary>
        public int TotalDays
        {
            get { return _TotalDays; }
            set
            {
                _TotalDays = value;
                PropertyHasChanged("TotalDays");
            }
        }

        private int _TotalHours =0;

        /// <summary>
        /// 记录时段的小时时长
        /// </summary>
        public int TotalHours
        {
            get { return _TotalHours; }
            set
            {
                _TotalHours = value;
                PropertyHasChanged("TotalHours");
            }
        }

        private int _TotalMinutes = 10;

        /// <summary>
        /// 记录时段的分钟时长
        /// </summary>
        public int TotalMinutes
        {
            get { return _TotalMinutes; }
            set
            {
                _TotalMinutes = value;
                PropertyHasChanged("TotalMinutes");
            }
        }

        /// <summary>
        /// 记录时段总秒数
        /// </summary>
        public int TotalSeconds
        {
            // Sums the three duration parts into seconds, e.g. 1 day, 2 hours and 30 minutes give
            // 86400 + 7200 + 1800 = 96000.
            get { return ((_TotalDays * 3600) * 24) + (_TotalHours * 3600) + (_TotalMinutes * 60); }
            set 
            { 
                // Splits the value into whole days, hours and minutes by integer division and
                // writes the backing fields directly, so no PropertyHasChanged call is made. For
                // 90061: days = 1, hours = (90061 - 86400) / 3600 = 1, minutes = (3661 - 3600) /
                // 60 = 1. The leftover second is dropped, so the getter then returns 90060.
                _TotalDays = value / 86400;
                _TotalHours = (value - (_TotalDays * 3600 * 24)) / 3600;
                _TotalMinutes = (value - (_TotalDays * 3600 * 24) - (_TotalHours * 3600)) / 60;
            }
        }

        private string _DefaultUnits = "kPa";
        /// <summary>
        /// 设置默认压力单位
        /// </summary>
        public string DefaultUnits
        {
            get
            {
                return _DefaultUnits;
            }
            // Unlike the other properties in this class, assignments here do not call
            // PropertyHasChanged.
            set
            {
                _DefaultUnits = value;
            }
        }

        private int _IntervalHours = 0;

        /// <summary>
        /// 采集的小时时间间隔
        /// </summary>
        public int IntervalHours
        {
            get { return _IntervalHours; }
            set 
            { 
                _IntervalHours = value;
                PropertyHasChanged("IntervalHours");
            }
        }

        private int _IntervalMinutes = 0;
        /// <summary>
        /// 采集的分钟时间间隔
        /// </summary>
        public int IntervalMinutes
        {
            get { return _IntervalMinutes; }
            set 
            { 
                _IntervalMinutes = value; 
                PropertyHasChanged("IntervalMinutes");
            }
        }

        private decimal _IntervalSeconds = 5;
        /// <summary>
        /// 采集的秒时间间隔
        /// </summary>
        public decimal IntervalSeconds
        {
            // Math.Round on a decimal rounds half to even, so a stored 5.25 reads back as 5.2 and
            // 5.35 as 5.4; the unrounded value stays in the field.
            get { return Math.Round(_IntervalSeconds,1); }
            set 
            { 
                _IntervalSeconds = value;
                PropertyHasChanged("IntervalSeconds");
            }
        }

        public decimal TotalIntervalSeconds
        {
            // Combines the interval parts using the rounded IntervalSeconds, e.g. 1 hour, 2
            // minutes and 3.5 seconds give 3600 + 120 + 3.5 = 3723.5; assignments to this property
            // are ignored.
            get { return (decimal)(this.IntervalHours * 3600 + this.IntervalMinutes * 60) + this.IntervalSeconds; }
            set
            {
            }
        }

        #endregion

        public void LoadSetting()
        {
            // The key "CollectSetting" must match the one Save uses. The as-cast yields null both
            // when nothing is stored and when the stored object is not a CollectionSetting.
            CollectionSetting collectionSetting = SystemSet.Instance.GetObject("CollectSetting",this.GetType()) as CollectionSetting;
            if (collectionSetting != null)
            {
                SerializerFactory.Copy(collectionSetting, this);
            }
            else
            {
                // With no stored object, the field initializers are written out under the key: 10
                // minutes of recording, a 5-second interval and "kPa".
                this.Save();
            }
        }

        public bool Save()
        {
            // Returns whatever SaveObject reports; LoadSetting ignores this result.
            return SystemSet.Instance.SaveObject("CollectSetting", this);
        }
    }   

    /// <summary>
    /// RS232设置
    /// </summary>
    [Serializable]
    public class SerialPortSetting
    {          
        /// <summary>
        /// Until LoadSetting runs, each field here holds its type default: a null port name, zero
        /// numbers, and StopBits.None and Parity.None.
        /// </summary>
        private string _Number;
        /// <summary>
        /// 端口号
        /// </summary>
        public string PortNumber
        {
            get { return _Number; }
            set { _Number = value; }
        }

        private int _DataBits;
        public int DataBits
        {
            get { return _DataBits; }
            set { _DataBits = value; }
        }

        private System.IO.Ports.StopBits _StopBits;
        public System.IO.Ports.StopBits StopBits
        {
            get { return _StopBits; }
            set { _StopBits = value; }
        }

        private int _Address;
        /// <summary>
        /// 发送器地址
        /// </summary>
        public int Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        private int _BaudRate;
        public int BaudRate
        {
            get { return _BaudRate; }
            set { _BaudRate = value; }
        }

        private System.IO.Ports.Parity _Parity;
        /// <summary>
        /// 奇偶校验
        /// </summary>		
        public System.IO.Ports.Parity Parity
        {
            get { return _Parity; }
            set { _Parity = value; }
        }

        public void LoadSetting()
        {
            // Uses the same fetch-or-seed pattern as CollectionSetting, under the separate key
            // "PortSetting" that Save also uses.
            SerialPortSetting portSetting =SystemSet.Instance.GetObject("PortSetting",this.GetType()) as SerialPortSetting;
            if (portSetting != null)
            {
                SerializerFactory.Copy(portSetting, this);
            }
            else
            {
                // First-run defaults are address 255, 8 data bits, no parity, two stop bits and
                // 9600 baud on COM1; they are saved immediately.
                this.Address = 255;
                this.DataBits = 8;
                this.Parity = System.IO.Ports.Parity.None;
                this.StopBits = System.IO.Ports.StopBits.Two;
                this.BaudRate = 9600;
                this.PortNumber = "COM1";
                this.Save();
            }
        }

        public void Save()
        {
            SystemSet.Instance.SaveObject("PortSetting", this);
        }
    }
}
