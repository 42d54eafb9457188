using DalviLin.Common;
using System.Runtime.InteropServices;
namespace DalviLin.Connection
{
    public class Connection
    {
        /**
     * @brief Connects to an advertising device with the specified initiating PHY. A connection opened event follows.
     * @param[in] address Address of the device to connect to
     * @param[in] addressType Address type of the device to connect to
     * @param[in] initiatingPhy The initiating PHY
     * @param[out] connection Handle that will be assigned to the connection after the connection is established
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_connection_open", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode ConnectionOpen(bd_addr address, AddressType addressType, PHYType initiatingPhy, ref byte connection);

        /**
     * @brief Requests a change in the connection parameters. A connection parameters event follows.
     * Intervals in 1.25 ms units, timeout in 10 ms units, event lengths in 0.625 ms units.
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_connection_set_parameters", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetParameters(byte connection, ushort minInterval, ushort maxInterval, ushort latency, ushort timeout, ushort minCeLength, ushort maxCeLength);

        /**
     * @brief Closes a connection. A connection closed event follows.
     * @param[in] connection Handle of the connection to be closed
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_connection_close", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode ConnectionClose(byte connection);
    }
}
