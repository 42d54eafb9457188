using System;
using System.Data.SQLite;
using System.IO;
using BrareLia.DataAccess;
using BrareLia.DBUpgrade;
using Xunit;
using Dao = BrareLia.DataAccess;
using Biz = BrareLia.BizLogic;

namespace Program.Tests
{
    /// <summary>
    /// The program's data access on databases made from the shipped upgrade scripts. The data
    /// access classes share one database per process, made once here.
    /// </summary>
    public class DataTests
    {
        static readonly string Dir = Path.Combine(Host.Home, "DataTests");
        /// <summary>
        /// The shipped scripts are looked up beside the upgrade assembly.
        /// </summary>
        static readonly string Scripts = Path.Combine(Path.GetDirectoryName(typeof(DBUpgradeService).Assembly.Location), "Config", "SQLScripts");
        static readonly string MainDb;
        static readonly DateTime T0 = new DateTime(2024, 3, 1, 10, 0, 0);

        /// <summary>
        /// Order matters: the main database is built from the scripts before the shared instance is
        /// pointed at it and initialised.
        /// </summary>
        static DataTests()
        {
            Directory.CreateDirectory(Dir);
            MainDb = NewDatabase("main.db3", Scripts);
            SQLiteDatabase.Instance.DBFileName = MainDb;
            SQLiteDatabase.Instance.Initilize();
            // The leak store opens the AppData database by its own path.
            Assert.True(DBUpgradeService.ScriptUpgrade(new SQLiteConnection("data source=" + BrareLia.Base.GlobalParameters.DatabaseFilePath), "DataV2", Scripts));
        }

        static string NewDatabase(string name, string scripts)
        {
            string file = Path.Combine(Dir, name);
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + file))
            {
                // A missing file starts empty, so it receives every script from the first.
                Assert.True(DBUpgradeService.ScriptUpgrade(conn, "DataV2", scripts));
            }
            return file;
        }

        static object Scalar(string file, string sql, params object[] values)
        {
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + file))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                conn.Open();
                // Values bind to @p0, @p1, … in order; the SQL may reuse a name, as the merge test
                // does with @p1.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                // Also used for INSERTs, where the result is ignored.
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void Upgrade_AppliesEachNewScriptOnceAndRecordsItsVersion()
        {
            string scripts = Path.Combine(Dir, "scripts");
            Directory.CreateDirectory(scripts);
            // The real scripts plus a 999 script that sorts after them.
            foreach (string f in Directory.GetFiles(Scripts, "DataV2*.sql")) File.Copy(f, Path.Combine(scripts, Path.GetFileName(f)));
            File.WriteAllText(Path.Combine(scripts, "DataV2_999.00.000.sql"), "INSERT INTO SystemSet (Name, Value, SubClass) VALUES ('Probe', '1', 'Probe');\n");

            string file = NewDatabase("upgrade.db3", scripts);
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + file))
            {
                // Rerunning both upgrades on an upgraded database must succeed without applying
                // the 999 script again, which the single Probe row checks.
                Assert.True(DBUpgradeService.ScriptUpgrade(conn, "DataV2", scripts));
                Assert.True(DBUpgradeService.ScriptUpgradeLogIIW(conn, "DataV2", Path.Combine(scripts, "DataV2_001.00.000.sql")));
            }
            // The stored version is the file name after "DataV2_".
            Assert.Equal("999.00.000", Scalar(file, "SELECT Value FROM T_DBVersions WHERE Name = @p0", "Version"));
            Assert.Equal(1L, Scalar(file, "SELECT COUNT(*) FROM SystemSet WHERE Name = @p0", "Probe"));
        }

        [Fact]
        public void Upgrade_PastAScriptThatStartsWithABlankLine_AppliesTheScriptsAfterIt()
        {
            string scripts = Path.Combine(Dir, "blankscripts");
            Directory.CreateDirectory(scripts);
            foreach (string f in Directory.GetFiles(Scripts, "DataV2*.sql")) File.Copy(f, Path.Combine(scripts, Path.GetFileName(f)), true);
            // The leading newline must not stop the 999 script after it from running.
            File.WriteAllText(Path.Combine(scripts, "DataV2_998.00.000.sql"), "\nINSERT INTO SystemSet (Name, Value, SubClass) VALUES ('Blank', '1', 'Probe');\n");
            File.WriteAllText(Path.Combine(scripts, "DataV2_999.00.000.sql"), "INSERT INTO SystemSet (Name, Value, SubClass) VALUES ('Probe', '1', 'Probe');\n");

            string file = NewDatabase("upgrade-blank.db3", scripts);
            Assert.Equal("999.00.000", Scalar(file, "SELECT Value FROM T_DBVersions WHERE Name = @p0", "Version"));
            Assert.Equal(1L, Scalar(file, "SELECT COUNT(*) FROM SystemSet WHERE Name = @p0", "Probe"));
        }

        [Fact]
        public void Record_WithReadings_IsReadBack_AndDeletedWithThem()
        {
            Biz.LogIIRecord record = new Biz.LogIIRecord { RecordID = "REC-1", SerialNumber = "SN1", StartDateTime = T0, EndDateTime = T0, Range = "(0-60)kPa" };
            Assert.True(Dao.LogIIRecord.Instance.Add(record));
            Assert.True(Dao.LogIIPressure.Instance.Add("REC-1", 1, "1.5", "kPa", T0, "20.1"));
            Assert.True(Dao.LogIIPressure.Instance.Add("REC-1", 2, "1.6", "kPa", T0.AddSeconds(1), "20.2"));

            // From the start of T0's day to the start of the next.
            BrareLiaDataSet.LogIIRecordDataTable records = Dao.LogIIRecord.Instance.GetLogIIRecords(T0.Date, T0.Date.AddDays(1), "SN1");
            Assert.Equal("(0-60)kPa", Assert.Single(records).Range);
            BrareLiaDataSet.LogIIPressureDataTable readings = Dao.LogIIPressure.Instance.GetDataByRecordID("REC-1");
            Assert.Equal(2, readings.Count);
            // Readings come back in the order they were added.
            Assert.Equal("1.6", readings[1].Pressure);
            Assert.Equal(T0.AddSeconds(1), readings[1].CollectTime);

            Assert.True(Dao.LogIIRecord.Instance.Delete("REC-1"));
            Assert.Empty(Dao.LogIIRecord.Instance.GetLogIIRecords("REC-1"));
            Assert.Empty(Dao.LogIIPressure.Instance.GetDataByRecordID("REC-1"));
        }

        [Fact]
        public void Merge_CopiesTheRecordsOfASecondDatabaseOnce()
        {
            Assert.True(Dao.LogIIRecord.Instance.Add(new Biz.LogIIRecord { RecordID = "BOTH", StartDateTime = T0, EndDateTime = T0 }));
            string second = NewDatabase("second.db3", Scripts);
            // Two rows in one INSERT share @p1; BOTH already exists in the main database.
            Scalar(second, "INSERT INTO LogIIRecord (RecordID, StartDateTime, SID, Counts) VALUES (@p0, @p1, 1, 1), (@p2, @p1, 1, 0)", "WIRELESS-1", T0, "BOTH");
            Scalar(second, "INSERT INTO LogIIPressure (RecordID, MeasureID, Pressure, CollectTime) VALUES (@p0, 1, @p1, @p2)", "WIRELESS-1", "9.9", T0);

            new SqliteDataMerge(second, MainDb).DataMerge();
            // Merging twice checks that nothing is copied a second time and that BOTH is not
            // duplicated.
            new SqliteDataMerge(second, MainDb).DataMerge();

            Assert.Single(Dao.LogIIRecord.Instance.GetLogIIRecords("WIRELESS-1"));
            Assert.Equal("9.9", Assert.Single(Dao.LogIIPressure.Instance.GetDataByRecordID("WIRELESS-1")).Pressure);
            Assert.Single(Dao.LogIIRecord.Instance.GetLogIIRecords("BOTH"));
        }

        [Fact]
        public void SystemSet_Value_IsSavedAndChangedInPlace()
        {
            Assert.True(SQLiteDatabase.Instance.Test());
            SystemSet.Instance["DateFormat"] = "yyyy/MM/dd";
            Assert.True(SystemSet.Instance.Save());
            SystemSet.Instance["DateFormat"] = "dd.MM.yyyy";
            Assert.True(SystemSet.Instance.Save());

            // The value is stored under SubClass ValueType; a single row after two saves shows the
            // second save updated it in place.
            Assert.Equal("dd.MM.yyyy", Scalar(MainDb, "SELECT Value FROM SystemSet WHERE Name = @p0 AND SubClass = @p1", "DateFormat", "ValueType"));
            Assert.Equal(1L, Scalar(MainDb, "SELECT COUNT(*) FROM SystemSet WHERE Name = @p0", "DateFormat"));
        }
    }
}
