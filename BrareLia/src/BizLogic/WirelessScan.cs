/*
 * Runs the background polling loop for wireless gauges reached through an HID receiver and feeds
 * their readings to the main form. Each pass of RuntimePatrol goes through a fixed order: wait for
 * configuration, wait out a removable-drive mode, find the receiver and join the configured
 * channel. It then confirms the channel still matches, adds newly reported devices, and reads each
 * loaded gauge's values. Running and Stopped are the flags shared with StopPatrol, which clears
 * Running and briefly waits for Stopped. An exception in a pass drops the receiver and network
 * state, so the next pass starts again from the scan.
 */
using System;
using System.Threading;
using BrareLia.Module;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.DPG2;
using Selbera.Comm.Devices.PCB;
using Selbera.Comm.Devices.TAU;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using BrareLia.Forms;
using Selbera.Domain.DataProcessing;
using System.Collections.Generic;
using BrareLia.Model;
using BrareLia.DataAccess;
using System.IO;

namespace BrareLia.BizLogic
{
    public class WirelessScan
    {
        /// <summary>
        /// A process-wide receiver instance, which new gauges also receive as their
        /// MachineInstance.
        /// </summary>
        DPGWMachine machineW = DPGWMachine.GetInstance();
        MainForm mainForm = null;
        /// <summary>
        /// StopPatrol clears Running to end the loop. Only RuntimePatrol's finally block sets
        /// Stopped, which lets StopPatrol see that the loop has exited. IsGetValue turns true after
        /// the first good temperature reading and from then on skips the configuration wait.
        /// </summary>
        bool Running = false;
        bool Stopped = true;
        bool IsGetValue = false;
        public WirelessScan(MainForm parentForm)
        {
            mainForm = parentForm;
        }
        /// <summary>
        /// Blocks the calling thread until Running is cleared or an exception escapes the outer
        /// try. While the form's KeepToDisconver flag is false, each pass is skipped without ending
        /// the loop.
        /// </summary>
        public void RuntimePatrol()
        {

            DateTime timeBatteryEnergy = DateTime.Now;
            Running = true;
            Stopped = false;
            try
            {
                bool FindWirelessMasterDevice = false;
                bool IsNetJoined = false;
                // Receiver, network and channel state persist across passes; the steps read and
                // update them by ref, so each pass resumes from the state the last one left.
                int currentChannel = 1;

                // A pass that completes or fails waits these 100 ms on top of the 10 ms at the top
                // of the loop; a pass ended early by continue skips this wait.
                int intervalWhenDisconnect = 100;
                while (true)
                {
                    Thread.Sleep(10);
                    // Running is checked after each step that can block for a long time, so a stop
                    // request takes effect between steps.
                    if (!Running)
                        break;
                    if (!mainForm.KeepToDisconver)
                    {
                        continue;
                    }
                    IsNeedConfiguration();
                    if (!Running)
                        break;
                    try
                    {
                        //当设备不在U盘模式下
                       
                        CheckUDeskMode(FindWirelessMasterDevice);

                        ScanWirelessDevice(ref  FindWirelessMasterDevice);
                        if (!Running)
                            break;

                        if (!QueryWirelessNetStatus(FindWirelessMasterDevice, ref  IsNetJoined, ref currentChannel))
                        {
                            continue;
                        }
                        //Conrol Channel
                        if (!CheckChannelChangeStatus(ref IsNetJoined, ref currentChannel))
                        {
                            continue;
                        }

                        if (CheckWirelessIsOffline())
                        {
                            continue;
                        }
                        CheckWirelessIsNewDeciveAdd();
                        if (!Running)
                            break;
                        RealTimeGetValueAndStatus(ref  timeBatteryEnergy);
                    }
                    catch (Exception ex)
                    {
                      
                        // Any failure in a pass closes the receiver and clears the found and
                        // joined flags, so the next pass scans and joins again. Buffered gauge
                        // readings are blanked so no stale value stays in them.
                        machineW.Dispose();
                        FindWirelessMasterDevice = false;
                        IsNetJoined = false;
                        foreach (var meter in mainForm.LoadedDPGWGauges)
                        {
                            meter.BufferPressure = string.Empty;
                            meter.BufferTemperature = string.Empty;
                        }
                        
                        LogWrapper.Exception(ex);
                    }

                    Thread.Sleep(intervalWhenDisconnect);
                }
            }
            catch (Exception ex1)
            {
                LogWrapper.Exception(ex1);
            }
            finally
            {
                // On exit the receiver is closed and Stopped is set, which StopPatrol waits for.
                // If the form asked for a reboot, Reboot is queued on the UI thread with
                // BeginInvoke, so this thread does not wait for it.
                machineW.Dispose();
                Running = false;
                Stopped = true;
                // Reboot
                if (mainForm != null && mainForm.IsDisposed == false && mainForm.IsReboot)
                {
                    mainForm.BeginInvoke((System.Threading.ThreadStart)mainForm.Reboot);
                }
            }
        }

        /// <summary>
        /// Returns true when the loop confirms its exit within about 100 ms, checked every 10 ms.
        /// Otherwise it returns false, with Running already cleared, so the loop still ends at its
        /// next Running check. The receiver is disposed in both cases.
        /// </summary>
        public bool StopPatrol()
        {
            try
            {
                Running = false;
                bool isStoped = true;
                DateTime waitStartTime = DateTime.Now;
                while (!Stopped)
                {
                    Thread.Sleep(10);
                    if ((DateTime.Now - waitStartTime).TotalMilliseconds > 100)
                    {
                        isStoped = false;
                        break;
                    }
                }
                if (machineW != null)
                {
                    machineW.Dispose();
                }
                return isStoped;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            return false;
        }

        /// <summary>
        /// Polls about once a second until a value has been read or no configuration is needed.
        /// While configuration is needed, the wizard is shown modally on the UI thread, and this
        /// loop blocks until it closes; a wizard closed by Cancel ends the polling.
        /// </summary>
        void IsNeedConfiguration()
        {
            WirelessHelper wh = new WirelessHelper();
            while (true)
            {
                if (IsGetValue)
                    return;
                // The sleep runs before every check, so even a call that needs no wizard waits at
                // least 1 s.
                System.Threading.Thread.Sleep(1000);
                if (!IsGetValue)
                {
                    if (wh.IsNeedConfiguration())
                    {
                        bool cancelled = false;
                        // Invoke blocks this thread until the lambda has finished, so cancelled is
                        // already set when it is read; any result other than Cancel loops back and
                        // checks again.
                        mainForm.Invoke(new EventHandler((sender, e) =>
                            {

                                frmWMDWizards wizard = new frmWMDWizards();

                                cancelled = wizard.ShowDialog() == System.Windows.Forms.DialogResult.Cancel;
                            }));
                        if (cancelled)
                            return;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Runs only while the receiver has not been found. It rechecks the drives every 100 ms and
        /// keeps waiting as long as a removable drive carries the volume label below, logging the
        /// unplug hint only once. An error while reading the drives ends the wait.
        /// </summary>
        void CheckUDeskMode(bool FindWirelessMasterDevice)
        {
            if (!FindWirelessMasterDevice)
            {
                LogWrapper.Info("Checking U-disk mode...");

                bool hasUDeviceMode = false;
                int count = 0;
                do
                {
                    System.Threading.Thread.Sleep(100);
                    hasUDeviceMode = false;
                    try
                    {
                        DriveInfo[] drives = DriveInfo.GetDrives();

                        foreach (DriveInfo item in drives)
                        {
                            // The label is upper-cased before comparing, so the match ignores
                            // case.
                            if (item.DriveType == DriveType.Removable && item.VolumeLabel.ToUpper() == "CRP DISABLD")
                            {
                                if (count == 0)
                                {
                                    LogWrapper.Info("U-Disk Mode:Please unplug and plug device.");
                                }
                                hasUDeviceMode = true;
                                count++;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                        hasUDeviceMode = false;
                    }

                } while (hasUDeviceMode);
            }
        }
        /// <summary>
        /// Loops every 10 ms with no time limit until the HID receiver is found or the patrol is stopped.
        /// </summary>
        void ScanWirelessDevice(ref bool FindWirelessMasterDevice)
        {
            // Open is called on every attempt before FindHID, and a successful find reaches the
            // caller's flag through ref.
            while (!FindWirelessMasterDevice && Running)
            {
                System.Threading.Thread.Sleep(10);
                machineW.Open();
                if (machineW.FindHID())
                {
                    FindWirelessMasterDevice = true;
                    break;
                }
            }
        }
        bool QueryWirelessNetStatus(bool FindWirelessMasterDevice, ref bool IsNetJoined, ref int currentChannel)
        {
            // The join runs only when the receiver has been found but the network is not yet
            // joined; in every other state the method returns true and leaves the flags unchanged.
            if (FindWirelessMasterDevice && !IsNetJoined)
            {
                int channel = 1;
                // The configured channel comes from the setting WirelessChannel and falls back to
                // 1 when that setting is missing or not a number.
                if (!int.TryParse(SystemSet.Instance["WirelessChannel"], out channel))
                {
                    channel = 1;
                }
                currentChannel = machineW.ReadChannel();
                LogWrapper.Debug("Reading CurrentChannel: " + currentChannel);
                // If SetChannel fails, currentChannel keeps the value read from the receiver. Once
                // joined, CheckChannelChangeStatus then sees the mismatch, unless that value is 0,
                // and clears IsNetJoined.
                if (currentChannel != channel)
                {
                    if (machineW.SetChannel(channel))
                    {
                        currentChannel = channel;
                    }
                    LogWrapper.Debug("Setting CurrentChannel:" + currentChannel);
                }
                int count = 0;
                bool isChannelConfilict = false;
                // Polls every 100 ms. A conflict shows a modal notice and stops the polling.
                // Otherwise the network counts as joined only when ReadNetJoined succeeds and
                // SetShortAddress then succeeds as well. Polling gives up after 20 polls, which is
                // about 2 s plus the time the calls take.
                do
                {
                    System.Threading.Thread.Sleep(100);
                    if (machineW.IsChannelConflict())
                    {
                        isChannelConfilict = true;
                        LogWrapper.Debug("Warnning: Channel Conflict!");
                        frmChannelConflict channelConflictForm = new frmChannelConflict();
                        channelConflictForm.ShowDialog();
                        break;
                    }
                    else
                    {
                        IsNetJoined = machineW.ReadNetJoined() && machineW.SetShortAddress();
                        LogWrapper.Debug("Reading Network Status :" + (IsNetJoined ? "Joined" : "Not Joined") + " ------Count : " + (count++));
                    }
                    if (count >= 20)
                    {
                        break;
                    }
                } while (!IsNetJoined);

                // Returning false makes the main loop skip the rest of the pass, and because
                // IsNetJoined is still false, the next pass reads and sets the channel again.
                if (!IsNetJoined || isChannelConfilict)
                {
                    return false;
                }
            }
            return true;
        }
        bool CheckChannelChangeStatus(ref bool IsNetJoined, ref int currentChannel)
        {
            // Compares the configured channel with the one last read or set; a currentChannel of 0
            // never counts as a change. On a change, the join flag is cleared so the next pass
            // rejoins, and the gauges' buffered readings are set to null.
            int channel = 1;
            if (!int.TryParse(SystemSet.Instance["WirelessChannel"], out channel))
            {
                channel = 1;
            }
            //跟配置的不一致
            if (channel != currentChannel && currentChannel != 0)
            {
                LogWrapper.Debug("Warnning: Channel is changed!");
                IsNetJoined = false;

                foreach (var meter in mainForm.LoadedDPGWGauges)
                {
                    meter.BufferPressure = null;
                    meter.BufferTemperature = null;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// A detached receiver, or an attach check that throws, counts as an error, and the
        /// exception text is logged at debug level.
        /// </summary>
        bool CheckWirelessIsOffline()
        {
            int errorCount = 0;

            try
            {
                if (!machineW.Device.IsAttached)
                {
                    errorCount++;
                }
                else
                {
                    if (errorCount != 0)
                    {
                        errorCount = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                errorCount++;
                LogWrapper.Debug(ex.ToString());
            }
            if (errorCount > 5)
            {
                LogWrapper.Info("Wireless is missing !");
                return true;
            }
            return false;
        }

        /// <summary>
        /// 查找到新的无线设备 刷新表格列表
        /// </summary>
        void CheckWirelessIsNewDeciveAdd()
        {
            int interval = 50;
            // Each entry is colon-separated. It is handled only if it has enough fields, its first
            // field is device in any case, and its status field is 01.
            string[] Meters = machineW.GetMeters();
            List<Gauge> loadedGauge = mainForm.LoadedDPGWGauges;
            // Only real gauges are indexed by UniqueAddress, so a reported device that matches
            // only a virtual gauge is added as new. Two real gauges with the same UniqueAddress
            // make Add throw, which ends the pass in RuntimePatrol's catch.
            Dictionary<string, Gauge> dicLoadedGauge = new Dictionary<string, Gauge>();
            for (int i = 0; i < loadedGauge.Count; i++)
            {
                if (!(loadedGauge[i].IsVirtualGuageInfo))
                {
                    dicLoadedGauge.Add(loadedGauge[i].UniqueAddress, loadedGauge[i]);
                }
            }


            int deviceCount = 0;
            string currentMAC = null;
            string UniqueAddress = null;

            foreach (string item in Meters)
            {
                //\DEVICE:64:00-12-4b-00-01-07-90-3e:00-15-8d-00-01-2a-12-42:17:34406:0#
                if (item.Trim().Equals(string.Empty))
                {
                    continue;
                }
                string[] info = item.Split(':');
                if (info.Length < 6)
                    continue;

                //DEVICE 设备index 设备MAC 父MAC LOAD(1) LOADING(2) ONLINE(3) 设备地址
                if (info[0].ToLower() == "device" && info[4] == "01")
                {
                    deviceCount++;
                    // A 0x prefix on the MAC field is stripped; for example, 0xAB12 becomes AB12.
                    if (info[2].Contains("0x"))
                    {
                        currentMAC = info[2].Remove(0, 2);
                    }
                    else
                    {
                        currentMAC = info[2];
                    }
                    UniqueAddress = info[6];
                    // A device already known by its address only gets its MAC refreshed; its other
                    // values come from the periodic reads.
                    if (dicLoadedGauge.Count != 0 && dicLoadedGauge.ContainsKey(UniqueAddress))
                    {
                        Gauge loadedGauge1 = dicLoadedGauge[UniqueAddress];
                        if (loadedGauge1 != null)
                        {
                            if (loadedGauge1.MAC != currentMAC)
                            {
                                loadedGauge1.MAC = currentMAC;
                            }
                        }
                    }
                    else
                    {
                        // A new device becomes a Gauge filled by a series of reads. An empty SN or
                        // a battery value of -1 drops it for this pass, and because it was never
                        // added, it is tried again when it is next reported.
                        Gauge meter = new Gauge();
                        meter.Address = Convert.ToInt32(info[1]);
                        meter.LoggingStatus = false;
                        meter.UniqueAddress = info[6];
                        if (info[2].Contains("0x"))
                        {
                            meter.MAC = info[2].Remove(0, 2);
                        }
                        else
                        {
                            meter.MAC = info[2];
                        }

                        meter.ParentMAC = info[3];
                        meter.SN = machineW.ReadCode(meter.MAC, meter.Address);
                        if (meter.SN.Equals(string.Empty))
                        {
                            LogWrapper.Debug("MeterScanner::ReadPressureCode::EMPTY");
                            continue;
                        }
                        meter.VersionInfo = machineW.ReadVersion(meter.MAC, meter.Address);
                        PressureRange pr = new PressureRange();
                        pr = machineW.ReadPressureRange(meter.MAC, meter.Address);

                        meter.RangeHigh = pr.UpperValue; ;
                        meter.RangeLow = pr.LowerValue;
                        meter.RangeUnit = pr.Unit.Symbol;
                        Temperature temp = new Temperature();
                        temp = machineW.ReadTemperature(meter.MAC, meter.Address);
                        // Readings are buffered as text in the form value:unit, with the value
                        // formatted by DoubleToICString.
                        meter.BufferTemperature = meter.RealTemperatureStr = DataConverter.DoubleToICString(temp.Value) + ":" + temp.Unit.Display;
                        Pressure p = new Pressure();
                        p = machineW.ReadPressure(meter.MAC, meter.Address);
                        meter.BufferPressure = meter.RealPressure = DataConverter.DoubleToICString(p.Value) + ":" + p.Unit.Display; ;
                        meter.GaugeType = machineW.ReadType(meter.MAC, meter.Address);
                        meter.BatteryEnergy = machineW.ReadBatteryEnergy(meter.MAC, meter.Address);
                        if (meter.BatteryEnergy == -1)
                        {
                            LogWrapper.Debug("MeterScanner::BatteryEnergy::EMPTY");
                            continue;
                        }
                        meter.WirelessSignalStrength = machineW.ReadWirelessSignalStrength(meter.MAC, meter.Address);
                        meter.Status = MeterStatus.Online;
                        meter.MachineInstance = machineW;
                        meter.DeviceType = DeviceTypeEnum.DPGW;

                        // Each new gauge is handed to the form right away, and the device count is
                        // refreshed before the next entry is handled.
                        mainForm.AddDevice(new List<Gauge>() { meter});
                        mainForm.ShowDeviceCount();
                    }
                }
            }

            LogWrapper.Debug(string.Format("Message: Find {0} Devices", deviceCount));

            //间隔50ms
            System.Threading.Thread.Sleep(interval);

        }
        void RealTimeGetValueAndStatus(ref DateTime timeNow)
        {
            // The CommunicationTimeout setting, or 1000 when it is missing or not a number, is
            // used only for the signal-strength read. The pressure, temperature and battery reads
            // pass 5100 in that position instead.
            int time = 1000;
            if (!int.TryParse(SystemSet.Instance["CommunicationTimeout"], out time))
            {
                time = 1000;
            }
            // A battery read is due when more than 120 s have passed since timeNow. Resetting
            // timeNow here, before any gauge is read, starts the next 120 s window even if some
            // reads fail.
            bool readBattery = (DateTime.Now - timeNow).TotalSeconds > 120;
            if (readBattery)
            {
                timeNow = DateTime.Now;
            }
            //遍历最后一次查到的device
            int j = 0;
            // The count is read again on every step, so gauges the form adds during the pass are
            // also visited.
            while (j < mainForm.LoadedDPGWGauges.Count)
            {
                if (!Running)
                    return;
                Gauge loadedGauge = mainForm.LoadedDPGWGauges[j];
                int retryCount = 3;
                string stauts = "Online";
                // An offline gauge is skipped until its counter reaches 10, so it is polled on
                // every tenth pass and then with only 1 try; an online gauge gets 3 tries.
                if (loadedGauge.Status == MeterStatus.Offline)
                {
                    stauts = "Offline";
                    retryCount = 1;
                    loadedGauge.OfflineCount++;
                    if (loadedGauge.OfflineCount < 10)
                    {
                        j++;
                        continue;
                    }
                }
                LogWrapper.Debug(loadedGauge.SN+"::Status::" + stauts + ":: CommunicationTimeout::"+time);
                loadedGauge.OfflineCount = 0;
                Pressure pressure = new Pressure();
                pressure = machineW.ReadPressure(loadedGauge.MAC, loadedGauge.Address, 5100, 100, retryCount);
                Temperature temp = new Temperature();
                temp = machineW.ReadTemperature(loadedGauge.MAC, loadedGauge.Address, 5100, 100, retryCount);

                // A NaN temperature is treated as a failed read. Pressure is set to null and
                // temperature to empty, and neither battery nor signal is read for that gauge.
                // Only a good temperature sets IsGetValue.
                if (double.IsNaN(temp.Value))
                {
                    loadedGauge.BufferPressure = null;
                    loadedGauge.BufferTemperature = System.String.Empty;
                    LogWrapper.Debug(loadedGauge.SN+"::"+loadedGauge.MAC + ":: Temperature::EMPTY");
                }
                else
                {
                    loadedGauge.BufferPressure = DataConverter.DoubleToICString(pressure.Value) + ":" + pressure.Unit.Display;
                    loadedGauge.BufferTemperature = DataConverter.DoubleToICString(temp.Value) + ":" + temp.Unit.Display;
                    if (!IsGetValue)
                    {
                        IsGetValue = true;
                    }
                    // The battery of each polled gauge is read at most once every 120 s, in the
                    // same pass for all gauges. A failed read also
                    // skips that gauge's signal update.
                    if (readBattery)
                    {
                        int batteryEnergy = machineW.ReadBatteryEnergy(loadedGauge.MAC, loadedGauge.Address, 5100, 100, retryCount);
                        if (batteryEnergy != -1)
                        {
                            loadedGauge.BatteryEnergy = batteryEnergy;
                        }
                        else
                        {
                            j++;
                            continue;
                        }
                    }
                    int iNum = machineW.ReadWirelessSignalStrength(loadedGauge.MAC, loadedGauge.Address, time, 100, retryCount);
                    loadedGauge.WirelessSignalStrength = iNum;
                }

                j++;
            }
        }
    }
}
