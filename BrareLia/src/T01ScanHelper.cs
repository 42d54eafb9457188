/*
 * Wraps an ATC device object to query a T01 instrument for external sensor availability and info,
 * display decimals, channel info, all channel readings and the temperature unit. Each query method
 * makes one device call, checks the response's IsCorrect flag, and either hands back Result or
 * leaves a fallback value (false, null, 2, "°C" or an empty object). GetAllOnlineChnnels builds on
 * GetChannelInfo to turn a single info record into an ordered list of channel items. The only
 * state is the device instance given to the constructor, which every query method calls through.
 */
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.ATC;
using Selbera.Comm.Devices.ATC.Data;
using Selbera.Domain;
using System;
using System.Collections.Generic;

namespace BrareLia
{
    public class T01ScanHelper
    {
        #region 公共属性

        public static int Vid = 0x2E19;        // 11801
        public static int Pid = 0x36B;        //  875
        /// <summary>
        /// T01仪器实例
        /// </summary>
        public ATCBase DeviceInstance { get; set; }

        #endregion

        #region 构造方法

        public T01ScanHelper(ATCBase atcTemp)
        {
            // The argument is stored as given with no null check.
            DeviceInstance = atcTemp;
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 查询是否有外接传感器
        /// </summary>
        /// <returns>结果</returns>
        public bool GetIsHaveEXT()
        {
            var response = DeviceInstance.GetfExternalReferenceSensorAvailableState();
            // A failed query is reported the same as "no external sensor", so callers can't tell
            // the two apart.
            if (response.IsCorrect)
            { return response.Result.Enable; }
            else
                return false;
        }
        /// <summary>
        /// 获取外接传感器的基本信息
        /// </summary>
        /// <returns>传感器信息，失败时为null</returns>
        public Selbera.Comm.Devices.ATC.Data.TemperatureSensorInfoData GetEXTInfo()
        {

            var response = DeviceInstance.GetExternalReferenceSensorInfo();
            if (response.IsCorrect)
            {
                // The device's result object is returned directly; null is what signals a failed
                // query here.
                return response.Result;
            }
            else
                return null;
        }
        /// <summary>
        /// 查询外接温度显示的小数位数
        /// </summary>
        /// <returns>查询结果</returns>
        public bool GetEXTDecimal(out int result)
        {
            // 2 is what the caller sees when the query fails; only the return value says whether
            // result came from the device.
            result = 2;
            var response = DeviceInstance.GetExternalTemperatureDisplayDecimals();
            if (response.IsCorrect)
            {
                result = response.Result;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 查询所有已连接通道
        /// </summary>
        /// <param name="list">通道的列表</param>
        /// <param name="tUnit">温度单位</param>
        /// <returns>查询结果</returns>
        public bool GetAllOnlineChnnels(out List<T01ChannelItme> list, out string tUnit)
        {
            tUnit = string.Empty;
            list = new List<T01ChannelItme>();
            LogIIT01ChannelInfoData info = null;
            // If the info query fails, the method returns before info is used, with list empty and
            // tUnit empty.
            if (!GetChannelInfo(out info))
            {
                return false;
            }
            else
            {
                tUnit = info.TUnit;
                // The INT channel is added every time, using the INIDecimal count.
                T01ChannelItme intItem = new T01ChannelItme(T01ChannelType.INT, ElectricityItemType.Empty, info.INIDecimal);
                list.Add(intItem);
                // EXT is added only when the info record reports an external sensor as connected.
                if (info.IsContactedEXT)
                {
                    T01ChannelItme extItem = new T01ChannelItme(T01ChannelType.EXT, ElectricityItemType.Empty, info.EXTDecimal);
                    list.Add(extItem);
                }
                T01ChannelItme ch1T = null;
                // For TempPT100, TempType or Votage, CH1 takes INIDecimal; any other item type
                // takes CH1CH2Decimal. For example, a CH1 set to Votage is built with the
                // INIDecimal count.
                if (info.CH1Item.Equals(ElectricityItemType.TempPT100) || info.CH1Item.Equals(ElectricityItemType.TempType) || info.CH1Item.Equals(ElectricityItemType.Votage))
                {
                    ch1T = new T01ChannelItme(T01ChannelType.CH1, info.CH1Item, info.INIDecimal);
                }
                else
                {
                    ch1T = new T01ChannelItme(T01ChannelType.CH1, info.CH1Item, info.CH1CH2Decimal);
                }
                list.Add(ch1T);
                T01ChannelItme ch2T = null;
                // CH2 follows the same decimal-count rule as CH1.
                if (info.CH2Item.Equals(ElectricityItemType.TempPT100) || info.CH2Item.Equals(ElectricityItemType.TempType) || info.CH2Item.Equals(ElectricityItemType.Votage))
                {
                    ch2T = new T01ChannelItme(T01ChannelType.CH2, info.CH2Item, info.INIDecimal);
                }
                else
                {
                    ch2T = new T01ChannelItme(T01ChannelType.CH2, info.CH2Item, info.CH1CH2Decimal);
                }
                list.Add(ch2T);
                // The list holds at least three items here, so the check always passes. Reverse
                // turns [INT, EXT, CH1, CH2] into [CH2, CH1, EXT, INT], so callers get CH2 first
                // and INT last.
                if (list.Count > 0)
                {
                    list.Reverse();
                }
                return true;
            }

        }

        /// <summary>
        /// 获取T01信息详细
        /// </summary>
        /// <param name="info">out 对象</param>
        /// <returns>获取结果</returns>
        public bool GetChannelInfo(out LogIIT01ChannelInfoData info)
        {
            // info stays null on failure, and GetAllOnlineChnnels relies on the false return to
            // avoid reading it.
            info = null;
            var response = DeviceInstance.GetChannelInfoDecimalAndUnit();
            if (response.IsCorrect)
            {
                info = response.Result;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 获取所有通道值
        /// </summary>
        /// <param name="result">所有通道值</param>
        /// <returns>查询结果</returns>
        public bool GetAllChnnelsData(out AllElectricityData result)
        {
            // On failure the caller gets this empty object rather than null.
            result = new AllElectricityData();
            var response = DeviceInstance.GetAllChannelData();
            if (response.IsCorrect)
            {
                result = response.Result; return true;
            }
            return false;
        }
        /// <summary>
        /// 获取温度单位
        /// </summary>
        /// <param name="unitStr">温度单位字符串</param>
        /// <returns>查询结果</returns>
        public bool GetTUnit(out string unitStr)
        {
            // "°C" stays in place when the query fails; on success the unit's Display text
            // replaces it.
            unitStr = "°C";
            var response = DeviceInstance.GetTemperatureUnit();
            if (response.IsCorrect)
            {
                Unit u = response.Result;
                unitStr = u.Display;
                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
