/*
 * Describes a transfer function made only of an input range and an output range, serialized as
 * subtype 100 of DIXferFunction. Both ranges are marked IsRequired, so protobuf-net always writes
 * them.
 */
using ProtoBuf;
using Selbera.Comm.Devices.APC2.Task.Types;

namespace Selbera.Comm.Devices.APC2.Task.Serialization.XFerFunction
{
    [ProtoContract]
    public class DIStandardXferFunction : DIXferFunction
    {
        private DITRange _inputInfo;
        [ProtoMember(1, IsRequired = true)]
        public DITRange InputInfo
        {
            get { return _inputInfo; }
            set { _inputInfo = value; }
        }
        
        private DITRange _outputInfo;
        [ProtoMember(2, IsRequired = true)]
        public DITRange OutputInfo
        {
            get { return _outputInfo; }
            set { _outputInfo = value; }
        }

        public DIStandardXferFunction()
        {   
        }

        public DIStandardXferFunction(XferFunType functionType, DITRange input, DITRange output)
            : base(functionType)
        {
            InputInfo = input;
            OutputInfo = output;
        }
    }

}
