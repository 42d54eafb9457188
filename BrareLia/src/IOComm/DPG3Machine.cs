/*
 * Wraps a DPG3SCPI device object behind the DPG2Machine interface and reuses the base class's
 * machine behaviour. The device object is created either from serial-port settings or from an
 * existing ICommClient, and each constructor sets its own request timeout, receive-idle timeout
 * and retry count. GetSELVENOMachineType holds the shared locker while it queries the serial
 * number, device type and version in that order. Along the way it can record a gauge name in the
 * profile INI and refresh DataLoggerType.
 */
namespace BrareLia.IOComm
{
    using System;
    using Selbera.Comm.Core;
    using Selbera.Comm.Devices;
    using Selbera.Domain;
    using Selbera.Domain.Mechanics;
    using Selbera.Domain.Thermology;
    using BrareLia.Base;
    using BrareLia.Configuration;
    using BrareLia.Model;

    public class DPG3Machine : DPG2Machine
    {
        //IOComm 各类仪表通讯类
        public DPG3Machine(string portName, int baudrate)
        {
            // The port name and baud rate are assigned after Initialize, so the constructor
            // arguments override whatever Initialize set on SerialPort.
            Initialize();
            SerialPort.PortName = portName;
            SerialPort.BaudRate = baudrate;
            PortName = portName;
            // A DeviceInstance that already exists at this point is kept as is, so it is not
            // rebuilt with the new port name and baud rate.
            if (DeviceInstance == null)
            {
                DeviceInstance = new DPG3SCPI(SerialPort.PortName, SerialPort.BaudRate, SerialPort.DataBits, SerialPort.StopBits, SerialPort.Parity);
            }
            DeviceInstance.Policy.RequestTimeOut = GlobalParameters.RequestDelauMs;
            DeviceInstance.Policy.ReceiveIdleTimeOut = GlobalParameters.ReceiveDelayMs;
            DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;

            if (PortSetting != null)
            {
                LogWrapper.Debug(String.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", portName, baudrate, PortSetting.Parity.ToString(), PortSetting.DataBits, PortSetting.StopBits.ToString()));
            }
        }


        public DPG3Machine(ICommClient commInstance)
        {
            try
            {
                DeviceInstance = new DPG3SCPI(commInstance);
                // This path uses fixed timeouts of 1000 ms and 500 ms rather than the
                // GlobalParameters values used by the serial constructor; only TryCount is shared.
                DeviceInstance.Policy.RequestTimeOut = 1000;
                DeviceInstance.Policy.ReceiveIdleTimeOut = 500;
                DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex)
            {
                // A failure is only logged, so DeviceInstance may stay unset and later calls on it
                // would fail.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// for DPG only
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                string sModule = string.Empty;
                string sn = this.DeviceInstance.GetSN();
                iResponse<string> oDevType = this.DeviceInstance.GetDevType();
                // A gauge name is stored only when the serial number is non-empty and the type
                // reply is correct.
                if (!string.IsNullOrEmpty(sn) && oDevType.IsCorrect)
                {
                    string type = oDevType.Result;
                    // In ADT mode, or when the device answers "?", the stored type becomes the ADT
                    // display model.
                    if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT" || type.Equals("?"))
                    {
                        type = "Telveria681A";//ADT设备显示型号
                    }
                    // An existing GaugeName entry for this serial number is never overwritten;
                    // only the first name seen is written.
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn)))
                    {
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn, type);
                    }
                }
                iResponse<string> oVersion = this.DeviceInstance.GetVersion();
                if (oVersion.IsCorrect)
                {
                    sModule = oVersion.Result;
                    // DataLoggerType is refreshed only for versions containing "DPG" and otherwise
                    // keeps its earlier value; an incorrect version reply returns an empty string.
                    if (sModule.Contains("DPG"))
                    {
                        DataLoggerType = DeviceInstance.GetDataLoggerType().Result;

                    }
                }
                return sModule;
            }
        }



    }
}
