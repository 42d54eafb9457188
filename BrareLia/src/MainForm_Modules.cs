  // MainForm_Modules.cs Description
  //   The file implements MainForm with modules.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrareLia.Module;
using BrareLia.Model;
using Selbera.Comm.Core;
using BrareLia.Registeration;
using BrareLia.DataAccess;
using BrareLia.BizLogic;
using Selbera.Comm.Devices.MPC2;
using BrareLia.Controls.VG.Multi;

namespace BrareLia
{
    public partial class MainForm : Form
    {
        #region Events

        /// <summary>
        /// Handles a pressure reading reported by a meter control. It updates the form's pressure,
        /// unit, leak-drop and max/min/average labels, and in curve view also the serial, range and
        /// status boxes. It may be raised off the UI thread, so it first re-enters itself there.
        /// Every label is written whichever meter raised the reading; only the font color depends
        /// on that meter being selected. Any exception is logged and swallowed, so a bad reading
        /// never propagates to the caller.
        /// </summary>
        private void meterControl_ShowPressureValue(string pressure, string unit, UcMeterBase meterControl)
        {
            try
            {
                // Control.Invoke blocks until the UI thread has run this same handler with the
                // same three arguments. That nested call does all the work, and this outer call
                // then returns without entering the else branch.
                if (this.InvokeRequired == true)
                {
                    this.Invoke(new ShowPressureValueDelegate(meterControl_ShowPressureValue), new object[] { pressure, unit, meterControl });
                }
                else
                {

                    double pValue;
                    // Parsing uses the current culture's number format. Text that does not parse,
                    // such as an empty string, skips the leakage-rate update and the drop
                    // calculation, but it is still shown in the labels below.
                    bool isParseOk = double.TryParse(pressure, out pValue);
                    if (isParseOk)
                    {
                        // Each numeric reading goes to UpdatePressureLeakageRate together with its
                        // meter, before any label is touched.
                        UpdatePressureLeakageRate(pValue, meterControl);
                    }

                    //GuageColor
                    if (meterControl._Selected && meterControl.IsNeedShowFontTwinkleColor && lblPressureValue.ForeColor != UcMeterBase.AlarmFontColor)
                    {
                       
                        // Only the selected meter drives the color: the alarm color while it asks
                        // for the twinkle color, the normal color otherwise. Comparing with the
                        // current color first avoids assigning ForeColor on every reading.
                        lblPressureValue.ForeColor = UcMeterBase.AlarmFontColor;
                    }
                    if (meterControl._Selected && (!meterControl.IsNeedShowFontTwinkleColor) && lblPressureValue.ForeColor != UcMeterBase.NoAlarmFontColor)
                    {
                       
                        lblPressureValue.ForeColor = UcMeterBase.NoAlarmFontColor;
                    }

                    Gauge gauge;
                    // The value labels and the drop are rewritten only when the incoming string
                    // differs from the one shown. The comparison is on the raw text, so "1.0" and
                    // "1.00" count as different readings.
                    if (!lblPressureValue.Text.Equals(pressure))
                    {
                        lblPressureValue.Text = pressure;
                        // lblCurrentPValue always mirrors the text just put in lblPressureValue.
                        lblCurrentPValue.Text = pressure;
                        if (testStart && isParseOk)
                        {
                            // The drop is the current value minus dropInitPressureValue, rounded
                            // to two decimals. It is written only while testStart is set and the
                            // text parsed. For example, 98.7654 with a start value of 100 gives
                            // -1.2346, shown as -1.23.
                            lblLeakPressureDrop.Text = Math.Round(pValue - dropInitPressureValue, 2).ToString();
                        }
                        // Fonts are switched by comparing sizes, not font objects. A string longer
                        // than 11 characters, such as "-123456.7890" (12), moves a normal-sized
                        // label to the small font, and 11 or fewer moves a small one back. A label
                        // whose size matches neither font keeps it.
                        float pFontSize = this.lblPressureValue.Font.Size;
                        if (lblPressureValue.Text.Length > 11)
                        {

                            if (pFontSize == this.NormalPressureValueFont.Size)
                            {
                                this.lblPressureValue.Font = this.SmallPressureValueFont;
                            }

                        }
                        else
                        {

                            if (pFontSize == this.SmallPressureValueFont.Size)
                            {
                                this.lblPressureValue.Font = this.NormalPressureValueFont;
                            }
                        }                        
                    }

                    // The unit label is written only when the unit text changes.
                    if (!lblUnit.Text.Equals(unit))
                    {
                        lblUnit.Text = unit;
                    }

                    // The meter's MeterInfo feeds both the curve-view boxes and the fallback
                    // totals at the end.
                    gauge = meterControl.MeterInfo;

                    // The serial, range and status boxes are refreshed per reading only in curve
                    // view. Status shows the localized online text for Online and the offline text
                    // for any other status.
                    if (CurrView == ViewType.Curve)
                    {
                        txtSN.Text = gauge.SN;
                        txtRange.Text = gauge.Range;

                        string s = gauge.Status.ToString();
                        if (gauge.Status == MeterStatus.Online)
                        {
                            s = LangService.Resources["OnlineStatus"];
                        }
                        else
                        {
                            s = LangService.Resources["Offlinestatus"];
                        }
                        txtStatus.Text = s;
                    }

                    // Where the totals come from depends on the concrete meter type, tested in
                    // this order. The T01, RTC, PCB and UTC meters use their selected channel
                    // item, rounded to that channel's Decimal places. The HPC and MPC2 meters use
                    // the preformatted strings of the module for their CurrentType. Any other
                    // meter formats the gauge's own values. When a channel meter has no selected
                    // item, the three labels keep their previous text.
                    if (meterControl is T01Meter)
                    {
                        T01SingleItem item = (meterControl as T01Meter).GetSelectedCommonControl();
                        if (item != null)
                        {
                            // With two arguments these calls resolve to the string overload of
                            // SetTotalLabelFont, so the rounded result is written exactly as
                            // returned.
                            SetTotalLabelFont(lblMaxValue, T01SingleItem.Round(item.MaxValue, item.ChartParaInistance.ChannelItem.Decimal));
                            SetTotalLabelFont(lblMinValue, T01SingleItem.Round(item.MinValue, item.ChartParaInistance.ChannelItem.Decimal));
                            SetTotalLabelFont(lblAvgValue, T01SingleItem.Round(item.AvgValue, item.ChartParaInistance.ChannelItem.Decimal));
                        }
                    }
                    else if (meterControl is RTCMeter)
                    {
                        RTCSingleItem item = (meterControl as RTCMeter).GetSelectedCommonControl();
                        if (item != null)
                        {
                            SetTotalLabelFont(lblMaxValue, RTCSingleItem.Round(item.MaxValue, item.ChartParaInistance.ChannelItem.Decimal));
                            SetTotalLabelFont(lblMinValue, RTCSingleItem.Round(item.MinValue, item.ChartParaInistance.ChannelItem.Decimal));
                            SetTotalLabelFont(lblAvgValue, RTCSingleItem.Round(item.AvgValue, item.ChartParaInistance.ChannelItem.Decimal));
                        }
                    }
                    else if (meterControl is PCBMeter)
                    {
                        PCBSingleItem item = (meterControl as PCBMeter).GetSelectedCommonControl();
                        if (item != null)
                        {
                            SetTotalLabelFont(lblMaxValue, PCBSingleItem.Round(item.MaxValue, item.ChartParaInistance.ChannelItem.Decimal));
                            SetTotalLabelFont(lblMinValue, PCBSingleItem.Round(item.MinValue, item.ChartParaInistance.ChannelItem.Decimal));
                            SetTotalLabelFont(lblAvgValue, PCBSingleItem.Round(item.AvgValue, item.ChartParaInistance.ChannelItem.Decimal));
                        }
                    }
                    else if (meterControl is UTCMeter)
                    {
                        UTCSingleItem item = (meterControl as UTCMeter).GetSelectedCommonControl();
                        if (item != null)
                        {
                            SetTotalLabelFont(lblMaxValue, UTCSingleItem.Round(item.MaxValue, item.ChartParaInistance.ChannelItem.Decimal));
                            SetTotalLabelFont(lblMinValue, UTCSingleItem.Round(item.MinValue, item.ChartParaInistance.ChannelItem.Decimal));
                            SetTotalLabelFont(lblAvgValue, UTCSingleItem.Round(item.AvgValue, item.ChartParaInistance.ChannelItem.Decimal));
                        }
                    }
                    else if (meterControl is UcMeterHPC)
                    {
                        // The module control is looked up by the meter's CurrentType, and its
                        // SingleModule supplies already formatted text. A null SingleModule leaves
                        // the labels unchanged; a null lookup result throws here and ends in the
                        // catch below.
                        SingleModuleInformation tagV = (meterControl as UcMeterHPC).GetSingleModuleUserControlByModuleType((meterControl as UcMeterHPC).CurrentType).SingleModule;
                        if (tagV != null)
                        {
                            SetTotalLabelFont(lblMaxValue, tagV.MaxValueString);
                            SetTotalLabelFont(lblMinValue, tagV.MinValueString);
                            SetTotalLabelFont(lblAvgValue, tagV.AvgValueString);
                        }
                    }
                    else if (meterControl is UcMeterMPC2)
                    {
                        SingleModuleInformation tagV = (meterControl as UcMeterMPC2).GetSingleModuleUserControlByModuleType((meterControl as UcMeterMPC2).CurrentType).SingleModule;
                        if (tagV != null)
                        {
                            SetTotalLabelFont(lblMaxValue, tagV.MaxValueString);
                            SetTotalLabelFont(lblMinValue, tagV.MinValueString);
                            SetTotalLabelFont(lblAvgValue, tagV.AvgValueString);
                        }
                    }
                    else
                    {
                        // For other meters, raw doubles from MeterInfo go to the overload that
                        // formats them in the meter's target unit and blanks NaN.
                        SetTotalLabelFont(lblMaxValue, meterControl, gauge.MaxValue);
                        SetTotalLabelFont(lblMinValue, meterControl, gauge.MinValue);
                        SetTotalLabelFont(lblAvgValue, meterControl, gauge.AvgValue);
                    }

                }
            }
            catch (Exception ex)
            {
                // A failure at any step is logged and dropped. Labels written before the failing
                // step keep their new values.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Writes a gauge value into a totals label. The font is chosen from the text already on
        /// the label, before the new value is written, so the size follows the previous value's
        /// length.
        /// </summary>
        private void SetTotalLabelFont(Label label, UcMeterBase meterControl, double value)
        {
            float pFontSize = label.Font.Size;
            // More than 10 characters switches a normal-sized label to the small font, and 1 to 10
            // switches a small one back. An empty label, such as one blanked for NaN, keeps
            // whatever font it has.
            if (label.Text.Length > 10)
            {

                if (pFontSize == this.NormalTotalFont.Size)
                {
                    label.Font = SmallTotalFont;
                }

            }
            else if (label.Text.Length > 0)
            {
                if (pFontSize == this.SmallTotalFont.Size)
                {
                    label.Font = NormalTotalFont;
                }
            }

           
            // NaN shows as an empty label. Any other value is rendered by
            // MeterInfo.FormatPressureString in MeterInfo.TargetUnit.
            if (Double.IsNaN(value))
            {
                label.Text = "";
            }
            else
            {
                label.Text = meterControl.MeterInfo.FormatPressureString(value, meterControl.MeterInfo.TargetUnit);
            }
        }

        /// <summary>
        /// Applies the same font rule as the overload above, again based on the label's previous
        /// text. The string is written as given, so callers pass text that is already rounded or
        /// formatted.
        /// </summary>
        private void SetTotalLabelFont(Label label, string value)
        {
            float pFontSize = label.Font.Size;
            if (label.Text.Length > 10)
            {

                if (pFontSize == this.NormalTotalFont.Size)
                {
                    label.Font = SmallTotalFont;
                }

            }
            else if (label.Text.Length > 0)
            {
                if (pFontSize == this.SmallTotalFont.Size)
                {
                    label.Font = NormalTotalFont;
                }
            }

            label.Text = value;
        }

        /// <summary>
        /// Runs when a meter is chosen. It marks exactly the given meter as selected among the
        /// meter panel's controls, then sets up the chart area, the top PD panel and the totals
        /// panel for the meter's type. Finally it shows the meter's serial, range and status.
        /// </summary>
        private void meterControl_SelectedItemChanged(UcMeterBase meter)
        {
            #region Set meters select
            // The foreach casts every child of meterPanel to UcMeterBase, so the panel must hold
            // only meter controls. Any other child throws InvalidCastException, which this method
            // does not catch.
            foreach (UcMeterBase meterControl in meterPanel.Controls)
            {
                if (meterControl.Equals(meter))
                {
                    // HPC and MPC2 meters also switch their module display: the chosen one shows
                    // its changed module, and every other one shows its unselected view.
                    meterControl.Selected = true;
                    if (meterControl is UcMeterHPC)
                    {
                        (meterControl as UcMeterHPC).ShowTheChangeModule();
                    }
                    else if (meterControl is UcMeterMPC2)
                    {
                        (meterControl as UcMeterMPC2).ShowTheChangeModule();
                    }
                }
                else
                {
                    meterControl.Selected = false;
                    if (meterControl is UcMeterHPC)
                    {
                        (meterControl as UcMeterHPC).NoSelectedModuleControlShow();
                    }
                    else if (meterControl is UcMeterMPC2)
                    {
                        (meterControl as UcMeterMPC2).NoSelectedModuleControlShow();
                    }
                }
            }
            #endregion
            // Branches use is tests, so order matters: a meter matching an earlier branch never
            // reaches a later one, and SingleUcMeterBase and MultiUcMeterBase near the end catch
            // subclasses not named before them. Each typed branch hides the chart X title, shows
            // the top PD panel only for a selected meter in leak-test mode, and leaves that panel
            // unchanged for an unselected meter.
            if (meter is UcMeterDPG)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                // This first group, DPG through MPC2, shows the totals panel. Every later typed
                // branch hides it.
                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }

                // The overload is chosen at compile time from the static type of the cast, not
                // from the meter's runtime type.
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPG);
            }
            else if (meter is UcMeterDPSEX)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPSEX);
            }
            else if (meter is UcMeterPGC)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterPGC);
            }
            else if (meter is UcMeterDPGW)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPGW);
            }
            else if (meter is VGUcMeter)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as VGUcMeter);
            }
            else if (meter is UcMeterAPC2)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterAPC2);
            }
            else if (meter is UcMeterPGC2)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterPGC2);
            }
            else if (meter is UcMeterDPG2)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPG2);
            }
            else if (meter is UcMeterMPC)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterMPC);
            }
            else if (meter is UcMeterMPC2)
            {
                this.HideT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(true);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterMPC2);
            }
            else if (meter is UcMeterHPC)
            {
                this.HideT02ChannelsIfNeed();

                 //single temperature channel
                this.lblChartXTitle.Visible = false;

                 // From HPC onward the totals panel is hidden at this point. The T01, UTC, RTC and
                 // PCB chart switches called afterwards may show it again when a channel item is
                 // selected.
                 IsShowTotalValuePanel(false);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterHPC);
            }
            else if (meter is UTCMeter)
            {
                this.HideT02ChannelsIfNeed();
                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(false);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UTCMeter);
            }
            else if (meter is RTCMeter)
            {
                this.HideT02ChannelsIfNeed();
                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(false);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as RTCMeter);
            }
            else if (meter is PCBMeter)
            {
                this.HideT02ChannelsIfNeed();
                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(false);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as PCBMeter);
            }
            else if (meter is T01Meter)
            {
                this.HideT02ChannelsIfNeed();
                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(false);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as T01Meter);
            }
            else if (meter is T02Meter)
            {
                // T02 is the only branch that shows the T02 channels; every other branch calls
                // HideT02ChannelsIfNeed.
                ShowT02ChannelsIfNeed();

                //single temperature channel
                this.lblChartXTitle.Visible = false;

                IsShowTotalValuePanel(false);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as T02Meter);
            }
            else if (meter is UcMeterDDT)
            {
                //single temperature channel
                this.HideT02ChannelsIfNeed();

                this.lblChartXTitle.Visible = false;

                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();  
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                
                IsShowTotalValuePanel(false);
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDDT);
            }
            else if (meter is UcMeterDPC2)
            {
                //single temperature channel
                this.HideT02ChannelsIfNeed();

                this.lblChartXTitle.Visible = false;

                // This hides the totals panel whether or not the meter is selected.
                IsShowTotalValuePanel(false);
                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                    IsShowTotalValuePanel(false); //20160624 dpc2发现明明有数据的试验,但是没有显示
                }
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPC2);
            }
            else if (meter is UcMeterDPCEX_PTR)
            {
                //single temperature channel
                this.HideT02ChannelsIfNeed();

                this.lblChartXTitle.Visible = false;

                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                IsShowTotalValuePanel(false); 
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPCEX_PTR);
            }
            else if (meter is UcMeterDPCEX_PGC)
            {
                //single temperature channel
                this.HideT02ChannelsIfNeed();

                this.lblChartXTitle.Visible = false;

                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                IsShowTotalValuePanel(false); 
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPCEX_PGC);
            }
            else if (meter is UcMeterDPCEX_DPC)
            {
                //single temperature channel
                this.HideT02ChannelsIfNeed();

                this.lblChartXTitle.Visible = false;

                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                IsShowTotalValuePanel(false); 
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPCEX_DPC);
            }
            else if (meter is SingleUcMeterBase)
            {
                //single temperature channel
                this.HideT02ChannelsIfNeed();

                this.lblChartXTitle.Visible = false;

                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                IsShowTotalValuePanel(false); 
                meterControl_ChangeModuleToChangeGaintChart(meter as SingleUcMeterBase);
            }
            else if (meter is MultiUcMeterBase)
            {
                //single temperature channel
                this.HideT02ChannelsIfNeed();

                this.lblChartXTitle.Visible = false;

                if (meter.Selected)
                {
                    if (meter.IsLeakTest)
                    {
                        SetTopPDpanelShow();
                    }
                    else
                    {
                        SetTopPDpanelHide();
                    }
                }
                IsShowTotalValuePanel(false);
                meterControl_ChangeModuleToChangeGaintChart(meter as MultiUcMeterBase);
            }
            else
            {
                // Handles a meter that matches none of the types above. It hides the T02 channels,
                // sets the chart X title text from the IsTemperatureHidden setting, and hides the
                // PD panel whatever the meter's state. It does not switch the chart or change the
                // totals panel.
                this.HideT02ChannelsIfNeed();
                // ToUpper makes "true", "True" and "TRUE" all choose the title without
                // temperature; any other value chooses the temperature title.
                if (SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("TRUE"))
                {
                    lblChartXTitle.Text = LangService.Resources["ChartView_HorizontialTitle"];
                }
                else
                {
                    lblChartXTitle.Text = LangService.Resources["ChartView_HorizontialTitle_Temperature"];
                }
                SetTopPDpanelHide();
            }

            // In the Promotion and TrialDemo deploy versions the demo label is raised last, so it
            // stays above whichever chart was just brought to front.
            if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
            // Serial, range and status come from the newly selected meter's MeterInfo. The raw
            // status enum text written first is always replaced by the localized online or offline
            // text.
            this.txtSN.Text = meter.MeterInfo.SN;
            this.txtRange.Text = meter.MeterInfo.Range;
            string s = meter.MeterInfo.Status.ToString();
            this.txtStatus.Text = s;
            if (meter.MeterInfo.Status == MeterStatus.Online)
            {
                txtStatus.Text = LangService.Resources["OnlineStatus"];
            }
            else
            {
                txtStatus.Text = LangService.Resources["Offlinestatus"];
            }
        }

        /// <summary>
        /// Shows a single-channel meter's ChartViewPanel. Charts are stacked children of pnlChart,
        /// all docked Fill, and the one on screen is whichever was brought to front last.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(SingleUcMeterBase meter)
        {
            bool find = false;
            // The scan runs over the whole collection without stopping. The matching panel is made
            // to fill and is raised.
            foreach (Control control in this.pnlChart.Controls)
            {
                if (control.Equals((meter as SingleUcMeterBase).ChartViewPanel))
                {
                    find = true;

                    if (!(control.Dock == DockStyle.Fill))
                        control.Dock = DockStyle.Fill;
                    control.BringToFront();
                }
            }
            // A panel not yet in pnlChart is added. Every child, old or new, is then set to Fill
            // so all stacked charts share the same bounds before the new one is raised.
            if (!find)
            {
                this.pnlChart.Controls.Add(meter.ChartViewPanel);

                meter.ChartViewPanel.Dock = DockStyle.Fill;

                foreach (Control control in this.pnlChart.Controls)
                {
                    if (!(control.Dock == DockStyle.Fill))
                        control.Dock = DockStyle.Fill;
                }
                meter.ChartViewPanel.BringToFront();
            }

            // The demo label is raised after the chart, so the chart's BringToFront does not hide
            // it.
            if(DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// Routes a multi-channel meter to the overload for its concrete type, testing in the order
        /// shown. A MultiUcMeterBase of a type not listed here is not shown at all.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(MultiUcMeterBase meter)
        {
            if (meter is UcMeterHPC)
            {
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterHPC);
            }
            else if (meter is UcMeterMPC2)
            {
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterMPC2);
            }
            else if (meter is UcMeterDDT)
            {
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDDT);
            }
            else if (meter is UcMeterDPC2)
            {
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPC2);
            }
            else if (meter is UcMeterDPCEX_PGC)
            {
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPCEX_PGC);
            }
            else if (meter is UcMeterDPCEX_DPC)
            {
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPCEX_DPC);
            }
            else if (meter is UcMeterDPCEX_PTR)
            {
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterDPCEX_PTR);
            }

            else if (meter is VirtualMultiUcMeter)
            {
                meterControl_ChangeModuleToChangeGaintChart(meter as VirtualMultiUcMeter);
            }
            else if (meter is UcMeterPPI)
            {
                meterControl_ChangeModuleToChangeGaintChart(meter as UcMeterPPI);
            }
        }

        /// <summary>
        /// Shows an HPC meter's ModuleChartHost in pnlChart, sets the plain localized X title, and
        /// collapses ChartViewTPanel to zero height.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(UcMeterHPC meter)
        {
            lblChartXTitle.Text = LangService.Resources["ChartView_HorizontialTitle"];

            this.ChartViewTPanel.Height = 0;
            #region Create after start & stop FATS
            // When JustAlive is set, the host is added through Invoke, which runs the delegate on
            // the UI thread and waits for it. The scan below then finds the host and returns
            // early.
            if (meter.JustAlive)
            {

                this.Invoke(new MethodInvoker(() =>
                {
                    pnlChart.Controls.Add(meter.ModuleChartHost);

                    meter.ModuleChartHost.Dock = DockStyle.Fill;
                    meter.ModuleChartHost.BringToFront();
                }));

            }
            #endregion
            // Once the host is found it is docked, raised, and covered by the demo label where
            // needed, and the method returns. The code after the loop therefore runs only when the
            // host was not yet in pnlChart.
            bool find = false;
            foreach (Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ModuleChartHost))
                {
                    find = true;

                    control.Dock = DockStyle.Fill;
                    control.BringToFront();

                    if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                    {
                        this.lblDemo.BringToFront();
                    }
                    return;
                }
            }
            if (!find)
            {
                // The host is added before the null check; docking and raising happen only for a
                // non-null host.
                this.pnlChart.Controls.Add(meter.ModuleChartHost);

                if (meter.ModuleChartHost != null)
                {
                    meter.ModuleChartHost.Dock = DockStyle.Fill;
                    meter.ModuleChartHost.BringToFront();
                }
            }
            if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// Follows the same steps as the HPC overload, for an MPC2 meter's ModuleChartHost,
        /// including the early return once the host is found.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(UcMeterMPC2 meter)
        {
            lblChartXTitle.Text = LangService.Resources["ChartView_HorizontialTitle"];

            this.ChartViewTPanel.Height = 0;
            #region Create after start & stop FATS
            if (meter.JustAlive)
            {

                this.Invoke(new MethodInvoker(() =>
                {
                    pnlChart.Controls.Add(meter.ModuleChartHost);

                    meter.ModuleChartHost.Dock = DockStyle.Fill;
                    meter.ModuleChartHost.BringToFront();
                }));

            }
            #endregion
            bool find = false;
            foreach (Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ModuleChartHost))
                {
                    find = true;

                    control.Dock = DockStyle.Fill;
                    control.BringToFront();

                    if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                    {
                        this.lblDemo.BringToFront();
                    }
                    return;
                }
            }
            if (!find)
            {
                this.pnlChart.Controls.Add(meter.ModuleChartHost);

                if (meter.ModuleChartHost != null)
                {
                    meter.ModuleChartHost.Dock = DockStyle.Fill;
                    meter.ModuleChartHost.BringToFront();
                }
            }
            if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// Shows a T01 meter's ExposedHost in pnlChart. The X title is hidden unless
        /// isSet760ShowTemperatureCahrtShow is set; when it is set, the title's visibility is left
        /// unchanged.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(T01Meter meter)
        {
            if (!isSet760ShowTemperatureCahrtShow)
            {
                lblChartXTitle.Visible = false;
            }
            // Collapses ChartViewTPanel so the T01 host gets the chart area.
            this.ChartViewTPanel.Height = 0;
            bool find = false;
            // A host already in pnlChart is docked to fill and raised, and the scan stops there.
            foreach (Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ExposedHost))
                {
                    control.Dock = DockStyle.Fill;
                    control.BringToFront();

                    if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                        lblDemo.BringToFront();
                    break;
                }
            }
            if (!find)
            {
                // Adds ExposedHost to pnlChart, docks it to fill and raises it over the other
                // stacked charts.
                this.pnlChart.Controls.Add(meter.ExposedHost);

                meter.ExposedHost.Dock = DockStyle.Fill;
                meter.ExposedHost.BringToFront();
            }

            // The totals panel is shown only while the meter has a selected channel item, because
            // meterControl_ShowPressureValue fills the totals only from that item. This runs after
            // the selection handler's IsShowTotalValuePanel(false), so this result is the one that
            // stands.
            IsShowTotalValuePanel(meter.GetSelectedCommonControl() != null);
            if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// Shows a T02 meter's ExposePanel in the collapsed chart area. The totals panel is always
        /// hidden for this meter.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(T02Meter meter)
        {
            this.ChartViewTPanel.Height = 0;
            bool find = false;
            foreach (Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ExposePanel))
                {
                    control.Dock = DockStyle.Fill;
                    control.BringToFront();

                    if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                    {
                        this.lblDemo.BringToFront();
                    }
                    break;
                }
            }
            if (!find)
            {
                // Adds ExposePanel, docks it to fill and raises it above the other charts.
                this.pnlChart.Controls.Add(meter.ExposePanel);

                meter.ExposePanel.Dock = DockStyle.Fill;
                meter.ExposePanel.BringToFront();
            }
            IsShowTotalValuePanel(false);
            if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
            {
                this.lblDemo.BringToFront();
            }
        }

        /// <summary>
        /// Shows a UTC meter's ExposedHost the same way as for T01, without touching the X title.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(UTCMeter meter)
        {
            this.ChartViewTPanel.Height = 0;
            bool find = false;
            foreach (Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ExposedHost))
                {
                    control.Dock = DockStyle.Fill;
                    control.BringToFront();

                    if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                        lblDemo.BringToFront();
                    break;
                }
            }
            if (!find)
            {
                this.pnlChart.Controls.Add(meter.ExposedHost);

                meter.ExposedHost.Dock = DockStyle.Fill;
                meter.ExposedHost.BringToFront();
            }

            // Totals are shown only when the UTC meter has a selected channel item, which
            // overrides the hide done by the selection handler.
            IsShowTotalValuePanel(meter.GetSelectedCommonControl() != null);
            if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                lblDemo.BringToFront();
        }

        /// <summary>
        /// Shows an RTC meter's ExposedHost in the collapsed chart area and raises it over the
        /// stacked charts.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(RTCMeter meter)
        {
            this.ChartViewTPanel.Height = 0;
            bool find = false;
            foreach (Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ExposedHost))
                {
                    control.Dock = DockStyle.Fill;
                    control.BringToFront();

                    if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                        lblDemo.BringToFront();
                    break;
                }
            }
            if (!find)
            {
                this.pnlChart.Controls.Add(meter.ExposedHost);

                meter.ExposedHost.Dock = DockStyle.Fill;
                meter.ExposedHost.BringToFront();
            }

            // The totals panel follows whether the RTC meter has a selected channel item.
            IsShowTotalValuePanel(meter.GetSelectedCommonControl() != null);
            if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                lblDemo.BringToFront();
        }

        /// <summary>
        /// Shows a PCB meter's ExposedHost in the collapsed chart area and raises it over the
        /// stacked charts.
        /// </summary>
        private void meterControl_ChangeModuleToChangeGaintChart(PCBMeter meter)
        {
            this.ChartViewTPanel.Height = 0;
            bool find = false;
            foreach (Control control in this.pnlChart.Controls)
            {
                if (control.Equals(meter.ExposedHost))
                {
                    control.Dock = DockStyle.Fill;
                    control.BringToFront();

                    if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                        lblDemo.BringToFront();
                    break;
                }
            }
            if (!find)
            {
                this.pnlChart.Controls.Add(meter.ExposedHost);

                meter.ExposedHost.Dock = DockStyle.Fill;
                meter.ExposedHost.BringToFront();
            }

            // The totals panel follows whether the PCB meter has a selected channel item; the demo
            // label is raised after it.
            IsShowTotalValuePanel(meter.GetSelectedCommonControl() != null);
            if (DeployVersion == DeployVersionEnum.Promotion || DeployVersion == DeployVersionEnum.TrialDemo)
                lblDemo.BringToFront();
        }
        #endregion
    }
}
