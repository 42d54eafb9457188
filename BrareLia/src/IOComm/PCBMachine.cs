/*
 * Wraps a PCB device reached either by vendor id, product id and location or by IP address and
 * port, and adapts it to the MachineBase contract. The constructors fix the module type to the
 * inner slot and set PortName, and the overrides answer model name, serial number and range with
 * single requests, taking no lock.
 */
using System;
using System.Linq;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Model;
using Selbera.Comm.Devices.PCB;
using Selbera.Domain.Thermology;
using BrareLia.NetConn;
using Selbera.Comm.Devices;
using System.Net;
using BrareLia.Module;

namespace BrareLia.IOComm
{
    public class PCBMachine : MachineBase, IMultiPCB, IMultiModule, INetDevice
    {
        #region Public Property

        /// <summary>
        /// PCB设备
        /// </summary>
        public PCB DeviceInstance { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        #endregion
        #region  Constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        public PCBMachine(int vid, int pid, string location)
        {
            // Both constructors set the inner slot as the module type.
            moduleType = ModuleType.Inner_Pressure;
            DeviceInstance = new PCB((ushort)vid, (ushort)pid, location);
            // Request timeout, receive idle timeout and retry count come from NetDeviceHelper, and
            // only this constructor sets them.
            DeviceInstance.Policy.RequestTimeOut = NetDeviceHelper.RequestDelauMs;
            DeviceInstance.Policy.ReceiveIdleTimeOut = NetDeviceHelper.ReceiveDelayMs;
            DeviceInstance.Policy.TryCount = NetDeviceHelper.TryCount;
            // Takes two characters starting at index 8, so location must be at least 10 characters
            // long or Substring throws ArgumentOutOfRangeException; those two characters become
            // the UPort suffix.
            string portX = location.Substring(8, 2);

            PortName = "UPort" + portX;
            this.Location = location;
        }
        public PCBMachine(string IPx, int Portx)
        {
            moduleType = ModuleType.Inner_Pressure;
            // IPAddress.Parse throws FormatException for text that is not an IP address, and
            // nothing here catches it.
            DeviceInstance = new PCB(IPAddress.Parse(IPx), Portx);
            PortName = IPx + ":" + Portx.ToString();
            IP = IPx;
            Port = Portx;
        }
        #endregion


        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.PCB;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Closes the comm client before the device; an exception from the first call skips
                // the second and is ignored.
                DeviceInstance.CommInstance.Close();
                this.DeviceInstance.Close();
            }
            catch { }
        }

        #region Base Method
        /// <summary>
        /// These calls take no lock. When the version contains "PCB", the Model/PCB entry in
        /// DeviceConfig.ini overrides the default name Telveria835; any other reply gives an empty
        /// string.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            var versionResp = DeviceInstance.GetVersion();
            if (versionResp.IsCorrect && versionResp.Result.Contains("PCB"))
            {
                string machineType = Utilities.ReadINIValue(System.Windows.Forms.Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "PCB");
                // An empty configured value falls back to the default name.
                if (machineType == "")
                    return "Telveria835";
                else
                    return machineType;
            }
            else
            {
                return "";
            }
        }

        internal override string ReadPressureCode()
        {
            var snResponse = DeviceInstance.GetSerialNumber();
            if (snResponse.IsCorrect)
            {
                // Single quotes are stripped from the serial number, which this line fetches with
                // a second request.
                return DeviceInstance.GetSerialNumber().Result.Replace("'", null);
            }
            else
            {
                return "";
            }
        }

        internal override void ReadPressureRange(ref Gauge gauge)
        {
            var rangeResponse = DeviceInstance.GetRatedControlRange();
            if (rangeResponse.IsCorrect)
            {
                TemperatureRange testRange = rangeResponse.Result;
                // The gauge range comes from the rated control range, a temperature range, cast to
                // float; on an incorrect response the gauge keeps its previous range values.
                gauge.RangeHigh = (float)testRange.UpperValue;
                gauge.RangeLow = (float)testRange.LowerValue;
                gauge.RangeUnit = testRange.Unit.Display;
            }
        }

        #endregion
    }
}
