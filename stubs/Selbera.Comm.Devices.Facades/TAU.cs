// Stand-in for the instrument drivers that are not here: the TAU (T02) data acquisition driver and the TAU data types
// the program reads and stores. A TAU gauge that the attached-instruments file lists (a Family=TAU section, keys SN and
// Channels; see stubs/Attached/README.md) answers on its USB place: its identification, serial number, channels and a
// scan whose voltage readings drift slowly; any other one answers as an instrument that is not attached.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Data.TAU;
using Selbera.Comm.Devices.TAU;
using Selbera.DynamicDataDisplay.Controls.Tick;
using Selbera.IO.USB;
using StandIns;

namespace Selbera.Comm.Devices.TAU
{
    public enum DAQScanState { Stop, Started }
}

namespace Selbera.Comm.Data.TAU
{
    public enum UIFunctionType { HomePage, DAQ }

    /// <summary>The function set on one input channel.</summary>
    public class DIFunctionChannelConfig
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public byte ElectricalFunctionType { get; set; }
        public byte Range { get; set; }
        public bool IsAutoRange { get; set; }

        /// <summary>True when other configures the channel the same way.</summary>
        public virtual bool Equal(DIFunctionChannelConfig other)
        {
            return other != null && other.GetType() == GetType() && other.Name == Name && other.Label == Label
                && other.ElectricalFunctionType == ElectricalFunctionType && other.Range == Range && other.IsAutoRange == IsAutoRange;
        }
    }

    public class DIFunctionTemperatureChannelConfig : DIFunctionChannelConfig
    {
        public string SensorName { get; set; }

        public override bool Equal(DIFunctionChannelConfig other)
        {
            return base.Equal(other) && ((DIFunctionTemperatureChannelConfig)other).SensorName == SensorName;
        }
    }

    /// <summary>The readings of one channel since the last query, with their times.</summary>
    public class DIReading
    {
        public string ChannelName { get; set; }
        public ushort Unit { get; set; }
        public int ValueDecimals { get; set; }
        public List<double> Values { get; set; } = new List<double>();
        public List<TimeTick> DateTimeTicks { get; set; } = new List<TimeTick>();
    }

    public class DITemperatureReading : DIReading
    {
        public ushort TempUnit { get; set; }
        public int TempDecimals { get; set; }
        public List<double> TempValues { get; set; } = new List<double>();
    }

    public class DITCReading : DIReading
    {
        public int CJCDecimals { get; set; }
        public List<double> TempValues { get; set; } = new List<double>();
    }

    public class DISwitchRTDReading : DIReading
    {
        public int TempDecimals { get; set; }
        public List<ushort> SwitchValues { get; set; } = new List<ushort>();
    }

    public class DISwitchTCReading : DIReading
    {
        public List<ushort> SwitchValues { get; set; } = new List<ushort>();
    }

    public class DITransmitterReading : DIReading
    {
        public int InputDecimals { get; set; }
    }

    public class DIScanInfo
    {
        public NPLCType NPLC { get; set; }
    }

    public class DIModuleInfo
    {
        public int Index { get; set; }
    }

    /// <summary>A recording file kept on the instrument.</summary>
    public class FileResultItem
    {
        public string Name { get; set; }
        public string FileFullName { get; set; }
        public string Operator { get; set; }
        public ApplicationTypes ApplicationType { get; set; }
        public DateTime UpdateTime { get; set; }
        public long Length { get; set; }
    }
}

namespace Selbera.Comm.Devices
{
    /// <summary>USB ids: vendor 0x2E19, product 286.</summary>
    public class TAUBase : StandInDevice
    {
        public static int VID = 0x2E19;
        public static int PID = 286;

        private readonly DateTime _start = DateTime.Now;
        private DAQScanState _scanState = DAQScanState.Stop;

        public TAUBase(ICommClient commClient) : base(commClient) { }

        /// <summary>The USB stand-in puts section n of the attached-instruments file at "Port_#000n.Hub_#0001".</summary>
        public TAUBase(ushort vid, ushort pid, string location) : base(vid, pid, location)
        {
            _attached = AttachedInstruments.Read().Where((item, index) => location == string.Format("Port_#{0:D4}.Hub_#0001", index + 1))
                .FirstOrDefault(item => item.TryGetValue("Family", out string family) && family == "TAU");
        }

        public TAUBase(IPAddress address, int port, bool autoConnect) : base(address, port) { }

        public static List<DeviceProperties> GetAllOnlineUSBDevices() { return FindUsb(VID, PID); }

        /// <summary>The channel names of the Channels key (default CH1).</summary>
        private List<string> Channels
        {
            get { return (_attached.TryGetValue("Channels", out string names) ? names : "CH1").Split(',').Select(t => t.Trim()).ToList(); }
        }

        public override iResponse<string> GetVersion() { return Answer(() => "TAU,1.00"); }
        public override iResponse<string> GetSerialNumber() { return Answer(() => _attached.TryGetValue("SN", out string sn) ? sn : "T0001"); }
        public iResponse StartDAQScan() { return Answer(() => _scanState = DAQScanState.Started); }
        public iResponse PauseDAQScan() { return Answer(() => _scanState = DAQScanState.Stop); }
        public iResponse StopDAQScan() { return Answer(() => _scanState = DAQScanState.Stop); }
        public iResponse<DAQScanState> GetDAQScanState() { return Answer(() => _scanState); }
        public iResponse<List<DIScanInfo>> GetAllScanChannel() { return Answer(() => Channels.Select(t => new DIScanInfo { NPLC = NPLCType.Fast }).ToList()); }
        public iResponse<List<string>> GetDAQScanChanels() { return Answer(() => Channels); }

        /// <summary>While scanning, one reading of each channel now: channel n reads n V, drifting ±2 % over a two-minute cycle.</summary>
        public iResponse<List<DIReading>> GetAllMeasureValuePBData(DateTime since)
        {
            double drift = 1 + 0.02 * Math.Sin((DateTime.Now - _start).TotalSeconds * Math.PI / 60);
            return Answer(() => _scanState != DAQScanState.Started ? new List<DIReading>() : Channels.Select((name, index) => new DIReading
            {
                ChannelName = name,
                Unit = 1240,
                ValueDecimals = 4,
                Values = { Math.Round((index + 1) * drift, 4) },
                DateTimeTicks = { new TimeTick { TickTime = DateTime.Now } },
            }).ToList());
        }

        public iResponse<List<DIModuleInfo>> GetModuleInfo() { return Answer(() => new List<DIModuleInfo> { new DIModuleInfo { Index = 1 } }); }

        /// <summary>Every channel is a voltage input on auto range.</summary>
        public iResponse<List<DIFunctionChannelConfig>> GetChannelConfig(int moduleIndex)
        {
            return Answer(() => Channels.Select(t => new DIFunctionChannelConfig { Name = t, Label = t, ElectricalFunctionType = 0, IsAutoRange = true }).ToList());
        }

        public iResponse SetUIFunction(UIFunctionType function) { return Answer(() => { }); }
        public iResponse SetSystemTime(DateTime value) { return Answer(() => { }); }
        public iResponse<int> GetDAQFilesCount() { return Answer(() => 0); }
        public iResponse<List<FileResultItem>> GetDAQFilesInfo(int start, int count) { return Answer(() => new List<FileResultItem>()); }
        public iResponse DeleteDQARecord(List<string> files) { return Answer(() => { }); }
    }
}
