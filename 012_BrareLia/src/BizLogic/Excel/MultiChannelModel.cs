using BrareLia.BizLogic.ScanHelpers;
using BrareLia.DataAccess.Entity;
using BrareLia.Model;
using Selbera.Comm.Devices.ATCU.Constants;
using Selbera.Comm.Devices.ATCU.Data;
using Selbera.Comm.Devices.ATCU.Le;
using Selbera.Comm.Devices.PCB.Constants;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace BrareLia.BizLogic.Excel
{
    public class MultiChannelModel
    {

    }
}
