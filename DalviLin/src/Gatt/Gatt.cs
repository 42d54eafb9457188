using DalviLin.Common;
using System.Runtime.InteropServices;
using System;
namespace DalviLin.Gatt
{
    public class Gatt
    {
        /**
     * @brief Sets Maximum Transmission Unit (MTU) that GATT can divide data into or reassemble data from. Default MTU is
     * 23 bytes. The response is sent before setting ATT_MTU in Bluetooth stack.
     * @param[in] maxMtu Maximum Transmission Unit (MTU) that GATT can divide data into or reassemble data from. Default
     * value: 23
     * @param[out] maxMtuOut Actual ATT_MTU value as per Bluetooth specification, which is maximum value of ATT_MTU that
     * is possible based on operational mode (transport mode) and Controller configuration.
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_set_max_mtu", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetMaxMtu(ushort maxMtu, ref ushort maxMtuOut);

        /**
     * @brief Discovers all primary services of a GATT server
     * @param[in] connection Connection handle
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_discover_primary_services", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode DiscoverPrimaryServices(byte connection);

        /**
     * @brief Discovers a specific primary service of a GATT server that matches the given UUID
     * Discovers a specific primary service of a GATT server that matches the given UUID and available for the specified
     * connection and updates the local database with the result. The user should check the discovery result by reading
     * the updated value of the attribute in the database as discovered service(s) with the UUID are stored as local
     * attribute(s).
     * @param[in] uuid Service UUID to discover. UUID of the primary service in little endian format.
     * @param[in] connection Connection handle
     * @param[in] uuidLen The length of the UUID buffer. Valid value for 16-bit UUID is 2 and for 128-bit UUID is 16.
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_discover_primary_services_by_uuid", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode DiscoverPrimaryServicesByUuid(byte connection, uint uuidLen, [MarshalAs(UnmanagedType.LPArray)] byte[] uuid);

        /**
     * @brief Discovers all included services of a service from a GATT server
     * @param[in] connection Connection handle
     * @param[in] service The handle of service to find the included services from
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_find_included_services", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode FindIncludedServices(byte connection, uint service);

        /**
     * @brief Discovers all the characteristics of a service from a GATT server
     * @param connection Connection handle
     * @param service Service handle
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_discover_characteristics", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode DiscoverCharacteristics(byte connection, uint service);

        /**
     * @brief Discovers all characteristics of a service from a GATT server matching the given UUID
     * Discovers characteristics of a service from a GATT server and available for the specified connection and updates the
     * local database with the found characteristics for further usage. The user should check the discovery result by
     * reading the updated value of the attribute in the database as discovered service(s) with the UUID are stored as
     * local attribute(s).
     * @param[in] connection Connection handle
     * @param service Service handle
     * @param[in] uuidLen The length of the UUID buffer. Valid value for 16-bit UUID is 2 and for 128-bit UUID is 16.
     * @param[in] uuid Attribute type UUID
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_discover_characteristics_by_uuid", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode DiscoverCharacteristicsByUuid(byte connection, uint service, uint uuidLen, [MarshalAs(UnmanagedType.LPArray)] byte[] uuid);

        /**
     * @brief Discovers all the descriptors of a characteristic from a GATT server
     * @param[in] connection Connection handle
     * @param[in] characteristic Characteristic handle to find the descriptors from
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_discover_descriptors", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode DiscoverDescriptors(byte connection, ushort characteristic);

        /**
     * @brief Enable or disable the remote GATT server to send notifications or indications of a characteristic value to
     * the local GATT client
     * This command can be used to enable or disable the remote GATT server to send notifications or indications of a
     * characteristic value to the local GATT client using the connection. Operation is a write operation to the Client
     * Characteristic Configuration Status descriptor if found in the GATT server database.
     * @param[in] connection Connection handle
     * @param[in] characteristic Characteristic handle
     * @param[in] flags Characteristic client configuration flags:
     *   - 0: disable both notifications and indications.
     *   - 1: enable notifications.
     *   - 2: enable indications.
     *   - 3: enable notifications and indications.
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_set_characteristic_notification", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SetCharacteristicNotification(byte connection, ushort characteristic, ClientConfigFlag flags);
        /**
     * @brief Confirm the reception of an indication
     * This command is set by a GATT client to send a confirmation to a remote GATT server of the reception of an indication.
     * @param[in] connection Connection handle
     *        This value can be found in a received gatt_server_characteristic_status event
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_send_characteristic_confirmation", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode SendCharacteristicConfirmation(byte connection);

        /**
     * @brief Read a characteristic value from a remote GATT server
     *
     * This command can be used to read a characteristic value from a remote GATT server.
     *
     * @param[in] connection Connection handle
     * @param[in] characteristic Characteristic handle to read
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_read_characteristic_value", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode ReadCharacteristicValue(byte connection, ushort characteristic);

        /**
     * @brief Read part of a characteristic value from a remote GATT server
     *
     * This command can be used to read part of a characteristic value from a remote GATT server.
     *
     * @param[in] connection Connection handle
     * @param[in] characteristic Characteristic handle to read
     * @param[in] offset Offset for reading
     * @param[in] maxLen Maximum number of bytes to read (max 512 bytes)
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_read_characteristic_value_from_offset", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode ReadCharacteristicValueFronOffset(byte connection, uint characteristic, ushort offset, ushort maxLen);

        /**
     * @brief Read multiple characteristic values from a remote GATT server
     *
     * @param[in] connection Connection handle
     * @param[in] characteristic Characteristic handle to read
     * @param[in] offset Offset for reading
     * @param[in] maxLen Maximum number of bytes to read (max 512 bytes)
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_read_multiple_characteristic_values", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode ReadMultipleCharacteristicValues(byte connection, uint characteristic, ushort offset, ushort maxLen);

        /**
     * @brief Read a characteristic value from a remote GATT server by UUID
     * This command can be used to read a characteristic value from a remote GATT server. Supports single characteristic
     * UUID, and may support multiple characteristic UUIDs in the future.
     * @param[in] connection Connection handle
     * @param[in] service Service handle
     * @param[in] uuidLen The length of the UUID buffer. Valid value for 16-bit UUID is 2 and for 128-bit UUID is 16.
     * @param[in] uuid Characteristic type UUID
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_read_characteristic_value_by_uuid", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode ReadCharacteristicValueByUuid(byte connection, uint service, uint uuidLen, [MarshalAs(UnmanagedType.LPArray)] byte[] uuid);


        /**
     * @brief Write a characteristic value to a remote GATT server
     * @param[in] connection Connection handle
     * @param[in] characteristic Characteristic handle to write
     * @param[in] valueLen Length of the value in the value field
     * @param[in] value The value buffer
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_write_characteristic_value", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode WriteCharacteristicValue(byte connection, ushort characteristic, uint valueLen, [MarshalAs(UnmanagedType.LPArray)] byte[] value);

        /**
     * @brief Write a characteristic value to a remote GATT server without waiting for response
     * @param[in] connection Connection handle
     * @param[in] characteristic Characteristic handle to write
     * @param[in] valueLen Length of the value in the value field
     * @param[in] value The value buffer
     * @param[out] sentLen Number of bytes sent
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_write_characteristic_value_without_response", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode WriteCharacteristicValueWithoutResponse(byte connection, ushort characteristic, uint valueLen, [MarshalAs(UnmanagedType.LPArray)] byte[] value, ref ushort sentLen);

        /**
     * @brief Send a prepare characteristic value write request to a remote GATT server
     * @param[in] connection Connection handle
     * @param[in] characteristic Characteristic handle to write
     * @param[in] offset Offset for writing
     * @param[in] valueLen Length of the value in the value field
     * @param[in] value The value buffer
     * @param[out] sentLen Number of bytes sent
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_prepare_characteristic_value_write", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode PrepareCharacteristicValueWrite(byte connection, ushort characteristic, ushort offset, uint valueLen, [MarshalAs(UnmanagedType.LPArray)] byte[] value, ref ushort sentLen);

        /**
     * @brief Send a prepare characteristic value reliable write request to a remote GATT server
     * @param[in] connection Connection handle
     * @param[in] characteristic Characteristic handle to write
     * @param[in] offset Offset for writing
     * @param[in] valueLen Length of the value in the value field
     * @param[in] value The value buffer
     * @param[out] sentLen Number of bytes sent
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_prepare_characteristic_value_reliable_write", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode PrepareCharacteristicValueReliableWrite(byte connection, ushort characteristic, ushort offset, uint valueLen, [MarshalAs(UnmanagedType.LPArray)] byte[] value, ref ushort sentLen);

        /**
     * @brief Send an execute characteristic value write request to a remote GATT server
     * @param[in] connection Connection handle
     * @param[in] flags Execute write request flags
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_execute_characteristic_value_write", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode ExecuteCharacteristicValueWrite(byte connection, ExecuteWriteFlag flags);

        /**
     * @brief Read the descriptor value from a remote GATT server
     * @param[in] connection Connection handle
     * @param[in] descriptor Descriptor handle to read
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_read_descriptor_value", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode ReadDescriptorValue(byte connection, ushort descriptor);

        /**
     * @brief Write the descriptor value to a remote GATT server
     * @param[in] connection Connection handle
     * @param[in] descriptor Descriptor handle to write
     * @param[in] valueLen Length of the value in the value field
     * @param[in] value The value buffer
     * @return SL_STATUS_OK on success
     */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gatt_write_descriptor_value", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode WriteDescriptorValue(byte connection, ushort descriptor, uint valueLen, [MarshalAs(UnmanagedType.LPArray)] byte[] value);

    }
}
