using System;

namespace CYLAVIO.UserInterface
{
    /// <summary>
    /// Base-24 text of a CD key (digits "BCDFGHJKMPQRTVWXY2346789", most significant first) to bytes.
    /// </summary>
    public class Base24Encoding
    {
        public static readonly Base24Encoding Default = new Base24Encoding();

        private const string Digits = "BCDFGHJKMPQRTVWXY2346789";

        /// <summary>
        /// Big-endian bytes of the number; 5 bits are kept per character, so 25 characters give 16 bytes.
        /// </summary>
        public byte[] GetBytes(string s)
        {
            byte[] bytes = new byte[(s.Length * 5 + 7) / 8];
            foreach (char c in s)
            {
                int carry = Digits.IndexOf(c);
                if (carry < 0)
                    throw new FormatException("Invalid character: " + c);

                for (int i = bytes.Length - 1; i >= 0; i--)
                {
                    carry += bytes[i] * 24;
                    bytes[i] = (byte)carry;
                    carry >>= 8;
                }
            }
            return bytes;
        }
    }
}
