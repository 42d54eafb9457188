namespace BrareLia.Base
{
    /// <summary>
    /// Kind of the secondary value a PGC record carries.
    /// </summary>
    public enum SecondaryVarType
    {
        Leakage,
        LimitSwitch,
        mA,
        Volts,
        Temperature
    }
}
