/*
 * Drives device discovery as a loop of rounds. Each round, GetAllPortDevicesWithoutExist probes
 * serial ports that are neither registered nor blacklisted and returns at most one recognized
 * machine. ComRealtimeScan then reads that machine's type, serial number, range and live values.
 * If all succeed, it calls MainForm.AddDevice and records the port in _ExistedPorts. ComStopPatrol
 * clears _IsRunning, which the loop and DelayTime check between sleeps, then waits up to about 100
 * ms for the loop to set _IsStopped. These flags are plain fields shared between the loop and the
 * caller that stops it.
 */
using System.Collections.Generic;
using System.Linq;
using Selbera.IO.USB;
using BrareLia.IOComm;
using BrareLia.DataAccess;
using BrareLia.Model;
using BrareLia.Module;
using System;
using Selbera.Comm.Devices.ATC.Data;

namespace BrareLia.BizLogic.ScanHelpers
{
    /// <summary>
    /// Background scan that polls the serial ports, identifies newly attached instruments and hands
    /// each one to the main form as a gauge.
    /// </summary>
    public class ComScan
    {
        /// <summary>
        /// Disposed by ComStopPatrol and by the probe's error path when non-null, and cleared when
        /// the scan loop exits.
        /// </summary>
        private MachineBase _Machine;
        /// <summary>
        /// Ports already registered are skipped both when probing and when building gauges, so each
        /// port is added only once while the scan runs.
        /// </summary>
        private List<string> _ExistedPorts = new List<string>();
        //用于存储已识别连接的机械的串口编号
        private List<string> _ExistedLocations = new List<string>();
        //用于存储已识别连接的机械的location
        private bool _IsRunning = false;
        //是否正在运行定时巡查活动
        private MainForm _MainForm = null;
        /// <summary>
        /// Starts true so that stopping before any scan has run does not wait.
        /// </summary>
        private bool _IsStopped = true;


        /// <summary>
        /// The form supplies the pause switch, the port blacklist and AddDevice; the loop reads it
        /// every round, so it has to be non-null.
        /// </summary>
        public ComScan(MainForm mainForm)
        {
            _MainForm = mainForm;
        }

        /// <summary>
        /// Replaced by a new port object for each unregistered port; only the PGC2 probe is built
        /// on it, while the other probes take the port name and baud rate and open the port
        /// themselves.
        /// </summary>
        private MySerialPort SerialPort { get; set; }

        /// <summary>
        /// 设备定时侦查活动
        /// </summary>

        public void ComRealtimeScan()
        {
            // Clearing _IsStopped here makes ComStopPatrol wait from this point until the loop
            // reaches its end.
            _IsRunning = true;
            _IsStopped = false;

            // The loop waits 500 ms before its first round and another 500 ms at the top of every
            // iteration, before it looks at the stop flag.
            System.Threading.Thread.Sleep(500);
            while (true)
            {
                System.Threading.Thread.Sleep(500);
                // This is the only exit from the loop; DelayTime and the per-machine check only
                // shorten a wait or a round.
                if (!_IsRunning)
                {
                    break;
                }
                // While discovery is paused the loop keeps polling every 500 ms but does not touch
                // the ports.
                if (!_MainForm.KeepToDisconver)
                {//保持侦查：点击了暂停侦查之后，不再侦查新设备的接入
                    continue;
                }
                try
                {
                    // The result comes only from ports not yet in _ExistedPorts; an empty list
                    // goes straight to the delay between rounds.
                    List<MachineBase> machines = GetAllPortDevicesWithoutExist();
                    if (machines.Count > 0)
                    {
                        // Every machine here has been probed and still holds its port; the finally
                        // block disposes it whether or not it becomes a gauge.
                        foreach (var machine in machines)
                        {
                                //进行设备接入时间调整
                            DelayTime(4);

                            if (!_ExistedPorts.Contains(machine.PortName))
                            {
                                try
                                {

                                    // The machine is asked for its type again even though the
                                    // probe already matched it; this string becomes GaugeType, and
                                    // an empty one drops the machine for this round.
                                    string machineType = machine.GetSELVENOMachineType();
                                    // A stop request during the type query ends this round; the
                                    // remaining machines are not read.
                                    if (!_IsRunning)
                                    {
                                        break;
                                    }
                                    if (!string.IsNullOrEmpty(machineType))
                                    {
                                        Gauge gauge = null;
                                        // Multi-module instruments carry their module list or
                                        // channel data in the gauge instead of a single pressure
                                        // reading.
                                        if (machine is IMultiModule)
                                        {
                                            // Every IMultiModule machine gets the subclass. Module
                                            // lists come from IMultiModuleOfMPC2 or IMulti760
                                            // machines, and channel readings come from IMulti660,
                                            // IMulti670, IMulti1210 or IMultiPCB machines. A
                                            // machine that implements more than one of these keeps
                                            // the value set by the last matching block.
                                            gauge = new GaugeWithMultiModule();
                                            if (machine is IMultiModuleOfMPC2)
                                            {
                                                (gauge as GaugeWithMultiModule).DeviceModules = (machine as IMultiModuleOfMPC2).GetDeviceModules();
                                            }
                                            if (machine is BrareLia.Module.IMulti760)
                                            {
                                                (gauge as GaugeWithMultiModule).DeviceModules = (machine as BrareLia.Module.IMulti760).GetDeviceModules();
                                            }

                                            // Para always holds three items in this order:
                                            // converted values, unit, channel list. Readers depend
                                            // on this order.
                                            if (machine is BrareLia.Module.IMulti660)
                                            {
                                                List<object> lstValues = new List<object>();

                                                AllElectricityData values = new AllElectricityData();

                                                AllElectricityData convertValues = new AllElectricityData();
                                                // °C is only the starting value; GetAllOnlineChnnels
                                                // assigns the device's unit through its out
                                                // parameter.
                                                string unit = "°C";
                                                List<T01ChannelItme> List = new List<T01ChannelItme>();

                                                // The helper reads the channels of the ATCMachine's
                                                // atc device, one call for the values and one for
                                                // the online channel list.
                                                T01ScanHelper scanHelper = new T01ScanHelper((machine as BrareLia.IOComm.ATCMachine).atc);
                                                //获取设当前通道的测量值

                                                if (!(scanHelper.GetAllChnnelsData(out convertValues) && scanHelper.GetAllOnlineChnnels(out List, out unit)))
                                                {
                                                    // The && stops at the first failed call; continue
                                                    // then leaves this machine, the finally block still
                                                    // disposes it, and the unregistered port is probed
                                                    // again next round.
                                                    continue;
                                                }

                                                // Raw channel values come in °C and are converted to
                                                // the unit the device reports.
                                                values = T01DataPicker.convertCtoUnit(convertValues, unit, List);

                                                //仿照T01的气压值显示处理过程，加入额外的参数来实现。
                                                lstValues.Add(values);
                                                lstValues.Add(unit);
                                                lstValues.Add(List);

                                                // Para is a list of object, so readers must cast
                                                // each item back by position: the converted data
                                                // object, the unit string, then the channel item
                                                // list.
                                                gauge.Para = lstValues;
                                            }

                                            if (machine is BrareLia.Module.IMulti670)
                                            {
                                                List<object> lstValues = new List<object>();

                                                // The ATCU library's data type is named in full
                                                // here, while the IMulti660 block uses the
                                                // AllElectricityData that this file's imports
                                                // resolve to.
                                                Selbera.Comm.Devices.ATCU.Data.AllElectricityData values = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();

                                                Selbera.Comm.Devices.ATCU.Data.AllElectricityData convertValues = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                                                string unit = "°C";
                                                List<RTCChannelItme> List = new List<RTCChannelItme>();

                                                // The RTC, UTC and PCB helpers take the machine's
                                                // DeviceInstance, unlike the IMulti660 helper, which
                                                // takes atc.
                                                RTCScanHelper scanHelper = new RTCScanHelper((machine as BrareLia.IOComm.RTCMachine).DeviceInstance);
                                                //获取设当前通道的测量值

                                                if (!(scanHelper.GetAllChannelsData(out convertValues) && scanHelper.GetAllOnlineChannels(out List, out unit)))
                                                {
                                                    // Same rule as the block above: a failed read skips
                                                    // this machine without adding it or recording its
                                                    // port.
                                                    continue;
                                                }

                                                values = RTCDataPicker.convertCtoUnit(convertValues, unit, List);

                                                //仿照RTC的气压值显示处理过程，加入额外的参数来实现。
                                                lstValues.Add(values);
                                                lstValues.Add(unit);
                                                lstValues.Add(List);

                                                gauge.Para = lstValues;
                                            }

                                            if (machine is BrareLia.Module.IMulti1210)
                                            {
                                                List<object> lstValues = new List<object>();

                                                Selbera.Comm.Devices.ATCU.Data.AllElectricityData values = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();

                                                Selbera.Comm.Devices.ATCU.Data.AllElectricityData convertValues = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                                                string unit = "°C";
                                                List<UTCChannelItme> List = new List<UTCChannelItme>();

                                                UTCScanHelper scanHelper = new UTCScanHelper((machine as BrareLia.IOComm.UTCMachine).DeviceInstance);
                                                //获取设当前通道的测量值

                                                if (!(scanHelper.GetAllChnnelsData(out convertValues) && scanHelper.GetAllOnlineChnnels(out List, out unit)))
                                                {
                                                    continue;
                                                }

                                                values = UTCDataPicker.convertCtoUnit(convertValues, unit, List);

                                                //仿照RTC的气压值显示处理过程，加入额外的参数来实现。
                                                lstValues.Add(values);
                                                lstValues.Add(unit);
                                                lstValues.Add(List);

                                                gauge.Para = lstValues;
                                            }

                                            if (machine is BrareLia.Module.IMultiPCB)
                                            {
                                                List<object> lstValues = new List<object>();

                                                // The PCB library supplies its own
                                                // AllElectricityData type; Para still follows the
                                                // three-item layout used by the other multi-module
                                                // blocks.
                                                Selbera.Comm.Devices.PCB.Data.AllElectricityData values = new Selbera.Comm.Devices.PCB.Data.AllElectricityData();

                                                Selbera.Comm.Devices.PCB.Data.AllElectricityData convertValues = new Selbera.Comm.Devices.PCB.Data.AllElectricityData();
                                                string unit = "°C";
                                                List<PCBChannelItme> List = new List<PCBChannelItme>();

                                                PCBScanHelper scanHelper = new PCBScanHelper((machine as BrareLia.IOComm.PCBMachine).DeviceInstance);
                                                //获取设当前通道的测量值

                                                if (!(scanHelper.GetAllChannelsData(out convertValues) && scanHelper.GetAllOnlineChannels(out List, out unit)))
                                                {
                                                    continue;
                                                }

                                                values = PCBDataPicker.convertCtoUnit(convertValues, unit, List);

                                                //区分PCB与其他气压计，取数和后续处理不是统一的地方。
                                                lstValues.Add(values);
                                                lstValues.Add(unit);
                                                lstValues.Add(List);

                                                gauge.Para = lstValues;
                                            }

                                        }
                                        else
                                        {
                                            // Single-channel machines get a plain Gauge, whose
                                            // live readings are taken further down.
                                            gauge = new Gauge();
                                        }

                                        // A gauge with no serial number is not registered, so the
                                        // port is probed again next round.
                                        gauge.SN = machine.ReadPressureCode();
                                        if (string.IsNullOrEmpty(gauge.SN))
                                        {
                                            continue;
                                        }
                                        // Both calls take the gauge by ref; the type is set even
                                        // when the RangeUnit check below then drops the machine.
                                        machine.ReadPressureRange(ref gauge);
                                        machine.SetGuageType(ref gauge);
                                        
                                        // An empty range unit means the range read failed; the
                                        // device is skipped and tried again later.
                                        if (string.IsNullOrEmpty(gauge.RangeUnit))
                                        {
                                            continue;
                                        }
                                        // Multi-module and TAU machines skip the live reading
                                        // check here; their data was gathered above or is read
                                        // elsewhere.
                                        if (machine is IMultiModule || machine is TAUMachine) { }
                                        else
                                        {
                                            // MPC and APC2 machines store a pressure reading only;
                                            // no temperature is read for them here.
                                            if (machine is MPCMachine)
                                            {
                                                gauge.RealPressure = machine.ReadPressure();
                                                // RealPressure is set as text and RealValue is
                                                // checked for NaN, so an unreadable pressure drops
                                                // the device for this round.
                                                if (double.IsNaN(gauge.RealValue))
                                                {
                                                    continue;
                                                }
                                            }
                                            else if (machine is APC2Machine)
                                            {
                                                gauge.RealPressure = machine.ReadPressure();
                                                if (double.IsNaN(gauge.RealValue))
                                                {
                                                    continue;
                                                }
                                            }
                                            else if (machine is PGC2Machine)
                                            {
                                                // All fields come from one structure read; each is
                                                // stored as "value:unit" and a NaN in any of them
                                                // skips the device.
                                                Selbera.Comm.Devices.PGC2.PressureStruct pressureStruct = (machine as PGC2Machine).ReadPressureStruct();
                                                if (!double.IsNaN(pressureStruct.Pressure.Value))
                                                {
                                                    gauge.RealPressure = Selbera.Domain.DataProcessing.DataConverter.DoubleToICString(pressureStruct.Pressure.Value) + ":" + pressureStruct.Pressure.Unit.Display;
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                                if (!double.IsNaN(pressureStruct.AtmPressure.Value))
                                                {
                                                    gauge.RealAtm = Selbera.Domain.DataProcessing.DataConverter.DoubleToICString(pressureStruct.AtmPressure.Value) + ":" + pressureStruct.AtmPressure.Unit.Display;
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                                if (!double.IsNaN(pressureStruct.Temperature.Value))
                                                {
                                                    gauge.RealTemperatureStr = Selbera.Domain.DataProcessing.DataConverter.DoubleToICString(pressureStruct.Temperature.Value) + ":" + pressureStruct.Temperature.Unit.Display;
                                                }
                                                else
                                                {
                                                    continue;
                                                }

                                                // Only non-S PGC2 models have a current channel, so
                                                // only they read the current range and value.
                                                if (!(machine as PGC2Machine).IsPGC2_S)
                                                {
                                                    (machine as PGC2Machine).ReadElectricityRange(ref gauge);
                                                    if (!double.IsNaN(pressureStruct.Electricity.Value))
                                                    {
                                                        gauge.RealElectricity = Selbera.Domain.DataProcessing.DataConverter.DoubleToICString(pressureStruct.Electricity.Value) + ":" + pressureStruct.Electricity.Unit.Display;
                                                    }
                                                    else
                                                    {
                                                        continue;
                                                    }
                                                }
                                            }
                                            else if (machine is DPG2Machine)
                                            {
                                                // DPG2 reads pressure, atmospheric pressure and
                                                // temperature like PGC2, but has no current step.
                                                Selbera.Comm.Devices.DPG2.PressureStruct pressureStruct = (machine as DPG2Machine).ReadPressureStruct();
                                                if (!double.IsNaN(pressureStruct.Pressure.Value))
                                                {
                                                    gauge.RealPressure = Selbera.Domain.DataProcessing.DataConverter.DoubleToICString(pressureStruct.Pressure.Value) + ":" + pressureStruct.Pressure.Unit.Display;
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                                if (!double.IsNaN(pressureStruct.AtmPressure.Value))
                                                {
                                                    gauge.RealAtm = Selbera.Domain.DataProcessing.DataConverter.DoubleToICString(pressureStruct.AtmPressure.Value) + ":" + pressureStruct.AtmPressure.Unit.Display;
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                                if (!double.IsNaN(pressureStruct.Temperature.Value))
                                                {
                                                    gauge.RealTemperatureStr = Selbera.Domain.DataProcessing.DataConverter.DoubleToICString(pressureStruct.Temperature.Value) + ":" + pressureStruct.Temperature.Unit.Display;
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                            else if(machine is MachineDPCEX_PTR)
                                            {
                                                // Pressure is read first, and a NaN value stops
                                                // before the temperature query; an empty temperature
                                                // string drops the machine as well.
                                                gauge.RealPressure = machine.ReadPressure();
                                                if (double.IsNaN(gauge.RealValue))
                                                {
                                                    continue;
                                                }
                                                gauge.RealTemperatureStr =machine.ReadTemperature();
                                                if (string.IsNullOrEmpty(gauge.RealTemperatureStr))
                                                {
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                // Any other machine type reads pressure and
                                                // temperature as text. For example, a NaN pressure
                                                // skips the temperature read, and an empty
                                                // temperature skips registration.
                                                gauge.RealPressure = machine.ReadPressure();
                                                if (double.IsNaN(gauge.RealValue))
                                                {
                                                    continue;
                                                }
                                                
                                                gauge.RealTemperatureStr = machine.ReadTemperature();
                                                if (string.IsNullOrEmpty(gauge.RealTemperatureStr))
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        // The port is recorded only after AddDevice, so a failure
                                        // before this point leaves the port open for a retry.
                                        gauge.Status = MeterStatus.Online;
                                        // The gauge keeps the machine object, its port and its
                                        // type string for the code that receives it through
                                        // AddDevice.
                                        gauge.MachineInstance = machine;
                                        gauge.PortName = machine.PortName;
                                        gauge.GaugeType = machineType;
                                        // Each accepted machine is handed over in its own one-item
                                        // list as soon as it passes, not batched per round.
                                        _MainForm.AddDevice(new List<Gauge> { gauge });

                                        _ExistedPorts.Add(gauge.PortName);
                                       
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception while reading one machine is logged and the
                                    // loop goes on with the next; the port stays unregistered and
                                    // is probed again.
                                    LogWrapper.Exception(ex);
                                }
                                finally
                                {
                                     // Runs even after the gauge is added, so gauges keep a
                                     // machine that has already been disposed and must reopen it
                                     // before use.
                                     machine.Dispose();
                                }
                            }
                        }
                    }
                        // 30 steps of 50 ms, about 1.5 s between rounds, ending early when a stop
                        // is requested.
                        DelayTime(30);

                }
                catch (Exception ex)
                {
                    // Anything thrown elsewhere in a round is logged and the loop carries on; only
                    // a cleared _IsRunning ends it.
                    LogWrapper.Exception(ex);
                }
            }

            // Reached only after a stop request; marking the loop as stopped lets ComStopPatrol
            // stop waiting.
            _Machine = null;
            _IsStopped = true;
        }
        /// <summary>
        /// 停止设备与定时侦查活动
        /// </summary>
        /// <returns>
        /// true:正常终止
        /// false:终止超时
        /// </returns>
        public bool ComStopPatrol()
        {

            try
            {
                // Clearing the flag asks the loop to end; the loop sees it only at its next flag
                // check.
                _IsRunning = false;
                bool result = true;
                // The wait polls every 10 ms and gives up once more than 100 ms have passed. For
                // example, if the loop is inside one of its 500 ms sleeps, the wait ends first and
                // the result is false, while the loop still stops later on its own.
                DateTime now = DateTime.Now;
                while (!_IsStopped)
                {
                    System.Threading.Thread.Sleep(10);
                    if ((DateTime.Now - now).TotalMilliseconds > 100)
                    {
                        result = false;
                        break;
                    }
                }

                // Disposed after the wait, whether the loop stopped or the wait timed out.
                if (_Machine != null)
                {
                    _Machine.Dispose();
                }
                return result;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }

            // Reached only after an exception was logged; callers see the same false as for a
            // timeout.
            return false;
        }
        /// <summary>
        /// 获取串口上所有未曾侦查过的设备 
        /// </summary> 
        /// <returns></returns>
        private List<MachineBase> GetAllPortDevicesWithoutExist()
        {
            List<MachineBase> machines = new List<MachineBase>();
            try
            {
                // Distinct makes each name appear once, so each port is probed at most once per
                // call.
                List<string> portNames = System.IO.Ports.SerialPort.GetPortNames().Distinct().ToList();
                if (_MainForm.SerialPortBlacklist != null && _MainForm.SerialPortBlacklist.Count > 0)
                {
                    // All is used only to visit every entry; the lambda returns true so no entry
                    // is skipped.
                    _MainForm.SerialPortBlacklist.All(t =>
                    {
                        if (portNames.Contains(t))
                        {
                            // Remove drops only the first match, which is enough because the names
                            // are already distinct.
                            portNames.Remove(t);
                        }
                        return true;
                    });
                }
                foreach (string portName in portNames)
                {
                    // TryParse sets baudRate to 0 when parsing fails, and the fallback below then
                    // replaces it.
                    int baudRate = 0;

                    // The configured baud rate is used for every probe on every port; if it is
                    // missing or not a number, 9600 is used.
                    if (!int.TryParse(SystemSet.Instance["IOBaudRate"], out baudRate))
                    {
                        baudRate = 9600;
                    }
                    
                    if (!_ExistedPorts.Contains(portName))
                    {//根据串口循环查找
                        
                        // Every probe uses no parity, 8 data bits and two stop bits.
                        SerialPort = new MySerialPort(portName, baudRate, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.Two);
                        #region PGC2
                        // Each probe creates a machine for this port, asks for its type string and
                        // keeps the machine on a match; a machine that does not match is disposed
                        // before the next probe is created.
                        PGC2Machine deviceInstance = new PGC2Machine(SerialPort);
                        string machineType = deviceInstance.GetSELVENOMachineType();
                        // The order of the probes matters: broad checks such as "PGC" or "MPC" in
                        // later probes would also match devices that an earlier probe handles.
                        if (machineType.Contains("PGC-HOST"))
                        {
                            // A blacklisted port is closed rather than returned; portNames was
                            // already filtered when the blacklist was non-empty, so this repeats
                            // that check.
                            if (_MainForm.SerialPortBlacklist.Contains(portName))
                            {
                                deviceInstance.Close();
                            }
                            else
                            {
                                machines.Add(deviceInstance);
                            }
                            // This break leaves the whole port loop, not just this port, so at
                            // most one new device is found per call and the rest wait for the next
                            // round.
                            break;
                        }
                        else
                        {
                            deviceInstance.Dispose();
                        }
                        #endregion PGC2

                        #region DPG
                        DPG2Machine DPGdeviceinstance = new DPG2Machine(portName, baudRate);
                        string dpgmachinetype = DPGdeviceinstance.GetSELVENOMachineType();
                        // A type containing "DPG V2" is claimed here; other names containing DPG
                        // go on to the Switch probe.
                        if (dpgmachinetype.Contains("DPG V2"))
                        {
                            if (_MainForm.SerialPortBlacklist.Contains(portName))
                            {
                                DPGdeviceinstance.Close();
                            }
                            else
                            {
                                machines.Add(DPGdeviceinstance);
                            }
                          
                            break;
                        }
                        else
                        {
                            DPGdeviceinstance.Dispose();
                        }
                        #endregion DPG

                        #region //EX
                        MachineDPCEX_PTR deviceinstance = new MachineDPCEX_PTR(portName, baudRate);
                        string DPCtype = deviceinstance.GetSELVENOMachineType();
                        if (DPCtype.Contains("DPC-EX"))
                        {
                            if (_MainForm.SerialPortBlacklist.Contains(portName))
                            {
                                deviceinstance.Close();
                            }
                            else
                            {
                                machines.Add(deviceinstance);
                            }

                            break;
                        }
                        else
                        {
                            deviceinstance.Dispose();
                        }
                        #endregion DPC-EX
                        #region Switch
                        // This probe accepts several model codes in the type string. For example,
                        // a string containing "681", or a plain "DPG" name, is claimed here, while
                        // any name containing "DPG2" is not.
                        SELVENO211273Machine switchmachine = new SELVENO211273Machine(portName, baudRate);

                        string switchType = switchmachine.GetSELVENOMachineType();
                        // Plain "DPG" matches here but names containing "DPG2" do not, so that
                        // type stays with the DPG probe.
                        if (switchType.Contains("211") || switchType.Contains("273") || switchType.Contains("681") || switchType.Contains("672")|| (switchType.Contains("DPG") && !switchType.Contains("DPG2")) || switchType.Contains("PGC"))
                        {
                            if (_MainForm.SerialPortBlacklist.Contains(portName))
                            {
                                switchmachine.Close();
                            }
                            else
                            {
                                machines.Add(switchmachine);
                            }
                          
                            break;
                        }else
                        {
                            switchmachine.Dispose();
                        }
                        #endregion Switch

                        #region MPC2
                        // MPC2 accepts only the listed full model names, checked with Contains
                        // like the other probes.
                        MPC2Machine multiModuleMachine = MPC2Machine.CreateSerialPort(portName, baudRate);

                        string multiModuleMachineType = multiModuleMachine.GetSELVENOMachineType();
                        if (multiModuleMachineType.Contains("Telveria793") || multiModuleMachineType.Contains("Telveria783")
                            || multiModuleMachineType.Contains("Telveria773") || multiModuleMachineType.Contains("ConST860(Liquid)")
                            || multiModuleMachineType.Contains("ConST860(Gas)") || multiModuleMachineType.Contains("ConST860(Micro)"))
                        {
                            if (_MainForm.SerialPortBlacklist.Contains(portName))
                            {
                                multiModuleMachine.Close();
                            }
                            else
                            {
                                machines.Add(multiModuleMachine);
                            }
                            break;
                        }
                        else
                        {
                            multiModuleMachine.Dispose();
                        }
                        #endregion 模块机

                        #region MPC
                        MPCMachine mpcMachine = MPCMachine.CreateSerialPort(portName, baudRate);

                        string mpcMachineType = mpcMachine.GetSELVENOMachineType();
                        // Any type string containing one of these codes, such as "P02" or "820",
                        // is taken as an MPC machine. A port that matches no probe is left out and
                        // probed again on the next call.
                        if (mpcMachineType.Contains("MPC") || mpcMachineType.Contains("P02") || mpcMachineType.Contains("820") || mpcMachineType.Contains("821") || mpcMachineType.Contains("822") || mpcMachineType.Contains("836")
                            || mpcMachineType.Contains("770") || mpcMachineType.Contains("780"))
                        {
                            if (_MainForm.SerialPortBlacklist.Contains(portName))
                            {
                                mpcMachine.Close();
                            }
                            else
                            {
                                machines.Add(mpcMachine);
                            }
                            break;
                        }
                        else
                        {
                            mpcMachine.Dispose();
                        }
                        #endregion MPC
                    }
                }

            }
            catch (Exception ex)
            {
                // Never set in this class, so after an error only logging takes place; machines
                // already collected are still returned.
                if (_Machine != null)
                {
                    _Machine.Dispose();
                }
                LogWrapper.Exception(ex);
            }
            // Empty when nothing matched, when the match was blacklisted, or when an exception
            // came before any match.
            return machines;
        }
        /// <summary>
        /// 延迟一段时间
        /// </summary>
        /// <param name="delayNum">延长的次数</param>
        /// <param name="delayMS">延长的时间</param>
        private void DelayTime(int delayNum,int delayMS = 50)
        {
            // Sleeps up to delayNum times delayMS and checks _IsRunning after each sleep.
            // DelayTime(4) with the default waits up to 200 ms, and a stop request ends the wait
            // early.
            for (int i = 0; i < delayNum; i++)
            {
                System.Threading.Thread.Sleep(delayMS);
                if (!_IsRunning)
                {
                    return;
                }
            }
        }
    }
}
