/*
 * Wraps one connected BLE peripheral as a request/response byte channel. Commands are written to
 * the WriteCharacteristic handle through the BGM210Device proxy, and notifications passed in
 * through CharacteristicReceivedData land in a 4096-byte read buffer. Execute and ExecuteScalar
 * poll that buffer every 10 ms under one lock, trim leading terminator characters, and finish when
 * the policy's terminator sequence appears or a request or idle timeout expires. IsOpen starts
 * true and is only read here; Connect sends a probe, waits a second and reports whether IsOpen is
 * still true. A second lock guards the notify characteristic list, so list lookups do not wait on
 * a running exchange.
 */
using BGLib.Wand;
using System;
using System.Collections.Generic;
using System.Linq;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;
using Selbera.IO.BLECommon;
using static DalviLin.Gatt.Gatt;

namespace Selbera.IO.BGM210
{
    public class BGM210CommClient : ICommClient
    {
        public event DataReceivedEventHandler DataReceived;
        public event DataReceivedEventHandler OTADataReceived;
        /// <summary>
        /// Raised by the IsOpen setter with null event args each time IsOpen is set to false.
        /// </summary>
        public event EventHandler DisConnected;
        public event Action<BLEConnectionParameters> ConnectionParametersChanged;
        private BGM210Device _hostProxy;
        private iPolicy policy;
        private CommSettings _Settings;
        private Peripheral _DeviceHandle;
        private List<BGM210GattCharacteristic> _CharacteristicList;
        private BGM210GattCharacteristic _Characteristic;
        private BGM210GattCharacteristic _WriteCharacteristic;
        private BLEConnectionParameters _ConnectionParameters;
        /// <summary>
        /// Held for a whole exchange (clear, write, poll), so concurrent commands cannot interleave
        /// their replies in the shared read buffer.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Kept apart from _lock so notify-list changes and lookups never block behind a command
        /// waiting out its timeouts.
        /// </summary>
        private readonly object _characteristicListLock = new object();

        private readonly BGM210GattCharacteristic _otaControlCharacteristic = new BGM210GattCharacteristic()
        {
            Uuid = Guid.Parse("F7BF3564FB6D4E5388A45E37E0326063"),
            Characteristic = 0x001F,
        };

        private readonly BGM210GattCharacteristic _otaDataCharacteristic = new BGM210GattCharacteristic()
        {
            Uuid = Guid.Parse("984227F334FC4045A5D02C581F81A153"),
            Characteristic = 0x0021,
        };

        /// <summary>
        /// Filled only by CharacteristicReceivedData and drained by Read; it is cleared before each
        /// write so earlier bytes are not taken as the new reply.
        /// </summary>
        private DataBuffer<Byte> _readBuffers = null;
        private DataBuffer<Byte> _otaReadBuffers = null;

        protected List<iCommand> _Commands = new List<iCommand>();
        public iPolicy Policy { get { return policy; } set { policy = value; } }
        public CommSettings Settings { get { return _Settings; } }
        private Dictionary<Guid, ushort> _DicCharacteristicHandle = new Dictionary<Guid, ushort>();
        public Selbera.IO.BLECommon.BLEConnectionParameters ConnectionParameters { get => _ConnectionParameters; private set => _ConnectionParameters = value; }
        public BGLib.Wand.Peripheral DeviceHandle { get => _DeviceHandle; set => _DeviceHandle = value; }
        public BGM210Device Client { get => _hostProxy; }
        public List<BGM210GattCharacteristic> CharacteristicList { get => _CharacteristicList; set => _CharacteristicList = value; }
        public BGM210GattCharacteristic Characteristic { get => _Characteristic; set => _Characteristic = value; }
        public BGM210GattCharacteristic WriteCharacteristic { get => _WriteCharacteristic; set => _WriteCharacteristic = value; }
        public Dictionary<Guid, ushort> DicCharacteristicHandle { get => _DicCharacteristicHandle; set => _DicCharacteristicHandle = value; }

        /// <summary>
        /// Starts true, so the first Execute skips Connect and writes directly.
        /// </summary>
        private bool _IsOpen = true;

        /// <summary>
        /// Only the read buffer is created here; Settings must be supplied through SetCommSettings
        /// before Execute, because GetValidData reads its Encoding.
        /// </summary>
        internal BGM210CommClient(Peripheral peripheral, BGM210Device proxy)
        {
            _hostProxy = proxy;
            _readBuffers = new DataBuffer<Byte>(4096);
            CharacteristicList = new List<BGM210GattCharacteristic>();
            DeviceHandle = peripheral;
        }
        
        public iResult Execute(iCommand command)
        {
            return Execute(command, Policy);
        }

        /// <summary>
        /// Example with Eof {'\r','\n'}: a first chunk "\r\nOK" is trimmed to "OK", which lacks
        /// "\r\n", so polling continues; a later chunk "\r\n" makes "OK\r\n" and that whole buffer
        /// is returned.
        /// </summary>
        public iResult Execute(iCommand command, iPolicy policy)
        {
            // Returns before taking the lock or connecting.
            if (command.Data == null) return new iResult();
            lock (_lock)
            {
                if (!IsOpen)
                {
                    if (!Connect()) return new iResult();
                }
                // A TryCount of zero or less still gives one attempt.
                int tryCount = policy.TryCount < 1 ? 1 : policy.TryCount;
                for (int i = 0; i < tryCount; i++)
                {
                    // Any bytes that arrived before this write are discarded, including leftovers
                    // from a previous attempt.
                    ClearAllBuffer();

                    Write(command.Data);

                    List<byte> totalBytes = new List<byte>();
                    DateTime requestStart = DateTime.Now;
                    DateTime receiveStart = DateTime.Now;
                    bool isStartReceive = false;

                    while (true)
                    {
                        System.Threading.Thread.Sleep(10);
                        if (Available > 0)
                        {
                            int count = Read(out var bytes);
                            if (count > 0)
                            {
                                // Trimming applies only while nothing has been kept yet; once data
                                // starts, later chunks are appended whole, terminators included.
                                if (policy.Eof != null && policy.Eof.Length > 0 && totalBytes.Count == 0)
                                {
                                    // Finds the first byte that is not any single Eof character;
                                    // bytes are compared as chars, so byte 0x0D matches '\r'.
                                    for (int start = 0; start < bytes.Length; start++)
                                    {
                                        if (!policy.Eof.Contains((char)bytes[start]))
                                        {
                                            totalBytes.AddRange(bytes);
                                            totalBytes.RemoveRange(0, start);
                                            break;
                                        }
                                    }
                                    // Every byte in the chunk was a terminator, so nothing is kept
                                    // and the loop polls again without running the timeout checks
                                    // below on this pass.
                                    if (totalBytes.Count == 0) continue;
                                }
                                else
                                {
                                    totalBytes.AddRange(bytes);
                                }

                                // Resetting this makes ReceiveIdleTimeOut count from the most
                                // recent chunk, not from the first.
                                receiveStart = DateTime.Now;
                                if (!isStartReceive) isStartReceive = true;

                                if (GetValidData(totalBytes.ToArray(), policy, out var data))
                                {
                                    return new iResult(this, command, policy, data);
                                }
                            }
                        }

                        // Before the first byte, RequestTimeOut is measured from the write; when
                        // it expires this attempt ends and the next try rewrites the command.
                        if (!isStartReceive) //처음 상태일때
                        {
                            if ((DateTime.Now - requestStart).TotalMilliseconds > policy.RequestTimeOut)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // Once data has started, silence longer than ReceiveIdleTimeOut ends
                            // the call: collected bytes are returned without the terminator and no
                            // further tries run.
                            var span = DateTime.Now - receiveStart;
                            if (span.TotalMilliseconds > policy.ReceiveIdleTimeOut)
                            {
                                if (totalBytes.Count > 0) return new iResult(this, command, policy, totalBytes.ToArray());
                                break;
                            }
                        }
                    }
                }
                // All tries ended without a byte, so the result carries no data.
                return new iResult(this, command, policy);
            }
        }

        /// <summary>
        /// Sends without waiting for a reply and without retries; when IsOpen is false it calls
        /// Close before attempting Connect.
        /// </summary>
        public void ExetuteNonQuery(iCommand command)
        {
            if (command.Data == null) return;
            lock (_lock)
            {
                if (!IsOpen)
                {
                    Close();
                    if (!Connect())
                    {
                        return;
                    }
                }
                ClearAllBuffer();

                Write(command.Data);
            }
        }

        /// <summary>
        /// A call with only a command binds to the one-parameter overload above; passing false
        /// leaves received bytes in place, since ClearOutBuffer does nothing.
        /// </summary>
        public void ExetuteNonQuery(iCommand command, Boolean clearAllBuffer = true)
        {
            if (command.Data == null) return;
            lock (_lock)
            {
                if (!IsOpen)
                {
                    Close();
                    if (!Connect())
                    {
                        return;
                    }
                }
                if (clearAllBuffer) ClearAllBuffer();
                else ClearOutBuffer();

                Write(command.Data);
            }
        }

        public iResult ExecuteScalar()
        {
            return ExecuteScalar(Policy);
        }

        /// <summary>
        /// Runs the same receive loop as Execute but writes nothing, so it only collects data the
        /// device sends by itself after the buffer is cleared.
        /// </summary>
        public iResult ExecuteScalar(iPolicy policy)
        {
            if (policy == null) return new iResult();
            lock (_lock)
            {
                if (!IsOpen)
                {
                    if (!Connect()) return new iResult();
                }
                int tryCount = policy.TryCount < 1 ? 1 : policy.TryCount;
                for (int i = 0; i < tryCount; i++)
                {
                    ClearAllBuffer();

                    List<byte> totalBytes = new List<byte>();
                    DateTime requestStart = DateTime.Now;
                    DateTime receiveStart = DateTime.Now;
                    bool isStartReceive = false;

                    while (true)
                    {
                        System.Threading.Thread.Sleep(10);
                        if (Available > 0)
                        {
                            int count = Read(out var bytes);
                            if (count > 0)
                            {
                                if (policy.Eof != null && policy.Eof.Length > 0 && totalBytes.Count == 0)
                                {
                                    for (int start = 0; start < bytes.Length; start++)
                                    {
                                        if (!policy.Eof.Contains((char)bytes[start]))
                                        {
                                            totalBytes.AddRange(bytes);
                                            totalBytes.RemoveRange(0, start);
                                            break;
                                        }
                                    }
                                    if (totalBytes.Count == 0) continue;
                                }
                                else
                                {
                                    totalBytes.AddRange(bytes);
                                }

                                receiveStart = DateTime.Now;
                                if (!isStartReceive) isStartReceive = true;

                                if (GetValidData(totalBytes.ToArray(), policy, out var data))
                                {
                                    return new iResult(this, policy, data);
                                }
                            }
                        }

                        if (!isStartReceive) //처음 상태일때
                        {
                            if ((DateTime.Now - requestStart).TotalMilliseconds > policy.RequestTimeOut)
                            {
                                break;
                            }
                        }
                        else
                        {
                            var span = DateTime.Now - receiveStart;
                            if (span.TotalMilliseconds > policy.ReceiveIdleTimeOut)
                            {
                                if (totalBytes.Count > 0) return new iResult(this, policy, totalBytes.ToArray());
                                break;
                            }
                        }
                    }
                }
                // Unlike Execute, a timeout here yields an empty byte array rather than a result
                // without data.
                return new iResult(this, policy, new byte[0]);
            }
        }

        /// <summary>
        /// Returns the whole buffer unchanged when the terminator appears anywhere in it, so bytes
        /// after the terminator are kept too; with no Eof it is always false and only the idle
        /// timeout ends a receive.
        /// </summary>
        private Boolean GetValidData(Byte[] data, iPolicy policy, out Byte[] validData)
        {
            validData = null;
            if (data == null || data.Length == 0) return false;
            if (policy == null || policy.Eof == null || policy.Eof.Length == 0) return false;
            string total = Settings.Encoding.GetString(data);

            // The whole Eof array must appear as one contiguous sequence in this order: with
            // {'\r','\n'}, "OK\n\r" does not match, although the trim step tests each character
            // alone.
            String eof = new String(policy.Eof); // '\r' => "\r"

            if (total.Contains(eof))
            {
                validData = data;
                return true;
            }
            else
            {
                return false;
            }
        }

        public void SetCommSettings(CommSettings value)
        {
            _Settings = value;
        }
        public int Available => _readBuffers.Available;
        /// <summary>
        /// Setting false raises DisConnected every time, even when IsOpen was already false;
        /// setting true raises nothing.
        /// </summary>
        public bool IsOpen { get => _IsOpen; set { 
                _IsOpen = value;
                if(!_IsOpen)
                {
                    DisConnected?.Invoke(this, null); 
                } 
            } }
        /// <summary>
        /// These four forward to Settings and so need SetCommSettings to have been called.
        /// </summary>
        public int ReadBufferSize { get => Settings.ReadBufferSize; set => Settings.ReadBufferSize = value; }
        public int ReadTimeout { get => Settings.ReadTimeout; set => Settings.ReadTimeout = value; }
        public int WriteBufferSize { get => Settings.WriteBufferSize; set => Settings.WriteBufferSize = value; }
        public int WriteTimeout { get => Settings.WriteTimeout; set => Settings.WriteTimeout = value; }
        public bool Connect()
        {
            // The probe is written under the same lock; callers inside Execute already hold it, and
            // Monitor locks are re-entrant on the same thread.
            lock (_lock)
            {
                ClearAllBuffer();
                Write(new iTextCommand("@\r\n").Data); // 의미 없는 데이터를 전송하여 상태를 확인.
            }
            // The wait is outside this lock, but when Connect is reached from Execute or
            // ExetuteNonQuery their outer lock stays held for the whole second.
            System.Threading.Thread.Sleep(1000);
            // Connect never sets IsOpen itself; it reports success only if IsOpen is still true
            // after the wait.
            return IsOpen;
        }
        /// <summary>
        /// Asks the proxy to drop this client; any exception is swallowed so Dispose and reconnect
        /// paths continue.
        /// </summary>
        public void Close()
        {
            try
            {
                Client.DisConnect(this);
            }
            catch
            {
            }
        }
        /// <summary>
        /// ClearOutBuffer has an empty body, so this only empties the read buffer.
        /// </summary>
        public void ClearAllBuffer() { ClearInBuffer(); ClearOutBuffer(); }
        public void ClearInBuffer() { _readBuffers.Clear(); }
        public void ClearOutBuffer() { }
        /// <summary>
        /// Takes whatever the buffer hands back; a null result is reported as 0 bytes.
        /// </summary>
        public int Read(out Byte[] data)
        {
            _readBuffers.Read(out data);
            return data == null ? 0 : data.Length;
        }
        public int Read(out Byte[] data, int count)
        {
            _readBuffers.Read(out data, count);
            return data == null ? 0 : data.Length;
        }
        /// <summary>
        /// The write runs through the proxy's Excute, addressed by the characteristic's handle on
        /// this peripheral's connection, with the full array length.
        /// </summary>
        public void Write(Byte[] data, BGM210GattCharacteristic characteristic)
        {
            if (characteristic == null)
                throw new Exception("Characteristic not initialized!");
            Client.Excute(() => WriteCharacteristicValue(DeviceHandle.Connection, characteristic.Characteristic, (uint)data.Length, data));
        }
        /// <summary>
        /// Sends to WriteCharacteristic's handle, which must be assigned before the first write or
        /// Connect probe.
        /// </summary>
        public void Write(Byte[] data)
        {
            if (CharacteristicList == null)
                throw new Exception("Characteristic not initialized!");
            Client.Excute(() => WriteCharacteristicValue(DeviceHandle.Connection, WriteCharacteristic.Characteristic, (uint)data.Length, data));
        }

        /// <summary>
        /// Sends the tail from offset: length 10 with offset 3 sends 7 bytes; an offset at or past
        /// the end sends nothing and raises no error.
        /// </summary>
        public void Write(Byte[] data, int offset)
        {
            Byte[] buffer;
            if (data.Length <= offset) return;

            buffer = new Byte[data.Length - offset];
            Array.Copy(data, offset, buffer, 0, buffer.Length);

            Write(buffer);
        }
        /// <summary>
        /// Sends count bytes from offset: length 5, offset 2, count 4 needs 6 bytes, so nothing is
        /// sent and no error is raised.
        /// </summary>
        public void Write(Byte[] data, int offset, int count)
        {
            Byte[] buffer;
            if (data.Length < offset + count) return;

            buffer = new Byte[count];
            Array.Copy(data, offset, buffer, 0, buffer.Length);

            Write(buffer);
        }
        /// <summary>
        /// Close already swallows proxy errors; this outer catch covers anything else Close throws.
        /// </summary>
        public void Dispose()
        {
            try { Close(); }
            catch { }
        }

        /// <summary>
        /// Only notifications whose handle equals Characteristic's handle reach the read buffer and
        /// DataReceived; others are dropped here, and Characteristic must be assigned before
        /// notifications arrive.
        /// </summary>
        public void CharacteristicReceivedData(byte[] data, ushort characteristic)
        {
            if(characteristic == Characteristic.Characteristic)
            {
                _readBuffers.Write(data);
                DataReceived?.Invoke();
            }
        }

        /// <summary>
        /// After the first event the same object is updated in place, so holders of the earlier
        /// reference see new values; each event then raises ConnectionParametersChanged with it.
        /// </summary>
        public void ChangeConnectParameters(DalviLin.Common.sl_bt_evt_connection_parameters_t connectParameters)
        {
            if(ConnectionParameters == null)
            {
                ConnectionParameters = new BLEConnectionParameters()
                {
                    Interval = (int)connectParameters.interval,
                    SlaveLatency = (int)connectParameters.latency,
                    SupervisionTimeout = (int)connectParameters.timeout
                };
            }
            else
            {
                ConnectionParameters.Interval = (int)connectParameters.interval;
                ConnectionParameters.SlaveLatency = (int)connectParameters.latency;
                ConnectionParameters.SupervisionTimeout = (int)connectParameters.timeout;
            }

            ConnectionParametersChanged?.Invoke(ConnectionParameters);
        }

        /// <summary>
        /// Duplicates are accepted; Remove below drops only the first equal entry.
        /// </summary>
        public void AddNotifyCharacteristic(BGM210GattCharacteristic characteristic)
        {
            lock (_characteristicListLock)
            {
                CharacteristicList.Add(characteristic);
            }
        }
        public void RemoveNotifyCharacteristic(BGM210GattCharacteristic characteristic)
        {
            lock (_characteristicListLock)
            {
                CharacteristicList.Remove(characteristic);
            }
        }
        /// <summary>
        /// Lookups match by UUID or by handle and take the list lock, so they see a consistent list
        /// while other threads add or remove.
        /// </summary>
        public bool AnyNotifyCharacteristic(Guid characteristicUuid)
        {
            lock (_characteristicListLock)
            {
                return CharacteristicList.Any(p => p.Uuid == characteristicUuid);
            }
        }

        public bool AnyNotifyCharacteristic(ushort characteristic)
        {
            lock (_characteristicListLock)
            {
                return CharacteristicList.Any(p => p.Characteristic == characteristic);
            }
        }

        /// <summary>
        /// Returns the first match or null when none exists.
        /// </summary>
        public BGM210GattCharacteristic GetNotifyCharacteristic(Guid characteristicUuid)
        {
            lock (_characteristicListLock)
            {
                return CharacteristicList.FirstOrDefault(p => p.Uuid == characteristicUuid);
            }
        }

        public BGM210GattCharacteristic GetNotifyCharacteristic(ushort characteristic)
        {
            lock (_characteristicListLock)
            {
                return CharacteristicList.FirstOrDefault(p => p.Characteristic== characteristic);
            }
        }
    }

}
