/*
 * Builds and manages the meter display for the main form: gauges found by the scanner become
 * per-device controls stacked in meterPanel, and other parts of the form query that panel for
 * online, logging or port-using meters. AddDevice is the entry point from other threads: it
 * marshals onto the UI thread, drops any control already shown for the same serial number, and
 * then AddOneDevice builds the new control. AddOneDevice calls SetGaugeParam to pick the concrete
 * control type and clamp its sampling interval. Initilize runs once at startup and sets
 * SupportMaxDeviceCounts from the license. That count decides the device cap, the view switching
 * and how the status text is shown. The leak-test helpers share LeakSetting, timer1 and the top
 * panels with timer1_Tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrareLia.BizLogic;
using BrareLia.Configuration;
using BrareLia.DataAccess;
using BrareLia.Module;
using BrareLia.Model;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls;
using BrareLia.Base;
using BrareLia.Registeration;
using Microsoft.Win32;
using LanguageSelect;
using System.Threading;
using Selbera.Comm.Core;
using Selbera.NPOI;
using Selbera;
using Selbera.NPOI.Excel;
using BrareLia.Leak;
using Newtonsoft.Json;
using SPACommon;
using Dapper;

namespace BrareLia
{
    public partial class MainForm : Form
    {
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Elapsed time since the leak test started. For example, 3725 seconds shows as
            // 01:02:05.
            TimeSpan time = DateTime.Now - InitTime;
            if (time.TotalSeconds <= 0)
            {
                lblLeakTestTime.Text = "00:00:00";
            }
            lblLeakTestTime.Text = time.ToString(@"hh\:mm\:ss");
            // LeakSetting is stored by SetLeakTargetLbl. The label turns orange once the elapsed
            // seconds pass DurationTimeS and stays black while no setting or duration is present.
            if (LeakSetting != null && LeakSetting.DurationTimeS.HasValue && time.TotalSeconds > (double)LeakSetting.DurationTimeS.Value)
            {
                lblLeakTestTime.ForeColor = System.Drawing.Color.Orange;
            }
            else { lblLeakTestTime.ForeColor = System.Drawing.Color.Black; }
        }

        private void ribbonButton4_Click(object sender, EventArgs e)
        {
            // Runs the editor on a background thread so the UI stays responsive. IsBackground
            // keeps it from holding the process open on exit.
            Thread thread = new Thread(this.VirtualGEditorFun);
            thread.Name = "GetAllGaugeOnline";
            thread.IsBackground = true;
            // Copies the UI culture so that resource lookups on the new thread use the same
            // language as the form.
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.Start();
        }

        private void ribbonButton5_Click(object sender, EventArgs e)
        {
            // Same thread setup as ribbonButton4_Click, but for the multi-gauge editor.
            System.Threading.Thread thread = new System.Threading.Thread(this.VirtualMultiGEditorFun);
            thread.Name = "GetAllGaugeOnline";
            thread.IsBackground = true;
            thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thread.Start();
        }
        #region code
        /// <summary>
        /// 增加计量仪显示区
        /// </summary>
        /// <param name="pGauge"></param>
        public void AddDevice(List<Gauge> pGauge)
        {
            try
            {
                // Invoke is synchronous, so the caller's thread waits until every gauge has been
                // placed on the UI thread.
                this.Invoke(new AddDeviceDelegate(delegate(List<Gauge> gauges)
                {
                    foreach (Gauge gauge in gauges)
                    {
                        // Removing first means a reconnected gauge replaces its old control
                        // instead of appearing twice. In single-device mode it also frees the only
                        // slot held by an offline meter, so AddOneDevice's license check can pass.
                        RemoveSameOffilieDevice(gauge);
                        // create new device
                        AddOneDevice(gauge);
                        ShowDeviceCount();
                        // Lets the form repaint between gauges when several arrive in one call.
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (CurrView == ViewType.Device)
                    {
                        // Only the device-only view stretches the meter panel to the full form
                        // width; DeviceAndCurve keeps the width AddOneDevice set.
                        meterPanel.Width = this.Width - 10;
                    }
                }), new object[] { pGauge });
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a caller is never told that a gauge was
                // not added.
                LogWrapper.Exception(ex);
            }
        }

        public void SetLeakTargetLbl(LeakSetting leakSetting)
        {
            this.lblLeakTargetValue.Text = leakSetting.SetPoint.ToString();
            // Kept so timer1_Tick can compare the elapsed time against DurationTimeS.
            this.LeakSetting = leakSetting;
        }
        public void SetTopPDpanelShow()
        {
            // The pressure-drop panel and the current-value panel share the top area; one is
            // always collapsed to zero height. SetTopPDpanelHide reverses this.
            pnlTopPressureDrop.Height = LeakValuePanelHeight;
            pnlTop.Height = 0;
        }
        public List<SingleUcMeterBase> GetAllGauge211273Online()
        {
            List<SingleUcMeterBase> res = new List<SingleUcMeterBase>();
            foreach (var control in meterPanel.Controls)
            {
                // Only these five chart-bearing meter types are returned, and only while their
                // status is Online.
                if (control is UcMeterDPG || control is UcMeterDPGW || control is UcMeterDPSEX || control is UcMeterDPG2 || control is UcMeterPGC2)
                {
                    var ucmeter = control as SingleUcMeterBase;
                    if (ucmeter.MeterInfo.Status == MeterStatus.Online)
                    {
                        try
                        {
                            res.Add(control as SingleUcMeterBase);
                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Exception(ex);
                        }
                    }
                }
            }
            return res;
        }


        public void SetTopPDpanelHide()
        {
            pnlTop.Height = CurrentValuePanelHeight;
            pnlTopPressureDrop.Height = 0;
        }

        public void ChangeView()
        {
            // Switching views is only offered under a multi-device license. Views other than these
            // two are left unchanged.
            if (SupportMaxDeviceCounts > 1)
            {
                if (CurrView == ViewType.DeviceAndCurve)
                {
                    SetView(ViewType.Device);
                }
                else if (CurrView == ViewType.Device)
                {
                    SetView(ViewType.DeviceAndCurve);
                }
            }
        }

        public void OnStopLog()
        {
            // Called from worker threads; it re-enters itself on the UI thread before touching the
            // ribbon button.
            if (this.InvokeRequired)
            {
                this.Invoke(new NoParameterDelegate(this.OnStopLog));
            }
            else
            {
                // 停止记录
                this.ribLog.Image = Properties.Resources.ballgreen;
            }
        }

        public void ShowDeviceCount()
        {
            // The count text is kept only in multi-device mode, where tsslCount is visible. For
            // example, three controls produce "3 " followed by the ShowDeviceCountN resource.
            if (SupportMaxDeviceCounts > 1)
            {
                if (this.meterPanel.Controls.Count == 0)
                {
                    tsslCount.Text = LangService.Resources["ShowDeviceCount0"];
                }
                else if (this.meterPanel.Controls.Count == 1)
                {
                    tsslCount.Text = LangService.Resources["ShowDeviceCount1"];
                }
                else
                {
                    tsslCount.Text = string.Format("{0} {1}", this.meterPanel.Controls.Count, LangService.Resources["ShowDeviceCountN"]);
                }
                LastControlCount = this.meterPanel.Controls.Count;
            }
            // The BLE suffix sits outside the license check, so it is appended whenever a BLE
            // connection is in progress.
            if (!string.IsNullOrEmpty(MeterScanner.BLEConnectingMac))
            {
                tsslCount.Text += " " + LangService.Resources["ConnectingBLE"] + " " + MeterScanner.BLEConnectingMac;
            }
        }

        public List<UserControl> GetOnlineDevices()
        {
            List<UserControl> list = new List<UserControl>();
            // The loop variable casts every child to UserControl, so meterPanel is expected to
            // hold only user controls.
            foreach (UserControl ctl in meterPanel.Controls)
            {
                if (ctl is UcMeterBase)
                {
                    if ((ctl as UcMeterBase).MeterInfo.Status == MeterStatus.Online)
                    {
                        list.Add(ctl);
                    }
                }
            }
            return list;
        }


        public int GetOnlineDeviceCounts()
        {
            int cnt = 0;
            // The foreach casts each child to UcMeterBase. Like the methods below, it relies on
            // meterPanel holding only meter controls.
            foreach (UcMeterBase ctl in meterPanel.Controls)
            {
                if (ctl.MeterInfo.Status == MeterStatus.Online) cnt++;
            }
            return cnt;
        }

        public bool IsUsingThePressureUnit(string unitName)
        {
            foreach (UcMeterBase ctl in meterPanel.Controls)
            {
                LogIIPressureUnit punit = ctl.MeterInfo.DeviceProfile.TargetPressureUnit;
                // Meters with no target unit are skipped. The match uses string.Equals, which is
                // case-sensitive and ordinal.
                if (punit != null && punit.Name.Equals(unitName))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsAssignedPort(string port)
        {
            foreach (UcMeterBase ctl in meterPanel.Controls)
            {
                // Exact, case-sensitive comparison of the port name. True as soon as any meter,
                // online or not, uses the port.
                if (ctl.MeterInfo.PortName.Equals(port)) return true;
            }
            return false;
        }

        public void Reboot()
        {
            // The flag is set before the event is raised so handlers can tell a reboot from a
            // normal close. Without subscribers, only the flag changes.
            IsReboot = true;
            if (RebootSystem != null)
            {
                RebootSystem(this);
            }
        }

        public void ClearMarkLine()
        {
            foreach (var control in meterPanel.Controls)
            {
                // Only meters the user has selected lose their lines. The type checks pick the
                // control kinds that own pressure and temperature charts.
                if ((control as UcMeterBase).Selected)
                {
                    if (control is UcMeterDPG)
                    {
                        UcMeterDPG ucmeter = control as UcMeterDPG;
                        RemoveLines(ucmeter);
                    }
                    if (control is UcMeterPGC2)
                    {
                        UcMeterPGC2 ucmeter = control as UcMeterPGC2;
                        RemoveLines(ucmeter);
                    }
                    else if (control is UcMeterDPGW)
                    {
                        UcMeterDPGW ucmeter = control as UcMeterDPGW;
                        RemoveLines(ucmeter);
                    }
                    if (control is UcMeterDPSEX)
                    {
                        UcMeterDPSEX ucmeter = control as UcMeterDPSEX;
                        RemoveLines(ucmeter);

                    }
                    if (control is UcMeterDPG2)
                    {
                        UcMeterDPG2 ucmeter = control as UcMeterDPG2;
                        RemoveLines(ucmeter);
                    }
                }
            }
        }

        private void RemoveLines(SingleUcMeterBase ucMeter)
        {
            ucMeter.ChartPressure.plotter.MarkLines.Clear();
            ucMeter.ChartTemperature.plotter.MarkLines.Clear();
            // ScatterLines may be absent on a plotter, hence the null-conditional; MarkLines is
            // cleared unconditionally.
            ucMeter.ChartPressure.plotter.ScatterLines?.Clear();
            ucMeter.ChartTemperature.plotter.ScatterLines?.Clear();
        }
        public void SetLeakEnabled(bool enabled)
        {
            // Both pairs of start and stop buttons are switched together so the two leak toolbars
            // never disagree.
            btnLeakStart.Enabled = enabled;
            btnLeakStop.Enabled = enabled;
            btnLeakStop2.Enabled = enabled;
            btnLeakStart2.Enabled = enabled;
        }

        public void StopLeakShow()
        {
            // The timer is stopped first so that a pending tick cannot overwrite the reset time
            // label.
            timer1.Stop();
            testStart = false;
            lblLeakPressureDrop.Text = lblLeakTestTime.Text = lblLeakTargetValue.Text = llLeakInitialPValue.Text = "-----";
            ResetPressureLeakageRate();
        }

        public void SetlblChartXTitleValue(string info)
        {
            Action print = new Action(() =>
            {
                // Null or empty clears the title. Any other value is treated as a resource key and
                // shown translated.
                string value = string.IsNullOrEmpty(info) ? "" : LangService.Resources.GetResourcesString(info);
                this.lblChartXTitle.Text = value;
            });
            // Marshals to the UI thread when called from a worker; otherwise it runs the update
            // directly.
            if (this.InvokeRequired)
            {
                this.Invoke(print);
            }
            else
            {
                print();
            }
        }

        public bool HasLoggingMeter()
        {
            foreach (UcMeterBase ctl in meterPanel.Controls)
            {
                // True as soon as any meter in the panel has logging switched on.
                if (ctl.LogFlag) return true;
            }
            return false;
        }
        #endregion

        #region private
        private void SetWelcomeMsgPos()
        {
            if (pnlWelcome.Visible)
            {
                // Centres the welcome panel over the form. For example, a form 1000 wide and a
                // panel 400 wide place it 300 to the right of pnlControls.Left.
                pnlWelcome.Left = pnlControls.Left + (this.Width - pnlWelcome.Width) / 2;
                // The vertical centre excludes the ribbon, the status strip and a 40-pixel margin.
                pnlWelcome.Top = pnlControls.Top + (this.Height - ribbon1.Height - statusStrip1.Height - pnlWelcome.Height - 40) / 2;
            }
        }
        /// <summary>设置语言，窗体相关信息及初始化相关设置。
        /// 
        /// </summary>
        private void Initilize()
        {
            // An empty DateFormat setting keeps the default ShortDateFormat.
            if (SystemSet.Instance["DateFormat"] != "")
            {
                ShortDateFormat = SystemSet.Instance["DateFormat"];
            }
            MyEnvironment env = new MyEnvironment();
            // On Windows 7 and earlier, the controls panel is moved directly under the ribbon and
            // made 5 pixels taller.
            if (env.OSID <= MyEnvironment.SystemOS.Win7)
            {
                this.pnlControls.Top = this.ribbon1.Top + ribbon1.Height;
                this.pnlControls.Height += 5;
            }
            SupportMaxDeviceCounts = SoftwareService.LicenseReader.GetIntValue("SupportDeviceCount");
            // A license for a different company or product falls back to one device. Spaces are
            // stripped from ProductName before the contains check, so "A B" becomes "AB" and a
            // license value of "AB" or "A" passes.
            if (SoftwareService.LicenseReader.GetStringValue("CompanyName") != SoftwareService.CompanyName ||
                    !SoftwareService.ProductName.Replace(" ", "").Contains(SoftwareService.LicenseReader.GetStringValue("ProductName")))
            {
                SupportMaxDeviceCounts = 1;
            }
            else if (SupportMaxDeviceCounts == -1)//表示无限制
            {
                // The license value -1 means unlimited, stored as 9999 so the count comparisons in
                // AddOneDevice still work.
                SupportMaxDeviceCounts = 9999;
            }
            if (SupportMaxDeviceCounts == 1)//隐藏视图面板，是为了增加图形的显示区域
            {
                ribbonTab1.Panels.Remove(ribbonViewPanel);
                tsslCount.Visible = false;
                this.ribLog.Image = Properties.Resources.ballgreen;
                ribLog.Style = RibbonButtonStyle.Normal;
                ribStart.Text = LangService.Resources["Start"];
                ribStop.Text = LangService.Resources["Stop"];
            }
            // The window title and demo label depend on the deploy type; Release shows only the
            // product name and leaves lblDemo as designed.
            switch (DeployVersion)
            {
                case DeployVersionEnum.Demo:
                    this.Text = string.Format("{0} - {1}", SoftwareService.ProductName, LangService.Resources["DemoVersion"]);
                    this.lblDemo.Text = "Sales Demo Version";
                    this.lblDemo.Visible = true;
                    break;
                case DeployVersionEnum.TrialDemo:
                    this.Text = string.Format("{0} - {1}", SoftwareService.ProductName, LangService.Resources["TrialVersion"]);
                    this.lblDemo.Text = "Sales Trial Version";
                    this.lblDemo.Visible = true;
                    break;
                case DeployVersionEnum.Release:
                    this.Text = string.Format("{0}", SoftwareService.ProductName);
                    break;
            }
            // Places the unit label 2 pixels to the right of the info label.
            lblUnit.Left = lblMoreInfo.Left + lblMoreInfo.Width + 2;
            #region multi-language panel
            if (!SoftwareLangService.IsMultiLangsSupport)//不支持多语言则删除语言面板
            {
                this.ribbonTab2.Panels.Remove(ribbonLanguagePanel);
            }
            #endregion
            tsslCount.Text = LangService.Resources["ShowDeviceCount0"];
            tsslVersion.Text = string.Format("{0}:{1}", LangService.Resources["Version"]
                , SoftwareService.SoftVersion);
            // initize the scanner
            LogWrapper.Info(@"Device scanner initialization......");
            // The scanner and storage worker receive the form so they can report back to it, for
            // example through AddDevice.
            this.MeterScanner = new MeterScanner(this);
            // initize the storagework
            LogWrapper.Info(@"Record storage thread initialization......");
            StorageWorker = new StorageWorker(this);

            // The device area stays collapsed until AddOneDevice docks it to fill when the first
            // meter arrives.
            pnlControls.Dock = DockStyle.None;
            pnlControls.Height = 0;
            string strFactor = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "DataPicker", "LoggingIntervalFactor");
            // When the user profile lacks the factor, it is read from Data\DeviceConfig.ini and
            // written back into the profile, so later starts read it from the profile.
            if (string.IsNullOrEmpty(strFactor))
            {
                strFactor = Utilities.ReadINIValue(System.Windows.Forms.Application.StartupPath + "\\Data\\DeviceConfig.ini", "DataPicker", "LoggingIntervalFactor");
                Utilities.WriteINIValue(GlobalParameters.ProfileFilePath, "DataPicker", "LoggingIntervalFactor", strFactor);
            }
            double factor = 0;
            if (Selbera.Domain.DataProcessing.DataConverter.StringToChinaDouble(strFactor, ref factor))
            {
                // Only parsed values of 0.5 or more are accepted, rounded to two decimals: 0.756
                // becomes 0.76, while 0.4 or unparsable text keeps the existing
                // LoggingIntervalFactor.
                if (factor >= 0.5) LoggingIntervalFactor = Math.Round(factor, 2);
            }
            //用于选择隐藏初始化界面的提示信息
            if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "Welcome", "NoShowDialog").Equals("1")) pnlWelcome.Visible = false;
        }

        private void RemoveSameOffilieDevice(Gauge gauge)
        {
            // Walks backwards so RemoveAt does not shift the indices still to be visited.
            for (int i = this.meterPanel.Controls.Count - 1; i >= 0; i--)
            {
                if (this.meterPanel.Controls[i] is UcMeterHPC)
                {
                    UcMeterHPC hpcCtl = this.meterPanel.Controls[i] as UcMeterHPC;
                    // A control is removed if its serial number matches the incoming gauge, or if
                    // it is not online while only one device is licensed.
                    if (hpcCtl.MeterInfo.SN.Equals(gauge.SN) ||
                        (hpcCtl.MeterInfo.Status != MeterStatus.Online && SupportMaxDeviceCounts == 1))
                    {
                        // The data picker is stopped before the control leaves the panel so that
                        // acquisition does not keep running for a control that is no longer shown.
                        hpcCtl.DataPickerInstance.Stop();
                        this.meterPanel.Controls.RemoveAt(i);
                    }
                }
                else if (this.meterPanel.Controls[i] is UcMeterMPC2)
                {
                    UcMeterMPC2 mmpcCtl = this.meterPanel.Controls[i] as UcMeterMPC2;
                    if (mmpcCtl.MeterInfo.SN.Equals(gauge.SN) ||
                        (mmpcCtl.MeterInfo.Status != MeterStatus.Online && SupportMaxDeviceCounts == 1))
                    {
                        mmpcCtl.DataPickerInstance.Stop();
                        this.meterPanel.Controls.RemoveAt(i);
                    }
                }
                else
                {
                    // Any other child is treated as a UcMeterBase; this branch stops the base
                    // DataPickerInstance.
                    UcMeterBase ctl = this.meterPanel.Controls[i] as UcMeterBase;
                    if (ctl.MeterInfo.SN.Equals(gauge.SN) ||
                        (ctl.MeterInfo.Status != MeterStatus.Online && SupportMaxDeviceCounts == 1))
                    {
                        ctl.DataPickerInstance.Stop();
                        this.meterPanel.Controls.RemoveAt(i);
                    }
                }
            }
        }

        private void AddOneDevice(Gauge gauge)
        {
            // License cap. With a limit of 1 and one control still present, the gauge is only
            // logged and not shown.
            if (meterPanel.Controls.Count < SupportMaxDeviceCounts)
            {
                // Sum starts as NaN and the gauge gets a back-reference to the form before its
                // control is built.
                gauge.Sum = double.NaN;
                gauge.MainForm = this;

                // This placeholder is replaced through ref by SetGaugeParam with the concrete
                // control for the device type, and SetDataPickerParam then works on that
                // replacement.
                UcMeterBase meterControl = new UcMeterBase();
                this.SetGaugeParam(gauge, ref meterControl);
                this.SetDataPickerParam(ref meterControl);
                meterControl.MainForm = this;
                meterControl.Dock = DockStyle.Top;
                meterControl.MeterInfo = gauge;
                meterControl.SelectedItemChanged += new SelectedItemChangedDelegate(meterControl_SelectedItemChanged);
                meterControl.ShowPressureValue += new ShowPressureValueDelegate(meterControl_ShowPressureValue);
                // Removal requests from the control go through RemoveDevice.
                meterControl.OnRemove += new RemoveDeviceDelegate(RemoveDevice);
                meterControl.CheckAlarmLimit();
                meterControl.BringToFront();
                // GetControls returns the full ordered set including the new control. The panel is
                // cleared and refilled so the docked-to-top stacking follows that order.
                List<Control> list = this.GetControls(ref meterControl);
                this.meterPanel.Controls.Clear();
                this.meterPanel.Controls.AddRange(list.ToArray());
                if (meterPanel.VerticalScroll.Visible)
                {
                    // Scrolls only when the panel overflows, so the new meter is visible.
                    meterPanel.ScrollControlIntoView(meterControl);
                }
                meterPanel.Refresh();

                if (!meterControl.Selected)
                {
                    // Every newly added meter ends up selected.
                    meterControl.SelectMe();
                }
                if (!IsVerticalScrollBarVisible(meterPanel))
                {
                    // Without a vertical scrollbar the panel returns to its fixed width of 464
                    // pixels.
                    this.meterPanel.Width = 464;
                }
                if (!pnlControls.Visible)
                {
                    pnlControls.Visible = true;
                }
                // The first device reveals the device area and enables the clear, log and view
                // ribbon controls.
                pnlControls.Dock = DockStyle.Fill;
                ribClear.Enabled = true;
                ribLog.Enabled = true;
                ribbonViewPanel.Enabled = true;
                // Started last, after its events are wired and it sits in the panel, so early
                // readings reach their handlers.
                meterControl.Start();
            }
            else
            {
                LogWrapper.Info(string.Format("License Limit: not execute add device.s/n={0}", gauge.SN));
            }
        }

        /// <summary>
        /// 设置计量的参数
        /// </summary>
        /// <param name="gauge"></param>
        /// <param name="meterControl"></param>
        private void SetGaugeParam(Gauge gauge, ref UcMeterBase meterControl)
        {
            // Each device gets its own copy of the shared CollectSetting, so the clamps below do
            // not change the global setting or other meters.
            CollectionSetting set = new CollectionSetting();
            SerializerFactory.Copy(CollectSetting, set);
            if (gauge.DeviceType == DeviceTypeEnum.DPGW)
            {
                meterControl = new UcMeterDPGW(gauge);
                (meterControl as UcMeterDPGW).DataPickerInstance.CollectSetting = set;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.MPC)
            {
                meterControl = new UcMeterMPC(gauge);
                (meterControl as UcMeterMPC).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterMPC).DataPicker.CollectSetting = set;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.MPC2)
            {
                meterControl = new UcMeterMPC2(gauge);
                (meterControl as UcMeterMPC2).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterMPC2).dataPicker.CollectSetting = set;
                (meterControl as UcMeterMPC2).ChangedModule += meterControl_ChangeModuleToChangeGaintChart;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.APC2)
            {
                meterControl = new UcMeterAPC2(gauge);
                (meterControl as UcMeterAPC2).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterAPC2).DataPicker.CollectSetting = set;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.TAU)
            {
                meterControl = new T02Meter(gauge);
                (meterControl as T02Meter).DataPickerInstance.CollectSetting = set;
                // The tips window opens on a separate thread unless the profile's T02 section has
                // ShowT02Tips set to "true".
                Thread t = new Thread(() =>
                {
                    string settedreshow = BrareLia.Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.ProfileFilePath
                      , "T02", "ShowT02Tips");
                    if (!string.IsNullOrEmpty(settedreshow) && settedreshow.Equals("true")) return;
                    T02Meter.ActiveOrStartT02Tips();
                });
                t.Start();
            }
            else if (gauge.DeviceType == DeviceTypeEnum.ATC)
            {
                meterControl = new T01Meter(gauge);
                meterControl.DataPicker.CollectSetting = set;
                // These channel-based meters always sample every 1 second, whatever the shared
                // interval was.
                set.IntervalSeconds = 1;
                (meterControl as T01Meter).DataPickerInstance.CollectSetting = set;
                var para = gauge.Para;
                // Para is expected to hold the data, the unit and the channel list at indexes 0 to
                // 2. When it is null, the method returns before filling the channel list.
                if (gauge.Para == null) return;
                var paraData = para[0] as Selbera.Comm.Devices.ATC.Data.AllElectricityData;
                var unit = para[1] as string;
                var chls = para[2] as List<T01ChannelItme>;
                (meterControl as T01Meter).UpdateChannelItemListUIXX(0, chls, unit, paraData);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.UTC)
            {
                meterControl = new UTCMeter(gauge);
                meterControl.DataPicker.CollectSetting = set;
                set.IntervalSeconds = 1;
                (meterControl as UTCMeter).DataPickerInstance.CollectSetting = set;
                var para = gauge.Para;
                if (gauge.Para == null) return;
                var paraData = para[0] as Selbera.Comm.Devices.ATCU.Data.AllElectricityData;
                var unit = para[1] as string;
                var chls = para[2] as List<UTCChannelItme>;
                (meterControl as UTCMeter).UpdateChannelItemListUIXX(0, chls, unit, paraData);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.RTC)
            {
                meterControl = new RTCMeter(gauge);
                meterControl.DataPicker.CollectSetting = set;
                set.IntervalSeconds = 1;
                (meterControl as RTCMeter).DataPickerInstance.CollectSetting = set;
                var para = gauge.Para;
                if (gauge.Para == null) return;
                var paraData = para[0] as Selbera.Comm.Devices.ATCU.Data.AllElectricityData;
                var unit = para[1] as string;
                var chls = para[2] as List<RTCChannelItme>;
                (meterControl as RTCMeter).UpdateChannelItemListUIXX(0, chls, unit, paraData);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.HPC)
            {
                // The minimum interval is higher over BLE. For example, an HPC on BLE with a 0.1 s
                // setting is raised to 0.3 s, while over a cable 0.1 s is kept.
                decimal min100ms = gauge.MachineInstance.IsBLEConnect ? 0.3M : 0.1M;
                if (set.IntervalSeconds < min100ms) set.IntervalSeconds = min100ms;
                meterControl = new UcMeterHPC(gauge);
                (meterControl as UcMeterHPC).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterHPC).dataPicker.CollectSetting = set;
                (meterControl as UcMeterHPC).ChangedModule += meterControl_ChangeModuleToChangeGaintChart;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.PGC2)
            {
                meterControl = new UcMeterPGC2(gauge);
                (meterControl as UcMeterPGC2).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterPGC2).DataPicker.CollectSetting = set;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPG2)
            {
                // DPG2 is held to at least 0.5 s over BLE and 0.1 s otherwise.
                decimal d20 = gauge.MachineInstance.IsBLEConnect ? 0.5M
                    : 0.1M;
                if (set.IntervalSeconds < d20) set.IntervalSeconds = d20;
                meterControl = new UcMeterDPG2(gauge);
                (meterControl as UcMeterDPG2).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterDPG2).DataPicker.CollectSetting = set;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPCEX_PTR)
            {
                // The DPCEX types share a floor of 2 s over BLE and 0.6 s otherwise. For example,
                // a 1 s setting over BLE becomes 2 s.
                decimal min0 = gauge.MachineInstance.IsBLEConnect ? 2 : 0.6M;
                if (set.IntervalSeconds < min0) set.IntervalSeconds = min0;
                meterControl = new UcMeterDPCEX_PTR(gauge);
                (meterControl as UcMeterDPCEX_PTR).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterDPCEX_PTR).ChangedModule += meterControl_ChangeModuleToChangeGaintChart;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPCEX_PGC)
            {
                decimal min0 = gauge.MachineInstance.IsBLEConnect ? 2 : 0.6M;
                if (set.IntervalSeconds < min0) set.IntervalSeconds = min0;
                meterControl = new UcMeterDPCEX_PGC(gauge);
                (meterControl as UcMeterDPCEX_PGC).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterDPCEX_PGC).ChangedModule += meterControl_ChangeModuleToChangeGaintChart;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPCEX_DPC)
            {
                decimal d03 = gauge.MachineInstance.IsBLEConnect ? 2 : 0.6M;
                if (set.IntervalSeconds < d03) set.IntervalSeconds = d03;
                meterControl = new UcMeterDPCEX_DPC(gauge);
                (meterControl as UcMeterDPCEX_DPC).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterDPCEX_DPC).ChangedModule += meterControl_ChangeModuleToChangeGaintChart;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DDT)
            {
                // DDT is held to at least 1 s over BLE and 0.5 s otherwise; DPC2 below uses 2 s
                // and 0.5 s.
                decimal min0 = gauge.MachineInstance.IsBLEConnect ? 1 : 0.5M;
                if (set.IntervalSeconds < min0) set.IntervalSeconds = min0;
                meterControl = new UcMeterDDT(gauge);
                (meterControl as UcMeterDDT).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterDDT).ChangedModule += meterControl_ChangeModuleToChangeGaintChart;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPC2)
            {
                decimal min02 = gauge.MachineInstance.IsBLEConnect ? 2 : 0.5M;
                if (set.IntervalSeconds < min02) set.IntervalSeconds = min02;
                meterControl = new UcMeterDPC2(gauge);
                (meterControl as UcMeterDPC2).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterDPC2).ChangedModule += meterControl_ChangeModuleToChangeGaintChart;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.DPS_EX)
            {
                // DPS_EX has a fixed floor of 0.3 s whatever the connection, and its high-speed
                // interval is set to 10.
                if (set.IntervalSeconds < 0.3M) set.IntervalSeconds = 0.3M;
                set.HignSpeedInterval = 10;
                meterControl = new UcMeterDPSEX(gauge);
                (meterControl as UcMeterDPSEX).DataPicker.CollectSetting = set;
                (meterControl as UcMeterDPSEX).ChangedModule += meterControl_ChangeModuleToChangeGaintChart;
            }
            else if (gauge.DeviceType == DeviceTypeEnum.PCB)
            {
                meterControl = new PCBMeter(gauge);
                meterControl.DataPicker.CollectSetting = set;
                set.IntervalSeconds = 1;
                (meterControl as PCBMeter).DataPickerInstance.CollectSetting = set;
                var para = gauge.Para;
                if (gauge.Para == null) return;
                var paraData = para[0] as Selbera.Comm.Devices.PCB.Data.AllElectricityData;
                var unit = para[1] as string;
                var chls = para[2] as List<PCBChannelItme>;
                (meterControl as PCBMeter).UpdateChannelItemListUIXX(0, chls, unit, paraData);
            }
            else if (gauge.DeviceType == DeviceTypeEnum.PPI)
            {
                meterControl = new UcMeterPPI(gauge);
                (meterControl as UcMeterPPI).DataPickerInstance.CollectSetting = set;
                (meterControl as UcMeterPPI).ChangedModule += meterControl_ChangeModuleToChangeGaintChart;
            }
            else
            {
                // Any device type not listed above is shown with the default DPG control.
                meterControl = new UcMeterDPG(gauge);
                (meterControl as UcMeterDPG).DataPicker.CollectSetting = set;
            }
        }
        #endregion
    }
}
