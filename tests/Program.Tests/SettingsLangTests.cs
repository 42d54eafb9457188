using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrareLia;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.Forms;
using BrareLia.IOComm;
using BrareLia.Model;
using BrareLia.Registeration;
using InstrumentServer;
using Xunit;
using static Program.Tests.Host;

namespace Program.Tests
{
    /// <summary>
    /// Network devices and engineering units with an MPC controller online, and the main window in
    /// the offered languages.
    /// </summary>
    public class SettingsLangTests
    {
        static SettingsLangTests() { Host.UseDatabase(); }

        [Fact]
        public void NetworkDeviceEdit_ReadsTheRowsEnabledBox_AndSavesTheNewAddress()
        {
            // The settings grid shows the stored row; Edit opens the input dialog on it, OK saves.
            Assert.True(NetDeviceConfig.Instance.Insert("127.0.0.8", 5790, null, true));
            long id = NetDeviceConfig.Instance.GetTable().Single(r => r.IP == "127.0.0.8").NetID;
            using (var settings = new frmCollectSetting((MeterScanner)null))
            {
                var grid = (DataGridView)settings.Controls.Find("dgvNetDevice", true).Single();
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["NetID"].Value.ToString() == id.ToString());
                Assert.Equal(true, row.Cells["Enabled"].EditedFormattedValue);
                grid.ClearSelection();
                row.Selected = true;

                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form input = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "NetConnInputForm");
                    if (input == null) return;
                    timer.Stop();
                    input.Controls.Find("txtIP", true).Single().Text = "127.0.0.1";
                    input.Controls.Find("txtPort", true).Single().Text = "5791";
                    ((Button)input.Controls.Find("button1", true).Single()).PerformClick();
                };
                timer.Start();
                Invoke(settings, "btnFixNet_Click", null, EventArgs.Empty);
            }
            var saved = NetDeviceConfig.Instance.GetDataByID(id).Single();
            Assert.Equal("127.0.0.1", saved.IP);
            Assert.Equal("5791", saved.FirstPort);
            Assert.True(NetDeviceConfig.Instance.Delete(id.ToString()));
        }

        /// <summary>
        /// The main window with the MPC meter that the network scan adds for the stand-in. The tests stop the
        /// stand-in before they remove the meter, whose last read would otherwise connect to it again.
        /// </summary>
        static MainForm WithNetworkMpc(MpcServer server, out NetScan scan)
        {
            var form = new MainForm(DeployVersionEnum.TrialDemo);
            IntPtr handle = form.Handle;
            scan = ((MeterScanner)form.GetType().GetProperty("MeterScanner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).NetScan;
            var args = new object[] { new Gauge(), true, MPCMachine.CreateSocket("127.0.0.1", server.Start()) };
            Invoke(scan, "GetGauge", args);
            scan.ExistedPorts.Add(((Gauge)args[0]).PortName);
            return form;
        }

        [Fact]
        public void DisablingANetworkDevice_RemovesItsMeterAndItsOwnScanEntry_SoTheScanFindsItAgain()
        {
            // Another port of the same IP is listed before the meter's own.
            var server = new MpcServer(0) { SN = "N0001" };
            using (MainForm form = WithNetworkMpc(server, out NetScan scan))
            {
                string own = scan.ExistedPorts.Single();
                scan.ExistedPorts.Insert(0, "127.0.0.1:1");
                server.Stop();
                Invoke(form, "RemoveDeviceThoroughly", "127.0.0.1");
                Assert.Equal(0, form.GetOnlineDeviceCounts());
                Assert.DoesNotContain(own, scan.ExistedPorts);
            }
        }

        [Fact]
        public void AlarmLimits_WithDifferentUnits_LoadEachItsOwnUnit()
        {
            // The upper and lower alarm units are stored apart and shown apart.
            var gauge = new Gauge { SN = "SN-ALARM" };
            string[] keys = { "upValue", "upUnit", "downValue", "downUnit" };
            string[] values = { "10", "psi", "2", "bar" };
            for (int i = 0; i < keys.Length; i++)
                Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, gauge.SN, keys[i], values[i]);
            try
            {
                using (var settings = new frmCollectSetting((MeterScanner)null))
                {
                    // The alarm boxes are on the gauge profile page, which a meter's settings keep.
                    Field<TabControl>(settings, "tabControl1").TabPages.Add(Field<TabPage>(settings, "tabGaugeProfile"));
                    Assert.NotEqual(IntPtr.Zero, settings.Handle);
                    Invoke(settings, "InitializeWarn", gauge);
                    Assert.Equal("psi", Field<ComboBox>(settings, "cboUpUnit").Text);
                    Assert.Equal("bar", Field<ComboBox>(settings, "cboLowUnit").Text);
                }
            }
            finally
            {
                foreach (string key in keys)
                    Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, gauge.SN, key, "");
            }
        }

        [Fact]
        public void ACustomUnit_IsNotInUse_ByANetworkMpcMeter()
        {
            // The unit window asks the main window before it deletes a unit.
            var server = new MpcServer(0) { SN = "N0002" };
            using (MainForm form = WithNetworkMpc(server, out NetScan scan))
            {
                Assert.Equal(1, form.GetOnlineDeviceCounts());
                Assert.False(form.IsUsingThePressureUnit("dkPa"));
                server.Stop();
                Invoke(form, "RemoveDeviceThoroughly", "127.0.0.1");
            }
        }

        [Fact]
        public void AfterChoosingChinese_TheMainWindowAndTheStringTableAreChinese()
        {
            // The restarted program runs in the chosen UI culture and finds its satellites.
            CultureInfo before = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            try
            {
                using (var form = new MainForm(DeployVersionEnum.TrialDemo))
                    Assert.Equal("欢迎", form.Controls.Find("label5", true).Single().Text);
                Assert.Equal("取消", LangService.Resources["Cancel"]);
                Assert.Equal("刪除此單位嗎？", LangService.Resources.GetResourcesString("UnitDeletePrompt", "zh-TW"));
            }
            finally
            {
                CultureInfo.CurrentUICulture = before;
            }
        }
    }
}
