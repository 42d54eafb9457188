/*
 * Each test writes the attached-instruments list to its own temporary file and points the
 * ATTACHED_INI environment variable at it. It then checks what the dongle scan, the BLE connection
 * and the driver form see through that list. xUnit makes a new class instance, and so a new file,
 * for each test. The variable is process-wide, so the class sits in the "Attached instruments"
 * collection, whose members xUnit never runs in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DalviLin.DataTransport;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;
using Selbera.Drivers.DriverInstaller.Forms;
using Selbera.IO.BGM210;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// BLE scan and connect through the BGM210 client and DalviLin over the dongle stand-in, and
    /// USB enumeration by VID/PID, with the instruments listed in an attached-instruments file.
    /// </summary>
    [Collection("Attached instruments")]
    public class BleUsbTests : IDisposable
    {
        private readonly string _ini = Path.GetTempFileName();

        public BleUsbTests()
        {
            Environment.SetEnvironmentVariable("ATTACHED_INI", _ini);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATTACHED_INI", null);
            // File.Delete does not throw when the file is already gone, as after the test that
            // deletes it first.
            File.Delete(_ini);
        }

        /// <summary>
        /// A serial port with nothing behind it: writes are dropped, and reads and peeks return 0.
        /// </summary>
        internal class NoPort : ISerialPortCommunication
        {
            public void Write(uint length, byte[] dataArray) { }
            public int Read(uint length, ref byte[] dataArray) { return 0; }
            public int Peek() { return 0; }
        }

        /// <summary>
        /// Runs a discovery for half a second and requires it to stop cleanly, then hands the
        /// device back for a using block.
        /// </summary>
        private static BGM210Device Scan(BGM210Device device)
        {
            device.StartDiscovery();
            Thread.Sleep(500);
            Assert.True(device.StopDiscoveryWithResult());
            return device;
        }

        [Fact]
        public void Scan_FindsNothing_WhenNothingIsAttached()
        {
            // With no list file at all, the scan must hear no station.
            File.Delete(_ini);
            using (var device = Scan(new BGM210Device(new NoPort())))
            {
                Assert.Empty(device.GetScanedStations());
            }
        }

        [Fact]
        public void Scan_FindsListedGauge_AndConnectsButFindsNoService()
        {
            File.WriteAllText(_ini, "[Gauge]\nFamily=DPG2\nBle=P26b0042\nVid=2E19\nPid=P26b\nMac=C0:FF:EE:12:34:56\n[Usb]\nVid=2E19\nPid=0001\n");
            using (var device = Scan(new BGM210Device(new NoPort())))
            {
                // Single requires exactly one station, so the [Usb] section, which has no Ble
                // name, must not be heard.
                var station = device.GetScanedStations().Single();
                Assert.Equal("C0:FF:EE:12:34:56", station.Mac);
                Assert.Equal("P26b0042", station.Name);
                // Manufacturer data in the 13-byte layout: vid 2E19 little-endian, "P26b", address.
                Assert.Equal(new byte[] { 0x19, 0x2E, (byte)'P', (byte)'2', (byte)'6', (byte)'b', 0xC0, 0xFF, 0xEE, 0x12, 0x34, 0x56 }, station.Advertisement[0xFF].Take(12).ToArray());

                var settings = new BLECommSettings("0000ffe1-0000-1000-8000-00805f9b34fb", "00002ae2-0000-1000-8000-00805f9b34fb", "00002ae1-0000-1000-8000-00805f9b34fb");
                // Connecting and disconnecting succeed even though the requested service is not
                // the gauge's.
                ICommClient client = device.Connect(station, settings);
                Assert.NotNull(client);
                Assert.True(device.DisConnectWithResult(client));
                // The gauge serves the DPG2 service, not the 0xFFE1 one asked for: the default characteristic is not found.
                Assert.Null(device.ConnectAndOpenDefaultCharacteristic(station, settings));
            }
        }

        [Fact]
        public void Read_AfterTheGaugeDropsTheLink_ReturnsNoReply()
        {
            File.WriteAllText(_ini, "[Gauge]\nFamily=DPG2\nBle=DPG2A0001\nVid=2E19\nPid=02A0\nMac=C0:FF:EE:00:00:21\n");
            using (var device = Scan(new BGM210Device(new NoPort())))
            {
                // These settings name the service the DPG2 gauge offers, so the default
                // characteristic opens and a client comes back to cast.
                var settings = new BLECommSettings("af661820-d14a-4b21-90f8-54d58f8614f0", "1b6b9415-ff0d-47c2-9444-a5032f727b2d", "1b6b9415-ff0d-47c2-9444-a5032f727b2d");
                var client = (BGM210CommClient)device.ConnectAndOpenDefaultCharacteristic(device.GetScanedStations().Single(), settings);
                // The gauge leaves the dongle's range: the dongle reports the link closed.
                Assert.True(device.Excute(() => DalviLin.Connection.Connection.ConnectionClose(client.DeviceHandle.Connection)));
                // Waits until the client sees the closed link before reading.
                DpgTests.Until(() => !client.IsOpen);
                // A read then tries to reconnect once and gives up (it used to recurse until the stack overflowed).
                Assert.Null(client.Execute(new iTextCommand("255:R:OVER\r\n"), new iPolicy(1000, 500, 1)).Data);
            }
        }

        [Fact]
        public void DriverForm_ListsOnlyTheAttachedDevicesWithItsVidPid()
        {
            // Only A matches 0483/5740, while B differs in Pid and C in Vid. The grid must
            // therefore show one row, built from A's Family and Port.
            File.WriteAllText(_ini, "[A]\nFamily=STM32\nVid=0483\nPid=5740\nPort=COM7\n[B]\nVid=0483\nPid=5741\n[C]\nBle=X\nVid=0403\nPid=6001\n");
            using (var form = new frmSetupDrivers())
            {
                // Find with true also searches nested controls.
                var grid = (System.Windows.Forms.DataGridView)form.Controls.Find("dgvDeviceList", true).Single();
                var row = grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Single();
                Assert.Equal("STM32 (COM7)", row.Cells[0].Value);
                Assert.Equal("VID_0483&PID_5740", row.Cells[1].Value);
            }
        }
    }
}
