using System.Collections.Generic;
using BrareLia.BizLogic;
using BrareLia.Module;

namespace BrareLia.Model
{
    public delegate void NoParameterDelegate();
    public delegate void SetLogValueDelegate(bool value);
    public delegate void ApplyChartStyleDelegate(bool reset);
    public delegate void RefreshBasicInfoDelegate();
    /// <summary>
    /// This is the single-gauge form; the multi-module form below takes GaugeWithMultiModule and
    /// has no count.
    /// </summary>
    public delegate void UpdateUIDelegate(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge);
    public delegate void UpdateMultiUIDelegate(bool showText, bool showAllCurve, bool showAbbrCurve, double timeValue, GaugeWithMultiModule pGauge);
    public delegate void ShowPressureValueDelegate(string pressure, string unit, UcMeterBase meterControl);
    public delegate void SelectedItemChangedDelegate(UcMeterBase meter);
    public delegate void SelectedItemDeletedDelegate(UcMeterBase meter);
    public delegate void RemoveDeviceDelegate(string serialNumber, string portName);
    public delegate void AddDeviceDelegate(List<Gauge> gauges);
    public delegate void ChangeModuleDelegate(MultiUcMeterBase meter);
    /// <summary>Download progress in percent.</summary>
    public delegate void DataReceivingHandler(double percent);
    /// <summary>
    /// Progress arrives as raw package counts rather than a percent, so any ratio must guard a zero
    /// total.
    /// </summary>
    public delegate void DataReceivingHandlerW(double currentPackageCount, double totalPackageCount);

    public enum ChartStyle
    {
        AutoScale,
        FullScreen
    }

    /// <summary>
    /// Whether a gauge shows its own unit or one the user chose.
    /// </summary>
    public enum PressureUnitType
    {
        Automatic,
        Custom
    }

    /// <summary>
    /// Main window layout.
    /// </summary>
    public enum ViewType
    {
        Device,
        DeviceAndCurve,
        Curve
    }

    /// <summary>
    /// Declares no members, so implementing it only marks a type.
    /// </summary>
    public interface IWithChannelPanel
    {
    }

    /// <summary>
    /// Declares no members, so implementing it only marks a type.
    /// </summary>
    public interface IVirtualGauge
    {
    }
}
