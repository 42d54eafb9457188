using System.Collections.Generic;
using System.Threading;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;

namespace Selbera.Comm.Devices
{
    /// <summary>
    /// An instrument speaking CPPI V2 binary frames (see iCPPICommand): the command goes out as a
    /// frame to an address, the answer frame's data is checked by its CRC and parsed.
    /// </summary>
    public abstract class CPPIV2BaseDevice : BaseDevice
    {
        protected CPPIV2BaseDevice(ICommClient commClient) : base(commClient)
        {
        }

        /// <summary>
        /// Runs function on register of the instrument at address; the answer data is parsed by
        /// handler. Tried RetryCount + 1 times.
        /// </summary>
        public iResponse<T> OnExecute<T>(AnalyseReturnValueHandler_Byte<T> handler, byte address, byte function, ushort register)
        {
            var content = new List<iResult>();
            iErrorCode error = new iErrorCode();
            var command = new iCPPICommand(address, function, new[] { (byte)register, (byte)(register >> 8) });
            for (int i = 0; ; i++)
            {
                iResult result = CommInstance.Execute(command, Policy);
                content.Add(result);
                if (!result.IsCorrect)
                {
                    error = iErrorCode.Fault2001;
                }
                else
                {
                    byte[] data = iCPPICommand.Unframe(result.Data);
                    if (data == null) error = iErrorCode.Fault2002;
                    else if (handler(data, out T value)) return new iResponse<T>(content, value);
                    else error = iErrorCode.Fault3001;
                }
                if (i >= RetryCount) break;
                Thread.Sleep(RetryTimeSpan);
            }
            return new iResponse<T>(content, error);
        }
    }
}
