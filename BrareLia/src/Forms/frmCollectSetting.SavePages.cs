/*
 * Collects every page of the collection-settings dialog and saves it. SaveSettingDDT applies
 * DDT-specific values and then calls SaveSetting, which checks the measurement duration and runs
 * the per-tab save methods in a fixed order. Each tab method returns at once unless its page is in
 * tabControl1. The tab methods write to the CollectionSetting passed by ref, to INI files under
 * GlobalParameters paths, to SystemSet.Instance and to live meter controls. They report back
 * through the shared fields isCommonChanged, isChannelChanged and tipMsg, which SaveSetting resets
 * before the chain and reads after it; each method catches and logs its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO.Ports;
using BrareLia.Base;
using BrareLia.Module;
using Selbera.Domain.Thermology;
using BrareLia.BizLogic;
using BrareLia.Model;
using BrareLia.DataAccess;
using System.Linq;
using Selbera.Comm.Core;
using BrareLia.IOComm;

namespace BrareLia.Forms
{
    public partial class frmCollectSetting : Form
    {
        #region 保存
        /// <summary>
        /// Returns false only when an exception is thrown before SaveSetting is reached. Once
        /// SaveSetting is called the result is true, because SaveSetting reports its own outcome
        /// through message boxes and the log and does not return a value.
        /// </summary>
        private bool SaveSettingDDT(ref BrareLia.Configuration.CollectionSetting cSetting)
        {
            try
            {
                if (DataPickerDDT != null)
                {
                    // Through ref, the caller's variable now points at the picker's own
                    // CollectSetting object. Every later page save therefore fills that object
                    // rather than the one the caller passed in.
                    cSetting = DataPickerDDT.CollectSetting;
                   
                    Gauge g = DataPickerDDT.MeterControl.MeterInfo;
                    // Enum.Parse throws when the combo text is not a ChartStyle member name. The
                    // catch below then returns false, and neither the database update nor
                    // SaveSetting runs.
                    DataPickerDDT.ChartStyle = (ChartStyle)Enum.Parse(typeof(ChartStyle), cbxChartStyle.Text);
                    DataPickerDDT.IsRecordName = rbtOpen.Checked;
                    // The multiplying factor and the offset both go into the gauge's
                    // DeviceProfile, so the Update call below writes them together in one step.
                    g.DeviceProfile.ReadingMultiplyingFactory = (double)nudReadingMultiplyingFactory.Value;
                    g.DeviceProfile.ReadingOffsetValue = (double)nudOffset.Value;
                    //数值修正是需要保存数据库的
                    DeviceProfileDAO.Instance.Update(g.DeviceProfile);
                }
                // This runs whether or not DataPickerDDT exists; without a picker, the caller's
                // original cSetting is saved.
                SaveSetting(ref cSetting);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure in the DDT part is logged here, and the caller gets false.
                LogWrapper.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Runs the page saves in a fixed order and then saves SystemSet, applies the demo limits
        /// and saves the collection setting. SaveGeneralPage fills the interval and duration fields
        /// before the demo clamp, so the clamp acts on the values just read from the controls.
        /// </summary>
        private void SaveSetting(ref BrareLia.Configuration.CollectionSetting cSetting)
        {
            try
            {
                LogWrapper.Info("SaveSetting Start......");
                isCommonChanged = false; //每次保存是否更改公共设置项，都置为初值false
                isChannelChanged = false; //每次保存时设备通道是否更改初始化为false
                tipMsg = string.Empty;      // 保存时的提示信息

                //当测量时间为测量到指定时间，则测量时间置为不能为零，如果为不指定时间，则测量时间可以为零，测量至下载
                if ((nbtnTotalDays.Value + nbtnTotalHours.Value + nbtnTotalMinutes.Value < 1) && !rbtnNoSet.Checked)
                {
                    tipMsg = LangService.Resources["Info"] + "\t" + LangService.Resources["Setting_Duration_GT_One"] + "\r\n";
                    MessageBox.Show(LangService.Resources["SaveFailed"], tipMsg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;                             
                }

                // Each page method checks for its own tab and returns if the tab is absent. A page
                // that fails logs its exception without stopping the pages after it. A later
                // assignment to tipMsg replaces an earlier one, so only the last message is kept.
                SaveGeneralPage(ref cSetting);            //保存基本设置

                SaveFormatPage(ref cSetting);             //保存显示设置

                SaveDirectoryPage(ref cSetting);          //保存目录和模板

                SaveAutuoNumberPage(ref cSetting);        //保存自动编号设置

                SaveGaugeProfilePage(ref cSetting);       //保存报警设置

                SaveZeroFunctionPage(ref cSetting);       //保存归零设置

                SaveCommunicationPage(ref cSetting);      //保存通讯设置

                SaveDecimalPage(ref cSetting);            //保存小数位设置

                // SystemSet is written once, covering every page that flagged a shared setting as
                // changed.
                if (isCommonChanged) //基本设置是否有改变
                {
                    SystemSet.Instance.Save();
                }

                // The demo build forces a fixed duration of at most 10 minutes. With 2 days, 3
                // hours and 45 minutes, the result is 0, 0 and 10, and a tip is shown. With 1 day
                // and 5 minutes, days and hours become 0 and minutes stay at 5, and no tip is
                // shown.
                if (MainForm.DeployVersion == BrareLia.Registeration.DeployVersionEnum.Demo)
                {
                    cSetting.NoSetTestTime = false;
                    cSetting.TotalDays = 0;
                    cSetting.TotalHours = 0;
                    if (cSetting.TotalMinutes > 10)
                    {
                        cSetting.TotalMinutes = 10;                        
                        tipMsg = LangService.Resources["SalesDemoVersion0"] + "\t" + LangService.Resources["Setting_MaxLength10"] + "\r\n";
                    }
                }

                // cSetting.Save is called only for DeviceTypeEnum.ALL. For other device types, the
                // values stay only in the object the caller holds.
                if (MyGauge.DeviceType == DeviceTypeEnum.ALL)
                {
                    if (!cSetting.Save()) //数据采集设置保存
                    {   
                        tipMsg = LangService.Resources["ZeroFunction_Fail"] + "\t" + LangService.Resources["SaveFailed"] + "\r\n";
                    }
                }

                // The message box is shown only when some step above left text in tipMsg. The
                // dialog result is set to OK afterwards in either case.
                if (!string.IsNullOrEmpty(tipMsg))
                {
                    MessageBox.Show(LangService.Resources["SaveFailed"], tipMsg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Setting DialogResult on a form shown modally closes it, so reaching this line
                // ends the dialog.
                DialogResult = DialogResult.OK;
                LogWrapper.Info("SaveSetting End......");
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 保存基本设置
        /// </summary>
        /// <param name="cSetting"></param>
        private void SaveGeneralPage(ref BrareLia.Configuration.CollectionSetting cSetting)
        {            
            // The tab check is the same as on the other pages, but here it passes when either the
            // normal or the senior general tab is present.
            try
            {
                if (!tabControl1.TabPages.Contains(tabGeneral)
                    && !tabControl1.TabPages.Contains(tabGeneralSenior))
                {
                    // Because of this early return, the timeout values and the interval fields are
                    // left unwritten.
                    return;
                }

                // 判断采集间隔时间是否修改了
                ModifiedIntervals = false;
                // The three control values are added as they are, with no unit conversion. For
                // example, 0 h, 1 min and 30 s gives 31. ModifiedIntervals becomes true only when
                // this sum differs from intervalSeconds.
                decimal newIntervalSeconds = nbtnIntervalHours.Value + nbtnIntervalMinutes.Value + nbtnIntervalSeconds.Value;
                // This repeats the duration check from SaveSetting. When the check fails,
                // ModifiedIntervals stays false and tipMsg gets the duration message, but the page
                // still goes on to save.
                if ((nbtnTotalDays.Value + nbtnTotalHours.Value + nbtnTotalMinutes.Value < 1) && !rbtnNoSet.Checked)
                {
                    tipMsg = LangService.Resources["Info"] + "\t" + LangService.Resources["Setting_Duration_GT_One"] + "\r\n";
                    //因为是在保存谁，所以在上层会进行测量时间判断         
                }
                else if (intervalSeconds != newIntervalSeconds)
                {
                    // ModifiedIntervals stays true for code outside this method to read after the
                    // save.
                    ModifiedIntervals = true;
                }
                #region 加入超时的配置项

                // The six network timeout values go to the NetTiemout INI section on every save of
                // this page, whichever measurement mode is selected.
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetResponseTiemout", ResponseTimeout.Value.ToString());
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetRequestTiemout", RequestTimeOut.Value.ToString());
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetReceiveTiemout", ReceiveIdleTimeOut.Value.ToString());
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetThreadTiemout", ThreadTimeout.Value.ToString());
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetThreadMaxCount", MaxThreadCount.Value.ToString());
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetTryCount", TryCount.Value.ToString());
                #endregion

                #region 基础测量模式

                // isHignSpeedCollect decides which set of controls is read. When false, the normal
                // page supplies the interval and duration; when true, the senior page does.
                if (!isHignSpeedCollect)  //进入普通页面
                {
                    // The hour and minute values are truncated to int, while the seconds keep
                    // their decimal value.
                    cSetting.IntervalHours = (int)nbtnIntervalHours.Value;
                    cSetting.IntervalMinutes = (int)nbtnIntervalMinutes.Value;
                    cSetting.IntervalSeconds = nbtnIntervalSeconds.Value;

                    cSetting.TotalDays = (int)nbtnTotalDays.Value;
                    cSetting.TotalHours = (int)nbtnTotalHours.Value;
                    cSetting.TotalMinutes = (int)nbtnTotalMinutes.Value;
                    cSetting.NoSetTestTime = rbtnNoSet.Checked;

                    // On the normal page, HignSpeedInterval is not touched, so the last high-speed
                    // value stays in the setting.
                    cSetting.IsHignSpeedMode = false;
                }
                else   //进入高速采集界面
                {
                    // On the senior page, rbtnMode selects a regular interval taken from the
                    // senior controls instead of the fast rate.
                    if (rbtnMode.Checked)
                    {
                        cSetting.IntervalHours = (int)nbtnSeniorIntervalHours.Value;
                        cSetting.IntervalMinutes = (int)nbtnSeniorIntervalMinutes.Value;
                        cSetting.IntervalSeconds = nbtnSeniorIntervalSeconds.Value;

                        cSetting.IsHignSpeedMode = false;
                    }
                    else
                    {
                        // In fast mode, hours and minutes are zeroed so the whole interval lives
                        // in IntervalSeconds.
                        cSetting.IntervalHours = 0;
                        cSetting.IntervalMinutes = 0;

                        // The interval is the reciprocal of the fast rate, with a floor of 0.3 s.
                        // A rate of 2 gives 0.5 s, while a rate of 5 gives 0.2 s, which is raised
                        // to 0.3. A rate of 0 throws DivideByZeroException, which is caught below,
                        // so HignSpeedInterval and the durations are left unset.
                        cSetting.IntervalSeconds = decimal.One / nbtnboFastInterval.Value < 0.3M ? 0.3M : decimal.One / nbtnboFastInterval.Value;
                        cSetting.IsHignSpeedMode = true; //表示高速采集模式被选中
                        // When isPwmUploadRate is false, the value comes from the combo's selected
                        // item. The unboxing cast succeeds only when that item is a boxed double,
                        // and it throws on null.
                        cSetting.HignSpeedInterval = (isPwmUploadRate) ? (double)nbtnboFastInterval.Value : (double)cboFastInterval.SelectedItem; //高速采集数值                        
                    }

                    // Both senior sub-modes, regular and fast, take their duration from the senior
                    // controls.
                    cSetting.TotalDays = (int)nbtnSeniorTotalDays.Value;
                    cSetting.TotalHours = (int)nbtnSeniorTotalHours.Value;
                    cSetting.TotalMinutes = (int)nbtnSeniorTotalMinutes.Value;
                    cSetting.NoSetTestTime = rbtnNoSetSenior.Checked;
                }

                #endregion
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 保存Format页设置
        /// </summary>
        /// <param name="cSetting"></param>
        private void SaveFormatPage(ref BrareLia.Configuration.CollectionSetting cSetting)
        {
            // Each shared setting below is compared as a string with its control and written only
            // when it differs. A write sets isCommonChanged, so SaveSetting saves SystemSet once
            // at the end.
            try
            {
               
                // When the format tab is absent, none of these shared settings are compared or
                // written.
                if (!tabControl1.TabPages.Contains(tabFormat))
                {
                    return;
                }

                // NotSaveDeviceOrder is written as "true" when chkAutoSaveIndex is checked, and as
                // an empty string otherwise.
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "NotSaveDeviceOrder", chkAutoSaveIndex.Checked ? "true" : "");

                // bool.ToString gives "True" or "False", so the stored value takes that casing. A
                // stored value in any other casing counts as a change and is rewritten.
                if (SystemSet.Instance["IsRecordName"] != rbtOpen.Checked.ToString())
                {
                    SystemSet.Instance["IsRecordName"] = rbtOpen.Checked.ToString();
                    isCommonChanged = true;
                }

                if (!cboDateFormat.Text.Trim().Equals(MainForm.ShortDateFormat))
                {
                    // The chained assignment updates SystemSet and MainForm.ShortDateFormat
                    // together. The comparison is made against MainForm.ShortDateFormat, not
                    // against the stored SystemSet value.
                    SystemSet.Instance["DateFormat"] = MainForm.ShortDateFormat = cboDateFormat.Text.Trim();
                    isCommonChanged = true;
                }

                if (SystemSet.Instance["ChartStyle"] != cbxChartStyle.Text)
                {
                    SystemSet.Instance["ChartStyle"] = cbxChartStyle.Text;
                    isCommonChanged = true;
                }

                if (SystemSet.Instance["IsTemperatureHidden"] != cbIsTemperatureHidden.Checked.ToString())
                {
                    SystemSet.Instance["IsTemperatureHidden"] = cbIsTemperatureHidden.Checked.ToString();
                    isCommonChanged = true;
                }

                if (SystemSet.Instance["IsAtmHidden"] != cbIsAtmHidden.Checked.ToString())
                {
                    SystemSet.Instance["IsAtmHidden"] = cbIsAtmHidden.Checked.ToString();
                    isCommonChanged = true;
                }

                if (SystemSet.Instance["IsElectricityHidden"] != cbIsEleHidden.Checked.ToString())
                {
                    SystemSet.Instance["IsElectricityHidden"] = cbIsEleHidden.Checked.ToString();
                    isCommonChanged = true;
                }

                // These two options are typed bool properties on SystemSet, so they are compared
                // directly rather than as strings.
                if (SystemSet.Instance.IsAskSyncDeviceRec != cbAskSyncDeviceRec.Checked)
                {
                    SystemSet.Instance.IsAskSyncDeviceRec = cbAskSyncDeviceRec.Checked;
                    isCommonChanged = true;
                }

                if (SystemSet.Instance.IsSyncDeviceRec != cbSyncDeviceRec.Checked)
                {
                    SystemSet.Instance.IsSyncDeviceRec = cbSyncDeviceRec.Checked;
                    isCommonChanged = true;
                }

                // GetCurrentTemperatureUnit turns the unit radio buttons into a unit symbol, and
                // that symbol is what gets stored.
                string oldCurrScale = SystemSet.Instance["TemperatureUnit"];
                string newCurrScale = GetCurrentTemperatureUnit();
                if (!oldCurrScale.Equals(newCurrScale))
                {
                    SystemSet.Instance["TemperatureUnit"] = newCurrScale;
                    isCommonChanged = true;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 保存目录和模板
        /// </summary>
        /// <param name="cSetting"></param>
        private void SaveDirectoryPage(ref BrareLia.Configuration.CollectionSetting cSetting)
        {
            // Besides the shared default directory, this page writes the template style and
            // picture-size options to the profile INI file each time it is saved.
            try
            {
                if (!tabControl1.TabPages.Contains(tabDirectory))
                {
                    return;
                }

                // Only a changed path is handled. A missing directory is created first. When the
                // text is empty, the software's documents folder is created instead, while
                // DefaultDirectory is stored as the empty text.
                if (SystemSet.Instance["DefaultDirectory"] != txtDefaultDir.Text)
                {
                    if (!System.IO.Directory.Exists(txtDefaultDir.Text))//如创建默认目录
                    {
                        if (string.IsNullOrEmpty(txtDefaultDir.Text))
                        {
                            System.IO.Directory.CreateDirectory(GlobalParameters.SoftwareMyDocumentsDirectoryPath);
                        }
                        else
                        {
                            System.IO.Directory.CreateDirectory(txtDefaultDir.Text);
                        }
                    }
                    SystemSet.Instance["DefaultDirectory"] = txtDefaultDir.Text;
                    isCommonChanged = true;
                }
                //模板样式    
                if (rbnCustom.Checked)
                {
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle", "Custom");
                }
                else
                {
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle", "Default");
                }

                // IsTemplateFixPicSize is written as "1" when chkFixPictureSize is checked, and as
                // an empty string otherwise.
                if (chkFixPictureSize.Checked)
                {
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize", "1");
                }
                else
                {
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize", "");
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        
        /// <summary>
        /// 保存自动编号页设置
        /// </summary>
        /// <param name="cSetting"></param>
        private void SaveAutuoNumberPage(ref BrareLia.Configuration.CollectionSetting cSetting)
        {            
            // The prefix, postfix, next number and number length are copied into CertNumber, and
            // all four are saved in one call. The two numeric values are truncated from decimal to
            // int.
            try
            {
                if (!tabControl1.TabPages.Contains(tabAutoNumber))
                {
                    return;
                }
                CertNumber.Prefix = txtPrefix.Text;
                CertNumber.PostFix = txtPostfix.Text;
                CertNumber.CertNumber = (int)nudNextCertificateNo.Value;
                CertNumber.CertLength = (int)nudCertLength.Value;
                CertNumber.Save();                
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 保存报警设置
        /// </summary>
        /// <param name="cSetting"></param>
        private void SaveGaugeProfilePage(ref BrareLia.Configuration.CollectionSetting cSetting)
        {
            // The alarm limits are checked first. A rejected input shows a message and returns,
            // which also skips the chart flag, the buzzer and the live meter updates. After that,
            // the limits go to the alarm INI file and then to the open meter controls.
            try
            {
                if (!tabControl1.TabPages.Contains(tabGaugeProfile))
                {
                    return;
                }
                double up, down;
                float? upValue = null, downValue = null;

                bool upSet = false, downSet = false;
                // In multi-module layout the module name is appended to SN, so each module keeps
                // its alarm values in its own INI section.
                string sectionKey = SN;
                if (templetStyleType == TempletStyleType.MultiModule)
                {
                    sectionKey = SN + module;
                }
                //报警冲突校验，报警上下限都打开
                if (chkAlarmUpOpen.Checked && !string.IsNullOrEmpty(txtUpperValue.Text)
                    && !string.IsNullOrEmpty(cboUpUnit.Text) && chkAlarmDownOpen.Checked
                    && !string.IsNullOrEmpty(txtLowerValue.Text) && !string.IsNullOrEmpty(cboLowUnit.Text))
                {
                    try
                    {
                        double upv = double.Parse(txtUpperValue.Text);
                        double dwv = double.Parse(txtLowerValue.Text);
                        if (upv <= dwv)
                        {
                            MessageBox.Show(LangService.Resources["UpperSholdBiggerThanLower"], LangService.Resources["Tip"], MessageBoxButtons.OK);
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(LangService.Resources["IncorrectThresholdSetting"], LangService.Resources["Tip"], MessageBoxButtons.OK);
                        return;
                    }
                }
                // 1.上限开关打开
                else if (chkAlarmUpOpen.Checked && !string.IsNullOrEmpty(txtUpperValue.Text)
                     && !string.IsNullOrEmpty(cboUpUnit.Text))
                {
                    try
                    {
                        double upv = double.Parse(txtUpperValue.Text);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(LangService.Resources["IncorrectThresholdSetting"], LangService.Resources["Tip"], MessageBoxButtons.OK);
                        return;
                    }
                }
                //2. 下限
                else if (chkAlarmDownOpen.Checked && !string.IsNullOrEmpty(txtLowerValue.Text)
                    && !string.IsNullOrEmpty(cboLowUnit.Text))
                {
                    try
                    {
                        double dwv = double.Parse(txtLowerValue.Text);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(LangService.Resources["IncorrectThresholdSetting"], LangService.Resources["Tip"], MessageBoxButtons.OK);
                        return;
                    }
                }

                // The stored flag is the inverse of chkIgnoreAlarmInChart. It is written before
                // the limits and regardless of which limits are set.
                Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, sectionKey, "IsShowAlarmInDataShow", (!chkIgnoreAlarmInChart.Checked).ToString());

                // The upper value is written only when it is enabled and has both a value and a
                // unit. The else branch clears upUnit but leaves the stored upValue key as it is.
                if (chkAlarmUpOpen.Checked && !string.IsNullOrEmpty(txtUpperValue.Text)
                    && !string.IsNullOrEmpty(cboUpUnit.Text))
                {
                    try
                    {
                        upValue = float.Parse(txtUpperValue.Text);
                        Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, sectionKey, "upValue", txtUpperValue.Text);
                        Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, sectionKey, "upUnit", cboUpUnit.Text);
                        upSet = true;
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, sectionKey, "upUnit", "");
                }

                // The lower limit follows the same rules as the upper: a parse failure leaves
                // downSet false, and the else branch clears only downUnit.
                if (chkAlarmDownOpen.Checked && !string.IsNullOrEmpty(txtLowerValue.Text) && !string.IsNullOrEmpty(cboLowUnit.Text))
                {
                    try
                    {
                        downValue = float.Parse(txtLowerValue.Text);
                        Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, sectionKey, "downValue", txtLowerValue.Text);
                        Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, sectionKey, "downUnit", cboLowUnit.Text);
                        downSet = true;
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, sectionKey, "downUnit", "");
                }

                // The live update goes to the single DataPicker meter when WhoOpen is empty and
                // that picker exists. Otherwise, if multiUcMeter exists, it goes to the module
                // control selected by moduleType. A null limit clears that alarm.
                if (string.IsNullOrEmpty(WhoOpen) && DataPicker != null)
                {
                    if (upSet)
                    {
                        // upValue always has a value when upSet is true, because both are assigned
                        // in the same try block.
                        up = DataPicker.MeterControl.GetAlarmShowValue((float)upValue.Value, cboUpUnit.Text);
                        DataPicker.MeterControl.AlarmUp = up;
                    }
                    else
                    {
                        DataPicker.MeterControl.AlarmUp = null;
                    }

                    if (downSet)
                    {
                        down = DataPicker.MeterControl.GetAlarmShowValue((float)downValue.Value, cboLowUnit.Text);
                        DataPicker.MeterControl.AlarmDown = down;
                    }
                    else
                    {
                        DataPicker.MeterControl.AlarmDown = null;
                    }

                    DataPicker.MeterControl.IsNeedRefreshAlarm = true;
                }
                else if (multiUcMeter != null)
                {
                    if (upSet)
                    {
                        // Each access looks up the module control again by moduleType. The
                        // module's UnitShow is passed along with the selected unit when the
                        // display value is worked out.
                        up = UcMeterBase.GetAlarmShowValue((float)upValue.Value, cboUpUnit.Text, multiUcMeter.GetSingleModuleUserControlByModuleType(moduleType).SingleModule.UnitShow);
                        multiUcMeter.GetSingleModuleUserControlByModuleType(moduleType).AlarmUp = up;
                    }
                    else
                    {
                        multiUcMeter.GetSingleModuleUserControlByModuleType(moduleType).AlarmUp = null;
                    }

                    if (downSet)
                    {
                        down = UcMeterBase.GetAlarmShowValue((float)downValue.Value, cboLowUnit.Text, multiUcMeter.GetSingleModuleUserControlByModuleType(moduleType).SingleModule.UnitShow);
                        multiUcMeter.GetSingleModuleUserControlByModuleType(moduleType).AlarmDown = down;
                    }
                    else
                    {
                        multiUcMeter.GetSingleModuleUserControlByModuleType(moduleType).AlarmDown = null;
                    }
                    multiUcMeter.GetSingleModuleUserControlByModuleType(moduleType).IsNeedRefreshAlarm = true;
                }
                // RenewAlarm flags every picker that exists, including those not updated above.
                RenewAlarm();

                // The buzzer checkbox is inverted. When it is unchecked, IsOpen is written as
                // "true"; when it is checked, IsOpen is written as an empty string.
                if (!chkBuzzer.Checked)   //开启
                {
                    Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, "Buzzer", "IsOpen", "true");
                }
                else
                {
                    Utilities.WriteINIValue(GlobalParameters.AlarmFilePath, "Buzzer", "IsOpen", "");
                }

                // The as cast gives null when the machine is not a SELVENO211273Machine. The call
                // then throws, and the catch below logs it at Debug level.
                if (DataPicker != null)
                {
                    (DataPicker.MachineInstance as SELVENO211273Machine).CloseBuzzerOrNot(chkBuzzer.Checked);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
            }
        }

        /// <summary>
        /// 重置控制的报警上下限
        /// </summary>
        private void RenewAlarm()
        {
            // Only sets the refresh flag on each picker's meter control that is not null. The
            // alarm values themselves are not changed here.
            if (DataPickerVG != null)
            {
                DataPickerVG.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPickerT01 != null)
            {
                DataPickerT01.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPickerUTC != null)
            {
                DataPickerUTC.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPickerRTC != null)
            {
                DataPickerRTC.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPickerPCB != null)
            {
                DataPickerPCB.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPicker != null)
            {
                DataPicker.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPicker82X != null)
            {
                DataPicker82X.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPickerW != null)
            {
                DataPickerW.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPickerVG != null)
            {
                DataPickerVG.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPickerDPSEX != null)
            {
                DataPickerDPSEX.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPickerDPG2 != null)
            {
                DataPickerDPG2.MeterControl.IsNeedRefreshAlarm = true;
            }
            if (DataPickerPGC2 != null)
            {
                DataPickerPGC2.MeterControl.IsNeedRefreshAlarm = true;
            }
        }

        /// <summary>
        /// 保存归零设置页的设置
        /// </summary>
        /// <param name="cSetting"></param>
        private void SaveZeroFunctionPage(ref BrareLia.Configuration.CollectionSetting cSetting)
        {
            // The zero lock state is sent to the device only when the zero tab is present,
            // DataPicker exists and zero equals "1".
            try
            {
                if (!tabControl1.TabPages.Contains(tabZeroFunction))
                {
                    return;
                }

                //加入无线中的锁状态保存
                if (this.DataPicker != null && zero == "1")
                {
                    MachineBase machine = this.DataPicker.MachineInstance;

                    // rbtLock checked sends true; any other choice sends false.
                    if (rbtLock.Checked)
                    {
                        machine.SetZeroLockState(true);
                    }
                    else
                    {
                        machine.SetZeroLockState(false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 保存通信设置页的设置
        /// </summary>
        /// <param name="cSetting"></param>
        private void SaveCommunicationPage(ref BrareLia.Configuration.CollectionSetting cSetting)
        {
            // Rebuilds the serial-port blacklist and the saved Bluetooth device list, then writes
            // the scan switch, read size, offline logging, baud rate and wireless channel.
            try
            {
                if (!tabControl1.TabPages.Contains(tabCommunication))
                {
                    return;
                }
                //SerialPortBlacklist
                SerialPortBlacklist = new List<string>();
                // Spaces are removed before splitting. For example, "com3, COM 12, abc" becomes
                // "COM3" and "COM12", and "abc" is dropped. Empty text yields one empty entry,
                // which is skipped, so the list ends up empty.
                string[] ports = txtShieldPortNames.Text.Replace(" ", "").Split(',');                
                if (null != ports && ports.Length > 0)
                {
                    foreach (var port in ports)
                    {
                        if (!string.IsNullOrEmpty(port))
                        {
                            string upper = port.ToUpper();
                            double num = 0;
                            // A name is kept only if it starts with COM and the rest parses as a
                            // double.
                            if (upper.StartsWith("COM") && double.TryParse(upper.Substring(3), out num))
                            {
                                SerialPortBlacklist.Add(upper);
                            }
                        }
                    }
                }

                //蓝牙设备保存
                if (dgvBLEDevice.Rows.Count > 0)
                {
                    // The saved list is read back so that devices stored earlier can be looked up
                    // by MAC for the rows in the grid.
                    var  saveDeviceUuids = new List<BluetoothHelper.BluetoothCommunicationSetting>();
                    var savedDevices = BluetoothHelper.Read();

                    //从已保存的设备中回去
                     if (savedDevices != null)
                     {
                         foreach (var item in savedDevices)
                         {
                             // A saved device is added only when its MAC is not yet a key, so
                             // entries already in DeviceUuids take precedence over saved ones.
                             if (!DeviceUuids.Any(t1 => t1.Key == item.MAC) || DeviceUuids.Count < 1)
                             {
                                 DeviceUuids.Add(item.MAC, new MeterScanner.BLEUuid()
                                 {
                                     Name = item.Name,
                                     ServiceUuid = item.ServiceUuid,
                                     CharacteristicUuid = item.CharacteristicUuid,
                                     WriteCharacteristicUuid = item.WriteCharacteristicUuid,
                                     Address = item.Address,                                         
                                     DeviceType = item.deviceType,
                                     AdvVersion = item.AdvVersion
                                 }
                                 );
                             }
                         }
                     }                     

                    //使用DeviceUuids来保存设备的蓝牙服务信息
                    for (int i = 0; i < dgvBLEDevice.Rows.Count; i++)
                    {
                        // One setting is built per grid row, joining the row's MAC, name and
                        // enabled state with the service data held in DeviceUuids.
                        BluetoothHelper.BluetoothCommunicationSetting bcsetting = new BluetoothHelper.BluetoothCommunicationSetting();
                        string MAC = dgvBLEDevice.Rows[i].Cells[0].Value?.ToString();
                        string deviceName = dgvBLEDevice.Rows[i].Cells[1].Value?.ToString();
                        // A row without a MAC or device name is skipped; the other rows and the
                        // settings below are still saved.
                        if (string.IsNullOrEmpty(MAC) || string.IsNullOrEmpty(deviceName))
                        {
                            continue;
                        }
                        // The unboxing cast throws when the cell is null or holds something other
                        // than a bool.
                        bool enabled = (bool)dgvBLEDevice.Rows[i].Cells[2].Value;
                        // A MAC missing from DeviceUuids throws KeyNotFoundException. The outer
                        // catch logs it and the rest of the page is skipped in the same way.
                        string serviceUuid = DeviceUuids[MAC].ServiceUuid;
                        string charUuid = DeviceUuids[MAC].CharacteristicUuid;
                        string writeCharacteristicUuid = DeviceUuids[MAC].WriteCharacteristicUuid;
                        ulong address = DeviceUuids[MAC].Address;
                        string deviceType = DeviceUuids[MAC].DeviceType;
                        int advVersion = DeviceUuids[MAC].AdvVersion;

                        bcsetting.MAC = MAC;
                        bcsetting.Name = deviceName;
                        bcsetting.Enabled = enabled;
                        bcsetting.ServiceUuid = serviceUuid;
                        bcsetting.CharacteristicUuid = charUuid;
                        bcsetting.WriteCharacteristicUuid = writeCharacteristicUuid;
                        bcsetting.Address = address;
                        bcsetting.deviceType = deviceType;
                        bcsetting.AdvVersion = advVersion;
                        saveDeviceUuids.Add(bcsetting);
                    }
                    // The written list holds only the rows that were kept, and it replaces what
                    // BluetoothHelper had saved before.
                    BluetoothHelper.Write(saveDeviceUuids);
                }
                else
                {
                    // With no rows in the grid, null is passed to Write.
                    BluetoothHelper.Write(null);
                }

                isScanBLE = false;
                button4.BackColor = Color.Transparent;

                // The Bluetooth scan switch goes to the profile file through iProfile rather than
                // Utilities.WriteINIValue.
                iProfile.SetValue("Bluetooth", "ScanSwitch", rbtSwitchOn.Checked.ToString(), GlobalParameters.ProfileFilePath);

                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "ReadByte", nudReadByte.Value.ToString());

                if (chkStopLogOffline.Checked)
                {
                    // Unlike the empty-string convention used elsewhere in this file, this key
                    // stores "true" or "false".
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "OfflineSetting", "IsStopLogOffline", "true");
                }
                else
                {
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "OfflineSetting", "IsStopLogOffline", "false");
                }

                if (SystemSet.Instance["IOBaudRate"] != cbxBaudRate.Text)
                {
                    SystemSet.Instance["IOBaudRate"] = cbxBaudRate.Text;
                    isCommonChanged = true;
                }

                // A channel change sets both flags. isChannelChanged is then exposed on the form's
                // Tag as a boxed bool.
                if (SystemSet.Instance["WirelessChannel"] != nudWirelessChannel.Value.ToString())
                {
                    SystemSet.Instance["WirelessChannel"] = nudWirelessChannel.Value.ToString();
                    isCommonChanged = true;
                    isChannelChanged = true;
                }
                // Tag is updated only when the communication tab is present and no earlier step on
                // this page threw.
                this.Tag = isChannelChanged;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }                           
        }

        /// <summary>
        /// 保存小数位页的设置
        /// </summary>
        /// <param name="cSetting"></param>
        private void SaveDecimalPage(ref BrareLia.Configuration.CollectionSetting cSetting)
        {
            try
            {
                // The two T02 decimal counts are written only when the decimal tab is present.
                if (tabControl1.TabPages.Contains(tabDemical))
                {
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "T02", "TemptureDecimal", T02TemptureDecimal.Value.ToString());
                    //修改此小数位数
                    Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "T02", "Decimal", T02Decimal.Value.ToString());
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        #endregion

        /// <summary>
        /// Refills dgvNetDevice from the NetDeviceConfig table by column position: 0 is the ID, 1
        /// the IP, 2 and 3 the port range and 4 the enabled flag.
        /// </summary>
        private void RefreshDGV()
        {
            dgvNetDevice.Rows.Clear();
            BrareLia.DataAccess.DataSet.NetDeviceConfigDataTable netCfgTable = NetDeviceConfig.Instance.GetTable();

            for (int i = 0; i < netCfgTable.Rows.Count; i++)
            {
                // Rows.Add(1) adds one empty row and returns its index, which is used to fill that
                // row's cells by column name.
                int index = dgvNetDevice.Rows.Add(1);
                DataGridViewRow row = dgvNetDevice.Rows[index];

                row.Cells["NetID"].Value = netCfgTable.Rows[i].ItemArray[0].ToString();
                row.Cells["IP"].Value = netCfgTable.Rows[i].ItemArray[1].ToString();

                string P1 = netCfgTable.Rows[i].ItemArray[2].ToString();
                string P2 = netCfgTable.Rows[i].ItemArray[3].ToString();
                // A second port makes a range. For example, "5000" and "5010" give "5000-5010",
                // while an empty second port leaves just "5000".
                if (string.IsNullOrEmpty(P2))
                {
                    row.Cells["Port"].Value = P1;
                }
                else
                {
                    row.Cells["Port"].Value = P1 + "-" + P2;
                }

                // The enabled flag is copied as the raw table value, not as a string.
                row.Cells["Enabled"].Value = netCfgTable.Rows[i].ItemArray[4];
            }

            // The NetID column stays in the grid for lookups but is hidden from view.
            if (dgvNetDevice.Columns.Contains("NetID"))
            {
                dgvNetDevice.Columns["NetID"].Visible = false;
            }
        }

        #region 辅助

        /// <summary>
        /// Checks F first, then K, and falls back to C. C is also the result when neither F nor K
        /// is checked.
        /// </summary>
        private string GetCurrentTemperatureUnit()
        {
            if (rbtF.Checked)
            {
                return TemperatureUnit.F.Symbol;
            }
            else if (rbtK.Checked)
            {
                return TemperatureUnit.K.Symbol;
            }
            else
            {
                return TemperatureUnit.C.Symbol;
            }
        }
        #endregion
    }
}
