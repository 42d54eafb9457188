/*
 * Discovers measuring devices on serial ports, USB and Bluetooth LE, and hands each one that
 * passes verification to MainForm as an online Gauge. Start launches four background threads:
 * RealtimeScan polls serial ports and USB, BLEScan polls BLE stations through a scanner object
 * that CreateClient prepares at construction, and the network and patrol loops belong to NetScan
 * and WirelessScan. Both local loops pass candidate MachineBase objects to VerifyApparatus, which
 * reads the type, serial number, range and a first value, then records the gauge in ExistedSN,
 * ExistedPorts and ExistedLocations so later cycles skip it. BLE connection attempts are tracked
 * per MAC in ExistedDeviceUuids and ErrorDeviceUuids. Running is the shared stop flag that the
 * loops and DelayTime poll; Stop clears it and waits briefly for RealtimeScan to set Stopped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selbera.Comm.Core.Data;
using Selbera.Comm.Devices;
using Selbera.IO.USB;
using BrareLia.BizLogic;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.IOComm;
using BrareLia.Model;
using LanguageSelect;
using Selbera.Comm.Commander;
using BrareLia.BizLogic.ScanHelpers;
using Selbera.Drivers.DriverInstaller;
using System.Globalization;
using BrareLia.Module;
using Selbera.Comm.Devices.TAU;
using Selbera.Comm.Devices.ATC;
using Selbera.Comm.Devices.ATC.Data;
using Selbera.Comm.Devices.ATCU;
using Selbera.Comm.Devices.ATCU.Data;
using Selbera.Comm.Devices.PCB;
using Selbera.Comm.Devices.APC2;
using Selbera.Comm.Devices.PGC2;
using Selbera.Domain.DataProcessing;
using System.Xml;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Collections;
using Selbera.Comm.Core;

namespace BrareLia
{
    public class MeterScanner
    {
        /// <summary>
        /// Second baud rate tried on a serial port whenever the configured IOBaudRate differs from
        /// it, and a probe at this rate can only add a DPS_EX device. For example, with IOBaudRate
        /// 9600 each unknown port is opened at 9600 and again at 4800, while with IOBaudRate 4800
        /// it is opened once.
        /// </summary>
        private const int CDPBaudrate = 4800;

        /// <summary>
        /// Static, so it is shared by every MeterScanner in the process.
        /// GetAllUsbDevicesWithoutExist adds three extra USB lookups and increments this counter
        /// only while it is below 3. Starting from 1, the first USB scan sees 1 and the second sees
        /// 2, and from the third scan on those lookups are skipped.
        /// </summary>
        private static int intClose = 1;

        public delegate void CreatInstanceAndGetTypeHandler(List<string> list, ref List<MachineBase> apparatus);

        /// <summary>
        /// Connection parameters kept per MAC in ExistedDeviceUuids and ErrorDeviceUuids. AddDevice
        /// fills one from the BLEConfig.xml node or the saved Bluetooth setting that led to the
        /// attempt. The scan filters in this class look these entries up by key, which is the MAC.
        /// </summary>
        public struct BLEUuid
        {
            public string Name;

            public string ServiceUuid;

            public string CharacteristicUuid;

            public string WriteCharacteristicUuid;

            /// <summary>
            /// Device address as a 64-bit number, passed to BLECommSettings together with the
            /// UUIDs.
            /// </summary>
            public ulong Address;

            /// <summary>
            /// Holds either the config node's element name or the saved deviceType. AddDevice
            /// switches on this exact, case-sensitive string to pick the MachineBase subclass.
            /// </summary>
            public string DeviceType;

            /// <summary>
            /// Copied unchanged into the BLECommSettings used for the connection.
            /// </summary>
            public int AdvVersion;
        }

        /// <summary>
        /// Scanner object created from the loaded BLE assembly, or BGM210CommClient.Instance in
        /// IsBLED mode. It stays null when loading fails or when the system BLE check in
        /// CreateClient returns false, and BLEScan then never scans.
        /// </summary>
        private object _Instance;

        /// <summary>
        /// Type on which FindStionList and ConnectAndOpenDefaultCharacteristic are looked up by
        /// name. In IsBLED mode CreateClient overwrites it with the runtime type of
        /// BGM210CommClient.Instance, so the reflected methods belong to the object they are
        /// invoked on.
        /// </summary>
        private Type _TypeObj;

        /// <summary>
        /// Client type that AddDevice instantiates when IsBLED is false, creating one new object
        /// per connection attempt. If the type name is not found it stays null, and every such
        /// attempt returns false.
        /// </summary>
        private Type _BLECommTypeObj;

        /// <summary>
        /// The form that receives new gauges through AddDevice and ShowDeviceCount, and that
        /// supplies KeepToDisconver and SerialPortBlacklist. The scanner threads call these members
        /// directly from their own threads.
        /// </summary>
        public MainForm MainForm
        {
            get;
            set;
        }

        public BrareLia.BizLogic.WirelessScan WirelessScan
        {
            get;
            set;
        }

        public NetScan NetScan
        {
            get;
            set;
        }

        /// <summary>
        /// Stop raises AbortIOComm on this instance and disposes it. RealtimeScan sets it to null
        /// when its loop ends, and GetAllPortDevicesWithoutExist disposes it when its outer catch
        /// runs.
        /// </summary>
        public MachineBase MachineBase
        {
            get;
            set;
        }

        /// <summary>
        /// The most recent probe port opened by GetAllPortDevicesWithoutExist, which GetTypeFun
        /// closes after each probe. A PGC2Machine is built on this same object, while the other
        /// serial machines are given the port name and rate instead.
        /// </summary>
        public MySerialPort SerialPort
        {
            get;
            set;
        }

        /// <summary>
        /// Re-read from the profile on every access, and true only for the exact text "True".
        /// CreateClient reads it once, at construction, to choose which assembly to load, while
        /// AddDevice and GetAllBlueToothWithoutExist read it again on each call.
        /// </summary>
        public bool IsBLED
        {
            get => iProfile.GetValue("Bluetooth", "IsBGM", GlobalParameters.ProfileFilePath).Equals("True");
        }


        /// <summary>
        /// Shared stop flag polled by RealtimeScan, BLEScan, VerifyApparatus and DelayTime. Only
        /// RealtimeScan sets it to true, and it does so before its first sleep. BLEScan first reads
        /// it after two 500 ms sleeps and returns for good if it finds it false.
        /// </summary>
        private bool Running = false;

        /// <summary>
        /// Starts true, so Stop returns at once if RealtimeScan never ran. RealtimeScan clears it
        /// on entry and sets it again after its cleanup.
        /// </summary>
        private bool Stopped = true;

        /// <summary>
        /// Each thread field is assigned once and never reset to null in this class, so Start
        /// creates the three scanner threads at most once per instance. Only the patrol thread is
        /// replaced, and only after its previous thread has ended.
        /// </summary>
        private Thread patrolThread = null;

        private Thread deviceScannerThread = null;

        private Thread NetdeviceScannerThread = null;

        private Thread BLEDeviceScannerThread = null;

        /// <summary>
        /// Port names of gauges already handed to MainForm; for BLE devices this is the MAC,
        /// because InitMachine sets PortName to it. VerifyApparatus skips any candidate on one of
        /// these ports, and GetAllPortDevicesWithoutExist does not open them. Nothing in this class
        /// removes entries from it.
        /// </summary>
        public List<string> ExistedPorts
        {
            get;
            set;
        } = new List<string>();


        /// <summary>
        /// USB device locations of added gauges, taken from MachineInstance.Location. Each USB
        /// family loop in GetAllUsbDevicesWithoutExist skips a location already listed here.
        /// </summary>
        public List<string> ExistedLocations
        {
            get;
            set;
        } = new List<string>();


        /// <summary>
        /// MACs with an established BLE connection. AddDevice adds one after Connect succeeds, and
        /// RemoveBLEExistedStatus removes it when verification does not end in an added gauge.
        /// Dictionary.Add throws on a repeated key, so a MAC present here cannot be recorded again
        /// until it is removed.
        /// </summary>
        public Dictionary<string, BLEUuid> ExistedDeviceUuids = new Dictionary<string, BLEUuid>();

        /// <summary>
        /// MACs whose Connect returned false. Both scan modes skip them until every candidate of a
        /// pass is errored or existing (or, in manual mode, disabled). At that point the whole
        /// dictionary is cleared before the loop, so those MACs are retried in the same pass.
        /// </summary>
        public Dictionary<string, BLEUuid> ErrorDeviceUuids = new Dictionary<string, BLEUuid>();

        /// <summary>
        /// Serial numbers of gauges handed to MainForm. A later candidate reporting an SN already
        /// listed here is not added and is disposed, and its port is not recorded in ExistedPorts.
        /// </summary>
        public List<string> ExistedSN = new List<string>();

        /// <summary>
        /// AddDevice sets this just before a ShowDeviceCount call. VerifyApparatus resets it to
        /// empty, again followed by ShowDeviceCount, after each BLE candidate.
        /// </summary>
        public string BLEConnectingMac { get; set; }

        public List<MachineBase> BLEApparatus = new List<MachineBase>();

        /// <summary>
        /// CreateClient runs synchronously here, before any thread exists. A failure to load the
        /// BLE assembly is logged inside it and only leaves _Instance null, so the scanner is still
        /// constructed and serial, USB and network scanning still run.
        /// </summary>
        public MeterScanner(MainForm parentForm)
        {
            this.MainForm = parentForm;
            CreateClient();
            WirelessScan = new BrareLia.BizLogic.WirelessScan(parentForm);
            NetScan = new NetScan(parentForm);
            BLEConnectingMac = string.Empty;
        }

        /// <summary>
        /// Each scanner thread is created only while its field is null, so calling Start again does
        /// not duplicate them. The patrol thread is recreated only after the previous one has
        /// ended. All four are background threads, so they do not keep the process alive, and each
        /// gets the current UI culture so resource lookups on it use the chosen language. The
        /// patrol thread takes its culture from SoftwareLangService and the others from
        /// LangService.
        /// </summary>
        public void Start()
        {
            if (deviceScannerThread == null)
            {
                deviceScannerThread = new Thread(RealtimeScan);
                deviceScannerThread.Name = "DeviceScannerThread";
                deviceScannerThread.CurrentUICulture = new CultureInfo(LangService.CurrentCultureInfo.Name);
                deviceScannerThread.IsBackground = true;
                deviceScannerThread.Start();
            }
            if (NetdeviceScannerThread == null)
            {
                NetdeviceScannerThread = new Thread(NetScan.NetRealtimeScan);
                NetdeviceScannerThread.Name = "NetDeviceScannerThread";
                NetdeviceScannerThread.CurrentUICulture = new CultureInfo(LangService.CurrentCultureInfo.Name);
                NetdeviceScannerThread.IsBackground = true;
                // NetRealtimeScan receives the form as its thread start argument.
                NetdeviceScannerThread.Start(MainForm);
            }
            if (BLEDeviceScannerThread == null)
            {
                BLEDeviceScannerThread = new Thread(BLEScan);
                BLEDeviceScannerThread.Name = "BLEDeviceScannerThread";
                BLEDeviceScannerThread.CurrentUICulture = new CultureInfo(LangService.CurrentCultureInfo.Name);
                BLEDeviceScannerThread.IsBackground = true;
                BLEDeviceScannerThread.Start();
            }
            if (patrolThread != null && patrolThread.IsAlive)
            {
                return;
            }
            patrolThread = new Thread(WirelessScan.RuntimePatrol);
            patrolThread.CurrentUICulture = new CultureInfo(SoftwareLangService.CurrentLanguageName);
            patrolThread.Name = "GaugePatrolThread";
            patrolThread.IsBackground = true;
            patrolThread.Start();
        }

        /// <summary>
        /// Returns true only when RealtimeScan reports Stopped within about 100 ms of 10 ms polls
        /// and no exception occurs. The patrol and network scans are stopped through their own
        /// objects first. RealtimeScan's 500 ms loop sleep does not check Running, so a stop
        /// arriving during it can outlast the window. In that case this returns false, and the
        /// thread still exits at its next check. MachineBase is disposed whether or not the wait
        /// succeeded.
        /// </summary>
        public bool Stop()
        {
            try
            {
                WirelessScan.StopPatrol();
                NetScan.Stop();
                Running = false;

                bool stoppedInTime = true;

                if (MachineBase != null)
                {
                    // The abort flag is raised before waiting, while RealtimeScan may still be
                    // working with the machine.
                    MachineBase.AbortIOComm = true;
                }

                DateTime now = DateTime.Now;

                while (!Stopped)
                {
                    Thread.Sleep(10);
                    if ((DateTime.Now - now).TotalMilliseconds > 100.0)
                    {
                        stoppedInTime = false;
                        break;
                    }
                }

                // If the wait succeeded, RealtimeScan has already set MachineBase to null, so this
                // only disposes an instance still held after a timed-out wait.
                if (MachineBase != null)
                {
                    MachineBase.Dispose();
                }

                return stoppedInTime;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
            }
            return false;
        }

        /// <summary>
        /// Loop body of DeviceScannerThread. With KeepToDisconver true, one cycle is a 500 ms
        /// sleep, then the serial and USB scan, then up to 1500 ms in DelayTime. A device attached
        /// after a scan is therefore picked up no sooner than about 2 s plus probing time later.
        /// With KeepToDisconver false the loop only wakes every 500 ms to check the flags. An
        /// exception from ScanDevices is logged and the next cycle runs as usual.
        /// </summary>
        private void RealtimeScan()
        {
            // 设置扫描线程状态变量
            Running = true;
            // Cleared before the first sleep, so a Stop issued during startup waits for this
            // thread instead of returning at once.
            Stopped = false;
            
            // 线程启动延时
            Thread.Sleep(500);
            
            // 主扫描循环
            while (true)
            {
                // === 线程调度延时 ===
                // 每次循环等待 500ms（控制端口扫描频率）
                Thread.Sleep(500);
                
                // === 检测线程停止标志 ===
                if (!Running)
                {
                    // Running = false → 退出循环
                    break;
                }
                
                // === 检测UI是否允许扫描 ===
                if (!MainForm.KeepToDisconver)
                {
                    // KeepToDisconver = false → UI 禁止扫描
                    // 继续循环等待标志为 true
                    continue;
                }
                
                // === 执行扫描逻辑 ===
                try
                {
                    // 调用扫描方法（扫描所有串口和 USB 设备）
                    ScanDevices();
                    
                    // 扫描后延时（控制扫描周期）
                    // DelayTime(30, 50) = 30×50ms = 1500ms
                    DelayTime(30, 50);
                }
                catch (Exception ex)
                {
                    // 异常日志记录
                    LogWrapper.Exception(ex);
                }
            }
            
            // === 线程清理 ===
            MachineBase = null;
            // Set last, after MachineBase is cleared, so once Stop sees it, MachineBase has
            // already been set to null here.
            Stopped = true;
        }

        /// <summary>
        /// Loop body of BLEDeviceScannerThread. It neither sets Running nor touches Stopped, so
        /// Stop does not wait for it; it returns at its next check after Running clears. While
        /// _Instance is null it only sleeps. GetAllBlueToothWithoutExist connects at most one new
        /// station per call, so three nearby devices need at least three passes of about 2 s plus
        /// connection time each.
        /// </summary>
        private void BLEScan()
        {
            // 线程启动延时
            Thread.Sleep(500);
            
            // 主扫描循环
            while (true)
            {
                // === 线程调度延时 ===
                // 每次循环等待 500ms（控制BLE扫描频率）
                Thread.Sleep(500);
                
                // === 检测线程停止标志 ===
                if (!Running)
                {
                    // Running = false → 直接 return 退出方法
                    return;
                }
                
                // === 检测UI是否允许扫描 ===
                if (!MainForm.KeepToDisconver)
                {
                    // KeepToDisconver = false → UI 禁止扫描
                    // 继续循环等待标志为 true
                    continue;
                }
                
                // === 执行扫描逻辑 ===
                try
                {
                    // 如果 _Instance = null → 不执行扫描
                    if (_Instance != null)
                    {
                        // === 扫描所有BLE设备 ===
                        // 读取配置：ScanSwitch = "True" → 自动扫描所有蓝牙设备
                        //          ScanSwitch = "False" → 仅扫描手动配置的设备
                        List<MachineBase> allBlueToothWithoutExist = 
                            GetAllBlueToothWithoutExist(iProfile.GetValue(
                                "Bluetooth", 
                                "ScanSwitch", 
                                GlobalParameters.ProfileFilePath
                            ).Equals("True"));
                        
                        // === 验证设备并加入设备列表 ===
                        VerifyApparatus(allBlueToothWithoutExist);
                        
                        // === 扫描后延时 ===
                        // DelayTime(30, 50) = 30×50ms = 1500ms
                        DelayTime(30, 50);
                    }
                }
                catch (Exception ex)
                {
                    // 异常日志记录
                    LogWrapper.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Serial candidates come first in the combined list, followed by USB candidates, and
        /// VerifyApparatus checks them in that order. Exceptions are rethrown to RealtimeScan,
        /// which logs them, and verification is then skipped for the whole cycle.
        /// </summary>
        private void ScanDevices()
        {
            try
            {
                // 扫描所有串口设备
                List<MachineBase> PortApparatus = GetAllPortDevicesWithoutExist();

                // 扫描所有USB设备
                List<MachineBase> usbApparatus = GetAllUsbDevicesWithoutExist();

                // 合并两种设备列表
                PortApparatus.AddRange(usbApparatus);
                
                // 验证并加入设备列表
                VerifyApparatus(PortApparatus);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Turns candidates into gauges. It reads the type string, and for a non-empty type goes on
        /// to the module data, serial number, range, gauge type and a first reading. The gauge goes
        /// to MainForm only if every step succeeds and its SN is new. The finally block decides
        /// ownership: a candidate not marked IsBLEConnect is disposed once it reaches the try, even
        /// after its gauge was added with MachineInstance pointing at it. A BLE candidate stays
        /// open only when it was added.
        /// </summary>
        private void VerifyApparatus(List<MachineBase> apparatus)
        {
            if (apparatus.Count <= 0)
            {
                return;
            }
            foreach (MachineBase apparatu in apparatus)
            {
                // Pauses up to 4 × 50 = 200 ms before each candidate. DelayTime returns after its
                // current slice once Running clears.
                DelayTime(4);

                // 检查端口是否已存在
                if (ExistedPorts.Contains(apparatu.PortName))
                {
                    // This skip happens before the try, so such a candidate bypasses the finally
                    // block and is not disposed here.
                    continue;
                }
                
                // 标记设备是否成功加入
                bool isAdd = false;
                try
                {
                    // === 蓝牙设备调试日志 ===
                    if (apparatu.IsBLEConnect)
                    {
                        Debug.WriteLine("BLE Start Verify");
                    }
                    
                    // === 获取设备类型 ===
                    // GetSELVENOMachineType() 读取设备类型标识
                    string machineType = apparatu.GetSELVENOMachineType();
                    // Leaving through break still runs finally for this candidate, but the
                    // candidates after it in the list are not visited.
                    if (!Running)
                    {
                        break;
                    }
                    
                    // === 有效设备处理（machineType 不为空） ===
                    if (!string.IsNullOrEmpty(machineType))
                    {
                        // 创建量具对象
                        Gauge gauge = new Gauge();

                        // === 多模块设备初始化 ===
                        if (apparatu is IMultiModule)
                        {
                            // InitializeMultiGauge replaces gauge through ref with a
                            // GaugeWithMultiModule before any other read. A false result continues
                            // from inside the try, so finally still disposes the candidate and,
                            // for BLE, drops its MAC from ExistedDeviceUuids.
                            if (!InitializeMultiGauge(apparatu, ref gauge))
                            {
                                continue;
                            }
                        }

                        // 读取设备序列号
                        gauge.SN = apparatu.ReadPressureCode();
                        // ReadPressureCode supplies the SN that deduplicates gauges. An empty or
                        // null result rejects the device before range and type are read, taking
                        // the same continue-through-finally path as above.
                        if (string.IsNullOrEmpty(gauge.SN))
                        {
                            // SN 读取失败 → 设备无效，跳过
                            continue;
                        }

                        // 读取压力量程
                        apparatu.ReadPressureRange(ref gauge);

                        // 设置量具类型
                        apparatu.SetGuageType(ref gauge);

                        // 通用设备初始化（读取压力/大气压等）
                        if (!InitializeOtherGauge(apparatu, ref gauge))
                        {
                            // InitializeOtherGauge reads a first value for the machine types it
                            // knows. A failed read rejects the device even though SN, range and
                            // type were already read into the gauge.
                            continue;
                        }
                        
                        // === 设置量具属性 ===
                        gauge.Status = MeterStatus.Online;
                        gauge.MachineInstance = apparatu;
                        gauge.PortName = apparatu.PortName;
                        // GaugeType takes the type string read at the start. The SN test below is
                        // exact and case-sensitive, so a second device reporting the same SN
                        // leaves isAdd false and is disposed. Two units with equal SNs therefore
                        // never appear together.
                        gauge.GaugeType = machineType;

                        // === 检查是否已存在 ===
                        if (!ExistedSN.Any(t => t.Equals(gauge.SN)))
                        {
                            // 序列号不存在 → 添加设备
                            ExistedSN.Add(gauge.SN);
                            
                            // 添加到 UI 设备列表
                            MainForm.AddDevice(new List<Gauge> { gauge });
                            
                            // 更新已存在列表
                            ExistedPorts.Add(gauge.PortName);
                            // The port and the location are recorded only on success, so a
                            // rejected device is probed again on the next scan cycle.
                            ExistedLocations.Add(gauge.MachineInstance.Location);
                            
                            // 标记设备已成功加入
                            isAdd = true;
                            LogWrapper.Info("###设备加入完成" + gauge.MAC);
                        }
                    }
                    // === 无效设备处理（machineType 为空） ===
                    else
                    {
                        // 蓝牙设备无效 → 更新 UI 状态
                        if (apparatu.IsBLEConnect)
                        {
                            Debug.WriteLine("BLE Verify Error");
                            BLEConnectingMac = string.Empty;
                            MainForm.ShowDeviceCount();
                        }
                        
                        // 清除已存在状态（允许下次重连）
                        RemoveBLEExistedStatus(apparatu);
                    }
                }
                catch (Exception ex)
                {
                    // === 异常处理 ===
                    if (apparatu.IsBLEConnect)
                    {
                        Debug.WriteLine("BLE Verify Error");
                        BLEConnectingMac = string.Empty;
                        MainForm.ShowDeviceCount();
                    }
                    
                    // 清除已存在状态
                    RemoveBLEExistedStatus(apparatu);
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    // === 资源释放 ===
                    // 非蓝牙设备 或 未成功添加设备 → 释放资源
                    // 蓝牙设备 且 已成功添加 → 不释放（保持连接）
                    if (!apparatu.IsBLEConnect || !isAdd)
                    {
                        // For a BLE candidate that was added, the open connection now belongs to
                        // the gauge handed to MainForm.
                        apparatu.Dispose();
                    }

                    if (apparatu.IsBLEConnect && !isAdd)
                    {
                        // Repeats the removal done in the else and catch branches.
                        // Dictionary.Remove on a key that is already gone just returns false, so
                        // the second call has no effect.
                        RemoveBLEExistedStatus(apparatu);
                    }
                    
                    // 蓝牙连接状态重置
                    if (apparatu.IsBLEConnect)
                    {
                        BLEConnectingMac = string.Empty;
                        MainForm.ShowDeviceCount();
                    }
                }
            }
        }

        /// <summary>
        /// Uses PortName as the key because InitMachine set it to the MAC that AddDevice used as
        /// the ExistedDeviceUuids key. For a non-BLE candidate this removes only an entry whose key
        /// equals its port name. A null PortName makes Dictionary.Remove throw
        /// ArgumentNullException, which the empty catch absorbs.
        /// </summary>
        private void RemoveBLEExistedStatus(MachineBase apparatu)
        {
            try
            {
                // 清除已存在状态
                ExistedDeviceUuids.Remove(apparatu.PortName);
            }
            catch
            {
                // 忽略移除失败
            }
        }


        /// <summary>
        /// Connects at most one new BLE device per call and returns it in the list. It reloads
        /// BLEConfig.xml and asks the scanner's FindStionList for stations matching the configured
        /// Vid and Pid values. The stations are sorted by RSSI descending, so of two stations at
        /// -45 and -72 the -45 one is tried first. In auto mode stations are matched to config
        /// nodes; otherwise the saved Bluetooth settings decide which MACs to connect. Exceptions
        /// are logged and end the call with whatever the list holds.
        /// </summary>
        private List<MachineBase> GetAllBlueToothWithoutExist(bool isAutoScan)
        {
            List<MachineBase> apparatus = new List<MachineBase>();
            try
            {
                // 获取 FindStionList 方法
                MethodInfo methodInfo = _TypeObj.GetMethod("FindStionList");
                
                // 初始化设备 PID 列表
                List<string> deviceFeatures = new List<string>();
                
                // 初始化设备 VID 列表
                List<string> devices = new List<string>();
                
                // 读取 BLE 配置文件
                XmlDocument value = new XmlDocument();
                // The file is reloaded on every pass, so edits to it apply on the next scan. A
                // missing file or a missing BLEConfig root throws, and the outer catch then
                // returns an empty list.
                value.Load(System.Windows.Forms.Application.StartupPath + "\\Config\\BLE\\BLEConfig.xml");
                XmlNode xmlNode = null;
                xmlNode = value.SelectSingleNode("BLEConfig");
                
                // 遍历配置文件中的所有设备节点
                foreach (XmlNode childNode in xmlNode.ChildNodes)
                {
                    // 获取设备的 VID 和 PID
                    devices.Add(childNode.Attributes.GetNamedItem("Vid").Value);
                    // The Pid list and the Vid list grow in step, one entry per config node. A
                    // node lacking either attribute makes GetNamedItem return null, and the Value
                    // access then throws. The lists are passed to FindStionList with the Pid list
                    // first, the same order as this class's static FindStionList(deviceFeatures,
                    // deviceVid, ...).
                    deviceFeatures.Add(childNode.Attributes.GetNamedItem("Pid").Value);
                }
                
                // 调用 FindStionList 扫描周边 BLE 设备
                List<BLEStation> list = methodInfo.Invoke(_Instance, new object[2] { deviceFeatures, devices }) as List<BLEStation>;
                
                // === 信号强度排序 ===
                // 按 RSSI 降序排序（信号强度大优先连接）
                list.Sort((BLEStation t1, BLEStation t2) => t2.RSSI.CompareTo(t1.RSSI));
                
                // === 自动扫描模式 ===
                if (isAutoScan)
                {
                    // With IsBLED true, auto mode returns here with nothing connected even though
                    // the station scan above already ran. In IsBLED mode, new devices are
                    // therefore connected here only through the saved settings, when ScanSwitch is
                    // not "True". The All test below is also true for an empty station list, so a
                    // pass that finds no stations clears ErrorDeviceUuids too.
                    try
                    {
                        // === BLED 模式特殊处理 ===
                        if (IsBLED)
                        {
                            // IsBLED = true → 不自动扫描，返回空列表
                            return apparatus;
                        }
                        
                        // === 检查错误设备 ===
                        // 如果扫描到的所有设备都有错误记录或已存在 → 清空错误列表（允许重试）
                        if (list.All(t => ErrorDeviceUuids.Any(t1 => t1.Key.Equals(t.Mac)) || ExistedDeviceUuids.Any(t1 => t1.Key == t.Mac)))
                        {
                            // 清空错误设备字典
                            ErrorDeviceUuids.Clear();
                        }
                        
                        // === 遍历扫描到的设备 ===
                        using (List<BLEStation>.Enumerator enumerator = list.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                // A station proceeds only when its MAC is in neither
                                // ExistedDeviceUuids nor ErrorDeviceUuids. Each config node whose
                                // Vid and Pid both equal the station's is then tried in turn until
                                // AddDevice succeeds. The node supplies the UUIDs, and its element
                                // name is used as the deviceType.
                                BLEStation stion = enumerator.Current;
                                
                                // === 过滤已存在/错误设备 ===
                                // 条件1：设备不在已存在列表中 OR 已存在列表为空
                                // 条件2：设备不在错误列表中 OR 错误列表为空
                                // 只有 2 个条件都满足，才继续处理该设备
                                if ((!ExistedDeviceUuids.Any(t1 => t1.Key == stion.Mac) || ExistedDeviceUuids.Count < 1) && (!ErrorDeviceUuids.Any(t1 => t1.Key == stion.Mac) || ErrorDeviceUuids.Count < 1))
                                {
                                    // === 遍历配置文件 ===
                                    // 查找匹配当前设备的配置节点
                                    foreach (XmlNode childNode2 in xmlNode.ChildNodes)
                                    {
                                        // === 检查 VID 和 PID 是否匹配 ===
                                        // 必须同时满足：
                                        //   条件1: 扫描到的 VID == 配置文件中的 VID
                                        //   条件2: 扫描到的 PID == 配置文件中的 PID
                                        // 只有两个条件都满足，才尝试连接该设备
                                        if (stion.Vid.Equals(childNode2.Attributes.GetNamedItem("Vid").Value) && stion.Pid.Equals(childNode2.Attributes.GetNamedItem("Pid").Value))
                                        {
                                            // === 获取设备特征值 ===
                                            string stionUUid = childNode2.Attributes.GetNamedItem("ServiceUuid").Value;
                                            // GetNamedItem returns null for a missing attribute,
                                            // so a node without any of these three UUID attributes
                                            // throws here. The whole call then ends in the inner
                                            // catch with an empty list.
                                            string charicUUid = childNode2.Attributes.GetNamedItem("CharacteristicUuid").Value;
                                            string writeCharicUUid = childNode2.Attributes.GetNamedItem("WriteCharacteristicUuid").Value;
                                            
                                            // === 尝试连接并创建设备客户端 ===
                                            LogWrapper.Info("###开始连接:" + stion.Mac);
                                            // Returning on the first success limits each pass to
                                            // one new connection. Stations not reached in this
                                            // pass are tried on later passes, again in RSSI order.
                                            if (AddDevice(stion.Mac, stion.Name, stionUUid, charicUUid, writeCharicUUid, stion.Address, childNode2.Name, apparatus, stion.AdvVersion))
                                            {
                                                LogWrapper.Info("###蓝牙client创建完成:" + stion.Mac);
                                                // 连接成功 → 返回设备列表（只添加第一个匹配的设备）
                                                return apparatus;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // 遍历完成或没有可用设备 → 返回设备列表（可能为空）
                        return apparatus;
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                        // A failure in auto mode discards the list and returns a fresh empty one.
                        return new List<MachineBase>();
                    }
                }
                
                // ======== 非自动扫描模式 ========
                // 读取保存的蓝牙连接配置（用户手动配置的设备）
                List<BluetoothHelper.BluetoothCommunicationSetting> settings = BluetoothHelper.Read();
                // Manual mode. The ForEach below moves each saved setting whose MAC appears in the
                // scan into a new order, strongest signal first, and then appends the remaining
                // settings in saved order. For example, saved [X, Y, Z] with Z seen at -50 and X
                // at -80 gives [Z, X, Y], and Y is still attempted although it was not seen. When
                // a MAC is saved twice, LastOrDefault moves the later entry and the earlier one
                // stays among the appended rest.
                if (settings == null)
                {
                    // 没有保存的配置 → 直接返回空设备列表
                    return apparatus;
                }
                
                // === 设备过滤和排序 ===
                // 将扫描到的设备与保存的配置匹配
                List<BluetoothHelper.BluetoothCommunicationSetting> scan = new List<BluetoothHelper.BluetoothCommunicationSetting>();
                
                // 遍历扫描到的设备
                list.ForEach(delegate(BLEStation t)
                {
                    // 查找保存配置中匹配 MAC 地址的最后一个配置
                    BluetoothHelper.BluetoothCommunicationSetting bluetoothCommunicationSetting = (from u in settings
                                                                                                   where u.MAC.Equals(t.Mac)
                                                                                                   select u).LastOrDefault();
                    
                    // 只有找到匹配的配置才处理
                    if (bluetoothCommunicationSetting != null)
                    {
                        // 从原始配置中移除匹配项（后续构建顺序列表）
                        settings.Remove(bluetoothCommunicationSetting);
                        
                        // 添加到扫描列表（按扫描顺序排列）
                        scan.Add(bluetoothCommunicationSetting);
                    }
                });
                
                // 将剩余的配置添加到列表末尾（按保存顺序排列）
                scan.AddRange(settings);
                
                // === 清空错误列表（所有配置都有错误记录、已存在或未启用时） ===
                if (scan.All(t =>
                    {
                        // An entry counts as settled when it is errored, already connected or
                        // disabled. If all entries are settled, or there are none,
                        // ErrorDeviceUuids is cleared, so errored MACs are retried in this same
                        // pass.
                        if (!ErrorDeviceUuids.Any(t1 => t1.Key.Equals(t.MAC)))
                        {
                            return ExistedDeviceUuids.Any(t1 => t1.Key == t.MAC) || !t.Enabled;
                        }
                        return true;
                    }))
                {
                    ErrorDeviceUuids.Clear();
                }
                
                // === 遍历配置顺序连接 ===
                using (List<BluetoothHelper.BluetoothCommunicationSetting>.Enumerator enumerator2 = scan.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        // Uses the same MAC filter as auto mode, plus the Enabled flag. The loop
                        // breaks at the first AddDevice that returns true, so at most one device
                        // is added per call.
                        BluetoothHelper.BluetoothCommunicationSetting item = enumerator2.Current;
                        
                        // 与自动扫描模式相同的过滤条件
                        if ((!ExistedDeviceUuids.Any(t1 => t1.Key == item.MAC) || ExistedDeviceUuids.Count < 1) && (!ErrorDeviceUuids.Any(t1 => t1.Key == item.MAC) || ErrorDeviceUuids.Count < 1))
                        {
                            // 只处理启用的配置
                            if (item.Enabled)
                            {
                                // 尝试连接设备
                                if (AddDevice(item.MAC, item.Name, item.ServiceUuid, item.CharacteristicUuid, item.WriteCharacteristicUuid, item.Address, item.deviceType, apparatus, item.AdvVersion))
                                {
                                    // 连接成功 → 只添加第一个成功的设备（按配置顺序）
                                    break;
                                }
                            }
                        }
                    }
                }
                
                // 返回设备列表（可能为空或只有一个设备）
                return apparatus;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return apparatus;
            }
        }

        /// <summary>
        /// Static filter over raw advertisement data. It keeps only stations whose Advertisement
        /// has key 9 (used as the local name) and either key 7 (service UUID) or key 255
        /// (manufacturer data). When both are present the service-UUID path is used and the
        /// manufacturer data is ignored. On that path deviceFeatures is compared with a number in
        /// the name and deviceVid is not used; on the manufacturer path both lists are used and the
        /// station's Vid and Pid are set. The result keeps the input order.
        /// </summary>
        public static List<BLEStation> FindStionList(List<string> deviceFeatures, List<string> deviceVid, IList<BLEStation> stations)
        {
            List<BLEStation> list = new List<BLEStation>();
            int count = stations.Count;
            for (int i = 0; i < count; i++)
            {
                bool hasLocalName = stations[i].Advertisement.ContainsKey(9);
                bool hasServiceUuid = stations[i].Advertisement.ContainsKey(7);
                bool hasManufacturerData = stations[i].Advertisement.ContainsKey(byte.MaxValue);
                if (!hasLocalName)
                {
                    continue;
                }
                if (!hasServiceUuid && !hasManufacturerData)
                {
                    continue;
                }
                if (hasServiceUuid)
                {
                    // Array.Reverse works in place on the array held in the station's
                    // Advertisement. The stored bytes therefore stay reversed after this call, and
                    // a second pass over the same station object would reverse them back.
                    byte[] uuidBytes = stations[i].Advertisement[7];
                    Array.Reverse(uuidBytes, 0, uuidBytes.Length);
                    // The reversed bytes are rendered as a hex string without dashes and parsed as
                    // a Guid. Anything other than 16 bytes gives a string Guid.Parse rejects, and
                    // the resulting exception is not caught in this method.
                    Guid guid = Guid.Parse(BitConverter.ToString(uuidBytes, 0).Replace("-", string.Empty).ToLower());
                    if (guid != Guid.Parse("41444449-5445-4C42-4C45-4D4F44554C45"))
                    {
                        continue;
                    }
                    byte[] bytes = stations[i].Advertisement[9];
                    string input = ASCIIEncoding.ASCII.GetString(bytes);
                    // The name must contain one letter from the first class, then three digits
                    // captured as NUMBER, then four characters from the bracketed class captured
                    // as MAC, with (?i) making the rest case-insensitive. For a made-up name
                    // "Q5011a2B", NUMBER is "501". Regex.Match finds the pattern anywhere in the
                    // name, not only at its start.
                    string pattern = @"(?<LETTER>[ACQRSabc])(?<NUMBER>\d{3})(?<MAC>(?i)[A-F|0-9]{4})";
                    Match match = Regex.Match(input, pattern);
                    if (match.Success)
                    {
                        string number = match.Groups["NUMBER"].Value;
                        // The station is kept when NUMBER equals a non-empty entry of
                        // deviceFeatures. Unlike on the manufacturer path, an empty string in the
                        // list does not match everything here.
                        if (deviceFeatures.Any((string t) => number.Equals(t) && !string.IsNullOrEmpty(t)))
                        {
                            list.Add(stations[i]);
                        }
                    }
                    continue;
                }
                byte[] manufacturerData = stations[i].Advertisement[byte.MaxValue];
                // Fewer than 11 bytes cannot hold the fields copied below, so such stations are
                // skipped.
                if (manufacturerData == null || manufacturerData.Length < 11)
                {
                    continue;
                }
                byte[] vidBytes = new byte[2];
                byte[] pidBytes = new byte[2];
                byte[] dst3 = new byte[1];
                byte[] dst4 = new byte[6];
                Array.Copy(manufacturerData, 0, vidBytes, 0, 2);
                // There are two layouts. At exactly 13 bytes, the Pid is four bytes at offset 2,
                // followed by six bytes at offset 6. At any other length from 11 up, the Pid is
                // two bytes at offset 2, one byte sits at offset 4, and six bytes follow at offset
                // 5.
                if (manufacturerData.Length == 13)
                {
                    pidBytes = new byte[4];
                    Array.Copy(manufacturerData, 2, pidBytes, 0, 4);
                    Array.Copy(manufacturerData, 6, dst4, 0, 6);
                }
                else
                {
                    Array.Copy(manufacturerData, 2, pidBytes, 0, 2);
                    Array.Copy(manufacturerData, 4, dst3, 0, 1);
                    Array.Copy(manufacturerData, 5, dst4, 0, 6);
                }
                // BitConverter reads the two bytes in the machine's byte order and formats them as
                // four uppercase hex digits; on a little-endian machine, bytes 0x34, 0x12 give
                // "1234". Config Vid values must be written in exactly that form to match.
                string vid = BitConverter.ToUInt16(vidBytes, 0).ToString("X4");
                // The comparison is exact, so an empty deviceVid list drops every
                // manufacturer-data station.
                if (deviceVid.All((string t) => vid != t))
                {
                    continue;
                }
                string pid;
                if (manufacturerData.Length == 13)
                {
                    // The 13-byte layout carries the Pid as four ASCII characters, used as text.
                    // The shorter layout carries it as a number, formatted like the Vid.
                    pid = Encoding.ASCII.GetString(pidBytes);
                }
                else
                {
                    pid = BitConverter.ToUInt16(pidBytes, 0).ToString("X4");
                }
                stations[i].Pid = pid;
                stations[i].Vid = vid;
                // The station is kept when deviceFeatures is null or empty, contains this pid, or
                // contains an empty string as a wildcard. For example, pid "00A1" passes for
                // ["00A1"] or ["", "0100"] but not for ["00a1"].
                if (deviceFeatures == null || deviceFeatures.Count < 1 || deviceFeatures.Any((string t) => t == pid || string.IsNullOrEmpty(t)))
                {
                    list.Add(stations[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// Loads the BLE assembly chosen by IsBLED and prepares the scanner. _TypeObj and
        /// _BLECommTypeObj come from type lookups by full name. _Instance becomes either
        /// BGM210CommClient.Instance (IsBLED mode) or a new scanner object. Any failure is logged;
        /// with _Instance left null, BLEScan stays idle.
        /// </summary>
        private void CreateClient()
        {
            try
            {
                // Releases any previous client first. When called from the constructor, _Instance
                // is still null, so this only forces a collection there.
                DisposeClient();

                string assemblyPath = null; // DLL路径
                string factoryTypeName = null; // 工厂类名
                string commTypeName = null; // 通信类名

                // IsBLED false selects the Windows BLE assembly, with separate scanner and client
                // type names. IsBLED true selects a single type name used for both.
                if (!IsBLED)
                {
                    // ======== Windows BLE 模式 ========
                    // 加载：Selbera.IO.Win10BLE.dll
                    // 工厂类：WindowsBLEScanner（扫描BLE设备）
                    // 通信类：WindowsBLECommClient（BLE 通信客户端）
                    assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) 
                                   + "\\" + "Selbera.IO.Win10BLE.dll";
                    factoryTypeName = "Selbera.IO.Win10BLE.WindowsBLEScanner";
                    commTypeName = "Selbera.IO.Win10BLE.WindowsBLECommClient";
                }
                else
                {
                    // ======== BGM210 模式 ========
                    // 加载：Selbera.IO.BGM210.dll
                    // 工厂类和通信类：都是 BGM210Device（同一个类）
                    assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) 
                                   + "\\" + "Selbera.IO.BGM210.dll";
                    // Both names point at one type, so in IsBLED mode _BLECommTypeObj is that type
                    // too. AddDevice's IsBLED branch does not use it.
                    factoryTypeName = commTypeName = "Selbera.IO.BGM210.BGM210Device";
                }
                
                // === 加载 BLE SDK DLL ===
                // 读取 DLL 文件字节
                byte[] rawAssembly = File.ReadAllBytes(assemblyPath);
                
                // 加载 Assembly（.NET 程序集）
                Assembly assembly = Assembly.Load(rawAssembly);
                
                // 获取工厂类类型（扫描设备类）
                _TypeObj = assembly.GetType(factoryTypeName);
                
                // 获取通信类类型（通信客户端类）
                _BLECommTypeObj = assembly.GetType(commTypeName);
                
                // === 创建 SDK 实例 ===
                if (assembly != null && _TypeObj != null)
                {
                    // assembly.GetType returns null for an unknown name, and a null _TypeObj skips
                    // this block, leaving _Instance null. In Windows mode the scanner is created
                    // only when GetCanUseSystemBLE returns true.
                    if (IsBLED)
                    {
                        // BGM210 模式：使用静态单例实例
                        // BGM210CommClient.Instance 是全局唯一单例，方法取自它自己的类型
                        _TypeObj = (_Instance = BGM210CommClient.Instance).GetType();
                    }
                    else if (DataAccess.BluetoothHelper.GetCanUseSystemBLE())
                    {
                        // Windows BLE 模式：创建实例
                        _Instance = Activator.CreateInstance(_TypeObj);
                    }
                }
            }
            catch (Exception value)
            {
                LogWrapper.Exception(value);
            }
        }

        /// <summary>
        /// Disposes _Instance when it implements ICommClient. In IsBLED mode that object is
        /// BGM210CommClient.Instance, the shared singleton. Errors are swallowed so that
        /// CreateClient continues loading.
        /// </summary>
        private void DisposeClient()
        {
            ICommClient client = default;
            try
            {
                if (_Instance != null)
                {
                    client = _Instance as ICommClient;
                    if (client != null)
                    {
                        client.Dispose();
                    }
                }
                _Instance = null;
                // Forces a full collection after the reference to the previous scanner object has
                // been dropped.
                GC.Collect();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Connects to one BLE station and, on success, appends a MachineBase for it to machines.
        /// It obtains a client (in IsBLED mode from the singleton by reflection, otherwise a fresh
        /// instance of _BLECommTypeObj), publishes the MAC in BLEConnectingMac, applies
        /// BLECommSettings and calls Connect. A successful Connect records the MAC in
        /// ExistedDeviceUuids. A failed one records it in ErrorDeviceUuids, disposes the client and
        /// returns false. The method returns true only when deviceType maps to a machine class, and
        /// any exception is logged and returns false.
        /// </summary>
        private bool AddDevice(string mac, string name, string serviceUuid, string characteristicUuid, 
                       string writeCharacteristicUuid, ulong address, string deviceType, 
                       List<MachineBase> machines, int advVersion)
        {
            try
            {
                // === 通信客户端对象 ===
                ICommClient comm = null;
                
                // In IsBLED mode the connection helper is called by reflection. It gets a station
                // built from only mac and name, and a settings object with ASCII encoding and read
                // and write timeouts of 1000. The client it returns still receives the
                // address-based settings and the Connect call further down.
                if (IsBLED)
                {
                    // === BGM210 模式处理 ===
                    // 获取方法
                    MethodInfo method = _TypeObj.GetMethod("ConnectAndOpenDefaultCharacteristic");
                    
                    // 创建 BLE 对象
                    BLEStation station = new BLEStation
                    {
                        Mac = mac,
                        Name = name,
                        MacType = default(BLEMacType)
                    };
                    
                    // 创建连接配置
                    BLECommSettings bLECommSetting = new BLECommSettings(serviceUuid, characteristicUuid, writeCharacteristicUuid);
                    bLECommSetting.Encoding = Encoding.ASCII;
                    bLECommSetting.WriteTimeout = 1000;
                    bLECommSetting.ReadTimeout = 1000;
                    
                    Debug.WriteLine("BLED Start Connect");
                    
                    // 调用 SDK 方法连接
                    // BGM210CommClient.Instance.ConnectAndOpenDefaultCharacteristic(stion, bLECommSetting)
                    comm = method.Invoke(BGM210CommClient.Instance, new object[2] { station, bLECommSetting }) as ICommClient;
                    
                    Debug.WriteLine("BLED End Connect");
                }
                else if (_BLECommTypeObj != null)
                {
                    // === Windows BLE 模式处理 ===
                    // 直接创建通信客户端
                    comm = Activator.CreateInstance(_BLECommTypeObj) as ICommClient;
                }
                
                // === 检查通信客户端是否创建成功 ===
                if (comm != null)
                {
                    // 设置当前正在连接的 MAC 地址
                    BLEConnectingMac = mac;
                    
                    // 更新 UI（显示“正在连接”状态）
                    MainForm.ShowDeviceCount();
                    
                    // === 配置通信参数 ===
                    comm.SetCommSettings(new BLECommSettings(
                        address,              // 设备地址（ulong 类型）
                        serviceUuid,          // Service UUID
                        characteristicUuid,   // 读取 Characteristic UUID
                        writeCharacteristicUuid, // 写入 Characteristic UUID
                        advVersion            // 广播数据版本
                    ));
                    
                    // === 建立 BLE 连接 ===
                    if (comm.Connect())
                    {
                        // === 连接成功 → 记录到已存在设备列表 ===
                        ExistedDeviceUuids.Add(mac, new BLEUuid
                        {
                            Name = name,
                            ServiceUuid = serviceUuid,
                            CharacteristicUuid = characteristicUuid,
                            WriteCharacteristicUuid = writeCharacteristicUuid,
                            Address = address,
                            DeviceType = deviceType,
                            AdvVersion = advVersion
                        });
                    }
                    else
                    {
                        // === 连接失败 → 记录到错误设备列表 ===
                        ErrorDeviceUuids.Add(mac, new BLEUuid
                        {
                            Name = name,
                            ServiceUuid = serviceUuid,
                            CharacteristicUuid = characteristicUuid,
                            WriteCharacteristicUuid = writeCharacteristicUuid,
                            Address = address,
                            DeviceType = deviceType,
                            AdvVersion = advVersion
                        });
                        
                        // 释放通信资源
                        comm.Dispose();
                        
                        // 返回 false（本次连接失败）
                        return false;
                    }
                    
                    // === 连接成功后续处理 ===
                    Debug.WriteLine("BLE Start Connect Succ");
                    
                    // === 根据设备类型创建 MachineBase 对象 ===
                    MachineBase machine2;
                    // The switch runs only after Connect succeeded and the MAC was recorded in
                    // ExistedDeviceUuids. Each case wraps the open client in its machine class and
                    // calls InitMachine. ExistedDeviceUuids.Add and ErrorDeviceUuids.Add above
                    // throw ArgumentException for a MAC already present, which ends the call in
                    // the catch with false.
                    switch (deviceType)
                    {
                        case "DPCEX_PTR":
                            // DPC-EX PTR 类型
                            machine2 = new MachineDPCEX_PTR(comm);
                            return InitMachine(mac, machines, machine2);
                        case "DPCEX_PGC":
                            // DPC-EX PGC 类型
                            machine2 = new MachineDPCEX_PGC(comm);
                            return InitMachine(mac, machines, machine2);
                        case "DPCEX_DPC":
                            // DPC-EX DPC 类型
                            machine2 = new MachineDPCEX_DPC(comm);
                            return InitMachine(mac, machines, machine2);
                        case "DPG2":
                            // DPG2 类型
                            machine2 = new DPG2Machine(comm);
                            return InitMachine(mac, machines, machine2);
                        case "P26b":
                            // P26b 类型
                            machine2 = new P26bMachine(comm);
                            return InitMachine(mac, machines, machine2);
                        case "P26c":
                            // P26c 类型
                            machine2 = new P26cMachine(comm);
                            return InitMachine(mac, machines, machine2);
                        case "P26d":
                            // P26d 类型
                            machine2 = new P26dMachine(comm);
                            return InitMachine(mac, machines, machine2);
                        // "P26e" maps to DPG3Machine.
                        case "P26e":
                            // P26e 类型
                            machine2 = new DPG3Machine(comm);
                            return InitMachine(mac, machines, machine2);
                        // The *idn? reply, sent over the already open client, decides the class. A
                        // correct reply containing P15d, P15e or DDT gives a DDTMachine; an
                        // incorrect reply or any other text gives a DPC2Machine.
                        case "DPC2":
                            // === DPC2 类型特殊判断 ===
                            // DPC2 可能是 DPC2Machine 或 DDTMachine
                            // 需要发送 *idn? 命令读取设备信息
                            iResult u = comm.Execute(new iTextCommand("*idn?\r\n"), new iPolicy(1000, 500, 2));
                            
                            // 检查 *idn? 响应
                            if (u.IsCorrect && (u.GetResultString().Contains("P15d") || u.GetResultString().Contains("P15e") || u.GetResultString().Contains("DDT")))
                            {
                                // 型号包含 P15d 或 P15e 或 DDT → 创建 DDTMachine
                                machine2 = new BrareLia.IOComm.DDTMachine(comm);
                            }
                            else
                            {
                                // 其他型号 → 创建 DPC2Machine
                                machine2 = new DPC2Machine(comm);
                            }
                            return InitMachine(mac, machines, machine2);
                        // Both P27a and P27b map to HPCMachine.
                        case "P27a":
                        case "P27b":
                            // HPC 类型（P27a/P27b）
                            machine2 = new HPCMachine(comm);
                            return InitMachine(mac, machines, machine2);
                        case "PGC2":
                            // PGC2 类型
                            machine2 = new PGC2Machine(comm);
                            return InitMachine(mac, machines, machine2);
                        // Reached for any deviceType string without a case, including one that
                        // differs only in letter case. The MAC stays in ExistedDeviceUuids from
                        // the Connect step above.
                        default:
                            // 未知 deviceType → 返回 false
                            return false;
                    }
                }
                else
                {
                    // comm == null → 通信客户端创建失败 → 返回 false
                    return false;
                }
            }
            catch (Exception value)
            {
                LogWrapper.Exception(value);
                return false;
            }
        }

        /// <summary>
        /// PortName becomes the MAC, which is what ExistedPorts, the port check at the start of
        /// VerifyApparatus and RemoveBLEExistedStatus compare against. IsBLEConnect true keeps an
        /// added device from being disposed in VerifyApparatus. The method always returns true, so
        /// AddDevice returns true for every known type.
        /// </summary>
        private static bool InitMachine(string mac, List<MachineBase> machines, MachineBase machine)
        {
            machine.PortName = mac;
            machine.IsBLEConnect = true;
            machines.Add(machine);
            return true;
        }

        /// <summary>
        /// Called for IMultiModule candidates before the SN is read. It replaces pGauge through ref
        /// with a new GaugeWithMultiModule, discarding the caller's Gauge. It then fills the gauge
        /// according to the first interface the machine implements, tested in the order shown. A
        /// machine matching none of them still returns true with an unfilled multi-module gauge,
        /// and false means a required read failed or threw.
        /// </summary>
        private bool InitializeMultiGauge(MachineBase machine, ref Gauge pGauge)
        {
            try
            {
                pGauge = new GaugeWithMultiModule();

                if (machine is IMultiModuleOfMPC2)
                {
                    // RealPressure is assigned and RealValue is tested for NaN afterwards; only
                    // that NaN check decides failure here.
                    pGauge.RealPressure = machine.ReadPressure();

                    if (double.IsNaN(pGauge.RealValue))
                    {
                        return false;
                    }

                    (pGauge as GaugeWithMultiModule).DeviceModules = (machine as IMultiModuleOfMPC2).GetDeviceModules();
                }
                else if (machine is IMulti760)
                {
                    (pGauge as GaugeWithMultiModule).DeviceModules = (machine as IMulti760).GetDeviceModules();
                }
                else if (machine is IMulti660)
                {
                    List<object> list = new List<object>();
                    Selbera.Comm.Devices.ATC.Data.AllElectricityData dataInCelsius = new Selbera.Comm.Devices.ATC.Data.AllElectricityData();
                    Selbera.Comm.Devices.ATC.Data.AllElectricityData temp = new Selbera.Comm.Devices.ATC.Data.AllElectricityData();
                    string unit = "°C";
                    List<T01ChannelItme> onlineChnnels = new List<T01ChannelItme>();
                    // The as-casts assume the concrete class behind each interface. An IMulti660
                    // that is not an ATCMachine causes a null dereference here, which the catch
                    // below turns into false.
                    T01ScanHelper scanHelper = new T01ScanHelper((machine as ATCMachine).atc);

                    // The && short-circuits, so the online channels are read only after all
                    // channel data was read. Out arguments are always assigned by a method that
                    // returns normally, so the "°C" initial value never survives a completed call.
                    if (scanHelper.GetAllChnnelsData(out temp) && scanHelper.GetAllOnlineChnnels(out onlineChnnels, out unit))
                    {
                        dataInCelsius = T01DataPicker.convertCtoUnit(temp, unit, onlineChnnels);
                        list.Add(dataInCelsius);
                        list.Add(unit);
                        list.Add(onlineChnnels);
                        // Para holds three items in fixed order: converted data, unit string,
                        // online channel list. The 670, 1210 and PCB branches use the same order
                        // with their own types.
                        pGauge.Para = list;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (machine is IMulti670)
                {
                    List<object> list2 = new List<object>();
                    Selbera.Comm.Devices.ATCU.Data.AllElectricityData dataInCelsius2 = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                    Selbera.Comm.Devices.ATCU.Data.AllElectricityData temp2 = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                    string unit2 = "°C";
                    List<RTCChannelItme> onlineChnnels2 = new List<RTCChannelItme>();
                    // Same pattern for RTC devices, and the cast to RTCMachine carries the same
                    // assumption about the concrete class.
                    RTCScanHelper scanHelper2 = new RTCScanHelper((machine as RTCMachine).DeviceInstance);

                    if (scanHelper2.GetAllChannelsData(out temp2) && scanHelper2.GetAllOnlineChannels(out onlineChnnels2, out unit2))
                    {
                        dataInCelsius2 = RTCDataPicker.convertCtoUnit(temp2, unit2, onlineChnnels2);
                        list2.Add(dataInCelsius2);
                        list2.Add(unit2);
                        list2.Add(onlineChnnels2);
                        pGauge.Para = list2;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (machine is IMulti1210)
                {
                    List<object> list3 = new List<object>();
                    Selbera.Comm.Devices.ATCU.Data.AllElectricityData dataInCelsius3 = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                    Selbera.Comm.Devices.ATCU.Data.AllElectricityData temp3 = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                    string unit3 = "°C";
                    List<UTCChannelItme> onlineChnnels3 = new List<UTCChannelItme>();
                    UTCScanHelper scanHelper3 = new UTCScanHelper((machine as UTCMachine).DeviceInstance);

                    if (scanHelper3.GetAllChnnelsData(out temp3) && scanHelper3.GetAllOnlineChnnels(out onlineChnnels3, out unit3))
                    {
                        dataInCelsius3 = UTCDataPicker.convertCtoUnit(temp3, unit3, onlineChnnels3);
                        list3.Add(dataInCelsius3);
                        list3.Add(unit3);
                        list3.Add(onlineChnnels3);
                        pGauge.Para = list3;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (machine is IMultiPCB)
                {
                    List<object> list4 = new List<object>();
                    Selbera.Comm.Devices.PCB.Data.AllElectricityData dataInCelsius4 = new Selbera.Comm.Devices.PCB.Data.AllElectricityData();
                    Selbera.Comm.Devices.PCB.Data.AllElectricityData temp4 = new Selbera.Comm.Devices.PCB.Data.AllElectricityData();
                    string unit4 = "°C";
                    List<PCBChannelItme> onlineChnnels4 = new List<PCBChannelItme>();
                    PCBScanHelper scanHelper4 = new PCBScanHelper((machine as PCBMachine).DeviceInstance);

                    if (scanHelper4.GetAllChannelsData(out temp4) && scanHelper4.GetAllOnlineChannels(out onlineChnnels4, out unit4))
                    {
                        dataInCelsius4 = PCBDataPicker.convertCtoUnit(temp4, unit4, onlineChnnels4);
                        list4.Add(dataInCelsius4);
                        list4.Add(unit4);
                        list4.Add(onlineChnnels4);
                        pGauge.Para = list4;
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Reads a first value for the machine types it knows, checking concrete classes in the
        /// order shown. It returns false when that value is NaN or a version check fails.
        /// TAUMachine and MachineDPCEX_PTR need nothing, DPC2Machine stores a pressure without
        /// checking it, and any class not listed passes unchanged. Exceptions are logged and count
        /// as failure.
        /// </summary>
        private bool InitializeOtherGauge(MachineBase machine, ref Gauge pGauge)
        {
            try
            {
                if (machine is TAUMachine)
                {
                }
                else if (machine is MPCMachine)
                {
                    // MPCMachine, APC2Machine, MachineDPCEX_PGC and MachineDPCEX_DPC all use this
                    // pattern: store the reading as RealPressure, then reject the device if
                    // RealValue is NaN.
                    pGauge.RealPressure = machine.ReadPressure();
                    if (double.IsNaN(pGauge.RealValue))
                    {
                        return false;
                    }
                }
                else if (machine is APC2Machine)
                {
                    pGauge.RealPressure = machine.ReadPressure();
                    if (double.IsNaN(pGauge.RealValue))
                    {
                        return false;
                    }
                }
                else if (machine is PGC2Machine)
                {
                    // PGC2 and DPG2 read one structure in which each field must be a number:
                    // pressure, then atmospheric pressure, then temperature, stopping at the first
                    // NaN. Each is stored as the DoubleToICString text, a colon and the unit's
                    // Display text, in the form "<value>:<unit>".
                    Selbera.Comm.Devices.PGC2.PressureStruct pressureStruct = (machine as PGC2Machine).ReadPressureStruct();

                    if (!double.IsNaN(pressureStruct.Pressure.Value))
                    {
                        pGauge.RealPressure = pressureStruct.Pressure.Value.DoubleToICString() + ":" + pressureStruct.Pressure.Unit.Display;
                    }
                    else
                    {
                        return false;
                    }

                    if (!double.IsNaN(pressureStruct.AtmPressure.Value))
                    {
                        pGauge.RealAtm = pressureStruct.AtmPressure.Value.DoubleToICString() + ":" + pressureStruct.AtmPressure.Unit.Display;
                    }
                    else
                    {
                        return false;
                    }

                    if (!double.IsNaN(pressureStruct.Temperature.Value))
                    {
                        pGauge.RealTemperatureStr = pressureStruct.Temperature.Value.DoubleToICString() + ":" + pressureStruct.Temperature.Unit.Display;
                    }
                    else
                    {
                        return false;
                    }

                    // Only a PGC2 that is not IsPGC2_S reads the electricity range into the gauge
                    // and requires an electricity value. That value comes from the structure read
                    // above, not from a new read after the range.
                    if (!(machine as PGC2Machine).IsPGC2_S)
                    {
                        (machine as PGC2Machine).ReadElectricityRange(ref pGauge);

                        if (!double.IsNaN(pressureStruct.Electricity.Value))
                        {
                            pGauge.RealElectricity = pressureStruct.Electricity.Value.DoubleToICString() + ":" + pressureStruct.Electricity.Unit.Display;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else if (machine is DPG2Machine)
                {
                    Selbera.Comm.Devices.DPG2.PressureStruct pressureStructp = (machine as DPG2Machine).ReadPressureStruct();

                    if (!double.IsNaN(pressureStructp.Pressure.Value))
                    {
                        pGauge.RealPressure = pressureStructp.Pressure.Value.DoubleToICString() + ":" + pressureStructp.Pressure.Unit.Display;
                    }
                    else
                    {
                        return false;
                    }

                    if (!double.IsNaN(pressureStructp.AtmPressure.Value))
                    {
                        pGauge.RealAtm = pressureStructp.AtmPressure.Value.DoubleToICString() + ":" + pressureStructp.AtmPressure.Unit.Display;
                    }
                    else
                    {
                        return false;
                    }

                    if (!double.IsNaN(pressureStructp.Temperature.Value))
                    {
                        pGauge.RealTemperatureStr = pressureStructp.Temperature.Value.DoubleToICString() + ":" + pressureStructp.Temperature.Unit.Display;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (machine is BrareLia.IOComm.DDTMachine)
                {
                    // A DDT device is accepted when GetVersion, called on its device instance cast
                    // to DPC2Base, answers correctly with a non-empty string. No pressure is
                    // stored for it.
                    Selbera.Comm.Devices.iResponse<string> version = ((Selbera.Comm.Devices.DPC2Base)(machine as BrareLia.IOComm.DDTMachine).DeviceInstance).GetVersion();

                    if (!(version.IsCorrect && !string.IsNullOrEmpty(version.Result)))
                    {
                        return false;
                    }
                }
                else
                {
                    if (machine is MachineDPCEX_PTR)
                    {
                    }
                    else if (machine is MachineDPCEX_PGC)
                    {
                        pGauge.RealPressure = machine.ReadPressure();
                        if (double.IsNaN(pGauge.RealValue))
                        {
                            return false;
                        }
                    }
                    else if (machine is MachineDPCEX_DPC)
                    {
                        pGauge.RealPressure = machine.ReadPressure();
                        if (double.IsNaN(pGauge.RealValue))
                        {
                            return false;
                        }
                    }
                    else if (machine is DPC2Machine)
                    {
                        // There is no NaN check here, so a DPC2Machine is accepted even if the
                        // pressure read returned NaN.
                        pGauge.RealPressure = machine.ReadPressure();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs the driver installer's detection for this software with the calling thread's UI
        /// culture, which Start set on the scanner thread.
        /// </summary>
        private void ShowDriveForm()
        {
            USBDriverInstaller.DetectAndShowUninstallDriverDevices(TelveriaSoftwareName.TELVERIA_CALIBRATION_CONTROLLER, Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Builds the serial candidates. It lists port names and drops blacklisted ports and the
        /// port named by BGM210CommClient.BGM210Com. Each port not in ExistedPorts is opened as a
        /// probe at IOBaudRate, GetTypeFun identifies the device from its reply, and the matching
        /// machine is created. A second probe at CDPBaudrate can add a DPS_EX device. A failure on
        /// one port is logged and the loop moves on to the next.
        /// </summary>
        private List<MachineBase> GetAllPortDevicesWithoutExist()
        {
            List<MachineBase> apparatus = new List<MachineBase>();
            try
            {
                // Distinct removes repeated names, so a port is not probed twice in one pass.
                List<string> portNames = System.IO.Ports.SerialPort.GetPortNames().Distinct().ToList();

                if (this.MainForm.SerialPortBlacklist != null && this.MainForm.SerialPortBlacklist.Count > 0)
                {
                    // All is used only to run the lambda for each blacklist entry; returning true
                    // keeps it from stopping early.
                    this.MainForm.SerialPortBlacklist.All((string t) =>
                    {
                        if (portNames.Contains(t))
                        {
                            portNames.Remove(t);
                        }
                        return true;
                    });
                }

                string bGM210Com = BGM210CommClient.BGM210Com;
                if (!string.IsNullOrEmpty(bGM210Com) && portNames.Contains(bGM210Com))
                {
                    portNames.Remove(bGM210Com);
                }

                portNames.RemoveAll((string temp) => this.MainForm.SerialPortBlacklist.Contains(temp));

                foreach (string portName in portNames)
                {
                    try
                    {
                        int value = 0;

                        // Read once per port. A missing or non-numeric IOBaudRate falls back to
                        // 9600, so "19200" gives 19200 and "" gives 9600.
                        if (!int.TryParse(SystemSet.Instance["IOBaudRate"], out value))
                        {
                            value = 9600;
                        }

                        if (!ExistedPorts.Contains(portName))
                        {
                            // Apart from the port and rate, the probe settings are fixed: no
                            // parity, 8 data bits, two stop bits. The port object is kept in
                            // SerialPort and closed again by GetTypeFun.
                            SerialPort = new MySerialPort(portName, value, Parity.None, 8, StopBits.Two);

                            BrareLia.BizLogic.GaugeType typeFun = GetTypeFun(SerialPort);

                            switch (typeFun)
                            {
                                // Unknown and DPGW add nothing. Every other recognised type adds
                                // one machine built from the same port name and rate, except PGC2,
                                // which reuses the probe port object.
                                case GaugeType.Unknown:
                                    break;
                                case GaugeType.HPC:
                                    apparatus.Add(new HPCMachine(portName, value));
                                    break;
                                case GaugeType.DPG:
                                    apparatus.Add(new SELVENO211273Machine(portName, value));
                                    break;
                                case GaugeType.DPGW:
                                    break;
                                case GaugeType.DPG2:
                                    apparatus.Add(new DPG2Machine(portName, value));
                                    break;
                                case GaugeType.MPC2:
                                    apparatus.Add(MPC2Machine.CreateSerialPort(portName, value));
                                    break;
                                case GaugeType.DPG3:
                                    apparatus.Add(new DPG3Machine(portName, value));
                                    break;
                                case GaugeType.DPG4:
                                    apparatus.Add(new DPG4Machine(portName, value));
                                    break;
                                case GaugeType.P26b:
                                    apparatus.Add(new P26bMachine(portName, value));
                                    break;
                                case GaugeType.P26c:
                                    apparatus.Add(new P26cMachine(portName, value));
                                    break;
                                case GaugeType.P26d:
                                    apparatus.Add(new P26dMachine(portName, value));
                                    break;
                                case GaugeType.MPC:
                                    apparatus.Add(MPCMachine.CreateSerialPort(portName, value));
                                    break;
                                case GaugeType.PGC2:
                                    apparatus.Add(new PGC2Machine(SerialPort));
                                    break;
                                case GaugeType.DPCEX_PTR:
                                    apparatus.Add(new MachineDPCEX_PTR(portName, value));
                                    break;
                                case GaugeType.DPCEX_PGC:
                                    apparatus.Add(new MachineDPCEX_PGC(portName, value));
                                    break;
                                case GaugeType.DPCEX_DPC:
                                    apparatus.Add(new MachineDPCEX_DPC(portName, value));
                                    break;
                                case GaugeType.DPS_EX:
                                    apparatus.Add(new DPSEXMachine(portName, value));
                                    break;
                                case GaugeType.PPI:
                                    apparatus.Add(new PPIMachine(portName, value, false));
                                    break;
                            }

                            // This second probe is skipped when IOBaudRate already equals 4800. A
                            // DPS_EX answer at 4800 adds a DPSEXMachine at 4800 only if the first
                            // probe did not already add a machine for this port. Any other answer
                            // at 4800 is ignored.
                            if (value != CDPBaudrate)
                            {
                                SerialPort = new MySerialPort(portName, CDPBaudrate, Parity.None, 8, StopBits.Two);

                                typeFun = GetTypeFun(SerialPort);

                                if (typeFun == GaugeType.DPS_EX && !apparatus.Any((MachineBase t) => t.PortName == portName))
                                {
                                    apparatus.Add(new DPSEXMachine(portName, CDPBaudrate));
                                }
                            }
                        }
                    }
                    catch (Exception value2)
                    {
                        LogWrapper.Exception(value2);
                    }
                }
            }
            catch (Exception e)
            {
                // Reached only for failures outside the per-port try, such as listing the ports or
                // applying the blacklist. It disposes MachineBase and closes the last probe port
                // before logging.
                if (MachineBase != null)
                {
                    MachineBase.Dispose();
                }

                if (SerialPort != null)
                {
                    SerialPort.Close();
                }
                LogWrapper.Exception(e);
            }
            return apparatus;
        }

        /// <summary>
        /// Builds the USB candidates in two stages. The first stage collects the online devices of
        /// every family, plus three fixed VID/PID lookups on early calls, only to decide whether to
        /// run the driver check. In the second stage each family is looked up by its own VID and
        /// PID. A machine is created for every location not yet in ExistedLocations, with the VID
        /// and PID copied onto it.
        /// </summary>
        private List<MachineBase> GetAllUsbDevicesWithoutExist()
        {
            List<MachineBase> apparatus = new List<MachineBase>();

            // This first lookup is outside the try, so an exception from it leaves the method and
            // reaches RealtimeScan's catch through ScanDevices.
            List<DeviceProperties> list = HPCBase.GetAllOnlineUSBDevices();

            // An exception from any family below skips the families after it without logging. This
            // list is used only for the driver check.
            try
            {
                list.AddRange(ATCBase.GetAllOnlineUSBDevices());

                list.AddRange(TAUBase.GetAllOnlineUSBDevices());

                list.AddRange(PGC2Base.GetAllOnlineUSBDevices());

                list.AddRange(DPC2Device.GetAllOnlineUSBDevices());

                list.AddRange(DDTDevice.GetAllOnlineUSBDevices());

                list.AddRange(APC2Base.GetAllOnlineUSBDevices());

                list.AddRange(RTC.GetAllOnlineUSBDevices());

                list.AddRange(UTC.GetAllOnlineUSBDevices());

                list.AddRange(PCB.GetAllOnlineUSBDevices());
            }
            catch
            {
            }
            if (intClose < 3)
            {
                list.AddRange(GetSTM32USBDevices());

                list.AddRange(GetAviationPlugToUSBDevices());

                list.AddRange(GetUTEKToUSBDevices());

                intClose++;
            }

            // The driver check runs on every scan in which any listed device is present, not only
            // when one is first attached.
            if (list != null && list.Count != 0)
            {
                ShowDriveForm();
            }

            List<DeviceProperties> devices = new List<DeviceProperties>();

            // The same pattern repeats for each family. Find must return true and yield at least
            // one device, and a device whose DeviceLocation is already in ExistedLocations is
            // skipped.
            if (USBDevice.Find(HPCMachine.HPCVID, HPCMachine.HPCPID, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item in devices)
                {
                    if (!ExistedLocations.Contains(item.DeviceLocation))
                    {
                        HPCMachine hPCMachine = new HPCMachine(item.VID, item.PID, item.DeviceLocation);
                        hPCMachine.Vid = item.VID;
                        hPCMachine.Pid = item.PID;
                        apparatus.Add(hPCMachine);
                    }
                }
            }

            // A fresh list is created before each Find, which receives it by ref, so devices of
            // one family are not turned into machines of the next.
            devices = new List<DeviceProperties>();

            if (USBDevice.Find(T01ScanHelper.Vid, T01ScanHelper.Pid, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item2 in devices)
                {
                    if (!ExistedLocations.Contains(item2.DeviceLocation))
                    {
                        ATCMachine aTCMachine = new ATCMachine(item2.VID, item2.PID, item2.DeviceLocation);
                        aTCMachine.Vid = item2.VID;
                        aTCMachine.Pid = item2.PID;
                        apparatus.Add(aTCMachine);
                    }
                }
            }

            devices = new List<DeviceProperties>();

            if (USBDevice.Find(RTCScanHelper.Vid, RTCScanHelper.Pid, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item3 in devices)
                {
                    if (!ExistedLocations.Contains(item3.DeviceLocation))
                    {
                        RTCMachine rtcMachine = new RTCMachine(item3.VID, item3.PID, item3.DeviceLocation);
                        rtcMachine.Vid = item3.VID;
                        rtcMachine.Pid = item3.PID;
                        apparatus.Add(rtcMachine);
                    }
                }
            }
            devices = new List<DeviceProperties>();

            if (USBDevice.Find(PCBScanHelper.Vid, PCBScanHelper.Pid, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item3 in devices)
                {
                    if (!ExistedLocations.Contains(item3.DeviceLocation))
                    {
                        PCBMachine pcbMachine = new PCBMachine(item3.VID, item3.PID, item3.DeviceLocation);
                        pcbMachine.Vid = item3.VID;
                        pcbMachine.Pid = item3.PID;
                        apparatus.Add(pcbMachine);
                    }
                }
            }
            devices = new List<DeviceProperties>();

            if (USBDevice.Find(UTCScanHelper.Vid, UTCScanHelper.Pid, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item4 in devices)
                {
                    if (!ExistedLocations.Contains(item4.DeviceLocation))
                    {
                        UTCMachine uTCMachine = new UTCMachine(item4.VID, item4.PID, item4.DeviceLocation);
                        uTCMachine.Vid = item4.VID;
                        uTCMachine.Pid = item4.PID;
                        apparatus.Add(uTCMachine);
                    }
                }
            }

            devices = new List<DeviceProperties>();
            if (USBDevice.Find(TAUBase.VID, TAUBase.PID, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item5 in devices)
                {
                    if (!ExistedLocations.Contains(item5.DeviceLocation))
                    {
                        TAUMachine tAUMachine = new TAUMachine(item5.VID, item5.PID, item5.DeviceLocation);
                        tAUMachine.Vid = item5.VID;
                        tAUMachine.Pid = item5.PID;
                        apparatus.Add(tAUMachine);
                    }
                }
            }

            devices = new List<DeviceProperties>();

            if (USBDevice.Find(APC2Machine.VID, APC2Machine.PID, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item6 in devices)
                {
                    if (!ExistedLocations.Contains(item6.DeviceLocation))
                    {
                        APC2Machine aPC2Machine = new APC2Machine(item6.VID, item6.PID, item6.DeviceLocation);
                        aPC2Machine.Vid = item6.VID;
                        aPC2Machine.Pid = item6.PID;
                        apparatus.Add(aPC2Machine);
                    }
                }
            }

            devices = new List<DeviceProperties>();
            if (USBDevice.Find(PGC2Base.VID, PGC2Base.PID, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item7 in devices)
                {
                    if (!ExistedLocations.Contains(item7.DeviceLocation))
                    {
                        PGC2Machine pGC2Machine = new PGC2Machine(item7.VID, item7.PID, item7.DeviceLocation);
                        pGC2Machine.Vid = item7.VID;
                        pGC2Machine.Pid = item7.PID;
                        apparatus.Add(pGC2Machine);
                    }
                }
            }
            devices = new List<DeviceProperties>();
            if (USBDevice.Find(DDTDevice.VID, DDTDevice.PID, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item8 in devices)
                {
                    if (!ExistedLocations.Contains(item8.DeviceLocation))
                    {
                        BrareLia.IOComm.DDTMachine dDTMachine = new BrareLia.IOComm.DDTMachine(item8.VID, item8.PID, item8.DeviceLocation);
                        dDTMachine.Vid = item8.VID;
                        dDTMachine.Pid = item8.PID;
                        apparatus.Add(dDTMachine);
                    }
                }
            }

            devices = new List<DeviceProperties>();
            if (USBDevice.Find(DPC2Device.VID, DPC2Device.PID, ref devices) && devices != null && devices.Count > 0)
            {
                foreach (DeviceProperties item9 in devices)
                {
                    if (!ExistedLocations.Contains(item9.DeviceLocation))
                    {
                        BrareLia.IOComm.DPC2Machine dPC2Machine = new BrareLia.IOComm.DPC2Machine(item9.VID, item9.PID, item9.DeviceLocation);
                        dPC2Machine.Vid = item9.VID;
                        dPC2Machine.Pid = item9.PID;
                        apparatus.Add(dPC2Machine);
                    }
                }
            }

            return apparatus;
        }

        /// <summary>
        /// Identifies the device on a serial port from its reply to "255:R:OVER". Substrings are
        /// tested in a fixed order, the first match wins, and the more specific markers come before
        /// the broad ones. The port is closed in finally on every path, including the early
        /// returns. Any exception is logged at debug level and gives Unknown.
        /// </summary>
        private static BrareLia.BizLogic.GaugeType GetTypeFun(MySerialPort serialPort)
        {
            BrareLia.BizLogic.GaugeType result = GaugeType.Unknown;
            try
            {
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }

                int attempt = 0;
                int maxRetryTimes = 3;

                string value;

                // The loop has an empty body and sends the query at most three times. It stops at
                // the first non-empty reply, or once attempt reaches 3. A null reply counts as
                // empty and is retried; if the last reply is null, the first Contains below throws
                // and Unknown is returned.
                for (value = string.Empty; string.IsNullOrEmpty(value) && attempt++ < maxRetryTimes; value = serialPort.SendCommand("255:R:OVER", "\0", maxRetryTimes, 50))
                {
                }

                // Order matters here. "PGC-HOST" must be tested before the later "PGC" test, which
                // would return DPG, and "DPG V2" before the broad "DPG" test.
                if (value.Contains("PGC-HOST"))
                {
                    return GaugeType.PGC2;
                }

                if (value.Contains("DPG V2"))
                {
                    return GaugeType.DPG2;
                }

                if (value.Contains("DPG V3") || value.Contains("DPGA V3"))
                {
                    return GaugeType.DPG3;
                }

                // For a made-up *idn? reply "A,B,C,P26c-1", the split gives four fields and field
                // 3 starts with "P26c", so the result is P26c. Three or fewer fields give DPG4,
                // and so does an exception. Four or more fields with another prefix give Unknown.
                if (value.Contains("DPG V4"))
                {
                    try
                    {
                        string[] idnFields = serialPort.SendCommand("*idn?", "\0", maxRetryTimes, 50).Split(',');

                        if (idnFields.Count() > 3)
                        {
                            if (idnFields[3].StartsWith("P26b"))
                            {
                                return GaugeType.P26b;
                            }

                            if (idnFields[3].StartsWith("P26c"))
                            {
                                return GaugeType.P26c;
                            }

                            if (idnFields[3].StartsWith("P26d"))
                            {
                                return GaugeType.P26d;
                            }
                        }
                        else
                        {
                            return GaugeType.DPG4;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                        return GaugeType.DPG4;
                    }

                    return result;
                }

                // A reply containing DPC-EX is refined by PGC-EX, then PTR-EX, and defaults to
                // DPCEX_DPC. Without DPC-EX, the same two markers still map to DPCEX_PGC and
                // DPCEX_PTR.
                if (value.Contains("DPC-EX"))
                {
                    if (value.Contains("PGC-EX"))
                    {
                        return GaugeType.DPCEX_PGC;
                    }

                    if (value.Contains("PTR-EX"))
                    {
                        return GaugeType.DPCEX_PTR;
                    }

                    return GaugeType.DPCEX_DPC;
                }

                if (value.Contains("PGC-EX"))
                {
                    return GaugeType.DPCEX_PGC;
                }

                if (value.Contains("PTR-EX"))
                {
                    return GaugeType.DPCEX_PTR;
                }

                if (value.Contains("DPC-HOST"))
                {
                    return GaugeType.DPC2;
                }

                // Broad test: any of these digit sequences anywhere in the reply, a "DPG" without
                // "DPG V2", or any "PGC" yields DPG. It runs before the P25 and MPC tests, so a
                // reply containing both "211" and "P25A" is classified as DPG.
                if (value.Contains("211") || value.Contains("273") || value.Contains("681") || value.Contains("672") || (value.Contains("DPG") && !value.Contains("DPG V2")) || value.Contains("PGC"))
                {
                    return GaugeType.DPG;
                }

                // ToUpper makes this test case-insensitive, unlike every other test in this
                // method.
                if (value.ToUpper().Contains("P25A") || value.ToUpper().Contains("P25B") || value.ToUpper().Contains("P25C") || value.ToUpper().Contains("P25D") || value.ToUpper().Contains("P25E") || value.ToUpper().Contains("P25F") || value.ToUpper().Contains("P25G") || value.ToUpper().Contains("P25H"))
                {
                    return GaugeType.MPC2;
                }

                if (value.Contains("MPC") || value.Contains("P02") || value.Contains("820") || value.Contains("821") || value.Contains("822") || value.Contains("836") || value.Contains("770") || value.Contains("780"))
                {
                    return GaugeType.MPC;
                }

                // "DS" is matched anywhere, so any reply containing those two letters that reaches
                // this point is classified as DPS_EX.
                if (value.Contains("DPS") || value.Contains("CDP") || value.Contains("PMK") || value.Contains("DS"))
                {
                    return GaugeType.DPS_EX;
                }

                if (value.Contains("PPI"))
                {
                    return GaugeType.PPI;
                }

                return result;
            }
            catch (Exception value2)
            {
                LogWrapper.Debug(value2.ToString());
                return result;
            }
            finally
            {
                serialPort.Close();
            }
        }

        /// <summary>
        /// Sleeps up to delayNum × delayMS, checking Running after each slice, so a stop is noticed
        /// within one slice. For example, (30, 50) waits up to 1500 ms but returns within 50 ms of
        /// Running clearing. With Running already false it still sleeps one slice.
        /// </summary>
        private void DelayTime(int delayNum, int delayMS = 50)
        {
            for (int i = 0; i < delayNum; i++)
            {
                Thread.Sleep(delayMS);
                if (!Running)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Probes one port with five machine classes in turn, asking each for GetSELVENOMachineType
        /// and matching the result by substrings. A match is added to the result unless the port is
        /// blacklisted, in which case that probe is closed. Every probe object is disposed after
        /// its check, including the ones placed in the returned list.
        /// </summary>
        private List<MachineBase> GetMachines(string portName, int baudrate)
        {
            List<MachineBase> list = new List<MachineBase>();
            SELVENO211273Machine selveNo211273Machine = new SELVENO211273Machine(portName, baudrate);
            string selveNoMachineType = selveNo211273Machine.GetSELVENOMachineType();

            if (selveNoMachineType.Contains("211") || selveNoMachineType.Contains("273") || selveNoMachineType.Contains("681") || selveNoMachineType.Contains("672") || (selveNoMachineType.Contains("DPG") && !selveNoMachineType.Contains("DPG2")) || selveNoMachineType.Contains("PGC"))
            {

                if (MainForm.SerialPortBlacklist.Contains(portName))
                {
                    selveNo211273Machine.Close();
                }
                else
                {
                    list.Add(selveNo211273Machine);
                }
            }
            selveNo211273Machine.Dispose();

            MPC2Machine mPC2Machine = MPC2Machine.CreateSerialPort(portName, baudrate);

            selveNoMachineType = mPC2Machine.GetSELVENOMachineType();

            if (selveNoMachineType.Contains("Telveria793") || selveNoMachineType.Contains("Telveria783") || selveNoMachineType.Contains("Telveria773") || selveNoMachineType.Contains("ConST860(Liquid)") || selveNoMachineType.Contains("ConST860(Gas)") || selveNoMachineType.Contains("ConST860(Micro)"))
            {
                if (MainForm.SerialPortBlacklist.Contains(portName))
                {
                    mPC2Machine.Close();
                }
                else
                {
                    list.Add(mPC2Machine);
                }
            }

            mPC2Machine.Dispose();

            MPCMachine mPCMachine = MPCMachine.CreateSerialPort(portName, baudrate);

            selveNoMachineType = mPCMachine.GetSELVENOMachineType();

            if (selveNoMachineType.Contains("MPC") || selveNoMachineType.Contains("P02") || selveNoMachineType.Contains("820") || selveNoMachineType.Contains("821") || selveNoMachineType.Contains("822") || selveNoMachineType.Contains("836") || selveNoMachineType.Contains("770") || selveNoMachineType.Contains("780"))
            {
                if (MainForm.SerialPortBlacklist.Contains(portName))
                {
                    mPCMachine.Close();
                }
                else
                {
                    list.Add(mPCMachine);
                }
            }
            mPCMachine.Dispose();

            DPG2Machine dPG2Machine = new DPG2Machine(portName, baudrate);

            string selveNoMachineType2 = dPG2Machine.GetSELVENOMachineType();

            if (selveNoMachineType2.Contains("DPG V2"))
            {
                if (MainForm.SerialPortBlacklist.Contains(portName))
                {
                    dPG2Machine.Close();
                }
                else
                {
                    list.Add(dPG2Machine);
                }
            }
            dPG2Machine.Dispose();

            MachineDPCEX_PTR machineDPCEX_PTR = new MachineDPCEX_PTR(portName, baudrate);

            selveNoMachineType2 = machineDPCEX_PTR.GetSELVENOMachineType();

            if (selveNoMachineType2.Contains("DPC-EX"))
            {
                if (MainForm.SerialPortBlacklist.Contains(portName))
                {
                    machineDPCEX_PTR.Close();
                }
                else
                {
                    list.Add(machineDPCEX_PTR);
                }
            }

            machineDPCEX_PTR.Dispose();

            return list;
        }

        /// <summary>
        /// Returns the list that USBDevice.Find filled for this fixed VID/PID pair. The list starts
        /// empty and Find's return value is not checked.
        /// </summary>
        private IEnumerable<DeviceProperties> GetSTM32USBDevices()
        {
            List<DeviceProperties> devices = new List<DeviceProperties>();
            USBDevice.Find(0x0483, 0x5740, ref devices);
            return devices;
        }

        /// <summary>
        /// Same as GetSTM32USBDevices, with a different fixed VID/PID pair.
        /// </summary>
        private IEnumerable<DeviceProperties> GetAviationPlugToUSBDevices()
        {
            List<DeviceProperties> devices = new List<DeviceProperties>();
            USBDevice.Find(0x0403, 0x6001, ref devices);
            return devices;
        }

        /// <summary>
        /// Same as GetSTM32USBDevices, with another fixed VID/PID pair that shares its VID with
        /// GetAviationPlugToUSBDevices.
        /// </summary>
        private IEnumerable<DeviceProperties> GetUTEKToUSBDevices()
        {
            List<DeviceProperties> devices = new List<DeviceProperties>();
            USBDevice.Find(0x0403, 0x6015, ref devices);
            return devices;
        }
    }
}
