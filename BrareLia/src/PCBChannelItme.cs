/*
 * Describes one device channel by its channel type, the measured item and a decimal count.
 * Equality and hashing use only type and item, so two descriptions that differ only in Decimal
 * compare equal.
 */
using System;
using Selbera.Comm.Devices.PCB.Data;

namespace BrareLia
{
    public class PCBChannelItme
    {
        public PCBChannelItme(T01ChannelType type, ElectricityItemType item, int decimaler)
        {
            this.ChannelType = type;
            this.ChannelItem = item;
            this.Decimal = decimaler;
        }

        public T01ChannelType ChannelType { get; set; }

        public ElectricityItemType ChannelItem { get; set; }

        public int Decimal { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is PCBChannelItme)
            {
                PCBChannelItme item = (PCBChannelItme)obj;
                return this.ChannelType.Equals(item.ChannelType) && this.ChannelItem.Equals(item.ChannelItem);
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Adding the two hash codes matches Equals, because Decimal is left out of both.
            return this.ChannelType.GetHashCode() + this.ChannelItem.GetHashCode();
        }
    }
}
