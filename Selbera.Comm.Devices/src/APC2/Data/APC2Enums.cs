namespace Selbera.Comm.Devices.APC2.Data
{
    using Selbera.Domain.Mechanics;

    /// <summary>A pressure as the controller shows it, rounded to its display digits.</summary>
    public class RoundedPressure
    {
        public Pressure pressure;
    }

    /// <summary>Pressure channel of a controller; the number is the one MEASure:SCALar:PRESsure&lt;n&gt;? carries.</summary>
    public enum PressureModel
    {
        AllPressure = 0,
        ControllerModule = 1,
        InterHighPressure = 2,
        InterLowPressure = 3,
        ExternalAPressure = 4,
        ExternalBPressure = 5,
        PositivePressure = 6,
        NegativePressure = 7,
        AtmosPressure = 8,
        // The actual pressure of the controller and of its external modules A and B.
        Actual = ControllerModule,
        ActualA = ExternalAPressure,
        ActualB = ExternalBPressure,
    }

    /// <summary>An external pressure module whose on-line state can be read.</summary>
    public enum OnLinePressureModelType
    {
        ExternalA = PressureModel.ExternalAPressure,
        ExternalB = PressureModel.ExternalBPressure,
    }

    public enum DeviceModelEnum
    {
        Unknown,
        ADT761A_D,
        ADT761A_500,
        ADT761A_1K,
        ADT761A_LLP,
        ADT761A_BP,
        ConST811A_2_5M,
        ConST811A_4M,
        ConST811A_6M,
        ConST811A_7M,
        ConST811A_LLP,
        ConST811A_BP,
        ConST811A_D,
        MelvoNor_2_5M,
        MelvoNor_4M,
        MelvoNor_6M,
        MelvoNor_7M,
        MelvoNor_BP,
        MelvoNor_D,
        MelvoNor_LLP,
        MelvoNor_U,
    }

    /// <summary>Markers of the items in a pump test state text.</summary>
    public static class PumpTestItem
    {
        public const string InletValveOn = "InletValveOn";
        public const string InletValveOff = "InletValveOff";
        public const string OutletValveOn = "OutletValveOn";
        public const string OutletValveOff = "OutletValveOff";
    }

    public enum ElectricMeasureFunction
    {
        NONE,
        CURR,
        VOL,
        MVOL,
        SW,
        HART,
        PA,
    }

    public enum ElectricSourceFunction
    {
        None,
        mA,
        V,
        V2,
    }

    public enum PressureControlMode
    {
        Unknown,
        UnKnow = Unknown,
        Measure,
        Meausure = Measure,
        Control,
        Vent,
        Venting,
        Exhaust,
    }

    /// <summary>How a unit is sent: its code (Value) or its text (Display).</summary>
    public enum CommandUnitStatus
    {
        Value,
        Display,
    }
}
