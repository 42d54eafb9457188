/*
 * Carries the outcome of opening a port or exchanging a command: a success flag, plus the command
 * text sent and the reply received when the sender fills them.
 */
using System;

namespace BrareLia.IOComm
{
    /// <summary>
    /// 检查成功或失败的状态事件参数
    /// </summary>
    public class CheckSerialPortConnectionEventArgs:EventArgs
    {
        private bool connectionState;

        /// <summary>
        /// 检查的状态
        /// </summary>
        public bool ConnectionState
        {
            get { return connectionState; }
            set { connectionState = value; }
        }

        public string CommandText { get; set; }

        public string ReturnValue { get; set; }
    }
}
