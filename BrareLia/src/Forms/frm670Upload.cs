/*
 * Lists, saves data and saves images for RTC board curves by passing the gauge's RTC device and
 * each logging item to T01RTCDataLoggingCore. The device is looked up again on every access, and a
 * null device stops only the listing step.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BrareLia.BizLogic;
using BrareLia.IOComm;
using BrareLia.Model;
using Selbera.Json;

namespace BrareLia.Forms
{
    /// <summary>
    /// Curve upload for RTC boards. PCB boards open it too but keep no curves, so they get the
    /// "no logging" notice and an empty list.
    /// </summary>
    public class frm670Upload : frm875Upload
    {
        public frm670Upload(Gauge meterInfo) : base(meterInfo)
        {
        }

        /// <summary>
        /// Null when MachineInstance is not an RTCMachine, since the "as" cast then fails, or when
        /// its DeviceInstance is null.
        /// </summary>
        private Selbera.Comm.Devices.RTC Device
        {
            get { return (MeterInfo.MachineInstance as RTCMachine)?.DeviceInstance; }
        }

        protected override List<TemControlDataLoggingInfo> GetItems(out bool isOK)
        {
            if (Device == null)
            {
                // The empty list counts as a successful result, so isOK is true.
                isOK = true;
                MessageBox.Show(LangService.Resources["DeviceNoLogging"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return new List<TemControlDataLoggingInfo>();
            }
            // isOK comes from the core call here.
            return T01RTCDataLoggingCore.GetItemInfoList(Device, out isOK);
        }

        protected override bool SaveData(TemControlDataLoggingInfo item, string fileName)
        {
            return T01RTCDataLoggingCore.FindAndSaveData(Device, item, fileName);
        }

        protected override bool SaveImage(TemControlDataLoggingInfo item, string fileName)
        {
            return T01RTCDataLoggingCore.FindAndSaveImage(Device, item, fileName);
        }
    }
}
