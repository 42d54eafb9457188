namespace BrareLia.NetConn
{
    /// <summary>
    /// A machine that can be reached over the network.
    /// </summary>
    public interface INetDevice
    {
    }
}
