/*
 * Holds a shared static list of six ModuleType names, built once from their ToString values, with
 * Unknown first.
 */
using System.Collections.Generic;

namespace BrareLia.BizLogic
{
    public class ModuleTypeList
    {
        public static List<string> Instance = new List<string> { ModuleType.Unknown.ToString(), ModuleType.Inner_Pressure.ToString(), ModuleType.Inner_Temperature.ToString(), ModuleType.Inner_Current.ToString(), ModuleType.ExternalA.ToString(), ModuleType.ExternalB.ToString() };
    }
}
