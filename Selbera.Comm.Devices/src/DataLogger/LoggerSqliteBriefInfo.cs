/*
 * Summarizes one stored logger recording for listing: its identifier text, start time, name,
 * operator, notes, configured sample count and interval, file path and data length. It is
 * serialized with protobuf-net under tags 1 to 9.
 */
using System;
using ProtoBuf;
namespace Selbera.Comm.Devices.DataLogger
{
    [ProtoContract]
    public class LoggerSqliteBriefInfo
    {
        /// <summary>
        /// The identifier is kept as a string, not a Guid, so its format is whatever the caller
        /// supplies.
        /// </summary>
        private String guid;
        private DateTime startTime;
        private String loggerName;
        private String loggerOperator;
        private String notes;
        private int setSamples;
        private int setInterval;
        private String loggerFilePath;
        private int dataLength;


        /// <summary>
        /// Tags, not property names, identify each value in stored data, so renumbering one would
        /// make summaries written earlier read into the wrong member.
        /// </summary>
        [ProtoMember(1)]
        public String Guid
        {
            get { return guid; }
            set { guid = value; }
        }
        [ProtoMember(2)]
        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }
        [ProtoMember(3)]
        public String LoggerName
        {
            get { return loggerName; }
            set { loggerName = value; }
        }
        [ProtoMember(4)]
        public String LoggerOperator
        {
            get { return loggerOperator; }
            set { loggerOperator = value; }
        }
        [ProtoMember(5)]
        public String Notes
        {
            get { return notes; }
            set { notes = value; }
        }
        [ProtoMember(6)]
        public int SetSamples
        {
            get { return setSamples; }
            set { setSamples = value; }
        }
        [ProtoMember(7)]
        public int SetInterval
        {
            get { return setInterval; }
            set { setInterval = value; }
        }
        [ProtoMember(8)]
        public String LoggerFilePath
        {
            get { return loggerFilePath; }
            set { loggerFilePath = value; }
        }
        [ProtoMember(9)]
        public int DataLength
        {
            get { return dataLength; }
            set { dataLength = value; }
        }
        public LoggerSqliteBriefInfo() { }
        /// <summary>
        /// The arguments give interval before samples, the reverse of the tag order of SetSamples
        /// and SetInterval, so callers must pass them in constructor order. dataLength is not a
        /// parameter and stays 0 until DataLength is set. Fields are written directly, without
        /// going through the property setters.
        /// </summary>
        public LoggerSqliteBriefInfo(String guid,DateTime startTime,String name,String Operator,String notes,String path,int interval,int samples) 
        {
            this.guid = guid;
            this.startTime = startTime;
            this.loggerName = name;
            this.loggerOperator = Operator;
            this.notes = notes;
            this.loggerFilePath = path;
            this.setInterval = interval;
            this.setSamples = samples;
        }
    }
}
