/*
 * Adapts two pressure instruments to the MachineBase interface the rest of the program calls.
 * MachineDPCEX_PTR wraps a DPCEXDataLoggerDevice, reached either through a serial port built from
 * application settings or through a supplied ICommClient. It runs most device exchanges under one
 * private lock. Besides pressure, temperature, range, zero and keyboard-lock calls, it pages
 * stored logger and leak-test files off the device. APC2Machine wraps an APC2Device, opened from a
 * vid, pid and location or from an IP address and port, and turns its responses into "value:unit"
 * strings and Gauge range fields. Failed responses are mostly logged through LogWrapper and turned
 * into an empty string, 0, -1, false or an empty collection instead of an exception.
 */
using System;
using System.Collections.Generic;
using BrareLia.DataAccess;
using BrareLia.Model;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.DPCEX;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;

namespace BrareLia.IOComm
{
   
    /// <summary>
    /// DPCEX  PTR
    /// </summary>
    public class MachineDPCEX_PTR : BrareLia.IOComm.MachineBase
    {

        /// <summary>
        /// Delegates to the serial port's own flag. With no serial port, as after the ICommClient
        /// constructor, reads give false and writes are dropped.
        /// </summary>
        public override bool AbortIOComm
        {
            get
            {
                if (SerialPort == null)
                {
                    return false;
                }
                return SerialPort.AbortIOComm;
            }
            set
            {
                if (SerialPort != null)
                {
                    SerialPort.AbortIOComm = value;
                }
            }
        }
        public override BrareLia.Configuration.SerialPortSetting PortSetting { get; set; }

        public override MySerialPort SerialPort { get; set; }

        public DPCEXDataLoggerDevice DeviceInstance { get; set; }

        /// <summary>
        /// Serializes calls on DeviceInstance so two callers cannot interleave request and reply
        /// frames on the same link. Open, Close and Dispose do not take it.
        /// </summary>
        private readonly object locker = new object();

        #region CONSTRUCTOR


        /// <summary>
        /// Initialize must run first: it creates SerialPort and loads PortSetting, and every later
        /// line dereferences them. The arguments then override the port name and baud rate
        /// Initialize took from settings. If any step throws, the exception is only logged, so
        /// DeviceInstance can be left null and later calls fail.
        /// </summary>
        public MachineDPCEX_PTR(string portName, int baudrate)
        {
            try
            {
                Initialize();
                SerialPort.PortName = portName;
                SerialPort.BaudRate = baudrate;
                PortName = portName;
                // The device is built from the port name just assigned, so it follows the
                // constructor argument rather than the configured port number.
                DeviceInstance = new DPCEXDataLoggerDevice(SerialPort.PortName);
                if (PortSetting != null)
                {
                    LogWrapper.Debug(string.Format("PortName:{0}\r\nBaudrate:{1}\r\nParity:{2}\r\nDataBits:{3}\r\nStopBits:{4}", new object[]
					{
						portName,
						baudrate,
						PortSetting.Parity.ToString(),
						PortSetting.DataBits,
						PortSetting.StopBits.ToString()
					}));
                }
                // Timeouts and retry count come from global parameters here, unlike the
                // ICommClient constructor, which sets its own fixed timeouts.
                DeviceInstance.Policy.RequestTimeOut = BrareLia.Base.GlobalParameters.RequestDelauMs;
                DeviceInstance.Policy.ReceiveIdleTimeOut = BrareLia.Base.GlobalParameters.ReceiveDelayMs;
                DeviceInstance.Policy.TryCount = BrareLia.Base.GlobalParameters.TryCount;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
        }
        /// <summary>
        /// No MySerialPort is created on this path, so SerialPort and PortSetting stay null. The
        /// null checks in AbortIOComm, Open, Close and Dispose then skip the serial-port work.
        /// </summary>
        public MachineDPCEX_PTR(ICommClient commInstance)
        {
            try
            {
                DeviceInstance = new DPCEXDataLoggerDevice(commInstance);
                DeviceInstance.Policy.RequestTimeOut = 1000;
                DeviceInstance.Policy.ReceiveIdleTimeOut = 500;
                DeviceInstance.Policy.TryCount = BrareLia.Base.GlobalParameters.TryCount;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
        }
        #endregion

        #region METHOD
        /// <summary>
        /// Any exception from the probe counts as "not present", so callers get false for both an
        /// absent device and a broken link.
        /// </summary>
        public override bool IsExist()
        {
            lock (locker)
            {
                try
                {

                    return DeviceInstance.IsExist();
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Reads the port layout from the main form's shared setting and the baud rate from the
        /// "IOBaudRate" system setting. A missing or non-numeric value falls back to 9600; for
        /// example "19200" parses to 19200, while "" or "fast" gives 9600. The connection-check
        /// handler is attached to every new port this method creates.
        /// </summary>
        public override void Initialize()
        {
            PortSetting = BrareLia.MainForm.PortSetting;
            int baudRate;
            if (!int.TryParse(BrareLia.DataAccess.SystemSet.Instance["IOBaudRate"], out baudRate))
            {
                baudRate = 9600;
            }
            SerialPort = new MySerialPort(PortSetting.PortNumber, baudRate, PortSetting.Parity, PortSetting.DataBits, PortSetting.StopBits);
            SerialPort.WriteTimeout = 1000;
            SerialPort.CheckSerialPortConnectionEvent += new CheckSerialPortConnectionHandler(this.CheckSerialPortConnection);
            PortName = PortSetting.PortNumber;
        }

        /// <summary>
        /// On success the result has the form "value:symbol". For example, a reading of 12.5 with
        /// symbol kPa gives "12.5:kPa"; callers split on the colon.
        /// </summary>
        internal override string ReadPressure()
        {

            lock (locker)
            {
                iResponse<Pressure> retInfo = DeviceInstance.GetPressure(PressureModelType.PRESSUREMODEL_EXTERNAL_VACUUM_A);
                // A failed response is logged and gives an empty reading.
                if (!retInfo.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(retInfo.GetContent(true, true)));
                    return "";
                }
                return retInfo.Result.Value.ToString() + ":" + retInfo.Result.Unit.Symbol;
            }
        }


        /// <summary>
        /// A failed response is logged, and its Result is returned whether or not the response was
        /// correct.
        /// </summary>
        public override Pressure GetPressure()
        {

            lock (locker)
            {
                iResponse<Pressure> retInfo = DeviceInstance.GetPressure(PressureModelType.PRESSUREMODEL_EXTERNAL_VACUUM_A);
                if (!retInfo.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(retInfo.GetContent(true, true)));
                }

                return retInfo.Result;
            }
        }

        /// <summary>
        /// Uses the diagnostic atmosphere temperature and returns the same "value:symbol" layout as
        /// ReadPressure, or "" when the response is not correct.
        /// </summary>
        internal override string ReadTemperature()
        {
            lock (locker)
            {
                iResponse<Temperature> retInfo = DeviceInstance.GetDiagnosticATMTemperature();
                if (!retInfo.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(retInfo.GetContent(true, true)));
                    return "";
                }
                return retInfo.Result.Value.ToString() + ":" + retInfo.Result.Unit.Symbol;
            }
        }

        /// <summary>
        /// Fills the caller's gauge with the full live-data range of the external vacuum model. It
        /// then rebuilds this.PressureRange from those gauge fields by parsing the display unit
        /// back into a Unit. A failed response is logged, but the fields are still taken from its
        /// Result. Any exception leaves the gauge and PressureRange as they were after the last
        /// assignment that succeeded.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            lock (locker)
            {
                try
                {
                    iResponse<PressureRange> pRangeRet = DeviceInstance.GetPressureRange(PressureModelType.PRESSUREMODEL_LIVEDATA_EXTERNAL_VACCUM, RangeType.PRESSURERANGE_LIVEDATA_FULL);
                    if (!pRangeRet.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(pRangeRet.GetContent(true, true)));
                    }
                    gauge.RangeHigh = pRangeRet.Result.UpperValue;
                    gauge.RangeLow = pRangeRet.Result.LowerValue;
                    gauge.RangeUnit = pRangeRet.Result.Unit.Display;
                    this.PressureRange = new PressureRange(gauge.RangeLow, gauge.RangeHigh, Unit.Parse(gauge.RangeUnit));
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                }
            }
        }

        /// <summary>
        /// Caches the serial number in SerialNumber as well as returning it. After an exception the
        /// cache is reset to an empty string, so a stale number never survives a failed read.
        /// </summary>
        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                try
                {
                    iResponse<string> ret = DeviceInstance.GetSerialNumber();
                    if (!ret.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(ret.GetContent(true, true)));
                    }
                    SerialNumber = ret.Result;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    this.SerialNumber = string.Empty;
                }
                return SerialNumber;
            }
        }

        internal override void Open()
        {
            if (DeviceInstance != null)
            {
                DeviceInstance.Open();
            }
        }
        /// <summary>
        /// For a BLE link that is already open, DeviceInstance.Open is skipped; every other link
        /// type is opened on each call. The serial port name is updated after opening, so it
        /// affects only a later serial-port open.
        /// </summary>
        internal override void Open(string portName)
        {
            if (this.DeviceInstance != null && (!(DeviceInstance.CommInstance.Settings is Selbera.Comm.Core.BLECommSettings) || !DeviceInstance.CommInstance.IsOpen))
            {
                DeviceInstance.Open();
            }

            if (SerialPort != null) SerialPort.PortName = portName;

        }

        /// <summary>
        /// Closes the serial port before the device. Both run inside one try, so if the serial
        /// close throws, the device is not closed and the error is only logged.
        /// </summary>
        internal override void Close()
        {
            try
            {
                if (SerialPort != null)
                {
                    SerialPort.Close();
                }
                if (DeviceInstance != null)
                {
                    DeviceInstance.Close();
                }
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
        }

        /// <summary>
        /// Closes the port, changes the rate and opens the port again, so the new rate takes effect
        /// at once. SetBaudRate only assigns the rate and leaves the open or closed state alone.
        /// </summary>
        internal override void ModifyBaudRate(int BaudRate)
        {
            try
            {
                this.SerialPort.Close();
                this.SerialPort.BaudRate = BaudRate;
                SerialPort.Open();
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
        }

        internal override void SetBaudRate(int baudrate)
        {
            this.SerialPort.BaudRate = baudrate;
        }

        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = BrareLia.BizLogic.DeviceTypeEnum.DPCEX_PTR;
        }
        public override String GetSELVENOMachineType()
        {
            lock (locker)
            {
                iResponse<string> retInfo = DeviceInstance.GetModel();
                if (!retInfo.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(retInfo.GetContent(true, true)));
                }
                return retInfo.Result;
            }
        }

        /// <summary>
        /// Only a correct response reporting OPENCLOSE_SWITCH_OPENED gives true. A closed switch
        /// and a failed request both give false.
        /// </summary>
        public override Boolean ReadZeroLockState()
        {
            lock (locker)
            {
                iResponse<OpenCloseState> returnInfo = DeviceInstance.GetKeyboardState();
                if (returnInfo.IsCorrect)
                {
                    return (returnInfo.Result == OpenCloseState.OPENCLOSE_SWITCH_OPENED) ? true : false;
                }
                return false;
            }
        }

        /// <summary>
        /// true maps to OPENCLOSE_SWITCH_OPENED and false to OPENCLOSE_SWITCH_CLOSED, the same
        /// mapping ReadZeroLockState reads back.
        /// </summary>
        public override Boolean SetZeroLockState(Boolean isLock)
        {
            lock (locker)
            {
                OpenCloseState openOrCloseKey = isLock ? OpenCloseState.OPENCLOSE_SWITCH_OPENED : OpenCloseState.OPENCLOSE_SWITCH_CLOSED;
                iResponse returnInfo = DeviceInstance.SetKeyboardState(openOrCloseKey);
                return returnInfo.IsCorrect;
            }
        }
        /// <summary>
        /// After a successful zero, the method sets the keyboard-lock state to opened and returns
        /// the result of that second request. It calls SetZeroLockState while still holding locker;
        /// C# lock is re-entrant on the same thread, so the nested lock does not deadlock.
        /// </summary>
        public override Boolean SetZero()
        {
            lock (locker)
            {
                // Zeroing uses external vacuum model A, the same model the pressure reads here use.
                PressureModelType modelType = PressureModelType.PRESSUREMODEL_EXTERNAL_VACUUM_A;
                iResponse returnInfo = DeviceInstance.PressureZero(modelType);
                if (returnInfo.IsCorrect)
                {
                    return SetZeroLockState(true);
                }
                return false;
            }
        }
        /// <summary>
        /// Unlike Close, the serial port is closed only when it reports itself online. The device
        /// is closed in either case.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (SerialPort != null && this.SerialPort.Online)
                {
                    SerialPort.Close();
                }
                if (DeviceInstance != null)
                {
                    DeviceInstance.Close();
                }
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
        }

        /// <summary>
        /// Builds one entry per live-data channel that is present, has baseInfo and reports itself
        /// online; offline channels are left out instead of being given a placeholder. Any
        /// exception, including a failed parse, discards channels already read and returns an empty
        /// dictionary.
        /// </summary>
        public override Dictionary<LogIIChannelType, ValueAndUnit> ReadChannelValue()
        {
            lock (locker)
            {
                try
                {

                    Dictionary<LogIIChannelType, ValueAndUnit> items = new Dictionary<LogIIChannelType, ValueAndUnit>();
                    // A single live-data request supplies all the channels below except TEMP,
                    // which needs a separate request at the end.
                    LiveDataDataLogger LiveData = DeviceInstance.GetLiveData();
                    if (LiveData.Atmosphere != null && LiveData.Atmosphere.baseInfo != null && LiveData.Atmosphere.baseInfo.mbIsOnline)
                    {
                        // Each value is rounded to the channel's own decimal count by formatting
                        // with "F" plus Decimals and parsing the text back. For example, 101.3256
                        // with Decimals 2 formats as "101.33" and becomes 101.33. Format and parse
                        // both use the current culture, so the decimal separator matches.
                        items.Add(LogIIChannelType.ATM, new ValueAndUnit(double.Parse(string.Format("{0:F" + LiveData.Atmosphere.baseInfo.mcsPv.Decimals.ToString() + "}", LiveData.Atmosphere.baseInfo.mcsPv.Value)), LiveData.Atmosphere.baseInfo.mcsPv.UnitName));
                    }
                    if (LiveData.PressureInternal != null && LiveData.PressureInternal.baseInfo != null && LiveData.PressureInternal.baseInfo.mbIsOnline)
                    {
                        items.Add(LogIIChannelType.IPM, new ValueAndUnit(double.Parse(string.Format("{0:F" + LiveData.PressureInternal.baseInfo.mcsPv.Decimals.ToString() + "}", LiveData.PressureInternal.baseInfo.mcsPv.Value)), LiveData.PressureInternal.baseInfo.mcsPv.UnitName));
                    }
                    if (LiveData.PressureExternalA != null && LiveData.PressureExternalA.baseInfo != null && LiveData.PressureExternalA.baseInfo.mbIsOnline)
                    {
                        items.Add(LogIIChannelType.EPMA, new ValueAndUnit(double.Parse(string.Format("{0:F" + LiveData.PressureExternalA.baseInfo.mcsPv.Decimals.ToString() + "}", LiveData.PressureExternalA.baseInfo.mcsPv.Value)), LiveData.PressureExternalA.baseInfo.mcsPv.UnitName));
                    }
                    if (LiveData.PressureExternalB != null && LiveData.PressureExternalB.baseInfo != null && LiveData.PressureExternalB.baseInfo.mbIsOnline)
                    {
                        items.Add(LogIIChannelType.EPMB, new ValueAndUnit(double.Parse(string.Format("{0:F" + LiveData.PressureExternalB.baseInfo.mcsPv.Decimals.ToString() + "}", LiveData.PressureExternalB.baseInfo.mcsPv.Value)), LiveData.PressureExternalB.baseInfo.mcsPv.UnitName));
                    }
                    if (LiveData.PressureDiff != null && LiveData.PressureDiff.baseInfo != null && LiveData.PressureDiff.baseInfo.mbIsOnline)
                    {
                        items.Add(LogIIChannelType.DPM, new ValueAndUnit(double.Parse(string.Format("{0:F" + LiveData.PressureDiff.baseInfo.mcsPv.Decimals.ToString() + "}", LiveData.PressureDiff.baseInfo.mcsPv.Value)), LiveData.PressureDiff.baseInfo.mcsPv.UnitName));
                    }
                    if (LiveData.Electric != null && LiveData.Electric.baseInfo != null && LiveData.Electric.baseInfo.mbIsOnline)
                    {
                        items.Add(LogIIChannelType.EM_ELEC, new ValueAndUnit(double.Parse(string.Format("{0:F" + LiveData.Electric.baseInfo.mcsPv.Decimals.ToString() + "}", LiveData.Electric.baseInfo.mcsPv.Value)), LiveData.Electric.baseInfo.mcsPv.UnitName));
                    }
                    if (LiveData.RTD1Temperature != null && LiveData.RTD1Temperature.baseInfo != null && LiveData.RTD1Temperature.baseInfo.mbIsOnline)
                    {
                        items.Add(LogIIChannelType.RTDA, new ValueAndUnit(double.Parse(string.Format("{0:F" + LiveData.RTD1Temperature.baseInfo.mcsPv.Decimals.ToString() + "}", LiveData.RTD1Temperature.baseInfo.mcsPv.Value)), LiveData.RTD1Temperature.baseInfo.mcsPv.UnitName));
                    }
                    if (LiveData.RTD2Temperature != null && LiveData.RTD2Temperature.baseInfo != null && LiveData.RTD2Temperature.baseInfo.mbIsOnline)
                    {
                        items.Add(LogIIChannelType.RTDB, new ValueAndUnit(double.Parse(string.Format("{0:F" + LiveData.RTD2Temperature.baseInfo.mcsPv.Decimals.ToString() + "}", LiveData.RTD2Temperature.baseInfo.mcsPv.Value)), LiveData.RTD2Temperature.baseInfo.mcsPv.UnitName));
                    }
                    // TEMP comes from its own request and is labelled ℃ here, not with a unit from
                    // the device. A failed request just leaves TEMP out.
                    iResponse<double> retInfoTemp = DeviceInstance.GetTemperatureValue();
                    if (retInfoTemp.IsCorrect)
                    {
                        items.Add(LogIIChannelType.TEMP, new ValueAndUnit(retInfoTemp.Result, "℃"));
                    }
                    return items;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return new Dictionary<LogIIChannelType, ValueAndUnit>();
                }
            }
        }

        #region  新添加玻璃记录仪驱动
        #region  新添加玻璃记录仪驱动文件操作
        /// <summary>
        /// A failed response is logged and its Result is still returned; only an exception maps to
        /// 0.
        /// </summary>
        public int GetDataLength(DataManagerType managerType, string fileName)
        {
            lock (locker)
            {
                try
                {
                    iResponse<int> ret = DeviceInstance.GetFileDataLength(managerType, fileName);
                    if (!ret.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(ret.GetContent(true, true)));
                    }
                    return ret.Result;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return 0;
                }
            }
        }

        public Boolean DeleteFileByName(DataManagerType managerType, string fileName)
        {
            lock (locker)
            {
                try
                {
                    iResponse ret = DeviceInstance.DeleteFile(managerType, fileName);
                    if (!ret.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(ret.GetContent(true, true)));
                    }
                    return ret.IsCorrect;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return false;
                }
            }
        }

        public Boolean DeleteAllFiles(DataManagerType managerType)
        {
            lock (locker)
            {
                try
                {
                    iResponse ret = DeviceInstance.DeleteAllFile(managerType);
                    if (!ret.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(ret.GetContent(true, true)));
                    }
                    return ret.IsCorrect;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns -1 on a failed response or an exception, so callers can tell an error apart from
        /// a real count of 0.
        /// </summary>
        public int GetFileCount(DataManagerType managerType = DataManagerType.DATAMANAGERTYPE_ALL)
        {
            lock (locker)
            {
                try
                {
                    iResponse<int> ret = DeviceInstance.GetFileCount(managerType);
                    if (!ret.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(ret.GetContent(true, true)));
                        return -1;
                    }
                    return ret.Result;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return -1;
                }
            }
        }

        /// <summary>
        /// Requests file info in pages of at most 10 starting at index i*10. For example, 25 files
        /// give groupCount 3 and requests (0,10), (10,10), (20,5). For 20 files the third group
        /// works out to 0 % 10 = 0, and the 1..10 check skips that empty request. A page that fails
        /// or comes back empty is skipped without logging, so the list can be shorter than
        /// fileCounts. A count of 0 or less returns an empty list.
        /// </summary>
        public List<DataLoggerFileInfo> GetDataLoggerFileInfos(int fileCounts)
        {
            lock (locker)
            {
                try
                {
                    List<DataLoggerFileInfo> fileInfos = new List<DataLoggerFileInfo>();
                    if (fileCounts > 0)
                    {
                        int groupCount = fileCounts / 10 + 1;

                        for (int i = 0; i < groupCount; i++)
                        {
                            int temp = (fileCounts - i * 10) / 10 > 0 ? 10 : ((fileCounts - i * 10) % 10);
                            if (temp >= 1 && temp <= 10)
                            {
                                iResponse<List<DataLoggerFileInfo>> ret = DeviceInstance.GetDataLoggerFileInfos(i * 10, temp);

                                if (ret.IsCorrect && ret.Result != null && ret.Result.Count > 0)
                                {
                                    foreach (var item in ret.Result)
                                    {
                                        fileInfos.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    return fileInfos;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return new List<DataLoggerFileInfo>();
                }
            }
        }

        /// <summary>
        /// Any exception returns a default-constructed DataLoggerStruct rather than null.
        /// </summary>
        public DataLoggerStruct GetDataLoggerStruct(DataLoggerFileInfo fileInfo)
        {
            lock (locker)
            {
                try
                {
                    return DeviceInstance.GetDataLoggerDatas(fileInfo);
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return new DataLoggerStruct();
                }
            }
        }

        /// <summary>
        /// The device call takes the start index first and the count second, which is the reverse
        /// of this method's parameter order. A failed response is logged and its Result is returned
        /// as is.
        /// </summary>
        public List<Selbera.Comm.Devices.DPCEX.LeakTestFileInfo> GetLeakTestFileInfos(int readCount, int readStart = 0)
        {
            lock (locker)
            {
                try
                {
                    iResponse<List<Selbera.Comm.Devices.DPCEX.LeakTestFileInfo>> ret = DeviceInstance.GetLeakTestFileInfos(readStart, readCount);
                    if (!ret.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(ret.GetContent(true, true)));
                    }
                    return ret.Result;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return new List<Selbera.Comm.Devices.DPCEX.LeakTestFileInfo>();
                }
            }
        }

        /// <summary>
        /// Any exception returns a default-constructed LeakTestStruct rather than null.
        /// </summary>
        public LeakTestStruct GetLeakTestDatas(Selbera.Comm.Devices.DPCEX.LeakTestFileInfo fileInfo)
        {
            lock (locker)
            {
                try
                {
                    return DeviceInstance.GetLeakTestDatas(fileInfo);
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    return new LeakTestStruct();
                }
            }
        }
        #endregion

        #endregion
        #endregion
    }

    /// <summary>
    /// G761A
    /// </summary>
    public class APC2Machine : BrareLia.IOComm.MachineBase
    {

        public int Port { get; set; }

        public string IP { get; set; }

        public APC2Device DeviceInstance { get; set; }

        /// <summary>
        /// APC2Machine's own lock object; ReadTemperature and GetTemperature lock on this instead.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// The socket connect timeout is set only when the settings object is SocketCommSettings.
        /// For any other settings type the cast yields null, the assignment throws, and the empty
        /// catch ignores it. PortName takes the two characters of location starting at index 8; for
        /// example, a location "ABCDEFGH12" gives "UPort12". A location shorter than 10 characters
        /// throws ArgumentOutOfRangeException from this constructor.
        /// </summary>
        public APC2Machine(int vid, int pid, string location)
        {
            moduleType = BizLogic.ModuleType.Inner_Pressure;
            this.DeviceInstance = new APC2Device((ushort)vid, (ushort)pid, location);
            try
            {
                ((this.DeviceInstance.CommInstance.Settings as SocketCommSettings)).SocketConnectTimeout = new TimeSpan(0, 0, 0, 0, BrareLia.NetConn.NetDeviceHelper.ResponseDelayMs);
            }
            catch { }
            this.DeviceInstance.Policy.RequestTimeOut = BrareLia.NetConn.NetDeviceHelper.RequestDelauMs; this.DeviceInstance.Policy.ReceiveIdleTimeOut = BrareLia.NetConn.NetDeviceHelper.ReceiveDelayMs;
            this.DeviceInstance.Policy.TryCount = BrareLia.NetConn.NetDeviceHelper.TryCount;
            this.PortName = "UPort" + location.Substring(8, 2);
            this.Location = location;
        }

        /// <summary>
        /// IPAddress.Parse throws FormatException on an invalid address, and that exception reaches
        /// the caller. This path sets no timeouts or retry policy, so the device keeps its own
        /// defaults.
        /// </summary>
        public APC2Machine(string IPx, int Portx)
        {
            moduleType = BizLogic.ModuleType.Inner_Pressure;
            this.DeviceInstance = new APC2Device(System.Net.IPAddress.Parse(IPx), Portx);
            this.PortName = IPx + ":" + Portx.ToString();
            this.IP = IPx; this.Port = Portx;
        }

        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = BizLogic.DeviceTypeEnum.APC2;
        }
        /// <summary>
        /// Closes the comm client first and then the device. Any exception is swallowed, so Dispose
        /// can be called on a half-built instance.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                this.DeviceInstance.CommInstance.Close();
                DeviceInstance.Close();
            }
            catch { }
        }

        /// <summary>
        /// Only a version string containing "APC2" is accepted. The model name then comes from the
        /// Model section of Data\DeviceConfig.ini under the startup path, and an empty value falls
        /// back to a fixed default name. A failed request or any other version text returns "".
        /// </summary>
        public override string GetSELVENOMachineType()
        {

            iResponse<string> ret = this.DeviceInstance.GetVersion();
            if (ret.IsCorrect && ret.Result.Contains("APC2"))
            {
                string modelName = BrareLia.Base.Utilities.ReadINIValue(System.Windows.Forms.Application.StartupPath + "\\Data\\DeviceConfig.ini", "Model", "APC2");
                if (modelName == "") return "Telveria761A";
                return modelName;
            }
            else
            {
                return "";
            }
        }
        public static int VID = 11801;
        public static int PID = 761;

        /// <summary>
        /// The first request only checks success. The returned text comes from a second
        /// GetSerialNumber request, with every single quote removed.
        /// </summary>
        internal override string ReadPressureCode()
        {
            iResponse<string> responseSerialNo = this.DeviceInstance.GetSerialNumber();
            string SN = string.Empty;
            if (responseSerialNo.IsCorrect)
            {
               return this.DeviceInstance.GetSerialNumber().Result.Replace("'", null);
            }
            else
            {
                return "";
            }          
        }
        /// <summary>
        /// Queries which external models, A and B, are online, and fetches the control range only
        /// for those that are. A model that is offline, or whose range request fails, is treated as
        /// PressureRange.Empty.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            iResponse<Selbera.Comm.Data.Common.OnOFFLineState> ret = DeviceInstance.GetPressureModelOnlineState(Selbera.Comm.Devices.APC2.Data.OnLinePressureModelType.ExternalA);
            iResponse<Selbera.Comm.Data.Common.OnOFFLineState> ret1 = DeviceInstance.GetPressureModelOnlineState(Selbera.Comm.Devices.APC2.Data.OnLinePressureModelType.ExternalB);
            PressureRange rangb, range;
            if (ret.IsCorrect && ret.Result == Selbera.Comm.Data.Common.OnOFFLineState.ONOFFLINE_ON_LINE)
            {
                var ret2 = DeviceInstance.GetControlPressureModelRange(Selbera.Comm.Devices.APC2.Data.PressureModel.ActualA);
                if (ret2.IsCorrect)
                    range = ret2.Result;
                else
                    range = PressureRange.Empty;
            }
            else
            {
                range = PressureRange.Empty;
            }
            if (ret1.IsCorrect && ret1.Result == Selbera.Comm.Data.Common.OnOFFLineState.ONOFFLINE_ON_LINE)
            {
                var ret2 = DeviceInstance.GetControlPressureModelRange(Selbera.Comm.Devices.APC2.Data.PressureModel.ActualB);
                if (ret2.IsCorrect)
                    rangb = ret2.Result;
                else
                    rangb = PressureRange.Empty;
            }
            else
            {
                rangb = PressureRange.Empty;
            }
            // The unit and upper limit prefer B and fall back to A, while the lower limit prefers
            // A and falls back to B; both limits are converted into the chosen unit. For example,
            // with A at 0..100 kPa and B at -100..700 kPa, the gauge gets 0 to 700 kPa.
            Unit unitRange = rangb.IsEmpty() ? range.Unit : rangb.Unit;
            gauge.RangeHigh = (rangb.IsEmpty() ? range.Upper : rangb.Upper).ToUnit(unitRange).Value;
            gauge.RangeLow = (range.IsEmpty() ? rangb.Lower : range.Lower).ToUnit(unitRange).Value;
            gauge.RangeUnit = unitRange.Display;
        }

        /// <summary>
        /// Unlike the DPCEX class, this returns the unit's Display text rather than its Symbol,
        /// joined as "value:unit".
        /// </summary>
        internal override string ReadPressure()
        {
            string tempPressure;
            iResponse<Selbera.Comm.Devices.APC2.Data.RoundedPressure> responsePressure = DeviceInstance.GetPressure(Selbera.Comm.Devices.APC2.Data.PressureModel.Actual);
            if (responsePressure.IsCorrect)
            {
                Selbera.Comm.Devices.APC2.Data.RoundedPressure pressure = responsePressure.Result;
                string pressureValue = pressure.pressure.Value.ToString();
                string pressureUnit = pressure.pressure.Unit.Display.ToString();
                tempPressure = pressureValue + ":" + pressureUnit;
                return tempPressure;
            }
            else
                return "";
        }
        internal override string ReadTemperature()
        {
            lock (this)
            {
                // AnalysisTemperature cleans Result in place and must run before Result is read.
                // The unit suffix is TemperatureUnit.C's enum name, not a device-supplied unit.
                iResponse<string> responsePressure = this.DeviceInstance.GetMoudelTemp();
                if (responsePressure.IsCorrect)
                {
                    AnalysisTemperature(responsePressure);
                    string temp = responsePressure.Result + ":" + TemperatureUnit.C.ToString();
                    return temp;
                }
                return "";
            }
        }
        /// <summary>
        /// Rewrites the response's Result itself, so both temperature readers see the cleaned text
        /// afterward. Only text starting with the fixed prefix is changed: the prefix, every "?"
        /// and every NUL are removed and the rest is trimmed. For example, "1:F:OTEMP: 23.5?"
        /// becomes "23.5". Other text, or null, is left untouched.
        /// </summary>
        private static void AnalysisTemperature(iResponse<string> realPressure)
        {
            if (realPressure.Result != null && realPressure.Result.StartsWith("1:F:OTEMP:"))
            {
                realPressure.Result = realPressure.Result.Replace("1:F:OTEMP:", "").Replace("?", "").Replace("\0", "").Trim();
            }
        }
        /// <summary>
        /// A failed response is logged but still cleaned and parsed. Any Result that does not parse
        /// as a double, including null, becomes 0 °C.
        /// </summary>
        public override Temperature GetTemperature()
        {
            lock (this)
            {
                iResponse<string> responsePressure = this.DeviceInstance.GetMoudelTemp();
                if (!responsePressure.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(responsePressure.GetContent(true, true)));
                }
                AnalysisTemperature(responsePressure);
                double value;
                if (!double.TryParse(responsePressure.Result, out value))
                {
                    value = 0;
                }
                return new Temperature(value, TemperatureUnit.C);
            }
        }

    }
}
