/*
 * Defines the protobuf-net message tree for one live device snapshot: version and device id, an
 * electric channel, two external pressure channels and one internal pressure channel, atmospheric
 * pressure, power state, the running task and a screen-lock flag. Each channel wraps a BaseData,
 * which pairs a function type with separate pressure, switch and electric payloads. LDValue
 * carries a number together with its unit id and precision. The classes only hold data and do not
 * convert, validate or fill any values.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Selbera.Comm.Data.Common;
namespace Selbera.Comm.Devices.HPCPB
{
    [ProtoContract]
    public class LiveData
    {
        [ProtoMember(1)]
        public string Version { get; set; }

        [ProtoMember(2)]
        public string DeviceID { get; set; }

        [ProtoMember(3)]
        public LivedataChannel Electric { get; set; }

        /// <summary>
        /// Tag 4 is not assigned in this class, so members use tags 1 to 3 and 5 to 11; because
        /// tags identify values in the stream, the existing numbers must stay as they are.
        /// </summary>
        [ProtoMember(5)]
        public LivedataChannel PressureExternalA { get; set; }

        [ProtoMember(6)]
        public LivedataChannel PressureExternalB { get; set; }

        [ProtoMember(7)]
        public LivedataChannel PressureInner { get; set; }

        [ProtoMember(8)]
        public LDValue Atmosphere { get; set; }
        [ProtoMember(9)]
        public PowerInfoData PowInfo { get; set; }

        [ProtoMember(10)]
        public RunningTask RunningTest { get; set; }

        [ProtoMember(11)]
        public bool LockScreen { get; set; }
    }

    [ProtoContract]
    public class LivedataChannel
    {
        /// <summary>
        /// IsEnabled travels separately from Data, so a disabled channel can still carry a payload,
        /// and readers should check the flag before using Data.
        /// </summary>
        [ProtoMember(1)]
        public bool IsEnabled { get; set; }

        [ProtoMember(2)]
        public BaseData Data { get; set; }
    }

    [ProtoContract]
    public class BaseData
    {
        /// <summary>
        /// Type sits beside three payload members, and nothing in this class ties which payload is
        /// set to the value of Type; members left null are not written by protobuf-net.
        /// </summary>
        [ProtoMember(1)]
        public ChannelFunctionType Type { get; set; }
        [ProtoMember(2)]
        public EPBaseData EPBaseData { get; set; }
        [ProtoMember(3)]
        public SwitchData SwitchData { get; set; }
        [ProtoMember(4)]
        public ElectricSData ElectricSData { get; set; }
    }

    [ProtoContract]
    public class EPBaseData
    {
        [ProtoMember(1)]
        public string RangeText { get; set; }

        [ProtoMember(2)]
        public LDValue PV { get; set; }

        [ProtoMember(3)]
        public int IsOverRange { get; set; }

        /// <summary>
        /// 压力输出是否稳定值.
        /// </summary>
        [ProtoMember(4)]
        public bool IsStabled { get; set; }
        [ProtoMember(5)]
        public ElectricMData ElectricMData { get; set; }
        [ProtoMember(6)]
        public HartData HartData { get; set; }
        /// <summary>
        /// Tag 7 is skipped here, so ExtPressureData and IntPressureData use tags 8 and 9.
        /// </summary>
        [ProtoMember(8)]
        public ExtPressureData ExtPressureData { get; set; }
        [ProtoMember(9)]
        public IntPressureData IntPressureData { get; set; }
    }

    [ProtoContract]
    public class SwitchData
    {
        [ProtoMember(1)]
        public string SwitchType { get; set; }
        [ProtoMember(2)]
        public int CurrentStatus { get; set; }
        /// <summary>
        /// The list is created empty, so deserialized switch actions are added to a non-null list.
        /// </summary>
        [ProtoMember(3)]
        public List<LDSwitchAction> Action { get; set; } = new List<LDSwitchAction>();
    }

    [ProtoContract]
    public class ElectricSData
    {
        [ProtoMember(1)]
        public bool IsLoopPowerEnabled { get; set; }
        [ProtoMember(2)]
        public string RangeText { get; set; }
        [ProtoMember(3)]
        public LDValue PV { get; set; }
        [ProtoMember(4)]
        public bool IsScaleEnabled { get; set; }
    }

    [ProtoContract]
    public class ElectricMData
    {
        [ProtoMember(1)]
        public bool IsLoopPowerEnabled { get; set; }
        [ProtoMember(2)]
        public bool IsMaxMinAveEnabled { get; set; }
        [ProtoMember(3)]
        public bool IsScaleEnabled { get; set; }
        /// <summary>
        /// This is a flat list of doubles, and this class fixes neither its length nor where the
        /// minimum, maximum and average sit in it.
        /// </summary>
        [ProtoMember(4)]
        public List<double> MinMaxAveValue { get; set; } = new List<double>();
    }

    [ProtoContract]
    public class ExtPressureData
    {
        [ProtoMember(1)]
        public PressureType PType { get; set; }

        [ProtoMember(2)]
        public string UnitName { get; set; }
    }

    [ProtoContract]
    public class HartData
    {
        [ProtoMember(1)]
        public bool IsConnected { get; set; }
        [ProtoMember(2)]
        public string DevType { get; set; }
        [ProtoMember(3)]
        public string PVUnitName { get; set; }
        [ProtoMember(4)]
        public bool IsLoopPowerEnabled { get; set; }
        /// <summary>
        /// LoopCurrent_Decimals is sent alongside the raw double, and the current itself is not
        /// rounded here.
        /// </summary>
        [ProtoMember(5)]
        public double LoopCurrent { get; set; }
        [ProtoMember(6)]
        public int LoopCurrent_Decimals { get; set; }
    }

    [ProtoContract]
    public class IntPressureData
    {
        [ProtoMember(1)]
        public PressureType PType { get; set; }

        [ProtoMember(2)]
        public ControlStatus Status { get; set; }

        /// <summary>
        /// Setpoint is not clamped to SetpointLimitLower or SetpointLimitUpper here; the limits
        /// only travel alongside it.
        /// </summary>
        [ProtoMember(3)]
        public double Setpoint { get; set; }

        [ProtoMember(4)]
        public double SetpointLimitUpper { get; set; }

        [ProtoMember(5)]
        public double SetpointLimitLower { get; set; }

        [ProtoMember(6)]
        public string UnitName { get; set; }

        [ProtoMember(7)]
        public double StepSize { get; set; }
    }


    [ProtoContract]
    public class LDSwitchAction
    {
        [ProtoMember(1)]
        public int Status { get; set; }
        [ProtoMember(2)]
        public float Value { get; set; }

        /// <summary>
        /// Carries both a numeric unit id and a unit name, whereas LDValue carries only the id.
        /// </summary>
        [ProtoMember(3)]
        public int UnitId { get; set; }
        [ProtoMember(4)]
        public int Decimals { get; set; }
        [ProtoMember(5)]
        public bool IsAbsolutePressureUnit { get; set; }
        [ProtoMember(6)]
        public string UnitName { get; set; }
    }


    /// <summary>
    /// The shared numeric value: a double with its unit id, a decimal-place count and a digit
    /// count. It is used for the atmospheric reading and for the PV of pressure and electric
    /// payloads.
    /// </summary>
    [ProtoContract]
    public class LDValue
    {
        [ProtoMember(1)]
        public double Value { get; set; }

        [ProtoMember(2)]
        public int UnitId { get; set; }

        [ProtoMember(3)]
        public int Value_Decimals { get; set; }
        [ProtoMember(4)]
        public int Digits { get; set; }
    }

    [ProtoContract]
    public class PowerInfoData
    {
        [ProtoMember(1)]
        public int Status { get; set; }

        /// <summary>
        /// Value is unsigned, so it cannot hold a negative number.
        /// </summary>
        [ProtoMember(2)]
        public uint Value { get; set; }
    }
}
