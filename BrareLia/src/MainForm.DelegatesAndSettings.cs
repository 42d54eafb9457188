using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.Model;
using Selbera.Domain.Thermology;
using Selbera.Drivers.DriverInstaller;
using Message = System.Windows.Forms.Message;
using Selbera.Comm.Core;
using System.Data;
using System.Data.SQLite;
using BrareLia.Registeration;
using System.Linq;
using static BrareLia.DataAccess.BluetoothHelper;

namespace BrareLia
{
    public partial class MainForm : Form
    {
        #region Delegate

        public delegate void RebootSystemDelegate(Form mainForm);

        public delegate void ShowStatusInfoDelegate(string content);

        #endregion

        public static string[] SystemShortDateFormats = null;
        private static bool IsTest = false;

        public static int SupportMaxDeviceCounts { get; set; } = 1;

        public static bool IsNotAutoSaveDeviceOrder { get; set; } = false;

        public static double LoggingIntervalFactor { get; set; } = 0.9d;

        public static ViewType WhitchViewType { get; set; } = ViewType.DeviceAndCurve;

        public static ViewType CurrView { get; set; } = ViewType.DeviceAndCurve;

        public static DeployVersionEnum DeployVersion { get; set; } = DeployVersionEnum.Demo;

        /// <summary>
        /// Removes every device in MeterScanner.ExistedDeviceUuids whose newest matching entry in bleList, by MAC,
        /// has Enabled set to false. Devices with no matching entry, or with a null bleList, are
        /// kept.
        /// </summary>
        private void RemoveArrarDevice(List<BluetoothCommunicationSetting> bleList)
        {
            // ToList takes a snapshot so RemoveDeviceThoroughly can change ExistedDeviceUuids while
            // the loop still runs.
            MeterScanner.ExistedDeviceUuids.ToList().ForEach(t =>
            {
                // When the same MAC appears more than once, LastOrDefault makes the last entry
                // win.
                if (bleList?.Where(u => u.MAC == t.Key).LastOrDefault()?.Enabled == false)
                {
                    RemoveDeviceThoroughly(t.Key);
                }
            });
        }
    }
}
