/*
 * Describes a transfer function that pairs an input range and an output range, each with a formula
 * string. It is serialized as subtype 102 of DIXferFunction. Every member is marked IsRequired, so
 * protobuf-net writes it even when it holds a default value. Both formulas start as empty strings,
 * so they are null only if a caller assigns null.
 */
using ProtoBuf;
using Selbera.Comm.Devices.APC2.Task.Types;

namespace Selbera.Comm.Devices.APC2.Task.Serialization.XFerFunction
{
    [ProtoContract]
    public class DIFormulaXferFunction : DIXferFunction
    {
        private DITRange _inputInfo;
        [ProtoMember(1, IsRequired = true)]
        public DITRange InputInfo
        {
            get { return _inputInfo; }
            set { _inputInfo = value; }
        }


        private string _InputFormula = string.Empty;
        [ProtoMember(2, IsRequired = true)]
        public string InputFormula
        {
            get { return _InputFormula; }
            set { _InputFormula = value; }
        }


        private DITRange _outputInfo;
        [ProtoMember(3, IsRequired = true)]
        public DITRange OutputInfo
        {
            get { return _outputInfo; }
            set { _outputInfo = value; }
        }


        private string _OutputFormula = string.Empty;
        [ProtoMember(4, IsRequired = true)]
        public string OutputFormula
        {
            get { return _OutputFormula; }
            set { _OutputFormula = value; }
        }



        public DIFormulaXferFunction()
        {   
        }

        /// <summary>
        /// The arguments come in a different order from the properties: both ranges first, then the
        /// input formula and the output formula.
        /// </summary>
        public DIFormulaXferFunction(XferFunType functionType, DITRange input, DITRange output, string inputFormula, string outputFormula)
            : base(functionType)
        {
            InputInfo = input;
            OutputInfo = output;
            InputFormula = inputFormula;
            OutputFormula = outputFormula;
        }
    }
}
