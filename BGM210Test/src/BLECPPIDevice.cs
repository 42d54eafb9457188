/*
 * Device wrapper over an ICommClient that sets a default name, policy and retry values at
 * construction and switches the client to UTF-8.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using Selbera.Comm.Commander;
using Selbera.Comm.Core;
using Selbera.Comm.Devices;
using Selbera.IO.BLECommon;

namespace BGM210Test
{
    [Serializable]
    public class BLECPPIDevice : CPPIV2BaseDevice
    {
        public BLECPPIDevice(ICommClient commClient) : base(commClient)
        {
            ConstructDefaultInfo();
        }

        /// <summary>
        /// 构造手持机的默认属性。
        /// </summary>
        private void ConstructDefaultInfo()
        {
            Name = "ATC";
            SN = string.Empty;
            Tag = new object();
            Policy = new iPolicy(2000, 100, 0);
            RetryCount = 0;
            RetryTimeSpan = 300;
            // The encoding is changed on the shared settings object, then reapplied through
            // SetCommSettings.
            CommInstance.Settings.Encoding = Encoding.UTF8;
            CommInstance.SetCommSettings(CommInstance.Settings);
        }
    }
}
