using System.Collections.Generic;

namespace Selbera.Comm.Devices.APC2.Task.Serialization
{
    /// <summary>Reads a task header from the name, serial number and model fields of a reply.</summary>
    public class DITTaskHeaderSerialization
    {
        public DITTaskHeader Decoding(string name, string sn, string model)
        {
            return new DITTaskHeader { Name = name.Trim(), SN = sn.Trim(), Model = model.Trim() };
        }
    }

    /// <summary>Reads a task identifier from its four reply fields; a number that does not parse is 0.</summary>
    public class DITIDSerialization
    {
        public DeviceIdentiferModel Decoding(string taskID, string groupIndex, string instrument, string name)
        {
            int id, group, inst;
            int.TryParse(taskID.Trim(), out id);
            int.TryParse(groupIndex.Trim(), out group);
            int.TryParse(instrument.Trim(), out inst);
            return new DeviceIdentiferModel { TaskID = id, GroupIndex = group, Instrument = inst, Name = name.Trim() };
        }
    }

    /// <summary>One calibration point of a task result: point, value and result text.</summary>
    public class DITCalibration
    {
        public DITCalibration(string point, string value, string result)
        {
            Point = point;
            Value = value;
            Result = result;
        }

        public string Point { get; private set; }
        public string Value { get; private set; }
        public string Result { get; private set; }
    }
}

namespace Selbera.Comm.Devices
{
    using Selbera.Comm.Devices.APC2.Task.Serialization;

    /// <summary>
    /// Results of one group of a task as the controller answers them (not the stored group tree of
    /// APC2.Task.Serialization.DITGroup): name, control value and calibration points.
    /// </summary>
    public class DITGroup
    {
        public DITGroup(string name, string control)
        {
            Name = name;
            double.TryParse(control, out Control);
        }

        public string Name { get; private set; }

        public double Control;

        public List<DITCalibration> Calibrations { get; } = new List<DITCalibration>();
    }
}
