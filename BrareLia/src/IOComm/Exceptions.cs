/*
 * Exception types for serial I/O. DataPicker's polling loop ends when it catches
 * AbortIOCommException.
 */
namespace BrareLia.IOComm
{
    using System;

    public class AbortIOCommException : Exception
    {
        public AbortIOCommException()
        {
        }
    }

    public class FailedConnectionException : Exception
    {
        public FailedConnectionException(string message) : base(message)
        {
        }
    }

    public class MachineException : Exception
    {
        public MachineException()
        {
        }

        /// <summary>
        /// Reuses the inner exception's message, so passing null throws a NullReferenceException
        /// here.
        /// </summary>
        public MachineException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
