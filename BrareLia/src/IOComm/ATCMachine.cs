/*
 * Wraps an ATCBase device as a MachineBase. The device is reached either over USB, by vendor id,
 * product id and location, or over TCP, by IP and port. Both constructors mark the module as inner
 * pressure and set PortName to name the connection. For USB that name is "UPort" plus two
 * characters of the location, and for TCP it is "IP:port". Model lookup, serial number and rated
 * range queries then go straight to the device without any locking. Dispose closes the comm
 * channel first and then the device.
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
    public class ATCMachine : MachineBase, IMulti660, IMultiModule, INetDevice
    {
        public ATCBase atc { get; set; }

        public string IP { get; set; }
        public int Port { get; set; }
        public ATCMachine(int vid, int pid, string location)
        {
            this.moduleType = BizLogic.ModuleType.Inner_Pressure;
            atc = new Selbera.Comm.Devices.ATCBase((ushort)vid, (ushort)pid, location);
            // On the USB path, timeouts and retry count come from NetDeviceHelper. The TCP
            // constructor leaves the library's own policy values in place.
            atc.Policy.RequestTimeOut = NetDeviceHelper.RequestDelauMs;
            atc.Policy.ReceiveIdleTimeOut = NetDeviceHelper.ReceiveDelayMs;
            atc.Policy.TryCount = NetDeviceHelper.TryCount;

            // Takes the two characters starting at index 8. For example, "0000000012ab" gives
            // "UPort12". A location shorter than ten characters makes Substring throw, and this
            // constructor does not catch it.
            string p = location.Substring(8, 2);
            PortName = "UPort" + p;
            this.Location = location;
        }

        public ATCMachine(string IPx, int Portx)
        {
            // Unlike the USB constructor, this one logs an unparsable IP string instead of
            // throwing. In that case atc stays null and IP and Port stay unset.
            try
            {
                this.moduleType = BizLogic.ModuleType.Inner_Pressure;
                atc = new Selbera.Comm.Devices.ATCBase(IPAddress.Parse(IPx), Portx);
                PortName = IPx + ":" + Portx.ToString();
                IP = IPx;
                Port = Portx;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = BizLogic.DeviceTypeEnum.ATC;
        }

        public override void Dispose()
        {
            try
            {
                // Any error from either close is swallowed without logging, including one raised
                // because atc was never created.
                atc.CommInstance.Close();
                atc.Close();
            }
            catch { }
        }

        /// <summary>
        /// An empty string means the version reply failed or lacked "ATC". Otherwise the model
        /// comes from DeviceConfig.ini, section Model, key ATC, and defaults to "Telveria875".
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            var version = atc.GetVersion();
            if (version.IsCorrect && version.Result.Contains("ATC"))
            {
                string strModel = string.Empty;
                strModel = Utilities.ReadINIValue(Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "ATC");
                if (strModel == "") return "Telveria875"; else return strModel;
            }
            else
            {
                return "";
            }
        }


        internal override string ReadPressureCode()
        {
            // The first reply only decides success. The returned value comes from a second
            // GetSerialNumber query with every single quote removed, so 'A1' becomes A1.
            var sn = atc.GetSerialNumber();
            string rt = string.Empty;
            if (sn.IsCorrect)
            {
                return atc.GetSerialNumber().Result.Replace("'", null);
            }
            else
            {
                return "";
            }
        }

        internal override void ReadPressureRange(ref Gauge gauge)
        {
            // On a failed reply the gauge keeps whatever range it had. The library's bounds are
            // narrowed to float.
            var range = atc.GetRatedControlRange();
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
