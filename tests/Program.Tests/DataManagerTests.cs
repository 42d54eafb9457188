/*
 * Exercises the record store and its data-manager window against the shared test database, which
 * the static constructor attaches before any test runs. Records are written straight through the
 * data-access singletons. Each test then either drives the manager, a record viewer or the
 * database and asserts on grid contents, file sizes or stored rows. Private controls and steps are
 * reached by name through the Host helpers Field and Invoke. The update test stands up a one-shot
 * HTTP responder on the port named in the update profile and runs the checker against it twice,
 * once while it answers and once after it is stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrareLia;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using BrareLia.Update;
using LanguageSelect;
using Xunit;
using static Program.Tests.Host;
using Biz = BrareLia.BizLogic;

namespace Program.Tests
{
    /// <summary>
    /// The data manager's record viewers, delete, backup and compact, and the update check of the help tab.
    /// </summary>
    public class DataManagerTests
    {
        static DataManagerTests() { Host.UseDatabase(); }

        /// <summary>
        /// Fixed start and end time shared by every record these tests write, so rows and viewer
        /// columns stay comparable between runs.
        /// </summary>
        static readonly DateTime T0 = new DateTime(2024, 5, 2, 9, 0, 0);

        static void AddChannelRecord(string id)
        {
            // Writes a full channel record: the record row, one channel P whose ID is the record
            // ID plus "-P", one reading of 1.5 on that channel, and one alarm keyed by the record
            // ID. Each Add must report success, or the test fails at setup instead of at its real
            // assertions.
            Assert.True(LogIIRecord.Instance.Add(new Biz.LogIIRecord { RecordID = id, SerialNumber = "SN2", Model = "DPG2", StartDateTime = T0, EndDateTime = T0 }));
            Assert.True(ADT760ChannelInfo.Instance.Add("P", id, "kPa", id + "-P", 0, 1, 100));
            Assert.True(ADT760ChannelData.Instance.Add(id + "-P", 1.5, T0));
            Assert.True(Alarm.Instance.Insert(90, 10, "kPa", id, true, true));
        }

        /// <summary>The data manager shown with all dates and the rows of the given records selected.</summary>
        internal static frmDataManager ShowWithSelected(params string[] recordIDs)
        {
            // Show creates the window, so its load logic has filled the grid before the date
            // filter is switched to all dates.
            var manager = new frmDataManager();
            manager.Show();
            Field<RadioButton>(manager, "rbtnAll").Checked = true;
            DataGridView grid = Field<DataGridView>(manager, "dgvRecord");
            grid.ClearSelection();
            // Array.IndexOf compares each cell value with the wanted IDs through object equality,
            // so only exact string matches are selected. Called with no IDs, every row is
            // deselected and the count check below expects 0.
            foreach (DataGridViewRow row in grid.Rows) row.Selected = Array.IndexOf(recordIDs, row.Cells["RecordID"].Value) >= 0;
            Assert.Equal(recordIDs.Length, grid.SelectedRows.Count);
            return manager;
        }

        [Fact]
        public void DeletingAChannelRecord_RemovesItsChannelsReadingsAndAlarms()
        {
            AddChannelRecord("REC-DPG2");
            var manager = new frmDataManager();
            // The delete button's per-type steps for a DPG2 record (the button itself asks for confirmation).
            Invoke(manager, "Delete760Data", "REC-DPG2", "DPG2");
            // Delete760Data takes both the record ID and its model, while alarms are removed by
            // record ID alone. The four assertions below cover each table AddChannelRecord wrote
            // to.
            Invoke(manager, "DeleteAlarmData", "REC-DPG2");

            Assert.Empty(LogIIRecord.Instance.GetLogIIRecords("REC-DPG2"));
            Assert.Empty(ADT760ChannelInfo.Instance.GetDataByRecordID("REC-DPG2"));
            Assert.Empty(ADT760ChannelData.Instance.GetDataByChannelInfoID("REC-DPG2-P"));
            Assert.Empty(Alarm.Instance.GetDataByChannelInfoID("REC-DPG2"));
        }

        [Fact]
        public void LoggedRecords_WithEmptyColumns_AreListedAfterAQueryThatMatchedNothing_WithTheirTools()
        {
            // A live log leaves the upload flag, the virtual type and the number empty.
            Assert.True(LogIIRecord.Instance.Add(new Biz.LogIIRecord { RecordID = "REC-LIVE", SerialNumber = "SN-LIVE", Model = "Telveria822", StartDateTime = T0, EndDateTime = T0 }));
            // With no IDs selected, the window opens on all dates and nothing chosen.
            using (frmDataManager manager = ShowWithSelected())
            {
                string[] tools = { "tsbOpen", "tsbExport", "tsbDelete", "tsbClear", "tsbChartView", "tsbMergeExport" };
                // A serial that matches nothing leaves the grid empty, and every record tool must
                // then be disabled.
                Invoke(manager, "Seek", "NO-SUCH-SN");
                Assert.All(tools, tool => Assert.False(Field<ToolStripButton>(manager, tool).Enabled));

                Invoke(manager, "Seek", "SN-LIVE");
                DataGridViewRow row = Assert.Single(Field<DataGridView>(manager, "dgvRecord").Rows.Cast<DataGridViewRow>());
                // The empty upload flag must show as the localized "No" and the empty virtual type
                // as an empty string. The match after an empty result must also turn the tools
                // back on.
                Assert.Equal(new object[] { "REC-LIVE", LangService.Resources["No"], "" }, new[] { row.Cells["RecordID"].Value, row.Cells["IsUpload"].Value, row.Cells["VirtualGaugeTypeID"].Value });
                Assert.All(tools, tool => Assert.True(Field<ToolStripButton>(manager, tool).Enabled));
            }
        }

        [Fact]
        public void RecordViewers_OpenARecordWithoutReadings_AndOneWithThreeChannelsOfTheSameName()
        {
            Assert.True(LogIIRecord.Instance.Add(new Biz.LogIIRecord { RecordID = "REC-EMPTY", SerialNumber = "SN1", Model = "Telveria822", StartDateTime = T0, EndDateTime = T0 }));
            foreach (string id in new[] { "REC-3P-a", "REC-3P-b", "REC-3P-c" })
            {
                Assert.True(ADT760ChannelInfo.Instance.Add("P", "REC-3P", "kPa", id, 0, 1, 100));
                Assert.True(ADT760ChannelData.Instance.Add(id, 1.5, T0));
            }
            try
            {
                // A record with no readings must open with an empty grid rather than throw.
                using (var single = new BrareLia.Forms.frmSingleData("REC-EMPTY", "℃", false))
                    Assert.Equal(0, Field<DataGridView>(single, "dgvMeasureData").Rows.Count);
                // The three channels all carry the name P. Five distinct column names means the
                // two leading columns plus one column per channel, so the same-named channels must
                // not be folded into one.
                using (var multi = new BrareLia.Forms.frmMultiData("REC-3P", T0.ToString(), "1", new System.Data.DataTable(), "SN2", "three", ""))
                    Assert.Equal(5, Field<DataGridView>(multi, "DGVdataShow").Columns.Cast<DataGridViewColumn>().Select(c => c.Name).Distinct().Count());
            }
            finally
            {
                // The flag is a shared static, so it is reset here to keep later tests from
                // starting with whatever value these viewers left.
                BrareLia.Base.GlobalParameters.IsNeedFhowAllDate = false;
                LogIIRecord.Instance.Delete("REC-EMPTY");
            }
        }

        static void AddThreeChannelsOfTheSameName(string recordID)
        {
            foreach (string suffix in new[] { "-a", "-b", "-c" })
            {
                // Three channels named Q under one record, each with one reading at T0. Their IDs
                // differ only by suffix, which is what the viewers must keep apart.
                Assert.True(ADT760ChannelInfo.Instance.Add("Q", recordID, "kPa", recordID + suffix, 0, 1, 100));
                Assert.True(ADT760ChannelData.Instance.Add(recordID + suffix, 1.5, T0));
            }
        }

        [Fact]
        public void DpcexAndPpiViewers_FillTheTableOfARecordWithThreeChannelsOfTheSameName()
        {
            AddThreeChannelsOfTheSameName("REC-3Q-DPCEX");
            AddThreeChannelsOfTheSameName("REC-3Q-PPI");
            try
            {
                // The table is public on both viewer forms, so it is checked directly along with
                // the grid built from it.
                using (var dpcex = new BrareLia.Forms.frmDPCEXUploadDataShow("REC-3Q-DPCEX", T0.ToString(), "1", new System.Data.DataTable(), "SN3", "three", ""))
                    AssertThreeDistinctChannelsWithTheirUnit(dpcex.tableGlobal, Field<DataGridView>(dpcex, "DGVdataShow"));
                using (var ppi = new BrareLia.Forms.frmPPIUploadDataShow("REC-3Q-PPI", T0.ToString(), "1", new System.Data.DataTable(), "SN3", "three", ""))
                    AssertThreeDistinctChannelsWithTheirUnit(ppi.tableGlobal, Field<DataGridView>(ppi, "DGVdataShow"));
            }
            finally
            {
                BrareLia.Base.GlobalParameters.IsNeedFhowAllDate = false;
            }
        }

        static void AssertThreeDistinctChannelsWithTheirUnit(System.Data.DataTable table, DataGridView grid)
        {
            // One reading time gives one row. The five columns are two leading ones plus the three
            // channels, and every column after the first two must carry the channel's unit in its
            // header.
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal(5, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName).Distinct().Count());
            Assert.All(grid.Columns.Cast<DataGridViewColumn>().Skip(2), c => Assert.EndsWith("(kPa)", c.HeaderText));
        }

        [Fact]
        public void T02RecordViewer_ShowsTheReadingsOfEachUploadedChannel()
        {
            // A TAU logger file as frm685Upload stores it: the record, one row per channel, the channel's readings.
            Dictionary<string, string> channelIDs;
            // The helper returns the new channel IDs keyed by channel name, so the reading is
            // written under the ID it chose for CH1.
            Biz.T02DataRecordHelper.WriteRecordInfo("REC-685", "t02", "SN685", "685", T0, "1", true);
            Biz.T02DataRecordHelper.WriteChannelInfo("REC-685", new List<Selbera.Comm.Data.TAU.DIFunctionChannelConfig> { new Selbera.Comm.Data.TAU.DIFunctionChannelConfig { Name = "CH1", Label = "L1" } }, out channelIDs);
            Biz.T02DataRecordHelper.WriteChannelData(T0, channelIDs["CH1"], 0, "12.5");
            try
            {
                using (var viewer = new BrareLia.Forms.frm685UploadDataShow("REC-685", T0.ToString(), "1", new System.Data.DataTable(), "SN685", "t02", ""))
                {
                    // The grid may append an editing placeholder row, so that row is excluded
                    // before exactly one reading row is required.
                    DataGridViewRow row = Assert.Single(Field<DataGridView>(viewer, "DGVdataShow").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow));
                    Assert.Equal(12.5, Convert.ToDouble(row.Cells["CH1"].Value));
                }
            }
            finally
            {
                BrareLia.Base.GlobalParameters.IsNeedFhowAllDate = false;
                Biz.T02DataRecordHelper.DeleteRecord("REC-685");
            }
        }

        [Fact]
        public void Compact_ShrinksTheFile_AndABackupCopyHoldsTheRecords()
        {
            // The backup path sits under the test home folder, so the copy never touches the
            // program's own data.
            string file = SQLiteDatabase.Instance.DBFileName, backup = Path.Combine(Host.Home, "backup.db3");
            // 300 rows, each with a 400-character value, add roughly 120 KB of text. Deleting them
            // leaves free pages that compacting can release, so the file must get smaller.
            for (int i = 0; i < 300; i++) LogIIPressure.Instance.Add("REC-BIG", i, new string('9', 400), "kPa", T0, "20");
            LogIIPressure.Instance.Delete("REC-BIG");
            long before = new FileInfo(file).Length;

            SQLiteDatabase.Instance.CompressDatabase();
            Assert.True(new FileInfo(file).Length < before);

            AddChannelRecord("REC-KEPT");
            // The shared connection is closed before copying so the copied file is complete and
            // not held open. The copy is then read through its own connection.
            SQLiteDatabase.Instance.Connection.Close();
            File.Copy(file, backup, true);
            using (var conn = new System.Data.SQLite.SQLiteConnection("data source=" + backup))
            using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM LogIIRecord WHERE RecordID = 'REC-KEPT'", conn))
            {
                conn.Open();
                Assert.Equal(1L, cmd.ExecuteScalar());
            }
            // Confirms the data access still answers after its shared connection was closed under
            // it.
            Assert.Single(LogIIRecord.Instance.GetLogIIRecords("REC-KEPT"));
        }

        [Fact]
        public void UpdateCheck_ReportsANewerVersionOnTheServer_AndNoneWhenItIsDown()
        {
            // The published product file states version 2.1.0 and is zipped, as the checker
            // downloads it.
            string published = Path.Combine(Host.Home, "published");
            Directory.CreateDirectory(published);
            File.WriteAllText(Path.Combine(published, "ProductInfo.ini"), "[ProductInfo]\r\nVersion=V 2.1.0\r\n");
            string zip = Path.Combine(Host.Home, "ProductInfo.zip");
            new SystemEx.ICEZipLib.ZipHelper().Compress(zip, "", published);
            byte[] body = File.ReadAllBytes(zip);

            // The server of the [Update] addresses in Profile.ini beside the program.
            string url = BrareLia.Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.SoftwareUpdateProfileFilePath, "Update", "INIURL");
            var listener = new TcpListener(IPAddress.Loopback, new Uri(url).Port);
            listener.Start();
            Task serve = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    // The request is read once and ignored. Any request gets the same HTTP/1.0
                    // answer, whose Content-Length matches the zip so the client knows where the
                    // body ends.
                    stream.Read(new byte[8192], 0, 8192);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            });
            // The registration service's deploy-version step is run before checking.
            Host.Call("BrareLia.Registeration.SoftwareService", "GetDeployVersion");
            // Clearing the default proxy sends the request straight to the loopback listener.
            WebRequest.DefaultWebProxy = null;
            try
            {
                // The server's newer version must be reported. The served task must also finish
                // within 10 s, proving the answer came from this listener.
                Assert.True(UpdateChecker.VersionCompared());
                Assert.True(serve.Wait(10000));
            }
            finally
            {
                listener.Stop();
            }
            // With the listener stopped the download fails, and the check must report no update.
            // The downloaded files are then removed from the private static location the checker
            // keeps.
            Assert.False(UpdateChecker.VersionCompared());
            // The version file lands under the user's Documents (Mono fixes that folder at start-up).
            Directory.Delete((string)typeof(UpdateChecker).GetField("localUpdateFilesLocation", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null), true);
        }
    }
}
