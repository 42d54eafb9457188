using DalviLin.Common;
using System.Runtime.InteropServices;
namespace DalviLin.Scanner
{
    /// <summary>
    /// Static bindings for the scanner. Interval and window are counted in 0.625 ms units, so 0x10
    /// = 16 * 0.625 = 10 ms and 0xFFFF gives about 40.959 s. Both values must be at least 0x04; 0
    /// is rejected by the stack. The interval should also be no shorter than the window. Timing and
    /// mode apply per PHY and are set before StartScan. Passing a combined PHY value to StartScan
    /// makes the scanner alternate between PHYs on each interval, and a 1M-only value selects
    /// legacy rather than extended scanning. Results arrive as stack events, not through these
    /// return values.
    /// </summary>
    public class Scanner
    {
        /**
            * @brief Sets scan timing.
            * @param[in] phys The PHY to which the setting applies. Possible values are:
            *   - sl_bt_gap_1m_phy: 1M PHY
            *   - sl_bt_gap_coded_phy: Coded PHY
            * @param[in] scanInterval Scanning interval. Scanning interval is defined as "time interval from when the Controller
            * started its last scan until it begins the subsequent scan on the primary advertising physical channel. Allowed
            * values:0x04...0xFFFF. This equals time range 2.500 ms...40.959 s. Time = Value * 0.625 ms. Default value: 0x10
            * (10 ms). Do not use value 0 as it will cause an error. Scanning interval should always be larger than scanning
            * window.
            * @param[in] scanWindow Scanning window. Scanning window is defined as "duration of the scan on the primary
            * advertising physical channel". Allowed values: 0x04...0xFFFF. Time = Value * 0.625 ms. Default value:0x10 (10
            * ms). Do not use value 0 as it will cause an error.
            * @return SL_STATUS_OK on success
            */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_scanner_set_timing", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetTiming(PHYType phys, ushort scanInterval, ushort scanWindow);

        /**
            * @brief Sets the scanning mode that determines whether the device sends scan requests to scan response to
            * advertiser.
            * @param[in] phys The PHY to which the setting applies. Possible values are:
            *   - sl_bt_gap_1m_phy: 1M PHY
            *   - sl_bt_gap_coded_phy: Coded PHY
            * @param[in] scanMode Scanning mode. Possible values are:
            *   - sl_bt_scanner_scan_mode_passive: Passive scanning
            *   - sl_bt_scanner_scan_mode_active: Active scanning
            * @return SL_STATUS_OK on success
            */

        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_scanner_set_mode", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetScanMode(PHYType phys, ScanMode scanMode);

        /**
     * @brief Starts scanning.
     * If scanning phy is 1 Mb (1), legacy scanning mode is used. Otherwise, extended scanning mode is used.
     * @param[in] scanningPhy The physical layer to use for scanning. Possible values are:
     *   - sl_bt_gap_1m_phy: 1M PHY
     *   - sl_bt_gap_coded_phy: Coded PHY
     *   - (sl_bt_gap_1m_phy + sl_bt_gap_coded_phy): 1M and Coded PHYs. (the scanner switches PHYs in every scan interval.)
     * @param[in] discoverMode
     * Scanning mode. Possible values are:
     *   - sl_bt_scanner_discover_limited: Discover limited
     *   - sl_bt_scanner_discover_generic: Discover generic
     *   - sl_bt_scanner_discover_observation: Discover observation
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_scanner_start", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode StartScan(PHYType scanningPhy, ScanDiscoverMode discoverMode);

        /**
     * @brief Stops scanning.
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_scanner_stop", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode StopScan();

    }
}
