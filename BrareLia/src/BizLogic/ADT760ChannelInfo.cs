/*
 * Plain data describing one channel: a string ID, SN, Down and Up doubles, unit text, channel name
 * and the RecordID it belongs to.
 */
namespace BrareLia.BizLogic
{
    public class ADT760ChannelInfo
    {
        public string ID { get; set; }
        public int SN { get; set; }
        public double Down { get; set; }
        public double Up { get; set; }
        public string Unit { get; set; }
        public string ChannelName { get; set; }
        public string RecordID { get; set; }
    }
}
