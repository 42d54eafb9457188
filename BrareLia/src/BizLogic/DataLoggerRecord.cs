/*
 * Holds the results read from a data logger as plain property bags, with no logic of their own.
 * Each record groups the logger's brief info, logger info and host gauge with its channel
 * readings. DataLoggerRecord also carries pressure, temperature and atmosphere series and the
 * LogII and ADT760 record sets, while ADT760DataLoggerRecord adds statistics to save and holds
 * channel values as an array.
 */
using System.Collections.Generic;
using Selbera.Comm.Devices.DataLogger;
using BrareLia.DataAccess;
using BrareLia.Model;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// Every property is an auto-property with no default, so each list and object stays null until
    /// a caller assigns it.
    /// </summary>
    public class DataLoggerRecord
    {

        public Selbera.Comm.Devices.DataLogger.LoggerSqliteBriefInfo LoggerBriefInfo { get; set; }
        public LoggerInfo LoggerInfo { get; set; }
        public List<float> ChannelData { get; set; }
        public List<float> ChannelPressureData { get; set; }
        public List<float> ChannelTemperatureData { get; set; }
        public List<float> ChannelAtmData { get; set; }
        public Gauge HostInfo { get; set; }

        public LogIIRecord LogIIRecord { get; set; }
        public List<LogIIPressure> LogIIPressures { get; set; }

        public List<ADT760ChannelInfo> ADT760ChannelInfos { get; set; }
        /// <summary>
        /// Each inner list holds one group of ADT760ChannelData values.
        /// </summary>
        public List<List<ADT760ChannelData>> ADT760ChannelDatas { get; set; }
        
    }

    /// <summary>
    /// Holds the ADT760 form of a record; ChannelData here is a float array, where DataLoggerRecord
    /// uses a list.
    /// </summary>
    public class ADT760DataLoggerRecord
    {
        public Gauge HostInfo { get; set; }
        public LoggerSqliteBriefInfo LoggerBriefInfo { get; set; }
        public LoggerInfo LoggerInfo { get; set; }
        public StatisticsDataToSave StatisticsData { get; set; }
        public float[] ChannelData { get; set; }
    }
}
