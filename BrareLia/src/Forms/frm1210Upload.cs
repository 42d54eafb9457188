using System.Collections.Generic;
using BrareLia.BizLogic;
using BrareLia.IOComm;
using BrareLia.Model;
using Selbera.Json;

namespace BrareLia.Forms
{
    /// <summary>
    /// Curve upload for UTC controllers.
    /// </summary>
    public class frm1210Upload : frm875Upload
    {
        public frm1210Upload(Gauge meterInfo) : base(meterInfo)
        {
        }

        private Selbera.Comm.Devices.UTC Device
        {
            // Requires MachineInstance to be a UTCMachine. It is read on every access, so it
            // follows whatever instance the gauge currently holds.
            get { return (MeterInfo.MachineInstance as UTCMachine).DeviceInstance; }
        }

        /// <summary>
        /// These three overrides only swap the device calls. Listing, naming and the save flow stay
        /// in the base form.
        /// </summary>
        protected override List<TemControlDataLoggingInfo> GetItems(out bool isOK)
        {
            return T01UTCDataLoggingCore.GetItemInfoList(Device, out isOK);
        }

        protected override bool SaveData(TemControlDataLoggingInfo item, string fileName)
        {
            return T01UTCDataLoggingCore.FindAndSaveData(Device, item, fileName);
        }

        protected override bool SaveImage(TemControlDataLoggingInfo item, string fileName)
        {
            return T01UTCDataLoggingCore.FindAndSaveImage(Device, item, fileName);
        }
    }
}
