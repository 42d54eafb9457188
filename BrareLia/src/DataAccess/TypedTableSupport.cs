using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace BrareLia.DataAccess
{
    /// <summary>
    /// Base of the typed tables: a DataTable of TRow rows with the Count, indexer and enumeration
    /// of a designer-made typed table. Column order is the order the columns are added in, so
    /// ItemArray indexes follow it.
    /// </summary>
    public abstract class TypedTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
    {
        protected TypedTable(string tableName, params object[] columns) : base(tableName)
        {
            // columns holds name/type pairs.
            for (int i = 0; i < columns.Length; i += 2)
            {
                Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }
        }

        public int Count { get { return Rows.Count; } }

        public TRow this[int index] { get { return (TRow)Rows[index]; } }

        protected override Type GetRowType() { return typeof(TRow); }

        public IEnumerator<TRow> GetEnumerator()
        {
            foreach (DataRow row in Rows) yield return (TRow)row;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Base of the typed rows. A null column reads as empty text, as a designer-made row whose
    /// NullValue is empty does; a null number or date throws.
    /// </summary>
    public abstract class TypedRow : DataRow
    {
        protected TypedRow(DataRowBuilder rb) : base(rb) { }

        protected string Text(string column) { return this[column] as string ?? string.Empty; }

        protected T Get<T>(string column) { return (T)this[column]; }
    }

    /// <summary>
    /// Table adapter over System.Data.SQLite: typed selects, parameterized statements (@p0, @p1 …)
    /// and Update, which writes added, changed and deleted rows by the table's key column. A
    /// closed connection is opened for the call and closed again, as designer adapters do.
    /// </summary>
    public class SQLiteTableAdapter<TTable> : Component where TTable : DataTable, new()
    {
        private readonly string tableName;
        private readonly string keyColumn;
        private readonly string[] columns;
        private readonly bool autoKey;

        public SQLiteTableAdapter(string tableName, string keyColumn)
        {
            this.tableName = tableName;
            this.keyColumn = keyColumn;
            TTable table = new TTable();
            columns = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            autoKey = table.Columns[keyColumn]?.AutoIncrement == true;
        }

        internal SQLiteConnection Connection { get; set; }

        internal SQLiteTransaction Transaction { get; set; }

        internal TTable Select(string where, params object[] values)
        {
            TTable table = new TTable();
            string sql = string.Format("SELECT {0} FROM {1} {2}", string.Join(", ", columns.Select(c => "[" + c + "]")), tableName, where);
            Run(sql, values, cmd => new SQLiteDataAdapter(cmd).Fill(table));
            return table;
        }

        internal int Execute(string sql, params object[] values)
        {
            return Run(sql, values, cmd => cmd.ExecuteNonQuery());
        }

        public virtual TTable GetData() { return Select(""); }

        public virtual int Update(TTable dataTable) { return Write(da => da.Update(dataTable)); }

        public virtual int Update(DataRow dataRow) { return Write(da => da.Update(new DataRow[] { dataRow })); }

        public virtual int Update(DataRow[] dataRows) { return Write(da => da.Update(dataRows)); }

        private int Write(Func<SQLiteDataAdapter, int> update)
        {
            string[] others = columns.Where(c => c != keyColumn).ToArray();
            using (SQLiteDataAdapter da = new SQLiteDataAdapter())
            {
                // A null integer key in an added row lets SQLite number the row, and so does an
                // auto-increment key, which is left out; the number is put back into the row so
                // that a later Update of the same row finds it.
                string[] inserted = autoKey ? others : columns;
                da.InsertCommand = RowCommand(string.Format("INSERT INTO {0} ({1}) VALUES ({2})", tableName,
                    string.Join(", ", inserted.Select(c => "[" + c + "]")), string.Join(", ", inserted.Select(c => "@" + c))), inserted);
                da.RowUpdated += (sender, e) =>
                {
                    if (e.StatementType == StatementType.Insert && e.Status == UpdateStatus.Continue && (autoKey || e.Row.IsNull(keyColumn)))
                    {
                        e.Row[keyColumn] = Connection.LastInsertRowId;
                    }
                };
                da.UpdateCommand = RowCommand(string.Format("UPDATE {0} SET {1} WHERE [{2}] = @Original_{2}", tableName,
                    string.Join(", ", others.Select(c => "[" + c + "] = @" + c)), keyColumn), others);
                da.DeleteCommand = RowCommand(string.Format("DELETE FROM {0} WHERE [{1}] = @Original_{1}", tableName, keyColumn), new string[0]);
                return Run(null, null, cmd => update(da), da.InsertCommand, da.UpdateCommand, da.DeleteCommand);
            }
        }

        private SQLiteCommand RowCommand(string sql, string[] valueColumns)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql);
            foreach (string c in valueColumns)
            {
                cmd.Parameters.Add(new SQLiteParameter("@" + c) { SourceColumn = c });
            }
            if (sql.Contains("@Original_"))
            {
                cmd.Parameters.Add(new SQLiteParameter("@Original_" + keyColumn) { SourceColumn = keyColumn, SourceVersion = DataRowVersion.Original });
            }
            return cmd;
        }

        private int Run(string sql, object[] values, Func<SQLiteCommand, int> action, params SQLiteCommand[] commands)
        {
            if (sql != null)
            {
                SQLiteCommand cmd = new SQLiteCommand(sql);
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                }
                commands = new SQLiteCommand[] { cmd };
            }
            foreach (SQLiteCommand cmd in commands)
            {
                cmd.Connection = Connection;
                cmd.Transaction = Transaction;
            }
            bool wasClosed = Connection.State == ConnectionState.Closed;
            if (wasClosed) Connection.Open();
            try
            {
                return action(commands[0]);
            }
            finally
            {
                if (wasClosed) Connection.Close();
                foreach (SQLiteCommand cmd in commands) cmd.Dispose();
            }
        }
    }
}
