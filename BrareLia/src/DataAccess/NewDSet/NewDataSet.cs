using System.Data;

namespace BrareLia.DataAccess.NewDSet
{
    /// <summary>
    /// Typed tables of the alarm limits kept per record (Alarm) and per record and channel
    /// (MultiChannelAlarm). The valid flags are the text True or False.
    /// </summary>
    public class NewDataSet : System.Data.DataSet
    {
        public class AlarmDataTable : TypedTable<AlarmRow>
        {
            /// <summary>
            /// RecordID is text, and IsUpValid and IsDownValid are text rather than bool, so tests
            /// must compare against the strings True and False.
            /// </summary>
            public AlarmDataTable() : base("Alarm", "ID", typeof(long), "AlarmUp", typeof(double), "AlarmDown", typeof(double), "Unit", typeof(string),
                "RecordID", typeof(string), "IsUpValid", typeof(string), "IsDownValid", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new AlarmRow(builder); }
        }

        public class AlarmRow : TypedRow
        {
            internal AlarmRow(DataRowBuilder rb) : base(rb) { }
            public double AlarmUp { get { return Get<double>("AlarmUp"); } set { this["AlarmUp"] = value; } }
            public double AlarmDown { get { return Get<double>("AlarmDown"); } set { this["AlarmDown"] = value; } }
            public string Unit { get { return Text("Unit"); } set { this["Unit"] = value; } }
            public string IsUpValid { get { return Text("IsUpValid"); } set { this["IsUpValid"] = value; } }
            public string IsDownValid { get { return Text("IsDownValid"); } set { this["IsDownValid"] = value; } }
        }

        public class MultiChannelAlarmDataTable : TypedTable<MultiChannelAlarmRow>
        {
            public MultiChannelAlarmDataTable() : base("MultiChannelAlarm", "ID", typeof(long), "ModuleName", typeof(string), "AlarmUp", typeof(double),
                "AlarmDown", typeof(double), "Unit", typeof(string), "RecordID", typeof(string), "IsUpValid", typeof(string), "IsDownValid", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new MultiChannelAlarmRow(builder); }
        }

        /// <summary>
        /// Deriving from AlarmRow works because its accessors look up columns by name, and
        /// MultiChannelAlarm has the same AlarmUp, AlarmDown, Unit and valid-flag columns. Code
        /// written for AlarmRow can therefore take these rows.
        /// </summary>
        public class MultiChannelAlarmRow : AlarmRow
        {
            internal MultiChannelAlarmRow(DataRowBuilder rb) : base(rb) { }
            public string ModuleName { get { return Text("ModuleName"); } set { this["ModuleName"] = value; } }
        }
    }
}

namespace BrareLia.DataAccess.NewDSet.NewDataSetTableAdapters
{
    public class AlarmTableAdapter : SQLiteTableAdapter<NewDataSet.AlarmDataTable>
    {
        public AlarmTableAdapter() : base("Alarm", "ID") { }

        public virtual NewDataSet.AlarmDataTable GetDataByRecordID(string RecordID)
        {
            return Select("WHERE RecordID = @p0", RecordID);
        }

        /// <summary>
        /// The decimal limits are narrowed to double to fit the double columns, and a null limit
        /// stays null. Digits beyond double precision are lost: 0.1234567890123456789 keeps only
        /// about 16 significant digits.
        /// </summary>
        public virtual int InsertQuery(decimal? AlarmUp, decimal? AlarmDown, string Unit, string RecordID, string IsUpValid, string IsDownValid)
        {
            return Execute("INSERT INTO Alarm (AlarmUp, AlarmDown, Unit, RecordID, IsUpValid, IsDownValid) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                (double?)AlarmUp, (double?)AlarmDown, Unit, RecordID, IsUpValid, IsDownValid);
        }

        /// <summary>
        /// Removes every alarm row of the record. There is no update, so changing limits means
        /// deleting and then calling InsertQuery.
        /// </summary>
        public virtual int DeleteQuery(string RecordID)
        {
            return Execute("DELETE FROM Alarm WHERE RecordID = @p0", RecordID);
        }
    }

    public class MultiChannelAlarmTableAdapter : SQLiteTableAdapter<NewDataSet.MultiChannelAlarmDataTable>
    {
        public MultiChannelAlarmTableAdapter() : base("MultiChannelAlarm", "ID") { }

        /// <summary>
        /// Both the record and the module must match, which gives the rows of one channel of one
        /// record.
        /// </summary>
        public virtual NewDataSet.MultiChannelAlarmDataTable GetDataBy1(string RecordID, string ModuleName)
        {
            return Select("WHERE RecordID = @p0 AND ModuleName = @p1", RecordID, ModuleName);
        }

        public virtual int InsertQuery(string ModuleName, decimal? AlarmUp, decimal? AlarmDown, string Unit, string RecordID, string IsUpValid, string IsDownValid)
        {
            return Execute("INSERT INTO MultiChannelAlarm (ModuleName, AlarmUp, AlarmDown, Unit, RecordID, IsUpValid, IsDownValid) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                ModuleName, (double?)AlarmUp, (double?)AlarmDown, Unit, RecordID, IsUpValid, IsDownValid);
        }

        /// <summary>
        /// Deletes the rows of every module of the record, because ModuleName is not a filter here.
        /// </summary>
        public virtual int DeleteQuery(string RecordID)
        {
            return Execute("DELETE FROM MultiChannelAlarm WHERE RecordID = @p0", RecordID);
        }
    }
}
