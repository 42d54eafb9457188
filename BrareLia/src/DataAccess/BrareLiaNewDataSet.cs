using System;
using System.Data;

namespace BrareLia.DataAccess
{
    /// <summary>
    /// Typed table of the high-speed readings, filled by the table adapter in
    /// BrareLiaNewDataSetTableAdapters.
    /// </summary>
    public class BrareLiaNewDataSet : System.Data.DataSet
    {
        public class LogIIHignSpeedPressureDataTable : TypedTable<LogIIHignSpeedPressureRow>
        {
            /// <summary>
            /// Column names must match the designer adapter's ColumnMappings, because Fill maps by
            /// name. The order here is the ItemArray order.
            /// </summary>
            public LogIIHignSpeedPressureDataTable() : base("LogIIHignSpeedPressure", "ID", typeof(long), "RecordID", typeof(string),
                "MeasureID", typeof(int), "Count", typeof(int), "Value", typeof(string), "CollectTime", typeof(DateTime)) { }
            /// <summary>
            /// Fill creates rows through this override. Without it, rows would not be
            /// LogIIHignSpeedPressureRow and casts to it would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LogIIHignSpeedPressureRow(builder); }
        }

        public class LogIIHignSpeedPressureRow : TypedRow
        {
            internal LogIIHignSpeedPressureRow(DataRowBuilder rb) : base(rb) { }
            public long ID { get { return Get<long>("ID"); } set { this["ID"] = value; } }
            public string RecordID { get { return Text("RecordID"); } set { this["RecordID"] = value; } }
            public int MeasureID { get { return Get<int>("MeasureID"); } set { this["MeasureID"] = value; } }
            public int Count { get { return Get<int>("Count"); } set { this["Count"] = value; } }
            public string Value { get { return Text("Value"); } set { this["Value"] = value; } }
            public DateTime CollectTime { get { return Get<DateTime>("CollectTime"); } set { this["CollectTime"] = value; } }
        }
    }
}
