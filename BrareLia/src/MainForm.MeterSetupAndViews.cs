/*
 * Configures meter controls and the meter panel on the main form, and launches the external
 * updater. Each meter's data picker gets its baud rate, chart style and record-name flag from
 * system settings, with a separate branch for each concrete meter type. GetControls builds the
 * panel's control list and moves meters whose serial numbers appear in the saved device order to
 * the end, in that saved order. Virtual gauges built in editor dialogs are added to the same
 * meterPanel that RemoveDevice, Vgn_SelectedItemDeleted and SetView later resize or prune. Calls
 * that may come from other threads go through Invoke before they touch controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Selbera.Comm.Core;
using Selbera.Comm.Data;
using Selbera.Comm.Data.TAU;
using Selbera.Domain;
using System.Windows.Forms.DataVisualization.Charting;

using System.IO;
using System.Diagnostics;
using System.Xml.Linq;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BrareLia.Base;
using BrareLia.Configuration;
using BrareLia.Model;
using BrareLia.Module;
using BrareLia.Update;
using System.Diagnostics.Eventing;
using CaculationEngine;
using System.Reflection.Emit;
using System.Data.SqlClient;
using System.Collections.Concurrent;
using System.Runtime.InteropServices.ComTypes;
using T02_Tips;
using Newtonsoft.Json.Linq;
namespace BrareLia
{
    /// <summary>
    /// MainForm 类
    /// </summary>
    public partial class MainForm : Form
    {
        #region Interface
        /// <summary>
        /// Reads the IOBaudRate and ChartStyle settings once, then applies them to the typed
        /// DataPickerInstance of the concrete meter. The `is` tests run in order, so a control that
        /// passes more than one test takes the first matching branch. T01, RTC, PCB, UTC, MPC,
        /// MPC2, DDT and DPC2 meters get no baud rate from here. UcMeterDPSEX uses the form's
        /// CDPBaudrate instead of the setting. Unlisted types fall through to the base DataPicker.
        /// </summary>
        private void SetDataPickerParam(ref BrareLia.Module.UcMeterBase meterControl)
        {
            int baudrate = 9600;
            ChartStyle currAxisStyle = ChartStyle.AutoScale;
            // Both values come from the same settings store that IsRecordName is read from below.
            // ChartStyle is matched case-insensitively because the second argument to
            // Enum.TryParse is true.
            int.TryParse(DataAccess.SystemSet.Instance["IOBaudRate"], out baudrate);
            Enum.TryParse(DataAccess.SystemSet.Instance["ChartStyle"], true, out currAxisStyle);

            if (meterControl is UcMeterHPC)
            {
                (meterControl as UcMeterHPC).DataPickerInstance.BaudRate = baudrate;
                (meterControl as UcMeterHPC).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterHPC).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            
            else if (meterControl is UcMeterDPGW)
            {
                (meterControl as UcMeterDPGW).DataPickerInstance.BaudRate = baudrate;
                (meterControl as UcMeterDPGW).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterDPGW).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is T01Meter)
            {
                (meterControl as T01Meter).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as T01Meter).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is RTCMeter)
            {
                (meterControl as RTCMeter).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as RTCMeter).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is PCBMeter)
            {
                (meterControl as PCBMeter).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as PCBMeter).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UTCMeter)
            {
                (meterControl as UTCMeter).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UTCMeter).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterMPC)
            {
                (meterControl as UcMeterMPC).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterMPC).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterMPC2)
            {
                (meterControl as UcMeterMPC2).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterMPC2).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterAPC2)
            {
                (meterControl as UcMeterAPC2).DataPickerInstance.BaudRate = baudrate;
                (meterControl as UcMeterAPC2).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterAPC2).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterPGC2)
            {
                (meterControl as UcMeterPGC2).DataPickerInstance.BaudRate = baudrate;
                (meterControl as UcMeterPGC2).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterPGC2).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterDPG2)
            {
                (meterControl as UcMeterDPG2).DataPickerInstance.BaudRate = baudrate;
                (meterControl as UcMeterDPG2).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterDPG2).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterDDT)
            {
                (meterControl as UcMeterDDT).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterDDT).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterDPCEX_PTR)
            {
                (meterControl as UcMeterDPCEX_PTR).DataPickerInstance.BaudRate = baudrate;
                (meterControl as UcMeterDPCEX_PTR).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterDPCEX_PTR).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterDPCEX_PGC)
            {
                (meterControl as UcMeterDPCEX_PGC).DataPickerInstance.BaudRate = baudrate;
                (meterControl as UcMeterDPCEX_PGC).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterDPCEX_PGC).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterDPCEX_DPC)
            {
                (meterControl as UcMeterDPCEX_DPC).DataPickerInstance.BaudRate = baudrate;
                (meterControl as UcMeterDPCEX_DPC).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterDPCEX_DPC).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterDPC2)
            {
                (meterControl as UcMeterDPC2).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterDPC2).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is UcMeterDPSEX)
            {
                // This branch writes through the base DataPicker rather than a typed instance, and
                // takes its baud rate from CDPBaudrate.
                meterControl.DataPicker.BaudRate = CDPBaudrate;
                meterControl.DataPicker.ChartStyle = currAxisStyle;
                meterControl.DataPicker.IsRecordName = DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
            else if (meterControl is BrareLia.Controls.VG.Multi.VirtualMultiUcMeter)
            {
                (meterControl as BrareLia.Controls.VG.Multi.VirtualMultiUcMeter).DataPickerInstance.BaudRate = baudrate;
                (meterControl as BrareLia.Controls.VG.Multi.VirtualMultiUcMeter).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as BrareLia.Controls.VG.Multi.VirtualMultiUcMeter).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }

            else if (meterControl is UcMeterPPI)
            {
                (meterControl as UcMeterPPI).DataPickerInstance.BaudRate = baudrate;
                (meterControl as UcMeterPPI).DataPickerInstance.ChartStyle = currAxisStyle;
                (meterControl as UcMeterPPI).DataPickerInstance.IsRecordName =
                    DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
           
            else
            {
                // Fallback for any other UcMeterBase subclass. It is set through the base
                // DataPicker property.
                meterControl.DataPicker.BaudRate = baudrate;
                meterControl.DataPicker.ChartStyle = currAxisStyle;
                meterControl.DataPicker.IsRecordName = DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
            }
        }

        /// <summary>
        /// Returns the new meterControl plus every control already in meterPanel, reordered by the
        /// saved serial-number order unless IsNotAutoSaveDeviceOrder is set. Example: saved "B;A"
        /// and list [C(new), A, B] gives ctl [B, A], leaves [C], and returns [C, B, A]. Unmatched
        /// controls keep their relative order in front, and matched ones follow in the order the
        /// serial numbers were saved.
        /// </summary>
        private List<Control> GetControls(ref BrareLia.Module.UcMeterBase meterControl)
        {
            List<Control> list = new List<Control> ();
            list.Add(meterControl);
            foreach (Control control in meterPanel.Controls)
            {
                list.Add(control);
            }

            // Snapshot of the unsorted list. If reading or matching throws, the catch restores
            // this order.
            Control[] temp = new Control[list.Count];
            list.CopyTo(temp, 0);
            try
            {
                if (!IsNotAutoSaveDeviceOrder)
                {
                  
                    List<Control> ctl = new List<Control>();

                    string str = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "DeviceOrder", "DeviceOrderBySN");

                    // The INI value is a semicolon-separated list of serial numbers. Its position
                    // in the list decides each meter's position among the matched controls.
                    string[] snArray = str.Split(';');

                    for (int i = 0; i < snArray.Length; i++)
                    {
                        for (int j = 0; j < list.Count; j++)
                        {
                            // Each list entry is treated as a UcMeterBase. An entry that is not
                            // one makes this line throw, and the catch then returns the snapshot
                            // order.
                            if (snArray[i].Equals((list[j] as BrareLia.Module.UcMeterBase).MeterInfo.SN))
                            {
                                ctl.Add(list[j]);
                            }
                        }
                    }

                    for (int i = 0; i < ctl.Count; i++)
                    {
                        // Removes the matched controls from the front part so that they appear
                        // only once, in the saved order appended below.
                        list.Remove(ctl[i]);
                    }

                    Control[] c = new Control[list.Count];
                    list.CopyTo(c, 0);
                    list.Clear();
                    list.AddRange(c);

                    list.AddRange(ctl);
                }
            }
            catch (Exception e1)
            {
                // Any failure falls back to the original, unsorted order, and the error is only
                // logged.
                list.Clear();
                list.AddRange(temp);
                LogWrapper.Exception(e1);
            }

            return list;
        }

        /// <summary>
        /// Works in two independent stages. First it refreshes the updater copy in the roaming
        /// app-data folder from the bundled LiveUpdater folder. Then it starts whichever updater
        /// executable exists, passing an encoded parameter string plus the UPDATEWITHOUTCHECK flag.
        /// A failure in the first stage is only logged, so the launch is still attempted.
        /// </summary>
        private void RunUpdateWithoutCheck()
        {
            try
            {
                if (Directory.Exists(Application.StartupPath + "\\LiveUpdater"))
                {
                    // The updater is copied when no roaming copy exists yet. When one exists, it
                    // is copied only if the bundled file is newer.
                    if (!File.Exists(string.Format("{0}\\LiveUpdater.exe", GlobalParameters.SoftwareAppDataRoamingDirectoryPath)))
                    {
                        FileCover.SetUpdateFile(Application.StartupPath + "\\LiveUpdater", GlobalParameters.SoftwareAppDataRoamingDirectoryPath);
                    }
                    else
                    {
                        Version version2 = GetVersionFromFile(string.Format("{0}\\LiveUpdater\\LiveUpdater.exe", Application.StartupPath));
                        Version version1 = GetVersionFromFile(string.Format("{0}\\LiveUpdater.exe", GlobalParameters.SoftwareAppDataRoamingDirectoryPath));
                        if (version2.Major > version1.Major
                            || (version2.Major == version1.Major && version2.Minor > version1.Minor)
                            || (version2.Major == version1.Major && version2.Minor == version1.Minor && version2.Build > version1.Build))
                        {
                            FileCover.SetUpdateFile(Application.StartupPath + "\\LiveUpdater", GlobalParameters.SoftwareAppDataRoamingDirectoryPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            try
            {
                string livepath = string.Format("{0}\\LiveUpdater.exe", GlobalParameters.SoftwareAppDataRoamingDirectoryPath);
                // Prefers the roaming copy and falls back to the updater beside the application
                // executable.
                if (!File.Exists(livepath)) {
                    livepath = string.Format("{0}\\LiveUpdater.exe", Application.StartupPath);
                }
                if (File.Exists(livepath))
                {
                    Process pro = Process.GetCurrentProcess();
                    string SoftWareName = GlobalParameters.AssemblyTitle;
                    Version SoftWareVersion = GlobalParameters.AssemblyVersion;
                    string SoftWareVersion_1 = Registeration.SoftwareService.SoftVersion;
                    string updateFilePath = Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "Update", "UpdateZipURL");
                    string updateIniPath = Utilities.ReadINIValue(GlobalParameters.SoftwareUpdateProfileFilePath, "Update", "INIURL");
                    string Copyright = Registeration.SoftwareService.Copyright;
                    string Company = "Telveria";//Company
                    if (Copyright.Contains("Brightline")) Company = "Brightline";
                    string cp = Application.StartupPath;
                    // The updater is started only when every parameter is non-empty. If the update
                    // URLs are missing from the update INI, nothing starts and no message is
                    // shown.
                    if (pro.Id.ToString() != string.Empty && SoftWareName != string.Empty && SoftWareVersion_1 != string.Empty
                        && updateFilePath != string.Empty && updateIniPath != string.Empty && Company != string.Empty 
                        && pro.MainModule.FileName != string.Empty)
                    {
                        List<string> paralist = new List<string>();
                        paralist.Add(string.Format("SoftWarePID={0}", pro.Id.ToString()));
                        paralist.Add(string.Format("SoftWareFileName={0}", pro.MainModule.FileName));
                        paralist.Add(string.Format("SoftWareName={0}", SoftWareName));
                        paralist.Add(string.Format("SoftWareVersion={0}", SoftWareVersion_1));
                        paralist.Add(string.Format("SoftWareUpdatePackURL={0}", updateFilePath));
                        paralist.Add(string.Format("SoftWareUpdateINIURL={0}", updateIniPath));
                        paralist.Add(string.Format("SoftWareCulture={0}", System.Threading.Thread.CurrentThread.CurrentUICulture));
                        paralist.Add(string.Format("SoftWareCoverPath={0}", cp));
                        paralist.Add(string.Format("SoftWareCompany={0}", Company));
                        string alllines = string.Empty;
                        // Parameters travel as key=value pairs joined by '&', for example
                        // "SoftWarePID=...&SoftWareFileName=...". They are then Base64-encoded
                        // below so that paths and URLs survive as a single command-line token.
                        alllines = string.Join("&", paralist.ToArray());

                        // The bytes use Encoding.Default, so the updater must decode the Base64
                        // with the same encoding to read non-ASCII paths correctly.
                        byte[] args = Encoding.Default.GetBytes(alllines);
                        alllines = Convert.ToBase64String(args);

                        System.Diagnostics.ProcessStartInfo processStartInfo = new ProcessStartInfo();
                        processStartInfo.FileName = livepath;
                        // The encoded block is the first argument, and UPDATEWITHOUTCHECK is a
                        // second, space-separated argument.
                        processStartInfo.Arguments = alllines + " UPDATEWITHOUTCHECK";
                        System.Diagnostics.Process.Start(processStartInfo);
                    }
                }
                else
                {
                    MessageBox.Show(LangService.Resources.GetResourcesString("Update_Software_Not_Exist"), LangService.Resources.GetResourcesString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
            }
            catch (System.ComponentModel.Win32Exception win32ex)
            {
                // Win32Exception, which Process.Start raises when the executable cannot be
                // started, is logged without a dialog. All other exceptions are shown to the user
                // with their stack trace.
                LogWrapper.Exception(win32ex);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Parses the file's FileVersion string into a Version. A missing or non-numeric version
        /// string makes the Version constructor throw, and the caller's first try block catches
        /// that.
        /// </summary>
        private Version GetVersionFromFile(string filePath)
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(filePath);
            return new Version(info.FileVersion);
        }

        /// <summary>
        /// Expands pnlTop to a fixed height or collapses it to zero, changing Height only when it
        /// differs from the target.
        /// </summary>
        private void IsShowTotalValuePanel(bool isShow)
        {
            if (isShow)
            {
                if (pnlTop.Height == 0)
                {
                    pnlTop.Height = 95;
                }
            }
            else
            {
                if (pnlTop.Height != 0)
                {
                    pnlTop.Height = 0;
                }
            }
            //不管显不显示先重置下状态，防止原来有值
            lblPressureValue.Text = "****";
            lblMaxValue.Text = "***";
            lblMinValue.Text = "***";
            lblAvgValue.Text = "***";
        }

        /// <summary>
        /// Performs the version comparison on the calling thread and uses Invoke to show the prompt
        /// on the UI thread. This lets the method run from a worker thread.
        /// </summary>
        private void CheckUpdate()
        {
            if (UpdateChecker.VersionCompared())
            {
                this.Invoke(new Action(() =>
                {
                    if (DialogResult.Yes == MessageBox.Show(LangService.Resources["UPDATE_FIND_NEW_VERSION"], LangService.Resources["Tip"], MessageBoxButtons.YesNo))
                    {
                        // After the user agrees, the updater is launched without a further check,
                        // since the comparison already ran.
                        RunUpdateWithoutCheck();
                    }
                }));
            }
        }

        /// <summary>
        /// The time-span axis takes precedence when both time-span and real-time display are
        /// enabled. With neither enabled, a plain horizontal axis is returned.
        /// </summary>
        private static NumericAxis GetValidXAxis()
        {
            if (GlobalParameters.IsShowTimeSpan)
            {
                return GlobalParameters.GetTimeSpanNumericAxis();
            }
            else if (GlobalParameters.IsShowRealTime)
            {
                return GlobalParameters.GetDateTimeNumericAxis();
            }
            else
            {
                return new HorizontalAxis();
            }
        }

        /// <summary>
        /// Collapses the top panel to zero height. The paired method below restores the stored
        /// pnlTopHeight.
        /// </summary>
        private void ShowT02ChannelsIfNeed()
        {
            pnlTop.Height = 0; 
        }

        private void HideT02ChannelsIfNeed()
        {
            pnlTop.Height = pnlTopHeight;
        }

        /// <summary>
        /// Removes each configured channel's control, found by its Name anywhere under pnlTop2. It
        /// then drops tab pages left empty in a leading TabControl.
        /// </summary>
        private void RemoveChannelsCt(List<DIFunctionChannelConfig> cLsit)
        {
            foreach (var c in cLsit)
            {
                // Find searches recursively and returns an empty array when nothing matches. Only
                // the first match is removed, through its own parent, because it may sit inside a
                // tab page rather than directly in pnlTop2.
                Control[] cl = pnlTop2.Controls.Find(c.Name, true);

                if (cl!=null&&cl.Length>0)
                {
                    cl[0].Parent.Controls.Remove(cl[0]);
                }
            }
            if (pnlTop2.Controls.Count > 0)
            {
                if(pnlTop2.Controls[0] is TabControl)
                {
                    // Empty pages are first collected into lc and removed in a second loop,
                    // because removing from a Controls collection while enumerating it would
                    // throw.
                    List<Control> lc = new List<Control>();

                    foreach (var c in (pnlTop2.Controls[0]as TabControl).Controls)
                    {
                        if ((c as Control).Controls.Count == 0)
                        {
                            lc.Add(c as Control);
                        }
                    }

                    if(lc.Count>0)
                    {
                        foreach (var c in lc)
                        {
                            (pnlTop2.Controls[0] as TabControl).Controls.Remove(c as Control);
                        }
                    }                   
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. It lists the online gauges, opens the single
        /// virtual-gauge editor as a modal dialog, and adds the resulting gauge only when the
        /// dialog returns OK. Errors are logged.
        /// </summary>
        private void VirtualGEditorFun()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    List<SingleUcMeterBase> l = GetAllGauge211273Online();

                    VirtualGEditor vg = new VirtualGEditor(l, this);

                    vg.ShowDialog();
                    if (vg.DialogResult == DialogResult.OK)
                    {
                        AddVgContrtol(vg.VG);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }));
        }
        /// <summary>
        /// The multi-gauge counterpart of VirtualGEditorFun. Unlike that method, it has no
        /// try/catch, so an exception propagates out of Invoke to the caller.
        /// </summary>
        private void VirtualMultiGEditorFun()
        {
            this.Invoke(new MethodInvoker(() =>
            {
                List<SingleUcMeterBase> l = GetAllGauge211273Online();

                BrareLia.Controls.VG.Multi.VirtualMultiGEditor vg = new BrareLia.Controls.VG.Multi.VirtualMultiGEditor(l, this);

                vg.ShowDialog();
                if (vg.DialogResult == DialogResult.OK)
                {
                    List<KeyValuePair<string, Gauge>> list1 = new List<KeyValuePair<string, Gauge>>();
                    // Each SNList key is a display text of the form name(SN), for example
                    // "P1(A7)". It is matched against the same text built from each online gauge,
                    // and LastOrDefault takes the last gauge with that text. The value becomes the
                    // pair's string key.
                    foreach (KeyValuePair<string, string> item in vg.SNList)
                    {
                        SingleUcMeterBase ucmeter = l.LastOrDefault(u => u.getMeterName() + "(" + u.MeterInfo.SN + ")" == item.Key);

                        list1.Add(new KeyValuePair<string, Gauge>(item.Value, ucmeter.MeterInfo));
                    }
                    if (list1.Count() > 0)
                    {

                        BrareLia.Controls.VG.Multi.VirtualMultiUcMeter vgn = new BrareLia.Controls.VG.Multi.VirtualMultiUcMeter(list1, this, vg.VGSN, vg.VGName);

                        // Each virtual meter gets its own CollectionSetting filled by copying the
                        // form's CollectSetting, instead of a reference to the form's object.
                        CollectionSetting setting = new Configuration.CollectionSetting();
                        Base.SerializerFactory.Copy(CollectSetting, setting);
                        vgn.DataPickerInstance.CollectSetting = setting;
                        vgn.SelectedItemChanged += new SelectedItemChangedDelegate(meterControl_SelectedItemChanged);
                        vgn.SelectedItemDeleted += new SelectedItemDeletedDelegate(Vgn_SelectedItemDeleted);
                        vgn.ShowPressureValue += new ShowPressureValueDelegate(meterControl_ShowPressureValue);
                        vgn.OnRemove += RemoveDevice;
                        // Baud rate and chart style are fixed here instead of being read from
                        // settings as in SetDataPickerParam. Only IsRecordName comes from the
                        // settings store.
                        vgn.DataPickerInstance.BaudRate = 9600;
                        vgn.DataPickerInstance.ChartStyle = ChartStyle.AutoScale;
                        vgn.DataPickerInstance.IsRecordName =
                            DataAccess.SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                        // The control is added to meterPanel before Start, after all of its events
                        // are wired.
                        meterPanel.Controls.Add(vgn);
                        vgn.Start();
                    }
                }
            }));
        }
        //添加虚拟仪器
        private void AddVgContrtol(VirtualGauge vg)
        {

            // Wraps a single VirtualGauge in a VGUcMeter. It gets a copied CollectionSetting and
            // is docked to the top of meterPanel. The delete, selection, pressure and remove
            // events are wired before Start.
            VGUcMeter t02Meter = new VGUcMeter(vg, this);

            t02Meter.MainForm = this;
            CollectionSetting setting = new Configuration.CollectionSetting();
            Base.SerializerFactory.Copy(CollectSetting, setting);
            t02Meter.DataPickerInstance.CollectSetting = setting;
            t02Meter.Dock = DockStyle.Top;
            meterPanel.Controls.Add(t02Meter);


            t02Meter.SelectedItemChanged += new SelectedItemChangedDelegate(meterControl_SelectedItemChanged);
            // Deleting a virtual gauge uses the same handler as the multi-gauge meter, which
            // removes and disposes the control.
            t02Meter.SelectedItemDeleted += new SelectedItemDeletedDelegate(Vgn_SelectedItemDeleted);
            t02Meter.ShowPressureValue += new ShowPressureValueDelegate(meterControl_ShowPressureValue);
            t02Meter.OnRemove += RemoveDevice;
            t02Meter.Start();
        }

        /// <summary>
        /// Removes and disposes the deleted meter, then selects the control at index 0 of
        /// meterPanel if one remains. Nothing is selected when the panel is empty or its first
        /// control is not a UcMeterBase.
        /// </summary>
        private void Vgn_SelectedItemDeleted(Module.UcMeterBase meter)
        {
            meterPanel.Controls.Remove(meter);
            meter.Dispose();

           
                try
                {
                    Module.UcMeterBase u = null;
                    if (meterPanel.Controls.Count > 0
                        && (u = meterPanel.Controls[0] as Module.UcMeterBase) != null)
                    {
                        u.SelectMe();
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            
        }

        /// <summary>
        /// Can be called from any thread. A call from a non-UI thread re-invokes itself through
        /// Invoke, so tsslCount is written only on the UI thread.
        /// </summary>
        private void SetStatusInfo(string content)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ShowStatusInfoDelegate(SetStatusInfo), new object[] { content });
            }
            else
            {
                tsslCount.Text = content;
            }
        }

        /// <summary>
        /// Switches between curve-only, device-only and combined layouts. It returns early when the
        /// requested view is already current.
        /// </summary>
        private void SetView(ViewType type)
        {
            if (type == CurrView)
            {
                return;
            }

            try
            {
                // PauseUpdateUI stays true during the layout change and the DoEvents below. The
                // finally block clears it even if the layout code throws.
                PauseUpdateUI = true;
                try
                {
                    if (type == ViewType.Curve)
                    {
                        lblStatus.Visible = lblSN.Visible = lblRange.Visible = txtStatus.Visible = txtSN.Visible = txtRange.Visible = true;
                        CurrView = ViewType.Curve;
                        meterPanel.Visible = false;
                        pnlContent.Visible = true;
                        ribClassical.Checked = true;
                        ribList.Checked = ribDetails.Checked = false;
                    }
                    else if (type == ViewType.Device)
                    {
                        lblStatus.Visible = lblSN.Visible = lblRange.Visible = txtStatus.Visible = txtSN.Visible = txtRange.Visible = false;
                        splitter1.Enabled = false;
                        CurrView = ViewType.Device;
                        // In device-only view meterPanel takes almost the full form width. It
                        // leaves a wider margin when its vertical scrollbar is shown, 20 pixels
                        // against 10.
                        if ( meterPanel.VerticalScroll.Visible)
                            meterPanel.Width = this.Width - 20;
                        else
                            meterPanel.Width = this.Width - 10;
                        if (!meterPanel.Visible)
                            meterPanel.Visible = true;
                        pnlContent.Visible = false;
                        ribList.Checked = true;
                        ribClassical.Checked = ribDetails.Checked = false;
                    }
                    else
                    {
                        lblStatus.Visible = lblSN.Visible = lblRange.Visible = txtStatus.Visible = txtSN.Visible = txtRange.Visible = false;
                        splitter1.Enabled = true;
                        CurrView = ViewType.DeviceAndCurve;
                        pnlContent.Visible = true;
                        // The combined view gives meterPanel a fixed width and enables the
                        // splitter, which device-only view disables.
                        meterPanel.Width = 454;
                        if (!meterPanel.Visible)
                        {
                            meterPanel.Visible = true;
                        }
                        ribDetails.Checked = true;
                        ribList.Checked = ribClassical.Checked = false;
                    }
                    // Processes pending window messages so that the new layout paints while
                    // PauseUpdateUI is still set.
                    Application.DoEvents();
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }
            finally
            {
                PauseUpdateUI = false;
            }
        }

        /// <summary>
        /// Reads the window style through GetWindowLong and tests the WS_VSCROLL bit. It returns
        /// false before the handle exists, because reading Handle would otherwise create the
        /// window.
        /// </summary>
        static bool IsVerticalScrollBarVisible(Control ctrl)
        {
            if (!ctrl.IsHandleCreated) return false;
            return (GetWindowLong(ctrl.Handle, GWL_STYLE) & WS_VSCROLL) != 0;
        }

        /// <summary>
        /// Marshals itself onto the UI thread. It then stops and removes every meter whose serial
        /// number matches, so duplicates are all removed. portName is used only in the log line.
        /// </summary>
        private void RemoveDevice(string serialNumber, string portName)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new RemoveDeviceDelegate(RemoveDevice), serialNumber, portName);
                    return;
                }

                LogWrapper.Debug("MainForm.RemoveDevice START::" + portName + ":" + serialNumber);

                int removeIndex = 0;
                // Iterates from the end so that RemoveAt does not shift the indices still to be
                // visited.
                for (int i = meterPanel.Controls.Count - 1; i >= 0; i--)
                {
                    BrareLia.Module.UcMeterBase control = meterPanel.Controls[i] as BrareLia.Module.UcMeterBase;

                    if (control.MeterInfo.SN.Equals(serialNumber))
                    {
                        // HPC meters are stopped through their typed DataPickerInstance. Every
                        // other meter is stopped through the base DataPicker.
                        if (control is UcMeterHPC)
                        {
                            (control as UcMeterHPC).DataPickerInstance.Stop();
                        }
                        else
                        {
                            // The data picker is stopped before the control leaves the panel.
                            control.DataPicker.Stop();
                        }
                        removeIndex = i;
                        meterPanel.Controls.RemoveAt(i);
                    }
                }
                // In Free and TrialDemo deployments the demo label is brought back to the front
                // after the panel changes.
                if (DeployVersion == Registeration.DeployVersionEnum.Free || DeployVersion == Registeration.DeployVersionEnum.TrialDemo)
                {
                    lblDemo.BringToFront();
                }
                ShowDeviceCount();

                // The width is recalculated the same way as in SetView, because removing meters
                // can hide the vertical scrollbar.
                if (CurrView == ViewType.Device)
                {
                    if (meterPanel.VerticalScroll.Visible)
                        meterPanel.Width = this.Width - 20;
                    else
                        meterPanel.Width = this.Width - 10;
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        #endregion
    }
}
