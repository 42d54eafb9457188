using System.Data;

namespace BrareLia.DataAccess
{
    /// <summary>
    /// Typed table of the network devices that the net scan connects to.
    /// </summary>
    public class DataSet : System.Data.DataSet
    {
        public class NetDeviceConfigDataTable : TypedTable<NetDeviceConfigRow>
        {
            /// <summary>
            /// Columns come in name and type pairs, NetID first as a long. The ports are stored as
            /// text, so FirstPort and EndPort read back as strings that callers must parse.
            /// </summary>
            public NetDeviceConfigDataTable() : base("NetDeviceConfig", "NetID", typeof(long), "IP", typeof(string), "FirstPort", typeof(string),
                "EndPort", typeof(string), "Enabled", typeof(bool))
            {
                // As a designer table does for an auto-increment key: new rows get -1, -2 … until saved.
                Columns["NetID"].AutoIncrement = true;
                Columns["NetID"].AutoIncrementSeed = -1;
                Columns["NetID"].AutoIncrementStep = -1;
            }
            public NetDeviceConfigRow NewNetDeviceConfigRow() { return (NetDeviceConfigRow)NewRow(); }
            public void AddNetDeviceConfigRow(NetDeviceConfigRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new NetDeviceConfigRow(builder); }
        }

        public class NetDeviceConfigRow : TypedRow
        {
            internal NetDeviceConfigRow(DataRowBuilder rb) : base(rb) { }
            public long NetID { get { return Get<long>("NetID"); } set { this["NetID"] = value; } }
            public string IP { get { return Text("IP"); } set { this["IP"] = value; } }
            public string FirstPort { get { return Text("FirstPort"); } set { this["FirstPort"] = value; } }
            public string EndPort { get { return Text("EndPort"); } set { this["EndPort"] = value; } }
            public bool Enabled { get { return Get<bool>("Enabled"); } set { this["Enabled"] = value; } }
        }
    }
}

namespace BrareLia.DataAccess.DataSetTableAdapters
{
    public class NetDeviceConfigTableAdapter : SQLiteTableAdapter<DataSet.NetDeviceConfigDataTable>
    {
        public NetDeviceConfigTableAdapter() : base("NetDeviceConfig", "NetID") { }

        /// <summary>
        /// Sorting by NetID keeps the list in the same order on every load.
        /// </summary>
        public virtual DataSet.NetDeviceConfigDataTable GetAllData() { return Select("ORDER BY NetID"); }

        public virtual DataSet.NetDeviceConfigDataTable GetDataByID(long NetID)
        {
            return Select("WHERE NetID = @p0", NetID);
        }

        /// <summary>
        /// NetID is left out so the database assigns it. The ports arrive as numbers here but as
        /// strings in UpdateByID.
        /// </summary>
        public virtual int Insert(string IP, int FirstPort, int? EndPort, bool Enabled)
        {
            return Execute("INSERT INTO NetDeviceConfig (IP, FirstPort, EndPort, Enabled) VALUES (@p0, @p1, @p2, @p3)", IP, FirstPort, EndPort, Enabled);
        }

        public virtual int UpdateByID(string IP, string FirstPort, string EndPort, bool Enabled, long NetID)
        {
            return Execute("UPDATE NetDeviceConfig SET IP = @p0, FirstPort = @p1, EndPort = @p2, Enabled = @p3 WHERE NetID = @p4", IP, FirstPort, EndPort, Enabled, NetID);
        }

        public virtual int DeleteByID(long NetID)
        {
            return Execute("DELETE FROM NetDeviceConfig WHERE NetID = @p0", NetID);
        }
    }
}
