/*
 * Device states; the form auto-installs only for OnlineAndUninstallDriver rows.
 */
namespace Selbera.Drivers.DriverInstaller
{
    public enum USBDeviceStatus
    {
        Unknown = 0,
        Offline = 1,
        OnlineAndInstalledDriver = 2,
        OnlineAndUninstallDriver = 3,
        OnlineAndException = 4,
    }
}
