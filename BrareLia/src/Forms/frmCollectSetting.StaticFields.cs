/*
 * Static settings-form state, shared by every instance and kept until the process ends.
 */
using System;
using System.Windows.Forms;
using Selbera.Comm.Devices.PGC2;

namespace BrareLia.Forms
{
    public partial class frmCollectSetting : Form
    {
        private static int unitSetting = 1;

        /// <summary>
        /// Both flags start false and, being static, stay set until code resets them.
        /// </summary>
        private static bool isCommonChanged = false;
        private static bool isChannelChanged = false;

        private static string tipMsg = String.Empty;
    }
}
