/*
 * Acts as the abstract root of the transfer functions. Through the ProtoInclude tags 100 to 102,
 * protobuf-net records which subclass was written, so reading back as DIXferFunction yields the
 * right concrete type. FunType is set separately and is not tied to that subclass.
 */
using ProtoBuf;
using Selbera.Comm.Devices.APC2.Task.Types;

namespace Selbera.Comm.Devices.APC2.Task.Serialization.XFerFunction
{
    [ProtoContract]
    [ProtoInclude(100, typeof(DIStandardXferFunction))]
    [ProtoInclude(101, typeof(DISwitchXferFunction))]
    [ProtoInclude(102, typeof(DIFormulaXferFunction))]
    public abstract class DIXferFunction
    {
        private XferFunType _funType;
        [ProtoMember(1, IsRequired = true)]
        public XferFunType FunType
        {
            get { return _funType; }
            set { _funType = value; }
        }

        public DIXferFunction()
        {   
        }

        public DIXferFunction(XferFunType functionType)
        {
            FunType = functionType;
        }
    }
}
