namespace Selbera.Comm.Devices.Data
{
    /// <summary>Product of the P27 family, from the product key of *IDN?.</summary>
    public enum P27DeviceType
    {
        Unknown,
        HPC840,
        HPC620,
        T7XX,
        HPCK,
        MK7,
        MK7A,
        MK7POST,
        MK7G,
    }

    /// <summary>How MMEMory:DATA writes a file.</summary>
    public enum FileWriteType
    {
        TRUNcate,
        APPend,
    }

    /// <summary>Languages the instrument offers (device names with '-' written '_').</summary>
    public enum MachineLanguages810A
    {
        zh_CN,
        en_US,
    }
}

namespace Selbera.Comm.Devices.HPCPB
{
    public enum RunningTask
    {
    }

    public enum ChannelFunctionType
    {
    }

    public enum ControlStatus
    {
    }
}

namespace Selbera.Comm.Devices.HPCTask
{
    using ProtoBuf;

    public enum TaskResultTypes
    {
        AsFound,
        AsLeft,
    }

    /// <summary>Process data of a tapping test.</summary>
    [ProtoContract]
    public class DITappingTestProcessData : DITestProcessData
    {
    }
}

namespace Selbera.Comm.Devices.DIReferenceStandard
{
    using ProtoBuf;

    /// <summary>Sampling of the reference standard during a measurement.</summary>
    [ProtoContract]
    public class DIStandardInfo
    {
    }
}
