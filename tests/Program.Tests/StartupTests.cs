/*
 * Drives the program's startup steps against a throwaway AppData folder and checks the files each
 * step leaves behind. Host points the config folder at a temp directory and calls the program's
 * private static steps by name through reflection. The migration test runs MigrateDBAndConfig
 * twice: first it moves a lone wireless database into place, then it merges a second wireless
 * database built from the SQL scripts. The other tests cover staged restore, the edition check
 * against the deploy library, the trial window, the empty licence reader, and log export and
 * trimming. Tests that swap shared state put it back in finally blocks.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using BrareLia;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.DBUpgrade;
using BrareLia.Registeration;
using BrareLia.TrailDemoBase;
using Xunit;

// The program keeps its state process-wide (one SQLite connection, AppData paths read from the
// environment), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// Points AppData at a temp folder for the whole run (Mono reads it from XDG_CONFIG_HOME) and shares
    /// the database DataTests makes; the program's own private steps are called by name.
    /// </summary>
    static class Host
    {
        /// <summary>
        /// Each run gets a folder with a fresh name, so leftovers from an earlier run cannot
        /// collide with it.
        /// </summary>
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "LogIIHome_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Call resolves type names only inside the assembly that holds GlobalParameters.
        /// </summary>
        static readonly Assembly LogII = typeof(GlobalParameters).Assembly;

        static Host()
        {
            // The folder must exist before the config variable points inside it and before the
            // unload handler deletes it.
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
            // The runner gives the tests their own AppDomain and unloads it at the end.
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Directory.Delete(Home, true);
        }

        /// <summary>
        /// RunClassConstructor runs DataTests' static constructor at most once per AppDomain, so
        /// its database is shared without running its tests.
        /// </summary>
        public static void UseDatabase() { RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle); }

        public static object Call(string type, string method, params object[] args)
        {
            // A misspelt type name shows up here as a NullReferenceException, and an overloaded
            // method name makes GetMethod throw AmbiguousMatchException.
            return LogII.GetType(type).GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
        }

        /// <summary>
        /// Covers instance and static members, public or not, so Invoke and Field reach private
        /// handlers and control fields.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Runs the named method of target, as the program's own code calls it.</summary>
        public static object Invoke(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, Any).Invoke(target, args);
        }

        /// <summary>The value of target's named field (a window's control, a class's state).</summary>
        public static T Field<T>(object target, string name)
        {
            // GetField does not find private fields declared on a base class, so the name must
            // belong to the runtime type or be inherited as non-private.
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }
    }

    public class StartupTests
    {
        /// <summary>
        /// Logging is set up once, before any test here, because later tests write and read the log
        /// files.
        /// </summary>
        static StartupTests() { Host.Call("BrareLia.Program", "InitializeLog"); }

        [Fact]
        public void Migration_TakesOverTheWirelessDatabase_ArchivesAndRenamesItsFolder()
        {
            // The folder path is captured before migration, because migration leaves a copy of the
            // folder under the _Ori suffix checked below.
            string wireless = GlobalParameters.SoftwareAppDataRoamingDirectoryPathLogIIW;
            File.WriteAllText(GlobalParameters.DatabaseFilePathLogIIW, "wireless data");
            if (!File.Exists(GlobalParameters.DatabaseFilePath2)) File.WriteAllText(GlobalParameters.DatabaseFilePath2, "");
            // The current database and profile are removed so the first run takes the takeover
            // path.
            File.Delete(GlobalParameters.DatabaseFilePath);
            File.Delete(GlobalParameters.ProfileFilePath);

            // MigrateDBAndConfig reports success as true.
            Assert.True((bool)Host.Call("BrareLia.Program", "MigrateDBAndConfig"));

            // After takeover, the wireless file's content becomes the current database.
            Assert.Equal("wireless data", File.ReadAllText(GlobalParameters.DatabaseFilePath));
            // The old wireless folder is also zipped into LogIIW.Zip beside the AppData folder.
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(GlobalParameters.SoftwareAppDataRoamingDirectoryPath), "LogIIW.Zip")));
            Assert.True(File.Exists(Path.Combine(wireless + "_Ori", "DataV2.db3")));
            // A profile is written as part of the takeover.
            Assert.True(File.Exists(GlobalParameters.ProfileFilePath));

            // A later start with both databases: the wireless records are merged into the current one.
            Directory.Delete(wireless + "_Ori", true);
            // The upgrade scripts are read from Config/SQLScripts beside the program assembly.
            string scripts = Path.Combine(Path.GetDirectoryName(typeof(GlobalParameters).Assembly.Location), "Config", "SQLScripts");
            foreach (string file in new[] { GlobalParameters.DatabaseFilePathLogIIW, GlobalParameters.DatabaseFilePath })
            {
                File.Delete(file);
                // Each file is deleted and rebuilt as an empty DataV2 schema, so both are real
                // SQLite databases.
                Assert.True(DBUpgradeService.ScriptUpgrade(new SQLiteConnection("data source=" + file), "DataV2", scripts));
            }
            // One marker row is placed only in the wireless database.
            Sql(GlobalParameters.DatabaseFilePathLogIIW, "INSERT INTO LogIIRecord (RecordID, StartDateTime) VALUES ('WIRELESS-2', '2024-01-01')");

            Assert.True((bool)Host.Call("BrareLia.Program", "MigrateDBAndConfig"));
            // COUNT(*) comes back from ExecuteScalar as a long, hence 1L; a count of exactly one
            // shows the row was merged once.
            Assert.Equal(1L, Sql(GlobalParameters.DatabaseFilePath, "SELECT COUNT(*) FROM LogIIRecord WHERE RecordID = 'WIRELESS-2'"));
            Assert.True(File.Exists(Path.Combine(wireless + "_Ori", "DataV2.db3")));
        }

        static object Sql(string file, string sql)
        {
            // Each call opens and disposes its own connection, so no handle stays open on the file
            // between steps.
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + file))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void StagedRestore_ReplacesTheDatabaseOnce()
        {
            // The live file name is saved and restored in finally because SQLiteDatabase.Instance
            // is shared by the whole process.
            string live = SQLiteDatabase.Instance.DBFileName, target = Path.Combine(Host.Home, "restored.db3");
            File.WriteAllText(target, "old");
            // RecoveringDBFile is the staged backup that RecoverDatabase copies over DBFileName.
            File.WriteAllText(frmDataManager.RecoveringDBFile, "backup");
            SQLiteDatabase.Instance.DBFileName = target;
            try
            {
                Assert.True((bool)Host.Call("BrareLia.Program", "RecoverDatabase"));
            }
            finally
            {
                SQLiteDatabase.Instance.DBFileName = live;
            }
            Assert.Equal("backup", File.ReadAllText(target));
            // The staged file is gone afterwards, so a later start does not apply it again.
            Assert.False(File.Exists(frmDataManager.RecoveringDBFile));
        }

        [Fact]
        public void EditionGate_ReadsTheDeployLibrary_AndIsInvalidWithoutIt()
        {
            string dll = Path.Combine(Path.GetDirectoryName(typeof(GlobalParameters).Assembly.Location), "BrareLia.DeployVersion.dll");
            // With the library present, this build reports TrialDemo.
            Assert.Equal(DeployVersionEnum.TrialDemo, Host.Call("BrareLia.Registeration.SoftwareService", "GetDeployVersion"));

            // The library is moved aside rather than deleted, so finally can put it back for the
            // tests that follow.
            File.Move(dll, dll + ".away");
            try
            {
                Assert.Equal(DeployVersionEnum.InValid, Host.Call("BrareLia.Registeration.SoftwareService", "GetDeployVersion"));
            }
            finally
            {
                File.Move(dll + ".away", dll);
            }
        }

        [Fact]
        public void Trial_StartsWithDaysLeft_AndRefusesAClockSetBackOrAnExpiredTrial()
        {
            // Deleting every permission time file makes the next IsAllowed a first start.
            TrialDemoService.path.ForEach(File.Delete);
            Assert.True(TrialDemoService.IsAllowed());
            // A first start shows the default count minus one; for example, a default of 30 gives
            // "29".
            Assert.Equal((GlobalParameters.TrailDemoDefaultDays - 1).ToString(), GlobalParameters.TrailDemoDaysLeft);

            // The second time lies two hours ahead of now, the case the test name calls a clock
            // set back, and access is refused.
            TrialDemoService.WritePermissionTimeFile(new PermissionTimeData(DateTime.Now.AddDays(-1), DateTime.Now.AddHours(2)));
            Assert.False(TrialDemoService.IsAllowed());

            // A start a full default period ago marks the trial as expired, and the days left then
            // read as empty.
            TrialDemoService.WritePermissionTimeFile(new PermissionTimeData(DateTime.Now.AddDays(-GlobalParameters.TrailDemoDefaultDays), DateTime.Now.AddDays(-1)));
            Assert.False(TrialDemoService.IsAllowed());
            Assert.Equal("", GlobalParameters.TrailDemoDaysLeft);
        }

        [Fact]
        public void WithoutALicenceFile_TheLicenceGrantsNothing()
        {
            // LicenseReader is a public static property, but its getters are private instance
            // methods, so they are reached by reflection.
            object reader = typeof(GlobalParameters).Assembly.GetType("BrareLia.Registeration.SoftwareService").GetProperty("LicenseReader", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            MethodInfo getInt = reader.GetType().GetMethod("GetIntValue", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo getString = reader.GetType().GetMethod("GetStringValue", BindingFlags.Instance | BindingFlags.NonPublic);

            // With no licence file, integer values read as 0 and string values as empty.
            Assert.Equal(0, getInt.Invoke(reader, new object[] { "SupportDeviceCount" }));
            Assert.Equal("", getString.Invoke(reader, new object[] { "CompanyName" }));
        }

        [Fact]
        public void SystemLogs_AreWrittenToAppData_AndExportedAsAPasswordZip()
        {
            string logs = GlobalParameters.SoftwareAppDataRoamingDirectoryPath + "\\Logs", zip = Path.Combine(Host.Home, "logs.zip");
            // Logging an exception creates an Error_*.log file that holds its message.
            LogWrapper.Exception(new Exception("Version:probe"));
            new SystemEx.ICEZipLib.ZipHelper().Compress(zip, "123", logs);

            string outDir = Path.Combine(Host.Home, "logs");
            // Extracting with an empty password returns false before the right password succeeds.
            Assert.False(new SystemEx.ICEZipLib.ZipHelper().Extract(zip, "", outDir));
            Assert.True(new SystemEx.ICEZipLib.ZipHelper().Extract(zip, "123", outDir));
            // Exactly one error log is expected in the archive.
            Assert.Contains("Version:probe", File.ReadAllText(Assert.Single(Directory.GetFiles(outDir, "Error_*.log"))));
        }

        [Fact]
        public void CutMassLogFile_HalvesALargeLogInTheLogsFolder()
        {
            string log = GlobalParameters.SoftwareAppDataRoamingDirectoryPath + "\\Logs\\Info_2020-01-01.log";
            File.WriteAllBytes(log, new byte[1024 * 1024]);
            try
            {
                // With argument 1, the 1 MiB file ends at 512 KiB, half its size.
                LogWrapper.CutMassLogFile(1);
                Assert.Equal(512 * 1024, new FileInfo(log).Length);
            }
            finally
            {
                // The log is removed even when the assertion fails.
                File.Delete(log);
            }
        }
    }
}
