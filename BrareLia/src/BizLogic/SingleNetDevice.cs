namespace BrareLia.BizLogic
{
    public class SingleNetDevice
    {
        /// <summary>
        /// Handle belongs to each device, so every instance keeps its own handler.
        /// </summary>
        public BrareLia.NetConn.NetDeviceHelper.CreatInstanceAndGetTypeHandler Handle { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }

        public bool IsAdd { get; set; }

        public SingleNetDevice(string ip, int port, BrareLia.NetConn.NetDeviceHelper.CreatInstanceAndGetTypeHandler handle, bool isAdd)
        {
            IP = ip;
            Port = port;
            Handle = handle;
            IsAdd = isAdd;
        }
    }
}
