using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;

namespace Selbera.Comm.Devices
{
    /// <summary>
    /// An instrument speaking SCPI text: one line per command, queries (a '?' in the command) are
    /// answered with one line, several commands go out as one compound line ("A?;:B?") and are
    /// answered "a;b". Errors are read from the error queue (SYSTem:ERRor? → "0,No error").
    /// Every operation is tried RetryCount + 1 times.
    /// </summary>
    public abstract class SCPIBaseDevice : BaseDevice
    {
        protected readonly object ExecuteLock = new object();

        protected SCPIBaseDevice(ICommClient commClient) : base(commClient)
        {
            if (commClient != null) commClient.Policy = Policy;
        }

        protected static bool IsQuery(string command)
        {
            return command.Contains("?");
        }

        /// <summary>The commands as one line: "A?;:B?\r\n".</summary>
        protected static iTextCommand Compose(IEnumerable<string> commands)
        {
            return new iTextCommand(string.Join(";:", commands.Select(t => t.Trim().TrimStart(':'))) + "\r\n");
        }

        /// <summary>Whether a line of these commands is answered.</summary>
        protected virtual bool IsAnswered(string[] commands)
        {
            return commands.Any(IsQuery);
        }

        public iResult Execute(params string[] commands)
        {
            return Execute(Policy, commands);
        }

        public iResult Execute(iPolicy policy, params string[] commands)
        {
            lock (ExecuteLock)
            {
                iCommand command = Compose(commands);
                if (!IsAnswered(commands))
                {
                    CommInstance.ExetuteNonQuery(command);
                    return new iResult(CommInstance, command, policy, new byte[0]);
                }
                return CommInstance.Execute(command, policy);
            }
        }

        public iResult ExetuteNonQuery(params string[] commands)
        {
            lock (ExecuteLock)
            {
                iCommand command = Compose(commands);
                CommInstance.ExetuteNonQuery(command);
                return new iResult(CommInstance, command, Policy, new byte[0]);
            }
        }

        /// <summary>Collects what the device still sends (an answer nobody waited for).</summary>
        public iResult ExecuteScalar()
        {
            lock (ExecuteLock)
            {
                return CommInstance.ExecuteScalar(new iPolicy(100, 50, 1, Policy.Eof));
            }
        }

        /// <summary>
        /// The answer text without its end characters; false with Fault2001 when nothing came back
        /// and with Fault2002 when the answer is empty.
        /// </summary>
        public bool AnalyseResult(out string value, out iErrorCode error, iResult result)
        {
            value = string.Empty;
            if (result == null || !result.IsCorrect)
            {
                error = iErrorCode.Fault2001;
                return false;
            }
            value = result.GetResultText();
            error = value.Length == 0 ? iErrorCode.Fault2002 : new iErrorCode();
            return error.Code == 0;
        }

        public iResponse CLS()
        {
            return new iResponse(new List<iResult> { ExetuteNonQuery("*CLS") });
        }

        /// <summary>Reads the error queue; not correct when it holds an error.</summary>
        public iResponse ERR()
        {
            iResult result = Execute("SYSTem:ERRor?");
            var content = new List<iResult> { result };
            if (!AnalyseResult(out string value, out iErrorCode error, result)) return new iResponse(content, error);
            string code = value.Split(',')[0].Trim();
            return code == "0" || code == "+0" ? new iResponse(content) : new iResponse(content, iErrorCode.Fault2002);
        }

        public iResponse<string> OnExecute(params string[] commands)
        {
            return OnExecute<string>(ReturnText, commands);
        }

        public iResponse<T> OnExecute<T>(AnalyseReturnValueHandler<T> handler, params string[] commands)
        {
            return OnExecute(handler, Policy, 1, commands);
        }

        public iResponse<T> OnExecute<T>(AnalyseReturnValueHandler<T> handler, iPolicy policy, params string[] commands)
        {
            return OnExecute(handler, policy, 1, commands);
        }

        /// <summary>The answer must hold count values (";"-separated).</summary>
        public iResponse<T> OnExecute<T>(AnalyseReturnValueHandler<T> handler, int count, params string[] commands)
        {
            return OnExecute(handler, Policy, count, commands);
        }

        private iResponse<T> OnExecute<T>(AnalyseReturnValueHandler<T> handler, iPolicy policy, int count, string[] commands)
        {
            lock (ExecuteLock)
            {
                var content = new List<iResult>();
                iErrorCode error = new iErrorCode();
                for (int i = 0; ; i++)
                {
                    iResult result = Execute(policy, commands);
                    content.Add(result);
                    if (AnalyseResult(out string value, out error, result))
                    {
                        string[] values = value.Split(';');
                        if (values.Length >= count && handler(values, out T data))
                            return new iResponse<T>(content, data);
                        error = iErrorCode.Fault3001;
                    }
                    if (i >= RetryCount) break;
                    Thread.Sleep(RetryTimeSpan);
                }
                return new iResponse<T>(content, error);
            }
        }

        /// <summary>
        /// Writes the commands, then reads the value back with the queries among them (or the
        /// answer of the write) and checks it against parameter.
        /// </summary>
        public iResponse OnExecute<T>(AnalyseReturnValueHandler_Check<T> handler, T parameter, params string[] commands)
        {
            lock (ExecuteLock)
            {
                var content = new List<iResult>();
                iErrorCode error = new iErrorCode();
                for (int i = 0; ; i++)
                {
                    iResult result = Execute(Policy, commands);
                    content.Add(result);
                    if (!IsAnswered(commands))
                    {
                        result = Execute(Policy, commands.Select(t => t.Split(' ')[0] + "?").ToArray());
                        content.Add(result);
                    }
                    if (AnalyseResult(out string value, out error, result))
                    {
                        if (handler(value.Split(';'), parameter)) return new iResponse(content);
                        error = iErrorCode.Fault3002;
                    }
                    if (i >= RetryCount) break;
                    Thread.Sleep(RetryTimeSpan);
                }
                return new iResponse(content, error);
            }
        }

        private static bool ReturnText(string[] returnValue, out string result)
        {
            result = string.Join(";", returnValue);
            return result.Length > 0;
        }

        public virtual iResponse<string> GetVersion()
        {
            return OnExecute("*IDN?");
        }

        public virtual iResponse<string> GetDevType()
        {
            return OnExecute<string>(IdnField(1), "*IDN?");
        }

        public virtual iResponse<string> GetCode()
        {
            return OnExecute<string>(IdnField(2), "*IDN?");
        }

        /// <summary>Field index of the *IDN? answer "maker,model,serial,version".</summary>
        private static AnalyseReturnValueHandler<string> IdnField(int index)
        {
            return (string[] returnValue, out string result) =>
            {
                string[] fields = returnValue[0].Split(',');
                result = fields.Length > index ? fields[index].Trim() : string.Empty;
                return result.Length > 0;
            };
        }
    }
}
