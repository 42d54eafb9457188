/*
 * Describes one logging run: its sample count, sampling interval, number of enabled channels,
 * start time and list of channel descriptions. These are serialized with protobuf-net under tags 1
 * to 5.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Selbera.Comm.Devices.DataLogger
{
    [ProtoContract]
    public class LoggerInfo
    {
        private int _sampleAmount;
        private int _interval;
        private int _channelNum;
        private DateTime _recordTime;
        /// <summary>
        /// Starts as an empty list, so ChannelInfos is non-null unless a caller assigns null
        /// through the setter.
        /// </summary>
        private List<ChannelInfo> _channelInfos = new List<ChannelInfo>();
       [ProtoMember(1)]
       /// <summary>
       /// 设置样本量
       /// </summary>
        public int SampleAmount 
        {
            get { return _sampleAmount; }
            set { _sampleAmount = value; }
        }
       [ProtoMember(2)]
        /// <summary>
        /// 设置采样间隔
        /// </summary>
        public int Interval 
        {
            get { return _interval; }
            set { _interval = value; }
        }
       [ProtoMember(3)]
        /// <summary>
        /// 设置启用的通道数
        /// </summary>
        public int ChannelNum 
        {
            get { return _channelNum; }
            set { _channelNum = value; }
        }
       [ProtoMember(4)]
        /// <summary>
        /// 设置开始时间
        /// </summary>
        public DateTime RecordTime 
        {
            get { return _recordTime; }
            set { _recordTime = value; }
        }
       [ProtoMember(5)]
        public List<ChannelInfo> ChannelInfos 
        {
            get { return _channelInfos; }
            set { _channelInfos = value; }
        }

        public LoggerInfo() { }
        /// <summary>
        /// AddRange copies the elements of infos into this object's own list, so adding or removing
        /// items in the caller's list later does not change this one, and a null infos throws
        /// ArgumentNullException. num is stored as given and is not checked against infos.Count.
        /// </summary>
        public LoggerInfo(int amount, int interval,int num,DateTime startTime,List<ChannelInfo> infos) {
            this.SampleAmount = amount;
            this.Interval = interval;
            this.ChannelNum = num;
            this.RecordTime = startTime;
            this.ChannelInfos.AddRange(infos);
        }
    }
}
