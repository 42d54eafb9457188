using System.Data;

namespace BrareLia.DataAccess.VG
{
    /// <summary>
    /// Typed tables of VGModel.db3: the source gauges of each virtual-gauge record and the
    /// formula types a virtual gauge can use.
    /// </summary>
    public class VGDataSet : System.Data.DataSet
    {
        public class VGSingleGaugeInfosDataTable : TypedTable<VGSingleGaugeInfosRow>
        {
            /// <summary>
            /// The key VGSingGaugeInfoID is text chosen by the caller through Add, not generated by
            /// the database.
            /// </summary>
            public VGSingleGaugeInfosDataTable() : base("VGSingleGaugeInfos", "VGSingGaugeInfoID", typeof(string), "SN", typeof(string),
                "RangeUp", typeof(double), "RangeDown", typeof(double), "RangeUnit", typeof(string), "CalcuName", typeof(string),
                "RecordID", typeof(string), "PressureColor", typeof(string), "TemperatureColor", typeof(string), "DataType", typeof(int)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new VGSingleGaugeInfosRow(builder); }
        }

        public class VGSingleGaugeInfosRow : TypedRow
        {
            internal VGSingleGaugeInfosRow(DataRowBuilder rb) : base(rb) { }
            public string VGSingGaugeInfoID { get { return Text("VGSingGaugeInfoID"); } set { this["VGSingGaugeInfoID"] = value; } }
            public string SN { get { return Text("SN"); } set { this["SN"] = value; } }
            public double RangeUp { get { return Get<double>("RangeUp"); } set { this["RangeUp"] = value; } }
            public double RangeDown { get { return Get<double>("RangeDown"); } set { this["RangeDown"] = value; } }
            public string RangeUnit { get { return Text("RangeUnit"); } set { this["RangeUnit"] = value; } }
            public string CalcuName { get { return Text("CalcuName"); } set { this["CalcuName"] = value; } }
            public string PressureColor { get { return Text("PressureColor"); } set { this["PressureColor"] = value; } }
            public string TemperatureColor { get { return Text("TemperatureColor"); } set { this["TemperatureColor"] = value; } }
            public int DataType { get { return Get<int>("DataType"); } set { this["DataType"] = value; } }
        }

        public class VirtualGaugeTypesDataTable : TypedTable<VirtualGaugeTypesRow>
        {
            public VirtualGaugeTypesDataTable() : base("VirtualGaugeTypes", "VirtualGaugeTypeID", typeof(string), "ModelName", typeof(string),
                "Content", typeof(string), "PramName", typeof(string), "PramCustomedName", typeof(string), "FunctionName", typeof(string),
                "IsMultiOutPut", typeof(string), "ResultName", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new VirtualGaugeTypesRow(builder); }
        }

        public class VirtualGaugeTypesRow : TypedRow
        {
            internal VirtualGaugeTypesRow(DataRowBuilder rb) : base(rb) { }
            public string VirtualGaugeTypeID { get { return Text("VirtualGaugeTypeID"); } set { this["VirtualGaugeTypeID"] = value; } }
            public string ModelName { get { return Text("ModelName"); } set { this["ModelName"] = value; } }
            public string Content { get { return Text("Content"); } set { this["Content"] = value; } }
            public string PramName { get { return Text("PramName"); } set { this["PramName"] = value; } }
            public string PramCustomedName { get { return Text("PramCustomedName"); } set { this["PramCustomedName"] = value; } }
            public string FunctionName { get { return Text("FunctionName"); } set { this["FunctionName"] = value; } }
            /// <summary>
            /// IsMultiOutPut is text, not bool, like the alarm valid flags.
            /// </summary>
            public string IsMultiOutPut { get { return Text("IsMultiOutPut"); } set { this["IsMultiOutPut"] = value; } }
            public string ResultName { get { return Text("ResultName"); } set { this["ResultName"] = value; } }
        }
    }

    /// <summary>
    /// The source gauges of virtual-gauge records, in VGModel.db3.
    /// </summary>
    public class VGSingleGaugeInfo
    {
        private static VGSingleGaugeInfo _Instance;
        /// <summary>
        /// Built on first use, which is also when the adapter gets bound to Connection2.
        /// </summary>
        public static VGSingleGaugeInfo Instance { get { if (_Instance == null) _Instance = new VGSingleGaugeInfo(); return _Instance; } }
        private readonly SQLiteTableAdapter<VGDataSet.VGSingleGaugeInfosDataTable> adapter =
            new SQLiteTableAdapter<VGDataSet.VGSingleGaugeInfosDataTable>("VGSingleGaugeInfos", "VGSingGaugeInfoID");

        private VGSingleGaugeInfo()
        {
            // Every query here goes to Connection2, the VGModel.db3 connection. The write locks
            // are keyed by ConnectionString2, so the connection and the lock key must name the
            // same database, or writers will not exclude each other.
            adapter.Connection = SQLiteDatabase.Instance.Connection2;
        }

        public VGDataSet.VGSingleGaugeInfosDataTable GetDataByPKID(string id)
        {
            // Returns a table, which is empty when no row has that id.
            return adapter.Select("WHERE VGSingGaugeInfoID = @p0", id);
        }

        public VGDataSet.VGSingleGaugeInfosDataTable GetDataByRecordID(string recordID)
        {
            return adapter.Select("WHERE RecordID = @p0", recordID);
        }

        public bool Add(string id, string sn, double rangeUp, double rangeDown, string rangeUnit, string calcuName, string recordID,
            string pressureColor, string temperatureColor, int dataType)
        {
            // Only writes take the lock; the Select calls above run without it.
            using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString2))
            {
                // Values bind to @p0…@p9 in the listed column order. The result is true when
                // Execute reports at least one row.
                return adapter.Execute("INSERT INTO VGSingleGaugeInfos (VGSingGaugeInfoID, SN, RangeUp, RangeDown, RangeUnit, CalcuName, RecordID, PressureColor, TemperatureColor, DataType) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                    id, sn, rangeUp, rangeDown, rangeUnit, calcuName, recordID, pressureColor, temperatureColor, dataType) > 0;
            }
        }

        public bool DeleteByID(string id)
        {
            using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString2))
            {
                // Returns false when no row has that id.
                return adapter.Execute("DELETE FROM VGSingleGaugeInfos WHERE VGSingGaugeInfoID = @p0", id) > 0;
            }
        }
    }

    /// <summary>
    /// The formula types a virtual gauge can use (Add, differenceP, Mean), in VGModel.db3.
    /// </summary>
    public class VirtualGaugeTypes
    {
        private static VirtualGaugeTypes _Instance;
        public static VirtualGaugeTypes Instance { get { if (_Instance == null) _Instance = new VirtualGaugeTypes(); return _Instance; } }
        private readonly SQLiteTableAdapter<VGDataSet.VirtualGaugeTypesDataTable> adapter =
            new SQLiteTableAdapter<VGDataSet.VirtualGaugeTypesDataTable>("VirtualGaugeTypes", "VirtualGaugeTypeID");

        private VirtualGaugeTypes()
        {
            adapter.Connection = SQLiteDatabase.Instance.Connection2;
        }

        public VGDataSet.VirtualGaugeTypesDataTable GetData()
        {
            return adapter.GetData();
        }

        /// <summary>
        /// Keeps the parameter names the user gave (colon-separated) and the result name for the
        /// next use of this type.
        /// </summary>
        public bool UpdateByID(string virtualGaugeTypeID, string pramCustomedName, string resultName)
        {
            using (new SQLiteWriteLock(SQLiteDatabase.Instance.ConnectionString2))
            {
                // virtualGaugeTypeID is bound last, as @p2, to match the WHERE clause. An unknown
                // type leaves the table unchanged and returns false.
                return adapter.Execute("UPDATE VirtualGaugeTypes SET PramCustomedName = @p0, ResultName = @p1 WHERE VirtualGaugeTypeID = @p2",
                    pramCustomedName, resultName, virtualGaugeTypeID) > 0;
            }
        }
    }
}
