/*
 * Applies the RC4 stream cipher to strings. Encrypt turns UTF-8 text into Base64 ciphertext, and
 * Decrypt reverses this because XOR with the same keystream cancels itself. Each call builds a
 * fresh Rc4Key, runs key scheduling in prepare_key, then XORs the buffer in place in
 * rc4_calculate. No keystream state carries between calls.
 */
using System;
using System.Text;

namespace BrareLia
{
    public class RC4
    {
        const int BUFFER_SIZE = 4096;
        /// <summary>
        /// Created lazily on first read of Instance and reused after that.
        /// </summary>
        private static RC4 _Instance;

        public static RC4 Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new RC4();
                return _Instance;
            }
        }

        public RC4() { }

        public string Encrypt(string source, string key)
        {
            byte[] base64Source = Encoding.UTF8.GetBytes(source);
            byte[] base64Key = Encoding.UTF8.GetBytes(key);

            this.RC4_Entry(base64Source, base64Source.Length, base64Key);

            // Ciphertext bytes can take any value, so they are Base64-encoded to travel as a
            // string.
            var base64 = Convert.ToBase64String(base64Source);
            return base64;
        }

        public string Decrypt(string source, string key)
        {
            // Input that is not valid Base64 makes FromBase64String throw a FormatException.
            byte[] base64Source = Convert.FromBase64String(source);
            byte[] base64Key = Encoding.UTF8.GetBytes(key);

            this.RC4_Entry(base64Source, base64Source.Length, base64Key);

            var res = Encoding.UTF8.GetString(base64Source);
            return res;
        }
        void RC4_Entry(byte[] Source, int SourceLength, byte[] seed)
        {
            Rc4Key key = new Rc4Key();

            prepare_key(seed, seed.Length, key);

            rc4_calculate(Source, SourceLength, key);
        }
        /// <summary>
        /// Fills the state with 0..255, then swaps each entry with one chosen by the running sum of
        /// the current key byte, the entry and the previous index, cycling the key with modulo. For
        /// a 3-byte key, index1 goes 0,1,2,0,1,… An empty key throws IndexOutOfRangeException at
        /// key_data_ptr[0].
        /// </summary>
        void prepare_key(byte[] key_data_ptr, int key_data_len, Rc4Key key)
        {
            int index1 = 0;
            int index2 = 0;
            byte[] k = key.state;

            for (short counter = 0; counter < 256; counter++)
                k[counter] = (byte)counter;

            key.x = 0;
            key.y = 0;
            index1 = 0;
            index2 = 0;

            for (short counter = 0; counter < 256; counter++)
            {
                index2 = (key_data_ptr[index1] + k[counter] + index2) & 0xFF;
                byte temp = k[counter];
                k[counter] = k[index2];
                k[index2] = temp;
                index1 = ((index1 + 1) % key_data_len);
            }
        }
        /// <summary>
        /// For each byte: advance x, add state[x] to y, swap the two entries, then XOR the data
        /// byte with the state entry at their sum. The &amp; 0xFF mask keeps every index in 0..255.
        /// The final x and y are written back into key.
        /// </summary>
        void rc4_calculate(byte[] buffer_ptr, int buffer_len, Rc4Key key)
        {
            int x = key.x;
            int y = key.y;

            byte[] state = key.state;
            int xorIndex;

            for (int counter = 0; counter < buffer_len; counter++)
            {

                x = (x + 1) & 0xFF;
                y = (state[x] + y) & 0xFF;

                byte temp = state[x];
                state[x] = state[y];
                state[y] = temp;

                xorIndex = (state[x] + state[y]) & 0xFF;

                buffer_ptr[counter] ^= state[xorIndex];
            }

            key.x = (byte)x;
            key.y = (byte)y;
        }

    }
    public class Rc4Key
    {
        public byte x;
        public byte y;
        /// <summary>
        /// The 256-entry permutation built by prepare_key and stirred by rc4_calculate; x and y are
        /// its two walking indices.
        /// </summary>
        public byte[] state = new byte[256];
    }
}
