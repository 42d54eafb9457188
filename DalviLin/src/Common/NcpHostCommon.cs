using DalviLin.DataTransport;
using System;
using System.Runtime.InteropServices;

namespace DalviLin.Common
{
    /// <summary>
    /// The events a host reads from a message (sl_bt_msg_t). Only the one named by the header's
    /// event id is filled in.
    /// </summary>
    public struct BlueToothApiEventData
    {
        public sl_bt_evt_scanner_scan_report_t scannerScanReportEvent;
        public sl_bt_evt_connection_opened_t connectionOpenedEvent;
        public sl_bt_evt_connection_closed_t connectionClosedEvent;
        public sl_bt_evt_connection_parameters_t connectionParametersEvent;
        public sl_bt_evt_gatt_service_t gattServiceEvent;
        public sl_bt_evt_gatt_characteristic_t gattCharacteristicEvent;
        public sl_bt_evt_gatt_characteristic_value_t gattCharacteristicValueEvent;
        public sl_bt_evt_gatt_procedure_completed_t gattProcedureCompletedEvent;
    }

    /// <summary>
    /// One API message: the 4-byte header (type, length, class, method) and its event data.
    /// </summary>
    public struct BlueToothApiMessage
    {
        public const int ScannerScanReport = 0x010500A0;
        public const int ConnectionOpened = 0x000600A0;
        public const int ConnectionClosed = 0x010600A0;
        public const int ConnectionParameters = 0x020600A0;
        public const int GattService = 0x010900A0;
        public const int GattCharacteristic = 0x020900A0;
        public const int GattCharacteristicValue = 0x040900A0;
        public const int GattProcedureCompleted = 0x060900A0;

        public uint header;
        public BlueToothApiEventData data;

        /// <summary>
        /// The header without its length bits (SL_BGAPI_MSG_ID).
        /// </summary>
        public int GetEventId()
        {
            return (int)(header & 0xFFFF00F8);
        }

        /// <summary>
        /// Connection handle the event belongs to; -1 for events not tied to a connection.
        /// </summary>
        public int GetConnectionByEventId()
        {
            switch (GetEventId())
            {
                case ConnectionOpened: return data.connectionOpenedEvent.connection;
                case ConnectionClosed: return data.connectionClosedEvent.connection;
                case ConnectionParameters: return data.connectionParametersEvent.connection;
                case GattService: return data.gattServiceEvent.connection;
                case GattCharacteristic: return data.gattCharacteristicEvent.connection;
                case GattCharacteristicValue: return data.gattCharacteristicValueEvent.connection;
                case GattProcedureCompleted: return data.gattProcedureCompletedEvent.connection;
                default: return -1;
            }
        }
    }

    /// <summary>
    /// Host side of the network co-processor link: the stack runs on the module, and the API
    /// library exchanges its commands and events over the transport given here.
    /// </summary>
    public static class NcpHostCommon
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void TxFunc(uint length, IntPtr data);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int RxFunc(uint length, IntPtr data);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int PeekFunc();

        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_api_initialize_nonblock", CallingConvention = CallingConvention.Cdecl)]
        private static extern StatusCode ApiInitializeNonBlock(TxFunc tx, RxFunc rx, PeekFunc peek);

        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_pop_event", CallingConvention = CallingConvention.Cdecl)]
        private static extern StatusCode ApiPopEvent(IntPtr message);

        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_system_get_identity_address", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode GetIdentityAddress(ref bd_addr address, ref AddressType type);

        // Kept referenced for as long as the native side may call them.
        private static TxFunc _tx;
        private static RxFunc _rx;
        private static PeekFunc _peek;

        /// <summary>
        /// Hands the transport to the API library; its calls and events then go over it.
        /// </summary>
        public static StatusCode InitializeNonBlock(ISerialPortCommunication communication)
        {
            _tx = (length, data) =>
            {
                byte[] buffer = new byte[length];
                Marshal.Copy(data, buffer, 0, (int)length);
                communication.Write(length, buffer);
            };
            _rx = (length, data) =>
            {
                byte[] buffer = new byte[length];
                int count = communication.Read(length, ref buffer);
                if (count > 0) Marshal.Copy(buffer, 0, data, Math.Min(count, (int)length));
                return count;
            };
            _peek = () => communication.Peek();
            return ApiInitializeNonBlock(_tx, _rx, _peek);
        }

        /// <summary>
        /// Takes the next event, if any; SL_STATUS_OK means one was copied into message.
        /// </summary>
        public static StatusCode PopEvent(ref BlueToothApiMessage message)
        {
            // Header plus the largest payload (SL_BGAPI_MAX_PAYLOAD_SIZE), with room for the
            // fixed 255-byte arrays the event structs marshal.
            IntPtr buffer = Marshal.AllocHGlobal(1024);
            try
            {
                StatusCode code = ApiPopEvent(buffer);
                if (code != StatusCode.SL_STATUS_OK) return code;
                message = new BlueToothApiMessage { header = (uint)Marshal.ReadInt32(buffer) };
                IntPtr payload = buffer + 4;
                switch (message.GetEventId())
                {
                    case BlueToothApiMessage.ScannerScanReport: message.data.scannerScanReportEvent = Marshal.PtrToStructure<sl_bt_evt_scanner_scan_report_t>(payload); break;
                    case BlueToothApiMessage.ConnectionOpened: message.data.connectionOpenedEvent = Marshal.PtrToStructure<sl_bt_evt_connection_opened_t>(payload); break;
                    case BlueToothApiMessage.ConnectionClosed: message.data.connectionClosedEvent = Marshal.PtrToStructure<sl_bt_evt_connection_closed_t>(payload); break;
                    case BlueToothApiMessage.ConnectionParameters: message.data.connectionParametersEvent = Marshal.PtrToStructure<sl_bt_evt_connection_parameters_t>(payload); break;
                    case BlueToothApiMessage.GattService: message.data.gattServiceEvent = Marshal.PtrToStructure<sl_bt_evt_gatt_service_t>(payload); break;
                    case BlueToothApiMessage.GattCharacteristic: message.data.gattCharacteristicEvent = Marshal.PtrToStructure<sl_bt_evt_gatt_characteristic_t>(payload); break;
                    case BlueToothApiMessage.GattCharacteristicValue: message.data.gattCharacteristicValueEvent = Marshal.PtrToStructure<sl_bt_evt_gatt_characteristic_value_t>(payload); break;
                    case BlueToothApiMessage.GattProcedureCompleted: message.data.gattProcedureCompletedEvent = Marshal.PtrToStructure<sl_bt_evt_gatt_procedure_completed_t>(payload); break;
                }
                return code;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
