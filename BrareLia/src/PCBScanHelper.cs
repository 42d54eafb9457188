/*
 * Wraps a PCB device object and turns its result-wrapped queries into bool-returning calls with
 * out parameters or plain return values. Each query method calls the device once, checks
 * IsCorrect, and copies out the payload only on success. On failure it leaves a default: false,
 * null, 2, an empty list, an empty AllElectricityData or "°C". GetAllOnlineChannels builds on
 * GetChannelInfo. It combines the channel info with the decimal counts to produce a ready-made
 * channel list for callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbera.Comm.Devices.PCB.Data;
using Selbera.Comm.Devices.PCB;
using Selbera.Comm.Devices;
using System.Windows;
using Selbera.Domain;
using Dapper;
namespace BrareLia
{
    public class PCBScanHelper
    {
        public PCBScanHelper(Selbera.Comm.Devices.PCB.PCB atcTemp)
        {
            this.DeviceInstance = atcTemp;
        }

        public static int Vid = 11801;

        public static int Pid = 835;

        public Selbera.Comm.Devices.PCB.PCB DeviceInstance
        {
            get;
            set;
        }

        #region 返回数据

        /// <summary>
        /// Returns false both when the query fails and when the sensor reports itself disabled, so
        /// callers cannot tell these cases apart.
        /// </summary>
        public bool GetIsHaveEXT()
        {
            var res = this.DeviceInstance.GetfExternalReferenceSensorAvailableState();
            if (res.IsCorrect)
            {
                return res.Result.Enable;
            }
            return false;
        }

        public TemperatureSensorInfoData GetEXTInfo()
        {
            var res = this.DeviceInstance.GetExternalReferenceSensorInfo();
            if (res.IsCorrect)
            {
                return res.Result;
            }
            return null;
        }

        /// <summary>
        /// Result is set to 2 before the call and stays 2 on failure. Only the return value shows
        /// whether the device supplied the number.
        /// </summary>
        public bool GetEXTDecimal(out int result)
        {
            result = 2;
            var res = this.DeviceInstance.GetExternalTemperatureDecimalNumber();
            if (res.IsCorrect)
            {
                result = res.Result;
                return true;
            }
            return false;
        }

        /// <summary>
        /// On failure the list is empty and tUnit is an empty string. On success, INT is added
        /// first, then EXT if it is contacted, then CH1 and CH2.
        /// </summary>
        public bool GetAllOnlineChannels(out List<PCBChannelItme> list, out string tUnit)
        {
            tUnit = string.Empty;
            list = new List<PCBChannelItme>();
            LogIIT01ChannelInfoData info = null;
            if (!this.GetChannelInfo(out info))
            {
                return false;
            }
            tUnit = info.TUnit;
            PCBChannelItme int0 = new PCBChannelItme(T01ChannelType.INT, ElectricityItemType.NONE, info.INIDecimal);
            list.Add(int0);
            if (info.IsContactedEXT)
            {
                PCBChannelItme ext = new PCBChannelItme(T01ChannelType.EXT, ElectricityItemType.NONE, info.EXTDecimal);
                list.Add(ext);
            }
            PCBChannelItme ch1 = null;
            // Current-type items (real pump, hit and CO2 current) take ELECtricDecimal. Any other
            // item, NONE included, takes CH1CH2Decimal. The same rule is applied to CH2 below.
            if (info.CH1Item.Equals(ElectricityItemType.REAL_PUMP_CURRENT) || info.CH1Item.Equals(ElectricityItemType.HIT_CURRENT) || info.CH1Item.Equals(ElectricityItemType.CO2_CURRENT))
            {
                ch1 = new PCBChannelItme(T01ChannelType.CH1, info.CH1Item, info.ELECtricDecimal);
            }
            else
            {
                ch1 = new PCBChannelItme(T01ChannelType.CH1, info.CH1Item, info.CH1CH2Decimal);
            }
            list.Add(ch1);
            PCBChannelItme ch2 = null;
            if (info.CH2Item.Equals(ElectricityItemType.REAL_PUMP_CURRENT) || info.CH2Item.Equals(ElectricityItemType.HIT_CURRENT) || info.CH2Item.Equals(ElectricityItemType.CO2_CURRENT))
            {
                ch2 = new PCBChannelItme(T01ChannelType.CH2, info.CH2Item, info.ELECtricDecimal);
            }
            else
            {
                ch2 = new PCBChannelItme(T01ChannelType.CH2, info.CH2Item, info.CH1CH2Decimal);
            }
            list.Add(ch2);
            if(list.Count>0)
            {
                // Reversing flips the order. With EXT contacted, the list becomes CH2, CH1, EXT,
                // INT; without it, it becomes CH2, CH1, INT.
                list.Reverse();
            }
            return true;
        }

        public bool GetChannelInfo(out LogIIT01ChannelInfoData info)
        {
            info = null;
            var res = this.DeviceInstance.GetChannelInfoDecimalAndUnit(2);
            if (res.IsCorrect)
            {
                info = res.Result;
                return true;
            }
            return false;
        }

        /// <summary>
        /// On failure the caller gets a new empty AllElectricityData rather than null.
        /// </summary>
        public bool GetAllChannelsData(out AllElectricityData result)
        {
            result = new AllElectricityData();
            var res = this.DeviceInstance.GetAllChannelData();
            if (res.IsCorrect)
            {
                result = res.Result;
                return true;
            }
            return false;
        }

        public bool GetTUnit(out string unitStr)
        {
            // Stays "°C" when the unit query fails. On success, the unit's Display text replaces
            // it.
            unitStr = "°C";
            var uniRes = this.DeviceInstance.GetTemperatureUnit();
            if (uniRes.IsCorrect)
            {
                Unit unit = uniRes.Result;
                unitStr = unit.Display;
                return true;
            }
            return false;
        }

        #endregion
    }
}
