/*
 * Finds measuring devices on a network address by probing ports. CreatNetMachinesWithoutExist
 * clears the shared static ListMachines, then probes each port that mainform does not already
 * report as assigned, one port at a time. GetMachine runs GetType asynchronously through delegate
 * BeginInvoke, with a SingleNetDevice as the async state. The completion callback matches the
 * returned type string against the type lists and adds machine objects to ListMachines under its
 * lock, then sets IsDone. The caller spins on IsDone, then clears IsAdd so a late callback adds
 * nothing. Static timeout and count settings have defaults that LoadProfile can override from the
 * profile file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Selbera.Comm.Scanister;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.IOComm;

namespace BrareLia.NetConn
{
    public class NetDeviceHelper
    {
        /// <summary>
        /// These getters expose private static fields. Only LoadProfile assigns those fields, so
        /// until it runs they return their initializer values.
        /// </summary>
        public static int WriteTimeout
        {
            get
            {
                return _WriteTimeout;
            }
        }

        public static int ResponseDelayMs
        {
            get
            {
                return _ResponseDelayMs;
            }
        }

        public static int RequestDelauMs
        {
            get
            {
                return _RequestDelauMs;
            }
        }

        public static int ReceiveDelayMs
        {
            get
            {
                return _ReceiveDelayMs;
            }
        }

        /// <summary>
        /// ThreadTimeout
        /// </summary>
        public static int ThreadDelayMs
        {
            get
            {
                return _ThreadDelayMs;
            }
        }

        /// <summary>
        /// MaxThreadCount
        /// </summary>
        public static int MaxThreadCount
        {
            get
            {
                return _MaxThreadCount;
            }
        }

        /// <summary>
        /// TryCount
        /// </summary>
        public static int TryCount
        {
            get
            {
                return _TryCount;
            }
        }

        /// <summary>
        /// ReadByte
        /// </summary>
        public static int ReadByte
        {
            get
            {
                return _ReadByte;
            }
        }

        public int Port { get; set; }

        /// <summary>
        /// Holds either one port or a start/end pair. CreatNetMachinesWithoutExist probes a single
        /// port when Count is 1 and an inclusive range from Ports[0] to Ports[1] when Count is
        /// larger.
        /// </summary>
        public List<int> Ports { get; set; }

        public string IP { get; set; }

        /// <summary>
        /// A default stays in force when the profile lacks its key or holds text that int.Parse
        /// cannot read.
        /// </summary>
        private static int _WriteTimeout = 300;//300
        private static int _ResponseDelayMs = 300;//300
        private static int _RequestDelauMs = 2500;//2500
        private static int _ReceiveDelayMs = 500;//500
        private static int _ThreadDelayMs = 5000;//5000
        private static int _MaxThreadCount = 500;
        private static int _TryCount = 2;//2
        private static int _ReadByte = 1;//1

        /// <summary>
        /// The wait loops compare elapsed TotalSeconds against this value. At 30000000 seconds,
        /// about 347 days, those loops in practice end only when the callback sets IsDone.
        /// </summary>
        [Obsolete("Deprecated", false)]
        public static long ReadTypeDelay = 30000000;

        /// <summary>
        /// 读取配置文件
        /// </summary>
        public static void LoadProfile()
        {
            // Each key in the NetTiemout section is handled on its own. A missing or empty value
            // keeps the current setting, and an unparsable value is logged and also keeps it. For
            // example, NetTryCount=3 sets TryCount to 3, while NetTryCount=abc leaves it at 2.
            var alue = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetResponseTiemout");
            if (!string.IsNullOrEmpty(alue))
            {
                try
                {
                    NetDeviceHelper._ResponseDelayMs = int.Parse(alue);
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
            var avalue = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetRequestTiemout");
            if (!string.IsNullOrEmpty(avalue))
            {
                try
                {
                    NetDeviceHelper._RequestDelauMs = int.Parse(avalue);
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
            var amax = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetReceiveTiemout");
            if (!string.IsNullOrEmpty(amax))
            {
                try
                {
                    NetDeviceHelper._ReceiveDelayMs = int.Parse(amax);
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
            // This key feeds ThreadDelayMs, and the next key, NetThreadMaxCount, feeds
            // MaxThreadCount.
            var aCount = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetThreadTiemout");
            if (!string.IsNullOrEmpty(aCount))
            {
                try
                {
                    NetDeviceHelper._ThreadDelayMs = int.Parse(aCount);
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
            var aActionThreadCount = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetThreadMaxCount");
            if (!string.IsNullOrEmpty(aActionThreadCount))
            {
                try
                {
                    NetDeviceHelper._MaxThreadCount = int.Parse(aActionThreadCount);
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
            var dcount = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "NetTryCount");
            if (!string.IsNullOrEmpty(dcount))
            {
                try
                {
                    NetDeviceHelper._TryCount = int.Parse(dcount);
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
            var readNetByteCount = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "NetTiemout", "ReadByte");
            if (!string.IsNullOrEmpty(readNetByteCount))
            {
                try
                {
                    NetDeviceHelper._ReadByte = int.Parse(readNetByteCount);
                }
                catch (Exception ex)
                {
                    LogWrapper.Debug(ex.ToString());
                }
            }
        }

        public static bool isTest = false;
        public static bool IsTestCount = false;
        public static bool IsTestDelay = false;
        public static bool IsTestDelayCatch = false;
        public static bool IsTestDelayCommand = false;
        public static bool IsThreadLogTime = false;
        public static bool IsTestAddDevice = false;

        /// <summary>
        /// 配合设置线程并发数量
        /// </summary>
        public static int ParallelActionCount = 1;

        /// <summary>
        /// 存储已经找到的有效的测定仪
        /// </summary>
        public static List<MachineBase> ListMachines = new List<MachineBase>();

        /// <summary>
        /// Each list holds substrings that StrsContains looks for in a device's type reply, so one
        /// reply can match several lists.
        /// </summary>
        public static List<string> MachineReturnType211 = new List<string>() { "DPG", "211", "681" };

        public static List<string> MachineReturnType273 = new List<string>() { "ConST273", "672" };

        public static List<string> MachineReturnTypePGC2 = new List<string>() { "PGC-HOST" };

        public static List<string> MachineReturnType760 = new List<string>() { "HPC", "760", "810" };

        public static List<string> MachineReturnType875 = new List<string>() { "ATC", "875", "660" };
        public static List<string> MachineReturnTypeRTC = new List<string>() { "RTC", "878", "670" };
        public static List<string> MachineReturnTypeUTC = new List<string>() { "UTC", "1210" };

        public static List<string> MachineReturnType685 = new List<string>() { "TAU", "685", "286" };

        public static List<string> MachineReturnType22X = new List<string>() { "MPC", "820", "821", "822", "793" };

        public static List<string> MachineReturnTypeAPC2 = new List<string>() { "APC2", "811A", "761A" };
        public static List<string> MachineReturnTypeMPC2 = new List<string>() { "P25A", "P25B", "P25C", "P25D", "P25E", "P25F", "P25G", "P25H" };
        public static List<string> MachineReturnTypePCB = new List<string>() { "T05C", "T05D", "T05E", "T05F" };
        public static List<string> MachineReturnTypePPI = new List<string>() { "PPI" };

        /// <summary>
        /// The returned object is the static list itself rather than a copy, so the next call's
        /// Clear also empties what an earlier caller holds.
        /// </summary>
        public static List<MachineBase> CreatNetMachinesWithoutExist(NetDeviceHelper temp, MainForm mainform)
        {
            // Clearing happens under the same lock the callback takes when adding, so the two
            // never interleave.
            lock (ListMachines)
            {
                ListMachines.Clear();
            }
            List<IAsyncResult> asyncResults = new List<IAsyncResult>();

            DateTime dt = DateTime.Now;
            TimeSpan ts = new TimeSpan(0);
            bool isAdd = true;
            // Count 0 returns the empty list at once. Count 1 probes that port unless it is
            // already assigned. Any larger count falls through to the range loop.
            switch (temp.Ports.Count)
            {
                case 0://没有端口
                    return ListMachines;
                case 1://单端口
                    if (mainform.IsAssignedPort(temp.IP + ":" + temp.Ports[0].ToString()))
                    {
                        return ListMachines;
                    }
                    IAsyncResult asyncResult = GetMachine(temp.IP, temp.Ports[0], isAdd);

                    // Busy-waits on the volatile IsDone flag, which CreatInstanceAndAddList sets
                    // as its last step.
                    while (!((SingleNetDevice)asyncResult.AsyncState).IsDone)
                    {
                        ts = DateTime.Now - dt;
                        if (ts.TotalSeconds > NetDeviceHelper.ReadTypeDelay)
                        {
                            break;
                        }
                    }
                    // Clearing IsAdd under the lock means a callback that has not yet entered its
                    // lock adds nothing later. A callback that already finished has its machines
                    // in the list.
                    lock (ListMachines)
                    {
                        ((SingleNetDevice)asyncResult.AsyncState).IsAdd = false;
                    }
                    isAdd = false;
                    return ListMachines;
            }
            //多端口
            int port = temp.Ports[0];
            // The range is inclusive. For example, Ports {8000, 8002} probes 8000, 8001 and 8002,
            // and each probe is waited for before the next starts, with dt reset per port.
            while (port <= temp.Ports[1])
            {
                bool portIsAdd = true;
                //如果该端口已经配置上了直接返回，不会弹出已配置的仪器
                if (mainform.IsAssignedPort(temp.IP + ":" + port.ToString()))
                {
                    port++;
                    continue;
                }
                dt = DateTime.Now;
                IAsyncResult asyncResult1 = GetMachine(temp.IP, port, portIsAdd);

                while (!((SingleNetDevice)asyncResult1.AsyncState).IsDone)
                {
                    ts = DateTime.Now - dt;
                    if (ts.TotalSeconds > NetDeviceHelper.ReadTypeDelay)
                    {
                        break;
                    }
                }
                lock (ListMachines)
                {
                    ((SingleNetDevice)asyncResult1.AsyncState).IsAdd = false;
                }
                portIsAdd = false;
                port++;
            }
            return ListMachines;
        }

        public delegate string CreatInstanceAndGetTypeHandler(string ip, int port);

        /// <summary>
        /// The delegate is stored in the SingleNetDevice so the callback can call EndInvoke on the
        /// same delegate that began the call. That SingleNetDevice is the returned result's
        /// AsyncState, which the caller polls.
        /// </summary>
        public static IAsyncResult GetMachine(string IPx, int Portx, bool isAdd)
        {
            CreatInstanceAndGetTypeHandler creatInstanceAndGetTypeHandler = new CreatInstanceAndGetTypeHandler(GetType);

            SingleNetDevice singleNetDevice = new SingleNetDevice(IPx, Portx, creatInstanceAndGetTypeHandler, isAdd);

            return creatInstanceAndGetTypeHandler.BeginInvoke(IPx, Portx, new AsyncCallback(CreatInstanceAndAddList), singleNetDevice);
        }

        /// <summary>
        /// Any exception is logged and yields an empty string, which matches none of the type
        /// lists. This includes IPAddress.Parse rejecting ip or the scan failing.
        /// </summary>
        private static string GetType(string ip, int port)
        {
            try
            {
                Selbera.Comm.Commander.iCommand aCommand = new Selbera.Comm.Commander.iConSTCommand(255, Selbera.Comm.Commander.ConST.RWMark.READ, "OVER", new char[] { (char)0 }, System.Text.Encoding.ASCII, new string[0]);
                string typeStr = DeviceScanister.Scan(aCommand, IPAddress.Parse(ip), port);
                return typeStr;
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// EndInvoke collects GetType's string. IsDone is set only after the lock is released, so a
        /// caller that sees IsDone also sees the list update.
        /// </summary>
        private static void CreatInstanceAndAddList(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                return;
            }

            SingleNetDevice singleNetDevice = (SingleNetDevice)asyncResult.AsyncState;

            string typeStr = singleNetDevice.Handle.EndInvoke(asyncResult);

            lock (ListMachines)
            {
                if (singleNetDevice.IsAdd)
                {
                    // Only these four lists are consulted, and the ifs are independent. A reply
                    // containing both "211" and "760" therefore adds both a NetConn211 and an
                    // HPCMachine.
                    bool isType211 = StrsContains(MachineReturnType211, typeStr);
                    bool isType273 = StrsContains(MachineReturnType273, typeStr);
                    bool isTypeType273 = StrsContains(MachineReturnTypePGC2, typeStr);
                    bool isType760 = StrsContains(MachineReturnType760, typeStr);

                    if (isType211)
                    {
                        ListMachines.Add(new NetConn211(singleNetDevice.IP, singleNetDevice.Port));
                    }
                    if (isType273)
                    {
                        ListMachines.Add(new NetConn273(singleNetDevice.IP, singleNetDevice.Port));
                    }
                    if (isTypeType273)
                    {
                        ListMachines.Add(new PGC2Machine(singleNetDevice.IP, singleNetDevice.Port));
                    }
                    if (isType760)
                    {
                        ListMachines.Add(new HPCMachine(singleNetDevice.IP, singleNetDevice.Port));
                    }
                }
            }
            singleNetDevice.IsDone = true;
        }

        /// <summary>
        /// Tests whether any entry of strs occurs inside str and stops at the first hit. For
        /// example, "XYZ-211" matches MachineReturnType211 through "211", while an empty str
        /// matches nothing.
        /// </summary>
        public static bool StrsContains(List<string> strs, string str)
        {
            foreach (var res in strs)
            {
                if (str.Contains(res))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Carries the state of one probe between threads. The caller polls IsDone and clears
        /// IsAdd, and the callback reads IsAdd under the ListMachines lock and then sets IsDone.
        /// </summary>
        public class SingleNetDevice
        {
            public CreatInstanceAndGetTypeHandler Handle { get; set; }

            public string IP { get; set; }

            public int Port { get; set; }

            public bool IsAdd { get; set; }

            /// <summary>
            /// Marked volatile so the spinning caller thread sees the callback thread's write
            /// instead of a cached value.
            /// </summary>
            internal volatile bool IsDone;

            public SingleNetDevice(string ip, int port, CreatInstanceAndGetTypeHandler handle, bool isAdd)
            {
                this.IP = ip;
                this.Port = port;
                this.Handle = handle;
                this.IsAdd = isAdd;
            }
        }
    }
}
