/*
 * Describes one real-time display channel as a channel type, its electricity item and a
 * decimal-place count. Equality and hashing use only the type and the item.
 */
using System;
using Selbera.Comm.Devices.ATCU.Data;
namespace BrareLia
{
	/// <summary>
	/// 实时显示通道
	/// </summary>
	public class RTCChannelItme
	{
		/// <summary>
		/// 当前类型
		/// </summary>
		public T01ChannelType ChannelType { get; set; }
		/// <summary>
		/// 对应的项目
		/// </summary>
		public ElectricityItemType ChannelItem { get; set; }
		/// <summary>
		/// 小数位数
		/// </summary>
		public int Decimal { get; set; }
		/// <summary>
		/// 初始化通道类型
		/// </summary>
		/// <param name="type">类型</param>
		/// <param name="item">对应项目</param>
		public RTCChannelItme(T01ChannelType type,ElectricityItemType item,int decimaler)
		{
			this.ChannelType = type;
			this.ChannelItem = item;
			this.Decimal = decimaler;
		}

		public override bool Equals(object obj)
		{
			// A null or any other type fails the is test and returns false.
			if (obj is RTCChannelItme)
			{
				RTCChannelItme item = (RTCChannelItme)obj;
				// Decimal is ignored, so two channels that differ only in decimal places compare
				// equal.
				return this.ChannelType.Equals(item.ChannelType) && this.ChannelItem.Equals(item.ChannelItem);
			}
			else
				return false;
		}

		public override int GetHashCode()
		{
			// The hash sums the hashes of the same two fields that Equals compares, so equal
			// channels always hash alike.
			return this.ChannelType.GetHashCode() + this.ChannelItem.GetHashCode();
		}
	}
}
