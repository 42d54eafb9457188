using System;
using System.Collections.Generic;
using System.Linq;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.APC2.Data;
using Selbera.Domain.DataProcessing;
using Selbera.IO.USB;
using Selbera.Comm.Devices.Interface;

namespace Selbera.Comm.Devices
{
    public partial class APC2Base : SCPI_ECHO_BaseDevice
    {
        public APC2Base(ICommClient commClient) : base(commClient)
        {
        }

        /// <summary>The APC2 controllers on USB (VID 11801, PID 761).</summary>
        public static List<DeviceProperties> GetAllOnlineUSBDevices()
        {
            var devices = new List<DeviceProperties>();
            // Find adds any matching devices to the list passed by ref, so when nothing matches
            // the caller gets an empty list rather than null.
            USBDevice.Find(11801, 761, ref devices);
            return devices;
        }

        private sealed partial class ModelLimitContext
        {
            // Unknown model names keep this model, as GetModelLimit does.
            private DeviceModelEnum model = DeviceModelEnum.MelvoNor_7M;

            /// <summary>
            /// Reads only returnValue[0], so an empty array throws IndexOutOfRangeException. That
            /// element must hold at least four comma-separated fields: the model name, a boolean
            /// limit flag, the lower limit and the upper limit. The method returns true only when
            /// the model is recognised, the flag parses and the limit fields fit the flag. setting
            /// is always assigned, even when the method returns false.
            /// </summary>
            internal bool GetModelnLimit(string[] returnValue, out ModelLimitSetting setting)
            {
                var args = returnValue[0].Split(',');
                setting = new ModelLimitSetting();
                // A reply such as "X,true,1" has only three fields and returns false with an empty
                // setting. Fields after the fourth are ignored.
                if (args.Length < 4) return false;
                DeviceModelEnum deviceModel; double lowerLimit = Double.NaN, upperLimit = Double.NaN;
                var isLimitExist = false;
                // Trimming lets a name with spaces around it match, but the names are compared
                // with exact case.
                switch (args[0].Trim())
                {
                    case "ADT761A-D":
                        deviceModel = DeviceModelEnum.ADT761A_D; break;
                    case "ADT761A-500":
                        deviceModel = DeviceModelEnum.ADT761A_500; break;
                    case "ADT761A-1K":
                        deviceModel = DeviceModelEnum.ADT761A_1K; break;
                    case "ConST811A-4M":
                        deviceModel = DeviceModelEnum.ConST811A_4M; break;
                    case "ConST811A-6M":
                        deviceModel = DeviceModelEnum.ConST811A_6M; break;
                    case "ConST811A-7M":
                        deviceModel = DeviceModelEnum.ConST811A_7M; break;
                    case "ADT761A-LLP":
                        deviceModel = DeviceModelEnum.ADT761A_LLP; break;
                    case "ADT761A-BP":
                        deviceModel = DeviceModelEnum.ADT761A_BP; break;
                    case "ConST811A-LLP":
                        deviceModel = DeviceModelEnum.ConST811A_LLP; break;
                    case "ConST811A-BP":
                        deviceModel = DeviceModelEnum.ConST811A_BP; break;
                    case "ConST811A-2.5M":
                        deviceModel = DeviceModelEnum.ConST811A_2_5M; break;
                    case "ConST811A-D":
                        deviceModel = DeviceModelEnum.ConST811A_D; break;
                    // An unknown name returns the stored default model with the flag false and
                    // both limits NaN.
                    default:
                        setting = new ModelLimitSetting(model, isLimitExist, lowerLimit, upperLimit);
                        return false;
                }
                // An unparsable flag such as "1" returns false with the empty setting from above,
                // not with the model recognised in the switch.
                if (!Boolean.TryParse(args[1].Trim(), out isLimitExist)) return false;

                if (isLimitExist)
                {
                    // The && stops early, so when the lower limit fails to parse, the upper limit
                    // is never parsed and keeps NaN.
                    if (DataConverter.ICStringToDouble(args[2].Trim(), out lowerLimit) &&
                        DataConverter.ICStringToDouble(args[3].Trim(), out upperLimit))
                    {
                        setting = new ModelLimitSetting(deviceModel, isLimitExist, lowerLimit, upperLimit);
                        return true;
                    }
                    else
                    {
                        // The setting still carries the model and flag on failure, so a caller can
                        // inspect them even though the method returns false.
                        setting = new ModelLimitSetting(deviceModel, isLimitExist, lowerLimit, upperLimit);
                        return false;
                    }
                }
                else
                {
                    // With no limits, both fields must contain the markers in this order, lower
                    // "-OL" and upper "+OL". The limits then stay NaN. Contains also accepts these
                    // markers with extra text around them.
                    if (args[2].Trim().Contains("-OL") && args[3].Trim().Contains("+OL"))
                    {
                        setting = new ModelLimitSetting(deviceModel, isLimitExist, lowerLimit, upperLimit);
                        return true;
                    }
                    else
                    {
                        setting = new ModelLimitSetting(deviceModel, isLimitExist, lowerLimit, upperLimit);
                        return false;
                    }
                }

            }
        }
    }

}
