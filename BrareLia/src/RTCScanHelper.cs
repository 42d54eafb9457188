/*
 * Wraps an RTC device handle and turns each device query result into a bool return plus an out
 * value, or into a null or false return, with a fallback value kept when the query fails.
 * GetAllOnlineChannels builds on GetChannelInfo: it reads the channel info once and turns it into
 * an ordered list of channel entries, each with its decimal precision. The same file also has a
 * channel entry type whose equality ignores precision, and an extension method that compares two
 * DI channel configs field by field.
 */
using System.Collections.Generic;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.ATCU.Data;
using Selbera.Domain;

namespace BrareLia
{


    /// <summary>
    /// RTC设备通道查询辅助类
    /// </summary>
    public class RTCScanHelper
    {
        /// <summary>
        /// Constructor 構造方法
        /// </summary>
        /// <param name="atcTemp">闪烁仪温监记录仪接口实例</param>
        public RTCScanHelper(Selbera.Comm.Devices.RTC atcTemp)
        {
            //初始化接口实例
            DeviceInstance = atcTemp;
        }

        /// <summary>
        /// Device instance 接口
        /// </summary>
        public RTC DeviceInstance { get; set; }


        #region EXT
        /// <summary>
        /// 获取是否连接EXT
        /// </summary>
        public bool GetIsHaveEXT()
        {
            // A failed query is reported the same as an absent sensor, so a false result does not
            // tell the caller which of the two happened.
            var r = DeviceInstance.GetfExternalReferenceSensorAvailableState();
            if (r.IsCorrect)
            {
                return r.Result.Enable;
            }
            return false;
        }

        /// <summary>
        /// 获取EXT信息
        /// </summary>
        public TemperatureSensorInfoData GetEXTInfo()
        {
            // Returns null when the query fails, so callers must check before reading sensor
            // fields.
            var r=DeviceInstance.GetExternalReferenceSensorInfo();
            if (r.IsCorrect)
            {
                return r.Result;
            }
            return null;
        }

        /// <summary>
        /// 获取EXT小数位
        /// </summary>
        public bool GetEXTDecimal(out int result)
        {
            // Two decimal places is the fallback, so the out value is still usable when the method
            // returns false.
            result = 2;
            var r = DeviceInstance.GetExternalTemperatureDecimalNumber();
            if (r.IsCorrect)
            {
                result = r.Result;
                return true;
            }
            return false;
        }
        #endregion


        #region SET

        /// <summary>
        /// 获取当前全部在线通道
        /// </summary>
        public bool GetAllOnlineChannels(out List<RTCChannelItme> list,out string tUnit)
        {
            // Both outputs are set before the query, so they are non-null even when false is
            // returned.
            tUnit = string.Empty;
            list = new List<RTCChannelItme>();
            LogIIT01ChannelInfoData info = null;
            var r=GetChannelInfo(out info);
            if (!r)
            {
                return false;
            }
            else
            {
                tUnit = info.TUnit;
                // The internal channel is added first and uses INIDecimal; it has no electricity
                // item, so the enum default is passed.
                RTCChannelItme i = new RTCChannelItme(T01ChannelType.INT, default(ElectricityItemType), info.INIDecimal);
                list.Add(i);

                // The external channel is included only when the device reports a sensor as
                // connected.
                if (info.IsContactedEXT)
                {
                    RTCChannelItme e = new RTCChannelItme(T01ChannelType.EXT, default(ElectricityItemType), info.EXTDecimal);
                    list.Add(e);
                }
                RTCChannelItme c = null;

                // When CH1 carries CheckSensor, Offset or CheckSensorCurrent, it takes the INI
                // precision instead of the CH1/CH2 precision.
                if (info.CH1Item.Equals(ElectricityItemType.CheckSensor) || info.CH1Item.Equals(ElectricityItemType.Offset) || info.CH1Item.Equals(ElectricityItemType.CheckSensorCurrent))
                {
                    c = new RTCChannelItme(T01ChannelType.CH1, info.CH1Item, info.INIDecimal);
                }
                else
                {
                    c = new RTCChannelItme(T01ChannelType.CH1, info.CH1Item, info.CH1CH2Decimal);
                }

                list.Add(c);
                RTCChannelItme d = null;
                // CH2 follows the same rule as CH1 for choosing its decimal count.
                if (info.CH2Item.Equals(ElectricityItemType.CheckSensor) || info.CH2Item.Equals(ElectricityItemType.Offset) || info.CH2Item.Equals(ElectricityItemType.CheckSensorCurrent))
                {
                    d = new RTCChannelItme(T01ChannelType.CH2, info.CH2Item, info.INIDecimal);
                }
                else
                {
                    d = new RTCChannelItme(T01ChannelType.CH2, info.CH2Item, info.CH1CH2Decimal);
                }
                list.Add(d);
                // At least INT, CH1 and CH2 are in the list here, so it is reversed: with EXT,
                // [INT, EXT, CH1, CH2] is returned as [CH2, CH1, EXT, INT].
                if (list.Count > 0)
                {
                    list.Reverse();
                }
       
                return true;
            }
        }


        /// <summary>
        /// 获取通道信息
        /// </summary>
        public bool GetChannelInfo(out LogIIT01ChannelInfoData info)
        {
            // On failure info stays null, and GetAllOnlineChannels returns false before it reads
            // any field.
            info = null;
            var r = DeviceInstance.GetChannelInfoDecimalAndUnit(2);
            if (r.IsCorrect)
            {
                info=r.Result;
                return true;
            }
            return false;
        }


        /// <summary>
        /// 获取当前全部通道数值
        /// </summary>
        public bool GetAllChannelsData(out AllElectricityData result)
        {
            // Callers get an empty data object on failure; on success it is replaced by the
            // device's result.
            result = new AllElectricityData();
            var r = DeviceInstance.GetAllChannelData();
            if (r.IsCorrect)
            {
                result=r.Result;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取温度单位
        /// </summary>
        public bool GetTUnit(out string unitStr)
        {
            // "°C" is kept when the query fails; on success the unit's Display text replaces it.
            unitStr = "°C";
            var r = DeviceInstance.GetTemperatureUnit();
            if (r.IsCorrect)
            {
                Unit u = r.Result;
                unitStr = u.Display;
                return true;
            }
            return false;

        }

        /// <summary>
        /// 当前闪烁仪温监记录仪VID
        /// </summary>
        public static int Vid = 11801;

        /// <summary>
        /// 当前闪烁仪温监记录仪PID
        /// </summary>
        public static int Pid = 878;
        #endregion
    }

    /// <summary>
    /// Holds one channel's type, its electricity item and its decimal count.
    /// </summary>
    public class T01ChannelItme
    {
        /// <summary>
        /// 通道类型
        /// </summary>
        public Selbera.Comm.Devices.ATC.Data.T01ChannelType ChannelType { get; set; }

        /// <summary>
        /// 项目类型
        /// </summary>
        public Selbera.Comm.Devices.ATC.Data.ElectricityItemType ChannelItem { get; set; }

        /// <summary>
        /// 温度小数
        /// </summary>
        public int Decimal { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        public T01ChannelItme(Selbera.Comm.Devices.ATC.Data.T01ChannelType type, Selbera.Comm.Devices.ATC.Data.ElectricityItemType item, int decimaler)
        {
            this.ChannelType = type;
            this.ChannelItem = item;
            this.Decimal = decimaler;
        }

        /// <summary>
        /// Only ChannelType and ChannelItem are compared, so two entries that differ only in
        /// Decimal count as equal, for example in Contains or as dictionary keys.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is T01ChannelItme)
            {
                T01ChannelItme item = (T01ChannelItme)obj;
                return this.ChannelType.Equals(item.ChannelType) && this.ChannelItem.Equals(item.ChannelItem);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The hash sums the same two fields that Equals uses and leaves out Decimal, so
            // entries that are equal always hash alike.
            return this.ChannelType.GetHashCode() + this.ChannelItem.GetHashCode();
        }
    }

    public static class MyExtensions
    {
        /// <summary>
        /// Returns false if either side is null, even when both are null; otherwise it compares the
        /// function type, label, name and range with ==. It is named Equal, so it sits beside
        /// object.Equals and does not replace it.
        /// </summary>
        public static bool Equal(this Selbera.Comm.Data.TAU.DIFunctionChannelConfig cfg1, Selbera.Comm.Data.TAU.DIFunctionChannelConfig cfg2)
        {
            if (cfg1 != null && cfg2 != null)
            {
                return cfg1.ElectricalFunctionType == cfg2.ElectricalFunctionType && cfg1.Label == cfg2.Label
                    && cfg1.Name == cfg2.Name && cfg1.Range == cfg2.Range;
            }
            else
                return false;
        }
    }
}
