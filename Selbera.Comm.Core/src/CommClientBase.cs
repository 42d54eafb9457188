using System;
using System.Collections.Generic;
using System.Threading;
using Selbera.Comm.Commander;

namespace Selbera.Comm.Core
{
    /// <summary>
    /// Request/answer exchange over a byte stream: the command is written, the answer is collected
    /// until the policy's end characters arrive, with RequestTimeOut until the first byte and
    /// ReceiveIdleTimeOut after the last one, and the whole is tried TryCount times.
    /// </summary>
    public abstract class CommClientBase : ICommClient
    {
        private readonly object _lock = new object();
        private DataBuffer<byte> _readBuffer = new DataBuffer<byte>(4096);
        private CommSettings _settings;

        public event DataReceivedEventHandler DataReceived;

        /// <summary>
        /// Defaults are 1000 ms until the first byte, 100 ms idle after the last, one try, and
        /// answers ending in CR LF.
        /// </summary>
        public iPolicy Policy { get; set; } = new iPolicy(1000, 100, 1, new[] { '\r', '\n' });
        public CommSettings Settings { get { return _settings; } }
        public abstract bool IsOpen { get; }

        /// <summary>
        /// Settings is null until SetCommSettings runs, so these need it first.
        /// </summary>
        public int ReadTimeout { get { return Settings.ReadTimeout; } set { Settings.ReadTimeout = value; } }
        public int WriteTimeout { get { return Settings.WriteTimeout; } set { Settings.WriteTimeout = value; } }

        public int Available
        {
            // Pumping first makes the count include bytes that arrived since the last call.
            get { Pump(); return _readBuffer.Available; }
        }

        public virtual void SetCommSettings(CommSettings value)
        {
            _settings = value;
            // A new buffer sized by ReadBufferSize replaces the old one, and any unread bytes in
            // it are dropped.
            _readBuffer = new DataBuffer<byte>(value.ReadBufferSize);
        }

        public abstract bool Connect();
        public abstract void Close();

        /// <summary>Writes bytes to the transport.</summary>
        protected abstract void WriteBytes(byte[] data);

        /// <summary>Bytes the transport holds now, without waiting; empty when none.</summary>
        protected abstract byte[] ReadAvailableBytes();

        /// <summary>Whether a command may open the connection by itself.</summary>
        protected virtual bool AutoConnect { get { return true; } }

        private void Pump()
        {
            if (!IsOpen) return;
            byte[] bytes = ReadAvailableBytes();
            if (bytes.Length == 0) return;
            _readBuffer.Write(bytes);
            // The event is raised on the pumping thread; when reached from Execute, _lock is held.
            DataReceived?.Invoke();
        }

        public iResult Execute(iCommand command)
        {
            return Execute(command, Policy);
        }

        public iResult Execute(iCommand command, iPolicy policy)
        {
            if (command == null || command.Data == null) return new iResult();
            // One exchange at a time, so one command's answer is never consumed by another.
            lock (_lock)
            {
                if (!EnsureOpen()) return new iResult(this, command, policy);
                // A TryCount below 1 still gives one try.
                int tryCount = policy.TryCount < 1 ? 1 : policy.TryCount;
                for (int i = 0; i < tryCount; i++)
                {
                    // Clearing before each write drops stale bytes, including a late answer to an
                    // earlier try, so the answer read belongs to this write.
                    ClearAllBuffer();
                    Write(command.Data);
                    byte[] data = Receive(policy);
                    // Only "nothing arrived" is retried; a partial answer cut off by idle time
                    // counts as an answer.
                    if (data != null) return new iResult(this, command, policy, data);
                }
                return new iResult(this, command, policy);
            }
        }

        public void ExetuteNonQuery(iCommand command)
        {
            if (command == null || command.Data == null) return;
            lock (_lock)
            {
                if (!EnsureOpen()) return;
                ClearAllBuffer();
                Write(command.Data);
            }
        }

        public iResult ExecuteScalar()
        {
            return ExecuteScalar(Policy);
        }

        /// <summary>
        /// Collects what the device sends without writing anything.
        /// </summary>
        public iResult ExecuteScalar(iPolicy policy)
        {
            if (policy == null) return new iResult();
            lock (_lock)
            {
                if (!EnsureOpen()) return new iResult(this, policy, new byte[0]);
                int tryCount = policy.TryCount < 1 ? 1 : policy.TryCount;
                for (int i = 0; i < tryCount; i++)
                {
                    // Nothing is cleared here, so bytes already waiting become part of the
                    // collected answer.
                    byte[] data = Receive(policy);
                    if (data != null) return new iResult(this, policy, data);
                }
                return new iResult(this, policy, new byte[0]);
            }
        }

        private bool EnsureOpen()
        {
            if (IsOpen) return true;
            // Connect is tried only when AutoConnect allows it; the base returns true, while
            // SocketCommClient takes it from its settings.
            return AutoConnect && Connect();
        }

        /// <summary>
        /// One answer: complete when the end characters arrived, partial when the line went idle,
        /// null when nothing arrived in RequestTimeOut.
        /// </summary>
        private byte[] Receive(iPolicy policy)
        {
            var total = new List<byte>();
            DateTime requestStart = DateTime.Now;
            DateTime receiveStart = DateTime.Now;
            bool hasEof = policy.Eof != null && policy.Eof.Length > 0;
            while (true)
            {
                // The 10 ms poll gives timeouts about 10 ms resolution; a RequestTimeOut of 1000
                // means about 100 polls.
                Thread.Sleep(10);
                if (Available > 0)
                {
                    Read(out byte[] bytes);
                    int start = 0;
                    // Leading end characters left over from an earlier answer are skipped.
                    if (hasEof && total.Count == 0)
                        while (start < bytes.Length && Array.IndexOf(policy.Eof, (char)bytes[start]) >= 0) start++;
                    for (int i = start; i < bytes.Length; i++) total.Add(bytes[i]);
                    if (total.Count > 0)
                    {
                        receiveStart = DateTime.Now;
                        // The whole Eof sequence must appear, decoded with Settings.Encoding; with
                        // "\r\n" a lone "\r" does not end the answer. Bytes after it in the same
                        // chunk are returned too.
                        if (hasEof && Settings.Encoding.GetString(total.ToArray()).Contains(new string(policy.Eof)))
                            return total.ToArray();
                    }
                }
                if (total.Count == 0)
                {
                    if ((DateTime.Now - requestStart).TotalMilliseconds > policy.RequestTimeOut) return null;
                }
                else if ((DateTime.Now - receiveStart).TotalMilliseconds > policy.ReceiveIdleTimeOut)
                {
                    return total.ToArray();
                }
            }
        }

        public void ClearAllBuffer()
        {
            Pump();
            _readBuffer.Clear();
        }

        public int Read(out byte[] data)
        {
            Pump();
            _readBuffer.Read(out data);
            return data.Length;
        }

        public void Write(byte[] data)
        {
            WriteBytes(data);
        }

        public void Dispose()
        {
            // Errors from Close are swallowed so Dispose does not throw.
            try { Close(); }
            catch { }
        }
    }
}
