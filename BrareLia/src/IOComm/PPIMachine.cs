/*
 * Drives a PPI device through a PPIBase instance and maps its replies onto MachineBase. The link
 * can be a serial port, TCP, or a comm client supplied by the caller. Readings cover pressure,
 * temperature, per-channel values, rated range, serial number, device type, zero-lock state and
 * version. On the serial path, Initialize must first build a MySerialPort from the application's
 * port settings, and the device is then created with that port's parameters. Device queries are
 * serialized on one private lock object, while opening, closing and baud changes are not. Most
 * failures are logged and turned into empty or default results instead of being thrown.
 */
using System;
using System.IO.Ports;
using Selbera.Domain.Mechanics;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.Model;
using BrareLia.IOComm;
using System.Collections.Generic;
using System.Linq;
using BrareLia.Base;
using Selbera.Comm.Devices.PPI;


namespace BrareLia.IOComm
{
    public class PPIMachine : MachineBase,  NetConn.INetDevice
    {
        /// <summary>
        /// Delegates to the serial port. On the network and comm-client paths SerialPort is null,
        /// so the getter returns false and setting the value does nothing.
        /// </summary>
        public override bool AbortIOComm
        {
            get
            {
                if (SerialPort == null) return false;
                return SerialPort.AbortIOComm;
            }
            set
            {
                if (SerialPort != null)
                    SerialPort.AbortIOComm = value;
            }
        }
        public override SerialPortSetting PortSetting { get; set; }
        public override MySerialPort SerialPort { get; set; }
        public Selbera.Comm.Devices.PPI.PPIBase DeviceInstance { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }

        /// <summary>
        /// Every device query below takes this lock, so requests from two threads never interleave
        /// on the same PPIBase. Open, Close, Dispose, Initialize and the baud rate methods run
        /// without it.
        /// </summary>
        readonly object locker = new object();
        /// <summary>
        /// With isNet true, which is the default, portName is parsed as an IP address and baudrate
        /// is used as the TCP port. For example, address A and port 502 give PortName "A:502". With
        /// isNet false they are a serial port name and a baud rate. Any exception is logged and
        /// leaves the object partly built.
        /// </summary>
        public PPIMachine(string portName, int baudrate,bool isNet=true)
        {
            try
            {
                if (!isNet)
                {
                    // Initialize has to run first because it creates SerialPort from the shared
                    // port settings. The name and rate from the arguments then overwrite those
                    // settings before the device is built from the port's values.
                    Initialize();
                    SerialPort.PortName = portName;
                    SerialPort.BaudRate = baudrate;
                    PortName = portName;
                    DeviceInstance = new Selbera.Comm.Devices.PPI.PPIBase(SerialPort.PortName, SerialPort.BaudRate,SerialPort.DataBits, SerialPort.StopBits, SerialPort.Parity);
                    // PortSetting was just assigned by Initialize. So this logs the requested name
                    // and rate next to the shared parity, data bits and stop bits.
                    if (PortSetting != null)
                    {
                        LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", portName, baudrate, PortSetting.Parity.ToString(), PortSetting.DataBits, PortSetting.StopBits.ToString()));
                    }
                    DeviceInstance.Policy.RequestTimeOut = GlobalParameters.RequestDelauMs;
                    DeviceInstance.Policy.ReceiveIdleTimeOut = GlobalParameters.ReceiveDelayMs;
                    DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
                    // Only the serial path sets an end-of-frame character, here a carriage return.
                    // The network path keeps the library default.
                    DeviceInstance.Policy.Eof = new char[] { '\r' };
                }
                else
                {
                    PortName = portName + ":" + baudrate.ToString();
                    IP = portName;
                    Port = baudrate;
                    // The socket connect timeout is taken from NetDeviceHelper.ResponseDelayMs as
                    // milliseconds. It is applied through a cast of the comm settings to
                    // SocketCommSettings.
                    DeviceInstance = new Selbera.Comm.Devices.PPI.PPIBase(System.Net.IPAddress.Parse(portName), baudrate);
                    (DeviceInstance.CommInstance.Settings as Selbera.Comm.Core.SocketCommSettings).SocketConnectTimeout = new TimeSpan(0, 0, 0, 0, NetConn.NetDeviceHelper.ResponseDelayMs);
                    DeviceInstance.Policy.RequestTimeOut = NetConn.NetDeviceHelper.RequestDelauMs;
                    DeviceInstance.Policy.ReceiveIdleTimeOut =NetConn.NetDeviceHelper.ReceiveDelayMs;
                    DeviceInstance.Policy.TryCount = NetConn.NetDeviceHelper.TryCount;

                }

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Wraps an existing comm client using fixed timeouts of 1000 ms for requests and 500 ms
        /// for idle receive. Only the retry count comes from GlobalParameters. PortName, IP, Port
        /// and SerialPort are not set on this path.
        /// </summary>
        public PPIMachine(Selbera.Comm.Core.ICommClient commInstance)
        {
            try
            {
                DeviceInstance = new Selbera.Comm.Devices.PPI.PPIBase(commInstance);
                DeviceInstance.Policy.RequestTimeOut = 1000;
                DeviceInstance.Policy.ReceiveIdleTimeOut = 500;
                DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Any exception from the presence check is logged and reported as absent.
        /// </summary>
        public override bool IsExist()
        {
            lock (locker)
            {
                try
                {
                    var rt = DeviceInstance.IsExist();
                    return rt;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return false;
                }
            }
        }

        public override void Initialize()
        {
            // MainForm.PortSetting must already hold settings. The baud rate comes from the
            // IOBaudRate system setting and falls back to 9600 when that is missing or not a whole
            // number, so "abc" gives 9600.
            PortSetting = MainForm.PortSetting;
            int result;
            if (!int.TryParse(DataAccess.SystemSet.Instance["IOBaudRate"], out result))
                result = 9600;

            SerialPort = new MySerialPort(PortSetting.PortNumber, result, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits)
            {
                WriteTimeout = 1000,
            };
            SerialPort.CheckSerialPortConnectionEvent += CheckSerialPortConnection;
            // This is the configured port name. The serial constructor replaces it with its own
            // argument right afterwards.
            PortName = PortSetting.PortNumber;
        }

        internal override string ReadPressure()
        {
            lock (locker)
            {
                string rt = string.Empty;
                // One request fetches all channels, and the first one whose unit is a pressure
                // unit wins, giving for example "101.3:kPa". If no channel has a pressure unit the
                // result is an empty string. A failed reply is logged, but its Result is still
                // iterated.
                var mainValue = DeviceInstance.GetAllChannelMainValue();
                if (!mainValue.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(mainValue.GetContent(true, true)));
                }

                foreach (var item in mainValue.Result)
                {
                    if (Selbera.Domain.Mechanics.PressureUnit.IsUnit(item.MainValue.Unit))
                    {
                        rt = item.MainValue.Value.ToString() + ":" + item.MainValue.Unit.Symbol;
                        break;
                    }
                }

                return rt;
            }
        }

        public override Pressure GetPressure()
        {
            lock (locker)
            {
                // Uses the same scan as ReadPressure but returns a Pressure object. Pressure.Empty
                // means no channel reported a pressure unit.
                var result = Pressure.Empty;
                var mainValue = DeviceInstance.GetAllChannelMainValue();
                if (!mainValue.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(mainValue.GetContent(true, true)));
                }

                foreach (var item in mainValue.Result)
                {
                    if (Selbera.Domain.Mechanics.PressureUnit.IsUnit(item.MainValue.Unit))
                    {
                        result = new Pressure(item.MainValue.Value, item.MainValue.Unit);
                        break;
                    }
                }

                return result;
            }
        }

        internal override string ReadTemperature()
        {
            lock (locker)
            {
                string rt = string.Empty;
                var mainValue = DeviceInstance.GetAllChannelMainValue();
                if (!mainValue.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(mainValue.GetContent(true, true)));
                }

                foreach (var item in mainValue.Result)
                {
                    // Uses the same scan with temperature units, so a device that reports only
                    // pressure yields an empty string.
                    if (Selbera.Domain.Thermology.TemperatureUnit.IsUnit(item.MainValue.Unit))
                    {
                        rt = item.MainValue.Value.ToString() + ":" + item.MainValue.Unit.Symbol;
                        break;
                    }
                }

                return rt;
            }
        }

        internal override void ReadPressureRange(ref Gauge gauge)
        {
            lock (locker)
            {
                try
                {
                    // Only channel 1's module is consulted, and only its first listed range is
                    // used. A failed reply is logged, and its Result is still read.
                    var moduleInfomation = DeviceInstance.GetChannelModuleInfo(Selbera.Comm.Devices.PPI.DeviceChannel.Channel1);
                    if (!moduleInfomation.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(moduleInfomation.GetContent(true, true)));
                    }
                    gauge.RangeHigh = moduleInfomation.Result.Ranges.FirstOrDefault().UpperValue;
                    gauge.RangeLow = moduleInfomation.Result.Ranges.FirstOrDefault().LowerValue;
                    gauge.RangeUnit = moduleInfomation.Result.Ranges.FirstOrDefault().Unit.Display;
                    // PressureRange is rebuilt from the gauge fields, so the unit's display text
                    // must be accepted by Unit.Parse. If it fails here, the exception is logged
                    // after the gauge has already been updated.
                    this.PressureRange = new Selbera.Domain.Mechanics.PressureRange(gauge.RangeLow, gauge.RangeHigh, Selbera.Domain.Unit.Parse(gauge.RangeUnit));
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
        }

        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                try
                {
                    var sn = DeviceInstance.GetSerialNumber();
                    if (!sn.IsCorrect)
                    {
                        // A failed reply is only logged, and its Result is still stored below.
                        LogWrapper.Exception(new Exception(sn.GetContent(true, true)));
                    }
                    this.SerialNumber = sn.Result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    // An exception clears SerialNumber. In every case the stored value is what
                    // gets returned, so the return value and the property agree.
                    this.SerialNumber = string.Empty;
                }
                return this.SerialNumber;
            }
        }

        internal override void Open()
        {
            if (DeviceInstance != null)
            {
                DeviceInstance.Open();
            }
        }
        internal override void Open(string portName)
        {
            // Links that are not Bluetooth LE are opened on every call. A BLE link is opened only
            // while it is still closed.
            if (DeviceInstance != null && (!(DeviceInstance.CommInstance.Settings is Selbera.Comm.Core.BLECommSettings) || !DeviceInstance.CommInstance.IsOpen))
            {
                //BLE AND IS OPENED
                DeviceInstance.Open();
                //此处会发生冲突，因蓝牙端口信息已存在，无法再次打开，先增加一个判定
            }
            // Only the name is changed here; the serial port is not reopened.
            if (SerialPort != null)
                SerialPort.PortName = portName;
        }

        internal override void Close()
        {
            try
            {
                // The serial port is closed before the device. An exception from the first close
                // is logged and skips the second close.
                if (SerialPort != null)
                {
                    SerialPort.Close();
                }
                if (DeviceInstance != null)
                {
                    DeviceInstance.Close();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        internal override void ModifyBaudRate(int BaudRate)
        {
            try
            {
                // Closes the port, applies the new rate and reopens it. On the network path
                // SerialPort is null, and the resulting exception is only logged.
                SerialPort.Close();
                SerialPort.BaudRate = BaudRate;
                SerialPort.Open();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        internal override void SetBaudRate(int baudrate)
        {
            // Sets the rate without reopening the port. Unlike ModifyBaudRate, there is no null
            // check or catch.
            SerialPort.BaudRate = baudrate;
        }

        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.PPI;
        }

        /// <summary>
        /// Returns an empty string unless the serial number is non-empty and the type query
        /// succeeds. The type becomes "Telveria715" when the update profile's app type is "ADT" or
        /// the device replies "?". The first type seen for a serial number is written under
        /// GaugeName and is never overwritten afterwards.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                // Both the serial number and the type are queried on every call, and the serial
                // number is the key under GaugeName. For example, serial "P1" with reply "?"
                // returns "Telveria715" and writes P1=Telveria715 when P1 has no entry yet.
                var sn = DeviceInstance.GetSerialNumber();
                string value = sn.IsCorrect ? sn.Result : string.Empty;
                var res = DeviceInstance.GetDeviceType();
                string csttype = string.Empty;
                if (!string.IsNullOrEmpty(value) && res.IsCorrect)
                {
                    csttype = res.Result;
                    if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT" || csttype.Equals("?"))
                    {
                        csttype = "Telveria715";
                    }
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", value)))
                    {
                        Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "GaugeName", value, csttype);
                    }
                }
                return csttype;
            }
        }


        public override bool ReadZeroLockState()
        {
            lock (locker)
            {
                // A failed reply reads as false, the same as a reported false state.
                var result = DeviceInstance.GetScreenState();
                return result.IsCorrect ? result.Result : false;
            }
        }

        /// <summary>
        /// 设置真空闭锁开关状态
        /// </summary>
        /// <param name="isLock">true enable, false disable</param>
        /// <returns></returns>
        public override bool SetZeroLockState(bool isLock)
        {
            lock (locker)
            {
                // Returns only whether the device acknowledged the command, not the state it ended
                // up in.
                var result = DeviceInstance.SetScreenState(isLock);
                return result.IsCorrect;
            }
        }

        public override void Dispose()
        {
            try
            {
                // Unlike Close, the serial port is closed here only while Online reports it as
                // connected.
                if (SerialPort != null && SerialPort.Online)
                {
                    SerialPort.Close();
                }
                if (DeviceInstance != null)
                {
                    DeviceInstance.Close();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 获取通道测量值
        /// </summary>
        /// <returns>
        /// LogIIChannelType单位枚举
        /// ValueAndUnit值类型
        /// </returns>
        public override Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit> ReadChannelValue()
        {
            lock (locker)
            {
                try
                {
                    Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit> result = new Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit>();

                    var mainValue = DeviceInstance.GetAllChannelMainValue();
                    // A failed reply gives an empty dictionary, the same result as a reply with no
                    // channels.
                    if (mainValue.IsCorrect)
                    {
                        foreach (var item in mainValue.Result)
                        {
                            // Each value keeps its unit as the symbol text instead of a unit
                            // object.
                            Selbera.Comm.Data.Common.ValueAndUnit val = new Selbera.Comm.Data.Common.ValueAndUnit(item.MainValue.Value, item.MainValue.Unit.Symbol);
                            // Channels 1 to 5 map to CH1 to CH5, and any other channel is dropped.
                            // Dictionary.Add throws on a repeated channel. That sends control to
                            // the catch, which returns an empty dictionary and discards everything
                            // gathered so far.
                            switch (item.Channel)
                            {
                                case DeviceChannel.Channel1:
                                    result.Add(LogIIChannelType.CH1, val);
                                    break;
                                case DeviceChannel.Channel2:
                                    result.Add(LogIIChannelType.CH2, val);
                                    break;
                                case DeviceChannel.Channel3:
                                    result.Add(LogIIChannelType.CH3, val);
                                    break;
                                case DeviceChannel.Channel4:
                                    result.Add(LogIIChannelType.CH4, val);
                                    break;
                                case DeviceChannel.Channel5:
                                    result.Add(LogIIChannelType.CH5, val);
                                    break;
                            }
                        }
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return new Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit>();
                }
            }
        }
        public string GetDeviceVersion()
        {
            lock (locker)
            {
                try
                {
                    // IsCorrect is not checked, so the Result of a failed reply is returned
                    // unchanged. Only an exception produces an empty string.
                    var response = DeviceInstance.GetApplicationVersion();
                    // 返回
                    return response.Result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return string.Empty;
                }
            }
        }
    }


}
