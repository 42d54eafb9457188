/*
 * Wraps the library's UTC device as a MachineBase, reached either over USB, by vendor id, product
 * id and location, or over TCP, by IP and port. Both constructors tag the module as inner pressure
 * and build PortName as "UPort" plus two location characters or as "IP:port". Model lookup, serial
 * number and rated range queries go directly to the device, with no lock between calls. Dispose
 * closes the comm channel, then the device, and writes any error to the debug log.
 */
using BrareLia.Model;
using System;
using Selbera.Comm.Devices;
using System.Net;
using BrareLia.NetConn;
using BrareLia.Base;
using System.Windows.Forms;
using BrareLia.Module;


namespace BrareLia.IOComm
{
    public class UTCMachine : MachineBase, IMulti1210, IMultiModule, INetDevice
    {
        public Selbera.Comm.Devices.UTC DeviceInstance { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public UTCMachine(int vid, int pid, string location)
        {
            this.moduleType = BizLogic.ModuleType.Inner_Pressure;
            DeviceInstance = new Selbera.Comm.Devices.UTC((ushort)vid, (ushort)pid, location);
            // Only the USB path sets request timeout, idle timeout and retry count from
            // NetDeviceHelper. The TCP constructor relies on the library's defaults.
            DeviceInstance.Policy.RequestTimeOut = NetDeviceHelper.RequestDelauMs;
            DeviceInstance.Policy.ReceiveIdleTimeOut = NetDeviceHelper.ReceiveDelayMs;
            DeviceInstance.Policy.TryCount = NetDeviceHelper.TryCount;

            // Reads two characters starting at index 8, so "0000000056ef" yields "UPort56". A
            // location under ten characters makes Substring throw out of the constructor.
            string p = location.Substring(8, 2);
            PortName = "UPort" + p;
            this.Location = location;
        }

        public UTCMachine(string IPx, int Portx)
        {
            // There is no try block, so an invalid IP string makes IPAddress.Parse throw to the
            // caller.
            this.moduleType = BizLogic.ModuleType.Inner_Pressure;
            DeviceInstance = new Selbera.Comm.Devices.UTC(IPAddress.Parse(IPx), Portx);
            PortName = IPx + ":" + Portx.ToString();
            IP = IPx;
            Port = Portx;
        }
        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = BizLogic.DeviceTypeEnum.UTC;
        }

        public override void Dispose()
        {
            try
            {
                // Closes the channel before the device. A failure is recorded at debug level
                // instead of being rethrown.
                DeviceInstance.CommInstance.Close();
                DeviceInstance.Close();
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
        }

        /// <summary>
        /// An empty string means the version reply failed or did not contain "UTC". Otherwise the
        /// model comes from DeviceConfig.ini, section Model, key UTC, and defaults to
        /// "Telveria875-1210" when that value is empty.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            var version = DeviceInstance.GetVersion();
            if (version.IsCorrect && version.Result.Contains("UTC"))
            {
                string strModel = string.Empty;
                strModel = Utilities.ReadINIValue(Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "UTC");
                if (strModel == "") return "Telveria875-1210"; else return strModel;
            }
            else
            {
                return "";
            }
        }


        internal override string ReadPressureCode()
        {
            // Success is judged on this first reply, but the returned text comes from a second
            // query, with all single quotes removed, so 'U9' becomes U9.
            var sn = DeviceInstance.GetSerialNumber();
            string rt = string.Empty;
            if (sn.IsCorrect)
            {
                return DeviceInstance.GetSerialNumber().Result.Replace("'", null);
            }
            else
            {
                return "";
            }
        }

        internal override void ReadPressureRange(ref Gauge gauge)
        {
            // On a failed reply the gauge keeps its earlier range. Otherwise the bounds are cast
            // to float and the unit's display text is stored.
            var range = DeviceInstance.GetRatedControlRange();
            if (range.IsCorrect)
            {
                var t = range.Result;
                gauge.RangeHigh = (float)t.UpperValue;
                gauge.RangeLow = (float)t.LowerValue;
                gauge.RangeUnit = t.Unit.Display;
            }
        }
    }
}
