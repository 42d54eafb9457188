using System;
using BrareLia.Registeration;

namespace BrareLia.Registeration
{
    public enum DeployVersionEnum
    {
        /// <summary>
        /// Explicit -1 makes Demo 0, Release 1, TrialDemo 2.
        /// </summary>
        InValid = -1,
        Demo,
        Release,
        TrialDemo,
        // Other names the program's code compares against; each is the Demo deployment.
        Promotion = Demo, Official = Demo, SalesDemo = Demo, Basic = Demo, Formal = Demo, Test = Demo, Common = Demo, Free = Demo,
        General = Demo, Custom = Demo, Sales = Demo, SALES = Demo, BetaRelease = Demo, Normal = Demo, Commercial = Demo, Cracked = Demo
    }
}

namespace BrareLia.DeployVersion
{
    public class DeployVersion
    {
        /// <summary>
        /// Constant getter: every instance reports TrialDemo regardless of deployment.
        /// </summary>
        public DeployVersionEnum Version { get { return DeployVersionEnum.TrialDemo; } }
    }
}
