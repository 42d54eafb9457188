using System.Linq;
using Selbera.Comm.Core;

namespace Selbera.Comm.Commander
{
    /// <summary>
    /// Error of an exchange; Code 0 is none.
    /// </summary>
    public class iErrorCode
    {
        public iErrorCode() : this(0, string.Empty)
        {
        }

        public iErrorCode(int code, string description)
        {
            Code = code;
            Description = description;
        }

        public int Code { get; private set; }
        public string Description { get; private set; }

        /// <summary>No answer within the time-outs.</summary>
        public static iErrorCode Fault2001 { get { return new iErrorCode(2001, "No answer"); } }
        /// <summary>The answer is not the one the command asks for, or the device reports an error.</summary>
        public static iErrorCode Fault2002 { get { return new iErrorCode(2002, "Wrong answer"); } }
        /// <summary>A value needed before the command could not be read.</summary>
        public static iErrorCode Fault2003 { get { return new iErrorCode(2003, "Precondition not read"); } }
        /// <summary>The answer could not be parsed.</summary>
        public static iErrorCode Fault3001 { get { return new iErrorCode(3001, "Answer not parsed"); } }
        /// <summary>The device refused the command.</summary>
        public static iErrorCode Fault3002 { get { return new iErrorCode(3002, "Command refused"); } }
        /// <summary>A parameter is out of range.</summary>
        public static iErrorCode Fault4000 { get { return new iErrorCode(4000, "Invalid parameter"); } }

        public override string ToString()
        {
            return Code == 0 ? "OK" : Code + " " + Description;
        }
    }

    /// <summary>
    /// One exchange: the command sent, the policy used and the bytes received (none when nothing
    /// arrived).
    /// </summary>
    public class iResult
    {
        private readonly IClient _client;

        public iResult()
        {
        }

        public iResult(IClient client, iCommand command, iPolicy policy)
        {
            _client = client;
            Command = command;
            Policy = policy;
        }

        public iResult(IClient client, iCommand command, iPolicy policy, byte[] data)
            : this(client, command, policy)
        {
            Data = data;
        }

        public iResult(IClient client, iPolicy policy, byte[] data)
            : this(client, null, policy, data)
        {
        }

        public iCommand Command { get; private set; }
        public iPolicy Policy { get; private set; }
        public byte[] Data { get; private set; }

        public bool IsCorrect
        {
            get { return Data != null && Data.Length > 0; }
        }

        public iErrorCode ErrorCode
        {
            get { return IsCorrect ? new iErrorCode() : iErrorCode.Fault2001; }
        }

        /// <summary>
        /// The received bytes as text in the client's current encoding.
        /// </summary>
        public string GetResultString()
        {
            if (Data == null) return string.Empty;
            var encoding = _client != null && _client.Settings != null ? _client.Settings.Encoding : System.Text.Encoding.ASCII;
            return encoding.GetString(Data);
        }

        /// <summary>
        /// The received text without the policy's end characters.
        /// </summary>
        public string GetResultText()
        {
            string text = GetResultString();
            char[] eof = Policy != null && Policy.Eof != null ? Policy.Eof : new char[0];
            return text.Trim(eof.Concat(new[] { '\r', '\n', '\0' }).ToArray());
        }
    }
}
