namespace Selbera.Comm.Data.MPC
{
    /// <summary>
    /// Run data of the controller, read with CPPI command 0x0205.
    /// </summary>
    public class ControllerRunData
    {
        public string BatchName { get; set; }
        /// <summary>0, 1 or 2.</summary>
        public int BatchOption { get; set; }
        /// <summary>Electric signal of the controller (mA).</summary>
        public double ControllerElectricValue { get; set; }
        public double ControllerTransformValue { get; set; }
    }

    /// <summary>
    /// Process value of the PROFIBUS PA device on line (APP:PROFIBUS:ONLDEVice:PROCess? item).
    /// </summary>
    public enum PAProcessItem
    {
        PV,
        SV,
        OUT,
    }
}
