/*
 * Discovers network-attached measuring devices on a worker thread and registers each one that
 * answers correctly with the main form. NetRealtimeScan loops until Stop clears Running. On each
 * pass, while the form's KeepToDisconver flag is set, it calls ScanNetDevices, which runs the
 * discovery call asynchronously and drains the candidate list it shares with that call. For each
 * candidate, GetGauge reads type, code, range and, for multi-module devices, channel data, then
 * hands a finished gauge to MainForm.AddDevice. Running and Stopped form the handshake between
 * Stop and the scan thread, and ExistedPorts collects port names that are passed to later
 * discovery calls.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using BrareLia.BizLogic;
using BrareLia.Module;
using System.Threading;
using Selbera.Comm.Devices.ATCU.Data;
using Selbera.Comm.Devices.ATC.Data;
using Selbera.Comm.Devices.PCB.Data;

namespace BrareLia
{
    public class NetScan
    {
        /// <summary>
        /// Closed in NetRealtimeScan's finally block and disposed by Stop whenever it is not null.
        /// </summary>
        IOComm.MachineBase machine = null;
        MainForm mainForm = null;

        /// <summary>
        /// Grows by one port name for each identified candidate that GetGauge processes without
        /// throwing, and is passed to every discovery call; nothing in this class removes entries.
        /// </summary>
        public List<string> ExistedPorts = new List<string>();

        /// <summary>
        /// Stop clears Running to ask the scan thread to leave, while Stopped is set only in
        /// NetRealtimeScan's finally block, so Stop can tell when the thread has really finished;
        /// both start in the idle state.
        /// </summary>
        bool Running = false;
        bool Stopped = true;
        /// <summary>
        /// Keeps the form so the scan can read its KeepToDisconver flag and pass discovered gauges
        /// to its AddDevice.
        /// </summary>
        public NetScan(MainForm parentForm)
        {
            mainForm = parentForm;
        }

        /// <summary>
        /// Thread body; param is not read. It returns only when Running turns false or an exception
        /// escapes, and either way the finally block sets Stopped, which Stop waits for. Each pass
        /// is one scan followed by up to 30 × 50 ms = 1.5 s of pause, cut short when Running drops.
        /// </summary>
        public void NetRealtimeScan(object param)
        {
            Running = true;
            Stopped = false;
            Thread.Sleep(500);
            List<IOComm.MachineBase> machines = new List<IOComm.MachineBase>();
            // failedTimes is passed by value, so each ScanNetDevices call begins counting from
            // zero and increments made there are not seen here.
            int failedTimes = 0;
            try
            {
                while (true)
                {
                    Thread.Sleep(10);
                    if (!Running)
                    {
                        break;
                    }

                    // While the form's flag is off, the loop idles in 10 ms steps and still checks
                    // Running each time.
                    if (!mainForm.KeepToDisconver)
                    {
                        continue;
                    }

                    ScanNetDevices(machines, failedTimes);

                    // This break only leaves the pause loop; the outer loop sees Running false
                    // after its next 10 ms sleep and exits.
                    for (int i = 0; i < 30; i++)
                    {
                        if (!Running)
                        {
                            break;
                        }
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception e)
            {
                LogWrapper.Debug(e.ToString());
            }
            finally
            {
                // Runs on normal exit and after a logged exception, so Stopped is always raised
                // and Stop's wait can end.
                if (machine != null)
                {
                    machine.Close();
                }
                machine = null;
                Stopped = true;
            }
        }

        /// <summary>
        /// Starts the discovery delegate with BeginInvoke, then keeps taking the first candidate
        /// from apparatus on this thread until the async call has completed and the list is empty,
        /// or until Running is cleared. A healthy candidate is removed at once. A failing one stays
        /// at the head and is retried. failedTimes counts failures within this call and is reset
        /// only when a failing candidate is dropped, so the head is dropped once the count passes
        /// 10. Example: after ten failures it stays, and the eleventh makes the count 11, so it
        /// goes.
        /// </summary>
        private void ScanNetDevices(List<IOComm.MachineBase> apparatus, int failedTimes)
        {
            MeterScanner.CreatInstanceAndGetTypeHandler cdh = new MeterScanner.CreatInstanceAndGetTypeHandler(NetConn.GetNetDeviceHelper.GetAllNetDevicesWithoutExist);
            // The list object is shared with the running call; completion is polled only through
            // iar.IsCompleted in the loop condition.
            IAsyncResult iar = cdh.BeginInvoke(this.ExistedPorts, ref apparatus, null, null);

            do
            {
                Thread.Sleep(10);

                if (apparatus.Count > 0)
                {
                    bool IsHeathy = true;
                    // Waits 200 ms (4 × 50 ms) before talking to the candidate; this break only
                    // ends the wait, and the Running check after GetSELVENOMachineType is what
                    // leaves the scan.
                    for (int i = 0; i < 4; i++)
                    {
                        Thread.Sleep(50);
                        if (!Running)
                        {
                            break;
                        }
                    }

                    LogWrapper.Debug("*IsTestAddDevice*apparatus.Count：" + apparatus.Count);

                    IOComm.MachineBase apparatu = apparatus[0];

                    try
                    {
                        String machineType = apparatu.GetSELVENOMachineType();

                        LogWrapper.Debug("*IsTestAddDevice*machineType：" + machineType + "s*" + apparatu.PortName + "*");

                        // Leaving here still runs the finally block, so health bookkeeping and
                        // disposal happen before returning, even while the async call may still be
                        // running.
                        if (!Running)
                        {
                            break;
                        }

                        // An empty type string means the candidate did not identify itself and
                        // counts as a failure.
                        if (!machineType.Equals(""))
                        {
                            Model.Gauge pGauge = new Model.Gauge();
                            GetGauge(ref pGauge, ref IsHeathy, apparatu);
                            // Recorded whenever GetGauge returns without throwing, including when
                            // it marked the candidate unhealthy or returned early without adding
                            // it.
                            ExistedPorts.Add(pGauge.PortName);
                            LogWrapper.Debug("*IsTestAddDevice*apparatus.Remove(apparatu);e*" + apparatu.PortName + "*");
                        }
                        else
                        {
                            IsHeathy = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        IsHeathy = false;
                        LogWrapper.Exception(ex);
                    }
                    finally
                    {
                        try
                        {
                            // IsHeathy starts true and is cleared by an empty type, an exception,
                            // or GetGauge's empty code or range checks.
                            if (!IsHeathy)
                            {
                                failedTimes++;
                                if (failedTimes > 10)
                                {
                                    apparatus.Remove(apparatu);
                                    failedTimes = 0;
                                }
                            }
                            else
                            {
                                apparatus.Remove(apparatu);
                            }
                            // Candidates of this type are disposed after every attempt, whether or
                            // not they were removed from the list.
                            if (apparatu is IOComm.SELVENO211273Machine)
                            {
                                apparatu.Dispose();
                            }

                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Exception(ex);

                        }
                    }

                }
            } while (!iar.IsCompleted || apparatus.Count != 0);
        }

        /// <summary>
        /// Builds a gauge from the candidate and, if all checks pass, passes it to
        /// mainForm.AddDevice. pGauge is passed by ref because a multi-module device replaces it
        /// with a GaugeWithMultiModule. An empty code or range unit clears IsHeathy. A failed
        /// channel query or a NaN reading returns early without adding the gauge and leaves
        /// IsHeathy true, so the caller removes the candidate.
        /// </summary>
        private void GetGauge(ref Model.Gauge pGauge, ref bool IsHeathy, IOComm.MachineBase apparatu)
        {
            // The interface checks are separate ifs, so a device implementing several runs each
            // block, and a later block's Para replaces an earlier one.
            if (apparatu is IMultiModule)
            {
                pGauge = new BizLogic.GaugeWithMultiModule();
                if (apparatu is BizLogic.IMultiModuleOfMPC2)
                {
                    (pGauge as GaugeWithMultiModule).DeviceModules = (apparatu as BizLogic.IMultiModuleOfMPC2).GetDeviceModules();
                }
                if (apparatu is Module.IMulti760)
                {
                    (pGauge as GaugeWithMultiModule).DeviceModules = (apparatu as Module.IMulti760).GetDeviceModules();
                }
                // Each channel block follows the same steps: read all channel data, read the
                // online channels and unit, convert the data with the matching DataPicker, then
                // store converted data, unit and online channels in Para in that order. The
                // as-cast to the concrete machine class gives null for any other implementer of
                // the interface.
                if (apparatu is IMulti660)
                {
                    List<object> p = new List<object>();
                    // These initial values are replaced by the out arguments before they are read,
                    // since a false result returns first.
                    Selbera.Comm.Devices.ATC.Data.AllElectricityData pCCorF = new Selbera.Comm.Devices.ATC.Data.AllElectricityData();
                    Selbera.Comm.Devices.ATC.Data.AllElectricityData pAllData = new Selbera.Comm.Devices.ATC.Data.AllElectricityData();
                    String pUnit = "°C";
                    List<T01ChannelItme> pOnLineChannels = new List<T01ChannelItme>();
                    T01ScanHelper t01Helper = new T01ScanHelper((apparatu as IOComm.ATCMachine).atc);
                    if (!t01Helper.GetAllChnnelsData(out pAllData))
                    {
                        return;
                    }
                    if (!t01Helper.GetAllOnlineChnnels(out pOnLineChannels, out pUnit))
                    {
                        return;
                    }
                    pCCorF = T01DataPicker.convertCtoUnit(pAllData, pUnit, pOnLineChannels);
                    p.Add(pCCorF);
                    p.Add(pUnit);
                    p.Add(pOnLineChannels);
                    pGauge.Para = p;
                }
                if (apparatu is IMulti670)
                {
                    List<object> p = new List<object>();
                    Selbera.Comm.Devices.ATCU.Data.AllElectricityData pCCorF = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                    Selbera.Comm.Devices.ATCU.Data.AllElectricityData pAllData = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                    String pUnit = "°C";
                    List<RTCChannelItme> pOnLineChannels = new List<RTCChannelItme>();
                    RTCScanHelper t01Helper = new RTCScanHelper((apparatu as IOComm.RTCMachine).DeviceInstance);
                    if (!t01Helper.GetAllChannelsData(out pAllData))
                    {
                        return;
                    }
                    if (!t01Helper.GetAllOnlineChannels(out pOnLineChannels, out pUnit))
                    {
                        return;
                    }
                    pCCorF = RTCDataPicker.convertCtoUnit(pAllData, pUnit, pOnLineChannels);
                    p.Add(pCCorF);
                    p.Add(pUnit);
                    p.Add(pOnLineChannels);
                    pGauge.Para = p;
                }
                if (apparatu is IMulti1210)
                {
                    List<object> p = new List<object>();
                    Selbera.Comm.Devices.ATCU.Data.AllElectricityData pCCorF = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                    Selbera.Comm.Devices.ATCU.Data.AllElectricityData pAllData = new Selbera.Comm.Devices.ATCU.Data.AllElectricityData();
                    String pUnit = "°C";
                    List<UTCChannelItme> pOnLineChannels = new List<UTCChannelItme>();
                    UTCScanHelper t02Helper = new UTCScanHelper((apparatu as IOComm.UTCMachine).DeviceInstance);
                    if (!t02Helper.GetAllChnnelsData(out pAllData))
                    {
                        return;
                    }
                    if (!t02Helper.GetAllOnlineChnnels(out pOnLineChannels, out pUnit))
                    {
                        return;
                    }
                    pCCorF = UTCDataPicker.convertCtoUnit(pAllData, pUnit, pOnLineChannels);
                    p.Add(pCCorF);
                    p.Add(pUnit);
                    p.Add(pOnLineChannels);
                    pGauge.Para = p;
                }
                if (apparatu is IMultiPCB)
                {
                    List<object> p = new List<object>();
                    Selbera.Comm.Devices.PCB.Data.AllElectricityData pCCorF = new Selbera.Comm.Devices.PCB.Data.AllElectricityData();
                    Selbera.Comm.Devices.PCB.Data.AllElectricityData pAllData = new Selbera.Comm.Devices.PCB.Data.AllElectricityData();
                    String pUnit = "°C";
                    List<PCBChannelItme> pOnLineChannels = new List<PCBChannelItme>();
                    PCBScanHelper pcbHelper = new PCBScanHelper((apparatu as IOComm.PCBMachine).DeviceInstance);
                    if (!pcbHelper.GetAllChannelsData(out pAllData))
                    {
                        return;
                    }
                    if (!pcbHelper.GetAllOnlineChannels(out pOnLineChannels, out pUnit))
                    {
                        return;
                    }
                    pCCorF = PCBDataPicker.convertCtoUnit(pAllData, pUnit, pOnLineChannels);
                    p.Add(pCCorF);
                    p.Add(pUnit);
                    p.Add(pOnLineChannels);
                    pGauge.Para = p;
                }
            }

            // Reached by every device kind, including multi-module ones whose channel reads
            // succeeded.
            pGauge.GaugeType = apparatu.GetSELVENOMachineType();
            pGauge.PortName = apparatu.PortName;
            pGauge.SN = apparatu.ReadPressureCode();
            LogWrapper.Debug("*IsTestAddDevice*ReadPressureCode：" + pGauge.SN);
            // An empty code marks the candidate unhealthy, so ScanNetDevices keeps it for retry.
            if (pGauge.SN.Equals(""))
            {
                IsHeathy = false;
                LogWrapper.Debug("MeterScanner::ReadPressureCode::EMPTYF*" + apparatu.PortName + "*");
            }
            else
            {
                apparatu.ReadPressureRange(ref pGauge);
                apparatu.SetGuageType(ref pGauge);
                LogWrapper.Debug("*IsTestAddDevice*ReadPressureRange：" + pGauge.Range);
                // An empty range unit after ReadPressureRange also marks the candidate unhealthy
                // and skips registration.
                if (pGauge.RangeUnit.Equals(""))
                {
                    IsHeathy = false;
                    LogWrapper.Debug("MeterScanner::ReadPressureRange::EMPTYF*" + apparatu.PortName + "*");
                }
                else
                {
                    pGauge.Status = BizLogic.MeterStatus.Online;

                    pGauge.MachineInstance = apparatu;
                    // For these three kinds a pressure is read first, and a NaN RealValue drops
                    // the gauge without clearing IsHeathy; only PGC2 also reads the electricity
                    // range. Other kinds are added without a pressure read.
                    if (pGauge.DeviceType == DeviceTypeEnum.PGC2)
                    {
                        pGauge.RealPressure = apparatu.ReadPressure();
                        if (double.IsNaN(pGauge.RealValue))
                        {
                            return;
                        }

                        apparatu.ReadElectricityRange(ref pGauge);
                    }
                    else if (pGauge.DeviceType == DeviceTypeEnum.APC2)
                    {
                        pGauge.RealPressure = apparatu.ReadPressure();
                        if (double.IsNaN(pGauge.RealValue))
                        {
                            return;
                        }
                    }
                    else if (pGauge.DeviceType == DeviceTypeEnum.MPC2)
                    {
                        pGauge.RealPressure = apparatu.ReadPressure();
                        if (double.IsNaN(pGauge.RealValue))
                        {
                            return;
                        }
                    }
                    // Wrapped in a one-element list because AddDevice takes a list.
                    mainForm.AddDevice(new List<Model.Gauge>() { pGauge });
                }
            }
        }

        /// <summary>
        /// Asks the scan thread to stop and waits at most about 100 ms, polling every 10 ms, for
        /// Stopped. It returns false on timeout or on any exception. The thread may still be inside
        /// a device call or a 50 ms pause and then sets Stopped later on its own. machine is
        /// disposed after the wait whether or not it timed out.
        /// </summary>
        public bool Stop()
        {
            try
            {
                Running = false;
                bool isCompleteExit = true;
                DateTime enterOperateTime = DateTime.Now;
                while (!Stopped)
                {
                    Thread.Sleep(10);

                    if ((DateTime.Now - enterOperateTime).TotalMilliseconds > 100)
                    {
                        LogWrapper.Debug("stop>100");
                        isCompleteExit = false;
                        break;
                    }
                }
                if (machine != null)
                {
                    machine.Dispose();
                }

                return isCompleteExit;
            }
            catch
            {
                return false;
            }
        }
    }
}
