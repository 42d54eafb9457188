/*
 * Holds the setup and readings of a pressure leak test, plus a separate header that describes the
 * test run. LeakTestInfo carries the channel range, unit name, pressure type code, setpoint and
 * whether it is shown, wait and test durations, start and end pressures, and digit and decimal
 * counts. LeakTestInfoHeader carries the id, name, operator, remarks, start time, data path, model
 * and serial number. Both are protobuf-net contracts that only hold data, and nothing here
 * computes a leak from the start and end pressures.
 */
using System;
using ProtoBuf;

namespace Selbera.Comm.Devices.HPCTask
{
    /// <summary>
    /// 泄漏测试装载数据类
    /// </summary>
    [ProtoContract]
    public class LeakTestInfo
    {
        private float _chLrv;
        private float _chUrv;
        private string _chUnitName;
        private int _chPType;
        private bool _isSetpointVisible;
        private float _setpoint;
        private int _waittime;
        private int _testtime;
        private float _startPre;
        private float _endPre;
        private int _chDigit;
        private int _chDecimal;
        /// <summary>
        /// The empty constructor leaves every number at 0, the flag false and the unit name null.
        /// </summary>
        public LeakTestInfo() { }

        /// <summary>
        /// Parameters follow tag order 1 to 12 and pass through the property setters without
        /// checks; lrv is not compared with urv.
        /// </summary>
        public LeakTestInfo(float lrv, float urv, string unitname, int ptype, bool issetpointvisible,
            float setpoint, int waittime, int testtime, float startpre, float endpre,
            int digit, int chDecimal)
        {
            ChLrv = lrv;
            ChUrv = urv;
            ChUnitName = unitname;
            ChPType = ptype;
            IsSetpointVisible = issetpointvisible;
            Setpoint = setpoint;
            Waittime = waittime;
            Testtime = testtime;
            StartPre = startpre;
            EndPre = endpre;
            ChDigit = digit;
            ChDecimal = chDecimal;
        }
        /// <summary>
        /// Every LeakTestInfo member is IsRequired, so protobuf-net writes it even when it holds 0
        /// or false, and a reader sees each value explicitly.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public float ChLrv
        {
            get { return _chLrv; }
            set { _chLrv = value; }
        }
        [ProtoMember(2, IsRequired = true)]
        public float ChUrv
        {
            get { return _chUrv; }
            set { _chUrv = value; }
        }
        [ProtoMember(3, IsRequired = true)]
        public string ChUnitName
        {
            get { return _chUnitName; }
            set { _chUnitName = value; }
        }
        /// <summary>
        /// The pressure type is a plain int here, not the PressureType enum, and it is not
        /// range-checked.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public int ChPType
        {
            get { return _chPType; }
            set { _chPType = value; }
        }
        [ProtoMember(5, IsRequired = true)]
        public bool IsSetpointVisible
        {
            get { return _isSetpointVisible; }
            set { _isSetpointVisible = value; }
        }
        /// <summary>
        /// IsSetpointVisible and Setpoint are independent, so a hidden setpoint still keeps and
        /// serializes its value.
        /// </summary>
        [ProtoMember(6, IsRequired = true)]
        public float Setpoint
        {
            get { return _setpoint; }
            set { _setpoint = value; }
        }
        /// <summary>
        /// Both durations are plain ints with no unit attached in this class.
        /// </summary>
        [ProtoMember(7, IsRequired = true)]
        public int Waittime
        {
            get { return _waittime; }
            set { _waittime = value; }
        }
        [ProtoMember(8, IsRequired = true)]
        public int Testtime
        {
            get { return _testtime; }
            set { _testtime = value; }
        }
        /// <summary>
        /// Start and end pressures are kept as recorded, and no difference or rate is derived from
        /// them here.
        /// </summary>
        [ProtoMember(9, IsRequired = true)]
        public float StartPre
        {
            get { return _startPre; }
            set { _startPre = value; }
        }
        [ProtoMember(10, IsRequired = true)]
        public float EndPre
        {
            get { return _endPre; }
            set { _endPre = value; }
        }
        [ProtoMember(11, IsRequired = true)]
        public int ChDigit
        {
            get { return _chDigit; }
            set { _chDigit = value; }
        }
        [ProtoMember(12, IsRequired = true)]
        public int ChDecimal
        {
            get { return _chDecimal; }
            set { _chDecimal = value; }
        }
    }

    /// <summary>
    /// 泄漏测试配置头信息
    /// </summary>
    [ProtoContract]
    public class LeakTestInfoHeader
    {
        /// <summary>
        /// Unlike LeakTestInfo, the header members are not IsRequired, so null strings are not
        /// written to the stream. The header holds only a path to the process data, not the data
        /// itself.
        /// </summary>
        private Guid _id;
        private string _name;
        private string _testOperator;
        private string _remarks;
        private DateTime _startTime;
        private string _processDataPath;
        private string _model;
        private string _SN;
        /// <summary>
        /// Only an empty constructor exists, so every header value is set through its property.
        /// </summary>
        public LeakTestInfoHeader() { }

        /// <summary>
        /// 测试ID
        /// </summary>
        [ProtoMember(1)]
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 测试名称
        /// </summary>
        [ProtoMember(2)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// 测试工程师
        /// </summary>
        [ProtoMember(3)]
        public string TestOperator
        {
            get { return _testOperator; }
            set { _testOperator = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [ProtoMember(4)]
        public string Remarks
        {
            get { return _remarks; }
            set { _remarks = value; }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        [ProtoMember(5)]
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }
        /// <summary>
        /// 测试数据路径
        /// </summary>
        [ProtoMember(6)]
        public string ProcessDataPath
        {
            get { return _processDataPath; }
            set { _processDataPath = value; }
        }
        /// <summary>
        /// 型号
        /// </summary>
        [ProtoMember(7)]
        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }
        /// <summary>
        /// 序列号
        /// </summary>
        [ProtoMember(8)]
        public string SN
        {
            get { return _SN; }
            set { _SN = value; }
        }
    }
}
