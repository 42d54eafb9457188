namespace Selbera.Drivers.DriverInstaller
{
    /// <summary>
    /// One row of the driver list: a device the software uses, where it stands and whether a
    /// driver package ships for it.
    /// </summary>
    public class DeviceInfo
    {
        public string DeviceName { get; set; }
        public string DisplayName { get; set; }
        public ushort Vid { get; set; }
        public ushort Pid { get; set; }
        public USBDeviceStatus Status { get; set; }
        public bool IsHasCommonDriver { get; set; }

        public string GetDeviceStatusString()
        {
            switch (Status)
            {
                case USBDeviceStatus.Offline: return "Offline";
                case USBDeviceStatus.OnlineAndInstalledDriver: return "Driver installed";
                case USBDeviceStatus.OnlineAndUninstallDriver: return "Driver not installed";
                case USBDeviceStatus.OnlineAndException: return "Device error";
                default: return "Unknown";
            }
        }
    }
}
