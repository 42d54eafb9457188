/*
 * Adapts a DPG4 gauge to the DPG2Machine behaviour by creating a DPG4SCPI device, either over a
 * serial port or over an existing comm client. Pressure is read as a whole PressureStruct. Reading
 * the machine type also records the gauge's type in the profile INI under its serial number, and
 * for versions containing "DPG" it reads the data logger type.
 */
using System;
using System.Linq;
using Selbera.Comm.Devices.DPG2;
using BrareLia.BizLogic;
using Selbera.Comm.Devices;
using Selbera.Comm.Core;
using BrareLia.Model;
using BrareLia.Base;

namespace BrareLia.IOComm {
    public class DPG4Machine : DPG2Machine {

        #region 构造
        /// <summary>
        /// Port name and baud rate are set on SerialPort before the device is created, and the
        /// device takes the port's data bits, stop bits and parity. An existing DeviceInstance is
        /// kept, and only its policy is reset to the global values.
        /// </summary>
        public DPG4Machine(string portName, int baudrate) {
            this.Initialize();
            this.SerialPort.PortName = portName;
            this.SerialPort.BaudRate = baudrate;
            this.PortName = portName;
            if (this.DeviceInstance == null) {
                this.DeviceInstance = new Selbera.Comm.Devices.DPG4SCPI(
                                                                       this.SerialPort.PortName
                                                                       , this.SerialPort.BaudRate
                                                                       , this.SerialPort.DataBits
                                                                       , this.SerialPort.StopBits
                                                                       , this.SerialPort.Parity);
            }
            this.DeviceInstance.Policy.RequestTimeOut = GlobalParameters.RequestDelauMs;
            this.DeviceInstance.Policy.ReceiveIdleTimeOut = GlobalParameters.ReceiveDelayMs;
            this.DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            if (this.PortSetting != null) {
                LogWrapper.Debug(string.Format(
                                               "PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}"
                                               , portName
                                               , baudrate
                                               , this.PortSetting.Parity.ToString()
                                               , this.PortSetting.DataBits
                                               , this.PortSetting.StopBits.ToString()));
            }
        }

        /// <summary>
        /// Uses fixed request and receive-idle timeouts of 1000 and 500 with the global retry
        /// count; construction errors are logged and not rethrown.
        /// </summary>
        public DPG4Machine(ICommClient commInstance) {
            try {
                this.DeviceInstance = new DPG4SCPI(commInstance);
                this.DeviceInstance.Policy.RequestTimeOut = 1000;
                this.DeviceInstance.Policy.ReceiveIdleTimeOut = 500;
                this.DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
            }
        }

        public DPG4Machine() {
        }
        #endregion

        /// <summary>
        /// Only a DPG4SCPI instance can supply the struct. For any other device type, an incorrect
        /// response or an exception, a new empty PressureStruct is returned, and exceptions are
        /// logged at debug level only.
        /// </summary>
        public override PressureStruct ReadPressureStruct() {
            lock (locker) {
                try {
                    var instance = this.DeviceInstance as DPG4SCPI;
                    if (instance != null) {
                        var pressureStructRsp = instance.GetPressureStruct(Selbera.Comm.Devices.DPG2.Data.Enums.DPG4PressureStructType.SampleAndGaugeFilter);//打开滤波器（时间常数）
                        if (pressureStructRsp.IsCorrect) {
                            return pressureStructRsp.Result;
                        }
                    }
                }
                catch (Exception ex) {
                    LogWrapper.Debug(ex.ToString());
                }
                return new PressureStruct();
            }
        }

        /// <summary>
        /// The gauge name entry is written only when the serial number is non-empty, the type read
        /// succeeded and the profile has no entry for that serial yet, so an existing name is never
        /// overwritten. The returned version is empty when the version read fails.
        /// </summary>
        public override string GetSELVENOMachineType() {
            lock (locker) {
                string version = string.Empty;
                string ID = this.DeviceInstance.GetSN();
                var typeRsp = this.DeviceInstance.GetDevType();
                if ((!string.IsNullOrEmpty(ID)) && typeRsp.IsCorrect) {
                    string DeviceType = typeRsp.Result;
                    // When the update profile's application type is "ADT", or the device reports
                    // "?", the type is stored as "Telveria680A".
                    if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT" || DeviceType.Equals("?")) { DeviceType = "Telveria680A"; }//凡是ADT登录来的 或者 未知的机器类型 都读取为“Telveria680A”
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", ID))) {
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeName", ID, DeviceType);
                    }
                }
                var versionRsp = this.DeviceInstance.GetVersion();
                if (versionRsp.IsCorrect) {
                    version = versionRsp.Result;
                    if (version.Contains("DPG")) {
                        //仪表的数据存储选项
                        DataLoggerType = DeviceInstance.GetDataLoggerType().Result;
                    }
                }
                return version;
            }
        }

 
        /// <summary>
        /// Passes loggerType to the base implementation and returns its result.
        /// </summary>
        public override bool SetDataloggerType(DataLoggerType loggerType) {
            DataLoggerType curType = DataLoggerType;
            if(curType== DataLoggerType.RTC) curType = DataLoggerType.None;
            if(curType == DataLoggerType.AtmPG) curType = DataLoggerType.PGU;
            return base.SetDataloggerType(loggerType);
        }


    }
}
