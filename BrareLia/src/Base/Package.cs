using System.Runtime.InteropServices;

namespace BrareLia.Base
{
    /// <summary>
    /// One 82-byte package of a logger download: the package number, then 80 bytes of data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Package
    {
        public ushort PackageNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public byte[] Data;
    }

    /// <summary>
    /// One logged reading as the readers lay it out in 20 bytes: the 9-byte block header (the
    /// interval as hours, minutes and seconds, then the BCD-decoded date and time of the block),
    /// 3 spare bytes, and the 6-byte record (pressure in kPa, temperature in tenths of a degree).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DataItem
    {
        public byte IntervalHour;
        public byte IntervalMinute;
        public byte IntervalSecond;
        public byte Year;
        public byte Month;
        public byte Day;
        public byte Hour;
        public byte Minute;
        public byte Second;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Spare;
        public float Pressure;
        public short Temperature;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Padding;
    }
}
