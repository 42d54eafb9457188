/*
 * Variant of DPG4Machine whose machine-type query returns the device's version text and, as a side
 * effect, records a gauge name for its serial number in the profile. Under the inherited lock it
 * reads the serial number and the device type first, then requests the version; when the version
 * contains DPG it also reads the data-logger type.
 */
using System;
using System.Linq;
using BrareLia.Base;
using BrareLia.Model;

using Selbera.Comm.Devices;
using Selbera.Comm.Devices.MPC2;
using Selbera.Comm.Data.Common;

using Selbera.Domain.DataProcessing;
using Selbera.Domain.Thermology;
using Selbera.Comm.Core;

namespace BrareLia.IOComm
{
    public class P26bMachine : DPG4Machine
    {
        public P26bMachine(string portName, int baudrate)
            : base(portName, baudrate)
        {

        }
        public P26bMachine(Selbera.Comm.Core.ICommClient commInstance)
            : base(commInstance)
        {

        }
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                // Stays empty when the version query fails, whether or not a gauge name was
                // written.
                string machineType = string.Empty;//默认类型
                string sn = this.DeviceInstance.GetSN();
                var resp = this.DeviceInstance.GetDevType();
                if (!string.IsNullOrEmpty(sn) && resp.IsCorrect)
                {
                    string type = resp.Result;
                    if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT"
                        || type.Equals("?"))
                    {
                        // In ADT mode, or when the device answers "?", the stored type becomes the
                        // fixed name Telveria601.
                        type = "Telveria601";
                    }
                    // An existing GaugeName entry for this serial number is never overwritten, so
                    // a name already in the profile is kept.
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn)))
                    {
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn, type);
                    }
                }

                // The version is requested even when the serial number is empty or the type query
                // failed.
                var versionResp = this.DeviceInstance.GetVersion();
                if (versionResp.IsCorrect)
                {
                    machineType = versionResp.Result;
                    if (machineType.Contains("DPG"))
                    {
                        this.DataLoggerType = this.DeviceInstance.GetDataLoggerType().Result;
                    }
                }

                return machineType;
            }
        }
    }
}
