/*
 * Serves as a WinForms base control for a multi-channel meter, holding chart hosts, display fonts,
 * record flags read from SystemSet and virtual hooks that derived meter controls override. Chart
 * data is drawn by WPF ChartView instances wrapped in ElementHost controls. ChartViewPanel docks
 * the hosts that already hold lines the first time it is read, and RefreshPanelControls later
 * rebuilds and resizes them on the UI thread. UpdateUI moves itself onto the UI thread, then shows
 * the selected value and highlights the selected module through
 * GetSingleModuleUserControlByModuleType, which returns null here, so derived classes must
 * override it for those paths to work. Channel add, remove and update requests are passed on to
 * ChannelPanel's horizontal channel container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Research.DynamicDataDisplay;
using Selbera.Domain.Thermology;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Selbera.DynamicDataDisplay.Controls.Points;
using Selbera.DynamicDataDisplay.Controls.Lines;
using MU = Selbera.Domain.Mechanics.MechanicsUnit;
using Selbera.Domain;
using Selbera.Domain.DataProcessing;
using System.Windows.Media;
using System.Windows.Forms.Integration;
using BrareLia.Model;
using BrareLia.BizLogic;
using Selbera.Domain.Mechanics;
using BrareLia.Forms;
using BrareLia.Controls;
using System.Drawing;
using BrareLia.DataAccess;
using BrareLia.Leak;

namespace BrareLia.Module
{
    //记录多通道的 UC
    public class MultiUcMeterBase : UcMeterBase
    {
        public int lblPressureTop = -1;
        public int btnTop = 0;
        public int lblTemperatureTop = -8;
        public int moveStartX = 0;
        public int moveStartY = 0;

        /// <summary>
        /// Public layout and state values that derived controls read and set; the flags below all
        /// start false.
        /// </summary>
        public int radius = 40;
        public bool IsDragging { get; set; } = false;
        public bool IsPause { get; set; } = false;
        public bool IsLoad { get; set; } = false;
        public bool IsLeakTest { get; set; } = false;
        public bool FlashPara { get; set; } = false;
        /// <summary>
        /// HostHeight is the height in pixels that one chart host receives when hosts are stacked
        /// or docked to fill.
        /// </summary>
        public int ChannelPanelWidth { get; set; } = 400;
        public int HostHeight { get; set; } = 400;
        public double RemoveOldestValueTimespan { get; set; } = 9.8;
        public double RealCurveTimeSpan { get; set; } = 10;
        /// <summary>
        /// A shared Random instance that derived classes can replace; GetBrush does not use it and
        /// seeds its own generator instead.
        /// </summary>
        public virtual Random Random { get; set; } = new Random();
        //Big
        public Font MaxPressureFont { get; set; } = new Font("Calibri", 18, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        //Middle
        public Font MiddlePressureFont { get; set; } = new Font("Calibri", 14, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        //Small
        public Font MinPressureFont { get; set; } = new Font("Calibri", 10.5f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        //Scaled
        public Font ScaledFont { get; set; } = new Font("Calibri", 10.5f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

        //是否记录该项目
        public bool IsRecordTemperature
        {
            get
            {
                // The setting is upper-cased before it is compared, so "true", "True" and "TRUE"
                // all hide the item and make this return false. Any other value, including an
                // empty string, keeps recording on.
                return !SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("TRUE");
            }
        }

        //是否记录该项目
        public bool IsRecordAtm
        {
            get
            {
                // Uses the same case-insensitive "TRUE" test as IsRecordTemperature, applied to
                // the IsAtmHidden setting.
                return !SystemSet.Instance["IsAtmHidden"].ToUpper().Equals("TRUE");
            }
        }

        //是否记录该项目
        public bool IsRecordElectricity
        {
            get
            {
                // Uses the same case-insensitive "TRUE" test as the other record flags, applied to
                // the IsElectricityHidden setting.
                return !SystemSet.Instance["IsElectricityHidden"].ToUpper().Equals("TRUE");
            }
        }

        //判断当前是否被放大标识
        public bool Scaled { get; set; }

        //是否重新收集 主要解决 曲线跟着UTC
        public bool IsRecollect { get; set; }

        //等待连接
        public bool Waitting { get; set; }

        //总的曲线数
        public virtual int TotalCount { get; set; }

        //当前是 哪种单元
        public virtual ModuleType CurrentType { get; set; }

        //压力显示
        public Pressure DisplayPressure { get; set; }
        //温度信息
        public Temperature DisplayTemperature { get; set; }
        //数据集
        public virtual List<TimeAxisLineChartPoint> DataSource { get; set; }

        //主显示 上半部分 30%
        public virtual Panel ExposePanel { get; set; }
        //主显示 下半部分 70%
        public virtual Panel ElementPanel { get; set; }
        //image data 绘图viewPanel
        public virtual Panel ChartViewPanel
        {
            get
            {
                // The panel is filled only while it is still empty, so hosts are docked once and
                // later calls just return it. RefreshPanelControls and ClearPancelControls change
                // its contents after that.
                if(_ChartViewPanel.Controls.Count < 1) 
                {
                    // The pressure chart fills the whole panel at HostHeight whenever it has at
                    // least one line.
                    if (((BrareLia.Forms.ChartView)PressureHost.Child).Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(PressureHost);
                        PressureHost.Height = HostHeight;
                        PressureHost.Dock = DockStyle.Fill;
                    }
                    if (((BrareLia.Forms.ChartView)TemperatureHost.Child).Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(TemperatureHost);
                        // When pressure is also shown, temperature takes the bottom half. For
                        // example, a HostHeight of 400 gives it 200 pixels docked at the bottom,
                        // and the pressure host fills the rest.
                        if (((BrareLia.Forms.ChartView)PressureHost.Child).Lines.Count > 0)
                        {
                            TemperatureHost.Height = HostHeight / 2;
                            TemperatureHost.Dock = DockStyle.Bottom;
                        }
                        else
                        {
                            TemperatureHost.Height = HostHeight;
                            TemperatureHost.Dock = DockStyle.Fill;
                        }
                    }
                    // Humidity, electricity and AC/DC charts each take the bottom half when
                    // pressure or temperature has lines, and fill the panel otherwise. Only the
                    // humidity, electricity and AC/DC hosts have their Child null-checked before
                    // Lines is read.
                    if (((BrareLia.Forms.ChartView)HumidityHost.Child)!=null && ((BrareLia.Forms.ChartView)HumidityHost.Child).Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(HumidityHost);
                        if (((BrareLia.Forms.ChartView)PressureHost.Child).Lines.Count > 0 || ((BrareLia.Forms.ChartView)TemperatureHost.Child).Lines.Count > 0)
                        {
                            HumidityHost.Height = HostHeight / 2;
                            HumidityHost.Dock = DockStyle.Bottom;
                        }
                        else
                        {
                            HumidityHost.Height = HostHeight;
                            HumidityHost.Dock = DockStyle.Fill;
                        }
                    }
                    if (((BrareLia.Forms.ChartView)ElectricityHost.Child) != null && ((BrareLia.Forms.ChartView)ElectricityHost.Child).Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(ElectricityHost);
                        if (((BrareLia.Forms.ChartView)PressureHost.Child).Lines.Count > 0 || ((BrareLia.Forms.ChartView)TemperatureHost.Child).Lines.Count > 0)
                        {
                            ElectricityHost.Height = HostHeight / 2;
                            ElectricityHost.Dock = DockStyle.Bottom;
                        }
                        else
                        {
                            ElectricityHost.Height = HostHeight;
                            ElectricityHost.Dock = DockStyle.Fill;
                        }
                    }
                    // Because each of the extra hosts is sized only against pressure and
                    // temperature, several of them can be docked at the bottom together.
                    if (((BrareLia.Forms.ChartView)ACDCHost.Child) != null && ((BrareLia.Forms.ChartView)ACDCHost.Child).Lines.Count > 0)
                    {
                        _ChartViewPanel.Controls.Add(ACDCHost);
                        if (((BrareLia.Forms.ChartView)PressureHost.Child).Lines.Count > 0 || ((BrareLia.Forms.ChartView)TemperatureHost.Child).Lines.Count > 0)
                        {
                            ACDCHost.Height = HostHeight / 2;
                            ACDCHost.Dock = DockStyle.Bottom;
                        }
                        else
                        {
                            ACDCHost.Height = HostHeight;
                            ACDCHost.Dock = DockStyle.Fill;
                        }
                    }
                }
                return _ChartViewPanel; 
            }
        }
        //最重要的资源 通道信息
        public virtual ChannelPanel ChannelPanel { get; set; } 
        //通道相关

        public LeakSetting LeakSetting { get; set; } = new LeakSetting();
        /// <summary>
        /// LeakSetting and LeakUUTInfo start as fresh instances, so they are never null unless a
        /// caller assigns null.
        /// </summary>
        public LeakUUTInfo LeakUUTInfo { get; set; } = new LeakUUTInfo();
        public virtual UcChannel UcChannel { get; set; }

        /// <summary>
        /// Raised by RefreshMainFormChart with this control as the argument.
        /// </summary>
        public virtual event ChangeModuleDelegate ChangedModule;

        /// <summary>
        /// The int, double and Gauge items match the count, time value and gauge parameters of the
        /// first UpdateUI overload.
        /// </summary>
        public List<Tuple<int, double, Gauge>> PauseCollection { get; set; } = new List<Tuple<int, double, Gauge>>();

        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmUpPSource { get; set; } = new ObservableDataSource<TimeAxisLineChartPoint>();
        public ObservableDataSource<TimeAxisLineChartPoint> GaintChartAlarmDownPSource { get; set; } = new ObservableDataSource<TimeAxisLineChartPoint>();
        
        

        /// <summary>
        /// One ElementHost per chart kind. ChartViewPanel reads each host's Child as a ChartView to
        /// decide whether it has lines to show.
        /// </summary>
        public virtual ElementHost PressureHost { get; set; } = new ElementHost();
        public virtual ElementHost TemperatureHost { get; set; } = new ElementHost();
        public virtual ElementHost HumidityHost { get; set; } = new ElementHost();
        public virtual ElementHost ElectricityHost { get; set; } = new ElementHost();
        public virtual ElementHost ACDCHost { get; set; } = new ElementHost();
        /// <summary>
        /// ElementHosts is the list that RefreshPanelControls adds to the panel. HostList has no
        /// initializer and stays null until it is assigned.
        /// </summary>
        public virtual List<ElementHost> ElementHosts { get; set; } = new List<ElementHost>();
        public virtual List<ElementHost> HostList { get; set; }

        /// <summary>
        /// One ChartView per measurement kind, each built with the true constructor argument.
        /// </summary>
        public virtual BrareLia.Forms.ChartView ChartPressure { get; set; } = new BrareLia.Forms.ChartView(true);
        public virtual BrareLia.Forms.ChartView ChartTemperature { get; set; } = new BrareLia.Forms.ChartView(true);
        public virtual BrareLia.Forms.ChartView ChartHumidity { get; set; } = new BrareLia.Forms.ChartView(true);
        public virtual BrareLia.Forms.ChartView ChartElectricity { get; set; } = new BrareLia.Forms.ChartView(true);
        public virtual BrareLia.Forms.ChartView ChartACDC { get; set; } = new BrareLia.Forms.ChartView(true);
        /// <summary>
        /// Point sources and chart lines are keyed by channel type, so each channel type has at
        /// most one source and one line.
        /// </summary>
        public virtual Dictionary<LogIIChannelType, ObservableDataSource<TimeAxisLineChartPoint>> DicChartPoints { get; set; } = new Dictionary<LogIIChannelType, ObservableDataSource<TimeAxisLineChartPoint>>();
        public virtual Dictionary<LogIIChannelType, TimeAxisLineChartLine<TimeAxisLineChartPoint>> ChartLines { get; set; } = new Dictionary<LogIIChannelType, TimeAxisLineChartLine<TimeAxisLineChartPoint>>();
        
        /// <summary>
        /// Backing panel for ChartViewPanel; hosts are added to it lazily.
        /// </summary>
        private Panel _ChartViewPanel = new Panel();

        private System.ComponentModel.IContainer components = null;

        #region 方法
        /// <summary>
        /// Builds the components container and sets font-based auto scaling.
        /// </summary>
        public MultiUcMeterBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示压力值和单位
        /// </summary>
        /// <param name="showText"></param>
        /// <param name="showAllCurve"></param>
        /// <param name="showAbbrCurve"></param>
        /// <param name="count"></param>
        /// <param name="timeValue"></param>
        /// <param name="pGauge"></param>
        public virtual void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, Gauge pGauge)
        {
        }

        /// <summary>
        /// 断开连接 无数据显示
        /// </summary>
        public virtual void SetNoValueShow()
        { 
            // The base version only logs the meter serial number; derived classes override it to
            // clear their displays.
            LogWrapper.Info(MeterInfo.SN + "_SetNoValueShow");
        }

        /// <summary>
        /// 显示压力值和单位
        /// </summary>
        public virtual void ShowLargeFontPressureValue()
        {
            // Only the selected meter pushes its value to the multi-value display. The value
            // string and unit come from the single-module control for CurrentType, so this throws
            // if that lookup returns null, as the base lookup does.
            if (Selected)
            {
                OnShowMultiValue(this.GetSingleModuleUserControlByModuleType(this.CurrentType).SingleModule.ValueStringShow, this.GetSingleModuleUserControlByModuleType(this.CurrentType).SingleModule.UnitShow, this);
            }
        }

        /// <summary>
        /// 显示压力值和单位
        /// </summary>
        public virtual void ShowLargeFontPressureValue(Gauge pGauge)
        {
            if (Selected)
            {
                // Forwards the gauge's real value, pressure text, value string and target unit,
                // which ShowScaledMarker fills in.
                OnShowUcMeTerValue(pGauge.RealValue, pGauge.RealPressure, pGauge.RealValueString, pGauge.TargetUnit, this);
            }
        }

        public virtual void ShowScaledMarker(Gauge pGauge)
        {
            // A reading factor of 1 with an offset of 0 means the reading is unscaled. Scaled
            // flips, and RefreshBasicInfo runs, only when that state changes, not on every
            // reading.
            if (pGauge.DeviceProfile.ReadingMultiplyingFactory == 1 && pGauge.DeviceProfile.ReadingOffsetValue==0)
            {
                if (Scaled)
                {
                    Scaled = false;
                    RefreshBasicInfo();
                }
            }
            else
            {
                if (!Scaled)
                {
                    Scaled = true;
                    RefreshBasicInfo();
                }
            }
            
            // Starts from a default Pressure, so a gauge with no ATM entry reports that default.
            Pressure pressure = new Pressure();
            //单通道暂时默认采用 大气单位

            if (pGauge.Pressures.ContainsKey(LogIIChannelType.ATM))
            {
                pressure = pGauge.Pressures[LogIIChannelType.ATM];
            }

            // The gauge's display fields are overwritten only when a target unit is already set.
            // TargetUnit is then replaced by the ATM pressure's unit symbol.
            if (pGauge.TargetUnit != null)
            {
                pGauge.RealValue = pressure.Value;
                pGauge.RealPressure = string.Format("{0}:{1}", pressure.Value, pressure.Unit);
                pGauge.RealValueString = pressure.ToString();
                pGauge.TargetUnit = pressure.Unit.Symbol;
            }
        }

        /// <summary>
        /// 当发生断线事件的时候
        /// </summary>
        /// <param name="serialNumber"></param>
        public virtual void RemoveDevice(string serialNumber)
        {
            //断线通知至监测面板
            OnRemoveFun(serialNumber, MeterInfo.PortName);
        }

        /// <summary>
        /// 更新UI
        /// </summary>
        /// <param name="showText"></param>
        /// <param name="showAllCurve"></param>
        /// <param name="showAbbrCurve"></param>
        /// <param name="pGauge"></param>
        public virtual void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, double timeValue, GaugeWithMultiModule pGauge)
        {
          
           // Called from a non-UI thread, this re-enters itself through Invoke with the same
           // arguments and blocks until the UI thread has run it.
           if (this.InvokeRequired)
           {
               this.Invoke(new UpdateMultiUIDelegate(UpdateUI) , showText, showAllCurve, showAbbrCurve, timeValue, pGauge);
           }
           else
           {
            try
            {
             // All display work is skipped while the main form has paused UI updates.
             if (!this.MainForm.PauseUpdateUI)
             {
                 foreach (SingleModuleInformation item in pGauge.DeviceModules)
                 {
                     bool workTip = false;
                     if (item.IsWorking && !LogFlag)
                     {
                         if (!workTip)
                         {
                         }
                     }
                 }
                 // The large-font value is shown only when showText is set. The selected-module
                 // highlight always runs.
                 if (showText)
                 {
                     ShowLargeFontPressureValue();
                 }
                 ShowTheChangeModule();
                 Application.DoEvents();
             }
            }
            catch (Exception ex)
            {
                // Any exception in the update is logged at debug level and swallowed, so one bad
                // reading does not stop later updates.
                LogWrapper.Debug(ex.Message);
            }
           }
            // Runs on both the invoking and the UI-thread paths so pending window messages are
            // processed after each update.
            Application.DoEvents();
        }

        //更新设备状态提示信息
        public virtual void RefreshDeviceStateLable(string state)
        {
        }

        /// <summary>
        /// 当设备处于脱机状态时，需要显示数据
        /// </summary>
        public virtual void SetOfflinValueShow()
        {
            // Offline meters reuse the same selected-only large-value display as live meters.
            ShowLargeFontPressureValue();
        }

        /// <summary>
        /// 当处于独写模式时，只能读取数据，设置参数。
        /// </summary>
        /// <param name="isEnable"></param>
        public virtual void SetThisEnableFales(bool isEnable)
        {
            // Disabling the control disables all of its child controls with it.
            this.Enabled = isEnable;
        }

        //获取控件所有子控件
        public virtual List<Control> GetAllControls(Control basement)
        {
            // Walks the tree depth-first, adding each child before its own descendants. A panel
            // holding A, which holds A1, followed by B, yields A, A1, B.
            List<Control> controls = new List<Control>();
            for (int i = 0; i < basement.Controls.Count; i++)
            {
                controls.Add(basement.Controls[i]);
                if (basement.Controls[i].Controls.Count > 0)
                {
                    controls.AddMany(GetAllControls(basement.Controls[i]));
                }
            }
            return controls;
        }

        public virtual System.Windows.Media.SolidColorBrush GetBrush()
        {
            // Folds the high and low halves of the tick count into a 32-bit seed, so calls made at
            // different times get different colours.
            long tick = DateTime.Now.Ticks;
            Random ran = new Random((int)(tick & 0xFFFFFFFFL) | (int)(tick >> 32));
            // Next(255) returns 0 through 254 for each channel.
            int R = ran.Next(255);
            int G = ran.Next(255);
            int B = ran.Next(255);
            // When red and green together exceed 400, blue is replaced by their excess to keep
            // very bright colours from becoming pale. For example, R=250 and G=200 gives B=50.
            B = (R + G > 400) ? R + G - 400 : B;
            B = (B > 255) ? 255 : B;
            return new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)R, (byte)G, (byte)B));
        }

        /// <summary>
        /// 根据系统设置修改温度
        /// </summary>
        /// <param name="temperature"></param>
        /// <returns></returns>
        public virtual Temperature ConvertTemperature(Temperature temperature)
        {
            // The incoming value is treated as Celsius. Any setting other than "℉" or "K" keeps
            // Celsius, and every result is rounded to 2 places.
            switch (SystemSet.Instance["TemperatureUnit"])
            {
                case "℉":
                    // For example, 25 °C becomes 25 * 9 / 5 + 32 = 77 °F.
                    double t1 = DataConverter.RoundDouble((temperature.Value * 9 / 5) + 32, 2);
                    return new Temperature(t1, TemperatureUnit.F);
                case "K":
                    // For example, 25 °C becomes 298.15 K.
                    double t3 = DataConverter.RoundDouble(temperature.Value + 273.15, 2);
                    return new Temperature (t3, TemperatureUnit.K);
                default:
                    double t4 = DataConverter.RoundDouble(temperature.Value, 2);
                    return new Temperature(t4, TemperatureUnit.C);
            }
        }
       

        /// <summary>
        /// 配置通道
        ///  记录多通道的 添加 删除 通道 处理
        /// </summary>
        public virtual void ChnnelConfigure()
        {
            
        }

        /// <summary>
        /// 重新显示面板的内容
        /// </summary>
        public virtual void RefreshPanelControls(bool isClear = false)
        {
            Action action = () =>
            {
                // Without isClear, only enabled hosts not already in the panel are added, matched
                // by control Name. Hosts with empty or duplicate names can therefore be skipped.
                if (!isClear)
                {
                    foreach (ElementHost itemHost in ElementHosts)
                    {
                        if (itemHost.Enabled)
                        {
                            var c = ChartViewPanel.Controls.Find(itemHost.Name, false);
                            if (c == null || c.Length == 0)
                            {
                                ChartViewPanel.Controls.Add(itemHost);
                            }
                        }
                    }
                }
                else
                {
                    //清空
                    ChartViewPanel.Controls.Clear();
                    // With isClear, the panel is emptied and then refilled with every host in
                    // ElementHosts, whether or not it is enabled.
                    ChartViewPanel.Controls.AddRange(ElementHosts.ToArray());
                }

                // For a panel with positive height, this holds only when it contains exactly one
                // control, which then gets the full panel height.
                if (ChartViewPanel.Controls.Count * ChartViewPanel.Height <= ChartViewPanel.Height && ChartViewPanel.Controls.Count > 0)
                {
                    int h = ChartViewPanel.Height / ChartViewPanel.Controls.Count;
                    foreach (Control item in ChartViewPanel.Controls)
                    {
                        item.Height = h;
                    }
                }
                else
                {
                    // Otherwise every host gets HostHeight and the panel grows to fit them all.
                    // For example, three hosts at 400 make the panel 1200 pixels tall.
                    foreach (Control item in ChartViewPanel.Controls)
                    {
                        item.Height = HostHeight;
                    }
                    ChartViewPanel.Height = ChartViewPanel.Controls.Count * HostHeight;
                }
                ChartViewPanel.PerformLayout();
            };
            // Invoke runs the layout on the UI thread and blocks the caller until it finishes.
            this.Invoke(action);
        }

        /// <summary>
        /// 添加水平通道
        /// </summary>
        /// <param name="channelConfigs"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public virtual void AddChannelHorControl(List<LogIIChannelConfig> channelConfigs, ref Dictionary<string, List<int>> dic)
        {
            // Unlike the remove and update methods, this does not switch threads, so it must be
            // called from the UI thread. The dic argument is passed by reference to the container,
            // which can change it.
            ChannelPanel.ChannelHorControlContainer.AddChannelHorControls(channelConfigs, ref dic);
        }

        /// <summary>
        /// 删除水平通道
        /// </summary>
        /// <param name="cLsit"></param>
        public virtual void RemoveChannelHorControl(List<LogIIChannelConfig> cLsit)
        {
            // Runs the removal on the UI thread through a blocking Invoke.
            Action action = () =>
            {
                ChannelPanel.ChannelHorControlContainer.RemoveChannelHorControls(cLsit);
            };
            this.Invoke(action);
        }

        /// <summary>
        /// 更新水平通道
        /// </summary>
        /// <param name="cLsit"></param>
        public virtual void UpdateChannelHorControl(List<LogIIChannelConfig> cLsit)
        {
            // Runs the update on the UI thread through a blocking Invoke.
            Action action = () =>
            {
                ChannelPanel.ChannelHorControlContainer.UpdateChannelHorControls(cLsit);
            };
            this.Invoke(action);
        }

        /// <summary>
        /// 清空控件
        /// </summary>
        public virtual void ClearPancelControls()
        {
            // Removes the hosts from the panel without disposing them, so ElementHosts can add
            // them again later.
            Action action = () =>
            {
                ChartViewPanel.Controls.Clear(); 
            };
            this.Invoke(action);
        }

        /// <summary>
        /// 显示出当前通道应该在的位置如果被出现变成绿色
        /// </summary>
        public virtual void ShowTheChangeModule()
        {
            // Only the selected meter highlights its module. A null lookup or any other error is
            // logged instead of being thrown.
            if (Selected)
            {
                try
                {
                    this.GetSingleModuleUserControlByModuleType(this.CurrentType).SelectedFormEffect();
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
        }

        //将通道的显示控制添加到FORM的DEINITIAL中
        public virtual void AddSingleControlToForm(SingleModuleUserControl sc)
        {
            // Grows this control by the child's height so the new channel row fits. The control
            // itself is not added here.
            this.Height += sc.Height;
        }

        //将通道的显示控制添加到FORM的constByself中
        public virtual void AddSingleControlToFormInCtors(SingleModuleUserControl sc)
        {
        }

        /// <summary>
        /// Derived classes override this to remove the control for the given module type; the base
        /// method does nothing.
        /// </summary>
        public virtual void DeleteSingleControlFromForm(ModuleType type)
        {
            try
            {
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
        }

        //将通道控件置为无效
        public virtual void SetSingleControlInvalidState(ModuleType type, bool IsWorking)
        {
            try
            {
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
        }

        /// <summary>
        /// Derived classes override this to switch the active module type; the base method does
        /// nothing.
        /// </summary>
        public virtual void ChangeWhitchType(ModuleType type)
        {
        }

        /// <summary>
        /// 根据类型刷新MAINFORM图表
        /// </summary>
        /// <param name="type"></param>
        public virtual void RefreshMainFormChart(ModuleType type)
        {
            // The event fires only when it has subscribers and this meter is selected. The type
            // argument is not used here.
            if (ChangedModule != null && Selected)
            {
                ChangedModule(this);
            }
        }

        /// <summary>
        /// 当设备被放大进行显示的时候
        /// </summary>
        public virtual void ChangeTheViewType()
        {
            // Selecting first makes sure the main form's view change applies to this meter.
            if (!this.Selected)
            {
                SelectMe();
            }
            this.MainForm.ChangeView();
        }        

        //当用户没有选择当前这个设备的时候
        public virtual void NoSelectedModuleControlShow()
        {
            // Applies the unselected look only when this meter is not selected, and logs lookup
            // failures instead of throwing them.
            if (!this.Selected)
            {
                try
                {
                    this.GetSingleModuleUserControlByModuleType(this.CurrentType).NoSelectedFormEffect();
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
        }

        /// <summary>
        /// 根据类型获取控件
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public virtual SingleModuleUserControl GetSingleModuleUserControlByModuleType(ModuleType type)
        {
            // The base version has no modules, so callers that use its result directly must rely
            // on an override.
            return null;
        }
        #endregion

        /// <summary>
        /// Disposes the designer components container before the base class releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the designer components container and scales the control by font.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
