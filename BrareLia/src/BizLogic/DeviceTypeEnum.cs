namespace BrareLia.BizLogic
{
    public enum DeviceTypeEnum
    {
        UNKNOWN,
        ALL,
        DPG,
        DPGW,
        DPG2,
        PGC,
        PGC2,
        PGC2_S,
        DPC2,
        DPCEX_PTR,
        DPCEX_DPC,
        DPCEX_PGC,
        DPS_EX,
        DDT,
        PPI,
        APC2,
        MPC,
        MPC2,
        HPC,
        TAU,
        ATC,
        RTC,
        UTC,
        PCB,
        VirtualMulti,
        VG
    }

    /// <summary>
    /// Gauge family found by the serial-port scan.
    /// </summary>
    public enum GaugeType
    {
        Unknown,
        HPC,
        DPG,
        DPGW,
        DPG2,
        DPG3,
        DPG4,
        P26b,
        P26c,
        P26d,
        MPC,
        MPC2,
        PGC2,
        PGC2_S,
        DPC2,
        DPCEX_PTR,
        DPCEX_PGC,
        DPCEX_DPC,
        DPS_EX,
        PPI,
        VirtualMulti
    }

    /// <summary>
    /// Module slots of a multi-module gauge, in the order of ModuleTypeList.
    /// </summary>
    public enum ModuleType
    {
        Unknown,
        Inner_Pressure,
        Inner_Temperature,
        Inner_Current,
        ExternalA,
        ExternalB
    }

    public enum MeterStatus
    {
        None,
        Online,
        Offline
    }

    /// <summary>
    /// Pressure, temperature, electrical and humidity channel groups.
    /// </summary>
    public enum PTEH
    {
        P,
        T,
        E,
        H
    }

    /// <summary>
    /// Record templates of the collection settings.
    /// </summary>
    public enum TempletStyleType
    {
        Unkbown,
        Original211,
        MultiModule,
        HignSpeedDPS_EX
    }

    /// <summary>
    /// Cell kind of a generated DataGridView column.
    /// </summary>
    public enum ColumnAndRowType
    {
        TextBox,
        CheckBox,
        ComBox
    }
}
