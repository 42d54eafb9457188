namespace Selbera.Comm.Data.Common
{
    /// <summary>
    /// Instruments answer 0 for closed and 1 for open; the other names are the same states.
    /// </summary>
    public enum OpenCloseState
    {
        Close = 0,
        CLOSE = Close,
        OPENCLOSE_SWITCH_CLOSED = Close,
        Open = 1,
        OPEN = Open,
        OPENCLOSE_SWITCH_OPENED = Open,
        Unknow = 2,
        UnKnown = Unknow,
    }

    public enum OnOFFLineState
    {
        Offline = 0,
        Online = 1,
        OnLine = Online,
        ONLINE = Online,
        ON = Online,
        ONOFFLINE_ON_LINE = Online,
        UnKnow = 2,
    }

    /// <summary>
    /// Gauge, absolute, differential and sealed, numbered as the HPC task files store them.
    /// </summary>
    public enum PressureType
    {
        Unknown = -1,
        G = 0,
        GAUGE = G,
        A = 1,
        ABSOLUTE = A,
        D = 2,
        S = 3,
    }

    public static class PressureTypeExtension
    {
        public static string GetContent(this PressureType type)
        {
            return type.ToString();
        }
    }

    public enum PressureModule
    {
        NONE = -1,
        MODULE0 = 0,
        MODULE1 = 1,
        MODULE3 = 3,
    }

    /// <summary>
    /// Integration time of a DAQ reading: Fast about 1 s, Fast100 about 100 ms, Medium4000 about 4 s.
    /// </summary>
    public enum NPLCType
    {
        Fast,
        Fast100,
        Medium4000,
    }

    public enum ApplicationTypes
    {
        Sensor,
        SPRT,
        RTD,
        TC,
        StandardTC,
        Thermistor,
        Transmitter,
        Switch,
        TemperatureField,
        SpaceTemperatureFieldTest,
    }

    public enum CreationFlag
    {
    }

    public enum InstrumentCategory
    {
    }

    public enum CalChannelMode
    {
    }

    public enum RoleType
    {
    }

    public interface IDocumentItem
    {
    }
}
