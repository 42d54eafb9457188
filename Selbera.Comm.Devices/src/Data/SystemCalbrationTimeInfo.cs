/*
 * Carries calibration and maintenance timestamps for a controller, together with a calibration
 * cycle and an expiry prompt flag.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Selbera.Comm.Devices.Data
{
    public class SystemCalbrationTimeInfo
    {
        public DateTime CalbrationTime { get; set; }        //校准日期
        public int CalbrationCycleTime { get; set; }        //校准周期
        public bool IsOutDuePrompt { get; set; }            //过期提示
        // The calibration and maintenance times an APC2 controller reports (SYStem:SMI:ADM:ALLT?).
        public DateTime ZeroCalibrationDateTime { get; set; }
        public DateTime OffsetCalibrationDateTime { get; set; }
        public DateTime HartOutPutACalibrationDateTime { get; set; }
        public DateTime HartOutPutBCalibrationDateTime { get; set; }
        public DateTime MaintainDateTime { get; set; }
        /// <summary>
        /// The list is get-only and created empty, so it is never null; callers can add or remove
        /// entries but cannot replace the list. DateTime members that are never set hold
        /// DateTime.MinValue.
        /// </summary>
        public List<DateTime> SecondTimes { get; } = new List<DateTime>();
        public DateTime PumpTestDateTime { get; set; }
    }
}
