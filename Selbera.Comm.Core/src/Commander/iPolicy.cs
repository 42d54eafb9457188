namespace Selbera.Comm.Commander
{
    /// <summary>
    /// How an answer is waited for: RequestTimeOut (ms) until the first byte, ReceiveIdleTimeOut
    /// (ms) of silence after the last byte, TryCount attempts, and the end-of-message characters
    /// Eof that complete an answer (none: the answer ends with the idle time-out).
    /// </summary>
    public class iPolicy
    {
        public iPolicy(int requestTimeOut, int receiveIdleTimeOut, int tryCount, char[] eof = null)
        {
            RequestTimeOut = requestTimeOut;
            ReceiveIdleTimeOut = receiveIdleTimeOut;
            TryCount = tryCount;
            Eof = eof;
        }

        public int RequestTimeOut { get; set; }
        public int ReceiveIdleTimeOut { get; set; }
        public int TryCount { get; set; }
        public char[] Eof { get; set; }
    }
}
