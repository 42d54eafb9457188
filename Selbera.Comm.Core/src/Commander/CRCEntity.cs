namespace Selbera.Comm.Commander
{
    public enum CRCCoding
    {
        /// <summary>Arithmetic sum of the bytes, 16 bits.</summary>
        SumCRC,
        /// <summary>CRC-16/CCITT (polynomial 0x1021, start 0xFFFF).</summary>
        CCITT,
    }

    /// <summary>
    /// Check sums of telegram data.
    /// </summary>
    public class CRCEntity
    {
        public CRCEntity(CRCCoding coding)
        {
            Coding = coding;
        }

        public CRCCoding Coding { get; private set; }

        public int Sum(byte[] data)
        {
            if (Coding == CRCCoding.CCITT) return SumCcitt(data);
            int sum = 0;
            foreach (byte b in data) sum += b;
            // Kept to 16 bits: 300 bytes of 0xFF sum to 76500, giving 76500 & 0xFFFF = 10964.
            return sum & 0xFFFF;
        }

        public int SumCcitt(byte[] data)
        {
            int crc = 0xFFFF;
            foreach (byte b in data)
            {
                // Each byte enters at the high end and bits shift out MSB first. The mask keeps
                // crc in 16 bits, and there is no final XOR.
                crc ^= b << 8;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
            return crc;
        }
    }
}
