using System;

namespace Selbera.DynamicDataDisplay.Controls.Tick
{
    /// <summary>
    /// The time stamp of one sample.
    /// </summary>
    public class TimeTick
    {
        public DateTime TickTime { get; set; }
    }
}
