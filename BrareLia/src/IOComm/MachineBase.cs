/*
 * Defines the common surface of a connected device: identity and port settings, a serial port, a
 * module list, and many virtual operations for pressure, temperature, channels, zero lock,
 * logging, clock and speaker. The base bodies do nothing and return neutral values such as false,
 * empty strings, empty collections or null, so a plain MachineBase gives only these defaults and
 * overriding classes supply real behaviour. ResolveMessage and ReplaceCommand parse ':'-separated
 * text replies: ResolveMessage first strips the echoed command through ReplaceCommand, then picks
 * a range of fields. Two events are raised through public methods, and TestState and Empty are
 * static, so one value is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using Selbera.Domain.Mechanics;
using System.Windows;
using BrareLia.Configuration;
using System.Diagnostics;
using BrareLia.Base;
using BrareLia.BizLogic;
using Selbera;
using Selbera.Comm.Devices.PCB;
using Selbera.Drivers.DriverInstaller;
using System.Management;


namespace BrareLia.IOComm
{
    public class MachineBase : IDisposable
    {
        #region Propertis
        /// <summary>
        /// 是否在线
        /// </summary>
        public virtual bool Online { get { return false; } }

        /// <summary>
        /// 是否中断
        /// </summary>
        public virtual bool AbortIOComm { get; set; }

        /// <summary>
        /// 是否是测试状态
        /// </summary>
        public static bool TestState { get; set; }

        public int Vid { get; set; }

        public int Pid { get; set; }

        public string PortNumber { get; set; }

        /// <summary>
        /// COM名字
        /// </summary>
        public string PortName { get; set; }

        public string Location { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// 缓存文件路径
        /// </summary>
        public string CACHE_FILE_PATH
        {
            // Rebuilt on every read from GlobalParameters.SoftwareAppDataRoamingDirectoryPath, so
            // a later change to that path changes this value; nothing here creates the folder.
            get { return GlobalParameters.SoftwareAppDataRoamingDirectoryPath + "\\CacheFiles"; }
        }
        public PressureRange PressureRange { get; set; }
        /// <summary>
        /// Static and without an initializer, so it stays null until some code assigns it, and all
        /// instances see the same value.
        /// </summary>
        public static MachineBase Empty { get; set; }

        public virtual SerialPortSetting PortSetting { get; set; }

        /// <summary>
        /// 串口
        /// </summary>
        public virtual MySerialPort SerialPort { get; set; }

        /// <summary>
        /// 设备模块信息集合
        /// </summary>
        public List<SingleModuleInformation> DeviceModules { get; set; }


        /// <summary>
        /// Every new instance starts with ModuleType.Inner_Pressure.
        /// </summary>
        public ModuleType moduleType { get; set; } = ModuleType.Inner_Pressure;
        public bool IsBLEConnect { get; set; }
        /// <summary>
        /// 秒表
        /// </summary>
        public Stopwatch Watch { get; set; } = new Stopwatch();
        #endregion
        public MachineBase()
        {

        }

        #region Event
        /// <summary>
        /// 检查成功或失败的状态事件
        /// </summary>
        public event CheckSerialPortConnectionHandler CheckSerialPortConnectionEvent;
        /// <summary>
        /// Raises CheckSerialPortConnectionEvent with the given args only when at least one handler
        /// is attached; with none attached the call does nothing. This event belongs to the machine
        /// object and is separate from the event of the same name on MySerialPort.
        /// </summary>
        public virtual void CheckSerialPortConnection(CheckSerialPortConnectionEventArgs args)
        {
            if (CheckSerialPortConnectionEvent != null)
            {
                CheckSerialPortConnectionEvent(args);
            }
        }

        /// <summary>
        /// BLE设备状态监视事件
        /// </summary>
        public event EventHandler<EventArgs> OnNetDeviceStateChangedEvent;
        /// <summary>
        /// Passes the sender and args unchanged to OnNetDeviceStateChangedEvent handlers, and does
        /// nothing when there are none.
        /// </summary>
        public virtual void OnNetDeviceStateChanged(object sender, EventArgs e)
        {
            if (OnNetDeviceStateChangedEvent != null)
            {
                OnNetDeviceStateChangedEvent(sender, e);
            }
        }
        #endregion
        #region Functions
        /// <summary>
        /// 是否存在
        /// </summary>
        /// <returns></returns>
        public virtual bool IsExist()
        {
            // The base class reports existence unconditionally, even though Online is false here.
            return true;
        }

        public virtual void Initialize()
        {
        }
        /// <summary>
        /// 处理返回的数据信息：获取部分Message的方法
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public virtual string ResolveMessage(string value, string cmd, int startIndex, int count)
        {
            // Joins with ':' the fields whose indices run from startIndex up to but not including
            // count, so count is an end index, not a number of fields. Example: value
            // "RP:12.5:bar:OK\0" with cmd "RP" becomes ":12.5:bar:OK" after ReplaceCommand and
            // null removal, Split gives "", "12.5", "bar", "OK", and startIndex 1 with count 3
            // yields "12.5:bar".
            string logMessge = string.Empty;
            // An empty reply, a negative start, or a start not below count gives an empty string
            // before any parsing.
            if (string.IsNullOrEmpty(value) || startIndex < 0 || startIndex > (count - 1)) return logMessge;
            // Any ':E:' anywhere in the reply ends parsing with an empty result, whereas
            // ReplaceCommand checks only for cmd followed directly by ':E:'.
            if (value.Contains(":E:"))
            {
                return logMessge;
            }
            // ReplaceCommand keeps the separator that follows the command, so index 0 is normally
            // the empty text before it and real fields start at 1. If cmd is absent the text is
            // empty and Split returns a single empty element.
            string logValue = ReplaceCommand(cmd, value);
            if (logValue.LastIndexOf("\0") >= 0)
                logValue = logValue.Replace("\0", "");
            string[] logArray = logValue.Split(':');
            while (startIndex < count)
            {
                // Indices past the end of the split array still add a separator, so missing
                // trailing fields come back as empty slots rather than shortening the result.
                if (startIndex >= logArray.Length)
                {
                    logMessge += ":";
                }
                else
                {
                    logMessge = logMessge + logArray[startIndex] + ":";
                }
                startIndex++;
            }
            // Removes only the one ':' added after the last field; earlier empty slots stay, so
            // the example with count 6 gives "12.5:bar:OK::".
            if (logMessge.Contains(":") && logMessge.LastIndexOf(":") == (logMessge.Length - 1))
            {
                logMessge = logMessge.Remove(logMessge.Length - 1, 1);
            }

            return logMessge;
        }

        internal virtual void Open(string portName)
        {
        }

        internal virtual void Open()
        {
        }
        internal virtual void Close()
        {
        }
        internal virtual void State()
        {
        }
        internal virtual void ModifyBaudRate(int BaudRate)
        {
        }
        internal virtual void SetBaudRate(int baudrate)
        {
        }
        public virtual void Dispose()
        {
           
        }
         /// <summary>
         /// For any module type the base class reports not working, an empty serial number and the
         /// default PressureRange.
         /// </summary>
         internal virtual bool GetModuleIsWorkingOrNot(ModuleType type)
        {
            return false;
        }

         internal virtual string GetModuleSN(ModuleType type)
        {
            return "";
        }

         internal virtual PressureRange GetModuleRange(ModuleType type)
        {
            return default(PressureRange);
        }
        public virtual void SetGuageType(ref Model.Gauge gauge)
        {
        }

        /// <summary>
        /// Without an override, pressure and temperature reads return the library's Empty values.
        /// </summary>
        public virtual Pressure GetPressure()
        {
            return Pressure.Empty;
        }

          public  virtual Selbera.Domain.Thermology.Temperature GetTemperature()
        {
            return Selbera.Domain.Thermology.Temperature.Empty;
        }


          /// <summary>
          /// The channel methods return new empty collections, and SetChannelList reports success
          /// without doing anything.
          /// </summary>
          public virtual Dictionary<LogIIChannelType, LogIIChannelRange> ReadChannelRange()
          {
              return new Dictionary<LogIIChannelType, LogIIChannelRange>();
          }
          public virtual List<LogIIChannelType> ReadChannelList()
          {
              return new List<LogIIChannelType>();
          }
          public virtual bool SetChannelList(List<LogIIChannelType> channelTypes)
          {
              return true;
          }
          public virtual Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit> ReadChannelValue()
          {
              return new Dictionary<LogIIChannelType, Selbera.Comm.Data.Common.ValueAndUnit>();
          }
          public virtual String GetSELVENOMachineType()
          {
              return "";
          }

        /// <summary>
        /// The raw read commands return empty strings, and the two range readers leave the passed
        /// gauge unchanged.
        /// </summary>
        internal virtual string ReadPressure()
        {
            return "";
        }

          internal virtual string ReadTemperature()
          {
              return "";
          }

          internal virtual string ReadElectricity()
          {
              return "";
          }

          internal virtual void ReadPressureRange(ref BrareLia.Model.Gauge gauge)
          {
              return;
          }

          internal virtual void ReadElectricityRange(ref BrareLia.Model.Gauge gauge)
          {
              return;
          }

          internal virtual string ReadPressureCode()
          {
              return "";
          }

          /// <summary>
          /// The zero-lock, zero and DPGM queries all report false in the base class.
          /// </summary>
          public virtual bool ReadZeroLockState()
          {
              return false;
          }

         public virtual bool SetZeroLockState(bool isLock)
        {
            return false;
        }
          public virtual bool SetZero()
          {
              return false;
          }
          public virtual bool IsDPGM()
          {
              return false;
          }

         #region 30 series
         public virtual bool StartLogging(bool isStart)
         {
             return false;
         }
         public virtual bool SetLoggingInterval(decimal interval)
         {
             return false;
         }
         /// <summary>
         /// Unlike most base defaults, this method and the parameterless GetLoggingFile return null
         /// rather than an empty collection, so callers must check for null.
         /// </summary>
         public virtual List<object> GetLoggingStatue()
         {
             return null;
         }
         public virtual string GetRTCTime()
         {
             string logRTCTime = string.Empty;
             return logRTCTime;
         }
         public virtual bool SetRTCTime(string rtcTime)
         {
             return false;
         }
         public virtual bool DeleteLoggingFile()
         {
             return false;
         }
         public virtual List<DataItem> GetLoggingFile()
         {
             return null;
         }
         #endregion


         #region 273
         public virtual bool StartLogging273(bool isStart)
         {
             return false;
         }
         public virtual bool SetLoggingInterval273(int interval)
         {
             return false;
         }
         public virtual string[] GetLoggingStatue273()
         {
             // Returns an array of five null entries, not an empty array.
             string[] logStatus = new string[5];

             return logStatus;
         }
         public virtual string GetRTCTime273()
         {
             string logRTCTime = string.Empty;
             return logRTCTime;
         }
         public virtual bool SetRTCTime273(string rtcTime)
         {
             return false;
         }
         public virtual bool DeleteLoggingFile273()
         {
             return false;
         }
         /// <summary>
         /// Returns a new PGCFile for any index.
         /// </summary>
         public virtual PGCFile GetLoggingFile(int fileIndex)
        {
            PGCFile logFileList = new PGCFile();
            return logFileList;
        }

        public  virtual bool CloseSpeaker273()
        {
            return false;
        }

        public virtual string ReplaceCommand(string cmd, string value)
        {
            // Returns the text after the last occurrence of cmd in value. It returns an empty
            // string when either argument is null or empty, when cmd is absent, or when cmd is
            // directly followed by ':E:'. Example: cmd "RP" with value "RP:1RP:2" gives ":2",
            // because LastIndexOf picks the second echo.
            string resultStr = "";
            if (string.IsNullOrEmpty(cmd) || string.IsNullOrEmpty(value) || value.Contains(cmd+":E:")) return resultStr;
            if (value.Contains(cmd))
            {
                int dex = value.LastIndexOf(cmd);
                // Takes everything up to the end of value, so if cmd is the last thing in value
                // the result is empty.
                resultStr = value.Substring(dex + cmd.Length, value.Length - dex - cmd.Length);
            }
            return resultStr;
        }
        #endregion 
        #endregion



    }
}
