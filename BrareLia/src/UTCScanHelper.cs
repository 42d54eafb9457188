/*
 * Queries an UTC device and turns its replies into plain results: each call casts the reply to
 * iResponse<T> and reports failure when IsCorrect is false. Out parameters are given defaults
 * before the call, so callers still get a value on failure. GetAllOnlineChnnels builds on
 * GetChannelInfo to produce the ordered channel list with each channel's decimal count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.ATCU;
using Selbera.Comm.Devices.ATCU.Data;

namespace BrareLia
{
    public class UTCScanHelper
    {
        public static int Vid = 11801;
        public static int Pid = 20875;

        public UTCScanHelper(UTC atcTemp)
        {
            atc = atcTemp;
        }
        public UTC atc { get; set; }
        /// <summary>
        /// False both when the reply fails and when the sensor is disabled; callers cannot tell
        /// these apart.
        /// </summary>
        public bool GetIsHaveEXT()
        {
            iResponse<ExternalSensorState> iResult = (iResponse<ExternalSensorState>)atc.GetfExternalReferenceSensorAvailableState();
            if (!iResult.IsCorrect)
            {
                return false;
            }
            else
            {
                return iResult.Result.Enable;
            }
        }
        /// <summary>
        /// Null when the reply fails.
        /// </summary>
        public TemperatureSensorInfoData GetEXTInfo()
        {
            iResponse<TemperatureSensorInfoData> iResult = (iResponse<TemperatureSensorInfoData>)atc.GetExternalReferenceSensorInfo();
            if (!iResult.IsCorrect)
            {
                return null;
            }
            else
            {
                return iResult.Result;
            }
        }
        /// <summary>
        /// On failure result keeps the default of 2; the return value tells whether the device
        /// supplied it.
        /// </summary>
        public bool GetEXTDecimal(out int result)
        {
            result = 2;
            iResponse<int> iResult = (iResponse<int>)atc.GetExternalTemperatureDecimalNumber();
            if (!iResult.IsCorrect)
            {
                return false;
            }
            else
            {
                result = iResult.Result;
                return true;
            }
        }
        /// <summary>
        /// Passes TUnitCode 4 to the device; info stays null on failure.
        /// </summary>
        public bool GetChannelInfo(out  LogIIT01ChannelInfoData info)
        {
            info = null;
            int TUnitCode = 4;
            iResponse<LogIIT01ChannelInfoData> iResult = (iResponse<LogIIT01ChannelInfoData>)atc.GetChannelInfoDecimalAndUnit(TUnitCode);
            if (!iResult.IsCorrect)
            {
                return false;
            }
            else
            {
                info = iResult.Result;
                return true;
            }

        }
        /// <summary>
        /// Builds INT always, EXT only when contacted, then CH1–CH4. Each CHn uses INIDecimal for
        /// Current, CurrentReduced or Power, otherwise CH1CH2Decimal. The list is reversed, giving
        /// CH4, CH3, CH2, CH1, EXT (if present), INT: 6 items with EXT, 5 without. On failure the
        /// list is empty and tUnit empty.
        /// </summary>
        public bool GetAllOnlineChnnels(out List<UTCChannelItme> list, out string tUnit)
        {
            tUnit = string.Empty;
            list = new List<UTCChannelItme>();
            LogIIT01ChannelInfoData info = null;
            if (!GetChannelInfo(out   info))
            {
                return false;
            }
            else
            {
                tUnit = info.TUnit;
                UTCChannelItme INITemp = new UTCChannelItme(T01ChannelType.INT, ElectricityItemType.Nothing, info.INIDecimal);
                list.Add(INITemp);
                if (info.IsContactedEXT)
                {
                    UTCChannelItme EXTTemp = new UTCChannelItme(T01ChannelType.EXT, ElectricityItemType.Nothing, info.EXTDecimal);
                    list.Add(EXTTemp);
                }
                UTCChannelItme Chhanle1 = null;
                if (info.CH1Item.Equals(ElectricityItemType.Current) ||
                    info.CH1Item.Equals(ElectricityItemType.CurrentReduced) ||
                    info.CH1Item.Equals(ElectricityItemType.Power)
                    )
                {
                    Chhanle1 = new UTCChannelItme(T01ChannelType.CH1, info.CH1Item, info.INIDecimal);
                }
                else
                {
                    Chhanle1 = new UTCChannelItme(T01ChannelType.CH1, info.CH1Item, info.CH1CH2Decimal);
                }
                list.Add(Chhanle1);
                UTCChannelItme Chhanle2 = null;
                if (info.CH2Item.Equals(ElectricityItemType.Current) ||
                    info.CH2Item.Equals(ElectricityItemType.CurrentReduced) ||
                    info.CH2Item.Equals(ElectricityItemType.Power))
                {
                    Chhanle2 = new UTCChannelItme(T01ChannelType.CH2, info.CH2Item, info.INIDecimal);
                }
                else
                {
                    Chhanle2 = new UTCChannelItme(T01ChannelType.CH2, info.CH2Item, info.CH1CH2Decimal);
                }
                list.Add(Chhanle2);
                UTCChannelItme Chhanle3 = null;
                if (info.CH3Item.Equals(ElectricityItemType.Current) ||
                    info.CH3Item.Equals(ElectricityItemType.CurrentReduced) ||
                    info.CH3Item.Equals(ElectricityItemType.Power))
                {
                    Chhanle3 = new UTCChannelItme(T01ChannelType.CH3, info.CH3Item, info.INIDecimal);
                }
                else
                {
                    Chhanle3 = new UTCChannelItme(T01ChannelType.CH3, info.CH3Item, info.CH1CH2Decimal);
                }
                list.Add(Chhanle3);
                UTCChannelItme Chhanel4 = null;
                if (info.CH4Item.Equals(ElectricityItemType.Current) ||
                    info.CH4Item.Equals(ElectricityItemType.CurrentReduced) ||
                    info.CH4Item.Equals(ElectricityItemType.Power))
                {
                    Chhanel4 = new UTCChannelItme(T01ChannelType.CH4, info.CH4Item, info.INIDecimal);
                }
                else
                {
                    Chhanel4 = new UTCChannelItme(T01ChannelType.CH4, info.CH4Item, info.CH1CH2Decimal);
                }
                list.Add(Chhanel4);
                // The list always holds at least five items here, so it is always reversed.
                if (list.Count>0)
                {
                    list.Reverse();
                }
                return true;
            }
        }
        public bool GetAllChnnelsData(out AllElectricityData result)
        {
            // A fresh object is returned on failure, so result is never null then.
            result = new AllElectricityData();
            iResponse<AllElectricityData> iResult = (iResponse<AllElectricityData>)atc.GetAllChannelData();
            if (!iResult.IsCorrect)
            {
                return false;
            }
            else
            {
                result = iResult.Result;
                return true;
            }
        }
        public bool GetTUnit(out string unitStr)
        {
            // "°C" is left as the result when the reply fails; otherwise the unit's Display text
            // is used.
            unitStr = "°C";
            iResponse<Selbera.Domain.Unit> iResult = (iResponse<Selbera.Domain.Unit>)atc.GetTemperatureUnit();
            if (!iResult.IsCorrect)
            {
                return false;
            }
            else
            {
                Selbera.Domain.Unit temp = iResult.Result;
                unitStr = temp.Display;
                return true;
            }
        }
    }
}
