using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selbera.Comm.Commander;

namespace Selbera.Comm.Devices
{
    /// <summary>Parses the answer lines of a query into a value; false when they don't parse.</summary>
    public delegate bool AnalyseReturnValueHandler<T>(string[] returnValue, out T result);

    /// <summary>Parses one answer text into a value; false when it doesn't parse.</summary>
    public delegate bool AnalyseReturnValueHandlerEx<T>(string value, out T result);

    /// <summary>Checks that the answer to a write confirms the value written.</summary>
    public delegate bool AnalyseReturnValueHandler_Check<T>(string[] returnValue, T parameter);

    /// <summary>Parses the answer bytes into a value; false when they don't parse.</summary>
    public delegate bool AnalyseReturnValueHandler_Byte<T>(byte[] returnValue, out T result);

    /// <summary>Work done while the communication is held; false when it failed.</summary>
    public delegate bool WaitForResultCallerHandler<T>(out T result);

    /// <summary>
    /// Outcome of a device operation: every exchange it made (Content), whether it succeeded and
    /// the error when not.
    /// </summary>
    public class iResponse
    {
        public iResponse() : this(new List<iResult>())
        {
        }

        public iResponse(List<iResult> content) : this(content, true, new iErrorCode())
        {
        }

        public iResponse(List<iResult> content, iErrorCode errorCode) : this(content, false, errorCode)
        {
        }

        public iResponse(List<iResult> content, bool isCorrect, iErrorCode errorCode)
        {
            Content = content ?? new List<iResult>();
            IsCorrect = isCorrect;
            ErrorCode = errorCode ?? new iErrorCode();
        }

        public List<iResult> Content { get; private set; }
        public bool IsCorrect { get; private set; }
        public iErrorCode ErrorCode { get; private set; }

        public string GetContent()
        {
            return GetContent(true, true);
        }

        /// <summary>
        /// The response as text: its type name, the exchanges one line each ("command => answer"), then the error.
        /// </summary>
        public string GetContent(bool include_detail, bool typeName)
        {
            var text = new StringBuilder();
            if (typeName) text.AppendLine(GetType().Name);
            if (include_detail)
                foreach (iResult result in Content.Where(t => t != null))
                    text.AppendLine(result.Command + " => " + (result.IsCorrect ? result.GetResultText() : "(" + result.ErrorCode + ")"));
            text.Append(ErrorCode);
            return text.ToString();
        }
    }

    /// <summary>
    /// Outcome of a device operation that reads a value.
    /// </summary>
    public class iResponse<T> : iResponse
    {
        public iResponse()
        {
        }

        public iResponse(List<iResult> content, T result) : base(content)
        {
            Result = result;
        }

        public iResponse(List<iResult> content, iErrorCode errorCode) : base(content, errorCode)
        {
        }

        public iResponse(List<iResult> content, iErrorCode errorCode, T result) : base(content, errorCode)
        {
            Result = result;
        }

        public iResponse(List<iResult> content, bool isCorrect, iErrorCode errorCode, T result) : base(content, isCorrect, errorCode)
        {
            Result = result;
        }

        public T Result { get; set; }
    }
}
