using System;
using ProtoBuf;

namespace Selbera.Comm.Devices.Data
{
    /// <summary>
    /// Plain class with no protobuf contract; the cycle length unit is not fixed by this code.
    /// </summary>
    public class SystemCalbrationTimeInfo
    {
        public DateTime CalbrationTime { get; set; }        //校准日期
        public int CalbrationCycleTime { get; set; }        //校准周期
        public bool IsOutDuePrompt { get; set; }            //过期提示
    }
}
