/*
 * Applies the RC4 stream cipher to strings. Encrypt turns UTF-8 text into Base64 ciphertext, and
 * Decrypt reverses it with the same key. Each call builds a fresh Rc4Key, runs the key schedule in
 * prepare_key, and then XORs the buffer in place with the keystream from rc4_calculate. Applying
 * it twice with one key therefore restores the input.
 */
using System;
using System.Text;
using System.Drawing.Drawing2D;

namespace CYLAVIO.UserInterface
{
    public class RC4
    {

        private const Int32 BUFFER_SIZE = 4096;

        public RC4()
        {

        }

        public string Encrypt(string source, string key)
        {
            byte[] inData = UTF8Encoding.UTF8.GetBytes(source);
            byte[] keyBytes = UTF8Encoding.UTF8.GetBytes(key);

            RC4_Entry(inData, inData.Length, keyBytes);

            // The ciphertext bytes need not be valid UTF-8, so they are Base64-encoded rather than
            // decoded as text.
            string encString = Convert.ToBase64String(inData);
            return encString;
        }

        public string Decrypt(string source, string key)
        {
            byte[] inData = Convert.FromBase64String(source);
            byte[] keyBytes = UTF8Encoding.UTF8.GetBytes(key);

            // Decryption reuses RC4_Entry unchanged because XORing with the same keystream undoes
            // the encryption.
            RC4_Entry(inData, inData.Length, keyBytes);
            string decString = UTF8Encoding.UTF8.GetString(inData);
            return decString;
        }

        private void RC4_Entry(byte[] Source, int SourceLength, byte[] seed)
        {
            Rc4Key RC4key = new Rc4Key();

            prepare_key(seed, seed.Length, RC4key);
            rc4_calculate(Source, SourceLength, RC4key);

        }

        private void prepare_key(byte[] key_data_ptr, int  key_data_len, Rc4Key key)
        {
            int  t, u;
            byte[] state = key.state;

            for (int counter = 0; counter < 256; counter++)
                state[counter] = (byte)counter;
            key.x = 0;
            key.y = 0;
            t = 0;
            u = 0;
            for (int counter = 0; counter < 256; counter++)
            {
                // The & 0xff keeps u in 0..255 so it is always a valid state index.
                u = (key_data_ptr[t] + state[counter] + u) & 0xff;
                byte swapByte = state[counter];
                state[counter] = state[u];
                state[u] = swapByte;
                // t cycles through the key bytes, so a 3-byte key feeds bytes 0,1,2,0,1,… into the
                // 256 swaps; key_data_len must be at least 1 for this modulo.
                t = (t + 1) % key_data_len;
            }
        }

        private void rc4_calculate(byte[] buffer_ptr, int buffer_len, Rc4Key key)
        {
            int  x;
            int  y;
            byte[]  state;
            int  xorIndex;
            short counter;

            x = key.x;
            y = key.y;

            state = key.state;
            for (counter = 0; counter < buffer_len; counter++)
            {
                //加&255是再256位的循环
                x = ((x + 1) & 255);//x=x+1
                y = (state[x] + y) & 255;//y=state[x]+y
                //swapByte
                byte swapByte = state[x];
                state[x] = state[y];
                state[y] = swapByte;
                xorIndex = (state[x] + state[y]) & 255;
                // Each data byte is XORed with state[(state[x] + state[y]) mod 256], read after
                // the swap.
                buffer_ptr[counter] ^= state[xorIndex];
            }
            // x and y are saved back so a later call on the same Rc4Key would continue the
            // keystream; RC4_Entry creates a new key each time.
            key.x = (byte) x;
            key.y = (byte) y;

        }
    }
    /// <summary>
    /// Holds the cipher state: a 256-byte permutation plus the two indices that walk it.
    /// </summary>
    public class Rc4Key
    {
        public byte x;
        public byte y;
        public byte[] state = new byte[256];
    }
}
