using Selbera.Comm.Data.Common;
using Selbera.Domain.Mechanics;

namespace Selbera.Comm.Devices
{
    /// <summary>A pressure switch under test: its state now and the pressures it acted at.</summary>
    public struct SwitchValue
    {
        public OpenCloseState CurrentStatus { get; set; }
        public SwitchActionValue FitstActionValue { get; set; }
        public SwitchActionValue SecondActionValue { get; set; }
    }

    public class SwitchActionValue
    {
        public OpenCloseState SwitchStatus { get; set; }
        public Pressure ActionPressure { get; set; }
    }

    public enum PressureStableState
    {
        Running,
        Completed,
        Error,
    }
}
