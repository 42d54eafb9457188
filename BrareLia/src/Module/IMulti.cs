using System.Collections.Generic;
using BrareLia.BizLogic;

namespace BrareLia.Module
{
    /// <summary>
    /// Only this interface declares members; the others here are empty markers.
    /// </summary>
    public interface IMulti760
    {
        List<SingleModuleInformation> GetDeviceModules();
    }

    public interface IMulti660
    {
    }

    public interface IMulti670
    {
    }

    public interface IMulti1210
    {
    }

    public interface IMultiPCB
    {
    }
}
