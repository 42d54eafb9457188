/*
 * Handles the main form's meter-panel events: removing a device's meters, refreshing them,
 * shutting the application down, pushing collection settings to every meter, and checking whether
 * a location or port is already in use. Each routine walks meterPanel.Controls and branches on the
 * meter control's concrete type, because each type exposes its own DataPickerInstance or
 * DataPicker. Removal and shutdown both stop each meter's data picker before anything else is
 * released. The settings push reads SystemSet and the form's CollectSetting once per call and
 * applies them to every meter in panel order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrareLia.DataAccess;
using BrareLia.BizLogic;
using BrareLia.Module;
using BrareLia.Configuration;
using T02_Tips;
using BrareLia.Base;
using BrareLia.Controls.VG.Multi;
using BrareLia.IOComm;
using BrareLia.Model;

namespace BrareLia
{
    /// <summary>
    /// 事件处理部分
    /// </summary>
    public partial class MainForm
    {

        #region 删除设备
        /// <summary>
        /// 彻底删除设备
        /// </summary>
        private void RemoveDeviceThoroughly(String portName)
        {
            // The whole body sits in one try block, so an exception on any meter is logged and
            // ends the call; meters not yet visited stay in the panel, and the demo label, device
            // count and panel width updates are skipped.
            try
            {
                // When called from a scanner or worker thread, the call is marshalled to the UI
                // thread, because the panel's controls can only be changed there.
                if (this.InvokeRequired)
                {
                    // Invoke is synchronous, so the caller waits until the UI-thread pass of this
                    // same method has removed the matching meters.
                    this.Invoke(new Action<string>(RemoveDeviceThoroughly), new object[] { portName });
                }
                else
                {
                    int index = 0;
                    // The loop runs from the last index down to 0, so RemoveAt(idx) only shifts
                    // controls that have already been checked. For example, with 3 meters where
                    // indices 2 and 0 match, index 2 is removed first and index 0 is still valid
                    // afterwards.
                    for (int idx = meterPanel.Controls.Count - 1; idx >= 0; idx--)
                    {
                        UcMeterBase meter = meterPanel.Controls[idx] as UcMeterBase;
                        // A meter with no machine attached can never match a port, so it is
                        // skipped without touching its data picker.
                        if (meter.MeterInfo.MachineInstance == null)
                            continue;
                        // Matching is a case-insensitive equality test, so "com3" matches a
                        // machine whose PortName is "COM3"; an IP matches a network machine's
                        // "IP:port". Every meter that matches is removed, not just the first.
                        string machinePort = meter.MeterInfo.MachineInstance.PortName;
                        if (!string.Equals(machinePort, portName, StringComparison.OrdinalIgnoreCase) &&
                            !machinePort.StartsWith(portName + ":", StringComparison.OrdinalIgnoreCase))
                            continue;

                        // The data picker is stopped before the control and machine are released,
                        // so collection is halted before the port is closed. The first matching
                        // type wins; T02Meter disposes its picker instead of stopping it, and any
                        // other type falls back to the base DataPicker.
                        if (meter is UcMeterHPC)
                        {
                            (meter as UcMeterHPC).DataPickerInstance.Stop();
                        }
                        else if (meter is UcMeterMPC2)
                        {
                            (meter as UcMeterMPC2).DataPickerInstance.Stop();
                        }
                        else if (meter is UcMeterDPG2)
                        {
                            (meter as UcMeterDPG2).DataPickerInstance.Stop();
                        }
                        else if (meter is UcMeterDPC2)
                        {
                            (meter as UcMeterDPC2).DataPickerInstance.Stop();
                        }
                        else if (meter is UcMeterDPCEX_DPC)
                        {
                            (meter as UcMeterDPCEX_DPC).DataPickerInstance.Stop();
                        }
                        else if (meter is UcMeterDPCEX_PGC)
                        {
                            (meter as UcMeterDPCEX_PGC).DataPickerInstance.Stop();
                        }
                        else if (meter is UcMeterDPCEX_PTR)
                        {
                            (meter as UcMeterDPCEX_PTR).DataPickerInstance.Stop();
                        }
                        else if (meter is T02Meter)
                        {
                            (meter as T02Meter).DataPickerInstance.Dispose();
                        }
                        else if (meter is UcMeterPPI)
                        {
                            (meter as UcMeterPPI).DataPickerInstance.Stop();
                        }
                        else if (meter is VirtualMultiUcMeter)
                        {
                            (meter as VirtualMultiUcMeter).DataPickerInstance.Stop();
                        }
                        else
                            meter.DataPicker.Stop();

                        index = idx;
                        // The log line is written before removal, so the port and serial number
                        // are recorded even if a later close or dispose throws.
                        LogWrapper.Debug("MainForm.RemoveDevice START::" + portName + ":" + meter.MeterInfo.SN);
                        // Teardown order: the control leaves the panel, then the machine is closed
                        // and disposed, then the control itself is disposed.
                        meterPanel.Controls.RemoveAt(idx);
                        meter.MeterInfo.MachineInstance.Close();
                        meter.MeterInfo.MachineInstance.Dispose();
                        meter.Dispose();

                        // The network scanner's record is removed under the machine's own
                        // PortName, which may be a full "IP:port" value, while the lines below
                        // remove the port argument exactly as it was passed.
                        this.MeterScanner.NetScan.ExistedPorts.Remove(meter.MeterInfo.MachineInstance.PortName);

                        // The scanner's records of existing serial numbers, ports and device UUIDs
                        // are cleared, so this serial number and port are no longer counted as
                        // existing. The UUID entry is removed using the port argument as the key.
                        this.MeterScanner.ExistedSN.Remove(meter.MeterInfo.SN);
                        this.MeterScanner.ExistedPorts.Remove(portName);
                        this.MeterScanner.ExistedDeviceUuids.Remove(portName);
                    }

                    //如果为演示版，重新显示演示控件
                    if (DeployVersion == Registeration.DeployVersionEnum.Demo ||
                        DeployVersion == Registeration.DeployVersionEnum.TrialDemo)
                    {
                        // In the demo and trial demo deployments the demo label is raised above
                        // the panel again after a meter is removed.
                        this.lblDemo.BringToFront();
                    }
                    //显示设备数量
                    ShowDeviceCount();

                    //调整设备面板大小
                    if (CurrView == Model.ViewType.Device)
                    {
                        // The panel is sized to the form width minus 20 when its vertical
                        // scrollbar shows and minus 10 otherwise. For a form 800 wide, that is 780
                        // with the scrollbar and 790 without it.
                        if (meterPanel.VerticalScroll.Visible)
                            meterPanel.Width = this.Width - 20;
                        else
                            meterPanel.Width = this.Width - 10;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged; the caller gets no sign that removal stopped
                // partway.
                LogWrapper.Exception(ex);
            }
        }
        #endregion

        #region 刷新设备列表
        /// <summary>
        /// 刷新设备列表
        /// </summary>
        private void RefreshDeviceList()
        {
            // Each control is cast to UcMeterBase as the foreach walks the panel.
            foreach (UcMeterBase item in meterPanel.Controls)
            {
                item.Refresh();
                // DoEvents pumps pending window messages after each meter repaints, so the form
                // stays responsive while many meters refresh.
                System.Windows.Forms.Application.DoEvents();
            }
        }
        #endregion

        #region 窗口关闭、退出应用程序
        /// <summary>
        /// 退出系统
        /// </summary>
        private void DisposeAllResources()
        {
            // Shutdown sequence: the scanner, the storage worker and every meter's data picker are
            // stopped, then the T02 tip and the beep helper are released, and finally the process
            // exits.
            LogWrapper.Info("Dispose All Resources");
            // Parallel.Invoke runs the three stop actions concurrently and returns only after all
            // three have finished, so the steps below start once scanning, storage and meter
            // pickers have all stopped.
            System.Threading.Tasks.Parallel.Invoke(() =>
            {
                MeterScanner.Stop();

            }, () =>
            {
                StorageWorker.Stop();

            }, () =>
            {
                MeterDispose();
            });

            // This runs only after the parallel stops have returned.
            T02Meter.StopT02TipIfExist();

            BeepHelper.Dispose();
            // Environment.Exit ends the process with the current exit code, so no code after this
            // call runs.
            Environment.Exit(Environment.ExitCode);
        }

        /// <summary>
        /// Stops one meter's data collection by dispatching on its concrete type, since each type
        /// holds its own DataPickerInstance. Checks run top to bottom and the first matching type
        /// wins. MeterDispose calls this concurrently, one call per meter.
        /// </summary>
        private void DisposeMeter(UcMeterBase meterControl)
        {
            // Types not named here fall through to the base DataPicker.Stop at the end.
            if (meterControl is Module.UcMeterDDT)
            {
                (meterControl as Module.UcMeterDDT).DataPickerInstance.Stop();
            }
            else if (meterControl is Module.UcMeterDPC2)
            {
                (meterControl as Module.UcMeterDPC2).DataPickerInstance.Stop();
            }
            else if (meterControl is Module.UcMeterHPC)
            {
                (meterControl as Module.UcMeterHPC).DataPickerInstance.Stop();
            }
            else if (meterControl is Module.UcMeterDPGW)
            {
                (meterControl as Module.UcMeterDPGW).DataPickerInstance.Stop();
            }
            else if (meterControl is VGUcMeter)
            {
                (meterControl as VGUcMeter).DataPickerInstance.Stop();
            }
            else if (meterControl is T02Meter)
            {
                (meterControl as T02Meter).DataPickerInstance.StopReadingValue(true);
                (meterControl as T02Meter).DataPickerInstance.Dispose();
            }
            else if (meterControl is Module.UcMeterDPCEX_PTR)
            {
                (meterControl as Module.UcMeterDPCEX_PTR).DataPickerInstance.Stop();
            }
            else if (meterControl is Module.UcMeterDPCEX_PGC)
            {
                (meterControl as Module.UcMeterDPCEX_PGC).DataPickerInstance.Stop();
            }
            else if (meterControl is Module.UcMeterDPCEX_DPC)
            {
                (meterControl as Module.UcMeterDPCEX_DPC).DataPickerInstance.Stop();
            }
            else if (meterControl is Module.UcMeterMPC)
            {
                (meterControl as Module.UcMeterMPC).DataPickerInstance.Stop();
            }
            else if (meterControl is Module.UcMeterMPC2)
            {
                (meterControl as Module.UcMeterMPC2).DataPickerInstance.Stop();
            }
            else if (meterControl is UcMeterDPSEX)
            {
                // Only the DPSEX branch checks for a null picker first; when it is null, nothing
                // is stopped for that meter.
                if ((meterControl as Module.UcMeterDPSEX).DataPicker != null)
                    (meterControl as Module.UcMeterDPSEX).DataPicker.Stop();
            }
            else
                meterControl.DataPicker.Stop();
        }

        /// <summary>
        /// 各设备仪器数据释放
        /// </summary>
        private void MeterDispose()
        {
            // The panel's controls are first copied into a list, so the parallel pass below works
            // on a fixed snapshot of the meters.
            List<UcMeterBase> meters = new List<UcMeterBase>();

            foreach (UcMeterBase item in meterPanel.Controls)
            {
                meters.Add(item);
            }

            // PLINQ's ForAll runs DisposeMeter for each meter on worker threads and returns only
            // when every call has completed; exceptions from the calls are gathered into an
            // AggregateException.
            meters
            .AsParallel()
            .ForAll(t => DisposeMeter(t));
        }
        #endregion

        #region 应用、保存参数
        /// <summary>
        /// 应用采集设置
        /// </summary>
        private void ApplyCollectSetting(bool modifiedIntervals)
        {

            // A setting counts as true only when its text, upper-cased, equals "TRUE"; "true" and
            // "True" qualify, while any other text, including an empty string, gives false.
            bool oriDateTimeStyle = SystemSet.Instance["IsDateTimeStyle"].ToUpper().Equals("TRUE");
            bool oriTimeSpan = (Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, "DateTimeStyle", "TimeSpan").ToUpper().Equals("TRUE"));

            // The same SystemSet key and INI entry are read again here.
            bool newDateTimeStyle = SystemSet.Instance["IsDateTimeStyle"].ToUpper().Equals("TRUE");
            bool newTimeSpan = (Utilities.ReadINIValue(GlobalParameters.AlarmFilePath, "DateTimeStyle", "TimeSpan").ToUpper().Equals("TRUE"));

            bool isSwitchDateTimeStyle = (oriDateTimeStyle != newDateTimeStyle) || (oriTimeSpan != newTimeSpan);

            // All per-meter work is done by UpdateMeterParam, which receives the flag saying
            // whether the collection intervals were changed.
            UpdateMeterParam(modifiedIntervals);
        }

        /// <summary>
        /// Applies the current baud rate, chart style, record-name flag and collection setting to
        /// every meter in the panel, then either restarts collection or reapplies the chart style.
        /// Branches are tested in order and the first matching type wins, so a type that derives
        /// from another one listed earlier would take that earlier branch.
        /// </summary>
        private void UpdateMeterParam(bool modifiedIntervals)
        {
            int baudRate = 9600;
            ChartStyle chartStyle = ChartStyle.AutoScale;

            // The baud rate is read once per call and applied to each meter below whose branch
            // sets BaudRate.
            int.TryParse(SystemSet.Instance["IOBaudRate"], out baudRate);

            // The chart style is parsed ignoring case, so "autoscale" and "AutoScale" give the
            // same value.
            Enum.TryParse(SystemSet.Instance["ChartStyle"], true, out chartStyle);

            // The IsRecordName setting is read again from SystemSet inside each branch rather than
            // once before this loop.
            foreach (UserControl con in meterPanel.Controls)
            {
                #region DeviceType.DPG
                // The DPG, PGC, DPGW, APC2, PGC2, DPG2 and DPSEX branches also refresh whether the
                // meter's temperature chart is hidden.
                if (con is Module.UcMeterDPG)
                {
                    (con as Module.UcMeterDPG).RefreshIsHideTemperatureChart();

                    // The form-wide CollectSetting is passed to SerializerFactory.Copy along with
                    // this meter's own CollectSetting.
                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterDPG).DataPicker.CollectSetting);

                    (con as Module.UcMeterDPG).DataPicker.BaudRate = baudRate;
                    (con as Module.UcMeterDPG).DataPicker.ChartStyle = chartStyle;
                    (con as Module.UcMeterDPG).DataPicker.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.PGC
                else if (con is Module.UcMeterPGC)
                {
                    (con as Module.UcMeterPGC).RefreshIsHideTemperatureChart();

                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterPGC).DataPicker.CollectSetting);

                    (con as Module.UcMeterPGC).DataPicker.BaudRate = baudRate;
                    (con as Module.UcMeterPGC).DataPicker.ChartStyle = chartStyle;
                    (con as Module.UcMeterPGC).DataPicker.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.HPC
                else if (con is Module.UcMeterHPC)
                {
                    // Copy is called before the minimum-interval check below, so the check acts on
                    // the picker's setting as it stands after the copy.
                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterHPC).DataPickerInstance.CollectSetting);


                    CollectionSetting collectSetting = (con as Module.UcMeterHPC).DataPickerInstance.CollectSetting;
                    // The shortest allowed interval is 0.3 s over a Bluetooth LE connection and
                    // 0.1 s otherwise.
                    decimal minSpan = (con as Module.UcMeterHPC).DataPickerInstance.machine.IsBLEConnect ? 0.3m : 0.1m;
                    // Raising the interval applies only when hours and minutes are both 0. For
                    // example, 0 h 0 min 0.2 s over BLE becomes 0.3 s, and over a wired link it
                    // stays 0.2 s; 0 h 1 min 0.05 s is left unchanged.
                    if (collectSetting.IntervalHours == 0 && collectSetting.IntervalMinutes == 0 && collectSetting.IntervalSeconds < minSpan)
                        collectSetting.IntervalSeconds = minSpan;

                    (con as Module.UcMeterHPC).DataPickerInstance.BaudRate = baudRate;
                    (con as Module.UcMeterHPC).DataPickerInstance.ChartStyle = chartStyle;
                    (con as Module.UcMeterHPC).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.DPGW
                else if (con is Module.UcMeterDPGW)//DPGW PGCW
                {
                    (con as Module.UcMeterDPGW).RefreshIsHideTemperatureChart();

                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterDPGW).DataPickerInstance.CollectSetting);

                    (con as Module.UcMeterDPGW).DataPickerInstance.BaudRate = baudRate;
                    (con as Module.UcMeterDPGW).DataPickerInstance.ChartStyle = chartStyle;
                    (con as Module.UcMeterDPGW).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.T001
                else if (con is T01Meter)
                {
                    SerializerFactory.Copy(CollectSetting, (con as T01Meter).DataPickerInstance.CollectSetting);

                    (con as T01Meter).DataPickerInstance.ChartStyle = chartStyle;
                    (con as T01Meter).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.RTC
                else if (con is RTCMeter)
                {
                    SerializerFactory.Copy(CollectSetting, (con as RTCMeter).DataPickerInstance.CollectSetting);

                    (con as RTCMeter).DataPickerInstance.ChartStyle = chartStyle;
                    (con as RTCMeter).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.UTC
                else if (con is UTCMeter)
                {
                    SerializerFactory.Copy(CollectSetting, (con as UTCMeter).DataPickerInstance.CollectSetting);

                    (con as UTCMeter).DataPickerInstance.ChartStyle = chartStyle;
                    (con as UTCMeter).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.MPC-USB
                else if (con is UcMeterMPC)
                {
                    SerializerFactory.Copy(CollectSetting, (con as UcMeterMPC).DataPickerInstance.CollectSetting);

                    (con as UcMeterMPC).DataPickerInstance.ChartStyle = chartStyle;
                    (con as UcMeterMPC).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.MPC2-USB
                else if (con is UcMeterMPC2)
                {
                    SerializerFactory.Copy(CollectSetting, (con as UcMeterMPC2).DataPickerInstance.CollectSetting);

                    (con as UcMeterMPC2).DataPickerInstance.ChartStyle = chartStyle;
                    (con as UcMeterMPC2).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.APC2
                else if (con is UcMeterAPC2)
                {
                    (con as UcMeterAPC2).RefreshIsHideTemperatureChart();

                    SerializerFactory.Copy(CollectSetting, (con as UcMeterAPC2).DataPickerInstance.CollectSetting);

                    (con as UcMeterAPC2).DataPickerInstance.BaudRate = baudRate;
                    (con as UcMeterAPC2).DataPickerInstance.ChartStyle = chartStyle;
                    (con as UcMeterAPC2).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.PGC2
                else if (con is UcMeterPGC2)
                {
                    (con as UcMeterPGC2).RefreshIsHideTemperatureChart();

                    SerializerFactory.Copy(CollectSetting, (con as UcMeterPGC2).DataPickerInstance.CollectSetting);

                    (con as UcMeterPGC2).DataPickerInstance.BaudRate = baudRate;
                    (con as UcMeterPGC2).DataPickerInstance.ChartStyle = chartStyle;
                    (con as UcMeterPGC2).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.DPG2
                else if (con is Module.UcMeterDPG2)
                {
                    (con as Module.UcMeterDPG2).RefreshIsHideTemperatureChart();

                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterDPG2).DataPickerInstance.CollectSetting);

                    CollectionSetting collectSetting = (con as Module.UcMeterDPG2).DataPickerInstance.CollectSetting;
                    // DPG2 minimum: 0.5 s over BLE, 0.1 s otherwise; the interval is raised by the
                    // same rule as for HPC.
                    decimal minSpan = (con as Module.UcMeterDPG2).DataPickerInstance.MachineInstance.IsBLEConnect ? 0.5m : 0.1m;
                    if (collectSetting.IntervalHours == 0 && collectSetting.IntervalMinutes == 0 && collectSetting.IntervalSeconds < minSpan)
                        collectSetting.IntervalSeconds = minSpan;

                    (con as Module.UcMeterDPG2).DataPickerInstance.BaudRate = baudRate;
                    (con as Module.UcMeterDPG2).DataPickerInstance.ChartStyle = chartStyle;
                    (con as Module.UcMeterDPG2).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.DDT
                else if (con is Module.UcMeterDDT)
                {
                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterDDT).DataPickerInstance.CollectSetting);

                    CollectionSetting collectSetting = (con as Module.UcMeterDDT).DataPickerInstance.CollectSetting;
                    // DDT minimum: 1 s over BLE, 0.5 s otherwise. This branch and DPC2 set no
                    // BaudRate, and neither do T01, RTC, UTC, MPC or MPC2.
                    decimal minSpan = (con as Module.UcMeterDDT).DataPickerInstance.MachineInstance.IsBLEConnect ? 1 : 0.5m;
                    if (collectSetting.IntervalHours == 0 && collectSetting.IntervalMinutes == 0 && collectSetting.IntervalSeconds < minSpan)
                        collectSetting.IntervalSeconds = minSpan;

                    (con as Module.UcMeterDDT).DataPickerInstance.ChartStyle = chartStyle;
                    (con as Module.UcMeterDDT).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.DPC2
                else if (con is Module.UcMeterDPC2)
                {
                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterDPC2).DataPickerInstance.CollectSetting);

                    CollectionSetting collectSetting = (con as Module.UcMeterDPC2).DataPickerInstance.CollectSetting;
                    // DPC2 minimum: 2 s over BLE, 0.5 s otherwise; for example, 0.8 s over BLE is
                    // raised to 2 s.
                    decimal minSpan = (con as Module.UcMeterDPC2).DataPickerInstance.MachineInstance.IsBLEConnect ? 2 : 0.5m;
                    if (collectSetting.IntervalHours == 0 && collectSetting.IntervalMinutes == 0 && collectSetting.IntervalSeconds < minSpan)
                        collectSetting.IntervalSeconds = minSpan;

                    (con as Module.UcMeterDPC2).DataPickerInstance.ChartStyle = chartStyle;
                    (con as Module.UcMeterDPC2).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.DPCEX_PTR
                else if (con is Module.UcMeterDPCEX_PTR)
                {
                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterDPCEX_PTR).DataPickerInstance.CollectSetting);


                    CollectionSetting collectSetting = (con as Module.UcMeterDPCEX_PTR).DataPickerInstance.CollectSetting;
                    // The picker is cast to DataPickerDPCEX_PTR to reach its machine. All three
                    // DPCEX types use 2 s over BLE and 0.6 s otherwise.
                    decimal minSpan = ((con as Module.UcMeterDPCEX_PTR).DataPickerInstance as DataPickerDPCEX_PTR).MachineInstance.IsBLEConnect ? 2 : 0.6m;
                    if (collectSetting.IntervalHours == 0 && collectSetting.IntervalMinutes == 0 && collectSetting.IntervalSeconds < minSpan)
                        collectSetting.IntervalSeconds = minSpan;

                    (con as Module.UcMeterDPCEX_PTR).DataPickerInstance.BaudRate = baudRate;
                    (con as Module.UcMeterDPCEX_PTR).DataPickerInstance.ChartStyle = chartStyle;
                    (con as Module.UcMeterDPCEX_PTR).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.DPCEX_PGC
                else if (con is Module.UcMeterDPCEX_PGC)
                {
                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterDPCEX_PGC).DataPickerInstance.CollectSetting);


                    CollectionSetting collectSetting = (con as Module.UcMeterDPCEX_PGC).DataPickerInstance.CollectSetting;
                    decimal minSpan = ((con as Module.UcMeterDPCEX_PGC).DataPickerInstance as DataPickerDPCEX_PGC).MachineInstance.IsBLEConnect ? 2 : 0.6m;
                    if (collectSetting.IntervalHours == 0 && collectSetting.IntervalMinutes == 0 && collectSetting.IntervalSeconds < minSpan)
                        collectSetting.IntervalSeconds = minSpan;

                    (con as Module.UcMeterDPCEX_PGC).DataPickerInstance.BaudRate = baudRate;
                    (con as Module.UcMeterDPCEX_PGC).DataPickerInstance.ChartStyle = chartStyle;
                    (con as Module.UcMeterDPCEX_PGC).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.DPCEX_DPC
                else if (con is Module.UcMeterDPCEX_DPC)
                {
                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterDPCEX_DPC).DataPickerInstance.CollectSetting);


                    CollectionSetting collectSetting = (con as Module.UcMeterDPCEX_DPC).DataPickerInstance.CollectSetting;
                    decimal minSpan = ((con as Module.UcMeterDPCEX_DPC).DataPickerInstance as DataPickerDPCEX_DPC).MachineInstance.IsBLEConnect ? 2 : 0.6m;
                    if (collectSetting.IntervalHours == 0 && collectSetting.IntervalMinutes == 0 && collectSetting.IntervalSeconds < minSpan)
                        collectSetting.IntervalSeconds = minSpan;

                    (con as Module.UcMeterDPCEX_DPC).DataPickerInstance.BaudRate = baudRate;
                    (con as Module.UcMeterDPCEX_DPC).DataPickerInstance.ChartStyle = chartStyle;
                    (con as Module.UcMeterDPCEX_DPC).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.DPSEX
                else if (con is UcMeterDPSEX)
                {
                    (con as Module.UcMeterDPSEX).RefreshIsHideTemperatureChart();

                    // DPSEX works through the base DataPicker property rather than a
                    // DataPickerInstance.
                    SerializerFactory.Copy(CollectSetting, (con as Module.UcMeterDPSEX).DataPicker.CollectSetting);


                    CollectionSetting collectSetting = (con as Module.UcMeterDPSEX).DataPicker.CollectSetting;
                    // DPSEX uses a fixed 0.3 s minimum whatever the connection type.
                    decimal minSpan = 0.3m;
                    if (collectSetting.IntervalHours == 0 && collectSetting.IntervalMinutes == 0 && collectSetting.IntervalSeconds < minSpan)
                        collectSetting.IntervalSeconds = minSpan;


                    (((con as Module.UcMeterDPSEX).DataPicker) as DPS_EXDataPicker).SwitchCollectMode(false, 0);

                    (con as Module.UcMeterDPSEX).DataPicker.BaudRate = baudRate;
                    (con as Module.UcMeterDPSEX).DataPicker.ChartStyle = chartStyle;
                    (con as Module.UcMeterDPSEX).DataPicker.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.VG
                else if (con is VGUcMeter)
                {
                    // The T02 branch below is the only typed branch that makes no Copy call; it
                    // sets only baud rate, chart style and the record-name flag.
                    SerializerFactory.Copy(CollectSetting, (con as VGUcMeter).DataPickerInstance.CollectSetting);

                    (con as VGUcMeter).DataPickerInstance.BaudRate = baudRate;
                    (con as VGUcMeter).DataPickerInstance.ChartStyle = chartStyle;
                    (con as VGUcMeter).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.T02 /  T02_BETA_SKU1
                else if (con is T02Meter)
                {
                    (con as T02Meter).DataPickerInstance.BaudRate = baudRate;
                    (con as T02Meter).DataPickerInstance.ChartStyle = chartStyle;
                    (con as T02Meter).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.PCB
                else if (con is PCBMeter)
                {
                    SerializerFactory.Copy(CollectSetting, (con as PCBMeter).DataPickerInstance.CollectSetting);

                    CollectionSetting collectSetting = (con as PCBMeter).DataPickerInstance.CollectSetting;
                    // PCB uses a fixed 1 s minimum, so 0 h 0 min 0.5 s is raised to 1 s.
                    decimal minSpan = 1;
                    if (collectSetting.IntervalHours == 0 && collectSetting.IntervalMinutes == 0 && collectSetting.IntervalSeconds < minSpan)
                        collectSetting.IntervalSeconds = minSpan;

                    (con as PCBMeter).DataPickerInstance.BaudRate = baudRate;
                    (con as PCBMeter).DataPickerInstance.ChartStyle = chartStyle;
                    (con as PCBMeter).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region DeviceType.PPI
                else if (con is UcMeterPPI)
                {
                    SerializerFactory.Copy(CollectSetting, (con as UcMeterPPI).DataPickerInstance.CollectSetting);

                    (con as UcMeterPPI).DataPickerInstance.BaudRate = baudRate;
                    (con as UcMeterPPI).DataPickerInstance.ChartStyle = chartStyle;
                    (con as UcMeterPPI).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                #region Virtual Multi
                else if (con is VirtualMultiUcMeter)
                {
                    SerializerFactory.Copy(CollectSetting, (con as VirtualMultiUcMeter).DataPickerInstance.CollectSetting);

                    (con as VirtualMultiUcMeter).DataPickerInstance.BaudRate = baudRate;
                    (con as VirtualMultiUcMeter).DataPickerInstance.ChartStyle = chartStyle;
                    (con as VirtualMultiUcMeter).DataPickerInstance.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }
                #endregion

                else
                {
                    // Any other control is treated as a UcMeterBase and configured through its
                    // base DataPicker.
                    SerializerFactory.Copy(CollectSetting, (con as UcMeterBase).DataPicker.CollectSetting);

                    (con as UcMeterBase).DataPicker.BaudRate = baudRate;
                    (con as UcMeterBase).DataPicker.ChartStyle = chartStyle;
                    (con as UcMeterBase).DataPicker.IsRecordName = SystemSet.Instance["IsRecordName"].ToUpper().Equals("TRUE");
                }

                // After configuration, each meter takes one path. If intervals changed and the
                // meter is logging, it recollects only when it is online; a logging meter that is
                // offline gets neither step. In every other case the chart style is reapplied.
                if (modifiedIntervals && (con as UcMeterBase).LogFlag)
                {
                    // ReCollect is reached only when modifiedIntervals is true, LogFlag is set and
                    // the status is Online.
                    if ((con as UcMeterBase).MeterInfo.Status == MeterStatus.Online)
                    {
                        (con as UcMeterBase).ReCollect();
                    }
                }
                else
                    (con as UcMeterBase).ApplyChartStyle(true);
                // Each meter adds a 20 ms pause, so a panel of 10 meters adds about 200 ms to this
                // call.
                Utilities.Sleep(20);
            }
        }
        #endregion

        #region 判断设备是否重复
        /// <summary>
        /// 判断设备的Location属性是否重复
        /// </summary>
        private Boolean IsAssignedLocation(String location)
        {
            // Returns true as soon as any meter's machine has a Location equal to the given one.
            foreach (UserControl device in meterPanel.Controls)
            {
                try
                {
                    // Meters whose machine has a null Location are skipped.
                    if ((device as UcMeterBase).MeterInfo.MachineInstance.Location != null)
                    {
                        // string.Equals is ordinal and case-sensitive here, so "Lab1" and "lab1"
                        // count as different locations.
                        if ((device as UcMeterBase).MeterInfo.MachineInstance.Location.Equals(location))
                            return true;
                    }
                }
                catch (Exception ex)
                {
                    // An exception while reading one control is logged and the loop continues with
                    // the next control.
                    LogWrapper.Exception(ex);
                }
            }
            // An empty panel, or one where no location matched, gives false.
            return false;
        }

        /// <summary>
        /// 判断设备的Key是否重复
        /// </summary>
        private Boolean IsAssignedDevice(MachineBase apparatu)
        {
            // The port check is case-sensitive, unlike RemoveDeviceThoroughly, which matches ports
            // ignoring case; "COM3" and "com3" are different here.
            try
            {
                // Controls that are not UcMeterBase are ignored.
                foreach (UserControl meter in meterPanel.Controls)
                {
                    if (meter is UcMeterBase)
                    {
                        String a = apparatu.PortName;
                        // The meter's MeterInfo.PortName is compared with the candidate machine's
                        // PortName using ordinal string equality.
                        Boolean same = (meter as UcMeterBase).MeterInfo.PortName == apparatu.PortName;
                        if (same)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                // On any exception the device is reported as already assigned, so a failed check
                // answers true rather than false.
                return true;
            }
        }
        #endregion
    }
}
