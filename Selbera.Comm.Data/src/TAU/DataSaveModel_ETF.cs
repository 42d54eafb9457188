/*
 * Defines the protobuf-net contract for one saved temperature and humidity test task and exports
 * it as tab-separated text. PBDataSaveModel_ETF holds the task header, configuration, computed
 * results and a per-cycle Data map. Each PBData_ETF value maps channel keys to ReadingData_ETF
 * samples. GetCsvFromPB writes the header and result blocks, then calls GetPBTable once per
 * non-empty channel set. GetPBTable walks Data from index 0 up to ReadCount, so the ProtoMember
 * numbers and the cycle keys must stay stable for saved files to round-trip.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Selbera.Comm.Data.TAU
{
    #region PBDataSaveModel_ETF
    [ProtoContract()]
    public class PBDataSaveModel_ETF : PBDataSaveModelBase
    {
        #region 每个文件的通用属性

        /// <summary>
        /// Both timestamps start at construction time; a deserialized file overwrites them with the
        /// stored values of members 4 and 5.
        /// </summary>
        private DateTime startTime = DateTime.Now;
        private DateTime lastUpdateTime = DateTime.Now;
        [ProtoMember(1)]
        public override string Operator { get; set; }

        [ProtoMember(2)]
        public override string TestName { get; set; }

        [ProtoMember(3)]
        public override string Note { get; set; }

        [ProtoMember(4)]
        public override DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        [ProtoMember(5)]
        public override DateTime LastUpdateTime
        {
            get { return lastUpdateTime; }
            set { lastUpdateTime = value; }
        }
        #endregion

        [ProtoMember(6)]
        public string ConfigName { get; set; }

        [ProtoMember(7)]
        public string Creator { get; set; }

        [ProtoMember(8)]
        public string ConfigNote { get; set; }

        /// <summary>
        /// Defaults used when the stream carries no value for members 9 and 10: 30 minutes and 120
        /// seconds.
        /// </summary>
        private int testTimeMinutes = 30;
        [ProtoMember(9)]
        public int TestTimeMinutes
        {
            get { return testTimeMinutes; }
            set { testTimeMinutes = value; }
        }

        private int readingIntervalSecond = 120;
        [ProtoMember(10)]
        public int ReadingIntervalSecond
        {
            get { return readingIntervalSecond; }
            set {readingIntervalSecond = value; }
        }

        /// <summary>
        /// Number of cycles GetPBTable prints, so Data must hold keys 0 through ReadCount - 1 when
        /// exporting.
        /// </summary>
        [ProtoMember(11)]
        public int ReadCount { get; set; }

        //温度通道名称列表<温度通道号,温度通道名称>
        [ProtoMember(12)]
        public Dictionary<string, string> TemperatureChannelName { get; set; }

        [ProtoMember(13)]
        public string TemperatureTestFunctionType { get; set; }

        [ProtoMember(14)]
        public string TemperatureTestRangeText { get; set; }

        //湿度变送器名称和SN号
        [ProtoMember(15)]
        public string HumidityTestTransducerName { get; set; }

        [ProtoMember(16)]
        public string HumidityTestTransducerSN { get; set; }

        //湿度通道名称列表<湿度通道号,湿度通道名称>
        [ProtoMember(17)]
        public Dictionary<string, string> HumidityChannelName { get; set; }

        [ProtoMember(18)]
        public string SysUnitName { get; set; }

        /// <summary>
        /// 温度均匀度
        /// </summary>
        [ProtoMember(19)]
        public double TemperatureEvenness { get; set; }

        /// <summary>
        /// 温度波动度
        /// </summary>
        [ProtoMember(20)]
        public double TemperatureVolatility { get; set; }

        /// <summary>
        /// 温度偏离度
        /// </summary>
        [ProtoMember(21)]
        public double TemperatureAverage { get; set; }

        [ProtoMember(22)]
        public string HumiTestInputUnitName { get; set; }

        /// <summary>
        /// 湿度均匀度
        /// </summary>
        [ProtoMember(23)]
        public double HumidityEvenness { get; set; }

        /// <summary>
        /// 湿度波动度
        /// </summary>
        [ProtoMember(24)]
        public double HumidityVolatility { get; set; }

        /// <summary>
        /// 湿度偏离度
        /// </summary>
        [ProtoMember(25)]
        public double HumidityAverage { get; set; }

        //是否保存原始数据
        private bool saveOriginalSingal = true;
        /// <summary>
        /// IsRequired makes protobuf-net write false even though false is the implicit bool
        /// default; without it a stored false would be skipped and read back as the initializer's
        /// true.
        /// </summary>
        [ProtoMember(26, IsRequired = true)]
        public bool SaveOriginalSingal
        {
            get { return saveOriginalSingal; }
            set { saveOriginalSingal = value; }
        }

        [ProtoMember(27)]
        public string TemperatureRangeUnitName { get; set; }

        [ProtoMember(28)]
        public string HumiTestOutputUnitName { get; set; }

        /// <summary>
        /// Key is the zero-based cycle index; GetPBTable prints key i as cycle i + 1.
        /// </summary>
        [ProtoMember(29)]
        public Dictionary<int, PBData_ETF> Data { get; set; }

        #region 波动度/均匀度的相关基本数据
        [ProtoMember(30)]
        public double Tlrv { get; set; }
        [ProtoMember(31)]
        public double Turv { get; set; }
        [ProtoMember(32)]
        public double Hlrv { get; set; }
        [ProtoMember(33)]
        public double Hurv { get; set; }
        [ProtoMember(34)]
        public double TEMPSetPoint { get; set; }
        [ProtoMember(35)]
        public double HumiSetpoint { get; set; }
        #endregion

        //此试验任务文件的唯一标识
        [ProtoMember(36)]
        public override Guid FileGuid { get; set; }

        //温度小数位数
        private int temperatureDecimals = 3;
        /// <summary>
        /// TemperatureDecimals and HumidityDecimals carry no ProtoMember, so they are not written
        /// to or read from the stream and keep their initializer values on each new instance.
        /// </summary>
        public int TemperatureDecimals
        {
            get { return temperatureDecimals; }
            set { temperatureDecimals = value; } 
        }

        //湿度的小数位数
        private int humidityDecimals = 1;
        public int HumidityDecimals
        {
            get { return humidityDecimals; }
            set { humidityDecimals = value; }
        }

        /// <summary>
        /// Non-null empty maps let GetCsvFromPB test Count and GetPBTable enumerate without null
        /// checks on a freshly built model.
        /// </summary>
        public PBDataSaveModel_ETF()
        {
            TemperatureChannelName = new Dictionary<string, string>();
            HumidityChannelName = new Dictionary<string, string>();
            this.Data = new Dictionary<int, PBData_ETF>();
        }

        /// <summary>
        /// Builds the export as three blocks: header lines, a results line per measured quantity
        /// and a data table per quantity, with blank lines between blocks. Labels end in ":\t" and
        /// null strings append as empty text.
        /// </summary>
        public override string GetCsvFromPB()
        {
            StringBuilder sb = new StringBuilder();

            #region 基本信息

            ////基本信息
            sb.Append(string.Format("{0}:\t", "TaskName"));
            sb.Append(TestName);
            sb.Append("\t");
            sb.Append(string.Format("{0}:\t", "Operator"));
            sb.Append(this.Operator);
            sb.Append("\t");
            sb.Append(string.Format("{0}:\t", "TaskNote"));
            sb.Append(this.Note);
            sb.Append("\n");

            sb.Append(string.Format("{0}:\t", "StartTime"));
            // Both times use the fixed "yyyy-MM-dd HH:mm:ss" layout; LastUpdateTime is printed
            // under the EndTime label.
            sb.Append(StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.Append("\t");
            sb.Append(string.Format("{0}:\t", "EndTime"));
            sb.Append(LastUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.Append("\n");

            ////配置文件
            sb.Append(string.Format("{0}:\t", "ConfigName"));
            sb.Append(ConfigName);
            sb.Append("\t");
            sb.Append(string.Format("{0}:\t", "Creator"));
            sb.Append(Creator);
            sb.Append("\t");
            sb.Append(string.Format("{0}:\t", "ConfigNote"));
            sb.Append(ConfigNote);
            sb.Append("\n");

            sb.Append(string.Format("{0}:\t", "TestDuration"));
            sb.Append(string.Format("{0} min\t", TestTimeMinutes));
            sb.Append(string.Format("{0}:\t", "ReadingInterval"));
            sb.Append(string.Format("{0} s\t", ReadingIntervalSecond));
            sb.Append(string.Format("{0}:\t", "Cycles"));
            sb.Append(ReadCount.ToString());
            sb.Append("\t");
            sb.Append("\n");


            // Whether a quantity was measured is decided only by its channel-name map, so an empty
            // map suppresses its sensor line, result line and data table even if Data holds
            // readings for it.
            bool temperatureIsExist = TemperatureChannelName.Count > 0;
            bool humidityIsExist = HumidityChannelName.Count > 0;

            if (temperatureIsExist)
            {
                sb.Append(string.Format("{0}:\t", "TemperatureSensor"));
                sb.Append(string.Format("{0},{1}", TemperatureTestFunctionType, TemperatureTestRangeText));
                sb.Append("\n");
            }
            if (humidityIsExist)
            {
                sb.Append(string.Format("{0}:\t", "HumidityTransducer"));
                sb.Append(string.Format("{0},{1}", HumidityTestTransducerName, HumidityTestTransducerSN));
                sb.Append("\n");
            }
            sb.Append("\n");
            #endregion

            #region 结果信息

            if (temperatureIsExist)
            {
                // Temperature results use SysUnitName as the unit label and are rounded to 6
                // places.
                sb.Append(string.Format("{0}({1}):\t", "TemperatureTestResult", SysUnitName));

                sb.Append(string.Format("{0}:\t", "TemperatureEvenness"));
                sb.Append(Common.iAnalyzer.Round(TemperatureEvenness, 6));
                sb.Append("\t");

                sb.Append(string.Format("{0}:\t", "TemperatureVolatility"));
                sb.Append(Common.iAnalyzer.Round(TemperatureVolatility, 6));
                sb.Append("\t");

                sb.Append(string.Format("{0}:\t", "TemperatureAverage"));
                sb.Append(Common.iAnalyzer.Round(TemperatureAverage, 6));
                sb.Append("\t");
                sb.Append("\n");
            }

            if (humidityIsExist)
            {
                // Humidity results always use a fixed "%" label and are rounded to 1 place.
                sb.Append(string.Format("{0}({1}):\t", "HumidityTestResult", "%"));

                sb.Append(string.Format("{0}:\t", "HumidityEvenness"));
                sb.Append(Common.iAnalyzer.Round(HumidityEvenness, 1));
                sb.Append("\t");

                sb.Append(string.Format("{0}:\t", "HumidityVolatility"));
                sb.Append(Common.iAnalyzer.Round(HumidityVolatility, 1));
                sb.Append("\t");

                sb.Append(string.Format("{0}:\t", "HumidityAverage"));
                sb.Append(Common.iAnalyzer.Round(HumidityAverage, 1));
                sb.Append("\t");
                sb.Append("\n");
            }
            sb.Append("\n");
            #endregion


            #region 数据

            if (temperatureIsExist)
            {
                sb.Append(string.Format("{0}({1}):", "TemperatureData", SysUnitName));
                sb.Append("\n");
                // Passing isElecTable false selects the engineering-value (PV) branch of
                // GetPBTable for both tables.
                sb.Append(GetPBTable(true, false, this));
            }
            if (humidityIsExist)
            {
                sb.Append(string.Format("{0}({1}):", "HumidityData", "%"));
                sb.Append("\n");
                sb.Append(GetPBTable(false, false, this));
            }
            #endregion

            return sb.ToString();
        }

        /// <summary>
        /// 获取循环测试数据对应的表格
        /// </summary>
        private static string GetPBTable(bool isTempTable, bool isElecTable, PBDataSaveModel_ETF readingData)
        {

            StringBuilder sb = new StringBuilder();
            #region 表头行

            // The header row is "Cycles" followed by one "Point <key>" column per channel, for
            // example "Cycles\tPoint 1\tPoint 2".
            sb.Append("Cycles");

            // The keys are copied in header order so every data row walks the channels in exactly
            // the order the header printed them, keeping columns aligned.
            List<string> channelNames = new List<string>();

            Dictionary<string, string> dicNames = isTempTable ? readingData.TemperatureChannelName : readingData.HumidityChannelName;

            foreach (KeyValuePair<string, string> pair in dicNames)
            {
                sb.Append("\t");
                channelNames.Add(pair.Key);
                sb.Append(string.Format("Point {0}", pair.Key));
            }
            #endregion
            sb.Append("\n");


            // Each row starts with the 1-based cycle number; with ReadCount 2 and channels "1" and
            // "2" the rows are "1\t<v>\t<v>" and "2\t<v>\t<v>". A missing Data key for any i below
            // ReadCount throws KeyNotFoundException.
            for (int i = 0; i < readingData.ReadCount; i++)
            {
                sb.Append((i + 1).ToString());

                Dictionary<string, ReadingData_ETF> currentData = isTempTable ? readingData.Data[i].TemperatureTestData : readingData.Data[i].HumiTestData;

                foreach (string channelName in channelNames)
                {
                    // The tab is written before the presence check, so a channel absent in this
                    // cycle yields an empty cell and later columns stay in place.
                    sb.Append("\t");

                    if (currentData.ContainsKey(channelName))
                    {
                        if (isElecTable)
                        {
                            //电信号表格
                            if (currentData[channelName].IsCJCExist)
                            {
                                // Electrical cells show the trimmed sensor value (6 places for
                                // temperature, 3 for humidity) followed by the cold-junction value
                                // in parentheses, rounded to 3 places, for example
                                // "<value>(<cjc>℃)".
                                sb.Append(string.Format("{0}({1}℃)", Common.iAnalyzer.Round(currentData[channelName].SensorTrimmedValue, isTempTable ? 6 : 3), Common.iAnalyzer.Round(currentData[channelName].CJC, 3)));
                            }
                            else
                            {
                                sb.Append(Common.iAnalyzer.Round(currentData[channelName].SensorTrimmedValue, isTempTable ? 6 : 3));
                            }
                        }
                        else
                        {
                            //工程量的表格
                            sb.Append(Common.iAnalyzer.Round(currentData[channelName].PV, isTempTable ? 6 : 1));
                        }
                    }
                }

                sb.Append("\n");
            }
            // The trailing blank line separates this table from the next one appended by
            // GetCsvFromPB.
            sb.Append("\n");

            return sb.ToString();
        }
    }
    #endregion

    #region PBData_ETF

    /// <summary>
    /// Holds one cycle's readings, split into temperature and humidity maps keyed by the same
    /// channel keys used in the model's channel-name maps.
    /// </summary>
    [ProtoContract()]
    public class PBData_ETF
    {
        [ProtoMember(1)]
        public Dictionary<string,ReadingData_ETF> TemperatureTestData { get; set; }

        [ProtoMember(2)]
        public Dictionary<string, ReadingData_ETF> HumiTestData { get; set; }

        /// <summary>
        /// Empty maps let GetPBTable call ContainsKey on a cycle that recorded nothing for a
        /// quantity.
        /// </summary>
        public PBData_ETF()
        {
            TemperatureTestData= new Dictionary<string,ReadingData_ETF>();
            HumiTestData= new Dictionary<string,ReadingData_ETF>();
        }

        /// <summary>
        /// Stores the given maps by reference, so later changes by the caller show up in this
        /// cycle; passing null leaves that map null.
        /// </summary>
        public PBData_ETF(Dictionary<string, ReadingData_ETF> temperatureData, Dictionary<string, ReadingData_ETF> humiData)
        {
            TemperatureTestData = temperatureData;
            HumiTestData = humiData;
        }
    }
    #endregion

    #region  ReadingData_ETF

    /// <summary>
    /// One channel sample: engineering value, trimmed sensor value and an optional cold-junction
    /// reading.
    /// </summary>
    [ProtoContract]
    public class ReadingData_ETF
    {
        /// <summary>
        /// NaN marks a value that was never set. IsRequired makes protobuf-net write 0 explicitly,
        /// since otherwise 0 would be treated as the default, skipped and read back as NaN.
        /// </summary>
        private double _pv = double.NaN;
        [ProtoMember(1, IsRequired = true)]
        public double PV
        {
            get { return _pv; }
            set { _pv = value; }
        }

        private double _sensorTrimmedValue = double.NaN;
        [ProtoMember(2, IsRequired = true)]
        public double SensorTrimmedValue
        {
            get { return _sensorTrimmedValue; }
            set { _sensorTrimmedValue = value; }
        }

        /// <summary>
        /// Not marked IsRequired; the initializer false equals the implicit default, so a skipped
        /// false still reads back as false.
        /// </summary>
        private bool _isCJCExist = false;
        [ProtoMember(3)]
        public bool IsCJCExist
        {
            get { return _isCJCExist; }
            set { _isCJCExist = value; }
        }

        private double _cjc = double.NaN;
        [ProtoMember(4, IsRequired = true)]
        public double CJC
        {
            get { return _cjc; }
            set { _cjc = value; }
        }

        #region 构造函数
        public ReadingData_ETF()
        {

        }
        /// <summary>
        /// Leaves IsCJCExist false and CJC as NaN, so electrical tables print only the trimmed
        /// value for this sample.
        /// </summary>
        public ReadingData_ETF(double pv, double sensorTrimmedValue)
        {
            _pv = pv;
            _sensorTrimmedValue = sensorTrimmedValue;
        }
        /// <summary>
        /// Setting IsCJCExist here is what makes electrical tables append the cold-junction value
        /// in parentheses.
        /// </summary>
        public ReadingData_ETF(double pv, double sensorTrimmedValue, double cjc)
        {
            _pv = pv;
            _sensorTrimmedValue = sensorTrimmedValue;
            IsCJCExist = true;
            CJC = cjc;
        }
        #endregion
    }
    #endregion
}
