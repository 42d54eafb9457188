/*
 * A base WinForms user control for a single meter, which its subclasses build on. It keeps display
 * state, fonts, chart data sources and four WPF ElementHosts for the pressure, temperature,
 * electricity and atmosphere charts. Reading ChartViewPanel decides which hosts belong in the
 * chart panel for the meter's device type and collapses hidden charts according to SystemSet
 * flags. Most of the virtual hooks are empty or only log here. ShowScaledMarker tracks the scaled
 * state and copies the ATM-channel pressure into the gauge's Real* fields, which
 * ShowLargeFontPressureValue then forwards when the meter is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Forms;
using ConstKit.Windows.Drawing;
using Selbera.Comm.Devices;
using Selbera.Domain.DataProcessing;
using Selbera.Domain.Thermology;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay;
using Selbera.Domain;
using Selbera.Domain.Mechanics;
using BrareLia.Forms;
using BrareLia.BizLogic;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.Model;
using BrareLia.IOComm;
using BrareLia.Leak;
using System.Linq;
using BrareLia.DataAccess;
using System.Windows.Media;
using System.Windows.Ink;

namespace BrareLia.Module
{
    /// <summary>
    /// Subclasses are expected to override the empty virtual hooks below; the base keeps the shared
    /// state and the chart layout.
    /// </summary>
    public class SingleUcMeterBase : UcMeterBase
    {
        /// <summary>
        /// 当前量程图框是否处于缩放状态
        /// </summary>
        public bool Scaled { get; set; }

        /// <summary>
        /// 是否重新采集数据，PGC2W使用
        /// </summary>
        public bool IsRecollect { get; set; }
        
        /// <summary>
        /// A chart counts as recorded unless the IsTemperatureHidden setting is "true" in any
        /// letter case, so an empty or unexpected value leaves the temperature chart shown.
        /// </summary>
        public virtual Boolean IsRecordTemperature()
        {
            SystemSet s = SystemSet.Instance;
            return !s["IsTemperatureHidden"].ToUpper().Equals("TRUE");
        }
        /// <summary>
        /// Same rule as IsRecordTemperature, applied to the IsAtmHidden setting.
        /// </summary>
        public virtual Boolean IsRecordAtm()
        {
            SystemSet s = SystemSet.Instance;
            return !s["IsAtmHidden"].ToUpper().Equals("TRUE");
        }
        /// <summary>
        /// Same rule again, for the IsElectricityHidden setting.
        /// </summary>
        public virtual Boolean IsRecordElectricity()
        {
            SystemSet s = SystemSet.Instance;
            return !s["IsElectricityHidden"].ToUpper().Equals("TRUE");
        }

        /// <summary>
        /// 当前设备是否需要等待启动
        /// PGC/PGC2
        /// </summary>
        public bool Waitting { get; set; }

        /// <summary>
        /// 当前的Gauge
        /// </summary>
        public virtual ModuleType CurrentType { get; set; }

        /// <summary>
        /// 保存新版界面需要显示的压力和温度的值
        /// </summary>
        public Pressure DisplayPressure { get; set; }
        public Temperature DisplayTemperature { get; set; }

        /// <summary>
        /// 压力曲线和温度曲线
        /// </summary>
        public ChartView ChartPressure { get; set; }
        public ChartView ChartTemperature { get; set; }
        public ChartView ChartElectricity { get; set; }
        public ChartView ChartAtm { get; set; }

        /// <summary>
        /// 当前是否处于鼠标拖动状态
        /// </summary>
        public bool IsDragging { get; set; } = false;

        /// <summary>
        /// 是否被暂停状态了
        /// </summary>
        public bool IsPause { get; set; } = false;

        /// <summary>
        /// 当前的压力是否已经被加载过，用于刷新Scale值
        /// </summary>
        public bool IsLoad { get; set; } = false;

        /// <summary>
        /// 处理闪烁问题
        /// </summary>
        public bool FlashPara { get; set; } = false;

        public int ChannelPanelWidth { get; set; } = 400;

        public int HostHeight { get; set; } = 400;

        /// <summary>
        /// 图表X轴可显示最大时间间隔（s）
        /// </summary>
        public double RemoveOldestValueTimespan { get; set; } = 9.8;

        /// <summary>
        /// 实时压力曲线显示的时间间隔
        /// </summary>
        public double RealCurveTimeSpan { get; set; } = 10;

        /// <summary>
        /// The three regular sizes step down from 18 to 14 to 10.5 points; ScaledFont matches the
        /// smallest size but is bold.
        /// </summary>
        public Font MaxPressureFont { get; set; } = new Font("Calibri", 18f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        public Font MiddlePressureFont { get; set; } = new Font("Calibri", 14f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        public Font MinPressureFont { get; set; } = new Font("Calibri", 10.5f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        public Font ScaledFont { get; set; } = new Font("Calibri", 10.5f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

        /// <summary>
        /// 存储Leak设置值
        /// </summary>
        public LeakSetting LeakSetting { get; set; } = new LeakSetting();

        /// <summary>
        /// 存储ULeak被测件信息
        /// </summary>
        public LeakUUTInfo LeakUUTInfo { get; set; } = new LeakUUTInfo();

        /// <summary>
        /// 暂停时记录临时势
        /// </summary>
        public List<System.Tuple<int, double, Gauge>> PauseCollection { get; set; } = new List<System.Tuple<int, double, Gauge>>();

        /// <summary>
        /// 量程图
        /// </summary>
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource { get; set; } = new ObservableDataSource<TimeAxisLineChartPoint>();
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource { get; set; } = new ObservableDataSource<TimeAxisLineChartPoint>();

        /// <summary>
        /// 各种图表
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost ElementPressureHost { get; set; } = new System.Windows.Forms.Integration.ElementHost();
        /// <summary>
        /// Like the pressure host, these hosts exist from construction but join the chart panel
        /// only when the ChartViewPanel getter adds them.
        /// </summary>
        public System.Windows.Forms.Integration.ElementHost ElementTemperatureHost { get; set; } = new System.Windows.Forms.Integration.ElementHost();
        public System.Windows.Forms.Integration.ElementHost ElementElectricityHost { get; set; } = new System.Windows.Forms.Integration.ElementHost();
        public System.Windows.Forms.Integration.ElementHost ElementAtmHost { get; set; } = new System.Windows.Forms.Integration.ElementHost();

        /// <summary>
        /// 图表选项板
        /// </summary>
        private Panel _ChartViewPanel = new Panel();

        /// <summary>
        /// 真正显示Chart的选项板
        /// </summary>
        public Panel ChartViewPanel
        {
            // Every read has side effects: it adds missing hosts, with a Contains check so a host
            // is never added twice, and it resets heights and docking. A hidden chart is not
            // removed. A host that was already added shrinks to 1 pixel, while a host never added
            // stays out of the panel.
            get
            {
                //判断属性是否显示
                if (MeterInfo.DeviceType == DeviceTypeEnum.DPG || MeterInfo.DeviceType == DeviceTypeEnum.DPGW)
                {
                    if (!_ChartViewPanel.Controls.Contains(ElementPressureHost))
                        _ChartViewPanel.Controls.Add(ElementPressureHost);

                    if (!IsRecordTemperature())
                    {
                        // A height of 1 keeps the host in the panel but almost invisible, so the
                        // Fill-docked pressure host takes nearly all of the space.
                        ElementTemperatureHost.Height = 1;
                    }
                    else
                    {
                        if (!_ChartViewPanel.Controls.Contains(ElementTemperatureHost))
                            _ChartViewPanel.Controls.Add(ElementTemperatureHost);
                        ElementTemperatureHost.Height = 150;
                    }

                    // In WinForms the Fill host gets whatever area is left after the Bottom-docked
                    // hosts take their heights, so pressure fills the space above the 150-pixel
                    // temperature strip.
                    ElementPressureHost.Dock = DockStyle.Fill;
                    ElementTemperatureHost.Dock = DockStyle.Bottom;
                }
                else if (MeterInfo.DeviceType == DeviceTypeEnum.DPS_EX)
                {
                    // DPS_EX lays out exactly like DPG/DPGW: pressure fills the panel and
                    // temperature is optional at the bottom.
                    if (!_ChartViewPanel.Controls.Contains(ElementPressureHost))
                        _ChartViewPanel.Controls.Add(ElementPressureHost);

                    if (!IsRecordTemperature())
                    {
                        ElementTemperatureHost.Height = 1;
                    }
                    else
                    {
                        if (!_ChartViewPanel.Controls.Contains(ElementTemperatureHost))
                            _ChartViewPanel.Controls.Add(ElementTemperatureHost);
                        ElementTemperatureHost.Height = 150;
                    }

                    ElementPressureHost.Dock = DockStyle.Fill;
                    ElementTemperatureHost.Dock = DockStyle.Bottom;
                }
                else if (MeterInfo.DeviceType == DeviceTypeEnum.PGC2)
                {
                    if (!_ChartViewPanel.Controls.Contains(ElementPressureHost))
                        _ChartViewPanel.Controls.Add(ElementPressureHost);

                    if (!IsRecordTemperature())
                    {
                        ElementTemperatureHost.Height = 1;
                        ElementAtmHost.Height = 1;
                    }
                    else
                    {
                        if (!_ChartViewPanel.Controls.Contains(ElementTemperatureHost))
                            _ChartViewPanel.Controls.Add(ElementTemperatureHost);
                        ElementTemperatureHost.Height = 150;
                    }

                    // For PGC2 the atmosphere host is decided here on its own setting, whatever
                    // the temperature branch above did to it.
                    if (!IsRecordAtm())
                    {
                        ElementAtmHost.Height = 1;
                    }
                    else
                    {
                        if (!_ChartViewPanel.Controls.Contains(ElementAtmHost))
                            _ChartViewPanel.Controls.Add(ElementAtmHost);
                        ElementAtmHost.Height = 150;
                    }

                    // Short-circuit evaluation means the PGC2Machine cast is read only when
                    // electricity is recorded; a PGC2_S machine then still gets a collapsed
                    // electricity chart.
                    if (!IsRecordElectricity() || (MeterInfo.MachineInstance as PGC2Machine).IsPGC2_S )
                    {
                        ElementElectricityHost.Height = 1;
                    }
                    else
                    {
                        if (!_ChartViewPanel.Controls.Contains(ElementElectricityHost))
                            _ChartViewPanel.Controls.Add(ElementElectricityHost);
                        ElementElectricityHost.Height = 150;
                    }

                    // Several hosts dock to Bottom here. Their vertical stacking follows the order
                    // in which they were added to the panel, not the order of these assignments.
                    ElementPressureHost.Dock = DockStyle.Fill;
                    ElementAtmHost.Dock = DockStyle.Bottom;
                    ElementElectricityHost.Dock = DockStyle.Bottom;
                    ElementTemperatureHost.Dock = DockStyle.Bottom;
                }
                else if (MeterInfo.DeviceType == DeviceTypeEnum.DPG2)
                {
                    if (!_ChartViewPanel.Controls.Contains(ElementPressureHost))
                        _ChartViewPanel.Controls.Add(ElementPressureHost);

                    if (!IsRecordTemperature())
                    {
                        ElementTemperatureHost.Height = 1;
                    }
                    else
                    {
                        if (!_ChartViewPanel.Controls.Contains(ElementTemperatureHost))
                            _ChartViewPanel.Controls.Add(ElementTemperatureHost);
                        ElementTemperatureHost.Height = 150;
                    }

                    if (!IsRecordAtm())
                    {
                        ElementAtmHost.Height = 1;
                    }
                    else
                    {
                        // When the atmosphere chart is enabled but GaugeType starts with "P26",
                        // the host is neither added nor resized, so it keeps whatever state it had
                        // before.
                        if (!MeterInfo.GaugeType.StartsWith("P26"))
                        {
                            if (!_ChartViewPanel.Controls.Contains(ElementAtmHost))
                                _ChartViewPanel.Controls.Add(ElementAtmHost);
                            ElementAtmHost.Height = 150;
                        }
                    }

                    ElementPressureHost.Dock = DockStyle.Fill;
                    ElementAtmHost.Dock = DockStyle.Bottom;
                    ElementTemperatureHost.Dock = DockStyle.Bottom;
                }
                else
                {
                    // Any other device type shows only the pressure chart, filling the panel.
                    if (!_ChartViewPanel.Controls.Contains(ElementPressureHost))
                        _ChartViewPanel.Controls.Add(ElementPressureHost);
                    ElementPressureHost.Dock = DockStyle.Fill;
                }
                //返回选项板
                return _ChartViewPanel;
            }
        }

        /// <summary>
        /// The designer part only creates the component container and sets font-based auto scaling.
        /// </summary>
        public SingleUcMeterBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        public virtual void InitializeUcMeter(Gauge gauge)
        {
        }

        /// <summary>
        /// 用于非UI线程刷新界面有关Gauge的子控件的UI线程
        /// </summary>
        public virtual void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
        }

        /// <summary>
        /// 用于重绘界面是否显示温度
        /// </summary>
        public virtual void RefreshIsHideTemperatureChart()
        {
        }

        /// <summary>
        /// 用于显示界面无数据
        /// </summary>
        public virtual void SetNoValueShow()
        {
            // The base only logs the serial number; subclasses override this to actually clear
            // their displays.
            LogWrapper.Info(MeterInfo.SN + "_SetNoValueShow");
        }

        public virtual void ShowLargeFontPressureValue(Gauge pGauge)
        {
            // Only the selected meter raises the value event. It passes the gauge's Real* fields,
            // which ShowScaledMarker below is one place that writes.
            if (Selected)
            {
                OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }

        }

        /// <summary>
        /// 显示量程图放大标记
        /// </summary>
        /// <param name="pGauge"></param>
        public virtual void ShowScaledMarker(Gauge pGauge)
        {
            //是否需要显示量程图放大标记
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory != 1.0 || pGauge.DeviceProfile.ReadingOffsetValue != 0.0)
            {
                // RefreshBasicInfo runs only when Scaled actually changes. Repeated calls with the
                // same profile therefore do not redraw. For example, a factor of 1.0 with an
                // offset of 0.5 switches Scaled on once, and a later return to 1.0 and 0.0
                // switches it off once.
                if (!Scaled)
                {
                    Scaled = true;
                    RefreshBasicInfo();
                }
            }
            else
            {
                if (Scaled)
                {
                    Scaled = false;
                    RefreshBasicInfo();
                }
            }

            //解决压力值更新方式不同造成的问题
            Pressure pPressure = new Pressure();
            // If the gauge has no ATM channel, the Real* fields are filled from a freshly
            // constructed Pressure instead of keeping older values.
            if (pGauge.Pressures.ContainsKey(LogIIChannelType.ATM))
            {
                pPressure = pGauge.Pressures[LogIIChannelType.ATM];
            }
            pGauge.RealValue = pPressure.Value;
            // RealPressure is built as "value:unit", using the Pressure's value and unit formatted
            // by string.Format.
            pGauge.RealPressure = string.Format("{0}:{1}", pPressure.Value, pPressure.Unit);
            pGauge.RealValueString = pPressure.ToString();
            pGauge.TargetUnit = pPressure.Unit.Symbol;
        }

        /// <summary>
        /// 从Gauge集合移除设备
        /// </summary>
        /// <param name="serialNumber"></param>
        public virtual void RemoveDevice(String serialNumber)
        {
            // Removal is passed on through OnRemoveFun together with this meter's port name, so
            // the handler can tell which connection the serial number belongs to.
            this.OnRemoveFun(serialNumber, MeterInfo.PortName);
        }

        /// <summary>
        /// 刷新设备状态标签
        /// </summary>
        /// <param name="state"></param>
        public virtual void RefreshDeviceStateLable(String state)
        {
        }

        /// <summary>
        /// 控制界面能否是否状态
        /// </summary>
        /// <param name="isEnable"></param>
        public virtual void SetThisEnableFales(Boolean isEnable)
        {
            // Despite the name, this sets Enabled to whatever is passed, so true re-enables the
            // control.
            this.Enabled = isEnable;
        }

        /// <summary>
        /// 获取本界面的所有子控件
        /// 包含子控件的子空间
        /// </summary>
        /// <param name="basement"></param>
        /// <returns></returns>
        public virtual List<System.Windows.Forms.Control> GetAllControls(System.Windows.Forms.Control basement)
        {
            // The walk is depth-first and pre-order, and basement itself is not included. For
            // example, a basement holding A (which contains A1) and then B yields [A, A1, B].
            List<System.Windows.Forms.Control> conList = new List<System.Windows.Forms.Control>();
            for (int i = 0; i < basement.Controls.Count; i++)
            {
                conList.Add(basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0)
                {
                    // The recursion descends only into children that have their own controls, so
                    // leaf controls end the walk on that branch.
                    conList.AddMany(GetAllControls(basement.Controls[i]));
                }
            }
            return conList;
        }

        /// <summary>
        /// 创建一个随机的笔刷
        /// </summary>
        /// <returns></returns>
        public virtual System.Windows.Media.SolidColorBrush GetBrush()
        {
            // The seed ORs the low and high 32 bits of the current tick count. A new Random is
            // seeded on every call, so two calls within the same clock resolution get the same
            // seed and return the same colour.
            long tick = System.DateTime.Now.Ticks;
            System.Random ran = new System.Random((int)(tick & 0xffffffffL) | (int)(tick >> 32));
            // Next(255) returns 0 to 254, so no channel reaches full intensity.
            int a = ran.Next(255);
            int b = ran.Next(255);
            int c = ran.Next(255);
            // When red and green are both bright (their sum is over 400), blue is replaced by the
            // excess. For example, a=230 and b=200 give c=30, which keeps a dark channel in very
            // bright colours. Otherwise the random c is kept.
            c = (((a + b) > 400) ? (a + b - 400) : c);
            c = (c > 255) ? 255 : c;

            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)a, (byte)b, (byte)c));
        }

        /// <summary>
        /// 将温度的值转换为目标单位
        /// </summary>
        /// <returns></returns>
        public virtual Temperature ConvertTemperature(Temperature temperature)
        {
            // The input value is treated as Celsius whatever unit it carries. Only the configured
            // display unit picks the formula, and every branch rounds to 2 decimals.
            switch (SystemSet.Instance["TemperatureUnit"])
            {
                case "℉":
                    // Fahrenheit example: 25 °C gives 25 * 9 / 5 + 32 = 77.
                    double dF = temperature.Value * 9 / 5 + 32;
                    dF = DataConverter.RoundDouble(dF, 2);
                    return new Temperature(dF, TemperatureUnit.F);
                case "K":
                    // Kelvin example: 25 °C gives 298.15.
                    double dK = temperature.Value + 273.15;
                    dK = DataConverter.RoundDouble(dK, 2);
                    return new Temperature(dK, TemperatureUnit.K);
                // Any other setting value, including the Celsius symbol or an empty string, falls
                // here and returns Celsius.
                default:
                    double dC = DataConverter.RoundDouble(temperature.Value, 2);
                    return new Temperature(dC, TemperatureUnit.C);
            }
        }

        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The base class handles the rest, and
            // it is called last so the container goes first.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 初始化窗体Designer支持所需的方法。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
