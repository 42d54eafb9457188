using System;
using System.Linq;

namespace BGLib.Wand
{
    /// <summary>
    /// Bluetooth device address kept least significant byte first, as the radio sends it; shown
    /// most significant byte first ("AA:BB:CC:DD:EE:FF").
    /// </summary>
    public class MAC : IEquatable<MAC>
    {
        private readonly byte[] _address;

        public MAC(byte[] address)
        {
            if (address == null || address.Length != 6) throw new ArgumentException("A MAC address has 6 bytes.", nameof(address));
            _address = (byte[])address.Clone();
        }

        /// <summary>
        /// Parses the shown form; ':' or '-' separate the bytes.
        /// </summary>
        public MAC(string text) : this(text.Split(':', '-').Select(t => Convert.ToByte(t, 16)).Reverse().ToArray())
        {
        }

        public byte[] ToArray()
        {
            return (byte[])_address.Clone();
        }

        public override string ToString()
        {
            return string.Join(":", _address.Reverse().Select(t => t.ToString("X2")));
        }

        public bool Equals(MAC other)
        {
            return !(other is null) && _address.SequenceEqual(other._address);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MAC);
        }

        public override int GetHashCode()
        {
            return BitConverter.ToInt32(_address, 0) ^ _address[4] << 8 ^ _address[5];
        }

        public static bool operator ==(MAC a, MAC b)
        {
            return a is null ? b is null : a.Equals(b);
        }

        public static bool operator !=(MAC a, MAC b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// Address type, numbered as the radio reports it.
    /// </summary>
    public enum MacType : byte
    {
        Public = 0,
        Random = 1,
    }

    /// <summary>
    /// A connected remote device: its connection handle on the host radio and its address.
    /// </summary>
    public class Peripheral
    {
        public Peripheral(byte connection, MAC mac, MacType macType)
        {
            Connection = connection;
            MAC = mac;
            MacType = macType;
        }

        public byte Connection { get; }
        public MAC MAC { get; }
        public MacType MacType { get; }
    }
}
