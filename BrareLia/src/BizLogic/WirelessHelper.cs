/*
 * Decides whether the wireless receiver setup needs configuration. IsNeedConfiguration first runs
 * DetectWMDThread to completion. That method scans for the HID receiver, and only when the
 * receiver is offline does it look up a serial-port wireless master and probe its port. If the
 * probe fails, it blanks the port. The answer combines the HID state with whether a port device
 * was found, and WMDevice exposes the last master that was looked up.
 */
using System;
using System.Threading.Tasks;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.DPG2;
using Selbera.Comm.Devices.PCB;
using Selbera.Comm.Devices.TAU;
using Selbera.Domain.Mechanics;

namespace BrareLia.BizLogic
{
    public class WirelessHelper
    {
        public const UInt16 _218VID = 0x1FC9;
        public const UInt16 _218PID = 0x9003;
        bool IsExistPortDevice = false;
        WirelessMasterDriver device = null;
        DPGWMachine hidDevice = DPGWMachine.GetInstance();
        public WirelessMasterDriver WMDevice
        {
            get { return device; }
        }
        public WirelessHelper() : base() { }
        public bool IsNeedConfiguration()
        {
            try
            {
                
                // Waits for detection to end, so the flags below hold its result.
                Task.Factory.StartNew(() =>
                    {
                        DetectWMDThread();
                    }).Wait();
                // Returns false, after disposing the HID device, when the receiver is online with
                // no pending update or when no port device was found. It returns true only when a
                // port device exists and the receiver is offline or needs an update.
                if (!(hidDevice.Online == false || hidDevice.IsNeedUpdate == true) || IsExistPortDevice == false)
                {
                    
                    hidDevice.Dispose();
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }
        private void DetectWMDThread()
        {
            try
            {
                hidDevice.ScanHIDDevice();
                if (hidDevice.Online == false)
                {
                    IsExistPortDevice = false;
                    device = WirelessMasterDriver.GetWirelessMaster();
                    if (device != null && device.IsUnknown == false && string.IsNullOrEmpty(device.Port) == false)
                    {
                        IsExistPortDevice = true;
                        // The serial probe is disposed after the check. A port that is offline or
                        // fails FindCOM is blanked on the stored device, while IsExistPortDevice
                        // stays true.
                        using (WMDSerial wmd = new WMDSerial())
                        {
                            wmd.SetPortName(device.Port);
                            if (wmd.Online == false || wmd.FindCOM() == false)
                            {
                                device.Port = "";
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
    }
}
