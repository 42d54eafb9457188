/*
 * Holds the protobuf-net contracts for engineering units, measurement ranges and range limit
 * settings. A DITRange holds a DIUnit and a DITRangeSetting. DIPressureRange travels as a subtype
 * of DITRange through ProtoInclude tag 10. The ProtoMember numbers define the wire format, so a
 * property can be renamed safely, but changing a tag breaks data serialized earlier. The
 * parameterless constructors let protobuf-net create an instance before it fills in the members.
 */
using System;
using ProtoBuf;
using Selbera.Comm.Devices.APC2.Task.Serialization.XFerFunction;
using Selbera.Comm.Devices.APC2.Task.Types;
using Selbera.Comm.Data.Common;

namespace Selbera.Comm.Devices.APC2.Task.Serialization
{
    [ProtoContract]
    public class DIUnit
    {
        public const int TextualUnitId = 2000;
        public const int EmptyUnitId = 65535;

        private int _Id;
        [ProtoMember(1)]
        public int Id 
        { 
            get { return _Id; }
            set { _Id = value; }
        }

        private string _Name;
        [ProtoMember(2)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Alias;
        [ProtoMember(3)]
        public string Alias 
        { 
            get { return _Alias; }
            set { _Alias = value; }
        }

        private string _Official;
        [ProtoMember(4)]
        public string Official 
        { 
            get { return _Official; }
            set { _Official = value; }
        }

        private DIUnitType _UnitType;
        [ProtoMember(5)] 
        public DIUnitType UnitType 
        {
            get { return _UnitType; }
            set { _UnitType = value; }
        }

        private bool _IsCustomized = false;
        [ProtoMember(6)]
        public bool IsCustomized 
        {
            get { return _IsCustomized; }
            set { _IsCustomized = value; }
        }

        private int _ReferenceUnitId = 0;
        [ProtoMember(7)]
        public int ReferenceUnitId 
        {
            get { return _ReferenceUnitId; }
            set { _ReferenceUnitId = value; }
        }

        private double _Factor = 0.0;
        [ProtoMember(8)]
        public double Factor 
        { 
            get { return _Factor; }
            set { _Factor = value; }
        }

        public DIUnit()
        {
        }

        /// <summary>
        /// Copies every argument into its property with no checks, so a null name or a zero factor
        /// is stored as given.
        /// </summary>
        public DIUnit(int id, string name, string alias, string official, DIUnitType unitType, bool isCustomized, int refUnitId, double refFactor)
        {
            Id = id;
            Name = name;
            Alias = alias;
            Official = official;
            UnitType = unitType;
            IsCustomized = isCustomized;
            ReferenceUnitId = refUnitId;
            Factor = refFactor;
        }

        /// <summary>
        /// Builds a unit that is not customized and has reference unit 0 and factor 0.0.
        /// </summary>
        public DIUnit(int id, string name, string alias, string official, DIUnitType unitType)
            : this(id, name, alias, official, unitType, false, 0, 0.0)
        {
        }
    }


    [ProtoContract]
    [ProtoInclude(10, typeof(DIPressureRange))]
    public class DITRange
    {
        private string _name;
        [ProtoMember(1)]
        public string Name 
        { 
            get { return _name; }
            set { _name = value; }
        }

        private double _lrv;
        [ProtoMember(2)]
        public double LRV 
        {
            get { return _lrv; }
            set { _lrv = value; }
        }

        private double _urv;
        [ProtoMember(3)]
        public double URV 
        {
            get { return _urv; }
            set { _urv = value; }
        }

        private DIUnit _unit;
        [ProtoMember(4)]
        public DIUnit Unit 
        {
            get { return _unit; }
            set { _unit = value; }
        }

        private int _digits;
        [ProtoMember(5)]
        public int Digits 
        { 
            get { return _digits; }
            set { _digits = value; }
        }

        private int _decimals;
        [ProtoMember(6)]
        public int Decimals 
        { 
            get { return _decimals; }
            set { _decimals = value; }
        }

        private string _accuracy;
        [ProtoMember(7)]
        public string Accuracy 
        { 
            get { return _accuracy; }
            set { _accuracy = value; }
        }

        private DITRangeSetting _setting;
        [ProtoMember(8)]
        public DITRangeSetting Setting 
        { 
            get { return _setting; }
            set { _setting = value; }
        }

        /// <summary>
        /// This value is computed rather than stored, and it has no ProtoMember attribute, so it is
        /// rebuilt from LRV and URV after deserialization. For example, LRV -1 and URV 7 give 8.
        /// The result goes negative when URV is below LRV, because nothing enforces their order.
        /// </summary>
        public double Span
        {
            get
            {
                return (URV - LRV);
            }
        }

        public DITRange()
        {
        }

        /// <summary>
        /// Stores the unit and setting objects as passed, so a range and its caller share the same
        /// DIUnit and DITRangeSetting instances.
        /// </summary>
        public DITRange(string name, double lrv, double urv, DIUnit unit, int digits, int decimals, string accuracy, DITRangeSetting setting)
        {
            Name = name;
            LRV = lrv;
            URV = urv;
            Unit = unit;
            Digits = digits;
            Decimals = decimals;
            Accuracy = accuracy;
            Setting = setting;
        }
    }

    [ProtoContract]
    public class DIPressureRange : DITRange
    {

        private PressureType _pType;
        /// <summary>
        /// protobuf-net writes subtype members in their own nested message, so this tag 1 does not
        /// clash with Name's tag 1 in DITRange.
        /// </summary>
        [ProtoMember(1)]
        public PressureType PType
        {
            get { return _pType; }
            set { _pType = value; }
        }

        public DIPressureRange()
        {   
        }

        /// <summary>
        /// Sets the shared range fields through the base constructor, then sets the pressure type.
        /// </summary>
        public DIPressureRange(string name, double lrv, double urv, DIUnit unit, int digits, int decimals, string accuracy, DITRangeSetting setting, PressureType ptype)
            : base(name, lrv, urv, unit, digits, decimals, accuracy, setting)
        {
            PType = ptype;
        }
    }

    [ProtoContract]
    public class DITRangeSetting
    {
        private double _lowerLimit;
        [ProtoMember(1)]
        public double LowerLimit 
        {
            get { return _lowerLimit; }
            set { _lowerLimit = value; }
        }

        private double _upperLimit;
        [ProtoMember(2)]
        public double UpperLimit 
        {
            get { return _upperLimit; }
            set { _upperLimit = value; }
        }

        private int _digitsLower;
        [ProtoMember(3)]
        public int DigitsLower 
        {
            get { return _digitsLower; }
            set { _digitsLower = value; }
        }

        private int _digitsUpper;
        [ProtoMember(4)]
        public int DigitsUpper 
        {
            get { return _digitsUpper; }
            set { _digitsUpper = value; }
        }

        public DITRangeSetting()
        {
        }

        public DITRangeSetting(double lowerLimit, double upperLimit, int digitsLower, int digitsUpper)
        {
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
            DigitsLower = digitsLower;
            DigitsUpper = digitsUpper;
        }
    }
}
