namespace BrareLia.IOComm
{
    /// <summary>
    /// Handlers receive the event args of one serial port connection check.
    /// </summary>
    public delegate void CheckSerialPortConnectionHandler(CheckSerialPortConnectionEventArgs args);
}
