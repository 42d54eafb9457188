/*
 * Wraps a DPC2 device handle behind the MachineBase interface so the rest of the program can read
 * pressure, temperature, live channel values and stored logger or leak-test files from it. Each
 * read forwards one or more requests to DeviceInstance, logs any response that is not IsCorrect
 * through LogWrapper, and turns the result into a string, a Gauge update, a dictionary or a list.
 * Many of these calls run inside lock(locker), so their request/response exchanges on the device
 * do not overlap across threads. The barometric module's online state is queried on every call in
 * ReadPressure and ReadPressureRange, but ReadChannelValue queries it once and caches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbera.Comm.Devices;
using Selbera.Domain;
using Selbera.Comm.Devices.DPC2;
using BrareLia.BizLogic;
using BrareLia.Base;
using BrareLia.Model;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Selbera.Comm.Core;
using BrareLia.NetConn;
using Selbera.Comm.Data.Common;

namespace BrareLia.IOComm
{
    public class DPC2Machine : MachineBase
    {
        #region MachineBase 成员
        public override MySerialPort SerialPort { get; set; }

        /// <summary>
        /// Device handle that every read and write below goes through; it is created by the
        /// constructors and may be null if construction threw.
        /// </summary>
        public DPC2Device DeviceInstance { get; set; }

        /// <summary>
        /// Cached online state of the barometric module: null until ReadChannelValue first queries
        /// it, then kept for the life of the instance, with a failed query stored as false.
        /// </summary>
        private bool? _bMPOnlineState { get; set; }

        /// <summary>
        /// Lock object shared by the device calls below so that their exchanges with DeviceInstance
        /// run one at a time.
        /// </summary>
        private readonly object locker = new object();
        #endregion

        /// <summary>
        /// Builds the device from USB ids and a location string, then applies the global timeout
        /// and retry policy. The characters at index 8 and 9 of location become the port suffix, so
        /// a location whose 9th and 10th characters are "03" gives PortName "UPort03". A location
        /// shorter than 10 characters throws in Substring; the exception is logged and PortName,
        /// Location and the policy stay unset, although DeviceInstance has already been created.
        /// </summary>
        public DPC2Machine(int vid, int pid, string location) {
            DeviceInstance = new DPC2Device((UInt16)vid, (UInt16)pid, location);
            try {
                string port = location.Substring(8, 2);
                this.PortName = "UPort" + port;
                this.Location = location;
                // The socket connect timeout is only changed when the client's settings are
                // SocketCommSettings; the TimeSpan constructor reads
                // NetDeviceHelper.ResponseDelayMs as milliseconds.
                var tempCommSettings=((IClient)DeviceInstance.CommInstance).Settings as SocketCommSettings;
                if (tempCommSettings != null) {
                    tempCommSettings.SocketConnectTimeout = new TimeSpan(0, 0, 0, 0, NetDeviceHelper.ResponseDelayMs);
                }
                this.DeviceInstance.Policy.RequestTimeOut = GlobalParameters.RequestDelauMs;
                this.DeviceInstance.Policy.ReceiveIdleTimeOut = GlobalParameters.ReceiveDelayMs;
                this.DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Wraps an existing comm client instead of creating one; request and receive-idle timeouts
        /// are fixed at 1000 and 500 rather than taken from GlobalParameters, and only the retry
        /// count is global.
        /// </summary>
        public DPC2Machine(ICommClient commInstance) {
            try {
                this.DeviceInstance = new DPC2Device(commInstance);
                this.DeviceInstance.Policy.RequestTimeOut = 1000;
                this.DeviceInstance.Policy.ReceiveIdleTimeOut = 500;
                this.DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Does nothing when the constructor failed to create DeviceInstance.
        /// </summary>
        internal override void Open() {
            if (this.DeviceInstance != null) {
                this.DeviceInstance.Open();
            }
        }

        /// <summary>
        /// Closes the serial port, if any, before the device; an exception from either is logged
        /// and not rethrown, so a failing port close also skips the device close.
        /// </summary>
        internal override void Close() {
            try {
                if (this.SerialPort != null) {
                    this.SerialPort.Close();
                }
                if (this.DeviceInstance != null) {
                    this.DeviceInstance.Close();
                }
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// The device is closed before the existence check runs, and both steps happen under the
        /// lock.
        /// </summary>
        public override bool IsExist() {
            lock (locker) {
                this.DeviceInstance.Close();
                return this.DeviceInstance.IsExist();
            }
        }

        /// <summary>
        /// Returns the diagnostic model string; when the response is not correct the error is
        /// logged and response.Result is still returned.
        /// </summary>
        public override string GetSELVENOMachineType() {
            lock (locker) {
                iResponse<string> response = this.DeviceInstance.GetDiagnosticModel();
                if (!response.IsCorrect) {
                    LogWrapper.Exception(new Exception(response.GetContent(true, true)));
                }
                return response.Result;
            }
        }

        /// <summary>
        /// Reads the serial number, stores it in SerialNumber and returns it; SerialNumber is
        /// overwritten even when the read fails, with whatever Result the failed response carries.
        /// </summary>
        internal override string ReadPressureCode() {
            lock (locker) {
                iResponse<string> response = this.DeviceInstance.GetSerialNumber();
                if (!response.IsCorrect) {
                    LogWrapper.Exception(new Exception(response.GetContent(true, true)));
                }
                this.SerialNumber = response.Result;
                return SerialNumber;
            }
        }

        internal override string ReadPressure() {
            lock (locker) {
                iResponse<OnOFFLineState> response = this.DeviceInstance.GetBMPOnlineState();
                // Returns an empty string when the barometric module is offline or its state
                // cannot be read. If the pressure read fails, the error is logged and an empty
                // string is returned too.
                if (response.IsCorrect && response.Result == OnOFFLineState.ON) {
                    iResponse<Pressure> pressure = this.DeviceInstance.GetDiagnosticBarosensor();
                    if (!pressure.IsCorrect) {
                        LogWrapper.Exception(new Exception(pressure.GetContent(true, true)));
                        return String.Empty;
                    }
                    // Value and unit are joined with a colon in their default string forms, as
                    // "{value}:{unit}".
                    return string.Format("{0}:{1}", pressure.Result.Value, pressure.Result.Unit);
                }
                else {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Fills the gauge range only when the barometric module reports ON; otherwise gauge is
        /// left untouched. The range is also kept in PressureRange for use after the call.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge) {
            lock (locker) {
                iResponse<OnOFFLineState> response = this.DeviceInstance.GetBMPOnlineState();
                if (response.IsCorrect && response.Result == OnOFFLineState.ON) {
                    iResponse<PressureRange> pressureRange = this.DeviceInstance.GetDiagnosticBarosensorRange();
                    if (!pressureRange.IsCorrect) {
                        LogWrapper.Exception(new Exception(pressureRange.GetContent(true, true)));
                    }
                    this.PressureRange = new PressureRange(pressureRange.Result.LowerValue, pressureRange.Result.UpperValue,
                        pressureRange.Result.Unit);
                    gauge.RangeHigh = this.PressureRange.UpperValue;
                    gauge.RangeLow = this.PressureRange.LowerValue;
                    gauge.RangeUnit = this.PressureRange.Unit.Display;
                }
            }
        }

        /// <summary>
        /// Unlike ReadPressure, the temperature is read without first checking the barometric
        /// module's state; a failed read logs and yields an empty string, otherwise "value:unit".
        /// </summary>
        internal override string ReadTemperature() {
            lock (locker) {
                iResponse<Temperature> response = this.DeviceInstance.GetDiagnosticBarosensorTemperature();
                if (!response.IsCorrect) {
                    LogWrapper.Exception(new Exception(response.GetContent(true, true)));
                    return String.Empty;
                }
                return string.Format("{0}:{1}", response.Result.Value, response.Result.Unit);
            }
        }

        /// <summary>
        /// Only tags the gauge as DPC2; no request is sent to the device.
        /// </summary>
        public override void SetGuageType(ref Gauge gauge) {
            gauge.DeviceType = DeviceTypeEnum.DPC2;
        }

        /// <summary>
        /// Returns true only when the device answers OpenCloseState.Close; an incorrect response
        /// and an Open state both give false.
        /// </summary>
        public override bool ReadZeroLockState() {
            lock (locker) {
                var rsp = DeviceInstance.GetLockState();
                if (rsp.IsCorrect) {
                    return rsp.Result == OpenCloseState.Close ? true : false;
                }
                else {
                    return false;
                }
            }
        }

        /// <summary>
        /// Maps isLock true to Close and false to Open and sends it through SetKeyboardState; the
        /// return value is only whether the device accepted the request, and nothing is logged on
        /// failure.
        /// </summary>
        public override bool SetZeroLockState(bool isLock) {
            lock (locker) {
                OpenCloseState state = isLock ? OpenCloseState.Close : OpenCloseState.Open;
                var rsp = DeviceInstance.SetKeyboardState(state);
                return rsp.IsCorrect;
            }
        }

        /// <summary>
        /// Closes only the device, not SerialPort as Close does; exceptions are logged and
        /// swallowed.
        /// </summary>
        public override void Dispose() {
            try {
                if (this.DeviceInstance != null) {
                    this.DeviceInstance.Close();
                }
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Returns a new empty dictionary on each call, so this machine reports no channel ranges.
        /// </summary>
        public override Dictionary<LogIIChannelType, LogIIChannelRange> ReadChannelRange() {
            return new Dictionary<LogIIChannelType, LogIIChannelRange>();
        }

        public override bool SetChannelList(List<LogIIChannelType> channelTypes) {
            return base.SetChannelList(channelTypes);
        }

        /// <summary>
        /// 读取通道值
        /// </summary>
        /// <returns>key：通道类型，value：读取到的通道值</returns>
        public Dictionary<LogIIChannelType, ResultValue> ReadChannelValue() {
            // Takes one live-data snapshot and turns each channel present in it into a ResultValue
            // keyed by channel type, leaving out values that come out NaN or infinite. Callers can
            // get three shapes back: null when no snapshot could be read, an empty dictionary when
            // any exception occurs during conversion, or the filled dictionary.
            lock (locker) {
                try {
                    Dictionary<LogIIChannelType, ResultValue> resultValue = new Dictionary<LogIIChannelType, ResultValue>();
                    // Only used as a holder for the barometric temperature before it is copied
                    // into the result.
                    var psStruct = new MeasureStruct();
                    var rspLiveData = this.DeviceInstance.GetLiveData();
                    // A null snapshot is retried once after closing the device; a second null is
                    // logged and null is returned.
                    if (rspLiveData == null) {
                        this.DeviceInstance.Close();
                        rspLiveData = this.DeviceInstance.GetLiveData();
                        if (rspLiveData == null) {
                            LogWrapper.Exception(new Exception("LiveData is null"));
                            return null;
                        }
                    }
                    var liveData = rspLiveData;
                    // The online state is queried only on the first call; later calls reuse
                    // _bMPOnlineState, so a module that was offline or unreadable at that moment
                    // keeps TEMP out of every later result from this instance.
                    if (!_bMPOnlineState.HasValue) {
                        var bMPOnlineState = this.DeviceInstance.GetBMPOnlineState();
                        if (bMPOnlineState.IsCorrect) {
                            _bMPOnlineState = bMPOnlineState.Result == OnOFFLineState.ON;
                        }
                        else {
                            _bMPOnlineState = false;
                        }
                    }
                    if (_bMPOnlineState.HasValue && _bMPOnlineState.Value) {
                        // TEMP is added only when the diagnostic temperature read succeeds; a
                        // failed read just omits the key.
                        var diagTemp = this.DeviceInstance.GetDiagnosticBarosensorTemperature();
                        if (diagTemp.IsCorrect) {
                            psStruct.AtmTemperature = diagTemp.Result;
                            resultValue.Add(LogIIChannelType.TEMP, new ResultValue(psStruct.AtmTemperature.Value, psStruct.AtmTemperature.Unit));
                        }
                    }

                    // The ACM, DPM, TC and RTD sections are skipped when null. ElectricM and the
                    // two external pressure sections are read without a null check, so a missing
                    // one throws, is caught below and makes the whole result empty.
                    if (liveData.ACM_Ch != null) {
                        var acmValue = GetValueAndUnitByChannel(liveData.ACM_Ch.Data);
                        if (!double.IsNaN(acmValue.Value) && !double.IsInfinity(acmValue.Value))
                            resultValue.Add(LogIIChannelType.ACM, acmValue);
                    }

                    var emElecValue = GetValueAndUnitByChannel(liveData.ElectricM.Data);
                    if (!double.IsNaN(emElecValue.Value) && !double.IsInfinity(emElecValue.Value))
                        resultValue.Add(LogIIChannelType.EM_ELEC, emElecValue);

                    var epmAValue = GetValueAndUnitByChannel(liveData.PressureExternalA.Data);
                    if (!double.IsNaN(epmAValue.Value) && !double.IsInfinity(epmAValue.Value))
                        resultValue.Add(LogIIChannelType.EPMA, epmAValue);

                    var epmBValue = GetValueAndUnitByChannel(liveData.PressureExternalB.Data);
                    if (!double.IsNaN(epmBValue.Value) && !double.IsInfinity(epmBValue.Value))
                        resultValue.Add(LogIIChannelType.EPMB, epmBValue);

                    if (liveData.Pressure_Diff != null) {
                        var dpmValue = GetValueAndUnitByChannel(liveData.Pressure_Diff.Data);
                        if (!double.IsNaN(dpmValue.Value) && !double.IsInfinity(dpmValue.Value))
                            resultValue.Add(LogIIChannelType.DPM, dpmValue);
                    }

                    if (liveData.TC_Temperature != null) {
                        var tcaValue = GetValueAndUnitByChannel(liveData.TC_Temperature.Data);
                        if (!double.IsNaN(tcaValue.Value) && !double.IsInfinity(tcaValue.Value))
                            resultValue.Add(LogIIChannelType.TCA, tcaValue);
                    }

                    if (liveData.RTD_Temperature != null) {
                        var rtdaValue = GetValueAndUnitByChannel(liveData.RTD_Temperature.Data);
                        if (!double.IsNaN(rtdaValue.Value) && !double.IsInfinity(rtdaValue.Value))
                            resultValue.Add(LogIIChannelType.RTDA, rtdaValue);
                    }

                    // Device unit id 2021 is replaced by 1148 and 2023 by 1154 before Unit.Parse,
                    // and any other id is parsed as received; GetValueAndUnitByChannel applies the
                    // same remap to pressure channels.
                    int newUnitId = liveData.Atmosphere.UnitId;
                    if (liveData.Atmosphere.UnitId == 2021) newUnitId = 1148;
                    else if (liveData.Atmosphere.UnitId == 2023) newUnitId = 1154;

                    // The atmosphere value is rounded to Value_Decimal places by formatting and
                    // parsing it back: Value 101.3257 with Value_Decimal 2 formats as "101.33" and
                    // parses to 101.33. ATM is always added and, unlike the channels, is not
                    // filtered for NaN.
                    var atm = new ResultValue()
                    {
                        Value = double.Parse(string.Format("{0:F" + liveData.Atmosphere.Value_Decimal.ToString() + "}", liveData.Atmosphere.Value)),
                        Unit = Unit.Parse(newUnitId),
                    };
                    resultValue.Add(LogIIChannelType.ATM, atm);
                    return resultValue;
                }
                catch (Exception ex) {
                    LogWrapper.Exception(ex);
                    return new Dictionary<LogIIChannelType, ResultValue>();
                }
            }
        }

        /// <summary>
        /// Chooses value and unit by testing the channel's runtime type in a fixed order, and
        /// returns NaN with no unit when no branch applies, which the caller then drops. The
        /// sensor, TC and HART checks are only reached when the object is an LDEle_Channel; switch
        /// and pressure channels are only tested when it is not.
        /// </summary>
        private ResultValue GetValueAndUnitByChannel(Selbera.Comm.Devices.DPC2.PB.LDBaseChannel lDBaseChannel) {
            ResultValue value = new ResultValue();
            value.Value = Double.NaN;
            var eleChannel = lDBaseChannel as Selbera.Comm.Devices.DPC2.PB.LDEle_Channel;
            if (eleChannel == null) {
                var switchChannel = lDBaseChannel as Selbera.Comm.Devices.DPC2.PB.LDSwitch_Channel;
                if (switchChannel != null) {
                    // A switch channel yields 1 when its status is Open and 0 for any other
                    // status, with unit "SW".
                    value.Value = switchChannel.Current_Status == Selbera.Comm.Devices.DPC2.PB.SwitchStatus.Open ? 1 : 0;
                    value.Unit = Unit.Parse("SW");
                    return value;
                }
                else {
                    var pressureSensorChannel = lDBaseChannel as Selbera.Comm.Devices.DPC2.PB.LDPressure_Channel;
                    if (pressureSensorChannel != null) {
                        // Pressure values are rounded to PV.Value_Decimal places, and their unit
                        // id goes through the same 2021 and 2023 remap as the atmosphere value.
                        value.Value = double.Parse(string.Format("{0:F" + pressureSensorChannel.PV.Value_Decimal.ToString() + "}", pressureSensorChannel.PV.Value));
                        int newUnitId = pressureSensorChannel.PV.UnitId;
                        if (pressureSensorChannel.PV.UnitId == 2021) newUnitId = 1148;
                        else if (pressureSensorChannel.PV.UnitId == 2023) newUnitId = 1154;
                        value.Unit = Unit.Parse(newUnitId);
                        return value;
                    }
                    return value;
                }
            }
            else {
                var sensorChannel = lDBaseChannel as Selbera.Comm.Devices.DPC2.PB.LDSensor_Channel;
                if (sensorChannel != null) {
                    // TC channels are tested before HART channels; a sensor channel that is
                    // neither of the two uses its sensor PV.
                    var tcChannel = lDBaseChannel as Selbera.Comm.Devices.DPC2.PB.LDTC_Channel;
                    if (tcChannel != null) {
                        value.Value = double.Parse(string.Format("{0:F" + tcChannel.PV.Value_Decimal.ToString() + "}", tcChannel.PV.Value));
                        value.Unit = Unit.Parse(tcChannel.PV.UnitId);
                        return value;
                    }
                    else {
                        var hartChannel = lDBaseChannel as Selbera.Comm.Devices.DPC2.PB.LDHart_Channel;
                        if (hartChannel != null) {
                            // A HART channel without PV keeps the NaN default, so the caller
                            // leaves it out of the result.
                            if (hartChannel.PV != null) {
                                value.Value = double.Parse(string.Format("{0:F" + hartChannel.PV.Value_Decimal.ToString() + "}", hartChannel.PV.Value));
                                value.Unit = Unit.Parse(hartChannel.PV.UnitId);
                            }
                            return value;
                        }
                        else {
                            value.Value = double.Parse(string.Format("{0:F" + sensorChannel.PV.Value_Decimal.ToString() + "}", sensorChannel.PV.Value));
                            value.Unit = Unit.Parse(sensorChannel.PV.UnitId);
                            return value;
                        }
                    }
                }
                else {
                    // An LDEle_Channel that is not a sensor channel uses its own PV, rounded in
                    // the same way.
                    value.Value = double.Parse(string.Format("{0:F" + eleChannel.PV.Value_Decimal.ToString() + "}", eleChannel.PV.Value));
                    value.Unit = Unit.Parse(eleChannel.PV.UnitId);
                    return value;
                }
            }
        }
     

        /// <summary>
        /// 启用校准仪模式
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetCalibratorMode(bool value) {
            // Returns whether the device accepted the mode change, and a rejected request is also
            // logged.
            lock (this) {
                var rs = this.DeviceInstance.SetCalibratorMode(value);
                if (!rs.IsCorrect) {
                    LogWrapper.Exception(new Exception(rs.GetContent(true, true)));
                }
                return rs.IsCorrect;
            }
        }


        /// <summary>
        /// 获取文件数量信息
        /// </summary>
        /// <param name="managerType"></param>
        /// <returns></returns>
        public int GetFileCount(DataManagerType managerType) {
            lock (locker) {
                var rs = this.DeviceInstance.GetFileCount(managerType);
                return rs.Result;
            }
        }

        /// <summary>
        /// 获取文件数据长度
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="fileType"></param>
        /// <param name="fileGuid"></param>
        /// <returns>返回文件数据长度</returns>
        public int GetFileDataLength(string fileGuid, DataManagerType dataType = DataManagerType.DataLogger, FileType fileType = FileType.Plain) {
            // fileGuid comes first so the manager and file type can default to DataLogger and
            // Plain.
            lock (locker) {
                var rs = this.DeviceInstance.GetFileDataLength(dataType, fileType, fileGuid);
                return rs.Result;
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileGuid"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public bool DeleteFileByGuid(string fileGuid, DataManagerType dataType = DataManagerType.DataLogger) {
            // Returns whether the device accepted the deletion; a refusal is logged, following the
            // same pattern as DeleteAllFiles.
            lock (locker) {
                var rs = this.DeviceInstance.DeleteFile(dataType, fileGuid);
                if (!rs.IsCorrect) {
                    LogWrapper.Exception(new Exception(rs.GetContent(true, true)));
                }
                return rs.IsCorrect;
            }
        }

        public bool DeleteAllFiles(DataManagerType managerType) {
            lock (locker) {
                var rs = this.DeviceInstance.DeleteAllFile(managerType);
                if (!rs.IsCorrect) {
                    LogWrapper.Exception(new Exception(rs.GetContent(true, true)));
                }
                return rs.IsCorrect;
            }
        }




        /// <summary>
        /// 获取文件信息（不包含具体数据）
        /// </summary>
        /// <param name="fileCounts"></param>
        /// <param name="startIndex"></param>
        public List<DataLoggerFileInfo> GetDataLoggerFileInfos(int fileCounts, int startIndex = 0) {
            // Reads file entries in batches of at most 10, each starting at the number of entries
            // already collected, until fileCounts have been read. For fileCounts 23 the requests
            // are (0,10), (10,10) and (20,3); then readCounts is 0 and the loop ends. A 100 ms
            // pause follows each batch, and any exception inside the loop stops reading and
            // returns what was collected.
            try {
                List<DataLoggerFileInfo> dataLoggerFileInfos = new List<DataLoggerFileInfo>();
                while (true) {
                    try {
                        int readCounts = (fileCounts - dataLoggerFileInfos.Count > 10) ? 10 : (fileCounts - dataLoggerFileInfos.Count);
                        if (readCounts == 0)
                            break;
                        var rs = this.DeviceInstance.GetDataLoggerInfos(dataLoggerFileInfos.Count, readCounts);
                        if (!rs.IsCorrect) {
                            LogWrapper.Exception(new Exception(rs.GetContent(true, true)));
                        }
                        // When a batch comes back empty, one entry is requested instead. If that
                        // also comes back empty or fails, reading stops and the entries collected
                        // so far are returned.
                        if (rs == null || rs.Result == null || rs.Result.Count == 0) {
                            readCounts = 1;
                            rs = this.DeviceInstance.GetDataLoggerInfos(dataLoggerFileInfos.Count, readCounts);
                        }
                        if (rs == null || rs.Result == null || rs.Result.Count == 0)
                            break;
                        dataLoggerFileInfos.AddRange(rs.Result);
                        System.Threading.Thread.Sleep(100);
                    }
                    catch (Exception ex) {
                        LogWrapper.Exception(ex);
                        break;
                    }
                }
                return dataLoggerFileInfos;
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
                return new List<DataLoggerFileInfo>();
            }
        }

        /// <summary>
        /// 获取泄漏测试日志信息
        /// </summary>
        /// <returns></returns>
        public List<LeakTestFileInfo> GetLeakTestInfos(int startIndex, int readCount) {
            // An incorrect response is logged and its Result is still returned; the empty list is
            // returned only when an exception is thrown.
            List<LeakTestFileInfo> leakTestFileInfos = new List<LeakTestFileInfo>();
            try {
                var rs = this.DeviceInstance.GetLeakTestInfos(startIndex, readCount);
                if (!rs.IsCorrect) {
                    LogWrapper.Exception(new Exception(rs.GetContent(true, true)));
                }
                return rs.Result;
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
                return leakTestFileInfos;
            }
        }

        public DataLoggerStruct GetDataLoggerStruct(DataLoggerFileInfo fileInfo) {
            DataLoggerStruct dataLoggerStruct = new DataLoggerStruct();
            try {
                // If reading throws, the exception is logged and the empty DataLoggerStruct
                // created above is returned.
                dataLoggerStruct = this.DeviceInstance.GetDataLoggerDatas(fileInfo);
                return dataLoggerStruct;
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
                return dataLoggerStruct;
            }
        }


        public LeakTestStruct GetLeakTestStruct(LeakTestFileInfo fileInfo) {
            LeakTestStruct leakTestStruct = new LeakTestStruct();
            try {
                // The file data is read before the image; if the image request throws, the struct
                // already read is returned without LeakTestImage.
                leakTestStruct = this.DeviceInstance.GetLeakTestDatas(fileInfo);
                leakTestStruct.LeakTestImage = this.DeviceInstance.GetDataManagerImage(DataManagerType.LeakTest, fileInfo.Guid);
                return leakTestStruct;
            }
            catch (Exception ex) {
                LogWrapper.Exception(ex);
                return leakTestStruct;
            }
        }

        /// <summary>
        /// 获取具体的数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="readDataStart"></param>
        /// <param name="readDataLength"></param>
        /// <returns></returns>
        public List<byte> GetByteLoggerStruct(string id, int readDataStart, ref int readDataLength) {
            // Tries up to 6 reads of the byte range, each returning Base64 text that is decoded
            // into a byte list. After a failed request or undecodable text, readDataLength is set
            // to 1024 for the remaining tries, and because it is a ref parameter the caller sees
            // that length afterwards. For example, a call with 4096 whose first try fails
            // continues with 1024; after 6 failures null is returned.
            List<byte> list = new List<byte>();
            int readDataCount = readDataLength;
            //试读6次,如果不对换长度试
            for (int i = 0; i < 6; i++) {
                var rs = this.DeviceInstance.GetFileData(DataManagerType.DataLogger, FileType.Plain, id, readDataStart, readDataLength);
                if (rs.IsCorrect) {
                    try {
                        list = Convert.FromBase64String(rs.Result).ToList();
                        return list;
                    }
                    catch {
                        readDataLength = 1024;
                        continue;
                    }
                }
                else {
                    readDataLength = 1024;
                }
            }
            return null;
        }
    }
}
