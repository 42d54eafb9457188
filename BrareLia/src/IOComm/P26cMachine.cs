/*
 * Variant of DPG4Machine that, under the inherited lock, saves a gauge name keyed by serial number
 * into the profile and then returns the device's version text as the machine type. The data-logger
 * type is read only when that version contains DPG.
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
    public class P26cMachine : DPG4Machine
    {
        public P26cMachine(string portName, int baudrate)
            : base(portName, baudrate)
        {
        }
        public P26cMachine(Selbera.Comm.Core.ICommClient commInstance) : base(commInstance)
        {
        }
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                // Returned unchanged as an empty string when the version query is incorrect.
                string machineType = string.Empty;
                string sn = this.DeviceInstance.GetSN();
                var resp = this.DeviceInstance.GetDevType();
                // An empty serial number or a failed type query skips the profile write entirely.
                if (!string.IsNullOrEmpty(sn) && resp.IsCorrect)
                {
                    string type = resp.Result;
                    if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT"
                        || type.Equals("?"))
                    {
                        // In ADT mode, or when the device answers "?", the stored type becomes
                        // Telveria680A.
                        type = "Telveria680A";
                    }
                    // The name is written only when the profile has no GaugeName entry for this
                    // serial number yet.
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn)))
                    {
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn, type);
                    }
                }
                // The version query does not depend on the profile step above and runs in every
                // case.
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
