using System;
using BrareLia.BizLogic;
using BrareLia;

namespace BrareLia
{
    public class RecordUpdateData
    {
        public string RecordID { get; set; }
        public string MaxValue { get; set; }
        public string MinValue { get; set; }
        public string AvgValue { get; set; }
        public int Count { get; set; }
        public DateTime LastestUpdateTime { get; set; }
        public string Unit { get; set; }
    }
}
