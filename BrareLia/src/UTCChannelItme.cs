using Selbera.Comm.Devices.ATCU.Data;

namespace BrareLia
{
    public class UTCChannelItme
    {
        public T01ChannelType ChannelType { get; set; }

        public Selbera.Comm.Devices.ATCU.Data.ElectricityItemType ChannelItem { get; set; }

        public int Decimal { get; set; }

        public UTCChannelItme(T01ChannelType type, Selbera.Comm.Devices.ATCU.Data.ElectricityItemType item, int decimaler)
        {
            ChannelType = type;
            ChannelItem = item;
            Decimal = decimaler;
        }

        public override bool Equals(object obj)
        {
            // A null argument fails this type test, so Equals(null) returns false.
            if (obj is UTCChannelItme)
            {
                UTCChannelItme item = (UTCChannelItme)obj;
                // Identity is the channel type plus the item only; Decimal is ignored, so two
                // instances that differ only in Decimal count as equal.
                return ChannelType.Equals(item.ChannelType) && ChannelItem.Equals(item.ChannelItem);
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Hashes only the two fields Equals compares, so equal instances always produce equal
            // hash codes.
            return ChannelType.GetHashCode() + ChannelItem.GetHashCode();
        }
    }
}
