using System;
using System.Text;
using ProtoBuf;

namespace Selbera.Comm.Data.TAU
{
    /// <summary>
    /// Base of the result files of the TAU applications. Each model gives its own protobuf
    /// numbers to the members it overrides.
    /// </summary>
    public abstract class PBDataSaveModelBase
    {
        public virtual string TestName { get; set; }

        public virtual string Operator { get; set; }

        public virtual string Note { get; set; }

        public virtual DateTime StartTime { get; set; }

        public virtual DateTime LastUpdateTime { get; set; }

        public virtual Guid FileGuid { get; set; }

        /// <summary>The head that every model's CSV starts with: name, operator, note, start and end.</summary>
        public virtual string GetCsvFromPB()
        {
            StringBuilder str = new StringBuilder();
            str.Append(string.Format("{0}:\t{1}\t", "Documenting_Name", TestName));
            str.Append(string.Format("{0}:\t{1}\t", "Operator", Operator));
            str.Append(string.Format("{0}:\t{1}\n", "TAU_Note", Note));
            str.Append(string.Format("{0}:\t{1}\t", "StartTime", StartTime.ToString("yyyy-MM-dd HH:mm:ss")));
            str.Append(string.Format("{0}:\t{1}\n", "EndTime", LastUpdateTime.ToString("yyyy-MM-dd HH:mm:ss")));
            return str.ToString();
        }
    }

    /// <summary>
    /// Result file of the sensor applications (SPRT, RTD, TC, standard TC, thermistor).
    /// </summary>
    [ProtoContract]
    public class PBDataSaveModel_SE : PBDataSaveModelBase
    {
    }

    /// <summary>
    /// Result file of the transmitter application.
    /// </summary>
    [ProtoContract]
    public class PBDataSaveModel_SW : PBDataSaveModelBase
    {
    }
}
