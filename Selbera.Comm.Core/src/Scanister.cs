using System.Net;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;

namespace Selbera.Comm.Scanister
{
    /// <summary>
    /// Asks whatever answers at an address what it is.
    /// </summary>
    public static class DeviceScanister
    {
        /// <summary>
        /// The answer to the command as text, empty when nothing answers.
        /// </summary>
        public static string Scan(iCommand command, CommSettings settings)
        {
            using (ICommClient client = CommBuilder.CreateCommClient(settings))
            {
                if (!client.Connect()) return string.Empty;
                iResult result = client.Execute(command, new iPolicy(2000, 200, 1));
                return result.IsCorrect ? result.GetResultText() : string.Empty;
            }
        }

        public static string Scan(iCommand command, IPAddress address, int port)
        {
            return Scan(command, new SocketCommSettings(address, port, true));
        }
    }
}
