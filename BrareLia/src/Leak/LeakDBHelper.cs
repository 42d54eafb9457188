/*
 * Stores and reads leak-test records in SQLite through DapperHelper. Each record is one LeakModel
 * row keyed by ID, with setting, UUT info, progress and result rows plus many LeakData sample rows
 * that point back to it through LeakModel_ID. CreateRecord writes a record, AddDataAndUpdateResult
 * appends samples, and SetLeakStart and SetLeakStop open and close leak intervals, so a start must
 * come before its stop. The read methods rebuild the object graph and recompute wait time, leakage
 * and rate in memory. The write methods report success by comparing the number of statements with
 * the summed affected-row counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dapper;
using BrareLia.Base;
using BrareLia.BizLogic.Structs;
using BrareLia.DataAccess;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using BrareLia.Leak.Dapper;
using Selbera.Domain.DataProcessing;

namespace BrareLia.Leak
{
    public class LeakDBHelper
    {
        /// <summary>
        /// Each insert runs on its own connection outside any transaction, so rows already written
        /// stay in the database when a later insert fails.
        /// </summary>
        public static bool CreateRecord(LeakModel leakModel)
        {
            LeakSetting leakSetting = leakModel.Setting;
            LeakUUTInfo leakUUTInfo = leakModel.UUTInfo;
            LeakProgressData leakProgressData = leakModel.ProgressData;
            LeakResultData leakResultData = leakModel.ResultData;
            int r = 0;
            int statementCount = 0;
            int affectedRows = 0;
            #region Insert
            // The LeakModel row carries only its ID. The child rows use the LeakModel_ID already
            // set on each child object, which this method does not fill in.
            r = DapperHelper<LeakModel>.Execute(@"insert into LeakModel(ID) values (@ID)", leakModel);
            // statementCount counts the attempted inserts and affectedRows sums row counts; the result is true when each
            // insert is taken to have added one row.
            statementCount++;
            affectedRows += r;
            if (leakSetting != null)
            {
                // Each later insert stores its row count in r, which affectedRows then adds.
                r = DapperHelper<LeakModel>.Execute(@"insert into leakSetting(ID,LeakModel_ID,TestName,Note,SetPoint,AllowedErrorPercent,DurationTimeS,Internal)
                values (@ID,@LeakModel_ID,@TestName,@Note,@SetPoint,@AllowedErrorPercent,@DurationTimeS,@Internal)", leakSetting);
                statementCount++;
                affectedRows += r;
            }
            if (leakUUTInfo != null)
            {
                r = DapperHelper<LeakUUTInfo>.Execute(@"insert into LeakUUTInfo(ID,LeakModel_ID,Model,SN,RangeUp,RangeDown,Unit,RangeUnit)
                    values (@ID,@LeakModel_ID,@Model,@SN,@RangeUp,@RangeDown,@Unit,@RangeUnit)", leakUUTInfo);
                statementCount++;
                affectedRows += r;
            }
            if (leakProgressData != null)
            {
                r = DapperHelper<LeakProgressData>.Execute(@"insert into LeakProgressData(ID,LeakModel_ID,LogStartTime,LogEndTime,StartValue,EndValue,WaitTimeS,StartTemperature,EndTemperature)
                    values (@ID,@LeakModel_ID,@LogStartTime,@LogEndTime,@StartValue,@EndValue,@WaitTimeS,@StartTemperature,@EndTemperature)", leakProgressData);
                statementCount++;
                affectedRows += r;
            }
            if (leakResultData != null)
            {
                r = DapperHelper<LeakResultData>.Execute("insert into LeakResultData(ID,LeakModel_ID,Leakage,LeakRate) values (@ID,@LeakModel_ID,@Leakage,@LeakRate)", leakResultData);
                statementCount++;
                affectedRows += r;
            }
            #endregion
            // Example: a model with only a setting and a result gives three statements. If the
            // result insert fails, Execute returns 0, the sum is 2 against 3, and the method
            // returns false.
            return statementCount.Equals(affectedRows);
        }

        /// <summary>
        /// Appends one sample and moves the record's progress end time, with the two statements
        /// running on separate connections.
        /// </summary>
        public static bool AddDataAndUpdateResult(LeakData leakData)
        {
            int r = 0;
            int statementCount = 0;
            int affectedRows = 0;
            r = DapperHelper<LeakData>.Execute("insert into leakData(ID,LeakModel_ID,DateTime,Value,Temperature) values (@ID,@LeakModel_ID,@DateTime,@Value,@Temperature)", leakData);
            statementCount++;
            affectedRows += r;
            // LogEndTime becomes the current clock time, not the sample's DateTime, and every
            // progress row of the model is updated.
            r = DapperHelper<LeakProgressData>.Execute("update LeakProgressData set LogEndTime=@LogEndTime where LeakModel_ID=@LeakModel_ID", new { LogEndTime = DateTime.Now, LeakModel_ID = leakData.LeakModel_ID });
            statementCount++;
            affectedRows += r;
            // There are two statements, so the method returns true when the counts sum to 2, for
            // example one inserted sample plus one updated progress row.
            return statementCount.Equals(affectedRows);
        }

        /// <summary>
        /// Starts or restarts a leak interval, writing it both to the progress columns and to the
        /// serialized interval list.
        /// </summary>
        public static bool SetLeakStart(string id, DateTime dateTime, string value, string Temperature)
        {
            string sql = @"select * from LeakProgressData where LeakModel_ID = @LeakModel_ID";
            // Only the last progress row returned is used. When there is none, nothing is written
            // and the method returns false.
            var Source = DapperHelper<LeakProgressData>.Query(sql, new { LeakModel_ID = id }).LastOrDefault();
            if (Source != null)
            {
                string data = string.Empty;
                List<LeakRepeatData> leakRepeatDatas = new List<LeakRepeatData>();
                if (!string.IsNullOrEmpty(Source.RepeatValue))
                {
                    // RepeatValue holds a Base64 string of a binary-serialized
                    // List<LeakRepeatData>. A null or empty value means no intervals have been
                    // recorded yet.
                    byte[] buffer2 = Convert.FromBase64String(Source.RepeatValue);
                    MemoryStream stream2 = new MemoryStream(buffer2);
                    leakRepeatDatas = SerializerFactory.BinaryDeserialize(new List<LeakRepeatData>().GetType(), stream2) as List<LeakRepeatData>;
                }
                // An entry without EndValue marks an interval that was started but not stopped,
                // and the last entry is the one rewritten. For example, [closed, open] becomes
                // [closed, restarted], while [closed] becomes [closed, new].
                if (leakRepeatDatas.Any(t => string.IsNullOrEmpty(t.EndValue)))
                {
                    var m = leakRepeatDatas.LastOrDefault();
                    m.LeakStartTime = dateTime;
                    m.StartValue = value;
                    m.StartTemperature = Temperature;
                }
                else
                {
                    leakRepeatDatas.Add(new LeakRepeatData() { LeakStartTime = dateTime, StartValue = value, StartTemperature = Temperature });
                }

                MemoryStream stream = SerializerFactory.BinarySerialize(leakRepeatDatas);
                // If serialization yields no stream, data stays empty and RepeatValue is written
                // as an empty string.
                if (stream != null)
                {
                    byte[] buffer = stream.GetBuffer();
                    data = Convert.ToBase64String(buffer);
                }

                // The top-level start columns mirror the newest interval, and IsRepeat is set to
                // true on every call.
                int r = DapperHelper<LeakProgressData>.Execute(@"update LeakProgressData set LeakStartTime=@LeakStartTime,StartValue=@StartValue,StartTemperature=@StartTemperature,
                                                  IsRepeat=@IsRepeat,RepeatValue=@RepeatValue where LeakModel_ID=@LeakModel_ID",
                    new { LeakStartTime = dateTime, StartValue = value, StartTemperature = Temperature, LeakModel_ID = id, IsRepeat = true, RepeatValue = data });
                return r > 0;
            }
            else
                return false;
        }

        /// <summary>
        /// Closes the interval opened by SetLeakStart. The progress row is read and decoded the
        /// same way, then the end time, value and temperature are written onto the last list entry.
        /// </summary>
        public static bool SetLeakStop(string id, DateTime dateTime, string value, string temperature)
        {
            string sql = @"select * from LeakProgressData where LeakModel_ID = @LeakModel_ID";
            var Source = DapperHelper<LeakProgressData>.Query(sql, new { LeakModel_ID = id }).LastOrDefault();
            if (Source != null)
            {
                string data = string.Empty;
                List<LeakRepeatData> leakRepeatDatas = new List<LeakRepeatData>();
                if (!string.IsNullOrEmpty(Source.RepeatValue))
                {
                    byte[] buffer2 = Convert.FromBase64String(Source.RepeatValue);
                    MemoryStream stream2 = new MemoryStream(buffer2);
                    leakRepeatDatas = SerializerFactory.BinaryDeserialize(new List<LeakRepeatData>().GetType(), stream2) as List<LeakRepeatData>;
                }
                if (leakRepeatDatas.Any(t => string.IsNullOrEmpty(t.EndValue)))
                {
                    var m = leakRepeatDatas.LastOrDefault();
                    m.LeakEndTime = dateTime;
                    m.EndValue = value;
                    m.EndTemperature = temperature;
                }
                else
                {
                    // With no open interval nothing is written, so a stop without a prior start
                    // returns false.
                    return false;
                }

                MemoryStream stream = SerializerFactory.BinarySerialize(leakRepeatDatas);
                if (stream != null)
                {
                    byte[] buffer = stream.GetBuffer();
                    data = Convert.ToBase64String(buffer);
                }

                int r = DapperHelper<LeakProgressData>.Execute(@"update LeakProgressData set LeakEndTime=@LeakEndTime,EndValue=@EndValue,EndTemperature=@EndTemperature,
                                                  IsRepeat=@IsRepeat,RepeatValue=@RepeatValue where LeakModel_ID=@LeakModel_ID",
                    new { LeakEndTime = dateTime, EndValue = value, EndTemperature = temperature, LeakModel_ID = id, IsRepeat = true, RepeatValue = data });
                return r > 0;
            }
            else
                return false;
        }

        /// <summary>
        /// Loads every LeakModel row, then fills each model's four child objects with one
        /// multi-statement query per model.
        /// </summary>
        public static List<LeakModel> QueryRecordInfo()
        {
            var leakModelList = DapperHelper<LeakModel>.Query(@"select * from LeakModel");
            for (int i = 0; i < leakModelList.Count; i++)
            {
                string sql = @"select * from LeakSetting where LeakModel_ID = @LeakModel_ID;
                    select * from LeakUUTInfo where LeakModel_ID = @LeakModel_ID;
                    select * from LeakProgressData where LeakModel_ID = @LeakModel_ID;
                    select * from LeakResultData where LeakModel_ID = @LeakModel_ID;";
                try
                {
                    // The four result sets must be read in the same order as the selects, or each
                    // one is mapped into the wrong type.
                    using (var multi = DapperHelper<LeakModel>.GetConnection().QueryMultiple(sql, new { LeakModel_ID = leakModelList[i].ID }))
                    {
                        // SingleOrDefault throws when a table holds two rows for one model. All
                        // four reads happen before any assignment, so the catch logs the error,
                        // leaves all four children of that model null, and the loop moves on.
                        LeakSetting t = multi.Read<LeakSetting>().SingleOrDefault();
                        LeakUUTInfo c1 = multi.Read<LeakUUTInfo>().SingleOrDefault();
                        LeakProgressData c2 = multi.Read<LeakProgressData>().SingleOrDefault();
                        LeakResultData r = multi.Read<LeakResultData>().SingleOrDefault();
                        leakModelList[i].Setting = t;
                        leakModelList[i].UUTInfo = c1;
                        leakModelList[i].ProgressData = c2;
                        leakModelList[i].ResultData = r;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
            return leakModelList as List<LeakModel>;
        }

        public static LeakModel QueryRecordInfoAndData(string recordID)
        {
            // This loads every record with its children and then picks the first one with the
            // given ID, so the cost grows with the total number of records.
            var m = QueryRecordInfo().Where(t => t.ID.Equals(recordID)).FirstOrDefault();
            if (m == null)
                return null;
            var dataList = QueryRecordData(recordID);
            m.DataList = new List<LeakData>();
            // Results are recomputed only when at least one sample exists and both leak times are
            // set. Otherwise the stored values are returned as read.
            if (dataList != null && dataList.Count > 0)
            {
                m.DataList = dataList;
                if (m.ProgressData != null && m.ResultData != null && m.ProgressData.LeakStartTime.HasValue && m.ProgressData.LeakEndTime.HasValue)
                {
                    // Wait time is leak end minus leak start, in seconds. A zero or negative span
                    // skips the recomputation.
                    double waiteTime = (m.ProgressData.LeakEndTime.Value - m.ProgressData.LeakStartTime.Value).TotalSeconds;
                    if (waiteTime > 0)
                    {
                        m.ProgressData.WaitTimeS = waiteTime;
                        float startValue;
                        float endValue;
                        // Values are stored as text, and a comma decimal separator becomes a point
                        // before parsing, so "1,5" reads as 1.5. Both values must parse or nothing
                        // changes.
                        if (DataConverter.ICStringToFloat(m.ProgressData.StartValue.Replace(",", "."), out startValue) && DataConverter.ICStringToFloat(m.ProgressData.EndValue.Replace(",", "."), out endValue))
                        {
                            // Subtracting through decimal avoids float residue. For example, 2.3f
                            // minus 1.1f gives exactly 1.2 instead of a value such as 1.1999999.
                            m.ResultData.Leakage = Convert.ToDouble(Convert.ToDecimal(endValue) - Convert.ToDecimal(startValue));
                            // Rate is change per second to 4 places: 1.2 over 300 s is 0.004.
                            // Results are only recomputed when ResultData is present.
                            m.ResultData.LeakRate = Math.Round((endValue - startValue) / waiteTime, 4);
                        }
                    }
                }
            }
            // The recomputed fields live only on the returned object, and nothing here writes them
            // back to the database.
            return m;
        }

        public static List<LeakData> QueryRecordData(string id)
        {
            // Passes on DapperHelper.Query's null on failure, which is why QueryRecordInfoAndData
            // checks the result for null.
            return DapperHelper<LeakData>.Query(@"select * from LeakData where LeakModel_ID=@LeakModel_ID", new { LeakModel_ID = id });
        }

        public static int QueryRecordDataCount(string id)
        {
            // COUNT(*) always yields one row, so QueryFirst never reaches its no-rows case here.
            return DapperHelper<int>.QueryFirst(@"select COUNT(*) from LeakData where LeakModel_ID=@LeakModel_ID", new { LeakModel_ID = id });
        }

        /// <summary>
        /// Deletes the record and all of its child and sample rows, with each delete running
        /// separately.
        /// </summary>
        public static bool DeleteLeakRecord(string id)
        {
            int r = 0;
            int statementCount = 0;
            int affectedRows = 0;
            r = DapperHelper<int>.Execute("delete from LeakModel where ID=@ID", new { ID = id });
            statementCount++;
            affectedRows += r;
            // From here on r keeps the count from the LeakModel delete, because the later deletes'
            // counts are not stored. The result is therefore true exactly when that delete removed
            // one row: 5 × 1 + 1 = 6, the number of statements.
            DapperHelper<int>.Execute("delete from LeakSetting where LeakModel_ID=@ID", new { ID = id });
            statementCount++;
            affectedRows += r;
            DapperHelper<int>.Execute("delete from LeakUUTInfo where LeakModel_ID=@ID", new { ID = id });
            statementCount++;
            affectedRows += r;
            DapperHelper<LeakProgressData>.Execute("delete from LeakProgressData where LeakModel_ID=@ID", new { ID = id });
            statementCount++;
            affectedRows += r;
            DapperHelper<LeakResultData>.Execute("delete from LeakResultData where LeakModel_ID=@ID", new { ID = id });
            statementCount++;
            affectedRows += r;
            DapperHelper<int>.Execute("delete from LeakData where LeakModel_ID=@ID", new { ID = id });
            statementCount++;
            affectedRows += r > 0 ? 1 : 0;
            return statementCount.Equals(affectedRows);
        }

        public static BrareLiaDataSet.LogIIRecordRow ConvertLeakModelToDBRow(LeakModel leakModel)
        {
            var tb= new BrareLiaDataSet.LogIIRecordDataTable();
           // NewRow gives a row with the table's schema but does not add it to that table.
           BrareLiaDataSet.LogIIRecordRow newRecord = (BrareLiaDataSet.LogIIRecordRow)tb.NewRow();
            newRecord.RecordID = leakModel.ID;
            newRecord.RecordName = leakModel.Setting?.TestName;
            newRecord.SerialNumber = leakModel.UUTInfo?.SN;
            newRecord.Model = leakModel.UUTInfo?.Model;
            // A range of 0 to 100 with unit "kPa" gives "(0-100)kPa". Without UUT info the result
            // is "(-)".
            newRecord.Range = $"({leakModel.UUTInfo?.RangeDown}-{leakModel.UUTInfo?.RangeUp}){leakModel.UUTInfo?.RangeUnit}";
            // RangeDown and RangeUp take the default value when UUTInfo is null.
            newRecord.RangeDown = (leakModel.UUTInfo?.RangeDown).GetValueOrDefault();
            newRecord.RangeUp = (leakModel.UUTInfo?.RangeUp).GetValueOrDefault();
            // LogStartTime itself is non-nullable, so only a missing ProgressData makes the start
            // time fall back to the current time.
            newRecord.StartDateTime = GetValidDatetime(leakModel.ProgressData?.LogStartTime);
            newRecord.EndDateTime = GetValidDatetime(leakModel.ProgressData?.LogEndTime);
            // CollectInterval and RangeUnit come from the setting, while RealUnit comes from the
            // UUT info.
            newRecord.CollectInterval = GetNotString(leakModel.Setting?.Internal);
            newRecord.RangeUnit = GetNotString(leakModel.Setting?.Unit);
            newRecord.RealUnit = leakModel.UUTInfo?.Unit;
            newRecord.SID = 0;
            newRecord.VirtualGaugeTypeID = "LeakTest";
            newRecord.DataColumn1 = "";
            newRecord.PressureColor = "";
            newRecord.TemperatureColor = "";
            // Each converted record costs one extra COUNT query.
            newRecord.Counts = QueryRecordDataCount(leakModel.ID);
            return newRecord;
        }

        public static DateTime GetValidDatetime(DateTime? dt)
        {
            // Null becomes the current local time, so two calls can return different values.
            return dt.HasValue ? dt.Value : DateTime.Now;
        }

        public static string GetNotString(string s)
        {
            // Null becomes an empty string, for DataSet columns that take text.
            return s ?? "";
        }


    }
}
