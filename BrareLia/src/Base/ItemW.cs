using System;
using System.Runtime.InteropServices;

namespace BrareLia.Base
{
    /// <summary>
    /// One logged reading of the wireless gauge as DPGWMachine.GetLoggingFile lays it out in 15 bytes:
    /// the 8-byte block header (the raw interval, then the BCD-decoded date and time of the block)
    /// followed by the 7-byte record (pressure, temperature in tenths of a degree, unit code).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DataItemW
    {
        /// <summary>Logging interval; the top bit set means milliseconds, else seconds.</summary>
        public ushort Interval;
        public byte Year;
        public byte Month;
        public byte Day;
        public byte Hour;
        public byte Minute;
        public byte Second;
        public float Pressure;
        public short Temperature;
        /// <summary>Index into PRESUnit.Items; any other value means the unit is not given.</summary>
        public byte Unit;
    }

    /// <summary>
    /// A decoded wireless reading, as frmUploadDataW shows, stores and exports it.
    /// </summary>
    public class ItemW
    {
        public int Interval_Hour;
        public int Interval_Minute;

        /// <param name="data">The raw record.</param>
        /// <param name="usePreviousUnit">When the record gives no unit, take previousUnit (else "NC").</param>
        /// <param name="previousUnit">The unit of the record before.</param>
        public ItemW(DataItemW data, bool usePreviousUnit, string previousUnit)
        {
            IsIntervalMillisecond = (data.Interval & 0x8000) != 0;
            Interval = data.Interval & 0x7FFF;
            int seconds = IsIntervalMillisecond ? Interval / 1000 : Interval;
            Interval_Hour = seconds / 3600;
            Interval_Minute = seconds % 3600 / 60;
            Time = new DateTime(2000 + data.Year, data.Month, data.Day, data.Hour, data.Minute, data.Second);
            Pressure = data.Pressure.ToString();
            Temperature = (data.Temperature / 10.0).ToString("F1");
            if (data.Unit < PRESUnit.Items.Length)
                Unit = PRESUnit.Items[data.Unit].Name;
            else
                Unit = usePreviousUnit ? previousUnit : "NC";
        }

        public bool IsIntervalMillisecond { get; private set; }
        public int Interval { get; set; }
        /// <summary>时间, 无时区</summary>
        public DateTime Time { get; set; }
        public string Pressure { get; set; }
        public string Unit { get; set; }
        public string Temperature { get; set; }
    }
}
