using System.Collections.Generic;

namespace BrareLia
{
    /// <summary>
    /// Measuring channels of the multi-channel gauges. The number is stored as the channel SN of
    /// a record (ADT760ChannelInfo.SN), so existing values must not change.
    /// </summary>
    public enum LogIIChannelType
    {
        Unknown = 0,
        TCA = 1,
        TCB = 2,
        RTDA = 3,
        RTDB = 4,
        TCA_CJC = 5,
        TCB_CJC = 6,
        DTM = 7,
        EPMA = 8,
        EPMB = 9,
        DPM = 10,
        IPM = 11,
        ATM = 12,
        TEMP = 13,
        EM_ELEC = 14,
        EM_ELES = 15,
        EM_V = 16,
        EM_MV = 17,
        EM_MA = 18,
        EM_HZ = 19,
        EM_PULSE = 20,
        EM_SW = 21,
        ACM = 22,
        EM_HART = 23,
        EMHA = 24,
        EMHB = 25,
        EPM = 26,
        TCA_MV = 27,
        TCB_MV = 28,
        RTDA_OHM = 29,
        RTDB_OHM = 30,
        CH1 = 31,
        CH2 = 32,
        CH3 = 33,
        CH4 = 34,
        CH5 = 35,
        // The gauges of a virtual multi-channel gauge, by position (at most 8).
        VG1 = 36,
        VG2 = 37,
        VG3 = 38,
        VG4 = 39,
        VG5 = 40,
        VG6 = 41,
        VG7 = 42,
        VG8 = 43
    }

    /// <summary>
    /// Names of the exported chart pictures.
    /// </summary>
    public enum LogIIChannelName
    {
        Pressure,
        Temperature
    }

    /// <summary>
    /// Measuring range of one channel as the gauge reports it.
    /// </summary>
    public class LogIIChannelRange
    {
        public double Lower { get; set; }
        public double Upper { get; set; }
        public string Unit { get; set; }

        public override string ToString()
        {
            return string.Format("{0}~{1} {2}", Lower, Upper, Unit);
        }
    }

    /// <summary>
    /// A channel shown in the horizontal channel panel.
    /// </summary>
    public class LogIIChannelConfig
    {
        public LogIIChannelType LogIIChannelType { get; set; }
        public LogIIChannelRange LogIIChannelRange { get; set; }
    }

    /// <summary>
    /// Which records the data manager lists.
    /// </summary>
    public enum GaugeTypeToFind
    {
        All,
        Pressure,
        Virtual
    }

    /// <summary>
    /// Quantity recorded by a virtual gauge.
    /// </summary>
    public enum VGDataType
    {
        Pressure,
        Temperature
    }

    public enum ClientType
    {
    }

    /// <summary>
    /// A machine that carries several measuring modules.
    /// </summary>
    public interface IMultiModule
    {
    }
}
