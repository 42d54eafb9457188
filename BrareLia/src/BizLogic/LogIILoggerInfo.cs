/*
 * Holds one logger's capacity, open/close state and interval, plus its data, byte and packet
 * counts, as serializable public fields.
 */
using System;
using Selbera.Comm.Data.Common;


namespace BrareLia.BizLogic
{
    [Serializable]
    class LogIILoggerInfo
    {
        public double Capacity;
        public OpenCloseState State;
        public double Interval;

        public int DataCount;
        public int TotalByte;
        public int TotalPacket;
    }
}
