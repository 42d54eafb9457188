namespace Selbera.Comm.Devices.Interface
{
    // Capability interfaces of the instruments: a device class lists what it can do. No caller
    // works through them, so they carry no members.
    public interface I24VStateChangable { }
    /// <summary>
    /// These interfaces are empty, so they only mark a class. Adding a member to one makes every
    /// class that lists it implement that member.
    /// </summary>
    public interface IAtmosReadable { }
    public interface IBuzzerSettable { }
    public interface IContinuousUploadable { }
    public interface IDevGUIDModifiable { }
    public interface IDevTypeModifiable { }
    public interface IExternalPressureModuleSupportable { }
    public interface IKeyboardLockable { }
    public interface ILanguageModifiable { }
    public interface IManufactureDateModifiable { }
    /// <summary>
    /// The suffix names the item (Switch, V, mA, mV), so a device claims changing to or reading
    /// each item on its own.
    /// </summary>
    public interface IMeasureItemChangable_Switch { }
    public interface IMeasureItemChangable_V { }
    public interface IMeasureItemChangable_mA { }
    public interface IMeasureItemChangable_mV { }
    public interface IMeasureValueReadable { }
    public interface IMeasureValueReadable_Switch { }
    public interface IMeasureValueReadable_V { }
    public interface IMeasureValueReadable_mA { }
    public interface IMeasureValueReadable_mV { }
    public interface IPressureControlModeModifiable { }
    public interface IPressureControlRangeModifiable { }
    public interface IPressureControllerDataReadable_AllData { }
    public interface IPressureControllerDataReadable_PressureData { }
    public interface IPressureMeasurementReadable { }
    public interface IPressureRangeDetailedInfoReadable { }
    public interface IPressureRangeReadable { }
    public interface IPressureSetValueModifiable { }
    public interface IPressureStableStateReadable { }
    public interface IPressureTypeModifiable { }
    public interface IPressureUnitModifiable { }
    public interface IPressureZeroable { }
    public interface IResettable { }
    public interface IRestartable { }
    public interface ISerialNumberModifiable { }
    /// <summary>
    /// Sourcing mA by external power and by inner power are separate interfaces, so a device may
    /// claim one without the other.
    /// </summary>
    public interface ISourceItemChangable_mAByExternalPower { }
    public interface ISourceItemChangable_mAByInnerPower { }
    public interface ISourceValueModifiable_mA { }
    public interface ISupplyPressureMeasurementReadable { }
    public interface ISystemDateTimeModifiable { }
    public interface ITemperatureMeasureValueReadable { }
    public interface IVacuumPressureMeasurementReadable { }
    public interface IVentPressureModifiable { }
    public interface IVentable { }
    public interface IVersionReadable { }
    public interface IVersionStringReadable { }
}
