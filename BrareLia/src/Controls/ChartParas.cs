namespace BrareLia.Controls
{
    // Chart parameters of the PCB, RTC and T01 channels: those of UTCChartPara, with the
    // meter's own channel item.
    public class PCBChartPara : UTCChartPara
    {
        public new PCBChannelItme ChannelItem { get; set; }
    }

    public class RTCChartPara : UTCChartPara
    {
        public new RTCChannelItme ChannelItem { get; set; }
    }

    public class T01ChartPara : UTCChartPara
    {
        public new T01ChannelItme ChannelItem { get; set; }
    }
}
