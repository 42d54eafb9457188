// Stand-in for the instrument drivers (Selbera.Comm.Devices.<device>) that are not here: the common part of
// every driver stand-in. An instrument answers nothing, as one that is not attached: operations return
// responses that are not correct (no answer), the USB lists name the instruments of the attached-instruments
// file (stubs/Attached/README.md); a driver whose instrument the file lists answers for it (Answer).
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;
using Selbera.IO.USB;

namespace Selbera.Comm.Devices
{
    public abstract class StandInDevice : BaseDevice
    {
        /// <summary>The attached instrument's section of the file, or null when none is at this place.</summary>
        protected Dictionary<string, string> _attached;

        protected StandInDevice(ICommClient commClient) : base(commClient)
        {
        }

        protected StandInDevice(ushort vid, ushort pid, string location) : base(new DetachedUsbClient())
        {
        }

        protected StandInDevice(IPAddress address, int port) : base(CommBuilder.CreateCommClient(new SocketCommSettings(address, port, false)))
        {
        }

        protected StandInDevice(string portName, int baudRate = 9600, int dataBits = 8, StopBits stopBits = StopBits.One, Parity parity = Parity.None)
            : base(CommBuilder.CreateCommClient(new SerialCommSettings(portName, baudRate, dataBits, stopBits, parity)))
        {
        }

        /// <summary>
        /// The answer of an instrument that does not answer.
        /// </summary>
        protected static iResponse<T> NoAnswer<T>()
        {
            return new iResponse<T>(new List<iResult>(), iErrorCode.Fault2001);
        }

        protected static iResponse NoAnswer()
        {
            return new iResponse(new List<iResult>(), iErrorCode.Fault2001);
        }

        /// <summary>The attached instrument's answer, or none when no instrument is attached here.</summary>
        protected iResponse<T> Answer<T>(Func<T> result) { return _attached == null ? NoAnswer<T>() : new iResponse<T>(new List<iResult>(), result()); }
        protected iResponse Answer(Action action) { if (_attached == null) return NoAnswer(); action(); return new iResponse(); }

        /// <summary>
        /// The attached USB devices with this vendor and product id.
        /// </summary>
        protected static List<DeviceProperties> FindUsb(int vid, int pid)
        {
            var devices = new List<DeviceProperties>();
            USBDevice.Find(vid, pid, ref devices);
            return devices;
        }

        public virtual bool Open()
        {
            return CommInstance != null && CommInstance.Connect();
        }

        public virtual iResponse<string> GetSerialNumber() { return NoAnswer<string>(); }

        public virtual iResponse<string> GetVersion() { return NoAnswer<string>(); }

        /// <summary>Sends text commands and analyses the answers; no answer came.</summary>
        public iResponse<T> OnExecute<T>(AnalyseReturnValueHandler<T> analyse, params string[] commands) { return NoAnswer<T>(); }
    }

    /// <summary>
    /// The link to a USB instrument whose driver stack is not here: it never opens.
    /// </summary>
    internal class DetachedUsbClient : ICommClient
    {
        public event DataReceivedEventHandler DataReceived { add { } remove { } }
        public CommSettings Settings { get { return null; } }
        public bool IsOpen { get { return false; } }
        public iPolicy Policy { get; set; } = new iPolicy(1000, 100, 1);
        public int Available { get { return 0; } }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public bool Connect() { return false; }
        public void Close() { }
        public void Dispose() { }
        public void SetCommSettings(CommSettings value) { }
        public iResult Execute(iCommand command) { return new iResult(this, command, Policy); }
        public iResult Execute(iCommand command, iPolicy policy) { return new iResult(this, command, policy); }
        public void ExetuteNonQuery(iCommand command) { }
        public iResult ExecuteScalar() { return new iResult(this, Policy, new byte[0]); }
        public iResult ExecuteScalar(iPolicy policy) { return new iResult(this, policy, new byte[0]); }
        public void ClearAllBuffer() { }
        public int Read(out byte[] data) { data = new byte[0]; return 0; }
        public void Write(byte[] data) { }
    }
}
