using System;
using System.Data;

namespace BrareLia.DataAccess
{
    /// <summary>
    /// Typed tables of DataV2.db3: records, readings, channel tables, device profiles, units and
    /// settings. Columns are in table order, which callers read through ItemArray.
    /// </summary>
    public class BrareLiaDataSet : System.Data.DataSet
    {
        public class LogIIRecordDataTable : TypedTable<LogIIRecordRow>
        {
            /// <summary>
            /// The order of the name/type pairs here is the ItemArray order. Inserting a column
            /// shifts every later index callers read.
            /// </summary>
            public LogIIRecordDataTable() : base("LogIIRecord", "ID", typeof(int), "RecordID", typeof(string), "StartDateTime", typeof(DateTime),
                "EndDateTime", typeof(DateTime), "Model", typeof(string), "SerialNumber", typeof(string), "RangeDown", typeof(double),
                "RangeUp", typeof(double), "RangeUnit", typeof(string), "CollectInterval", typeof(string), "Counts", typeof(int),
                "MaxValue", typeof(string), "MinValue", typeof(string), "AvgValue", typeof(string), "RealUnit", typeof(string), "SID", typeof(int),
                "Range", typeof(string), "RecordName", typeof(string), "RecordNumber", typeof(string), "IsUpload", typeof(string),
                "VirtualGaugeTypeID", typeof(string), "PressureColor", typeof(string), "TemperatureColor", typeof(string),
                "ResultName", typeof(string), "DataColumn1", typeof(string)) { }
            public LogIIRecordRow NewLogIIRecordRow() { return (LogIIRecordRow)NewRow(); }
            /// <summary>
            /// NewRow builds rows through this override. Without it, NewLogIIRecordRow's cast to
            /// LogIIRecordRow throws InvalidCastException.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LogIIRecordRow(builder); }
        }

        public class LogIIRecordRow : TypedRow
        {
            internal LogIIRecordRow(DataRowBuilder rb) : base(rb) { }
            public int ID { get { return Get<int>("ID"); } set { this["ID"] = value; } }
            public string RecordID { get { return Text("RecordID"); } set { this["RecordID"] = value; } }
            public DateTime StartDateTime { get { return Get<DateTime>("StartDateTime"); } set { this["StartDateTime"] = value; } }
            public DateTime EndDateTime { get { return Get<DateTime>("EndDateTime"); } set { this["EndDateTime"] = value; } }
            public string Model { get { return Text("Model"); } set { this["Model"] = value; } }
            public string SerialNumber { get { return Text("SerialNumber"); } set { this["SerialNumber"] = value; } }
            public double RangeDown { get { return Get<double>("RangeDown"); } set { this["RangeDown"] = value; } }
            public double RangeUp { get { return Get<double>("RangeUp"); } set { this["RangeUp"] = value; } }
            public string RangeUnit { get { return Text("RangeUnit"); } set { this["RangeUnit"] = value; } }
            public string CollectInterval { get { return Text("CollectInterval"); } set { this["CollectInterval"] = value; } }
            public int Counts { get { return Get<int>("Counts"); } set { this["Counts"] = value; } }
            public string MaxValue { get { return Text("MaxValue"); } set { this["MaxValue"] = value; } }
            public string MinValue { get { return Text("MinValue"); } set { this["MinValue"] = value; } }
            public string AvgValue { get { return Text("AvgValue"); } set { this["AvgValue"] = value; } }
            public string RealUnit { get { return Text("RealUnit"); } set { this["RealUnit"] = value; } }
            public int SID { get { return Get<int>("SID"); } set { this["SID"] = value; } }
            public string Range { get { return Text("Range"); } set { this["Range"] = value; } }
            public string RecordName { get { return Text("RecordName"); } set { this["RecordName"] = value; } }
            public string RecordNumber { get { return Text("RecordNumber"); } set { this["RecordNumber"] = value; } }
            public string IsUpload { get { return Text("IsUpload"); } set { this["IsUpload"] = value; } }
            public string VirtualGaugeTypeID { get { return Text("VirtualGaugeTypeID"); } set { this["VirtualGaugeTypeID"] = value; } }
            public string PressureColor { get { return Text("PressureColor"); } set { this["PressureColor"] = value; } }
            public string TemperatureColor { get { return Text("TemperatureColor"); } set { this["TemperatureColor"] = value; } }
            public string ResultName { get { return Text("ResultName"); } set { this["ResultName"] = value; } }
            public string DataColumn1 { get { return Text("DataColumn1"); } set { this["DataColumn1"] = value; } }
        }

        public class LogIIPressureDataTable : TypedTable<LogIIPressureRow>
        {
            public LogIIPressureDataTable() : base("LogIIPressure", "ID", typeof(long), "RecordID", typeof(string), "MeasureID", typeof(int),
                "Pressure", typeof(string), "Unit", typeof(string), "CollectTime", typeof(DateTime), "Temperature", typeof(string)) { }
            public LogIIPressureRow NewLogIIPressureRow() { return (LogIIPressureRow)NewRow(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LogIIPressureRow(builder); }
        }

        public class LogIIPressureRow : TypedRow
        {
            internal LogIIPressureRow(DataRowBuilder rb) : base(rb) { }
            public long ID { get { return Get<long>("ID"); } set { this["ID"] = value; } }
            public string RecordID { get { return Text("RecordID"); } set { this["RecordID"] = value; } }
            public int MeasureID { get { return Get<int>("MeasureID"); } set { this["MeasureID"] = value; } }
            public string Pressure { get { return Text("Pressure"); } set { this["Pressure"] = value; } }
            public string Unit { get { return Text("Unit"); } set { this["Unit"] = value; } }
            public DateTime CollectTime { get { return Get<DateTime>("CollectTime"); } set { this["CollectTime"] = value; } }
            public string Temperature { get { return Text("Temperature"); } set { this["Temperature"] = value; } }
            /// <summary>
            /// MeasureID is nullable through Insert, but the MeasureID property returns a plain int
            /// and cannot represent null. Check this first on rows that may lack it.
            /// </summary>
            public bool IsMeasureIDNull() { return IsNull("MeasureID"); }
        }

        public class ADT760ChannelDataDataTable : TypedTable<ADT760ChannelDataRow>
        {
            public ADT760ChannelDataDataTable() : base("ADT760ChannelData", "ID", typeof(long), "ChannelValue", typeof(double),
                "ChannelInfoID", typeof(string), "CollectTime", typeof(DateTime)) { }
            public ADT760ChannelDataRow NewADT760ChannelDataRow() { return (ADT760ChannelDataRow)NewRow(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ADT760ChannelDataRow(builder); }
        }

        public class ADT760ChannelDataRow : TypedRow
        {
            internal ADT760ChannelDataRow(DataRowBuilder rb) : base(rb) { }
            public long ID { get { return Get<long>("ID"); } set { this["ID"] = value; } }
            public double ChannelValue { get { return Get<double>("ChannelValue"); } set { this["ChannelValue"] = value; } }
            public string ChannelInfoID { get { return Text("ChannelInfoID"); } set { this["ChannelInfoID"] = value; } }
            public DateTime CollectTime { get { return Get<DateTime>("CollectTime"); } set { this["CollectTime"] = value; } }
        }

        public class ADT760ChannelInfoDataTable : TypedTable<ADT760ChannelInfoRow>
        {
            /// <summary>
            /// ID is a string here, and ADT760ChannelData.ChannelInfoID holds the same text to link
            /// to it.
            /// </summary>
            public ADT760ChannelInfoDataTable() : base("ADT760ChannelInfo", "ID", typeof(string), "SN", typeof(int), "Down", typeof(double),
                "Up", typeof(double), "Unit", typeof(string), "ChannelName", typeof(string), "RecordID", typeof(string)) { }
            public ADT760ChannelInfoRow NewADT760ChannelInfoRow() { return (ADT760ChannelInfoRow)NewRow(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ADT760ChannelInfoRow(builder); }
        }

        public class ADT760ChannelInfoRow : TypedRow
        {
            internal ADT760ChannelInfoRow(DataRowBuilder rb) : base(rb) { }
            public string ID { get { return Text("ID"); } set { this["ID"] = value; } }
            public int SN { get { return Get<int>("SN"); } set { this["SN"] = value; } }
            public double Down { get { return Get<double>("Down"); } set { this["Down"] = value; } }
            public double Up { get { return Get<double>("Up"); } set { this["Up"] = value; } }
            public string Unit { get { return Text("Unit"); } set { this["Unit"] = value; } }
            public string ChannelName { get { return Text("ChannelName"); } set { this["ChannelName"] = value; } }
            public string RecordID { get { return Text("RecordID"); } set { this["RecordID"] = value; } }
        }

        public class DeviceProfileDataTable : TypedTable<DeviceProfileRow>
        {
            public DeviceProfileDataTable() : base("DeviceProfile", "DeviceSN", typeof(string), "ReadingMultiplyingFactory", typeof(double),
                "ReadingOffsetValue", typeof(double)) { }
            public DeviceProfileRow NewDeviceProfileRow() { return (DeviceProfileRow)NewRow(); }
            public void AddDeviceProfileRow(DeviceProfileRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DeviceProfileRow(builder); }
        }

        public class DeviceProfileRow : TypedRow
        {
            internal DeviceProfileRow(DataRowBuilder rb) : base(rb) { }
            public string DeviceSN { get { return Text("DeviceSN"); } set { this["DeviceSN"] = value; } }
            public double ReadingMultiplyingFactory { get { return Get<double>("ReadingMultiplyingFactory"); } set { this["ReadingMultiplyingFactory"] = value; } }
            public double ReadingOffsetValue { get { return Get<double>("ReadingOffsetValue"); } set { this["ReadingOffsetValue"] = value; } }
        }

        public class EngineeringUnitDataTable : TypedTable<EngineeringUnitRow>
        {
            public EngineeringUnitDataTable() : base("EngineeringUnit", "Name", typeof(string), "Coefficient", typeof(double), "ReferenceUnit", typeof(string)) { }
            public EngineeringUnitRow NewEngineeringUnitRow() { return (EngineeringUnitRow)NewRow(); }
            public void AddEngineeringUnitRow(EngineeringUnitRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EngineeringUnitRow(builder); }
        }

        public class EngineeringUnitRow : TypedRow
        {
            internal EngineeringUnitRow(DataRowBuilder rb) : base(rb) { }
            public string Name { get { return Text("Name"); } set { this["Name"] = value; } }
            public double Coefficient { get { return Get<double>("Coefficient"); } set { this["Coefficient"] = value; } }
            public string ReferenceUnit { get { return Text("ReferenceUnit"); } set { this["ReferenceUnit"] = value; } }
        }

        public class SystemSetDataTable : TypedTable<SystemSetRow>
        {
            public SystemSetDataTable() : base("SystemSet", "ID", typeof(long), "Name", typeof(string), "Value", typeof(string), "SubClass", typeof(string)) { }
            public SystemSetRow NewSystemSetRow() { return (SystemSetRow)NewRow(); }
            public void AddSystemSetRow(SystemSetRow row) { Rows.Add(row); }
            /// <summary>
            /// This only adds to the in-memory table. ID is left unset here, and nothing reaches
            /// the database until the table is saved.
            /// </summary>
            public SystemSetRow AddSystemSetRow(string Name, string Value, string SubClass)
            {
                SystemSetRow row = NewSystemSetRow();
                row.Name = Name;
                row.Value = Value;
                row.SubClass = SubClass;
                Rows.Add(row);
                return row;
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SystemSetRow(builder); }
        }

        public class SystemSetRow : TypedRow
        {
            internal SystemSetRow(DataRowBuilder rb) : base(rb) { }
            public string Name { get { return Text("Name"); } set { this["Name"] = value; } }
            public string Value { get { return Text("Value"); } set { this["Value"] = value; } }
            public string SubClass { get { return Text("SubClass"); } set { this["SubClass"] = value; } }
            /// <summary>
            /// Value may be NULL in the table. Test this before relying on the Value property.
            /// </summary>
            public bool IsValueNull() { return IsNull("Value"); }
        }
    }
}

namespace BrareLia.DataAccess.BrareLiaDataSetTableAdapters
{
    public class LogIIRecordTableAdapter : SQLiteTableAdapter<BrareLiaDataSet.LogIIRecordDataTable>
    {
        public LogIIRecordTableAdapter() : base("LogIIRecord", "ID") { }

        public virtual BrareLiaDataSet.LogIIRecordDataTable GetDataByRecordID(string RecordID)
        {
            return Select("WHERE RecordID = @p0", RecordID);
        }

        public virtual BrareLiaDataSet.LogIIRecordDataTable GetDataByDateV2(DateTime StartDateTime, DateTime EndDateTime)
        {
            // Both bounds are inclusive and only StartDateTime is tested. A record that started
            // before StartDateTime is left out even if it ended inside the window.
            return Select("WHERE StartDateTime >= @p0 AND StartDateTime <= @p1", StartDateTime, EndDateTime);
        }

        public virtual BrareLiaDataSet.LogIIRecordDataTable GetDataBySNV2(DateTime StartDateTime, DateTime EndDateTime, string SerialNumber)
        {
            // SerialNumber must match exactly, with the same inclusive StartDateTime window as
            // GetDataByDateV2.
            return Select("WHERE StartDateTime >= @p0 AND StartDateTime <= @p1 AND SerialNumber = @p2", StartDateTime, EndDateTime, SerialNumber);
        }

        /// <summary>
        /// Adds the readings of one stored batch to Counts and sets the end time and statistics.
        /// </summary>
        public virtual int UpdateQuery(DateTime EndDateTime, int Counts, string MaxValue, string MinValue, string RealUnit, string AvgValue, string RecordID)
        {
            // Counts accumulates rather than being replaced: a NULL Counts counts as 0, so two
            // batches of 120 and 80 readings leave 200. Calling this twice for the same batch
            // counts it twice. EndDateTime, MaxValue, MinValue, RealUnit and AvgValue are
            // overwritten, so they must describe the whole record so far, not just this batch.
            return Execute("UPDATE LogIIRecord SET EndDateTime = @p0, Counts = IFNULL(Counts, 0) + @p1, MaxValue = @p2, MinValue = @p3, RealUnit = @p4, AvgValue = @p5 WHERE RecordID = @p6",
                EndDateTime, Counts, MaxValue, MinValue, RealUnit, AvgValue, RecordID);
        }

        public virtual int UpdateRecordNumber(string RecordNumber, string RecordID)
        {
            // Every row carrying this RecordID is updated. The return value is the number of
            // changed rows.
            return Execute("UPDATE LogIIRecord SET RecordNumber = @p0 WHERE RecordID = @p1", RecordNumber, RecordID);
        }

        public virtual int DeleteQuery(string RecordID)
        {
            // Only LogIIRecord rows are removed. Readings, channel tables and high-speed readings
            // under the same RecordID are deleted through their own adapters.
            return Execute("DELETE FROM LogIIRecord WHERE RecordID = @p0", RecordID);
        }
    }

    public class LogIIPressureTableAdapter : SQLiteTableAdapter<BrareLiaDataSet.LogIIPressureDataTable>
    {
        public LogIIPressureTableAdapter() : base("LogIIPressure", "ID") { }

        public virtual BrareLiaDataSet.LogIIPressureDataTable GetDataByRecordID(string RecordID)
        {
            // Rows come back in ID order, not CollectTime order. Consumers relying on time order
            // depend on readings being inserted chronologically.
            return Select("WHERE RecordID = @p0 ORDER BY ID", RecordID);
        }

        public virtual int Insert(string RecordID, int? MeasureID, string Pressure, string Unit, DateTime? CollectTime, string Temperature)
        {
            // ID is left out of the column list, so the database assigns it. A null MeasureID or
            // CollectTime is passed through as given.
            return Execute("INSERT INTO LogIIPressure (RecordID, MeasureID, Pressure, Unit, CollectTime, Temperature) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                RecordID, MeasureID, Pressure, Unit, CollectTime, Temperature);
        }

        public virtual int DeleteQuery(string RecordID)
        {
            return Execute("DELETE FROM LogIIPressure WHERE RecordID = @p0", RecordID);
        }
    }

    public class ADT760ChannelDataTableAdapter : SQLiteTableAdapter<BrareLiaDataSet.ADT760ChannelDataDataTable>
    {
        public ADT760ChannelDataTableAdapter() : base("ADT760ChannelData", "ID") { }

        public virtual BrareLiaDataSet.ADT760ChannelDataDataTable GetDataByChannelInfoID(string ChannelInfoID)
        {
            // Values come back in ID order, which is insertion order, not CollectTime order.
            return Select("WHERE ChannelInfoID = @p0 ORDER BY ID", ChannelInfoID);
        }

        public virtual int DeleteByChannelInfoID(string ChannelInfoID)
        {
            return Execute("DELETE FROM ADT760ChannelData WHERE ChannelInfoID = @p0", ChannelInfoID);
        }
    }

    public class ADT760ChannelInfoTableAdapter : SQLiteTableAdapter<BrareLiaDataSet.ADT760ChannelInfoDataTable>
    {
        public ADT760ChannelInfoTableAdapter() : base("ADT760ChannelInfo", "ID") { }

        public virtual BrareLiaDataSet.ADT760ChannelInfoDataTable GetDataByRecordID(string RecordID)
        {
            // Channels come back ordered by SN, so SN fixes the channel order of a record.
            return Select("WHERE RecordID = @p0 ORDER BY SN", RecordID);
        }

        public virtual int DeleteByRecordID(string RecordID)
        {
            // ADT760ChannelData rows point at these rows through ChannelInfoID, not RecordID. Read
            // the info IDs and delete their channel data before this call, because afterwards the
            // IDs can no longer be looked up.
            return Execute("DELETE FROM ADT760ChannelInfo WHERE RecordID = @p0", RecordID);
        }
    }

    public class DeviceProfileTableAdapter : SQLiteTableAdapter<BrareLiaDataSet.DeviceProfileDataTable>
    {
        /// <summary>
        /// DeviceSN is the key column here, so GetDataByName returns at most the profile rows
        /// stored under one serial.
        /// </summary>
        public DeviceProfileTableAdapter() : base("DeviceProfile", "DeviceSN") { }

        public virtual BrareLiaDataSet.DeviceProfileDataTable GetDataByName(string DeviceSN)
        {
            return Select("WHERE DeviceSN = @p0", DeviceSN);
        }
    }

    public class EngineeringUnitTableAdapter : SQLiteTableAdapter<BrareLiaDataSet.EngineeringUnitDataTable>
    {
        public EngineeringUnitTableAdapter() : base("EngineeringUnit", "Name") { }

        public virtual BrareLiaDataSet.EngineeringUnitDataTable GetDataByName(string Name)
        {
            return Select("WHERE Name = @p0", Name);
        }
    }

    public class SystemSetTableAdapter : SQLiteTableAdapter<BrareLiaDataSet.SystemSetDataTable>
    {
        public SystemSetTableAdapter() : base("SystemSet", "ID") { }

        public virtual BrareLiaDataSet.SystemSetDataTable GetDataByName(string Name, string SubClass)
        {
            // Both Name and SubClass must match. A row whose SubClass is NULL is never found,
            // because = does not match NULL in SQL.
            return Select("WHERE Name = @p0 AND SubClass = @p1", Name, SubClass);
        }

        public virtual BrareLiaDataSet.SystemSetDataTable GetDataBySubClass(string SubClass)
        {
            return Select("WHERE SubClass = @p0", SubClass);
        }
    }
}
