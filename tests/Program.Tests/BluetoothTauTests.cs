using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BrareLia;
using BrareLia.Base;
using BrareLia.BizLogic.ScanHelpers;
using BrareLia.DataAccess;
using BrareLia.Forms;
using BrareLia.Module;
using BrareLia.Registeration;
using Selbera.Comm.Core.Data;
using BGM210Device = Selbera.IO.BGM210.BGM210Device;
using Xunit;
using static Program.Tests.Host;

namespace Program.Tests
{
    /// <summary>
    /// The Bluetooth page of the settings with the BGM210 dongle, and a TAU gauge with the T02 tips program, with the
    /// instruments listed in an attached-instruments file.
    /// </summary>
    public class BluetoothTauTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own empty temporary
        /// file.
        /// </summary>
        private readonly string _ini = Path.GetTempFileName();

        public BluetoothTauTests()
        {
            Host.UseDatabase();
            // The attached-instruments file is found through ATTACHED_INI; each test writes its
            // own instruments into it.
            Environment.SetEnvironmentVariable("ATTACHED_INI", _ini);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATTACHED_INI", null);
            File.Delete(_ini);
        }

        [Fact]
        public void BluetoothPage_ScansThroughTheSharedDongleClient_AndListsTheGauge()
        {
            // The gauge's Mac and Ble name are the values the row must show below; its Vid/Pid are
            // the filters given to FindStionList, which the dongle's 2458/0001 do not match.
            File.WriteAllText(_ini, "[Dongle]\nFamily=BGM210\nVid=2458\nPid=0001\nPort=COM13\n[Gauge]\nFamily=DPG2\nBle=DPG2A0001\nVid=2E19\nPid=02A0\nMac=C0:FF:EE:00:00:21\n");
            // The profile file is shared, so finally clears the setting for later tests.
            iProfile.SetValue("Bluetooth", "IsBGM", "True", GlobalParameters.ProfileFilePath);
            // The dongle's client as BGM210CommClient opened it on the dongle's port.
            FieldInfo shared = typeof(BGM210CommClient).GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic);
            // Filled before the page is made; finally disposes it and resets the field to null, so
            // the next test starts without a dongle client.
            shared.SetValue(null, new BGM210Device(new BleUsbTests.NoPort()));
            try
            {
                using (var page = new frmCollectSetting(new MeterScanner(null)))
                {
                    // Reading Handle creates the page's window before its private methods run.
                    Assert.NotEqual(IntPtr.Zero, page.Handle);
                    Invoke(page, "CreateClient");
                    var type = Field<Type>(page, "_TypeObj");
                    object client = Field<object>(page, "_Instance");
                    // One pass of the page's dongle scan.
                    type.GetMethod("StartDiscovery", Type.EmptyTypes).Invoke(client, null);
                    // The scan runs half a second before it is stopped, so the gauge must be
                    // reported within that time.
                    Thread.Sleep(500);
                    type.GetMethod("StopDiscoveryWithResult").Invoke(client, null);
                    var stations = (IList<BLEStation>)type.GetMethod("GetScanedStations").Invoke(client, null);
                    BLEStation gauge = Assert.Single(frmCollectSetting.FindStionList(new List<string> { "02A0" }, new List<string> { "2E19" }, stations));
                    var config = new XmlDocument();
                    config.Load(Path.Combine(Path.GetDirectoryName(typeof(frmCollectSetting).Assembly.Location), "Config", "BLE", "BLEConfig.xml"));
                    Invoke(page, "AddDeviceToList", gauge, config.SelectSingleNode("BLEConfig"));

                    DataGridViewRow row = Assert.Single(Field<DataGridView>(page, "dgvBLEDevice").Rows.Cast<DataGridViewRow>());
                    Assert.Equal("C0:FF:EE:00:00:21", row.Cells[0].Value);
                    Assert.Equal("DPG2A0001", row.Cells[1].Value);
                }
            }
            finally
            {
                ((IDisposable)shared.GetValue(null)).Dispose();
                shared.SetValue(null, null);
                iProfile.SetValue("Bluetooth", "IsBGM", "", GlobalParameters.ProfileFilePath);
            }
        }

        /// <summary>
        /// DPG2 gauge n over the dongle stand-in, saved as the Bluetooth page saves it (with the shipped DPG2 entry of
        /// the BLE configuration) and found by one pass of the scanner's Bluetooth thread with automatic scan off;
        /// check gets its meter, then the dongle, the saved gauge and the setting are put back.
        /// </summary>
        void WithScannedDpg2(int n, Action<UcMeterDPG2> check)
        {
            Host.Call("BrareLia.Program", "InitializeLanguage");
            // For n = 1: SN B0001, Ble DPG2A0001, Mac C0:FF:EE:00:00:21. n must be one digit, or
            // the last Mac group gets three digits.
            File.WriteAllText(_ini, "[Dongle]\nFamily=BGM210\nVid=2458\nPid=0001\nPort=COM13\n[Gauge]\nFamily=DPG2\nSN=B000" + n + "\nBle=DPG2A000" + n + "\nVid=2E19\nPid=02A0\nRange=0,700,kPa\nMac=C0:FF:EE:00:00:2" + n + "\n");
            iProfile.SetValue("Bluetooth", "IsBGM", "True", GlobalParameters.ProfileFilePath);
            var config = new XmlDocument();
            config.Load(Path.Combine(Path.GetDirectoryName(typeof(MeterScanner).Assembly.Location), "Config", "BLE", "BLEConfig.xml"));
            XmlAttributeCollection dpg2 = config.SelectSingleNode("BLEConfig/DPG2").Attributes;
            // Saves the gauge as the Bluetooth page does; finally deletes
            // GlobalParameters.BLEFilePath to take it away again.
            BluetoothHelper.Write(new List<BluetoothHelper.BluetoothCommunicationSetting> { new BluetoothHelper.BluetoothCommunicationSetting
            {
                MAC = "C0:FF:EE:00:00:2" + n, Name = "DPG2A000" + n, Enabled = true, deviceType = "DPG2", ServiceUuid = dpg2["ServiceUuid"].Value,
                CharacteristicUuid = dpg2["CharacteristicUuid"].Value, WriteCharacteristicUuid = dpg2["WriteCharacteristicUuid"].Value,
            } });
            FieldInfo shared = typeof(BGM210CommClient).GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic);
            shared.SetValue(null, new BGM210Device(new BleUsbTests.NoPort()));
            var form = new MainForm(DeployVersionEnum.TrialDemo);
            try
            {
                Assert.NotEqual(IntPtr.Zero, form.Handle);
                var scanner = new MeterScanner(form);
                // Marks the scanner as running without starting its threads; the next line does
                // one pass by hand.
                DpgTests.Set(scanner, "Running", true);
                Invoke(scanner, "VerifyApparatus", Invoke(scanner, "GetAllBlueToothWithoutExist", false));
                // The pass must have added exactly one control to the meter panel, the DPG2 meter.
                check(Assert.IsType<UcMeterDPG2>(Assert.Single(Field<Panel>(form, "meterPanel").Controls.Cast<Control>())));
            }
            finally
            {
                form.Dispose();
                ((IDisposable)shared.GetValue(null)).Dispose();
                shared.SetValue(null, null);
                File.Delete(GlobalParameters.BLEFilePath);
                iProfile.SetValue("Bluetooth", "IsBGM", "", GlobalParameters.ProfileFilePath);
            }
        }

        [Fact]
        public void ScannerBlePath_ConnectsTheSavedGauge_AndItsMeterShowsSnRangeAndReading()
        {
            WithScannedDpg2(1, meter =>
            {
                // SN and RangeHigh come from SN=B0001 and Range=0,700,kPa in the file written
                // above.
                Assert.Equal("B0001", meter.MeterInfo.SN);
                Assert.Equal(700, meter.MeterInfo.RangeHigh);
                DpgTests.Until(() => meter.MeterInfo.RealValue > 300 && meter.MeterInfo.RealValue < 400);
                // Stopped inside check, before finally disposes the form and the dongle.
                meter.DataPickerInstance.Stop();
            });
        }

        [Fact]
        public void Dpg2TemperatureCurve_InFahrenheit_PlotsTheLabelsValue_AlsoForReadingsReplayedAfterAPause()
        {
            // A shared setting; finally puts the previous unit back even when an assertion fails.
            string unit = SystemSet.Instance["TemperatureUnit"];
            SystemSet.Instance["TemperatureUnit"] = "℉";
            try
            {
                WithScannedDpg2(2, meter =>
                {
                    var curve = Field<Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>>(meter, "sourceTemperature");
                    var paused = Field<System.Collections.IList>(meter, "PauseCollection");
                    // A first point must exist before the pause, or the backlog could be the whole
                    // curve.
                    DpgTests.Until(() => curve.Collection.Count > 0);
                    // Pause, let readings pile up, go on: the backlog is drawn on resume.
                    Invoke(meter, "BtnPause_Click", null, EventArgs.Empty);
                    // At least two readings are held back while paused.
                    DpgTests.Until(() => paused.Count >= 2);
                    Invoke(meter, "BtnPause_Click", null, EventArgs.Empty);
                    // Resuming draws the backlog and empties it.
                    DpgTests.Until(() => paused.Count == 0);
                    meter.DataPickerInstance.Stop();
                    // The gauge reads 23 °C; the label shows it as 73.4 ℉, and so does every point.
                    Assert.Contains("73.40", Field<Label>(meter, "lblTemperature").Text);
                    Assert.All(curve.Collection.ToList(), point => Assert.Equal(73.4, point.YValue));
                });
            }
            finally
            {
                SystemSet.Instance["TemperatureUnit"] = unit;
            }
        }

        /// <summary>The processes running this program file (under Mono each is named after the runtime).</summary>
        static int[] Running(string program)
        {
            return Process.GetProcesses().Where(p =>
            {
                // cmdline holds the runtime and the program path separated by NUL characters, so
                // the path is matched as a substring; a process that ends meanwhile loses its file
                // and counts as not running.
                try { return File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(program); }
                catch (IOException) { return false; }
            }).Select(p => p.Id).ToArray();
        }

        static int[] WaitFor(Func<int[]> running, int count)
        {
            // Polls up to 100 × 100 ms = 10 s and returns what it last saw even without a match,
            // so the caller's assertion shows the real set.
            for (int i = 0; i < 100 && running().Length != count; i++) Thread.Sleep(100);
            return running();
        }

        [Fact]
        public void T02Tips_StartsOnce_AndASecondStartBringsTheRunningOneForward()
        {
            string tips = Path.Combine(Path.GetDirectoryName(typeof(T02_Tips.IniHelper).Assembly.Location), "T02_Tips.exe");
            string given = GlobalParameters.T02TipsPath, call = Path.Combine(Path.GetTempPath(), "T02_Tips.running");
            GlobalParameters.T02TipsPath = tips;
            try
            {
                T02Meter.ActiveOrStartT02Tips();
                int first = Assert.Single(WaitFor(() => Running(tips), 1));
                // The running instance creates the call file; waiting for it, then one more
                // second, lets it settle before the second start.
                for (int i = 0; i < 100 && !File.Exists(call); i++) Thread.Sleep(100);
                Thread.Sleep(1000);

                // The meter cannot find it by name here (every managed program bears the runtime's name), so it starts it
                // again, and that start calls the running one forward and ends.
                T02Meter.ActiveOrStartT02Tips();
                // A non-empty call file shows that the second start has passed its call to the
                // running one.
                for (int i = 0; i < 100 && new FileInfo(call).Length == 0; i++) Thread.Sleep(100);
                // Still exactly one process, and it is the first one.
                Assert.Equal(new[] { first }, WaitFor(() => Running(tips), 1));
                // Nothing else ends the started program, so the test kills it.
                Process.GetProcessById(first).Kill();
            }
            finally
            {
                GlobalParameters.T02TipsPath = given;
                File.Delete(call);
            }
        }
    }
}
