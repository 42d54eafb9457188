/*
 * Writes T02 logging records, their channel definitions and their sample values through the
 * LogIIRecord and LogIIPressure data-access singletons, and deletes a record together with the
 * entries tied to it. Record writes, channel writes and deletion all take the shared static
 * locker, so they do not interleave; WriteChannelData does not take it. WriteChannelInfo hands
 * back the generated channel ids keyed by channel name.
 */
using System;
using System.Collections.Generic;
using Selbera.Comm.Data.TAU;
using BrareLia.DataAccess;
using BrareLia.Module;


namespace BrareLia.BizLogic
{
    public class T02DataRecordHelper
    {
        public static object locker = new object();


        public static void WriteRecordInfo(string RecordID, string RecordName, string sn, string deviceType, DateTime StartLogDateTime, string interval, bool isUpLoad = false)
        {
            lock (locker)
            {
                DataAccess.LogIIRecord.Instance.T02RecordAdd(RecordID, RecordName, sn, deviceType, StartLogDateTime, interval, isUpLoad);
            }
        }
        public static void WriteChannelInfo(string recordID, List<DIFunctionChannelConfig> list,out Dictionary<string, string> NameAndID)
        {
            lock (locker)
            {
                // Each channel gets a fresh Guid id in N format, which is 32 hex digits without
                // dashes. Two channels with the same Name make Dictionary.Add throw, after the
                // first of them has already been stored.
                NameAndID = new Dictionary<string, string>();
                foreach (var item in list)
                {
                    
                    string channelID = Guid.NewGuid().ToString("N");
                    NameAndID.Add(item.Name, channelID);
                    // Temperature channels pass their SensorName in the argument where other
                    // channels pass their Label.
                    if (item is DIFunctionTemperatureChannelConfig)
                    {
                        DataAccess.LogIIRecord.Instance.T02ChannelInfoAdd(recordID,channelID, item.Name, (item as DIFunctionTemperatureChannelConfig)?.SensorName,
                            item.IsAutoRange ? "1" : "0", "", "", item.ElectricalFunctionType, item.Range, false);
                    }
                    else
                    {
                        DataAccess.LogIIRecord.Instance.T02ChannelInfoAdd(recordID, channelID, item.Name, item.Label,
                            item.IsAutoRange ? "1" : "0", "", "", item.ElectricalFunctionType, item.Range, false);
                    }
                }
            }
        }
        public static void WriteChannelData(DateTime dateTime, string channelInfoID,int Unit, string pressure)
        {
            DataAccess.LogIIPressure.Instance.AddT02Data(channelInfoID, Unit, pressure, "", dateTime, "");
        }
        public static void DeleteRecord(string recordID)
        {
            // The query window runs from 1900 to one day past now, so in practice the recordID
            // filter decides which rows come back.
            DateTime begin = new DateTime(1900, 1, 1);
            DateTime end = DateTime.Now.AddDays(1);
            var dt = DataAccess.LogIIRecord.Instance.GetLogIIRecords(begin, end, recordID);
            lock (locker)
            {
                // For each returned row, column 1 holds an id whose pressure data and record entry
                // are deleted; the record named by recordID is deleted last.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataAccess.LogIIPressure.Instance.Delete(dt.Rows[i].ItemArray[1].ToString());
                    DataAccess.LogIIRecord.Instance.Delete(dt.Rows[i].ItemArray[1].ToString());
                }
                DataAccess.LogIIRecord.Instance.Delete(recordID.ToString());
            }
        }
    }
}
