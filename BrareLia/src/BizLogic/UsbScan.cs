/*
 * Polls the USB bus for supported gauges and hands each newly found, fully readable one to the
 * main form. UsbRealtimeScan loops on its calling thread. On each pass
 * GetAllUsbDevicesWithoutExist builds a machine object for every matching device whose location is
 * not yet recorded. Each one is then queried for type, serial code, range and live readings, and
 * any failed step skips it until a later pass. Devices handed to the form have their location
 * stored in _ExistedLocations, so later passes ignore them. UsbStopPatrol clears _IsRunning to end
 * the loop and briefly waits for the loop to set _IsStopped.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using BrareLia.IOComm;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.ATC.Data;
using Selbera.Comm.Devices.ATCU.Data;
using Selbera.Comm.Devices.PCB.Data;
using Selbera.Comm.Devices.PGC2;
using Selbera.Comm.Devices.DPG2;
using Selbera.Domain.DataProcessing;
using Selbera.Drivers.DriverInstaller;
using Selbera.IO.USB;
using BrareLia.Model;
using BrareLia.Module;

namespace BrareLia.BizLogic
{
    public class UsbScan
    {
        #region "Field"

        private MachineBase _Machine = null;
        /// <summary>
        /// Owner form: its KeepToDisconver flag gates scanning, and its AddDevice receives every
        /// gauge found.
        /// </summary>
        private MainForm _MainForm;

        //已经存在的设备
        private List<string> _ExistedPorts = new List<string>();
        /// <summary>
        /// Locations of devices already handed to the form. A location is added only after
        /// AddDevice, so a device that failed any read is not listed and is retried on a later
        /// pass.
        /// </summary>
        private List<string> _ExistedLocations = new List<string>();

        /// <summary>
        /// _IsRunning is the stop request read by the loop and by DelayTime. _IsStopped is set by
        /// the loop on exit so UsbStopPatrol can tell it has finished. Both start in the stopped
        /// state.
        /// </summary>
        private bool _IsRunning = false;
        private bool _IsStopped = true;

        #endregion

        #region "构造函数"

        /// <summary>
        /// Only stores the form; scanning starts when UsbRealtimeScan is called.
        /// </summary>
        public UsbScan(MainForm parentForm)
        {
            _MainForm = parentForm;
        }

        #endregion

        #region "Public"

        /// <summary>
        /// USB IO类型压力表发现
        /// </summary>
        public void UsbRealtimeScan()
        {
            // Both flags are set before the first sleep, so from here on a UsbStopPatrol call
            // waits for this loop to exit.
            _IsRunning = true;
            _IsStopped = false;

            //避免程序启动刚刚检测到列表
            Thread.Sleep(500);

            // Runs until _IsRunning is cleared, blocking the calling thread the whole time. Each
            // pass starts with a 500 ms wait and ends with up to 1.5 s of DelayTime, so a pass
            // that finds nothing takes at least about 2 s.
            while (true)
            {
                Thread.Sleep(500);//因为usb联机有时可能会冲突 故检测频率调整
                if (_IsRunning == false)
                    break;

                // While the form's KeepToDisconver is false, the loop keeps sleeping 500 ms per
                // turn without touching USB, but it still notices a stop request.
                if (!_MainForm.KeepToDisconver)
                    continue;

                // An exception from enumeration or from the delay ends this pass after being
                // logged, and the next pass starts normally.
                try
                {
                    List<MachineBase> machines = new List<MachineBase>();
                    machines.AddRange(GetAllUsbDevicesWithoutExist());

                    if (machines.Count > 0)
                    {
                        foreach (var machine in machines)
                        {
                            // Spaces device queries about 200 ms apart (4 × 50 ms); the wait is
                            // cut short if a stop is requested.
                            DelayTime(4, 50);
                            if (_ExistedPorts.Contains(machine.PortName)) continue;

                            // The using block disposes the machine whenever control leaves it,
                            // including every continue that skips a device.
                            using (machine)
                            {
                                try
                                {
                                    //获取压力计类型
                                    string gaugeType = machine.GetSELVENOMachineType();

                                    // A stop requested during the type query exits the foreach.
                                    // The following DelayTime then returns after one 50 ms step,
                                    // and the while loop ends after its next sleep.
                                    if (_IsRunning == false) break;

                                    // A null or empty type skips the device; since its location is
                                    // not recorded, it is queried again on the next pass.
                                    if (string.IsNullOrEmpty(gaugeType)) continue;

                                    Gauge gauge = null;

                                    //创建Gauge实例
                                    if (machine is IMultiModule)
                                    {
                                        // Multi-module devices get a GaugeWithMultiModule. The
                                        // interface checks below are independent ifs, so a machine
                                        // matching more than one runs each in turn, and a later
                                        // match replaces Para.
                                        gauge = new GaugeWithMultiModule();
                                        if (machine is BrareLia.Module.IMulti760)
                                        {
                                            (gauge as GaugeWithMultiModule).DeviceModules = (machine as BrareLia.Module.IMulti760).GetDeviceModules();
                                        }

                                        if (machine is IMulti660)
                                        {
                                            // Para collects three entries in a fixed order:
                                            // converted channel data, the unit string, then the
                                            // list of online channels. Because Para is a list of
                                            // object, position is what tells them apart.
                                            List<object> para = new List<object>();
                                            Selbera.Comm.Devices.ATC.Data.AllElectricityData deviceData = new Selbera.Comm.Devices.ATC.Data.AllElectricityData();
                                            Selbera.Comm.Devices.ATC.Data.AllElectricityData rawData = new Selbera.Comm.Devices.ATC.Data.AllElectricityData();
                                            string chnUnit = "°C";
                                            List<T01ChannelItme> delLs = new List<T01ChannelItme>();

                                            T01ScanHelper T01Helper = new T01ScanHelper((machine as ATCMachine).atc);
                                            // Both reads must succeed. && evaluates them left to
                                            // right and stops early, so if the data read fails the
                                            // channel query is not attempted and the device is
                                            // skipped.
                                            if (T01Helper.GetAllChnnelsData(out rawData) && T01Helper.GetAllOnlineChnnels(out delLs, out chnUnit))
                                            {
                                                // convertCtoUnit gets the raw data, the unit
                                                // reported with the online channels and that channel
                                                // list. Para stores its result, not rawData.
                                                deviceData = T01DataPicker.convertCtoUnit(rawData, chnUnit, delLs);
                                                para.Add(deviceData);
                                                para.Add(chnUnit);
                                                para.Add(delLs);

                                                gauge.Para = para;
                                            }
                                            else
                                            {
                                                continue;
                                            }

                                        }

                                        // Same pattern as the 660 branch, using the RTC helper and
                                        // RTCDataPicker on the ATCU data types.
                                        if (machine is IMulti670)
                                        {
                                            List<object> para = new List<object>();
                                            Selbera.Comm.Devices.ATCU.Data.AllElectricityData deviceData = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                                            Selbera.Comm.Devices.ATCU.Data.AllElectricityData rawData = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                                            string chnUnit = "°C";
                                            List<RTCChannelItme> delLs = new List<RTCChannelItme>();

                                            RTCScanHelper RTCHelper = new RTCScanHelper((machine as RTCMachine).DeviceInstance);
                                            if (RTCHelper.GetAllChannelsData(out rawData) && RTCHelper.GetAllOnlineChannels(out delLs, out chnUnit))
                                            {
                                                deviceData = RTCDataPicker.convertCtoUnit(rawData, chnUnit, delLs);
                                                para.Add(deviceData);
                                                para.Add(chnUnit);
                                                para.Add(delLs);

                                                gauge.Para = para;
                                            }
                                            else
                                            {
                                                continue;
                                            }

                                        }

                                        // Same pattern with the UTC helper and UTCDataPicker; like
                                        // the 670 branch, it uses the ATCU AllElectricityData
                                        // type.
                                        if (machine is IMulti1210)
                                        {
                                            List<object> para = new List<object>();
                                            Selbera.Comm.Devices.ATCU.Data.AllElectricityData deviceData = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                                            Selbera.Comm.Devices.ATCU.Data.AllElectricityData rawData = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                                            string chnUnit = "°C";
                                            List<UTCChannelItme> delLs = new List<UTCChannelItme>();

                                            UTCScanHelper UTCHelper = new UTCScanHelper((machine as UTCMachine).DeviceInstance);
                                            if (UTCHelper.GetAllChnnelsData(out rawData) && UTCHelper.GetAllOnlineChnnels(out delLs, out chnUnit))
                                            {
                                                deviceData = UTCDataPicker.convertCtoUnit(rawData, chnUnit, delLs);
                                                para.Add(deviceData);
                                                para.Add(chnUnit);
                                                para.Add(delLs);

                                                gauge.Para = para;
                                            }
                                            else
                                            {
                                                continue;
                                            }

                                        }
                                        // Same pattern with the PCB helper, PCBDataPicker and the
                                        // PCB data types.
                                        if (machine is IMultiPCB)
                                        {
                                            List<object> para = new List<object>();
                                            Selbera.Comm.Devices.PCB.Data.AllElectricityData deviceData = new Selbera.Comm.Devices.PCB.Data.AllElectricityData();
                                            Selbera.Comm.Devices.PCB.Data.AllElectricityData rawData = new Selbera.Comm.Devices.PCB.Data.AllElectricityData();
                                            string chnUnit = "°C";
                                            List<PCBChannelItme> delLs = new List<PCBChannelItme>();

                                            PCBScanHelper PCBHelper = new PCBScanHelper((machine as PCBMachine).DeviceInstance);
                                            if (PCBHelper.GetAllChannelsData(out rawData) && PCBHelper.GetAllOnlineChannels(out delLs, out chnUnit))
                                            {
                                                deviceData = PCBDataPicker.convertCtoUnit(rawData, chnUnit, delLs);
                                                para.Add(deviceData);
                                                para.Add(chnUnit);
                                                para.Add(delLs);

                                                gauge.Para = para;
                                            }
                                            else
                                            {
                                                continue;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // Single-sensor devices get a plain Gauge.
                                        gauge = new Gauge();
                                    }

                                    //读取编码
                                    gauge.SN = machine.ReadPressureCode();
                                    // A missing serial code skips the device before any range
                                    // read.
                                    if (string.IsNullOrEmpty(gauge.SN))
                                        continue;

                                    //读取量程
                                    machine.ReadPressureRange(ref gauge);

                                    //读取量程类型
                                    machine.SetGuageType(ref gauge);

                                    // ReadPressureRange and SetGuageType fill gauge through ref.
                                    // An empty RangeUnit after both calls skips the device.
                                    if (string.IsNullOrEmpty(gauge.RangeUnit))
                                        continue;

                                    //读取压力 温度 电气
                                    if (machine is IMultiModule)
                                    {
                                        //多传感器表计 无需进一步检测

                                    }
                                    else
                                    {

                                        // Only non-multi-module machines reach this chain, and the
                                        // first matching type wins. MPC, APC2, PGC2, DPG2 and
                                        // DPCEX_PTR get their own reads. Any other type falls to
                                        // the final else and must give both pressure and
                                        // temperature. TAU gets no live read at all.
                                        if (machine is TAUMachine)
                                        {
                                            //Tau 无需进一步检测
                                        }
                                        else if (machine is MPCMachine)
                                        {
                                            //读取压力
                                            gauge.RealPressure = machine.ReadPressure();
                                            // RealPressure is set from the read, and the device is
                                            // skipped when gauge.RealValue is NaN afterwards; MPC
                                            // and APC2 read pressure only.
                                            if (Double.IsNaN(gauge.RealValue))
                                                continue;
                                        }
                                        else if (machine is APC2Machine)
                                        {
                                            //读取压力
                                            gauge.RealPressure = machine.ReadPressure();
                                            if (Double.IsNaN(gauge.RealValue))
                                                continue;
                                        }
                                        else if (machine is PGC2Machine)
                                        {
                                            // One struct read supplies pressure, atmospheric
                                            // pressure, temperature and electricity, so all values
                                            // come from the same call. Each is stored as the text
                                            // from DataConverter.DoubleToICString, a colon, then
                                            // the unit's Display text.
                                            Selbera.Comm.Devices.PGC2.PressureStruct machineData = (machine as PGC2Machine).ReadPressureStruct();
                                            if (!Double.IsNaN(machineData.Pressure.Value))
                                                gauge.RealPressure = DataConverter.DoubleToICString(machineData.Pressure.Value) + ":" +
                                                            machineData.Pressure.Unit.Display;
                                            else
                                                continue;

                                            // Any NaN among these values skips the whole device,
                                            // even after earlier fields were filled, because the
                                            // local gauge is simply dropped.
                                            if (!Double.IsNaN(machineData.AtmPressure.Value))
                                                gauge.RealAtm = DataConverter.DoubleToICString(machineData.AtmPressure.Value) + ":" +
                                                            machineData.AtmPressure.Unit.Display;
                                            else
                                                continue;

                                            if (!Double.IsNaN(machineData.Temperature.Value))
                                                gauge.RealTemperatureStr = DataConverter.DoubleToICString(machineData.Temperature.Value) + ":" +
                                                            machineData.Temperature.Unit.Display;
                                            else
                                                continue;

                                            // Only the non-S variant reads electricity: its range
                                            // is read into gauge, while the value comes from the
                                            // struct read earlier.
                                            if (!(machine as PGC2Machine).IsPGC2_S)
                                            {
                                                //读电气
                                                (machine as PGC2Machine).ReadElectricityRange(ref gauge);
                                                if (!Double.IsNaN(machineData.Electricity.Value))
                                                    gauge.RealElectricity = DataConverter.DoubleToICString(machineData.Electricity.Value) + ":" +
                                                                machineData.Electricity.Unit.Display;
                                                else
                                                    continue;
                                            }
                                        }
                                        else if (machine is DPG2Machine)
                                        {
                                            // Same as PGC2 but with pressure, atmospheric pressure
                                            // and temperature only; there is no electricity step.
                                            Selbera.Comm.Devices.DPG2.PressureStruct machineData = (machine as DPG2Machine).ReadPressureStruct();
                                            if (!Double.IsNaN(machineData.Pressure.Value))
                                                gauge.RealPressure = DataConverter.DoubleToICString(machineData.Pressure.Value) + ":" +
                                                            machineData.Pressure.Unit.Display;
                                            else
                                                continue;

                                            if (!Double.IsNaN(machineData.AtmPressure.Value))
                                                gauge.RealAtm = DataConverter.DoubleToICString(machineData.AtmPressure.Value) + ":" +
                                                            machineData.AtmPressure.Unit.Display;
                                            else
                                                continue;

                                            if (!Double.IsNaN(machineData.Temperature.Value))
                                                gauge.RealTemperatureStr = DataConverter.DoubleToICString(machineData.Temperature.Value) + ":" +
                                                            machineData.Temperature.Unit.Display;
                                            else
                                                continue;

                                        }
                                        else if (machine is MachineDPCEX_PTR)
                                        {

                                            //读取压力
                                            gauge.RealPressure = machine.ReadPressure();
                                            // DPCEX_PTR needs a non-NaN pressure and a non-empty
                                            // temperature string, the same checks as the final
                                            // else.
                                            if (Double.IsNaN(gauge.RealValue))
                                                continue;

                                            //读取温度
                                            gauge.RealTemperatureStr = machine.ReadTemperature();
                                            if (string.IsNullOrEmpty(gauge.RealTemperatureStr))
                                                continue;

                                        }
                                        else
                                        {
                                            //读取压力
                                            gauge.RealPressure = machine.ReadPressure();
                                            // Default for every other machine type: RealValue must
                                            // not be NaN after the pressure read, and the
                                            // temperature text must not be empty.
                                            if (Double.IsNaN(gauge.RealValue))
                                                continue;

                                            //读取温度
                                            gauge.RealTemperatureStr = machine.ReadTemperature();
                                            if (string.IsNullOrEmpty(gauge.RealTemperatureStr))
                                                continue;
                                        }
                                    }
                                    // Reached only after every required read succeeded. The
                                    // machine instance, port and type string are attached before
                                    // the form sees the gauge.
                                    gauge.Status = MeterStatus.Online;
                                    gauge.MachineInstance = machine;
                                    gauge.PortName = machine.PortName;
                                    gauge.GaugeType = gaugeType;

                                    // Each gauge is handed over on its own, in a new single-item
                                    // list.
                                    _MainForm.AddDevice(new List<Gauge>() { gauge });
                                    // Recorded only after AddDevice returns. If AddDevice throws,
                                    // the catch below logs it and the location stays unrecorded,
                                    // so the device is retried on the next pass.
                                    _ExistedLocations.Add(gauge.MachineInstance.Location);
                                }
                                catch (Exception err)
                                {
                                    // Errors for one device are logged, and the loop moves on to
                                    // the next machine.
                                    LogWrapper.Exception(err);
                                }
                            }
                        }
                    }

                    // Waits up to 1.5 s (30 × 50 ms) between passes; a stop request ends the wait
                    // early.
                    DelayTime(30, 50);//扫描没有枚举到的Usb

                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            //重置参数
            _Machine = null;
            // Set on exit so that the wait in UsbStopPatrol can finish.
            _IsStopped = true;
        }


        /// <summary>
        /// Usb停止巡检
        /// </summary>
        /// <returns></returns>
        public bool UsbStopPatrol()
        {
            try
            {
                // Clears the flag checked by UsbRealtimeScan and DelayTime; the loop exits only at
                // its next check.
                _IsRunning = false;
                bool result = true;

                //防止 _IsStopped 设置为true时in循环 导致无法进行Dispose操作
                DateTime beginTime = DateTime.Now;

                // Waits at most about 100 ms, in 10 ms steps, for the loop to set _IsStopped. The
                // loop checks _IsRunning only after each 500 ms sleep, between 50 ms DelayTime
                // steps and after the type query. So the wait can end first, and the method then
                // returns false while the loop is still finishing.
                while (_IsStopped == false)
                {
                    Thread.Sleep(10);
                    if ((DateTime.Now - beginTime).TotalMilliseconds > 100)
                    {
                        result = false;
                        break;
                    }
                }

                if (_Machine != null)
                    _Machine.Dispose();

                // true when the loop was seen stopped within the wait or was not running. The
                // method returns false on timeout, or after logging an exception.
                return result;
            }
            catch (Exception err)
            {
                LogWrapper.Exception(err);
            }

            return false;
        }

        #endregion

        #region "Private"

        /// <summary>
        /// Builds new machine objects for every matching USB device whose location is not in
        /// _ExistedLocations. Each constructor gets VID, PID and location, and Vid and Pid are also
        /// set as properties. Families are probed in a fixed order: HPC, 660, 670, 1210, TAU, APC2,
        /// PGC2, DDT, DPC2. The scan loop queries devices in this same order.
        /// </summary>
        private List<MachineBase> GetAllUsbDevicesWithoutExist()
        {
            List<MachineBase> machines = new List<MachineBase>();

            // The combined online lists from HPCBase, ATCBase and TAUBase serve only to decide
            // whether to run the driver check below; the list is not used afterwards.
            List<DeviceProperties> wdtMachines = HPCBase.GetAllOnlineUSBDevices();
            wdtMachines.AddRange(ATCBase.GetAllOnlineUSBDevices());
            wdtMachines.AddRange(TAUBase.GetAllOnlineUSBDevices());

            if (wdtMachines != null && wdtMachines.Count != 0)
            {
                // Runs on every scan pass in which at least one such device is online, using the
                // current thread's UI culture.
                USBDriverInstaller.DetectAndShowUninstallDriverDevices(TelveriaSoftwareName.COMM_GP50, System.Threading.Thread.CurrentThread.CurrentUICulture);
            }

            //扫描HPC设备
            List<DeviceProperties> t = new List<DeviceProperties>();
            // Find fills t with the devices matching the given VID and PID. t is recreated before
            // each family, so results from different families never mix.
            if (USBDevice.Find(HPCMachine.HPCVID, HPCMachine.HPCPID, ref t))
            {
                if (t != null && t.Count > 0)
                {
                    // Nothing in this class removes entries from _ExistedLocations, so once a
                    // location has been added it is never queried again here.
                    foreach (var m in t)
                    {
                        //提出已经存在的设备
                        if (_ExistedLocations.Contains(m.DeviceLocation)) continue;

                        HPCMachine hpc = new HPCMachine(m.VID, m.PID, m.DeviceLocation)
                        {
                            Vid = m.VID,
                            Pid = m.PID
                        };

                        machines.Add(hpc);
                    }
                }
            }

            //扫描660设备
            t = new List<DeviceProperties>();
            // Same pattern for the 660 family, using the VID and PID exposed by T01ScanHelper.
            if (USBDevice.Find(T01ScanHelper.Vid, T01ScanHelper.Pid, ref t))
            {
                if (t != null && t.Count > 0)
                {
                    foreach (var m in t)
                    {
                        //提出已经存在的设备
                        if (_ExistedLocations.Contains(m.DeviceLocation)) continue;

                        ATCMachine atc = new ATCMachine(m.VID, m.PID, m.DeviceLocation)
                        {
                            Vid = m.VID,
                            Pid = m.PID
                        };

                        machines.Add(atc);
                    }
                }
            }

            //扫描670设备
            t = new List<DeviceProperties>();
            if (USBDevice.Find(RTCScanHelper.Vid, RTCScanHelper.Pid, ref t))
            {
                if (t != null && t.Count > 0)
                {
                    foreach (var m in t)
                    {
                        //提出已经存在的设备
                        if (_ExistedLocations.Contains(m.DeviceLocation)) continue;

                        RTCMachine rtc = new RTCMachine(m.VID, m.PID, m.DeviceLocation)
                        {
                            Vid = m.VID,
                            Pid = m.PID
                        };

                        machines.Add(rtc);
                    }
                }
            }

            //扫描1210设备
            t = new List<DeviceProperties>();
            if (USBDevice.Find(UTCScanHelper.Vid, UTCScanHelper.Pid, ref t))
            {
                if (t != null && t.Count > 0)
                {
                    foreach (var m in t)
                    {
                        //提出已经存在的设备
                        if (_ExistedLocations.Contains(m.DeviceLocation)) continue;

                        UTCMachine utc = new UTCMachine(m.VID, m.PID, m.DeviceLocation)
                        {
                            Vid = m.VID,
                            Pid = m.PID
                        };

                        machines.Add(utc);
                    }
                }
            }

            //扫描TAU设备
            t = new List<DeviceProperties>();
            if (USBDevice.Find(TAUBase.VID, TAUBase.PID, ref t))
            {
                if (t != null && t.Count > 0)
                {
                    foreach (var m in t)
                    {
                        //提出已经存在的设备
                        if (_ExistedLocations.Contains(m.DeviceLocation)) continue;

                        TAUMachine tau = new TAUMachine(m.VID, m.PID, m.DeviceLocation)
                        {
                            Vid = m.VID,
                            Pid = m.PID
                        };

                        machines.Add(tau);
                    }
                }
            }

            //扫描 APC2
            t = new List<DeviceProperties>();
            if (USBDevice.Find(APC2Machine.VID, APC2Machine.PID, ref t))
            {
                if (t != null && t.Count > 0)
                {
                    foreach (var m in t)
                    {
                        //提出已经存在的设备
                        if (_ExistedLocations.Contains(m.DeviceLocation)) continue;

                        var apc = new APC2Machine(m.VID, m.PID, m.DeviceLocation)
                        {
                            Vid = m.VID,
                            Pid = m.PID
                        };

                        machines.Add(apc);
                    }
                }
            }

            //扫描 PGC2
            t = new List<DeviceProperties>();
            if (USBDevice.Find(Selbera.Comm.Devices.PGC2Base.VID, Selbera.Comm.Devices.PGC2Base.PID, ref t))
            {
                if (t != null && t.Count > 0)
                {
                    foreach (var m in t)
                    {
                        //提出已经存在的设备
                        if (_ExistedLocations.Contains(m.DeviceLocation)) continue;

                        var pgc2 = new PGC2Machine(m.VID, m.PID, m.DeviceLocation)
                        {
                            Vid = m.VID,
                            Pid = m.PID
                        };

                        machines.Add(pgc2);
                    }
                }
            }

            //扫描 DDT
            t = new List<DeviceProperties>();
            if (USBDevice.Find(Selbera.Comm.Devices.DDTDevice.VID, Selbera.Comm.Devices.DDTDevice.PID, ref t))
            {
                if (t != null && t.Count > 0)
                {
                    foreach (var m in t)
                    {
                        //提出已经存在的设备
                        if (_ExistedLocations.Contains(m.DeviceLocation)) continue;

                        var ddt = new DDTMachine(m.VID, m.PID, m.DeviceLocation)
                        {
                            Vid = m.VID,
                            Pid = m.PID
                        };

                        machines.Add(ddt);
                    }
                }
            }

            //扫描 DPC2
            t = new List<DeviceProperties>();
            if (USBDevice.Find(Selbera.Comm.Devices.DPC2Device.VID, Selbera.Comm.Devices.DPC2Device.PID, ref t))
            {
                if (t != null && t.Count > 0)
                {
                    foreach (var m in t)
                    {
                        //提出已经存在的设备
                        if (_ExistedLocations.Contains(m.DeviceLocation)) continue;

                        var dpc2 = new DPC2Machine(m.VID, m.PID, m.DeviceLocation)
                        {
                            Vid = m.VID,
                            Pid = m.PID
                        };

                        machines.Add(dpc2);
                    }
                }
            }

            return machines;
        }

        
        /// <summary>
        /// 延迟
        /// </summary>
        private void DelayTime(int delayNum, int delayMS = 50)
        {
            // Sleeps delayNum steps of delayMS each, returning after the step in which a stop is
            // seen. For example, DelayTime(4, 50) waits 200 ms while running, or 50 ms if a stop
            // arrives during the first step. A delayNum of zero or less returns at once.
            for (int i = 0; i < delayNum; i++)
            {
                System.Threading.Thread.Sleep(delayMS);
                if (!_IsRunning)
                    return;
            }
        }


        #endregion
    }
}
