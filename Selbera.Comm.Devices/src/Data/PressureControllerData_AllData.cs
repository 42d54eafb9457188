using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.APC2.Data;
using Selbera.Domain;
using Selbera.Domain.Electricity;
using Selbera.Domain.Mechanics;

namespace Selbera.Comm.Devices
{
    /// <summary>
    /// All data of a pressure controller: the control state of APC2 (SYSTem:SMI:DATA?) or the
    /// machine data of the P27 family (DIAGnostic:MAChine:PRESsure?).
    /// </summary>
    public struct PressureControllerData_AllData
    {
        /// <summary>
        /// A struct, so assigning or returning it copies the fields. Quantity fields such as
        /// Current, Frequency and Voltage are classes, though, so the copies share those objects.
        /// Its default value leaves every quantity null, every flag false and every number 0.
        /// </summary>
        public Pressure CurrentPressure { get; set; }
        public Pressure TargetPressure { get; set; }
        public PressureControlMode ControlMode { get; set; }
        public PressureStableState StableState { get; set; }
        /// <summary>
        /// A bare number; its unit is kept separately as the text in ElectricalUnit.
        /// </summary>
        public double ElectricalValue { get; set; }
        public string ElectricalUnit { get; set; }
        public SwitchValue SwitchValue { get; set; }
        public bool IsBusy { get; set; }
        public bool IsError { get; set; }
        public Pressure IoUsedRegulationPressure { get; set; }
        public Pressure IoUsedPrepaPressure { get; set; }
        public Pressure IoUsedAirPressure { get; set; }
        public ByteSize UsbDisk { get; set; }
        public ByteSize IoUsedUsbDisk { get; set; }
        public CurrentRange IoOptOption { get; set; }
        public Pressure IoSupplyPressure { get; set; }
        public Frequency IoCpumpFreq { get; set; }
        public Current IoDpumpCurrent { get; set; }
        public Frequency IoDpumpFreq { get; set; }
        public Frequency AirOutValveDuty { get; set; }
        public Pressure IoVacuumPressure { get; set; }
        public Pressure IoAtmosPressure { get; set; }
        public Pressure IoSafetyPressure { get; set; }
        public Value IoTemperature { get; set; }
        public Pressure IoRegPressure { get; set; }
        public Voltage IoBleedValveApp { get; set; }
        public Voltage IoExhaustValveApp { get; set; }
        public Pressure Io24vSensePressure { get; set; }
        public Pressure IoPumpExtModulePressure { get; set; }
        public Voltage IoWorkingVolt { get; set; }
        public Frequency IoWorkingFreq { get; set; }
        public Voltage IoWorkingSourceVolt { get; set; }
        public Current IoWorkingSourceCurrent { get; set; }
        public Current IoWorkingMeasCurrent { get; set; }
        public Voltage IoWorkingSourceVoltage { get; set; }
        public bool IoInternal12vState { get; set; }
        public bool IoPumpBlock { get; set; }
        public bool IoExternal12vState { get; set; }
        public int IoExternalPressureModuleType { get; set; }
        public bool IoIsExistDpumpExt { get; set; }
        public bool IoLeakIsOverflow { get; set; }
        public Pressure IoInternalAtmosPressure { get; set; }
        public bool IsUnderTest { get; set; }
        public double Reserved1 { get; set; }
        public double Reserved2 { get; set; }
        /// <summary>Decimal digits the panel shows.</summary>
        public int PanelDecimalDigits { get; set; }
    }
}
