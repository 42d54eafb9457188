using System;
using System.Threading;
using Selbera.Comm.Commander;

namespace Selbera.Comm.Devices
{
    /// <summary>
    /// Instrument session of an SCPI device: raw sends and queries over its client, queries parsed
    /// by a handler, settings checked against their echo. A "delay" operation waits three times
    /// the usual answer time.
    /// </summary>
    public class ScpiSession
    {
        private readonly SCPIBaseDevice _device;
        /// <summary>
        /// Answer time in ms; with the default, delay operations wait 6000 ms.
        /// </summary>
        private int _timeOut = 2000;

        public ScpiSession(SCPIBaseDevice device)
        {
            _device = device;
        }

        public string Name { get { return _device.Name; } }

        /// <summary>Whether service requests (query done) and event status (ESR) are observed.</summary>
        public int obsQOn { get; private set; } = 1;
        public int obsEsrOn { get; private set; } = 1;

        public void SetObsOff()
        {
            obsQOn = 0;
            obsEsrOn = 0;
        }

        public void SetObsOnWithClear(int obsQ, int obsEsr)
        {
            // Status is cleared (CLS) before observation is switched on, so earlier events are not
            // read as new ones.
            _device.CLS();
            obsQOn = obsQ;
            obsEsrOn = obsEsr;
        }

        /// <summary>Sets the answer time (ms); returns the one before.</summary>
        public int SetTimeOut(int timeOut)
        {
            int old = _timeOut;
            _timeOut = timeOut;
            // The previous value is returned so a caller can restore it after a slow command.
            return old;
        }

        public void Delay(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        private iPolicy PolicyFor(bool delay)
        {
            // Only the first-byte wait is tripled (2000 becomes 6000 ms); idle time and end
            // characters come from the device policy, with one try.
            return new iPolicy(delay ? _timeOut * 3 : _timeOut, _device.Policy.ReceiveIdleTimeOut, 1, _device.Policy.Eof);
        }

        public void SendScpi(string command)
        {
            // This only writes; no answer is awaited.
            _device.ExetuteNonQuery(command);
        }

        /// <summary>The answer text, empty when none came.</summary>
        public string Query(string command)
        {
            _device.AnalyseResult(out string value, out iErrorCode error, _device.Execute(PolicyFor(false), command));
            return value;
        }

        public bool Query(string command, out string result, int delay, bool checkAnswer, bool waitSTB, bool waitOpc, bool waitOpcEchoFlag)
        {
            // The order is *OPC? to let pending operations finish, then the delay, then the
            // command with the tripled wait, then *STB?. The *OPC? and *STB? answers are
            // discarded.
            if (waitOpc) Query("*OPC?");
            Thread.Sleep(delay);
            bool ok = _device.AnalyseResult(out result, out iErrorCode error, _device.Execute(PolicyFor(true), command));
            if (waitSTB) Query("*STB?");
            // With checkAnswer false this always returns true, and result holds whatever came
            // back.
            return ok || !checkAnswer;
        }

        public bool Query<T>(string command, bool delay, AnalyseReturnValueHandler<T> handler, out T result)
        {
            result = default(T);
            // The handler runs only when the answer was analysed as valid; otherwise result stays
            // default.
            return _device.AnalyseResult(out string value, out iErrorCode error, _device.Execute(PolicyFor(delay), command))
                && handler(new[] { value }, out result);
        }

        public ResultValue<T> QueryValue<T>(string command, bool delay, AnalyseReturnValueHandler<T> handler)
        {
            if (!_device.AnalyseResult(out string value, out iErrorCode error, _device.Execute(PolicyFor(delay), command)))
                return new ResultValue<T>(OperateState.Fail, error.ToString(), default(T));
            return handler(new[] { value }, out T result)
                ? new ResultValue<T>(OperateState.Success, string.Empty, result)
                : new ResultValue<T>(OperateState.Fail, iErrorCode.Fault3001.ToString(), result);
        }

        public T QueryValueStr<T>(string command, bool delay, AnalyseReturnValueHandlerEx<T> handler)
        {
            _device.AnalyseResult(out string value, out iErrorCode error, _device.Execute(PolicyFor(delay), command));
            // The handler runs even when no answer came, getting whatever AnalyseResult left in
            // value.
            handler(value, out T result);
            return result;
        }

        /// <summary>Sends a setting; true when it is echoed back.</summary>
        public bool Operate(string command)
        {
            return _device.AnalyseResult(out string value, out iErrorCode error, _device.Execute(PolicyFor(false), command))
                && value.Equals(command.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        public bool CheckOperateTaskSuccess<T>(string command, bool delay, AnalyseReturnValueHandler_Check<T> handler, T parameter)
        {
            return CheckOperateTaskSuccess(command, delay, handler, parameter, out T value);
        }

        public bool CheckOperateTaskSuccess<T>(string command, bool delay, AnalyseReturnValueHandler_Check<T> handler, T parameter, out bool result)
        {
            // result always equals the return value.
            result = CheckOperateTaskSuccess(command, delay, handler, parameter, out T value);
            return result;
        }

        /// <summary>
        /// Sends the command and checks its answer against parameter; value is the answer.
        /// </summary>
        public bool CheckOperateTaskSuccess<T>(string command, bool delay, AnalyseReturnValueHandler_Check<T> handler, T parameter, out T value)
        {
            bool ok = _device.AnalyseResult(out string answer, out iErrorCode error, _device.Execute(PolicyFor(delay), command))
                && handler(new[] { answer }, parameter);
            // value is set only when the check passed and the answer converts; otherwise it is
            // default(T).
            value = ok && TryConvert(answer, out T converted) ? converted : default(T);
            return ok;
        }

        /// <summary>
        /// Sends the command and checks its answer; value is the answer and success whether it
        /// converts to T.
        /// </summary>
        public bool CheckOperateTaskSuccess<T>(string command, bool delay, AnalyseReturnValueHandler_Check<T> handler, out T value, out bool success)
        {
            bool ok = _device.AnalyseResult(out string answer, out iErrorCode error, _device.Execute(PolicyFor(delay), command))
                && handler(new[] { answer }, default(T));
            value = default(T);
            // A false success leaves value at default(T) even when the check passed.
            success = ok && TryConvert(answer, out value);
            return ok;
        }

        public bool CheckOperateTaskSuccessWitInfo<T>(string command, bool delay, AnalyseReturnValueHandler<T> handler, object parameter, out T result)
        {
            return Query(command, delay, handler, out result);
        }

        public bool CheckOperateTaskSuccessWitInfo<T>(string command, bool delay, AnalyseReturnValueHandler_Check<T> handler, T parameter, out T value)
        {
            return CheckOperateTaskSuccess(command, delay, handler, parameter, out value);
        }

        private static bool TryConvert<T>(string text, out T value)
        {
            try
            {
                // Invariant culture makes "1.5" read as 1.5 in any locale. A T that is not
                // IConvertible throws InvalidCastException, which gives false.
                value = (T)Convert.ChangeType(text, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                value = default(T);
                return false;
            }
        }
    }
}
