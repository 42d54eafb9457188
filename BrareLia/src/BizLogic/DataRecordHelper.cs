using System;
using System.Collections.Generic;
using System.Data.SQLite;
using BrareLia.DataAccess;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// Stores records read from instruments: the record row, its channel rows and the channel
    /// readings, all records in one transaction.
    /// </summary>
    public class DataRecordHelper
    {
        /// <summary>
        /// False, with nothing stored, when any write fails.
        /// </summary>
        public static bool Upload(List<LogIIRecordData> records)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                using (SQLiteConnection connection = new SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        LogIIRecordTableAdapter recordAdapter = new LogIIRecordTableAdapter { Connection = connection, Transaction = transaction };
                        ADT760ChannelInfoTableAdapter infoAdapter = new ADT760ChannelInfoTableAdapter { Connection = connection, Transaction = transaction };
                        ADT760ChannelDataTableAdapter dataAdapter = new ADT760ChannelDataTableAdapter { Connection = connection, Transaction = transaction };
                        foreach (LogIIRecordData record in records)
                        {
                            BrareLiaDataSet.LogIIRecordDataTable recordTable = new BrareLiaDataSet.LogIIRecordDataTable();
                            BrareLiaDataSet.LogIIRecordRow row = recordTable.NewLogIIRecordRow();
                            LogIIRecord r = record.LogIIRecord;
                            row.RecordID = r.RecordID;
                            row.StartDateTime = r.StartDateTime;
                            row.EndDateTime = r.EndDateTime;
                            row.Model = r.Model;
                            row.SerialNumber = r.SerialNumber;
                            row.RangeDown = r.RangeDown;
                            row.RangeUp = r.RangeUp;
                            row.RangeUnit = r.RangeUnit;
                            row.CollectInterval = r.CollectInterval;
                            row.Counts = r.Counts;
                            row.MaxValue = r.MaxValue;
                            row.MinValue = r.MinValue;
                            row.AvgValue = r.AvgValue;
                            row.RealUnit = r.RealUnit;
                            row.SID = r.SID;
                            row.Range = r.Range;
                            row.RecordName = r.RecordName;
                            row.RecordNumber = r.RecordNumber;
                            row.IsUpload = r.IsUpload;
                            row.VirtualGaugeTypeID = r.VirtualGaugeTypeID;
                            row.PressureColor = r.PressureColor;
                            row.TemperatureColor = r.TemperatureColor;
                            row.ResultName = r.ResultName;
                            recordTable.Rows.Add(row);
                            recordAdapter.Update(recordTable);

                            BrareLiaDataSet.ADT760ChannelInfoDataTable infoTable = new BrareLiaDataSet.ADT760ChannelInfoDataTable();
                            foreach (ADT760ChannelInfo info in record.ADT760ChannelInfos)
                            {
                                BrareLiaDataSet.ADT760ChannelInfoRow infoRow = infoTable.NewADT760ChannelInfoRow();
                                infoRow.ID = info.ID;
                                infoRow.SN = info.SN;
                                infoRow.Down = info.Down;
                                infoRow.Up = info.Up;
                                infoRow.Unit = info.Unit;
                                infoRow.ChannelName = info.ChannelName;
                                infoRow.RecordID = info.RecordID;
                                infoTable.Rows.Add(infoRow);
                            }
                            infoAdapter.Update(infoTable);

                            BrareLiaDataSet.ADT760ChannelDataDataTable dataTable = new BrareLiaDataSet.ADT760ChannelDataDataTable();
                            foreach (ADT760ChannelData data in record.ADT760ChannelDatas)
                            {
                                BrareLiaDataSet.ADT760ChannelDataRow dataRow = dataTable.NewADT760ChannelDataRow();
                                dataRow.ChannelInfoID = data.ChannelInfoID;
                                dataRow.ChannelValue = data.ChannelValue;
                                dataRow.CollectTime = data.CollectTime;
                                dataTable.Rows.Add(dataRow);
                            }
                            dataAdapter.Update(dataTable);
                        }
                        transaction.Commit();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// PGC2 files hold the readings sample by sample, one value per channel in channel order.
        /// Each channel gets a new id; sample i is dated start + i × interval.
        /// </summary>
        public static bool UploadPGC2(List<DataLoggerRecord> loggerRecords)
        {
            List<LogIIRecordData> records = new List<LogIIRecordData>();
            foreach (DataLoggerRecord logger in loggerRecords)
            {
                LogIIRecordData record = new LogIIRecordData { LogIIRecord = logger.LogIIRecord, ADT760ChannelInfos = logger.ADT760ChannelInfos, ADT760ChannelDatas = new List<ADT760ChannelData>() };
                int channels = logger.ADT760ChannelInfos.Count;
                for (int c = 0; c < channels; c++)
                {
                    logger.ADT760ChannelInfos[c].ID = Guid.NewGuid().ToString() + c;
                    logger.ADT760ChannelInfos[c].RecordID = logger.LogIIRecord.RecordID;
                }
                double interval = double.Parse(logger.LogIIRecord.CollectInterval);
                for (int i = 0; i + channels <= logger.ChannelData.Count; i += channels)
                {
                    DateTime time = logger.LogIIRecord.StartDateTime.AddSeconds(interval * (i / channels));
                    for (int c = 0; c < channels; c++)
                    {
                        record.ADT760ChannelDatas.Add(new ADT760ChannelData { ChannelInfoID = logger.ADT760ChannelInfos[c].ID, ChannelValue = logger.ChannelData[i + c], CollectTime = time });
                    }
                }
                records.Add(record);
            }
            return Upload(records);
        }

        /// <summary>
        /// 760 logger files hold the readings sample by sample, one value per channel in channel order,
        /// sampled every LoggerInfo.Interval seconds from the logger's start. Loggers whose data or
        /// channel info could not be read are left out.
        /// </summary>
        public static bool Upload(List<ADT760DataLoggerRecord> loggerRecords)
        {
            List<LogIIRecordData> records = new List<LogIIRecordData>();
            foreach (ADT760DataLoggerRecord logger in loggerRecords)
            {
                if (logger.ChannelData == null || logger.LoggerInfo == null)
                    continue;
                var host = logger.HostInfo;
                LogIIRecord r = new LogIIRecord { RecordID = Guid.NewGuid().ToString(), RecordName = logger.LoggerBriefInfo.LoggerName, SerialNumber = host.SN, Model = host.GaugeType };
                r.RecordNumber = host.GaugeType + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                r.RangeDown = host.RangeLow;
                r.RangeUp = host.RangeHigh;
                r.RangeUnit = r.RealUnit = host.RangeUnit;
                r.Range = string.Format("({0}-{1}){2}", r.RangeDown, r.RangeUp, r.RangeUnit);
                r.StartDateTime = logger.LoggerBriefInfo.StartTime;
                r.CollectInterval = logger.LoggerInfo.Interval.ToString();
                int channels = logger.LoggerInfo.ChannelInfos.Count;
                r.Counts = channels == 0 ? 0 : logger.ChannelData.Length / channels;
                r.EndDateTime = r.StartDateTime.AddSeconds((double)logger.LoggerInfo.Interval * r.Counts);
                r.MaxValue = r.AvgValue = r.MinValue = "---";
                r.IsUpload = "1";
                LogIIRecordData record = new LogIIRecordData { LogIIRecord = r, ADT760ChannelInfos = new List<ADT760ChannelInfo>(), ADT760ChannelDatas = new List<ADT760ChannelData>() };
                for (int c = 0; c < channels; c++)
                {
                    var info = logger.LoggerInfo.ChannelInfos[c];
                    record.ADT760ChannelInfos.Add(new ADT760ChannelInfo { ID = r.RecordID + c, RecordID = r.RecordID, SN = info.SN, Down = info.Lrv, Up = info.Urv, Unit = info.ChannelUnit?.Name, ChannelName = info.ChannelName });
                }
                for (int i = 0; i < r.Counts; i++)
                {
                    DateTime time = r.StartDateTime.AddSeconds((double)logger.LoggerInfo.Interval * i);
                    for (int c = 0; c < channels; c++)
                    {
                        record.ADT760ChannelDatas.Add(new ADT760ChannelData { ChannelInfoID = record.ADT760ChannelInfos[c].ID, ChannelValue = logger.ChannelData[i * channels + c], CollectTime = time });
                    }
                }
                records.Add(record);
            }
            return Upload(records);
        }
    }
}
