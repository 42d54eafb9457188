using System.Collections.Generic;
using System.Text;
using Selbera.Comm.Commander;
using Selbera.Comm.Commander.ConST;
using Selbera.Comm.Core;

namespace Selbera.Comm.Devices
{
    /// <summary>
    /// An instrument speaking ConST telegrams: "address:R|W:KIND[:parameter…]\r\n" out, the answer
    /// "address:R|W:KIND:field…" back. An answer from another address or for another kind is a
    /// wrong answer.
    /// </summary>
    public abstract class ConSTBaseDevice : BaseDevice
    {
        private static readonly char[] Eof = { '\r', '\n' };

        protected ConSTBaseDevice(ICommClient commClient, int address) : base(commClient)
        {
            Address = address;
            Policy = new iPolicy(1000, 100, 1, Eof);
        }

        /// <summary>Telegram address of the instrument.</summary>
        public int Address { get; set; }

        public iResult Execute(RWMark mark, string kind, params string[] parameters)
        {
            return Execute(Policy, mark, kind, parameters);
        }

        public iResult Execute(iPolicy policy, RWMark mark, string kind, params string[] parameters)
        {
            Encoding encoding = CommInstance.Settings.Encoding;
            return CommInstance.Execute(new iConSTCommand(Address, mark, kind, Eof, encoding, parameters), policy);
        }

        /// <summary>
        /// Field index of an answer with count fields; false with Fault2001 without an answer, and
        /// with Fault2002 for an answer of another address or kind or with too few fields.
        /// </summary>
        public bool AnalyseResult(out string value, out iErrorCode error, iResult result, string kind, int count, int index)
        {
            bool ok = AnalyseResult(out string[] values, out error, result, kind, count, index, 1);
            value = ok ? values[0] : string.Empty;
            return ok;
        }

        /// <summary>
        /// Fields index … index + n - 1 of an answer with count fields.
        /// </summary>
        public bool AnalyseResult(out string[] values, out iErrorCode error, iResult result, string kind, int count, int index, int n)
        {
            values = new string[0];
            if (result == null || !result.IsCorrect)
            {
                error = iErrorCode.Fault2001;
                return false;
            }
            string[] fields = result.GetResultText().Split(':');
            if (fields.Length < count || fields.Length < index + n || fields[0].Trim() != Address.ToString() || fields[2] != kind.Split(':')[0])
            {
                error = iErrorCode.Fault2002;
                return false;
            }
            values = new string[n];
            System.Array.Copy(fields, index, values, 0, n);
            error = new iErrorCode();
            return true;
        }

        /// <summary>
        /// Writes kind; correct when the instrument answers OK.
        /// </summary>
        protected iResponse OnExecuteCheckError(string kind, params string[] parameters)
        {
            var content = new List<iResult>();
            iErrorCode error = new iErrorCode();
            for (int i = 0; ; i++)
            {
                iResult result = Execute(RWMark.W, kind, parameters);
                content.Add(result);
                if (AnalyseResult(out string ret, out error, result, kind, 4, 3))
                {
                    if (ret.Contains("OK")) return new iResponse(content);
                    error = iErrorCode.Fault3002;
                }
                if (i >= RetryCount) break;
                System.Threading.Thread.Sleep(RetryTimeSpan);
            }
            return new iResponse(content, error);
        }
    }
}
