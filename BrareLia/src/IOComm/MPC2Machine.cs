/*
 * Wraps a device reached over a serial port or a socket and exposes its pressure reading, range,
 * serial number, model name and per-module state through the MachineBase overrides and the module
 * interfaces. A static factory builds the instance and its MPC2Base link, and most later queries
 * go through DeviceInstance under the shared locker, so threads issue one request sequence at a
 * time. Module work runs in two stages: GetDeviceModules decides from the reported model which
 * entries exist, then RefreshDeviceModulesValue reads a measurement for each working entry.
 * GetInnerPressureModule and GetUnionRange map slots to device modules and merge a module's
 * ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareLia.Model;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.MPC2;
using BrareLia.Base;
using Selbera.Comm.Data.Common;
using BrareLia.BizLogic;
using BrareLia.NetConn;
using Selbera.Domain.Mechanics;
using Selbera.Domain.DataProcessing;
using System.Net;
namespace BrareLia.IOComm
{
    /// <summary>
    /// MPC2设备
    /// </summary>
    public class MPC2Machine : MachineBase, IMultiModuleOfMPC2, IMultiModule
    {
        /// <summary>
        /// Serializes the device request sequences of this instance; GetDeviceModules takes it and
        /// then calls RefreshDeviceModulesValue, which takes it again, and this works because a C#
        /// lock is re-entrant on the same thread.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// 仪表3.0设备
        /// </summary>
        public MPC2Base DeviceInstance { get; set; }

        /// <summary>
        /// Module list exposed through the module interfaces; GetDeviceModules builds and returns
        /// its own list and does not read this property.
        /// </summary>
        public List<SingleModuleInformation> DeviceModules { get; set; }

        /// <summary>
        /// Initialize must run before MPC2Base is built, because the data bits, stop bits and
        /// parity passed to it come from the PortSetting that Initialize loads.
        /// </summary>
        public static MPC2Machine CreateSerialPort(string portName, int baudrate)
        {
            MPC2Machine Mpc2Instance = new MPC2Machine();
            Mpc2Instance.Initialize();
            Mpc2Instance.DeviceInstance = new MPC2Base(portName, baudrate,
                Mpc2Instance.PortSetting.DataBits, Mpc2Instance.PortSetting.StopBits, Mpc2Instance.PortSetting.Parity);
            // The write timeout of 1000 on the comm client is set only on this serial path; the
            // socket factory does not set it.
            Mpc2Instance.DeviceInstance.CommInstance.WriteTimeout = 1000;
            // Replaces the port number that Initialize copied from the shared settings, so
            // PortName names the port that was actually passed in.
            Mpc2Instance.PortName = portName;
            return Mpc2Instance;
        }

        /// <summary>
        /// Builds a socket instance without calling Initialize, so PortSetting is not loaded on
        /// this path.
        /// </summary>
        public static MPC2Machine CreateSocket(string IPx, int Portx)
        {
            MPC2Machine Mpc2Instance = new MPC2Machine();
            try
            {
                // IPAddress.Parse throws FormatException for text that is not an IP address; that
                // and any constructor exception are only logged, and execution continues to set
                // PortName.
                Mpc2Instance.DeviceInstance = new MPC2Base(IPAddress.Parse(IPx), Portx);
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
            // PortName is the address text and the port number joined by a colon.
            Mpc2Instance.PortName = IPx + ":" + Portx.ToString();
            return Mpc2Instance;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // Copies the application-wide port settings from MainForm; CreateSerialPort reads
            // DataBits, StopBits and Parity from them.
            PortSetting = MainForm.PortSetting;
            PortName = PortSetting.PortNumber;
        }

        /// <summary>
        /// 读取压力
        /// </summary>
        /// <returns></returns>
        internal override string ReadPressure()
        {
            // The single output-pressure request is made under the lock so it cannot interleave
            // with module queries from another thread.
            lock (locker)
            {
                try
                {
                    iResponse<Pressure> response = DeviceInstance.GetOutputPressure();

                    if (response.IsCorrect)
                    {
                        // Result is the converted value text, a colon, then the unit's display
                        // text.
                        string pressure = DataConverter.DoubleToICString(response.Result.Value) + ":" + response.Result.Unit.Display;
                        return pressure;
                    }

                    // An incorrect response and an exception both give an empty string; only the
                    // exception is logged.
                    return string.Empty;
                }
                catch (Exception exception)
                {
                    LogWrapper.Debug(exception.ToString());
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Only the inner module (MODULE0 or MODULE1, by model) and external A (MODULE3) are queried; any other module
        /// type leaves the range as PressureRange.Empty.
        /// </summary>
        internal override void ReadPressureRange(ref Gauge gauge)
        {
            lock (locker)
            {
                try
                {
                    // Starts as Empty, so a module type other than inner or external A, or a
                    // failed range query, still reaches the assignments below with the empty
                    // range.
                    PressureRange rangeOfGauge = PressureRange.Empty;
                    if (moduleType == ModuleType.Inner_Pressure)
                    {
                        // GetInnerPressureModule sends its own model query before this range
                        // request to choose MODULE0 or MODULE1.
                        var range = DeviceInstance.GetPressureModuleRange(GetInnerPressureModule());
                        if (range.IsCorrect)
                        {
                            // A response may hold several ranges; GetUnionRange merges them into
                            // one spanning the lowest lower bound and the highest upper bound.
                            rangeOfGauge = GetUnionRange(range.Result);
                        }
                    }
                    else if (moduleType == ModuleType.ExternalA)
                    {
                        var range = DeviceInstance.GetPressureModuleRange(PressureModule.MODULE3);
                        if (range.IsCorrect)
                        {
                            rangeOfGauge = GetUnionRange(range.Result);
                        }
                    }

                    // Any exception here or in the requests is swallowed by the empty catch;
                    // fields already assigned keep their new values and the rest keep their old
                    // ones.
                    gauge.RangeHigh = rangeOfGauge.Upper.Value;
                    gauge.RangeLow = rangeOfGauge.Lower.Value;
                    gauge.RangeUnit = rangeOfGauge.Unit.Display.ToString();
                }
                catch { }
            }
        }

        /// <summary>
        /// 读取仪表编码
        /// </summary>
        /// <returns></returns>
        internal override string ReadPressureCode()
        {
            lock (locker)
            {
                try
                {
                    // The serial number is returned as the device reported it; an incorrect
                    // response or an exception gives an empty string.
                    var response = DeviceInstance.GetSerialNumber();
                    if (response.IsCorrect)
                        return response.Result;
                }
                catch { }
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取仪表类型
        /// </summary>
        /// <returns></returns>
        public override string GetSELVENOMachineType()
        {
            lock (locker)
            {
                // Stays empty when the model query fails or throws, so an empty result means no
                // answer, while the localized unknown text means a model not handled below.
                string machineType = "";//默认类型
                try
                {
                    var response = DeviceInstance.GetDeviceModel();
                    if (response.IsCorrect)
                    {
                        var model = response.Result;
                        switch (model)
                        {
                            case DeviceModel.TWO_MODULE_OF_LIQUID:
                                // The profile is read again in each matched case; under the ADT
                                // setting each model group gets one fixed name, otherwise another
                                // fixed name.
                                if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT")
                                    machineType = "Telveria793";
                                else
                                    machineType = "ConST860(Liquid)";
                                break;
                            // All six models in this group share one name pair.
                            case DeviceModel.ONE_MODULE_OF_LIQUID:
                            case DeviceModel.ONE_MODULE_OF_GAS:
                            case DeviceModel.ONE_MODULE_OF_HIGH_GAS:
                            case DeviceModel.ONE_MODULE_OF_5M:
                            case DeviceModel.ONE_MODULE_OF_7C:
                                if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT")
                                    machineType = "Telveria783";
                                else
                                    machineType = "ConST860(Gas)";
                                break;
                            // These two models share a name pair here, while
                            // GetInnerPressureModule maps their inner slot to MODULE0 just like
                            // the single-module models.
                            case DeviceModel.TWO_MODULE_OF_60C:
                            case DeviceModel.TWO_MODULE_OF_OTHER:
                                if (Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "SoftwareAppType", "Type") == "ADT")
                                    machineType = "Telveria773";
                                else
                                    machineType = "ConST860(Micro)";
                                break;
                            default:
                                // Any model not listed above gets the localized "unknown" resource
                                // text.
                                machineType = LangService.Resources["unknown"];
                                break;
                        }
                    }
                    return machineType;
                }
                catch { return machineType; }
            }
        }

        /// <summary>
        /// Closes the device link without taking the lock; any exception from Close, including a
        /// NullReferenceException when no device was created, is ignored.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                DeviceInstance.Close();
            }
            catch { }
        }

        public override void SetGuageType(ref Gauge gauge)
        {
            // Only tags the gauge's device type; range and serial number come from the separate
            // Read methods.
            gauge.DeviceType = DeviceTypeEnum.MPC2;
        }
        /// <summary>
        /// Entries come in a fixed order: the inner slot first when the model has one, then
        /// external A, so index 0 is not always the inner module.
        /// </summary>
        public List<SingleModuleInformation> GetDeviceModules()
        {
            lock (locker)
            {
                try
                {
                    // Stays empty when the model query is incorrect; the refresh below then has
                    // nothing to read.
                    List<SingleModuleInformation> deviceModule = new List<SingleModuleInformation>();
                    var deviceModeResponse = DeviceInstance.GetDeviceModel();
                    if (deviceModeResponse.IsCorrect)
                    {
                        // This model keeps its inner sensor on MODULE1, the same module
                        // GetInnerPressureModule returns for any model outside its MODULE0 list.
                        if (deviceModeResponse.Result == DeviceModel.TWO_MODULE_OF_LIQUID)
                        {
                            var module1OnLineStateResponse = DeviceInstance.GetPressureModuleOnlineState(PressureModule.MODULE1);
                            // An online module gets a working entry even if its info query fails;
                            // it then lacks serial number and range until a refresh finds SN empty
                            // and fetches them.
                            if (module1OnLineStateResponse.IsCorrect && module1OnLineStateResponse.Result == OnOFFLineState.ON)
                            {
                                // The first argument is always true here, since this branch is
                                // entered only for ON.
                                SingleModuleInformation moduleItem = new SingleModuleInformation(module1OnLineStateResponse.Result == OnOFFLineState.ON, ModuleType.Inner_Pressure);
                                deviceModule.Add(moduleItem);
                                var module1ModuleInfoResponse = DeviceInstance.GetPressureModuleInfo(PressureModule.MODULE1);
                                if (module1ModuleInfoResponse.IsCorrect && module1ModuleInfoResponse.Result != null && module1ModuleInfoResponse.Result.Range != null)
                                {
                                    // Each info entry is projected to its PressureRange and
                                    // merged; for example entries 0 to 1 and -0.1 to 0.5 merge
                                    // into -0.1 to 1.
                                    var listRange = (module1ModuleInfoResponse.Result.Range)?.Select(r => r.Range).ToList();
                                    if (listRange != null && listRange.Count > 0)
                                    {
                                        var module1Range = GetUnionRange(listRange);
                                        // An empty merged range leaves the entry without serial
                                        // number or range.
                                        if (!module1Range.IsEmpty())
                                            moduleItem.UpdateModuleInfo(module1ModuleInfoResponse.Result.SerialNumber,
                                                module1Range.LowerValue,
                                                module1Range.UpperValue,
                                                module1Range.Unit.Display);
                                    }
                                }
                            }
                            else
                                deviceModule.Add(new SingleModuleInformation(false, ModuleType.Inner_Pressure));
                        }
                        // These models keep the inner sensor on MODULE0, matching the list in
                        // GetInnerPressureModule; a model in neither this list nor the one above
                        // gets no inner entry.
                        if (deviceModeResponse.Result == DeviceModel.ONE_MODULE_OF_LIQUID ||
                            deviceModeResponse.Result == DeviceModel.TWO_MODULE_OF_60C ||
                            deviceModeResponse.Result == DeviceModel.ONE_MODULE_OF_GAS ||
                            deviceModeResponse.Result == DeviceModel.ONE_MODULE_OF_HIGH_GAS ||
                            deviceModeResponse.Result == DeviceModel.ONE_MODULE_OF_5M ||
                            deviceModeResponse.Result == DeviceModel.TWO_MODULE_OF_OTHER ||
                            deviceModeResponse.Result == DeviceModel.ONE_MODULE_OF_7C)
                        {
                            // Same online check, info query and range merge as the branch above,
                            // applied to MODULE0.
                            var module1OnLineStateResponse = DeviceInstance.GetPressureModuleOnlineState(PressureModule.MODULE0);
                            if (module1OnLineStateResponse.IsCorrect && module1OnLineStateResponse.Result == OnOFFLineState.ON)
                            {
                                SingleModuleInformation moduleItem = new SingleModuleInformation(module1OnLineStateResponse.Result == OnOFFLineState.ON, ModuleType.Inner_Pressure);
                                deviceModule.Add(moduleItem);
                                var module1ModuleInfoResponse = DeviceInstance.GetPressureModuleInfo(PressureModule.MODULE0);
                                if (module1ModuleInfoResponse.IsCorrect && module1ModuleInfoResponse.Result != null && module1ModuleInfoResponse.Result.Range != null)
                                {
                                    var listRange = (module1ModuleInfoResponse.Result.Range)?.Select(r => r.Range).ToList();
                                    if (listRange != null && listRange.Count > 0)
                                    {
                                        var module1Range = GetUnionRange(listRange);
                                        if (!module1Range.IsEmpty())
                                            moduleItem.UpdateModuleInfo(module1ModuleInfoResponse.Result.SerialNumber,
                                                module1Range.LowerValue,
                                                module1Range.UpperValue,
                                                module1Range.Unit.Display);
                                    }
                                }
                            }
                            else
                                deviceModule.Add(new SingleModuleInformation(false, ModuleType.Inner_Pressure));
                        }
                        // External A on MODULE3 is checked for every model that answered the model
                        // query, so it is appended whether or not an inner entry was added.
                        var module2OnLineState = DeviceInstance.GetPressureModuleOnlineState(PressureModule.MODULE3);
                        if (module2OnLineState.IsCorrect && module2OnLineState.Result == OnOFFLineState.ON)
                        {
                            SingleModuleInformation module2Item = new SingleModuleInformation(module2OnLineState.Result == OnOFFLineState.ON, ModuleType.ExternalA);
                            deviceModule.Add(module2Item);
                            var module2ModuleInfoResponse = DeviceInstance.GetPressureModuleInfo(PressureModule.MODULE3);
                            if (module2ModuleInfoResponse.IsCorrect && module2ModuleInfoResponse.Result != null && module2ModuleInfoResponse.Result.Range != null)
                            {
                                var listRange = (module2ModuleInfoResponse.Result.Range)?.Select(r => r.Range).ToList();

                                if (listRange != null && listRange.Count > 0)
                                {
                                    var module1Range = GetUnionRange(listRange);
                                    if (!module1Range.IsEmpty())
                                        module2Item.UpdateModuleInfo(module2ModuleInfoResponse.Result.SerialNumber,
                                            module1Range.LowerValue,
                                            module1Range.UpperValue,
                                            module1Range.Unit.Display);
                                }
                            }
                        }
                        else
                            deviceModule.Add(new SingleModuleInformation(false, ModuleType.ExternalA));
                    }
                    // Fills the current value of each working entry before the list is returned;
                    // its boolean result is not used here.
                    RefreshDeviceModulesValue(deviceModule);
                    return deviceModule;
                }
                catch { return new List<SingleModuleInformation>(); }
            }
        }

        /// <summary>
        /// Returns true when at least one working, mapped module gave a non-empty measurement; each
        /// such entry receives the value, a comma and the unit display text, and each failed read
        /// receives "---,---".
        /// </summary>
        public bool RefreshDeviceModulesValue(List<SingleModuleInformation> Modules)
        {
            lock (locker)
            {
                try
                {
                    // Holds one flag per module actually read; skipped modules add none.
                    List<bool> result = new List<bool>();
                    foreach (var module in Modules)
                    {
                        // Entries marked not working keep their current text and are not read.
                        if (!module.IsWorking)
                            continue;
                        // Refreshing uses ConvertModuleTypeToPressureModule, which maps the inner
                        // module to MODULE0 or MODULE1 by model. Types with no mapping are skipped and record nothing
                        // in the result.
                        var type = ConvertModuleTypeToPressureModule(module.Type);
                        if (type == PressureModule.NONE)
                            continue;
                        // For the inner slot this measurement follows the extra model query made
                        // inside ConvertModuleTypeToPressureModule.
                        var pressure = DeviceInstance.GetPressureModuleMeasure(type);
                        if (pressure.IsCorrect && !pressure.Result.IsEmpty())
                        {
                            module.RefreshValueUnitAndState(pressure.Result.Value + "," + pressure.Result.Unit.Display);
                            bool needGetSN = false;
                            // Serial number and range are fetched only while SN is empty, so once
                            // SN holds a value later refreshes skip the extra request and the
                            // pause.
                            if (module.IsWorking && string.IsNullOrEmpty(module.SN))
                            {
                                needGetSN = true;
                            }
                            if (needGetSN)
                            {
                                // Pauses for one second while holding the lock before the info
                                // request, so other callers wait at least that long.
                                System.Threading.Thread.Sleep(1000);
                                var infoResponse = DeviceInstance.GetPressureModuleInfo(type);
                                if (infoResponse.IsCorrect && infoResponse.Result != null && infoResponse.Result.Range != null)
                                {
                                    var listRange = (infoResponse.Result.Range)?.Select(r => r.Range).ToList();
                                    if (listRange != null && listRange.Count > 0)
                                    {
                                        var module1Range = GetUnionRange(listRange);
                                        if (!module1Range.IsEmpty())
                                            module.UpdateModuleInfo(infoResponse.Result.SerialNumber,
                                                module1Range.LowerValue,
                                                module1Range.UpperValue,
                                                module1Range.Unit.Display);
                                    }
                                }
                            }

                            // A successful measurement counts as true even if the info fetch below
                            // it failed.
                            result.Add(true);
                        }
                        else
                        {
                            module.RefreshValueUnitAndState("---,---");
                            result.Add(false);
                        }
                    }
                    // All returns true on an empty list, so when no module was read, for example
                    // every entry not working or unmapped, every entry is set to "---,---" and
                    // false is returned.
                    if (result.All(m => !m))
                    {
                        foreach (var Module in Modules)
                        {
                            Module.RefreshValueUnitAndState("---,---");
                        }
                        return false;
                    }
                    return true;
                }
                catch
                {
                    // Any exception blanks every entry, including ones already refreshed in this
                    // pass, and reports false.
                    foreach (var Module in Modules)
                    {
                        Module.RefreshValueUnitAndState("---,---");
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Null or empty input gives PressureRange.Empty and a single entry is returned unchanged;
        /// otherwise, for example, 0 to 10 and -1 to 5 give -1 to 10.
        /// </summary>
        private PressureRange GetUnionRange(List<PressureRange> rangeList)
        {
            PressureRange range = PressureRange.Empty;
            if (rangeList != null && rangeList.Count() > 0)
            {
                if (rangeList.Count == 1)
                    return rangeList.FirstOrDefault();

                Pressure lower = Pressure.Empty;
                Pressure upper = Pressure.Empty;
                lower = rangeList[0].Lower;
                upper = rangeList[0].Upper;
                for (int i = 1; i < rangeList.Count(); i++)
                {
                    // The bounds may come from different entries, built from only the chosen lower
                    // and upper Pressure values.
                    if (rangeList[i].Lower < lower) lower = rangeList[i].Lower;
                    if (rangeList[i].Upper > upper) upper = rangeList[i].Upper;
                }
                range = new PressureRange(lower, upper);
            }
            return range;
        }

        /// <summary>
        /// Only inner and external A have a mapping; any other type gives NONE, which
        /// RefreshDeviceModulesValue skips.
        /// </summary>
        private PressureModule ConvertModuleTypeToPressureModule(ModuleType moduleType)
        {
            PressureModule module = PressureModule.NONE;
            switch (moduleType)
            {
                case ModuleType.Inner_Pressure:
                    module = GetInnerPressureModule();
                    break;
                case ModuleType.ExternalA:
                    module = PressureModule.MODULE3;
                    break;
            }
            return module;
        }

        /// <summary>
        /// Sends a model query on every call and takes no lock itself, so it relies on its callers
        /// holding the lock; a failed query or any model outside the list, such as
        /// TWO_MODULE_OF_LIQUID, gives MODULE1.
        /// </summary>
        private PressureModule GetInnerPressureModule()
        {
            var model = DeviceInstance.GetDeviceModel();
            if (model.IsCorrect &&
                (model.Result == DeviceModel.ONE_MODULE_OF_LIQUID ||
                 model.Result == DeviceModel.TWO_MODULE_OF_60C ||
                 model.Result == DeviceModel.ONE_MODULE_OF_GAS ||
                 model.Result == DeviceModel.ONE_MODULE_OF_HIGH_GAS ||
                 model.Result == DeviceModel.ONE_MODULE_OF_5M ||
                 model.Result == DeviceModel.TWO_MODULE_OF_OTHER ||
                 model.Result == DeviceModel.ONE_MODULE_OF_7C))
                return PressureModule.MODULE0;
            return PressureModule.MODULE1;
        }
    }
}
