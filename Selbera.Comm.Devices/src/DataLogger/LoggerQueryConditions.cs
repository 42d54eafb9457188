/*
 * Bundles the filters for looking up logger records: a name, an operator, a note, and a start and
 * end time, all kept as strings.
 */
using System;

namespace Selbera.Comm.Devices.DataLogger
{
    public class LoggerQueryConditions
    {
        private string _name;
        private string _operator;
        private string _note;
        private string _startTime;
        private string _endTime;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }
        public string Note 
        {
            get { return _note; }
            set { _note = value; }
        }
        public string StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }
        public string EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        public LoggerQueryConditions() { }
        /// <summary>
        /// Stores the given texts unchanged, including null or empty ones.
        /// </summary>
        public LoggerQueryConditions(string name,string __operator,string note,string startTime,string endTime) 
        {
            this.Name = name;
            this.Operator = __operator;
            this.Note = note;
            this.StartTime = startTime;
            this.EndTime = endTime;
        }
        public LoggerQueryConditions(string name, string __operator, string note, DateTime startTime, DateTime endTime)
        {
            this.Name = name;
            this.Operator = __operator;
            this.Note = note;
            // Only year, month and day survive, so a start and an end on the same day give equal
            // texts. In a custom format string, '/' is replaced by the current culture's date
            // separator, so the text may contain dots or dashes instead of slashes.
            this.StartTime = startTime.ToString("yyyy/MM/dd");
            this.EndTime = endTime.ToString("yyyy/MM/dd");
        }

    }
}
