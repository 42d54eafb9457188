using System;

namespace BrareLia.DeployVersion
{
    public enum DeployVersionEnum
    {
        /// <summary>
        /// Explicit -1 makes Demo 0, Release 1, TrialDemo 2.
        /// </summary>
        InValid = -1,
        Demo,
        Release,
        TrialDemo
    }

    public class DeployVersion
    {
        /// <summary>
        /// Constant getter: every instance reports TrialDemo regardless of deployment.
        /// </summary>
        public DeployVersionEnum Version { get { return DeployVersionEnum.TrialDemo; } }
    }
}
