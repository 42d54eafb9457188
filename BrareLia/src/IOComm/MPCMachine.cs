/*
 * Adapts an MPCBase device, reached over a serial port or a socket, to the pressure-gauge
 * interface of MachineBase. The static factories build the machine and set PortName. The read
 * methods turn device responses into strings or gauge fields. When a response is not correct or a
 * call throws, they return empty values or leave the gauge unchanged. GetMachineType reads the
 * version string and, for MPC devices, the model, and maps groups of model variants to names read
 * from Data\DeviceConfig.ini under the application's startup path.
 */
using System;
using System.Windows.Forms;
using Selbera.Comm.Devices;
using Selbera.Domain.DataProcessing;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using System.Net;
using Selbera.Domain.Mechanics;
using Selbera.Comm.Data.TAU;
using Selbera.Domain;

namespace BrareLia.IOComm
{
    public class MPCMachine : MachineBase
    {
        public MPCBase DeviceInstance { get; set; }
        public SerialPortSetting PortSetting { get; set; }
        /// <summary>
        /// Initialize must run before the MPCBase is built, because it fills PortSetting, whose
        /// data bits, stop bits and parity the constructor reads. The portName argument then
        /// replaces the PortName that Initialize took from the settings.
        /// </summary>
        public static MPCMachine CreateSerialPort(string portName, int baudrate)
        {
            var machine = new MPCMachine();
            machine.Initialize();
            machine.DeviceInstance = new MPCBase(portName, baudrate, machine.PortSetting.DataBits,
                                                        machine.PortSetting.StopBits, machine.PortSetting.Parity);
            // Sets a write timeout of 1000 on the underlying communication object.
            machine.DeviceInstance.CommInstance.WriteTimeout = 1000;
            machine.PortName = portName;
            return machine;
        }

        /// <summary>
        /// Initialize is not called on this path, so PortSetting stays unset. If the address does
        /// not parse or the device cannot be created, the exception is only logged, DeviceInstance
        /// stays null, and the machine is still returned with PortName in the form "IPx:Portx".
        /// </summary>
        public static MPCMachine CreateSocket(string IPx, int Portx)
        {
            var machine = new MPCMachine();
            try
            {
                machine.DeviceInstance = new MPCBase(IPAddress.Parse(IPx), Portx);
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
            machine.PortName = IPx + ":" + Portx;
            return machine;
        }
        private void Initialize()
        {
            this.PortSetting = MainForm.PortSetting;
            int baudrate;
            // A missing or non-numeric IOBaudRate entry falls back to 9600.
            if (!int.TryParse(DataAccess.SystemSet.Instance["IOBaudRate"], out baudrate))
            {
                baudrate = 9600;
            }
            this.PortName = PortSetting.PortNumber;
        }

        internal override string ReadPressure()
        {
            // Serializes pressure reads on this instance, so concurrent callers do not send
            // overlapping requests.
            lock (this)
            {
                try
                {
                    iResponse<Pressure> response = DeviceInstance.GetPressure();
                    if (response.IsCorrect)
                    {
                        // The reading is the value formatted by DataConverter.DoubleToICString,
                        // then a colon, then the unit's display text, as "value:unit".
                        string reading = DataConverter.DoubleToICString(response.Result.Value) + ":" + response.Result.Unit.Display;
                        return reading;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// On an incorrect response or any exception, the gauge keeps its previous range values.
        /// </summary>
        internal override void ReadPressureRange(ref Model.Gauge gauge)
        {
            try
            {
                iResponse<PressureRange> response = DeviceInstance.GetPressureRange();
                if (response.IsCorrect)
                {
                    gauge.RangeHigh = response.Result.UpperValue;
                    gauge.RangeLow = response.Result.LowerValue;
                    gauge.RangeUnit = response.Result.Unit.Display;
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Returns the device serial number, or an empty string when the response is not correct or
        /// the call throws.
        /// </summary>
        internal override string ReadPressureCode()
        {
            try
            {
                iResponse<string> response = DeviceInstance.GetSerialNumber();
                if (response.IsCorrect)
                {
                    string reading = response.Result;
                    return reading;
                }
                return "";
            }
            catch
            {
                return "";
            }
        }
        public override string GetSELVENOMachineType()
        {
            return GetMachineType();
        }
        /// <summary>
        /// Any exception from Close is swallowed, including the one raised when DeviceInstance is
        /// null after a failed socket creation.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                DeviceInstance.Close();
            }
            catch
            {
            }
        }
        public override void SetGuageType(ref Model.Gauge gauge)
        {
            gauge.DeviceType = BrareLia.BizLogic.DeviceTypeEnum.MPC;
        }
        private string GetMachineType()
        {
            string machineName = "";
            try
            {
                iResponse<string> response = DeviceInstance.GetVersion();
                if (response.IsCorrect == false)
                {
                    return machineName;
                }
                string version = response.Result;
                // ToUpper makes the prefix check case-insensitive. A version that does not start
                // with MPC returns an empty name without asking for the model.
                if (version.ToUpper().StartsWith("MPC"))
                {
                    iResponse<DeviceModel> ret_modeltype = DeviceInstance.GetDeviceModel();
                    if (ret_modeltype.IsCorrect)
                    {
                        DeviceModel modeltype = ret_modeltype.Result;
                        // Model variants share one INI key per family under section Model. A model
                        // outside these groups gets the localized "unknown" text, while an
                        // incorrect model response leaves the name empty.
                        switch (modeltype)
                        {
                            case DeviceModel.MPC820_S:
                            case DeviceModel.MPC820_D:
                            case DeviceModel.MPC820_B:
                                machineName = BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "M820");
                                break;
                            case DeviceModel.MPC836_D:
                            case DeviceModel.MPC836_T:
                                machineName = BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "M836");
                                break;
                            case DeviceModel.MPC822_D:
                            case DeviceModel.MPC822_S:
                            case DeviceModel.MPC822_B:
                                machineName = BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "M822");
                                break;
                            case DeviceModel.MPC770S_D:
                            case DeviceModel.MPC770S_S:
                            case DeviceModel.MPC770S_B:
                                machineName = BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "M770S");
                                break;

                            case DeviceModel.MPC770C_B:
                            case DeviceModel.MPC770C_D:
                                machineName = BrareLia.Base.Utilities.ReadINIValue(Application.StartupPath + @"\Data\DeviceConfig.ini", "Model", "M770");
                                break;
                            default:
                                machineName = LangService.Resources["unknown"];
                                break;
                        }
                    }

                }
                return machineName;
            }
            catch
            {
                return machineName;
            }
        }
    }
}
