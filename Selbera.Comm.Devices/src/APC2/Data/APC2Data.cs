using System;
using System.Collections.Generic;
using Selbera.Comm.Data.Common;
using Selbera.Domain;
using Selbera.Domain.Mechanics;

namespace Selbera.Comm.Devices.APC2.Data
{
    /// <summary>Model number the controller reports (:OUT:MOD:MES?).</summary>
    public enum DeviceType
    {
        APC2,
    }

    public enum CheckState
    {
        UnKnown,
        OK,
        Fault,
    }

    public enum PowerType
    {
        Unknow,
        Voltage,
        Current,
        Pressure,
    }

    public enum ScreenSize
    {
        UnKnow,
        Szie800X480,
        Szie800X600,
        Szie1024X600,
    }

    /// <summary>Outlet valve type.</summary>
    public enum OPType
    {
        NormalClose,
        NormalOpen,
    }

    /// <summary>Model of a pressure path with its limits (NaN when the model has none).</summary>
    public class ModelLimitSetting
    {
        public ModelLimitSetting()
            : this(DeviceModelEnum.Unknown, false, double.NaN, double.NaN)
        {
        }

        public ModelLimitSetting(DeviceModelEnum model, bool isLimitExist, double lowerLimit, double upperLimit)
        {
            Model = model;
            IsLimitExist = isLimitExist;
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
        }

        public DeviceModelEnum Model { get; private set; }
        public bool IsLimitExist { get; private set; }
        public double LowerLimit { get; private set; }
        public double UpperLimit { get; private set; }
    }

    /// <summary>One item of a pump test with its value text.</summary>
    public class State
    {
        public State(string item, string value)
        {
            Item = item;
            Value = value;
        }

        public string Item { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// Pump test state. result: the first comma field of the state text is "1" (passed), as the
    /// controller answers success elsewhere.
    /// </summary>
    public class PumpTestState
    {
        public PumpTestState(string state)
        {
            result = state != null && state.Split(',')[0].Trim() == "1";
        }

        public bool result;
        public State OutletValveOnState { get; set; }
        public State InletValveOnState { get; set; }
        public State OutletValveOffState { get; set; }
        public State InletValveOffState { get; set; }
    }

    /// <summary>The PM module of an electric controller.</summary>
    public class InterPressureModule
    {
    }

    public class ElectricControllerInfo
    {
        private readonly List<Pressure> limits = new List<Pressure>();

        public string Name { get; set; }
        public string Version { get; set; }
        public string SerialNumber { get; set; }
        public DeviceType DeviceType { get; set; }
        public string IPAddress { get; set; }
        public OpenCloseState USBFilterStatus { get; set; }
        public OpenCloseState SMIFilterStatus { get; set; }
        public OpenCloseState PowerState { get; set; }
        public OnOFFLineState OnOffLineState { get; set; }
        public PowerType PowerType { get; set; }
        public Pressure PowerHeadValue { get; set; }
        public Pressure PowerCellValue { get; set; }
        public InterPressureModule PMModule { get; set; }

        /// <summary>The pressure limits, in the order read.</summary>
        public IList<Pressure> Limits
        {
            get { return limits; }
        }

        public void AddLimitItem(Pressure item)
        {
            limits.Add(item);
        }
    }

    public class InterPressureModuleInfo
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string SerialNumber { get; set; }
        public DeviceType DeviceType { get; set; }
        public string IPAddress { get; set; }
        public OpenCloseState ControlState { get; set; }
        /// <summary>The connected function number, as SetInterFunction sends it.</summary>
        public int InterFunctionNumber { get; set; }
    }

    /// <summary>One message of the pump state reply (:PRAT?).</summary>
    public class PAMassage
    {
        public string Info { get; private set; }

        public static PAMassage ParseInfo(string text)
        {
            return new PAMassage { Info = text.Trim() };
        }
    }

    /// <summary>One step of a task: what the controller does and the valve state it does it with.</summary>
    public class States
    {
        public States(TaskState taskState, OpenCloseState valveState)
        {
            TaskState = taskState;
            ValveState = valveState;
        }

        public TaskState TaskState { get; private set; }
        public OpenCloseState ValveState { get; private set; }
    }

    /// <summary>One record (five fields) of the header items of a task report.</summary>
    public class DITRsultInfoHeader
    {
        public DITRsultInfoHeader(params string[] fields)
        {
            Fields = fields;
        }

        public string[] Fields { get; private set; }
    }

    /// <summary>Report of a task (TASK:REPO?).</summary>
    public class DITResultInfo
    {
        public DateTime Start;
        public DateTime Finish;
        public string MESInfo;
        public string SerialNumberLST;
        public string ModelLST;
        public string DeviceName;
        public string DepartmentInfo;
        public string CAlibrationTaskName;
        public string UserName;
        public PressureControlMode Mode;
        public Unit StartUnit;
        public double VTarge;
        public Unit VUnit;
        public double VSet;
        public double TargePresure;
        public Unit TargetUnit;
        public double BarometricPresure;
        public Unit BarometricUnit;
        public bool IsAllPass;
        public double CurrPresure;
        public Unit CurrUnit;
        public int TotalCount;
        public int PassCount;
        public int FailCount;
        public int ErrorCount;
        public string UnitConventName;
        public OPType OutletValveType;
        public List<DITRsultInfoHeader> HeaderItems;
    }
}

namespace Selbera.Comm.Devices.APC2
{
    using Selbera.Comm.Devices.APC2.Data;

    public enum TaskState
    {
        Vent,
        Control,
        Wait,
        Filter,
        Stable,
    }

    /// <summary>Delay (ms) before a query; the value of a section is its delay.</summary>
    public enum DevIDQueryTimeSection
    {
        Immediate = 0,
        Normal = 100,
        Long = 1000,
    }

    public static class IdQueryDelay
    {
        public static int Get(DevIDQueryTimeSection section)
        {
            return (int)section;
        }
    }

    /// <summary>A task identifier of the controller: task, group, instrument and name.</summary>
    public class DeviceIdentiferModel
    {
        public int TaskID { get; set; }
        public int GroupIndex { get; set; }
        public int Instrument { get; set; }
        public string Name { get; set; }
    }

    /// <summary>The task IDs, group indexes and instruments known for the controller.</summary>
    public static class DeviceIdentiferManager
    {
        public static readonly List<int> TaskIDs = new List<int>();
        public static readonly List<int> TaskGroupIndexes = new List<int>();
        public static readonly List<int> Instruments = new List<int>();
    }

    /// <summary>
    /// The event history last read from the controller and the task entries read with it.
    /// </summary>
    public static class DeviceEventHistoryHelper
    {
        /// <summary>The history text, one event a line; null when none is held.</summary>
        public static string DeviceEventHistory { get; set; }

        /// <summary>The task headers and header entries read from the controller.</summary>
        public static readonly ItemList _DitTasksAndDep = new ItemList();

        /// <summary>
        /// The error codes of the history lines ("code,text") from start on; lines without a code
        /// are skipped.
        /// </summary>
        public static List<int> ChangeStringsToErrerCodes(string[] lines, DeviceModelEnum model, int[] taskIDs, int[] groupIndexes, int[] instruments, int start)
        {
            var codes = new List<int>();
            for (int i = Math.Max(start, 0); i < lines.Length; i++)
            {
                int code;
                if (int.TryParse(lines[i].Split(',')[0].Trim(), out code))
                    codes.Add(code);
            }
            return codes;
        }

        public class ItemList : List<object>
        {
            public void AddValue(object item)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// The connection state shown for a window: a local and a remote status.
    /// </summary>
    public static class LABDataHelper
    {
        private static readonly Dictionary<IntPtr, int[]> states = new Dictionary<IntPtr, int[]>();

        public static void GetConectInfo(IntPtr wnd, out int localStatus, out int remoteStatus)
        {
            lock (states)
            {
                int[] state;
                states.TryGetValue(wnd, out state);
                localStatus = state == null ? 0 : state[0];
                remoteStatus = state == null ? 0 : state[1];
            }
        }

        public static void ChangeConnect(IntPtr wnd, int localStatus, string name, int remoteStatus)
        {
            lock (states)
            {
                states[wnd] = new[] { localStatus, remoteStatus };
            }
        }
    }
}
