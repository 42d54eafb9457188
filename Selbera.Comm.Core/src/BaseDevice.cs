using Selbera.Comm.Commander;

namespace Selbera.Comm.Core
{
    /// <summary>
    /// An instrument on a client: its connection, the answer policy and the retry rule of its
    /// operations (RetryCount further attempts, RetryTimeSpan ms apart).
    /// </summary>
    public abstract class BaseDevice
    {
        protected BaseDevice(ICommClient commClient)
        {
            CommInstance = commClient;
        }

        public ICommClient CommInstance { get; protected set; }
        public iPolicy Policy { get; set; } = new iPolicy(1000, 100, 1, new[] { '\r', '\n' });
        public int RetryCount { get; set; } = 2;
        public int RetryTimeSpan { get; set; } = 100;
        public string Name { get; set; } = string.Empty;
        public string SN { get; set; } = string.Empty;
        public object Tag { get; set; }

        public virtual bool IsExist()
        {
            return CommInstance != null && (CommInstance.IsOpen || CommInstance.Connect());
        }

        public virtual string GetName()
        {
            return Name;
        }

        public virtual string GetSN()
        {
            return SN;
        }

        public virtual void Close()
        {
            if (CommInstance != null) CommInstance.Close();
        }
    }
}
