using System.Data.SQLite;
using System.IO;
using System.Linq;
using BrareLia;
using BrareLia.Base;
using BrareLia.DataAccess;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Main-window commands through the steps their windows take.
    /// </summary>
    public class CommandsTests
    {
        static CommandsTests() { Host.UseDatabase(); }

        [Fact]
        public void NetworkDeviceAdd_ReadsTheNewRowsNumber_ThenSavesTheRowUnderANumberOfTheDatabase()
        {
            // The input dialog passes a new row's NetID to UpdateByID, the settings window adds the row.
            var table = NetDeviceConfig.Instance.GetTable();
            var row = table.NewNetDeviceConfigRow();
            row.IP = "127.0.0.9";
            row.FirstPort = "8000";
            row.Enabled = true;
            Assert.Equal(0, NetDeviceConfig.Instance.UpdateByID(row.IP, row.FirstPort, row.EndPort, row.Enabled, row.NetID));
            table.AddNetDeviceConfigRow(row);

            Assert.True(NetDeviceConfig.Instance.UpdateTable(table));
            long id = NetDeviceConfig.Instance.GetTable().Single(r => r.IP == "127.0.0.9").NetID;
            Assert.True(id > 0);
            Assert.True(NetDeviceConfig.Instance.Delete(id.ToString()));
        }

        /// <summary>The formula types database, made from the shipped script as the build makes the program's template.</summary>
        internal static void MakeFormulaTypes()
        {
            using (var cmd = SQLiteDatabase.Instance.Connection2.CreateCommand())
            {
                cmd.CommandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(CommandsTests).Assembly.Location),
                    "..", "..", "..", "BrareLia", "Config", "SQLScripts", "VGModel.sql"));
                cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void VirtualGaugeEditor_ListsEveryStoredTypeUnderItsOwnName()
        {
            // The editor fills its type box with these names and finds the type again by name.
            MakeFormulaTypes();
            var names = VirtualGaugeType.GetAllVirtualGaugeComputedModels().Select(t => t.ShowNameInCombox).ToList();
            Assert.Equal(3, names.Count);
            Assert.Equal(names.Count, names.Distinct().Count());
        }
    }
}
