/*
 * Holds the settings of an automatic step sequence as text: a lower and upper bound with their
 * unit, how steps are chosen, point, percentage or value step sizes, a run type, a stop time and a
 * loop count. The class only stores these values and does not parse, convert or check any of them.
 */
using ProtoBuf;

namespace Selbera.Comm.Devices.Data
{
    public class AutoStepInfo
    {
        /// <summary>
        /// Every field is a string that starts as null, so callers must parse numbers themselves
        /// and handle null or non-numeric text.
        /// </summary>
        private string _low;
        private string _up;
        private string _unit;
        private string _stepMode;
        private string _stepPoint;
        private string _stepPercent;
        private string _stepValue;
        private string _stepRunType;
        private string _stopTime;
        private string _loopSum;
    
        /// <summary>
        /// Low and Up are set separately, and nothing here keeps Low at or below Up.
        /// </summary>
        public string Low
        {
            set { _low = value; }
            get { return _low; }
        }
        public string Up
        {
            set { _up = value; }
            get { return _up; }
        }
        public string Unit 
        {
            set { _unit = value; }
            get { return _unit; }
        }
        public string StepMode 
        {
            set { _stepMode = value; }
            get { return _stepMode; }
        }
        public string StepPoint
        {
            set { _stepPoint = value; }
            get { return _stepPoint; }
        }
        
        public string StepPercent
        {
            set {_stepPercent= value; }
            get {return _stepPercent;}
        }
         public string StepValue 
        {
            set {_stepValue= value; }
            get {return _stepValue;}
        }
         public string StepRunType
         {
             set { _stepRunType = value; }
             get { return _stepRunType; }
         }
         public string StopTime
         {
             set { _stopTime = value; }
             get { return _stopTime; }
         }
         public string LoopSum
         {
             set { _loopSum = value; }
             get { return _loopSum; }
         }
    }
}
