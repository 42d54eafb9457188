using System.Collections.Generic;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.IO.USB;

namespace Selbera.Comm.Devices
{
    public partial class HPCBase
    {
        public HPCBase(ICommClient commClient) : base(commClient)
        {
        }

        /// <summary>The HPC instruments on USB.</summary>
        public static List<DeviceProperties> GetAllOnlineUSBDevices()
        {
            // The list starts empty and goes to Find by ref, so the result is whatever Find leaves
            // in it.
            var devices = new List<DeviceProperties>();
            USBDevice.Find(_vid, _pid, ref devices);
            return devices;
        }

        private static bool isHPC(string prefix)
        {
            // A null prefix gives false. The match ignores case and may fall anywhere in the text,
            // so "xhpc-2" counts.
            return prefix != null && prefix.ToUpper().Contains("HPC");
        }

        /// <summary>The enabled languages, comma separated.</summary>
        public iResponse<string> GetLanguages()
        {
            return InnerGetString("DIAGnostic:LANGuage?");
        }

        /// <summary>Whether the pressure module at index is on line ("1").</summary>
        public iResponse<OnOFFLineState> GetModuleConnectState(int index)
        {
            AnalyseReturnValueHandler<OnOFFLineState> handler = (string[] returnValue, out OnOFFLineState result) =>
            {
                // Any answer but "1", "0" included, reads as Offline; only a blank answer counts
                // as failed.
                result = returnValue[0].Trim() == "1" ? OnOFFLineState.OnLine : OnOFFLineState.Offline;
                return returnValue[0].Trim().Length > 0;
            };
            return OnExecute(handler, string.Format("DIAGnostic:MODule{0}:CONNect?", index));
        }

        /// <summary>"1" closed, "0" open.</summary>
        private iResponse<OpenCloseState> InnerGetOpenCloseState(string cmd)
        {
            AnalyseReturnValueHandler<OpenCloseState> handler = (string[] returnValue, out OpenCloseState result) =>
            {
                string value = returnValue[0].Trim();
                // An answer other than "1" or "0" fails, with the result left at Open.
                result = value == "1" ? OpenCloseState.Close : OpenCloseState.Open;
                return value == "1" || value == "0";
            };
            return OnExecute(handler, cmd);
        }
    }
}
