/*
 * Finds network devices listed in the configuration table that the program has not created yet. It
 * sends each address and port a type query and adds a machine object for each recognized reply.
 * GetAllVirtualInstance expands enabled configuration rows into address and port pairs.
 * GetAllNetDevicesWithoutExist drops pairs already in use, removes duplicates and splits the rest
 * into batches of MaxThreadCount. Each pair in a batch gets its own background thread through
 * MultiThreadParameter, and threads add to the caller's list through the static ListMachines field
 * under a lock. A batch waits until its threads report completion or ThreadDelayMs passes, then
 * aborts unfinished threads before the next batch starts; ThreadParameter is marked obsolete with
 * the error flag, so any use of it fails to compile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BrareLia.NetConn
{
    public class GetNetDeviceHelper
    {
        /// <summary>
        /// Counts scan passes for the separator log line; it advances only while IsThreadLogTime is
        /// on and is never reset here.
        /// </summary>
        public static int ScanLogCount = 1;


        /// <summary>
        /// 软件中没有实例化的网口设备
        /// </summary>
        /// <returns></returns>
        public static void GetAllNetDevicesWithoutExist(List<string> PortList, ref List<IOComm.MachineBase> listMachines)
        {
            // The caller's list is stored in the static field and handed from there to every
            // thread, so all additions land in the list the caller holds; a later call replaces
            // the field with its own list.
            ListMachines = listMachines;
            List<NetDeviceHelper> ListVirtualNet = GetAllVirtualInstance();

            // No configured pairs means nothing to probe and the caller's list is left untouched.
            if (ListVirtualNet == null || ListVirtualNet.Count == 0)
            {
                return;
            }
            try
            {
                #region 结果转换

                List<IOComm.MachineBase> temps = listMachines;
                LogWrapper.Debug("*IsTestCount*Ori:temps.Count:" + temps.Count.ToString());
                // 移除程序中实例化的对象
                ListVirtualNet.RemoveAll(temp => temps.Exists(m => m.PortName == (temp.IP) + ":" + temp.Port.ToString()));
                // PortList entries are compared as the same IP:Port text built above, so an entry
                // written any other way does not exclude its device.
                ListVirtualNet.RemoveAll(temp => PortList.Contains(temp.IP + ":" + temp.Port.ToString()));
                LogWrapper.Debug("*IsTestCount*Ori:ListVirtualNet.Count:" + ListVirtualNet.Count.ToString());

                // 保留不重复的对象
                ListVirtualNet = (from p in ListVirtualNet
                                  group p by new
                                  {
                                      // Grouping on IP and Port keeps the first entry of each
                                      // pair, since overlapping configuration rows can produce the
                                      // same pair twice.
                                      p.IP,
                                      p.Port
                                  } into g
                                  select g.FirstOrDefault()).ToList<NetDeviceHelper>();
                LogWrapper.Debug("*IsTestCount*ListVirtualNet.Count:" + ListVirtualNet.Count.ToString());
                // Everything was filtered out, so no threads are started.
                if (ListVirtualNet.Count == 0)
                {
                    return;
                }
                #endregion

                #region 配置多线程条件
                if (NetDeviceHelper.IsThreadLogTime)
                {
                    LogWrapper.Debug(ScanLogCount.ToString() +"---------------------------------------------------------------------------------------------");
                    ScanLogCount++;
                }
                // 获取能够打开的网络端口
                List<List<NetDeviceHelper>> netDeviceList = new List<List<NetDeviceHelper>>();


                // 设置分组标准
                int yushu = ListVirtualNet.Count % NetDeviceHelper.MaxThreadCount;
                // The number of batches is based on MaxThreadCount, and each batch is filled
                // using MaxThreadCount.
                int beishu = ListVirtualNet.Count / NetDeviceHelper.MaxThreadCount;

                // Example with MaxThreadCount 10 and 23 devices: remainder 3 and quotient 2 give
                // batches of indexes 0–9, 10–19 and a final 20–22. With 7 devices the quotient is
                // 0 and the whole list is one batch. A MaxThreadCount of 0 throws
                // DivideByZeroException above, which the outer catch logs.
                if (beishu == 0)
                {
                    // The filtered list itself becomes the only batch.
                    netDeviceList.Add(ListVirtualNet);
                }
                else
                {
                    for (int i = 0; i < beishu; i++)
                    {
                        List<NetDeviceHelper> netIPs = new List<NetDeviceHelper>();
                        for (int j = i * NetDeviceHelper.MaxThreadCount; j < (i + 1) * NetDeviceHelper.MaxThreadCount; j++)
                        {
                            netIPs.Add(ListVirtualNet[j]);
                        }
                        netDeviceList.Add(netIPs);
                    }
                    // The leftover devices past the last full batch form one shorter final batch.
                    if (yushu != 0)
                    {
                        List<NetDeviceHelper> NetIP = new List<NetDeviceHelper>();

                        for (int j = beishu * NetDeviceHelper.MaxThreadCount; j < ListVirtualNet.Count; j++)
                        {

                            NetIP.Add(ListVirtualNet[j]);
                        }
                        netDeviceList.Add(NetIP);
                    }
                }

                // Batches run one after another; the next batch starts only after the previous one
                // completed or was aborted.
                for (int i = 0; i < netDeviceList.Count; i++)
                {
                    // 添加线程参数
                    List<MultiThreadParameter> UnExistMulti = new List<MultiThreadParameter>();
                    // 使用线程执行功能代码
                    for (int j = 0; j < netDeviceList[i].Count; j++)
                    {
                        MultiThreadParameter tempParameter;
                        try
                        {
                            // The constructor parses the address and builds the client; if that
                            // throws, the entry is logged and skipped, so it is neither started
                            // nor waited on. j is the position within this batch and appears only
                            // in log text.
                            tempParameter = new MultiThreadParameter(netDeviceList[i][j], j, ref ListMachines);
                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Exception(ex);
                            continue;
                        }
                        UnExistMulti.Add(tempParameter);
                        // Each thread starts as soon as its entry is built, so probes overlap
                        // while later entries are still being constructed.
                        tempParameter.ThreadStart();
                    }
                    // The timeout is measured from here, after every thread in the batch has
                    // started, and completion is rechecked every 100 ms. IsComplete is set only
                    // when a thread finishes without an exception, so a failed thread keeps the
                    // batch waiting until ThreadDelayMs runs out.
                    DateTime c = DateTime.Now;
                    while (true)
                    {
                        if (UnExistMulti.Count(t => t.IsComplete) == UnExistMulti.Count)
                        {
                            break;
                        }
                        if ((DateTime.Now - c).TotalMilliseconds > NetDeviceHelper.ThreadDelayMs)
                        {
                            // 超时退出
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                    }

                    // 检查线程超时强行退出
                    UnExistMulti.Where(t => !t.IsComplete).All(t => t.ThreadAbort());
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Machines already added by finished threads stay in the caller's list.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 获取网端口地址列表
        /// </summary>
        /// <returns></returns>
        public static List<NetDeviceHelper> GetAllVirtualInstance()
        {
            List<NetDeviceHelper> ListVirtualNet = new List<NetDeviceHelper>();

            // Each row of this table becomes zero or more address and port pairs below.
            DataAccess.DataSet.NetDeviceConfigDataTable tableConfig = DataAccess.NetDeviceConfig.Instance.GetTable();

            foreach (System.Data.DataRow item in tableConfig)
            {
                try
                {
                    // Column 1 holds the address, 2 and 3 the first and last port, 4 the enabled
                    // flag. TryParse overwrites the initial values, so an unparsable port column
                    // leaves 0, not 700.
                    int port1 = 700, port2 = 0;
                    bool isPort1 = Int32.TryParse(item.ItemArray[2].ToString(), out port1);
                    bool isPort2 = Int32.TryParse(item.ItemArray[3].ToString(), out port2);

                    bool IsUsed = false;

                    // 是否启用
                    bool.TryParse(item.ItemArray[4].ToString(), out IsUsed);
                    // bool.TryParse accepts only True or False text, in any case; anything else
                    // leaves IsUsed false and the row is skipped.
                    if (IsUsed)
                    {
                        // The range is inclusive: ports 4001 to 4003 yield three entries, and an
                        // end port below the start yields none.
                        if (isPort1 & isPort2)
                        {
                            for (int p = port1; p <= port2; p++)
                            {
                                NetDeviceHelper netVirtualInstance = new NetDeviceHelper();
                                netVirtualInstance.IP = item.ItemArray[1].ToString();
                                netVirtualInstance.Port = p;
                                ListVirtualNet.Add(netVirtualInstance);
                            }
                        }
                        else if (isPort1)
                        {
                            // Only the first port parsed, so the row adds a single entry; a row
                            // whose first port does not parse adds nothing.
                            NetDeviceHelper netVirtualInstance = new NetDeviceHelper();
                            netVirtualInstance.IP = item.ItemArray[1].ToString();
                            netVirtualInstance.Port = port1;
                            ListVirtualNet.Add(netVirtualInstance);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing row is logged and the next row is still read.
                    LogWrapper.Exception(ex);
                }
            }
            return ListVirtualNet;
        }


        /// <summary>
        /// Static list through which threads reach the caller's list; it is an empty list until the
        /// first scan assigns the caller's one.
        /// </summary>
        public static List<IOComm.MachineBase> ListMachines = new List<IOComm.MachineBase>();
    }



    /// <summary>
    /// Holds one address and port to probe, its own socket client and a completion flag, and runs
    /// the probe on its own background thread; the batch loop polls IsComplete and calls
    /// ThreadAbort on entries that overrun.
    /// </summary>
    public class MultiThreadParameter
    {
        #region 成员

        public NetDeviceHelper VirtualDevice { get; set; }

        /// <summary>
        /// Position within the batch, used only in log lines.
        /// </summary>
        public int ThreadCounT { get; set; }

        /// <summary>
        /// The list shared by every thread of a scan; each addition locks on this object.
        /// </summary>
        public System.Collections.Generic.List<IOComm.MachineBase> ListMachineS { get; set; }

        #region 用作线程间通信参数

        /// <summary>
        /// Written by the worker thread and read by the polling loop; it turns true only at the end
        /// of a run that threw nothing.
        /// </summary>
        public bool IsComplete { get; set; }

        #endregion
        #endregion

        #region 构造函数

        public MultiThreadParameter(NetDeviceHelper virtualDevice, int threadCounT, ref List<IOComm.MachineBase> listMachineS)
        {
            VirtualDevice = virtualDevice;
            ThreadCounT = threadCounT;
            ListMachineS = listMachineS;

            IsComplete = false;

            // IPAddress.Parse throws on text that is not an address, so construction fails before
            // any thread exists; the connect timeout is ResponseDelayMs in milliseconds.
            Selbera.Comm.Core.SocketCommSettings commSettings = new Selbera.Comm.Core.SocketCommSettings(System.Net.IPAddress.Parse(virtualDevice.IP), virtualDevice.Port, true);
            commSettings.SocketConnectTimeout = new TimeSpan(0, 0, 0, 0, NetDeviceHelper.ResponseDelayMs);

            // The client is created here but connected only inside GetTypeFun.
            CommClient = Selbera.Comm.Core.CommBuilder.CreateCommClient(commSettings);
        }

        #endregion

        #region 线程管理

        public System.Threading.Thread thread { get; set; }

        #region 网口模式

        public Selbera.Comm.Core.ICommClient CommClient { get; set; }
        #endregion


        public void ThreadStart()
        {
            thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(this.ThreadFunGetAddMachine));
            // As a background thread, a stuck probe does not keep the process running at exit.
            thread.IsBackground = true;
            // The instance passes itself, so the worker reads its values through the parameter.
            thread.Start(this);
        }

        /// <summary>
        /// Returns true in every case, so the All call the batch loop uses to apply it reaches
        /// every unfinished entry.
        /// </summary>
        public bool ThreadAbort()
        {
            if (thread != null && thread.IsAlive)
            {
                #region 网口连机

                try
                {
                    // Closing the client first releases the socket the probe may be waiting on; a
                    // close failure is logged and the abort still proceeds.
                    if (CommClient != null && CommClient.IsOpen)
                    {
                        CommClient.Close();
                    }
                }
                catch (System.Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
                #endregion

                // Abort is repeated every 20 ms until the thread is no longer alive, which blocks
                // the calling thread until then.
                while (thread.IsAlive)
                {
                    System.Threading.Thread.Sleep(20);
                    thread.Abort();
                }
            }
            return true;
        }

        public void ThreadFunGetAddMachine(object param)
        {

            try
            {
                // 提供基本执行参数
                NetDeviceHelper virtualDevice = (param as MultiThreadParameter).VirtualDevice;
                int counTid = (param as MultiThreadParameter).ThreadCounT;
                var comm = (param as MultiThreadParameter).CommClient;

                // The probe runs outside the lock, so threads wait on each other only while
                // adding.
                string type = GetTypeFun(virtualDevice.IP, virtualDevice.Port, counTid, comm);

                // Branches are tried in order and only the first match adds a machine. MPC2 and
                // PCB compare against the upper-cased reply, the rest against the reply as
                // returned. The 875 branch also requires no UTC match, so a reply matching both
                // reaches the UTC branch. A reply matching none adds nothing but still marks the
                // entry complete.
                lock (ListMachineS)
                {
                if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnTypeMPC2, type.ToUpper()))
                {
                    ListMachineS.Add(IOComm.MPC2Machine.CreateSocket(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnTypePCB, type.ToUpper()))
                {
                    ListMachineS.Add(new IOComm.PCBMachine(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnType22X, type))
                {
                    ListMachineS.Add(IOComm.MPCMachine.CreateSocket(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnType211, type))
                {
                    ListMachineS.Add(new NetConn211(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnType273, type))
                {
                    ListMachineS.Add(new NetConn273(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnTypePGC2, type))
                {
                    ListMachineS.Add(new IOComm.PGC2Machine(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnType760, type))
                {
                    ListMachineS.Add(new IOComm.HPCMachine(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnType875, type) && !NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnTypeUTC, type))
                {
                    ListMachineS.Add(new IOComm.ATCMachine(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnTypeRTC, type))
                {
                    ListMachineS.Add(new IOComm.RTCMachine(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnTypeUTC, type))
                {
                    ListMachineS.Add(new IOComm.UTCMachine(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnType685, type))
                {
                    ListMachineS.Add(new IOComm.TAUMachine(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnTypeAPC2, type))
                {
                    ListMachineS.Add(new IOComm.APC2Machine(virtualDevice.IP, virtualDevice.Port));
                }
                else if (NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnTypePPI, type))
                {
                    ListMachineS.Add(new IOComm.PPIMachine(virtualDevice.IP, virtualDevice.Port, true));
                }
                }

                // IsComplete is set last, after the addition and the log line.
                LogWrapper.Debug("*ListMachinesAdd*type:" + type + "\r\nThreadCount:" + counTid.ToString());
                (param as MultiThreadParameter).IsComplete = true;
            }
            catch (Exception ex)
            {
                // An exception leaves IsComplete false, so the batch loop waits its full timeout
                // and then calls ThreadAbort, which finds the thread already ended.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 使用指令获取类型ID
        /// </summary>
        /// <returns></returns>
        private static string GetTypeFun(string ip, int port, int count, Selbera.Comm.Core.ICommClient comm)
        {
            // Built from fixed arguments on each call, so every device receives the same query.
            var cmd = new Selbera.Comm.Commander.iConSTCommand(0xff, Selbera.Comm.Commander.ConST.RWMark.NA, "OVER", new char[1], Encoding.ASCII);
            try
            {
                string type = string.Empty;
                // Without a client the type is empty and no connection is tried.
                if (comm == null)
                {
                    type = string.Empty;
                }
                else
                {
                    try
                    {
                        // Connects only when not already open, so an open client is reused.
                        if (!comm.IsOpen)
                        {
                            comm.Connect();
                        }
                        // Request and receive delays and the retry count come from the
                        // NetDeviceHelper settings.
                        Selbera.Comm.Commander.iPolicy policy = new Selbera.Comm.Commander.iPolicy(NetDeviceHelper.RequestDelauMs, NetDeviceHelper.ReceiveDelayMs, NetDeviceHelper.TryCount, new char[1]);
                        var result = comm.Execute(cmd, policy);
                        // A null or incorrect result yields an empty type.
                        if (result != null && result.IsCorrect)
                        {
                            type = result.GetResultString();
                        }
                        else
                        {
                            type = string.Empty;
                        }
                    }
                    finally
                    {
                        // Closing in finally releases the socket after success, a failed result or
                        // an exception.
                        comm.Close();
                    }
                }

                LogWrapper.Debug("*IsTestDelay*\r\nip:" + ip + "\r\nport:" + port.ToString() + "\r\nGetTypeFun:" + type + "\r\nThreadCount:" + count.ToString());

                return type;
            }
            catch (Exception ex)
            {
                // Any exception, including one from Connect or Close, is logged with address, port
                // and thread index and becomes an empty type, so callers never see it. The new
                // exception wraps only ex.InnerException and carries the outer message and stack
                // trace in its text.
                string exMsg = "ip:" + ip + "\r\nport:" + port.ToString() + "\r\nThreadCount:" + count.ToString() + "\r\n" + ex.Message + "\r\nIP:" + ip + "    PORT:" + port.ToString() + "\r\n" + ex.StackTrace;
                Exception exNew = new Exception(exMsg, ex.InnerException);
                LogWrapper.Debug(exNew.ToString());
                return string.Empty;
            }

        }
        #endregion
    }

    /// <summary>
    /// 多线程参数(过期)
    /// </summary>
    [Obsolete("Discarded", true)]
    public class ThreadParameter
    {
        public delegate string CreatInstanceAndGetTypeHandler(string ip, int port);


        #region 成员

        /// <summary>
        /// Set once the finished count reaches threadTotalCount.
        /// </summary>
        public System.Threading.ManualResetEvent eventX;

        public List<IOComm.MachineBase> ListMachines { get; set; }

        public List<List<NetDeviceHelper>> netDeviceList { get; set; }

        public int threadTotalCount { get; set; }

        /// <summary>
        /// Incremented by each CreatDeviceAndAddMachines call; compared with threadTotalCount to
        /// decide when to signal.
        /// </summary>
        public int threadFinishedCount { get; set; }

        #endregion

        #region 构造函数

        /// <summary>
        /// Marked obsolete with the error flag, so calling this constructor fails to compile.
        /// </summary>
        [Obsolete("Discarded", true)]
        public ThreadParameter(ref List<IOComm.MachineBase> machines, List<List<NetDeviceHelper>> netdevices, System.Threading.ManualResetEvent eventx, int max)
        {
            threadFinishedCount = 0;
            eventX = eventx;
            ListMachines = machines;
            netDeviceList = netdevices;
            threadTotalCount = max;
        }

        /// <summary>
        ///根据开启的线程处理不同的数据
        /// </summary>
        public void CreatDeviceAndAddMachines(Object count, bool timeout)
        {

            // count is a boxed int naming the batch this call handles; its devices are probed one
            // after another on the calling thread.
            LogWrapper.Debug("*IsThreadLogTime*:Start:Thread" + count + ":\r\n" + System.DateTime.Now.ToString());

            for (int i = 0; i < netDeviceList[(int)count].Count; i++)
            {
                string type = string.Empty;
                type = GetTypeFun(netDeviceList[(int)count][i].IP, netDeviceList[(int)count][i].Port, (int)count);
                // Only four reply types are recognized here, checked in the order 211, 273, PGC2,
                // 760; any other reply adds nothing.
                bool is211 = NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnType211, type);
                bool is273 = NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnType273, type);
                bool is760 = NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnType760, type);
                bool isPGC2 = NetDeviceHelper.StrsContains(NetDeviceHelper.MachineReturnTypePGC2, type);
                if (is211)
                {
                    ListMachines.Add(new NetConn211(netDeviceList[(int)count][i].IP, netDeviceList[(int)count][i].Port));
                    LogWrapper.Debug("*ListMachinesAdd*type:" + type + "\r\nThreadCount:" + count.ToString());
                }
                else if (is273)
                {
                    ListMachines.Add(new NetConn273(netDeviceList[(int)count][i].IP, netDeviceList[(int)count][i].Port));
                    LogWrapper.Debug("*ListMachinesAdd*type:" + type + "\r\nThreadCount:" + count.ToString());
                }
                else if (isPGC2)
                {
                    ListMachines.Add(new IOComm.PGC2Machine(netDeviceList[(int)count][i].IP, netDeviceList[(int)count][i].Port));
                    LogWrapper.Debug("*ListMachinesAdd*type:" + type + "\r\nThreadCount:" + count.ToString());
                }
                else if (is760)
                {
                    ListMachines.Add(new IOComm.HPCMachine(netDeviceList[(int)count][i].IP, netDeviceList[(int)count][i].Port));
                    LogWrapper.Debug("*ListMachinesAdd*type:" + type + "\r\nThreadCount:" + count.ToString());
                }
            }

            LogWrapper.Debug("*IsThreadLogTime*:Finish:Thread" + count + ":\r\n" + System.DateTime.Now.ToString() + "\r\n\r\nListMachines.Count:" + ListMachines.Count);

            // 线程计数
            threadFinishedCount++;

            // The event is set by the call that brings the finished count to the total, for
            // example the third call when max was 3.
            if (threadTotalCount == threadFinishedCount)
            {
                eventX.Set();
            }
        }

        /// <summary>
        /// 使用指令获取类型ID
        /// </summary>
        /// <returns></returns>
        private static string GetTypeFun(string ip, int port, int count)
        {
            // Sends the same query as MultiThreadParameter.GetTypeFun, but through
            // DeviceScanister.Scan with settings built on each call instead of a prepared client.
            Selbera.Comm.Commander.iCommand command = new Selbera.Comm.Commander.iConSTCommand(0xff, Selbera.Comm.Commander.ConST.RWMark.NA, "OVER", new char[1], Encoding.ASCII);
            Selbera.Comm.Core.CommSettings settings =
                new Selbera.Comm.Core.SocketCommSettings(System.Net.IPAddress.Parse(ip),
                                                           port, true);
            ((Selbera.Comm.Core.SocketCommSettings)settings).SocketConnectTimeout = new TimeSpan(0, 0, 0, 0, NetDeviceHelper.ResponseDelayMs);
            try
            {

                string type = Selbera.Comm.Scanister.DeviceScanister.Scan(command, settings);

                LogWrapper.Debug("*IsTestDelay*\r\nip:" + ip + "\r\nport:" + port.ToString() + "\r\nGetTypeFun:" + type + "\r\nThreadCount:" + count.ToString());

                return type;
            }
            catch (Exception ex)
            {
                // Failures are logged with address, port and batch index and reported as an empty
                // type.
                LogWrapper.Debug("*IsTestDelayCatch*\r\nip:" + ip + "\r\nport:" + port.ToString() + "\r\nThreadCount:" + count.ToString() + "\r\n" + ex.Message + "\r\nIP:" + ip + "    PORT" + port.ToString() + "\r\n\r\n" + ex.StackTrace);
                return string.Empty;
            }

        }


        #endregion
    }

}
