using DalviLin.Common;
using System.Runtime.InteropServices;
namespace DalviLin.GAP
{
    public class GAP
    {
        /**
     * @brief Enables or disables the whitelisting for all connections (scanning and advertising use the whitelist).
     * @param[in] enable 1 enable, 0 disable
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gap_enable_whitelisting", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode EnableWhitelisting(bool enable);
    }
}
