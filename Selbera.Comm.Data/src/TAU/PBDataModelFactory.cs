/*
 * Defines the protobuf-net data contracts for saved temperature-field test results, two static
 * lookup tables keyed by ApplicationTypes, and two plain settings holders. PBDataSaveModel_TF is
 * the root record: its ProtoMember properties are written to and read from a result file, and its
 * Data dictionary holds ReadingData entries. Its DataItems list holds StatbilityTestDataItem
 * entries made of DPoint pairs. GetCsvFromPB turns a filled model into tab-separated text and
 * picks one of two layouts from IsStabilityTestData. DAQScanConfig and CJCCalibrationData carry no
 * contract attributes, so protobuf-net does not serialize them through this file's markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using ProtoBuf;
using Selbera.Comm.Data.Common;


namespace Selbera.Comm.Data.TAU
{
    public class ConverterTypeToString
    {
        public ConverterTypeToString()
        {
        }
        /// <summary>
        /// Maps each listed application type to a short code string, and six sensor-like types
        /// share the code "SE". A type missing from the table makes the indexer throw
        /// KeyNotFoundException, so callers need TryGetValue or ContainsKey for such types.
        /// </summary>
        public static Dictionary<ApplicationTypes, string> DicTypeToString = new Dictionary<ApplicationTypes, string>()
        {
            {ApplicationTypes.SpaceTemperatureFieldTest,"ETF"},
            {ApplicationTypes.Switch,"SW"},
            {ApplicationTypes.TemperatureField,"TF"},
            {ApplicationTypes.SPRT,"SE"}, 
            {ApplicationTypes.RTD,"SE"}, 
            {ApplicationTypes.TC,"SE"}, 
            {ApplicationTypes.StandardTC,"SE"}, 
            {ApplicationTypes.Thermistor,"SE"}, 
            {ApplicationTypes.Transmitter,"SE"}
        };
        /// <summary>
        /// Maps application types to the model type used to save their results. Transmitter maps to
        /// PBDataSaveModel_SW, not to PBDataSaveModel_SE, and so does Switch. Sensor has an entry
        /// here but not in DicTypeToString, so the two tables do not cover the same keys.
        /// </summary>
        public static Dictionary<ApplicationTypes, Type> DicAppTypeToDataType = new Dictionary<ApplicationTypes, Type>()
        {
            { ApplicationTypes.SpaceTemperatureFieldTest, typeof( PBDataSaveModel_ETF ) },
            { ApplicationTypes.Transmitter, typeof( PBDataSaveModel_SW ) },
            { ApplicationTypes.Switch, typeof( PBDataSaveModel_SW ) },
            { ApplicationTypes.TemperatureField, typeof( PBDataSaveModel_TF ) },
            { ApplicationTypes.Sensor, typeof( PBDataSaveModel_SE ) },
            { ApplicationTypes.SPRT, typeof( PBDataSaveModel_SE ) },
            { ApplicationTypes.RTD, typeof( PBDataSaveModel_SE ) },
            { ApplicationTypes.TC, typeof( PBDataSaveModel_SE ) },
            { ApplicationTypes.StandardTC, typeof( PBDataSaveModel_SE ) },
            { ApplicationTypes.Thermistor, typeof( PBDataSaveModel_SE ) }
        };
    }
    /// <summary>
    /// 各个设备的测试结果文件数据结构
    /// </summary>
    [ProtoContract]
    public class PBDataSaveModel_TF : PBDataSaveModelBase
    {

        #region common

        /// <summary>
        /// The ProtoMember numbers 1 to 20 in this class are the keys stored in saved files.
        /// Renumbering or reusing one would load existing files into the wrong property, so new
        /// members need new numbers.
        /// </summary>
        private string testName = string.Empty;
        [ProtoMember(1)]
        public override string TestName
        {
            get { return testName; }
            set { testName = value; }
        }

        private string _operator = string.Empty;
        [ProtoMember(2)]
        public override string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        /// <summary>
        /// Both times default to the moment of construction. protobuf-net builds the object with
        /// its constructor before it applies stored values, so a file without field 3 or 4 keeps
        /// the load time.
        /// </summary>
        private DateTime startTime = DateTime.Now;
        [ProtoMember(3)]
        public override DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        private DateTime lastUpdateTime = DateTime.Now;
        [ProtoMember(4)]
        public override DateTime LastUpdateTime
        {
            get { return lastUpdateTime; }
            set { lastUpdateTime = value; }
        }

        private string note = string.Empty;
        [ProtoMember(5)]
        public override string Note
        {
            get { return note; }
            set { note = value; }
        }

        #endregion
        /// <summary>
        /// 标准仪器名称
        /// </summary>
        private string _ref1Name = string.Empty;
        [ProtoMember(6)]
        public string Ref1Name
        {
            get { return _ref1Name; }
            set { _ref1Name = value; }
        }
        /// <summary>
        /// Has no initializer and stays null until set. StringBuilder.Append of a null string
        /// appends nothing, so the CSV output then shows an empty cell.
        /// </summary>
        [ProtoMember(7)]
        public string Ref1ConfigInfo { get; set; }

        /// <summary>
        /// 比较通道名称
        /// </summary>
        private string _ref2Name = string.Empty;
        [ProtoMember(8)]
        public string Ref2Name
        {
            get { return _ref2Name; }
            set { _ref2Name = value; }
        }
        [ProtoMember(9)]
        public string Ref2ConfigInfo { get; set; }
        /// <summary>
        /// 孔数
        /// </summary>
        private int _testCount = 8;
        /// <summary>
        /// TestCount (default 8) and RecordCount (default 4) bound the nested loops of the
        /// non-stability CSV layout, so Data must hold every index pair inside them.
        /// </summary>
        [ProtoMember(10)]
        public int TestCount
        {
            get { return _testCount; }
            set { _testCount = value; }
        }
        /// <summary>
        /// 每孔读数次数
        /// </summary>
        private int _recondCount = 4;
        [ProtoMember(11)]
        public int RecordCount
        {
            get { return _recondCount; }
            set { _recondCount = value; }
        }

        /// <summary>
        /// 是否启用温度源
        /// </summary>
        private bool tempSourceEnable = false;
        /// <summary>
        /// When false, TemperatureSourceSN is left out of the CSV in both layouts, even if it holds
        /// a value.
        /// </summary>
        [ProtoMember(12)]
        public bool TempSourceEnable
        {
            get { return tempSourceEnable; }
            set { tempSourceEnable = value; }
        }

        private string temperatureSourceSN;
        [ProtoMember(13)]
        public string TemperatureSourceSN
        {
            get { return temperatureSourceSN; }
            set { temperatureSourceSN = value; }
        }

        [ProtoMember(14)]
        public string Ref1SensorInfo { get; set; }
        [ProtoMember(15)]
        public string Ref2SensorInfo { get; set; }


        /// <summary>
        /// Printed only in the stability layout, through double.ToString(), so the decimal
        /// separator follows the current culture.
        /// </summary>
        private double testDurationMinute = 10.0D;
        [ProtoMember(16)]
        public double TestDurationMinute
        {
            get { return testDurationMinute; }
            set { testDurationMinute = value; }
        }
        /// <summary>
        /// GetCsvFromPB reads this as Data[i][j], with i from 0 to TestCount-1 and j from 0 to
        /// RecordCount-1.
        /// </summary>
        [ProtoMember(17)]
        public Dictionary<int, Dictionary<int, ReadingData>> Data { get; set; }


        /// <summary>
        /// Read only by the stability layout of GetCsvFromPB, which prints every point of every
        /// item.
        /// </summary>
        [ProtoMember(18)]
        public List<StatbilityTestDataItem> DataItems { get; set; }
        [ProtoMember(19)]
        public bool IsStabilityTestData { get; set; }

        [ProtoMember(20)]
        public override Guid FileGuid { get; set; }

        /// <summary>
        /// Starts both collections empty, so a new model can be filled or exported without null
        /// checks.
        /// </summary>
        public PBDataSaveModel_TF()
        {
            this.Data = new Dictionary<int, Dictionary<int, ReadingData>>();
            DataItems = new List<StatbilityTestDataItem>();
        }
        /// <summary>
        /// CSV生成
        /// </summary>
        /// <returns></returns>
        public override string GetCsvFromPB()
        {
            // Fields are separated with tabs and lines end with "\n" rather than
            // Environment.NewLine. Both layouts open with the same name, operator, note and time
            // lines.
            var str = new StringBuilder();
            // The stability layout prints X/Y points from DataItems. The other layout prints the
            // Data grid with both reference channels.
            if (this.IsStabilityTestData)
            {
                str.Append(string.Format("{0}:\t", "Documenting_Name"));
                str.Append(this.TestName);
                str.Append("\t");
                

                str.Append(string.Format("{0}:\t", "Operator"));
                str.Append(this.Operator);
                str.Append("\t");

                str.Append(string.Format("{0}:\t", "TAU_Note"));
                str.Append(this.Note);
                str.Append("\n");
                str.Append(string.Format("{0}:\t", "StartTime"));
                str.Append(this.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                str.Append("\t");
                str.Append(string.Format("{0}:\t", "EndTime"));
                str.Append(this.LastUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                str.Append("\n");
                
                // In this layout only the first reference is written, and the line is skipped
                // entirely when Ref1Name is null or empty.
                if (!string.IsNullOrEmpty(this.Ref1Name))
                {
                    str.Append("Ref:\t");
                    str.Append(this.Ref1Name);

                    str.Append("\t");
                    str.Append(this.Ref1ConfigInfo);
                    str.Append("\t");
                    str.Append(this.Ref1SensorInfo);
                    str.Append("\t");
                }
                if (this.TempSourceEnable)
                {
                    str.Append("\n");
                    str.Append(string.Format("{0}:\t", "Temperature_Sources"));
                    str.Append(this.TemperatureSourceSN);
                }
                str.Append("\n");
                str.Append(string.Format("{0}(min):\t", "TAU_Apps_TestDuration"));
                str.Append(this.TestDurationMinute.ToString());
                str.Append("\n");
                str.Append("\n");


                // This column header has two cells, "x" and Ref1Name, matching the X and Y columns
                // of the point rows below it.
                str.Append(string.Format("{0}\t", "x"));
                str.Append(this.Ref1Name);
                
                str.Append("\n");


                #region 数据
                var items = this.DataItems;
                // Points from all items are written one after another with no separator between
                // items. An item whose ItemPoints is null adds no rows.
                foreach (StatbilityTestDataItem item in items)
                {
                    var pts = item.ItemPoints;
                    if (pts == null)
                        continue;
                    foreach (DPoint pt in pts)
                    {
                        // string.Format uses the current culture, so the number format of X and Y
                        // depends on the machine that exports.
                        str.Append(string.Format("{0}\t", pt.X));//x
                        str.Append(string.Format("{0}", pt.Y));//y

                        str.Append("\n");
                    }
                }
                #endregion


            }
            else
            {
                str.Append(string.Format("{0}:\t", "Documenting_Name"));
                str.Append(this.TestName);
                str.Append("\t");
                

                str.Append(string.Format("{0}:\t", "Operator"));
                str.Append(this.Operator);
                str.Append("\t");

                str.Append(string.Format("{0}:\t", "TAU_Note"));
                str.Append(this.Note);
                str.Append("\n");
                str.Append(string.Format("{0}:\t", "StartTime"));
                str.Append(this.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                str.Append("\t");
                str.Append(string.Format("{0}:\t", "EndTime"));
                str.Append(this.LastUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                str.Append("\n");
                

                // Ref-1 and Ref-2 share one line. Ref-2 starts with its own tab, so when Ref1Name
                // is empty the line begins with a tab.
                if (!string.IsNullOrEmpty(this.Ref1Name))//标准
                {
                    str.Append("Ref-1:\t");
                    str.Append(this.Ref1Name);

                    str.Append("\t");
                    str.Append(this.Ref1ConfigInfo);
                    str.Append("\t");
                    str.Append(this.Ref1SensorInfo);
                }
                if (!string.IsNullOrEmpty(this.Ref2Name))//比较
                {
                    str.Append("\t");
                    str.Append("Ref-2:\t");
                    str.Append(this.Ref2Name);//比较通道名称.
                    str.Append("\t");
                    str.Append(this.Ref2ConfigInfo);
                    str.Append("\t");
                    str.Append(this.Ref2SensorInfo);

                }
                if (this.TempSourceEnable)//温度源
                {
                    str.Append("\n");
                    str.Append(string.Format("{0}:\t", "Temperature_Sources"));
                    str.Append(this.TemperatureSourceSN);
                }
                str.Append("\n");
                str.Append("\n");

                // Two tabs follow the label, leaving an empty second cell so that Ref1Name and
                // Ref2Name sit above the two value columns of the rows.
                str.Append(string.Format("{0}\t", "Documenting_Test_ReadingTimes"));
                str.Append("\t");


                str.Append(this.Ref1Name);
                str.Append("\t");
                str.Append(this.Ref2Name);
                str.Append("\t");
                str.Append("\n");

                // With the defaults 8 and 4 this writes 32 rows. The first starts "a\t0\t" and the
                // last starts "h\t3\t".
                for (int i = 0; i < this.TestCount; i++)//孔数
                {
                    for (int j = 0; j < this.RecordCount; j++)//每孔读数次序
                    {
                        // Hole i is labelled by the character with code 97 + i, so 0 gives "a" and
                        // 2 gives "c". An i of 26 or more continues past "z" into other
                        // characters.
                        str.Append(string.Format("{0}\t", Convert.ToString((char)(97 + i))));
                        str.Append(string.Format("{0}\t", j));
                        // The indexers throw KeyNotFoundException if hole i or reading j was never
                        // added to Data, so the grid must be complete before export.
                        var record = this.Data[i][j];
                        // Each value is passed to iAnalyzer.Round with 5 as the second argument. A
                        // reading never set through UpdateData still holds NaN here.
                        str.Append(iAnalyzer.Round(record.Ref1Value, 5));
                        str.Append("\t");
                        str.Append(iAnalyzer.Round(record.Ref2Value, 5));
                        str.Append("\n");
                    }
                }
            }
            return str.ToString();
        }
    }

    /// <summary>
    /// One group of plotted points. Only its point list is part of the contract, as field 1.
    /// </summary>
    [ProtoContract]
    public class StatbilityTestDataItem
    {
        [ProtoMember(1)]
        public List<DPoint> ItemPoints { get; set; }


    }

    /// <summary>
    /// DPoint is a value type, so a foreach over a list of DPoint yields copies, and assigning X or
    /// Y on a copy leaves the list unchanged.
    /// </summary>
    [ProtoContract]
    public struct DPoint
    {
        private double x;
        [ProtoMember(1)]
        public double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        private double y;
        [ProtoMember(2)]
        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }
        public DPoint(double x, double y)
        {
            this.x = x;
            this.y = y;

        }
    }

    /// <summary>
    /// IsRequired makes protobuf-net write both values even when they equal the type default 0. An
    /// omitted 0 would otherwise reload as the NaN the constructor sets, not as 0.
    /// </summary>
    [ProtoContract]
    public class ReadingData
    {
        /// <summary>
        /// Both values start as NaN, so a reading never updated shows as NaN rather than as a
        /// measured 0.
        /// </summary>
        public ReadingData()
        {
            _ref1Value = double.NaN;
            _ref2Value = double.NaN;
        }
        private double _ref1Value = double.NaN;
        [ProtoMember(1, IsRequired = true)]
        public double Ref1Value
        {
            get { return _ref1Value; }
            private set { _ref1Value = value; }
        }
        private double _ref2Value = double.NaN;
        [ProtoMember(2, IsRequired = true)]
        public double Ref2Value
        {
            get { return _ref2Value; }
            private set { _ref2Value = value; }
        }
        /// <summary>
        /// This is the only public way to change the values, and it always sets both channels
        /// together.
        /// </summary>
        public void UpdateData(double vRef1, double vRef2)
        {
            this.Ref1Value = vRef1;
            this.Ref2Value = vRef2;
        }
    }

    /// <summary>
    /// DAQ采集读数配置
    /// </summary>
    public class DAQScanConfig
    {

        /// <summary>
        /// Plain settings holder with no ProtoContract. A new instance has Count 0 and NPLC set to
        /// NPLCType.Fast.
        /// </summary>
        int _Count = 0;

        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        NPLCType _NPLC = NPLCType.Fast;

        public NPLCType NPLC
        {
            get { return _NPLC; }
            set { _NPLC = value; }
        }
        public DAQScanConfig() { }
        /// <summary>
        /// Assigns through the properties, so this constructor and the parameterless one followed
        /// by setters give the same state.
        /// </summary>
        public DAQScanConfig(int count, NPLCType nplc)
        {
            this.Count = count;
            this.NPLC = nplc;
        }
    }

    /// <summary>
    /// 外置冷端校准模块芯片校准数据
    /// </summary>
    public class CJCCalibrationData
    {
        /// <summary>
        /// Plain holder with no ProtoContract. Until its setters run, every member keeps its type
        /// default: the zero enum values, false, DateTime.MinValue and an offset of 0.
        /// </summary>
        private CalChannelMode _CurrentChannel;

        public CalChannelMode CurrentChannel
        {
            get { return _CurrentChannel; }
            set { _CurrentChannel = value; }
        }

        private bool _IsEmbeddedBox;
        public bool IsEmbeddedBox
        {
            get { return _IsEmbeddedBox; }
            set { _IsEmbeddedBox = value; }
        }

        private RoleType _DataType;
        public RoleType DataType
        {
            get { return _DataType; }
            set { _DataType = value; }
        }

        public CJCCalibrationData()
        {
        }

        private bool _IsEffective;
        public bool IsEffective
        {
            get { return _IsEffective; }
            set { _IsEffective = value; }
        }

        private DateTime _CalibrationDateTime;
        public DateTime CalibrationDateTime
        {
            get { return _CalibrationDateTime; }
            set { _CalibrationDateTime = value; }
        }

        private double _OffSet;
        public double OffSet
        {
            get { return _OffSet; }
            set { _OffSet = value; }
        }
    }
}
