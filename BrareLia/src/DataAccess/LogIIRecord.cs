/*
 * Manages the LogIIRecord table, which holds one row per logging record: its gauge, range,
 * interval, summary values, colours and upload flag. Through T02ChannelInfoAdd the same columns
 * also hold per-channel settings. Queries use the shared adapter and return null after logging
 * errors. Every add builds a detached one-row table, fills it and writes it with adapter.Update
 * while holding the SQLite write lock; it returns false only when something throws. Delete removes
 * a record and its LogIIPressure samples in one transaction, so the two tables stay consistent.
 */
using System;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using System.Data.SQLite;

namespace BrareLia.DataAccess
{
    public class LogIIRecord
    {
        private static LogIIRecord _Instance;
        /// <summary>
        /// Created on first access and shared afterwards, so every query and update uses the one
        /// adapter below.
        /// </summary>
        public static LogIIRecord Instance { get { if (_Instance == null) _Instance = new LogIIRecord(); return LogIIRecord._Instance; } }
        /// <summary>
        /// Bound in the constructor to the shared SQLiteDatabase connection. Delete uses its own
        /// adapters on a separate connection instead.
        /// </summary>
        private LogIIRecordTableAdapter adapter = null;

        private LogIIRecord()
        {
            adapter = new LogIIRecordTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
        }

        /// <summary>
        /// With no serial number, only the start and end dates filter the records; otherwise the
        /// results are narrowed to that serial as well. Any exception is logged and gives null.
        /// </summary>
        public BrareLiaDataSet.LogIIRecordDataTable GetLogIIRecords(DateTime dtStart, DateTime dtEnd, string sn)
        {
            try
            {
                if (String.IsNullOrEmpty(sn))
                {
                    #region

                    return adapter.GetDataByDateV2(dtStart, dtEnd);

                    #endregion
                }
                else
                {
                    return adapter.GetDataBySNV2(dtStart, dtEnd, sn);
                }

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return null;
            }
        }

        public BrareLiaDataSet.LogIIRecordDataTable GetLogIIRecords(string recordID)
        {
            try
            {
                // A null or empty ID returns null without querying, which is the same result a
                // failed query gives.
                if (String.IsNullOrEmpty(recordID))
                {
                    return null;
                }
                else
                {
                    return adapter.GetDataByRecordID(recordID);
                }

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Copies every column of a BizLogic.LogIIRecord into a new Added row, so adapter.Update
        /// inserts it as given. The caller therefore supplies RecordNumber, the counts and the
        /// summary values itself.
        /// </summary>
        public bool Add(BizLogic.LogIIRecord record)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    // A new detached table holds only this row, so Update writes just this insert
                    // and nothing else from earlier reads.
                    BrareLiaDataSet.LogIIRecordDataTable table = new BrareLiaDataSet.LogIIRecordDataTable();
                    BrareLiaDataSet.LogIIRecordRow row = table.NewLogIIRecordRow();
                    row.RecordID = record.RecordID;
                    row.RecordName = record.RecordName;
                    row.SerialNumber = record.SerialNumber;
                    row.RecordNumber = record.RecordNumber;
                    row.StartDateTime = record.StartDateTime;
                    row.EndDateTime = record.EndDateTime;
                    row.Model = record.Model;
                    row.RangeUp = record.RangeUp;
                    row.RangeDown = record.RangeDown;
                    row.RangeUnit = record.RangeUnit;
                    row.Range = record.Range;
                    row.CollectInterval = record.CollectInterval;
                    row.Counts = record.Counts;
                    row.SID = record.SID;
                    row.MaxValue = record.MaxValue;
                    row.MinValue = record.MinValue;
                    row.AvgValue = record.AvgValue;
                    row.RealUnit = record.RealUnit;
                    row.PressureColor = record.PressureColor;
                    row.TemperatureColor = record.TemperatureColor;
                    row.IsUpload = record.IsUpload;
                    table.Rows.Add(row);
                    int val = adapter.Update(table);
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
        /// Creates a new record from the live gauge. Range text, summary values and units come from
        /// the gauge, while counts start at zero.
        /// </summary>
        public bool Add(
                string RecordID,
                string RecordName,
                DateTime StartLogDateTime,
                string interval,
                BrareLia.Model.Gauge digtalPressureGauge,
            string isUploadThing,
            string outsideModuleSN,
            string pressureColor, string temperatureColor)
        {
            // A non-empty outsideModuleSN replaces the SN on the passed gauge, and that SN is what
            // ends up in SerialNumber.
            if (!String.IsNullOrEmpty(outsideModuleSN))
            {
                digtalPressureGauge.SN = outsideModuleSN;
            }
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    BrareLiaDataSet.LogIIRecordDataTable table = new BrareLiaDataSet.LogIIRecordDataTable();
                    BrareLiaDataSet.LogIIRecordRow row = table.NewLogIIRecordRow();
                    row.RecordID = RecordID;
                    row.RecordName = RecordName;
                    row.SerialNumber = digtalPressureGauge.SN;
                    // A new record starts with its end time equal to its start time.
                    row.StartDateTime = row.EndDateTime = StartLogDateTime;
                    row.Model = digtalPressureGauge.GaugeType;
                    // The bounds go through ToString and then double.Parse under the current
                    // culture. If that text cannot be parsed, the method throws, logs the error
                    // and returns false.
                    row.RangeUp = double.Parse(digtalPressureGauge.RangeHigh.ToString());
                    row.RangeDown = double.Parse(digtalPressureGauge.RangeLow.ToString());
                    row.RangeUnit = digtalPressureGauge.RangeUnit;
                    // For example, RangeDown 0, RangeUp 60 and unit MPa give (0-60)MPa. The
                    // numbers are formatted with the current culture, as the parse above is.
                    row.Range = String.Format("({0}-{1}){2}", row.RangeDown, row.RangeUp, row.RangeUnit);
                    row.CollectInterval = interval;
                    // Counts and SID start at zero, and the minimum, average and maximum all start
                    // as the gauge's current reading text.
                    row.Counts = 0;
                    row.SID = 0;
                    row.MinValue = row.AvgValue = row.MaxValue = digtalPressureGauge.RealValueString;
                    row.RealUnit = digtalPressureGauge.TargetUnit;
                    row.PressureColor = pressureColor;//流水记录采集颜色
                    row.TemperatureColor = temperatureColor;//流水记录采集颜色
                    // The upload setting is stored exactly as the caller passes it, as text.
                    row.IsUpload = isUploadThing;
                    table.Rows.Add(row);
                    int val = adapter.Update(table);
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
        /// 用于T02指令集，增加了两个参数
        /// </summary>
        /// <param name="RecordID"></param>
        /// <param name="RecordName"></param>
        /// <param name="sn"></param>
        /// <param name="deviceType"></param>
        /// <param name="StartLogDateTime"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public bool T02RecordAdd(
                string RecordID,
                string RecordName,
                string sn,//下位机自动生成的SN，必备才有
                string deviceType,//下位机自动生成的设备型号，解析型号文件来获得
                DateTime StartLogDateTime,
                string interval,
            bool isUpLoad = false)
        {
            // Creates a T02 record from a serial and a model alone. No range is known yet, so the
            // bounds are stored as NaN and the range, unit, maximum and colour texts as empty
            // strings.
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    BrareLiaDataSet.LogIIRecordDataTable table = new BrareLiaDataSet.LogIIRecordDataTable();
                    BrareLiaDataSet.LogIIRecordRow row = table.NewLogIIRecordRow();
                    row.RecordID = RecordID;
                    row.RecordName = RecordName;
                    row.SerialNumber = sn;
                    row.StartDateTime = row.EndDateTime = StartLogDateTime;
                    row.Model = deviceType;
                    // NaN marks the upper and lower bounds as unset for records that are created
                    // before their range is read.
                    row.RangeUp = double.NaN;
                    row.RangeDown = double.NaN;
                    row.RangeUnit = "";
                    row.Range = "";
                    row.CollectInterval = interval;
                    row.Counts = 0;
                    row.SID = 0;
                    row.MaxValue = "";
                    row.RealUnit = "";
                    row.PressureColor = "";//流水记录采集颜色
                    row.TemperatureColor = "";//流水记录采集颜色
                    //改为采用参数来传递采集模式配置，因为有可能无记录
                    if (isUpLoad)
                    {
                        // Stored as text: "true" when isUpLoad is set and an empty string
                        // otherwise.
                        row.IsUpload = "true";
                    }
                    else
                    {
                        row.IsUpload = "";
                    }

                    table.Rows.Add(row);
                    int val = adapter.Update(table);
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
        /// 用于T02型号添加通道信息功能,使用了LogIIRecord表，因为和记录绑定在一起。
        /// 记录的SID必须设置成非0，否则无法加载
        /// </summary>
        /// <param name="RecordID">记录ID，从SessionState里获得</param>
        /// <param name="ID">通道ID，从下位机获得，这样用以和下位机通信 </param>
        /// <param name="ChannelName">通道名字，由上位机生成或用户自定义,数据库名称要改为更加确切的名字</param>
        /// <param name="Label">记录计名字，针对T02，只有单记录计的情况</param>
        /// <param name="IsAutoRange">是否自动量程，T02采用</param>
        /// <param name="ChannelType">T02通道类型文字描述</param>
        /// <param name="ChannelRange">T02通道量程文字描述</param>
        /// <param name="ChannelTypeByte">T02通道类型字节，ushort</param>
        /// <param name="ChannelRangeByte">T02通道量程字节，ushort</param>
        /// <returns></returns>
        public bool T02ChannelInfoAdd(
                string RecordID,//RecordID
                string ID,
                string ChannelName,
                string Label,
                string IsAutoRange,
                string ChannelType, string ChannelRange,
                byte ChannelTypeByte, byte ChannelRangeByte
            , bool IsDataFromDevice)
        {
            // Stores a T02 channel as a LogIIRecord row by reusing columns. RecordID holds the
            // channel ID and SerialNumber the owning record ID. Model holds the channel name,
            // CollectInterval the label and RangeUnit the auto-range text. MaxValue and MinValue
            // hold the type and range descriptions. RangeDown and RangeUp hold the type and range
            // bytes widened to double. Readers must apply the same mapping.
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {


                    BrareLiaDataSet.LogIIRecordDataTable table = new BrareLiaDataSet.LogIIRecordDataTable();
                    BrareLiaDataSet.LogIIRecordRow row = table.NewLogIIRecordRow();
                    row.RecordID = ID;
                    row.SerialNumber = RecordID;
                    row.Model = ChannelName;
                    row.CollectInterval = Label;
                    row.RangeUnit = IsAutoRange;
                    row.MaxValue = ChannelType;
                    row.MinValue = ChannelRange;
                    // A byte becomes a whole-number double here, for example 3 becomes 3.0, so
                    // code reading the byte back must convert it again.
                    row.RangeDown = ChannelTypeByte;
                    row.RangeUp = ChannelRangeByte;
                    // A fixed non-zero constant, in place of the 0 that ordinary records receive.
                    row.SID = 685;
                    // bool.ToString stores "True" or "False", which differs from the "true" or
                    // empty string that T02RecordAdd writes to the same column.
                    row.IsUpload = IsDataFromDevice.ToString();
                    // Channel rows are stamped with the current local time, with start and end
                    // equal.
                    row.StartDateTime = row.EndDateTime = DateTime.Now;

                    table.Rows.Add(row);
                    int val = adapter.Update(table);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }


        }



        //T02的添加记录，增加了VG类型的字段
        public bool AddVG(
                string RecordID,
                string RecordName,
                DateTime StartLogDateTime,
                string interval,
                BrareLia.Model.Gauge digtalPressureGauge,
            string isUploadThing,
            string outsideModuleSN, string vGTypeID, string pressureColor, string temperatureColor, string model)
        {
            // Works like Add, but the Model column comes from the model parameter instead of the
            // gauge's GaugeType, and VirtualGaugeTypeID is filled as well. A non-empty
            // outsideModuleSN again replaces the gauge's SN first.
            if (!String.IsNullOrEmpty(outsideModuleSN))
            {
                digtalPressureGauge.SN = outsideModuleSN;
            }
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    BrareLiaDataSet.LogIIRecordDataTable table = new BrareLiaDataSet.LogIIRecordDataTable();
                    BrareLiaDataSet.LogIIRecordRow row = table.NewLogIIRecordRow();
                    row.RecordID = RecordID;
                    row.RecordName = RecordName;
                    row.SerialNumber = digtalPressureGauge.SN;
                    row.StartDateTime = row.EndDateTime = StartLogDateTime;
                    row.Model = model;
                    // The same culture-dependent round trip as in Add: text that cannot be parsed
                    // throws, and the method returns false.
                    row.RangeUp = double.Parse(digtalPressureGauge.RangeHigh.ToString());
                    row.RangeDown = double.Parse(digtalPressureGauge.RangeLow.ToString());
                    row.RangeUnit = digtalPressureGauge.RangeUnit;
                    row.Range = String.Format("({0}-{1}){2}", row.RangeDown, row.RangeUp, row.RangeUnit);
                    row.CollectInterval = interval;
                    row.Counts = 0;
                    row.SID = 0;
                    row.MinValue = row.AvgValue = row.MaxValue = digtalPressureGauge.RealValueString;
                    row.RealUnit = digtalPressureGauge.TargetUnit;
                    //T02使用的新增加
                    row.VirtualGaugeTypeID = vGTypeID;
                    row.PressureColor = pressureColor;//流水记录采集颜色
                    row.TemperatureColor = temperatureColor;//流水记录采集颜色

                    row.IsUpload = isUploadThing;
                    table.Rows.Add(row);
                    int val = adapter.Update(table);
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
        /// Deletes the record row and then every pressure sample with the same record ID. Both
        /// deletes run on one connection and transaction, so either both take effect or, after a
        /// rollback, neither does.
        /// </summary>
        public bool Delete(string recordID)
        {
            try
            {
                using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString))
                {
                    using (System.Data.SQLite.SQLiteConnection connection = new SQLiteConnection(SQLiteDatabase.Instance.ConnectionString))
                    {
                        connection.Open();
                        System.Data.SQLite.SQLiteTransaction transaction = connection.BeginTransaction();
                        try
                        {
                            LogIIRecordTableAdapter tableAdapter = new LogIIRecordTableAdapter();
                            tableAdapter.Connection = connection;

                            tableAdapter.DeleteQuery(recordID);

                            // The pressure adapter shares the connection, so its delete joins the
                            // same transaction as the record delete.
                            BrareLia.DataAccess.BrareLiaDataSetTableAdapters.LogIIPressureTableAdapter p = new BrareLia.DataAccess.BrareLiaDataSetTableAdapters.LogIIPressureTableAdapter();
                            p.Connection = connection;
                            p.DeleteQuery(recordID);

                            transaction.Commit();

                            return true;
                        }
                        catch (Exception ex)
                        {
                            // Rolls back both deletes and rethrows, so the outer catch logs the
                            // error and returns false.
                            transaction.Rollback();
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes recordNumber to the row with the given record ID. It returns true only when
        /// exactly one row changed, so an unknown ID (0 rows) or duplicate IDs (2 or more) give
        /// false.
        /// </summary>
        public bool UpdateReocrdNumberByRecordID(string recordID, string recordNumber)
        {
            try
            {
                return adapter.UpdateRecordNumber(recordNumber, recordID) == 1;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
    }
}
