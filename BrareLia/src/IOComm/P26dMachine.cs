/*
 * Variant of DPG4Machine whose machine-type query returns the version text the device reports.
 * Before that, under the inherited lock, it stores a gauge name for the device's serial number in
 * the profile if none exists, and after it reads the data-logger type when the version contains
 * DPG.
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
    public class P26dMachine : DPG4Machine
    {
        public P26dMachine(string portName, int baudrate)
            : base(portName, baudrate)
        {
        }
        public P26dMachine(Selbera.Comm.Core.ICommClient commInstance)
            : base(commInstance)
        {
        }
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                // Stays empty unless the version query succeeds.
                string machineType = string.Empty;//默认类型
                string sn = this.DeviceInstance.GetSN();
                var resp = this.DeviceInstance.GetDevType();
                // Both a non-empty serial number and a correct type response are needed before the
                // profile is touched.
                if (!string.IsNullOrEmpty(sn) && resp.IsCorrect)
                {
                    string type = resp.Result;
                    if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT"
                        || type.Equals("?"))
                    {
                        // In ADT mode, or when the device answers "?", the stored type becomes
                        // Telveria680P.
                        type = "Telveria680P";
                    }
                    // An entry already present under GaugeName for this serial number is left as
                    // it is.
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn)))
                    {
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn, type);
                    }

                }

                // The version request is made whether or not the profile step ran.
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
