/*
 * Declares an empty public class with no fields or methods.
 */
using BrareLia.BizLogic.ScanHelpers;
using BrareLia.Model;
using Selbera.Comm.Devices.ATCU.Data;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace BrareLia.BizLogic.Excel
{
    public class MultiChannelModel
    {

    }
}
