using DalviLin.Common;
using System.Runtime.InteropServices;
namespace DalviLin.User
{
    /// <summary>
    /// Static P/Invoke wrapper over the native SDK library; every member forwards its arguments
    /// unchanged and returns the native status code, so a caller must check that code itself
    /// because no managed exception is raised on failure. The response buffer goes over
    /// unannotated, so the caller allocates responseData with at least maxResponseSize bytes before
    /// the call. On return, responseLength tells how many of those bytes were written. The data
    /// length is taken from dataLength through SizeParamIndex 0, so dataLength must not exceed
    /// data.Length.
    /// </summary>
    public class UserAPI
    {
        /**
       * @brief Sends a message to the target device and receives the response.
       *
       * @param[in] data_len The length of the data field.
       * @param[in] data Pointer to data for the message. This buffer is defined and implemented by the user.
       * @param[in] max_response_size The maximum expected response size. Parameter value must match on both sides (i.e, device requesting and target device receiving the data). Default value: 2048; Minimum value: 1; Maximum value: 520322. Users may have to set this value based on demand caused by the length of user message and user message response.
       * @param[out] response_len The response length
       * @param[out] response_data The response data that is received from the target device
       * 
       * @return Response code from the target device
       *
       * The response from the target side is written to the parameters.

       * Note: The API is suitable for blocking only mode of operation
       */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_user_message_to_target", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode UserMessageToTarget(uint dataLength, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] byte[] data, uint maxResponseSize, ref uint responseLength, byte[] responseData);
    }
}
