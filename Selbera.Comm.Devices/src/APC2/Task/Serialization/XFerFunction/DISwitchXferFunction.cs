/*
 * Describes a transfer function that carries only the FunType inherited from its base, serialized
 * as subtype 101.
 */
using ProtoBuf;
using Selbera.Comm.Devices.APC2.Task.Types;

namespace Selbera.Comm.Devices.APC2.Task.Serialization.XFerFunction
{
    [ProtoContract]
    public class DISwitchXferFunction : DIXferFunction
    {
        public DISwitchXferFunction()
        {   
        }

        public DISwitchXferFunction(XferFunType functionType) 
            : base(functionType)
        {
        }
    }

}
