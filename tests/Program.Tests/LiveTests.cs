using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrareLia;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.IOComm;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.NetConn;
using InstrumentServer;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Points;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;
using Dao = BrareLia.DataAccess;

namespace Program.Tests
{
    /// <summary>
    /// Live jobs with an MPC controller on the network: the instrument stand-in listens on a free
    /// port of 127.0.0.1 and the program's own classes find it, read it and log it.
    /// </summary>
    public class LiveTests
    {
        static LiveTests() { Host.UseDatabase(); }

        /// <summary>The machine's internal reads, as the scanner and the data picker call them.</summary>
        static object Read(MachineBase machine, string method, params object[] args)
        {
            return machine.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(machine, args);
        }

        [Fact]
        public void NetworkDeviceSetting_FindsTheMpc_AndTheMeterReadsSerialRangeAndPressure()
        {
            var server = new MpcServer(0) { SN = "L0001" };
            int port = server.Start();
            Assert.True(Dao.NetDeviceConfig.Instance.Insert("127.0.0.1", port, null, true));
            try
            {
                var found = new List<MachineBase>();
                GetNetDeviceHelper.GetAllNetDevicesWithoutExist(new List<string>(), ref found);
                MachineBase machine = Assert.IsType<MPCMachine>(Assert.Single(found));
                Assert.Equal("127.0.0.1:" + port, machine.PortName);

                var gauge = new Gauge();
                Assert.Equal("L0001", Read(machine, "ReadPressureCode"));
                Read(machine, "ReadPressureRange", gauge);
                Assert.Equal(1000, gauge.RangeHigh);
                Assert.Equal("kPa", gauge.RangeUnit);
                gauge.RealPressure = (string)Read(machine, "ReadPressure");
                Assert.InRange(gauge.RealValue, 450, 550);
                Assert.Equal("kPa", gauge.TargetUnit);
                machine.Dispose();
            }
            finally
            {
                server.Stop();
                Dao.NetDeviceConfig.Instance.Delete(Dao.NetDeviceConfig.Instance.GetTable().First(r => r.FirstPort == port.ToString()).NetID.ToString());
            }
        }

        /// <summary>An MPC meter over the stand-in, its gauge read as the scan reads it (SN and range).</summary>
        static UcMeterMPC MpcMeter(MpcServer server, MeterStatus status, out MPCMachine machine, out Gauge gauge)
        {
            machine = MPCMachine.CreateSocket("127.0.0.1", server.Start());
            gauge = new Gauge { Status = status, MachineInstance = machine };
            gauge.SN = (string)Read(machine, "ReadPressureCode");
            Read(machine, "ReadPressureRange", gauge);
            var meter = new UcMeterMPC(gauge);
            meter.DataPickerInstance.CollectSetting = new CollectionSetting();
            return meter;
        }

        [Fact]
        public void LoggingTheMpc_StoresItsReadingUnderANewRecord()
        {
            var server = new MpcServer(0) { SN = "L0002" };
            UcMeterMPC meter = MpcMeter(server, MeterStatus.Online, out MPCMachine machine, out Gauge gauge);
            MPCDataPicker picker = meter.DataPickerInstance;
            // One pass of the picker's collect loop (the loop itself needs the main window): it
            // takes the meter's gauge, reads it, and at log start makes the record and buffers a row.
            picker.pressureGauge = meter.MeterInfo;
            gauge.RealPressure = (string)Read(machine, "ReadPressure");
            picker.Log();
            picker.AsyncWrite(picker.GetData(DateTime.Now));
            machine.Dispose();
            server.Stop();
            // The storage worker's pass over this meter.
            typeof(StorageWorker).GetMethod("StorgageMPC", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new StorageWorker(null), new object[] { meter, 0 });

            Assert.StartsWith("L0002_", picker.RecordID);
            var reading = Assert.Single(Dao.LogIIPressure.Instance.GetDataByRecordID(picker.RecordID));
            Assert.Equal(gauge.RealValueString, reading.Pressure);
            Assert.Equal("kPa", reading.Unit);
            Assert.Equal("(0-1000)kPa", Assert.Single(Dao.LogIIRecord.Instance.GetLogIIRecords(picker.RecordID)).Range);
        }

        [Fact]
        public void StoringAVirtualGaugeBatchOfOnlyItsSourceGaugesRows_KeepsThoseRows()
        {
            CommandsTests.MakeFormulaTypes();
            // A virtual gauge whose log has begun: its source gauge's rows are kept under that source's key, which has a
            // single-gauge info entry and no record of its own to update.
            var source = new VGSingGaugeInfo(new Gauge { SN = "L0004" }, "A", null, VGDataType.Pressure, System.Drawing.Color.Red, System.Drawing.Color.Blue);
            var meter = new VGUcMeter(new VirtualGauge(null, new List<VGSingGaugeInfo> { source }, new Gauge { SN = "VG-L0004", Status = MeterStatus.Online }, "VG", "R"), null);
            Assert.True(BrareLia.DataAccess.VG.VGSingleGaugeInfo.Instance.Add(source.GuidStr, "L0004", 1000, 0, "kPa", "A", "VG-L0004_1", "#FF0000", "#0000FF", 0));
            // This pass finds only the source's row; the virtual row of the same reading went with the pass before.
            meter.DataPickerInstance.AsyncWrite(new BufferPressureData(source.GuidStr, 1, "1.5", "kPa", "20.1", DateTime.Now, "1.5", "1.5", "1.5"));
            typeof(StorageWorker).GetMethod("StorageVG", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new StorageWorker(null), new object[] { meter, 0 });
            meter.Dispose();

            Assert.Equal("1.5", Assert.Single(Dao.LogIIPressure.Instance.GetDataByRecordID(source.GuidStr)).Pressure);
        }

        [Fact]
        public void RemovingAnMpcMeterBeforeItsGaugeIsOnline_EndsItsReadingThread()
        {
            var server = new MpcServer(0) { SN = "L0003" };
            UcMeterMPC meter = MpcMeter(server, MeterStatus.Offline, out _, out _);
            MPCDataPicker picker = meter.DataPickerInstance;
            try
            {
                // The picker waits for the gauge to come online; the meter is removed meanwhile.
                picker.Start();
                DpgTests.Until(() => !picker.IsStop);
                picker.Stop();
                DpgTests.Until(() => picker.IsStop);
            }
            finally
            {
                meter.Dispose();
                server.Stop();
            }
        }

        [Fact]
        public void ASelectedHpcMeterGoingOfflineBeforeItsFirstModuleRow_ShowsItsOfflineValueAndIsDisabled()
        {
            // As MainForm.AddOneDevice makes it; no module has reported yet, so no row is shown.
            var meter = new UcMeterHPC(new GaugeWithMultiModule { MachineInstance = new HPCMachine("127.0.0.1", 1) });
            string shown = null;
            meter.ShowPressureValue += (value, unit, m) => shown = value;
            meter.Selected = true;
            // The picker's device-change path, which only updates the display.
            meter.DataPickerInstance.SetlineShow(false, false);
            Assert.Equal("---", shown);
            Assert.False(meter.Enabled);
            meter.Dispose();
        }

        /// <summary>A channel tile of a multi-channel board as its meter makes it, without the meter.</summary>
        static T Tile<T>(Series series, object channel)
        {
            var ctor = typeof(T).GetConstructors().Single();
            var color = Activator.CreateInstance(ctor.GetParameters()[4].ParameterType);
            return (T)ctor.Invoke(new object[] { null, series, new ObservableDataSource<TimeAxisLineChartPoint>(), 2, color, channel });
        }

        [Fact]
        public void ChannelTiles_PlotTheReadingWithItsFraction_UnderACommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Series pcb = new Series(), utc = new Series(), t01 = new Series();
                var pcbTile = Tile<PCBSingleItem>(pcb, new PCBChannelItme(Selbera.Comm.Devices.PCB.Data.T01ChannelType.CH3, default(Selbera.Comm.Devices.PCB.Data.ElectricityItemType), 2));
                var utcTile = Tile<UTCSingleItem>(utc, new UTCChannelItme(Selbera.Comm.Devices.ATCU.Data.T01ChannelType.CH3, default(Selbera.Comm.Devices.ATCU.Data.ElectricityItemType), 2));
                var t01Tile = Tile<T01SingleItem>(t01, new T01ChannelItme(Selbera.Comm.Devices.ATC.Data.T01ChannelType.CH3, default(Selbera.Comm.Devices.ATC.Data.ElectricityItemType), 2));
                pcbTile.Value = utcTile.Value = t01Tile.Value = 12.34;
                pcbTile.UpdateControlChartValue(1);
                utcTile.UpdateControlChartValue(1);
                t01Tile.UpdateControlChartValue(1);
                Assert.Equal(new[] { 12.34, 12.34, 12.34 }, new[] { pcb, utc, t01 }.Select(s => s.Points.Last().YValues[0]));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AtcAndUtcChannelStatistics_AreTheSumAndTheAverageOfTheReadings()
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (var kind in new[] { Tuple.Create(typeof(T01Meter), typeof(T01SingleItem), (object)new T01ChannelItme(Selbera.Comm.Devices.ATC.Data.T01ChannelType.CH1, Selbera.Comm.Devices.ATC.Data.ElectricityItemType.MA, 2)),
                Tuple.Create(typeof(UTCMeter), typeof(UTCSingleItem), (object)new UTCChannelItme(Selbera.Comm.Devices.ATCU.Data.T01ChannelType.CH1, Selbera.Comm.Devices.ATCU.Data.ElectricityItemType.mA, 2)) })
            {
                // A meter and one channel of it with its big-chart line (the line colour is left at its default).
                object meter = Activator.CreateInstance(kind.Item1, true);
                var source = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
                ConstructorInfo ctor = kind.Item2.GetConstructors().Single();
                dynamic item = ctor.Invoke(new[] { meter, new System.Windows.Forms.DataVisualization.Charting.Series(), source, 1, Activator.CreateInstance(ctor.GetParameters()[4].ParameterType), kind.Item3 });
                foreach (double reading in new[] { 20d, 22d, 27d })
                    kind.Item1.GetMethod("UpdateGaintChartValue", flags).Invoke(meter, new object[] { item, source, reading, "mA", false, true });
                Assert.Equal(69d, (double)item.SumValue);
                Assert.Equal(23d, (double)item.AvgValue);
            }
        }
    }
}
