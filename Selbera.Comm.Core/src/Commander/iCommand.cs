using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selbera.Comm.Commander.ConST;

namespace Selbera.Comm.Commander
{
    /// <summary>
    /// The bytes of one command.
    /// </summary>
    public class iCommand
    {
        public iCommand(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; protected set; }

        public override string ToString()
        {
            return Data == null ? string.Empty : Encoding.ASCII.GetString(Data);
        }
    }

    /// <summary>
    /// A text command, sent as it is.
    /// </summary>
    public class iTextCommand : iCommand
    {
        public iTextCommand(string text, Encoding encoding = null)
            : base((encoding ?? Encoding.ASCII).GetBytes(text))
        {
            Text = text;
        }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// A ConST text telegram "address:mark:kind[:parameter…]" closed by the end characters, e.g.
    /// "255:R:OVER". Without a mark (NA) the field is left out: "255:OVER".
    /// </summary>
    public class iConSTCommand : iTextCommand
    {
        public iConSTCommand(int address, RWMark mark, string kind, char[] eof, Encoding encoding, params string[] parameters)
            : base(Compose(address, mark, kind, parameters) + new string(eof ?? new char[0]), encoding)
        {
        }

        internal static string Compose(int address, RWMark mark, string kind, string[] parameters)
        {
            var fields = new List<string> { address.ToString() };
            if (mark != RWMark.NA) fields.Add(mark.ToString());
            fields.Add(kind);
            if (parameters != null) fields.AddRange(parameters);
            return string.Join(":", fields);
        }
    }

    /// <summary>
    /// A CPPI binary frame: address, command (2 bytes, low first), data length (2 bytes, low first),
    /// data, and a CRC-CCITT over all of it (2 bytes, high first).
    /// </summary>
    public class iCPPICommand : iCommand
    {
        public iCPPICommand(int address, int command, byte[] data)
            : base(Frame(address, command, data ?? new byte[0]))
        {
        }

        private static byte[] Frame(int address, int command, byte[] data)
        {
            var frame = new List<byte> { (byte)address, (byte)command, (byte)(command >> 8), (byte)data.Length, (byte)(data.Length >> 8) };
            frame.AddRange(data);
            ushort crc = (ushort)new CRCEntity(CRCCoding.CCITT).SumCcitt(frame.ToArray());
            frame.Add((byte)(crc >> 8));
            frame.Add((byte)crc);
            return frame.ToArray();
        }

        /// <summary>
        /// The data of an answer frame laid out as above, or null when the frame is short or its
        /// CRC does not match.
        /// </summary>
        public static byte[] Unframe(byte[] frame)
        {
            if (frame == null || frame.Length < 7) return null;
            int length = frame[3] | (frame[4] << 8);
            if (frame.Length < length + 7) return null;
            ushort crc = (ushort)new CRCEntity(CRCCoding.CCITT).SumCcitt(frame.Take(length + 5).ToArray());
            if (frame[length + 5] != (byte)(crc >> 8) || frame[length + 6] != (byte)crc) return null;
            return frame.Skip(5).Take(length).ToArray();
        }
    }
}

namespace Selbera.Comm.Commander.ConST
{
    /// <summary>
    /// Read/write mark of a ConST telegram.
    /// </summary>
    public enum RWMark
    {
        NA,
        R,
        W,
        READ = R,
    }
}
