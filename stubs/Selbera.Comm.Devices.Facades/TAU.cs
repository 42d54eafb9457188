// Stand-in for the instrument drivers that are not here: the TAU (T02) data acquisition driver (answering as an
// instrument that is not attached) and the TAU data types the program reads and stores.
using System;
using System.Collections.Generic;
using System.Net;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Data.TAU;
using Selbera.Comm.Devices.TAU;
using Selbera.DynamicDataDisplay.Controls.Tick;
using Selbera.IO.USB;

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

        public TAUBase(ICommClient commClient) : base(commClient) { }
        public TAUBase(ushort vid, ushort pid, string location) : base(vid, pid, location) { }
        public TAUBase(IPAddress address, int port, bool autoConnect) : base(address, port) { }

        public static List<DeviceProperties> GetAllOnlineUSBDevices() { return FindUsb(VID, PID); }

        public iResponse StartDAQScan() { return NoAnswer(); }
        public iResponse PauseDAQScan() { return NoAnswer(); }
        public iResponse StopDAQScan() { return NoAnswer(); }
        public iResponse<DAQScanState> GetDAQScanState() { return NoAnswer<DAQScanState>(); }
        public iResponse<List<DIScanInfo>> GetAllScanChannel() { return NoAnswer<List<DIScanInfo>>(); }
        public iResponse<List<string>> GetDAQScanChanels() { return NoAnswer<List<string>>(); }
        public iResponse<List<DIReading>> GetAllMeasureValuePBData(DateTime since) { return NoAnswer<List<DIReading>>(); }
        public iResponse<List<DIModuleInfo>> GetModuleInfo() { return NoAnswer<List<DIModuleInfo>>(); }
        public iResponse<List<DIFunctionChannelConfig>> GetChannelConfig(int moduleIndex) { return NoAnswer<List<DIFunctionChannelConfig>>(); }
        public iResponse SetUIFunction(UIFunctionType function) { return NoAnswer(); }
        public iResponse SetSystemTime(DateTime value) { return NoAnswer(); }
        public iResponse<int> GetDAQFilesCount() { return NoAnswer<int>(); }
        public iResponse<List<FileResultItem>> GetDAQFilesInfo(int start, int count) { return NoAnswer<List<FileResultItem>>(); }
        public iResponse DeleteDQARecord(List<string> files) { return NoAnswer(); }
    }
}
