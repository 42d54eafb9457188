using System;

namespace Selbera.Comm.Core
{
    /// <summary>
    /// Raised by a client after received bytes were put into its read buffer.
    /// </summary>
    public delegate void DataReceivedEventHandler();

    /// <summary>
    /// A connection to an instrument.
    /// </summary>
    public interface IClient : IDisposable
    {
        CommSettings Settings { get; }
        bool IsOpen { get; }
        bool Connect();
        void Close();
        void SetCommSettings(CommSettings value);
    }

    /// <summary>
    /// A connection that sends commands and collects the answers according to a policy.
    /// </summary>
    public interface ICommClient : IClient
    {
        event DataReceivedEventHandler DataReceived;
        Commander.iPolicy Policy { get; set; }
        int Available { get; }
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
        Commander.iResult Execute(Commander.iCommand command);
        Commander.iResult Execute(Commander.iCommand command, Commander.iPolicy policy);
        void ExetuteNonQuery(Commander.iCommand command);
        Commander.iResult ExecuteScalar();
        Commander.iResult ExecuteScalar(Commander.iPolicy policy);
        void ClearAllBuffer();
        int Read(out byte[] data);
        void Write(byte[] data);
    }

    /// <summary>
    /// The USB device under a USB client.
    /// </summary>
    public interface IUsbDevice
    {
        bool IsAttached { get; }
        event EventHandler<EventArgs> OnDeviceChanged;
    }

    /// <summary>
    /// A client over a USB (HID) link.
    /// </summary>
    public interface iUsbClient : ICommClient
    {
        IUsbDevice Client { get; }
    }
}
