/*
 * Drives a Bluetooth LE adapter over a serial link and implements IHostBLEDevice on top of the
 * NcpHostCommon, scanner, connection, GATT, security and user-message calls. The constructor
 * starts a background task that keeps popping adapter events and passes each one to HandlerEvent.
 * HandlerEvent first raises a general message event, then sends scan reports to the scan list,
 * connection and data events to the matching BGM210CommClient, and discovery results to private
 * events. Every command runs through Excute under _bleCommonLock, the same lock the poller takes,
 * so a command and an event pop never overlap. Operations that need the adapter's answer subscribe
 * a handler, send the command and block on a TaskCompletionSource until a matching event or a
 * timeout. Open connections are kept in _connectedStations under _writerLok and scan results in
 * _scanedSlaveStations under _discoveryLock; many synchronous methods also have Task.Run wrappers
 * with the same behaviour.
 */
namespace Selbera.IO.BGM210
{
    using BGLib.Wand;

    using DalviLin.Common;
    using DalviLin.Connection;
    using DalviLin.DataTransport;
    using DalviLin.Gatt;
    using DalviLin.GAP;
    using DalviLin.Scanner;
    using DalviLin.Security;
    using DalviLin.User;

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;

    using Selbera.Comm.Core;
    using Selbera.Comm.Core.Data;
    using Selbera.IO.BLECommon;

    /// <summary>
    /// BGM210主机蓝牙通讯设备类
    /// </summary>
    public class BGM210Device : IHostBLEDevice, IDisposable
    {
        #region 常量定义

        /// <summary>
        /// Number of ConnectionClose attempts Connect makes after a failed open before it gives up
        /// and returns null.
        /// </summary>
        private const int _retryMaxNumber = 3;

        #endregion 常量定义

        #region Thread

        /// <summary>
        /// Polling task started by MonitorPopEvent; Dispose checks that it was set before
        /// cancelling the token, and nothing in this class awaits it.
        /// </summary>
        private Task _dataReviceTask;

        #endregion Thread

        /// <summary>
        /// Guards _connectedStations, which Connect and the disconnect methods change on caller
        /// threads while HandlerEvent reads it on the polling task.
        /// </summary>
        private readonly object _writerLok = new object();

        /// <summary>
        /// Guards _scanedSlaveStations between OnDiscoverd on the polling task and the methods that
        /// clear it or take copies of it.
        /// </summary>
        private readonly object _discoveryLock = new object();

        /// <summary>
        /// Held by Excute around every adapter command and by the poller around PopEvent, so only
        /// one call into the host layer runs at a time; it also means an event answering a command
        /// cannot be popped until that command has returned.
        /// </summary>
        private readonly object _bleCommonLock = new object();

        /// <summary>
        /// Serial link handed to NcpHostCommon at construction; Dispose disposes it when it
        /// implements IDisposable.
        /// </summary>
        private ISerialPortCommunication _communication;

        /// <summary>
        /// One client per MAC: Connect replaces an older entry with the same MAC, and the
        /// disconnect methods remove an entry only after a confirmed close.
        /// </summary>
        private List<BGM210CommClient> _connectedStations = new List<BGM210CommClient>();

        /// <summary>
        /// Created once by MonitorPopEvent; Dispose cancels it to end the polling loop.
        /// </summary>
        private CancellationTokenSource _popEventTokenSource;

        /// <summary>
        /// Stations seen since the last StartDiscovery, at most one per MAC string, filled by
        /// OnDiscoverd.
        /// </summary>
        private List<BLEStation> _scanedSlaveStations = new List<BLEStation>();

        #region 属性

        /// <summary>
        /// 扫描到的设备
        /// </summary>
        public List<BLEStation> ScanedSlaveStations
        {
            // Returns the live list without taking _discoveryLock, unlike GetScanedStations which
            // returns a copy, so reading it during a scan can overlap OnDiscoverd adding to it.
            get => this._scanedSlaveStations;
            // After a replacement, later scan reports and StartDiscovery work on the new list
            // object.
            set => this._scanedSlaveStations = value;
        }

        #endregion

        #region 事件

        /// <summary>
        /// 新的扫描设备发现
        /// </summary>
        public event Action<BLEStation> ScanedSlaveStationsChanged;

        /// <summary>
        /// BlueTooth API 消息接收事件
        /// </summary>
        private event Action<BlueToothApiMessage> BlueToothApiMessageEvent;

        /// <summary>
        /// Raised on the polling task with the connection handle and result code of a finished GATT
        /// procedure; GetServices and GetCharacteristics treat only a zero result as completion.
        /// </summary>
        private event Action<byte, ushort> ProcedureCompletedEvent;

        /// <summary>
        /// Carries the connection handle, the service handle and the service UUID bytes, already
        /// reversed by HandlerEvent.
        /// </summary>
        private event Action<byte, uint, byte[]> ServiceEvent;

        /// <summary>
        /// Carries the connection handle, the characteristic handle, its property byte and the
        /// reversed UUID bytes for each characteristic found.
        /// </summary>
        private event Action<byte, ushort, byte, byte[]> CharacteristicEvent;

        #endregion

        #region 构造函数

        /// <summary>
        /// Initializes a new instance of the <see cref="BGM210Device"/> class.
        /// </summary>
        /// <param name="communication">物理发送接口.</param>
        /// <exception cref="System.Exception">NcpHostCommon initialize failed!</exception>
        public BGM210Device(ISerialPortCommunication communication)
        {
            this._communication = communication;
            // Initialisation must report SL_STATUS_OK; otherwise construction throws and no
            // polling task is started.
            if (NcpHostCommon.InitializeNonBlock(communication) != StatusCode.SL_STATUS_OK)
            {
                throw new Exception("NcpHostCommon initialize failed!");
            }

            // Events begin to flow from here; every wait in this class depends on this loop
            // running.
            this.MonitorPopEvent();
        }

        /// <summary>
        /// 开启事件获取线程
        /// </summary>
        private void MonitorPopEvent()
        {
            this._popEventTokenSource = new CancellationTokenSource();
            // The loop runs on a thread-pool thread until the token is cancelled; each iteration
            // pops at most one event.
            this._dataReviceTask = Task.Run(() =>
                {
                    // One 100 ms pause before the first pop.
                    Thread.Sleep(100);
                    BlueToothApiMessage eventMessage = default;
                    StatusCode code;
                    while (true)
                    {
                        // The 10 ms pause spaces the pops; between them, callers of Excute can
                        // take _bleCommonLock and send commands.
                        Thread.Sleep(10);
                        try
                        {
                            // Cancellation is checked at the start of each iteration, so the loop
                            // ends within about one pause after Dispose cancels.
                            if (this._popEventTokenSource != null && this._popEventTokenSource.Token.IsCancellationRequested)
                            {
                                return;
                            }

                            lock (this._bleCommonLock)
                            {
                                // The lock keeps this pop from running in the middle of a command
                                // sent through Excute.
                                code = NcpHostCommon.PopEvent(ref eventMessage);
                            }

                            // Any other status code is skipped without logging and the loop simply
                            // polls again.
                            if (code == StatusCode.SL_STATUS_OK)
                            {
                                // Handlers run synchronously on this task, so a slow subscriber
                                // delays every later event, including the ones other methods are
                                // waiting for.
                                this.HandlerEvent(eventMessage);
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception from popping or from any handler is only written to
                            // debug output; the loop keeps running.
                            Debug.WriteLine(e.Message);
                        }
                    }
                });
        }

        #endregion

        #region 处理响应事件

        /// <summary>
        /// 处理事件
        /// </summary>
        /// <param name="eventMessage">事件对象.</param>
        private void HandlerEvent(BlueToothApiMessage eventMessage)
        {
            // Every event reaches the general subscribers before the switch, which is how
            // ExcuteWithCompletedEvent sees events such as ConnectionOpened that the switch itself
            // ignores.
            this.BlueToothApiMessageEvent?.Invoke(eventMessage);

            switch (eventMessage.GetEventId())
            {
                case BlueToothApiMessage.ScannerScanReport:
                    var report = eventMessage.data.scannerScanReportEvent;
                    // The report's raw packet and address type fields are cast to the wrapper enum
                    // types by numeric value.
                    var discoverType = (DiscoveryType)report.packetType;
                    var mac = new MAC(report.address.GetData());
                    var macType = (MacType)report.addressType;
                    var args = new DiscoveryEventArgs(discoverType, mac, macType, report.data.GetData(), report.rssi);
                    // Scan reports go to OnDiscoverd, which merges them into the scan list by MAC.
                    this.OnDiscoverd(args);
                    break;
                case BlueToothApiMessage.ConnectionOpened:
                    // Nothing to do here; Connect waits for this event through
                    // BlueToothApiMessageEvent instead.
                    break;
                case BlueToothApiMessage.ConnectionClosed:
                    // This runs on the event task, and Connect and DisConnect change the list on
                    // other threads, so the lookup is taken under the list lock.
                    BGM210CommClient closedClient;
                    lock (this._writerLok)
                    {
                        closedClient = this._connectedStations.FirstOrDefault(t => t.DeviceHandle.Connection == eventMessage.data.connectionClosedEvent.connection);
                    }
                    if (closedClient != null)
                    {
                        // The client is only marked closed here; it stays in _connectedStations
                        // until a disconnect method confirms a close or Connect replaces it by
                        // MAC.
                        closedClient.IsOpen = false;
                    }

                    break;
                case BlueToothApiMessage.ConnectionParameters:
                    BGM210CommClient parametersClient;
                    lock (this._writerLok)
                    {
                        parametersClient = this._connectedStations.FirstOrDefault(t => t.DeviceHandle.Connection == eventMessage.data.connectionParametersEvent.connection);
                    }
                    // Parameter events for a connection that is not in the list are dropped.
                    parametersClient?.ChangeConnectParameters(eventMessage.data.connectionParametersEvent);
                    break;
                case BlueToothApiMessage.GattCharacteristicValue:
                    BGM210CommClient receivingClient;
                    lock (this._writerLok)
                    {
                        receivingClient = this._connectedStations.FirstOrDefault(t => t.DeviceHandle.Connection == eventMessage.data.gattCharacteristicValueEvent.connection);
                    }
                    if (receivingClient != null)
                    {
                        // The value goes to the client together with the handle of the
                        // characteristic it came from.
                        receivingClient.CharacteristicReceivedData(eventMessage.data.gattCharacteristicValueEvent.value.GetData(), eventMessage.data.gattCharacteristicValueEvent.characteristic);
                    }

                    break;
                case BlueToothApiMessage.GattProcedureCompleted:
                    // The procedure result is passed on as is; each waiting method decides what
                    // result value completes it.
                    this.ProcedureCompletedEvent?.Invoke(eventMessage.data.gattProcedureCompletedEvent.connection, eventMessage.data.gattProcedureCompletedEvent.result);
                    break;
                case BlueToothApiMessage.GattService:
                    // The UUID bytes are reversed here, so GetUUIDByBleStandard writes the last
                    // received byte first in the UUID string.
                    this.ServiceEvent?.Invoke(eventMessage.data.gattServiceEvent.connection, eventMessage.data.gattServiceEvent.service, eventMessage.data.gattServiceEvent.uuid.GetData().Reverse().ToArray());
                    break;
                case BlueToothApiMessage.GattCharacteristic:
                    // Same byte reversal as for services, so service and characteristic UUIDs are
                    // built the same way.
                    this.CharacteristicEvent?.Invoke(eventMessage.data.gattCharacteristicEvent.connection, eventMessage.data.gattCharacteristicEvent.characteristic, eventMessage.data.gattCharacteristicEvent.properties, eventMessage.data.gattCharacteristicEvent.uuid.GetData().Reverse().ToArray());
                    break;
            }
        }

        #endregion

        #region Core

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="fuc">执行方法.</param>
        public bool Excute(Func<StatusCode> fuc)
        {
            // The lock is held for the whole command, so commands from different threads run one
            // at a time and never overlap a PopEvent.
            lock (this._bleCommonLock)
            {
                var code = fuc.Invoke();
                // Only SL_STATUS_OK counts as success; every other code becomes false and the code
                // itself is not kept.
                return code == StatusCode.SL_STATUS_OK;
            }
        }

        /// <summary>
        /// Excutes the with completed event.
        /// </summary>
        /// <param name="fuc">The function.</param>
        /// <param name="handleCompletedEvent">Handle the completed event.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        /// <returns>The bool.</returns>
        public bool ExcuteWithCompletedEvent(Func<StatusCode> fuc, Func<BlueToothApiMessage, bool> handleCompletedEvent, int millisecondsTimeout = 5000)
        {
            TaskCompletionSource<bool> itemsTCS = new TaskCompletionSource<bool>();

            // Runs on the polling task for every event while subscribed; TrySetResult lets further
            // matching events pass without throwing once the result is set.
            void BlueToothApiMessageEvent(BlueToothApiMessage eventMessage)
            {
                if (handleCompletedEvent.Invoke(eventMessage))
                {
                    _ = itemsTCS.TrySetResult(true);
                }
            }

            // The handler is attached before the command is sent, so the reply cannot be missed;
            // with Excute holding _bleCommonLock, the reply cannot be popped earlier than the
            // command's return anyway.
            this.BlueToothApiMessageEvent += BlueToothApiMessageEvent;

            try
            {
                if (!this.Excute(fuc))
                {
                    // A rejected command returns false at once, without waiting for any event.
                    return false;
                }

                // True only if a matching event arrived within the timeout (5000 ms by default);
                // on a timeout the result is false, but the command already sent is not undone.
                return itemsTCS.Task.Wait(millisecondsTimeout);
            }
            finally
            {
                // Detached on every path, including an exception thrown by the command, so
                // handlers do not pile up on the event.
                this.BlueToothApiMessageEvent -= BlueToothApiMessageEvent;
            }
        }

        /// <summary>
        /// Excutes the with completed event.
        /// </summary>
        /// <param name="commClientConnection">The comm client connection.</param>
        /// <param name="eventID">The event identifier.</param>
        /// <param name="fuc">The function.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        /// <returns>The bool.</returns>
        public bool ExcuteWithCompletedEvent(byte commClientConnection, int eventID, Func<StatusCode> fuc, int millisecondsTimeout = 5000)
        {
            // Matches on the event id and the connection handle carried by the event; any result
            // field inside that event is not checked.
            var connectionCloseHandle = new Func<BlueToothApiMessage, bool>(eventMessage => eventMessage.GetEventId() == eventID && eventMessage.GetConnectionByEventId() == commClientConnection);
            return this.ExcuteWithCompletedEvent(fuc, connectionCloseHandle, millisecondsTimeout);
        }

        /// <summary>
        /// Gets  Device Mac.
        /// </summary>
        /// <param name="deviceMac">Device Mac.</param>
        /// <returns>The bool.</returns>
        public bool GetDeviceMac(out string deviceMac)
        {
            bd_addr address = default;
            AddressType type = default;
            bool result = this.Excute(() =>
            {
                return NcpHostCommon.GetIdentityAddress(ref address, ref type);
            });
            // The address bytes are reversed and joined with hyphens in upper-case hex; e.g.
            // stored bytes AB 89 67 45 23 01 give "01-23-45-67-89-AB", the form AddToWhitelist
            // reads back.
            deviceMac = BitConverter.ToString(address.GetData().Reverse().ToArray());
            return result;
        }

        /// <summary>
        /// Scanners the set timing.
        /// </summary>
        /// <param name="scanningPhy">The scanning phy.</param>
        /// <param name="scan_interval">The scan interval.</param>
        /// <param name="scan_window">The scan window.</param>
        public bool ScannerSetTiming(PHYType scanningPhy, ushort scan_interval, ushort scan_window)
        {
            // Passes the values straight to the scanner call; the result is true only for
            // SL_STATUS_OK.
            return this.Excute(() => { return Scanner.SetTiming(scanningPhy, scan_interval, scan_window); });
        }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>The bool.</returns>
        public bool GetFirmwareVersion(out string version)
        {
            uint responseLength = 0;
            byte[] responseData = new byte[50];
            bool result = this.Excute(() =>
            {
                // The first argument equals the payload length, here one byte, as in the other
                // user-message calls below.
                return UserAPI.UserMessageToTarget((uint)1, new byte[] { 0x05 }, 0xFF, ref responseLength, responseData);
            });
            // The reply is decoded as UTF-8 from the first responseLength bytes of the 50-byte
            // buffer.
            version = Encoding.UTF8.GetString(responseData, 0, (int)responseLength);
            return result;
        }

        /// <summary>
        /// Starts the PA firmware upgrade.
        /// </summary>
        public bool StartPAFirmwareUpgrade()
        {
            // Fifteen-byte payload, matching the length argument 15 below; it differs from the
            // payload in StartPBFirmwareUpgrade in a single byte.
            var data = new byte[] { 0x03, 0x42, 0x47, 0x4D, 0x32, 0x31, 0x30, 0x50, 0x41, 0x32, 0x32, 0x4A, 0x49, 0x41, 0x32 };
            uint responseLength = 0;
            // The response buffer is filled by the call but not read; only the status is returned.
            byte[] responseData = new byte[20];
            return this.Excute(() =>
            {
                return UserAPI.UserMessageToTarget((uint)15, data, 0xFF, ref responseLength, responseData);
            });
        }

        /// <summary>
        /// Starts the PB firmware upgrade.
        /// </summary>
        public bool StartPBFirmwareUpgrade()
        {
            // Same fifteen-byte form as the PA payload, with one byte different.
            var data = new byte[] { 0x03, 0x42, 0x47, 0x4D, 0x32, 0x31, 0x30, 0x50, 0x42, 0x32, 0x32, 0x4A, 0x49, 0x41, 0x32 };
            uint responseLength = 0;
            byte[] responseData = new byte[20];
            return this.Excute(() =>
            {
                return UserAPI.UserMessageToTarget((uint)15, data, 0xFF, ref responseLength, responseData);
            });
        }

        /// <summary>
        /// Writes the firmware data.
        /// </summary>
        /// <param name="dataLength">Length of the data.</param>
        /// <param name="data">The data.</param>
        /// <returns>The bool.</returns>
        public bool WriteFirmwareData(uint dataLength, byte[] data)
        {
            uint responseLength = 0;
            byte[] responseData = new byte[20];
            return this.Excute(() =>
            {
                // Unlike the fixed calls around it, the message length is supplied by the caller
                // separately from data, so the two must agree for the intended bytes to be sent.
                return UserAPI.UserMessageToTarget(dataLength, data, 0xFF, ref responseLength, responseData);
            });
        }

        /// <summary>
        /// Stops the firmware upgrade.
        /// </summary>
        public bool StopFirmwareUpgrade()
        {
            // Eight-byte payload, and the length argument below is 0x08 to match it.
            byte[] data = new byte[] { 0x03, 0x44, 0x46, 0x55, 0x20, 0x45, 0x4E, 0x44 };
            uint responseLength = 0;
            byte[] responseData = new byte[20];
            return this.Excute(() =>
            {
                return UserAPI.UserMessageToTarget((uint)0x08, data, 0xFF, ref responseLength, responseData);
            });
        }

        #endregion

        #region API

        /// <summary>
        /// 蓝牙扫描
        /// </summary>
        public void StartDiscovery()
        {
            lock (this._discoveryLock)
            {
                // Clearing under the lock removes stations from an earlier scan before the new
                // scan can add any.
                this._scanedSlaveStations.Clear();
            }

            var scanningPhy = PHYType.le_1M;

            // The start result is ignored, and observation mode is used rather than the generic
            // mode of the overload below; a call with no arguments binds to this parameterless
            // overload, not to the one whose parameters all have defaults.
            this.Excute(() => DalviLin.Scanner.Scanner.StartScan(scanningPhy, ScanDiscoverMode.le_gap_discover_observation));
        }

        /// <summary>
        /// 蓝牙扫描
        /// </summary>
        public Task StartDiscoveryAsync()
        {
            // Also binds to the parameterless StartDiscovery, so it uses observation mode.
            return Task.Run(() => this.StartDiscovery());
        }

        /// <summary>
        /// Starts the discovery.
        /// </summary>
        /// <param name="scanningPhy">The scanning phy.</param>
        /// <param name="discoverMode">The discover mode.</param>
        /// <param name="scanMode">The scan mode.</param>
        /// <returns>The bool.</returns>
        public bool StartDiscovery(PHYType scanningPhy = PHYType.le_1M, ScanDiscoverMode discoverMode = ScanDiscoverMode.le_gap_discover_generic, ScanMode scanMode = ScanMode.le_gap_passive_scanning)
        {
            lock (this._discoveryLock)
            {
                this._scanedSlaveStations.Clear();
            }

            // This result is overwritten by the StartScan result below, so only the outcome of
            // starting the scan is returned.
            var result = this.Excute(() =>
            {
                return DalviLin.Scanner.Scanner.SetScanMode(scanningPhy, scanMode);
            });
            result = this.Excute(() =>
            {
                return DalviLin.Scanner.Scanner.StartScan(scanningPhy, discoverMode);
            });
            return result;
        }

        /// <summary>
        /// Starts the discovery.
        /// </summary>
        /// <param name="scanningPhy">The scanning phy.</param>
        /// <param name="discoverMode">The discover mode.</param>
        /// <param name="scanMode">The scan mode.</param>
        /// <returns>The bool.</returns>
        public Task<bool> StartDiscoveryAsync(PHYType scanningPhy = PHYType.le_1M, ScanDiscoverMode discoverMode = ScanDiscoverMode.le_gap_discover_generic, ScanMode scanMode = ScanMode.le_gap_passive_scanning)
        {
            return Task.Run(() =>
            {
                // Runs the overload with parameters, so the defaults here select generic discovery
                // and passive scanning.
                return this.StartDiscovery(scanningPhy, discoverMode, scanMode);
            });
        }

        /// <summary>
        /// Runs on the polling task for each scan report; lookup by MAC string makes repeated
        /// reports update one entry instead of adding new ones.
        /// </summary>
        private void OnDiscoverd(DiscoveryEventArgs e)
        {
            lock (this._discoveryLock)
            {
                var station = this._scanedSlaveStations.FirstOrDefault(t => t.Mac == e.MAC.ToString());
                if (station == null)
                {
                    // The advertisement is taken with as, so it is null whenever e.Advertisements
                    // is not a Dictionary<byte, byte[]>.
                    station = new BLEStation
                    {
                        Mac = e.MAC.ToString(),
                        MacType = e.MacType,
                        Name = e.Name,
                        RSSI = (short)e.RSSI,
                        Advertisement = e.Advertisements as Dictionary<byte, byte[]>,
                    };
                    this._scanedSlaveStations.Add(station);
                    // Raised only on a first sighting and while _discoveryLock is held, so a
                    // handler that waits on another thread needing that lock would stall the
                    // polling task.
                    this.ScanedSlaveStationsChanged?.Invoke(station);
                }
                else
                {
                    // MacType keeps the value from the first report; name, signal strength and
                    // advertisement follow the latest one.
                    station.Name = e.Name;
                    station.RSSI = (short)e.RSSI;
                    station.Advertisement = e.Advertisements as Dictionary<byte, byte[]>;
                }
            }
        }

        /// <summary>
        /// 蓝牙停止扫描
        /// </summary>
        public void StopDiscovery()
        {
            // The result is ignored here; StopDiscoveryWithResult returns it.
            this.Excute(() => DalviLin.Scanner.Scanner.StopScan());
        }

        /// <summary>
        /// 蓝牙停止扫描
        /// </summary>
        public Task StopDiscoveryAsync()
        {
            return Task.Run(() => this.StopDiscovery());
        }

        /// <summary>
        /// 蓝牙停止扫描
        /// </summary>
        /// <returns>The bool.</returns>
        public bool StopDiscoveryWithResult()
        {
            return this.Excute(() => DalviLin.Scanner.Scanner.StopScan());
        }

        /// <summary>
        /// 蓝牙停止扫描
        /// </summary>
        /// <returns>The bool.</returns>
        public Task<bool> StopDiscoveryWithResultAsync()
        {
            return Task.Run(() =>
            {
                return this.StopDiscoveryWithResult();
            });
        }

        /// <summary>
        /// 蓝牙连接
        /// </summary>
        public ICommClient Connect(BLEStation station, BLECommSettings settings)
        {
            // Missing input gives null without any call to the adapter.
            if (station == null || string.IsNullOrEmpty(station.Mac) || settings == null)
            {
                return null;
            }

            // Filled by ConnectionOpen through ref; the filter below reads this same captured
            // variable, so it compares against the handle the adapter just assigned.
            byte connection = 0;
            var mac = new BGLib.Wand.MAC(station.Mac);
            // The six bytes go into bd_addr in the order MAC.ToArray returns them.
            var macBytes = mac.ToArray();
            var addr = new bd_addr
            {
                data1 = macBytes[0],
                data2 = macBytes[1],
                data3 = macBytes[2],
                data4 = macBytes[3],
                data5 = macBytes[4],
                data6 = macBytes[5],
            };

            bool ConnectionFilter(BlueToothApiMessage eventMessage)
            {
                return eventMessage.GetEventId() == BlueToothApiMessage.ConnectionOpened && eventMessage.GetConnectionByEventId() == connection;
            }

            // Success needs both an accepted open command and a ConnectionOpened event for this
            // handle within 5000 ms.
            if (this.ExcuteWithCompletedEvent(() =>
            {
                // The station's MacType is converted to AddressType by numeric value.
                return Connection.ConnectionOpen(addr, (AddressType)(byte)(int)station.MacType, PHYType.le_1M, ref connection);
            }, ConnectionFilter))
            {
                var peripheral = new BGLib.Wand.Peripheral(connection, mac, (BGLib.Wand.MacType)(byte)(int)station.MacType);
                var client = new BGM210CommClient(peripheral, this);
                if (client != null)
                {
                    // Settings are applied to the client before it becomes visible to HandlerEvent
                    // through the list.
                    client.SetCommSettings(settings);
                    lock (this._writerLok)
                    {
                        // An older client for the same MAC is removed from the list but not
                        // disposed, so one entry per MAC remains.
                        var oPeripheral = this._connectedStations.FirstOrDefault(p => p.DeviceHandle.MAC == client.DeviceHandle.MAC);
                        if (oPeripheral != null)
                        {
                            Trace.WriteLine($"oldClient {oPeripheral.DeviceHandle.MAC} Remove out List");
                            this._connectedStations.Remove(oPeripheral);
                        }

                        this._connectedStations.Add(client);
                    }
                    Trace.WriteLine($"{client.DeviceHandle.MAC} Added to List");
                }

                return client;
            }
            else
            {
                // On failure the handle is closed, up to _retryMaxNumber (3) attempts, each
                // waiting up to 5000 ms for ConnectionClosed and pausing 100 ms after a failed
                // try; e.g. three timeouts take about 3 × 5100 = 15300 ms before null is returned.
                int closeAttempts = 0;
                while (closeAttempts < _retryMaxNumber)
                {
                    if (this.ExcuteWithCompletedEvent(connection, BlueToothApiMessage.ConnectionClosed, () => Connection.ConnectionClose(connection)))
                    {
                        break;
                    }

                    closeAttempts++;
                    Thread.Sleep(100);
                }

                return null;
            }
        }

        /// <summary>
        /// 蓝牙连接
        /// </summary>
        public Task<ICommClient> ConnectAsync(BLEStation station, BLECommSettings settings)
        {
            // Runs Connect on a thread-pool thread, so the caller is not blocked during the up to
            // 5000 ms wait.
            return Task.Run(() => this.Connect(station, settings));
        }

        /// <summary>
        /// Sets the connect parameters.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="minInterval">The min interval.</param>
        /// <param name="maxInterval">The max interval.</param>
        /// <param name="latency">The latency.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="minCeLength">Minimum ce length.</param>
        /// <param name="maxCeLength">Maximum ce length.</param>
        /// <returns>The bool.</returns>
        public bool SetConnectParameters(ICommClient client, ushort minInterval, ushort maxInterval, ushort latency, ushort timeout, ushort minCeLength = 0, ushort maxCeLength = 65535)
        {
            // Other ICommClient types give false without a call to the adapter.
            if (!(client is BGM210CommClient commClient))
            {
                return false;
            }

            bool ConnectionFilter(BlueToothApiMessage eventMessage)
            {
                // Only a ConnectionParameters event for this client's connection completes the
                // wait.
                return eventMessage.GetEventId() == BlueToothApiMessage.ConnectionParameters && eventMessage.GetConnectionByEventId() == commClient.DeviceHandle.Connection;
            }

            // True only when the adapter accepts the request and reports parameters for this
            // connection within 5000 ms; HandlerEvent also passes that same event to the client.
            return this.ExcuteWithCompletedEvent(() =>
            {
                return Connection.SetParameters(commClient.DeviceHandle.Connection, minInterval, maxInterval, latency, timeout, minCeLength, maxCeLength);
            }, ConnectionFilter);
        }

        /// <summary>
        /// Sets the connect parameters.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="minInterval">The min interval.</param>
        /// <param name="maxInterval">The max interval.</param>
        /// <param name="latency">The latency.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="minCeLength">Minimum ce length.</param>
        /// <param name="maxCeLength">Maximum ce length.</param>
        /// <returns>The bool.</returns>
        public Task<bool> SetConnectParametersAsync(ICommClient client, ushort minInterval, ushort maxInterval, ushort latency, ushort timeout, ushort minCeLength = 0, ushort maxCeLength = 65535)
        {
            return Task.Run(() => this.SetConnectParameters(client, minInterval, maxInterval, latency, timeout, minCeLength, maxCeLength));
        }

        /// <summary>
        /// 连接后开启默认特征
        /// </summary>
        public ICommClient ConnectAndOpenDefaultCharacteristic(BLEStation station, BLECommSettings settings)
        {
            // Connect returns null for a null settings object, so settings is non-null past this
            // point.
            var client = this.Connect(station, settings);
            if (client == null)
            {
                return null;
            }

            // A fixed 100 ms pause sits between opening the connection and starting discovery.
            Thread.Sleep(100);
            // Both UUID strings must parse; otherwise the new connection is closed and null
            // returned.
            if (!Guid.TryParse(settings.CharacteristicUuid, out var write) || !Guid.TryParse(settings.ServiceUuid, out var service))
            {
                this.DisConnect(client);
                return null;
            }

            // A missing or unparseable write UUID is not an error: the notify characteristic then
            // also serves for writes.
            if (!Guid.TryParse(settings.WriteCharacteristicUuid, out var writeSet))
            {
                if (!this.SetCurrentCharacteristic(client, write, service))
                {
                    // Any failure while selecting the characteristic also closes the connection,
                    // so the caller never receives a half-set-up client.
                    this.DisConnect(client);
                    return null;
                }
            }
            else
            {
                if (!this.SetCurrentCharacteristic(client, write, service, writeSet))
                {
                    this.DisConnect(client);
                    return null;
                }
            }

            return client;
        }

        /// <summary>
        /// 连接后开启默认特征
        /// </summary>
        public Task<ICommClient> ConnectAndOpenDefaultCharacteristicAsync(BLEStation station, BLECommSettings settings)
        {
            return Task.Run(() => this.ConnectAndOpenDefaultCharacteristic(station, settings));
        }

        /// <summary>
        /// 蓝牙断开
        /// </summary>
        public void DisConnect(ICommClient client)
        {
            // Other ICommClient types are ignored without a call.
            if (!(client is BGM210CommClient commClient))
            {
                return;
            }

            // Waits up to 5000 ms for ConnectionClosed on this client's handle.
            var result = this.ExcuteWithCompletedEvent(commClient.DeviceHandle.Connection, BlueToothApiMessage.ConnectionClosed, () => Connection.ConnectionClose(commClient.DeviceHandle.Connection));
            if (result)
            {
                // The list entry is removed only on a confirmed close; after a timeout it stays,
                // though HandlerEvent still marks it closed if the event arrives later.
                lock (this._writerLok)
                {
                    // Matched by connection handle, not by MAC.
                    var oPeripheral = this._connectedStations.FirstOrDefault(t => t.DeviceHandle.Connection == commClient.DeviceHandle.Connection);
                    if (oPeripheral != null)
                    {
                        this._connectedStations.Remove(oPeripheral);
                    }
                }
            }
        }

        /// <summary>
        /// 蓝牙断开
        /// </summary>
        public Task DisConnectAsync(ICommClient client)
        {
            return Task.Run(() => this.DisConnect(client));
        }

        /// <summary>
        /// 蓝牙断开.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <returns>The bool.</returns>
        public bool DisConnectWithResult(ICommClient client)
        {
            if (!(client is BGM210CommClient commClient))
            {
                return false;
            }

            // Same close and wait as DisConnect, but the confirmation result is returned to the
            // caller.
            var result = this.ExcuteWithCompletedEvent(commClient.DeviceHandle.Connection, BlueToothApiMessage.ConnectionClosed, () => Connection.ConnectionClose(commClient.DeviceHandle.Connection));
            if (result)
            {
                lock (this._writerLok)
                {
                    var oPeripheral = this._connectedStations.FirstOrDefault(t => t.DeviceHandle.Connection == commClient.DeviceHandle.Connection);
                    if (oPeripheral != null)
                    {
                        this._connectedStations.Remove(oPeripheral);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 蓝牙断开.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <returns>The bool.</returns>
        public Task<bool> DisConnectWithResultAsync(ICommClient client)
        {
            return Task.Run(() =>
            {
                return this.DisConnectWithResult(client);
            });
        }

        /// <summary>
        /// 获取蓝牙扫描设备
        /// </summary>
        public IList<BLEStation> GetScanedStations()
        {
            lock (this._discoveryLock)
            {
                // A copy taken under the lock is returned, so it does not change while the caller
                // reads it during scanning.
                return this._scanedSlaveStations.ToList();
            }
        }

        /// <summary>
        /// 扫描一秒，返回 PID 和 VID 匹配的设备
        /// </summary>
        /// <param name="pids">PID 列表；为空或含空项时不按 PID 过滤.</param>
        /// <param name="vids">VID 列表.</param>
        /// <returns>The stations, with Pid and Vid filled in.</returns>
        public List<BLEStation> FindStionList(List<string> pids, List<string> vids)
        {
            // Any running scan is stopped first; the parameterless StartDiscovery then clears the
            // list and scans in observation mode.
            this.StopDiscovery();
            this.StartDiscovery();
            // Stations are collected for one second while the polling task handles the reports.
            Thread.Sleep(1000);
            this.StopDiscoveryWithResult();
            List<BLEStation> stations;
            lock (this._discoveryLock)
            {
                // A copy, as reports that come late still change the live list.
                stations = this._scanedSlaveStations.ToList();
            }

            var result = new List<BLEStation>();
            foreach (var station in stations)
            {
                // A named station's manufacturer data holds the vid (2 bytes, little-endian), then
                // the pid: 4 ASCII characters when the data is 13 bytes long, else 2 bytes.
                if (!station.Advertisement.ContainsKey(0x09) || !station.Advertisement.TryGetValue(0xFF, out var data) || data.Length < 11)
                {
                    continue;
                }

                // On a little-endian host, data starting 34 12 gives Vid "1234"; X4 always gives
                // four upper-case hex digits, so entries in vids must be upper case to match.
                station.Vid = BitConverter.ToUInt16(data, 0).ToString("X4");
                // With 13 bytes the pid is the four characters at offset 2; with any other length,
                // bytes 78 56 at offset 2 give "5678".
                station.Pid = data.Length == 13 ? Encoding.ASCII.GetString(data, 2, 4) : BitConverter.ToUInt16(data, 2).ToString("X4");
                // vids must be given and is matched exactly; a null or empty pids list, or any
                // null or empty entry in it, accepts every pid.
                if (vids.Contains(station.Vid) && (pids == null || pids.Count < 1 || pids.Any(t => t == station.Pid || string.IsNullOrEmpty(t))))
                {
                    // ToList copied only the list, so these are the same station objects as in the
                    // live list, and their Vid and Pid are set there too.
                    result.Add(station);
                }
            }

            return result;
        }

        /// <summary>
        /// 获取蓝牙服务列表
        /// </summary>
        /// <param name="comm">通信接口.</param>
        /// <returns>The IList.</returns>
        public IList<BLEGattService> GetServices(ICommClient comm)
        {
            if (!(comm is BGM210CommClient commClient))
            {
                return null;
            }

            var itemsTCS = new TaskCompletionSource<IList<BLEGattService>>();

            var items = new List<BLEGattService>();

            // Runs on the polling task; services from other connections are ignored.
            void ServiceEvent(byte connection, uint service, byte[] uuid)
            {
                if (commClient.DeviceHandle.Connection != connection)
                {
                    return;
                }

                items.Add(new BGM210GattService
                {
                    Service = service,
                    Uuid = this.GetUUIDByBleStandard(uuid),
                });
            }

            void ProcedureCompletedEvent(byte connection, ushort eresult)
            {
                if (commClient.DeviceHandle.Connection != connection)
                {
                    return;
                }

                // A non-zero result does not complete the wait, so a failed discovery ends only at
                // the 5000 ms timeout.
                if (eresult != 0)
                {
                    return;
                }

                _ = itemsTCS.TrySetResult(items);
            }

            // Both handlers are attached before the command is sent, so no service event can be
            // lost.
            this.ProcedureCompletedEvent += ProcedureCompletedEvent;
            this.ServiceEvent += ServiceEvent;
            try
            {
                if (!this.Excute(() => DalviLin.Gatt.Gatt.DiscoverPrimaryServices(commClient.DeviceHandle.Connection)))
                {
                    // null is returned only when the command is rejected or the client is of
                    // another type.
                    return null;
                }

                // The wait's outcome is discarded: after a timeout the services collected so far
                // are still returned, possibly an empty list.
                _ = itemsTCS.Task.Wait(5000);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
            finally
            {
                this.ProcedureCompletedEvent -= ProcedureCompletedEvent;
                this.ServiceEvent -= ServiceEvent;
            }

            // The handlers are detached by now, so the returned list no longer changes.
            return items;
        }

        /// <summary>
        /// 获取蓝牙服务列表
        /// </summary>
        /// <param name="comm">通信接口.</param>
        /// <returns>The IList.</returns>
        public Task<IList<BLEGattService>> GetServicesAsync(ICommClient comm)
        {
            return Task.Run(() =>
            {
                return this.GetServices(comm);
            });
        }

        /// <summary>
        /// 获取蓝牙特性列表
        /// </summary>
        /// <param name="comm">通信接口.</param>
        /// <param name="service">服务.</param>
        /// <returns>The IList.</returns>
        public IList<BLEGattCharacteristic> GetCharacteristics(ICommClient comm, BLEGattService service)
        {
            if (!(comm is BGM210CommClient commClient) || !(service is BGM210GattService gattService))
            {
                return null;
            }

            var itemsTCS = new TaskCompletionSource<IList<BLEGattCharacteristic>>();

            var items = new List<BLEGattCharacteristic>();

            // Runs on the polling task; characteristics from other connections are ignored.
            void CharacteristicEvent(byte connection, ushort characteristic, byte properties, byte[] uuid)
            {
                if (commClient.DeviceHandle.Connection != connection)
                {
                    return;
                }

                var o = new BGM210GattCharacteristic
                {
                    Characteristic = characteristic,
                    Properties = properties,
                    Uuid = this.GetUUIDByBleStandard(uuid),
                };

                // Only the first handle per UUID is kept; OpenNotify and DisableNotify look
                // handles up in this map, so one of these calls must come first.
                if (!commClient.DicCharacteristicHandle.ContainsKey(o.Uuid))
                {
                    commClient.DicCharacteristicHandle.Add(o.Uuid, characteristic);
                }

                items.Add(o);
            }

            void ProcedureCompletedEvent(byte connection, ushort eresult)
            {
                if (commClient.DeviceHandle.Connection != connection)
                {
                    return;
                }

                if (eresult != 0)
                {
                    return;
                }

                _ = itemsTCS.TrySetResult(items);
            }

            this.ProcedureCompletedEvent += ProcedureCompletedEvent;
            this.CharacteristicEvent += CharacteristicEvent;
            try
            {
                // Discovery is limited to the handle of the chosen service.
                if (!this.Excute(() => DalviLin.Gatt.Gatt.DiscoverCharacteristics(commClient.DeviceHandle.Connection, gattService.Service)))
                {
                    return null;
                }

                // As in GetServices, a timeout still returns the characteristics collected so far.
                _ = itemsTCS.Task.Wait(5000);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
            finally
            {
                this.ProcedureCompletedEvent -= ProcedureCompletedEvent;
                this.CharacteristicEvent -= CharacteristicEvent;
            }

            return items;
        }

        /// <summary>
        /// 获取蓝牙特性列表
        /// </summary>
        /// <param name="comm">通信接口.</param>
        /// <param name="service">服务.</param>
        /// <returns>The IList.</returns>
        public Task<IList<BLEGattCharacteristic>> GetCharacteristicsAsync(ICommClient comm, BLEGattService service)
        {
            return Task.Run(() =>
            {
                return this.GetCharacteristics(comm, service);
            });
        }

        /// <summary>
        /// Opens the notify.
        /// </summary>
        /// <param name="comm">The comm.</param>
        /// <param name="characteristic">The characteristic.</param>
        /// <returns>The bool.</returns>
        public bool OpenNotify(ICommClient comm, Guid characteristic)
        {
            if (!(comm is BGM210CommClient commClient))
            {
                return false;
            }

            // Throws rather than returning false when the UUID was never found through
            // GetCharacteristics on this client.
            if (!commClient.DicCharacteristicHandle.TryGetValue(characteristic, out var handle))
            {
                throw new Exception($"DicCharacteristicHandle does not contain current characteristic,please execute getCharacteristics method first.");
            }

            // Completion is any GattProcedureCompleted for this connection; its result value is
            // not checked, so true means the procedure finished within 5000 ms.
            return this.ExcuteWithCompletedEvent(commClient.DeviceHandle.Connection, BlueToothApiMessage.GattProcedureCompleted, () => Gatt.SetCharacteristicNotification(commClient.DeviceHandle.Connection, handle, ClientConfigFlag.gatt_notification));
        }

        /// <summary>
        /// Opens the notify.
        /// </summary>
        /// <param name="comm">The comm.</param>
        /// <param name="characteristic">The characteristic.</param>
        /// <returns>The bool.</returns>
        public Task<bool> OpenNotifyAsync(ICommClient comm, Guid characteristic)
        {
            return Task.Run(() => this.OpenNotify(comm, characteristic));
        }

        /// <summary>
        /// Disables the notify.
        /// </summary>
        /// <param name="comm">The comm.</param>
        /// <param name="characteristic">The characteristic.</param>
        /// <returns>The bool.</returns>
        public bool DisableNotify(ICommClient comm, Guid characteristic)
        {
            if (!(comm is BGM210CommClient commClient))
            {
                return false;
            }

            if (!commClient.DicCharacteristicHandle.TryGetValue(characteristic, out var handle))
            {
                throw new Exception($"DicCharacteristicHandle does not contain current characteristic,please execute getCharacteristics method first.");
            }

            // Same lookup and wait as OpenNotify, with the disable flag.
            return this.ExcuteWithCompletedEvent(commClient.DeviceHandle.Connection, BlueToothApiMessage.GattProcedureCompleted, () => Gatt.SetCharacteristicNotification(commClient.DeviceHandle.Connection, handle, ClientConfigFlag.gatt_disable));
        }

        /// <summary>
        /// Disables the notify.
        /// </summary>
        /// <param name="comm">The comm.</param>
        /// <param name="characteristic">The characteristic.</param>
        /// <returns>The bool.</returns>
        public Task<bool> DisableNotifyAsync(ICommClient comm, Guid characteristic)
        {
            return Task.Run(() => this.DisableNotify(comm, characteristic));
        }

        /// <summary>
        /// Sets the current characteristic.
        /// </summary>
        /// <param name="comm">The comm.</param>
        /// <param name="characteristicUuid">The characteristic uuid.</param>
        /// <param name="serviceUuid">The service uuid.</param>
        /// <param name="wrCharacteristicUuid">The wr characteristic uuid.</param>
        /// <returns>The bool.</returns>
        public bool SetCurrentCharacteristic(ICommClient comm, Guid characteristicUuid, Guid serviceUuid, Guid wrCharacteristicUuid = default)
        {
            // Runs the async version through AsyncToSyncHelper.AsyncToSync with 3000 as its last
            // argument.
            return AsyncToSyncHelper.AsyncToSync(this.SetCurrentCharacteristicAsync, comm, characteristicUuid, serviceUuid, wrCharacteristicUuid, 3000);
        }

        /// <summary>
        /// Sets the current characteristic.
        /// </summary>
        /// <param name="comm">The comm.</param>
        /// <param name="characteristicUuid">The characteristic uuid.</param>
        /// <param name="serviceUuid">The service uuid.</param>
        /// <returns>The bool.</returns>
        public bool SetCurrentCharacteristic(ICommClient comm, Guid characteristicUuid, Guid serviceUuid)
        {
            // Passes default(Guid) as the write UUID, so the notify characteristic is also used
            // for writing.
            return AsyncToSyncHelper.AsyncToSync(this.SetCurrentCharacteristicAsync, comm, characteristicUuid, serviceUuid, default(Guid), 3000);
        }

        /// <summary>
        /// Sets the current characteristic async.
        /// </summary>
        /// <param name="comm">The comm.</param>
        /// <param name="characteristicUuid">The characteristic uuid.</param>
        /// <param name="serviceUuid">The service uuid.</param>
        /// <returns>The task.</returns>
        public Task<bool> SetCurrentCharacteristicAsync(ICommClient comm, Guid characteristicUuid, Guid serviceUuid)
        {
            // Same default write UUID as the synchronous overload.
            return this.SetCurrentCharacteristicAsync(comm, characteristicUuid, serviceUuid, default(Guid));
        }

        /// <summary>
        /// Sets the current characteristic async.
        /// </summary>
        /// <param name="comm">The comm.</param>
        /// <param name="characteristicUuid">The characteristic uuid.</param>
        /// <param name="serviceUuid">The service uuid.</param>
        /// <param name="wrCharacteristicUuid">The wr characteristic uuid.</param>
        /// <returns>The task.</returns>
        public async Task<bool> SetCurrentCharacteristicAsync(ICommClient comm, Guid characteristicUuid, Guid serviceUuid, Guid wrCharacteristicUuid = default)
        {
            if (!(comm is BGM210CommClient commClient))
            {
                return false;
            }

            // When the client already lists this characteristic, it is selected with no traffic to
            // the adapter and the write characteristic is left as it was.
            if (commClient.CharacteristicList != null && commClient.CharacteristicList.Any(p => p.Uuid == characteristicUuid))
            {
                commClient.Characteristic = commClient.GetNotifyCharacteristic(characteristicUuid);
                return true;
            }

            // Every other call rediscovers services and then characteristics, each waiting up to
            // 5000 ms.
            var services = await this.GetServicesAsync(comm);
            if (services == null)
            {
                return false;
            }

            // UUIDs compare as Guids after GetUUIDByBleStandard expanded short forms, so a 16-bit
            // service must be given in its full 128-bit form.
            var service = services.FirstOrDefault(t => t.Uuid == serviceUuid);
            if (service == null)
            {
                return false;
            }

            var characteristics = await this.GetCharacteristicsAsync(comm, service);
            var characteristic = characteristics?.FirstOrDefault(t => t.Uuid == characteristicUuid);
            if (!(characteristic is BGM210GattCharacteristic gattCharacteristic))
            {
                return false;
            }

            // Notifications are enabled before the write characteristic is chosen; if the write
            // UUID is not found afterwards, false is returned and notifications stay on.
            var isSucc = await this.OpenNotifyAsync(comm, characteristicUuid);
            if (isSucc)
            {
                // The default Guid means no separate write characteristic was requested.
                if (!wrCharacteristicUuid.Equals(default(Guid)))
                {
                    var wrcharacteristic = characteristics?.FirstOrDefault(t => t.Uuid == wrCharacteristicUuid);
                    if (!(wrcharacteristic is BGM210GattCharacteristic wrGattCharacteristic))
                    {
                        return false;
                    }

                    commClient.WriteCharacteristic = wrGattCharacteristic;
                }
                else
                {
                    commClient.WriteCharacteristic = gattCharacteristic;
                }

                commClient.Characteristic = gattCharacteristic;
                // Buffers are cleared whenever the current characteristic is set by this path.
                commClient.ClearAllBuffer();
                // Keeps the notify list free of duplicate UUIDs when the same characteristic is
                // selected again.
                if (!commClient.AnyNotifyCharacteristic(characteristicUuid))
                {
                    commClient.AddNotifyCharacteristic(gattCharacteristic);
                }
            }

            return isSucc;
        }

        /// <summary>
        /// Whitelists The Devices.
        /// </summary>
        /// <param name="macAddress">macAddress.</param>
        /// <param name="addressType">addressType.</param>
        /// <returns>The bool.</returns>
        public bool AddToWhitelist(string macAddress, AddressType addressType = AddressType.public_address)
        {
            // Accepts six two-digit hex groups, each separator ':' or '-' and mixing allowed; e.g.
            // "01:23-45:67:89:AB" matches.
            Regex regex = new Regex("^([0-9A-Fa-f]{2}[:-]){5}([0-9A-Fa-f]{2})$");
            if (regex.IsMatch(macAddress))
            {
                // Bytes are taken in reverse of the written order, matching the display form
                // produced by GetDeviceMac.
                string[] data = macAddress.Split(':', '-');

                // For "01-23-45-67-89-AB", data1 gets 0xAB and data6 gets 0x01.
                bd_addr bd_Addr = new bd_addr
                {
                    data1 = byte.Parse(data[5], NumberStyles.HexNumber),
                    data2 = byte.Parse(data[4], NumberStyles.HexNumber),
                    data3 = byte.Parse(data[3], NumberStyles.HexNumber),
                    data4 = byte.Parse(data[2], NumberStyles.HexNumber),
                    data5 = byte.Parse(data[1], NumberStyles.HexNumber),
                    data6 = byte.Parse(data[0], NumberStyles.HexNumber),
                };

                return this.Excute(() => SecurityManager.AddToWhitelist(bd_Addr, addressType));
            }

            // A string that fails the pattern returns false without a call to the adapter.
            return false;
        }

        /// <summary>
        /// Gets the white list handles.
        /// </summary>
        /// <param name="handleIndexList">The handle index list.</param>
        /// <returns>The bool.</returns>
        public bool GetWhiteListHandles(out List<uint> handleIndexList)
        {
            // The list is returned empty when the command fails.
            handleIndexList = new List<uint>();
            uint handlesNum = 0, handlesLength = 0;
            byte[] handles = new byte[4];

            var result = this.Excute(() =>
            {
                return SecurityManager.GetBondingHandles(0, ref handlesNum, (uint)32, ref handlesLength, handles);
            });

            if (result)
            {
                // Each set bit of the four returned bytes becomes one index, byte i bit j giving
                // i*8+j; e.g. handles[1] = 0x03 yields 8 and 9, so indices run from 0 to 31.
                for (uint i = 0; i < handles.Length; i++)
                {
                    for (uint j = 0; j < 8; j++)
                    {
                        if (this.GetBit(handles[i], (int)j))
                        {
                            handleIndexList.Add((i * 8) + j);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes the white list handle.
        /// </summary>
        /// <param name="handleIndex">The handle index.</param>
        /// <returns>The bool.</returns>
        public bool DeleteWhiteListHandle(uint handleIndex)
        {
            // Only the low byte of handleIndex is sent, so 256 selects handle 0.
            return this.Excute(() => SecurityManager.DeleteBonding((byte)handleIndex));
        }

        /// <summary>
        /// Clears the white list.
        /// </summary>
        /// <returns>The bool.</returns>
        public bool ClearWhiteList()
        {
            // The method group is passed straight to Excute, which runs it under the command lock.
            return this.Excute(SecurityManager.DeleteBondings);
        }

        /// <summary>
        /// Is Whitelisting On.
        /// </summary>
        /// <param name="isEnable">isEnable.</param>
        /// <returns>The bool.</returns>
        public bool EnableWhitelisting(bool isEnable)
        {
            // true turns whitelisting on and false turns it off; the return value is true only for
            // SL_STATUS_OK.
            return this.Excute(() => { return GAP.EnableWhitelisting(isEnable); });
        }

        #endregion

        /// <summary>
        /// Gets the UUID by ble standard.
        /// </summary>
        /// <param name="uuidData">The uuid data.</param>
        /// <returns>The uuid.</returns>
        private Guid GetUUIDByBleStandard(byte[] uuidData)
        {
            // The bytes arrive already reversed by HandlerEvent and are written in array order as
            // hex without separators.
            int length = uuidData.Length;
            var uuidStr = BitConverter.ToString(uuidData).Replace("-", string.Empty);
            if (length == 2)
            {
                // A 16-bit UUID is placed into the Bluetooth base UUID; e.g. bytes 18 0D give
                // 0000180D-0000-1000-8000-00805F9B34FB.
                uuidStr = $"0000{uuidStr}-0000-1000-8000-00805F9B34FB";
            }
            else if (length == 4)
            {
                // A 32-bit UUID fills the first eight hex digits of the same base.
                uuidStr = $"{uuidStr}-0000-1000-8000-00805F9B34FB";
            }

            // A 16-byte UUID passes through as 32 hex digits; any other length gives a string the
            // Guid constructor cannot parse, so it throws.
            return new Guid(uuidStr);
        }

        /// <summary>
        /// Gets the bit.
        /// </summary>
        /// <param name="b">The byte value.</param>
        /// <param name="index">The index value.</param>
        /// <returns>The bool value.</returns>
        public bool GetBit(byte b, int index)
        {
            // Only bit positions 0 to 7 exist in a byte.
            if (index > 7 || index < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // e.g. b = 0x05, index 2: 0x05 & 0x04 = 4, so true; index 1 gives 0x05 & 0x02 = 0, so
            // false.
            return (b & (1 << index)) != 0;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // The token is cancelled once; the polling task stops at its next iteration and is not
            // awaited here.
            if (this._dataReviceTask != null && this._popEventTokenSource != null && !this._popEventTokenSource.Token.IsCancellationRequested)
            {
                this._popEventTokenSource.Cancel();
            }

            // Each connected client is disposed, but the list itself is not cleared.
            foreach (var p in this._connectedStations)
            {
                p.Dispose();
            }

            // The serial link goes last, after the clients that were using it.
            if (this._communication is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
