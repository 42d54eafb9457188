namespace BrareLia.DataAccess.BrareLiaNewDataSetTableAdapters {
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner" +
        ", Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
    public class LogIIHignSpeedPressureTableAdapter : global::System.ComponentModel.Component {
        private global::System.Data.SQLite.SQLiteDataAdapter _adapter;
        private global::System.Data.SQLite.SQLiteConnection _connection;
        private global::System.Data.SQLite.SQLiteTransaction _transaction;
        private global::System.Data.SQLite.SQLiteCommand[] _commandCollection;
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public LogIIHignSpeedPressureTableAdapter() {
                this.ClearBeforeFill = true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected internal global::System.Data.SQLite.SQLiteDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal global::System.Data.SQLite.SQLiteConnection Connection {
            get {
                if ((this._connection == null)) {
                    this.InitConnection();
                }
                return this._connection;
            }
            set {
                this._connection = value;
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        this.CommandCollection[i].Connection = value;
                    }
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal global::System.Data.SQLite.SQLiteTransaction Transaction {
            get {
                return this._transaction;
            }
            set {
                this._transaction = value;
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    this.CommandCollection[i].Transaction = this._transaction;
                }
                if (((this.Adapter != null) 
                            && (this.Adapter.DeleteCommand != null))) {
                    this.Adapter.DeleteCommand.Transaction = this._transaction;
                }
                if (((this.Adapter != null) 
                            && (this.Adapter.InsertCommand != null))) {
                    this.Adapter.InsertCommand.Transaction = this._transaction;
                }
                if (((this.Adapter != null) 
                            && (this.Adapter.UpdateCommand != null))) {
                    this.Adapter.UpdateCommand.Transaction = this._transaction;
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected global::System.Data.SQLite.SQLiteCommand[] CommandCollection {
            get {
                if ((this._commandCollection == null)) {
                    this.InitCommandCollection();
                }
                return this._commandCollection;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public bool ClearBeforeFill {
            get {
                return this._clearBeforeFill;
            }
            set {
                this._clearBeforeFill = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitAdapter() {
            this._adapter = new global::System.Data.SQLite.SQLiteDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "LogIIHignSpeedPressure";
            tableMapping.ColumnMappings.Add("ID", "ID");
            tableMapping.ColumnMappings.Add("RecordID", "RecordID");
            tableMapping.ColumnMappings.Add("MeasureID", "MeasureID");
            tableMapping.ColumnMappings.Add("Count", "Count");
            tableMapping.ColumnMappings.Add("Value", "Value");
            tableMapping.ColumnMappings.Add("CollectTime", "CollectTime");
            this._adapter.TableMappings.Add(tableMapping);
            this._adapter.DeleteCommand = new global::System.Data.SQLite.SQLiteCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            this._adapter.DeleteCommand.CommandText = "DELETE FROM \"main\".\"LogIIHignSpeedPressure\" WHERE ((\"ID\" = :Original_ID) AND (" +
                "\"RecordID\" = :Original_RecordID) AND ((:IsNull_MeasureID = 1 AND \"MeasureID\" IS" +
                " NULL) OR (\"MeasureID\" = :Original_MeasureID)) AND ((:IsNull_Count = 1 AND \"Count\"" +
                " IS NULL) OR (\"Count\" = :Original_Count)) AND ((:IsNull_Value = 1 AND \"Value\" IS N" +
                "ULL) OR (\"Value\" = :Original_Value)) AND ((:IsNull_CollectTime = 1 AND \"CollectTime" +
                "\" IS NULL) OR (\"CollectTime\" = :Original_CollectTime)))";
            this._adapter.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            global::System.Data.SQLite.SQLiteParameter sqliteParameter;
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_ID";
            sqliteParameter.DbType = global::System.Data.DbType.Int64;
            sqliteParameter.DbType = global::System.Data.DbType.Int64;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "ID";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_RecordID";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "RecordID";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "IsNull_MeasureID";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "MeasureID";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter.SourceColumnNullMapping = true;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_MeasureID";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "MeasureID";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "IsNull_Count";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Count";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter.SourceColumnNullMapping = true;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_Count";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Count";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "IsNull_Value";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Value";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter.SourceColumnNullMapping = true;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_Value";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Value";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "IsNull_CollectTime";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "CollectTime";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter.SourceColumnNullMapping = true;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_CollectTime";
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "CollectTime";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(sqliteParameter);
            this._adapter.InsertCommand = new global::System.Data.SQLite.SQLiteCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            this._adapter.InsertCommand.CommandText = "INSERT INTO \"main\".\"LogIIHignSpeedPressure\" (\"ID\", \"RecordID\", \"MeasureID\", \"Co" +
                "unt\", \"Value\", \"CollectTime\") VALUES (:ID, :RecordID, :MeasureID, :Count, :Value," +
                " :CollectTime)";
            this._adapter.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "ID";
            sqliteParameter.DbType = global::System.Data.DbType.Int64;
            sqliteParameter.DbType = global::System.Data.DbType.Int64;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "ID";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "RecordID";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "RecordID";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "MeasureID";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "MeasureID";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Count";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Count";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Value";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Value";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "CollectTime";
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "CollectTime";
            this._adapter.InsertCommand.Parameters.Add(sqliteParameter);
            this._adapter.UpdateCommand = new global::System.Data.SQLite.SQLiteCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            this._adapter.UpdateCommand.CommandText = @"UPDATE ""main"".""LogIIHignSpeedPressure"" SET ""ID"" = :ID, ""RecordID"" = :RecordID, ""MeasureID"" = :MeasureID, ""Count"" = :Count, ""Value"" = :Value, ""CollectTime"" = :CollectTime WHERE ((""ID"" = :Original_ID) AND (""RecordID"" = :Original_RecordID) AND ((:IsNull_MeasureID = 1 AND ""MeasureID"" IS NULL) OR (""MeasureID"" = :Original_MeasureID)) AND ((:IsNull_Count = 1 AND ""Count"" IS NULL) OR (""Count"" = :Original_Count)) AND ((:IsNull_Value = 1 AND ""Value"" IS NULL) OR (""Value"" = :Original_Value)) AND ((:IsNull_CollectTime = 1 AND ""CollectTime"" IS NULL) OR (""CollectTime"" = :Original_CollectTime)))";
            this._adapter.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "ID";
            sqliteParameter.DbType = global::System.Data.DbType.Int64;
            sqliteParameter.DbType = global::System.Data.DbType.Int64;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "ID";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "RecordID";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "RecordID";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "MeasureID";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "MeasureID";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Count";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Count";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Value";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Value";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "CollectTime";
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "CollectTime";
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_ID";
            sqliteParameter.DbType = global::System.Data.DbType.Int64;
            sqliteParameter.DbType = global::System.Data.DbType.Int64;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "ID";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_RecordID";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "RecordID";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "IsNull_MeasureID";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "MeasureID";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter.SourceColumnNullMapping = true;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_MeasureID";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "MeasureID";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "IsNull_Count";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Count";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter.SourceColumnNullMapping = true;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_Count";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Count";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "IsNull_Value";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Value";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter.SourceColumnNullMapping = true;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_Value";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Value";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "IsNull_CollectTime";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "CollectTime";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            sqliteParameter.SourceColumnNullMapping = true;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_CollectTime";
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "CollectTime";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(sqliteParameter);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitConnection() {
            this._connection = new global::System.Data.SQLite.SQLiteConnection();
            this._connection.ConnectionString = "Data Source=\"C:\\Users\\user01\\AppData\\Roaming\\Telveria\\Telveria LogII\\DataV2.db3\"";
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitCommandCollection() {
            this._commandCollection = new global::System.Data.SQLite.SQLiteCommand[4];
            this._commandCollection[0] = new global::System.Data.SQLite.SQLiteCommand();
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = "SELECT   ID, RecordID, MeasureID, \"Count\", Value, CollectTime\r\nFROM      L" +
                "ogIIHignSpeedPressure";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[1] = new global::System.Data.SQLite.SQLiteCommand();
            this._commandCollection[1].Connection = this.Connection;
            this._commandCollection[1].CommandText = "DELETE FROM LogIIHignSpeedPressure\r\nWHERE   (RecordID = :Original_RecordID)";
            this._commandCollection[1].CommandType = global::System.Data.CommandType.Text;
            global::System.Data.SQLite.SQLiteParameter sqliteParameter;
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Original_RecordID";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.Size = 50;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "RecordID";
            sqliteParameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._commandCollection[1].Parameters.Add(sqliteParameter);
            this._commandCollection[2] = new global::System.Data.SQLite.SQLiteCommand();
            this._commandCollection[2].Connection = this.Connection;
            this._commandCollection[2].CommandText = "SELECT   ID, RecordID, MeasureID, \"Count\", Value, CollectTime\r\nFROM      L" +
                "ogIIHignSpeedPressure\r\nWHERE   (RecordID = :RecordID)";
            this._commandCollection[2].CommandType = global::System.Data.CommandType.Text;
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "RecordID";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.Size = 50;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "RecordID";
            this._commandCollection[2].Parameters.Add(sqliteParameter);
            this._commandCollection[3] = new global::System.Data.SQLite.SQLiteCommand();
            this._commandCollection[3].Connection = this.Connection;
            this._commandCollection[3].CommandText = "INSERT INTO \"main\".\"LogIIHignSpeedPressure\" (\"RecordID\", \"MeasureID\", \"Count\"" +
                ", \"Value\", \"CollectTime\") VALUES (:RecordID, :MeasureID, :Count, :Value, :Collect" +
                "Time)";
            this._commandCollection[3].CommandType = global::System.Data.CommandType.Text;
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "RecordID";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.Size = 50;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "RecordID";
            this._commandCollection[3].Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "MeasureID";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.Size = 4;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "MeasureID";
            this._commandCollection[3].Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Count";
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.DbType = global::System.Data.DbType.Int32;
            sqliteParameter.Size = 4;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Count";
            this._commandCollection[3].Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "Value";
            sqliteParameter.DbType = global::System.Data.DbType.String;
            sqliteParameter.Size = 2147483647;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "Value";
            this._commandCollection[3].Parameters.Add(sqliteParameter);
            sqliteParameter = new global::System.Data.SQLite.SQLiteParameter();
            sqliteParameter.ParameterName = "CollectTime";
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.DbType = global::System.Data.DbType.DateTime;
            sqliteParameter.Size = 8;
            sqliteParameter.IsNullable = true;
            sqliteParameter.SourceColumn = "CollectTime";
            this._commandCollection[3].Parameters.Add(sqliteParameter);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable dataTable) {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, true)]
        public virtual BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable GetData() {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable dataTable = new BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        public virtual int FillByRecordID(BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable dataTable, string RecordID) {
            this.Adapter.SelectCommand = this.CommandCollection[2];
            if ((RecordID == null)) {
                throw new global::System.ArgumentNullException("RecordID");
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.SelectCommand.Parameters[0])).Value = ((string)(RecordID));
            }
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        public virtual BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable GetDataByRecordID(string RecordID) {
            this.Adapter.SelectCommand = this.CommandCollection[2];
            if ((RecordID == null)) {
                throw new global::System.ArgumentNullException("RecordID");
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.SelectCommand.Parameters[0])).Value = ((string)(RecordID));
            }
            BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable dataTable = new BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(BrareLiaNewDataSet.LogIIHignSpeedPressureDataTable dataTable) {
            return this.Adapter.Update(dataTable);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(BrareLiaNewDataSet dataSet) {
            return this.Adapter.Update(dataSet, "LogIIHignSpeedPressure");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow dataRow) {
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            return this.Adapter.Update(dataRows);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, true)]
        public virtual int Delete(long Original_ID, string Original_RecordID, global::System.Nullable<int> Original_MeasureID, global::System.Nullable<int> Original_Count, string Original_Value, global::System.Nullable<System.DateTime> Original_CollectTime) {
            ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[0])).Value = ((long)(Original_ID));
            if ((Original_RecordID == null)) {
                throw new global::System.ArgumentNullException("Original_RecordID");
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[1])).Value = ((string)(Original_RecordID));
            }
            if ((Original_MeasureID.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[2])).Value = ((object)(0));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[3])).Value = ((int)(Original_MeasureID.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[2])).Value = ((object)(1));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[3])).Value = global::System.DBNull.Value;
            }
            if ((Original_Count.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = ((object)(0));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = ((int)(Original_Count.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = ((object)(1));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            if ((Original_Value == null)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = ((object)(1));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = ((object)(0));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = ((string)(Original_Value));
            }
            if ((Original_CollectTime.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[8])).Value = ((object)(0));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[9])).Value = ((System.DateTime)(Original_CollectTime.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[8])).Value = ((object)(1));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[9])).Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.DeleteCommand.Connection.State;
            if (((this.Adapter.DeleteCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.DeleteCommand.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = this.Adapter.DeleteCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.DeleteCommand.Connection.Close();
                }
            }
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(long ID, string RecordID, global::System.Nullable<int> MeasureID, global::System.Nullable<int> Count, string Value, global::System.Nullable<System.DateTime> CollectTime) {
            ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[0])).Value = ((long)(ID));
            if ((RecordID == null)) {
                throw new global::System.ArgumentNullException("RecordID");
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[1])).Value = ((string)(RecordID));
            }
            if ((MeasureID.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[2])).Value = ((int)(MeasureID.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[2])).Value = global::System.DBNull.Value;
            }
            if ((Count.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[3])).Value = ((int)(Count.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[3])).Value = global::System.DBNull.Value;
            }
            if ((Value == null)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = ((string)(Value));
            }
            if ((CollectTime.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = ((System.DateTime)(CollectTime.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.InsertCommand.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(long ID, string RecordID, global::System.Nullable<int> MeasureID, global::System.Nullable<int> Count, string Value, global::System.Nullable<System.DateTime> CollectTime, long Original_ID, string Original_RecordID, global::System.Nullable<int> Original_MeasureID, global::System.Nullable<int> Original_Count, string Original_Value, global::System.Nullable<System.DateTime> Original_CollectTime) {
            ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[0])).Value = ((long)(ID));
            if ((RecordID == null)) {
                throw new global::System.ArgumentNullException("RecordID");
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[1])).Value = ((string)(RecordID));
            }
            if ((MeasureID.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[2])).Value = ((int)(MeasureID.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[2])).Value = global::System.DBNull.Value;
            }
            if ((Count.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[3])).Value = ((int)(Count.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[3])).Value = global::System.DBNull.Value;
            }
            if ((Value == null)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[4])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[4])).Value = ((string)(Value));
            }
            if ((CollectTime.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[5])).Value = ((System.DateTime)(CollectTime.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[6])).Value = ((long)(Original_ID));
            if ((Original_RecordID == null)) {
                throw new global::System.ArgumentNullException("Original_RecordID");
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[7])).Value = ((string)(Original_RecordID));
            }
            if ((Original_MeasureID.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[8])).Value = ((object)(0));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[9])).Value = ((int)(Original_MeasureID.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[8])).Value = ((object)(1));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[9])).Value = global::System.DBNull.Value;
            }
            if ((Original_Count.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[10])).Value = ((object)(0));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[11])).Value = ((int)(Original_Count.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[10])).Value = ((object)(1));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[11])).Value = global::System.DBNull.Value;
            }
            if ((Original_Value == null)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[12])).Value = ((object)(1));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[13])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[12])).Value = ((object)(0));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[13])).Value = ((string)(Original_Value));
            }
            if ((Original_CollectTime.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[14])).Value = ((object)(0));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[15])).Value = ((System.DateTime)(Original_CollectTime.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[14])).Value = ((object)(1));
                ((global::System.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[15])).Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.UpdateCommand.Connection.State;
            if (((this.Adapter.UpdateCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.UpdateCommand.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = this.Adapter.UpdateCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.UpdateCommand.Connection.Close();
                }
            }
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(string RecordID, global::System.Nullable<int> MeasureID, global::System.Nullable<int> Count, string Value, global::System.Nullable<System.DateTime> CollectTime, long Original_ID, string Original_RecordID, global::System.Nullable<int> Original_MeasureID, global::System.Nullable<int> Original_Count, string Original_Value, global::System.Nullable<System.DateTime> Original_CollectTime) {
            return this.Update(Original_ID, RecordID, MeasureID, Count, Value, CollectTime, Original_ID, Original_RecordID, Original_MeasureID, Original_Count, Original_Value, Original_CollectTime);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, false)]
        public virtual int DeleteQuery(string Original_RecordID) {
            global::System.Data.SQLite.SQLiteCommand command = this.CommandCollection[1];
            if ((Original_RecordID == null)) {
                throw new global::System.ArgumentNullException("Original_RecordID");
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[0])).Value = ((string)(Original_RecordID));
            }
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, false)]
        public virtual int InsertRecord(string RecordID, global::System.Nullable<int> MeasureID, global::System.Nullable<int> Count, string Value, global::System.Nullable<System.DateTime> CollectTime) {
            global::System.Data.SQLite.SQLiteCommand command = this.CommandCollection[3];
            if ((RecordID == null)) {
                throw new global::System.ArgumentNullException("RecordID");
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[0])).Value = ((string)(RecordID));
            }
            if ((MeasureID.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[1])).Value = ((int)(MeasureID.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[1])).Value = global::System.DBNull.Value;
            }
            if ((Count.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[2])).Value = ((int)(Count.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[2])).Value = global::System.DBNull.Value;
            }
            if ((Value == null)) {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[3])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[3])).Value = ((string)(Value));
            }
            if ((CollectTime.HasValue == true)) {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[4])).Value = ((System.DateTime)(CollectTime.Value));
            }
            else {
                ((global::System.Data.SQLite.SQLiteParameter)(command.Parameters[4])).Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                command.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            return returnValue;
        }
    }
}

#pragma warning restore 1591
