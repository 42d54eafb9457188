using DalviLin.Common;
using System.Runtime.InteropServices;
using System;
namespace DalviLin.Gatt
{
    /// <summary>
    /// Static bindings for building a dynamic GATT database inside a session. NewSession returns
    /// the session id that every later call must carry. Additions, removals and start or stop calls
    /// are staged and applied only when Commit is called, while Abort discards them. After either
    /// call, the session id should not be reused. The required order is: add a service first, then
    /// its characteristics, then their descriptors, because each add call takes the id returned by
    /// the previous level. Removing a service also takes away what was added under it. For
    /// variable-length values (valueType 0), the stored attribute grows by two length bytes. For
    /// example, maxLen 20 occupies 22 bytes, while fixed-length values occupy exactly maxLen.
    /// valueLen is the initial length, must not exceed maxLen or value.Length, and may be 0 for an
    /// initially empty value. The uuid16 and uuid128 structs are passed by value, whereas
    /// AddService takes a raw little-endian byte array whose length is 2 or 16.
    /// </summary>
    public class GattDB
    {
        /**
         * @brief Create a new dynamic GATT database
         * @param[out] session Identifier of the new session
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_new_session", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode NewSession(ref ushort session);

        /**
         * @brief Adds a service to the GATT database
         * @param[in] session Identifier of the session
         * @param[in] type GATT service type
         * @param[in] property Service property
         * @param[in] uuidLen The length of the UUID buffer. Valid value for 16-bit UUID is 2 and for 128-bit UUID is 16.
         * @param[in] uuid Service UUID
         * @param[out] service The service ID of the newly created service
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_add_service", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode AddService(ushort session, ServiceType type, byte property, uint uuidLen, [MarshalAs(UnmanagedType.LPArray)] byte[] uuid, ref ushort service);

        /**
         * @brief Removes a service
         * @param session Identifier of the session
         * @param service Service identifier
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_remove_service", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode RemoveService(ushort session, ushort service);

        /**
         * @brief Adds an included service to a service
         * @param session Identifier of the session
         * @param service Service identifier
         * @param includeService The service being included
         * @param attribute The attribute handle of the newly created included service declaration
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_add_included_service", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode AddIncludeService(ushort session, ushort service, ushort includeService, ref ushort attribute);

        /**
         * @brief Removes an included service declaration
         * @param session Identifier of the session
         * @param attribute The attribute handle of the included service declaration
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_remove_included_service", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode RemoveIncludeService(ushort session, ushort attribute);

        /**
         * @brief Adds a 16-bit UUID characteristic to a service
         * @param session Identifier of the session
         * @param service Service identifier
         * @param property Characteristic property
         * @param security Characteristic value access security flags
         * @param flag Characteristic configuration flag
         * @param uuid Characteristic type UUID
         * @param valueType Characteristic value type. Allowed values:
         *   - 0: Variable length value. It means there will be 2 more bytes added in the attribute length to store the length
         *   of the value
         *   - 1: Fixed Length value
         * @param maxLen Characteristic value maximum length
         * @param valueLen Characteristic value initial length
         * @param value Characteristic Value
         * @param characteristic Characteristic identifier of the newly created characteristic
         * @return SL_STATUS_OK on success
         */

        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_add_uuid16_characteristic", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode AddUuid16Characteristic(ushort session, ushort service, ushort property, ushort security, byte flag, sl_bt_uuid_16_t uuid, ValueType valueType, ushort maxLen, uint valueLen, [MarshalAs(UnmanagedType.LPArray)] byte[] value, ref ushort characteristic);

        /**
         * @brief Adds a 128-bit UUID characteristic to a service
         * @param session Identifier of the session
         * @param service Service identifier
         * @param property Characteristic property
         * @param security Characteristic value access security flags
         * @param flag Characteristic configuration flag
         * @param uuid Characteristic type UUID
         * @param valueType Characteristic value type. Allowed values:
         *   - 0: Variable length value. It means there will be 2 more bytes added in the attribute length to store the length
         *   of the value
         *   - 1: Fixed Length value
         * @param maxLen Characteristic value maximum length
         * @param valueLen Characteristic value initial length
         * @param value Characteristic Value
         * @param characteristic Characteristic identifier of the newly created characteristic
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_add_uuid128_characteristic", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode AddUuid128Characteristic(ushort session, ushort service, ushort property, ushort security, byte flag, uuid_128 uuid, ValueType valueType, ushort maxLen, uint valueLen, [MarshalAs(UnmanagedType.LPArray)] byte[] value, ref ushort characteristic);

        /**
         * @brief Remove a characteristic
         * @param session Identifier of the session
         * @param characteristic Characteristic identifier
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_remove_characteristic", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode RemoveCharacteristic(ushort session, ushort characteristic);

        /**
         * @brief Adds a 16-bit UUID descriptor to a characteristic
         * @param session Identifier of the session
         * @param characteristic Characteristic identifier
         * @param property Descriptor property
         * @param security Descriptor value access security flags
         * @param uuid Descriptor type UUID
         * @param valueType Descriptor value type. Allowed values:
         *   - 0: Variable length value. It means there will be 2 more bytes added in the attribute length to store the length
         *   of the value
         *   - 1: Fixed Length value
         * @param maxLen Descriptor value maximum length
         * @param valueLen Descriptor value initial length
         * @param value Descriptor Value
         * @param descriptor The descriptor id of the newly created descriptor
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_add_uuid16_descriptor", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode AddUuid16Descriptor(ushort session, ushort characteristic, ushort property, ushort security, sl_bt_uuid_16_t uuid, ValueType valueType, ushort maxLen, uint valueLen, [MarshalAs(UnmanagedType.LPArray)] byte[] value, ref ushort descriptor);

        /**
         * @brief Adds a 128-bit UUID descriptor to a characteristic
         * @param session Identifier of the session
         * @param characteristic Characteristic identifier
         * @param property Descriptor property
         * @param security Descriptor value access security flags
         * @param uuid Descriptor type UUID
         * @param valueType Descriptor value type. Allowed values:
         *   - 0: Variable length value. It means there will be 2 more bytes added in the attribute length to store the length
         *   of the value
         *   - 1: Fixed Length value
         * @param maxLen Descriptor value maximum length
         * @param valueLen Descriptor value initial length
         * @param value Descriptor Value
         * @param descriptor The descriptor id of the newly created descriptor
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_add_uuid128_descriptor", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode AddUuid128Descriptor(ushort session, ushort characteristic, ushort property, ushort security, uuid_128 uuid, ValueType valueType, ushort maxLen, uint valueLen, [MarshalAs(UnmanagedType.LPArray)] byte[] value, ref ushort descriptor);

        /**
         * @brief Remove a descriptor
         * @param session Identifier of the session
         * @param descriptor Descriptor identifier
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_remove_descriptor", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode RemoveDescriptor(ushort session, ushort descriptor);

        /**
         * @brief Starts a service
         * @param session Identifier of the session
         * @param service Service handle
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_start_service", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode StartService(ushort session, ushort service);

        /**
         * @brief Stops a service
         * @param session Identifier of the session
         * @param service Service handle
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_stop_service", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode StopService(ushort session, ushort service);

        /**
         * @brief Starts a characteristic or a descriptor
         * @param session Identifier of the session
         * @param characteristic Characteristic handle
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_start_characteristic", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode StartCharacteristic(ushort session, ushort characteristic);

        /**
         * @brief Stops a characteristic or a descriptor
         * @param session Identifier of the session
         * @param characteristic Characteristic handle
         * @return SL_STATUS_OK on success
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_stop_characteristic", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode StopCharacteristic(ushort session, ushort characteristic);

        /**
         * @brief Commit a new dynamic GATT database
         * @param session Identifier of the session
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_commit", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode Commit(ushort session);

        /**
         * @brief Abort a transaction
         * @param session Identifier of the session
         */
        [DllImport("Lib/BradeFenBleSDK.dll", EntryPoint = "sl_bt_gattdb_abort", CallingConvention = CallingConvention.Cdecl)]
        public static extern StatusCode Abort(ushort session);


    }
}
