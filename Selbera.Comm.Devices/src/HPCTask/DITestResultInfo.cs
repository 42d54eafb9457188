/*
 * Defines the stored result of one automated test on a single channel. DITestResultInfo holds the
 * identifiers, result type, operator, time and ambient conditions, the calibration points with
 * their precision and repeat count, a pass flag, reference sampling records, and an array of
 * DITestProcessData. Each DITestProcessData holds input and output readings for the upward and
 * downward passes, each with its own decimal count. Both classes are protobuf-net contracts, and
 * DITestProcessData declares DITappingTestProcessData as a subtype, so a stored subtype instance
 * is read back as that subtype. The classes only hold data and compute nothing.
 */
using System;
using ProtoBuf;
using Selbera.Comm.Devices.DIReferenceStandard;


namespace Selbera.Comm.Devices.HPCTask
{
    /// <summary>
    /// 单个测量通道，单次测量数据完整信息，包含一组三种类型的测量数据文件
    /// </summary>
    [ProtoContract]
    [ProtoInclude(500, typeof(DITappingTestProcessData))]
    public class DITestProcessData
    {
        #region [ Private fields ]
        /// <summary>
        /// The reading arrays start empty rather than null and the decimal counts start at 0, so an
        /// object built by the empty constructor can be iterated without null checks, although the
        /// setters still accept null.
        /// </summary>
        private float[] _InputUpDatas = new float[] { };
        private float[] _InputDownDatas = new float[] { };
        private int _InputDecimals = 0;
        /// <summary>
        /// The up and down arrays for input and output are independent, and nothing here keeps
        /// their lengths equal to each other or to the number of calibration points.
        /// </summary>
        private float[] _OutputUpDatas = new float[] { };
        private float[] _OutputDownDatas = new float[] { };
        private int _OutputDecimals = 0;

        #endregion

        #region [ Public Properties ]
        [ProtoMember(1)]
        public float[] InputUpDatas
        {
            get { return _InputUpDatas; }
            set { _InputUpDatas = value; }
        }
        /// <summary>
        /// 如果为空，则认为是单向 ；如果有数据，认为是双向 ；数据参考部门存储方式
        /// </summary>
        [ProtoMember(2)]
        public float[] InputDownDatas
        {
            get { return _InputDownDatas; }
            set { _InputDownDatas = value; }
        }
        /// <summary>
        /// 记录小数点位数，采用回带法记录压力时，新增参数
        /// </summary>
        [ProtoMember(3)]
        public int InputDecimals
        {
            get { return _InputDecimals; }
            set { _InputDecimals = value; }
        }
        /// <summary>
        /// 如果为空，则认为是模拟型DMM，无单位等参数 ；如果有数据，认为可能是智能DMM，需要智能校准，需要参考数据的位数、单位等
        /// </summary>
        [ProtoMember(4)]
        public float[] OutputUpDatas
        {
            get { return _OutputUpDatas; }
            set { _OutputUpDatas = value; }
        }
        [ProtoMember(5)]
        public float[] OutputDownDatas
        {
            get { return _OutputDownDatas; }
            set { _OutputDownDatas = value; }
        }
        /// <summary>
        /// 记录小数点位数，采用回带法记录压力时，新增参数
        /// </summary>
        [ProtoMember(6)]
        public int OutputDecimals
        {
            get { return _OutputDecimals; }
            set { _OutputDecimals = value; }
        }
        #endregion
    }

    /// <summary>
    /// 单个通道的单次进行的自动化测试项目的测量数值的信息
    /// </summary>
    [ProtoContract]
    public class DITestResultInfo
    {
        # region [ Private Fields ]
        /// <summary>
        /// The defaults below are what an object built by the empty constructor holds: empty ids,
        /// AsFound, 25 degrees with unit id 1001, humidity 60, one repeat, no process data and not
        /// passed.
        /// </summary>
        private Guid _Id = Guid.Empty;
        private Guid _InstrumentId = Guid.Empty;

        private TaskResultTypes _ResultType = TaskResultTypes.AsFound;
        private string _Operator = string.Empty;
        private DateTime _ExecuteDateTime;

        private float _Temperature = 25;
        private int _TemperatureUnitId = 1001;      //摄氏度
        private int _Humidity = 60;

        private float[] _CalPoints = new float[] { };
        private int _CalPointDecimals = 0;
        private int _Repeats = 1;
        /// <summary>
        /// Unlike the reading arrays, ProcessDatas starts as null, so readers must check it before
        /// indexing.
        /// </summary>
        private DITestProcessData[] _ProcessDatas = null;
        private bool _IsPassed = false;

        private DIStandardInfo[] _InputStandardInfos = null;//测量输入时存储的参考值的采样信息，目前支持4位波动和1秒采样时间
        private DIStandardInfo[] _OutputStandardInfos = null;//测量输出时存储的参考值的采集信息，目前支持4位波动和1秒采样时间

        #endregion

        public DITestResultInfo()
        {
        }
        /// <summary>
        /// Assigns every argument through its property without checks. Arrays are stored by
        /// reference, not copied, so later changes the caller makes to an element show up in this
        /// result.
        /// </summary>
        public DITestResultInfo(Guid id, Guid instrumentId, TaskResultTypes resultType,  string opera, DateTime exeDateTime, float temperature, int temperatureUnitId, int humidity, float[] calPoints,
            int calPointDecimals, int repeats, DITestProcessData[] processDatas, bool isPassed, DIStandardInfo[] inputStandardInfos, DIStandardInfo[] OutputStandardInfos)
        {
            this.Id = id;
            this.InstrumentId = instrumentId;
            this.ResultType = resultType;
            this.Operator = opera;
            this.ExecuteDateTime = exeDateTime;
            this.Temperature = temperature;
            this.TemperatureUnitId = temperatureUnitId;
            this.Humidity = humidity;
            this.CalPoints = calPoints;
            this.CalPointDecimals = calPointDecimals;
            this.Repeats = repeats;
            this.ProcessDatas = processDatas;
            this.IsPassed = isPassed;

            this.InputStandardInfos = inputStandardInfos;
            this.OutputStandardInfos = OutputStandardInfos;
        }

        #region [ Public Properties ]
        /// <summary>
        /// Tags are grouped as 1 to 8 for identity and conditions, 20 to 24 for points and outcome,
        /// and 30 to 31 for reference sampling; they identify values in stored data and must not be
        /// renumbered.
        /// </summary>
        [ProtoMember(1)]
        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        /// <summary>
        /// 供查询用，冗余
        /// </summary>
        [ProtoMember(2)]
        public Guid InstrumentId
        {
            get { return _InstrumentId; }
            set { _InstrumentId = value; }
        }
        /// <summary>
        /// IsRequired makes protobuf-net write ResultType even when it equals the default, so every
        /// stored result carries it explicitly.
        /// </summary>
        [ProtoMember(3, IsRequired =true)]
        public TaskResultTypes ResultType
        {
            get { return _ResultType; }
            set { _ResultType = value; }
        }
        [ProtoMember(4)]
        public string Operator
        {
            get { return _Operator; }
            set { _Operator = value; }
        }
        [ProtoMember(5)]
        public DateTime ExecuteDateTime
        {
            get { return _ExecuteDateTime; }
            set { _ExecuteDateTime = value; }
        }
        [ProtoMember(6)]
        public float Temperature
        {
            get { return _Temperature; }
            set { _Temperature = value; }
        }
        [ProtoMember(7)]
        public int TemperatureUnitId
        {
            get { return _TemperatureUnitId; }
            set { _TemperatureUnitId = value; }
        }
        [ProtoMember(8)]
        public int Humidity
        {
            get { return _Humidity; }
            set { _Humidity = value; }
        }
        /// <summary>
        /// OverwriteList makes a deserialized array replace the initial value instead of being
        /// appended to it, and the same applies to tags 23, 30 and 31.
        /// </summary>
        [ProtoMember(20, OverwriteList = true)]
        public float[] CalPoints
        {
            get { return _CalPoints; }
            set { _CalPoints = value; }
        }
        /// <summary>
        /// 小数点位数,采用回带法记录压力时，
        /// </summary>
        [ProtoMember(21)]
        public int CalPointDecimals
        {
            get { return _CalPointDecimals; }
            set { _CalPointDecimals = value; }
        }
        /// <summary>
        /// Repeats is stored as given, and no relation to the length of ProcessDatas is enforced
        /// here.
        /// </summary>
        [ProtoMember(22)]
        public int Repeats
        {
            get { return _Repeats; }
            set { _Repeats = value; }
        }
        [ProtoMember(23, OverwriteList = true)]
        public DITestProcessData[] ProcessDatas
        {
            get { return _ProcessDatas; }
            set { _ProcessDatas = value; }
        }
        [ProtoMember(24)]
        public bool IsPassed
        {
            get { return _IsPassed; }
            set { _IsPassed = value; }
        }
        /// <summary>
        /// 输入参考值的采样信息，目前支持4位波动和1秒采样时间，此处判断，若为0波动或未采集，则为null，其他，则为对象
        /// </summary>
        [ProtoMember(30, OverwriteList = true)]
        public DIStandardInfo[] InputStandardInfos
        {
            get { return _InputStandardInfos; }
            set { _InputStandardInfos = value; }
        }
        /// <summary>
        /// 输出参考值的采样信息，目前支持4位波动和1秒采样时间，此处判断，若为0波动或未采集，则为null，其他，则为对象
        /// </summary>
        [ProtoMember(31, OverwriteList = true)]
        public DIStandardInfo[] OutputStandardInfos
        {
            get { return _OutputStandardInfos; }
            set { _OutputStandardInfos = value; }
        }
        #endregion
    }
}
