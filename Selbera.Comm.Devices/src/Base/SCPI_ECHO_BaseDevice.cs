using System;
using System.Collections.Generic;
using System.Threading;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;

namespace Selbera.Comm.Devices
{
    /// <summary>
    /// An SCPI instrument that answers every line: queries with their value, settings with the
    /// setting line echoed back.
    /// </summary>
    public abstract class SCPI_ECHO_BaseDevice : SCPIBaseDevice
    {
        /// <summary>Whether queries, settings, tests and new-task commands wait the longer answer time.</summary>
        protected bool delayForQuery = true;
        protected bool delayForSet = true;
        protected bool delayForTest = true;
        protected bool delayForNew = true;

        protected readonly ScpiSession vi;
        protected readonly WaitForResultCaller waitForResultCaller = new WaitForResultCaller();

        protected SCPI_ECHO_BaseDevice(ICommClient commClient) : base(commClient)
        {
            vi = new ScpiSession(this);
        }

        protected override bool IsAnswered(string[] commands)
        {
            return true;
        }

        protected iResponse<string> InnerGetString(params string[] commands)
        {
            return OnExecute(commands);
        }

        /// <summary>
        /// Sends a setting; correct when it is echoed back and the error queue is empty afterwards.
        /// </summary>
        protected iResponse OnExecuteCheckError(params string[] commands)
        {
            lock (ExecuteLock)
            {
                var content = new List<iResult>();
                iErrorCode error = new iErrorCode();
                for (int i = 0; ; i++)
                {
                    iResult result = Execute(Policy, commands);
                    content.Add(result);
                    if (AnalyseResult(out string value, out error, result))
                    {
                        if (!value.Equals(Compose(commands).Text.Trim(), StringComparison.OrdinalIgnoreCase))
                        {
                            error = iErrorCode.Fault2002;
                        }
                        else
                        {
                            iResponse err = ERR();
                            content.AddRange(err.Content);
                            if (err.IsCorrect) return new iResponse(content);
                            error = err.ErrorCode;
                        }
                    }
                    if (i >= RetryCount) break;
                    Thread.Sleep(RetryTimeSpan);
                }
                return new iResponse(content, error);
            }
        }
    }

    /// <summary>
    /// Result of an operation: its state, a message and the value read.
    /// </summary>
    public class ResultValue<T>
    {
        public ResultValue(OperateState state, string message, T value)
        {
            State = state;
            Message = message;
            Value = value;
        }

        public OperateState State { get; private set; }
        public string Message { get; private set; }
        public T Value { get; private set; }
    }

    public enum OperateState
    {
        Success,
        Fail,
        Error,
    }

    /// <summary>
    /// Runs work while holding the instrument's communication for itself.
    /// </summary>
    public class WaitForResultCaller
    {
        private readonly object _resource = new object();

        /// <summary>
        /// The work's success; when the communication can't be held within 10 s, result gets
        /// failValue and false is returned.
        /// </summary>
        public bool Wait<T>(WaitForResultCallerHandler<T> work, out T result, T failValue)
        {
            if (!Monitor.TryEnter(_resource, 10000))
            {
                result = failValue;
                return false;
            }
            try { return work(out result); }
            finally { Monitor.Exit(_resource); }
        }

        public bool Wait<T>(WaitForResultCallerHandler<T> work, out T result, OperateState failState, string failMessage)
        {
            return Wait(work, out result, default(T));
        }

        /// <summary>
        /// The work's value, or failValue when the communication can't be held.
        /// </summary>
        public T Wait<T>(Func<T> work, T failValue)
        {
            return Wait((out T r) => { r = work(); return true; }, out T result, failValue) ? result : failValue;
        }
    }
}
