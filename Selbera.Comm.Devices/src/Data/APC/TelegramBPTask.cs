/*
 * Defines a packed, fixed-layout telegram frame and copies any marshallable structure passed to it
 * into a new byte array of its marshalled size.
 */
using System.Runtime.InteropServices;

namespace Selbera.Comm.Data.APC
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public partial struct TelegramBPTask
	{
		public unsafe fixed byte Header[4];
		public byte Address;
		public byte Control;
		public unsafe fixed byte FC[2];
		public ushort DataLength;
		public BPTask BPTask;
		public ushort CRC;
		public unsafe fixed byte Trailer[4];

		public byte[] StructToBytes(object obj)
		{
			int size = Marshal.SizeOf(obj);
			var arr = new byte[size];
			// Pinning keeps the array in place while StructureToPtr writes through its raw
			// address.
			GCHandle handle = GCHandle.Alloc(arr, GCHandleType.Pinned);
			try
			{
				System.IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(arr, 0);
				Marshal.StructureToPtr(obj, ptr, true);
			}
			finally
			{
				handle.Free();
			}
			return arr;
		}
	}
}
