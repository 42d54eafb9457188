using System;
using System.Collections.Generic;
using Selbera.Domain;

namespace Selbera.Comm.Devices.ATCU.Data
{
    /// <summary>
    /// Members take 0, 1, 2 in order, so Unknow is the value of an unset field; inserting a member
    /// shifts the numbers of every member after it.
    /// </summary>
    public enum MachineLanguages
    {
        Unknow,
        zh_CN,
        en_US,
    }

    /// <summary>Result of the self check.</summary>
    public enum CheckStata
    {
        /// <summary>
        /// UnKnown is 0, the value before any check result is set.
        /// </summary>
        UnKnown,
        OK,
        Fault,
    }

    public enum CalibrationStage
    {
        /// <summary>
        /// StageClose is 0 and so the default; StateClose below plays the same part for
        /// CalibrationState.
        /// </summary>
        StageClose,
        StageOne,
        StageTwo,
    }

    public enum CalibrationState
    {
        StateClose,
        StateRuning,
        StateComplete,
        StateError,
    }

    /// <summary>Process data of the temperature controller.</summary>
    public class ControllerRunInfo
    {
        /// <summary>
        /// The text fields ControlMode, MeasureConfiguration and ErrorCode are null until set, and
        /// the numbers start at 0.
        /// </summary>
        public double TickCounter { get; set; }
        public string ControlMode { get; set; }
        public string MeasureConfiguration { get; set; }
        public double Tint0 { get; set; }
        public double Tint1 { get; set; }
        public double Tint2 { get; set; }
        public double Tex { get; set; }
        public double DTex { get; set; }
        public double DTex2 { get; set; }
        public double Tair { get; set; }
        public double Atmos { get; set; }
        public double OL { get; set; }
        public double OH { get; set; }
        public double OH2 { get; set; }
        public double OF { get; set; }
        public double OM { get; set; }
        public double RPM { get; set; }
        public string ErrorCode { get; set; }
        public double V { get; set; }
        public double I { get; set; }
    }

    public class TemperatureTestItem
    {
        public double SetPoint { get; set; }
        public double EXTTemperatureValue { get; set; }
        public double ReferenceTemperatureValue { get; set; }
    }

    public class TemperatureTestData
    {
        /// <summary>
        /// Nothing in this class keeps DataCount equal to DataList.Count, and DataList stays null
        /// until assigned.
        /// </summary>
        public int DataCount { get; set; }
        public List<TemperatureTestItem> DataList { get; set; }
    }

    public class TemperatureCalibrationState
    {
        public CalibrationStage CurrentCalibrationStage { get; set; }
        public CalibrationState CurrentCalibrationState { get; set; }
        public int CurrentCalibrationNumber { get; set; }
        public int CurrentCalibrationSpot { get; set; }
    }

    public class StandardCalibration
    {
        public double point { get; set; }
        public double value { get; set; }
    }

    /// <summary>Calibration by the maker.</summary>
    public class ManufacturerTemperatureCalibrationData
    {
        public Unit NowProjectUnit { get; set; }
        /// <summary>
        /// CalibrationCount is not tied to StandardCalibrations.Count here, and the list is null
        /// until assigned.
        /// </summary>
        public int CalibrationCount { get; set; }
        public List<StandardCalibration> StandardCalibrations { get; set; }
        /// <summary>
        /// Date is DateTime.MinValue until assigned.
        /// </summary>
        public DateTime Date { get; set; }
    }

    public class CalibrationDataItem
    {
        public double CalibrationPoint { get; set; }
        public double ControlTemperatureDifference { get; set; }
        public double kh { get; set; }
        public double kl { get; set; }
    }

    /// <summary>Axial calibration.</summary>
    public class AxialCalibrationData
    {
        public Unit NowProjectUnit { get; set; }
        public double Height { get; set; }
        public double AmbientTemperature { get; set; }
        public int CalibrationCount { get; set; }
        /// <summary>
        /// CalibrationCount above is not tied to CorrectionDatas.Count here.
        /// </summary>
        public List<CalibrationDataItem> CorrectionDatas { get; set; }
        public DateTime Date { get; set; }
    }

    public class TemperatureCalibrationData
    {
        /// <summary>
        /// Either part is null until assigned.
        /// </summary>
        public ManufacturerTemperatureCalibrationData CorrectionData { get; set; }
        public AxialCalibrationData AxialCalibrationDataItem { get; set; }
    }

    public class CalibrationInterfaceDataItem
    {
        public double SetPoint { get; set; }
        public double DifferenceValue { get; set; }
        public double RefTemperature { get; set; }
        public double TgrdTemperature { get; set; }
        public double InternalTemperature { get; set; }
        public double DifferenceTemperature { get; set; }
        public double AmbientTemperature { get; set; }
        public double UpperPower { get; set; }
        public double LowerPower { get; set; }
        public double FanPower { get; set; }
        public double Voltage { get; set; }
        public double ElectricCurrent { get; set; }
    }

    public class CalibrationInterfaceData
    {
        /// <summary>
        /// PointCount is not tied to CalibrationDataList.Count here.
        /// </summary>
        public int PointCount { get; set; }
        public Unit TemUnit { get; set; }
        public List<CalibrationInterfaceDataItem> CalibrationDataList { get; set; }
    }
}
