using System.Linq;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.DataAccess;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Settings as the settings window and the unit editors store them, read back the way the
    /// meters and the next start read them.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Shares the one database with the other test classes.
        /// </summary>
        static SettingsTests() { Host.UseDatabase(); }

        [Fact]
        public void CollectionSettings_AreStoredAndReadBack_AndThePortGetsDefaultsOnFirstLoad()
        {
            // IntervalMinutes and IntervalSeconds add up: 1 × 60 + 2.5 = 62.5 s. 94230 s is 1570.5
            // minutes and comes back as 94200 s (1570 minutes).
            new CollectionSetting { IntervalSeconds = 2.5M, IntervalMinutes = 1, NoSetTestTime = false, TotalSeconds = 94230 }.Save();
            var read = new CollectionSetting();
            try
            {
                read.LoadSetting();
            }
            finally
            {
                // The meters of the other tests collect at the default interval.
                new CollectionSetting().Save();
            }
            Assert.Equal(62.5M, read.TotalIntervalSeconds);
            Assert.False(read.NoSetTestTime);
            Assert.Equal(94200, read.TotalSeconds);

            // Loading on a database without a port row stores the defaults, which SystemSet then
            // returns under "PortSetting".
            new SerialPortSetting().LoadSetting();
            var port = (SerialPortSetting)SystemSet.Instance.GetObject("PortSetting", typeof(SerialPortSetting));
            Assert.Equal("COM1", port.PortNumber);
            Assert.Equal(9600, port.BaudRate);
            Assert.Equal(System.IO.Ports.StopBits.Two, port.StopBits);
        }

        [Fact]
        public void NetworkDevice_IsAddedDisabledAndDeleted()
        {
            Assert.True(NetDeviceConfig.Instance.Insert("127.0.0.7", 502, 510, true));
            var row = NetDeviceConfig.Instance.GetTable().Single(r => r.IP == "127.0.0.7");

            // UpdateByID returns the number of rows changed.
            Assert.Equal(1, NetDeviceConfig.Instance.UpdateByID(row.IP, "502", "510", false, row.NetID));
            Assert.False(NetDeviceConfig.Instance.GetDataByID(row.NetID).Single().Enabled);

            // A non-numeric ID returns false instead of throwing.
            Assert.False(NetDeviceConfig.Instance.Delete("not a number"));
            Assert.True(NetDeviceConfig.Instance.Delete(row.NetID.ToString()));
            Assert.Empty(NetDeviceConfig.Instance.GetDataByID(row.NetID));
        }

        [Fact]
        public void CustomUnit_ConvertsThroughItsReferenceUnit_UntilDeleted()
        {
            Assert.True(EngineeringUnitDAO.Instance.Update(new LogIIPressureUnit("dkPa", "", "", 2M, "kPa", false)));
            // A second Update with the same name replaces the factor 2 with 4 instead of adding a
            // row.
            Assert.True(EngineeringUnitDAO.Instance.Update(new LogIIPressureUnit("dkPa", "", "", 4M, "kPa", false)));
            // Conversion reads this cached collection, so it must be reloaded after the table
            // changes.
            PressureConversion.EngineeringUnitCollection = EngineeringUnitDAO.Instance.GetAllEngineeringPressureUnits();

            // 5 bar = 500 kPa, and 500 × 4 = 2000 dkPa. The unit name is looked up without regard
            // to case.
            Assert.Equal(2000M, PressureConversion.TransferUnit(5M, "bar", PressureConversion.GetPressureUnit("DKPA")));

            Assert.True(EngineeringUnitDAO.Instance.Delete("dkPa"));
            Assert.False(EngineeringUnitDAO.Instance.IsExist("dkPa"));
            // Deleting a unit that no longer exists returns false.
            Assert.False(EngineeringUnitDAO.Instance.Delete("dkPa"));
        }

        [Fact]
        public void MeterProfile_FactorAndOffset_AreStoredOncePerSerialNumber()
        {
            Assert.True(DeviceProfileDAO.Instance.Update(new DeviceProfile { DeviceSN = "SN-P", ReadingMultiplyingFactory = 2, ReadingOffsetValue = 0.5 }));
            // The second write for SN-P overwrites the first, so one row stays per serial number.
            Assert.True(DeviceProfileDAO.Instance.Update(new DeviceProfile { DeviceSN = "SN-P", ReadingMultiplyingFactory = 3, ReadingOffsetValue = 0.25 }));

            Assert.Single(DeviceProfileDAO.Instance.GetData().Where(r => r.DeviceSN == "SN-P"));
            var row = DeviceProfileDAO.Instance.GetDataBySN("SN-P");
            Assert.Equal(3, row.ReadingMultiplyingFactory);
            Assert.Equal(0.25, row.ReadingOffsetValue);
            // An unknown SN gives null, not an empty profile.
            Assert.Null(DeviceProfileDAO.Instance.GetDataBySN("SN-none"));
        }

        [Fact]
        public void AlarmBuzzer_FollowsTheFlagTheSettingsPageWrites()
        {
            // IsOpenBuzzer is read from the file on each access. An empty value counts as off.
            Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, "Buzzer", "IsOpen", "true");
            Assert.True(GlobalParameters.IsOpenBuzzer);
            Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, "Buzzer", "IsOpen", "");
            Assert.False(GlobalParameters.IsOpenBuzzer);
        }
    }
}
