namespace Selbera.Comm.Devices.APC2.Task.Types
{
    /// <summary>Kind of transfer function of a task channel.</summary>
    public enum XferFunType
    {
        Standard,
        Formula,
        Switch,
    }

    /// <summary>Kind of unit of a task channel.</summary>
    public enum DIUnitType : byte
    {
        Standard,
        Customized,
    }
}
