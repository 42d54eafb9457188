using System;

namespace Selbera.Comm.Core
{
    public static class CommBuilder
    {
        /// <summary>
        /// A client for the transport the settings describe (TCP socket or serial port); it is
        /// opened by Connect or by its first command.
        /// </summary>
        public static ICommClient CreateCommClient(CommSettings settings)
        {
            if (settings is SocketCommSettings socket) return new SocketCommClient(socket);
            if (settings is SerialCommSettings serial) return new SerialCommClient(serial);
            throw new NotSupportedException(settings == null ? "No settings" : settings.GetType().Name);
        }
    }
}
