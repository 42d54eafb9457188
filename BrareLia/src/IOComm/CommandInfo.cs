/*
 * Holds one command string with a device address, a delay value, a send-cycle value and an
 * expected-reply string, and formats them as one text command. The properties normalize values
 * when read or written, while the constructors store them as given.
 */
using System;

namespace BrareLia.IOComm
{
    /// <summary>
    /// 命令信息
    /// </summary>

    public class CommandInfo
    {
        /// <summary>
        /// Uses the defaults delay 400, send-cycle 2 and an empty judge value.
        /// </summary>
        public CommandInfo(int address, string cmd)
            : this(address, cmd, 400, 2, "")
        {
        }
        public CommandInfo(string cmd)
            : this(1, cmd, 400, 2, "")
        {
        }
        /// <summary>
        /// Assigns the fields directly, so a negative address or a zero send-cycle is stored
        /// unchanged; the getters still report -1 and 1 for them.
        /// </summary>
        public CommandInfo(int address, string cmd, int delayTime, int sendCycTime, string judgeValue = "")
        {
            _address = address;
            _cmd = cmd;
            _delayTime = delayTime;
            _sendCycTime = sendCycTime;
            _judgeValue = judgeValue;
        }

        private string _cmd;
        public string Cmd
        {
            get { if (_cmd == null) { return string.Empty; } return _cmd; }
            set { if (value == null) value = string.Empty; _cmd = value; }
        }

        private int _address;
        public int Address
        {
            get { if (_address < 0) { return -1; } return _address; }
            set { if (value < 0) value = -1; _address = value; }
        }

        private string _judgeValue;
        public string JudgeValue
        {
            get { if (_judgeValue == null) { return string.Empty; } return _judgeValue; }
            set { if (value == null) value = string.Empty; _judgeValue = value; }
        }

        private int _sendCycTime;
        public int SendCycTime
        {
            get { if (_sendCycTime == 0) { return 1; } return _sendCycTime; }
            set { if (value == 0) { _sendCycTime = 1; } else _sendCycTime = value; }
        }

        private int _delayTime;
        public int DelayTime
        {
            get { return _delayTime; }
            set { _delayTime = value; }
        }

        public override string ToString()
        {
            // For example, address 5 and cmd " R " give "005R"; a negative address drops the
            // prefix and gives just "R".
            if (_address < 0) return _cmd.Trim(); else return _address.ToString("000") + _cmd.Trim();
        }
    }
}
