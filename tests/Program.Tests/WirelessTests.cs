using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrareLia;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.DataAccess;
using BrareLia.Forms;
using BrareLia.Model;
using BrareLia.Module;
using Selbera.Domain.DataProcessing;
using Xunit;
using static Program.Tests.Host;
using Dao = BrareLia.DataAccess;

namespace Program.Tests
{
    /// <summary>
    /// The wireless master (HID) and its DPGW gauges, listed in an attached-instruments file: the set-up wizard finds the
    /// master and the channel reaches it, a gauge is read and logged, and its logger memory is uploaded.
    /// </summary>
    [Collection("Attached instruments")]
    public class WirelessTests : IDisposable
    {
        static WirelessTests() { Host.UseDatabase(); }

        private readonly string _ini = Path.GetTempFileName();

        public WirelessTests()
        {
            File.WriteAllText(_ini, "[Master]\nFamily=DPGW\nHid=Telveria\nVid=1FC9\nPid=9003\n[G1]\nFamily=DPGW\nAddress=1\nSN=W0001\nRange=0,1000,kPa\n[G2]\nFamily=DPGW\nAddress=2\nSN=W0002\nRange=-100,100,kPa\n");
            // Tests in this collection run one at a time, so this process-wide variable is never
            // shared with another test.
            Environment.SetEnvironmentVariable("ATTACHED_INI", _ini);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATTACHED_INI", null);
            File.Delete(_ini);
        }

        /// <summary>The first gauge as the wireless scan reads a new one from the master's device list.</summary>
        static Gauge FirstGauge(DPGWMachine machine)
        {
            Assert.True(machine.FindHID());
            // Device list entries are colon-separated; field 2 holds the MAC with two leading
            // characters to strip, and field 6 holds the unique address.
            string[] info = machine.GetMeters().Select(m => m.Split(':')).First(i => i[0] == "DEVICE" && i[1] == "1");
            var gauge = new Gauge { Address = 1, MAC = info[2].Remove(0, 2), UniqueAddress = info[6], MachineInstance = machine, DeviceType = DeviceTypeEnum.DPGW, Status = MeterStatus.Online };
            gauge.SN = machine.ReadCode(gauge.MAC, gauge.Address);
            gauge.VersionInfo = machine.ReadVersion(gauge.MAC, gauge.Address);
            var range = machine.ReadPressureRange(gauge.MAC, gauge.Address);
            gauge.RangeHigh = range.UpperValue;
            gauge.RangeLow = range.LowerValue;
            gauge.RangeUnit = range.Unit.Symbol;
            gauge.GaugeType = machine.ReadType(gauge.MAC, gauge.Address);
            return gauge;
        }

        [Fact]
        public void IsNeedConfiguration_TrueWithTheSerialMasterAlone_FalseWithTheHidMaster()
        {
            Assert.False(new WirelessHelper().IsNeedConfiguration());
            // Each helper is created only after the file has its final contents.
            File.WriteAllText(_ini, "[Master]\nFamily=WMD\nVid=FFFF\nPid=0037\nPort=/dev/ttyUSB7\n");
            Assert.True(new WirelessHelper().IsNeedConfiguration());
        }

        [Fact]
        public void Wizard_RedetectFindsTheMaster_FinishStoresTheChannel_AndThePatrolSetsItOnTheMaster()
        {
            // The wizard saves the channel to the shared settings, so the old value is put back
            // and saved whatever the outcome.
            string stored = SystemSet.Instance["WirelessChannel"];
            try
            {
                using (var wizard = new frmWMDWizards())
                {
                    Invoke(wizard, "btnRedetect_Click", null, EventArgs.Empty);
                    // Found on HID: the plug status is set and the port status is left empty (no port is searched).
                    Assert.NotNull(Field<PictureBox>(wizard, "picDeviceStatus").Image);
                    Assert.Null(Field<PictureBox>(wizard, "picPortStatus").Image);

                    Field<NumericUpDown>(wizard, "nudChannel").Value = 7;
                    Invoke(wizard, "wizardControl1_FinishButtonClick", null, EventArgs.Empty);
                }
                Assert.Equal("7", SystemSet.Instance["WirelessChannel"]);

                // The patrol's pass after the wizard: find the master, then join it on the stored channel.
                var scan = new WirelessScan(null);
                // These are the argument arrays for the reflected calls; by-ref results are
                // written back into them, so join holds the reported state after the call.
                object[] found = { false }, join = { true, false, 0 };
                Invoke(scan, "ScanWirelessDevice", found);
                Assert.True((bool)Invoke(scan, "QueryWirelessNetStatus", join));
                Assert.Equal(new object[] { true, true, 7 }, join);
                Assert.Equal(7, DPGWMachine.GetInstance().ReadChannel());
            }
            finally
            {
                SystemSet.Instance["WirelessChannel"] = stored;
                SystemSet.Instance.Save();
            }
        }

        [Fact]
        public void Patrol_StoppedWhileDiscoveryIsPaused_Ends()
        {
            using (var form = new MainForm(BrareLia.Registeration.DeployVersionEnum.TrialDemo))
            {
                // Discovery is paused so the patrol runs without scanning; it must still honour
                // the stop.
                Field<RibbonButton>(form, "ribDiscover").Checked = false;
                var scan = new WirelessScan(form);
                var patrol = new System.Threading.Thread(scan.RuntimePatrol) { IsBackground = true };
                patrol.Start();
                // Stopping before the patrol has started would end the test without exercising the
                // stop path.
                DpgTests.Until(() => Field<bool>(scan, "Running"));
                scan.StopPatrol();
                // The join times out after 5000 ms and returns false if the patrol is still
                // looping; IsBackground keeps a stuck thread from holding the test process open.
                Assert.True(patrol.Join(5000));
            }
        }

        [Fact]
        public void Gauge_ReadsItsSerialRangeAndDriftingValue_AndItsMeterLogsIt()
        {
            DPGWMachine machine = DPGWMachine.GetInstance();
            Gauge gauge = FirstGauge(machine);
            Assert.Equal("W0001", gauge.SN);
            Assert.Equal(1000, gauge.RangeHigh);
            var pressure = machine.ReadPressure(gauge.MAC, gauge.Address);
            var temperature = machine.ReadTemperature(gauge.MAC, gauge.Address);
            // G1's range is 0 to 1000 kPa, so the drifting reading stays around its midpoint.
            Assert.InRange(pressure.Value, 450, 550);
            Assert.InRange(temperature.Value, 22, 24);

            // The meter as MainForm.AddOneDevice makes it, and one pass of its picker with the scan's buffered reading.
            var meter = new UcMeterDPGW(gauge);
            DPGWDataPicker picker = meter.DataPickerInstance;
            picker.CollectSetting = new CollectionSetting();
            // Buffered readings are "value:unit" strings, with the value formatted by
            // DataConverter.
            gauge.BufferPressure = DataConverter.DoubleToICString(pressure.Value) + ":" + pressure.Unit.Display;
            gauge.BufferTemperature = DataConverter.DoubleToICString(temperature.Value) + ":" + temperature.Unit.Display;
            picker.UpdateMeasureValue(true);
            Assert.True(picker.AdjustLogic());
            gauge.RealPressure = gauge.BufferPressure;
            gauge.RealTemperatureStr = gauge.BufferTemperature;
            picker.Log();
            picker.AsyncWrite(picker.GetData(DateTime.Now));
            // The method name is used exactly as it is declared, since it is found by reflection.
            typeof(StorageWorker).GetMethod("StorgageDPGW", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new StorageWorker(null), new object[] { meter, 0 });

            var row = Assert.Single(Dao.LogIIPressure.Instance.GetDataByRecordID(picker.RecordID));
            Assert.Equal(gauge.RealValueString, row.Pressure);
            Assert.Equal("kPa", row.Unit);
            Assert.Equal("(0-1000)kPa", Assert.Single(Dao.LogIIRecord.Instance.GetLogIIRecords(picker.RecordID)).Range);
        }

        [Fact]
        public void Upload_StoresTheGaugesLoggerMemory_AsARecordOfItsReadings()
        {
            DPGWMachine machine = DPGWMachine.GetInstance();
            Gauge gauge = FirstGauge(machine);
            var meter = new UcMeterDPGW(gauge);
            // The record query spans one hour either side, so it still brackets the upload.
            DateTime start = DateTime.Now.AddHours(-1);
            using (var form = new frmUploadDataW(meter.DataPickerInstance, gauge))
            {
                // The upload ends with a message box; the user closes it.
                var timer = new Timer { Interval = 50 };
                // A Windows Forms timer ticks on the UI thread, so it still fires while the modal
                // message box pumps messages, and closing that box lets the click handler return.
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")?.Close();
                timer.Start();
                Invoke(form, "btnUpload_Click", Field<Button>(form, "btnUploadToDataBase"), EventArgs.Empty);
                timer.Stop();
            }

            // The logger ran from five minutes before the master's first command, every 10 s.
            var record = Assert.Single(Dao.LogIIRecord.Instance.GetLogIIRecords(start, DateTime.Now.AddHours(1), "W0001").Where(r => r.IsUpload == "2"));
            var rows = Dao.LogIIPressure.Instance.GetDataByRecordID(record.RecordID).OrderBy(r => r.MeasureID).ToList();
            // Five minutes at one reading every 10 s gives 30 intervals and so 31 readings; fewer
            // means the logger memory was cut short.
            Assert.InRange(rows.Count, 31, 100);
            Assert.Equal(rows.Count, record.Counts);
            Assert.All(rows, r => Assert.InRange(double.Parse(r.Pressure, System.Globalization.CultureInfo.InvariantCulture), 450, 550));
            Assert.Equal(TimeSpan.FromSeconds(10), rows[1].CollectTime - rows[0].CollectTime);
        }
    }
}
