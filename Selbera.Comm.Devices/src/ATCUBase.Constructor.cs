using Selbera.Comm.Core;

namespace Selbera.Comm.Devices
{
    public partial class ATCUBase
    {
        /// <summary>
        /// Only the client is passed on; unlike APCBase, no device address is taken.
        /// </summary>
        public ATCUBase(ICommClient commClient) : base(commClient)
        {
        }
    }
}
