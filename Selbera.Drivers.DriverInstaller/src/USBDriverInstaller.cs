using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Selbera.Drivers.DriverInstaller.Forms;
using Selbera.IO.USB;

namespace Selbera.Drivers.DriverInstaller
{
    /// <summary>
    /// Finds the USB devices the software uses and installs the driver packages shipped in the
    /// Drivers folder beside the program.
    /// </summary>
    public class USBDriverInstaller
    {
        /// <summary>
        /// USB-serial bridges whose drivers ship with the software: STM32 virtual COM port and
        /// the two FTDI bridges.
        /// </summary>
        private static readonly DeviceInfo[] CommonDriverDevices =
        {
            new DeviceInfo { DeviceName = "STM32VCP", DisplayName = "STM32 Virtual COM Port", Vid = 0x0483, Pid = 0x5740, IsHasCommonDriver = true },
            new DeviceInfo { DeviceName = "FTDI", DisplayName = "USB Serial Port (FT232R)", Vid = 0x0403, Pid = 0x6001, IsHasCommonDriver = true },
            new DeviceInfo { DeviceName = "FTDI", DisplayName = "USB Serial Port (FT-X)", Vid = 0x0403, Pid = 0x6015, IsHasCommonDriver = true },
        };

        private readonly string _deviceName;

        public USBDriverInstaller(string deviceName, ushort vid, ushort pid)
        {
            _deviceName = deviceName;
        }

        private string DriverFolder => Path.Combine(Application.StartupPath, "Drivers", _deviceName);

        /// <summary>
        /// One row per attached device; with listAll, devices not attached are listed as Offline.
        /// A device the system enumerates has its driver, so it is OnlineAndInstalledDriver.
        /// </summary>
        public static List<DeviceInfo> GetDetectedDeviceDrivers(TelveriaSoftwareName softwareName, bool listAll)
        {
            var list = new List<DeviceInfo>();
            foreach (DeviceInfo known in CommonDriverDevices)
            {
                var found = new List<DeviceProperties>();
                USBDevice.Find(known.Vid, known.Pid, ref found);
                foreach (DeviceProperties device in found)
                {
                    list.Add(new DeviceInfo { DeviceName = known.DeviceName, DisplayName = device.FriendlyName ?? known.DisplayName, Vid = known.Vid, Pid = known.Pid, IsHasCommonDriver = known.IsHasCommonDriver, Status = USBDeviceStatus.OnlineAndInstalledDriver });
                }
                if (found.Count == 0 && listAll)
                {
                    list.Add(new DeviceInfo { DeviceName = known.DeviceName, DisplayName = known.DisplayName, Vid = known.Vid, Pid = known.Pid, IsHasCommonDriver = known.IsHasCommonDriver, Status = USBDeviceStatus.Offline });
                }
            }
            return list;
        }

        /// <summary>
        /// Shows the driver dialog, in the given culture, only when an attached device lacks its
        /// driver.
        /// </summary>
        public static void DetectAndShowUninstallDriverDevices(TelveriaSoftwareName softwareName, CultureInfo culture)
        {
            List<DeviceInfo> list = GetDetectedDeviceDrivers(softwareName, false);
            if (!list.Exists(t => t.Status == USBDeviceStatus.OnlineAndUninstallDriver)) return;
            Thread.CurrentThread.CurrentUICulture = culture;
            using (var form = new frmSetupDrivers(list, softwareName))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Installs the shipped driver package with pnputil; false when it is missing or fails.
        /// </summary>
        public bool AutoInstallDriver()
        {
            try
            {
                if (!Directory.Exists(DriverFolder)) return false;
                var info = new ProcessStartInfo("pnputil", "/add-driver \"" + Path.Combine(DriverFolder, "*.inf") + "\" /install") { UseShellExecute = false, CreateNoWindow = true };
                using (Process process = Process.Start(info))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens the driver package folder so the user can install it by hand.
        /// </summary>
        public void ManualInstallDriver()
        {
            try
            {
                Process.Start(Directory.Exists(DriverFolder) ? DriverFolder : Application.StartupPath);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
        }
    }
}
