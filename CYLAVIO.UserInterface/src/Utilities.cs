/*
 * Provides static helpers for bit strings, base-13 numbers, random bit padding, enum descriptions
 * and the processor ID. Numbers become binary digit strings, which can be sliced into fixed-width
 * groups as bytes and converted back. Base-13 values are carried as a ulong whose decimal digits
 * are the base-13 digits. CpuID is read once from WMI when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace CYLAVIO.UserInterface
{
    public class Utilities
    {
        /// <summary>
        /// This is an empty string if the WMI query throws, and null if it returns no processor.
        /// </summary>
        public static string CpuID = GetCpuId();

        public static string ToDataBitString(ulong data, int digit)
        {
            string bitString = "";
            if (data == 0)
                return bitString.PadLeft(digit, '0');

            StringBuilder sb = new StringBuilder();
            while (data != 0)
            {
                ulong m = data % 2;
                sb.Insert(0, m);
                data /= 2;
            }
            // PadLeft only widens, so a value that needs more than digit bits is returned in full;
            // e.g. (5, 4) gives "0101".
            bitString = sb.ToString().PadLeft(digit, '0');

            return bitString;
        }

        public static string ToDataBitString(byte b)
        {
            StringBuilder sb = new StringBuilder();
            if (b == 0)
                return "00000000";

            while (b != 0)
            {
                int m = b % 2;
                sb.Insert(0, m);
                b /= 2;
            }
            string bitString = sb.ToString();
            bitString = bitString.PadLeft(8, '0');
            return bitString;
        }

        public static ulong BinaryStringToInt(string binaryString)
        {
            double sum = 0;
            for (int i = 0; i < binaryString.Length; i++)
            {
                // Each character adds (c - '0') times its power of two, so "0101" gives 4 + 1 = 5;
                // the sum runs in double before the cast to ulong.
                sum += Math.Pow(2, binaryString.Length - i - 1) * (binaryString[i] - '0');
            }
            return (ulong)sum;
        }

        /// <summary>
        /// Convert base-13 number to decimal number
        /// </summary>
        /// <param name="source">source number</param>
        /// <returns>decimal number</returns>
        public static ulong ConvertN13ToN10(ulong source)
        {
            string sourceStr = source.ToString();
            double sum = 0;

            for (int i = 0; i < sourceStr.Length; i++)
            {
                // Each decimal digit of source is read as a base-13 digit, so 12 (digits 1 and 2)
                // gives 1*13 + 2 = 15.
                sum += Math.Pow(13, sourceStr.Length - i - 1) * (sourceStr[i] - '0');
            }
            return (ulong)sum;
        }
        
        /// <summary>
        /// Convert decimal number to base-13 number
        /// </summary>
        /// <param name="source">source number</param>
        /// <returns>base-13 number</returns>
        public static ulong ConvertN10ToN13(ulong source)
        {
            if (source == 0)
                return 0;

            StringBuilder sb = new StringBuilder();
            while (source != 0)
            {
                ulong mod = source % 13;
                // Remainders are prepended, so 15 gives 2 and then 1, builds "12" and returns 12.
                sb.Insert(0, mod);
                source /= 13;
            }
            return UInt64.Parse(sb.ToString());
        }
        
        public static byte[] SplitBinaryString(string binaryStr, int digit)
        {
            if ((binaryStr.Length % (digit)) != 0)
            {
                // This left-pads to a multiple of digit so that groups align from the right; e.g.
                // "10110" with digit 4 becomes "00010110" and yields {1, 6}.
                binaryStr = binaryStr.PadLeft(binaryStr.Length + (digit - (binaryStr.Length % (digit))), '0');
            }

            List<byte> results = new List<byte>();

            for (int i = binaryStr.Length - digit; i >= 0; i -= digit)
            {
                // Convert.ToByte throws if a group exceeds 255, so digit must be at most 8.
                byte value = Convert.ToByte(BinaryStringToInt(binaryStr.Substring(i, digit)));
                results.Insert(0, value);
            }

            return results.ToArray();
        }

        public static int ReadValidDigits(ulong data)
        {
            // This counts bits up to the highest set bit, with a minimum of 1: 0 and 1 give 1, and
            // 5 gives 3.
            int validDigits = 1;
            while (true)
            {
                data >>= 1;
                if (data == 0)
                {
                    break;
                }
                validDigits++;
            }
            return validDigits;
        }

        public static ulong NewRandomInt64(ulong data, int length)
        {
            //valid bit length
            int validDigits = ReadValidDigits(data);
            int trueDigit = data.ToString().Length;

            if (validDigits >= length) return data;

            double sum = 0;

            Random ran = NewRandom();
            // Random 0/1 bits fill positions validDigits to length-1 above data, so data stays in
            // the low bits; e.g. data 5 (3 bits) with length 6 gives 5 plus a random multiple of 8
            // below 64.
            for (int i = (length - 1); i >= validDigits; i--)
            {
                sum += Math.Pow(2, i) * Math.Round(ran.NextDouble(), 0);
            }
            
            return (ulong)(sum + data);
        }

        public static Random NewRandom()
        {
            byte[] b = Guid.NewGuid().ToByteArray();
            int iSeed = 0;

            for (int i = 0; i < 16; i++)
            {
                // The seed mixes all 16 GUID bytes, weighting byte i by 2^(16-i).
                iSeed += (int)(b[i] * Math.Pow(2, b.Length - i));
            }

            Random ran = new Random((Int32)iSeed);
            return ran;
        }

        public static string GetEnumDescription(Type enumType, string val)
        {
            if (string.IsNullOrEmpty(val)) return "";

            // val must be a member name, e.g. "TrialVersion" gives "002"; a member with no
            // Description returns null.
            FieldInfo fi = enumType.GetField(val);

            DescriptionAttribute[] arrDesc = (DescriptionAttribute[])
                 fi.GetCustomAttributes(typeof(DescriptionAttribute), true);

            if ((arrDesc != null) && (arrDesc.Length != 0))
            {
                DescriptionAttribute desc = arrDesc[0] as DescriptionAttribute;
                if (desc != null)
                {
                    return desc.Description;
                }
            }
       
            return null;
        }

        private static string GetCpuId()
        {
            try
            {
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                string strID = null;

                foreach (ManagementObject mo in moc)
                {
                    // Only the first processor returned is read.
                    strID = mo.Properties["ProcessorId"].Value.ToString();
                    break;
                }

                return strID;
            }
            catch
            {
                return "";
            }
        }
    }
}
