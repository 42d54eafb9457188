/*
 * Serializable pair of times, a start time and a last time, both set by the only constructor and
 * freely writable afterwards.
 */
using System;
using System.Windows.Forms;
using BrareLia.BizLogic;
using BrareLia.Registeration;
using System.Security.Principal;

namespace BrareLia.TrailDemoBase
{
    [Serializable]
    public class PermissionTimeData
    {
        public DateTime StartTime { get; set; }
        public DateTime LastTime { get; set; }

        public PermissionTimeData(DateTime start, DateTime last)
        {
            StartTime = start;
            LastTime = last;
        }
    }
}
