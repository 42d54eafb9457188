/*
 * One timestamped channel reading, keyed by a string ChannelInfoID; plain data with no behavior.
 */
using System;

namespace BrareLia.BizLogic
{
    public class ADT760ChannelData
    {
        public int ID { get; set; }
        public double ChannelValue { get; set; }
        public string ChannelInfoID { get; set; }
        public DateTime CollectTime { get; set; }
    }
}
