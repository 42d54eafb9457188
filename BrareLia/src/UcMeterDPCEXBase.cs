/*
 * Builds the per-device list of selectable pressure, current and temperature channels. Lets the
 * user pick which ones to plot through a side panel docked to the right, and draws each picked
 * channel as a time line on one of three charts. GetAllChannel produces the list and
 * InitializeSelectChannel hands it to the selector. Each selector change runs
 * SelectedItemDeletedFun, which clears every curve and rebuilds them from the new list.
 * AddChartValue then takes a gauge snapshot per reading and appends one point for each checked
 * channel, keyed by channel type in DicChartPoints. The selectChannelTypes list is the state all
 * of these share, so a channel has a data source only if it was checked when the curves were last
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Media;

using BrareLia.BizLogic;
using BrareLia.Model;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace BrareLia
{
    /// <summary>
    /// Keeps the channel selector and its item list, and fills the pressure, current and
    /// temperature charts from them; the chart, host and panel members it uses come from the base
    /// class.
    /// </summary>
    public class UcMeterDPCEXBase : BrareLia.Module.MultiUcMeterBase, IWithChannelPanel
    {

        #region -- 壓力控制設置 --
        /// <summary>
        /// 選擇類別光棒
        /// </summary>
        public SelectChannelUserControl selectChannelUserControl;
        /// <summary>
        /// 光棒所有項目
        /// </summary>
        public List< SelectChannelType> selectChannelTypes;
        /// <summary>
        /// Must run before ChangeChannelWidth or SelectedItemDeletedFun, since both use
        /// selectChannelUserControl and it is null until this runs.
        /// </summary>
        public void InitializeSelectChannel(DeviceTypeEnum deviceTypeEnum)
        {
            // The list object is handed to the selector, which later passes a list back through
            // SelectChannelChange.
            selectChannelTypes = GetAllChannel(deviceTypeEnum); //壓力控制設置 & 壓力出口設置
            this.selectChannelUserControl = new SelectChannelUserControl(selectChannelTypes); //壓力控制設置 & 壓力出口設置
            // Every selection change from the panel triggers a full rebuild of the curves through
            // SelectedItemDeletedFun.
            this.selectChannelUserControl.SelectChannelChange += SelectedItemDeletedFun;   //壓力控制設置 & 壓力出口設置
            this.selectChannelUserControl.AutoScroll = true; //壓力控制設置 & 壓力出口設置
            this.selectChannelUserControl.AutoScroll = true;     //壓力控制設置
            // 300 is the open width that ChangeChannelWidth tests for and toggles against.
            this.selectChannelUserControl.Width = 300;           //壓力控制設置
            this.selectChannelUserControl.Dock = DockStyle.Right;//壓力控制設置

        }
        /// <summary>
        /// 選擇項目時，Width
        /// </summary>
        public void ChangeChannelWidth()
        {
            // Any failure here, such as a selector that was never created, is logged and
            // swallowed, so the panel simply keeps its current width.
            try
            {
                // Toggles between open (300) and closed (0); any other width, for example 150
                // after a manual resize, is treated as closed and reset to 300.
                if (this.selectChannelUserControl.Width == 300)
                {
                    this.selectChannelUserControl.Width = 0;
                }
                else
                {
                    this.selectChannelUserControl.Width = 300;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 選擇項目後，換頁
        /// </summary>
        public void SelectedItemDeletedFun(List<SelectChannelType> logIIChannelTypes)
        {
            // The new list must be in place before the rebuild, because InitializeCurve reads
            // selectChannelTypes to decide which lines and data sources to create.
            this.selectChannelTypes = logIIChannelTypes;
            // ClearCurve must run before InitializeCurve. InitializeCurve adds to DicChartPoints
            // with Dictionary.Add, which throws on a key that is already present, so skipping the
            // clear would abort the rebuild at the first leftover channel.
            this.ClearCurve();
            // Removing all controls also removes the selector itself, which is why it is added
            // back at the end.
            this.ChartViewPanel.Controls.Clear();
            this.InitializeCurve();

            Panel pan = this.ChartViewPanel;
            this.SelectedItemChangedFun();
            // The selector is collapsed before being re-added, so after a change the panel starts
            // closed and ChangeChannelWidth reopens it.
            this.selectChannelUserControl.Width = 0;
            ChartViewPanel.Controls.Add(this.selectChannelUserControl);
        }

        //控制曲線
        public void InitializeCurve()
        {
            try
            {
                LogWrapper.Info("this.ChartPressure....");
                // Only checked pressure channels get a data source, so later lookups in
                // DicChartPoints succeed only for channels that were checked at build time.
                foreach (var item in selectChannelTypes.Where((x) => x.Checked && x.Pthe == PTEH.P))
                {
                    // The same ObservableDataSource instance is stored in DicChartPoints and bound
                    // to the line, so points added later by AddChartValue show up on the chart
                    // without further wiring.
                    this.DicChartPoints.Add(item.ChannelType,
                        new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartPressure.AddLineGraph(this.DicChartPoints[item.ChannelType],
                                   item.LineColor, 2, item.Text);
                }
                // The chart is assigned to its host even when no pressure channel is checked, so
                // an empty chart is still shown.
                PressureHost.Child = ChartPressure;

                LogWrapper.Info("this.Electricity....");
                // Current channels follow the same pattern on the electricity chart.
                foreach (var Electricity in selectChannelTypes.Where((x) => x.Checked && x.Pthe == PTEH.E))
                {
                    this.DicChartPoints.Add(Electricity.ChannelType,
                        new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartElectricity.AddLineGraph(this.DicChartPoints[Electricity.ChannelType],
                                           Electricity.LineColor, 2, Electricity.Text);
                }
                ElectricityHost.Child = ChartElectricity;

                LogWrapper.Info("this.ChartTemperature....");
                // Temperature channels follow the same pattern on the temperature chart.
                foreach (var item in selectChannelTypes.Where((x) => x.Checked && x.Pthe == PTEH.T))
                {

                    this.DicChartPoints.Add(item.ChannelType,
                        new ObservableDataSource<TimeAxisLineChartPoint>());
                    this.ChartTemperature.AddLineGraph(this.DicChartPoints[item.ChannelType],
                        item.LineColor, 2, item.Text);
                }
                TemperatureHost.Child = ChartTemperature;
            }
            catch (Exception ex)
            {
                // An exception partway through leaves the curves built so far in place and the
                // rest missing; it is only logged.
                LogWrapper.Exception(ex);
            }
        }

        public void AddChartValue(int count, double timeValue, Gauge pGauge)
        {
            // The time is taken once so that every channel gets the same timestamp in a single
            // call.
            DateTime tempNow = new DateTime();
            tempNow = DateTime.Now;
            {
                LogWrapper.Debug("AddChartValue....");

                // Channels whose kind is none of P, E or T keep a null line and a NaN value, so no
                // point is added and no legend text is set for them.
                foreach (var item in selectChannelTypes.Where((x) => x.Checked))
                {
                    TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> line = null;
                    var unit = string.Empty;
                    var currValue = double.NaN;
                    if (item.Pthe == PTEH.P)
                    {
                        // A checked channel that the gauge does not report in this snapshot is
                        // skipped entirely, leaving its line and legend untouched.
                        if (!pGauge.Pressures.ContainsKey(item.ChannelType))
                        {
                            continue;
                        }
                        // The line is found by matching its Name against the item's Text, the same
                        // string given to AddLineGraph in InitializeCurve. If nothing matches, the
                        // unit check and legend update are skipped, but the point is still stored.
                        line = ChartPressure.Lines.FirstOrDefault(x => x.Name == item.Text);
                        unit = pGauge.Pressures[item.ChannelType].Unit.Display;
                        currValue = pGauge.Pressures[item.ChannelType].Value;
                    }
                    else if (item.Pthe == PTEH.E)
                    {
                        if (!pGauge.Electricitys.ContainsKey(item.ChannelType))
                        {
                            continue;
                        }
                        line = ChartElectricity.Lines.FirstOrDefault(x => x.Name == item.Text);
                        unit = pGauge.Electricitys[item.ChannelType].Unit.Display;
                        currValue = pGauge.Electricitys[item.ChannelType].Value;
                    }
                    else if (item.Pthe == PTEH.T)
                    {
                        if (!pGauge.Temperatures.ContainsKey(item.ChannelType))
                        {
                            continue;
                        }
                        line = ChartTemperature.Lines.FirstOrDefault(x => x.Name == item.Text);
                        unit = pGauge.Temperatures[item.ChannelType].Unit.Display;
                        currValue = pGauge.Temperatures[item.ChannelType].Value;
                    }

                    // 圖例為該單位的最後一筆值
                    if (line != null && !String.IsNullOrEmpty(line.LastPointText))
                    {
                        // LastPointText is written below as value, a space, then unit, so index 1
                        // holds the previous unit. For example, if "101.3 kPa" is followed by a
                        // reading in psi, the old history is cleared so that two units are never
                        // mixed on one line.
                        if (line.LastPointText.Split(' ')[1] != unit)
                        {
                            line.DataSource.Collection.Clear();
                        }
                    }

                    // add值
                    var point = new TimeAxisLineChartPoint();
                    point.TimeAt = tempNow;
                    // Elapsed time for every channel kind is measured from the pressure chart's
                    // OriTime, so all three charts share one time origin.
                    point.TimeLong = tempNow - ChartPressure.OriTime;
                    point.YValue = currValue;

                    // NaN and infinite readings are not plotted, but the legend below is still
                    // updated, so it can show text such as "NaN kPa" while the line keeps its last
                    // real point.
                    if (!double.IsInfinity(currValue) && !double.IsNaN(currValue))
                        this.DicChartPoints[item.ChannelType].Collection.Add(point);
                    if (line != null)
                        line.LastPointText = currValue + " " + unit;

                }
            }
        }





        /// <summary>
        /// 要讓使用者可以在壓力控制設定部份選擇要不要顯示該管路曲線，這邊做一個得到所有可以顯示頻道的方法
        /// </summary>
        /// <returns></returns>
        public List<SelectChannelType> GetAllChannel(DeviceTypeEnum deviceTypeEnum)
        {
            // The order of additions sets the order of items in the selector: pressure first, then
            // current, then temperature. Only ATM, IPM and TEMP start checked.
            List<SelectChannelType> returnObj = new List<SelectChannelType>();
            #region 壓力控制
            SelectChannelType atm = new SelectChannelType();
            atm.ChannelType = LogIIChannelType.ATM;
            atm.Checked = true;
            atm.Pthe = PTEH.P;
            // System.Drawing colors are copied component by component into WPF Color values,
            // because the chart lines take the WPF type. The same color can repeat across kinds
            // because each kind is drawn on its own chart.
            atm.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.DarkRed.A,
                                                                    System.Drawing.Color.DarkRed.R,
                                                                    System.Drawing.Color.DarkRed.G,
                                                                    System.Drawing.Color.DarkRed.B);

            // The display text also serves as the line name that AddChartValue matches on, so
            // texts must stay distinct within a chart.
            atm.Text = LangService.Resources["ChartView_Pressure"] + "_" + LangService.Resources["AtmP"];
            returnObj.Add(atm);

            SelectChannelType ePMA = new SelectChannelType();
            ePMA.ChannelType = LogIIChannelType.EPMA;
            ePMA.Checked = false;
            ePMA.Pthe = PTEH.P;
            ePMA.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.DarkOrange.A,
                                                                    System.Drawing.Color.DarkOrange.R,
                                                                    System.Drawing.Color.DarkOrange.G,
                                                                    System.Drawing.Color.DarkOrange.B);
            ePMA.Text = LangService.Resources["ChartView_Pressure"] + "_A";
            returnObj.Add(ePMA);

            SelectChannelType ePMB = new SelectChannelType();
            ePMB.ChannelType = LogIIChannelType.EPMB;
            ePMB.Checked = false;
            ePMB.Pthe = PTEH.P;
            ePMB.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.YellowGreen.A,
                                                                    System.Drawing.Color.YellowGreen.R,
                                                                    System.Drawing.Color.YellowGreen.G,
                                                                    System.Drawing.Color.YellowGreen.B);
            ePMB.Text = LangService.Resources["ChartView_Pressure"] + "_B";
            returnObj.Add(ePMB);
            // DPC devices get no IPM pressure channel; every other device type does.
            if (deviceTypeEnum != DeviceTypeEnum.DPCEX_DPC)  // dpc 沒有以下頻道
            {

                SelectChannelType iPM = new SelectChannelType();
                iPM.ChannelType = LogIIChannelType.IPM;
                iPM.Checked = true;
                iPM.Pthe = PTEH.P;
                iPM.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.DarkGreen.A,
                                                                        System.Drawing.Color.DarkGreen.R,
                                                                        System.Drawing.Color.DarkGreen.G,
                                                                        System.Drawing.Color.DarkGreen.B);
                iPM.Text = LangService.Resources["ChartView_Pressure"] + "_I";
                returnObj.Add(iPM);
            }
          
            SelectChannelType dPM = new SelectChannelType();
            dPM.ChannelType = LogIIChannelType.DPM;
            dPM.Checked = false;
            dPM.Pthe = PTEH.P;
            dPM.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.DarkBlue.A,
                                                                    System.Drawing.Color.DarkBlue.R,
                                                                    System.Drawing.Color.DarkBlue.G,
                                                                    System.Drawing.Color.DarkBlue.B);
            dPM.Text = LangService.Resources["ChartView_Pressure"] + "_D";
            returnObj.Add(dPM);
            #endregion
            #region 電流
            SelectChannelType eM1 = new SelectChannelType();
            eM1.ChannelType = LogIIChannelType.EM_ELEC;
            eM1.Checked = false;
            eM1.Pthe = PTEH.E;
            eM1.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.DarkRed.A,
                                                                    System.Drawing.Color.DarkRed.R,
                                                                    System.Drawing.Color.DarkRed.G,
                                                                    System.Drawing.Color.DarkRed.B);
            eM1.Text = LangService.Resources["ChartView_Electric"] + "_A";
            returnObj.Add(eM1);
            // Only DPC adds the second current channel.
            if (deviceTypeEnum == DeviceTypeEnum.DPCEX_DPC)   // dpc 有以下頻道
            {
                SelectChannelType eMS = new SelectChannelType();
                eMS.ChannelType = LogIIChannelType.EM_ELES;
                eMS.Checked = false;
                eMS.Pthe = PTEH.E;
                eMS.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.Yellow.A,
                                                                        System.Drawing.Color.Yellow.R,
                                                                        System.Drawing.Color.Yellow.G,
                                                                        System.Drawing.Color.Yellow.B);
                eMS.Text = LangService.Resources["ChartView_Electric"] + "_S";
                returnObj.Add(eMS);
            }
            #endregion
            #region 溫度
            SelectChannelType atmt = new SelectChannelType();
            atmt.ChannelType = LogIIChannelType.TEMP;
            atmt.Checked = true;
            atmt.Pthe = PTEH.T;
            atmt.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.DarkRed.A,
                                                                    System.Drawing.Color.DarkRed.R,
                                                                    System.Drawing.Color.DarkRed.G,
                                                                    System.Drawing.Color.DarkRed.B);
            atmt.Text = LangService.Resources["ChartView_Temperature"] + "_" + LangService.Resources["AtmT"];
            returnObj.Add(atmt);

            // Every device type except PGC gets RTDA.
            if (deviceTypeEnum != DeviceTypeEnum.DPCEX_PGC) // pgc 沒有以下頻道
            {
                SelectChannelType rtdA = new SelectChannelType();
                rtdA.ChannelType = LogIIChannelType.RTDA;
                rtdA.Checked = false;
                rtdA.Pthe = PTEH.T;
                rtdA.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.DarkOrange.A,
                                                                        System.Drawing.Color.DarkOrange.R,
                                                                        System.Drawing.Color.DarkOrange.G,
                                                                        System.Drawing.Color.DarkOrange.B);
                rtdA.Text = LangService.Resources["ChartView_Temperature"] + "_RTDA";
                returnObj.Add(rtdA);
            }
            // Counting the whole method: DPC gets 9 channels (six common plus EM_ELES, RTDA and
            // TCA), PTR gets 9 (plus IPM, RTDA and RTDB), PGC gets 7 (plus IPM), and any other
            // type gets 8 (plus IPM and RTDA).
            if (deviceTypeEnum == DeviceTypeEnum.DPCEX_PTR) // ptr 專屬
            {
                SelectChannelType rtdB = new SelectChannelType();
                rtdB.ChannelType = LogIIChannelType.RTDB;
                rtdB.Checked = false;
                rtdB.Pthe = PTEH.T;
                rtdB.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.YellowGreen.A,
                                                                        System.Drawing.Color.YellowGreen.R,
                                                                        System.Drawing.Color.YellowGreen.G,
                                                                        System.Drawing.Color.YellowGreen.B);
                rtdB.Text = LangService.Resources["ChartView_Temperature"] + "_RTDB";
                returnObj.Add(rtdB);
            }
            if (deviceTypeEnum == DeviceTypeEnum.DPCEX_DPC) // dpc 專屬
            {
                SelectChannelType tcA = new SelectChannelType();
                tcA.ChannelType = LogIIChannelType.TCA;
                tcA.Checked = false;
                tcA.Pthe = PTEH.T;
                tcA.LineColor = System.Windows.Media.Color.FromArgb(System.Drawing.Color.Red.A,
                                                                       System.Drawing.Color.Red.R,
                                                                       System.Drawing.Color.Red.G,
                                                                       System.Drawing.Color.Red.B);
                tcA.Text = LangService.Resources["ChartView_Temperature"] + "_TCA";
                returnObj.Add(tcA);
            }


            #endregion
            return returnObj;
        }

        //清曲線
        public void ClearCurve()
        {
            // Resetting the picker's start time here means each curve rebuild starts a fresh
            // collection window.
            DataPickerInstance.StartDateTime = DateTime.Now;
            // The dictionary and the lines are cleared together so that no data source is left
            // without a line, and no line without a source.
            this.DicChartPoints.Clear();
            this.ChartPressure.Lines.Clear();
            this.ChartElectricity.Lines.Clear();
            this.ChartTemperature.Lines.Clear();
        }

        #region CurveScale
        public void InitCurveScale()
        {
            // Scaling runs only once the meter has a real, non-NaN reading.
            if (this.MeterInfo != null && !double.IsNaN(this.MeterInfo.RealValue))
            {
                SetConSTChartTimeScale(true);
            }
        }

        /// <summary>
        /// The refresh argument is not read here.
        /// </summary>
        private void SetConSTChartTimeScale(bool refresh)
        {
            double tempDouble = 1;
            // When the picker has no collect setting of its own, the main form's setting supplies
            // the interval.
            if (DataPickerInstance.CollectSetting == null)
            {
                tempDouble = 0.01666666753590107 * (double)(double)MainForm.CollectSetting.TotalIntervalSeconds;
            }
            else
                tempDouble = 0.01666666753590107 * (double)(double)DataPickerInstance.CollectSetting.TotalIntervalSeconds;
            // A floor of 0.02 applies. An interval of 0 or 1 second gives 0 or about 0.0167, and
            // both become 0.02 before rounding to two decimals.
            if (tempDouble < 0.02) tempDouble = 0.02;

            tempDouble = Math.Round(tempDouble, 2);
        }
        #endregion
        #endregion

    }

}
