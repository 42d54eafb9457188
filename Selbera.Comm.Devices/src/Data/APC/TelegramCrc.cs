using System.Runtime.InteropServices;
using Selbera.Comm.Commander;

namespace Selbera.Comm.Data.APC
{
	public partial struct TelegramBPTask
	{
		/// <summary>
		/// The data length is that of a BPTask and the CRC (sent high byte first) is the SumCRC of
		/// the BPTask bytes.
		/// </summary>
		public bool IsValidTelegram
		{
			get { return DataLength == Marshal.SizeOf(typeof(BPTask)) && TelegramCrc.IsValid(CRC, StructToBytes(BPTask)); }
		}
	}

	public partial struct TelegramTask
	{
		public bool IsValidTelegram
		{
			get { return DataLength == Marshal.SizeOf(typeof(Task)) && TelegramCrc.IsValid(CRC, default(TelegramBPTask).StructToBytes(Task)); }
		}
	}

	internal static class TelegramCrc
	{
		/// <summary>
		/// crc as read from the telegram (its bytes high first) against the SumCRC of data.
		/// </summary>
		public static bool IsValid(ushort crc, byte[] data)
		{
			var sum = (ushort)new CRCEntity(CRCCoding.SumCRC).Sum(data);
			return (ushort)((crc << 8) | (crc >> 8)) == sum;
		}
	}
}
