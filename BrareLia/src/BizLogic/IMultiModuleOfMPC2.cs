using System.Collections.Generic;

namespace BrareLia.BizLogic
{
    public interface IMultiModuleOfMPC2
    {
        List<SingleModuleInformation> GetDeviceModules();
    }
}
