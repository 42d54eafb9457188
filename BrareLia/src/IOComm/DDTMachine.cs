/*
 * Adapts a DDTDevice to the MachineBase interface by turning each device request into the strings,
 * Pressure values, Gauge fields, channel lists and dictionaries the base class works with. There
 * are two ways to build one: open a device by vid, pid and location, or wrap an existing
 * ICommClient. Both query a diagnostic profile to set Is_603 and then fill in the device policy's
 * request timeout, idle timeout and try count. Live readings and settings run under one private
 * lock, while the file-transfer helpers call the device without it. Most failures are logged
 * rather than thrown, and each method has its own fallback: an empty string, false, -1, null, an
 * empty collection, or the failed response's Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.DPC2;
using Selbera.Domain.Mechanics;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Model;
using Selbera.Comm.Core;
using Selbera.Domain;

namespace BrareLia.IOComm
{
    public class DDTMachine : MachineBase
    {
        /// <summary>
        /// Nothing in this class assigns this property, so Close and Dispose close the port only
        /// when it has been set from outside.
        /// </summary>
        public override MySerialPort SerialPort { get; set; }
        /// <summary>
        /// Set by either constructor; Open, Close and Dispose check it for null, while the other
        /// methods call it directly.
        /// </summary>
        public DDTDevice DeviceInstance { get; set; }
        /// <summary>
        /// ReadChannelList adds the ATM and TEMP channels only while this is true; InitDeviceModel
        /// overwrites the initial true whenever it runs.
        /// </summary>
        public bool Is_603 { get; set; } = true;
        /// <summary>
        /// Wrapped around the device requests so that two threads using the same instance never
        /// send requests at the same time; Open, Close, Dispose and the data-logger and leak-test
        /// file helpers run without it.
        /// </summary>
        private readonly object locker = new object();
        /// <summary>
        /// vid and pid are narrowed to ushort, so values above 65535 wrap; for example, 65536
        /// becomes 0.
        /// </summary>
        public DDTMachine(int vid, int pid, string location)
        {
            DeviceInstance = new DDTDevice((ushort)vid, (ushort)pid, location);
            // These steps run in order, so an exception from InitDeviceModel or Substring skips
            // the rest: PortName, Location and the policy values stay unset, the error is logged,
            // and the object is still constructed.
            try
            {
                // The diagnostic query runs before the policy lines below, so it uses the device
                // policy as it stood before the global timeouts and try count are applied.
                InitDeviceModel();
                // Takes the two characters at index 8 and 9, so a location shorter than ten
                // characters throws ArgumentOutOfRangeException into the catch; if those
                // characters are "03", PortName becomes "UPort03".
                string dev = location.Substring(8, 2);
                PortName = "UPort" + dev;
                Location = location;
                DeviceInstance.Policy.RequestTimeOut = GlobalParameters.RequestDelauMs;
                DeviceInstance.Policy.ReceiveIdleTimeOut = GlobalParameters.ReceiveDelayMs;
                DeviceInstance.Policy.TryCount = GlobalParameters.TryCount;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Reads the ReOpenandClose diagnostic profile and sets Is_603 true only when the response
        /// is correct and reports Open; a Close reply or a failed response leaves it false.
        /// </summary>
        private void InitDeviceModel()
        {
            Is_603 = false;
            var RP = DeviceInstance.GetDDTDiagnosticProfile(FeatureDDTEnum.ReOpenandClose);
            if (RP.IsCorrect)
            {
                if (RP.Result == OpenCloseState.Open)
                {
                    Is_603 = true;
                }
                else
                {
                    Is_603 = false;
                }
            }
        }

        /// <summary>
        /// Wraps an existing comm client, so PortName and Location are not set here, and the
        /// timeouts are fixed at 1000 and 500 instead of coming from GlobalParameters.
        /// </summary>
        public DDTMachine(ICommClient commInstance)
        {
            try
            {
                // The device is created inside the try, so if creation throws, DeviceInstance
                // stays null, InitDeviceModel and the policy lines are skipped, and Is_603 keeps
                // its initial true.
                DeviceInstance = new DDTDevice(commInstance);
                InitDeviceModel();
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
        /// Does nothing when DeviceInstance is null; there is no catch, so exceptions from the
        /// device's Open reach the caller.
        /// </summary>
        internal override void Open()
        {
            if (DeviceInstance != null)
            {
                DeviceInstance.Open();
            }
        }

        /// <summary>
        /// Closes the serial port before the device; both closes share one try, so a throw from the
        /// port close skips the device close and is only logged.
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
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Takes the lock so the existence check cannot interleave with another thread's request on
        /// the same device.
        /// </summary>
        public override bool IsExist()
        {
            lock (locker)
            {
                return DeviceInstance.IsExist();
            }
        }

        /// <summary>
        /// On a failed response the error content is logged, but ret.Result is still returned, so
        /// the caller gets whatever the failed response carries instead of an exception.
        /// </summary>
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                var ret = DeviceInstance.GetDiagnosticModel();
                if (!ret.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(ret.GetContent()));
                }
                return ret.Result;
            }
        }

        /// <summary>
        /// Stores the serial number in SerialNumber before returning it; the store also happens
        /// after a failed read, replacing the previous value with the failed response's Result.
        /// </summary>
        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                var ret = DeviceInstance.GetSerialNumber();
                if (!ret.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(ret.GetContent()));
                }
                SerialNumber = ret.Result;
                return SerialNumber;
            }
        }

        /// <summary>
        /// Sends the same GetMeasureValue request as GetPressure and ReadChannelValue but keeps
        /// only the atmosphere reading, turned into text.
        /// </summary>
        internal override string ReadPressure()
        {
            lock (locker)
            {

                var ret = DeviceInstance.GetMeasureValue();
                if (!ret.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(ret.GetContent()));
                    return string.Empty;
                }
                // The value is formatted as "value:unit"; a failed read gives an empty string.
                return string.Format("{0}:{1}", ret.Result.AtmosphereValue.Value, ret.Result.AtmosphereValue.Unit);
            }
        }
        /// <summary>
        /// Unlike ReadPressure, a failed read is only logged and ret.Result.AtmosphereValue is
        /// still read and returned, so the outcome depends on what the failed response holds.
        /// </summary>
        public override Pressure GetPressure()
        {
            lock (locker)
            {
                var ret = DeviceInstance.GetMeasureValue();
                if (!ret.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(ret.GetContent()));
                }
                return ret.Result.AtmosphereValue;
            }
        }

        /// <summary>
        /// Reads the atmosphere range, keeps it in PressureRange, then copies the upper and lower
        /// values and the unit's display text into the caller's gauge through ref; a failed read is
        /// logged but the copy still runs.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            lock (locker)
            {
                var ret = DeviceInstance.GetMeasureRange(DDTMeasureItem.AtmosphereValue);
                if (!ret.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(ret.GetContent()));
                }
                PressureRange = ret.Result.ATMConfig.ATMPConfig;

                gauge.RangeHigh = PressureRange.UpperValue;
                gauge.RangeLow = PressureRange.LowerValue;
                gauge.RangeUnit = PressureRange.Unit.Display;
            }
        }

        /// <summary>
        /// Returns the barosensor temperature in the same value:unit text form as ReadPressure, or
        /// an empty string when the read fails.
        /// </summary>
        internal override string ReadTemperature()
        {
            lock (locker)
            {
                var ret = DeviceInstance.GetDiagnosticBarosensorTemperature();
                if (!ret.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(ret.GetContent()));
                    return string.Empty;
                }
                return string.Format("{0}:{1}", ret.Result.Value, ret.Result.Unit);
            }
        }

        /// <summary>
        /// Only tags the gauge as DDT; it sends no request, so it takes no lock.
        /// </summary>
        public override void SetGuageType(ref Gauge gauge)
        {
            gauge.DeviceType = DeviceTypeEnum.DDT;
        }

        /// <summary>
        /// Returns true only when the lock state is read successfully and is Close; a failed read
        /// also returns false, so false cannot tell an unlocked device from an unreadable one.
        /// </summary>
        public override bool ReadZeroLockState()
        {
            lock (locker)
            {
                var val = DeviceInstance.GetLockState();
                if (val.IsCorrect)
                {
                    return (val.Result == OpenCloseState.Close);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Maps true to Close and false to Open, the same mapping ReadZeroLockState checks, but
        /// sends it through SetKeyboardState; returns whether the device accepted the request.
        /// </summary>
        public override bool SetZeroLockState(bool isLock)
        {
            lock (locker)
            {
                var val = isLock ? OpenCloseState.Close : OpenCloseState.Open;
                var res = DeviceInstance.SetKeyboardState(val);
                return res.IsCorrect;
            }
        }
        /// <summary>
        /// Closes in the reverse order of Close, device first and then the serial port, inside one
        /// try, so a throw from the device close skips the port close.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (DeviceInstance != null)
                {
                    DeviceInstance.Close();
                }
                if (SerialPort != null)
                {
                    SerialPort.Close();
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Always returns a new empty dictionary; no range is read from the device.
        /// </summary>
        public override Dictionary<LogIIChannelType, LogIIChannelRange> ReadChannelRange()
        {
            return new Dictionary<LogIIChannelType, LogIIChannelRange>();
        }
        /// <summary>
        /// Builds the list in a fixed order: ATM and TEMP first when Is_603 is set, then the
        /// channels for each measurement function the device reports, in the order it reports them.
        /// </summary>
        public override List<LogIIChannelType> ReadChannelList()
        {
            try
            {
                var item = new List<LogIIChannelType>();
                // These two channels are added before the lock and before any request, so they
                // appear even when the device reports no functions; any later exception still
                // drops them, because the catch returns a new empty list.
                if (this.Is_603)
                {
                    item.Add(LogIIChannelType.ATM);
                    item.Add(LogIIChannelType.TEMP);
                }
                lock (locker)
                {
                    // A failed configuration read is logged but does not stop the method; the null
                    // checks below decide whether any configured channels get added.
                    var measurConfig = DeviceInstance.GetMeasureFunction();

                    if (!measurConfig.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(measurConfig.GetContent()));
                    }
                    // The measurement is read here, and retried once on failure, because the
                    // temperature channels below are offered only when the device reports a
                    // display unit for that sensor.
                    var ret = DeviceInstance.GetMeasureValue();
                    if (!ret.IsCorrect)
                    {
                        ret = DeviceInstance.GetMeasureValue();
                    }
                    if (measurConfig != null && measurConfig.Result != null)
                    {
                        foreach (var config in measurConfig.Result)
                        {
                            // For RTD inputs the temperature channel needs a unit, while the ohm
                            // channel is always added; for thermocouple inputs the temperature and
                            // CJC channels need a unit, while the mV channel is always added. For
                            // example, TempSensorA with a null unit display yields only RTDA_OHM.
                            switch (config)
                            {
                                case DDTMeasureItem.None:
                                    break;
                                case DDTMeasureItem.TempSensorA:
                                    {
                                        if (ret.Result.RTDMeasureValueA.TempValueAndUnit.Unit.Display != null)
                                            item.Add(LogIIChannelType.RTDA);
                                        item.Add(LogIIChannelType.RTDA_OHM);
                                    }
                                    break;
                                case DDTMeasureItem.TempSensorB:
                                    {
                                        if (ret.Result.RTDMeasureValueB.TempValueAndUnit.Unit.Display != null)
                                            item.Add(LogIIChannelType.RTDB);
                                        item.Add(LogIIChannelType.RTDB_OHM);
                                    }
                                    break;
                                case DDTMeasureItem.TCSensorA:
                                    {
                                        if (ret.Result.TCMeasureValueA.ValueAndUnit.Unit.Display != null)
                                        {
                                            item.Add(LogIIChannelType.TCA);
                                            item.Add(LogIIChannelType.TCA_CJC);
                                        }
                                        item.Add(LogIIChannelType.TCA_MV);
                                    }
                                    break;
                                case DDTMeasureItem.TCSensorB:
                                    {
                                        if (ret.Result.TCMeasureValueB.ValueAndUnit.Unit.Display != null)
                                        {
                                            item.Add(LogIIChannelType.TCB);
                                            item.Add(LogIIChannelType.TCB_CJC);
                                        }
                                        item.Add(LogIIChannelType.TCB_MV);
                                    }
                                    break;
                                case DDTMeasureItem.AtmosphereTemperature:
                                    {
                                        item.Add(LogIIChannelType.DTM);
                                    }
                                    break;
                                case DDTMeasureItem.AtmosphereHumidityA:
                                    {
                                        item.Add(LogIIChannelType.EMHA);
                                    }
                                    break;
                                case DDTMeasureItem.AtmosphereHumidityB:
                                    {
                                        item.Add(LogIIChannelType.EMHB);
                                    }
                                    break;
                                case DDTMeasureItem.SensorPressureA:
                                    {
                                        item.Add(LogIIChannelType.EPMA);
                                    }
                                    break;
                                case DDTMeasureItem.SensorPressureB:
                                    {
                                        item.Add(LogIIChannelType.EPMB);
                                    }
                                    break;
                                // The difference items add no channel here, although
                                // ReadChannelValue fills DTM and EPM from the difference readings.
                                case DDTMeasureItem.DifferenceTemperature:
                                    break;
                                case DDTMeasureItem.DifferencePressure:
                                    break;
                            }

                        }
                    }
                    return item;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return new List<LogIIChannelType>();
            }
        }

        public override bool SetChannelList(List<LogIIChannelType> channelTypes)
        {
            return base.SetChannelList(channelTypes);
        }

        /// <summary>
        /// Returns one of three results: null when the measurement read fails twice, an empty
        /// dictionary when building the result throws, or otherwise twelve fixed channels plus up
        /// to six optional ones.
        /// </summary>
        public override Dictionary<LogIIChannelType, ValueAndUnit> ReadChannelValue()
        {
            lock (locker)
            {
                try
                {
                    Dictionary<LogIIChannelType, ValueAndUnit> dict = new Dictionary<LogIIChannelType, ValueAndUnit>();
                    var val = DeviceInstance.GetMeasureValue();
                    if (!val.IsCorrect)
                    {
                        // After a first failure the device is closed and the read is tried once
                        // more without reopening it here; only the second failure is logged, and
                        // it returns null.
                        DeviceInstance.Close();
                        val = DeviceInstance.GetMeasureValue();
                        if (!val.IsCorrect)
                        {
                            LogWrapper.Exception(new Exception(val.GetContent()));
                            return null;
                        }

                    }
                    var ret = val.Result;
                    // The fixed channels are added whether or not ReadChannelList offered them,
                    // and a missing unit symbol falls back to the symbol of Unit.unknown.
                    dict.Add(LogIIChannelType.TCA, new ValueAndUnit(ret.TCMeasureValueA.ValueAndUnit.Value,
                        ret.TCMeasureValueA.ValueAndUnit.Unit.Symbol ?? Unit.unknown.Symbol));
                    dict.Add(LogIIChannelType.TCB, new ValueAndUnit(ret.TCMeasureValueB.ValueAndUnit.Value,
                        ret.TCMeasureValueB.ValueAndUnit.Unit.Symbol ?? Unit.unknown.Symbol));
                    dict.Add(LogIIChannelType.RTDA, new ValueAndUnit(ret.RTDMeasureValueA.TempValueAndUnit.Value,
                        ret.RTDMeasureValueA.TempValueAndUnit.Unit.Symbol ?? Unit.unknown.Symbol));
                    dict.Add(LogIIChannelType.RTDB, new ValueAndUnit(ret.RTDMeasureValueB.TempValueAndUnit.Value,
                        ret.RTDMeasureValueB.TempValueAndUnit.Unit.Symbol ?? Unit.unknown.Symbol));
                    dict.Add(LogIIChannelType.DTM, new ValueAndUnit(ret.DifferenceTemperature.Value,
                        ret.DifferenceTemperature.Unit.Symbol ?? Unit.unknown.Symbol));

                    dict.Add(LogIIChannelType.EPMA, new ValueAndUnit(ret.PressureValueA.Value,
                        ret.PressureValueA.Unit.Symbol ?? Unit.unknown.Symbol));
                    dict.Add(LogIIChannelType.EPMB, new ValueAndUnit(ret.PressureValueB.Value,
                        ret.PressureValueB.Unit.Symbol ?? Unit.unknown.Symbol));
                    dict.Add(LogIIChannelType.EPM, new ValueAndUnit(ret.DifferencePressure.Value,
                        ret.DifferencePressure.Unit.Symbol ?? Unit.unknown.Symbol));

                    dict.Add(LogIIChannelType.ATM, new ValueAndUnit(ret.AtmosphereValue.Value,
                        ret.AtmosphereValue.Unit.Symbol ?? Unit.unknown.Symbol));
                    dict.Add(LogIIChannelType.TEMP, new ValueAndUnit(ret.AtmTemperature.Value,
                       ret.AtmTemperature.Unit.Symbol ?? Unit.unknown.Symbol));
                    // Both humidity units are overwritten on the response object before they are
                    // read; if that throws, the error is logged and the units reported by the
                    // device are kept.
                    try
                    {
                        ret.HumidityA.Unit = Unit.Parse(1375);
                        ret.HumidityB.Unit = Unit.Parse(1375);
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                    dict.Add(LogIIChannelType.EMHA, new ValueAndUnit(ret.HumidityA.Value,
                        ret.HumidityA.Unit.Symbol ?? Unit.unknown.Symbol));
                    dict.Add(LogIIChannelType.EMHB, new ValueAndUnit(ret.HumidityB.Value,
                        ret.HumidityB.Unit.Symbol ?? Unit.unknown.Symbol));

                    //TC1  温度传感器1
                    if (!string.IsNullOrEmpty(ret.TCMeasureValueA.CJCValueAndUnit.Unit.Symbol))
                        dict.Add(LogIIChannelType.TCA_CJC, new ValueAndUnit(ret.TCMeasureValueA.CJCValueAndUnit.Value,
                            ret.TCMeasureValueA.CJCValueAndUnit.Unit.Symbol ?? Unit.unknown.Symbol));
                    // The mV and ohm readings hold their unit as a plain string rather than a
                    // Unit, so the check is on that string, and a null or empty unit leaves the
                    // channel out.
                    if (!string.IsNullOrEmpty(ret.TCMeasureValueA.MvValueAndUnit.Unit))
                        dict.Add(LogIIChannelType.TCA_MV, new ValueAndUnit(ret.TCMeasureValueA.MvValueAndUnit.Value,
                            ret.TCMeasureValueA.MvValueAndUnit.Unit ?? Unit.unknown.Symbol));
                    //TC2 温度传感器2
                    if (!string.IsNullOrEmpty(ret.TCMeasureValueB.CJCValueAndUnit.Unit.Symbol))
                        dict.Add(LogIIChannelType.TCB_CJC, new ValueAndUnit(ret.TCMeasureValueB.CJCValueAndUnit.Value,
                            ret.TCMeasureValueB.CJCValueAndUnit.Unit.Symbol ?? Unit.unknown.Symbol));
                    if (!string.IsNullOrEmpty(ret.TCMeasureValueB.MvValueAndUnit.Unit))
                        dict.Add(LogIIChannelType.TCB_MV, new ValueAndUnit(ret.TCMeasureValueB.MvValueAndUnit.Value,
                            ret.TCMeasureValueB.MvValueAndUnit.Unit ?? Unit.unknown.Symbol));

                    //RTD/TR1  温度传感器1
                    if (!string.IsNullOrEmpty(ret.RTDMeasureValueA.OhmValueAndUnit.Unit))
                        dict.Add(LogIIChannelType.RTDA_OHM, new ValueAndUnit(ret.RTDMeasureValueA.OhmValueAndUnit.Value,
                            ret.RTDMeasureValueA.OhmValueAndUnit.Unit ?? Unit.unknown.Symbol));
                    //RTD/TR2  温度传感器2
                    if (!string.IsNullOrEmpty(ret.RTDMeasureValueB.OhmValueAndUnit.Unit))
                        dict.Add(LogIIChannelType.RTDB_OHM, new ValueAndUnit(ret.RTDMeasureValueB.OhmValueAndUnit.Value,
                            ret.RTDMeasureValueB.OhmValueAndUnit.Unit ?? Unit.unknown.Symbol));
                    return dict;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return new Dictionary<LogIIChannelType, ValueAndUnit>();
                }

            }
        }

        /// <summary>
        /// Returns -1 for both a failed response and an exception, so 0 means the device reported
        /// no files, while a negative value means the count is unknown.
        /// </summary>
        public int GetFileCount(DataManagerType managerType)
        {
            lock (locker)
            {
                try
                {
                    var ret = DeviceInstance.GetFileCount(managerType);
                    if (!ret.IsCorrect)
                    {
                        LogWrapper.Exception(new Exception(ret.GetContent()));
                        return -1;
                    }
                    return ret.Result;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    return -1;
                }
            }
        }

        /// <summary>
        /// Returns length.Result without checking IsCorrect and without a catch, so a failed
        /// request yields whatever Result holds, and exceptions reach the caller.
        /// </summary>
        public int GetFileDataLength(string fileGuid, DataManagerType dataType = DataManagerType.DataLogger,
            FileType fileType = FileType.Normal)
        {
            lock (locker)
            {
                var length = DeviceInstance.GetFileDataLength(dataType, fileType, fileGuid);
                return length.Result;
            }
        }

        /// <summary>
        /// Returns the request's success flag; a failure is logged, not thrown.
        /// </summary>
        public bool DeleteFileByGuid(string fileGuid, DataManagerType dataType = DataManagerType.DataLogger)
        {
            lock (locker)
            {
                var res = DeviceInstance.DeleteFile(dataType, fileGuid);
                if (!res.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(res.GetContent()));
                }
                return res.IsCorrect;
            }
        }

        /// <summary>
        /// Deletes every file of the given manager type, logging and returning false when the
        /// response is not correct.
        /// </summary>
        public bool DeleteAllFiles(DataManagerType managerType)
        {
            lock (locker)
            {
                var ret = DeviceInstance.DeleteAllFile(managerType);
                if (!ret.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(ret.GetContent()));
                }
                return ret.IsCorrect;
            }
        }

        /// <summary>
        /// Collects file infos in pages of at most five entries, without taking the lock; returns
        /// an empty list for a count of zero or less, or when any request throws.
        /// </summary>
        public List<DataLoggerFileInfo> GetDataLoggerFileInfos(int fileCounts)
        {
            try
            {
                List<DataLoggerFileInfo> dataLoggerFileInfos = new List<DataLoggerFileInfo>();
                if (fileCounts > 0)
                {
                    // Runs fileCounts / 5 + 1 pages. With 12 files, pages 0 and 1 read 5 entries
                    // each at offsets 0 and 5, and page 2 reads 12 - 10 = 2 at offset 10. With 10
                    // files, the third page computes 0, which the range check skips.
                    for (int page = 0; page < fileCounts / 5 + 1; page++)
                    {
                        int readCount = ((fileCounts - page * 5) / 5 > 0) ? 5 : (fileCounts - page * 5) % 5;
                        if (readCount >= 1 && readCount <= 5)
                        {
                            var dataLoggerResponse = DeviceInstance.GetDataLoggerInfos(page * 5, readCount);
                            // A failed or empty page is dropped without logging, so the returned
                            // list can be shorter than fileCounts.
                            if (dataLoggerResponse.IsCorrect)
                            {
                                if (dataLoggerResponse.Result != null && dataLoggerResponse.Result.Count > 0)
                                {
                                    foreach (var item in dataLoggerResponse.Result)
                                    {
                                        dataLoggerFileInfos.Add(item);
                                    }
                                }
                            }
                        }
                        // The 50 ms pause runs after every page, including skipped and failed
                        // ones, so n pages spend about 50·n ms sleeping.
                        System.Threading.Thread.Sleep(50);
                    }
                }
                return dataLoggerFileInfos;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return new List<DataLoggerFileInfo>();
            }
        }

        /// <summary>
        /// A failed response is logged but its Result is still returned; the empty list is returned
        /// only when an exception is thrown.
        /// </summary>
        public List<LeakTestFileInfo> GetLeakTestInfos(int startIndex, int readCount)
        {
            List<LeakTestFileInfo> leakTestFileInfos = new List<LeakTestFileInfo>();
            try
            {
                var ret = DeviceInstance.GetLeakTestInfos(startIndex, readCount);
                if (!ret.IsCorrect)
                {
                    LogWrapper.Exception(new Exception(ret.GetContent()));
                }
                return ret.Result;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return leakTestFileInfos;
            }
        }

        /// <summary>
        /// Returns a newly constructed DataLoggerStruct when the read throws, so the caller gets a
        /// default object instead of an exception.
        /// </summary>
        public DataLoggerStruct GetDataLoggerStruct(DataLoggerFileInfo fileInfo)
        {
            DataLoggerStruct dataLoggerStruct = new DataLoggerStruct();
            try
            {
                dataLoggerStruct = DeviceInstance.GetDataLoggerDatas(fileInfo);
                return dataLoggerStruct;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return dataLoggerStruct;
            }
        }

        /// <summary>
        /// Tries up to six reads of the same range from readDataStart. The first try asks for the
        /// caller's readDataLength; after a failed response, or a Result that
        /// Convert.FromBase64String rejects, later tries ask for 1024. If the caller passes 4096
        /// and the first try fails, tries two to six ask for 1024. On success the ref value is set
        /// back to the caller's value and the decoded bytes are returned; after six failures it
        /// returns null and readDataLength stays 1024.
        /// </summary>
        public List<byte> GetByteLoggerStruct(string id, int readDataStart, ref int readDataLength)
        {
            List<byte> dataByte = new List<byte>();
            int length = readDataLength;
            for (int i = 0; i < 6; i++)
            {
                var ret = DeviceInstance.GetFileData(DataManagerType.DataLogger, FileType.Normal, id, readDataStart, readDataLength);
                if (ret.IsCorrect)
                {
                    try
                    {
                        dataByte = Convert.FromBase64String(ret.Result).ToList();
                        readDataLength = length;
                        return dataByte;
                    }
                    catch
                    {
                        readDataLength = 1024;
                        continue;
                    }
                }
                else
                {
                    readDataLength = 1024;
                }
            }
            return null;
        }

        /// <summary>
        /// Fetches the data and then the image. If the image request throws, the data already read
        /// is returned without an image; if the data request throws, a new empty LeakTestStruct is
        /// returned.
        /// </summary>
        public LeakTestStruct GetLeakTestStruct(LeakTestFileInfo fileInfo)
        {
            LeakTestStruct leakTestStruct = new LeakTestStruct();
            try
            {
                leakTestStruct = DeviceInstance.GetLeakTestDatas(fileInfo);
                leakTestStruct.LeakTestImage = DeviceInstance.GetDataManagerImage(DataManagerType.LeakTest, fileInfo.Guid);
                return leakTestStruct;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return leakTestStruct;
            }
        }
    }
}
