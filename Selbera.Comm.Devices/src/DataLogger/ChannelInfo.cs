/*
 * Describes one data-logger channel by its number, lower and upper range values, measuring unit
 * and name, as a protobuf-net contract in which tags 1 to 5 identify each value in the serialized
 * stream.
 */
using ProtoBuf;
using Selbera.Comm.Data.Common;

namespace Selbera.Comm.Devices.DataLogger
{
    [ProtoContract]
    public class ChannelInfo
    {
        private int _SN;
        private float _Lrv;
        private float _Urv;
        private APC2.Task.Serialization.DIUnit _ChannelUnit;
        private string _ChannelName;

        [ProtoMember(1)]
        public int SN
        {
            get { return _SN; }
            set { _SN = value; }
        }
        [ProtoMember(2)]
        public float Lrv
        {
            get { return _Lrv; }
            set { _Lrv = value; }
        }
        [ProtoMember(3)]
        public float Urv
        {
            get { return _Urv; }
            set { _Urv = value; }
        }
        /// <summary>
        /// 当前测量单位
        /// </summary>
        [ProtoMember(4)]
        public APC2.Task.Serialization.DIUnit ChannelUnit
        {
            get { return _ChannelUnit; }
            set { _ChannelUnit = value; }
        }
       
        /// <summary>
        /// 通道名称
        /// </summary>
        [ProtoMember(5)]
        public string ChannelName
        {
            get { return _ChannelName; }
            set { _ChannelName = value; }
        }

        /// <summary>
        /// The empty constructor lets members be filled one by one, as protobuf-net does when
        /// reading.
        /// </summary>
        public ChannelInfo() { }
        public ChannelInfo(int sn, float lrv,float urv, int unitId, string unitName, string unitAlias, string unitOfficial, int unitType, string name)
        {
            this.SN = sn;
            this.Lrv = lrv;
            this.Urv = urv;
            // The unit type arrives as an int and is cast to byte before the enum cast; in the
            // default unchecked context a value above 255 keeps only its low byte, so 300 becomes
            // 44.
            this.ChannelUnit = new APC2.Task.Serialization.DIUnit(unitId, unitName, unitAlias, unitOfficial, (APC2.Task.Types.DIUnitType)(byte)unitType);
            this.ChannelName = name;
        }
    }
}
